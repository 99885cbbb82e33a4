/*
 * Picks distinct random spawn slots for small and big gem boxes and puts a box at each one. Each
 * NumberProcess method fills a list with slot indices 0 to baseNum−1. It then draws selectNum of
 * them without replacement into an array, which the matching Generation method walks to
 * instantiate prefabs. It copies gemSelectRange into every box it creates.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class GemBoxManager : MonoBehaviour
{
    public int gemSelectRange;
    public GameObject gemBoxBigPrefab;
    public GameObject gemBoxSmallPrefab;
    public int baseGemBigNum;
    public int baseGemSmallNum;
    public int gemBigSelectNum;
    public int gemSmallSelectNum;
    public Transform[] gemBoxBigPos;
    public Transform[] gemBoxSmallPos;
    
    List<int> snumbers = new List<int>();
    List<int> bnumbers = new List<int>();
    
    private int[] gemBigNumbers;
    private int[] gemSmallNumbers;
    

    void Start()
    {
        // Each size runs its number process before its generation, because generation reads the
        // array that the process fills.
        if (baseGemSmallNum > 0)
        {
            GemSmallNumberProcess();
            GemBoxSmallGeneration();
        }
        if (baseGemBigNum > 0)
        {
            GemBigNumberProcess();
            GemBoxBigGeneration();
        }
        
    }

    void GemBigNumberProcess()
    {
        for (int i = 0; i < baseGemBigNum; i++)
        {
            bnumbers.Add(i);
        }
        // gemBigSelectNum must not exceed baseGemBigNum, since each draw removes one index from
        // the list.
        gemBigNumbers = new int[gemBigSelectNum];
        for (int i = 0; i < gemBigNumbers.Length; i++)
        {
            // For example, with a list of 0 to 4 and a draw of index 3, the slot taken is 3 and
            // the list becomes 0,1,2,4. A next draw of index 0 takes slot 0, so no slot repeats.
            int tempIndex = Random.Range(0, bnumbers.Count);
            gemBigNumbers[i] = bnumbers[tempIndex];
            bnumbers.RemoveAt(tempIndex);
        }
    }
    
    void GemSmallNumberProcess()
    {
        for (int i = 0; i < baseGemSmallNum; i++)
        {
            snumbers.Add(i);
        }
        gemSmallNumbers = new int[gemSmallSelectNum];
        for (int i = 0; i < gemSmallNumbers.Length; i++)
        {
            // This is the same draw without replacement as the big boxes, but over snumbers.
            int tempIndex = Random.Range(0, snumbers.Count);
            gemSmallNumbers[i] = snumbers[tempIndex];
            snumbers.RemoveAt(tempIndex);
        }
    }

    void GemBoxBigGeneration()
    {
        for (int i = 0; i < gemBigNumbers.Length; i++)
        {
            GameObject gemBoxBig = Instantiate(gemBoxBigPrefab,
                gemBoxBigPos[gemBigNumbers[i]].transform.position, gemBoxBigPos[gemBigNumbers[i]].rotation);
            gemBoxBig.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
        }
        
        
    }

    void GemBoxSmallGeneration()
    {
        for (int i = 0; i < gemSmallNumbers.Length; i++)
        {
            // Small boxes take their placement from gemBoxSmallPos in the same way, so it needs at
            // least baseGemSmallNum entries.
            GameObject gemBoxSmall = Instantiate(gemBoxSmallPrefab,gemBoxSmallPos[gemSmallNumbers[i]].transform.position,gemBoxSmallPos[gemSmallNumbers[i]].rotation);
            gemBoxSmall.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
        }
        
    }
}
