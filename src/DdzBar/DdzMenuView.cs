/*
 * Builds and drives the button and info layer of a three-seat card table on top of NGUI. InitView
 * finds the anchors and widgets by path, hides most of them and wires their presses. Button
 * presses leave the class only as events that carry the pressed object's name or a press flag.
 * Public Show/Set methods switch the operation groups, labels, bubbles and tips, each by seat
 * index 0 to 2. A single clock object is moved between seats: ShowTimeBySite loads the turn time
 * into the shared DdzDeskProxy, and RefreshTime counts it down on every Main.updateEvent tick
 * until StopUpdateClock unsubscribes it.
 */
using UnityEngine;
using System.Collections;
using System;
using GameHall;
using System.Collections.Generic;
using Common;
using PeldaVio.Comm;

/// <summary>
/// 斗地主 按钮层
/// </summary>
namespace DdzBar
{
    /// <summary>
    /// InitView must run before any other member is used, because every widget field is null until
    /// it has found them; a few public methods return early when _view is null, and the rest assume
    /// it is loaded.
    /// </summary>
    public class DdzMenuView : GameHall.ViewBase
    {
        /// <summary>
        /// Points at the anchorcenterpc subtree once InitView has run. The four operation groups,
        /// the seat 0 talk label, the seat 0 timer slot and the loading object are all found under
        /// it, and IsShowButtons scans its children.
        /// </summary>
        private Transform _center;

        /// <summary>
        /// Screen-edge anchors found by name under the view root; seat 1 widgets hang under
        /// _anchorrt and seat 2 widgets under _anchorlt, while seat 0 uses _center or _anchorlb.
        /// </summary>
        private Transform _anchorlt;
        private Transform _anchorrt;
        private Transform _anchorlb;
        private Transform _anchorcenter;
        private Transform _anchorcenterpc;
        private Transform _anchortop;
        private Transform _anchorbtm;

        private UILabel _time;
        private UILabel _difennum;
        private UILabel _beishunum;
        private UISprite _wifi;
        private UIProgressBar _charge;

        private GameObject _btnExit;
        private GameObject _btnExitToogle;//游戏中退出按钮
        private GameObject _btnBgin;
        private GameObject _topbg;
        private GameObject _btnExitBisai;//退赛按钮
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
        /// Indexed by seat number (TextInfo.Nsite): 0 is under _center, 1 under _anchorrt, 2 under
        /// _anchorlt, so a seat outside 0..2 throws when indexed.
        /// </summary>
        private GameObject[] _usertalkLabel = new GameObject[3];
        private GameObject _showChuailabel;

        //托管
        private GameObject _btnCancerTuoguan;
        private GameObject _tuoguanPar;
        private GameObject _tuoguanParPc;
        private GameObject _tuoguan;

        //等待
        private GameObject _waitting;

        //时间
        private DdzDeskProxy dproxy;
        private PeldaVio.Comm.GameRoom groom;
        private GameObject _timer;
        /// <summary>
        /// Per-seat parents for the one shared _timer object, in the same seat order as
        /// _usertalkLabel; ShowTimeBySite reparents the timer into one of them.
        /// </summary>
        private Transform[] timeParent = new Transform[3];

        private GameObject _btnStart;

        /// <summary>
        /// function receives the pressed object's name from OnButtonPress, and functionnomal
        /// receives the name plus the press state from Onpress; both are raised directly, so a
        /// handler must be attached before those buttons can be pressed.
        /// </summary>
        public event Action<string> function;
        public event Action<string, bool> functionnomal;
        public event Action functionTuoguan;
        public event Action btnbacktolobby;
        public event Action btnstartgame;
        public event Action<bool> onPressRanking;

        /// <summary>
        /// Slot 0 holds the no-call button and slots 1 to 3 hold btnOne to btnThree, so the slot
        /// index matches the character position read by ShowJiaofenButton.
        /// </summary>
        private GameObject[] _jiaofens = new GameObject[4];

        /// <summary>
        /// Seat-ordered anchor transforms that bubble messages are attached to: seat 0 under
        /// _anchorlb, seat 1 under _anchorrt, seat 2 under _anchorlt.
        /// </summary>
        private GameObject[] _talk = new GameObject[3];

        /// <summary>
        /// 螃蟹获取提示
        /// </summary>

        private GameObject _getCrabTips;

        private GameObject _getCoinTips;

        /// <summary>
        /// 空桌面之外的btns
        /// </summary>
        private GameObject _emptyTablemenus;

        /// <summary>
        /// Fraction of the current turn time already used, from 0 to 1, recomputed by RefreshTime
        /// on every tick.
        /// </summary>
        private float fprogressvalue;

