/*
 * Timed fire hazard: Update counts time since spawn and, after keepTime seconds without contact,
 * disables the box collider, hides firGround and destroys fireWallRoot half a second later. If a
 * Player-tagged collider enters first, it moves boomFx onto the player and plays the explosion
 * sound. It then sends PlayerDamage with a roll from attack to 1.2 × attack and tears down the
 * same way.
 */
using UnityEngine;

public class FireWall : MonoBehaviour
{
    public AudioClip boomFxs;

    public float attack;

    public float keepTime;

    public GameObject fireWallRoot;

    public GameObject boomFx;

    public GameObject firGround;
    Transform target;
    GameObject _player;

    float boomTime;

    bool isBoom;

    void Awake()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {

    }
    void Update()
    {
        boomTime += Time.deltaTime;

        if (isBoom == false && boomTime >= keepTime)
        {
            BoomSelf();
        }
    }

    void OnTriggerEnter(Collider Other)
    {

        if (Other.gameObject.tag != "Player") return;


        if (Other.gameObject.tag == "Player")
        {

            // Float roll truncated to int: attack 10 gives 10.0–12.0, which becomes 10, 11, or 12
            // only at the exact top.
            int demage = (int)Random.Range(attack, attack * 1.2f);
            // Keeps Update from also calling BoomSelf after a hit.
            isBoom = true;

            firGround.SetActive(false);
            boomFx.transform.position = target.position;
            AudioSource.PlayClipAtPoint(boomFxs, transform.position);
            boomFx.SetActive(true);

            _player.transform.SendMessage("PlayerDamage", demage);

            transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;

            Destroy(fireWallRoot, 0.5f);
            fireWallRoot = null;

        }

    }

    void BoomSelf()
    {
        transform.GetComponent<Collider>().GetComponent<BoxCollider>().enabled = false;
        firGround.SetActive(false);
        boomTime = 0;
        Destroy(fireWallRoot, 0.5f);
        fireWallRoot = null;
    }



}
