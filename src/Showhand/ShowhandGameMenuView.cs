/*
 * Drives the bottom controls of the table for one player. InitView looks up every button, toggle
 * and tip under the view by path, hides most of them and hooks their callbacks. Work for the
 * server and the table goes out through public Action fields that the owner assigns; every hook
 * the class calls is null-checked, so a hook that is not assigned is skipped. UserTalk handles
 * each turn: for seat 0 it either sends a check or call automatically, or it fills and enables the
 * bet buttons, dims the surrounding UI with ModifyAlpha(0.2f) and slides the right-hand controls
 * in. Bet and fold presses send short codes through SendMessageToServer and stop the timer, and
 * their finish callbacks slide the controls out and restore alpha 1. The flags IsMatching,
 * IsBetMax, IsLookCard and IsClickFold decide what later Show calls may display, and
 * ContinueGameInitUi clears them for the next hand.
 */
using System;
using JinHuaBar;
using UnityEngine;

namespace Showhand
{
    /// <summary>
    /// 游戏菜单
    /// </summary>  
    public class ShowhandGameMenuView : GameHall.ViewBase
    {
        /// <summary>
        /// 退出游戏
        /// </summary>
        Transform btnExitGame = null;
        /// <summary>
        /// 娱
        /// </summary>
        Transform btnQy = null;
        /// <summary>
        /// 弃牌
        /// </summary>
        Transform btnFlodCard = null;
        /// <summary>
        /// 看牌
        /// </summary>
        Transform btnLookCard = null;
        /// <summary>
        /// 跟注
        /// </summary>
        Transform btnCheck = null;
        /// <summary>
        /// UserTalk switches between btnCall and btnCheck, activating one and deactivating the
        /// other according to the turn data.
        /// </summary>
        Transform btnCall = null;
        /// <summary>
        /// 加注
        /// </summary>
        Transform btnRiseHeight = null;
        /// <summary>
        /// Three fixed raise buttons (paths rise_big, rise_middle and rise_small) plus a max
        /// button; UserTalk refreshes their amounts and captions on every turn for seat 0.
        /// </summary>
        Transform btnRiseMiddle = null;
        Transform btnRiseLower = null;
        Transform btnRiseMax = null;
        /// <summary>
        /// 开始游戏
        /// </summary>
        Transform btnStart = null;
        /// <summary>
        /// 退出
        /// </summary>
        Transform btnExit = null;
        /// <summary>
        /// 自动下注
        /// </summary>
        Transform toggleAutoBet = null;
        /// <summary>
        /// 遮罩背景
        /// </summary>
        Transform bottomBg = null;
        /// <summary>
        /// ButtonEvent wrappers for the transforms above, fetched in InitView; their isEnabled is
        /// what blocks presses, while SetButtonTextEnable only recolours child labels.
        /// </summary>
        ButtonEvent uibtnFlodCard = null;
        ButtonEvent uibtnLookCard = null;
        ButtonEvent uibtnCheck = null;
        ButtonEvent uibtnCall = null;
        ButtonEvent uibtnRiseHeight = null;
        ButtonEvent uibtnRiseMiddle = null;
        ButtonEvent uibtnRiseLower = null;
        ButtonEvent uibtnRiseMax = null;
        ButtonEvent uibtnQy = null;
        ButtonEvent uibtnStart = null;
        ButtonEvent uibtnExit = null;
        /// <summary>
        /// In UserTalk, the value of uiToggleAutoBet decides whether seat 0's turn is answered
        /// automatically; uiToggleExit's value is passed to ExitGame and SendNextExitState.
        /// </summary>
        UIToggle uiToggleAutoBet = null;
        UIToggle uiToggleExit = null;
        /// <summary>
        /// waitPlayerTip is a template that ShowWaitPlayTip clones, and currentTip holds the live
        /// clone so that the next call can destroy it.
        /// </summary>
        GameObject waitPlayerTip;
        GameObject matchingTip;
        GameObject currentTip;
        Transform matchingTipArrivedPos;
        GameObject leftControl;
        GameObject rightControl;
        UIPanel leftControlPanel;
        UIPanel rightControlPanel;
        /// <summary>
        /// grey has an alpha of 38 out of 255, so a disabled label is drawn faint; pressColor is
        /// the same grey at full alpha.
        /// </summary>
        Color32 white = new Color32(255, 255, 255, 255);
        Color32 grey = new Color32(128, 128, 128, 38);
        Color32 pressColor = new Color32(128, 128, 128, 255);
        /// <summary>
        /// Rest positions for the operator panels, 160 units to either side; ShowOpeatorUIFadeIn
        /// tweens the right panel from here to the origin.
        /// </summary>
        Vector3 leftPosition = new Vector3(-160,  0, 0);
        Vector3 rightPosition = new Vector3(160, 0, 0);
        /// <summary>
        /// Index 0 and index 1 of these arrays match the JuBaoPen1 and JuBaoPen2 groups looked up
        /// in InitView.
        /// </summary>
        UISprite[] jbpSpriteBg = new UISprite[2];
        UISprite[] jbpSpriteIcon = new UISprite[2];
        UILabel[] jbpLabelX = new UILabel[2];
        UILabel[] jbpLabelMoney = new UILabel[2];
        GameObject[] jbpLabelName = new GameObject[2];
        /// <summary>
        /// 向服务器发送消息
        /// </summary>
        public Action<string> SendMessageToServer;

