// The "SudokuMaker" scene (the puzzle maker) as its scene file holds it.
namespace Player
{
    public static class MakerScene
    {
        public static void Build()
        {
            var canvas = PlayScreen.Common();
            var grid = PlayScreen.Grid(canvas);
            // Uses UserInputManageSudokuMaker; GridItem sends touches to it when there is no
            // UserInputManage.
            var input = Kit.Add<UserInputManageSudokuMaker>("UserInputManageSudokuMaker");
            var initial = Kit.Add<GridInitial>("GridInitial");
            initial.Grid_99 = grid;
            // GridInitial.Start then begins from an empty model and doesn't start the TimeCounter.
            initial.StartWithEmptyBoard = true;
            input.InputButtonsRoot = PlayScreen.InputBar(canvas, input);
            // "Play" saves and opens "game"; "Back" saves and opens "Menu".
            Kit.Button("Play", canvas, input, "SaveAndBackToMenu", "game");
            Kit.Button("Back", canvas, input, "SaveAndBackToMenu", "Menu");
            input.WinCanvas = PlayScreen.WinCanvas(canvas);
            input.LoadingSceneMask = PlayScreen.LoadingMask(canvas);
        }
    }
}
