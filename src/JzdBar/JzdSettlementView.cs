/*
 * Builds and drives the end-of-hand settlement screen. InitView finds its child objects by fixed
 * paths, hides them, shows a desk background picked from the current room and hands itself to
 * JzdSettmentScript.Instance. ShowSettleMent takes a four-entry string array: the first three
 * entries are seat scores, and the fourth picks the path. A value of "0" shows the pingju panel
 * and leaves the timing to the script's pingju coroutine. Any other value tweens each seat's
 * score, then starts the win and lucky-box coroutines. Clicks on the active background go out
 * through the function event as the clicked object's name.
 */
using GameHall;
using PeldaVio.Comm;
using System;
using UnityEngine;

namespace JzdBar
{
    public class JzdSettlementView : ViewBase
    {
        Transform _anchorlt;
        Transform _anchorrt;
        Transform _anchorcenter;
        Transform _anchorbtm;
        /// <summary>
        /// Indexed by seat, like _sucessInfo: 0 is under anchorbtm, 1 under anchorrt and 2 under
        /// anchorlt.
        /// </summary>
        GameObject[] _failInfo;
        GameObject[] _sucessInfo;
        GameObject _chuntianAnmition;
        GameObject _chuntian;
        GameObject _fanchuntian;

        public GameObject _bg;
        public GameObject _pingjuBg;
        public GameObject pingjuPar;
        public GameObject _settlement;

        GameObject _deskBgs;
        /// <summary>
        /// Indices 0 to 4 hold xinshoubg, chujibg, zhongjibg, gaojibg and champinshigamebg.
        /// SeltDeskBg picks one by clamped room id, or picks 4 for room type 4.
        /// </summary>
        GameObject[] _deskBg;

        public GameObject _youWinanmition;
        public GameObject _youwinPar;
        public GameObject _pingjuAnmitation;

        /// <summary>
        /// OnClick invokes this event directly, so a subscriber must be attached before the
        /// background can be clicked.
        /// </summary>
        public event Action<String> function;

        /// <summary>
        /// Only sizes the arrays here; InitView fills them once the asset's _view exists.
        /// </summary>
        public JzdSettlementView(UIAsset asset) : base(asset)
        {
            _failInfo = new GameObject[3];
            _sucessInfo = new GameObject[3];
            _deskBg = new GameObject[5];
        }

