// Racing bet (issue 10): stakes on the five coloured racers, the race through RDondoFSM, the finish
// line's ranking and payout, the crystal and speed pickups, restart and leaving before a race.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class RacingTests
{
    // Per racer: colour tag, object name, GoleEvent's rank image slot.
    static readonly string[] Colours = { "Black", "Blue", "Brown", "Green", "Red" };
    static readonly string[] Names = { "DondonBlackR", "DondonBlue", "DondonBrown", "DondonGreen", "DondonRed" };
    /// <summary>
    /// In every rank row, racer c's image is at RankSlot[c]. So Red (4) uses slot 0 and Black (0)
    /// uses slot 4.
    /// </summary>
    static readonly int[] RankSlot = { 4, 3, 2, 1, 0 };
    /// <summary>
    /// Indices into Colours, Names, RankSlot and the per-racer arrays below.
    /// </summary>
    const int Black = 0, Blue = 1, Brown = 2, Green = 3, Red = 4;

    internal PlayerData data;
    internal RButtonEvent bet;
    GoleEvent _gole;
    /// <summary>
    /// Filled by Open, one entry per racer in the Black-to-Red order above.
    /// </summary>
    RDondoFSM[] _racers = new RDondoFSM[5];
    Transform[] _roots = new Transform[5];
    /// <summary>
    /// One point per potion row past the goal line; RButtonEvent receives all three as pPoint01 to
    /// pPoint03.
    /// </summary>
    PotionPoint[] _points = new PotionPoint[3];
    GameObject[] _crystals;
    GameObject _speedUp;
    Transform _cam;

    /// <summary>The racing scene: five racers on lanes toward z 30, the goal line at z 20 (collider off),
    /// a speed pickup at z 6 and three potion points with one spot per lane past the line.</summary>
    void Open(int level)
    {
        Open(GameHost.NewGame(), level);
    }

    internal void Open(PlayerData player, int level)
    {
        data = player;
        // The level is set before the scene is activated at the end of Open. The stake that the
        // tests read right after Open follows it: 120 + 5 × level.
        data.playerLevel = level;
        GameObject scene = GameHost.SceneRoot("Racing");
        for (int i = 0; i < 5; i++)
        {
            GameObject root = GameHost.Child(scene, "RDondon" + Colours[i] + "Root");
            // Lanes at x = -4, -2, 0, 2, 4 for Black to Red, two units apart.
            root.transform.position = new Vector3(-4f + 2f * i, 0f, 0f);
            GameObject racer = GameHost.Child(root, Names[i]);
            racer.tag = Colours[i];
            // Each racer starts on its root's origin, so after a restart it should stand exactly
            // on _roots[c].position again.
            racer.transform.localPosition = Vector3.zero;
            racer.AddComponent<CharacterController>();
            RDondoFSM fsm = racer.AddComponent<RDondoFSM>();
            fsm.aa = racer.AddComponent<Animator>();
            fsm.fx = GameHost.Child(racer, "Fx");
            fsm.speedFx = GameHost.Child(racer, "SpeedFx");
            // SpeedFx starts hidden, so after a race the only racer showing it is the one that
            // took the speed pickup.
            fsm.speedFx.SetActive(false);
            fsm.wayPoint = GameHost.Child(root, "WayPoint").transform;
            // The waypoint lies 30 ahead, beyond the goal line at 20 and the potion rows at 22, 24
            // and 26, so racers keep running after they finish.
            fsm.wayPoint.localPosition = new Vector3(0f, 0f, 30f);
            fsm.turnSpeed = 360f;
            _racers[i] = fsm;
            _roots[i] = root.transform;
        }

        GameObject resultWindow = GameHost.Child(scene, "ResultWindow");
        resultWindow.SetActive(false);
        GameObject line = GameHost.Child(scene, "GoleLine");
        line.tag = "GoleLine";
        line.transform.position = new Vector3(0f, 0f, 20f);
        BoxCollider box = line.AddComponent<BoxCollider>();
        box.size = new Vector3(12f, 2f, 1f);
        box.isTrigger = true;
        // The goal collider starts disabled; the tests check it is still off when no race starts
        // and again once a race is over.
        box.enabled = false;
        _gole = line.AddComponent<GoleEvent>();
        // Row k holds the five images for place k + 1. Places reads them through RankSlot.
        _gole.rankImag01 = GameHost.NewObjects(line, "Rank1_", 5);
        _gole.rankImag02 = GameHost.NewObjects(line, "Rank2_", 5);
        _gole.rankImag03 = GameHost.NewObjects(line, "Rank3_", 5);
        _gole.rankImag04 = GameHost.NewObjects(line, "Rank4_", 5);
        _gole.rankImag05 = GameHost.NewObjects(line, "Rank5_", 5);
        _gole.resultWindow = resultWindow;

        _speedUp = GameHost.Child(scene, "SpeedUp");
        _speedUp.transform.position = new Vector3(0f, 0f, 6f);
        BoxCollider speedBox = _speedUp.AddComponent<BoxCollider>();
        speedBox.size = new Vector3(12f, 2f, 1f);
        speedBox.isTrigger = true;
        _speedUp.AddComponent<SpeedUp>();

        // Four crystal icons, shared by every potion's RacingItemCreate. The pickup test checks
        // which one of them lights up.
        _crystals = GameHost.NewObjects(scene, "CrystalIcon", 4);
        for (int p = 0; p < 3; p++)
        {
            _points[p] = GameHost.Child(scene, "PotionPoint" + p).AddComponent<PotionPoint>();
            _points[p].potions = GameHost.NewObjects(_points[p].gameObject, "Potion", 5);
            for (int i = 0; i < 5; i++)
            {
                GameObject potion = _points[p].potions[i];
                // Rows at z 22, 24 and 26, with potion i at the same x as racer i. A racer holding
                // its lane therefore runs through its own potion in each row.
                potion.transform.position = new Vector3(-4f + 2f * i, 0f, 22f + 2f * p);
                BoxCollider pb = potion.AddComponent<BoxCollider>();
                pb.size = new Vector3(1f, 2f, 0.5f);
                pb.isTrigger = true;
                potion.AddComponent<RacingItemCreate>().crystals = _crystals;
                // All potions start hidden; starting a race shows exactly one per point.
                potion.SetActive(false);
            }
        }

        RMoveingCam cam = GameHost.Child(scene, "Main Camera").AddComponent<RMoveingCam>();
        // All five racers are camera targets. The first test checks that the camera sits at their
        // average position.
        cam.target = _racers[Red].transform;
        cam.target02 = _racers[Green].transform;
        cam.target03 = _racers[Blue].transform;
        cam.target04 = _racers[Brown].transform;
        cam.target05 = _racers[Black].transform;
        cam.cameraSpeed = 0.2f;
        _cam = cam.transform;

        GameObject ui = GameHost.Child(scene, "ButtonEvent");
        ui.AddComponent<AudioSource>();
        bet = ui.AddComponent<RButtonEvent>();
        bet.aManager = GameHost.Child(scene, "AdManager").AddComponent<AdManager>();
        bet.aClip = new AudioClip[] { new AudioClip("Start") };
        bet.currentLevelText = GameHost.NewText(ui, "Level");
        bet.limitGoldText = GameHost.NewText(ui, "Limit");
        bet.currentGoldText = GameHost.NewText(ui, "Gold");
        bet.bettingGoldText = GameHost.NewTexts(ui, "Bet", 5);
        bet.rankMoney = GameHost.NewTexts(ui, "RankMoney", 5);
        bet.resultMoneyText = GameHost.NewTexts(ui, "Result", 4);
        bet.languageText = GameHost.NewTexts(ui, "Lang", 10);
        bet.warningText = GameHost.Child(ui, "Warning");
        bet.warningText.AddComponent<Text>();
        bet.warningText.SetActive(false);
        bet.divisionWindow = GameHost.Child(ui, "DivisionWindow");
        bet.resultWindow = resultWindow;
        bet.pPoint01 = _points[0];
        bet.pPoint02 = _points[1];
        bet.pPoint03 = _points[2];
        // The whole scene is activated at once, then one frame runs so every component has started
        // before a test calls into it.
        scene.SetActive(true);
        GameHost.Frames(1);
    }

    /// <summary>Brings the racers over the goal line one a frame in the given order.</summary>
    void Finish(params int[] order)
    {
        foreach (int c in order)
        {
            // Each racer is moved straight onto the goal line in its own lane. One frame per racer
            // makes the finish order the order given.
            _racers[c].transform.position = new Vector3(_roots[c].position.x, 0f, 20f);
            GameHost.Frames(1);
        }
        // One extra frame after the last racer lets the finish line settle the ranking and payout.
        GameHost.Frames(1);
    }

    /// <summary>The place (0 = first) each racer's rank image shows, -1 for none.</summary>
    int[] Places()
    {
        GameObject[][] ranks = { _gole.rankImag01, _gole.rankImag02, _gole.rankImag03, _gole.rankImag04, _gole.rankImag05 };
        int[] place = { -1, -1, -1, -1, -1 };
        for (int c = 0; c < 5; c++)
            for (int k = 0; k < 5; k++)
                if (ranks[k][RankSlot[c]].activeSelf) place[c] = k;
        return place;
    }

    static int Multiple(int place)
    {
        // Places 0 to 4 map to 6, 3, 0, -3, -6 stakes. An unranked -1 would throw here.
        return new int[] { 6, 3, 0, -3, -6 }[place];
    }

    static string Row(int n)
    {
        return DataManager.MultiLanguage(n);
    }

    [Fact]
    public void BetsOnTwoRacersRunTheRaceRankThemAndRestartPaysByPlace()
    {
        GameHost.NewEngine();
        Open(3);
        // A fixed seed makes the race and the pickup choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        // Ten crystals is more than the three pickups can take away, so the running count below
        // never meets the floor at 0 that the pickup test shows.
        data.crystal = 10;
        int gold = data.gold;
        int stake = bet.limitBettingGold;

        // Red and Blue are staked and Green is staked then taken back, so exactly two stakes leave
        // the gold.
        bet.RedPlusMoney();
        bet.BluePlusMoney();
        bet.GreenPlusMoney();
        bet.GreenMinusMoney();
        Assert.Equal(gold - 2 * stake, data.gold);

        bet.StartRacing();
        GameHost.Frames(1);
        Assert.False(bet.divisionWindow.activeSelf);
        foreach (PotionPoint point in _points)
            Assert.Single(Array.FindAll(point.potions, delegate (GameObject p) { return p.activeSelf; }));
        foreach (RDondoFSM racer in _racers) Assert.NotEqual(CharacterState.Idle, racer.state);

        // Each pickup that disappears past the line gives a crystal while at most two have finished,
        // and takes one while three or four have.
        int crystal = data.crystal;
        List<GameObject> shown = new List<GameObject>();
        foreach (PotionPoint point in _points) shown.AddRange(Array.FindAll(point.potions, delegate (GameObject p) { return p.activeSelf; }));
        // The loop runs until the result window opens, with a cap of 2000 frames.
        for (int i = 0; i < 2000 && !bet.resultWindow.activeSelf; i++)
        {
            GameHost.Frames(1);
            foreach (GameObject p in shown.ToArray())
            {
                if (p.activeSelf) continue;
                shown.Remove(p);
                // For example, a pickup vanishing with count 2 adds one crystal, and with count 3
                // it takes one.
                crystal += Math.Min(_gole.count, 5) <= 2 ? 1 : -1;
            }
        }

        Assert.True(bet.resultWindow.activeSelf);
        int[] place = Places();
        // The places form a permutation of 0 to 4, so every racer got exactly one rank image.
        Assert.True(new HashSet<int>(place).SetEquals(new int[] { 0, 1, 2, 3, 4 }));
        // For example, Red first and Blue fourth give 6s - 3s = 3s, where s is the stake.
        int result = stake * Multiple(place[Red]) + stake * Multiple(place[Blue]);
        Assert.Equal(result, _gole.resultMoney);
        // The return is the stakes plus the result: in the example above, 2s + 3s = 5s.
        Assert.Equal(2 * stake + result, _gole.allTotalMoney);
        // Row 218 labels a result of zero or more, and row 227 a loss.
        Assert.Equal(Row(result >= 0 ? 218 : 227), bet.resultMoneyText[3].text);
        Assert.Equal(crystal, data.crystal);
        // At least one of the three shown pickups was collected during the race.
        Assert.True(shown.Count < 3);
        foreach (RDondoFSM racer in _racers) Assert.Equal(CharacterState.Idle, racer.state);
        Assert.False(_gole.GetComponent<BoxCollider>().enabled);

        // The speed pickup went to one racer; the camera follows the racers' average point.
        Assert.False(_speedUp.activeSelf);
        Assert.Single(Array.FindAll(_racers, delegate (RDondoFSM r) { return r.speedFx.activeSelf; }));
        GameHost.Frames(1);
        Vector3 sum = Vector3.zero;
        foreach (RDondoFSM racer in _racers) sum += racer.transform.position;
        // sum × 0.2 is the mean of the five racer positions.
        Assert.True(Vector3.Distance(sum * 0.2f, _cam.position) < 0.001f);

        bet.ReStartRacing();
        // Gold was reduced by 2s at betting, and the return 2s + result puts it back, so the net
        // is gold + result, never below 0.
        Assert.Equal(Math.Max(0, gold + result), data.gold);
        Assert.True(bet.divisionWindow.activeSelf && !bet.resultWindow.activeSelf);
        Assert.Equal(0, _gole.redMoney + _gole.blueMoney + _gole.totalMoney + _gole.r1thMoney);
        // Three frames give the racers time to go back to their roots.
        GameHost.Frames(3);
        for (int c = 0; c < 5; c++)
        {
            Assert.Equal(CharacterState.Idle, _racers[c].state);
            Assert.Equal(_roots[c].position, _racers[c].transform.position);
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void StakesGrowWithLevelOnePerRacerOnlyWhenAffordableComeBackWholeAndAreNeededToStart()
    {
        GameHost.NewEngine();
        Open(12);
        // At level 12 the stake is 120 + 60 = 180.
        int stake = 120 + 5 * 12;
        Assert.Equal(stake, bet.limitBettingGold);
        Assert.Equal(stake.ToString(), bet.limitGoldText.text);

        // 359 gold covers one stake and leaves 179, one short of a second.
        data.gold = 2 * stake - 1;
        bet.BlackPlusMoney();
        // A second press on the same racer takes nothing: one stake per racer.
        bet.BlackPlusMoney();
        Assert.Equal(stake, _gole.blackMoney);
        Assert.Equal(stake - 1, data.gold);
        Assert.False(bet.warningText.activeSelf);

        // Less than a stake left: a warning and nothing taken.
        bet.BrownPlusMoney();
        Assert.Equal(0, _gole.brownMoney);
        Assert.Equal(stake - 1, data.gold);
        Assert.True(bet.warningText.activeSelf);
        Assert.Equal(Row(142), bet.warningText.GetComponent<Text>().text);

        // Taking a stake back returns it whole, once; with no stake left nobody starts.
        bet.BlackMinusMoney();
        bet.BlackMinusMoney();
        Assert.Equal(0, _gole.totalMoney);
        Assert.Equal(2 * stake - 1, data.gold);
        bet.StartRacing();
        // A second later the race has still not begun: warning row 221, betting window open, goal
        // collider off, racers at their roots.
        GameHost.Seconds(1f);
        Assert.Equal(Row(221), bet.warningText.GetComponent<Text>().text);
        Assert.True(bet.divisionWindow.activeSelf);
        Assert.False(_gole.GetComponent<BoxCollider>().enabled);
        for (int c = 0; c < 5; c++) Assert.Equal(_roots[c].position, _racers[c].transform.position);

        // Exactly one stake in hand is enough and leaves 0.
        data.gold = stake;
        bet.GreenPlusMoney();
        Assert.Equal(stake, _gole.totalMoney);
        Assert.Equal(0, data.gold);
        Assert.Equal("0", bet.currentGoldText.text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachPlacePaysItsMultipleOfTheStakeAndShowsItsRankImage()
    {
        GameHost.NewEngine();
        Open(1);
        int stake = bet.limitBettingGold;
        bet.BlackPlusMoney();
        bet.BluePlusMoney();
        bet.BrownPlusMoney();
        bet.GreenPlusMoney();
        bet.RedPlusMoney();
        bet.StartRacing();
        int[] order = { Green, Black, Red, Blue, Brown };
        Finish(order);

        // Each place field holds the stake times its multiple: 6, 3, 0, -3, -6.
        Assert.Equal(6 * stake, _gole.r1thMoney);
        Assert.Equal(3 * stake, _gole.r2thMoney);
        Assert.Equal(0, _gole.r3thMoney);
        Assert.Equal(-3 * stake, _gole.r4thMoney);
        Assert.Equal(-6 * stake, _gole.r5thMoney);
        int[] place = Places();
        // The racer finishing k-th shows its image in row k.
        for (int k = 0; k < 5; k++) Assert.Equal(k, place[order[k]]);

        // The places cancel out: nothing earned, the return equals the stakes, shown white.
        Assert.Equal(0, _gole.resultMoney);
        Assert.Equal(5 * stake, _gole.allTotalMoney);
        Assert.Equal(Row(218), bet.resultMoneyText[3].text);
        // A zero result is shown in white; the next test shows a loss in red.
        Assert.Equal(Color.white, bet.resultMoneyText[2].color);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ALostRaceNeverLeavesGoldBelowZero()
    {
        GameHost.NewEngine();
        Open(1);
        int stake = bet.limitBettingGold;
        // Two stakes exactly, so betting on Black and Red leaves 0 gold.
        data.gold = 2 * stake;
        data.buyAds = 1;
        bet.BlackPlusMoney();
        bet.RedPlusMoney();
        bet.StartRacing();
        Finish(Green, Blue, Brown, Black, Red);

        // Black fourth (-3s) plus Red fifth (-6s) gives -9s.
        Assert.Equal(-9 * stake, _gole.resultMoney);
        Assert.Equal(Row(227), bet.resultMoneyText[3].text);
        Assert.Equal(Color.red, bet.resultMoneyText[2].color);

        bet.EndButton();
        // 0 + 2s - 9s = -7s would go negative; it is held at 0.
        Assert.Equal(0, data.gold);
        GameHost.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        GameHost.RestartEngine();
        // The 0 gold was saved and reads back after a restart.
        Assert.Equal(0, GameHost.CreateDataManager().gold);
    }

    [Fact]
    public void APickupPastTheLineGivesACrystalToTheFirstTwoFinishersAndTakesOneFromTheNextTwo()
    {
        GameHost.NewEngine();
        Open(1);
        GameObject potion = _points[0].potions[2];
        // { finishers so far, crystal before, crystal after, icon shown } for each racer in turn.
        int[,] cases = { { 0, 5, 5, -1 }, { 1, 99, 99, 0 }, { 2, 5, 6, 1 }, { 3, 0, 0, 2 }, { 4, 5, 4, 3 } };
        for (int c = 0; c < 5; c++)
        {
            // The icons and the potion are reset and one frame runs, so each case starts with the
            // potion freshly re-enabled.
            foreach (GameObject go in _crystals) go.SetActive(false);
            potion.SetActive(false);
            GameHost.Frames(1);
            _gole.count = cases[c, 0];
            data.crystal = cases[c, 1];
            // The racer is placed on the potion before the potion reappears, so the next frame's
            // trigger finds it.
            _racers[c].transform.position = potion.transform.position;
            potion.SetActive(true);
            GameHost.Frames(1);
            // The racer is moved off again so it cannot touch the potion in the next case.
            _racers[c].transform.position = _roots[c].position;

            Assert.Equal(cases[c, 2], data.crystal);
            Assert.Equal(cases[c, 3] < 0, potion.activeSelf);
            for (int i = 0; i < 4; i++) Assert.Equal(i == cases[c, 3], _crystals[i].activeSelf);
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheSpeedPickupSendsTheFirstRacerOnAtNineForNineTenthsOfASecond()
    {
        GameHost.NewEngine();
        Open(1);
        UnityEngine.Random.InitState(3);
        bet.RedPlusMoney();
        bet.StartRacing();
        Transform red = _racers[Red].transform;
        // At z 5 Red is one unit short of the speed pickup at z 6 and ahead of every other racer.
        red.position = new Vector3(red.position.x, 0f, 5f);
        for (int i = 0; i < 5 && _speedUp.activeSelf; i++) GameHost.Frames(1);

        Assert.False(_speedUp.activeSelf);
        Assert.True(_racers[Red].isSpeed);
        Assert.True(_racers[Red].speedFx.activeSelf);
        // The animator runs at speed 2 during the boost and returns to 1 after.
        Assert.Equal(2f, _racers[Red].aa.speed);
        for (int c = 0; c < 4; c++) Assert.False(_racers[c].isSpeed);

        // The normal pace is at most 8 a second; the boost runs at 9 for 0.9 s, then wears off.
        float z = red.position.z;
        GameHost.Seconds(0.96f);
        // 8.25 × 0.96 = 7.92, more than the 7.68 that 8 a second could cover in the same time.
        Assert.True(red.position.z - z > 0.96f * 8.25f);
        Assert.False(_racers[Red].isSpeed);
        Assert.Equal(1f, _racers[Red].aa.speed);
        // The boost ends once: a racer stopped right after it stays stopped.
        _racers[Red].SetState(CharacterState.Idle);
        // Waiting another 0.9 s checks that no late boost-end moves the stopped racer again.
        GameHost.Seconds(0.9f);
        Assert.Equal(CharacterState.Idle, _racers[Red].state);
        _racers[Red].SetState(CharacterState.Run);
        z = red.position.z;
        GameHost.Seconds(1f);
        // One second at normal pace moves the racer forward, but by less than 8.
        Assert.True(red.position.z - z < 8f && red.position.z > z);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EndRacingBeforeARaceGivesTheStakesBackSavesAndLoadsTheVillage()
    {
        GameHost.NewEngine();
        Open(1);
        int gold = data.gold;
        bet.BlackPlusMoney();
        bet.BrownPlusMoney();

        // Ending before any race returns both stakes, so the gold is back to its starting value.
        bet.EndRacing();
        Assert.Equal(gold, data.gold);
        GameHost.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        GameHost.RestartEngine();
        Assert.Equal(gold, GameHost.CreateDataManager().gold);
    }
}
