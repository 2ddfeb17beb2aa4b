/*
 * Drives the puzzle maker through click commands and checks that the digits typed there become the
 * game's fixed givens. Cell builds a cell's path from row and column, and Num reads that cell's
 * number text.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MakerTests
{
    /// <summary>
    /// Boxes and cells are both numbered row-major in threes: row 4, column 7 gives Box5 (4/3*3 +
    /// 7/3 = 3 + 2) and Cell4 (4%3*3 + 7%3 = 3 + 1).
    /// </summary>
    static string Cell(int r, int c) => $"Canvas/Grid_99/Box{r / 3 * 3 + c / 3}/Cell{r % 3 * 3 + c % 3}";
    static TextMeshProUGUI Num(int r, int c) => Game.Get<TextMeshProUGUI>(Cell(r, c) + "/Num");

    [Fact]
    public void GivensTypedInTheMakerArePlayedAsTheGamesGivens()
    {
        Game.Start();
        Game.Run("click Canvas/MenuPanel/Maker");
        // Each tuple is row, column, digit; cell (2,7) is typed twice, so its later 4 replaces the
        // 3.
        var typed = new[] { (0, 0, 5), (2, 7, 3), (6, 4, 8), (2, 7, 4) };
        Game.Run(typed.SelectMany(t => new[] { "click " + Cell(t.Item1, t.Item2), "click Canvas/InputButtonsRoot/Btn" + t.Item3 }).ToArray());
        // A cleared digit and a cell of notes are no givens.
        Game.Run("click " + Cell(4, 4), "click Canvas/InputButtonsRoot/Btn6", "click Canvas/InputButtonsRoot/Clear", "click " + Cell(1, 1),
            "click Canvas/InputButtonsRoot/Note", "click Canvas/InputButtonsRoot/Btn3", "click Canvas/InputButtonsRoot/Btn7", "click Canvas/InputButtonsRoot/Note");
        Game.Run("click Canvas/Play", "wait 1");
        Assert.Equal("game", EngineHost.ActiveScene);
        var givens = new int[9, 9];
        foreach (var (r, c, d) in typed) givens[r, c] = d;
        for (int r = 0; r < 9; r++)
            for (int c = 0; c < 9; c++)
            {
                // Every cell outside the typed ones, including the cleared (4,4) and the noted
                // (1,1), must be empty.
                Assert.Equal(givens[r, c] == 0 ? "" : givens[r, c].ToString(), Num(r, c).text);
                if (givens[r, c] != 0) Assert.Equal(Styles.Instance.QuestionNumColor, Num(r, c).color);
            }
        // Typing 1 over the given at (2,7) must leave its 4, while the empty (3,3) takes the 1.
        Game.Run("click " + Cell(2, 7), "click Canvas/InputButtonsRoot/Btn1", "click " + Cell(3, 3), "click Canvas/InputButtonsRoot/Btn1");
        Assert.Equal("4", Num(2, 7).text);
        Assert.Equal("1", Num(3, 3).text);
    }
}
