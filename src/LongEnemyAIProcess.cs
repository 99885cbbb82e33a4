/*
 * Drives a ranged enemy that patrols between three points, chases a target once it comes within
 * traceDist, and starts an attack animation when the player is within attackDist and a shared
 * cooldown has run out. Arrows are spawned by the public Shoot methods, and each one carries a
 * damage value based on the player's max HP. The damage methods lower health, update the health
 * bar and show floating numbers, and repeated launch hits push the enemy back. At zero health the
 * enemy slides back until UpperEnd runs, which grants rewards, counts quest kills and destroys the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class LongEnemyAIProcess : MonoBehaviour {
    public int monsterNameNumber;
    public AudioClip[] aClip;
    AudioSource _aSource;
    public string monsteName;
    public string monsterID;
    public int mLevel = 1;
    public int health = 100;
    public int maxHealth = 100;
    public int attackPerDivi;
    public int healthPerMulti;
    public int resultExp = 10;
    public int resultGoldSelect;
    public int resultItemSelect;
    public GameObject arrowPrefab;
    public GameObject dieFxPrefab;
    public GameObject downFxPrefab;
    public GameObject shootSmokePrefab;
    public GameObject cbtPrefab;
    public Transform arrowPos;

    /// <summary>
    /// Speed passed to MKnockBack once upperCount reaches 4; it is rolled in Start, and a negative
    /// speed pushes the enemy backward.
    /// </summary>
    public int knockNum = 0;

    public bool isUpper = false;
    public bool isAttackProgress = false;
    public bool isDie = false;
    public bool isAttack = false;
    public bool isDamage = false;
    /// <summary>
    /// Counts hits taken while launched; the enemy is pushed back each frame once it reaches 4. It
    /// resets in UpperEnd or when the player is more than 15 units away.
    /// </summary>
    public int upperCount = 0;
    public bool isChase = false;
    public bool isPtrol = false;
    public bool isCritical = false;
    public bool isSmokeFx = false;
    public bool isExp = false;
    public bool isdoubleAttack = false;
    public bool isFirstAttack;
    public bool isBossBattleStart;
    public float distance;
    public float attackDist;
    public float tempDistance;
    public float maxTime = 3f;
    public float traceDist = 10f;
    /// <summary>
    /// Object that Chase steers toward; it starts as the player and FindClosestTarget can switch it
    /// to the nearest object tagged Target.
    /// </summary>
    GameObject temp;
    Text levelText;
    /// <summary>
    /// Holds PatrolPos01 and its two children; Start detaches PatrolPos01, so all three points stop
    /// moving with the enemy.
    /// </summary>
    Transform[] patrolPos = new Transform[3];
    Transform playerPos;
    /// <summary>
    /// Index of the current patrol point, from 0 to 2.
    /// </summary>
    int randomNum = 0;
    int pointNum = 0;
    /// <summary>
    /// Shared countdown: SelectAction may attack only after it drops below zero, and Patrol picks a
    /// new point whenever it reaches zero or less.
    /// </summary>
    float coolTime;
    Animation _ani;
    CharacterController _cc;
    BattlePlayerBase pBase;
    ScenesManager sManager;
    ItemManager Imanager;
    Transform monsterPos;
    NavMeshAgent nvAgent;
    BattlePlayerInfo pInfo;
    PlayerData _pData;
    Image healthBar;
    GameObject canvasObject;


    void Awake() {

        _aSource = GetComponent<AudioSource>();
        healthBar = transform.Find("EnemyCanvas").Find("HealthBG").Find("Health").GetComponent<Image>();
        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        levelText = transform.Find("EnemyCanvas").Find("Link_LevelText").GetComponent<Text>();
        _cc = transform.GetComponent<CharacterController>();
        sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();
        Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();


        _ani = transform.GetComponent<Animation>();
        monsterPos = gameObject.GetComponent<Transform>();
        nvAgent = transform.GetComponent<NavMeshAgent>();

        ///-------動畫分層設定部分---------//
        _ani["Attack"].layer = 2;
        _ani["Hit"].layer = 3;
        _ani["Airhit"].layer = 4;

        _ani["Idle"].speed = 0.5f;
        _ani["Run"].speed = 0.5f;

        // PatrolPos02 and PatrolPos03 must be children of PatrolPos01, because they are looked up
        // under it.
        patrolPos[0] = transform.Find("PatrolPos01").transform;
        patrolPos[1] = transform.Find("PatrolPos01").transform.Find("PatrolPos02").transform;
        patrolPos[2] = transform.Find("PatrolPos01").transform.Find("PatrolPos03").transform;

        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();

        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void Start() {
        pointNum = Random.Range(0, 101);
        knockNum = Random.Range(-3, -5);
        // Unparenting keeps the patrol points fixed in the world instead of following the enemy as
        // it moves.
        patrolPos[0].parent = null;
        nvAgent.stoppingDistance = 0;
        coolTime = maxTime;
        randomNum = Random.Range(0, 3);
        // Health is calculated here, so LevelSelect and HealthSelect affect it only if they run
        // before Start.
        EnemyHpProcess();
        temp = GameObject.FindGameObjectWithTag("Player").gameObject;
    }

    void Update() {
        CommonEnemyProcess();

        // isDamage is a one-frame flag set by the damage methods; it is cleared here after the
        // matching hit animation starts.
        if (isDamage && !isDie) {
            nvAgent.Stop();
            isDamage = false;
            if (!isUpper) {
                _ani.Stop();
                _ani.Play("Hit", PlayMode.StopAll);
            }
            if (isUpper) {
                _ani.Stop();
                _ani.Play("Airhit", PlayMode.StopAll);
            }
        }
        if (health <= 0) {
            // The death sound plays only on the first frame with no health, because isDie is set
            // just below.
            if (!isDie) {
                _aSource.PlayOneShot(aClip[1]);
            }
            nvAgent.Stop();
            isChase = false;
            isAttack = false;
            isDamage = false;
            isUpper = false;
            isDie = true;
            _ani.Play("Airhit", PlayMode.StopAll);
            // Runs every frame while health is at or below zero, sliding the enemy backward at 3
            // units per second until UpperEnd destroys it.
            MKnockBack(-3f);
        }

        if (pBase._isDie) {
            traceDist = 0f;
            isChase = false;
            isPtrol = true;
            isAttack = false;
            isAttackProgress = false;
            // When the player is dead, traceDist of 0 rules out chasing, and the enemy returns to
            // its current patrol point.
            nvAgent.destination = patrolPos[randomNum].position;
        } else {
            if (!isPtrol && !isFirstAttack) {
                traceDist = 10f;
            }
            // isFirstAttack is set by bullet hits and widens the chase range to 80 until the
            // player gets more than 80 units away.
            if (isFirstAttack) {
                traceDist = 80f;
            }
            if (distance > 80f) {
                isFirstAttack = false;
            }
        }
    }



    void CommonEnemyProcess() {
        if (playerPos == null) {
            playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        }
        distance = Vector3.Distance(playerPos.position, monsterPos.position);
        // Distance to the current patrol point; Patrol uses it to switch from Run to Idle once
        // within 0.1 units.
        tempDistance = Vector3.Distance(patrolPos[randomNum].position, monsterPos.position);

        if (distance > traceDist) {
            isChase = false;
            isPtrol = true;
            if (isPtrol) {
                Patrol();
            }
        }
        if (distance < traceDist) {
            isChase = true;
            if (isChase && !isAttack && !isAttack) {
                Chase();
            }
        }
        if (distance > traceDist && isChase && !isPtrol) {
            nvAgent.stoppingDistance = 1.5f;
            nvAgent.destination = playerPos.position;
        }

        // Attacks need range, an expired cooldown and an enemy that is not launched.
        if (distance < attackDist && coolTime < 0f && !isUpper)
            SelectAction();

        // While Attack plays, the enemy stops and turns toward playerPos. Clearing
        // isAttackProgress here also ends the attack's protection from EnemyDamage.
        if (_ani.IsPlaying("Attack")) {
            isAttackProgress = true;
            RotateToDir(monsterPos, playerPos);
            nvAgent.Stop();
            isChase = false;
        } else {
            isAttackProgress = false;
        }

        if (_ani.IsPlaying("Hit")) {
            nvAgent.Stop();
            isChase = false;
        }
        if (isUpper || _ani.IsPlaying("Airhit")) {
            RotateToDir(monsterPos, playerPos);
            nvAgent.Stop();
            isChase = false;
            isAttack = false;
            isAttackProgress = false;
        }

        // It stops counting once it is no longer positive, so it stays slightly below zero until
        // SelectAction or Patrol resets it.
        if (coolTime >= 0) {
            coolTime -= Time.deltaTime;
        }

        if (upperCount >= 4) {
            MKnockBack(knockNum);
        }

        if (distance > 15f) {
            upperCount = 0;
        }

    }

    /// <summary>
    /// Moves along the enemy's local forward axis scaled by speed, with no vertical part. For
    /// example, speed -3 moves it 3 units per second backward.
    /// </summary>
    void MKnockBack(float speed) {
        Vector3 direction = Vector3.zero;
        direction = new Vector3(0.0f, 0.0f, 1f);
        direction = transform.TransformDirection(direction);
        direction *= speed;
        direction.y = 0;
        _cc.Move(direction * Time.deltaTime);
    }


    /// <summary>
    /// Patrol also sets the chase range: 100 during a boss battle, 10 otherwise, and 0 once the
    /// player is dead.
    /// </summary>
    void Patrol() {
        if (!pBase._isDie) {
            if (isBossBattleStart) {
                traceDist = 100f;
            }else if(!isBossBattleStart){
                traceDist = 10f;
            }
        }
        if (pBase._isDie) {
            traceDist = 0f;
        }
        nvAgent.Resume();
        // After each cooldown the enemy picks a random point among the three and restarts the
        // countdown at maxTime.
        if (coolTime <= 0) {
            coolTime = maxTime;
            randomNum = Random.Range(0, 3);
            nvAgent.stoppingDistance = 0;
        }
        if (coolTime > 0 && tempDistance >= 0.1f) {
            _ani["Run"].speed = 0.5f;
            _ani.Play("Run");
            nvAgent.destination = patrolPos[randomNum].position;
        } else {
            _ani.Play("Idle");
        }
    }

    void Chase() {
        nvAgent.Resume();
        isPtrol = false;
        isAttack = false;

        if (temp != null) {

            // Follows temp rather than playerPos, so after FindClosestTarget the enemy may run
            // toward a Target object.
            nvAgent.destination = temp.transform.position;
        }
        _ani["Run"].speed = 1f;
        _ani.Play("Run");
    }

    /// <summary>
    /// Compares squared distances, which gives the same nearest result as true distances. With no
    /// object tagged Target, temp stays unchanged.
    /// </summary>
    void FindClosestTarget() {
        if (GameObject.FindGameObjectWithTag("Target") != null)
        {
            GameObject[] gos;
            gos = GameObject.FindGameObjectsWithTag("Target");
            GameObject closest = null;
            float distance = Mathf.Infinity;
            Vector3 position = transform.position;
            foreach (GameObject go in gos)
            {
                Vector3 diff = go.transform.position - position;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    closest = go;
                    distance = curDistance;
                }
            }
            temp = closest;
        }
        else
        {
            return;
        }
    }

    void SelectAction() {
        FindClosestTarget();
        // The next attack waits between maxTime and maxTime+2 seconds; with maxTime 3, that is 3
        // to 5 seconds.
        coolTime = Random.Range(maxTime, maxTime + 2f);
        if (!isAttack) {
            isAttack = true;
        }
        if (isAttack) {
            _ani["Attack"].speed = 0.7f;
            _ani.Play("Attack");
            if (!isdoubleAttack) {
                // For double attacks the sound is played by ShootArrow and ShootArrow02 on each
                // shot instead.
                _aSource.PlayOneShot(aClip[0]);
            }
            isAttack = false;
        }
    }
    public void ResultGoldSelectRange(int range) {
        resultGoldSelect = range;
    }
    public void ResultItenSelectRange(int range) {
        resultItemSelect = range;
    }

    public void LevelSelect(int level) {
        mLevel = level;
    }
    public void AttackSelect(int attackPer) {
        attackPerDivi = attackPer;
    }

    public void HealthSelect(int healthPer) {
        healthPerMulti = healthPer;
    }

    public void ExpSelect(int expPer) {
        resultExp = expPer;
    }

    public void CriticalProcess() {
        isCritical = true;
    }

    public void BossBattleStartProcess() {
        isBossBattleStart = true;
    }

    public void TargetChange(string tarName) {
        GameObject closest = FindClosestEnemy(0, 100, tarName);
        if (playerPos != null && closest != null) {
            // With no object tagged tarName within 100 units the target stays as it was.
            playerPos = closest.transform;
        }else if(playerPos == null){
            playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        }
    }

    public void EnemyDamage(int damage) {
        // Damage is reduced by a random percentage below mLevel*0.5. At level 10, 200 damage
        // becomes 191 to 200.
        float criNum = Random.Range(0, mLevel * 0.5f);
        damage -= (int)(damage * criNum * 0.01f);
        // Hits that land while an attack animation is playing are ignored entirely.
        if (!isAttackProgress) {
            if (isUpper) {
                upperCount += 1;
            }
            isDamage = true;
            EnemyHudView(damage);
        }
    }
    /// <summary>
    /// A launching hit always counts toward upperCount and puts the enemy into the airborne state,
    /// where Airhit plays and attacks are blocked.
    /// </summary>
    public void EnemyUpperDamage(int damage) {
        float criNum = Random.Range(0, mLevel * 0.5f);
        damage -= (int)(damage * criNum * 0.01f);
        if (!isAttackProgress) {
            upperCount += 1;
            isDamage = true;
            isUpper = true;
            EnemyHudView(damage);
        }
    }

    /// <summary>
    /// Unlike the other damage methods, bullet hits land even during an attack and play no hit
    /// animation. They make the enemy chase out to 80 units.
    /// </summary>
    public void EnemyBulletDamage(int damage) {
        float criNum = Random.Range(0, mLevel * 0.5f);
        damage -= (int)(damage * criNum * 0.01f);
        if (isUpper) {
            upperCount += 1;
        }
        EnemyHudView(damage);
        isChase = true;
        isFirstAttack = true;
    }


    void EnemyHudView(int damage) {
        health = health - damage;
        // For example, 150 health out of 210 fills the bar to about 0.71.
        healthBar.fillAmount = (float)health / (float)maxHealth;
        if (isCritical == false) {
            GameObject obj1 = InitCBT(damage.ToString());
            obj1.GetComponentInChildren<Animator>().SetTrigger("Hit");
        } else if (isCritical) {
            GameObject obj2 = InitCBT("Criti" + damage.ToString());
            obj2.GetComponentInChildren<Animator>().SetTrigger("Crit");
        } else if (!isCritical) {
            GameObject obj3 = InitCBT(damage.ToString());
            obj3.GetComponentInChildren<Animator>().SetTrigger("Crit");
        }
        // The critical flag set by CriticalProcess affects only the next hit shown.
        isCritical = false;
    }
    GameObject InitCBT(string text) {
        GameObject obj = Object.Instantiate(cbtPrefab);
        RectTransform rt = obj.GetComponent<RectTransform>();
        // The prefab's local position, scale and rotation are copied after parenting, so the
        // number sits in the same place on every enemy's canvas. The number is removed after 0.8
        // seconds.
        obj.transform.SetParent(transform.Find("EnemyCanvas"));
        rt.transform.localPosition = cbtPrefab.transform.localPosition;
        rt.transform.localScale = cbtPrefab.transform.localScale;
        rt.transform.localRotation = cbtPrefab.transform.localRotation;
        obj.GetComponentInChildren<Text>().text = text;
        Destroy(obj.gameObject, 0.8f);
        return obj;
    }
    void RotateToDir(Transform self, Transform target) {
        Vector3 dir = target.position - self.position;
        Vector3 dir2 = new Vector3(dir.x, 0, dir.z);
        // Only the horizontal direction is used, so the enemy never tilts. If the target is
        // straight above or below, it does not turn at all.
        if (dir2 == Vector3.zero) {
            return;
        }
        // Turns at most 720 degrees per second toward the target.
        self.rotation = Quaternion.RotateTowards(self.rotation, Quaternion.LookRotation(dir2), 720 * Time.deltaTime);
    }


    ///直線
    public void ShootArrow() {
        if (isdoubleAttack) {
            _aSource.PlayOneShot(aClip[0]);
        }
        GameObject bullet = Instantiate(arrowPrefab, arrowPos.transform.position, arrowPos.transform.rotation) as GameObject;
        // The projectile receives its damage through a BaseDamageProcess message; it is not set
        // directly.
        bullet.SendMessage("BaseDamageProcess", TotalDamage());
        if (isSmokeFx) {
            Instantiate(shootSmokePrefab, arrowPos.transform.position, arrowPos.transform.rotation);
        }
        // Clearing isAttackProgress lets EnemyDamage land again right after the shot.
        isAttackProgress = false;
    }
    public void ShootArrowDummy02() {
        // Fires from ArrowPos02 with no sound and without clearing isAttackProgress.
        GameObject bullet = Instantiate(arrowPrefab, transform.Find("ArrowPos02").position, transform.Find("ArrowPos02").transform.rotation) as GameObject;
        bullet.SendMessage("BaseDamageProcess", TotalDamage());
    }
    public void ShootArrowDummy03() {
        // Same as ShootArrowDummy02 but fires from ArrowPos03.
        GameObject bullet = Instantiate(arrowPrefab, transform.Find("ArrowPos03").position, transform.Find("ArrowPos03").transform.rotation) as GameObject;
        bullet.SendMessage("BaseDamageProcess", TotalDamage());
    }


    public void ShootArrow02() {
        if (isdoubleAttack) {
            _aSource.PlayOneShot(aClip[0]);
        }
        GameObject bullet = Instantiate(arrowPrefab, transform.Find("ArrowPos02").transform.position, transform.Find("ArrowPos02").transform.rotation) as GameObject;
        bullet.SendMessage("BaseDamageProcess", TotalDamage());
        isAttackProgress = false;
    }

    int TotalDamage() {
        // Base damage is the player's max HP divided by attackPerDivi, which must be non-zero. Max
        // HP 1000 with attackPerDivi 20 gives 50 before the random bonus.
        int totalDamage = _pData.GetPlayerLevelData().maxHp / attackPerDivi;
        // The bonus is up to half the base, so base 50 gives a total of 50 to 75.
        int randomDamage = (int)Random.Range(0, totalDamage * 0.5f);
        return totalDamage + randomDamage;
    }

    public void DummyFx() {
        Instantiate(shootSmokePrefab, transform.Find("ArrowPos02").position, transform.Find("ArrowPos02").transform.rotation);
    }

    /// <summary>
    /// Ends the airborne state. The enemy is destroyed only through this method, so it stays until
    /// UpperEnd runs, even with no health left.
    /// </summary>
    public void UpperEnd() {
        upperCount = 0;
        isUpper = false;
        Instantiate(downFxPrefab, transform.position, Quaternion.identity);
        if (isDie) {
            EnemyDie();
        }
    }

    void EnemyDie() {
        MonsterDieResult();
        QuestCheck();
        Instantiate(dieFxPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void MonsterDieResult() {
        sManager.monsterCount++;
        // Gold and item drops come from the values set by ResultGoldSelectRange and
        // ResultItenSelectRange.
        Imanager.ItemCreateProcess(resultGoldSelect, resultItemSelect, transform);
        _pData.currentExp += resultExp;
        pInfo.PlayerInfoView();

    }

    void QuestCheck() {
        // questLevel is used as a one-based index, so it must be at least 1. The count goes up
        // only when this monster's ID matches the current quest's target.
        if (DataManager.Instance.questLevelData.Questlist[_pData.questLevel - 1].questMonsterId == monsterID) {
            _pData.questCount++;
        }
    }

    void EnemyHpProcess() {
        levelText.text = "Lv" + mLevel + "  " + DataManager.QuestMonsterMultiLanguage(monsterNameNumber);
        // Max health scales with the player's attack stat. Attack 30, healthPerMulti 5 and level 2
        // give 30*5 + 30*2 = 210.
        maxHealth = _pData.attack * healthPerMulti + (_pData.attack * mLevel);
        health = maxHealth;
    }
    public GameObject FindClosestEnemy(float min, float max, string targetName) {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(targetName);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        // The limits are squared so they can be compared with sqrMagnitude; with 0 and 100,
        // objects between 0 and 100 units qualify. The result is null if none do.
        min = min * min;
        max = max * max;
        foreach (GameObject go in gos) {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance && curDistance >= min && curDistance <= max) {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }
}
