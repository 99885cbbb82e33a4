// Monsters of the battle stages (issue 8). BattleStage, the scene they live in, is shared with BossTests and TrapTests.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// A battle scene as it would be loaded: the hero (BattlePlayerBase, BattlePlayerInfo), SceneManager, ItemManager, escape points.
public abstract class BattleStage
{
    protected static PlayerData Data;
    protected static GameObject Root, Hero, Exit, Buttons, Stick, Fx;
    protected static ScenesManager Scenes;
    static int _hp;

    protected static void Stage()
    {
        GameHost.NewEngine();
        Data = GameHost.NewGame();
        Data.MaxHp = 100000; // the hero outlives every test; enemies draw their damage from the level table
        Fx = EngineLoop.Prefab("Fx");
        Root = GameHost.SceneRoot("Battle");
        Hero = Kid(Root, "Player", 0f, 0f, 0f);
        Hero.tag = "Player";
        Hero.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        Hero.AddComponent<Animation>();
        Hero.AddComponent<AudioSource>();
        BattlePlayerBase pBase = Hero.AddComponent<BattlePlayerBase>();
        pBase.cbtPrefab = Cbt();
        pBase.aClips = Clips(6);
        pBase.hitFxs = new GameObject[] { Fx, Fx, Fx };
        pBase.levelupFx = GameHost.Child(Hero, "LevelUp");
        GameHost.Child(Hero, "EnemyCanvas");
        Kid(Hero, "BulletTarget", 0f, 1f, 0f).tag = "BulletTarget";
        pBase._attackPos = Kid(Hero, "AttackPos", 0f, 0f, 1f).transform;
        Buttons = GameHost.Child(Root, "ControllInfo");
        Stick = GameHost.Child(Root, "Stick");
        Stick.tag = "GameController";
        GameHost.Child(Root, "CoolImage").AddComponent<Image>();
        GameHost.Child(Root, "DieWindow_Root");
        GameObject info = GameHost.Child(Root, "PlayerInfo");
        info.tag = "PlayerInfo";
        BattlePlayerInfo pInfo = info.AddComponent<BattlePlayerInfo>();
        Text[] t = GameHost.NewTexts(info, "T", 11);
        pInfo.name = t[0]; pInfo.hp = t[1]; pInfo.mp = t[2]; pInfo.level = t[3]; pInfo.gold = t[4]; pInfo.respawn = t[5];
        pInfo.crystal = t[6]; pInfo.amethyst = t[7]; pInfo.languageText = new Text[] { t[8], t[9], t[10] };
        pInfo.hpBar = info.AddComponent<Image>(); pInfo.mpBar = info.AddComponent<Image>(); pInfo.expBar = info.AddComponent<Image>();
        GameObject sm = GameHost.Child(Root, "SceneManager");
        sm.tag = "SceneManager";
        sm.AddComponent<AudioSource>();
        Scenes = sm.AddComponent<ScenesManager>();
        Scenes.exitDoor = Exit = GameHost.Child(Root, "Exit");
        GameObject im = GameHost.Child(Root, "ItemManager");
        im.tag = "ItemManager";
        ItemManager items = im.AddComponent<ItemManager>();
        GameObject drop = EngineLoop.Prefab("Drop");
        drop.tag = "Drop";
        items.golds = items.fieldItems = new GameObject[] { drop, drop, drop };
        for (int i = 1; i <= 4; i++) Kid(Root, "EscapePos0" + i, i < 3 ? 40f : -40f, 0f, i % 2 == 0 ? 40f : -40f);
    }

    protected static void Wake() { Root.SetActive(true); GameHost.Frames(1); Took(); }

    /// The hero's HP lost since the last call.
    protected static int Took() { int d = _hp - Data.currentHp; _hp = Data.currentHp; return d; }

    /// A share of the hero's level HP, the base of most enemies' damage.
    protected static int Share(int divi) { return Data.GetPlayerLevelData().maxHp / divi; }

