// Project's own (missing from the first commit), written from its caller GetPasswordView: after a
// code is sent, the resend button (Panel_confirm/btn_confirm) stays off for the given minutes, its
// label counting the seconds down; it comes back when the time is up, when the view leaves the wait
// (_wait false) or on StopWaitForMinute.
using System.Collections;
using UnityEngine;

namespace GameHall
{
	public class GetpwdScript : MonoBehaviour
	{
		GetPasswordView view;
		BoxCollider button;
		UILabel label;
		string labelText;

		public void SetParam(GetPasswordView view)
		{
			this.view = view;
		}

		public void StartWaitForMinute(int minutes)
		{
			StopWaitForMinute();
			Transform btn = view._pConfirm.Find("btn_confirm");
			button = btn.GetComponent<BoxCollider>();
			label = btn.GetComponentInChildren<UILabel>();
			labelText = label != null ? label.text : null;
			view._wait = true;
			StartCoroutine(WaitForMinute(minutes * 60));
		}

		public void StopWaitForMinute()
		{
			StopAllCoroutines();
			Restore();
		}

		IEnumerator WaitForMinute(int seconds)
		{
			if (button != null)
			{
				button.enabled = false;
			}
			for (int left = seconds; left > 0 && view._wait; left--)
			{
				if (label != null)
				{
					label.text = left.ToString();
				}
				yield return new WaitForSeconds(1f);
			}
			view._wait = false;
			Restore();
		}

		void Restore()
		{
			if (button != null)
			{
				button.enabled = true;
			}
			if (label != null)
			{
				label.text = labelText;
			}
			button = null;
			label = null;
		}
	}
}
