using UnityEngine;

/// <summary>
/// The colours of the board, the input buttons and the branch nodes.
/// </summary>
public class Styles : RalneDex.Common.Singleton<Styles>
{
    public Color QuestionNumColor = new Color(0f, 0f, 0f);
    public Color QuestionNumCellBgColor = new Color(0.88f, 0.88f, 0.88f);
    public Color UseInputNumColor = new Color(0.15f, 0.35f, 0.8f);
    //选中格子：暗黄色
    public Color GridItemSelectedColor = new Color(0.95f, 0.8f, 0.35f);
    public Color GridItemNoteBgColor = new Color(0.75f, 0.9f, 0.75f);
    //冲突
    public Color HightlineColor = new Color(1f, 0.45f, 0.45f);
    public Color InputBtnNormalColor = new Color(1f, 1f, 1f);
    //格子里已有的数字的按钮：灰色
    public Color InputBtnIsTouched = new Color(0.6f, 0.6f, 0.6f);
    public Color CurrentBranchNodeColor = new Color(0.2f, 0.5f, 0.9f);
    public Color BranchNodeNormalColor = new Color(1f, 1f, 1f);
}
