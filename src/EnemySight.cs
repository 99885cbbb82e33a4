/*
 * Tracks Monster-tagged objects inside this trigger that were alive when they entered, and
 * SightProcess sends EnemyDamage to each tracked object that still exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySight : MonoBehaviour {

	public List<GameObject> monsterList = new List<GameObject>();

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void SightProcess()
	{
		if(monsterList.Count==0)
			return;

		// A destroyed entry is removed and i is stepped back, so the element that shifts into slot
		// i is not skipped.
		for (int i = 0; i < monsterList.Count; i++) {

			if(monsterList[i].gameObject != null)
			{
				monsterList[i].SendMessage("EnemyDamage");
			}

			if(monsterList[i].gameObject == null)
			{
				monsterList.RemoveAt(i);
				i--;
			}
		}

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Monster")
			return;

		if(!monsterList.Contains(other.gameObject))
		{
			// Every Monster needs an EnemyDieCheck component; monsters already dead on entry are
			// never tracked.
			if(!other.gameObject.GetComponent<EnemyDieCheck>().isEnemyDie)
				monsterList.Add(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag != "Monster")
			return;

		if (!monsterList.Contains(other.gameObject))
						return;

		monsterList.Remove(other.gameObject);
	}
}
