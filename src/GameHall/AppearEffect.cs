// Project's own (missing from the first commit), written from its caller ZLSView (the ranking panel):
// each time the panel is shown it fades in and grows to its full size.
using UnityEngine;

namespace GameHall
{
	public class AppearEffect : MonoBehaviour
	{
		const float duration = 0.3f;
		const float startScale = 0.8f;
		float elapsed;

		void OnEnable()
		{
			elapsed = 0f;
			Apply(0f);
		}

		void Update()
		{
			if (elapsed >= duration)
			{
				return;
			}
			elapsed += Time.deltaTime;
			Apply(Mathf.Clamp01(elapsed / duration));
		}

		void Apply(float factor)
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.alpha = factor;
			}
			transform.localScale = Vector3.one * Mathf.Lerp(startScale, 1f, factor);
		}
	}
}
