/*
 * Runs the leaderboard window. Enabling it shows a loading state and the player's own name, gold
 * and level, then starts a coroutine that posts the player's gold and comment and downloads the
 * list. When both requests succeed, the reply is split on commas into ranker. InitItem then clones
 * one row prefab per triple under scrollContents, choosing a tier from the row's position. The
 * same pass finds the player's own name to set the rank, class text, bonus text and
 * playerData.playerClass. Closing the window, the refresh button and the comment button clear the
 * rows through ReItem; RankingCalculation builds without clearing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Posts the player's record, downloads a comma-separated list of name, gold and comment triples,
/// fills one row per entry (at most 200) and sets the player's own class from their position in
/// that list.
/// </summary>
public class Ranking : MonoBehaviour
{
    /// <summary>
    /// Tier emblems picked by list position; indexes 0 to 10 are used, one per tier, from first
    /// place down to 168th and below.
    /// </summary>
    public Sprite[] classImages;
    public Scrollbar sBar;
    public GameObject loadingText;
    public GameObject warningText;
    public GameObject rankWindow;
    public GameObject playerInfo;
    public Text playerRank;
    public Text playerName;
    public Text playerGold;
    public Text playerLevel;
    public Text PlayerClass;
    public Text playerBonus;
    public InputField inputText;
    /// <summary>
    /// Flat reply from the ranking page: entries 3n, 3n+1 and 3n+2 hold the name, gold and comment
    /// for position n+1.
    /// </summary>
    public string[] ranker;
    /// <summary>
    /// Row prefab cloned once per entry; InitItem looks up its children by name, so it must have
    /// Text_Rank, Text_Name, Text_Gold, Text_Mant, Text_Class and Class_Image.
    /// </summary>
    public GameObject item;
    /// <summary>
    /// Parent of every row; ReItem destroys all of its children.
    /// </summary>
    public GameObject scrollContents;
    //플레이어 정보 담아두기
    PlayerData playerData;
    //gold 전달용
    string _men;

    //php파일로 보낼 변수
    private bool isLoading = false;
    //웹호스팅 주소
    private string host = "http://rankserver.example/";
    //php파일 
    private string phplogin = "login.php";
    private string phprecod = "record.php";
    // Use this for initialization
    void Awake()
    {
        //플레이어 정보 로드
        playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void OnEnable()
    {
        //로딩창 켜두기
        loadingText.SetActive(true);
        // The player's panel stays hidden until the download finishes and gets local values now;
        // rank and class are filled later by InitItem.
        playerInfo.SetActive(false);
        playerName.text = playerData.playerName;
        playerGold.text = playerData.gold.ToString();
        playerLevel.text = playerData.playerLevel.ToString();
        StartCoroutine(RankingProcess());
    }
    void OnDisable()
    {
        // Closing resets the warning and panel and removes the rows, so the next opening starts
        // from an empty list.
        warningText.SetActive(false);
        playerInfo.SetActive(true);
        ReItem();
    }
    /// <summary>
    /// Starts a run without calling ReItem, so rows from an earlier run stay and the new rows are
    /// added after them.
    /// </summary>
    public void RankingCalculation()
    {
        StartCoroutine(RankingProcess());
    }

    //랭킹계산 코루틴
    IEnumerator RankingProcess()
    {
        //동시에 로딩창 켜두기 오프하기
        // A warning left from an earlier failed fetch is cleared; it shows again only if this one fails.
        warningText.SetActive(false);
        // The list request is created only after the post has completed, because the coroutine
        // yields on the post first.
        WWWForm insertData = new WWWForm();
        insertData.AddField("name", playerData.playerName);
        insertData.AddField("value", playerData.gold);
        insertData.AddField("coment", playerData.playerMant);
        WWW insir = new WWW(host + "insirir.php", insertData);
        yield return insir;
        WWW rankdata = new WWW(host + "Ranking.php");
        yield return rankdata;
        // The warning shows when either request fails; the rows are built only when both succeed.
        if (insir.error != null || rankdata.error != null)
        {
            warningText.SetActive(true);
        }
        if(insir.error == null && rankdata.error == null)
        {
            // Splitting on commas means a comma inside a name or comment would shift every later
            // field into the next triple.
            ranker = rankdata.text.Split(',');

            InitItem();
        }
        // The loading text clears and the player's own panel shows again only once the list
        // download is complete, even after a failed request.
        if (rankdata.progress >= 1)
        {
            loadingText.SetActive(false);
            playerInfo.SetActive(true);
        }
        // Waits one second after the rows are added, then sets the scrollbar value to 1.
        yield return new WaitForSeconds(1);
        sBar.value = 1;
    }

    //랭킹창에 아이템 생성
    void InitItem()
    {

        // One row per name, gold and comment triple in ranker, at most 200 rows.
        for(int a = 0; a < 200 && a < ranker.Length / 3; a++)
        {
            // Row count is a whole division: a reply of 7 fields gives 7 / 3 = 2 rows, and the
            // leftover field is ignored.
            GameObject rankItem = Instantiate(item, new Vector3(0, 0, 0), Quaternion.identity);
            // Assigning parent keeps the world scale, so local scale is set back to 1 after
            // parenting.
            rankItem.transform.parent = scrollContents.transform;
            rankItem.transform.localScale = new Vector3(1, 1, 1);
            Text rank = rankItem.transform.Find("Text_Rank").GetComponent<Text>();
            Text name = rankItem.transform.Find("Text_Name").GetComponent<Text>();
            Text gold = rankItem.transform.Find("Text_Gold").GetComponent<Text>();
            Text mant = rankItem.transform.Find("Text_Mant").GetComponent<Text>();
            Text classUpBonus = rankItem.transform.Find("Text_Class").GetComponent<Text>();
            Image classImage = rankItem.transform.Find("Class_Image").GetComponent<Image>();
            
            // Position is 1-based. The tier checks reparse this text against the ranges 1, 2–3,
            // 4–6, 7–11, 12–22, 23–38, 39–59, 60–85, 86–116, 117–167, and 168 and over.
            rank.text = (a+1).ToString();
            name.text = ranker[(a * 3)].ToString();
            gold.text = ranker[(a * 3 + 1)].ToString();
            mant.text = ranker[(a * 3 + 1 + 1)].ToString();
            if (int.Parse(rank.text) == 1)
            {
                // Each tier pairs a localized label with its bonus number and the emblem of the
                // same index. For example, position 5 falls in 4–6, so the row shows text 179 with
                // +16 and classImages[2].
                classUpBonus.text = DataManager.MultiLanguage(177) + "   +25";
                classImage.sprite = classImages[0];
            } else if (int.Parse(rank.text) > 1 && int.Parse(rank.text) <= 3)
            {
                classUpBonus.text = DataManager.MultiLanguage(178) + "     +20";
                classImage.sprite = classImages[1];
            }
            else if (int.Parse(rank.text) > 3 && int.Parse(rank.text) <= 6)
            {
                classUpBonus.text = DataManager.MultiLanguage(179) + "   +16";
                classImage.sprite = classImages[2];
            }
            else if (int.Parse(rank.text) > 6 && int.Parse(rank.text) <= 11)
            {
                classUpBonus.text = DataManager.MultiLanguage(180) + "   +13";
                classImage.sprite = classImages[3];
            }
            else if (int.Parse(rank.text) > 11 && int.Parse(rank.text) <= 22)
            {
                classUpBonus.text = DataManager.MultiLanguage(181) + "   +11";
                classImage.sprite = classImages[4];
            }
            else if (int.Parse(rank.text) > 22 && int.Parse(rank.text) <= 38)
            {
                classUpBonus.text = DataManager.MultiLanguage(182) + "   +9";
                classImage.sprite = classImages[5];
            }
            else if (int.Parse(rank.text) > 38 && int.Parse(rank.text) <= 59)
            {
                classUpBonus.text = DataManager.MultiLanguage(183) + "   +7";
                classImage.sprite = classImages[6];
            }
            else if(int.Parse(rank.text) > 59 && int.Parse(rank.text) <= 85)
            {
                classUpBonus.text = DataManager.MultiLanguage(184) + "   +5";
                classImage.sprite = classImages[7];
            }
            else if(int.Parse(rank.text) > 85 && int.Parse(rank.text) <= 116)
            {
                classUpBonus.text = DataManager.MultiLanguage(185) + "   +3";
                classImage.sprite = classImages[8];
            }
            else if(int.Parse(rank.text) > 116 && int.Parse(rank.text) <= 167)
            {
                classUpBonus.text = DataManager.MultiLanguage(186) + "   +2";
                classImage.sprite = classImages[9];
            }else if(int.Parse(rank.text) > 167)
            {
                // From 168 onward the row shows only the label, with no bonus number; rows stop at
                // 200.
                classUpBonus.text = DataManager.MultiLanguage(187);
                classImage.sprite = classImages[10];
            }
        }

        // The player's position is searched across the whole list, not just the 200 shown rows, so
        // a player at position 250 still gets class 11.
        for (int b = 0; b < ranker.Length / 3; b++)
        {
            foreach (var ran in ranker)
            {
                // The test does not use the inner loop's element, so it runs once per array entry
                // with the same outcome. If the name appears more than once, the last match sets
                // the values. If it is absent, the rank, class and bonus texts and playerClass
                // keep their previous values.
                if (ranker[(b * 3)] == playerData.playerName)
                {
                    playerRank.text = (b + 1).ToString();
                    if (int.Parse(playerRank.text) == 1)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(177);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +25G";
                        // playerClass runs from 1 for first place to 11 for position 168 and
                        // below, in the same tier order as the rows.
                        playerData.playerClass = 1;
                    }
                    else if (int.Parse(playerRank.text) > 1 && int.Parse(playerRank.text) <= 3)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(178);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +20G";
                        playerData.playerClass = 2;
                    }
                    else if (int.Parse(playerRank.text) > 3 && int.Parse(playerRank.text) <= 6)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(179);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +16G";
                        playerData.playerClass = 3;
                    }
                    else if (int.Parse(playerRank.text) > 6 && int.Parse(playerRank.text) <= 11)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(180);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +13G";
                        playerData.playerClass = 4;
                    }
                    else if (int.Parse(playerRank.text) > 11 && int.Parse(playerRank.text) <= 22)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(181);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +11G";
                        playerData.playerClass = 5;
                    }
                    else if (int.Parse(playerRank.text) > 22 && int.Parse(playerRank.text) <= 38)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(182);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +9G";
                        playerData.playerClass = 6;
                    }
                    else if (int.Parse(playerRank.text) > 38 && int.Parse(playerRank.text) <= 59)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(183);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +7G";
                        playerData.playerClass = 7;
                    }
                    else if (int.Parse(playerRank.text) > 59 && int.Parse(playerRank.text) <= 85)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(184);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +5G";
                        playerData.playerClass = 8;
                    }
                    else if (int.Parse(playerRank.text) > 85 && int.Parse(playerRank.text) <= 116)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(185);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +3G";
                        playerData.playerClass = 9;
                    }
                    else if (int.Parse(playerRank.text) > 116 && int.Parse(playerRank.text) <= 167)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(186);
                        playerBonus.text = DataManager.MultiLanguage(188) + " +2G";
                        playerData.playerClass = 10;
                    }
                    else if (int.Parse(playerRank.text) > 167)
                    {
                        PlayerClass.text = DataManager.MultiLanguage(187);
                        // The lowest tier uses a separate bonus text instead of a gold amount.
                        playerBonus.text = DataManager.MultiLanguage(189);
                        playerData.playerClass = 11;
                    }
                }
            }
        }
    }
    void ReItem()
    {
        // childCount is read once before destroying anything. Destroy takes effect at the end of
        // the frame, so child indexes stay valid for the whole loop.
        for(int a = scrollContents.transform.childCount,b = 0; b < a; b++)
        {
            Destroy(scrollContents.transform.GetChild(b).gameObject);
        }
    }
    public void ReRankProcessButton()
    {
        ReItem();
        StartCoroutine(RankingProcess());
    }

    public void InputMentButton()
    {
        // An empty comment sends nothing and leaves the list as it is.
        if(inputText.text == string.Empty)
        {
            return;
        }
        // Insirr stores the new comment in playerData before its first yield, so the
        // RankingProcess started next posts the new comment as well; both requests are then in
        // flight together.
        StartCoroutine(Insirr());
        ReItem();
        StartCoroutine(RankingProcess());
    }
    IEnumerator Insirr()
    {
        // Posts the same three fields as RankingProcess, taking the comment from the input field;
        // the result is never checked.
        WWWForm insertData = new WWWForm();
        insertData.AddField("name", playerData.playerName);
        insertData.AddField("value", playerData.gold);
        playerData.playerMant = inputText.text;
        insertData.AddField("coment", playerData.playerMant);
        WWW insir = new WWW(host + "insirir.php", insertData);
        yield return insir;
    }
}
