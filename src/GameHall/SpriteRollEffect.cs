// Project's own (missing from the first commit), written from its caller ZLSView (the reels of the
// award): while shown, the sprite on this object runs through the names given to InitRoll, sliding
// down by `offset` on each name, for rollTime seconds, and stops on the final name.
using UnityEngine;

namespace GameHall
{
	public class SpriteRollEffect : MonoBehaviour
	{
		public float rollTime = 2f;
		public float cycleTime = 1f;
		public float offset = 0f;

		string[] names = new string[0];
		string finalName;
		bool loop;
		bool rolling;
		float elapsed;
		Vector3 home;

		/// <summary>
		/// With loop the names come round again every cycleTime seconds; without it they pass once
		/// over rollTime.
		/// </summary>
		public void InitRoll(string[] spriteNames, bool loop, string finalName)
		{
			if (rolling)
			{
				transform.localPosition = home;
			}
			names = spriteNames ?? new string[0];
			this.loop = loop;
			this.finalName = finalName;
			home = transform.localPosition;
			elapsed = 0f;
			rolling = names.Length > 0;
			SetSprite(rolling ? names[0] : finalName);
		}

		void Update()
		{
			if (!rolling)
			{
				return;
			}
			elapsed += Time.deltaTime;
			if (elapsed >= rollTime)
			{
				rolling = false;
				transform.localPosition = home;
				SetSprite(finalName);
				return;
			}
			float pass = loop && cycleTime > 0f ? cycleTime : rollTime;
			float position = (elapsed % pass) / pass * names.Length;
			int index = Mathf.Min((int)position, names.Length - 1);
			SetSprite(names[index]);
			transform.localPosition = home - new Vector3(0f, offset * (position - index), 0f);
		}

		void SetSprite(string spriteName)
		{
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && spriteName != null)
			{
				sprite.spriteName = spriteName;
			}
		}
	}
}
