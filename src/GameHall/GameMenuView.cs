/*
 * Drives the in-game menu overlay of a mahjong table: the menu buttons, the exit controls, the
 * top-left match info strip, the reconnect-waiting alert, the disconnect and close dialogs, and
 * the animated base-score raise. InitView looks up every child transform once and caches it, hides
 * most panels, and wires the button callbacks; the public Show and Hide methods then only toggle
 * and fill those cached objects. Clicks are not handled here but forwarded through the public
 * Action fields, each invoked only when someone has subscribed. Exit and auto-play state is read
 * from and written back to the two proxies retrieved in InitView, and match data is read from the
 * global game client.
 */
using UnityEngine;
using System.Collections;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using System;
using GameHall;

namespace GameHall
{
    /// <summary>
    /// View wrapper for the table menu; InitView must run before any other member because every
    /// method reads the transforms it caches.
    /// </summary>
    public class GameMenuView : ViewBase
    {

        private Transform _panelMenu;
        private Transform _panelExit;
        private Transform _panelClose;
        private Transform _panelAlert;
        private Transform _panelDisconnect;
        private Transform _panelPot;
        private MahjongGameProxy _gProxy;
        private UILabel _labelMsg;
        private Transform _tuisai;
        /// <summary>
        ///  延时3秒点击退出
        /// </summary>
        private Transform _back;
        private Transform _btnExit;
        private UIToggle _utExit;
        private bool _isWaiting;
        private bool _firstState;
        private Transform _topleft;
        private Transform _tJiangchi;
        private Transform _tPot;
        private Transform _tJushu;
        private Transform _championship;
        private UILabel _jiangchi;
        private UILabel _pot;
        private UILabel _jushu;
        private UILabel _lPx;
        private Transform _lTwo;
        private Transform _lFour;
        private Transform _lInvite;
        private Transform _lZls;
        /// <summary>
        /// Time of the last alert callback, compared with Time.realtimeSinceStartup so that alert
        /// fires at most once every 3 seconds; it starts at 0, so the first alert only needs more
        /// than 3 seconds since startup.
        /// </summary>
        private float _alertTime;
        /// <summary>
        /// Base local positions of the award label and sprite, saved in InitView so that later
        /// offsets are always taken from these values and repeated calls do not drift.
        /// </summary>
        private Vector3 vLabeljc;
        private Vector3 vSpritejc;
        private string _msgClose = "[000000]本局结束后退出房间？[-]";
        private string _msgCancel = "[000000][660000]取消[-]“本局结束后退出房间”？[-]";
        private GameObject _autoPlay;
        private Common.GameProxy _proxy;

