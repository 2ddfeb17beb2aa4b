/*
 * Marked obsolete in favour of the database. Its load coroutine calls loadPuzzleResource with 0
 * through 4, one call per frame, and loadPuzzleResource has an empty body.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RalneDex.Common;

[System.Obsolete("废弃，使用数据库!")]
public class PuzzleLoader : Singleton<PuzzleLoader>
{
    public Coroutine LoadingCoroutine;

    private void Start()
    { 
    }
    IEnumerator load()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
            loadPuzzleResource(i);
        } 
    }
    public void loadPuzzleResource(int nd=0)
    {  
    }
}
