// Village boards (issue 6): the hunting quest (QuestInfo), investing (InvestInfo, left and come back to
// through the magic box mini-game) and the ranking board (ButtonEvent, RankBorad, Ranking, RankingSystem)
// on the game server stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds just the village windows it needs, drives them through their handlers and
/// checks PlayerData, the redrawn player panel, sounds played and, for the ranking board, the rows
/// the server's list produces.
/// </summary>
public class VillageBoardsTests
{
    PlayerData _data;
    /// <summary>
    /// The player panel shared by the windows. Each window is given it (pView or playerInfo) and is
    /// expected to redraw its gold and other texts after a change.
    /// </summary>
    PlayerInfo _hud;
    QuestInfo _quest;
    InvestInfo _invest;
    ButtonEvent _buttons;
    RankBorad _board;
    Ranking _rank;
    GameObject _player;

    static string Row(int n)
    {
        return DataManager.MultiLanguage(n);
    }

    /// <summary>
    /// Quest rows are 1-based against questLevel: level 1 shows Quests[0], and there are 66 levels.
    /// </summary>
    static List<QuestLevelData.QuestAttribute> Quests
    {
        get { return DataManager.Instance.questLevelData.Questlist; }
    }

    /// <summary>
    /// Entry numbers are 1-based, so entry 1 is investlist[0]. A week's gain is stake /
    /// investPecent and can be negative: a stake of 500 with an investPecent of 10 gains 50, and
    /// with -20 it loses 25.
    /// </summary>
    static int Pecent(int num)
    {
        return DataManager.Instance.investLevelData.investlist[num - 1].investPecent;
    }

    /// <summary>
    /// The child starts inactive, so only the code under test can make it visible.
    /// </summary>
    static GameObject Hidden(GameObject parent, string name)
    {
        GameObject go = GameHost.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each sprite is a separate named object, so Assert.Same can tell which index the window
    /// picked.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] list = new Sprite[count];
        for (int i = 0; i < count; i++) list[i] = new Sprite(name + i);
        return list;
    }

    // The village scene root with the player panel that the windows redraw.
    GameObject Village()
    {
        GameObject village = GameHost.SceneRoot("Village");
        GameObject panel = GameHost.Child(village, "PlayerStats");
        _hud = panel.AddComponent<PlayerInfo>();
        // The eleven texts are handed out in order, from the name to amethyst.
        Text[] t = GameHost.NewTexts(panel, "Stat", 11);
        _hud.name = t[0];
        _hud.hp = t[1];
        _hud.mp = t[2];
        _hud.level = t[3];
        _hud.gold = t[4];
        _hud.point = t[5];
        _hud.hpBottle = t[6];
        _hud.mpBottle = t[7];
        _hud.respawn = t[8];
        _hud.crystal = t[9];
        _hud.amethyst = t[10];
        _hud.hpBar = GameHost.Child(panel, "HpBar").AddComponent<Image>();
        _hud.mpBar = GameHost.Child(panel, "MpBar").AddComponent<Image>();
        return village;
    }

    // The quest window, opened (as ButtonEvent does for John) once the village is awake.
    void OpenQuest()
    {
        GameObject village = Village();
        GameObject window = Hidden(village, "QuestWindow");
        window.AddComponent<AudioSource>();
        _quest = window.AddComponent<QuestInfo>();
        _quest.aClip = new AudioClip("QuestClear");
        _quest.monsterBaseImage = GameHost.Child(window, "Monster").AddComponent<Image>();
        // There are 46 monster pictures; which one a quest shows is checked in
        // EveryQuestShowsItsMonstersOwnPictureAndName.
        _quest.monsterImage = Sprites("Monster", 46);
        _quest.targetText = GameHost.NewTexts(window, "Target", 3);
        _quest.rewardText = GameHost.NewTexts(window, "Reward", 3);
        _quest.completionText = GameHost.NewText(window, "Completion");
        _quest.pView = _hud;
        // The village is awake for a frame before the window is activated. The tests later switch
        // the window off and on to make it redraw from data they changed.
        village.SetActive(true);
        GameHost.Frames(1);
        window.SetActive(true);
    }

