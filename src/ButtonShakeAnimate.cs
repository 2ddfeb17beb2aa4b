using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shakes the button (a few frames of tilting) when it is pressed.
/// </summary>
public class ButtonShakeAnimate : MonoBehaviour, IPointerDownHandler
{
    public float Angle = 8;
    public int ShakeFrames = 12;
    int framesLeft;

    public void OnPointerDown(PointerEventData eventData)
    {
        framesLeft = ShakeFrames;
    }

    void Update()
    {
        if (framesLeft <= 0) return;
        framesLeft--;
        float z = framesLeft == 0 ? 0 : (framesLeft % 4 < 2 ? Angle : -Angle);
        transform.localEulerAngles = new Vector3(0, 0, z);
    }

    /// <summary>
    /// Stops a shake and puts the button upright, e.g. when the input bar is laid out again.
    /// </summary>
    public void Reset()
    {
        framesLeft = 0;
        transform.localEulerAngles = Vector3.zero;
    }
}
