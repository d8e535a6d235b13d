// Replacement of the maker's Ddz table client (not the original): the card rules of the landlord
// games (Ddz, and Jzd with its own shapes) and the hand and last play a poker table client keeps
// from its table messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PeldaVio.DdzClient
{
	/// <summary>
	/// A play's shape. Type is the game's own type code (the one its play messages carry and its
	/// sound helper names), Rank the rank of the main group's top card, Count the groups of a chain.
	/// </summary>
	public class PokerShape
	{
		public int Type;
		public int Rank;
		public int Count;
		public int Length;

		public PokerShape(int type, int rank, int count, int length)
		{
			Type = type;
			Rank = rank;
			Count = count;
			Length = length;
		}
	}

	/// <summary>
	/// Card ids as PokerManager draws them: 1-13 spades, 14-26 hearts, 27-39 clubs, 40-52
	/// diamonds (id % 13: 1 = A, 0 = K), 53 and 54 the jokers. Ranks run 3..10, J 11, Q 12, K 13,
	/// A 14, 2 15, small joker 16, big joker 17.
	/// </summary>
	public static class PokerRules
	{
		// Ddz type codes (DdzSoundHelper).
		public const int SINGLE = 0, PAIR = 1, TRIPLE = 2, TRIPLE_ONE = 3, TRIPLE_PAIR = 4, STRAIGHT = 5,
			PAIRS = 6, FOUR_TWO = 7, FOUR_PAIRS = 8, PLANE = 9, PLANE3 = 10, BOMB = 11, ROCKET = 12;
		// Jzd type codes (JzdSoundHelper): single and pair as above.
		public const int JZD_STRAIGHT = 2, JZD_PAIRS = 3, JZD_BOMB = 4, JZD_ROCKET = 6, JZD_DUI_HONG4 = 9;
		const int HEART4 = 17, DIAMOND4 = 43;

		public static int Rank(int id)
		{
			if (id == 53 || id == 54)
			{
				return id - 37;
			}
			int r = id % 13;
			return r == 0 ? 13 : r == 1 ? 14 : r == 2 ? 15 : r;
		}

		/// <summary>Every shape the cards form, the strongest reading first; empty when none.</summary>
		public static List<PokerShape> Shapes(IList<int> cards, bool jzd)
		{
			List<PokerShape> list = new List<PokerShape>();
			int n = cards.Count;
			if (n == 0)
			{
				return list;
			}
			int[] cnt = new int[18];
			foreach (int id in cards)
			{
				cnt[Rank(id)]++;
			}
			int top = 17;
			while (cnt[top] == 0)
			{
				top--;
			}
			int kinds = cnt.Count(c => c > 0);
			if (n == 2 && cnt[16] == 1 && cnt[17] == 1)
			{
				list.Add(new PokerShape(jzd ? JZD_ROCKET : ROCKET, 17, 1, 2));
			}
			if (jzd && n == 2 && cards.Contains(HEART4) && cards.Contains(DIAMOND4))
			{
				list.Add(new PokerShape(JZD_DUI_HONG4, 4, 1, 2));
			}
			if (kinds == 1 && n == 4)
			{
				list.Add(new PokerShape(jzd ? JZD_BOMB : BOMB, top, 1, 4));
			}
			else if (kinds == 1 && n <= (jzd ? 2 : 3))
			{
				list.Add(new PokerShape(n - 1, top, 1, n));
			}
			for (int w = 1; w <= 2; w++)
			{
				bool chain = kinds * w == n && kinds >= (w == 1 ? 5 : 3) && top <= 14;
				for (int r = top - kinds + 1; chain && r <= top; r++)
				{
					chain = cnt[r] == w;
				}
				if (chain)
				{
					list.Add(new PokerShape(w == 1 ? (jzd ? JZD_STRAIGHT : STRAIGHT) : (jzd ? JZD_PAIRS : PAIRS), top, kinds, n));
				}
			}
			if (jzd)
			{
				return list;
			}
			for (int r = 17; r >= 3; r--)
			{
				bool restEven = Enumerable.Range(3, 15).All(o => o == r || cnt[o] % 2 == 0);
				if (cnt[r] == 3 && n == 4)
				{
					list.Add(new PokerShape(TRIPLE_ONE, r, 1, n));
				}
				if (cnt[r] == 3 && n == 5 && kinds == 2 && restEven)
				{
					list.Add(new PokerShape(TRIPLE_PAIR, r, 1, n));
				}
				if (cnt[r] == 4 && (n == 6 || n == 8 && restEven))
				{
					list.Add(new PokerShape(n == 6 ? FOUR_TWO : FOUR_PAIRS, r, 1, n));
				}
			}
			for (int k = n / 3; k >= 2; k--)
			{
				for (int hi = 14; hi - k + 1 >= 3; hi--)
				{
					int lo = hi - k + 1;
					if (Enumerable.Range(lo, k).Any(r => cnt[r] < 3))
					{
						continue;
					}
					int rem = n - 3 * k;
					bool pairWings = rem == 2 * k && Enumerable.Range(3, 15).All(r => (cnt[r] - (r >= lo && r <= hi ? 3 : 0)) % 2 == 0);
					if (rem == 0 || rem == k || pairWings)
					{
						list.Add(new PokerShape(k == 2 ? PLANE : PLANE3, hi, k, n));
					}
				}
			}
			return list;
		}

		public static PokerShape Classify(IList<int> cards, bool jzd)
		{
			return Shapes(cards, jzd).FirstOrDefault();
		}

		static int Power(PokerShape s, bool jzd)
		{
			if (s.Type == (jzd ? JZD_ROCKET : ROCKET))
			{
				return 3;
			}
			if (jzd && s.Type == JZD_DUI_HONG4)
			{
				return 2;
			}
			return s.Type == (jzd ? JZD_BOMB : BOMB) ? 1 : 0;
		}

		/// <summary>
		/// A plain play beats one of the same type and size with a higher rank; a bomb beats any
		/// plain play and a lower bomb; Jzd's red-4 pair beats bombs; the joker pair beats all.
		/// </summary>
		public static bool Beats(PokerShape a, PokerShape b, bool jzd)
		{
			int pa = Power(a, jzd), pb = Power(b, jzd);
			if (pa != pb)
			{
				return pa > pb;
			}
			return (pa > 0 || a.Type == b.Type && a.Count == b.Count && a.Length == b.Length) && a.Rank > b.Rank;
		}

		static PokerShape LastShape(IList<int> last, int lastType, bool jzd)
		{
			List<PokerShape> shapes = Shapes(last, jzd);
			return shapes.Find(s => s.Type == lastType) ?? shapes.FirstOrDefault() ?? new PokerShape(lastType, 0, 0, last.Count);
		}

		/// <summary>
		/// Whether the cards may be played: a valid shape when leading (last null or empty), else a
		/// shape that beats the last play (read as lastType when the message gave it).
		/// </summary>
		public static bool CanPlay(IList<int> cards, IList<int> last, bool jzd, int lastType = -1)
		{
			List<PokerShape> mine = Shapes(cards, jzd);
			if (last == null || last.Count == 0)
			{
				return mine.Count > 0;
			}
			PokerShape target = LastShape(last, lastType, jzd);
			return mine.Exists(s => Beats(s, target, jzd));
		}

		/// <summary>
		/// The smallest play from the hand that beats the last play (any valid play when leading),
		/// holding the card must when it is above 0; null when there is none.
		/// </summary>
		public static int[] Suggest(IList<int> hand, IList<int> last, int must, bool jzd, int lastType = -1)
		{
			PokerShape target = last == null || last.Count == 0 ? null : LastShape(last, lastType, jzd);
			int[] best = null;
			PokerShape bestShape = null;
			foreach (int[] play in Plays(hand, must, jzd))
			{
				if (must > 0 && Array.IndexOf(play, must) < 0)
				{
					continue;
				}
				foreach (PokerShape s in Shapes(play, jzd))
				{
					if ((target == null || Beats(s, target, jzd)) && (bestShape == null || Smaller(s, bestShape, jzd)))
					{
						best = play;
						bestShape = s;
					}
				}
			}
			return best;
		}

		static bool Smaller(PokerShape a, PokerShape b, bool jzd)
		{
			int pa = Power(a, jzd), pb = Power(b, jzd);
			if (pa != pb)
			{
				return pa < pb;
			}
			return a.Length != b.Length ? a.Length < b.Length : a.Rank < b.Rank;
		}

		/// <summary>Candidate plays from a hand, taking the card must first where it fits.</summary>
		static IEnumerable<int[]> Plays(IList<int> hand, int must, bool jzd)
		{
			List<int>[] byRank = new List<int>[18];
			for (int r = 0; r < 18; r++)
			{
				byRank[r] = hand.Where(id => Rank(id) == r).OrderBy(id => id == must ? 0 : 1).ToList();
			}
			for (int r = 3; r < 18; r++)
			{
				for (int k = 1; k <= byRank[r].Count; k++)
				{
					yield return byRank[r].Take(k).ToArray();
				}
			}
			yield return byRank[16].Concat(byRank[17]).ToArray();
			if (jzd)
			{
				yield return hand.Where(id => id == HEART4 || id == DIAMOND4).ToArray();
			}
			for (int w = 1; w <= (jzd ? 2 : 3); w++)
			{
				for (int lo = 3; lo <= 14; lo++)
				{
					List<int> body = new List<int>();
					for (int hi = lo; hi <= 14 && byRank[hi].Count >= w; hi++)
					{
						body.AddRange(byRank[hi].Take(w));
						yield return body.ToArray();
						if (w == 3)
						{
							foreach (int[] play in WithWings(byRank, body, lo, hi, hi - lo + 1, must))
							{
								yield return play;
							}
						}
					}
				}
			}
			for (int r = 3; r <= 15 && !jzd; r++)
			{
				if (byRank[r].Count == 4)
				{
					foreach (int[] play in WithWings(byRank, byRank[r], r, r, 2, must))
					{
						yield return play;
					}
				}
			}
		}

		static IEnumerable<int[]> WithWings(List<int>[] byRank, List<int> body, int lo, int hi, int k, int must)
		{
			int mustRank = must > 0 ? Rank(must) : 0;
			List<int> order = Enumerable.Range(3, 15).Where(r => r < lo || r > hi).OrderBy(r => r == mustRank ? 0 : r).ToList();
			List<int> singles = order.SelectMany(r => byRank[r]).Take(k).ToList();
			List<int> pairs = order.Where(r => byRank[r].Count >= 2).Take(k).SelectMany(r => byRank[r].Take(2)).ToList();
			if (singles.Count == k)
			{
				yield return body.Concat(singles).ToArray();
			}
			if (pairs.Count == 2 * k)
			{
				yield return body.Concat(pairs).ToArray();
			}
		}

		public static int[] Ids(string cards)
		{
			List<int> ids = new List<int>();
			foreach (string s in (cards ?? string.Empty).Split(','))
			{
				int id;
				if (int.TryParse(s.Trim(), out id) && id > 0 && id < 55)
				{
					ids.Add(id);
				}
			}
			return ids.ToArray();
		}
	}

	/// <summary>
	/// The poker table client of one table: the hand and the last play, kept from the table
	/// messages (the forms that DdzDeskProxy and JzdDeskProxy read; seat 0 is this player): F deal
	/// "dealt;hand", Z update "hand;count;count", G landlord "seat,...,bottom cards", K play
	/// "seat cards;type;..." (the seat alone is a pass), J turn "mode seat time" (mode 1 = a new
	/// round, +5 = cannot beat). The games ask the newest table client of their game.
	/// </summary>
	public class PokerTableWin : PeldaVio.Comm.TableWin
	{
		static readonly PokerTableWin[] current = new PokerTableWin[2];
		readonly bool jzd;
		readonly List<int> hand = new List<int>();
		int[] last;
		int lastType = -1;
		int lastSeat = -1;

		public PokerTableWin(PeldaVio.Comm.GameTable table, bool jzd) : base(table)
		{
			this.jzd = jzd;
			current[jzd ? 1 : 0] = this;
		}

		public override void OnTableMessage(string msg)
		{
			string data = PlayData(msg);
			if (data == null)
			{
				return;
			}
			current[jzd ? 1 : 0] = this;
			string val = data.Substring(1);
			lock (this)
			{
				switch (data[0])
				{
					case 'F':
						string[] deal = val.Split(';');
						hand.Clear();
						hand.AddRange(PokerRules.Ids(deal[deal.Length - 1]));
						last = null;
						break;
					case 'Z':
						string mine = val.Split(';')[0];
						if (mine != "-1")
						{
							hand.Clear();
							hand.AddRange(PokerRules.Ids(mine));
						}
						break;
					case 'G':
						string[] fields = val.Split(',');
						if (val.StartsWith("0") && fields.Length > 3)
						{
							hand.AddRange(PokerRules.Ids(string.Join(",", fields, fields.Length - 3, 3)).Where(id => !hand.Contains(id)));
						}
						break;
					case 'K':
						if (val.Length > 1)
						{
							string[] play = val.Split(';');
							last = PokerRules.Ids(play[0].Substring(1));
							lastSeat = play[0][0] - '0';
							if (play.Length < 2 || !int.TryParse(play[1], out lastType))
							{
								lastType = -1;
							}
							if (lastSeat == 0)
							{
								hand.RemoveAll(id => last.Contains(id));
							}
						}
						break;
					case 'J':
						if (val.Length > 1 && val[1] == '0' && (val[0] - '0') % 5 == 1)
						{
							last = null;
						}
						break;
				}
			}
		}

		int[] LastToBeat()
		{
			return lastSeat == 0 ? null : last;
		}

		protected static bool CanPlayOut(bool jzd, string cards)
		{
			PokerTableWin t = current[jzd ? 1 : 0];
			if (t == null)
			{
				return false;
			}
			lock (t)
			{
				return PokerRules.CanPlay(PokerRules.Ids(cards), t.LastToBeat(), jzd, t.lastType);
			}
		}

		/// <summary>
		/// The cards to raise after the card cardid went up: "" when the selection can already be
		/// played, else the smallest play holding cardid that can ("" when none).
		/// </summary>
		protected static string Notify(bool jzd, int cardid, string selected)
		{
			PokerTableWin t = current[jzd ? 1 : 0];
			if (t == null || CanPlayOut(jzd, selected))
			{
				return string.Empty;
			}
			lock (t)
			{
				int[] play = PokerRules.Suggest(t.hand, t.LastToBeat(), cardid, jzd, t.lastType);
				return play == null ? string.Empty : string.Join(",", play);
			}
		}
	}
}
