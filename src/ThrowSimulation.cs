/*
 * A thrown bomb aimed at the Player-tagged object. After deleyTime it moves Projectile along a
 * ballistic arc toward where that object stood at launch. It explodes on touching the Player or a
 * BG-tagged object, or after 10 seconds through SelfBoom. Each explosion plays boomFxs, shows
 * boomFx, hides boomMesh, disables the box collider and destroys boomRoot after a delay; only a
 * Player hit deals damage.
 */
using UnityEngine;
using System.Collections;

public class ThrowSimulation : MonoBehaviour
{
    public AudioClip boomFxs;
    private Transform Target;
    public GameObject boomRoot;
    public GameObject boomMesh;
    public GameObject boomFx;

    // 발사체 -
    public Transform Projectile;

    // 시작 트랜스폼 -
    private Transform myTransform;

    // 공격량 -
    public int attack = 15;

    // 던지는 각도 -
    public float firingAngle = 45.0f;

    // 중력작용 -
    public float gravity = 9.8f;

    // 발사 지연시간 -
    public float deleyTime = 0.5f;

    // 플레이어 찾기 -
    private GameObject _player;


    private void Awake()
    {
        myTransform = transform;
        Target = GameObject.FindGameObjectWithTag("Player").transform;
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SimulateProjectile());
        Invoke("SelfBoom", 10f);
    }

    IEnumerator SimulateProjectile()
    {
        // 지연 시간 -
        yield return new WaitForSeconds(deleyTime);
        Projectile.position = myTransform.position + new Vector3(0, 0, 0);

        // 타겟까지의 거리 -
        float target_Distance = Vector3.Distance(Projectile.position, Target.position);

        // 발사 속도 계산 -
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        // X 값을 구하는 값 -
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);

        // Y 값을 구하는 값 -
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Worked numbers: distance 10, firingAngle 45 and gravity 9.8 give projectile_Velocity =
        // 10 × 9.8 / sin 90° = 98, the squared launch speed. So Vx = Vy ≈ 9.9 × 0.707 ≈ 7.0 and
        // flightDuration ≈ 10 / 7.0 ≈ 1.43 s. firingAngle must lie strictly between 0 and 90, or
        // the divisor sin(2θ) is zero.
        float flightDuration = target_Distance / Vx;

        // Translate below works in local axes, so turning toward the target makes local z the run
        // toward it and local y the rise.
        Projectile.rotation = Quaternion.LookRotation(Target.position - Projectile.position);


        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {
            // The vertical term drops by gravity each second; with the numbers above the bomb
            // rises for about 7.0 / 9.8 ≈ 0.7 s and falls for the rest of the flight.
            Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

            elapse_time += Time.deltaTime;
            yield return null;
        }
    }

    private void SelfBoom()
    {
        transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;
        AudioSource.PlayClipAtPoint(boomFxs, transform.position);
        boomFx.SetActive(true);
        boomMesh.SetActive(false);
        Destroy(boomRoot, 1f);
        boomRoot = null;
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player")
        {
            // 공격량의 1.2배 범위 안에서 데미지를 정한다 -
            int attackDamage = (int)Random.Range(attack, attack * 1.2f);

            AudioSource.PlayClipAtPoint(boomFxs, transform.position);
            boomFx.SetActive(true);
            boomMesh.SetActive(false);

            // With attack 15, the float Random.Range above gives 15 to 18 and the int cast
            // truncates, so damage is 15, 16 or 17, and 18 only at the exact top. It is sent to
            // the Player found in Awake, not to Other.
            _player.transform.SendMessage("PlayerDamage", attackDamage);

            // Disabling the collider stops further triggers while the explosion effect plays out
            // before boomRoot is destroyed.
            transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;
            Destroy(boomRoot, 2f);
            boomRoot = null;
        }

        if (Other.gameObject.tag == "BG")
        {
            transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;
            AudioSource.PlayClipAtPoint(boomFxs, transform.position);
            boomFx.SetActive(true);
            boomMesh.SetActive(false);
            Destroy(boomRoot, 1f);
            boomRoot = null;
        }
    }
}
