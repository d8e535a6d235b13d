/*
 * On each enable, hides target and shows this object's sprite, then after delaytime hides the
 * sprite and sets target's active state to isActive.
 */
using UnityEngine;
using System.Collections;

public class DelayActive : MonoBehaviour {
	public float delaytime = 0;
	public GameObject target;
	public bool isActive = false;
	// Use this for initialization
	void OnEnable () {
		target.SetActive (false);
		if (gameObject.GetComponent<UISprite>() != null){
			gameObject.GetComponent<UISprite>().enabled = true;
		}
		StartCoroutine (WaitForActive ());
	
	}
	
	IEnumerator WaitForActive()
	{
		yield return new WaitForSeconds (delaytime);
		if (gameObject.GetComponent<UISprite>() != null){
			gameObject.GetComponent<UISprite>().enabled = false;
		}

		target.SetActive (isActive);
	}
}
