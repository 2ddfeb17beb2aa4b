// Stand-in for OpenCVForUnity (Unity asset): its small value classes and type codes.
namespace OpenCVForUnity
{
    public class Size
    {
        public double width, height;
        public Size(double width, double height) { this.width = width; this.height = height; }
    }

    public class Point
    {
        public double x, y;
        public Point(double x, double y) { this.x = x; this.y = y; }
    }

    public class Rect
    {
        public int x, y, width, height;
        public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Point tl() { return new Point(x, y); }
        public Point br() { return new Point(x + width, y + height); }
        public Size size() { return new Size(width, height); }
        public override string ToString() { return "{" + x + ", " + y + ", " + width + "x" + height + "}"; }
    }

    public class Scalar
    {
        public double[] val;
        public Scalar(double v0, double v1, double v2) { val = new[] { v0, v1, v2, 0 }; }
    }

    public static class CvType
    {
        public const int CV_8UC1 = 0, CV_8UC4 = 24, CV_32FC1 = 5, CV_32FC3 = 21;
    }
}
