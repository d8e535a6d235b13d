/*
 * Drives the Dou Dizhu end-of-round screen: it shows each seat's score change, an optional spring
 * animation, a win animation and the desk background for the current room. InitView looks up the
 * UI nodes once and registers this view with DdzSettmentScript.Instance, whose coroutines read the
 * public animation fields directly. A round's result enters through ShowSettleMent as a string
 * array in which indices 0 to 2 are the seat scores, 3 is the spring type and 4 is the landlord
 * flag. ShowScore either runs at once or runs after the spring animation, and then starts the
 * win-check and lucky-box coroutines.
 */
using UnityEngine;
using System;

namespace DdzBar
{
    /// <summary>
    /// 斗地主结算界面
    /// </summary>
    public class DdzSettlementView : GameHall.ViewBase
    {
        public DdzSettlementView(GameHall.UIAsset asset):base(asset)
        {
            _failInfo = new GameObject[3];
            _sucessInfo = new GameObject[3];
            _deskBg = new GameObject[5];
        }
        /// <summary>
        /// Raised with the name of the clicked desk background object; OnClick invokes it directly.
        /// </summary>
        public event Action<string> function;
        private Transform _anchorlt;
        private Transform _anchorrt;
        private Transform _anchorcenter;
        private Transform _anchorbtm;
        /// <summary>
        /// Per-seat score popups, indexed 0 bottom, 1 right, 2 left; _sucessInfo uses the same seat
        /// order.
        /// </summary>
        private GameObject[] _failInfo;
        private GameObject[] _sucessInfo;
        /// <summary>
        /// The spring animation's root object, read and toggled by
        /// DdzSettmentScript.PlayChuntianAnmition; _chuntian and _fanchuntian are its two variants.
        /// </summary>
        public GameObject _chuntianAnmition;
        public GameObject _chuntian;
        public GameObject _fanchuntian;
        private GameObject _bg;
        public GameObject _settlement;
        private GameObject _deskBgs;
        /// <summary>
        /// The five desk backgrounds in the order set in InitView; index 4 is the one SeltDeskBg
        /// uses for room type 4.
        /// </summary>
        private GameObject[] _deskBg;
        public GameObject _youWinanmition;
        public GameObject _youwinPar;
        /// <summary>
        /// Resolves the child nodes, puts every piece of the result screen into its hidden starting
        /// state, picks the desk background and hands this view to DdzSettmentScript. The script's
        /// coroutines read this view's fields, so SetPrarm must run after those fields are
        /// assigned.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            _settlement = _view.transform.Find("settlement").gameObject;
            _anchorlt = _view.transform.Find("settlement/anchorlt");
            _anchorrt = _view.transform.Find("settlement/anchorrt");
            _anchorcenter = _view.transform.Find("settlement/anchorcenter");
            _anchorbtm = _view.transform.Find("settlement/anchorbtm");
            // The array index is the seat: 0 is under the bottom anchor, 1 the right and 2 the
            // left; ShowScore's loop index uses the same mapping.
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

            _bg = _view.transform.Find("settlement/background/deskbg").gameObject;
            _chuntianAnmition = _view.transform.Find("settlement/chuntiananmition/chuntian").gameObject;
            _chuntian = _chuntianAnmition.transform.Find("chuantian").gameObject;
            _fanchuntian = _chuntianAnmition.transform.Find("fanchuntian").gameObject;

            // Anchors the result background to the view with all four offsets at 0, so it
            // stretches to fill the view.
            _bg.GetComponent<UITexture>().SetAnchor(_view.transform);
            _bg.GetComponent<UITexture>().leftAnchor.absolute = 0;
            _bg.GetComponent<UITexture>().rightAnchor.absolute = 0;
            _bg.GetComponent<UITexture>().topAnchor.absolute = 0;
            _bg.GetComponent<UITexture>().bottomAnchor.absolute = 0;

            _settlement.SetActive(false);

            _deskBgs = _view.transform.Find("deskbgpanel").gameObject;
            _deskBgs.SetActive(true);

            _deskBg[0] = _deskBgs.transform.Find("xinshoubg").gameObject;
            _deskBg[1] = _deskBgs.transform.Find("chujibg").gameObject;
            _deskBg[2] = _deskBgs.transform.Find("zhongjibg").gameObject;
            _deskBg[3] = _deskBgs.transform.Find("gaojibg").gameObject;
            _deskBg[4] = _deskBgs.transform.Find("champinshigamebg").gameObject;
            // Hides all five first, so that SeltDeskBg activates only the one it selects.
            foreach (GameObject item in _deskBg)
            {
                item.SetActive(false);
            }
            int deskbgindex = SeltDeskBg();
            // Only the selected background gets the click listener, so clicks on the others never
            // reach OnClick.
            UIEventListener.Get(_deskBg[deskbgindex]).onClick += OnClick;
            GameHall.DdzSettmentScript.Instance.SetPrarm(this);

          
        }

        void OnClick(GameObject go)
        {
            if (go != null)
            {
                function(go.name);
            }
        }

