// Project's own (missing from the first commit), written from its callers (DeskPlayerInfoMediator,
// the Ddz, Jzd, JinHuaBar and Showhand desks and menus): one speech bubble for BubbleMediator, shown
// at a seat's tip node. Depth is the panel depth the bubble is drawn at (0 keeps the prefab's).
using UnityEngine;

namespace GameHall
{
	public class BubbleMessage
	{
		public int Seat;
		public TipDirection Direction;
		public Transform ParentNote;
		public string Message = string.Empty;
		public BubbleType Type = BubbleType.Type1;
		public ArrowType Arrow = ArrowType.Type1;
		public int Depth;

		public BubbleMessage()
		{
		}

		public BubbleMessage(int seat, TipDirection direction, Transform parentNote, int depth)
		{
			Seat = seat;
			Direction = direction;
			ParentNote = parentNote;
			Depth = depth;
		}

		public BubbleMessage(int seat, TipDirection direction, Transform parentNote, string message, BubbleType type, int depth)
			: this(seat, direction, parentNote, depth)
		{
			Message = message;
			Type = type;
		}

		public BubbleMessage(int seat, TipDirection direction, Transform parentNote, string message, BubbleType type, ArrowType arrow, int depth)
			: this(seat, direction, parentNote, message, type, depth)
		{
			Arrow = arrow;
		}
	}
}
