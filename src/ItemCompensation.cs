/*
 * Handles a pickup object touching the player: gold drops add a random amount plus a class-based
 * bonus to PlayerData.gold, and material or jewel drops add one to a matching PlayerData counter.
 * Awake looks up the PlayerData, BattlePlayerBase, ItemManager and BattlePlayerInfo components by
 * tag, and Start uses PlayerData to fix the bonus. OnTriggerEnter then spawns pickUpItemFx, shows
 * a HUD message through BattlePlayerBase.ItemHudview, updates PlayerData and destroys the pickup.
 * The gold range comes from ItemManager.goldrondomPlus.
 */
using UnityEngine;

public class ItemCompensation : MonoBehaviour
{
	/// <summary>
	/// Effect prefab spawned at the pickup's position on every collection, before the pickup is
	/// destroyed.
	/// </summary>
	public GameObject pickUpItemFx;
	
	/// <summary>
	/// These flags choose the kind of pickup. OnTriggerEnter tests them in the order declared here,
	/// and a pickup with none set does nothing when the player touches it.
	/// </summary>
	public bool isCoin;
	public bool isCoins;
	public bool isGold;
	public bool isGolds;
	
	public bool isWood;
	public bool isLeather;
	public bool isBone;
	public bool isTin;
	public bool ishorn;
	public bool isCrystal;
	
	public bool isCoal;
	public bool isBrass;
	public bool isStill;
	public bool isSilver;
	public bool isMisril;
	public bool isAmethyst;
	
	public bool isRuby;
	public bool isEmeral;
	public bool isSpphire;
	public bool isRubyRing;
	public bool isEmeraldRing;
	public bool isSapphireRing;
	public bool isRubyBracelet;
	public bool isEmeraldBracelet;
	public bool isSapphireBracelet;
	public bool isRubyNecklace;
	public bool isEmeraldNecklace;
	public bool isSapphireNecklace;
	
	/// <summary>
	/// Extra gold added on each gold pickup, set once in Start from the player's class. It stays at
	/// the field default of 0 for any class number not handled there.
	/// </summary>
	private int bonusGold;
	private PlayerData _pData;
	private BattlePlayerBase _pBase;
	private ItemManager _iManager;
	private BattlePlayerInfo pInfo;
	/// <summary>
	/// Each tag must match an object that has the named component, or the later calls through these
	/// fields fail. Running in Awake means the references exist before Start reads _pData.
	/// </summary>
	void Awake()
	{
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
		_pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
		_iManager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
		pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();
	}
	// Use this for initialization
	void Start ()
	{
		// Classes 0 and 11 get no bonus, and classes 1 to 10 get a falling bonus: class 1 gets 25,
		// class 5 gets 11 and class 10 gets 2.
		if(_pData.playerClass == 0 || _pData.playerClass == 11)
		{
			bonusGold = 0;
		}
		else if(_pData.playerClass == 1)
		{
			bonusGold = 25;
		}
		else if(_pData.playerClass == 2)
		{
			bonusGold = 20;
		}
		else if(_pData.playerClass == 3)
		{	
			bonusGold = 16;
		}
		else if(_pData.playerClass == 4)
		{
			bonusGold = 13;
		}
		else if(_pData.playerClass == 5)
		{
			bonusGold = 11;
		}
		else if(_pData.playerClass == 6)
		{
			bonusGold = 9;
		}
		else if(_pData.playerClass == 7)
		{	
			bonusGold = 7;
		}
		else if(_pData.playerClass == 8)
		{	
			bonusGold = 5;
		}
		else if(_pData.playerClass == 9)
		{
			bonusGold = 3;
		}
		else if(_pData.playerClass == 10)
		{
			bonusGold = 2;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Any collider not tagged Player returns here, so enemies or scenery passing through leave
		// the pickup in place.
		if(other.tag != "Player")
		{
			return;
		}

		//Item Gold or Jewelry===================================//
		if(other.tag == "Player" && isCoin)
		{
			// Gold branches pass a minimum amount to GoldResult (1, 10, 20 or 35) and then refresh
			// the BattlePlayerInfo display. The material and jewel branches below show their text
			// on the HUD only.
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			GoldResult(1);
			pInfo.PlayerInfoView();
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isCoins)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			GoldResult(10);
			pInfo.PlayerInfoView();
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isGold)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			GoldResult(20);
			pInfo.PlayerInfoView();
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isGolds)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			GoldResult(35);
			pInfo.PlayerInfoView();
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isWood)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			// The HUD text is looked up through DataManager.MultiLanguage using a fixed index for
			// each item kind. The matching PlayerData counter then goes up by exactly one.
			_pBase.ItemHudview(DataManager.MultiLanguage(35));
			_pData.wood ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isLeather)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(36));
			_pData.leather ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isBone)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(37));
			_pData.bone ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isTin)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(38));
			// Tin pickups increment the counter named till.
			_pData.till ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && ishorn)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(39));
			_pData.horn ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isCrystal)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(40));
			_pData.crystal ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isCoal)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(41));
			_pData.coal ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isBrass)
		{	
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(42));
			_pData.brass ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isStill)
		{	
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(43));
			_pData.still ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isSilver)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(44));
			_pData.silver ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isMisril)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(45));
			_pData.misril ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isAmethyst)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(46));
			_pData.amethyst ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isRuby)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(49));
			_pData.ruby ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isEmeral)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(50));
			_pData.emerald ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isSpphire)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(51));
			_pData.sappire ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isRubyRing)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(52));
			_pData.rubyRing ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isEmeraldRing)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(53));
			_pData.emeraldRing ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isSapphireRing)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(54));
			_pData.sappirRing ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isRubyBracelet)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(55));
			_pData.rubyBrtacelet ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isEmeraldBracelet)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(56));
			_pData.emeraldBrtacelet ++;
			Destroy(gameObject);
		}
		if(other.tag == "Player" && isSapphireBracelet)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(57));
			_pData.sappirBrtacelet ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isRubyNecklace)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(58));
			_pData.rubyNacklace ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isEmeraldNecklace)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(59));
			_pData.emeraldNacklace ++;
			Destroy(gameObject);
		}
		else if(other.tag == "Player" && isSapphireNecklace)
		{
			Instantiate(pickUpItemFx, transform.position, Quaternion.identity);
			_pBase.ItemHudview(DataManager.MultiLanguage(60));
			_pData.sappirNacklace ++;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Rolls the gold amount, shows it on the HUD and adds it to PlayerData.gold together with
	/// bonusGold.
	/// </summary>
	void GoldResult(int minGold)
	{
		// Unity's integer Random.Range leaves out the upper bound, so with goldrondomPlus at its
		// default of 2 and minGold 10 the roll is 10 or 11. If goldrondomPlus is 0 the bounds are
		// equal and the roll is always minGold.
		int _tempGold = Random.Range(minGold, minGold + _iManager.goldrondomPlus);
		
		// Without a bonus only the roll is shown, for example "10G". With one, both parts are
		// shown, for example "10+25G".
		if(bonusGold == 0)
		{
			_pBase.ItemHudview(_tempGold + "G");
		}
		else if(bonusGold > 0)
		{
			_pBase.ItemHudview(_tempGold + "+" + bonusGold + "G");
		}
		// Example: class 1 with a roll of 10 shows "10+25G" and adds 35 to gold.
		_pData.gold = _pData.gold + _tempGold + bonusGold;
	}
}
