/*
 * An enemy turret with a single muzzle that never turns. It attacks whenever the player is inside
 * attackRange, playing its attack animation at half speed. Damage in both directions is worked out
 * as in the other cannons: a share of the player's max HP going out, and a random 0–30% cut on
 * hits coming in. On death it grants the kill, items and experience, then destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TrapGuideCannon : MonoBehaviour {

    public int health;
    public int maxHealth;
    public int resultExp = 100;

    public int resultGoldSelect;
    public int resultItemSelect;
    public int attackPerDivi;

    /// <summary>
    /// An int, so the range compared against the player distance is in whole units.
    /// </summary>
    public int attackRange;

    public float attackTime;


    public GameObject cbtPrefab;
    public GameObject dieFx;
    public Image healthBar;

    private Animation _ani;

    private float _distance;

    private Transform _playerPos;
    private BattlePlayerBase pBase;
    private PlayerData _pData;

    public GameObject bullet;
    public Transform attackPos;

    private ScenesManager sManager;
    private ItemManager Imanager;
    private BattlePlayerInfo pInfo;

    public bool isNoneItem;
    /// <summary>
    /// Guards Update so only one AttackAni coroutine runs at a time.
    /// </summary>
    private bool isAttack;

    void Awake()
    {
        _ani = GetComponent<Animation>();
        // Each tag lookup chains straight into GetComponent, so a missing tagged object throws
        // here.
        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _playerPos = GameObject.FindGameObjectWithTag("Player").transform;
        sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();
        Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();

        // Needs a clip named Trap_Ani. At speed 0.5, a one-second clip plays over two seconds.
        _ani["Trap_Ani"].speed = 0.5f;
    }

    void Start()
    {
    }

    void Update()
    {
        _distance = Vector3.Distance(_playerPos.position, transform.position);

        if (!isAttack)
        {
            if (_distance < attackRange && !pBase._isDie)
            {
                StartCoroutine(AttackAni());
            }
        }
        // Death is found on the frame after health reaches zero or below.
        if (health <= 0)
        {
            DieProcess();
        }
    }

    /// <summary>
    /// Fires one bullet from attackPos, handing it a freshly rolled damage through SendMessage.
    /// </summary>
    public void ShootBullet()
    {
        GameObject a = Instantiate(bullet, attackPos.position, attackPos.rotation) as GameObject;
        a.SendMessage("BaseDamageProcess", TotalDamage());
    }
    int TotalDamage()
    {
        // Example: maxHp 600 and attackPerDivi 6 give 100, plus a random 0–50 truncated. An
        // attackPerDivi of 0 throws.
        int monDamage = (_pData.GetPlayerLevelData().maxHp / attackPerDivi);

        int adDam = (int)Random.Range(0, monDamage * 0.5f);

        int attackDamage = monDamage + adDam;

        return attackDamage;
    }
    IEnumerator AttackAni()
    {
        isAttack = true;

        _ani.Play("Trap_Ani");


        // Attack frequency is set by attackTime, not by the clip length.
        yield return new WaitForSeconds(attackTime);

        isAttack = false;
    }
    public void TargetChange(string tarName)
    {
    }

    public void CriticalProcess()
    {
    }
    /// <summary>
    /// Example: 80 damage with a roll of 10.5 loses (int)8.4 = 8 and applies 72. The other two
    /// entry points behave the same.
    /// </summary>
    public void EnemyDamage(int damage)
    {
        float actinage = Random.Range(0f, 30f);

        damage -= (int)(damage * actinage * 0.01f);

        EnemyHudView(damage);
    }
    public void EnemyUpperDamage(int damage)
    {
        float actinage = Random.Range(0f, 30f);

        damage -= (int)(damage * actinage * 0.01f);

        EnemyHudView(damage);
    }
    public void EnemyBulletDamage(int damage)
    {
        float actinage = Random.Range(0f, 30f);

        damage -= (int)(damage * actinage * 0.01f);

        EnemyHudView(damage);
    }
    void EnemyHudView(int damage)
    {
        // There is no lower clamp on health. The fill is health over maxHealth.
        health = health - damage;

        healthBar.fillAmount = (float)health / (float)maxHealth;

        InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
    }
    /// <summary>
    /// Copies the prefab's local pose after parenting under EnemyCanvas, because SetParent keeps
    /// the world pose. The number is removed after 0.8 seconds.
    /// </summary>
    GameObject InitCBT(string text)
    {
        GameObject go = Instantiate(cbtPrefab) as GameObject;
        RectTransform rect = go.GetComponent<RectTransform>();
        go.transform.SetParent(transform.Find("EnemyCanvas"));

        rect.transform.localPosition = cbtPrefab.transform.localPosition;
        rect.transform.localScale = cbtPrefab.transform.localScale;
        rect.transform.localRotation = cbtPrefab.transform.localRotation;

        go.GetComponentInChildren<Text>().text = text;
        Destroy(go.gameObject, 0.8f);

        return go;
    }

    void DieProcess()
    {
        MonsterDieResult();

        Instantiate(dieFx, transform.position, transform.rotation);
        // Unlike the other cannons, this removes only its own GameObject.
        Destroy(gameObject);
    }
    /// <summary>
    /// Two separate if chains credit an element pool for each skill slot. Matching slots credit it
    /// twice; values outside 1–6 credit nothing.
    /// </summary>
    void MonsterDieResult()
    {
        sManager.monsterCount++;

        if (!isNoneItem)
        {
            Imanager.ItemCreateProcess(resultGoldSelect, resultItemSelect, transform);
        }
        _pData.currentExp += resultExp;

        if (_pData.skill01Number == 1)
        {
            _pData.healingMonCurrentExp += resultExp;
        }
        else if (_pData.skill01Number == 2)
        {
            _pData.fireMonCurrentExp += resultExp;
        }
        else if (_pData.skill01Number == 3)
        {
            _pData.thenderMonCurrentExp += resultExp;
        }
        else if (_pData.skill01Number == 4)
        {
            _pData.windMonCurrentExp += resultExp;
        }
        else if (_pData.skill01Number == 5)
        {
            _pData.earthMonCurrentExp += resultExp;
        }
        else if (_pData.skill01Number == 6)
        {
            _pData.iceMonCurrentExp += resultExp;
        }

        if (_pData.skill02Number == 1)
        {
            _pData.healingMonCurrentExp += resultExp;
        }
        else if (_pData.skill02Number == 2)
        {
            _pData.fireMonCurrentExp += resultExp;
        }
        else if (_pData.skill02Number == 3)
        {
            _pData.thenderMonCurrentExp += resultExp;
        }
        else if (_pData.skill02Number == 4)
        {
            _pData.windMonCurrentExp += resultExp;
        }
        else if (_pData.skill02Number == 5)
        {
            _pData.earthMonCurrentExp += resultExp;
        }
        else if (_pData.skill02Number == 6)
        {
            _pData.iceMonCurrentExp += resultExp;
        }

        // Refreshes the player info display after the experience changes.
        pInfo.PlayerInfoView();
    }

    /// <summary>
    /// These values only matter if set before MonsterDieResult runs.
    /// </summary>
    public void ResultGoldSelectRange(int range)
    {
        resultGoldSelect = range;
    }
    public void ResultItenSelectRange(int range)
    {
        resultItemSelect = range;
    }
    public void ExpSelect(int expPer)
    {
        resultExp = expPer;
    }
}
