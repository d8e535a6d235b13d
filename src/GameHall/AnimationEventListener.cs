// Project's own (missing from the first commit), written from its callers SettlementView and ZLSView:
// receives the event that an animation clip raises at its end, hands each object of `list` to
// callBack (the views use it to show the next piece), then calls finish.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
	public class AnimationEventListener : MonoBehaviour
	{
		public List<GameObject> list = new List<GameObject>();
		public Action<GameObject> callBack;
		public Action finish;

		public static AnimationEventListener Get(GameObject go)
		{
			AnimationEventListener listener = go.GetComponent<AnimationEventListener>();
			if (listener == null)
			{
				listener = go.AddComponent<AnimationEventListener>();
			}
			return listener;
		}

		/// <summary>
		/// Named by the animation event of the clip.
		/// </summary>
		public void OnAnimationFinish()
		{
			if (callBack != null)
			{
				foreach (GameObject go in list.ToArray())
				{
					callBack(go);
				}
			}
			if (finish != null)
			{
				finish();
			}
		}
	}
}