        /// <summary>
        /// 向服务器发送准备消息
        /// </summary>
        public Action<int> SendPrepareMessageToServer;

        /// <summary>
        /// UserTalk calls this at its end with the talking seat and its time, unless it returned
        /// early.
        /// </summary>
        public Action<int, int> UserTalkTimer;

        /// <summary>
        /// 退出游戏
        /// </summary>
        public Action<bool> ExitGame;

        /// <summary>
        /// StopTimer invokes this after every bet, check and fold press.
        /// </summary>
        public Action StopTalkTimer;

        public Action BackHall;

        /// <summary>
        /// ModifyAlpha forwards its alpha here before dimming its own panels.
        /// </summary>
        public Action<float> ModifyUiAlpha;

        public Action ShowInteresting;

        public Action HideInteresting;

        /// <summary>
        /// CheckClickFold passes the current IsClickFold to this.
        /// </summary>
        public Action<bool> CheckIsClickFold;
   
        public Action ShowOpeator;

        public Action HideOpeator;

        public Action CheckEmptyTable;

        public Action SetStartPart;

        public Action SetFold;

        public Action EnableLookCardClick;

        public Action<bool> SendNextExitState;

        /// <summary>
        /// ModifyAlpha dims these four objects together; modifyAlphaPanel holds each object's
        /// UIPanel at the same index.
        /// </summary>
        GameObject[] modifyAlpha;
        UIPanel[] modifyAlphaPanel;

        /// <summary>
        /// Two UIButton and two ButtonEvent entries that ModifyAlpha enables or disables on its
        /// first two loop indices.
        /// </summary>
        UIButton[] modifyAlphaButton;
        ButtonEvent[] modifyButtonEvent;

        /// <summary>
        /// currentTalkSeat and isSelfTalk record the latest UserTalk; seat 0 is handled as the
        /// local player.
        /// </summary>
        int currentTalkSeat = 0;
        /// <summary>
        /// IsClickFold blocks ShowStartGame; IsMatching, set by a fold, blocks ShowFold and the
        /// seat-0 branch of UserTalk; IsBetMax, set by a call or a raise, blocks ShowFold;
        /// IsLookCard must be true before ShowFold shows anything.
        /// </summary>
        bool IsClickFold = false;
        bool IsLookCard = false;
        bool isSelfTalk = false;
        bool IsMatching = false;
        bool IsBetMax = false;
        UserTalkData userTalkData=null;

