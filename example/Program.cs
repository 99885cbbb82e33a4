// The start: does the engine's part for the title scene, as a loaded scene would. It creates the persistent
// DataManager object and the title screen's objects with TitleEvent's Inspector fields, runs frames, types the
// name given on the command line, presses Create and then Start, and prints what the screen shows.
// Run with http_proxy pointing at the game server stand-in (stubs/GameServer), see README.md.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static void Frames(float seconds)
    {
        EngineLoop.Run(seconds, 0.02f);
    }

    public static int Main(string[] args)
    {
        string name = args.Length > 0 ? args[0] : "Hero";
        EngineLoop.Reset();
        SceneManager.sceneLoaded += delegate (Scene scene, LoadSceneMode mode)
        {
            Console.WriteLine("Scene loaded: " + scene.buildIndex);
        };

        // The persistent object of the title scene.
        GameObject data = new GameObject("DataManager");
        data.tag = "DataManager";
        PlayerData playerData = data.AddComponent<PlayerData>();
        playerData.mountSwords = new int[10];
        playerData.mountShields = new int[10];
        playerData.mountHats = new int[5];
        playerData.mountArmors = new int[5];
        data.AddComponent<QuestManager>();
        data.AddComponent<DataManager>();

        // The title screen, built inactive and woken at once like a loaded scene.
        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        TitleEvent title = canvas.AddComponent<TitleEvent>();
        title.buttons = Child(canvas, "Buttons");
        title.loginWindow = Child(canvas, "LoginWindow");
        title.cautionText = Child(canvas, "CautionText");
        title.cuationText = title.cautionText.AddComponent<Text>();
        title.languageWindow = Child(canvas, "LanguageWindow");
        title.languageText = Child(title.languageWindow, "LanguageText").AddComponent<Text>();
        title.nameText = Child(title.loginWindow, "NameInput").AddComponent<InputField>();
        title.uiTexts = new Text[6];
        for (int i = 0; i < title.uiTexts.Length; i++) title.uiTexts[i] = Child(canvas, "UiText" + i).AddComponent<Text>();
        title.cautionText.SetActive(false);
        title.languageWindow.SetActive(false);
        canvas.SetActive(true);
        Frames(0.1f);

        Console.WriteLine("Title texts: " + string.Join(" | ", Array.ConvertAll(title.uiTexts, delegate (Text t) { return t.text; })));
        Console.WriteLine("Login window shown: " + title.loginWindow.activeSelf);

        title.nameText.text = name;
        Frames(0.1f);
        Console.WriteLine("Create account: " + name);
        title.ButtonCreate();
        Frames(0.1f);
        Console.WriteLine("Caution text: " + title.cuationText.text);
        Console.WriteLine("Account: start_Id=" + playerData.start_Id + " name=" + playerData.playerName);
        Frames(1f);

        Console.WriteLine("Press Start");
        title.StartButton();
        Frames(0.1f);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().buildIndex);
        Console.WriteLine("DataManager kept: " + (GameObject.FindGameObjectWithTag("DataManager") != null));
        return 0;
    }
}
