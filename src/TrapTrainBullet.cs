/*
 * A projectile that, after DelayTime, locks onto the nearest BulletTarget-tagged object. It then
 * either homes in on it or turns to face it once and flies straight. If isCannon is set, it also
 * flies a ballistic arc toward the player. On hitting a Player or Golem trigger it sends
 * PlayerDamage unless isUnPlayer is set, and Ground or Wall hits end it with the ground effect.
 */
using UnityEngine;
using System.Collections;

public class TrapTrainBullet : MonoBehaviour
{
    public int baseDamage;
    public float bulletspeed = 1.0f;
    private float bulletturn = 45.0f;

    public float selfBoomTime = 4.0f;

    public float connonfiringAngle = 45.0F; //발사각도
    public float connongravity = 9.8f;//포물선 운동에 적용할 중력

    public float DelayTime;
    public bool isGuided;
    public bool isCannon;
    public bool isUnPlayer;
    public bool isBaseShoot;

    public int attackPerDivi = 10;

    private Rigidbody objectRigidBody;
    private Transform Projectile;
    private GameObject _player;
    public Transform target;

    private Transform targetPlayer;
    private BattlePlayerBase pBase;
    private PlayerData _pData;

    public GameObject BulletHitTypeFx;
    public GameObject groundFxPrefab;

    private float boomTime;
    private bool isLook;

    void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        objectRigidBody = transform.GetComponent<Rigidbody>();

        Projectile = this.transform;
        targetPlayer = GameObject.FindGameObjectWithTag("Player").transform;

        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void Start()
    {
        objectRigidBody = transform.GetComponent<Rigidbody>();
        StartCoroutine(Fire());

        if (isCannon)
        {
            StartCoroutine(SimulateProjectile());
        }
    }

    void Update()
    {
        // boomTime counts from spawn, but the check below sits after the early return, so it only
        // runs once a target is set.
        boomTime += Time.deltaTime;

        if (target == null || objectRigidBody == null)
        {
            return;
        }
        if (isGuided)
        {
            // bulletturn, 45 degrees, is the largest turn per frame.
            objectRigidBody.velocity = transform.forward * (Time.deltaTime + bulletspeed);
            Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
            objectRigidBody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, bulletturn));
        }
        else
        {
            // Faces the target once, unless isBaseShoot keeps the spawn rotation. A 720-degree
            // limit amounts to an immediate turn.
            if (!isLook && !isBaseShoot)
            {
                Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
                objectRigidBody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, 720));
                isLook = true;
            }
            transform.Translate(0, 0, bulletspeed * Time.deltaTime);
        }
        if (boomTime >= selfBoomTime)
        {
            BoomSelf();
        }
    }

    IEnumerator Fire()
    {
        // Targets are searched only after DelayTime, so Update does nothing until then.
        yield return new WaitForSeconds(DelayTime);

        float distance = Mathf.Infinity;
        foreach (GameObject dir in GameObject.FindGameObjectsWithTag("BulletTarget"))
        {
            // Squared distances give the same order as real ones without a square root.
            float curDistance = (dir.transform.position - transform.position).sqrMagnitude;
            if (curDistance < distance)
            {
                distance = curDistance;
                target = dir.transform;
            }
        }

    }
    void OnTriggerEnter(Collider Other)
    {
        // Player and Golem hits both receive PlayerDamage, with a new TotalDamage roll.
        if (Other.gameObject.tag == "Player")
        {
            if (isUnPlayer)
            {

            }
            else
            {
                Other.transform.SendMessage("PlayerDamage", TotalDamage());
                Instantiate(BulletHitTypeFx, transform.position, transform.rotation);
                Destroy(gameObject);
            }

        }
        if (Other.gameObject.tag == "Golem")
        {
            if (isUnPlayer)
            {

            }
            else
            {
                Other.transform.SendMessage("PlayerDamage", TotalDamage());

                Instantiate(BulletHitTypeFx, transform.position, transform.rotation);

                Destroy(gameObject);
            }


        }

        if (Other.transform.tag == "Ground")
        {
            Instantiate(groundFxPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        if (Other.transform.tag == "Wall")
        {
            Instantiate(groundFxPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    IEnumerator SimulateProjectile()
    {
        yield return new WaitForSeconds(DelayTime);

        Projectile.position = transform.position + new Vector3(0, 0, 0);
        //Vector3.Distance 2점 사이의 거리
        float target_Distance = Vector3.Distance(Projectile.position, targetPlayer.position);
        // Uses the range equation R = v²·sin 2θ / g, so this is v². Example: 45°, g 9.8, distance
        // 20 give 196, so v = 14, Vx ≈ Vy ≈ 9.9, and the flight lasts about 2.02 s. An angle of 0
        // or 90 makes the sine zero.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * connonfiringAngle * Mathf.Deg2Rad) / connongravity);

        //각도에 따른 벡터 X
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(connonfiringAngle * Mathf.Deg2Rad);
        //각도에 따른 벡터 Y
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(connonfiringAngle * Mathf.Deg2Rad);

        float flightDuration = target_Distance / Vx;

        // The player's position is sampled once at launch, and movement below is in local space
        // after this turn.
        Projectile.rotation = Quaternion.LookRotation(targetPlayer.position - Projectile.position);

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {

            // Vertical speed drops by gravity over time. This runs alongside Update's movement
            // once a target is found.
            Projectile.Translate(0, (Vy - (connongravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

            elapse_time += Time.deltaTime;

            yield return null;
        }

    }

    void BoomSelf()
    {
        isLook = false;
        Instantiate(groundFxPrefab, transform.position, transform.rotation);
        Destroy(gameObject);
    }
    public void BaseDamageProcess(int damage)
    {
        baseDamage = damage;
    }
    int TotalDamage()
    {
        // attackPerDivi defaults to 10. Example: maxHp 1000 gives 100 to 150.
        int monDamage = (_pData.GetPlayerLevelData().maxHp / attackPerDivi);

        int adDam = (int)Random.Range(0, monDamage * 0.5f);

        int attackDamage = monDamage + adDam;

        return attackDamage;
    }
}
