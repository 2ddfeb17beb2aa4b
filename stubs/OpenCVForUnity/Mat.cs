// Stand-in for OpenCVForUnity (Unity asset): Mat and its typed forms over a native cv::Mat,
// freed by its handle's finalizer. Java-style element access.
using System;

namespace OpenCVForUnity
{
    public class Mat
    {
        internal readonly MatPtr p = Native.mat_new();

        public Mat() { }
        public Mat(int rows, int cols, int type) { Native.K(Native.mat_create(p, rows, cols, type)); }

        public int rows() { return Native.mat_dim(p, 0); }
        public int cols() { return Native.mat_dim(p, 1); }
        public int type() { return Native.mat_dim(p, 2); }
        public int channels() { return ((type() >> 3) & 511) + 1; }
        public int height() { return rows(); }
        public int width() { return cols(); }

        // The element's channels.
        public double[] get(int row, int col)
        {
            var v = new double[4];
            Native.K(Native.mat_get(p, row, col, v, out int cn));
            Array.Resize(ref v, cn);
            return v;
        }
        // Copies as many values as fit, row-major from (row, col); the Mat must hold floats.
        public int get(int row, int col, float[] data) { return Floats(row, col, data, 0); }
        public int put(int row, int col, float[] data) { return Floats(row, col, data, 1); }
        int Floats(int row, int col, float[] data, int put)
        {
            Native.K(Native.mat_floats(p, row, col, data, data.Length, put, out int n));
            return n;
        }

        public Mat rowRange(int startrow, int endrow) { return submat(startrow, endrow, 0, cols()); }
        public Mat colRange(int startcol, int endcol) { return submat(0, rows(), startcol, endcol); }
        public Mat submat(int rowStart, int rowEnd, int colStart, int colEnd)
        {
            var d = new Mat();
            Native.K(Native.mat_range(p, rowStart, rowEnd, colStart, colEnd, d.p));
            return d;
        }
        public Mat reshape(int cn, int rows)
        {
            var d = new Mat();
            Native.K(Native.mat_reshape(p, cn, rows, d.p));
            return d;
        }
        public Mat clone()
        {
            var d = new Mat();
            Native.K(Native.mat_clone(p, d.p));
            return d;
        }
        public void push_back(Mat m) { Native.K(Native.mat_push_back(p, m.p)); }
        public void convertTo(Mat m, int rtype) { Native.K(Native.mat_convert(p, m.p, rtype)); }
        public void copyTo(Mat m) { Native.K(Native.mat_copy(p, m.p)); }
    }

    public class MatOfPoint : Mat { }
    public class MatOfFloat : Mat { }
}
