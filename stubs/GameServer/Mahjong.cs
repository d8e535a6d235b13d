// Game-server stand-in (not the game's server): mahjong tables (four players, or two with one suit
// and the honours). Tiles are two-digit codes: tens 0-2 a suit with ranks 0-8, 3 the honours.
// Messages as MahjongGameBase / TwoPeopleGame read them: F0 positions, F1 banker bets, F2 the deal
// (after the client's G1), then draws "G x,seat,wall,tile", card events "J seat,time,index,turn,
// za,peng,gang,zuan,bian,hu,cancel,gangza,ting[,tiles,fan]", plays "K seat,code,tile" (0 discard,
// 1 pung, 2 kong, 3 concealed kong, 9 win on a discard, 10 self-drawn win), hands "Z", the shown
// hands "V" and the settlement "L". The user answers with "K<action>,<tile>" (0 discard, 1 pung,
// 2 kong, 8 win, 9/11 pass). Before the deal of a normal four-player room the side bets go round
// ("H" asks, "I" answers and shows); a turn left to run out puts the user in auto-play ("T1") until
// a cancel ("Q") or the hand's end ("T0"); the next hand starts by itself 30 s after a hand unless
// the user asks first. A user who comes back to a dropped hand gets it as Restitution reads it ("@D").
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class MahjongTable : Table
    {
        /// <summary>The tiles that each deal takes first, in order (the start argument "wall"); the rest are shuffled.</summary>
        public static List<int> Wall = new List<int>();
        static readonly string[] winds = { "东", "南", "西", "北" };
        List<int> wall;
        List<int>[] hands, discards;
        List<int[]>[] melds;
        int banker = -1, bankerCount, turn, lastTile = -1, lastFrom = -1, index;
        int[][] bets;
        /// <summary>What the table waits for: "bet0".."bet2" (the user's side bet), "deal" (G1),
        /// "start" (G2), "discard" (the turn seat), "claim" (the user's answer to a discard).</summary>
        string phase;
        bool claimPeng, claimGang, claimHu, auto;
        /// <summary>The last card event that asked the user for a move.</summary>
        string prompt;

        protected override int DefaultSites { get { return 4; } }

        int N { get { return Seats.Length; } }

        static string T(int tile) { return tile.ToString("00"); }

        string Wind(int seat) { return winds[(seat - banker + N) % N * (4 / N)]; }

        protected override void StartHand()
        {
            IEnumerable<int> kinds = N == 2 ? Enumerable.Range(10, 9).Concat(Enumerable.Range(30, 7)) : new[] { 0, 10, 20 }.SelectMany(s => Enumerable.Range(s, 9)).Concat(Enumerable.Range(30, 7));
            wall = Shuffled(kinds.SelectMany(k => Enumerable.Repeat(k, 4)));
            Wall.ForEach(t => wall.Remove(t));
            wall.InsertRange(0, Wall);
            hands = new List<int>[N];
            melds = new List<int[]>[N];
            discards = new List<int>[N];
            banker = banker < 0 ? Program.Rnd.Next(N) : banker;
            for (int i = 0; i < N; i++)
            {
                hands[i] = wall.Take(13).ToList();
                wall.RemoveRange(0, 13);
                melds[i] = new List<int[]>();
                discards[i] = new List<int>();
            }
            lastTile = lastFrom = -1;
            string me = Wind(0);
            if (N == 2)
            {
                Send("F0" + string.Join(",", new[] { "15", banker.ToString(), bankerCount.ToString(), me, "0", "9", "9" }.Concat(Enumerable.Repeat("0", 8))));
            }
            else
            {
                string[] others = Enumerable.Range(1, 3).Select(Wind).ToArray();
                string select = Betting ? "0" : "9";
                Send("F0" + string.Join(",", new[] { "15", banker.ToString(), bankerCount.ToString(), me }.Concat(others).Concat(Enumerable.Repeat(select, 4)).Concat(Enumerable.Repeat("0", 16))));
            }
            bets = Enumerable.Range(0, N).Select(i => new int[4]).ToArray();
            if (Betting)
                AskBet(0);
            else
                EndBets();
        }

        /// <summary>The side bets before the deal, at a normal four-player room (type 0).</summary>
        bool Betting { get { return N == 4 && Room.room_Type == 0; } }

        /// <summary>
        /// Bet step 0: the banker sits (zuo 10/20/30 or 5/10 with a raise); 1: the others run (pao) and
        /// raise (ti); 2: the banker pulls (la) against what they ran. The user is asked with "H0,15,step"
        /// (step 2 adds the three pull amounts and whether each is open) and answers "I<step><values>";
        /// each seat's choice goes out as "I<seat>,<kind>,..." for the banker view.
        /// </summary>
        void AskBet(int step)
        {
            int run = Enumerable.Range(0, N).Where(s => s != banker).Sum(s => bets[s][1] + bets[s][2]);
            if (step == 2 && run == 0 || step > 2)
            {
                EndBets();
                return;
            }
            phase = "bet" + step;
            bool user = step == 1 ? banker != 0 : banker == 0;
            for (int s = 1; s < N; s++)
            {
                if ((step == 1) != (s == banker))
                    SetBet(s, step, step == 0 ? new[] { new[] { 10, 20, 30 }[Program.Rnd.Next(3)] } : step == 1 ? new[] { new[] { 0, 0, 10, 20 }[Program.Rnd.Next(4)], Program.Rnd.Next(2) * 5 } : new[] { Program.Rnd.Next(2) * run });
            }
            if (!user)
            {
                After(1.5, () => AskBet(step + 1));
                return;
            }
            Send("H0,15," + step + (step == 2 ? "," + run + "," + 2 * run + "," + Math.Max(1, run / 2) + ",1,1,1" : string.Empty));
            After(16, () => SetBet(0, step, new[] { step == 0 ? 10 : 0 }));
        }

        void SetBet(int seat, int step, int[] v)
        {
            int[] b = bets[seat];
            if (step == 0)
            {
                b[0] = v[0];
                b[2] = v.Length > 2 ? v[2] : 0;
                Send("I" + seat + ",0," + b[0] + ",0," + b[2]);
            }
            else if (step == 1)
            {
                b[1] = v[0];
                b[2] = v.Length > 1 ? v[1] : 0;
                Send("I" + seat + ",1,0," + b[1] + "," + b[2]);
            }
            else
            {
                b[3] = v[0];
                Send("I" + seat + ",2," + b[3]);
            }
            if (seat == 0)
                After(1, () => AskBet(step + 1));
        }

        void UserBet(int step, string values)
        {
            int[] v = values.Split(',').Select(x => { int n; return int.TryParse(x, out n) ? n : -1; }).ToArray();
            int run = Enumerable.Range(0, N).Where(s => s != banker).Sum(s => bets[s][1] + bets[s][2]);
            int raise = step == 0 ? (v.Length > 2 ? v[2] : 0) : v.Length > 1 ? v[1] : 0;
            bool ok = step == 0 ? new[] { 5, 10, 20, 30 }.Contains(v[0]) && new[] { 0, 5, 10 }.Contains(raise)
                : step == 1 ? new[] { 0, 5, 10, 20 }.Contains(v[0]) && new[] { 0, 5, 10 }.Contains(raise)
                : new[] { 0, run, 2 * run, Math.Max(1, run / 2) }.Contains(v[0]);
            if (!ok)
                return;
            phase = "bets";
            SetBet(0, step, v);
        }

        /// <summary>The bets of each seat (zuo, pao, ti, la), then the deal after the client's G1.</summary>
        void EndBets()
        {
            Send("F1" + string.Join(",", bets.SelectMany(b => b)));
            phase = "deal";
            After(8, Deal);
        }

        void Deal()
        {
            hands[banker].Add(wall[0]);
            wall.RemoveAt(0);
            hands[0].Sort();
            Send("F20;0;" + string.Join(",", hands[0].Select(T)) + ";" + string.Join(";", Enumerable.Range(1, N - 1).Select(i => hands[i].Count)));
            phase = "start";
            After(8, Begin);
        }

        void Begin()
        {
            turn = banker;
            TurnAfterDraw(-1);
        }

        static string Meld(int[] m)
        {
            return m[0] + "," + string.Join(",", Enumerable.Repeat(T(m[1]), m[0] >= 2 ? 4 : 3));
        }

        string Melds(int seat)
        {
            return string.Concat(melds[seat].Select(m => ";" + Meld(m)));
        }

        void SendHand(int seat)
        {
            Send("Z" + (seat == 0 ? "0;" + string.Join(",", hands[0].OrderBy(x => x).Select(T)) : seat + ";" + hands[seat].Count) + Melds(seat));
        }

        void Draw()
        {
            if (wall.Count == 0)
            {
                Finish(-1, -1, -1);
                return;
            }
            int tile = wall[0];
            wall.RemoveAt(0);
            hands[turn].Add(tile);
            Send("G0," + turn + "," + wall.Count + "," + (turn == 0 ? T(tile) : "0"));
            TurnAfterDraw(tile);
        }

        /// <summary>The turn seat holds a tile more than its sets: it may win, kong, or discard.</summary>
        void TurnAfterDraw(int drawn)
        {
            phase = "discard";
            List<int> kongs = hands[turn].GroupBy(x => x).Where(g => g.Count() == 4).Select(g => g.Key)
                .Concat(melds[turn].Where(m => m[0] == 0 && hands[turn].Contains(m[1])).Select(m => m[1])).ToList();
            bool win = IsWin(hands[turn]);
            if (!Seats[turn].Bot)
            {
                List<int> offer = (win && drawn >= 0 ? new[] { drawn } : new int[0]).Concat(kongs).Distinct().ToList();
                if (auto)
                    After(0.4, () => { if (win) Win(0, -1, hands[0].Last()); else Discard(0, hands[0].Last()); });
                else
                {
                    Event(0, true, false, kongs.Count > 0, win, offer, win ? Fans(0, true).Sum(f => f.Value) : 0);
                    After(15, TimeOut);
                }
                return;
            }
            Send("J" + turn + ",15," + ++index);
            After(0.4, () =>
            {
                if (win)
                    Win(turn, -1, drawn >= 0 ? drawn : hands[turn].Last());
                else if (kongs.Count > 0)
                    Kong(turn, kongs[0], false);
                else
                    Discard(turn, BotDiscard(hands[turn]));
            });
        }

        void Event(int seat, bool turnFlag, bool peng, bool gang, bool hu, List<int> tiles, int fan)
        {
            string flags = "0," + (peng ? 1 : 0) + "," + (gang ? 1 : 0) + ",0,0," + (hu ? 1 : 0) + "," + (peng || gang || hu ? 1 : 0) + ",0,0";
            prompt = "J" + seat + ",15," + ++index + "," + (turnFlag ? 1 : 0) + "," + flags + (tiles.Count > 0 ? "," + string.Concat(tiles.Select(T)) + "," + fan : string.Empty);
            Send(prompt);
        }

        static int BotDiscard(List<int> hand)
        {
            return hand.OrderBy(t => hand.Count(x => x == t) * 3 + (t >= 30 ? 0 : hand.Count(x => x != t && x / 10 == t / 10 && Math.Abs(x - t) <= 2)))
                .ThenByDescending(t => t).First();
        }

        protected override void Play(string action)
        {
            if (action == "G1" && phase == "deal")
                Deal();
            else if (action == "G2" && phase == "start")
                Begin();
            else if (action == "Q")
            {
                auto = false;
                Send("T0");
            }
            else if (action[0] == 'I' && action.Length > 2 && phase == "bet" + action[1])
                UserBet(action[1] - '0', action.Substring(2));
            if (!action.StartsWith("K") || action.IndexOf(',') < 0)
                return;
            int code, tile;
            string[] f = action.Substring(1).Split(',');
            if (!int.TryParse(f[0], out code) || !int.TryParse(f[1], out tile))
                return;
            if (phase == "discard" && turn == 0)
            {
                if (code == 0 && hands[0].Contains(tile))
                    Discard(0, tile);
                else if (code == 8 && IsWin(hands[0]))
                    Win(0, -1, tile);
                else if (code == 2 && (hands[0].Count(x => x == tile) == 4 || melds[0].Exists(m => m[0] == 0 && m[1] == tile) && hands[0].Contains(tile)))
                    Kong(0, tile, false);
            }
            else if (phase == "claim" && tile == lastTile)
            {
                if (code == 8 && claimHu)
                {
                    hands[0].Add(tile);
                    Win(0, lastFrom, tile);
                }
                else if (code == 1 && claimPeng)
                    Pung(0);
                else if (code == 2 && claimGang)
                    Kong(0, tile, true);
                else
                    BotClaims();
            }
        }

        /// <summary>The user let the turn time run out: the table plays for it (auto-play, "T1") until
        /// it cancels ("Q") or the hand ends.</summary>
        void TimeOut()
        {
            auto = true;
            Send("T1");
            Discard(0, hands[0].Last());
        }

        /// <summary>
        /// "@D" as Restitution's InitGame reads it, ';'-separated: two unread fields, the time, the
        /// banker, its count, the seats' winds, their side-bet states, each seat's bets (zuo, pao,
        /// ti, la), two unread fields, the tiles taken from the wall (the client reads only their
        /// sum; none before the deal), then each seat's "tiles_melds_discards" (the user's tiles,
        /// the others' counts; melds joined by '-', "0" for none); then auto-play ("T1") or the
        /// card event that asks the user for a move.
        /// </summary>
        protected override void Recover()
        {
            bool dealt = !phase.StartsWith("bet") && phase != "deal";
            string select = Betting ? "0" : "9";
            IEnumerable<string> head = new[] { "0", "0", "15", banker.ToString(), bankerCount.ToString(), string.Join(",", Enumerable.Range(0, N).Select(Wind)), string.Join(",", Enumerable.Repeat(select, N)) };
            IEnumerable<string> seats = Enumerable.Range(0, N).Select(i => (i == 0 ? string.Join(",", hands[0].OrderBy(x => x).Select(T)) : hands[i].Count.ToString())
                + "_" + (melds[i].Count == 0 ? "0" : string.Join("-", melds[i].Select(Meld))) + "_" + (discards[i].Count == 0 ? "0" : string.Join(",", discards[i].Select(T))));
            Send("@D" + string.Join(";", head.Concat(bets.Select(b => string.Join(",", b))).Concat(new[] { "0", "0", dealt ? ((N == 2 ? 64 : 136) - wall.Count).ToString() : "0", "0" }).Concat(seats)));
            if (auto)
                Send("T1");
            else if (phase == "claim" || phase == "discard" && turn == 0)
                Send(prompt);
        }

        void Discard(int seat, int tile)
        {
            hands[seat].Remove(tile);
            discards[seat].Add(tile);
            lastTile = tile;
            lastFrom = seat;
            Send("K" + seat + ",0," + T(tile));
            if (seat == 0)
                SendHand(0);
            if (seat != 0)
            {
                List<int> with = hands[0].Concat(new[] { tile }).ToList();
                claimHu = IsWin(with);
                claimPeng = hands[0].Count(x => x == tile) >= 2;
                claimGang = hands[0].Count(x => x == tile) == 3 && wall.Count > 0;
                if ((claimHu || claimPeng || claimGang) && !auto)
                {
                    phase = "claim";
                    Event(0, false, claimPeng, claimGang, claimHu, new List<int> { tile }, claimHu ? Fans(0, false, with).Sum(x => x.Value) : 0);
                    After(15, BotClaims);
                    return;
                }
            }
            phase = "wait";
            After(0.3, BotClaims);
        }

        /// <summary>The stand-ins after a discard: a win first, then a kong or (half the time) a pung.</summary>
        void BotClaims()
        {
            phase = "wait";
            for (int k = 1; k < N; k++)
            {
                int s = (lastFrom + k) % N;
                if (s != 0 && IsWin(hands[s].Concat(new[] { lastTile }).ToList()))
                {
                    hands[s].Add(lastTile);
                    Win(s, lastFrom, lastTile);
                    return;
                }
            }
            for (int k = 1; k < N; k++)
            {
                int s = (lastFrom + k) % N;
                int have = s == 0 ? 0 : hands[s].Count(x => x == lastTile);
                if (have == 3 && wall.Count > 0)
                {
                    Kong(s, lastTile, true);
                    return;
                }
                if (have == 2 && Program.Rnd.Next(2) == 0)
                {
                    Pung(s);
                    return;
                }
            }
            turn = (lastFrom + 1) % N;
            After(0.3, Draw);
        }

        void Pung(int seat)
        {
            hands[seat].Remove(lastTile);
            hands[seat].Remove(lastTile);
            discards[lastFrom].RemoveAt(discards[lastFrom].Count - 1);
            melds[seat].Add(new[] { 0, lastTile });
            Send("K" + seat + ",1," + T(lastTile));
            SendHand(seat);
            turn = seat;
            phase = "discard";
            if (seat == 0)
            {
                Event(0, true, false, false, false, new List<int>(), 0);
                After(15, TimeOut);
            }
            else
            {
                Send("J" + seat + ",15," + ++index);
                After(0.4, () => Discard(seat, BotDiscard(hands[seat])));
            }
        }

        /// <summary>A kong of a discard, four in the hand, or a pung and the fourth; then a draw.</summary>
        void Kong(int seat, int tile, bool fromDiscard)
        {
            int[] pung = melds[seat].Find(m => m[0] == 0 && m[1] == tile);
            bool concealed = !fromDiscard && pung == null;
            if (fromDiscard)
                discards[lastFrom].RemoveAt(discards[lastFrom].Count - 1);
            hands[seat].RemoveAll(x => x == tile);
            if (pung != null)
                pung[0] = 2;
            else
                melds[seat].Add(new[] { concealed ? 3 : 2, tile });
            Send("K" + seat + "," + (concealed ? 3 : 2) + "," + T(tile));
            SendHand(seat);
            turn = seat;
            After(0.6, Draw);
        }

        void Win(int seat, int from, int tile)
        {
            phase = "end";
            Send("K" + seat + "," + (from < 0 ? 10 : 9) + "," + T(tile));
            Finish(seat, from, tile);
        }

        /// <summary>
        /// The winner takes the base score times its fans from the discarder, or times twice its fans
        /// (the total that the client shows) from each other player on a self-drawn win; a drawn game
        /// (winner -1) moves nothing. Auto-play ends with the hand; a match keeps the user's win (or
        /// first hand) for the champion's share.
        /// </summary>
        void Finish(int seat, int from, int tile)
        {
            phase = "end";
            if (auto)
                Send("T0");
            auto = false;
            Dictionary<string, int> fans = seat < 0 ? new Dictionary<string, int>() : Fans(seat, from < 0);
            int[] scores = new int[N];
            if (seat >= 0)
            {
                int each = Room.base_score * Math.Max(1, fans.Values.Sum()) * (from < 0 ? 2 : 1);
                for (int i = 0; i < N; i++)
                {
                    if (i != seat && (from < 0 || i == from))
                    {
                        int pay = each + Stake(seat, i) * Room.base_score / 10;
                        scores[i] -= pay;
                        scores[seat] += pay;
                    }
                }
            }
            string shown = string.Join(";", hands.Select(h => string.Join(",", h.OrderBy(x => x).Select(T))));
            Send("V" + seat + ";" + from + ";" + (tile < 0 ? string.Empty : T(tile)) + ";" + shown);
            if (Human != null && Human.MatchMode != 0 && (seat == 0 || Human.MatchHands == 0))
                Human.MatchWin = new[] { (seat == 0 ? fans.Values.Sum() : 0).ToString(), seat == 0 ? T(tile) : string.Empty,
                    string.Concat(hands[0].OrderBy(x => x).Select(T)) + string.Concat(melds[0].Select(m => "," + m[0] + string.Concat(Enumerable.Repeat(T(m[1]), m[0] >= 2 ? 4 : 3)))) };
            int[] paid = EndHand(scores);
            bankerCount = seat == banker ? bankerCount + 1 : 0;
            if (seat >= 0 && seat != banker)
                banker = (banker + 1) % N;
            string cards = seat < 0 ? string.Empty : string.Concat(melds[seat].Select(m => string.Join(",", Enumerable.Repeat(T(m[1]), m[0] >= 2 ? 4 : 3)) + "_")) + string.Join(",", hands[seat].OrderBy(x => x).Select(T));
            string fanText = fans.Count == 0 ? "-" : string.Join(",", fans.Select(kv => kv.Key + "," + kv.Value));
            string gangs = string.Join(";", melds.Select(m => m.Count(x => x[0] == 2) + "" + m.Count(x => x[0] == 3)));
            if (N == 2)
                Send("L" + seat + ";" + from + ";" + paid[0] + ";" + paid[1] + ";0;0;" + cards + ";" + (tile < 0 ? "-" : T(tile)) + ";0;" + fanText + ";" + gangs);
            else
                Send("L" + seat + ";" + from + ";" + string.Join(";", paid) + ";0;0;0;0;" + cards + ";" + (tile < 0 ? "-" : T(tile)) + ";0;" + fanText + ";" + gangs);
            if (!Room.IsMatch() || Human != null && Human.MatchMode != 0)
                NextAfter(30);
        }

        /// <summary>The user leaves at the end of a hand (end action 3): stood up, still in the room,
        /// where the client offers to sit again or go back to the lobby.</summary>
        protected override void Exit()
        {
            Session s = Human;
            Method("On_Site_StandUp", 0);
            Leave(s);
            s.Table = null;
        }

        /// <summary>The side bets between the banker and another seat: the banker's sit, raise and pull
        /// (if the other ran), the other's run and raise; a tenth of the base score each.</summary>
        int Stake(int a, int b)
        {
            if (a != banker && b != banker)
                return 0;
            int other = a == banker ? b : a;
            return bets[banker][0] + bets[banker][2] + (bets[other][1] > 0 ? bets[banker][3] : 0) + bets[other][1] + bets[other][2];
        }

        Dictionary<string, int> Fans(int seat, bool selfDrawn, List<int> hand = null)
        {
            hand = hand ?? hands[seat];
            List<int> all = hand.Concat(melds[seat].Select(m => m[1])).ToList();
            Dictionary<string, int> f = new Dictionary<string, int> { { "平胡", 1 } };
            if (selfDrawn)
                f["自摸"] = 1;
            if (melds[seat].Count == 0)
                f["门清"] = 1;
            if (hand.GroupBy(x => x).All(g => g.Count() >= 2 && g.Count() != 4) && hand.GroupBy(x => x).Count(g => g.Count() == 2) == 1)
                f["碰碰胡"] = 2;
            if (all.All(t => t < 30) && all.Select(t => t / 10).Distinct().Count() == 1)
                f["清一色"] = 3;
            return f;
        }

        /// <summary>Four sets (pungs, or runs within a suit) and a pair, or seven pairs.</summary>
        public static bool IsWin(List<int> hand)
        {
            if (hand.Count % 3 != 2)
                return false;
            int[] c = new int[40];
            foreach (int t in hand)
                c[t]++;
            if (hand.Count == 14 && c.All(x => x == 0 || x == 2))
                return true;
            for (int p = 0; p < 40; p++)
            {
                if (c[p] < 2)
                    continue;
                c[p] -= 2;
                bool ok = Sets(c);
                c[p] += 2;
                if (ok)
                    return true;
            }
            return false;
        }

        static bool Sets(int[] c)
        {
            int i = Array.FindIndex(c, x => x > 0);
            if (i < 0)
                return true;
            if (c[i] >= 3)
            {
                c[i] -= 3;
                bool ok = Sets(c);
                c[i] += 3;
                if (ok)
                    return true;
            }
            if (i < 30 && i % 10 <= 6 && c[i + 1] > 0 && c[i + 2] > 0)
            {
                c[i]--; c[i + 1]--; c[i + 2]--;
                bool ok = Sets(c);
                c[i]++; c[i + 1]++; c[i + 2]++;
                return ok;
            }
            return false;
        }
    }
}
