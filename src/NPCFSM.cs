/*
 * Moves an NPC between waiting and walking and pauses it while the player is near. Idle waits
 * restTime seconds and then requests Patrol; Patrol walks toward one random child of wayPoint
 * until the move call returns zero or less or isColl is set, then requests Idle. When a
 * Player-tagged collider enters the trigger, the flag matching this NPC's ID is raised, isColl is
 * set, restTime stretches to 120 seconds and dialogButton shows. Trigger exit clears all of these
 * and restores 3 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class NPCFSM : FSMBase
{
	#region 필드
	public float moveSpeed;
	public float turnSpeed;
	public float restTime = 3f;

	public Transform wayPoint;
	private Transform[] wayPoints;
	public Transform _player;

	/// <summary>
	/// True while the player is inside this NPC's trigger; Patrol stops as soon as it is set.
	/// </summary>
	public bool isColl=false;

	/// <summary>
	/// At most one of these ten flags is true, the one whose name matches ID; all are false while
	/// the player is outside.
	/// </summary>
	public bool isWilliam;
	public bool isLelizabeth;
	public bool isMelisa;
	public bool isTomas;
	public bool isCharles;
	public bool isJames;
	public bool isJohn;
	public bool isPatricia;
	public bool isMicle;
	public bool isJoseph;

	public GameObject dialogButton;

	#endregion

	#region 메서드

	// 이벤트 함수
	protected override void Awake()
	{
		base.Awake();
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		// GetComponentsInChildren also returns wayPoint itself, so the parent is one of the
		// possible targets.
		wayPoints = wayPoint.GetComponentsInChildren<Transform >();
	}

	protected override void OnEnable()
	{
		_cc.enabled = true;
		base.OnEnable();
	}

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
	#endregion

	#region 행동이상태일때 코루틴


	protected override IEnumerator Idle()
	{
		float _t = 0f;
		do
		{
			yield return null;
			if (_isNewState)
				break;
			// _t is compared with restTime every frame, so changing restTime mid-wait takes effect
			// at once. For example, after 10 seconds of a 120-second wait, leaving the trigger
			// sets 3 and Patrol starts on the next frame.
			_t += Time.deltaTime;
			//patrol상태로 바뀌게만든다
			if (_t > restTime)
			{
				SetState(CharacterState.Patrol); 
				break;
			}
		} while (true);
	}

	public IEnumerator Patrol()
	{
		// The target is chosen once per Patrol entry, and a new one is drawn each time Patrol
		// starts again.
		Transform _target = wayPoints[Random.Range(0, wayPoints.Length)];

		do
		{
			yield return null;
			if (_isNewState)
				break;

			// isColl ends the walk the moment the player enters, and the Idle that follows then
			// waits the lengthened restTime.
			if (MoveUtill.MoveFrame(_cc, _target, moveSpeed, turnSpeed) <= 0f||isColl==true)
			{
				SetState(CharacterState.Idle); break;
			}
		} while (true);
	}

	#endregion

	void OnTriggerEnter(Collider other)
	{
		// Each block runs only when ID equals its name. An ID outside these ten names leaves
		// isColl false, restTime unchanged and the button hidden.
		if (other.gameObject.tag == "Player" && ID == "William") 				//내 아이디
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
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Lelizabeth") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = true;
			isMelisa = false;
			isTomas = false;
			isCharles = false;
			isJames = false;
			isJohn = false;
			isPatricia = false;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Melisa") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = true;
			isTomas = false;
			isCharles = false;
			isJames = false;
			isJohn = false;
			isPatricia = false;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Tomas") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = true;
			isCharles = false;
			isJames = false;
			isJohn = false;
			isPatricia = false;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Charles") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = false;
			isCharles = true;
			isJames = false;
			isJohn = false;
			isPatricia = false;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "James") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = false;
			isCharles = false;
			isJames = true;
			isJohn = false;
			isPatricia = false;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "John") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = false;
			isCharles = false;
			isJames = false;
			isJohn = true;
			isPatricia = false;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Patricia") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = false;
			isCharles = false;
			isJames = false;
			isJohn = false;
			isPatricia = true;
			isMicle = false;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Micle") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = false;
			isCharles = false;
			isJames = false;
			isJohn = false;
			isPatricia = false;
			isMicle = true;
			isJoseph = false;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}

		if (other.gameObject.tag == "Player" && ID == "Joseph") 				//내 아이디
		{							
			isWilliam = false;
			isLelizabeth = false;
			isMelisa = false;
			isTomas = false;
			isCharles = false;
			isJames = false;
			isJohn = false;
			isPatricia = false;
			isMicle = false;
			isJoseph = true;
			isColl = true;
			restTime = 120f;
			dialogButton.SetActive (true);
		}
	}

	void OnTriggerExit(Collider other)
	{
		// Any Player-tagged exit clears every flag regardless of ID, matching the reset done in
		// Start.
		if (other.gameObject.tag == "Player")
		{
			
			isColl=false;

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
			restTime = 3f;
			dialogButton.SetActive (false);
		}
	}

}
