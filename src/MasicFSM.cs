/*
 * Gives the magician Casting, Applause and Regret states that only wait each frame until
 * _isNewState is set, so the character stays in whichever state MButtonEvent last requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class MasicFSM : FSMBase
{

	#region METHOD
	// 이벤트 함수
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable()
	{
		_cc.enabled = true;
		base.OnEnable();
	}
		
	#endregion

	#region 행동이상태일때 코루틴


	protected override IEnumerator Casting()
	{
		do
		{
			yield return null;
			if (_isNewState)
				break;
		} while (true);
	}

	protected override IEnumerator Applause()
	{
		do
		{
			yield return null;
			if (_isNewState)
				break;
		} while (true);
	}

	protected override IEnumerator Regret()
	{
		do
		{
			yield return null;
			if (_isNewState)
				break;
		} while (true);
	}


	#endregion
}
