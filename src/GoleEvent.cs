/*
 * Settles a five-racer finish by the order in which tagged racers enter this trigger. Each entry
 * of a Black, Blue, Brown, Green or Red collider raises count, and the new count picks that
 * racer's place: its color stake times 6, 3, 0, -3 or -6 goes into the matching rNthMoney field,
 * and that color's badge in the matching rank array is shown. Update polls every frame, and once
 * count reaches 5 while isGole is false, the race is closed: the collider is disabled, all five
 * racers go idle, the totals are summed, and the result window opens. Awake finds the helpers by
 * name and tag, so those objects must already be in the scene.
 */
using UnityEngine;

public class GoleEvent : MonoBehaviour {
	
	/// <summary>
	/// Each rank array is indexed by color as the trigger code uses it: 0 red, 1 green, 2 brown, 3
	/// blue, 4 black, so each needs at least five elements.
	/// </summary>
	public GameObject[] rankImag01;
	public GameObject[] rankImag02;
	public GameObject[] rankImag03;
	public GameObject[] rankImag04;
	public GameObject[] rankImag05;
	
	//Dondoカウント
	public int count;
	/// <summary>
	/// Not changed here; it is only added to resultMoney when the race closes.
	/// </summary>
	public int totalMoney;
	//着順による獲得金額
	public int resultMoney;
	public int allTotalMoney;
	
	//着順による色別獲得金額
	public int blackMoney;
	/// <summary>
	/// Each stake is scaled by finish place, e.g. blueMoney 100 gives r2thMoney 300 for second and
	/// r4thMoney -300 for fourth.
	/// </summary>
	public int blueMoney;
	public int brownMoney;
	public int greenMoney;
	public int redMoney;
	
	
	//着順による1着の獲得金額
	public int r1thMoney;
	
	//着順による2着の獲得金額
	public int r2thMoney;
	
	//着順による3着の獲得金額
	public int r3thMoney;
	
	//着順による4着の獲得金額
	public int r4thMoney;
	
	//着順による5着の獲得金額
	public int r5thMoney;
	
	//リザルトレイアウト
	public GameObject resultWindow;
	
	//Scriptの参照
	private RButtonEvent rEvent;
	private PlayerData playerData;
	
	/// <summary>
	/// Taken from the children of the tagged racer objects and used only to force each racer idle
	/// when the race closes.
	/// </summary>
	private RDondoFSM rBlack;
	private RDondoFSM rBlue;
	private RDondoFSM rBrown;
	private RDondoFSM rGreen;
	private RDondoFSM rRed;
	
	//Goleしたらドンドが触れてもゴールしない
	public bool isGole;
	
	void Awake()
	{
		// Found by object name, while everything below is found by tag.
		rEvent = GameObject.Find ("ButtonEvent").GetComponent<RButtonEvent> ();
		playerData = GameObject.FindGameObjectWithTag ("DataManager").GetComponent<PlayerData>();
		
		rBlack = GameObject.FindGameObjectWithTag ("Black").GetComponentInChildren<RDondoFSM> ();
		rBlue = GameObject.FindGameObjectWithTag ("Blue").GetComponentInChildren<RDondoFSM> ();
		rBrown = GameObject.FindGameObjectWithTag ("Brown").GetComponentInChildren<RDondoFSM> ();
		rGreen = GameObject.FindGameObjectWithTag ("Green").GetComponentInChildren<RDondoFSM> ();
		rRed = GameObject.FindGameObjectWithTag ("Red").GetComponentInChildren<RDondoFSM> ();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		// Polled each frame, so closing happens on the frame after the fifth entry, not inside
		// OnTriggerEnter.
		GoleProcess ();
	}
	
