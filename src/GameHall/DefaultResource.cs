// Project's own (missing from the first commit), written from its callers AwardView, TopPriceMatchView
// and UserRecallView: one widget of a UITableData row, found in the row by its path uiName, shown or
// hidden by active and given its value by Apply.
using UnityEngine;

namespace GameHall
{
	public abstract class DefaultResource
	{
		public string uiName;
		public bool active;

		public abstract void Apply(GameObject widget);
	}
}
