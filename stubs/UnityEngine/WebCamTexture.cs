// Stand-in for Unity's WebCamTexture: the device camera is not rebuilt. Its view is the image file
// named by SODOKU_CAMERA_IMAGE (no camera when unset or missing); while playing, a new frame of it
// comes every frame, as a camera's does, and the file is read again only when it changes.
using System;
using System.IO;
using OpenCVForUnity;

namespace UnityEngine
{
    public sealed class WebCamTexture : Texture
    {
        readonly string path = Environment.GetEnvironmentVariable("SODOKU_CAMERA_IMAGE");
        DateTime stamp;
        int checkedFrame = -1;
        internal Mat frame; // BGR, as OpenCV reads the file

        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = File.Exists(path);
            if (!isPlaying) Debug.LogError("No camera found");
        }
        public void Stop() { isPlaying = false; }

        public bool didUpdateThisFrame
        {
            get
            {
                if (checkedFrame != Time.frameCount)
                {
                    checkedFrame = Time.frameCount;
                    var t = isPlaying && File.Exists(path) ? File.GetLastWriteTimeUtc(path) : stamp;
                    var m = t != stamp ? Imgcodecs.imread(path) : null;
                    if (m != null && m.rows() > 0) { stamp = t; frame = m; width = m.width(); height = m.height(); }
                }
                return isPlaying && frame != null;
            }
        }
    }
}
