/*
 * Runs a lightning strike each time the object is enabled. It shows a ground marker, and after one
 * second it damages every Player- and Golem-tagged object within damagedistance, then shows
 * lightning for 1.5 seconds before hiding all effects. Damage scales with the player's level-table
 * maxHp.
 */
using UnityEngine;
using System.Collections;

public class CrystalgolemBullet : MonoBehaviour {

	public int baseDamage;
	public int attackPerDivi;
	/// <summary>
	/// Index 0 is the strike sound and index 1 the hit sound, so at least two clips are required.
	/// </summary>
	public AudioClip[] aClip;
	private AudioSource _aSource;
	public GameObject boomFx;
	private GameObject dumFx;
	public GameObject targetSparkFx;
	public GameObject targetGroundFx;
	public GameObject lightFx;
	public float damagedistance;

	private GameObject _player;

	private PlayerData _pData;

	private bool isDamege;


	void Awake(){
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}

	void Start () {
		_player = GameObject.FindGameObjectWithTag("Player");
		_aSource = GetComponent<AudioSource> ();
	}

	void OnEnable(){
		// The coroutine waits one second before it first uses _aSource, by which time Start has
		// assigned it even on the first enable.
		StartCoroutine (CreateLightitng ());
	}

	public IEnumerator CreateLightitng(){
		targetGroundFx.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		if(!isDamege){
			PlayerSightProcessAttack();
		}
		_aSource.PlayOneShot(aClip[0]);
		lightFx.SetActive(true);
		// Cleared after each strike so that the next enable can deal damage again.
		isDamege = false;
		yield return new WaitForSeconds(1.5f);
		targetGroundFx.SetActive(false);
		lightFx.SetActive(false);
		targetSparkFx.SetActive(false);
	}

	private void PlayerSightProcessAttack(){
		GameObject[] _players = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject player in _players){
			float distance = Vector3.Distance(transform.position, player.transform.position);
			if(distance < damagedistance){
				dumFx = Instantiate(boomFx, transform.position, Quaternion.identity)as GameObject;
				_aSource.PlayOneShot(aClip[1]);
				// TotalDamage is rolled twice here. With maxHp 600 and attackPerDivi 20, each roll
				// returns 30 to 59, so Damage is that roll plus a random 0 up to a second roll.
				int damageRate = Random.Range(0, TotalDamage());
				int Damage = TotalDamage() + damageRate;
				player.SendMessage("PlayerDamage", Damage);
				isDamege = true;
			}
		}
		GameObject[] golems = GameObject.FindGameObjectsWithTag("Golem");
		foreach(GameObject golem in golems){
			float distance = Vector3.Distance(transform.position, golem.transform.position);
			if(distance < damagedistance){
				dumFx = Instantiate(boomFx, transform.position, Quaternion.identity)as GameObject;
				_aSource.PlayOneShot(aClip[1]);
				int damageRate = Random.Range(0, TotalDamage());
				int Damage = TotalDamage() + damageRate;
				golem.SendMessage("PlayerDamage", Damage);
				isDamege = true;
			}
		}
	}

	private int TotalDamage(){
		int baseDamagePoint = _pData.GetPlayerLevelData().maxHp / attackPerDivi;
		// The integer Random.Range excludes its upper bound, so the bonus is 0 to baseDamagePoint
		// minus 1.
		int baseDamage = Random.Range(0, baseDamagePoint);
		return baseDamagePoint + baseDamage;
	}
}
