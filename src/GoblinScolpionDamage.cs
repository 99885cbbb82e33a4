/*
 * On touching a Player-tagged collider, spawns a hit effect at that collider's BulletTarget child
 * and sends PlayerDamage, sized from the player's maximum HP.
 */
using UnityEngine;

public class GoblinScolpionDamage : MonoBehaviour
{
    public int attackPerDivi = 10;
    public int baseDamage;
    public GameObject PlayertHitTypeBFx;
    private GameObject _player;
    private PlayerData _pData;

    private void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void Start()
    {
        // This repeats the lookup from Awake, refreshing the reference once Start runs.
        _player = GameObject.FindGameObjectWithTag("Player");
    }
    
    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag != "Player")
        {
            return;
        }
            
            

        if (Other.gameObject.tag == "Player")
        {
            // The collider's transform needs a child named BulletTarget for both the position and
            // the rotation lookups.
            Instantiate(PlayertHitTypeBFx, Other.transform.Find("BulletTarget").position, Other.transform.Find("BulletTarget").rotation);
            // The message goes to the object found by the Player tag, not to the collider that was
            // hit.
            _player.transform.SendMessage("PlayerDamage", TotalDamage());
        }
    }

    

    public void BaseDamageProcess(int damage)
    {
        baseDamage = damage;
    }

    int TotalDamage()
    {
        // With the default attackPerDivi of 10 and maxHp 500, num is 50 and the total falls
        // between 50 and 75.
        int num = _pData.GetPlayerLevelData().maxHp / attackPerDivi;

        int num2 = (int)Random.Range(0, num * 0.5f);

        return num + num2;
    }
}
