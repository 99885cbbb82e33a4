/*
 * A title screen that handles account creation, login, language choice and data reset. Start shows
 * the login window when start_Id is 0 and the menu buttons when it is 1. It picks a language from
 * the system when none was chosen by hand. Account and login requests post the typed or saved name
 * as a form field, and a network error is handled like success so play still continues. Language
 * and reset buttons write through PlayerData, PlayerPrefs and DataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleEvent : MonoBehaviour
{
    public GameObject buttons;
    public GameObject loginWindow;
    public GameObject cautionText;

    public GameObject languageWindow;
    public Text languageText;

    public Text cuationText;

    public InputField nameText;

    /// <summary>
    /// Copied from nameText every frame in Update, so the button handlers read the currently typed
    /// name.
    /// </summary>
    public string _name;
    string _men;

    private PlayerData _playerData;

    private bool isrecord;
    private bool islogin;
    /// <summary>
    /// True for the half second a caution message shows; ButtonCreate and StartButton ignore
    /// presses meanwhile, but ButtonLogin does not check it.
    /// </summary>
    private bool isbutton;

    public Text[] uiTexts;

    string host = "http://game-server.example/";

    string phplogin = "login.php";
    string phprecod = "record.php";

    // Use this for initialization
    private void Awake()
    {
        _playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

    void Start()
    {
        if (_playerData.start_Id == 0)
        {
            loginWindow.SetActive(true);
            buttons.SetActive(false);
            DataManager.InitializationData();
        }

        if (_playerData.start_Id == 1)
        {
            loginWindow.SetActive(false);
            buttons.SetActive(true);
        }

        // languageState 0 means no manual choice yet: Korean maps to 0, Japanese to 2, and English
        // or any other system language to 1.
        if (_playerData.languageState == 0)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                _playerData.selectLanguage = 0;
            }
            else if (Application.systemLanguage == SystemLanguage.English)
            {
                _playerData.selectLanguage = 1;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                _playerData.selectLanguage = 2;
            }
            else
            {
                _playerData.selectLanguage = 1;
            }
        }

        LanguageChange();
    }

    private void Update()
    {
        _name = nameText.text;
    }

    // 로그인 -
    IEnumerator LoginProcess(string name)
    {
        WWWForm from = new WWWForm();
        from.AddField("name", name);

        WWW send = new WWW(host + phplogin, from);
        yield return send;
        // Any reply counts here. If its text is the failure message, RecordProcessAgain registers
        // the name and then loads scene 1 itself; otherwise scene 1 loads below. A network error
        // loads scene 1 as well, so every path through LoginProcess reaches scene 1.
        if (send.error == null)
            {
                // The name logged in with, or recorded again below, is kept for the next start.
                _playerData.start_Id = 1;
                _playerData.playerName = name;
                DataManager.Save();

                //로그인에 실패한다면
                if (send.text == "Inconnect login or password")
                {
                    _men = "Inconnect login";
                    StartCoroutine(RecordProcessAgain(name));
                    islogin = false;
                }
                //로그인에 성공한다면
                else
                {
                    _men = "Succesfully login";
                    islogin = true;
                }

                if (islogin)
                {
                    LoadingScreenManager.LoadScene(1);
                }
            }
        if (send.error != null)
        {
            LoadingScreenManager.LoadScene(1);
        }
    }

    // 계성생성 -
    IEnumerator RecordProcess(string name)
    {
        // Stored data is reset before the request is sent, so a new account starts from initial
        // values whatever the reply.
        DataManager.InitializationData();

        WWWForm form = new WWWForm();
        form.AddField("name", name);

        WWW send = new WWW(host + phprecod, form);
        yield return send;
        // A reply matching the duplicate-name text shows a caution and keeps the login window
        // open. Any other reply, or a network error, saves start_Id 1 and the _name field, read
        // after the request returns, then switches to the menu buttons.
        if (send.error == null)
            {
                if (send.text == "login alerdy exists")
                {
                    _men = "Login Again";
                    StartCoroutine(CautionText(DataManager.MultiLanguage(273)));
                    isrecord = false;
                }
                else
                {
                    _men = "Succesfully Recording";
                    StartCoroutine(CautionText(DataManager.MultiLanguage(6)));
                    isrecord = true;
                }

                if (isrecord)
                {
                    _playerData.start_Id = 1;

                    _playerData.playerName = _name;
                    loginWindow.SetActive(false);
                    buttons.SetActive(true);
                    DataManager.Save();
                }
            }
        if (send.error != null)
        {
            _playerData.start_Id = 1;

            _playerData.playerName = _name;
            loginWindow.SetActive(false);
            buttons.SetActive(true);
            DataManager.Save();
        }
    }

    // 계성생성 -
    IEnumerator RecordProcessAgain(string name)
    {
        WWWForm form = new WWWForm();
        form.AddField("name", name);

        WWW send = new WWW(host + phprecod, form);
        // The reply is not inspected: once the request finishes, the menu is shown and scene 1
        // loads.
        yield return send;
        isrecord = true;
        if (isrecord)
        {
            loginWindow.SetActive(false);
            buttons.SetActive(true);
            LoadingScreenManager.LoadScene(1);
        }
    }

    /// <summary>
    /// Shows cuation in the caution box for 0.5 seconds and holds isbutton true for that whole
    /// time.
    /// </summary>
    IEnumerator CautionText(string cuation)
    {
        isbutton = true;
        cuationText.text = cuation;
        cautionText.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        cautionText.SetActive(false);
        isbutton = false;
    }

    public void ButtonLogin()
    {
        // An empty name does nothing here, whereas ButtonCreate shows a caution for it.
        if (_name == string.Empty)
        {
        }

        else
        {
            StartCoroutine(LoginProcess(_name));
        }
    }

    public void ButtonCreate()
    {
        if (isbutton)
        {
            return;
        }

        if (_name == string.Empty)
        {
            StartCoroutine(CautionText(DataManager.MultiLanguage(3)));
        }

        else
        {
            StartCoroutine(RecordProcess(_name));
        }
    }

    public void StartButton()
    {
        if (isbutton)
        {
            return;
        }

        if (!isbutton)
        {
            // Logs in with the name saved in PlayerData rather than the text in the input field.
            StartCoroutine(LoginProcess(_playerData.playerName));
        }
    }

    public void LanguageButton()
    {
        languageWindow.SetActive(true);
        buttons.SetActive(false);
    }

    public void CloseButton()
    {
        languageWindow.SetActive(false);
        buttons.SetActive(true);
    }

    /// <summary>
    /// Each language button sets languageState 1, so Start's system-language check is skipped while
    /// that value holds. It then relabels the UI at once and stores selectLanguage in PlayerPrefs.
    /// </summary>
    public void KoreaButton()
    {
        _playerData.languageState = 1;
        _playerData.selectLanguage = 0;
        LanguageChange();
        PlayerPrefs.SetInt("selectLanguage", _playerData.selectLanguage);
        PlayerPrefs.Save();
    }

    public void EnglishButton()
    {
        _playerData.languageState = 1;
        _playerData.selectLanguage = 1;
        LanguageChange();
        PlayerPrefs.SetInt("selectLanguage", _playerData.selectLanguage);
        PlayerPrefs.Save();
    }

    public void JapanButton()
    {
        _playerData.languageState = 1;
        _playerData.selectLanguage = 2;
        LanguageChange();
        PlayerPrefs.SetInt("selectLanguage", _playerData.selectLanguage);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// uiTexts must hold at least six entries; indices 2 and 5 receive the same string.
    /// </summary>
    public void LanguageChange()
    {
        uiTexts[0].text = DataManager.MultiLanguage(1);
        uiTexts[1].text = DataManager.MultiLanguage(2);
        uiTexts[2].text = DataManager.MultiLanguage(3);
        uiTexts[3].text = DataManager.MultiLanguage(5);
        uiTexts[4].text = DataManager.MultiLanguage(4);
        uiTexts[5].text = DataManager.MultiLanguage(3);
        // 언어 Text 설정 -
        languageText.text = DataManager.MultiLanguage(61);
    }

    /// <summary>
    /// Opens the same languageWindow as LanguageButton and hides the menu buttons.
    /// </summary>
    public void IniButton()
    {
        languageWindow.SetActive(true);
        buttons.SetActive(false);
    }

    public void YesButton()
    {
        StartCoroutine(IniData());
    }

    public void NoButton()
    {
        languageWindow.SetActive(false);
        buttons.SetActive(true);
    }

    /// <summary>
    /// Returns to the login window, then resets, loads and re-imports the data, each step one frame
    /// after the previous one.
    /// </summary>
    IEnumerator IniData()
    {
        languageWindow.SetActive(false);
        buttons.SetActive(false);
        loginWindow.SetActive(true);
        yield return null;
        DataManager.InitializationData();
        yield return null;
        DataManager.Load();
        yield return null;
        _playerData.PlayerDataImport();
    }

    /// <summary>
    /// Sets points to exactly 1000 rather than adding to them, and saves at once.
    /// </summary>
    public void TestPlusPoint()
    {
        _playerData.point = 1000;
        DataManager.Save();
    }

    /// <summary>
    /// buyAds becomes 1 and is saved immediately.
    /// </summary>
    public void TestNoAds()
    {
        _playerData.buyAds = 1;
        DataManager.Save();
    }
}