        public DdzMenuView(GameHall.UIAsset asset) : base(asset)
        {
            // The desk proxy is shared state: this view writes ExpTime, TotalTime and
            // IsSelecteExit, and reads IsYaobuqi and NWhichtalk.
            dproxy = GameFacade.Instance.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;
        }

        protected override void InitView()
        {
            base.InitView();
            #region 找到对象并初始化
            UIRoot root = _view.GetComponent<UIRoot>();
            // Fixes the virtual width at 1138 units so the layout scales with screen width; for
            // example, a 1920x1080 screen gives 1138 / 1920 * 1080 = 640.125, stored as 640.
            root.manualHeight = (int)(1138f / Screen.width * Screen.height);
            _anchorlt = _view.transform.Find("anchorlt");
            _anchorrt = _view.transform.Find("anchorrt");
            _anchorlb = _view.transform.Find("anchorlb");
            _anchorcenter = _view.transform.Find("anchorcenter");
            _anchortop = _view.transform.Find("anthortop");
            _anchorbtm = _view.transform.Find("anchorbtm");
            // anchorcenter stays hidden, and the pc variant is shown and used as _center, so every
            // later Find through _center resolves inside anchorcenterpc.
            _anchorcenter.gameObject.SetActive(false);
            _anchorcenterpc = _view.transform.Find("anchorcenterpc");
            _anchorcenterpc.gameObject.SetActive(false);
            _anchortop = _view.transform.Find("anthortop");
            _anchorbtm = _view.transform.Find("anchorbtm");
            _center = _anchorcenterpc;
            _anchorcenterpc.gameObject.SetActive(true);
            _time = _anchortop.Find("bgtop/bgin/time").GetComponent<UILabel>();
            string timestr = System.DateTime.Now.ToString("HH:mm");
            _time.text = timestr;
            // Keeps the clock label current on every tick until StopUpdateTime removes the
            // handler.
            Main.updateEvent += UpdateTime;
            _charge = _anchortop.Find("bgtop/bgin/Progress Bar").GetComponent<UIProgressBar>();
            // The battery bar gets its first value but stays hidden; UpdateBatterty still writes
            // to it while it is invisible.
            _charge.value = Main.instance.GetCurrentBattery();
            _charge.gameObject.SetActive(false);
            _time.transform.localPosition = new Vector3(-1.34f, 0, 0);

            groom = GameClient.GetCurGameRoom();
            _difennum = _anchortop.Find("difenbeishu/difen/Label").GetComponent<UILabel>();
            // The base score label starts from the current room's base_score and the multiplier
            // label starts at 1; UpdateDifen and Updatebeishu replace them later.
            _difennum.text = groom.base_score.ToString();
            _beishunum = _anchortop.Find("difenbeishu/beishu/Label").GetComponent<UILabel>();
            _beishunum.text = "1";
            // The start and exit buttons live inside emptytablemenu, and ShowEmptyDeskBtn switches
            // the group and both buttons together.
            _emptyTablemenus = _view.transform.Find("emptytablemenu").gameObject;
            _emptyTablemenus.SetActive(false);
            _btnExit = _emptyTablemenus.transform.Find("exit/btnexit").gameObject;
            _btnExit.SetActive(false);
            _btnRanking = _anchorrt.Find("btnRank").gameObject;
            _btnRanking.SetActive(false);//默认为false
            _btnRanking.SetActive(false);
            UIEventListener.Get(_btnRanking).onPress += OnPressRankIng;
            // The press effect and callbacks sit on the child Sprite: PressBtnExit raises
            // btnbacktolobby and CloseEmptyDesk hides the empty-desk buttons.
            EffectButtonEvent.Get(_btnExit.transform.Find("Sprite").gameObject).SetTarget(_btnExit.transform.Find("Sprite").gameObject, _btnExit.transform.Find("Sprite").gameObject);
            EffectButtonEvent.Get(_btnExit.transform.Find("Sprite").gameObject).SetCallBackfinishWithObj(PressBtnExit, CloseEmptyDesk);
            EffectButtonEvent.Get(_btnExit.transform.Find("Sprite").gameObject).IsPressTruePlaySound = false;

            //开始游戏
            _btnStart = _emptyTablemenus.transform.Find("start/btnstart").gameObject;
            _btnStart.SetActive(false);
            EffectButtonEvent.Get(_btnStart.transform.Find("Sprite").gameObject).SetTarget(_btnStart.transform.Find("Sprite").gameObject, _btnStart.transform.Find("Sprite").gameObject);
            // Same arrangement as the exit button, with PressBtnStart raising btnstartgame before
            // the empty-desk group is hidden.
            EffectButtonEvent.Get(_btnStart.transform.Find("Sprite").gameObject).SetCallBackfinishWithObj(PressBtnStart, CloseEmptyDesk);
            EffectButtonEvent.Get(_btnStart.transform.Find("Sprite").gameObject).IsPressTruePlaySound = false;

            _btnExitToogle = _anchortop.Find("btnexittogol").gameObject;
            _btnExitToogle.SetActive(false);
            // Removing the handler before adding it keeps one subscription if InitView runs again
            // on the same button.
            UIEventListener.Get(_btnExitToogle).onPress -= Onpress;
            UIEventListener.Get(_btnExitToogle).onPress += Onpress;

            _btnExitBisai = _anchortop.Find("btnExitGame").gameObject;
            _btnExitBisai.SetActive(false);
            UIEventListener.Get(_btnExitBisai).onPress += Onpress;

            _btnBgin = _anchortop.Find("bgtop/bgin").gameObject;
            _topbg = _anchortop.Find("bgtop/bg").gameObject;

            // A press on the top background is also routed through Onpress, so functionnomal
            // receives that object's name as well.
            UIEventListener.Get(_topbg).onPress += Onpress;

            _jiaofen = _center.Find("jiaofen").gameObject;
            _jiaofen.SetActive(false);
            _chupai = _center.Find("chupai").gameObject;
            _chupai.SetActive(false);
            _chuai = _center.Find("chuai").gameObject;
            _chuai.SetActive(false);
            _fanchuai = _center.Find("fanchuai").gameObject;
            _fanchuai.SetActive(false);

            _btnOne = _jiaofen.transform.Find("btnone").gameObject;
            _btnTwo = _jiaofen.transform.Find("btntwo").gameObject;
            _btnThree = _jiaofen.transform.Find("btnthree").gameObject;
            _btnnocall = _jiaofen.transform.Find("btnnocall").gameObject;
            // This order ties slot 0 to no-call and slots 1 to 3 to one, two and three, as
            // ShowJiaofenButton expects.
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


            // Each operation button first reports its name through OnButtonPress, then
            // OnfinishPress hides the button's parent, which is the group it sits in.
            ButtonEvent eonefinish = ButtonEvent.Get(_btnOne);
            eonefinish.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            eonefinish.IsPressTruePlaySound = false;

            ButtonEvent etwofinish = ButtonEvent.Get(_btnTwo);
            etwofinish.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            etwofinish.IsPressTruePlaySound = false;

            ButtonEvent ethreefinish = ButtonEvent.Get(_btnThree);
            ethreefinish.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            ethreefinish.IsPressTruePlaySound = false;


            ButtonEvent enocallfinish = ButtonEvent.Get(_btnnocall);
            enocallfinish.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            enocallfinish.IsPressTruePlaySound = false;


            ButtonEvent ebuchu = ButtonEvent.Get(_btnBuchu);
            ebuchu.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            ebuchu.IsPressTruePlaySound = false;

            ButtonEvent etishi = ButtonEvent.Get(_btnTishi);
            // The hint button has only a press callback and no finish callback, so pressing it
            // leaves the chupai group on screen.
            etishi.SetPressCallBackObj(OnButtonPress);
            etishi.IsPressTruePlaySound = false;

            ButtonEvent echupai = ButtonEvent.Get(_btnChupai);
            echupai.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            echupai.IsPressTruePlaySound = false;


            ButtonEvent eyaobugi = ButtonEvent.Get(_btnYaoibuqi);
            eyaobugi.IsPressTruePlaySound = false;
            eyaobugi.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);


