/*
 * Runs one monster's behaviour, driven by Update each frame. Awake caches components, child
 * objects and scene managers by tag and name. Start fixes the waypoints and random timings and
 * computes health from player data. Each frame, CommonEnemyProcess uses the distance to the target
 * to choose patrol, chase or an attack or escape roll, and Update then applies animation locks,
 * cooldowns, airborne and knockback moves, escape and death. The damage entry points lower health
 * and spawn floating text, and UpperEnd finishes a death by handing out rewards and destroying the
 * object.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


public class EnemyAIProcess : MonoBehaviour
{
    // 공용 오브젝트
    public int monsterNameNumber = 0;
    /// <summary>
    /// Index 0 is the attack sound and index 1 is the death sound.
    /// </summary>
    public AudioClip[] aClip;
    AudioSource _aSource = null;
    Transform playerPos;
    public string monsteName = null;
    public string monsterID = null;
    public int attackPerDivi = 10;
    public int healthPerMulti = 10;
    public int resultGoldSelect = 0;
    public int resultItemSelect = 0;
    public GameObject dieFxPrefab;
    public GameObject downFxPrefab;
    public GameObject cbtPrefab;
    public GameObject hitFx;

    /// <summary>
    /// Each frame, CommonEnemyProcess checks the target distance against traceDist, and Update and
    /// Patrol rewrite traceDist.
    /// </summary>
    GameObject temp;

    public float traceDist = 0f;
    public float attackDist = 0f;
    /// <summary>
    /// Hits taken while airborne; four or more push the monster back, and the count is cleared once
    /// the target is over 10 units away.
    /// </summary>
    public int upperCount = 0;
    public int knockNum = 0;
    public bool isEscape = false;
    public bool isUpper = false;
    public bool isAttackProgress = false;
    public bool isDefence = false;
    public bool isCritical = false;
    public bool isDie = false;

    public bool isAttack = false;
    bool isDamage = false;
    public bool isRush = false;
    public bool isChase = false;
    public bool isPtrol = false;
    public bool isExp = false;
    public bool isdoubleAttack = false;
    public bool isFirstAttack = false;
    public bool isBossBattleStart = false;
    public bool isBet = false;
    public bool isNoneItem = false;

    #region int
    public int mLevel = 1;
    public int health = 100;
    public int maxHealth = 100;
    public int resultExp = 10;
    #endregion

    #region float
    public float maxTime = 3f;
    /// <summary>
    /// Distance to the current target, refreshed at the start of each frame by CommonEnemyProcess
    /// and read again later in Update.
    /// </summary>
    float distance = 0f;

    #endregion

    #region etc

    Transform[] patrolPos = new Transform[3];
    Transform[] escapePos = new Transform[4];
    /// <summary>
    /// When this is 0 and the Attack clip is playing, the attack cannot be interrupted;
    /// SelectAction sets it to 0 or 1 at random, and a landed hit sets it back to 1.
    /// </summary>
    int AttackOX = 0;
    int escapeNum = 0;
    int randomNum = 0;
    float escapemaxTime = 0f;
    Text levelText;
    #endregion

    //----------------------------------------------------------------------
    // 참조할 Object
    //----------------------------------------------------------------------

    #region Transform

    Transform attackPos;
    /// <summary>
    /// Shared countdown: Patrol uses it to change waypoints, and it must fall below zero before
    /// SelectAction may roll an action.
    /// </summary>
    float coolTime = 0f;

    #endregion


    #region Scripts
    Animation _ani;
    CharacterController _cc;
    #endregion

    #region etc / Script

    BattlePlayerBase pBase;
    ScenesManager sManager;
    ItemManager Imanager;

    Transform monsterPos;
    UnityEngine.AI.NavMeshAgent nvAgent;
    PlayerData _pData;
    BattlePlayerInfo pInfo;
    #endregion


    float escapeTime = 0f;
    Image healthBar = null;
    GameObject canvasObject;
    Transform bulletTarget;
    float tempDistance = 0f;
    /// <summary>
    /// Squared distance is not used here; this is the plain distance to the waypoint at
    /// patrolPos[randomNum], and Patrol treats under 0.1 as arrival.
    /// </summary>
    int pointNum = 0;
    // 클래스 시작될 때 
    private void Awake()
    {
        _aSource = GetComponent<AudioSource>();
        bulletTarget = GameObject.Find("BulletTarget").transform;
        // The hit check in PlayerSightProcessAttack measures from this child, not from the
        // monster's centre.
        attackPos = transform.Find("AttackPos").transform;
        healthBar = transform.Find("EnemyCanvas").Find("HealthBG").Find("Health").GetComponent<Image>();
        levelText = transform.Find("EnemyCanvas").Find("Link_LevelText").GetComponent<Text>();

        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        _cc = GetComponent<CharacterController>();
        sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();
        Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();
        _ani = GetComponent<Animation>();
        monsterPos = gameObject.GetComponent<Transform>();
        nvAgent = GetComponent<NavMeshAgent>();

        // Legacy Animation gives higher layers priority, so Airhit overrides Hit, and Hit
        // overrides Attack.
        _ani["Attack"].layer = 2;
        _ani["Hit"].layer = 3;
        _ani["Airhit"].layer = 4;

        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();

    }

    void Start()
    {
        patrolPos[0] = transform.Find("PatrolPos01").transform;
        // PatrolPos02 and PatrolPos03 are children of PatrolPos01, so detaching PatrolPos01 in
        // Start keeps all three waypoints fixed in the world instead of moving with the monster.
        patrolPos[1] = transform.Find("PatrolPos01").transform.Find("PatrolPos02").transform;
        patrolPos[2] = transform.Find("PatrolPos01").transform.Find("PatrolPos03").transform;

        escapePos[0] = GameObject.Find("EscapePos01").transform;
        escapePos[1] = GameObject.Find("EscapePos02").transform;
        escapePos[2] = GameObject.Find("EscapePos03").transform;
        escapePos[3] = GameObject.Find("EscapePos04").transform;
        pointNum = UnityEngine.Random.Range(0, 101);

        knockNum = UnityEngine.Random.Range(-18, -23);
        _ani["Idle"].speed = 0.5f;
        // Without this, the waypoints would follow the monster and it could never reach them.
        patrolPos[0].parent = null;
        nvAgent.stoppingDistance = 0f;

        coolTime = maxTime;
        // The escape length is drawn first, so the first escape also lasts 1 to 3 seconds.
        escapemaxTime = UnityEngine.Random.Range(1f, 3f);
        escapeTime = escapemaxTime;
        // Picked once per monster, so every escape heads toward the same escape point.
        escapeNum = UnityEngine.Random.Range(0, 4);
        randomNum = UnityEngine.Random.Range(0, 3);
        // This must run after Awake has cached _pData and levelText.
        EnemyHpProcess();
        // Starts at 1, so the first attack can be interrupted until SelectAction rolls again.
        AttackOX = 1;
    }

    public void ResultGoldSelectRange(int range)
    {
        resultGoldSelect = range;
    }

    public void ResultItenSelectRange(int range)
    {
        resultItemSelect = range;
    }

    public void LevelSelect(int level)
    {
        mLevel = level;
    }

    public void AttackSelect(int attackPer)
    {
        attackPerDivi = attackPer;
    }
    /// <summary>
    /// healthPerMulti and mLevel only set maxHealth inside EnemyHpProcess, which runs in Start, so
    /// calls made after Start leave health unchanged; mLevel still affects damage reduction live.
    /// </summary>
    public void HealthSelect(int healthPer)
    {
        healthPerMulti = healthPer;
    }


    public void ExpSelect(int expPer)
    {
        resultExp = expPer;
    }

    /// <summary>
    /// Used up by the next EnemyHudView call, which shows critical text and clears the flag.
    /// </summary>
    public void CriticalProcess()
    {
        isCritical = true;
    }


    public void BossBattleStartProcess()
    {
        isBossBattleStart = true;
    }

    /// <summary>
    /// Only when a target is already set does this search within 100 units for the nearest object
    /// tagged tarName. If none is found, the target stays as it was.
    /// </summary>
    public void TargetChange(string tarName)
    {
        GameObject closest = FindClosestEnemy(0, 100, tarName);
        if (playerPos != null && closest != null)
            playerPos = closest.transform;
        else if (playerPos == null)
            playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    public void PlayerSightProcessAttack()
    {
        // A double attack plays the swing sound here on each hit call, while a normal attack plays
        // it once in SelectAction.
        if (isdoubleAttack)
        {
            _aSource.PlayOneShot(aClip[0]);
        }

        GameObject[] PlayerList = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject sPlayer in PlayerList)
        {
            float dist = Vector3.Distance(attackPos.position, sPlayer.transform.position);

            // 1.5 matches the stoppingDistance set in Chase, so a chasing monster stops within
            // hitting range.
            if (dist < 1.5f)
            {
                sPlayer.SendMessage("PlayerDamage", TotalDamage());
                Instantiate(hitFx, bulletTarget.position, bulletTarget.rotation);
                // A landed hit makes the rest of the swing interruptible again.
                AttackOX = 1;
            }
        }

        GameObject[] GolemList = GameObject.FindGameObjectsWithTag("Golem");

        foreach (GameObject sGolem in GolemList)
        {
            float dist = Vector3.Distance(attackPos.position, sGolem.transform.position);
            if (dist < 1.5f)
            {
                sGolem.SendMessage("PlayerDamage", TotalDamage());
                AttackOX = 1;
            }
        }
    }

    private int TotalDamage()
    {
        // Example: maxHp 1000 with attackPerDivi 10 gives MLack 100; the float range 0 to 50 is
        // truncated, so the total is 100 to 150; an attackPerDivi of 0 throws
        // DivideByZeroException.
        int MLack = _pData.GetPlayerLevelData().maxHp / attackPerDivi;

        int RLack = (int)UnityEngine.Random.Range(0, MLack * 0.5f);

        return MLack + RLack;
    }

    public void EnemyDamage(int damage)
    {

        // Higher levels soak more damage: at mLevel 10, rndVariation falls in 0 to 5, so a 200 hit
        // with variation 5 loses 200*5*0.01 = 10 and lands as 190.
        float rndVariation = UnityEngine.Random.Range(0f, mLevel * 0.5f);
        damage -= (int)((damage * rndVariation) * 0.01f);
        // While an uninterruptible attack is in progress, the hit is dropped entirely, with no
        // health loss and no text.
        if (!isAttackProgress)
        {
            if (isUpper)
            {
                upperCount += 1;
            }

            // Update reads isDamage next frame to stop the agent and, if airborne, restart Airhit.
            isDamage = true;
            isRush = false;


            EnemyHudView(damage);
        }
    }

    public void EnemyUpperDamage(int damage)
    {
        float rndVariation = UnityEngine.Random.Range(0f, mLevel * 0.5f);
        damage -= (int)((damage * rndVariation) * 0.01f);
        if (!isAttackProgress)
        {
            upperCount += 1;

            isDamage = true;
            // It sets isUpper, so the next Update stops movement and plays Airhit, and later hits
            // count toward the four-hit push.
            isUpper = true;
            isRush = false;
            EnemyHudView(damage);
        }
    }

    /// <summary>
    /// Bullet hits skip the isAttackProgress guard and always apply. They clear the patrol, rush
    /// and chase states and set isFirstAttack, so a monster shot from afar chases within 80 units.
    /// </summary>
    public void EnemyBulletDamage(int damage)
    {
        float rndVariation = UnityEngine.Random.Range(0f, mLevel * 0.5f);

        damage -= (int)((damage * rndVariation) * 0.01f);

        // Bullets extend an air combo like melee hits do, but they never start one themselves.
        if (isUpper)
        {
            upperCount = upperCount + 1;
        }

        isPtrol = false;
        isRush = false;
        isChase = false;
        isFirstAttack = true;
        EnemyHudView(damage);
    }

    private void EnemyHudView(int damage)
    {
        // Health can go below zero, and Update treats any value of zero or less as death;
        // fillAmount is clamped by Image, so the bar stops at empty.
        health -= damage;
        healthBar.fillAmount = (float)health / (float)maxHealth;

        if (!isCritical)
        {
            // Normal and critical text play different Animator triggers on the same prefab.
            InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
        }
        else if (isCritical)
        {
            InitCBT("Criti" + damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Crit");
        }
        isCritical = false;
    }
    private GameObject InitCBT(string text)
    {
        GameObject go = Instantiate(cbtPrefab) as GameObject;
        RectTransform rt = go.GetComponent<RectTransform>();
        // SetParent keeps the world position by default, so the prefab's local position, scale and
        // rotation are copied back to place the text relative to EnemyCanvas.
        go.transform.SetParent(transform.Find("EnemyCanvas"));
        rt.transform.localPosition = cbtPrefab.transform.localPosition;
        rt.transform.localScale = cbtPrefab.transform.localScale;
        rt.transform.localRotation = cbtPrefab.transform.localRotation;

        go.GetComponentInChildren<Text>().text = text;

        // The text destroys itself after 0.8 seconds, so it needs no further cleanup.
        Destroy(go.gameObject, 0.8f);
        return go;
    }

    void RotateToDir(Transform self, Transform target)
    {
        // 타겟 방향이 구한다
        Vector3 direction = target.position - self.position;
        // The height difference is dropped so the monster only turns around its vertical axis.
        Vector3 dir = new Vector3(direction.x, 0, direction.z);      // XZ 평면에서의 방향

        // LookRotation is not called with a zero vector when the target is straight above, below
        // or at the same point.
        if (dir == Vector3.zero)
        {
            return;
        }
        self.rotation = Quaternion.RotateTowards(self.rotation, // 현재 회전값   
                    Quaternion.LookRotation(dir), // dir이 바라보도록 하는 회전값                    
                    180 * Time.deltaTime // 초당 회전 최대치
                    );
    }

    void Update()
    {
        CommonEnemyProcess();
        if (_ani.IsPlaying("Attack"))
        {
            // Stop halts the agent only for this frame; Patrol and Chase call Resume on their next
            // run.
            nvAgent.Stop();
            isChase = false;
        }
        if (_ani.IsPlaying("Attack") && AttackOX == 0)
        {
            isAttackProgress = true;
        }
        else
        {
            isAttackProgress = false;
        }
        if (_ani.IsPlaying("Hit"))
        {
            nvAgent.Stop();
            isChase = false;
        }
        // An airborne monster cancels every move and attack state, including any uninterruptible
        // attack.
        if (isUpper || _ani.IsPlaying("Airhit"))
        {
            nvAgent.Stop();
            isChase = false;
            isEscape = false;
            isAttack = false;
            isAttackProgress = false;
        }

        // The timer stops just below zero, which is the value SelectAction waits for.
        if (coolTime >= 0f)
        {
            coolTime -= Time.deltaTime;
        }

        if (isDamage && !isDie)
        {
            nvAgent.Stop();
            isDamage = false;

            if (isUpper)
            {
                _ani.Stop();
                _ani.Play("Airhit", PlayMode.StopAll);
            }
        }

        // Each frame it pushes the monster backward at 5 units per second while the hit count
        // stays at 4 or more; isBet turns this push off.
        if (upperCount >= 4 && isUpper && !isBet)
        {
            MKnockBack(-5);
        }

        if (distance > 10f)
        {
            upperCount = 0;
        }
        // While escaping, the monster runs forward at 3 units per second and turns toward its
        // escape point; the timer resets to the same length from Start, so each escape lasts the
        // same time.
        if (isEscape && escapeTime >= 0)
        {
            escapeTime -= Time.deltaTime;
            isChase = false;
            nvAgent.Stop();
            MKnockBack(3f);
            RotateToDir(monsterPos, escapePos[escapeNum]);
            _ani.Play("Run", PlayMode.StopAll);
            if (escapeTime <= 0f)
            {
                isEscape = false;
                escapeTime = escapemaxTime;
            }
        }
        if (health <= 0)
        {
            // isDie is set below, so the death sound plays only on the first frame at zero health.
            if (!isDie)
            {
                _aSource.PlayOneShot(aClip[1]);
            }
            isRush = false;
            isChase = false;
            isAttack = false;
            isDamage = false;
            isUpper = false;
            isEscape = false;
            isDie = true;
            _ani.Play("Airhit", PlayMode.StopAll);
        }

        // A dying monster slides backward for as long as Airhit plays; only UpperEnd calls
        // EnemyDie.
        if (isDie && _ani.IsPlaying("Airhit"))
        {
            nvAgent.Stop();
            MKnockBack(-5);
        }

        // When the player is dead, the monster patrols and never chases, because traceDist is 0.
        if (pBase._isDie)
        {
            isAttack = false;
            isChase = false;
            isPtrol = true;
            isFirstAttack = false;
            Patrol();
            traceDist = 0f;
        }
        else
        {
            // This makes a gap between the two ranges: Patrol sets traceDist to 6, so a chase
            // starts within 6 units, and the chase clears isPtrol so traceDist becomes 10 and only
            // ends past 10 units.
            if (!isPtrol && !isFirstAttack)
            {
                traceDist = 10f;
            }
            if (isFirstAttack)
            {
                traceDist = 80f;
            }
            // A monster first shot from afar gives up once the target is beyond 80 units.
            if (distance > 80f)
            {
                isFirstAttack = false;
            }
        }

    }

    void CommonEnemyProcess()
    {
        if (playerPos == null)
        {
            playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        }

        distance = Vector3.Distance(playerPos.position, monsterPos.position);
        tempDistance = Vector3.Distance(patrolPos[randomNum].position, monsterPos.position);

        // When distance equals traceDist exactly, neither branch runs and the monster keeps its
        // last movement order.
        if (distance > traceDist)
        {
            isChase = false;
            isPtrol = true;
            if (isPtrol)
            {
                Patrol();
            }
        }

        if (distance < traceDist)
        {
            isChase = true;
            if (isChase && !isEscape && !isAttack)
            {
                Chase();
            }
        }

        // An airborne monster cannot act; all other monsters roll an action each time the shared
        // cooldown runs out inside attack range.
        if (distance < attackDist && coolTime < 0f && !isUpper)
        {
            SelectAction();

        }

        // A rush moves the monster forward at 10 units per second for as long as RushOn holds and
        // the target is within 20 units.
        if (isRush && distance < 20f)
        {
            isChase = false;
            MKnockBack(10f);
        }

        if (isChase && !_ani.IsPlaying("Attack") && !_ani.IsPlaying("Idle"))
        {
            RotateToDir(transform, playerPos);
        }

    }

    /// <summary>
    /// speed is in units per second along the monster's facing; a negative value moves it backward,
    /// and y is zeroed so it never lifts or sinks.
    /// </summary>
    void MKnockBack(float speed)
    {

        Vector3 hitPoint = Vector3.zero;
        hitPoint = new Vector3(0, 0, 1);
        hitPoint = transform.TransformDirection(hitPoint);
        hitPoint *= speed;
        hitPoint.y = 0;
        _cc.Move(hitPoint * Time.deltaTime);

    }

    void Patrol()
    {
        if (!pBase._isDie)
        {
            if (isBossBattleStart)
            {
                traceDist = 100f;
            }
            else if (!isBossBattleStart)
            {
                traceDist = 6f;
            }
        }
        if (pBase._isDie)
        {
            traceDist = 0f;
        }


        nvAgent.Resume();
        nvAgent.stoppingDistance = 0f;
        // When the shared cooldown runs out, it restarts at maxTime and a new waypoint is picked
        // from the three.
        if (coolTime <= 0f)
        {
            coolTime = maxTime;
            randomNum = UnityEngine.Random.Range(0, 3);
        }
        // On arrival within 0.1 units, the monster idles until the next waypoint is picked.
        if (coolTime > 0f && tempDistance >= 0.1f)//이 if문의 0.1f 조건을 보고 멈추기를 조절해야한다 0.1f으로 한농안 순찰 완료
        {
            _ani.Play("Run");
            nvAgent.destination = patrolPos[randomNum].position;
        }
        else
        {
            _ani.Play("Idle");
        }
    }

    void Chase()
    {
        isPtrol = false;
        // This keeps the agent 1.5 units short of the target, inside the reach of
        // PlayerSightProcessAttack.
        nvAgent.stoppingDistance = 1.5f;
        nvAgent.destination = playerPos.position;
        _ani.Play("Run");
        nvAgent.Resume();
    }

    void SelectAction()
    {
        int randomAction;
        // Every roll, even when it chooses nothing, restarts the cooldown at 1.8 to 2.6 seconds.
        float randomCoolTime = UnityEngine.Random.Range(1.8f, 2.6f);
        coolTime = randomCoolTime;

        if (!isAttack && !isEscape)
        {
            // The roll is 0 to 99, so about 30 percent of rolls escape and 70 percent attack; an
            // escape already running blocks a new roll.
            randomAction = UnityEngine.Random.Range(0, 100);

            if (randomAction < 30)//적당한 숫자 입력해서 도망 갈거말 것인지 상기 결정
            {
                isEscape = true;
            }
            if (randomAction >= 30)//적당한 숫자 입력해서 도망 갈거말 것인지 상기 결정
            {
                isAttack = true;
            }
        }


        if (isAttack)
        {
            AttackOX = UnityEngine.Random.Range(0, 2);
            _ani["Attack"].speed = 1f;
            _ani.Play("Attack", PlayMode.StopAll);
            if (!isdoubleAttack)
            {
                _aSource.PlayOneShot(aClip[0]);
            }
            // isAttack only marks this frame's choice; the playing Attack clip tracks the attack
            // from here on.
            isAttack = false;
        }
    }


    public void UpperEnd()
    {
        upperCount = 0;
        isUpper = false;
        Instantiate(downFxPrefab, transform.position, Quaternion.identity);
        // A monster that dies in the air finishes dying only when its landing calls this method.
        if (isDie)
        {
            EnemyDie();
        }
    }


    public void RushOn()
    {
        isRush = true;
    }

    public void RushOff()
    {
        isRush = false;
    }

    private void EnemyDie()
    {
        // Rewards and quest progress are recorded before the object is destroyed, because they
        // read this monster's fields.
        MonsterDieResult();
        QuestCheck();

        Instantiate(dieFxPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void MonsterDieResult()
    {
        sManager.monsterCount += 1;

        if (!isNoneItem)
        {
            Imanager.ItemCreateProcess(resultGoldSelect, resultItemSelect, transform);
        }
        _pData.currentExp += resultExp;

        // Exp goes to the element pool for each equipped skill slot; if both slots hold the same
        // number, that pool gains twice, and numbers outside 1 to 6 add nothing.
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

    void QuestCheck()
    {
        // The current quest is found at questLevel - 1, so questLevel must be at least 1; the
        // count rises only when that quest's monster id equals monsterID.
        if (DataManager.Instance.questLevelData.Questlist[_pData.questLevel - 1].questMonsterId == monsterID)
        {
            ++_pData.questCount;
        }
        else return;
    }

    void EnemyHpProcess()
    {
        levelText.text = "Lv" + mLevel.ToString() + "  " + DataManager.QuestMonsterMultiLanguage(monsterNameNumber);
        // Example: attack 50, healthPerMulti 10 and mLevel 3 give 50*10 + 50*3 = 650 for both
        // maxHealth and health.
        maxHealth = _pData.attack * healthPerMulti + (_pData.attack * mLevel);
        health = maxHealth;
    }

    public GameObject FindClosestEnemy(float min, float max, string targetName)
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(targetName);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        // Squaring the limits lets them be compared with sqrMagnitude without a square root; for
        // example, max 100 becomes 10000.
        min *= min;
        max *= max;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position; // 대상의 위치 - 본체의 위치
            float curDistance = diff.sqrMagnitude; // 대상과 본체의 거리
            if (curDistance < distance && curDistance >= min && curDistance <= max) // 현재 거리가 기준값보다 적은지 확인
            {
                closest = go;
                distance = curDistance;
            }
        }
        // Returns null when no tagged object lies between min and max.
        return closest;
    }
}
