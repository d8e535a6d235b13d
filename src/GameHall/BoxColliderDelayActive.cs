// Project's own (missing from the first commit), written from its caller HandCardView (the pass
// button): each time the object is shown its BoxCollider takes startActive, and is turned on
// delaytime seconds later, so an early tap is ignored.
using System.Collections;
using UnityEngine;

namespace GameHall
{
	public class BoxColliderDelayActive : MonoBehaviour
	{
		public float delaytime = 0;
		public bool startActive = false;

		void OnEnable()
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
			{
				box.enabled = startActive;
			}
			StartCoroutine(WaitForActive());
		}

		IEnumerator WaitForActive()
		{
			yield return new WaitForSeconds(delaytime);
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
			{
				box.enabled = true;
			}
		}
	}
}
