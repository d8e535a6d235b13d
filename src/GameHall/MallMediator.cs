/*
 * Drives the mall screen of the game hall as a PureMVC mediator. Init builds a MallView from the
 * mall UI asset and subscribes handlers to its events. Most handlers fetch MallProxy and call one
 * of its request methods. Incoming notifications, each named NAME plus a suffix, switch the view
 * between panels or hand it data. MallProxy's static fields (detail, goodsexchange, shoplevel,
 * GoodList) carry state between handlers and pick the branch taken. Notifications that arrive
 * while the base waiting flag is set are queued. Every other handler assumes Init has already
 * created the view.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using System;
using System.Collections;
using GameHall;

namespace GameHall
{
    public class MallMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME. Every notification constant below is this prefix followed by a
        /// suffix, so SHOW has the value "MallMediatorShowUI". The string values are the real
        /// notification names, and several are spelled differently from their constant names.
        /// GETADRESSLIST, for example, is "MallMediatorGetAdresLlist". Senders should use the
        /// constants rather than retyping the strings.
        /// </summary>
        public new const string NAME = "MallMediator";

        /// <summary>
        /// Raised from LoadFinish when the view reports that its UI has loaded, just before the
        /// base class handles the same event.
        /// </summary>
        public event Action loadFinish;
        /// <summary>
        /// ClosePanel invokes it once with the close result and then sets it to null, so a listener
        /// must subscribe again for each opening of the mall.
        /// </summary>
        public event Action<bool> finish;

        /// <summary>
        /// Handled by calling Init, which builds a new MallView every time it runs.
        /// </summary>
        public const string	LOAD = NAME + "Load";
        public const string SHOW = NAME + "ShowUI";
        public const string INITMAINDATA = NAME + "InitMainData";
        public const string	DESTROY = NAME + "Destroy";
        public const string HIDE = NAME + "Hide";

        public const string GETGOODSLIST = NAME + "GetGoodsList";
        public const string DETAIL = NAME + "Detail";
       
        public const string SHOWMAINPANEL = NAME + "ShowMainPanel";
        public const string SHOWNULLPANEL = NAME + "ShowNullPanel";

        public const string SHOWUIBANGDING = NAME + "ShowBangding";

        public const string GETADRESSLIST = NAME + "GetAdresLlist";
        public const string DELETEADDRESS = NAME + "DeleteAddress";
        public const string NEWADDRESS = NAME + "NewAddress";
        public const string MODIFYADDRESS = NAME + "ModifyAddress";
        public const string SHOWSCANNINGPANEL = NAME + "ShwoScanningPanel";
        public const string SHOWSCANNINGSUCCESSFULPANEL = NAME + "ShowScanningSuccessfulPanel";
        public const string SHOWQQINPUTPANEL = NAME + "ShowQQInputPanel";
        public const string SHOWPAYINPUTPANEL = NAME + "ShowPayInputPanel";
        public const string SHOWPHONEINPUTPANEL = NAME + "ShowPhoneInputPanel";
        public const string SHOWVIRTUALSUCCESSFUPANEL = NAME + "ShowVirtualSuccessfulPanel";
        public const string SHOWMODIFYADDRESSPANEL = NAME + "ShowModifyAddressPanel";
        public const string SHOWNEWADRESSPANEL = NAME + "ShowNewAddressPanel";
        public const string SHOWCONSIGNEEINFOPANEL = NAME + "ShowConsigneeInfoPanel";

        public const string GETGOODSEXCHANGE = NAME + "GetGoodsExchange";
        /// <summary>
        /// Not the same as GENRATEORDERS below. This one only shows the order-records panel.
        /// GENRATEORDERS also rebuilds the goods list and requests the order list.
        /// </summary>
        public const string GENERATEORDERS = NAME + "Generateorders";
        public const string SETCURRMAINPAGEINDEX = NAME + "SetCurrmainpageIndex";
        public const string SHOWORDERCONFIRMPANEL = NAME + "ShowOrderConfirmPanel";
 
        public const string SHOWORDERLISTPANEL = NAME + "ShowOrderListPanel";
        public const string SHOWENTITYSHOPCONFIRMPANEL = NAME + "ShowEntityShopConfirmPanel";
        public const string SHOWENTITYSUCCESSFYLRMPANEL = NAME + "EntityShopSuccessfulPanel";
        public const string GETGOODSEXPRESSINFO = NAME + "Get_Goods_Express_Info";
        /// <summary>
        /// Its value is "MallMediatorGenRateorders", which is distinct from GENERATEORDERS'
        /// "MallMediatorGenerateorders". The two notifications are therefore routed separately.
        /// </summary>
        public const string GENRATEORDERS = NAME + "GenRateorders";
        public const string REFRESHINVENTORY = NAME + "RefreshInventory";
        public const string GETINVENTORY = NAME + "GetInventory";
        public const string ROTATE = NAME + "Rotate";

        /// <summary>
        /// The value contains a space ("MallMediatorfinish data"), so senders must use this
        /// constant exactly.
        /// </summary>
        public const string FINISHDATA = NAME + "finish data";
        public const string BEANTOCARD = NAME + "beantocard";

        public const string SHOWCHOICELATELYSHOPPAGE = NAME + "ShowChoiceLatelyShopPage";
        public const string SHOWCHOICELISTSHOPPAGE = NAME + "ShowChoiceListShopPage";
        public const string SHOWCHOICEAREALIST1PAGE = NAME + "ShowChoiceAreaList1Page";
        public const string SHOWCHOICELANDMARKLIST1PAGE = NAME + "ShowChoicelandmarkList1Page";
        public const string SHOWCHOICELANDMARKLIST2PAGE = NAME + "ShowChoicelandmarkList2Page";
        public const string CALLPHONE = NAME + "CallPhone";

        public const string SHOPADDRCALLBACK = NAME + "ShopAdrCallBack";

        public const string AWARDINITDATA = NAME + "AwardInitData";

        public const string CLOSESHARETIPS = NAME + "CloseShareTips";
        
        /// <summary>
        /// Holds the id chosen in Send_DeleteAddressEvent until the user confirms and deleteaddress
        /// sends it. If a second delete is requested before that confirmation, the later id
        /// replaces the first.
        /// </summary>
        private string Address_ID = string.Empty;
        /// <summary>
        /// Most handlers fetch this again from GameFacade before they use it. The DESTROY case
        /// reads proxy.pagelist without fetching, so it relies on an earlier SHOW, INITMAINDATA or
        /// other handler having assigned the field.
        /// </summary>
        private MallProxy proxy;

        private string ItemId = string.Empty;

        /// <summary>
        /// mall 注册
        /// </summary>
        public MallMediator()
            : base(NAME)
        {
        }

        /// <summary>
        /// 注册
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            // The view has to exist before any of the subscriptions below, because each one adds a
            // handler to an event on this instance.
            ViewComponent = new MallView(AssetsManager.Instance.GetUIAsset(UILib.Mall));
            //更换掉加载loading
            ViewComponent.loadFinish += LoadFinish;

            // Each view event is wired to a handler in this class. Most of those handlers just
            // forward the user's action to a MallProxy request method.
            ViewComponent.setcategory += SetCategorySelectedEvent;
            ViewComponent.setsorting += SetSortingSelectedEvent;
            ViewComponent.selectitem += SelectItemEvent;
            ViewComponent.secondsubmit += Second_SubmitEvent;
            ViewComponent.newaddresssubmit += SendNewAddress_SubmitEvent;
            ViewComponent.modifyaddresssubmit += SendModifAddress_SubmitEvent;
            ViewComponent.sendmainpagerequest += Send_MainPage_RequestDragEvent;
            ViewComponent.close += ClosePanel;
            ViewComponent.deleteaddress += Send_DeleteAddressEvent;
            ViewComponent.selectaddress += SelectAddressEvent;
            ViewComponent.ordersubimt += OrderSubimtEvent;
            ViewComponent.scanning += ScanningEvent;
            
            ViewComponent.qqsubimt += QQSubimtEvent;
            ViewComponent.paysubimt += PaySubimtEvent;
            ViewComponent.phonesubimt += PhoneSubimtEvent;
            ViewComponent.generateordersevent += GenerateOrdersEvent;
            ViewComponent.selectorder += SelectOrdersEvent;
            ViewComponent.flicjingsubmit += FlickingSubmitEvent;
            ViewComponent.getaddresslist += Send_Goods_Address_List;
            ViewComponent.shownewaddress += ShowNewAddress;
            ViewComponent.sharecircle += ShareCircleBtn;
            ViewComponent.sharefriends += ShareFriendsBtn;
            ViewComponent.beantocard += Beantocard;
            ViewComponent.selectexpxtodou += SelectEXPxToDou;
            ViewComponent.getverification += GetverCodeEvent;
            ViewComponent.choicelandmark += ChoiceLandMarkEvent;
            ViewComponent.selectshop += SelectShopEvent;
            ViewComponent.callphone += CallPhone;
            ViewComponent.shopaddr_select += Shopaddr_Select;
            ViewComponent.sharepastqq += SharePasteQQ;
            ViewComponent.sharesavephoto += ShareSavePhoto;
            ViewComponent.sharesavepicture += ShareSavePicture;

            // The view is shown before base.Init runs, so the mall UI is already visible when the
            // base setup starts.
            ViewComponent.Show();

            base.Init();
        }

        /// <summary>
        /// 关注消息
        /// </summary>
        /// <returns></returns>
        public override IList<string> ListNotificationInterests()
        {
            // PureMVC delivers a notification to this mediator only if its name is in this list. A
            // case in HandleNotification whose constant is not listed here is never reached
            // through normal routing.
            List<string> temp = new List<string>();
            temp.Add(SHOW);
            temp.Add(DESTROY);
            temp.Add(LOAD);
            temp.Add(DETAIL);
            temp.Add(SHOWMAINPANEL);
            temp.Add(SHOWNULLPANEL);
            temp.Add(DELETEADDRESS);
            temp.Add(GETGOODSLIST);
            temp.Add(GETADRESSLIST);
            temp.Add(SHOWUIBANGDING);
            temp.Add(SHOWQQINPUTPANEL);
            temp.Add(SHOWPAYINPUTPANEL);
            temp.Add(SHOWPHONEINPUTPANEL);
            temp.Add(SHOWVIRTUALSUCCESSFUPANEL);
            temp.Add(SHOWMODIFYADDRESSPANEL);
            temp.Add(SHOWNEWADRESSPANEL);
            temp.Add(NEWADDRESS);
            temp.Add(MODIFYADDRESS);
            temp.Add(SHOWSCANNINGPANEL);
            temp.Add(GETGOODSEXCHANGE);
            temp.Add(SETCURRMAINPAGEINDEX);
            temp.Add(GENERATEORDERS);
            temp.Add(SHOWORDERCONFIRMPANEL);
            temp.Add(SHOWORDERLISTPANEL);
            temp.Add(SHOWENTITYSHOPCONFIRMPANEL);
            temp.Add(SHOWENTITYSUCCESSFYLRMPANEL);
            temp.Add(GETGOODSEXPRESSINFO);

            temp.Add(SHOWSCANNINGSUCCESSFULPANEL);
            temp.Add(GENRATEORDERS);
            temp.Add(INITMAINDATA);

            temp.Add(REFRESHINVENTORY);
            temp.Add(GETINVENTORY);
            temp.Add(ROTATE);

            temp.Add(HIDE);

            temp.Add(FINISHDATA);
            temp.Add(BEANTOCARD);

            temp.Add(SHOWCHOICELATELYSHOPPAGE);
            temp.Add(SHOWCHOICELISTSHOPPAGE);
            temp.Add(SHOWCHOICEAREALIST1PAGE);
            temp.Add(SHOWCHOICELANDMARKLIST1PAGE);
            temp.Add(SHOWCHOICELANDMARKLIST2PAGE);
            temp.Add(CALLPHONE);

            temp.Add(SHOPADDRCALLBACK);

            temp.Add(AWARDINITDATA);
            temp.Add(CLOSESHARETIPS);

            return temp;
        }

        /// <summary>
        /// 界面
        /// </summary>
        public MallView ViewComponent
        {
            // Casts the base m_viewComponent to MallView. The DESTROY case sets it to null, so it
            // stays null between closing the mall and the next Init.
            get { return (MallView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// 加载UI完成
        /// </summary>
        protected override void LoadFinish()
        {
            // Checks for null first, because invoking an event that has no subscribers would
            // throw.
            if (loadFinish != null)
            {
                loadFinish();
            }

            base.LoadFinish();
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        /// <param name="notification"></param>
        public override void HandleNotification(INotification notification)
        {
            // While the base waiting flag is set, every notification is queued instead of handled.
            // A SHOW that arrives with no view still runs Init first, so the view exists by the
            // time the queued SHOW is processed.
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
               case LOAD: //加载UI       
                    // Builds the view and subscribes all handlers. Receiving LOAD twice would
                    // create a second view and subscribe everything again on that new instance.
                    Init();        
                    break;
               case INITMAINDATA:
                    // Restores the view's page index from the proxy before the main UI is built.
                    // It then fills the list from the static MallProxy.GoodList rather than from
                    // the notification body.
                    proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
                    ViewComponent.currmainpageindex = proxy.currindex;
                    ViewComponent.ShowMallPanel();
                    ViewComponent.InitMainUI();
                    ViewComponent.AddMallItem(MallProxy.GoodList);
                    break;
                case SHOW: //打开界面
                    ViewComponent.Show();
                    proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
                    // Asks the proxy to fetch its data when the mall opens. The address list is
                    // requested just below.
                    proxy.Get();
                    
                    if (ViewComponent != null)
                    {
                        proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;                  
                        // Requests the receiving-address list. ViewComponent.receivinflist is
                        // assigned only in the GETADRESSLIST case, and ShowNewAddress and
                        // SelectAddressEvent both read it.
                        proxy.Send_Goods_Address_List();
                        // Deactivates the lobby and room mediators while the mall is open. The
                        // DESTROY case sends the same two notifications with true to turn them
                        // back on.
                        SendNotification("LobbyMediatorActive", false);
                        SendNotification("RoomMediatorActive", false);
                        GameCamera.Instance.LoacUICamera(1);//特殊
                        // Resets browsing to page 1 with category "0" and sorting "0".
                        // Send_Goods_List shifts that category "0" to "-1" when it sends a
                        // request.
                        ViewComponent.currmainpageindex = 1;
                        ViewComponent.currcategory = "0";
                        ViewComponent.currsorting = "0";
                    }                
                    break;
                case DESTROY: //销毁界面
                    if (ViewComponent != null)
                    {
                            // Teardown runs in this order: clear cached pages, stop view updates,
                            // destroy the view and null it, release the UI mask held under NAME,
                            // unload web textures, then reactivate the lobby and room.
                            proxy.pagelist.Clear();
                            ViewComponent.DectroyUpdateEvent();
                            ViewComponent.Destroy();
                            ViewComponent = null;                          
                            UIMask.Instance.UnLock(NAME);
                            LoadWebTexture.Instance.Unload();
                            SendNotification("LobbyMediatorsendpupmsgcount");
                            SendNotification("LobbyMediatorActive", true);
                            SendNotification("RoomMediatorActive", true);
                    
                            AlertProxy alertProxy = GameFacade.Instance.RetrieveProxy(AlertProxy.NAME) as AlertProxy;
                            // The award prompt is sent only when MallProxy.isAward is true and the
                            // hall is not in the middle of logging out.
                            if (MallProxy.isAward == true && alertProxy.IsHallLogOut == false)
                            {
                                SendNotification("opengetaward");
                            }      
                    }                                 
                    break;
                case SHOWMAINPANEL: //显示商城面板
                    ViewComponent.ShowMallPanel();
                    break;
                case GETGOODSLIST: //显示商城
                    // The body must be a List<Goods>. Any other type makes this cast throw
                    // InvalidCastException.
                    ViewComponent.AddMallItem((List<Goods>)notification.Body);
                    break;
                case DETAIL: //显示详情
                    ViewComponent.InitSencondUI((Detail)notification.Body);
                    break;
                case SHOWNULLPANEL: //隐藏面板
                    // Passes an empty panel name to SetPanelShow. ClosePanel makes the same call
                    // before it destroys the view.
                    ViewComponent.SetPanelShow(string.Empty);                    
                    break;
                case SHOWUIBANGDING: //显示绑定界面
                break;
                case SHOWQQINPUTPANEL: //显示QQ兑换输入界面
                    ViewComponent.ShowQQInputPanel();
                    break;
                case SHOWPAYINPUTPANEL: //显示Pay兑换输入界面
                    ViewComponent.ShowPayInputPanel();
                    break;
                case SHOWPHONEINPUTPANEL: //显示Phone兑换输入界面
                    ViewComponent.ShowPhoneInputPanel();
                    break;
                case SHOWVIRTUALSUCCESSFUPANEL: //显示虚拟物品兑换成功界面
                    ViewComponent.ShowVirtualSuccessfulPanel();
                    break;
                case SHOWMODIFYADDRESSPANEL: //显示修改面板
                    ViewComponent.ShowModifyAddressPanel();
                    break;
                case SHOWNEWADRESSPANEL: //打开新建收货地址界面
                    ViewComponent.ShowNewAddressPanel();
                    break;
                case SHOWCONSIGNEEINFOPANEL: //打开修改界面
                    ViewComponent.ShowConsigneeInfoPanel();
                    break;
                case GETADRESSLIST: //收货地址列表                    
                    // Replaces the view's list reference with the body. Later additions, edits and
                    // reordering work on this list object.
                    ViewComponent.receivinflist = (List<ReceivingInfo>)notification.Body;
                    break;
                case DELETEADDRESS: //收货地址列表                    
                    ViewComponent.ShowConsigneeInfoPanel();
                    // Shows the consignee panel first, then refreshes the address list using the
                    // deleted address id carried as a string body.
                    ViewComponent.RefreshAddressList((string)notification.Body);
                    break;
                case NEWADDRESS: //新增的地址列表                    
                    // Adds the new address to the list and returns to the order panel.
                    // MODIFYADDRESS below does the same for an edited address.
                    ViewComponent.NewAddressAddList((ReceivingInfo)notification.Body);
                    ViewComponent.ShowOrderPanel();
                    break;
                case MODIFYADDRESS: //更改某条地址列表                    
                    ViewComponent.ModifyAddressList((ReceivingInfo)notification.Body);
                    ViewComponent.ShowOrderPanel();
                    break;

                case SHOWSCANNINGPANEL: //滴滴滴的扫描
                    ViewComponent.ShowFlickingPanel();
                    break;
                case SHOWSCANNINGSUCCESSFULPANEL: //面额扫描兑奖
                    ViewComponent.ShowFlickingSuccessfulPanel();                   
                    break;

                case GETGOODSEXCHANGE: //物品兑换的类型
                    // ShowVirtual picks the next screen from MallProxy.goodsexchange.style.
                    ShowVirtual();
                    break;
                   
                case SHOWORDERCONFIRMPANEL: //订单确认
                    // The body is converted with ToString and int.Parse. SendGoods_Exchange and
                    // ShowVirtual send style strings such as "5", which becomes 5. A non-numeric
                    // body throws FormatException.
                    int id=int.Parse(notification.Body.ToString());
                    ViewComponent.ShowOrderConfirmPanel(id);
                    break;

                case SETCURRMAINPAGEINDEX: //设置主界面索引
                    break;
                case GENERATEORDERS: //兑换记录界面
                    ViewComponent.ShowGenerateOrdersPanel();
                    break;
                case SHOWENTITYSUCCESSFYLRMPANEL: //实物商品完成界面
                    ViewComponent.ShowEntityShopSuccessfulPanel();                  
                    break;
                case SHOWORDERLISTPANEL: //订单列表界面
                    // The order list is assigned before ShowOrderListPanel runs, so the panel is
                    // built from this body.
                    ViewComponent._orderitemlist = (List<OrdersItem>)notification.Body;
                    ViewComponent.ShowOrderListPanel();
                    break;
                case GETGOODSEXPRESSINFO: //物流信息
                    ViewComponent.ShowLogisticsPanel();
                    break;
                case GENRATEORDERS: //重新生成主界面
                    ViewComponent.Show();                   
                    proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
                    // Rebuilds the first listing using the view's current page, sorting "0" and
                    // category "-1". Category "-1" is what Send_Goods_List produces for view
                    // category "0". The handler then requests the order list.
                    proxy.currindex = ViewComponent.currmainpageindex;
                    proxy.sorting = "0";
                    proxy.category = "-1";                    
                    proxy.Send_Goods_List_Message("-1", "0");
                    GenerateOrdersEvent();
                    break;
                case REFRESHINVENTORY: //刷新库存
                    // The body is split on ';' and only the first part is used as the item id. For
                    // "12;3", the detail for "12" is requested again. This happens only when the
                    // current detail's PrizeVirtual is "1" or "3".
                    string[] refreshidsorting = notification.Body.ToString().Split(new char[] { ';' });
                    if (MallProxy.detail.PrizeVirtual == "1" || MallProxy.detail.PrizeVirtual == "3")//库存判断
                    {
                        SelectItemEvent(refreshidsorting[0]);
                    }
                    break;
                case GETINVENTORY://确定兑换
                    // The body is parsed as a stock count. Any value above 0 goes on to the
                    // exchange. A value of 0 or less shows an alert whose action, callCancel,
                    // re-requests the item's detail. A non-numeric body throws FormatException.
                    if (int.Parse(notification.Body.ToString()) > 0)
                    {
                        SendGoods_Exchange();
                    }
                    else
                    {
                        SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"),
                                                                                               "下手慢了，道具已经被兑换走啦。"
                                                                                               , TextManager.Instance.GetByID("260005"), 
                                                                                               new Action(callCancel), true));            
                    }
                    break;

                case FINISHDATA://发送数据完毕
                    // Clears the view's sending flag once the data transfer has finished.
                    ViewComponent.sendingData = false;
                    break;
                case HIDE://隐藏商城
                    ViewComponent.Hide();
                    break;
                case BEANTOCARD://兑换列表
                    ViewComponent.InitBeanToCardUI(notification.Body.ToString());
                    break;
                case SHOWENTITYSHOPCONFIRMPANEL://实物商品兑换确定界面
                     ViewComponent.InitEntityShopConfirmUI();
                    break;
                case SHOWCHOICELATELYSHOPPAGE://邮寄到家判断是否有最近门店
                     ViewComponent.ShowChoiceLatelyShopPage();
                    break;
                case SHOWCHOICELISTSHOPPAGE://时光超市列表界面
                     ViewComponent.ShowChoiceListShopPage();
                    break;
                case SHOWCHOICELANDMARKLIST1PAGE://目标地标1的显示
                   ViewComponent.ShowChoicelandmarkList1Page();
                    break;
                case SHOWCHOICELANDMARKLIST2PAGE://目标地标2的显示
                    ViewComponent.ShowChoicelandmarkList2Page();
                    break;
                  case CALLPHONE://拨打手机号
                    break;
                case SHOPADDRCALLBACK://增加选择的时光超市地址
                    // MallProxy.shoplevel is set by Shopaddr_Select just before its request, and
                    // it decides what this reply fills. For example, ShowVirtual with style "7"
                    // and no nearby shop calls Shopaddr_Select("0","1"), so the reply lands in
                    // case "0" and opens the first area page. Levels "3" to "5" do nothing.
                    switch(MallProxy.shoplevel)
                    {
                            case "0":
                                ViewComponent.ShowChoiceAreaList1Page(notification.Body.ToString());//省
                                break;
                            case "1":
                                ViewComponent.CreatNaerList2(notification.Body.ToString(), null);//市
                                break;
                            case "2":
                                ViewComponent.InitChoiceLandMark1(notification.Body.ToString() );//地区
                                break;
                            case "3":
                                break;
                            case "4":
                                break;
                            case "5":
                                break;
                    }
                    break;
                    case AWARDINITDATA:
                    // Runs the exchange directly, without the bound-phone check that
                    // Second_SubmitEvent does first.
                    SendGoods_Exchange();
                    break;
                    case CLOSESHARETIPS:
                    // Guarded because this notification can arrive after DESTROY has already set
                    // the view to null.
                    if (ViewComponent != null)
                    {
                         ViewComponent.CloseCircleTips();
                    }
                   
                    break;
            }
        }

        /// <summary>
        /// 关闭  
        /// </summary>
        private void CloseAlertPanel()
        {
        }

        /// <summary>
        /// 打电话通知 
        /// </summary>
        /// <param name="num"></param>
        public void CallPhone(string num)
        {
            // Forwards the number as the body of the "call Phone num" notification.
            SendNotification("call Phone num", num);
        }

        /// <summary>
        /// Reloads the listing from page 1. It resets the proxy's page, marks a refresh and clears
        /// the view's items. It then requests pages 1 through proxy.lastcurrindex with category
        /// "-1" and sorting "0", keeping the view's page index in step with each request. If
        /// lastcurrindex is 3, pages 1, 2 and 3 are requested. If it is 0, nothing is requested.
        /// </summary>
        public void ceshi()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.currindex = 1;
            proxy.isrefresh = true;
            ViewComponent.DestroyItemList();
            for (int i = 0; i < proxy.lastcurrindex; i++)
            {
                proxy.currindex = 1 + i;               
                ViewComponent.currmainpageindex = proxy.currindex;
                proxy.Send_Goods_List_Message("-1", "0");
            }
            
          
        }
        private void callCancel()
        {          
           // Reloads the detail for the item being exchanged, which refreshes what the view shows
           // after the out-of-stock alert is dismissed.
           SelectItemEvent(MallProxy.goodsexchange.id); 
        }
        /// <summary>
        /// 关闭界面      
        /// </summary>
        private void ClosePanel(bool success)
        {
            // Stops view updates and hides the panels. It then reports the result to finish
            // exactly once and clears it. Last, it sends DESTROY, which destroys the view and sets
            // it to null.
            ViewComponent.DectroyUpdateEvent();
            ViewComponent.SetPanelShow(string.Empty);

            if (finish != null)
            {
                finish(success);
                finish = null;
            }

            SendNotification(DESTROY);
        }

        /// <summary>
        /// 一级选择分类设置
        /// </summary>
        /// <param name="name"></param>
        private void SetCategorySelectedEvent(string name)
        {
            
            // A new category restarts the listing, so the page goes back to 1 and the scroll
            // slider to 0 before the request is sent.
            ViewComponent.currmainpageindex = 1;
            ViewComponent.ItemProgressBar.GetComponent<UISlider>().value = 0;

            // Send_Goods_List takes the page from ViewComponent.currmainpageindex, so the value
            // passed here has already been reset to 1.
            Send_Goods_List(name, ViewComponent.sorting, ViewComponent.currmainpageindex);
        }
        /// <summary>
        /// 收货地址
        /// </summary>
        private void Send_Goods_Address_List()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.Send_Goods_Address_List();
        }
        /// <summary>
        /// 二级选择种类设置
        /// </summary>
        /// <param name="name"></param>
        private void SetSortingSelectedEvent(string name)
        {
           
            // A change of sorting also restarts the listing at page 1 with the slider at 0.
            ViewComponent.currmainpageindex = 1;
            ViewComponent.ItemProgressBar.GetComponent<UISlider>().value = 0;

            Send_Goods_List(ViewComponent.category, name, ViewComponent.currmainpageindex);
        }
       
        /// <summary>
        /// 获取列表信息
        /// </summary>
        /// <param name="category">一级选择分类设置</param>
        /// <param name="sorting">二级选择分类设置</param>
        private void Send_Goods_List(string category, string sorting, int index)
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // The index parameter is not read. The page number comes from the view's current page.
            proxy.currindex = ViewComponent.currmainpageindex;
            proxy.sorting = sorting;
            // The view's category numbering is one higher than the proxy's: "0" becomes "-1" and
            // "3" becomes "2". A non-numeric category throws FormatException, and the proxy's
            // sorting and page are already changed at that point.
            proxy.category = (int.Parse(category) - 1).ToString();
            proxy.Send_Goods_List_Message(proxy.category, proxy.sorting);
        }

        /// <summary>
        /// 显示二级面板
        /// </summary>
        /// <param name="id">物品ID</param>
        private void SelectItemEvent(string id)
        {
            
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;                    
            // Requests the detail for the item id. The DETAIL case passes the resulting Detail
            // body to InitSencondUI.
            proxy.Send_Goods_Detail_Message(id);                  
           
        }

        /// <summary>
        /// 兑换商品
        /// </summary>
        public void SendGoods_Exchange()
        {          
            // Branches on MallProxy.detail.PrizeVirtual. "0" takes the quantity from the view and
            // sends. "1" and "3" send at once. "2", "4" and "6" set the quantity to "1" and open
            // the phone, QQ or pay input panel. "5" fills inputvalues with the player's phone and
            // opens the confirm panel. Any other value does nothing.
            switch (MallProxy.detail.PrizeVirtual)
            {
                case "0":                                       
                        MallProxy.goodsexchange.num = ViewComponent.GetEntityShopNum().ToString();                  
                    proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
                    proxy.Send_Goods_Exchange();
                    break;
                case "1":              
                    proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;                   
                    proxy.Send_Goods_Exchange();
                    break;
                case "2":
                    MallProxy.goodsexchange.num = "1";                    
                        SendNotification(SHOWPHONEINPUTPANEL);                  
                    break;
                case "3":                  
                            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;                         
                            proxy.Send_Goods_Exchange();                
                    break;
                case "4":
                    MallProxy.goodsexchange.num = "1"; 
                        SendNotification(SHOWQQINPUTPANEL);                   
                    break;
                case "5":
                    MallProxy.goodsexchange.num = "1";                      
                            PlayerProxy plyayerproxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
                            Player plyayer = plyayerproxy.MyInfo; 
                            MallProxy.goodsexchange.inputvalues = plyayer.Phone;  
                        SendNotification(SHOWORDERCONFIRMPANEL, "5");                    
                    break;
                case "6":
                       MallProxy.goodsexchange.num = "1";                    
                        SendNotification(SHOWPAYINPUTPANEL);                    
                    break;
            }
        }

        /// <summary>
        /// 二级界面兑换确定按钮激活
        /// </summary>
        private void Second_SubmitEvent()
        {
            PlayerProxy plyayerproxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
            Player plyayer = plyayerproxy.MyInfo;

           // An exchange needs a bound phone. Without one, an alert offers two actions:
           // CloseAlert, which does nothing, and ShwoBangding, which starts binding. The exchange
           // is not resumed from here.
           if (plyayer.IsBindingPhone == false)
           {
               SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"),
                                                                                   TextManager.Instance.GetByID("120138")
                                                                                   , "返回", "去绑定",
                                                                                    new Action(CloseAlert),
                                                                                    new Action(ShwoBangding),
                                                                                    BtnColor.red, BtnColor.green, true));
                  return;                                                        
           }
            else
           {
               SendGoods_Exchange();
           }
        }
        
        /// <summary>
        /// 选择地标
        /// </summary>
        private void ChoiceLandMarkEvent()
        {
                
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // Asks the proxy to submit the landmark choice for the exchange.
            proxy.Send_Goods_LandMarkChoice_Exchange();         
                
        }
        /// <summary>
        /// 控制显示新建收货地址界面
        /// </summary>
        private void ShowNewAddress()
        {
             // At most six receiving addresses are allowed. With six or more already saved, an
             // alert is shown and the new-address panel stays closed. With five, the panel opens.
             if (ViewComponent.receivinflist.Count >= 6)
             {           
                 SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), 
                                                                                    TextManager.Instance.GetByID("120075")
                                                                                        , TextManager.Instance.GetByID("260005"), 
                                                                                    new Action(CloseAlertPanel), true));
                 return;
             }
             ViewComponent.ShowNewAddressPanel();
        }
        private void CloseAlert()
        {
        }
        private void ShwoBangding()
        {

            // Opens binding with the body "P". The handler is removed before it is added, so
            // repeated clicks leave exactly one BindingResult subscription on the binding
            // mediator.
            SendNotification("BindingNumMediatorshow binding", "P");
            BindingNumMediator BNmediator = GameFacade.Instance.RetrieveMediator(BindingNumMediator.NAME) as BindingNumMediator;
            BNmediator.finish -= BindingResult;
            BNmediator.finish += BindingResult;
        }

        private void BindingResult(bool success)
        {
        }
        /// <summary>
        /// QQ兑换
        /// </summary>
        private void QQSubimtEvent()
        {           
         // The QQ, Alipay and phone submit handlers all make the same Send_Goods_Exchange call.
         // Each passes no arguments.
         proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
         proxy.Send_Goods_Exchange();           
        }
        /// <summary>
        /// 支付宝兑换
        /// </summary>
        private void PaySubimtEvent()
        {         
         proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
         proxy.Send_Goods_Exchange();
        }
        /// <summary>
        /// 手机兑换
        /// </summary>
        private void PhoneSubimtEvent()
        {            
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.Send_Goods_Exchange();

        }
        /// <summary>
        /// 确定生成兑换订单 
        /// </summary>
        private void GenerateOrdersEvent()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;  
            // Asks the proxy for the order list.
            proxy.Send_Goods_Order_List();
            
        }
        /// <summary>
        /// 选择收货地址 
        /// </summary>
        /// <param name="id"></param>
        private void SelectAddressEvent(string id)
        {
            // Moves the chosen address to the front. Removing it at index i and inserting it at 0
            // shifts the earlier entries up by one. With ids [a,b,c], choosing "c" gives [c,a,b].
            // If no id matches, the order does not change. The list is then rebuilt and the order
            // panel shown.
            ReceivingInfo temp=new ReceivingInfo();
            for (int i = 0; i < ViewComponent.receivinflist.Count; i++)
            {
                if(ViewComponent.receivinflist[i].id==id)
                {
                    temp = ViewComponent.receivinflist[i];
                    ViewComponent.receivinflist.Remove(ViewComponent.receivinflist[i]);
                    ViewComponent.receivinflist.Insert(0, temp);
                }
            }   
               
            ViewComponent.CreatAddressList(ViewComponent.receivinflist);         
            ViewComponent.ShowOrderPanel();
        }
        /// <summary>
        ///订单确定   
        /// </summary>
        private void OrderSubimtEvent()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // Submitting the order asks the proxy to run its exchange check rather than sending
            // the exchange itself.
            proxy.Send_Goods_Exchange_Check();            
        }
        /// <summary>
        /// 扫描显示
        /// </summary>
        private void ScanningEvent()
        {            
        }

        //下拉滚动条
        private void Send_MainPage_RequestDragEvent(string category, string sorting, string index)
        {              
            // Loads the next page while scrolling. The page comes from the view, the index
            // argument is not read, and the category is shifted down by one as in Send_Goods_List.
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;            
            proxy.currindex = ViewComponent.currmainpageindex;
            proxy.Send_Goods_List_Message((int.Parse(category) - 1).ToString(), sorting);      
        }
        /// <summary>
        /// 删除收货地址
        /// </summary>
        /// <param name="id"></param>
        private void Send_DeleteAddressEvent(string id)
        {
            Address_ID = id;
            // The deletion runs only through the alert's action, deleteaddress, which reads the id
            // saved in Address_ID.
            SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), 
                                                                                TextManager.Instance.GetByID("120086"),
                                                                                TextManager.Instance.GetByID("260005"), 
                                                                                new Action(deleteaddress), true));        
        }
        private void deleteaddress()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.Send_Goods_Address_Delete(Address_ID);
        }
        /// <summary>
        /// 更改收货地址面板
        /// </summary>
        /// <param name="id">原ID</param>
        /// <param name="provinces">省</param>
        /// <param name="city">市</param>
        /// <param name="area">区</param>
        /// <param name="street">街道</param>
        /// <param name="name">姓名</param>
        /// <param name="phone">联系号码</param>
        private void SendModifAddress_SubmitEvent(string id, string provinces, string city,
                                                  string area, string street, string name,
                                                  string phone)
        {          
            // Passes all address fields to the proxy's modify request.
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.Send_Goods_Address_Modify(id, provinces,
                                            city, area,
                                            street, name,
                                            phone);
        }
        /// <summary>
        /// 发送新地址信息
        /// </summary>
        /// <param name="id">新ID</param>
        /// <param name="provinces">省</param>
        /// <param name="city">市</param>
        /// <param name="area">区</param>
        /// <param name="street">街道</param>
        /// <param name="name">姓名</param>
        /// <param name="phone">联系号码</param>
        private void SendNewAddress_SubmitEvent(string id, string provinces, string city,
                                                string area, string street, string name,
                                                string phone)
        {           
            // A new address goes through the same Send_Goods_Address_Modify call as an edit, with
            // the id given by the view.
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.Send_Goods_Address_Modify(id, provinces,
                                            city, area,
                                            street, name,
                                            phone);
        }
        /// <summary>
        /// 查看物流方式 
        /// </summary>
        /// <param name="id"></param>
        private void SelectOrdersEvent(string id)
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // Requests logistics information for the selected order. The GETGOODSEXPRESSINFO case
            // then shows the logistics panel.
            proxy.Send_Goods_Express_Info(id); 
        }

        private void FlickingSubmitEvent(string SupermarketID, string PrizeID, string num)
        {   
          proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
          // Forwards the supermarket id, prize id and count from the scan form to the proxy's scan
          // exchange.
          proxy.Send_Goods_Scan_Exchange(SupermarketID, PrizeID, num);    
        }
        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="id"></param>
        private void Send_QRCODE(string id)
        {       
        }
        /// <summary>
        /// 真实物品检验
        /// </summary>
        public void ShowVirtual()
        {

            // Chooses the next screen from goodsexchange.style. Styles "1" and "3" go to the order
            // panel when inputvalues is not "0", and otherwise to the new-address panel. Styles
            // "2", "4", "5" and "6" open the confirm panel with the style as its body. Style "0"
            // and unknown styles do nothing.
            switch (MallProxy.goodsexchange.style)
            {
                case "0":
                    //直接兑换
                    break;
                case "1": //邮寄到家  
                    if (MallProxy.goodsexchange.inputvalues != "0")
                    {
                        ViewComponent.ShowOrderPanel();
                    }
                    else
                    {
                        SendNotification(SHOWNEWADRESSPANEL);
                    }
                    break;
                case "2": //QQ会员 
                    SendNotification(SHOWORDERCONFIRMPANEL, "2");
                    break;
                case "3": //游戏物品(实物)
                    if (MallProxy.goodsexchange.inputvalues != "0")
                    {
                        ViewComponent.ShowOrderPanel();
                    }
                    else
                    {
                        SendNotification(SHOWNEWADRESSPANEL);
                    }
                  
                    break;
                case "4": //手机充值
                    SendNotification(SHOWORDERCONFIRMPANEL, "4");
                    break;
                case "5": //话费充值

                    SendNotification(SHOWORDERCONFIRMPANEL, "5");
                    break;
                case "6": //支付宝             
                    SendNotification(SHOWORDERCONFIRMPANEL, "6");                  
                    break;
                case "7": //时光超市
                        // Substring(1,2) reads the second and third characters, and throws
                        // ArgumentOutOfRangeException when inputvalues is shorter than three
                        // characters. When these characters match, there is no nearby shop, so
                        // selection starts from level "0".
                        if(MallProxy.goodsexchange.inputvalues.Substring(1,2)=="~-")
                        {  
                            ViewComponent.nearshop = 0;   
                            Shopaddr_Select("0","1");
                        }
                        else
                        {
                            string strnum=MallProxy.goodsexchange.inputvalues;
                            // Drops the first two characters and splits the rest on '~'.
                            // String.Split always returns at least one element, so this path sets
                            // nearshop to 1 and opens the nearest-shop page.
                            string str = strnum.Remove(0, 2);
                            string[] values = str.Split(new char[] { '~' });

                            if (values.Length == 0)
                            {
                               
                            }
                            else
                            {
                                ViewComponent.nearshop = 1; 
                                SendNotification(SHOWCHOICELATELYSHOPPAGE);//有附近站点
                            }
                        }
                      break;
            }
        }
        /// <summary>
        /// 分享
        /// </summary>
        /// <param name="bb"></param>
        private void ShareCircleBtn(byte[] bb)
        {    
            //微信分享            
            SendNotification("open wechat share", bb);
            // After opening the share, records the mall share target with the exchanged item's id,
            // so the share is linked to that item.
            ShareProxy Shareproxy = GameFacade.Instance.RetrieveProxy(ShareProxy.NAME) as ShareProxy;
            Shareproxy.SetShareParam(Shareobjective.MallShare,MallProxy.goodsexchange.id,1);           
        }     
      

        private void ShareFriendsBtn(byte[] bb)
        {
            
            //微信分享
                SendNotification("open wechat share to friend", bb);
           
        }
        /// <summary>
        /// 豆子兑换话费
        /// </summary>
        private void Beantocard()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            proxy.Send_EXm_Main();
        }
      

        /// <summary>
        /// 选择人气值兑豆子
        /// </summary>
        /// <param name="go"></param>
        private void SelectEXPxToDou(GameObject go)
        {
            // The exchange is offered only when the Crabvalue label shows more than 100. A value
            // of 100 does nothing, and a non-numeric label throws FormatException. The Crabvalue
            // and Beanvalue texts fill the confirmation message.
            UILabel label =go.transform.Find("Exchange/Crabvalue").GetComponent<UILabel>();
            if (int.Parse(label.text) > 100)
            {
                string EXPx = go.transform.FindChild("Exchange/Crabvalue").GetComponent<UILabel>().text;
                string Dou = go.transform.FindChild("Exchange/Beanvalue").GetComponent<UILabel>().text;
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("120108"),
                                                                                    TextManager.Instance.GetByID("120109",EXPx,Dou)
                                                                                    , TextManager.Instance.GetByID("120111"), 
                                                                                    TextManager.Instance.GetByID("120110"),
                                                                                    new Action(CloseAlertPanel), 
                                                                                    new Action(ConfirmEXPxToDou), 
                                                                                    BtnColor.red,
                                                                                    BtnColor.green, false));
                // Send_EXm_PxToDou takes no arguments, so the chosen row's parent object name is
                // stored in MallProxy.EXPxToDouID for the confirm action to use.
                MallProxy.EXPxToDouID = go.transform.parent.name;
            }
        }

        private void ConfirmEXPxToDou()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // Runs when the exchange alert is confirmed.
            proxy.Send_EXm_PxToDou();
        }
        /// <summary>
        /// 话费获取验证码
        /// </summary>
        private void GetverCodeEvent()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // Asks the proxy to send the verification code again.
            proxy.ResendVerificationCode();
        }
        /// <summary>
        /// 点击确定 选择地标
        /// </summary>
        private void SelectShopEvent()
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // Asks the proxy to submit the chosen shop for the exchange.
            proxy.Send_Goods_ShopChoice_Exchange(); 
        }
        /// <summary>
        /// 请求地址数据
        /// </summary>
        /// <param name="level"> 等级</param>
        /// <param name="id"> ID</param>
        private void Shopaddr_Select(string level, string id)
        {
            proxy = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            // The level is stored before the request so the SHOPADDRCALLBACK case knows which list
            // the reply fills.
            MallProxy.shoplevel = level;
            proxy.ShopAddr_Select(level, id);           
        }

        /// <summary>
        /// 粘贴QQ
        /// </summary>
        /// <param name="data"></param>
        private void SharePasteQQ(byte[] data)
        {
            // Copies the image to the clipboard. SharePasteQQCallBack receives the result and
            // shows a success or failure alert.
            SendNotification("save picture to clipboard", new PictureInfo(SharePasteQQCallBack, data));
        }
        private void SharePasteQQCallBack(bool state)
        {
            if (state)
            {
                // Both alerts share the same title and button text and differ only in the message
                // id. Their action, AlertMatchEnd_CallBack, does nothing.
                GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("160016"), 
                                                                                                TextManager.Instance.GetByID("160014"), 
                                                                                                TextManager.Instance.GetByID("160018"), 
                                                                                                AlertMatchEnd_CallBack));
                
            }
            else
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("160016"), 
                                                                                                TextManager.Instance.GetByID("160033"), 
                                                                                                TextManager.Instance.GetByID("160018"), 
                                                                                                AlertMatchEnd_CallBack));
            }
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="data"></param>
        private void ShareSavePicture(byte[] data)
        {
             // Saves the image to the desktop and reports the result through
             // ShareSavePictureCallBack.
             SendNotification("save picture to desktop", new PictureInfo(ShareSavePictureCallBack, data));
        }
        private void ShareSavePictureCallBack(bool state)
        {
            if (state)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("160016"), 
                                                                                                TextManager.Instance.GetByID("160017"), 
                                                                                                TextManager.Instance.GetByID("160018"), 
                                                                                                AlertMatchEnd_CallBack));
                
            }
            else
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("160016"),
                                                                                                TextManager.Instance.GetByID("160034"), 
                                                                                                TextManager.Instance.GetByID("160018"), 
                                                                                                AlertMatchEnd_CallBack));
            }
         
        }
        /// <summary>
        /// 保存图片到系统相册
        /// </summary>
        /// <param name="data"></param>
        private void ShareSavePhoto(byte[] data)
        {
            // Saves the image to the system gallery. Unlike the clipboard and desktop saves, no
            // callback is passed, so no result alert is shown here.
            SendNotification("opensaveimagetogallery", data);
        }
        /// <summary>
        /// Empty action given to the result alerts, so closing them does nothing more.
        /// </summary>
        private void AlertMatchEnd_CallBack() {}
    }

}
