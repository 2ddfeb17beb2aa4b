// Stand-in for OpenCVForUnity (Unity asset): the calls into opencv_shim.cpp over Debian's OpenCV.
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace OpenCVForUnity
{
    internal sealed class MatPtr : SafeHandleZeroOrMinusOneIsInvalid
    {
        public MatPtr() : base(true) { }
        protected override bool ReleaseHandle() { Native.mat_delete(handle); return true; }
    }
    internal sealed class KnnPtr : SafeHandleZeroOrMinusOneIsInvalid
    {
        public KnnPtr() : base(true) { }
        protected override bool ReleaseHandle() { Native.knn_delete(handle); return true; }
    }
    internal sealed class HogPtr : SafeHandleZeroOrMinusOneIsInvalid
    {
        public HogPtr() : base(true) { }
        protected override bool ReleaseHandle() { Native.hog_delete(handle); return true; }
    }

    internal static class Native
    {
        const string L = "opencvshim";
        internal static void K(int failed)
        {
            if (failed != 0) throw new Exception("OpenCV: " + Marshal.PtrToStringAnsi(shim_error()));
        }
        [DllImport(L)] static extern IntPtr shim_error();
        [DllImport(L)] internal static extern MatPtr mat_new();
        [DllImport(L)] internal static extern void mat_delete(IntPtr m);
        [DllImport(L)] internal static extern int mat_dim(MatPtr m, int i);
        [DllImport(L)] internal static extern int mat_create(MatPtr m, int r, int c, int t);
        [DllImport(L)] internal static extern int mat_range(MatPtr m, int r0, int r1, int c0, int c1, MatPtr d);
        [DllImport(L)] internal static extern int mat_reshape(MatPtr m, int cn, int r, MatPtr d);
        [DllImport(L)] internal static extern int mat_clone(MatPtr m, MatPtr d);
        [DllImport(L)] internal static extern int mat_push_back(MatPtr m, MatPtr o);
        [DllImport(L)] internal static extern int mat_convert(MatPtr m, MatPtr d, int t);
        [DllImport(L)] internal static extern int mat_copy(MatPtr m, MatPtr d);
        [DllImport(L)] internal static extern int mat_get(MatPtr m, int r, int c, double[] v, out int cn);
        [DllImport(L)] internal static extern int mat_floats(MatPtr m, int r, int c, float[] b, int n, int put, out int done);
        [DllImport(L)] internal static extern int mat_rgba_bytes(MatPtr m, byte[] b, int n);
        [DllImport(L)] internal static extern int imread_(string f, int flags, MatPtr d);
        [DllImport(L)] internal static extern int cvt_color(MatPtr s, MatPtr d, int code);
        [DllImport(L)] internal static extern int gaussian_blur(MatPtr s, MatPtr d, double w, double h, double sigma);
        [DllImport(L)] internal static extern int adaptive_threshold(MatPtr s, MatPtr d, double max, int method, int type, int block, double c);
        [DllImport(L)] internal static extern int resize_(MatPtr s, MatPtr d, double w, double h);
        [DllImport(L)] internal static extern int find_contours(MatPtr s, MatPtr h, int mode, int method, out int n);
        [DllImport(L)] internal static extern void contour_at(int i, MatPtr d);
        [DllImport(L)] internal static extern int contour_area(MatPtr m, out double a);
        [DllImport(L)] internal static extern int bounding_rect(MatPtr m, int[] r);
        [DllImport(L)] internal static extern int rectangle_(MatPtr m, double x1, double y1, double x2, double y2, double[] s, int th);
        [DllImport(L)] internal static extern int put_text(MatPtr m, string t, double x, double y, int font, double scale, double[] s, int th);
        [DllImport(L)] internal static extern KnnPtr knn_create();
        [DllImport(L)] internal static extern void knn_delete(IntPtr k);
        [DllImport(L)] internal static extern int knn_train(KnnPtr k, MatPtr s, int layout, MatPtr r, out int ok);
        [DllImport(L)] internal static extern int knn_find(KnnPtr k, MatPtr s, int n, MatPtr r, out float v);
        [DllImport(L)] internal static extern HogPtr hog_new(double[] sizes, int bins);
        [DllImport(L)] internal static extern void hog_delete(IntPtr h);
        [DllImport(L)] internal static extern int hog_compute(HogPtr h, MatPtr img, MatPtr d);
    }
}