            ButtonEvent echuai = ButtonEvent.Get(_btnchuai);
            echuai.IsPressTruePlaySound = false;
            echuai.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);


            ButtonEvent emeishi = ButtonEvent.Get(_btnmeishi);
            emeishi.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            emeishi.IsPressTruePlaySound = false;


            ButtonEvent efanchuai = ButtonEvent.Get(_btnfanchuai);
            efanchuai.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            efanchuai.IsPressTruePlaySound = false;

            ButtonEvent emeishif = ButtonEvent.Get(_btnmeishif);
            emeishif.SetCallBackfinishWithObj(OnButtonPress, OnfinishPress);
            emeishif.IsPressTruePlaySound = false;

            _usertalkLabel[0] = _center.Find("text/textlist").gameObject;
            _usertalkLabel[1] = _anchorrt.Find("text/textlist").gameObject;
            _usertalkLabel[2] = _anchorlt.Find("text/textlist").gameObject;
            // All three seat labels start hidden; ShowUserTurnlabel shows them one at a time.
            foreach (var item in _usertalkLabel)
            {
                item.SetActive(false);
            }
            _showChuailabel = _center.Find("text/chuai").gameObject;
            _showChuailabel.SetActive(false);

            _timer = _view.transform.Find("Progress Bar").gameObject;
            _timer.SetActive(false);

