using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the device camera: keeps rgbaMat (RGBA) up to date from its frames and shows each frame,
/// with the sudoku grid marked by FindGrid when this object has one.
/// </summary>
public class WebcamHelper : MonoBehaviour
{
    public RawImage rawImage;
    public Mat rgbaMat;

    private WebCamTexture webCamTexture;
    private Texture2D texture;
    private FindGrid findGrid;

    void Start()
    {
        findGrid = GetComponent<FindGrid>();
        webCamTexture = new WebCamTexture();
        webCamTexture.Play();
    }

    void Update()
    {
        if (!webCamTexture.isPlaying || !webCamTexture.didUpdateThisFrame)
        {
            return;
        }
        if (rgbaMat == null || rgbaMat.width() != webCamTexture.width || rgbaMat.height() != webCamTexture.height)
        {
            rgbaMat = new Mat(webCamTexture.height, webCamTexture.width, CvType.CV_8UC4);
            texture = new Texture2D(webCamTexture.width, webCamTexture.height);
            rawImage.texture = texture;
        }
        Utils.webCamTextureToMat(webCamTexture, rgbaMat);

        // Marks go on a copy: KNN reads rgbaMat itself.
        var shown = rgbaMat.clone();
        if (findGrid != null)
        {
            findGrid.FindSudokuGrid(shown);
        }
        Utils.matToTexture2D(shown, texture);
    }

    void OnDestroy()
    {
        if (webCamTexture != null)
        {
            webCamTexture.Stop();
        }
    }
}
