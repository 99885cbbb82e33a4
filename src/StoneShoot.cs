/*
 * A trigger zone that fires stones at the player while they stand inside it. Entering starts
 * ShootStone after 3 seconds, repeating at one interval drawn between 5 and limitTime. Leaving
 * cancels every pending invoke on this component.
 */
using UnityEngine;

public class StoneShoot : MonoBehaviour {

    public int baseDamage;
    PlayerData _pData;

    public int attackPerDivi;
    public float limitTime = 10f;

    public GameObject[] respawnFx;
    public Transform[] startPoints;

    public float selfDelTime;
    public GameObject stone;
    GameObject dum;

    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    // Use this for initialization
    void Start()
    {
        // Integer division: MaxHp 250 with attackPerDivi 10 gives 25, and attackPerDivi 0 throws.
        baseDamage = _pData.MaxHp / attackPerDivi;
    }

    void ShootStone()
    {
        // The int overload excludes the maximum, so this is 0 or 1 and picks one of the two start
        // points with its spawn effect.
        int shootIndex = Random.Range(0, 2);

        switch(shootIndex)
        {
            case 0:
                {
                    respawnFx[0].SetActive(true);
                    dum = Instantiate(stone, startPoints[0].position, startPoints[0].rotation) as GameObject;
                    // The stone prefab must carry AllBulletShoot, which receives the damage and
                    // the self-destruct time.
                    dum.GetComponent<AllBulletShoot>().baseDamage = baseDamage;
                    dum.GetComponent<AllBulletShoot>().selfBoomTime = selfDelTime;
                    break;
                }
            case 1:
                {
                    respawnFx[1].SetActive(true);
                    dum = Instantiate(stone, startPoints[1].position, startPoints[1].rotation) as GameObject;
                    dum.GetComponent<AllBulletShoot>().baseDamage = baseDamage;
                    dum.GetComponent<AllBulletShoot>().selfBoomTime = selfDelTime;
                    break;
                }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            InvokeRepeating("ShootStone", 3f, Random.Range(5f, limitTime));
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            CancelInvoke();
        }
    }
}
