/*
 * Writes localized strings into the Text labels of the skill, state, material, gem, smithy, skill
 * shop, item shop, new weapon and armor, invest, quest and rank windows, plus the village title.
 * Start applies them once, and LanguageChange is public so it can be called again after the
 * language changes. Every string comes from DataManager.MultiLanguage, called with a
 * _MultiLanguage member cast to int. Labels are written by fixed index, so the inspector order of
 * the Text references decides which label gets which string. An array shorter than its highest
 * index throws IndexOutOfRangeException partway through and leaves later windows unwritten.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLanguageProcess : MonoBehaviour
{
    /// <summary>
    /// Each array below must be filled in the inspector in the exact slot order that LanguageChange
    /// writes.
    /// </summary>
    public Text[] skillText;
    public Text[] stateText;
    public Text[] stuffText;
    public Text[] gemText;
    public Text[] smithyText;
    public Text[] skillshopText;
    public Text[] itemShopText;
    public Text[] itemShopNewWeaponText;
    public Text[] itemShopNewArmorText;
    public Text[] investText;
    public Text[] questText;
    public Text[] rankText;
    public Text[] villageUiText;
	/// <summary>
	/// Runs once when the object first becomes active; nothing here reacts to later language
	/// switches, so those must call LanguageChange directly.
	/// </summary>
	void Start ()
    {
        LanguageChange();
    }

    // 각 창 언어 적용
    public void LanguageChange()
    {
        // skillText needs 4 entries, with slot 0 as the window title.
        skillText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillWindow);
        skillText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillPoint);
        // Slot 2 takes skill_skillB and slot 3 takes skill_skillA, the reverse of letter order;
        // stateText and rankText also reuse these keys.
        skillText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillB);
        skillText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillA);

        // stateText needs 9 entries.
        stateText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.state_StateWindow);
        stateText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.state_Level);
        stateText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.state_Battle);
        stateText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.state_Exp);
        stateText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.state_Next);
        // Slot 5 reuses the skill_skillA string rather than a state key, so editing that key
        // changes both windows.
        stateText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillA);
        stateText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.state_att);
        stateText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.state_hp);
        stateText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.state_mp);


        // stuffText needs 13 entries: slot 0 takes stuff_stuff and slots 1 to 12 take one material
        // key each.
        stuffText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_stuff);
        stuffText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_key);
        stuffText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_ruby);
        stuffText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_iron);
        stuffText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_titanium);
        stuffText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_gold);
        stuffText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_bronze);
        stuffText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_blue);
        stuffText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_back);
        stuffText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_white);
        stuffText[10].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_rainbow);
        stuffText[11].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_red);
        stuffText[12].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_yellow);


        // gemText needs 13 entries. Slots 1 to 12 follow the same ruby, emerald, sappire, ring,
        // bracelet and necklace order that GemInfo uses for its counts, shifted by one for the
        // title at slot 0.
        gemText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_gem);
        gemText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_ruby);
        gemText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_emerald);
        gemText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_sappire);
        gemText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_rubyRing);
        gemText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_emeraldRing);
        gemText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_sappireRing);
        gemText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_rubyBrTacelet);
        gemText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_emeraldBrTacelet);
        gemText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_sappireBrTacelet);
        gemText[10].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_rubyNacklace);
        gemText[11].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_emeraldNacklace);
        gemText[12].text = DataManager.MultiLanguage((int)_MultiLanguage.gem_sappireNacklace);


        // smithyText needs 9 entries. Slots 7 and 8 hold the smithy_caompleOpen pair, which the
        // skill shop and item shop also reuse.
        smithyText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_smithyWindow);
        // smithy_key, smithy_ruby and smithy_bronze are separate keys from the stuff_ ones, so the
        // two windows can word the same material differently.
        smithyText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_key);
        smithyText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_ruby);
        smithyText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_wing);
        smithyText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_clyne);
        smithyText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_reward);
        smithyText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_bronze);
        smithyText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_caompleOpen);
        smithyText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_caompleOpen2);


        // skillshopText needs 10 entries; the skill names come from skillB_ keys, and slot 9 is
        // the ruby shop sell text.
        skillshopText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.skillshop_skillShop);
        skillshopText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.skillB_skillAttack1);
        // Slots 1 and 2 take skillB_skillAttack1 and skillB_skillAttack1_, two distinct keys whose
        // names differ only by the trailing underscore.
        skillshopText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.skillB_skillAttack1_);
        skillshopText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.skillB_skillAttack2);
        skillshopText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.skillB_skillAttack3);
        skillshopText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.skillB_skillStane);
        skillshopText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.skillB_skillCombo);
        // This is the same shared open-message pair as the smithy, so editing either key changes
        // all three windows.
        skillshopText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_caompleOpen);
        skillshopText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_caompleOpen2);
        skillshopText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.skillshop_rubyShopSell);


        // itemShopText needs 18 entries: the title, fourteen sword names in slots 1 to 14, the
        // shared open-message pair at 15 and 16, and the armor label at 17.
        itemShopText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_itemShop);
        itemShopText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_goldSword);
        itemShopText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_diaSword);
        itemShopText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_fireSword);
        itemShopText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_iceSword);
        itemShopText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_chromeSword);
        itemShopText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_thunderSword);
        itemShopText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_earthSword);
        itemShopText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_cyberSword);
        itemShopText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_windSword);
        itemShopText[10].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_deathSword);
        itemShopText[11].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_cronosSword);
        itemShopText[12].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_rayrordSword);
        itemShopText[13].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_absoluteSword);
        itemShopText[14].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_omigaSword);
        itemShopText[15].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_caompleOpen);
        itemShopText[16].text = DataManager.MultiLanguage((int)_MultiLanguage.smithy_caompleOpen2);
        itemShopText[17].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_armor);


        // itemShopNewWeaponText needs 10 entries, with slot n taking itemShop_newWeapon n+1.
        itemShopNewWeaponText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon1);
        itemShopNewWeaponText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon2);
        itemShopNewWeaponText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon3);
        itemShopNewWeaponText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon4);
        itemShopNewWeaponText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon5);
        itemShopNewWeaponText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon6);
        itemShopNewWeaponText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon7);
        itemShopNewWeaponText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon8);
        itemShopNewWeaponText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon9);
        itemShopNewWeaponText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newWeapon10);


        // itemShopNewArmorText needs 10 entries: slot 0 takes itemShop_newArmor1, and so on up to
        // slot 9 with itemShop_newArmor10.
        itemShopNewArmorText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor1);
        itemShopNewArmorText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor2);
        itemShopNewArmorText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor3);
        itemShopNewArmorText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor4);
        itemShopNewArmorText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor5);
        itemShopNewArmorText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor6);
        itemShopNewArmorText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor7);
        itemShopNewArmorText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor8);
        itemShopNewArmorText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor9);
        itemShopNewArmorText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.itemShop_newArmor10);


        // investText needs 4 entries: the window title, then invest_text1 to invest_text3 in
        // order.
        investText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.invest_investWindow);
        investText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.invest_text1);
        investText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.invest_text2);
        investText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.invest_text3);


        // questText needs 7 entries.
        questText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.quest_questWindow);
        questText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.quest_text1);
        questText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.quest_text2);
        questText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.quest_text3);
        questText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.quest_text4);
        // Slots 5 and 6 borrow the stuff_bronze and stuff_yellow material names rather than quest
        // keys.
        questText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_bronze);
        questText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.stuff_yellow);


        // rankText needs 14 entries and does not follow key order.
        rankText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_rankWindow);
        rankText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text1);
        // Slot 2 borrows skill_skillPoint and slot 6 borrows skill_skillB from the skill window
        // keys.
        rankText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillPoint);
        rankText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text2);
        rankText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text3);
        rankText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text4);
        rankText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.skill_skillB);
        // Slot 7 gets the same rank_text1 string as slot 1.
        rankText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text1);
        rankText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text5);
        rankText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text6);
        rankText[10].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text7);
        // rank_text9 comes before rank_text8 here; swapping the keys would swap what slots 11 and
        // 12 show.
        rankText[11].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text9);
        rankText[12].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text8);
        rankText[13].text = DataManager.MultiLanguage((int)_MultiLanguage.rank_text10);


        // villageUiText needs only slot 0; any extra entries are left as they are.
        villageUiText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.villageUi_title);
    }
}
