/*
 * Spawns one random treasure of each of four kinds at four fixed points. CreateItems first draws
 * four indexes in RandomNums, then clones the chosen prefab from jelwelrys, steffs, golds and
 * crystals at points 0, 1, 2 and 3 with no rotation. The last clone of each kind is kept in its
 * dum field, and each call overwrites those references without removing earlier clones.
 */
using UnityEngine;

public class RandomTresures : MonoBehaviour
{
    public GameObject[] jelwelrys;
    private GameObject dumjewelry; //보석들
    public GameObject[] golds;
    private GameObject dumgold; //금덩어리들
    public GameObject[] steffs;
    private GameObject dumsteff; //보물들
    public GameObject[] crystals;
    private GameObject dumcrystal; //크리스탈들

    /// <summary>
    /// Needs at least four entries: index 0 takes the jewel, 1 the steff, 2 the gold and 3 the
    /// crystal.
    /// </summary>
    public Transform[] points;

    /// <summary>
    /// Indexes drawn by RandomNums and read only by CreateItems.
    /// </summary>
    int jewelryNum;
    int goldNum;
    int steffNum;
    int crystalNum;


    /// <summary>
    /// Each switch case clones array[index] for the drawn index, so each switch does the same as
    /// one Instantiate with that index. The drawn ranges match the listed cases, so every call
    /// makes exactly one item of each kind.
    /// </summary>
    public void CreateItems()
    {
        // Indexes must be drawn before the switches read them; otherwise the previous call's picks
        // would repeat.
        RandomNums();

        switch (jewelryNum)
        {
            case 0:
                dumjewelry = Instantiate(jelwelrys[0], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 1:
                dumjewelry = Instantiate(jelwelrys[1], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 2:
                dumjewelry = Instantiate(jelwelrys[2], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 3:
                dumjewelry = Instantiate(jelwelrys[3], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 4:
                dumjewelry = Instantiate(jelwelrys[4], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 5:
                dumjewelry = Instantiate(jelwelrys[5], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 6:
                dumjewelry = Instantiate(jelwelrys[6], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 7:
                dumjewelry = Instantiate(jelwelrys[7], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 8:
                dumjewelry = Instantiate(jelwelrys[8], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 9:
                dumjewelry = Instantiate(jelwelrys[9], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 10:
                dumjewelry = Instantiate(jelwelrys[10], points[0].position, Quaternion.identity) as GameObject;
                break;
            case 11:
                dumjewelry = Instantiate(jelwelrys[11], points[0].position, Quaternion.identity) as GameObject;
                break;
        }//12가지 보석들 중에 낙천하는 것.

        // steffNum runs 0 to 9, so the steffs array needs ten prefabs.
        switch (steffNum)
        {
            case 0:
                dumsteff = Instantiate(steffs[0], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 1:
                dumsteff = Instantiate(steffs[1], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 2:
                dumsteff = Instantiate(steffs[2], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 3:
                dumsteff = Instantiate(steffs[3], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 4:
                dumsteff = Instantiate(steffs[4], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 5:
                dumsteff = Instantiate(steffs[5], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 6:
                dumsteff = Instantiate(steffs[6], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 7:
                dumsteff = Instantiate(steffs[7], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 8:
                dumsteff = Instantiate(steffs[8], points[1].position, Quaternion.identity) as GameObject;
                break;
            case 9:
                dumsteff = Instantiate(steffs[9], points[1].position, Quaternion.identity) as GameObject;
                break;    


        }//10개의 보물들 중 하나를 선택.

        // goldNum runs 0 to 3, so each of the four golds spawns on about a quarter of the calls.
        switch(goldNum)
        {
            case 0:
                dumgold = Instantiate(golds[0], points[2].position, Quaternion.identity) as GameObject;
                break;
            case 1:
                dumgold = Instantiate(golds[1], points[2].position, Quaternion.identity) as GameObject;
                break;
            case 2:
                dumgold = Instantiate(golds[2], points[2].position, Quaternion.identity) as GameObject;
                break;
            case 3:
                dumgold = Instantiate(golds[3], points[2].position, Quaternion.identity) as GameObject;
                break;

        }//금 덩어리 4개 중 하나 선택.


        // crystalNum is 0 or 1 with equal odds, so each crystal prefab spawns on about half of the
        // calls.
        switch(crystalNum)
        {
            case 0:
                dumcrystal = Instantiate(crystals[0], points[3].position, Quaternion.identity) as GameObject;
                break;
            case 1:
                dumcrystal = Instantiate(crystals[1], points[3].position, Quaternion.identity) as GameObject;
                break;

        }//크리스탈의 두가지가 있는데.(하나는 고의로 부활석을 챙기지 않게하기위함.)(이건 하나만 슈퍼라이다.)
    }

    /// <summary>
    /// Integer Random.Range excludes the maximum, so jewels draw 0 to 11, golds 0 to 3, steffs 0 to
    /// 9 and crystals 0 to 1. The arrays must hold at least 12, 4, 10 and 2 prefabs.
    /// </summary>
    void RandomNums()
    {
        jewelryNum = Random.Range(0, 12);
        goldNum = Random.Range(0, 4);
        steffNum = Random.Range(0, 10);
        crystalNum = Random.Range(0, 2);
    }
}
