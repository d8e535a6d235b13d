// Game-server stand-in (not the game's server): matches. A wheel match (room type 2) is four hands
// at a table after signing up (fee or ticket) and a short wait for players, during which the user
// may quit and get the fee or ticket back; every seat starts from the room's first score. Its
// standing goes out as the "match" state after each hand; the last one ends it (the client's result
// panel after that hand's settlement), with the queue state cleared, the winner's prize and the
// user's win of the match (the champion's share). The table opens with the prize draw
// (On_ShowMatchAwardInfo, after the "match" state): the room's prize times a multiple drawn from the
// room's multiples, which is the winner's prize.
// Championships (room type 4) are listed as "champmatch" state when the user enters their room;
// signing up (the fee in beans), quitting, giving up and logging in answer with the client's
// On_ChampMatch* methods; a signed-up user gets On_ChampMatchStart at the start, logs in and waits
// at the table until play starts a few seconds later (On_ChampMatchState); the user's ranking among
// the table goes with the match's state. Each stage is three hands (a sit-and-go is one table, its
// final); the upper half of the table goes on to the next stage, and the match ends for the others
// and after the final, at the user's place, with its prize (On_ChampMatchState of the match's award
// ranking).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public static class Matches
    {
        const int Hands = 3, WheelHands = 4;
        /// <summary>Milliseconds that a signed-up user waits for players before the table forms.</summary>
        const int Pairing = 3000;
        static readonly Dictionary<Session, int> queued = new Dictionary<Session, int>();
        static int queueNo;
        /// <summary>The multiples of a wheel room's prize that the draw shows, and the one drawn for each user's match.</summary>
        static readonly int[] Mults = { 1, 2, 3, 5, 10 };
        static readonly Dictionary<Account, int> drawn = new Dictionary<Account, int>();

        /// <summary>Pairs the user for a wheel-match table after a wait; quitting is open meanwhile.</summary>
        public static void Queue(Session s)
        {
            if (s.Table != null || s.MatchMode == 0)
            {
                Open(s);
                return;
            }
            int no = ++queueNo;
            queued[s] = no;
            s.Call("On_MatchQuit_Enable");
            new Thread(() =>
            {
                Thread.Sleep(Pairing);
                lock (Program.Sync)
                {
                    int cur;
                    if (queued.TryGetValue(s, out cur) && cur == no && s.MatchMode != 0 && s.Room != null && s.Table == null)
                        Open(s);
                    if (cur == no)
                        queued.Remove(s);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Seats the signed-up user at a wheel-match table, which opens with the match's state and its prize draw.</summary>
        static void Open(Session s)
        {
            s.SiteDown();
            if (s.Table == null || s.MatchMode == 0)
                return;
            drawn[s.User] = Mults[Program.Rnd.Next(Mults.Length)];
            s.State(new Dictionary<string, object> { { "match", Info(s) } });
            s.Table.Method("On_ShowMatchAwardInfo");
        }

        /// <summary>Gives back the fee or ticket of a wheel match left before its table formed.</summary>
        public static void Refund(Session s)
        {
            queued.Remove(s);
            if (s.MatchTicket)
            {
                string key = s.Room.gameid + "," + s.Room.room_id;
                int n;
                s.User.Tickets.TryGetValue(key, out n);
                s.User.Tickets[key] = n + 1;
            }
            else
                s.User.Money += s.Room.match_join_cost;
            s.SendUser();
        }

        /// <summary>The client's MatchInfo of the user's wheel match.</summary>
        public static Dictionary<string, object> Info(Session s)
        {
            int[] scores = s.Table != null ? Scores(s) : new[] { s.MatchScore };
            int rank = 1 + scores.Count(x => x > scores[0]);
            int mult;
            if (s.Table == null || !drawn.TryGetValue(s.User, out mult))
                mult = 1;
            return new Dictionary<string, object>
            {
                { "cur_game_room", s.Room }, { "IsEnd", s.MatchMode == 0 }, { "cur_gamecount", s.MatchHands }, { "cur_difen", s.Room.base_score },
                { "award_value", s.Room.match_award_max * mult }, { "award_mult", mult }, { "award_mult_base", Mults },
                { "last_paiming", scores.Select((x, i) => 1 + scores.Where((y, j) => y > x || y == x && j < i).Count()).ToArray() }, { "last_win_money", scores.Select(x => 0).ToArray() },
                { "last_win_pxie", scores.Select(x => 0).ToArray() }, { "champion_windata", s.MatchWin },
            };
        }

        public static void HandEnded(Session s)
        {
            if (s.MatchMode == 4)
            {
                ChampHandEnded(s);
                return;
            }
            Dictionary<string, object> info = Info(s);
            if (s.MatchHands < WheelHands)
            {
                s.State(new Dictionary<string, object> { { "match", info } });
                return;
            }
            int rank = ((int[])info["last_paiming"])[0];
            int win = rank == 1 ? (int)info["award_value"] : 0;
            s.User.Money += win;
            if (rank == 1)
                s.User.Prizes.Add(new[] { "102", "Bean card 50000", Program.Now(), s.Room.room_name });
            s.MatchMode = 0;
            info["IsEnd"] = true;
            info["last_win_money"] = ((int[])info["last_paiming"]).Select(x => x == 1 ? (int)info["award_value"] : 0).ToArray();
            Program.Log(s.User.Name + " ends the match of room " + s.Room.room_id + " at rank " + rank);
            Dictionary<string, object> st = s.User.UserState();
            st["match"] = info;
            ((Dictionary<string, object>)st["user"])["paidui_state"] = 0;
            // No On_PreMatchResult: at the table it stops the hand's settlement, whose end shows the result.
            s.State(st);
        }

        /// <summary>Sign-ups: "user id,match id".</summary>
        static readonly HashSet<string> signed = new HashSet<string>();
        const int Slot = 600;
        /// <summary>Start times of the sit-and-go sign-ups ("user id,match id"): the field fills at once.</summary>
        static readonly Dictionary<string, long> quick = new Dictionary<string, long>();
        const int QuickDelay = 3;
        /// <summary>Seconds from a championship's start to its play: logged-in players wait.</summary>
        const int Gather = 12;
        /// <summary>Milliseconds from a stage's last hand to its outcome: the hand's settlement shows meanwhile.</summary>
        const int Settle = 5000;
        /// <summary>The championship that each logged-in user plays.</summary>
        static readonly Dictionary<Session, int> playing = new Dictionary<Session, int>();

        /// <summary>
        /// The championships of each game, one every ten minutes: those of the last half hour and
        /// the next two that start five minutes from now or later, sign-up open from a quarter of an
        /// hour before the start. The Doudizhu and Jzd ones cost 1000 beans, the Mahjong grand prix
        /// 50000; a match id is its start slot and game. Each game also has a sit-and-go (id 90 +
        /// game, 1000 beans): stand-in players fill its field, so it starts a few seconds after the
        /// user signs up.
        /// </summary>
        static List<Dictionary<string, object>> List(Session s)
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            long next = (now + 300) / Slot + 1;
            List<Dictionary<string, object>> l = new List<Dictionary<string, object>>();
            foreach (string g in new[] { "ddz", "hhmj", "jzd" })
            {
                int gi = g == "ddz" ? 1 : g == "hhmj" ? 2 : 3;
                List<long[]> starts = new List<long[]>();
                for (long slot = next - 3; slot < next + 2; slot++)
                    starts.Add(new[] { slot * 10 + gi, slot * Slot });
                {
                    long qs;
                    starts.Add(new[] { 90L + gi, quick.TryGetValue(s.User.Id + "," + (90 + gi), out qs) ? qs : now + 60 });
                }
                foreach (long[] e in starts)
                {
                    int id = (int)e[0];
                    long start = e[1];
                    int state = now < start ? 0 : now < start + Gather ? 1 : now < start + 1800 ? 3 + Stage(s, id) : 9;
                    bool mine = signed.Contains(s.User.Id + "," + id);
                    int field = id < 100 ? ChampRoom(g).site_count : signed.Count(x => x.EndsWith("," + id)) + 12;
                    int fee = g == "hhmj" && id >= 100 ? 50000 : 1000;
                    l.Add(new Dictionary<string, object>
                    {
                        { "match_id", id }, { "match_name", (g == "ddz" ? "Doudizhu" : g == "jzd" ? "Jzd" : "Mahjong") + (id < 100 ? " sit-and-go" : fee > 1000 ? " grand prix" : " championship") }, { "gameid", g },
                        { "match_start_time", new DateTime(1970, 1, 1).AddSeconds(start).ToLocalTime().ToString("yyyy-MM-dd HH:mm") },
                        { "start_time", start }, { "signup_start_time", start - 900 }, { "part_start_time", start + Gather }, { "match_time_long", 1800 },
                        { "match_state", state }, { "user_mstate", !mine ? 0 : state == 0 ? 2 : state == 1 ? 1 : 11 },
                        { "can_show_award_ranking", true }, { "award_desc", "First place: " + fee * 20 + " beans" }, { "bm_state", mine ? 1 : 0 },
                        { "bm_type", 2 }, { "bm_value", fee }, { "bm_user_count", field },
                        { "rule_set", Enumerable.Range(0, 4).Select(k => new[] { 0, 0, 1, Hands, 0, 0, k < 3 ? Math.Max(field >> k + 1, 4) : 1, Math.Max(field >> k, 4) }).ToArray() },
                        { "awarditemList", new object[] { new Dictionary<string, object> { { "mc_start", 1 }, { "mc_end", 1 }, { "aw_type", 1 }, { "aw_value", fee * 20 } },
                                                          new Dictionary<string, object> { { "mc_start", 2 }, { "mc_end", 3 }, { "aw_type", 1 }, { "aw_value", fee * 5 } },
                                                          new Dictionary<string, object> { { "mc_start", 4 }, { "mc_end", 10 }, { "aw_type", 2 }, { "aw_value", 10 } } } },
                    });
                    int cur;
                    if (s.Table != null && playing.TryGetValue(s, out cur) && cur == id)
                        l[l.Count - 1]["champmatch_Ranking"] = Ranking(s);
                    // A championship that ended while the user was away stands as it ended for the user
                    // (its place) until its result goes out, so that the client's match views show that.
                    string[] result = s.User.ChampResult != null ? s.User.ChampResult.Split(',') : null;
                    if (result != null && result[0] == id.ToString())
                    {
                        l[l.Count - 1]["match_state"] = 8;
                        l[l.Count - 1]["user_mstate"] = 17;
                        l[l.Count - 1]["champmatch_Ranking"] = new Dictionary<string, object> { { "my_ranking", int.Parse(result[3]) } };
                    }
                }
            }
            return l;
        }

        public static void Champ(Session s, string method, string[] a)
        {
            int id = a.Length > 0 ? int.TryParse(a[0], out id) ? id : 0 : 0;
            List<Dictionary<string, object>> list = List(s);
            Dictionary<string, object> m = list.Find(x => (int)x["match_id"] == id);
            string key = s.User.Id + "," + id;
            int fee = m != null ? (int)m["bm_value"] : 0;
            switch (method)
            {
                case "ChampMatchList":
                    s.State(new Dictionary<string, object> { { "champmatch", list } });
                    s.Call("On_ChampMatchList");
                    break;
                case "ChampMatchView":
                    s.State(new Dictionary<string, object> { { "champmatch", list } });
                    s.Call("On_ChampMatchView", id);
                    break;
                case "ChampMatchSignUp":
                    long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
                    int err = m == null || (int)m["match_state"] == 9 ? 1 : now < (long)m["signup_start_time"] ? 2 : signed.Contains(key) ? 3 : s.User.Money < fee ? 10 : 0;
                    if (err == 0)
                    {
                        s.User.Money -= fee;
                        signed.Add(key);
                        if (id < 100)
                            quick[key] = now + QuickDelay;
                        s.SendUser();
                        StartNotice(s, id, key);
                    }
                    s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
                    s.Call("On_ChampMatchSignUp", id, err, err == 10 ? fee : 0);
                    break;
                case "ChampMatchQuit":
                    bool quit = m != null && (int)m["match_state"] == 0 && signed.Remove(key);
                    if (quit)
                        s.User.Money += fee;
                    s.SendUser();
                    s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
                    s.Call("On_ChampMatchQuit", id, quit ? 0 : 1);
                    break;
                case "ChampMatchGiveUp":
                    signed.Remove(key);
                    quick.Remove(key);
                    playing.Remove(s);
                    s.LeaveRoom();
                    s.Call("On_ChampMatchGiveUp", id, 0);
                    break;
                case "ChampMatchLogin":
                    if (m == null || !signed.Contains(key))
                        s.Call("On_ChampMatchLoginFail", id, 1);
                    else if ((int)m["match_state"] % 9 == 0)
                        s.Call("On_ChampMatchLoginFail", id, (int)m["match_state"] == 0 ? 2 : 3);
                    else
                    {
                        Room r = ChampRoom((string)m["gameid"]);
                        s.LeaveRoom();
                        s.Room = r;
                        s.MatchMode = 4;
                        s.MatchHands = 0;
                        s.MatchScore = 0;
                        playing[s] = id;
                        s.State(new Dictionary<string, object> { { "room", r }, { "champmatch", list } });
                        s.Call("On_ChampMatchLoginOk", id);
                    }
                    break;
            }
        }

        static Room ChampRoom(string g)
        {
            return Rooms.All.Find(x => x.gameid == g && x.room_Type == 4) ?? Rooms.All.Find(x => x.gameid == g);
        }

        /// <summary>The stage (0 to 3, the final) that the user plays: one for each Hands hands; a sit-and-go is one table, its final.</summary>
        static int Stage(Session s, int id)
        {
            int cur;
            return id < 100 ? 3 : playing.TryGetValue(s, out cur) && cur == id ? Math.Min(s.MatchHands / Hands, 3) : 0;
        }

        /// <summary>Tells the signed-up user that the match starts (On_ChampMatchStart) at its start time.</summary>
        static void StartNotice(Session s, int id, string key)
        {
            Dictionary<string, object> m = List(s).Find(x => (int)x["match_id"] == id);
            long wait = (long)m["start_time"] - (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            new Thread(() =>
            {
                Thread.Sleep((int)Math.Max(0, wait * 1000));
                lock (Program.Sync)
                {
                    if (s.User == null || !signed.Contains(key))
                        return;
                    s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
                    s.Call("On_ChampMatchStart", id, 1);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The match scores of the table's seats: the user's, and each stand-in player's money won since it sat down, from the room's first score.</summary>
        static int[] Scores(Session s)
        {
            return s.Table.Seats.Select(p => p.Bot ? p.Money - (s.Room.MinMoney() * 20 + 10000) + s.Room.match_init_score : s.MatchScore).ToArray();
        }

        /// <summary>The user's standing among the table: score, rank and the score of the last rank that goes on.</summary>
        static Dictionary<string, object> Ranking(Session s)
        {
            int[] scores = Scores(s);
            int[] order = Enumerable.Range(0, scores.Length).OrderByDescending(i => scores[i]).ToArray();
            int rise = (scores.Length + 1) / 2;
            return new Dictionary<string, object>
            {
                { "my_ranking", 1 + scores.Count(x => x > scores[0]) }, { "my_score", s.MatchScore }, { "live_count", scores.Length },
                { "rise_ranking", rise }, { "rise_score", scores[order[rise - 1]] }, { "cur_difen", s.Room.base_score },
                { "cur_part_round", 1 }, { "cur_round_gamecount", s.MatchHands }, { "left_tablecount", 1 }, { "table_ranking", order },
            };
        }

        /// <summary>
        /// The match of a user who comes back to a kept table goes on in the new session: its state
        /// goes out for the client's recovery (the championship's list with the user's ranking; the
        /// wheel match's state).
        /// </summary>
        public static void Rejoin(Session old, Session s)
        {
            s.MatchMode = old.MatchMode;
            s.MatchHands = old.MatchHands;
            s.MatchScore = old.MatchScore;
            s.MatchWin = old.MatchWin;
            s.MatchTicket = old.MatchTicket;
            int id;
            if (!playing.TryGetValue(old, out id))
            {
                s.State(new Dictionary<string, object> { { "match", Info(s) } });
                return;
            }
            playing.Remove(old);
            playing[s] = id;
            s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
        }

        /// <summary>A user back in the room of a kept championship table is logged in to the match
        /// again (On_ChampMatchLoginOk: the client loads the match's game with its id), then sits; the
        /// list holds the user's ranking at the kept table, which the seat's score box reads.</summary>
        public static void LoginKept(Session s, Session old)
        {
            int id;
            playing.TryGetValue(old, out id);
            s.State(new Dictionary<string, object> { { "champmatch", List(old) } });
            s.Call("On_ChampMatchLoginOk", id);
        }

        /// <summary>
        /// Holds the seat of a user who logged in to a championship before its play starts; at the
        /// start the user sits down and gets the match's new state (On_ChampMatchState).
        /// </summary>
        public static bool Hold(Session s)
        {
            int id;
            if (!playing.TryGetValue(s, out id))
                return false;
            Dictionary<string, object> m = List(s).Find(x => (int)x["match_id"] == id);
            long wait = m == null ? 0 : (long)m["part_start_time"] - (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            if (wait <= 0)
                return false;
            new Thread(() =>
            {
                Thread.Sleep((int)wait * 1000);
                lock (Program.Sync)
                {
                    int cur;
                    if (s.User == null || !playing.TryGetValue(s, out cur) || cur != id || s.Table != null)
                        return;
                    s.SiteDown();
                    s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
                    s.Call("On_ChampMatchState", id);
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// A championship hand counts into the user's score and ranking among the table. After a
        /// stage's hands the upper half of the table goes on to the next stage; the others, and the
        /// final's table, end the match: the user's place (at the final its rank at the table, else
        /// after those that go on) wins its prize from the match's award list. Either goes out
        /// (On_ChampMatchState) once the hand's settlement has shown.
        /// </summary>
        static void ChampHandEnded(Session s)
        {
            int id;
            if (!playing.TryGetValue(s, out id))
                return;
            List<Dictionary<string, object>> list = List(s);
            Dictionary<string, object> m = list.Find(x => (int)x["match_id"] == id);
            if (m == null || s.MatchHands % Hands != 0)
            {
                s.State(new Dictionary<string, object> { { "champmatch", list } });
                return;
            }
            Dictionary<string, object> rank = Ranking(s), award = null;
            Account u = s.User;
            int k = id < 100 ? 3 : s.MatchHands / Hands - 1;
            int r = (int)rank["my_ranking"], rise = (int)rank["rise_ranking"];
            if (k < 3 && r <= rise)
                m["user_mstate"] = 6;
            else
            {
                int place = k == 3 ? r : ((int[][])m["rule_set"])[k][6] + r - rise;
                rank["my_ranking"] = place;
                m["match_state"] = 8;
                m["user_mstate"] = 17;
                m["champmatch_Ranking"] = rank;
                award = ((object[])m["awarditemList"]).Cast<Dictionary<string, object>>()
                    .FirstOrDefault(x => (int)x["mc_start"] <= place && place <= (int)x["mc_end"]);
                string key = s.User.Id + "," + id;
                signed.Remove(key);
                quick.Remove(key);
                playing.Remove(s);
                Program.Log(s.User.Name + " ends championship " + id + " at place " + place);
                // A user away from the hand that ended the match sees the result when the client
                // logs into the match's room again (On_ChampMatchPreResult).
                if (u.Online != s)
                    u.ChampResult = id + "," + m["match_name"] + "," + m["bm_user_count"] + "," + place + "," + Program.Now();
            }
            new Thread(() =>
            {
                Thread.Sleep(Settle);
                lock (Program.Sync)
                {
                    if (award != null && (int)award["aw_type"] == 1)
                        u.Money += (int)award["aw_value"];
                    else if (award != null)
                        u.AddCrabs((int)award["aw_value"], (string)m["match_name"]);
                    if (s.User != u || s.Table == null)
                        return;
                    s.State(new Dictionary<string, object> { { "champmatch", list } });
                    s.Call("On_ChampMatchState", id);
                    s.SendUser();
                    if ((int)m["match_state"] == 8)
                    {
                        s.Table.Leave(s);
                        s.Table = null;
                        s.MatchMode = 0;
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
