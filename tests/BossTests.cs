// Bosses of the battle stages (issue 8): the intro, the boss fight and its death, and the bosses' bullets
// and area attacks, played against the hero of BattleStage.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : BattleStage
{
    /// The stage plus what a boss looks for: the boss camera rig and the gem box manager.
    static void BossStage()
    {
        Stage();
        GameHost.Child(Root, "BossCamRotate").AddComponent<Animation>();
        GameHost.Child(Root, "GemBoxManager").AddComponent<GemBoxManager>().gemSelectRange = 3;
    }

    static BossCameraSet Intro(string bossName)
    {
        BossCameraSet intro = Scenes.gameObject.AddComponent<BossCameraSet>();
        intro.exitDoor = Exit;
        intro.bossnameText = bossName;
        intro.areaName = GameHost.NewText(Root, "AreaName");
        intro.bossName = GameHost.NewText(Root, "BossName");
        intro.bossTextRoot = GameHost.Child(Root, "BossText");
        GameObject cam = GameHost.Child(Root, "CameraRoot");
        intro.camMoveSmooth = cam.AddComponent<CameraMoveSmooth>();
        intro.cameraOffset = GameHost.Child(cam, "Offset").transform;
        intro.buttons = Buttons;
        intro.stick = Stick;
        return intro;
    }

    static BossUFOAIProcess Boss(string id)
    {
        BossUFOAIProcess b = Body("Boss").AddComponent<BossUFOAIProcess>();
        b.monsterID = id;
        b.monsterNameNumber = 5;
        b.aClip = Clips(4);
        b.attack01 = "Attack01"; b.attack02 = "Attack02"; b.attack03 = "Attack03";
        b.cbtPrefab = Cbt();
        b.dieFxPrefab = b.hitDelFxPrefab = b.groundfx = b.groundDamageFxPrefab = FxPrefab;
        b.attackDist = 2.5f; b.attackPerDivi = 10; b.healthPerMulti = 5;
        b.resultGemBox = GemBox();
        return b;
    }

    static GameObject GemBox()
    {
        GameObject p = EngineLoop.Prefab("GemBox");
        p.tag = "Monster";
        p.AddComponent<AudioSource>();
        p.AddComponent<Animation>();
        p.AddComponent<GemboxProcess>();
        return p;
    }

    static List<GemboxProcess> GemBoxes()
    {
        List<GemboxProcess> list = new List<GemboxProcess>();
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Monster"))
            if (go.GetComponent<GemboxProcess>() != null) list.Add(go.GetComponent<GemboxProcess>());
        return list;
    }

    /// A bullet that hurts the Player or Golem it touches by a share of the hero's level HP (EnemyBossBullet).
    static GameObject BossBullet(GameObject go)
    {
        SphereCollider coll = go.AddComponent<SphereCollider>();
        coll.isTrigger = true;
        EnemyBossBullet bullet = go.AddComponent<EnemyBossBullet>();
        bullet.coll = coll;
        bullet.attackPerDivi = 10;
        bullet.BulletHitTypeFx = FxPrefab;
        return go;
    }

    static int Share() { return Data.GetPlayerLevelData().maxHp / 10; }

    [Fact]
    public void TheIntroNamesAreaAndBossThenTheBossFightsTheHeroAndLeavesAGemBox()
    {
        BossStage();
        Data.selectLanguage = 1;
        Data.questLevel = 5; // quest 5 hunts the goblin swordsman
        BossCameraSet intro = Intro("고블린 검사");
        EnemyBossSpawnPoint spawn = GameHost.Child(Root, "BossPoint").AddComponent<EnemyBossSpawnPoint>();
        spawn.bossMonsterPrefab = Boss("goblinbossa").gameObject;
        spawn.baseBossMonsterNum = 2;
        spawn.bossMonsterSelectNum = 1;
        spawn.bossMonsterPos = new Transform[] { Kid(Root, "P0", 0f, 0f, 25f).transform, Kid(Root, "P1", 0f, 0f, -25f).transform };
        spawn.lowLevel = spawn.highetLevel = 3;
        spawn.resultExp = 50; spawn.attackPer = 10; spawn.healthPer = 5;
        Wake();
        GameHost.Frames(1);
        LangaugeLevelData table = DataManager.Instance.languageLevelData;
        Assert.Equal(table.Languagelist[248].english, intro.areaName.text);
        Assert.Equal(table.Languagelist[249].english, intro.bossName.text);
        Assert.True(intro.bossTextRoot.activeSelf);
        Assert.False(Buttons.activeSelf || Stick.activeSelf || intro.camMoveSmooth.enabled);
        BossUFOAIProcess boss = GameObject.FindGameObjectWithTag("Monster").GetComponent<BossUFOAIProcess>();
        Assert.Equal(3, boss.mLevel);
        Assert.Equal(Data.attack * (5 + 3), boss.maxHealth);
        GameHost.Seconds(4.5f);
        Assert.True(Dist(boss) > 20f); // it waits for the fight

        GameHost.Seconds(0.6f);
        Assert.False(intro.bossTextRoot.activeSelf);
        Assert.True(Buttons.activeSelf && Stick.activeSelf && intro.ischase && intro.camMoveSmooth.enabled);
        Assert.True(boss.isBossBattleStart);
        Transform cam = intro.camMoveSmooth.transform;
        Vector3 camAt = cam.position;
        Hero.transform.position = new Vector3(0f, 0f, -3f);
        GameHost.Frames(5);
        Assert.True(cam.position.z < camAt.z);

        Animation anim = boss.GetComponent<Animation>();
        Assert.True(RunUntil(delegate { return anim.IsPlaying("Attack01") || anim.IsPlaying("Attack02") || anim.IsPlaying("Attack03"); }, 20f));
        int hp = Data.currentHp;
        boss.SendMessage("PlayerSightProcessAttack"); // the clip's hit event
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());
        boss.longDamageFxPrefab = BossBullet(EngineLoop.Prefab("LongAttack"));
        boss.longAttackPos = new Transform[] { Hero.transform };
        hp = Data.currentHp;
        boss.SendMessage("PlayerSightProcessLongAttack01");
        GameHost.Frames(2);
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());

        for (int i = 0; i < 40 && boss.health > 0; i++) Strike(boss, false);
        GameHost.Frames(1);
        Assert.True(anim.IsPlaying("Die"));
        boss.SendMessage("EnemyDie"); // the end of the Die clip
        GameHost.Frames(1);
        Assert.Equal(3, Assert.Single(GemBoxes()).gemSelectRange);
        Assert.Equal(50, Data.currentExp);
        Assert.Equal(1, Data.questCount);
        Assert.Equal(0, Scenes.monsterCount);
        Assert.False(Exit.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheFinalBossTakesItsMinionsDownOpensTheExitAndLeavesItsResultBoxes()
    {
        BossStage();
        BossCameraSet intro = Intro("크리스탈골렘");
        MiddleBossCreate middle = Kid(Root, "MiddleBoss", 8f, 0f, 30f).AddComponent<MiddleBossCreate>();
        GameObject minion = Melee("goblin").gameObject;
        middle.middleBoss = new GameObject[] { minion, minion, minion };
        Wake();
        EnemyAIProcess guard = Object.FindObjectOfType<EnemyAIProcess>();
        Assert.Equal(new Vector3(8f, 0f, 30f), guard.transform.position);
        BossUFOAIProcess boss = Put(Boss("crystalgolem"), 0f, 30f);
        boss.isFinalBoss = true;
        boss.finalBossGemRange = 4;
        boss.finalBossPos = Kid(Root, "FinalBossPos", 0f, 0f, 10f).transform;
        GameObject result = EngineLoop.Prefab("Result");
        FinalBossResultProcess boxes = result.AddComponent<FinalBossResultProcess>();
        boxes.gemBoxs = new GameObject[] { GemBox() };
        boxes.gemSpawnFx = FxPrefab;
        boxes.gemPos = new Transform[] { Part(result, "G0", -2f, 0f, 0f).transform, Part(result, "G1", 0f, 0f, 0f).transform, Part(result, "G2", 2f, 0f, 0f).transform };
        boss.resultGemBox = result;
        GameHost.Frames(1);

        boss.SendMessage("EnemyDamage", 100000);
        GameHost.Frames(1);
        boss.SendMessage("EnemyDie");
        GameHost.Frames(2);
        Assert.True(intro.isBossFinish);
        Assert.True(Exit.activeSelf);
        Assert.True(guard.isDie);
        List<GemboxProcess> left = GemBoxes();
        Assert.Equal(3, left.Count);
        foreach (GemboxProcess box in left)
        {
            Assert.Equal(4, box.gemSelectRange);
            Assert.Equal(10f, box.transform.position.z, 3);
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheFirstEscapeOfAMonsterAndOfABossLastsItsDrawnOneToThreeSeconds()
    {
        BossStage();
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 30f);
        BossUFOAIProcess boss = Put(Boss("goblinbossa"), 30f, 30f);
        GameHost.Frames(2);
        ai.isEscape = true; // as their SelectAction sets it on a low roll
        boss.isEscape = true;
        int monsterFrames = 0, bossFrames = 0;
        for (int i = 0; i < 200; i++)
        {
            GameHost.Frames(1);
            if (ai.isEscape) monsterFrames++;
            if (boss.isEscape) bossFrames++;
        }
        Assert.InRange(monsterFrames, 49, 150);
        Assert.InRange(bossFrames, 49, 150);
    }

    [Fact]
    public void BossProjectilesFlyToTheHeroAndHurtItOnce()
    {
        BossStage();
        Wake();
        BossUFOAIProcess boss = Put(Boss("goblinbossa"), 0f, 40f);
        GameObject missile = EngineLoop.Prefab("Missile");
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<SphereCollider>().isTrigger = true;
        UfoBulletProcess ufo = missile.AddComponent<UfoBulletProcess>();
        ufo.isGuided = true;
        ufo.bulletspeed = 8f;
        ufo.BulletHitTypeFx = ufo.groundFxPrefab = FxPrefab;
        boss.misileFxPrefab = missile;
        boss.misilePos = new Transform[] { Kid(Root, "M0", 0f, 1f, 10f).transform };
        GameHost.Frames(1);
        int hp = Data.currentHp;
        boss.SendMessage("AttackMisile01");
        Assert.True(RunUntil(delegate { return Data.currentHp < hp; }, 4f));
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());
        GameHost.Frames(1);
        Assert.Null(Object.FindObjectOfType<UfoBulletProcess>());

        // Homing missiles: one at the nearest Player, one at the nearest SkelBoom (here on the hero).
        Kid(Hero, "SkelBoom", 0f, 1f, 0f).tag = "SkelBoom";
        GameObject guided = Kid(Root, "Guided", 6f, 1f, 0f);
        guided.AddComponent<Rigidbody>();
        guided.AddComponent<BoxCollider>().isTrigger = true;
        GuidedMissaile gm = guided.AddComponent<GuidedMissaile>();
        GameObject skel = Kid(Root, "Skel", -6f, 1f, 0f);
        skel.AddComponent<Rigidbody>();
        skel.AddComponent<BoxCollider>().isTrigger = true;
        SkelMissaile sm = skel.AddComponent<SkelMissaile>();
        gm.velocity = sm.velocity = 8f;
        gm.attack = sm.attack = 30f;
        gm.fuseDelay = sm.fuseDelay = 0.2f;
        gm.misssleRootMod = guided; sm.misssleRootMod = skel;
        gm.missaileMesh = GameHost.Child(guided, "Mesh"); sm.missaileMesh = GameHost.Child(skel, "Mesh");
        gm.boomFx = GameHost.Child(guided, "Boom"); sm.boomFx = GameHost.Child(skel, "Boom");
        gm.boomFx.SetActive(false); sm.boomFx.SetActive(false);
        hp = Data.currentHp;
        GameHost.Seconds(2f);
        Assert.InRange(hp - Data.currentHp, 2 * 30, 2 * 36);
        Assert.True(gm.boomFx.activeSelf && sm.boomFx.activeSelf);
        Assert.False(gm.missaileMesh.activeSelf || sm.missaileMesh.activeSelf);
        GameHost.Seconds(2f);
        Assert.True(guided == null && skel == null);

        // A boss bullet hurts once: its collider is off after the hit.
        hp = Data.currentHp;
        GameObject bullet = BossBullet(Kid(Root, "Bullet", 0f, 1f, 0f));
        GameHost.Frames(1);
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());
        hp = Data.currentHp;
        Hero.transform.position = new Vector3(5f, 0f, 0f);
        GameHost.Frames(2);
        Hero.transform.position = Vector3.zero;
        GameHost.Frames(2);
        Assert.Equal(hp, Data.currentHp);
        Assert.False(bullet.GetComponent<SphereCollider>().enabled);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void BossAreaAttacksHurtTheHeroOnlyWithinReachAndEachPoisonCloudLandsOnItsOwnSpot()
    {
        BossStage();
        Wake();
        BossUFOAIProcess boss = Put(Boss("goblinbossa"), 0f, 40f);
        GameObject cloud = EngineLoop.Prefab("Poison");
        cloud.tag = "Poison";
        PoisionBulletProcess poison = cloud.AddComponent<PoisionBulletProcess>();
        poison.attackRange = 3f; poison.attackPerDivi = 10; poison.delayTime = 2f;
        poison.posionDelFx = poison.BulletHitTypeFx = FxPrefab;
        boss.posionFxPrefab = cloud;
        boss.posionAttackPos = new Transform[5];
        for (int i = 0; i < 5; i++) boss.posionAttackPos[i] = Kid(Root, "Posion" + i, 10f * i, 0f, 0f).transform;
        GameHost.Frames(1);
        int hp = Data.currentHp;
        foreach (string n in new string[] { "01", "02", "03", "04", "05" }) boss.SendMessage("AttackPosion" + n);
        List<float> spots = new List<float>();
        foreach (GameObject c in GameObject.FindGameObjectsWithTag("Poison")) spots.Add(c.transform.position.x);
        spots.Sort();
        Assert.Equal(new List<float> { 0f, 10f, 20f, 30f, 40f }, spots);
        GameHost.Seconds(0.55f); // one tick, only the cloud on the hero reaches it
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());
        GameHost.Seconds(1.6f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Poison"));

        // Crystal golem lightning strikes a second after it shows, within damagedistance only.
        CrystalgolemBullet near = Lightning(0f), far = Lightning(10f);
        hp = Data.currentHp;
        near.gameObject.SetActive(true);
        far.gameObject.SetActive(true);
        GameHost.Seconds(1.1f);
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());
        Assert.True(near.lightFx.activeSelf && far.lightFx.activeSelf);

        // Sparks: every repeatTime, while the roulette is not up, the spark root snaps onto the hero and strikes.
        GameObject roulette = GameHost.Child(Root, "Roulette");
        roulette.SetActive(false);
        AutoSparkAttack auto = GameHost.Child(Root, "Sparks").AddComponent<AutoSparkAttack>();
        auto.rSystem = roulette.AddComponent<RulletSystem>();
        auto.targetSparkRoot = Kid(Root, "SparkRoot", 20f, 0f, 20f);
        auto.targetSparkRoot.SetActive(false);
        HideCheck hide = auto.targetSparkRoot.AddComponent<HideCheck>();
        hide.playrPos = Hero.transform;
        GameObject sparkGo = Kid(auto.targetSparkRoot, "Spark", 0f, 0f, 0f);
        hide.targetSparkFxs = new GameObject[] { sparkGo };
        sparkGo.AddComponent<AudioSource>();
        TargetSpark spark = sparkGo.AddComponent<TargetSpark>();
        spark.aClip = Clips(2); spark.boomFx = FxPrefab; spark.attackDamage = 33; spark.damagedistance = 2f;
        spark.targetSparkFx = GameHost.Child(Root, "SparkFx");
        spark.targetGroundFx = GameHost.Child(Root, "SparkGround");
        spark.lightFx = GameHost.Child(Root, "SparkLight");
        auto.repeatTime = 10f;
        hp = Data.currentHp;
        GameHost.Seconds(4.9f);
        Assert.False(auto.targetSparkRoot.activeSelf);
        GameHost.Seconds(1.2f);
        Assert.Equal(Hero.transform.position, auto.targetSparkRoot.transform.position);
        Assert.Equal(33, hp - Data.currentHp);
        GameHost.Seconds(2f);
        Assert.False(auto.targetSparkRoot.activeSelf);
        auto.rSystem.isStop = true; // the roulette is up
        GameHost.Seconds(10f);
        Assert.False(auto.targetSparkRoot.activeSelf);

        // The werewolf's three bullets come delayTime apart, each hurting the hero once.
        GameObject volley = GameHost.Child(Root, "Volley");
        volley.SetActive(false);
        WerewolfBulletProcess wolf = volley.AddComponent<WerewolfBulletProcess>();
        wolf.delayTime = 0.5f;
        wolf.bulletObjects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            wolf.bulletObjects[i] = BossBullet(Kid(volley, "B" + i, 0f, 1f, 0f));
            wolf.bulletObjects[i].SetActive(false);
        }
        hp = Data.currentHp;
        volley.SetActive(true);
        GameHost.Seconds(0.3f);
        Assert.InRange(hp - Data.currentHp, Share(), 4 * Share());
        GameHost.Seconds(0.8f);
        Assert.InRange(hp - Data.currentHp, 3 * Share(), 12 * Share());
        GameHost.Seconds(2.1f);
        Assert.True(volley == null);
        Assert.Empty(EngineLoop.exceptions);
    }

    static CrystalgolemBullet Lightning(float x)
    {
        GameObject go = Kid(Root, "Lightning", x, 0f, 0f);
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        CrystalgolemBullet c = go.AddComponent<CrystalgolemBullet>();
        c.aClip = Clips(2); c.boomFx = FxPrefab; c.attackPerDivi = 10; c.damagedistance = 2f;
        c.targetSparkFx = GameHost.Child(go, "Spark");
        c.targetGroundFx = GameHost.Child(go, "Ground");
        c.lightFx = GameHost.Child(go, "Light");
        c.lightFx.SetActive(false);
        return c;
    }
}
