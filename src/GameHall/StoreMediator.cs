/*
 * Mediates the store's recharge view. LOAD builds a StoreView, hooks its button and navigation
 * events, and shows it; later notifications switch pages, show QR codes, refresh balances or
 * destroy the view. Clicks are routed by the clicked object's name to StoreProxy calls that start
 * payment orders, query WeChat QR payment results or refresh the balance. StoreProxy answers with
 * notifications whose string literals equal the constants declared here, so renaming a constant
 * breaks those senders. Leaving the store fires finish once, destroys the view and, when a scene
 * is loaded, returns to the lobby.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace GameHall
{
    /// 商城视图类.
    class StoreMediator : MediatorBase
    {
        public new const string NAME = "StoreMediator";

        /// <summary>
        /// Each notification name is NAME plus a suffix, for example CZ_CARD is
        /// "StoreMediatorcz_card". StoreProxy sends several of these as string literals.
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string SHOWCZ_NETLIST = NAME + "cz_netlist";
        public const string SHOWCZ_NETPAYTYPELIST = NAME + "paytype";
        public const string SHOWCZ_CARD = NAME + "showczcard";
        public const string ClOSECARDINPUTACTIVE = NAME + "closecardinputactive";
        public const string CZ_CARD = NAME + "cz_card";
        public const string CZ_CARD_ERROR = NAME + "cz_card_error";
        public const string UPDATESTOREDOU = NAME + "updatestoredou";
        public const string UPDATEINPUTCOM = NAME + "updateinputcom";
        public const string UPDATEFLUSHBUTTON = NAME + "updateflushbutton";
        public const string OPENALIPAYSDKTOPAY= NAME+ "openalipaysdktopay";
        public const string UPDATECZTIPSFORNETPAY = NAME +"updatecztipsfornetpay";
        public const string UPDATEBEANINSTORE= NAME +"updatebeaninstore";
        public const string OPENWECHATQRCODE= NAME +"openwechatqrcode";
        public const string OPENALIPAYQRCODE= NAME +"openalipayqrcode";
        public const string CLOSEWXQRCODEPAY= NAME +"closewxqrcodepay";
    
        public const string BACKTONETPAGE= NAME +"backtonetpage";

        public StoreMediator() : base(NAME) { }

        /// 加载完成事件.
        public event Action loadFinish;

        /// <summary>
        /// Raised by Exit with the success flag. Exit clears it afterwards, so each subscriber is
        /// notified at most once per subscription.
        /// </summary>
        public event Action<bool> finish;

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void Init()
        {
            ViewComponent = new StoreView(AssetsManager.Instance.GetUIAsset(UILib.Store));
            // Every handler attached here is detached in OnRemove. A handler added here must also
            // be removed there, or the view keeps a reference to this mediator.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.function += Function;
            ViewComponent.exit += Exit;
            ViewComponent.onsubmitsdk += opensdk;
            ViewComponent.backToCzNetPanel += BackToCzNetPanel;
            ViewComponent.onClickCzCardBtn += OnClickCzCardBtn;
            ViewComponent.onClickCzCardMoney += OnClickCzCardMoney;
            ViewComponent.backFromCardInputView += BackFromCardInputView;
            ViewComponent.backFromCardPageView += BackFromCardPageView;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.function -= Function;
            ViewComponent.exit -= Exit;
            ViewComponent.onsubmitsdk -= opensdk;
            ViewComponent.backToCzNetPanel -= BackToCzNetPanel;
            ViewComponent.onClickCzCardBtn -= OnClickCzCardBtn;
            ViewComponent.onClickCzCardMoney -= OnClickCzCardMoney;
            ViewComponent.backFromCardInputView -= BackFromCardInputView;
            ViewComponent.backFromCardPageView -= BackFromCardPageView;
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
            if (ViewComponent != null)
            {
                // Once loading is done, the view starts on the net-recharge list with index 2.
                ViewComponent.showCz_netList(2);
            }
        }

        private void Exit(bool success)
        {
            if (finish != null)
            {
                finish(success);
                // Because finish is cleared after it is invoked, a later Exit (for example a
                // second exit click) calls no handler until something subscribes again.
                finish = null;
            }

            ExitStore();
        }

        /// 对应View属性.
        public new StoreView ViewComponent
        {
            get
            {
                return (StoreView)m_viewComponent;
            }
            set
            {
                m_viewComponent = value;
            }
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> lists = new List<string>();
            lists.Add(LOAD);
            lists.Add(SHOW);
            lists.Add(HIDE);
            lists.Add(SHOWCZ_NETLIST);
            lists.Add(SHOWCZ_NETPAYTYPELIST);
            lists.Add(DESTROY);
            lists.Add(SHOWCZ_CARD);
            lists.Add(ClOSECARDINPUTACTIVE);
            lists.Add(CZ_CARD);
            lists.Add(CZ_CARD_ERROR);
            lists.Add(UPDATESTOREDOU);
            lists.Add(UPDATEINPUTCOM);
            lists.Add(UPDATEFLUSHBUTTON);
            lists.Add(OPENALIPAYSDKTOPAY);
            lists.Add(UPDATECZTIPSFORNETPAY);
            lists.Add(UPDATEBEANINSTORE);
            lists.Add(BACKTONETPAGE);
            lists.Add(OPENWECHATQRCODE);
            lists.Add(OPENALIPAYQRCODE);
            lists.Add(CLOSEWXQRCODEPAY);
            return lists;
        }

        public override void HandleNotification(INotification notification)
        {
            // The proxy is fetched once per notification, but only the OPENALIPAYSDKTOPAY and
            // CZ_CARD cases use it.
            StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            // While the base class's waiting flag is set, notifications go to Enqueue instead of
            // the switch. A SHOW that arrives before any view exists first runs Init so that the
            // view starts loading.
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    ViewComponent.Show();
                    if (ViewComponent != null)
                    {
                        ViewComponent.updateStoreView();
                    }
                    break;
                case UPDATEBEANINSTORE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.updateStoreView();
                    }
                    break;
                // HIDE keeps the view for a later SHOW. DESTROY resets the tab to 1, destroys the
                // view and drops the reference, so the next LOAD builds a new one.
                case HIDE:
                    ViewComponent.Hide();
                    UIMask.Instance.UnLock(NAME);
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        ViewComponent.moveTab(1);
                        ViewComponent.Destroy();
                        ViewComponent = null;
                        UIMask.Instance.UnLock(NAME);
                    }
                    break;
                case SHOWCZ_NETLIST:
                    // The body must be a boxed int; unboxing any other type throws
                    // InvalidCastException.
                    ViewComponent.showCz_netList((int)notification.Body);
                    break;
                case SHOWCZ_NETPAYTYPELIST:
                    ViewComponent.showPayType();
                    break;
                case OPENALIPAYSDKTOPAY:
                    // The body is the price passed to CZGetAlipayOrderInfo, which opens the
                    // payment page for a new order.
                    store.CZGetAlipayOrderInfo((int)notification.Body);
                    break;
                case SHOWCZ_CARD:
                    ViewComponent.showcz_cardList();
                    break;
                case ClOSECARDINPUTACTIVE:
                    ViewComponent.closeCardInputActive();
                    break;
                case CZ_CARD:
                    // The body is expected to be [card type id, card number, card password], the
                    // order in which cz_request_card reads it. A body of another type becomes null
                    // through the as cast.
                    store.cz_request_card(notification.Body as List<string>);
                    break;
                case CZ_CARD_ERROR:
                    ViewComponent.undateCz_cardrenturnerror(notification.Body as string);
                    break;
                case UPDATESTOREDOU:
                    ViewComponent.updateDouInstore((int)notification.Body);
                    break;
                case UPDATEINPUTCOM:
                    ViewComponent.flushInputCom();
                    break;
                case UPDATEFLUSHBUTTON:
                    ViewComponent.UpdateFlushBtn();
                    break;
                case UPDATECZTIPSFORNETPAY:
                    ViewComponent.UpdateCzTipSPrice();
                    break;
                case BACKTONETPAGE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.BackToNetPage();
                    }
                    break;
                case OPENWECHATQRCODE:
                    // The body is converted with ToString and passed to ShowWeChatPayQrCode.
                    // StoreProxy sends the fifth comma-separated field of its order reply here.
                    ViewComponent.ShowWeChatPayQrCode(notification.Body.ToString());
                    break;
                case OPENALIPAYQRCODE:
                    ViewComponent.ShowAliPayQrCode(notification.Body.ToString());
                    break;
                case CLOSEWXQRCODEPAY:
                    if (ViewComponent!=null)
                    {
                        ViewComponent.ExitQrCodeUI();
                    }
                    break;
            }
        }

	


		void Function(GameObject go)
        {
            // Buttons are told apart by their GameObject name, so renaming an object in the UI
            // asset disconnects its action without any error.
            switch (go.name)
            {
                case "btnExit":
                    Exit(true);
                    break;
                case "loginAlipay":
                    OpenAlipayUrl();
                    break;
                // "btnok" closes the QR view and queries the WeChat order result with the UI
                // locked. "btncontinue" and "btnExitQrcode" close it and call
                // StartGetWxQrCodePayResult, which stops the polling timer and sends a fail report
                // of type "0".
                case "btnok":
                    ViewComponent.ExitQrCodeUI();
                    StoreProxy storeProxy1 = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                    storeProxy1.DealWxQrCodePay(true);
                    break;
                case "btncontinue":
                case "btnExitQrcode":
                    ViewComponent.ExitQrCodeUI();
                    StoreProxy storeProxy = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                    storeProxy.StartGetWxQrCodePayResult();
                    break;
                case "btnFlush":
                    // The refresh button is disabled right after the balance request is sent.
                    FlushBeanInStore();
                    ViewComponent.UpDateFlushBtnView(false);
                    break;
                case "btnCallServer":
                    SendNotification("call Phone num", "4000000000");
                    break;
                case "btnCzrizhi":
                    OpenCzRizhi();
                    break;
                case "BtnNet":
                    ViewComponent.showCzpanel(2);
                    break;
                case "btnLabel":
                case "BtnShiwuka":
                    ViewComponent.showCzpanel(1);
                    break;
            }

        }

        private void OpenAlipayUrl()
        {
            StoreProxy store = Facade.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            if (store != null && !string.IsNullOrEmpty(store.alipayUrlWindows))
            {
                Application.OpenURL(store.alipayUrlWindows);
            }
        }

        void ExitStore()
        {
            // DESTROY goes through the facade and reaches this mediator's own HandleNotification.
            // That handler destroys the view, or queues the notification while waiting is set.
            SendNotification(DESTROY);
            UIMask.Instance.UnLock(NAME);
            // The casts to UnityEngine.Object use Unity's overloaded equality, so a destroyed
            // scene object also compares equal to null and no lobby return is sent.
            if ((UnityEngine.Object)Main.instance.scene != (UnityEngine.Object)null)
            {
                SendNotification("back lobby");
                XDataMessage.tblMessageEvent.BackToHall();
            }

        }

        void opensdk(GameObject go)
        {
            AudioClipManager.Instance.PlaySoundStart(49000000, false);
            // The clicked object's name must be a channel number. 0 calls CZGetWxpayOrderInfo, 1
            // CZGetAlipayOrderInfo, 2 CzGetUpmpOrderInfo and 3 GetAppStorePayInfo; any other
            // number does nothing, and a non-numeric name makes int.Parse throw.
            int result = int.Parse(go.name);
            OpenPaySdk(result);
        }

        void OpenPaySdk(int type)
        {
            StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            switch (type)
            {
                case 0://微信
                    // The price is the NetPrice of the item selected by the proxy's ids field. As
                    // OnRechargeMain builds dItem, key 0 is the recommended item and the other
                    // keys count up from 1.
                    store.CZGetWxpayOrderInfo(store.dItem[store.ids].NetPrice);           
                   break;
                case 1:
                    store.CZGetAlipayOrderInfo(store.dItem[store.ids].NetPrice);
                    break;
                case 2:
                   store.CzGetUpmpOrderInfo(store.dItem[store.ids].NetPrice);
                    break;
                case 3:
                    store.GetAppStorePayInfo(store.dItem[store.ids].NetPrice);
                    break;
                default:
                    break;
            }

            // Channels 1 and 2 open an external page rather than waiting for a server reply. An
            // alert is shown whose callback, PayFinish, marks the data for update, returns to the
            // net page and refreshes the balance.
            if (type == 1 || type == 2)
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("110080"),
                    TextManager.Instance.GetByID("110078"), TextManager.Instance.GetByID("110079"), PayFinish));
            }
        }

        private void PayFinish()
        {
            // Does nothing once DESTROY has dropped the view.
            if (ViewComponent != null)
            {
                StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
                store.isNeedUpdateData = true;
                ViewComponent.BackToNetPage();
                SupportClient.FlushCurMoney(1);
            }
        }

        void OnClickCzCardBtn(GameObject go)
        {
            AudioClipManager.Instance.PlaySoundStart(49000000, false);
            StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            // The card button's name must be the numeric card type id; it is stored in idcard
            // before the pay view opens.
            store.idcard = int.Parse(go.name);
            ViewComponent.PopPayView(go);
        }

        void OnClickCzCardMoney(GameObject go)
        {
            StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            // The money label sits under its card button, so the label's parent is the object
            // passed to the pay view.
            ViewComponent.PopPayView(go.transform.parent.gameObject);
        }

        void FlushBeanInStore()
        {
            StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            store.flushPlayerDou();
        }

        void SuportToAddBeanForUpmp(string result)
        {
            StoreProxy store = GameFacade.Instance.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            store.SuportToAddForUpmpPay(result);
        }

        void BackToCzNetPanel(GameObject go)
        {
            ViewComponent.BackToNetPage();
        }

        void BackFromCardInputView(GameObject go)
        {
            ViewComponent.BackFromInputViewByIsFromElteNo();
        }

        void BackFromCardPageView(GameObject go)
        {
            ViewComponent.BackFromCardItemView();
        }

        void OpenCzRizhi()
        {
            SendNotification("open_log", LogProxy.LogType.recharge);
        }

        
    }
}
