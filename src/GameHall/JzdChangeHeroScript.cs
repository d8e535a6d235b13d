/*
 * Runs a short, timed "change" sequence on a desk view's player head sprites and resets it on
 * demand. One instance is found or added on the "DdzDesk" child of "GameWorld". Set must be called
 * first, because the coroutine and StopWaitheadScale both read the stored view without a null
 * check.
 */
using System.Collections;
using System.Collections.Generic;
using PeldaVio.Comm;
using UnityEngine;
using GameHall;


namespace GameHall
{
	public class JzdChangeHeroScript : MonoBehaviour
	{
		private static JzdChangeHeroScript _instance;
		JzdBar.JzdDeskView jview;
		// Use this for initialization
		void Start ()
		{

		}

		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Lazily resolves the singleton. If the component is not already on "DdzDesk", it is
		/// added. "GameWorld" and its "DdzDesk" child must exist, or Find yields null and the chain
		/// throws.
		/// </summary>
		public static JzdChangeHeroScript Instance {
			get {
                if (_instance != null)
                {
					return _instance;
				}
				GameObject go = GameObject.Find ("GameWorld").transform.Find ("DdzDesk").gameObject;
				_instance = go.GetComponent<JzdChangeHeroScript> ();
                if (_instance == null)
                {
					_instance = go.AddComponent<JzdChangeHeroScript> ();
				}
				return _instance;
			}
                
		}
        public void Set(JzdBar.JzdDeskView desk)
        {
            jview = desk;
        }
		public void StartWaitheadScale (int site)
		{
			// The coroutine is started by its string name so that StopWaitheadScale can stop it
			// with StopCoroutine("WaitheadScale"). Unity only stops coroutines by name if they
			// were started by name.
			StartCoroutine ("WaitheadScale", site);
		}
		public void StopWaitheadScale ()
		{
			StopCoroutine ("WaitheadScale");
			jview._changeEffect.SetActive (false);
			// Resets heads 0 to 2 regardless of which site was animated, so _head must hold at
			// least three entries.
			for (int i = 0; i < 3; i++) {
				jview._head [i].transform.localScale = Vector3.one;
				jview._head [i].GetComponent<Animator> ().enabled = false;
			}
		}
		/// <summary>
		/// Three steps run 0.25 s apart, about 0.75 s in total. Each step swallows its own
		/// exceptions, so a failure in one step still lets the later waits and steps run.
		/// </summary>
		IEnumerator WaitheadScale (int site)
		{
			yield return new WaitForSeconds (0.25f);
			try {
				jview._head [site].GetComponent<UISprite> ().spriteName = "ddz-513";
				jview._head [site].transform.Find ("Sprite").GetComponent<UISprite> ().spriteName = "dizhu_shiine";
				jview._head [site].GetComponent<UISprite> ().MakePixelPerfect();
				jview.PlayHeroAnmi (new DdzBar.DeskInfo (site, DdzBar.AnmiName.bianshen));
			} catch {

			}
			yield return new WaitForSeconds (0.25f);
			try {
				jview._changeEffect.SetActive (false);
				jview._head [site].transform.localScale = Vector3.one;
			} catch {

			}
			yield return new WaitForSeconds (0.25f);
			try {
				jview._head [site].GetComponent<Animator> ().enabled = false;
			} catch {

			}
		}
	}
}