            // Removing before adding keeps the per-tick countdown subscribed once.
            Main.updateEvent -= RefreshTime;
            Main.updateEvent += RefreshTime;

            timeParent[0] = _center.Find("Time");
            timeParent[1] = _anchorrt.Find("Time");
            timeParent[2] = _anchorlt.Find("Time");

            // The plain tuoguan object is found only to be hidden; _tuoguan and the cancel button
            // both come from the tuoguanpc variant.
            _tuoguanPar = _anchorbtm.Find("tuoguan").gameObject;
            _btnCancerTuoguan = _anchorbtm.Find("tuoguan/btnCanerTuoguan").gameObject;
            _tuoguanPar = _anchorbtm.Find("tuoguan").gameObject;
            _tuoguanPar.SetActive(false);
            _tuoguanParPc = _anchorbtm.Find("tuoguanpc").gameObject;
            _tuoguanParPc.SetActive(false);
            _tuoguan = _tuoguanParPc;
            _tuoguanParPc.SetActive(true);

            _btnCancerTuoguan = _tuoguan.transform.Find("btnCanerTuoguan").gameObject;
            ButtonEvent etuoguan = ButtonEvent.Get(_btnCancerTuoguan);
            // The cancel button calls OnfinishPressTuoguan when its tween finishes, and that
            // raises functionTuoguan only when a handler exists.
            etuoguan.SetPlayTweenFinishCallBack(OnfinishPressTuoguan);
            etuoguan.IsPressTruePlaySound = false;

            //等待
            _waitting = _center.Find("ddzloding").gameObject;
            _waitting.SetActive(false);

            _talk[0] = _anchorlb.Find("talk").gameObject;
            _talk[1] = _anchorrt.Find("talk").gameObject;
            _talk[2] = _anchorlt.Find("talk").gameObject;

            _getCrabTips = _anchorlb.Find("crabpop").gameObject;
            _getCrabTips.SetActive(false);

