// Fight arena bet mini-game (issue 11): FightPlaceEvent, FightPlaceAI, FightPlaceMAI, FightPlaceHud, FightBoom.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The tests share _data, _ev and _swings through OpenArena, so each test calls GameHost.NewEngine
/// before opening a fresh arena.
/// </summary>
public class FightArenaTests
{
    PlayerData _data;
    FightPlaceEvent _ev;
    /// <summary>
    /// Holds one Swing per fighter, player first, created once the scene root is active.
    /// </summary>
    List<Swing> _swings;

    /// The host's part of an attack clip: its AreaAttack event fires half-way through the swing, if the clip
    /// still plays then.
    class Swing
    {
        GameObject _fighter;
        Animation _anim;
        /// <summary>
        /// Index into Animation.played of the next entry not yet inspected, so each played clip is
        /// looked at only once.
        /// </summary>
        int _seen;
        string _clip;
        /// <summary>
        /// Time at which the pending AreaAttack is due, or -1 when none is pending.
        /// </summary>
        float _at = -1f;

        public Swing(GameObject fighter)
        {
            _fighter = fighter;
            _anim = fighter.GetComponent<Animation>();
        }

        public void Frame()
        {
            // Each newly played clip whose name starts with Attack schedules the event half a
            // second later, replacing any pending one. For example, a clip seen at 2.0 s makes
            // AreaAttack due at 2.5 s.
            for (; _seen < _anim.played.Count; _seen++)
            {
                if (_anim.played[_seen].StartsWith("Attack"))
                {
                    _clip = _anim.played[_seen];
                    _at = Time.time + 0.5f;
                }
            }
            if (_at >= 0f && Time.time >= _at)
            {
                _at = -1f;
                // The event is sent only if the same clip still plays, so a swing cut short does
                // no damage.
                if (_anim.IsPlaying(_clip)) _fighter.SendMessage("AreaAttack");
            }
        }
    }

    static GameObject PrefabChild(GameObject prefab, string name)
    {
        // The object from EngineLoop.Prefab is parented under the given prefab, so it becomes part
        // of that prefab's hierarchy.
        GameObject go = EngineLoop.Prefab(name);
        go.transform.SetParent(prefab.transform);
        return go;
    }

