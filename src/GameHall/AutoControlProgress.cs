// Project's own (missing from the first commit), written from its caller HandCardView (the fire
// countdown of the turn): `time` is the seconds left; it runs down each frame and the bar's fill
// shows the part left of the time it was started with.
using UnityEngine;

namespace GameHall
{
	public class AutoControlProgress : MonoBehaviour
	{
		public float time;
		float total;

		void OnEnable()
		{
			total = time;
			Apply();
		}

		void Update()
		{
			if (time > total)
			{
				total = time;
			}
			if (time > 0f)
			{
				time = Mathf.Max(0f, time - Time.deltaTime);
			}
			Apply();
		}

		void Apply()
		{
			UITexture bar = GetComponent<UITexture>();
			if (bar != null)
			{
				bar.fillAmount = total > 0f ? time / total : 0f;
			}
		}
	}
}
