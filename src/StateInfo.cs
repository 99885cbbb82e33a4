/*
 * Fills the character status screen with base values and a bonus column. Base values come from the
 * player level and the level data. The bonus column combines smithy upgrade levels with stats from
 * equipped swords, shields, hats and armor. StateCalculation adds equipment bonuses into four
 * public accumulator fields, OnEnable writes them into the texts, and OnDisable zeroes them for
 * the next opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateInfo : MonoBehaviour {

    PlayerData _pData;

    public Text playerName;
    public Text healing;
    public Text hp;
    public Text mp;
    public Text attack;
    public Text hpbottle;
    public Text mpbottle;
    public Text shieldDefence;

    /// <summary>
    /// Bonus labels in order: HP, MP, attack, HP bottle, MP bottle, shield defence, healing.
    /// </summary>
    public Text[] upStateText;

    /// <summary>
    /// Accumulators that StateCalculation increases with +=. They must be zero before it runs, and
    /// OnDisable resets them after each showing.
    /// </summary>
    public int equipHp;
    public int equipMp;
    public int equipAttack;
    public int shieldDefencePer;

    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }
    /// <summary>
    /// StateCalculation must run first because the bonus texts below read the accumulated equipment
    /// values.
    /// </summary>
    void OnEnable()
    {
        StateCalculation();

        playerName.text = "Lv" + _pData.playerLevel.ToString() + "  " + _pData.playerName;
        // Base healing grows 0.2 points per player level: level 5 shows 11%.
        healing.text = (10f + _pData.playerLevel * 0.2f).ToString()+"%";
        // HP shows the level-data max HP plus two per level. MP below shows the level-data value
        // alone.
        hp.text = (_pData.GetPlayerLevelData().maxHp + _pData.playerLevel * 2).ToString();
        mp.text = _pData.GetPlayerLevelData().maxMp.ToString();
        attack.text = (_pData.attack + _pData.playerLevel).ToString();
        // Both bottle rates start at 20% and add 0.5 per level, so level 10 shows 25%.
        hpbottle.text = (20f + _pData.playerLevel*0.5f).ToString() + "%";
        mpbottle.text = (20f + _pData.playerLevel*0.5f).ToString() + "%";
        shieldDefence.text = "60%";

        // Each bonus is the smithy upgrade level plus the equipment bonus. For example, upHp 3
        // with equipHp 12 shows +15.
        upStateText[0].text = "+" + (_pData.upHp + equipHp).ToString();
        upStateText[1].text = "+" + (_pData.upMp + equipMp).ToString();
        upStateText[2].text = "+" + (_pData.upAttack + equipAttack).ToString();
        // Bottle bonuses are half a percent per upgrade level and healing is 0.2 per level. So
        // upHpBottle 10 shows +5% and upHealing 10 shows +2%.
        upStateText[3].text = "+" + (_pData.upHpBottle * 0.5f).ToString() + "%";
        upStateText[4].text = "+" + (_pData.upMpBottle * 0.5f).ToString() + "%";
        upStateText[5].text = "+" + shieldDefencePer.ToString() + "%";
        upStateText[6].text = "+" + (_pData.upHealing*0.2f).ToString() + "%";
    }

    /// <summary>
    /// Without this reset, each reopening would add the equipment bonuses again on top of the
    /// previous totals.
    /// </summary>
    void OnDisable()
    {
        equipHp = 0;
        equipMp = 0;
        equipAttack = 0;
        shieldDefencePer = 0;
    }

    /// <summary>
    /// Each category is an else-if chain, so only the first slot holding 1 counts per category.
    /// Percentage bonuses apply to the level-data max plus the smithy upgrade and are truncated by
    /// the int cast. With max MP 50 and upMp 10, sword slot 1 adds (int)(60 * 0.17) = 10 MP.
    /// </summary>
    void StateCalculation()
    {
        if (_pData.mountSwords[0] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.25f);
            equipAttack += 4;
        }
        else if(_pData.mountSwords[1] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.17f);
            equipAttack += 7;
        }
        else if(_pData.mountSwords[2] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.1f);
            equipAttack += 10;
        }
        else if(_pData.mountSwords[3] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.3f);
            equipAttack += 15;
        }
        else if(_pData.mountSwords[4] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.2f);
            equipAttack += 20;
        }
        else if(_pData.mountSwords[5] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.15f);
            equipAttack += 15;
        }
        else if(_pData.mountSwords[6] == 1)
        {
            // Sword slots 6 and 8 raise HP instead of MP.
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.2f);
            equipAttack += 18;
        }
        else if(_pData.mountSwords[7] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.1f);
            equipAttack += 28;
        }
        else if(_pData.mountSwords[8] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.25f);
            equipAttack += 20;
        }
        else if(_pData.mountSwords[9] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.25f);
            equipAttack += 25;
        }

        #region 방패
        // Every shield adds a defence percentage. Slots 5 and 9 add flat attack instead of HP or
        // MP, and slot 7 adds both HP and MP.
        if (_pData.mountShields[0] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.2f);
            shieldDefencePer += 10;
        }
        else if(_pData.mountShields[1] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.15f);
            shieldDefencePer += 15;
        }
        else if(_pData.mountShields[2] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.1f);
            shieldDefencePer += 30;
        }
        else if(_pData.mountShields[3] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.2f);
            shieldDefencePer += 20;
        }
        else if(_pData.mountShields[4] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.15f);
            shieldDefencePer += 35;
        }
        else if(_pData.mountShields[5] == 1)
        {
            equipAttack += 5;
            shieldDefencePer += 15;
        }
        else if(_pData.mountShields[6] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.2f);
            shieldDefencePer += 20;
        }
        else if(_pData.mountShields[7] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.1f);
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.1f);
            shieldDefencePer += 25;
        }
        else if(_pData.mountShields[8] == 1)
        {
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.2f);
            shieldDefencePer += 30;
        }
        else if(_pData.mountShields[9] == 1)
        {
            equipAttack += 8;
            shieldDefencePer += 30;
        }

        #endregion

        #region 모자

        // Hats check slots 0 to 4. If none of them holds 1, no hat bonus is added.
        if (_pData.mountHats[0] == 1)
        {
            equipAttack += 4;
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.1f);
        }
        else if(_pData.mountHats[1] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.04f);
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.04f);
        }
        else if(_pData.mountHats[2] == 1)
        {
            equipAttack += 5;
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.05f);
        }
        else if(_pData.mountHats[3] == 1)
        {
            equipAttack += 3;
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp)*0.1f);
        }
        else if(_pData.mountHats[4] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.07f);
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.07f);
        }
        #endregion

        #region 갑옷
        // Armor also reads slots 0 to 4 and adds attack, HP or MP in pairs.
        if (_pData.mountArmors[0] == 1)
        {
            equipAttack += 2;
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.05f);
        }
        else if(_pData.mountArmors[1] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.05f);
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.05f);
        }
        else if(_pData.mountArmors[2] == 1)
        {
            equipAttack += 3;
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.1f);
        }
        else if(_pData.mountArmors[3] == 1)
        {
            equipAttack += 5;
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.1f);
        }
        else if(_pData.mountArmors[4] == 1)
        {
            equipHp += (int)((_pData.GetPlayerLevelData().maxHp + _pData.upHp) * 0.1f);
            equipMp += (int)((_pData.GetPlayerLevelData().maxMp + _pData.upMp) * 0.1f);
        }
        #endregion
    }
}
