/*
 * Connects the nine number buttons and the grid cells to SodokuModel. Selecting a cell highlights
 * it and tints the buttons for the digits it already holds. Input adds a digit through the cell,
 * stores the resulting string in UserInputMat, and checks it against the cell's row, column and
 * 3x3 box. It then colours the cell and checks for a win. Saving to PlayerPrefs happens on
 * returning to the menu or on quit, and the target depends on the active scene.
 */
using System.Linq;
using RalneDex.Common;
using UnityEngine;
using UnityEngine.UI;

// this script refelet the UserInputManage 
public class UserInputManage : Singleton<UserInputManage>
{
    public GameObject WinCanvas;
    public GameObject InputButtonsRoot;

    public GameObject LoadingSceneMask;

    /// <summary>
    /// While true, selecting, entering and clearing all return at once.
    /// </summary>
    public bool IsLockUserInput { get; set; }

    /// <summary>
    /// Null until the first selection; isQuestionItem treats null as a given cell, so input and
    /// clearing do nothing then.
    /// </summary>
    protected GridItem currentSelectGridItem;

    public Color CurrentSelectInputColor;

    // 锁定处于输入状态
    public bool IsLockInMarkState = false;

    void Start()
    {
        // iPhone don't off screen
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // not lock user input
        IsLockUserInput = false;
    }


    /// <summary>
    /// Order matters: the old cell is deselected, the new one is selected, and the buttons are
    /// reset and retinted from the model before the mode switch and help use the new selection.
    /// </summary>
    public void SelectGridItem(GridItem newSelectedItem)
    {
        // 锁定用户输入
        if (IsLockUserInput) { return; }


        // 是否是选取同一个
        if (this.currentSelectGridItem == newSelectedItem)
        {
            return;
        }

        // 1，先之前的Item 背景 染成白色
        if (this.currentSelectGridItem != null)
        {
            this.currentSelectGridItem.Select(false);
        }


        //2. 把此itme 背景 染成暗黄色
        this.currentSelectGridItem = newSelectedItem;
        newSelectedItem.Select(true);

        //3. 把此item 上面已经有的输入数字的输入button 染成灰色

        // get user input 
        string inputValues = SodokuModel.Model.GetUserInputStringValue(this.currentSelectGridItem.Row, this.currentSelectGridItem.Column);        // set all inputbtn normal
        // Assumes the first nine children of InputButtonsRoot are the buttons for digits 1 to 9 in
        // order, so child i stands for digit i+1.
        for (int i = 0; i < 9; i++)
        {
            var btnTrans = InputButtonsRoot.transform.GetChild(i);
            var btn = btnTrans.GetComponent<ButtonEx>();

            // 如果是子节点已经有button的，就再获取一次
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();

            btn.interactable = true;

            var image = btn.GetComponentInChildren<Image>();
            image.color = Styles.Instance.InputBtnNormalColor;

            // A null entry means nothing has been entered, so every button keeps the normal
            // colour.
            if (inputValues != null)
            {
                for (int k = 0; k < inputValues.Length; k++)
                {
                    // Subtracting '0' turns the character '1'..'9' into 1..9; e.g. "37" marks the
                    // buttons at index 2 and 6.
                    var enterIntValue = inputValues[k] - '0';
                    var enterIndex = enterIntValue - 1;
                    if (enterIndex == i)
                    {
                        image.color = Styles.Instance.InputBtnIsTouched;
                    }
                }
            }

        }
        // choose to take note model
        // 切换输入状态可以吧不，看他是否存在已用数字
        if (SodokuModel.Model.QuestionNumMat[this.currentSelectGridItem.Row, this.currentSelectGridItem.Column] == 0
            && inputValues != null
            && inputValues.Length > 0)
        {
            // Switches mode only for a non-given cell that already holds something, and passes
            // that cell's note flag so the buttons match what it stores.
            SwitInputMode.Instance.SwitchInputMode(SodokuModel.Model.UserInputIsNoteMat[this.currentSelectGridItem.Row, this.currentSelectGridItem.Column]);

        }

        // 显示帮助
        if (SolveHelper.Instance != null)
            SolveHelper.Instance.ShowGridItemHelp(newSelectedItem);

    }

