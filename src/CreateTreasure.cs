/*
 * At Start, places at most one magicBox at one of the treasurePos points, chosen at random.
 */
using UnityEngine;

public class CreateTreasure : MonoBehaviour
{
    public GameObject magicBox;
    GameObject dum;
    public Transform[] treasurePos;

    void Start()
    {
        RandomCreate();
    }

    void RandomCreate()
	{
        // Of six equal outcomes, 0 and 1 use point 0 (2 in 6), 2 uses point 1 and 4 uses point 2.
        // 3 and 5 spawn nothing (2 in 6).
        switch (Random.Range(0, 6))
		{
            case 0:
                dum = Instantiate(magicBox, treasurePos[0].position, Quaternion.identity) as GameObject;
                break;
            case 1:
                dum = Instantiate(magicBox, treasurePos[0].position, Quaternion.identity) as GameObject;
                break;
            case 2:
                dum = Instantiate(magicBox, treasurePos[1].position, Quaternion.identity) as GameObject;
                break;
            case 3:
                break;
            case 4:
                dum = Instantiate(magicBox, treasurePos[2].position, Quaternion.identity) as GameObject;
                break;
            case 5:
                break;
        }
    }
}
