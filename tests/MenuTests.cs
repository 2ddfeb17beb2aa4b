/*
 * Starts the game in varied states and checks the menu: best times per difficulty in the ranking
 * window, texts following the system language, the escape key's close, ask and quit sequence with
 * the saving of a running puzzle, and the input bar's size with and without a banner ad. Each test
 * restarts through Game.Start, and keepData: true restarts over the data the run before left
 * behind.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using SQLite4Unity3d;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Text(string path) => Game.Get<TextMeshProUGUI>(path).text;
    /// <summary>
    /// activeSelf is the object's own flag; it does not look at whether its parents are active.
    /// </summary>
    static bool Shown(string path) => Game.Find(path).activeSelf;

    [Fact]
    public void RankingShowsEachDifficultysBestTime()
    {
        // A database that could not be read at the first start leaves no empty copy behind.
        var asset = Path.Combine(Application.streamingAssetsPath, "db.db");
        // Moving the bundled database aside makes the first start fail to read it; the finally
        // block puts it back even if that start throws.
        File.Move(asset, asset + ".away");
        try { Game.Start(); Game.Run("click Canvas/MenuPanel/Ranking"); }
        finally { File.Move(asset + ".away", asset); }
        Game.Start(keepData: true);
        AdventureManage.Db.AddPlayHis(new PlayHis { PuzzleDiffcult = (int)DifficultyEnum.Easy, UsedTime = 125 });
        AdventureManage.Db.AddPlayHis(new PlayHis { PuzzleDiffcult = (int)DifficultyEnum.Expert, UsedTime = 3599 });
        // The printed output of both clicks is kept so the analytics line and the store link can
        // be searched in it.
        var printed = Game.Run("click Canvas/MenuPanel/Ranking", "click Canvas/MenuPanel/Store");
        // Difficulties without plays show this padded placeholder; times print as minutes and
        // seconds, so 125 becomes 02:05 and 3599 becomes 59:59.
        const string none = "   ( No Data )";
        Assert.Equal(new[] { "VeryEasy" + none, "Easy 02:05", "Normal" + none, "Hard" + none, "Expert 59:59", "Extreme" + none },
            Game.Get<RankingList>("Canvas/RankingWindow").Records.Select(r => r.text));
        Assert.Contains("Analytics: btn_click_Ranking", printed);
        Assert.Contains("OpenURL: market://details?id=com.example.sodoku", printed);
    }

    [Theory, InlineData("zh_CN.UTF-8", true, "非常简单   ( 无数据 )"), InlineData("en_US.UTF-8", false, "VeryEasy   ( No Data )")]
    public void TextsFollowTheSystemLanguage(string lang, bool cn, string veryEasy)
    {
        Game.Start(lang: lang);
        foreach (var h in new[] { "Canvas/Title", "Canvas/MenuPanel/Classic/Label" })
            Assert.Equal((cn, !cn), (Shown(h + "/cn"), Shown(h + "/en")));
        Game.Run("click Canvas/MenuPanel/Ranking");
        Assert.Equal(veryEasy, Text("Canvas/RankingWindow/VeryEasy"));
    }

    [Fact]
    public void EscapeClosesAWindowThenAsksThenQuitsAndLeavesAPlayScreen()
    {
        Game.Start();
        // waitDoubleKeyTimeOut is the time, in seconds, within which a second Escape counts as a
        // quit.
        var wait = Game.Get<MenuBtnListener>("MenuBtnListener").waitDoubleKeyTimeOut;
        // This first Escape only closes the ranking window and does not bring up the tips.
        Game.Run("click Canvas/MenuPanel/Ranking", "key Escape");
        Assert.False(Shown("Canvas/RankingWindow"));
        Assert.False(Shown("Canvas/Tips"));
        var frame = Time.frameCount;
        Game.Run("key Escape");
        Assert.True(Shown("Canvas/Tips"));
        // Showing the tips must also mark a later frame as changed.
        Assert.True(RenderChangingDetecter.Instance.ChangedFrame > frame);
        Game.Run("wait " + (wait + 0.1f));
        Assert.False(Shown("Canvas/Tips"));
        // This press shows the tips again; waiting one second less than the window keeps the next
        // press inside it, so that press quits.
        Game.Run("key Escape", "wait " + (wait - 1));
        Assert.False(EngineHost.QuitRequested);
        Game.Run("key Escape");
        Assert.True(EngineHost.QuitRequested);

        Game.Start();
        Game.Run("click Canvas/MenuPanel/Classic");
        // Escaping from a game returns to the menu, and the unfinished puzzle is saved as
        // UnStopModel, read back after a restart.
        var id = SodokuModel.Model.PuzzleID;
        Game.Run("key Escape");
        Assert.Equal("Menu", EngineHost.ActiveScene);
        Game.Start(keepData: true);
        Assert.Equal(id, PlayerPrefHelper<SaveData>.GetData().UnStopModel.PuzzleID);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void InputBarGrowsWithoutABannerOrWhenAnAdIsLeft(bool served)
    {
        // The finally block resets Serve so later tests start without a banner.
        StandInAd.Serve = served;
        try
        {
            Game.Start();
            Game.Run("click Canvas/MenuPanel/Classic");
            var bar = Game.Get<GridLayoutGroup>("Canvas/InputButtonsRoot");
            // Bar cells are 80 wide with a banner and 100 without.
            Assert.Equal(served ? 80 : 100, bar.cellSize.x);
            // After the user leaves through the ad, the bar takes the no-banner layout of five
            // fixed columns of 100 by 100.
            StandInAd.LeaveApplication();
            Game.Find("Canvas/LoadingSceneMask").SetActive(true);
            Game.Run("wait 0.5");
            Assert.Equal((new Vector2(100, 100), GridLayoutGroup.Constraint.FixedColumnCount, 5), (bar.cellSize, bar.constraint, bar.constraintCount));
            Assert.Equal("60 fps", Game.Get<Text>("Canvas/FPS").text);
            Assert.InRange(Game.Find("Canvas/LoadingSceneMask/Spinner").transform.eulerAngles.z, 44, 50);
        }
        finally { StandInAd.Serve = false; }
    }
}