        /// <summary>  
        /// 构造函数  
        /// </summary>  
        /// <param name="asset">资源对象</param>  
        public ShowhandGameMenuView(GameHall.UIAsset asset)
            : base(asset)
        {

        }
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            // Every lookup below uses a fixed hierarchy path; if a node is renamed or missing,
            // Find returns null and the next member access throws.
            GameObject sh = _view.transform.Find("Panel/sh").gameObject;
            sh.SetActive(true);
            // Both operator panels are parked at their side offsets, so they stay out of place
            // until a turn slides the right one in.
            leftControl = _view.transform.Find("Panel/sh/Left/opeator").gameObject;
            leftControl.transform.localPosition = leftPosition;
            rightControl = _view.transform.Find("Panel/sh/Right/opeator").gameObject;
            rightControl.transform.localPosition = rightPosition;
            bottomBg = _view.transform.Find("Panel/public/bottom/Sprite_bg");
            waitPlayerTip = _view.transform.Find("Panel/public/WaitMatchTableTip").gameObject;
            matchingTip = _view.transform.Find("Panel/public/MatchTableTip").gameObject;
            matchingTipArrivedPos = _view.transform.Find("Panel/public/MatchTableTip/position");
            btnExit = _view.transform.Find("Panel/public/leftbottom/Button_Exit");
            // The exit button registers only a press callback, while the other buttons also
            // register a second callback.
            uibtnExit = ButtonEvent.Get(btnExit.gameObject);
            uibtnExit.SetPressCallBack(Button_Exit);
            uibtnExit.IsPressTruePlaySound = false;
            btnExit.gameObject.SetActive(false);
            btnStart = _view.transform.Find("Panel/public/rightbottom/Button_start");
            uibtnStart = ButtonEvent.Get(btnStart.gameObject);
            uibtnStart.IsPressTruePlaySound = false;
            // SetCallBack takes the press action and a second action; here the second one,
            // StartGameFinish, hides the start button, the background and the exit button.
            uibtnStart.SetCallBack(StartGame, StartGameFinish);
            btnStart.gameObject.SetActive(false);
            btnExitGame = _view.transform.Find("Panel/public/Right/Toggle_Exit");
            uiToggleExit = btnExitGame.GetComponent<UIToggle>();
            // The toggles are wired through UIEventListener.onClick rather than ButtonEvent, so
            // their handlers read the toggle's value.
            UIEventListener.Get(btnExitGame.gameObject).onClick += Toggle_Exit;
            btnExitGame.gameObject.SetActive(false);
            btnQy = _view.transform.Find("Panel/public/Left/Button_qy");
            uibtnQy = ButtonEvent.Get(btnQy.gameObject);
            uibtnQy.IsPressTruePlaySound = false;
            uibtnQy.SetCallBack(Qy, QyFinish);
            btnCall = _view.transform.Find("Panel/sh/Right/opeator/Button_call");
            uibtnCall = ButtonEvent.Get(btnCall.gameObject);
            uibtnCall.IsPressTruePlaySound = false;
            // Every bet button uses BetFinish as its second callback, so each bet ends by hiding
            // the operator controls.
            uibtnCall.SetCallBack(Call, BetFinish);
            btnFlodCard = _view.transform.Find("Panel/sh/Left/Button_flodcard");
            uibtnFlodCard = ButtonEvent.Get(btnFlodCard.gameObject);
            uibtnFlodCard.SetCallBack(Flod, FlodFinish);
            uibtnFlodCard.IsPressTruePlaySound = false;
            btnFlodCard.gameObject.SetActive(false);
            btnLookCard = _view.transform.Find("Panel/sh/Left/Button_lookcard");
            uibtnLookCard = ButtonEvent.Get(btnLookCard.gameObject);
            uibtnLookCard.SetCallBack(LookCard, LookCardFinish);
            uibtnLookCard.IsPressTruePlaySound = false;
            btnLookCard.gameObject.SetActive(false);
            btnCheck = _view.transform.Find("Panel/sh/Right/opeator/Button_check");
            uibtnCheck = ButtonEvent.Get(btnCheck.gameObject);
            uibtnCheck.IsPressTruePlaySound = false;
            uibtnCheck.SetCallBack(Check, BetFinish);
            btnRiseHeight = _view.transform.Find("Panel/sh/Right/opeator/Button_rise_big");
            uibtnRiseHeight = ButtonEvent.Get(btnRiseHeight.gameObject);
            uibtnRiseHeight.IsPressTruePlaySound = false;
            uibtnRiseHeight.SetCallBack(RiseHeight, BetFinish);
            btnRiseMiddle = _view.transform.Find("Panel/sh/Right/opeator/Button_rise_middle");
            uibtnRiseMiddle = ButtonEvent.Get(btnRiseMiddle.gameObject);
            uibtnRiseMiddle.IsPressTruePlaySound = false;
            uibtnRiseMiddle.SetCallBack(RiseMiddle, BetFinish);
            btnRiseLower = _view.transform.Find("Panel/sh/Right/opeator/Button_rise_small");
            uibtnRiseLower = ButtonEvent.Get(btnRiseLower.gameObject);
            uibtnRiseLower.IsPressTruePlaySound = false;
            uibtnRiseLower.SetCallBack(RiseLow, BetFinish);
            btnRiseMax = _view.transform.Find("Panel/sh/Right/opeator/Button_max");
            uibtnRiseMax = ButtonEvent.Get(btnRiseMax.gameObject);
            uibtnRiseMax.IsPressTruePlaySound = false;
            uibtnRiseMax.SetCallBack(RiseMax, BetFinish);
            toggleAutoBet = _view.transform.Find("Panel/sh/Right/Toggle_autocall");
            toggleAutoBet.gameObject.SetActive(false);
            uiToggleAutoBet = toggleAutoBet.GetComponent<UIToggle>();
            UIEventListener.Get(toggleAutoBet.gameObject).onClick += AutoBet;
            //聚宝盆
            jbpSpriteBg[0] = _view.transform.Find("Panel/sh/Left/JuBaoPen1/Sprite_bg").GetComponent<UISprite>();
            // Every sprite and label of both pot groups starts disabled; SetJuBaoPen turns only
            // the first group back on.
            jbpSpriteBg[0].enabled = false;

            jbpLabelName[0] = _view.transform.Find("Panel/sh/Left/JuBaoPen1/Sprite_Name").gameObject;
            jbpLabelName[0].SetActive(false);

            jbpSpriteIcon[0] = _view.transform.Find("Panel/sh/Left/JuBaoPen1/Sprite").GetComponent<UISprite>();
            jbpSpriteIcon[0].enabled = false;

            jbpLabelX[0] = _view.transform.Find("Panel/sh/Left/JuBaoPen1/Label").GetComponent<UILabel>();
            jbpLabelX[0].enabled = false;

            jbpLabelMoney[0] = _view.transform.Find("Panel/sh/Left/JuBaoPen1/Label_money").GetComponent<UILabel>();
            jbpLabelMoney[0].enabled = false;

            jbpSpriteBg[1] = _view.transform.Find("Panel/sh/Left/JuBaoPen2/Sprite_bg").GetComponent<UISprite>();
            jbpSpriteBg[1].enabled = false;

            jbpLabelName[1] = _view.transform.Find("Panel/sh/Left/JuBaoPen2/Sprite_Name").gameObject;
            jbpLabelName[1].SetActive(false);

