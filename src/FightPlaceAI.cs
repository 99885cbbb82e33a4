/*
 * Drives the player-side fighter in the arena: each frame it measures the distance to the current
 * opponent in fEvent.dumPos, turns toward it, chases, attacks on a random cooldown, sometimes
 * backs off, plays hit reactions with knockback and dies when the shared playerHp reaches zero.
 * FightPlaceEvent owns the HP values and the isDie and isFight flags that gate every movement and
 * attack here. PlayerDamage rolls damage, lowers fEvent.playerHp and spawns a floating number
 * under the child EnemyCanvas. Awake and Start index the Attack, Hit, Die, Idle and Run animation
 * states.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FightPlaceAI : MonoBehaviour {

	public AudioClip[] aClip;
	
	AudioSource _aSource;

	public float dieAniSpeed = 1.0f;
	public float idleAniSpeed = 1.0f;
	public float runAniSpeed = 1.0f;

	/// <summary>
	/// Update turns toward the opponent below this distance; chaseRange and attackRange are
	/// compared with the same distance.
	/// </summary>
	public float lookatDistanc = 10.0f;

	/// <summary>
	/// FightPlaceEvent rewrites this: 1 while a round is being set up, 10 once it is live.
	/// </summary>
	public float chaseRange = 5.0f;

	public float attackRange = 1.0f;

	/// <summary>
	/// Scales the per-frame Slerp factor in Lookat; at 6 and 60 fps each frame covers about 10% of
	/// the remaining turn.
	/// </summary>
	public float Damping = 6.0f;

	public float maxTime = 3.0f;

	public float speed = 2.0f;


	private Vector3 moveDirection = Vector3.zero;

	public bool isMKnockback = true;
	
	public bool islook = true;

	public bool isChase = true;
	public bool isDie;

	public GameObject cbtPrefab;
	public GameObject hitFx;

	public string monsterID;

	private Transform playerPos;
	private float distance;
	private CharacterController controller;
	/// <summary>
	/// Seconds until the next attack may start, reset to 2, 3 or 4 and counted down in Update.
	/// </summary>
	private float coolTime;
	private FightPlaceEvent fEvent;

	/// <summary>
	/// Sideways component between -1 and 1, rolled per attack, so each retreat in BackWalk drifts
	/// at a different angle.
	/// </summary>
	private float dumrotate;
	private float attackDamage;
	/// <summary>
	/// Set by PlayerDamage and consumed by Update, which starts the Hit animation.
	/// </summary>
	private bool isDemege;
	/// <summary>
	/// True only during the second second of an Attack that chose to retreat.
	/// </summary>
	private bool isBack;

	void Awake () {

		_aSource = GetComponent<AudioSource>();

		fEvent = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<FightPlaceEvent>();

		controller = transform.GetComponent<CharacterController>();
		
		// Higher layers win in legacy Animation, so Hit on 3 overrides Attack on 2, and both
		// override Idle and Run on the default layer.
		GetComponent<Animation>()["Attack"].layer = 2;
		
		GetComponent<Animation>()["Hit"].layer = 3;
		
		// ClampForever holds the last Die frame instead of looping or returning to idle.
		GetComponent<Animation>()["Die"].wrapMode = WrapMode.ClampForever;

		// Starts the shared player HP full; SpawnMonster and NextBattle reset it again each round.
		fEvent.playerHp = fEvent.maxHp;
	}

	void Start () {
		coolTime = Random.Range(2, 5);
		GetComponent<Animation>()["Idle"].speed = idleAniSpeed;
		
		GetComponent<Animation>()["Die"].speed = dieAniSpeed;
		
		GetComponent<Animation>()["Run"].speed = runAniSpeed;
	}


	void Update () {
		// dumPos is reassigned whenever FightPlaceEvent activates a new monster, so distance
		// always refers to the current opponent.
		distance = Vector3.Distance(fEvent.dumPos.position, transform.position);

		if(distance > chaseRange && fEvent.monsterHp > 0)
		{
			GetComponent<Animation>().Play("Idle");
		}

		if(islook && !fEvent.isDie && !fEvent.isFight)
		{
			if(distance < lookatDistanc)
				Lookat();
		}

		if(isChase && !fEvent.isDie && !fEvent.isFight)
		{
			if(distance < chaseRange)
				Chase();
		}

		if(isBack && !fEvent.isDie && !fEvent.isFight)
		{
			BackWalk();
		}

		// Attack resets coolTime at once, so only one coroutine starts per cooldown even though
		// this runs every frame.
		if(distance < attackRange)
		{
			if(coolTime < 0.0f)
			{
				if(!fEvent.isDie && !fEvent.isFight)
				{
					StartCoroutine(Attack());
				}
			}
		}

		// The countdown stops once it drops below zero, leaving the fighter ready to attack on the
		// next contact.
		if(coolTime >= 0)
			coolTime = coolTime - Time.deltaTime;

		// While the fight is paused or someone is down, the flag stays set and Hit plays once the
		// fight resumes.
		if(isDemege == true)
		{
			if(!fEvent.isDie && !fEvent.isFight)
			{
				GetComponent<Animation>().Play("Hit");
				isDemege = false;
			}
		}

		// While Hit plays and knockback is on, the fighter is pushed backwards 0.7 units per second.
		if(GetComponent<Animation>().IsPlaying("Hit") && isMKnockback)
		{
			MKnockBack(-0.7f);
		}

		// Runs every frame while HP is at or below zero; the isDie guard in EnemyDie plays the
		// death sound only once.
		if(fEvent.playerHp <= 0)
		{
			EnemyDie();
		}
	}
	
	//얼굴 바라보기
	public void Lookat()
	{
		// LookRotation points forward at the opponent, and Slerp eases toward it instead of
		// snapping.
		Quaternion rotation = Quaternion.LookRotation(fEvent.dumPos.position - transform.position);
		
		transform.rotation = Quaternion.Slerp(transform.rotation,
		                                      rotation,
		                                      Time.deltaTime * Damping);
	}

	private void Chase()
	{
		// Moves along local forward at speed units per second.
		EnemyMove(speed, 0.0f, 1.0f);
		GetComponent<Animation>().CrossFade("Run");
	}

	private void RandomAttack()
	{
		// Integer range gives 0, 1 or 2; each attack variant plays the same clip aClip[0].
		int ranNum = Random.Range(0, 3);//0,1,2

		switch(ranNum)
		{
		case 0 :
			_aSource.PlayOneShot(aClip[0]);
			GetComponent<Animation>().Play("Attack");
			break;
		case 1 :
			_aSource.PlayOneShot(aClip[0]);
			GetComponent<Animation>().Play("Attack02");
			break;
		case 2 :
			_aSource.PlayOneShot(aClip[0]);
			GetComponent<Animation>().Play("Attack03");
			break;
		}
	}

	public void BackWalk()
	{
		// Plays Run backwards at 1.5x while moving along local -z at 3 units per second with
		// dumrotate as local x; Attack restores the Run speed to 1 afterwards.
		GetComponent<Animation>()["Run"].speed = -1.5f;
		EnemyMove(3f, dumrotate, -1f);
		GetComponent<Animation>().CrossFade("Run");
	}
	
	/// <summary>
	/// Timeline: at 0 s chasing stops, the cooldown resets and an attack plays; at 1 s it idles
	/// (ran 0) or starts retreating (ran 1); at 2 s chasing resumes and any retreat ends.
	/// </summary>
	private IEnumerator Attack()
	{
		int ran = Random.Range(0, 2);
		dumrotate = Random.Range(-1.0f, 1.0f);
		isChase = false;
		coolTime = Random.Range(2, 5);
		RandomAttack();
		yield return new WaitForSeconds(1f);
		switch (ran) 
		{
		case 0:
			GetComponent<Animation>().Play("Idle");
			break;
		case 1:
			isBack = true;
			break;
		}

		yield return new WaitForSeconds(1f);
		GetComponent<Animation>()["Run"].speed = 1f;
		isChase = true;
		isBack = false;
	}
	
	//이동
	public void EnemyMove(float moveSpeed, float x, float z)
	{
		// Example: moveSpeed 2, z 1 and a 0.02 s frame give (0, -0.4, 2) before the deltaTime
		// scale, so the controller moves 0.04 forward and 0.008 down.
		float gravity = 20f;
		
		moveDirection = new Vector3(x, 0f, z);
		
		moveDirection = transform.TransformDirection(moveDirection);
		
		moveDirection *= moveSpeed;
		
		moveDirection.y -= gravity * Time.deltaTime;
		
		controller.Move(moveDirection * Time.deltaTime);
	}

	//데미지
	public void PlayerDamage()
	{
		hitFx.SetActive(true);
		// Damage is 15 plus 0 to 14, so 15 to 29; only 28 and 29 are shown as criticals.
		attackDamage = 15 + Random.Range(0, 15);
		fEvent.playerHp = fEvent.playerHp - (int)attackDamage;
		isDemege = true;
		string _hudDamage = attackDamage == 0 ? "0" : "-" + (int)attackDamage;
		if(attackDamage > 27)
			CriEnemyHudView((int)attackDamage);
		else
			EnemyHudView((int)attackDamage);
	}


	//광역 데미지
	public void AreaAttack()
	{
		// Sends EnemyDamage to every Monster within 1.5 units; the sound plays once per Monster
		// found, whether in range or not.
		GameObject [] go  = GameObject.FindGameObjectsWithTag("Monster");
		foreach(GameObject target in go)
		{
			_aSource.PlayOneShot(aClip[1]);
			float dis = Vector3.Distance(transform.position, target.transform.position);
			if(dis < 1.5f)
			{
				target.SendMessage("EnemyDamage");
			}
		}
	}
	
	/// <summary>
	/// PlayMode.StopAll ends any running attack, hit or run before Die plays.
	/// </summary>
	public void EnemyDie()
	{
		if(!isDie)
		{
			isDie = true;
			_aSource.PlayOneShot(aClip[2]);
		}
		isDemege = false;
		islook = false;
		isChase = false;
		GetComponent<Animation>().Play("Die", PlayMode.StopAll);
	}


	//부딪히는 물체위치 이동
	public void MKnockBack(float speed)
	{
		// Same motion as EnemyMove but straight along local z; a negative speed pushes the fighter
		// backwards.
		float gravity = 20f;
		
		Vector3 moveDirection = Vector3.zero;
		
		moveDirection = new Vector3(0f, 0f, 1f);
		
		moveDirection = transform.TransformDirection(moveDirection);
		
		moveDirection *= speed;
		
		moveDirection.y -= gravity * Time.deltaTime;
		
		controller.Move(moveDirection * Time.deltaTime);
	}

	//부딪히는 객체 콜라이더 끄기
	public void knockBackOff()
	{
		isMKnockback = false;
		
		// Disables the CharacterController; Move calls made after this have no effect until
		// knockBackON re-enables it.
		controller.enabled = false;
	}
	
	/// <summary>
	/// Undoes knockBackOff, letting Update push on hits again.
	/// </summary>
	public void knockBackON()
	{
		isMKnockback = true;
		controller.enabled = true;
	}

	public void EnemyHudView(int damage)
	{
		// The spawned prefab needs an Animator and a Text among its children.
		InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
	}

	void CriEnemyHudView(int damage)
	{
		// Criticals are prefixed with "Criti" and use the Crit trigger instead of Hit.
		InitCBT("Criti" + damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Crit");
	}

	GameObject InitCBT(string text)
	{
		// Each number is its own instance, destroyed 0.8 s after spawning.
		GameObject cbtObj = Instantiate(cbtPrefab) as GameObject;
		RectTransform rectTransform = cbtObj.GetComponent<RectTransform>();

		// SetParent keeps the world position by default, so the prefab's local position, scale and
		// rotation are copied afterwards to place it relative to the canvas.
		cbtObj.transform.SetParent(transform.Find("EnemyCanvas"));

		rectTransform.transform.localPosition = cbtPrefab.transform.localPosition;
		rectTransform.transform.localScale = cbtPrefab.transform.localScale;
		rectTransform.transform.localRotation = cbtPrefab.transform.localRotation;

		cbtObj.GetComponentInChildren<Text>().text = text;

		Destroy(cbtObj.gameObject, 0.8f);
		return cbtObj;
	}
}
