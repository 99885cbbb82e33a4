// Bosses of the battle stages (issue 8): intro, fight, death, and the bosses' bullets and area attacks.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its scene with the BattleStage helpers and advances it with Wait or
/// GameHost.Frames. Most tests end by checking that EngineLoop recorded no exceptions.
/// </summary>
public class BossTests : BattleStage
{
    // The stage plus the boss camera rig, the gem box manager and, given a boss name, the intro on the SceneManager.
    static BossCameraSet BossStage(string bossName)
    {
        Stage();
        GameHost.Child(Root, "BossCamRotate").AddComponent<Animation>();
        // The first test reads this range of 3 back from the plain boss's single gem box. The
        // final boss's boxes report its own finalBossGemRange instead.
        GameHost.Child(Root, "GemBoxManager").AddComponent<GemBoxManager>().gemSelectRange = 3;
        // A null name leaves the SceneManager without a BossCameraSet, for tests that need the
        // boss rig but no intro.
        if (bossName == null) return null;
        BossCameraSet intro = Scenes.gameObject.AddComponent<BossCameraSet>();
        // The intro gets the exit door, the controls and the name it shows. The first test reads
        // Buttons, Stick and these texts back to follow the intro's phases.
        intro.exitDoor = Exit; intro.bossnameText = bossName; intro.buttons = Buttons; intro.stick = Stick;
        intro.areaName = GameHost.NewText(Root, "AreaName");
        intro.bossName = GameHost.NewText(Root, "BossName");
        intro.bossTextRoot = GameHost.Child(Root, "BossText");
        // camMoveSmooth sits on CameraRoot, which has an Offset child. The first test expects it
        // disabled during the intro and following the hero afterwards.
        GameObject cam = GameHost.Child(Root, "CameraRoot");
        intro.camMoveSmooth = cam.AddComponent<CameraMoveSmooth>();
        intro.cameraOffset = GameHost.Child(cam, "Offset").transform;
        return intro;
    }

    static BossUFOAIProcess Boss()
    {
        BossUFOAIProcess b = Body("Boss").AddComponent<BossUFOAIProcess>();
        // The three attack names set below are the clips the first test waits for.
        b.monsterID = "goblinbossa"; b.monsterNameNumber = 5; b.aClip = Clips(4); b.cbtPrefab = Cbt();
        b.attack01 = "Attack01"; b.attack02 = "Attack02"; b.attack03 = "Attack03";
        b.dieFxPrefab = b.hitDelFxPrefab = b.groundfx = b.groundDamageFxPrefab = Fx;
        // healthPerMulti 5 appears in the first test's maxHealth expectation.
        b.attackDist = 2.5f; b.attackPerDivi = 10; b.healthPerMulti = 5;
        b.resultGemBox = EngineLoop.Prefab("GemBox");
        // The Monster tag lets GemBoxes find spawned boxes with FindGameObjectsWithTag.
        b.resultGemBox.tag = "Monster";
        b.resultGemBox.AddComponent<AudioSource>(); b.resultGemBox.AddComponent<GemboxProcess>();
        return b;
    }

    static List<GemboxProcess> GemBoxes()
    {
        List<GemboxProcess> list = new List<GemboxProcess>();
        // Boxes are looked up by tag rather than kept from the spawn, so the list holds whatever
        // copies exist when it is called. The GemboxProcess check keeps other Monster-tagged
        // objects, such as the boss, out of it.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Monster"))
            if (go.GetComponent<GemboxProcess>() != null) list.Add(go.GetComponent<GemboxProcess>());
        return list;
    }

    static GameObject BossBullet(GameObject go)
    {
        // The bullet gets its own trigger collider, handed over through bullet.coll, so the
        // werewolf volley needs no further setup per bullet.
        SphereCollider coll = go.AddComponent<SphereCollider>();
        coll.isTrigger = true;
        EnemyBossBullet bullet = go.AddComponent<EnemyBossBullet>();
        bullet.coll = coll; bullet.attackPerDivi = 10; bullet.BulletHitTypeFx = Fx;
        return go;
    }

    /// <summary>
    /// Passes when the reading from Took() lies between Share(10) and four times it. The werewolf
    /// check widens this band to three hits.
    /// </summary>
    static void Hurt() { Assert.InRange(Took(), Share(10), 4 * Share(10)); }

