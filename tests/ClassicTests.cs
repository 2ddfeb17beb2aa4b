/*
 * Plays the classic Sudoku screen through clicks on scene paths and checks the board model, the
 * colours, the win screen, the play history and the saved data. Helpers turn a row and column into
 * the path of a cell inside its 3x3 box, type by clicking a cell and then a digit button, and list
 * the cells whose given is 0. Restarting with keepData: true keeps the saved board, which the
 * resume test relies on.
 */
using System.Linq;
using TMPro;
using UnityEngine.UI;
using Xunit;

public class ClassicTests
{
    /// <summary>
    /// Row 4, column 7 gives Box5/Cell4, because 4/3*3+7/3 = 5 and 4%3*3+7%3 = 4.
    /// </summary>
    static string Cell(int r, int c) => $"Canvas/Grid_99/Box{r / 3 * 3 + c / 3}/Cell{r % 3 * 3 + c % 3}";
    static string Num(int r, int c) => Game.Get<TextMeshProUGUI>(Cell(r, c) + "/Num").text;
    static UnityEngine.Color Bg(string path) => Game.Get<Image>(path).color;
    static void Type(int r, int c, object d) => Game.Run("click " + Cell(r, c), "click Canvas/InputButtonsRoot/Btn" + d);
    /// <summary>
    /// The list is read from the givens, so it does not change as digits are typed.
    /// </summary>
    static (int r, int c)[] Empties() => Enumerable.Range(0, 81).Select(i => (i / 9, i % 9))
        .Where(p => SodokuModel.Model.QuestionNumMat[p.Item1, p.Item2] == 0).ToArray();

    [Fact]
    public void PlaysAPuzzleToTheWinAndStartsAnother()
    {
        Game.Start();
        Game.Run("click Canvas/MenuPanel/Classic");
        var model = SodokuModel.Model;
        var solution = Solver.Solve(model.QuestionNumMat);
        var empties = Empties();
        var (r, c) = empties[0];
        Game.Run("click " + Cell(r, c));
        Assert.Equal(Styles.Instance.GridItemSelectedColor, Bg(Cell(r, c)));
        Assert.Contains(solution[r, c].ToString(), Game.Get<TextMeshProUGUI>("Canvas/HelpText").text);
        foreach (var (er, ec) in empties) Type(er, ec, solution[er, ec]);
        // The win writes one history row with the puzzle's ID, difficulty 0 and 1 to 60 seconds of
        // play.
        Assert.True(Game.Find("Canvas/WinCanvas").activeSelf);
        var his = Assert.Single(AdventureManage.Db._connection.Table<SQLite4Unity3d.PlayHis>().ToList());
        Assert.Equal((model.PuzzleID, 0), (his.PuzzleID, his.PuzzleDiffcult));
        Assert.InRange(his.UsedTime, 1, 60);

        foreach (var (button, difficulty) in new[] { ("Harder", 1), ("Same", 1), ("Easier", 0) })
        {
            // Each button hides the win screen, so the screen is shown again first. The difficulty
            // goes from 0 to 1, stays at 1, then returns to 0, both in the puzzle picked and in
            // the saved data.
            Game.Find("Canvas/WinCanvas").SetActive(true);
            Game.Run("click Canvas/WinCanvas/" + button);
            Assert.Equal(difficulty, AdventureManage.Db.GetPuzzle(SodokuModel.Model.PuzzleID).Diffcult);
            Assert.Equal(difficulty, (int)PlayerPrefHelper<SaveData>.GetData().Difficulty);
            Assert.False(Game.Find("Canvas/WinCanvas").activeSelf);
        }
    }

