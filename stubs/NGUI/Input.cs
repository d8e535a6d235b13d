// NGUI stand-in (not NGUI): input field, button, toggle, popup list, progress bar, slider and scroll bar; they keep their values, inputs and popups fire onChange, toggles flip on click and send OnActivate.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int characterLimit;
	public GameObject selectOnTab;
	public int selectionStart;
	public int selectionEnd;

	string mValue = "";
	string mDefaultText;
	UILabel mLabel;

	/// <summary>The UILabel on this object or a child that shows the text.</summary>
	public UILabel label
	{
		get
		{
			if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
			return mLabel;
		}
	}

	public string defaultText
	{
		get { Init(); return mDefaultText ?? ""; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			Init();
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (isSelected) UICamera.selectedObject = null;
		}
	}

	public void RemoveFocus() { isSelected = false; }

	void Init()
	{
		if (mDefaultText == null && label != null) mDefaultText = label.text;
	}

	public void UpdateLabel()
	{
		if (label == null) return;
		// An empty value shows defaultText here even while the input is selected, and password
		// inputs are not masked; NGUI leaves the label blank while selected and masks password
		// inputs.
		label.text = string.IsNullOrEmpty(mValue) ? defaultText : mValue;
	}

	void OnSelect(bool selected)
	{
		if (selected) selection = this;
		else if (selection == this) selection = null;
	}
}

public class UIButton : MonoBehaviour
{
	public string disabledSprite = "";

	string mNormalSprite;

	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite sprite = GetComponent<UISprite>();
				if (sprite != null) mNormalSprite = sprite.spriteName;
			}
			return mNormalSprite;
		}
		set { mNormalSprite = value; }
	}

	/// <summary>As in NGUI, a disabled button has its collider off, so clicks miss it, and shows disabledSprite when it has one.</summary>
	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return enabled && col != null && col.enabled; }
		set
		{
			string normal = normalSprite;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite == null) return;
			if (value) sprite.spriteName = normal;
			else if (!string.IsNullOrEmpty(disabledSprite)) sprite.spriteName = disabledSprite;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public int group;
	public bool startsActive;

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	/// <summary>Turns the others of the group off, then sends OnActivate(state) to this object.</summary>
	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group && t.mStarted) t.Set(false);
		}
		mIsActive = state;
		// NGUI's toggle also runs its onChange delegates and shows or hides its active sprite at
		// this point; this stub only sends OnActivate.
		gameObject.SendMessage("OnActivate", state, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int fontSize = 16;
	public Object ambigiousFont;

	string mSelected;

	void Start()
	{
		if (string.IsNullOrEmpty(mSelected) && items.Count > 0) value = items[0];
	}

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		// No onChange list runs and nothing is drawn here, unlike NGUI's progress bar.
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
