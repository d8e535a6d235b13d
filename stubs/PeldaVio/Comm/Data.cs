// Replacement of the maker's communication library (not the original): the data that the library
// keeps for the hall (user, rooms, tables, matches, support-server lists). It is filled from the
// JSON state that the servers send (see GameClient.cs for the wire format) by Stores.Apply.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using LitJson;

namespace PeldaVio.Comm
{
    /// <summary>
    /// Fills the stores from a JSON object: each key names a store (a class below, or a state kept
    /// by GameClient), each value is an object of field values or, for a list store, an array of
    /// items.
    /// </summary>
    public static class Stores
    {
        public static void Apply(string json)
        {
            if (string.IsNullOrEmpty(json))
                return;
            JsonData data = JsonMapper.ToObject(json);
            if (!data.IsObject)
                return;
            foreach (string key in data.Keys)
            {
                JsonData val = data[key];
                switch (key)
                {
                    case "user": Fill(typeof(GameClient), null, val); GameClient.SetUser(); break;
                    case "client": if (GameClient.current != null) Fill(typeof(GameClient), GameClient.current, val); break;
                    case "confirm": GameClient.SetConfirm(val); break;
                    case "room": GameClient.SetCurRoom(val == null ? null : Make<GameRoom>(val)); break;
                    case "table": GameClient.SetTable(Make<GameTable>(val)); break;
                    case "match": GameClient.cur_match = val == null ? null : Make<MatchInfo>(val); break;
                    case "pregame": MyTableInfo.pre_game_result = val == null ? null : Make<PreGameResult>(val); break;
                    case "prematch": MatchInfo.pre_match_result = val == null ? null : Make<PreMatchResult>(val); break;
                    case "luckwheel": GameClient.luck_wheel = val == null ? null : Make<LuckWheel>(val); break;
                    case "champmatch": GameClient.CurMatchRoom().SetList(Make<List<ChampMatchObj>>(val)); break;
                    case "TaskList": TaskList.items = Make<List<TaskItem>>(val); break;
                    case "AwardList": AwardList.items = Make<List<AwardItem>>(val); break;
                    case "MatchTicketList": MatchTicketList.items = Make<List<MatchTicket>>(val); break;
                    case "RechargeItemList": RechargeItemList.rechargeItemList = Make<List<RechargeItem>>(val); break;
                    case "LuckCard": LuckCard.items = Make<List<LuckCardItem>>(val); break;
                    case "GameRoomList": GameRoomList.rooms = Make<List<GameRoom>>(val); break;
                    default:
                        Type t = Type.GetType("PeldaVio.Comm." + key);
                        if (t != null && val != null)
                            Fill(t, null, val);
                        break;
                }
            }
        }

        internal static T Make<T>(JsonData val)
        {
            return (T)Convert(val, typeof(T));
        }

        static object Convert(JsonData v, Type t)
        {
            if (v == null)
                return null;
            if (v.IsObject || v.IsArray)
                return JsonMapper.ToObject(v.ToJson(), t);
            object plain = v.IsString ? (string)v : v.IsBoolean ? (bool)v : v.IsDouble ? (double)v : v.IsLong ? (long)v : (object)(int)v;
            if (t.IsEnum)
                return Enum.ToObject(t, plain);
            return System.Convert.ChangeType(plain, t);
        }

