// Project's own (missing from the first commit), written from its caller TopPriceMatchView: a sprite
// of a table row and its sprite name (an empty name keeps the sprite the row has), sized to the
// sprite when isPixelPerfect.
using UnityEngine;

namespace GameHall
{
	public class SpriteResource : DefaultResource
	{
		public string val;
		public bool isPixelPerfect;

		public override void Apply(GameObject widget)
		{
			UISprite sprite = widget.GetComponent<UISprite>();
			if (sprite == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(val))
			{
				sprite.spriteName = val;
			}
			if (isPixelPerfect)
			{
				sprite.MakePixelPerfect();
			}
		}
	}
}
