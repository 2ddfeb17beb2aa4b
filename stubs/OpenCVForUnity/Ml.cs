// Stand-in for OpenCVForUnity (Unity asset): KNearest and HOGDescriptor, done by OpenCV.
namespace OpenCVForUnity
{
    public class KNearest
    {
        readonly KnnPtr p = Native.knn_create();

        public static KNearest create() { return new KNearest(); }
        public bool train(Mat samples, int layout, Mat responses)
        {
            Native.K(Native.knn_train(p, samples.p, layout, responses.p, out int ok));
            return ok != 0;
        }
        public float findNearest(Mat samples, int k, Mat results)
        {
            Native.K(Native.knn_find(p, samples.p, k, results.p, out float v));
            return v;
        }
    }

    public class HOGDescriptor
    {
        readonly HogPtr p;

        public HOGDescriptor(Size winSize, Size blockSize, Size blockStride, Size cellSize, int nbins)
        {
            p = Native.hog_new(new[] { winSize.width, winSize.height, blockSize.width, blockSize.height,
                blockStride.width, blockStride.height, cellSize.width, cellSize.height }, nbins);
        }
        // descriptors becomes a column of floats.
        public void compute(Mat img, MatOfFloat descriptors) { Native.K(Native.hog_compute(p, img.p, descriptors.p)); }
    }
}
