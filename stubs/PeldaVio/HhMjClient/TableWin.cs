// Replacement of the maker's HhMj (mahjong) table client (not the original): keeps this player's
// hand and melds, the last drawn tile and the tiles shown on the table from the table messages,
// for the ready-hand answers of TingPromptList.
using System.Collections.Generic;
using System.Linq;
using PeldaVio.Comm;

namespace PeldaVio.HhMjClient
{
	/// <summary>
	/// Message forms as MahjongGameBase and TwoPeopleGame read them (seat "0" is this player): F
	/// deal, cards phase "a;b;hand;..."; Z update "seat;hand or count;meld;..." with a meld
	/// "type,tile,..."; G draw "x,seat,wall,tile"; K play "seat,code,tile" (code 0 a discard, 1
	/// and 6 a pung, 2, 3, 7 and 8 a kong, 4 a middle chow, 5 an edge chow).
	/// </summary>
	public class TableWin : PeldaVio.Comm.TableWin
	{
		internal static TableWin current;
		readonly List<string> hand = new List<string>();
		readonly Dictionary<string, List<string[]>> melds = new Dictionary<string, List<string[]>>();
		readonly List<string> discards = new List<string>();
		string lastDiscard;
		string drawn;
		string cannotPlay;
		bool uiAutoPlay;

		public TableWin(GameTable table) : base(table)
		{
			current = this;
		}

		public static void SetUiAutoPlay(bool on)
		{
			TableWin t = current;
			if (t != null)
			{
				t.uiAutoPlay = on;
			}
		}

		public override void OnTableMessage(string msg)
		{
			string data = PlayData(msg);
			if (data == null)
			{
				return;
			}
			current = this;
			string val = data.Substring(1);
			lock (this)
			{
				switch (data[0])
				{
					case 'F':
						Deal(val);
						break;
					case 'Z':
						Update(val.Split(';'));
						break;
					case 'G':
						string[] g = val.Split(',');
						if (g.Length > 3 && g[1] == "0")
						{
							drawn = MjRules.Tiles(g[3]).FirstOrDefault();
							if (drawn != null && hand.Count % 3 == 1)
							{
								hand.Add(drawn);
							}
						}
						break;
					case 'K':
						Play(val.Split(','));
						break;
				}
			}
		}

		void Deal(string val)
		{
			if (val.Length == 0 || val[0] == '0' || val[0] == '1')
			{
				return;
			}
			hand.Clear();
			melds.Clear();
			discards.Clear();
			lastDiscard = drawn = cannotPlay = null;
			string[] f = val.Split(';');
			List<string> tiles = f.Length > 2 ? MjRules.Tiles(f[2]) : new List<string>();
			if (tiles.Count >= 13)
			{
				hand.AddRange(tiles);
			}
		}

		void Update(string[] f)
		{
			if (f.Length < 2)
			{
				return;
			}
			melds[f[0]] = f.Skip(2).Select(m => MjRules.Tiles(string.Join(",", m.Split(',').Skip(1))).ToArray()).Where(m => m.Length > 0).ToList();
			if (f[0] == "0")
			{
				hand.Clear();
				hand.AddRange(MjRules.Tiles(f[1]));
			}
		}

		void Play(string[] f)
		{
			int code;
			string t = f.Length > 2 ? MjRules.Tiles(f[2]).FirstOrDefault() : null;
			if (t == null || !int.TryParse(f[1], out code) || code > 8)
			{
				return;
			}
			bool me = f[0] == "0";
			if (code == 0)
			{
				discards.Add(t);
				lastDiscard = t;
				if (me)
				{
					hand.Remove(t);
					drawn = cannotPlay = null;
				}
				return;
			}
			if (t == lastDiscard)
			{
				discards.RemoveAt(discards.LastIndexOf(t));
				lastDiscard = null;
			}
			string[] meld = MjRules.Meld(code, t);
			List<string[]> seatMelds;
			if (!melds.TryGetValue(f[0], out seatMelds))
			{
				melds[f[0]] = seatMelds = new List<string[]>();
			}
			seatMelds.RemoveAll(m => meld.Length == 4 && m.Length == 3 && m.All(x => x == t));
			seatMelds.Add(meld);
			if (me)
			{
				List<string> taken = meld.Length == 4 ? hand.Where(x => x == t).ToList() : meld.ToList();
				if (meld.Length == 3)
				{
					taken.Remove(t);
				}
				taken.ForEach(x => hand.Remove(x));
				cannotPlay = code == 4 || code == 5 ? t : null;
			}
		}

		List<string[]> MyMelds()
		{
			List<string[]> mine;
			return melds.TryGetValue("0", out mine) ? mine : new List<string[]>();
		}

		List<string> Seen()
		{
			return discards.Concat(melds.Values.SelectMany(l => l).SelectMany(m => m)).ToList();
		}

		internal List<TingPrompt> Ting()
		{
			lock (this)
			{
				return MjRules.TingList(hand, MyMelds(), Seen());
			}
		}

		/// <summary>The waits of the hand, or of the hand before its drawn tile.</summary>
		internal List<HuCardItem> Hu()
		{
			lock (this)
			{
				List<string> waiting = new List<string>(hand);
				if (waiting.Count % 3 == 2 && (drawn == null || !waiting.Remove(drawn)))
				{
					return null;
				}
				return MjRules.HuList(waiting, MyMelds(), Seen());
			}
		}

		internal string CanNotPlay()
		{
			lock (this)
			{
				return cannotPlay;
			}
		}
	}
}