            jbpSpriteIcon[1] = _view.transform.Find("Panel/sh/Left/JuBaoPen2/Sprite").GetComponent<UISprite>();
            jbpSpriteIcon[1].enabled = false;

            jbpLabelX[1] = _view.transform.Find("Panel/sh/Left/JuBaoPen2/Label").GetComponent<UILabel>();
            jbpLabelX[1].enabled = false;

            jbpLabelMoney[1] = _view.transform.Find("Panel/sh/Left/JuBaoPen2/Label_money").GetComponent<UILabel>();
            jbpLabelMoney[1].enabled = false;

            // Activates the whole view once the lookups and the hidden states are set.
            ShowUI();

            // Built after all lookups because it references btnExitGame and toggleAutoBet;
            // ModifyAlpha pairs indices 0 and 1 of this array with modifyAlphaButton and
            // modifyButtonEvent.
            modifyAlpha = new GameObject[4] { _view.transform.Find("Panel/sh/Left/JuBaoPen1").gameObject,
                _view.transform.Find("Panel/sh/Left/JuBaoPen2").gameObject,
                btnExitGame.gameObject,
                toggleAutoBet.gameObject,

              };
            modifyAlphaPanel = new UIPanel[modifyAlpha.Length];
            /***按钮是否可以点击在ModifyAlpha中有设置***/
            modifyAlphaButton = new UIButton[2] { btnExitGame.GetComponent<UIButton>(),toggleAutoBet.GetComponent<UIButton>() };
            modifyButtonEvent = new ButtonEvent[2] { uibtnQy, uibtnExit };
            for (int i = 0; i < modifyAlpha.Length; i++)
            {
                // Each of the four objects needs a UIPanel component, or ModifyAlpha meets a null
                // entry when it sets alpha.
                modifyAlphaPanel[i] = modifyAlpha[i].GetComponent<UIPanel>();
            }
        }

        public void ShowUI()
        {
            // Returns without effect if no view is loaded.
            if (_view == null)
            {
                return;
            }

            _view.SetActive(true);
        }
        public void CheckClickFold(){
            if (CheckIsClickFold != null) {
                // Reports IsClickFold as it stands; nothing happens when no handler is assigned.
                if (IsClickFold)
                {
                    CheckIsClickFold(true);
                }
                else { 
                    CheckIsClickFold(false);
                }
            }
        }
        public void ShowOpeatorUIFadeIn()
        {
            rightControl.SetActive(true);
            // Moves the right controls from their 160-unit offset to the origin in 0.1 s;
            // HideInteresting is called before ShowOpeator.
            TweenPosition.Begin(rightControl, 0.1f, Vector3.zero);
            if (HideInteresting != null)
            {
                HideInteresting(); 
            }
            if (ShowOpeator != null) {
                ShowOpeator();
            }
        }

        public void HideOpeatorUIFadeOut()
        {
            // Slides back to rightPosition over 0.2 s; rightControl stays active.
            TweenPosition tp = TweenPosition.Begin(rightControl, 0.2f, rightPosition);
            EventDelegate.Add(tp.onFinished, OnFinished, true);
        }

        void OnFinished() {
        }

        public void HideOpeatorUI() {
            // Snaps both panels to their offsets at once with no tween; ContinueGameInitUi uses
            // this between hands.
            leftControl.transform.localPosition = leftPosition;
            rightControl.transform.localPosition = rightPosition;
        }

        public void HideAllOpeatorUi() {
            // Undoes what UserTalk shows on a turn: a slide-out, then ModifyAlpha(1), which
            // restores full alpha and re-enables the exit toggle, the auto-bet toggle, the Qy
            // button and the exit button.
            HideOpeatorUIFadeOut();
            ModifyAlpha(1);
        }

        public void ExecuteHideOpeator() {
            if (HideOpeator != null) {
                HideOpeator();
            }
        }

