/*
 * Row type for the Puzzle table, read by ID or picked at random where Diffcult matches.
 */
using SQLite4Unity3d;
using UnityEngine;
using System;

namespace SQLite4Unity3d
{
    [Serializable]
    public class Puzzle
    {
        /// <summary>
        /// SQLite assigns ID when the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        //初始字符串 0表示空
        public string PuzzleStr { get; set; }

        public int Diffcult { get; set; }

        public int CreateTime { get; set; }

        public int AverageUsedTime { get; set; }

        public int SolverCount { get; set; }


    }
}
