// Game-server stand-in (not the game's server): matches. A wheel match (room type 2) is three hands
// at a table after signing up (fee or ticket); its standing goes out as the "match" state and its end
// as "prematch" + On_PreMatchResult, the winner getting a prize. Championships (room type 4) are
// listed as "champmatch" state; signing up, quitting, giving up and logging in answer with the
// client's On_ChampMatch* methods.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class Matches
    {
        const int Hands = 3;

        /// <summary>The client's MatchInfo of the user's wheel match.</summary>
        public static Dictionary<string, object> Info(Session s)
        {
            int[] scores = s.Table != null ? s.Table.Seats.Select(p => p.Bot ? p.Money - (s.Room.MinMoney() * 20 + 10000) : s.MatchScore).ToArray() : new[] { s.MatchScore };
            int rank = 1 + scores.Count(x => x > scores[0]);
            return new Dictionary<string, object>
            {
                { "cur_game_room", s.Room }, { "IsEnd", s.MatchMode == 0 }, { "cur_gamecount", s.MatchHands }, { "cur_difen", s.Room.base_score },
                { "award_value", s.Room.match_award_max }, { "award_mult", 1 },
                { "last_paiming", scores.Select(x => 1 + scores.Count(y => y > x)).ToArray() }, { "last_win_money", scores },
                { "last_win_pxie", scores.Select(x => 0).ToArray() },
            };
        }

        public static void HandEnded(Session s)
        {
            Dictionary<string, object> info = Info(s);
            if (s.MatchHands < Hands)
            {
                s.State(new Dictionary<string, object> { { "match", info } });
                return;
            }
            int rank = ((int[])info["last_paiming"])[0];
            int win = rank == 1 ? s.Room.match_award_max : 0;
            s.User.Money += win;
            if (rank == 1)
                s.User.Prizes.Add(new[] { "102", "Bean card 50000", Program.Now(), s.Room.room_name });
            s.MatchMode = 0;
            info["IsEnd"] = true;
            Program.Log(s.User.Name + " ends the match of room " + s.Room.room_id + " at rank " + rank);
            Dictionary<string, object> st = s.User.UserState();
            st["match"] = info;
            st["prematch"] = new Dictionary<string, object> { { "gameid", s.Room.gameid }, { "room_id", s.Room.room_id }, { "LastRanking", rank }, { "win_money", win } };
            s.State(st);
            s.Call("On_PreMatchResult");
        }

        static readonly List<int> signed = new List<int>();

        /// <summary>Two championships of each game: one running this half hour, the next one open.</summary>
        static List<Dictionary<string, object>> List(Session s)
        {
            long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            long slot = now / 1800 * 1800;
            List<Dictionary<string, object>> l = new List<Dictionary<string, object>>();
            foreach (string g in new[] { "ddz", "hhmj" })
            {
                for (int k = 0; k < 2; k++)
                {
                    int id = (g == "ddz" ? 100 : 200) + k;
                    long start = slot + 1800 * k;
                    bool running = now >= start && now < start + 1800;
                    int key = s.User.Id * 1000 + id;
                    l.Add(new Dictionary<string, object>
                    {
                        { "match_id", id }, { "match_name", g.ToUpper() + " championship " + (k + 1) }, { "gameid", g },
                        { "match_start_time", new DateTime(1970, 1, 1).AddSeconds(start).ToLocalTime().ToString("yyyy-MM-dd HH:mm") },
                        { "start_time", start }, { "signup_start_time", start - 3600 }, { "part_start_time", start }, { "match_time_long", 1800 },
                        { "match_state", running ? 2 : now < start ? 0 : 9 }, { "user_mstate", signed.Contains(key) ? (running ? 10 : 2) : 0 },
                        { "can_show_award_ranking", true }, { "award_desc", "First place: 50000 beans" }, { "bm_state", signed.Contains(key) ? 1 : 0 },
                        { "bm_type", 0 }, { "bm_value", 1000 }, { "bm_user_count", 12 + k },
                        { "awarditemList", new object[] { new Dictionary<string, object> { { "mc_start", 1 }, { "mc_end", 1 }, { "aw_type", 0 }, { "aw_value", 50000 }, { "aw_desc", "50000 beans" } },
                                                          new Dictionary<string, object> { { "mc_start", 2 }, { "mc_end", 3 }, { "aw_type", 0 }, { "aw_value", 10000 }, { "aw_desc", "10000 beans" } } } },
                    });
                }
            }
            return l;
        }

        public static void Champ(Session s, string method, string[] a)
        {
            int id = a.Length > 0 ? int.TryParse(a[0], out id) ? id : 0 : 0;
            List<Dictionary<string, object>> list = List(s);
            Dictionary<string, object> m = list.Find(x => (int)x["match_id"] == id);
            int key = s.User.Id * 1000 + id;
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
                    int err = m == null || (int)m["match_state"] > 2 ? 1 : signed.Contains(key) ? 3 : s.User.Money < 1000 ? 10 : 0;
                    if (err == 0)
                    {
                        s.User.Money -= 1000;
                        signed.Add(key);
                        s.SendUser();
                    }
                    s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
                    s.Call("On_ChampMatchSignUp", id, err, err == 10 ? 1000 : 0);
                    break;
                case "ChampMatchQuit":
                    bool quit = signed.Remove(key) && m != null && (int)m["match_state"] == 0;
                    if (quit)
                        s.User.Money += 1000;
                    s.SendUser();
                    s.State(new Dictionary<string, object> { { "champmatch", List(s) } });
                    s.Call("On_ChampMatchQuit", id, quit ? 0 : 1);
                    break;
                case "ChampMatchGiveUp":
                    signed.Remove(key);
                    s.LeaveRoom();
                    s.Call("On_ChampMatchGiveUp", id, 0);
                    break;
                case "ChampMatchLogin":
                    if (m == null || !signed.Contains(key))
                        s.Call("On_ChampMatchLoginFail", id, 1);
                    else if ((int)m["match_state"] != 2)
                        s.Call("On_ChampMatchLoginFail", id, (int)m["match_state"] < 2 ? 2 : 3);
                    else
                    {
                        string g = (string)m["gameid"];
                        Room r = Rooms.All.Find(x => x.gameid == g && x.room_Type == 4) ?? Rooms.All.Find(x => x.gameid == g);
                        s.LeaveRoom();
                        s.Room = r;
                        s.MatchMode = 4;
                        s.MatchHands = 0;
                        s.MatchScore = 0;
                        s.State(new Dictionary<string, object> { { "room", r }, { "champmatch", list } });
                        s.Call("On_ChampMatchLoginOk", id);
                    }
                    break;
            }
        }
    }
}
