/*
 * Decides in Awake whether the system language is any Chinese variant, and in Start posts ToCN or
 * ToEN to every ILocalLanguage handler. Handlers read IsCn through Instance, so that Awake must
 * run before they ask.
 */
using UnityEngine;
using RalneDex.Common;
using RalneDex.Common.Communicate;
public class LocalLanguageSetter : Singleton<LocalLanguageSetter>
{

    private bool isCn;
    /// <summary>
    /// 是否为中国简体
    /// </summary>
    public bool IsCn
    {
        get
        {
            return isCn;

        }
    }

    public override void Awake()
    {
        base.Awake();
        // Traditional Chinese counts as Chinese too, so it gets the "cn" children.
        if (Application.systemLanguage == SystemLanguage.Chinese
             || Application.systemLanguage == SystemLanguage.ChineseSimplified
             || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            isCn = true;
        }
        else
        {
        }
    }
    public void Start()
    {

        if (IsCn)
        {
            CommunicateCenter.PostAll<ILocalLanguage>(handler => handler.ToCN());
        }
        else
        {
            CommunicateCenter.PostAll<ILocalLanguage>(handler => handler.ToEN());
        }
    }

}
