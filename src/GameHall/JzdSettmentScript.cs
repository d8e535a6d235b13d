/*
 * Runs the timed steps of the settlement screen from a component that sits on the
 * GameWorld/DdzSettlement scene object. The view registers itself through SetPrarm and then starts
 * the coroutines by name, so Stop can cancel them by the same names and reset the panels, seats
 * and sounds they touch. Each animation coroutine plays the clip on its Animator, waits for that
 * clip's length, then hides it. The pingju path goes on to start CheckLuckyBox by itself, while
 * the score path starts CheckIsWin and CheckLuckyBox side by side. CheckLuckyBox hides the
 * settlement and sends the openluckybox notification.
 */
using System.Collections;
using JzdBar;
using UnityEngine;

namespace GameHall
{
    public class JzdSettmentScript : MonoBehaviour
    {
        /// <summary>
        /// Finds the component on first use and caches it, adding one if the DdzSettlement child
        /// has none. An active GameWorld object with that child is required, or the Find chain
        /// yields null and the property throws NullReferenceException.
        /// </summary>
        public static JzdSettmentScript Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                var root = GameObject.Find("GameWorld");
                var go = root.transform.Find("DdzSettlement").gameObject;
                _instance = go.GetComponent<JzdSettmentScript>();
                if (_instance == null)
                {
                    _instance = go.AddComponent<JzdSettmentScript>();
                }

                return _instance;
            }
        }

        static JzdSettmentScript _instance;
        /// <summary>
        /// Stays null until SetPrarm is called. While it is null, each coroutine exits at once.
        /// </summary>
        public JzdSettlementView _view;

        void Start()
        {
        }

        void Update()
        {
        }

        public void SetPrarm(JzdSettlementView view)
        {
            _view = view;
        }

        public void StartPlayPingjuAnmition()
        {
            // Starting by name is what lets Stop end this coroutine with StopCoroutine on the same
            // string.
            StartCoroutine("PlayPingjuAnmition");
        }

        //播放平局动画
        public IEnumerator PlayPingjuAnmition()
        {
            if (_view == null)
            {
                yield break;
            }
            JzdSoundHelper.instance.PlayEffectSound("18");
            float lenth = 0;
            try
            {
                // Turning the object off and then on makes the Animator start its clip from the
                // beginning, even when the object was already active.
                _view._pingjuAnmitation.SetActive(false);
                _view._pingjuAnmitation.SetActive(true);
            }
            catch (System.Exception e)
            {

            }
            // Waits one frame so the reactivated Animator has a current state to report before its
            // length is read.
            yield return 0;

            try
            {
                // If any object or component on this path is missing, the exception is ignored and
                // lenth stays 0, so the wait below adds no real delay.
                lenth = _view._pingjuAnmitation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            }
            catch (System.Exception e)
            {

            }
            yield return new WaitForSeconds(lenth);

            //-------------------关闭动画-------------------
            try
            {
                _view._pingjuAnmitation.SetActive(false);
                _view._pingjuBg.SetActive(false);
                _view.pingjuPar.SetActive(false);
                GameFacade.Instance.SendNotification("JzdDeskMediatorupdatemybean");
                // Seats 0 to 2 match the three seat entries in the view's score and info arrays.
                for (int i = 0; i < 3; i++)
                {
                    GameFacade.Instance.SendNotification("JzdPokerMediatorclearsendpokerbysite", i);
                }
                // On this path the lucky-box step starts only after the pingju animation has
                // finished.
                StartCheckLuckyBox();
            }
            catch (System.Exception e)
            {

            }
            yield break;
        }

        public void StartCheckIswin(bool iswin)
        {
            StartCoroutine("CheckIsWin", iswin);
        }

        /// <summary>
        /// Cancels all three named coroutines first, so that a pending CheckLuckyBox cannot hide
        /// panels or open the lucky box after the reset. _view must already be set, because its
        /// fields are used directly here.
        /// </summary>
        public void Stop()
        {
            StopCoroutine("CheckIsWin");
            StopCoroutine("CheckLuckyBox");
            StopCoroutine("PlayPingjuAnmition");

            for (int i = 0; i < 3; i++)
            {
                GameFacade.Instance.SendNotification("JzdPokerMediatorclearsendpokerbysite", i);
                GameFacade.Instance.SendNotification("JzdDeskMediatorsetnomalhead", i);
            }
            // These are the effect ids that ShowScore and PlayPingjuAnmition start.
            JzdSoundHelper.instance.StopEffectSound("05");
            JzdSoundHelper.instance.StopEffectSound("04");
            JzdSoundHelper.instance.StopEffectSound("18");

            _view._settlement.SetActive(false);
            _view._youwinPar.SetActive(false);
            _view._youWinanmition.SetActive(false);
            _view._pingjuAnmitation.SetActive(false);
            _view._pingjuBg.SetActive(false);
            _view.pingjuPar.SetActive(false);
        }

        //检查是否赢了 赢了 播放赢动画
        public IEnumerator CheckIsWin(bool iswin)
        {
            if (_view == null)
            {
                yield break;
            }
            float lenth = 0;
            // A loss ends the coroutine at once, and only a win plays the youwin animation.
            if (iswin)
            {
                try
                {
                    // _youwinPar stays active after the clip ends, until CheckLuckyBox or Stop
                    // hides it.
                    _view._youwinPar.SetActive(true);
                    _view._youWinanmition.SetActive(false);
                    _view._youWinanmition.SetActive(true);
                }
                catch (System.Exception e)
                {

                }
                yield return 0;

                try
                {
                    lenth = _view._youWinanmition.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
                }
                catch (System.Exception e)
                {

                }
                yield return new WaitForSeconds(lenth);

                try
                {
                    _view._youWinanmition.SetActive(false);
                }
                catch (System.Exception e)
                {

                }
            }
            else
            {
                yield break;
            }
        }

        public void StartCheckLuckyBox()
        {
            StartCoroutine("CheckLuckyBox");
        }

        //检查宝箱
        public IEnumerator CheckLuckyBox()
        {
            // The 3.25-second wait comes before the _view check, so a Stop within that window
            // cancels the whole step.
            yield return new WaitForSeconds(3.25f);
            if (_view == null)
            {
                yield break;
            }
            try
            {
                _view._settlement.SetActive(false);
                _view._youwinPar.SetActive(false);
                GameFacade.Instance.SendNotification("openluckybox", LuckyType.ToPlayEffect);
            }
            catch (System.Exception e)
            {
            }
        }
    }
}
