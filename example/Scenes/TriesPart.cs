// The "game" scene's tree of tries as its scene file holds it: BranchManage with the root node, the
// node and link prefabs, and the camera that shows the tree.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class TriesPart
    {
        public static void Build(Transform canvas)
        {
            var tries = Kit.Add<BranchManage>("BranchManage");
            tries.NodesRoot = Kit.Obj("NodesRoot", tries.transform).transform;
            tries.LinksRoot = Kit.Obj("LinksRoot", tries.transform).transform;
            tries.LineSpace = 2;
            tries.Space = 1.5f;
            Node(tries.NodesRoot);
            tries.NodePrefab = EngineHost.Prefab(Node(null));
            var link = Kit.Add<LineRendererCollider2DSetter>("Link");
            link.LR = link.gameObject.AddComponent<LineRenderer>();
            link.gameObject.AddComponent<SetRenderSortingOrder>().SortingOrder = -1;
            link.Col = Kit.Add<BoxCollider2D>("Col", link.transform);
            tries.LinkPrefab = EngineHost.Prefab(link.gameObject);
            var cam = Kit.Add<Camera>("TreeCamera");
            cam.transform.localPosition = new Vector3(0, 0, -10);
            Kit.Add<CameraRenderManage>("CameraRenderManage").renderCam = cam;
            Kit.UI("TriesView", canvas, typeof(RawImage));
        }

        /// <summary>A node: its icon (a touch makes it current), its number, its AddChild and Del buttons, and "child".</summary>
        static GameObject Node(Transform parent)
        {
            var node = Kit.Add<BranchNodeManage>("Node", parent);
            var c = Kit.UI("Canvas", node.transform, typeof(Canvas)).transform;
            node.icon = Kit.Button("Icon", c, node, "SetToCurrentNode").GetComponent<Image>();
            node.text = Kit.Tmp("Text", c, "");
            node.AddChild = Kit.Button("AddChild", c, null, null).gameObject;
            node.Del = Kit.Button("Del", c, null, null).gameObject;
            Kit.Obj("child", node.transform);
            return node.gameObject;
        }
    }
}
