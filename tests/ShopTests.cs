// Village shops (issue 5): item shop, smithy, pet shop and selling, through the game's own classes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a fresh engine and village, adds one shop window while it is still closed, then
/// opens it with SetActive(true); the assertions made right after opening expect the labels to be
/// filled from the save at that point.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// The save the shops read and write; tests set its fields directly to stage a case, then read
    /// them back to check what was charged and granted.
    /// </summary>
    PlayerData _data;
    /// <summary>
    /// The village PlayerInfo, passed to each shop as pView; its point, gold and hp texts show
    /// whether a purchase refreshed the display.
    /// </summary>
    PlayerInfo _hud;
    GameObject _root;
    /// <summary>
    /// The current test's shop window; Sounds reads the clips played through its AudioSource.
    /// </summary>
    GameObject _window;

    /// <summary>
    /// Expected text is looked up through the game's own language table, so assertions do not
    /// hard-code strings.
    /// </summary>
    static string Row(int n)
    {
        return DataManager.MultiLanguage(n);
    }

    // The village with its HUD; shop windows are built closed and opened later, as ButtonEvent does.
    void Village()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _root = GameHost.SceneRoot("Village");
        GameObject hud = GameHost.Child(_root, "Hud");
        // PlayerInfo fields left null are filled with blank Texts and closed objects; a count of 0
        // asks for no elements in any Text[] field.
        _hud = hud.AddComponent<PlayerInfo>();
        Fill(_hud, hud, 0);
    }

    /// <summary>
    /// The window is created closed, so the shop component added to it stays idle until the test
    /// opens it, which triggers the shop's opening code; the AudioSource is where the shop plays
    /// its clips.
    /// </summary>
    GameObject Window(string name)
    {
        GameObject w = GameHost.Child(_root, name);
        w.SetActive(false);
        w.AddComponent<AudioSource>();
        return w;
    }

    void Wake()
    {
        // The scene root is activated only after every shop field is wired, and one frame runs so
        // the components start with their references already in place.
        _root.SetActive(true);
        GameHost.Frames(1);
    }

    // Every empty Text, Text[] (count long), Image and GameObject (closed) field, as the Inspector holds them.
    static void Fill(Component c, GameObject parent, int count)
    {
        // Fields already set are skipped, so a reference assigned before the call is kept; fields
        // of any other type, ints included, are left to Prices or to the test.
        foreach (FieldInfo f in c.GetType().GetFields())
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(Text)) f.SetValue(c, GameHost.NewText(parent, f.Name));
            else if (f.FieldType == typeof(Text[])) f.SetValue(c, GameHost.NewTexts(parent, f.Name, count));
            else if (f.FieldType == typeof(Image)) f.SetValue(c, GameHost.Child(parent, f.Name).AddComponent<Image>());
            else if (f.FieldType == typeof(GameObject))
            {
                GameObject g = GameHost.Child(parent, f.Name);
                // Closed, as dialogs and warnings start; tests read activeSelf to see whether the
                // shop opened them.
                g.SetActive(false);
                f.SetValue(c, g);
            }
        }
    }

    // A distinct price for every int field named ...Point or ...Gold, in the order they are declared.
    static void Prices(Component c, int first)
    {
        // Example: Prices(_shop, 100) gives the first matching field 100, the next 110, and so on;
        // int fields with other names are skipped. Because the values are distinct, a button that
        // charged another item's price would fail its assertion.
        foreach (FieldInfo f in c.GetType().GetFields())
        {
            if (f.FieldType == typeof(int) && (f.Name.EndsWith("Point") || f.Name.EndsWith("Gold")))
            {
                f.SetValue(c, first);
                first += 10;
            }
        }
    }

    /// <summary>
    /// Reads a public int field by name; a missing field makes GetField return null and the call
    /// throw, and a non-int field fails the cast.
    /// </summary>
    static int Field(object o, string name)
    {
        return (int)o.GetType().GetField(name).GetValue(o);
    }

    List<AudioClip> Sounds()
    {
        // The list is created on first use so Count works before anything has played; the live
        // list is returned, so later sounds show up in it.
        AudioSource source = _window.GetComponent<AudioSource>();
        if (source.played == null) source.played = new List<AudioClip>();
        return source.played;
    }

    // ---- item shop ----

    ItemShopInfo _shop;
    /// <summary>
    /// Worn models; the shop is given this component, and tests check which sword, shield, hat and
    /// armour objects are active after the window closes.
    /// </summary>
    WeaponWear _wear;

    void ItemShop()
    {
        Village();
        GameObject player = GameHost.Child(_root, "Player");
        _wear = player.AddComponent<WeaponWear>();
        // Ten swords and ten shields, five hats and five armours; the shop's ten equipment labels
        // hold hats at 0 to 4 and armours at 5 to 9.
        _wear.swords = GameHost.NewObjects(player, "Sword", 10);
        _wear.shields = GameHost.NewObjects(player, "Shield", 10);
        _wear.hats = GameHost.NewObjects(player, "Hat", 5);
        _wear.armors = GameHost.NewObjects(player, "Armor", 5);
        _window = Window("ItemShop");
        _shop = _window.AddComponent<ItemShopInfo>();
        // Ten labels per Text[] field; item prices start at 100 and rise by 10 per field.
        Fill(_shop, _window, 10);
        Prices(_shop, 100);
        // Clip 0 is expected after a purchase and clip 1 after equipping an item already owned.
        _shop.aClip = new AudioClip[] { new AudioClip("buy"), new AudioClip("equip") };
        _shop.pView = _hud;
        _shop._wear = _wear;
        Wake();
    }

    [Fact]
    public void ItemShopBuysEquipsAnOwnedItemWarnsWhenTooDearAndWearsOnClose()
    {
        ItemShop();
        // Sword 02 is owned but not worn, so on opening its label reads Row(129) instead of a
        // price.
        _data.buySword02 = 1;
        // One point above the balance, so armour 05 cannot be afforded.
        _shop.armor05Point = _data.point + 1;
        _window.SetActive(true);
        Assert.Equal(Row(103), _shop.description.text);
        Assert.Equal(_shop.sword01Point + " P", _shop.swordMoneyText[0].text);
        Assert.Equal(Row(129), _shop.swordMoneyText[1].text);

        int point = _data.point;
        // Buying asks first: the confirm dialog opens and nothing is charged until BuyYesButton.
        _shop.BuySword01Button();
        Assert.True(_shop.selectByRoot.activeSelf);
        Assert.StartsWith(Row(122), _shop.description.text);
        _shop.BuyYesButton();
        // After confirming, the price is taken, sword 01 is bought and worn in slot 0, its label
        // turns to Row(130) in yellow, the HUD shows the new balance and the buy clip is the last
        // sound played.
        Assert.Equal(point - _shop.sword01Point, _data.point);
        Assert.Equal(1, _data.buySword01);
        Assert.Equal(1, _data.mountSwords[0]);
        Assert.False(_shop.selectByRoot.activeSelf);
        Assert.Equal(Row(130), _shop.swordMoneyText[0].text);
        Assert.Equal(Color.yellow, _shop.swordMoneyText[0].color);
        Assert.Equal(_data.point.ToString(), _hud.point.text);
        Assert.Same(_shop.aClip[0], Sounds()[Sounds().Count - 1]);

        // Owned sword 02: the button equips it, free, in place of sword 01.
        point = _data.point;
        _shop.BuySword02Button();
        Assert.False(_shop.selectByRoot.activeSelf);
        Assert.Equal(point, _data.point);
        Assert.Equal(0, _data.mountSwords[0]);
        Assert.Equal(1, _data.mountSwords[1]);
        // Sword 01 stays owned, so its label falls back to the owned text in green while sword
        // 02's label takes the worn text.
        Assert.Equal(Row(129), _shop.swordMoneyText[0].text);
        Assert.Equal(Color.green, _shop.swordMoneyText[0].color);
        Assert.Equal(Row(130), _shop.swordMoneyText[1].text);
        Assert.Same(_shop.aClip[1], Sounds()[Sounds().Count - 1]);

        // Too dear: the warning, its stats shown, nothing taken or granted.
        _shop.BuyArmor05Button();
        Assert.True(_shop.warning.activeSelf);
        Assert.False(_shop.selectByRoot.activeSelf);
        Assert.StartsWith(Row(123), _shop.description.text);
        // point still holds the balance from before the equip, so this also checks that equipping
        // charged nothing.
        Assert.Equal(point, _data.point);
        Assert.Equal(0, _data.buyArmor05);

        // The worn models change when the shop closes.
        Assert.False(_wear.swords[1].activeSelf);
        _window.SetActive(false);
        // Only sword index 1 is shown; armour 05 was never bought, so its model stays hidden.
        for (int i = 0; i < 10; i++) Assert.Equal(i == 1, _wear.swords[i].activeSelf);
        Assert.False(_wear.armors[4].activeSelf);
        // Any exception thrown during the game's frames would be recorded here.
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void PotionPricesFollowTheLevelAtOpeningAndAreTakenOnConfirm()
    {
        ItemShop();
        // Levels 9 and 10 sit on either side of the first price change; each level is paired with
        // the price both potion labels should show.
        int[] levels = { 9, 10, 20, 30, 40, 50 };
        int[] prices = { 30, 40, 60, 90, 100, 120 };
        for (int i = 0; i < levels.Length; i++)
        {
            _data.playerLevel = levels[i];
            // The balance is reset and the window reopened each round because prices are read at
            // opening; at level 20, for example, 1000 - 2 × 60 = 880 is left after one HP and one
            // MP potion.
            _data.point = 1000;
            int hp = _data.hpBottle;
            int mp = _data.mpBottle;
            _window.SetActive(true);
            Assert.Equal(prices[i] + " P", _shop.itemMoneyText[2].text);
            Assert.Equal(prices[i] + " P", _shop.itemMoneyText[3].text);

            _shop.BuyHpBottleButton();
            _shop.BuyYesButton();
            _shop.BuyMpButtonButton();
            _shop.BuyYesButton();
            Assert.Equal(1000 - 2 * prices[i], _data.point);
            Assert.Equal(hp + 1, _data.hpBottle);
            Assert.Equal(mp + 1, _data.mpBottle);
            // Closed so that the next round's SetActive(true) runs the opening code again at the
            // new level.
            _window.SetActive(false);
        }
    }

    [Fact]
    public void ThePointPackCostsGoldAndAnEqualBalanceIsEnough()
    {
        ItemShop();
        _window.SetActive(true);
        // The point pack is priced in gold and shown with a G suffix rather than P.
        Assert.Equal(_shop.pointGold + " G", _shop.itemMoneyText[0].text);
        // Gold exactly equal to the price must be enough: the purchase goes through, leaving 0
        // gold and 30 points.
        _data.gold = _shop.pointGold;
        _data.point = 0;
        _shop.BuyPointButton();
        Assert.True(_shop.selectByRoot.activeSelf);
        _shop.BuyYesButton();
        Assert.Equal(0, _data.gold);
        Assert.Equal(30, _data.point);

        // Again an exact balance, this time in points, for a respawn.
        _data.point = _shop.respawnPoint;
        int respawn = _data.respawn;
        _shop.BuyRespawnButton();
        _shop.BuyYesButton();
        Assert.Equal(0, _data.point);
        Assert.Equal(respawn + 1, _data.respawn);

        // Short of gold now: the point pack warns and takes nothing.
        _shop.BuyPointButton();
        Assert.True(_shop.warning.activeSelf);
        Assert.False(_shop.selectByRoot.activeSelf);
        Assert.Equal(Row(118), _shop.description.text);
        Assert.Equal(0, _data.point);
    }

    [Fact]
    public void AnOpenDialogBlocksTheOtherButtonsAndNoCancelsWithoutCharge()
    {
        ItemShop();
        _window.SetActive(true);
        int point = _data.point;
        // A second buy button pressed while the confirm dialog is open must not start another
        // purchase; No then closes the dialog, and neither item is bought or paid for.
        _shop.BuySword03Button();
        _shop.BuyShield01Button();
        Assert.StartsWith(Row(122), _shop.description.text);
        _shop.BuyNoButton();
        Assert.False(_shop.selectByRoot.activeSelf);
        Assert.Equal(point, _data.point);
        Assert.Equal(0, _data.buySword03 + _data.buyShield01);

        // The hat 01 warning is left showing and the balance restored; hat 02 then opens no
        // dialog, so neither hat is bought.
        _data.point = 0;
        _shop.BuyHat01Button();
        Assert.True(_shop.warning.activeSelf);
        _data.point = point;
        _shop.BuyHat02Button();
        Assert.False(_shop.selectByRoot.activeSelf);
        Assert.StartsWith(Row(122), _shop.description.text);
        Assert.Equal(0, _data.buyHat01 + _data.buyHat02);
    }

    /// <summary>
    /// Presses a buy button and confirms, then checks that the exact price was taken, that only the
    /// slot at index is worn in mounts and that label shows the worn text. Example: armour 01 uses
    /// mounts index 0 but label equipMoneyText[5], since hats fill labels 0 to 4.
    /// </summary>
    void BuyInto(Action button, int price, int[] mounts, int index, Text label)
    {
        int point = _data.point;
        button();
        _shop.BuyYesButton();
        Assert.Equal(point - price, _data.point);
        // Every other slot of the same kind must read 0, so buying also takes off whatever was
        // worn there before.
        for (int i = 0; i < mounts.Length; i++) Assert.Equal(i == index ? 1 : 0, mounts[i]);
        Assert.Equal(Row(130), label.text);
    }

    [Fact]
    public void EachCodeRangeBuysItsOwnItemIntoItsOwnSlotAndLabel()
    {
        ItemShop();
        _window.SetActive(true);
        // Enough points for every purchase below.
        _data.point = 100000;
        // The last label of each array is checked on opening, which shows every label was filled.
        Assert.Equal(_shop.armor05Point + " P", _shop.equipMoneyText[9].text);
        Assert.Equal(_shop.shield06Point + " P", _shop.shieldMoneyText[5].text);
        // Shield 05 then 06, and armour 01 then 05: each later buy of a kind replaces the earlier
        // one, and the replaced item's label returns to the owned text.
        BuyInto(_shop.BuyShield05Button, _shop.shield05Point, _data.mountShields, 4, _shop.shieldMoneyText[4]);
        BuyInto(_shop.BuySword06Button, _shop.sword06Point, _data.mountSwords, 5, _shop.swordMoneyText[5]);
        BuyInto(_shop.BuyShield06Button, _shop.shield06Point, _data.mountShields, 5, _shop.shieldMoneyText[5]);
        BuyInto(_shop.BuyHat05Button, _shop.hat05Point, _data.mountHats, 4, _shop.equipMoneyText[4]);
        BuyInto(_shop.BuyArmor01Button, _shop.armor01Point, _data.mountArmors, 0, _shop.equipMoneyText[5]);
        BuyInto(_shop.BuyArmor05Button, _shop.armor05Point, _data.mountArmors, 4, _shop.equipMoneyText[9]);
        Assert.Equal(Row(129), _shop.shieldMoneyText[4].text);
        Assert.Equal(Row(129), _shop.equipMoneyText[5].text);

        // The worn armour again: nothing happens, not even a sound.
        int sounds = Sounds().Count;
        int point = _data.point;
        _shop.BuyArmor05Button();
        Assert.Equal(sounds, Sounds().Count);
        Assert.Equal(point, _data.point);

        // Closing applies the last worn item of each kind to the models; the replaced shield 05
        // and armour 01 are hidden.
        _window.SetActive(false);
        Assert.True(_wear.swords[5].activeSelf);
        Assert.True(_wear.shields[5].activeSelf);
        Assert.False(_wear.shields[4].activeSelf);
        Assert.True(_wear.hats[4].activeSelf);
        Assert.True(_wear.armors[4].activeSelf);
        Assert.False(_wear.armors[0].activeSelf);
    }

    // ---- smithy ----

    SmithyShopInfo _smithy;

    void Smithy()
    {
        Village();
        _window = Window("Smithy");
        _smithy = _window.AddComponent<SmithyShopInfo>();
        // Six labels per Text[] field; there is no Prices call, because the tests expect the
        // smithy's own costs, such as 100 gold for an HP level.
        Fill(_smithy, _window, 6);
        _smithy.aClip = new AudioClip("anvil");
        _smithy.pView = _hud;
        Wake();
    }

    [Fact]
    public void SmithyUpgradesHpForGoldAndMaterials()
    {
        Smithy();
        // One leather and one brass, the materials the HP upgrade takes at this level.
        _data.leather = 1;
        _data.brass = 1;
        int gold = _data.gold;
        int maxHp = _data.MaxHp;
        _window.SetActive(true);

        _smithy.HpUpgradeButton();
        Assert.True(_smithy.selectbuyRoot.activeSelf);
        Assert.Equal(Row(73), _smithy.dialogText.text);
        Assert.StartsWith(Row(71) + "   100G", _smithy.descriptionText.text);
        // Confirming spends the 100 gold and both materials, raises upHp to 2, updates label 1 and
        // adds one to MaxHp, which the HUD's hp text shows as current / max.
        _smithy.UpgradeYesButton();

        Assert.False(_smithy.selectbuyRoot.activeSelf);
        Assert.Equal(gold - 100, _data.gold);
        Assert.Equal(0, _data.leather);
        Assert.Equal(0, _data.brass);
        Assert.Equal(2, _data.upHp);
        Assert.Equal("Lv 2", _smithy.upgradeLevelText[1].text);
        Assert.Equal(maxHp + 1, _data.MaxHp);
        Assert.Equal(_data.currentHp + " / " + _data.MaxHp, _hud.hp.text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachSmithyUpgradeTakesItsOwnGoldAndMaterialsAtItsLevel()
    {
        Smithy();
        // Each upgrade starts at a different level, so a button that read another upgrade's level
        // would charge the wrong amount.
        _data.upAttack = 2;
        _data.upHp = 3;
        _data.upMp = 4;
        _data.upHpBottle = 5;
        _data.upMpBottle = 6;
        _data.upHealing = 7;
        // Exactly enough: one of each material per level, 100 gold per level (attack twice that).
        _data.wood = _data.coal = 2;
        _data.leather = _data.brass = 3;
        _data.bone = _data.still = 4;
        _data.till = _data.silver = 5;
        _data.horn = _data.misril = 6;
        _data.crystal = _data.amethyst = 7;
        // 2 × 200 for attack at level 2, plus 100 per level for the rest: 400 + 2500 = 2900.
        _data.gold = 2 * 200 + 100 * (3 + 4 + 5 + 6 + 7);
        _window.SetActive(true);

        Action[] buttons = { _smithy.AttackUpgradeButton, _smithy.HpUpgradeButton, _smithy.MpUpgradeButton,
            _smithy.HpBottleUpgradeButton, _smithy.MpBottleUpgradeButton, _smithy.HealingUpgradeButton };
        // Every button must open the dialog before Yes; all resources ending at exactly 0 shows
        // that each upgrade took its own pair of materials and its own amount.
        foreach (Action button in buttons)
        {
            button();
            Assert.True(_smithy.selectbuyRoot.activeSelf);
            _smithy.UpgradeYesButton();
        }

        int[] left = { _data.gold, _data.wood, _data.coal, _data.leather, _data.brass, _data.bone, _data.still,
            _data.till, _data.silver, _data.horn, _data.misril, _data.crystal, _data.amethyst };
        Assert.All(left, n => Assert.Equal(0, n));
        Assert.Equal(new int[] { 3, 4, 5, 6, 7, 8 },
            new int[] { _data.upAttack, _data.upHp, _data.upMp, _data.upHpBottle, _data.upMpBottle, _data.upHealing });
        // Two labels are checked against different new levels (8 and 6), which catches a label
        // showing the wrong upgrade.
        Assert.Equal("Lv 8", _smithy.upgradeLevelText[3].text);
        Assert.Equal("Lv 6", _smithy.upgradeLevelText[4].text);
    }

    [Fact]
    public void SmithyWarnsWhenShortAndStopsAtTheCaps()
    {
        Smithy();
        // One wood and no coal: attack cannot be raised, Row(78) warns, and gold and wood are
        // untouched.
        _data.wood = 1;
        int gold = _data.gold;
        _window.SetActive(true);
        _smithy.AttackUpgradeButton();
        Assert.True(_smithy.warning.activeSelf);
        Assert.False(_smithy.selectbuyRoot.activeSelf);
        Assert.Equal(Row(78), _smithy.warningText.text);
        Assert.Equal(gold, _data.gold);
        Assert.Equal(1, _data.wood);
        // The warning is closed by hand before the next button, because later assertions expect it
        // to be shown again.
        _smithy.warning.SetActive(false);

        // Both bottle upgrades at 100 are refused with Row(101), even with materials and gold on
        // hand.
        _data.upHpBottle = 100;
        _data.upMpBottle = 100;
        _data.upHealing = 49;
        _data.crystal = _data.amethyst = 49;
        // 49 × 100 gold with 49 crystal and 49 amethyst pays exactly for raising healing from 49.
        _data.gold = 4900;
        foreach (Action capped in new Action[] { _smithy.HpBottleUpgradeButton, _smithy.MpBottleUpgradeButton })
        {
            capped();
            Assert.True(_smithy.warning.activeSelf);
            Assert.Equal(Row(101), _smithy.warningText.text);
            Assert.False(_smithy.selectbuyRoot.activeSelf);
            _smithy.warning.SetActive(false);
        }

        // Healing stops at 50: 49 may still be raised once.
        _smithy.HealingUpgradeButton();
        _smithy.UpgradeYesButton();
        Assert.Equal(50, _data.upHealing);
        // At 50, with no crystal, amethyst or gold left, the cap message Row(101) is shown rather
        // than a shortage message.
        _smithy.HealingUpgradeButton();
        Assert.Equal(Row(101), _smithy.warningText.text);
        Assert.False(_smithy.selectbuyRoot.activeSelf);
        Assert.Equal(50, _data.upHealing);
    }

    // ---- pet shop ----

    SkillMonShopInfo _pet;

    void PetShop()
    {
        Village();
        _window = Window("PetShop");
        _pet = _window.AddComponent<SkillMonShopInfo>();
        Fill(_pet, _window, 6);
        // Fill makes warning a plain closed object; a Text is added because tests read the warning
        // message from it.
        _pet.warning.AddComponent<Text>();
        // Six pet sprites; fire's is index 1, shown in baseImage when its button is pressed.
        _pet.skillMonImage = new Sprite[6];
        for (int i = 0; i < 6; i++) _pet.skillMonImage[i] = new Sprite("Pet" + i);
        _pet.aClip = new AudioClip("pet");
        _pet.pView = _hud;
        Wake();
    }

    [Fact]
    public void PetShopUnlocksAPetForPointsThenUpgradesItForCrystalAmethystAndGold()
    {
        PetShop();
        // 200 more than the fire price, so exactly 200 points remain after unlocking.
        _data.point = _pet.firePoint + 200;
        _window.SetActive(true);
        // A locked pet shows its point price after the Row(84) text; fire uses label 1.
        Assert.Equal(Row(84) + " X " + _pet.firePoint, _pet.needStuffCountText[1].text);

        _pet.FireMonButton();
        Assert.True(_pet.selectByRoot.activeSelf);
        Assert.Equal(Row(21), _pet.name.text);
        Assert.Same(_pet.skillMonImage[1], _pet.baseImage.sprite);
        // Confirming unlocks fire at level 1, shown as the number followed by Row(83), and the HUD
        // shows the 200 points left.
        _pet.SkillYesButton();
        Assert.Equal(200, _data.point);
        Assert.Equal(1, _data.buyFireMon);
        Assert.Equal("1" + Row(83), _pet.upgradeLevelText[1].text);
        Assert.Equal("200", _hud.point.text);

        // Owned: an upgrade costs crystal and amethyst of its level and 150 gold per level.
        _data.crystal = 1;
        _data.amethyst = 1;
        int gold = _data.gold;
        // The same button now upgrades instead of unlocking, spending materials and gold but no
        // points.
        _pet.FireMonButton();
        _pet.SkillYesButton();
        Assert.Equal(gold - 150, _data.gold);
        Assert.Equal(0, _data.crystal + _data.amethyst);
        Assert.Equal(2, _data.upFireMonLevel);
        Assert.Equal(200, _data.point);
        Assert.Equal("2" + Row(83), _pet.upgradeLevelText[1].text);

        // Too dear: the ice pet with 200 points.
        _pet.IceMonButton();
        Assert.True(_pet.warning.activeSelf);
        Assert.False(_pet.selectByRoot.activeSelf);
        Assert.Equal(Row(86), _pet.warning.GetComponent<Text>().text);
        Assert.Equal(0, _data.buyIceMon);
        Assert.Equal(200, _data.point);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachPetUnlocksForItsOwnPriceAndHealingOnlyUpgrades()
    {
        PetShop();
        // These prices sum to 1500, the balance, so the five unlocks together leave exactly 0.
        _pet.firePoint = 100;
        _pet.thenderPoint = 200;
        _pet.windPoint = 300;
        _pet.earthPoint = 400;
        _pet.icePoint = 500;
        _data.point = 1500;
        _window.SetActive(true);
        Action[] buttons = { _pet.FireMonButton, _pet.ThenderMonButton, _pet.WindMonButton, _pet.EarthMonButton, _pet.IceMonButton };
        foreach (Action button in buttons)
        {
            button();
            _pet.SkillYesButton();
        }
        Assert.Equal(0, _data.point);
        Assert.Equal(new int[] { 1, 1, 1, 1, 1 },
            new int[] { _data.buyFireMon, _data.buyThenderMon, _data.buyWindMon, _data.buyEarthMon, _data.buyIceMon });
        // Labels 1 to 5 each read level 1.
        for (int i = 1; i < 6; i++) Assert.Equal("1" + Row(83), _pet.upgradeLevelText[i].text);

        // Healing is owned from the start: its button upgrades.
        _data.crystal = 1;
        _data.amethyst = 1;
        _pet.HealingMonButton();
        _pet.SkillYesButton();
        Assert.Equal(2, _data.upHealMonLevel);
        // The sum of crystal, amethyst and point is 0: both materials were spent and no points
        // were taken.
        Assert.Equal(0, _data.crystal + _data.amethyst + _data.point);

        // Short of amethyst: row 85, nothing taken.
        _data.crystal = 2;
        _data.amethyst = 1;
        // This gold balance must survive both the refused upgrade and the No below.
        int gold = _data.gold;
        _pet.HealingMonButton();
        Assert.Equal(Row(85), _pet.warning.GetComponent<Text>().text);
        Assert.False(_pet.selectByRoot.activeSelf);
        _pet.warning.SetActive(false);

        // No closes the dialog and takes nothing.
        _data.amethyst = 2;
        _pet.HealingMonButton();
        _pet.SkillNoButton();
        Assert.False(_pet.selectByRoot.activeSelf);
        Assert.Equal(2, _data.upHealMonLevel);
        Assert.Equal(gold, _data.gold);
        // Two crystal and two amethyst are still held.
        Assert.Equal(4, _data.crystal + _data.amethyst);
    }

    // ---- selling ----

    StuffInfo _stuff;
    GemInfo _gem;
    /// <summary>
    /// Gems are sold from their own window, opened separately from the materials window.
    /// </summary>
    GameObject _gemWindow;

    /// <summary>
    /// Material names matching both the PlayerData counts and the StuffInfo Text fields, in the
    /// order of the sell buttons and stuffGold labels.
    /// </summary>
    static readonly string[] Stuffs = { "wood", "leather", "bone", "till", "horn", "crystal", "coal", "brass", "still", "silver", "misril", "amethyst" };
    /// <summary>
    /// Gem names as the PlayerData count fields spell them, in the order of the gem buttons and
    /// labels.
    /// </summary>
    static readonly string[] Gems = { "ruby", "emerald", "sappire", "rubyRing", "emeraldRing", "sappirRing",
        "rubyBrtacelet", "emeraldBrtacelet", "sappirBrtacelet", "rubyNacklace", "emeraldNacklace", "sappirNacklace" };

    void Market()
    {
        Village();
        _window = Window("Stuff");
        _stuff = _window.AddComponent<StuffInfo>();
        Fill(_stuff, _window, 12);
        // Materials are priced from 10 and gems from 500, each 10 above the previous field, so no
        // two items pay the same.
        Prices(_stuff, 10);
        _stuff.aClip = new AudioClip("coin");
        _stuff.pView = _hud;
        _gemWindow = Window("Gem");
        _gem = _gemWindow.AddComponent<GemInfo>();
        Fill(_gem, _gemWindow, 12);
        Prices(_gem, 500);
        _gem.aClip = new AudioClip("coin");
        _gem.pView = _hud;
        // Both windows stay closed until the test opens them.
        Wake();
    }

    [Fact]
    public void SellingTakesOneMaterialOrGemAndPaysItsPrice()
    {
        Market();
        // Two wood, so one sale leaves 1 and the count label must update to it.
        _data.wood = 2;
        _data.ruby = 1;
        _window.SetActive(true);
        // Each price is shown followed by Row(47).
        Assert.Equal(_stuff.woodGold + " " + Row(47), _stuff.stuffGold[0].text);
        int gold = _data.gold;
        _stuff.SellWood();
        Assert.Equal(1, _data.wood);
        Assert.Equal(gold + _stuff.woodGold, _data.gold);
        Assert.Equal("1", _stuff.wood.text);
        Assert.Equal(_data.gold.ToString(), _hud.gold.text);

        _gemWindow.SetActive(true);
        gold = _data.gold;
        _gem.RubyButton();
        Assert.Equal(0, _data.ruby);
        Assert.Equal(gold + _gem.rubyGold, _data.gold);
        Assert.Equal("0", _gem.gemCount[0].text);

        // None left: nothing is paid and no sound plays.
        int sounds = _gemWindow.GetComponent<AudioSource>().played.Count;
        _gem.RubyButton();
        Assert.Equal(0, _data.ruby);
        Assert.Equal(gold + _gem.rubyGold, _data.gold);
        Assert.Equal(sounds, _gemWindow.GetComponent<AudioSource>().played.Count);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachSellButtonTakesItsOwnItemAndPrice()
    {
        Market();
        // One of each item is set through reflection, so each sale should empty exactly one count.
        foreach (string s in Stuffs) typeof(PlayerData).GetField(s).SetValue(_data, 1);
        foreach (string s in Gems) typeof(PlayerData).GetField(s).SetValue(_data, 1);
        _window.SetActive(true);
        _gemWindow.SetActive(true);

        Action[] sells = { _stuff.SellWood, _stuff.SellLeather, _stuff.SellBone, _stuff.SellTill, _stuff.SellHorn, _stuff.SellCrystal,
            _stuff.SellCoal, _stuff.SellBrass, _stuff.SellStill, _stuff.SellSilver, _stuff.SellMisril, _stuff.Sellamethyst };
        for (int i = 0; i < sells.Length; i++)
        {
            int price = Field(_stuff, Stuffs[i] + "Gold");
            Assert.Equal(price + " " + Row(47), _stuff.stuffGold[i].text);
            int gold = _data.gold;
            sells[i]();
            Assert.Equal(gold + price, _data.gold);
            Assert.Equal(0, Field(_data, Stuffs[i]));
            Assert.Equal("0", ((Text)typeof(StuffInfo).GetField(Stuffs[i]).GetValue(_stuff)).text);
        }

        // The price field names are spelled differently from the Gems count names (Bracelet,
        // Necklace), so they need their own list.
        string[] prices = { "rubyGold", "emeraldGold", "sappireGold", "rubyRingGold", "emeraldRingGold", "sappirRingGold",
            "rubyBraceletGold", "emeraldBraceletGold", "sappirBraceletGold", "rubyNecklaceGold", "emeraldNecklaceGold", "sappirNecklaceGold" };
        Action[] gems = { _gem.RubyButton, _gem.EmeraldButton, _gem.SappirButton, _gem.RubyRingButton, _gem.EmeraldRingButton, _gem.SappirRingButton,
            _gem.RubyBraceletButton, _gem.EmeraldBraceletButton, _gem.SappirBraceletButton, _gem.RubyNecklaceButton, _gem.EmeraldNecklaceButton, _gem.SappirNecklaceButton };
        for (int i = 0; i < gems.Length; i++)
        {
            int price = Field(_gem, prices[i]);
            Assert.Equal(price + " " + Row(47), _gem.gemGold[i].text);
            int gold = _data.gold;
            gems[i]();
            Assert.Equal(gold + price, _data.gold);
            Assert.Equal(0, Field(_data, Gems[i]));
            Assert.Equal("0", _gem.gemCount[i].text);
        }
    }
}
