using System;

//杀手数独：当前难度、未完成的盘面和它的题目ID
[Serializable]
public class KillerSudokuSaveData : PlayerPrefClassBase
{
    public DifficultyEnum Difficulty;

    /// <summary>
    /// The unfinished board, or null when there is none.
    /// </summary>
    public SodokuModel UnStopModel;

    public int KillerSudokuPuzzleId;

    /// <summary>
    /// Starts at Easy, the lowest level that has killer puzzles.
    /// </summary>
    public override PlayerPrefClassBase FirstInitial()
    {
        return new KillerSudokuSaveData()
        {
            Difficulty = DifficultyEnum.Easy,
            UnStopModel = null,
            KillerSudokuPuzzleId = 0
        };
    }
}
