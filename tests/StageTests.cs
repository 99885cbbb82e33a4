// Stage progress (issue 9): doors open by kill count, the exit appears, and the hero reaching it opens the
// result window or, at a boss exit, loads the next stage. Build() is the battle scene the loot and
// roulette tests share.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Handles to everything Build creates, so a test can drive one battle scene and inspect it.
    /// </summary>
    internal class Stage
    {
        public PlayerData data;
        public GameObject root, hero, stick, buttons, exit, resultWindow;
        public GameObject[] doors;
        public ScenesManager manager;
        public NextStage next;
        public BattlePlayerInfo info;
        public ItemManager items;
        public RulletSystem roulette;
        /// <summary>
        /// The clip given to ScenesManager; Sounds counts every clip played on the manager's
        /// AudioSource.
        /// </summary>
        public AudioClip doorClip = new AudioClip("Open");
    }

    /// <summary>A battle scene: hero, HUD, stick and buttons, doors, exit, item manager and result window.</summary>
    internal static Stage Build(int stageNumber)
    {
        // Stick axes are cleared first so that input left over from an earlier test cannot move
        // the hero.
        CFInput.ResetAxes();
        Stage s = new Stage();
        s.data = GameHost.NewGame();
        GameObject root = s.root = GameHost.SceneRoot("Stage");
        GameObject cam = GameHost.Child(root, "Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();

        s.stick = GameHost.Child(root, "Stick");
        s.stick.tag = "GameController";
        s.buttons = GameHost.Child(root, "ControllInfo");
        s.buttons.tag = "Buttons";
        GameHost.Child(root, "CoolImage").AddComponent<Image>();
        GameHost.Child(root, "DieWindow_Root");

        GameObject hud = GameHost.Child(root, "PlayerInfo");
        hud.tag = "PlayerInfo";
        s.info = hud.AddComponent<BattlePlayerInfo>();
        // Eight texts assigned by position to the HUD's fields.
        Text[] t = GameHost.NewTexts(hud, "Text", 8);
        s.info.name = t[0]; s.info.hp = t[1]; s.info.mp = t[2]; s.info.level = t[3];
        s.info.gold = t[4]; s.info.respawn = t[5]; s.info.crystal = t[6]; s.info.amethyst = t[7];
        s.info.hpBar = GameHost.Child(hud, "Hp").AddComponent<Image>();
        s.info.mpBar = GameHost.Child(hud, "Mp").AddComponent<Image>();
        s.info.expBar = GameHost.Child(hud, "Exp").AddComponent<Image>();
        s.info.languageText = GameHost.NewTexts(hud, "Lang", 3);

        s.hero = GameHost.Child(root, "Hero");
        s.hero.tag = "Player";
        s.hero.AddComponent<CharacterController>();
        Animation anim = s.hero.AddComponent<Animation>();
        // The combo clips' own wrap mode, as imported: each plays once (the hero sets ClampForever only
        // as the component's default).
        foreach (string clip in new string[] { "ComboA", "ComboB", "ComboC", "ComboD", "ComboU" }) anim[clip].wrapMode = WrapMode.Once;
        s.hero.AddComponent<AudioSource>();
        GameHost.Child(s.hero, "EnemyCanvas");
        BattlePlayerBase hero = s.hero.AddComponent<BattlePlayerBase>();
        hero._attackPos = s.hero.transform;
        hero.aClips = new AudioClip[6];
        hero.hitFxs = new GameObject[] { EngineLoop.Prefab("HitA"), EngineLoop.Prefab("HitB"), EngineLoop.Prefab("HitC") };
        hero.cbtPrefab = EngineLoop.Prefab("CBT");
        hero.cbtPrefab.AddComponent<RectTransform>();
        GameObject label = new GameObject("Label");
        label.transform.SetParent(hero.cbtPrefab.transform);
        label.AddComponent<Animator>();
        label.AddComponent<Text>();

        GameObject im = GameHost.Child(root, "ItemManager");
        im.tag = "ItemManager";
        s.items = im.AddComponent<ItemManager>();

        GameObject sm = GameHost.Child(root, "ScenesManager");
        sm.tag = "SceneManager";
        sm.AddComponent<AudioSource>();
        s.manager = sm.AddComponent<ScenesManager>();
        s.manager.stageNumber = stageNumber;
        s.manager.aClips = s.doorClip;
        // Seven doors that start shown; a door counts as open once it is hidden (see DoorsOpen).
        s.doors = GameHost.NewObjects(root, "Door", 7);
        s.manager.doors = s.doors;
        s.exit = GameHost.Child(root, "Exit");
        // The exit sits 6 units ahead on z, where the hero walks into its trigger.
        s.exit.transform.position = new Vector3(0f, 0f, 6f);
        s.exit.AddComponent<BoxCollider>().isTrigger = true;
        s.next = s.exit.AddComponent<NextStage>();
        s.manager.exitDoor = s.exit;

        s.resultWindow = GameHost.Child(root, "ResultWindow");
        // The result window starts closed; the normal exit path is checked by its opening.
        s.resultWindow.SetActive(false);
        s.resultWindow.AddComponent<AudioSource>();
        s.roulette = s.resultWindow.AddComponent<RulletSystem>();
        s.roulette.limitRandomNumber = 17;
        s.roulette.itemButton = GameHost.Child(s.resultWindow, "ItemButton");
        s.roulette.numberButton = GameHost.Child(s.resultWindow, "NumberButton");
        s.roulette.endButton = GameHost.Child(s.resultWindow, "EndButton");
        // Only the item button is shown at first.
        s.roulette.numberButton.SetActive(false);
        s.roulette.endButton.SetActive(false);
        s.roulette.itemName = GameHost.NewText(s.resultWindow, "ItemName");
        s.roulette.numberText = GameHost.NewText(s.resultWindow, "Number");
        s.roulette.resultText = GameHost.NewText(s.resultWindow, "Result");
        s.roulette.itemImages = GameHost.NewObjects(s.resultWindow, "Item", 16);
        s.roulette.languageText = GameHost.NewTexts(s.resultWindow, "Lang", 3);
        s.next.resultWindow = s.resultWindow;
        // The root is still inactive here; Open sets the thresholds and wakes it.
        return s;
    }

    /// <summary>Wakes the scene with the given door thresholds (doors 1 to 7, then the exit).</summary>
    internal static void Open(Stage s, params int[] thresholds)
    {
        // thresholds must hold eight values; fewer throw IndexOutOfRangeException.
        ScenesManager m = s.manager;
        m.firstOpen = thresholds[0]; m.secondOpen = thresholds[1]; m.thirdOpen = thresholds[2];
        m.fourthOpen = thresholds[3]; m.fifthOpen = thresholds[4]; m.sixthOpen = thresholds[5];
        m.seventhOpen = thresholds[6]; m.exitOpen = thresholds[7];
        s.root.SetActive(true);
        // Two frames after waking, so the scene has started before the test acts.
        GameHost.Frames(2);
    }

    /// <summary>The exit is shown and the hero walks into it with the stick held forward.</summary>
    internal static void WalkToExit(Stage s)
    {
        // Setting the kill count to the exit threshold shows the exit; one frame lets that happen
        // before the hero moves.
        s.manager.monsterCount = s.manager.exitOpen;
        GameHost.Frames(1);
        CFInput.SetAxis("Vertical", 1f);
        // Steps at most 200 frames, stopping once the result window is open or a scene other than
        // build index 0 is active.
        for (int i = 0; i < 200 && !s.resultWindow.activeSelf && SceneManager.GetActiveScene().buildIndex == 0; i++)
            GameHost.Frames(1);
        // Axes are cleared again so the hero stops.
        CFInput.ResetAxes();
    }

    static int DoorsOpen(Stage s)
    {
        int n = 0;
        // A door that has been opened is hidden.
        foreach (GameObject d in s.doors) if (!d.activeSelf) n++;
        return n;
    }

    static int Sounds(Stage s)
    {
        AudioSource a = s.manager.GetComponent<AudioSource>();
        // 0 when nothing has played yet.
        return a.played == null ? 0 : a.played.Count;
    }

    [Fact]
    public void DoorsOpenAtTheirKillCountsAndTheHeroAtTheExitOpensTheResult()
    {
        GameHost.NewEngine();
        Stage s = Build(1);
        // Doors 1 and 2 open at 2 and 4 kills, doors 3 to 7 have threshold 0, and the exit opens
        // at 5.
        Open(s, 2, 4, 0, 0, 0, 0, 0, 5);
        Assert.False(s.exit.activeSelf);
        // Expected open doors indexed by kill count: 0 or 1 kill gives 0, 2 or 3 gives 1, and 4
        // gives 2. Doors 3 to 7, at threshold 0, stay shut throughout, and each opened door plays
        // one sound.
        int[] openAt = { 0, 0, 1, 1, 2, 2, 2 };
        for (int kills = 0; kills <= 4; kills++)
        {
            s.manager.monsterCount = kills;
            GameHost.Frames(3);
            Assert.Equal(openAt[kills], DoorsOpen(s));
            Assert.Equal(openAt[kills], Sounds(s));
            Assert.False(s.exit.activeSelf);
        }
        Assert.False(s.doors[0].activeSelf);
        Assert.False(s.doors[1].activeSelf);
        Assert.True(s.doors[2].activeSelf);

        // The exit opens at 5 kills with a third sound; the hero ends past z = 4 with the stick
        // hidden and the scene unchanged.
        WalkToExit(s);

        Assert.True(s.exit.activeSelf);
        Assert.Equal(3, Sounds(s));
        Assert.True(s.resultWindow.activeSelf);
        Assert.True(s.hero.transform.position.z > 4f);
        Assert.False(s.stick.activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ABossExitLoadsTheNextStageInsteadOfTheResult()
    {
        GameHost.NewEngine();
        Stage s = Build(1);
        // A boss exit with next stage 7: reaching it loads build index 7, and the result window
        // stays closed.
        s.next.isBoss = true;
        s.next.nextStageNum = 7;
        Open(s, 0, 0, 0, 0, 0, 0, 0, 1);

        WalkToExit(s);

        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
        Assert.False(s.resultWindow.activeSelf);
        Assert.NotNull(GameObject.FindGameObjectWithTag("DataManager"));
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void AKillCountPastSeveralThresholdsOpensEachDoorOnceAndOnlyThePlayerUsesTheExit()
    {
        GameHost.NewEngine();
        Stage s = Build(1);
        // 7 kills at once passes all seven door thresholds in a single frame: every door opens,
        // with one sound each.
        Open(s, 1, 2, 3, 4, 5, 6, 7, 8);
        s.manager.monsterCount = 7;
        GameHost.Frames(1);
        Assert.Equal(7, DoorsOpen(s));
        Assert.Equal(7, Sounds(s));
        // A door put back stays as it is: each threshold acts once.
        s.doors[3].SetActive(true);
        GameHost.Frames(5);
        Assert.True(s.doors[3].activeSelf);
        Assert.Equal(7, Sounds(s));
        Assert.False(s.exit.activeSelf);

        // 8 kills reaches the exit threshold, which plays the eighth sound.
        s.manager.monsterCount = 8;
        GameHost.Frames(1);
        Assert.True(s.exit.activeSelf);
        // A Monster-tagged object with its own CharacterController, placed on the exit for three
        // frames, opens no result window.
        GameObject monster = GameHost.Child(s.root, "Monster");
        monster.tag = "Monster";
        monster.AddComponent<CharacterController>();
        monster.transform.position = s.exit.transform.position;
        GameHost.Frames(3);
        Assert.False(s.resultWindow.activeSelf);
        Assert.Equal(8, Sounds(s));
    }
}
