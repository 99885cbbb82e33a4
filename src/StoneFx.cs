/*
 * A stone that falls along its up axis until its root reaches y = 0, then spins in place. It
 * explodes on touching the player or when keepTime runs out. Both endings stop the spin, hide the
 * mesh, show boomFx and destroy stoneAll after 1.5 seconds.
 */
using UnityEngine;

public class StoneFx : MonoBehaviour {

    public AudioClip boomFsx;
    public Transform stoneRoot;
    public float rootSpeed = 1f;

    public Transform stoneRotate;
    public float stoneSpeed = 1f;
    /// <summary>
    /// Scales both spin speeds, so rootSpeed 1 turns the root 1000 degrees per second.
    /// </summary>
    int Dumping = 1000;

    public float attack;
    GameObject _player;
    public float keepTime;
    float boomTime;

    public GameObject stoneAll;

    public GameObject boomFx;
    public GameObject stoneMesh;

    public bool isDown;

    void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

	// Update is called once per frame
	void Update () 
    {
        if (isDown)
        {
            stoneRoot.Rotate(0, rootSpeed * Time.deltaTime * Dumping, 0);
            stoneRotate.Rotate(0, 0, stoneSpeed * Time.deltaTime * Dumping);
        }

        boomTime += Time.deltaTime;
        if(boomTime >= keepTime)
        {
            BoomSelf();
        }


        // The fall runs at 7 units per second, and the stop is checked only after the move, so the
        // root can end a little below zero.
        if(stoneRoot.position.y >= 0 && !isDown)
        {
            Vector3 D = stoneRoot.up * -7 * Time.deltaTime;
            stoneRoot.position += D;
        }

        if (stoneRoot.position.y <= 0)
        {
            isDown = true;
        }
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag != "Player")
        {
            
            return;
        }

        if(Other.gameObject.tag == "Player")
        {
            // With attack 10 the damage lands from 10 to 12.
            int thisAttack = (int)Random.Range(attack, attack * 1.2f);

            rootSpeed = 0f;
            stoneSpeed = 0f;


            stoneMesh.SetActive(false);

            AudioSource.PlayClipAtPoint(boomFsx, transform.position);
            boomFx.SetActive(true);

            _player.transform.SendMessage("PlayerDamage", thisAttack);

            transform.GetComponent<Collider>().GetComponent<SphereCollider>().enabled = false; 

            Destroy(stoneAll, 1.5f);
            stoneAll = null;
        }
    }

    void BoomSelf()
    {
        rootSpeed = 0f;
        stoneSpeed = 0f;

        transform.GetComponent<Collider>().GetComponent<SphereCollider>().enabled = false; 

        AudioSource.PlayClipAtPoint(boomFsx, transform.position);
        boomFx.SetActive(true);
        stoneMesh.SetActive(false);

        boomTime = 0;

        Destroy(stoneAll, 1.5f);
        stoneAll = null;
    }
}