    [Fact]
    public void TheIntroNamesAreaAndBossThenTheBossFightsTheHeroAndLeavesAGemBox()
    {
        BossCameraSet intro = BossStage("고블린 검사");
        // Language 1 is paired with the english column of rows 248 and 249, which the intro texts
        // are checked against.
        Data.selectLanguage = 1;
        Data.questLevel = 5; // quest 5 hunts the goblin swordsman
        EnemyBossSpawnPoint spawn = GameHost.Child(Root, "BossPoint").AddComponent<EnemyBossSpawnPoint>();
        spawn.bossMonsterPrefab = Boss().gameObject;
        spawn.baseBossMonsterNum = 2; spawn.bossMonsterSelectNum = 1;
        // The two spawn positions are 25 units either side of the origin along z.
        spawn.bossMonsterPos = new Transform[] { Kid(Root, "P0", 0f, 0f, 25f).transform, Kid(Root, "P1", 0f, 0f, -25f).transform };
        // With both level bounds at 3 the level cannot vary, which keeps the maxHealth expectation
        // fixed: for an attack of 10 it is 10 * (5 + 3) = 80.
        spawn.lowLevel = spawn.highetLevel = 3; spawn.resultExp = 50; spawn.attackPer = 10; spawn.healthPer = 5;
        Wake();
        // One frame is enough for the intro to fill in the area and boss names and hide the
        // controls.
        GameHost.Frames(1);
        LangaugeLevelData table = DataManager.Instance.languageLevelData;
        Assert.Equal(table.Languagelist[248].english + table.Languagelist[249].english, intro.areaName.text + intro.bossName.text);
        Assert.True(intro.bossTextRoot.activeSelf);
        Assert.False(Buttons.activeSelf || Stick.activeSelf || intro.camMoveSmooth.enabled);
        BossUFOAIProcess boss = GameObject.FindGameObjectWithTag("Monster").GetComponent<BossUFOAIProcess>();
        Assert.Equal(Data.attack * (5 + 3), boss.maxHealth);
        // The intro's end falls between 4.5 s and 5.1 s. Before it, Dist(boss) stays above 20;
        // after it, the text is gone and the controls, camera and chase are back.
        Wait(4.5f);
        Assert.True(Dist(boss) > 20f); // it waits for the fight

        Wait(0.6f);
        Assert.False(intro.bossTextRoot.activeSelf);
        Assert.True(Buttons.activeSelf && Stick.activeSelf && intro.ischase && intro.camMoveSmooth.enabled && boss.isBossBattleStart);
        // The hero is moved to negative z, so a camera at negative z shows it has resumed
        // following.
        HeroAt(0f, -3f);
        GameHost.Frames(5);
        Assert.True(intro.camMoveSmooth.transform.position.z < 0f); // the camera follows the hero again

        // Runs up to 20 s of frames until any attack clip plays. The clip never fires its own
        // event, so the hit event is sent by hand next.
        Assert.True(RunUntil(delegate { return Playing(boss, "Attack01") || Playing(boss, "Attack02") || Playing(boss, "Attack03"); }, 20f));
        // Took() is called before the hit so that Hurt sees only this attack's damage.
        Took();
        boss.SendMessage("PlayerSightProcessAttack"); // the clip's hit event
        Hurt();

        // At most 40 strikes, stopping once health reaches zero, so a boss that outlasts them
        // fails on the Die check rather than looping.
        for (int i = 0; i < 40 && boss.health > 0; i++) Strike(boss, false);
        GameHost.Frames(1);
        Assert.True(Playing(boss, "Die"));
        boss.SendMessage("EnemyDie"); // the end of the Die clip
        GameHost.Frames(1);
        // Exactly one gem box spawns, and it carries the manager's range of 3.
        Assert.Equal(3, Assert.Single(GemBoxes()).gemSelectRange);
        // 50 is the spawn point's resultExp. The quest count rises to 1, and no monster is left
        // counted.
        Assert.Equal(new int[] { 50, 1, 0 }, new int[] { Data.currentExp, Data.questCount, Scenes.monsterCount });
        // A boss that is not final leaves the exit closed, unlike the final boss in the next test.
        Assert.False(Exit.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheFinalBossTakesItsMinionsDownOpensTheExitAndLeavesItsResultBoxes()
    {
        BossCameraSet intro = BossStage("크리스탈골렘");
        // MiddleBossCreate spawns its minion at its own position, which is checked below as (8, 0,
        // 30).
        MiddleBossCreate middle = Kid(Root, "MiddleBoss", 8f, 0f, 30f).AddComponent<MiddleBossCreate>();
        GameObject minion = Melee("goblin").gameObject;
        // The same goblin body fills all three slots, and only one guard is looked up.
        middle.middleBoss = new GameObject[] { minion, minion, minion };
        Wake();
        EnemyAIProcess guard = Object.FindObjectOfType<EnemyAIProcess>();
        Assert.Equal(new Vector3(8f, 0f, 30f), guard.transform.position);
        BossUFOAIProcess boss = Put(Boss(), 0f, 30f);
        // Every result box is checked against finalBossGemRange 4 and finalBossPos at z 10.
        boss.isFinalBoss = true; boss.finalBossGemRange = 4; boss.finalBossPos = Kid(Root, "FinalBossPos", 0f, 0f, 10f).transform;
        // The original GemBox prefab is kept before resultGemBox is swapped for the Result prefab,
        // so the result's gemBoxs still spawn gem boxes.
        GameObject gemBox = boss.resultGemBox, result = boss.resultGemBox = EngineLoop.Prefab("Result");
        FinalBossResultProcess boxes = result.AddComponent<FinalBossResultProcess>();
        boxes.gemBoxs = new GameObject[] { gemBox };
        boxes.gemSpawnFx = Fx;
        boxes.gemPos = new Transform[3];
        // There are three gem positions, at x 0, 2 and 4 under the result. Three boxes come out,
        // each at z 10.
        for (int i = 0; i < 3; i++) boxes.gemPos[i] = Part(result, "Gem", 2f * i, 0f, 0f).transform;
        GameHost.Frames(1);

        // A single EnemyDamage of 100000 stands in for the hero's strikes, and EnemyDie stands in
        // for the end of the Die clip.
        boss.SendMessage("EnemyDamage", 100000);
        GameHost.Frames(1);
        boss.SendMessage("EnemyDie");
        GameHost.Frames(2);
        // The final boss's death sets isBossFinish, opens the exit and kills the guard.
        Assert.True(intro.isBossFinish && Exit.activeSelf && guard.isDie);
        List<GemboxProcess> left = GemBoxes();
        Assert.Equal(3, left.Count);
        Assert.All(left, delegate (GemboxProcess box) { Assert.Equal(4, box.gemSelectRange); Assert.Equal(10f, box.transform.position.z, 3); });
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheFirstEscapeOfAMonsterAndOfABossLastsItsDrawnOneToThreeSeconds()
    {
        BossStage(null);
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 30f);
        BossUFOAIProcess boss = Put(Boss(), 30f, 30f);
        GameHost.Frames(2);
        ai.isEscape = boss.isEscape = true; // as their SelectAction sets it on a low roll
        int monsterFrames = 0, bossFrames = 0;
        // Over 200 frames, each frame on which a flag is still set adds one to that fighter's
        // count.
        for (int i = 0; i < 200; i++)
        {
            GameHost.Frames(1);
            if (ai.isEscape) monsterFrames++;
            if (boss.isEscape) bossFrames++;
        }
        // 49 to 150 frames is the one-to-three-second range the test name gives, with a frame of
        // slack at the low end.
        Assert.InRange(monsterFrames, 49, 150);
        Assert.InRange(bossFrames, 49, 150);
    }

    [Fact]
    public void BossBulletsAndAreaAttacksHurtTheHeroOnlyWithinReachAndEachPoisonCloudLandsOnItsOwnSpot()
    {
        BossStage(null);
        Wake();
        BossUFOAIProcess boss = Put(Boss(), 0f, 40f);
        boss.misileFxPrefab = Shot(8f);
        boss.misileFxPrefab.GetComponent<UfoBulletProcess>().isGuided = true;
        boss.misilePos = new Transform[] { Kid(Root, "M0", 0f, 1f, 10f).transform }; // facing away from the hero
        GameHost.Frames(1);
        // AttackMisile01 is sent directly, as its clip event would send it.
        boss.SendMessage("AttackMisile01");
        Wait(3f); // the guided missile turns round and finds the hero
        Hurt();
        // No Shot-tagged object is left once the missile has hit.
        Assert.Null(GameObject.FindGameObjectWithTag("Shot"));

        GameObject cloud = boss.posionFxPrefab = EngineLoop.Prefab("Poison");
        // The Poison tag lets the clouds spawned from this prefab be found and counted.
        cloud.tag = "Poison";
        PoisionBulletProcess poison = cloud.AddComponent<PoisionBulletProcess>();
        // With attackRange 3 and spots 10 apart, at most one cloud reaches any point. The two
        // waits below add up to 2.15 s, past delayTime 2, after which no cloud is left.
        poison.attackRange = 3f; poison.attackPerDivi = 10; poison.delayTime = 2f; poison.posionDelFx = poison.BulletHitTypeFx = Fx;
        boss.posionAttackPos = new Transform[5];
        for (int i = 0; i < 5; i++) boss.posionAttackPos[i] = Kid(Root, "Posion", 10f * i, 0f, 0f).transform;
        GameHost.Frames(1);
        // Each AttackPosion message spawns one cloud. The sorted x values 0 to 40 show that each
        // cloud used a different posionAttackPos.
        foreach (string n in new string[] { "01", "02", "03", "04", "05" }) boss.SendMessage("AttackPosion" + n);
        List<float> spots = new List<float>();
        foreach (GameObject c in GameObject.FindGameObjectsWithTag("Poison")) spots.Add(c.transform.position.x);
        spots.Sort();
        Assert.Equal(new List<float> { 0f, 10f, 20f, 30f, 40f }, spots);
        Wait(0.55f); // one tick; only the cloud on the hero reaches it
        Hurt();
        Wait(1.6f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Poison"));
        // The reading is taken here so the lightning checks below see only lightning damage.
        Took();

        // Crystal golem lightning strikes a second after it shows, within damagedistance only.
        Lightning(10f);
        // With damagedistance 2, the strike at x 10 takes nothing, while the one at x 0 falls
        // within the Hurt band.
        Wait(1.1f);
        Assert.Equal(0, Took());
        Lightning(0f);
        Wait(1.1f);
        Hurt();

        // The werewolf's three bullets come delayTime apart, each hurting the hero once.
        GameObject volley = Off(Root, "Volley");
        WerewolfBulletProcess wolf = volley.AddComponent<WerewolfBulletProcess>();
        wolf.delayTime = 0.5f;
        wolf.bulletObjects = new GameObject[3];
        // Each bullet is built inactive under the still inactive volley, with the trigger collider
        // from BossBullet.
        for (int i = 0; i < 3; i++) wolf.bulletObjects[i] = BossBullet(Off(volley, "B"));
        // Activating the volley starts it. With delayTime 0.5, all three bullets have come by the
        // 1.1 s wait.
        volley.SetActive(true);
        Wait(1.1f);
        // Each hit lies between Share(10) and 4 * Share(10), so three hits make 3 to 12 shares.
        Assert.InRange(Took(), 3 * Share(10), 12 * Share(10));
        Wait(2.1f);
        // Unity's null comparison is true for a destroyed object, so this checks that the volley
        // removed itself.
        Assert.True(volley == null);
        Assert.Empty(EngineLoop.exceptions);
    }

    static void Lightning(float x)
    {
        // The object is built inactive and activated only after its fields are set, since Unity
        // does not run Awake or OnEnable on an inactive object.
        GameObject go = Off(Root, "Lightning");
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<AudioSource>();
        CrystalgolemBullet c = go.AddComponent<CrystalgolemBullet>();
        c.aClip = Clips(2); c.boomFx = Fx; c.attackPerDivi = 10; c.damagedistance = 2f;
        c.targetSparkFx = c.targetGroundFx = c.lightFx = GameHost.Child(go, "Light");
        go.SetActive(true);
    }

    [Fact]
    public void HomingMissilesFlyAtTheHeroAndHurtItOnContactOrBurstWhenTheirTimeIsUp()
    {
        Stage();
        Wake();
        Kid(Hero, "SkelBoom", 0f, 1f, 0f).tag = "SkelBoom"; // the skeleton missile's mark, here on the hero
        // Two missiles start from x 6 and x -6 at speed 8, each with attack 30.
        Component guided = Missile(typeof(GuidedMissaile), 6f, 8f), skel = Missile(typeof(SkelMissaile), -6f, 8f);
        Wait(2f);
        // Two hits of 30 make 60, and the bound of 72 leaves 6 of slack per hit.
        Assert.InRange(Took(), 2 * 30, 2 * 36);
        Assert.True(Burst(guided) && Burst(skel));
        Wait(2f);
        // After two more seconds both components are destroyed, which Unity's null comparison
        // reports.
        Assert.True(guided == null && skel == null);

        // Too slow to reach their marks: the skeleton missile (now nearer another SkelBoom) bursts by itself after 3.5 s, the guided one after its stayTime.
        Kid(Root, "SkelBoom", -30f, 1f, -20f).tag = "SkelBoom";
        // At speed 2 from x ±30, neither reaches its mark in time. The skeleton missile bursts
        // between 3.4 s and 3.6 s, the guided one between 3.6 s and 4.1 s.
        guided = Missile(typeof(GuidedMissaile), 30f, 2f);
        skel = Missile(typeof(SkelMissaile), -30f, 2f);
        Wait(3.4f);
        Assert.False(Burst(guided) || Burst(skel));
        Wait(0.2f);
        Assert.True(Burst(skel) && !Burst(guided));
        Wait(0.5f);
        Assert.True(Burst(guided));
        // A missile that bursts on its timer takes nothing from the hero.
        Assert.Equal(0, Took());
        Assert.True(guided.transform.position.x < 25f && skel.transform.position.z < -4f); // each was flying at its own mark
        Assert.Empty(EngineLoop.exceptions);
    }

    static Component Missile(System.Type type, float x, float speed)
    {
        // Each missile starts at height 1 on the given x, at z 0, with a Rigidbody and a trigger
        // BoxCollider.
        GameObject go = Kid(Root, "Missile", x, 1f, 0f);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        // Set takes name and value pairs, so one helper fills both missile types. boomFx starts
        // inactive, and Burst later expects it shown.
        return Set(go.AddComponent(type), "velocity", speed, "attack", 30f, "fuseDelay", 0.2f, "misssleRootMod", go, "missaileMesh", GameHost.Child(go, "Mesh"), "boomFx", Off(go, "Boom"));
    }

    // The missile has burst: its mesh is hidden and its blast shown.
    static bool Burst(Component m) { return m.transform.Find("Boom").gameObject.activeSelf && !m.transform.Find("Mesh").gameObject.activeSelf; }

    [Fact]
    public void SparksStrikeTheHeroEveryRepeatTimeWithinReachUnlessTheRouletteIsUp()
    {
        Stage();
        Wake();
        AutoSparkAttack auto = GameHost.Child(Root, "Sparks").AddComponent<AutoSparkAttack>();
        auto.rSystem = Off(Root, "Roulette").AddComponent<RulletSystem>();
        auto.repeatTime = 4f;
        GameObject root = auto.targetSparkRoot = Off(Root, "SparkRoot"), sparkGo = GameHost.Child(root, "Spark");
        // HideCheck on the spark root is given the hero's transform, and the root is found at the
        // hero's position once shown.
        HideCheck hide = root.AddComponent<HideCheck>();
        hide.playrPos = Hero.transform;
        hide.targetSparkFxs = new GameObject[] { sparkGo };
        sparkGo.AddComponent<AudioSource>();
        TargetSpark spark = sparkGo.AddComponent<TargetSpark>();
        // attackDamage 33 is the exact damage expected from one strike. damagedistance 2 is the
        // reach the hero later steps out of.
        spark.aClip = Clips(2); spark.boomFx = Fx; spark.attackDamage = 33; spark.damagedistance = 2f;
        spark.targetSparkFx = spark.targetGroundFx = spark.lightFx = GameHost.Child(Root, "SparkFx");
        HeroAt(5f, 5f);
        Wait(4.8f);
        // At 4.8 s nothing is shown yet.
        Assert.False(root.activeSelf);
        Wait(1.4f); // shown at 5 s on the hero, struck a second later
        Assert.Equal(Hero.transform.position, root.transform.position);
        Assert.Equal(33, Took());
        Wait(2.9f); // hidden at 8 s, shown again at 9 s; the hero steps out of reach before the strike
        Assert.True(root.activeSelf);
        // From HeroAt(5f, 5f) to HeroAt(0f, 0f) is about 7.07 along the two given axes, beyond
        // damagedistance 2.
        HeroAt(0f, 0f);
        Wait(1f);
        Assert.Equal(0, Took());
        auto.rSystem.isStop = true; // the roulette is up
        Wait(4f);
        // With isStop set, the spark root is hidden after the next repeat interval.
        Assert.False(root.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }
}