        /// <summary>
        /// 显示背景
        /// </summary>
        public void ShowBottomBg()
        {
            bottomBg.gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏背景
        /// </summary>
        public void HideBottomBg()
        {
            bottomBg.gameObject.SetActive(false);
        }
        /// <summary>
        /// 已经收到游戏开始命令
        /// </summary>
        public void ShowStartGame()
        {
            // If SetFoldState(true) has been called, the start button is not shown.
            if (IsClickFold)
            {
                return;
            }
            btnStart.gameObject.SetActive(true);
            ButtonEvent.ResetEffect();
        }
        /// <summary>
        /// 等待玩家加入游戏提示标签
        /// </summary>
        /// <param name="tableState">Current state.</param>
        public void ShowWaitPlayTip(GameTableEnum tableState)
        {
            // An enum value outside the three cases leaves the message empty.
            string tableMsg = string.Empty;
            switch (tableState)
            {
                case GameTableEnum.InTableTip:
                    tableMsg = "等待其他玩家...";
                    break;
                case GameTableEnum.MatchTableTip:
                    tableMsg = "新桌匹配中...";
                    break;
                case GameTableEnum.WaitPlayerStartTip:
                    tableMsg = "等待牌局开始...";
                    break;
            }
            // Each call replaces the previous clone rather than reusing it; SetActive(false) hides
            // it at once, because Destroy only takes effect later in the frame.
            if (currentTip != null)
            {
                currentTip.SetActive(false);
                GameObject.Destroy(currentTip);
                
            }
            currentTip = GameObject.Instantiate(waitPlayerTip) as GameObject;
            // Setting transform.parent keeps the world scale, so localScale is reset to one
            // explicitly.
            currentTip.transform.parent = waitPlayerTip.transform.parent;
            currentTip.transform.localScale = Vector3.one;
            currentTip.SetActive(true);
            UILabel label = currentTip.transform.Find("window/Label").GetComponent<UILabel>();
            label.text = tableMsg;
            GameObject sprite_money = currentTip.transform.Find("window/Sprite_money").gameObject;
            UISpriteAnimation upin = sprite_money.GetComponent<UISpriteAnimation>();
            // The sprite animation on the new clone runs at 20 frames per second from a reset.
            upin.framesPerSecond = 20;
            upin.Reset();
        }

        public void HideWaitPlayerTip() {
            if (currentTip != null)
            {
                // Only hides the clone; the next ShowWaitPlayTip destroys it.
                currentTip.SetActive(false);
            }
        }
        /// <summary>
        /// 显示匹配游戏提示标签
        /// </summary>
        public void ShowMatchingTip()
        {
            // Returns when the template waitPlayerTip itself is active.
            if (waitPlayerTip.activeSelf == true)
            {
                return;
            }
            matchingTip.SetActive(true);
            //播放动画特效

            GameObject sprite_money = matchingTip.transform.Find("window/Sprite_money").gameObject;
            UISpriteAnimation upin = sprite_money.GetComponent<UISpriteAnimation>();
            if (upin != null)
            {
                // Replacing the UISpriteAnimation component starts the animation again on a new
                // component at 20 fps; a sprite with no such component gets none added.
                GameObject.Destroy(upin);
                upin =sprite_money.AddComponent<UISpriteAnimation>();
                upin.framesPerSecond = 20;
            }
        }

        public void HideMatchingTip() {
            matchingTip.SetActive(false);
        }
        /// <summary>
        /// 退出游戏翻牌可用
        /// </summary>
        public void ShowToggleExit()
        {
            // The exit toggle and the plain exit button are shown one at a time: this shows the
            // toggle and hides the button, while ShowButtonExit does the reverse and clears the
            // toggle.
            btnExitGame.gameObject.SetActive(true);
            btnExit.gameObject.SetActive(false);
        }

        public void HideToggleExit()
        {
            // The value is cleared before hiding, so a later SetNextExitState reports false.
            uiToggleExit.value = false;
            btnExitGame.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示退出游戏按钮
        /// </summary>
        public void ShowButtonExit()
        {
            btnExit.gameObject.SetActive(true);
            uiToggleExit.value = false;
            btnExitGame.gameObject.SetActive(false);
            ButtonEvent.ResetEffect();
        }

        void StartGame()
        {
            PlayMouseSound();
            // SetStartPart runs before CheckEmptyTable.
            if (SetStartPart != null) {
                SetStartPart();
            }
            if(CheckEmptyTable!=null){
                CheckEmptyTable();
            }
        }

        void StartGameFinish()
        {
			btnStart.gameObject.SetActive(false);
		    bottomBg.gameObject.SetActive(false);
            btnExit.gameObject.SetActive(false);
        }

        void Button_Exit()
        {
            // The button is disabled and greyed before BackHall, so a second press is ignored; a
            // later ModifyAlpha with any value other than 0.2f sets isEnabled back to true but
            // does not restore the label colour.
            uibtnExit.isEnabled = false;
            SetButtonTextEnable(btnExit, false);
            PlayMouseSound();
            if (BackHall != null) {
                BackHall();
            }
        }

        void Toggle_Exit(GameObject g)
        {
            if (ExitGame != null)
            {
                // Passes the toggle's current value on the click.
                ExitGame(uiToggleExit.value);
            }
        }

        public void SetNextExitState() {
            if (SendNextExitState != null) {
                // Flod calls this, so the exit toggle's value is sent before the fold code.
                SendNextExitState(uiToggleExit.value);
            }
        }

        public void SetExitGameState(bool flag) {
            uiToggleExit.value = flag;
        }

        public void ShowQuYu()
        {
            btnQy.gameObject.SetActive(true);
            ButtonEvent.ResetEffect();
        }

        public void HideQuYu()
        {
            btnQy.gameObject.SetActive(false);
        }

        void Qy()
        {
            PlayMouseSound();
        }
            

        void QyFinish()
        {
			// Invokes ShowInteresting from the second callback; the press itself has no other
			// effect.
			if (ShowInteresting != null) {
				ShowInteresting();				
			}
        }

        void Flod()
        {
            PlayMouseSound();
            // SetNextExitState runs before the fold code K6 is sent; IsMatching then blocks
            // ShowFold and the seat-0 branch of UserTalk until ContinueGameInitUi.
            SetNextExitState();
            SendMsg("K6");
            IsMatching = true;
            StopTimer();
        }

        void FlodFinish()
        {
            // Hides the fold button, the look-card button and the operator controls, and restores
            // alpha 1.
            HideFold();
            HideLookCard();
            HideAllOpeatorUi();
        }

        /// <summary>
        /// 显示弃牌按钮
        /// </summary>
        public void ShowFold() {
            // The button is shown only when IsMatching and IsBetMax are both false and IsLookCard
            // is true; for example, after SetLookCard and then a call press, IsBetMax is true and
            // the button stays hidden.
            if (IsMatching)
            {
                return;
            }
            if (IsBetMax) {
                return;
            }
            if (IsLookCard)
            {
                btnFlodCard.gameObject.SetActive(true);
                ButtonEvent.ResetEffect();
            }
        }

        public void HideFold() {
            btnFlodCard.gameObject.SetActive(false);
        }

        public void SetFoldState(bool state) {
            // ShowStartGame and CheckClickFold read this flag.
            IsClickFold = state; 
        }

        public void SetIsBetMax() {
            // Clears IsBetMax, so ShowFold can show the button again.
            IsBetMax = false;
        }
        void LookCard()
        {
            PlayMouseSound();
            if (SendMessageToServer != null) {
                // Sends the look-card code K7, then invokes EnableLookCardClick.
                SendMessageToServer("K7");
            }
            if (EnableLookCardClick != null) {
                EnableLookCardClick();
            }
        }

        void LookCardFinish()
        {
            // Leaves the button visible but disabled and greyed.
            LookCardEnable(false);
        }

        public void SetLookCard() {
            IsLookCard = true;
        }

        /// <summary>
        /// 显示看牌按钮
        /// </summary>
        public void ShowLookCard()
        {
            btnLookCard.gameObject.SetActive(true);
            LookCardEnable(true);
            ButtonEvent.ResetEffect();
        }

        public void HideLookCard() {
            btnLookCard.gameObject.SetActive(false);
        }
        /// <summary>
        /// 看牌按钮是否可以点击
        /// </summary>
        /// <param name="state">If set to <c>true</c> state.</param>
        public void LookCardEnable(bool state)
        {
            // Enabling also activates the button; disabling only turns off clicks and greys the
            // labels.
            if (state)
            {
                btnLookCard.gameObject.SetActive(true);
            }
            uibtnLookCard.isEnabled = state;
            SetButtonTextEnable(btnLookCard, state);
        }

        void Call()
        {
            PlayMouseSound();
            // Call and each raise send their own code (K0 here, then K4, K3, K2 and K5), hide the
            // fold button and set IsBetMax; Check sends K1 and changes neither of these.
            SendMsg("K0");
            HideFold();
            IsBetMax = true;
            StopTimer();
        }

        void RiseHeight()
        {
            PlayMouseSound();
            SendMsg("K4");
            HideFold(); 
            IsBetMax = true;
            StopTimer();
        }

        void RiseMiddle()
        {
            PlayMouseSound();
            SendMsg("K3");
            HideFold();
            IsBetMax = true;
            StopTimer();
        }

        void RiseLow()
        {
            PlayMouseSound();
            SendMsg("K2");
            HideFold();
            IsBetMax = true;
            StopTimer();
        }

        void Check()
        {
            PlayMouseSound();
            // Unlike the call and raise handlers, this leaves the fold button and IsBetMax as they
            // are.
            SendMsg("K1");
            StopTimer();
        }

        void RiseMax()
        {
            PlayMouseSound();
            SendMsg("K5");
            HideFold();
            IsBetMax = true;
            StopTimer();
        }
        void BetFinish()
        {
			// Runs HideOpeator on the owner first, then slides the controls out and restores
			// alpha.
			ExecuteHideOpeator();
            CancleUi();
        }


        void PlayMouseSound() {
        }
        public void SetAutoBetState(bool state)
        {
            // Sets the toggle without a click, then sends 3 when it is on and 0 when it is off,
            // the same values AutoBet sends.
            uiToggleAutoBet.value = state;
            if (SendPrepareMessageToServer != null)
            {
                if (state)
                {
                    SendPrepareMessageToServer(3);
                }
                else
                {
                    SendPrepareMessageToServer(0);
                }
            }
        }


        public void ShowAutoBet()
        {
            toggleAutoBet.gameObject.SetActive(true);
        }

        public void HideAutoBet()
        {
            // The value is cleared before hiding, so UserTalk stops auto-answering.
            uiToggleAutoBet.value = false;
            toggleAutoBet.gameObject.SetActive(false);
        }
        /// <summary>
        /// 自动下注方法
        /// </summary>
        /// <param name="g">The clicked toggle object.</param>
        void AutoBet(GameObject g)
        {
            if (SendPrepareMessageToServer != null)
            {
                // Sends 3 when the toggle's value reads true at click time and 0 otherwise.
                if (uiToggleAutoBet.value)
                {
                    SendPrepareMessageToServer(3);
             
                }
                else
                {
                    SendPrepareMessageToServer(0);
    
                }
            }
        }
        void SendMsg(string msg)
        {
            // The message is dropped when no sender is assigned.
            if (SendMessageToServer != null)
            {
                SendMessageToServer(msg);
            }
        }

        void CancleUi()
        {
            HideAllOpeatorUi();
        }
        /// <summary>
        /// 停止说话计时器
        /// </summary>
        void StopTimer()
        {
            if (StopTalkTimer != null)
            {
                StopTalkTimer();
            }
        }
        void SetButtonTextColor(GameObject btn, bool IsPress = false)
        {
            // Colours every child label and sprite: pressColor when IsPress is true, white
            // otherwise.
            UILabel[] labels = btn.GetComponentsInChildren<UILabel>();
            UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < labels.Length; i++)
            {
                if (IsPress)
                {
                    labels[i].color = pressColor;
                }
                else
                {
                    labels[i].color = white;
                }
            }
            for (int i = 0; i < sprites.Length; i++)
            {
                if (IsPress)
                {
                    sprites[i].color = pressColor;
                }
                else
                {
                    sprites[i].color = white;
                }
            }
        }
        public void SetButtonTextEnable(Transform btn,bool state)
        {
            SetButtonTextEnable(btn, state, false);
        }
        /// <summary>
        /// 设置按钮下方文字有效状态
        /// </summary>
        /// <param name="btn">Button.</param>
        /// <param name="state">If set to <c>true</c> state.</param>
        /// <param name="yOffset">If set to <c>true</c> y offset.</param>
        public void SetButtonTextEnable(Transform btn,bool state,bool yOffset)
        {
            // Greys or whitens every child label; with yOffset, the child named Label also moves
            // to y 15 when enabled and to y 0 when disabled, so SetButtonTextEnable(btn, false,
            // true) greys it and drops it to 0.
            UILabel[] labels = btn.gameObject.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < labels.Length; i++)
            {

                if (!state)
                {
                    labels[i].color = grey;
                }
                else
                {
                    labels[i].color = white;
                }
                if (labels[i].name == "Label" && yOffset)
                {
                    Vector3 vect = labels[i].transform.localPosition;
                    if (state)
                    {
                        vect.y = 15;
                    }
                    else
                    {
                        vect.y = 0;
                    }
                    labels[i].transform.localPosition = vect;
                }
            }
        }

