/*
 * Drives the Killer Sudoku screen. It checks that the puzzle shown matches its database row and
 * that each cage line encloses just its own cells. It types boards by clicking only the cells that
 * change, then leaves and restarts to see the same puzzle and board return. It also steps through
 * the difficulty buttons, checks how cage strings are read, and checks the win rule on the model
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite4Unity3d;
using TMPro;
using UnityEngine;
using Xunit;

public class KillerTests
{
    /// <summary>
    /// Cell index 40 (row 4, column 4) gives Box4/Cell4, because 40/27*3+40%9/3 = 3+1 and
    /// 40/9%3*3+40%3 = 3+1.
    /// </summary>
    static string Cell(int i) => $"Canvas/KillerSudoku/Grid_99/Box{i / 27 * 3 + i % 9 / 3}/Cell{i / 9 % 3 * 3 + i % 3}";
    static string Text(string path) => Game.Get<TextMeshProUGUI>(path).text;
    static string Board() => string.Concat(Enumerable.Range(0, 81).Select(i => Text(Cell(i) + "/Num")));
    static sumGroupLine[] Lines() => Game.Find("Canvas/KillerSudoku").GetComponentsInChildren<sumGroupLine>();

    /// <summary>
    /// Even-odd test: each polygon edge that crosses the horizontal ray to the right of the point
    /// flips the result.
    /// </summary>
    static bool Inside(LineRenderer l, float x, float y)
    {
        bool n = false;
        for (int i = 0, j = l.positionCount - 1; i < l.positionCount; j = i++)
        {
            Vector3 a = l.GetPosition(i), b = l.GetPosition(j);
            if ((a.y > y) != (b.y > y) && x < a.x + (b.x - a.x) * (y - a.y) / (b.y - a.y)) n = !n;
        }
        return n;
    }

    // The saved puzzle shown: difficulty, average time, solver count, cages.
    static KillerPuzzle Shown(DifficultyEnum d)
    {
        var p = AdventureManage.Db.GetKillerPuzzle(SodokuModel.Model.KillerPuzzleID);
        Assert.Equal((int)d, p.Diffcult);
        Assert.Equal(d.ToString(), Text("Canvas/DiffcultTitle/Name"));
        var t = p.AverageUsedTime;
        // The average time is in seconds, so 3725 shows as 01:02:05.
        Assert.Equal($"AVG Time\n{t / 3600:D2}:{t / 60 % 60:D2}:{t % 60:D2}", Text("Canvas/AverageUsedTimeRoot/en"));
        Assert.Equal("Solver" + p.SolverCount, Text("Canvas/SolverCountRoot/en"));
        var cages = Solver.Cages(p.SumGroup);
        Assert.Equal(cages.Count, Lines().Length);
        foreach (var (cage, l) in cages.Zip(Lines()))
        {
            Assert.Equal(cage.sum.ToString(), l.sumTxt.text);
            // Cell (r, c) has its centre at (c + 0.5, 8.5 - r), so rows count up from the bottom
            // in the line's space.
            for (int i = 0; i < 81; i++) Assert.Equal(cage.cells.Contains((i / 9, i % 9)), Inside(l.line, i % 9 + .5f, 8.5f - i / 9));
        }
        return p;
    }

    static void Type(int[,] from, int[,] to) => Game.Run(Enumerable.Range(0, 81).Where(i => from[i / 9, i % 9] != to[i / 9, i % 9])
        .SelectMany(i => new[] { "click " + Cell(i), "click Canvas/InputButtonsRoot/Btn" + to[i / 9, i % 9] }).ToArray());

    // Leaving, a new start and the screen again give the same puzzle and board.
    static void Resumes(string leave, int id, int[,] board)
    {
        Game.Run(leave, "wait 1");
        Assert.Equal("Menu", EngineHost.ActiveScene);
        Game.Start(keepData: true);
        Game.Run("click Canvas/MenuPanel/Killer", "wait 1");
        Assert.Equal(id, Shown(DifficultyEnum.Easy).ID);
        Assert.Equal(string.Concat(board.Cast<int>()), Board());
    }

    [Fact]
    public void KillerScreenPlaysResumesAndChangesDifficulty()
    {
        Game.Start();
        Game.Run("click Canvas/MenuPanel/Killer", "wait 1");
        var p = Shown(DifficultyEnum.Easy);
        var givens = new int[9, 9];
        // Source holds 81 digit characters, with '0' for an empty cell.
        for (int i = 0; i < 81; i++) givens[i / 9, i % 9] = p.Source[i] - '0';
        var right = Solver.Solve(givens, Solver.Cages(p.SumGroup));
        // A board of the givens with one cell unlike the right one (a one-cell cage) breaks a cage.
        int[,] wrong = null;
        // The first empty cell, with a digit unlike its answer, becomes a one-cell cage, and
        // solving with that cage gives the wrong board.
        for (int i = 0; wrong == null; i++)
            for (int d = 1, r = i / 9, c = i % 9; d <= 9 && wrong == null; d++)
                if (givens[r, c] == 0 && d != right[r, c]) wrong = Solver.Solve(givens, new() { (d, new() { (r, c) }) });
        Type(givens, wrong);
        Assert.False(Game.Find("Canvas/WinCanvas").activeSelf);
        Resumes("key Escape", p.ID, wrong);
        Type(wrong, right);
        Assert.True(Game.Find("Canvas/WinCanvas").activeSelf);
        Resumes("click Canvas/Back", p.ID, right);
        // Harder from Easy gives Hard, and Harder at Extreme stays at Extreme. No step may log an
        // error.
        foreach (var (button, d) in new[] { ("Harder", DifficultyEnum.Hard), ("Same", DifficultyEnum.Hard), ("Easier", DifficultyEnum.Easy),
            ("Harder", DifficultyEnum.Hard), ("Harder", DifficultyEnum.Expert), ("Harder", DifficultyEnum.Extreme), ("Harder", DifficultyEnum.Extreme) })
        {
            Assert.DoesNotContain("error", Game.Run("click Canvas/" + button, "wait 1"));
            Shown(d);
        }
    }

    [Fact]
    public void CagesAreReadWithTheRowCountedFromTheBottom()
    {
        Game.Start();
        var p = new KillerPuzzle { Diffcult = 1, Source = "", SumGroup = "3{11,12}17{19,29}9{99}" };
        AdventureManage.Db._connection.Insert(p);
        var save = PlayerPrefHelper<KillerSudokuSaveData>.GetData();
        save.KillerSudokuPuzzleId = p.ID;
        save.UnStopModel = new SodokuModel();
        save.Save();
        Game.Run("load KillerSudoku", "wait 1");
        // Each cage cell is written as a row and then a column, counted from 1. For example, 29
        // comes out as 7,8: nine minus the row, then the column minus one.
        Assert.Equal(new[] { "3: 8,0 8,1", "17: 8,8 7,8", "9: 0,8" },
            Lines().Select(l => l.sumTxt.text + ":" + string.Concat(l.group.Select(v => $" {v.x},{v.y}"))));
    }

    [Fact]
    public void AFullValidBoardWinsOnlyWhenEveryCageAddsUp()
    {
        var cells = new List<Tuple<int, int>> { Tuple.Create(0, 0), Tuple.Create(4, 4) };
        foreach (var (sum, win) in new[] { (10, true), (11, false) })
        {
            var m = new SodokuModel();
            // The formula (3r + r/3 + c) % 9 + 1 fills a valid grid. Cell (0,0) holds 1 and cell
            // (4,4) holds (12+1+4)%9+1 = 9, so the cage adds up to 10, and only the sum 10 wins.
            for (int i = 0; i < 81; i++) m.UserInputMat[i / 9, i % 9] = ((i / 9 * 3 + i / 27 + i % 9) % 9 + 1).ToString();
            m.InitialKillerSudoku(new KillerPuzzle { Source = "" }, new List<Tuple<int, List<Tuple<int, int>>>> { Tuple.Create(sum, cells) }, null);
            Assert.Equal(win, m.IsWin());
        }
    }
}
