using UnityEngine;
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
            // A won board is no unfinished game: a new puzzle is drawn as when nothing is saved.
            if (model != null && !model.IsWin())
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
        KillerSudoku.FillGrid(Grid_99, model);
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