        /// <summary>
        /// Invoked with the clicked button's GameObject name, currently only for the chat button.
        /// </summary>
        public Action<string> clickButton;
        public Action backToLobby;
        public Action exitMatch;
        public Action exitWait;
        public Action alert;
        public Action potEffectFinish;
        public Action giveup;
        /// <summary>
        /// Receives the rank button's press state: true on press-down, false on release.
        /// </summary>
        public Action<bool> onPress;
        public Action<bool> autoPlay;
        private GameObject _sihu;
        public GameMenuView(UIAsset asset)
            : base(asset)
        {

        }
        protected override void InitView()
        {
            base.InitView();
            // Must be set before the first SetButtonState call below, which only clears this flag
            // and returns without touching the sprite or the proxy.
            _firstState = true;
            _proxy = GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
            _gProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
            _panelMenu = _view.transform.Find("Panel_menu");
            _panelMenu.gameObject.SetActive(false);
            _panelExit = _view.transform.Find("Panel_menu_exit");
            _panelExit.gameObject.SetActive(false);
            _panelClose = _view.transform.Find("Panel_close");
            _panelDisconnect = _view.transform.Find("Panel_disconnect");
            // In NGUI a higher panel depth draws on top, so the disconnect panel at 60 covers the
            // close dialog at 35.
            _panelDisconnect.GetComponent<UIPanel>().depth = 60;

            _panelClose.gameObject.SetActive(false);
            _panelClose.GetComponent<UIPanel>().depth = 35;
            
            _labelMsg = _panelClose.Find("Label_msg").GetComponent<UILabel>();
            _labelMsg.color = Color.white;
            _labelMsg.text = TextManager.Instance.GetByID("2301113");
            _panelPot = _view.transform.Find("Panel_potRaise");
            _panelPot.gameObject.SetActive(false);
            _sihu = _panelMenu.Find("tingjue").gameObject;
            _sihu.SetActive(false);

            _panelClose.Find("btn_finish/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("2301118");
            _panelClose.Find("btn_next/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("2301117");
            GameObject go = _panelClose.Find("btn_finish").gameObject;
            // Both close-dialog buttons share ClickClose, which tells them apart by GameObject
            // name after the press tween finishes.
            EffectButtonEvent.Get(go).SetTarget(go, go).SetPlayTweenFinishCallBackWithObj(ClickClose);


            GameObject gonext = _panelClose.Find("btn_next").gameObject;
            EffectButtonEvent.Get(gonext).SetTarget(gonext, gonext).SetPlayTweenFinishCallBackWithObj(ClickClose);

            _panelAlert = _view.transform.Find("Panel_alert");
            _panelAlert.gameObject.SetActive(true);
            _panelAlert.Find("waiting").gameObject.SetActive(false);
            _panelMenu.Find("bg_mission").gameObject.SetActive(false);
            _back = _panelAlert.Find("btn_back");
            _back.gameObject.SetActive(false);
            // The click listener is attached to the child Sprite, not to the button root.
            UIEventListener.Get(_back.Find("Sprite").gameObject).onClick += ClickBack;
            _tuisai = _panelAlert.Find("btn_tuisai");
            // Delay, countdown and fade are switched off so the withdraw button does none of them
            // on its own when the view loads.
            _tuisai.GetComponent<DelayActive>().enabled = false;
            _tuisai.GetComponent<CountLabel>().enabled = false;
            _tuisai.GetComponent<TweenAlpha>().enabled = false;
            _tuisai.Find("Label").GetComponent<UILabel>().text = "退赛";
            EffectButtonEvent.SetButtonCallBack(_tuisai.Find("Sprite").gameObject, true, ClickExitMatch);

            UILabel titleMission = _panelMenu.Find("bg_mission/Label").GetComponent<UILabel>();
            titleMission.text = string.Empty;

            GameObject chattingBtn = _panelMenu.Find("btn_funny").gameObject;
            GameObject rankBtn = _panelMenu.Find("btn_rank").gameObject;
            UIEventListener.Get(rankBtn).onPress += OnToolTip;
            // 表情动画
            EffectButtonEvent.Get(chattingBtn).IsPressTruePlaySound = false;
            EffectButtonEvent.Get(chattingBtn).SetPlayTweenFinishCallBackWithObj(ClickButton).SetTarget(chattingBtn);


            // The "exit after this game" toggle is disabled so a click does not flip it by itself;
            // its value is set in code by SelectNextClose, UpdateMatchButton and UpdateState.
            _utExit = _panelExit.Find("btn_state").GetComponent<UIToggle>();
            _utExit.enabled = false; 
            _utExit.value = _gProxy.WaitForOut;
            SetButtonState(_utExit.gameObject, _gProxy.WaitForOut);
            // onPress fires on press-down (true) and release (false); SelectNextClose acts only on
            // press-down, so each tap flips the toggle once.
            UIEventListener.Get(_utExit.gameObject).onPress += SelectNextClose;
            _btnExit = _panelExit.Find("btn_exit");
            EffectButtonEvent ebe = EffectButtonEvent.Get(_btnExit.gameObject);
            ebe.IsPressTruePlaySound = false;
            ebe.SetTarget(ebe.gameObject);
            // The exit button does not close anything itself; ShowPanelClose only raises the
            // giveup callback.
            ebe.SetPlayTweenFinishCallBack(ShowPanelClose);


            _topleft = _view.transform.Find("topleft");
            _topleft.gameObject.SetActive(false);
            _tJiangchi = _topleft.Find("bg_jiangchi");
            _tJiangchi.Find("effect").gameObject.SetActive(false);
            _tPot = _topleft.Find("bg_difen");
            _tPot.gameObject.SetActive(false);
            _championship = _topleft.Find("championship");
            _championship.gameObject.SetActive(false);
            _tJushu = _topleft.Find("bg_jushu");
            _jiangchi = _tJiangchi.Find("Label_jc").GetComponent<UILabel>();
            vLabeljc = _jiangchi.transform.localPosition;
            vSpritejc = _tJiangchi.Find("Sprite_jc").localPosition;
            _lPx = _tJiangchi.Find("Label_px").GetComponent<UILabel>();
            _pot = _tPot.Find("Label_df").GetComponent<UILabel>();
            _jushu = _tJushu.Find("Label_js").GetComponent<UILabel>();
            UpdateState();
            GameObject voiceBtn = _panelMenu.Find("btn_voice").gameObject;
            GameObject listBtn = _panelMenu.Find("btn_list").gameObject;

            _autoPlay = _panelMenu.Find("btn_auto").gameObject;
            _autoPlay.SetActive(false);
            UIEventListener.Get(_autoPlay).onActivate += ClickAutoPlay;
            // The auto-play toggle opens in the state stored in the proxy.
            _autoPlay.GetComponent<UIToggle>().startsActive = _gProxy.LocalAutoPlay;

        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowUI()
        {
            _view.SetActive(true);
            _panelMenu.gameObject.SetActive(true);
            _panelExit.gameObject.SetActive(true);
            _topleft.gameObject.SetActive(true);
            UpdateMatchButton();
            if (PeldaVio.Comm.GameClient.GetCurGameRoom() != null && PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom() && PeldaVio.Comm.GameClient.GetCurGameRoom().room_Type == (int)GameRoomType.Championship)
            {
                CoroutineManager.Instance.UpdateEvent(60, UpdateInfo, _topleft.gameObject);
                ChampMatchObj match = XDataMessage.m_GameClient.curMatchRoom.GetMatchObj(_proxy.MatchID);
                // With no match object for the proxy's match ID, the menu and strip stay visible.
                if (match != null)
                {
                    ChampMatch_State state = match.match_state;
                    if (state < ChampMatch_State.STATE_16_WAIT)
                    {
                        _panelMenu.gameObject.SetActive(false);
                        _topleft.gameObject.SetActive(false);
                    }
                }
            }
        }

        void ShowPanelClose()
        {
            if (giveup != null)
            {
                giveup();
            }
        }
        
        /// <summary>
        /// Forces the toggle off before hiding it; SelectNextClose then receives false and does not
        /// flip it back. In ZLS games the exit button is hidden too.
        /// </summary>
        public void HideNextExit()
        {
            _utExit.value = false;
            SelectNextClose(_utExit.gameObject, _utExit.value);
            _utExit.gameObject.SetActive(false);
            GameRoomType type = (GameRoomType)_proxy.GameType;
            bool isGameZls = type == GameRoomType.ZLS;
            if (isGameZls)
            {
                _btnExit.gameObject.SetActive(false);
            }
        }
        public void ShowNextExit()
        {
            _panelExit.gameObject.SetActive(true);

            UpdateMatchButton();
        }
        /// <summary>
        /// Match rooms show the exit button and rank button, other rooms show the toggle instead.
        /// Both are first hidden so that with no current room (isMatch false) only the toggle ends
        /// up visible.
        /// </summary>
        private void UpdateMatchButton()
        {
            bool isMatch = false;
            _btnExit.gameObject.SetActive(isMatch);
            _utExit.gameObject.SetActive(isMatch);

            if (PeldaVio.Comm.GameClient.GetCurGameRoom() != null)
            {
                isMatch = PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom();
            }
            _btnExit.gameObject.SetActive(isMatch);
            _utExit.gameObject.SetActive(!isMatch);

            if (!isMatch)
            {
                // When no exit is pending, the check-mark sprite is cleared directly with alpha 0
                // before the toggle value is synced from the proxy.
                if (!_gProxy.WaitForOut) {
                    UISprite label = _utExit.transform.Find("Sprite").GetComponent<UISprite>();
                    label.alpha = 0;          
                }
                _utExit.value = _gProxy.WaitForOut;
            }
            _panelExit.gameObject.SetActive(true);
            GameObject rankBtn = _panelMenu.Find("btn_rank").gameObject;
            rankBtn.SetActive(isMatch);
        }
        /// <summary>
        /// 比赛时等待重链中
        /// </summary>
        /// <param name="flag"></param>
        public void ShowAWaiting(bool flag)
        {

            // The view is activated even when flag is false, so calling this always leaves the
            // root visible.
            _view.SetActive(true);
            Transform panel = _panelAlert.Find("waiting");
            panel.gameObject.SetActive(flag);
            // Leaving the waiting state hides the back-to-lobby and withdraw buttons; entering it
            // hides the menu underneath.
            if (!flag)
            {
                _back.gameObject.SetActive(false);
                _tuisai.gameObject.SetActive(false);
                _tuisai.Find("Sprite").gameObject.SetActive(false);
            }
            else
            {
                _panelMenu.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Activates the object one frame later, after the yield.
        /// </summary>
        IEnumerator ShowWaitEffect(GameObject go)
        {
            yield return null;
            go.SetActive(true);
        }
        private void ClickBack(GameObject go)
        {
            if (backToLobby != null)
            {
                backToLobby();
            }
        }

        private void ClickExitMatch(GameObject go)
        {
            if (exitWait != null)
            {
                exitWait();
            }
        }

        /// <summary>
        /// Has no body, so calling it changes nothing.
        /// </summary>
        public void ShowStart(bool flag)
        {
        }

        void ClickButton(GameObject go)
        {
            if (clickButton != null)
            {
                clickButton(go.name);
            }
        }
        /// <summary>
        /// Either button hides the dialog; only btn_next also shows the loading screen and input
        /// mask under the same key "exitgametable" and then raises exitMatch, while btn_finish just
        /// closes.
        /// </summary>
        void ClickClose(GameObject go)
        {
            _panelClose.gameObject.SetActive(false);
            if (go.name.Equals("btn_next"))
            {

                UILoading.Instance.Show("exitgametable", 30);
                UIMask.Instance.Lock("exitgametable", 29);
                if (exitMatch != null)
                {
                    exitMatch();
                }
            }
            
        }

        /// <summary>
        /// Reacts only to press-down: flips the toggle value and pushes it through SetButtonState,
        /// which reports the change to the game client when it differs from the proxy.
        /// </summary>
        void SelectNextClose(GameObject go, bool state)
        {

            if (state)
            {
                _utExit.value = !_utExit.value;
                SetButtonState(_utExit.gameObject, _utExit.value);
            }
        }

        /// <summary>
        /// Shows or hides the check mark for state, and when state disagrees with the proxy's
        /// WaitForOut it sends 0 (pending exit cancelled) or 3 (exit requested) to the game client.
        /// Example: WaitForOut false, user taps, value becomes true, 3 is sent, and alert fires if
        /// more than 3 seconds have passed since the last one. The very first call after InitView
        /// only clears _firstState.
        /// </summary>
        void SetButtonState(GameObject go, bool state)
        {
            if (_firstState)
            {
                _firstState = false;
                return;
            }

            UISprite label = go.transform.Find("Sprite").GetComponent<UISprite>();
            label.alpha = state ? 1 : 0;
            if (state != _gProxy.WaitForOut) {
                int i = _gProxy.WaitForOut ? 0 : 3;
                PeldaVio.GameHall.GameClient.SetPartEndValue(i);
                if (i == 3 && alert != null && Time.realtimeSinceStartup - _alertTime > 3)
                {
                    _alertTime = Time.realtimeSinceStartup;
                    alert();
                }
            }

           
        }
        /// <summary>
        /// Resyncs the toggle and its check mark with the proxy's WaitForOut; since state equals
        /// WaitForOut here, nothing is sent to the game client.
        /// </summary>
        public void UpdateState()
        {
            _utExit.value = _gProxy.WaitForOut;
            SetButtonState(_utExit.gameObject, _gProxy.WaitForOut);
        }
        /// <summary>
        /// False before the view has been loaded; several public methods check _view themselves and
        /// do nothing in that case.
        /// </summary>
        public bool HasView
        {
            get { return _view != null; }
        }
        /// <summary>
        /// 保存退出状态
        /// </summary>
        /// <param name="flag"></param>
        public void ShowClose(bool flag)
        {
            if (_view != null)
            {
                _panelClose.gameObject.SetActive(flag);
            }

        }

        /// <summary>
        /// 显示回复大厅倒计时按钮
        /// </summary>
        /// <param name="flag"></param>
        public void ShowBackLobby(bool flag)
        {
            if (_panelAlert.Find("waiting").gameObject.activeSelf)
            {
                _back.gameObject.SetActive(false);
                TweenAlpha tweenAlpha = _back.GetComponent<TweenAlpha>();
                tweenAlpha.enabled = false;
                tweenAlpha.GetComponent<UIWidget>().alpha = tweenAlpha.from;
                _back.GetComponent<DelayActive>().enabled = !flag;
                CountLabel countback = _back.GetComponent<CountLabel>();
                countback.enabled = !flag;
                _back.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("2301114");
                countback.aFinish += ButtonEffectFinish;
            }
        }

        /// <summary>
        /// Unsubscribes itself from both the back and the withdraw countdowns, so each subscription
        /// fires once, and makes both buttons fully opaque.
        /// </summary>
        void ButtonEffectFinish()
        {
            CountLabel countback = _back.GetComponent<CountLabel>();
            countback.aFinish -= ButtonEffectFinish;
            UIWidget widget = _back.GetComponent<UIWidget>();
            widget.alpha = 1;

            countback = _tuisai.GetComponent<CountLabel>();
            countback.aFinish -= ButtonEffectFinish;
            UIWidget widget2 = _tuisai.GetComponent<UIWidget>();
            widget2.alpha = 1;
        }

        /// <summary>
        /// 显示退赛效果
        /// </summary>
        public void ShowExitMatch()
        {
            if (_view != null)
            {
                _view.SetActive(true);
            }
            if (_panelAlert.Find("waiting").gameObject.activeSelf)
            {
                _tuisai.gameObject.SetActive(false);
                _tuisai.Find("Sprite").gameObject.SetActive(false);
                TweenAlpha tweenAlpha = _tuisai.GetComponent<TweenAlpha>();
                tweenAlpha.enabled = false;
                tweenAlpha.GetComponent<UIWidget>().alpha = tweenAlpha.from;
                _tuisai.gameObject.SetActive(true);
                CountLabel countback = _tuisai.GetComponent<CountLabel>();
                countback.aFinish += ButtonEffectFinish;
            }

        }

        /// <summary>
        /// Does nothing unless onPress has a subscriber; on press-down the strip is refreshed with
        /// UpdateInfo before the state is forwarded.
        /// </summary>
        private void OnToolTip(GameObject go,bool flag) {
            if (onPress != null) {
                if ( flag ) {
                    UpdateInfo();
                }
                onPress(flag);
            }
        }

        /// <summary>
        /// Showing the disconnect panel also closes the close dialog so the two are never shown
        /// together.
        /// </summary>
        public void ShowDisconnect(bool flag)
        {
            if (_view != null)
            {
                _panelDisconnect.gameObject.SetActive(flag);
                if (flag)
                {
                    _panelClose.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 显示比赛信息
        /// </summary>
        public void ShowMatchInfo(bool flag)
        {
            MatchInfo matchInfo = PeldaVio.Comm.GameClient.GetCurMatchInfo();
            _jiangchi.text = string.Empty;
            _lPx.text = string.Empty;
            if (flag)
            {
                _jiangchi.gameObject.SetActive(true);
                _tJiangchi.Find("Sprite_jc").gameObject.SetActive(true);
                _jiangchi.text = "x   " + GetString(matchInfo.award_value);
                Vector3 v = new Vector3(0, 10, 0);
                _tJiangchi.Find("Sprite_px").gameObject.SetActive(false);
                _lPx.gameObject.SetActive(false);
                _tJiangchi.Find("Sprite_jc").localPosition = vSpritejc - v;
                _jiangchi.transform.localPosition = vLabeljc - v;
                _lPx.text = "x   0";
                if (_proxy.GameType == (int)GameRoomType.KD)
                {
                    _jiangchi.text = matchInfo.cur_game_room.match_award_desc;
                }
            }

            _pot.text = matchInfo.cur_difen.ToString();
            _jushu.text = (matchInfo.cur_gamecount + 1) + "/" + 4;
            _tJiangchi.gameObject.SetActive(true);
            _tPot.gameObject.SetActive(true);
            _tJushu.gameObject.SetActive(true);
            _championship.gameObject.SetActive(false);
        }
        /// <summary>
        /// Non-match layout: only the base-score box is shown, filled from the client's
        /// onebase_score.
        /// </summary>
        public void ShowInfo()
        {
            _tJiangchi.gameObject.SetActive(false);
            _tPot.gameObject.SetActive(true);
            _tJushu.gameObject.SetActive(false);
            _championship.gameObject.SetActive(false);
            _pot.text = XDataMessage.m_GameClient.onebase_score.ToString();
        }
        /// <summary>
        /// Hides the other boxes and fills the championship box with score, rank and base score
        /// from the match ranking. The rank total is "/live_count", or "/my_ranking" when the rank
        /// is larger (rank 12 of 10 alive shows "/12"). The box is shown even when no match room or
        /// match object exists, keeping the previous text.
        /// </summary>
        public void ShowChampionship()
        {
            if (_view == null) { return; }
            _tJiangchi.gameObject.SetActive(false);
            _tPot.gameObject.SetActive(false);
            _tJushu.gameObject.SetActive(false);
            _championship.gameObject.SetActive(false);
            MatchRoom curMatchRoom = XDataMessage.m_GameClient.curMatchRoom;
            if (curMatchRoom != null)
            {
                ChampMatchObj  match = curMatchRoom.GetMatchObj(_proxy.MatchID);
                if (match != null) {
                    ChampMatch_Ranking rank = match.champmatch_Ranking;
                    UILabel label = _championship.Find("bg_score/Label").GetComponent<UILabel>();
                    label.text = rank.my_score.ToString();
                    UILabel label1 = _championship.Find("bg_rank/Label").GetComponent<UILabel>();
                    label1.text = rank.my_ranking.ToString();
                    UILabel sumLabel = _championship.Find("bg_rank/Label_totle").GetComponent<UILabel>();
                    // The total label is hidden while its text changes and re-sized with
                    // MakePixelPerfect before being shown again.
                    sumLabel.gameObject.SetActive(false);
                    sumLabel.text = "/" + rank.live_count.ToString().Trim();
                    if (rank.my_ranking > rank.live_count)
                    {
                        sumLabel.text = "/" + rank.my_ranking.ToString().Trim();
                    }
                    sumLabel.MakePixelPerfect();
                    sumLabel.gameObject.SetActive(true);
                    UILabel label2 = _championship.Find("bg_difen/Label").GetComponent<UILabel>();
                    int port = XDataMessage.m_GameClient.onebase_score;
                    // Shows the ranking's cur_difen unless onebase_score is lower and the user
                    // state has reached MATCHU_END. Example: onebase 200, cur_difen 100 shows 100;
                    // onebase 50, cur_difen 100 after MATCHU_END shows 50.
                    if (port >= rank.cur_difen || match.user_mstate < ChampMatchUserMState.MATCHU_END)
                    {//底注未升高
                        port = rank.cur_difen;
                    }
                    label2.text = port.ToString();
                }
            }
            _championship.gameObject.SetActive(true);
        }
        /// <summary>
        /// Refreshes the strip for the current room type: championship goes to ShowChampionship,
        /// other match rooms redo the award, base-score and round text of ShowMatchInfo(true)
        /// without toggling visibility, and plain rooms update only the base score. It returns
        /// early when there is no current room or no view.
        /// </summary>
        public void UpdateInfo()
        {
            if (PeldaVio.Comm.GameClient.GetCurGameRoom() == null ||  _view == null) { return; }
            if (PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom())
            {
                if (PeldaVio.Comm.GameClient.GetCurGameRoom().room_Type == (int)GameRoomType.Championship)
                {
                    ShowChampionship();
                }
                else
                {
                    MatchInfo matchInfo = PeldaVio.Comm.GameClient.GetCurMatchInfo();
                    matchInfo = PeldaVio.Comm.GameClient.GetCurMatchInfo();
                    _jiangchi.text = "x   " + GetString(matchInfo.award_value);
                    Vector3 v = new Vector3(0, 10, 0);
                    _tJiangchi.Find("Sprite_px").gameObject.SetActive(false);
                    _lPx.gameObject.SetActive(false);
                    _tJiangchi.Find("Sprite_jc").localPosition = vSpritejc - v;
                    _jiangchi.transform.localPosition = vLabeljc - v;
                    _lPx.text = "x   0";
                    if (_proxy.GameType == (int)GameRoomType.KD)
                    {
                        _jiangchi.text = matchInfo.cur_game_room.match_award_desc;
                    }
                    _pot.text = matchInfo.cur_difen.ToString();
                    _jushu.text = (matchInfo.cur_gamecount + 1) + "/" + 4;
                }
            }
            else
            {
                _pot.text = XDataMessage.m_GameClient.onebase_score.ToString();
            }
        }
        public void HideMatchInfo()
        {
            if (_view != null)
            {
                _topleft.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Transforms are looked up again from _view before use. The menu, top-left strip, pot
        /// panel and award effect are hidden, while the exit panel is fetched but left in its
        /// current state.
        /// </summary>
        public override void Hide()
        {
            if (_view != null)
            {
                _panelMenu = _view.transform.Find("Panel_menu");
                _panelMenu.gameObject.SetActive(false);
                _panelExit = _view.transform.Find("Panel_menu_exit");
                _topleft = _view.transform.Find("topleft");
                _topleft.gameObject.SetActive(false);
                if (_panelPot != null)
                {
                    _panelPot.gameObject.SetActive(false);
                }
                _tJiangchi = _topleft.Find("bg_jiangchi");
                _tJiangchi.Find("effect").gameObject.SetActive(false);
            }
        }

        public void HidePot()
        {
            if (_panelPot != null)
            {
                _panelPot.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Starts the base-score raise sequence: appear clip, then PlayPotNum after the clip's
        /// length, then the number roll, then EndPotAppear, then EndPotEffect. The title reads
        /// "本局底分" for the first game (cur_gamecount 0) and "底分升高" after that.
        /// </summary>
        public void ShowPot()
        {
            _panelPot.gameObject.SetActive(true);

            AnimationClip potRaiseClip = _panelPot.Find("potRaise").GetComponent<Animation>().GetClip("potRaiseAppear");
            _panelPot.Find("potRaise").GetComponent<Animation>().Play(potRaiseClip.name);

            UILabel labelPointsSprite = _panelPot.Find("potRaise/labelPoints").GetComponent<UILabel>();
            labelPointsSprite.text = string.Empty;
            MatchInfo matchInfo = PeldaVio.Comm.GameClient.GetCurMatchInfo();
            UILabel lPotLevel = _panelPot.Find("potRaise/labelTitle").GetComponent<UILabel>();
            lPotLevel.text = matchInfo.cur_gamecount == 0 ? "本局底分：" : "底分升高：";

            // Table messages are delayed by the clip length plus 1 so they do not arrive during
            // the animation.
            TableMessageEvent.SetMessageDelayTime(potRaiseClip.length + 1);
            CoroutineManager.Instance.Play(potRaiseClip.length, PlayPotNum);
        }

        /// <summary>
        /// Reuses the RollNumber on the points label or adds one on first use. cur and offset are
        /// both set to cur_difen and the roll lasts 0.5.
        /// </summary>
        private void PlayPotNum()
        {
            UILabel labelPointsSprite = _panelPot.Find("potRaise/labelPoints").GetComponent<UILabel>();
            RollNumber roll = labelPointsSprite.transform.GetComponent<RollNumber>();
            if (roll == null)
            {
                roll = labelPointsSprite.gameObject.AddComponent<RollNumber>();
            }
            roll.time = 0.5f;
            MatchInfo matchInfo = PeldaVio.Comm.GameClient.GetCurMatchInfo();
            roll.cur = matchInfo.cur_difen;
            roll.offset = matchInfo.cur_difen;
            roll.finish = EndPotAppear;
            roll.Init();
            roll.Play();
        }

        /// <summary>
        /// Waits 1 (same CoroutineManager.Play call as ShowPot) before closing the popup.
        /// </summary>
        private void EndPotAppear()
        {
            CoroutineManager.Instance.Play(1, EndPotEffect);
        }

        /// <summary>
        /// Plays the disappear clip, then shows the base-score box and replays its scale tween from
        /// the start before raising potEffectFinish.
        /// </summary>
        private void EndPotEffect()
        {
            _panelPot.Find("potRaise").GetComponent<Animation>().Play("potRaiseDisappear");
            _tPot.gameObject.SetActive(true);
            TweenScale ts = _tPot.GetComponent<TweenScale>();
            ts.ResetToBeginning();
            ts.Play();
            if (potEffectFinish != null)
            {
                potEffectFinish();
            }
        }

        /// <summary>
        /// Formats award values in Chinese units and keeps only one extra digit. Values below
        /// 100000 are printed as they are; 123456 becomes "12万3千", 100000 becomes "10万", and
        /// 150000000 becomes "1亿5千万", with lower digits dropped.
        /// </summary>
        private string GetString(int val) {
            string text = string.Empty;
            if (val >= 100000)
            {
                int w = val / 10000;
                int q = val % 10000 / 1000;
                if (w >= 10000)
                {
                    int y = w / 10000;
                    int t = w % 10000 / 1000;
                    text = y.ToString() + "亿";
                    if (t != 0)
                    {
                        text = text + t.ToString() + "千万";
                    }
                }
                else
                {
                    text = w.ToString() + "万";
                    if (q != 0)
                    {
                        text = text + q.ToString() + "千";
                    }
                }
            }
            else {
                text = val.ToString();
            }
            return text;
        }

        /// <summary>
        /// Shows the strip if hidden and plays the award animation; the effect object is switched
        /// off and on so it goes through activation again even when it was already active.
        /// </summary>
        public void ShowAwardEffect() {
            if (!_topleft.gameObject.activeSelf)
            {
                _topleft.gameObject.SetActive(true);
            }
            _tJiangchi.GetComponent<Animation>().Play("bg_jiangchi0");
            _tJiangchi.Find("effect").gameObject.SetActive(false);
            _tJiangchi.Find("effect").gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the withdraw button at once in its final state: the fade tween is stopped and
        /// alpha set to the tween's end value.
        /// </summary>
        public void ShowTuisai()
        {
            if (_view != null)
            {
                _panelAlert = _view.transform.Find("Panel_alert");
                _tuisai = _panelAlert.Find("btn_tuisai");
                _tuisai.gameObject.SetActive(true);
                _tuisai.Find("Sprite").gameObject.SetActive(true);
                TweenAlpha tweenAlpha = _tuisai.GetComponent<TweenAlpha>();
                tweenAlpha.enabled = false;
                tweenAlpha.GetComponent<UIWidget>().alpha = tweenAlpha.to;
            }
        }

        /// <summary>
        /// 进入好友模式
        /// </summary>
        public void FriendMode()
        {
            if (_view != null)
            {
                GameObject rankBtn = _panelMenu.Find("btn_rank").gameObject;
                GameObject listBtn = _panelMenu.Find("btn_list").gameObject;
                rankBtn.gameObject.SetActive(false);
                listBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// onActivate handler for the auto-play toggle. The button is full alpha when on and half
        /// alpha when off, the proxy is written only when its value differs, and autoPlay is raised
        /// in either case.
        /// </summary>
        private void ClickAutoPlay(GameObject go ,bool flag)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.alpha = flag ? 1 : 0.5f;
            if (_gProxy.LocalAutoPlay != flag)
            {
                _gProxy.LocalAutoPlay = flag;
            }
            if (autoPlay != null)
            {
                autoPlay(flag);
            }
        }

        /// <summary>
        /// Shows or hides the auto-play button without the explosion effect; showing it also hides
        /// the ting alert object.
        /// </summary>
        public void SetAutoPlay(bool state) {
            _autoPlay. SetActive(state);
            _autoPlay.transform.Find("fireExplosion").gameObject.SetActive(false);
            if (state) {
                ShowSiHuAlert(false);
            }
        }
        /// <summary>
        /// Shows the auto-play button with its explosion effect active.
        /// </summary>
        public void SetAutoPlay() {
            _autoPlay.SetActive(true);
            _autoPlay.transform.Find("fireExplosion").gameObject.SetActive(true);
        }

        /// <summary>
        /// Leaves the chat button as the only active child of the menu; every other child,
        /// including auto-play and the ting alert, is hidden.
        /// </summary>
        public void ShowFunnyButton()
        {
            _panelMenu.gameObject.SetActive(true);
            foreach (Transform t in _panelMenu)
            {
                if (t.name.Equals("btn_funny"))
                {
                    t.gameObject.SetActive(true);
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
        }

        public void ShowSiHuAlert(bool flag) {
            _sihu.SetActive(flag);
        }
    }
}
