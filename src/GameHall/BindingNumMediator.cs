/*
 * Mediator for the phone binding and unbinding panel. It turns PureMVC notifications into calls on
 * a BindingNumView, and turns the view's events into support-server requests or further
 * notifications. A bind request goes out through SetMobile. SetMobileCallBack reads the first
 * character of the reply to pick the next panel. DealCallBack handles the final result text. The
 * static CurTime counter drives the verification-code countdown, which a coroutine updates each
 * second through UPDATE_TIME notifications. Init must run before any notification that touches
 * ViewComponent; DESTROY and Exit null the view again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Threading;
using UnityEngine;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class BindingNumMediator : MediatorBase
    {
        public const string NAME = "BindingNumMediator";

        /// <summary>
        /// Notification names this mediator listens for; LOAD and DESTROY hide the base class
        /// constants of the same name with their own strings.
        /// </summary>
        public new const string LOAD = "BindingNumMediatorload";                               //加载完成
        public const string SHOW_BINDING = "BindingNumMediatorshow binding";                    //显示
        public const string SHOW_BINDING_VCODE = "BindingNumMediatorshow binding vcode";           //显示
        public const string SHOW_UNBINDING = "BindingNumMediatorshow unbinding";                  //显示
        public const string SHOW_UNBINDING_VCODE = "BindingNumMediatorshow unbinding vcode";    //显示
        public const string SHOW_RESULT = "BindingNumMediatorshow result";                      //显示值
        public const string CHANGE_NUM = "BindingNumMediatorchange num";                      //显示值
        public const string UPDATE_TIME = "BindingNumMediatorupdate time";            //发送验证码cd
        public new const string DESTROY = "BindingNumMediatordestroy";                   //销毁
        public const string SHOW_INSPCETION = "BindingNumMediatorshow inspcection";                 //显示验证
        public const string SHOW_STEPS1 = "BindingNumMediatorshow Steps1";                 //显示验证
        public const string CLOSE = "BindingNumMediatorclose";                           //关闭
        public const string HIDE = "BindingNumMediatorhide";                           //隐藏
        public const string DEALCALLBACK = "BindingNumMediatordealcallback";            //定时回调  

        /// <summary>
        /// Hides the base event, so subscribers attached through this type are raised by the
        /// LoadFinish override below.
        /// </summary>
        public new event System.Action loadFinish;
        /// <summary>
        /// Raised at most once by Exit with the outcome, then cleared so a later Exit does not
        /// raise it again.
        /// </summary>
        public event System.Action<bool> finish;

        private PlayerProxy pProxy;
        private float _lastSendTime;    //上次验证码发送时间
        /// <summary>
        /// Seconds left on the verification-code countdown, with 0 meaning idle. It is static, so
        /// it outlives a destroyed view, and reopening the panel mid-countdown lands on the code
        /// page.
        /// </summary>
        public static int CurTime = 0;
        private static Dictionary<string, int> pa;
        private static Dictionary<string, int> pb;
        /// <summary>
        /// Bean cost of binding; the default is replaced by the amount the server sends in a '0'
        /// reply and is checked in ShwoBindingPage.
        /// </summary>
        private int bindingmoney = 100000;

        public BindingNumMediator() : base(NAME)
        {

        }
        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            // Builds the view from the UI asset and wires every view event before Show, so no
            // event the view raises while showing is missed.
            ViewComponent = new BindingNumView(AssetsManager.Instance.GetUIAsset(UILib.BindingNum));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.exit += Exit;
            ViewComponent.sendCode += SendCode;
            ViewComponent.binding += Binding;
            ViewComponent.sendUnCode += SendUnCode;
            ViewComponent.unbinding += UnBinding;
            ViewComponent.SetMobile += SetMobile;
            ViewComponent.Show();

            base.Init();
        }

        public override void OnRemove()
        {
            // Must unsubscribe exactly the handlers attached in Init, or the old view would keep
            // calling into a removed mediator.
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.exit -= Exit;
            ViewComponent.sendCode -= SendCode;
            ViewComponent.binding -= Binding;
            ViewComponent.sendUnCode -= SendUnCode;
            ViewComponent.unbinding -= UnBinding;
            ViewComponent.SetMobile -= SetMobile;
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            // Raises this type's own event first, then lets the base class finish its load
            // handling.
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }


        //绑定事件
        public override IList<string> ListNotificationInterests()
        {
            var interestList = new List<string>();
            interestList.Add(SHOW_BINDING);               //显示  
            interestList.Add(SHOW_BINDING_VCODE);          //显示
            interestList.Add(SHOW_UNBINDING);               //显示
            interestList.Add(SHOW_UNBINDING_VCODE);         //显示
            interestList.Add(SHOW_INSPCETION);              //显示
            interestList.Add(SHOW_STEPS1);                  //显示
            interestList.Add(SHOW_RESULT);
            interestList.Add(CHANGE_NUM);                   //显示值
            interestList.Add(LOAD);                       //加载完成
            interestList.Add(CLOSE);
            interestList.Add(HIDE);                        //隐藏
            interestList.Add(UPDATE_TIME);                //发送验证码倒计时
            interestList.Add(DESTROY);                    //销毁
            interestList.Add(DEALCALLBACK);                //定时回调

            return interestList;
        }

        //消息处理
        public override void HandleNotification(INotification notification)
        {
            // While waiting, notifications are queued rather than handled. A show request that
            // arrives with no view also starts Init, so the view begins loading while the request
            // waits in the queue.
            if (this.waiting)
            {
                if ((notification.Name.Equals(SHOW_BINDING) || notification.Name.Equals(SHOW_UNBINDING)) && ViewComponent == null)
                {
                    this.Init();
                }
                this.Enqueue(notification);
                return;
            }
            // The cast to object makes this a reference comparison, so it matches only when the
            // body is the same string instance as the literal "P".
            if (notification.Body == (object)"P")
            {
                ViewComponent.landscapeorportrait = "P";
            }
            switch (notification.Name)
            {
                case LOAD://加载完成
                    Init();
                    break;
                case SHOW_BINDING:
                    UIMask.Instance.Lock(NAME, 20);//显示初始等待图片
                    // A zero counter shows the full binding UI; a running countdown reopens the
                    // code page for the number held in SendBindingCodeCmd.num.
                    if (CurTime == 0)
                    {
                        ViewComponent.ShowUI(true);
                    }
                    else
                    {
                        ViewComponent.ShowBindingVCode(SendBindingCodeCmd.num);
                    }
                    ViewComponent.RefreshTime((uint)CurTime);
                    break;
                case SHOW_UNBINDING:
                    ViewComponent.ShowUI(true);
                    InputMng.instance.Stop(NAME);
                    ViewComponent.SetPanelShow("_panelUnbundlingHelp");
                    break;
                case SHOW_BINDING_VCODE:
                    string num = notification.Body.ToString();
                    // Only an idle counter (-1 or 0) starts a new 60-second coroutine, so repeated
                    // code notifications during a countdown do not start extra timers.
                    if (CurTime == -1 || CurTime == 0)
                    {
                        CurTime = 60;
                        Main.instance.StartCoroutine(WaitForSecond());
                    }
                    ViewComponent.ShowBindingVCode(num);
                    break;

                case SHOW_UNBINDING_VCODE:
                    string num2 = notification.Body.ToString();
                    if (CurTime == -1 || CurTime == 0)
                    {
                        CurTime = 60;
                        Main.instance.StartCoroutine(WaitForSecond());
                    }
                    ViewComponent.ShowUnBindingVCode(num2);
                    break;
                case SHOW_RESULT:
                    string msg = notification.Body.ToString();
                    ViewComponent.ShowResult(msg);
                    SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
                    break;
                case CHANGE_NUM:
                    string mobile = notification.Body.ToString();
                    ViewComponent.ChangeNum(mobile);
                    break;
                case SHOW_INSPCETION:
                    string mobile2 = notification.Body.ToString();
                    ViewComponent.ShowInspcetion(mobile2);
                    break;
                case SHOW_STEPS1:
                    string mobile3 = notification.Body.ToString();
                    ViewComponent.ShowSteps1(mobile3);
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    break;
                case UPDATE_TIME://更新验证码发送倒计时
                    // The body is a boxed int sent by WaitForSecond, and unboxing it with any
                    // other type would throw.
                    int time = (int)notification.Body;
                    CurTime = time;
                    ViewComponent.UpdateTime(time);
                    break;
                case DESTROY:
                    UIMask.Instance.UnLock(NAME);
                    ViewComponent.Destroy();
                    // Clearing the reference lets a later SHOW_BINDING or SHOW_UNBINDING that
                    // arrives while waiting trigger Init again.
                    ViewComponent = null;
                    break;
                case DEALCALLBACK:
                    DealCallBack(notification.Body as string);
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Expects "status|payload". For example, "0|text" shows text as an alert. "1|a,p,b,c,5"
        /// stores p as the player's phone and reports 5 through message 200109.
        /// </summary>
        private void DealCallBack(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                string[] reData = msg.Split('|');
                if (reData[0] == "0")
                {
                    SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), reData[1]));
                }
                else if (reData[0] == "1")
                {
                    string[] info = reData[1].Split(',');
                    pProxy = (GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy);
                    pProxy.MyInfo.Phone = info[1];

                    int temp = int.Parse(info[4]);
                    // The sign of the fifth field picks the alert: positive shows 200109 with the
                    // number, zero shows 200042, and negative shows 200110 with a 200043 button.
                    // Each alert closes the panel through Callback.
                    if (temp > 0)
                    {
                        SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200109", temp.ToString()), Callback));
                    }
                    else
                    {
                        if (temp == 0)
                        {
                            SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200042"), Callback));
                        }
                        else
                        {
                            if (temp < 0)
                            {
                                SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200110"), TextManager.Instance.GetByID("200043"), Callback));
                            }
                            else
                            {
                                SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200042"), Callback));
                            }

                        }
                    }
                    // Resetting to 0 ends the countdown loop at its next check, then asks for the
                    // role info to be refreshed with the new phone.
                    CurTime = 0;
                    GameFacade.Instance.SendNotification("update role info");
                }
            }
        }

        /// <summary>
        /// Alert button handler that closes the panel as a success.
        /// </summary>
        private void Callback()
        {
            Exit(true);
        }
        private void CallbackFail()
        {
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Destroy();
            ViewComponent = null;
            SendNotification(BindingNumMediator.SHOW_BINDING);
        }
        public BindingNumView ViewComponent
        {
            set { m_viewComponent = value; }
            get { return (BindingNumView)m_viewComponent; }
        }

        private void RefreshTime()
        {
            // Treats CurTime as a start timestamp plus 60 seconds; for example, CurTime 100 at
            // Time.time 130 gives 30. Once the value drops below zero it is clamped and the
            // handler unsubscribes itself.
            float leftTime = CurTime + 60 - Time.time;
            if (leftTime < 0)
            {
                leftTime = 0;
                Main.updateEvent -= RefreshTime;
            }
            ViewComponent.RefreshTime((uint)leftTime);
        }

        private void Exit(bool success)
        {
            // Unlocks the mask and stops the update handler before notifying, then destroys the
            // view; the view must still exist here.
            UIMask.Instance.UnLock(NAME);
            Main.updateEvent -= RefreshTime;
            if (finish != null)
            {
                finish(success);
                finish = null;
            }
            ViewComponent.Destroy();
            ViewComponent = null;
        }

        private void Binding(string num, string code)
        {
            // Stops the per-frame countdown handler before handing the number and code pair to
            // whoever handles "binding num".
            Main.updateEvent -= RefreshTime;
            SendNotification("binding num", new KeyValuePair<string, string>(num, code));
         }

        private void SendCode(string num)
        {
            // Step "2" with an empty code asks the server to send a verification code; a
            // successful reply comes back as case "2" in SetMobileCallBack.
            SetMobile("2",num,string.Empty);
        }
        #region  组装数据
        private void SetMobile(string steps, string phone, string code)
        {
            // Locks the UI and shows loading until SetMobileCallBack runs; the list order of step,
            // phone and code is the request layout.
            UIMask.Instance.Lock(NAME, 40);
            UILoading.Instance.Show(NAME);
            List<string> list = new List<string>();
            list.Add(steps);
            list.Add(phone);
            list.Add(code);
            SupportConnect.SendToSupportServer(DataCommand.SetMobile, list, SetMobileCallBack);
        }
        private void SetMobileCallBack(char ch, string str)
        {
            // Clears the request lock and loading, then takes a new lock that the next panel or
            // DESTROY is left to release.
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            UIMask.Instance.Lock(NAME, 20);
            if (ch.Equals('1'))
            {

                // On success the first character picks the next panel and the rest is its body.
                // For example, "2138..." resets the counter and opens the code page for "138...".
                switch (str.Substring(0, 1))
                {
                    case "0":
                        str = str.Remove(0, 1);
                        SendNotification(BindingNumMediator.SHOW_STEPS1, str);
                        break;
                    case "1":
                        str = str.Remove(0, 1);
                        SendNotification(BindingNumMediator.SHOW_INSPCETION, str);
                        break;
                    case "2":
                        str = str.Remove(0, 1);
                        CurTime = 0;
                        SendNotification(BindingNumMediator.SHOW_BINDING_VCODE, str);
                        break;
                    default:
                        break;
                }

            }
            if (ch.Equals('0'))
            {
                // A failure containing a comma is read as "cost,message". For example,
                // "50000,text" sets bindingmoney to 50000 and shows "text" with close and continue
                // buttons. Only the first comma splits, so the message may contain more. Other
                // failures show the plain text with GoStore.
                if (str.Split(',').Length > 1)
                {
                    string num = str.Substring(0, str.IndexOf(","));
                    str = str.Substring(num.Length + 1, str.Length - num.Length - 1);
                    bindingmoney = int.Parse(num);
                    SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), str, TextManager.Instance.GetByID("200104"), TextManager.Instance.GetByID("200105"), CloseAlert, ShwoBindingPage, BtnColor.red, BtnColor.green, true));
                }
                else
                {
                    SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), str, GoStore));
                }
            }
        }
        #endregion
        private void ShwoBindingPage()
        {

            pProxy = (GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy);
            // Continue button handler: it requests a code for the number last typed into the view
            // only if the player's beans cover bindingmoney, and otherwise shows a shortfall
            // alert.
            if (bindingmoney <= pProxy.MyInfo.MyBean)
            {
                SendCode(BindingNumView.currinputphone);
            }    
            else
            {
                SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("200107"), TextManager.Instance.GetByID("260007"), CloseAlert,true));
            }

        }
        ///计时器
        IEnumerator WaitForSecond()
        {
            // Starting from 60, this sends 59 down to 0 about one second apart. Any code that sets
            // CurTime to 0 ends the loop at its next check.
            while (CurTime != 0)
            {
                CurTime--;
                SendNotification(UPDATE_TIME, CurTime);
                yield return new WaitForSeconds(1f);
            }
        }
       
        private void SendUnCode()
        {

            // Sends the player's current binding flag to whatever handles "send unbinding code".
            pProxy = (GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy);
            SendNotification("send unbinding code", pProxy.MyInfo.IsBindingPhone);
        }

        private void SendUnCodeCallBack(char ch, string str)
        {
            if (ch.Equals('1'))
            {
                ViewComponent.SetPanelShow("_panelVerificationCode");
            }
            if (ch.Equals('0'))
            {
                ViewComponent.SetPanelShow("_panelVerificationCode");
            }
        }

        private void UnBinding(string num, string code)
        {
            // Same as Binding, but for the unbinding flow, through "unbinding num".
            Main.updateEvent -= RefreshTime;
            SendNotification("unbinding num", new KeyValuePair<string, string>(num, code));
        }

        /// <summary>
        /// Alert callbacks close the panel through DESTROY rather than Exit, so finish is not
        /// raised.
        /// </summary>
        private void GoStore()
        {
            SendNotification(BindingNumMediator.DESTROY);
         
        }
        private void CloseAlert()
        {
            SendNotification(BindingNumMediator.DESTROY);
        }
    }
}
