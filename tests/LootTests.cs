// Drops and pickups (issue 9): barrels, boxes, gravestones and gem boxes break into their drops, the hero
// walking into a drop is paid its coins, material or jewel with a label, and spawners place their boxes,
// boss items and mushrooms.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LootTests
{
    /// <summary>A pickup prefab: a trigger with ItemCompensation and the given flag set.</summary>
    static GameObject Drop(string name, string flag)
    {
        // Tagged Drop so spawned copies show up in Drops(); the trigger collider lets the hero
        // walk into it.
        GameObject p = EngineLoop.Prefab(name);
        p.tag = "Drop";
        p.AddComponent<BoxCollider>().isTrigger = true;
        ItemCompensation c = p.AddComponent<ItemCompensation>();
        c.pickUpItemFx = EngineLoop.Prefab("PickUpFx");
        // flag names a public bool field of ItemCompensation; setting it to true picks what this
        // drop pays.
        typeof(ItemCompensation).GetField(flag).SetValue(c, true);
        return p;
    }

    static GameObject Plain(string name, string tag)
    {
        GameObject p = EngineLoop.Prefab(name);
        p.tag = tag;
        return p;
    }

    static GameObject[] Plains(string name, int count)
    {
        GameObject[] list = new GameObject[count];
        // Names run from name0 to name(count-1), so a clone's name shows which index was picked,
        // e.g. "Stuff2(Clone)".
        for (int i = 0; i < count; i++) list[i] = Plain(name + i, "Drop");
        return list;
    }

    static GameObject[] Drops() { return GameObject.FindGameObjectsWithTag("Drop"); }

    static GameObject At(GameObject parent, string name, float x, float z)
    {
        GameObject go = GameHost.Child(parent, name);
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>
    /// Both are renewed by NewStage. _seen keeps a label that stays under EnemyCanvas for several
    /// frames from being recorded more than once.
    /// </summary>
    static List<string> _labels;
    static HashSet<Transform> _seen;

    /// <summary>Holds the stick forward until the hero is past z, keeping every label shown on the way.</summary>
    static void WalkTo(StageTests.Stage s, float z)
    {
        CFInput.SetAxis("Vertical", 1f);
        // Steps at most 500 frames, so a hero that never gets past z ends the loop and the
        // caller's assertions fail instead of the test hanging.
        for (int i = 0; i < 500 && s.hero.transform.position.z < z; i++)
        {
            GameHost.Frames(1);
            // Each child of the hero's EnemyCanvas is a label; the first time one appears, its
            // Text is recorded, keeping the order in which labels appeared.
            foreach (Transform t in s.hero.transform.Find("EnemyCanvas"))
                if (_seen.Add(t)) _labels.Add(t.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }
        // Releases the stick and lets two more frames run before the caller checks the results.
        CFInput.ResetAxes();
        GameHost.Frames(2);
    }

    static StageTests.Stage NewStage()
    {
        // Each test gets a fresh engine and empty label lists, then a stage built by StageTests.
        GameHost.NewEngine();
        _labels = new List<string>();
        _seen = new HashSet<Transform>();
        return StageTests.Build(1);
    }

    [Fact]
    public void TheHeroBreaksABarrelAndPicksUpItsCoins()
    {
        StageTests.Stage s = NewStage();
        // The barrel stands 1.5 units ahead on z, where WalkTo later takes the hero, and is tagged
        // Monster like an enemy.
        GameObject barrel = At(s.root, "Barrel", 0f, 1.5f);
        barrel.tag = "Monster";
        barrel.AddComponent<Animation>();
        barrel.AddComponent<EnemyDieCheck>();
        CreateItem loot = barrel.AddComponent<CreateItem>();
        loot.stuffs = new GameObject[] { Drop("Coins", "isCoins"), Drop("Wood", "isWood"), Drop("Ruby", "isRuby") };
        BarralBreak breaker = barrel.AddComponent<BarralBreak>();
        breaker.breakFxs = new AudioClip("Break");
        // Cleared so that the first sound played at a point is the barrel's break sound.
        AudioSource.playedAtPoint.Clear();
        Random.InitState(3);
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 0);
        Assert.Equal(2, loot._randomNum); // seed 3: the barrel's roll is a coin drop
        int gold = s.data.gold;

        // The first press of a scene only starts the count; held, the next swing is ComboA.
        s.info.AttackButtonOn();
        // Holds attack for at most 60 frames, until ComboA starts playing.
        for (int i = 0; i < 60 && !s.hero.GetComponent<Animation>().IsPlaying("ComboA"); i++) GameHost.Frames(1);
        s.info.AttackButtonOff();
        Assert.Contains("ComboA", s.hero.GetComponent<Animation>().played);
        // The swing's hit is sent to the hero directly; it marks the barrel dead and plays its
        // break sound at a point.
        s.hero.SendMessage("EnemySightProcessAttack");
        Assert.True(barrel.GetComponent<EnemyDieCheck>().isEnemyDie);
        Assert.Equal(breaker.breakFxs, AudioSource.playedAtPoint[0]);
        GameHost.Frames(1);
        Assert.Contains("Break", barrel.GetComponent<Animation>().played);
        // The break animation's result message spawns the rolled drop, and one frame later the
        // barrel is destroyed.
        barrel.SendMessage("BarralBreakResult");
        GameHost.Frames(1);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(barrel == null);
        Assert.Single(Drops());
        Assert.Equal("Coins(Clone)", Drops()[0].name);

        WalkTo(s, 1.5f);

        Assert.Empty(Drops());
        int paid = s.data.gold - gold;
        // Coins pay 10 or 11 gold, shown as a single label such as "10G", and the HUD gold text
        // then shows the new total.
        Assert.InRange(paid, 10, 11);
        Assert.Equal(new List<string> { paid + "G" }, _labels);
        Assert.Equal(s.data.gold.ToString(), s.info.gold.text);
        Assert.NotNull(GameObject.Find("PickUpFx(Clone)"));
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void EachKindOfDropPaysTheHeroAndOnlyTheHero()
    {
        StageTests.Stage s = NewStage();
        s.data.playerClass = 1;
        // A monster stands on the first drop's spot at z 2; the drops must survive its presence,
        // so only the hero collects them.
        GameObject monster = At(s.root, "Monster", 0f, 2f);
        monster.tag = "Monster";
        monster.AddComponent<CharacterController>();
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 0);
        string[] flags = { "isGolds", "isWood", "isRuby", "isSapphireBracelet", "isEmeraldNecklace" };
        for (int i = 0; i < flags.Length; i++)
            Object.Instantiate(Drop(flags[i], flags[i]), new Vector3(0f, 0f, 2f * i + 2f), Quaternion.identity);
        GameHost.Frames(2);
        // After two frames with the monster on the first drop's spot, all five drops are still
        // there.
        Assert.Equal(5, Drops().Length);
        // The monster is removed so it does not block the hero's walk.
        Object.Destroy(monster);
        GameHost.Frames(1);
        int gold = s.data.gold;

        WalkTo(s, 10f);

        Assert.Empty(Drops());
        // The golds drop pays a random 35 or 36 plus 25 more, shown together in one label such as
        // "35+25G"; each other drop's label is the text DataManager.MultiLanguage returns for its
        // index.
        int paid = s.data.gold - gold - 25;
        Assert.InRange(paid, 35, 36);
        Assert.Equal(new List<string> { paid + "+25G", DataManager.MultiLanguage(35), DataManager.MultiLanguage(49),
            DataManager.MultiLanguage(57), DataManager.MultiLanguage(59) }, _labels);
        // Each of the four other drops adds one to its own counter.
        Assert.Equal(1, s.data.wood);
        Assert.Equal(1, s.data.ruby);
        Assert.Equal(1, s.data.sappirBrtacelet);
        Assert.Equal(1, s.data.emeraldNacklace);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void BarrelRollsAndEnemyDropsPickFromTheirRanges()
    {
        StageTests.Stage s = NewStage();
        GameObject barrel = At(s.root, "Barrel", 5f, 0f);
        CreateItem loot = barrel.AddComponent<CreateItem>();
        loot.stuffs = Plains("Stuff", 3);
        s.items.golds = Plains("Gold", 4);
        s.items.fieldItems = Plains("Field", 4);
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 0);
        // Rolls 2, 4, 6 give stuffs[0]; 3, 5 give stuffs[1]; 1, 7 give stuffs[2]; 0, 8, 9 nothing.
        string[] expect = { null, "Stuff2", "Stuff0", "Stuff1", "Stuff0", "Stuff1", "Stuff0", "Stuff2", null, null };
        for (int roll = 0; roll < 10; roll++)
        {
            // The roll is set by hand so every value from 0 to 9 is tested without depending on
            // the random seed.
            loot._randomNum = roll;
            loot.RandomItem();
            GameObject[] made = Drops();
            Assert.Equal(expect[roll] == null ? 0 : 1, made.Length);
            if (made.Length == 1)
            {
                Assert.Equal(expect[roll] + "(Clone)", made[0].name);
                // Each drop appears at the barrel's own position.
                Assert.Equal(barrel.transform.position, made[0].transform.position);
                // The drop is destroyed and a frame is run so the next roll's count starts from
                // zero.
                Object.Destroy(made[0]);
                GameHost.Frames(1);
            }
        }

        // An enemy's death: gold up to golds[1] or a field item up to fieldItems[2], one per kill.
        Random.InitState(5);
        HashSet<string> names = new HashSet<string>();
        for (int kill = 0; kill < 60; kill++)
        {
            s.items.ItemCreateProcess(1, 2, barrel.transform);
            GameObject[] made = Drops();
            // Each call places exactly one drop.
            Assert.Single(made);
            names.Add(made[0].name);
            Object.Destroy(made[0]);
            GameHost.Frames(1);
        }
        Assert.Equal(new HashSet<string> { "Gold0(Clone)", "Gold1(Clone)", "Field0(Clone)", "Field1(Clone)", "Field2(Clone)" }, names);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void BoxesGravestonesAndGemBoxesBreakIntoTheirDrops()
    {
        StageTests.Stage s = NewStage();
        // The stage's gems list is what the pot drops from.
        s.items.gems = Plains("Gem", 3);
        GameObject box = At(s.root, "Box", 5f, 0f);
        box.AddComponent<Animation>();
        box.AddComponent<EnemyDieCheck>();
        box.AddComponent<BarralBreak>();
        RandomTresures treasure = box.AddComponent<RandomTresures>();
        // The group sizes are 12, 10, 4 and 2, with one point per group at x 5 to 8 and z 2.
        treasure.jelwelrys = Plains("Jewel", 12);
        treasure.steffs = Plains("Steff", 10);
        treasure.golds = Plains("Gold", 4);
        treasure.crystals = Plains("Crystal", 2);
        treasure.points = new Transform[4];
        for (int i = 0; i < 4; i++) treasure.points[i] = At(box, "Point" + i, 5f + i, 2f).transform;

        GameObject grave = At(s.root, "Grave", -5f, 0f);
        grave.AddComponent<AudioSource>();
        GravestonePrecess stone = grave.AddComponent<GravestonePrecess>();
        stone.aClip = new AudioClip("Crack");
        stone.coll = grave.AddComponent<BoxCollider>();
        stone.gravestoneMesh = GameHost.Child(grave, "Mesh");
        stone.breakFx = GameHost.Child(grave, "BreakFx");
        stone.breakFx.SetActive(false);

        GameObject pot = At(s.root, "Pot", -5f, 5f);
        pot.AddComponent<AudioSource>();
        pot.AddComponent<Animation>();
        pot.AddComponent<ItemBreakProcess>();

        GameObject gembox = At(s.root, "GemBox", 5f, 5f);
        gembox.AddComponent<AudioSource>();
        gembox.AddComponent<Animation>();
        GemboxProcess gems = gembox.AddComponent<GemboxProcess>();
        gems.aClip = new AudioClip("Open");
        // gemSelectRange 2 limits the gem box's gems to BoxGem0 and BoxGem1, as checked below.
        gems.gemSelectRange = 2;
        gems.gems = Plains("BoxGem", 3);
        gems.coins = Plains("BoxCoin", 4);
        gems.crystals = Plains("BoxCrystal", 2);
        gems.itemPos = new Transform[5];
        // Five drop spots are placed at x 5 to 9, z 7.
        for (int i = 0; i < 5; i++) gems.itemPos[i] = At(gembox, "Pos" + i, 5f + i, 7f).transform;
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 0);

        foreach (GameObject target in new GameObject[] { box, grave, pot, gembox })
        {
            // Each breakable takes two hits of 30, after which it plays its break animation or
            // sound.
            target.SendMessage("EnemyDamage", 30);
            target.SendMessage("EnemyDamage", 30);
        }
        GameHost.Frames(1);
        Assert.Contains("Break", box.GetComponent<Animation>().played);
        Assert.Contains("Item_Ani", pot.GetComponent<Animation>().played);
        Assert.Contains("Item_Ani", gembox.GetComponent<Animation>().played);
        Assert.Single(grave.GetComponent<AudioSource>().played);
        Assert.Single(gembox.GetComponent<AudioSource>().played);
        // The gravestone turns off its collider and mesh and shows its break effect.
        Assert.False(stone.coll.enabled);
        Assert.False(stone.gravestoneMesh.activeSelf);
        Assert.True(stone.breakFx.activeSelf);

        // The box, pot and gem box drop their items on these result messages; the gravestone gets
        // none and drops on its own timer.
        box.SendMessage("BoxOpen");
        pot.SendMessage("ItemBreakResult");
        gembox.SendMessage("GemBoxOpenResult");
        GameHost.Frames(1);
        // One drop from the pot, four from the box and five from the gem box.
        Assert.Equal(1 + 4 + 5, Drops().Length);
        string[] groups = { "Jewel", "Steff", "Gold", "Crystal" };
        for (int i = 0; i < 4; i++)
        {
            // Point i gets a drop from group i: jewel, steff, gold and crystal, in that order.
            GameObject at = Find(treasure.points[i].position);
            Assert.StartsWith(groups[i], at.name);
        }
        // The pot drops one of the stage's gems at its own spot.
        Assert.StartsWith("Gem", Find(new Vector3(-5f, 0f, 5f)).name);
        for (int i = 0; i < 5; i++)
        {
            string name = Find(gems.itemPos[i].position).name;
            Assert.True(name.StartsWith("BoxCoin") || name.StartsWith("BoxCrystal") || name == "BoxGem0(Clone)" || name == "BoxGem1(Clone)", name);
        }
        // Each of the three objects is gone once it has dropped its items.
        Assert.True(box == null && pot == null && gembox == null);

        // The gravestone has dropped nothing yet; 1.5 seconds later it is destroyed and a gem lies
        // where it stood.
        Assert.Null(Find(grave.transform.position));
        GameHost.Seconds(1.5f);
        Assert.True(grave == null);
        Assert.StartsWith("Gem", Find(new Vector3(-5f, 0f, 0f)).name);
        Assert.Empty(EngineLoop.exceptions);
    }

    /// <summary>
    /// Returns a drop within 0.001 of the point, or null when none is there.
    /// </summary>
    static GameObject Find(Vector3 at)
    {
        foreach (GameObject go in Drops())
            if (Vector3.Distance(go.transform.position, at) < 0.001f) return go;
        return null;
    }

    static GameObject GemBoxPrefab(string name, int positions)
    {
        // Tagged Drop so spawned boxes are counted; itemPos is sized but its entries are left
        // empty.
        GameObject p = Plain(name, "Drop");
        p.AddComponent<AudioSource>();
        p.AddComponent<GemboxProcess>().itemPos = new Transform[positions];
        return p;
    }

    [Fact]
    public void GemBoxSpawnersPlaceDistinctBoxesWithTheirGemRange()
    {
        StageTests.Stage s = NewStage();
        GemBoxManager manager = At(s.root, "GemBoxManager", 0f, 0f).AddComponent<GemBoxManager>();
        manager.gemSelectRange = 6;
        manager.gemBoxSmallPrefab = GemBoxPrefab("Small", 3);
        manager.gemBoxBigPrefab = GemBoxPrefab("Big", 5);
        // With base 4 and select 3, the checks require three small boxes on distinct spots among x
        // 0 to 3; with base and select both 3, all three big spots get a box.
        manager.baseGemSmallNum = 4;
        manager.gemSmallSelectNum = 3;
        manager.baseGemBigNum = 3;
        manager.gemBigSelectNum = 3;
        manager.gemBoxSmallPos = new Transform[6];
        manager.gemBoxBigPos = new Transform[3];
        for (int i = 0; i < 6; i++) manager.gemBoxSmallPos[i] = At(s.root, "S" + i, i, 10f).transform;
        for (int i = 0; i < 3; i++) manager.gemBoxBigPos[i] = At(s.root, "B" + i, i, 20f).transform;
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 0);

        HashSet<float> small = new HashSet<float>(), big = new HashSet<float>();
        foreach (GameObject box in Drops())
        {
            // Each spawned box takes the manager's gemSelectRange of 6.
            Assert.Equal(6, box.GetComponent<GemboxProcess>().gemSelectRange);
            Vector3 p = box.transform.position;
            if (box.name == "Small(Clone)") { Assert.Equal(10f, p.z); Assert.InRange(p.x, 0f, 3f); small.Add(p.x); }
            else { Assert.Equal(20f, p.z); big.Add(p.x); }
        }
        Assert.Equal(3, small.Count);
        Assert.Equal(3, big.Count);

        // The final boss's reward: three gem boxes, six with the extra, each with its spawn effect.
        foreach (bool extra in new bool[] { false, true })
        {
            // An inactive root, so isExtra and the other fields are set before the reward wakes.
            GameObject root = GameHost.SceneRoot("Reward");
            FinalBossResultProcess reward = root.AddComponent<FinalBossResultProcess>();
            reward.isExtra = extra;
            reward.gemSelectRange = 9;
            reward.gemBoxs = new GameObject[] { GemBoxPrefab("RewardA", 3), GemBoxPrefab("RewardB", 5) };
            reward.gemSpawnFx = Plain("SpawnFx", "Fx");
            reward.gemPos = new Transform[6];
            for (int i = 0; i < 6; i++) reward.gemPos[i] = At(root, "G" + i, i, 30f).transform;
            root.SetActive(true);
            GameHost.Frames(1);
            int boxes = 0;
            foreach (GameObject box in Drops())
            {
                // Boxes left by the spawner above are still present and are skipped.
                if (!box.name.StartsWith("Reward")) continue;
                boxes++;
                Assert.Equal(9, box.GetComponent<GemboxProcess>().gemSelectRange);
                // The boxes are removed along with their effects, so the second pass counts only
                // its own.
                Object.Destroy(box);
            }
            Assert.Equal(extra ? 6 : 3, boxes);
            // One spawn effect per box.
            Assert.Equal(boxes, GameObject.FindGameObjectsWithTag("Fx").Length);
            foreach (GameObject fx in GameObject.FindGameObjectsWithTag("Fx")) Object.Destroy(fx);
            GameHost.Frames(1);
        }
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void TreasureBossItemAndMushroomSpawnersPlaceTheirPrefabs()
    {
        StageTests.Stage s = NewStage();
        GameObject magicBox = Plain("MagicBox", "Drop");
        // Twelve spots, each with four candidate positions in its own column x = n, at z 10 to 13.
        for (int n = 0; n < 12; n++)
        {
            CreateTreasure spot = At(s.root, "Treasure" + n, 0f, 0f).AddComponent<CreateTreasure>();
            spot.magicBox = magicBox;
            spot.treasurePos = new Transform[] { At(s.root, "T", n, 10f).transform, At(s.root, "T", n, 11f).transform,
                At(s.root, "T", n, 12f).transform, At(s.root, "T", n, 13f).transform };
        }
        GameObject mushrooms = At(s.root, "MushroomSpawn", 0f, 0f);
        MushroomSpawn spawn = mushrooms.AddComponent<MushroomSpawn>();
        spawn.mushroomMonster = Plain("Mushroom", "Monster");
        spawn.baseNum = 4;
        spawn.selectNum = 3;
        spawn.spawnPos = new Transform[5];
        for (int i = 0; i < 5; i++) spawn.spawnPos[i] = At(s.root, "M" + i, i, -10f).transform;
        StageTests.Open(s, 0, 0, 0, 0, 0, 0, 0, 0);

        HashSet<float> columns = new HashSet<float>();
        foreach (GameObject box in Drops())
        {
            // Each column holds at most one box and none lies at z 13, so the fourth position is
            // never used; between 1 and 11 of the 12 spots place a box.
            Assert.True(columns.Add(box.transform.position.x));
            Assert.InRange(box.transform.position.z, 10f, 12f);
        }
        Assert.InRange(columns.Count, 1, 11);

        HashSet<float> spots = new HashSet<float>();
        foreach (GameObject m in GameObject.FindGameObjectsWithTag("Monster")) spots.Add(m.transform.position.x);
        // Three mushrooms on distinct spots among x 0 to 3, the first four of the five positions.
        Assert.Equal(3, spots.Count);
        foreach (float x in spots) Assert.InRange(x, 0f, 3f);
        // With maxCount monsters about, another spawner places none.
        GameObject more = GameHost.SceneRoot("More");
        // These two, added to the first spawner's three, make five monsters.
        Object.Instantiate(spawn.mushroomMonster, Vector3.zero, Quaternion.identity);
        Object.Instantiate(spawn.mushroomMonster, Vector3.zero, Quaternion.identity);
        MushroomSpawn full = more.AddComponent<MushroomSpawn>();
        full.mushroomMonster = spawn.mushroomMonster;
        full.spawnPos = spawn.spawnPos;
        full.baseNum = 4;
        full.selectNum = 3;
        more.SetActive(true);
        GameHost.Frames(1);
        // The second spawner adds none, so the count stays at five.
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Monster").Length);

        // The boss's reward: one item at each of ten points, one a frame, again on each enable.
        GameObject reward = GameHost.SceneRoot("BossItems");
        CreateBossItem items = reward.AddComponent<CreateBossItem>();
        items.items = Plains("BossItem", 6);
        items.itemPos = new Transform[10];
        for (int i = 0; i < 10; i++) items.itemPos[i] = At(reward, "P" + i, i, 40f).transform;
        int before = Drops().Length;
        reward.SetActive(true);
        // Enabling places the first item at once, and each further frame adds one: 4 frames make
        // 5, and 6 more make 10.
        Assert.Equal(before + 1, Drops().Length);
        GameHost.Frames(4);
        Assert.Equal(before + 5, Drops().Length);
        GameHost.Frames(6);
        Assert.Equal(before + 10, Drops().Length);
        // Each of the ten points holds a BossItem.
        for (int i = 0; i < 10; i++) Assert.StartsWith("BossItem", Find(items.itemPos[i].position).name);
        // Disabling and enabling again starts over and places ten more, 20 in all.
        reward.SetActive(false);
        reward.SetActive(true);
        GameHost.Frames(10);
        Assert.Equal(before + 20, Drops().Length);
        Assert.Empty(EngineLoop.exceptions);
    }
}
