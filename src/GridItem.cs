using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A cell of the board: MainText shows its given or its input digit, MarkText its notes. A touch
/// selects it through the scene's input manager.
/// </summary>
[RequireComponent(typeof(Image))]
public class GridItem : MonoBehaviour, IPointerClickHandler
{
    public int Row;
    public int Column;
    public TextMeshProUGUI MainText;
    public TextMeshProUGUI MarkText;
    [HideInInspector]
    public Image img;
    Color normalColor;

    public bool IsInMarkMode
    {
        get { return SwitInputMode.Instance != null && SwitInputMode.Instance.IsMarkMode; }
    }

    void Awake()
    {
        img = GetComponent<Image>();
        normalColor = img.color;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (UserInputManage.Instance != null)
        {
            UserInputManage.Instance.SelectGridItem(this);
        }
        else if (UserInputManageSudokuMaker.Instance != null)
        {
            UserInputManageSudokuMaker.Instance.SelectGridItem(this);
        }
    }

    /// <summary>
    /// Unselected, a given cell goes back to QuestionNumCellBgColor, any other to its own colour.
    /// </summary>
    public void Select(bool isSelected)
    {
        if (isSelected)
        {
            SetInputMode();
        }
        else
        {
            img.color = SodokuModel.Model.QuestionNumMat[Row, Column] != 0 ?
                Styles.Instance.QuestionNumCellBgColor : normalColor;
        }
    }

    //选中格子的背景随输入模式变
    public void SetInputMode()
    {
        img.color = IsInMarkMode ? Styles.Instance.GridItemNoteBgColor : Styles.Instance.GridItemSelectedColor;
    }

    /// <summary>
    /// Normal mode: the digit replaces what the cell holds. Note mode: the digit is added to or
    /// removed from the notes, kept sorted (notes replace a digit). Returns the cell's whole
    /// string and records in the board whether it holds notes.
    /// </summary>
    public string AddtiveSetValue(GridItemData data)
    {
        string value = data.Value;
        if (IsInMarkMode)
        {
            string notes = MarkText.text ?? string.Empty;
            value = notes.Contains(data.Value) ? notes.Replace(data.Value, string.Empty)
                : new string((notes + data.Value).OrderBy(c => c).ToArray());
            SetValue(value);
        }
        else
        {
            ClearMarkValues();
            MainText.text = value;
            MainText.color = data.Color;
            MainText.gameObject.SetActive(true);
        }
        SodokuModel.Model.UserInputIsNoteMat[Row, Column] = IsInMarkMode && value.Length > 0;
        return value;
    }

    //显示笔记
    public void SetValue(string notes)
    {
        MainText.text = string.Empty;
        MarkText.text = notes;
    }

    public void ClearMarkValues()
    {
        MarkText.text = string.Empty;
    }

    public void Clear()
    {
        MainText.text = string.Empty;
        ClearMarkValues();
        SodokuModel.Model.UserInputIsNoteMat[Row, Column] = false;
    }
}