    /// <summary>
    /// 改变标记按钮，第次点击都会变， 只是颜色不同，实际颜色过去
    /// </summary>
    /// <param name="isMarkMode"></param>
    public void ChangeInputNumButtonsMode(bool isMarkMode)
    {
        // IsLockInMarkState forces mark mode whatever the caller passes.
        isMarkMode = IsLockInMarkState ? true : isMarkMode;

        for (int i = 0; i < 9; i++)
        {
           // Each button's first child has two children: the one at index 0 is shown in normal
           // mode and the one at index 1 in mark mode, so exactly one is visible.
           Transform btn =   InputButtonsRoot.transform.GetChild(i).GetChild(0);
           btn.transform.GetChild(0).gameObject.SetActive(!isMarkMode);
           btn.transform.GetChild(1).gameObject.SetActive(isMarkMode);

        }
        if (currentSelectGridItem != null)
            currentSelectGridItem.SetInputMode();
    }


    public void ResetInputButtons()
    {

    }
    bool isQuestionItem()
    {
        if (this.currentSelectGridItem == null) return true;
        // A non-zero QuestionNumMat entry marks a given digit; 0 means the player may edit the
        // cell.
        return SodokuModel.Model.QuestionNumMat[this.currentSelectGridItem.Row, this.currentSelectGridItem.Column] != 0;
    }
    /// <summary>
    /// 输入数字
    /// </summary>
    virtual public void UserEditorInput(string input)
    {
        // 锁定用户输入
        if (IsLockUserInput) { return; }

        // 无选中项--- 就按下了
        if (this.currentSelectGridItem == null) { return; }

        // 是题目项，
        if (isQuestionItem())
            return;


        // The string returned by the cell becomes the stored value, and each character in it also
        // selects a button to tint below.
        var strValue = this.currentSelectGridItem.AddtiveSetValue(new GridItemData()
        {
            Value = input,
            Color = Styles.Instance.UseInputNumColor
        });

        // unpress all
        for (int i = 0; i < InputButtonsRoot.transform.childCount; i++)
        {
            var btnTrans = InputButtonsRoot.transform.GetChild(i);
            // Unlike the other loops, this one walks all children and relies on the Input_NumBtn
            // tag to skip anything that is not a digit button.
            if (!btnTrans.CompareTag("Input_NumBtn")) continue;

            var btn = btnTrans.GetComponent<ButtonEx>();

            // 如果是子节点已经有button的，就再获取一次
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();

            var image = btn.GetComponentInChildren<Image>();
            image.color = Styles.Instance.InputBtnNormalColor;
        }

        // press current num btn
        foreach (var c in strValue.ToArray())
        {
            // Converting the character '5' gives 5, which maps to child index 4.
            var intValue = c - '0';
            var index = intValue - 1;
            var btnTrans = InputButtonsRoot.transform.GetChild(index);

            var btn = btnTrans.GetComponent<ButtonEx>();

            // 如果是子节点已经有button的，就再获取一次
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();

            var image = btn.GetComponentInChildren<Image>();
            image.color = Styles.Instance.InputBtnIsTouched;
        }

        // save data
        SodokuModel.Model.UserInputMat[this.currentSelectGridItem.Row, currentSelectGridItem.Column] = strValue;


        // 检查输入值是否和当前值冲突
        var isError = false;
        // A null or empty value skips all checks, so isError stays false and the cell gets its
        // normal background.
        if (!string.IsNullOrEmpty(strValue))
        {
            // 查看本列，本行，本Box，是否只存在一个
            for (int r = 0; r < 9; r++)
            {
                // Row pass: the loop variable is a column index within the current row. The column
                // pass below varies the row instead. Each pass stops at the first conflict, and a
                // later pass runs only when no conflict has been found yet.
                isError = isErrorInput(strValue, currentSelectGridItem.Row, r);
                if (isError)
                    break;
            }

            if (!isError)
                for (int c = 0; c < 9; c++)
                {
                    isError = isErrorInput(strValue, c, currentSelectGridItem.Column);
                    if (isError)
                        break;
                }


            // Check box row
            if (!isError)
            {
                // Integer division finds the box: row 7, column 4 gives box (2, 1), which covers
                // rows 6 to 8 and columns 3 to 5.
                var gridItemBoxrow = this.currentSelectGridItem.Row / 3;
                var gridItemBoxCol = this.currentSelectGridItem.Column / 3;

                for (int boxr = 0; boxr < 3; boxr++)
                {
                    for (int boxc = 0; boxc < 3; boxc++)
                    {
                        // 得到box矩阵的索引
                        var r = gridItemBoxrow * 3 + boxr;
                        var c = gridItemBoxCol * 3 + boxc;


                        // Logs every box cell checked with its input, given digit and note flag.
                        print($"宫内检查{r} {c} input{SodokuModel.Model.UserInputMat[r, c]} quest{SodokuModel.Model.QuestionNumMat[r, c]} isnote{SodokuModel.Model.UserInputIsNoteMat[r, c]}  输入："+strValue);
                        isError = isErrorInput(strValue, r, c);
                        if (isError)
                            break;
                    }
                    if (isError)
                        break;

                }

            }
        }

        // A conflict paints the cell with the highlight colour; otherwise it gets the note or
        // selected background, depending on whether the cell is in mark mode.
        if (isError)
        {
            // Make current selelcted gridItem high line color
            currentSelectGridItem.img.color = Styles.Instance.HightlineColor;
        }
        else
        {
            var c = currentSelectGridItem.IsInMarkMode ?
              Styles.Instance.GridItemNoteBgColor :
              Styles.Instance.GridItemSelectedColor;
            // unhightlint current selected color
            currentSelectGridItem.img.color = c;
        }



        // check win
        CheckAndProcessWin();
        // CheckAndProcessWin runs after every entry, even one flagged as a conflict, and help is
        // refreshed afterwards.
        if (SolveHelper.Instance != null)

            // 显示帮助
            SolveHelper.Instance.ShowGridItemHelp(currentSelectGridItem);
    }

