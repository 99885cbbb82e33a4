// Traps and hazards of the battle stages (issue 8): cannons, trains, stones and damage zones.
using UnityEngine;
using Xunit;

/// <summary>
/// The stage helpers (Stage, Wake, Kid, HeroAt, Wait, Took, Share, Strike, Set and the rest) come
/// from BattleStage. Each test builds its traps under Root and measures what the hero took.
/// </summary>
public class TrapTests : BattleStage
{
    /// <summary>
    /// A cube trigger of side size at (x, y, z) under Root. It serves both as a trigger area and as
    /// a host object for trap scripts.
    /// </summary>
    static GameObject Zone(float x, float y, float z, float size)
    {
        GameObject go = Kid(Root, "Zone", x, y, z);
        BoxCollider box = go.AddComponent<BoxCollider>();
        // As a trigger, the box reports overlaps without blocking movement.
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return go;
    }

    // A trap bullet (TrapTrainBullet, also a train): straight on once it has found the BulletTarget; a share of the hero's HP and up to half more.
    static GameObject Bolt()
    {
        GameObject p = EngineLoop.Prefab("Bolt");
        p.AddComponent<Rigidbody>(); p.AddComponent<SphereCollider>().isTrigger = true; p.AddComponent<Animation>(); p.AddComponent<AudioSource>();
        // Set assigns fields by name, in name/value pairs. At 10 units a second, a bolt needs 1.8
        // s to cover 18 units.
        Set(p.AddComponent<TrapTrainBullet>(), "isBaseShoot", true, "bulletspeed", 10f, "BulletHitTypeFx", Fx, "groundFxPrefab", Fx);
        return p;
    }

    /// <summary>
    /// The damage taken must lie between Share(10) and one and a half times that. For example, if
    /// Share(10) is 50, the range is 50 to 75; integer division drops any half.
    /// </summary>
    static void Hurt() { Assert.InRange(Took(), Share(10), Share(10) * 3 / 2); }

