/*
 * Provides helpers for the digit reader: a JSON round trip for float matrices through MatModel, a
 * gray-blur-threshold chain, and rectangle drawing. It also has a Zip that pairs findContours
 * output with its hierarchy.
 */
using OpenCVForUnity;
using Rect = OpenCVForUnity.Rect;
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;

using System.Collections;

public static class OpencvHelperExtension
{
    /// <summary>
    /// Stores shape, type code and the values as Base64 of their float bytes, in the machine's byte
    /// order. The buffer always has room for four channels, so a 1×144 single-channel HOG row gives
    /// 576 floats and 2304 bytes.
    /// </summary>
    public static string ToJsonFloat(this Mat mat)
    {
        MatModel model = new MatModel();
        model.cols = mat.cols();
        model.rows = mat.rows();
        model.type = mat.type();
        float[] datas = new float[model.cols * model.rows * 4];
        // Values are read as 32-bit floats, so the round trip keeps CV_32F data.
        mat.get(0, 0, datas);
        byte[] bytes = new byte[datas.Length * 4];
        for (int i = 0; i < datas.Length; i++)
        {
            byte[] valueBytes = BitConverter.GetBytes(datas[i]);
            valueBytes.CopyTo(bytes, i * 4);
        }
        model.Data = Convert.ToBase64String(bytes);
        return JsonUtility.ToJson(model);
    }

    public static Mat FromJsonToMatFloat(this string json)
    {
        MatModel model = JsonUtility.FromJson<MatModel>(json);
        // Reads rows×cols floats for each channel. The zero padding written by ToJsonFloat for
        // matrices of fewer than four channels is ignored.
        Mat mat = new Mat(model.rows, model.cols, model.type);

        byte[] bytes = Convert.FromBase64String(model.Data);

        float[] datas = new float[model.rows * model.cols * mat.channels()];

        for (int i = 0; i < datas.Length; i++)
        {
            datas[i] = BitConverter.ToSingle(bytes, i * 4);
        }
        mat.put(0, 0, datas);
        return mat;
    }


    /// <summary>
    /// Runs the same gray, blur and adaptive-threshold chain as KNN.FindNum, but with an 11×11
    /// blur. Returns a new Mat and leaves the input as it was.
    /// </summary>
    public static Mat Preprocess(this Mat rgbaMat)
    {
        Mat gray = new Mat();
        Imgproc.cvtColor(rgbaMat, gray, Imgproc.COLOR_RGB2GRAY);
        Imgproc.GaussianBlur(gray, gray, new Size(11, 11), 0);
        Imgproc.adaptiveThreshold(gray, gray, 255d, Imgproc.ADAPTIVE_THRESH_GAUSSIAN_C, Imgproc.THRESH_BINARY, 11, 2);

        return gray;
    }
    /// <summary>
    /// Draws each box one pixel thick with the first channel at 255.
    /// </summary>
    public static void BoundingRect(this Mat imgMat, IEnumerable<Rect> contourRects)
    {
        foreach (var item in contourRects)
        {
            Imgproc.rectangle(imgMat, item.tl(), item.br(), new Scalar(255, 0, 0), 1);
        }
    }
    public static void BoundingRect(this Mat imgMat, List<MatOfPoint> contours)
    {
        for (int i = 0; i < contours.Count; i++)
        {
            MatOfPoint con = contours[i];
            Rect rect = Imgproc.boundingRect(con);
            Imgproc.rectangle(imgMat, rect.tl(), rect.br(), new Scalar(255, 0, 0), 1);
        }
    }

    /// <summary>
    /// This overload is chosen for contours.Zip(hierarchy, ...) because hierarchy is a Mat, not a
    /// sequence. Element i goes with column i of row 0, which holds the i-th contour's hierarchy
    /// entry.
    /// </summary>
    public static IEnumerable<T3> Zip<T3>(this IEnumerable<MatOfPoint> t1, Mat t2, Func<MatOfPoint, double[], T3> map)
    {
        for (int i = 0; i < t1.Count(); i++)
        {
            yield return map(t1.ElementAt(i), t2.get(0, i));
        }
    }
}
