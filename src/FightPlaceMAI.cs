/*
 * Drives one fight-scene monster: each Update measures the distance to the Player-tagged object
 * and, while the shared FightPlaceEvent reports neither isDie nor isFight, turns toward the
 * player, chases, backs off or starts an attack depending on range and flags. Monster health lives
 * in FightPlaceEvent.monsterHp, which Awake resets to maxHp. EnemyDamage subtracts a random amount
 * from it and spawns a floating number through InitCBT, and Update calls EnemyDie once it reaches
 * zero. The Attack coroutine clears isChase for two seconds and, on a coin flip, sets isBack so
 * BackWalk runs during its second second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FightPlaceMAI : MonoBehaviour
{
    /// <summary>
    /// Index 0 plays on every attack and index 1 once on death, so the array needs at least two
    /// clips.
    /// </summary>
    public AudioClip[] aClip;
    AudioSource _aSource;

    public GameObject cbtPrefab;
    public GameObject hitFx;

    public string monsterID;

    /// <summary>
    /// Applied in Start to the Die, Idle and Run clips of the legacy Animation component.
    /// </summary>
    public float dieAniSpeed = 1, idleAniSpeed = 1, runAniSpeed = 1;

    Transform playerPos;

    float distance;

    /// <summary>
    /// World-space distances compared against the player distance each frame: lookatDistanc gates
    /// turning, chaseRange gates chasing (and idling beyond it while alive), attackRange gates
    /// starting Attack.
    /// </summary>
    public float lookatDistanc = 10, chaseRange = 5, attackRange = 1;
    public float Damping = 6;

    public float maxTime = 3, speed = 2;

    Vector3 moveDirection = Vector3.zero;

    public bool isMKnockback = true;

    CharacterController controller;

    public bool islook = true, isChase = true;

    /// <summary>
    /// Seconds until another attack may start; Start and Attack roll it with the integer
    /// Random.Range(2, 5), so it is 2, 3 or 4.
    /// </summary>
    float coolTime;

    FightPlaceEvent fEvent;

    /// <summary>
    /// Sideways component used by BackWalk, rolled by Attack in the range -1 to 1.
    /// </summary>
    float dumrotate;

    float attackDamage;

    bool isDemege, isBack, isDieAni, isDie;

    /// <summary>
    ///  몬스터 기초 데이터
    /// 
    /// </summary>
    void Awake()
    {
        _aSource = GetComponent<AudioSource>();
        fEvent = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<FightPlaceEvent>();
        playerPos = GameObject.FindGameObjectWithTag("Player").transform;
        controller = transform.GetComponent<CharacterController>();

        // Attack and Hit sit on higher layers than Idle and Run, so they take precedence over the
        // base-layer motion while they play; Die clamps to hold its last frame.
        GetComponent<Animation>()["Attack"].layer = 2;
        GetComponent<Animation>()["Hit"].layer = 3;
        GetComponent<Animation>()["Die"].wrapMode = WrapMode.ClampForever;

        // Health is a single value on the scene's FightPlaceEvent, not on this component.
        fEvent.monsterHp = fEvent.maxHp;


    }


    /// <summary>
    /// 몬스터 애니메이션 스피드
    /// </summary>
    void Start()
    {
        coolTime = Random.Range(2, 5);
        GetComponent<Animation>()["Idle"].speed = idleAniSpeed;
        GetComponent<Animation>()["Die"].speed = dieAniSpeed;
        GetComponent<Animation>()["Run"].speed = runAniSpeed;

    }


    /// <summary>
    /// 몬스터 함수 모음
    /// 
    /// </summary>
    void Update()
    {
        //몬스터가 플레이어와의 거리를 추적
        distance = Vector3.Distance(playerPos.position, this.transform.position);
        //몬스터가 죽기전 쫓기는 범위를 넘어 섰을 경우 대기.
        if (distance > chaseRange && fEvent.monsterHp > 0)
        {
            GetComponent<Animation>().Play("Idle");
        }






        // 플레이어가 몬스터의 쫓기는 범위안에 들어갔을 경우 몬스터가 바라보고 추적
        if (islook == true && fEvent.isDie == false && fEvent.isFight == false && distance < lookatDistanc)
        {
            Lookat();
        }
        if (isChase == true && fEvent.isDie == false && fEvent.isFight == false && distance < chaseRange)
        {
            Chase();
        }
        if (isBack == true && fEvent.isDie == false && fEvent.isFight == false)
        {
            BackWalk();
        }
        // Attack resets coolTime before its first yield, so this condition fails on the next frame
        // and only one coroutine starts per cooldown.
        if (distance < attackRange && coolTime < 0f && fEvent.isDie == false && fEvent.isFight == false)
        {
            StartCoroutine(Attack());
        }



        // Stops counting once just below zero and stays there until Attack rolls a new cooldown.
        if (coolTime >= 0) coolTime -= Time.deltaTime;

        // isDemege is raised by EnemyDamage and cleared here, so Hit starts once per damage call.
        if (isDemege == true && fEvent.isDie == false && fEvent.isFight == false)
        {
            GetComponent<Animation>().Play("Hit");
            isDemege = false;
        }

        // While Hit plays and knockback is on, the monster slides backward along its own facing
        // at 0.7 units per second.
        if (GetComponent<Animation>().IsPlaying("Hit") && isMKnockback)
        {

            MKnockBack(-0.7f);

        }

        // Runs every frame while health is at or below zero; EnemyDie's isDie guard keeps the
        // death sound to one play.
        if (fEvent.monsterHp <= 0)
        {

            EnemyDie();


        }





    }

    /// <summary>
    /// 몬스터 플레이어 바라보기
    /// </summary>
    public void Lookat() //몬스터가 플레이어를바라보는 부드러운 회전
    {

        // Uses the full 3D offset, so height differences tilt the monster as well as turn it.
        Quaternion rotation = Quaternion.LookRotation(playerPos.position - transform.position);
        // The blend factor is Time.deltaTime * Damping: at 60 fps with Damping 6 each frame covers
        // 10% of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Damping);
    }





    /// <summary>
    /// 몬스터 플레이어 추적
    /// </summary>
    void Chase() //몬스터의 이동 스피드.
    {

        // Moves along the monster's own forward axis at speed units per second.
        EnemyMove(speed, 0, 1);
        GetComponent<Animation>().CrossFade("Run");
    }


    private void RandomAttack()
    {
        // Integer range 0 to 2; every case plays clip 0 and the Attack animation.
        int dumDirection = Random.Range(0, 3);
        switch (dumDirection)
        {
            case 0:
                _aSource.PlayOneShot(aClip[0]);
                GetComponent<Animation>().Play("Attack");
                break;

            case 1:
                _aSource.PlayOneShot(aClip[0]);
                GetComponent<Animation>().Play("Attack");
                break;

            case 2:
                _aSource.PlayOneShot(aClip[0]);
                GetComponent<Animation>().Play("Attack");
                break;
        }
    }

    /// <summary>
    /// 몬스터 뒷걸음질
    /// </summary>

    public void BackWalk() //몬스터의 이동 스피드.
    {
        // A negative speed plays Run in reverse for the walk backward; Attack sets it back to 1
        // two seconds after it starts.
        GetComponent<Animation>()["Run"].speed = -1.5f;
        // The local direction (dumrotate, 0, -1) is not normalised, so with dumrotate at 1 the
        // speed is 3 × √2 ≈ 4.24 units per second.
        EnemyMove(3, dumrotate, -1);
        GetComponent<Animation>().CrossFade("Run");
    }

    /// <summary>
    /// Timeline: at 0 s the cooldown, chase stop and attack swing; at 1 s pop (0 or 1 from the
    /// integer range) either plays Idle or starts the back-walk; at 2 s chasing resumes and the
    /// back-walk ends.
    /// </summary>
    IEnumerator Attack()
    {
        dumrotate = Random.Range(-1.0f, 1.0f);
        int pop = Random.Range(0, 2);

        isChase = false;
        coolTime = Random.Range(2, 5);
        RandomAttack();
        yield return new WaitForSeconds(1f);
        switch (pop)
        {

            default:
                break;
            case 0:
                GetComponent<Animation>().Play("Idle");
                break;
            case 1:
                isBack = true;
                break;

        }

        yield return new WaitForSeconds(1f);

        GetComponent<Animation>()["Run"].speed = 1;

        isChase = true;
        isBack = false;
    }

    /// <summary>
    /// Converts the local direction (x, 0, z) to world space and scales it by moveSpeed. Gravity is
    /// not accumulated between calls: each call moves down by gravity × Δt², about 0.0056 units per
    /// frame at 60 fps.
    /// </summary>
    public void EnemyMove(float moveSpeed, float x, float z)
    {
        float gravity = 20.0f;

        moveDirection = new Vector3(x, 0, z);
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection *= moveSpeed;

        moveDirection.y -= gravity * Time.deltaTime;

        controller.Move(moveDirection * Time.deltaTime);

    }

    /// <summary>
    /// Damage bands with the integer Random.Range: winCount 0 gives 17–34, winCount 1 gives 15–32,
    /// higher counts give 15–30. Anything above 27 is shown as a critical, e.g. 30 becomes the text
    /// "Criti30".
    /// </summary>
    public void EnemyDamage()
    {
        // hitFx is only turned on here; nothing in this class turns it off.
        hitFx.SetActive(true);


        if (fEvent.winCount == 0)
        {
            attackDamage = attackDamage = 17 + Random.Range(0, 18);
        }
        if (fEvent.winCount == 1)
        {
            attackDamage = attackDamage = 15 + Random.Range(0, 18);
        }
        if (fEvent.winCount > 1)
        {
            attackDamage = attackDamage = 15 + Random.Range(0, 16);
        }

        fEvent.monsterHp -= (int)attackDamage;

        isDemege = true;

        var dumDamage = attackDamage == 0 ? "0" : "-" + (int)attackDamage;
        if (attackDamage > 27)
        {
            CriEnemyHudView((int)attackDamage);
        }
        else
        {
            EnemyHudView((int)attackDamage);
        }

    }


    /// <summary>
    /// Every Player-tagged object within 1.5 units receives PlayerDamage with no argument.
    /// </summary>
    public void AreaAttack()
    {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
        {
            float dis = Vector3.Distance(transform.position, go.transform.position);

            if (dis < 1.5f)
            {
                go.SendMessage("PlayerDamage");
            }

        }
    }


    /// <summary>
    /// Disables looking and chasing and stops all other clips so Die, clamped by Awake, holds its
    /// final pose.
    /// </summary>
    public void EnemyDie()
    {

        if (!isDie)
        {
            isDie = true;
            _aSource.PlayOneShot(aClip[1]);
        }
        isDemege = false;
        islook = false;
        isChase = false;

        GetComponent<Animation>().Play("Die", PlayMode.StopAll);

    }

    /// <summary>
    /// 몬스터 넉백
    /// </summary>
    /// <param name="speed"></param>
    public void MKnockBack(float speed)
    {
        float gravity = 20.0f;

        Vector3 moveDirection = Vector3.zero;

        moveDirection = new Vector3(0, 0, 1);
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection *= speed;

        moveDirection.y -= gravity * Time.deltaTime;

        controller.Move(moveDirection * Time.deltaTime);
    }

    public void knockBackOff()
    {

        // The controller stays disabled until knockBackON enables it again.
        isMKnockback = false;
        controller.enabled = false;
    }
    /// <summary>
    /// Counterpart of knockBackOff: restores knockback sliding and re-enables the
    /// CharacterController that every move here goes through.
    /// </summary>
    public void knockBackON()
    {
        isMKnockback = true;
        controller.enabled = true;
    }
    /// <summary>
    /// 몬스터가 입은 피해 보기
    /// </summary>
    /// <param name="damage"></param>
    public void EnemyHudView(int damage)
    {
        var hud = InitCBT(((int)damage).ToString());
        var an = hud.GetComponentInChildren<Animator>();

        //한방 데미지
        an.SetTrigger("Hit");
    }

    /// <summary>
    /// Prefixes the number with "Criti" and fires the Crit trigger instead.
    /// </summary>
    private void CriEnemyHudView(int damage)
    {
        var hud = InitCBT("Criti" + ((int)damage).ToString());
        var an = hud.GetComponentInChildren<Animator>();

        //크리티컬 데미지
        an.SetTrigger("Crit");
    }


    /// <summary>
    /// Instantiates the popup, parents it under the EnemyCanvas child and copies the prefab's local
    /// position, scale and rotation. This is needed because SetParent keeps the world pose by
    /// default. The popup is destroyed after 0.8 s and returned so the caller can trigger its
    /// Animator.
    /// </summary>
    GameObject InitCBT(string text)
    {
        var go = Instantiate(cbtPrefab);
        var rect = go.GetComponent<RectTransform>();
        go.transform.SetParent(transform.Find("EnemyCanvas"));
        rect.transform.localPosition = cbtPrefab.transform.localPosition;
        rect.transform.localScale = cbtPrefab.transform.localScale;
        rect.transform.localRotation = cbtPrefab.transform.localRotation;
        go.GetComponentInChildren<Text>().text = text;
        Destroy(go.gameObject, 0.8f);


        return go;
    }

}
