/*
 * Controls an allied golem. While its health is positive, it picks the closest Monster within 15
 * units that is not a boss and not already targeted, chases it with a NavMeshAgent, and stops to
 * turn and attack within 1.5 units. With no target it returns to the GolemPos object. Its attacks
 * hit every Monster near attackPos through SendMessage and make them target the golem. Its health
 * and damage come from the earth-monster level data, and at zero health it spawns dieFx and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.AI;

public class EarthGolemAI : MonoBehaviour {

	public int health = 100;
	public float maxTime = 3.0f;

	public AudioClip[] aClip;
	private AudioSource _aSource;
	public GameObject dieFx;
	public GameObject targetObj; //목표
	private Transform golemTargetPos;
	public Transform attackPos;
	public float traceDist; //추적 사거리
	public float attackDist; //공격 사거리
	private Transform playerPos;
	private Transform monsterPos;
	private float distance;
	public float coolTime;
	private Animation _ani;
	private NavMeshAgent nvAgent;

	private PlayerData _pData;

	public bool isAttack;
	public float patrolDistance;
	public float attackDistance;
	public bool isStop;
	public bool isTargeting;

	void Awake(){
		_aSource = GetComponent<AudioSource>();
		_ani = transform.GetComponent<Animation>();
		nvAgent = transform.GetComponent<NavMeshAgent>();
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
		//각 애니메이션의 레이어 지정
		_ani["Attack"].layer = 2;
		_ani["Hit"].layer = 3;
		_ani["Airhit"].layer = 4;
		_ani["Idle"].speed = 0.5f;
		monsterPos = gameObject.GetComponent<Transform> ();
	}

	// Use this for initialization
	void Start () {
		// With maxHp 1000 and upEarthMonLevel 5 this gives 805.
		health = (int)(_pData.GetEarthMonLevelData().maxHp * 0.8f + _pData.upEarthMonLevel);
		golemTargetPos = GameObject.Find("GolemPos").transform;
		// Starting full lets the golem attack as soon as it first reaches a target.
		coolTime = maxTime;
	}
	
	// Update is called once per frame
	void Update () {

		if(health > 0){

			// While isTargeting is true the current target is kept and no new search runs. The
			// attack methods and the no-target branch clear it.
			if(!isTargeting){
				targetObj = FindClosestEnemy(0.0f, 15.0f);
				playerPos = golemTargetPos.transform;
			}
			// Distance to the home point decides whether the golem stops when it has no target.
			patrolDistance = Vector3.Distance(playerPos.position, monsterPos.position);
			if(targetObj != null){
				isStop = false;
				nvAgent.destination = targetObj.transform.position;
				patrolDistance = Vector3.Distance(targetObj.transform.position, monsterPos.position);
				if(patrolDistance <= 1.5f){
					isStop = true;
					RotateToDir(transform, targetObj.transform);
					SelectAction ();
				}
			}else if(targetObj == null){
				isStop = false;
				isTargeting = false;
				nvAgent.destination = golemTargetPos.position;
				if(patrolDistance <= 1.0f){
					isStop = true;
				}
			}

			if(isStop == false){
				nvAgent.speed = 4f;
				_ani.Play("Run");
			}else if(isStop){
				nvAgent.speed = 0f;
				_ani.Play("Idle");
			}

			// coolTime climbs until just past maxTime, and SelectAction resets it to 0 whenever an
			// attack starts.
			if(coolTime <= maxTime){
				coolTime += Time.deltaTime;
			}
			// Placed after the movement block so the golem stands still while Attack plays,
			// whatever speed was set above.
			if(_ani.IsPlaying("Attack")){
				nvAgent.speed = 0f;
			}
		}else{
			Instantiate(dieFx,transform.position,Quaternion.identity);
			Destroy(gameObject);
		}
	}

	void DiePreocess(){

	}

	public GameObject FindClosestEnemy(float min, float max) {
		GameObject[] objectWithTag;//물체 배열
		objectWithTag = GameObject.FindGameObjectsWithTag ("Monster");
		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;
		// Squaring the bounds lets them be compared with sqrMagnitude without a square root, so a
		// max of 15 becomes 225. Every Monster must carry a TargetingCheck.
		min *= min;
		max *= max;
		foreach (GameObject obj in objectWithTag) {
			Vector3 diff = obj.transform.position - position;
			float curDistance = diff.sqrMagnitude;
			if (curDistance < distance && curDistance >= min && curDistance <= max && !obj.GetComponent<TargetingCheck>().isTargeting && !obj.GetComponent<TargetingCheck>().isBoss) {
				closest = obj;
				distance = curDistance;
			}
		}
		return closest;
	}

	void SelectAction(){
		if(coolTime >= maxTime){
			coolTime = 0;
			_ani.Play("Attack", PlayMode.StopAll);
		}
	}
	
	private void RotateToDir(Transform self, Transform target){
		Vector3 lookDirection = target.position - self.position;
		Vector3 xzLookDirection = new Vector3(lookDirection.x,0,lookDirection.z);
		if(xzLookDirection == Vector3.zero){
			return;
		}
		// Turns only in the horizontal plane, at up to 180 degrees per second, and skips the turn
		// when the target is directly above or below.
		self.rotation = Quaternion.RotateTowards(self.rotation,
		                                         Quaternion.LookRotation(xzLookDirection),180 * Time.deltaTime);
	}

	void EnemyUpperAttack(){
		_aSource.PlayOneShot(aClip[0]);
		isTargeting = false;
		
		GameObject[] _players = GameObject.FindGameObjectsWithTag("Monster");
		foreach(GameObject player in _players){
			// Every Monster within 1.5 units of attackPos is hit, not only the current target.
			if(Vector3.Distance(attackPos.position, player.transform.position) < 1.5f){
				player.SendMessage("TargetingOn", true);
				player.SendMessage("TargetChange", "Golem");
				player.SendMessage("EnemyUpperDamage", BaseDamageAmount());
			}
		}
	}

	void EnemyAttack(){
		_aSource.PlayOneShot(aClip[0]);
		isTargeting = false;
		
		GameObject[] _players = GameObject.FindGameObjectsWithTag("Monster");
		foreach(GameObject player in _players){
			if(Vector3.Distance(attackPos.position, player.transform.position) < 1.5f){
				player.SendMessage("TargetingOn", true);
				player.SendMessage("TargetChange", "Golem");
				player.SendMessage("EnemyDamage", BaseDamageAmount());
			}
		}
	}


	public void GolemRandomAttack(){
		// The integer range gives 0, 1 or 2, so the normal attack has two chances in three and the
		// upper attack one in three.
		int numMod = Random.Range(0,3);
		if(numMod == 0){
			EnemyAttack();
		}else if(numMod == 1){
			EnemyUpperAttack();
		}else if(numMod == 2){
			EnemyAttack();
		}
	}

	int BaseDamageAmount(){
		// With attack 100 and upEarthMonLevel 5, the base is 75 and the bonus is 0 to 37.5,
		// truncated, for 75 to 112.
		int baseDamagePoint = (int)(_pData.GetEarthMonLevelData().attack * 0.7f + _pData.upEarthMonLevel);
		int baseDamage = (int)Random.Range(0f, baseDamagePoint * 0.5f);
		return baseDamagePoint + baseDamage;
	}

	public void PlayerDamage(int _enemyAttack){
		// Damage arrives through SendMessage, and death is handled on the next Update once health
		// is 0 or below.
		health = health - _enemyAttack;
	}

}
