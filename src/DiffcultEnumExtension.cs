/*
 * Maps each of the six difficulty levels to a Chinese description string, and throws for any value
 * outside them.
 */
using System;
using UnityEngine;


public static class DiffcultEnumExtension
{
    public static string GetDesc(this DifficultyEnum d) 
    {
        switch (d)
        {
            case DifficultyEnum.VeryEasy: 
                return "非常简单";
            case DifficultyEnum.Easy:
                return "简单";
            case DifficultyEnum.Normal:
                return "中等";
            case DifficultyEnum.Hard:
                return "中等偏上";
            case DifficultyEnum.Expert: 
                return "困难";
            case DifficultyEnum.Extreme:
                return "非常困难";
        }

        // Reached only for values no case covers, such as an out-of-range integer cast to the
        // enum.
        throw new Exception("无此难度");
    }
}
