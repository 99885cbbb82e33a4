/*
 * A breakable box. Its first EnemyDamage plays a sound and sets isBreak, after which Update
 * replays the Item_Ani animation. GemBoxOpenResult picks one coin, one crystal and one gem prefab
 * index for the whole box. It then fills three item positions for a small box or five for a big
 * one, each with a random kind, and destroys the box.
 */
using UnityEngine;

public class GemboxProcess : MonoBehaviour
{
    public int gemSelectRange;
    public GameObject[] gems;
    public GameObject[] coins;
    public GameObject[] crystals;

    public Transform[] itemPos;
    
    private int coinSelectNum;
    private int crystalSelectNum;
    private int gemSelectNum;

    public bool isSmallBox;
    private bool isBreak;

    public AudioClip aClip;
    private AudioSource _aSource;

    private ItemManager iManager;

    private void Awake()
    {
        _aSource = GetComponent<AudioSource>();
        iManager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
    }

    void Start()
    {
    }

    void Update()
    {
        if (isBreak)
        {
            // Play with StopAll runs on every frame while broken and stops any other clip on the
            // Animation.
            GetComponent<Animation>().Play("Item_Ani", PlayMode.StopAll);
        }
    }

    void CreateSmallBoxItem()
    {
        RandomItem(0);
        RandomItem(1);
        RandomItem(2);
    }

    void CreateBigBoxItem()
    {
        RandomItem(0);
        RandomItem(1);
        RandomItem(2);
        RandomItem(3);
        RandomItem(4);
    }

    void RandomItem(int PosNum)
    {
        // The integer overload returns 0, 1 or 2 with equal odds, one per item kind.
        int rNum = Random.Range(0, 3);
        switch (rNum)
        {
            case 0: Instantiate(coins[coinSelectNum], itemPos[PosNum].position, Quaternion.identity);
                break;
            case 1: Instantiate(crystals[crystalSelectNum], itemPos[PosNum].position, Quaternion.identity);
                break;
            case 2: Instantiate(gems[gemSelectNum], itemPos[PosNum].position, Quaternion.identity);
                break;
        }
    }

    public void EnemyDamage()
    {
        if (isBreak == true)
        {
            return;
        }

        if (isBreak == false)
        {
            _aSource.PlayOneShot(aClip);
            // Setting the flag after the first hit makes later hits return early, so the sound
            // plays only once.
            isBreak = true;
        }
    }

    public void CriticalProcess()
    {
    }

    public void TargetChange(string tarName)
    {
    }

    public void EnemyUpperDamage()
    {
    }

    public void GemBoxOpenResult()
    { 
        
        
            // Indices are chosen once per opening, so every coin from one box uses the same
            // prefab. coins needs four entries, crystals two, and gems at least gemSelectRange.
            coinSelectNum = UnityEngine.Random.Range(0, 4);
            crystalSelectNum = UnityEngine.Random.Range(0, 2);
            gemSelectNum = UnityEngine.Random.Range(0, gemSelectRange);

            // A small box fills itemPos 0 to 2, and a big box fills 0 to 4.
            if (isSmallBox)
            {
                CreateSmallBoxItem();
            }
            else if (isSmallBox == false)
            {
                CreateBigBoxItem();
            }
            Destroy(this.gameObject);
    }
}
