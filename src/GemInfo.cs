/*
 * Sells the player's gems and jewelry for gold, one piece per button press. Each of the twelve
 * handlers checks that the matching PlayerData count is above zero, removes one, adds that item's
 * inspector-set gold value, plays the sale clip, and then redraws this panel and the PlayerInfo
 * panel through pView. PlayerData is found by the "DataManager" tag in Awake, and the panel
 * redraws itself on every enable. All twelve items share one index order: ruby, emerald, sappire,
 * then ring, bracelet and necklace in the same three colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemInfo : MonoBehaviour
{
    public AudioClip aClip;
    private AudioSource _aSource;
    private PlayerData _pData;
    // GEM Texts
    public Text[] gemGold;
    public Text[] gemCount;
    //  Class View
    public PlayerInfo pView;
    //SELL GOLD
    public int rubyGold;
    /// <summary>
    /// Like rubyGold, each price is added to PlayerData.gold on a sale and is also printed by
    /// GemUiView, so one inspector value sets both the payout and the label.
    /// </summary>
    public int emeraldGold;
    public int sappireGold;
    public int rubyRingGold;
    public int emeraldRingGold;
    public int sappirRingGold;
    public int rubyBraceletGold;
    public int emeraldBraceletGold;
    public int sappirBraceletGold;
    public int rubyNecklaceGold;
    public int emeraldNecklaceGold;
    public int sappirNecklaceGold;

    private void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _aSource = GetComponent<AudioSource>();
    }
    void OnEnable()
    {
        GemUiView();
        // Redrawing both panels on enable makes counts changed elsewhere while the panel was
        // hidden appear when it opens.
        pView.PlayerUiView();
    }
    public void RubyButton()
    {
        // Example: with ruby at 2 and rubyGold at 50, one press leaves ruby at 1 and raises gold
        // by 50. At 0, nothing happens: no sound plays and the UI is not redrawn.
        if(_pData.ruby > 0)
        {
            _pData.ruby -= 1;
            _pData.gold += rubyGold;
            _aSource.PlayOneShot(aClip);
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void EmeraldButton()
    {
        if (_pData.emerald > 0)
        {
            _pData.emerald -= 1;
            _pData.gold += emeraldGold;
            _aSource.PlayOneShot(aClip);
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void SappirButton()
    {
        if (_pData.sappire > 0)
        {
            _pData.sappire -= 1;
            _pData.gold += sappireGold;
            _aSource.PlayOneShot(aClip);
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void RubyRingButton()
    {
        if (_pData.rubyRing > 0)
        {
            // From the rings onward the clip plays before the counts change; the order has no
            // effect on the stored values.
            _aSource.PlayOneShot(aClip);
            _pData.rubyRing -= 1;
            _pData.gold += rubyRingGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void EmeraldRingButton()
    {
        if (_pData.emeraldRing > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.emeraldRing -= 1;
            _pData.gold += emeraldRingGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void SappirRingButton()
    {
        if (_pData.sappirRing > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.sappirRing -= 1;
            _pData.gold += sappirRingGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void RubyBraceletButton()
    {
        if (_pData.rubyBrtacelet > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.rubyBrtacelet -= 1;
            _pData.gold += rubyBraceletGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void EmeraldBraceletButton()
    {
        if (_pData.emeraldBrtacelet > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.emeraldBrtacelet -= 1;
            _pData.gold += emeraldBraceletGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void SappirBraceletButton()
    {
        if (_pData.sappirBrtacelet > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.sappirBrtacelet -= 1;
            _pData.gold += sappirBraceletGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void RubyNecklaceButton()
    {
        if (_pData.rubyNacklace > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.rubyNacklace -= 1;
            _pData.gold += rubyNecklaceGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void EmeraldNecklaceButton()
    {
        if (_pData.emeraldNacklace > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.emeraldNacklace -= 1;
            _pData.gold += emeraldNecklaceGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    public void SappirNecklaceButton()
    {
        if (_pData.sappirNacklace > 0)
        {
            _aSource.PlayOneShot(aClip);
            _pData.sappirNacklace -= 1;
            _pData.gold += sappirNecklaceGold;
            GemUiView();
            pView.PlayerUiView();
        }
    }
    /// <summary>
    /// Rewrites all 24 labels on every call, so any caller can use it after a change without
    /// knowing which item moved.
    /// </summary>
    private void GemUiView()
    {
        // Counts are read from PlayerData on each call, so the text always shows the current
        // stored values.
        gemCount[0].text = _pData.ruby.ToString();
        gemCount[1].text = _pData.emerald.ToString();
        gemCount[2].text = _pData.sappire.ToString();
        gemCount[3].text = _pData.rubyRing.ToString();
        gemCount[4].text = _pData.emeraldRing.ToString();
        gemCount[5].text = _pData.sappirRing.ToString();
        gemCount[6].text = _pData.rubyBrtacelet.ToString();
        gemCount[7].text = _pData.emeraldBrtacelet.ToString();
        gemCount[8].text = _pData.sappirBrtacelet.ToString();
        gemCount[9].text = _pData.rubyNacklace.ToString();
        gemCount[10].text = _pData.emeraldNacklace.ToString();
        gemCount[11].text = _pData.sappirNacklace.ToString();

        // Each price label is the gold amount, a space, then the localized shop_gold word, for
        // example 50 followed by that word.
        gemGold[0].text = rubyGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[1].text = emeraldGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[2].text = sappireGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[3].text = rubyRingGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[4].text = emeraldRingGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[5].text = sappirRingGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[6].text = rubyBraceletGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[7].text = emeraldBraceletGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[8].text = sappirBraceletGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[9].text = rubyNecklaceGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[10].text = emeraldNecklaceGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
        gemGold[11].text = sappirNecklaceGold.ToString() + " " + DataManager.MultiLanguage((int)_MultiLanguage.shop_gold);
    }
}