            _getCoinTips = _anchorlb.Find("coinpop").gameObject;
            _getCoinTips.SetActive(false);
            #endregion
        }

        private void OnPressRankIng(GameObject go, bool pressed)
        {
            // Forwards the raw press state, both down and up, to onPressRanking.
            if (go != null)
            {
                onPressRanking(pressed);
            }
        }

        /// <summary>
        /// 显示退赛按钮
        /// 需要判断是否为比赛房间
        /// </summary>
        /// <param name="flag"></param>
        public void SetBtnExitBiSaiActive(bool flag)
        {
            // In a match room this shows the match-exit button and hides the exit toggle; in any
            // other room it hides only the match-exit button and leaves the toggle as it is.
            GameRoom room = GameClient.GetCurGameRoom();
            if (flag)
            {
                //如果是比赛
                if (room != null && room.IsMatchRoom())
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
        /// 设置退赛按钮状态
        /// </summary>
        /// <param name="canPressed"></param>
        public void SetBtnExitBiSaiState(bool canPressed)
        {
            if (_view == null)
            {
                return;
            }
            // A disabled button is drawn at 40% alpha and has its collider turned off, so NGUI
            // stops delivering touches to it.
            float alpha = 1;
            if (!canPressed)
            {
                alpha = 0.4f;
            }
            _btnExitBisai.GetComponent<UISprite>().alpha = alpha;
            _btnExitBisai.GetComponent<Collider>().enabled = canPressed;
        }

        /// <summary>
        /// 改变退出按钮状态
        /// </summary>
        /// <param name="iscanpress"></param>
        public void SetbtnExitToogleEnable(bool iscanpress)
        {
            // Same dim-and-disable rule as the match-exit button, but with no _view check, so
            // calling it before InitView throws.
            float alpha = 1;
            if (!iscanpress)
            {
                alpha = 0.4f;
            }
            _btnExitToogle.GetComponent<UIWidget>().alpha = alpha;
            _btnExitToogle.GetComponent<Collider>().enabled = iscanpress;
        }
        /// <summary>
        /// 设置排行榜按钮状态
        /// </summary>
        /// <param name="canPressed"></param>
        public void SetBtnRankIngState(bool canPressed)
        {
            if (_view == null)
            {
                return;
            }
            float alpha = 1;
            if (!canPressed)
            {
                alpha = 0.4f;
            }
            _btnRanking.GetComponent<UISprite>().alpha = alpha;
            _btnRanking.GetComponent<Collider>().enabled = canPressed;
        }
        /// <summary>
        /// 设置排行榜按钮显示
        /// </summary>
        /// <param name="actived"></param>
        public void SetBtnRankIngActive(bool actived)
        {
            _btnRanking.SetActive(actived);
        }
        private void OnfinishPressTuoguan()
        {
            if (functionTuoguan != null)
            {
                functionTuoguan();
            }
        }

        /// <summary>
        /// 刷新时间
        /// </summary>
        private void UpdateTime()
        {
            // 24-hour hours and minutes, such as 09:05.
            string nowtime = System.DateTime.Now.ToString("HH:mm");
            _time.text = nowtime;
        }

        public void StopUpdateTime()
        {
            Main.updateEvent -= UpdateTime;
        }

        /// <summary>
        /// 更新电量
        /// </summary>
        public void UpdateBatterty(float per)
        {
            // Skipped until the view exists; the bar is hidden by InitView, so the value is only
            // stored.
            if (_view != null)
            {
                _charge.value = per;
            }
        }

        /// <summary>
        /// 显示空桌面的控制按钮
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
        /// 等待和匹配
        /// </summary>
        public void ShowWaiting(string msg)
        {
            // The overlay is shown only for a non-empty message while
            // PokerManager.ChampinShipGameed is false; GameProxy.waitingState is set to match
            // whether it is shown.
            GameProxy gproxy = GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
            if (string.IsNullOrEmpty(msg) == false && PokerManager.instance.ChampinShipGameed == false)
            {
                _waitting.SetActive(true);
                _waitting.transform.Find("Sprite/text").GetComponent<UILabel>().text = msg;
                gproxy.waitingState = true;
            }
            else
            {
                _waitting.SetActive(false);
                gproxy.waitingState = false;
            }
        }

        /// <summary>
        /// 显示托管
        /// </summary>
        public void ShowOrHideTuoGuan(bool active)
        {
            // Shown means sliding to y = 0 and hidden means sliding to y = -260, each over 0.15 s;
            // a new tween starts only when the object is away from its target, so one that is
            // still moving is restarted.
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
        /// 控制退出按钮的选中状态
        /// </summary>
        /// <param name="state"></param>
        public void SetBtnToogleExitState(bool state)
        {
            // Keeps the proxy flag and the checkmark in step, so other code can read the choice
            // without looking at the widget.
            dproxy.IsSelecteExit = state;
            _btnExitToogle.transform.Find("Checkmark").gameObject.SetActive(state);
        }

        /// <summary>
        /// 显示和隐藏退出按钮
        /// </summary>
        /// <param name="active"></param>
        public void ShowExitToggleButton(bool active)
        {
            // Hiding the toggle also re-enables it, so the next show starts pressable; in a match
            // room the toggle stays hidden whatever active is.
            if (!active)
            {
                SetbtnExitToogleEnable(true);
            }
            GameRoom room = GameClient.GetCurGameRoom();
            _btnExitToogle.SetActive(active);
            if (room != null && room.IsMatchRoom())
            {
                _btnExitToogle.SetActive(false);
            }
        }

        /// <summary>
        /// 显示用户当前所进行的操作
        /// </summary>
        /// <param name="info">哪个用户的表现</param>
        public void ShowUserTurnlabel(TextInfo info)
        {
            if (_view == null)
            {
                return;
            }
            _view.GetComponent<UIPanel>().enabled = false;
            _view.GetComponent<UIPanel>().enabled = true;
            // An empty sprite name hides that seat's label. For seat 0 a new name is ignored while
            // any operation group is visible, so the label does not cover those buttons.
            if (info.TextSpitename == string.Empty)
            {
                _usertalkLabel[info.Nsite].SetActive(false);
            }
            else
            {
                {
                    if (IsShowButtons && info.Nsite == 0)
                    {
                        return;
                    }
                    _usertalkLabel[info.Nsite].GetComponent<UISprite>().spriteName = info.TextSpitename;
                    _usertalkLabel[info.Nsite].GetComponent<UISprite>().MakePixelPerfect();
                    _usertalkLabel[info.Nsite].SetActive(true);
                    // Sampling the animation at time 0 before playing restarts it from the first
                    // frame even if it was already playing.
                    Main.instance.AnimationSample(_usertalkLabel[info.Nsite].GetComponent<Animation>(), "ddzSuofang", 0f);
                    _usertalkLabel[info.Nsite].GetComponent<Animation>().GetComponent<Animation>().Play("ddzSuofang");
                }
            }
        }


        /// <summary>
        /// True when any of the four operation groups under _center is active, and false before the
        /// view exists.
        /// </summary>
        private bool IsShowButtons
        {
            get
            {
                bool re = false;
                if (_view == null)
                {
                    return re;
                }
                foreach (Transform item in _center)
                {
                    if (item.name == "jiaofen" || item.name == "chupai" || item.name == "chuai" || item.name == "fanchuai")
                    {
                        if (item.gameObject.activeSelf)
                        {
                            re = true;
                        }
                    }
                }
                return re;
            }
        }
        /// <summary>
        /// 更新叫地主 倍数等
        /// </summary>
        public void UpdateDifen(string score)
        {
            // An empty score clears the label. A new value replays the scale tween from factor 0,
            // and an unchanged value is written again without animation.
            if (string.IsNullOrEmpty(score))
            {
                _difennum.text = string.Empty;
                return;
            }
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
        public void Updatebeishu(string beishu)
        {

            if (string.IsNullOrEmpty(beishu))
            {
                _beishunum.text = string.Empty;
                return;
            }
            // int.Parse throws FormatException for text that is not an integer, so such input
            // stops here and leaves the label unchanged.
            int beishudata = int.Parse(beishu);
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
        /// Hides every other group and opens the jiaofen group. Characters 1 to 3 of state control
        /// btnOne to btnThree, and character 0 is never read, so no-call keeps its previous state.
        /// For example, "1011" dims btnOne to alpha 102 and disables it, while btnTwo and btnThree
        /// stay fully opaque and enabled. A string longer than 4 characters runs past _jiaofens and
        /// throws, and a shorter one leaves the later buttons unchanged.
        /// </summary>
        public void ShowJiaofenButton(string state)
        {
            SetAllOperButtonHide();
            _jiaofen.SetActive(true);
            // One colour value is reused across the loop, and its alpha is set again on every
            // pass: 102 of 255 means disabled and 255 means enabled.
            Color32 tc = new Color32(255, 255, 255, 255);
            bool[] bstate = new bool[state.Length];
            for (int i = 1; i < state.Length; i++)
            {
                if (state[i] == '0')
                {
                    bstate[i] = false;
                    tc.a = 102;
                }
                else
                {
                    bstate[i] = true;
                    tc.a = 255;
                }
                _jiaofens[i].transform.Find("Label").GetComponent<UILabel>().color = tc;
                _jiaofens[i].GetComponent<ButtonEvent>().DisableColor = tc;
                _jiaofens[i].GetComponent<ButtonEvent>().isEnabled = bstate[i];
            }


        }

        public void SetJiaofenButtonHide()
        {
            _jiaofen.SetActive(false);
        }

        /// <summary>
        /// 接踹按钮组
        /// </summary>
        public void ShowchuaiButton()
        {
            SetAllOperButtonHide();
            _chuai.SetActive(true);
        }
        public void SetChuaiButtonHide()
        {
            _chuai.SetActive(false);
        }

        /// <summary>
        /// 反踹按钮组
        /// </summary>
        public void ShowFanchuaiButton()
        {
            SetAllOperButtonHide();
            _fanchuai.SetActive(true);
        }
        public void SetFanChuaiButtonHide()
        {
            _fanchuai.SetActive(false);
        }

        /// <summary>
        /// 出牌按钮组
        /// </summary>
        public void ShowChupaiButton(bool isnewturn)
        {
            // Opens the chupai group with yaobuqi hidden. A new turn then hides buchu and tishi
            // again, while a follow-up turn shows both. The play button is finally enabled or
            // dimmed by PokerManager.DidPokerCanSend.
            SetAllOperButtonHide();
            _chupai.SetActive(true);
            _btnYaoibuqi.SetActive(false);
            _btnTishi.SetActive(true);
            _btnChupai.SetActive(true);
            // Two notifications go out before the buttons are laid out; their handlers are reached
            // through the facade by name.
            GameFacade.Instance.SendNotification("DdzDeskMediatorsetbtninstertingactive", false);
            GameFacade.Instance.SendNotification("InterestingMediatorBouncePage");
            if (isnewturn)
            {
                _btnBuchu.SetActive(false);
                _btnTishi.SetActive(false);
            }
            else
            {
                _btnBuchu.SetActive(true);
                _btnTishi.SetActive(true);
            }
            bool b = PokerManager.instance.DidPokerCanSend();
            SetBtnChupaiState(b);
        }

        public void SetBtnChupaiState(bool isenable)
        {
            // Does nothing while the chupai group is hidden, so the state is applied only to a
            // group on screen.
            if (_chupai.activeSelf==false)
            {
                return;
            }
            Color32 tc = new Color32(255, 255, 255, 255);
            if (!isenable)
            {
                // Alpha 102 out of 255 is the same 40% used for the other disabled buttons.
                tc.a = 102;
            }
            else
            {
                tc.a = 255;
            }
            _btnChupai.transform.Find("Label").GetComponent<UILabel>().color = tc;

            _btnChupai.GetComponent<ButtonEvent>().DisableColor = tc;
            _btnChupai.GetComponent<ButtonEvent>().isEnabled = isenable;
            if (isenable)
            {
                ButtonEvent.ResetEffect();
            }
        }

        private void OnfinishPress(GameObject go)
        {
            // Hides the button's parent, so after an operation button finishes its whole group
            // disappears.
            go.transform.parent.gameObject.SetActive(false);
        }
        public void SetChupaiButtonHide()
        {
            _chupai.SetActive(false);
        }
        public void ShowYaobuqiBtn()
        {
            // Reuses the chupai group but shows only the yaobuqi button inside it.
            SetAllOperButtonHide();
            _chupai.SetActive(true);
            _btnChupai.SetActive(false);
            _btnTishi.SetActive(false);
            _btnBuchu.SetActive(false);
            _btnYaoibuqi.SetActive(true);
        }
        public void SetYaoBuQiBtnHide()
        {
            // Hides only this button; the chupai group itself stays active.
            _btnYaoibuqi.SetActive(false);
        }

        /// <summary>
        /// 隐藏所有出牌按钮
        /// </summary>
        private void SetAllOperButtonHide()
        {
            // Called by each Show method that opens a group, so at most one group opened through
            // those methods is visible at a time.
            SetFanChuaiButtonHide();
            SetJiaofenButtonHide();
            SetChupaiButtonHide();
            SetChuaiButtonHide();
        }

        /// <summary>
        /// 其他按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="ispress"></param>
        private void Onpress(GameObject go, bool ispress)
        {
            if (go != null)
            {
                // Forwards the object's name and press state; the toggle, match-exit button and
                // top background all share this handler.
                functionnomal(go.name, ispress);
            }
        }
        /// <summary>
        /// 按下按钮操作
        /// </summary>
        /// <param name="go"></param>
        private void OnButtonPress(GameObject go)
        {
            if (go != null)
            {
                function(go.name);
            }
        }
        /// <summary>
        /// 按下返回时
        /// </summary>
        /// <param name="go"></param>
        private void PressBtnExit(GameObject go)
        {
            // Raised with no null test, so a btnbacktolobby handler must be attached before the
            // exit button is used.
            btnbacktolobby();
        }
        private void CloseEmptyDesk(GameObject go)
        {
            ShowEmptyDeskBtn(false);
        }
        /// <summary>
        /// 点击开始
        /// </summary>
        /// <param name="go"></param>
        private void PressBtnStart(GameObject go)
        {
            btnstartgame();
        }

        /// <summary>
        /// 显示等待接踹或者反踹
        /// </summary>
        /// <param name="type">0接 1反 -1</param>
        public void SetChuaiOrFanchuailabel(int type)
        {
            // Type 0 and type 1 pick the two waiting sprites, and any other value hides the label;
            // the parent text object stays active in every case.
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
        /// 显示时间状态
        /// </summary>
        /// <param name="tinfo"></param>
        public void ShowTimeBySite(TimeInfo tinfo)
        {
            // A seat outside 0 to 2 hides the clock and returns without touching the proxy times.
            if (tinfo.Nsite < 0 || tinfo.Nsite > 2)
            {
                _timer.SetActive(false);
                return;
            }
            // The one timer object is moved under the seat's Time transform, and its local
            // position and scale are reset so it sits exactly on that slot.
            _timer.transform.parent = timeParent[tinfo.Nsite];
            _timer.transform.localPosition = Vector3.zero;
            _timer.transform.localScale = Vector3.one;

            if (tinfo.Isactive == false)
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
            // Both times are set to the full duration even when the clock is hidden, so progress
            // restarts at 0; resetting currsecond keeps the change check counting from the new
            // turn.
            dproxy.ExpTime = tinfo.DutTime;
            dproxy.TotalTime = tinfo.DutTime;
            currsecond = 0;
        }
        private int currsecond = 0;
        /// <summary>
        /// Holds the last whole second that RefreshTime handled, so each second's checks run only
        /// once.
        /// </summary>
        private int persecone = 0;//控制声音的播放
        private void RefreshTime()
        {
            try
            {
                // Counts down by the frame time. For example, with TotalTime 15 and ExpTime 12 the
                // progress is 1 - 12 / 15 = 0.2, and once ExpTime drops below 0 it stays at 1.
                dproxy.ExpTime -= Time.deltaTime;
                if (dproxy.ExpTime < 0 || dproxy.TotalTime < 0)
                {
                    fprogressvalue = 1;
                }
                else
                {
                    fprogressvalue = 1 - (dproxy.ExpTime / dproxy.TotalTime);
                }
                if (_timer.GetComponent<ClockUIController>().gameObject.activeSelf)
                {
                    _timer.GetComponent<ClockUIController>().SetProgressValue(fprogressvalue);
                }
                // FloorToInt rounds toward negative infinity, so the value is 0 for ExpTime from 0
                // up to 1 and -1 just after it passes 0.
                currsecond = Mathf.FloorToInt(dproxy.ExpTime);
                if (currsecond != persecone)
                {
                    persecone = currsecond;
                    // Vibrates once, on the tick that enters second 5, only while the view exists,
                    // the clock is visible, IsYaobuqi is false and NWhichtalk is 0.
                    if (_view != null && _timer.activeSelf && currsecond == 5 && !dproxy.IsYaobuqi && dproxy.NWhichtalk == 0)
                    {
                        AudioClipManager.Instance.Vibrate();
                    }
                    // Entering second 0 hands over to ShowNetWorkDelay, which acts only when the
                    // seat that is speaking is above 0.
                    if (persecone == 0)
                    {
                        ShowNetWorkDelay(persecone);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 判断如果用户说话而时间为0时，显示断线提示
        /// </summary>
        /// <param name="va"></param>
        private void ShowNetWorkDelay(int va)
        {
            // Only when time runs out on seat 1 or 2: the clock is hidden and reset, and a
            // disconnection bubble is anchored to that seat's _talk transform.
            if (va == 0 && dproxy.NWhichtalk > 0)
            {
                _timer.SetActive(false);
                _timer.GetComponent<ClockUIController>().Reset();
                GameFacade.Instance.SendNotification("BubbleMediatorshow disconnection tip", new BubbleMessage(dproxy.NWhichtalk, TipDirection.RightTop, _talk[dproxy.NWhichtalk].transform, 2000));
            }
        }

        public void StopUpdateClock()
        {
            Main.updateEvent -= RefreshTime;
        }

        /// <summary>
        /// 时钟抖动
        /// </summary>
        /// <returns></returns>
        private IEnumerator ClockShake()
        {
            // Runs the clock texture's rotation tween for one second, then stops it and puts the
            // rotation back to zero so it does not stay tilted.
            _timer.transform.Find("Texture").GetComponent<TweenRotation>().enabled = true;
            yield return new WaitForSeconds(1f);

            _timer.transform.Find("Texture").GetComponent<TweenRotation>().enabled = false;
            _timer.transform.Find("Texture").localRotation = Quaternion.Euler(Vector3.zero);
        }


        public void SetTopInfoActive(bool active)
        {
            // Switches the bgin group, which holds the clock label and the battery bar.
            _btnBgin.SetActive(active);
        }

        /// <summary>
        /// 显示用户插入文本
        /// </summary>
        /// <param name="hinfo"></param>
        public void ShowInstertingTalk(HeroInfo hinfo)
        {
            // Seat 1 gets a RightBottom bubble and seats 0 and 2 get LeftBottom; a seat outside 0
            // to 2 throws at the _talk index before the notification is sent.
            _talk[hinfo.Nsite].SetActive(true);
            TipDirection td = TipDirection.LeftBottom;
            if (hinfo.Nsite == 0)
            {
                td = TipDirection.LeftBottom;
            }
            else if (hinfo.Nsite == 1)
            {
                td = TipDirection.RightBottom;
            }
            else if (hinfo.Nsite == 2)
            {
                td = TipDirection.LeftBottom;
            }

            GameFacade.Instance.SendNotification("BubbleMediatorshowtip", new BubbleMessage(hinfo.Nsite, td, _talk[hinfo.Nsite].transform, hinfo.Instertingmsg, BubbleType.Type2, 2000));
        }

        /// <summary>
        /// 获取螃蟹时的提示
        /// </summary>
        public void ShowGetAwardTips()
        {
            LuckBoxProxy lproxy = GameFacade.Instance.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
            // Award type 1 is not shown by this view; any other type starts the tip coroutine on
            // Main.instance.
            if (lproxy.AwardType != 1)
            {//这个情况不在此控制显示
                Main.instance.StartCoroutine(PlayGetCrabTipsAnmition());
            }
        }

        private IEnumerator PlayGetCrabTipsAnmition()
        {
            LuckBoxProxy lproxy = GameFacade.Instance.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
            // AwardType and FinalAward are read only after this 3 s wait, so their values at that
            // moment decide which tip appears.
            yield return new WaitForSeconds(3f);
            try
            {
                if (lproxy.AwardType == 0)
                {//获取的是螃蟹
                    GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemycrab");
                    // Deactivating before activating restarts the tip, so components that start
                    // when enabled run again on a repeat award.
                    _getCrabTips.SetActive(false);
                    _getCrabTips.SetActive(true);
                    _getCrabTips.transform.Find("Label").GetComponent<UILabel>().text = "+" + lproxy.FinalAward;
                }
                else if (lproxy.AwardType == 2)
                {//金币
                    GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemybean");
                    _getCoinTips.SetActive(false);
                    _getCoinTips.SetActive(true);
                    _getCoinTips.transform.Find("Label").GetComponent<UILabel>().text = "+" + lproxy.FinalAward;
                }
            }
            catch
            {
            }
            // Both tips are hidden 2 s after they appear; errors in either step are discarded so
            // the coroutine always ends.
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
