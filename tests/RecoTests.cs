using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OpenCVForUnity;
using UnityEngine;
using Xunit;

public class RecoTests
{
    const string Puzzle = "530070000600195000098000060800060003400803001700020006060000280000419005000080079";

    static string Open(string image)
    {
        Environment.SetEnvironmentVariable("SODOKU_CAMERA_IMAGE", image);
        Game.Start();
        return Game.Run("load Reco");
    }

    // Pure red pixels: the rectangles that FindGrid draws.
    static bool Marked(Texture t) =>
        ((byte[])typeof(Texture2D).GetField("raw", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t))
        .Chunk(4).Any(p => p[0] == 255 && p[1] == 0 && p[2] == 0);

    static bool Marked(Mat m)
    {
        var t = new Texture2D(m.cols(), m.rows());
        Utils.matToTexture2D(m, t);
        return Marked(t);
    }

    [Fact]
    public void ReadsPrintedPuzzleFromCamera()
    {
        Open(Path.Combine(AppContext.BaseDirectory, "data", "printed_sudoku.png"));
        var cam = Game.Get<WebcamHelper>("Reader");
        Assert.True(Marked(cam.rawImage.texture));
        Assert.False(Marked(cam.rgbaMat));
        // A second Read on the same view reads a new frame, not the first Read's marks.
        for (int i = 0; i < 2; i++)
            Assert.Contains(string.Join(",", Puzzle.ToCharArray()), Game.Run("click Canvas/Read", "get Reader KNN.FindNums"));
        Environment.SetEnvironmentVariable("SODOKU_CAMERA_IMAGE", null);
    }

    [Fact]
    public void WithoutCameraReadReportsAndGoesOn()
    {
        var log = Open(null) + Game.Run("click Canvas/Read", "click Canvas/Back");
        Assert.Contains("rgbaMat isNull!", log);
        Assert.DoesNotContain("Exception", log);
        Assert.Equal("Menu", EngineHost.ActiveScene);
    }

    [Fact]
    public void MatSurvivesJsonRoundTrip()
    {
        var v = new[] { 1.5f, -2f, 0f, 3.25f, 1e-7f, 144f };
        var m = new Mat(2, 3, CvType.CV_32FC1);
        m.put(0, 0, v);
        var back = m.ToJsonFloat().FromJsonToMatFloat();
        var got = new float[6];
        back.get(0, 0, got);
        Assert.Equal((2, 3, CvType.CV_32FC1), (back.rows(), back.cols(), back.type()));
        Assert.Equal(v, got);
        var rgb = new Mat(1, 2, CvType.CV_32FC3);
        rgb.put(0, 0, v);
        rgb.ToJsonFloat().FromJsonToMatFloat().get(0, 0, got);
        Assert.Equal(v, got);
    }

    // A 450 px grid of 50 px cells holding a bar too wide, a dot too small, a printed 7, a "0"
    // whose hole must not count as a second digit, a bold 6 in light ink, and a box 1.6 times as
    // wide as tall that the camera frame's marks leave out.
    [Fact]
    public void FilterKeepsDigitShapesOnce()
    {
        Open(null);
        var m = new Mat(500, 500, CvType.CV_8UC4);
        void box(int x, int y, int w, int h, int t, double c = 0) =>
            Imgproc.rectangle(m, new Point(x, y), new Point(x + w, y + h), new Scalar(c, c, c), t);
        box(0, 0, 500, 500, -1, 255);
        box(25, 25, 450, 450, 3);
        box(32, 45, 36, 10, -1);
        box(95, 45, 4, 7, -1);
        Imgproc.putText(m, "7", new Point(140, 65), 3, 1.5, new Scalar(0, 0, 0), 2);
        box(137, 82, 26, 36, 4);
        Imgproc.putText(m, "6", new Point(37, 115), 3, 1.5, new Scalar(140, 140, 140), 5);
        box(182, 88, 36, 22, -1);
        var shown = m.clone();
        Game.Get<FindGrid>("Reader").FindSudokuGrid(shown);
        Assert.False(Marked(shown.submat(75, 125, 175, 225)));
        var knn = Game.Get<KNN>("Reader");
        var log = new StringWriter();
        var was = Console.Out;
        Console.SetOut(log);
        knn.FindNum(m);
        Console.SetOut(was);
        Assert.Contains("NumCount:3", log.ToString());
        Assert.Equal(new[] { 2, 9, 11 }, Enumerable.Range(0, 81).Where(i => knn.FindNums[i] != 0));
        Assert.Equal((7, 6), (knn.FindNums[2], knn.FindNums[9]));
    }
}
