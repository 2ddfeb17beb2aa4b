/*
 * Tests the branch tree, where each node keeps its own board: adding children, switching and
 * deleting nodes, a layout that gives each subtree the width of its leaves, the links between
 * nodes, and the camera centering on the tree. N1, N2 and N3 are the root, its first child and
 * that child's first child; Kid returns a node's i-th child and Cam the render camera's position.
 * Tree builds a five-node tree for the last two tests.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class TriesTests
{
    /// <summary>
    /// Added nodes are clones under their parent's child container, so each level appends
    /// child/Node(Clone).
    /// </summary>
    const string N1 = "BranchManage/NodesRoot/Node", N2 = N1 + "/child/Node(Clone)", N3 = N2 + "/child/Node(Clone)";
    static Transform Kid(string path, int i) => Game.Find(path + "/child").transform.GetChild(i);
    static Vector3 Cam => Game.Get<CameraRenderManage>("CameraRenderManage").renderCam.transform.position;

    [Fact]
    public void BranchesKeepTheirBoardsDeleteAndDrag()
    {
        Game.Start();
        Game.Run("load game", $"click {N1}/Canvas/AddChild", $"click {N2}/Canvas/AddChild", "wait 1");
        var bm = Game.Get<BranchManage>("BranchManage");
        // The third node is labelled 3 and sits two line spaces down; the camera centers on the
        // tree, halfway between 0 and -2 line spaces, at depth -10.
        Assert.Equal("3", Game.Get<TextMeshProUGUI>(N3 + "/Canvas/Text").text);
        Assert.Equal(new Vector3(0, -2 * bm.LineSpace), Game.Find(N3).transform.position);
        Assert.Equal(new Vector3(0, -bm.LineSpace, -10), Cam);
        // Takes the first empty cell so the typed digit is not blocked by a given.
        var cell = Enumerable.Range(0, 81).Select(i => $"Canvas/Grid_99/Box{i / 9}/Cell{i % 9}")
            .First(p => Game.Get<GridItem>(p).MainText.text == "");
        var num = Game.Get<GridItem>(cell).MainText;
        // The 5 is typed while N3 is current; selecting N1 then shows N1's board, which never had
        // it.
        Game.Run($"click {cell}", "click Canvas/InputButtonsRoot/Btn5", $"click {N1}/Canvas/Icon");
        Assert.Equal("", num.text);
        Game.Run($"click {N3}/Canvas/Icon");
        Assert.Equal("5", num.text);
        // Deleting the current N2 removes N3 with it, leaves no links and makes the root current,
        // with its highlight color and its own board.
        Game.Run($"click {N2}/Canvas/Icon", $"click {N2}/Canvas/Del", "wait 1");
        Assert.Null(Game.Find(N2));
        Assert.Equal(0, Game.Find("BranchManage/LinksRoot").transform.childCount);
        Assert.Equal(Game.Find(N1).transform, bm.CurrentNode);
        Assert.Equal(Styles.Instance.CurrentBranchNodeColor, Game.Get<UnityEngine.UI.Image>(N1 + "/Canvas/Icon").color);
        Assert.Equal("", num.text);
        Assert.Equal(new Vector3(0, 0, -10), Cam);
        // Dragging 192 px to the right moves the main camera to x -1.
        Game.Run("drag 100 100 292 100");
        Assert.Equal(-1f, Camera.main.transform.position.x, 4);
    }

    // The tree 1{2{3,4},5}: a leaf is one unit wide, a node as wide as its leaves, siblings side by side.
    static BranchManage Tree()
    {
        // Clicking an Icon makes that node current, so each AddChild adds under it: 2 and 3 form a
        // chain, 4 goes under 2 and 5 under 1.
        Game.Start();
        Game.Run("load game", $"click {N1}/Canvas/AddChild", $"click {N2}/Canvas/AddChild", $"click {N2}/Canvas/Icon",
            $"click {N2}/Canvas/AddChild", $"click {N1}/Canvas/Icon", $"click {N1}/Canvas/AddChild", "wait 1");
        return Game.Get<BranchManage>("BranchManage");
    }

    [Fact]
    public void LayoutGivesEachSubtreeTheWidthOfItsLeaves()
    {
        var bm = Tree();
        float s = bm.Space, l = bm.LineSpace;
        // Widths are 3, 2 and 1 for nodes 1, 2 and 5, since node 1 spans the leaves 3, 4 and 5.
        Assert.Equal(new[] { 3, 2, 1 }, new[] { N1, N2 }.Select(p => Game.Get<BranchNodeManage>(p).GetWidth()).Append(Kid(N1, 1).GetComponent<BranchNodeManage>().GetWidth()));
        // Leaves take x 0, s and 2s from left to right, one line space per level: node 4 at (s,
        // -2l) and node 5 at (2s, -l).
        Assert.Equal(new[] { new Vector3(0, -2 * l), new Vector3(s, -2 * l), new Vector3(2 * s, -l) },
            new[] { Kid(N2, 0), Kid(N2, 1), Kid(N1, 1) }.Select(t => t.position));
        var link = Game.Find("BranchManage/LinksRoot").GetComponentsInChildren<LineRendererCollider2DSetter>().Single(k => k.End2 == Kid(N2, 1));
        Assert.Equal(Kid(N2, 1).position, link.LR.GetPosition(1));
        // The camera centers on the tree's extent, x from 0 to 2s and y from 0 to -2l.
        Assert.Equal(new Vector3(s, -l, -10), Cam);
        // Links under a moved and turned root still join their nodes.
        var root = Game.Find("BranchManage/LinksRoot").transform;
        (root.position, root.eulerAngles) = (new Vector3(1, 2), new Vector3(0, 0, 30));
        // The re-layout happens after LinksRoot was moved by (1,2) and turned 30 degrees, so the
        // link's local end point must be taken through its transform.
        Game.Run($"click {N1}/Canvas/Icon", $"click {N1}/Canvas/AddChild", "wait 1");
        Assert.Equal(Kid(N2, 1).position, link.transform.TransformPoint(link.LR.GetPosition(1)));
        var d = link.End2.position - link.End1.position;
        Assert.Equal((link.End1.position + link.End2.position) / 2, link.Col.transform.position);
        // The collider sits at the midpoint of the link's ends and is turned by the arctangent of
        // their slope, in degrees.
        Assert.Equal(Mathf.Atan(d.y / d.x) * Mathf.Rad2Deg, link.Col.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void DelRemovesTheWholeSubtreeAndClosesTheGap()
    {
        var bm = Tree();
        // Deleting node 2 also removes 3 and 4, leaving 5 as the root's only child.
        Game.Run($"click {N2}/Canvas/Icon", $"click {N2}/Canvas/Del", "wait 1");
        var five = Kid(N1, 0);
        Assert.Equal("5", five.Find("Canvas/Text").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(new[] { Game.Find(N1).transform, five }, bm.Nodes);
        Assert.Equal(five, Game.Find("BranchManage/LinksRoot").GetComponentsInChildren<LineRendererCollider2DSetter>().Single().End2);
        // Node 5 moves left to x 0, and the camera centers on the two remaining rows at
        // -LineSpace/2.
        Assert.Equal(new Vector3(0, -bm.LineSpace), five.position);
        Assert.Equal(new Vector3(0, -bm.LineSpace / 2, -10), Cam);
    }
}
