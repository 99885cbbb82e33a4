/*
 * Spawns three gem boxes at start, or six when isExtra is set. Each box goes to its own slot in
 * gemPos, with a spawn effect at the same point, and its prefab is drawn at random from gemBoxs.
 * The box's GemboxProcess then receives this component's gemSelectRange. Each CreateGemBox method
 * does the same steps for one fixed slot index, so gemPos needs at least three entries, or six
 * when isExtra is true.
 */
using UnityEngine;

public class FinalBossResultProcess : MonoBehaviour
{
    /// <summary>
    /// Copied into every spawned box, where GemboxProcess uses it as the exclusive upper bound when
    /// it picks a gem prefab.
    /// </summary>
    public int gemSelectRange;

    public GameObject[] gemBoxs;
    public Transform[] gemPos;

    public GameObject gemSpawnFx;

    public bool isExtra;


    void Start()
    {
        CreateGemBox01();
        CreateGemBox02();
        CreateGemBox03();
        if (isExtra)
        {
            CreateGemBox04();
            CreateGemBox05();
            CreateGemBox06();
        }
    }

    public void CreateGemBox01()
    {
        // The integer overload of Random.Range excludes its upper bound, so num is a valid index.
        // For example, with three prefabs it is 0, 1 or 2.
        int num = Random.Range(0, gemBoxs.Length);
        Instantiate(gemSpawnFx, gemPos[0].position, Quaternion.identity);
        GameObject gemBoxs1 = Instantiate(gemBoxs[num],gemPos[0].position,Quaternion.identity);
        // The prefab must carry a GemboxProcess. The value is set right after Instantiate, and
        // GemboxProcess reads it only in GemBoxOpenResult, so it is in place before use.
        gemBoxs1.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
    }

    public void CreateGemBox02()
    {
        int num = Random.Range(0, gemBoxs.Length);
        Instantiate(gemSpawnFx, gemPos[1].position, Quaternion.identity);
        GameObject gemBoxs1 = Instantiate(gemBoxs[num],gemPos[1].position,Quaternion.identity);
        gemBoxs1.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
    }

    public void CreateGemBox03()
    {
        int num = Random.Range(0, gemBoxs.Length);
        Instantiate(gemSpawnFx, gemPos[2].position, Quaternion.identity);
        GameObject gemBoxs1 = Instantiate(gemBoxs[num],gemPos[2].position,Quaternion.identity);
        gemBoxs1.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
    }

    public void CreateGemBox04()
    {
        int num = Random.Range(0, gemBoxs.Length);
        Instantiate(gemSpawnFx, gemPos[3].position, Quaternion.identity);
        GameObject gemBoxs1 = Instantiate(gemBoxs[num],gemPos[3].position,Quaternion.identity);
        gemBoxs1.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
    }

    public void CreateGemBox05()
    {
        int num = Random.Range(0, gemBoxs.Length);
        Instantiate(gemSpawnFx, gemPos[4].position, Quaternion.identity);
        GameObject gemBoxs1 = Instantiate(gemBoxs[num],gemPos[4].position,Quaternion.identity);
        gemBoxs1.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
    }

    public void CreateGemBox06()
    {
        int num = Random.Range(0, gemBoxs.Length);
        Instantiate(gemSpawnFx, gemPos[5].position, Quaternion.identity);
        GameObject gemBoxs1 = Instantiate(gemBoxs[num],gemPos[5].position,Quaternion.identity);
        gemBoxs1.GetComponent<GemboxProcess>().gemSelectRange = gemSelectRange;
    }

    
}