    protected static GameObject Kid(GameObject parent, string name, float x, float y, float z)
    {
        GameObject go = GameHost.Child(parent, name);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// A part of a prefab, kept out of the scene like it.
    protected static GameObject Part(GameObject prefab, string name, float x, float y, float z)
    {
        GameObject go = EngineLoop.Prefab(name);
        go.transform.SetParent(prefab.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    protected static AudioClip[] Clips(int n)
    {
        AudioClip[] clips = new AudioClip[n];
        for (int i = 0; i < n; i++) clips[i] = new AudioClip("clip" + i);
        return clips;
    }

    /// The floating damage number.
    protected static GameObject Cbt()
    {
        GameObject p = EngineLoop.Prefab("Cbt");
        p.AddComponent<RectTransform>();
        p.AddComponent<Text>();
        p.AddComponent<Animator>();
        return p;
    }

    protected static Text Shown(Component c)
    {
        Transform canvas = c.transform.Find("EnemyCanvas");
        return canvas.GetChild(canvas.childCount - 1).GetComponent<Text>();
    }

    protected static Image HpBar(Component c) { return c.transform.Find("EnemyCanvas/HealthBG/Health").GetComponent<Image>(); }

    /// A monster body: AttackPos, EnemyCanvas with HP bar and level text, patrol points (02 and 03 under 01).
    protected static GameObject Body(string name)
    {
        GameObject p = EngineLoop.Prefab(name);
        p.tag = "Monster";
        p.AddComponent<CharacterController>();
        p.AddComponent<Animation>();
        p.AddComponent<AudioSource>();
        p.AddComponent<NavMeshAgent>();
        p.AddComponent<TargetingCheck>();
        Part(p, "AttackPos", 0f, 0f, 1f);
        GameObject canvas = Part(p, "EnemyCanvas", 0f, 2f, 0f);
        Part(Part(canvas, "HealthBG", 0f, 0f, 0f), "Health", 0f, 0f, 0f).AddComponent<Image>();
        Part(canvas, "Link_LevelText", 0f, 0f, 0f).AddComponent<Text>();
        GameObject patrol = Part(p, "PatrolPos01", 3f, 0f, 2f);
        Part(patrol, "PatrolPos02", -3f, 0f, 0f);
        Part(patrol, "PatrolPos03", -6f, 0f, 0f);
        return p;
    }

    protected static EnemyAIProcess Melee(string id)
    {
        EnemyAIProcess ai = Body("Monster").AddComponent<EnemyAIProcess>();
        ai.monsterID = id; ai.monsterNameNumber = 1; ai.aClip = Clips(2); ai.cbtPrefab = Cbt();
        ai.hitFx = ai.dieFxPrefab = ai.downFxPrefab = Fx;
        ai.attackDist = 2f;
        return ai;
    }

    protected static LongEnemyAIProcess Archer(string id)
    {
        GameObject p = Body("Archer");
        LongEnemyAIProcess a = p.AddComponent<LongEnemyAIProcess>();
        a.monsterID = id; a.monsterNameNumber = 3; a.aClip = Clips(2); a.cbtPrefab = Cbt();
        a.dieFxPrefab = a.downFxPrefab = a.shootSmokePrefab = Fx;
        a.attackPerDivi = 10; a.healthPerMulti = 10; a.attackDist = 8f; a.maxTime = 0.5f;
        a.arrowPos = p.transform.Find("AttackPos");
        a.arrowPrefab = Shot(10f);
        return a;
    }

    /// A straight shot (UfoBulletProcess keeping the muzzle's heading) that hurts the hero by its base damage and up to as much again.
    protected static GameObject Shot(float speed)
    {
        GameObject p = EngineLoop.Prefab("Shot");
        p.tag = "Shot";
        p.AddComponent<Rigidbody>();
        p.AddComponent<SphereCollider>().isTrigger = true;
        UfoBulletProcess shot = p.AddComponent<UfoBulletProcess>();
        shot.isBaseShoot = true;
        shot.bulletspeed = speed;
        shot.BulletHitTypeFx = shot.groundFxPrefab = Fx;
        return p;
    }

    protected static T Put<T>(T prefab, float x, float z) where T : Component
    {
        return (T)Object.Instantiate(prefab, new Vector3(x, 0f, z), Quaternion.identity);
    }

    /// The hero steps up behind target facing +z, and its combo (or upper cut) clip's hit event lands.
    protected static void Strike(Component target, bool upper)
    {
        Hero.transform.position = target.transform.position - new Vector3(0f, 0f, 1.5f);
        Hero.transform.rotation = Quaternion.identity;
        Hero.SendMessage(upper ? "EnemySightProcessAttackUpper" : "EnemySightProcessAttack");
        GameHost.Frames(1);
    }

    protected static float Dist(Component a) { return Vector3.Distance(a.transform.position, Hero.transform.position); }

    protected static bool RunUntil(System.Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += 0.02f) GameHost.Frames(1);
        return done();
    }

    protected static bool Playing(Component c, string clip) { return c.GetComponent<Animation>().IsPlaying(clip); }
}

public class MonsterTests : BattleStage
{
    [Fact]
    public void ASpawnedMonsterPatrolsChasesAttacksAndDiesForTheHero()
    {
        Stage();
        Data.skill01Number = 2; // fire pet
        Data.skill02Number = 5; // earth pet
        GameObject point = Kid(Root, "SpawnPoint", 0f, 0f, 20f);
        EnemySpawnPoint spawn = point.AddComponent<EnemySpawnPoint>();
        spawn.mobPraps = new GameObject[] { Melee("wolf").gameObject }; // quest 1 hunts wolves
        spawn.spawnPoint = new Transform[] { point.transform };
        spawn.lowLevel = 2; spawn.highetLevel = 4; spawn.resultExp = 30; spawn.attackPer = 8; spawn.healthPer = 10; spawn.goldRange = 2; spawn.itemRange = 1;
        Wake();
        GameHost.Seconds(1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Monster"));

        Hero.transform.position = new Vector3(0f, 0f, 11f);
        GameHost.Frames(2);
        EnemyAIProcess ai = GameObject.FindGameObjectWithTag("Monster").GetComponent<EnemyAIProcess>();
        Assert.False(point.activeSelf);
        Assert.InRange(ai.mLevel, 2, 4);
        Assert.Equal(new int[] { 8, 30, 2, 1 }, new int[] { ai.attackPerDivi, ai.resultExp, ai.resultGoldSelect, ai.resultItemSelect });
        Assert.Equal(Data.attack * (10 + ai.mLevel), ai.maxHealth);
        Assert.Equal("Lv" + ai.mLevel + "  " + DataManager.QuestMonsterMultiLanguage(1), ai.transform.Find("EnemyCanvas/Link_LevelText").GetComponent<Text>().text);

        // Out of its 6-unit sight it walks between its patrol points, which lie away from the hero.
        Vector3 start = ai.transform.position;
        GameHost.Seconds(3f);
        Assert.True(ai.isPtrol && Dist(ai) > 6f);
        Assert.NotEqual(start, ai.transform.position);

        Hero.transform.position = new Vector3(0f, 0f, 17f);
        Assert.True(RunUntil(delegate { return Playing(ai, "Attack"); }, 15f));
        Assert.True(Dist(ai) < ai.attackDist);
        ai.SendMessage("PlayerSightProcessAttack"); // the clip's hit event
        int took = Took();
        Assert.InRange(took, Share(8), Share(8) * 3 / 2);
        Assert.Equal(took.ToString(), Shown(Hero.transform).text);
        GameHost.Frames(1);

        Strike(ai, false);
        Assert.Equal((ai.maxHealth - ai.health).ToString(), Shown(ai).text);
        Assert.Equal((float)ai.health / ai.maxHealth, HpBar(ai).fillAmount, 4);
        for (int i = 0; i < 4; i++) Strike(ai, true);
        Assert.Contains("Airhit", ai.GetComponent<Animation>().played);
        Vector3 launched = ai.transform.position;
        GameHost.Frames(10); // the fourth air hit knocks it back
        Assert.True(Vector3.Dot(ai.transform.position - launched, ai.transform.forward) < -0.5f);
        ai.SendMessage("UpperEnd");
        Assert.False(ai.isUpper);

        for (int i = 0; i < 40 && ai.health > 0; i++) Strike(ai, false);
        GameHost.Frames(1);
        Assert.True(ai.isDie);
        Assert.Single(ai.GetComponent<AudioSource>().played, ai.aClip[1]);
        ai.SendMessage("UpperEnd"); // the end of the fall
        GameHost.Frames(1);
        Assert.Null(GameObject.FindGameObjectWithTag("Monster"));
        Assert.Equal(1, Scenes.monsterCount);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        Assert.Equal(new int[] { 30, 30, 30, 1 }, new int[] { Data.currentExp, Data.fireMonCurrentExp, Data.earthMonCurrentExp, Data.questCount });
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void AMeleeMonsterShotFromAfarChasesTheShooter()
    {
        Stage();
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 30f);
        GameHost.Seconds(2f);
        Assert.True(Dist(ai) > 25f);
        ai.SendMessage("EnemyBulletDamage", 5);
        Assert.True(RunUntil(delegate { return Dist(ai) < 3f; }, 12f));
    }

    [Fact]
    public void AnArcherShootsTheHeroInRangeAndAParkedArrowFliesAndReturns()
    {
        Stage();
        Wake();
        LongEnemyAIProcess archer = Put(Archer("goblinarc"), 0f, 9f);
        Assert.True(RunUntil(delegate { return Playing(archer, "Attack"); }, 5f));
        archer.SendMessage("ShootArrow"); // the clip's shot event
        GameHost.Seconds(1f);
        Assert.InRange(Took(), Share(10), 3 * Share(10));

        // A bow's parked arrow hurts the hero and is parked again; one that misses is called back after 10 units.
        GameObject bow = Kid(Root, "Bow", 0f, 0f, -6f);
        GameObject arrowGo = GameHost.Child(bow, "Arrow");
        arrowGo.SetActive(false);
        arrowGo.AddComponent<SphereCollider>().isTrigger = true;
        ArrowShoot arrow = arrowGo.AddComponent<ArrowShoot>();
        arrow.enemyPos = bow.transform; arrow.attack = 20; arrow.boomFx = Fx; arrow.xPosition = 0.3f;
        arrow.ShootArrow();
        Assert.Null(arrow.transform.parent);
        Assert.True(RunUntil(delegate { return !arrowGo.activeSelf; }, 2f));
        Assert.InRange(Took(), 20, 24);
        Assert.Same(bow.transform, arrow.transform.parent);
        Assert.Equal(new Vector3(0.3f, 0.5f, 0f), arrow.transform.localPosition);
        bow.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        arrow.ShootArrow();
        Assert.True(RunUntil(delegate { return !arrowGo.activeSelf; }, 3f));
        Assert.Same(bow.transform, arrow.transform.parent);
        Assert.Equal(0, Took());
    }

    [Fact]
    public void EachHitShowsItsNumberACriticalOnlyTheNextAndTheHpBarEmptiesOnOverkill()
    {
        Stage();
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 30f);
        GameHost.Frames(1);
        string[] texts = new string[3], triggers = new string[3], dealt = new string[3];
        for (int i = 0; i < 3; i++)
        {
            int before = ai.health;
            if (i == 1) ai.SendMessage("CriticalProcess");
            ai.SendMessage("EnemyDamage", 30);
            dealt[i] = (before - ai.health).ToString();
            texts[i] = Shown(ai).text;
            triggers[i] = Shown(ai).GetComponent<Animator>().triggers[0];
            Assert.Equal((float)ai.health / ai.maxHealth, HpBar(ai).fillAmount, 4);
        }
        Assert.Equal(new string[] { dealt[0], "Criti" + dealt[1], dealt[2] }, texts);
        Assert.Equal(new string[] { "Hit", "Crit", "Hit" }, triggers);
        ai.SendMessage("EnemyDamage", 100000);
        Assert.Equal(0f, HpBar(ai).fillAmount);
        GameHost.Seconds(1f);
        Assert.Equal(2, ai.transform.Find("EnemyCanvas").childCount); // the numbers are gone, bar and level stay

        // The HUD-Text variant: a label cloned under the HUD root follows its monster and prints red numbers.
        GameObject hudRoot = new GameObject("HudRoot"), label = EngineLoop.Prefab("Label"), mob = new GameObject("Mob");
        label.AddComponent<HUDText>();
        Part(label, "Bar", 0f, 0f, 0f).AddComponent<UISprite>();
        mob.SetActive(false);
        EnemyHud hud = mob.AddComponent<EnemyHud>();
        hud.hudRoot = hudRoot.transform;
        hud.enemyHud = label.transform;
        mob.SetActive(true);
        hud.DamagePrint("42");
        HUDText shown = hudRoot.GetComponentInChildren<HUDText>();
        Assert.Equal("42", shown.lastText);
        Assert.Equal(Color.red, shown.lastColor);
        Assert.Same(mob.transform, shown.GetComponent<UIFollowTarget>().target);
        Assert.Equal(1f, hud.enemyHpBar.fillAmount);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void HitsAreCutByUpToHalfTheLevelInPercentAndOnlyBulletsLandInAnUnblockableAttack()
    {
        Stage();
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 3f);
        ai.SendMessage("LevelSelect", 20);
        ai.SendMessage("HealthSelect", 2000);
        GameHost.Frames(1);
        List<int> dealt = new List<int>();
        for (int i = 0; i < 10; i++)
        {
            int h = ai.health;
            ai.SendMessage("EnemyDamage", 1000);
            dealt.Add(h - ai.health);
        }
        Assert.All(dealt, delegate (int d) { Assert.InRange(d, 900, 1000); });
        Assert.Contains(dealt, delegate (int d) { return d < 1000; });

        Assert.True(RunUntil(delegate { return ai.isAttackProgress; }, 30f));
        int left = ai.health;
        ai.SendMessage("EnemyDamage", 50);
        ai.SendMessage("EnemyUpperDamage", 50);
        Assert.Equal(left, ai.health);
        ai.SendMessage("EnemyBulletDamage", 50);
        Assert.True(ai.health < left);
    }

    [Fact]
    public void EveryKillIsCountedAndOnlyTheQuestMonsterCountsForTheQuest()
    {
        Stage();
        Wake();
        EnemyAIProcess wolf = Put(Melee("wolf"), 0f, 30f), goblin = Put(Melee("goblin"), 10f, 30f);
        goblin.isNoneItem = true;
        LongEnemyAIProcess archer = Put(Archer("goblinarc"), -10f, 30f);
        GameHost.Frames(1);
        foreach (Component m in new Component[] { wolf, goblin, archer })
        {
            m.SendMessage("EnemyDamage", 100000);
            GameHost.Frames(1);
            m.SendMessage("UpperEnd");
            GameHost.Frames(1);
        }
        Assert.Empty(GameObject.FindGameObjectsWithTag("Monster"));
        Assert.Equal(3, Scenes.monsterCount);
        Assert.Equal(1, Data.questCount); // quest 1: wolves
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Drop").Length); // the goblin drops nothing
        Assert.Equal(wolf.resultExp + goblin.resultExp + archer.resultExp, Data.currentExp);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void AGolemsHitMarksTheMonsterWhichThenAttacksTheGolem()
    {
        Stage();
        Kid(Root, "GolemPos", 0f, 0f, 30f);
        GameObject g = Kid(Root, "Golem", 0f, 0f, 30f);
        g.tag = "Golem";
        g.AddComponent<Animation>();
        g.AddComponent<AudioSource>();
        g.AddComponent<NavMeshAgent>();
        EarthGolemAI golem = g.AddComponent<EarthGolemAI>();
        golem.aClip = Clips(1);
        golem.dieFx = Fx;
        golem.attackPos = Kid(g, "AttackPos", 0f, 0f, 1f).transform;
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 33f);
        Assert.True(RunUntil(delegate { return Playing(golem, "Attack"); }, 5f));
        g.SendMessage("EnemyAttack"); // the golem clip's hit event
        Assert.True(ai.GetComponent<TargetingCheck>().isTargeting);
        Assert.True(ai.health < ai.maxHealth);

        int life = golem.health;
        Assert.True(RunUntil(delegate { return Playing(ai, "Attack"); }, 15f));
        ai.SendMessage("PlayerSightProcessAttack");
        Assert.True(golem.health < life);
        Assert.Equal(0, Took());
    }

    [Fact]
    public void TheHerosSightHitsTheLiveMonstersInsideItAndDropsTheGoneOnes()
    {
        GameHost.NewEngine();
        GameObject eye = new GameObject("Sight");
        BoxCollider box = eye.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4f, 2f, 4f);
        EnemySight sight = eye.AddComponent<EnemySight>();
        GameObject a = Barrel(1f), b = Barrel(-1f), broken = Barrel(0.5f);
        Barrel(10f);
        broken.GetComponent<EnemyDieCheck>().isEnemyDie = true;
        GameHost.Frames(1);
        Assert.Equal(new List<GameObject> { a, b }, sight.monsterList);

        Object.Destroy(b);
        GameHost.Frames(1);
        sight.SightProcess();
        Assert.Equal(new List<GameObject> { a }, sight.monsterList);
        Assert.True(a.GetComponent<EnemyDieCheck>().isEnemyDie);
        Assert.Contains(a.GetComponent<BarralBreak>().breakFxs, AudioSource.playedAtPoint);
        a.transform.position = new Vector3(10f, 0f, 0f);
        GameHost.Frames(1);
        Assert.Empty(sight.monsterList);
    }

    static GameObject Barrel(float x)
    {
        GameObject go = new GameObject("Barrel");
        go.tag = "Monster";
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<BoxCollider>();
        go.AddComponent<EnemyDieCheck>();
        go.AddComponent<Animation>();
        go.AddComponent<BarralBreak>().breakFxs = new AudioClip("break");
        return go;
    }
}
