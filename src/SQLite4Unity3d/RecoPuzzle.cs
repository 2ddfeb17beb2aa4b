/*
 * Row type for puzzles stored by AddRecoPuzzle, which stamps CreateTime.
 */
using SQLite4Unity3d;
using UnityEngine;

namespace SQLite4Unity3d
{
    public class RecoPuzzle
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        //初始字符串 0表示空
        public string PuzzleStr { get; set; }

        public int CreateTime { get; set; }
    }
}
