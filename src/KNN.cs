/*
 * Reads digits off a 9×9 grid in a camera frame with a k-nearest-neighbour classifier over HOG
 * features. Start trains one classifier, shared by every instance, from the feature and label text
 * files under StreamingAssets/jzNumber. Preprocess builds those files from digit images in
 * StreamingAssets/numbers. FindNum thresholds the frame, takes one contour as the grid and keeps
 * digit-sized contours inside it. It classifies each one and stores the label in FindNums by cell,
 * drawing boxes and labels onto the frame. Both paths slice, resize to 20×40 and run hogcmp the
 * same way, so their feature rows line up.
 */
using OpenCVForUnity;
using Rect = OpenCVForUnity.Rect;
using System.Collections.Generic;
using UnityEngine;

using System.IO;

using System.Linq;
using UnityEngine.UI;
using System;
using System.Collections;

public class KNN : MonoBehaviour
{
    /// <summary>
    /// Static, so the first component whose Start runs trains it and every later instance reuses
    /// it. FindNum relies on Start having set it.
    /// </summary>
    private static KNearest knn;
    private WebcamHelper webcam;
    /// <summary>
    /// Copy of the blurred, thresholded frame from the last FindNum call, set only when EnableDebug
    /// is true.
    /// </summary>
    public Mat DEBUG_Gray_Blur_Threshold;
    /// <summary>
    /// Copy of the frame after the grid box is drawn but before digit boxes and labels are added.
    /// Set only when EnableDebug is true.
    /// </summary>
    public Mat DEBUG_Grid_Bounding;

    public bool EnableDebug = true;
    /// <summary>
    /// Kernel for the blur in FindNum. With sigma 0, OpenCV needs both sides odd and positive, such
    /// as 5 or 7.
    /// </summary>
    public Size GaussianBlurSize = new Size(5, 5);

    /// <summary>
    /// Holds 81 recognised labels in row-major cell order, with index = (row-1)*9 + (col-1). Cells
    /// with no digit stay 0, and each FindNum that finds a grid replaces the array.
    /// </summary>
    public int[] FindNums;
    // Start is called before the first frame update
    void Start()
    {
        // Reco reads its frame from this component, so it has to sit on the same GameObject.
        webcam = GetComponent<WebcamHelper>();
        if (knn == null)
        {
            knn = Train();
        }
    }

    public void Reco()
    {
        FindNum(webcam.rgbaMat);
    }

