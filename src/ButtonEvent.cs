/*
 * Drives the player's talks with NPCs. A talk button swaps the player camera and controls for a
 * second camera. That camera is placed at the NPC whose talk flag is set, which then shows either
 * a random dialog line or that NPC's own window. An exit button reverses the swap, hides every
 * window and clears all NPC flags. An enter button saves and loads another scene, with two NPCs
 * gated on 300 gold. On start, the active HP and MP bottles are refilled up to three from the
 * stock counts in the shared PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEvent : MonoBehaviour
{

    public GameObject networkWorkWorning;

    public GameObject secontCamera;
    public GameObject callButton;

    // dialog window //
    public GameObject dialogWindow;
    public GameObject button;
    public GameObject playeStats;
    public GameObject skillShopWindow;
    public GameObject smithyWindow;
    public GameObject questWindow;
    public GameObject investWindow;
    public GameObject itemShopWindow;
    public GameObject rankingWindow;

    public Transform william;
    public Transform elizabeth;
    public Transform melisa;
    public Transform tomas;
    public Transform charles;
    public Transform james;
    public Transform john;
    public Transform petricia;
    public Transform micle;
    public Transform joseph;
    public Transform rankBoard;

    public Text npcNameText;
    public Text dialogText;
    public GameObject joystick;
    public GameObject playerstats;

    public GameObject playerInfo;
    public GameObject firstCameraRoot;
    public GameObject playerRoot;
    /// <summary>
    /// Shared PlayerData found on the object tagged "DataManager"; gold and bottle counts are read
    /// and changed directly on it.
    /// </summary>
    PlayerData playerData;

    /// <summary>
    /// True once a random line has been written for the current conversation, so repeated talk
    /// presses keep the same text; cleared by ExitButtonEvent and before each scene load in
    /// EnterButtonEvent.
    /// </summary>
    bool isdialog;
    /// <summary>
    /// Set when a conversation starts and cleared on exit or when the ranking board finds no
    /// network; every NPC branch in DialogButtonEvent also requires it.
    /// </summary>
    public bool istalk;
    void Awake()
    {
        // Awake runs before Start, so playerData is already set when SceneIni reads it from Start.
        playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    // Use this for initialization
    void Start()
    {
        SceneIni();
    }

    /// <summary>
    /// Called from the talk button. The player view and every NPC window are hidden first, so only
    /// the window chosen below stays visible. The first NPC in the else-if chain whose flag is set
    /// wins. It is turned to 180 degrees on Y, and the talk camera moves to its position.
    /// </summary>
    public void DialogButtonEvent()
    {


        // When playerMant holds this marker string, the press is ignored before any view is
        // changed.
        if (playerData.playerMant == "warning abuse")
        {
            return;
        }

        joystick.SetActive(false);
        secontCamera.SetActive(true);
        istalk = true;
        firstCameraRoot.SetActive(false);
        playerRoot.SetActive(false);
        callButton.SetActive(false);
        button.SetActive(false);
        playerstats.SetActive(false);

        smithyWindow.SetActive(false);
        questWindow.SetActive(false);
        skillShopWindow.SetActive(false);
        investWindow.SetActive(false);
        itemShopWindow.SetActive(false);
        rankingWindow.SetActive(false);

        // William, Elizabeth, Melisa, Tomas and Joseph open the plain dialog window with a random
        // line; the NPCs after them open their own windows instead of the dialog window.
        if (william.transform.GetComponent<NPCFSM>().isWilliam && istalk == true)
        {
            dialogWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(190);
            william.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = william.position;
            RandomDialog();
        
        }

        else if (elizabeth.transform.GetComponent<NPCFSM>().isLelizabeth && istalk == true)
        {
            dialogWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(191);
            elizabeth.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = elizabeth.position;

            RandomDialog02();
           
        }

        else if (melisa.transform.GetComponent<NPCFSM>().isMelisa && istalk == true)
        {
            dialogWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(192);
            melisa.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = melisa.position;
            RandomDialog04();
        
        }

        else if (tomas.transform.GetComponent<NPCFSM>().isTomas && istalk == true)
        {
            dialogWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(193);
            tomas.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = tomas.position;
            RandomDialog05();
        
        }

        else if (joseph.transform.GetComponent<NPCFSM>().isJoseph && istalk == true)
        {
            dialogWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(194);
            joseph.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = joseph.position;
            RandomDialog03();
        
        }

        else if (charles.transform.GetComponent<NPCFSM>().isCharles && istalk == true)
        {
            skillShopWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(81);
            charles.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = charles.position;
        
        }

        else if (james.transform.GetComponent<JamesFMS>().isJames && istalk == true)
        {

            smithyWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(63);
            james.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = james.position;	
        }

        else if (john.transform.GetComponent<NPCFSM>().isJohn && istalk == true)
        {

            questWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(163);
            john.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = john.position;
        
        }

        else if (petricia.transform.GetComponent<NPCFSM>().isPatricia && istalk == true)
        {
            investWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(131);
            petricia.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = petricia.position;
        
        }
        else if (micle.transform.GetComponent<NPCFSM>().isMicle && istalk == true)
        {
            itemShopWindow.SetActive(true);
            npcNameText.text = DataManager.MultiLanguage(102);
            micle.transform.rotation = Quaternion.Euler(0, 180, 0);
            secontCamera.transform.position = micle.position;
        
        }

        else if (rankBoard.transform.GetComponent<RankBorad>().isRank && istalk == true)
        {

            // With no connection the hub view, the stats and the talk button are put back and a
            // warning is shown. Without this return the player would be left with the talk camera
            // and no controls.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                istalk = false;
                secontCamera.SetActive(false);
                firstCameraRoot.SetActive(true);
                playerRoot.SetActive(true);
                callButton.SetActive(true);
                button.SetActive(true);
                joystick.SetActive(true);
                playerstats.SetActive(true);
                networkWorkWorning.SetActive(true);
                return;
            }
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                rankingWindow.SetActive(true);
                secontCamera.transform.position = new Vector3(-3, 0.6f, -12);
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                rankingWindow.SetActive(true);
                secontCamera.transform.position = new Vector3(-3, 0.6f, -12);
            }
        }
    }

    /// <summary>
    /// Called from the exit button. Restores the player camera, root, joystick and stats and hides
    /// every NPC window. It clears each talk flag, including James's and the rank board's, so the
    /// next talk press only opens an NPC whose flag is set again.
    /// </summary>
    public void ExitButtonEvent()
    {
        isdialog = false;
        istalk = false;
        secontCamera.SetActive(false);
        firstCameraRoot.SetActive(true);
        playerRoot.SetActive(true);
        joystick.SetActive(true);

        dialogWindow.SetActive(false);
        skillShopWindow.SetActive(false);
        smithyWindow.SetActive(false);
        questWindow.SetActive(false);
        investWindow.SetActive(false);
        itemShopWindow.SetActive(false);
        rankingWindow.SetActive(false);

        playerstats.SetActive(true);
        william.transform.GetComponent<NPCFSM>().isWilliam = false;
        elizabeth.transform.GetComponent<NPCFSM>().isLelizabeth = false;
        melisa.transform.GetComponent<NPCFSM>().isMelisa = false;
        tomas.transform.GetComponent<NPCFSM>().isTomas = false;
        joseph.transform.GetComponent<NPCFSM>().isJoseph = false;
        charles.transform.GetComponent<NPCFSM>().isCharles = false;
        james.transform.GetComponent<JamesFMS>().isJames = false;
        john.transform.GetComponent<NPCFSM>().isJohn = false;
        petricia.transform.GetComponent<NPCFSM>().isPatricia = false;
        micle.transform.GetComponent<NPCFSM>().isMicle = false;
        rankBoard.transform.GetComponent<RankBorad>().isRank = false;
    }

    /// <summary>
    /// Called from the enter button. William and Elizabeth need at least 300 gold and load scenes 2
    /// and 3; Melisa, Joseph and Tomas load scenes 4, 6 and 5 with no gold check. Each load first
    /// clears the text and isdialog and calls DataManager.Save before Application.LoadLevel
    /// replaces the scene.
    /// </summary>
    public void EnterButtonEvent()
    {
        if (playerData.gold >= 300 && william.transform.GetComponent<NPCFSM>().isWilliam)
        {
            dialogText.text = string.Empty;
            isdialog = false;
            DataManager.Save();
            Application.LoadLevel(2);
            
        }

        if (playerData.gold >= 300 && elizabeth.transform.GetComponent<NPCFSM>().isLelizabeth)
        {
            dialogText.text = string.Empty;
            isdialog = false;
            DataManager.Save();
            Application.LoadLevel(3);
        }

		// The shortage message depends only on gold, not on which NPC is active. With 250 gold and
		// William selected, no scene loads and the text becomes keys 195 and 196.
		if (playerData.gold < 300)
        {
            dialogText.text = DataManager.MultiLanguage(195)
				+ "\n\n"
				+ DataManager.MultiLanguage(196);
        }

        if (melisa.transform.GetComponent<NPCFSM>().isMelisa)
        {
            dialogText.text = string.Empty;
            isdialog = false;
            DataManager.Save();
            Application.LoadLevel(4);
          
        }

        if (joseph.transform.GetComponent<NPCFSM>().isJoseph)
        {
            dialogText.text = string.Empty;
            isdialog = false;
            DataManager.Save();
            Application.LoadLevel(6);
        }

        if (tomas.transform.GetComponent<NPCFSM>().isTomas)
        {
            isdialog = false;
            dialogText.text = string.Empty;
            DataManager.Save();
            Application.LoadLevel(5);
        }
    }

    /// <summary>
    /// Picks one of three William greetings with Random.Range(0, 3), which returns 0, 1 or 2
    /// because the integer upper bound is exclusive. The greeting is followed by a blank line and
    /// the shared prompt key 197. The isdialog guard keeps the first pick until the conversation
    /// ends.
    /// </summary>
    void RandomDialog()
    {
        if (!isdialog)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    dialogText.text = DataManager.MultiLanguage(199) 
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 1:
                    dialogText.text = DataManager.MultiLanguage(200)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 2:
                    dialogText.text = DataManager.MultiLanguage(201)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
            }
            isdialog = true;
        }
    }

    /// <summary>
    /// Elizabeth's version of RandomDialog, using keys 202 to 204 and the same 197 prompt.
    /// </summary>
    void RandomDialog02()
    {
        if (!isdialog)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    dialogText.text = DataManager.MultiLanguage(202)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 1:
                    dialogText.text = DataManager.MultiLanguage(203)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 2:
                    dialogText.text = DataManager.MultiLanguage(204)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    
                    break;
            }
            isdialog = true;
        }
    }

    /// <summary>
    /// Joseph's version, keys 205 to 207, called from Joseph's branch.
    /// </summary>
    void RandomDialog03()
    {
        if (!isdialog)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    dialogText.text = DataManager.MultiLanguage(205)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 1:
                    dialogText.text = DataManager.MultiLanguage(206)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 2:
                    dialogText.text = DataManager.MultiLanguage(207) 
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
            }

            isdialog = true;
        }
    }

    /// <summary>
    /// Melisa's version, keys 208 to 210.
    /// </summary>
    void RandomDialog04()
    {
        if (!isdialog)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    dialogText.text = DataManager.MultiLanguage(208)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 1:
                    dialogText.text = DataManager.MultiLanguage(209)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
                case 2:
                    dialogText.text = DataManager.MultiLanguage(210)
						+ "\n\n"
						+ DataManager.MultiLanguage(197);
                    break;
            }
            isdialog = true;
        }
    }

    /// <summary>
    /// Tomas's version, keys 211 to 213; it ends with key 198 instead of 197.
    /// </summary>
    void RandomDialog05()
    {
        if (!isdialog)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    dialogText.text = DataManager.MultiLanguage(211)
						+ "\n\n"
						+ DataManager.MultiLanguage(198);
                    break;
                case 1:
                    dialogText.text = DataManager.MultiLanguage(212)
						+ "\n\n"
						+ DataManager.MultiLanguage(198);
                    break;
                case 2:
                    dialogText.text = DataManager.MultiLanguage(213)
						+ "\n\n"
						+ DataManager.MultiLanguage(198);
                    break;
            }
            isdialog = true;
        }
    }


    /// <summary>
    /// Refills the active HP and MP bottles up to three from the stocked counts. An active count
    /// above three is cut to three, and the excess is dropped rather than returned to stock.
    /// </summary>
    public void SceneIni()
    {

        if (playerData.currentHpBottle >= 3)
        {
            playerData.currentHpBottle = 3;
        }
        if (playerData.currentHpBottle < 3)
        {
            int getAbility = 0;
            // Example: 1 active and 5 stocked gives getAbility 2, so active becomes 3 and stock 3.
            // With 1 active and 1 stocked, 2 exceeds 1, so active becomes 2 and stock 0.
            getAbility = 3 - playerData.currentHpBottle;
            if (getAbility <= playerData.hpBottle)
            {
                playerData.currentHpBottle = playerData.currentHpBottle + getAbility;
                playerData.hpBottle = playerData.hpBottle - getAbility;
                // Resetting getAbility to 0 stops the next check from also running after a full
                // refill, since 0 is not greater than a non-negative stock.
                getAbility = 0;
            }
            if (getAbility > playerData.hpBottle)
            {
                playerData.currentHpBottle = playerData.currentHpBottle + playerData.hpBottle;
                playerData.hpBottle = 0;
                getAbility = 0;
            }
        }

        if (playerData.currentMpBottle >= 3)
        {
            playerData.currentMpBottle = 3;
        }
        // Same refill rule as for HP, applied to the MP counts.
        if (playerData.currentMpBottle < 3)
        {
            int getAbility = 0;
            getAbility = 3 - playerData.currentMpBottle;
            if (getAbility <= playerData.mpBottle)
            {
                playerData.currentMpBottle = playerData.currentMpBottle + getAbility;
                playerData.mpBottle = playerData.mpBottle - getAbility;
                getAbility = 0;
            }

            if (getAbility > playerData.mpBottle)
            {
                playerData.currentMpBottle = playerData.currentMpBottle + playerData.mpBottle;
                playerData.mpBottle = 0;
                getAbility = 0;
            }

        }

    }
}
