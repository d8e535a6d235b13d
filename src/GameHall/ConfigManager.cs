// Loading (written anew from its callers, not the original): the config tables, plain text, one record a line.
// The list /config/config_list.txt names every table as "id,path,version" (path under Entry.getpath).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Downloads the text configuration tables and hands them out by numeric id. Load reads the
    /// list file and parses each line into a TableInfo. It then starts one download per listed
    /// table. Each callback stores the text and reports progress, and when the last table arrives
    /// it runs the finish callback once. Readers fetch a table's raw text with Get or GetCur, or
    /// its non-blank lines with Parse or ParseCur. An id that was never loaded yields an empty
    /// string or an empty list.
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// Ids of the hall's tables. A game's tables use ids of their own (the game's room config
        /// id and its neighbours), read through GetCur and ParseCur.
        /// </summary>
        public enum ConfigLib : uint
        {
            /// <summary>
            /// These values must equal the ids in the list's first column, because Get looks a
            /// table up by this number.
            /// </summary>
            svr_config = 100000001,
            ui_lib = 100000002,
            text_lib = 100000003,
            music = 100000004,
            area = 100000005,
            head_portrait = 100000006,
            game_list = 100000007,
            roomtype_list = 100000008,
            cz_net_type = 100000009,
            cz_card = 100000010,
        }

        public const string LIST_PATH = "/config/config_list.txt";

        public class TableInfo
        {
            public uint id;
            public string path;
            /// <summary>
            /// version is -1 when the list line has no third field, which is also the version the
            /// list itself is read with.
            /// </summary>
            public int version;
        }

        private static readonly ConfigManager _singleton = new ConfigManager();
        private readonly Dictionary<uint, string> _tables = new Dictionary<uint, string>();
        private readonly List<TableInfo> _list = new List<TableInfo>();
        /// <summary>
        /// Counts the table reads finished in the current Load. The read that brings it to
        /// _list.Count is the last one.
        /// </summary>
        private int _loaded;
        private Action<float> _progress;
        private Action _finish;

        private ConfigManager()
        {
        }

        public static ConfigManager instance
        {
            get { return _singleton; }
        }

        public List<TableInfo> Tables
        {
            get { return _list; }
        }

        /// <summary>
        /// Reads the list, then every table in it; progress gets the share of tables read so far.
        /// </summary>
        public void Load(Action<float> progress, Action finish)
        {
            _progress = progress;
            _finish = finish;
            ReadText("config_list", LIST_PATH, -1, OnList);
        }

        private void OnList(string text)
        {
            _list.Clear();
            foreach (string line in Lines(text))
            {
                // Each line needs at least two comma fields and a numeric id, otherwise the
                // indexing or Convert throws. For example, "100000002,a.txt,3" gives id 100000002,
                // path "a.txt" and version 3.
                string[] f = line.Split(',');
                TableInfo info = new TableInfo();
                info.id = Convert.ToUInt32(f[0].Trim());
                info.path = f[1].Trim();
                info.version = f.Length > 2 ? Convert.ToInt32(f[2].Trim()) : -1;
                _list.Add(info);
            }
            _loaded = 0;
            // With no tables, no read callback would ever fire, so finish is run at once here.
            if (_list.Count == 0)
            {
                Finish();
                return;
            }
            foreach (TableInfo info in _list)
            {
                uint id = info.id;
                ReadText(id.ToString(), info.path, info.version, delegate(string content)
                {
                    _tables[id] = content;
                    _loaded++;
                    if (_progress != null)
                    {
                        // Progress is the share of tables done; 3 of 4 gives 0.75. Duplicate ids
                        // in the list each still count, so the total is still reached.
                        _progress((float)_loaded / _list.Count);
                    }
                    if (_loaded == _list.Count)
                    {
                        Finish();
                    }
                });
            }
        }

        private void Finish()
        {
            // The callbacks are taken and cleared before finish runs. This means finish runs once
            // per Load, and a finish that calls Load again keeps its new callbacks.
            Action finish = _finish;
            _finish = null;
            _progress = null;
            if (finish != null)
            {
                finish();
            }
        }

        private void ReadText(string name, string path, int version, Action<string> read)
        {
            // The local is declared first so the completion delegate can reach the downloader it
            // belongs to.
            Downloader<TextAsset> downloader = null;
            downloader = DownloadManager.instance.NewDownload<TextAsset>(DownloadManager.Pipe.P0, name, path, version, ThreadPriority.Normal, delegate(string n)
            {
                TextAsset asset = downloader.Get();
                // A missing asset is stored as an empty table, so it still advances the count.
                string text = asset != null ? asset.text : string.Empty;
                downloader.Unload(true);
                read(text);
            });
        }

        public string Get(ConfigLib lib)
        {
            return GetCur((uint)lib);
        }

        public string GetCur(uint id)
        {
            string text;
            return _tables.TryGetValue(id, out text) ? text : string.Empty;
        }

        public List<string> Parse(ConfigLib lib)
        {
            return ParseCur((uint)lib);
        }

        /// <summary>
        /// The table's non-empty lines, without line ends.
        /// </summary>
        public List<string> ParseCur(uint id)
        {
            return Lines(GetCur(id));
        }

        public bool Has(uint id)
        {
            return _tables.ContainsKey(id);
        }

        private static List<string> Lines(string text)
        {
            List<string> lines = new List<string>();
            foreach (string line in text.Split('\n'))
            {
                // Splitting on '\n' and trimming '\r' handles both line ends. Blank lines are
                // dropped but leading spaces are kept, so "a\r\n\r\n b" gives "a" and " b".
                string l = line.TrimEnd('\r');
                if (l.Trim().Length > 0)
                {
                    lines.Add(l);
                }
            }
            return lines;
        }
    }
}