    public void GaussianBlur(float size)
    {
        // Sets a square kernel of the given side for the next FindNum call.
        GaussianBlurSize = new Size(size,size);
    }
    public void FindNum(Mat rgbaMat)
    {
        if (rgbaMat==null)
        {
            print("rgbaMat isNull!");
            return;
        }
        print("Start FindNum");

        Mat gray = new Mat();

        Imgproc.cvtColor(rgbaMat, gray, Imgproc.COLOR_RGB2GRAY);
        // Cloned before the in-place blur and threshold overwrite gray.
        Mat rawGray = gray.clone();
        Imgproc.GaussianBlur(gray, gray, GaussianBlurSize, 0);
        // Compares each pixel with a Gaussian-weighted mean of its 11×11 neighbourhood minus 2.
        // Pixels above that level become 255 and darker strokes become 0.
        Imgproc.adaptiveThreshold(gray, gray, 255d, Imgproc.ADAPTIVE_THRESH_GAUSSIAN_C, Imgproc.THRESH_BINARY, 11, 2);

        if (EnableDebug)
        {
            DEBUG_Gray_Blur_Threshold = gray.clone();
        }

        List<MatOfPoint> contours = new List<MatOfPoint>();
        Mat hierarchy = new Mat();
        // findContours works on a copy, so gray stays as it is shown in the debug image.
        Mat gray2 = gray.clone();
        // RETR_TREE gives one [next, previous, first child, parent] entry per contour. Index 3,
        // read below, is the parent's contour index, or -1 at the top level.
        Imgproc.findContours(gray2, contours, hierarchy, Imgproc.RETR_TREE, Imgproc.CHAIN_APPROX_SIMPLE);



        // Uses the Zip extension in OpencvHelperExtension, which pairs each contour with its
        // hierarchy entry by position.
        var zip = contours.Zip(hierarchy, (c, h) => new Tuple<MatOfPoint, double[]>(c, h));

        // Item3 is the contour's index, which is what hierarchy parent fields refer to. Item4 is
        // its area and Item5 its bounding box.
        var areaContours = zip.Select((ch, i) => new Tuple<MatOfPoint, double[], int, double, Rect>(ch.Item1, ch.Item2, i, Imgproc.contourArea(ch.Item1), Imgproc.boundingRect(ch.Item1)));
         
        // Skips the largest contour by area and takes the second largest as the grid outline. The
        // result is empty if there are fewer than two contours.
        var gridList  = areaContours.OrderByDescending(obj => obj.Item4).Skip(1).Take(1);

        // Draws the grid box on the frame before the emptiness check; with no grid, nothing is
        // drawn.
        rgbaMat.BoundingRect(gridList.Select(ch => ch.Item5));

        if (gridList.Count() == 0)
        {
            return;
        }
        if (EnableDebug)
        {
            DEBUG_Grid_Bounding = rgbaMat.clone();
        }

        var GridRect = gridList.Select(ch => ch.Item5).First();


        // Splits the grid into 9 equal columns, so a 450-pixel-wide grid gives 50-pixel cells.
        // Rows use the same size, taken from the width.
        var cellWidth = GridRect.width / 9d;
        var cellCalcArea = cellWidth * cellWidth;

        var numAreas = areaContours.Where(chi_ar =>
        {
            var area = chi_ar.Item4;
            var rect = chi_ar.Item5;

            var rxy = rect.width * 1.0 / rect.height;
            var ryx = rect.height * 1.0 / rect.width;


            // A candidate must be larger than a square 15% of a cell wide, and narrower and
            // shorter than 90% of a cell. It must be taller than wide but under 2.5 times as tall,
            // and lie strictly inside the grid box. With 50-pixel cells, the area must exceed
            // 56.25 and each side stay under 45.
            var isNum = (area > Math.Pow(cellWidth * 0.15, 2)
                        && rect.width < cellWidth * 0.9
                        && rect.height < cellWidth * 0.9
                        && rxy < 1
                        && ryx < 2.5
                        && rect.tl().y > GridRect.tl().y
                        && rect.tl().x > GridRect.tl().x
                        && rect.br().y < GridRect.br().y
                        && rect.br().x < GridRect.br().x

                        );

            return isNum;
        });

        var hiearrchyList = numAreas.Select(chi => chi.Item3).ToList();
        // Drops candidates whose parent contour is itself a candidate, so a contour nested inside
        // an accepted one is not read as a second digit.
        var numAreas2 = numAreas.Where(chi => !hiearrchyList.Contains((int)chi.Item2[3]));

        print("NumCount:" + numAreas2.Count());

        rgbaMat.BoundingRect(numAreas2.Select(chi => chi.Item5));

        print(GridRect);

        FindNums = new int[9 * 9];
        foreach (var rectObj in numAreas2)
        {

            var numRect = rectObj.Item5;
            // The +1 on the top and left edges trims the border pixel of the box. The slice comes
            // from the gray image before blur and threshold, as in the training path.
            var numMat2 = rawGray.rowRange((int)numRect.tl().y + 1, (int)numRect.br().y).colRange((int)numRect.tl().x + 1, (int)numRect.br().x);

            // Same 20-wide, 40-high size as in Preprocess, which matches hogcmp's window.
            Imgproc.resize(numMat2, numMat2, new Size(20, 40));
            var numMat2hogcmp = hogcmp(numMat2);

            Mat results = new Mat();
            // With k = 1, the label of the single closest training row is returned as a float.
            float result = knn.findNearest(numMat2hogcmp, 1, results);

            Imgproc.putText(rgbaMat, result.ToString(), numRect.tl(), Imgproc.FONT_HERSHEY_PLAIN, 3, new Scalar(0, 0, 1), 1);

            // Gives the 1-based row and column of the box centre: the ceiling of its offset from
            // the grid corner divided by cellWidth. With the grid at x=100, cellWidth 50 and a box
            // at x=160 of width 20, the centre offset is 70, and 70/50 = 1.4 gives column 2.
            int gridY =(int)Math.Ceiling(( rectObj.Item5.y - GridRect.y  +(rectObj.Item5.height/2f))/cellWidth);
            int gridX = (int)Math.Ceiling((rectObj.Item5.x - GridRect.x + (rectObj.Item5.width / 2f))/cellWidth);

            Imgproc.putText(rgbaMat, gridY.ToString() +","+ gridX.ToString(), numRect.br(), Imgproc.FONT_HERSHEY_PLAIN, 1, new Scalar(0, 0, 1), 1);


            var index = ((gridY - 1) * 9 )+ gridX-1;
            // A centre lying exactly on the grid's top or left edge gives 0 and a negative index.
            // This check keeps every write inside the 81-cell array.
            if (index >= 0 && index < 9 * 9)
            {
                FindNums[index] =(int) result;
            }

        }


    }
    /// <summary>
    /// Loads the stored feature rows and labels and fits a fresh KNearest to them.
    /// </summary>
    private KNearest Train()
    {
        var trainDirPath = Application.streamingAssetsPath + Path.AltDirectorySeparatorChar + "jzNumber";


        loadTrainData(trainDirPath, out var trainData, out var labels, out var sampleCount);

        int rowCount = trainData.rows();

        Mat trainD2 = trainData.rowRange(0, rowCount);
        Mat labels2 = labels.rowRange(0, rowCount);

        KNearest knn = KNearest.create();
        print("start train");
        // Layout 0 is ROW_SAMPLE: each features row is one sample and the same labels row holds
        // its class.
        bool trained = knn.train(trainD2, 0, labels2);
        print("train result:" + trained);

        return knn;
    }

