using UnityEngine;
using System.Collections;

public class DelayHideTip : MonoBehaviour {
	public float delaytime = 0;
	// Use this for initialization
	void Start () {

		
	} 
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Each enable hides this object again after delaytime seconds.
	/// </summary>
	void OnEnable(){
		StartCoroutine (DelayHide (delaytime));
	}
	
	IEnumerator DelayHide(float time){
		yield return new WaitForSeconds (time);
		this.gameObject.SetActive (false);
	}
}