    /// <summary>
    /// Returns whether cell (r, c) conflicts with the current entry. The selected cell, note cells
    /// and cells that are empty and not given never conflict.
    /// </summary>
    private bool isErrorInput(string currentValues, int r, int c)
    {
        // 只查找非本GridItem错误
        if (currentSelectGridItem.Row == r && currentSelectGridItem.Column == c)
            return false;

        // 找到的Marks 在下一个条件跳出，只查找正常输入项.
        if (SodokuModel.Model.UserInputIsNoteMat[r, c] == true)
        {
            return false;
        }

        var isError = false;
        // 仿真正常情况比较
        var value = SodokuModel.Model.UserInputMat[r, c];
        var q = SodokuModel.Model.QuestionNumMat[r, c];

        // 都为空则跳过，
        if (string.IsNullOrEmpty(value) && q == 0)
            return false;

        // In locked mark state the entry may hold several digits. With "358", a given 5 in another
        // cell, or a typed value "8", counts as a conflict.
        if (this.IsLockInMarkState)
        {
            if (q != 0 && currentValues.Contains(q.ToString()))
            {
                isError = true;
            }
            else if (q == 0 && currentValues.Contains(value))
            {
                isError = true;
            }
        }
        else
        {
            // Outside that state only an exact match counts: "5" against a typed "5" or a given 5.
            if (value == currentValues || q.ToString() == currentValues)
            {
                isError = true;
            }
        }

        return isError;
    }

