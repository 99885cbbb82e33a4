// Board game mini-game (issue 11): TButtonEvent, TKebinFSM, TMelisaFSM, TItemProcess, TableResultRullet.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Plays the board mini-game end to end on a simulated engine. Each test builds a fresh engine and
/// board with OpenBoard, starts play through the event component, and steers the player by waiting
/// until the spinning die shows a chosen number before pressing roll. Helpers read the game back
/// from the scene: Square maps a piece's position to a waypoint index, ItemOn finds the tagged item
/// on a square, and Materials snapshots the ten material counts. The shared fields are set by
/// OpenBoard, so it must run before any helper, and every wait loop is capped so a stuck game fails
/// an assertion instead of hanging.
/// </summary>
public class BoardGameTests
{
    /// <summary>
    /// Save data the board reads and changes; OpenBoard seeds its ten material fields and tests
    /// compare them after each move.
    /// </summary>
    PlayerData _data;
    TButtonEvent _ev;
    /// <summary>
    /// Reel component on the result-roulette window, which opens when the player reaches the goal
    /// first.
    /// </summary>
    TableResultRullet _reel;
    GameObject _kebin, _melisa;
    /// <summary>
    /// Fifty waypoint transforms whose index is the square number, from 0 (start) to 49 (the last
    /// square).
    /// </summary>
    Transform[] _ways;

    /// <summary>
    /// Parents the new object under the prefab so the item component's references point into that
    /// prefab's own hierarchy.
    /// </summary>
    static GameObject PrefabChild(GameObject prefab, string name)
    {
        GameObject go = EngineLoop.Prefab(name);
        go.transform.SetParent(prefab.transform);
        return go;
    }

    /// <summary>
    /// Items are tagged TItem so ItemOn and the count checks can find placed copies, and they get a
    /// trigger collider so pieces can pass into them; id 5 marks the skull, while material items
    /// use 10 plus their slot, so id minus 10 indexes Materials.
    /// </summary>
    static GameObject ItemPrefab(string name, int id)
    {
        GameObject p = EngineLoop.Prefab(name);
        p.tag = "TItem";
        p.AddComponent<BoxCollider>().isTrigger = true;
        TItemProcess item = p.AddComponent<TItemProcess>();
        item.itemID = id;
        item.itemCountText = PrefabChild(p, "Count").AddComponent<Text>();
        item.itemModel = PrefabChild(p, "Model");
        item.fx = PrefabChild(p, "Fx");
        item.fx.SetActive(false);
        item.melisaFx = PrefabChild(p, "MelisaFx");
        item.melisaFx.SetActive(false);
        item.coinFxs = new AudioClip("coin");
        item.skellFxs = new AudioClip("skull");
        item.itemDellFxs = new AudioClip("itemDel");
        return p;
    }

