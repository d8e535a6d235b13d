// Game-server stand-in (not the game's server): JinHua (three cards, blind or looked bets,
// comparing) and Showhand (five-card stud with a hole card, a betting round after each card)
// tables. Every seat antes the base score; a round ends when each seat still in has acted since
// the last raise; the last seat left, or the best hand at the end, takes the pot. Messages as
// JinHuaBarGameBase / ShowhandGameBase read them: F deals, Z the table money, J whose turn (with
// the user's buttons and amounts), K the actions (K0 bets and folds, K1 looks, K2 compares: the
// challenger, the other seat, the bet, the winner; K3 the winners), V the shown hands, L each
// seat's net money. The user may look or fold at any time; a bet that the turn does not allow is
// refused by offering the turn again. A user who comes back to a dropped hand is seated again at its
// room login (the client waits for it) and, once its seats show, gets the hand as Restitution
// reads it ("@D").
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class StudTable : Table
    {
        readonly bool showhand;
        List<int>[] cards;
        int[] bet, roundBet;
        bool[] inHand, looked;
        int dealer = -1, turn, stake, toAct, circle, shown;
        bool first, waitAnim, matched;
        /// <summary>The turn offered to the user, until the turn moves on.</summary>
        string prompt;

        public StudTable(bool showhand)
        {
            this.showhand = showhand;
        }

        protected override int DefaultSites { get { return 5; } }

        /// <summary>The desk view's InitPerson shows the seats 0.384 s after the table.</summary>
        protected override bool SeatsFirst { get { return true; } }

        int N { get { return Seats.Length; } }

        static int R(int id)
        {
            int r = id % 13;
            return r == 0 ? 13 : r == 1 ? 14 : r;
        }

        /// <summary>
        /// A comparable value of the cards. JinHua: three of a kind 5, straight flush 4, flush 3,
        /// straight 2, pair 1, high card 0. Showhand: straight flush 8, four 7, full house 6,
        /// flush 5, straight 4, three 3, two pairs 2, pair 1, high card 0. The category is the
        /// value divided by 15^5.
        /// </summary>
        public static int Value(IList<int> hand, bool showhand)
        {
            List<IGrouping<int, int>> groups = hand.Select(R).GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            List<int> ranks = groups.SelectMany(g => g).ToList();
            bool flush = hand.Count >= 3 && hand.Select(id => (id - 1) / 13).Distinct().Count() == 1 && hand.Count == (showhand ? 5 : 3);
            bool straight = groups.Count == hand.Count && hand.Count == (showhand ? 5 : 3) && (ranks[0] - ranks[ranks.Count - 1] == hand.Count - 1 || !showhand && ranks.SequenceEqual(new[] { 14, 3, 2 }));
            int top = groups[0].Count(), second = groups.Count > 1 ? groups[1].Count() : 0, cat;
            if (showhand)
                cat = straight && flush ? 8 : top == 4 ? 7 : top == 3 && second == 2 ? 6 : flush ? 5 : straight ? 4 : top == 3 ? 3 : top == 2 && second == 2 ? 2 : top == 2 ? 1 : 0;
            else
                cat = top == 3 ? 5 : straight && flush ? 4 : flush ? 3 : straight ? 2 : top == 2 ? 1 : 0;
            int v = cat;
            for (int i = 0; i < 5; i++)
                v = v * 15 + (i < ranks.Count ? ranks[i] : 0);
            return v;
        }

        static int Cat(int value)
        {
            return value / 759375;
        }

        /// <summary>
        /// Before each later hand the user is matched again: new stand-ins take the other sites, so
        /// that the client sets the table up afresh; the deal follows once it has.
        /// </summary>
        protected override void StartHand()
        {
            if (dealer >= 0 && !matched)
            {
                matched = true;
                for (int i = 1; i < N; i++)
                    Seats[i] = NewBot(i, Room);
                SendTable();
                Method("On_Flush_TableUserInfo", Id);
                After(2, StartHand);
                return;
            }
            matched = false;
            prompt = null;
            List<int> deck = Shuffled(Enumerable.Range(1, 52).Where(id => !showhand || R(id) >= 7));
            cards = new List<int>[N];
            bet = new int[N];
            roundBet = new int[N];
            inHand = new bool[N];
            looked = new bool[N];
            dealer = (dealer + 1) % N;
            for (int i = 0; i < N; i++)
            {
                inHand[i] = true;
                bet[i] = Room.base_score;
                cards[i] = deck.Skip(i * 5).Take(showhand ? 5 : 3).ToList();
            }
            stake = Room.base_score;
            circle = 1;
            first = true;
            shown = 2;
            string antes = string.Join(",", bet) + "," + string.Join(",", Enumerable.Repeat(0, N));
            if (showhand)
                Send("F0" + dealer + "," + Room.base_score + "," + Cap + "," + string.Join(",", cards.Select(c => c[1])) + "," + antes);
            else
                Send("F" + dealer + "," + Room.base_score + "," + Cap + "," + antes);
            SendMoney();
            waitAnim = true;
            After(6, StartRound);
        }

        int Cap { get { return Room.base_score * 10; } }

        int Pot { get { return bet.Sum(); } }

        int Active { get { return inHand.Count(x => x); } }

        void SendMoney()
        {
            string money = string.Join(",", Seats.Select((p, i) => p.Money - bet[i]));
            if (showhand)
                Send("Z" + string.Join(",", bet) + "," + Pot + "," + Cap + "," + money + "," + string.Join(",", roundBet) + "," + (inHand[0] ? 1 : 0));
            else
                Send("Z" + string.Join(",", bet) + "," + Pot + "," + circle + "," + Cap + "," + stake + "," + money + "," + circle + "," + stake);
        }

        /// <summary>A betting round: Showhand's starts at the best shown cards, JinHua's after the dealer.</summary>
        void StartRound()
        {
            waitAnim = false;
            toAct = Active;
            if (showhand)
            {
                stake = 0;
                roundBet = new int[N];
                turn = Enumerable.Range(0, N).Where(i => inHand[i]).OrderByDescending(i => Value(cards[i].Skip(1).Take(shown - 1).ToList(), true)).First();
            }
            else
                turn = Next(dealer);
            Turn();
        }

        int Next(int s)
        {
            do
                s = (s + 1) % N;
            while (!inHand[s]);
            return s;
        }

        int CallAmount(int s)
        {
            return showhand ? stake : stake * (looked[s] ? 2 : 1);
        }

        int[] Raises(int s)
        {
            int unit = showhand ? Room.base_score : (looked[s] ? 2 : 1);
            int[] levels = showhand ? new[] { stake + Room.base_score, stake + 2 * Room.base_score, stake + 5 * Room.base_score } : new[] { 2, 5, 10 }.Select(k => k * Room.base_score).ToArray();
            return levels.Select(l => l > stake && l <= Cap ? (showhand ? l : l * unit) : 0).ToArray();
        }

        void Turn()
        {
            int[] r = Raises(turn);
            if (turn == 0)
            {
                int call = CallAmount(0);
                if (showhand)
                    prompt = "J0,15," + (stake > 0 ? 1 : 0) + "," + (stake == 0 ? 1 : 0) + "," + string.Join(",", r.Select(x => x > 0 ? 1 : 0)) + ",1," + call + "," + string.Join(",", r) + "," + Cap;
                else
                    prompt = "J0,15," + (looked[0] ? 0 : 1) + ",1," + string.Join(",", r.Select(x => x > 0 ? 1 : 0)) + "," + (circle > 1 && Active > 1 ? 1 : 0) + ",1," + call + "," + string.Join(",", r) + "," + (first ? 1 : 0) + ",0," + call;
                Send(prompt);
                After(30, () => { Late(); Act(0, showhand && stake == 0 ? 'C' : 'F', 0); });
                return;
            }
            Send("J" + turn + ",15");
            After(1, BotAct);
        }

        void BotAct()
        {
            int s = turn;
            List<int> known = showhand ? cards[s].Take(shown).ToList() : cards[s];
            int cat = Cat(Value(known, showhand));
            int[] r = Raises(s);
            int roll = Program.Rnd.Next(10);
            if (!showhand && !looked[s] && roll < 3)
            {
                looked[s] = true;
                Send("K1" + s);
            }
            if (!showhand && circle > 2 && cat >= 1 && Active > 1 && roll < 4)
                Compare(s, Next(s));
            else if (cat >= 2 && r[0] > 0 && roll < 6)
                Act(s, 'R', r[0]);
            else if (cat == 0 && (showhand ? stake > Room.base_score * 2 : circle > 2) && roll < 5)
                Act(s, 'F', 0);
            else
                Act(s, showhand && stake == 0 ? 'C' : 'B', 0);
        }

        /// <summary>
        /// "@D" as Restitution reads it, ';'-separated. JinHua: the dealer, the turn, the round, the
        /// base score, the stake, the user's cards once looked ("0" before), then each seat's state
        /// (0 in, 1 in and looked, 2 out). Showhand: the round, two unread fields, the base score,
        /// the cap, each seat's cards (the others' hole card "0"), then each seat's state (0 in, 2
        /// out). Then the table money ("Z") and the turn offered to the user, if it waits.
        /// </summary>
        protected override void Recover()
        {
            IEnumerable<string> states = Enumerable.Range(0, N).Select(i => (inHand[i] ? looked[i] ? 1 : 0 : 2).ToString());
            if (showhand)
                Send("@D" + string.Join(";", new[] { (shown - 1).ToString(), "0", "0", Room.base_score.ToString(), Cap.ToString() }
                    .Concat(Enumerable.Range(0, N).Select(i => (i == 0 ? cards[0][0] : 0) + "," + string.Join(",", cards[i].Skip(1).Take(shown - 1)))).Concat(states)));
            else
                Send("@D" + string.Join(";", new[] { dealer.ToString(), turn.ToString(), circle.ToString(), Room.base_score.ToString(), stake.ToString(), looked[0] ? string.Join(",", cards[0]) : "0" }.Concat(states)));
            SendMoney();
            if (prompt != null && inHand[0])
                Send(prompt);
        }

        protected override void Play(string action)
        {
            if (action == "G1" && waitAnim)
                StartRound();
            else if (action == "G2" && waitAnim)
                AfterCompare();
            else if (action == "K7" && showhand)
                Send("K10," + cards[0][0]);
            else if (action == "K0" && !showhand && !looked[0] && inHand[0])
            {
                looked[0] = true;
                Send("K10," + string.Join(",", cards[0]));
                if (turn == 0)
                    Turn();
            }
            else if (action == "K6" && Playing && inHand[0])
            {
                Act(0, 'F', 0);
                return;
            }
            if (turn != 0 || !inHand[0] || waitAnim || !action.StartsWith("K") || action.Length < 2 || !Playing)
                return;
            int k = action[1] - '0', other;
            int[] r = Raises(0);
            if (showhand && k == 1 && stake == 0)
                Act(0, 'C', 0);
            else if (showhand ? k == 0 : k == 1)
                Act(0, 'B', 0);
            else if (k >= 2 && k <= 4 && r[k - 2] > 0)
                Act(0, 'R', r[k - 2]);
            else if (showhand && k == 5)
                Act(0, 'R', Cap);
            else if (!showhand && k == 7)
                Act(0, 'B', 0);
            else if (!showhand && k == 5 && circle > 1 && int.TryParse(action.Substring(2), out other) && other > 0 && other < N && inHand[other])
                Compare(0, other);
            else if (showhand ? k != 7 : k != 0)
                Turn();
        }

        /// <summary>'B' calls, 'C' checks, 'R' raises to an amount, 'F' folds.</summary>
        void Act(int s, char what, int amount)
        {
            int type;
            if (what == 'F')
            {
                inHand[s] = false;
                Send("K0" + s + "," + (showhand ? 6 : 2) + ",0,1");
                SendMoney();
                if (Active == 1)
                {
                    After(1, Showdown);
                    return;
                }
                if (s == turn && !waitAnim)
                    Advance(false);
                return;
            }
            if (what == 'R')
            {
                stake = showhand ? amount : amount / (looked[s] ? 2 : 1);
                type = showhand ? 2 : 1;
            }
            else
                type = what == 'C' ? 1 : 0;
            int pay = what == 'C' ? 0 : showhand ? Math.Max(0, stake - roundBet[s]) : CallAmount(s);
            bet[s] += pay;
            roundBet[s] += pay;
            Send("K0" + s + "," + type + "," + pay + (showhand && type != 1 ? ",1" : string.Empty));
            SendMoney();
            Advance(what == 'R');
        }

        void Advance(bool raised)
        {
            first = false;
            prompt = null;
            toAct = raised ? Active - 1 : toAct - 1;
            int from = turn;
            turn = Next(turn);
            if (!showhand && (turn - dealer + N - 1) % N <= (from - dealer + N - 1) % N)
                circle++;
            if (showhand ? toAct > 0 : circle <= 5)
            {
                After(0.5, Turn);
                return;
            }
            if (!showhand || shown == 5)
            {
                After(1, Showdown);
                return;
            }
            shown++;
            Send("F1" + dealer + "," + Room.base_score + "," + Cap + "," + string.Join(",", Enumerable.Range(0, N).Select(i => inHand[i] ? cards[i][shown - 1] : 0)));
            waitAnim = true;
            After(3, StartRound);
        }

        int compareLoser;

        void Compare(int s, int other)
        {
            int pay = CallAmount(s);
            bet[s] += pay;
            int win = Value(cards[s], false) > Value(cards[other], false) ? s : other;
            compareLoser = win == s ? other : s;
            inHand[compareLoser] = false;
            Send("K2" + s + "," + other + "," + pay + "," + win);
            SendMoney();
            waitAnim = true;
            After(4, AfterCompare);
        }

        void AfterCompare()
        {
            waitAnim = false;
            if (Active == 1)
                After(0.5, Showdown);
            else
                Advance(false);
        }

        /// <summary>The best hand still in takes the pot; each seat's net is what it won less its bets.</summary>
        void Showdown()
        {
            List<int> left = Enumerable.Range(0, N).Where(i => inHand[i]).ToList();
            int best = left.Max(i => Value(cards[i], showhand));
            List<int> winners = left.Where(i => Value(cards[i], showhand) == best).ToList();
            int[] scores = bet.Select(b => -b).ToArray();
            foreach (int w in winners)
                scores[w] += Pot / winners.Count;
            if (!showhand)
                Send("K3" + string.Join(",", winners));
            Send("V" + string.Join(";", Enumerable.Range(0, N).Select(i => inHand[i] || i == 0 ? string.Join(",", cards[i].Take(showhand ? 5 : 3)) + "," + Cat(Value(cards[i], showhand)) : "0")));
            int[] paid = EndHand(scores);
            Send("L" + string.Join(",", paid) + ",0");
        }
    }
}
