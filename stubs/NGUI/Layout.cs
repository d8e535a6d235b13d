// NGUI stand-in (not NGUI): grid, table, scroll view and spring panel (they keep their fields and lay nothing out), and the NGUITools helpers that create children and set activity and layers.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	public void Reposition() { repositionNow = false; }
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public bool isDragging;

	public void ResetPosition() { }
}

public class SpringPanel : MonoBehaviour
{
}

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent with a zero local position, no rotation and unit scale, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child object of the parent carrying a widget of type T, drawn above the parent's other widgets.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			if (w.depth >= depth) depth = w.depth + 1;
		GameObject child = new GameObject(typeof(T).Name);
		child.layer = go.layer;
		Transform t = child.transform;
		t.parent = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}
}
