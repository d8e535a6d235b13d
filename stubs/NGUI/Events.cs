// NGUI stand-in (not NGUI): event delegates, the event listener and the UI camera's selection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	internal bool oneShot;
	Callback mCallback;

	public EventDelegate() { }
	EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		// Only a parameterless method named methodName is found and invoked here, so a method that
		// takes arguments is skipped; NGUI's delegate can pass its parameters to such a method,
		// and its Execute returns a bool.
		MethodInfo m = target.GetType().GetMethod(methodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m != null) m.Invoke(target, null);
	}

	/// <summary>As in NGUI, two delegates with the same target and method name are equal.</summary>
	public override bool Equals(object obj)
	{
		EventDelegate other = obj as EventDelegate;
		return other != null && (mCallback != null ? mCallback == other.mCallback : other.mCallback == null && target == other.target && methodName == other.methodName);
	}

	public override int GetHashCode() { return (methodName ?? string.Empty).GetHashCode(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { ++i; continue; }
			del.Execute();
			if (i >= list.Count || list[i] != del) continue;
			if (del.oneShot) list.RemoveAt(i);
			else ++i;
		}
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }

	/// <summary>
	/// Returns nothing here, while NGUI's Add returns the delegate it added or the equal one it
	/// found.
	/// </summary>
	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback == callback) return;
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public BoolDelegate onActivate;
	public VectorDelegate onDrag;
	public VoidDelegate onDragOver;
	public VoidDelegate onDragOut;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnActivate(bool state) { if (onActivate != null) onActivate(gameObject, state); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDragOver(GameObject dragged) { if (onDragOver != null) onDragOver(gameObject); }
	void OnDragOut(GameObject dragged) { if (onDragOut != null) onDragOut(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener[] listeners = go.GetComponents<UIEventListener>();
		return listeners.Length > 0 ? listeners[0] : go.AddComponent<UIEventListener>();
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	static GameObject mSelected;

	/// <summary>Changing the selection sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null && mSelected == value) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
	}
}
