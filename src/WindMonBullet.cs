/*
 * Moves a wind projectile that steers away from nearby geometry and damages "Monster"-tagged
 * objects. SpawnWind plays the spawn effect, starts movement after 0.5 s, and 10 s later plays the
 * removal effect and destroys the object. Meanwhile AttackGround runs every 0.5 s and hits each
 * monster within attackDistance, and OnTriggerEnter hits any monster entering the trigger. Both
 * damage paths use BaseDamageAmount.
 */
using UnityEngine;
using System.Collections;

public class WindMonBullet : MonoBehaviour
{
    public GameObject spawnFx;
    public GameObject delFx;
    public GameObject hitFx;
    public float attackDistance = 2;
    public float sensorLength = 5f;
    public float speed = 10f;
    public float turnSpeed = 50f;
    public float turnValue;
    /// <summary>
    /// Sign of forward travel: 1 moves along transform.forward and -1 moves backwards; the front
    /// and back rays flip it.
    /// </summary>
    private float directionVolue = 1f;
    private Collider myCollider;
    private PlayerData _pData;
    private bool isShoot;

    private void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void Start ()
    {
        myCollider = GetComponent<Collider>();
        StartCoroutine(SpawnWind());
        // The first call comes at 0.5 s, the same moment isShoot turns on, and calls repeat until
        // the object is destroyed.
        InvokeRepeating("AttackGround", 0.5f, 0.5f);
    }

    void Update ()
    {
        if (isShoot == true)
        {
            WindProcess();
        }      
    }
    private IEnumerator SpawnWind()
    {
        Instantiate(spawnFx, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        isShoot = true;
        yield return new WaitForSeconds(10);
        Instantiate(delFx, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
    private void WindProcess()
    {
        RaycastHit Hit;
        int hitPoint = 0;
        // While a side ray hits, turnValue changes by 1 per frame and keeps accumulating across
        // frames. A right hit lowers it, turning the object left, and a left hit raises it; side
        // rays accept any collider.
        if (Physics.Raycast(transform.position, transform.right, out Hit, sensorLength + transform.localScale.x))
        {
                turnValue--;
                hitPoint++;
           
        }

        if (Physics.Raycast(transform.position, -transform.right, out Hit, sensorLength + transform.localScale.x))
        {
                turnValue++;
                hitPoint++;
          
        }

        if (Physics.Raycast(transform.position, transform.forward, out Hit, sensorLength + transform.localScale.z))
        {
            // The front ray reacts to anything except other monsters. When moving forward, it
            // reverses direction and subtracts a random whole number from 30 to 79, giving a sharp
            // turn.
            if (Hit.collider == myCollider || Hit.collider.tag != "Monster")
            {
                if (directionVolue == 1)
                {
                    directionVolue = -1;
                    turnValue -= Random.Range(30, 80);
                }
                hitPoint++;
            }
        }

        if (Physics.Raycast(transform.position, -transform.forward, out Hit, sensorLength + transform.localScale.z))
        {
            if(Hit.collider == myCollider || Hit.collider.tag != "Monster")
            {
                if (directionVolue == -1)
                {
                    directionVolue = 1;
                    turnValue += Random.Range(30, 80);
                }
                hitPoint++;
            }
        }

        // With no ray hitting, turnValue returns to 0 and the object travels straight.
        if (hitPoint == 0)
        {
            turnValue = 0;
        }

        // Example: turnSpeed 50 with turnValue -40 rotates at -2000 degrees per second, about -33
        // degrees per frame at 60 fps.
        transform.Rotate(Vector3.up * (turnSpeed * turnValue) * Time.deltaTime);
        transform.transform.position += transform.forward * (speed * directionVolue) * Time.deltaTime;
    }
    private void OnDrawGizmos()
    {
        // Front and Back
        Gizmos.DrawRay(transform.position, transform.forward * (sensorLength + transform.localScale.z));
        Gizmos.DrawRay(transform.position, -transform.forward * (sensorLength + transform.localScale.z));

        // Left and Right
        Gizmos.DrawRay(transform.position, transform.right * (sensorLength + transform.localScale.x));
        Gizmos.DrawRay(transform.position, -transform.right * (sensorLength + transform.localScale.x));
    }

    void AttackGround()
    {
        GameObject[] findMonsterGroup = GameObject.FindGameObjectsWithTag("Monster");
        foreach (GameObject findMonster in findMonsterGroup)
        {
            float distance = Vector3.Distance(transform.position, findMonster.transform.position);
            if (distance < attackDistance)
            {
                findMonster.SendMessage("EnemyDamage", BaseDamageAmount());
                Instantiate(hitFx, findMonster.transform.position, Quaternion.identity);
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Monster")
        {
            other.SendMessage("EnemyDamage", BaseDamageAmount());
            Instantiate(hitFx, transform.position, transform.rotation);
        }
    }
    private int BaseDamageAmount()
    {
        // Example: attack 20 and upWindMonLevel 2 give 32. The random extra is truncated to
        // between 0 and 16, so damage falls between 32 and 48.
        int monsterAttackAmount = (int)(_pData.GetWindMonLevelData().attack * 1.5f + _pData.upWindMonLevel);
        int randomDamage = ((int)Random.Range(0, monsterAttackAmount * 0.5f));
        int finalDamageAmount = monsterAttackAmount + randomDamage;
        return finalDamageAmount;
    }
}
