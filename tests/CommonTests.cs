using System;
using System.Collections.Generic;
using System.Reflection;
using RalneDex.Common.Communicate;
using RalneDex.Common.Pool;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

interface IPing : IEventSystemHandler { void Ping(); }
class PingMulti : MessageHandlerBase_Mutiple<IPing, ISubmitHandler, IPointerUpHandler>, IPing { public void Ping() => CommonTests.Log += ExecuteOrder; }
class PingSolo : MessageHandlerBaseSingleton<PingSolo, IPing>, IPing { public void Ping() => CommonTests.Log += ExecuteOrder; }

public class CommonTests
{
    public static string Log;
    static T New<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    [Fact]
    public void PoolTakesBacksAndDisposes()
    {
        Game.Start();
        var prefab = EngineHost.Prefab(new GameObject("Block"));
        prefab.AddComponent<PoolableGameObjectBase>();
        var pool = New<AddtiveObjectPool>("Pool");
        (pool.Prefab, pool.InitialCapacity) = (prefab, 2);
        Text used = pool.UsedCountTxt = New<Text>("Used"), idle = pool.UnUseCountTxt = New<Text>("UnUse");
        // Runs a frame before reading, so the texts show the counts after that frame.
        string Counts() { EngineHost.Frame(); return used.text + idle.text; }
        Assert.Equal("02", Counts());
        var a = pool.Take();
        EngineHost.Frames(0.5f);
        GameObject b = pool.Take(), c = pool.Take();
        pool.Back(a);
        // Before any take there are 0 in use and 2 idle. After three takes from a capacity of two
        // and one give-back, there are 2 in use and 1 idle.
        Assert.Equal("21", Counts());
        var taken = (Dictionary<int, float>)pool.GetType().GetField("UsedTakeTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pool);
        // The private table of take times has entries keyed 1 and 3 that are half a second apart,
        // the wait between the first take and the later ones.
        Assert.Equal(0.5, taken[3] - taken[1], 3);
        pool.DisposePool();
        Assert.Equal("00", Counts());
        // Disposing also destroys objects still in use, and destroyed objects compare equal to
        // null.
        Assert.True(a == null && b == null && c == null);
    }

    [Fact]
    public void ChannelsPostInOrderUntilDestroyed()
    {
        PingMulti five = null, three = null;
        string Post() { Log = ""; CommunicateCenter.PostAll<IPing>(p => p.Ping()); return Log; }
        T H<T>(int order) where T : MessageHandlerBase { var h = New<T>("H" + order); h.ExecuteOrder = order; return h; }
        EngineHost.RegisterScene("Channels", () =>
        {
            New<CommunicateCenter>("CommunicateCenter");
            five = H<PingMulti>(5);
            var one = H<PingSolo>(1);
            three = H<PingMulti>(3);
            PingSolo.GameObjectName = "H1";
            Assert.Same(one, PingSolo.Instance);
        });
        Game.Start();
        EngineHost.Load("Channels");
        // Handlers made in the order 5, 1, 3 are called by ExecuteOrder, lowest first.
        Assert.Equal("135", Post());
        var ch = CommunicateCenter.Instance.DictMessageHandlers;
        // Channels are keyed by interface name and keep their handlers sorted by order.
        Assert.Equal(new MessageHandlerBase[] { three, five }, ch["IPointerUpHandler"]);
        GameObject.Destroy(three.gameObject);
        // One frame after its object is destroyed, the handler is gone from posts and from
        // channels.
        EngineHost.Frame();
        Assert.Equal("15", Post());
        Assert.Equal(new MessageHandlerBase[] { five }, ch["ISubmitHandler"]);
    }

    [Fact]
    public void DelayWaitsAndDelayLoopRunsTimesPlusOne()
    {
        Game.Start();
        var host = New<Text>("Host");
        int once = 0, loop = 0;
        ((Action)(() => once++)).Delay(1).Run(host);
        ((Action)(() => loop++)).DelayLoop(0.5f, 1).Run(host);
        EngineHost.Frames(0.9f);
        // Delay(1) has not run yet. DelayLoop(0.5f, 1) runs its count plus one times, that is 2,
        // within the first 0.9 s.
        Assert.Equal((0, 2), (once, loop));
        EngineHost.Frames(0.2f);
        // The extra 0.2 s passes the one-second mark, and the loop runs no more.
        Assert.Equal((1, 2), (once, loop));
    }

    [Fact]
    public void Set33SortingOrderAndHasLayer()
    {
        Game.Start();
        var grid = New<GridAnchored>("Grid");
        grid.bound = grid.space = 0.1f;
        for (int i = 0; i < 9; i++) new GameObject("" + i, typeof(RectTransform)).transform.SetParent(grid.transform, false);
        grid.Set33();
        string At(int i) { var r = (RectTransform)grid.transform.GetChild(i); return $"{r.anchorMin}{r.anchorMax}"; }
        // With bound and space both 0.1, each cell is (1 - 2*0.1 - 2*0.1)/3 = 0.2 wide. Child 0 is
        // the top left cell, x 0.1 to 0.3 and y 0.7 to 0.9, and child 8 is the bottom right.
        Assert.Equal("(0.10, 0.70)(0.30, 0.90)(0.40, 0.40)(0.60, 0.60)(0.70, 0.10)(0.90, 0.30)", At(0) + At(4) + At(8));
        var lr = New<LineRenderer>("Link");
        var order = lr.gameObject.AddComponent<SetRenderSortingOrder>();
        (order.SortingOrder, order.SortingLayerName) = (-1, "Links");
        // The sorting order and layer reach the renderer only after a frame.
        EngineHost.Frame();
        Assert.Equal((-1, "Links"), (lr.sortingOrder, lr.sortingLayerName));
        // Bit 31 makes the mask negative as an int, yet layer 31 is still found.
        LayerMask mask = 1 << 3 | 1 << 31;
        Assert.True(mask.HasLayer(3) && mask.HasLayer(31) && !mask.HasLayer(4));
    }

    [Fact]
    public void SaveDataComesBackAfterRestartUntilCleared()
    {
        Game.Start();
        var m = new SodokuModel();
        (m.QuestionNumMat[0, 1], m.UserInputMat[4, 4], m.UserInputIsNoteMat[4, 4]) = (5, "358", true);
        var save = PlayerPrefHelper<SaveData>.GetData();
        (save.Difficulty, save.UnStopModel) = (DifficultyEnum.Hard, m);
        save.Save();
        Game.Start(keepData: true);
        save = PlayerPrefHelper<SaveData>.GetData();
        m = save.UnStopModel;
        Assert.Equal((DifficultyEnum.Hard, 5, "358", true), (save.Difficulty, m.QuestionNumMat[0, 1], m.UserInputMat[4, 4], m.UserInputIsNoteMat[4, 4]));
        // A loaded object is the one that later calls return, so its edits are saved with them.
        save.Difficulty = DifficultyEnum.Expert;
        PlayerPrefHelper<SaveData>.GetData().Save();
        Game.Start(keepData: true);
        Assert.Equal(DifficultyEnum.Expert, PlayerPrefHelper<SaveData>.GetData().Difficulty);
        // Clear removes the saved data, so the next load has no unfinished board.
        PlayerPrefHelper<SaveData>.Clear();
        Game.Start(keepData: true);
        Assert.Null(PlayerPrefHelper<SaveData>.GetData().UnStopModel);
    }

    [Fact]
    public void RecoPuzzleStoredAndReadBack()
    {
        Game.Start();
        var p = new SQLite4Unity3d.RecoPuzzle { PuzzleStr = "009000", CreateTime = 1 };
        Assert.Equal(1, AdventureManage.Db.AddRecoPuzzle(p));
        Game.Start(keepData: true);
        var db = AdventureManage.Db;
        var back = db.GetRecoPuzzle(p.ID);
        Assert.Equal(p.PuzzleStr, back.PuzzleStr);
        // The CreateTime set before adding is not kept: the value read back is within a minute of
        // now.
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - back.CreateTime, 0, 60);
        // Unknown IDs give null from each of the three tables.
        Assert.True(db.GetPuzzle(-1) == null && db.GetKillerPuzzle(-1) == null && db.GetRecoPuzzle(p.ID + 1) == null);
    }
}
