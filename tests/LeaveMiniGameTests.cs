// Leaving a mini-game (issue 10): the End buttons of the race, the magic box, the table game and the
// fight place count up investCount and adsCount, then save and load the village, straight away or
// after the interstitial ad (AdManager on the GoogleMobileAds stand-in); the no-ads purchase.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using GoogleMobileAds;
using GoogleMobileAds.Common;
using Xunit;

public class LeaveMiniGameTests
{
    /// <summary>
    /// Creates a child that starts inactive, for windows and effects the scene shows only later; it
    /// stays hidden when the root above it is woken.
    /// </summary>
    static GameObject Off(GameObject parent, string name)
    {
        GameObject go = GameHost.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    /// <summary>The table game scene; returns its End button.</summary>
    static Action OpenTable()
    {
        // Everything is built under an inactive root and wired up before the root is activated
        // below, so TButtonEvent and its neighbours wake with every field already set, as they
        // would after a scene load.
        GameObject scene = GameHost.SceneRoot("Table");
        GameObject ui = GameHost.Child(scene, "ButtonEvent");
        ui.AddComponent<AudioSource>();
        TButtonEvent t = ui.AddComponent<TButtonEvent>();
        t.aManager = GameHost.Child(scene, "AdManager").AddComponent<AdManager>();
        t.oriItemText = GameHost.NewTexts(ui, "Ori", 10);
        t.itemText = GameHost.NewTexts(ui, "Item", 10);
        t.languageText = GameHost.NewTexts(ui, "Lang", 16);
        t.rulletCountText = GameHost.NewText(ui, "Count");
        t.stateInfoText = GameHost.NewText(ui, "State");
        t.startButton = GameHost.Child(ui, "Start");
        t.rulletButton = GameHost.Child(ui, "Rullet");
        t.rulletcountImage = GameHost.Child(ui, "CountImage");
        t.resultRulletWindow = Off(ui, "Win");
        t.resultWindow = Off(ui, "Result");
        t.kebinFx = Off(scene, "KebinFx");
        t.melisaFx = Off(scene, "MelisaFx");
        // Fifty waypoints are laid out one unit apart along x, from x = 0 to x = 49.
        t.wayPoints = new Transform[50];
        for (int i = 0; i < 50; i++)
        {
            t.wayPoints[i] = GameHost.Child(scene, "Way" + i).transform;
            t.wayPoints[i].position = new Vector3(i, 0f, 0f);
        }
        GameObject kebin = GameHost.Child(scene, "Kebin");
        t._cc = kebin.AddComponent<CharacterController>();
        t.kebinFSM = kebin.AddComponent<TKebinFSM>();
        t.kebinTable = kebin.transform;
        GameObject melisa = GameHost.Child(scene, "Melisa");
        t.melisaFSM = melisa.AddComponent<TMelisaFSM>();
        t.melisaTable = melisa.transform;
        // A single prefab tagged TItem fills every reward slot, so any reward the table hands out
        // spawns the same object.
        GameObject item = EngineLoop.Prefab("Item");
        item.tag = "TItem";
        t.reskell = t.reWood = t.reLeader = t.reBone = t.reTin = t.reHorn = item;
        t.reCoal = t.reBrass = t.reStill = t.reSilver = t.reMisrill = item;
        scene.SetActive(true);
        // One frame after waking lets the scene's start-up run. For an online player without
        // bought ads, this is when the interstitial load is requested, which the tests count right
        // after opening.
        GameHost.Frames(1);
        // Returns the End handler as a delegate without calling it, so a test can change the
        // network or the player's values before pressing it.
        return t.EndTableButtonEvent;
    }

    /// <summary>
    /// Each fighter gets a CharacterController, an Animation and an AudioSource; the caller adds
    /// the fight AI script.
    /// </summary>
    static GameObject Fighter(GameObject scene, string name)
    {
        GameObject go = GameHost.Child(scene, name);
        go.AddComponent<CharacterController>();
        go.AddComponent<Animation>();
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>The fight place scene; returns its End button.</summary>
    static Action OpenFightPlace()
    {
        GameObject scene = GameHost.SceneRoot("FightPlace");
        GameObject ui = GameHost.Child(scene, "SceneManager");
        ui.tag = "SceneManager";
        ui.AddComponent<AudioSource>();
        FightPlaceEvent f = ui.AddComponent<FightPlaceEvent>();
        f.aManager = GameHost.Child(scene, "AdManager").AddComponent<AdManager>();
        f.aClip = new AudioClip[] { new AudioClip("Spawn") };
        f.currentItem = GameHost.NewTexts(ui, "Item", 2);
        f.languageText = GameHost.NewTexts(ui, "Lang", 21);
        Text[] texts = GameHost.NewTexts(ui, "Text", 6);
        f.roundText = texts[0];
        f.currentLevelText = texts[1];
        f.limitAmethystText = texts[2];
        f.limitCrystalText = texts[3];
        f.totalAmethystText = texts[4];
        f.totalCrystalText = texts[5];
        f.warningText = Off(ui, "Warning");
        f.descriptionWindow = Off(ui, "Description");
        // The win and lose windows are one shared inactive object.
        f.winWindow = f.loseWindow = Off(ui, "Window");
        f.continueButton = Off(ui, "Continue");
        f.pGage = GameHost.Child(ui, "PGage").AddComponent<Image>();
        f.mGage = GameHost.Child(ui, "MGage").AddComponent<Image>();
        f.spawnFx = Off(scene, "SpawnFx");
        f.boomsRoot = EngineLoop.Prefab("Booms");
        f.playerPos = GameHost.Child(scene, "PlayerPos").transform;
        f.monsterPos = GameHost.Child(scene, "MonsterPos").transform;
        // The monster spot sits six units along z from the origin, and dumPos is that same
        // transform.
        f.monsterPos.position = new Vector3(0f, 0f, 6f);
        f.dumPos = f.monsterPos;
        f.player = Fighter(scene, "Player");
        f.player.tag = "Player";
        f.player.AddComponent<FightPlaceAI>();
        f.monsters = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            f.monsters[i] = Fighter(scene, "Monster" + i);
            f.monsters[i].AddComponent<FightPlaceMAI>();
        }
        // As with the table, the scene wakes only once every field is set, and then one frame runs
        // its start-up.
        scene.SetActive(true);
        GameHost.Frames(1);
        return f.EndButton;
    }

    /// <summary>Mini-game k (0 race, 1 magic box, 2 table, 3 fight place) for this player; its End button.</summary>
    static Action Open(int k, PlayerData data)
    {
        // For k 0 and 1, the race and magic box builders from their own test classes are reused
        // and those scenes' End handlers are returned; k 2 builds the table, and any other k
        // builds the fight place.
        if (k == 0)
        {
            RacingTests race = new RacingTests();
            race.Open(data, 1);
            return race.bet.EndButton;
        }
        if (k == 1)
        {
            MagicBoxTests box = new MagicBoxTests();
            box.Open(data, 1);
            return box.box.MagicBoxEndGame;
        }
        return k == 2 ? OpenTable() : OpenFightPlace();
    }

    /// <summary>
    /// Each player gets a fresh engine and prefs folder, then an ad service reset, then a new game.
    /// The three counters are written after NewGame, so the End button starts from the test's
    /// values whatever the new-game setup assigned.
    /// </summary>
    static PlayerData NewPlayer(int investCount, int adsCount, int buyAds)
    {
        GameHost.NewEngine();
        AdService.Reset();
        PlayerData data = GameHost.NewGame();
        data.investCount = investCount;
        data.adsCount = adsCount;
        data.buyAds = buyAds;
        return data;
    }

    /// <summary>One frame for the scene load, then the save read back in a restarted engine.</summary>
    static PlayerData LeftAndSaved()
    {
        // The End handlers load the village, build index 1, and the load takes effect on the next
        // frame. The restart keeps the same prefs folder, so the tests read the new DataManager
        // object's PlayerData as the saved values.
        GameHost.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(EngineLoop.exceptions);
        GameHost.RestartEngine();
        return GameHost.CreateDataManager();
    }

    [Fact]
    public void LeavingTheRaceOnlineShowsTheAdThenSavesAndLoadsTheVillage()
    {
        // The player is online, without bought ads, starting at investCount 1 and adsCount 0;
        // opening the race already requests one interstitial.
        PlayerData data = NewPlayer(1, 0, 0);
        Action end = Open(0, data);
        Assert.Equal(1, AdServiceLog.interstitialLoads);
        // Gold is changed after opening, so finding 777 in the save shows the End button saved the
        // values current at the press.
        data.gold = 777;

        // Pressing End shows the loaded ad and counts investCount from 1 to 2 and adsCount from 0
        // to 1.
        end();
        Assert.Equal(1, AdServiceLog.interstitialShows);
        Assert.Equal(2, data.investCount);
        Assert.Equal(1, data.adsCount);

        PlayerData saved = LeftAndSaved();
        Assert.Equal(2, saved.investCount);
        Assert.Equal(1, saved.adsCount);
        Assert.Equal(777, saved.gold);
    }

    [Fact]
    public void EveryEndButtonTakesEachWayOut()
    {
        // ways: 0 ads bought, 1 offline, 2 online (the race online is the test above), 3 offline at
        // the start and online at the end, so no ad was asked for.
        for (int k = 0; k < 4; k++)
        {
            for (int way = 0; way < 4; way++)
            {
                // The race-online case is skipped here because the first test covers it.
                if (k == 0 && way == 2) continue;
                // Each run starts at investCount 2 and adsCount 1, with buyAds 1 only for way 0.
                PlayerData data = NewPlayer(2, 1, way == 0 ? 1 : 0);
                if (way == 1 || way == 3) Application.internetReachability = NetworkReachability.NotReachable;
                Action end = Open(k, data);
                // Only way 2 is online and ad-enabled when the scene opens, so only it requests an
                // interstitial.
                Assert.Equal(way == 2 ? 1 : 0, AdServiceLog.interstitialLoads);
                // Way 3 goes online just before the press, so the End button sees a network but
                // has no loaded ad to show.
                if (way == 3) Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

                end();
                Assert.Equal(way == 2 ? 1 : 0, AdServiceLog.interstitialShows);
                PlayerData saved = LeftAndSaved();
                // investCount goes from 2 to 3 on every way. adsCount goes from 1 to 2 on every
                // way except bought ads, even offline where no ad was shown.
                Assert.Equal(3, saved.investCount);
                Assert.Equal(way == 0 ? 1 : 2, saved.adsCount);
            }
        }
    }

    [Fact]
    public void AnAdThatDidNotLoadLeavesStraightAwayAndTheCountsStopAtFour()
    {
        // Both counters are already at 4, and with requests left unfilled, the fight place's ad
        // never loads.
        PlayerData data = NewPlayer(4, 4, 0);
        AdService.fillRequests = false;
        Action end = Open(3, data);

        end();
        // Nothing is shown and the scene is left at once; the saved counters stay at 4 instead of
        // becoming 5.
        Assert.Equal(0, AdServiceLog.interstitialShows);
        PlayerData saved = LeftAndSaved();
        Assert.Equal(4, saved.investCount);
        Assert.Equal(4, saved.adsCount);
        // fillRequests is static, so it is restored for the tests that follow; these tests never
        // run in parallel.
        AdService.Reset();
    }

    [Fact]
    public void TheNoAdsPurchaseIsSavedAndTheNextMiniGameIsLeftWithoutAnAd()
    {
        PlayerData data = NewPlayer(1, 1, 0);
        // Clears the store and IAPManager's static controller, so this IAPManager sets up billing
        // anew.
        GameHost.ResetBilling();
        GameObject village = GameHost.SceneRoot("Village");
        PlayerInfo info = GameHost.Child(village, "PlayerInfo").AddComponent<PlayerInfo>();
        // Each public instance field declared on PlayerInfo gets its own child object: a Text for
        // Text fields and an Image for any other field type.
        foreach (FieldInfo f in typeof(PlayerInfo).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            GameObject go = GameHost.Child(info.gameObject, f.Name);
            f.SetValue(info, f.FieldType == typeof(Text) ? (object)go.AddComponent<Text>() : go.AddComponent<Image>());
        }
        IAPManager shop = GameHost.Child(village, "IAPManager").AddComponent<IAPManager>();
        shop.pInfo = info;
        village.SetActive(true);
        // One frame lets the village start before any purchase is made.
        GameHost.Frames(1);

        // The store declines an ordinary purchase; only a paid one removes the ads.
        shop.BuyNoAds();
        Assert.Equal(0, data.buyAds);
        // Completing the no-ads product sets buyAds to 1, and must do so without raising an
        // exception.
        StandardPurchasingModule.TestCompletePurchase(IAPManager.PRODUCT_NOADS);
        Assert.Equal(1, data.buyAds);
        Assert.Empty(EngineLoop.exceptions);

        // After a restart, the new DataManager object still has buyAds 1, so the purchase was
        // saved.
        GameHost.RestartEngine();
        data = GameHost.CreateDataManager();
        Assert.Equal(1, data.buyAds);
        Action end = OpenTable();
        // With ads bought, the table requests no interstitial and shows none on leaving.
        Assert.Equal(0, AdServiceLog.interstitialLoads);
        end();
        Assert.Equal(0, AdServiceLog.interstitialShows);
        PlayerData saved = LeftAndSaved();
        // investCount still counts from 1 to 2, while adsCount stays at 1.
        Assert.Equal(2, saved.investCount);
        Assert.Equal(1, saved.adsCount);
    }
}
