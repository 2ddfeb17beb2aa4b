/*
 * Fills one text label per difficulty with the shortest recorded play time from DataService when
 * the panel is enabled. Each label's object name selects the difficulty. A Chinese or English
 * heading comes first, then minutes:seconds, or a "no data" note when no record exists.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using RalneDex.Common;
using SQLite4Unity3d;

public class RankingList : MonoBehaviour
{
    public TextMeshProUGUI[] Records;

    private void OnEnable()
    {
        // load date
        var service = DataService.GetService();
        // get top 1 difficult min used tim
        List<PlayHis> results = service.GetPlayHisMinUsedTime();
        

        // 找到本Difficult的去报道时间

        foreach (TextMeshProUGUI records_item in Records)
        {
            // Enum.Parse throws for a name that is not a DifficultyEnum member, so every Records
            // object must be named exactly after one.
            var d = (DifficultyEnum)System.Enum.Parse(typeof(DifficultyEnum), records_item.name);
            string time_key = Singleton<LocalLanguageSetter>.Instance.IsCn ? d.GetDesc() : records_item.name;

            var findNode = service.GetPlayHisMinUsedTime(d);
            if (findNode != null )
            {
                records_item.text = $"{time_key}" + getStrTime(findNode.UsedTime);
            }
            else
            {
                // int.MaxValue stands for "no record"; getStrTime turns that sentinel into the
                // localized no-data text instead of a time.
                records_item.text = $"{time_key}" + getStrTime(int.MaxValue);
            }
        }
    }
    string getStrTime(int time)
    {
        if (time == int.MaxValue)
        {
            if (Singleton<LocalLanguageSetter>.Instance.IsCn)
            {
                return $"   ( 无数据 )";
            }
            else
            {
                return $"   ( No Data )";
            }
        }
        // The time is read as whole seconds: 125 gives 2 and 5, shown as " 02:05".
        int min = time / 60;
        int sec = time % 60;
        return $" {min:D2}:{sec:D2}";
    }
}