    /// <summary>
    /// Builds the training files. Each .jpg in StreamingAssets/numbers is read and its digit boxes
    /// are found and ordered. Each box's HOG row is stored with a label equal to its 1-based
    /// position in that order.
    /// </summary>
    private void Preprocess()
    {
        print("Preprocess");
        MatOfFloat features = new MatOfFloat();

        List<float> labels = new List<float>();

        string basePath = Application.streamingAssetsPath;
        var trainDirPath = basePath + Path.AltDirectorySeparatorChar + "numbers";
        var resultDirPath = basePath + Path.AltDirectorySeparatorChar + "jzNumber";

        string[] fileNames = Directory.GetFiles(trainDirPath, "*.jpg");
        var index = 0;
        foreach (var fileName in fileNames)
        {
            index++;
            var imgMat = Imgcodecs.imread(fileName);

            var grayMat = new Mat();
            Imgproc.cvtColor(imgMat, grayMat, Imgproc.COLOR_RGB2GRAY);

            var blurMat = new Mat();
            Imgproc.GaussianBlur(grayMat, blurMat, new Size(5, 5), 0);

            //mat_gray_threshold
            var threshMat = new Mat();

            Imgproc.adaptiveThreshold(blurMat, threshMat, 255d, Imgproc.ADAPTIVE_THRESH_GAUSSIAN_C, Imgproc.THRESH_BINARY, 11, 2);

            List<MatOfPoint> contours = new List<MatOfPoint>();
            Mat hierarchy = new Mat();

            Imgproc.findContours(threshMat, contours, hierarchy, Imgproc.RETR_TREE, Imgproc.CHAIN_APPROX_SIMPLE);

            List<MatOfPoint> parentContours = new List<MatOfPoint>();

            for (int i = 0; i < hierarchy.cols(); i++)
            {
                double[] data = hierarchy.get(0, i);
                double parent = data[3];
                // Keeps only contours whose parent is contour 0, that is, direct children of the
                // first contour found. Top-level contours have parent -1.
                if (parent == 0)
                {
                    parentContours.Add(contours[i]);
                }

            }
            List<Rect> rects = new List<Rect>();
            foreach (var item in parentContours)
            {
                rects.Add(Imgproc.boundingRect(item));
            }

            // Drops boxes no taller than 30% of the image height, leaving only tall boxes.
            rects = rects.Where(r => r.size().height > imgMat.height() * 0.3).ToList();

            var rectsObj = sortingRect(rects, imgMat.height());

            var index2 = 0;
            foreach (Rect item in rectsObj)
            {
                // The label is the box's place in sortingRect's order, counting from 1: first row
                // left to right, then the second row.
                var num = index2++ + 1;

                Imgproc.rectangle(imgMat, item.tl(), item.br(), new Scalar(1, 0, 0));
                Imgproc.putText(imgMat, num.ToString(), item.tl(), Imgproc.FONT_HERSHEY_PLAIN, 1, new Scalar(1, 0, 0));

                // Uses the same one-pixel trim of the top and left box edges, and the same
                // unblurred gray source, as FindNum.
                var numMat2 = grayMat.rowRange((int)item.tl().y + 1, (int)item.br().y).colRange((int)item.tl().x + 1, (int)item.br().x);


                Imgproc.resize(numMat2, numMat2, new Size(20, 40));

                Mat hogImgMat = hogcmp(numMat2);

                // Each push_back appends one 144-float HOG row.
                features.push_back(hogImgMat);
                labels.Add(num);
            }
        }

        print("Preprocess End. Features:" + features.rows() + " " + features.cols() + " LabelsCount" + labels.Count);

        var preHeadPath = resultDirPath + Path.AltDirectorySeparatorChar;
        var featuresPath = preHeadPath + "features";
        SaveMat(featuresPath,features );

        var labelsPath = preHeadPath + "labels";
        // Labels become an N×1 CV_32FC1 column, where row i matches feature row i.
        Mat labels2 = new Mat(labels.Count, 1, CvType.CV_32FC1);
        labels2.put(0, 0, labels.ToArray());
        SaveMat(labelsPath, labels2);
    }

