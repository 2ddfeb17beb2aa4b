// The parts that the play screens' scene files share: the board, the input bar, the loading mask.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class PlayScreen
    {
        /// <summary>Grid_99: nine 3x3 boxes of nine GridItem cells (box i, cell j).</summary>
        public static Transform Grid(Transform parent) =>
            Kit.Grid33("Grid_99", parent, (i, grid) => Kit.Grid33("Box" + i, grid, (j, box) =>
            {
                var cell = Kit.UI("Cell" + j, box, typeof(GridItem)).GetComponent<GridItem>();
                cell.MainText = Kit.Tmp("Num", cell.transform, "");
                cell.MarkText = Kit.Tmp("Mark", cell.transform, "");
                return cell.gameObject;
            }).gameObject).transform;

        /// <summary>InputButtonsRoot: the digit buttons 1 to 9 (normal and note faces), clear and the note switch.</summary>
        public static GameObject InputBar(Transform parent, Component manager)
        {
            var mode = Kit.Add<SwitInputMode>("SwitInputMode");
            var bar = Kit.UI("InputButtonsRoot", parent, typeof(GridLayoutGroup), typeof(InputBarArrange));
            var g = bar.GetComponent<GridLayoutGroup>();
            g.cellSize = new Vector2(80, 80);
            g.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            g.constraintCount = 11;
            for (int d = 1; d <= 9; d++)
            {
                var b = Kit.Button<ButtonEx>("Btn" + d, bar.transform, manager, "UserEditorInput", d.ToString());
                b.gameObject.tag = "Input_NumBtn";
                b.gameObject.AddComponent<ButtonShakeAnimate>();
                var face = Kit.UI("Face", b.transform);
                Kit.Tmp("Normal", face.transform, d.ToString());
                Kit.Tmp("Note", face.transform, d.ToString()).gameObject.SetActive(false);
            }
            Kit.Button("Clear", bar.transform, manager, "ClearCurrentGridItem").gameObject.AddComponent<ButtonShakeAnimate>();
            Kit.Button("Note", bar.transform, mode, "SwitchMode").gameObject.AddComponent<ButtonShakeAnimate>();
            return bar;
        }

        /// <summary>The managers that every play screen holds, a camera and the frame counter.</summary>
        public static Transform Common()
        {
            Kit.Services();
            Kit.Add<Styles>("Styles");
            Kit.Add<AdventureManage>("AdventureManage");
            Kit.Add<TimeCounter>("TimeCounter");
            var canvas = Kit.UI("Canvas", null, typeof(Canvas)).transform;
            Kit.UI("FPS", canvas, typeof(FPSCounter));
            return canvas;
        }

        /// <summary>WinCanvas, hidden until a win: its text (the scene adds its buttons).</summary>
        public static GameObject WinCanvas(Transform parent)
        {
            var win = Kit.UI("WinCanvas", parent);
            Kit.Lang("Text", win.transform, "恭喜过关", "You win");
            win.SetActive(false);
            return win;
        }

        public static GameObject LoadingMask(Transform parent)
        {
            var mask = Kit.UI("LoadingSceneMask", parent, typeof(Image));
            Kit.UI("Spinner", mask.transform, typeof(Image), typeof(RotateSelft));
            mask.SetActive(false);
            return mask;
        }

        /// <summary>Escape leaves the play screen: no Tips, nothing to close first.</summary>
        public static void KeyListener() => Kit.Add<MenuBtnListener>("MenuBtnListener").FirstHideWindows = new GameObject[0];
    }
}