    /// <summary>
    /// On a win, shows WinCanvas and adds a history row when a current puzzle exists. The elapsed
    /// time is truncated to an int, so 125.9 is stored as 125, which RankingList later shows as
    /// 02:05.
    /// </summary>
    public virtual void CheckAndProcessWin()
    {
        if (SodokuModel.Model.IsWin())
        {
            // 1. 弹出提示 window show
            WinCanvas.SetActive(true);

            //2. 存储游戏数据
            var currentPuzzle = AdventureManage.Instance.CurrentPuzzle;
            print(currentPuzzle == null);
            if (currentPuzzle != null)
            {
                print("插入记录");
                float usedTime = TimeCounter.Instance.GetCounter();
                AdventureManage.Db.AddPlayHis(new SQLite4Unity3d.PlayHis() { PuzzleID = currentPuzzle.ID, PuzzleStr = currentPuzzle.PuzzleStr, PuzzleDiffcult = currentPuzzle.Diffcult, UsedTime = (int)usedTime });
            }
        }


    }

    /// <summary>
    /// Follows the same path as a win without checking IsWin, so it shows the window and writes a
    /// record at once.
    /// </summary>
    public void QuickWinForDEV()
    {
        // 1. 弹出提示 window show
        WinCanvas.SetActive(true);

        //2. 存储游戏数据
        var currentPuzzle = AdventureManage.Instance.CurrentPuzzle;
        print(currentPuzzle == null);
        if (currentPuzzle != null)
        {
            print("插入记录");
            float usedTime = TimeCounter.Instance.GetCounter();
            AdventureManage.Db.AddPlayHis(new SQLite4Unity3d.PlayHis() { PuzzleID = currentPuzzle.ID, PuzzleStr = currentPuzzle.PuzzleStr, PuzzleDiffcult = currentPuzzle.Diffcult, UsedTime = (int)usedTime });
        }
    }

    /// <summary>
    /// With no selection, isQuestionItem returns true, so the cell is never dereferenced here; the
    /// cell and its model entry are both cleared, and all nine buttons return to normal.
    /// </summary>
    public void ClearCurrentGridItem()
    {
        // 锁定用户输入
        if (IsLockUserInput) { return; }

        // 是题目项，
        if (isQuestionItem())
            return;

        // set current items belongs to user input to string.empty
        currentSelectGridItem.Clear();


        // save data
        SodokuModel.Model.UserInputMat[this.currentSelectGridItem.Row, currentSelectGridItem.Column] = string.Empty;

        // clear button press state
        for (int i = 0; i < 9; i++)
        {
            var btnTrans = InputButtonsRoot.transform.GetChild(i);
            var btn = btnTrans.GetComponent<ButtonEx>();
            // 如果是子节点已经有button的，就再获取一次
            if (btn == null) btn = btnTrans.GetComponentInChildren<ButtonEx>();

            var image = btn.GetComponentInChildren<Image>();
            image.color = Styles.Instance.InputBtnNormalColor;
        }


    }

    /// <summary>
    /// back  to manu scens
    /// </summary>
    public void SaveAndBackToMenu(string scenename)
    {
        // save
        save();


        // Inactive others
        LoadingSceneMask.SetActive(true);

        // save runs before the asynchronous load starts, so the model is stored while this scene
        // is still active and its name still picks the right save target.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenename);

    }

    /// <summary>
    /// Unity calls this on quit, so quitting from MenuBtnListener also saves the current board.
    /// </summary>
    public void OnApplicationQuit()
    {
        save();
    }

    /// <summary>
    /// The save target depends on the active scene name: KillerSudoku stores the model and its
    /// killer puzzle id, game stores only the model, and any other scene saves nothing.
    /// </summary>
    void save()
    {

        //save data
        SodokuModel sodokuModel = SodokuModel.Model;


        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "KillerSudoku")
        {
            // 保存数据
            KillerSudokuSaveData saveData_Killer = PlayerPrefHelper<KillerSudokuSaveData>.GetData();
            saveData_Killer.UnStopModel = sodokuModel;
            saveData_Killer.KillerSudokuPuzzleId = sodokuModel.KillerPuzzleID;
            saveData_Killer.Save();
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "game")
        {


            // 保存数据
            SaveData saveData = PlayerPrefHelper<SaveData>.GetData();
            saveData.UnStopModel = sodokuModel;

            saveData.Save();

        }


    }
}
