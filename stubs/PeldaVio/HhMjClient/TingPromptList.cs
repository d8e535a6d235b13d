// Replacement of the maker's HhMj (mahjong) table client (not the original): the ready-hand
// answers (TingPromptList) computed from the table client's hand by the mahjong rules, and the
// items they return.
using System.Collections.Generic;
using System.Linq;

namespace PeldaVio.HhMjClient
{
	public static class TingPromptList
	{
		/// <summary>Each discard that leaves a ready hand, with its winning tiles; null when none.</summary>
		public static List<TingPrompt> GetTingPromptList()
		{
			TableWin t = TableWin.current;
			return t == null ? null : t.Ting();
		}

		/// <summary>The winning tiles of the current hand; null when it is not ready.</summary>
		public static List<HuCardItem> GetHuPromptList()
		{
			TableWin t = TableWin.current;
			return t == null ? null : t.Hu();
		}

		/// <summary>The tile that may not be played now (the one just taken by a chow), or null.</summary>
		public static string GetCanNotPlayCard()
		{
			TableWin t = TableWin.current;
			return t == null ? null : t.CanNotPlay();
		}
	}

	public class MjCard
	{
		readonly string value;

		public MjCard(string value)
		{
			this.value = value;
		}

		/// <summary>The tile code, also the tile's sprite name.</summary>
		public string GetValue()
		{
			return value;
		}
	}

	public class TingPrompt
	{
		public MjCard playout_card;
		public List<HuCardItem> hucard_list;

		public TingPrompt(MjCard playout_card, List<HuCardItem> hucard_list)
		{
			this.playout_card = playout_card;
			this.hucard_list = hucard_list;
		}
	}

	public class HuCardItem
	{
		public MjCard hu_card;
		public int fan_count;
		public int leftcard_num;

		public HuCardItem(MjCard hu_card, int fan_count, int leftcard_num)
		{
			this.hu_card = hu_card;
			this.fan_count = fan_count;
			this.leftcard_num = leftcard_num;
		}
	}

	/// <summary>
	/// Tiles are two-digit codes as the mahjong files write them: tens 0-2 a suit with ranks 0-8
	/// in the units (a chow runs within one suit, as in "6,14,15,16"), 3 the honours, which only
	/// form pungs. Four copies of each tile.
	/// </summary>
	public static class MjRules
	{
		public static string Name(int code)
		{
			return code.ToString("00");
		}

		/// <summary>Tile codes from a comma list or from codes written together ("1213").</summary>
		public static List<string> Tiles(string s)
		{
			List<string> parts = new List<string>();
			if (s.IndexOf(',') < 0 && s.Length > 2 && s.Length % 2 == 0)
			{
				for (int i = 0; i < s.Length; i += 2)
				{
					parts.Add(s.Substring(i, 2));
				}
			}
			else
			{
				parts.AddRange(s.Split(','));
			}
			List<string> tiles = new List<string>();
			foreach (string p in parts)
			{
				int code;
				if (int.TryParse(p.Trim(), out code) && code >= 0 && code < 40)
				{
					tiles.Add(Name(code));
				}
			}
			return tiles;
		}

		static int[] Counts(IEnumerable<string> tiles)
		{
			int[] c = new int[42];
			foreach (string t in tiles)
			{
				c[int.Parse(t)]++;
			}
			return c;
		}

		/// <summary>Four sets less the melds (pungs, or chows in one suit) and a pair.</summary>
		public static bool IsWin(IList<string> tiles)
		{
			if (tiles.Count % 3 != 2)
			{
				return false;
			}
			int[] c = Counts(tiles);
			for (int p = 0; p < 40; p++)
			{
				if (c[p] >= 2)
				{
					c[p] -= 2;
					bool win = Sets(c, 0);
					c[p] += 2;
					if (win)
					{
						return true;
					}
				}
			}
			return false;
		}

