/*
 * Defines three state coroutines, Idle, Patrol and Run, that each yield once per frame and end
 * only when _isNewState is set; none of them calls SetState, so this class never changes its own
 * state.
 */
using UnityEngine;
using System.Collections;

public class MBoxFSM : FSMBase
{

    public Transform _player;

    /// <summary>
    /// Only forwards to the base Awake; _player is not assigned here.
    /// </summary>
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
                break;
        } while (!_isNewState);
    }

    public IEnumerator Patrol()
    {

        do
        {

            yield return null;

            if (_isNewState)
                break;
        } while (!_isNewState);
    }

    public IEnumerator Run()
    {
        do
        {

            yield return null;
            if (_isNewState)
                break;
        } while (!_isNewState);
    }
}
