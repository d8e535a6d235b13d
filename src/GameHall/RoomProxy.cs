/*
 * Holds the parameters for entering a room, plus two static lookup tables read from config lists.
 * Send_EnterRoom_Info stores the ids and code, turns the signup fee into a match_signup value,
 * locks the UI, shows loading and sends "select game". InitGameInfo and InitRoomConfig rebuild
 * their tables from comma-separated lines, and the first line for each key wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GameHall {
    public class RoomProxy : PureMVC.Patterns.Proxy {
        public const string NAME = "RoomProxy";

        /// <summary>
        /// These tables are static, so every RoomProxy instance and classes such as RoomMediator
        /// read the same data.
        /// </summary>
        public static Dictionary<string, GameItemData> gameroomList = new Dictionary<string, GameItemData>();
        public static Dictionary<string, RoomConfigData> roomconfiglist = new Dictionary<string, RoomConfigData>();

        public string roomid;
        public string gameid;
        public string code;
        public string match_signup;
        public RoomProxy()
            : base(NAME)
        {
        }
        /// <summary>
        /// A positive fee such as "50" sets match_signup to "3", and zero or a negative number sets
        /// "1". An empty fee leaves match_signup as it was. A non-numeric fee throws in int.Parse
        /// before the UI is locked.
        /// </summary>
        public void Send_EnterRoom_Info(string _roomid, string _gameid, string _match_signup = "", string _code = "")
        {
            roomid = _roomid;
            gameid = _gameid;
            code = _code;
            if (_match_signup == string.Empty)
            {
                _match_signup = string.Empty;
            }
            else {
                if (int.Parse(_match_signup) > 0)
                {
                    match_signup = "3";
                }
                else
                {
                    match_signup = "1";
                }
            }
            Common.Console.LogWarning("进到这来了：：：：：：：：：Send_EnterRoom_Info");
            //Lock住，防误点操作  游戏
            UIMask.Instance.Lock(typeof(RoomMediator).Name, 40);
            UILoading.Instance.Show(typeof(RoomMediator).Name);
            SendNotification("select game");
            Common.Console.LogWarning("进到这来了：：：：：：：：：Commands.SELECT_GAME完事");
        }

        /// <summary>
        /// 读取场次信息
        /// </summary>
        public void InitGameInfo() {
            // Each line needs at least nine comma-separated fields, or indexing throws. The table
            // is cleared first, so a reload replaces it. For a repeated game_type, the first line
            // wins.
            List<string> gamelist = ConfigManager.instance.Parse(ConfigManager.ConfigLib.game_list);
            gameroomList.Clear();
            foreach (var item in gamelist)
            {
                item.Trim('\r');
                string[] temp = item.Split(',');
                GameItemData data = new GameItemData();
                data.game_type = temp[0];
                data.game_icon = temp[1];
                data.button_color = temp[2];
                data.game_state = temp[3];
                data.ui_pos = temp[4];
                data.game_csv = temp[5];
                data.game_name = temp[6].Trim();
                data.game_titel = temp[7].Trim();
                data.bk_name = temp[8].Trim();
                if (!gameroomList.ContainsKey(data.game_type))
                {
                    gameroomList.Add(data.game_type, data);
                }
            }
        }
        /// <summary>
        /// 读取游戏房间配置信息
        /// </summary>
        public void InitRoomConfig() {
            // Each line needs at least nine fields. The key is gameid followed by csv_name; when
            // the same pair repeats, the first line wins.
            List<string> gamelist = ConfigManager.instance.Parse(ConfigManager.ConfigLib.roomtype_list);
            roomconfiglist.Clear();
            foreach (var item in gamelist)
            {
                item.Trim('\r');
                string[] temp = item.Split(',');
                RoomConfigData data = new RoomConfigData();
                data.gameid = temp[0];
                data.iconbk = temp[1];
                data.icon = temp[2];
                data.btncolor = temp[3];
                data.ui_pos = temp[4];
                data.csv_name = temp[5];
                data.game_name = temp[6].Trim();
                data.game_ticp = temp[7].Trim();
                data.game_titel = temp[8].Trim();
                if (!roomconfiglist.ContainsKey(data.gameid + data.csv_name))
                {
                    roomconfiglist.Add(data.gameid + data.csv_name, data);
                }
            }
        }
    }

    /// <summary>
    /// 房间初始化数据结构体
    /// </summary>
    public class GameItemData
    {
        /// <summary>
        /// InitGameInfo fills every field except room_background, which keeps its empty default.
        /// </summary>
        public string game_type = string.Empty;
        public string game_icon = string.Empty;
        public string button_color = string.Empty;
        public string game_state = string.Empty;
        public string ui_pos = string.Empty;
        public string game_csv = string.Empty;
        public string game_name = string.Empty;
        public string bk_name = string.Empty;
        public string game_titel = string.Empty;
        public string room_background = string.Empty;
    }

    /// <summary>
    /// 房间配置信息
    /// </summary>
    public class RoomConfigData {
        /// <summary>
        /// InitRoomConfig fills these fields from roomtype_list lines, in the order they are
        /// declared here.
        /// </summary>
        public string gameid = string.Empty;
        public string iconbk = string.Empty;
        public string icon = string.Empty;
        public string btncolor = string.Empty;
        public string ui_pos = string.Empty;
        public string csv_name = string.Empty;
        public string game_name = string.Empty;
        public string game_ticp = string.Empty;
        public string game_titel = string.Empty;
    }
}
