/*
 * Every frame sets the bar's fill to currentExp divided by MaxExp, read from the PlayerData on the
 * DataManager-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpInfo : MonoBehaviour
{

    public Image expBar;

    PlayerData _pData;

    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }



    void Update()
    {
        expBar.fillAmount = (float)_pData.currentExp / (float)_pData.MaxExp;
    }
}
