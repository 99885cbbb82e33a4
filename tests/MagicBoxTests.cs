// Magic box (issue 10): the stake by level, the three boxes shuffled while the wizard casts, a box
// chosen and its prize paid or its trap taken, restart.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MagicBoxTests
{
    internal PlayerData data;
    internal MButtonEvent box;
    MBoxFSM[] _boxes = new MBoxFSM[3];
    MasicFSM _wizard;

    // Prize prefab names and what each pays for a stake s (the trap takes two stakes).
    static readonly string[] Prizes = { "Coin", "Coins", "Gold", "Golds", "Skull" };

    /// <summary>
    /// Any name other than the four listed prizes, Skull included, returns the trap's -2s. Integer
    /// division rounds the half stakes down. For example, with s = 41: Coin 61, Coins 82, Gold 102,
    /// Golds 123, Skull -82.
    /// </summary>
    static int Pays(string prize, int s)
    {
        switch (prize)
        {
            case "Coin": return s + s / 2;
            case "Coins": return 2 * s;
            case "Gold": return 2 * s + s / 2;
            case "Golds": return 3 * s;
        }
        return -2 * s;
    }

    void Open(int level)
    {
        Open(GameHost.NewGame(), level);
    }

    /// <summary>
    /// Builds the MagicBox scene under an inactive root. Every field of the MButtonEvent is
    /// assigned before `scene.SetActive(true)`, and one frame is run after it, so the scene's
    /// components find their references in place on their first frame.
    /// </summary>
    internal void Open(PlayerData player, int level)
    {
        data = player;
        data.playerLevel = level;
        GameObject scene = GameHost.SceneRoot("MagicBox");
        GameObject boxRoot = GameHost.Child(scene, "MasicBoxRoot");
        boxRoot.tag = "MasicBoxRoot";
        for (int i = 0; i < 3; i++)
        {
            // The boxes are named MasicBox01 to MasicBox03, and `_boxes` keeps them in that order.
            // `_boxes[0]` becomes `box01`, and so on.
            GameObject go = GameHost.Child(boxRoot, "MasicBox0" + (i + 1));
            go.AddComponent<Animation>();
            _boxes[i] = go.AddComponent<MBoxFSM>();
        }
        GameObject wizard = GameHost.Child(scene, "Wizard");
        wizard.tag = "Player";
        wizard.AddComponent<CharacterController>();
        wizard.AddComponent<Animation>();
        _wizard = wizard.AddComponent<MasicFSM>();

        GameObject ui = GameHost.Child(scene, "ButtonEvent");
        box = ui.AddComponent<MButtonEvent>();
        box.aManager = GameHost.Child(scene, "AdManager").AddComponent<AdManager>();
        // The tests read three of the four texts: index 0 for the gold held, index 2 for the
        // stake, and index 3 for the signed result and its colour.
        box.uiText = GameHost.NewTexts(ui, "UiText", 4);
        box.languageText = GameHost.NewTexts(ui, "Lang", 7);
        box.warningText = GameHost.Child(ui, "Warning");
        // The warning starts hidden, so a test can see it turn on when gold is short of a stake.
        box.warningText.SetActive(false);
        box.DescriptionWindow = GameHost.Child(ui, "Description");
        box.resultWindow = GameHost.Child(ui, "Result");
        box.boxSelectButton01 = GameHost.Child(ui, "Select1");
        box.boxSelectButton02 = GameHost.Child(ui, "Select2");
        box.boxSelectButton03 = GameHost.Child(ui, "Select3");
        box.box01 = _boxes[0].gameObject;
        box.box02 = _boxes[1].gameObject;
        box.box03 = _boxes[2].gameObject;
        box.boxFx = GameHost.Child(scene, "BoxFx");
        box.recoin = EngineLoop.Prefab("Coin");
        box.recoins = EngineLoop.Prefab("Coins");
        box.regold = EngineLoop.Prefab("Gold");
        box.regolds = EngineLoop.Prefab("Golds");
        box.reskell = EngineLoop.Prefab("Skull");
        box.spawnFxs = new AudioClip("Spawn");
        box.coinFxs = new AudioClip("Coin");
        box.skelFxs = new AudioClip("Skull");
        scene.SetActive(true);
        GameHost.Frames(1);
    }

    /// <summary>The prize object in the scene, or null.</summary>
    static GameObject Prize()
    {
        // Spawned copies carry the "(Clone)" suffix. The search goes in the order of `Prizes` and
        // returns the first copy found, so at most one prize should be in the scene when this is
        // called.
        foreach (string name in Prizes)
        {
            GameObject go = GameObject.Find(name + "(Clone)");
            if (go != null) return go;
        }
        return null;
    }

    /// <summary>
    /// Checks the Animation's record of clips already played, so the result still holds after the
    /// clip has finished.
    /// </summary>
    static bool Played(Component c, string clip)
    {
        return c.GetComponent<Animation>().played.Contains(clip);
    }

    [Fact]
    public void ALosingBoxTakesTwoStakesThenARestartAndAWinningBoxPaysItsPrize()
    {
        GameHost.NewEngine();
        Open(10);
        int s = box.limitBettingMoney;
        int gold = data.gold;

        // With seed 2, the second box holds the trap, as the asserts below expect. A different
        // seed changes which prize each box hides.
        UnityEngine.Random.InitState(2);
        box.MagicBoxStart();
        Assert.False(box.DescriptionWindow.activeSelf);
        Assert.True(box.box01.activeSelf && box.box02.activeSelf && box.box03.activeSelf && box.boxFx.activeSelf);
        GameHost.Frames(1);
        // One frame after the start, all three boxes are shuffling (Patrol). At 0.5 s the wizard
        // is casting and the select buttons are still hidden. They show by 1.1 s.
        foreach (MBoxFSM b in _boxes) Assert.Equal(CharacterState.Patrol, b.state);
        GameHost.Seconds(0.5f);
        Assert.Equal(CharacterState.Casting, _wizard.state);
        Assert.False(box.boxSelectButton02.activeSelf);
        GameHost.Seconds(0.6f);
        Assert.True(box.boxSelectButton01.activeSelf && box.boxSelectButton02.activeSelf && box.boxSelectButton03.activeSelf);

        box.BoxSelect02Event();
        // 1.5 s lets the chosen box open, its prize spawn and the result window come up.
        GameHost.Seconds(1.5f);
        Assert.True(box.resultWindow.activeSelf);
        Assert.False(box.box01.activeSelf || box.box03.activeSelf);
        Assert.Equal(CharacterState.Run, _boxes[1].state);
        GameObject prize = Prize();
        Assert.Equal("Skull(Clone)", prize.name);
        Assert.Equal(new Vector3(-0.45f, 0f, 0f), prize.transform.position);
        // A trap takes two stakes. For example, with s = 50 the gold drops by 100 and the result
        // text reads "-100" in red.
        Assert.Equal(gold - 2 * s, data.gold);
        Assert.Equal((-2 * s).ToString(), box.uiText[3].text);
        Assert.Equal(Color.red, box.uiText[3].color);
        Assert.True(Played(_wizard, "Regret"));
        Assert.Equal(CharacterState.Idle, _wizard.state);

        // Gold is read again because the trap above changed it.
        gold = data.gold;
        UnityEngine.Random.InitState(5);
        box.MagicBoxReStart();
        Assert.False(box.resultWindow.activeSelf);
        GameHost.Seconds(1.1f);
        // After the restart's 1.1 s, the previous prize is gone, so `Prize()` below finds only the
        // new one.
        Assert.Null(Prize());
        box.BoxSelect03Event();
        GameHost.Seconds(1.5f);
        prize = Prize();
        Assert.NotEqual("Skull(Clone)", prize.name);
        // The "(Clone)" suffix is stripped so the bare prize name can be passed to `Pays`.
        int pay = Pays(prize.name.Replace("(Clone)", ""), s);
        Assert.Equal(gold + pay, data.gold);
        Assert.Equal(Color.green, box.uiText[3].color);
        Assert.Equal(new Vector3(-0.91f, 0f, 0f), prize.transform.position);
        Assert.True(Played(_wizard, "Applause"));
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EveryBoxNumberPaysItsPrizeEightOfEighteenAreTraps()
    {
        GameHost.NewEngine();
        Open(1);
        // At level 1 the stake is 41, which is odd, so the Coin and Gold prizes lose their half
        // stake to rounding.
        int s = box.limitBettingMoney;
        Dictionary<string, int> seen = new Dictionary<string, int>();
        for (int n = 0; n < 18; n++)
        {
            int gold = data.gold;
            // `SelectItems` takes a box number from 0 to 17, so every outcome is reached in turn
            // without depending on the random shuffle.
            box.SelectItems(n, 0f, 0f);
            GameObject prize = Prize();
            string name = prize.name.Replace("(Clone)", "");
            Assert.Equal(Pays(name, s), box.resultMoney);
            Assert.Equal(gold + box.resultMoney, data.gold);
            seen[name] = (seen.ContainsKey(name) ? seen[name] : 0) + 1;
            // The prize is destroyed and a frame is run, so the destroy takes effect and the next
            // `Prize()` call finds the new copy rather than this one.
            UnityEngine.Object.Destroy(prize);
            GameHost.Frames(1);
        }
        // An odd stake: the half stakes are rounded down.
        Assert.Equal(1, s % 2);
        // 8 traps and 4 + 2 + 2 + 2 prizes add up to the 18 box numbers.
        Assert.Equal(8, seen["Skull"]);
        Assert.Equal(4, seen["Coin"]);
        Assert.Equal(2, seen["Coins"]);
        Assert.Equal(2, seen["Gold"]);
        Assert.Equal(2, seen["Golds"]);
    }

    [Fact]
    public void TheStakeIsFortyPlusLevelAStartNeedsOneAndATrapNeverLeavesGoldBelowZero()
    {
        GameHost.NewEngine();
        Open(9);
        // At level 9 the stake is 40 + 9 = 49, and `uiText[2]` shows it.
        Assert.Equal(40 + 9, box.limitBettingMoney);
        Assert.Equal((40 + 9).ToString(), box.uiText[2].text);

        // One gold short of a stake. The start then only warns, keeps the description window up
        // and shows no boxes.
        data.gold = box.limitBettingMoney - 1;
        box.MagicBoxStart();
        GameHost.Seconds(1.2f);
        Assert.True(box.warningText.activeSelf && box.DescriptionWindow.activeSelf);
        Assert.False(box.box01.activeSelf || box.boxSelectButton01.activeSelf);

        // One stake in hand starts; a trap then takes more than is held.
        data.gold = box.limitBettingMoney;
        // The warning is hidden first, so the later check sees a warning raised by this round.
        box.warningText.SetActive(false);
        UnityEngine.Random.InitState(3);
        box.MagicBoxStart();
        GameHost.Seconds(1.1f);
        box.BoxSelect01Event();
        GameHost.Seconds(1.5f);
        Assert.Equal("Skull(Clone)", Prize().name);
        // 49 gold minus a trap of 98 would be -49. The gold stops at 0 instead, and `uiText[0]`
        // shows "0".
        Assert.Equal(0, data.gold);
        Assert.Equal("0", box.uiText[0].text);

        // Without a stake in hand a restart only warns: the result stays and no boxes come.
        box.MagicBoxReStart();
        GameHost.Seconds(1.2f);
        Assert.True(box.resultWindow.activeSelf);
        Assert.True(box.warningText.activeSelf);
        // `resultMoney` reads 0 after this restart, even though the result window stays open.
        Assert.Equal(0, box.resultMoney);
        Assert.False(box.box02.activeSelf || box.boxSelectButton01.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }
}
