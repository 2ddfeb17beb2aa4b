// Test helper: a new start of the program in this process (its own data folder, no objects, no
// cached statics), the Player's commands, and what the game printed.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static StringWriter output;

    /// <summary>Starts the program anew: with keepData the data folder of the last start stays.</summary>
    public static void Start(bool keepData = false, string lang = "en_US.UTF-8")
    {
        if (!keepData)
            Environment.SetEnvironmentVariable("SODOKU_DATA_PATH", Directory.CreateTempSubdirectory("sodoku").FullName);
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", lang);
        EngineHost.Reset();
        Forget(typeof(PlayerPrefHelper<SaveData>), "instance");
        Forget(typeof(PlayerPrefHelper<KillerSudokuSaveData>), "instance");
        Forget(typeof(PlayerPrefHelper<PlayTimesSaveData>), "instance");
        Forget(typeof(SQLite4Unity3d.DataService), "instance");
        Forget(typeof(AdventureManage), "db");
        Ad.bannerView = null;
        Ad.interstitial = null;
        Ad.isHideBannerView = false;
        output = new StringWriter();
        Console.SetOut(output);
        Player.Program.Start();
    }

    static void Forget(Type t, string field) => t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

    /// <summary>Runs Player commands; returns what was printed meanwhile.</summary>
    public static string Run(params string[] commands)
    {
        var start = output.GetStringBuilder().Length;
        foreach (var c in commands) Player.Program.Execute(c);
        return output.ToString().Substring(start);
    }

    public static GameObject Find(string path) => Player.Program.Find(path, false);
    public static T Get<T>(string path) => Find(path).GetComponent<T>();
}
