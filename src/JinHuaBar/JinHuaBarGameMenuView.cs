/*
 * Implements the table menu for a three-card betting game on NGUI. InitView finds each button by a
 * fixed child path under _view, attaches ButtonEvent press and finish callbacks, and hides most
 * buttons until the controlling code shows them. Player actions become short string codes passed
 * to SendMessageToServer, and the public Action fields let the owner react to timers, exit,
 * compare and fold. UserTalk is the per-turn entry point: for seat 0 it either places an automatic
 * bet or sets up the bet buttons from UserTalkData, dims the surrounding UI with ModifyAlpha(0.2f)
 * and slides the operator groups in. The leftLock dictionary and the two box colliders are shared
 * state that controls the side panels, and ContinueGameInitUi resets all of it between rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameHall;
using LitJson;


namespace JinHuaBar
{
    /// <summary>
    /// 菜单栏
    /// </summary>
    public class JinHuaBarGameMenuView : ViewBase
    {
        //左边按钮
        Transform btnFlodCard; //弃牌按钮
        Transform btnMatchCard; //比牌按钮
        Transform btnLookCard; //看牌按钮
        //右边按钮
        Transform btnCallBet; //跟注按钮
        Transform btnRiseHeight; //加注按钮
        Transform btnRiseMiddle;//加注平倍下注
        Transform btnRiseLower; //加注双倍下注
        Transform btnGzyz; //孤注一掷下注
        Transform btnCancleBetter;//取消比牌按钮
        //最下方按钮
        Transform btnExitGame; //退出游戏按钮
        Transform btnExit; //退出按钮
        Transform btnQy;//普通房换游戏按钮

        Transform btnStart; //开始游戏按钮
        //自动下注按钮
        Transform toggleAutoBet;
        /// <summary>
        /// InitView fills this with one entry per child of the auto-bet toggle's Background/effect
        /// node. SetAutoBetEffect indexes it without null checks, so every child there must carry a
        /// ParticleSystem.
        /// </summary>
        ParticleSystem[] autoBetParticles = null;

        Transform bottomBg;//下方按钮背景条

        //按钮脚本
        ButtonEvent uibtnFlodCard;
        ButtonEvent uibtnMatchCard;
        ButtonEvent uiBtnCancleMatchCard;
        ButtonEvent uibtnLookCard;
        ButtonEvent uibtnCallBet;
        ButtonEvent uibtnRiseHeight;
        ButtonEvent uibtnRiseMiddle;
        ButtonEvent uibtnRiseLower;
        ButtonEvent uibtnGzyz;
        ButtonEvent uibtnStart;
        ButtonEvent uibtnExit;
        ButtonEvent uibtnQy;
        ButtonEvent uitoggleAutoBet;

        //toggle
        UIToggle uiToggleAutoBet;
        UIToggle uiToggleExit;

        //等待游戏开始Panel
        GameObject waitPlayerTip;
        //匹配桌提示Panel
        GameObject matchingTip;
        //当前显示的tip
        GameObject currentTip;
        //匹配桌结束文字动画飞行到位置
        Transform matchingTipArrivedPos;

        Color32 white = new Color32(255, 255, 255, 255);
        /// <summary>
        /// Its alpha of 38 makes disabled labels mostly transparent as well as grey.
        /// SetButtonTextEnable uses it whenever state is false.
        /// </summary>
        Color32 grey = new Color32(128, 128, 128, 38);
        /// <summary>
        /// Used only by SetButtonTextColor, which tints both the labels and the sprites of a
        /// button.
        /// </summary>
        Color32 pressColor = new Color32(128, 128, 128, 255);

        //左右碰撞盒
        BoxCollider leftBoxColider;//左边盒子碰撞
        BoxCollider rightBoxColider;//右边盒子碰撞
        //孤注一掷特效
        GameObject guZhuYiZhiEffece;
        //左右按钮
        GameObject leftControl;
        GameObject rightControl;

        UIPanel leftControlPanel;
        UIPanel rightControlPanel;
        //左右位置，默认
        Vector3 leftPosition = new Vector3(-160, 0, 0);
        /// <summary>
        /// These are the resting, slid-out positions of the left and right operator groups.
        /// ShowOpeatorUIFadeIn tweens both groups to Vector3.zero, HideOpeatorUIFadeOut tweens them
        /// back here, and HideOpeatorUI snaps them back instantly.
        /// </summary>
        Vector3 rightPosition = new Vector3(160, 0, 0);

        /// <summary>
        /// Added as a component in InitView. It delays showing the cancel-compare button by 0.5 s.
        /// HideOpeatorArea and ContinueGameInitUi stop it so that a pending show cannot fire after
        /// the turn is over.
        /// </summary>
        DelayCoroutine delayCoroutine;//延迟操作
        UserTalkData userTalkData;//当前玩家操作数据

        //发送投注消息给服务器
        public Action<string> SendMessageToServer;
        /// <summary>
        /// Receives 3 when auto-bet is switched on, and 0 when auto-bet is switched off or when the
        /// player looks at the cards.
        /// </summary>
        public Action<int> SendPrepareMessageToServer;
        public Action BetterCard;//比牌按钮推送出去的事件
        /// <summary>
        /// Called at the end of UserTalk with the talking seat and its time. It runs for every seat
        /// unless one of the seat-0 early returns is taken.
        /// </summary>
        public Action<int, int> UserTalkTimer;//启动玩家操作计时器
        public Action<bool> ExitGame;//退出游戏
        public Action StopTalkTimer;//停止计时器
        public Action CancleBetterCard;//取消比牌
        public Action BackHall;//点击普通场按钮
        public Action<float> ModifyUiAlpha;//修改按钮alpha
        public Action ShowInteresting;
        public Action HideInteresting;
        public Action<bool> CheckIsClickFold;
        public Action ShowOpeator;//显示操作区域
        public Action HideOpeator;//隐藏操作区域
        public Action CheckEmptyTable;//空桌检查
        public Action SetExitState;//设置退出状态
        public Action SetStartPart;//设置开始状态
        public Action<bool> CheckIsShowFold;
        public Action<bool> SendNextExitState;

        //剧宝盆角标
        UISprite jbpSpriteIcon;
        UISprite jbpSpriteAAA;
        UILabel jbpLabelX;
        UILabel jbpLabelMoney;

        /// <summary>
        /// Changed only through SetFoldState. It is read by CheckClickFold, and by ShowStartGame to
        /// suppress the start button after a fold.
        /// </summary>
        bool IsClickFold = false;//是否点击了弃牌
        bool isSelfTalk;//是否是自己的操作回合
        /// <summary>
        /// Set by Flod and cleared by ContinueGameInitUi. While it is true, a seat-0 UserTalk
        /// returns immediately, before the timer event is raised.
        /// </summary>
        bool IsMatching = false;//点击过弃牌 已处于匹配桌状态中

        //屏蔽按钮，在按钮可点时重置
        GameObject[] modifyAlpha;
        /// <summary>
        /// The three arrays are paired by index with modifyAlpha: modifyAlphaPanel[i] is the
        /// UIPanel of modifyAlpha[i]. The shorter modifyAlphaButton and modifyButtonEvent arrays
        /// are read with the same i, so their entries attach to the first panels purely by
        /// position.
        /// </summary>
        UIPanel[] modifyAlphaPanel;
        UIButton[] modifyAlphaButton;
        ButtonEvent[] modifyButtonEvent;
        /// <summary>
        /// 是否处于看牌完成状态
        /// </summary>
        bool IsLookCardComplete = true;

        /// <summary>
        /// Holds the set of keys currently keeping the left collider enabled. Adding any key
        /// enables the collider, and it is disabled only when the last key is removed. This file
        /// uses the keys "look" and "lookfinish".
        /// </summary>
        Dictionary<string, bool> leftLock = new Dictionary<string, bool>();

        /// <summary>
        /// Seat of the most recent UserTalk call. In this view, seat 0 is treated as the local
        /// player.
        /// </summary>
        int currentTalkSeat;//当前说话的玩家座位号

        public JinHuaBarGameMenuView(UIAsset asset)
             : base(asset)
        {
        }

        /// <summary>
        /// Must run before any other member is used, since every Transform, ButtonEvent, collider
        /// and array field is resolved here. Transform.Find returns null for a renamed or moved
        /// node, and the following GetComponent or gameObject access would then throw.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();

            // Added to the view object itself, so its delayed calls run only while _view exists.
            delayCoroutine = _view.AddComponent<DelayCoroutine>();

            //菜单栏
            GameObject panelMenu = _view.transform.Find("Panel/zjh").gameObject;
            panelMenu.SetActive(true);

            leftControl = _view.transform.Find("Panel/zjh/Left/opeator").gameObject;
            // The left group starts at its slid-out position; UserTalk brings it in later through
            // ShowOpeatorUIFadeIn.
            leftControl.transform.localPosition = leftPosition;
            Transform left = _view.transform.Find("Panel/zjh/Left/leftBoxColider/BoxColider");
            leftBoxColider = left.GetComponent<BoxCollider>();
            // Both colliders start disabled. Afterwards the left one changes only through
            // EnableLeftBtn or a direct reset, and the right one only through EnableUserTalkBtn or
            // a direct reset.
            leftBoxColider.enabled = false;

            Transform right = _view.transform.Find("Panel/zjh/Right/opeator/BoxColider");
            rightBoxColider = right.GetComponent<BoxCollider>();
            rightBoxColider.enabled = false;
            rightControl = _view.transform.Find("Panel/zjh/Right/opeator").gameObject;
            rightControl.transform.localPosition = rightPosition;


            //下方按钮黄色背景条
            bottomBg = _view.transform.Find("Panel/public/bottom/Sprite_bg");
            //等待游戏开始Panel
            waitPlayerTip = _view.transform.Find("Panel/public/WaitMatchTableTip").gameObject;
            //匹配桌提示Panel
            matchingTip = _view.transform.Find("Panel/public/MatchTableTip").gameObject;
            matchingTipArrivedPos = _view.transform.Find("Panel/public/MatchTableTip/position");

            #region 退出按钮
            btnExit = _view.transform.Find("Panel/public/leftbottom/Button_Exit");
            uibtnExit = ButtonEvent.Get(btnExit.gameObject);
            uibtnExit.IsPressTruePlaySound = false;
            // The exit button registers a single callback through SetPressCallBack, where the
            // other ButtonEvent buttons register a press and finish pair through SetCallBack.
            uibtnExit.SetPressCallBack(Button_Exit);
            btnExit.gameObject.SetActive(false);
            #endregion
            #region 开始游戏
            btnStart = _view.transform.Find("Panel/public/rightbottom/Button_start");
            uibtnStart = ButtonEvent.Get(btnStart.gameObject);
            // StartGame raises the start events. StartGameFinish then hides the start button, the
            // bottom bar and the exit button.
            uibtnStart.SetCallBack(StartGame, StartGameFinish);
            uibtnStart.IsPressTruePlaySound = false;
            btnStart.gameObject.SetActive(false);
            #endregion
            #region 游戏退出按钮
            btnExitGame = _view.transform.Find("Panel/public/Right/Toggle_Exit");
            uiToggleExit = btnExitGame.GetComponent<UIToggle>();
            // The exit toggle is wired through NGUI's UIEventListener instead of ButtonEvent.
            // Toggle_Exit therefore reads UIToggle.value as it stands after the click.
            UIEventListener.Get(btnExitGame.gameObject).onClick += Toggle_Exit;
            btnExitGame.gameObject.SetActive(false);
            #endregion
            #region 退出到普通场
            btnQy = _view.transform.Find("Panel/public/Left/Button_qy");
            uibtnQy = ButtonEvent.Get(btnQy.gameObject);
            uibtnQy.IsPressTruePlaySound = false;
            // Unlike most buttons here, the Qy button is left in its prefab visibility; only
            // ShowQuYu and HideQuYu change it later.
            uibtnQy.SetCallBack(Qy, QyFinish);
            #endregion
            #region 取消比牌
            btnCancleBetter = _view.transform.Find("Panel/zjh/Left/opeator/Button_canclematchcard");
            uiBtnCancleMatchCard = ButtonEvent.Get(btnCancleBetter.gameObject);
            uiBtnCancleMatchCard.IsPressTruePlaySound = false;
            uiBtnCancleMatchCard.SetCallBack(CancleBetter, CancleBetterFinish);
            // Hidden at first. MatchCardFinish later puts it in place of the compare button after
            // a 0.5 s delay.
            btnCancleBetter.gameObject.SetActive(false);
            #endregion
            #region 弃牌
            btnFlodCard = _view.transform.Find("Panel/zjh/Left/Button_flodcard");
            uibtnFlodCard = ButtonEvent.Get(btnFlodCard.gameObject);
            uibtnFlodCard.IsPressTruePlaySound = false;
            uibtnFlodCard.SetCallBack(Flod, FlodFinish);
            btnFlodCard.gameObject.SetActive(false);
            #endregion
            #region 比牌
            btnMatchCard = _view.transform.Find("Panel/zjh/Left/opeator/Button_matchcard");
            uibtnMatchCard = ButtonEvent.Get(btnMatchCard.gameObject);
            uibtnMatchCard.IsPressTruePlaySound = false;
            // Left active at init because UserTalk sets this button's visibility and enabled state
            // on every local turn.
            uibtnMatchCard.SetCallBack(MatchCard, MatchCardFinish);
            #endregion
            #region 看牌
            btnLookCard = _view.transform.Find("Panel/zjh/Left/Button_lookcard");
            uibtnLookCard = ButtonEvent.Get(btnLookCard.gameObject);
            uibtnLookCard.IsPressTruePlaySound = false;
            uibtnLookCard.SetCallBack(LookCard, LookCardFinish);
            btnLookCard.gameObject.SetActive(false);
            #endregion
            #region 跟注
            btnCallBet = _view.transform.Find("Panel/zjh/Right/opeator/Button_rise_call");
            uibtnCallBet = ButtonEvent.Get(btnCallBet.gameObject);
            uibtnCallBet.IsPressTruePlaySound = false;
            uibtnCallBet.SetCallBack(CallBet, BetFinish);
            #endregion
            #region 加注高
            btnRiseHeight = _view.transform.Find("Panel/zjh/Right/opeator/Button_rise_big");
            uibtnRiseHeight = ButtonEvent.Get(btnRiseHeight.gameObject);
            uibtnRiseHeight.IsPressTruePlaySound = false;
            uibtnRiseHeight.SetCallBack(RiseHeight, BetFinish);
            #endregion
            #region 加注中
            btnRiseMiddle = _view.transform.Find("Panel/zjh/Right/opeator/Button_rise_middle");
            uibtnRiseMiddle = ButtonEvent.Get(btnRiseMiddle.gameObject);
            uibtnRiseMiddle.IsPressTruePlaySound = false;
            uibtnRiseMiddle.SetCallBack(RiseMiddle, BetFinish);
            #endregion
            #region 加注低
            btnRiseLower = _view.transform.Find("Panel/zjh/Right/opeator/Button_rise_small");
            uibtnRiseLower = ButtonEvent.Get(btnRiseLower.gameObject);
            uibtnRiseLower.IsPressTruePlaySound = false;
            uibtnRiseLower.SetCallBack(RiseLow, BetFinish);
            #endregion
            #region 孤注一掷
            btnGzyz = _view.transform.Find("Panel/zjh/Right/opeator/Button_guzhuyizhi");
            uibtnGzyz = ButtonEvent.Get(btnGzyz.gameObject);
            uibtnGzyz.IsPressTruePlaySound = false;
            uibtnGzyz.SetCallBack(Gzyz, BetFinish);

            // Child "1" of the all-in button is its effect object. UserTalk shows it and
            // HideAllOpeatorUi hides it, in step with the button.
            guZhuYiZhiEffece = btnGzyz.Find("1").gameObject;
            guZhuYiZhiEffece.SetActive(false);
            #endregion
            #region 自动下注
            toggleAutoBet = _view.transform.Find("Panel/zjh/Right/Toggle_autocall");
            toggleAutoBet.gameObject.SetActive(false);
            uiToggleAutoBet = toggleAutoBet.GetComponent<UIToggle>();
            // Auto-bet is also a UIToggle clicked through UIEventListener, so AutoBet reads the
            // toggle's value as it stands after the click.
            UIEventListener.Get(toggleAutoBet.gameObject).onClick += AutoBet;
            GameObject autobetEffect = toggleAutoBet.Find("Background/effect").gameObject;
            autoBetParticles = new ParticleSystem[autobetEffect.transform.childCount];
            for (int i = 0; i < autobetEffect.transform.childCount; i++)
            {
                // One array slot per effect child, in child order.
                autoBetParticles[i] = autobetEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
            }
            #endregion
            #region 剧宝盆
            jbpSpriteAAA = _view.transform.Find("Panel/zjh/Left/JuBaoPen/Sprite_Name").GetComponent<UISprite>();
            // Only the name sprite starts visible; SetJuBaoPen later enables the icon, the
            // multiplier label and the amount label.
            jbpSpriteAAA.enabled = true;
            jbpSpriteIcon = _view.transform.Find("Panel/zjh/Left/JuBaoPen/Sprite").GetComponent<UISprite>();
            jbpSpriteIcon.enabled = false;
            jbpLabelX = _view.transform.Find("Panel/zjh/Left/JuBaoPen/Label").GetComponent<UILabel>();
            jbpLabelX.enabled = false;
            jbpLabelMoney = _view.transform.Find("Panel/zjh/Left/JuBaoPen/Label_money").GetComponent<UILabel>();
            jbpLabelMoney.enabled = false;
            #endregion

            // Snaps both operator groups to their rest positions before the view is activated, so
            // they do not show until a turn slides them in.
            HideOpeatorUI();
            ShowUI();

            // The order matters to ModifyAlpha. Index 0 (the JuBaoPen panel) is paired with the
            // exit toggle's UIButton and the Qy ButtonEvent, index 1 (the exit toggle) with the
            // exit ButtonEvent, and index 2 (auto-bet) with nothing extra.
            modifyAlpha = new GameObject[] {
           _view.transform.Find("Panel/zjh/Left/JuBaoPen").gameObject,
           btnExitGame.gameObject,
           toggleAutoBet.gameObject
      };

            modifyAlphaPanel = new UIPanel[modifyAlpha.Length];
            modifyAlphaButton = new UIButton[] 
       {
           btnExitGame.GetComponent<UIButton>()              
       };
            modifyButtonEvent = new ButtonEvent[]
       {
               uibtnQy,               
               uibtnExit
       };

            // Every object in modifyAlpha must carry a UIPanel, because ModifyAlpha sets alpha on
            // each entry without checking for null.
            for (int i = 0; i < modifyAlpha.Length; i++)
            {
                modifyAlphaPanel[i] = modifyAlpha[i].GetComponent<UIPanel>();
            }
        }

        /// <summary>
        /// True after a seat-0 UserTalk that is not skipped for matching, and false after a
        /// UserTalk for any other seat.
        /// </summary>
        public bool IsSelfTalk { get { return isSelfTalk; } }

        /// <summary>
        /// 展示界面
        /// </summary>
        public void ShowUI()
        {
            // Returns quietly if the base view has no root object yet.
            if (_view == null)
            {
                return;
            }
            _view.SetActive(true);
        }

        /// <summary>
        /// 是否点击了弃牌按钮，如果点击了播放离开桌子动画，显示牌在桌子上
        /// </summary>
        public void CheckClickFold()
        {
            // Forwards the fold flag to the owner. Nothing happens if no handler is attached.
            if (CheckIsClickFold != null)
            {
                if (IsClickFold)
                {
                    CheckIsClickFold(true);
                }
                else
                {
                    CheckIsClickFold(false);
                }
            }
        }

        /// <summary>
        /// 显示等待提示
        /// </summary>
        /// <param name="tableState">桌子状态</param>
        public void ShowWaitPlayTip(GameTableEnum tableState)
        {
            // Enum values other than the three cases keep the empty string, so the clone is still
            // shown with a blank label.
            string tip = string.Empty;
            switch (tableState)
            {
                case GameTableEnum.InTableTip://等待其他玩家
                    tip = "等待其他玩家...";
                    break;
                case GameTableEnum.MatchTableTip://匹配桌
                    tip = "新桌匹配中...";
                    break;
                case GameTableEnum.WaitPlayerStartTip://等待游戏开始
                    tip = "等待牌局开始...";
                    break;
                default:
                    break;
            }

            // The old clone is deactivated before Destroy because Unity destroys objects only at
            // the end of the frame; this way it disappears at once and at most one clone is
            // visible.
            if (currentTip != null)
            {
                currentTip.SetActive(false);
                UnityEngine.Object.Destroy(currentTip);
            }

            // Instantiate copies the template, so the template itself keeps its original state for
            // the next call.
            currentTip = UnityEngine.Object.Instantiate(waitPlayerTip) as GameObject;

            // Assigning transform.parent keeps the world scale, so the local scale is reset to one
            // to match the template's siblings.
            currentTip.transform.parent = waitPlayerTip.transform.parent;
            currentTip.transform.localScale = Vector3.one;
            currentTip.SetActive(true);

            UILabel label = currentTip.transform.Find("window/Label").GetComponent<UILabel>();
            label.text = tip;
            GameObject sprite = currentTip.transform.Find("window/Sprite_money").gameObject;
            UISpriteAnimation anim = sprite.GetComponent<UISpriteAnimation>();
            // Sets the money sprite animation to 20 frames per second and restarts it from its
            // first frame for each new tip.
            anim.framesPerSecond = 20;
            anim.Reset();
        }

        /// <summary>
        /// Only deactivates the current clone; the clone is destroyed by the next ShowWaitPlayTip
        /// call.
        /// </summary>
        public void HideWaitPlayerTip()
        {
            if (currentTip != null)
            {
                currentTip.SetActive(false);
            }
        }

        /// <summary>
        /// The left group slides in only when the compare button is enabled, so UserTalk and
        /// CancleBetterFinish must set uibtnMatchCard.isEnabled before calling this. The right
        /// group always slides in, over 0.1 s toward Vector3.zero, and then HideInteresting and
        /// ShowOpeator are raised in that order.
        /// </summary>
        public void ShowOpeatorUIFadeIn()
        {
            if (uibtnMatchCard.isEnabled)
            {
                leftControl.SetActive(true);
                TweenPosition.Begin(leftControl, 0.1f, Vector3.zero);
            }

            rightControl.SetActive(true);
            TweenPosition.Begin(rightControl, 0.1f, Vector3.zero);
            if (HideInteresting != null)
            {
                HideInteresting();
            }
            if (ShowOpeator != null)
            {
                ShowOpeator();
            }
        }

        /// <summary>
        /// Slides both groups back over 0.2 s, twice as long as the slide-in. The groups stay
        /// active but are off screen.
        /// </summary>
        public void HideOpeatorUIFadeOut()
        {
            TweenPosition.Begin(leftControl, 0.2f, leftPosition);
            TweenPosition.Begin(rightControl, 0.2f, rightPosition);
        }

        /// <summary>
        /// 跟注使用
        /// </summary>
        public void HideRightOpeatorUi()
        {
            // MatchCard uses this to move only the bet buttons away while the compare choice on
            // the left is still open.
            TweenPosition.Begin(rightControl, 0.2f, rightPosition);
        }

        /// <summary>
        /// 操作界面动画
        /// </summary>
        public void HideOpeatorUI()
        {
            // Snaps both groups with no tween; used at init and in ContinueGameInitUi.
            leftControl.transform.localPosition = leftPosition;
            rightControl.transform.localPosition = rightPosition;
        }

        /// <summary>
        /// 隐藏按钮
        /// </summary>
        public void HideAllOpeatorUi()
        {
            //隐藏右侧按钮
            HideOpeatorUIFadeOut();
            // ModifyAlpha(1f) undoes the 0.2 dimming that UserTalk applied and re-enables the
            // buttons it locked.
            ModifyAlpha(1f);
            guZhuYiZhiEffece.SetActive(false);
        }

        /// <summary>
        /// 隐藏操作界面
        /// </summary>
        public void HideOpeatorArea()
        {
            // Same as HideAllOpeatorUi, but first stops any pending delayed display of the
            // cancel-compare button.
            delayCoroutine.Stop();
            //隐藏右侧按钮           
            HideOpeatorUIFadeOut();
            ModifyAlpha(1f);
            guZhuYiZhiEffece.SetActive(false);
        }

        /// <summary>
        /// 执行操作界面隐藏事件
        /// </summary>
        public void ExecuteHideOpeator()
        {
            // Raises HideOpeator when a handler is attached. BetFinish calls this after every bet
            // button press.
            if (HideOpeator != null)
            {
                HideOpeator();
            }
        }
        /// <summary>
        /// 展示底部条背景
        /// </summary>
        public void ShowBottomBg()
        {
            bottomBg.gameObject.SetActive(true);
        }
        /// <summary>
        /// 隐藏底部背景
        /// </summary>
        public void HideBottomBg()
        {
            bottomBg.gameObject.SetActive(false);
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        void StartGame()
        {
            // Raises SetStartPart before CheckEmptyTable, so the owner sees the start state before
            // the empty-table check runs.
            PlayMouseSound();
            if (SetStartPart != null)
            {
                SetStartPart();
            }
            if (CheckEmptyTable != null)
            {
                CheckEmptyTable();
            }
        }
        void StartGameFinish()
        {
            //隐藏开始按钮
            btnStart.gameObject.SetActive(false);
            //隐藏下方按钮背景条
            bottomBg.gameObject.SetActive(false);
            btnExit.gameObject.SetActive(false);
        }

        /// <summary>
        /// Disables and greys the exit button before raising BackHall, so a second press cannot
        /// raise it again. ModifyAlpha with any value other than 0.2f sets isEnabled back to true,
        /// but the label colour stays grey.
        /// </summary>
        void Button_Exit()
        {
            uibtnExit.isEnabled = false;
            SetButtonTextEnable(btnExit, false);
            PlayMouseSound();
            if (BackHall != null)
            {
                BackHall();
            }
        }
        void Button_ExitFinish()
        {
        }

        /// <summary>
        /// Passes the toggle's current checked state to ExitGame.
        /// </summary>
        void Toggle_Exit(GameObject g)
        {
            if (ExitGame != null)
            {
                ExitGame(uiToggleExit.value);
            }
        }

        /// <summary>
        /// 退出按钮使用
        /// </summary>
        public void SetNextExitState()
        {
            // Flod calls this before sending its fold code, so the owner learns the exit choice
            // first.
            if (SendNextExitState != null)
            {
                SendNextExitState(uiToggleExit.value);
            }
        }

        /// <summary>
        /// Sets the toggle directly; this path does not go through Toggle_Exit, so ExitGame is not
        /// raised.
        /// </summary>
        public void SetExitGameState(bool flag)
        {
            uiToggleExit.value = flag;
        }


        public void ShowQuYu()
        {
            btnQy.gameObject.SetActive(true);
            // ResetEffect runs after the button is shown, as every show method in this class does.
            ButtonEvent.ResetEffect();
        }

        /// <summary>
        /// 隐藏换区按钮
        /// </summary>
        public void HideQuYu()
        {
            btnQy.gameObject.SetActive(false);
        }
        /// <summary>
        /// The press step only plays the sound; QyFinish raises ShowInteresting.
        /// </summary>
        void Qy()
        {
            PlayMouseSound();
        }
        void QyFinish()
        {
            if (ShowInteresting != null)
            {
                ShowInteresting();
            }
        }

        /// <summary>
        /// IsMatching is set first, so any later seat-0 UserTalk in this round is ignored. The exit
        /// state is sent before the fold code "K6", and the turn timer is then stopped.
        /// </summary>
        void Flod()
        {
            IsMatching = true;
            PlayMouseSound();
            SetNextExitState();
            SendMsg("K6");
            StopTimer();
        }
        /// <summary>
        /// Greys and disables the fold button, slides the operator groups out and turns auto-bet
        /// off and hides it.
        /// </summary>
        void FlodFinish()
        {
            uibtnFlodCard.isEnabled = false;
            SetButtonTextEnable(btnFlodCard, false);
            CancleUi();
            //取消自动下注
            HideAutoBet();
        }

        /// <summary>
        /// 显示弃牌按钮，设置不可点击状态
        /// </summary>
        public void ShowEnableFold()
        {
            // Shows the fold button in its disabled, grey form; SetAutoBetState(true) and AutoBet
            // use this while auto-bet is on.
            btnFlodCard.gameObject.SetActive(true);
            uibtnFlodCard.isEnabled = false;
            SetButtonTextEnable(btnFlodCard, false);
        }

        public void ShowFold()
        {
            // Does nothing while the auto-bet toggle is checked, so fold stays in its disabled
            // form during auto-bet.
            if (!uiToggleAutoBet.value)
            {
                btnFlodCard.gameObject.SetActive(true);
                SetButtonTextEnable(btnFlodCard, true);
                uibtnFlodCard.isEnabled = true;
                ButtonEvent.ResetEffect();
            }
        }
        /// <summary>
        /// Same as ShowFold(), but the caller supplies the flag that blocks the display instead of
        /// the toggle value.
        /// </summary>
        public void ShowFold(bool flag)
        {
            if (!flag)
            {
                btnFlodCard.gameObject.SetActive(true);
                SetButtonTextEnable(btnFlodCard, true);
                uibtnFlodCard.isEnabled = true;
                ButtonEvent.ResetEffect();
            }
        }
        /// <summary>
        /// Disables the button before hiding it, so it is still disabled if it is shown again
        /// through ShowEnableFold.
        /// </summary>
        public void HideFold()
        {
            uibtnFlodCard.isEnabled = false;
            btnFlodCard.gameObject.SetActive(false);
        }

        /// <summary>
        /// 1：点击过弃牌按钮  0：没有
        /// </summary>
        /// <param name="state"></param>
        public void SetFoldState(bool state)
        {
            IsClickFold = state;
        }

        /// <summary>
        /// 延迟显示取消比牌按钮
        /// </summary>
        void DelayShowCancleBetter()
        {
            // Runs 0.5 s after MatchCardFinish through delayCoroutine, unless HideOpeatorArea or
            // ContinueGameInitUi stops it first.
            btnCancleBetter.gameObject.SetActive(true);
            uiBtnCancleMatchCard.isEnabled = true;
            ButtonEvent.ResetEffect();
        }

        void CancleBetter()
        {
            PlayMouseSound();
        }
        /// <summary>
        /// CancleBetterCard is raised first. The compare button is then re-enabled before
        /// ShowOpeatorUIFadeIn runs, because that method slides the left group in only when
        /// uibtnMatchCard.isEnabled is true.
        /// </summary>
        void CancleBetterFinish()
        {
            if (CancleBetterCard != null)
            {
                CancleBetterCard();
            }
            uiBtnCancleMatchCard.isEnabled = false;
            btnCancleBetter.gameObject.SetActive(false);
            btnMatchCard.gameObject.SetActive(true);
            uibtnMatchCard.isEnabled = true;
            ShowOpeatorUIFadeIn();
            ButtonEvent.ResetEffect();
        }

        /// <summary>
        /// Raises BetterCard and then slides only the right bet group out, leaving the left group
        /// in place for the cancel button.
        /// </summary>
        void MatchCard()
        {
            if (BetterCard != null)
            {
                BetterCard();
            }
            HideRightOpeatorUi();
        }
        /// <summary>
        /// Hides the compare button at once and schedules the cancel-compare button to appear 0.5 s
        /// later.
        /// </summary>
        void MatchCardFinish()
        {
            uibtnMatchCard.isEnabled = false;
            btnMatchCard.gameObject.SetActive(false);
            delayCoroutine.Set(0.5f, DelayShowCancleBetter);
            delayCoroutine.Play();
        }

        /// <summary>
        /// 显示看牌按钮
        /// </summary>
        public void ShowLookCard()
        {
            // Makes the look button visible, enabled and white in one step. ShowEnableLookCard is
            // the greyed, disabled counterpart.
            btnLookCard.gameObject.SetActive(true);
            uibtnLookCard.isEnabled = true;
            SetButtonTextEnable(btnLookCard, true);
            ButtonEvent.ResetEffect();
        }

        public void HideLookCard()
        {
            btnLookCard.gameObject.SetActive(false);
        }
        public void ShowEnableLookCard()
        {
            btnLookCard.gameObject.SetActive(true);
            uibtnLookCard.isEnabled = false;
            SetButtonTextEnable(btnLookCard, false);
        }
        /// <summary>
        /// Sends "K0" and marks the look as pending until SetLookCardComplete runs.
        /// EnableUserTalkBtn(true) enables both colliders under the "lookfinish" key. Looking also
        /// turns auto-bet off and reports 0. SendPrepareMessageToServer is called directly here, so
        /// it must be assigned before the look button can be pressed.
        /// </summary>
        void LookCard()
        {
            PlayMouseSound();
            SendMsg("K0");
            IsLookCardComplete = false;
            EnableUserTalkBtn(true);
            SetAutoBetState(false);

            SendPrepareMessageToServer(0);
        }
        /// <summary>
        /// Greys and disables the look button once the press has finished.
        /// </summary>
        void LookCardFinish()
        {
            uibtnLookCard.isEnabled = false;
            SetButtonTextEnable(btnLookCard, false);
        }

        //设置成看牌完成状态
        public void SetLookCardComplete()
        {
            // Clears the pending look and releases the "lookfinish" key. The left collider stays
            // enabled if the "look" key is still held.
            IsLookCardComplete = true;
            EnableUserTalkBtn(false);
        }

        /// <summary>
        /// Runs after each bet. If the look button is still enabled, it holds the "look" lock for
        /// one second through a coroutine on Main.instance. Example: a bet at t=0 adds "look"; at
        /// t=1 "look" is removed, and the left collider turns off only if "lookfinish" is not also
        /// held.
        /// </summary>
        void CheckDelayShowLookCard()
        {
            if (uibtnLookCard.isEnabled)
            {
                EnableLeftBtn("look", true);
                Main.instance.StartCoroutine(DelayUnEnableBoxCollent());
            }
        }
        System.Collections.IEnumerator DelayUnEnableBoxCollent()
        {
            yield return new WaitForSeconds(1);
            EnableLeftBtn("look", false);
        }

        /// <summary>
        /// Each bet button sends its own code: big rise "K4", middle rise "K3", low rise "K2", call
        /// "K1" and all-in "K7". Each then applies the look lock and stops the timer.
        /// </summary>
        void RiseHeight()
        {
            PlayMouseSound();
            SendMsg("K4");
            CheckDelayShowLookCard();
            StopTimer();
        }
        void RiseMiddle()
        {
            PlayMouseSound();
            SendMsg("K3");
            CheckDelayShowLookCard();
            StopTimer();
        }
        void RiseLow()
        {
            PlayMouseSound();
            SendMsg("K2");
            CheckDelayShowLookCard();
            StopTimer();
        }
        void CallBet()
        {
            PlayMouseSound();
            SendMsg("K1");
            CheckDelayShowLookCard();
            StopTimer();
        }
        /// <summary>
        /// All-in also hides the look button, the fold button and the auto-bet toggle, before the
        /// timer is stopped.
        /// </summary>
        void Gzyz()
        {
            PlayMouseSound();
            SendMsg("K7");
            CheckDelayShowLookCard();
            HideLookCard();
            HideFold();
            HideAutoBet();

            StopTimer();
        }
        /// <summary>
        /// Shared finish step for all five bet buttons: raises HideOpeator, then slides the groups
        /// out and restores the alpha.
        /// </summary>
        void BetFinish()
        {
            ExecuteHideOpeator();
            CancleUi();
        }

        void PlayMouseSound()
        {
        }

        /// <summary>
        /// 设置自动下注重启的时候使用
        /// </summary>
        /// <param name="state"></param>
        public void SetAutoBetState(bool state)
        {
            // Sets the toggle from code, for example when auto-bet is restored. Turning it on also
            // shows the fold button in its disabled form.
            uiToggleAutoBet.value = state;
            SetAutoBetEffect(state);
            if (state)
            {
                ShowEnableFold();
            }
        }
        public void ShowAutoBet()
        {
            toggleAutoBet.gameObject.SetActive(true);
        }
        public void HideAutoBet()
        {
            // The value is cleared before hiding, so a hidden toggle never stays checked and
            // UserTalk will not place automatic bets.
            uiToggleAutoBet.value = false;
            SetAutoBetEffect(false);
            toggleAutoBet.gameObject.SetActive(false);
        }
        void SetAutoBetEffect(bool flag)
        {
            if (flag)
            {
                for (int i = 0; i < autoBetParticles.Length; i++)
                {
                    // Clear removes any particles left from an earlier activation before the
                    // effect objects are switched on again.
                    autoBetParticles[i].Clear();
                    autoBetParticles[i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < autoBetParticles.Length; i++)
                {
                    autoBetParticles[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 自动下注
        /// </summary>
        void AutoBet(GameObject g)
        {
            // The toggle value already reflects this click. If SendPrepareMessageToServer is
            // unassigned, only the effect changes; otherwise the code sent is 3 for on or 0 for
            // off. When switching off, CheckIsShowFold(false) is raised.
            bool value = uiToggleAutoBet.value;
            SetAutoBetEffect(value);
            if (SendPrepareMessageToServer != null)
            {
                if (value)
                {
                    SendPrepareMessageToServer(3);
                    ShowEnableFold();
                }
                else
                {
                    SendPrepareMessageToServer(0);
                    if (CheckIsShowFold != null)
                        CheckIsShowFold(value);
                }
            }
        }

        /// <summary>
        /// The code is dropped without any error if no handler is attached.
        /// </summary>
        void SendMsg(string msg)
        {
            if (SendMessageToServer != null)
                SendMessageToServer(msg);
        }

        void CancleUi()
        {
            HideAllOpeatorUi();
        }

        void StopTimer()
        {
            if (StopTalkTimer != null)
            {
                StopTalkTimer();
            }
        }

        void SetButtonTextColor(GameObject btn, bool IsPress)
        {
            // GetComponentsInChildren also returns components on the button object itself, so the
            // button's own sprite is tinted too.
            UILabel[] labels = btn.GetComponentsInChildren<UILabel>();
            UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < labels.Length; i++)
            {
                if (IsPress)
                    labels[i].color = pressColor;
                else
                    labels[i].color = white;
            }

            for (int i = 0; i < sprites.Length; i++)
            {
                if (IsPress)
                    sprites[i].color = pressColor;
                else
                    sprites[i].color = white;
            }
        }
        public void SetButtonTextEnable(Transform btn, bool state)
        {
            // Uses yOffset false, so only the label colours change and no label is moved.
            SetButtonTextEnable(btn, state, false);
        }
        /// <summary>
        /// Sets each label to white when enabled and grey when disabled. When yOffset is true, only
        /// children named "Label" move: y becomes 15 when enabled and 0 when disabled, with x and z
        /// kept. For example, a disabled call button has its Label at y 0 in grey.
        /// </summary>
        public void SetButtonTextEnable(Transform btn, bool state, bool yOffset)
        {
            UILabel[] labels = btn.gameObject.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < labels.Length; i++)
            {
                if (state == false)
                    labels[i].color = grey;
                else
                    labels[i].color = white;

                if (labels[i].name == "Label" && yOffset)
                {
                    Vector3 postion = labels[i].transform.localPosition;

                    if (state == true)
                    {
                        postion.y = 15;
                    }
                    else
                    {
                        postion.y = 0;
                    }
                    labels[i].transform.localPosition = postion;
                }
            }
        }
        //聚宝盆图片显示
        public void SetJuBaoPen(string name, string money)
        {
            // Enables all four JuBaoPen elements and writes the money text into the amount label.
            jbpSpriteAAA.enabled = true;
            jbpSpriteIcon.enabled = true;
            jbpLabelX.enabled = true;
            jbpLabelMoney.enabled = true;
            jbpLabelMoney.text = money;
        }
        /// <summary>
        /// 显示开始游戏
        /// </summary>
        public void ShowStartGame()
        {
            // Returns without showing the button after the player has folded in this round.
            if (IsClickFold)
                return;
            btnStart.gameObject.SetActive(true);
            ButtonEvent.ResetEffect();
        }
        public void HideStartGame()
        {
            btnStart.gameObject.SetActive(false);
        }

        System.Collections.IEnumerator DelayShowStartGame()
        {
            yield return new WaitForSeconds(1.0f);
            btnStart.gameObject.SetActive(true);
        }

        public void ShowToggleExit()
        {
            // ShowToggleExit and ShowButtonExit each show one exit control and hide the other, so
            // only one is visible at a time.
            btnExitGame.gameObject.SetActive(true);
            btnExit.gameObject.SetActive(false);
        }
        public void HideToggleExit()
        {
            // Unchecks the toggle before hiding it, so a hidden toggle does not keep an exit
            // request pending.
            uiToggleExit.value = false;
            btnExitGame.gameObject.SetActive(false);
        }
        public void ShowButtonExit()
        {
            btnExit.gameObject.SetActive(true);
            uiToggleExit.value = false;
            btnExitGame.gameObject.SetActive(false);
            ButtonEvent.ResetEffect();
        }

        /// <summary>
        /// Raises ModifyUiAlpha first and then sets every panel's alpha to a. Exactly 0.2f, the
        /// value UserTalk passes, also disables the paired UIButton and ButtonEvents and the
        /// auto-bet collider; any other value enables them again.
        /// </summary>
        public void ModifyAlpha(float a)
        {
            if (ModifyUiAlpha != null)
            {
                ModifyUiAlpha(a);
            }
            for (int i = 0; i < modifyAlpha.Length; i++)
            {
                modifyAlphaPanel[i].alpha = a;
                if (i < modifyAlphaButton.Length)
                {
                    UIButton uiButton = modifyAlphaButton[i];
                    // This is an exact float comparison, so only the 0.2f literal locks the
                    // controls; a value such as 0.19f is treated as a restore.
                    if (a == 0.2f)
                    {
                        uiButton.isEnabled = false;
                    }
                    else
                    {
                        uiButton.isEnabled = true;
                    }
                }
                if (i < modifyButtonEvent.Length)
                {
                    ButtonEvent btnEvent = this.modifyButtonEvent[i];
                    if (a == 0.2f)
                    {
                        btnEvent.isEnabled = false;
                    }
                    else
                    {
                        btnEvent.isEnabled = true;
                    }
                }
            }
            // When the alpha is restored, the auto-bet collider is turned back on and the button
            // effects are reset.
            if (a != 0.2f)
            {
                toggleAutoBet.GetComponent<BoxCollider>().enabled = true;
                ButtonEvent.ResetEffect();
            }
            else
            {
                // At 0.2f the auto-bet toggle's scale and alpha tweens are turned off as well. The
                // restore branch turns only the collider back on, not the tweens.
                toggleAutoBet.GetComponent<TweenScale>().enabled = false;
                toggleAutoBet.GetComponent<TweenAlpha>().enabled = false;
                toggleAutoBet.GetComponent<BoxCollider>().enabled = false;
            }
        }

        /// <summary>
        /// 玩家回合操作
        /// </summary>
        public void UserTalk(UserTalkData utd)
        {
            // Stores the data for the timer call at the end. Seat 0 is the local player; any other
            // seat only clears isSelfTalk and starts the timer.
            userTalkData = utd;
            currentTalkSeat = utd.Seat;
            if (utd.Seat == 0)
            {
                if (IsMatching)
                    return;
                isSelfTalk = true;
                //自动下注
                if (uiToggleAutoBet.value)
                {
                    HideAllOpeatorUi();
                    if (utd.RiseBetBigBtnEnable)
                    {
                        SendMsg("K4");
                        return;
                    }
                    if (utd.CallBetBtnEnable)
                    {
                        SendMsg("K1");
                        return;
                    }
                    if (utd.IsGuZhuYiZhi)
                    {
                        SendMsg("K7");
                        return;
                    }
                }

                //跟注按钮
                uibtnCallBet.isEnabled = utd.CallBetBtnEnable ? true : false;
                // Each bet button's enabled flag and its label colour and position follow the same
                // UserTalkData flag. With yOffset true, an enabled button's Label sits at y 15.
                SetButtonTextEnable(btnCallBet, utd.CallBetBtnEnable, true);
                //加注小按钮
                uibtnRiseLower.isEnabled = utd.RiseBetMinBtnEnable ? true : false;
                SetButtonTextEnable(btnRiseLower, utd.RiseBetMinBtnEnable, true);
                //加注中按钮
                uibtnRiseMiddle.isEnabled = utd.RiseBetMiddleBtnEnable ? true : false;
                SetButtonTextEnable(btnRiseMiddle, utd.RiseBetMiddleBtnEnable, true);

                //比牌按钮
                btnMatchCard.gameObject.SetActive(utd.BetterCardBtnEnable ? true : false);
                // The compare button's visibility and enabled state both follow
                // BetterCardBtnEnable, and ShowOpeatorUIFadeIn later relies on that enabled state.
                uibtnMatchCard.isEnabled = utd.BetterCardBtnEnable ? true : false;
                SetButtonTextEnable(btnMatchCard, utd.BetterCardBtnEnable, true);
                // A new turn always starts with the cancel-compare button hidden, whatever
                // happened in the previous turn.
                btnCancleBetter.gameObject.SetActive(false);
                //孤注一掷
                if (utd.IsGuZhuYiZhi)
                {
                    // When all-in is available it takes the big-rise slot. The big-rise button's
                    // enabled state is updated only in the other branch.
                    btnGzyz.gameObject.SetActive(true);
                    guZhuYiZhiEffece.SetActive(true);
                    btnRiseHeight.gameObject.SetActive(false);
                }
                else
                {
                    btnGzyz.gameObject.SetActive(false);
                    guZhuYiZhiEffece.SetActive(false);
                    btnRiseHeight.gameObject.SetActive(true);

                    //加注大按钮
                    uibtnRiseHeight.isEnabled = utd.RiseBetBigBtnEnable ? true : false;
                    SetButtonTextEnable(btnRiseHeight, utd.RiseBetBigBtnEnable, true);
                }

                // The amounts are written on every button whether or not it is enabled.
                LabelConvert.SetMoney(btnCallBet.gameObject, utd.CallBetCount.ToString());
                LabelConvert.SetMoney(btnRiseLower.gameObject, utd.RiseBetMinCount.ToString());
                LabelConvert.SetMoney(btnRiseMiddle.gameObject, utd.RiseBetMiddleCount.ToString());
                LabelConvert.SetMoney(btnRiseHeight.gameObject, utd.RiseBetBigCount.ToString());
                LabelConvert.SetMoney(btnMatchCard.gameObject, utd.BetterCardCount.ToString());

                // On the first talk every bet button reads as a plain bet; on later turns they
                // show call and raise-to wording.
                if (utd.IsFirstTalk)
                {
                    LabelConvert.SetLabelText(btnCallBet.gameObject, "下注");
                    LabelConvert.SetLabelText(btnRiseLower.gameObject, "下注");
                    LabelConvert.SetLabelText(btnRiseMiddle.gameObject, "下注");
                    LabelConvert.SetLabelText(btnRiseHeight.gameObject, "下注");
                }
                else
                {
                    LabelConvert.SetLabelText(btnCallBet.gameObject, "跟注");
                    LabelConvert.SetLabelText(btnRiseLower.gameObject, "加注到");
                    LabelConvert.SetLabelText(btnRiseMiddle.gameObject, "加注到");
                    LabelConvert.SetLabelText(btnRiseHeight.gameObject, "加注到");
                }

                ButtonEvent.ResetEffect();

                //以看过牌EnableUserTalkBtn
                if (!IsLookCardComplete)
                {
                    // If a look is still pending, the colliders are enabled again under
                    // "lookfinish"; SetLookCardComplete later releases them.
                    EnableUserTalkBtn(true);
                }

                //屏蔽界面显示操作界面
                ModifyAlpha(0.2f);
                // The surrounding UI is dimmed and locked first, and the operator groups then
                // slide in. The left group appears only when the compare button was enabled above.
                ShowOpeatorUIFadeIn();

            }//if(utd.Seat == 0)
            else
            {
                // Only isSelfTalk changes for other seats; the local buttons keep their last
                // state.
                isSelfTalk = false;
            }
            if (UserTalkTimer != null)
            {
                // Reports the seat and time from the stored data, for other seats and for seat-0
                // turns set up manually.
                UserTalkTimer(userTalkData.Seat, userTalkData.Time);
            }
        }//UserTalk End

        /// <summary>
        /// 玩家回合操作中，激活左右两侧操作按钮
        /// </summary>
        /// <param name="state">是否激活</param>
        public void EnableUserTalkBtn(bool state)
        {
            // The left collider goes through the lock under "lookfinish", while the right collider
            // is set directly with no lock.
            EnableLeftBtn("lookfinish", state);
            rightBoxColider.enabled = state;
        }

        /// <summary>
        /// 激活左侧按钮
        /// </summary>
        /// <param name="key">激活的按钮对应的key</param>
        /// <param name="state">是否激活</param>
        public void EnableLeftBtn(string key, bool state)
        {
            // Example: EnableLeftBtn("look", true) and then EnableLeftBtn("lookfinish", true)
            // leave two keys and the collider enabled. Adding a key that is already present
            // changes nothing.
            if (state)
            {
                if (!leftLock.ContainsKey(key))
                {
                    leftLock.Add(key, state);
                }
                leftBoxColider.enabled = state;
            }
            else
            {
                if (leftLock.ContainsKey(key))
                {
                    leftLock.Remove(key);
                }
                // Removing one key while another is held leaves the collider enabled. Removing a
                // key that was never added still turns the collider off if the set is empty.
                if (leftLock.Count == 0)
                {
                    leftBoxColider.enabled = state;
                }
            }

        }
        /// <summary>
        /// 继续游戏UI初始化
        /// </summary>
        public void ContinueGameInitUi()
        {
            // The delay is stopped first, so a scheduled cancel-compare button cannot appear after
            // the reset. The matching and fold flags are cleared so the next seat-0 UserTalk and
            // ShowStartGame behave normally.
            delayCoroutine.Stop();//延迟操作
            IsMatching = false;//点击过弃牌 已处于匹配桌状态中
            IsClickFold = false;//是否点击了弃牌

            if (autoBetParticles != null && autoBetParticles.Length > 0)
            {
                for (int i = 0; i < autoBetParticles.Length; i++)
                {
                    autoBetParticles[i].gameObject.SetActive(false);
                }
            }
            bottomBg.gameObject.SetActive(false);//下方按钮背景条
            //清空左侧按钮锁定记录
            leftLock.Clear();

            leftBoxColider.enabled = false;
            rightBoxColider.enabled = false;

            btnLookCard.gameObject.SetActive(false);
            btnFlodCard.gameObject.SetActive(false);
            btnStart.gameObject.SetActive(false);
            btnExit.gameObject.SetActive(false);
            //自动下注
            HideAutoBet();
            //左右边按钮
            HideOpeatorUI();
            // Restores full alpha and re-enables the Qy, exit and exit-toggle controls.
            // ModifyAlpha also re-enables the auto-bet collider, and the next line then hides the
            // toggle again.
            ModifyAlpha(1);
            toggleAutoBet.gameObject.SetActive(false);
            // Runs last and marks the look as complete; its EnableUserTalkBtn(false) also switches
            // the right collider off again.
            SetLookCardComplete();
        }
    }
}