    [Fact]
    public void ACannonShootsTheHeroInRangeAndBreaksForLootAndExp()
    {
        Stage();
        Data.skill01Number = 1; // healing pet
        Wake();
        // The cannon root stands 30 units down the z axis, turned 90 degrees about y, so it has to
        // turn to face the hero.
        GameObject root = Kid(Root, "CannonRoot", 0f, 0f, 30f);
        root.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        TrapOneCannon cannon = Trap<TrapOneCannon>(root, 0f, 0f, 60);
        // With an attack range of 20, the cannon must stay idle for the first second, while the
        // hero is not yet in reach.
        cannon.cannonRoot = root; cannon.attackPerDivi = 10; cannon.attackTime = 2f; cannon.attackRange = 20f; cannon.resultExp = 40;
        cannon.bullet = Bolt(); cannon.dieFx = Fx; cannon.smokeFx = Off(root, "Smoke");
        cannon.attackPos = Kid(cannon.gameObject, "Muzzle", 0f, 0f, 1f).transform;
        Wait(1f);
        Assert.DoesNotContain("Trap_Ani", cannon.GetComponent<Animation>().played);

        // The hero now stands 18 units from the cannon, inside its range of 20.
        HeroAt(0f, 12f);
        Wait(3f);
        Assert.Contains("Trap_Ani", cannon.GetComponent<Animation>().played);
        // The cannon must have turned to face the hero, to within one degree.
        Assert.True(Vector3.Angle(cannon.transform.forward, Hero.transform.position - cannon.transform.position) < 1f);
        cannon.SendMessage("ShootBullet"); // the clip's shot event
        // The bolt leaves the muzzle one unit in front and has about 17 units to cover at 10 a
        // second, so 2.5 s is enough for the hit.
        Wait(2.5f);
        Hurt();
        Assert.True(cannon.smokeFx.activeSelf);

        // The cap of 40 strikes ends the loop even if the cannon never reaches zero health.
        for (int i = 0; i < 40 && cannon.health > 0; i++) Strike(cannon, false);
        GameHost.Frames(1);
        // Comparing with null uses Unity's equality for destroyed objects: breaking the cannon
        // removes its whole root.
        Assert.True(root == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        // Breaking it counts one monster and gives resultExp, 40, both to the hero and to the
        // healing pet chosen above.
        Assert.Equal(new int[] { 1, 40, 40 }, new int[] { Scenes.monsterCount, Data.currentExp, Data.healingMonCurrentExp });
        Wait(1.6f);
        Assert.Null(GameObject.Find("Fx(Clone)")); // hit and death effects remove themselves (DeleteObject)
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void CannonsFireOnlyWhileTheHeroIsNearAndAlive()
    {
        Stage();
        Wake();
        TrapFiveCannon five = Trap<TrapFiveCannon>(Root, 0f, 20f, 10);
        // This cannon spins while idle at RotationSpeed and has five muzzles, so one shot event
        // fires five bullets.
        five.ObjRoot = five.gameObject; five.bullet = Shot(0f); five.attackTime = 1f; five.RotationSpeed = 0.1f; five.attackPerDivi = 10;
        five.attackPos = new Transform[5];
        for (int i = 0; i < 5; i++) five.attackPos[i] = Kid(five.gameObject, "Muzzle", 0f, 1f, 1f).transform;
        // The guide cannon stands at x = 20 with a range of 8.
        TrapGuideCannon guide = Trap<TrapGuideCannon>(Root, 20f, 0f, 10);
        guide.attackTime = 1f; guide.attackRange = 8;
        // The starting rotation is kept to show that the cannon spins while no hero is near.
        Quaternion turned = five.transform.rotation;
        Wait(1f);
        Assert.NotEqual(turned, five.transform.rotation); // it spins while idle
        Assert.Empty(five.GetComponent<Animation>().played);

        // The hero is 10 units from the five-muzzle cannon. It is about 22.4 units from the guide
        // cannon (the square root of 20² + 10²), past its range of 8, so the guide cannon must
        // stay still.
        HeroAt(0f, 10f);
        GameHost.Frames(2);
        Assert.True(Playing(five, "Trap_Ani"));
        five.SendMessage("ShootBullet");
        GameObject[] shots = GameObject.FindGameObjectsWithTag("Shot");
        Assert.Equal(5, shots.Length);
        // Each bullet carries damage in the same range as a bolt hit, between Share(10) and one
        // and a half times that.
        Assert.All(shots, delegate (GameObject s) { Assert.InRange(s.GetComponent<UfoBulletProcess>().baseDamage, Share(10), Share(10) * 3 / 2); });
        Assert.Empty(guide.GetComponent<Animation>().played);

        // The hero is now 6 units from the guide cannon, inside 8, and about 24.4 units from the
        // five-muzzle cannon.
        HeroAt(14f, 0f);
        GameHost.Frames(2);
        Assert.True(Playing(guide, "Trap_Ani"));
        // Once the hero is marked dead, no further attack animation may start, even though three
        // attack periods of 1 s pass.
        Hero.GetComponent<BattlePlayerBase>()._isDie = true;
        int shown = guide.GetComponent<Animation>().played.Count;
        Wait(3f);
        Assert.Equal(shown, guide.GetComponent<Animation>().played.Count);
    }

    [Fact]
    public void TrainsRunAtTheHeroWhileItIsNearTheTrackAndHootWithinTenUnitsAndTheBellRingsOnce()
    {
        Stage();
        Wake();
        // The track stands 20 units down z, turned to face back toward the origin. A train spawns
        // every 1.5 s while the hero is within 10 units.
        TrapTrain track = Kid(Root, "Track", 0f, 0f, 20f).AddComponent<TrapTrain>();
        track.rootPos = track.spawnPos01 = track.spawnPos02 = track.transform;
        track.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        track.attackDistance = 10f; track.spawnTime = 1.5f; track.trainPrefab = Bolt();
        track.trainPrefab.AddComponent<TrapTrainAni>();
        track.gameObject.AddComponent<AudioSource>();
        TargetSound bell = track.gameObject.AddComponent<TargetSound>(); // the crossing bell rings once, when the hero first comes near
        bell.soundDistance = 10f; bell.aClip = new AudioClip("bell");
        // Until the hero comes near, no train spawns and the bell plays nothing.
        Wait(3f);
        Assert.Null(Object.FindObjectOfType<TrapTrainAni>());
        Assert.Null(bell.GetComponent<AudioSource>().played);
        // The hero is now 8 units from the track, inside 10. Waiting up to 1.6 s covers one spawn
        // period of 1.5 s.
        HeroAt(0f, 12f);
        Assert.True(RunUntil(delegate { return Object.FindObjectOfType<TrapTrainAni>() != null; }, 1.6f));
        TrapTrainAni train = Object.FindObjectOfType<TrapTrainAni>();
        train.TrapSoundPlay(); // the clip's event, 8 units off
        Assert.Single(train.GetComponent<AudioSource>().played);
        // Within a second, the train reaches the hero, deals bolt damage and is removed.
        Wait(1f);
        Hurt();
        Assert.True(train == null);
        // The hero leaves and comes back near; the bell must still hold only the one clip it
        // played at first.
        HeroAt(0f, 0f);
        GameHost.Frames(1);
        HeroAt(0f, 12f);
        GameHost.Frames(1);
        Assert.Equal(new AudioClip[] { bell.aClip }, bell.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void StonesAreThrownAtTheHeroAndBurstOnIt()
    {
        Stage();
        Wake();
        GameObject stone = EngineLoop.Prefab("Stone"), zone = Zone(0f, 0f, 0f, 6f);
        stone.AddComponent<SphereCollider>().isTrigger = true;
        stone.AddComponent<AllBulletShoot>();
        StoneShoot shoot = zone.AddComponent<StoneShoot>();
        // attackPerDivi 1000 makes each stone deal between MaxHp/1000 and twice that, less one.
        // For example, a MaxHp of 5000 gives 5 to 9.
        shoot.attackPerDivi = 1000; shoot.limitTime = 5f; shoot.selfDelTime = 4f; shoot.stone = stone;
        shoot.respawnFx = new GameObject[] { Off(zone, "Fx0"), Off(zone, "Fx1") };
        // Both start points lie 8 units behind the zone's centre, which is where the stones fly
        // from.
        shoot.startPoints = new Transform[] { Kid(Root, "Sp", 0f, 1f, -8f).transform, Kid(Root, "Sp", 0f, 1f, -8f).transform };
        // No stone may land within 2.9 s.
        Wait(2.9f);
        Assert.Equal(0, Took());
        Wait(2f); // the first stone leaves 3 s after the hero came in and flies 8 units
        Assert.InRange(Took(), Data.MaxHp / 1000, 2 * Data.MaxHp / 1000 - 1);
        // At x = 20 the hero is well outside the zone, whose half side is 3, so 6 s must pass
        // without damage.
        HeroAt(20f, 0f); // out of the zone: no more stones
        Wait(6f);
        Assert.Equal(0, Took());
        HeroAt(0f, 0f);
        // The zone is removed so that its stones play no part in what follows.
        Object.Destroy(zone);

        // A rolling stone hits the hero, another one ends at a StoneWall; spinning stones (ShootRotation) turn 1000 x RotationSpeed degrees a second about their set axis.
        Roller(0f, 5f, 180f);
        Roller(10f, 0f, 90f);
        // The second roller starts at x = 10 facing +x, so it meets this wall 4 units on instead
        // of the hero.
        Zone(14f, 0f, 0f, 1f).tag = "StoneWall";
        string[] axes = { "isRotationX", "isRotationY", "isRotationZ" };
        Transform[] spin = new Transform[3];
        // RotationSpeed 0.09 gives 1000 × 0.09 = 90 degrees a second, so after 1.5 s each spinner
        // has turned 135 degrees about its own axis.
        for (int i = 0; i < 3; i++) spin[i] = Set(Kid(Root, "Spin", 0f, 0f, 30f).AddComponent<ShootRotation>(), axes[i], true, "RotationSpeed", 0.09f).transform;
        Wait(1.5f);
        for (int i = 0; i < 3; i++) Assert.True(Quaternion.Angle(spin[i].rotation, Quaternion.Euler(i == 0 ? 135f : 0f, i == 1 ? 135f : 0f, i == 2 ? 135f : 0f)) < 1f);
        // The rolling stone's attack of 30 is expected to land as 30 to 36. It starts 5 units away
        // at 5 units a second, so it arrives well within the wait.
        Assert.InRange(Took(), 30, 36);
        // No StoneShooter may be left: the one that hit and the one that met the wall both remove
        // themselves.
        Assert.Null(Object.FindObjectOfType<StoneShooter>());

        // Stones lobbed at the hero (StoneBoom, ThrowSimulation), then one dropped on it (StoneFx).
        foreach (System.Type type in new System.Type[] { typeof(StoneBoom), typeof(ThrowSimulation) })
        {
            // Each lob is hosted on a small trigger 8 units from the hero. The loop runs once with
            // StoneBoom and once with ThrowSimulation, using the same fields.
            GameObject lob = Zone(0f, 0f, 8f, 0.5f);
            Set(lob.AddComponent(type), "Projectile", lob.transform, "boomRoot", lob, "deleyTime", 0.2f, "boomMesh", GameHost.Child(lob, "Mesh"), "boomFx", Off(lob, "Boom"));
            Wait(2f);
            Assert.InRange(Took(), 15, 18);
            Assert.True(lob.transform.Find("Boom").gameObject.activeSelf);
        }
        // The stone starts 5 units above the hero and must come down, burst and deal its attack of
        // 20 (20 to 24) within a second.
        GameObject drop = Kid(Root, "Drop", 0f, 5f, 0f);
        drop.AddComponent<SphereCollider>().isTrigger = true;
        StoneFx fall = drop.AddComponent<StoneFx>();
        fall.stoneRoot = drop.transform; fall.stoneRotate = Kid(drop, "Rock", 0f, 0f, 0f).transform; fall.keepTime = 5f; fall.attack = 20f;
        fall.stoneMesh = fall.stoneRotate.gameObject; fall.boomFx = Off(drop, "Boom"); fall.stoneAll = drop;
        Wait(1f);
        Assert.InRange(Took(), 20, 24);
        Assert.True(fall.isDown && fall.boomFx.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    /// <summary>
    /// A small trigger at (x, 0, z), turned by yaw about y, carrying a StoneShooter with attack 30
    /// and speed 5.
    /// </summary>
    static void Roller(float x, float z, float yaw)
    {
        GameObject go = Zone(x, 0f, z, 0.5f);
        go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        Set(go.AddComponent<StoneShooter>(), "attack", 30, "speed", 5f, "boomFx", Fx);
    }

    [Fact]
    public void HazardsHurtTheHeroWithinTheirReachAndThenGo()
    {
        Stage();
        Wake();
        // Two fire walls are built the same way: one on the hero and one 20 units off, which never
        // touches the hero.
        GameObject fire = Zone(0f, 1f, 0f, 1f), idle = Zone(20f, 1f, 0f, 1f);
        foreach (GameObject go in new GameObject[] { fire, idle })
            Set(go.AddComponent<FireWall>(), "attack", 10f, "keepTime", 0.5f, "fireWallRoot", go, "boomFx", Off(go, "Boom"), "firGround", GameHost.Child(go, "Ground"));
        Wait(1.2f); // the one on the hero bursts, the other one disarms after keepTime
        Assert.InRange(Took(), 10, 12);
        Assert.True(fire == null && idle == null);

        AreaDamage area = Kid(Root, "Area", 0f, 0f, 0f).AddComponent<AreaDamage>();
        area.attackDamage = 10; area.damagedistance = 3f; area.damageTime = 0.5f;
        Wait(5.3f); // eight checks, then it goes
        // Eight checks of 10 damage are expected to total 80 to 96, that is, up to a fifth more
        // for each check.
        Assert.InRange(Took(), 8 * 10, 8 * 12);
        Assert.True(area == null);

        GameObject ground = Kid(Root, "FireGround", 0f, 1f, 0f);
        SphereCollider burn = ground.AddComponent<SphereCollider>();
        burn.isTrigger = true;
        // The fire ground hits once: its trigger collider is expected to be switched off
        // afterwards.
        Set(ground.AddComponent<FireGroundBulletPrecess>(), "_coll", burn, "attackPerDivi", 10);
        GameObject sting = Zone(0f, 1f, 0f, 1f), sow = Kid(Root, "Sow", 0f, 0f, 2f);
        sting.AddComponent<GoblinScolpionDamage>().PlayertHitTypeBFx = Fx;
        Set(sow.AddComponent<SowDamageProcess>(), "attackRange", 3f, "attackPerDivi", 10, "BulletHitTypeFx", Fx);
        Wait(0.5f); // one hit each, the sow's first tick
        // Three sources hit once each, so about three shares of HP; the upper bound of six shares
        // leaves headroom for each hit's spread.
        Assert.InRange(Took(), 3 * Share(10), 6 * Share(10));
        Assert.False(burn.enabled);
        Object.Destroy(sting);
        Object.Destroy(sow);

        GameObject bomb = Kid(Root, "Bomb", 0f, 1f, 0f);
        SphereCollider fuse = bomb.AddComponent<SphereCollider>();
        fuse.isTrigger = true;
        // With attackPerDivi 1000, the bomb is expected to deal twice MaxHp/1000, up to a tenth
        // more, and to show its burst effect.
        Set(bomb.AddComponent<BoomProcess>(), "_coll", fuse, "attackPerDivi", 1000, "PlayertHitTypeBFx", Fx, "boomRoot", bomb, "boomMesh", GameHost.Child(bomb, "Mesh"), "boomFx", Off(bomb, "Boom"));
        Wait(0.5f);
        Assert.InRange(Took(), 2 * (Data.MaxHp / 1000), 2 * (Data.MaxHp / 1000) * 11 / 10);
        Assert.True(bomb.transform.Find("Boom").gameObject.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }
}
