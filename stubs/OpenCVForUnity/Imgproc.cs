// Stand-in for OpenCVForUnity (Unity asset): Imgproc and Imgcodecs, done by OpenCV.
using System.Collections.Generic;

namespace OpenCVForUnity
{
    public static class Imgproc
    {
        public const int COLOR_RGB2GRAY = 7, ADAPTIVE_THRESH_GAUSSIAN_C = 1, THRESH_BINARY = 0,
            RETR_TREE = 3, CHAIN_APPROX_SIMPLE = 2, FONT_HERSHEY_PLAIN = 1;

        public static void cvtColor(Mat src, Mat dst, int code) { Native.K(Native.cvt_color(src.p, dst.p, code)); }
        public static void GaussianBlur(Mat src, Mat dst, Size ksize, double sigmaX)
        {
            Native.K(Native.gaussian_blur(src.p, dst.p, ksize.width, ksize.height, sigmaX));
        }
        public static void adaptiveThreshold(Mat src, Mat dst, double maxValue, int adaptiveMethod, int thresholdType, int blockSize, double C)
        {
            Native.K(Native.adaptive_threshold(src.p, dst.p, maxValue, adaptiveMethod, thresholdType, blockSize, C));
        }
        public static void resize(Mat src, Mat dst, Size dsize) { Native.K(Native.resize_(src.p, dst.p, dsize.width, dsize.height)); }

        // hierarchy becomes 1xN CV_32SC4: next, previous, first child, parent.
        public static void findContours(Mat image, List<MatOfPoint> contours, Mat hierarchy, int mode, int method)
        {
            Native.K(Native.find_contours(image.p, hierarchy.p, mode, method, out int n));
            contours.Clear();
            for (int i = 0; i < n; i++)
            {
                var c = new MatOfPoint();
                Native.contour_at(i, c.p);
                contours.Add(c);
            }
        }
        public static double contourArea(Mat contour)
        {
            Native.K(Native.contour_area(contour.p, out double a));
            return a;
        }
        public static Rect boundingRect(Mat points)
        {
            var r = new int[4];
            Native.K(Native.bounding_rect(points.p, r));
            return new Rect(r[0], r[1], r[2], r[3]);
        }
        public static void rectangle(Mat img, Point pt1, Point pt2, Scalar color, int thickness = 1)
        {
            Native.K(Native.rectangle_(img.p, pt1.x, pt1.y, pt2.x, pt2.y, color.val, thickness));
        }
        public static void putText(Mat img, string text, Point org, int fontFace, double fontScale, Scalar color, int thickness = 1)
        {
            Native.K(Native.put_text(img.p, text, org.x, org.y, fontFace, fontScale, color.val, thickness));
        }
    }

    public static class Imgcodecs
    {
        public const int IMREAD_GRAYSCALE = 0;

        // Colour images come as BGR, as OpenCV reads them.
        public static Mat imread(string filename, int flags = 1)
        {
            var m = new Mat();
            Native.K(Native.imread_(filename, flags, m.p));
            return m;
        }
    }
}
