// Test helper: does the engine's part for a job, as a loaded scene would (see ../shared/DESIGN.md,
// "How a job is run"): a fresh engine on a temp PlayerPrefs folder, the persistent DataManager object,
// objects built inactive and woken together, frames, and the game server stand-in behind http_proxy.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameHost
{
    static Process _server;
    static string _proxy;

    /// <summary>A fresh engine (time 0, scene 0, nothing in the scene) on a new, empty PlayerPrefs folder.</summary>
    public static string NewEngine()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-prefs-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        EngineLoop.Reset();
        UnityEngine.Random.InitState(1);
        return dir;
    }

    /// <summary>The engine restarted on the same PlayerPrefs folder.</summary>
    public static void RestartEngine()
    {
        EngineLoop.Reset();
    }

    /// <summary>The persistent object tagged DataManager: PlayerData (mount arrays 10/10/5/5), QuestManager, DataManager.</summary>
    public static PlayerData CreateDataManager()
    {
        GameObject go = new GameObject("DataManager");
        go.tag = "DataManager";
        PlayerData data = go.AddComponent<PlayerData>();
        data.mountSwords = new int[10];
        data.mountShields = new int[10];
        data.mountHats = new int[5];
        data.mountArmors = new int[5];
        go.AddComponent<QuestManager>();
        go.AddComponent<DataManager>();
        return data;
    }

    /// <summary>A new game's values, as the title screen sets them on a first start.</summary>
    public static PlayerData NewGame()
    {
        PlayerData data = CreateDataManager();
        DataManager.InitializationData();
        data.playerName = "Tester";
        data.UpDateState();
        return data;
    }

    /// <summary>An inactive root for a scene's objects; SetActive(true) on it wakes them all, like a scene load.</summary>
    public static GameObject SceneRoot(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    public static Text NewText(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    public static Text[] NewTexts(GameObject parent, string name, int count)
    {
        Text[] texts = new Text[count];
        for (int i = 0; i < count; i++) texts[i] = NewText(parent, name + i);
        return texts;
    }

    public static GameObject[] NewObjects(GameObject parent, string name, int count)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Child(parent, name + i);
        return list;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(0.02f);
    }

    public static void Seconds(float seconds)
    {
        EngineLoop.Run(seconds, 0.02f);
    }

    /// <summary>A billing store not yet set up: the stand-in's store and IAPManager's static controller cleared.</summary>
    public static void ResetBilling()
    {
        UnityEngine.Purchasing.StandardPurchasingModule.TestReset();
        foreach (string field in new string[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAPManager).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Starts the game server stand-in once for the test run and points http_proxy at it.</summary>
    public static void ServerUp()
    {
        if (_server == null)
        {
            string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" 0");
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            _server = Process.Start(info);
            string line = _server.StandardOutput.ReadLine();
            _proxy = "http://127.0.0.1:" + line.Substring(line.LastIndexOf(':') + 1).Trim();
            Thread reader = new Thread(delegate () { while (_server.StandardOutput.ReadLine() != null) { } });
            reader.IsBackground = true;
            reader.Start();
            AppDomain.CurrentDomain.ProcessExit += delegate { if (!_server.HasExited) _server.Kill(); };
        }
        Environment.SetEnvironmentVariable("http_proxy", _proxy);
    }

    /// <summary>No server: http_proxy points at a port where nothing listens.</summary>
    public static void ServerDown()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
    }
}
