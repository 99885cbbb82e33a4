/*
 * Runs the blacksmith upgrade panel. Six buttons each check whether the shared PlayerData holds
 * enough gold and two matching materials for the next level of one stat. Each then either opens
 * the buy confirmation or shows a warning. The chosen stat is stored in selectButtonNumber, which
 * both smithyShopUiView and UpgradeYesButton read, so a button press must come before the
 * confirmation. UpgradeYesButton spends the cost, raises the level, calls PlayerData.UpDateState
 * and refreshes this panel and the player view, with costs growing linearly with the current
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmithyShopInfo : MonoBehaviour {
    public AudioClip aClip;
    AudioSource _aSource;

    /// <summary>
    /// Selected upgrade: 1 attack, 2 HP, 3 MP, 4 HP bottle, 5 MP bottle, 6 healing. 0 leaves the
    /// description blank and makes UpgradeYesButton charge nothing.
    /// </summary>
    public int selectButtonNumber;// 다른버튼 선택시 0

    /// <summary>
    /// Confirmation popup. While it or the warning is active, the upgrade buttons ignore presses,
    /// so only one selection can be pending at a time.
    /// </summary>
    public GameObject selectbuyRoot;

    PlayerData _pData;
    public GameObject warning;
    public Text warningText;
    public PlayerInfo pView;

    public Text descriptionText;
    public Text dialogText;

    public Text[] upgradeLevelText;

    /// <summary>
    /// Every cost check and level change goes through this one PlayerData, found on the object
    /// tagged DataManager. That object must exist when this panel wakes.
    /// </summary>
    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _aSource = GetComponent<AudioSource>();
    }

    void Start()
    {
    }

    /// <summary>
    /// Each opening clears the selection and closes a leftover popup, so a choice from an earlier
    /// visit cannot be confirmed. It then redraws the levels and the player panel.
    /// </summary>
    void OnEnable()
    {
        selectButtonNumber = 0;
        selectbuyRoot.SetActive(false);
        dialogText.text = DataManager.MultiLanguage(64);
        smithyShopUiView();

        pView.PlayerUiView();
    }

    #region 강화버튼

    /// <summary>
    /// Attack is the only upgrade whose gold cost uses twice the level. At upAttack 3 it needs
    /// NeedGoldNum(6) = 600 gold plus 3 wood and 3 coal. The selection is stored on both branches,
    /// so the description shows the cost even when the player cannot pay it.
    /// </summary>
    public void AttackUpgradeButton()// 1
    {
        // Without this guard, a second press could change selectButtonNumber while a confirmation
        // for another upgrade is still open.
        if (selectbuyRoot.activeSelf || warning.activeSelf)
            return;
        if (_pData.gold >= NeedGoldNum(_pData.upAttack * 2) && _pData.wood >= NeedMaterialNum(_pData.upAttack) && _pData.coal >= NeedMaterialNum(_pData.upAttack))
        {
            selectButtonNumber = 1;
            selectbuyRoot.SetActive(true);
        }
        else
        {
            selectButtonNumber = 1;
            warningText.text = DataManager.MultiLanguage(78);
            warning.SetActive(true);
        }

        smithyShopUiView();
    }

    /// <summary>
    /// HP costs 100 gold plus one leather and one brass per current level. At upHp 5 that is 500
    /// gold, 5 leather and 5 brass. At level 0 every cost is 0, so the check passes with any stock.
    /// </summary>
    public void HpUpgradeButton()// 2
    {
        if (selectbuyRoot.activeSelf || warning.activeSelf)
            return;
        if (_pData.gold >= NeedGoldNum(_pData.upHp) && _pData.leather >= NeedMaterialNum(_pData.upHp) && _pData.brass >= NeedMaterialNum(_pData.upHp))
        {
            selectButtonNumber = 2;
            selectbuyRoot.SetActive(true);
        }
        else
        {
            selectButtonNumber = 2;
            warningText.text = DataManager.MultiLanguage(78);
            warning.SetActive(true);
        }

        smithyShopUiView();
    }

    /// <summary>
    /// MP follows the same cost rule as HP, paid in gold, bone and still.
    /// </summary>
    public void MpUpgradeButton()// 3
    {
        if (selectbuyRoot.activeSelf || warning.activeSelf)
            return;
        if (_pData.gold >= NeedGoldNum(_pData.upMp) && _pData.bone >= NeedMaterialNum(_pData.upMp) && _pData.still >= NeedMaterialNum(_pData.upMp))
        {
            selectButtonNumber = 3;
            selectbuyRoot.SetActive(true);
        }
        else
        {
            selectButtonNumber = 3;
            warningText.text = DataManager.MultiLanguage(78);
            warning.SetActive(true);
        }

        smithyShopUiView();
    }

    /// <summary>
    /// HP bottle upgrades stop at level 100. This cap check runs before the popup guard, so the
    /// maxed-out text is written into the warning even if a popup is already open, and
    /// selectButtonNumber keeps its previous value.
    /// </summary>
    public void HpBottleUpgradeButton()// 4
    {
        if (_pData.upHpBottle >= 100)
        {
            warningText.text = DataManager.MultiLanguage(101);
            warning.SetActive(true);
            return;
        }
        if (selectbuyRoot.activeSelf || warning.activeSelf)
            return;
        if (_pData.gold >= NeedGoldNum(_pData.upHpBottle) && _pData.till >= NeedMaterialNum(_pData.upHpBottle) && _pData.silver >= NeedMaterialNum(_pData.upHpBottle))
        {
            selectButtonNumber = 4;
            selectbuyRoot.SetActive(true);
        }
        else
        {
            selectButtonNumber = 4;
            warningText.text = DataManager.MultiLanguage(78);
            warning.SetActive(true);
        }

        smithyShopUiView();
    }

    /// <summary>
    /// MP bottle has the same cap of 100 as the HP bottle and is paid in gold, horn and misril.
    /// </summary>
    public void MpBottleUpgradeButton()// 5
    {
        if (_pData.upMpBottle >= 100)
        {
            warningText.text = DataManager.MultiLanguage(101);
            warning.SetActive(true);
            return;
        }
        if (selectbuyRoot.activeSelf || warning.activeSelf)
            return;
        if (_pData.gold >= NeedGoldNum(_pData.upMpBottle) && _pData.horn >= NeedMaterialNum(_pData.upMpBottle) && _pData.misril >= NeedMaterialNum(_pData.upMpBottle))
        {
            selectButtonNumber = 5;
            selectbuyRoot.SetActive(true);
        }
        else
        {
            selectButtonNumber = 5;
            warningText.text = DataManager.MultiLanguage(78);
            warning.SetActive(true);
        }

        smithyShopUiView();
    }

    /// <summary>
    /// Healing is capped at level 50 rather than 100 and is paid in gold, crystal and amethyst.
    /// </summary>
    public void HealingUpgradeButton()// 6
    {
        if (_pData.upHealing >= 50)
        {
            warningText.text = DataManager.MultiLanguage(101);
            warning.SetActive(true);
            return;
        }
        if (selectbuyRoot.activeSelf || warning.activeSelf)
            return;
        if (_pData.gold >= NeedGoldNum(_pData.upHealing) && _pData.crystal >= NeedMaterialNum(_pData.upHealing) && _pData.amethyst >= NeedMaterialNum(_pData.upHealing))
        {
            selectButtonNumber = 6;
            selectbuyRoot.SetActive(true);
        }
        else
        {
            selectButtonNumber = 6;
            warningText.text = DataManager.MultiLanguage(78);
            warning.SetActive(true);
        }

        smithyShopUiView();
    }

    /// <summary>
    /// Applies the selected upgrade without checking resources again. It recomputes the cost from
    /// the current level, which matches the button's check as long as the level and stock are
    /// unchanged in between. Each branch subtracts the cost before incrementing the level, so the
    /// amount paid is the one that was displayed.
    /// </summary>
    public void UpgradeYesButton()
    {
        if (selectButtonNumber == 1)// 공격력강화
        {
            _pData.gold = _pData.gold - NeedGoldNum(_pData.upAttack * 2);
            _pData.wood = _pData.wood - NeedMaterialNum(_pData.upAttack);
            _pData.coal = _pData.coal - NeedMaterialNum(_pData.upAttack);
            _pData.upAttack++;
            _aSource.PlayOneShot(aClip);
           
        }
        else if(selectButtonNumber == 2)// Hp강화
        {
            _pData.gold = _pData.gold - NeedGoldNum(_pData.upHp);
            _pData.leather = _pData.leather - NeedMaterialNum(_pData.upHp);
            _pData.brass = _pData.brass - NeedMaterialNum(_pData.upHp);
            _pData.upHp++;
            _aSource.PlayOneShot(aClip);
        }
        else if(selectButtonNumber == 3)// Mp강화
        {
            _pData.gold = _pData.gold - NeedGoldNum(_pData.upMp);
            _pData.bone = _pData.bone - NeedMaterialNum(_pData.upMp);
            _pData.still = _pData.still - NeedMaterialNum(_pData.upMp);
            _pData.upMp++;
            _aSource.PlayOneShot(aClip);
        }
        else if(selectButtonNumber == 4)// HpBottle강화
        {
            _pData.gold = _pData.gold - NeedGoldNum(_pData.upHpBottle);
            _pData.till = _pData.till - NeedMaterialNum(_pData.upHpBottle);
            _pData.silver = _pData.silver - NeedMaterialNum(_pData.upHpBottle);
            _pData.upHpBottle++;
            _aSource.PlayOneShot(aClip);
        }
        else if(selectButtonNumber == 5)// MpBottle강화
        {
            _pData.gold = _pData.gold - NeedGoldNum(_pData.upMpBottle);
            _pData.horn = _pData.horn - NeedMaterialNum(_pData.upMpBottle);
            _pData.misril = _pData.misril - NeedMaterialNum(_pData.upMpBottle);
            _pData.upMpBottle++;
            _aSource.PlayOneShot(aClip);
        }
        else if(selectButtonNumber == 6)// Healing강화
        {
            _pData.gold = _pData.gold - NeedGoldNum(_pData.upHealing);
            _pData.crystal = _pData.crystal - NeedMaterialNum(_pData.upHealing);
            _pData.amethyst = _pData.amethyst - NeedMaterialNum(_pData.upHealing);
            _pData.upHealing++;
            _aSource.PlayOneShot(aClip);
        }

        // The description is redrawn while selectButtonNumber is still set, so it now shows the
        // price of the next level. UpDateState runs before the player view refreshes, so the view
        // reads whatever that call updates.
        smithyShopUiView();
        selectbuyRoot.SetActive(false);
        _pData.UpDateState();

        pView.PlayerUiView();
    }

    /// <summary>
    /// Only closes the popup. selectButtonNumber is kept, so the description still shows the cost
    /// of the last chosen upgrade.
    /// </summary>
    public void UpgradeNoButton()
    {
        selectbuyRoot.SetActive(false);
    }
    #endregion

    /// <summary>
    /// One unit of each material per current level: level 4 needs 4 of each.
    /// </summary>
    int NeedMaterialNum(int upgradeLevel)
    {
        int result = 1 * upgradeLevel;
        return result;
    }

    /// <summary>
    /// 100 gold per level. The attack upgrade passes twice its level, so attack level 4 costs 800
    /// while HP level 4 costs 400.
    /// </summary>
    int NeedGoldNum(int upgradeLevel)
    {
        int result = 100 * upgradeLevel;
        return result;
    }

    /// <summary>
    /// Writes all six level labels. For the current selection it also writes a three-line cost text
    /// (gold, then two materials) and a dialog line, both built from localized strings looked up by
    /// index.
    /// </summary>
    public void smithyShopUiView()
    {
        // Label slots are ordered attack, HP, MP, healing, HP bottle, MP bottle. This differs from
        // the selection numbers: slot 3 shows healing, which is selection 6.
        upgradeLevelText[0].text = "Lv " + _pData.upAttack.ToString();
        upgradeLevelText[1].text = "Lv " + _pData.upHp.ToString();
        upgradeLevelText[2].text = "Lv " + _pData.upMp.ToString();
        upgradeLevelText[3].text = "Lv " + _pData.upHealing.ToString();
        upgradeLevelText[4].text = "Lv " + _pData.upHpBottle.ToString();
        upgradeLevelText[5].text = "Lv " + _pData.upMpBottle.ToString();

        // Selection 0 empties the description but leaves dialogText as it was, which OnEnable has
        // just set.
        if(selectButtonNumber == 0)
            descriptionText.text = string.Empty;
        else if (selectButtonNumber == 1)
        {
            descriptionText.text = DataManager.MultiLanguage(71) + "   " + NeedGoldNum(_pData.upAttack * 2).ToString() + "G\n" +
                                    DataManager.MultiLanguage(35) + "   " + NeedMaterialNum(_pData.upAttack).ToString() + "\n" +
                                    DataManager.MultiLanguage(41) + "   " + NeedMaterialNum(_pData.upAttack).ToString();
            dialogText.text = DataManager.MultiLanguage(72);
        }
        else if (selectButtonNumber == 2)
        {
            descriptionText.text = DataManager.MultiLanguage(71) + "   " + NeedGoldNum(_pData.upHp).ToString() + "G\n" +
                                    DataManager.MultiLanguage(36) + "   " + NeedMaterialNum(_pData.upHp).ToString() + "\n" +
                                    DataManager.MultiLanguage(42) + "   " + NeedMaterialNum(_pData.upHp).ToString();
            dialogText.text = DataManager.MultiLanguage(73);
        }
        else if (selectButtonNumber == 3)
        {
            descriptionText.text = DataManager.MultiLanguage(71) + "   " + NeedGoldNum(_pData.upMp).ToString() + "G\n" +
                                    DataManager.MultiLanguage(37) + "   " + NeedMaterialNum(_pData.upMp).ToString() + "\n" +
                                    DataManager.MultiLanguage(43) + "   " + NeedMaterialNum(_pData.upMp).ToString();
            dialogText.text = DataManager.MultiLanguage(74);
        }
        else if (selectButtonNumber == 4)
        {
            descriptionText.text = DataManager.MultiLanguage(71) + "   " + NeedGoldNum(_pData.upHpBottle).ToString() + "G\n" +
                                    DataManager.MultiLanguage(38) + "   " + NeedMaterialNum(_pData.upHpBottle).ToString() + "\n" +
                                    DataManager.MultiLanguage(44) + "   " + NeedMaterialNum(_pData.upHpBottle).ToString();
            dialogText.text = DataManager.MultiLanguage(76);
        }
        else if (selectButtonNumber == 5)
        {
            descriptionText.text = DataManager.MultiLanguage(71) + "   " + NeedGoldNum(_pData.upMpBottle).ToString() + "G\n" +
                                    DataManager.MultiLanguage(39) + "   " + NeedMaterialNum(_pData.upMpBottle).ToString() + "\n" +
                                    DataManager.MultiLanguage(45) + "   " + NeedMaterialNum(_pData.upMpBottle).ToString();
            dialogText.text = DataManager.MultiLanguage(77);
        }
        else if (selectButtonNumber == 6)
        {
            descriptionText.text = DataManager.MultiLanguage(71) + "   " + NeedGoldNum(_pData.upHealing).ToString() + "G\n" +
                                    DataManager.MultiLanguage(40) + "   " + NeedMaterialNum(_pData.upHealing).ToString() + "\n" +
                                    DataManager.MultiLanguage(46) + "   " + NeedMaterialNum(_pData.upHealing).ToString();
            dialogText.text = DataManager.MultiLanguage(75);
        }
    }
}
