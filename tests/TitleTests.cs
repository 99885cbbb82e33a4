// Title screen and saving (issue 2): account, login, language, data reset, save and load.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds only the title canvas it needs, presses TitleEvent's button handlers directly,
/// and then checks PlayerData, which windows are active, PlayerPrefs and the active scene. The
/// engine, and with it the server state, is reset at the start of a test with NewEngine.
/// </summary>
public class TitleTests
{
    /// <summary>
    /// The PlayerData of the data manager. OpenTitle creates it only while this is null, so a test
    /// that starts a fresh engine sets it back to null first; otherwise it would keep an object
    /// from the engine it just dropped.
    /// </summary>
    PlayerData _data;
    TitleEvent _title;

    /// <summary>
    /// Every TitleEvent field is assigned before the canvas is set active and two frames run, so
    /// whatever the component does on startup already finds its windows and texts.
    /// </summary>
    void OpenTitle()
    {
        if (_data == null) _data = GameHost.CreateDataManager();
        GameObject canvas = GameHost.SceneRoot("Canvas");
        _title = canvas.AddComponent<TitleEvent>();
        _title.buttons = GameHost.Child(canvas, "Buttons");
        _title.loginWindow = GameHost.Child(canvas, "LoginWindow");
        _title.cautionText = GameHost.Child(canvas, "CautionText");
        // Two fields point at the caution: the tests read the message from cuationText (the Text
        // component) and its visibility from cautionText (the GameObject).
        _title.cuationText = _title.cautionText.AddComponent<Text>();
        _title.languageWindow = GameHost.Child(canvas, "LanguageWindow");
        _title.languageText = GameHost.NewText(_title.languageWindow, "LanguageText");
        _title.nameText = GameHost.Child(_title.loginWindow, "Name").AddComponent<InputField>();
        // Six title texts, which the language buttons refill; the language test reads the first
        // two.
        _title.uiTexts = GameHost.NewTexts(canvas, "UiText", 6);
        canvas.SetActive(true);
        GameHost.Frames(2);
    }

    /// <summary>
    /// The typed name gets a frame to settle before the create button is pressed, and two more
    /// frames let the result arrive.
    /// </summary>
    void Create(string name)
    {
        _title.nameText.text = name;
        GameHost.Frames(1);
        _title.ButtonCreate();
        GameHost.Frames(2);
    }

    /// <summary>
    /// Messages are compared by their row in the language table, not as literal strings, so the
    /// checks hold whichever language is selected.
    /// </summary>
    static string Row(int n)
    {
        return DataManager.MultiLanguage(n);
    }

