/*
 * Destructible trap object with its own health bar. The three damage entry points each cut the
 * incoming damage by a random 0–30% and pass it to EnemyHudView, which lowers health, updates the
 * bar and shows a floating number. Once health reaches 0 or below, the per-frame check in Update
 * calls DieProcess. DieProcess grants items, player exp and exp for both skill slots, then spawns
 * the death effect and destroys the object. Rewards and exp come from public fields and their
 * setter methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapFance : MonoBehaviour 
{
	public int health;

	public int maxHealth;

	public int resultGoldSelect;
	
	public int resultItemSelect;

	public int resultExp = 100;
	
	public Image healthBar;
	public GameObject cbtPrefab;
	public GameObject dieFxPrefab;

	private ScenesManager sManager;

	
	private ItemManager Imanager;

	private PlayerData _pData;
	
	private BattlePlayerInfo pInfo;

	public bool isNoneItem;
		
	void Awake()
	{
		sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();	

		Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
		
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
		
		pInfo = GameObject.FindGameObjectWithTag ("PlayerInfo").GetComponent<BattlePlayerInfo> ();
	}

	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		// Death is handled on the next Update after the fatal hit rather than inside the damage
		// call.
		if(health <= 0)
		{
			DieProcess();
		}
	}

	public void TargetChange(string tarName)
	{
        
	}
    
    public void CriticalProcess()
    {
        
    }
        
    public void EnemyDamage(int damage)
	{
        // Reduction example: damage 100 with criRan 12.5 removes (int)12.5 = 12, leaving 88. The
        // cast truncates, so a hit of 3 never loses anything.
        var criRan = Random.Range(0.0f, 30.0f);
		
        damage = damage - (int)(damage * criRan * 0.01f);
        
        EnemyHudView(damage);
    }
    
    public void EnemyUpperDamage(int damage)
	{
        var criRan = Random.Range(0.0f, 30.0f);
		
        damage = damage - (int)(damage * criRan * 0.01f);
		
		EnemyHudView(damage);
    }
    
    public void EnemyBulletDamage(int damage)
	{
        var criRan = Random.Range(0.0f, 30.0f);
		
        damage = damage - (int)(damage * criRan * 0.01f);
		
		EnemyHudView(damage);
    }
	
	private void EnemyHudView(int damage)
	{
		health = health - (int) damage;
		// Cast to float so the bar gets a fraction: 40 of 160 health fills 0.25.
		healthBar.fillAmount = (float) health / (float) maxHealth;
		InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
	}

	private GameObject InitCBT(string text)
    {
        // Floating combat text is parented under this object's EnemyCanvas child, then given the
        // prefab's local position, scale and rotation, since SetParent keeps the world pose by
        // default. It is destroyed after 0.8 s and returned so the caller can trigger its Hit
        // animation.
        GameObject cbt = (GameObject)Instantiate(cbtPrefab);

        RectTransform rTr = (RectTransform)cbt.GetComponent<RectTransform>();

        cbt.transform.SetParent(transform.Find("EnemyCanvas"));

        rTr.transform.localPosition = cbtPrefab.transform.localPosition;
        rTr.transform.localScale = cbtPrefab.transform.localScale;
        rTr.transform.localRotation = cbtPrefab.transform.localRotation;

        cbt.GetComponentInChildren<Text>().text = text;
        Destroy(cbt.gameObject, 0.8f);

        return cbt;
    }


	private void DieProcess()
	{
		MonsterDieResult();
		Instantiate(dieFxPrefab,transform.position,transform.rotation);
		Destroy(gameObject);
	}
	

	private void MonsterDieResult()
	{
		if(!isNoneItem)
		{
			Imanager.ItemCreateProcess(resultGoldSelect, resultItemSelect, transform);
		}
		
		// Exp goes to the player and to the creature in each skill slot. Slot numbers 1 to 6 map
		// to healing, fire, thender, wind, earth and ice, and if both slots hold the same number
		// that creature gets resultExp twice.
		_pData.currentExp = _pData.currentExp + resultExp;
		
		if(_pData.skill01Number == 1)
		{
			_pData.healingMonCurrentExp = _pData.healingMonCurrentExp + resultExp;
		} else if(_pData.skill01Number == 2)
		{
			_pData.fireMonCurrentExp = _pData.fireMonCurrentExp + resultExp;
		} else if(_pData.skill01Number == 3)
		{
			_pData.thenderMonCurrentExp = _pData.thenderMonCurrentExp + resultExp;
		} else if(_pData.skill01Number == 4)
		{
			_pData.windMonCurrentExp = _pData.windMonCurrentExp + resultExp;
		} else if(_pData.skill01Number == 5)
		{
			_pData.earthMonCurrentExp = _pData.earthMonCurrentExp + resultExp;
		} else if(_pData.skill01Number == 6)
		{
			_pData.iceMonCurrentExp = _pData.iceMonCurrentExp + resultExp;
		}
		
		if(_pData.skill02Number == 1)
		{
			_pData.healingMonCurrentExp = _pData.healingMonCurrentExp + resultExp;
		} else if(_pData.skill02Number == 2)
		{
			_pData.fireMonCurrentExp = _pData.fireMonCurrentExp + resultExp;
		} else if(_pData.skill02Number == 3)
		{
			_pData.thenderMonCurrentExp = _pData.thenderMonCurrentExp + resultExp;
		} else if(_pData.skill02Number == 4)
		{
			_pData.windMonCurrentExp = _pData.windMonCurrentExp + resultExp;
		} else if(_pData.skill02Number == 5)
		{
			_pData.earthMonCurrentExp = _pData.earthMonCurrentExp + resultExp;
		} else if(_pData.skill02Number == 6)
		{
			_pData.iceMonCurrentExp = _pData.iceMonCurrentExp + resultExp;
		}
		
		pInfo.PlayerInfoView();

	}
	
	public void ResultGoldSelectRange(int range)
	{
		resultGoldSelect = range;
	}
	
	public void ResultItenSelectRange(int range)
	{
		resultItemSelect = range;
	}
	
	public void ExpSelect(int expPer)
	{
		resultExp = expPer;
	}
}
