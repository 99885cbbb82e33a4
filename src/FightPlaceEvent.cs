/*
 * Runs the arena's round loop and betting. Start sets a stake from the player's level, holds the
 * fight with isFight and spawns one of five monsters at random; StartButton charges the stake and
 * releases the fight by widening chase ranges. Update mirrors both HP values into gauges, sets the
 * prize from winCount and opens the win or lose window when an HP reaches zero. The window buttons
 * then go on to the next round (NextBattle), cash out (PaymentButton), restart (ReStartButton) or
 * leave the scene (EndButton). FightPlaceAI and FightBoom lower the HP fields here, and
 * FightPlaceAI takes its opponent from dumPos.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FightPlaceEvent : MonoBehaviour {

	public AdManager aManager;
	public AudioClip[] aClip;
	
	AudioSource _aSource;

	public Text[] currentItem;

	public Text roundText;

	public Text currentLevelText;			//플레이어 레벨

	public Text limitAmethystText;

	public Text limitCrystalText;

	public Text totalAmethystText;

	public Text totalCrystalText;

	/// <summary>
	/// Prize waiting to be paid, set by Update from winCount and credited to the player only by
	/// PaymentButton.
	/// </summary>
	public int totalAmethyst;

	public int totalCrystal;

	public GameObject warningText;

	public int bettingLimitAmethyst;

	public int bettingLimitCrystal;

	/// <summary>
	/// Rounds won in the current run, 0 to 3; it picks the prize multiplier and the round label.
	/// </summary>
	public int winCount;
	
	public int playerHp;
	public int monsterHp;
	public int maxHp = 100;

	public Transform playerPos;
	public Transform monsterPos;

	public GameObject player;

	public GameObject[] monsters;

	public GameObject spawnFx;

	public Transform dumPos;

	public Image pGage;
	public Image mGage;

	public GameObject descriptionWindow;
	public GameObject winWindow;
	public GameObject loseWindow;
	public GameObject continueButton;

	public GameObject boomsRoot;
	/// <summary>
	/// Live copy of boomsRoot, replaced by a fresh copy on each paid start and on restart so used
	/// pickups come back.
	/// </summary>
	GameObject dumboomRoot;

	/// <summary>
	/// isDie means a fighter is down; isFight means the fight is on hold during setup. FightPlaceAI
	/// stops moving and attacking while either is true.
	/// </summary>
	public bool isDie;
	public bool isFight;

	public bool isLose;
	public bool isWin;
	/// <summary>
	/// Keeps winCount from rising more than once per round while monsterHp stays at zero across
	/// frames.
	/// </summary>
	bool isCount;

	PlayerData pData;	

	public Text[] languageText;

	void Awake () {
		_aSource = GetComponent<AudioSource>();

		pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}
	
	void Start () {

		LanguageChange();

		// Stake as crystal, amethyst: below level 10 it is 1,1; 10 to 19 is 2,1; 20 to 29 is 2,2;
		// 30 to 39 is 2,3; 40 and up is 3,3.
		if(pData.playerLevel < 10)
		{
			bettingLimitCrystal = 1;
			bettingLimitAmethyst = 1;
		}
		else if(pData.playerLevel >= 10 && pData.playerLevel < 20)
		{
			bettingLimitCrystal = 2;
			bettingLimitAmethyst = 1;
		}
		else if(pData.playerLevel >= 20 && pData.playerLevel < 30)
		{
			bettingLimitCrystal = 2;
			bettingLimitAmethyst = 2;
		}
		else if(pData.playerLevel >= 30 && pData.playerLevel < 40)
		{
			bettingLimitCrystal = 2;
			bettingLimitAmethyst = 3;
		}
		else if(pData.playerLevel >= 40)
		{
			bettingLimitCrystal = 3;
			bettingLimitAmethyst = 3;
		}

		isFight = true;

		StartCoroutine(SpawnMonster());

		dumboomRoot = Instantiate(boomsRoot, transform.position, Quaternion.identity) as GameObject;
	}

	void Update () {
		// Example: playerHp 70 with maxHp 100 fills 0.7 of the gauge.
		pGage.fillAmount = (float)playerHp/(float)maxHp;
		mGage.fillAmount = (float)monsterHp/(float)maxHp;

		// Multipliers: one win pays the stake times 2, two wins times 3, three wins times 5. With
		// a stake of 2 crystal, two wins give 6 crystal.
		if(winCount == 0)
		{
			UiTextView();
		}

		if(winCount == 1)
		{
			totalAmethyst = bettingLimitAmethyst * 2;
			totalCrystal = bettingLimitCrystal * 2;
			UiTextView();
		}

		if(winCount == 2)
		{
			totalAmethyst = bettingLimitAmethyst * 3;
			totalCrystal = bettingLimitCrystal * 3;
			UiTextView();
		}

		if(winCount == 3)
		{
			totalAmethyst = bettingLimitAmethyst * 5;
			totalCrystal = bettingLimitCrystal * 5;
			UiTextView();
		}

		// Monster death is checked first, so when both fighters reach zero in the same frame the
		// round counts as a win.
		if(monsterHp <= 0)
		{
			isDie = true;

			if(!isWin)
			{
				if(!isCount)
				{
					winCount++;
					isCount = true;
				}
				// WinGame is started each frame until isWin is set half a second later, so several
				// coroutines may open the window; the window's buttons stop the ones still waiting.
				StartCoroutine(WinGame());
			}
		}

		else if(monsterHp <= 0 && playerHp <= 0)
		{
			isDie = true;

			if(!isWin)
			{
				if(!isCount)
				{
					winCount++;
					isCount = true;
				}
				StartCoroutine(WinGame());
			}
		}

		else if(playerHp <= 0)
		{
			// isLose is set only after the 0.5 s delay, so LoseGame can start on several frames
			// before then.
			isDie = true;

			if(!isLose)
			{
				StartCoroutine(LoseGame());
			}
		}
	}

	/// <summary>
	/// Resets HP and flags, parks every monster inactive at monsterPos with chase range 1 and waits
	/// 0.1 s twice around the spawn effect. It then activates one monster and makes it the target
	/// through dumPos. isFight stays true, so nothing moves until StartButton.
	/// </summary>
	IEnumerator SpawnMonster()
	{
		// ranNum maps to monsters[ranNum - 1], so monsters must hold at least five entries.
		int ranNum = Random.Range(1, 6);//1,2,3,4,5

		playerHp = maxHp;
		monsterHp = maxHp;
		pGage.fillAmount = 1;
		mGage.fillAmount = 1;
		isFight = true;
		isDie = false;
		isWin = false;
		isLose = false;
		isCount = false;

		continueButton.SetActive(true);

		player.transform.GetComponent<FightPlaceAI>().chaseRange = 1.0f;
		player.transform.GetComponent<FightPlaceAI>().isChase = true;
		player.transform.GetComponent<FightPlaceAI>().islook = true;

		player.transform.position = playerPos.position;
		player.transform.rotation = playerPos.rotation;

		for(int i=0; i<monsters.Length; i++)
		{
			monsters [i].transform.position = monsterPos.position;
			monsters [i].transform.rotation = monsterPos.rotation;
			
			monsters [i].transform.GetComponent<FightPlaceMAI>().chaseRange = 1.0f;
			monsters [i].transform.GetComponent<FightPlaceMAI>().isChase = true;
			monsters [i].transform.GetComponent<FightPlaceMAI>().islook = true;

			// Deactivating every monster first leaves only the one chosen below active.
			monsters [i].SetActive(false);
		}
		yield return new WaitForSeconds(0.1f);
		spawnFx.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		switch (ranNum) {
		case 1:
			_aSource.PlayOneShot(aClip[0]);
			monsters[0].SetActive(true);
			dumPos = monsters[0].transform;
			break;
		case 2:
			_aSource.PlayOneShot(aClip[0]);
			monsters[1].SetActive(true);
			dumPos = monsters[1].transform;
			break;
		case 3:
			_aSource.PlayOneShot(aClip[0]);
			monsters[2].SetActive(true);
			dumPos = monsters[2].transform;
			break;
		case 4:
			_aSource.PlayOneShot(aClip[0]);
			monsters[3].SetActive(true);
			dumPos = monsters[3].transform;
			break;
		case 5:
			_aSource.PlayOneShot(aClip[0]);
			monsters[4].SetActive(true);
			dumPos = monsters[4].transform;
			break;
		}

		descriptionWindow.SetActive(true);

		UiTextView();
	}
	
	/// <summary>
	/// Repeats the SpawnMonster reset without the spawn sound or description window, then releases
	/// the fight itself, so the next round starts without StartButton and without another stake.
	/// </summary>
	IEnumerator NextBattle()
	{
		int ranNum = Random.Range(1, 6);//1,2,3,4,5
		
		playerHp = maxHp;
		monsterHp = maxHp;
		pGage.fillAmount = 1;
		mGage.fillAmount = 1;
		isFight = true;
		isDie = false;
		isWin = false;
		isLose = false;
		isCount = false;
		
		continueButton.SetActive(true);

		player.transform.GetComponent<FightPlaceAI>().chaseRange = 1.0f;
		player.transform.GetComponent<FightPlaceAI>().isChase = true;
		player.transform.GetComponent<FightPlaceAI>().islook = true;
		
		player.transform.position = playerPos.position;
		player.transform.rotation = playerPos.rotation;

		for(int i=0; i<monsters.Length; i++)
		{
			monsters [i].transform.position = monsterPos.position;
			monsters [i].transform.rotation = monsterPos.rotation;
			
			monsters [i].transform.GetComponent<FightPlaceMAI>().chaseRange = 1.0f;
			monsters [i].transform.GetComponent<FightPlaceMAI>().isChase = true;
			monsters [i].transform.GetComponent<FightPlaceMAI>().islook = true;
			
			monsters [i].SetActive(false);
		}
		yield return new WaitForSeconds(0.1f);
		spawnFx.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		switch (ranNum) {
		case 1:
			monsters[0].SetActive(true);
			dumPos = monsters[0].transform;
			break;
		case 2:
			monsters[1].SetActive(true);
			dumPos = monsters[1].transform;
			break;
		case 3:
			monsters[2].SetActive(true);
			dumPos = monsters[2].transform;
			break;
		case 4:
			monsters[3].SetActive(true);
			dumPos = monsters[3].transform;
			break;
		case 5:
			monsters[4].SetActive(true);
			dumPos = monsters[4].transform;
			break;
		}
		
		isFight = false;
		
		player.transform.GetComponent<FightPlaceAI>().chaseRange = 10.0f;
		
		for(int i=0; i<monsters.Length; i++)
		{
			monsters [i].transform.GetComponent<FightPlaceMAI>().chaseRange = 10.0f;
		}

		UiTextView();
	}

	IEnumerator LoseGame()
	{
		// The half-second delay lets the final hit and death play before the window covers the
		// arena.
		yield return new WaitForSeconds(0.5f);
		UiTextView();
		loseWindow.SetActive(true);
		isLose = true;
		yield return null;
	}

	IEnumerator WinGame()
	{
		yield return new WaitForSeconds(0.5f);
		UiTextView();
		winWindow.SetActive(true);

		// After the third win the continue button is hidden, leaving payout or exit.
		if(winCount == 3)
		{
			continueButton.SetActive(false);
		}

		isWin = true;
		yield return null;
	}

	public void StartButton()
	{
		// Affordability is checked against the level limit, and that stake is taken from the
		// player.
		if(pData.amethyst < bettingLimitAmethyst || pData.crystal < bettingLimitCrystal)
		{
			// Only the warning is shown here; nothing is charged and isFight stays true.
			warningText.SetActive(true);
		}

		if(pData.amethyst >= bettingLimitAmethyst && pData.crystal >= bettingLimitCrystal)
		{
			// Each paid start replaces the pickups with a fresh set.
			Destroy(dumboomRoot);

			dumboomRoot = null;

			dumboomRoot = Instantiate(boomsRoot, transform.position, Quaternion.identity) as GameObject;

			pData.amethyst = pData.amethyst - bettingLimitAmethyst;
			pData.crystal = pData.crystal - bettingLimitCrystal;

			// Releasing isFight and widening chase range from 1 to 10 starts both fighters moving.
			isFight = false;
			descriptionWindow.SetActive(false);		
			
			player.transform.GetComponent<FightPlaceAI>().chaseRange = 10.0f;
			
			for(int i=0; i<monsters.Length; i++)
			{
				monsters [i].transform.GetComponent<FightPlaceMAI>().chaseRange = 10.0f;
			}
		}

		UiTextView();
	}

	public void ContinueButton()
	{
		// Cancels any WinGame copies still waiting before the next round begins.
		StopAllCoroutines();
		winWindow.SetActive(false);
		StartCoroutine(NextBattle());
	}

	public void PaymentButton()
	{
		// The prize is credited, and SpawnMonster starts a fresh run that waits for StartButton
		// and a new stake.
		winCount = 0;
		pData.amethyst = pData.amethyst + totalAmethyst;
		pData.crystal = pData.crystal + totalCrystal;
		totalAmethyst = 0;
		totalCrystal = 0;
		StopAllCoroutines();
		winWindow.SetActive(false);
		StartCoroutine(SpawnMonster());
	}

	public void ReStartButton()
	{
		// A restart replaces the pickups and drops any unpaid prize.
		Destroy(dumboomRoot);

		dumboomRoot = null;

		dumboomRoot = Instantiate(boomsRoot, transform.position, Quaternion.identity) as GameObject;

		winCount = 0;
		totalAmethyst = 0;
		totalCrystal = 0;
		StopAllCoroutines();
		loseWindow.SetActive(false);
		StartCoroutine(SpawnMonster());
	}

	public void EndButton()
	{
		winCount = 0;
		totalAmethyst = 0;
		totalCrystal = 0;

		// investCount and adsCount rise by one per exit and stop at 4.
		if(pData.investCount < 4)
			pData.investCount++;

		// buyAds 0 saves and loads scene 1 directly when offline and shows an interstitial ad when
		// online. buyAds 1 always saves and loads scene 1. Any other value does nothing.
		if(pData.buyAds == 0)
		{
			if(pData.adsCount < 4)
				pData.adsCount++;

			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				DataManager.Save();
				SceneManager.LoadScene(1);
			}
			else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				aManager.ShowInterstitialAd();
			}
		}
		else if(pData.buyAds == 1)
		{
			DataManager.Save();
			SceneManager.LoadScene(1);
		}
	}

	public void UiTextView()
	{
		currentItem[0].text = pData.amethyst.ToString();
		currentItem[1].text = pData.crystal.ToString();

		currentLevelText.text = pData.playerLevel.ToString();

		limitAmethystText.text = bettingLimitAmethyst.ToString();

		limitCrystalText.text = bettingLimitCrystal.ToString();

		totalAmethystText.text = totalAmethyst.ToString();
		totalCrystalText.text = totalCrystal.ToString();

		// The label shows winCount plus one, capped at 3.
		if(winCount == 0)
		{
			roundText.text = "1" + DataManager.MultiLanguage(232);
		}

		else if(winCount == 1)
		{
			roundText.text = "2" + DataManager.MultiLanguage(232);
		}

		else if(winCount >= 2)
		{
			roundText.text = "3" + DataManager.MultiLanguage(232);
		}
	}

	public void LanguageChange()
	{
		// languageText needs 21 entries; entries 7 to 9 show the 2, 3 and 5 multipliers that
		// Update applies.
		languageText[0].text = DataManager.MultiLanguage(18);
		languageText[1].text = DataManager.MultiLanguage(228);
		languageText[2].text = "1" + DataManager.MultiLanguage(229);
		languageText[3].text = "2" + DataManager.MultiLanguage(230);
		languageText[4].text = "3" + DataManager.MultiLanguage(230);
		languageText[5].text = DataManager.MultiLanguage(176);
		languageText[6].text = DataManager.MultiLanguage(231);
		languageText[7].text = DataManager.MultiLanguage(40) + " X 2" + DataManager.MultiLanguage(13) + "\n" +
			DataManager.MultiLanguage(46) + " X 2" + DataManager.MultiLanguage(13);
		languageText[8].text = DataManager.MultiLanguage(40) + " X 3" + DataManager.MultiLanguage(13) + "\n" +
			DataManager.MultiLanguage(46) + " X 3" + DataManager.MultiLanguage(13);
		languageText[9].text = DataManager.MultiLanguage(40) + " X 5" + DataManager.MultiLanguage(13)+ "\n" +
			DataManager.MultiLanguage(46) + " X 5" + DataManager.MultiLanguage(13);
		languageText[10].text = DataManager.MultiLanguage(233);
		languageText[11].text = DataManager.MultiLanguage(46);
		languageText[12].text = DataManager.MultiLanguage(40);
		languageText[13].text = DataManager.MultiLanguage(234);
		languageText[14].text = DataManager.MultiLanguage(13);
		languageText[15].text = DataManager.MultiLanguage(235);
		languageText[16].text = DataManager.MultiLanguage(46);
		languageText[17].text = DataManager.MultiLanguage(40);
		languageText[18].text = DataManager.MultiLanguage(236);
		languageText[19].text = DataManager.MultiLanguage(176);
		languageText[20].text = DataManager.MultiLanguage(237);
	}
}
