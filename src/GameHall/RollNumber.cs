// Project's own (missing from the first commit), written from its callers DeskView, GameMenuView and
// SettlementView: rolls the number of the label on this object from cur - offset to cur in `time`
// seconds, each value written after the prefix sStart, then calls finish.
using System;
using UnityEngine;

namespace GameHall
{
	public class RollNumber : MonoBehaviour
	{
		public float time = 1f;
		public int cur;
		public int offset;
		public string sStart = string.Empty;
		public Action finish;

		int from;
		float elapsed;
		bool playing;

		/// <summary>
		/// Shows the starting value, cur - offset.
		/// </summary>
		public void Init()
		{
			from = cur - offset;
			elapsed = 0f;
			playing = false;
			Show(from);
		}

		public void Play()
		{
			playing = true;
			Step(0f);
		}

		void Update()
		{
			if (playing)
			{
				Step(Time.deltaTime);
			}
		}

		void Step(float delta)
		{
			elapsed += delta;
			if (time <= 0f || elapsed >= time)
			{
				playing = false;
				Show(cur);
				if (finish != null)
				{
					finish();
				}
				return;
			}
			Show(from + (int)((cur - from) * (elapsed / time)));
		}

		void Show(int value)
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null)
			{
				label.text = sStart + value;
			}
		}
	}
}
