// Game-server stand-in (not the game's server): the hall/login server. One Session a client
// connection; it answers the general messages of stubs/PeldaVio/Comm/GameClient.cs (LoginHall,
// LoginRoom, SiteDown, FlushMoney, matches ...) with state messages and the methods of the client's
// ClientMessageEvent, and hands table messages "T<id>|<action>" to the user's table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace GameServer
{
    public class Session
    {
        // MessageBoxType values of the client (stubs/PeldaVio/Comm/Enums.cs).
        public const int LoginHallFail = 2, LoginRoomFail = 3, DuplicateLogin = 9, ShowLuckyCard = 33;

        readonly TcpClient tcp;
        Stream stream;
        public Account User;
        public Room Room;
        public Table Table;
        /// <summary>Wheel match of the room: sign-up mode while signed up, hands played, score.</summary>
        public int MatchMode, MatchHands, MatchScore;
        /// <summary>The user's last won Mahjong hand of the wheel match (its first hand until it wins): fans, winning tile, tiles.</summary>
        public string[] MatchWin = new string[0];
        /// <summary>The wheel match was paid with a ticket (else with its fee).</summary>
        public bool MatchTicket;

        public Session(TcpClient c)
        {
            tcp = c;
        }

        public void Run()
        {
            stream = tcp.GetStream();
            try
            {
                string frame;
                while ((frame = Program.ReadFrame(stream)) != null)
                {
                    lock (Program.Sync)
                    {
                        try { Handle(frame); }
                        catch (Exception e) { Program.Log("message failed: " + frame + " " + e); }
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                lock (Program.Sync)
                    Close();
            }
        }

        /// <summary>Sends one frame; a dead connection is dropped quietly.</summary>
        public void Send(string frame)
        {
            try
            {
                lock (tcp)
                    Program.WriteFrame(stream, frame);
            }
            catch (Exception)
            {
            }
        }

        public void Call(string method, params object[] args)
        {
            Send(Program.Msg(method, args));
        }

        public void State(Dictionary<string, object> state)
        {
            Send("#" + Account.Json(state));
        }

        public void SendUser()
        {
            if (User != null)
                State(User.UserState());
        }

        void Close()
        {
            if (Table == null || !Table.Keep(this))
                LeaveRoom();
            if (User != null && User.Online == this)
                User.Online = null;
            Program.Log((User != null ? User.Name : "client") + " disconnected");
        }

        void Handle(string frame)
        {
            if (frame.StartsWith("T"))
            {
                int bar = frame.IndexOf('|');
                Program.Log((User != null ? User.Name : "?") + " table " + frame);
                if (bar > 0 && Table != null)
                    Table.Action(this, frame.Substring(bar + 1));
                else if (bar > 0 && Room != null && !Room.IsMatch() && frame.Substring(bar + 1).StartsWith("Y"))
                    SiteDown();
                return;
            }
            string method = frame.Split('^')[0];
            string[] a = Program.Args(frame);
            Program.Log((User != null ? User.Name : "?") + " " + (method == "LoginHall" ? "LoginHall type " + a[0] + " name " + a[1] : frame));
            if (method != "LoginHall" && User == null)
                return;
            switch (method)
            {
                case "LoginHall": LoginHall(a); break;
                case "LogoutHall": LeaveRoom(); User.Online = null; User = null; tcp.Close(); break;
                case "LoginRoom": LoginRoom(a[0], Int(a, 1), Int(a, 2)); break;
                case "LogoutRoom": LeaveRoom(); break;
                case "SiteDown": SiteDown(); break;
                case "FlushMoney": SendUser(); break;
                case "GetAlmsMoney": AlmsMoney(); break;
                case "GetLuckCardOk": LuckCardOk(); break;
                case "MatchSignUp": MatchSignUp(Int(a, 0)); break;
                case "MatchPaidui": Matches.Queue(this); break;
                case "MatchQuit": case "MatchGiveUp": MatchQuit(method); break;
                case "ChampMatchList": case "ChampMatchView": case "ChampMatchSignUp": case "ChampMatchQuit":
                case "ChampMatchGiveUp": case "ChampMatchLogin": case "ChampMatchCmd":
                    Matches.Champ(this, method, a); break;
                case "ViewPreResultOk": User.PreGame = null; State(new Dictionary<string, object> { { "pregame", null }, { "prematch", null } }); break;
            }
        }

        static int Int(string[] a, int i)
        {
            int v;
            return i < a.Length && int.TryParse(a[i], out v) ? v : 0;
        }

        /// <summary>
        /// login_type 0: name and password; 1: the guest account of the machine code; 3 (QQ) and 4
        /// (WeChat): the account of the sign-in's openid, first named by its nickname.
        /// </summary>
        void LoginHall(string[] a)
        {
            int type = Int(a, 0);
            string name = a.Length > 1 ? a[1] : string.Empty, psw = a.Length > 2 ? a[2] : string.Empty;
            Account acc = null;
            if (type == 0)
            {
                acc = Account.Find(name);
                if (acc == null || !acc.CheckPassword(psw))
                {
                    Call("On_MessageBox", LoginHallFail, 0, "Login failed", acc == null ? "No account named " + name + "." : "Wrong password.", "0", "-");
                    Call("On_LoginFail", 0, "wrong name or password");
                    return;
                }
            }
            else if (type == 1)
            {
                string machine = a.Length > 5 && a[5].Length > 0 ? a[5] : "no machine code";
                acc = Account.All.Find(x => x.Machine == machine);
                if (acc == null)
                {
                    acc = Account.Create("Guest" + (Account.All.Count + 1), Program.Rnd.Next(100000, 999999).ToString());
                    acc.Machine = machine;
                }
            }
            else if ((type == 3 || type == 4) && a.Length > 3 && a[3].Length > 0)
            {
                acc = Account.All.Find(x => x.OpenId == a[3]);
                if (acc == null)
                {
                    acc = Account.Create(name.Length > 1 && Account.Find(name) == null ? name : "SignIn" + (Account.All.Count + 1), Program.Rnd.Next(100000, 999999).ToString());
                    acc.OpenId = a[3];
                }
            }
            else
            {
                Call("On_MessageBox", LoginHallFail, 0, "Login failed", "Unknown login type.", "0", "-");
                return;
            }
            if (acc.Online != null && acc.Online != this)
            {
                acc.Online.Call("On_MessageBox", DuplicateLogin, 0, "Logged out", "The account logged in elsewhere.", "0", "-");
                if (acc.Online.Table == null || !acc.Online.Table.Keep(acc.Online))
                    acc.Online.LeaveRoom();
                acc.Online.User = null;
            }
            User = acc;
            acc.Online = this;
            Dictionary<string, object> st = acc.UserState();
            st["client"] = new Dictionary<string, object> { { "isreconn_game", 0 } };
            st["GameRoomList"] = Rooms.All;
            State(st);
            Call("SaveLoginUserInfo", acc.Name, acc.Id, acc.Password, Program.Md5(acc.Password));
            Table kept = Table.Kept(acc, null);
            Call("On_LoginHallOk", kept != null ? kept.Room.gameid + "," + kept.Room.room_id : "-");
            if (acc.PreGame != null)
            {
                State(new Dictionary<string, object> { { "pregame", acc.PreGame } });
                Call("On_PreGameResult");
            }
        }

        void LoginRoom(string gameid, int roomId, int kind)
        {
            Room r = Rooms.Find(gameid, roomId);
            LeaveRoom();
            if (r == null)
            {
                Call("On_MessageBox", LoginRoomFail, 0, "Room", "There is no such room.", "0", "-");
                return;
            }
            if (User.Money < r.MinMoney() && !r.IsMatch())
            {
                SendUser();
                Call("On_MessageBox", LoginRoomFail, 0, "Room", "This room needs " + r.MinMoney() + " beans.", "2", r.index.ToString());
                return;
            }
            Room = r;
            MatchMode = 0;
            State(new Dictionary<string, object>
            {
                { "room", r }, { "table", null }, { "client", new Dictionary<string, object> { { "isreconn_game", Table.Kept(User, r) != null ? 1 : 0 }, { "onebase_score", r.base_score } } },
            });
            Table kept = Table.Kept(User, r);
            if (r.room_Type == 4 && kept == null)
                Matches.Champ(this, "ChampMatchList", new string[0]);
            else if (r.room_Type == 4)
                Matches.LoginKept(this, kept.Away);
            else
                Call("On_LoginOk");
            // The client loads the match's game and its views (On_ChampMatchLoginOk), which show the
            // result that the list holds; its sitting down gets the result (On_ChampMatchPreResult).
            if (r.room_Type == 4 && User.ChampResult != null)
                Call("On_ChampMatchLoginOk", int.Parse(User.ChampResult.Split(',')[0]));
            // The JinHua and Showhand clients, and the Mahjong wheel match's, back in the room of a
            // kept hand, wait to be seated.
            if (kept is StudTable || kept is MahjongTable && r.room_Type == 2)
                kept.Rejoin(this);
            if (r.IsMatch() && kind != 0 && kind != 5)
                MatchSignUp(kind);
        }

        public void LeaveRoom()
        {
            if (Table != null)
                Table.Leave(this);
            Table = null;
            Room = null;
            MatchMode = 0;
        }

        public void SiteDown()
        {
            if (Room == null)
            {
                Call("On_Site_Down", 0, -1, 1, "not in a room");
                return;
            }
            if (MatchMode == 4 && Table == null && Matches.Hold(this))
                return;
            if (Room.room_Type == 4 && User.ChampResult != null)
            {
                Call("On_ChampMatchPreResult", User.ChampResult);
                User.ChampResult = null;
                return;
            }
            if (Table != null)
                Table.Leave(this);
            Table kept = Table.Kept(User, Room);
            if (kept != null)
            {
                kept.Rejoin(this);
                return;
            }
            // A wheel-match room seats only a signed-up user.
            if (Room.room_Type == 2 && MatchMode == 0)
            {
                Table = null;
                Call("On_Site_Down", 0, -1, 1, "not signed up for the match");
                return;
            }
            if (User.Money < Room.MinMoney() && !Room.IsMatch())
            {
                Call("On_Table_MoneyInput_Re", 0, 1, "Too few beans for this room.");
                return;
            }
            Table = Table.Create(Room, this);
        }

        void AlmsMoney()
        {
            Room r = Room ?? Rooms.All.OrderBy(x => x.MinMoney()).First();
            Call("On_GetAlmsMoney", User.AlmsDue(r) ? 2 : 0, 0, User.AlmsDue(r) ? 2000 : 0);
        }

        /// <summary>Grants the card that the last lucky-card message showed.</summary>
        void LuckCardOk()
        {
            LuckCard c = LuckCards.Cards.Find(x => x.item_id == User.LuckCardShown);
            if (c == null)
                return;
            if (c.item_type == 1)
                User.Money += c.item_value;
            else if (c.item_type == 2)
                User.AddCrabs(c.item_value, "Lucky card");
            else
            {
                Goods g = Mall.All.Find(x => x.Name == "Phone credit " + c.item_value);
                User.Prizes.Add(new[] { g.Id, g.Name, Program.Now(), "Lucky card" });
            }
            User.LuckCardShown = 0;
            SendUser();
        }

        void MatchSignUp(int mode)
        {
            if (Room == null || !Room.IsMatch())
            {
                Call("On_MatchSignUp_Re", 0, mode, "This room has no match.");
                return;
            }
            string key = Room.gameid + "," + Room.room_id;
            int tickets;
            User.Tickets.TryGetValue(key, out tickets);
            MatchTicket = mode == 3 && tickets > 0;
            if (MatchTicket)
                User.Tickets[key] = tickets - 1;
            else if (User.Money >= Room.match_join_cost)
                User.Money -= Room.match_join_cost;
            else
            {
                Call("On_MatchSignUp_Re", 0, mode, "The match costs " + Room.match_join_cost + " beans.");
                return;
            }
            MatchMode = mode == 0 ? 1 : mode;
            MatchHands = 0;
            MatchScore = Room.match_init_score;
            SendUser();
            State(new Dictionary<string, object> { { "match", Matches.Info(this) } });
            Call("On_MatchSignUp_Re", 1, mode, "Signed up.");
        }

        void MatchQuit(string method)
        {
            bool ok = method == "MatchGiveUp" || MatchMode != 0 && (Table == null || !Table.Playing);
            if (ok)
            {
                if (Table == null && MatchMode != 0)
                    Matches.Refund(this);
                if (Table != null)
                    Table.Leave(this);
                Table = null;
                MatchMode = 0;
            }
            Call("On_" + method + "_Re", ok ? 1 : 0, ok ? "You left the match." : "The match is being played.");
        }
    }

    /// <summary>A lucky card as the client reads it: item_type 0 phone credit, 1 beans, 2 crabs.</summary>
    public class LuckCard
    {
        public int item_id, item_type, item_value;
    }

    public static class LuckCards
    {
        public static readonly List<LuckCard> Cards = new List<LuckCard>
        {
            new LuckCard { item_id = 1, item_type = 1, item_value = 2000 },
            new LuckCard { item_id = 2, item_type = 1, item_value = 10000 },
            new LuckCard { item_id = 3, item_type = 1, item_value = 20000 },
            new LuckCard { item_id = 4, item_type = 2, item_value = 5 },
            new LuckCard { item_id = 5, item_type = 2, item_value = 10 },
            new LuckCard { item_id = 6, item_type = 2, item_value = 30 },
            new LuckCard { item_id = 7, item_type = 2, item_value = 50 },
            new LuckCard { item_id = 8, item_type = 0, item_value = 10 },
            new LuckCard { item_id = 9, item_type = 0, item_value = 50 },
            new LuckCard { item_id = 10, item_type = 0, item_value = 100 },
        };
    }
}
