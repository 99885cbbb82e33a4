/*
 * Checks the player's distance every frame. Once it is within sightRange, it spawns one random
 * prefab from mobPraps at every spawnPoint, configures each through SendMessage, and then
 * deactivates itself.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour {
	
	public float sightRange = 10.0f;
	public int lowLevel;
	public int highetLevel;
	public int resultExp;
	public int attackPer;
	public int healthPer;
	public int goldRange;
	public int itemRange;
	
	public GameObject[] mobPraps;
	public Transform[] spawnPoint;
	
	private Transform playerPos;
	private float distance;

	private PlayerData _pData;

	void Awake(){
		if(playerPos == null){
			playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		}
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		distance = Vector3.Distance(playerPos.position, transform.position);
		if(distance < sightRange ){
			MonstersCreate();
			// Deactivating the object stops Update, so the spawn happens only once.
			transform.gameObject.SetActive(false);
		}
	}
	
	public void MonstersCreate(){
		for(int i =0; i < spawnPoint.Length; i++){
			// The integer Random.Range excludes its maximum, so every index is valid for mobPraps.
			int numMod = Random.Range(0, mobPraps.Length);
			GameObject monster = Instantiate (mobPraps[numMod], spawnPoint[i].position, spawnPoint[i].rotation) as GameObject;
			monster.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
			// Level is inclusive of both ends: lowLevel 3 and highetLevel 5 give 3, 4 or 5.
			monster.SendMessage("LevelSelect", Random.Range(lowLevel, highetLevel + 1));
			monster.SendMessage("ExpSelect", resultExp);
			monster.SendMessage("AttackSelect", attackPer);
			monster.SendMessage("HealthSelect", healthPer);
			monster.SendMessage("ResultGoldSelectRange", goldRange);
			monster.SendMessage("ResultItenSelectRange", itemRange);
			monster.SendMessage("ResultItenSelectRange", itemRange);
		}
	}
}