    [Fact]
    public void CreateAccountRecordsTheNameOnTheServer()
    {
        GameHost.NewEngine();
        GameHost.ServerUp();
        OpenTitle();
        Assert.True(_title.loginWindow.activeSelf);
        // An eight-character random suffix makes the name new on the server for this run. The
        // second create below relies on the server still holding it.
        string name = "Hero" + Guid.NewGuid().ToString("N").Substring(0, 8);

        Create(name);

        // After a successful create, row 6 is shown, start_Id becomes 1, the login window closes
        // and the title buttons appear.
        Assert.Equal(Row(6), _title.cuationText.text);
        Assert.Equal(1, _data.start_Id);
        Assert.Equal(name, _data.playerName);
        Assert.False(_title.loginWindow.activeSelf);
        Assert.True(_title.buttons.activeSelf);
        // The name is stored under "pName" as Base64 of its UTF-8 bytes; for example "Hero" is
        // stored as "SGVybw==".
        Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(name)), PlayerPrefs.GetString("pName"));

        // The same name again is taken on the server: row 273, and the login window stays.
        GameHost.NewEngine();
        // The new engine starts with no data manager, so the next OpenTitle has to make a fresh
        // one.
        _data = null;
        OpenTitle();
        GameHost.Seconds(1f);
        Create(name);
        Assert.Equal(Row(273), _title.cuationText.text);
        // start_Id stays 0 when the server refuses the name, so no account is made.
        Assert.Equal(0, _data.start_Id);
        Assert.True(_title.loginWindow.activeSelf);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void CreateWithAnEmptyNameShowsRowThree()
    {
        GameHost.NewEngine();
        GameHost.ServerUp();
        OpenTitle();
        // An empty name is refused with row 3. The caution is visible at first and must be hidden
        // again within 0.6 seconds.
        Create("");
        Assert.Equal(Row(3), _title.cuationText.text);
        Assert.True(_title.cautionText.activeSelf);
        GameHost.Seconds(0.6f);
        Assert.False(_title.cautionText.activeSelf);
        Assert.Equal(0, _data.start_Id);
    }

    [Fact]
    public void CreateWithNoServerMakesTheAccountOffline()
    {
        GameHost.NewEngine();
        // With the server down, the create still succeeds: the account is made locally with the
        // typed name.
        GameHost.ServerDown();
        OpenTitle();
        Create("Offline");
        Assert.Equal(1, _data.start_Id);
        Assert.Equal("Offline", _data.playerName);
        Assert.True(_title.buttons.activeSelf);
        // Brings back the server state that this test switched off.
        GameHost.ServerUp();
    }

    [Fact]
    public void StartLogsInAndLoadsTheVillageKeepingTheDataManager()
    {
        GameHost.NewEngine();
        GameHost.ServerUp();
        OpenTitle();
        Create("Login" + Guid.NewGuid().ToString("N").Substring(0, 8));
        GameHost.Seconds(1f);

        // Start logs in with the created account. Two frames later, scene 1 is active and the
        // title canvas is gone.
        _title.StartButton();
        GameHost.Frames(2);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("Canvas"));
        // Assert.Same shows that the same PlayerData object came through the scene load, not a new
        // one.
        Assert.Same(_data, GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>());
    }

    [Fact]
    public void StartWithAnUnknownNameRecordsItAgainThenLoadsTheVillage()
    {
        GameHost.NewEngine();
        GameHost.ServerUp();
        OpenTitle();
        // The account is marked as made locally, but its name has never been sent to the server.
        _data.start_Id = 1;
        _data.playerName = "Unknown" + Guid.NewGuid().ToString("N").Substring(0, 8);

        _title.StartButton();
        GameHost.Frames(3);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Recorded again: the name is now taken on the server.
        WWWForm form = new WWWForm();
        form.AddField("name", _data.playerName);
        WWW again = new WWW("http://game-server.example/record.php", form);
        Assert.Equal("login alerdy exists", again.text);
    }

    [Fact]
    public void LoginWithAnUnknownTypedNameRecordsAndKeepsThatName()
    {
        GameHost.NewEngine();
        GameHost.ServerUp();
        OpenTitle();
        string name = "Typed" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The name is typed into the login field without creating an account first.
        _title.nameText.text = name;
        GameHost.Frames(1);

        // Login with an unknown name records it, keeps it as the player name, sets start_Id to 1
        // and stores it Base64-encoded under "pName", as the create path does.
        _title.ButtonLogin();
        GameHost.Frames(3);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(name, _data.playerName);
        Assert.Equal(1, _data.start_Id);
        Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(name)), PlayerPrefs.GetString("pName"));
        WWWForm form = new WWWForm();
        form.AddField("name", name);
        Assert.Equal("login alerdy exists", new WWW("http://game-server.example/record.php", form).text);
    }

    [Fact]
    public void LanguageButtonsFillTheTitleTextsAndKeepTheChoice()
    {
        GameHost.NewEngine();
        // LANG is set to Japanese only while the title opens, so the first-start language check
        // sees it. It is then set back, so the later reopen cannot take its choice from the system
        // language.
        Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
        OpenTitle();
        Environment.SetEnvironmentVariable("LANG", "C.UTF-8");
        // Each Languagelist row holds one text in every language, in the korea, english and japan
        // columns.
        LangaugeLevelData table = DataManager.Instance.languageLevelData;
        // First start: the system language (Japanese) is taken.
        Assert.Equal(2, _data.selectLanguage);
        Assert.Equal(table.Languagelist[0].japan, _title.uiTexts[0].text);

        // The Korean button redraws the title texts at once and also sets the language window's
        // label, row 60, in Korean.
        _title.KoreaButton();
        Assert.Equal(table.Languagelist[0].korea, _title.uiTexts[0].text);
        Assert.Equal(table.Languagelist[60].korea, _title.languageText.text);
        _title.EnglishButton();
        Assert.Equal(table.Languagelist[1].english, _title.uiTexts[1].text);
        Assert.NotEqual(table.Languagelist[1].korea, _title.uiTexts[1].text);

        // After a restart with a fresh data manager, the stored choice is read back. The value 1
        // is the English choice made last, since LANG no longer names Japanese.
        GameHost.RestartEngine();
        _data = null;
        OpenTitle();
        Assert.Equal(1, PlayerPrefs.GetInt("selectLanguage"));
    }

    [Fact]
    public void ResetDataStartsANewGameWithNothingBought()
    {
        GameHost.NewEngine();
        OpenTitle();
        // Non-default values are set and saved, so the reset has something to clear.
        _data.start_Id = 1;
        _data.gold = 5;
        _data.point = 7;
        _data.buySword09 = 1;
        _data.buyShield07 = 1;
        _data.buyHat03 = 1;
        _data.buyArmor05 = 1;
        _data.mountSwords[8] = 1;
        DataManager.Save();

        // The reset asks for confirmation, and only YesButton carries it out. Four frames let it
        // finish.
        _title.IniButton();
        _title.YesButton();
        GameHost.Frames(4);

        Assert.True(_title.loginWindow.activeSelf);
        Assert.False(_title.buttons.activeSelf);
        // A reset gives the new-game values of 1000 gold, 800 points and start_Id 0, and returns
        // to the login window.
        Assert.Equal(1000, _data.gold);
        Assert.Equal(800, _data.point);
        Assert.Equal(0, _data.start_Id);
        Assert.Equal(0, _data.buySword09 + _data.buyShield07 + _data.buyHat03 + _data.buyArmor05 + _data.mountSwords[8]);
        Assert.Empty(EngineLoop.exceptions);
    }

    [Fact]
    public void SaveAndLoadSurviveARestart()
    {
        // NewEngine returns the folder that holds this engine's PlayerPrefs file, which is read at
        // the end.
        string dir = GameHost.NewEngine();
        _data = GameHost.CreateDataManager();
        Assert.Empty(EngineLoop.exceptions);
        // The fields start from new-game values before they are changed and saved.
        DataManager.InitializationData();
        _data.gold = 4321;
        _data.point = 77;
        // A Hangul name checks that non-ASCII text survives the save.
        _data.playerName = "세이브";
        _data.playerLevel = 12;
        _data.stageLevel = 5;
        _data.mountSwords[3] = 1;
        _data.mountArmors[4] = 1;
        DataManager.Save();

        // The restart drops every scene object, including the data manager, but keeps the saved
        // PlayerPrefs file.
        GameHost.RestartEngine();
        Assert.Null(GameObject.FindGameObjectWithTag("DataManager"));
        PlayerData loaded = GameHost.CreateDataManager();

        // The loaded manager is a different object, so every value below must have come back from
        // storage.
        Assert.NotSame(_data, loaded);
        Assert.Equal(4321, loaded.gold);
        Assert.Equal(77, loaded.point);
        Assert.Equal("세이브", loaded.playerName);
        Assert.Equal(12, loaded.playerLevel);
        Assert.Equal(5, loaded.stageLevel);
        Assert.Equal(1, loaded.mountSwords[3]);
        Assert.Equal(1, loaded.mountArmors[4]);
        // Gold is kept encrypted, not as plain text in the PlayerPrefs file.
        Assert.DoesNotContain("4321", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "PlayerPrefs.json")));
    }

    [Fact]
    public void AFirstStartLoadsCleanlyAndTheDataManagerSurvivesASceneLoad()
    {
        GameHost.NewEngine();
        PlayerData data = GameHost.CreateDataManager();
        Assert.Empty(EngineLoop.exceptions);
        // DataManager.Instance must already point at the DataManager on this object.
        Assert.Same(DataManager.Instance, data.GetComponent<DataManager>());

        // The data manager has to outlive the load of scene 1.
        SceneManager.LoadScene(1);
        GameHost.Frames(1);
        Assert.NotNull(GameObject.FindGameObjectWithTag("DataManager"));

        // A second DataManager (the title scene loaded again) destroys itself and keeps the first.
        GameHost.CreateDataManager();
        GameHost.Frames(1);
        // After the duplicate's frame, only one object with the DataManager tag is left.
        Assert.Single(GameObject.FindGameObjectsWithTag("DataManager"));
    }
}
