/*
 * Drives a homing projectile. Fire waits fuseDelay seconds and then targets the nearest object
 * tagged SkelBoom; from then on, Update pushes the projectile forward and turns it toward that
 * target. Touching the player explodes it and sends random damage; otherwise it explodes by itself
 * once boomTime reaches 3.5 seconds. Both explosions hide the mesh, disable the collider, play the
 * sound at its position, show the effect and destroy misssleRootMod two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkelMissaile : MonoBehaviour {

    public AudioClip boomFxs;

    public float attack;
    //발사하기전 대기시간
    public float fuseDelay;
    /// <summary>
    /// Seconds since the first frame, counted even before a target is found; BoomSelf resets it to
    /// 0.
    /// </summary>
    private float boomTime;
    //발사 속도
    public float velocity = 300.0f;
    //방향
    public float turn = 20.0f;

    private Transform target;
    public Rigidbody missileRoot;
    private GameObject _player;
    public GameObject misssleRootMod;
    public GameObject boomFx;
    public GameObject missaileMesh;

    private bool isBoom;
    void Awake()
    {
        _player = GameObject.FindWithTag("Player");
    }
    // Use this for initialization
    void Start () {

        missileRoot = transform.GetComponent<Rigidbody>();
        StartCoroutine(Fire());
    }
	
	// Update is called once per frame
	void Update ()
    {
        boomTime += Time.deltaTime;

        // Until Fire picks a target, nothing moves and the 3.5-second check is not reached; if no
        // SkelBoom object exists, it stays that way.
        if (target == null || missileRoot == null)
        {
            //목표가 없거나 미사일이 없으면 넘어가기
            return;
        }

        //실행
        missileRoot.velocity = transform.forward * (Time.deltaTime + velocity);
        Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
        // RotateTowards turns at most turn degrees per frame; with turn 20, a target 90 degrees
        // off takes five frames to face.
        missileRoot.MoveRotation(Quaternion.RotateTowards(transform.rotation, rotation, turn));
        // isBoom is set only by a player hit, so after one the self-explosion does not run.
        if(!isBoom && boomTime >= 3.5f)
        {
            BoomSelf();
        }

}
    IEnumerator Fire()
    {
        yield return new WaitForSeconds(fuseDelay);

        //가장 큰 거리
        float distance = float.PositiveInfinity;
        //태그를 통해서 미사일 체크하기

        foreach (GameObject skel in GameObject.FindGameObjectsWithTag("SkelBoom"))
        {
            // 미사일과 해골의 거리 계산
            float diff = (skel.transform.position - transform.position).sqrMagnitude;

            //길이를 계산해서 거리가 있는 경우로 인식
            if (diff < distance)
            {
                distance = diff;
                target = skel.transform;
            }

        }
    }

    void OnTriggerEnter(Collider Other)
    {
        if(Other.gameObject.tag != "Player")
        {
            return;
        }

        if(Other.gameObject.tag == "Player")
        {
            // Damage is a random float from attack to attack × 1.2, truncated to int. With attack
            // 10, that gives 10 or 11, and 12 only at the exact top of the range.
            int _attack = (int)Random.Range(attack, attack * 1.2f);

            isBoom = true;
            velocity = 0;
            missaileMesh.SetActive(false);
            transform.GetComponent<BoxCollider>().enabled = false;
            AudioSource.PlayClipAtPoint(boomFxs, transform.position);
            boomFx.SetActive(true);
            // Damage goes through SendMessage to the player found in Awake, not to the collider
            // that touched the missile.
            _player.transform.SendMessage("PlayerDamage", _attack);
            // The root stays for two seconds with the effect showing and is then destroyed; the
            // field is cleared right away.
            Destroy(misssleRootMod, 2);
            misssleRootMod = null;
        }
    }

    void BoomSelf()
    {
        velocity = 0;
        missaileMesh.SetActive(false);
        transform.GetComponent<BoxCollider>().enabled = false;
        AudioSource.PlayClipAtPoint(boomFxs, transform.position);
        boomFx.SetActive(true);
        boomTime = 0;
        Destroy(misssleRootMod, 2);
        misssleRootMod = null;
    }
}