        /// <summary>
        /// 选择合适的桌下背景
        /// </summary>
        /// <returns>index</returns>
        private int SeltDeskBg()
        {
            int index = 0;
            
            PeldaVio.Comm.GameRoom gr = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (gr != null)
            {
                if (gr.room_Type == 4)
                {//表示为比赛场，显示如下界面
                    // This branch activates the background without the full-view anchoring that
                    // the other branch applies.
                    _deskBg[4].SetActive(true);
                    index = 4;
                }
                else
                {
                    index = gr.room_id;
                    if (index > _deskBg.Length - 1)
                    {
                        index = _deskBg.Length - 1;
                    }
                    for (int i = 0; i < _deskBg.Length; i++)
                    {
                        if (i == index)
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
                // Tells the desk mediators which background index was chosen and passes the room
                // object to them.
                GameHall.GameFacade.Instance.SendNotification("DdzDeskMediatorshowbghuabian", index);
                GameHall.GameFacade.Instance.SendNotification("DdzDeskMediatorupdatezuodian", gr);
            }
            return index;
        }

        /// <summary>
        /// Entry point for a round result. If score[3] is "0" the scores are shown at once; any
        /// other value is parsed as the spring type and the scores are shown after the animation.
        /// The background is hidden first; ShowScore turns it back on and replays its fade.
        /// </summary>
        public void ShowSettleMent(string[] score)
        {
            if (_view == null)
            {
                return;
            }
            _bg.SetActive(false);
            if (score[3].Equals("0"))//calculateData[13]为0说明不是春天的结算，
            {
                ShowScore(score);
            }
            else                    //否则为春天，有春天对应的动画播放
            {
                int chuntiantype = int.Parse(score[3]); 
                GameHall.DdzSettmentScript.Instance.StartPlayChuntianAnmition(new GameHall.DdzSettmentInfo(chuntiantype ,score));
            }
        }

        /// <summary>
        /// Shows the panel, fades the background in from 0, shows the room cap label when
        /// max_lose_win is nonzero, and sets each seat's popup. Positive scores get the success
        /// popup and negative scores the fail popup. A zero score depends on the landlord flag
        /// score[4] and whether the seat is the landlord: a non-landlord shows fail when the flag
        /// is 1, while the landlord shows success when the flag is 1. Seat 0's result picks the
        /// sound and the win animation.
        /// </summary>
        public void ShowScore(string[] score)
        {
            _settlement.SetActive(true);
            _bg.SetActive(true);

            _bg.GetComponent<TweenAlpha>().tweenFactor = 0;
            _bg.GetComponent<TweenAlpha>().PlayForward();
           
            int nDizhu = Convert.ToInt32(score[4]);
            DdzDeskProxy DeskProxy = GameHall.GameFacade.Instance.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;

            PeldaVio.Comm.GameRoom _curRoom = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (_curRoom != null)
            {
                _bg.transform.Find("fengdingLabel").GetComponent<UILabel>().text = "本房封顶：" + _curRoom.max_lose_win;
                _bg.transform.Find("fengdingLabel").gameObject.SetActive(_curRoom.max_lose_win != 0);
            }

            bool isiwn = false;
            // With a five-element array, score.Length - 3 is 2, so i runs over seats 0, 1 and 2.
            for (int i = 0; i <= score.Length - 3; i++)
            {
                // Both popups are hidden first, so only the one chosen below is visible for this
                // seat.
                _sucessInfo[i].SetActive(false);
                _failInfo[i].SetActive(false);
                int nscore = int.Parse(score[i]);
                if (nscore > 0)
                {
                    SucessEffect(i, nscore);
                }
                else if (nscore == 0)
                {
                    if (i != DeskProxy.NDizhuSite)                                      //不是地主
                    {
                        if (nDizhu == 1)
                        {
                            FailEccect(i, nscore);
                        }
                        else
                        {
                            SucessEffect(i, nscore);
                        }
                    }
                    else if (nDizhu == 1)
                    {
                        SucessEffect(i, nscore);
                    }
                    else
                    {
                        FailEccect(i, nscore);
                    }
                }
                else
                {
                    FailEccect(i, nscore);
                }

                // Only seat 0 drives the sound and the win flag; a zero or negative score counts
                // as not winning.
                if (i == 0)//一个玩家输赢的动画
                {
                    if (nscore > 0)
                    {
                        DdzSoundHelper.instance.PlayEffectSound("04");
                        isiwn = true;
                    }
                    else
                    {
                        DdzSoundHelper.instance.PlayEffectSound("05");
                        isiwn = false;
                    }
                }
            }
           
            GameHall.GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemybean");//显示我的南瓜一次

            // Both coroutines start together: the win animation plays while the lucky-box
            // coroutine waits its own fixed 3.25 seconds before it clears the screen.
            GameHall.DdzSettmentScript.Instance.StartCheckIsWin(isiwn);

            GameHall.DdzSettmentScript.Instance.StartCheckLuckyBox();//显示结果
        }

        /// <summary>
        /// Shows seat i's fail popup. A "-" prefix is added only when the score is 0, giving "-0";
        /// a negative score already carries its sign, so -30 shows as "-30".
        /// </summary>
        private void FailEccect(int i, int nscore)
        {
            _failInfo[i].SetActive(true);
            string str = "-";
            if (nscore != 0)
            {
                str = string.Empty;
            }
            _failInfo[i].transform.Find("Label").GetComponent<UILabel>().text = str + nscore;
            _failInfo[i].transform.Find("Labelbg").GetComponent<UILabel>().text = str + nscore;

            // Each tween factor is reset to 0 before PlayForward so the tween replays from its
            // start every round, not from where it last stopped.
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

        /// <summary>
        /// Like FailEccect, but always prefixes "+", so 0 shows "+0" and 25 shows "+25".
        /// </summary>
        private void SucessEffect(int i, int nscore)
        {
            _sucessInfo[i].SetActive(true);
            _sucessInfo[i].transform.Find("Label").GetComponent<UILabel>().text = "+" + nscore;
            _sucessInfo[i].transform.Find("Labelbg").GetComponent<UILabel>().text = "+" + nscore;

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
    }
}
