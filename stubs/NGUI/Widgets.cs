// NGUI stand-in (not NGUI): rects, widgets (label, sprite, texture), panel, root, anchor, font, sprite animation; they keep their values and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	/// <summary>The nearest rect on an ancestor (a placeholder ancestor holds a widget, as its prefab would).</summary>
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>() ?? t.GetComponent<UIWidget>();
				if (r != null) return r;
			}
			return null;
		}
	}

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		SetAnchor(go != null ? go.transform : null);
		leftAnchor.relative = bottomAnchor.relative = 0f;
		rightAnchor.relative = topAnchor.relative = 1f;
		leftAnchor.absolute = left;
		bottomAnchor.absolute = bottom;
		rightAnchor.absolute = right;
		// The anchors are only stored here; NGUI then moves and resizes the rect to follow them.
		topAnchor.absolute = top;
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>
	/// Both do nothing here; NGUI's MakePixelPerfect adjusts the widget's size and position, and
	/// MarkAsChanged rebuilds its geometry.
	/// </summary>
	public void MakePixelPerfect() { }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public string text = "";
	public int fontSize = 16;
	public Overflow overflowMethod;
	public UIFont bitmapFont;
	public bool applyGradient;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public int spacingX;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Shader shader;
	public float fillAmount = 1f;
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	public enum RenderQueue
	{
		Automatic,
		StartAt,
		Explicit,
	}

	public int depth;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public Vector2 clipOffset;

	public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
		FixedSizeOnMobiles,
	}

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public bool adjustByDPI;
	public bool shrinkPortraitUI;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;

	public void Reset() { }
}
