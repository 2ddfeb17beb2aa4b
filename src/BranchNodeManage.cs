/*
 * Drives one branch node's view: a number label, a colour marking the current node, and add and
 * delete buttons shown only on the current node. Those buttons forward to BranchManage to fork or
 * remove the current branch.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BranchNodeManage : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Image icon;
    public GameObject AddChild;
    public GameObject Del;
    void Start()
    {
        GetComponentInChildren<Canvas>().worldCamera = CameraRenderManage.Instance.renderCam;
        AddChild.GetComponent<Button>().onClick.AddListener(RalneDex.Common.Singleton<BranchManage>.Instance.CreateBranchFromCurrentNode);
        Del.GetComponent<Button>().onClick.AddListener(RalneDex.Common.Singleton<BranchManage>.Instance.DelBranchOnCurrentNode);
    }

    public void SetText(int index)
    {
        text.text = index.ToString();
    }

    public void SetColor(bool isCurrentNode)
    {
        icon.color = isCurrentNode ? RalneDex.Common.Singleton<Styles>.Instance.CurrentBranchNodeColor:
            RalneDex.Common.Singleton<Styles>.Instance.BranchNodeNormalColor;
        // White text on the current node's colour and black text on the normal one.
        text.color = isCurrentNode ? Color.white : Color.black;
    }
    public void SetOperate(bool isCurrentNode)
    {
        AddChild.SetActive(isCurrentNode);
        Del.SetActive(isCurrentNode);
    }

    /// <summary>
    /// Makes this node current through BranchManage, then shows its add and delete buttons, which
    /// ChangeCurrentNode leaves hidden.
    /// </summary>
    public void SetToCurrentNode()
    {
        RalneDex.Common.Singleton<BranchManage>.Instance.ChangeCurrentNode(this.transform);
        SetOperate(true);
    }
    public int GetWidth()
    {
        return getWidth(transform);

    }

    /// <summary>
    /// Counts the leaves under a node through its "child" container, where a leaf counts as 1; a
    /// node with one leaf child and one child holding two leaves gives 3.
    /// </summary>
    int getWidth(Transform root)
    {
        var children = root.Find( "child" );
        if (children.childCount > 0)
        {
            int count = 0;
            for (int i = 0; i<children.childCount; i++)
            {
                count += getWidth(children.GetChild(i));
            }
            return count;
        } else
        {
            return 1;
        }
    }

}
