/*
 * Sequences the timed parts of the Dou Dizhu result screen as coroutines on a MonoBehaviour found
 * under GameWorld/DdzSettlement. The view registers itself through SetPrarm, and each coroutine
 * returns early when no view is set. The spring animation ends by calling the view's ShowScore,
 * which starts the win-check and lucky-box coroutines. CheckLuckyBox then clears the seats and
 * hides the panel. Stop cancels all three coroutines and performs the same cleanup at once.
 * Coroutines are started and stopped by name so Stop can cancel them.
 */
using System;
using System.Collections;
using DdzBar;
using UnityEngine;


namespace GameHall
{
    public class DdzSettmentScript : MonoBehaviour
    {

        private static DdzSettmentScript _instance;

        /// <summary>
        /// Looks up the GameWorld/DdzSettlement object on first use, reuses or attaches this
        /// component there, and caches it for later calls.
        /// </summary>
        public static DdzSettmentScript Instance
        {
            get
            { 
                if (_instance != null)
                {
                    return _instance;
                }
                GameObject Holder = GameObject.Find("GameWorld").transform.Find("DdzSettlement").gameObject;
                _instance = Holder.GetComponent<DdzSettmentScript>();
                if (_instance == null)
                {
                    _instance = Holder.AddComponent<DdzSettmentScript>();
                }
                return _instance;
            }
        }

       void  Start () 
       {
       }
	
        void  Update ()
        {
	
	    }

        /// <summary>
        /// Set by the view's InitView and read by every coroutine; while it is null, those
        /// coroutines return at once.
        /// </summary>
        public DdzSettlementView _view;

        public void SetPrarm(DdzSettlementView view)
        {
            _view = view;
        }

        /// <summary>
        /// 播放春天动画
        /// </summary>
        public void StartPlayChuntianAnmition(DdzSettmentInfo info)
        {
            StartCoroutine("PlayChuntianAnmition", info);
        }
        /// <summary>
        /// Type 1 shows the spring variant and type 2 the reverse-spring variant; any other type
        /// changes neither. The root is deactivated and then reactivated so its Animator restarts.
        /// The coroutine waits one frame before reading the state length, then waits that length
        /// plus 0.3 seconds and hands the scores to ShowScore. Exceptions are swallowed; if the
        /// length read fails, len stays 0 and the wait is 0.3 seconds.
        /// </summary>
        IEnumerator PlayChuntianAnmition(DdzSettmentInfo info)
        {
            if (_view == null)
            {
                yield break;
            }

            float len = 0;
            try
            {
                _view._settlement.SetActive(true);
                if (info.type == 1)
                {
                    _view._chuntian.SetActive(true);
                    _view._fanchuntian.SetActive(false);
                }
                else if (info.type == 2)
                {
                    _view._chuntian.SetActive(false);
                    _view._fanchuntian.SetActive(true);
                }
                _view._chuntianAnmition.SetActive(false);
                _view._chuntianAnmition.SetActive(true);

            }
            catch
            {
               
            }
            yield return 0;
            try
            {
                len = _view._chuntianAnmition.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
                DdzSoundHelper.instance.PlayEffectSound("02");

            }
            catch 
            {
                
                
            }
            yield return new WaitForSeconds(len + 0.3f);
            try
            {
                _view._chuntianAnmition.SetActive(false);
                _view.ShowScore(info.score);
                
            }
            catch 
            {
               
            }
            
        }


        public void StartCheckIsWin(bool iswin)
        {
          StartCoroutine("CheckIsWin", iswin);
        }
        /// <summary>
        /// Only a win plays anything. After the animation's length it hides the animation but
        /// leaves its parent active; CheckLuckyBox or Stop hides the parent.
        /// </summary>
        IEnumerator CheckIsWin(bool iswin)
        {
            if (_view == null)
            {
                yield break;
            }

            float length = 0;
            if(iswin)
            {
                try
                {
                    _view._youwinPar.SetActive(true);
                    _view._youWinanmition.SetActive(false);
                    _view._youWinanmition.SetActive(true);
                }
                catch 
                {
                    
                }
                
                // One frame lets the reactivated Animator enter its state before its length is
                // read.
                yield return 0;
                try
                {
                    length = _view._youWinanmition.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
                }
                catch 
                {
                    
                }
                
                yield return new WaitForSeconds(length);
                try
                {
                    _view._youWinanmition.SetActive(false);
                }
                catch 
                {
                }
              
            }else{
                yield break;
            }
        }


        public void StartCheckLuckyBox()
        {
            StartCoroutine("CheckLuckyBox");
        }
        /// <summary>
        /// After a fixed 3.25 seconds it clears cards and heads for seats 0 to 2, hides the panel
        /// and win parent, and asks the lucky box to play its effect.
        /// </summary>
        IEnumerator CheckLuckyBox()
        {
            yield return new WaitForSeconds(3.25f);
            if (_view == null)
            {
                yield break;
            }
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    GameFacade.Instance.SendNotification("DdzPokerMediatorclearsendpokerbysite", i);
                    GameFacade.Instance.SendNotification("DdzDeskMediatorsetnomalhead", i);
                }
                _view._settlement.SetActive(false);
                _view._youwinPar.SetActive(false);
                GameFacade.Instance.SendNotification("openluckybox", LuckyType.ToPlayEffect);
            }
            catch (Exception)
            {
            }
           
        }

        /// <summary>
        /// Cancels the three named coroutines, clears seats 0 to 2, stops the three result sounds
        /// and hides every result object, so leaving mid-sequence leaves nothing showing.
        /// </summary>
        public void Stop()
        {
            StopCoroutine("CheckIsWin");
            StopCoroutine("CheckLuckyBox");
            StopCoroutine("PlayChuntianAnmition");
            for (int i = 0; i < 3; i++)
            {
                GameFacade.Instance.SendNotification("DdzPokerMediatorclearsendpokerbysite", i);
                GameFacade.Instance.SendNotification("DdzDeskMediatorsetnomalhead", i);
            }
            DdzSoundHelper.instance.StopEffectSound("02");
            DdzSoundHelper.instance.StopEffectSound("05");
            DdzSoundHelper.instance.StopEffectSound("04");
            if (_view != null)
            {
                _view._settlement.SetActive(false);
                _view._youwinPar.SetActive(false);

                _view._youWinanmition.SetActive(false);
                _view._chuntianAnmition.SetActive(false);

            }


        }
    }

    /// <summary>
    /// Carries the spring type and the full score array from ShowSettleMent to
    /// PlayChuntianAnmition.
    /// </summary>
    public class DdzSettmentInfo
    {
        public DdzSettmentInfo(int types,string[] scores)
        {
            type = types;
            score = scores;
        }

        public int type;
        public string[] score;
    }
}
