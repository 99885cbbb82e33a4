/*
 * Each time this object is enabled, it spawns ten item prefabs chosen at random, one per frame, at
 * the ten itemPos points in order.
 */
using UnityEngine;
using System.Collections;

public class CreateBossItem : MonoBehaviour
{
    public GameObject[] items;
    public Transform[] itemPos;

    /// <summary>
    /// Holds the last index rolled; each spawn overwrites it.
    /// </summary>
    int ranNum;
    GameObject dum01;
    GameObject dum02;
    GameObject dum03;
    GameObject dum04;
    GameObject dum05;
    GameObject dum06;
    GameObject dum07;
    GameObject dum08;
    GameObject dum09;
    GameObject dum10;
    void OnEnable()
	{
        // Runs in OnEnable rather than Start, so disabling and re-enabling the object starts
        // another coroutine and spawns another ten items.
        StartCoroutine(RadomItem());
    }

    IEnumerator RadomItem()
	{
        // itemPos must hold at least ten entries, indices 0 to 9, one per spawn.
        ranNum = CreaterandomNumber();
        dum01 = Instantiate(items[ranNum], itemPos[0].position, Quaternion.identity) as GameObject;
        // yield return null waits until the next frame, spreading the ten Instantiate calls over
        // ten frames.
        yield return null;
        ranNum = CreaterandomNumber();
        dum02 = Instantiate(items[ranNum], itemPos[1].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum03 = Instantiate(items[ranNum], itemPos[2].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum04 = Instantiate(items[ranNum], itemPos[3].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum05 = Instantiate(items[ranNum], itemPos[4].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum06 = Instantiate(items[ranNum], itemPos[5].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum07 = Instantiate(items[ranNum], itemPos[6].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum08 = Instantiate(items[ranNum], itemPos[7].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum09 = Instantiate(items[ranNum], itemPos[8].position, Quaternion.identity) as GameObject;
        yield return null;
        ranNum = CreaterandomNumber();
        dum10 = Instantiate(items[ranNum], itemPos[9].position, Quaternion.identity) as GameObject;
        yield return null;

    }

    int CreaterandomNumber()
    {
        // Random.Range with int arguments excludes the upper bound, so the index is 0 to 5, each
        // equally likely, and items must hold at least six prefabs.
        int ranNum = Random.Range(0, 6);
        return ranNum;
    }
}