    private void SaveMat(string file, Mat data)
    {
        // Both branches write the same JSON text to the .txt file, replacing any earlier content.
        file += ".txt";
        if (File.Exists(file))
        {
            using (StreamWriter sw = new StreamWriter(File.Open(file, FileMode.Create)))
            {
                sw.WriteLine(data.ToJsonFloat());
            }
        }
        else
        {
            using (StreamWriter sw = File.CreateText(file))
            {
                sw.WriteLine(data.ToJsonFloat());
            }
        }
    }
    /// <summary>
    /// Reverses SaveMat, but takes the full path including the extension.
    /// </summary>
    private Mat LoadMat(string file)
    {
        using (StreamReader reader = File.OpenText(file))
        {
            var fileText = reader.ReadToEnd();

            return fileText.FromJsonToMatFloat();
        }
    }

    private void loadTrainData(string numDir, out Mat trainData, out Mat labels, out int sampleCount)
    {

        // Reads the fixed StreamingAssets/jzNumber files that Preprocess writes.
        var featuresPath = Utils.getFilePath("jzNumber/features.txt");
        var labelsPath = Utils.getFilePath("jzNumber/labels.txt");

        trainData = LoadMat(featuresPath);
        labels = LoadMat(labelsPath);

        sampleCount = trainData.rows() /9;
        print("sampleCount:"+sampleCount);
    }

    private Mat hogcmp(Mat img)
    {
        // Uses a 20×40 window, 5×10 blocks of one 5×10 cell each, a 5×10 stride and 9 bins. That
        // makes 4 blocks across by 4 down, so 16 × 9 = 144 values.
        HOGDescriptor hog = new HOGDescriptor(new Size(20, 40), new Size(5, 10), new Size(5, 10), new Size(5, 10), 9);
        MatOfFloat vector = new MatOfFloat();
        hog.compute(img, vector);

        // Reshaped to one row so it can be stacked as a training sample or passed to findNearest.
        return vector.reshape(0, 1);
    }
    private Mat loadImg(string file)
    {
        // Unlike the other two paths, the image is not resized before hogcmp.
        var img = Imgcodecs.imread(file, Imgcodecs.IMREAD_GRAYSCALE);

        var vector = hogcmp(img);
        return vector;
    }

    IEnumerable sortingRect(List<Rect> rects, int height)
    {

        // Boxes whose top is above 30% of the image height form the first row and those below form
        // the second, each ordered left to right.
        var oneRow = rects.Where(r => r.tl().y < height * 0.3).OrderBy(r => r.tl().x).ToList();
        var twoRow = rects.Where(r => r.tl().y > height * 0.3).OrderBy(r => r.tl().x).ToList();


        for (int i = 0; i < oneRow.Count; i++)
        {
            yield return oneRow[i];
        }
        for (int i = 0; i < twoRow.Count; i++)
        {
            yield return twoRow[i];
        }
    }

    /// <summary>
    /// Tiles each row of data, reshaped to 40 rows, as a 20×40 grayscale image, ten per line. Each
    /// row must hold 800 pixel values, and there can be at most sampleCount × 10 rows.
    /// </summary>
    void ShowIMGS(SpriteRenderer debugImg, int sampleCount, Mat data)
    {

        int resultWidth = 20;
        int resultHeight = 40;

        int resultRows = 10;
        int resultCols = resultRows;

        Mat resultIMGS = new Mat(sampleCount * resultHeight, resultRows * resultWidth, CvType.CV_8UC1);
        for (int i = 0; i < data.rows(); i++)
        {
            Mat mat = data.rowRange(i, i + 1).reshape(0, 40);

            // Row 23 goes to tile row 2, column 3, which covers pixels y 80–120 and x 60–80.
            int tileRow = i / 10;
            int tileCol = i % 10;

            Mat resultRect = resultIMGS.submat(tileRow * 40, (tileRow + 1) * 40, tileCol * 20, (tileCol + 1) * 20);

            // Converts in place to 8-bit so copyTo matches the CV_8UC1 canvas.
            mat.convertTo(mat, CvType.CV_8UC1);
            mat.copyTo(resultRect);
        }


        // The texture is 200 wide and sampleCount × 40 high, the same size as the canvas.
        Texture2D rTex = new Texture2D(resultCols * resultWidth, sampleCount * resultHeight);

        Utils.matToTexture2D(resultIMGS, rTex);
        debugImg.sprite = Sprite.Create(rTex, new UnityEngine.Rect(0, 0, rTex.width, rTex.height), new Vector2(0.5f, 0.5f));

    }


    /// <summary>
    /// The texture takes the Mat's own size.
    /// </summary>
    void ShowIMG(SpriteRenderer debugImg, Mat data)
    {
        int rows = data.rows();
        int cols = data.cols();

        Texture2D rTex = new Texture2D(cols, rows);

        Utils.matToTexture2D(data, rTex);
        debugImg.sprite = Sprite.Create(rTex, new UnityEngine.Rect(0, 0, rTex.width, rTex.height), new Vector2(0.5f, 0.5f));
    }
}
