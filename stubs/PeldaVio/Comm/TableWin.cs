// Replacement of the maker's table client base (not the original): one per open table; the
// GameClient hands it every table message of its table, and the per-game clients (DdzClient,
// JzdClient, HhMjClient) keep their hand and the last play from them.
namespace PeldaVio.Comm
{
	public class TableWin
	{
		public GameTable gtable;

		public TableWin(GameTable table)
		{
			gtable = table;
		}

		public virtual void OnTableMessage(string msg)
		{
		}

		/// <summary>
		/// The game's own data of a table message: the argument of "On_MessageFromClient^1^1^X..."
		/// (type letter first), or the message itself when it is already that data; null for
		/// other table methods.
		/// </summary>
		protected static string PlayData(string msg)
		{
			if (string.IsNullOrEmpty(msg))
			{
				return null;
			}
			if (msg.IndexOf('^') < 0)
			{
				return msg;
			}
			string[] parts = msg.Split(new char[] { '^' }, 4);
			if (parts.Length < 4 || parts[0] != "On_MessageFromClient" || parts[3].Length == 0)
			{
				return null;
			}
			return parts[3];
		}
	}
}