	//着順処理
	private void GoleProcess()
	{
		// isGole makes the closing block run once; count can exceed 5 if more entries arrive
		// before the collider is off.
		if (count >= 5 && isGole == false) {
			
			isGole = true;
			// Disabling the collider stops further entries from raising count; this object must
			// carry a BoxCollider.
			this.transform.GetComponent<BoxCollider> ().enabled = false;
			
			
			//アニメーション停止
			rBlack.SetState (CharacterState.Idle);
			rBlue.SetState (CharacterState.Idle);
			rBrown.SetState (CharacterState.Idle);
			rGreen.SetState (CharacterState.Idle);
			rRed.SetState (CharacterState.Idle);
			
			//着順ごとの獲得金額
			resultMoney = r1thMoney + r2thMoney + r3thMoney + r4thMoney + r5thMoney;
			// With all stakes at 100, the places sum to 600+300+0-300-600 = 0, so allTotalMoney
			// equals totalMoney.
			allTotalMoney = totalMoney + resultMoney;
			
			resultWindow.SetActive(true);
			
			// Called after resultMoney and allTotalMoney are stored.
			rEvent.UiTextView();

		}

		
	}
	
	/// <summary>
	/// Every color block raises count before testing it, so the first racer in gets count 1. A
	/// racer entering twice counts twice, and entries past the fifth match no place and change no
	/// money.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Black") {
			count++;
			if (count == 1) {
				r1thMoney = blackMoney * 6;
				rankImag01 [4].SetActive (true);
			}
			if (count == 2) {
				r2thMoney = blackMoney * 3;
				rankImag02 [4].SetActive (true);
			}
			if (count == 3) {
				// Third place always pays 0 whatever the stake.
				r3thMoney = 0;
				rankImag03 [4].SetActive (true);
			}
			if (count == 4) {
				r4thMoney = -(blackMoney * 3);
				rankImag04 [4].SetActive (true);
			}
			if (count == 5) {
				r5thMoney = -(blackMoney * 6);
				rankImag05 [4].SetActive (true);
			}
		}
		
		if (other.gameObject.tag == "Blue") {
			count++;
			if (count == 1) {
				r1thMoney = blueMoney * 6;
				rankImag01 [3].SetActive (true);
			}
			if (count == 2) {
				r2thMoney = blueMoney * 3; 
				rankImag02 [3].SetActive (true);
			}
			if (count == 3) {
				r3thMoney = 0;
				rankImag03 [3].SetActive (true);
			}
			if (count == 4) {
				r4thMoney = -(blueMoney * 3);
				rankImag04 [3].SetActive (true);
			}
			if (count == 5) {
				r5thMoney = -(blueMoney * 6);
				rankImag05 [3].SetActive (true);
			}		
		}
		
		if (other.gameObject.tag == "Brown") {
			count++;
			if (count == 1) {
				r1thMoney = brownMoney * 6;
				rankImag01 [2].SetActive (true);
			}
			if (count == 2) {
				r2thMoney = brownMoney * 3;
				rankImag02 [2].SetActive (true);
			}
			if (count == 3) {
				r3thMoney = 0;
				rankImag03 [2].SetActive (true);
			}
			if (count == 4) {
				r4thMoney = -(brownMoney * 3);
				rankImag04 [2].SetActive (true);
			}
			if (count == 5) {
				r5thMoney = -(brownMoney * 6);
				rankImag05 [2].SetActive (true);
			}
		}
		if (other.gameObject.tag == "Green") {
			count++;
			if (count == 1) {
				r1thMoney = greenMoney * 6;
				rankImag01 [1].SetActive (true);
			}
			if (count == 2) {
				r2thMoney = greenMoney * 3;
				rankImag02 [1].SetActive (true);
			}
			if (count == 3) {
				r3thMoney = 0;
				rankImag03 [1].SetActive (true);
			}
			if (count == 4) {
				r4thMoney = -(greenMoney * 3);
				rankImag04 [1].SetActive (true);
			}
			if (count == 5) {
				r5thMoney = -(greenMoney * 6);
				rankImag05 [1].SetActive (true);
			}		
		}
		
		if (other.gameObject.tag == "Red") {
			count++;
			if (count == 1) {
				r1thMoney = redMoney * 6;
				rankImag01 [0].SetActive (true);
			}
			if (count == 2) {
				r2thMoney = redMoney * 3;
				rankImag02 [0].SetActive (true);
			}
			if (count == 3) {
				r3thMoney = 0;
				rankImag03 [0].SetActive (true);
			}
			if (count == 4) {
				r4thMoney = -(redMoney * 3);
				rankImag04 [0].SetActive (true);
			}
			if (count == 5) {
				r5thMoney = -(redMoney * 6);
				rankImag05 [0].SetActive (true);
			}
		}

		
	}
}
