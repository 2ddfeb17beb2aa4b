// Test helper: a new start of the program in this process (its own data folder, no objects, no
// cached statics), the Player's commands, and what the game printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// Console output is redirected into this writer, and Run measures its length before and after
    /// the commands to cut out just their text.
    /// </summary>
    static StringWriter output;

    /// <summary>Starts the program anew: with keepData the data folder of the last start stays.</summary>
    public static void Start(bool keepData = false, string lang = "en_US.UTF-8")
    {
        // Without keepData each start gets a fresh temporary folder; with keepData,
        // SODOKU_DATA_PATH keeps the folder the previous start set.
        if (!keepData)
            Environment.SetEnvironmentVariable("SODOKU_DATA_PATH", Directory.CreateTempSubdirectory("sodoku").FullName);
        // LC_ALL overrides LANG in POSIX locale lookup, so it is cleared to let the lang argument
        // decide.
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", lang);
        EngineHost.Reset();
        // These calls null private static fields so that no cached instance from an earlier start
        // carries over.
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

    /// <summary>
    /// If the type has no such non-public static field, GetField returns null and this line throws.
    /// </summary>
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

/// <summary>Test helper: a backtracking solver for a board's givens and, for killer boards, its cages.</summary>
public static class Solver
{
    /// <summary>
    /// Each match is a sum followed by braced two-digit cell codes, row then column, both 1-based:
    /// "15{11,12}" yields sum 15 with cells (0,0) and (0,1).
    /// </summary>
    public static List<(int sum, List<(int r, int c)> cells)> Cages(string sumGroup) =>
        Regex.Matches(sumGroup, @"(\d+)\{(?:(\d+),?)+\}").Select(m => (int.Parse(m.Groups[1].Value),
            m.Groups[2].Captures.Select(c => (int.Parse(c.Value) / 10 - 1, int.Parse(c.Value) % 10 - 1)).ToList())).ToList();

    public static int[,] Solve(int[,] givens, List<(int sum, List<(int r, int c)> cells)> cages = null)
    {
        // The clone leaves the caller's givens unchanged.
        var v = (int[,])givens.Clone();
        bool ok(int r, int c, int d)
        {
            for (int k = 0; k < 9; k++)
                if (v[r, k] == d || v[k, c] == d || v[r / 3 * 3 + k / 3, c / 3 * 3 + k % 3] == d) return false;
            v[r, c] = d;
            // With d placed for the moment, a full cage must hit its sum exactly, and a partly
            // filled one must still be below it.
            var fits = cages == null || cages.Where(g => g.cells.Contains((r, c))).All(g =>
                g.cells.Sum(p => v[p.r, p.c]) is var s && (g.cells.All(p => v[p.r, p.c] != 0) ? s == g.sum : s < g.sum));
            // The cell is emptied again; fill places the digit itself once ok agrees.
            v[r, c] = 0;
            return fits;
        }
        // Cells are filled in row-major order, i = r * 9 + c, and given cells are skipped.
        bool fill(int i)
        {
            if (i == 81) return true;
            int r = i / 9, c = i % 9;
            if (v[r, c] != 0) return fill(i + 1);
            for (int d = 1; d <= 9; d++)
            {
                if (!ok(r, c, d)) continue;
                v[r, c] = d;
                if (fill(i + 1)) return true;
                v[r, c] = 0;
            }
            return false;
        }
        // The first solution found, trying digits in ascending order, is returned; null means none
        // exists.
        return fill(0) ? v : null;
    }
}
