// Project's own (missing from the first commit), written from its callers AwardView, TopPriceMatchView
// and UserRecallView: a label of a table row and its text (kept even when hidden, as a row's id).
using UnityEngine;

namespace GameHall
{
	public class LabelResource : DefaultResource
	{
		public string val;

		public override void Apply(GameObject widget)
		{
			UILabel label = widget.GetComponent<UILabel>();
			if (label != null)
			{
				label.text = val ?? string.Empty;
			}
		}
	}
}
