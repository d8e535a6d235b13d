// Project's own (missing from the first commit), written from its caller AwardView: a texture of a
// table row, loaded from the resources (isLocalRead) or from the web address url at the given version.
using UnityEngine;

namespace GameHall
{
	public class TextureResource : DefaultResource
	{
		public string url;
		public int version;
		public bool isLocalRead;

		public override void Apply(GameObject widget)
		{
			if (string.IsNullOrEmpty(url))
			{
				return;
			}
			if (isLocalRead)
			{
				UITexture texture = widget.GetComponent<UITexture>();
				if (texture != null)
				{
					texture.mainTexture = Resources.Load<Texture2D>(url);
				}
			}
			else
			{
				LoadWebTexture.Instance.LoadTexture2D(widget, url, version);
			}
		}
	}
}
