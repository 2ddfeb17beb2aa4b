// The "Reco" scene: the camera frame, the reader of a printed puzzle (KNN, WebcamHelper, FindGrid)
// and its buttons.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class RecoScene
    {
        /// <summary>
        /// Skips Kit.Services: only the message centre and language setter are added, with no
        /// camera or Ad object.
        /// </summary>
        public static void Build()
        {
            Kit.Add<RalneDex.Common.Communicate.CommunicateCenter>("CommunicateCenter");
            Kit.Add<LocalLanguageSetter>("LocalLanguageSetter");
            var change = Kit.Add<ChangeScene>("ChangeScene");
            var canvas = Kit.UI("Canvas", null, typeof(Canvas)).transform;
            // One "Reader" object carries WebcamHelper, FindGrid and KNN, so they share a
            // GameObject.
            var reader = Kit.Obj("Reader", null, typeof(WebcamHelper), typeof(FindGrid), typeof(KNN));
            reader.GetComponent<WebcamHelper>().rawImage = Kit.UI("CameraImage", canvas, typeof(RawImage)).GetComponent<RawImage>();
            // "Read" calls KNN.Reco; "Back" returns to "Menu" through ChangeScene.
            Kit.Lang("Label", Kit.Button("Read", canvas, reader.GetComponent<KNN>(), "Reco").transform, "识别", "Read");
            Kit.Lang("Label", Kit.Button("Back", canvas, change, "ChangeSceneByName", "Menu").transform, "返回", "Back");
        }
    }
}
