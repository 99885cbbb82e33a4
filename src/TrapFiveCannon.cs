/*
 * An enemy turret that spins in place, attacks when the player is within 12 units, and fires five
 * bullets per shot. Update runs the loop each frame: it measures distance, spins unless the attack
 * animation is playing, starts an attack, and checks for death. Outgoing damage scales with the
 * player's max HP. Incoming hits are reduced at random, then shown on the health bar and as
 * floating numbers. At zero health, the kill is credited to the scene count, item drops and
 * experience, and then ObjRoot is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TrapFiveCannon : MonoBehaviour {

    public int health;
    public int maxHealth;
    public int resultExp = 100;

    public int resultGoldSelect;
    public int resultItemSelect;
    public int attackPerDivi;

    public float attackTime;


    public GameObject cbtPrefab;
    public GameObject dieFx;
    public Image healthBar;

    private Animation _ani;

    private float _distance;
    /// <summary>
    /// Multiplies RotationSpeed. With the 0.1–0.3 range that ShootBullet rolls, the spin works out
    /// to 100–300 degrees per second.
    /// </summary>
    private int Dumping = 1000;

    private Transform _playerPos;
    private BattlePlayerBase pBase;
    private PlayerData _pData;

    public GameObject ObjRoot;
    public GameObject bullet;
    public Transform[] attackPos;
    public float RotationSpeed;

    private ScenesManager sManager;
    private ItemManager Imanager;
    private BattlePlayerInfo pInfo;

    public bool isNoneItem;
    /// <summary>
    /// Stays true while AttackAni waits out attackTime, so Update never runs two attack coroutines
    /// at once.
    /// </summary>
    private bool isAttack;

    void Awake()
    {
        _ani = GetComponent<Animation>();
        _playerPos = GameObject.FindGameObjectWithTag("Player").transform;
        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();
        Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();
    }

    void Start()
    {
    }

    void Update()
    {
        _distance = Vector3.Distance(_playerPos.position, transform.position);

        // Spinning pauses while Trap_Ani plays, so the turret holds its facing during the attack.
        if (!_ani.IsPlaying("Trap_Ani"))
        {
            transform.Rotate(0, RotationSpeed * Time.deltaTime* Dumping, 0);
        }

        if (!isAttack)
        {
            // The range is fixed at 12 here. Attacks stop once the player's _isDie flag is set.
            if (_distance < 12 && !pBase._isDie)
            {
                StartCoroutine(AttackAni());
            }
        }
        // Death is checked here, not where damage lands, so it happens on the next frame after
        // health reaches zero or below.
        if (health <= 0)
        {
            DieProcess();
        }
    }

    /// <summary>
    /// Rolls a new spin speed, then fires from attackPos 0 through 4, so the array needs at least
    /// five entries. Each bullet gets its own TotalDamage roll through SendMessage.
    /// </summary>
    public void ShootBullet()
    {
        RotationSpeed = Random.Range(0.1f, 0.3f);

        GameObject a = Instantiate(bullet, attackPos[0].position, attackPos[0].rotation) as GameObject;
        a.SendMessage("BaseDamageProcess", TotalDamage());
        GameObject b = Instantiate(bullet, attackPos[1].position, attackPos[1].rotation) as GameObject;
        b.SendMessage("BaseDamageProcess", TotalDamage());
        GameObject c = Instantiate(bullet, attackPos[2].position, attackPos[2].rotation) as GameObject;
        c.SendMessage("BaseDamageProcess", TotalDamage());
        GameObject d = Instantiate(bullet, attackPos[3].position, attackPos[3].rotation) as GameObject;
        d.SendMessage("BaseDamageProcess", TotalDamage());
        GameObject f = Instantiate(bullet, attackPos[4].position, attackPos[4].rotation) as GameObject;
        f.SendMessage("BaseDamageProcess", TotalDamage());
    }
    /// <summary>
    /// Integer division of max HP, plus up to half again at random, truncated. Example: maxHp 1000
    /// and attackPerDivi 10 give 100 plus 0–50, so 100 to 150. An attackPerDivi of 0 throws.
    /// </summary>
    int TotalDamage()
    {
        int monDamage = (_pData.GetPlayerLevelData().maxHp / attackPerDivi);

        int adDam = (int)Random.Range(0, monDamage * 0.5f);

        int attackDamage = monDamage + adDam;

        return attackDamage;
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
    /// Cuts damage by a random 0–30%, truncated. Example: 200 with a roll of 25 loses 50 and
    /// applies 150. The two methods below do the same.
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
    /// <summary>
    /// Health is not clamped and can go negative. The number shown is the damage after the cut.
    /// </summary>
    void EnemyHudView(int damage)
    {
        health = health - damage;

        healthBar.fillAmount = (float)health / (float)maxHealth;

        InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
    }
    /// <summary>
    /// Parents the text under the child EnemyCanvas, then copies the prefab's local pose, since
    /// SetParent keeps the world pose by default. The text is destroyed after 0.8 seconds.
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

    /// <summary>
    /// Rewards are granted before ObjRoot is destroyed. Unity carries out the destroy at the end of
    /// the frame.
    /// </summary>
    void DieProcess()
    {
        MonsterDieResult();

        Instantiate(dieFx, transform.position, transform.rotation);
        Destroy(ObjRoot);
    }
    /// <summary>
    /// Each skill slot numbered 1 to 6 feeds one element pool, checked separately. If both slots
    /// hold the same number, that pool gains twice; any other number adds nothing.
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

        pInfo.PlayerInfoView();
    }

    /// <summary>
    /// These setters change the drop selectors and reward that MonsterDieResult reads at death.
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
