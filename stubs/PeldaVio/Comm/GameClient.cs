// Replacement of the maker's communication library (not the original): the game-server client that
// the hall's GameClient extends, and the ClientMessage base that receives what it reads.
//
// Wire format (the server stand-in, stubs/GameServer, speaks the same):
// - TCP; every message is one frame: a 4-byte big-endian length, then that many bytes of UTF-8 text.
// - A general message is "Method^argc^flags^arg1^...": flags has one char per argument, '0' for an
//   int and '1' for a string; argc 0 is written "Method^0^". No argument may hold '^'.
// - A table message is "T<tableid>|<general message>", e.g. "T5|On_MessageFromClient^1^1^F0102".
// - A state message is "#<json object>": each key names data that the library keeps (see
//   Stores.Apply in Data.cs): "user" (static fields of GameClient: userid, username, md5psw,
//   head_img, money, hall_userinfo, score_para, has_exchange_reco, paidui_state, play_time,
//   part_end, can_init_table), "client" (isreconn_game, onebase_score), "room" (a GameRoom or
//   null), "table" (a GameTable with its sites, or null when the user left the table), "match",
//   "pregame", "prematch", "luckwheel", "champmatch" (a list of ChampMatchObj), "confirm"
//   ({"id":..,"param":..,"msg":..} or null), the list stores "TaskList", "AwardList",
//   "MatchTicketList", "RechargeItemList", "LuckCard", "GameRoomList" (every game's GameRooms,
//   sent at the hall login), and any static store by its class name
//   ("MyTableInfo", "ShareGift", "UserReCall", "AwardList", ...) as an object of field values.
// Server to client: general messages go to ClientMessage.On_ClientMsgEvent, table messages to
// On_TableMsgEvent (Init_TableMsgEvent before the first one of a table) and to the table's TableWin,
// state messages are applied before the messages that follow them.
// Client to server, general messages: LoginHall(login_type, username, userpsw, openid,
// access_token, machinecode, os_type, device_type), LogoutHall, LoginRoom(gameid, room_id, kind,
// code) (kind 0 normal, 5 friend room with its code, else the match sign-up mode), LogoutRoom,
// SiteDown(site, invite_code), TableInput(input, g_start), MatchSignUp(mode), MatchPaidui,
// MatchQuit, MatchGiveUp, ChampMatchCmd(cmd), ChampMatchList, ChampMatchView(id),
// ChampMatchSignUp(id, tickets), ChampMatchQuit(id), ChampMatchGiveUp(id), ChampMatchLogin(id),
// ConfirmDlg(id, param, option), ViewPreResultOk, ReturnToGameStart, FlushMoney(kind),
// SaveUserPosition(6 strings), GetAlmsMoney(show), GetLuckCardOk; and play actions as table
// messages "T<tableid>|<action>" (e.g. "T5|B23").
// When the connection drops without a logout, the client gets On_ConnectClose(1 inside a room,
// else 0) and connect failures On_MessageBox(connectfail, ...). ReLoginGameServer (and
// ReStartLoginGameRoom while the link is down) connects again, logs in with the last login and
// into the current room; that hall login's On_LoginHallOk is not passed on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace PeldaVio.Comm
{
    public abstract class ClientMessage
    {
        public abstract void On_ClientMsgEvent(string msg);
        public abstract void On_TableMsgEvent(int tableid, string msg);
        public abstract void Init_TableMsgEvent(int tableid);
    }

    /// <summary>
    /// Length-prefixed UTF-8 frames on a stream.
    /// </summary>
    public static class Frame
    {
        public static void Write(Stream s, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            byte[] buf = new byte[4 + body.Length];
            buf[0] = (byte)(body.Length >> 24);
            buf[1] = (byte)(body.Length >> 16);
            buf[2] = (byte)(body.Length >> 8);
            buf[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, buf, 4, body.Length);
            s.Write(buf, 0, buf.Length);
            s.Flush();
        }

        /// <summary>
        /// The next frame, or null at the end of the stream.
        /// </summary>
        public static string Read(Stream s)
        {
            byte[] head = ReadAll(s, 4);
            if (head == null)
                return null;
            int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (len < 0)
                throw new IOException("bad frame length");
            byte[] body = ReadAll(s, len);
            if (body == null)
                return null;
            return Encoding.UTF8.GetString(body);
        }

        static byte[] ReadAll(Stream s, int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0)
                    return null;
                got += r;
            }
            return buf;
        }

        /// <summary>
        /// "Method^argc^flags^args": ints get flag '0', everything else '1'.
        /// </summary>
        public static string Message(string method, params object[] args)
        {
            StringBuilder sb = new StringBuilder(method);
            StringBuilder flags = new StringBuilder();
            foreach (object a in args)
                flags.Append(a is int ? '0' : '1');
            sb.Append('^').Append(args.Length).Append('^').Append(flags);
            foreach (object a in args)
                sb.Append('^').Append(a == null ? string.Empty : a.ToString().Replace('^', ' '));
            return sb.ToString();
        }
    }

    public abstract class GameClient
    {
        internal static GameClient current;

        public static int[] hall_userinfo = new int[12];
        public static int[] score_para = new int[0];
        public static bool has_exchange_reco;
        static int userid;
        static string username = string.Empty;
        static string md5psw = string.Empty;
        static int head_img;
        internal static int money;
        static int paidui_state;
        static int play_time;
        static bool part_end = true;
        static bool can_init_table = true;
        static int net_state;
        static GameRoom cur_room;
        static GameRoom pre_room;
        internal static MatchInfo cur_match;
        internal static LuckWheel luck_wheel;
        static GameTable cur_table;

        public int isreconn_game;
        public int onebase_score;
        public MatchRoom curMatchRoom = new MatchRoom();
        protected ClientMessage m_clientMessage;
        protected int autoexit_timer;

        internal ClientMessage Messages
        {
            get { return m_clientMessage; }
        }

        readonly Dictionary<int, GameTable> tables = new Dictionary<int, GameTable>();
        readonly Dictionary<int, TableWin> tablewins = new Dictionary<int, TableWin>();
        readonly Queue<string> incoming = new Queue<string>();
        readonly List<string> pending = new List<string>();
        readonly string start_host;
        readonly int start_port;
        TcpClient tcp;
        NetworkStream stream;
        LoginData login_data;
        volatile bool connected;
        int session;
        bool rejoin;

        const string CLOSED = "\0closed";
        const string CONNECT_FAIL = "\0fail";

        /// <summary>
        /// startinfo is the login server's address, "host:port"; a login's LoginData may name
        /// another one.
        /// </summary>
        public GameClient(string startinfo)
        {
            current = this;
            start_host = "127.0.0.1";
            if (!string.IsNullOrEmpty(startinfo))
            {
                int c = startinfo.LastIndexOf(':');
                start_host = c > 0 ? startinfo.Substring(0, c) : startinfo;
                if (c > 0)
                    int.TryParse(startinfo.Substring(c + 1), out start_port);
            }
        }

        public abstract void showConfirmDlg(int dlg_id, string paramVal, string msg);
        public abstract void closeConfirmDlg();
        public abstract void printDebugMsg(string msg);
        public abstract TableWin getNewTableWin(GameTable gtable);
        public abstract string GetNotifyText(string keyid);

        public virtual void clickConfirmDlg(int dlg_id, string paramVal, int option)
        {
            Send(Frame.Message("ConfirmDlg", dlg_id, paramVal, option));
        }

        #region connection

        /// <summary>
        /// Connects (on the reader thread) and logs into the hall with the data given.
        /// </summary>
        public void LoginHall(LoginData data)
        {
            isreconn_game = 0;
            Connect(data);
        }

        void Connect(LoginData data)
        {
            Disconnect();
            login_data = data;
            string host = string.IsNullOrEmpty(data.server_ip) ? start_host : data.server_ip;
            int port = data.server_port > 0 ? data.server_port : start_port;
            int mysession;
            lock (pending)
            {
                mysession = ++session;
                pending.Clear();
                pending.Add(Frame.Message("LoginHall", data.login_type, data.username, data.userpsw, data.openid,
                    data.access_token, data.machinecode, data.os_type, data.device_type));
                rejoin = isreconn_game != 0 && cur_room != null;
                if (rejoin)
                    pending.Add(Frame.Message("LoginRoom", cur_room.gameid, cur_room.room_id, 0, string.Empty));
            }
            Thread t = new Thread(() => Run(host, port, mysession));
            t.IsBackground = true;
            t.Name = "GameClient";
            t.Start();
        }

        void Run(string host, int port, int mysession)
        {
            TcpClient c = new TcpClient();
            NetworkStream s;
            try
            {
                c.Connect(host, port);
                s = c.GetStream();
                lock (pending)
                {
                    if (mysession != session)
                    {
                        c.Close();
                        return;
                    }
                    tcp = c;
                    stream = s;
                    connected = true;
                    foreach (string m in pending)
                        Frame.Write(s, m);
                    pending.Clear();
                }
            }
            catch (Exception e)
            {
                c.Close();
                Enqueue(mysession, CONNECT_FAIL + e.Message);
                return;
            }
            try
            {
                string frame;
                while ((frame = Frame.Read(s)) != null)
                    Enqueue(mysession, frame);
            }
            catch (Exception)
            {
            }
            Enqueue(mysession, CLOSED);
        }

        void Enqueue(int mysession, string frame)
        {
            lock (incoming)
            {
                if (mysession == session)
                    incoming.Enqueue(frame);
            }
        }

        void Disconnect()
        {
            lock (pending)
            {
                session++;
                connected = false;
                pending.Clear();
                if (tcp != null)
                    tcp.Close();
                tcp = null;
                stream = null;
            }
            lock (incoming)
                incoming.Clear();
        }

        /// <summary>
        /// Sends one frame; before the connection is up it waits in line.
        /// </summary>
        protected void Send(string msg)
        {
            lock (pending)
            {
                if (stream == null)
                {
                    if (login_data != null)
                        pending.Add(msg);
                    return;
                }
                try
                {
                    Frame.Write(stream, msg);
                }
                catch (Exception e)
                {
                    printDebugMsg("send failed: " + e.Message);
                }
            }
        }

        internal static void SendRequest(string method, params object[] args)
        {
            if (current != null)
                current.Send(Frame.Message(method, args));
        }

        /// <summary>
        /// Hands on what the reader thread queued; call it from the main loop.
        /// </summary>
        public void Pump()
        {
            while (true)
            {
                string frame;
                lock (incoming)
                {
                    if (incoming.Count == 0)
                        return;
                    frame = incoming.Dequeue();
                }
                try
                {
                    Dispatch(frame);
                }
                catch (Exception e)
                {
                    printDebugMsg("message failed: " + frame + " " + e);
                }
            }
        }

        void Dispatch(string frame)
        {
            if (frame == CLOSED)
            {
                connected = false;
                lock (pending)
                {
                    stream = null;
                    tcp = null;
                }
                m_clientMessage.On_ClientMsgEvent(Frame.Message("On_ConnectClose", cur_room != null ? 1 : 0));
            }
            else if (frame.StartsWith(CONNECT_FAIL))
            {
                m_clientMessage.On_ClientMsgEvent(Frame.Message("On_MessageBox", (int)MessageBoxType.connectfail, 0, "-",
                    frame.Substring(CONNECT_FAIL.Length), "-", cur_room != null ? "1" : "0"));
            }
            else if (frame.StartsWith("#"))
            {
                Stores.Apply(frame.Substring(1));
            }
            else if (rejoin && frame.StartsWith("On_LoginHallOk^"))
            {
                // A reconnect's hall login: the room login sent after it answers (On_LoginOk).
                rejoin = false;
            }
            else if (frame.StartsWith("T"))
            {
                int bar = frame.IndexOf('|');
                int tableid;
                if (bar < 0 || !int.TryParse(frame.Substring(1, bar - 1), out tableid))
                    return;
                OnTableMessage(tableid, frame.Substring(bar + 1));
            }
            else
            {
                // The match that the server logs the user into is the current one, also when the
                // server does so unasked (a program started anew, back in the room of a kept table).
                if (frame.StartsWith("On_ChampMatchLoginOk^"))
                    curMatchRoom.cur_match_id = int.Parse(frame.Split('^')[3]);
                m_clientMessage.On_ClientMsgEvent(frame);
            }
        }

        void OnTableMessage(int tableid, string msg)
        {
            TableWin win;
            if (!tablewins.TryGetValue(tableid, out win))
            {
                m_clientMessage.Init_TableMsgEvent(tableid);
                GameTable t;
                if (!tables.TryGetValue(tableid, out t))
                {
                    t = new GameTable();
                    t.tableId = tableid;
                    tables[tableid] = t;
                }
                win = getNewTableWin(t);
                tablewins[tableid] = win;
            }
            if (win != null)
                win.OnTableMessage(msg);
            m_clientMessage.On_TableMsgEvent(tableid, msg);
        }

        /// <summary>
        /// Sends a play action of the current table.
        /// </summary>
        public void PlayAction(int tableid, string msg)
        {
            if (tableid <= 0 && cur_table != null)
                tableid = cur_table.tableId;
            Send("T" + tableid + "|" + msg);
        }

        public void LogoutHall()
        {
            if (login_data != null && stream != null)
                Send(Frame.Message("LogoutHall"));
            login_data = null;
            Disconnect();
            userid = 0;
            username = md5psw = string.Empty;
            hall_userinfo = new int[hall_userinfo.Length];
            cur_room = null;
            cur_table = null;
            tables.Clear();
            tablewins.Clear();
        }

        #endregion

        #region state from the server

        internal static MatchRoom CurMatchRoom()
        {
            return current != null ? current.curMatchRoom : new MatchRoom();
        }

        internal static void SetCurRoom(GameRoom room)
        {
            if (cur_room != null && (room == null || room.room_id != cur_room.room_id || room.gameid != cur_room.gameid))
                pre_room = cur_room;
            cur_room = room;
        }

        internal static void SetTable(GameTable table)
        {
            if (table == null)
            {
                if (cur_table != null && current != null)
                {
                    current.tables.Remove(cur_table.tableId);
                    current.tablewins.Remove(cur_table.tableId);
                }
                cur_table = null;
                return;
            }
            cur_table = table;
            if (current != null)
            {
                current.tables[table.tableId] = table;
                TableWin win;
                if (current.tablewins.TryGetValue(table.tableId, out win) && win != null)
                    win.gtable = table;
            }
        }

        internal static void SetUser()
        {
            MyTableInfo.m_gmember.userid = userid;
            MyTableInfo.m_gmember.username = username;
            MyTableInfo.m_gmember.head_img = head_img;
            MyTableInfo.m_gmember.money = money;
            if (hall_userinfo.Length > 4)
                MyTableInfo.m_gmember.userSex = hall_userinfo[4];
        }

        internal static void SetConfirm(JsonData val)
        {
            if (current == null)
                return;
            if (val == null)
                current.closeConfirmDlg();
            else
                current.showConfirmDlg((int)val["id"], (string)val["param"], (string)val["msg"]);
        }

        #endregion

        #region user

        public string GetMyUserName()
        {
            return username;
        }

        public string GetMyUserId()
        {
            return userid.ToString();
        }

        public string GetMyMd5UserPsw()
        {
            return md5psw;
        }

        /// <summary>
        /// "userid,username,money,hall_userinfo..." of the logged-in user.
        /// </summary>
        public string getMyUserInfo()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(userid).Append(',').Append(username).Append(',').Append(money);
            foreach (int v in hall_userinfo)
                sb.Append(',').Append(v);
            return sb.ToString();
        }

        public static int GetMyCurMoney()
        {
            return money;
        }

        public static int GetMyHeadImage()
        {
            return head_img;
        }

        public static bool CheckUserPswIsMd5(string psw)
        {
            if (psw == null || psw.Length != 32)
                return false;
            foreach (char c in psw)
            {
                if (!Uri.IsHexDigit(c))
                    return false;
            }
            return true;
        }

        public static bool IsConnectionOk()
        {
            return current != null && current.connected;
        }

        public static void SetNetWorkState(int state)
        {
            net_state = state;
        }

        public static LuckWheel GetLuckWheel()
        {
            return luck_wheel;
        }

        #endregion

        #region rooms and tables

        public void startLoginGameRoom(string gameid, int room_id)
        {
            startLoginGameRoom(gameid, room_id, 0, string.Empty);
        }

        public void startLoginGameRoom(string gameid, int room_id, int match_signup)
        {
            startLoginGameRoom(gameid, room_id, match_signup, string.Empty);
        }

        public void startLoginGameRoom(string gameid, int room_id, int kind, string code)
        {
            GlobalVar.GAME_ID = gameid;
            Send(Frame.Message("LoginRoom", gameid, room_id, kind, code ?? string.Empty));
        }

        /// <summary>
        /// Logs into the current room again; when the connection is down, connects again first.
        /// </summary>
        public void ReStartLoginGameRoom()
        {
            if (stream == null)
                ReLoginGameServer(1, 0);
            else if (cur_room != null)
                startLoginGameRoom(cur_room.gameid, cur_room.room_id);
        }

        public void LogoutGameRoom()
        {
            Send(Frame.Message("LogoutRoom"));
            SetTable(null);
            SetCurRoom(null);
            paidui_state = 0;
        }

        /// <summary>
        /// Connects again with the last login and, when inside a room, logs into it again;
        /// isreconn_game stays 1 until the server's state clears it.
        /// </summary>
        public void ReLoginGameServer(int relogin, int flags)
        {
            if (login_data == null)
                return;
            isreconn_game = 1;
            Connect(login_data);
        }

        public static GameRoom GetCurGameRoom()
        {
            return cur_room;
        }

        public static GameRoom GetPreGameRoom()
        {
            return pre_room != null ? pre_room : cur_room;
        }

        public static GameTable GetCurGameTable()
        {
            return cur_table;
        }

        public GameTable getGameTable(int tableid)
        {
            GameTable t;
            return tables.TryGetValue(tableid, out t) ? t : null;
        }

        public bool tableWinIsShow()
        {
            return cur_table != null && tablewins.ContainsKey(cur_table.tableId);
        }

        public static TableSite getMyPlaySite()
        {
            return cur_table != null ? cur_table.GetTableSiteByDSite(0) : null;
        }

        public void SiteDown(int site, string invite_code)
        {
            Send(Frame.Message("SiteDown", site, invite_code ?? string.Empty));
        }

        public void SetTableInput(int input, int g_start)
        {
            Send(Frame.Message("TableInput", input, g_start));
        }

        public static void sendPlayAction(string msg)
        {
            if (current != null)
                current.PlayAction(0, msg);
        }

        public static int GetCurrentPlayTime()
        {
            return play_time;
        }

        public static bool IsPartEnd()
        {
            return part_end;
        }

        public static bool CanInitToBankTable()
        {
            return can_init_table;
        }

        /// <summary>
        /// Whether to leave the table when the part ends (end action 3), as the table action B2.
        /// </summary>
        public static void SetExitPartState(bool exit)
        {
            TableSite ts = getMyPlaySite();
            if (ts != null)
                ts.g_end_action = exit ? 3 : 0;
            sendPlayAction("B2" + (exit ? 3 : 0));
        }

        public static void SetExitAfterPartEnd(bool exit)
        {
            SetExitPartState(exit);
        }

        public static void ReturnToGameStart()
        {
            SendRequest("ReturnToGameStart");
        }

        public static void SetViewPreResultOk()
        {
            MyTableInfo.pre_game_result = null;
            MatchInfo.pre_match_result = null;
            SendRequest("ViewPreResultOk");
        }

        public int GetCurPaiduiState()
        {
            return paidui_state;
        }

        #endregion

        #region matches

        public static MatchInfo GetCurMatchInfo()
        {
            return cur_match;
        }

        public void ClickMatchSignUp(int mode)
        {
            Send(Frame.Message("MatchSignUp", mode));
        }

        public void StartMatchPaidui()
        {
            paidui_state = (int)PaiDuiState.Wait;
            Send(Frame.Message("MatchPaidui"));
        }

        public static void ClickQuitMatch()
        {
            SendRequest("MatchQuit");
        }

        public static void ClickGiveUpMatch()
        {
            SendRequest("MatchGiveUp");
        }

        public void ExeChampMatchCmd(string cmd)
        {
            Send(Frame.Message("ChampMatchCmd", cmd));
        }

        public void CloseChampMatchRoom()
        {
            LogoutGameRoom();
        }

        #endregion
    }
}
