/*
 * Drives an NPC that idles while the player is inside its trigger and sits in a patrol state
 * otherwise. OnTriggerEnter compares ID against ten fixed names. On a match it raises that name's
 * flag, clears the other nine, sets isColl and shows dialogButton. OnTriggerExit clears every flag
 * and hides the button. The Idle and Patrol coroutines poll isColl once per frame and hand over to
 * each other, so a trigger event changes state only when the running coroutine next resumes.
 */
using UnityEngine;
using System.Collections;

public class JamesFMS : FSMBase
{
    public float moveSpeed = 0f;
    public float turnSpeed = 0f;

    public Transform _player;
    /// <summary>
    /// True from the player entering the trigger until leaving it; Idle and Patrol read it to
    /// choose the next state.
    /// </summary>
    public bool isColl = false;

    //어느 NPC ㅐ릉의 대화창인지
    public bool isWilliam = false;
    public bool isLelizabeth = false;
    public bool isMelisa = false;
    public bool isTomas = false;
    public bool isCharles = false;
    public bool isJames = false;
    public bool isJohn = false;
    public bool isPatricia = false;
    public bool isMicle = false;
    public bool isJoseph = false;

    /// <summary>
    /// Must be assigned, since a matching player entry and any player exit both call SetActive on
    /// it.
    /// </summary>
    public GameObject dialogButton;

    protected override void Awake()
    {
        base.Awake();
        // FindGameObjectWithTag returns null when no object is tagged Player, so reading
        // .transform here would throw; base.Awake runs first.
        _player = GameObject.FindGameObjectWithTag("Player").transform;
    }
	
    protected override void OnEnable()
    {
        // Sets _cc.enabled before calling the base OnEnable, so the base code runs with it already
        // enabled.
        _cc.enabled = true;
        base.OnEnable();
    }

    /// <summary>
    /// Resets every flag, overriding values set in the Inspector; with isColl false, a running Idle
    /// moves to Patrol on its first check.
    /// </summary>
    void Start()
    {
        isColl = false;
        isWilliam = false;
        isLelizabeth = false;
        isMelisa = false;
        isTomas = false;
        isCharles = false;
        isJames = false;
        isJohn = false;
        isPatricia = false;
        isMicle = false;
        isJoseph = false;
    }

    /// <summary>
    /// Yields once per frame and ends when _isNewState is set; while isColl is false it requests
    /// Patrol and stops its own loop.
    /// </summary>
    protected override IEnumerator Idle()
    {
        do
        {
            yield return null;
            // Checked after the yield so a change made during the previous frame ends this
            // coroutine before it requests another.
            if (_isNewState)
                break;
            if (!isColl)
            {
                SetState(CharacterState.Patrol);
                break;
            }
        } while (!_isNewState);
    }

    /// <summary>
    /// Mirror of Idle: polls each frame, requests Idle once the player is inside the trigger, then
    /// ends its loop.
    /// </summary>
    public IEnumerator Patrol()
    {
        do
        {
            yield return null;
            if (_isNewState)
                break;
            if (isColl)
            {
                SetState(CharacterState.Idle);
                break;
            }
        } while (!_isNewState);
    }

    /// <summary>
    /// Each block tests the Player tag together with one name, so only the block whose name equals
    /// ID runs, and an ID matching none of the ten leaves all state unchanged. Example: ID "Tomas"
    /// sets isTomas, clears the other nine flags, sets isColl and shows the button; Patrol then
    /// requests Idle on its next frame.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Clearing the other nine keeps at most one name flag true, even if an earlier entry left
        // one set.
        if ((other.gameObject.tag == "Player") && (ID == "William"))
        {
            isWilliam = true;

            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "Lelizabeth"))
        {
            isLelizabeth = true;

            isWilliam = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "Melisa"))
        {
            isMelisa = true;

            isWilliam = false;
            isLelizabeth = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "Tomas"))
        {
            isTomas = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "Charles"))
        {
            isCharles = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "James"))
        {
            isJames = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "John"))
        {
            isJohn = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "Patricia"))
        {
            isPatricia = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isMicle = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        if ((other.gameObject.tag == "Player") && (ID == "Micle"))
        {
            isMicle = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isJoseph = false;

            isColl = true;
            dialogButton.SetActive(true);
        }

        // Adding a name means a new flag, a block like this, and clearing that flag in every other
        // block, in Start and in OnTriggerExit.
        if ((other.gameObject.tag == "Player") && (ID == "Joseph"))
        {
            isJoseph = true;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;

            isColl = true;
            dialogButton.SetActive(true);
        }
    }

    /// <summary>
    /// Any Player exit resets everything regardless of ID, so the next entry starts from all flags
    /// false.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isColl = false;

            isWilliam = false;
            isLelizabeth = false;
            isMelisa = false;
            isTomas = false;
            isCharles = false;
            isJames = false;
            isJohn = false;
            isPatricia = false;
            isMicle = false;
            isJoseph = false;

            dialogButton.SetActive(false);
        }
    }
}
