// Project's own (missing from the first commit), written from its callers AwardView and
// TopPriceMatchView: a button of a table row. It becomes an EffectButtonEvent whose press runs callBack
// with Parameter on the button (callBack reads it back); isHuXi gives it the breathing colour,
// defaultButton the default press sound. btnSprite*/btnText* set the sprite and label named (the
// button itself or a child of it).
using UnityEngine;

namespace GameHall
{
	public class ButtonResource : DefaultResource
	{
		public bool defaultButton;
		public bool isHuXi;
		public object Parameter;
		public ButtonEvent.VoidDelegatePressFinish callBack;
		public string btnSpriteUiName;
		public string btnSpriteValue;
		public string btnTextUiName;
		public string btnTextValue;

		public override void Apply(GameObject widget)
		{
			GameObject spriteObj = Part(widget, btnSpriteUiName);
			if (spriteObj != null && btnSpriteValue != null)
			{
				UISprite sprite = spriteObj.GetComponent<UISprite>();
				if (sprite != null)
				{
					sprite.spriteName = btnSpriteValue;
				}
			}
			GameObject textObj = Part(widget, btnTextUiName);
			if (textObj != null && btnTextValue != null)
			{
				UILabel label = textObj.GetComponent<UILabel>();
				if (label != null)
				{
					label.text = btnTextValue;
				}
			}
			EffectButtonEvent.SetButtonCallBack(widget, isHuXi, callBack, defaultButton).parameter = Parameter;
		}

		static GameObject Part(GameObject widget, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Transform part = widget.transform.Find(name);
			if (part != null)
			{
				return part.gameObject;
			}
			return widget.name == name ? widget : null;
		}
	}
}
