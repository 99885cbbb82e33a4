/*
 * A trigger hit box that damages the first Player or Golem it touches, scaling the damage from the
 * player's maximum HP.
 */
using UnityEngine;

public class FireGroundBulletPrecess : MonoBehaviour
{
    private PlayerData _pData;
    private BattlePlayerBase _player;
    public int attackPerDivi;
    public SphereCollider _coll;
    
    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
    }
    void Start()
    {
       
    }

    int TotalDamage()
    {
        // For example, maxHp 1000 with attackPerDivi 10 gives num 100. The float Range then
        // returns 0 to 50, which is truncated, so the total falls between 100 and 150.
        int num = _pData.GetPlayerLevelData().maxHp / attackPerDivi;

        int num2 = (int) Random.Range(0, num * 0.5f);

        return num + num2;
    }
    
    
    
    void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.tag == "Player")
        {
            // The collider is switched off before damage is sent, so the same hit cannot land
            // again on later contacts.
            _coll.enabled = false;
            Other.transform.SendMessage("PlayerDamage", TotalDamage());
            Debug.Log("Damage");
        }

        if (Other.gameObject.tag == "Golem")
        {
            _coll.enabled = false;
            Other.transform.SendMessage("PlayerDamage", TotalDamage());
            Debug.Log("Damage");
        }
    }
    
}
