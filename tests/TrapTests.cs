// Traps and hazards of the battle stages (issue 8): cannons, fences, trains, stones and damage zones.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrapTests : BattleStage
{
    /// A breakable trap (tag Monster) with its HP bar and damage numbers.
    static T Trap<T>(GameObject parent, float x, float z, int health) where T : MonoBehaviour
    {
        GameObject go = Kid(parent, "Trap", x, 0f, z);
        go.tag = "Monster";
        go.AddComponent<Animation>();
        GameHost.Child(go, "EnemyCanvas");
        Image bar = go.AddComponent<Image>();
        T trap = go.AddComponent<T>();
        foreach (string f in new string[] { "health", "maxHealth" }) typeof(T).GetField(f).SetValue(trap, health);
        typeof(T).GetField("healthBar").SetValue(trap, bar);
        typeof(T).GetField("cbtPrefab").SetValue(trap, Cbt());
        return trap;
    }

    /// A scene object with a trigger box of the given size.
    static GameObject Zone(float x, float y, float z, float size)
    {
        GameObject go = Kid(Root, "Zone", x, y, z);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return go;
    }

    static GameObject Off(GameObject parent, string name)
    {
        GameObject go = Kid(parent, name, 0f, 0f, 0f);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void ACannonShootsTheHeroInRangeAndBreaksForLootAndExp()
    {
        Stage();
        Data.skill01Number = 1; // healing pet
        Wake();
        GameObject root = Kid(Root, "CannonRoot", 0f, 0f, 30f);
        root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        TrapOneCannon cannon = Trap<TrapOneCannon>(root, 0f, 0f, 60);
        cannon.cannonRoot = root; cannon.attackPerDivi = 10; cannon.attackTime = 2f; cannon.attackRange = 20f; cannon.resultExp = 40;
        cannon.bullet = Shot(10f); cannon.dieFx = Fx; cannon.smokeFx = Off(root, "Smoke");
        cannon.attackPos = Kid(cannon.gameObject, "Muzzle", 0f, 0f, 1f).transform;
        GameHost.Seconds(1f);
        Assert.DoesNotContain("Trap_Ani", cannon.GetComponent<Animation>().played);

        Hero.transform.position = new Vector3(0f, 0f, 12f);
        GameHost.Seconds(3f);
        Assert.Contains("Trap_Ani", cannon.GetComponent<Animation>().played);
        Assert.True(Vector3.Angle(cannon.transform.forward, Hero.transform.position - cannon.transform.position) < 1f);
        cannon.SendMessage("ShootBullet"); // the clip's shot event
        GameHost.Seconds(2.5f);
        Assert.InRange(Took(), Share(10), 3 * Share(10));
        Assert.True(cannon.smokeFx.activeSelf);

        for (int i = 0; i < 40 && cannon.health > 0; i++) Strike(cannon, false);
        GameHost.Frames(1);
        Assert.True(root == null);
        Assert.Equal(1, Scenes.monsterCount);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        Assert.Equal(new int[] { 40, 40 }, new int[] { Data.currentExp, Data.healingMonCurrentExp });
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TrapsCutHitsByUpTo30PercentAndABrokenFenceGivesExpButIsNoKill()
    {
        Stage();
        Wake();
        TrapFance fence = Trap<TrapFance>(Root, 0f, 30f, 5000);
        fence.dieFxPrefab = Fx;
        fence.resultExp = 20;
        for (int i = 0; i < 10; i++)
        {
            int h = fence.health;
            fence.SendMessage("EnemyDamage", 100);
            Assert.InRange(h - fence.health, 70, 100);
            Assert.Equal((h - fence.health).ToString(), Shown(fence).text);
        }
        Assert.True(fence.health > 4000 && fence.health < 4300); // cut on average
        Assert.Equal(fence.health / 5000f, fence.GetComponent<Image>().fillAmount, 4);
        fence.SendMessage("EnemyBulletDamage", 100000);
        GameHost.Frames(1);
        Assert.True(fence == null);
        Assert.Equal(20, Data.currentExp);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        Assert.Equal(0, Scenes.monsterCount);

        TrapGuideCannon guide = Trap<TrapGuideCannon>(Root, 10f, 30f, 10);
        guide.dieFx = Fx;
        guide.isNoneItem = true;
        guide.SendMessage("EnemyUpperDamage", 1000);
        GameHost.Frames(1);
        Assert.True(guide == null);
        Assert.Equal(1, Scenes.monsterCount);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
    }

    [Fact]
    public void CannonsFireOnlyWhileTheHeroIsNearAndAlive()
    {
        Stage();
        Wake();
        TrapFiveCannon five = Trap<TrapFiveCannon>(Root, 0f, 20f, 10);
        five.ObjRoot = five.gameObject; five.bullet = Shot(0f); five.attackTime = 1f; five.RotationSpeed = 0.1f; five.attackPerDivi = 10;
        five.attackPos = new Transform[5];
        for (int i = 0; i < 5; i++) five.attackPos[i] = Kid(five.gameObject, "Muzzle", 0f, 1f, 1f).transform;
        TrapGuideCannon guide = Trap<TrapGuideCannon>(Root, 20f, 0f, 10);
        guide.bullet = Shot(10f); guide.attackTime = 1f; guide.attackRange = 8; guide.attackPerDivi = 10;
        guide.attackPos = Kid(guide.gameObject, "Muzzle", 0f, 1f, 1f).transform;
        Quaternion turned = five.transform.rotation;
        GameHost.Seconds(1f);
        Assert.NotEqual(turned, five.transform.rotation); // it spins while idle
        Assert.Empty(five.GetComponent<Animation>().played);
        Assert.Empty(guide.GetComponent<Animation>().played);

        Hero.transform.position = new Vector3(0f, 0f, 10f);
        GameHost.Frames(2);
        Assert.True(Playing(five, "Trap_Ani"));
        five.SendMessage("ShootBullet");
        GameObject[] shots = GameObject.FindGameObjectsWithTag("Shot");
        Assert.Equal(5, shots.Length);
        Assert.All(shots, delegate (GameObject s) { Assert.InRange(s.GetComponent<UfoBulletProcess>().baseDamage, Share(10), Share(10) * 3 / 2); });
        Assert.InRange(five.RotationSpeed, 0.1f, 0.3f);
        Assert.Empty(guide.GetComponent<Animation>().played);

        Hero.transform.position = new Vector3(14f, 0f, 0f);
        GameHost.Frames(2);
        Assert.True(Playing(guide, "Trap_Ani"));
        Hero.GetComponent<BattlePlayerBase>()._isDie = true;
        int shown = guide.GetComponent<Animation>().played.Count;
        GameHost.Seconds(3f);
        Assert.Equal(shown, guide.GetComponent<Animation>().played.Count);
    }

    [Fact]
    public void TrainsRunAtTheHeroWhileItIsNearTheTrack()
    {
        Stage();
        Wake();
        TrapTrain track = Kid(Root, "Track", 0f, 0f, 0f).AddComponent<TrapTrain>();
        track.rootPos = track.transform; track.attackDistance = 10f; track.spawnTime = 2f;
        track.spawnPos01 = track.spawnPos02 = Kid(Root, "Start", 0f, 0f, 15f).transform;
        track.spawnPos01.rotation = Quaternion.Euler(0f, 180f, 0f);
        GameObject train = track.trainPrefab = EngineLoop.Prefab("Train");
        train.tag = "Train";
        train.AddComponent<Rigidbody>();
        train.AddComponent<SphereCollider>().isTrigger = true;
        train.AddComponent<Animation>();
        train.AddComponent<AudioSource>();
        TrapTrainBullet body = train.AddComponent<TrapTrainBullet>();
        body.isBaseShoot = true; body.bulletspeed = 10f; body.BulletHitTypeFx = body.groundFxPrefab = Fx;
        train.AddComponent<TrapTrainAni>().aClip = new AudioClip("horn");
        Hero.transform.position = new Vector3(0f, 0f, -20f);
        GameHost.Seconds(3f);
        Assert.Null(GameObject.FindGameObjectWithTag("Train"));

        Hero.transform.position = new Vector3(0f, 0f, -5f);
        Assert.True(RunUntil(delegate { return GameObject.FindGameObjectWithTag("Train") != null; }, 2.5f));
        TrapTrainAni horn = GameObject.FindGameObjectWithTag("Train").GetComponent<TrapTrainAni>();
        horn.SendMessage("TrapSoundPlay"); // the clip's event, 20 units off: silent
        Assert.False(horn.GetComponent<AudioSource>().enabled);
        GameHost.Seconds(1.2f);
        horn.SendMessage("TrapSoundPlay");
        Assert.True(horn.GetComponent<AudioSource>().enabled);
        Assert.Single(horn.GetComponent<AudioSource>().played);
        GameHost.Seconds(1f);
        Assert.InRange(Took(), Share(10), Share(10) * 3 / 2);
        Assert.True(horn == null);
    }

    [Fact]
    public void StonesAreThrownAtTheHeroAndBurstOnIt()
    {
        Stage();
        Wake();
        GameObject stone = EngineLoop.Prefab("Stone");
        stone.AddComponent<SphereCollider>().isTrigger = true;
        stone.AddComponent<AllBulletShoot>().boomFx = Fx;
        GameObject zone = Zone(0f, 0f, 0f, 6f);
        StoneShoot shoot = zone.AddComponent<StoneShoot>();
        shoot.attackPerDivi = 1000; shoot.limitTime = 5f; shoot.selfDelTime = 4f; shoot.stone = stone;
        shoot.respawnFx = new GameObject[] { Off(zone, "Fx0"), Off(zone, "Fx1") };
        shoot.startPoints = new Transform[] { Kid(Root, "Sp", 0f, 1f, -8f).transform, Kid(Root, "Sp", 0f, 1f, -8f).transform };
        GameHost.Seconds(2.9f);
        Assert.Equal(0, Took());
        GameHost.Seconds(2f); // the first stone leaves after 3 s and flies 8 units
        int base100 = Data.MaxHp / 1000;
        Assert.InRange(Took(), base100, 2 * base100 - 1);
        Hero.transform.position = new Vector3(20f, 0f, 0f); // out of the zone: no more stones
        GameHost.Seconds(6f);
        Hero.transform.position = Vector3.zero;
        GameHost.Seconds(2f);
        Assert.Equal(0, Took());
        Object.Destroy(zone);

        // A rolling stone hits the hero, another one ends at a StoneWall.
        Roller(0f, 5f, 180f);
        Roller(10f, 0f, 90f);
        Zone(14f, 0f, 0f, 1f).tag = "StoneWall";
        GameHost.Seconds(1.5f);
        Assert.InRange(Took(), 30, 36);
        Assert.Null(Object.FindObjectOfType<StoneShooter>());

        // A stone lobbed at the hero, then one dropped on it.
        GameObject lob = Zone(0f, 0f, 8f, 0.5f);
        StoneBoom boom = lob.AddComponent<StoneBoom>();
        boom.Projectile = boom.transform; boom.boomRoot = lob; boom.deleyTime = 0.2f;
        boom.boomMesh = Kid(lob, "Mesh", 0f, 0f, 0f); boom.boomFx = Off(lob, "Boom");
        GameHost.Seconds(2f);
        Assert.InRange(Took(), 15, 18);
        Assert.True(boom.boomFx.activeSelf && !boom.boomMesh.activeSelf);
        GameObject drop = Kid(Root, "Drop", 0f, 5f, 0f);
        drop.AddComponent<SphereCollider>().isTrigger = true;
        StoneFx fall = drop.AddComponent<StoneFx>();
        fall.stoneRoot = drop.transform; fall.stoneRotate = Kid(drop, "Rock", 0f, 0f, 0f).transform; fall.keepTime = 5f; fall.attack = 20f;
        fall.stoneMesh = fall.stoneRotate.gameObject; fall.boomFx = Off(drop, "Boom"); fall.stoneAll = drop;
        GameHost.Seconds(1f);
        Assert.InRange(Took(), 20, 24);
        Assert.True(fall.isDown && fall.boomFx.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    static void Roller(float x, float z, float yaw)
    {
        GameObject go = Zone(x, 0f, z, 0.5f);
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        StoneShooter s = go.AddComponent<StoneShooter>();
        s.attack = 30; s.speed = 5f; s.boomFx = Fx;
    }

    [Fact]
    public void HazardsHurtTheHeroWithinTheirReachAndThenGo()
    {
        Stage();
        Wake();
        GameObject fire = Zone(0f, 1f, 0f, 1f), idle = Zone(20f, 1f, 0f, 1f);
        foreach (GameObject go in new GameObject[] { fire, idle })
        {
            FireWall wall = go.AddComponent<FireWall>();
            wall.attack = 10f; wall.keepTime = 0.5f; wall.fireWallRoot = go; wall.boomFx = Off(go, "Boom"); wall.firGround = Kid(go, "Ground", 0f, 0f, 0f);
        }
        GameHost.Seconds(1.2f);
        Assert.InRange(Took(), 10, 12);
        Assert.True(fire == null && idle == null);

        AreaDamage area = Kid(Root, "Area", 0f, 0f, 0f).AddComponent<AreaDamage>();
        area.attackDamage = 10; area.damagedistance = 3f; area.damageTime = 0.5f;
        GameHost.Seconds(5.3f); // eight checks, then it goes
        Assert.InRange(Took(), 8 * 10, 8 * 12);
        Assert.True(area == null);

        GameObject ground = Kid(Root, "FireGround", 0f, 1f, 0f);
        FireGroundBulletPrecess burn = ground.AddComponent<FireGroundBulletPrecess>();
        burn._coll = ground.AddComponent<SphereCollider>();
        burn._coll.isTrigger = true;
        burn.attackPerDivi = 10;
        GoblinScolpionDamage sting = Zone(0f, 1f, 0f, 1f).AddComponent<GoblinScolpionDamage>();
        sting.PlayertHitTypeBFx = Fx;
        GameHost.Seconds(0.5f);
        Assert.InRange(Took(), 2 * Share(10), 3 * Share(10));
        Assert.False(burn._coll.enabled);
        Object.Destroy(sting.gameObject);

        SowDamageProcess sow = Kid(Root, "Sow", 0f, 0f, 2f).AddComponent<SowDamageProcess>();
        sow.attackRange = 3f; sow.attackPerDivi = 10; sow.BulletHitTypeFx = Fx;
        GameHost.Seconds(0.5f);
        Assert.InRange(Took(), Share(10), 3 * Share(10));
        Object.Destroy(sow.gameObject);

        GameObject bomb = Kid(Root, "Bomb", 0f, 1f, 0f), dud = Kid(Root, "Dud", 20f, 1f, 0f);
        foreach (GameObject go in new GameObject[] { bomb, dud })
        {
            BoomProcess b = go.AddComponent<BoomProcess>();
            b._coll = go.AddComponent<SphereCollider>();
            b._coll.isTrigger = true;
            b.attackPerDivi = 1000; b.PlayertHitTypeBFx = Fx; b.boomRoot = go; b.boomMesh = Kid(go, "Mesh", 0f, 0f, 0f); b.boomFx = Off(go, "Boom");
        }
        GameHost.Seconds(0.5f);
        Assert.InRange(Took(), 2 * (Data.MaxHp / 1000), 2 * (Data.MaxHp / 1000) * 11 / 10);
        GameHost.Seconds(3f); // the untouched one bursts by itself after 3 s
        Assert.False(dud.GetComponent<BoomProcess>()._coll.enabled);
        Assert.True(dud.transform.Find("Boom").gameObject.activeSelf);

        GameObject pot = Zone(0f, 0f, 8f, 0.5f);
        ThrowSimulation toss = pot.AddComponent<ThrowSimulation>();
        toss.Projectile = toss.transform; toss.boomRoot = pot; toss.deleyTime = 0.2f; toss.boomMesh = Kid(pot, "Mesh", 0f, 0f, 0f); toss.boomFx = Off(pot, "Boom");
        GameHost.Seconds(2f);
        Assert.InRange(Took(), 15, 18);

        // Props: a spinning blade, a sound that plays once when the hero comes near, an effect that removes itself.
        ShootRotation blade = Kid(Root, "Blade", 0f, 0f, 0f).AddComponent<ShootRotation>();
        blade.isRotationY = true;
        blade.RotationSpeed = 0.09f;
        GameObject speaker = Kid(Root, "Speaker", 0f, 0f, 12f);
        speaker.AddComponent<AudioSource>();
        TargetSound sound = speaker.AddComponent<TargetSound>();
        sound.soundDistance = 10f;
        DeleteObject smoke = Kid(Root, "Smoke", 0f, 0f, 0f).AddComponent<DeleteObject>();
        GameHost.Seconds(1f);
        Assert.Equal(90f, blade.transform.eulerAngles.y, 0);
        Assert.Null(speaker.GetComponent<AudioSource>().played);
        Hero.transform.position = new Vector3(0f, 0f, 5f);
        GameHost.Seconds(1f);
        Assert.Single(speaker.GetComponent<AudioSource>().played);
        Assert.True(smoke == null);
        Assert.Empty(EngineLoop.exceptions);
    }
}