        protected override void InitView()
        {
            base.InitView();
            // Every path is fixed. A missing child makes Find return null and the following
            // .gameObject throw, which stops InitView.
            _settlement = _view.transform.Find("settlement").gameObject;

            _anchorlt = _view.transform.Find("settlement/anchorlt");
            _anchorrt = _view.transform.Find("settlement/anchorrt");
            _anchorcenter = _view.transform.Find("settlement/anchorcenter");
            _anchorbtm = _view.transform.Find("settlement/anchorbtm");
            _failInfo[0] = _anchorbtm.Find("scorefail").gameObject;
            _failInfo[1] = _anchorrt.Find("scorefail").gameObject;
            _failInfo[2] = _anchorlt.Find("scorefail").gameObject;

            _sucessInfo[0] = _anchorbtm.Find("scoresucess").gameObject;
            _sucessInfo[1] = _anchorrt.Find("scoresucess").gameObject;
            _sucessInfo[2] = _anchorlt.Find("scoresucess").gameObject;

            _youwinPar = _anchorcenter.Find("youwin").gameObject;
            _youwinPar.SetActive(false);
            _youWinanmition = _anchorcenter.Find("youwin/niyingle").gameObject;
            _youWinanmition.SetActive(false);

            _pingjuAnmitation = _view.transform.Find("settlement/anchorcenter/pingpai/pingju").gameObject;
            _pingjuAnmitation.SetActive(false);

            _bg = _view.transform.Find("settlement/background/deskbg").gameObject;
            _bg.SetActive(false);

            pingjuPar = _view.transform.Find("settlement/anchorcenter/pingpai").gameObject;
            pingjuPar.SetActive(false);

            _pingjuBg = _view.transform.Find("settlement/anchorcenter/pingpai/deskbg_pinju").gameObject;
            _pingjuBg.SetActive(false);

            _chuntianAnmition = _view.transform.Find("settlement/chuntiananmition/chuntian").gameObject;
            _chuntian = _chuntianAnmition.transform.Find("chuantian").gameObject;
            _fanchuntian = _chuntianAnmition.transform.Find("fanchuntian").gameObject;

            // Anchors the background to the view root with zero offsets on all four sides, so it
            // stretches to fill the view.
            _bg.GetComponent<UITexture>().SetAnchor(_view.transform);
            _bg.GetComponent<UITexture>().leftAnchor.absolute = 0;
            _bg.GetComponent<UITexture>().rightAnchor.absolute = 0;
            _bg.GetComponent<UITexture>().topAnchor.absolute = 0;
            _bg.GetComponent<UITexture>().bottomAnchor.absolute = 0;

            // The settlement stays hidden until ShowSettleMent turns it on.
            _settlement.SetActive(false);

            _deskBgs = _view.transform.Find("deskbgpanel").gameObject;
            _deskBgs.SetActive(true);

            _deskBg[0] = _deskBgs.transform.Find("xinshoubg").gameObject;
            _deskBg[1] = _deskBgs.transform.Find("chujibg").gameObject;
            _deskBg[2] = _deskBgs.transform.Find("zhongjibg").gameObject;
            _deskBg[3] = _deskBgs.transform.Find("gaojibg").gameObject;
            _deskBg[4] = _deskBgs.transform.Find("champinshigamebg").gameObject;

            // All five backgrounds are hidden first, so SeltDeskBg leaves at most one showing.
            foreach (GameObject obj in _deskBg)
            {
                obj.SetActive(false);
            }

            int site = SeltDeskBg();

            // Only the chosen background gets the click handler. With no current room, site is 0,
            // so xinshoubg gets the handler while it stays hidden.
            UIEventListener.Get(_deskBg[site]).onClick += OnClick;
            // This call gives the script its _view, and its coroutines do nothing until it has
            // run.
            JzdSettmentScript.Instance.SetPrarm(this);

        }

        void OnClick(GameObject go)
        {
            if (go != null)
            {
                function(go.name);
            }
        }

        /// <summary>
        /// Returns the background index and shows that background. For example, a room_id of 7 is
        /// clamped to 4, so champinshigamebg is shown and anchored. Room type 4 also uses index 4,
        /// whatever its room_id, but that branch skips the anchor setup.
        /// </summary>
        int SeltDeskBg()
        {
            int roomid = 0;
            GameRoom room = GameClient.GetCurGameRoom();
            if (room != null)
            {
                if (room.room_Type == 4) //大奖赛
                {
                    _deskBg[4].SetActive(true);
                    roomid = 4;
                }
                else
                {
                    roomid = room.room_id;
                    if (roomid > _deskBg.Length - 1)
                    {
                        roomid = _deskBg.Length - 1;
                    }
                    for (int i = 0; i < _deskBg.Length; i++)
                    {
                        if (i == roomid)
                        {
                            _deskBg[i].SetActive(true);

                            _deskBg[i].GetComponent<UITexture>().SetAnchor(_view.transform);
                            _deskBg[i].GetComponent<UITexture>().leftAnchor.absolute = 0;
                            _deskBg[i].GetComponent<UITexture>().rightAnchor.absolute = 0;
                            _deskBg[i].GetComponent<UITexture>().topAnchor.absolute = 0;
                            _deskBg[i].GetComponent<UITexture>().bottomAnchor.absolute = 0;
                        }
                    }
                }
                // Both notifications are sent only when a current room exists, and they carry the
                // chosen index and the room.
                GameFacade.Instance.SendNotification("JzdDeskMediatorshowbghuabian", roomid);
                GameFacade.Instance.SendNotification("JzdDeskMediatorupdatezuodian", room);
            }
            return roomid;
        }

