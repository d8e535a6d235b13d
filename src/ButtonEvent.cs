/*
 * Wraps an NGUI button object. The static Get attaches the component once and registers it in a
 * shared list, and the setters store callbacks. When NGUI sends OnPress or OnClick, the handler
 * plays a sound, runs the callbacks and calls LockUICamera. A coroutine named DelayCallBack then
 * waits for duration, the longer tween length read in Start, and OnFinished unlocks the camera and
 * runs the finish callbacks. The isEnabled setter greys child sprites and toggles the collider,
 * while ResetEffect and Clear act on every registered instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class ButtonEvent : MonoBehaviour
{
	public delegate void VoidDelegate();
	public delegate void VoidDelegateObj(GameObject go);
	public delegate void VoidDelegatePressFinish(GameObject go);
	/// <summary>
	/// Receives the object and whether it is pressed (true) or released (false); OnPress calls it
	/// on both edges whatever the trigger is.
	/// </summary>
	public delegate void BoolDelegate(GameObject go , bool state);
	private VoidDelegateObj _clickCallBack;
	private VoidDelegateObj _pressCallBackObj;
	private VoidDelegate _pressCallBack;
	private BoolDelegate _pressCallBackBool;
	private VoidDelegate _playTweenFinish;
	private VoidDelegatePressFinish _playTweenFinishPress;

	public enum Trigger
	{
		OnClick,
		OnPressTrue
	}
	/// <summary>
	/// Shared by all instances and filled only when Get adds a new component, so objects that
	/// already had a ButtonEvent are not listed; Clear empties it.
	/// </summary>
	protected static List<ButtonEvent> buttonEvents = new List<ButtonEvent >();
	protected UIPlayTween uiPlayTween;
	protected TweenAlpha tweenAlpha;
	protected TweenScale tweenScale;
	private BoxCollider boxCollider;
	protected UISprite[] childSprites;
	protected TweenColor childTweenColor;
	private Color32 normalColor = new Color32(255, 255, 255, 255);
	/// <summary>
	/// Alpha 38 of 255 leaves disabled child sprites about 15% opaque; the DisableColor setter can
	/// replace it.
	/// </summary>
	private Color32 disableColor = new Color32(255, 255, 255, 38);
	/// <summary>
	/// False from the moment a press or click is handled until OnFinished runs.
	/// </summary>
	private bool complete = true;
	/// <summary>
	/// Wait before OnFinished; Start overwrites it from the camera tweens, so 0.22 holds only when
	/// the object has neither a TweenAlpha nor a TweenScale.
	/// </summary>
	private float duration = 0.22f;
	/// <summary>
	/// Read by OnClick and OnPress on every event, but copied to the UIPlayTween only once, in
	/// Start.
	/// </summary>
	protected Trigger trigger = Trigger.OnPressTrue;
	private bool isPressTruePlaySound = true;
	public bool IsPressTruePlaySound {
		get { return isPressTruePlaySound; }
		set { isPressTruePlaySound = value; }
	}
	public Trigger PressTrigger
	{
		set{
			trigger = value;
		}
	}

	public object parameter;

	/// <summary>
	/// Shares its fields with SetPressCallBack and SetPlayTweenFinishCallBack, so whichever setter
	/// runs last wins.
	/// </summary>
	public void SetCallBack(VoidDelegate pressCallBack, VoidDelegate finishCallBack)
	{
		_pressCallBack = pressCallBack;
		_playTweenFinish = finishCallBack;
	}

	public void SetCallBackfinishWithObj(VoidDelegateObj pressCallBack, VoidDelegatePressFinish finishpressCallBack)
	{
		_pressCallBackObj = pressCallBack;
		_playTweenFinishPress = finishpressCallBack;
	}

	public void SetClickCallBackObj(VoidDelegateObj callBack)
	{
		_clickCallBack = callBack;
	}

	public void SetPressCallBackObj(VoidDelegateObj callBack)
	{
		_pressCallBackObj = callBack;
	}

	public void SetPressCallBack(VoidDelegate callBack)
	{
		_pressCallBack = callBack;
	}
    public void SetPressCallBackBool(BoolDelegate pressCallBack)
    {
        _pressCallBackBool = pressCallBack;
    }

	public void SetPlayTweenFinishCallBack(VoidDelegate callBack)
	{
		_playTweenFinish = callBack;
	}
	/// <summary>
	/// Returns this so the call can be chained after Get.
	/// </summary>
	public ButtonEvent SetPlayTweenFinishCallBackWithObj(VoidDelegatePressFinish finishpressCallBack){
		_playTweenFinishPress = finishpressCallBack;
		return this;
	}

	/// <summary>
	/// A plain ButtonEvent plays the tweens of its own object, so only the trigger applies here;
	/// EffectButtonEvent plays its press tween on target and its breathing colour on huXiTarget.
	/// </summary>
	public virtual ButtonEvent SetTarget(GameObject target, GameObject huXiTarget = null, Trigger pressTrigger = Trigger.OnPressTrue)
	{
		trigger = pressTrigger;
		return this;
	}

	protected void Start()
	{
		// Durations and curves come from the matching tween components on the UI camera, so every
		// button shares them; a camera without the tween makes this throw.
		TweenAlpha ta = GetTweenAlpha;
		if (ta != null)
		{
			TweenAlpha cameraTweenAlpha = GameHall.GameCamera.Instance.UICamera.GetComponent<TweenAlpha>();
			ta.from = 1F;
			ta.to = 0.3F;
			ta.duration = cameraTweenAlpha.duration;
			ta.style = UITweener.Style.Once;
			ta.tweenGroup = 0;
			ta.animationCurve = cameraTweenAlpha.animationCurve;
			// duration ends as the longer of the alpha and scale lengths: alpha 0.2 and scale 0.3
			// give 0.3. With scale only, the 0.22 default still counts, so a scale of 0.1 leaves
			// 0.22.
			duration = cameraTweenAlpha.duration;
		}

		TweenScale ts = GetTweenScale;
		if (ts != null)
		{
			TweenScale cameraTweenScale = GameHall.GameCamera.Instance.UICamera.GetComponent<TweenScale>();
			ts.from = new Vector3(0.5F, 0.5F, 0.5F);
			ts.to = new Vector3(1F, 1F, 1F);
			ts.style = UITweener.Style.Once;
			ts.duration = cameraTweenScale.duration;
			ts.tweenGroup = 0;
			ts.animationCurve = cameraTweenScale.animationCurve;
			if (cameraTweenScale.duration > duration)
			{
				duration = cameraTweenScale.duration;
			}
		}

		TweenColor tc = ChildTweenColor;
		if(tc != null)
		{
			TweenColor cameraTweenColor = GameHall.GameCamera.Instance.UICamera.GetComponent<TweenColor>();
			// Loops between grey 202 and white for the breathing colour; group 1 keeps it apart
			// from the group 0 press tweens.
			tc.from = new Color32(202,202,202,255);
			tc.to = Color.white;
			tc.style = UITweener.Style.Loop;
			tc.duration = cameraTweenColor.duration;
			tc.tweenGroup = 1;
			tc.animationCurve = cameraTweenColor.animationCurve;
		}

		// Set only in Start, so changing PressTrigger afterwards does not change when the
		// UIPlayTween fires.
		UIPlayTween upt = GetPlayTween;
		if (upt!= null){
			upt.trigger = AnimationOrTween.Trigger.OnPressTrue;
		}

		if (upt != null && trigger == Trigger.OnClick){
			upt.trigger = AnimationOrTween.Trigger.OnClick;
			}
	}

	void OnEnable(){
		Init();
	}

	/// <summary>
	/// Unlocks the camera and stops the pending DelayCallBack, so a button hidden mid-press does
	/// not leave the UI camera locked. OnFinished then never runs for that press, and any exception
	/// here is swallowed.
	/// </summary>
	void OnDisable()
	{
		try{
			EnableClick(true);
			// Stopping by name works because the coroutine is started with its string name.
			StopCoroutine ("DelayCallBack");
		}catch
		{
		}
	}
	// 按钮设置为重用，为避免2次OnStart()导致出错的问题
	private void Init()
	{
		// Disables the alpha tween and drops the onFinished handlers, so a reused button starts
		// without a leftover fade or listeners. A UIPanel on the object gets full alpha back.
		if (GetTweenAlpha != null) 
		{
			GetTweenAlpha.enabled = false;
		}
		if(GetTweenAlpha != null)
			GetTweenAlpha.onFinished.Clear();
		if(GetTweenScale != null)
			GetTweenScale.onFinished.Clear();

		if(GetPlayTween != null)
			GetPlayTween.onFinished.Clear ();

		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.alpha = 1;
		}
	}

	/// <summary>
	/// 将特效重置，避免因为切换时最后关闭时特效未播完造成再打开按钮白边（关闭时会LockUICamera(),所以可以放在该位置实现的）
	/// </summary>
	public static void ResetEffect(){
		for (int i = 0; i < buttonEvents.Count; i++) {
			ButtonEvent the_event = buttonEvents [i] as ButtonEvent;
			// Skips inactive or disabled buttons; every other one restarts its breathing colour
			// from the grey start.
			if (the_event != null && the_event.gameObject.activeSelf && the_event.isEnabled) {
				
				if (the_event.ChildTweenColor != null) {
					the_event.ChildTweenColor.tweenFactor = 0F;
					the_event.ChildTweenColor.PlayForward ();
				}
			}
		}
	}

	/// <summary>
	/// Clear this instance. To be used to handle the focus of ButtonEvent.
	/// </summary>
	public static void Clear(){
		// Only empties the registry; the components stay on their objects.
		buttonEvents.Clear ();
		GameHall.GameCamera.Instance.UnLockUICamera ();
	}


	public Color32 DisableColor{
		set{ disableColor = value;}
	}
	public bool isComplete
	{
		get { return complete; }
	}

	/// <summary>
	/// True only when the object is active itself and has an enabled BoxCollider.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (gameObject.activeSelf)
			{
				if (GetBoxCollider != null)
					return GetBoxCollider.enabled;
				return false;
			}
						
			return false;
		}
		set
		{
			// Setting it on an inactive object does nothing, so a state set while hidden is lost.
			if (! gameObject.activeSelf)
				return; 
            
			if (GetTweenAlpha != null)GetTweenAlpha.enabled = value;
			if(ChildTweenColor != null)
			{
				ChildTweenColor.enabled = value;
				// Re-enabling restarts the breathing colour from its start, so it does not resume
				// mid-cycle.
				if(value)
				{
					ChildTweenColor.tweenFactor = 0;
					ChildTweenColor.PlayForward();
				}
			}

			UISprite[] sprites = ChildSprites;
			foreach (UISprite sprite in sprites)
			{
				if (value)
				{
					sprite.color = normalColor;

				} else
				{
					sprite.color = disableColor;
				}
			}

			// The getter reads this collider, so this line is what makes isEnabled report the
			// value just set.
			GetBoxCollider.enabled = value;
		}
	}
	
	/// <summary>
	/// Virtual so a subclass can supply tweens from another object; each getter caches its first
	/// GetComponent result.
	/// </summary>
	protected virtual TweenAlpha GetTweenAlpha
	{
		get
		{
			if (tweenAlpha == null)
			{
				tweenAlpha = GetComponent<TweenAlpha>();
			}
			return tweenAlpha;
		}
	}

	protected virtual TweenScale GetTweenScale
	{
		get
		{
			if (tweenScale == null)
			{
				tweenScale = GetComponent<TweenScale>();
			}
			return tweenScale;
		}
	}

	protected virtual UIPlayTween GetPlayTween
	{
		get
		{
			if (uiPlayTween == null)
			{
				uiPlayTween = GetComponent<UIPlayTween>();
			}
			
			return uiPlayTween;
		}
	}

	public BoxCollider GetBoxCollider
	{
		get
		{
			if (boxCollider == null)
			{
				boxCollider = GetComponent<BoxCollider>();
			}
			
			return boxCollider;
		}
	}

	/// <summary>
	/// Searches only direct children and builds the array once, so sprites added later are not
	/// greyed.
	/// </summary>
	protected virtual UISprite[] ChildSprites
	{
		get
		{			
			if (childSprites == null)
			{
				List<UISprite> list = new List<UISprite>();
				for (int i = 0; i < gameObject.transform.childCount; i++) {
					Transform tran = gameObject.transform.GetChild (i);
					UISprite uiSprite = tran.GetComponent<UISprite>();
					if(uiSprite != null)
					{
						list.Add(uiSprite);
					}
				}				
				childSprites = list.ToArray();
			}
			return childSprites;
		}
	}

	public virtual TweenColor ChildTweenColor{
		get{
			if(childTweenColor == null) {
				for (int i = 0; i < gameObject.transform.childCount; i++) {
					Transform tran = gameObject.transform.GetChild (i);
					UISprite uiSprite = tran.GetComponent<UISprite>();
					// Takes the TweenColor of the first direct child that has both a UISprite and
					// a TweenColor. When no child has both, the search repeats on every access.
					if(uiSprite != null && childTweenColor == null)
					{
						childTweenColor = tran.GetComponent<TweenColor>();
					}
				}					
			}
			return childTweenColor;
		}
	}

	public void ToggleHuXiEffect(bool state){
		if (ChildTweenColor != null) {
			ChildTweenColor.enabled = state;
		}
	}

	/// <summary>
	/// Each lock from a press or click is undone by OnFinished or by OnDisable.
	/// </summary>
	private void EnableClick(bool state)
	{
		if (state)
			GameHall.GameCamera.Instance.UnLockUICamera();
		else
			GameHall.GameCamera.Instance.LockUICamera();
	}
	
	/// <summary>
	/// NGUI message on a click; it acts only when the component is enabled and the trigger is
	/// OnClick.
	/// </summary>
	void OnClick()
	{
		if (enabled) {

			if (trigger != Trigger.OnClick)
				return;
			if(isPressTruePlaySound)
			{
				GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse ("049000000"), false);
			}

			// Started by name so OnDisable can stop it. A second click before it ends starts
			// another coroutine, and each one calls OnFinished.
			StartCoroutine("DelayCallBack");
			EnableClick(false);
			if (_clickCallBack != null)
			{
				_clickCallBack(gameObject);
			}
			complete = false;
		}
	}
	
    /// <summary>
    /// NGUI message with true on press and false on release.
    /// </summary>
    void OnPress(bool isPressed)
    {
		if (enabled) {

            if (_pressCallBackBool != null) {
                _pressCallBackBool(gameObject,isPressed);
            }
			if (trigger != Trigger.OnPressTrue)
				return;

			// From here on, only the press-down edge acts.
			if (trigger == Trigger.OnPressTrue && !isPressed)
				return;
			if(isPressTruePlaySound)
			{
				GameHall.AudioClipManager.Instance.PlaySoundStart (uint.Parse ("049000000"), false);
			}
			StartCoroutine ("DelayCallBack");
			// With a bool press callback the camera is not locked, but OnFinished still calls
			// UnLockUICamera after duration.
			if(_pressCallBackBool == null)
			{
				EnableClick (false);
			}

			if (_pressCallBack != null) {
				_pressCallBack();
			}
			if (_pressCallBackObj != null) {
				_pressCallBackObj(gameObject);
			}
			complete = false;
		}
    }
	/// <summary>
	/// complete is set and the camera unlocked first, so the finish callbacks see a finished,
	/// clickable button.
	/// </summary>
	void OnFinished()
	{
		complete = true;
		EnableClick(true);
		if(_playTweenFinish != null)
		{
			_playTweenFinish();
		}
		if (_playTweenFinishPress != null) {
			_playTweenFinishPress(gameObject);
		}

	}
	
	private IEnumerator DelayCallBack()
	{
		yield return new WaitForSeconds(duration);
		OnFinished();
	}

	/// <summary>
	/// Reuses an existing component. Only a component created here joins buttonEvents, so
	/// ResetEffect reaches only those.
	/// </summary>
	public static ButtonEvent Get(GameObject go)
	{
		ButtonEvent button = go.GetComponent<ButtonEvent>();
		if (button == null)
		{
			button = go.AddComponent<ButtonEvent>();
			buttonEvents.Add (button);
		}
		
		return button;
	}
}
