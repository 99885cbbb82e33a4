// The village, scene 1 (issue 4): walking with the stick, meeting and talking to NPCs, entering places,
// the HUD, the menu windows and their texts in each language.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class VillageTests
{
    static readonly string[] Names = { "William", "Lelizabeth", "Melisa", "Tomas", "Charles", "James", "John", "Patricia", "Micle", "Joseph" };

    PlayerData _data;
    GameObject _root, _firstCam, _joystick, _playerRoot, _player, _dialogButton, _stats, _bgm;
    Camera _camera;
    VillagePlayerBase _hero;
    ButtonEvent _ev;
    RankBorad _board;
    PlayerInfo _info;
    PlayerStatesInfo _menu;
    StateInfo _state;
    MagicMonStateInfo _magic;
    MultiLanguageProcess _lang;
    readonly Dictionary<string, Transform> _npc = new Dictionary<string, Transform>();
    readonly AudioClip _theme = new AudioClip("VillageTheme");

    // The objects scene 1 holds, with their Inspector fields. William, James and the rank board stand
    // on the z axis ahead of the hero (8, 16, 24); the others stand apart in a row at z = 40.
    void OpenVillage()
    {
        // Reuses the record when a test filled `_data` before opening the village, so the values
        // set there reach the components. Otherwise it starts a new game.
        if (_data == null) _data = GameHost.NewGame();
        // Clears the stick axes so input held in an earlier scene visit does not move the hero on
        // the first frame.
        CFInput.ResetAxes();
        // `OpenVillage` can run several times in one test, as `OpenVillageScene` does on each
        // return to scene 1. Without this clear the map would keep transforms from the previous
        // visit.
        _npc.Clear();
        _root = GameHost.SceneRoot("Village");
        _firstCam = GameHost.Child(_root, "FirstCameraRoot");
        GameObject cam = GameHost.Child(_firstCam, "Main Camera");
        // Unity's `Camera.main` looks up the camera by the `MainCamera` tag, so the tag is set
        // before the component is added.
        cam.tag = "MainCamera";
        _camera = cam.AddComponent<Camera>();
        _joystick = GameHost.Child(_root, "Joystick");
        _joystick.tag = "GameController";
        _dialogButton = GameHost.Child(_root, "DialogButton");
        // The dialog button starts hidden. The walk tests expect it to appear only while the hero
        // stands in a trigger.
        _dialogButton.SetActive(false);

        _playerRoot = GameHost.Child(_root, "PlayerRoot");
        _player = GameHost.Child(_playerRoot, "Player");
        _player.tag = "Player";
        _player.AddComponent<CharacterController>();
        _player.AddComponent<Animation>();
        _hero = _player.AddComponent<VillagePlayerBase>();
        _hero.dieWindow = GameHost.Child(_root, "DieWindow");
        _hero.levelupFx = GameHost.Child(_player, "LevelupFx");

        // Places the ten villagers. Most stand in a row at x = 20 + 8·i on z = 40: Lelizabeth at
        // 28, Melisa at 36, and so on up to Joseph at 92.
        for (int i = 0; i < Names.Length; i++)
        {
            Vector3 at = new Vector3(20f + 8f * i, 0f, 40f);
            // William (index 0) and James (index 5) are moved onto the z axis. Walking straight
            // ahead from the origin therefore reaches William at z = 8 and then James at z = 16.
            if (Names[i] == "William") at = new Vector3(0f, 0f, 8f);
            if (Names[i] == "James") at = new Vector3(0f, 0f, 16f);
            GameObject npc = GameHost.Child(_root, Names[i]);
            npc.transform.position = at;
            npc.AddComponent<CharacterController>();
            // Each villager gets a trigger sphere of radius 1.5, and the meeting tests rely on it.
            // Standing on the NPC's position is always inside it, and stepping to z = 11 past
            // William at 8 is outside.
            SphereCollider trigger = npc.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 1.5f;
            npc.AddComponent<Animation>();
            if (Names[i] == "James")
            {
                // James gets `JamesFMS` rather than `NPCFSM`, with no waypoint or speeds. He is
                // the only villager set up this way.
                npc.AddComponent<JamesFMS>().dialogButton = _dialogButton;
            }
            else
            {
                NPCFSM fsm = npc.AddComponent<NPCFSM>();
                fsm.wayPoint = GameHost.Child(_root, Names[i] + "Way").transform;
                // The waypoint is placed on the villager's own standing spot, so the NPC starts
                // where its waypoint is.
                fsm.wayPoint.position = at;
                fsm.moveSpeed = 2f;
                fsm.turnSpeed = 360f;
                fsm.dialogButton = _dialogButton;
            }
            _npc[Names[i]] = npc.transform;
        }
        GameObject board = GameHost.Child(_root, "RankBoard");
        board.transform.position = new Vector3(0f, 0f, 24f);
        // The board's trigger is a 3×3×3 box centred at z = 24. The walk test expects `isRank` to
        // hold at 24 and to be cleared by z = 27.
        board.AddComponent<BoxCollider>().isTrigger = true;
        board.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
        _board = board.AddComponent<RankBorad>();
        _board.dialogButton = _dialogButton;

        GameObject canvas = GameHost.Child(_root, "Canvas");
        _ev = canvas.AddComponent<ButtonEvent>();
        _ev.joystick = _joystick;
        _ev.firstCameraRoot = _firstCam;
        _ev.playerRoot = _playerRoot;
        _ev.button = _dialogButton;
        _ev.secontCamera = GameHost.Child(_root, "SecondCamera");
        _ev.callButton = GameHost.Child(canvas, "CallButton");
        _stats = GameHost.Child(canvas, "PlayerStats");
        _ev.playerstats = _stats;
        // `playerstats` and `playeStats` are both pointed at the same HUD object.
        _ev.playeStats = _stats;
        _ev.dialogWindow = GameHost.Child(canvas, "DialogWindow");
        _ev.skillShopWindow = GameHost.Child(canvas, "SkillShopWindow");
        _ev.smithyWindow = GameHost.Child(canvas, "SmithyWindow");
        _ev.questWindow = GameHost.Child(canvas, "QuestWindow");
        _ev.investWindow = GameHost.Child(canvas, "InvestWindow");
        _ev.itemShopWindow = GameHost.Child(canvas, "ItemShopWindow");
        _ev.rankingWindow = GameHost.Child(canvas, "RankingWindow");
        _ev.networkWorkWorning = GameHost.Child(canvas, "NetworkWarning");
        // The second camera and every place window start hidden. The dialog tests check that
        // exactly one of them turns on per NPC.
        foreach (GameObject w in new GameObject[] { _ev.secontCamera, _ev.dialogWindow, _ev.skillShopWindow, _ev.smithyWindow, _ev.questWindow, _ev.investWindow, _ev.itemShopWindow, _ev.rankingWindow, _ev.networkWorkWorning })
            w.SetActive(false);
        _ev.npcNameText = GameHost.NewText(_ev.dialogWindow, "NpcName");
        _ev.dialogText = GameHost.NewText(_ev.dialogWindow, "DialogText");
        // Links each `ButtonEvent` NPC field to the transform built in the loop, using the
        // dictionary keys exactly as spelled in `Names`.
        _ev.william = _npc["William"];
        _ev.elizabeth = _npc["Lelizabeth"];
        _ev.melisa = _npc["Melisa"];
        _ev.tomas = _npc["Tomas"];
        _ev.charles = _npc["Charles"];
        _ev.james = _npc["James"];
        _ev.john = _npc["John"];
        _ev.petricia = _npc["Patricia"];
        _ev.micle = _npc["Micle"];
        _ev.joseph = _npc["Joseph"];
        _ev.rankBoard = board.transform;

        // The HUD texts live under `PlayerStats`, which is the object `ButtonEvent` hides and
        // shows while talking.
        _info = _stats.AddComponent<PlayerInfo>();
        _info.name = GameHost.NewText(_stats, "Name");
        _info.hp = GameHost.NewText(_stats, "Hp");
        _info.mp = GameHost.NewText(_stats, "Mp");
        _info.level = GameHost.NewText(_stats, "Level");
        _info.gold = GameHost.NewText(_stats, "Gold");
        _info.point = GameHost.NewText(_stats, "Point");
        _info.hpBottle = GameHost.NewText(_stats, "HpBottle");
        _info.mpBottle = GameHost.NewText(_stats, "MpBottle");
        _info.respawn = GameHost.NewText(_stats, "Respawn");
        _info.crystal = GameHost.NewText(_stats, "Crystal");
        _info.amethyst = GameHost.NewText(_stats, "Amethyst");
        _info.hpBar = GameHost.Child(_stats, "HpBar").AddComponent<Image>();
        _info.mpBar = GameHost.Child(_stats, "MpBar").AddComponent<Image>();

        _menu = _stats.AddComponent<PlayerStatesInfo>();
        _menu.statsWindow = GameHost.Child(canvas, "StatsWindow");
        _menu.stuffWindow = GameHost.Child(canvas, "StuffWindow");
        _menu.antiquesWindow = GameHost.Child(canvas, "AntiquesWindow");
        _menu.magicmonWindow = GameHost.Child(canvas, "MagicmonWindow");
        _menu.shopWindow = GameHost.Child(canvas, "ShopWindow");
        // The five menu windows start closed. The menu test expects each press to leave just one
        // of them open.
        foreach (GameObject w in new GameObject[] { _menu.statsWindow, _menu.stuffWindow, _menu.antiquesWindow, _menu.magicmonWindow, _menu.shopWindow })
            w.SetActive(false);

        _state = _menu.statsWindow.AddComponent<StateInfo>();
        GameObject sw = _menu.statsWindow;
        _state.playerName = GameHost.NewText(sw, "Name");
        _state.healing = GameHost.NewText(sw, "Healing");
        _state.hp = GameHost.NewText(sw, "Hp");
        _state.mp = GameHost.NewText(sw, "Mp");
        _state.attack = GameHost.NewText(sw, "Attack");
        _state.hpbottle = GameHost.NewText(sw, "HpBottle");
        _state.mpbottle = GameHost.NewText(sw, "MpBottle");
        _state.shieldDefence = GameHost.NewText(sw, "Shield");
        // Seven "Up" texts give the stats window slots for the bonus values. The stats test reads
        // slots 0, 1 and 2 as the HP, MP and attack bonuses.
        _state.upStateText = GameHost.NewTexts(sw, "Up", 7);

        _magic = _menu.magicmonWindow.AddComponent<MagicMonStateInfo>();
        // Six slots per column: one per magic mon. The magic mon test uses slot 0, slot 1 and slot
        // 5.
        _magic.magicmonName = GameHost.NewTexts(_menu.magicmonWindow, "Name", 6);
        _magic.magicmonLevel = GameHost.NewTexts(_menu.magicmonWindow, "Level", 6);
        _magic.attackText = GameHost.NewTexts(_menu.magicmonWindow, "Attack", 6);
        _magic.upgradeText = GameHost.NewTexts(_menu.magicmonWindow, "Upgrade", 6);

        _lang = canvas.AddComponent<MultiLanguageProcess>();
        // Each count sets how many `Text` slots the array holds. The language test reads every one
        // of them back after each language switch.
        _lang.skillText = GameHost.NewTexts(canvas, "Skill", 4);
        _lang.stateText = GameHost.NewTexts(canvas, "State", 9);
        _lang.stuffText = GameHost.NewTexts(canvas, "Stuff", 13);
        _lang.gemText = GameHost.NewTexts(canvas, "Gem", 13);
        _lang.smithyText = GameHost.NewTexts(canvas, "Smithy", 9);
        _lang.skillshopText = GameHost.NewTexts(canvas, "SkillShop", 10);
        _lang.itemShopText = GameHost.NewTexts(canvas, "ItemShop", 18);
        _lang.itemShopNewWeaponText = GameHost.NewTexts(canvas, "NewWeapon", 10);
        _lang.itemShopNewArmorText = GameHost.NewTexts(canvas, "NewArmor", 10);
        _lang.investText = GameHost.NewTexts(canvas, "Invest", 4);
        _lang.questText = GameHost.NewTexts(canvas, "Quest", 7);
        _lang.rankText = GameHost.NewTexts(canvas, "Rank", 14);
        _lang.villageUiText = GameHost.NewTexts(canvas, "VillageUi", 1);

        _bgm = GameHost.SceneRoot("BGM");
        // The village theme is kept in `_theme`, so the music test can check by reference that the
        // village track comes back.
        _bgm.AddComponent<AudioSource>().clip = _theme;
        _bgm.AddComponent<BGMManager>();

        // Activation comes last, after every field is wired, so the components see complete
        // references when they first run. The two frames then let them run before the test acts.
        _bgm.SetActive(true);
        _root.SetActive(true);
        GameHost.Frames(2);
    }

    static string Row(int n)
    {
        // Returns the language table text for the row `n`. Tests compare against it instead of
        // fixed strings, so they hold for whichever language is selected.
        return DataManager.MultiLanguage(n);
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The 0.02 tolerance absorbs frame-step rounding in positions and directions, which exact
        // vector equality would reject.
        Assert.True(Vector3.Distance(expected, actual) < 0.02f, "expected " + expected + " got " + actual);
    }

    string LastClip()
    {
        // Reads the last clip name that the hero's `Animation` recorded. It throws if nothing has
        // been played yet.
        List<string> played = _player.GetComponent<Animation>().played;
        return played[played.Count - 1];
    }

    void WalkTo(float z)
    {
        // Steps one frame at a time until the hero reaches z. The 1000-frame cap stops the loop if
        // the hero never gets there, and the following assertions then fail instead of hanging.
        for (int i = 0; i < 1000 && _player.transform.position.z < z; i++) GameHost.Frames(1);
    }

    // The player steps away (a frame outside every trigger), then onto the NPC.
    void Meet(Transform npc)
    {
        // The far-off spot at (-50, 0, -50) is outside every trigger in the village. The one frame
        // there lets any previous contact end, so the next step onto the NPC counts as a fresh
        // entry.
        _player.transform.position = new Vector3(-50f, 0f, -50f);
        GameHost.Frames(1);
        _player.transform.position = npc.position;
        GameHost.Frames(1);
    }

    // ---- 1. Walk and meet the NPCs ----

    [Fact]
    public void TheStickWalksTheHeroAlongTheCameraView()
    {
        GameHost.NewEngine();
        OpenVillage();
        Vector3 start = _player.transform.position;

        // Full forward tilt for one second. The expected 4.5 units along +z imply a speed of 4.5
        // per second along the camera's default view.
        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(1f);
        Near(start + new Vector3(0f, 0f, 4.5f), _player.transform.position);
        Assert.Equal("Run", LastClip());

        // Half tilt to the right: half speed, and the hero turns to face the stick.
        CFInput.SetAxis("Vertical", 0f);
        CFInput.SetAxis("Horizontal", 0.5f);
        GameHost.Seconds(1f);
        // At half tilt to the right the hero keeps the 4.5 already walked on z and adds 0.5 × 4.5
        // = 2.25 on x.
        Near(start + new Vector3(2.25f, 0f, 4.5f), _player.transform.position);
        Near(Vector3.right, _player.transform.forward);

        // Stick let go: the hero stands, keeps facing, plays Idle.
        CFInput.ResetAxes();
        Vector3 stood = _player.transform.position;
        GameHost.Seconds(0.5f);
        // Exact equality, not `Near`, because a released stick must not move the hero at all.
        Assert.Equal(stood, _player.transform.position);
        Near(Vector3.right, _player.transform.forward);
        Assert.Equal("Idle", LastClip());

        // An attack plays a combo; once it has played, the stick moves the hero again.
        Animation anim = _player.GetComponent<Animation>();
        // Holds attack button 1 for up to 100 frames until `ComboA` starts, then releases it so
        // the combo is not retriggered.
        _hero._buttonNum = 1;
        for (int i = 0; i < 100 && !anim.IsPlaying("ComboA"); i++) GameHost.Frames(1);
        _hero._buttonNum = 0;
        Assert.True(anim.IsPlaying("ComboA"));
        // The 1.5 s wait lets the combo finish. The test then expects the stick to move the hero
        // more than one unit in half a second.
        GameHost.Seconds(1.5f);
        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(0.5f);
        Assert.True(_player.transform.position.z > stood.z + 1f);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ATiltedTurnedCameraStillGivesFullSpeedAndADeadHeroDoesNotMove()
    {
        GameHost.NewEngine();
        OpenVillage();
        // Yaw 90 turns the view toward +x, and pitch 40 tilts it down. The expectations show that
        // forward input walks along the view's ground direction without losing speed to the tilt.
        _camera.transform.rotation = Quaternion.Euler(40f, 90f, 0f);
        Vector3 start = _player.transform.position;

        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(1f);
        // Forward now moves 4.5 units along +x instead of +z.
        Near(start + new Vector3(4.5f, 0f, 0f), _player.transform.position);
        CFInput.SetAxis("Vertical", 0f);
        CFInput.SetAxis("Horizontal", 1f);
        GameHost.Seconds(1f);
        // With yaw 90, right on the stick maps to -z, so the hero ends 4.5 units lower in z.
        Near(start + new Vector3(4.5f, 0f, -4.5f), _player.transform.position);

        // Setting `_isDie` directly marks the hero dead. The held stick must then leave him in
        // place.
        _hero._isDie = true;
        Vector3 stood = _player.transform.position;
        GameHost.Seconds(1f);
        Assert.Equal(stood, _player.transform.position);
    }

    [Fact]
    public void WalkingIntoAnNpcSetsItsFlagAndShowsTheDialogButtonWalkingOutClearsThem()
    {
        GameHost.NewEngine();
        OpenVillage();
        NPCFSM william = _npc["William"].GetComponent<NPCFSM>();
        JamesFMS james = _npc["James"].GetComponent<JamesFMS>();
        Assert.False(_dialogButton.activeSelf);
        CFInput.SetAxis("Vertical", 1f);

        // William stands at z = 8, so reaching 8 puts the hero inside his trigger.
        WalkTo(8f);
        Assert.True(william.isWilliam);
        Assert.True(william.isColl);
        // Meeting William must not set any other NPC's flag or the board's flag.
        Assert.False(william.isLelizabeth || william.isJames || james.isJames || _board.isRank);
        Assert.True(_dialogButton.activeSelf);
        // At z = 11 the hero is past William's 1.5 radius, so the flags and the button must clear.
        WalkTo(11f);
        Assert.False(william.isWilliam || william.isColl);
        Assert.False(_dialogButton.activeSelf);

        // James at z = 16 uses his own `JamesFMS` flags, which are checked separately from
        // William's `NPCFSM`.
        WalkTo(16f);
        Assert.True(james.isJames && james.isColl);
        Assert.True(_dialogButton.activeSelf);
        WalkTo(19f);
        Assert.False(james.isJames || james.isColl);
        Assert.False(_dialogButton.activeSelf);

        // The rank board at z = 24 sets `isRank` on its own component instead of an NPC flag.
        WalkTo(24f);
        Assert.True(_board.isRank);
        Assert.True(_dialogButton.activeSelf);
        WalkTo(27f);
        Assert.False(_board.isRank);
        Assert.False(_dialogButton.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void NpcsWaitForThePlayerWhileDondonWalksOnAndStrangersShowNoButton()
    {
        GameHost.NewEngine();
        // This test builds its own small scene instead of calling `OpenVillage`. The player is
        // left at the origin, where William's path crosses it.
        GameHost.NewGame();
        GameObject root = GameHost.SceneRoot("Village");
        GameObject player = GameHost.Child(root, "Player");
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        GameObject button = GameHost.Child(root, "DialogButton");
        button.SetActive(false);
        // `Walker` places William at (-3, 0, 0). His waypoint is at x = 3, so he must pass the
        // player at the origin.
        NPCFSM william = Walker(root, "William", 0f).AddComponent<NPCFSM>();
        william.wayPoint = GameHost.Child(root, "WilliamWay").transform;
        william.wayPoint.position = new Vector3(3f, 0f, 0f);
        william.moveSpeed = 2f;
        william.turnSpeed = 360f;
        // The short rest of 0.1 s is the value set here. The assertions below expect the code to
        // replace it with 120 while the player is near and 3 after the player leaves.
        william.restTime = 0.1f;
        william.dialogButton = button;
        DondonFSM dondon = Walker(root, "Dondon", 10f).AddComponent<DondonFSM>();
        dondon.wayPoint = GameHost.Child(root, "DondonWay").transform;
        dondon.wayPoint.position = new Vector3(3f, 0f, 10f);
        dondon.moveSpeed = 2f;
        dondon.turnSpeed = 360f;
        dondon.restTime = 0.1f;
        GameObject blocker = GameHost.Child(root, "Blocker");
        // The blocker is tagged `Player` and stands at (0, 0, 10), right on Dondon's path from x =
        // -3 to 3 at z = 10.
        blocker.tag = "Player";
        blocker.AddComponent<CharacterController>().transform.position = new Vector3(0f, 0f, 10f);
        JamesFMS james = Walker(root, "James", 20f).AddComponent<JamesFMS>();
        james.dialogButton = button;
        NPCFSM stranger = Walker(root, "Stranger", 30f).AddComponent<NPCFSM>();
        // The stranger's waypoint is its own transform, and its name matches no villager.
        stranger.wayPoint = stranger.transform;
        stranger.dialogButton = button;
        GameObject wolf = GameHost.Child(root, "Wolf");
        // The wolf has no `Player` tag and stands at the rank board's spot at z = 50. The board
        // should not react to it.
        wolf.AddComponent<CharacterController>().transform.position = new Vector3(0f, 0f, 50f);
        RankBorad board = GameHost.Child(root, "RankBoard").AddComponent<RankBorad>();
        board.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        board.transform.position = new Vector3(0f, 0f, 50f);
        board.dialogButton = button;
        root.SetActive(true);

        // William walks from -3 toward 3, meets the player at 0 and waits there (rest 120 s).
        GameHost.Seconds(4f);
        // William is expected to stop about one unit short of the player at x = 0, not on top of
        // the player.
        Assert.InRange(william.transform.position.x, -1.1f, -0.9f);
        Assert.Equal(CharacterState.Idle, william.state);
        Assert.Equal(120f, william.restTime);
        // Dondon passed the player standing in its way and reached its waypoint.
        Near(new Vector3(3f, 0f, 10f), dondon.transform.position);
        // James patrols (in place) while nobody is near, and waits while the player is.
        Assert.Equal(CharacterState.Patrol, james.state);
        // Putting the player on James's spot enters his trigger. Two frames are enough for him to
        // switch to Idle.
        player.transform.position = james.transform.position;
        GameHost.Frames(2);
        Assert.Equal(CharacterState.Idle, james.state);

        // Once the player leaves, William rests 3 s and walks on to his waypoint.
        player.transform.position = new Vector3(0f, 0f, 100f);
        GameHost.Seconds(6f);
        Assert.Equal(3f, william.restTime);
        Assert.Equal(CharacterState.Patrol, james.state);
        // The player left at t = 4 s. William rests 3 s, then walks 4 units from about -1 to 3 at
        // speed 2, which takes 2 s. That makes 5 s, inside the 6 s waited.
        Near(new Vector3(3f, 0f, 0f), william.transform.position);

        // An NPC whose ID is no villager's, and a monster at the rank board, show nothing.
        player.transform.position = stranger.transform.position;
        GameHost.Frames(2);
        // Standing on the stranger sets neither its contact flag nor the shared button, because
        // its name matches no villager.
        Assert.False(stranger.isColl || button.activeSelf);
        Assert.False(board.isRank);
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- 2. Talk ----

    static bool OneOf(string text, int first, int last, int ending)
    {
        // Tries every row from `first` to `last` inclusive. Each candidate is that row, a blank
        // line, then the `ending` row. It returns true on the first exact match.
        for (int n = first; n <= last; n++)
            if (text == Row(n) + "\n\n" + Row(ending)) return true;
        return false;
    }

    [Fact]
    public void TheDialogButtonOpensTheWindowOfTheNpcMetAndExitPutsTheViewBack()
    {
        GameHost.NewEngine();
        OpenVillage();

        Meet(_npc["William"]);
        // Pressing the dialog button while in William's trigger opens his window, because `Meet`
        // set his flag first.
        _ev.DialogButtonEvent();
        Assert.True(_ev.dialogWindow.activeSelf);
        Assert.Equal(Row(190), _ev.npcNameText.text);
        // William's line is expected to be one of rows 199 to 201, followed by row 197.
        Assert.True(OneOf(_ev.dialogText.text, 199, 201, 197), _ev.dialogText.text);
        Assert.True(_ev.secontCamera.activeSelf);
        // The second camera moves to the NPC's position, so the talk view is taken from where the
        // NPC stands.
        Assert.Equal(_npc["William"].position, _ev.secontCamera.transform.position);
        // While talking, the whole village view and the HUD are hidden: stick, first camera,
        // player root, dialog button and stats.
        Assert.False(_joystick.activeSelf || _firstCam.activeSelf || _playerRoot.activeSelf || _dialogButton.activeSelf || _stats.activeSelf);

        _ev.ExitButtonEvent();
        Assert.False(_ev.dialogWindow.activeSelf || _ev.secontCamera.activeSelf);
        Assert.True(_joystick.activeSelf && _firstCam.activeSelf && _playerRoot.activeSelf && _stats.activeSelf);
        // Exit clears William's meeting flag. A later press of the dialog button therefore needs a
        // new `Meet`.
        Assert.False(_npc["William"].GetComponent<NPCFSM>().isWilliam);

        Meet(_npc["James"]);
        _ev.DialogButtonEvent();
        // James opens the smithy window instead of the dialog window, yet the name text is still
        // set, to row 63.
        Assert.True(_ev.smithyWindow.activeSelf);
        Assert.False(_ev.dialogWindow.activeSelf);
        Assert.Equal(Row(63), _ev.npcNameText.text);
        _ev.ExitButtonEvent();
        Assert.False(_ev.smithyWindow.activeSelf);
        Assert.False(_npc["James"].GetComponent<JamesFMS>().isJames);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachNpcOpensItsOwnWindowWithItsName()
    {
        GameHost.NewEngine();
        OpenVillage();
        // Language 1 is set after `OpenVillage`. The names expected below are in the column the
        // language test reads as English.
        _data.selectLanguage = 1;
        string[] shown = { "William", "Elizabeth", "Melisa", "Tomas", "Charles", "James", "John", "Patricia", "Michael", "Joseph" };
        // The window expected for each NPC, in the same order as `Names`. Four villagers and
        // Joseph share the plain dialog window.
        GameObject[] window = { _ev.dialogWindow, _ev.dialogWindow, _ev.dialogWindow, _ev.dialogWindow, _ev.skillShopWindow,
            _ev.smithyWindow, _ev.questWindow, _ev.investWindow, _ev.itemShopWindow, _ev.dialogWindow };
        List<GameObject> all = new List<GameObject> { _ev.dialogWindow, _ev.skillShopWindow, _ev.smithyWindow, _ev.questWindow, _ev.investWindow, _ev.itemShopWindow, _ev.rankingWindow };
        for (int i = 0; i < Names.Length; i++)
        {
            Meet(_npc[Names[i]]);
            _ev.DialogButtonEvent();
            Assert.Equal(shown[i], _ev.npcNameText.text);
            // Exactly one of the seven windows is on: the one expected for this NPC.
            foreach (GameObject w in all) Assert.Equal(w == window[i], w.activeSelf);
            Assert.Equal(_npc[Names[i]].position, _ev.secontCamera.transform.position);
            // Each NPC met is expected to end up turned to yaw 180.
            Assert.Equal(Quaternion.Euler(0f, 180f, 0f), _npc[Names[i]].rotation);
            if (Names[i] == "Tomas") Assert.True(OneOf(_ev.dialogText.text, 211, 213, 198), _ev.dialogText.text);
            _ev.ExitButtonEvent();
        }
        Meet(_board.transform);
        _ev.DialogButtonEvent();
        foreach (GameObject w in all) Assert.Equal(w == _ev.rankingWindow, w.activeSelf);
        // The board's talk camera goes to a fixed point instead of the board's own position at (0,
        // 0, 24).
        Assert.Equal(new Vector3(-3f, 0.6f, -12f), _ev.secontCamera.transform.position);
        _ev.ExitButtonEvent();

        // Offline, the board shows the network warning and gives the village view back.
        Application.internetReachability = NetworkReachability.NotReachable;
        Meet(_board.transform);
        _ev.DialogButtonEvent();
        Assert.True(_ev.networkWorkWorning.activeSelf);
        Assert.False(_ev.rankingWindow.activeSelf || _ev.secontCamera.activeSelf);
        Assert.True(_joystick.activeSelf && _firstCam.activeSelf && _playerRoot.activeSelf && _stats.activeSelf && _ev.callButton.activeSelf);
        Assert.True(_ev.button.activeSelf);
        // The warning path clears `istalk` and puts the village view and the dialog button back,
        // so the player can keep walking.
        Assert.False(_ev.istalk);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheLineStaysUntilExitAndAWarnedPlayerCannotTalk()
    {
        GameHost.NewEngine();
        OpenVillage();
        // A fixed seed makes the random choice of lines repeatable, so the check that more than
        // one line appears over six rounds is stable.
        UnityEngine.Random.InitState(3);
        HashSet<string> lines = new HashSet<string>();
        for (int round = 0; round < 6; round++)
        {
            Meet(_npc["Melisa"]);
            _ev.DialogButtonEvent();
            string line = _ev.dialogText.text;
            Assert.True(OneOf(line, 208, 210, 197), line);
            // Four extra presses while the window is open must keep the same line. A line is drawn
            // only when talking starts.
            for (int tap = 0; tap < 4; tap++)
            {
                _ev.DialogButtonEvent();
                Assert.Equal(line, _ev.dialogText.text);
            }
            lines.Add(line);
            _ev.ExitButtonEvent();
        }
        Assert.True(lines.Count > 1);

        // With this `playerMant` value set on the record, the dialog button is expected to leave
        // the village view untouched.
        _data.playerMant = "warning abuse";
        Meet(_npc["Melisa"]);
        _ev.DialogButtonEvent();
        Assert.False(_ev.dialogWindow.activeSelf || _ev.secontCamera.activeSelf);
        Assert.True(_joystick.activeSelf && _playerRoot.activeSelf);
    }

    // ---- 3. Enter a place ----

    void OpenVillageScene()
    {
        // Loading scene 1 first makes it the active scene. `Enter` can then read the build index
        // that the enter button leaves behind.
        SceneManager.LoadScene(1);
        GameHost.Frames(1);
        OpenVillage();
    }

    int Enter(string npc)
    {
        Meet(_npc[npc]);
        _ev.DialogButtonEvent();
        // `Enter` presses dialog, then enter, and steps one frame so a scene load has taken effect
        // before the build index is read.
        _ev.EnterButtonEvent();
        GameHost.Frames(1);
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void WilliamsPlaceRefusesBelow300GoldAndAt300SavesAndLoadsScene2()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        OpenVillageScene();
        _data.gold = 299;

        // With 299 gold, William's place stays in scene 1 and the window shows rows 195 and 196.
        Assert.Equal(1, Enter("William"));
        Assert.Equal(Row(195) + "\n\n" + Row(196), _ev.dialogText.text);
        Assert.True(_ev.dialogWindow.activeSelf);

        _data.gold = 300;
        _data.playerLevel = 9;
        // The enter button is pressed again on the still open window, now with 300 gold. No new
        // `Meet` is needed.
        _ev.EnterButtonEvent();
        GameHost.Frames(1);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("Village"));
        Assert.Empty(EngineLoop.exceptions);

        // A restart followed by a fresh data manager reads back what was stored. The 300 gold and
        // level 9 prove the record was saved before scene 2 loaded.
        GameHost.RestartEngine();
        PlayerData loaded = GameHost.CreateDataManager();
        Assert.Equal(300, loaded.gold);
        Assert.Equal(9, loaded.playerLevel);
    }

    [Fact]
    public void EachPlaceLoadsItsSceneOnlyElizabethAndWilliamAskForGold()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.gold = 299;
        OpenVillageScene();
        Assert.Equal(1, Enter("Lelizabeth"));
        Assert.Equal(Row(195) + "\n\n" + Row(196), _ev.dialogText.text);
        _data.gold = 300;
        _ev.EnterButtonEvent();
        GameHost.Frames(1);
        // Lelizabeth's place also needs 300 gold and loads scene 3.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);

        string[] free = { "Melisa", "Tomas", "Joseph" };
        int[] scene = { 4, 5, 6 };
        for (int i = 0; i < free.Length; i++)
        {
            // Zero gold shows that Melisa's, Tomas's and Joseph's places (scenes 4, 5 and 6) ask
            // for nothing.
            _data.gold = 0;
            OpenVillageScene();
            Assert.Equal(scene[i], Enter(free[i]));
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- 4. The HUD and the windows ----

    [Fact]
    public void TheHudShowsThePlayersRecordAndRedrawsWhenAPanelAsks()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.playerName = "Hero";
        _data.playerLevel = 7;
        // A shield is mounted in slot 0, so `MaxHp` should exceed the level table's base value.
        _data.mountShields[0] = 1;
        _data.gold = 1234;
        _data.point = 56;
        _data.hpBottle = 4;
        _data.currentHpBottle = 1;
        _data.mpBottle = 0;
        _data.currentMpBottle = 2;
        _data.respawn = 3;
        _data.crystal = 8;
        _data.amethyst = 9;
        OpenVillage();

        // ButtonEvent refilled the carried bottles to 3 from stock first: hp 1 + 2 of 4, mp 2 + 0 of 0.
        Assert.Equal(3, _data.currentHpBottle);
        Assert.Equal(2, _data.currentMpBottle);
        Assert.Equal("Hero", _info.name.text);
        Assert.Equal("Lv7", _info.level.text);
        Assert.Equal(_data.MaxHp + " / " + _data.MaxHp, _info.hp.text);
        Assert.Equal(_data.MaxMp + " / " + _data.MaxMp, _info.mp.text);
        // With the shield mounted, `MaxHp` is expected to exceed the level table's `maxHp` by more
        // than 14.
        Assert.True(_data.MaxHp > _data.GetPlayerLevelData().maxHp + 14);
        Assert.Equal("1234", _info.gold.text);
        Assert.Equal("56", _info.point.text);
        // The expected 5 and 2 equal carried bottles plus what is left in stock: 3 + 2 for HP and
        // 2 + 0 for MP.
        Assert.Equal("5", _info.hpBottle.text);
        Assert.Equal("2", _info.mpBottle.text);
        Assert.Equal("3", _info.respawn.text);
        Assert.Equal("8", _info.crystal.text);
        Assert.Equal("9", _info.amethyst.text);
        // Full HP gives a full bar, with a fill of 1.
        Assert.Equal(1f, _info.hpBar.fillAmount);

        // Drawn once: a change shows only when a panel calls PlayerUiView.
        _data.gold = 99;
        // Two frames pass without a redraw, so the gold text still shows the old 1234.
        GameHost.Frames(2);
        Assert.Equal("1234", _info.gold.text);
        _info.PlayerUiView();
        Assert.Equal("99", _info.gold.text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void MenuWindowsOpenOneAtATimeAndPauseStopsTheVillageAfterSaving()
    {
        GameHost.NewEngine();
        OpenVillage();
        GameObject[] windows = { _menu.statsWindow, _menu.stuffWindow, _menu.antiquesWindow, _menu.magicmonWindow, _menu.shopWindow };
        System.Action[] press = { _menu.StateOnoff, _menu.StuffOnoff, _menu.AntiquesOnoff, _menu.MagicmonOnoff, _menu.ShopOnoff };
        // Twice round: a window another one closed opens again at the first press.
        for (int i = 0; i < 2 * windows.Length; i++)
        {
            // Ten presses, cycling through the five windows twice. Each press must leave only its
            // own window open and the stick hidden.
            press[i % windows.Length]();
            foreach (GameObject w in windows) Assert.Equal(w == windows[i % windows.Length], w.activeSelf);
            Assert.False(_joystick.activeSelf);
        }
        // Shop was the last window opened in the loop, so pressing it again closes it. All windows
        // are then shut and the stick returns.
        press[windows.Length - 1]();
        foreach (GameObject w in windows) Assert.False(w.activeSelf);
        Assert.True(_joystick.activeSelf);

        _data.gold = 4321;
        // The stick is held forward through the pause, to show that paused time stops the walk
        // even with input present.
        CFInput.SetAxis("Vertical", 1f);
        _menu.VillageePauseOnOff();
        GameHost.Frames(1);
        Vector3 at = _player.transform.position;
        GameHost.Seconds(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(_joystick.activeSelf);
        // With `Time.timeScale` at 0, a second of frames leaves the hero in place.
        Assert.Equal(at, _player.transform.position);

        _menu.VillageePauseOnOff();
        GameHost.Seconds(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(_joystick.activeSelf);
        // After unpausing, a second of full forward tilt moves more than 4 units, close to the 4.5
        // per second seen earlier.
        Assert.True(_player.transform.position.z > at.z + 4f);
        Assert.Empty(EngineLoop.exceptions);

        GameHost.RestartEngine();
        // The 4321 gold was set just before pausing. Reading it after a restart shows the pause
        // saved the record.
        Assert.Equal(4321, GameHost.CreateDataManager().gold);
    }

    [Fact]
    public void TheStatsWindowShowsTheSameMaximumsAsThePlayerRecordOnEveryOpening()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.playerLevel = 10;
        _data.upHp = 20;
        _data.upMp = 6;
        _data.upAttack = 2;
        _data.mountShields[0] = 1;
        _data.mountSwords[3] = 1;
        _data.mountHats[1] = 1;
        _data.mountArmors[4] = 1;
        // `UpDateState` recomputes the record from the level, the upgrade points and the mounted
        // gear before the village opens.
        _data.UpDateState();
        OpenVillage();

        for (int open = 0; open < 2; open++)
        {
            // The window is opened and closed twice, so the values must come out the same on a
            // second opening.
            _menu.StateOnoff();
            Assert.Equal("Lv10  " + _data.playerName, _state.playerName.text);
            // `Substring(1)` drops the leading sign of the bonus text. Base plus bonus must add up
            // to `MaxHp`.
            Assert.Equal(_data.MaxHp, int.Parse(_state.hp.text) + int.Parse(_state.upStateText[0].text.Substring(1)));
            Assert.Equal(_data.MaxMp, int.Parse(_state.mp.text) + int.Parse(_state.upStateText[1].text.Substring(1)));
            // The attack text is expected to be the record's `attack` plus 10.
            Assert.Equal((_data.attack + 10).ToString(), _state.attack.text);
            // The shown attack bonus must be larger than the 2 upgrade points alone.
            Assert.True(int.Parse(_state.upStateText[2].text.Substring(1)) > _data.upAttack);
            _menu.StateOnoff();
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheMagicMonWindowShowsBoughtMonsOnly()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.healMonLevel = 4;
        _data.buyFireMon = 1;
        _data.fireMonLevel = 3;
        _data.buyIceMon = 1;
        _data.iceMonLevel = 5;
        _data.upIceMonLevel = 2;
        OpenVillage();
        // Slot 2 is pre-filled with "?" to check that a mon not bought leaves its slot untouched.
        _magic.magicmonName[2].text = "?";

        _menu.MagicmonOnoff();
        PlayerLevelData table = DataManager.Instance.playerLevelData;
        Assert.Equal(Row(20), _magic.magicmonName[0].text);
        Assert.Equal("Lv4", _magic.magicmonLevel[0].text);
        // The heal mon at level 4 uses table entry 3 (level − 1). Its attack is twice that entry's
        // `attack`.
        Assert.Equal((table.list[3].attack * 2).ToString(), _magic.attackText[0].text);
        Assert.Equal(Row(21), _magic.magicmonName[1].text);
        Assert.Equal((table.list[2].attack * 2).ToString(), _magic.attackText[1].text);
        Assert.Equal(Row(25), _magic.magicmonName[5].text);
        Assert.Equal("Lv5", _magic.magicmonLevel[5].text);
        // The ice mon at level 5 uses entry 4 times 2.5, cast to int, which truncates any
        // fraction.
        Assert.Equal(((int)(table.list[4].attack * 2.5f)).ToString(), _magic.attackText[5].text);
        Assert.Equal("+2", _magic.upgradeText[5].text);
        Assert.Equal("?", _magic.magicmonName[2].text);
        Assert.Equal("", _magic.attackText[3].text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EveryWindowTextIsFilledInTheChosenLanguage()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.selectLanguage = 2;
        OpenVillage();
        Text[][] arrays = { _lang.skillText, _lang.stateText, _lang.stuffText, _lang.gemText, _lang.smithyText, _lang.skillshopText, _lang.itemShopText,
            _lang.itemShopNewWeaponText, _lang.itemShopNewArmorText, _lang.investText, _lang.questText, _lang.rankText, _lang.villageUiText };
        List<Text> texts = new List<Text>();
        foreach (Text[] a in arrays) texts.AddRange(a);
        string[][] shown = new string[3][];
        // The language is switched from 2 down to 0. Run 2 keeps the texts drawn at opening, and
        // runs 1 and 0 call `LanguageChange` to redraw.
        for (int language = 2; language >= 0; language--)
        {
            _data.selectLanguage = language;
            if (language != 2) _lang.LanguageChange();
            shown[language] = new string[texts.Count];
            for (int i = 0; i < texts.Count; i++) shown[language][i] = texts[i].text;
        }

        // Each Text shows one table row: its Korean, English and Japanese text in the three runs.
        List<LangaugeLevelData.LanguageAttribute> rows = DataManager.Instance.languageLevelData.Languagelist;
        for (int i = 0; i < texts.Count; i++)
        {
            bool found = false;
            foreach (LangaugeLevelData.LanguageAttribute row in rows)
                if (row.korea == shown[0][i] && row.english == shown[1][i] && row.japan == shown[2][i] && row.english != "") found = true;
            Assert.True(found, texts[i].name + ": " + shown[0][i] + " / " + shown[1][i] + " / " + shown[2][i]);
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- music, name tags, target spark ----

    [Fact]
    public void TheMusicGoesIntoAPlaceAndEachSceneCopyOnlyHandsOverANewTrack()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        OpenVillageScene();
        GameObject music = _bgm;
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        // One play so far: the village theme started once when the scene opened.
        Assert.Single(source.played);

        Assert.Equal(4, Enter("Melisa"));
        // The music object survives the load into scene 4. Unity's overloaded `==` would report a
        // destroyed object as null.
        Assert.True(music != null);
        GameObject copy = GameHost.SceneRoot("BGM");
        AudioClip dungeon = new AudioClip("DungeonTheme");
        copy.AddComponent<AudioSource>().clip = dungeon;
        copy.AddComponent<BGMManager>();
        copy.SetActive(true);
        GameHost.Frames(1);
        // The new `BGM` copy is destroyed within a frame. The surviving source takes over its
        // dungeon clip and plays a second time.
        Assert.True(copy == null);
        Assert.Same(dungeon, source.clip);
        Assert.Equal(2, source.played.Count);

        // Back in the village its copy brings the village track back; a second copy of it restarts nothing.
        OpenVillageScene();
        Assert.Same(_theme, source.clip);
        Assert.Equal(3, source.played.Count);
        // A second village visit brings an identical theme. The play count stays at 3, the new
        // copy is destroyed, and the first manager stays the instance.
        OpenVillageScene();
        Assert.Equal(3, source.played.Count);
        Assert.True(_bgm == null);
        Assert.Same(music.GetComponent<BGMManager>(), BGMManager.Instance);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void NameTagsFaceTheCameraAndTheTargetSparkFollowsThePlayerThenHides()
    {
        GameHost.NewEngine();
        OpenVillage();
        GameObject nameTag = GameHost.Child(_npc["William"].gameObject, "NameTag");
        nameTag.AddComponent<CameraFacingBillboard>();
        _camera.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
        GameHost.Frames(1);
        // After one frame the name tag's rotation must equal the camera's, so it faces the same
        // way as the view.
        Assert.Equal(_camera.transform.rotation, nameTag.transform.rotation);

        GameObject spark = GameHost.Child(_root, "TargetSpark");
        spark.SetActive(false);
        HideCheck hide = spark.AddComponent<HideCheck>();
        hide.playrPos = _player.transform;
        hide.targetSparkFxs = GameHost.NewObjects(spark, "Fx", 2);
        foreach (GameObject fx in hide.targetSparkFxs) fx.SetActive(false);
        _player.transform.position = new Vector3(2f, 0f, 3f);
        spark.SetActive(true);
        // On activation the spark jumps to the player's position at (2, 0, 3).
        Assert.Equal(_player.transform.position, spark.transform.position);
        float yaw = spark.transform.eulerAngles.y;
        // The spark's yaw must be a whole number of degrees, within 0.01.
        Assert.True(System.Math.Abs(yaw - System.Math.Round(yaw)) < 0.01f, "yaw " + yaw);
        Assert.True(hide.targetSparkFxs[0].activeSelf && hide.targetSparkFxs[1].activeSelf);
        // The spark stays on at 2.9 s and is off by 3.1 s, so it hides at about 3 seconds.
        GameHost.Seconds(2.9f);
        Assert.True(spark.activeSelf);
        GameHost.Seconds(0.2f);
        Assert.False(spark.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    static GameObject Walker(GameObject root, string name, float z)
    {
        // Places a test NPC at x = -3 on the given z line, with a trigger sphere of the default
        // radius and an `Animation` for its clips.
        GameObject npc = GameHost.Child(root, name);
        npc.transform.position = new Vector3(-3f, 0f, z);
        npc.AddComponent<CharacterController>();
        npc.AddComponent<SphereCollider>().isTrigger = true;
        npc.AddComponent<Animation>();
        return npc;
    }
}