        /// <summary>
        /// score needs exactly four entries. The first three are parsed as integer seat scores, and
        /// the fourth must be "0" or an integer.
        /// </summary>
        public void ShowSettleMent(string[] score)
        {
            if (_view == null)
            {
                return;
            }
            _settlement.SetActive(true);
            _bg.SetActive(false);
            _pingjuBg.SetActive(false);

            // ShowScore also reads the fourth entry as the chuntian flag, and a value of 1
            // switches how zero scores are shown.
            if (score[3] == "0")
            {
                ShowPingju();
            }
            else
            {
                ShowScore(score);
            }
        }

        void ShowScore(string[] score)
        {
            JzdDeskProxy deskProxy = GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;
            _bg.SetActive(true);
            // Resetting the factor to 0 before PlayForward replays the fade from the start on each
            // settlement.
            _bg.GetComponent<TweenAlpha>().tweenFactor = 0;
            _bg.GetComponent<TweenAlpha>().PlayForward();

            GameRoom room = GameClient.GetCurGameRoom();
            if (room != null)
            {
                _bg.transform.Find("fengdingLabel").GetComponent<UILabel>().text = "本房封顶：" + room.max_lose_win;
                // When max_lose_win is 0, the cap label is hidden.
                _bg.transform.Find("fengdingLabel").gameObject.SetActive(room.max_lose_win != 0);
            }

            bool iswin = false;
            int chuntian = Convert.ToInt32(score[3]);
            // The loop skips the last entry, so four entries give seats 0 to 2. A longer array
            // would index past the three-slot info arrays.
            for (int i = 0; i < score.Length - 1; i++)
            {
                int nscore = int.Parse(score[i]);
                // Both labels of the seat are hidden first, so at most one of the pair shows
                // afterward.
                _sucessInfo[i].SetActive(false);
                _failInfo[i].SetActive(false);

                if (i == 0) //自己的输赢
                {
                    // An own score of zero counts as a loss here and plays sound 05.
                    if (nscore > 0)
                    {
                        JzdSoundHelper.instance.PlayEffectSound("04"); //你赢了
                        iswin = true;
                    }
                    else
                    {
                        JzdSoundHelper.instance.PlayEffectSound("05"); //你输了
                        iswin = false;
                    }
                }
                if (nscore > 0)
                {
                    SucessEffect(i, nscore);
                }
                else if (nscore < 0)
                {
                    FailEffect(i, nscore);
                }
                else if (nscore == 0)
                {
                    // A zero score is shown by role. A seat other than deskProxy.NChuaiSite shows
                    // a loss when chuntian is 1 and a gain otherwise, and the NChuaiSite seat gets
                    // the opposite. For example, with chuntian 1, a score of 0 at seat 2 that is
                    // not NChuaiSite goes to FailEffect and shows "-0".
                    if (i != deskProxy.NChuaiSite)
                    {
                        if (chuntian == 1)
                        {
                            FailEffect(i, nscore);
                        }
                        else
                        {
                            SucessEffect(i, nscore);
                        }
                    }
                    else
                    {
                        if (chuntian == 1)
                        {
                            SucessEffect(i, nscore);
                        }
                        else
                        {
                            FailEffect(i, nscore);
                        }
                    }
                }
            }
            GameFacade.Instance.SendNotification("JzdDeskMediatorupdatemybean");
            // Both coroutines run side by side. CheckLuckyBox hides the settlement after 3.25
            // seconds, whether or not the youwin clip has ended.
            JzdSettmentScript.Instance.StartCheckIswin(iswin);
            JzdSettmentScript.Instance.StartCheckLuckyBox();
        }

