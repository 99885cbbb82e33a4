/*
 * Runs a character state machine. FSMMain starts the coroutine named after the current state,
 * waits for it to end, then starts whichever state is current. SetState switches the state, raises
 * the flag that ends the default waiting coroutines, and drives any Animation or Animator found in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class FSMBase : MonoBehaviour
{
	#region 필드
	public string ID;					//NPC 이름 (비어 있으면 오브젝트 이름)
	public CharacterState state = CharacterState.Idle;

	protected CharacterController _cc;
	protected Animation _anim;
	protected Animator _animator;
	protected bool _isNewState;
	#endregion

	#region 메서드
	// 이벤트 함수
	protected virtual void Awake()
	{
		_cc = GetComponent<CharacterController>();
		_anim = GetComponentInChildren<Animation>();
		_animator = GetComponentInChildren<Animator>();
		if (string.IsNullOrEmpty(ID))
			ID = gameObject.name;
	}

	protected virtual void OnEnable()
	{
		StartCoroutine(FSMMain());
	}

	//현재 상태 이름의 코루틴을 끝날 때까지 돌리고 다시 반복
	IEnumerator FSMMain()
	{
		while (true)
		{
			_isNewState = false;
			// The coroutine is looked up by the enum member's name, so each state that is entered
			// needs a method of that exact name.
			yield return StartCoroutine(state.ToString());
		}
	}

	public void SetState(CharacterState newState)
	{
		_isNewState = true;
		state = newState;
		if (_anim != null)
			_anim.CrossFade(state.ToString());
		if (_animator != null)
			_animator.SetInteger("state", (int)state);
	}
	#endregion

	#region 기본 상태 코루틴 (새 상태가 올 때까지 대기)
	protected virtual IEnumerator Idle()
	{
		do
		{
			yield return null;
		} while (!_isNewState);
	}

	protected virtual IEnumerator Casting()
	{
		do
		{
			yield return null;
		} while (!_isNewState);
	}

	protected virtual IEnumerator Applause()
	{
		do
		{
			yield return null;
		} while (!_isNewState);
	}

	protected virtual IEnumerator Regret()
	{
		do
		{
			yield return null;
		} while (!_isNewState);
	}
	#endregion
}