    // The invest window, opened (as ButtonEvent does for Patricia) once the village is awake.
    void OpenInvest()
    {
        GameObject village = Village();
        GameObject window = Hidden(village, "InvestWindow");
        window.AddComponent<AudioSource>();
        _invest = window.AddComponent<InvestInfo>();
        // Clip 0 plays when a stake is placed, as the first invest check expects, and clip 1
        // belongs to the payout.
        _invest.aClip = new AudioClip[] { new AudioClip("Invest"), new AudioClip("Payout") };
        Text[] t = GameHost.NewTexts(window, "Invest", 7);
        _invest.currentStateMoney = t[0];
        _invest.dialog = t[1];
        _invest.questText = t[2];
        _invest.periodText = t[3];
        _invest.resultMoneyText = t[4];
        _invest.dumMoneyText = t[5];
        _invest.completionText = t[6];
        // The warning starts hidden; it is expected to appear when the gold is below the stake.
        _invest.warning = Hidden(window, "Warning");
        _invest.buttonOnOff = GameHost.Child(window, "InvestButton").AddComponent<Button>();
        _invest.pView = _hud;
        village.SetActive(true);
        GameHost.Frames(1);
        window.SetActive(true);
    }

    // Melisa's magic box (scene 4), entered and left at once with its End button (no-ads bought).
    void PlayMagicBoxAndLeave()
    {
        // Scene 4 is loaded, and its objects are then built with the tags the magic box scripts
        // look up. After End, the tests expect scene 1 to be active again and investCount to have
        // moved on by one.
        SceneManager.LoadScene(4);
        GameHost.Frames(1);
        GameObject scene = GameHost.SceneRoot("MagicBox");
        GameObject boxes = GameHost.Child(scene, "Boxes");
        boxes.tag = "MasicBoxRoot";
        for (int i = 1; i <= 3; i++) GameHost.Child(boxes, "MasicBox0" + i).AddComponent<MBoxFSM>();
        GameObject wizard = GameHost.Child(scene, "Wizard");
        wizard.tag = "Player";
        wizard.AddComponent<CharacterController>();
        wizard.AddComponent<MasicFSM>();
        GameObject canvas = GameHost.Child(scene, "Canvas");
        MButtonEvent game = canvas.AddComponent<MButtonEvent>();
        game.uiText = GameHost.NewTexts(canvas, "Ui", 4);
        game.languageText = GameHost.NewTexts(canvas, "Language", 7);
        game.warningText = Hidden(canvas, "Warning");
        game.DescriptionWindow = GameHost.Child(canvas, "Description");
        game.resultWindow = GameHost.Child(canvas, "Result");
        game.boxSelectButton01 = GameHost.Child(canvas, "Select1");
        game.boxSelectButton02 = GameHost.Child(canvas, "Select2");
        game.boxSelectButton03 = GameHost.Child(canvas, "Select3");
        game.box01 = GameHost.Child(scene, "Box1");
        game.box02 = GameHost.Child(scene, "Box2");
        game.box03 = GameHost.Child(scene, "Box3");
        game.boxFx = GameHost.Child(scene, "BoxFx");
        scene.SetActive(true);
        GameHost.Frames(1);
        game.MagicBoxEndGame();
        GameHost.Frames(1);
    }

    // A ranking row as the scene's prefab holds it.
    static GameObject RowPrefab()
    {
        // The six children carry the names that Cell and the class check look up: five texts and
        // one image.
        GameObject item = EngineLoop.Prefab("RankItem");
        foreach (string n in new string[] { "Text_Rank", "Text_Name", "Text_Gold", "Text_Mant", "Text_Class", "Class_Image" })
        {
            GameObject part = EngineLoop.Prefab(n);
            part.transform.SetParent(item.transform);
            if (n == "Class_Image") part.AddComponent<Image>();
            else part.AddComponent<Text>();
        }
        return item;
    }

