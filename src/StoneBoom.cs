/*
 * Throws a stone in an arc at the player's position. It blows up on touching the player, two
 * seconds after touching ground tagged BG, or after six seconds. Start begins the flight coroutine
 * and schedules SelfBoom. Each explosion shows boomFx, hides boomMesh and destroys boomRoot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StoneBoom : MonoBehaviour {

    public AudioClip boomFxs;

    Transform Target;
    public GameObject boomRoot;
    public GameObject boomMesh;
    public GameObject boomFx;
    public Transform Projectile;

    Transform myTransform;

    public int attack = 15;
    GameObject _player;

    public float firingAngle = 45f;
    public float gravity = 9.8f;

    public float deleyTime = 0.5f;

    void Awake()
    {
        myTransform = transform;
        Target = GameObject.FindGameObjectWithTag("Player").transform;

        _player = GameObject.FindGameObjectWithTag("Player");

    }
    // Use this for initialization

    void Start ()
    {
        StartCoroutine(SimulateProjectile());
        Invoke("SelfBoom", 6f);
        
    }

    IEnumerator SimulateProjectile()
    {
        yield return new WaitForSeconds(deleyTime);

        Projectile.position = myTransform.position + new Vector3(0, 0.0f, 0);

        float target_Distance = Vector3.Distance(Projectile.position, Target.position);


        // From the range formula R = v² sin(2θ) / g, this holds v², not v, which is why the next
        // lines take its square root. Example: distance 9.8, 45 degrees and gravity 9.8 give
        // 96.04, a speed of 9.8, Vx about 6.93 and a flight of about 1.41 seconds. firingAngle
        // must stay strictly between 0 and 90 degrees or the divisor is zero.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        float flightDuration = target_Distance / Vx;

        // Translate moves in local axes, so facing the target turns local z into the push toward
        // it. The target position is read once, so later player moves are not followed.
        Projectile.rotation = Quaternion.LookRotation(Target.position - Projectile.position);

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {
            Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

            elapse_time += Time.deltaTime;

            yield return null;
        }
    }

    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player")
        {
            // attack is widened to float for the float Random.Range; with attack 15 the cast gives
            // 15 to 18.
            int thisAttack = (int)Random.Range(attack, attack * 1.2f);

            AudioSource.PlayClipAtPoint(boomFxs, transform.position);
            boomFx.SetActive(true);
            boomMesh.SetActive(false);
            _player.transform.SendMessage("PlayerDamage", thisAttack);
            // As in SelfBoom, the collider is shut so the same stone cannot hit twice.
            transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;
            Destroy(boomRoot, 2f);
            boomRoot = null;
        }
        if(Other.gameObject.tag == "BG")
        {
            StartCoroutine(BoomTimer());
        }
    }

    IEnumerator BoomTimer()
    {
        yield return new WaitForSeconds(2);
        AudioSource.PlayClipAtPoint(boomFxs, transform.position);
        boomFx.SetActive(true);
        boomMesh.SetActive(false);
        yield return new WaitForSeconds(1);
        Destroy(boomRoot);
        boomRoot = null;
    }

    void SelfBoom()
    {
        transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false; 

        AudioSource.PlayClipAtPoint(boomFxs, transform.position);
        boomFx.SetActive(true);
        boomMesh.SetActive(false);
        Destroy(boomRoot, 1f);
        boomRoot = null;
    }
}
