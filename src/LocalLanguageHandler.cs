/*
 * Shows the child named "cn" or "en" to match the language and hides the other.
 * LocalLanguageSetter posts ToCN or ToEN through CommunicateCenter, and Start applies the language
 * itself if no call came first. Each call records the children it switched on, and Proc runs a
 * caller's action over the recorded children of the current language, applying the language first
 * when needed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RalneDex.Common.Communicate;

public class LocalLanguageHandler : MessageHandlerBase<ILocalLanguage>, ILocalLanguage
{
    /// <summary>
    /// Each ToCN/ToEN call collects its children anew, so Proc visits each one once.
    /// </summary>
    List<GameObject> cnlst = new List<GameObject>();
    List<GameObject> enlst = new List<GameObject>();
    public bool isInitial;

    void Start()
    {
        if (!isInitial)
        {
            initial();
        }
    }

    void initial()
    {
        if (LocalLanguageSetter.Instance.IsCn)
        {
            ToCN();
        }
        else
        {
            ToEN();
        }

        isInitial = true;
    }

    public void ToCN()
    {
        cnlst.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            // The match is exact and case-sensitive; children with any other name stay as they
            // are.
            bool c = child.name.Equals("cn");
            bool e = child.name.Equals("en");

            if (c)
            {
                child.SetActive(true);
                // Only the Chinese list is rebuilt here, so enlst keeps whatever the last ToEN
                // call stored.
                cnlst.Add(child);
            }
            if (e)
            {
                child.SetActive(false);
            }
        }
        isInitial = true;
    }

    public void ToEN()
    {
        enlst.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            bool c = child.name.Equals("cn");
            bool e = child.name.Equals("en");
            if (e)
            {
                child.SetActive(true);
                enlst.Add(child);
            }

            if (c)
            {
                child.SetActive(false);
            }
        }
        isInitial = true;
    }

    public void Proc(System.Action<GameObject> cn, System.Action<GameObject> en)
    {
        if (!isInitial)
        {
            initial();
        }

        // The list is chosen from the setter's current language, not from the last call made, so
        // it runs over whatever that list last held, possibly nothing.
        if (LocalLanguageSetter.Instance.IsCn)
        {
            foreach (var item in cnlst)
            {
                cn(item);
            }
        }
        else
        {
            foreach (var item in enlst)
            {
                en(item);
            }
        }
    }
}