    /// <summary>
    /// Windows and effects start inactive, so a test can read activeSelf as proof that the game
    /// switched them on.
    /// </summary>
    static GameObject Hidden(GameObject parent, string name)
    {
        GameObject go = GameHost.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Tests read Animation.played for "Patrol" on these pieces, and the player's
    /// CharacterController is handed to the event component.
    /// </summary>
    GameObject Piece(GameObject root, string name, string tag)
    {
        GameObject go = GameHost.Child(root, name);
        go.tag = tag;
        go.AddComponent<CharacterController>();
        go.AddComponent<Animation>();
        return go;
    }

    /// A 50-square straight board (2 units apart), both pieces on square 0, every material at `materials`.
    /// With onlySkulls every item slot of the Inspector holds the skull.
    void OpenBoard(int materials, bool onlySkulls)
    {
        // Clears the shared record of clip plays so Contains checks only see sounds from this
        // test.
        AudioSource.playedAtPoint.Clear();
        _data = GameHost.NewGame();
        _data.wood = _data.leather = _data.bone = _data.till = _data.horn = materials;
        _data.coal = _data.brass = _data.still = _data.silver = _data.misril = materials;
        GameObject root = GameHost.SceneRoot("Board");
        GameObject ways = GameHost.Child(root, "WayPoints");
        // Squares are 2 units apart on x, so square i sits at (2i, 0, 0), e.g. square 7 at x = 14.
        _ways = new Transform[50];
        for (int i = 0; i < _ways.Length; i++)
        {
            _ways[i] = GameHost.Child(ways, "W" + i).transform;
            _ways[i].position = new Vector3(2f * i, 0f, 0f);
        }
        _kebin = Piece(root, "Kebin", "Player");
        TKebinFSM kebinFsm = _kebin.AddComponent<TKebinFSM>();
        _melisa = Piece(root, "Melisa", "Melisa");
        TMelisaFSM melisaFsm = _melisa.AddComponent<TMelisaFSM>();

        GameObject ui = GameHost.Child(root, "Canvas");
        GameObject evGo = GameHost.Child(ui, "TableEvent");
        evGo.tag = "ButtonEvent";
        evGo.AddComponent<AudioSource>();
        _ev = evGo.AddComponent<TButtonEvent>();
        _ev.oriItemText = GameHost.NewTexts(ui, "Ori", 10);
        _ev.itemText = GameHost.NewTexts(ui, "Item", 10);
        _ev.languageText = GameHost.NewTexts(ui, "Lang", 16);
        _ev.rulletCountText = GameHost.NewText(ui, "Die");
        _ev.stateInfoText = GameHost.NewText(ui, "State");
        _ev.startButton = GameHost.Child(ui, "Start");
        _ev.rulletButton = GameHost.Child(ui, "Roll");
        _ev.rulletcountImage = GameHost.Child(ui, "DieImage");
        _ev.kebinCoinFxs = new AudioClip("kebinCoin");
        _ev.melisaCoinFxs = new AudioClip("melisaCoin");
        _ev.stepFxs = new AudioClip("step");
        _ev.rulletFxs = new AudioClip("rullet");
        _ev.winSoundFxs = new AudioClip("win");
        _ev.losesoundfxs = new AudioClip("lose");
        _ev.kebinFx = Hidden(ui, "KebinFx");
        _ev.melisaFx = Hidden(ui, "MelisaFx");
        _ev.moveSpeed = 10f;
        _ev.turnSpeed = 720f;
        _ev.wayPoints = _ways;
        _ev.kebinFSM = kebinFsm;
        _ev.melisaFSM = melisaFsm;
        _ev.resultWindow = Hidden(ui, "Result");
        _ev._cc = _kebin.GetComponent<CharacterController>();
        _ev.kebinTable = _kebin.transform;
        _ev.melisaTable = _melisa.transform;
        _ev.reskell = ItemPrefab("Skull", 5);
        GameObject[] slots = new GameObject[10];
        // With onlySkulls all ten slots hold the same skull prefab, so anything the board places
        // from them is a skull; otherwise slot i gets id 10 + i.
        for (int i = 0; i < 10; i++) slots[i] = onlySkulls ? _ev.reskell : ItemPrefab("Item" + i, 10 + i);
        // Slot order matches Materials: slot 3 (reTin) has id 13, so m = 3, which is till.
        _ev.reWood = slots[0]; _ev.reLeader = slots[1]; _ev.reBone = slots[2]; _ev.reTin = slots[3]; _ev.reHorn = slots[4];
        _ev.reCoal = slots[5]; _ev.reBrass = slots[6]; _ev.reStill = slots[7]; _ev.reSilver = slots[8]; _ev.reMisrill = slots[9];

        _ev.resultRulletWindow = Hidden(ui, "ResultRullet");
        _ev.resultRulletWindow.AddComponent<AudioSource>();
        _reel = _ev.resultRulletWindow.AddComponent<TableResultRullet>();
        _reel.itemImage = GameHost.Child(_ev.resultRulletWindow, "Image").AddComponent<Image>();
        _reel.itemImages = new Sprite[10];
        for (int i = 0; i < 10; i++) _reel.itemImages[i] = new Sprite("material" + i);
        _reel.resultWindow = _ev.resultWindow;
        _reel.resultRulletWindow = _ev.resultRulletWindow;
        _reel.itemButton = GameHost.Child(_ev.resultRulletWindow, "ItemButton");
        _reel.endButton = GameHost.Child(_ev.resultRulletWindow, "EndButton");
        _reel.numberText = GameHost.NewText(_ev.resultRulletWindow, "Number");
        _reel.tEvent = _ev;
        // Activating the root and running two frames lets the components start up; the first test
        // then expects 16 items already placed.
        root.SetActive(true);
        GameHost.Frames(2);
    }

    int[] Materials()
    {
        // Order wood, leather, bone, till, horn, coal, brass, still, silver, misril; the tests
        // rely on it matching itemText indices and reel images.
        return new int[] { _data.wood, _data.leather, _data.bone, _data.till, _data.horn, _data.coal, _data.brass, _data.still, _data.silver, _data.misril };
    }

    static int Sum(int[] values)
    {
        int sum = 0;
        foreach (int v in values) sum += v;
        return sum;
    }

    /// The board square a piece stands on exactly, or -1 between squares.
    int Square(GameObject piece)
    {
        // Unity's Vector3 == tolerates tiny float error, so a piece that has arrived at a waypoint
        // counts as on it, while one mid-step gives -1.
        for (int i = 0; i < _ways.Length; i++)
            if (piece.transform.position == _ways[i].position) return i;
        return -1;
    }

    TItemProcess ItemOn(int square)
    {
        // Returns null past the last square, so lookahead such as k + r beyond 49 never indexes
        // outside _ways.
        if (square >= _ways.Length) return null;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("TItem"))
            if (go.transform.position == _ways[square].position) return go.GetComponent<TItemProcess>();
        return null;
    }

