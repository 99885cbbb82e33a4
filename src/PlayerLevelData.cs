/*
 * Asset holding per-level stats; PlayerData reads the entry at level minus one.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerLevelData : ScriptableObject {

	public List<Attribute> list = new List<Attribute>();

	[System.Serializable]
	public class Attribute{
		public int level;
		public int maxHp;
		public int maxMp;
		public int attack;
		public int reqExp;
	}
}
