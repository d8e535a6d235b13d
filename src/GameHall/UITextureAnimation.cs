// Project's own (missing from the first commit), written from its callers JinHuaBarDeskView,
// PersonAnimation and ShowhandDeskView: a frame animation of the UITexture on this object, showing
// the textures of mSpriteNames in turn at mFPS frames a second, once or in a loop (mLoop), resizing
// the widget to each frame when mSnap is set. Reset starts it again from the first frame. Until its
// frames are set it holds one blank frame, as a placeholder prefab's animation does.
using System.Collections.Generic;
using UnityEngine;

public class UITextureAnimation : MonoBehaviour
{
	public int mFPS = 30;
	public List<Texture> mSpriteNames = new List<Texture> { null };
	public bool mLoop = true;
	public bool mSnap = true;

	int frame;
	float elapsed;
	bool playing = true;

	public void Reset()
	{
		frame = 0;
		elapsed = 0f;
		playing = true;
		ShowFrame();
	}

	void Update()
	{
		if (!playing || mFPS <= 0 || mSpriteNames == null || mSpriteNames.Count < 2)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float frameTime = 1f / mFPS;
		while (playing && elapsed >= frameTime)
		{
			elapsed -= frameTime;
			if (frame + 1 < mSpriteNames.Count)
			{
				frame++;
			}
			else if (mLoop)
			{
				frame = 0;
			}
			else
			{
				playing = false;
			}
			ShowFrame();
		}
	}

	void ShowFrame()
	{
		UITexture texture = GetComponent<UITexture>();
		if (texture == null || mSpriteNames == null || frame >= mSpriteNames.Count)
		{
			return;
		}
		texture.mainTexture = mSpriteNames[frame];
		if (mSnap)
		{
			texture.MakePixelPerfect();
		}
	}
}
