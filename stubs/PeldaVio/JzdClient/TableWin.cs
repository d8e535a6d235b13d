// Replacement of the maker's Jzd table client (not the original): the Jzd game's table client,
// with Jzd's shapes (no triples; bomb, joker pair and the red-4 pair DUI_HONG4 as bombs); JzdBar
// asks it whether the selected cards may be played and which cards to raise.
using PeldaVio.Comm;
using PeldaVio.DdzClient;

namespace PeldaVio.JzdClient
{
	public class TableWin : PokerTableWin
	{
		public TableWin(GameTable table) : base(table, true)
		{
		}

		/// <summary>Selected card ids, comma separated.</summary>
		public static bool CheckCanPlayOutCards(string cards)
		{
			return CanPlayOut(true, cards);
		}

		public static string GetNotifyCards(int cardid, string selected)
		{
			return Notify(true, cardid, selected);
		}
	}
}
