// Replacement of the maker's Ddz table client (not the original): the landlord game's table
// client; DdzBar asks it whether the selected cards may be played and which cards to raise.
// DdzHandPokerView names it DdzClient.TableWin under "using PeldaVio;", hence the alias.
global using DdzClient = PeldaVio.DdzClient;
using PeldaVio.Comm;

namespace PeldaVio.DdzClient
{
	public class TableWin : PokerTableWin
	{
		public TableWin(GameTable table) : base(table, false)
		{
		}

		/// <summary>Selected card ids, comma separated.</summary>
		public static bool CheckCanPlayOutCards(string cards)
		{
			return CanPlayOut(false, cards);
		}

		public static string GetNotifyCards(int cardid, string selected)
		{
			return Notify(false, cardid, selected);
		}
	}
}
