/*
 * Enemy projectile with three flight modes. Fire waits DelayTime and then targets the nearest
 * BulletTarget-tagged object; Update does nothing until that target exists, then either homes on
 * it (isGuided) or aims once and flies straight. With isCannon, SimulateProjectile also moves the
 * object along a ballistic arc toward the Player. Hitting Player or Golem deals damage, and
 * hitting Ground or Wall leaves an effect; either contact destroys it, as does outliving
 * selfBoomTime.
 */
using UnityEngine;
using System.Collections;

public class UfoBulletProcess: MonoBehaviour 
{
	
	public int baseDamage;
	
	public float DelayTime;
	
	public GameObject BulletHitTypeFx;
	
	public GameObject groundFxPrefab;
	
	private Rigidbody objectRigidBody;
	
	private Transform Projectile;

    public Transform target;
    
	private Transform targetPlayer;
	
	private GameObject _player;
	
	private BattlePlayerBase pBase;
	
	private float boomTime = 0.0f;
	
	
	public float selfBoomTime = 4.0f;

	public float bulletspeed = 1.0f;
	
	private float bulletturn = 45f;
	
	public float connonfiringAngle = 45.0f;
    public float connongravity = 9.8f;

    public bool isGuided;
	public bool isCannon;
	public bool isUnPlayer;
    private bool isLook;
	public bool isBaseShoot;

	void Awake()
	{
		_player = GameObject.FindGameObjectWithTag("Player");
		pBase = GameObject.FindGameObjectWithTag ("Player").GetComponent<BattlePlayerBase> ();
		objectRigidBody = transform.GetComponent<Rigidbody> ();
		Projectile = transform;
		targetPlayer = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	// Use this for initialization
	void Start () 
	{
		objectRigidBody = transform.GetComponent<Rigidbody> ();
		StartCoroutine( Fire() );
		if(isCannon)
		{
			StartCoroutine(SimulateProjectile());	
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		boomTime += Time.deltaTime;
        
        // boomTime keeps counting during this early return, but the self-destruct check below is
        // skipped until a target is found. With no BulletTarget objects, the projectile never
        // self-destructs here.
        if (target == null || objectRigidBody == null) return;

        if(isGuided)
        {
            // Homing: forward speed is about bulletspeed, and each frame the rotation turns at
            // most bulletturn (45°) toward the target.
            objectRigidBody.velocity = transform.forward * (Time.deltaTime + bulletspeed);

            Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
            objectRigidBody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, bulletturn));
        }
        
        else
        {
            // Non-guided shots snap to face the target once, since 720° covers any turn, and then
            // hold that heading. isBaseShoot skips the snap and keeps the spawn heading.
            if(!isLook && !isBaseShoot)
            {
                Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
                objectRigidBody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, 720f));
                isLook = true;
            }
            transform.Translate(0f,0f,bulletspeed * Time.deltaTime);
        }
		if (boomTime >= selfBoomTime) 
		{
			BoomSelf ();		
		}
    }
	
	IEnumerator Fire()
	{
		yield return new WaitForSeconds(DelayTime);
		
		float distance = Mathf.Infinity;
		GameObject[] targetbase = GameObject.FindGameObjectsWithTag("BulletTarget");
		foreach(GameObject _base in targetbase)
		{
			// Squared distance avoids a square root and ranks targets the same as the true
			// distance.
			float diff = (_base.transform.position - transform.position).sqrMagnitude;
			if(diff < distance)
			{
				distance = diff;
				target = _base.transform;
			}
		}

	}
	
	void OnTriggerEnter(Collider Other)
	{
		if(Other.gameObject.tag == "Player" && !isUnPlayer)
		{
			// Damage is baseDamage plus a roll below it, so baseDamage 10 gives 10..19.
			int iroll = Random.Range(0, baseDamage);
			int totalAttack = baseDamage + iroll; 
			Other.transform.SendMessage("PlayerDamage" ,totalAttack);
			Instantiate( BulletHitTypeFx, transform.position, transform.rotation );
			Destroy(gameObject);
		}
		
		if(Other.gameObject.tag == "Golem" && !isUnPlayer)
		{
			int iroll = Random.Range(0, baseDamage);
			int totalAttack = baseDamage + iroll; 
			Other.transform.SendMessage("PlayerDamage" ,totalAttack);
			Instantiate( BulletHitTypeFx, transform.position, transform.rotation );
			Destroy(gameObject);
		}
		
		if(Other.transform.tag == "Ground")
		{
			
			Instantiate(groundFxPrefab,transform.position,Quaternion.identity);	
			Destroy(gameObject);
		}
		
		if(Other.transform.tag == "Wall")
		{
			
			Instantiate(groundFxPrefab,transform.position,Quaternion.identity);	
			Destroy(gameObject);
		}
	}
	
	IEnumerator SimulateProjectile()
	{
		yield return new WaitForSeconds(DelayTime);
		Projectile.position = transform.position + new Vector3 (0, 0, 0);

		var target_Distance = Vector3.Distance (Projectile.position, targetPlayer.position);
		// projectile_Velocity holds v² = d·g / sin(2θ). For example, d 9.8, θ 45° and g 9.8 give
		// 96.04, so v is 9.8, Vx = Vy ≈ 6.93, and the flight lasts about 1.41 s. The angle must
		// stay strictly between 0° and 90° so the sine is nonzero.
		var projectile_Velocity = target_Distance / (Mathf.Sin (2 * connonfiringAngle * Mathf.Deg2Rad) / connongravity);

		// 발사각을 위해 x, y 값을 가져옵니다.
		var Vx = Mathf.Sqrt (projectile_Velocity) * Mathf.Cos (connonfiringAngle * Mathf.Deg2Rad);
		var Vy = Mathf.Sqrt (projectile_Velocity) * Mathf.Sin (connonfiringAngle * Mathf.Deg2Rad);

		// 여행 시간은 타겟 거리와 x 속도로 계산됩니다.
		var flightDuration = target_Distance / Vx;

		// 목표를 향하도록 투사체를 회전 시킵니다.
		Projectile.rotation = Quaternion.LookRotation (targetPlayer.position - Projectile.position);

		float elapse_time = 0;

		while (elapse_time < flightDuration) 
		{
			// Moves in local space after the LookRotation above: z runs along the aim and y along
			// the arc, with vertical speed falling by gravity as elapse_time grows.
			Projectile.Translate (0, (Vy - (connongravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);


			elapse_time += Time.deltaTime;


			yield return null;
		}

	}
	
	private void BoomSelf()
	{
        isLook = false;
        Instantiate(groundFxPrefab, transform.position, transform.rotation);	
		Destroy(gameObject);
	}
	
	public void BaseDamageProcess(int damage)
	{
		baseDamage = damage;
	}
}
