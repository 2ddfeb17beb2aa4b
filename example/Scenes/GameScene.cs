// The "game" scene (classic sudoku) as its scene file holds it.
using UnityEngine;

namespace Player
{
    public static class GameScene
    {
        /// <summary>
        /// Builds the classic board. GridInitial fills Grid_99, and UserInputManage gets the input
        /// bar, the win canvas and the loading mask.
        /// </summary>
        public static void Build()
        {
            var canvas = PlayScreen.Common();
            var grid = PlayScreen.Grid(canvas);
            var input = Kit.Add<UserInputManage>("UserInputManage");
            var initial = Kit.Add<GridInitial>("GridInitial");
            initial.Grid_99 = grid;
            Kit.Add<SolveHelper>("SolveHelper").HelpText = Kit.Tmp("HelpText", canvas, "");
            input.InputButtonsRoot = PlayScreen.InputBar(canvas, input);
            // "Back" calls UserInputManage.SaveAndBackToMenu with the scene name "Menu".
            Kit.Button("Back", canvas, input, "SaveAndBackToMenu", "Menu");
            var win = PlayScreen.WinCanvas(canvas);
            // The three win buttons call GridInitial, which stores the new puzzle and reloads the
            // scene.
            Kit.Button("Harder", win.transform, initial, "PuzzleMoreHarder");
            Kit.Button("Same", win.transform, initial, "PuzzleSameDifficulty");
            Kit.Button("Easier", win.transform, initial, "PuzzleMoreEasy");
            input.WinCanvas = win;
            input.LoadingSceneMask = PlayScreen.LoadingMask(canvas);
            PlayScreen.KeyListener();
            // Adds the tree of tries to the same canvas.
            TriesPart.Build(canvas);
        }
    }
}
