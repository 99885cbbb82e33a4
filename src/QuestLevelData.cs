/*
 * Asset holding a list of quest records: number, monster name and id, monster count, gold, crystal
 * and amethyst rewards, and English and Japanese names.
 */
using UnityEngine;
using System.Collections.Generic;


public class QuestLevelData : ScriptableObject {

	public List<QuestAttribute> Questlist = new List<QuestAttribute>();

	[System.Serializable]
	public class QuestAttribute{
		//クエストナンバー
		public int questNumber;
		//クエストモンスター名称
		public string questMonsterName;
		//クエストモンスターId
		public string questMonsterId;
		//クエストモンスター数
		public int questMonstercount;
		//獲得金額
		public int questgold;
		//獲得クリスタル
		public int questCrystal;
		//獲得アメジスト
		public int questAmethyst;
		///英名称
		public string englishName;
		///日名称
		public string japanName;
	}
}
