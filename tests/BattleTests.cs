// The hero in battle (issue 7, jobs 2–4): moving, the attack events, guarding, damage, dying, respawning,
// levelling up, and the slot pets' skills (bullets and the golem) against real monsters (EnemyAIProcess).
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Builds a battle stage by hand for each test: a hero with HUD, controls, pet prefabs and
/// monsters. It then drives the stage with stick axes, button calls, hand-sent animation-event
/// messages and timed frames, and checks the game state that results. Every test follows the order
/// NewEngine, optional PlayerData edits, OpenStage, extra monsters or props, then Wake, which
/// switches the root on and runs the first frame. Damage is read back as floating numbers through
/// LastNumber, and the expected hit ranges are derived from BaseDamage.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this starts null; tests that set slots or
    /// levels create it themselves before OpenStage, which calls NewGame only when it is still null
    /// and so keeps their edits.
    /// </summary>
    PlayerData _data;
    GameObject _root, _hero, _dieWindow, _controls, _stick, _cbt, _fx;
    BattlePlayerBase _base;
    BattlePlayerInfo _info;
    MagicMonSkillProcess _skills;
    Image _guardCool, _cool01, _cool02;
    Animation _anim;
    ExpInfo _expInfo;

    static GameObject PrefabChild(GameObject parent, string name)
    {
        GameObject go = EngineLoop.Prefab(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The offset is local to the parent: At(_hero, "AttackPos", (0, 0, 1)) sits one unit along the
    /// hero's local z.
    /// </summary>
    static GameObject At(GameObject parent, string name, Vector3 local)
    {
        GameObject go = GameHost.Child(parent, name);
        go.transform.localPosition = local;
        return go;
    }

    /// <summary>
    /// These start switched off so that a test can read activeSelf to see whether the game turned
    /// them on, as with levelupFx, hillFx, defenceFx and a pet's levelUpFx.
    /// </summary>
    static GameObject Inactive(GameObject parent, string name)
    {
        GameObject go = GameHost.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    static Image NewImage(GameObject parent, string name)
    {
        return GameHost.Child(parent, name).AddComponent<Image>();
    }

    /// <summary>
    /// The SkillMon tag is what Count uses to tell how many pets the slots placed. The bullet
    /// passed in becomes the pet's bulletPrefab: FireBullet for the fire pet, WindBullet for the
    /// wind pet, the golem for the earth pet and the plain Fx object for the rest.
    /// </summary>
    GameObject PetPrefab(string name, GameObject bullet)
    {
        GameObject pet = EngineLoop.Prefab(name);
        pet.tag = "SkillMon";
        FollowMon follow = pet.AddComponent<FollowMon>();
        follow._ani = pet.AddComponent<Animation>();
        SkillPrecess skill = pet.AddComponent<SkillPrecess>();
        skill.levelText = PrefabChild(pet, "LevelText").AddComponent<Text>();
        skill.levelUpFx = PrefabChild(pet, "LevelUpFx");
        skill.levelUpFx.SetActive(false);
        skill.bulletPrefab = bullet;
        return pet;
    }

    /// <summary>The objects a battle stage holds: camera, HUD, controls, hero, pet skills and the monsters' scene objects.</summary>
    void OpenStage()
    {
        // CFInput is reached through static calls, so axes left set by an earlier test are cleared
        // before anything can read them.
        CFInput.ResetAxes();
        if (_data == null) _data = GameHost.NewGame();
        _root = GameHost.SceneRoot("Stage");
        GameObject cam = At(_root, "Main Camera", new Vector3(0f, 10f, -10f));
        // The MainCamera tag lets the wind test reach this object as Camera.main and check its
        // Shake clip.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Animation>();
        cam.AddComponent<CameraShake>();

        _fx = EngineLoop.Prefab("Fx");
        // Floating-number prefab: LastNumber recognises its copies by the name CBT(Clone), as
        // Unity names instantiated copies, and reads the Text on the Label child.
        _cbt = EngineLoop.Prefab("CBT");
        _cbt.AddComponent<RectTransform>();
        GameObject label = PrefabChild(_cbt, "Label");
        label.AddComponent<Text>();
        label.AddComponent<Animator>();

        _controls = GameHost.Child(_root, "ControllInfo");
        _stick = GameHost.Child(_root, "Stick");
        // The dying test expects this stick and the ControllInfo buttons to be off while the hero
        // is dead, and the respawn test expects both to be on again.
        _stick.tag = "GameController";
        _guardCool = NewImage(_controls, "CoolImage");
        _cool01 = NewImage(_controls, "Cool01Image");
        _cool02 = NewImage(_controls, "Cool02Image");
        _dieWindow = GameHost.Child(_root, "DieWindow_Root");

        _hero = GameHost.Child(_root, "Player");
        _hero.tag = "Player";
        _hero.AddComponent<AudioSource>();
        _hero.AddComponent<CharacterController>();
        _anim = _hero.AddComponent<Animation>();
        _base = _hero.AddComponent<BattlePlayerBase>();
        // Six clips; the first fight test expects clip 1 among the hero's played sounds after a
        // normal attack event.
        _base.aClips = new AudioClip[6];
        for (int i = 0; i < 6; i++) _base.aClips[i] = new AudioClip("Sound" + i);
        _base.cbtPrefab = _cbt;
        _base.hitFxs = new GameObject[] { _fx, _fx, _fx };
        _base._attackPos = At(_hero, "AttackPos", new Vector3(0f, 0f, 1f)).transform;
        _base.defenceFx = Inactive(_hero, "DefenceFx");
        _base.hillFx = Inactive(_hero, "HillFx");
        _base.hillFx.AddComponent<HillDelayTime>();
        _base.levelupFx = Inactive(_hero, "LevelUpFx");
        GameHost.Child(_hero, "EnemyCanvas");
        // The healing pet is expected to settle within 1 unit of TargetPos01 once the hero stops
        // walking.
        At(_hero, "TargetPos01", new Vector3(-1.5f, 1f, -1f));
        At(_hero, "TargetPos02", new Vector3(1.5f, 1f, -1f));
        At(_hero, "GolemPos", new Vector3(0f, 0f, -2f));
        // All four skill positions sit 2 units along the hero's local z; the fire test places its
        // barrels around this spot.
        foreach (string pos in new string[] { "FireMon_SkillPos", "LightMon_SkillPos", "EarthMon_SkillPos", "IceBulletPos" })
            At(_hero, pos, new Vector3(0f, 0f, 2f));

        GameObject hud = GameHost.Child(_root, "PlayerInfo");
        hud.tag = "PlayerInfo";
        _info = hud.AddComponent<BattlePlayerInfo>();
        _info.name = GameHost.NewText(hud, "Name");
        _info.hp = GameHost.NewText(hud, "Hp");
        _info.mp = GameHost.NewText(hud, "Mp");
        _info.level = GameHost.NewText(hud, "Level");
        _info.gold = GameHost.NewText(hud, "Gold");
        _info.respawn = GameHost.NewText(hud, "Respawn");
        _info.crystal = GameHost.NewText(hud, "Crystal");
        _info.amethyst = GameHost.NewText(hud, "Amethyst");
        _info.hpBar = NewImage(hud, "HpBar");
        _info.mpBar = NewImage(hud, "MpBar");
        _info.expBar = NewImage(hud, "ExpBar");
        _info.languageText = GameHost.NewTexts(hud, "Text", 3);
        _info.Buttons = _controls;
        _info.dieWindow = _dieWindow;
        _expInfo = hud.AddComponent<ExpInfo>();
        _expInfo.expBar = NewImage(hud, "ExpInfoBar");

        GameObject wind = EngineLoop.Prefab("WindBullet");
        wind.tag = "SkillBullet";
        WindMonBullet windBullet = wind.AddComponent<WindMonBullet>();
        windBullet.spawnFx = windBullet.delFx = windBullet.hitFx = _fx;
        GameObject fire = EngineLoop.Prefab("FireBullet");
        fire.tag = "SkillBullet";
        fire.AddComponent<SkillShootDamage>();
        GameObject golem = EngineLoop.Prefab("EarthGolem");
        golem.tag = "Golem";
        golem.AddComponent<AudioSource>();
        golem.AddComponent<Animation>();
        golem.AddComponent<NavMeshAgent>();
        EarthGolemAI golemAI = golem.AddComponent<EarthGolemAI>();
        golemAI.aClip = new AudioClip[] { new AudioClip("GolemHit") };
        golemAI.dieFx = _fx;
        golemAI.attackPos = PrefabChild(golem, "AttackPos").transform;
        golemAI.attackPos.localPosition = new Vector3(0f, 0f, 1f);

        GameObject skills = GameHost.Child(_root, "SkillManager");
        _skills = skills.AddComponent<MagicMonSkillProcess>();
        _skills.pInfo = _info;
        // Indexed by slot number: on a first game slot 1 shows skillImages[1] on Cool01Image, and
        // the empty slot 0 shows skillImages[0] on Cool02Image.
        _skills.skillImages = new Sprite[7];
        for (int i = 0; i < 7; i++) _skills.skillImages[i] = new Sprite("Skill" + i);
        GameObject heal = PetPrefab("HealingMon", _fx);
        heal.GetComponent<SkillPrecess>().isArrowMon = true;
        GameObject firePet = PetPrefab("FireMon", fire);
        firePet.GetComponent<SkillPrecess>().isFireMon = true;
        GameObject light = PetPrefab("ThenderMon", _fx);
        light.GetComponent<SkillPrecess>().isLightMon = true;
        GameObject windPet = PetPrefab("WindMon", wind);
        windPet.GetComponent<SkillPrecess>().isWindMon = true;
        GameObject earth = PetPrefab("EarthMon", golem);
        earth.GetComponent<SkillPrecess>().isErthMon = true;
        GameObject ice = PetPrefab("IceMon", _fx);
        ice.GetComponent<SkillPrecess>().isIceMon = true;
        // Slot number n picks masicMon[n - 1] and 0 leaves the slot empty, as the tests bear out:
        // 1 gives HealingMon, 2 FireMon, 4 WindMon, 5 EarthMon and 6 IceMon.
        _skills.masicMon = new GameObject[] { heal, firePet, light, windPet, earth, ice };

        GameHost.Child(_root, "BulletTarget");
        // Escape points at x = 40, 80, 120 and 160 with z = 40, well away from the monsters the
        // tests place within 10 units of the origin.
        for (int i = 1; i <= 4; i++) At(_root, "EscapePos0" + i, new Vector3(40f * i, 0f, 40f));
        GameObject scenes = GameHost.Child(_root, "ScenesManager");
        scenes.tag = "SceneManager";
        scenes.AddComponent<AudioSource>();
        scenes.AddComponent<ScenesManager>().exitDoor = GameHost.Child(scenes, "Exit");
        GameObject items = GameHost.Child(_root, "ItemManager");
        items.tag = "ItemManager";
        items.AddComponent<ItemManager>();
    }

    /// <summary>A monster (EnemyAIProcess with TargetingCheck) standing at pos, its patrol points where it stands.</summary>
    EnemyAIProcess Monster(Vector3 pos, float attackDist)
    {
        GameObject m = GameHost.Child(_root, "Goblin");
        m.tag = "Monster";
        m.AddComponent<AudioSource>();
        m.AddComponent<CharacterController>();
        m.AddComponent<Animation>();
        m.AddComponent<NavMeshAgent>();
        m.AddComponent<TargetingCheck>();
        EnemyAIProcess ai = m.AddComponent<EnemyAIProcess>();
        ai.aClip = new AudioClip[] { new AudioClip("Swing"), new AudioClip("Die") };
        ai.cbtPrefab = _cbt;
        ai.hitFx = ai.dieFxPrefab = ai.downFxPrefab = _fx;
        ai.monsterNameNumber = 1;
        ai.healthPerMulti = 1000;
        ai.attackDist = attackDist;
        At(m, "AttackPos", new Vector3(0f, 0f, 1f));
        GameObject canvas = GameHost.Child(m, "EnemyCanvas");
        NewImage(GameHost.Child(canvas, "HealthBG"), "Health");
        GameHost.NewText(canvas, "Link_LevelText");
        GameObject patrol = GameHost.Child(m, "PatrolPos01");
        GameHost.Child(patrol, "PatrolPos02");
        GameHost.Child(patrol, "PatrolPos03");
        // Moved only after the children exist, so AttackPos, EnemyCanvas and the patrol points,
        // all created at zero or local offsets, end up around pos together with it.
        m.transform.position = pos;
        return ai;
    }

    void Wake()
    {
        // Tests add monsters and props between OpenStage and this call, so these already exist
        // under the root when it is switched on and its first frame runs.
        _root.SetActive(true);
        GameHost.Frames(1);
    }

    /// <summary>The newest floating number under a hero's or monster's EnemyCanvas.</summary>
    static string LastNumber(Transform owner)
    {
        Transform canvas = owner.Find("EnemyCanvas");
        Transform last = canvas.GetChild(canvas.childCount - 1);
        // Only the newest child counts: on a fresh monster that child is Link_LevelText, so the
        // result is null until a hit adds a CBT(Clone) after it.
        return last.name == "CBT(Clone)" ? last.GetComponentInChildren<Text>().text : null;
    }

    /// <summary>Holds the attack button until the named combo clip plays, then lets go.</summary>
    void ComboUntil(string clip)
    {
        _info.AttackButtonOn();
        // Gives up after 1000 frames, so the assert after release fails instead of the loop
        // running on.
        for (int i = 0; i < 1000 && !_anim.IsPlaying(clip); i++) GameHost.Frames(1);
        _info.AttackButtonOff();
        Assert.True(_anim.IsPlaying(clip));
    }

    int BaseDamage()
    {
        // Normal hits are expected in BaseDamage to BaseDamage*3/2 and critical ones in 3 to 4.5
        // times that, with integer division: a base of 21 gives 21..31 and 63..94.
        return _data.attack + _data.upAttack + _base.weaponAttack + _data.playerLevel;
    }

    static int Count(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag).Length;
    }

    // ---- job 2: fight ----

    [Fact]
    public void TheStickMovesTheHeroAndTheAttackEventsHurtOnlyMonstersInReach()
    {
        GameHost.NewEngine();
        OpenStage();
        EnemyAIProcess near = Monster(new Vector3(0f, 0f, 3f), 0f);
        EnemyAIProcess far = Monster(new Vector3(0f, 0f, 8f), 0f);
        Wake();
        // The HUD must show the starting HP, which equals the maximum.
        Assert.Equal(_data.MaxHp, _data.currentHp);
        Assert.Equal(_data.currentHp.ToString(), _info.hp.text);
        Assert.False(_dieWindow.activeSelf);

        CFInput.SetAxis("Horizontal", -1f);
        GameHost.Seconds(1f);
        CFInput.ResetAxes();
        // One second of full left stick puts the hero at about -playerSpeed on x; the last
        // argument compares to one decimal place, so with a speed of 5 any x that rounds to -5.0
        // passes.
        Assert.Equal(-_base.playerSpeed, _hero.transform.position.x, 1);
        Assert.Contains("Run", _anim.played);
        // A second of walking right and one more standing still bring the hero back near x = 0
        // before the combo starts.
        CFInput.SetAxis("Horizontal", 1f);
        GameHost.Seconds(1f);
        CFInput.ResetAxes();
        GameHost.Seconds(1f);

        ComboUntil("ComboA");
        // Sent by hand in place of the animation event; near stands 3 units ahead and far 8, so
        // only near is in reach.
        _hero.SendMessage("EnemySightProcessAttack");
        int hit = near.maxHealth - near.health;
        Assert.InRange(hit, BaseDamage(), BaseDamage() * 3 / 2);
        Assert.Equal(hit.ToString(), LastNumber(near.transform));
        Assert.Equal(far.maxHealth, far.health);
        Assert.Contains(_base.aClips[1], _hero.GetComponent<AudioSource>().played);

        // The upper attack sets isUpper on near and adds damage on top of the first hit, while far
        // keeps full health.
        _hero.SendMessage("EnemySightProcessAttackUpper");
        Assert.True(near.isUpper);
        Assert.True(near.maxHealth - near.health > hit);
        Assert.Equal(far.maxHealth, far.health);

        // Once the combo has played, the stick moves the hero again.
        GameHost.Seconds(1.5f);
        float x = _hero.transform.position.x;
        CFInput.SetAxis("Horizontal", -1f);
        GameHost.Seconds(0.5f);
        CFInput.ResetAxes();
        // Half a second must carry the hero more than 1 unit, so this holds only for a playerSpeed
        // above 2.
        Assert.True(_hero.transform.position.x < x - 1f);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ACriticalHitTriplesTheDamageAndComesOnlyWithTheLastCombo()
    {
        GameHost.NewEngine();
        OpenStage();
        EnemyAIProcess monster = Monster(new Vector3(0f, 0f, 3f), 0f);
        Wake();
        GameHost.Seconds(1f);

        int crits = 0, hits = 0;
        // Twenty attack events under each clip give 40 results, and crits may appear only under
        // ComboD.
        foreach (string clip in new string[] { "ComboA", "ComboD" })
        {
            ComboUntil(clip);
            for (int i = 0; i < 20; i++)
            {
                int before = monster.health;
                _hero.SendMessage("EnemySightProcessAttack");
                int damage = before - monster.health;
                string shown = LastNumber(monster.transform);
                if (shown.StartsWith("Criti"))
                {
                    Assert.Equal("ComboD", clip);
                    Assert.InRange(damage, BaseDamage() * 3, BaseDamage() * 9 / 2);
                    // The critical number reads Criti followed by the damage, for example Criti75.
                    Assert.Equal("Criti" + damage, shown);
                    crits++;
                }
                else
                {
                    Assert.InRange(damage, BaseDamage(), BaseDamage() * 3 / 2);
                    hits++;
                }
            }
        }
        // ComboA alone yields 20 normal hits, so hits > 20 requires ComboD to give at least one
        // normal hit as well as crits.
        Assert.True(crits > 0 && hits > 20);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void GuardingCutsTheDamageAndRefillsOnlyAfterItsCoolDown()
    {
        GameHost.NewEngine();
        OpenStage();
        Wake();
        Transform hero = _hero.transform;

        int hp = _data.currentHp;
        _base.PlayerDamage(50);
        Assert.Equal(hp - 50, _data.currentHp);
        // Unguarded, the full 50 is taken and shown.
        Assert.Equal("50", LastNumber(hero));
        Assert.Equal(_data.currentHp.ToString(), _info.hp.text);

        _info.DefenceButtonOn();
        // Pressing guard empties the cool-down image at once.
        Assert.Equal(0f, _guardCool.fillAmount);
        hp = _data.currentHp;
        _base.PlayerDamage(50);
        // The cast truncates: a shieldDefence of 0.35 gives (int)17.5 = 17, which must match both
        // the HP lost and the number shown.
        int guarded = (int)(50 * _base.shieldDefence);
        Assert.True(guarded < 50);
        Assert.Equal(hp - guarded, _data.currentHp);
        Assert.Equal(guarded.ToString(), LastNumber(hero));
        Assert.True(_base.defenceFx.activeSelf);
        Assert.Contains("DHit", _anim.played);

        // The guard drops after 1.5 s; the cool-down starts only once the button is let go.
        GameHost.Seconds(1.6f);
        Assert.False(_base._isDfence);
        // The button is still held, so the image stays empty and the next 50 is taken in full.
        Assert.Equal(0f, _guardCool.fillAmount);
        hp = _data.currentHp;
        _base.PlayerDamage(50);
        Assert.Equal(hp - 50, _data.currentHp);
        _info.DefenceButtonOff();
        GameHost.Seconds(2.8f);
        // At 2.8 s after release the guard is still refused, but by 3.1 s the image is full and
        // guarding works, so the cool-down ends between those two times.
        _info.DefenceButtonOn();
        Assert.False(_base._isDfence);
        GameHost.Seconds(0.3f);
        Assert.Equal(1f, _guardCool.fillAmount);
        _info.DefenceButtonOn();
        Assert.True(_base._isDfence);

        // A negative attack hurts nothing and shows no number.
        _info.DefenceButtonOff();
        GameHost.Seconds(1f);
        // Counting the canvas children before and after is how the test sees that no number was
        // added.
        int numbers = hero.Find("EnemyCanvas").childCount;
        hp = _data.currentHp;
        _base.PlayerDamage(-5);
        Assert.Equal(hp, _data.currentHp);
        Assert.Equal(numbers, hero.Find("EnemyCanvas").childCount);
    }

    [Fact]
    public void AtZeroHpTheHeroDiesTheDieWindowOpensAndMonstersStopAttacking()
    {
        GameHost.NewEngine();
        OpenStage();
        EnemyAIProcess monster = Monster(new Vector3(0f, 0f, 3f), 2f);
        Wake();
        GameHost.Seconds(1f);
        Animation monsterAnim = monster.GetComponent<Animation>();

        // With 1 HP left, the monster's attack event must bring HP to exactly 0, not below.
        _data.currentHp = 1;
        monster.SendMessage("PlayerSightProcessAttack");
        Assert.Equal(0, _data.currentHp);
        Assert.Equal("0", _info.hp.text);
        Assert.NotNull(LastNumber(_hero.transform));
        // The die state, the die window and the hidden controls are checked only after one more
        // frame.
        GameHost.Frames(1);

        Assert.True(_base._isDie);
        Assert.True(_dieWindow.activeSelf);
        Assert.False(_controls.activeSelf);
        Assert.False(_stick.activeSelf);
        Assert.Contains("DieIdle", _anim.played);
        // Monster Attack clips are counted before and after ten seconds; an equal count means no
        // new attack started while the hero lay dead.
        int attacks = monsterAnim.played.FindAll(delegate (string c) { return c == "Attack"; }).Count;
        GameHost.Seconds(10f);
        Assert.Equal(attacks, monsterAnim.played.FindAll(delegate (string c) { return c == "Attack"; }).Count);
        Vector3 at = _hero.transform.position;
        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(1f);
        CFInput.ResetAxes();
        // The stick no longer moves the dead hero.
        Assert.Equal(at, _hero.transform.position);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void RespawnSpendsARespawnAndDieEndSavesAndReturnsToTheVillage()
    {
        GameHost.NewEngine();
        OpenStage();
        Wake();
        _data.respawn = 1;
        _data.currentMp = 3;
        // Damage 10 past the current HP still leaves HP and MP to be refilled by the respawn,
        // checked from MP 3 up to MaxMp.
        _base.PlayerDamage(_data.currentHp + 10);
        GameHost.Frames(1);
        Assert.True(_dieWindow.activeSelf);

        _info.RespawnButton();
        Assert.Equal(0, _data.respawn);
        Assert.Equal(_data.MaxHp, _data.currentHp);
        Assert.Equal(_data.MaxMp, _data.currentMp);
        Assert.Equal("0", _info.respawn.text);
        Assert.False(_dieWindow.activeSelf);
        // After the respawn the controls, stick and healing effect are on; the effect must be off
        // again after 2.1 s of walking that carries the hero more than 5 units forward.
        Assert.True(_controls.activeSelf && _stick.activeSelf && _base.hillFx.activeSelf);
        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(2.1f);
        CFInput.ResetAxes();
        Assert.False(_base._isDie);
        Assert.True(_hero.transform.position.z > 5f);
        Assert.False(_base.hillFx.activeSelf);

        // No respawn left: the button does nothing, DieEnd saves and loads the village.
        _data.currentExp = 42;
        _base.PlayerDamage(_data.currentHp);
        GameHost.Frames(1);
        // With respawn at 0 the button leaves HP at 0 and the window open.
        _info.RespawnButton();
        Assert.Equal(0, _data.currentHp);
        Assert.True(_dieWindow.activeSelf);
        _info.DieEndButton();
        GameHost.Frames(1);
        // DieEnd loads build index 1 and the stage's Player is gone after one frame; currentRn
        // holds the spent respawn count of 0.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal(42, PlayerPrefs.GetInt("currentEp"));
        Assert.Equal(0, PlayerPrefs.GetInt("currentRn"));
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- job 3: level up ----

    [Fact]
    public void EnoughExpRaisesTheLevelWithTheTablesMaximaAndKeepsTheSurplus()
    {
        GameHost.NewEngine();
        OpenStage();
        Wake();
        // One point short of MaxExp: after two frames the level and the effect stay unchanged.
        _data.currentExp = _data.MaxExp - 1;
        GameHost.Frames(2);
        Assert.Equal(1, _data.playerLevel);
        Assert.False(_base.levelupFx.activeSelf);

        _data.currentMp = 5;
        _data.currentHp = 10;
        _data.currentExp = _data.MaxExp + 7;
        GameHost.Frames(2);
        // Rows are indexed by level - 1, so list[1] holds the level 2 figures; TheLevelStopsAt60
        // reads list[59] for level 60 in the same way.
        PlayerLevelData.Attribute row = DataManager.Instance.playerLevelData.list[1];
        Assert.Equal(2, _data.playerLevel);
        // The surplus carries over: MaxExp + 7 leaves 7 at level 2, and the exp bar shows 7 /
        // reqExp.
        Assert.Equal(7, _data.currentExp);
        Assert.Equal(row.reqExp, _data.MaxExp);
        Assert.Equal(row.attack, _data.attack);
        Assert.Equal(row.maxMp + _data.upMp, _data.MaxMp);
        Assert.Equal(row.maxHp + _data.upHp + 2 * 2, _data.MaxHp);
        // HP is refilled to the new maximum while MP stays at the 5 set before.
        Assert.Equal(_data.MaxHp, _data.currentHp);
        Assert.Equal(5, _data.currentMp);
        Assert.True(_base.levelupFx.activeSelf);
        Assert.Equal("Lv 2", _info.level.text);
        Assert.Equal(7f / row.reqExp, _expInfo.expBar.fillAmount, 5);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheLevelStopsAt60()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.playerLevel = 59;
        // Raised to 59 and recomputed before the stage opens, so the stage starts from the level
        // 59 figures.
        _data.UpDateState();
        OpenStage();
        Wake();
        int top = DataManager.Instance.playerLevelData.list[59].reqExp;
        // Enough for the next level plus a further full row and 5: the level stops at 60 and the
        // remaining top + 5 stays unspent in currentExp.
        _data.currentExp = _data.MaxExp + top + 5;
        GameHost.Frames(4);
        Assert.Equal(60, _data.playerLevel);
        Assert.Equal(top + 5, _data.currentExp);
    }

    [Fact]
    public void PetsInTheSkillSlotsLevelUpOnTheirOwnExp()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        // Slot 2 holds the fire pet and slot 6 the ice pet; the wind pet is in neither slot.
        _data.skill01Number = 2;
        _data.skill02Number = 6;
        OpenStage();
        Wake();
        Assert.Equal(2, Count("SkillMon"));
        // Fire is 3 over its maximum, ice 1 short of it, and wind 3 over but not in a slot.
        _data.fireMonCurrentExp = _data.fireMonMaxExp + 3;
        _data.iceMonCurrentExp = _data.iceMonMaxExp - 1;
        _data.windMonCurrentExp = _data.windMonMaxExp + 3;
        GameHost.Frames(2);

        Assert.Equal(2, _data.fireMonLevel);
        // Unlike the hero, the fire pet keeps no surplus: 3 over becomes 0 at level 2.
        Assert.Equal(0, _data.fireMonCurrentExp);
        // The pet's new maximum is 80% of the level 2 row's reqExp, truncated: a reqExp of 125
        // gives 100.
        Assert.Equal((int)(DataManager.Instance.playerLevelData.list[1].reqExp * 0.8f), _data.fireMonMaxExp);
        SkillPrecess firePet = GameObject.Find("FireMon_Base").GetComponent<SkillPrecess>();
        Assert.True(firePet.levelUpFx.activeSelf);
        Assert.Equal("Lv2", firePet.levelText.text);
        Assert.Equal(1, _data.iceMonLevel);
        // The wind pet stays at level 1 although its exp is above its maximum, since it is not in
        // a slot.
        Assert.Equal(1, _data.windMonLevel);
        Assert.False(GameObject.Find("IceMon_Base").GetComponent<SkillPrecess>().levelUpFx.activeSelf);

        // Reaching exactly the maximum is enough: one more point lifts the ice pet to level 2
        // within a frame.
        _data.iceMonCurrentExp += 1;
        GameHost.Frames(1);
        Assert.Equal(2, _data.iceMonLevel);
        Assert.Empty(EngineLoop.exceptions);
    }

    // ---- job 4: pet skills ----

    [Fact]
    public void OnTheFirstGameOneHealingPetAppearsAndFollowsTheHero()
    {
        GameHost.NewEngine();
        OpenStage();
        Wake();
        // A new game puts the healing pet (1) in the first slot and leaves the second empty (0).
        Assert.Equal(1, _data.skill01Number);
        Assert.Equal(0, _data.skill02Number);
        Assert.Equal(1, Count("SkillMon"));
        GameObject pet = GameObject.Find("HealingMon_Base");
        Assert.Same(_skills.skillImages[1], _cool01.sprite);
        Assert.Same(_skills.skillImages[0], _cool02.sprite);

        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(1.5f);
        CFInput.ResetAxes();
        // After 1.5 s of walking forward and 3 s standing, the pet must have followed past z = 5
        // and settled within 1 unit of TargetPos01.
        GameHost.Seconds(3f);
        Transform target = GameObject.Find("TargetPos01").transform;
        Assert.True(pet.transform.position.z > 5f);
        Assert.True(Vector3.Distance(target.position, pet.transform.position) <= 1f);
        Assert.Contains("Fly", pet.GetComponent<Animation>().played);
        Assert.Equal("Lv1", pet.GetComponent<SkillPrecess>().levelText.text);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheWindSkillSpendsMpAndItsBulletHurtsTheMonsterNearIt()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.skill01Number = 4;
        _data.skill02Number = 5;
        OpenStage();
        EnemyAIProcess near = Monster(new Vector3(0f, 0f, 3f), 0f);
        EnemyAIProcess far = Monster(new Vector3(10f, 0f, 0f), 0f);
        Wake();
        GameObject pet = GameObject.Find("WindMon_Base");

        // Waiting windTime plus 0.1 s lets the first slot's cool-down run out before the button is
        // pressed.
        GameHost.Seconds(_skills.windTime + 0.1f);
        int mp = _data.currentMp;
        _skills.SkillButtonEvent01();
        Assert.Equal(mp - _skills.useWindMp, _data.currentMp);
        Assert.Equal(_data.currentMp.ToString(), _info.mp.text);
        Assert.Contains("Attack", pet.GetComponent<Animation>().played);

        pet.SendMessage("SkillAniEvent");
        // Sent twice, yet only one SkillBullet may exist afterwards.
        pet.SendMessage("SkillAniEvent");
        Assert.Equal(1, Count("SkillBullet"));
        Camera.main.SendMessage("UseCamShake");
        Assert.Contains("Shake", Camera.main.GetComponent<Animation>().played);
        GameHost.Seconds(0.6f);
        // Within 0.6 s the bullet must have hurt near, 3 units ahead, and left far, 10 units to
        // the side, untouched; 10.5 s later it must be gone.
        Assert.True(near.health < near.maxHealth);
        Assert.Equal(far.maxHealth, far.health);
        GameHost.Seconds(10.5f);
        Assert.Equal(0, Count("SkillBullet"));
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheGolemAttacksTheNearestMonsterNotYetTargeted()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.skill01Number = 1;
        _data.skill02Number = 5;
        OpenStage();
        EnemyAIProcess boss = Monster(new Vector3(-2f, 0f, 8f), 0f);
        EnemyAIProcess targeted = Monster(new Vector3(-7f, 0f, 2f), 0f);
        // From the hero at the origin, boss is about 8.2 units away, targeted 7.3 and free 9.2:
        // free is the farthest, but it is the only one neither boss nor already targeted, so the
        // golem must pick it.
        EnemyAIProcess free = Monster(new Vector3(9f, 0f, 2f), 0f);
        boss.GetComponent<TargetingCheck>().isBoss = true;
        targeted.GetComponent<TargetingCheck>().isTargeting = true;
        Wake();

        GameHost.Seconds(_skills.earthTime + 0.1f);
        int mp = _data.currentMp;
        _skills.SkillButtonEvent02();
        Assert.Equal(mp - _skills.useEarthMp, _data.currentMp);
        GameObject.Find("EarthMon_Base").SendMessage("SkillAniEvent");
        GameHost.Frames(1);
        EarthGolemAI golem = GameObject.FindGameObjectWithTag("Golem").GetComponent<EarthGolemAI>();
        Assert.Same(free.gameObject, golem.targetObj);

        GameHost.Seconds(3f);
        Assert.True(Vector3.Distance(golem.transform.position, free.transform.position) <= 1.5f);
        Assert.Contains("Attack", golem.GetComponent<Animation>().played);
        // Sent by hand as the golem's attack event; the hit must mark free as targeted and spare
        // the other two.
        golem.SendMessage("EnemyAttack");
        Assert.True(free.health < free.maxHealth);
        Assert.True(free.GetComponent<TargetingCheck>().isTargeting);
        Assert.Equal(targeted.maxHealth, targeted.health);
        Assert.Equal(boss.maxHealth, boss.health);

        // Every monster is now targeted or a boss: the golem goes back to its place by the hero.
        GameHost.Frames(1);
        Assert.Null(golem.targetObj);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ASkillNeedsAFullCoolDownEnoughMpAndNoGuard()
    {
        GameHost.NewEngine();
        _data = GameHost.NewGame();
        _data.skill01Number = 2;
        _data.skill02Number = 0;
        _data.fireMonLevel = 15;
        OpenStage();
        // While the hero stands at the origin, the fire skill spot is at (0, 0, 2), so the near
        // barrel is 1 unit from it and the far barrel 4.
        GameObject nearBarrel = At(_root, "Barrel", new Vector3(1f, 0f, 2f));
        GameObject farBarrel = At(_root, "Barrel", new Vector3(4f, 0f, 2f));
        foreach (GameObject barrel in new GameObject[] { nearBarrel, farBarrel })
        {
            barrel.tag = "Monster";
            barrel.AddComponent<Animation>();
            barrel.AddComponent<EnemyDieCheck>();
            barrel.AddComponent<BarralBreak>();
        }
        Wake();
        GameObject pet = GameObject.Find("FireMon_Base");
        Animation petAnim = pet.GetComponent<Animation>();

        int mp = _data.currentMp;
        // Pressed 0.1 s before fireTime, the cool-down image is still below full; 0.2 s later it
        // is full.
        GameHost.Seconds(_skills.fireTime - 0.1f);
        _skills.SkillButtonEvent01();
        Assert.True(_cool01.fillAmount < 1f);
        GameHost.Seconds(0.2f);
        Assert.Equal(1f, _cool01.fillAmount);

        // One MP short: the press spends nothing.
        _data.currentMp = _skills.useFireMp - 1;
        _skills.SkillButtonEvent01();
        Assert.Equal(_skills.useFireMp - 1, _data.currentMp);
        _data.currentMp = mp;
        // Guarding blocks the skill too: the MP, the pet's clips and the full cool-down image all
        // stay unchanged.
        _info.DefenceButtonOn();
        _skills.SkillButtonEvent01();
        Assert.Equal(mp, _data.currentMp);
        Assert.DoesNotContain("Attack", petAnim.played);
        Assert.Equal(1f, _cool01.fillAmount);

        _info.DefenceButtonOff();
        _skills.SkillButtonEvent01();
        Assert.Equal(mp - _skills.useFireMp, _data.currentMp);
        Assert.Contains("Attack", petAnim.played);
        GameHost.Frames(1);
        // A successful press restarts the cool-down, so one frame later the image is close to
        // empty.
        Assert.True(_cool01.fillAmount < 0.1f);

        // The fire bullet hurts what is within 2 units of where it lands.
        pet.SendMessage("SkillAniEvent");
        // Two frames after the bullet event the near barrel must be dead and breaking, and the far
        // one untouched.
        GameHost.Frames(2);
        Assert.True(nearBarrel.GetComponent<EnemyDieCheck>().isEnemyDie);
        Assert.Contains("Break", nearBarrel.GetComponent<Animation>().played);
        Assert.False(farBarrel.GetComponent<EnemyDieCheck>().isEnemyDie);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void ASkillEffectKeepsItsTargetsInPlaceThenHandsThemBackToTheHero()
    {
        GameHost.NewEngine();
        OpenStage();
        Transform target = At(_hero, "SkillTargetPos", new Vector3(0f, 0f, 3f)).transform;
        Transform shoot = At(_hero, "SkillShootPos", new Vector3(0f, 1f, 3f)).transform;
        GameObject effect = GameHost.Child(_root, "SkillFx");
        MeshRenderer mesh = effect.AddComponent<MeshRenderer>();
        DerayTime delay = effect.AddComponent<DerayTime>();
        delay._playerPos = _hero.transform;
        delay._skillTagetPos = target;
        delay._skillTagetShootPos = shoot;
        Wake();
        // The effect detaches SkillTargetPos from the hero as soon as it runs, so the target no
        // longer follows the hero.
        Assert.Null(target.parent);
        // About two seconds after Wake the effect switches itself off.
        GameHost.Seconds(2.1f);
        Assert.False(effect.activeSelf);

        effect.SetActive(true);
        // Switching it on again detaches the target once more.
        Assert.Null(target.parent);
        Vector3 at = target.position;
        CFInput.SetAxis("Vertical", 1f);
        GameHost.Seconds(1.1f);
        CFInput.ResetAxes();
        // While active, the effect hides its mesh within 1.1 s, and the target stays put as the
        // hero walks more than 3 units past it.
        Assert.False(mesh.enabled);
        Assert.Equal(at, target.position);
        Assert.True(_hero.transform.position.z > at.z + 3f);
        GameHost.Seconds(1f);
        Assert.False(effect.activeSelf);
        Assert.True(mesh.enabled);
        // When the effect ends, the mesh is shown again and both positions are back under the
        // hero, the shoot position at the hero's own position rather than its first offset of (0,
        // 1, 3).
        Assert.Same(_hero.transform, target.parent);
        Assert.Same(_hero.transform, shoot.parent);
        Assert.Equal(_hero.transform.position, shoot.position);
        Assert.Empty(EngineLoop.exceptions);
    }
}
