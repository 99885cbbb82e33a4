/*
 * Runs a bomb that explodes by itself three seconds after Start, or earlier if a Player-tagged
 * collider enters its trigger. In that case it damages the player once through SendMessage before
 * showing the blast and destroying its root.
 */
using UnityEngine;

public class BoomProcess : MonoBehaviour {

	public int baseDamage;
	public int attackPerDivi;
	public GameObject PlayertHitTypeBFx;
	public GameObject boomRoot;
	public GameObject boomFx;
	public GameObject boomMesh;
	public SphereCollider _coll;

	private GameObject _player;
	private BattlePlayerBase pBase;
	private PlayerData _pData;

	void Awake () {
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}
	
	void Start () {
		// Integer division, so attackPerDivi must be nonzero. For example, MaxHp 500 with
		// attackPerDivi 10 gives 50.
		baseDamage = _pData.MaxHp / attackPerDivi;
		pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
		_player = GameObject.FindGameObjectWithTag("Player");
		Invoke ("SelfBoom",3.0f);
	}

	void SelfBoom(){
		_coll.enabled = false;
		boomMesh.SetActive(false);
		boomFx.SetActive(true);
		Object.Destroy (boomRoot,1);
		boomRoot = null;
	}

	void OnTriggerEnter(Collider Other){
		if(Other.gameObject.tag == "Player"){
			// Turning off the collider first stops a second hit from the same bomb.
			_coll.enabled = false;
			int damageRate = (int)Random.Range(baseDamage * 1.0f, baseDamage * 1.2f);
			// With baseDamage 50, damageRate falls between 50 and 60, so the hit deals about 100
			// to 110.
			int BulletDamage = baseDamage + damageRate;
			Instantiate(PlayertHitTypeBFx, Other.transform.Find("BulletTarget").position, Other.transform.Find("BulletTarget").rotation);
			_player.transform.SendMessage("PlayerDamage", BulletDamage);
			boomMesh.SetActive(false);
			boomFx.SetActive(true);
			Object.Destroy (boomRoot,1.5f);
			boomRoot = null;
		}
	}
}