		static bool Sets(int[] c, int i)
		{
			while (i < 40 && c[i] == 0)
			{
				i++;
			}
			if (i == 40)
			{
				return true;
			}
			bool ok = false;
			if (c[i] >= 3)
			{
				c[i] -= 3;
				ok = Sets(c, i);
				c[i] += 3;
			}
			if (!ok && i < 30 && i % 10 <= 6 && c[i + 1] > 0 && c[i + 2] > 0)
			{
				c[i]--; c[i + 1]--; c[i + 2]--;
				ok = Sets(c, i);
				c[i]++; c[i + 1]++; c[i + 2]++;
			}
			return ok;
		}

		/// <summary>The tiles that complete a hand of 3n+1 tiles.</summary>
		public static List<string> Waits(IList<string> hand)
		{
			SortedSet<int> candidates = new SortedSet<int>();
			foreach (string t in hand)
			{
				int c = int.Parse(t);
				for (int d = c < 30 ? -2 : 0; d <= (c < 30 ? 2 : 0); d++)
				{
					if (c % 10 + d >= 0 && c % 10 + d <= 8)
					{
						candidates.Add(c + d);
					}
				}
			}
			List<string> waits = new List<string>();
			if (hand.Count % 3 == 1)
			{
				foreach (int c in candidates)
				{
					if (IsWin(new List<string>(hand) { Name(c) }))
					{
						waits.Add(Name(c));
					}
				}
			}
			return waits;
		}

		/// <summary>1, +1 for pungs only, +2 for one suit (+1 when with honours).</summary>
		static int Fan(List<string> tiles, IList<string[]> melds)
		{
			int[] c = Counts(tiles);
			List<int> all = tiles.Concat(melds.SelectMany(m => m)).Select(int.Parse).ToList();
			int fan = 1;
			if (melds.All(m => m.Distinct().Count() == 1) && c.Count(n => n == 2) == 1 && c.All(n => n == 0 || n == 2 || n == 3))
			{
				fan++;
			}
			if (all.Where(x => x < 30).Select(x => x / 10).Distinct().Count() == 1)
			{
				fan += all.Any(x => x >= 30) ? 1 : 2;
			}
			return fan;
		}

		/// <summary>
		/// The winning tiles of a hand of 3n+1 tiles with their fan and the copies not in sight
		/// (4 less those in the hand and in seen: discards and melds on the table); null when none.
		/// </summary>
		public static List<HuCardItem> HuList(IList<string> hand, IList<string[]> melds, IList<string> seen)
		{
			List<HuCardItem> list = null;
			foreach (string w in Waits(hand))
			{
				List<string> full = new List<string>(hand) { w };
				int left = 4 - hand.Count(t => t == w) - seen.Count(t => t == w);
				(list = list ?? new List<HuCardItem>()).Add(new HuCardItem(new MjCard(w), Fan(full, melds), left < 0 ? 0 : left));
			}
			return list;
		}

		/// <summary>Each discard from a hand of 3n+2 tiles that leaves a ready hand; null when none.</summary>
		public static List<TingPrompt> TingList(IList<string> hand, IList<string[]> melds, IList<string> seen)
		{
			List<TingPrompt> list = null;
			for (int i = 0; hand.Count % 3 == 2 && i < hand.Count; i++)
			{
				if (hand.IndexOf(hand[i]) < i)
				{
					continue;
				}
				List<string> rest = new List<string>(hand);
				rest.RemoveAt(i);
				List<HuCardItem> hu = HuList(rest, melds, seen.Concat(new[] { hand[i] }).ToList());
				if (hu != null)
				{
					(list = list ?? new List<TingPrompt>()).Add(new TingPrompt(new MjCard(hand[i]), hu));
				}
			}
			return list;
		}

		/// <summary>The tiles of the meld a play code makes with its tile (as MahjongGameBase builds it).</summary>
		public static string[] Meld(int code, string t)
		{
			int c = int.Parse(t);
			if (code == 4)
			{
				return new[] { Name(c - 1), t, Name(c + 1) };
			}
			if (code == 5)
			{
				return c % 10 == 2 ? new[] { Name(c - 2), Name(c - 1), t } : new[] { t, Name(c + 1), Name(c + 2) };
			}
			return Enumerable.Repeat(t, code == 1 || code == 6 ? 3 : 4).ToArray();
		}
	}
}
