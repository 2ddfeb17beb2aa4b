/*
 * Obsolete PlayerPrefs-backed store of the best time per difficulty. FirstInitial builds the
 * default instance that the base class presumably falls back to when no data exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Obsolete]
public class RankingListSaveData : PlayerPrefClassBase
{
    public Dictionary<DifficultyEnum, float> MinTimes;

    /// <summary>
    /// Each of the six difficulties starts at float.MaxValue, so any real completion time counts as
    /// a new minimum.
    /// </summary>
    public override PlayerPrefClassBase FirstInitial()
    {
        return new RankingListSaveData()
        {
            MinTimes = new Dictionary<DifficultyEnum, float>()
            {
                 { DifficultyEnum.VeryEasy, float.MaxValue},
                 { DifficultyEnum.Easy, float.MaxValue},
                 { DifficultyEnum.Normal, float.MaxValue},
                 { DifficultyEnum.Hard, float.MaxValue},
                 { DifficultyEnum.Expert, float.MaxValue},
                 { DifficultyEnum.Extreme, float.MaxValue},
            }
        };
    }

}
