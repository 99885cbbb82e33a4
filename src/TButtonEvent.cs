/*
 * Runs a two-character board race: the player and an AI opponent (Melisa) take turns rolling 1 to
 * 6 and walking that many waypoints along wayPoints, and the first whose index passes the last
 * waypoint wins. Update works as a flag-driven state machine: the die shows a new number every
 * frame until RulletChoiceButtonEvent locks it, TKebinProcess walks the player, then MelisaRullet
 * rolls and MelisaProcess walks the opponent, which hands the turn back by clearing isCRullet.
 * Ending a walk on the other character's spot makes the player gain, or lose, one random resource
 * in the shared PlayerData. Item prefabs are scattered on waypoints at start and on restart, and
 * the end button saves and loads scene 1 or shows an ad, depending on buyAds and connectivity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TButtonEvent : MonoBehaviour 
{
    /// <summary>
    /// Used by EndTableButtonEvent to show the interstitial ad when ads are not bought and a
    /// network is reachable.
    /// </summary>
    public AdManager aManager;

    #region ORIGINAL COUNT

        /// <summary>
        /// Resource counts copied from PlayerData once in Start; a restart does not refresh them,
        /// so they stay the baseline for the whole scene.
        /// </summary>
        public int oriWood;
        public int oriLeather;
        public int oriBone;
        public int oriTill;
        public int oriHorn;
        public int oriCoal;
        public int oriBrass;
        public int oriStill;
        public int oriSilver;
        public int oriMisril;
        /// <summary>
        /// Ten labels in itemText order, each showing "/ " and the baseline count, so the UI reads
        /// current / original.
        /// </summary>
        public Text[] oriItemText;

    #endregion ORIGINAL COUNT

    #region PUBLIC ITEM
        /// <summary>
        /// Current resource counts at indices 0 to 9, in the order wood, leather, bone, till, horn,
        /// coal, brass, still, silver, misril.
        /// </summary>
        public Text[] itemText;
        public Text[] languageText;
    #endregion PUBLIC ITEM

    #region PUBLIC: GAME RULLE

    /// <summary>
    /// Shows the die face while it changes each frame, and "AI" during the opponent's roll.
    /// </summary>
    public Text rulletCountText;
    public Text stateInfoText;
    public GameObject startButton;
    public GameObject rulletButton;
    public GameObject rulletcountImage;
    public AudioClip kebinCoinFxs;
    public AudioClip melisaCoinFxs;
    public AudioClip stepFxs;
    public AudioClip rulletFxs;
    public AudioClip winSoundFxs;
    public AudioClip losesoundfxs;
    public GameObject resultRulletWindow;

    private PlayerData _pData;

    public GameObject kebinFx;
    public GameObject melisaFx;

    public float moveSpeed;
    public float turnSpeed;

    public Transform[] wayPoints;
    /// <summary>
    /// Waypoint indices of the opponent and the player. After a walk ends, each points one past the
    /// waypoint the character stands on, and 50 marks a character that passed the last waypoint.
    /// </summary>
    public int mcurrentPoint;
    public int kcurrentPoint;
    /// <summary>
    /// Shared roll for both characters: rewritten every frame while the die changes, frozen by the
    /// roll button, then replaced by MelisaRullet for the opponent's walk.
    /// </summary>
    public int randomNum;
    public int totalMoney;

    /// <summary>
    /// Steps taken in the current walk. Starting at -1 makes the arrival on the starting waypoint
    /// count as step zero on the first turn; later turns restart from 0.
    /// </summary>
    public int stopPoint = -1;
    public int mstopPoint = -1;

    /// <summary>
    /// isMove and isMelisaMove mean a character is walking, isPlayer and ismelisa select whose walk
    /// logic Update runs, and isGole limits the arrival message and sound to one play.
    /// </summary>
    public bool isMove;
    public bool isMelisaMove;
    public bool isPlayer;
    public bool ismelisa;
    public bool isEnter;
    public bool isGole;

    /// <summary>
    /// isCRullet stays true from the roll button until the opponent's walk ends and keeps the die
    /// from changing; isMRullet asks Update to roll for the opponent.
    /// </summary>
    public bool isCRullet;
    public bool isMRullet;
   
    public bool isSound;

    #endregion PUBLIC: GAME RULLE

    #region Character

    public TKebinFSM kebinFSM;
    public TMelisaFSM melisaFSM;

    public GameObject resultWindow;

    /// <summary>
    /// Moved by MoveUtill.MoveFrame02 for the player. Arrival is read from kebinTable, so the
    /// motion through this controller has to bring kebinTable onto each waypoint for the walk to
    /// advance.
    /// </summary>
    public CharacterController _cc;
    /// <summary>
    /// Both tables are reset to local origin with zero rotation by ReStartTableButtonEvent.
    /// </summary>
    public Transform kebinTable;
    public Transform melisaTable;

    #endregion Character

    #region ITEM RELATION
        /// <summary>
        /// Eleven prefabs; dumItem picks one of them with equal chance for each item slot.
        /// </summary>
        public GameObject reskell;
        public GameObject reWood;
        public GameObject reLeader;
        public GameObject reBone;
        public GameObject reTin;
        public GameObject reHorn;
        public GameObject reCoal;
        public GameObject reBrass;
        public GameObject reStill;
        public GameObject reSilver;
        public GameObject reMisrill;

        /// <summary>
        /// Last instance spawned of each kind, overwritten by the next spawn of the same kind.
        /// </summary>
        GameObject skell;
        GameObject wood;
        GameObject leader;
        GameObject bone;
        GameObject tin;
        GameObject horn;
        GameObject coal;
        GameObject brass;
        GameObject still;
        GameObject silver;
        GameObject misrill;
        
        /// <summary>
        /// Waypoint index of each of the sixteen item slots. RandomPosition draws them once in
        /// Start and every Items call reuses them, so a restart keeps the positions but draws new
        /// kinds.
        /// </summary>
        int typeA;
        int typeB;
        int typeC;
        int typeD;
        int typeE;
        int typeF;
        int typeG;
        int typeH;
        int typeI;
        int typeJ;
        int typeK;
        int typeL;
        int typeM;
        int typeN;
        int typeO;
        int typeP;
    #endregion ITEM RELATION

    /// <summary>
    /// Looks up PlayerData in Awake so it exists before Start reads it; FindGameObjectWithTag
    /// returns null when no object has the DataManager tag, and the GetComponent call then throws.
    /// </summary>
    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void Start()
    {
        LanguageChange();
        // Snapshot taken before any turn changes the counts.
        OriginalItemCount();

        rulletButton.SetActive(false);
        // Must run before Items, which reads the typeA to typeP indices; without it every item
        // would spawn on waypoint 0.
        RandomPosition();
        Items();
        // Stops any playback started with the scene, so the first sound comes from
        // StartTableButtonEvent.
        GetComponent<AudioSource>().Stop();

        rulletCountText.text = string.Empty;
        stateInfoText.text = string.Empty;

        rulletcountImage.SetActive(false);
        UiTextView();
    }

    /// <summary>
    /// The checks run in this order each frame, so a turn hand-off completes within one frame: the
    /// player's stop sets isMRullet, MelisaRullet then rolls, and MelisaProcess starts in the same
    /// Update. Every branch except GoleInProcess is skipped once either index is 50.
    /// </summary>
    void Update()
    {
        if (!isMove && kcurrentPoint != 50 && mcurrentPoint != 50)
        {
            kebinFSM.SetState(CharacterState.Idle);
        }

        if (!ismelisa && kcurrentPoint != 50 && mcurrentPoint != 50)
        {
            melisaFSM.SetState(CharacterState.Idle);
        }

        // Until the roll button sets isCRullet, the die shows a new 1 to 6 every frame; the button
        // freezes whatever value was drawn last.
        if (kcurrentPoint != 50 && mcurrentPoint != 50 && !isCRullet)
        {
            RandomRulletNumber();
        }

        if (isPlayer && kcurrentPoint != 50 && mcurrentPoint != 50 && isCRullet)
        {
            TKebinProcess(randomNum);
        }

        // isMRullet is set when the player's walk ends, while isCRullet is still true for the same
        // round.
        if (kcurrentPoint != 50 && mcurrentPoint != 50 && isMRullet && isCRullet)
        {
            MelisaRullet();
        }

        // The opponent walks only after isPlayer is cleared, which TKebinProcess does at the end
        // of the player's walk only while isEnter is false.
        if (!isPlayer && ismelisa && kcurrentPoint != 50 && mcurrentPoint != 50 && !isMRullet && isCRullet)
        {
            MelisaProcess(randomNum);
        }

        GoleInProcess();
    }

    #region Html5: Btn Events 

    /// <summary>
    /// Reveals the die and swaps the start button for the roll button; the die is already changing
    /// because Update calls RandomRulletNumber from the first frame.
    /// </summary>
    public void StartTableButtonEvent()
    {
        rulletcountImage.SetActive(true);
        GetComponent<AudioSource>().clip = rulletFxs;
        GetComponent<AudioSource>().Play();

        startButton.SetActive(false);
        rulletButton.SetActive(true);

        isGole = false;
    }

    /// <summary>
    /// Puts both characters back at their tables' local origin with indices 0 and step counters -1,
    /// the same state as a fresh scene, and respawns items at the slot positions drawn in Start.
    /// Resource counts and the baseline snapshot are left as they are.
    /// </summary>
    public void ReStartTableButtonEvent()
    {
        stateInfoText.text = string.Empty;
        isGole = false;
        isCRullet = false;
        isMRullet = false;
        isMove = false;
        isMelisaMove = false;
        isPlayer = false;
        ismelisa = false;
        rulletButton.SetActive(true);
        resultWindow.SetActive(false);

        kebinTable.localPosition = new Vector3(0f,0f,0f);
        kebinTable.localRotation = Quaternion.Euler(0, 0, 0);
        melisaTable.localPosition = new Vector3(0f, 0f, 0f);
        melisaTable.localRotation = Quaternion.Euler(0, 0, 0);
        mcurrentPoint = 0;
        kcurrentPoint = 0;
        stopPoint = -1;
        mstopPoint = -1;
        Items();
    }

    /// <summary>
    /// investCount and adsCount each rise by one up to a cap of 4. With buyAds 0 and no connection,
    /// data is saved and scene 1 is loaded; with a carrier or LAN connection, only the interstitial
    /// is shown here. buyAds 1 saves and loads scene 1, and any other buyAds value does nothing
    /// after the caps.
    /// </summary>
    public void EndTableButtonEvent()
    {
        ItemDestroyAll();

        resultWindow.SetActive(false);

        if (_pData.investCount < 4)
        {
            _pData.investCount++;
        }

        if (_pData.buyAds == 0)
        {
            if (_pData.adsCount < 4)
            {
                _pData.adsCount++;
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                DataManager.Save();
                    
                SceneManager.LoadScene(1);
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
                Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                aManager.ShowInterstitialAd();
            }
        }
        else if (_pData.buyAds == 1)
        {
            DataManager.Save();
            SceneManager.LoadScene(1);
        }
    }

    /// <summary>
    /// Locks the roll, because isCRullet stops the die in Update, and starts the player's walk; the
    /// button stays hidden until MelisaProcess finishes the opponent's turn.
    /// </summary>
    public void RulletChoiceButtonEvent()
    {
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().clip = stepFxs;
        GetComponent<AudioSource>().Play();
        isCRullet = true;
        isMove = true;
        isPlayer = true;
        rulletButton.SetActive(false);
    }
    #endregion Html5: Btn Events

    /// <summary>
    /// Destroys every active object tagged TItem; Unity applies Destroy at the end of the frame.
    /// </summary>
    private void ItemDestroyAll()
    {
        GameObject[] items = GameObject.FindGameObjectsWithTag("TItem");
        foreach (GameObject item in items) Destroy(item);
    }

    #region Gole in Process

    /// <summary>
    /// Runs every frame. Once an index reaches 50 it keeps both characters idle, hides the roll
    /// button and destroys items on each frame, while isGole limits the message, sound and result
    /// window to the first frame. The player's arrival opens resultRulletWindow, and the opponent's
    /// arrival opens resultWindow.
    /// </summary>
    private void GoleInProcess()
    {
        if (kcurrentPoint >= 50) // 플레이어 도착
        {
            if (!isGole)
            {
                stateInfoText.color = Color.white;
                StateInfoView(_pData.playerName + " " + DataManager.MultiLanguage(233));
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(winSoundFxs);
                resultRulletWindow.SetActive(true);
                isGole = true;
            }
            kebinFSM.SetState(CharacterState.Idle);
            melisaFSM.SetState(CharacterState.Idle);
            rulletButton.SetActive(false);
            ItemDestroyAll();
        }

        if (mcurrentPoint >= 50) // 카림 도착
        {
            if (!isGole)
            {
                stateInfoText.color = Color.white;
                // Built like the player's message, with text key 240 in the place of the player's
                // name.
                StateInfoView(DataManager.MultiLanguage(240) + " " + DataManager.MultiLanguage(233));
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(losesoundfxs);
                isGole = true;

                resultWindow.SetActive(true);
            }
            kebinFSM.SetState(CharacterState.Idle);
            melisaFSM.SetState(CharacterState.Idle);
            rulletButton.SetActive(false);
            ItemDestroyAll();
        }
    }
    #endregion Gole in Process

    #region RULLET NUMBER 1~6

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so the roll is 1 to 6, and the switch
    /// writes the same digit as the value. Update ignores the return value and reads randomNum.
    /// </summary>
    private int RandomRulletNumber()
    {
        randomNum = Random.Range(1, 7);

        switch (randomNum)
        {
            case 1: rulletCountText.text = "1"; break;
            case 2: rulletCountText.text = "2"; break;
            case 3: rulletCountText.text = "3"; break;
            case 4: rulletCountText.text = "4"; break;
            case 5: rulletCountText.text = "5"; break;
            case 6: rulletCountText.text = "6"; break;
        }

        return randomNum;
    }
    #endregion RULLET NUMBER

    #region ITEMS CODE
    /// <summary>
    /// Spawns one item at each of the sixteen slot indices.
    /// </summary>
    private void Items()
    {
        CreateItem(typeA);
        CreateItem(typeB);
        CreateItem(typeC);
        CreateItem(typeD);
        CreateItem(typeE);
        CreateItem(typeF);
        CreateItem(typeG);
        CreateItem(typeH);
        CreateItem(typeI);
        CreateItem(typeJ);
        CreateItem(typeK);
        CreateItem(typeL);
        CreateItem(typeM);
        CreateItem(typeN);
        CreateItem(typeO);
        CreateItem(typeP);
    }
    #endregion ITEMS CODE

    #region PLAYER AND MELISA PROCESS

    /// <summary>
    /// Advances the player one waypoint per arrival; Unity's Vector3 == is an approximate match.
    /// The index rises on arrival, so the walk always aims at the next waypoint. Example, first
    /// turn with a roll of 3: arrivals at waypoints 0, 1, 2 and 3 give stopPoint 0 to 3 and
    /// kcurrentPoint 1 to 4, so the walk ends on waypoint 3 with kcurrentPoint 4.
    /// </summary>
    private void TKebinProcess(int point)
    {
        if (kebinTable.position == wayPoints[kcurrentPoint].position && isMove)
        {
            // Indices start at 0 and only grow, so the break fires on the first pass: each arrival
            // adds exactly one step whatever point is, and point is only compared with stopPoint
            // below.
            for (int i = 0; i < point; i++)
            {
                stopPoint++;
                kcurrentPoint++;

                if (kcurrentPoint >= 0)
                {
                    break;
                }
            }

            // Walk finished: isMRullet hands the turn to the opponent, and stopPoint restarts at 0
            // because the character already stands on its waypoint. Next turn, a roll of 2 from
            // index 4 visits waypoints 4 and 5 and stops with index 6.
            if (point == stopPoint)
            {
                GetComponent<AudioSource>().Stop();
                isMRullet = true;
                isMove = false;
                stopPoint = 0;

                // Equal indices mean the player ended on the opponent's spot, which grants the
                // player one resource.
                if (kcurrentPoint == mcurrentPoint)
                {
                    AudioSource.PlayClipAtPoint(kebinCoinFxs, this.transform.position);
                    kebinFx.SetActive(true);
                    PlayerItemProcess();
                }

                if (!isEnter)
                {
                    isPlayer = false;
                }
            }

            // Arriving at the last waypoint raises the index to wayPoints.Length, which becomes
            // the marker 50 even if steps remain. Update then stops calling this method, and
            // GoleInProcess reports the win.
            if (kcurrentPoint >= wayPoints.Length)
            {
                kcurrentPoint = 50;
            }
        }

        // The guard keeps wayPoints from being indexed with the marker 50.
        if(isMove && kcurrentPoint != 50 && mcurrentPoint != 50)
        {
            kebinFSM.SetState(CharacterState.Patrol);
            MoveUtill.MoveFrame02(_cc, wayPoints[kcurrentPoint], moveSpeed, turnSpeed);
        }
    }
    #endregion PLAYER AND MELISA PROCESS

    #region RANDOM ITEMS CODE

    /// <summary>
    /// Each slot draws from its own band of consecutive indices (1 to 3, 4 to 6, up to 40 to 43, 44
    /// to 46 and 47 to 48). Slots therefore never share a waypoint, waypoint 0 never gets an item,
    /// and wayPoints needs at least 49 entries.
    /// </summary>
    private void RandomPosition()
    {
        typeA = Random.Range(1, 4);
        typeB = Random.Range(4, 7);
        typeC = Random.Range(7, 10);
        typeD = Random.Range(10, 13);
        typeE = Random.Range(13, 16);
        typeF = Random.Range(16, 19);
        typeG = Random.Range(19, 22);
        typeH = Random.Range(22, 25);
        typeI = Random.Range(25, 28);
        typeJ = Random.Range(28, 31);
        typeK = Random.Range(31, 34);
        typeL = Random.Range(34, 37);
        typeM = Random.Range(37, 40);
        typeN = Random.Range(40, 44);
        typeO = Random.Range(44, 47);
        typeP = Random.Range(47, 49);
    }

    /// <summary>
    /// Each of the six outcomes calls dumItem, so every slot always gets exactly one item.
    /// </summary>
    private void CreateItem(int type)
    {
        switch (Random.Range(0, 6))
        {
            case 0: dumItem(type); break;
            case 1: dumItem(type); break;
            case 2: dumItem(type); break;
            case 3: dumItem(type); break;
            case 4: dumItem(type); break;
            case 5: dumItem(type); break;
        }
    }

    /// <summary>
    /// Picks one of eleven prefabs with equal chance (0 to 10 inclusive) and spawns it unrotated at
    /// the slot's waypoint position.
    /// </summary>
    void dumItem(int t)
    {
        switch (Random.Range(0, 11))
        {
            case 0: skell = (GameObject)Instantiate(reskell, wayPoints[t].position, Quaternion.identity); break;
            case 1: wood = (GameObject)Instantiate(reWood, wayPoints[t].position, Quaternion.identity); break;
            case 2: leader = (GameObject)Instantiate(reLeader, wayPoints[t].position, Quaternion.identity); break;
            case 3: bone = (GameObject)Instantiate(reBone, wayPoints[t].position, Quaternion.identity); break;
            case 4: tin = (GameObject)Instantiate(reTin, wayPoints[t].position, Quaternion.identity); break;
            case 5: horn = (GameObject)Instantiate(reHorn, wayPoints[t].position, Quaternion.identity); break;
            case 6: coal = (GameObject)Instantiate(reCoal, wayPoints[t].position, Quaternion.identity); break;
            case 7: brass = (GameObject)Instantiate(reBrass, wayPoints[t].position, Quaternion.identity); break;
            case 8: still = (GameObject)Instantiate(reStill, wayPoints[t].position, Quaternion.identity); break;
            case 9: silver = (GameObject)Instantiate(reSilver, wayPoints[t].position, Quaternion.identity); break;
            case 10: misrill = (GameObject)Instantiate(reMisrill, wayPoints[t].position, Quaternion.identity); break;
        }
    }
    #endregion RANDOM ITEMS CODE

    #region MELISA RULLET 

    /// <summary>
    /// Rolls the opponent's number into the shared randomNum and starts its walk. Play replays the
    /// source's current clip, which the roll button set to the step sound. Clearing isMRullet keeps
    /// Update from rolling again on the next frame.
    /// </summary>
    private void MelisaRullet()
    {
        rulletCountText.text = "AI";

        if (isMRullet)
        {
            randomNum = Random.Range(1, 7);
        }
        isMRullet = false;
        isMelisaMove = true;
        GetComponent<AudioSource>().Play();
        ismelisa = true;
    }

    /// <summary>
    /// Uses the same step scheme as TKebinProcess with mstopPoint and mcurrentPoint: one step per
    /// arrival, with the index ending one past the standing waypoint. Movement is a direct
    /// MoveTowards on melisaTable, which never overshoots and lands exactly on the waypoint, so the
    /// arrival test passes.
    /// </summary>
    private void MelisaProcess(int point)
    {
        if (melisaTable.position == wayPoints[mcurrentPoint].position && isMelisaMove)
        {
            for (int i = 0; i < point; i++)
            {
                mstopPoint++;
                mcurrentPoint++;

                if (mstopPoint >= 0)
                {
                    break;
                }
            }

            // Turn end: clearing isCRullet lets the die change again in Update, and the roll
            // button returns, which gives the turn back to the player.
            if (mstopPoint == point)
            {
                isCRullet = false;
                isMelisaMove = false;
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().clip = rulletFxs;
                GetComponent<AudioSource>().Play();
                ismelisa = false;
                mstopPoint = 0;
                rulletButton.SetActive(true);

                // Landing on the player's spot takes one resource from the player.
                if (mcurrentPoint == kcurrentPoint)
                {
                    AudioSource.PlayClipAtPoint(melisaCoinFxs, this.transform.position);
                    melisaFx.SetActive(true);
                    MelisaItemProcess();
                }
            }

            // Same finished marker as the player's; GoleInProcess then reports the opponent's
            // arrival.
            if (mcurrentPoint >= wayPoints.Length)
            {
                mcurrentPoint = 50;
            }
        }

        if(isMelisaMove && kcurrentPoint != 50 && mcurrentPoint != 50)
        {
            melisaFSM.SetState(CharacterState.Patrol);
            melisaTable.position = Vector3.MoveTowards(melisaTable.position, wayPoints[mcurrentPoint].position, moveSpeed * Time.deltaTime);
            MoveUtill.RotateToDir(melisaTable, wayPoints[mcurrentPoint], 360f);
        }
    }
    #endregion MELISA RULLET

    #region UI TEXT CODE

    /// <summary>
    /// Rewrites the ten current counts from PlayerData; every gain or loss calls it so the labels
    /// match the data.
    /// </summary>
    public void UiTextView()
    {
        itemText[0].text = _pData.wood.ToString();
        itemText[1].text = _pData.leather.ToString();
        itemText[2].text = _pData.bone.ToString();
        itemText[3].text = _pData.till.ToString();
        itemText[4].text = _pData.horn.ToString();
        itemText[5].text = _pData.coal.ToString();
        itemText[6].text = _pData.brass.ToString();
        itemText[7].text = _pData.still.ToString();
        itemText[8].text = _pData.silver.ToString();
        itemText[9].text = _pData.misril.ToString();
    }
   
    /// <summary>
    /// Coroutine variant: shows the text, then clears it after 1.5 seconds of scaled time.
    /// </summary>
    IEnumerator StateInfo(string inText)
    {
        stateInfoText.text = inText;
        yield return new WaitForSeconds(1.5f);

        stateInfoText.text = string.Empty;
    }

    /// <summary>
    /// The text stays until it is replaced or cleared by a restart; the caller sets the color
    /// beforehand.
    /// </summary>
    public void StateInfoView(string inText)
    {
        stateInfoText.text = inText;
    }
    #endregion UI TEXT CODE

    /// <summary>
    /// Picks one of ten resources (0 to 9) and removes one from the player's PlayerData, never
    /// going below 0. Only the decrement sits under each if, so the red loss message and UiTextView
    /// also run when the count was already 0. The text keys match the labels set in LanguageChange.
    /// </summary>
    public void MelisaItemProcess()
    {
        stateInfoText.color = Color.red;

        switch (Random.Range(0, 10))
        {
            case 0:
                if (_pData.wood > 0)
                _pData.wood = _pData.wood - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(35) + " 1 "+ DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 1:
                if (_pData.leather > 0)
                _pData.leather = _pData.leather - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(36) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 2:
                if (_pData.bone > 0)
                _pData.bone = _pData.bone - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(37) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 3:
                if (_pData.till > 0)
                _pData.till = _pData.till - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(38) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 4:
                if (_pData.horn > 0)
                _pData.horn = _pData.horn - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(39) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 5:
                if (_pData.coal > 0)
                _pData.coal = _pData.coal - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(41) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 6:
                if (_pData.brass > 0)
                _pData.brass = _pData.brass - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(42) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 7:
                if(_pData.still > 0)
                _pData.still = _pData.still - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(43) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 8:
                if(_pData.silver > 0)
                _pData.silver = _pData.silver - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(44) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 9:
                if(_pData.misril > 0)
                _pData.misril = _pData.misril - 1;

                StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(45) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
        }
    }

    /// <summary>
    /// Adds one unit of a random resource out of ten to PlayerData, with no upper cap, and shows a
    /// green message built from the player's name and the resource's label key.
    /// </summary>
    public void PlayerItemProcess()
    {
        stateInfoText.color = Color.green;

        switch (Random.Range(0, 10))
        {
            case 0:
                _pData.wood = _pData.wood + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(35) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 1:
                _pData.leather = _pData.leather + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(36) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 2:
                _pData.bone = _pData.bone + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(37) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 3:
                _pData.till = _pData.till + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(38) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 4:
                _pData.horn = _pData.horn + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(39) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 5:
                _pData.coal = _pData.coal + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(41) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 6:
                _pData.brass = _pData.brass + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(42) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 7:
                _pData.still = _pData.still + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(43) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 8:
                _pData.silver = _pData.silver + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(44) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
            case 9:
                _pData.misril = _pData.misril + 1;
                StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(45) + " 1 " + DataManager.MultiLanguage(243));
                UiTextView();
                break;
        }
    }

    /// <summary>
    /// Copies the ten counts as the baseline and writes each as "/ n" in oriItemText; Start calls
    /// it once.
    /// </summary>
    private void OriginalItemCount()
    {
        oriWood = _pData.wood;
        oriLeather = _pData.leather;
        oriBone = _pData.bone;
        oriTill = _pData.till;
        oriHorn = _pData.horn;
        oriCoal = _pData.coal;
        oriBrass = _pData.brass;
        oriStill = _pData.still;
        oriSilver = _pData.silver;
        oriMisril = _pData.misril;

        oriItemText[0].text = "/ " + oriWood.ToString();
        oriItemText[1].text = "/ " + oriLeather.ToString();
        oriItemText[2].text = "/ " + oriBone.ToString();
        oriItemText[3].text = "/ " + oriTill.ToString();
        oriItemText[4].text = "/ " + oriHorn.ToString();
        oriItemText[5].text = "/ " + oriCoal.ToString();
        oriItemText[6].text = "/ " + oriBrass.ToString();
        oriItemText[7].text = "/ " + oriStill.ToString();
        oriItemText[8].text = "/ " + oriSilver.ToString();
        oriItemText[9].text = "/ " + oriMisril.ToString();
    }

    /// <summary>
    /// Fills sixteen labels from DataManager.MultiLanguage. Entries 0 to 9 use the same keys, in
    /// itemText order, as the resource messages, so label i and itemText i refer to the same
    /// resource.
    /// </summary>
    public void LanguageChange()
    {
        languageText[0].text = DataManager.MultiLanguage(35);
        languageText[1].text = DataManager.MultiLanguage(36);
        languageText[2].text = DataManager.MultiLanguage(37);
        languageText[3].text = DataManager.MultiLanguage(38);
        languageText[4].text = DataManager.MultiLanguage(39);
        languageText[5].text = DataManager.MultiLanguage(41);
        languageText[6].text = DataManager.MultiLanguage(42);
        languageText[7].text = DataManager.MultiLanguage(43);
        languageText[8].text = DataManager.MultiLanguage(44);
        languageText[9].text = DataManager.MultiLanguage(45);
        languageText[10].text = DataManager.MultiLanguage(238);
        languageText[11].text = DataManager.MultiLanguage(241);
        languageText[12].text = DataManager.MultiLanguage(241);
        languageText[13].text = DataManager.MultiLanguage(242);
        languageText[14].text = DataManager.MultiLanguage(220);
        languageText[15].text = DataManager.MultiLanguage(176);
    }
}
