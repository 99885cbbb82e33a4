/*
 * A breakable item. The first EnemyDamage plays a sound and sets isBreak, after which Update
 * replays Item_Ani. An event on that animation calls ItemBreakResult, which asks ItemManager to
 * create its prefab here and removes the object.
 */
using UnityEngine;

public class ItemBreakProcess : MonoBehaviour
{
    public AudioClip aClip;
    private AudioSource _aSource;
    
    private bool isBreak;

    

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
            // The clip is restarted with StopAll on every frame while the item is broken.
            GetComponent<Animation>().Play("Item_Ani", PlayMode.StopAll);
        }
    }

    public void EnemyDamage()
    {
        if (isBreak == true)
        {
            return;
        }

        if (isBreak == false)
        {
            _aSource.PlayOneShot(aClip);
            // After the first hit the flag makes EnemyDamage return early, so the sound plays only
            // once.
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
    
    // 애니 이벤트 함수
    public void ItemBreakResult()
    {
    
        // The prefab is created before Destroy, while this transform can still be passed.
        iManager.FildPrabCreate(transform);
        Destroy(this.gameObject);
    }
}
