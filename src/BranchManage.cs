/*
 * Maintains a tree of branch nodes, each holding its own sudoku model, so the player can fork the
 * puzzle state, switch between forks and delete them. Nodes nest in the scene hierarchy under each
 * parent's "child" container, while two dictionaries track each node's children and the link
 * entering it. Creating, switching or deleting a node points SodokuModel.Model at that node's
 * stored model. Each create or delete re-lays out the whole tree and moves the render camera to
 * the centre of the nodes. Update lets the player drag the main camera with the left mouse button.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalneDex.Common;
using UnityEngine;

public class BranchManage : RalneDex.Common.Singleton<BranchManage>
{
    public GameObject NodePrefab;
    public GameObject LinkPrefab;
    public Transform NodesRoot, LinksRoot;
    [HideInInspector]
    public List<Transform> Nodes;
    /// <summary>
    /// Children of each node in creation order; delNode walks these lists to remove whole subtrees.
    /// </summary>
    Dictionary<Transform, List<Transform>> Node_OutNodesDict;
    /// <summary>
    /// The link whose second end is the key node; the root has no entry.
    /// </summary>
    Dictionary<Transform, LineRendererCollider2DSetter> Node_InLinkerDict;


    /// <summary>
    /// Model per node, which ChangeCurrentNode restores into SodokuModel.Model.
    /// </summary>
    Dictionary<Transform, SodokuModel> nodeModel = new Dictionary<Transform, SodokuModel>( );

    [HideInInspector]
    public Transform CurrentNode;
    private Transform MainNode;
    public float LineSpace = 1;
    public float Space = 1;
    void Start()
    {
        Nodes = new List<Transform>();
        // The scene must already hold the root node as the first child of NodesRoot; it starts as
        // current and keeps the existing model.
        Nodes.Add(NodesRoot.GetChild(0));

        Node_OutNodesDict = new Dictionary<Transform, List<Transform>>();
        Node_InLinkerDict = new Dictionary<Transform, LineRendererCollider2DSetter>();
        CurrentNode = Nodes[0];
        MainNode = Nodes[0];
        Node_OutNodesDict.Add(CurrentNode, new List<Transform>());

        BranchNodeManage manage= CurrentNode.GetComponent<BranchNodeManage>();
        manage.SetText(1);
        manage.SetColor( true );
        nodeModel.Add( CurrentNode, SodokuModel.Model );
    }

    /// <summary>
    /// Midpoint of the world-space bounding box of all nodes, with z at -10 for the camera; for
    /// example, x from 0 to 3 and y from -2 to 0 give (1.5, -1, -10).
    /// </summary>
    private Vector3 getCenterXY()
    {
        float minX = 0;
        float minY = 0;
        float maxX = 0;
        float maxY = 0;

        minX = Nodes.Min((node) => { return node.position.x; });
        minY = Nodes.Min((node) => { return node.position.y; });
        maxX = Nodes.Max((node) => { return node.position.x; });
        maxY = Nodes.Max((node) => { return node.position.y; });

        return new Vector3((maxX + minX) / 2, (maxY + minY) / 2,-10f);
    }

    //整理，除了根节点，根节点保持原位不变
    public void ArrangeAll()
    {
        int widthCount = 0;
        arrangeTree(MainNode,0,0,ref widthCount);
        var endPos = getCenterXY();

        CameraRenderManage.Instance.renderCam.transform.DOLocalMove( endPos, 0.5f );
    }
    /// <summary>
    /// Waits for the end of the frame so that objects destroyed by DelBranchOnCurrentNode have left
    /// the hierarchy that arrangeTree counts.
    /// </summary>
    IEnumerator arrangeAllCoroutine()
    {
        yield return new WaitForEndOfFrame();
        int widthCount = 0;

        arrangeTree(MainNode, 0, 0, ref widthCount);

        var endPos = getCenterXY();
        CameraRenderManage.Instance.renderCam.transform.DOLocalMove( endPos, 0.5f );

    }

    //存储子树最小宽度
    //leftWidthCount为左边邻居子树的最小宽度
    private void arrangeTree(Transform node,int leftWidthCount,int level, ref int widthCount)
    {
        // Each node sits one LineSpace below its parent and leftWidthCount Space units right of
        // it, where leftWidthCount is the leaf count of its earlier siblings; widthCount returns
        // the subtree's leaf count. With Space 1, a parent with children A (a leaf) and B (two
        // leaf children) puts A at x 0 and B at x 1, and reports 3.
        var children= node.transform.Find("child");

        if (children.childCount == 0)
        {
            // A root without children keeps its position and reports no width.
            if (level == 0)
            {
                return;
            }
            widthCount = 1;
        
            var posX = leftWidthCount * Space;
            var posY = LineSpace * -1;
            node.localPosition = new Vector3(posX , posY );
            // Refresh the link entering this node after the node has moved.
            Node_InLinkerDict[node].ArrangeColliderInLine();
            return;
        }

        var localPosX = leftWidthCount * Space;
        // The root is called with leftWidthCount 0, so it lands at local (0, 0) and stays in
        // place.
        var localPosY = level == 0? 0 : LineSpace * - 1;
        node.localPosition = new Vector3(localPosX, localPosY);
        // Guarded because the root has no entering link.
        if (Node_InLinkerDict.ContainsKey( node ))
        {
            Node_InLinkerDict[node].ArrangeColliderInLine();
        }
        var leftCount = 0;

        for (int i = 0; i < children.childCount; i++)
        {
            int width = 0;
            arrangeTree(children.GetChild(i), leftCount, level+1, ref width);

            leftCount += width;
            widthCount+= width;
        }
    }
    
    public void CreateBranchFromCurrentNode()
    {
        BranchNodeManage manage= CurrentNode.GetComponent<BranchNodeManage>();

        Transform children=CurrentNode.Find("child");
        GameObject node = Instantiate(NodePrefab);

        // The new node goes under the current node's child container, which arrangeTree and the
        // parent lookup in DelBranchOnCurrentNode both rely on.
        node.transform.SetParent(children, false);
        Nodes.Add(node.transform);
        Node_OutNodesDict.Add(node.transform, new List<Transform>());
        Node_OutNodesDict[CurrentNode].Add(node.transform);

        BranchNodeManage nodeManage = node.GetComponent<BranchNodeManage>();
        // The label is the node count after adding, so the root shows 1 and the first branch 2.
        nodeManage.SetText( Nodes.Count);
        nodeManage.SetColor(true);
        nodeManage.SetOperate(true);
        //连接
        GameObject link = Instantiate(LinkPrefab);
        link.transform.SetParent(LinksRoot, false);               
        var linkSetter=link.GetComponent<LineRendererCollider2DSetter>();
        linkSetter.End1= CurrentNode;
        linkSetter.End2 = node.transform;
        linkSetter.ArrangeColliderInLine();
        Node_InLinkerDict.Add(node.transform, linkSetter);
        CurrentNode.GetComponent<BranchNodeManage>().SetColor(false);
        CurrentNode.GetComponent<BranchNodeManage>().SetOperate(false);
        CurrentNode = node.transform;
        // Copy first so that the new branch edits its own model while the parent's stored model
        // stays as it was.
        SodokuModel.Model = SodokuModel.Model.Copy();
        nodeModel.Add( CurrentNode, SodokuModel.Model);
        ArrangeAll();
    }

    public void ChangeCurrentNode( Transform newNode )
    {

        print(newNode.Find("Canvas").Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text + " ");
        // Switching to the already current node does nothing. Otherwise the new node's buttons are
        // shown by BranchNodeManage.SetToCurrentNode, not here.
        if (CurrentNode == newNode)
        {
            return;
        }
        print("切换主节点");
        CurrentNode.GetComponent<BranchNodeManage>().SetColor(false);
        CurrentNode.GetComponent<BranchNodeManage>().SetOperate(false);
        newNode.GetComponent<BranchNodeManage>().SetColor( true );
        CurrentNode = newNode;

        SodokuModel.Model = nodeModel[CurrentNode];

        // Redraw the grid from the restored model so the display matches the chosen branch.
        GridInitial.Instance.InitialUserInput( nodeModel[CurrentNode] );
    }

    /// <summary>
    /// Recursively destroys a node, its descendants and the links entering those descendants; the
    /// link into the node itself is destroyed by the caller.
    /// </summary>
    void delNode( Transform node)
    {
        
        foreach (Transform child in Node_OutNodesDict[node])
        {
            delNode(child);
            Destroy(Node_InLinkerDict[child].gameObject);
        }
        Node_OutNodesDict.Remove(node);

        Destroy(node.gameObject);
        Nodes.Remove(node);

    }

    public void DelBranchOnCurrentNode()
    {
        // The root cannot be deleted.
        if (CurrentNode == MainNode)
        {
            return;
        }
        Transform currentNode = CurrentNode;
        // Two levels up, because the node's parent is the "child" container and that container's
        // parent is the owning node.
        Transform parentNode = CurrentNode.parent.parent;
        // Make the parent current before deleting, which also restores its model and grid.
        parentNode.GetComponent<BranchNodeManage>().SetToCurrentNode();
        delNode( currentNode);
        Destroy(Node_InLinkerDict[ currentNode ].gameObject);
        Node_OutNodesDict[parentNode].Remove(currentNode);

        StartCoroutine( arrangeAllCoroutine()) ;

    }
    Vector3 worldMousePosi;
    private void Update()
    {
        // On press, record the world point under the cursor. Each held frame moves the camera back
        // by how far that point has shifted. Release clears the point to Vector3.zero, which the
        // held branch treats as no drag in progress.
        if (Input.GetMouseButtonDown( 0) && Camera.main != null)
        {
            worldMousePosi = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0) && Camera.main != null)
        {
            if (worldMousePosi != Vector3.zero)
            {             
                var deltaWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition) - worldMousePosi;
                Camera.main.transform.position -= deltaWorld;
            }
            
            worldMousePosi = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        }

        if (Input.GetMouseButtonUp(0))
        {
            worldMousePosi = Vector3.zero;
        }
    }
}
