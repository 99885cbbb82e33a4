/*
 * Homing projectile: Start fetches the Rigidbody and starts Fire, which waits fuseDelay seconds
 * and then locks onto the nearest Player-tagged object. Once a target exists, Update pushes the
 * body along its forward axis and turns it toward the target. On contact with the player it deals
 * damage and shows the explosion; after stayTime seconds it self-destructs. Either way
 * misssleRootMod is destroyed two seconds later.
 */
using System.Collections;
using UnityEngine;

public class GuidedMissaile : MonoBehaviour
{
    public AudioClip boomB;
    public float stayTime = 4, fuseDelay;
    public float velocity = 300, turn = 20, attack;
    public Rigidbody missileRoot;
    public GameObject misssleRootMod;

    public GameObject boomFx;

    public GameObject missaileMesh;

    Transform target;
    GameObject _player;

    float boomTime;

    bool isBoom;

    public bool isselfBoom = false;


    void Awake()
    {



        _player = GameObject.FindGameObjectWithTag("Player");

    }


    void Start()
    {
        missileRoot = transform.GetComponent<Rigidbody>();
        StartCoroutine(Fire());
    }


    void Update()
    {
        boomTime += Time.deltaTime;
        // The timeout counts from spawn, with or without a target; no steering until Fire has
        // picked a target that still exists.
        if (isBoom == false && boomTime >= stayTime)
        {
            BoomSelf();
        }

        if (target == null || missileRoot == null) return;
        // Speed is velocity plus the frame time, e.g. 300 + 0.016; after an explosion zeroes
        // velocity only the small frame-time term remains.
        missileRoot.velocity = transform.forward * (Time.deltaTime + velocity);
        Quaternion rocketTargetRotation = Quaternion.LookRotation(target.position - transform.position);
        // turn is a per-frame limit in degrees, so 20 at 60 fps allows up to 1200 degrees per
        // second.
        missileRoot.MoveRotation(Quaternion.RotateTowards(transform.rotation, rocketTargetRotation, turn));
    }

    IEnumerator Fire()
    {
        yield return new WaitForSeconds(fuseDelay);

        float distance = float.PositiveInfinity;

        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
        {
            // Comparing squared lengths picks the same nearest object as real distances without a
            // square root.
            float sqrLen = (go.transform.position - transform.position).sqrMagnitude;
            if (sqrLen < distance)
            {
                distance = sqrLen;
                target = go.transform;
            }
        }
    }


    void OnTriggerEnter(Collider Other)
    {

        if (Other.gameObject.tag != "Player") return;


        if (Other.gameObject.tag == "Player")
        {

            // Float roll truncated to int, e.g. attack 10 gives 10 to 11, or 12 only at the exact
            // top.
            int demage = (int)Random.Range(attack, attack * 1.2f);
            isBoom = true;
            velocity = 0;

            missaileMesh.SetActive(false);

            AudioSource.PlayClipAtPoint(boomB, transform.position);
            boomFx.SetActive(true);

            Other.transform.SendMessage("PlayerDamage", demage);

            transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;

            Destroy(misssleRootMod, 2.0f);
            misssleRootMod = null;

        }

    }

    void BoomSelf()
    {
        transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;
        velocity = 0;

        missaileMesh.SetActive(false);
        // When isselfBoom is set, a timeout removes the missile silently, with no sound or effect.
        if (!isselfBoom)
        {
            AudioSource.PlayClipAtPoint(boomB, transform.position);
            boomFx.SetActive(true);
        }

        boomTime = 0;
        Destroy(misssleRootMod, 2.0f);
        misssleRootMod = null;
    }
}
