/*
 * Poison area effect that damages every Player- or Golem-tagged object within attackRange, first
 * 0.5 s after it starts and then every attackTime seconds, and removes itself after delayTime.
 * Damage scales with the player's maxHp through TotalDamage and is delivered with
 * SendMessage("PlayerDamage"). Hits on the player show their effect at the BulletTarget object,
 * while hits on golems show it at the golem.
 */
using UnityEngine;
using System.Collections;

public class PoisionBulletProcess : MonoBehaviour 
{
	public int baseDamage;

	public float attackTime = 0.5f;

	public float attackRange = 20.0f;

	public int attackPerDivi;

	public float delayTime;

	public GameObject posionDelFx;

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
		InvokeRepeating("AreaAttack", 0.5f, attackTime);
		StartCoroutine(bulletDelete());
	}

	/// <summary>
	/// Lifetime timer: after delayTime it leaves posionDelFx at its current pose and destroys its
	/// own GameObject.
	/// </summary>
	IEnumerator bulletDelete()
	{
		yield return new WaitForSeconds(delayTime);

		Instantiate(posionDelFx,transform.position, transform.rotation);
		Destroy(gameObject);

	}

	private void AreaAttack()
	{
		foreach(GameObject _base in GameObject.FindGameObjectsWithTag("Player"))
		{
			float distance = Vector3.Distance(transform.position, _base.transform.position);	
			
			if (distance < attackRange)
			{
				Instantiate ( BulletHitTypeFx, bulletTarget.position, bulletTarget.rotation );
				
				// TotalDamage is rolled twice, so the bonus and the base vary independently. With
				// maxHp 200 and attackPerDivi 10, each call gives 20..39, and the sum lands
				// between 20 and 77.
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
	/// Integer maths on the player's maxHp: maxHp / attackPerDivi plus a roll in [0, that).
	/// attackPerDivi must be nonzero, and 200 / 10 gives 20 + 0..19.
	/// </summary>
	private int TotalDamage()
	{
		var value = _pData.GetPlayerLevelData().maxHp;
		var totalAttack = value / attackPerDivi;
		var roll = Random.Range(0, totalAttack);
		return totalAttack + roll;
	}
}
