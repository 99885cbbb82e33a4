/*
 * Holds the player's progress, inventory and equipment flags as public fields, and derives maximum
 * stats from the level table in DataManager. PlayerDataImport clears the temporary equipment
 * bonuses, adds a percentage bonus for the first mounted item in each of the four equipment
 * arrays, and then sets MaxHp, MaxMp, MaxExp, attack and each monster's maximum experience from
 * the table entries for the current levels. UpDateState and UpDateStateBattle run that import and
 * then refill current HP, and in the first case MP as well, so they depend on the level fields and
 * equipment arrays being set first.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour {

	//are language Data
	public int languageState;
	//language_setting value
	public int selectLanguage;
	//player_name_setting value
	public string playerName;
	//player_mant_setting value
	public string playerMant;
	//player_class value
	public int playerClass;
	//Level Data
	public int stageLevel = 1;
	//Level Data
	public int playerLevel = 1;
	//Quest Level Data
	public int questLevel = 1;

	//1日最大取材回数の初期化
	public int investCount = 5;


	//カレントHP
	public int currentHp;
	//カレントMP
	public int currentMp;
	//カレントHPBotle
	public int currentHpBottle;
	//カレントMPBotle
	public int currentMpBottle;

	// Max数値
	//HPMax
	public int MaxHp;
	//MPMax
	public int MaxMp;
	//経験値Max
	public int MaxExp;


	//攻撃力
	public int attack;

	//1stup攻撃
	public int upAttack;
	//1stup回復力
	public int upHealing;
	//2ndup Hp
	public int upHp;
	//2ndup Mp
	public int upMp;
	//3rdup HpBottle
	public int upHpBottle;
	//3rdup MpBottle
	public int upMpBottle;

	public int currentExp;
	public int healingMonCurrentExp;
	public int fireMonCurrentExp;
	public int thenderMonCurrentExp;
	public int windMonCurrentExp;
	public int earthMonCurrentExp;
	public int iceMonCurrentExp;

	public int start_Id;
	public int questCount;
	public int adsCount;

	public int buyAds;
	//passResults value
	public int presult01;
	public int presult02;
	public int presult03;
	public int presult04;


	//passNumber value
	public int p01Num;
	public int p02Num;
	public int p03Num;
	public int p04Num;

	//Money
	//Gold
	public int gold;
	//Point
	public int point;

	//hp_bottole
	public int hpBottle;
	//mp_bottole
	public int mpBottle;
	//リスポーンポイント
	public int respawn;

	//wood
	public int wood;
	//leather
	public int leather;
	//bone
	public int bone;
	//till
	public int till;
	//horn
	public int horn;
	//coal
	public int coal;
	//brass
	public int brass;
	//still
	public int still;
	//silver
	public int silver;
	//misril
	public int misril;
	//crystal
	public int crystal;
	//amethyst
	public int amethyst;
	//ruby
	public int ruby;
	//emerald
	public int emerald;
	//sappire
	public int sappire;
	//rubyRing
  	public int rubyRing;
	//emeraldRing
	public int emeraldRing;
	//sappirRing
	public int sappirRing;
	//rubyBrtacelet
	public int rubyBrtacelet;
	//emeraldBrtacelet
	public int emeraldBrtacelet;
	//sappirBrtacelet
	public int sappirBrtacelet;
	//rubyNacklace
	public int rubyNacklace;
	//emeraldNacklace
	public int emeraldNacklace;
	//sappirNacklace
	public int sappirNacklace;



	///モンスターマスター
	///購入済みか
	///購入済ならlevel 1/未購入は0
	///fire
	public int buyFireMon;
	///PowerUp
	public int healMonLevel = 1;
	/// <summary>
	/// Levels start at 1 because each getter reads list[level - 1]; a level of 0 would index -1 and
	/// throw.
	/// </summary>
	public int fireMonLevel = 1;
	public int thenderMonLevel = 1;
	public int windMonLevel = 1;
	public int earthMonLevel = 1;
	public int iceMonLevel = 1;
	public int upHealMonLevel = 1;
	public int upFireMonLevel = 1;
	public int upThenderMonLevel = 1;
	public int upWindMonLevel = 1;
	public int upEarthMonLevel = 1;
	public int upIceMonLevel = 1;


	//thender
	public int buyThenderMon;
	//wind
	public int buyWindMon;
	//earth
	public int buyEarthMon;
	//ice
	public int buyIceMon;
	//選択したスキル
	public int skill01Number;
	public int skill02Number = -1;
	//モンスター経験値Max
	public int healingMonMaxExp;
	/// <summary>
	/// Overwritten on each import with 80 percent of the table's reqExp for that monster's level,
	/// truncated, e.g. reqExp 250 gives 200.
	/// </summary>
	public int fireMonMaxExp;
	public int thenderMonMaxExp;
	public int windMonMaxExp;
	public int earthMonMaxExp;
	public int iceMonMaxExp;



	///ショップ
	///武器
	public int buySword01;
	public int buySword02;
	public int buySword03;
	public int buySword04;
	public int buySword05;
	public int buySword06;
	public int buySword07;
	public int buySword08;
	public int buySword09;
	public int buySword10;

	//装着数値
	//Hp(増減)
	public int tempHp;
	//Mp(増減)
	public int tempMp;

	///shield
	public int buyShield01;
	public int buyShield02;
	public int buyShield03;
	public int buyShield04;
	public int buyShield05;
	public int buyShield06;
	public int buyShield07;
	public int buyShield08;
	public int buyShield09;
	public int buyShield10;
	//hat
	public int buyHat01;
	public int buyHat02;
	public int buyHat03;
	public int buyHat04;
	public int buyHat05;
	//armor
	public int buyArmor01;
	public int buyArmor02;
	public int buyArmor03;
	public int buyArmor04;
	public int buyArmor05;

	//装着装備
	public int[] mountSwords;
	/// <summary>
	/// An element holding 1 marks that item as mounted. The import reads swords and shields up to
	/// index 9 and hats and armors up to index 4 when no earlier element is 1, so the arrays need
	/// at least that many elements.
	/// </summary>
	public int[] mountShields;
	public int[] mountHats;
	public int[] mountArmors;


	///DataInportMethod///	
	public PlayerLevelData.Attribute GetPlayerLevelData() {
		// playerLevel is 1-based, so level 1 reads list[0]; DataManager.Instance must be ready
		// before any getter is called.
		return DataManager.Instance.playerLevelData.list[playerLevel - 1];
	}
	public PlayerLevelData.Attribute GetHealingMonLevelData() {
		// Each monster getter reads the same player level table, indexed by that monster's level.
		return DataManager.Instance.playerLevelData.list[healMonLevel - 1];
	}
	public PlayerLevelData.Attribute GetFireMonLevelData() {
		return DataManager.Instance.playerLevelData.list[fireMonLevel - 1];
	}
	public PlayerLevelData.Attribute GetThenderMonLevelData() {
		return DataManager.Instance.playerLevelData.list[thenderMonLevel - 1];
	}
	public PlayerLevelData.Attribute GetWindMonLevelData() {
		return DataManager.Instance.playerLevelData.list[windMonLevel - 1];
	}
	public PlayerLevelData.Attribute GetEarthMonLevelData() {
		return DataManager.Instance.playerLevelData.list[earthMonLevel - 1];
	}
	public PlayerLevelData.Attribute GetIceMonLevelData() {
		return DataManager.Instance.playerLevelData.list[iceMonLevel - 1];
	}

	//プレイヤーデータ(最終参照)
	public void PlayerDataImport(){
		//TempReset
		tempHp = 0;
		// Both bonuses restart at zero because every equipment bonus below is added with +=, so
		// repeated imports would stack without this.
		tempMp = 0;
	
		//Playerが装着してるものによってHp/Mpアップ
		//防具
		//シールドのみ
		if (mountShields [0] == 1) {
			// Only the first shield index holding 1 counts, since the else-if chain stops there.
			// Example: table maxHp 100 and upHp 20 with shield 0 give (int)(120 * 0.2f) = 24.
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.2f);
			tempMp = tempMp;
		} else if (mountShields [1] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.15f);
			tempMp = tempMp;
		} else if (mountShields [2] ==1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.1f);
			tempMp = tempMp;
		} else if (mountShields [3] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.2f);
			tempMp = tempMp;
		} else if (mountShields [4] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.15f);
			tempMp = tempMp;
		} else if (mountShields [5] == 1) {
			// Shields 5 and 9 add nothing but still end the chain.
			tempHp = tempHp;
			tempMp = tempMp;
		} else if (mountShields [6] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.2f);
			tempMp = tempMp;
		} else if (mountShields [7] == 1) {
			// Shield 7 raises both HP and MP by 10 percent; shield 8 raises MP only.
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.1f);
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.1f);
		} else if (mountShields [8] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.2f);
			tempHp = tempHp;
		} else if (mountShields [9] ==1) {
			tempHp = tempHp;
			tempMp = tempMp;
		} else if (mountShields [0] == 0 && mountShields [1] == 0 && mountShields [2] == 0 && mountShields [3] == 0 && mountShields [4] == 0 && mountShields [5] == 0 && mountShields [6] == 0 && mountShields [7] == 0 && mountShields [8] == 0 && mountShields [9] == 0) {
			tempHp = tempHp;
			tempMp = tempMp;
		}
		//武器
		if (mountSwords [0] == 1) {
			// Most swords raise MP, but swords 6 and 8 raise HP. Example: maxMp 50 and upMp 10
			// with sword 0 give (int)(60 * 0.25f) = 15.
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.25f);
			tempHp = tempHp;
		} else if (mountSwords [1] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.17f);
			tempHp = tempHp;
		} else if (mountSwords [2] ==1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.1f);
			tempHp = tempHp;
		} else if (mountSwords [3] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.3f);
			tempHp = tempHp;
		} else if (mountSwords [4] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.2f);
			tempHp = tempHp;
		} else if (mountSwords [5] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.15f);
			tempHp = tempHp;
		} else if (mountSwords [6] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.2f);
			tempMp = tempMp;
		} else if (mountSwords [7] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.1f);
			tempHp = tempHp;
		} else if (mountSwords [8] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.25f);
			tempMp = tempMp;
		} else if (mountSwords [9] ==1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.25f);
			tempHp = tempHp;
		} else if (mountSwords [0] == 0 && mountSwords [1] == 0 && mountSwords [2] == 0 && mountSwords [3] == 0 && mountSwords [4] == 0 && mountSwords [5] == 0 && mountSwords [6] == 0 && mountSwords [7] == 0 && mountSwords [8] == 0 && mountSwords [9] == 0) {
			tempHp = tempHp;
			tempMp = tempMp;
		}
		//帽子
		if (mountHats [0] == 1) {
			// Hats 1 and 4 raise both stats; each percentage is truncated on its own, so small
			// bases can round a bonus to 0.
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.03f);
			tempHp = tempHp;
		} else if (mountHats [1] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.04f);
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.04f);
		} else if (mountHats [2] ==1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.05f);
			tempMp = tempMp;
		} else if (mountHats [3] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.1f);
			tempMp = tempMp;
		} else if (mountHats [4] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.07f);
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.07f);
		} else if (mountHats [0] == 0 && mountHats [1] == 0 && mountHats [2] == 0 && mountHats [3] == 0 && mountHats [4] == 0) {
			tempHp = tempHp;
			tempMp = tempMp;
		}
		//服
		if (mountArmors [0] == 1) {
			// Armors follow the same first-match rule, and armors 1 and 4 raise both stats.
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.05f);
			tempMp = tempMp;
		} else if (mountArmors [1] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.05f);
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.05f);
		} else if (mountArmors [2] ==1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.1f);
			tempMp = tempMp;
		} else if (mountArmors [3] == 1) {
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.1f);
			tempHp = tempHp;
		} else if (mountArmors [4] == 1) {
			tempHp += (int)((GetPlayerLevelData ().maxHp + upHp)*0.1f);
			tempMp += (int)((GetPlayerLevelData ().maxMp + upMp)*0.1f);
		} else if (mountArmors [0] == 0 && mountArmors [1] == 0 && mountArmors [2] == 0 && mountArmors [3] == 0 && mountArmors [4] == 0) {
			tempHp = tempHp;
			tempMp = tempMp;
		}

		//maxMp設定
		MaxMp = GetPlayerLevelData().maxMp + upMp + tempMp;
		//maxHP設定 //idでプレイヤーに装備ここで整理
		MaxHp = GetPlayerLevelData ().maxHp+ upHp + (playerLevel * 2) + tempHp;
		//maxExp
		MaxExp = GetPlayerLevelData().reqExp;
		//attack値取得
		attack = GetPlayerLevelData ().attack;
		//healMonMaxExp値取得
		healingMonMaxExp = (int)(GetHealingMonLevelData ().reqExp * 0.8f);
		//fireMonMaxExp値取得
		fireMonMaxExp = (int)(GetFireMonLevelData ().reqExp*0.8f);
		//thenderMonMaxExp値取得
		thenderMonMaxExp = (int)(GetThenderMonLevelData ().reqExp*0.8f);
		//windMonMaxExp値取得
		windMonMaxExp = (int)(GetWindMonLevelData ().reqExp*0.8f);
		//earthMonMaxExp値取得
		earthMonMaxExp = (int)(GetEarthMonLevelData ().reqExp*0.8f);
		//iceMonMaxExp値取得
		iceMonMaxExp = (int)(GetIceMonLevelData ().reqExp*0.8f);
	}

	//ダイアログ時に最新化されたデータを反映
	public void UpDateState()
	{
		//dataManager
		PlayerDataImport ();
		// MaxHp includes two extra points per player level, e.g. level 3 with table maxHp 100,
		// upHp 20 and tempHp 24 gives 150.
		currentHp = MaxHp;
		currentMp = MaxMp;
	}

	//BattleScene開始時に最新化されたデータを反映
	public void UpDateStateBattle()
	{
		// Only HP is refilled here; currentMp keeps whatever value it had.
		PlayerDataImport();
		currentHp = MaxHp;
	}

}
