/*
 * Builds and drives the table overlay for a three-seat game. InitView looks up every widget under
 * the anchor transforms, hides the operation groups and wires their button callbacks. The public
 * Show, Set and Update methods are then called from outside to switch those groups, labels, timers
 * and tips on and off. Button presses are not acted on here: they are forwarded by object name
 * through the public events, which a subscriber must attach before a press arrives. Countdown and
 * play state live in JzdDeskProxy, so ShowTimeBySite seeds the values that RefreshTime runs down
 * each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using GameHall;
using DdzBar;
using PeldaVio.Comm;
namespace JzdBar
{
    public class JzdMenuView : GameHall.ViewBase
    {
        /// <summary>
        /// Creates the fixed-size arrays that InitView fills. The seat-indexed arrays hold 3
        /// entries (0 centre, 1 right, 2 left) and the call-button array holds 4, so every caller
        /// that indexes them by seat must pass 0 to 2. The desk proxy is looked up by the
        /// JzdDeskProxy type name and is shared with the code that sets its countdown and play
        /// fields.
        /// </summary>
        public JzdMenuView(GameHall.UIAsset asset) : base(asset)
        {
            _usertalkLabel = new GameObject[3];
            timeParent = new Transform[3];
            _jiaofens = new GameObject[4];
            _talk = new GameObject[3];
            dproxy = GameFacade.Instance.RetrieveProxy(typeof(JzdDeskProxy).Name) as JzdDeskProxy;
        }
        //以上Anchor名字都为表示中心位置,anchorlt为中心偏左，anchorrt为中心偏右，anchortop为anchor最顶部中间
        private Transform _center;
        /// <summary>
        /// Each anchor field below is filled by a Find on a fixed child name in InitView; if a name
        /// is absent, the later Find calls on that anchor throw.
        /// </summary>
        private Transform _anchorlt;
        private Transform _anchorrt;
        private Transform _anchorlb;
        private Transform _anchorcenter;
        /// <summary>
        /// InitView points _center at this PC variant, so every operation group, text label and
        /// seat-0 timer slot is looked up under anchorcenterpc, while anchorcenter stays hidden.
        /// </summary>
        private Transform _anchorcenterpc;
        private Transform _anchortop;
        private Transform _anchorbtm;
        private UILabel _time;
        private UILabel _difennum;
        private UILabel _beishunum;
        private UISprite _wifi;
        private UIProgressBar _charge;
        private GameObject _btnExit;
        private GameObject _btnExitToogle;
        private GameObject _btnBgin;
        private GameObject _topbg;
        private GameObject _btnExitBisai;
        private GameObject _btnRanking;

        private GameObject _jiaofen;
        private GameObject _chupai;
        private GameObject _chuai;
        private GameObject _fanchuai;

        private GameObject _btnOne;
        private GameObject _btnTwo;
        private GameObject _btnThree;
        private GameObject _btnnocall;
        private GameObject _btnBuchu;
        private GameObject _btnTishi;
        private GameObject _btnChupai;
        private GameObject _btnYaoibuqi;
        private GameObject _btnchuai;
        private GameObject _btnmeishi;
        private GameObject _btnfanchuai;
        private GameObject _btnmeishif;

        /// <summary>
        /// Per-seat sprites for turn labels, indexed by seat (0 centre, 1 right, 2 left), and
        /// filled in InitView.
        /// </summary>
        private GameObject[] _usertalkLabel;
        private GameObject _showChuailabel;
        private GameObject _btnCancerTuoguan;

        private GameObject _tuoguanPar;
        private GameObject _tuoguanParPc;
        /// <summary>
        /// Points at _tuoguanParPc after InitView; ShowOrHideTuoGuan slides this object and
        /// _tuoguanPar stays hidden.
        /// </summary>
        private GameObject _tuoguan;
        private GameObject _waitting;
        private GameObject _timer;
        private GameObject _btnStart;
        /// <summary>
        /// Per-seat mount points that ShowTimeBySite re-parents the single shared _timer under.
        /// </summary>
        private Transform[] timeParent;
        /// <summary>
        /// Call buttons ordered so that the index matches a character position of the
        /// ShowJiaofenButton state string: 0 is btnnocall, 1 to 3 are btnone, btntwo and btnthree.
        /// </summary>
        private GameObject[] _jiaofens;

        /// <summary>
        /// Per-seat anchor objects for chat and notice bubbles; seat 0 is under anchorlb, not the
        /// centre.
        /// </summary>
        private GameObject[] _talk;
        private GameObject _getCrabTips;
        private GameObject _getCoinTips;
        private GameObject _emptyTablemenus;
        private JzdDeskProxy dproxy;
        private GameRoom groom;

        /// <summary>
        /// Receives the GameObject name of the pressed call, play, chuai or fanchuai button, such
        /// as "btnchupai", once the press is handled.
        /// </summary>
        public event Action<string> function;
        /// <summary>
        /// Receives the name and press state of the exit toggle, the match-exit button or the top
        /// background on every press change, both down and up.
        /// </summary>
        public event Action<string, bool> functionnomal;
        public event Action functionTuoguan;
        public event Action btnbacktolobby;
        public event Action btnstartgame;
        public event Action<bool> onPressRanking;

        /// <summary>
        /// Inits the view.
        /// </summary>
        protected override void InitView()
        {
            // The base call must come first, because _view is read straight after it.
            base.InitView();
            UIRoot root = _view.GetComponent<UIRoot>();
            // Sets NGUI's manual height so that the screen's width maps to 1138 UI units. For
            // example, a 1920x1080 screen gives 1138/1920*1080 = 640.125, which is truncated to
            // 640.
            root.manualHeight = (int)(1138f / Screen.width * Screen.height);

            _anchorlt = _view.transform.Find("anchorlt");
            _anchorrt = _view.transform.Find("anchorrt");
            _anchorlb = _view.transform.Find("anchorlb");
            _anchorcenter = _view.transform.Find("anchorcenter");
            _anchorcenter.gameObject.SetActive(false);
            _anchorcenterpc = _view.transform.Find("anchorcenterpc");
            _anchorcenterpc.gameObject.SetActive(false);
            _anchortop = _view.transform.Find("anthortop");
            _anchorbtm = _view.transform.Find("anchorbtm");

            // Only the PC centre anchor is used, so _center and every lookup under it refer to
            // anchorcenterpc.
            _center = _anchorcenterpc;
            _anchorcenterpc.gameObject.SetActive(true);

            _time = _anchortop.Find("bgtop/bgin/time").GetComponent<UILabel>();
            string temp = System.DateTime.Now.ToString("HH:mm");
            _time.text = temp;
            // Subscribes the clock label to the per-frame event. StopUpdateTime is the matching
            // removal and must run before the view is discarded, or the handler keeps writing to
            // _time.
            Main.updateEvent += UpdateTime;
            _charge = _anchortop.Find("bgtop/bgin/Progress Bar").GetComponent<UIProgressBar>();
            // The battery value is written into the bar, but the bar is hidden on the next line.
            // UpdateBatterty still keeps its value current.
            _charge.value = Main.instance.GetCurrentBattery();
            _charge.gameObject.SetActive(false);
            _time.transform.localPosition = new Vector3(-1.34f, 0, 0);
         
            groom = GameClient.GetCurGameRoom();

            _difennum = _anchortop.Find("difenbeishu/difen/Label").GetComponent<UILabel>();
            // The base score is shown as soon as the view is built. The multiplier always starts
            // at "1" until Updatebeishu changes it.
            _difennum.text = groom.base_score.ToString();
            _beishunum = _anchortop.Find("difenbeishu/beishu/Label").GetComponent<UILabel>();
            _beishunum.text = "1";
            _emptyTablemenus = _view.transform.Find("emptytablemenu").gameObject;
            _emptyTablemenus.SetActive(false);
            _btnExit = _emptyTablemenus.transform.Find("exit/btnexit").gameObject;
            _btnExit.SetActive(false);

            _btnRanking = _anchorrt.Find("btnRank").gameObject;
            _btnRanking.SetActive(false);
            // The ranking button is shown only for a current room whose room_Type is 4.
            _btnRanking.SetActive(groom != null && groom.room_Type == 4);
            UIEventListener.Get(_btnRanking).onPress += OnPressRankIng;

            EffectButtonEvent.Get(_btnExit.transform.Find("Sprite").gameObject).SetTarget(_btnExit.transform.Find("Sprite").gameObject, _btnExit.transform.Find("Sprite").gameObject);
            // Pressing the exit sprite calls PressBtnExit, and when the press finishes the whole
            // empty-desk menu is closed through CloseEmptyDesk. The start button below is wired
            // the same way.
            EffectButtonEvent.Get(_btnExit.transform.Find("Sprite").gameObject).SetCallBackfinishWithObj(PressBtnExit, CloseEmptyDesk);
            EffectButtonEvent.Get(_btnExit.transform.Find("Sprite").gameObject).IsPressTruePlaySound = false;

            _btnStart = _emptyTablemenus.transform.Find("start/btnstart").gameObject;
            _btnStart.SetActive(false);
            EffectButtonEvent.Get(_btnStart.transform.Find("Sprite").gameObject).SetTarget(_btnStart.transform.Find("Sprite").gameObject, _btnStart.transform.Find("Sprite").gameObject);
            EffectButtonEvent.Get(_btnStart.transform.Find("Sprite").gameObject).SetCallBackfinishWithObj(PressBtnStart, CloseEmptyDesk);
            EffectButtonEvent.Get(_btnStart.transform.Find("Sprite").gameObject).IsPressTruePlaySound = false;

            _btnExitToogle = _anchortop.Find("btnexittogol").gameObject;
            _btnExitToogle.SetActive(false);
            UIEventListener.Get(_btnExitToogle).onPress += Onpress;
            _btnExitBisai = _anchortop.Find("btnExitGame").gameObject;
            _btnExitBisai.SetActive(false);
            UIEventListener.Get(_btnExitBisai).onPress += Onpress;
            _btnBgin = _anchortop.Find("bgtop/bgin").gameObject;
            _topbg = _anchortop.Find("bgtop/bg").gameObject;
            // The exit toggle, the match-exit button and the top background all share Onpress, so
            // the subscriber tells them apart by GameObject name.
            UIEventListener.Get(_topbg).onPress += Onpress;

            _jiaofen = _center.Find("jiaofen").gameObject;
            _jiaofen.SetActive(false);
            _chupai = _center.Find("chupai").gameObject;
            _chupai.SetActive(false);
            _chuai = _center.Find("chuai").gameObject;
            _chuai.SetActive(false);
            _fanchuai = _center.Find("fanchuai").gameObject;
            _fanchuai.SetActive(false);

            // Finds the four call buttons and stores them in _jiaofens in the order nocall, one,
            // two, three. That order is what ShowJiaofenButton relies on when it maps state
            // characters to buttons.
            _btnOne = _jiaofen.transform.Find("btnone").gameObject;
            _btnTwo = _jiaofen.transform.Find("btntwo").gameObject;
            _btnThree = _jiaofen.transform.Find("btnthree").gameObject;
            _btnnocall = _jiaofen.transform.Find("btnnocall").gameObject;
            _jiaofens[0] = _btnnocall;
            _jiaofens[1] = _btnOne;
            _jiaofens[2] = _btnTwo;
            _jiaofens[3] = _btnThree;
            _btnBuchu = _chupai.transform.Find("btnbuchu").gameObject;
            _btnTishi = _chupai.transform.Find("btntishi").gameObject;
            _btnChupai = _chupai.transform.Find("btnchupai").gameObject;
            _btnYaoibuqi = _chupai.transform.Find("btnyaobuqi").gameObject;
            _btnchuai = _chuai.transform.Find("btnchuai").gameObject;
            _btnmeishi = _chuai.transform.Find("btncmeishi").gameObject;
            _btnfanchuai = _fanchuai.transform.Find("btnfanchuai").gameObject;
            _btnmeishif = _fanchuai.transform.Find("btnfmeishi").gameObject;
            ButtonEvent jiaofenone = ButtonEvent.Get(_btnOne);
            // SetCallBackfinishWithObj forwards the press through OnButtonPress, then hides the
            // button's parent group in OnfinishPress once the press finishes. Most operation
            // buttons follow this pattern.
            jiaofenone.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            jiaofenone.IsPressTruePlaySound = false;
            ButtonEvent jiaofentwo = ButtonEvent.Get(_btnTwo);
            jiaofentwo.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            jiaofentwo.IsPressTruePlaySound = false;
            ButtonEvent jiaofenthree = ButtonEvent.Get(_btnThree);
            jiaofenthree.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            jiaofenthree.IsPressTruePlaySound = false;
            ButtonEvent jioafennocall = ButtonEvent.Get(_btnnocall);
            jioafennocall.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            jioafennocall.IsPressTruePlaySound = false;
            ButtonEvent buchu = ButtonEvent.Get(_btnBuchu);
            buchu.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            buchu.IsPressTruePlaySound = false;
            ButtonEvent tishi = ButtonEvent.Get(_btnTishi);
            // btntishi gets only a press callback and no finish callback, so pressing it forwards
            // its name but leaves the play group open.
            tishi.SetPressCallBackObj(OnButtonPress);
            tishi.IsPressTruePlaySound = false;
            ButtonEvent chupai = ButtonEvent.Get(_btnChupai);
            chupai.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            chupai.IsPressTruePlaySound = false;
            ButtonEvent yaobuqi = ButtonEvent.Get(_btnYaoibuqi);
            yaobuqi.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            yaobuqi.IsPressTruePlaySound = false;
            ButtonEvent chuai = ButtonEvent.Get(_btnchuai);
            chuai.IsPressTruePlaySound = false;
            chuai.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            ButtonEvent meishi = ButtonEvent.Get(_btnmeishi);
            meishi.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            meishi.IsPressTruePlaySound = false;
            ButtonEvent fanchuai = ButtonEvent.Get(_btnfanchuai);
            fanchuai.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            fanchuai.IsPressTruePlaySound = false;
            ButtonEvent meishif = ButtonEvent.Get(_btnmeishif);
            meishif.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            meishif.IsPressTruePlaySound = false;

            _usertalkLabel[0] = _center.Find("text/textlist").gameObject;
            _usertalkLabel[1] = _anchorrt.Find("text/textlist").gameObject;
            _usertalkLabel[2] = _anchorlt.Find("text/textlist").gameObject;
            // Hides all three per-seat turn labels at start; ShowUserTurnlabel shows them one seat
            // at a time.
            foreach (var kvp in _usertalkLabel)
            {
                kvp.SetActive(false);
            }
            _showChuailabel = _center.Find("text/chuai").gameObject;
            _showChuailabel.SetActive(false);
            _timer = _view.transform.Find("Progress Bar").gameObject;
            _timer.SetActive(false);
            // Subscribes the countdown to the per-frame event; StopUpdateClock is its matching
            // removal.
            Main.updateEvent += RefreshTime;
            // The timer mount points follow the same seat order as _usertalkLabel: 0 centre, 1
            // right, 2 left.
            timeParent[0] = _center.Find("Time");
            timeParent[1] = _anchorrt.Find("Time");
            timeParent[2] = _anchorlt.Find("Time");

            _tuoguanPar = _anchorbtm.Find("tuoguan").gameObject;
            _tuoguanPar.SetActive(false);
            _tuoguanParPc = _anchorbtm.Find("tuoguanpc").gameObject;
            _tuoguanParPc.SetActive(false);
            _tuoguan = _tuoguanParPc;
            _tuoguanParPc.SetActive(true);
            _btnCancerTuoguan = _tuoguan.transform.Find("btnCanerTuoguan").gameObject;
            var canceltg = ButtonEvent.Get(_btnCancerTuoguan);
            // The cancel button reports only when its tween finishes, through
            // OnfinishPressTuoguan, which raises functionTuoguan if anything is subscribed.
            canceltg.SetPlayTweenFinishCallBack(OnfinishPressTuoguan);
            canceltg.IsPressTruePlaySound = false;
            _waitting = _center.Find("ddzloding").gameObject;
            _waitting.SetActive(false);
            _talk[0] = _anchorlb.Find("talk").gameObject;
            _talk[1] = _anchorrt.Find("talk").gameObject;
            _talk[2] = _anchorlt.Find("talk").gameObject;
            _getCrabTips = _anchorlb.Find("crabpop").gameObject;
            _getCrabTips.SetActive(false);
            _getCoinTips = _anchorlb.Find("coinpop").gameObject;
            _getCoinTips.SetActive(false);
        }

        /// <summary>
        /// Forwards both the press and the release of the ranking button, so a subscriber sees true
        /// and then false for each tap.
        /// </summary>
        private void OnPressRankIng(GameObject go, bool pressed)
        {
            if (go != null)
            {
                onPressRanking(pressed);
            }
        }

        /// <summary>
        /// Greys the exit toggle to alpha 0.4 and turns off its collider, so it cannot be pressed
        /// while disabled. Passing true restores alpha 1 and the collider.
        /// </summary>
        public void SetbtnExitToogleEnable(bool iscanpress)
        {
            float alpha = 1.0f;
            if (!iscanpress)
            {
                alpha = 0.4f;
            }

            _btnExitToogle.GetComponent<UIWidget>().alpha = alpha;
            _btnExitToogle.GetComponent<Collider>().enabled = iscanpress;
        }

        /// <summary>
        /// In a match room, showing the match-exit button also hides the ordinary exit toggle.
        /// Outside a match room, or when flag is false, the match-exit button is simply hidden.
        /// </summary>
        public void SetBtnExitBiSaiActive(bool flag)
        {
            GameRoom c_room = GameClient.GetCurGameRoom();
            if (flag)
            {
                if (c_room != null && c_room.IsMatchRoom())
                {

                    _btnExitToogle.SetActive(false);
                    _btnExitBisai.SetActive(true);
                }
                else
                {
                    _btnExitBisai.SetActive(false);
                }

            }
            else
            {
                _btnExitBisai.SetActive(false);
            }
        }

        /// <summary>
        /// Same greying rule as SetbtnExitToogleEnable, but it reads UISprite alpha and does
        /// nothing when the view has not been built.
        /// </summary>
        public void SetBtnExitBiSaiState(bool canPressed)
        {
            if (_view == null)
            {
                return;
            }

            float alpha = 1.0f;
            if (!canPressed)
            {
                alpha = 0.4f;
            }

            _btnExitBisai.GetComponent<UISprite>().alpha = alpha;
            _btnExitBisai.GetComponent<Collider>().enabled = canPressed;
        }

        public void SetBtnRankIngActive(bool actived)
        {
            _btnRanking.SetActive(actived);
        }

        public void SetBtnRankIngState(bool canPressed)
        {
            if (_view == null)
            {
                return;
            }

            float alpha = 1.0f;
            if (!canPressed)
            {
                alpha = 0.4f;
            }

            _btnRanking.GetComponent<UISprite>().alpha = alpha;
            _btnRanking.GetComponent<Collider>().enabled = canPressed;
        }

        /// <summary>
        /// Raises functionTuoguan only if it has subscribers, so a finished cancel tween with no
        /// listener does nothing.
        /// </summary>
        private void OnfinishPressTuoguan()
        {
            if (functionTuoguan!=null)
            {
                functionTuoguan();
            }
        }



        /// <summary>
        /// Called every frame from Main.updateEvent, and rewrites the top clock label in 24-hour
        /// hours:minutes form.
        /// </summary>
        private void UpdateTime()
        {
            string temp = System.DateTime.Now.ToString("HH:mm");
            _time.text = temp;
        }

        public void StopUpdateTime()
        {
            Main.updateEvent -= UpdateTime;
        }

        /// <summary>
        /// Skips the write when the view is not built, because _charge is only assigned in
        /// InitView.
        /// </summary>
        public void UpdateBatterty(float per)
        {
            if (_view != null)
            {
                _charge.value = per;
            }
        }

        /// <summary>
        /// Shows or hides the empty-desk menu together with its start and exit buttons, because
        /// each of the three objects is switched individually.
        /// </summary>
        public void ShowEmptyDeskBtn(bool active)
        {
            if (_view != null)
            {
                _emptyTablemenus.SetActive(active);
                _btnStart.SetActive(active);
                _btnExit.SetActive(active);
            }
        }

        /// <summary>
        /// Shows the loading overlay with msg when msg is non-empty and PokerManager's
        /// ChampinShipGameed flag is false; otherwise it hides the overlay. In both branches
        /// GameProxy.waitingState is set to match the overlay's visibility.
        /// </summary>
        public void ShowWaiting(string msg)
        {
            Common.GameProxy pproxy = GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
            if (!string.IsNullOrEmpty(msg) && !PokerManager.instance.ChampinShipGameed)
            {
                _waitting.SetActive(true);
                _waitting.transform.Find("Sprite/text").GetComponent<UILabel>().text = msg;
                pproxy.waitingState = true;
            }
            else
            {
                _waitting.SetActive(false);
                pproxy.waitingState = false;
            }
        }

        /// <summary>
        /// Slides the tuoguan panel over 0.15 seconds, to local y 0 when shown and to y -260 when
        /// hidden. The tween starts only if the panel is not already at the target y, so repeated
        /// calls do not restart the slide.
        /// </summary>
        public void ShowOrHideTuoGuan(bool active)
        {
            if (active)
            {
                if (_tuoguan.transform.localPosition.y != 0)
                {
                    TweenPosition.Begin(_tuoguan, 0.15f, Vector3.zero);
                }
            }
            else
            {
                if (_tuoguan.transform.localPosition.y != -260)
                {
                    TweenPosition.Begin(_tuoguan, 0.15f, new Vector3(0, -260, 0));
                }
            }

        }

        /// <summary>
        /// 设置springpanel中的退出按钮选中状态
        /// </summary>
        /// <param name="state">If set to <c>true</c> state.</param>
        public void SetBtnToogleExitState(bool state)
        {
            // Stores the checked state on the desk proxy as well as showing it through the
            // Checkmark child, so the proxy and the UI stay in step.
            dproxy.IsSelecteExit = state;
            _btnExitToogle.transform.Find("Checkmark").gameObject.SetActive(state);
        }
        /// <summary>
        /// 设置springpanel退出按钮显示
        /// </summary>
        public void ShowExitToggleButton(bool active)
        {
            // Hiding the toggle also restores it to enabled, so the next time it appears it can be
            // pressed even if it was greyed before.
            if (!active)
            {
                SetbtnExitToogleEnable(true);
            }
            _btnExitToogle.SetActive(active);

            GameRoom c_room = GameClient.GetCurGameRoom();
            // In a match room the toggle stays hidden whatever active is, and the match-exit
            // button is used instead.
            if (c_room != null && c_room.IsMatchRoom())
            {
                _btnExitToogle.SetActive(false);
            }
        }
        /// <summary>
        /// 检查是否正在显示叫分,抢地主，出牌按键按钮
        /// </summary>
        /// <value><c>true</c> if this instance is show buttons; otherwise, <c>false</c>.</value>
        private bool IsShowButtons
        {
            get
            {
                bool temp = false;
                if (_view == null)
                {
                    return temp;
                }
                // Walks only the direct children of _center and returns true if any of the four
                // operation groups is active. A missing view counts as no buttons shown.
                foreach (Transform tran in _center)
                {
                    if (tran.name == "jiaofen" || tran.name == "chupai" || tran.name == "chuai" || tran.name == "fanchuai")
                    {
                        if (tran.gameObject.activeSelf)
                        {
                            temp = true;
                        }
                    }

                }
                return temp;
            }
        }
        /// <summary>
        /// 显示玩家操作时提示标签，不出，出牌等
        /// </summary>
        public void ShowUserTurnlabel(TextInfo info)
        {
            // Nsite must be 0 to 2, because it indexes _usertalkLabel directly.
            if (_view == null)
            {
                return;
            }
            // The root UIPanel is switched off and on again within this one call, before the label
            // is changed.
            _view.GetComponent<UIPanel>().enabled = false;
            _view.GetComponent<UIPanel>().enabled = true;

            // An empty sprite name means the label for that seat is cleared.
            if (info.TextSpitename == string.Empty)
            {
                _usertalkLabel[info.Nsite].SetActive(false);
            }
            else
            {
                // While any operation group is open, a label for seat 0 is skipped; labels for
                // seats 1 and 2 are still shown.
                if (IsShowButtons && info.Nsite == 0)
                {
                    return;
                }
                // Picks the label position. A numberwone sprite goes to (0,251) for seat 0 and
                // (0,-25) for other seats. Any other sprite goes to (0,276) for seat 0 and to the
                // origin for other seats.
                Vector3 position = new Vector3(0, -25, 0);
                if (info.TextSpitename == TextInfo.numberwone)
                {
                    if (info.Nsite == 0)
                    {
                        position = new Vector3(0, 251, 0);
                    }
                    _usertalkLabel[info.Nsite].transform.localPosition = position;
                }
                else
                {
                    if (info.Nsite == 0)
                    {
                        position = new Vector3(0, 276, 0);
                    }
                    else
                    {
                        position = Vector3.zero;
                    }
                    _usertalkLabel[info.Nsite].transform.localPosition = position;
                }
                _usertalkLabel[info.Nsite].GetComponent<UISprite>().spriteName = info.TextSpitename;
                _usertalkLabel[info.Nsite].GetComponent<UISprite>().MakePixelPerfect();
                _usertalkLabel[info.Nsite].SetActive(true);
                // Samples the ddzSuofang clip at time 0 before playing it, so each new label
                // restarts the animation from the beginning even if it was mid-play.
                Main.instance.AnimationSample(_usertalkLabel[info.Nsite].GetComponent<Animation>(), "ddzSuofang", 0);
                _usertalkLabel[info.Nsite].GetComponent<Animation>().Play("ddzSuofang");
            }
        }
        /// <summary>
        /// 更新顶部的底牌分数
        /// </summary>
        public void UpdateDifen(string score)
        {
            // A null or empty score clears the label without animating.
            if (string.IsNullOrEmpty(score))
            {
                _difennum.text = string.Empty;
                return;
            }
            // The scale tween is rewound to 0 and played only when the text actually changes, so
            // repeating the same score does not pulse the label. Updatebeishu follows the same
            // rule for the multiplier.
            if (_difennum.text != score)
            {
                _difennum.text = score;
                _difennum.GetComponent<TweenScale>().tweenFactor = 0;
                _difennum.GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                _difennum.text = score;
            }
        }
        /// <summary>
        /// 更新顶部倍数
        /// </summary>
        public void Updatebeishu(string beishu)
        {
            if (string.IsNullOrEmpty(beishu))
            {
                _beishunum.text = string.Empty;
                return;
            }
            if (_beishunum.text != beishu)
            {
                _beishunum.text = beishu;
                _beishunum.GetComponent<TweenScale>().tweenFactor = 0;
                _beishunum.GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                _beishunum.text = beishu;
            }
        }
        /// <summary>
        ///  根据当前的抢庄状态显示抢庄字符串，及抢庄按键
        /// </summary>
        public void ShowJiaofenButton(string state)
        {

            // Closes the other operation groups first, so only the call group is visible.
            SetAllOperButtonHide();
            _jiaofen.SetActive(true);
            Color32 co;
            co = new Color32();
            co.r = 0xff;
            co.g = 0xff;
            co.b = 0xff;
            co.a = 0xff;
            // Character 0 of state is skipped and btnnocall is never changed here. Each later
            // character sets one button: '0' greys it to alpha 0x66 and disables it, and any other
            // character makes it fully opaque and enabled. For example, "1101" leaves btnone
            // enabled, disables btntwo and enables btnthree. state must be at most 4 characters
            // long, because its indices address _jiaofens directly.
            bool[] busts = new bool[state.Length];
            for (int i = 1; i < state.Length; i++)
            {
                if (state[i] == '0')
                {
                    busts[i] = false;
                    co.a = 0x66;

                }
                else
                {
                    busts[i] = true;
                    co.a = 0xff;

                }
                _jiaofens[i].transform.Find("Label").GetComponent<UILabel>().color = co;
                _jiaofens[i].GetComponent<ButtonEvent>().DisableColor = co;
                _jiaofens[i].GetComponent<ButtonEvent>().isEnabled = busts[i];
            }


        }
        /// <summary>
        /// 隐藏并设置叫分状态
        /// </summary>
        public void SetJiaofenButtonHide()
        {
            _jiaofen.SetActive(false);
        }
        /// <summary>
        /// 显示踹按钮
        /// </summary>
        public void ShowchuaiButton()
        {
            // Like the other Show methods, this hides every operation group through
            // SetAllOperButtonHide before opening its own group.
            SetAllOperButtonHide();
            _chuai.SetActive(true);
        }
        /// <summary>
        ///设置与隐藏踹按钮
        /// </summary>
        public void SetChuaiButtonHide()
        {
            _chuai.SetActive(false);
        }
        /// <summary>
        /// 显示反踹按钮
        /// </summary>
        public void ShowFanchuaiButton()
        {
            SetAllOperButtonHide();
            _fanchuai.SetActive(true);
        }
        /// <summary>
        ///设置与隐藏反踹按钮
        /// </summary>
        public void SetFanChuaiButtonHide()
        {
            _fanchuai.SetActive(false);
        }
        /// <summary>
        /// 显示出牌按钮组
        /// </summary>
        public void ShowChupaiButton(bool isnewturn)
        {
            // Opens the play group with btnchupai visible and btnyaobuqi hidden, and tells the
            // desk and interesting mediators to hide their button and bounce the page.
            SetAllOperButtonHide();
            _chupai.SetActive(true);
            _btnYaoibuqi.SetActive(false);

            _btnTishi.SetActive(true);
            _btnChupai.SetActive(true);
            GameFacade.Instance.SendNotification("JzdDeskMediatorsetbtninstertingactive", false);

            GameFacade.Instance.SendNotification("InterestingMediatorBouncePage");
            bool isShowYaofeng = false;
            // At the start of a new round, only btnchupai stays visible. If NfirstOnePosi is 2,
            // NYaofengCount is raised so that later turns in the round do not offer the yaofeng
            // label.
            if (isnewturn)
            {
                _btnBuchu.SetActive(false);
                _btnTishi.SetActive(false);
                if (dproxy.NfirstOnePosi == 2)
                {
                    isShowYaofeng = false;   //首家地主打张二时，后面一家提示要风，自己不出时提示要不起
                    dproxy.NYaofengCount++;  //提示要风过之后，下家如果是地主，也不提示要风
                }
            }
            else
            {
                // During a round, the btnbuchu label switches to yaofeng only once, when
                // NfirstOnePosi is 2 and NYaofengCount is still 0. The count is then raised, so
                // later calls show the normal label.
                if (dproxy.NfirstOnePosi == 2 && dproxy.NYaofengCount == 0)
                {
                    isShowYaofeng = true;
                    dproxy.NYaofengCount++;
                }
                else
                {
                    isShowYaofeng = false;
                }
                UpdateBtnBuChu(_btnBuchu, isShowYaofeng);
                _btnBuchu.SetActive(true);
                _btnTishi.SetActive(true);
            }
            // Must run after _chupai is activated above, because SetBtnChupaiState returns early
            // while the group is inactive.
            bool ishaveChupai = PokerManager.instance.DidPokerCanSend();
            SetBtnChupaiState(ishaveChupai);
        }
        /// <summary>
        /// 更新不出按钮上的文字信息
        /// </summary>
        /// <param name="go">Go.</param>
        /// <param name="isShowYaofeng">If set to <c>true</c> is show yaofeng.</param>
        private void UpdateBtnBuChu(GameObject go, bool isShowYaofeng)
        {
            // The yaofeng label takes priority. Otherwise the text is chosen by the button's
            // object name, and any other name keeps the default text.
            string content = "不出";
            if (isShowYaofeng)
            {
                content = "要风";
            }
            else if (go.name == "btnbuchu")
            {
                content = "不出";
            }
            else if (go.name == "btnyaobuqi")
            {
                content = "要不起";
            }
            go.transform.Find("Label").GetComponent<UILabel>().text = content;
        }

        /// <summary>
        /// Does nothing unless the play group is active. Otherwise it greys btnchupai to alpha 0x66
        /// and disables it, or restores alpha 0xff and enables it and resets ButtonEvent's effect.
        /// </summary>
        public void SetBtnChupaiState(bool isenable)
        {
            if (!_chupai.activeSelf)
            {
                return;
            }
            Color32 co;
            co = new Color32();
            co.r = 0xff;
            co.g = 0xff;
            co.b = 0xff;
            if (!isenable)
            {
                co.a = 0x66;
            }
            else
            {
                co.a = 0xff;
            }

            _btnChupai.transform.Find("Label").GetComponent<UILabel>().color = co;
            _btnChupai.GetComponent<ButtonEvent>().DisableColor = co;
            _btnChupai.GetComponent<ButtonEvent>().isEnabled = isenable;
            if (isenable)
            {
                ButtonEvent.ResetEffect();
            }
        }
        /// <summary>
        /// Hides the parent group of the pressed button, so finishing a press on any call, play,
        /// chuai or fanchuai button closes that whole group.
        /// </summary>
        private void OnfinishPress(GameObject go)
        {
            go.transform.parent.gameObject.SetActive(false);
        }
        /// <summary>
        /// 关闭空桌子菜单
        /// </summary>
        private void CloseEmptyDesk(GameObject go)
        {
            ShowEmptyDeskBtn(false);
        }
        /// <summary>
        ///设置与隐藏出牌按钮
        /// </summary>
        public void SetChupaiButtonHide()
        {
            _chupai.SetActive(false);
        }

        /// <summary>
        /// 显示要不起按钮
        /// </summary>
        public void ShowYaobuqiBtn()
        {
            // Opens the play group with only btnyaobuqi visible. It applies the same one-time
            // yaofeng rule as ShowChupaiButton to that button's label, sharing the NYaofengCount
            // kept on the desk proxy.
            SetAllOperButtonHide();
            _chupai.SetActive(true);
            _btnChupai.SetActive(false);

            _btnTishi.SetActive(false);
            _btnBuchu.SetActive(false);
            _btnYaoibuqi.SetActive(true);
            bool isShowYaofeng = false;
            if (dproxy.NfirstOnePosi == 2 && dproxy.NYaofengCount == 0)
            {
                isShowYaofeng = true;
                dproxy.NYaofengCount++;
            }
            else
            {
                isShowYaofeng = false;
            }

            UpdateBtnBuChu(_btnYaoibuqi, isShowYaofeng);
        }
        /// <summary>
        ///设置与隐藏要不起按钮
        /// </summary>
        public void SetYaoBuQiBtnHide()
        {
            _btnYaoibuqi.SetActive(false);
        }
        /// <summary>
        /// 隐藏所有操作按钮
        /// </summary>
        private void SetAllOperButtonHide()
        {
            SetFanChuaiButtonHide();
            SetJiaofenButtonHide();
            SetChupaiButtonHide();
            SetChuaiButtonHide();
        }

        /// <summary>
        /// Forwards the pressed object's name and its press state to functionnomal.
        /// </summary>
        private void Onpress(GameObject go, bool ispress)
        {
            if (go != null)
            {
                functionnomal(go.name, ispress);
            }
        }
        /// <summary>
        /// 按钮触发回调
        /// </summary>
        /// <param name="go">Go.</param>
        private void OnButtonPress(GameObject go)
        {
            // Forwards the button's object name, which is how the subscriber knows which operation
            // was chosen.
            if (go != null)
            {
                function(go.name);
            }
        }
        private void PressBtnExit(GameObject go)
        {
            btnbacktolobby();
        }

        private void PressBtnStart(GameObject go)
        {
            btnstartgame();
        }

        /// <summary>
        /// Type 0 and 1 each set a fixed waiting sprite on the chuai label, and any other type
        /// hides it. The parent "text" object is activated in every case.
        /// </summary>
        public void SetChuaiOrFanchuailabel(int type)
        {
            _center.Find("text").gameObject.SetActive(true);
            _showChuailabel.SetActive(true);
            if (type == 0)
            {
                _showChuailabel.GetComponent<UISprite>().spriteName = "等待农民-踹...";
            }
            else if (type == 1)
            {
                _showChuailabel.GetComponent<UISprite>().spriteName = "等待地主-反踹...";
            }
            else
            {
                _showChuailabel.SetActive(false);
            }
            _showChuailabel.GetComponent<UISprite>().MakePixelPerfect();
        }

        /// <summary>
        /// Seats outside 0 to 2 hide the timer and return without touching the countdown.
        /// </summary>
        public void ShowTimeBySite(TimeInfo tinfo)
        {
            if (tinfo.Nsite < 0 || tinfo.Nsite > 2)
            {
                _timer.SetActive(false);
                return;
            }
            // Re-parents the one shared timer under the seat's mount point and resets its local
            // position and scale to sit there.
            _timer.transform.parent = timeParent[tinfo.Nsite];
            _timer.transform.localPosition = Vector3.zero;
            _timer.transform.localScale = Vector3.one;
            if (!tinfo.Isactive)
            {
                if (_timer.activeSelf)
                {
                    _timer.SetActive(false);
                }
            }
            else
            {
                _timer.SetActive(true);
                _timer.GetComponent<ClockUIController>().Reset();
            }
            // ExpTime and TotalTime both start at DutTime, so RefreshTime begins at progress 0.
            // For example, with DutTime 15, after 3 seconds progress is 1 - 12/15 = 0.2.
            dproxy.ExpTime = tinfo.DutTime;
            dproxy.TotalTime = tinfo.DutTime;
            currsecond = 0;
        }
        float passTime;
        float fprogressvalue;
        private void RefreshTime()
        {
            try
            {
                // Runs every frame: it subtracts the frame time from ExpTime and turns the
                // remainder into a 0 to 1 progress value. Once either time is negative, progress
                // stays pinned at 1.
                dproxy.ExpTime -= Time.deltaTime;
                if (dproxy.ExpTime < 0 || dproxy.TotalTime < 0)
                {
                    fprogressvalue = 1;
                }
                else
                {
                    fprogressvalue = 1 - dproxy.ExpTime / dproxy.TotalTime;
                }

                if (_timer.GetComponent<ClockUIController>().gameObject.activeSelf)
                {
                    _timer.GetComponent<ClockUIController>().SetProgressValue(fprogressvalue);
                }
                curfprogressvalue = fprogressvalue;
                // FloorToInt of the remaining time drives the per-second checks, which fire only
                // when the whole second changes. For example, going from 5.02 to 4.98 changes 5 to
                // 4 once; the value 0 is seen while ExpTime is in [0,1).
                currsecond = Mathf.FloorToInt(dproxy.ExpTime);
                if (currsecond != persecone)
                {
                    persecone = currsecond;
                    if (_view != null)
                    {
                        if (_timer.activeSelf)
                        {
                            //控制震动
                            if (currsecond == 5 && !dproxy.IsYaobuqi && dproxy.NWhichtalk == 0)
                            {
                                // A vibration is triggered when the countdown reaches second 5
                                // while the timer is visible, but only if the desk proxy's
                                // IsYaobuqi is false and NWhichtalk is 0.
                                AudioClipManager.Instance.Vibrate();
                            }
                        }

                    }
                    if (persecone == 0)
                    {
                        // Reaching second 0 hands over to ShowNetWorkDelay, which acts only for a
                        // seat other than 0.
                        ShowNetWorkDelay(persecone);
                    }
                }
            }
            catch
            {
            }

        }
        private float curfprogressvalue;
        private int currsecond;
        private int persecone;
        /// <summary>
        /// When the countdown hits 0 on seat 1 or 2 (NWhichtalk), the timer is hidden and reset. A
        /// disconnection bubble is then requested at that seat's _talk anchor with a 2000 duration.
        /// </summary>
        private void ShowNetWorkDelay(int va)
        {
            if (va == 0)
            {
                if (dproxy.NWhichtalk > 0)
                {
                    _timer.SetActive(false);
                    _timer.GetComponent<ClockUIController>().Reset();
                    GameFacade.Instance.SendNotification("BubbleMediatorshow disconnection tip", new BubbleMessage(dproxy.NWhichtalk, TipDirection.RightTop, _talk[dproxy.NWhichtalk].transform, 2000));
                }
            }
        }
        /// <summary>
        /// 关闭所有计时器
        /// </summary>
        public void StopUpdateClock()
        {
            Main.updateEvent -= RefreshTime;
        }
        /// <summary>
        /// 报闹钟
        /// </summary>
        IEnumerator ClockShake()
        {
            _timer.transform.Find("Texture").GetComponent<TweenRotation>().enabled = true;
            yield return new WaitForSeconds(1f);
            _timer.transform.Find("Texture").GetComponent<TweenRotation>().enabled = false;
            _timer.transform.Find("Texture").localRotation = Quaternion.Euler(Vector3.zero);

        }

        /// <summary>
        /// Shows or hides only the inner bgin part of the top bar, which holds the clock.
        /// </summary>
        public void SetTopInfoActive(bool active)
        {
            _btnBgin.SetActive(active);
        }

        /// <summary>
        /// Nsite must be 0 to 2, because it indexes _talk. Seat 1 gets a RightBottom bubble and
        /// seats 0 and 2 get LeftBottom. The bubble carries Instertingmsg with a 2000 duration.
        /// </summary>
        public void ShowInstertingTalk(HeroInfo hinfo)
        {
            _talk[hinfo.Nsite].SetActive(true);
            TipDirection tpdir = TipDirection.LeftBottom;
            if (hinfo.Nsite == 0)
            {
                tpdir = TipDirection.LeftBottom;
            }
            else if (hinfo.Nsite == 1)
            {
                tpdir = TipDirection.RightBottom;
            }
            else if (hinfo.Nsite == 2)
            {
                tpdir = TipDirection.LeftBottom;
            }
            GameFacade.Instance.SendNotification("BubbleMediatorshowtip", new BubbleMessage(hinfo.Nsite, tpdir, _talk[hinfo.Nsite].transform, hinfo.Instertingmsg, BubbleType.Type2, 2000));
        }

        /// <summary>
        /// Starts the award tip coroutine on Main.instance unless AwardType is 1.
        /// </summary>
        public void ShowGetAwardTips()
        {
            LuckBoxProxy lproxy = GameFacade.Instance.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
            if (lproxy.AwardType != 1)
            {
                Main.instance.StartCoroutine(PlayGetCrabTipsAnmition());

            }
        }

        IEnumerator PlayGetCrabTipsAnmition()
        {

            // After a 3-second wait, AwardType 0 shows the crab tip and AwardType 2 shows the coin
            // tip, each labelled with "+" and FinalAward. Each one also sends its matching
            // mediator update first.
            LuckBoxProxy lproxy = GameFacade.Instance.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
            yield return new WaitForSeconds(3f);
            try
            {
                if (lproxy.AwardType == 0)
                {
                    GameFacade.Instance.SendNotification("JzdDeskMediatorupdatemycrab");
                    // The tip is switched off before it is switched on, so its enable-time
                    // behaviour runs again even if it was still visible.
                    _getCrabTips.SetActive(false);
                    _getCrabTips.SetActive(true);
                    _getCrabTips.transform.Find("Label").GetComponent<UILabel>().text = "+" + lproxy.FinalAward;
                }
                else if (lproxy.AwardType == 2)
                {
                    GameFacade.Instance.SendNotification("JzdDeskMediatorupdatemybean");
                    _getCoinTips.SetActive(false);
                    _getCoinTips.SetActive(true);
                    _getCoinTips.transform.Find("Label").GetComponent<UILabel>().text = "+" + lproxy.FinalAward;
                }
            }
            catch
            {
            }

            // Two seconds later both tips are hidden whatever the award type was. Exceptions in
            // either step are swallowed, so the hide still runs after a failed show.
            yield return new WaitForSeconds(2f);
            try
            {
                _getCrabTips.SetActive(false);
                _getCoinTips.SetActive(false);
            }
            catch
            {
            }
        }
    }
}
