/*
 * Each time it is enabled, shows the object for one second, hides its mesh for one more, then
 * deactivates it. While it is active, the two targets are detached so they stay put in the world,
 * and at the end they go back to the player's origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DerayTime : MonoBehaviour
{
    public Transform _playerPos;
    public Transform _skillTagetPos;
    public Transform _skillTagetShootPos;

    /// <summary>
    /// Awake runs only once, before the first OnEnable. Later resets rely on the end of
    /// CheckIfAlive to reattach the targets.
    /// </summary>
    void Awake()
    {
        _skillTagetPos.parent = _playerPos;
        _skillTagetShootPos.parent = _playerPos;
    }

    void OnEnable()
    {
        this._skillTagetPos.parent = null;
        this._skillTagetShootPos.parent = null;
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        yield return new WaitForSeconds(1f);
        this.transform.GetComponent<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(1f);
        // The lines below still run after deactivation, because the coroutine stops only at its
        // next yield and none follows.
        this.gameObject.SetActive(false);
        this.transform.GetComponent<MeshRenderer>().enabled = true;
        this._skillTagetPos.localRotation = _playerPos.localRotation;
        this._skillTagetPos.parent = _playerPos;
        this._skillTagetShootPos.parent = _playerPos;
        this._skillTagetPos.localPosition = new Vector3(0,0,0);
        this._skillTagetShootPos.localPosition = new Vector3(0, 0, 0);
    }
}