    /// <summary>
    /// Adds a child with a T component and returns its transform, which is what the ButtonEvent
    /// fields hold.
    /// </summary>
    static Transform Npc<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = GameHost.Child(parent, name);
        go.AddComponent<T>();
        return go.transform;
    }

    // The village with the talk buttons (ButtonEvent), the rank board and its window. The NPCs' own
    // scripts play no part here, so they stay asleep with their flags off.
    void BuildRankBoard()
    {
        GameObject village = Village();
        GameObject playerRoot = GameHost.Child(village, "PlayerRoot");
        _player = GameHost.Child(playerRoot, "Player");
        _player.tag = "Player";
        // The player starts away from the board, so moving onto it later counts as an entry into
        // the board's trigger.
        _player.transform.position = new Vector3(20f, 0f, 20f);
        _player.AddComponent<CharacterController>();
        GameObject board = GameHost.Child(village, "RankBoard");
        // A trigger collider, so the player's CharacterController can enter it without being
        // stopped.
        board.AddComponent<BoxCollider>().isTrigger = true;
        _board = board.AddComponent<RankBorad>();
        _board.dialogButton = Hidden(village, "DialogButton");

        GameObject npcs = Hidden(village, "NPCs");
        GameObject canvas = GameHost.Child(village, "Canvas");
        _buttons = canvas.AddComponent<ButtonEvent>();
        _buttons.william = Npc<NPCFSM>(npcs, "William");
        _buttons.elizabeth = Npc<NPCFSM>(npcs, "Elizabeth");
        _buttons.melisa = Npc<NPCFSM>(npcs, "Melisa");
        _buttons.tomas = Npc<NPCFSM>(npcs, "Tomas");
        _buttons.charles = Npc<NPCFSM>(npcs, "Charles");
        _buttons.james = Npc<JamesFMS>(npcs, "James");
        _buttons.john = Npc<NPCFSM>(npcs, "John");
        _buttons.petricia = Npc<NPCFSM>(npcs, "Petricia");
        _buttons.micle = Npc<NPCFSM>(npcs, "Micle");
        _buttons.joseph = Npc<NPCFSM>(npcs, "Joseph");
        _buttons.rankBoard = board.transform;
        _buttons.playerRoot = playerRoot;
        // All three panel fields of ButtonEvent point at the same panel object.
        _buttons.playerInfo = _hud.gameObject;
        _buttons.playeStats = _hud.gameObject;
        _buttons.playerstats = _hud.gameObject;
        _buttons.networkWorkWorning = Hidden(canvas, "NetworkWarning");
        _buttons.secontCamera = Hidden(village, "SecondCamera");
        _buttons.firstCameraRoot = GameHost.Child(village, "FirstCamera");
        _buttons.callButton = GameHost.Child(canvas, "CallButton");
        _buttons.button = GameHost.Child(canvas, "Buttons");
        _buttons.joystick = GameHost.Child(canvas, "Joystick");
        _buttons.dialogWindow = Hidden(canvas, "DialogWindow");
        _buttons.skillShopWindow = Hidden(canvas, "SkillShop");
        _buttons.smithyWindow = Hidden(canvas, "Smithy");
        _buttons.questWindow = Hidden(canvas, "QuestWindow");
        _buttons.investWindow = Hidden(canvas, "InvestWindow");
        _buttons.itemShopWindow = Hidden(canvas, "ItemShop");
        _buttons.npcNameText = GameHost.NewText(canvas, "NpcName");
        _buttons.dialogText = GameHost.NewText(canvas, "Dialog");

        // The ranking window carries both RankingSystem and Ranking, and starts hidden until the
        // board is used.
        GameObject window = Hidden(canvas, "RankingWindow");
        _buttons.rankingWindow = window;
        window.AddComponent<RankingSystem>();
        _rank = window.AddComponent<Ranking>();
        _rank.classImages = Sprites("Class", 11);
        _rank.sBar = GameHost.Child(window, "Scrollbar").AddComponent<Scrollbar>();
        _rank.loadingText = Hidden(window, "Loading");
        _rank.warningText = Hidden(window, "Warning");
        _rank.rankWindow = GameHost.Child(window, "List");
        _rank.scrollContents = GameHost.Child(_rank.rankWindow, "Contents");
        _rank.item = RowPrefab();
        _rank.playerInfo = _hud.gameObject;
        Text[] t = GameHost.NewTexts(window, "Mine", 6);
        _rank.playerRank = t[0];
        _rank.playerName = t[1];
        _rank.playerGold = t[2];
        _rank.playerLevel = t[3];
        _rank.PlayerClass = t[4];
        _rank.playerBonus = t[5];
        _rank.inputText = GameHost.Child(window, "Input").AddComponent<InputField>();
        village.SetActive(true);
        GameHost.Frames(1);
    }

    // The player walks up to the board (its trigger shows the talk button) and taps it.
    void TalkAtTheBoard()
    {
        _player.transform.position = new Vector3(20f, 0f, 20f);
        GameHost.Frames(1);
        _player.transform.position = _board.transform.position;
        GameHost.Frames(1);
        Assert.True(_board.isRank);
        Assert.True(_board.dialogButton.activeSelf);
        _buttons.DialogButtonEvent();
    }

    int RowCount
    {
        // Each ranking row is a child of scrollContents.
        get { return _rank.scrollContents.transform.childCount; }
    }

    string Cell(int row, string part)
    {
        return _rank.scrollContents.transform.GetChild(row).Find(part).GetComponent<Text>().text;
    }

    int RowOf(string name)
    {
        // Returns the row index, or -1 if no row holds that name.
        for (int i = 0; i < RowCount; i++) if (Cell(i, "Text_Name") == name) return i;
        return -1;
    }

    // Rank bands: the last rank of each band; past the last one there is no bonus.
    static readonly int[] BandEnds = { 1, 3, 6, 11, 22, 38, 59, 85, 116, 167 };
    /// <summary>
    /// The bonus in gold for each band, so rank 1 gets 25. Band 10, past rank 167, has no entry
    /// here and gets no bonus.
    /// </summary>
    static readonly int[] Bonus = { 25, 20, 16, 13, 11, 9, 7, 5, 3, 2 };

    /// <summary>
    /// Counts the band ends that the rank lies past. For example, rank 1 gives 0, rank 4 gives 2
    /// (past 1 and 3, not past 6), and rank 168 gives 10.
    /// </summary>
    static int Band(int rank)
    {
        int band = 0;
        while (band < BandEnds.Length && rank > BandEnds[band]) band++;
        return band;
    }

    static string NoSpaces(string s)
    {
        // Class texts are compared without spaces, so the spacing between the class name and its
        // bonus does not matter.
        return s.Replace(" ", "");
    }

    /// <summary>
    /// Posts a name, a gold value and a comment to the ranking server, and fails the test unless
    /// the reply is "insert ok".
    /// </summary>
    static void Record(string name, int gold, string comment)
    {
        WWWForm form = new WWWForm();
        form.AddField("name", name);
        form.AddField("value", gold);
        form.AddField("coment", comment);
        Assert.Equal("insert ok", new WWW("http://rankserver.example/insirir.php", form).text);
    }

    // A second game server stand-in of this test's own, so the ranks on it are known.
    static Process OwnServer()
    {
        // The argument 0 is passed to the server program. Its first line of output is expected to
        // end with a colon and the port. The text after the last colon becomes the port of an
        // http_proxy on loopback, so the game's WWW requests go to this server.
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\" 0");
        info.RedirectStandardOutput = true;
        info.UseShellExecute = false;
        Process server = Process.Start(info);
        string line = server.StandardOutput.ReadLine();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + line.Substring(line.LastIndexOf(':') + 1).Trim());
        // A background thread keeps reading the server's output so it never blocks on a full pipe,
        // and it ends by itself once the output closes.
        Thread reader = new Thread(delegate () { while (server.StandardOutput.ReadLine() != null) { } });
        reader.IsBackground = true;
        reader.Start();
        return server;
    }

    // A server of this test's own: insirir.php fails (500), Ranking.php answers one player.
    static TcpListener HalfServer()
    {
        // Port 0 lets the system pick a free loopback port; the one chosen is read back below.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Thread thread = new Thread(delegate ()
        {
            while (true)
            {
                TcpClient client;
                // Stop makes AcceptTcpClient throw a SocketException, which ends the thread.
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                using (client)
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    string first = reader.ReadLine();
                    int length = 0;
                    // Headers are read up to the blank line. "Content-Length:" is 15 characters,
                    // so the number starts right after it.
                    for (string line = reader.ReadLine(); line != ""; line = reader.ReadLine())
                        if (line.StartsWith("Content-Length:")) length = int.Parse(line.Substring(15).Trim());
                    // The body is read before the reply is written, so the whole request has been
                    // taken in.
                    reader.Read(new char[length], 0, length);
                    bool list = first.Contains("Ranking.php");
                    // Only a request line naming Ranking.php gets 200 with the 5-character body
                    // "A,1,x". Since a row takes three values, that is one player. Every other
                    // request, such as the record, gets a 500 with an empty body.
                    string reply = "HTTP/1.1 " + (list ? "200 OK" : "500 Internal Server Error") + "\r\nContent-Length: " + (list ? 5 : 0)
                        + "\r\nConnection: close\r\n\r\n" + (list ? "A,1,x" : "");
                    byte[] bytes = Encoding.ASCII.GetBytes(reply);
                    client.GetStream().Write(bytes, 0, bytes.Length);
                }
            }
        });
        thread.IsBackground = true;
        thread.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        return listener;
    }

    // ---- hunting quest ----

    [Fact]
    public void QuestWindowShowsTheHuntAndPaysOnlyAtTheTarget()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        // Language 2 shows the Japanese monster names.
        _data.selectLanguage = 2;
        _data.questLevel = 1;
        // The hunt stands one kill short of the first quest's target.
        _data.questCount = Quests[0].questMonstercount - 1;
        int gold = _data.gold, crystal = _data.crystal, amethyst = _data.amethyst;
        OpenQuest();

        QuestLevelData.QuestAttribute first = Quests[0], next = Quests[1];
        Assert.Equal(first.japanName, _quest.targetText[0].text);
        Assert.Equal(_data.questCount.ToString(), _quest.targetText[1].text);
        Assert.Equal(first.questMonstercount.ToString(), _quest.targetText[2].text);
        Assert.Equal(first.questgold + "G", _quest.rewardText[0].text);
        Assert.Equal(first.questCrystal.ToString(), _quest.rewardText[1].text);
        Assert.Equal(first.questAmethyst.ToString(), _quest.rewardText[2].text);
        Assert.Same(_quest.monsterImage[0], _quest.monsterBaseImage.sprite);
        // Row 137 is the completion text while the target is not yet reached. Row 139 replaces it
        // once the count is met.
        Assert.Equal(Row(137), _quest.completionText.text);

        // One kill short: nothing is paid.
        _quest.CompletionCheck();
        Assert.Equal(gold, _data.gold);
        Assert.Equal(1, _data.questLevel);
        Assert.Null(_quest.GetComponent<AudioSource>().played);

        // Reaching the count pays gold, crystal and amethyst, resets the count, moves on to the
        // next quest, redraws both the window and the panel, and plays the clear clip once.
        _data.questCount++;
        _quest.CompletionCheck();
        Assert.Equal(gold + first.questgold, _data.gold);
        Assert.Equal(crystal + first.questCrystal, _data.crystal);
        Assert.Equal(amethyst + first.questAmethyst, _data.amethyst);
        Assert.Equal(0, _data.questCount);
        Assert.Equal(2, _data.questLevel);
        Assert.Equal(next.japanName, _quest.targetText[0].text);
        Assert.Equal("0", _quest.targetText[1].text);
        Assert.Equal(next.questgold + "G", _quest.rewardText[0].text);
        Assert.Same(_quest.monsterImage[1], _quest.monsterBaseImage.sprite);
        Assert.Equal(_data.gold.ToString(), _hud.gold.text);
        Assert.Equal(_data.crystal.ToString(), _hud.crystal.text);
        Assert.Equal(new AudioClip[] { _quest.aClip }, _quest.GetComponent<AudioSource>().played);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void QuestLevelZeroOpensTheFirstAndTheLastQuestWrapsDroppingExtraKills()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.selectLanguage = 1;
        // Level 0 must be raised to 1 on opening, so the first quest shows.
        _data.questLevel = 0;
        OpenQuest();
        Assert.Equal(1, _data.questLevel);
        Assert.Equal(Quests[0].englishName, _quest.targetText[0].text);

        QuestLevelData.QuestAttribute last = Quests[65];
        _quest.gameObject.SetActive(false);
        // Level 66 is the last quest, and the count is two past its target. The window is switched
        // off and on so it redraws, showing row 139.
        _data.questLevel = 66;
        _data.questCount = last.questMonstercount + 2;
        _quest.gameObject.SetActive(true);
        Assert.Equal(Row(139), _quest.completionText.text);

        int gold = _data.gold;
        // Completing the last quest pays once and wraps to level 1 with the count at 0, so the two
        // extra kills do not carry over.
        _quest.CompletionCheck();
        Assert.Equal(gold + last.questgold, _data.gold);
        Assert.Equal(1, _data.questLevel);
        Assert.Equal(0, _data.questCount);
        // Paid once: the next quest's count starts again from 0.
        _quest.CompletionCheck();
        Assert.Equal(gold + last.questgold, _data.gold);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EveryQuestShowsItsMonstersOwnPictureAndName()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        OpenQuest();
        // The two dictionaries check the link in both directions: one monster id always gets the
        // same picture, and one picture never stands for two ids.
        Dictionary<string, Sprite> byId = new Dictionary<string, Sprite>();
        Dictionary<Sprite, string> byPicture = new Dictionary<Sprite, string>();
        for (int level = 1; level <= 66; level++)
        {
            QuestLevelData.QuestAttribute q = Quests[level - 1];
            _data.questLevel = level;
            // The language cycles 1, 2, 0 across the levels. The names array is in the same order:
            // Korean (questMonsterName) for 0, English for 1 and Japanese for 2.
            _data.selectLanguage = level % 3;
            // The sprite is cleared first, so a picture left over from the previous level cannot
            // pass the check.
            _quest.monsterBaseImage.sprite = null;
            _quest.QuestUiView();
            Sprite shown = _quest.monsterBaseImage.sprite;
            Assert.NotNull(shown);
            if (!byId.ContainsKey(q.questMonsterId)) byId[q.questMonsterId] = shown;
            if (!byPicture.ContainsKey(shown)) byPicture[shown] = q.questMonsterId;
            Assert.Same(byId[q.questMonsterId], shown);
            Assert.Equal(q.questMonsterId, byPicture[shown]);
            string[] names = { q.questMonsterName, q.englishName, q.japanName };
            Assert.Equal(names[level % 3], _quest.targetText[0].text);
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- investing ----

    [Fact]
    public void InvestingTakesTheStakeRunsFourWeeksOfMiniGamesAndPaysTheResult()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.playerLevel = 4;
        _data.gold = 2000;
        // buyAds is set to 1 for the magic box visits below, which are left at once with End.
        _data.buyAds = 1;
        // A fixed seed makes the drawn entries the same on every run. The checks themselves
        // recompute the results from the stored entries.
        UnityEngine.Random.InitState(6);
        OpenInvest();
        // The stake is 300 plus 50 per player level, so 500 at level 4.
        int stake = 300 + 50 * 4;
        Assert.Equal(stake.ToString(), _invest.dumMoneyText.text);
        Assert.Equal(Row(136), _invest.completionText.text);
        Assert.Equal(Row(133), _invest.questText.text);

        // The first press takes the stake, sets investCount to 1 and draws four entries from 1 to
        // 20. It also stores running totals: week i holds the stake plus the gains of weeks 1 to
        // i, so gains of 50 and -25 on 500 give 550, then 525.
        _invest.CompletionCheck();
        Assert.Equal(2000 - stake, _data.gold);
        Assert.Equal(1, _data.investCount);
        int[] nums = { _data.p01Num, _data.p02Num, _data.p03Num, _data.p04Num };
        int[] results = { _data.presult01, _data.presult02, _data.presult03, _data.presult04 };
        int result = stake;
        for (int i = 0; i < 4; i++)
        {
            Assert.InRange(nums[i], 1, 20);
            result += stake / Pecent(nums[i]);
            Assert.Equal(result, results[i]);
        }
        Assert.Equal(new AudioClip[] { _invest.aClip[0] }, _invest.GetComponent<AudioSource>().played);

        // Each week from 2 to 4 is reached by one magic box visit, after which the window is
        // opened again and shows that week's entry, gain and running total.
        for (int week = 2; week <= 4; week++)
        {
            PlayMagicBoxAndLeave();
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(week, _data.investCount);
            OpenInvest();
            int gain = stake / Pecent(nums[week - 1]);
            Assert.Equal(week + Row(138), _invest.periodText.text);
            // Entry n shows row 142 + n as its description.
            Assert.Equal(Row(143 + nums[week - 1] - 1), _invest.questText.text);
            Assert.Equal(gain + (gain >= 0 ? " ↑" : " ↓"), _invest.currentStateMoney.text);
            Assert.Equal(results[week - 1].ToString(), _invest.resultMoneyText.text);
        }
        Assert.Equal(Row(139), _invest.completionText.text);

        // Pressing after week 4 pays the week-4 total onto the gold left after the stake, sets
        // investCount to 5 and disables the button.
        _invest.CompletionCheck();
        Assert.Equal(2000 - stake + results[3], _data.gold);
        Assert.Equal(5, _data.investCount);
        Assert.Equal(Row(140), _invest.completionText.text);
        Assert.Equal(Row(141), _invest.questText.text);
        Assert.False(_invest.buttonOnOff.enabled);
        Assert.Equal(_data.gold.ToString(), _hud.gold.text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void InvestRefusesShortGoldWaitsMidwayShowsLossesAndNeverLeavesGoldBelowZero()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.playerLevel = 4;
        // 499 gold is one short of the stake of 500 at level 4, so the press shows the warning and
        // takes nothing.
        _data.gold = 499;
        OpenInvest();
        _invest.CompletionCheck();
        Assert.True(_invest.warning.activeSelf);
        Assert.Equal(499, _data.gold);
        Assert.Equal(5, _data.investCount);

        // Week 2 of a stake of 500 on a falling entry: shown red, and pressing pays nothing yet.
        _invest.gameObject.SetActive(false);
        _data.investCount = 2;
        _data.p01Num = 2;
        _data.p02Num = 3;
        _data.p03Num = 1;
        _data.p04Num = 1;
        _data.presult01 = 500 + 500 / Pecent(2);
        _data.presult02 = _data.presult01 + 500 / Pecent(3);
        _invest.gameObject.SetActive(true);
        // In week 2, entry 3's gain is shown with a down arrow in red. The number itself carries
        // the minus sign.
        Assert.Equal(500 / Pecent(3) + " ↓", _invest.currentStateMoney.text);
        Assert.Equal(Color.red, _invest.currentStateMoney.color);
        // A press in the middle of the four weeks pays nothing, keeps the week and plays no sound.
        _invest.CompletionCheck();
        Assert.Equal(499, _data.gold);
        Assert.Equal(2, _data.investCount);
        Assert.Null(_invest.GetComponent<AudioSource>().played);

        _invest.gameObject.SetActive(false);
        _data.investCount = 4;
        // A total of 400 on -1000 gold would leave -600, so the gold is expected to stop at 0.
        _data.presult04 = 400;
        _data.gold = -1000;
        _invest.gameObject.SetActive(true);
        _invest.CompletionCheck();
        Assert.Equal(0, _data.gold);
        Assert.Equal(5, _data.investCount);
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- ranking board ----

    [Fact]
    public void TheRankBoardListsPlayersByGoldAndStoresTheComment()
    {
        GameHost.NewEngine();
        GameHost.ServerUp();
        _data = GameHost.NewGame();
        _data.selectLanguage = 1;
        // The random suffix keeps this test's three players apart from names other runs have left
        // on the same server.
        string id = Guid.NewGuid().ToString("N").Substring(0, 8);
        _data.playerName = "Me" + id;
        _data.gold = 1700000200;
        _data.playerMant = "hello";
        // The rival is recorded 100 gold above the player and the rookie 100 below, so the
        // player's row must fall between theirs.
        Record("Rival" + id, 1700000300, "first");
        Record("Rookie" + id, 1700000100, "third");
        BuildRankBoard();
        TalkAtTheBoard();

        Assert.True(_rank.gameObject.activeSelf);
        Assert.False(_rank.loadingText.activeSelf);
        Assert.True(_rank.playerInfo.activeSelf);
        Assert.False(_rank.warningText.activeSelf);
        // The list holds three values per player, so one row is expected per three entries.
        Assert.Equal(_rank.ranker.Length / 3, RowCount);
        int rival = RowOf("Rival" + id), me = RowOf("Me" + id), rookie = RowOf("Rookie" + id);
        Assert.True(rival >= 0 && rival < me && me < rookie);
        Assert.Equal("1700000200", Cell(me, "Text_Gold"));
        Assert.Equal("hello", Cell(me, "Text_Mant"));
        Assert.Equal("first", Cell(rival, "Text_Mant"));
        // The rank shown is the row index plus one.
        Assert.Equal((rookie + 1).ToString(), Cell(rookie, "Text_Rank"));
        Assert.Equal(NoSpaces(Row(177) + "+25"), NoSpaces(Cell(0, "Text_Class")));
        int band = Band(me + 1);
        Assert.Equal((me + 1).ToString(), _rank.playerRank.text);
        Assert.Equal(Row(177 + band), _rank.PlayerClass.text);
        // playerClass is stored as the band plus one.
        Assert.Equal(band + 1, _data.playerClass);
        Assert.Equal("Me" + id, _rank.playerName.text);
        // About a second after opening, the list's scrollbar is expected to stand at 1.
        GameHost.Seconds(1.1f);
        Assert.Equal(1f, _rank.sBar.value);

        // A new comment is stored and sent; the list shows it once rebuilt.
        _rank.inputText.text = "new words";
        // A comment is stored on the player, sent, and shown in the player's row after the list is
        // rebuilt, with the row count unchanged.
        _rank.InputMentButton();
        GameHost.Frames(1);
        Assert.Equal("new words", _data.playerMant);
        Assert.Equal("new words", Cell(RowOf("Me" + id), "Text_Mant"));
        Assert.Equal(_rank.ranker.Length / 3, RowCount);
        // An empty one is ignored.
        _rank.inputText.text = "";
        _rank.InputMentButton();
        Assert.Equal("new words", _data.playerMant);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheWarningShowsWhenEitherRequestFails()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.playerName = "Warned" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // With the server down, both requests fail. The finally block brings the server back even
        // when an assertion fails.
        GameHost.ServerDown();
        try
        {
            BuildRankBoard();
            TalkAtTheBoard();
            Assert.True(_rank.warningText.activeSelf);
            Assert.False(_rank.loadingText.activeSelf);
            Assert.Equal(0, RowCount);

            // Leaving the board hides the warning again, so the next visit starts without it.
            _buttons.ExitButtonEvent();
            Assert.False(_rank.warningText.activeSelf);
            // A server that refuses the record but sends the list.
            TcpListener half = HalfServer();
            TalkAtTheBoard();
            // The listener is stopped as soon as the visit is over, which also ends its accept
            // thread.
            half.Stop();
            Assert.True(_rank.gameObject.activeSelf);
            Assert.True(_rank.warningText.activeSelf);
            Assert.Equal(0, RowCount);
            Assert.Empty(EngineLoop.exceptions);
        }
        finally
        {
            GameHost.ServerUp();
        }
    }

    [Fact]
    public void RanksGetTheirBandAndBonusAndTheListStopsAt200Rows()
    {
        GameHost.NewEngine();
        // A server run only for this test, so the other players on it are known exactly.
        Process server = OwnServer();
        // 205 other players, 10 gold apart.
        for (int i = 1; i <= 205; i++)
            Record("P" + i, 1000000 - 10 * i, "c" + i);
        try
        {
            _data = GameHost.NewGame();
            _data.selectLanguage = 1;
            _data.playerName = "Me";
            BuildRankBoard();
            // These ranks are the first and last of each band, together with the first rank past
            // the last band.
            int[] ranks = { 1, 2, 3, 4, 6, 7, 11, 12, 22, 23, 38, 39, 59, 60, 85, 86, 116, 117, 167, 168 };
            foreach (int rank in ranks)
            {
                // Between the players ranked rank - 1 and rank.
                _data.gold = 1000000 - 10 * rank + 5;
                // The first visit opens the board, and after that the rank is refreshed in place.
                if (rank == 1) TalkAtTheBoard();
                else _rank.ReRankProcessButton();
                GameHost.Frames(1);
                int band = Band(rank);
                Assert.Equal(rank.ToString(), _rank.playerRank.text);
                Assert.Equal(Row(177 + band), _rank.PlayerClass.text);
                // The bonus text is row 188 with the band's gold, or row 189 once past the last
                // band.
                Assert.Equal(band < 10 ? Row(188) + " +" + Bonus[band] + "G" : Row(189), _rank.playerBonus.text);
                Assert.Equal(band + 1, _data.playerClass);
            }

            // The loop ends with the player at rank 168. Of the 206 players, 200 rows are shown.
            Assert.Equal(200, RowCount);
            for (int row = 0; row < 200; row++)
            {
                int band = Band(row + 1);
                Assert.Equal((row + 1).ToString(), Cell(row, "Text_Rank"));
                // Rows before the player's hold P1 to P167. After row 167, each row holds the
                // player one number lower than the row index plus one, because the player takes
                // rank 168.
                Assert.Equal(row == 167 ? "Me" : "P" + (row < 167 ? row + 1 : row), Cell(row, "Text_Name"));
                Assert.Equal(NoSpaces(Row(177 + band) + (band < 10 ? "+" + Bonus[band] : "")), NoSpaces(Cell(row, "Text_Class")));
                Assert.Same(_rank.classImages[band], _rank.scrollContents.transform.GetChild(row).Find("Class_Image").GetComponent<Image>().sprite);
            }
            Assert.Empty(EngineLoop.exceptions);
        }
        finally
        {
            // The test's own server is killed and the shared server is restored, even when an
            // assertion fails.
            server.Kill();
            GameHost.ServerUp();
        }
    }
}
