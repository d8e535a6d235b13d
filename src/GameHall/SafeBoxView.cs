/*
 * Runs a multi-panel safe-box window. InitView finds each sub-panel and its buttons under the
 * view's root, wires their callbacks, and SetPanelShow keeps one entry of _panel active at a time.
 * User input is checked locally (password and code lengths) and then passed on by raising the
 * public events. Callers push data back through DouDataInit, PangXieDataInit, the Show* methods
 * and the Error* methods. On the deposit and withdraw pages, the plus and minus buttons move whole
 * units between local copies of the carried and stored amounts and the input labels, and a
 * coroutine repeats the step while a button is held. A per-frame SetTime callback, added in
 * InitView and removed by DectroyUpdateEvent, drives the sixty-second verification-code countdown.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GameHall
{
    /// <summary>
    /// Holds references to the panels and buttons found in InitView, so InitView must have run
    /// before any Show*, *DataInit, Error* or step method touches them. Per-frame work comes from
    /// Main.updateEvent, and held-button repetition comes from coroutines started on Main.instance.
    /// </summary>
    public class SafeBoxView : ViewBase
    {
        /// <summary>
        /// Remembers a ShowUI call made before _view exists; InitView reads it once and activates
        /// the view.
        /// </summary>
        private bool _isShow = false;

        /// <summary>
        /// Static, so every instance shares it. S_Dou_Event and S_PangXie_Event set it, and
        /// DepositEvent and TakeEvent pass it along with the amount. It is separate from the
        /// instance field safetype, which only the *DataInit methods set and which picks the step
        /// size.
        /// </summary>
        public static int safeType = 0;//0 斗  1 螃蟹

        public delegate void ClosePanel();

        public delegate void S_PangxieBtnEvent();
        public delegate void S_DouBtnEvent();

        /// <summary>
        /// Deposit and take receive the amount as the label's text, not as a parsed number.
        /// </summary>
        public delegate void DepositBtnEvent(int safeType, string vaule);
        public delegate void TakeBtnEvent(int safeType, string vaule);

        public delegate void SubmCodeBtnEvent(string codevaule);
        public delegate void ForgetBtnEvent();

        public delegate void SetSecurityBtnEvent(string code);
        public delegate void GetverCodeBtnEvent();
        public delegate void BindingBtnEvent();

        public delegate void RP_NextBtnEvent(string code);
        public delegate void SetNewBankPswBtnEvent(string code);

        /// <summary>
        /// The button handlers below raise these events, and each raise is guarded by a null check,
        /// so with no subscriber the event is simply skipped.
        /// </summary>
        public event ClosePanel close;
        public event S_PangxieBtnEvent s_pangxie;
        public event S_DouBtnEvent s_dou;

        public event DepositBtnEvent deposit;
        public event TakeBtnEvent take;

        public event SubmCodeBtnEvent submit_security;
        public event ForgetBtnEvent forgetcode;

        public event SetSecurityBtnEvent setsecurity;
        public event GetverCodeBtnEvent getverification;

        public event BindingBtnEvent binding;

        public event RP_NextBtnEvent rpnext;
        public event SetNewBankPswBtnEvent determinebtn;


        /// <summary>
        /// baoxianx and suishen are working copies loaded by DouDataInit or PangXieDataInit. The
        /// step methods change them as amounts move to and from the input labels, and nothing in
        /// this class sends them outward.
        /// </summary>
        private int baoxianx;//保险箱金额
        private int suishen;//随身金额 

        /// <summary>
        /// Reassigned on every TakeReductionbtnEvent call to the unit times speed, e.g. 100000 * 2
        /// = 200000 for safetype 0.
        /// </summary>
        private int cankao;//参考保险箱存取的金额

        /// <summary>
        /// Maps each sub-panel's name to its Transform. SetPanelShow matches on these keys, so the
        /// strings passed to it must equal the ones added in InitView. Dictionary.Add throws on a
        /// duplicate key, so InitView can run only once per instance.
        /// </summary>
        public Dictionary<string, Transform> _panel = new Dictionary<string, Transform>();


        //保险箱容器
        private Transform SafeBoxPanel;
        //绑定界面容器
        private Transform BindingPenl;
        //选择币种容器
        private Transform SelectPenl;
        //存取界面容器
        private Transform ExtractStoragePenl;
        //找回密码界面容器
        private Transform RetrievePanel;
        //设置保险箱密码界面容器
        private Transform SetSecurityPanel;
        //设置保险箱新密码界面容器
        private Transform SetNewSecurityPanel;
        //输入保险箱的密码界面容器
        private Transform InputSecurityPanel;
        //输入验证码界面容器
        private Transform InputVerCodePanel;
        //成功界面容器
        private Transform SuccessfulPanel;
        //绑定界面
        private Transform BD_BindingBtn;
        private Transform BD_BackBtn;
        private Transform BD_CloseBtn;

        //选择币种的界面中的按钮
        private Transform SEL_S_DouBtn;
        private Transform SEL_S_PangxieBtn;
        private Transform SEL_CloseBtn;

        //存取界面
        private Transform ES_DepositPage;
        private Transform ES_TakePage;
        private Transform ES_CloseBtn;
        private Transform DeposiAddbtn;     //加按钮
        private Transform DeposiReductionbtn; //减按钮
        private Transform DeposiInput;      //输入
        private Transform Depositbtn;       //存
        private Transform DepositRemind;    //存取提示
        private Transform TakeAddbtn;       //加按钮
        private Transform TakeReductionbtn; //减按钮
        private Transform TakeInput;        //输入
        private Transform Takebtn;          //取
        private Transform TakeRemind;       //存取提示

        private Transform DepBK_text;//背景文字
        private Transform TakeBK_text;//背景文字
        private Transform DepositTab;
        private Transform TakeTab;
        private Transform ES_BackOffBtn;

        //找回密码界面
        private Transform RP_CloseBtn;
        private Transform RP_RetrieveInput;
        private Transform RP_NetBtn;
        private Transform RP_GetverCodebtnT;
        private Transform RP_GetverCodebtnF;
        private Transform RP_VerPrompt;     //验证码提示
        private Transform RP_BackOffBtn;    //返回按钮
        private Transform RP_ErrorBtn;      //错误提示

        //设置保险箱密码界面
        private Transform SS_Determinebtn;  //设置按钮
        private Transform SS_CloseBtn;      //关闭按钮
        private Transform SS_SetSecurityInput;//设置密码输入框
        private Transform SS_ErrorBtn;      //错误提示
        //设置保险箱新密码界面
        private Transform SNS_Determinebtn; //设置按钮
        private Transform SNS_CloseBtn;     //关闭按钮
        private Transform SNS_SetNewSecurityInput;//设置密码输入框
        private Transform SNS_ErrorBtn;     //错误提示

        //输入保险箱密码界面
        private Transform IS_Determinebtn;
        private Transform IS_CloseBtn;
        private Transform IS_Forgetbtn;
        private Transform IS_InputSecurityInput; //保险箱密码输入框
        private Transform IS_ErrorBtn;      //错误提示

        //输入验证码界面
        private Transform IV_CloseBtn;
        private Transform IV_VerPrompt;     //验证码提示
        private Transform IV_BackOff;       //返回按钮
        private Transform IV_GetverCodebtnT;
        private Transform IV_GetverCodebtnF;
        private Transform IV_InputVerCodeInput;//输入
        private Transform IV_Completebtn;   //确定按钮

        //成功界面
        private Transform SF_CloseBtn;
        private Transform SF_Tips;          //提示
        private Transform SF_OkBtn;         //OK按钮

        //长按事件
        private bool bReductionEvent;
        private bool bAddEvent;
        private int safetype = 0; //0斗 1螃蟹
        /// <summary>
        /// True while a plus or minus button is held. Release clears it, and so does any step
        /// method that greys a button, which ends the ExecutePress loop at its next check.
        /// </summary>
        private bool flag;
        /// <summary>
        /// Increases with each press, so only the loop of the latest press keeps running.
        /// </summary>
        private int pressId = 0;
        /// <summary>
        /// Chooses the step method SetAddCumulative calls: 1 deposit add, 2 deposit reduce, 3 take
        /// add, 4 take reduce. Each press handler sets it before starting the coroutine.
        /// </summary>
        private int Takeadd = 0;
        /// <summary>
        /// Step multiplier of the hold loop; it is reset to 0 on release.
        /// </summary>
        private int money = 0;

        /// <summary>
        /// lasttimer holds Time.time at the press and currtimer the time of the latest loop tick.
        /// Their difference decides when the hold loop switches to doubling steps.
        /// </summary>
        float currtimer;
        float lasttimer;

        public SafeBoxView(UIAsset asset) : base(asset)
        {

        }

        /// <summary>
        /// Every Find path here must exist in the prefab. Transform.Find returns null for a missing
        /// child, and the next .gameObject access then throws, which aborts the rest of this setup.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            // Every lookup below is made relative to this root, under its SafeBoxPanel child.
            SafeBoxPanel = _view.transform;

            BindingPenl = SafeBoxPanel.transform.Find("SafeBoxPanel/BindingPenl");
            _panel.Add("BindingPenl", BindingPenl);

            BD_BindingBtn = BindingPenl.Find("BindingBtn");
            // The tween-finish handlers registered throughout take a GameObject argument, and none
            // of them reads it.
            EffectButtonEvent.Get(BD_BindingBtn.gameObject).SetTarget(BD_BindingBtn.gameObject, BD_BindingBtn.gameObject);
            EffectButtonEvent.Get(BD_BindingBtn.gameObject).SetPlayTweenFinishCallBackWithObj(BindingEvent);

            BD_BackBtn = BindingPenl.Find("BackBtn");
            EffectButtonEvent.Get(BD_BackBtn.gameObject).SetTarget(BD_BackBtn.gameObject, BD_BackBtn.gameObject);
            EffectButtonEvent.Get(BD_BackBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            // Close and back buttons turn IsPressTruePlaySound off; the action buttons leave it at
            // its default.
            EffectButtonEvent.Get(BD_BackBtn.gameObject).IsPressTruePlaySound = false;

            BD_CloseBtn = BindingPenl.Find("CloseBtn");
            EffectButtonEvent.Get(BD_CloseBtn.gameObject).SetTarget(BD_CloseBtn.gameObject);
            EffectButtonEvent.Get(BD_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(BD_CloseBtn.gameObject).IsPressTruePlaySound = false;

            SelectPenl = SafeBoxPanel.transform.Find("SafeBoxPanel/SelectPenl");
            _panel.Add("SelectPenl", SelectPenl);

            SEL_S_DouBtn = SelectPenl.Find("S_DouBtn");
            EffectButtonEvent.Get(SEL_S_DouBtn.gameObject).SetTarget(SEL_S_DouBtn.gameObject, SEL_S_DouBtn.gameObject);
            EffectButtonEvent.Get(SEL_S_DouBtn.gameObject).SetPlayTweenFinishCallBackWithObj(S_Dou_Event);

            SEL_S_PangxieBtn = SelectPenl.Find("S_PangxieBtn");
            EffectButtonEvent.Get(SEL_S_PangxieBtn.gameObject).SetTarget(SEL_S_PangxieBtn.gameObject, SEL_S_PangxieBtn.gameObject);
            EffectButtonEvent.Get(SEL_S_PangxieBtn.gameObject).SetPlayTweenFinishCallBackWithObj(S_PangXie_Event);

            SEL_CloseBtn = SelectPenl.Find("CloseBtn");
            EffectButtonEvent.Get(SEL_CloseBtn.gameObject).SetTarget(SEL_CloseBtn.gameObject);
            EffectButtonEvent.Get(SEL_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(SEL_CloseBtn.gameObject).IsPressTruePlaySound = false;

            ExtractStoragePenl = SafeBoxPanel.transform.Find("SafeBoxPanel/ExtractStoragePenl");
            _panel.Add("ExtractStoragePenl", ExtractStoragePenl);

            ES_DepositPage = ExtractStoragePenl.Find("DepositPage");
            ES_TakePage = ExtractStoragePenl.Find("TakePage");

            ES_CloseBtn = ExtractStoragePenl.Find("CloseBtn");
            EffectButtonEvent.Get(ES_CloseBtn.gameObject).SetTarget(ES_CloseBtn.gameObject);
            EffectButtonEvent.Get(ES_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(ES_CloseBtn.gameObject).IsPressTruePlaySound = false;

            ES_BackOffBtn = ExtractStoragePenl.Find("BackOff");
            EffectButtonEvent.Get(ES_BackOffBtn.gameObject).SetTarget(ES_BackOffBtn.gameObject);
            EffectButtonEvent.Get(ES_BackOffBtn.gameObject).SetPlayTweenFinishCallBackWithObj(BackOff_SelectPenl);
            EffectButtonEvent.Get(ES_BackOffBtn.gameObject).IsPressTruePlaySound = false;

            DeposiAddbtn = ES_DepositPage.Find("Addbtn");
            EffectButtonEvent.Get(DeposiAddbtn.gameObject).SetTarget(DeposiAddbtn.gameObject);
            // Plus and minus buttons use SetPressCallBackBool instead of the tween callback. They
            // therefore receive both press (true) and release (false), which the hold-to-repeat
            // logic in DeposiAdd and the other three handlers needs.
            EffectButtonEvent.Get(DeposiAddbtn.gameObject).SetPressCallBackBool(DeposiAdd);

            DeposiReductionbtn = ES_DepositPage.Find("Reductionbtn");
            EffectButtonEvent.Get(DeposiReductionbtn.gameObject).SetTarget(DeposiReductionbtn.gameObject);
            EffectButtonEvent.Get(DeposiReductionbtn.gameObject).SetPressCallBackBool(DeposiReduction);

            DeposiInput = ES_DepositPage.Find("DeposiInput");

            Depositbtn = ES_DepositPage.Find("Depositbtn");
            EffectButtonEvent.Get(Depositbtn.gameObject).SetTarget(Depositbtn.gameObject, Depositbtn.gameObject);
            EffectButtonEvent.Get(Depositbtn.gameObject).SetPlayTweenFinishCallBackWithObj(DepositEvent);

            DepositRemind = ES_DepositPage.Find("Remind");
            DepositTab = ExtractStoragePenl.Find("Table/Deposit");

            TakeAddbtn = ES_TakePage.Find("Addbtn");
            EffectButtonEvent.Get(TakeAddbtn.gameObject).SetTarget(TakeAddbtn.gameObject);
            EffectButtonEvent.Get(TakeAddbtn.gameObject).SetPressCallBackBool(TakeAdd);

            TakeReductionbtn = ES_TakePage.Find("Reductionbtn");
            EffectButtonEvent.Get(TakeReductionbtn.gameObject).SetTarget(TakeReductionbtn.gameObject);
            EffectButtonEvent.Get(TakeReductionbtn.gameObject).SetPressCallBackBool(TakeReduction);

            TakeInput = ES_TakePage.Find("TakeInput");

            Takebtn = ES_TakePage.Find("Takebtn");
            EffectButtonEvent.Get(Takebtn.gameObject).SetTarget(Takebtn.gameObject, Takebtn.gameObject);
            EffectButtonEvent.Get(Takebtn.gameObject).SetPlayTweenFinishCallBackWithObj(TakeEvent);

            TakeRemind = ES_TakePage.Find("Remind");
            TakeTab = ExtractStoragePenl.Find("Table/Take");


            RetrievePanel = SafeBoxPanel.transform.Find("SafeBoxPanel/RetrievePanel");
            _panel.Add("RetrievePanel", RetrievePanel);
            RP_CloseBtn = RetrievePanel.Find("CloseBtn");
            EffectButtonEvent.Get(RP_CloseBtn.gameObject).SetTarget(RP_CloseBtn.gameObject);
            EffectButtonEvent.Get(RP_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(RP_CloseBtn.gameObject).IsPressTruePlaySound = false;

            RP_BackOffBtn = RetrievePanel.Find("BackOff");
            EffectButtonEvent.Get(RP_BackOffBtn.gameObject).SetTarget(RP_BackOffBtn.gameObject);
            EffectButtonEvent.Get(RP_BackOffBtn.gameObject).SetPlayTweenFinishCallBackWithObj(BackOff_ExtractStoragePenl);
            EffectButtonEvent.Get(RP_BackOffBtn.gameObject).IsPressTruePlaySound = false;

            RP_RetrieveInput = RetrievePanel.Find("RetrieveInput");
            // NGUI's UIEventListener.onSelect reports true when the field gains focus and false
            // when focus leaves. The *_OnValueChange handlers validate only in the false case.
            UIEventListener.Get(RP_RetrieveInput.gameObject).onSelect += RP_SetInput_OnValueChange;


            RP_NetBtn = RetrievePanel.Find("NetBtn");
            EffectButtonEvent.Get(RP_NetBtn.gameObject).SetTarget(RP_NetBtn.gameObject, RP_NetBtn.gameObject);
            EffectButtonEvent.Get(RP_NetBtn.gameObject).SetPlayTweenFinishCallBackWithObj(RP_NextEvent);

            RP_GetverCodebtnT = RetrievePanel.Find("GetverCodebtnT");
            EffectButtonEvent.Get(RP_GetverCodebtnT.gameObject).SetTarget(RP_GetverCodebtnT.gameObject, RP_GetverCodebtnT.gameObject);
            EffectButtonEvent.Get(RP_GetverCodebtnT.gameObject).SetPlayTweenFinishCallBackWithObj(GetverCodeEvent);
            RP_ErrorBtn = RetrievePanel.Find("Error");
            RP_GetverCodebtnF = RetrievePanel.Find("GetverCodebtnF");
            RP_VerPrompt = RetrievePanel.Find("VerPrompt");


            SetSecurityPanel = SafeBoxPanel.transform.Find("SafeBoxPanel/SetSecurityPanel");
            _panel.Add("SetSecurityPanel", SetSecurityPanel);
            SS_Determinebtn = SetSecurityPanel.Find("Determinebtn");
            EffectButtonEvent.Get(SS_Determinebtn.gameObject).SetTarget(SS_Determinebtn.gameObject, SS_Determinebtn.gameObject);
            EffectButtonEvent.Get(SS_Determinebtn.gameObject).SetPlayTweenFinishCallBackWithObj(SetSecurityEvent);
            SS_CloseBtn = SetSecurityPanel.Find("CloseBtn");
            EffectButtonEvent.Get(SS_CloseBtn.gameObject).SetTarget(SS_CloseBtn.gameObject);
            // Closing the set-password panel does not close the window directly; it opens a
            // confirmation alert through ShwoAlertInfo.
            EffectButtonEvent.Get(SS_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(ShwoAlertInfo);
            EffectButtonEvent.Get(SS_CloseBtn.gameObject).IsPressTruePlaySound = false;

            SS_SetSecurityInput = SetSecurityPanel.Find("SetSecurityPanelInput");
            UIEventListener.Get(SS_SetSecurityInput.gameObject).onSelect += SS_SetSecurityInput_OnValueChange;
            SS_ErrorBtn = SetSecurityPanel.Find("Error");

            SetNewSecurityPanel = SafeBoxPanel.transform.Find("SafeBoxPanel/SetNewSecurityPanel");
            _panel.Add("SetNewSecurityPanel", SetNewSecurityPanel);
            SNS_Determinebtn = SetNewSecurityPanel.Find("Determinebtn");
            EffectButtonEvent.Get(SNS_Determinebtn.gameObject).SetTarget(SNS_Determinebtn.gameObject, SNS_Determinebtn.gameObject);
            EffectButtonEvent.Get(SNS_Determinebtn.gameObject).SetPlayTweenFinishCallBackWithObj(SetNewBankPswEvent);

            SNS_CloseBtn = SetNewSecurityPanel.Find("CloseBtn");
            EffectButtonEvent.Get(SNS_CloseBtn.gameObject).SetTarget(SNS_CloseBtn.gameObject);
            EffectButtonEvent.Get(SNS_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(ShwoAlertInfo);
            EffectButtonEvent.Get(SNS_CloseBtn.gameObject).IsPressTruePlaySound = false;
            SNS_SetNewSecurityInput = SetNewSecurityPanel.Find("SetNewSecurityInput");
            UIEventListener.Get(SNS_SetNewSecurityInput.gameObject).onSelect += SNS_SetNewSecurityInput_OnValueChange;
            SNS_ErrorBtn = SetNewSecurityPanel.Find("Error");


            InputSecurityPanel = SafeBoxPanel.transform.Find("SafeBoxPanel/InputSecurityPanel");
            _panel.Add("InputSecurityPanel", InputSecurityPanel);
            IS_Determinebtn = InputSecurityPanel.Find("Determinebtn");
            EffectButtonEvent.Get(IS_Determinebtn.gameObject).SetTarget(IS_Determinebtn.gameObject, IS_Determinebtn.gameObject);
            EffectButtonEvent.Get(IS_Determinebtn.gameObject).SetPlayTweenFinishCallBackWithObj(SubmitInputSecurityCodeEvent);

            IS_CloseBtn = InputSecurityPanel.Find("CloseBtn");
            UIEventListener.Get(IS_CloseBtn.gameObject).onClick += CloseEvent;
            EffectButtonEvent.Get(IS_CloseBtn.gameObject).SetTarget(IS_CloseBtn.gameObject);
            EffectButtonEvent.Get(IS_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(IS_CloseBtn.gameObject).IsPressTruePlaySound = false;


            IS_Forgetbtn = InputSecurityPanel.Find("Forgetbtn");
            EffectButtonEvent.Get(IS_Forgetbtn.gameObject).SetTarget(IS_Forgetbtn.gameObject, IS_Forgetbtn.gameObject);
            EffectButtonEvent.Get(IS_Forgetbtn.gameObject).SetPlayTweenFinishCallBackWithObj(ForgetCoedEvent);
            IS_ErrorBtn = InputSecurityPanel.Find("Error");
            IS_InputSecurityInput = InputSecurityPanel.Find("InputSecurityInput");
            UIEventListener.Get(IS_InputSecurityInput.gameObject).onSelect += SecurityInput_OnValueChange;


            InputVerCodePanel = SafeBoxPanel.transform.Find("SafeBoxPanel/InputVerCodePanel");
            _panel.Add("InputVerCodePanel", InputVerCodePanel);
            IV_CloseBtn = InputVerCodePanel.Find("CloseBtn");
            EffectButtonEvent.Get(IV_CloseBtn.gameObject).SetTarget(IV_CloseBtn.gameObject);
            EffectButtonEvent.Get(IV_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(IV_CloseBtn.gameObject).IsPressTruePlaySound = false;
            IV_VerPrompt = InputVerCodePanel.Find("VerPrompt");
            IV_BackOff = InputVerCodePanel.Find("BackOff");

            IV_GetverCodebtnT = InputVerCodePanel.Find("GetverCodebtnT");
            IV_GetverCodebtnF = InputVerCodePanel.Find("GetverCodebtnF");
            IV_InputVerCodeInput = InputVerCodePanel.Find("InputVerCodeInput");
            IV_Completebtn = InputVerCodePanel.Find("Completebtn");

            SuccessfulPanel = SafeBoxPanel.transform.Find("SafeBoxPanel/SuccessfulPanel");
            _panel.Add("SuccessfulPanel", SuccessfulPanel);
            SF_CloseBtn = SuccessfulPanel.Find("CloseBtn");
            EffectButtonEvent.Get(SF_CloseBtn.gameObject).SetTarget(SF_CloseBtn.gameObject);
            EffectButtonEvent.Get(SF_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseEvent);
            EffectButtonEvent.Get(SF_CloseBtn.gameObject).IsPressTruePlaySound = false;
            SF_Tips = SuccessfulPanel.Find("Tips");
            SF_OkBtn = SuccessfulPanel.Find("OK");
            // The OK button of the success panel closes the whole window through CloseEvent.
            UIEventListener.Get(SF_OkBtn.gameObject).onClick += CloseEvent;

            // ShowUI may have run before the view was built; the flag it left is honoured here.
            if (_isShow)
            {
                _view.SetActive(true);
            }

            // SetTime now runs every frame until DectroyUpdateEvent removes it. CloseEvent does
            // that just before raising close.
            Main.updateEvent += SetTime;
            // Locks UIMask under the key "SafeBoxMediator" with the argument 20.
            UIMask.Instance.Lock("SafeBoxMediator", 20);
        }
        /// <summary>
        /// Removing a delegate that is not subscribed has no effect in C#, so calling this twice is
        /// harmless.
        /// </summary>
        public void DectroyUpdateEvent()
        {
            Main.updateEvent -= SetTime;
        }
        /// <summary>
        /// If _view does not exist yet, the request is deferred through _isShow to InitView;
        /// otherwise the view is activated at once.
        /// </summary>
        public void ShowUI()
        {
            if (_view == null)
            {
                _isShow = true;
            }
            else
            {
                _view.SetActive(true);
            }
        }

        /// <summary>
        /// Hides all four error tips, then activates the panel whose key equals panelname and
        /// deactivates every other entry in _panel. An unknown name therefore hides all of them.
        /// For example, SetPanelShow("SelectPenl") leaves only SelectPenl active.
        /// </summary>
        public void SetPanelShow(string panelname)
        {
            SetErrorClose();
            foreach (var item in _panel)
            {
                if (item.Key == panelname)
                {
                    item.Value.gameObject.SetActive(true);
                }
                else
                {
                    item.Value.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        void CloseEvent(GameObject go)
        {
            // The SetTime callback is removed and close is raised only when close has a
            // subscriber; otherwise nothing changes.
            if (close != null)
            {
                DectroyUpdateEvent();
                close();
            }
        }

        /// <summary>
        /// Callback for one choice of the close-confirmation alert. It restarts InputMng for
        /// "SafeBoxMediator", registers SS_CloseBtn with ShwoAlertInfo again, then closes the
        /// window through CloseEvent.
        /// </summary>
        void CloseTip()
        {
            InputMng.instance.Start("SafeBoxMediator");
            InputMng.instance.Add(SS_CloseBtn.gameObject, ShwoAlertInfo);

            CloseEvent(null);
        }

        /// <summary>
        /// Builds an AlertInfo with two text IDs, two button labels and the callbacks CloseTip and
        /// CloseAlertInfo, and sends it as the "AlertMediatorshow message" notification. It then
        /// stops InputMng for "SafeBoxMediator" while the alert is up; both callbacks start it
        /// again.
        /// </summary>
        void ShwoAlertInfo(GameObject go)
        {
            GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("100060"), "放弃", "再想想", CloseTip, CloseAlertInfo, BtnColor.red, BtnColor.green, false));

            InputMng.instance.Stop("SafeBoxMediator");
        }    

        /// <summary>
        /// The other alert callback: it restarts InputMng and registers SNS_CloseBtn with
        /// ShwoAlertInfo, leaving the window open.
        /// </summary>
        void CloseAlertInfo()
        {
            InputMng.instance.Start("SafeBoxMediator");
            InputMng.instance.Add(SNS_CloseBtn.gameObject, ShwoAlertInfo);
        }
        /// <summary>
        /// 确认按钮
        /// </summary>
        void BindingEvent(GameObject go)
        {
            if (binding != null)
            {
                binding();
            }
        }

        /// <summary>
        /// Sends the entered password only when its length is 6 to 12 inclusive, and hides the
        /// error tip when it does. For example, 5 or 13 characters show text 100038 instead.
        /// Nothing at all happens while submit_security has no subscriber.
        /// </summary>
        void SubmitInputSecurityCodeEvent(GameObject go)
        {
            if (submit_security != null)
            {
                if (IS_InputSecurityInput.gameObject.GetComponent<UIInput>().value.Length >= 6 && IS_InputSecurityInput.gameObject.GetComponent<UIInput>().value.Length <= 12)
                {
                    submit_security(IS_InputSecurityInput.gameObject.GetComponent<UIInput>().value);
                    IS_ErrorBtn.gameObject.SetActive(false);
                    return;
                }
                else
                {
                    ErrorIS(TextManager.Instance.GetByID("100038"));
                }

            }

        }
        /// <summary>
        /// Gaining focus clears the error tip and its text. Losing focus with an empty field shows
        /// text 100038; any other value clears the tip. Only emptiness is checked here, while
        /// length is checked on submit.
        /// </summary>
        void SecurityInput_OnValueChange(GameObject go, bool state)
        {
            if (state)
            {
                IS_ErrorBtn.gameObject.SetActive(false);
                IS_ErrorBtn.Find("text").GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                if (IS_InputSecurityInput.GetComponent<UIInput>().value == string.Empty)
                {
                    IS_ErrorBtn.gameObject.SetActive(true);
                    ErrorIS(TextManager.Instance.GetByID("100038"));
                }
                else
                {
                    IS_ErrorBtn.gameObject.SetActive(false);
                    IS_ErrorBtn.Find("text").GetComponent<UILabel>().text = string.Empty;
                }

            }
        }

        /// <summary>
        /// Same focus pattern for the set-password field, but gaining focus only hides the tip and
        /// leaves its text. The empty-field text ID here differs from the one SetSecurityEvent
        /// shows for a bad length.
        /// </summary>
        void SS_SetSecurityInput_OnValueChange(GameObject go, bool state)
        {
            if (state)
            {
                SS_ErrorBtn.gameObject.SetActive(false);
            }
            else
            {
                if (SS_SetSecurityInput.GetComponent<UIInput>().value == string.Empty)
                {
                    SS_ErrorBtn.gameObject.SetActive(true);
                    ErrorSS(TextManager.Instance.GetByID("100054VerPrompt"));
                }
                else
                {
                    SS_ErrorBtn.gameObject.SetActive(false);
                    SS_ErrorBtn.Find("text").GetComponent<UILabel>().text = string.Empty;
                }
            }
        }
        /// <summary>
        /// Same focus pattern for the new-password field, using text 100053, the same ID
        /// SetNewBankPswEvent shows for a bad length.
        /// </summary>
        void SNS_SetNewSecurityInput_OnValueChange(GameObject go, bool state)
        {
            if (state)
            {
                SNS_ErrorBtn.gameObject.SetActive(false);
            }
            else
            {
                if (SNS_SetNewSecurityInput.GetComponent<UIInput>().value == string.Empty)
                {
                    SNS_ErrorBtn.gameObject.SetActive(true);
                    ErrorSNS(TextManager.Instance.GetByID("100053"));
                }
                else
                {
                    SNS_ErrorBtn.gameObject.SetActive(false);
                    SNS_ErrorBtn.Find("text").GetComponent<UILabel>().text = string.Empty;
                }
            }
        }
        /// <summary>
        /// Same focus pattern for the retrieve-code field, using text 100049, the same ID
        /// RP_NextEvent shows for a wrong length.
        /// </summary>
        void RP_SetInput_OnValueChange(GameObject go, bool state)
        {
            if (state)
            {
                RP_ErrorBtn.gameObject.SetActive(false);
            }
            else
            {
                if (RP_RetrieveInput.GetComponent<UIInput>().value == string.Empty)
                {
                    RP_ErrorBtn.gameObject.SetActive(true);
                    ErrorRP(TextManager.Instance.GetByID("100049"));
                }
                else
                {
                    RP_ErrorBtn.gameObject.SetActive(false);
                    RP_ErrorBtn.Find("text").GetComponent<UILabel>().text = string.Empty;
                }
            }
        }

        /// <summary>
        /// 回退事件
        /// </summary>
        void BackOff_ExtractStoragePenl(GameObject go)
        {
            // Returns to the deposit/withdraw panel without reloading its amounts.
            SetPanelShow("ExtractStoragePenl");
        }

        /// <summary>
        /// Returns to currency selection. suishen, baoxianx and the label totals keep their values
        /// until the next *DataInit or InitUI.
        /// </summary>
        void BackOff_SelectPenl(GameObject go)
        {
            SetPanelShow("SelectPenl");
        }

        /// <summary>
        /// 斗币按钮事件
        /// </summary>
        void S_Dou_Event(GameObject go)
        {
            // The safe opens only when the player's IsSetBoxPwd is true; otherwise the
            // set-password panel is shown with SS_CloseBtn registered to ShwoAlertInfo. With a
            // password set, the steps run in order: store 0 in safeType, raise s_dou, reset the
            // totals through InitUI, then register the back button. If s_dou has no subscriber,
            // nothing happens. PlayerProxy is fetched by name and cast with as, so a missing proxy
            // makes the MyInfo access throw.
            PlayerProxy PlayerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player MyInfo = PlayerProxy.MyInfo;
            if (MyInfo.IsSetBoxPwd)
            {
                if (s_dou != null)
                {
                    safeType = 0;
                    s_dou();
                    InitUI();
                    InputMng.instance.Add(ES_BackOffBtn.gameObject, BackOff_SelectPenl);
                    return;
                }
            }
            else
            {
                InputMng.instance.Add(SS_CloseBtn.gameObject, ShwoAlertInfo);
                SetPanelShow("SetSecurityPanel");
            }
        }
        /// <summary>
        /// 螃蟹
        /// </summary>
        void S_PangXie_Event(GameObject go)
        {
            // Mirror of S_Dou_Event that stores 1 in safeType and raises s_pangxie. Without a
            // password, it shows the panel before registering SS_CloseBtn.
            PlayerProxy PlayerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player MyInfo = PlayerProxy.MyInfo;
            if (MyInfo.IsSetBoxPwd)
            {
                if (s_pangxie != null)
                {
                    safeType = 1;
                    s_pangxie();
                    InitUI();
                    InputMng.instance.Add(ES_BackOffBtn.gameObject, BackOff_SelectPenl);
                    return;
                }
            }
            else
            {
                SetPanelShow("SetSecurityPanel");
                InputMng.instance.Add(SS_CloseBtn.gameObject, ShwoAlertInfo);
            }

        }

        /// <summary>
        /// Only raises getverification. The countdown starts when GetRetrieveInfo or
        /// GetverCodecountdown is called.
        /// </summary>
        void GetverCodeEvent(GameObject go)
        {
            if (getverification != null)
            {
                getverification();
            }
        }

        /// <summary>
        /// Accepts exactly 4 characters. For example, "123" or "12345" show text 100049 and nothing
        /// is sent.
        /// </summary>
        void RP_NextEvent(GameObject go)
        {
            if (rpnext != null)
            {
                if (RP_RetrieveInput.GetComponent<UIInput>().value.Length == 4)
                {
                    rpnext(RP_RetrieveInput.GetComponent<UIInput>().value);
                }
                else
                {
                    ErrorRP(TextManager.Instance.GetByID("100049"));
                    errortimer = 0;
                }
            }
        }

        /// <summary>
        /// Uses the same 6-to-12 length rule as the password submit: 12 characters pass, while 13
        /// show text 100053.
        /// </summary>
        void SetNewBankPswEvent(GameObject go)
        {
            if (determinebtn != null)
            {
                if (SNS_SetNewSecurityInput.gameObject.GetComponent<UIInput>().value.Length >= 6 && SNS_SetNewSecurityInput.gameObject.GetComponent<UIInput>().value.Length <= 12)
                {
                    determinebtn(SNS_SetNewSecurityInput.gameObject.GetComponent<UIInput>().value);
                }
                else
                {
                    ErrorSNS(TextManager.Instance.GetByID("100053"));
                }
            }
        }
        /// <summary>
        /// 取
        /// </summary>
        void TakeEvent(GameObject go)
        {
            // Registers IS_CloseBtn with CloseEvent, raises take with safeType and the withdraw
            // label text, then copies that same text into SafeBoxProxy.extractvalue. The amount is
            // sent as an unparsed string.
            if (take != null)
            {
                InputMng.instance.Add(IS_CloseBtn.gameObject, CloseEvent);
                take(safeType, TakeInput.Find("Label").GetComponent<UILabel>().text);
                SafeBoxProxy.extractvalue = TakeInput.Find("Label").GetComponent<UILabel>().text;
            }
        }
        /// <summary>
        /// 存
        /// </summary>
        void DepositEvent(GameObject go)
        {
            // The text sent is whatever the plus and minus buttons left in the label, or "0" right
            // after InitUI.
            if (deposit != null)
            {
                deposit(safeType, DeposiInput.Find("Label").GetComponent<UILabel>().text);
            }
        }

        void SetSecurityEvent(GameObject go)
        {
            if (setsecurity != null)
            {
                // Accepts lengths 6 to 12 inclusive; outside that range, text 100016 is shown.
                if (SS_SetSecurityInput.GetComponent<UIInput>().value.Length <= 12 && SS_SetSecurityInput.GetComponent<UIInput>().value.Length >= 6)
                {
                    setsecurity(SS_SetSecurityInput.GetComponent<UIInput>().value);
                }
                else
                {
                    ErrorSS(TextManager.Instance.GetByID("100016"));
                }
            }
        }

        /// <summary>
        /// Registers RP_BackOffBtn with BackOff_ExtractStoragePenl before raising forgetcode.
        /// </summary>
        void ForgetCoedEvent(GameObject go)
        {
            if (forgetcode != null)
            {
                InputMng.instance.Add(RP_BackOffBtn.gameObject, BackOff_ExtractStoragePenl);
                forgetcode();
            }
        }




        #region
        /// <summary>
        /// Moves carried currency into the deposit total. The step is one unit (100 for safetype 1,
        /// otherwise 100000) times speed. When less than a full step is carried, only whole units
        /// move and the remainder stays carried. Example with safetype 0, speed 4 and suishen
        /// 250000: the 400000 step exceeds suishen and 250000 / 100000 = 2, so donum = 250000 -
        /// 50000 = 200000. The label grows by 200000 and suishen becomes 50000, which greys the
        /// plus button.
        /// </summary>
        public void DeposiAddbtnEvent(int speed)
        {
            int donum = 0;
            int wandou = 0;
            string currency = string.Empty;
            if (safetype == 1)
            {
                wandou = 100;
                currency = "螃蟹";
            }
            else
            {
                wandou = 100000;
                currency = "快乐豆";
            }
            wandou *= speed;
            // Nothing is carried, so the label and buttons stay as they are.
            if (suishen == 0)
            {
                return;
            }

            if (suishen < wandou)
            {
                // With less than one unit carried, donum stays 0 and the label is rewritten
                // unchanged.
                if ((suishen / (safetype == 1 ? 100 : 100000)) > 0)
                {
                    donum = suishen - (suishen % (safetype == 1 ? 100 : 100000));
                    suishen = suishen - donum;
                }
            }
            else
            {
                donum = wandou;
                suishen = suishen - wandou;
            }
            // The label text is the running total, and int.Parse needs it to hold a plain integer,
            // such as the "0" InitUI writes.
            DeposiInput.Find("Label").GetComponent<UILabel>().text = (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) + donum).ToString();
            DepositRemind.gameObject.GetComponent<UILabel>().text = "[888888]随身携带的 :[11ff11][108801]" + FN(suishen.ToString()) + " " + currency;
            SetBtnColor(true, Depositbtn);
            // Minus is enabled when the new total is at least the amount just added.
            if (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) < donum)
            {
                DeposiReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
                DeposiReductionbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }
            else
            {
                DeposiReductionbtn.GetComponent<UISprite>().spriteName = "减号正常";
                DeposiReductionbtn.GetComponent<Collider>().enabled = true;
            }


            // With less than one unit left carried, plus is greyed and flag is cleared, which ends
            // a held press.
            if (suishen >= 0 && suishen < (safetype == 1 ? 100 : 100000))
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                DeposiAddbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }
            else
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                DeposiAddbtn.GetComponent<Collider>().enabled = true;
            }
        }

        /// <summary>
        /// Moves amount from the deposit total back to carried currency. It moves a full step of
        /// unit times speed when the total holds at least that much, otherwise everything left.
        /// Example with safetype 0, speed 1 and total 150000: the first call moves 100000 (total
        /// 50000), and the second moves the remaining 50000 (total 0), which greys both the deposit
        /// and minus buttons.
        /// </summary>
        public void DeposiReductionbtnEvent(int speed)
        {
            int donum = 0;
            int wandou = 0;
            string currency = string.Empty;
            if (safetype == 1)
            {
                wandou = 100;
                currency = "螃蟹";
            }
            else
            {
                wandou = 100000;
                currency = "快乐豆";
            }
            wandou = wandou * speed;
            // An empty total returns at once without touching any button.
            if (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) == 0)
            {
                return;
            }
            if (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) < wandou)
            {
                // k is below the step here, so all of it goes back to suishen whatever the
                // safetype.
                int k = int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text);

                if (safetype == 1)
                {
                    if (k < wandou)
                    {
                        donum = k;
                        suishen = suishen + k;
                    }
                }
                else
                {
                    if (k < wandou)
                    {
                        donum = k;
                        suishen = suishen + k;
                    }
                }
            }
            else
            {
                donum = wandou;
                suishen = suishen + wandou;
            }
            DeposiInput.Find("Label").GetComponent<UILabel>().text = (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) - donum).ToString();
            DepositRemind.gameObject.GetComponent<UILabel>().text = "[888888]随身携带的 :[11ff11][108801]" + FN(suishen.ToString()) + " " + currency;
            // A zero total greys the deposit button so an empty amount cannot be sent; the same
            // test then greys minus and clears flag.
            if (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) <= 0)
            {
                SetBtnColor(false, Depositbtn);
            }
            if (int.Parse(DeposiInput.Find("Label").GetComponent<UILabel>().text) <= 0)
            {
                DeposiReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
                DeposiReductionbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }
            else
            {
                DeposiReductionbtn.GetComponent<UISprite>().spriteName = "减号正常";
                DeposiReductionbtn.GetComponent<Collider>().enabled = true;
            }

            // Plus stays enabled only while suishen covers the current scaled step; for example,
            // speed 4 with safetype 1 needs at least 400.
            if (suishen >= wandou)
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                DeposiAddbtn.GetComponent<Collider>().enabled = true;
            }
            else
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                DeposiAddbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }

        }


        /// <summary>
        /// Moves stored currency into the withdraw total in steps of unit times speed. Unlike the
        /// deposit side, when less than a step remains, the whole remainder moves, not just whole
        /// units. Example with safetype 0, speed 1 and baoxianx 250000: three calls add 100000,
        /// 100000 and 50000 and leave baoxianx at 0, which greys plus and clears flag.
        /// </summary>
        public void TakeAddbtnEvent(int speed)
        {
            int donum = 0;
            int wandou = 0;
            string currency = string.Empty;
            if (safetype == 1)
            {
                wandou = 100;
                currency = "螃蟹";
            }
            else
            {
                wandou = 100000;
                currency = "快乐豆";
            }
            wandou *= speed;
            if (baoxianx == 0)
            {
                return;
            }

            if (baoxianx < wandou)
            {
                donum = baoxianx;
                baoxianx = baoxianx - donum;
            }
            else
            {
                baoxianx = baoxianx - wandou;
                donum = wandou;
            }
            TakeInput.Find("Label").GetComponent<UILabel>().text = (int.Parse(TakeInput.Find("Label").GetComponent<UILabel>().text) + donum).ToString();
            TakeRemind.gameObject.GetComponent<UILabel>().text = "[888888]保险箱里的 :[11ff11][108801]" + FN(baoxianx.ToString()) + " " + currency;
            SetBtnColor(true, Takebtn);
            // Minus is enabled by the same rule as on the deposit side.
            if (int.Parse(TakeInput.Find("Label").GetComponent<UILabel>().text) < donum)
            {
                TakeReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
                TakeReductionbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }
            else
            {
                TakeReductionbtn.GetComponent<UISprite>().spriteName = "减号正常";
                TakeReductionbtn.GetComponent<Collider>().enabled = true;
            }

            // Plus greys as soon as nothing is stored, rather than below one unit as on the
            // deposit side.
            if (baoxianx <= 0)
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                TakeAddbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }
            else
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                TakeAddbtn.GetComponent<Collider>().enabled = true;
            }



        }

        /// <summary>
        /// Returns amount from the withdraw total to baoxianx. A total that is not a multiple of
        /// the unit first has its remainder removed, so later steps stay on unit boundaries.
        /// Otherwise a step of cankao (unit times speed) moves, or the whole total if that is
        /// smaller. Example with safetype 0, total 250000 and speed 1: the first call removes 50000
        /// (total 200000), and the next removes 100000.
        /// </summary>
        public void TakeReductionbtnEvent(int speed)//保险箱按钮事件
        {
            int donum = 0;

            string currency = string.Empty;
            if (safetype == 1)
            {
                cankao = 100;
                currency = "螃蟹";
            }
            else
            {
                cankao = 100000;
                currency = "快乐豆";
            }
            cankao = cankao * speed;
            int v = int.Parse(TakeInput.Find("Label").GetComponent<UILabel>().text);
            if (v == 0)
            {
                return;
            }

            // Remainder case: with safetype 1 and total 250, 250 % 100 = 50 goes back whatever the
            // speed.
            if ((v % (safetype == 1 ? 100 : 100000)) != 0)
            {
                donum = (v % (safetype == 1 ? 100 : 100000));
                baoxianx = baoxianx + donum;
            }
            else
            {
                // The total is a whole number of units here; if it is below the scaled step, all
                // of it goes back.
                if (v < cankao)
                {
                    if (safetype == 1)
                    {
                        if (v < cankao)
                        {
                            donum = v;
                            baoxianx = baoxianx + v;
                        }
                    }
                    else
                    {
                        if (v < cankao)
                        {
                            donum = v;
                            baoxianx = baoxianx + v;
                        }
                    }
                }
                else
                {
                    donum = cankao;
                    baoxianx = baoxianx + cankao;
                }
            }

            TakeInput.Find("Label").GetComponent<UILabel>().text = (int.Parse(TakeInput.Find("Label").GetComponent<UILabel>().text) - donum).ToString();
            TakeRemind.gameObject.GetComponent<UILabel>().text = "[888888]保险箱里的 :[11ff11][108801]" + FN(baoxianx.ToString()) + " " + currency;

            // A zero total greys the take button and then minus, as on the deposit side.
            if (int.Parse(TakeInput.Find("Label").GetComponent<UILabel>().text) <= 0)
            {
                SetBtnColor(false, Takebtn);
            }
            if (int.Parse(TakeInput.Find("Label").GetComponent<UILabel>().text) <= 0)
            {
                TakeReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
                TakeReductionbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }
            else
            {
                TakeReductionbtn.GetComponent<UISprite>().spriteName = "减号正常";
                TakeReductionbtn.GetComponent<Collider>().enabled = true;
            }

            // Any stored amount left re-enables plus.
            if (baoxianx > 0)
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                TakeAddbtn.GetComponent<Collider>().enabled = true;
            }
            else
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                TakeAddbtn.GetComponent<Collider>().enabled = false;
                flag = false;
            }

        }

        #endregion

        #region  页面显示
        /// <summary>
        /// 显示绑定界面
        /// </summary>
        public void ShowBindingPanel()
        {
            // Registers BD_CloseBtn with CloseEvent on InputMng, then shows the binding panel.
            InputMng.instance.Add(BD_CloseBtn.gameObject, CloseEvent);
            SetPanelShow("BindingPenl");
        }
        /// <summary>
        /// 显示币种选择
        /// </summary>

        public void ShowSelectPenl()
        {
            // Registers SEL_CloseBtn with CloseEvent, then shows the currency selection.
            InputMng.instance.Add(SEL_CloseBtn.gameObject, CloseEvent);
            SetPanelShow("SelectPenl");
        }

        /// <summary>
        /// 显示存取界面
        /// </summary>
        public void ShowExtractStoragePanel()
        {
            // Only switches panels. Amounts come from DouDataInit or PangXieDataInit, which call
            // this themselves.
            SetPanelShow("ExtractStoragePenl");
        }
        /// <summary>
        /// 显示找回密码界面
        /// </summary>
        public void ShowRetrievePanel()
        {
            // InitRetrievePanel runs after the switch: it clears the code field, shows the
            // get-code button and sets timer back to 0.
            SetPanelShow("RetrievePanel");
            InitRetrievePanel();

        }
        /// <summary>
        /// 显示设置保险箱密码界面
        /// </summary>
        public void ShowSetSecurityPanel()
        {
            // Clears the password field after switching, so a previous entry is not shown.
            SetPanelShow("SetSecurityPanel");
            InitSetsecurityPanel();
        }
        /// <summary>
        /// 显示设置保险箱新密码界面
        /// </summary>
        public void ShowSetNewSecurityPanel()
        {

            // SNS_CloseBtn is routed to ShwoAlertInfo, so closing this panel asks for confirmation
            // first.
            InputMng.instance.Add(SNS_CloseBtn.gameObject, ShwoAlertInfo);
            SetPanelShow("SetNewSecurityPanel");
        }
        /// <summary>
        /// 显示输入保险箱密码界面
        /// </summary>
        public void ShowInputSecurityPanel()
        {
            // Clears the password field and resets SafeBoxProxy.extractvalue to "0" before the
            // panel appears.
            InitISPanel();
            SetPanelShow("InputSecurityPanel");
        }
        /// <summary>
        /// 显示输入验证码界面
        /// </summary>
        public void ShowInputVerCodePanel()
        {
            SetPanelShow("InputVerCodePanel");
        }
        /// <summary>
        /// 显示成功界面
        /// </summary>
        public void ShowSuccessfulPanel()
        {
            // InitSuccessfulPanel calls this before writing the tip text.
            SetPanelShow("SuccessfulPanel");
        }
        #endregion


        #region 按斗界面数据初始化
        /// <summary>
        /// 按斗界面数据初始化
        /// </summary>
        public void DouDataInit(List<string> msg)
        {
            // Reads the carried amount from msg index 0 and the stored amount from index 2.
            // int.Parse throws on non-numeric text, and a list with fewer than 3 entries throws
            // ArgumentOutOfRangeException. Both minus buttons start greyed, which matches the zero
            // totals InitUI writes.
            ShowExtractStoragePanel();
            suishen = int.Parse(msg[0]);
            baoxianx = int.Parse(msg[2]);
            DeposiReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
            DeposiReductionbtn.GetComponent<Collider>().enabled = false;
            TakeReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
            TakeReductionbtn.GetComponent<Collider>().enabled = false;

            // Deposit plus needs at least one 100000 unit carried; for example, suishen 99999
            // greys it.
            if (suishen == 0 || suishen < 100000)
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                DeposiAddbtn.GetComponent<Collider>().enabled = false;
            }
            else
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                DeposiAddbtn.GetComponent<Collider>().enabled = true;
            }
            // Take plus needs any nonzero stored amount, which matches TakeAddbtnEvent taking the
            // whole remainder.
            if (baoxianx == 0)
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                TakeAddbtn.GetComponent<Collider>().enabled = false;
            }
            else
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                TakeAddbtn.GetComponent<Collider>().enabled = true;
            }
            // safetype is set after ShowExtractStoragePanel here but before it in PangXieDataInit.
            // SetPanelShow does not read it, so either order gives the same result.
            safetype = 0;
            // The deposit background text is cleared and then set, while the take background text
            // stays empty.
            ES_DepositPage.Find("BK/text").GetComponent<UILabel>().text = string.Empty;
            ES_TakePage.Find("BK/text").GetComponent<UILabel>().text = string.Empty;
            ES_DepositPage.Find("BK/text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("100027");
            // The remind labels show FN-formatted amounts, so 1234567 appears as "1,234,567".
            DepositRemind.gameObject.GetComponent<UILabel>().text = TextManager.Instance.GetByID("100023", FN(suishen.ToString()));
            TakeRemind.gameObject.GetComponent<UILabel>().text = "[888888]保险箱里的 :[108801]" + FN(baoxianx.ToString()) + " 快乐豆";
        }
        #endregion

        #region 按螃蟹界面数据初始化
        /// <summary>
        ///  按螃蟹界面数据初始化
        /// </summary>
        /// <param name="msg"></param>
        public void PangXieDataInit(List<string> msg)
        {
            // Same layout as DouDataInit with a unit of 100. It reads indexes 1 and 3, so msg
            // needs at least 4 entries.
            safetype = 1;
            ShowExtractStoragePanel();
            suishen = int.Parse(msg[1]);
            baoxianx = int.Parse(msg[3]);

            DeposiReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
            DeposiReductionbtn.GetComponent<Collider>().enabled = false;
            TakeReductionbtn.GetComponent<UISprite>().spriteName = "减号按下灰";
            TakeReductionbtn.GetComponent<Collider>().enabled = false;

            // Deposit plus needs at least 100 carried; for example, suishen 99 greys it.
            if (suishen == 0 || suishen < 100)
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                DeposiAddbtn.GetComponent<Collider>().enabled = false;
            }
            else
            {
                DeposiAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                DeposiAddbtn.GetComponent<Collider>().enabled = true;
            }
            if (baoxianx == 0)
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号按下灰";
                TakeAddbtn.GetComponent<Collider>().enabled = false;
            }
            else
            {
                TakeAddbtn.GetComponent<UISprite>().spriteName = "加号正常";
                TakeAddbtn.GetComponent<Collider>().enabled = true;
            }

            ES_TakePage.Find("BK/text").GetComponent<UILabel>().text = string.Empty;
            ES_DepositPage.Find("BK/text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("100030");
            DepositRemind.gameObject.GetComponent<UILabel>().text = "[888888]随身携带的 :[108801]" + FN(suishen.ToString()) + "螃蟹";
            TakeRemind.gameObject.GetComponent<UILabel>().text = "[888888]保险箱里的 :[108801]" + FN(baoxianx.ToString()) + "螃蟹";
        }
        #endregion

        #region 交换设置按钮颜色
        /// <summary>
        /// Enables or disables an action button in one place: it toggles ToggleHuXiEffect and the
        /// BoxCollider, so a disabled button ignores clicks, and swaps the sprite name. The button
        /// must carry EffectButtonEvent, BoxCollider and UISprite, or GetComponent returns null and
        /// the call throws.
        /// </summary>
        void SetBtnColor(bool show, Transform btn)
        {
            if (show)
            {
                btn.GetComponent<EffectButtonEvent>().ToggleHuXiEffect(true);
                btn.GetComponent<BoxCollider>().enabled = show;
                btn.GetComponent<UISprite>().spriteName = "公用-主要操作按钮-绿色-正常";
            }
            else
            {
                btn.GetComponent<EffectButtonEvent>().ToggleHuXiEffect(false);
                btn.GetComponent<BoxCollider>().enabled = show;
                btn.GetComponent<UISprite>().spriteName = "公用-主要操作按钮-灰色-正常";
            }

        }
        #endregion
        #region
        /// <summary>
        /// Resets both totals to "0" and greys both action buttons, then sends OnClick to the
        /// deposit tab so that tab is selected. DontRequireReceiver stops SendMessage from
        /// reporting an error when no component handles it. suishen and baoxianx are left as they
        /// are.
        /// </summary>
        void InitUI()
        {
            DeposiInput.Find("Label").GetComponent<UILabel>().text = "0";
            SetBtnColor(false, Depositbtn);
            SetBtnColor(false, Takebtn);
            TakeInput.Find("Label").GetComponent<UILabel>().text = "0";
            DepositTab.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        #endregion

        #region 初始化输入保险箱界面
        /// <summary>
        /// Runs before the password panel is shown, so stale input and a stale withdraw value are
        /// cleared first.
        /// </summary>
        void InitISPanel()
        {
            IS_InputSecurityInput.gameObject.GetComponent<UIInput>().value = string.Empty;
            SafeBoxProxy.extractvalue = "0";
        }
        #endregion

        #region  初始化设置新保险箱密码界面
        void InitSetNewSecurityPanel()
        {
            SNS_SetNewSecurityInput.GetComponent<UIInput>().value = string.Empty;
        }
        #endregion
        #region 初始化设置保险箱密码界面
        void InitSetsecurityPanel()
        {
            SS_SetSecurityInput.GetComponent<UIInput>().value = string.Empty;
        }
        #endregion
        #region 初始化找回密码界面
        /// <summary>
        /// Clears the code field, shows the get-code button and hides the countdown one, writes the
        /// masked phone prompt, and sets timer to 0. The mask keeps the first 3 characters and the
        /// two at positions 9 and 10, so Phone needs at least 11 characters or Substring throws
        /// ArgumentOutOfRangeException. For example, "12345678901" shows as "123******01".
        /// </summary>
        public void InitRetrievePanel()
        {
            RP_RetrieveInput.GetComponent<UIInput>().value = string.Empty;
            RP_GetverCodebtnT.gameObject.SetActive(true);
            RP_GetverCodebtnF.gameObject.SetActive(false);
            PlayerProxy PlayerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player MyInfo = PlayerProxy.MyInfo;

            if (MyInfo.IsBindingPhone)
            {
                RP_VerPrompt.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("100045", MyInfo.Phone.Substring(0, 3) + "******" + MyInfo.Phone.Substring(9, 2));
            }
            timer = 0;
        }
        /// <summary>
        /// Rewrites the prompt with text 100064 and the same masked phone, then starts the
        /// countdown.
        /// </summary>
        public void GetRetrieveInfo(string msg)
        {
            string[] vs = msg.Split(',');

            PlayerProxy PlayerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player MyInfo = PlayerProxy.MyInfo;

            if (MyInfo.IsBindingPhone)
            {
                RP_VerPrompt.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("100064", MyInfo.Phone.Substring(0, 3) + "******" + MyInfo.Phone.Substring(9, 2));
            }

            GetverCodecountdown();

        }

        /// <summary>
        /// Swaps in the countdown button and sets timer back to 0, so the label counts down from 60
        /// on the next frames.
        /// </summary>
        public void GetverCodecountdown()
        {
            RP_GetverCodebtnT.gameObject.SetActive(false);
            RP_GetverCodebtnF.gameObject.SetActive(true);
            timer = 0;
        }
        #endregion
        /// <summary>
        /// Seconds since the countdown last restarted; SetTime advances it every frame.
        /// </summary>
        float timer = 0;

        #region 成功界面
        /// <summary>
        /// Shows the success panel with msg behind an NGUI colour tag.
        /// </summary>
        public void InitSuccessfulPanel(string msg)
        {
            ShowSuccessfulPanel();
            SF_Tips.GetComponent<UILabel>().text = "[666666]" + msg;
        }
        #endregion
        /// <summary>
        /// Runs every frame from Main.updateEvent. Until timer passes 60, it adds Time.deltaTime
        /// and writes the remaining whole seconds to the countdown label; for example, timer 12.7
        /// shows 60 - 12 = 48. Once timer passes 60, InitRetrievePanel sets it back to 0 and
        /// restores the get-code button. The cycle therefore repeats every 60 seconds, and each
        /// repeat also clears the code field.
        /// </summary>
        void SetTime()
        {
            if (timer <= 60)
            {
                timer += Time.deltaTime;
                RP_GetverCodebtnF.Find("Label").GetComponent<UILabel>().text = (60 - (int)timer).ToString() + "秒后重新获取";

            }
            else
            {
                InitRetrievePanel();
            }

        }

        /// <summary>
        /// Hides the four error tips without clearing their text.
        /// </summary>
        void SetErrorClose()
        {
            RP_ErrorBtn.gameObject.SetActive(false);
            SS_ErrorBtn.gameObject.SetActive(false);
            SNS_ErrorBtn.gameObject.SetActive(false);
            IS_ErrorBtn.gameObject.SetActive(false);
        }

        float errortimer = 0;
        #region 错误提示
        /// <summary>
        /// Each Error* method shows one panel's tip and writes msg into its text child. They are
        /// public, so code outside this class can also use them.
        /// </summary>
        public void ErrorRP(string msg)
        {
            errortimer = 0;
            RP_ErrorBtn.gameObject.SetActive(true);
            RP_ErrorBtn.Find("text").GetComponent<UILabel>().text = msg;
        }
        public void ErrorSS(string msg)
        {
            errortimer = 0;
            SS_ErrorBtn.gameObject.SetActive(true);
            SS_ErrorBtn.Find("text").GetComponent<UILabel>().text = msg;
        }
        public void ErrorSNS(string msg)
        {
            errortimer = 0;
            SNS_ErrorBtn.gameObject.SetActive(true);
            SNS_ErrorBtn.Find("text").GetComponent<UILabel>().text = msg;
        }
        public void ErrorIS(string msg)
        {
            errortimer = 0;
            IS_ErrorBtn.gameObject.SetActive(true);
            IS_ErrorBtn.Find("text").GetComponent<UILabel>().text = msg;
        }
        #endregion
        #region 清空交换数据
        /// <summary>
        /// The implicit bool of a UnityEngine.Object is false when GetComponent finds no UIInput,
        /// and the clear is then skipped.
        /// </summary>
        public void InputSecurityClear()
        {
            if (IS_InputSecurityInput.GetComponent<UIInput>())
            {
                IS_InputSecurityInput.GetComponent<UIInput>().value = string.Empty;
            }
        }
        #endregion

        #region 加减按钮  
        /// <summary>
        /// A press starts the hold loop for operation 1, and a release clears flag and money.
        /// Takeadd is written on release as well, so it always names the last button touched.
        /// </summary>
        void DeposiAdd(GameObject go, bool isPress)
        {
            Takeadd = 1;
            if (isPress)
            {
                flag = true;
                lasttimer = Time.time;
                Main.instance.StartCoroutine(ExecutePress());
            }
            else
            {
                flag = false;
                money = 0;
            }
        }
        /// <summary>
        /// Same as DeposiAdd, for operation 2.
        /// </summary>
        void DeposiReduction(GameObject go, bool isPress)
        {
            Takeadd = 2;
            if (isPress)
            {
                flag = true;
                lasttimer = Time.time;
                Main.instance.StartCoroutine(ExecutePress());
            }
            else
            {
                flag = false;
                money = 0;
            }
        }
        /// <summary>
        /// Same as DeposiAdd, for operation 3.
        /// </summary>
        void TakeAdd(GameObject go, bool isPress)
        {
            Takeadd = 3;
            if (isPress)
            {
                flag = true;
                lasttimer = Time.time;
                Main.instance.StartCoroutine(ExecutePress());
            }
            else
            {
                flag = false;
                money = 0;
            }
        }
        /// <summary>
        /// Same as DeposiAdd, for operation 4.
        /// </summary>
        void TakeReduction(GameObject go, bool isPress)
        {
            Takeadd = 4;
            if (isPress)
            {
                flag = true;
                lasttimer = Time.time;
                Main.instance.StartCoroutine(ExecutePress());
            }
            else
            {
                flag = false;
                money = 0;
            }
        }



        /// <summary>
        /// Hold-to-repeat loop. It takes a new pressId, so a loop left from an earlier press ends
        /// at its next check. It applies one single-unit step at once, waits 0.2 s, then ticks
        /// every 0.1 s while flag stays true. Within 1.5 s of the press, each tick steps one unit;
        /// after that, money doubles on every tick. Held about 2 s, that gives single steps up to
        /// the 1.5 s mark, then ticks of 2, 4, 8, 16 and 32 units, each capped by what is
        /// available. With no _view, nothing happens.
        /// </summary>
        IEnumerator ExecutePress()
        {
            if (_view != null)
            {
                float i = Time.deltaTime;
                float k = 1;
                int id = ++pressId;
                money = 1;
                SetAddCumulative(money);
                yield return new WaitForSeconds(0.2f);
                // The loop ends on release, when a step method greys its button and clears flag,
                // or when a newer press changes pressId.
                while (flag && id == pressId)
                {
                    currtimer = Time.time;
                    if (currtimer - lasttimer > 1.5f)
                    {
                        k = 100 * i;
                        i += Time.deltaTime;
                        money += money;
                        SetAddCumulative(Mathf.RoundToInt(money));
                        yield return new WaitForSeconds(0.1f);
                    }
                    else
                    {
                        // Before the 1.5 s threshold, the multiplier is forced back to 1.
                        money = 1;
                        SetAddCumulative(money);
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }

        }
        /// <summary>
        /// Dispatches to the step method chosen by Takeadd; 0 or any other value does nothing.
        /// </summary>
        void SetAddCumulative(int money)
        {
            switch (Takeadd)
            {
                case 0:
                    break;
                case 1:
                    DeposiAddbtnEvent(money);
                    break;
                case 2:
                    DeposiReductionbtnEvent(money);
                    break;
                case 3:
                    TakeAddbtnEvent(money);
                    break;
                case 4:
                    TakeReductionbtnEvent(money);
                    break;

            }
        }


        #endregion

        /// <summary>
        /// Inserts thousands separators into a digit string. The lazy first group takes as few
        /// leading digits as possible, so the rest splits into groups of three up to the end or a
        /// decimal part. For example, "1234567" yields 1 and then captures 234 and 567, producing
        /// "1,234,567", while "123" and "1000" become "123" and "1,000".
        /// </summary>
        string FN(string num)
        {
            string str = string.Empty;
            Regex r = new Regex(@"(\d+?)(\d{3})*(\.\d+|$)");
            Match m = r.Match(num);
            str += m.Groups[1].Value;
            for (int i = 0; i < m.Groups[2].Captures.Count; i++)
            {
                str = str + "," + m.Groups[2].Captures[i].Value;
            }
            str += m.Groups[3].Value;

            return str;
        }
    }

}
