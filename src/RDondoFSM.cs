/*
 * Runner behaviour for the race: a state machine on FSMBase whose coroutine states reroll a random
 * action on each tick and move between Run, Patrol and Tird. Each frame, Update moves the
 * character toward wayPoint at a random speed taken from the band of the current state. Setting
 * isSpeed hands movement over to the RushDonDon boost, which ends by returning the runner to Run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RDondoFSM : FSMBase
{
    public GameObject speedFx;
    public GameObject fx;
    public float moveSpeed;     //이동 속도
    public float turnSpeed;     //회전 속도
    public int selectAction;

    public Transform wayPoint; //이동할 지점의 좌표

    public bool isSpeed;

    public Animator aa;

    protected override void Awake()
    {
        base.Awake();
    }
    /// <summary>
    /// Turns the controller back on each time the object is enabled, before the base class setup
    /// runs.
    /// </summary>
    protected override void OnEnable()
    {
        _cc.enabled = true;
        base.OnEnable();
    }

    void Start()
    {
        // Sets selectAction before any state loop reads it.
        RandomAction();
    }

    void Update()
    {
      
        
        // Each frame draws a new speed from the band of the current state: Run 3.5 to 5, Patrol
        // 2.5 to 4.5, Tird 4.5 to 8. Idle makes no move here.
        if (state == CharacterState.Run && !isSpeed)
        {
            MoveUtill.MoveFrame02(_cc, wayPoint, Random.Range(3.5f, 5f), turnSpeed);
        }
        if (state == CharacterState.Patrol && !isSpeed)
        {
            MoveUtill.MoveFrame02(_cc, wayPoint, Random.Range(2.5f, 4.5f), turnSpeed);
        }
        if (state == CharacterState.Tird && !isSpeed)
        {
            MoveUtill.MoveFrame02(_cc, wayPoint, Random.Range(4.5f, 8f), turnSpeed);
        }
        // The effect object shows only in Run and Tird and hides in Idle and Patrol.
        if(state == CharacterState.Idle || state == CharacterState.Patrol)
        {
            fx.SetActive(false);
        }
        else
        {
            fx.SetActive(true);
        }

        // A new RushDonDon coroutine starts every frame while isSpeed stays true, each taking one
        // 9-speed step, until the first one clears it 0.9 seconds later.
        if (isSpeed)
        {
            StartCoroutine(RushDonDon());
        }
    }

    protected override IEnumerator Idle()
    {
        while (true)
        {
            yield return null;
            if (_isNewState)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Each second it rerolls selectAction: 0 goes to Tird, 1 goes to Run, and 2 stays and takes a
    /// MoveFrame step. A step result at or below zero ends in Idle, so each tick has a two-in-three
    /// chance of leaving the state.
    /// </summary>
    public IEnumerator Patrol() // 순찰상태 정의
    {
        while (true)
        {
            RandomAction();
            yield return new WaitForSeconds(1f);
            if (_isNewState)
            {
                break;
            }
            if(selectAction == 0)
            {
                SetState(CharacterState.Tird);
                break;
            }else if(selectAction == 1)
            {
                SetState(CharacterState.Run);
                break;
            }
            
            if (MoveUtill.MoveFrame(_cc, wayPoint, moveSpeed, turnSpeed) <= 0f)
            {
                SetState(CharacterState.Idle);
                break;
            }
            
        }
    }

    /// <summary>
    /// Same loop as Patrol with different exits: 0 goes to Tird, 2 goes to Patrol, and 1 stays.
    /// </summary>
    public IEnumerator Run()
    {
        while(true)
        {
            RandomAction();
            yield return new WaitForSeconds(1f);
            if (_isNewState)
            {
                break;
            }

            if(selectAction == 0)
            {
                SetState(CharacterState.Tird);
                break;
            }else if(selectAction == 2)
            {
                SetState(CharacterState.Patrol);
                break;
            }

            if (MoveUtill.MoveFrame(_cc, wayPoint, moveSpeed, turnSpeed) <= 0f)
            {
                SetState(CharacterState.Idle);
                break;
            }
        }
    }

    /// <summary>
    /// Ticks every 2.2 seconds instead of every second. 1 goes to Run, 2 goes to Patrol, and 0
    /// stays.
    /// </summary>
    public IEnumerator Tird()
    {
        while (true)
        {
            RandomAction();
            yield return new WaitForSeconds(2.2f);
            if (_isNewState)
            {
                break;
            }
            
            if (selectAction == 1)
            {
                SetState(CharacterState.Run);
                break;
            }else if(selectAction == 2)
            {
                SetState(CharacterState.Patrol);
                break;
            }

            if (MoveUtill.MoveFrame(_cc, wayPoint, moveSpeed, turnSpeed) <= 0f)
            {
                SetState(CharacterState.Idle);
                break;
            }
        }
    }

    public int RandomAction()
    {
        // Integer Random.Range excludes the upper bound, so the result is 0, 1 or 2, each with
        // equal odds.
        selectAction = Random.Range(0, 3);
        return selectAction;
    }

    /// <summary>
    /// Speed boost: doubles the animation speed and takes a single 9-speed step, then after 0.9
    /// seconds goes back to Run at normal speed. Only the first one to end does that; the ones
    /// started in later frames of the same boost find isSpeed cleared and leave the state alone.
    /// </summary>
    IEnumerator RushDonDon()
    {
        speedFx.SetActive(true);
        SetState(CharacterState.Tird);
        aa.speed = 2f;
        MoveUtill.MoveFrame02(_cc, wayPoint, 9f, turnSpeed);
        yield return new WaitForSeconds(0.9f);
        if (isSpeed)
        {
            isSpeed = false;
            aa.speed = 1f;
            SetState(CharacterState.Run);
        }
    }
}
