/*
 * Reports button clicks to Unity Analytics. At start each listed button gets a listener that sends
 * a custom event named after its GameObject, so a button named "Start" sends "btn_click_Start".
 */
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class AnalysisManage : RalneDex.Common.Singleton<AnalysisManage>
{
    public Button[] AutoReportClickEventButtons;
    public void ClickButton(string eventName)
    {
        string name = "btn_click_"+ eventName;
        Analytics.CustomEvent(name);
    }
    void Start()
    {
        foreach (var btn in AutoReportClickEventButtons)
        {
            btn.onClick.AddListener(() =>
            {
                ClickButton(btn.gameObject.name);
            });
        }
    }
}
