/*
 * Drives the battle HUD by reading the PlayerData component on the DataManager-tagged object and
 * writing its HP, MP, level, currencies and bar fill amounts into UI Text and Image fields. Each
 * frame it checks whether the player or an equipped skill monster has enough experience to level
 * up, and applies the new stats. Button handlers pass attack and defence input to the player's
 * BattlePlayerBase, restore the player on respawn, or save and load scene 1 when the death screen
 * is closed. Awake caches both lookups, and every other method depends on them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BattlePlayerInfo : MonoBehaviour {

	public Text name;
	public Text hp;
	public Text mp;
	public Text level;
	public Text gold;
	public Text respawn;
	public Text crystal;
	public Text amethyst;
	public Image hpBar;
	public Image mpBar;
	public Image expBar;

	/// <summary>
	/// _pData holds the player stats shared with other scripts, and _pBase is the player's battle
	/// component, both cached in Awake.
	/// </summary>
	private PlayerData _pData;
	private BattlePlayerBase _pBase;
	public GameObject Buttons;
	public GameObject dieWindow;

	/// <summary>
	/// Needs at least three entries because LanguageChange writes indices 0 to 2.
	/// </summary>
	public Text[] languageText;

	void Awake () {
		// Both lookups assume an object with each tag exists when Awake runs, since the result is
		// used without a null check.
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
		_pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
	}
	
	void Start () {
		LanguageChange();
		PlayerInfoView();
	}
	
	void Update () {
		// LevelUp ends by calling PlayerInfoView, so the HUD is redrawn every frame even when no
		// level is gained.
		LevelUp();
		SkillMonLevelUp();

	}

	public void PlayerInfoView(){
		hp.text = _pData.currentHp.ToString();
		mp.text = _pData.currentMp.ToString();
		level.text = "Lv "+_pData.playerLevel.ToString();
		gold.text = _pData.gold.ToString();
		respawn.text = _pData.respawn.ToString();
		crystal.text = _pData.crystal.ToString();
		amethyst.text = _pData.amethyst.ToString();
		name.text =_pData.playerName.ToString();

		// The casts make this float division, so the bars fill by fraction: 30 HP of 120 gives
		// 0.25, where integer division would give 0.
		hpBar.fillAmount = (float)_pData.currentHp / (float)_pData.MaxHp;
		mpBar.fillAmount = (float)_pData.currentMp / (float)_pData.MaxMp;
		expBar.fillAmount = (float)_pData.currentExp / (float)_pData.MaxExp;
	}

	/// <summary>
	/// These four handlers keep no state of their own and only forward to the cached
	/// BattlePlayerBase.
	/// </summary>
	public void AttackButtonOn(){
		_pBase.ButtonOn();
	}
	public void AttackButtonOff(){
		_pBase.ButtonOff();
	}
	public void DefenceButtonOn(){
		_pBase.OnDfence();
	}
	public void DefenceButtonOff(){
		_pBase.OffDfence();
	}

	public void RespawnButton(){
		// Needs at least one respawn charge; at zero or below the button does nothing and the
		// death state stays.
		if(_pData.respawn<=0) return;
		_pData.respawn--;
		// Refills HP and MP, clears the death flag, shows the controls and effects, hides the
		// death window, then redraws the HUD so the bars show full.
		_pData.currentHp = _pData.MaxHp;
		_pData.currentMp = _pData.MaxMp;
		_pBase._isDie = false;
		Buttons.SetActive(true);
		_pBase.hillFx.SetActive(true);
		_pBase.stick.SetActive(true);
		dieWindow.SetActive(false);
		PlayerInfoView();
	}

	public void DieEndButton(){
		// Saves first so the current player data is stored before build index 1 is loaded.
		DataManager.Save();
		Application.LoadLevel(1);
	}

	public void LevelUp(){
		// Gains at most one level per call, but any exp left over carries forward and Update calls
		// again next frame. For example, exp 150 against MaxExp 100 leaves 50, raises the level by
		// one, and reloads MaxExp for the next check. Level 60 is the cap.
		if(_pData.currentExp >= _pData.MaxExp && _pData.playerLevel <60){
			// Looks up the player by tag again, not through the cached _pBase, and sets its
			// level-up flag if the component exists.
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>() != null){
				GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>()._isLeveup = true;
			}
			_pData.currentExp = _pData.currentExp - _pData.MaxExp;
			_pData.playerLevel += 1;
			// These table reads happen after playerLevel has been incremented.
			_pData.MaxExp = _pData.GetPlayerLevelData().reqExp;
			_pData.MaxHp = _pData.GetPlayerLevelData().maxHp;
			_pData.MaxMp = _pData.GetPlayerLevelData().maxMp;
			_pData.attack = _pData.GetPlayerLevelData().attack;
			// Only HP is refilled on level-up; currentMp keeps its value against the new MaxMp.
			_pData.currentHp = _pData.MaxHp;
			_pData.UpDateStateBattle();


		}
		PlayerInfoView();
	}

	public void SkillMonLevelUp(){
		// skill01Number chooses which of six monsters to check, from 1 to 6, and any other value
		// checks none. Each branch has the same shape: exp at or above max and level under 60.
		if(_pData.skill01Number == 1){
			if(_pData.healingMonCurrentExp >= _pData.healingMonMaxExp && _pData.healMonLevel < 60){
				// The effect object is found by exact scene name and shown only if it carries a
				// SkillPrecess.
				if(GameObject.Find("HealingMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("HealingMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				// Unlike the player, leftover monster exp is thrown away. The new threshold is 80%
				// of the table's reqExp, truncated, so a reqExp of 250 gives 200.
				_pData.healingMonCurrentExp = 0; 
				_pData.healMonLevel += 1;
				_pData.healingMonMaxExp = (int)(_pData.GetHealingMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill01Number == 2){
			if(_pData.fireMonCurrentExp >= _pData.fireMonMaxExp && _pData.fireMonLevel < 60){
				if(GameObject.Find("FireMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("FireMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.fireMonCurrentExp = 0; 
				_pData.fireMonLevel += 1;
				_pData.fireMonMaxExp = (int)(_pData.GetFireMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill01Number == 3){
			if(_pData.thenderMonCurrentExp >= _pData.thenderMonMaxExp && _pData.thenderMonLevel < 60){
				if(GameObject.Find("ThenderMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("ThenderMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.thenderMonCurrentExp = 0; 
				_pData.thenderMonLevel += 1;
				_pData.thenderMonMaxExp = (int)(_pData.GetThenderMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill01Number == 4){
			if(_pData.windMonCurrentExp >= _pData.windMonMaxExp && _pData.windMonLevel < 60){
				if(GameObject.Find("WindMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("WindMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.windMonCurrentExp = 0; 
				_pData.windMonLevel += 1;
				_pData.windMonMaxExp = (int)(_pData.GetWindMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill01Number == 5){
			if(_pData.earthMonCurrentExp >= _pData.earthMonMaxExp && _pData.earthMonLevel < 60){
				if(GameObject.Find("EarthMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("EarthMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.earthMonCurrentExp = 0; 
				_pData.earthMonLevel += 1;
				_pData.earthMonMaxExp = (int)(_pData.GetEarthMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill01Number == 6){
			if(_pData.iceMonCurrentExp >= _pData.iceMonMaxExp && _pData.iceMonLevel < 60){
				if(GameObject.Find("IceMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("IceMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.iceMonCurrentExp = 0; 
				_pData.iceMonLevel += 1;
				_pData.iceMonMaxExp = (int)(_pData.GetIceMonLevelData().reqExp * 0.8f);
			}
		}

		// The second skill slot is checked the same way, independently of the first.
		if(_pData.skill02Number == 1){
			if(_pData.healingMonCurrentExp >= _pData.healingMonMaxExp && _pData.healMonLevel < 60){
				if(GameObject.Find("HealingMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("HealingMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.healingMonCurrentExp = 0; 
				_pData.healMonLevel += 1;
				_pData.healingMonMaxExp = (int)(_pData.GetHealingMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill02Number == 2){
			if(_pData.fireMonCurrentExp >= _pData.fireMonMaxExp && _pData.fireMonLevel < 60){
				if(GameObject.Find("FireMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("FireMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.fireMonCurrentExp = 0; 
				_pData.fireMonLevel += 1;
				_pData.fireMonMaxExp = (int)(_pData.GetFireMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill02Number == 3){
			if(_pData.thenderMonCurrentExp >= _pData.thenderMonMaxExp && _pData.thenderMonLevel < 60){
				if(GameObject.Find("ThenderMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("ThenderMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.thenderMonCurrentExp = 0; 
				_pData.thenderMonLevel += 1;
				_pData.thenderMonMaxExp = (int)(_pData.GetThenderMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill02Number == 4){
			if(_pData.windMonCurrentExp >= _pData.windMonMaxExp && _pData.windMonLevel < 60){
				if(GameObject.Find("WindMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("WindMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.windMonCurrentExp = 0; 
				_pData.windMonLevel += 1;
				_pData.windMonMaxExp = (int)(_pData.GetWindMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill02Number == 5){
			if(_pData.earthMonCurrentExp >= _pData.earthMonMaxExp && _pData.earthMonLevel < 60){
				if(GameObject.Find("EarthMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("EarthMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.earthMonCurrentExp = 0; 
				_pData.earthMonLevel += 1;
				_pData.earthMonMaxExp = (int)(_pData.GetEarthMonLevelData().reqExp * 0.8f);
			}
		}else if(_pData.skill02Number == 6){
			if(_pData.iceMonCurrentExp >= _pData.iceMonMaxExp && _pData.iceMonLevel < 60){
				if(GameObject.Find("IceMon_Base").GetComponent<SkillPrecess>()!= null){
					GameObject.Find("IceMon_Base").GetComponent<SkillPrecess>().levelUpFx.SetActive(true);
				}
				_pData.iceMonCurrentExp = 0; 
				_pData.iceMonLevel += 1;
				_pData.iceMonMaxExp = (int)(_pData.GetIceMonLevelData().reqExp * 0.8f);
			}
		}
	}

	public void LanguageChange(){
		// Fills the three labels with DataManager.MultiLanguage text for fixed keys.
		languageText[0].text = DataManager.MultiLanguage(267);
		languageText[1].text = DataManager.MultiLanguage(268);
		languageText[2].text = DataManager.MultiLanguage(269);
	}
}
