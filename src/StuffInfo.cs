/*
 * Runs the material selling screen. Each of the twelve sell buttons removes one unit of a material
 * from the shared PlayerData and adds that material's gold price from its matching price field.
 * After every sale it plays the sound, redraws the counts and prices through StuffUiView, and
 * refreshes the player panel so the new gold total appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class StuffInfo : MonoBehaviour {
    public AudioClip aClip;
    AudioSource _aSource;

    PlayerData _pData;
    /// <summary>
    /// 판매화면과 UI
    /// </summary>
    public Text wood, leather, bone, till, horn, crystal, coal, brass, still, silver, misril, amethyst;
    /// <summary>
    /// Price labels indexed in the same order as the price fields, from wood at 0 to amethyst at
    /// 11.
    /// </summary>
    public Text[] stuffGold;
    public PlayerInfo pView;
    /// <summary>
    /// 재료 판매금액
    /// </summary>
    public int woodGold, leatherGold, boneGold, tillGold, hornGold, crystalGold, coalGold, brassGold, stillGold, silverGold, misrilGold, amethystGold;

    /// <summary>
    /// Uses the same PlayerData on the DataManager-tagged object as the other shop panels, so sales
    /// here change the stock the smithy checks.
    /// </summary>
    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _aSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Redraws on each opening because counts may have changed while the panel was hidden.
    /// </summary>
    void OnEnable()
    {
        StuffUiView();
        pView.PlayerUiView();
    }

    #region 재료판매
    /// <summary>
    /// Sells exactly one wood per call. At zero or below it returns early, so repeated presses
    /// cannot push a positive count below zero. With woodGold 5 and 3 wood, one press leaves 2 wood
    /// and adds 5 gold.
    /// </summary>
    public void SellWood()
    {
        if (_pData.wood <= 0)
            return;
        _pData.wood--;
        _pData.gold += woodGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    /// <summary>
    /// Same pattern as SellWood for leather. Every other sell method repeats it with its own
    /// material and price field.
    /// </summary>
    public void SellLeather()
    {
        if (_pData.leather <= 0)
            return;
        _pData.leather--;
        _pData.gold += leatherGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellBone()
    {
        if (_pData.bone <= 0)
            return;
        _pData.bone--;
        _pData.gold += boneGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellTill()
    {
        if (_pData.till <= 0)
            return;
        _pData.till--;
        _pData.gold += tillGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellHorn()
    {
        if (_pData.horn <= 0)
            return;
        _pData.horn--;
        _pData.gold += hornGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellCrystal()
    {
        if (_pData.crystal <= 0)
            return;
        _pData.crystal--;
        _pData.gold += crystalGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellCoal()
    {
        if (_pData.coal <= 0)
            return;
        _pData.coal--;
        _pData.gold += coalGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellBrass()
    {
        if (_pData.brass <= 0)
            return;
        _pData.brass--;
        _pData.gold += brassGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellStill()
    {
        if (_pData.still <= 0)
            return;
        _pData.still--;
        _pData.gold += stillGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellSilver()
    {
        if (_pData.silver <= 0)
            return;
        _pData.silver--;
        _pData.gold += silverGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void SellMisril()
    {
        if (_pData.misril <= 0)
            return;
        _pData.misril--;
        _pData.gold += misrilGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }

    public void Sellamethyst()
    {
        if (_pData.amethyst <= 0)
            return;
        _pData.amethyst--;
        _pData.gold += amethystGold;
        _aSource.PlayOneShot(aClip);
        StuffUiView();

        pView.PlayerUiView();
    }
    #endregion

    /// <summary>
    /// Counts are read fresh from PlayerData. Each price label is the price followed by a space and
    /// a localized suffix string.
    /// </summary>
    void StuffUiView()
    {
        wood.text = _pData.wood.ToString();
        leather.text = _pData.leather.ToString();
        bone.text = _pData.bone.ToString();
        till.text = _pData.till.ToString();
        horn.text = _pData.horn.ToString();
        crystal.text = _pData.crystal.ToString();
        coal.text = _pData.coal.ToString();
        brass.text = _pData.brass.ToString();
        still.text = _pData.still.ToString();
        silver.text = _pData.silver.ToString();
        misril.text = _pData.misril.ToString();
        amethyst.text = _pData.amethyst.ToString();

        stuffGold[0].text = woodGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[1].text = leatherGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[2].text = boneGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[3].text = tillGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[4].text = hornGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[5].text = crystalGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[6].text = coalGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[7].text = brassGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[8].text = stillGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[9].text = silverGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[10].text = misrilGold.ToString() +" "+ DataManager.MultiLanguage(47);
        stuffGold[11].text = amethystGold.ToString() +" "+ DataManager.MultiLanguage(47);
    }
}
