// Project's own (missing from the first commit), written from its caller TopPriceMatchView (the time
// of a row of the match list): the label on this object shows the given start time until fewer than
// overTime seconds are left before the match starts, then counts them down; at the start it calls
// back with the match id.
using System;
using UnityEngine;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
	public class TopPriceCountDown : MonoBehaviour
	{
		ChampMatchObj match;
		int overTime;
		string timeText;
		Action<int> complete;

		public static TopPriceCountDown Get(GameObject go)
		{
			TopPriceCountDown countDown = go.GetComponent<TopPriceCountDown>();
			if (countDown == null)
			{
				countDown = go.AddComponent<TopPriceCountDown>();
			}
			return countDown;
		}

		public void StartTimer(ChampMatchObj match, int overTime, string timeText, Action<int> complete)
		{
			this.match = match;
			this.overTime = overTime;
			this.timeText = timeText;
			this.complete = complete;
			Refresh();
		}

		void Update()
		{
			Refresh();
		}

		void Refresh()
		{
			if (match == null)
			{
				return;
			}
			int left = match.GetStartLeaveTime();
			UILabel label = GetComponent<UILabel>();
			if (left <= 0)
			{
				ChampMatchObj started = match;
				match = null;
				if (label != null)
				{
					label.text = timeText;
				}
				if (complete != null)
				{
					complete(Convert.ToInt32(started.match_id));
				}
				return;
			}
			if (label != null)
			{
				label.text = left > overTime ? timeText : DateConvert.DateDiff(left);
			}
		}
	}
}
