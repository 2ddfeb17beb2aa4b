/*
 * Hands out puzzles by difficulty. Each request resolves a level, fetches a random puzzle for it
 * from a lazily created data service, and records both the level and the puzzle. The harder, same
 * and easier variants read the saved difficulty, step it by one within the enum's bounds, and then
 * delegate to GetPuzzle.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

using SQLite4Unity3d;


public class AdventureManage : RalneDex.Common.Singleton<AdventureManage>
{

    public int CurrentNd = 0;
    public Puzzle CurrentPuzzle;
    public RecoPuzzle CurrentRecoPuzzle;
    static DataService db;
    /// <summary>
    /// Created on first access and then shared by every caller, since the backing field is static.
    /// </summary>
    public static DataService Db
    {
        get
        {
            if (db == null)
            {
                db = DataService.GetService();
            }
            return db;
        }
    }


    public Puzzle GetPuzzle(int nd, out int puzzleId)
    {
        CurrentNd = nd;

        var puzzle= Db.GetRandomOnePuzzle( nd);
        this.CurrentPuzzle = puzzle;
        // The caller gets the puzzle ID through the out parameter as well as the puzzle itself.
        puzzleId= puzzle.ID;
        return puzzle;
    }

    public Puzzle GetPuzzleMoreHarder(out int puzzleId)
    {
        CurrentNd = (int)PlayerPrefHelper<SaveData>.GetData().Difficulty;

        // Example: a saved Expert gives Extreme, while a saved Extreme stays Extreme.
        int nd = Mathf.Min( CurrentNd + 1, (int)DifficultyEnum.Extreme );//不能超过5

        return GetPuzzle( nd, out puzzleId);
    }

    public Puzzle GetPuzzleSameDifficulty(out int puzzleId)
    {
        int nd = (int)PlayerPrefHelper<SaveData>.GetData().Difficulty;
        CurrentNd = nd;
        return GetPuzzle(nd, out puzzleId);
    }

    public Puzzle GetPuzzleMoreEasy(out int puzzleId)
    {
        CurrentNd = (int)PlayerPrefHelper<SaveData>.GetData().Difficulty;
        // Example: a saved Easy gives VeryEasy, while a saved VeryEasy stays VeryEasy.
        int nd = Mathf.Max( CurrentNd - 1, (int)DifficultyEnum.VeryEasy );//不能低于VeryEasy
        return GetPuzzle( nd, out puzzleId);
    }
}