    [Fact]
    public void DigitsNotesClashesGivensClearAndWinRule()
    {
        Game.Start();
        Game.Run("click Canvas/MenuPanel/Classic");
        var m = SodokuModel.Model;
        var (r, c) = Empties()[0];
        // The first given in the same row clashes with the empty cell, so typing it gives the cell
        // the clash colour.
        var given = Enumerable.Range(0, 9).Select(k => m.QuestionNumMat[r, k]).First(q => q != 0);
        Type(r, c, given);
        Assert.Equal(Styles.Instance.HightlineColor, Bg(Cell(r, c)));
        // The help text's first character is typed as the replacing digit, which returns the cell
        // to the selected colour.
        Type(r, c, Enumerable.Range(1, 9).First(d => d.ToString() == Game.Get<TextMeshProUGUI>("Canvas/HelpText").text.Substring(0, 1)));
        Assert.Equal(Styles.Instance.GridItemSelectedColor, Bg(Cell(r, c)));

        // In note mode, pressing 3 twice cancels it, leaving the notes 1 and 7.
        Game.Run("click Canvas/InputButtonsRoot/Note", "click Canvas/InputButtonsRoot/Btn3", "click Canvas/InputButtonsRoot/Btn1",
            "click Canvas/InputButtonsRoot/Btn7", "click Canvas/InputButtonsRoot/Btn3");
        Assert.Equal(("17", true), (m.UserInputMat[r, c], m.UserInputIsNoteMat[r, c]));
        Assert.Equal("17", Game.Get<TextMeshProUGUI>(Cell(r, c) + "/Mark").text);
        var (r2, c2) = Empties()[1];
        Game.Run("click " + Cell(r2, c2), "click " + Cell(r, c));
        Assert.Equal(Styles.Instance.InputBtnIsTouched, Bg("Canvas/InputButtonsRoot/Btn7"));
        Assert.Equal(Styles.Instance.InputBtnNormalColor, Bg("Canvas/InputButtonsRoot/Btn3"));
        Game.Run("click Canvas/InputButtonsRoot/Clear");
        Assert.Equal(("", false), (m.UserInputMat[r, c], m.UserInputIsNoteMat[r, c]));

        var gr = Enumerable.Range(0, 81).First(i => m.QuestionNumMat[i / 9, i % 9] != 0);
        var before = Num(gr / 9, gr % 9);
        // A digit unlike the one shown is typed into a given cell, which must keep its number.
        Type(gr / 9, gr % 9, before == "1" ? 2 : 1);
        Assert.Equal(before, Num(gr / 9, gr % 9));

        var solution = Solver.Solve(m.QuestionNumMat);
        foreach (var (er, ec) in Empties()) m.UserInputMat[er, ec] = solution[er, ec].ToString();
        // A note flag on one filled cell blocks the win. Swapping two values keeps the win only
        // when their answers match.
        m.UserInputIsNoteMat[r, c] = true;
        Assert.False(m.IsWin());
        m.UserInputIsNoteMat[r, c] = false;
        (m.UserInputMat[r, c], m.UserInputMat[r2, c2]) = (m.UserInputMat[r2, c2], m.UserInputMat[r, c]);
        Assert.Equal(solution[r, c] == solution[r2, c2], m.IsWin());
    }

    [Fact]
    public void BoardLeftByBackOrEscapeComesBackAfterRestart()
    {
        Game.Start();
        Game.Run("click Canvas/MenuPanel/Classic");
        var id = SodokuModel.Model.PuzzleID;
        var (r, c) = Empties()[0];
        var (r2, c2) = Empties()[1];
        Type(r, c, 5);
        Game.Run("click Canvas/InputButtonsRoot/Note");
        Type(r2, c2, 2);
        Type(r2, c2, 4);
        // The value 5 in the first empty cell and the notes 2 and 4 in the second are left on the
        // board.
        Game.Run("click Canvas/Back");
        Assert.Equal("Menu", UnityEngine.EngineHost.ActiveScene);

        Game.Start(keepData: true);
        Game.Run("click Canvas/MenuPanel/Classic");
        Assert.Equal((id, "5", "24"), (SodokuModel.Model.PuzzleID, Num(r, c), Game.Get<TextMeshProUGUI>(Cell(r2, c2) + "/Mark").text));
        Assert.True(SodokuModel.Model.UserInputIsNoteMat[r2, c2]);
        Type(r, c, 6);
        // Escape saves as Back does: the 6 typed just before it is what comes back.
        Game.Run("key Escape");
        Assert.Equal("Menu", UnityEngine.EngineHost.ActiveScene);

        Game.Start(keepData: true);
        Game.Run("click Canvas/MenuPanel/Classic");
        Assert.Equal("6", Num(r, c));

        // A won board left by Back is no unfinished game: a new puzzle of the saved difficulty.
        var solution = Solver.Solve(SodokuModel.Model.QuestionNumMat);
        // The second cell's notes are cleared and Note is clicked again, so the digits typed next
        // are values.
        Game.Run("click " + Cell(r2, c2), "click Canvas/InputButtonsRoot/Clear", "click Canvas/InputButtonsRoot/Note");
        foreach (var (er, ec) in Empties()) Type(er, ec, solution[er, ec]);
        Assert.True(Game.Find("Canvas/WinCanvas").activeSelf);
        Game.Run("click Canvas/Back", "click Canvas/MenuPanel/Classic");
        Assert.False(Game.Find("Canvas/WinCanvas").activeSelf);
        // The new puzzle has the saved difficulty 0 and none of its empty cells filled.
        Assert.Equal(0, AdventureManage.Db.GetPuzzle(SodokuModel.Model.PuzzleID).Diffcult);
        Assert.All(Empties(), p => Assert.Equal("", Num(p.r, p.c)));
    }
}