        /// <summary>
        /// 设置界面透明度及按钮可用状态
        /// </summary>
        /// <param name="a">Alpha.</param>
        public void ModifyAlpha(float a) {

            if (ModifyUiAlpha != null) {
                // The owner hook gets the value before the four local panels are dimmed.
                ModifyUiAlpha(a);
            }
            for (int i = 0; i < modifyAlpha.Length; i++)
            {
                modifyAlphaPanel[i].alpha = a;
                if (i < modifyAlphaButton.Length) {
                    UIButton button = modifyAlphaButton[i];
                    // Only the exact value 0.2f disables; UserTalk passes that literal, and 1 or
                    // any other value enables.
                    if (a == 0.2f)
                {
                    button.isEnabled = false;

                }
                else
                {
                    button.isEnabled = true;
                }
                }
                // Indices 0 and 1 of modifyButtonEvent are the Qy and exit ButtonEvents.
                if (i < modifyButtonEvent.Length)
                {
                    ButtonEvent be = modifyButtonEvent[i];
                    if (a == 0.2f)
                    {
                        be.isEnabled = false;

                    }
                    else
                    {
                        be.isEnabled = true;
                    }
                }
            }
            // ResetEffect runs only when the UI is not dimmed.
            if (a != 0.2f)
            {
                ButtonEvent.ResetEffect();
            }
            
        }
        /// <summary>
        /// 聚宝盆
        /// </summary>
        /// <param name="msgArray">Message.</param>
        public void SetJuBaoPen(string[] msgArray)
        {
            // Shows only the first pot group and writes msgArray[1] as its amount, so the array
            // needs at least two elements or the index throws; msgArray[0] and the second group
            // are not used.
            jbpSpriteBg[0].enabled = true;
            jbpLabelName[0].SetActive(true);
            jbpSpriteIcon[0].enabled = true;
            jbpLabelX[0].enabled = true;
            jbpLabelMoney[0].enabled = true;
            jbpLabelMoney[0].text = msgArray[1];
        }
        public void UserTalk(UserTalkData utd)
        {
            // The data is stored before any return, and the final timer call reads it from the
            // field.
            userTalkData = utd;
            currentTalkSeat = utd.Seat;
            if (utd.Seat == 0)
            {
                // After a fold, IsMatching makes this return before UserTalkTimer, so no timer
                // call is made for this turn.
                if (IsMatching)
                {
                    return;
                }
                isSelfTalk = true;
                // With auto-bet on, the controls are hidden and check is preferred over call; if
                // neither is enabled, the code falls through and shows the normal buttons.
                if (uiToggleAutoBet.value)
                {
                    HideAllOpeatorUi();
                    if (utd.CheckBtnEnable)
                    {
                        SendMsg("K1");
                        return;
                    }
                    else if (utd.CallBetBtnEnable) {
                        SendMsg("K0");
                        return;
                    }
                }
                // A call of 0 is shown as a check: CallBetBtnEnable true with CallBetCount 0
                // activates btnCheck, hides btnCall and marks the check state as "1" on the data.
                if (utd.CallBetBtnEnable && utd.CallBetCount == 0)
                {
                    btnCall.gameObject.SetActive(false);
                    btnCheck.gameObject.SetActive(true);

                    uibtnCheck.isEnabled = true;
                    SetButtonTextEnable(btnCheck, true);
                    utd.SetCheckBtnState("1");
                }
                else
                {
                    // When neither flag is set, the active button from the previous turn stays as
                    // it was and is only disabled.
                    if (utd.CallBetBtnEnable)
                    {
                        btnCall.gameObject.SetActive(true);
                        btnCheck.gameObject.SetActive(false);
                    }
                    uibtnCall.isEnabled = utd.CallBetBtnEnable ? true : false;
                    SetButtonTextEnable(btnCall, utd.CallBetBtnEnable);


                    // Check is applied after call, so when both flags are true the check button
                    // ends up visible and the call button hidden.
                    if (utd.CheckBtnEnable)
                    {
                        btnCall.gameObject.SetActive(false);
                        btnCheck.gameObject.SetActive(true);
                    }

                    uibtnCheck.isEnabled = utd.CheckBtnEnable ? true : false;
                    SetButtonTextEnable(btnCheck, utd.CheckBtnEnable);


                }
                // Each raise button's clickability and label colour follow its own flag in the
                // turn data.
                uibtnRiseLower.isEnabled = utd.RiseBetMinBtnEnable ? true : false;
                SetButtonTextEnable(btnRiseLower, utd.RiseBetMinBtnEnable);

                uibtnRiseMiddle.isEnabled = utd.RiseBetMiddleBtnEnable ? true : false;
                SetButtonTextEnable(btnRiseMiddle, utd.RiseBetMiddleBtnEnable);

                uibtnRiseHeight.isEnabled = utd.RiseBetBigBtnEnable ? true : false;
                SetButtonTextEnable(btnRiseHeight, utd.RiseBetBigBtnEnable);

                uibtnRiseMax.isEnabled = utd.RiseMaxBtnEnable ? true : false;
                SetButtonTextEnable(btnRiseMax, utd.RiseMaxBtnEnable);

                // Amounts are written even for disabled buttons.
                LabelConvert.SetMoney(btnCall.gameObject, utd.CallBetCount.ToString());
                LabelConvert.SetMoney(btnRiseLower.gameObject, utd.RiseBetMinCount.ToString());
                LabelConvert.SetMoney(btnRiseMiddle.gameObject, utd.RiseBetMiddleCount.ToString());
                LabelConvert.SetMoney(btnRiseHeight.gameObject, utd.RiseBetBigCount.ToString());
                LabelConvert.SetMoney(btnRiseMax.gameObject, utd.RiseMaxCount.ToString());


                // The raise captions read 下注 when check is allowed and 加注到 otherwise.
                if (utd.CheckBtnEnable)
                {
                    LabelConvert.SetLabelText(btnRiseLower.gameObject, "下注");
                    LabelConvert.SetLabelText(btnRiseMiddle.gameObject, "下注");
                    LabelConvert.SetLabelText(btnRiseHeight.gameObject, "下注");
                }
                else
                {
                    LabelConvert.SetLabelText(btnRiseLower.gameObject, "加注到");
                    LabelConvert.SetLabelText(btnRiseMiddle.gameObject, "加注到");
                    LabelConvert.SetLabelText(btnRiseHeight.gameObject, "加注到");
                }
                ButtonEvent.ResetEffect();
                // Dims and disables the surrounding controls before sliding the operator panel in.
                ModifyAlpha(0.2f);
                ShowOpeatorUIFadeIn();

            }
            else {
                // For any other seat, only the timer hook below runs.
                isSelfTalk = false;
            }
            if (UserTalkTimer != null) {
                UserTalkTimer(userTalkData.Seat, userTalkData.Time);
            }
        }
        /// <summary>
        /// 继续游戏
        /// 所有的界面初始化，
        /// 等待服务器发送开始消息。
        /// </summary>
        public void ContinueGameInitUi()
        {
            // All four gating flags are cleared here, and this is the only method that clears
            // IsMatching and IsLookCard.
            IsLookCard = false;
            IsMatching = false;
            IsClickFold = false;
            IsBetMax = false;
            btnStart.gameObject.SetActive(false);
			bottomBg.gameObject.SetActive(false);
            btnExit.gameObject.SetActive(false);
            // HideAutoBet also clears the auto-bet toggle value, so the next hand starts without
            // auto-answer.
            HideAutoBet();
            HideOpeatorUI();
            // Restores full alpha and re-enables the exit toggle, the auto-bet toggle and the Qy
            // and exit buttons.
            ModifyAlpha(1);
            toggleAutoBet.gameObject.SetActive(false);
            HideFold();
            HideLookCard();
        }
    }
}
