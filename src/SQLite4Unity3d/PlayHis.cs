/*
 * One play record, written by AddPlayHis, which sets CreateTime, and searched by difficulty for
 * the lowest UsedTime.
 */
using SQLite4Unity3d;
using UnityEngine;

namespace SQLite4Unity3d
{
    public class PlayHis
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        public int PuzzleID { get; set; }
        public string PuzzleStr { get; set; }
        public int PuzzleDiffcult { get; set; }
        public int UsedTime { get; set; }
        public int CreateTime { get; set; }

    }
}
