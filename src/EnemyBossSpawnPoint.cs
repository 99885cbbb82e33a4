/*
 * On Start it picks bossMonsterSelectNum different positions from bossMonsterPos and spawns the
 * boss prefab at each one. Each spawned boss then receives its level, exp, attack, health, gold
 * and item settings through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBossSpawnPoint : MonoBehaviour {
	
	public int lowLevel;
	public int highetLevel;
	public int resultExp;
	public int attackPer;
	public int healthPer;
	public int goldRange;
	public int itemRange;
	
	public GameObject bossMonsterPrefab;
	public int baseBossMonsterNum;
	public int bossMonsterSelectNum;
	private int[] bossMonsterNumbers;
	public Transform[] bossMonsterPos;
	private List<int> bnumbers = new List<int>();

	void Start(){
		GemBigNumberProcess();
		BossMonsterGeneration();
	}

	void Update(){}

	private void GemBigNumberProcess(){
		// This is sampling without replacement, so bossMonsterSelectNum must not exceed
		// baseBossMonsterNum, and baseBossMonsterNum must not exceed bossMonsterPos.Length. With 4
		// and 2, the result might be [3, 0].
		for(int i =0; i < baseBossMonsterNum; i++){
			bnumbers.Add(i);
		}
		bossMonsterNumbers = new int[bossMonsterSelectNum];
		for(int i = 0; i < bossMonsterNumbers.Length; i++){
			int num = Random.Range(0, bnumbers.Count);
			bossMonsterNumbers[i] = bnumbers[num];
			// Removing the chosen index stops any position from being picked twice.
			bnumbers.RemoveAt(num);
		}
	}

	private void BossMonsterGeneration(){
		for(int i = 0; i<bossMonsterNumbers.Length; i++){
			GameObject monster = Instantiate (bossMonsterPrefab, bossMonsterPos[bossMonsterNumbers[i]].transform.position, bossMonsterPos[bossMonsterNumbers[i]].rotation) as GameObject;
			monster.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
			// The integer Random.Range excludes its maximum, so the +1 makes highetLevel
			// reachable.
			monster.SendMessage("LevelSelect", Random.Range(lowLevel, highetLevel + 1));
			monster.SendMessage("ExpSelect", resultExp);
			monster.SendMessage("AttackSelect", attackPer);
			monster.SendMessage("HealthSelect", healthPer);
			monster.SendMessage("ResultGoldSelectRange", goldRange);
			monster.SendMessage("ResultItenSelectRange", itemRange);
			monster.SendMessage("ResultItenSelectRange", itemRange);
		}
	}
}
