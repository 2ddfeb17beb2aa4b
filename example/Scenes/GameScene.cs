// The "game" scene (classic sudoku) as its scene file holds it.
using UnityEngine;

namespace Player
{
    public static class GameScene
    {
        public static void Build()
        {
            var canvas = PlayScreen.Common();
            var mode = Kit.Add<SwitInputMode>("SwitInputMode");
            var grid = PlayScreen.Grid(canvas);
            var input = Kit.Add<UserInputManage>("UserInputManage");
            var initial = Kit.Add<GridInitial>("GridInitial");
            initial.Grid_99 = grid;
            Kit.Add<SolveHelper>("SolveHelper").HelpText = Kit.Tmp("HelpText", canvas, "");
            input.InputButtonsRoot = PlayScreen.InputBar(canvas, input, mode);
            Kit.Button("Back", canvas, input, "SaveAndBackToMenu", "Menu");
            var win = Kit.UI("WinCanvas", canvas);
            Kit.Lang("Text", win.transform, "恭喜过关", "You win");
            Kit.Button("Harder", win.transform, initial, "PuzzleMoreHarder");
            Kit.Button("Same", win.transform, initial, "PuzzleSameDifficulty");
            Kit.Button("Easier", win.transform, initial, "PuzzleMoreEasy");
            win.SetActive(false);
            input.WinCanvas = win;
            input.LoadingSceneMask = PlayScreen.LoadingMask(canvas);
            PlayScreen.KeyListener();
            TriesPart.Build(canvas);
        }
    }
}
