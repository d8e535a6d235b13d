// Project's own (missing from the first commit), written from its caller TopPriceMatchView: a widget
// of a table row handed, with parameter, to rowEvent when the row is bound (the row's timer).
using System;
using UnityEngine;

namespace GameHall
{
	public class EventResource : DefaultResource
	{
		public Action<GameObject, object> rowEvent;
		public object parameter;

		public override void Apply(GameObject widget)
		{
			if (rowEvent != null)
			{
				rowEvent(widget, parameter);
			}
		}
	}
}
