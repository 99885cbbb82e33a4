/*
 * Runs the treasure-box betting minigame. Start sets the minimum bet from the player's level and
 * hides the boxes and buttons. The start or retry button runs CreateMagicBoxs, which shows three
 * boxes and, after a one-second cast, the pick buttons. Each pick coroutine keeps one box, draws
 * one of 18 outcomes, changes playerData.gold through SelectItems, requests the magician's
 * reaction through ResultAni and opens the result window. isIdle decides whether Update keeps
 * forcing the magician back to Idle, and isRandom allows one draw per round until a retry or exit
 * resets it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MButtonEvent : MonoBehaviour
{
	public AdManager aManager;
	private PlayerData playerData;		//외부 스크립트 변수 대입 : playerData
	private MBoxFSM magicBox01;			//외부 스크립트 변수 대입 : magicBox01
	private MBoxFSM magicBox02;			//외부 스크립트 변수 대입 : magicBox02
	private MBoxFSM magicBox03;			//외부 스크립트 변수 대입 : magicBox03
	private MasicFSM masicFSM;			//외부 스크립트 변수 대입 : MasicFSM

	public Text[] uiText;				//게임 내 UI Text 변수
	public int limitBettingMoney = 0;	//제한 베팅 가격(보물 뽑기 도전 최소가격)
	public int resultMoney;				//보물 뽑기 결과에 따른 게임 머니
	public AudioClip spawnFxs;			//상자 스폰FX
	public AudioClip coinFxs;			//코인 획득FX
	public AudioClip skelFxs;			//함정 FX
	public AudioClip breakFxs;			//상자 파괴FX

	public GameObject warningText;		//베팅금액 부족 경고창
	public GameObject DescriptionWindow;//미니게임 시작 창 설명
	public GameObject resultWindow;		//미니게임 결과창 (다시도전, 종료)
	public GameObject boxSelectButton01;//첫번째 보물뽑기 버튼
	public GameObject boxSelectButton02;//두번째 보물뽑기 버튼
	public GameObject boxSelectButton03;//세번째 보물뽑기 버튼
	public GameObject box01;			//첫번째 상자
	public GameObject box02;			//두번째 상자
	public GameObject box03;			//세번째 상자
	public GameObject boxFx;			//보물랜덤상자 FX, 보물상자 나왔을때 반짝이

	public GameObject recoin;			//결과에 따라 나오는 프리팹아이템(코인)
	public GameObject recoins;			//결과에 따라 나오는 프리팹아이템(코인2배)
	public GameObject regold;			//결과에 따라 나오는 프리팹아이템(금화)
	public GameObject regolds;			//결과에 따라 나오는 프리팹아이템(금화3배)
	public GameObject reskell;			//결과에 따라 나오는 프리팹아이템(해골함정)
	/// <summary>
	/// Holds the one spawned result item. The retry and exit buttons destroy it, after which it
	/// compares equal to null and the next round can spawn again; while it is still set,
	/// SelectItems spawns nothing new.
	/// </summary>
	private GameObject dumItem;			//결과에 따라 나오는 Clone 프리팹아이템

	public int randomNum;				//난수 변수

	/// <summary>
	/// True means the next pick draws a fresh randomNum. The pick coroutines clear it after their
	/// first half-second wait, and MagicBoxReStart and MagicBoxEndGame set it back.
	/// </summary>
	public bool isRandom;				//난수 조건
	/// <summary>
	/// While false, Update requests the magician's Idle state every frame. It is held true during
	/// the one-second cast and for 0.8 seconds after a result, so Casting, Applause or Regret can
	/// stay in place.
	/// </summary>
	public bool isIdle;					//마법사 NPC 애니메이션 조건
	/// <summary>
	/// These result flags are set by SelectItems when it spawns an item and read by ResultAni; each
	/// pick coroutine clears them before opening the result window.
	/// </summary>
	public bool isCoin;					//코인 조건
	public bool isSkell;				//함정 조건
	public bool isGold;					//금화 조건
	public bool isItem;					//아이템 조건

	public Text[] languageText;			//게임 언어 변경을 위한 변수

	void Awake()
	{
		playerData = GameObject.FindGameObjectWithTag ("DataManager").GetComponent<PlayerData> ();
		magicBox01 = GameObject.FindGameObjectWithTag ("MasicBoxRoot").transform.Find ("MasicBox01").GetComponent<MBoxFSM> ();
		magicBox02 = GameObject.FindGameObjectWithTag ("MasicBoxRoot").transform.Find ("MasicBox02").GetComponent<MBoxFSM> ();
		magicBox03 = GameObject.FindGameObjectWithTag ("MasicBoxRoot").transform.Find ("MasicBox03").GetComponent<MBoxFSM> ();
		masicFSM = GameObject.FindGameObjectWithTag ("Player").GetComponent<MasicFSM> ();
	}

	void Start()
	{
		LanguageChange ();
		// Computed once here, so a level change later in the scene leaves the bet as it was; for
		// example, level 10 gives 50.
		limitBettingMoney = 40 + playerData.playerLevel;	//플레이어 레벨당 최소금액 + 1
		isRandom = true;
		resultWindow.SetActive (false);
		boxSelectButton01.SetActive (false);
		boxSelectButton02.SetActive (false);
		boxSelectButton03.SetActive (false);
		box01.SetActive (false);
		box02.SetActive (false);
		box03.SetActive (false);
		boxFx.SetActive (false);
		UiTextView ();
	}

	void Update()
	{
		if (!isIdle) 
		{
			masicFSM.SetState (CharacterState.Idle);
		}
	}

	#region STARTBUTTON

	public void MagicBoxStart()			//시작 버튼
	{
		// Entry only needs gold equal to limitBettingMoney, yet a trap result takes twice that
		// amount.
		if (playerData.gold < limitBettingMoney) 
		{
			warningText.SetActive (true);
			return;
		}
		DescriptionWindow.SetActive (false);
		StartCoroutine (CreateMagicBoxs ());
	}

	public void MagicBoxReStart()		//다시 도전 버튼
	{
		// With too little gold the result window stays up with the warning and the result amount
		// is zeroed without starting a round.
		if (playerData.gold < limitBettingMoney) 
		{
			resultWindow.SetActive (true);
			warningText.SetActive (true);
			resultMoney = 0;
		}
		else if(playerData.gold >= limitBettingMoney)
		{
			// Removes the previous round's item before the new round so SelectItems can spawn
			// again.
			if (dumItem != null) 
			{
				Destroy (dumItem.gameObject);
			}
			resultMoney = 0;
			isRandom = true;
			resultWindow.SetActive (false);
			StartCoroutine (CreateMagicBoxs ());
		}
	}

	public void MagicBoxEndGame()		//게임종료 버튼
	{
		if (dumItem != null) 
		{
			Destroy (dumItem.gameObject);
		}
		resultMoney = 0;
		isRandom = true;
		resultWindow.SetActive (false);
		// investCount and adsCount each rise by one per exit but stop at 4.
		if (playerData.investCount < 4) {
			playerData.investCount++;
		}
		// With buyAds 0, an offline player saves and returns to scene 1 at once, while a player on
		// a carrier or local network gets an interstitial through aManager, with no save or scene
		// load in this method. With buyAds 1 the save and load run directly, and any other value
		// does neither.
		if (playerData.buyAds == 0) 
		{
			if (playerData.adsCount < 4) {
				playerData.adsCount++;
			}
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				DataManager.Save ();
				UnityEngine.SceneManagement.SceneManager.LoadScene (1);

			} else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
				aManager.ShowInterstitialAd();
			}
		}
		else if(playerData.buyAds == 1)
		{
			DataManager.Save ();
			UnityEngine.SceneManagement.SceneManager.LoadScene (1);
		}
	}
	#endregion

	#region STARTSELECTBUTTON

	public void BoxSelect01Event()		//보물상자 선택 버튼 1
	{
		StartCoroutine (SelectBox01 ());
	}

	public void BoxSelect02Event()		//보물상자 선택 버튼 2
	{
		StartCoroutine (SelectBox02 ());
	}

	public void BoxSelect03Event()		//보물상자 선택 버튼 3
	{
		StartCoroutine (SelectBox03 ());
	}

	#endregion

	#region CRT

	public IEnumerator CreateMagicBoxs()	//보물랜덤상자 스폰 코루틴
	{
		box01.SetActive (true);
		box02.SetActive (true);
		box03.SetActive (true);
		AudioSource.PlayClipAtPoint (spawnFxs, this.transform.position);
		boxFx.SetActive (true);
		magicBox01.SetState (CharacterState.Patrol);
		magicBox02.SetState (CharacterState.Patrol);
		magicBox03.SetState (CharacterState.Patrol);
		isIdle = true;
		masicFSM.SetState (CharacterState.Casting);
		// The wait lets the Casting state hold for one second before isIdle drops and Update
		// returns the magician to Idle.
		yield return new WaitForSeconds (1f);
		isIdle = false;
		// Gold is checked again after the wait, so the pick buttons appear only if the bet can
		// still be covered.
		if (playerData.gold >= limitBettingMoney) 
		{
			boxSelectButton01.SetActive (true);
			boxSelectButton02.SetActive (true);
			boxSelectButton03.SetActive (true);
		}
	}

	/// <summary>
	/// The three pick coroutines differ only in which box runs and stays visible and in the x
	/// position (0, -0.45 or -0.91) where the result item spawns.
	/// </summary>
	public IEnumerator SelectBox01()		//보물랜덤상자 선택 코루틴 
	{
		boxSelectButton01.SetActive (false);
		boxSelectButton02.SetActive (false);
		boxSelectButton03.SetActive (false);
		boxFx.SetActive (false);
		// Waits one frame after hiding the buttons before changing the box states.
		yield return null;
		magicBox01.SetState (CharacterState.Run);
		magicBox02.SetState (CharacterState.Idle);
		magicBox03.SetState (CharacterState.Idle);
		box02.SetActive (false);
		box03.SetActive (false);

		if (isRandom) 
		{
			// Random.Range with int bounds returns 0 to 17, giving 18 equally likely outcomes.
			// Because isRandom is cleared after the wait, another pick in the same round reuses
			// the same number.
			randomNum = Random.Range (0, 18);
		}

		yield return new WaitForSeconds (0.5f);
		isRandom = false;
		SelectItems (randomNum, 0f, 0f);
		// ResultAni must follow SelectItems because it reads the flags SelectItems just set.
		ResultAni ();
		yield return new WaitForSeconds (0.8f);
		// After 0.8 seconds the flags are cleared and isIdle drops, so Update returns the magician
		// to Idle; then the result window opens and the text refreshes.
		isIdle = false;
		isCoin = false;
		isSkell = false;
		isGold = false;
		isItem = false;
		resultWindow.SetActive (true);
		UiTextView ();
	}

	public IEnumerator SelectBox02()		//보물랜덤상자 선택 코루틴 
	{
		boxSelectButton01.SetActive (false);
		boxSelectButton02.SetActive (false);
		boxSelectButton03.SetActive (false);
		boxFx.SetActive (false);
		yield return null;
		magicBox01.SetState (CharacterState.Idle);
		magicBox02.SetState (CharacterState.Run);
		magicBox03.SetState (CharacterState.Idle);
		box01.SetActive (false);
		box03.SetActive (false);

		if (isRandom) 
		{
			randomNum = Random.Range (0, 18);
		}

		yield return new WaitForSeconds (0.5f);
		isRandom = false;
		SelectItems (randomNum, -0.45f, 0f);
		ResultAni ();
		yield return new WaitForSeconds (0.8f);
		isIdle = false;
		isCoin = false;
		isSkell = false;
		isGold = false;
		isItem = false;
		resultWindow.SetActive (true);
		UiTextView ();
	}

	public IEnumerator SelectBox03()		//보물랜덤상자 선택 코루틴 
	{
		boxSelectButton01.SetActive (false);
		boxSelectButton02.SetActive (false);
		boxSelectButton03.SetActive (false);
		boxFx.SetActive (false);
		yield return null;
		magicBox01.SetState (CharacterState.Idle);
		magicBox02.SetState (CharacterState.Idle);
		magicBox03.SetState (CharacterState.Run);
		box01.SetActive (false);
		box02.SetActive (false);

		if (isRandom) 
		{
		randomNum = Random.Range (0, 18);
		}

		yield return new WaitForSeconds (0.5f);
		isRandom = false;
		SelectItems (randomNum, -0.91f, 0f);
		ResultAni ();
		yield return new WaitForSeconds (0.8f);
		isIdle = false;
		isCoin = false;
		isSkell = false;
		isGold = false;
		isItem = false;
		resultWindow.SetActive (true);
		UiTextView ();
	}
	#endregion

	/// <summary>
	/// Sets isIdle first so Update does not override the reaction. A coin, gold or item result
	/// requests Applause and a trap requests Regret; if no flag was set because dumItem was still
	/// present, no reaction is requested.
	/// </summary>
	private void ResultAni()
	{
		isIdle = true;
		if (isCoin || isGold || isItem )
		{
			masicFSM.SetState (CharacterState.Applause);
		}
		if (isSkell)
		{
			masicFSM.SetState (CharacterState.Regret);
		}
	}

	/// <summary>
	/// Of the 18 numbers, 8 are traps (1, 3, 5, 8, 11, 13, 15, 17) costing twice the bet. Four give
	/// coins at 1.5 times (0, 7, 9, 12), 2 give coins at twice (2, 10), 2 give gold at 2.5 times
	/// (4, 14) and 2 give gold at three times (6, 16). Halves use integer division: with a bet of
	/// 41, a single coin pays 41 + 20 = 61 and a trap takes 82. x and z place the spawned item.
	/// </summary>
	public void SelectItems(int setNum, float x, float z)//랜덤 변수에 따라 아이템 결과를 뽑음
	{
		switch (setNum) 
		{
		case 0:	//코인
			// If an item from an earlier call is still present, nothing new spawns and isCoin
			// stays unset, but the gold change and sound below still apply.
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (recoin, new Vector3(x,0,z), this.transform.rotation);
				isCoin = true;
			}
			resultMoney = limitBettingMoney + (limitBettingMoney / 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 1:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			// With a bet of 50 this is -100, which can push gold below zero until UiTextView
			// clamps it.
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 2:	//코인
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (recoins, new Vector3(x,0,z), this.transform.rotation);
				isCoin = true;
			}
			resultMoney = limitBettingMoney * 2;
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 3:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 4:	//금화
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (regold, new Vector3(x,0,z), this.transform.rotation);
				isGold = true;
			}
			resultMoney = (limitBettingMoney * 2) + (limitBettingMoney / 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 5:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 6:	//금화3배
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (regolds, new Vector3(x,0,z), this.transform.rotation);
				isGold = true;
			}
			resultMoney = limitBettingMoney * 3;
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 7:	//코인
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (recoin, new Vector3(x,0,z), this.transform.rotation);
				isCoin = true;
			}
			resultMoney = limitBettingMoney + (limitBettingMoney / 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 8:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 9:	//코인
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (recoin, new Vector3(x,0,z), this.transform.rotation);
				isCoin = true;
			}
			resultMoney = limitBettingMoney + (limitBettingMoney / 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 10:	//코인2배
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (recoins, new Vector3(x,0,z), this.transform.rotation);
				isCoin = true;
			}
			resultMoney = limitBettingMoney * 2;
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 11:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 12:	//코인
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (recoin, new Vector3(x,0,z), this.transform.rotation);
				isCoin = true;
			}
			resultMoney = limitBettingMoney + (limitBettingMoney / 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 13:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 14:	//금화
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (regold, new Vector3(x,0,z), this.transform.rotation);
				isGold = true;
			}
			resultMoney = (limitBettingMoney * 2) + (limitBettingMoney / 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 15:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		case 16:	//금화3배
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (regolds, new Vector3(x,0,z), this.transform.rotation);
				isGold = true;
			}
			resultMoney = limitBettingMoney * 3;
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (coinFxs, this.transform.position);
			break;
		case 17:	//함정
			if (dumItem == null) 
			{
				dumItem = (GameObject)Instantiate (reskell, new Vector3(x,0,z), this.transform.rotation);
				isSkell = true;
			}
			resultMoney = - (limitBettingMoney * 2);
			playerData.gold += resultMoney;
			AudioSource.PlayClipAtPoint (skelFxs, this.transform.position);
			break;
		}
	}

	public void UiTextView()			//UI 계산 및 출력
	{
		// A trap can drive gold negative, for example 60 gold minus 100 leaves -40, which is
		// stored back as 0 before display.
		if (playerData.gold <= 0) 
		{
			playerData.gold = 0;
		}
		uiText[0].text = playerData.gold.ToString ();
		uiText[1].text = playerData.playerLevel.ToString ();
		uiText[2].text = limitBettingMoney.ToString ();
		// uiText slots are 0 gold, 1 level, 2 minimum bet and 3 last result; the result shows
		// green when zero or positive and red when negative.
		if (resultMoney >= 0) 
		{
			uiText [3].color = Color.green;
			uiText [3].text = resultMoney.ToString ();
		}
		else if (resultMoney < 0) 
		{
			uiText [3].color = Color.red;
			uiText [3].text = resultMoney.ToString ();
		}
	}

	public void LanguageChange()		//게임 언어 변경
	{
		// languageText needs at least seven entries, each filled from DataManager.MultiLanguage
		// with a fixed index.
		languageText[0].text = DataManager.MultiLanguage(18);
		languageText[1].text = DataManager.MultiLanguage(214);
		languageText[2].text = DataManager.MultiLanguage(238);
		languageText[3].text = DataManager.MultiLanguage(142);
		languageText[4].text = DataManager.MultiLanguage(239);
		languageText[5].text = DataManager.MultiLanguage(176);
		languageText[6].text = DataManager.MultiLanguage(220);
	}
}
