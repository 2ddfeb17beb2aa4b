// The "KillerSudoku" scene (sum-cage sudoku) as its scene file holds it.
using UnityEngine;

namespace Player
{
    public static class KillerScene
    {
        public static void Build()
        {
            var canvas = PlayScreen.Common();
            Kit.Add<ChangeScene>("ChangeScene");
            // KillerSudoku sits under the canvas and holds its own Grid_99 as a child; this scene
            // has no GridInitial.
            var killer = Kit.UI("KillerSudoku", canvas, typeof(KillerSudoku)).GetComponent<KillerSudoku>();
            killer.Grid_99 = PlayScreen.Grid(killer.transform);
            // The cage template has no parent. It carries a sumGroupLine, its sum text and a
            // LineRenderer, and becomes SubGroupPrefab below.
            var cage = Kit.Obj("SubGroup", null, typeof(sumGroupLine), typeof(LineRenderer));
            var line = cage.GetComponent<sumGroupLine>();
            line.sumTxt = Kit.Tmp("Sum", cage.transform, "");
            line.line = cage.GetComponent<LineRenderer>();
            killer.SubGroupPrefab = EngineHost.Prefab(cage);
            killer.DiffcultTitle = Kit.UI("DiffcultTitle", canvas, typeof(LevelTitleManage)).GetComponent<LevelTitleManage>();
            killer.DiffcultTitle.Name = Kit.Tmp("Name", killer.DiffcultTitle.transform, "");
            // Both counters are language handlers with empty "cn" and "en" texts.
            killer.AverageUsedTimeRoot = Kit.Lang("AverageUsedTimeRoot", canvas, "", "");
            killer.SolverCountRoot = Kit.Lang("SolverCountRoot", canvas, "", "");
            var input = Kit.Add<UserInputManage>("UserInputManage");
            input.InputButtonsRoot = PlayScreen.InputBar(canvas, input);
            // "Harder" and "Same" call the same ChangePuzzle method, with the argument true for
            // Harder and false for Same.
            Kit.Button("Harder", canvas, killer, "ChangePuzzle", true);
            Kit.Button("Same", canvas, killer, "ChangePuzzle", false);
            Kit.Button("Easier", canvas, killer, "ChangePuzzleMoreEasy");
            // "Back" goes through KillerSudoku.BackMenu, not through the input manager.
            Kit.Button("Back", canvas, killer, "BackMenu");
            input.WinCanvas = PlayScreen.WinCanvas(canvas);
            input.LoadingSceneMask = PlayScreen.LoadingMask(canvas);
            PlayScreen.KeyListener();
        }
    }
}
