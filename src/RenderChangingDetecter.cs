using UnityEngine;

/// <summary>
/// Told when what the screen shows changes (a window opens or closes), so on-demand redraws know
/// the last frame that changed.
/// </summary>
public class RenderChangingDetecter : RalneDex.Common.Singleton<RenderChangingDetecter>
{
    public int ChangedFrame = -1;
    public int ChangedLayer;

    public void RenderingChange(int layer)
    {
        ChangedLayer = layer;
        ChangedFrame = Time.frameCount;
    }
}