    /// Watches the spinning die and presses the roll button when it shows `roll`.
    void Throw(int roll)
    {
        // Waits up to 1000 frames for the roll button to be shown with the die reading the wanted
        // number; the assertion fails if that never happens, and pressing the button then stops
        // the die on it.
        for (int i = 0; i < 1000 && !(_ev.rulletButton.activeSelf && _ev.rulletCountText.text == roll.ToString()); i++)
            GameHost.Frames(1);
        Assert.Equal(roll.ToString(), _ev.rulletCountText.text);
        _ev.RulletChoiceButtonEvent();
    }

    /// Frames until the player's walk is over.
    void WalkEnds()
    {
        // Capped at 2000 frames; stops early once the goal is reached.
        for (int i = 0; i < 2000 && _ev.isMove && !_ev.isGole; i++) GameHost.Frames(1);
    }

    /// Frames until the opponent has walked and the die is the player's again (or the race is over), then
    /// until what the opponent landed on is done.
    void TurnEnds()
    {
        // Capped at 4000 frames of waiting for the roll button to come back.
        for (int i = 0; i < 4000 && !_ev.rulletButton.activeSelf && !_ev.isGole; i++) GameHost.Frames(1);
        GameHost.Seconds(0.6f);
    }

    [Fact]
    public void AThrowWalksTheWaypointsAndTheItemItLandsOnGivesItsMaterial()
    {
        GameHost.NewEngine();
        OpenBoard(3, false);
        // Before start only the start button shows, and the board already holds 16 items.
        Assert.True(_ev.startButton.activeSelf);
        Assert.False(_ev.rulletButton.activeSelf);
        Assert.Equal(16, GameObject.FindGameObjectsWithTag("TItem").Length);

        _ev.StartTableButtonEvent();
        Assert.False(_ev.startButton.activeSelf);
        Assert.True(_ev.rulletButton.activeSelf);
        Assert.True(_ev.rulletcountImage.activeSelf);

        // Looks for the nearest square from 1 to 6 holding a material item (not the skull, id 5),
        // keeping the roll within die values.
        int roll = 1;
        while (roll < 6 && (ItemOn(roll) == null || ItemOn(roll).itemID == 5)) roll++;
        TItemProcess item = ItemOn(roll);
        Assert.True(item != null && item.itemID != 5, "no material item within reach");
        // Converts item id to material index, e.g. id 13 gives 3 (till).
        int m = item.itemID - 10;
        int before = Materials()[m];

        Throw(roll);
        List<int> walked = new List<int>();
        // Records each new square the player stands on exactly, ignoring repeats while it stays
        // put, so the walk must visit 1, 2, ... roll in order with none skipped.
        for (int i = 0; i < 2000 && _ev.isMove; i++)
        {
            GameHost.Frames(1);
            int s = Square(_kebin);
            if (s >= 0 && (walked.Count == 0 || walked[walked.Count - 1] != s)) walked.Add(s);
        }
        List<int> squares = new List<int>();
        for (int s = 1; s <= roll; s++) squares.Add(s);
        Assert.Equal(squares, walked);
        Assert.Contains("Patrol", _kebin.GetComponent<Animation>().played);

        // Two frames give the pickup time to apply before counts are checked.
        GameHost.Frames(2);
        Assert.Equal(before + item.itemCount, Materials()[m]);
        Assert.Equal(Materials()[m].ToString(), _ev.itemText[m].text);
        // The state text carries the gained count with a space on each side.
        Assert.Contains(" " + item.itemCount + " ", _ev.stateInfoText.text);
        Assert.Contains(item.coinFxs, AudioSource.playedAtPoint);
        // While the opponent plays, the die text reads "AI".
        Assert.Equal("AI", _ev.rulletCountText.text);

        TurnEnds();
        // Destroyed Unity objects compare equal to null, so this checks that the picked item was
        // removed.
        Assert.True(item == null);
        Assert.True(Square(_melisa) > 0);
        Assert.Contains("Patrol", _melisa.GetComponent<Animation>().played);
        Assert.True(_ev.rulletButton.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ASkullNeverTakesAMaterialBelowZero()
    {
        GameHost.NewEngine();
        // Every material starts at 1 and every placed item is a skull.
        OpenBoard(1, true);
        _ev.StartTableButtonEvent();
        int roll = 1;
        while (ItemOn(roll) == null) roll++;
        TItemProcess skull = ItemOn(roll);

        Throw(roll);
        WalkEnds();
        GameHost.Frames(2);

        int[] now = Materials();
        // Ten materials at 1 sum to 10; one skull removes exactly one, giving 9, and none may go
        // below zero.
        Assert.Equal(now.Length - 1, Sum(now));
        for (int i = 0; i < now.Length; i++)
        {
            Assert.True(now[i] >= 0);
            Assert.Equal(now[i].ToString(), _ev.itemText[i].text);
        }
        Assert.Equal(Color.red, _ev.stateInfoText.color);
        Assert.Contains(skull.skellFxs, AudioSource.playedAtPoint);
    }

    [Fact]
    public void EndingOnTheOtherPieceGainsOneAndBeingMetLosesOne()
    {
        GameHost.NewEngine();
        // A fixed seed makes the opponent's rolls repeat across runs.
        Random.InitState(4);
        OpenBoard(5, false);
        _ev.StartTableButtonEvent();
        bool gained = false, lost = false;
        for (int turn = 0; turn < 20 && !_ev.isGole && !(gained && lost); turn++)
        {
            int k = Square(_kebin), mel = Square(_melisa);
            // Until the opponent has met us, stay ahead of it on far squares with no item; then aim at it,
            // or wait close behind it.
            int roll = lost && mel > k && mel - k <= 6 ? mel - k : 0;
            for (int r = lost ? 1 : 6; roll == 0 && r >= 1 && r <= 6; r += lost ? 1 : -1)
                if (ItemOn(k + r) == null && k + r != mel) roll = r;
            int before = Sum(Materials());
            _ev.kebinFx.SetActive(false);
            _ev.melisaFx.SetActive(false);

            Throw(roll);
            TurnEnds();
            // A meeting counts for the player only when its own roll ends on the opponent's
            // square; otherwise sharing a square after the turn means the opponent moved onto it.
            bool playerMet = k + roll == mel;
            bool melisaMet = !playerMet && Square(_kebin) == Square(_melisa);

            // With five of each material the sum starts at 50; a player meeting makes it 51 and an
            // opponent meeting makes it 49.
            Assert.Equal(before + (playerMet ? 1 : 0) - (melisaMet ? 1 : 0), Sum(Materials()));
            Assert.Equal(playerMet, _ev.kebinFx.activeSelf);
            Assert.Equal(melisaMet, _ev.melisaFx.activeSelf);
            gained |= playerMet;
            lost |= melisaMet;
        }
        Assert.True(gained && lost);
        Assert.Contains(_ev.kebinCoinFxs, AudioSource.playedAtPoint);
        Assert.Contains(_ev.melisaCoinFxs, AudioSource.playedAtPoint);
    }

    [Fact]
    public void ReachingTheGoalFirstOpensTheReelWhoseStopAddsItsMaterial()
    {
        GameHost.NewEngine();
        // Materials start at 0, so the reel is the only thing that can add to them at the end.
        OpenBoard(0, false);
        _ev.StartTableButtonEvent();
        for (int turn = 0; turn < 12 && !_ev.isGole; turn++)
        {
            Throw(6);
            TurnEnds();
        }
        Assert.True(_ev.isGole);
        Assert.True(_ev.resultRulletWindow.activeSelf);
        Assert.False(_ev.resultWindow.activeSelf);
        Assert.False(_ev.rulletButton.activeSelf);
        Assert.Contains(_ev.winSoundFxs, _ev.GetComponent<AudioSource>().played);
        // The state text is the player's name followed by localized string 233.
        Assert.Equal(_data.playerName + " " + DataManager.MultiLanguage(233), _ev.stateInfoText.text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("TItem"));
        Assert.Equal(_ways[49].position, _kebin.transform.position);

        // Frames let the reel spin before it is stopped; the five frames after check that it stays
        // on the same item and count.
        GameHost.Frames(3);
        _reel.ItemSelectButton();
        int item = _reel.itemCount, count = _reel.numberCount;
        int[] before = Materials();
        GameHost.Frames(5);
        Assert.Equal(item, _reel.itemCount);
        // itemCount is 1-based: itemCount 3 shows image 2 and adds to index 2 (bone).
        Assert.Same(_reel.itemImages[item - 1], _reel.itemImage.sprite);
        Assert.Equal(count.ToString(), _reel.numberText.text);

        _reel.EndSelectButton();
        int[] after = Materials();
        // Only the chosen material changes, and only by the reel's number.
        before[item - 1] += count;
        Assert.Equal(before, after);
        Assert.Equal(after[item - 1].ToString(), _ev.itemText[item - 1].text);
        Assert.False(_ev.resultRulletWindow.activeSelf);
        Assert.True(_ev.resultWindow.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ALostRaceOpensOnlyTheResultWindowThenRestartAndEnd()
    {
        GameHost.NewEngine();
        OpenBoard(2, false);
        _ev.StartTableButtonEvent();
        for (int turn = 0; turn < 60 && !_ev.isGole; turn++)
        {
            // Rolling 1 every turn lets the opponent reach the goal first; capped at 60 turns.
            Throw(1);
            TurnEnds();
        }
        Assert.True(_ev.isGole);
        Assert.True(_ev.mcurrentPoint >= 50);
        Assert.True(_ev.resultWindow.activeSelf);
        Assert.False(_ev.resultRulletWindow.activeSelf);
        Assert.Contains(_ev.losesoundfxs, _ev.GetComponent<AudioSource>().played);

        // Restart clears the result window, puts both pieces back on square 0 and places 16 items
        // again.
        _ev.ReStartTableButtonEvent();
        GameHost.Frames(2);
        Assert.False(_ev.resultWindow.activeSelf);
        Assert.Equal(_ways[0].position, _kebin.transform.position);
        Assert.Equal(_ways[0].position, _melisa.transform.position);
        Assert.Equal(16, GameObject.FindGameObjectsWithTag("TItem").Length);
        int roll = 1;
        while (ItemOn(roll) != null) roll++;
        Throw(roll);
        WalkEnds();
        Assert.Equal(_ways[roll].position, _kebin.transform.position);

        // With the network unreachable, ending the table loads build index 1 and writes both
        // PlayerPrefs keys, which the test expects to read 4.
        _data.investCount = 3;
        _data.adsCount = 4;
        Application.internetReachability = NetworkReachability.NotReachable;
        _ev.EndTableButtonEvent();
        GameHost.Frames(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(4, PlayerPrefs.GetInt("investCt"));
        Assert.Equal(4, PlayerPrefs.GetInt("adsCount"));
        Assert.Empty(EngineLoop.exceptions);
    }
}
