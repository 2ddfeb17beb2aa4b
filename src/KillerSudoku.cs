/*
 * Sets up a Killer Sudoku game scene. It loads a puzzle from the database or resumes a saved one,
 * parses the puzzle's cage string into sums and cells, and builds the shared static
 * SodokuModel.Model from them. Start picks the puzzle, then initial fills the average-time and
 * solver-count labels, resets input, fills the 9x9 grid and starts the timer. Going back to the
 * menu or changing puzzle writes the model, puzzle ID and difficulty into KillerSudokuSaveData.
 * Changing puzzle then reloads this scene, so Start resumes the model that was just saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using RalneDex.Common;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using SQLite4Unity3d;

public class KillerSudoku : MonoBehaviour
{
    public LocalLanguageHandler AverageUsedTimeRoot=null;
    public LocalLanguageHandler SolverCountRoot = null;
    public Transform Grid_99;
    public GameObject SubGroupPrefab;
    public LevelTitleManage DiffcultTitle;


    /// <summary>
    /// Creates one cage outline object per cage and a list of (sum, cells) pairs, then replaces the
    /// static model with a new one built from them. When hisModel is given, it is passed on so the
    /// saved progress is restored.
    /// </summary>
    void setupModel(KillerPuzzle puzzle,SodokuModel hisModel=null)
    {
        Debug.Log($"killer id:{puzzle.ID}");

        var sumGroupSetup = puzzle.SumGroup;
        // Each cage is a sum followed by braces holding comma-separated cell codes, such as
        // 15{11,12,21}. Groups[2].Captures holds every code of the repeated group, not only the
        // last one.
        var matches = Regex.Matches(sumGroupSetup, @"(\d+)\{(?:(\d+),?)+\}", RegexOptions.Singleline);
        var groups = new List<Tuple<int, List<Tuple<int, int>>>>();
        foreach (Match match in matches)
        {
            var subGroupUI = GameObject.Instantiate(SubGroupPrefab);
            subGroupUI.transform.SetParent(transform, worldPositionStays: false);
            subGroupUI.transform.localPosition = new Vector3(-0.5f, -0.5f);
            var sgScript = subGroupUI.GetComponent<sumGroupLine>();
            sgScript.sumTxt.text = match.Groups[1].Value;
            var group = new Tuple<int, List<Tuple<int, int>>>(int.Parse(match.Groups[1].Value), new List<Tuple<int, int>>());

            foreach (Capture caps in match.Groups[2].Captures)
            {

                var cellCode = Int32.Parse(caps.Value);
                // A code's tens digit is the 1-based row and its ones digit the 1-based column, so
                // 37 gives row 2, column 6.
                var column = cellCode % 10 - 1;
                var row = cellCode / 10 - 1;
                // The outline takes the row flipped as 8 - row, so row 2 is placed at 6, while the
                // model keeps the unflipped (row, column).
                sgScript.group.Add(new Vector2(8 - row, column));
                group.Item2.Add(new Tuple<int, int>(row, column));
            }
            groups.Add(group);

        }



        SodokuModel.Model= new SodokuModel();

        SodokuModel.Model.InitialKillerSudoku(
            puzzle,
            groups,
            hisModel);
    }

    void Start()
    {
        var saveData = PlayerPrefHelper<KillerSudokuSaveData>.GetData();
        // With no unfinished game, a random puzzle of the saved difficulty is loaded. Otherwise
        // the saved puzzle ID is resumed, and if that ID no longer exists a random one is used,
        // with a new board.
        if (saveData.UnStopModel == null)
        {
            var puzzle = AdventureManage.Db.GetRandomOneKillerPuzzle((int)saveData.Difficulty);
            setupModel(puzzle);

        }
        else
        {
            var puzzle = AdventureManage.Db.GetKillerPuzzle(saveData.KillerSudokuPuzzleId);
            if (puzzle==null)
            {
                puzzle = AdventureManage.Db.GetRandomOneKillerPuzzle((int)saveData.Difficulty);
            }
            setupModel(puzzle, puzzle.ID == saveData.KillerSudokuPuzzleId ? saveData.UnStopModel : null);
        }
        DiffcultTitle.Name.text = GetDiffcultyName(saveData.Difficulty);

        initial(SodokuModel.Model);
    }
    /// <summary>
    /// Chinese UI shows the enum's description through GetDesc; any other language shows the enum
    /// member's name.
    /// </summary>
    string GetDiffcultyName(DifficultyEnum nd)
    {
        if (RalneDex.Common.Singleton<LocalLanguageSetter>.Instance.IsCn)
        {
            return nd.GetDesc();
        }
        else
        {
            return nd.ToString();
        }
    }
    /// <summary>
    /// Stores the current model as the unfinished game together with its puzzle ID, so the next
    /// Start resumes it, then goes to the menu.
    /// </summary>
    public void BackMenu()
    {

        var saveData = PlayerPrefHelper<KillerSudokuSaveData>.GetData();
        var model = SodokuModel.Model;
        saveData.UnStopModel = model;
        saveData.KillerSudokuPuzzleId = model.KillerPuzzleID;
        saveData.Save();
        ChangeScene.Instance.ChangeSceneByName("Menu");
    }



    public void ChangePuzzle(bool MoreHarder)
    {
        Singleton<Ad>.Instance.ShowAd(string.Empty);
        KillerPuzzle puzzle;
        
            var saveData = PlayerPrefHelper<KillerSudokuSaveData>.GetData();

        if (MoreHarder)
        {
            // Medium is skipped in both directions: harder jumps to Hard and easier drops to Easy.
            // clampNd also raises anything below 1 to 1 and keeps anything above Extreme at
            // Extreme.
            DifficultyEnum moreHarderDiff = saveData.Difficulty + 1;
            if (moreHarderDiff == DifficultyEnum.Medium)
            {
                moreHarderDiff = DifficultyEnum.Hard;
            }
            moreHarderDiff = (DifficultyEnum)clampNd((int)moreHarderDiff);
            puzzle = AdventureManage.Db.GetRandomOneKillerPuzzle((int)moreHarderDiff);
        }
        else
        {
            // Without MoreHarder, another random puzzle of the current difficulty is taken.
            puzzle = AdventureManage.Db.GetRandomOneKillerPuzzle((int)saveData.Difficulty);
        }
        changePuzzle(puzzle);

       
    }
    /// <summary>
    /// Medium is mapped to Hard as the last step, so a value that clamping leaves at Medium also
    /// ends on Hard.
    /// </summary>
    private int clampNd(int nd)
    {
        nd = nd < 1 ? 1 : nd;
        nd = nd > (int)DifficultyEnum.Extreme ? (int)DifficultyEnum.Extreme : nd;
        nd = nd == (int)DifficultyEnum.Medium ? (int)DifficultyEnum.Hard : nd;
        return nd;
    }
    public void ChangePuzzleMoreEasy()
    {
        var saveData = PlayerPrefHelper<KillerSudokuSaveData>.GetData();
        // Unlike ChangePuzzle, no ad is shown here; the lowered difficulty is clamped the same
        // way.
        DifficultyEnum moreEasyDiff = saveData.Difficulty - 1;
        if (moreEasyDiff == DifficultyEnum.Medium)
        {
            moreEasyDiff = DifficultyEnum.Easy;
        }
        moreEasyDiff = (DifficultyEnum)clampNd((int)moreEasyDiff);
        var puzzle = AdventureManage.Db.GetRandomOneKillerPuzzle((int)moreEasyDiff);
        changePuzzle(puzzle);
    }

    /// <summary>
    /// Builds the model and stores it as the unfinished game with the puzzle's difficulty and ID,
    /// then reloads this scene. Start finds the saved ID there and resumes this model, so the save
    /// has to happen before the scene change.
    /// </summary>
    private void changePuzzle(KillerPuzzle puzzle)
    {
        setupModel(puzzle);
        var saveData = PlayerPrefHelper<KillerSudokuSaveData>.GetData();
        var model = SodokuModel.Model;
        saveData.UnStopModel = model;
        saveData.Difficulty = (DifficultyEnum)puzzle.Diffcult;
        saveData.KillerSudokuPuzzleId = puzzle.ID;
        saveData.Save();
        ChangeScene.Instance.ChangeSceneByName("KillerSudoku");
       


    }

    public void initial(SodokuModel model)
    {
        // AverageUsedTime is split as seconds: 3725 gives 1 h, (3725 - 3600) / 60 = 2 min and 3725
        // % 60 = 5 s, shown as 01:02:05. When it is 0, neither label is touched.
        int time = model.AverageUsedTime;
        if (time != 0)
        {
            int hf = time / 3600;
            int minf = (time - hf * 3600) / 60;
            int sec = time % 60;
            // Each Proc receives a writer for Chinese text and one for English; both capture the
            // same hours, minutes, seconds and model.
            AverageUsedTimeRoot.Proc(
            (txt) =>
            {
                var tme = txt.GetComponentInChildren<TextMeshProUGUI>();
                tme.text = string.Format("平均用时\n{0:D2}:{1:D2}:{2:D2}", hf, minf, sec);
            },
            (txt) =>
            {
                var tme = txt.GetComponentInChildren<TextMeshProUGUI>();
                tme.text = string.Format("AVG Time\n{0:D2}:{1:D2}:{2:D2}", hf, minf, sec);
            });
            SolverCountRoot.Proc(
           (txt) =>
           {
               var tme = txt.GetComponentInChildren<TextMeshProUGUI>();
               tme.text = $"解题者{model.SolverCount}";
           },
           (txt) =>
           {
               var tme = txt.GetComponentInChildren<TextMeshProUGUI>();
               tme.text = $"Solver{model.SolverCount}";
           });
        }
       
        // Input buttons are reset before the grid is filled, and the timer starts only after the
        // board has been filled.
        Singleton<UserInputManage>.Instance.ResetInputButtons();
        FillGrid(Grid_99, model);
        Singleton<TimeCounter>.Instance.StartCounter();
    }

    /// <summary>
    /// Fills the cells of Grid_99 from the model: their row and column, the user's input or notes,
    /// and the givens. The classic game's GridInitial fills its board the same way.
    /// </summary>
    public static void FillGrid(Transform Grid_99, SodokuModel model)
    {
        for (int i = 0; i < 9; i++)
        {
            // Child i of Grid_99 is a 3x3 box in row-major order, starting at row (i / 3) * 3 and
            // column (i % 3) * 3. Cell j inside it adds j / 3 and j % 3, so box 5, cell 7 is row
            // 5, column 7.
            var indexX = (i / 3) * 3;
            var indexY = (i % 3) * 3;
            Transform box = Grid_99.GetChild(i);
            for (int j = 0; j < box.childCount; j++)
            {
                int row = indexX + j / 3;
                int column = indexY + j % 3;
                Transform cell = box.GetChild(j);
                GridItem gridItemScript = cell.GetComponent<GridItem>();
                TextMeshProUGUI numText = gridItemScript.MainText;
                gridItemScript.Row = row;
                gridItemScript.Column = column;

                //清除笔记
                gridItemScript.ClearMarkValues();


                //初始用户输入值
                var useInputValue = model.GetUserInputStringValue(row, column);

                var IsNote = model.UserInputIsNoteMat[row, column];
                // Notes go through SetValue; otherwise the input string, which may be empty, is
                // written straight to the main text.
                if (IsNote)
                {
                    gridItemScript.SetValue(model.GetUserInputStringValue(row, column));
                }
                else
                {
                    numText.text = useInputValue;
                    numText.color = Singleton<Styles>.Instance.UseInputNumColor;
                    numText.gameObject.SetActive(true);
                }

                var cellBg = cell.GetComponent<Image>();
                // A given is applied after the user's value and overwrites its text and colour, so
                // a given cell shows the given. Only given cells have their background changed
                // here.
                if (model.QuestionNumMat[row, column] != 0)
                {
                    numText.text = model.QuestionNumMat[row, column].ToString();
                    numText.color = Singleton<Styles>.Instance.QuestionNumColor;
                    numText.gameObject.SetActive(true);
                    cellBg.color = Singleton<Styles>.Instance.QuestionNumCellBgColor;
                }
            }
        }
    }


}
