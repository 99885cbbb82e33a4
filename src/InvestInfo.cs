/*
 * Runs a four-period investment panel whose state is PlayerData.investCount, where 5 means no
 * round is running and 1–4 are periods. When CompletionCheck is called at 5 with enough gold, it
 * takes the stake, rolls four table rows and stores the running totals presult01–presult04.
 * OnEnable recomputes the stake and redraws the panel for the current count. CompletionCheck at
 * period 4, once OnEnable has shown text 139, pays out presult04 and returns the count to 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvestInfo : MonoBehaviour
{
    public AudioClip[] aClip;
    AudioSource _aSource;

    public int playerInvestMoney;

    public Text currentStateMoney;

    public Text dialog;

    public Text questText;

    public Text periodText;

    public Text resultMoneyText;

    public Text dumMoneyText;

    public Text completionText;
    public GameObject warning;

    public Button buttonOnOff;

    public PlayerInfo pView;

    /// <summary>
    /// Each per-period gain is the stake divided by a row's investPecent with integer division,
    /// e.g. 500 / 10 = 50 and 500 / 30 = 16; a zero investPecent throws DivideByZeroException.
    /// </summary>
    public int resultMoney, investMoney,
        p01Money, p02Money,
        p03Money, p04Money;
    PlayerData _pData;

    void Awake()
    {
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _aSource = GetComponent<AudioSource>();
    }



    void OnEnable()
    {
        // Stake is 300 plus 50 per player level, e.g. level 4 gives 500.
        InvestMoneyCalculation(); //투자 할 돈 산출.
        investMoney = 0;

        investMoney = playerInvestMoney;
        dumMoneyText.text = investMoney.ToString();
        dialog.text = DataManager.MultiLanguage(132);
        //UI를 보여주는 것에 따라 UI의 각각 분기가 달라집니다.

        buttonOnOff.enabled = true;
        // Rows are indexed pNum - 1; CompletionCheck rolls pNum from 1 to 20, so the table needs
        // at least 20 rows. The gains here use the current stake, while the presult totals were
        // fixed when the round began.
        if (_pData.investCount != 5)
        {
            Debug.Log("inverst");
            p01Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p01Num - 1].investPecent;
            p02Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p02Num - 1].investPecent;
            p03Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p03Num - 1].investPecent;
            p04Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p04Num - 1].investPecent;
        }
        if (_pData.investCount == 5)
        {
            completionText.text = DataManager.MultiLanguage(136);
            periodText.text = string.Empty;
            currentStateMoney.text = string.Empty;
            questText.text = DataManager.MultiLanguage(133);
            resultMoneyText.text = "0";

        }
        //첫번째 투자 일 때
        if (_pData.investCount == 1)
        {
            periodText.text = "1" + DataManager.MultiLanguage(138);

            completionText.text = DataManager.MultiLanguage(137);
            // Quest text key is 143 + pNum - 1, so pNum 1–20 maps to keys 143–162.
            questText.text = DataManager.MultiLanguage(143 + _pData.p01Num - 1);
            dumMoneyText.text = investMoney.ToString();


            //결과값 비교하여 단순 증감 검색.
            if (_pData.presult01 > investMoney)
            {
                resultMoneyText.color = Color.green;
                resultMoneyText.text = _pData.presult01.ToString();

            }
            if (_pData.presult01 < investMoney)
            {
                resultMoneyText.color = Color.red;
                resultMoneyText.text = _pData.presult01.ToString();
            }
            // Zero counts as a gain: values of 0 or more are green with an up arrow, negatives red
            // with a down arrow.
            if (p01Money >= 0)
            {
                currentStateMoney.color = Color.green;
                currentStateMoney.text = p01Money.ToString() + " ↑";
            }
            else if (p01Money < 0)
            {
                currentStateMoney.color = Color.red;
                currentStateMoney.text = p01Money.ToString() + " ↓";
            }
        }

        //두번째 투자 일 때
        if (_pData.investCount == 2)
        {
            periodText.text = "2" + DataManager.MultiLanguage(138);

            completionText.text = DataManager.MultiLanguage(137);
            questText.text = DataManager.MultiLanguage(143 + _pData.p02Num - 1);


            //결과값 비교하여 단순 증감 검색.
            if (_pData.presult02 > investMoney)
            {
                resultMoneyText.color = Color.green;
                resultMoneyText.text = _pData.presult02.ToString();

            }
            if (_pData.presult02 < investMoney)
            {
                resultMoneyText.color = Color.red;
                resultMoneyText.text = _pData.presult02.ToString();
            }
            if (p02Money >= 0)
            {
                currentStateMoney.color = Color.green;
                currentStateMoney.text = p02Money.ToString() + " ↑";
            }
            else if (p02Money < 0)
            {
                currentStateMoney.color = Color.red;
                currentStateMoney.text = p02Money.ToString() + " ↓";
            }
        }

        //세번째 투자 일 때
        if (_pData.investCount == 3)
        {
            periodText.text = "3" + DataManager.MultiLanguage(138);

            completionText.text = DataManager.MultiLanguage(137);
            questText.text = DataManager.MultiLanguage(143 + _pData.p03Num - 1);


            //결과값 비교하여 단순 증감 검색.
            if (_pData.presult03 > investMoney)
            {
                resultMoneyText.color = Color.green;
                resultMoneyText.text = _pData.presult03.ToString();

            }
            if (_pData.presult03 < investMoney)
            {
                resultMoneyText.color = Color.red;
                resultMoneyText.text = _pData.presult03.ToString();
            }
            if (p03Money >= 0)
            {
                currentStateMoney.color = Color.green;
                currentStateMoney.text = p03Money.ToString() + " ↑";
            }
            else if (p03Money < 0)
            {
                currentStateMoney.color = Color.red;
                currentStateMoney.text = p03Money.ToString() + " ↓";
            }
        }

        //네번째 투자 일 때
        if (_pData.investCount == 4)
        {
            periodText.text = "4" + DataManager.MultiLanguage(138);

            // Period 4 shows text 139 instead of 137; CompletionCheck compares against it to
            // recognise the final period.
            completionText.text = DataManager.MultiLanguage(139);
            questText.text = DataManager.MultiLanguage(143 + _pData.p04Num - 1);


            //결과값 비교하여 단순 증감 검색.
            if (_pData.presult04 > investMoney)
            {
                resultMoneyText.color = Color.green;
                resultMoneyText.text = _pData.presult04.ToString();

            }
            if (_pData.presult04 < investMoney)
            {
                resultMoneyText.color = Color.red;
                resultMoneyText.text = _pData.presult04.ToString();
            }
            if (p04Money >= 0)
            {
                currentStateMoney.color = Color.green;
                currentStateMoney.text = p04Money.ToString() + " ↑";
            }
            else if (p04Money < 0)
            {
                currentStateMoney.color = Color.red;
                currentStateMoney.text = p04Money.ToString() + " ↓";
            }
        }
        // Refreshes the player UI so gold changes are shown.
        pView.PlayerUiView();
    }



    void InvestMoneyCalculation()
    {
        playerInvestMoney = 300 + _pData.playerLevel * 50;
    }



    /// <summary>
    /// Branch order matters. The start branch runs first and sets text 137, so a round just started
    /// never reaches the low-gold warning below. The payout block then tests the count again, which
    /// is 1 after a start, so a start and a payout never happen in one call.
    /// </summary>
    public void CompletionCheck()
    {

        // Not enough gold for the stake: show the warning and change nothing.
        if (_pData.gold < investMoney && _pData.investCount == 5)
        {
            warning.SetActive(true);
            return;
        }
        if (_pData.gold >= investMoney && _pData.investCount == 5)
        {
            _aSource.PlayOneShot(aClip[0]);
            //보유금에서 투자금 만큼 빼준다.
            _pData.investCount = 1;
            _pData.gold -= investMoney;

            completionText.text = DataManager.MultiLanguage(137);
            questText.text = DataManager.MultiLanguage(133);
            resultMoneyText.text = investMoney.ToString();


            // Integer Random.Range excludes the maximum, so each pick is 1 to 20.
            _pData.p01Num = Random.Range(1, 21);
            _pData.p02Num = Random.Range(1, 21);
            _pData.p03Num = Random.Range(1, 21);
            _pData.p04Num = Random.Range(1, 21);

            p01Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p01Num - 1].investPecent;
            p02Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p02Num - 1].investPecent;
            p03Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p03Num - 1].investPecent;
            p04Money = investMoney / DataManager.Instance.investLevelData.investlist[_pData.p04Num - 1].investPecent;



            // Running totals, e.g. stake 500 with gains 50, -25, 100 and 20 gives 550, 525, 625
            // and 645. Paying out 645 after the 500 deduction leaves the player 145 ahead.
            _pData.presult01 = investMoney + p01Money;
            _pData.presult02 = _pData.presult01 + p02Money;
            _pData.presult03 = _pData.presult02 + p03Money;
            _pData.presult04 = _pData.presult03 + p04Money;

        }

        // Warns when the panel is not in a running period and gold is below 60, such as after a
        // payout sets text 140.
        if (completionText.text != DataManager.MultiLanguage(137) && completionText.text != DataManager.MultiLanguage(139) && _pData.gold < 60) //완료가 된 상태에서 투자시도.
        {
            warning.SetActive(true);
        }

        if (_pData.investCount == 4 && completionText.text == DataManager.MultiLanguage(139)) //투자의 과정이 다 끝났을 때.
        {
            _aSource.PlayOneShot(aClip[1]);
            currentStateMoney.text = string.Empty;

            _pData.investCount = 5;
            _pData.gold += _pData.presult04;
            // A large enough negative total could push gold below zero, so it is clamped to 0.
            if (_pData.gold <= 0)
            {
                _pData.gold = 0;
            }
            investMoney = 0;
            resultMoney = 0;
            p01Money = 0;
            p02Money = 0;
            p03Money = 0;
            p04Money = 0;

            _pData.presult01 = 0;
            _pData.presult02 = 0;
            _pData.presult03 = 0;
            _pData.presult04 = 0;

            investMoney = 0;


            completionText.text = DataManager.MultiLanguage(140);
            periodText.text = string.Empty;
            questText.text = DataManager.MultiLanguage(141);
            resultMoneyText.color = Color.white;
            dumMoneyText.color = Color.white;
            resultMoneyText.text = "0";
            dumMoneyText.text = "0";
            // Blocks further presses until the next OnEnable re-enables the button.
            buttonOnOff.enabled = false;
        }

        pView.PlayerUiView();
    }
}
