/*
 * Row type for the KillerPuzzle table, read by ID or picked at random by difficulty.
 */
using SQLite4Unity3d;
using UnityEngine;

namespace SQLite4Unity3d
{
    public class KillerPuzzle
    {
        /// <summary>
        /// SQLite assigns ID when the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public int Diffcult { get; set; }

        public int CreateTime { get; set; }

        //初始字符串 0表示空
        public string Source { get; set; }

        public string SumGroup { get; set; }

        public int AverageUsedTime { get; set; }

        public int SolverCount { get; set; }
    }
}
