/*
 * A pickup that rolls a random amount on Start and reacts to an object tagged Player or Melisa
 * staying inside its trigger. It reacts only while the matching move flag on the shared
 * TButtonEvent is false. A coroutine then runs the matching handler once, waits half a second and
 * destroys the pickup. For the Player, ItemGold adds the amount to one PlayerData resource chosen
 * by itemID, or for itemID 5 SkellItemProcess takes it from a random resource. For Melisa,
 * MelisaGold changes no data and only plays a sound and posts a message through
 * TButtonEvent.StateInfoView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TItemProcess : MonoBehaviour
{
    /// <summary>
    /// Rolled in Start and shown in itemCountText; it is the amount ItemGold adds and the amount
    /// SkellItemProcess takes away.
    /// </summary>
    public int itemCount;
    public Text itemCountText;

    // Sound Clip -
    public AudioClip coinFxs;
    /// <summary>
    /// Like coinFxs above, these clips go through AudioSource.PlayClipAtPoint at the pickup's
    /// position, which plays them on a separate temporary object, so the sound outlives the Destroy
    /// that follows half a second later.
    /// </summary>
    public AudioClip skellFxs;
    public AudioClip itemDellFxs;
    public AudioClip shieldFxs;

    //아이템 아이디 변수
    public int itemID;

    /// <summary>
    /// Hidden at the end of ItemGold, so the pickup disappears during the half-second wait before
    /// the object is destroyed; MelisaGold leaves it visible.
    /// </summary>
    public GameObject itemModel;
    /// <summary>
    /// fx is switched on for a Player pickup and melisaFx for a Melisa pickup, each as the first
    /// step of its coroutine.
    /// </summary>
    public GameObject fx;

    public GameObject melisaFx;

    private TButtonEvent tbuttonEvent;
    private PlayerData _pData;

    /// <summary>
    /// Set by the first ItemProcess or MelisaItemProcess coroutine and held through its half-second
    /// wait, so coroutines started by later OnTriggerStay calls skip the handler instead of
    /// granting the pickup again.
    /// </summary>
    private bool isCabin = false;
    private bool isMelisa = false;

    private void Awake()
    {
        // Both references are found by tag here, so an object tagged DataManager with PlayerData
        // and one tagged ButtonEvent with TButtonEvent must exist when this pickup wakes.
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        tbuttonEvent = GameObject.FindGameObjectWithTag("ButtonEvent").GetComponent<TButtonEvent>();
    }
           
    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so itemCount is 2 to 9.
        itemCount = Random.Range(2, 10);
        itemCountText.text = itemCount.ToString();

    }

    /// <summary>
    /// OnTriggerStay runs on each physics step of contact, so a new coroutine can start every step
    /// until the object is destroyed. The two tags are checked separately, and each has its own
    /// flag and handler.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        // Because this is a stay callback, a pickup touched while the move flag is set is taken as
        // soon as the flag clears, provided contact still holds.
        if (other.gameObject.tag == "Melisa" && !tbuttonEvent.isMelisaMove)
        {
            StartCoroutine(MelisaItemProcess());
        }

        if (other.gameObject.tag == "Player" && !tbuttonEvent.isMove)
        {
            StartCoroutine(ItemProcess());
        }
    }

    /// <summary>
    /// Grants the Player's pickup once, then after 0.5 seconds clears isCabin and destroys this
    /// object; destroying it also stops any other copies of this coroutine that are still waiting.
    /// </summary>
    IEnumerator ItemProcess()
    {
        fx.SetActive(true);

        if (!isCabin)
        {
            isCabin = true;
            ItemGold();
        }

        yield return new WaitForSeconds(0.5f);

        // 먹힘처리 -
        isCabin = false;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Same sequence as ItemProcess, but using melisaFx, the isMelisa flag and MelisaGold.
    /// </summary>
    IEnumerator MelisaItemProcess()
    {
        melisaFx.SetActive(true);

        if (!isMelisa)
        {
            isMelisa = true;
            MelisaGold();
        }

        yield return new WaitForSeconds(0.5f);

        // 먹힘처리 -
        isMelisa = false;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// IDs 10 to 19 each add itemCount to one PlayerData resource and post a white message built
    /// from the player name, a localized resource name, the amount and a localized suffix. itemID 5
    /// plays skellFxs and hands off to SkellItemProcess. Any other ID changes no resource but still
    /// runs the steps after the switch.
    /// </summary>
    public void ItemGold()
    {
        // White is the colour for gains; for itemID 5 SkellItemProcess switches it to red straight
        // afterwards.
        tbuttonEvent.stateInfoText.color = Color.white;

        switch (itemID)
        {
            // By -
            case 5:
                AudioSource.PlayClipAtPoint(skellFxs, this.transform.position);
                SkellItemProcess();
                break;
            case 10:
                // Example: itemID 10 with itemCount 4 raises wood from 6 to 10 and posts a message
                // that contains 4.
                _pData.wood += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName  + " >> " + DataManager.MultiLanguage(35) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 11:
                _pData.leather += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + ">> " + DataManager.MultiLanguage(36) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 12:
                _pData.bone += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(37) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 13:
                _pData.till += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(38) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 14:
                _pData.horn += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(39) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 15:
                _pData.coal += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(41) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 16:
                _pData.brass += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(42) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 17:
                _pData.still += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(43) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 18:
                _pData.silver += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(44) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
            case 19:
                _pData.misril += itemCount;
                AudioSource.PlayClipAtPoint(coinFxs, this.transform.position);
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(45) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(242));
                tbuttonEvent.UiTextView();
                break;
        }

        // Clearing isPlayer and isEnter and hiding itemModel happen for every itemID, including
        // IDs the switch does not list.
        tbuttonEvent.isPlayer = false;
        tbuttonEvent.isEnter = false;
        itemModel.SetActive(false);
    }

    /// <summary>
    /// Melisa's pickup changes no PlayerData value. For itemID 5 and 10 to 19 it plays itemDellFxs
    /// and posts a message made only of localized strings, with no amount. Only IDs 10 to 19 also
    /// call UiTextView. Unlike ItemGold, it leaves isPlayer, isEnter and itemModel unchanged.
    /// </summary>
    public void MelisaGold()
    {
        tbuttonEvent.stateInfoText.color = Color.white;

        switch (itemID)
        {
            case 5:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(246) + " " + DataManager.MultiLanguage(244));
                break;
            case 10:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(35) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 11:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(36) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 12:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(37) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 13:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(38) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 14:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(39) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 15:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(41) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 16:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(42) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 17:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(43) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 18:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(44) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
            case 19:
                AudioSource.PlayClipAtPoint(itemDellFxs, this.transform.position);
                tbuttonEvent.StateInfoView(DataManager.MultiLanguage(240) + " >> " + DataManager.MultiLanguage(45) + " " + DataManager.MultiLanguage(244));
                tbuttonEvent.UiTextView();
                break;
        }
    }

    /// <summary>
    /// Random.Range(0, 10) yields 0 to 9, picking wood, leather, bone, till, horn, coal, brass,
    /// still, silver or misril in that order. The chosen resource is reduced by itemCount without
    /// going below zero. The red message quotes itemCount whatever amount was actually removed.
    /// </summary>
    public void SkellItemProcess()
    {
        tbuttonEvent.stateInfoText.color = Color.red;

        switch (Random.Range(0, 10))
        {
            // By wood -
            case 0:
                if (_pData.wood > 0)
                {
                    // Mathf.Max floors the result at zero: wood 3 with itemCount 7 gives Max(0,
                    // -4) = 0, while wood 10 gives 3. A resource already at zero or below is left
                    // untouched by the surrounding check.
                    _pData.wood = Mathf.Max(0, _pData.wood - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(35) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;

            // By leather -
            case 1:
                if (_pData.leather > 0)
                {
                    _pData.leather = Mathf.Max(0, _pData.leather - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(36) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By bone -
            case 2:
                if (_pData.bone > 0)
                {
                    _pData.bone = Mathf.Max(0, _pData.bone - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(37) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By till -
            case 3:
                if (_pData.till > 0)
                {
                    _pData.till = Mathf.Max(0, _pData.till - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(38) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By horn-
            case 4:
                if (_pData.horn > 0)
                {
                    _pData.horn = Mathf.Max(0, _pData.horn - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(39) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By coal -
            case 5:
                if (_pData.coal > 0)
                {
                    _pData.coal = Mathf.Max(0, _pData.coal - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(41) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By brass -
            case 6:
                if (_pData.brass > 0)
                {
                    _pData.brass = Mathf.Max(0, _pData.brass - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(42) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By still -
            case 7:
                if (_pData.still > 0)
                {
                    _pData.still = Mathf.Max(0, _pData.still - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(43) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By silver -
            case 8:
                if (_pData.silver > 0)
                {
                    _pData.silver = Mathf.Max(0, _pData.silver - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(44) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
            // By misril -
            case 9:
                if (_pData.misril > 0)
                {
                    _pData.misril = Mathf.Max(0, _pData.misril - itemCount);
                }
                tbuttonEvent.StateInfoView(_pData.playerName + " >> " + DataManager.MultiLanguage(45) + " " + itemCount.ToString() + " " + DataManager.MultiLanguage(245));
                tbuttonEvent.UiTextView();
                break;
        }
    }
}
