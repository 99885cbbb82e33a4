/*
 * Drives the betting and result screens of a five-runner race. The player stakes a fixed amount of
 * gold on any of the five colours, starts the race, then either restarts or leaves. Stakes, totals
 * and payouts live on the shared GoleEvent found by the GoleLine tag, and gold lives on the
 * PlayerData found by the DataManager tag. Each stake button edits those fields, then calls
 * TotalMoneyProcess and UiTextView to keep the sum and the labels in step. Starting and restarting
 * switch the five RDondoFSM runners between Run and Idle, and the exit paths save through
 * DataManager before loading scene 1, unless an interstitial ad is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class RButtonEvent : MonoBehaviour
{
    public AdManager aManager; //광고 매니저
    public AudioClip[] aClip; //클립
    private AudioSource _aSource; //오디오 매니저
    public Text currentLevelText;//레벨
    public Text limitGoldText; //최대 걸수있는 금액 텍스트
    public Text currentGoldText; //현재 금화 
    public Text[] bettingGoldText; // 배팅 금액 텍스트

    /// <summary>
    /// Size of every stake and of every stake removal. Start overwrites any Inspector value with
    /// 120 plus 5 per player level, so level 4 gives 140.
    /// </summary>
    public int limitBettingGold;
    public Text[] rankMoney;  //순위별 
    public Text[] resultMoneyText; //결과용 텍스트

    public GameObject warningText;


    /// <summary>
    /// State machines of the five runners, found under each named root in Awake. StartRacing sets
    /// them all to Run and ReStartRacing sets them to Idle.
    /// </summary>
    private RDondoFSM blackFSM;
    private RDondoFSM blueFSM;
    private RDondoFSM brownFSM;
    private RDondoFSM greenFSM;
    private RDondoFSM redFSM;


    /// <summary>
    /// Child transforms of the runner roots. ReStartRacing puts each one back at its root's local
    /// origin with no rotation, so the runners line up for the next race.
    /// </summary>
    private Transform black;
    private Transform blue;
    private Transform brown;
    private Transform green;
    private Transform red;


    /// <summary>
    /// Shared race ledger: the per-colour stakes, total stake, rank payouts, result and count are
    /// all read and written through this object.
    /// </summary>
    private GoleEvent goleEvent;
    private PlayerData playerData;
    public GameObject divisionWindow; //배팅 윈도우
    public GameObject resultWindow; //결과창

    public PotionPoint pPoint01;
    public PotionPoint pPoint02;
    public PotionPoint pPoint03;


    public Text[] languageText;

    /// <summary>
    /// Looks every dependency up by tag or by exact object name. A renamed root, a missing child or
    /// a missing tag leaves a null reference that fails on first use.
    /// </summary>
    void Awake()
    {   
        _aSource = GetComponent<AudioSource>();
        playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        blackFSM = GameObject.Find("RDondonBlackRoot").GetComponentInChildren<RDondoFSM>();
        blueFSM = GameObject.Find("RDondonBlueRoot").GetComponentInChildren<RDondoFSM>();
        brownFSM = GameObject.Find("RDondonBrownRoot").GetComponentInChildren<RDondoFSM>();
        greenFSM = GameObject.Find("RDondonGreenRoot").GetComponentInChildren<RDondoFSM>();
        redFSM = GameObject.Find("RDondonRedRoot").GetComponentInChildren<RDondoFSM>();


        black = GameObject.Find("RDondonBlackRoot").transform.Find("DondonBlackR");
        blue = GameObject.Find("RDondonBlueRoot").transform.Find("DondonBlue");
        brown = GameObject.Find("RDondonBrownRoot").transform.Find("DondonBrown");
        green = GameObject.Find("RDondonGreenRoot").transform.Find("DondonGreen");
        red = GameObject.Find("RDondonRedRoot").transform.Find("DondonRed");


        goleEvent = GameObject.FindGameObjectWithTag("GoleLine").
            GetComponent<GoleEvent>();
    }

    /// <summary>
    /// Runs after every Awake, so playerData is already set. The limit is computed before its label
    /// is written, and the bet labels are zeroed before gold and level are shown.
    /// </summary>
    void Start()
    {
        LanguageChange();
        limitBettingGold = 120 + (playerData.playerLevel * 5);
        StartIni();
        currentLevelText.text = playerData.playerLevel.ToString();
        currentGoldText.text = playerData.gold.ToString();
        limitGoldText.text = limitBettingGold.ToString();
    }

    void Update()
    {

    }


    /// <summary>
    /// Refuses to start when no colour has a stake and shows a localized warning instead. Otherwise
    /// it resets the count and the result, hides old rank icons, turns on the goal collider and
    /// sets all five runners running.
    /// </summary>
    public void StartRacing() //레이싱게임 시작함수
    {

        if (goleEvent.redMoney <= 0 &&
            goleEvent.greenMoney <= 0 &&
            goleEvent.brownMoney <= 0 &&
            goleEvent.blueMoney <= 0 &&
            goleEvent.blackMoney <= 0)
        {
            warningText.GetComponent<Text>().text = DataManager.MultiLanguage(221);
            warningText.SetActive(true);
        }
        else if (goleEvent.redMoney >= 0 &&
            goleEvent.greenMoney >= 0 &&
            goleEvent.brownMoney >= 0 &&
            goleEvent.blueMoney >= 0 &&
            goleEvent.blackMoney >= 0)
        {
            _aSource.PlayOneShot(aClip[0]);
            pPoint01.isShow = true;
            pPoint02.isShow = true;
            pPoint03.isShow = true;
            // count and resultMoney start from zero each race, so the values kept in GoleEvent
            // don't carry over from the previous one.
            goleEvent.count = 0;
            goleEvent.resultMoney = 0;
            RankIni();
            // In this class the goal collider is enabled only here, once a race actually begins.
            goleEvent.GetComponent<BoxCollider>().enabled = true;
            divisionWindow.SetActive(false);
            blackFSM.SetState(CharacterState.Run);
            blueFSM.SetState(CharacterState.Run);
            brownFSM.SetState(CharacterState.Run);
            greenFSM.SetState(CharacterState.Run);
            redFSM.SetState(CharacterState.Run);
        }
    }

    /// <summary>
    /// Pays allTotalMoney into gold, then clears every stake, total and rank payout and brings the
    /// betting window back. Stakes were taken from gold when they were placed, so zeroing them here
    /// refunds nothing; only allTotalMoney is credited.
    /// </summary>
    public void ReStartRacing()//레이싱게임 재시작함수
    {
        goleEvent.isGole = false;
        playerData.gold = playerData.gold + goleEvent.allTotalMoney;
        resultWindow.SetActive(false);
        goleEvent.totalMoney = 0;
        goleEvent.resultMoney = 0;
        goleEvent.count = 0;
        RankIni();
        goleEvent.blackMoney = 0;
        goleEvent.blueMoney = 0;
        goleEvent.brownMoney = 0;
        goleEvent.greenMoney = 0;
        goleEvent.redMoney = 0;

        goleEvent.r1thMoney = 0;
        goleEvent.r2thMoney = 0;
        goleEvent.r3thMoney = 0;
        goleEvent.r4thMoney = 0;
        goleEvent.r5thMoney = 0;
        divisionWindow.SetActive(true);
        blackFSM.SetState(CharacterState.Idle);
        blueFSM.SetState(CharacterState.Idle);
        brownFSM.SetState(CharacterState.Idle);
        greenFSM.SetState(CharacterState.Idle);
        redFSM.SetState(CharacterState.Idle);

        // A local origin and identity rotation put each runner back in the start pose of its root.
        black.localPosition = new Vector3(0f, 0f, 0f);
        black.localRotation = Quaternion.identity;
        blue.localPosition = new Vector3(0f, 0f, 0f);
        blue.localRotation = Quaternion.identity;
        brown.localPosition = new Vector3(0f, 0f, 0f);
        brown.localRotation = Quaternion.identity;
        brown.localPosition = new Vector3(0f, 0f, 0f);
        brown.localRotation = Quaternion.identity;
        green.localPosition = new Vector3(0f, 0f, 0f);
        green.localRotation = Quaternion.identity;
        red.localPosition = new Vector3(0f, 0f, 0f);
        red.localRotation = Quaternion.identity;
        // Labels are refreshed last so they show the cleared values and the new gold.
        UiTextView();
    }
    /// <summary>
    /// Leaves from the betting screen. totalMoney is the sum of the stakes still placed, so adding
    /// it back refunds them before saving and loading scene 1. Example: stakes of 140 on two
    /// colours give a totalMoney of 280, which returns to gold.
    /// </summary>
    public void EndRacing() //레이싱게임 종료 함수
    {
        playerData.gold = playerData.gold + goleEvent.totalMoney;


        divisionWindow.SetActive(false);
        resultWindow.SetActive(false);

        DataManager.Save();
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Leaves from the result screen. It credits allTotalMoney, floors gold at zero, and raises
    /// investCount by one, up to 4.
    /// </summary>
    public void EndButton()
    {
        playerData.gold = playerData.gold + goleEvent.allTotalMoney;

        if (playerData.gold <= 0)
        {
            playerData.gold = 0;
        }
        resultWindow.SetActive(false);

        if(playerData.investCount < 4)
        {
            playerData.investCount += 1;
        }

        
        // With buyAds at 0, adsCount climbs to at most 4 and the exit depends on connectivity.
        // Offline, the game saves and loads scene 1 at once. Over a local-area or carrier data
        // connection, an interstitial is shown and this method neither saves nor loads. A buyAds
        // value other than 0 or 1 keeps the player on the current scene.
        if (playerData.buyAds == 0)
        {
            if (playerData.adsCount < 4)
            {
                playerData.adsCount += 1;
            }

            

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                DataManager.Save();
                SceneManager.LoadScene(1);
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                         Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                aManager.ShowInterstitialAd();
            }
        }
        else if (playerData.buyAds == 1)
        {
            DataManager.Save();
            SceneManager.LoadScene(1);
        }


    }

    public void ShowAd()
    {
        aManager.ShowInterstitialAd();
    }
    /// <summary>
    /// Removes the black stake and returns it to gold, and does nothing when there is no stake.
    /// Plus buttons only ever stake exactly limitBettingGold, so one call brings the stake to zero:
    /// a stake of 140 with 500 gold becomes 0 with 640 gold.
    /// </summary>
    public void BlackMinusMoney() //블랙 배팅금액 낮추기
    {
        if (goleEvent.blackMoney <= 0)
        {
            return;
        }
        goleEvent.blackMoney = goleEvent.blackMoney - limitBettingGold;
        playerData.gold = playerData.gold + limitBettingGold;

        TotalMoneyProcess(); //총합처리
        UiTextView();
    }
    /// <summary>
    /// Same refund as BlackMinusMoney, for the blue stake.
    /// </summary>
    public void BlueMinusMoney() //블루 배팅금액 낮추기
    {
        if (goleEvent.blueMoney <= 0)
        {
            return;
        }
        goleEvent.blueMoney = goleEvent.blueMoney - limitBettingGold;
        playerData.gold = playerData.gold + limitBettingGold;
        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }
    /// <summary>
    /// Same refund as BlackMinusMoney, for the brown stake.
    /// </summary>
    public void BrownMinusMoney() //갈 배팅금액 낮추기
    {
        if (goleEvent.brownMoney <= 0)
        {
            return;
        }
        goleEvent.brownMoney = goleEvent.brownMoney - limitBettingGold;
        playerData.gold = playerData.gold + limitBettingGold;
        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }
    /// <summary>
    /// Same refund as BlackMinusMoney, for the green stake.
    /// </summary>
    public void GreenMinusMoney() //그린 배팅금액 낮추기
    {
        if (goleEvent.greenMoney <= 0)
        {
            return;
        }
        goleEvent.greenMoney = goleEvent.greenMoney - limitBettingGold;
        playerData.gold = playerData.gold + limitBettingGold;
        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }
    /// <summary>
    /// Same refund as BlackMinusMoney, for the red stake.
    /// </summary>
    public void RedMinusMoney() //레드 배팅금액 낮추기
    {
        if (goleEvent.redMoney <= 0)
        {
            return;
        }
        goleEvent.redMoney = goleEvent.redMoney - limitBettingGold;
        playerData.gold = playerData.gold + limitBettingGold;
        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }
    /// <summary>
    /// Places one stake of limitBettingGold on black. An existing stake blocks a second one, and
    /// too little gold shows a localized warning and changes nothing. Example: with a limit of 140,
    /// a player with 100 gold only sees the warning; one with 300 gold drops to 160 and gets a
    /// black stake of 140.
    /// </summary>
    public void BlackPlusMoney() //블랙 배팅금액 추가시키기
    {
        if (goleEvent.blackMoney > 0)
        {
            return;
        }

        if (playerData.gold < limitBettingGold)
        {
            warningText.GetComponent<Text>().text = DataManager.MultiLanguage(142);
            warningText.SetActive(true);
            return;
        }

        if (playerData.gold >= limitBettingGold)
        {
            goleEvent.blackMoney = goleEvent.blackMoney + limitBettingGold;
            playerData.gold = playerData.gold - limitBettingGold;
        }

        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }

    /// <summary>
    /// Same single-stake rule as BlackPlusMoney, for blue.
    /// </summary>
    public void BluePlusMoney() //블루 배팅금액 추가시키기
    {
        if (goleEvent.blueMoney > 0)
        {
            return;
        }

        if (playerData.gold < limitBettingGold)
        {
            warningText.GetComponent<Text>().text = DataManager.MultiLanguage(142);
            warningText.SetActive(true);
            return;
        }

        if (playerData.gold >= limitBettingGold)
        {
            goleEvent.blueMoney = goleEvent.blueMoney + limitBettingGold;
            playerData.gold = playerData.gold - limitBettingGold;
        }

        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }

    /// <summary>
    /// Same single-stake rule as BlackPlusMoney, for brown.
    /// </summary>
    public void BrownPlusMoney() //갈 배팅금액 추가시키기
    {
        if (goleEvent.brownMoney > 0)
        {
            return;
        }

        if (playerData.gold < limitBettingGold)
        {
            warningText.GetComponent<Text>().text = DataManager.MultiLanguage(142);
            warningText.SetActive(true);
            return;
        }

        if (playerData.gold >= limitBettingGold)
        {
            goleEvent.brownMoney = goleEvent.brownMoney + limitBettingGold;
            playerData.gold = playerData.gold - limitBettingGold;
        }

        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }

    /// <summary>
    /// Same single-stake rule as BlackPlusMoney, for green.
    /// </summary>
    public void GreenPlusMoney() //그린 배팅금액 추가시키기
    {
        if (goleEvent.greenMoney > 0)
        {
            return;
        }

        if (playerData.gold < limitBettingGold)
        {
            warningText.GetComponent<Text>().text = DataManager.MultiLanguage(142);
            warningText.SetActive(true);
            return;
        }

        if (playerData.gold >= limitBettingGold)
        {
            goleEvent.greenMoney = goleEvent.greenMoney + limitBettingGold;
            playerData.gold = playerData.gold - limitBettingGold;
        }
        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }

    /// <summary>
    /// Same single-stake rule as BlackPlusMoney, for red.
    /// </summary>
    public void RedPlusMoney() //레드 배팅금액 추가시키기
    {
        if (goleEvent.redMoney > 0)
        {
            return;
        }

        if (playerData.gold < limitBettingGold)
        {
            warningText.GetComponent<Text>().text = DataManager.MultiLanguage(142);
            warningText.SetActive(true);
            return;
        }

        if (playerData.gold >= limitBettingGold)
        {
            goleEvent.redMoney = goleEvent.redMoney + limitBettingGold;
            playerData.gold = playerData.gold - limitBettingGold;
        }

        TotalMoneyProcess(); //ㅌ총합처리
        UiTextView();
    }

    // 랭크 끄기.
    void RankIni()
    {
        // The loop bound comes from rankImag01 alone, so the other four rank arrays must be at
        // least as long or indexing fails.
        for (int a = 0; a < goleEvent.rankImag01.Length; a++)
        {

            goleEvent.rankImag01[a].SetActive(false);
            goleEvent.rankImag02[a].SetActive(false);
            goleEvent.rankImag03[a].SetActive(false);
            goleEvent.rankImag04[a].SetActive(false);
            goleEvent.rankImag05[a].SetActive(false);

        }
    }
    /// <summary>
    /// totalMoney is the plain sum of the five stakes, so it ranges from 0 to five times
    /// limitBettingGold; three stakes of 140 give 420. Each stake change calls this before
    /// UiTextView, so the labels show the new sum.
    /// </summary>
    void TotalMoneyProcess() //총 배팅금액 처리하기
    {
        goleEvent.totalMoney = (goleEvent.blackMoney +
                                goleEvent.blueMoney +
                                goleEvent.brownMoney +
                                goleEvent.greenMoney +
                                goleEvent.redMoney);
    }

    /// <summary>
    /// Writes gold, the five stakes, the five rank payouts and the result labels. Negative gold is
    /// raised to zero here as well as shown as 0. bettingGoldText and rankMoney need five entries,
    /// and resultMoneyText needs four.
    /// </summary>
    public void UiTextView()
    {
        currentGoldText.text = playerData.gold.ToString();

        if (playerData.gold <= 0)
        {
            playerData.gold = 0;
            currentGoldText.text = "0";
        }

        bettingGoldText[0].text = goleEvent.blackMoney.ToString();
        bettingGoldText[1].text = goleEvent.blueMoney.ToString();
        bettingGoldText[2].text = goleEvent.brownMoney.ToString();
        bettingGoldText[3].text = goleEvent.greenMoney.ToString();
        bettingGoldText[4].text = goleEvent.redMoney.ToString();

        rankMoney[0].text = goleEvent.r1thMoney.ToString();
        rankMoney[1].text = goleEvent.r2thMoney.ToString();
        rankMoney[2].text = goleEvent.r3thMoney.ToString();
        rankMoney[3].text = goleEvent.r4thMoney.ToString();
        rankMoney[4].text = goleEvent.r5thMoney.ToString();

        resultMoneyText[0].text = goleEvent.totalMoney.ToString();
        resultMoneyText[1].text = goleEvent.resultMoney.ToString();

        // resultMoneyText[3] gets the earned label when the result is zero or more, and the lost
        // label when it is less.
        if (goleEvent.resultMoney >= 0)
        {
            resultMoneyText[3].text = DataManager.MultiLanguage(218); //벌었다
        }
        else if (goleEvent.resultMoney < 0)
        {
            resultMoneyText[3].text = DataManager.MultiLanguage(227); //잃었다
        }
        // allTotalMoney is coloured against the total stake: green above it, white when equal, red
        // below it. Example: a stake of 280 with an allTotalMoney of 420 shows 420 in green.
        if (goleEvent.allTotalMoney > goleEvent.totalMoney)
        {
            resultMoneyText[2].color = Color.green;
            resultMoneyText[2].text = goleEvent.allTotalMoney.ToString();
        }
        else if (goleEvent.allTotalMoney == goleEvent.totalMoney)
        {
            resultMoneyText[2].color = Color.white;
            resultMoneyText[2].text = goleEvent.allTotalMoney.ToString();
        }
        else if (goleEvent.allTotalMoney < goleEvent.totalMoney)
        {
            resultMoneyText[2].color = Color.red;
            resultMoneyText[2].text = goleEvent.allTotalMoney.ToString();
        }
    }

    public void StartIni()
    {
        // Every bet label starts at 0, before any stake exists.
        for (int a = 0; a < bettingGoldText.Length; a++)
        {
            bettingGoldText[a].text = "0";
        }
    }
    /// <summary>
    /// Fills ten fixed labels from localized strings looked up by id, so languageText needs at
    /// least ten entries.
    /// </summary>
    public void LanguageChange() //언어 변경
    {
        languageText[0].text = DataManager.MultiLanguage(18);   //배팅 금액
        languageText[1].text = DataManager.MultiLanguage(214);  // 골드
        languageText[2].text = "\n" 
                             + DataManager.MultiLanguage(222)   + "\n"
                             + DataManager.MultiLanguage(214)   + " X 6\n"
                             + DataManager.MultiLanguage(223)   + "\n"
                             + DataManager.MultiLanguage(214)   + " X 3\n"
                             + DataManager.MultiLanguage(224)   + "\n"
                             + DataManager.MultiLanguage(214)   + " X 0\n"
                             + DataManager.MultiLanguage(225)   + "\n"
                             + DataManager.MultiLanguage(214)   + " X -3\n"
                             + DataManager.MultiLanguage(226)   + "\n"
                             + DataManager.MultiLanguage(214)   + " X -6"; // 순위별 배율 : 6 배, 3 배, 제자리, -3 배, -6 배
        languageText[3].text = DataManager.MultiLanguage(215);  // 실수령액
        languageText[4].text = DataManager.MultiLanguage(168);  // 현재 레벨
        languageText[5].text = DataManager.MultiLanguage(216);  // 레이싱 시작
        languageText[6].text = DataManager.MultiLanguage(217);  //총 배팅 금액
        languageText[7].text = DataManager.MultiLanguage(219);  //배팅 금액(레이싱)
        languageText[8].text = DataManager.MultiLanguage(220);  // 순 위
        languageText[9].text = DataManager.MultiLanguage(176);  // 최대(제한) 배팅 금액

    }
}
