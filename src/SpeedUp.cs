/*
 * Works as a one-use speed pickup. Awake finds the RDondoFSM under each of five named roots. While
 * a collider tagged Red, Green, Brown, Blue or Black stays in the trigger, the matching FSM's
 * isSpeed is set and this object is deactivated, which stops further trigger calls.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour {

   private RDondoFSM blackFSM;
   private RDondoFSM blueFSM;
   private RDondoFSM brownFSM;
   private RDondoFSM greenFSM;
   private RDondoFSM redFSM;
	// Use this for initialization
	void Awake ()
    {
        // GameObject.Find returns only active objects, so each root must be active when Awake
        // runs.
        blackFSM = GameObject.Find("RDondonBlackRoot").GetComponentInChildren<RDondoFSM>();
        blueFSM = GameObject.Find("RDondonBlueRoot").GetComponentInChildren<RDondoFSM>();
        brownFSM = GameObject.Find("RDondonBrownRoot").GetComponentInChildren<RDondoFSM>();
        greenFSM = GameObject.Find("RDondonGreenRoot").GetComponentInChildren<RDondoFSM>();
        redFSM = GameObject.Find("RDondonRedRoot").GetComponentInChildren<RDondoFSM>();
    }

    private void OnTriggerStay(Collider other)
    {
        //범위에 들어오면 속도 부여하는 기능
        if (other.gameObject.tag == "Red")
        {
            redFSM.isSpeed = true;
            transform.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Green")
        {
            greenFSM.isSpeed = true;
            transform.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Brown")
        {
            brownFSM.isSpeed = true;
            transform.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Blue")
        {
            blueFSM.isSpeed = true;
            transform.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Black")
        {
            blackFSM.isSpeed = true;
            transform.gameObject.SetActive(false);
        }
    }
}
