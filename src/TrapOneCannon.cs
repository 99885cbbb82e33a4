/*
 * An enemy turret that turns to face the player on the horizontal plane and attacks within
 * attackRange, 45 units by default. Each attack plays Trap_Ani, and ShootBullet fires one bullet
 * and turns on a smoke effect. Damage going out and coming in uses the same rules as the other
 * cannons. On death it grants the kill, items and experience, then destroys cannonRoot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TrapOneCannon : MonoBehaviour {

    public int health;
    public int maxHealth;
    public int resultExp = 100;

    public int resultGoldSelect;
    public int resultItemSelect;
    public int attackPerDivi;

    public float attackTime;
    public float attackRange = 45;

    /// <summary>
    /// The object destroyed on death. It can be a parent of this component's object.
    /// </summary>
    public GameObject cannonRoot;

    public GameObject bullet;
    public GameObject cbtPrefab;
    public GameObject smokeFx;
    public GameObject dieFx;
    public Image healthBar;
    public Transform attackPos;

    private Transform playerPos;
    private BattlePlayerBase pBase;
    private PlayerData _pData;
    private Animation _ani;

    private float _distance;

    private ScenesManager sManager;
    private ItemManager Imanager;
    private BattlePlayerInfo pInfo;

    public bool isNoneItem;
    /// <summary>
    /// Blocks Update from starting a new attack until attackTime has passed.
    /// </summary>
    private bool isAttack;

    void Awake()
    {
        playerPos = GameObject.FindGameObjectWithTag("Player").transform;
        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();
        Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();
    }

    void Start()
    {
        // Fetched in Start, which Unity runs before the first Update, so Update can use it from
        // the start.
        _ani = transform.GetComponent<Animation>();
    }

    void Update()
    {
        _distance = Vector3.Distance(playerPos.position, transform.position);

        // Turning is skipped while Trap_Ani plays, so the aim holds during the attack.
        if (!_ani.IsPlaying("Trap_Ani"))
        {
            RotateToDir(transform.transform, playerPos);
        }

        if (!isAttack)
        {
            // Attacks stop once the player's _isDie flag is true.
            if (_distance < attackRange && !pBase._isDie)
            {
                StartCoroutine(AttackAni());
            }
        }
        // Death is detected one frame after health reaches zero or below.
        if (health <= 0)
        {
            DieProcess();
        }
    }

    /// <summary>
    /// Spawns one bullet at attackPos and passes a damage roll through SendMessage.
    /// </summary>
    public void ShootBullet()
    {
        GameObject a = Instantiate(bullet, attackPos.position, attackPos.rotation) as GameObject;
        a.SendMessage("BaseDamageProcess", TotalDamage());

        // Activates the smoke object each shot.
        smokeFx.SetActive(true);


    }
    int TotalDamage()
    {
        // Example: maxHp 500 and attackPerDivi 5 give 100, plus 0–50 truncated. A divisor of 0
        // throws.
        int monDamage = (_pData.GetPlayerLevelData().maxHp / attackPerDivi);

        int adDam = (int)Random.Range(0, monDamage * 0.5f);

        int attackDamage = monDamage + adDam;

        return attackDamage;
    }
    /// <summary>
    /// Turns yaw only, at most 720 × 0.2 = 144 degrees per second toward the player.
    /// </summary>
    void RotateToDir(Transform self, Transform target)
    {
        //self , target 은 Transform

        Vector3 vDirection = target.position - self.position;
        // Dropping y keeps the turret upright when the player stands higher or lower.
        Vector3 vProjection = new Vector3(vDirection.x, 0, vDirection.z);

        // A player straight above or below gives a zero vector, which LookRotation cannot use.
        if (vProjection == Vector3.zero) return;

        self.rotation = Quaternion.RotateTowards(self.rotation, Quaternion.LookRotation(vProjection), 720 * Time.deltaTime * 0.2f);
    }
    IEnumerator AttackAni()
    {
        isAttack = true;
        _ani.Play("Trap_Ani");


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
    /// Reduces damage by a random 0–30%, truncated. The other two damage entry points are
    /// identical.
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
        // Health can go negative, and the bar shows the raw ratio.
        health = health - damage;

        healthBar.fillAmount = (float)health / (float)maxHealth;

        InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
    }
    /// <summary>
    /// Parents the text under EnemyCanvas and copies the prefab's local pose, since SetParent keeps
    /// the world pose. It disappears after 0.8 seconds.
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
        // Rewards are applied before cannonRoot is destroyed at the end of the frame.
        MonsterDieResult();

        Instantiate(dieFx, transform.position, transform.rotation);
        Destroy(cannonRoot);
    }
    /// <summary>
    /// Credits the scene count, items unless isNoneItem, player experience, and one element pool
    /// per skill slot numbered 1 to 6.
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

        // Refreshes the display last so it shows all the changes.
        pInfo.PlayerInfoView();
    }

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
