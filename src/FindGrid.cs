/*
 * Picks out a Sudoku grid and its digit contours from a camera frame. The frame goes through
 * Preprocess, and contours are found with their full parent/child hierarchy. The second-largest
 * contour by area is taken as the grid and outlined on the frame. Its width sets a cell size.
 * Contours that fit inside one cell and lie inside the grid are kept, and any whose parent is also
 * kept is dropped. The rest are outlined on the original frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity;
using UnityEngine;
using static UnityEngine.Debug;


public class FindGrid : MonoBehaviour
{
    public void FindSudokuGrid(Mat rgbaMat)
    {
        print("findSudokuGrid");
        var img = rgbaMat.Preprocess();



        List<MatOfPoint> listp = new List<MatOfPoint>();
        Mat h = new Mat(); // Mat of type "Size4", requires hierarchy argument
        var img_copy = img.clone();
        // RETR_TREE fills h with one [next, previous, first child, parent] entry per contour,
        // which lets the parent test further down work; findContours runs on a clone so img itself
        // is left as it was.
        Imgproc.findContours(img_copy, listp, h, Imgproc.RETR_TREE, Imgproc.CHAIN_APPROX_SIMPLE);

        var allContours = listp.Zip(h, (c, hie) => new Tuple<MatOfPoint, double[]>(c, hie));
        // Sorting by area and doing Skip(1).Take(1) picks the second-largest contour, or none if
        // there are fewer than two; the query is deferred, so Count and First below each run it
        // again.
        var contours = allContours.OrderByDescending(ch => Imgproc.contourArea(ch.Item1)).Skip(1).Take(1);

        OpencvHelperExtension.BoundingRect(rgbaMat, contours.Select(ch=>ch.Item1).ToList());

        // mark the second child sudoku grid form main grid

        // finding best grid
        if (contours.Count() == 0)
            return;
        // The grid's bounding rectangle is both the reference for cell size and the region that
        // digit contours must lie strictly inside.
        var biggestContor = contours.Select(ch => Imgproc.boundingRect(ch.Item1)).First();
        // get every grix item width, to compute number
        double cellWidth = biggestContor.width / 9d;
        // The cell width drives the filter below: a grid 450 pixels wide gives 50-pixel cells, so
        // a digit contour needs area above 25, a width and height under 45, and a width-to-height
        // ratio between about 0.77 and 1.3.
        double cellArea = cellWidth * cellWidth;

        // the grid item number image should be at sudoku grid region only one
        var number_outsideGiven = from chi in allContours.Select((ch, i) => new Tuple<MatOfPoint, double[], int>(ch.Item1, ch.Item2, i))
                                  where Imgproc.contourArea(chi.Item1) > System.Math.Pow((cellWidth * 0.1), 2)
        && Imgproc.boundingRect(chi.Item1).width < cellWidth * 0.9
        && Imgproc.boundingRect(chi.Item1).height < cellWidth * 0.9
        && (Imgproc.boundingRect(chi.Item1).width * 1.0 / Imgproc.boundingRect(chi.Item1).height) < 1.3
        && (Imgproc.boundingRect(chi.Item1).height * 1.0 / Imgproc.boundingRect(chi.Item1).width) < 1.3
        && Imgproc.boundingRect(chi.Item1).tl().y > biggestContor.tl().y
        && Imgproc.boundingRect(chi.Item1).tl().x > biggestContor.tl().x
        && Imgproc.boundingRect(chi.Item1).br().y < biggestContor.br().y
        && Imgproc.boundingRect(chi.Item1).br().x < biggestContor.br().x
                                  select chi;


        // Item3 is each contour's original index in findContours order, the same numbering the
        // hierarchy uses.
        var hiearrchyList = number_outsideGiven.Select(chi => chi.Item3).ToList();
        // Entry 3 of a hierarchy row is the parent index, so a contour nested inside another kept
        // contour is dropped and only the outermost shape per cell remains.
        var exceptOtherChild = from chi in number_outsideGiven
                               where !hiearrchyList.Contains((int)chi.Item2[3])
                               select chi;

        var listpoint = exceptOtherChild.Select(chi => chi.Item1).ToList();


        var hieAr = exceptOtherChild.Select(chi => chi.Item2).ToList();


        // Outlines only the surviving digit contours on the frame passed in, not on the
        // preprocessed copy.
        OpencvHelperExtension.BoundingRect(rgbaMat, listpoint);
    }


}
