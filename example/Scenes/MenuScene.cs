// The "Menu" scene, the game's first screen, as its scene file holds it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class MenuScene
    {
        public static void Build()
        {
            // Adds the message centre, language setter, camera and ad object before anything else.
            Kit.Services();
            var change = Kit.Add<ChangeScene>("ChangeScene");
            var vote = Kit.Add<VoteGame>("VoteGame");
            var canvas = Kit.UI("Canvas", null, typeof(Canvas)).transform;
            Kit.Lang("Title", canvas, "数独", "Sudoku");
            var panel = Kit.UI("MenuPanel", canvas, typeof(Animator));
            // Makes a button under MenuPanel with a two-language label. When arg is null, the
            // listener is wired with no argument.
            Button button(string name, Object target, string method, object arg, string cn, string en)
            {
                var b = arg == null ? Kit.Button(name, panel.transform, target, method) : Kit.Button(name, panel.transform, target, method, arg);
                Kit.Lang("Label", b.transform, cn, en);
                return b;
            }
            // The ranking window has one text per difficulty, from VeryEasy to Extreme, and starts
            // hidden; the Ranking button calls its SetActive(true).
            var window = Kit.UI("RankingWindow", canvas, typeof(Image), typeof(RankingList));
            window.GetComponent<RankingList>().Records = new[] { "VeryEasy", "Easy", "Normal", "Hard", "Expert", "Extreme" }
                .Select(n => Kit.Tmp(n, window.transform, "")).ToArray();
            window.SetActive(false);
            var buttons = new[]
            {
                button("Classic", change, "ChangeSceneByName", "game", "经典数独", "Classic"),
                button("Killer", change, "ChangeSceneByName", "KillerSudoku", "杀手数独", "Killer Sudoku"),
                button("Maker", change, "ChangeSceneByName", "SudokuMaker", "制作数独", "Make a Puzzle"),
                button("Reco", change, "ChangeSceneByName", "Reco", "拍照识别", "Read a Photo"),
                button("Ranking", window, "SetActive", true, "排行榜", "Ranking"),
                button("Store", vote, "OpenStore", null, "评分", "Rate Us"),
            };
            // The quit hint starts hidden and is handed to MenuBtnListener.
            var tips = Kit.Lang("Tips", canvas, "再按一次退出", "Press again to quit").gameObject;
            tips.SetActive(false);
            Kit.UI("FPS", canvas, typeof(FPSCounter));
            var keys = Kit.Add<MenuBtnListener>("MenuBtnListener");
            keys.Tips = tips;
            // The ranking window is listed for MenuBtnListener to close first.
            keys.FirstHideWindows = new[] { window };
            keys.MenuBtnShowGameObject = panel;
            // All six menu buttons are handed to AnalysisManage.
            Kit.Add<AnalysisManage>("AnalysisManage").AutoReportClickEventButtons = buttons;
        }
    }
}
