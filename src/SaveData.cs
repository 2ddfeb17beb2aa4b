using System;

//经典数独：当前难度和未完成的盘面
[Serializable]
public class SaveData : PlayerPrefClassBase
{
    public DifficultyEnum Difficulty;

    /// <summary>
    /// The unfinished board, or null when there is none.
    /// </summary>
    public SodokuModel UnStopModel;

    public override PlayerPrefClassBase FirstInitial()
    {
        return new SaveData()
        {
            Difficulty = DifficultyEnum.VeryEasy,
            UnStopModel = null
        };
    }
}
