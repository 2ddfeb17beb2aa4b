/*
 * Builds coroutine enumerators that run an action after a wait, after another enumerator ends, or
 * repeatedly at an interval; Run starts one on a given MonoBehaviour. None of them does anything
 * until started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public static class MonoBehaviourExtension
{
    static IEnumerator work(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action.Invoke();
    }
    public static IEnumerator Delay(this Action action, float seconds)
    {
        return work(action, seconds);
    }

    public static IEnumerator Delay(this IEnumerator ls, float seconds,Action action)
    {
        // Each value the inner enumerator yields is passed on, so its waits still apply before the
        // extra delay.
        while (ls.MoveNext())
        {
            yield return ls.Current;
        }
        yield return new WaitForSeconds(seconds);
        action.Invoke();
    }

    public static IEnumerator Delay(this Action preAction, float seconds, Action action)
    {
        preAction.Invoke();
        yield return new WaitForSeconds(seconds);
        action.Invoke();
    }

    /// <summary>
    /// Never ends on its own: the action runs at once, then again after every wait.
    /// </summary>
    public static IEnumerator DelayLoop(this Action action, float nextWaitForSecond)
    {
        while (true)
        {
            action.Invoke();
            yield return new WaitForSeconds(nextWaitForSecond);
        }
    }

    /// <summary>
    /// The action runs times + 1 times: with 2 it runs, the check sees 2 then 1 as positive, and 0
    /// stops it, giving three runs, each followed by a wait.
    /// </summary>
    public static IEnumerator DelayLoop(this Action action, float nextWaitForSecond, int times)
    {
        do
        {
            action.Invoke();
            yield return new WaitForSeconds(nextWaitForSecond);
        } while (times-- > 0);
    }

    public static void Run(this IEnumerator ls, MonoBehaviour go)
    {
        go.StartCoroutine(ls);
    }
}
