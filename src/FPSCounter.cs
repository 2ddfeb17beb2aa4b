/*
 * Shows a frame rate on the required Text component by counting frames against real elapsed time
 * over each interval of frequency seconds, in a coroutine that never ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour
{
    public int FramesPerSec { get; protected set; }
    Text txt;

    public float frequency = 0.5f;


    void Start()
    {
        txt = GetComponent<Text>();

        StartCoroutine(FPS());
    }

    IEnumerator FPS()
    {
        for (; ; )
        {
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;

            yield return new WaitForSeconds(frequency);

            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;
            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            txt.text = FramesPerSec.ToString() + " fps";
        }
    }

}
