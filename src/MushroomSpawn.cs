/*
 * Spawns mushroom monsters at a random subset of spawn points when the scene starts. Start first
 * draws selectNum distinct indices from 0 to baseNum - 1 into finalNumbers. Then, if fewer than
 * maxCount objects tagged Monster exist, it places one monster at each chosen spawnPos.
 */
using UnityEngine;
using System.Collections.Generic;

public class MushroomSpawn : MonoBehaviour 
{
	
	public GameObject mushroomMonster;
	public Transform[] spawnPos;
	private int monsterNum;
	public int baseNum;
	public int selectNum;
	public int[] finalNumbers;
	public int maxCount = 5;
	
	private List<int> bnumbers = new List<int>();
	
	
	// Use this for initialization
	void Start () 
	{
		RandomSelectNumberProcess ();
		
		foreach(GameObject _monster in GameObject.FindGameObjectsWithTag("Monster"))
		{
			monsterNum = GameObject.FindGameObjectsWithTag("Monster").Length;
		}
		
		if(monsterNum < maxCount)
		{
			SpawnMonster();
		}
		
			
		
	}
	
	/// <summary>
	/// Draws without replacement because each pick removes its index from bnumbers. With baseNum 4
	/// and selectNum 2, a draw can give {3, 0} but never {3, 3}. selectNum must not exceed baseNum,
	/// and each index must be valid for spawnPos.
	/// </summary>
	private void RandomSelectNumberProcess()
	{
		for(int i = 0; i < baseNum ; i++)
		{
			bnumbers.Add(i);
		}
		
		finalNumbers = new int[selectNum];
		for(int j = 0 ; j < finalNumbers.Length ; j++)
		{
			var temp = Random.Range(0, bnumbers.Count);
			finalNumbers[j] = bnumbers[temp];
			bnumbers.RemoveAt(temp);
		}
	}
	
	private void SpawnMonster()
	{

        for(int i = 0 ; i < finalNumbers.Length ; i++)
        {
        	Instantiate(mushroomMonster,spawnPos[finalNumbers[i]].transform.position,spawnPos[finalNumbers[i]].rotation);
        }

    }
}