    static GameObject Hidden(GameObject parent, string name)
    {
        GameObject go = GameHost.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds a fighter with the components both AI types use. The tag decides whether it gets
    /// FightPlaceAI or FightPlaceMAI.
    /// </summary>
    GameObject Fighter(GameObject root, string name, string tag, GameObject hudRoot)
    {
        GameObject go = GameHost.Child(root, name);
        go.tag = tag;
        go.AddComponent<CharacterController>();
        go.AddComponent<Animation>();
        go.AddComponent<AudioSource>();
        // EnemyCanvas is where the mine test later looks for the damage number text.
        GameHost.Child(go, "EnemyCanvas");
        GameObject cbt = EngineLoop.Prefab("CBT");
        cbt.AddComponent<RectTransform>();
        GameObject label = PrefabChild(cbt, "Label");
        label.AddComponent<Animator>();
        label.AddComponent<Text>();
        GameObject hud = EngineLoop.Prefab("Hud");
        hud.AddComponent<HUDText>();
        FightPlaceHud fhud = go.AddComponent<FightPlaceHud>();
        fhud.hudRoot = hudRoot.transform;
        fhud.enemyHud = hud.transform;
        // The clips are in the order swing, area, die. The lose test finds the player's die clip,
        // index 2, played.
        AudioClip[] clips = { new AudioClip(name + "Swing"), new AudioClip(name + "Area"), new AudioClip(name + "Die") };
        if (tag == "Player")
        {
            FightPlaceAI ai = go.AddComponent<FightPlaceAI>();
            ai.aClip = clips;
            ai.cbtPrefab = cbt;
            ai.hitFx = Hidden(go, "HitFx");
        }
        else
        {
            FightPlaceMAI ai = go.AddComponent<FightPlaceMAI>();
            // Monsters get no area clip, so their die clip sits at index 1.
            ai.aClip = new AudioClip[] { clips[0], clips[2] };
            ai.cbtPrefab = cbt;
            ai.hitFx = Hidden(go, "HitFx");
        }
        return go;
    }

    static GameObject Mine(GameObject field, Vector3 at)
    {
        // Mines are parented under the mine field prefab. Mines() later looks for them under its
        // clone, Mines(Clone).
        GameObject go = PrefabChild(field, "Mine");
        go.transform.localPosition = at;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<AudioSource>();
        FightBoom boom = go.AddComponent<FightBoom>();
        boom.aClip = new AudioClip[] { new AudioClip("boom") };
        boom.boomMesh = PrefabChild(go, "Mesh");
        boom.boomFx = PrefabChild(go, "Fx");
        // The blast effect starts hidden. A spent mine is expected to show it, hide its mesh and
        // disable its collider.
        boom.boomFx.SetActive(false);
        return go;
    }

    /// The arena: the player at z -3 facing the monsters' spot at z 3, five monsters, the windows, and a mine
    /// field prefab holding a mine at each of `mines`.
    void OpenArena(int level, int amethyst, int crystal, params Vector3[] mines)
    {
        // Level, amethyst and crystal set the stake the arena asks for and what the player can
        // pay.
        _data = GameHost.NewGame();
        _data.playerLevel = level;
        _data.amethyst = amethyst;
        _data.crystal = crystal;
        GameObject root = GameHost.SceneRoot("FightPlace");
        GameObject evGo = GameHost.Child(root, "SceneManager");
        evGo.tag = "SceneManager";
        evGo.AddComponent<AudioSource>();
        _ev = evGo.AddComponent<FightPlaceEvent>();
        _ev.aManager = GameHost.Child(root, "AdManager").AddComponent<AdManager>();
        _ev.aClip = new AudioClip[] { new AudioClip("spawn") };
        GameObject ui = GameHost.Child(root, "Canvas");
        _ev.currentItem = GameHost.NewTexts(ui, "Current", 2);
        _ev.roundText = GameHost.NewText(ui, "Round");
        _ev.currentLevelText = GameHost.NewText(ui, "Level");
        _ev.limitAmethystText = GameHost.NewText(ui, "LimitAmethyst");
        _ev.limitCrystalText = GameHost.NewText(ui, "LimitCrystal");
        _ev.totalAmethystText = GameHost.NewText(ui, "TotalAmethyst");
        _ev.totalCrystalText = GameHost.NewText(ui, "TotalCrystal");
        _ev.languageText = GameHost.NewTexts(ui, "Lang", 21);
        _ev.warningText = Hidden(ui, "Warning");
        _ev.pGage = GameHost.Child(ui, "PlayerGage").AddComponent<Image>();
        _ev.mGage = GameHost.Child(ui, "MonsterGage").AddComponent<Image>();
        _ev.descriptionWindow = Hidden(ui, "Description");
        _ev.winWindow = Hidden(ui, "Win");
        _ev.continueButton = GameHost.Child(_ev.winWindow, "Continue");
        _ev.loseWindow = Hidden(ui, "Lose");
        _ev.playerPos = GameHost.Child(root, "PlayerPos").transform;
        _ev.playerPos.position = new Vector3(0f, 0f, -3f);
        _ev.monsterPos = GameHost.Child(root, "MonsterPos").transform;
        _ev.monsterPos.position = new Vector3(0f, 0f, 3f);
        // The monsters' spot is turned 180 degrees to face the player at z -3.
        _ev.monsterPos.rotation = Quaternion.Euler(0f, 180f, 0f);
        _ev.dumPos = _ev.monsterPos;
        _ev.spawnFx = Hidden(root, "SpawnFx");
        GameObject hudRoot = GameHost.Child(ui, "HudRoot");
        _ev.player = Fighter(root, "Player", "Player", hudRoot);
        _ev.monsters = new GameObject[5];
        for (int i = 0; i < 5; i++) _ev.monsters[i] = Fighter(root, "Monster" + i, "Monster", hudRoot);
        _ev.boomsRoot = EngineLoop.Prefab("Mines");
        foreach (Vector3 at in mines) Mine(_ev.boomsRoot, at);
        _swings = new List<Swing>();
        // The scene root is activated before the Swings are created. The following 0.3 s is what
        // lets the first test see a monster and the description window straight away.
        root.SetActive(true);
        _swings.Add(new Swing(_ev.player));
        foreach (GameObject m in _ev.monsters) _swings.Add(new Swing(m));
        GameHost.Seconds(0.3f);
    }

    GameObject Monster()
    {
        // Returns the first active monster, or null when none is shown.
        foreach (GameObject m in _ev.monsters) if (m.activeSelf) return m;
        return null;
    }

    /// Frames, with the attack clips' events, until the win or the lose window opens; then a second more,
    /// as a player reads the window, or the time given.
    void Fight(float read = 1f)
    {
        // At most 10000 frames, so a fight that never ends stops here and the window assertion
        // that follows fails with its message.
        for (int i = 0; i < 10000 && !_ev.winWindow.activeSelf && !_ev.loseWindow.activeSelf; i++)
        {
            GameHost.Frames(1);
            foreach (Swing s in _swings) s.Frame();
        }
        // A read time of 0 lets a test press a button the moment the window opens.
        GameHost.Seconds(read);
    }

    static FightBoom[] Mines()
    {
        GameObject field = GameObject.Find("Mines(Clone)");
        // Once the field is gone the result is empty, which the mine test checks after 2 s.
        return field == null ? new FightBoom[0] : field.GetComponentsInChildren<FightBoom>();
    }

    static string Row(int n)
    {
        return DataManager.MultiLanguage(n);
    }

    [Fact]
    public void WonFightsPayTheStakeTimesTheWins()
    {
        GameHost.NewEngine();
        // Seed 3 fixes the random draws so that all three fights are won. The next test's seed 13
        // gives a win, then a loss.
        Random.InitState(3);
        OpenArena(25, 10, 10);
        GameObject first = Monster();
        Assert.NotNull(first);
        Assert.True(_ev.descriptionWindow.activeSelf);
        Assert.Contains(_ev.aClip[0], _ev.GetComponent<AudioSource>().played);
        // At level 25 the stake is 2 amethyst and 2 crystal, the same as the level 20 row of the
        // stake test.
        Assert.Equal("2", _ev.limitAmethystText.text);
        Assert.Equal("2", _ev.limitCrystalText.text);
        Assert.Equal("1" + Row(232), _ev.roundText.text);

        // Start takes the stake at once: 10 - 2 leaves 8, which currentItem[0] shows.
        _ev.StartButton();
        Assert.Equal(10 - 2, _data.amethyst);
        Assert.Equal(10 - 2, _data.crystal);
        Assert.Equal("8", _ev.currentItem[0].text);
        Assert.False(_ev.descriptionWindow.activeSelf);

        Fight();
        Assert.True(_ev.winWindow.activeSelf, "the first fight was lost");
        Assert.True(_ev.playerHp < _ev.maxHp);
        Assert.Contains("Hit", _ev.player.GetComponent<Animation>().played);
        Assert.Contains("Die", first.GetComponent<Animation>().played);
        Assert.True(first.GetComponent<FightPlaceMAI>().hitFx.activeSelf);
        // After one win the total shows 4, twice the stake of 2.
        Assert.Equal("4", _ev.totalAmethystText.text);
        Assert.Equal("4", _ev.totalCrystalText.text);
        Assert.Equal("2" + Row(232), _ev.roundText.text);

        _ev.ContinueButton();
        Assert.False(_ev.winWindow.activeSelf);
        GameHost.Seconds(0.3f);
        Assert.Equal(_ev.maxHp, _ev.playerHp);
        Assert.Equal(_ev.maxHp, _ev.monsterHp);
        Assert.NotNull(Monster());
        Assert.False(_ev.isFight);
        Fight();
        Assert.True(_ev.winWindow.activeSelf, "the second fight was lost");
        // Two wins show 6 and three show 10, so the stake of 2 is multiplied by 2, 3 and 5.
        Assert.Equal("6", _ev.totalAmethystText.text);
        Assert.True(_ev.continueButton.activeSelf);

        _ev.ContinueButton();
        GameHost.Seconds(0.3f);
        Fight();
        Assert.True(_ev.winWindow.activeSelf, "the third fight was lost");
        Assert.Equal("10", _ev.totalCrystalText.text);
        // The continue button is hidden after the third win, so that round is the last.
        Assert.False(_ev.continueButton.activeSelf);

        // Payment adds the total of 10 to the 8 left, giving 18 of each. The arena then returns to
        // round 1 with a zero total.
        _ev.PaymentButton();
        Assert.Equal(10 - 2 + 5 * 2, _data.amethyst);
        Assert.Equal(10 - 2 + 5 * 2, _data.crystal);
        Assert.False(_ev.winWindow.activeSelf);
        GameHost.Seconds(0.3f);
        Assert.True(_ev.descriptionWindow.activeSelf);
        Assert.Equal("0", _ev.totalAmethystText.text);
        Assert.Equal("1" + Row(232), _ev.roundText.text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ALostFightKeepsNothingAndReStartNeedsANewStake()
    {
        GameHost.NewEngine();
        Random.InitState(13);
        OpenArena(25, 10, 10);
        _ev.StartButton();
        Fight(0f);
        Assert.True(_ev.winWindow.activeSelf, "the first fight was lost");
        // Continue, then Restart, pressed as soon as the window opens: nothing of the last fight
        // reopens it.
        _ev.ContinueButton();
        GameHost.Seconds(0.3f);
        Assert.False(_ev.winWindow.activeSelf || _ev.isWin);
        Fight(0f);

        Assert.True(_ev.loseWindow.activeSelf, "the second fight was won");
        Assert.False(_ev.winWindow.activeSelf);
        Assert.True(_ev.playerHp <= 0);
        Assert.Contains("Die", _ev.player.GetComponent<Animation>().played);
        // The player's die clip was played on its AudioSource.
        Assert.Contains(_ev.player.GetComponent<FightPlaceAI>().aClip[2], _ev.player.GetComponent<AudioSource>().played);

        _ev.ReStartButton();
        Assert.False(_ev.loseWindow.activeSelf);
        GameHost.Seconds(0.6f);
        Assert.False(_ev.loseWindow.activeSelf || _ev.isLose);
        Assert.True(_ev.descriptionWindow.activeSelf);
        Assert.Equal(_ev.maxHp, _ev.playerHp);
        Assert.Equal(_ev.playerPos.position, _ev.player.transform.position);
        Assert.Equal("0", _ev.totalAmethystText.text);
        Assert.Equal("1" + Row(232), _ev.roundText.text);
        // The lost stake is not returned: 8 remains.
        Assert.Equal(10 - 2, _data.amethyst);

        _ev.StartButton();
        // A new start takes another 2 of each, leaving 6, and isFight is still false right after
        // it.
        Assert.Equal(10 - 2 - 2, _data.amethyst);
        Assert.Equal(10 - 2 - 2, _data.crystal);
        Assert.False(_ev.isFight);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheStakeFollowsTheLevelAndStartTakesItOnlyFromAPlayerWhoHasIt()
    {
        // Each row is a level with its amethyst and crystal stakes. Each player holds exactly the
        // stake, so Start leaves 0 of both and shows no warning.
        int[,] stakes = { { 9, 1, 1 }, { 10, 1, 2 }, { 20, 2, 2 }, { 30, 3, 2 }, { 40, 3, 3 } };
        for (int i = 0; i < stakes.GetLength(0); i++)
        {
            GameHost.NewEngine();
            OpenArena(stakes[i, 0], stakes[i, 1], stakes[i, 2]);
            Assert.Equal(stakes[i, 1].ToString(), _ev.limitAmethystText.text);
            Assert.Equal(stakes[i, 2].ToString(), _ev.limitCrystalText.text);
            _ev.StartButton();
            Assert.Equal(0, _data.amethyst);
            Assert.Equal(0, _data.crystal);
            Assert.False(_ev.isFight);
            Assert.False(_ev.warningText.activeSelf);
        }

        GameHost.NewEngine();
        // At level 40 the crystal stake is 3 but the player holds 2. Start shows the warning,
        // takes nothing and leaves the description window open.
        OpenArena(40, 3, 2);
        _ev.StartButton();
        Assert.True(_ev.warningText.activeSelf);
        Assert.Equal(3, _data.amethyst);
        Assert.Equal(2, _data.crystal);
        // isFight is set even so, yet a second later the player has not moved.
        Assert.True(_ev.isFight);
        Assert.True(_ev.descriptionWindow.activeSelf);
        Vector3 at = _ev.player.transform.position;
        GameHost.Seconds(1f);
        Assert.Equal(at, _ev.player.transform.position);
    }

    [Fact]
    public void AMineHurtsTheFighterThatStepsOnItOnce()
    {
        GameHost.NewEngine();
        // The mines at z -1.6 and 1.6 lie between the player at z -3 and the monsters' spot at z
        // 3, one on each side.
        OpenArena(1, 1, 1, new Vector3(0f, 0f, -1.6f), new Vector3(0f, 0f, 1.6f));
        _ev.StartButton();
        // Runs frames until both fighters have lost health, at most 200.
        for (int i = 0; i < 200 && (_ev.playerHp == _ev.maxHp || _ev.monsterHp == _ev.maxHp); i++) GameHost.Frames(1);

        int playerLoss = _ev.maxHp - _ev.playerHp, monsterLoss = _ev.maxHp - _ev.monsterHp;
        Assert.InRange(playerLoss, 10, 29);
        Assert.InRange(monsterLoss, 10, 29);
        // Each damage number shown under EnemyCanvas matches the health that fighter lost.
        Assert.Equal(playerLoss.ToString(), _ev.player.transform.Find("EnemyCanvas").GetComponentInChildren<Text>().text);
        Assert.Equal(monsterLoss.ToString(), Monster().transform.Find("EnemyCanvas").GetComponentInChildren<Text>().text);
        FightBoom[] mines = Mines();
        Assert.Equal(2, mines.Length);
        foreach (FightBoom mine in mines)
        {
            Assert.False(mine.GetComponent<BoxCollider>().enabled);
            Assert.False(mine.boomMesh.activeSelf);
            Assert.True(mine.boomFx.activeSelf);
            // Each mine played one sound.
            Assert.Single(mine.GetComponent<AudioSource>().played);
        }

        // Two seconds later the mine field is gone and neither fighter has lost more, so each mine
        // hurt once.
        GameHost.Seconds(2f);
        Assert.Empty(Mines());
        Assert.Equal(_ev.maxHp - playerLoss, _ev.playerHp);
        Assert.Equal(_ev.maxHp - monsterLoss, _ev.monsterHp);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EndCountsUpThenShowsTheAdAndLeaves()
    {
        GameHost.NewEngine();
        // The ad service is reset so the interstitial count starts from zero.
        GoogleMobileAds.AdService.Reset();
        OpenArena(1, 1, 1);
        _data.investCount = 3;
        _data.adsCount = 4;
        _ev.EndButton();
        GameHost.Frames(1);
        // End shows one interstitial and loads the scene at build index 1.
        Assert.Equal(1, GoogleMobileAds.Common.AdServiceLog.interstitialShows);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // investCount 3 is stored as 4, while adsCount 4 is stored unchanged.
        Assert.Equal(4, PlayerPrefs.GetInt("investCt"));
        Assert.Equal(4, PlayerPrefs.GetInt("adsCount"));
        Assert.Empty(EngineLoop.exceptions);
    }
}
