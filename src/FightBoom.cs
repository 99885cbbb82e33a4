/*
 * An exploding pickup that fires when the player or a monster stays in its trigger: it hides its
 * mesh, plays a sound and effect, lowers the matching HP in FightPlaceEvent and shows the number
 * on that fighter.
 */
using UnityEngine;

public class FightBoom : MonoBehaviour {

	public AudioClip[] aClip;

	AudioSource _aSource;

	public GameObject boomMesh;
	public GameObject boomFx;

	private FightPlaceEvent fEvent;

	void Awake () {
		_aSource = GetComponent<AudioSource>();

		fEvent = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<FightPlaceEvent>();
	}

	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			// Turning the collider off first stops later OnTriggerStay calls from hitting again
			// during the two seconds before the object is destroyed.
			transform.GetComponent<BoxCollider>().enabled = false;
			boomMesh.SetActive(false);
			_aSource.PlayOneShot(aClip[0]);
			boomFx.SetActive(true);
			// Integer Random.Range excludes its upper bound, so damage is 10 to 29.
			int damage = Random.Range(10, 30);
			fEvent.playerHp = fEvent.playerHp - damage;
			string _hudDamage = damage == 0 ? "0" : "-" + damage;
			GameObject.FindGameObjectWithTag("Player").
				GetComponent<FightPlaceAI>()
					.EnemyHudView(damage);
			Destroy(gameObject, 2f);
		}

		if(other.gameObject.tag == "Monster")
		{
			transform.GetComponent<BoxCollider>().enabled = false;
			boomMesh.SetActive(false);
			_aSource.PlayOneShot(aClip[0]);
			boomFx.SetActive(true);
			int damage = Random.Range(10, 30);
			// Monster damage goes to the shared monsterHp, which FightPlaceEvent watches for the
			// win check.
			fEvent.monsterHp = fEvent.monsterHp - damage;
			string _hudDamage = damage == 0 ? "0" : "-" + damage;
			GameObject.FindGameObjectWithTag("Monster").
				GetComponent<FightPlaceMAI>()
					.EnemyHudView(damage);
			Destroy(gameObject, 2f);
		}
	}

}
