using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using RalneDex.Common;

public class TimeCounter : Singleton<TimeCounter>
{
    float startTime;

    /// <summary>
    /// Called once for each board put in play, so it also counts the plays and reports them.
    /// </summary>
    public void StartCounter()
    {
        startTime = Time.time;
        var playTimes = PlayerPrefHelper<PlayTimesSaveData>.GetData();
        playTimes.PlayTimes++;
        playTimes.Save();
        Analytics.CustomEvent(PlayTimesSaveData.EventName, new Dictionary<string, object> { { PlayTimesSaveData.ParameterName, playTimes.PlayTimes } });
    }

    /// <summary>
    /// Seconds since StartCounter.
    /// </summary>
    public float GetCounter()
    {
        return Time.time - startTime;
    }
}
