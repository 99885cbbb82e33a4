/*
 * Runs a boss projectile trigger that damages Player- or Golem-tagged colliders on contact and
 * spawns a hit effect. Unless isCollStay is set, it turns its collider off after the first hit.
 * Damage scales with the player's level-table maxHp divided by attackPerDivi.
 */
using UnityEngine;

public class EnemyBossBullet : MonoBehaviour {
	
	public int baseDamage;
	public int attackPerDivi;
	public GameObject BulletHitTypeFx;

	private Transform bulletTarget;
	private GameObject _player;
	private PlayerData _pData;
	public Collider coll;
	public bool isCollStay;

	void Awake(){
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}
	
	void Start () {
		_player = GameObject.FindGameObjectWithTag("Player");
		bulletTarget = GameObject.Find("BulletTarget").transform;
	}

	void OnTriggerEnter(Collider Other){
		if(Other.gameObject.tag == "Player"){
			if(!isCollStay){
				coll.enabled = false;
			}
			// For the player, the effect spawns at the object named BulletTarget found in Start,
			// not at the collider that was hit.
			Instantiate(BulletHitTypeFx, bulletTarget.position, bulletTarget.rotation);
			int damageRate = Random.Range(0, TotalDamage());
			// Two separate TotalDamage rolls: with a base point of 30, each roll is 30 to 59 and
			// the bonus is 0 up to the first roll minus 1.
			int BulletDamage = TotalDamage() + damageRate;
			Other.transform.SendMessage("PlayerDamage", BulletDamage);
		}
		
		if(Other.gameObject.tag == "Golem"){
			if(!isCollStay){
				coll.enabled = false;
			}
			Instantiate(BulletHitTypeFx, Other.transform.position, Other.transform.rotation);
			int damageRate = Random.Range(0, TotalDamage());
			int BulletDamage = TotalDamage() + damageRate;
			Other.transform.SendMessage("PlayerDamage", BulletDamage);
		}
	}

	public void BaseDamageProcess(int damage){
		baseDamage = damage;
	}

	private int TotalDamage(){
		int baseDamagePoint = _pData.GetPlayerLevelData().maxHp / attackPerDivi;
		// The integer Random.Range excludes its upper bound, so this adds 0 to baseDamagePoint
		// minus 1.
		int baseDamage = Random.Range(0, baseDamagePoint);
		return baseDamagePoint + baseDamage;
	}
}
