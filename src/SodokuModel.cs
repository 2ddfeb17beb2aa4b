using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// A 9x9 board: the givens, the user's input (a digit, or notes such as "358") and which cells
/// hold notes. JsonUtility can't save 9x9 arrays, so they are saved row by row in flat arrays.
/// </summary>
[Serializable]
public class SodokuModel : ISerializationCallbackReceiver
{
    //当前盘面
    public static SodokuModel Model;

    [NonSerialized] public int[,] QuestionNumMat = new int[9, 9];
    [NonSerialized] public string[,] UserInputMat = new string[9, 9];
    [NonSerialized] public bool[,] UserInputIsNoteMat = new bool[9, 9];

    /// <summary>
    /// The classic puzzle's ID, 0 when the board isn't from the database.
    /// </summary>
    public int PuzzleID;
    public int KillerPuzzleID;
    public int AverageUsedTime;
    public int SolverCount;

    [SerializeField] int[] questionNums;
    [SerializeField] string[] userInputs;
    [SerializeField] bool[] userInputIsNotes;

    /// <summary>
    /// Killer cages: sum and cells (row, column). Not saved: KillerSudoku rebuilds them from the
    /// puzzle.
    /// </summary>
    List<Tuple<int, List<Tuple<int, int>>>> groups;

    public string GetUserInputStringValue(int row, int column)
    {
        return UserInputMat[row, column] ?? string.Empty;
    }

    public SodokuModel Copy()
    {
        var copy = (SodokuModel)MemberwiseClone();
        copy.QuestionNumMat = (int[,])QuestionNumMat.Clone();
        copy.UserInputMat = (string[,])UserInputMat.Clone();
        copy.UserInputIsNoteMat = (bool[,])UserInputIsNoteMat.Clone();
        return copy;
    }

    //初始字符串 0表示空
    void setQuestion(string source)
    {
        for (int i = 0; i < 81 && i < source.Length; i++)
        {
            QuestionNumMat[i / 9, i % 9] = char.IsDigit(source[i]) ? source[i] - '0' : 0;
        }
    }

    public void InitialSudoku(Puzzle puzzle)
    {
        setQuestion(puzzle.PuzzleStr);
        PuzzleID = puzzle.ID;
        AverageUsedTime = puzzle.AverageUsedTime;
        SolverCount = puzzle.SolverCount;
    }

    public void InitialKillerSudoku(KillerPuzzle puzzle, List<Tuple<int, List<Tuple<int, int>>>> groups, SodokuModel hisModel)
    {
        setQuestion(puzzle.Source);
        KillerPuzzleID = puzzle.ID;
        AverageUsedTime = puzzle.AverageUsedTime;
        SolverCount = puzzle.SolverCount;
        this.groups = groups;
        if (hisModel != null)
        {
            UserInputMat = (string[,])hisModel.UserInputMat.Clone();
            UserInputIsNoteMat = (bool[,])hisModel.UserInputIsNoteMat.Clone();
        }
    }

    /// <summary>
    /// Won when every cell holds a given or a single input digit (not a note), each row, column
    /// and box holds 1 to 9, and each killer cage adds up to its sum.
    /// </summary>
    public bool IsWin()
    {
        var v = new int[9, 9];
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                var s = GetUserInputStringValue(r, c);
                if (QuestionNumMat[r, c] != 0)
                    v[r, c] = QuestionNumMat[r, c];
                else if (!UserInputIsNoteMat[r, c] && s.Length == 1 && s[0] >= '1' && s[0] <= '9')
                    v[r, c] = s[0] - '0';
                else
                    return false;
            }
        }
        for (int i = 0; i < 9; i++)
        {
            // One bit per digit: a unit holding 1 to 9 once each gives bits 1..9 = 0x3FE.
            int row = 0, col = 0, box = 0;
            for (int j = 0; j < 9; j++)
            {
                row |= 1 << v[i, j];
                col |= 1 << v[j, i];
                box |= 1 << v[i / 3 * 3 + j / 3, i % 3 * 3 + j % 3];
            }
            if (row != 0x3FE || col != 0x3FE || box != 0x3FE) return false;
        }
        return groups == null || groups.All(g => g.Item2.Sum(p => v[p.Item1, p.Item2]) == g.Item1);
    }

    public void OnBeforeSerialize()
    {
        questionNums = QuestionNumMat.Cast<int>().ToArray();
        userInputs = UserInputMat.Cast<string>().Select(s => s ?? string.Empty).ToArray();
        userInputIsNotes = UserInputIsNoteMat.Cast<bool>().ToArray();
    }

    public void OnAfterDeserialize()
    {
        QuestionNumMat = new int[9, 9];
        UserInputMat = new string[9, 9];
        UserInputIsNoteMat = new bool[9, 9];
        for (int i = 0; i < 81 && questionNums != null && questionNums.Length == 81; i++)
        {
            QuestionNumMat[i / 9, i % 9] = questionNums[i];
            UserInputMat[i / 9, i % 9] = userInputs[i];
            UserInputIsNoteMat[i / 9, i % 9] = userInputIsNotes[i];
        }
    }
}
