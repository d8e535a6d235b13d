// Game-server stand-in (not the game's server): tables. A table seats the user at site 0 (so the
// client's display sites are the table's sites) and fills the other sites with stand-in players; it
// deals its game, takes the user's play actions ("T<id>|<action>"), lets the stand-ins play simple
// legal moves after a short pause, and ends each hand with scores that move the money. Table
// messages go out as "T<id>|On_MessageFromClient^1^1^<letter><data>" in the forms that the client's
// game proxies read; this file holds the table base and the landlord games (Ddz, Jzd). When the
// user's connection drops during a hand, also in a match, the seat is kept until the hand ends; a
// user who logs in again meanwhile is sent to that room and table, and the client's recovery gets
// the hand and the match's state; a hand outside a match, at a table of up to four seats, that ends
// meanwhile is kept as the result that the user sees at the next login.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Seat
    {
        public int Site, UserId, Money, Head, Sex;
        public string Name;
        public bool Bot;
    }

    public abstract class Table
    {
        public static readonly List<Table> All = new List<Table>();
        static int nextId = 1;
        static readonly string[] botNames = { "Lin", "Zhao", "Wang", "Chen", "Liu", "Sun", "Zhou", "Wu" };

        public int Id;
        public Room Room;
        public Session Human;
        /// <summary>The user whose connection dropped during the hand: the seat is kept and played
        /// for as for late moves (at Ddz and Jzd at the stand-in players' pace) until the hand ends
        /// or the user comes back.</summary>
        public Account Dropped;
        /// <summary>The dropped user's session, which holds the user's match.</summary>
        public Session Away;
        public Seat[] Seats;
        public bool Playing;
        /// <summary>The user's end action: 3 leaves the table when the hand ends.</summary>
        protected int endAction;
        Action pending;
        DateTime pendingAt;
        bool nextPending, late;
        /// <summary>The "C0" requests still awaited from a returning user's client (3: its "D0"
        /// first).</summary>
        int recovering;

        public static Table Create(Room room, Session s)
        {
            Table t;
            switch (room.gameid)
            {
                case "ddz": t = new PokerTable(false); break;
                case "jzd": t = new PokerTable(true); break;
                case "hhmj": case "ermj": t = new MahjongTable(); break;
                case "zjh": t = new StudTable(false); break;
                default: t = new StudTable(true); break;
            }
            t.Id = nextId++;
            t.Room = room;
            t.Human = s;
            int n = Math.Max(2, room.site_count > 0 ? room.site_count : t.DefaultSites);
            t.Seats = new Seat[n];
            t.Seats[0] = new Seat { Site = 0, UserId = s.User.Id, Name = s.User.Name, Money = s.User.Money, Head = s.User.Head, Sex = s.User.Sex };
            for (int i = 1; i < n; i++)
                t.Seats[i] = NewBot(i, room);
            All.Add(t);
            Program.Log(s.User.Name + " sits at table " + t.Id + " (" + room.gameid + " room " + room.room_id + ", " + n + " sites)");
            t.SendTable();
            t.Method("On_Flush_TableUserInfo", t.Id);
            return t;
        }

        protected static Seat NewBot(int site, Room room)
        {
            return new Seat { Site = site, UserId = 900 + Program.Rnd.Next(100), Name = botNames[Program.Rnd.Next(botNames.Length)] + site, Money = room.MinMoney() * 20 + 10000, Head = Program.Rnd.Next(1, 9), Sex = site % 2, Bot = true };
        }

        protected virtual int DefaultSites { get { return 3; } }

        public void SendTable()
        {
            if (Human == null)
                return;
            Seats[0].Money = Human.User.Money;
            Human.State(new Dictionary<string, object>
            {
                { "table", new Dictionary<string, object>
                    {
                        { "tableId", Id }, { "site_count", Seats.Length }, { "my_site", 0 },
                        { "sites", Seats.Select(p => (object)new Dictionary<string, object>
                            {
                                { "site", p.Site }, { "g_end_action", p.Site == 0 ? endAction : 0 },
                                { "m_player", new Dictionary<string, object> { { "userid", p.UserId }, { "username", p.Name }, { "userSex", p.Sex }, { "head_img", p.Head }, { "money", p.Money } } },
                            }).ToArray() },
                    } },
            });
        }

        /// <summary>A table method of the client's TableMessageEvent.</summary>
        public void Method(string method, params object[] args)
        {
            if (Human != null)
                Human.Send("T" + Id + "|" + Program.Msg(method, args));
        }

        /// <summary>Game data: the letter of its kind, then its fields.</summary>
        protected void Send(string data)
        {
            Method("On_MessageFromClient", data);
        }

        protected void After(double seconds, Action step)
        {
            pending = step;
            pendingAt = DateTime.Now.AddSeconds(seconds);
            nextPending = false;
        }

        /// <summary>After a hand: the next one starts by itself after this pause (or the user leaves
        /// with end action 3), unless the user asks first.</summary>
        protected void NextAfter(double seconds)
        {
            After(seconds, () => { if (Human != null) Action(Human, "H0"); });
            nextPending = true;
        }

        /// <summary>The user's move did not come in its time: the client is told that its messages
        /// are delayed (On_NetDelay_Notify 1), and at its next action that they are on time (0).</summary>
        protected void Late()
        {
            if (Human == null || late)
                return;
            late = true;
            Human.Call("On_NetDelay_Notify", 1);
        }

        public void Tick()
        {
            if (pending != null && DateTime.Now >= pendingAt)
            {
                Action a = pending;
                pending = null;
                a();
            }
        }

        public void Leave(Session s)
        {
            if (Human != s)
                return;
            if (Playing)
                Program.Log(s.User.Name + " leaves table " + Id + " during a hand");
            Human = null;
            pending = null;
            All.Remove(this);
            s.State(new Dictionary<string, object> { { "table", null } });
        }

        /// <summary>Keeps the seat of a user whose connection dropped during a hand, which Recover
        /// shows again when the user comes back.</summary>
        public bool Keep(Session s)
        {
            if (Human != s || !Playing)
                return false;
            Program.Log(s.User.Name + " dropped at table " + Id + ", the seat is kept until the hand ends");
            Dropped = s.User;
            Away = s;
            Human = null;
            return true;
        }

        /// <summary>The table where the user's seat is kept, in that room (any room when null).</summary>
        public static Table Kept(Account user, Room room)
        {
            return All.Find(t => t.Dropped == user && (room == null || t.Room == room));
        }

        /// <summary>The user comes back to the kept seat: the client's table, then its recovery
        /// (On_StartRecoverGame, where SeatsFirst at the client's "D0", "C0" answered by
        /// CheckRecoveryGame, the second "C0" by the hand).</summary>
        public void Rejoin(Session s)
        {
            Program.Log(s.User.Name + " comes back to table " + Id);
            Human = s;
            Dropped = null;
            s.Table = this;
            if (Away.MatchMode != 0)
                Matches.Rejoin(Away, s);
            recovering = SeatsFirst ? 3 : 2;
            SendTable();
            Method("On_Flush_TableUserInfo", Id);
            s.State(new Dictionary<string, object> { { "user", new Dictionary<string, object> { { "part_end", false } } } });
            if (recovering == 2)
                s.Call("On_StartRecoverGame");
        }

        /// <summary>The client asks for the table ("D0") once it shows the seats, which its recovery
        /// stops while still pending: the recovery waits for that "D0".</summary>
        protected virtual bool SeatsFirst { get { return false; } }

        /// <summary>Sends the hand in play as the game's recovery reads it.</summary>
        protected virtual void Recover()
        {
        }

        public void Action(Session s, string action)
        {
            if (s != Human || action.Length == 0)
                return;
            if (late)
            {
                late = false;
                s.Call("On_NetDelay_Notify", 0);
            }
            char c = action[0];
            string v = action.Substring(1);
            if (c == 'D' && recovering == 3)
            {
                recovering = 2;
                s.Call("On_StartRecoverGame");
            }
            else if (c == 'D' || c == 'H' && !Playing && v != "B")
            {
                if (c == 'H' && v == "3" || endAction == 3 && c == 'H')
                {
                    Exit();
                    return;
                }
                if (!Playing && (pending == null || nextPending))
                    After(1, Start);
            }
            else if (c == 'B' && v.StartsWith("2"))
            {
                int.TryParse(v.Substring(1), out endAction);
            }
            else if (c == 'C' && v == "0" && recovering > 0)
            {
                if (--recovering == 1)
                {
                    Method("CheckRecoveryGame");
                    return;
                }
                if (Playing)
                    Recover();
                s.State(new Dictionary<string, object> { { "client", new Dictionary<string, object> { { "isreconn_game", 0 } } }, { "user", new Dictionary<string, object> { { "part_end", true } } } });
            }
            else if (c == 'Y' && !Playing)
            {
                for (int i = 1; i < Seats.Length; i++)
                    Seats[i] = NewBot(i, Room);
                Program.Log(s.User.Name + " changes table " + Id);
                SendTable();
                Method("On_Flush_TableUserInfo", Id);
            }
            else if (c == 'F')
            {
                // A phrase picked at the user's seat goes to the other seats, which only stand-in
                // players hold: the one next to the user passes it back from its seat, as the
                // client's InterestingPlay reads a phrase from another seat ("@J<site><id>").
                Send("@J1" + v);
            }
            else if (c != 'B' && c != 'C' && Playing)
            {
                Play(action);
            }
        }

        /// <summary>The user leaves the table at the end of a hand (end action 3).</summary>
        protected virtual void Exit()
        {
            Session s = Human;
            Leave(s);
            s.Table = null;
            s.Call("On_ExitGameTable", 0);
        }

        void Start()
        {
            if (Human == null)
                return;
            if (Human.User.Money < Room.MinMoney() && !Room.IsMatch())
            {
                Human.Call("On_Table_MoneyInput_Re", Id, 1, "Too few beans for this room.");
                return;
            }
            foreach (Seat p in Seats.Where(p => p.Bot && p.Money < Room.MinMoney()))
                p.Money += Room.MinMoney() * 20;
            Playing = true;
            StartHand();
        }

        protected abstract void StartHand();

        /// <summary>A play action of the user (the game's own letters).</summary>
        protected abstract void Play(string action);

        /// <summary>
        /// Ends the hand: each site's score moves its money (a loss no more than it holds, the wins
        /// scaled down to what the losers pay), the user's tasks and luck box count the hand; the
        /// hand's own timer (a turn's time) is dropped, so that only a next hand is set up after it.
        /// </summary>
        protected int[] EndHand(int[] scores)
        {
            Playing = false;
            pending = null;
            if (Room.max_lose_win > 0)
                scores = scores.Select(x => Math.Max(-Room.max_lose_win, Math.Min(Room.max_lose_win, x))).ToArray();
            int[] paid = new int[scores.Length];
            for (int i = 0; i < scores.Length; i++)
                paid[i] = scores[i] < 0 ? -Math.Min(-scores[i], Seats[i].Money) : 0;
            int lost = -paid.Sum(), won = scores.Where(x => x > 0).Sum();
            for (int i = 0; i < scores.Length; i++)
            {
                if (scores[i] > 0)
                    paid[i] = won == 0 ? 0 : (int)((long)scores[i] * lost / won);
                Seats[i].Money += paid[i];
            }
            if (Human == null && Dropped == null)
                return paid;
            Account u = Human != null ? Human.User : Dropped;
            Session m = Human ?? Away;
            if (m.MatchMode != 0)
            {
                m.MatchScore += paid[0];
                m.MatchHands++;
            }
            else
            {
                // Only a hand outside a match counts for the tasks, the luck box and the lucky card.
                u.Money += paid[0];
                u.HandPlayed(paid[0] > 0);
            }
            if (Dropped != null)
            {
                All.Remove(this);
                Program.Log(u.Name + " did not come back to table " + Id + " before the hand ended: " + string.Join(",", paid));
                // In a match the hand counts (its last one ends the match); outside one, the hand's
                // result waits for the user's next login (the client's result panel has four places).
                if (m.MatchMode != 0)
                    Matches.HandEnded(m);
                else if (Seats.Length <= 4)
                    u.PreGame = new Dictionary<string, object>
                    {
                        { "gameid", Room.gameid }, { "room_id", Room.room_id }, { "room_name", Room.room_name }, { "game_name", Rooms.Name(Room.gameid) },
                        { "site_count", Seats.Length }, { "user_name", Seats.Select(p => p.Name).ToArray() }, { "head_img", Seats.Select(p => p.Head).ToArray() }, { "win_money", paid },
                    };
                return paid;
            }
            Program.Log(u.Name + " ends a hand at table " + Id + ": " + string.Join(",", paid));
            Human.SendUser();
            SendTable();
            Method("On_Flush_TableUserMoney", Id);
            if (Human.MatchMode == 0 && u.Games % 3 == 0)
            {
                LuckCard c = LuckCards.Cards[Program.Rnd.Next(LuckCards.Cards.Count)];
                u.LuckCardShown = c.item_id;
                Human.State(new Dictionary<string, object> { { "LuckCard", LuckCards.Cards } });
                Human.Call("On_MessageBox", Session.ShowLuckyCard, 0, "-", c.item_id.ToString(), "0", "-");
            }
            if (Human.MatchMode != 0)
                Matches.HandEnded(Human);
            return paid;
        }

        protected static List<int> Shuffled(IEnumerable<int> cards)
        {
            List<int> l = cards.ToList();
            for (int i = l.Count - 1; i > 0; i--)
            {
                int j = Program.Rnd.Next(i + 1);
                int t = l[i];
                l[i] = l[j];
                l[j] = t;
            }
            return l;
        }
    }

    /// <summary>A poker play's shape: the game's type code, its top rank and length.</summary>
    public class Shape
    {
        public int Type, Rank, Len, Power;
    }

    /// <summary>
    /// Card ids as the client draws them: 1-13 spades, 14-26 hearts, 27-39 clubs, 40-52 diamonds
    /// (id % 13: 1 = A, 0 = K), 53 and 54 the jokers. Ranks 3..10, J 11, Q 12, K 13, A 14, 2 15,
    /// jokers 16 and 17.
    /// </summary>
    public static class Poker
    {
        public static int Rank(int id)
        {
            if (id > 52)
                return id - 37;
            int r = id % 13;
            return r == 0 ? 13 : r == 1 ? 14 : r == 2 ? 15 : r;
        }

        /// <summary>
        /// The shape of the cards, null when they form none. Ddz codes: single 0, pair 1, triple 2,
        /// triple+1 3, triple+pair 4, straight 5, pairs 6, four+two 7, four+two pairs 8, plane 9,
        /// plane of three 10, bomb 11, rocket 12. Jzd codes: single 0, pair 1, straight 2, pairs 3,
        /// bomb 4, rocket 6, red-4 pair 9.
        /// </summary>
        public static Shape Classify(IList<int> cards, bool jzd)
        {
            int n = cards.Count;
            if (n == 0)
                return null;
            int[] cnt = new int[18];
            foreach (int id in cards)
                cnt[Rank(id)]++;
            List<int> ranks = Enumerable.Range(3, 15).Where(r => cnt[r] > 0).ToList();
            int top = ranks.Last(), kinds = ranks.Count;
            if (n == 2 && cnt[16] == 1 && cnt[17] == 1)
                return new Shape { Type = jzd ? 6 : 12, Rank = 17, Len = 2, Power = 3 };
            if (jzd && n == 2 && cards.Contains(17) && cards.Contains(43))
                return new Shape { Type = 9, Rank = 4, Len = 2, Power = 2 };
            if (kinds == 1 && n == 4)
                return new Shape { Type = jzd ? 4 : 11, Rank = top, Len = 4, Power = 1 };
            if (kinds == 1 && n <= (jzd ? 2 : 3))
                return new Shape { Type = n - 1, Rank = top, Len = n };
            bool run = top <= 14 && top - ranks[0] == kinds - 1;
            if (run && kinds >= 5 && ranks.All(r => cnt[r] == 1))
                return new Shape { Type = jzd ? 2 : 5, Rank = top, Len = n };
            if (run && kinds >= 3 && ranks.All(r => cnt[r] == 2))
                return new Shape { Type = jzd ? 3 : 6, Rank = top, Len = n };
            if (jzd)
                return null;
            List<int> triples = ranks.Where(r => cnt[r] >= 3 && r <= 14).ToList();
            int four = ranks.FirstOrDefault(r => cnt[r] == 4);
            if (four > 0 && (n == 6 || n == 8 && ranks.All(r => r == four || cnt[r] == 2)))
                return new Shape { Type = n == 6 ? 7 : 8, Rank = four, Len = n };
            for (int k = triples.Count; k >= 1; k--)
            {
                for (int s = 0; s + k <= triples.Count; s++)
                {
                    if (triples[s + k - 1] - triples[s] != k - 1)
                        continue;
                    int rest = n - 3 * k;
                    bool pairs = rest == 2 * k && ranks.All(r => (cnt[r] - (r >= triples[s] && r < triples[s] + k ? 3 : 0)) % 2 == 0);
                    if (k == 1 && (rest == 0 || rest == 1 || rest == 2 && pairs))
                        return new Shape { Type = rest == 0 ? 2 : rest == 1 ? 3 : 4, Rank = triples[s], Len = n };
                    if (k > 1 && (rest == 0 || rest == k || pairs))
                        return new Shape { Type = k == 2 ? 9 : 10, Rank = triples[s + k - 1], Len = n };
                }
            }
            return null;
        }

        public static bool Beats(Shape a, Shape b)
        {
            if (a.Power != b.Power)
                return a.Power > b.Power;
            return (a.Power > 0 || a.Type == b.Type && a.Len == b.Len) && a.Rank > b.Rank;
        }

        /// <summary>The smallest play from the hand that beats last (any play when last is null).</summary>
        public static List<int> Suggest(List<int> hand, Shape last, bool jzd)
        {
            List<int> best = null;
            Shape bestShape = null;
            foreach (List<int> play in Plays(hand, jzd))
            {
                Shape s = Classify(play, jzd);
                if (s == null || last != null && !Beats(s, last))
                    continue;
                if (bestShape == null || s.Power < bestShape.Power || s.Power == bestShape.Power && (last == null ? s.Rank < bestShape.Rank || s.Rank == bestShape.Rank && s.Len > bestShape.Len : s.Rank < bestShape.Rank))
                {
                    best = play;
                    bestShape = s;
                }
            }
            return best;
        }

        static IEnumerable<List<int>> Plays(List<int> hand, bool jzd)
        {
            List<int>[] by = new List<int>[18];
            for (int r = 0; r < 18; r++)
                by[r] = hand.Where(id => Rank(id) == r).ToList();
            for (int r = 3; r < 18; r++)
            {
                for (int k = 1; k <= by[r].Count; k++)
                    yield return by[r].Take(k).ToList();
            }
            yield return by[16].Concat(by[17]).ToList();
            if (jzd)
                yield return hand.Where(id => id == 17 || id == 43).ToList();
            for (int w = 1; w <= (jzd ? 2 : 3); w++)
            {
                for (int lo = 3; lo <= 14; lo++)
                {
                    List<int> body = new List<int>();
                    for (int hi = lo; hi <= 14 && by[hi].Count >= w; hi++)
                    {
                        body.AddRange(by[hi].Take(w));
                        yield return new List<int>(body);
                        if (w == 3 && !jzd)
                        {
                            int k = hi - lo + 1;
                            List<int> others = Enumerable.Range(3, 15).Where(r => r < lo || r > hi).ToList();
                            List<int> singles = others.SelectMany(r => by[r]).Take(k).ToList();
                            List<int> pairs = others.Where(r => by[r].Count >= 2).Take(k).SelectMany(r => by[r].Take(2)).ToList();
                            if (singles.Count == k)
                                yield return body.Concat(singles).ToList();
                            if (pairs.Count == 2 * k)
                                yield return body.Concat(pairs).ToList();
                        }
                    }
                }
            }
        }

        public static string Join(IEnumerable<int> cards)
        {
            return string.Join(",", cards);
        }

        public static List<int> Sorted(IEnumerable<int> cards)
        {
            return cards.OrderBy(Rank).ThenBy(id => id).ToList();
        }
    }

    /// <summary>
    /// Ddz (and Jzd with its own shapes): 17 cards each and 3 bottom cards; bidding 1-3 ("H"
    /// asks, "I" shows a bid), the landlord takes the bottom ("G"), then turns ("J"), plays ("K",
    /// the seat alone is a pass), the remaining hands ("V") and the scores ("L").
    /// </summary>
    public class PokerTable : Table
    {
        readonly bool jzd;
        readonly List<int>[] hands = new List<int>[3];
        List<int> bottom;
        int turn, bid, bidder, bids, lord, beishu, lastSeat, passes;
        bool bidding;
        Shape last;
        readonly int[] played = new int[3];
        /// <summary>What the client shows at each seat: its last play ("-1" a pass, "-2" none) and
        /// its bid (-1 none).</summary>
        readonly string[] shown = new string[3];
        readonly int[] calls = new int[3];

        public PokerTable(bool jzd)
        {
            this.jzd = jzd;
        }

        protected override void StartHand()
        {
            List<int> deck = Shuffled(Enumerable.Range(1, 54));
            for (int i = 0; i < 3; i++)
            {
                hands[i] = deck.Skip(17 * i).Take(17).ToList();
                played[i] = 0;
                shown[i] = "-2";
                calls[i] = -1;
            }
            lord = -1;
            bottom = deck.Skip(51).ToList();
            Send("F" + Poker.Join(hands[0]) + ";" + Poker.Join(Poker.Sorted(hands[0])));
            Send("Z" + Poker.Join(Poker.Sorted(hands[0])) + ";17;17");
            Send("Y1," + Room.base_score);
            bid = 0;
            bidder = -1;
            bids = 0;
            beishu = 1;
            last = null;
            bidding = true;
            turn = Program.Rnd.Next(3);
            After(1.5, AskBid);
        }

        void AskBid()
        {
            Send(BidPrompt());
            if (Seats[turn].Bot)
                After(0.9, () => DoBid(BotBid(hands[turn])));
            else
                After(Dropped != null ? 0.9 : 15, () => { Late(); DoBid(0); });
        }

        string BidPrompt()
        {
            return "H0" + turn + (turn == 0 ? string.Concat(Enumerable.Range(bid + 1, 3 - bid)) : string.Empty) + ",15";
        }

        int BotBid(List<int> hand)
        {
            int strength = hand.Sum(id => Poker.Rank(id) >= 15 ? Poker.Rank(id) - 13 : 0)
                + hand.GroupBy(Poker.Rank).Count(g => g.Count() == 4) * 3;
            int want = strength >= 9 ? 3 : strength >= 6 ? 2 : strength >= 4 ? 1 : 0;
            return want > bid ? want : 0;
        }

        void DoBid(int score)
        {
            if (score > bid)
            {
                bid = score;
                bidder = turn;
            }
            calls[turn] = score > 0 && bidder == turn ? score : 0;
            Send("I0" + turn + calls[turn]);
            bids++;
            if (bid == 3 || bids == 3)
            {
                bidding = false;
                if (bidder < 0)
                {
                    Program.Log("table " + Id + ": nobody bid, dealing again");
                    After(1.5, StartHand);
                    return;
                }
                After(1, TakeBottom);
                return;
            }
            turn = (turn + 1) % 3;
            After(0.6, AskBid);
        }

        void TakeBottom()
        {
            lord = bidder;
            beishu = bid;
            hands[lord].AddRange(bottom);
            Send("G" + lord + "," + (jzd ? Room.base_score + "," + beishu : beishu.ToString()) + "," + Poker.Join(bottom));
            Send("Y" + beishu + "," + Room.base_score);
            Send("Z" + Poker.Join(Poker.Sorted(hands[0])) + ";" + hands[1].Count + ";" + hands[2].Count);
            turn = lord;
            lastSeat = lord;
            passes = 0;
            After(1, Turn);
        }

        void Turn()
        {
            shown[turn] = "-2";
            Send(TurnPrompt());
            if (Seats[turn].Bot)
                After(0.9, BotPlay);
            else
                After(Dropped != null ? 0.9 : 60, () => { Late(); PlayCards(turn == 0 ? Poker.Suggest(hands[0], last, jzd) : null); });
        }

        string TurnPrompt()
        {
            bool lead = last == null;
            bool cannot = !lead && Poker.Suggest(hands[turn], last, jzd) == null;
            return "J" + ((lead ? 1 : 0) + (cannot ? 5 : 0)) + turn + "15";
        }

        /// <summary>
        /// "@D": the landlord (-1 while bidding), two unread fields, the multiple, the base score,
        /// the bottom cards ("0" before they are taken), each seat's last play, (Jzd: one unread
        /// field,) the kick and counter-kick seats (none) and each seat's bid while bidding; then
        /// the user's cards and the counts ("Z") and the prompt of the seat to move.
        /// </summary>
        protected override void Recover()
        {
            string[] head = { lord.ToString(), "0", "0", beishu.ToString(), Room.base_score.ToString(), lord < 0 ? "0" : Poker.Join(bottom) };
            IEnumerable<string> talk = shown.Concat(jzd ? new[] { "0" } : new string[0]).Concat(new[] { "-1", "-1" });
            Send("@D" + string.Join(";", head.Concat(talk).Concat(calls.Select(c => (bidding ? c : -1).ToString()))));
            Send("Z" + Poker.Join(Poker.Sorted(hands[0])) + ";" + hands[1].Count + ";" + hands[2].Count);
            if (bidding || lord >= 0)
                Send(bidding ? BidPrompt() : TurnPrompt());
        }

        void BotPlay()
        {
            List<int> play = Poker.Suggest(hands[turn], last, jzd);
            bool partner = last != null && turn != lord && lastSeat != lord;
            if (last != null && (partner || play != null && Poker.Classify(play, jzd).Power > 0 && hands[lastSeat].Count > 5))
                play = null;
            if (last == null && play != null)
            {
                int low = Poker.Rank(play[0]);
                List<int> group = hands[turn].Where(id => Poker.Rank(id) == low).ToList();
                if (Poker.Classify(group, jzd) != null && group.Count < 4)
                    play = group;
            }
            PlayCards(play);
        }

        protected override void Play(string action)
        {
            if (bidding && action.StartsWith("I0") && turn == 0)
            {
                int score;
                int.TryParse(action.Substring(2), out score);
                DoBid(score > bid && score <= 3 ? score : 0);
            }
            else if (action == "P" && !bidding)
            {
                List<int> hint = turn == 0 ? Poker.Suggest(hands[0], last, jzd) : null;
                Send("P" + (hint == null ? string.Empty : Poker.Join(hint)));
            }
            else if (action.StartsWith("K") && !bidding && turn == 0)
            {
                List<int> cards = action.Substring(1).Split(',').Where(x => x.Length > 0).Select(int.Parse).Distinct().ToList();
                Shape s = cards.Count == 0 ? null : Poker.Classify(cards, jzd);
                bool ok = cards.Count == 0 ? last != null : s != null && cards.All(hands[0].Contains) && (last == null || Poker.Beats(s, last));
                if (ok)
                    PlayCards(cards.Count == 0 ? null : cards);
                else
                    Turn();
            }
            else if (action == "Q")
            {
                Send("T0");
            }
        }

        void PlayCards(List<int> cards)
        {
            shown[turn] = cards == null || cards.Count == 0 ? "-1" : Poker.Join(cards);
            if (cards == null || cards.Count == 0)
            {
                Send("K" + turn);
                if (++passes == 2)
                {
                    last = null;
                    passes = 0;
                }
            }
            else
            {
                Shape s = Poker.Classify(cards, jzd);
                bool lead = last == null;
                hands[turn].RemoveAll(cards.Contains);
                played[turn]++;
                Send("K" + turn + Poker.Join(cards) + ";" + s.Type + ";" + s.Rank + ";" + (lead ? 1 : 0) + (s.Type == 9 && jzd ? ";" + turn : string.Empty));
                if (s.Power > 0)
                {
                    beishu *= 2;
                    Send("Y" + beishu + "," + Room.base_score);
                }
                last = s;
                lastSeat = turn;
                passes = 0;
                if (hands[turn].Count == 0)
                {
                    After(0.8, Finish);
                    return;
                }
            }
            turn = (turn + 1) % 3;
            After(0.4, Turn);
        }

        /// <summary>
        /// The landlord wins or loses twice the stake, each farmer once; the stake is base score
        /// times the bid, doubled by each bomb and by a spring (the losers never played a card).
        /// "L": 1 when the landlord won (else Ddz 0, Jzd 2: Jzd's 0 is a draw), the scores, and
        /// for Ddz the spring (1, or 2 when the landlord's first play was his only one).
        /// </summary>
        void Finish()
        {
            int winner = lastSeat;
            bool lordWins = winner == lord;
            bool spring = lordWins ? played[(lord + 1) % 3] + played[(lord + 2) % 3] == 0 : played[lord] <= 1;
            int stake = Room.base_score * beishu * (spring ? 2 : 1);
            int[] scores = new int[3];
            for (int i = 0; i < 3; i++)
                scores[i] = (i == lord ? 2 : 1) * stake * ((i == lord) == lordWins ? 1 : -1);
            Send("V" + string.Join(";", hands.Select(h => Poker.Join(Poker.Sorted(h)))));
            int[] paid = EndHand(scores);
            Send("L" + (lordWins ? 1 : jzd ? 2 : 0) + string.Join(",", paid) + (jzd ? string.Empty : "," + (spring ? lordWins ? 1 : 2 : 0)));
        }
    }
}
