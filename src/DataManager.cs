/*
 * Keeps one persistent instance that owns the player's data component and the level, quest, invest
 * and language assets, and moves the player fields to and from PlayerPrefs. Awake sets the
 * instance, loads the assets, takes PlayerData and QuestManager from the same GameObject and then
 * calls Load. The static Save, Load, InitializationData and lookup methods all depend on that
 * Awake having run first. Save writes each field under a fixed key and Load reads the same keys
 * back, while InitializationData resets the fields to starting values and then calls Save. The two
 * text lookups pick a string from a 1-based table entry by the selected language.
 */
using UnityEngine;
using System;
using System.Data;
using System.Text;
using System.Security.Cryptography;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from the Resources folder, replacing whatever the inspector held; a missing
    /// asset, or one of another type, leaves the field null because of the "as" cast.
    /// </summary>
    public PlayerLevelData playerLevelData;
    public QuestLevelData questLevelData;       
    public InvestLevelData investLevelData;
    public LangaugeLevelData languageLevelData;

    /// <summary>
    /// Taken from this same GameObject in Awake; every static method reaches it through Instance,
    /// so the PlayerData component must sit next to this one.
    /// </summary>
    private PlayerData _playerData;             //플레이어 데이터.
    private QuestManager _questManager;         //퀘스트 매니저.
    
    /// <summary>
    /// Set by the first DataManager to wake and kept for the rest of the run; it stays null until
    /// then.
    /// </summary>
    private static DataManager _instance;
    public static DataManager Instance  //DataManager의 프라퍼티.
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Order matters here: the instance and _playerData must be set before Load, because Load reads
    /// them back through Instance.GetPlayerData().
    /// </summary>
    private void Awake()
    {
        if(_instance == null)   //인스턴스가 없으면.
        {
            _instance = this;

            playerLevelData = Resources.Load("Data/PlayerLevelData") as PlayerLevelData;     
            questLevelData = Resources.Load("Data/QuestLevelData") as QuestLevelData;       
            investLevelData = Resources.Load("Data/InvestLevelData") as InvestLevelData;
            languageLevelData = Resources.Load("Data/LangaugeLevelData") as LangaugeLevelData;

            _playerData = this.GetComponent<PlayerData>();
            _questManager = this.GetComponent<QuestManager>();

            // Runs only for the surviving instance, so its PlayerData holds the saved values from
            // this Awake onward.
            Load();

            // Passing the component keeps its whole GameObject, with PlayerData and QuestManager,
            // alive across scene loads.
            DontDestroyOnLoad(this);
        }
        else
        {
            // A second copy, such as one in a reloaded scene, removes its whole GameObject, so its
            // own PlayerData and QuestManager go with it and the first instance's data stays in
            // use.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Writes every field of the current PlayerData; each key here must match the one Load reads
    /// exactly, including odd ones such as "pa02" for presult02, or that value comes back as 0.
    /// </summary>
    public static void Save() //데이터 세이브.
    {
        // ZPlayerPrefs must be initialized before its SetInt calls below; only gold and point go
        // through it, and all other fields use plain PlayerPrefs.
        ZPlayerPrefs.Initialize("YOUR_PASSWORD", "YOUR_SALT");

        // Save, Load and InitializationData all go through Instance, so calling them before any
        // DataManager has woken fails with a NullReferenceException.
        PlayerData playerdata = DataManager.Instance.GetPlayerData();

        // The language fields are saved with the rest, so the language choice survives a restart.
        PlayerPrefs.SetInt("languageState", playerdata.languageState);
        PlayerPrefs.SetInt("selectLanguage",playerdata.selectLanguage);
        PlayerPrefs.SetInt("stageLv", playerdata.stageLevel);
        PlayerPrefs.SetInt("playerLv", playerdata.playerLevel);
        PlayerPrefs.SetInt("playerClass", playerdata.playerClass);
        PlayerPrefs.SetInt("questLv", playerdata.questLevel);
        PlayerPrefs.SetInt("questCt", playerdata.questCount);
        PlayerPrefs.SetInt("investCt", playerdata.investCount);
        PlayerPrefs.SetInt("adsCount", playerdata.adsCount);
        PlayerPrefs.SetInt("buyAds", playerdata.buyAds);
        // The name is stored as Base64 of its UTF-8 bytes, so "Kim" becomes "S2lt"; a null name
        // would make GetBytes throw, while the empty string that InitializationData sets encodes
        // to an empty string.
        byte[] bytesToEncode = Encoding.UTF8.GetBytes(playerdata.playerName);
        string encodedName = Convert.ToBase64String(bytesToEncode);
        PlayerPrefs.SetString("pName", encodedName);
        PlayerPrefs.SetString("pMant", playerdata.playerMant);
        PlayerPrefs.SetInt("currentEp", playerdata.currentExp);
        // These two keys live only in ZPlayerPrefs, so Load must read them through ZPlayerPrefs as
        // well.
        ZPlayerPrefs.SetInt("currentGd", playerdata.gold);
        ZPlayerPrefs.SetInt("currentPt", playerdata.point);
        PlayerPrefs.SetInt("start_Id", playerdata.start_Id);
        PlayerPrefs.SetInt("ps01", playerdata.presult01);
        PlayerPrefs.SetInt("pa02", playerdata.presult02);
        PlayerPrefs.SetInt("ps03", playerdata.presult03);
        PlayerPrefs.SetInt("ps04", playerdata.presult04);
        PlayerPrefs.SetInt("pN01", playerdata.p01Num);
        PlayerPrefs.SetInt("pN02", playerdata.p02Num);
        PlayerPrefs.SetInt("pN03", playerdata.p03Num);
        PlayerPrefs.SetInt("pN04", playerdata.p04Num);
        PlayerPrefs.SetInt("hpBottle", playerdata.hpBottle);
        PlayerPrefs.SetInt("mpBottle", playerdata.mpBottle);
        PlayerPrefs.SetInt("currentRn", playerdata.respawn);
        PlayerPrefs.SetInt("upAttack", playerdata.upAttack);
        PlayerPrefs.SetInt("upHealing", playerdata.upHealing);
        PlayerPrefs.SetInt("upHp", playerdata.upHp);
        PlayerPrefs.SetInt("upMp", playerdata.upMp);
        PlayerPrefs.SetInt("upHpBottle", playerdata.upHpBottle);
        PlayerPrefs.SetInt("upMpBottle", playerdata.upMpBottle);
        PlayerPrefs.SetInt("currentHpBottle", playerdata.currentHpBottle);
        PlayerPrefs.SetInt("currentMpBottle", playerdata.currentMpBottle);
        PlayerPrefs.SetInt("steffWood",playerdata.wood);
        PlayerPrefs.SetInt("steffLeather",playerdata.leather);
        PlayerPrefs.SetInt("steffBone",playerdata.bone);
        PlayerPrefs.SetInt("steffTill",playerdata.till);
        PlayerPrefs.SetInt("steffHorn",playerdata.horn);
        PlayerPrefs.SetInt("steffCoal",playerdata.coal);
        PlayerPrefs.SetInt("steffBrass",playerdata.brass);
        PlayerPrefs.SetInt("steffStill",playerdata.still);
        PlayerPrefs.SetInt("steffSilver",playerdata.silver);
        PlayerPrefs.SetInt("steffMisril",playerdata.misril);
        PlayerPrefs.SetInt("steffCrystal",playerdata.crystal);
        PlayerPrefs.SetInt("steffAmethyst",playerdata.amethyst);
        PlayerPrefs.SetInt("jewelry01",playerdata.ruby);
        PlayerPrefs.SetInt("jewelry02",playerdata.emerald);
        PlayerPrefs.SetInt("jewelry03",playerdata.sappire);
        PlayerPrefs.SetInt("jewelry04",playerdata.rubyRing);
        PlayerPrefs.SetInt("jewelry05",playerdata.emeraldRing);
        PlayerPrefs.SetInt("jewelry06",playerdata.sappirRing);
        PlayerPrefs.SetInt("jewelry07",playerdata.rubyBrtacelet);
        PlayerPrefs.SetInt("jewelry08",playerdata.emeraldBrtacelet);
        PlayerPrefs.SetInt("jewelry09",playerdata.sappirBrtacelet);
        PlayerPrefs.SetInt("jewelry10",playerdata.rubyNacklace);
        PlayerPrefs.SetInt("jewelry11",playerdata.emeraldNacklace);
        PlayerPrefs.SetInt("jewelry12",playerdata.sappirNacklace);
        PlayerPrefs.SetInt("buyFireMon",playerdata.buyFireMon);
        PlayerPrefs.SetInt("buyThenderMon",playerdata.buyThenderMon);
        PlayerPrefs.SetInt("buyWindMon",playerdata.buyWindMon);
        PlayerPrefs.SetInt("buyEarthMon",playerdata.buyEarthMon);
        PlayerPrefs.SetInt("buyIceMon",playerdata.buyIceMon);
        PlayerPrefs.SetInt("upHealMonLevel",playerdata.upHealMonLevel);
        PlayerPrefs.SetInt("upFireMonLevel",playerdata.upFireMonLevel);
        PlayerPrefs.SetInt("upThenderMonLevel",playerdata.upThenderMonLevel);
        PlayerPrefs.SetInt("upWindMonLevel",playerdata.upWindMonLevel);
        PlayerPrefs.SetInt("upEarthMonLevel",playerdata.upEarthMonLevel);
        PlayerPrefs.SetInt("upIceMonLevel",playerdata.upIceMonLevel);
        PlayerPrefs.SetInt("healingMonCurrentExp",playerdata.healingMonCurrentExp);
        PlayerPrefs.SetInt("fireMonCurrentExp",playerdata.fireMonCurrentExp);
        PlayerPrefs.SetInt("thenderMonCurrentExp",playerdata.thenderMonCurrentExp);
        PlayerPrefs.SetInt("windMonCurrentExp",playerdata.windMonCurrentExp);
        PlayerPrefs.SetInt("earthMonCurrentExp",playerdata.earthMonCurrentExp);
        PlayerPrefs.SetInt("iceMonCurrentExp",playerdata.iceMonCurrentExp);
        PlayerPrefs.SetInt("healMonLevel",playerdata.healMonLevel);
        PlayerPrefs.SetInt("fireMonLevel",playerdata.fireMonLevel);
        PlayerPrefs.SetInt("thenderMonLevel",playerdata.thenderMonLevel);
        PlayerPrefs.SetInt("windMonLevel",playerdata.windMonLevel);
        PlayerPrefs.SetInt("earthMonLevel",playerdata.earthMonLevel);
        PlayerPrefs.SetInt("iceMonLevel",playerdata.iceMonLevel);
        PlayerPrefs.SetInt("skill01Number",playerdata.skill01Number);
        PlayerPrefs.SetInt("skill02Number",playerdata.skill02Number);
        PlayerPrefs.SetInt("buySword01",playerdata.buySword01);
        PlayerPrefs.SetInt("buySword02",playerdata.buySword02);
        PlayerPrefs.SetInt("buySword03",playerdata.buySword03);
        PlayerPrefs.SetInt("buySword04",playerdata.buySword04);
        PlayerPrefs.SetInt("buySword05",playerdata.buySword05);
        PlayerPrefs.SetInt("buySword06",playerdata.buySword06);
        PlayerPrefs.SetInt("buySword07",playerdata.buySword07);
        PlayerPrefs.SetInt("buySword08",playerdata.buySword08);
        PlayerPrefs.SetInt("buySword09",playerdata.buySword09);
        PlayerPrefs.SetInt("buySword10",playerdata.buySword10);
        PlayerPrefs.SetInt("buyShield01",playerdata.buyShield01);
        PlayerPrefs.SetInt("buyShield02",playerdata.buyShield02);
        PlayerPrefs.SetInt("buyShield03",playerdata.buyShield03);
        PlayerPrefs.SetInt("buyShield04",playerdata.buyShield04);
        PlayerPrefs.SetInt("buyShield05",playerdata.buyShield05);
        PlayerPrefs.SetInt("buyShield06",playerdata.buyShield06);
        PlayerPrefs.SetInt("buyShield07",playerdata.buyShield07);
        PlayerPrefs.SetInt("buyShield08",playerdata.buyShield08);
        PlayerPrefs.SetInt("buyShield09",playerdata.buyShield09);
        PlayerPrefs.SetInt("buyShield10",playerdata.buyShield10);
        PlayerPrefs.SetInt("buyHat01",playerdata.buyHat01);
        PlayerPrefs.SetInt("buyHat02",playerdata.buyHat02);
        PlayerPrefs.SetInt("buyHat03",playerdata.buyHat03);
        PlayerPrefs.SetInt("buyHat04",playerdata.buyHat04);
        PlayerPrefs.SetInt("buyHat05",playerdata.buyHat05);
        PlayerPrefs.SetInt("buyArmor01",playerdata.buyArmor01);
        PlayerPrefs.SetInt("buyArmor02",playerdata.buyArmor02);
        PlayerPrefs.SetInt("buyArmor03",playerdata.buyArmor03);
        PlayerPrefs.SetInt("buyArmor04",playerdata.buyArmor04);
        PlayerPrefs.SetInt("buyArmor05",playerdata.buyArmor05);

        // Each value is followed by "-", the last one included, so a three-slot array holding 3, 0
        // and 7 is stored as "3-0-7-"; Load splits on '-' and reads only as many parts as the
        // array has slots.
        string swords = string.Empty; //구분을 위해 스트링 "-"을 붙여줌.
        for(int i = 0; i< playerdata.mountSwords.Length; ++i)
        {
            swords += playerdata.mountSwords[i];
            if(i < playerdata.mountSwords.Length)
            {
                swords += "-";
            }
        }
        PlayerPrefs.SetString("Swords", swords);

        // Shields, hats and armors use the same dash-separated format under their own keys.
        string shields = string.Empty;
        for (int i = 0; i < playerdata.mountShields.Length; ++i)
        {
            shields += playerdata.mountShields[i];
            if (i < playerdata.mountShields.Length)
            {
                shields += "-";
            }
        }
        PlayerPrefs.SetString("Shields", shields);

         string hats = string.Empty;
        for (int i = 0; i < playerdata.mountHats.Length; ++i)
        {
            hats += playerdata.mountHats[i];
            if (i < playerdata.mountHats.Length)
            {
                hats += "-";
            }
        }
        PlayerPrefs.SetString("Hats", hats);

        string armors = string.Empty;
        for (int i = 0; i < playerdata.mountArmors.Length; ++i)
        {
            armors += playerdata.mountArmors[i];
            if (i < playerdata.mountArmors.Length)
            {
                armors += "-";
            }
        }
        PlayerPrefs.SetString("Armors", armors);

        // Both stores are flushed here, so the writes are kept even if the game is not quit
        // normally.
        PlayerPrefs.Save();

        ZPlayerPrefs.Save();

        Debug.Log("DataSave!!!");
    }

    /// <summary>
    /// Fills the current PlayerData from the keys Save wrote; Awake calls it, so it relies on the
    /// instance and its PlayerData being set just before.
    /// </summary>
    public static void Load() //데이터 로드
    {
        // Needed before the ZPlayerPrefs reads for gold and point further down.
        ZPlayerPrefs.Initialize("YOUR_PASSWORD", "YOUR_SALT");

        PlayerData playerdata = DataManager.Instance.GetPlayerData();

        // 첫 실행: 저장된 데이터가 없으면 PlayerData의 기본값을 그대로 둔다.
        if (!PlayerPrefs.HasKey("playerLv"))
        {
            return;
        }

        // GetInt returns 0 for a missing key, so a save made before some key existed loads that
        // field as 0 instead of keeping its default.
        playerdata.languageState = PlayerPrefs.GetInt("languageState");
        playerdata.selectLanguage = PlayerPrefs.GetInt("selectLanguage");
        playerdata.stageLevel = PlayerPrefs.GetInt("stageLv");
        playerdata.playerLevel = PlayerPrefs.GetInt("playerLv");
        playerdata.playerClass = PlayerPrefs.GetInt("playerClass");
        playerdata.questLevel = PlayerPrefs.GetInt("questLv");
        playerdata.questCount = PlayerPrefs.GetInt("questCt");
        playerdata.investCount = PlayerPrefs.GetInt("investCt");
        playerdata.adsCount = PlayerPrefs.GetInt("adsCount");
        playerdata.buyAds = PlayerPrefs.GetInt("buyAds");
        // Reverses Save's encoding, Base64 text back to bytes and UTF-8 bytes back to the name, so
        // a stored "S2lt" yields "Kim"; text that is not valid Base64 makes FromBase64String
        // throw.
        byte[] notEncodedBytes = Convert.FromBase64String(PlayerPrefs.GetString("pName"));
        string decodeName = Encoding.UTF8.GetString(notEncodedBytes);
        playerdata.playerName = decodeName;       
        playerdata.playerMant = PlayerPrefs.GetString("pMant");
        playerdata.currentExp = PlayerPrefs.GetInt("currentEp");
        // Read through ZPlayerPrefs to match how Save stored them.
        playerdata.gold = ZPlayerPrefs.GetInt("currentGd");
        playerdata.point = ZPlayerPrefs.GetInt("currentPt");
        playerdata.start_Id = PlayerPrefs.GetInt("start_Id");
        playerdata.presult01 = PlayerPrefs.GetInt("ps01");
        playerdata.presult02 = PlayerPrefs.GetInt("pa02");
        playerdata.presult03 = PlayerPrefs.GetInt("ps03");
        playerdata.presult04 = PlayerPrefs.GetInt("ps04");
        playerdata.p01Num = PlayerPrefs.GetInt("pN01");
        playerdata.p02Num = PlayerPrefs.GetInt("pN02");
        playerdata.p03Num = PlayerPrefs.GetInt("pN03");
        playerdata.p04Num = PlayerPrefs.GetInt("pN04");
        playerdata.hpBottle = PlayerPrefs.GetInt("hpBottle");
        playerdata.mpBottle = PlayerPrefs.GetInt("mpBottle");
        playerdata.respawn = PlayerPrefs.GetInt("currentRn");
        playerdata.upAttack = PlayerPrefs.GetInt("upAttack");
        playerdata.upHealing = PlayerPrefs.GetInt("upHealing");
        playerdata.upHp = PlayerPrefs.GetInt("upHp");
        playerdata.upMp = PlayerPrefs.GetInt("upMp");
        playerdata.upHpBottle = PlayerPrefs.GetInt("upHpBottle");
        playerdata.upMpBottle = PlayerPrefs.GetInt("upMpBottle");
        playerdata.currentHpBottle = PlayerPrefs.GetInt("currentHpBottle");
        playerdata.currentMpBottle = PlayerPrefs.GetInt("currentMpBottle");
        playerdata.wood = PlayerPrefs.GetInt("steffWood");
        playerdata.leather = PlayerPrefs.GetInt("steffLeather");
        playerdata.bone = PlayerPrefs.GetInt("steffBone");
        playerdata.till = PlayerPrefs.GetInt("steffTill");
        playerdata.horn = PlayerPrefs.GetInt("steffHorn");
        playerdata.coal = PlayerPrefs.GetInt("steffCoal");
        playerdata.brass = PlayerPrefs.GetInt("steffBrass");
        playerdata.still = PlayerPrefs.GetInt("steffStill");
        playerdata.silver = PlayerPrefs.GetInt("steffSilver");
        playerdata.misril = PlayerPrefs.GetInt("steffMisril");
        playerdata.crystal = PlayerPrefs.GetInt("steffCrystal");
        playerdata.amethyst = PlayerPrefs.GetInt("steffAmethyst");
        playerdata.ruby = PlayerPrefs.GetInt("jewelry01");
        playerdata.emerald = PlayerPrefs.GetInt("jewelry02");
        playerdata.sappire = PlayerPrefs.GetInt("jewelry03");
        playerdata.rubyRing = PlayerPrefs.GetInt("jewelry04");
        playerdata.emeraldRing = PlayerPrefs.GetInt("jewelry05");
        playerdata.sappirRing = PlayerPrefs.GetInt("jewelry06");
        playerdata.rubyBrtacelet = PlayerPrefs.GetInt("jewelry07");
        playerdata.emeraldBrtacelet = PlayerPrefs.GetInt("jewelry08");
        playerdata.sappirBrtacelet = PlayerPrefs.GetInt("jewelry09");
        playerdata.rubyNacklace = PlayerPrefs.GetInt("jewelry10");
        playerdata.emeraldNacklace = PlayerPrefs.GetInt("jewelry11");
        playerdata.sappirNacklace = PlayerPrefs.GetInt("jewelry12");
        playerdata.buyFireMon = PlayerPrefs.GetInt("buyFireMon");
        playerdata.buyThenderMon = PlayerPrefs.GetInt("buyThenderMon");
        playerdata.buyWindMon = PlayerPrefs.GetInt("buyWindMon");
        playerdata.buyEarthMon = PlayerPrefs.GetInt("buyEarthMon");
        playerdata.buyIceMon = PlayerPrefs.GetInt("buyIceMon");
        playerdata.upHealMonLevel = PlayerPrefs.GetInt("upHealMonLevel");
        playerdata.upFireMonLevel = PlayerPrefs.GetInt("upFireMonLevel");
        playerdata.upThenderMonLevel = PlayerPrefs.GetInt("upThenderMonLevel");
        playerdata.upWindMonLevel = PlayerPrefs.GetInt("upWindMonLevel");
        playerdata.upEarthMonLevel = PlayerPrefs.GetInt("upEarthMonLevel");
        playerdata.upIceMonLevel = PlayerPrefs.GetInt("upIceMonLevel");
        playerdata.healingMonCurrentExp = PlayerPrefs.GetInt("healingMonCurrentExp");
        playerdata.fireMonCurrentExp = PlayerPrefs.GetInt("fireMonCurrentExp");
        playerdata.thenderMonCurrentExp = PlayerPrefs.GetInt("thenderMonCurrentExp");
        playerdata.windMonCurrentExp = PlayerPrefs.GetInt("windMonCurrentExp");
        playerdata.earthMonCurrentExp = PlayerPrefs.GetInt("earthMonCurrentExp");
        playerdata.iceMonCurrentExp = PlayerPrefs.GetInt("iceMonCurrentExp");
        playerdata.healMonLevel = PlayerPrefs.GetInt("healMonLevel");
        playerdata.fireMonLevel = PlayerPrefs.GetInt("fireMonLevel");
        playerdata.thenderMonLevel = PlayerPrefs.GetInt("thenderMonLevel");
        playerdata.windMonLevel = PlayerPrefs.GetInt("windMonLevel");
        playerdata.earthMonLevel = PlayerPrefs.GetInt("earthMonLevel");
        playerdata.iceMonLevel = PlayerPrefs.GetInt("iceMonLevel");
        playerdata.skill01Number = PlayerPrefs.GetInt("skill01Number");
        playerdata.skill02Number = PlayerPrefs.GetInt("skill02Number");
        playerdata.buySword01 = PlayerPrefs.GetInt("buySword01");
        playerdata.buySword02 = PlayerPrefs.GetInt("buySword02");
        playerdata.buySword03 = PlayerPrefs.GetInt("buySword03");
        playerdata.buySword04 = PlayerPrefs.GetInt("buySword04");
        playerdata.buySword05 = PlayerPrefs.GetInt("buySword05");
        playerdata.buySword06 = PlayerPrefs.GetInt("buySword06");
        playerdata.buySword07 = PlayerPrefs.GetInt("buySword07");
        playerdata.buySword08 = PlayerPrefs.GetInt("buySword08");
        playerdata.buySword09 = PlayerPrefs.GetInt("buySword09");
        playerdata.buySword10 = PlayerPrefs.GetInt("buySword10");
        playerdata.buyShield01 = PlayerPrefs.GetInt("buyShield01");
        playerdata.buyShield02 = PlayerPrefs.GetInt("buyShield02");
        playerdata.buyShield03 = PlayerPrefs.GetInt("buyShield03");
        playerdata.buyShield04 = PlayerPrefs.GetInt("buyShield04");
        playerdata.buyShield05 = PlayerPrefs.GetInt("buyShield05");
        playerdata.buyShield06 = PlayerPrefs.GetInt("buyShield06");
        playerdata.buyShield07 = PlayerPrefs.GetInt("buyShield07");
        playerdata.buyShield08 = PlayerPrefs.GetInt("buyShield08");
        playerdata.buyShield09 = PlayerPrefs.GetInt("buyShield09");
        playerdata.buyShield10 = PlayerPrefs.GetInt("buyShield10");
        playerdata.buyHat01 = PlayerPrefs.GetInt("buyHat01");
        playerdata.buyHat02 = PlayerPrefs.GetInt("buyHat02");
        playerdata.buyHat03 = PlayerPrefs.GetInt("buyHat03");
        playerdata.buyHat04 = PlayerPrefs.GetInt("buyHat04");
        playerdata.buyHat05 = PlayerPrefs.GetInt("buyHat05");
        playerdata.buyArmor01 = PlayerPrefs.GetInt("buyArmor01");
        playerdata.buyArmor02 = PlayerPrefs.GetInt("buyArmor02");
        playerdata.buyArmor03 = PlayerPrefs.GetInt("buyArmor03");
        playerdata.buyArmor04 = PlayerPrefs.GetInt("buyArmor04");
        playerdata.buyArmor05 = PlayerPrefs.GetInt("buyArmor05");
        

        // The loop reads only as many parts as the array holds, so the trailing empty part from
        // Save is ignored. The keys exist here, since a first start returned above. A part that
        // fails to parse sets its slot to 0.
        string[] swords = PlayerPrefs.GetString("Swords").Split('-'); 
        for (int i = 0; i < playerdata.mountSwords.Length; ++i)
        {
            // TryParse writes straight into the array slot through out, so the part "7" puts 7 in
            // that slot.
            int.TryParse(swords[i], out playerdata.mountSwords[i]);
        }
        
        
        string[] shields = PlayerPrefs.GetString("Shields").Split('-');
        for(int i = 0; i < playerdata.mountShields.Length; ++i)
        {
            int.TryParse(shields[i], out playerdata.mountShields[i]);
        }
              

        string[] hats = PlayerPrefs.GetString("Hats").Split('-');
        for (int i = 0; i < playerdata.mountHats.Length; ++i)
        {
            int.TryParse(hats[i], out playerdata.mountHats[i]);
        }


        string[] armors = PlayerPrefs.GetString("Armors").Split('-');
        for (int i = 0; i < playerdata.mountArmors.Length; ++i)
        {
            int.TryParse(armors[i], out playerdata.mountArmors[i]);
        }

        // Called only after every field and all four mount arrays are filled, so it works on the
        // loaded values; on a first start the early return skips it.
        playerdata.PlayerDataImport(); //장비장착 숫자 다시 변환.

        Debug.Log("DataLoad!!!");
    }

    /// <summary>
    /// Resets the current PlayerData to starting values and saves them at once, overwriting any
    /// stored game. languageState and selectLanguage are not touched, so the chosen language
    /// carries into the new game and is saved with it.
    /// </summary>
    public static void InitializationData()  //첫 초기화.
    {
        PlayerData playerdata = DataManager.Instance.GetPlayerData(); //최초 데이터 초기화.

        playerdata.stageLevel = 1;
        playerdata.playerLevel = 1;
        playerdata.playerClass = 0;
        playerdata.questLevel = 1;
        playerdata.questCount = 0;
        playerdata.adsCount = 0;
        playerdata.buyAds = 0;
        playerdata.investCount = 5;
        playerdata.playerName = string.Empty;
        playerdata.playerMant = string.Empty;
        playerdata.currentExp = 0;
        // Starting amounts of 1000 gold and 800 point, which Save later stores through
        // ZPlayerPrefs.
        playerdata.gold = 1000;
        playerdata.point = 800;
        playerdata.start_Id = 0;
        playerdata.presult01 = 0;
        playerdata.presult02 = 0;
        playerdata.presult03 = 0;
        playerdata.presult04 = 0;
        playerdata.p01Num = 0;
        playerdata.p02Num = 0;
        playerdata.p03Num = 0;
        playerdata.p04Num = 0;
        playerdata.hpBottle = 3;
        playerdata.mpBottle = 3;
        playerdata.respawn = 1;
        playerdata.upAttack = 1;
        playerdata.upHealing = 1;
        playerdata.upHp = 1;
        playerdata.upMp = 1;
        playerdata.upHpBottle = 1;
        playerdata.upMpBottle = 1;
        playerdata.currentHpBottle = 1;
        playerdata.currentMpBottle = 1;
        playerdata.wood = 0;
        playerdata.leather = 0;
        playerdata.bone = 0;
        playerdata.till = 0;
        playerdata.horn = 0;
        playerdata.coal = 0;
        playerdata.brass = 0;
        playerdata.still = 0;
        playerdata.silver = 0;
        playerdata.misril = 0;
        playerdata.crystal = 0;
        playerdata.amethyst = 0;
        playerdata.ruby = 0;
        playerdata.emerald = 0;
        playerdata.sappire = 0;
        playerdata.rubyRing = 0;
        playerdata.emeraldRing = 0;
        playerdata.sappirRing = 0;
        playerdata.rubyBrtacelet = 0;
        playerdata.emeraldBrtacelet = 0;
        playerdata.sappirBrtacelet = 0;
        playerdata.rubyNacklace = 0;
        playerdata.emeraldNacklace = 0;
        playerdata.sappirNacklace = 0;
        playerdata.buyFireMon = 0;
        playerdata.buyThenderMon = 0;
        playerdata.buyWindMon = 0;
        playerdata.buyEarthMon = 0;
        playerdata.buyIceMon = 0;
        playerdata.upHealMonLevel = 1;
        playerdata.upFireMonLevel = 1;
        playerdata.upThenderMonLevel = 1;
        playerdata.upWindMonLevel = 1;
        playerdata.upEarthMonLevel = 1;
        playerdata.upIceMonLevel = 1;
        playerdata.healingMonCurrentExp = 0;
        playerdata.fireMonCurrentExp = 0;
        playerdata.thenderMonCurrentExp = 0;
        playerdata.windMonCurrentExp = 0;
        playerdata.earthMonCurrentExp = 0;
        playerdata.iceMonCurrentExp = 0;
        playerdata.healMonLevel = 1;
        playerdata.fireMonLevel = 1;
        playerdata.thenderMonLevel = 1;
        playerdata.windMonLevel = 1;
        playerdata.earthMonLevel = 1;
        playerdata.iceMonLevel = 1;
        playerdata.skill01Number = 0;
        playerdata.skill02Number = -1;
        // Every sword, shield, hat and armor is reset, so a new game starts with nothing bought.
        playerdata.buySword01 = 0;
        playerdata.buySword02 = 0;
        playerdata.buySword03 = 0;
        playerdata.buySword04 = 0;
        playerdata.buySword05 = 0;
        playerdata.buyShield01 = 0;
        playerdata.buyShield02 = 0;
        playerdata.buyShield03 = 0;
        playerdata.buyShield04 = 0;
        playerdata.buyShield05 = 0;
        playerdata.buySword06 = 0;
        playerdata.buySword07 = 0;
        playerdata.buySword08 = 0;
        playerdata.buySword09 = 0;
        playerdata.buySword10 = 0;
        playerdata.buyShield06 = 0;
        playerdata.buyShield07 = 0;
        playerdata.buyShield08 = 0;
        playerdata.buyShield09 = 0;
        playerdata.buyShield10 = 0;
        playerdata.buyHat01 = 0;
        playerdata.buyHat02 = 0;
        playerdata.buyHat03 = 0;
        playerdata.buyHat04 = 0;
        playerdata.buyHat05 = 0;
        playerdata.buyArmor01 = 0;
        playerdata.buyArmor02 = 0;
        playerdata.buyArmor03 = 0;
        playerdata.buyArmor04 = 0;
        playerdata.buyArmor05 = 0;

        // The mount arrays are cleared in place and keep their lengths, which Save and Load use as
        // the slot counts.
        for (int i = 0; i < playerdata.mountSwords.Length; ++i) { playerdata.mountSwords[i] = 0; }
        for (int i = 0; i < playerdata.mountShields.Length; ++i) { playerdata.mountShields[i] = 0; }
        for (int i = 0; i < playerdata.mountHats.Length; ++i) { playerdata.mountHats[i] = 0; }
        for (int i = 0; i < playerdata.mountArmors.Length; ++i) { playerdata.mountArmors[i] = 0; }

        // Saving writes every key, "playerLv" included, so later Loads read these values instead
        // of taking the first-start return.
        Save();
    }

    /// <summary>
    /// Returns the component taken in Awake; it is null if the GameObject has no PlayerData.
    /// </summary>
    public PlayerData GetPlayerData() //플레이어 데이터 반환
    {
        return _playerData;
    }

    /// <summary>
    /// Returns the QuestManager taken from this GameObject in Awake, or null if there is none.
    /// </summary>
    public QuestManager GetQuestManager()
    {
        return _questManager;
    }

    /// <summary>
    /// Returns entry num of the language table in the selected language. num is 1-based, so num 1
    /// reads Languagelist[0], and num 0 or a num above the entry count throws. selectLanguage 0, 1
    /// and 2 pick the korea, english and japan fields, and any other value falls back to english.
    /// </summary>
    public static string MultiLanguage(int num)
    {
        PlayerData playerdata = DataManager.Instance.GetPlayerData();
        string language = string.Empty;

        if( playerdata.selectLanguage == 0) // 한국어.
        {
            language = Instance.languageLevelData.Languagelist[num-1].korea;
        }
        else if( playerdata.selectLanguage == 1) // 영어.
        {
            language = Instance.languageLevelData.Languagelist[num - 1].english;
        }
        else if (playerdata.selectLanguage == 2) // 일어.
        {
            language = Instance.languageLevelData.Languagelist[num - 1].japan;
        }
        else // 기본 영어.
        {
            language = Instance.languageLevelData.Languagelist[num - 1].english;
        }

        return language;
    }

    /// <summary>
    /// Uses the same language choice over the quest table: num 3 reads Questlist[2] and takes
    /// questMonsterName for 0, japanName for 2, and englishName for 1 or any value outside 0 to 2.
    /// </summary>
    public static string QuestMonsterMultiLanguage(int num)
    {
        PlayerData playerdata = DataManager.Instance.GetPlayerData();
        string language = string.Empty;

        if (playerdata.selectLanguage == 0) // 한국어.
        {
            language = Instance.questLevelData.Questlist[num - 1].questMonsterName;
        }
        else if (playerdata.selectLanguage == 1) // 영어.
        {
            language = Instance.questLevelData.Questlist[num - 1].englishName;
        }
        else if (playerdata.selectLanguage == 2) // 일어.
        {
            language = Instance.questLevelData.Questlist[num - 1].japanName;
        }
        else // 기본 영어.
        {
            language = Instance.questLevelData.Questlist[num - 1].englishName;
        }

        return language;
    }
}
