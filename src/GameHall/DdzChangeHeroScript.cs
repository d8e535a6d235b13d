/*
 * Runs a head-change effect on the desk's player heads in timed steps. Set must receive the desk
 * view before start or stop is called, because both read its _head and _changeEffect. The
 * coroutine is started by name so StopWaitheadScale can cancel it by the same name and then reset
 * all three heads.
 */
using System.Collections;
using System.Collections.Generic;
using DdzBar;
using UnityEngine;

namespace GameHall
{    
    public class DdzChangeHeroScript : MonoBehaviour
    {
        private static DdzChangeHeroScript _instance;
        private DdzDeskView dview;
        
        /// <summary>
        /// Found by the path GameWorld/DdzDesk on first use, with the component added if absent;
        /// this throws if either object is missing.
        /// </summary>
        public static DdzChangeHeroScript Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                GameObject ob = GameObject.Find("GameWorld").transform.Find("DdzDesk").gameObject;
                _instance = ob.GetComponent<DdzChangeHeroScript>();
                if (_instance == null)
                    _instance = ob.AddComponent<DdzChangeHeroScript>();
                return _instance;
            }
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Set(DdzDeskView desk)
        {
            dview = desk;
        }

        public void StartWaitheadScale(int site)
        {
            StartCoroutine("WaitheadScale", site);
        }

        public void StopWaitheadScale()
        {
            StopCoroutine("WaitheadScale");
            dview._changeEffect.SetActive(false);
            // Resets heads 0 to 2, so _head needs at least three entries.
            for (int i = 0; i < 3; i++)
            {
                dview._head[i].transform.localScale = Vector3.one;
                dview._head[i].GetComponent<Animator>().enabled = false;
            }
        }

        IEnumerator WaitheadScale(int site)
        {
            // Three steps 0.25 s apart, each inside a catch that ignores errors, so a missing head
            // or component in one step does not stop the later ones.
            yield return new WaitForSeconds(0.25f);
            try
            {
                dview._head[site].GetComponent<UISprite>().spriteName = "ddz-513";
                dview._head[site].transform.Find("Sprite").GetComponent<UISprite>().spriteName = "dizhu_shiine";
                dview._head[site].GetComponent<UISprite>().MakePixelPerfect();
                dview.PlayHeroAnmi(new DeskInfo(site, AnmiName.bianshen));
            }
            catch
            {

            }
            yield return new WaitForSeconds(0.25f);
            try
            {
                dview._changeEffect.SetActive(false);
                dview._head[site].transform.localScale = Vector3.one;
            }
            catch
            {

            }
            yield return new WaitForSeconds(0.25f);
            try
            {
                dview._head[site].GetComponent<Animator>().enabled = false;
            }
            catch
            {

            }
        }
    }	
}