        void FailEffect(int i, int nscore)
        {
            _failInfo[i].SetActive(true);
            // The minus sign is added only for zero, because a negative number already prints its
            // own sign. So -30 shows "-30" and 0 shows "-0".
            string strScore = "-";
            if (nscore != 0)
            {
                strScore = "";
            }
            _failInfo[i].transform.Find("Label").GetComponent<UILabel>().text = strScore + nscore.ToString();
            _failInfo[i].transform.Find("Labelbg").GetComponent<UILabel>().text = strScore + nscore.ToString();

            // Every tween on both labels is set back to its start before PlayForward, so the
            // motion replays in full on each settlement.
            _failInfo[i].transform.Find("Labelbg").GetComponent<TweenAlpha>().tweenFactor = 0;
            _failInfo[i].transform.Find("Labelbg").GetComponent<TweenPosition>().tweenFactor = 0;
            _failInfo[i].transform.Find("Labelbg").GetComponent<TweenScale>().tweenFactor = 0;

            _failInfo[i].transform.Find("Label").GetComponent<TweenAlpha>().tweenFactor = 0;
            _failInfo[i].transform.Find("Label").GetComponent<TweenPosition>().tweenFactor = 0;
            _failInfo[i].transform.Find("Label").GetComponent<TweenScale>().tweenFactor = 0;

            _failInfo[i].transform.Find("Labelbg").GetComponent<TweenAlpha>().PlayForward();
            _failInfo[i].transform.Find("Labelbg").GetComponent<TweenPosition>().PlayForward();
            _failInfo[i].transform.Find("Labelbg").GetComponent<TweenScale>().PlayForward();

            _failInfo[i].transform.Find("Label").GetComponent<TweenAlpha>().PlayForward();
            _failInfo[i].transform.Find("Label").GetComponent<TweenPosition>().PlayForward();
            _failInfo[i].transform.Find("Label").GetComponent<TweenScale>().PlayForward();
        }

        void SucessEffect(int i, int nscore)
        {
            _sucessInfo[i].SetActive(true);
            // A zero score shown as a gain reads "+0".
            _sucessInfo[i].transform.Find("Label").GetComponent<UILabel>().text = "+" + nscore.ToString();
            _sucessInfo[i].transform.Find("Labelbg").GetComponent<UILabel>().text = "+" + nscore.ToString();

            _sucessInfo[i].transform.Find("Labelbg").GetComponent<TweenAlpha>().tweenFactor = 0;
            _sucessInfo[i].transform.Find("Labelbg").GetComponent<TweenPosition>().tweenFactor = 0;
            _sucessInfo[i].transform.Find("Labelbg").GetComponent<TweenScale>().tweenFactor = 0;

            _sucessInfo[i].transform.Find("Label").GetComponent<TweenAlpha>().tweenFactor = 0;
            _sucessInfo[i].transform.Find("Label").GetComponent<TweenPosition>().tweenFactor = 0;
            _sucessInfo[i].transform.Find("Label").GetComponent<TweenScale>().tweenFactor = 0;

            _sucessInfo[i].transform.Find("Labelbg").GetComponent<TweenAlpha>().PlayForward();
            _sucessInfo[i].transform.Find("Labelbg").GetComponent<TweenPosition>().PlayForward();
            _sucessInfo[i].transform.Find("Labelbg").GetComponent<TweenScale>().PlayForward();

            _sucessInfo[i].transform.Find("Label").GetComponent<TweenAlpha>().PlayForward();
            _sucessInfo[i].transform.Find("Label").GetComponent<TweenPosition>().PlayForward();
            _sucessInfo[i].transform.Find("Label").GetComponent<TweenScale>().PlayForward();
        }

        void ShowPingju()
        {
            pingjuPar.SetActive(true);
            _pingjuBg.SetActive(true);
            _pingjuBg.GetComponent<TweenAlpha>().tweenFactor = 0;
            _pingjuBg.GetComponent<TweenAlpha>().PlayForward();
            // Unlike ShowScore, this path does not start the lucky-box step here. The pingju
            // coroutine starts it after its animation ends.
            JzdSettmentScript.Instance.StartPlayPingjuAnmition();
        }
    }
}
