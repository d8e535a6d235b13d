// Project's own (missing from the first commit), written for BubbleMediator from the bubbles its
// callers send: the game tip view (UILib.JinHuaBarTipUi) holds two hidden templates, "tip" (a
// "Label", a "bg" and an "arrow", each of these two with one child a BubbleType / ArrowType name)
// and "disconnection" (its text is in the prefab). A bubble is a copy of a template put under the
// message's ParentNote; a Right* direction mirrors it left, a *Top one mirrors it down. One bubble
// of a kind a seat: a new one replaces the old; a tip goes away after TIP_SECONDS.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
	public class BubbleView : ViewBase
	{
		private const float TIP_SECONDS = 3f;

		private GameObject _tip;
		private GameObject _disconnection;
		private Dictionary<int, GameObject> _tips = new Dictionary<int, GameObject>();
		private Dictionary<int, GameObject> _disconnections = new Dictionary<int, GameObject>();

		public BubbleView(UIAsset asset)
			: base(asset)
		{
		}

		protected override void InitView()
		{
			base.InitView();
			if (_view == null)
			{
				return;
			}
			_tip = _view.transform.Find("tip").gameObject;
			_tip.SetActive(false);
			_disconnection = _view.transform.Find("disconnection").gameObject;
			_disconnection.SetActive(false);
		}

		public void ShowTip(BubbleMessage msg)
		{
			GameObject tip = Place(_tip, msg, _tips);
			if (tip == null)
			{
				return;
			}
			tip.transform.Find("Label").GetComponent<UILabel>().text = msg.Message;
			ShowOnly(tip.transform.Find("bg"), msg.Type.ToString());
			ShowOnly(tip.transform.Find("arrow"), msg.Arrow.ToString());
			Main.instance.StartCoroutine(HideLater(msg.Seat, tip));
		}

		public void HideTip()
		{
			Clear(_tips);
		}

		public void ShowDisconnectionTip(BubbleMessage msg)
		{
			Place(_disconnection, msg, _disconnections);
		}

		public void HideDisconnectionTip()
		{
			Clear(_disconnections);
		}

		public override void Destroy()
		{
			Clear(_tips);
			Clear(_disconnections);
			base.Destroy();
		}

		private GameObject Place(GameObject template, BubbleMessage msg, Dictionary<int, GameObject> shown)
		{
			if (template == null || msg == null || msg.ParentNote == null)
			{
				return null;
			}
			Remove(shown, msg.Seat);
			GameObject bubble = NGUITools.AddChild(msg.ParentNote.gameObject, template);
			bubble.SetActive(true);
			float x = (msg.Direction == TipDirection.RightTop || msg.Direction == TipDirection.RightBottom) ? -1f : 1f;
			float y = (msg.Direction == TipDirection.LeftTop || msg.Direction == TipDirection.MiddleTop || msg.Direction == TipDirection.RightTop) ? -1f : 1f;
			foreach (Transform child in bubble.transform)
			{
				Vector3 p = child.localPosition;
				child.localPosition = new Vector3(p.x * x, p.y * y, p.z);
				if (child.GetComponent<UILabel>() == null)
				{
					Vector3 s = child.localScale;
					child.localScale = new Vector3(s.x * x, s.y * y, s.z);
				}
			}
			if (msg.Depth > 0)
			{
				UIPanel panel = bubble.GetComponent<UIPanel>();
				if (panel == null)
				{
					panel = bubble.AddComponent<UIPanel>();
				}
				panel.depth = msg.Depth;
			}
			shown[msg.Seat] = bubble;
			return bubble;
		}

		private void ShowOnly(Transform parent, string name)
		{
			if (parent == null)
			{
				return;
			}
			foreach (Transform child in parent)
			{
				child.gameObject.SetActive(child.name == name);
			}
		}

		private IEnumerator HideLater(int seat, GameObject tip)
		{
			yield return new WaitForSeconds(TIP_SECONDS);
			GameObject shown;
			if (_tips.TryGetValue(seat, out shown) && shown == tip)
			{
				Remove(_tips, seat);
			}
		}

		private void Remove(Dictionary<int, GameObject> shown, int seat)
		{
			GameObject bubble;
			if (shown.TryGetValue(seat, out bubble))
			{
				shown.Remove(seat);
				if (bubble != null)
				{
					GameObject.Destroy(bubble);
				}
			}
		}

		private void Clear(Dictionary<int, GameObject> shown)
		{
			foreach (GameObject bubble in shown.Values)
			{
				if (bubble != null)
				{
					GameObject.Destroy(bubble);
				}
			}
			shown.Clear();
		}
	}
}
