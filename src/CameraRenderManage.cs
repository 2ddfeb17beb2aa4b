using UnityEngine;

public class CameraRenderManage : RalneDex.Common.Singleton<CameraRenderManage>
{
    /// <summary>
    /// The camera that shows the branch tree.
    /// </summary>
    public Camera renderCam;
}
