/*
 * Handles input on a puzzle-making board. Selecting a cell highlights the digit buttons for its
 * value, typing writes the digit into the model's given numbers, clearing resets a given to 0, and
 * saving stores the model in SaveData before loading another scene. The singleton keeps the
 * selected cell; typing and clearing do nothing without one. IsLockUserInput blocks selection,
 * typing and clearing alike. The first nine children of InputButtonsRoot are read as the buttons
 * for digits 1 to 9, in order.
 */
using UnityEngine;
using RalneDex.Common;
using UnityEngine.UI;
using System;
using System.Linq;
using TMPro;


public class UserInputManageSudokuMaker : Singleton<UserInputManageSudokuMaker>
{
    public GameObject WinCanvas;
    /// <summary>
    /// 当前选中的格子
    /// </summary>
    protected GridItem currentSelectGridItem;

    public GameObject InputButtonsRoot;
    public GameObject LoadingSceneMask;

    public Color CurrentSelectInputColor;


    /// <summary>
    /// When true, ChangeInputNumButtonsMode shows mark mode whatever mode it is asked for.
    /// </summary>
    public bool IsLockInMarkState = false;


    /// <summary>
    /// Input starts unlocked, and the screen is kept from sleeping.
    /// </summary>
    private void Start()
    {
        IsLockUserInput = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// 锁定按键操作
    /// </summary>
    /// <returns></returns>
    public bool IsLockUserInput { get; set; }


    /// <summary>
    /// 选中一个空格条目
    /// 当没有选中空格的情况下用户调用键盘输入
    /// 无效
    /// </summary>
    /// <param name="newSelectedItem"></param>
    public void SelectGridItem(GridItem newSelectedItem)
    {
        if (IsLockUserInput)
        {
            return;
        }
        // Selecting the cell that is already selected does nothing, so its button highlights are
        // not recomputed.
        if (currentSelectGridItem == newSelectedItem)
        {
            return;
        }
        if (currentSelectGridItem != null)
        {
            currentSelectGridItem.Select(false);
        }
        currentSelectGridItem = newSelectedItem;
        newSelectedItem.Select(true);


        //update sudoku input memory
        var currentInputValue = SodokuModel.Model.GetUserInputStringValue(currentSelectGridItem.Row, currentSelectGridItem.Column);
        var currentQuesionValue = SodokuModel.Model.QuestionNumMat[currentSelectGridItem.Row, currentSelectGridItem.Column];

        // With no typed value the given number is used instead; a given of 0 becomes "0", whose
        // index -1 matches no button.
        if (String.IsNullOrEmpty(currentInputValue))
        {
            currentInputValue = currentQuesionValue.ToString();
        }

        //change input buttons state
        for (var i = 0; i < 9; i++)
        {
            var btnTrans = InputButtonsRoot.transform.GetChild(i);
            var btn = btnTrans.GetComponent<ButtonEx>();
            // The ButtonEx may sit on the child itself or on one of its descendants.
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();
            btn.interactable = true;
            var txtbg = btn.GetComponentInChildren<Image>();
            txtbg.color = Singleton<Styles>.Instance.InputBtnNormalColor;
            if (currentInputValue == null)
            {
                continue;
            }
            // Each character is a digit naming a button, so "35" highlights the buttons at indexes
            // 2 and 4.
            for (var j = 0; j < currentInputValue.Length; j++)
            {
                int value = currentInputValue[j] - '0';
                int index = value - 1;
                if (index == i)
                {
                    txtbg.color = Singleton<Styles>.Instance.InputBtnIsTouched;
                }

            }
        }
        // The help panel is updated only when SolveHelper.Instance is set.
        if (SolveHelper.Instance != null)
        {
            SolveHelper.Instance.ShowGridItemHelp(newSelectedItem);
        }

    }



    public void ChangeInputNumButtonsMode(bool isMarkMode)
    {

        isMarkMode = IsLockInMarkState ? true : isMarkMode;
        for (var i = 0; i < 9; i++)
        {
            // Each button's first child holds a normal view at index 0 and a mark view at index 1,
            // and exactly one of them is shown.
            var mainItem = InputButtonsRoot.transform.GetChild(i).GetChild(0);
            mainItem.transform.GetChild(0).gameObject.SetActive(!isMarkMode);
            mainItem.transform.GetChild(1).gameObject.SetActive(isMarkMode);
        }
        if (currentSelectGridItem != null)
        {
            currentSelectGridItem.SetInputMode();
        }
    }



    public void ResetInputButtons()
    {
    }


    public virtual void UserEditorInput(string input)
    {
        if (IsLockUserInput)
        {
            return;
        }
        if (currentSelectGridItem == null)
        {
            return;
        }

        // AddtiveSetValue returns the cell's resulting value string, which drives both the button
        // highlights and the stored given.
        var newValueString = currentSelectGridItem.AddtiveSetValue(new GridItemData()
        {
            Value = input,
            Color = Singleton<Styles>.Instance.UseInputNumColor

        });

        var inputBtns = InputButtonsRoot.transform;
        for (var i = 0; i < inputBtns.childCount; i++)
        {
            var btnTrans = inputBtns.GetChild(i);
            // Only children tagged Input_NumBtn are reset, so other buttons under the root keep
            // their colour.
            if (!btnTrans.CompareTag("Input_NumBtn"))
            {
                continue;
            }
            var btn = btnTrans.GetComponent<ButtonEx>();
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();
            var txtbg = btn.GetComponentInChildren<Image>();
            txtbg.color = Singleton<Styles>.Instance.InputBtnNormalColor;
        }

        foreach (var c in newValueString.ToCharArray())
        {
            int value = c - '0';
            int index = value - 1;
            // Digit d highlights child d - 1 of the root, matching the order that SelectGridItem
            // uses.
            Transform btnTrans = InputButtonsRoot.transform.GetChild(index);

            var btn = btnTrans.GetComponent<ButtonEx>();
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();
            var txtbg = btn.GetComponentInChildren<Image>();
            txtbg.color = Singleton<Styles>.Instance.InputBtnIsTouched;
        }
        // An empty cell or a cell of notes is stored as 0, "not a given number". A digit's string
        // is parsed, so "7" stores 7.
        if (String.IsNullOrEmpty(newValueString) || currentSelectGridItem.IsInMarkMode)
        {
            newValueString = "0";
        }
        SodokuModel.Model.QuestionNumMat[currentSelectGridItem.Row, currentSelectGridItem.Column] = Int32.Parse(newValueString);

    }
    public void ClearCurrentGridItem()
    {
        if (IsLockUserInput)
        {
            return;
        }
        if (currentSelectGridItem == null)
        {
            return;
        }
        // Both the cell's display and its given number, which is what the maker types, are
        // cleared, then every button highlight is reset.
        currentSelectGridItem.Clear();
        SodokuModel.Model.QuestionNumMat[currentSelectGridItem.Row, currentSelectGridItem.Column] = 0;
        for (var i = 0; i < 9; i++)
        {
            var btnTrans = InputButtonsRoot.transform.GetChild(i);
            var btn = btnTrans.GetComponent<ButtonEx>();
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();
            var txtbg = btn.GetComponentInChildren<Image>();
            txtbg.color = Singleton<Styles>.Instance.InputBtnNormalColor;
        }
    }

    /// <summary>
    /// Saves the model as the unfinished game in SaveData, then shows the loading mask before the
    /// scene starts loading asynchronously.
    /// </summary>
    public void SaveAndBackToMenu(string scenename)
    {

        var savedata = PlayerPrefHelper<SaveData>.GetData();
        var model = SodokuModel.Model;
        savedata.UnStopModel = model;
        savedata.Save();

        LoadingSceneMask.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenename);
    }

}
