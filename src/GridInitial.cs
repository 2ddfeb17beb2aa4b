using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RalneDex.Common;
using SQLite4Unity3d;

/// <summary>
/// Classic board: resumes the unfinished board or loads a puzzle of the saved difficulty, and
/// fills Grid_99 from a model.
/// </summary>
public class GridInitial : Singleton<GridInitial>
{
    public Transform Grid_99;

    /// <summary>
    /// Set in the SudokuMaker scene: the maker starts from an empty board.
    /// </summary>
    public bool StartWithEmptyBoard = false;

    void Start()
    {
        SodokuModel model;
        if (StartWithEmptyBoard)
        {
            model = new SodokuModel();
        }
        else
        {
            model = PlayerPrefHelper<SaveData>.GetData().UnStopModel;
            if (model != null)
            {
                // A resumed puzzle from the database still gets its PlayHis row on a win.
                AdventureManage.Instance.CurrentPuzzle = AdventureManage.Db.GetPuzzle(model.PuzzleID);
            }
            else
            {
                model = new SodokuModel();
                model.InitialSudoku(AdventureManage.Instance.GetPuzzleSameDifficulty(out int puzzleId));
            }
        }
        SodokuModel.Model = model;
        InitialUserInput(model);
        // The maker is no play; switching branches (InitialUserInput again) keeps the time.
        if (!StartWithEmptyBoard)
        {
            Singleton<TimeCounter>.Instance.StartCounter();
        }
    }

    public void InitialUserInput(SodokuModel model)
    {
        for (int i = 0; i < 9; i++)
        {
            // Box i of Grid_99 starts at row (i/3)*3, column (i%3)*3; its cell j is row-major.
            var indexX = (i / 3) * 3;
            var indexY = (i % 3) * 3;
            Transform itemx = Grid_99.GetChild(i);
            for (int j = 0; j < itemx.childCount; j++)
            {
                int row = indexX + j / 3;
                int column = indexY + j % 3;
                Transform itemj = itemx.GetChild(j);
                GridItem gridItemScript = itemj.GetComponent<GridItem>();
                TextMeshProUGUI numText = gridItemScript.MainText;
                gridItemScript.Row = row;
                gridItemScript.Column = column;

                //清除笔记
                gridItemScript.ClearMarkValues();

                //初始用户输入值
                var useInputValue = model.GetUserInputStringValue(row, column);
                if (model.UserInputIsNoteMat[row, column])
                {
                    gridItemScript.SetValue(useInputValue);
                }
                else
                {
                    numText.text = useInputValue;
                    numText.color = Singleton<Styles>.Instance.UseInputNumColor;
                    numText.gameObject.SetActive(true);
                }

                if (model.QuestionNumMat[row, column] != 0)
                {
                    numText.text = model.QuestionNumMat[row, column].ToString();
                    numText.color = Singleton<Styles>.Instance.QuestionNumColor;
                    numText.gameObject.SetActive(true);
                    itemj.GetComponent<Image>().color = Singleton<Styles>.Instance.QuestionNumCellBgColor;
                }
            }
        }
    }

    //胜利窗口的三个按钮：更难、同难度、更简单
    public void PuzzleMoreHarder()
    {
        loadPuzzle(AdventureManage.Instance.GetPuzzleMoreHarder(out int puzzleId));
    }

    public void PuzzleSameDifficulty()
    {
        loadPuzzle(AdventureManage.Instance.GetPuzzleSameDifficulty(out int puzzleId));
    }

    public void PuzzleMoreEasy()
    {
        loadPuzzle(AdventureManage.Instance.GetPuzzleMoreEasy(out int puzzleId));
    }

    /// <summary>
    /// Saves the new puzzle's difficulty with its board as the unfinished game, then reloads the
    /// scene, whose Start resumes it.
    /// </summary>
    void loadPuzzle(Puzzle puzzle)
    {
        var model = new SodokuModel();
        model.InitialSudoku(puzzle);
        var saveData = PlayerPrefHelper<SaveData>.GetData();
        saveData.Difficulty = (DifficultyEnum)puzzle.Diffcult;
        saveData.UnStopModel = model;
        saveData.Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
