//难度，数据库里的 Diffcult 列保存它的整数值
public enum DifficultyEnum
{
    VeryEasy = 0,
    Easy = 1,
    Normal = 2,
    // Same level as Normal; KillerSudoku steps over it.
    Medium = 2,
    Hard = 3,
    Expert = 4,
    Extreme = 5
}
