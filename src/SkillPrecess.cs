/*
 * Controls one summoned skill creature chosen by its is...Mon flags. Start looks up the scene
 * object where its projectile spawns, and Update keeps a level label in sync with the matching
 * level in PlayerData. CastSkill arms a shot and plays Attack, after which SkillAniEvent spawns
 * bulletPrefab at that point.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPrecess : MonoBehaviour 
{
	public Text levelText;
	
	public GameObject levelUpFx;
	
	public GameObject bulletPrefab;
	
	public GameObject flashFx;
	
	private Transform skillPos;
	
	private Animation _ani;
	
	public bool isArrowMon;
	public bool isFireMon;
	public bool isLightMon;
	public bool isErthMon;
	public bool isWindMon;
	public bool isIceMon;
	
	private PlayerData _pData;
	
	private BattlePlayerBase _pBase;
	
	private bool isSkill;

	public int iceMonBulletCount = 1;
	// Use this for initialization
	void Awake () 
	{
		_ani = GetComponent<Animation>();
		_pData = GameObject.FindWithTag ("DataManager").GetComponent<PlayerData> ();
		_pBase = GameObject.FindWithTag ("Player").GetComponent<BattlePlayerBase >();
	}
	
	// Use this for initialization
	void Start () 
	{
		// The flags are checked in order without else, so if several are set the last matching one
		// decides skillPos. With none set, skillPos stays null and SkillAniEvent would throw when
		// it spawns.
		if(isArrowMon)
		{
			skillPos = GameObject.Find ("HealingMon_Base").transform;
		}
		
		if(isFireMon)
		{
			skillPos = GameObject.Find ("FireMon_SkillPos").transform;
		}
		
		if(isLightMon)
		{
			skillPos = GameObject.Find ("LightMon_SkillPos").transform;
		}
		
		if(isErthMon)
		{
			skillPos = GameObject.Find ("EarthMon_SkillPos").transform;
		}
		
		if(isWindMon)
		{
			skillPos = GameObject.Find ("EarthMon_SkillPos").transform;
		}
		
		if(isIceMon)
		{
			skillPos = GameObject.Find ("IceBulletPos").transform;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The same ordering applies here: the last true flag's level is the one shown.
		if(isArrowMon)
		{
			levelText.text = "Lv" + _pData.healMonLevel.ToString();			
		}
		
		if(isFireMon)
		{
			levelText.text = "Lv" + _pData.fireMonLevel.ToString();			
		}
		
		if(isLightMon)
		{
			levelText.text = "Lv" + _pData.thenderMonLevel.ToString();			
		}
		
		if(isErthMon)
		{
			levelText.text = "Lv" + _pData.earthMonLevel.ToString();			
		}
		
		if(isWindMon)
		{
			levelText.text = "Lv" + _pData.windMonLevel.ToString();			
		}
		
		if(isIceMon)
		{
			levelText.text = "Lv" + _pData.iceMonLevel.ToString();			
		}
	}
	
	public void CastSkill()
	{
		isSkill = true;
        _ani.Play("Attack");
	}
	
	public void FlashFxOn()
	{
		flashFx.SetActive (true);
	}
	
	/// <summary>
	/// isSkill lets each CastSkill produce at most one projectile, even if this runs several times
	/// during one Attack play.
	/// </summary>
	public void SkillAniEvent()
	{

		if(isSkill)
		{
            isSkill = false;
			Instantiate ( bulletPrefab, skillPos.position, skillPos.rotation );
		}
		
		
	}
	
}
