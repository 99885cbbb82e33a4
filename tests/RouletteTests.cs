// Result roulette (issue 9): the hero reaches the exit, the item and amount reels stop on their buttons,
// the prize is granted as shown, and the end button clears the stage and returns to the village.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RouletteTests
{
    // Gold per amount for items 1 to 4; the material (and its name row) for items 5 to 16.
    static readonly int[] GoldTimes = { 3, 5, 7, 10 };
    static readonly int[] MaterialRows = { 35, 36, 37, 38, 39, 41, 42, 43, 44, 45, 40, 46 };

    static int[] Materials(PlayerData d)
    {
        // The field order matches MaterialRows, so index item - 4 picks the material the reel
        // landed on.
        return new int[] { d.wood, d.leather, d.bone, d.till, d.horn, d.coal, d.brass, d.still, d.silver, d.misril, d.crystal, d.amethyst };
    }

    static StageTests.Stage ToResult(int stageNumber, int stageLevel)
    {
        StageTests.Stage s = StageTests.Build(stageNumber);
        // The level is set before the stage opens, so the result screen sees it.
        s.data.stageLevel = stageLevel;
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 1);
        // Reaching the exit is what opens the result window.
        StageTests.WalkToExit(s);
        Assert.True(s.resultWindow.activeSelf);
        return s;
    }

    static int Shown(StageTests.Stage s)
    {
        // Returns the index of the one visible item image, or -1 if none is visible. It fails if
        // two are visible.
        int shown = -1;
        for (int i = 0; i < s.roulette.itemImages.Length; i++)
        {
            if (!s.roulette.itemImages[i].activeSelf) continue;
            Assert.Equal(-1, shown);
            shown = i;
        }
        return shown;
    }

    /// <summary>Lets the item reel spin until it shows an item from first to last, then stops it and
    /// checks it stays while the amount reel spins; then stops the amount reel. Returns the item shown.</summary>
    static int Spin(StageTests.Stage s, int first, int last)
    {
        GameHost.Frames(1);
        Assert.True(s.roulette.itemButton.activeSelf);
        int item = Shown(s);
        // Up to 500 frames are allowed for the reel to land in the wanted range.
        for (int i = 0; i < 500 && (item < first || item > last); i++)
        {
            GameHost.Frames(1);
            item = Shown(s);
        }
        string name = s.roulette.itemName.text;
        s.roulette.ItemSelectButton();
        Assert.False(s.roulette.itemButton.activeSelf);
        HashSet<string> amounts = new HashSet<string>();
        // For 40 frames the item and its name must not change while the amount, always 1 to 10,
        // takes more than one value, which shows the amount reel is still spinning.
        for (int i = 0; i < 40; i++)
        {
            GameHost.Frames(1);
            Assert.Equal(item, Shown(s));
            Assert.Equal(name, s.roulette.itemName.text);
            int n = int.Parse(s.roulette.numberText.text);
            Assert.InRange(n, 1, 10);
            amounts.Add(s.roulette.numberText.text);
        }
        Assert.True(amounts.Count > 1);
        Assert.True(s.roulette.numberButton.activeSelf);
        return item;
    }

    static string StopAmount(StageTests.Stage s)
    {
        string amount = s.roulette.numberText.text;
        s.roulette.NumberSelectButton();
        // Five frames after stopping, the amount must still read the same.
        GameHost.Frames(5);
        Assert.Equal(amount, s.roulette.numberText.text);
        Assert.False(s.roulette.numberButton.activeSelf);
        Assert.True(s.roulette.endButton.activeSelf);
        return amount;
    }

    [Fact]
    public void GoldIsGrantedAsShownAndTheNewestStageIsClearedAndSaved()
    {
        GameHost.NewEngine();
        // Stage 3 at stage level 3 is the newest stage.
        StageTests.Stage s = ToResult(3, 3);
        Assert.False(s.buttons.activeSelf);
        Assert.Equal(DataManager.MultiLanguage(241), s.roulette.languageText[0].text);
        s.data.investCount = 2;
        int gold = s.data.gold;

        int item = Spin(s, 0, 3);
        Assert.Equal(DataManager.MultiLanguage(47), s.roulette.itemName.text);
        int amount = int.Parse(StopAmount(s));

        // For example, item 2 with amount 4 adds 4 × 7 = 28 gold.
        Assert.Equal(amount * GoldTimes[item], s.data.gold - gold);
        Assert.Equal((s.data.gold - gold).ToString(), s.roulette.resultText.text);

        s.roulette.EndSelectButton();
        GameHost.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Clearing the newest stage raises the stage level by one and investCount by one, and sets
        // adsCount to 1.
        Assert.Equal(4, s.data.stageLevel);
        Assert.Equal(3, s.data.investCount);
        Assert.Equal(1, s.data.adsCount);
        Assert.Empty(EngineLoop.exceptions);

        GameHost.RestartEngine();
        PlayerData loaded = GameHost.CreateDataManager();
        Assert.Equal(4, loaded.stageLevel);
        Assert.Equal(s.data.gold, loaded.gold);
        Assert.Equal(3, loaded.investCount);
        Assert.Equal(1, loaded.adsCount);
    }

    [Fact]
    public void AMaterialAddsTheAmountShownAndAnOlderStageStaysAtItsLevelWithCountsCapped()
    {
        GameHost.NewEngine();
        // Stage 3 with stage level 5 is an older stage.
        StageTests.Stage s = ToResult(3, 5);
        s.data.investCount = 4;
        s.data.adsCount = 4;
        int gold = s.data.gold;
        int[] before = Materials(s.data);

        int item = Spin(s, 4, 15);
        Assert.Equal(DataManager.MultiLanguage(MaterialRows[item - 4]), s.roulette.itemName.text);
        string amount = StopAmount(s);

        int[] after = Materials(s.data);
        for (int i = 0; i < after.Length; i++)
            Assert.Equal(before[i] + (i == item - 4 ? int.Parse(amount) : 0), after[i]);
        Assert.Equal(gold, s.data.gold);
        Assert.Equal(amount, s.roulette.resultText.text);

        s.roulette.EndSelectButton();
        GameHost.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(5, s.data.stageLevel);
        // At 4 the counts stay put, and the stage level stays at 5, also in PlayerPrefs.
        Assert.Equal(4, s.data.investCount);
        Assert.Equal(4, s.data.adsCount);
        Assert.Equal(5, PlayerPrefs.GetInt("stageLv"));
        Assert.Empty(EngineLoop.exceptions);
    }
}
