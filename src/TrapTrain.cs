/*
 * Spawns trains while the player is within attackDistance of rootPos. About every spawnTime
 * seconds, a train appears at one of two spawn points chosen at random. The timer only advances
 * while the player is inside, and it keeps its value on leaving.
 */
using UnityEngine;

public class TrapTrain : MonoBehaviour
{
    public float spawnTime = 5f;
    public float attackDistance;

    public GameObject trainPrefab;

    public Transform rootPos;
    public Transform spawnPos01;
    public Transform spawnPos02;

    private float coolTime;
    private float distance;

    private int ranNum;

    private Transform playerPos;

    public bool playerIn;

    // Use this for initialization
    void Start()
    {
        playerPos = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector3.Distance(rootPos.position, playerPos.position);

        // playerIn is recomputed from distance every frame.
        if (distance < attackDistance)
        {
            playerIn = true;
        }
        else
        {
            playerIn = false;
        }

        SpawnTrain();
    }

    void SpawnTrain()
    {
        if (playerIn)
        {
            coolTime += Time.deltaTime;

            // Example: with spawnTime 5, the first train appears on the first frame past 5 seconds
            // in range.
            if (coolTime > spawnTime)
            {
                // The integer Range excludes its upper bound, so this yields 0 or 1.
                ranNum = Random.Range(0, 2);
                switch (ranNum)
                {
                    case 0:
                        Instantiate(trainPrefab, spawnPos01.position, spawnPos01.rotation);
                        break;

                    case 1:
                        Instantiate(trainPrefab, spawnPos02.position, spawnPos02.rotation);
                        break;
                }
                coolTime = 0;
            }
        }
    }
}
