/*
 * Moves a character between resting and walking: Idle waits restTime seconds and then requests
 * Patrol. Patrol picks one random child of wayPoint and steps toward it each frame until
 * MoveUtill.MoveFrame returns zero or less, then requests Idle again. Both loops end as soon as
 * _isNewState is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class DondonFSM : FSMBase
{
	#region 필드
	public float moveSpeed;
	public float turnSpeed;
	public float restTime = 2f;

	public Transform wayPoint;
	public Transform[] wayPoints;
	public Transform _player;


	#endregion

	#region 메서드


	// 이벤트 함수
	protected override void Awake()
	{
		base.Awake();
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		// GetComponentsInChildren also returns wayPoint's own transform, so the parent itself can
		// be picked as a patrol target.
		wayPoints = wayPoint.GetComponentsInChildren<Transform >();
	}

	protected override void OnEnable()
	{
		_cc.enabled = true;
		base.OnEnable();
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
		Transform _target = wayPoints[Random.Range(0, wayPoints.Length)];

		do
		{
			yield return null;
			if (_isNewState)
				break;

			if (MoveUtill.MoveFrame(_cc, _target, moveSpeed, turnSpeed) <= 0f)
			{
				SetState(CharacterState.Idle); break;
			}
		} while (true);
	}


	#endregion
}