        /// <summary>
        /// Sets the fields named in obj on target (static fields when target is null).
        /// </summary>
        internal static void Fill(Type t, object target, JsonData obj)
        {
            if (obj == null || !obj.IsObject)
                return;
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (string name in obj.Keys)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f == null || f.IsLiteral)
                    continue;
                JsonData v = obj[name];
                f.SetValue(target, Convert(v, f.FieldType));
            }
        }
    }

    public class LoginData
    {
        public string server_ip;
        public int server_port;
        public string username = string.Empty;
        public string userpsw = string.Empty;
        public int login_type;
        public string openid = string.Empty;
        public string access_token = string.Empty;
        public string machinecode = string.Empty;
        public int os_type;
        public int device_type;
    }

    public class GameMember
    {
        public int userid;
        public string username = string.Empty;
        public int userSex;
        public int head_img;
        public int money;
        public int[] game_info = new int[1];

        public int getCurMoney()
        {
            return money;
        }
    }

    public class TableSite
    {
        public int site;
        public GameMember m_player;
        public int g_start_part;
        public int g_next_action;
        public int g_end_action;
        public string action_value;

        public int getCurMoney()
        {
            return m_player == null ? 0 : m_player.money;
        }

        public void setActionValue(string value)
        {
            action_value = value;
        }
    }

    public class GameTable
    {
        public int tableId;
        public int site_count;
        public int my_site;
        public TableSite[] sites = new TableSite[0];

        /// <summary>
        /// Display site 0 is the user's own site, the others follow round the table.
        /// </summary>
        public TableSite GetTableSiteByDSite(int dsite)
        {
            if (site_count <= 0)
                return null;
            int site = (my_site + dsite) % site_count;
            foreach (TableSite ts in sites)
            {
                if (ts != null && ts.site == site)
                    return ts;
            }
            return null;
        }

        /// <summary>
        /// The seated users as text, site by site ("site:userid:name;..."), so callers see a change.
        /// </summary>
        public string GetTableInfo()
        {
            StringBuilder sb = new StringBuilder();
            foreach (TableSite ts in sites)
            {
                if (ts == null || ts.m_player == null)
                    continue;
                sb.Append(ts.site).Append(':').Append(ts.m_player.userid).Append(':').Append(ts.m_player.username).Append(';');
            }
            return sb.ToString();
        }
    }

    public class GameRoom
    {
        public string gameid = string.Empty;
        public int room_id;
        public string room_name = string.Empty;
        public int room_Type;
        public int site_count;
        public int base_score;
        public int room_grade;
        public int index;
        public int user_count;
        public int max_lose_win;
        public int match_join_cost;
        public int match_award_max;
        public int match_init_score;
        public int match_award_type;
        public string match_award_desc = string.Empty;
        public bool IsShow = true;

        /// <summary>
        /// Room types 2 (wheel match) and 4 (championship) are match rooms.
        /// </summary>
        public bool IsMatchRoom()
        {
            return room_Type == 2 || room_Type == 4;
        }
    }

    public class RoomTypeItem
    {
        public int room_type;
        public int site_count;
    }

    /// <summary>
    /// Rooms of every game: the hall server sends them all at login (the "GameRoomList" state).
    /// InitRoomList reads a game's rooms again from its room config text and makes it the current
    /// game, the one that the lookups without a game id answer for: one room a line,
    /// "room_id,room_name,room_Type,site_count,base_score,room_grade,max_lose_win,match_join_cost,
    /// match_award_max,match_init_score,match_award_type,match_award_desc" (fields after site_count
    /// may be left out). Lines starting with '#' and lines whose first field is not a number are
    /// skipped, so the room lines may sit in a larger config.
    /// </summary>
    public static class GameRoomList
    {
        public static bool show_online_count = true;
        internal static List<GameRoom> rooms = new List<GameRoom>();
        static string cur_gameid;

        public static void InitRoomList(string config, string gameid)
        {
            cur_gameid = gameid;
            rooms.RemoveAll(r => r.gameid == gameid);
            if (config == null)
                return;
            int index = 0;
            foreach (string raw in config.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#')
                    continue;
                string[] f = line.Split(',');
                int id;
                if (f.Length < 4 || !int.TryParse(f[0], out id))
                    continue;
                GameRoom r = new GameRoom();
                r.gameid = gameid;
                r.room_id = id;
                r.room_name = f[1];
                r.room_Type = Num(f, 2);
                r.site_count = Num(f, 3);
                r.base_score = Num(f, 4);
                r.room_grade = Num(f, 5);
                r.max_lose_win = Num(f, 6);
                r.match_join_cost = Num(f, 7);
                r.match_award_max = Num(f, 8);
                r.match_init_score = Num(f, 9);
                r.match_award_type = Num(f, 10);
                r.match_award_desc = f.Length > 11 ? f[11] : string.Empty;
                r.index = index++;
                rooms.Add(r);
            }
        }

        static int Num(string[] f, int i)
        {
            int v;
            return i < f.Length && int.TryParse(f[i], out v) ? v : 0;
        }

        public static GameRoom GetRoomById(string gameid, int room_id)
        {
            return rooms.Find(r => r.room_id == room_id && (gameid == null || r.gameid == gameid));
        }

        public static GameRoom GetRoomByIndex(int index)
        {
            return rooms.Find(r => r.gameid == cur_gameid && r.index == index);
        }

        public static List<GameRoom> GetGameRoomList(int room_type, int site_count)
        {
            return rooms.FindAll(r => r.gameid == cur_gameid && r.room_Type == room_type && r.site_count == site_count);
        }

        public static List<RoomTypeItem> GetRoomTypeList()
        {
            List<RoomTypeItem> list = new List<RoomTypeItem>();
            foreach (GameRoom r in rooms.FindAll(r => r.gameid == cur_gameid))
            {
                if (!list.Exists(t => t.room_type == r.room_Type && t.site_count == r.site_count))
                    list.Add(new RoomTypeItem { room_type = r.room_Type, site_count = r.site_count });
            }
            return list;
        }

        /// <summary>
        /// The room of that type with the highest base score that the user's money covers (ten
        /// times the base score), else the lowest one; -1 when the type has no room.
        /// </summary>
        public static int GetRecommendRoomId(string gameid, int room_type)
        {
            int money = GameClient.GetMyCurMoney();
            GameRoom best = null, lowest = null;
            foreach (GameRoom r in rooms)
            {
                if (r.room_Type != room_type || (gameid != null && r.gameid != gameid))
                    continue;
                if (lowest == null || r.base_score < lowest.base_score)
                    lowest = r;
                if (r.base_score * 10 <= money && (best == null || r.base_score > best.base_score))
                    best = r;
            }
            if (best == null)
                best = lowest;
            return best == null ? -1 : best.room_id;
        }
    }

    public class MatchInfo
    {
        internal static PreMatchResult pre_match_result;

        public GameRoom cur_game_room;
        public bool IsEnd;
        public int cur_gamecount;
        public int cur_difen;
        public int award_value;
        public int award_mult = 1;
        public int[] award_mult_base = new int[0];
        public string[] champion_windata = new string[0];
        public int[] last_paiming = new int[0];
        public int[] last_win_money = new int[0];
        public int[] last_win_pxie = new int[0];

        public static PreMatchResult GetPreMatchResult()
        {
            return pre_match_result;
        }
    }

    public class PreGameResult
    {
        public string gameid = string.Empty;
        public int room_id;
        public string room_name = string.Empty;
        public string game_name = string.Empty;
        public int site_count;
        public string[] user_name = new string[0];
        public int[] head_img = new int[0];
        public int[] win_money = new int[0];
    }

    public class PreMatchResult
    {
        public string gameid = string.Empty;
        public int room_id;
        public int LastRanking;
        public int win_money;
    }

    public static class MyTableInfo
    {
        internal static PreGameResult pre_game_result;
        public static int input_money;
        public static GameMember m_gmember = new GameMember();
        public static string reg_mobile = string.Empty;
        public static string[] user_position = new string[6];
        /// <summary>Rooms ("gameid,room_id") where relief money can be claimed now.</summary>
        public static string[] alms_rooms = new string[0];
        public static bool first_wx_share = true;
        /// <summary>Match tickets held, "gameid,room_id,count" each.</summary>
        public static string[] match_tickets = new string[0];

        public static PreGameResult GetPreGameResult()
        {
            return pre_game_result;
        }

        public static bool GetAlmsMoneyState(string gameid, int room_id)
        {
            return Array.IndexOf(alms_rooms, gameid + "," + room_id) >= 0;
        }

        /// <summary>
        /// Asks the server for the relief money; its answer comes as On_GetAlmsMoney.
        /// </summary>
        public static void StartGetAlmsMoney(bool show)
        {
            GameClient.SendRequest("GetAlmsMoney", show ? 1 : 0);
        }

        public static int GetMatchTicket(string gameid, int room_id)
        {
            string key = gameid + "," + room_id + ",";
            foreach (string t in match_tickets)
            {
                int n;
                if (t.StartsWith(key) && int.TryParse(t.Substring(key.Length), out n))
                    return n;
            }
            return 0;
        }

        public static bool IsFirstWxShare()
        {
            return first_wx_share;
        }

        public static void setAllMoney(int money)
        {
            GameClient.money = money;
            m_gmember.money = money;
        }
    }

    public class TaskItem
    {
        public int task_id;
        public string task_title = string.Empty;
        public int task_type;
        public int task_state;
        public int cur_value;
        public int max_value;
        public string gameid = string.Empty;
        public int room_id;
        public int ex_time;
        public int goods_id;
        public int shop_id;
        public int task_icon_id;
        public int task_icon_vesion;
    }

    public static class TaskList
    {
        internal static List<TaskItem> items = new List<TaskItem>();

        /// <summary>Tasks of that type; 0 gives all.</summary>
        public static List<TaskItem> GetTaskList(int task_type)
        {
            return task_type == 0 ? new List<TaskItem>(items) : items.FindAll(t => t.task_type == task_type);
        }
    }

    public class AwardItem
    {
        public int award_id;
        public string award_title = string.Empty;
        public int award_type;
        public int award_icon_id;
        public int award_icon_type;
        public int award_icon_vesion;
        public int goods_id;
        public int shop_id;
        public string get_time = string.Empty;
        public int ex_time;
        public int ex_pack_count;
        public int ex_pack_count_max;
        public string match_name = string.Empty;
        public int match_ranking;
        public string match_start_time = string.Empty;
        public int req_mobile;
    }

    public static class AwardList
    {
        internal static List<AwardItem> items = new List<AwardItem>();
        public static int share_award_money;

        /// <summary>Awards of that type; 0 gives all.</summary>
        public static List<AwardItem> GetAwardList(int award_type)
        {
            return award_type == 0 ? new List<AwardItem>(items) : items.FindAll(a => a.award_type == award_type);
        }
    }

    public class MatchTicket
    {
        public int ticket_id;
        public string ticket_title = string.Empty;
        public string gameid = string.Empty;
        public int room_id;
        public int award_type;
        public int award_top;
        public int can_rebuy;
        public int match_close;
        public string match_req;
        public string match_time = string.Empty;
        public int ex_time;
    }

    public static class MatchTicketList
    {
        internal static List<MatchTicket> items = new List<MatchTicket>();

        /// <summary>
        /// The tickets sorted: 0 by ticket id, 1 by expiry, 2 by room.
        /// </summary>
        public static List<MatchTicket> GetMatchTicketList(int sort_type)
        {
            List<MatchTicket> list = new List<MatchTicket>(items);
            if (sort_type == 1)
                list.Sort((a, b) => a.ex_time.CompareTo(b.ex_time));
            else if (sort_type == 2)
                list.Sort((a, b) => a.room_id.CompareTo(b.room_id));
            else
                list.Sort((a, b) => a.ticket_id.CompareTo(b.ticket_id));
            return list;
        }
    }

    public class Match_Award_Item
    {
        public int mc_start;
        public int mc_end;
        public int aw_type;
        public int aw_value;
        public string aw_desc = string.Empty;
    }

    public class ChampMatch_Ranking
    {
        public int my_ranking;
        public int my_score;
        public int live_count;
        public int rise_ranking;
        public int rise_score;
        public int cur_difen;
        public int cur_part_round;
        public int cur_round_gamecount;
        public int left_tablecount;
        public int[] table_ranking = new int[0];
    }

    /// <summary>
    /// A championship match. Times are seconds; start/sign-up/part times are absolute (seconds
    /// since 1970, UTC) as the server sends them, and the Get* methods give what is left from now.
    /// </summary>
    public class ChampMatchObj
    {
        public int match_id;
        public string match_name = string.Empty;
        public string gameid = string.Empty;
        public string match_start_time = string.Empty;
        public long start_time;
        public long signup_start_time;
        public long part_start_time;
        public int match_time_long;
        public ChampMatch_State match_state;
        public UserChMatch_State user_mstate;
        public bool can_show_award_ranking;
        public string adbann_setting = string.Empty;
        public string award_desc = string.Empty;
        public string bm_notify = string.Empty;
        public int bm_state;
        public int bm_type;
        public int bm_value;
        public int bm_user_count;
        public int set_to_top;
        public int[][] rule_set = new int[0][];
        public List<Match_Award_Item> awarditemList = new List<Match_Award_Item>();
        public ChampMatch_Ranking champmatch_Ranking = new ChampMatch_Ranking();

        static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public int GetStartLeaveTime()
        {
            return (int)(start_time - Now());
        }

        /// <summary>Seconds until sign-up opens, 0 while it is open, negative once the match started.</summary>
        public int GetSignUpLeaveTime()
        {
            long now = Now();
            return now < signup_start_time ? (int)(signup_start_time - now) : now < start_time ? 0 : (int)(start_time - now);
        }

        /// <summary>Minutes from sign-up opening to the start.</summary>
        public int GetStartSignUpTime()
        {
            return (int)((start_time - signup_start_time) / 60);
        }

        public int GetGamePartStartTime()
        {
            return (int)(part_start_time - Now());
        }

        public int GetMatchTimeLong()
        {
            return match_time_long;
        }
    }

    /// <summary>
    /// The championship matches of the hall; requests go to the game server and the answers come
    /// back as general messages (On_ChampMatchList, On_ChampMatchView, ...).
    /// </summary>
    public class MatchRoom
    {
        List<ChampMatchObj> list = new List<ChampMatchObj>();
        internal int cur_match_id = -1;

        internal void SetList(List<ChampMatchObj> matches)
        {
            if (matches == null)
                return;
            foreach (ChampMatchObj m in matches)
            {
                int i = list.FindIndex(o => o.match_id == m.match_id);
                if (i >= 0)
                    list[i] = m;
                else
                    list.Add(m);
            }
        }

        public List<ChampMatchObj> GetChampMatchList()
        {
            return list;
        }

        public ChampMatchObj GetMatchObj(int match_id)
        {
            return list.Find(m => m.match_id == match_id);
        }

        public ChampMatchObj GetCurChampMatchObj()
        {
            return GetMatchObj(cur_match_id);
        }

        public string GetCurGameId()
        {
            ChampMatchObj m = GetCurChampMatchObj();
            return m != null ? m.gameid : GlobalVar.GAME_ID;
        }

        public void UpdateChampMatchList()
        {
            GameClient.SendRequest("ChampMatchList");
        }

        public void ViewChampMatch(int match_id)
        {
            GameClient.SendRequest("ChampMatchView", match_id);
        }

        public void ClickMatchSignUp(int match_id, string tickets)
        {
            GameClient.SendRequest("ChampMatchSignUp", match_id, tickets);
        }

        public void ClickMatchQuit(int match_id)
        {
            GameClient.SendRequest("ChampMatchQuit", match_id);
        }

        public void ClickMatchGiveUp(int match_id)
        {
            GameClient.SendRequest("ChampMatchGiveUp", match_id);
        }

        public void LoginMatch(int match_id)
        {
            cur_match_id = match_id;
            GameClient.SendRequest("ChampMatchLogin", match_id);
        }
    }

    public class LuckWheel
    {
        public int wh_type;
        public int award_type;
        public int cur_value;
        public int gamecount;
        public int final_award;

        public int GetFinalAward()
        {
            return final_award;
        }
    }

    public class LuckCardItem
    {
        public int item_id;
        public int item_type;
        public int item_value;
    }

    public static class LuckCard
    {
        internal static List<LuckCardItem> items = new List<LuckCardItem>();

        public static List<LuckCardItem> GetLuckCardItemList()
        {
            return items;
        }

        public static LuckCardItem GetLuckCardItemById(int id)
        {
            return items.Find(i => i.item_id == id);
        }

        /// <summary>
        /// Tells the server that the card shown was taken.
        /// </summary>
        public static void OnGetLuckCardOk()
        {
            GameClient.SendRequest("GetLuckCardOk");
        }
    }

    public static class ShareGift
    {
        public static bool has_award;
        public static int award_type;
        public static int award_value;
    }

    public static class UserReCall
    {
        public static int recall_state;
        public static int recall_ucount;
        public static int award_type;
        public static int[] aword_ucount = new int[0];
        public static int[] aword_value = new int[0];
        public static int[] get_aword_state = new int[0];
    }

    public class RechargeItem
    {
        public int pay_value;
        public int get_money;
        public int send_money;
        public string econ_money;
    }

    public static class RechargeItemList
    {
        public static bool Is_IOS_Cz;
        public static List<RechargeItem> rechargeItemList;

        /// <summary>
        /// The first item whose money covers the value asked for, else the last one.
        /// </summary>
        public static int GetCurRecommendIndex(int money)
        {
            if (rechargeItemList == null || rechargeItemList.Count == 0)
                return -1;
            for (int i = 0; i < rechargeItemList.Count; i++)
            {
                if (rechargeItemList[i].get_money + rechargeItemList[i].send_money >= money)
                    return i;
            }
            return rechargeItemList.Count - 1;
        }
    }

    public class Recharge_Match_Task
    {
    }
}
