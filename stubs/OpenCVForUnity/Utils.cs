// Stand-in for OpenCVForUnity (Unity asset): Utils, between Mats and Unity's files and textures.
using System.IO;
using UnityEngine;

namespace OpenCVForUnity
{
    public static class Utils
    {
        // The full path of a file under StreamingAssets, or null when it is missing.
        public static string getFilePath(string filepath)
        {
            var path = Path.Combine(Application.streamingAssetsPath, filepath);
            return File.Exists(path) ? path : null;
        }
        // The camera's current frame as RGBA.
        public static void webCamTextureToMat(WebCamTexture webCamTexture, Mat mat)
        {
            Imgproc.cvtColor(webCamTexture.frame, mat, 2); // COLOR_BGR2RGBA
        }
        // RGBA bytes with the rows bottom up, as a Unity texture holds them.
        public static void matToTexture2D(Mat mat, Texture2D texture2D)
        {
            var bytes = new byte[mat.rows() * mat.cols() * 4];
            Native.K(Native.mat_rgba_bytes(mat.p, bytes, bytes.Length));
            texture2D.LoadRawTextureData(bytes);
            texture2D.Apply();
        }
    }
}
