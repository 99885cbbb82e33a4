/*
 * Stationary damage zone that hits every Player- or Golem-tagged object closer than attackRange,
 * first 0.1 s after it starts and then every attackTime seconds. Damage comes from the player's
 * maxHp via TotalDamage and is sent with SendMessage("PlayerDamage"). Effects appear at the
 * BulletTarget object for the player and at the golem itself for golems.
 */
using UnityEngine;

public class SowDamageProcess : MonoBehaviour 
{
	public int baseDamage;

	public float attackTime = 0.5f;

	/// <summary>
	/// Defaults to 0, and the range test is strict, so it must be set above 0 for any hit.
	/// </summary>
	public float attackRange;

	public int attackPerDivi;

	public GameObject BulletHitTypeFx;
	
	private Transform bulletTarget;
	
	private GameObject _player;
	
	private PlayerData _pData;
	// Use this for initialization
	void Awake()
	{
		_pData = GameObject.FindGameObjectWithTag ("DataManager").GetComponent<PlayerData> ();
		_player = GameObject.FindGameObjectWithTag("Player"); 
		bulletTarget = GameObject.Find ("BulletTarget").transform;
	}
	void Start()
	{
		InvokeRepeating("AreaAttack", 0.1f, attackTime);	
	}
	
	private void AreaAttack()
	{
		foreach(GameObject _base in GameObject.FindGameObjectsWithTag("Player"))
		{
			float distance = Vector3.Distance(transform.position, _base.transform.position);	
	
			if (distance < attackRange)
			{
                Debug.Log("Damage");
				Instantiate ( BulletHitTypeFx, bulletTarget.position, bulletTarget.rotation );
				
				// Two separate TotalDamage rolls are made: with maxHp 300 and attackPerDivi 15,
				// each is 20..39, totalling 20..77.
				var iroll = Random.Range(0, TotalDamage());
                var totalAttack = TotalDamage() + iroll; 
				_base.transform.SendMessage("PlayerDamage" , totalAttack);

			}
		}
		
		foreach(GameObject _base in GameObject.FindGameObjectsWithTag("Golem"))
		{
			float distance = Vector3.Distance(transform.position, _base.transform.position);	
	
			if (distance < attackRange)
			{
                Instantiate(BulletHitTypeFx, _base.transform.position, _base.transform.rotation);

				var iroll = Random.Range(0, TotalDamage());
				var totalAttack = TotalDamage() + iroll; 
				_base.transform.SendMessage("PlayerDamage" , totalAttack);

			}
		}
		
	}

	public void BaseDamageProcess(int damage)
	{
		baseDamage = damage;
	}

	/// <summary>
	/// attackPerDivi must be nonzero. The quotient is truncated, so maxHp 95 with 10 gives 9 +
	/// 0..8.
	/// </summary>
	private int TotalDamage()
	{
		var value = _pData.GetPlayerLevelData().maxHp;
		var totalAttack = value / attackPerDivi;
		var roll = Random.Range(0, totalAttack);
		return totalAttack + roll;
	}
}
