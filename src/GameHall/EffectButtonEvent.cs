// Project's own (missing from the first commit), written from its callers (the hall's views): the
// ButtonEvent of the hall's buttons. SetTarget names the object whose scale tween the press plays
// (through a UIPlayTween on the button) and the object whose child sprite pulses in colour (the
// breathing "HuXi" effect); SetButtonCallBack sets both and the handler run when the press tween ends.
using UnityEngine;

namespace GameHall
{
	public class EffectButtonEvent : ButtonEvent
	{
		bool targeted;
		GameObject tweenTarget;
		GameObject huXiTarget;

		public static new EffectButtonEvent Get(GameObject go)
		{
			EffectButtonEvent button = go.GetComponent<EffectButtonEvent>();
			if (button == null)
			{
				button = go.AddComponent<EffectButtonEvent>();
				buttonEvents.Add(button);
			}
			return button;
		}

		/// <summary>
		/// The button pops on press, pulses when isHuXi, plays the press sound when playSound, and
		/// runs callBack once the press tween has ended.
		/// </summary>
		public static EffectButtonEvent SetButtonCallBack(GameObject go, bool isHuXi, VoidDelegatePressFinish callBack, bool playSound = false)
		{
			EffectButtonEvent button = Get(go);
			button.SetTarget(go, isHuXi ? go : null);
			button.IsPressTruePlaySound = playSound;
			button.SetPlayTweenFinishCallBackWithObj(callBack);
			return button;
		}

		public override ButtonEvent SetTarget(GameObject target, GameObject huXiTarget = null, Trigger pressTrigger = Trigger.OnPressTrue)
		{
			base.SetTarget(target, huXiTarget, pressTrigger);
			targeted = true;
			tweenTarget = target;
			this.huXiTarget = huXiTarget;
			tweenScale = null;
			childTweenColor = null;
			uiPlayTween = null;
			if (target == null)
			{
				return this;
			}
			if (target.GetComponent<TweenScale>() == null)
			{
				target.AddComponent<TweenScale>().enabled = false;
			}
			UIPlayTween playTween = GetComponent<UIPlayTween>();
			if (playTween == null)
			{
				playTween = gameObject.AddComponent<UIPlayTween>();
			}
			playTween.tweenTarget = target;
			return this;
		}

		protected override TweenScale GetTweenScale
		{
			get
			{
				if (!targeted)
				{
					return base.GetTweenScale;
				}
				if (tweenScale == null && tweenTarget != null)
				{
					tweenScale = tweenTarget.GetComponent<TweenScale>();
				}
				return tweenScale;
			}
		}

		protected override UIPlayTween GetPlayTween
		{
			get
			{
				if (targeted && tweenTarget == null)
				{
					return null;
				}
				return base.GetPlayTween;
			}
		}

		/// <summary>
		/// The TweenColor of the first child sprite of huXiTarget (or of its own sprite), added when
		/// missing; none without a huXiTarget.
		/// </summary>
		public override TweenColor ChildTweenColor
		{
			get
			{
				if (!targeted)
				{
					return base.ChildTweenColor;
				}
				if (childTweenColor == null && huXiTarget != null)
				{
					UISprite sprite = null;
					for (int i = 0; i < huXiTarget.transform.childCount && sprite == null; i++)
					{
						sprite = huXiTarget.transform.GetChild(i).GetComponent<UISprite>();
					}
					if (sprite == null)
					{
						sprite = huXiTarget.GetComponent<UISprite>();
					}
					if (sprite != null)
					{
						childTweenColor = sprite.GetComponent<TweenColor>();
						if (childTweenColor == null)
						{
							childTweenColor = sprite.gameObject.AddComponent<TweenColor>();
						}
					}
				}
				return childTweenColor;
			}
		}
	}
}
