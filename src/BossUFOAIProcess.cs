/*
 * Runs a boss enemy's behaviour and combat. Each frame, Update measures the distance to the
 * current target and to the chosen patrol point, then picks patrolling, chasing, a wait-then-turn
 * phase, or, once coolTime drops below zero within attackDist, SelectAction, which starts either a
 * timed escape run or one of three attack clips. The public attack, effect, rush, back-step and
 * sound methods have no callers in this class and are entered from outside it. Incoming damage
 * passes through the Enemy*Damage methods into EnemyHudView. When health reaches zero or less,
 * Update switches to the die state, and EnemyDie grants rewards and quest progress before
 * destroying the object.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class BossUFOAIProcess : MonoBehaviour {

    AudioSource _aSource;
    public string monsteName;
    public string monsterID;
    /// <summary>
    /// Divisor applied to the player's maxHp in TotalDamage; a value of zero makes every damage
    /// roll throw DivideByZeroException.
    /// </summary>
    public int attackPerDivi;
    /// <summary>
    /// Multiplier in EnemyHpProcess: maxHealth = attack * healthPerMulti + attack * mLevel.
    /// </summary>
    public int healthPerMulti;
    public int resultGoldSelect;
    public int resultItemSelect;
    public Transform finalBossPos;
    public int monsterNameNumber;

    /// <summary>
    /// Indices used here are 0 (melee hit), 1 (death), 2 (scream and dummy) and 3 (long attack), so
    /// the array needs at least four clips.
    /// </summary>
    public AudioClip[] aClip;

    /// <summary>
    /// Stopping distance used only while chasing; patrol sets the agent's stopping distance back to
    /// 0.
    /// </summary>
    public float stopDistance = 2;
    public int mLevel = 1;
    /// <summary>
    /// Both health values are overwritten in Start by EnemyHpProcess, so these defaults only matter
    /// before Start.
    /// </summary>
    public int health = 100;
    public int maxHealth = 100;
    public int resultExp = 10;

    public GameObject cbtPrefab;
    public GameObject dieFxPrefab;
    public GameObject hitDelFxPrefab;
    public GameObject dashFx;
    public GameObject groundfx;
    public GameObject groundDamageFxPrefab;
    public GameObject longDamageFxPrefab;
    public GameObject posionFxPrefab;
    public GameObject misileFxPrefab;

    public GameObject resultGemBox;

    public GameObject[] dummyFx;

    /// <summary>
    /// Names of clips in the legacy Animation component; Awake assigns their layers and
    /// SelectAction plays one at random.
    /// </summary>
    public string attack01;
    public string attack02;
    public string attack03;

    /// <summary>
    /// Cooldown length that coolTime is reset to. coolTime is shared by attack selection in
    /// SelectAction and patrol-point changes in Patrol.
    /// </summary>
    public float maxTime = 3.0f;
    /// <summary>
    /// Delay before WaitOff ends the wait phase; SelectAction replaces it with a value that depends
    /// on the chosen attack.
    /// </summary>
    public float waitTime = 1.0f;
    private float coolTime;
    /// <summary>
    /// Reassigned at runtime to 0, 6, 20, 80 or 100 by Update and Patrol, so the inspector value
    /// only holds until the first frame.
    /// </summary>
    public float chaseDist = 35.0f;
    public float attackDist;

    Animation _camAni;
    BattlePlayerBase pBase;
    Transform bulletTarget;
    NavMeshAgent nvAgent;
    PlayerData _pData;
    ScenesManager sManager;
    ItemManager Imanager;
    BattlePlayerInfo pInfo;
    Animation _ani;
    Transform playerPos;
    Transform monsterPos;
    CharacterController _cc;
    Transform attackPos;
    /// <summary>
    /// Three patrol points found under the child PatrolPos01; Start detaches PatrolPos01 so the
    /// points stop moving with the boss, while 02 and 03 stay children of 01.
    /// </summary>
    private Transform[] patrolPos = new Transform[3];
    private Transform[] escapePos = new Transform[4];
    /// <summary>
    /// Index 0 to 2 into patrolPos for the current patrol destination.
    /// </summary>
    int randomNum;
    /// <summary>
    /// Distance to the current patrol point, measured in Update before Patrol reads it.
    /// </summary>
    float tempDistance;
    public float distance;
    /// <summary>
    /// Escape destination index 0 to 3, drawn only in Start.
    /// </summary>
    int escapeNum;
    float escapemaxTime;
    float escapeTime;
    Text levelText;
    Image healthBar;

    public Transform[] longAttackPos;
    public Transform[] posionAttackPos;
    public Transform[] misilePos;

    public bool isBossBattleStart;
    public bool isAttack;
    public bool isEscape;
    public bool isChase;
    public bool isPtrol;
    public bool isDie;
    public bool isWait;
    public bool isTurn;
    public bool isCritical;
    public bool isRush;
    public bool istemp;
    /// <summary>
    /// While set, Update moves the boss backward each frame at 13 units per second.
    /// </summary>
    bool isBack;
    public bool isDummyFx;
    public bool isExp;
    public bool isScream;
    public bool isFirstAttack;
    public bool isSendDamage;
    /// <summary>
    /// Selects the final-boss reward path in MonsterDieResult.
    /// </summary>
    public bool isFinalBoss;

    public float dieSpeed = 0.3f;
    public float runSpeed = 0.5f;

    /// <summary>
    /// Copied into the FinalBossResultProcess of the gem box spawned when a final boss dies.
    /// </summary>
    public int finalBossGemRange = 3;

    void Awake()
    {
        // All lookups below depend on scene objects with these exact names and tags; if any one is
        // missing, Awake throws.
        _aSource = GetComponent<AudioSource>();
        bulletTarget = GameObject.Find("BulletTarget").transform;
        _camAni = GameObject.Find("BossCamRotate").transform.GetComponent<Animation>();
        pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        nvAgent = transform.GetComponent<NavMeshAgent>();
        _ani = transform.GetComponent<Animation>();
        monsterPos = this.gameObject.GetComponent<Transform>();
        _cc = transform.GetComponent<CharacterController>();
        sManager = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<ScenesManager>();
        Imanager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();
        healthBar = transform.Find("EnemyCanvas").Find("HealthBG").Find("Health").GetComponent<Image>();
        levelText = transform.Find("EnemyCanvas").Find("Link_LevelText").GetComponent<Text>();
        attackPos = transform.Find("AttackPos").transform;
        // In legacy Animation, higher layers take precedence, so attack03 and Die on layer 3
        // override the layer 2 attacks and the base clips.
        _ani[attack01].layer = 2;
        _ani[attack02].layer = 2;
        _ani[attack03].layer = 3;
        _ani["Die"].layer = 3;
        _ani["Idle"].speed = 0.5f;
        _ani["Run"].speed = runSpeed;
        _ani["Die"].speed = dieSpeed;
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }



    void Start()
    {
        escapePos[0] = GameObject.Find("EscapePos01").transform;
        escapePos[1] = GameObject.Find("EscapePos02").transform;
        escapePos[2] = GameObject.Find("EscapePos03").transform;
        escapePos[3] = GameObject.Find("EscapePos04").transform;
        patrolPos[0] = transform.Find("PatrolPos01").transform;
        patrolPos[1] = transform.Find("PatrolPos01").transform.Find("PatrolPos02").transform;
        patrolPos[2] = transform.Find("PatrolPos01").transform.Find("PatrolPos03").transform;
        // Unparenting the root patrol point keeps the three points fixed in the world instead of
        // following the boss.
        patrolPos[0].parent = null;
        coolTime = maxTime;
        // A zero stopping distance lets the agent reach a patrol point exactly; Chase raises it to
        // stopDistance.
        nvAgent.stoppingDistance = 0;
        randomNum = Random.Range(0, 3);
        // The escape length is drawn first, so the first escape also lasts 1 to 3 seconds.
        escapemaxTime = Random.Range(1.0f, 3.0f);
        escapeTime = escapemaxTime;
        escapeNum = Random.Range(0, 4);
        randomNum = Random.Range(0, 3);
        // Reads mLevel and healthPerMulti, so LevelSelect and HealthSelect affect maxHealth only
        // if they are called before Start.
        EnemyHpProcess();
    }



    void Update()
    {
        // Pins the boss to height 0 every frame, whatever CharacterController.Move did.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        // Only target tracking and state selection stop on death; the escape, cooldown, death and
        // player-death handling below still run.
        if (!isDie)
        {
            // A destroyed target compares equal to null in Unity, so the boss falls back to the
            // object tagged Player.
            if (playerPos == null)
            {
                playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
            }
            distance = Vector3.Distance(playerPos.position, transform.position);
            tempDistance = Vector3.Distance(patrolPos[randomNum].position, transform.position);

            // While waiting, Idle plays and WaitOff is queued again every frame; setting isChase
            // keeps Chase from starting during the wait.
            if (isWait && !isTurn)
            {
                isChase = true;
                _ani.Play("Idle", PlayMode.StopAll);
                Invoke("WaitOff", waitTime);

            }

            // The turn phase ends when the target is out of attack range and no chase flag is set;
            // inside the range, the boss turns for a short time until TurnOff fires.
            if (isTurn && !isWait)
            {
                if (distance > attackDist && !isChase)
                {
                    isTurn = false;
                }
                if (distance < attackDist)
                {
                    TurnAction();
                    Invoke("TurnOff", 0.1f);
                }
            }

            // Beyond chaseDist the boss patrols. Patrol may change chaseDist for the next frame.
            if (distance > chaseDist && !isWait && !isTurn)
            {
                isPtrol = true;
                isChase = false;
                if (isPtrol)
                {
                    Patrol();
                }
            }

            // Chase starts only when no other phase is active and the target lies between
            // attackDist and chaseDist.
            if (distance < chaseDist && distance > attackDist && !isWait && !isTurn && !isChase && !isEscape && !isAttack)
            {
                Chase();
            }

            // With maxTime 3, this fires at most about once every 3 seconds while the target stays
            // in attack range.
            if (distance < attackDist && !isWait && !isTurn && coolTime < 0)
            {

                SelectAction();
            }

            // While any attack clip plays, the agent is held and isChase blocks Chase from
            // resuming movement.
            if (_ani.IsPlaying(attack01) || _ani.IsPlaying(attack02) || _ani.IsPlaying(attack03))
            {
                isChase = true;
                nvAgent.Stop();
            }
            // A negative speed moves the boss along its backward direction.
            if (isBack)
            {
                MKnockBack(-13.0f);
            }
        }

        // The escape runs forward at 5 units per second while turning toward escapePos[escapeNum].
        // The timer is refilled with the same escapemaxTime, so with a draw of 2.0 every escape
        // lasts about 2 seconds.
        if (isEscape && escapeTime >= 0)
        {
            escapeTime -= Time.deltaTime;
            isChase = false;
            nvAgent.Stop();
            MKnockBack(5.0f);
            RotateToDir(monsterPos, escapePos[escapeNum]);
            _ani.Play("Run", PlayMode.StopAll);
            if (escapeTime <= 0)
            {
                isEscape = false;
                escapeTime = escapemaxTime;
            }
        }

        // coolTime stops once it is negative, for example 0.01 minus a 0.016 frame gives -0.006;
        // SelectAction needs it strictly below zero.
        if (coolTime >= 0)
        {
            coolTime -= Time.deltaTime;
        }

        // The death sound plays only on the first frame, because isDie is set right after. The Die
        // clip and a 1 unit-per-second backward slide repeat every frame until EnemyDie destroys
        // the object.
        if (health <= 0)
        {
            if (!isDie)
            {
                _aSource.PlayOneShot(aClip[1]);
            }
            isDie = true;
            nvAgent.Stop();
            isChase = false;
            isAttack = false;
            isEscape = false;
            isRush = false;
            isWait = false;
            isTurn = false;
            _ani.Play("Die",PlayMode.StopAll);
            MKnockBack(-1.0f);
        }

        // After the player dies, the boss only patrols with a chase radius of 0, and the dash and
        // dummy effects are hidden.
        if (pBase._isDie)
        {
            isAttack = false;
            isChase = false;
            isPtrol = true;
            Patrol();
            chaseDist = 0;
            isRush = false;
            if (dashFx != null)
            {
                dashFx.SetActive(false);
            }

            if (isDummyFx)
            {
                dummyFx[0].SetActive(false);
                dummyFx[1].SetActive(false);
            }
        }
        else
        {
            // Sets the chase radius to 20 when not patrolling, or to 80 after a bullet hit. The
            // wider radius lasts until the target is farther than 80 units.
            if (!isPtrol && !isFirstAttack)
            {
                chaseDist = 20.0f;
            }
            if(isFirstAttack)
            {
                chaseDist = 80.0f;
            }
            if (distance > 80.0f)
            {
                isFirstAttack = false;
            }
        }

        // A rush drives the boss forward at 10 units per second, but only while the target is
        // within 20 units.
        if (isRush && distance < 20.0f)
        {
            isChase = false;
            MKnockBack(10.0f);
        }
    }

    /// <summary>
    /// Sets the chase radius (100 once the boss battle has started, 6 before, 0 after the player
    /// dies) and walks to the current patrol point.
    /// </summary>
    void Patrol()
    {
        if (!pBase._isDie)
        {
            if (isBossBattleStart)
            {
                chaseDist = 100.0f;
            }
            else if (!isBossBattleStart)
            {
                chaseDist = 6.0f;
            }
        }
        if (pBase._isDie)
        {
            chaseDist = 0;
        }
        nvAgent.Resume();
        // Every time the shared cooldown expires during patrol, a new random point is chosen and
        // the cooldown restarts.
        if (coolTime <= 0)
        {
            coolTime = maxTime;
            randomNum = Random.Range(0, 3);
            nvAgent.stoppingDistance = 0;

        }
        // The boss runs while more than 0.1 units from the point and idles once it is there.
        if (coolTime > 0 && tempDistance >= 0.1f)
        {
            _ani.Play("Run", PlayMode.StopAll);
            nvAgent.destination = (patrolPos[randomNum].position);
        }
        else
        {
            _ani.Play("Idle");
        }
    }

    /// <summary>
    /// Clears patrol and sends the agent to the target, stopping stopDistance short of it.
    /// </summary>
    void Chase()
    {
        isPtrol = false;
        nvAgent.stoppingDistance = stopDistance;
        nvAgent.destination = (playerPos.position);
        _ani.Play("Run");
        nvAgent.Resume();
    }

    /// <summary>
    /// Always restarts the cooldown. With actionPercent in 0 to 99, values 0 to 24 start an escape
    /// (25%) and 25 to 99 start an attack (75%).
    /// </summary>
    void SelectAction()
    {
        coolTime = maxTime;
        if (!isAttack && !isEscape)
        {
            int actionPercent = Random.Range(0, 100);
            if (actionPercent < 25.0f)
            {
                isEscape = true;
            }
            if (actionPercent >= 25.0f)
            {
                isAttack = true;
            }
        }
        // Each of the three clips has an equal chance. The waitTime set here is used when WaitOn
        // later starts the wait phase: 0.2, 0.3, or a random 0.5 to 1.5 seconds.
        if (isAttack)
        {
            int num = Random.Range(0, 3);
            if (num == 0)
            {
                _ani.Play(attack01, PlayMode.StopAll);
                waitTime = 0.2f;
            }
            if (num == 1)
            {
                _ani.Play(attack02, PlayMode.StopAll);
                waitTime = 0.3f;
            }
            if (num == 2)
            {
                if (isScream)
                {
                    _aSource.PlayOneShot(aClip[2]);
                }
                _ani.Play(attack03, PlayMode.StopAll);
                float temp = Random.Range(0.5f, 1.5f);
                waitTime = temp;
            }

            // isAttack is cleared within the same call, so it never stays set across frames from
            // this path.
            isAttack = false;
        }


    }

    /// <summary>
    /// Ends the wait phase and starts the turn phase that Update runs.
    /// </summary>
    void WaitOff()
    {
        // The wait queued WaitOff once a frame; the first to fire cancels the rest, so they cannot
        // turn isTurn back on after TurnOff.
        CancelInvoke("WaitOff");
        isWait = false;
        isTurn = true;
        isChase = false;
    }

    void TurnOff()
    {
        isTurn = false;
    }

    /// <summary>
    /// Holds the agent and turns the boss in place toward the target.
    /// </summary>
    void TurnAction()
    {
        nvAgent.Stop();
        _ani.Play("Run", PlayMode.StopAll);
        RotateToDir(transform, playerPos.transform);
    }

    /// <summary>
    /// Entry point for the wait phase; Update then plays Idle and queues WaitOff after waitTime.
    /// </summary>
    public void WaitOn()
    {
        isWait = true;
    }

    /// <summary>
    /// Turns only around the vertical axis. It returns when the target is straight above or below,
    /// because LookRotation of a zero vector is undefined.
    /// </summary>
    void RotateToDir(Transform self, Transform target)
    {
        Vector3 dir = target.position - self.position;
        Vector3 temp = new Vector3(dir.x, 0, dir.z);
        if (temp == Vector3.zero)
        {
            return;
        }
        // 720 * deltaTime * 0.5 is 360 degrees per second, for example 6 degrees per frame at 60
        // fps.
        self.rotation = Quaternion.RotateTowards(self.rotation, Quaternion.LookRotation(temp), 720 * (Time.deltaTime * 0.5f));
    }

    /// <summary>
    /// Moves along the local forward axis at speed units per second through the
    /// CharacterController; a negative speed moves backward.
    /// </summary>
    void MKnockBack(float speed)
    {
        Vector3 dir = Vector3.zero;
        dir = new Vector3(0.0f, 0.0f, 1.0f);
        dir = transform.TransformDirection(dir);
        dir *= (speed);

        dir.y = 0;

        _cc.Move(dir * Time.deltaTime);
    }

    /// <summary>
    /// Stores the value only; nothing else in this class reads resultGoldSelect.
    /// </summary>
    public void ResultGoldSelectRange(int range)
    {
        resultGoldSelect = range;
    }

    public void ResultItenSelectRange(int range)
    {
        resultItemSelect = range;
    }

    /// <summary>
    /// Must be called before Start to affect maxHealth, the level label and the damage reduction.
    /// </summary>
    public void LevelSelect(int level)
    {
        mLevel = level;
    }

    public void AttackSelect(int attackPer)
    {
        attackPerDivi = attackPer;
    }

    public void HealthSelect(int healthPer)
    {
        healthPerMulti = healthPer;
    }

    /// <summary>
    /// The amount added to the player's currentExp in MonsterDieResult.
    /// </summary>
    public void ExpSelect(int expPer)
    {
        resultExp = expPer;
    }

   
    /// <summary>
    /// Applies to the next hit only, because EnemyHudView clears the flag after showing the number.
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
    /// Switches the target to the closest object with the given tag within 100 units. If none is
    /// found, the target stays as it was.
    /// </summary>
    public void TargetChange(string tarName)
    {
        GameObject closest = FindClosestEnemy(0, 100, tarName);
        if (playerPos != null && closest != null)
        {
            playerPos = closest.transform;
        }
        else if (playerPos == null)
        {
            // When the current target is gone, the object tagged Player is used even if a closer
            // object with the tag was found.
            playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        }
    }


    /// <summary>
    /// Reduces damage by a random 0 to mLevel * 0.5 percent. For example, mLevel 10, damage 200 and
    /// an offset of 3.7 give 200 - (int)7.4 = 193.
    /// </summary>
    public void EnemyDamage(int damage)
    {
        float damageOffset = Random.Range(0f, mLevel * 0.5f);
        damage -= (int)(damage * damageOffset * 0.01f);
        if (!isDie)
        {
            EnemyHudView(damage);
        }
    }

    /// <summary>
    /// Uses the same reduction and display as EnemyDamage.
    /// </summary>
    public void EnemyUpperDamage(int damage)
    {
        float damageOffset = Random.Range(0f, mLevel * 0.5f);
        damage -= (int)(damage * damageOffset * 0.01f);
        if (!isDie)
        {
            EnemyHudView(damage);

        }
    }
    /// <summary>
    /// Besides the damage, a bullet hit cancels turning, patrol and chase and sets isFirstAttack,
    /// which widens the chase radius to 80 in Update.
    /// </summary>
    public void EnemyBulletDamage(int damage)
    {
        float damageOffset = Random.Range(0f, mLevel * 0.5f);
        damage -= (int)(damage * damageOffset * 0.01f);
        if (!isDie)
        {
            EnemyHudView(damage);
            isTurn = false;
            isPtrol = false;
            isChase = false;
            isFirstAttack = true;
        }
    }

    /// <summary>
    /// Lowers health and refreshes the bar with health / maxHealth. It shows a normal or critical
    /// floating number and cancels any rush, but leaves dashFx as it is.
    /// </summary>
    void EnemyHudView(int damage)
    {
        isRush = false;
        health -= damage;
        healthBar.fillAmount = (float)health / (float)maxHealth;
        if (!isCritical)
        {
            InitCBT(damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Hit");
        }
        else if (isCritical)
        {
            InitCBT("Criti" + damage.ToString()).GetComponentInChildren<Animator>().SetTrigger("Crit");
        }
        isCritical = false;
    }

    GameObject InitCBT(string text)
    {
        // The floating number is destroyed after 0.8 seconds, while the returned object stays
        // usable for the caller's trigger call.
        GameObject cbtObj = (GameObject)Instantiate(cbtPrefab);
        RectTransform rectTransform = cbtObj.GetComponent<RectTransform>();

        // SetParent keeps the world position by default, so the prefab's local position, scale and
        // rotation are copied back afterward.
        cbtObj.transform.SetParent(transform.Find("EnemyCanvas"));
        rectTransform.transform.localPosition = cbtPrefab.transform.localPosition;
        rectTransform.transform.localScale = cbtPrefab.transform.localScale;
        rectTransform.transform.localRotation = cbtPrefab.transform.localRotation;

        cbtObj.GetComponentInChildren<Text>().text = text;

        Destroy(cbtObj.gameObject, 0.8f);

        return cbtObj;
    }

    /// <summary>
    /// Adds a random 0 to TotalDamage() - 1 to a second TotalDamage roll. With attackPoint 50, each
    /// roll is 50 to 99, so the total is 50 to 197. Every Player-tagged object within 2 units of
    /// attackPos is hit.
    /// </summary>
    public void PlayerSightProcessAttack()
    {
        _aSource.PlayOneShot(aClip[0]);
        int damage = Random.Range(0, TotalDamage());
        int totalDamage = TotalDamage() + damage;

        foreach (GameObject players in GameObject.FindGameObjectsWithTag("Player"))
        {
            float tempDist = Vector3.Distance(attackPos.position, players.transform.position);
            if (tempDist < 2.0f)
            {
                players.SendMessage("PlayerDamage", totalDamage);
                Instantiate(hitDelFxPrefab, bulletTarget.position, bulletTarget.rotation);
            }
        }
    }

    public void GroundFx()
    {
        _camAni.Play("CameraBigAttackMove");
        Instantiate(groundfx, transform.position, transform.rotation);
    }

    public void GroundAttackFx()
    {
        _camAni.Play("CameraBigAttackMove");
        Instantiate(groundfx, attackPos.position, attackPos.transform.rotation);
    }

    /// <summary>
    /// Hits every Player-tagged object within 6 units of the boss. The ground effect is spawned
    /// once for each Player-tagged object, whether or not it was hit.
    /// </summary>
    public void PlayerSightProcessGroundAttack()
    {
        _camAni.Play("CameraBigAttackMove");
        int damage = Random.Range(0, TotalDamage());
        int totalDamage = TotalDamage() + damage;

        foreach (GameObject players in GameObject.FindGameObjectsWithTag("Player"))
        {
            float tempDist = Vector3.Distance(transform.position, players.transform.position);
            if (tempDist < 6.0f)
            {
                players.SendMessage("PlayerDamage", totalDamage);
                Instantiate(hitDelFxPrefab, bulletTarget.position, bulletTarget.rotation);
            }
            Instantiate(groundDamageFxPrefab, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Same 6 unit area hit with a camera move but no ground effect; the NoCam variant below also
    /// skips the camera move.
    /// </summary>
    public void PlayerSightProcessCenterGroundAttack()
    {
        _camAni.Play("CameraBigAttackMove");
        int damage = Random.Range(0, TotalDamage());
        int totalDamage = TotalDamage() + damage;

        foreach (GameObject players in GameObject.FindGameObjectsWithTag("Player"))
        {
            float tempDist = Vector3.Distance(transform.position, players.transform.position);
            if (tempDist < 6.0f)
            {
                players.SendMessage("PlayerDamage", totalDamage);
                Instantiate(hitDelFxPrefab, bulletTarget.position, bulletTarget.rotation);
            }
        }
    }

    public void PlayerSightProcessCenterGroundAttackNoCam()
    {
        int damage = Random.Range(0, TotalDamage());
        int totalDamage = TotalDamage() + damage;

        foreach (GameObject players in GameObject.FindGameObjectsWithTag("Player"))
        {
            float tempDist = Vector3.Distance(transform.position, players.transform.position);
            if (tempDist < 6.0f)
            {
                players.SendMessage("PlayerDamage", totalDamage);
                Instantiate(hitDelFxPrefab, bulletTarget.position, bulletTarget.rotation);
            }
        }
    }

    /// <summary>
    /// Each LongAttackNN spawns at its own slot, 01 to 10 at indices 0 to 9, so all ten need
    /// longAttackPos to hold ten entries. When isSendDamage is true, the spawned effect gets no
    /// damage value from here.
    /// </summary>
    public void PlayerSightProcessLongAttack01()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[0].position, longAttackPos[0].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack02()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[1].position, longAttackPos[1].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack03()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[2].position, longAttackPos[2].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack04()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[3].position, longAttackPos[3].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack05()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[4].position, longAttackPos[4].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack06()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[5].position, longAttackPos[5].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack07()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[6].position, longAttackPos[6].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack08()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[7].position, longAttackPos[7].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack09()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[8].position, longAttackPos[8].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void PlayerSightProcessLongAttack10()
    {
        GameObject tempLongAttack = Instantiate(longDamageFxPrefab, longAttackPos[9].position, longAttackPos[9].rotation);
        if (!isSendDamage)
        {
            tempLongAttack.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    /// <summary>
    /// Same spawn-and-send pattern as the long attacks, using the poison prefab.
    /// </summary>
    public void AttackPosion01()
    {
        GameObject tempPosion = Instantiate(posionFxPrefab, posionAttackPos[0].position, posionAttackPos[0].rotation);
        if (!isSendDamage)
        {
            tempPosion.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    /// <summary>
    /// Each poison attack uses its own slot: AttackPosion01 to 05 map to slots 0 to 4.
    /// </summary>
    public void AttackPosion02()
    {
        GameObject tempPosion = Instantiate(posionFxPrefab, posionAttackPos[1].position, posionAttackPos[1].rotation);
        if (!isSendDamage)
        {
            tempPosion.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void AttackPosion03()
    {
        GameObject tempPosion = Instantiate(posionFxPrefab, posionAttackPos[2].position, posionAttackPos[2].rotation);
        if (!isSendDamage)
        {
            tempPosion.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void AttackPosion04()
    {
        GameObject tempPosion = Instantiate(posionFxPrefab, posionAttackPos[3].position, posionAttackPos[3].rotation);
        if (!isSendDamage)
        {
            tempPosion.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void AttackPosion05()
    {
        GameObject tempPosion = Instantiate(posionFxPrefab, posionAttackPos[4].position, posionAttackPos[4].rotation);
        if (!isSendDamage)
        {
            tempPosion.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    /// <summary>
    /// Missiles 01 to 03 use misilePos indices 0 to 2.
    /// </summary>
    public void AttackMisile01()
    {
        GameObject tempMisile = Instantiate(misileFxPrefab, misilePos[0].position, misilePos[0].rotation);
        if (!isSendDamage)
        {
            tempMisile.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    public void AttackMisile02()
    {
        GameObject tempMisile = Instantiate(misileFxPrefab, misilePos[1].position, misilePos[1].rotation);
        if (!isSendDamage)
        {
            tempMisile.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }
    public void AttackMisile03()
    {
        GameObject tempMisile = Instantiate(misileFxPrefab, misilePos[2].position, misilePos[2].rotation);
        if (!isSendDamage)
        {
            tempMisile.SendMessage("BaseDamageProcess", TotalDamage());
        }
    }

    /// <summary>
    /// Uses integer division, so maxHp 1000 with attackPerDivi 20 gives attackPoint 50 and a result
    /// of 50 to 99. An attackPoint of 0 returns 0.
    /// </summary>
    int TotalDamage()
    {
        int attackPoint = _pData.GetPlayerLevelData().maxHp / attackPerDivi;
        int offset = Random.Range(0, attackPoint);
        return attackPoint + offset;
    }

    /// <summary>
    /// dashFx is shared: the rush methods toggle it, DummyInstantiate spawns copies of it, and
    /// Update hides it when the player dies.
    /// </summary>
    public void DummyFxOn()
    {
        dashFx.SetActive(true);
    }

    public void DummyInstantiate()
    {
        _camAni.Play("CameraBigAttackMove");
        Instantiate(dashFx, transform.position, transform.rotation);
    }

    /// <summary>
    /// Update hides only entries 0 and 1 on player death, and only when isDummyFx is set.
    /// </summary>
    public void DummysFxOn()
    {
        dummyFx[0].SetActive(true);
        dummyFx[1].SetActive(true);
    }
    public void DummysFxOn02()
    {
        dummyFx[2].SetActive(true);
    }

    public void DummysFxOff()
    {
        dummyFx[0].SetActive(false);
        dummyFx[1].SetActive(false);
    }

    /// <summary>
    /// Update drives the forward rush only while the target is within 20 units.
    /// </summary>
    public void RushOn()
    {
        isRush = true;
        dashFx.SetActive(true);
    }
    public void RushOff()
    {
        isRush = false;
        dashFx.SetActive(false);
    }
    public void BackOn()
    {
        isBack = true;
    }
    public void BackOff()
    {
        isBack = false;
    }

    public void DummySoundPlay()
    {
        _aSource.PlayOneShot(aClip[2]);
    }

    public void LongAttackSoundPlay()
    {
        _aSource.PlayOneShot(aClip[3]);
    }

    /// <summary>
    /// Rewards and quest progress are applied before the object is destroyed, because both read
    /// this boss's fields.
    /// </summary>
    public void EnemyDie()
    {
        MonsterDieResult();
        QuestCheck();
        Instantiate(dieFxPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);

    }

    /// <summary>
    /// Spawns the ground damage effect at the world origin, not at the boss.
    /// </summary>
    public void BossEnemySpawn()
    {
        Instantiate(groundDamageFxPrefab, Vector3.zero, Quaternion.identity);
    }

    void MonsterDieResult()
    {
        // A final boss sets isBossFinish on the SceneManager's BossCameraSet, sends 100000 damage
        // through EnemyDamage to every Monster-tagged object, and drops its gem box at
        // finalBossPos.
        if(isFinalBoss)
        {
            GameObject.Find("SceneManager").GetComponent<BossCameraSet>().isBossFinish = true;
            foreach(GameObject enemys in GameObject.FindGameObjectsWithTag("Monster"))
            {
                enemys.SendMessage("EnemyDamage", 100000);
            }

            if (isFinalBoss)
            {
                GameObject GB = Instantiate(resultGemBox, finalBossPos.position, Quaternion.identity) as GameObject;
                GB.GetComponent<FinalBossResultProcess>().gemSelectRange = finalBossGemRange;
            }
            _pData.currentExp += resultExp;                   
        }
        else if(!isFinalBoss)
        {          
            // A regular boss drops its gem box where it died, using the gem range held by
            // GemBoxManager.
            GameObject GB = Instantiate(resultGemBox, transform.position, Quaternion.identity) as GameObject;
            GB.GetComponent<GemboxProcess>().gemSelectRange = GameObject.Find("GemBoxManager").GetComponent<GemBoxManager>().gemSelectRange;
            _pData.currentExp += resultExp;
            
        }

        // Refreshes the player info display after the experience has been added.
        pInfo.PlayerInfoView();
    }
    void QuestCheck()
    {
        // questLevel is 1-based, so a questLevel of 0 indexes -1 and throws. A match adds one to
        // the player's quest count.
        if (DataManager.Instance.questLevelData.Questlist[_pData.questLevel - 1].questMonsterId == monsterID)
        {
            _pData.questCount += 1;
        }
    }
    void EnemyHpProcess()
    {
        // Health scales with the player's attack. For example, attack 40, healthPerMulti 30 and
        // mLevel 5 give 1200 + 200 = 1400.
        levelText.text = "Lv" + mLevel.ToString() + "  " + DataManager.QuestMonsterMultiLanguage(monsterNameNumber);
        maxHealth = (_pData.attack * healthPerMulti) + _pData.attack * mLevel;
        health = maxHealth;
    }


    /// <summary>
    /// Compares squared distances, so the bounds are squared too: max 100 becomes 10000. Both
    /// bounds are inclusive, and the result is null when no tagged object falls within them.
    /// </summary>
    public GameObject FindClosestEnemy(float min, float max, string targetName)
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag(targetName);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        min *= min;
        max *= max;

        foreach (GameObject go in gos)
        {
            Vector3 targetPos = go.transform.position - position;
            float curDistance = targetPos.sqrMagnitude;
            if (curDistance < distance && curDistance >= min && curDistance <= max)
            {
                closest = go;
                distance = curDistance;
            }
        }

        return closest;
    }
}
