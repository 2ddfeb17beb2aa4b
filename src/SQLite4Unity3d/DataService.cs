/*
 * Opens one shared SQLite connection and answers puzzle and play-history queries over it.
 * GetService builds the single instance on its first call and returns the same one after that. The
 * constructor copies the bundled database from the Android package's assets into the persistent
 * data folder if no copy is there yet. It then opens that file for reading and writing, creating
 * it if absent. Every query and insert goes through that connection, and both insert methods stamp
 * CreateTime with Unix seconds first.
 */
using UnityEngine;
using SQLite4Unity3d;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace SQLite4Unity3d
{
    public class DataService
    {

		static DataService instance;
        public SQLiteConnection _connection;

        private DataService(string DatabaseName)
        {


            bool DEBUG_COVER_EVERY_TIME = false; //是否开启调试模式!!! = true 每次都会替换数据库!!
            if (DEBUG_COVER_EVERY_TIME)
            {
                UnityEngine.Debug.Log("当前数据库覆盖模式!!!!每次启动都会恢复出厂!!!");
            }
            var filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
            // An existing copy is kept, so rows added by earlier sessions survive a restart.
            if (!System.IO.File.Exists(filepath) || DEBUG_COVER_EVERY_TIME)
            {
                UnityEngine.Debug.Log("Database not in Persistent path");

                var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);  // this is the path to your StreamingAssets in android
																									// then save to Application.persistentDataPath
																									
				while (!loadDb.isDone) {}
				// Reached only after the read has finished, so the connection never opens a
				// partial file; a failed read writes no file and throws.
				if (!string.IsNullOrEmpty(loadDb.error)) throw new IOException(loadDb.error);
				File.WriteAllBytes(filepath, loadDb.bytes);
				UnityEngine.Debug.Log("Database written");

            }


            // Create makes a new empty file if the path is still missing.
            _connection = new SQLiteConnection(filepath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            Debug.Log("Final PATH: " + filepath);

        }

        public static DataService GetService()
        {
            if (instance == null)
            {
                instance = new DataService("db.db");
            }
            return instance;

        }

        /// <summary>
        /// FirstOrDefault returns null when no row has that ID.
        /// </summary>
        public Puzzle GetPuzzle(int ID)
        {
            return _connection.Table<Puzzle>().Where(p => p.ID == ID).FirstOrDefault();
        }

        public RecoPuzzle GetRecoPuzzle(int ID)
        {
            return _connection.Table<RecoPuzzle>().Where(p => p.ID == ID).FirstOrDefault();
        }

        public KillerPuzzle GetKillerPuzzle(int ID)
        {
            return _connection.Table<KillerPuzzle>().Where(p => p.ID == ID).FirstOrDefault();
        }

        public Puzzle GetRandomOnePuzzle(int nd)
        {
            // Ordering by random() with limit 0,1 picks one row at random among those whose
            // Diffcult equals nd.
            SQLiteCommand command = _connection.CreateCommand("select * from Puzzle where Diffcult=? order by random() limit 0,1", nd);
            List<Puzzle> list = command.ExecuteQuery<Puzzle>();
            // An empty result means no puzzle of that difficulty exists, and list[0] then throws
            // ArgumentOutOfRangeException.
            return list[0];
        }

        public KillerPuzzle GetRandomOneKillerPuzzle(int nd)
        {
            SQLiteCommand command = _connection.CreateCommand("select * from KillerPuzzle where Diffcult=? order by random() limit 0,1", nd);
            List<KillerPuzzle> list = command.ExecuteQuery<KillerPuzzle>();
            return list[0];
        }

        public List<PlayHis> GetPlayHisMinUsedTime()
        {
            SQLiteCommand command = _connection.CreateCommand("select t1.* from PlayHis t1  join (select puzzleid, min(usedtime) from PlayHis group by puzzlediffcult) as t2 on t1.puzzleid = t2.puzzleid");

          
            List<PlayHis> list = command.ExecuteQuery<PlayHis>();
            return list;
        }


     

        public PlayHis GetPlayHisMinUsedTime(DifficultyEnum diffculty)
        {
            // Filters by difficulty, sorts UsedTime ascending and takes the first row, giving the
            // fastest play or null when none exists.
            var item = _connection.Table<PlayHis>().Where(his => his.PuzzleDiffcult == (int)diffculty).OrderBy(his => his.UsedTime).FirstOrDefault();
            return item;
        }

        public int AddRecoPuzzle(RecoPuzzle puzzle)
        {
            // Any CreateTime the caller set is overwritten.
            puzzle.CreateTime = getTimeStamp();
            // Returns the number of rows that Insert added.
            return  _connection.Insert(puzzle);
        }

        public void AddPlayHis(PlayHis playHis)
        {
            playHis.CreateTime = getTimeStamp();
             _connection.Insert(playHis);
        }





        /// <summary>
        /// Ticks are 100 ns, so a gap of 900,000,000 ticks divided by 10,000,000 gives 90 seconds.
        /// </summary>
        int getTimeStamp()
        {
            // Seconds since the Unix epoch.
            return (int)((DateTime.Now.ToUniversalTime().Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond);
        }

    }
}
