/*
 * Rolls a number from 0 to 9 at Start. A later RandomItem call uses it to spawn the matching
 * prefab from stuffs at this object's position and rotation, or nothing.
 */
using UnityEngine;

public class CreateItem : MonoBehaviour {


    public int _randomNum;

    public GameObject[] stuffs = new GameObject[3];
    GameObject _coin;
    GameObject _stuffA;
    GameObject _stuffB;
    void Start()
	{
        RondomNumber();
    }
    /// <summary>
    /// Public so the roll can be redone; Random.Range(0, 10) yields 0 to 9.
    /// </summary>
    public int RondomNumber()
	{
        _randomNum = Random.Range(0, 10);
        return _randomNum;
    }
    public void RandomItem()
	{
        // 2, 4 and 6 spawn stuffs[0] (3 in 10); 3 and 5 spawn stuffs[1] (2 in 10); 1 and 7 spawn
        // stuffs[2] (2 in 10). 0, 8 and 9 spawn nothing (3 in 10).
        switch (_randomNum)
		{
            case 1:
                _stuffB = Instantiate(stuffs[2], this.transform.position, this.transform.rotation) as GameObject;
                break;
            case 2:
                _coin = Instantiate(stuffs[0], this.transform.position, this.transform.rotation) as GameObject;
                break;
            case 3:
                _stuffA = Instantiate(stuffs[1], this.transform.position, this.transform.rotation) as GameObject;
                break;
            case 4:
                _coin = Instantiate(stuffs[0], this.transform.position, this.transform.rotation) as GameObject;
                break;
            case 5:
                _stuffA = Instantiate(stuffs[1], this.transform.position, this.transform.rotation) as GameObject;
                break;
            case 6:
                _coin = Instantiate(stuffs[0], this.transform.position, this.transform.rotation) as GameObject;
                break;
            case 7:
                _stuffB = Instantiate(stuffs[2], this.transform.position, this.transform.rotation) as GameObject;
                break;

        }
    }
}
