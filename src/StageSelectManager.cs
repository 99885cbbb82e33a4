/*
 * Drives the stage select screen: it reveals stage posters, clear marks and extra stage covers
 * from the saved stage level, lets the player put companions into two skill slots, and loads the
 * chosen stage's scene. All state lives on the PlayerData of the object tagged DataManager, found
 * once in Awake and written directly by the buttons. Start sets the texts, rebuilds the slots and
 * flags, then raises a stage level of 0 to 1; after that Update redraws the stage map every frame.
 * Every slot change ends in SkillImageChange, so the sprites follow the saved numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectManager : MonoBehaviour
{
    public int selectSkillNumber;

    /// <summary>
    /// Stage posters in stage order; SelectStage turns on the first stageLevel of them.
    /// </summary>
    public GameObject[] wanteds;

    /// <summary>
    /// clearMarks[k] is shown once stageLevel reaches k + 2, so with stageLevel 5 marks 0 to 3 are
    /// on and poster 4 has none yet.
    /// </summary>
    public GameObject[] clearMarks;
    public GameObject clearMarkLast;

    /// <summary>
    /// extraImages[0] to [4] are hidden, in turn, as stageLevel reaches 19 to 23.
    /// </summary>
    public GameObject[] extraImages;

    PlayerData _pData;

    /// <summary>
    /// Set in SkillMonIni when any of the five bought values equals 1. While it is false, slot 2
    /// stays at -1 and shows lockImage, the healing button skips slot 2, and ResetButton does
    /// nothing.
    /// </summary>
    public bool isSkill02Lock;
    public Image skill01BaseImage;
    public Image skill02BaseImage;
    public Image[] buttonBaseImage;
    public Sprite lockImage;
    /// <summary>
    /// Indexed by slot number: entry 0 is the empty-slot sprite and entries 1 to 6 match companion
    /// numbers 1 to 6, so at least seven sprites are needed.
    /// </summary>
    public Sprite[] skillMonImage;

    /// <summary>
    /// These flags stop one companion from filling both slots. SkillMonIni sets them from the saved
    /// slots when the screen opens, and ResetButton clears them.
    /// </summary>
    bool isHealing;
    bool isFire;
    bool isThender;
    bool isWind;
    bool isEarth;
    bool isIce;

    public Text[] languageText;

    void Awake()
    {
        // FindGameObjectWithTag returns null when no object has the tag, so the scene needs a
        // DataManager-tagged object carrying PlayerData or this line throws.
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();


    }
    // Use this for initialization
    void Start()
    {
        LanguageChange();
        SkillMonIni();

        // Start runs before the first Update, so a fresh save already shows the first poster on
        // the first frame.
        if(_pData.stageLevel == 0)
        {
            _pData.stageLevel = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        SelectStage();
    }

    /// <summary>
    /// With nothing bought, every visit forces slot 1 to healing (1) and slot 2 to locked (-1),
    /// whatever was saved.
    /// </summary>
    void SkillMonIni()
    {
        if (_pData.buyFireMon == 1 || _pData.buyThenderMon == 1 || _pData.buyWindMon == 1 ||
            _pData.buyEarthMon == 1 || _pData.buyIceMon == 1)
        {
            isSkill02Lock = true;
        }

        if (!isSkill02Lock)
        {
            _pData.skill01Number = 1;
            _pData.skill02Number = -1;

            SkillImageChange();
        }
        else if (isSkill02Lock)
        {
            // The flags are rebuilt from the saved slots, so a companion already in one slot
            // cannot fill the other.
            isHealing = _pData.skill01Number == 1 || _pData.skill02Number == 1;
            isFire = _pData.skill01Number == 2 || _pData.skill02Number == 2;
            isThender = _pData.skill01Number == 3 || _pData.skill02Number == 3;
            isWind = _pData.skill01Number == 4 || _pData.skill02Number == 4;
            isEarth = _pData.skill01Number == 5 || _pData.skill02Number == 5;
            isIce = _pData.skill01Number == 6 || _pData.skill02Number == 6;
            // A slot 2 still locked from an earlier visit is opened here: it ends at 0 (empty) and
            // the healing flag is set.
            if (_pData.skill02Number == -1)
            {
                isHealing = true;
                _pData.skill02Number = 1;
                _pData.skill02Number = 0;
            }
            SkillImageChange();
        }
    }

    public void VillageButton()
    {
        LoadingScreenManager.LoadScene(1);
    }

    /// <summary>
    /// Runs every frame and only turns posters and marks on and covers off, never back. Example
    /// with stageLevel 20: posters 0 to 19, clear marks 0 to 18, and extra covers 0 and 1 hidden.
    /// </summary>
    void SelectStage()
    {
        // wanteds must hold at least stageLevel entries, or this throws IndexOutOfRangeException.
        for (int i = 0; i < _pData.stageLevel; i++)
        {
            wanteds[i].SetActive(true);
        }



        if (_pData.stageLevel >= 2)
        {
            clearMarks[0].SetActive(true);
        }

        if (_pData.stageLevel >= 3)
        {
            clearMarks[1].SetActive(true);
        }

        if (_pData.stageLevel >= 4)
        {
            clearMarks[2].SetActive(true);
        }

        if (_pData.stageLevel >= 5)
        {
            clearMarks[3].SetActive(true);
        }

        if (_pData.stageLevel >= 6)
        {
            clearMarks[4].SetActive(true);
        }

        if (_pData.stageLevel >= 7)
        {
            clearMarks[5].SetActive(true);
        }

        if (_pData.stageLevel >= 8)
        {
            clearMarks[6].SetActive(true);
        }

        if (_pData.stageLevel >= 9)
        {
            clearMarks[7].SetActive(true);
        }

        if (_pData.stageLevel >= 10)
        {
            clearMarks[8].SetActive(true);
        }

        if (_pData.stageLevel >= 11)
        {
            clearMarks[9].SetActive(true);
        }

        if (_pData.stageLevel >= 12)
        {
            clearMarks[10].SetActive(true);
        }

        if (_pData.stageLevel >= 13)
        {
            clearMarks[11].SetActive(true);
        }

        if (_pData.stageLevel >= 14)
        {
            clearMarks[12].SetActive(true);
        }

        if (_pData.stageLevel >= 15)
        {
            clearMarks[13].SetActive(true);
        }

        if (_pData.stageLevel >= 16)
        {
            clearMarks[14].SetActive(true);
        }

        if (_pData.stageLevel >= 17)
        {
            clearMarks[15].SetActive(true);
        }

        if (_pData.stageLevel >= 18)
        {
            clearMarks[16].SetActive(true);
        }

        if(_pData.stageLevel >= 19)
        {
            clearMarks[17].SetActive(true);
            extraImages[0].SetActive(false);
        }

        if (_pData.stageLevel >= 20)
        {
            clearMarks[18].SetActive(true);
            extraImages[1].SetActive(false);
        }

        if (_pData.stageLevel >= 21)
        {
            clearMarks[19].SetActive(true);
            extraImages[2].SetActive(false);
        }

        if (_pData.stageLevel >= 22)
        {
            clearMarks[20].SetActive(true);
            extraImages[3].SetActive(false);
        }

        if (_pData.stageLevel >= 23)
        {
            clearMarks[21].SetActive(true);
            extraImages[4].SetActive(false);
        }

        // The checks stop at 24, so clearMarks needs 23 entries and levels above 24 add nothing.
        if (_pData.stageLevel >= 24)
        {
            clearMarks[22].SetActive(true);
        }
    }

    /// <summary>
    /// Each stage button loads a fixed build index: the eighteen main stages use 7 to 24 in order,
    /// and Extra01 to Extra05 use 38 to 42. Reordering scenes in the build settings changes which
    /// scene each button opens.
    /// </summary>
    public void GoblinHill01()
    {
        LoadingScreenManager.LoadScene(7);
    }

    public void GoblinHill02()
    {
        LoadingScreenManager.LoadScene(8);
    }

    public void GoblinHill03()
    {
        LoadingScreenManager.LoadScene(9);
    }

    public void DarkCave01()
    {
        LoadingScreenManager.LoadScene(10);
    }

    public void DarkCave02()
    {
        LoadingScreenManager.LoadScene(11);
    }

    public void DarkCave03()
    {
        LoadingScreenManager.LoadScene(12);
    }

    public void Cemetery01()
    {
        LoadingScreenManager.LoadScene(13);
    }

    public void Cemetery02()
    {
        LoadingScreenManager.LoadScene(14);
    }

    public void Cemetery03()
    {
        LoadingScreenManager.LoadScene(15);
    }

    public void Catacomb01()
    {
        LoadingScreenManager.LoadScene(16);
    }

    public void Catacomb02()
    {
        LoadingScreenManager.LoadScene(17);
    }

    public void Catacomb03()
    {
        LoadingScreenManager.LoadScene(18);
    }

    public void ForestofDeath01()
    {
        LoadingScreenManager.LoadScene(19);
    }

    public void ForestofDeath02()
    {
        LoadingScreenManager.LoadScene(20);
    }

    public void ForestofDeath03()
    {
        LoadingScreenManager.LoadScene(21);
    }

    public void RockMuntain01()
    {
        LoadingScreenManager.LoadScene(22);
    }

    public void RockMuntain02()
    {
        LoadingScreenManager.LoadScene(23);
    }

    public void RockMuntain03()
    {
        LoadingScreenManager.LoadScene(24);
    }

    public void Extra01()
    {
        LoadingScreenManager.LoadScene(38);
    }

    public void Extra02()
    {
        LoadingScreenManager.LoadScene(39);
    }

    public void Extra03()
    {
        LoadingScreenManager.LoadScene(40);
    }

    public void Extra04()
    {
        LoadingScreenManager.LoadScene(41);
    }

    public void Extra05()
    {
        LoadingScreenManager.LoadScene(42);
    }


    /// <summary>
    /// Healing has no bought check. The flag set after filling slot 1 keeps the slot 2 test from
    /// also firing, and that test also needs isSkill02Lock, so a locked slot 2 at -1 is never
    /// taken.
    /// </summary>
    public void SkillHealingMonButton()
    {
        if (_pData.skill01Number <= 0 && !isHealing)
        {
            _pData.skill01Number = 1;
            isHealing = true;
        }

        if (_pData.skill02Number <= 0 && !isHealing && isSkill02Lock)
        {
            _pData.skill02Number = 1;
            isHealing = true;
        }
        SkillImageChange();
    }

    /// <summary>
    /// Fire is number 2; the next four buttons follow the same pattern. Only a bought value of
    /// exactly 1 does anything.
    /// </summary>
    public void SkillFireMonButton()
    {
        if(_pData.buyFireMon == 0)
        {
            return;
        }

        if (_pData.buyFireMon == 1)
        {
            if (_pData.skill01Number <= 0 && !isFire)
            {
                _pData.skill01Number = 2;
                isFire = true;
            }

            // <= 0 also matches -1, but slot 2 stays at -1 only when nothing is bought, and then
            // this method has already returned.
            if (_pData.skill02Number <= 0&& !isFire)
            {
                _pData.skill02Number = 2;
                isFire = true;
            }
            SkillImageChange();
        }
    }

    public void SkillThenderMonButton()
    {
        if (_pData.buyThenderMon == 0)
        {
            return;
        }

        if (_pData.buyThenderMon == 1)
        {
            if (_pData.skill01Number <= 0 && !isThender)
            {
                _pData.skill01Number = 3;
                isThender = true;
            }

            if (_pData.skill02Number <= 0&& !isThender)
            {
                _pData.skill02Number = 3;
                isThender = true;
            }
            SkillImageChange();
        }

    }

    public void SkillWindMonButton()
    {
        if (_pData.buyWindMon == 0)
        {
            return;
        }

        if (_pData.buyWindMon == 1)
        {
            if (_pData.skill01Number <= 0 && !isWind)
            {
                _pData.skill01Number = 4;
                isWind = true;
            }

            if (_pData.skill02Number <= 0&& !isWind)
            {
                _pData.skill02Number = 4;
                isWind = true;
            }
            SkillImageChange();
        }

    }

    public void SkillEarthMonButton()
    {
        if (_pData.buyEarthMon == 0)
        {
            return;
        }

        if (_pData.buyEarthMon == 1)
        {
            if (_pData.skill01Number <= 0 && !isEarth)
            {
                _pData.skill01Number = 5;
                isEarth = true;
            }

            if (_pData.skill02Number <= 0 && !isEarth)
            {
                _pData.skill02Number = 5;
                isEarth = true;
            }
            SkillImageChange();
        }

    }

    /// <summary>
    /// Example: slot 1 holds 2 and slot 2 holds 0 when Ice is pressed; the slot 1 test fails and
    /// slot 2 becomes 6. Pressing Ice again changes nothing because isIce is now set.
    /// </summary>
    public void SkillIceMonButton()
    {
        if (_pData.buyIceMon == 0)
        {
            return;
        }

        if (_pData.buyIceMon == 1)
        {
            if (_pData.skill01Number <= 0 && !isIce)
            {
                _pData.skill01Number = 6;
                isIce = true;
            }

            if (_pData.skill02Number <= 0 && !isIce)
            {
                _pData.skill02Number = 6;
                isIce = true;
            }
            SkillImageChange();
        }

    }

    /// <summary>
    /// With nothing bought it returns early, so healing stays in slot 1 and slot 2 stays locked.
    /// </summary>
    public void ResetButton()
    {
        if (!isSkill02Lock)
        {
            return;
        }

        isHealing = false;
        isFire = false;
        isThender = false;
        isWind = false;
        isEarth = false;
        isIce = false;
        _pData.skill01Number = 0;
        _pData.skill02Number = 0;
        SkillImageChange();
    }

    /// <summary>
    /// Bought companions swap buttonBaseImage[1] to [5] to their own sprite. Each slot then shows
    /// the sprite whose index equals its number, and -1 shows lockImage on slot 2. Numbers outside
    /// these ranges leave the slot sprite as it was.
    /// </summary>
    void SkillImageChange()
    {
        if (_pData.buyFireMon == 1)
        {
            buttonBaseImage[1].sprite = skillMonImage[2];
        }

        if (_pData.buyThenderMon == 1)
        {
            buttonBaseImage[2].sprite = skillMonImage[3];
        }

        if (_pData.buyWindMon == 1)
        {
            buttonBaseImage[3].sprite = skillMonImage[4];
        }

        if (_pData.buyEarthMon == 1)
        {
            buttonBaseImage[4].sprite = skillMonImage[5];
        }

        if (_pData.buyIceMon == 1)
        {
            buttonBaseImage[5].sprite = skillMonImage[6];
        }

        if (_pData.skill01Number == 0)
        {
            skill01BaseImage.sprite = skillMonImage[0];
        }
        else if (_pData.skill01Number == 1)
        {
            skill01BaseImage.sprite = skillMonImage[1];
        }
        else if (_pData.skill01Number == 2)
        {
            skill01BaseImage.sprite = skillMonImage[2];
        }
        else if (_pData.skill01Number == 3)
        {
            skill01BaseImage.sprite = skillMonImage[3];
        }
        else if (_pData.skill01Number == 4)
        {
            skill01BaseImage.sprite = skillMonImage[4];
        }
        else if (_pData.skill01Number == 5)
        {
            skill01BaseImage.sprite = skillMonImage[5];
        }
        else if (_pData.skill01Number == 6)
        {
            skill01BaseImage.sprite = skillMonImage[6];
        }


        if (_pData.skill02Number == -1)
        {
            skill02BaseImage.sprite = lockImage;
        }
        else if (_pData.skill02Number == 0)
        {
            skill02BaseImage.sprite = skillMonImage[0];
        }
        else if (_pData.skill02Number == 1)
        {
            skill02BaseImage.sprite = skillMonImage[1];
        }
        else if (_pData.skill02Number == 2)
        {
            skill02BaseImage.sprite = skillMonImage[2];
        }
        else if (_pData.skill02Number == 3)
        {
            skill02BaseImage.sprite = skillMonImage[3];
        }
        else if (_pData.skill02Number == 4)
        {
            skill02BaseImage.sprite = skillMonImage[4];
        }
        else if (_pData.skill02Number == 5)
        {
            skill02BaseImage.sprite = skillMonImage[5];
        }
        else if (_pData.skill02Number == 6)
        {
            skill02BaseImage.sprite = skillMonImage[6];
        }
    }

    /// <summary>
    /// Each label gets its text from DataManager.MultiLanguage by key; entries 2 and 3 share one
    /// key. This writes indexes 0 to 27, so languageText needs 28 entries.
    /// </summary>
    public void LanguageChange()
    {
        languageText[0].text = DataManager.MultiLanguage(176);
        languageText[1].text = DataManager.MultiLanguage(247);
        languageText[2].text = DataManager.MultiLanguage(248);
        languageText[3].text = DataManager.MultiLanguage(248);
        languageText[4].text = DataManager.MultiLanguage(20);
        languageText[5].text = DataManager.MultiLanguage(21);
        languageText[6].text = DataManager.MultiLanguage(22);
        languageText[7].text = DataManager.MultiLanguage(23);
        languageText[8].text = DataManager.MultiLanguage(24);
        languageText[9].text = DataManager.MultiLanguage(25);
        languageText[10].text = DataManager.MultiLanguage(249);
        languageText[11].text = DataManager.MultiLanguage(250);
        languageText[12].text = DataManager.MultiLanguage(251);
        languageText[13].text = DataManager.MultiLanguage(252);
        languageText[14].text = DataManager.MultiLanguage(253);
        languageText[15].text = DataManager.MultiLanguage(254);
        languageText[16].text = DataManager.MultiLanguage(255);
        languageText[17].text = DataManager.MultiLanguage(256);
        languageText[18].text = DataManager.MultiLanguage(257);
        languageText[19].text = DataManager.MultiLanguage(258);
        languageText[20].text = DataManager.MultiLanguage(259);
        languageText[21].text = DataManager.MultiLanguage(260);
        languageText[22].text = DataManager.MultiLanguage(261);
        languageText[23].text = DataManager.MultiLanguage(262);
        languageText[24].text = DataManager.MultiLanguage(263);
        languageText[25].text = DataManager.MultiLanguage(264);
        languageText[26].text = DataManager.MultiLanguage(265);
        languageText[27].text = DataManager.MultiLanguage(266);

    }
}
