/*
 * A state machine built on FSMBase with Idle and Patrol states that yield each frame and finish
 * once _isNewState becomes true. Awake and OnEnable add nothing beyond the base calls.
 */
using UnityEngine;
using System.Collections;

public class TMelisaFSM : FSMBase
{
    public Transform _player;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override IEnumerator Idle()
    {
        do
        {
            yield return null;
            if (_isNewState)
            {
                break;
            }
        } while (true);
    }

    public IEnumerator Patrol()
    {
        do
        {
            yield return null;
            if (_isNewState)
            {
                break;
            }
        } while (true);
    }
}
