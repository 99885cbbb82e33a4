// Monsters of the battle stages (issue 8). BattleStage, the scene they live in, is shared with BossTests and TrapTests.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// A battle scene as loaded: the hero (BattlePlayerBase, BattlePlayerInfo), SceneManager, ItemManager, escape points.
public abstract class BattleStage
{
    /// <summary>
    /// These fields are static, so each `Stage` call overwrites them for whatever test runs next.
    /// Every helper that reads them needs `Stage` to have run first.
    /// </summary>
    protected static PlayerData Data;
    protected static GameObject Root, Hero, Exit, Buttons, Stick, Fx;
    protected static ScenesManager Scenes;
    /// <summary>
    /// Holds the hero's HP as it was at the last `Took` call. It is the baseline for the next
    /// difference.
    /// </summary>
    static int _hp;

    /// <summary>
    /// Builds the whole battle scene under `Root` without activating it. Components are added and
    /// wired first, and `Wake` switches the scene on later. `Fx` is made first because the hero's
    /// `hitFxs` and every monster's effects reuse it.
    /// </summary>
    protected static void Stage()
    {
        GameHost.NewEngine();
        Data = GameHost.NewGame();
        Data.MaxHp = 100000; // the hero outlives every test; enemies draw their damage from the level table
        Fx = EngineLoop.Prefab("Fx");
        Fx.AddComponent<DeleteObject>(); // every effect removes itself after 1.5 s
        Root = GameHost.SceneRoot("Battle");
        Hero = Kid(Root, "Player", 0f, 0f, 0f);
        Hero.tag = "Player";
        Hero.AddComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        Hero.AddComponent<Animation>(); Hero.AddComponent<AudioSource>();
        BattlePlayerBase pBase = Hero.AddComponent<BattlePlayerBase>();
        // `aClips` gets six generic clips, and the three hit effects are all the same
        // self-deleting `Fx` prefab.
        pBase.cbtPrefab = Cbt(); pBase.aClips = Clips(6); pBase.hitFxs = new GameObject[] { Fx, Fx, Fx };
        pBase.levelupFx = GameHost.Child(Hero, "LevelUp");
        GameHost.Child(Hero, "EnemyCanvas");
        Kid(Hero, "BulletTarget", 0f, 1f, 0f).tag = "BulletTarget";
        pBase._attackPos = Kid(Hero, "AttackPos", 0f, 0f, 1f).transform;
        Buttons = GameHost.Child(Root, "ControllInfo");
        GameHost.Child(Root, "CoolImage").AddComponent<Image>();
        GameHost.Child(Root, "DieWindow_Root");
        GameObject info = GameHost.Child(Root, "PlayerInfo"), sm = GameHost.Child(Root, "SceneManager"), im = GameHost.Child(Root, "ItemManager");
        (Stick = GameHost.Child(Root, "Stick")).tag = "GameController";
        info.tag = "PlayerInfo"; sm.tag = "SceneManager"; im.tag = "ItemManager";
        BattlePlayerInfo pInfo = info.AddComponent<BattlePlayerInfo>();
        // `GetFields()` with no flags returns only public instance fields. Each one of type `Text`
        // or `Image` gets its own component added to `info`.
        foreach (System.Reflection.FieldInfo f in typeof(BattlePlayerInfo).GetFields()) // its HUD texts and bars
            if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image)) f.SetValue(pInfo, info.AddComponent(f.FieldType));
        pInfo.languageText = GameHost.NewTexts(info, "T", 3);
        sm.AddComponent<AudioSource>();
        Scenes = sm.AddComponent<ScenesManager>();
        // The exit object is stored both in the static `Exit` and in the scenes manager's
        // `exitDoor`.
        Scenes.exitDoor = Exit = GameHost.Child(Root, "Exit");
        GameObject drop = EngineLoop.Prefab("Drop");
        drop.tag = "Drop";
        ItemManager items = im.AddComponent<ItemManager>();
        // `golds` and `fieldItems` share one array holding three copies of the Drop prefab. Every
        // drop therefore carries the "Drop" tag that the tests count.
        items.golds = items.fieldItems = new GameObject[] { drop, drop, drop };
        // This places one escape point at each corner 40 units out. i = 1 gives (40, -40), 2 gives
        // (40, 40), 3 gives (-40, -40) and 4 gives (-40, 40).
        for (int i = 1; i <= 4; i++) Kid(Root, "EscapePos0" + i, i < 3 ? 40f : -40f, 0f, i % 2 == 0 ? 40f : -40f);
    }

    /// <summary>
    /// `Took()` runs after the first frame, so HP changes from setting up, or left from an earlier
    /// test, are not counted later.
    /// </summary>
    protected static void Wake() { Root.SetActive(true); GameHost.Frames(1); Took(); }

    // The hero's HP lost since the last call; Share is the part of its level HP most enemies' damage starts from.
    protected static int Took() { int d = _hp - Data.currentHp; _hp = Data.currentHp; return d; }

    /// <summary>
    /// Integer division of the level's max HP. For example, a max HP of 800 gives `Share(8)` = 100,
    /// so the melee hit checked in the first monster test must fall between 100 and 150.
    /// </summary>
    protected static int Share(int divi) { return Data.GetPlayerLevelData().maxHp / divi; }

    /// <summary>
    /// Runs the engine loop for this much simulated time.
    /// </summary>
    protected static void Wait(float seconds) { GameHost.Seconds(seconds); }

    protected static void HeroAt(float x, float z) { Hero.transform.position = new Vector3(x, 0f, z); }

    /// <summary>
    /// The position is local to the parent. On a root placed at the origin, it is also the world
    /// position.
    /// </summary>
    protected static GameObject Kid(GameObject parent, string name, float x, float y, float z)
    {
        GameObject go = GameHost.Child(parent, name);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The child starts inactive, as the bow's arrow does before it is shot.
    /// </summary>
    protected static GameObject Off(GameObject parent, string name)
    {
        GameObject go = GameHost.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    // A part of a prefab, kept out of the scene like it.
    protected static GameObject Part(GameObject prefab, string name, float x, float y, float z)
    {
        // The part is parented under a prefab that is kept out of the scene. Instantiating the
        // prefab copies it along with its children.
        GameObject go = EngineLoop.Prefab(name);
        go.transform.SetParent(prefab.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The clips are named clip0 to clip(n-1). For monsters, `aClip[1]` is the clip the first test
    /// expects to play once on death.
    /// </summary>
    protected static AudioClip[] Clips(int n)
    {
        AudioClip[] clips = new AudioClip[n];
        for (int i = 0; i < n; i++) clips[i] = new AudioClip("clip" + i);
        return clips;
    }

    // The floating damage number; Shown is the latest one over c.
    protected static GameObject Cbt()
    {
        // The `Text` holds the shown number, and the `Animator` records the trigger ("Hit" or
        // "Crit") each number was started with.
        GameObject p = EngineLoop.Prefab("Cbt");
        p.AddComponent<RectTransform>(); p.AddComponent<Text>(); p.AddComponent<Animator>();
        return p;
    }

    /// <summary>
    /// Newly spawned numbers are added as the last child of EnemyCanvas, so this reads the most
    /// recent one. `Find` returns null when there is no EnemyCanvas child, and `GetChild(-1)`
    /// throws when the canvas is empty.
    /// </summary>
    protected static Text Shown(Component c)
    {
        Transform canvas = c.transform.Find("EnemyCanvas");
        return canvas.GetChild(canvas.childCount - 1).GetComponent<Text>();
    }

    // A monster: AttackPos, EnemyCanvas with HP bar and level text, patrol points (02 and 03 under 01).
    protected static GameObject Body(string name)
    {
        GameObject p = EngineLoop.Prefab(name);
        p.tag = "Monster";
        p.AddComponent<CharacterController>(); p.AddComponent<Animation>(); p.AddComponent<AudioSource>();
        p.AddComponent<NavMeshAgent>(); p.AddComponent<TargetingCheck>();
        Part(p, "AttackPos", 0f, 0f, 1f);
        // PatrolPos01 sits at local (3, 0, 2). PatrolPos02 and PatrolPos03 are offset -3 and -6 on
        // x beneath it, so the three points lie at body-local x = 3, 0 and -3, all at z = 2.
        GameObject canvas = Part(p, "EnemyCanvas", 0f, 2f, 0f), patrol = Part(p, "PatrolPos01", 3f, 0f, 2f);
        // Health is nested under HealthBG to match the "EnemyCanvas/HealthBG/Health" path that the
        // damage test looks up.
        Part(Part(canvas, "HealthBG", 0f, 0f, 0f), "Health", 0f, 0f, 0f).AddComponent<Image>();
        Part(canvas, "Link_LevelText", 0f, 0f, 0f).AddComponent<Text>();
        Part(patrol, "PatrolPos02", -3f, 0f, 0f);
        Part(patrol, "PatrolPos03", -6f, 0f, 0f);
        return p;
    }

    /// <summary>
    /// A melee monster built on the Monster body. It has two clips, an attack reach of 2 units, and
    /// the self-deleting `Fx` for its hit, death and knock-down effects.
    /// </summary>
    protected static EnemyAIProcess Melee(string id)
    {
        EnemyAIProcess ai = Body("Monster").AddComponent<EnemyAIProcess>();
        ai.monsterID = id; ai.monsterNameNumber = 1; ai.aClip = Clips(2); ai.cbtPrefab = Cbt(); ai.attackDist = 2f;
        ai.hitFx = ai.dieFxPrefab = ai.downFxPrefab = Fx;
        return ai;
    }

    /// <summary>
    /// A ranged monster that shoots from up to 8 units. Its arrows leave from the body's AttackPos
    /// at local z = 1.
    /// </summary>
    protected static LongEnemyAIProcess Archer(string id)
    {
        GameObject p = Body("Archer");
        LongEnemyAIProcess a = p.AddComponent<LongEnemyAIProcess>();
        a.monsterID = id; a.monsterNameNumber = 3; a.aClip = Clips(2); a.cbtPrefab = Cbt();
        a.dieFxPrefab = a.downFxPrefab = a.shootSmokePrefab = Fx;
        // `attackPerDivi` = 10 matches the `Share(10)` used as the lower bound of the archer's
        // damage in its test.
        a.attackPerDivi = 10; a.healthPerMulti = 10; a.attackDist = 8f; a.maxTime = 0.5f;
        a.arrowPos = p.transform.Find("AttackPos");
        a.arrowPrefab = Shot(10f);
        return a;
    }

    // A straight shot (UfoBulletProcess): hurts the hero it meets by its base damage and up to as much again.
    protected static GameObject Shot(float speed)
    {
        // Kept out of the scene like other prefabs. The trigger sphere lets the shot report what
        // it meets without being stopped physically.
        GameObject p = EngineLoop.Prefab("Shot");
        p.tag = "Shot";
        p.AddComponent<Rigidbody>();
        p.AddComponent<SphereCollider>().isTrigger = true;
        UfoBulletProcess shot = p.AddComponent<UfoBulletProcess>();
        shot.isBaseShoot = true; shot.bulletspeed = speed; shot.BulletHitTypeFx = shot.groundFxPrefab = Fx;
        return p;
    }

    // A breakable trap (tag Monster) with its HP bar and damage numbers.
    protected static T Trap<T>(GameObject parent, float x, float z, int health) where T : MonoBehaviour
    {
        // A trap sits on the ground at (x, 0, z) under the parent. It gets an EnemyCanvas child so
        // its damage numbers have somewhere to go.
        GameObject go = Kid(parent, "Trap", x, 0f, z);
        go.tag = "Monster";
        go.AddComponent<Animation>();
        GameHost.Child(go, "EnemyCanvas");
        Image bar = go.AddComponent<Image>();
        // The trap scripts have no shared base shown, so their fields are filled by name through
        // `Set`. `health` and `maxHealth` start equal, so the bar starts full.
        return (T)Set(go.AddComponent<T>(), "health", health, "maxHealth", health, "healthBar", bar, "cbtPrefab", Cbt());
    }

    // Sets the named public fields of c (scripts that share field names): "name", value, "name", value...
    protected static Component Set(Component c, params object[] pairs)
    {
        // The pairs are read two at a time, name then value. `GetField` sees only public fields.
        // An unknown name returns null, so the following `SetValue` call throws.
        for (int i = 0; i < pairs.Length; i += 2) c.GetType().GetField((string)pairs[i]).SetValue(c, pairs[i + 1]);
        return c;
    }

    protected static T Put<T>(T prefab, float x, float z) where T : Component
    {
        // Instantiating a component clones its whole GameObject and returns the clone's matching
        // component. The clone stands at ground level with no rotation.
        return (T)Object.Instantiate(prefab, new Vector3(x, 0f, z), Quaternion.identity);
    }

    // The hero steps up behind target facing +z, and its combo (or upper cut) clip's hit event lands.
    protected static void Strike(Component target, bool upper)
    {
        // The hero is placed 1.5 units behind the target on -z. With identity rotation it faces
        // +z, straight at the target.
        Hero.transform.position = target.transform.position - new Vector3(0f, 0f, 1.5f);
        Hero.transform.rotation = Quaternion.identity;
        // `SendMessage` calls the named method on every component of Hero that has it. One frame
        // then lets the hit play out.
        Hero.SendMessage(upper ? "EnemySightProcessAttackUpper" : "EnemySightProcessAttack");
        GameHost.Frames(1);
    }

    /// <summary>
    /// Straight-line distance in 3D, so a height difference also counts.
    /// </summary>
    protected static float Dist(Component a) { return Vector3.Distance(a.transform.position, Hero.transform.position); }

    protected static bool RunUntil(System.Func<bool> done, float seconds)
    {
        // Each frame counts as 0.02 s, so 15 seconds allows up to 750 frames. `done()` is checked
        // once more on return, so a condition met on the last frame still counts.
        for (float t = 0f; t < seconds && !done(); t += 0.02f) GameHost.Frames(1);
        return done();
    }

    /// <summary>
    /// Unlike the MagicBox `Played` helper, this is true only while the clip is running at this
    /// moment.
    /// </summary>
    protected static bool Playing(Component c, string clip) { return c.GetComponent<Animation>().IsPlaying(clip); }
}

public class MonsterTests : BattleStage
{
    [Fact]
    public void ASpawnedMonsterPatrolsChasesAttacksAndDiesForTheHero()
    {
        Stage();
        // The test ends by expecting both pets' exp to receive the kill's 30.
        Data.skill01Number = 2; // fire pet
        Data.skill02Number = 5; // earth pet
        GameObject point = Kid(Root, "SpawnPoint", 0f, 0f, 20f);
        EnemySpawnPoint spawn = point.AddComponent<EnemySpawnPoint>();
        spawn.mobPraps = new GameObject[] { Melee("wolf").gameObject }; // quest 1 hunts wolves
        spawn.spawnPoint = new Transform[] { point.transform };
        // The spawned monster should take `attackPer` 8 as its `attackPerDivi`, the 30 exp, and
        // the gold and item range values, as the assert below checks.
        spawn.lowLevel = 2; spawn.highetLevel = 4; spawn.resultExp = 30; spawn.attackPer = 8; spawn.healthPer = 10; spawn.goldRange = 2; spawn.itemRange = 1;
        Wake();
        Wait(1f);
        // The hero is 20 units from the point, and after a second nothing has spawned.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Monster"));

        // At z = 11 the hero is 9 units from the point. Within two frames one monster appears and
        // the point deactivates.
        HeroAt(0f, 11f);
        GameHost.Frames(2);
        EnemyAIProcess ai = GameObject.FindGameObjectWithTag("Monster").GetComponent<EnemyAIProcess>();
        Assert.False(point.activeSelf);
        Assert.InRange(ai.mLevel, 2, 4);
        // Max health is the hero's attack times (10 + level). For example, at level 3 with attack
        // 20 it is 260.
        Assert.Equal(new int[] { 8, 30, 2, 1, Data.attack * (10 + ai.mLevel) }, new int[] { ai.attackPerDivi, ai.resultExp, ai.resultGoldSelect, ai.resultItemSelect, ai.maxHealth });

        // Out of its 6-unit sight it walks between its patrol points, which lie away from the hero.
        Vector3 start = ai.transform.position;
        Wait(3f);
        Assert.True(ai.isPtrol && Dist(ai) > 6f && start != ai.transform.position);

        // The hero moves to 3 units from the point, and the monster is given up to 15 s to close
        // in and start its Attack clip.
        HeroAt(0f, 17f);
        Assert.True(RunUntil(delegate { return Playing(ai, "Attack"); }, 15f));
        Assert.True(Dist(ai) < ai.attackDist);
        ai.SendMessage("PlayerSightProcessAttack"); // the clip's hit event
        // The hit lands between one and one and a half times `Share(8)`.
        Assert.InRange(Took(), Share(8), Share(8) * 3 / 2);
        GameHost.Frames(1);

        // Four upper cuts launch the monster. The asserts below expect an Airhit and, ten frames
        // later, a backward move of more than 0.5 along its facing.
        for (int i = 0; i < 4; i++) Strike(ai, true);
        Assert.Contains("Airhit", ai.GetComponent<Animation>().played);
        Vector3 launched = ai.transform.position;
        GameHost.Frames(10); // the fourth air hit knocks it back
        Assert.True(Vector3.Dot(ai.transform.position - launched, ai.transform.forward) < -0.5f);
        ai.SendMessage("UpperEnd");
        Assert.False(ai.isUpper);

        // Up to 40 combo strikes, stopping as soon as health reaches 0.
        for (int i = 0; i < 40 && ai.health > 0; i++) Strike(ai, false);
        GameHost.Frames(1);
        Assert.True(ai.isDie);
        // The death clip `aClip[1]` must play exactly once, however many strikes landed.
        Assert.Single(ai.GetComponent<AudioSource>().played, ai.aClip[1]);
        ai.SendMessage("UpperEnd"); // the end of the fall
        GameHost.Frames(1);
        Assert.Null(GameObject.FindGameObjectWithTag("Monster"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        // In order: one kill counted, 30 exp to the hero and to each pet, and one quest kill,
        // since the monster is a wolf.
        Assert.Equal(new int[] { 1, 30, 30, 30, 1 }, new int[] { Scenes.monsterCount, Data.currentExp, Data.fireMonCurrentExp, Data.earthMonCurrentExp, Data.questCount });
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void AMeleeMonsterShotFromAfarChasesTheShooter()
    {
        Stage();
        Wake();
        // The wolf is placed 30 units away, far past the 6-unit sight used in the first test, and
        // after 2 s it has not come closer than 25.
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 30f);
        Wait(2f);
        Assert.True(Dist(ai) > 25f);
        // A single bullet hit from afar is enough for the wolf to close within 3 units in 12 s.
        ai.SendMessage("EnemyBulletDamage", 5);
        Assert.True(RunUntil(delegate { return Dist(ai) < 3f; }, 12f));
    }

    [Fact]
    public void AnArcherAndABowShootTheHeroInRange()
    {
        Stage();
        Wake();
        // At 9 units the archer is just outside its 8-unit reach, so it must step in before its
        // Attack clip plays.
        LongEnemyAIProcess archer = Put(Archer("goblinarc"), 0f, 9f);
        Assert.True(RunUntil(delegate { return Playing(archer, "Attack"); }, 5f));
        archer.SendMessage("ShootArrow"); // the clip's shot event
        Wait(1f);
        // The archer's hit lands between `Share(10)` and three times that.
        Assert.InRange(Took(), Share(10), 3 * Share(10));

        // A bow's own arrow (ArrowShoot) hurts the hero and is parked back on the bow; one that misses is called back after 10 units.
        GameObject bow = Kid(Root, "Bow", 0f, 0f, -6f), shaft = Off(bow, "Arrow");
        shaft.AddComponent<SphereCollider>().isTrigger = true;
        ArrowShoot arrow = shaft.AddComponent<ArrowShoot>();
        // After it returns, the arrow sits on the bow at `xPosition` on x and 0.5 on y, as the
        // assert below checks.
        arrow.enemyPos = bow.transform; arrow.attack = 20; arrow.boomFx = Fx; arrow.xPosition = 0.3f;
        arrow.ShootArrow();
        Assert.True(arrow.transform.parent == null && RunUntil(delegate { return !shaft.activeSelf; }, 2f));
        Assert.InRange(Took(), 20, 24);
        Assert.Same(bow.transform, arrow.transform.parent);
        Assert.Equal(new Vector3(0.3f, 0.5f, 0f), arrow.transform.localPosition);
        // Turned 180°, the bow points away from the hero at z = 0, so this arrow misses and the
        // hero takes nothing.
        bow.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        arrow.ShootArrow();
        Assert.True(RunUntil(delegate { return !shaft.activeSelf; }, 3f));
        Assert.Same(bow.transform, arrow.transform.parent);
        Assert.Equal(0, Took());
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachHitShowsItsNumberACriticalOnlyTheNextAndTheHpBarEmptiesOnOverkill()
    {
        Stage();
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 30f);
        GameHost.Frames(1);
        Image bar = ai.transform.Find("EnemyCanvas/HealthBG/Health").GetComponent<Image>();
        string[] texts = new string[3], triggers = new string[3], dealt = new string[3];
        for (int i = 0; i < 3; i++)
        {
            int before = ai.health;
            // Only the second hit is preceded by a critical. The third is plain again, which shows
            // the critical lasts for one hit.
            if (i == 1) ai.SendMessage("CriticalProcess");
            ai.SendMessage("EnemyDamage", 30);
            dealt[i] = (before - ai.health).ToString();
            texts[i] = Shown(ai).text;
            triggers[i] = Shown(ai).GetComponent<Animator>().triggers[0];
            // After every hit, the bar's fill equals health divided by max health, to four
            // decimals.
            Assert.Equal((float)ai.health / ai.maxHealth, bar.fillAmount, 4);
        }
        Assert.Equal(new string[] { dealt[0], "Criti" + dealt[1], dealt[2] }, texts);
        Assert.Equal(new string[] { "Hit", "Crit", "Hit" }, triggers);
        // An overkill empties the bar to exactly 0, not below.
        ai.SendMessage("EnemyDamage", 100000);
        Assert.Equal(0f, bar.fillAmount);
        Wait(1f);
        // After a second, only HealthBG and Link_LevelText are left under the canvas.
        Assert.Equal(2, ai.transform.Find("EnemyCanvas").childCount); // the numbers are gone, bar and level stay
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void HitsAreCutByUpToHalfAMonstersLevelOr30PercentForATrapAndOnlyBulletsLandInAnUnblockableAttack()
    {
        Stage();
        Wake();
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 3f);
        // At level 20, a hit of 1000 may be cut to as little as 900. The fence may be cut to as
        // little as 700.
        ai.SendMessage("LevelSelect", 20);
        ai.SendMessage("HealthSelect", 2000);
        TrapFance fence = Trap<TrapFance>(Root, 0f, 30f, 5000);
        GameHost.Frames(1);
        bool monsterCut = false, trapCut = false;
        for (int i = 0; i < 10; i++)
        {
            int h = ai.health, f = fence.health;
            ai.SendMessage("EnemyDamage", 1000);
            fence.SendMessage("EnemyDamage", 1000);
            Assert.InRange(h - ai.health, 900, 1000); // level 20: up to 10 % off
            Assert.InRange(f - fence.health, 700, 1000);
            // One cut in ten hits is enough. It shows the reduction is random rather than fixed.
            monsterCut |= h - ai.health < 1000;
            trapCut |= f - fence.health < 900;
        }
        Assert.True(monsterCut && trapCut);

        // While the attack is in progress, melee and upper hits leave health unchanged, and only
        // the bullet hit lowers it.
        Assert.True(RunUntil(delegate { return ai.isAttackProgress; }, 30f));
        int left = ai.health;
        ai.SendMessage("EnemyDamage", 50);
        ai.SendMessage("EnemyUpperDamage", 50);
        Assert.Equal(left, ai.health);
        ai.SendMessage("EnemyBulletDamage", 50);
        Assert.True(ai.health < left);
    }

    [Fact]
    public void MonstersAndCannonsCountAsKillsNotFencesAndOnlyTheQuestMonsterCountsForTheQuest()
    {
        Stage();
        Wake();
        // The monsters and traps stand 10 units apart at z = 30, so each is struck alone.
        EnemyAIProcess wolf = Put(Melee("wolf"), 0f, 30f), goblin = Put(Melee("goblin"), 10f, 30f);
        goblin.isNoneItem = true;
        LongEnemyAIProcess archer = Put(Archer("goblinarc"), -10f, 30f);
        TrapFance fence = Trap<TrapFance>(Root, 20f, 30f, 10);
        TrapGuideCannon cannon = Trap<TrapGuideCannon>(Root, -20f, 30f, 10);
        fence.dieFxPrefab = cannon.dieFx = Fx;
        fence.resultExp = cannon.resultExp = 10;
        GameHost.Frames(1);
        foreach (Component m in new Component[] { wolf, goblin, archer, fence, cannon })
        {
            m.SendMessage("EnemyDamage", 100000);
            GameHost.Frames(1);
            m.gameObject.SendMessage("UpperEnd", SendMessageOptions.DontRequireReceiver); // the monsters' fall ends
            GameHost.Frames(1);
        }
        Assert.Empty(GameObject.FindGameObjectsWithTag("Monster"));
        // Four kills: wolf, goblin, archer and cannon. The fence is not counted.
        Assert.Equal(4, Scenes.monsterCount);
        Assert.Equal(1, Data.questCount); // quest 1: wolves
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Drop").Length); // the goblin drops nothing
        // The fence's 10 exp still reaches the hero, even though it is not counted as a kill.
        Assert.Equal(wolf.resultExp + goblin.resultExp + archer.resultExp + fence.resultExp + cannon.resultExp, Data.currentExp);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void AGolemsHitMarksTheMonsterWhichThenAttacksTheGolem()
    {
        Stage();
        GameObject g = Kid(Root, "Golem", 0f, 0f, 30f);
        g.tag = "Golem";
        g.AddComponent<Animation>();
        g.AddComponent<AudioSource>();
        g.AddComponent<NavMeshAgent>();
        EarthGolemAI golem = g.AddComponent<EarthGolemAI>();
        golem.aClip = Clips(1); golem.dieFx = Fx; golem.attackPos = Kid(g, "AttackPos", 0f, 0f, 1f).transform;
        // GolemPos is placed on the golem itself, at z = 30.
        Kid(Root, "GolemPos", 0f, 0f, 30f);
        Wake();
        // The wolf stands 1.5 units in front of the golem, within reach of the golem's attack.
        EnemyAIProcess ai = Put(Melee("wolf"), 0f, 31.5f);
        GameHost.Frames(1);
        g.SendMessage("EnemyAttack"); // the golem clip's hit event
        Assert.True(ai.GetComponent<TargetingCheck>().isTargeting && ai.health < ai.maxHealth);
        int life = golem.health;
        Assert.True(RunUntil(delegate { return Playing(ai, "Attack"); }, 15f));
        ai.SendMessage("PlayerSightProcessAttack");
        Assert.True(golem.health < life);
        // The wolf's hit goes to the golem, and the hero loses no HP.
        Assert.Equal(0, Took());
        // Turned toward the hero while it is over 100 units away, the wolf keeps the golem.
        HeroAt(0f, -150f);
        // Only checked for running without exceptions.
        ai.SendMessage("TargetChange", "Player");
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TheHerosSightHitsTheLiveMonstersInsideItAndForgetsThoseGoneOrOut()
    {
        GameHost.NewEngine();
        GameObject eye = new GameObject("Sight");
        BoxCollider box = eye.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The trigger is centred on the origin, so it spans x from -2 to 2 and z from -2 to 2.
        box.size = new Vector3(4f, 2f, 4f);
        EnemySight sight = eye.AddComponent<EnemySight>();
        // The barrels stand at x = 1, -1, 0.5 and 10. `broken` is marked dead before the first
        // frame and `far` lies outside the box, so only `a` and `b` are listed, in that order.
        GameObject a = Barrel(1f), b = Barrel(-1f), broken = Barrel(0.5f), far = Barrel(10f);
        broken.GetComponent<EnemyDieCheck>().isEnemyDie = true;
        GameHost.Frames(1);
        Assert.Equal(new List<GameObject> { a, b }, sight.monsterList);

        Object.Destroy(b);
        GameHost.Frames(1);
        // `SightProcess` drops the destroyed `b` from the list and marks the remaining `a` as
        // dead. The out-of-sight barrel is left alone.
        sight.SightProcess();
        Assert.Equal(new List<GameObject> { a }, sight.monsterList);
        Assert.True(a.GetComponent<EnemyDieCheck>().isEnemyDie);
        Assert.False(far.GetComponent<EnemyDieCheck>().isEnemyDie);
        // Moved to x = 10, `a` leaves the trigger, and after a frame the list is empty.
        a.transform.position = new Vector3(10f, 0f, 0f);
        GameHost.Frames(1);
        Assert.Empty(sight.monsterList);
        Assert.Empty(EngineLoop.exceptions);
    }

    static GameObject Barrel(float x)
    {
        // A barrel has its own box collider so it can enter the sight's trigger, and it is tagged
        // Monster like the monsters the sight collects.
        GameObject go = new GameObject("Barrel");
        go.tag = "Monster";
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<BoxCollider>(); go.AddComponent<EnemyDieCheck>(); go.AddComponent<Animation>(); go.AddComponent<BarralBreak>();
        return go;
    }
}
