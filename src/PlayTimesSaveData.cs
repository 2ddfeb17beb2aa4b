/*
 * Saved counter of how many times the game has been played; FirstInitial supplies a default
 * instance starting at zero.
 */
using System;

//保存总共玩了几次
[Serializable]
public class PlayTimesSaveData : PlayerPrefClassBase
{
    public const string EventName = "play";
    public const string ParameterName = "times";

    public int PlayTimes;

    public override PlayerPrefClassBase FirstInitial()
    {
        var data = new PlayTimesSaveData
        {
            PlayTimes = 0
        };
        return data;
    }
}
