/*
 * A breakable gravestone. Its first EnemyDamage plays a sound and sets isBreak. The next Update
 * then starts one coroutine, which disables the collider, hides the mesh and shows the break
 * effect. After 1.5 seconds it asks ItemManager to create its field prefab at this transform, then
 * destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravestonePrecess : MonoBehaviour
{
    public AudioClip aClip;
    private AudioSource _aSource;

    public GameObject gravestoneMesh;
    public GameObject breakFx;
    public BoxCollider coll;
    
    private bool isBreak;
    private bool isTemp;

    private ItemManager iManager;

    void Start()
    {
        _aSource = GetComponent<AudioSource>();
        iManager = GameObject.FindGameObjectWithTag("ItemManager").GetComponent<ItemManager>();
    }

    void Update()
    {
        if (isBreak)
        {
            // isTemp latches, so the coroutine starts exactly once even though isBreak stays true
            // on every later frame.
            if (isTemp == false)
            {
                isTemp = true;
                StartCoroutine(ItemBreakResult());
            }
        }
    }

    IEnumerator ItemBreakResult()
    {
        // The collider is turned off first so no further hits arrive during the 1.5 second delay.
        coll.enabled = false;
        gravestoneMesh.SetActive(false);
        breakFx.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        // Creation happens before Destroy, while this transform is still valid to pass.
        iManager.FildPrabCreate(transform);
        
        Destroy(this.gameObject);
    }

    public void EnemyDamage()
    {
        if (isBreak == true)
        {
            return;
        }

        if (isBreak == false && isTemp == false)
        {
            _aSource.PlayOneShot(aClip);
            isBreak = true;
        }
    }

    public void CriticalProcess()
    {
    }

    public void EnemyUpperDamage()
    {
    }

    public void TargetChange(string tarName)
    {
    }
}
