/*
 * Runs the client side of the mall screens as a PureMVC proxy. Each request method builds a string
 * parameter list and passes it, with a callback, to SupportConnect.SendToSupportServer. Each
 * callback treats '1' as success and '0' as failure, splits the reply on ';' or ',', stores the
 * parts in shared static state (GoodList, detail, goodsexchange, ordersinfo, expressinfo), and
 * sends notifications for mediators to act on. Most requests lock UIMask and show UILoading under
 * NAME, and the matching callback unlocks and hides under the same key. Exchanges take two steps:
 * a first request fills goodsexchange from the reply, then Send_Goods_Exchange_Check sends it back
 * with the chosen shop or address.
 */
using System;
using System.Collections.Generic;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Most fields are static, so every MallProxy instance shares one set of goods, detail,
    /// exchange and order state; instance fields hold paging, address and modify state.
    /// </summary>
    public class MallProxy : Proxy
    {
        #region 协议数据 REQUEST + MESSAGE

        //请求用
        public const string NAME = "MallProxy";


        //购物列表 REQUEST
        public static List<Goods> GoodList = new List<Goods>();
        public static Dictionary<string, Goods> AllGoodList = new Dictionary<string, Goods>();
        /// <summary>
        /// Shared by the exchange steps: request methods read their parameters from it, and the
        /// first-step callbacks overwrite it with the server reply, so the second step sends back
        /// the server's values.
        /// </summary>
        public static Goods_Exchange goodsexchange = new Goods_Exchange();
        /// <summary>
        /// Latest parsed item detail, set by the detail, QR code and reward-preview callbacks
        /// before they notify.
        /// </summary>
        public static Detail detail = new Detail();

        /// <summary>
        /// Filled from the four fields of a logistics reply.
        /// </summary>
        public static ExpressInfo expressinfo = new ExpressInfo();
        public static Supermarket supermarket = new Supermarket();
        /// <summary>
        /// Filled by the second-step exchange callback and passed along with the notification it
        /// chooses.
        /// </summary>
        public static OrdersInfo ordersinfo = new OrdersInfo();
        //总页数
        public static int pages = 1;
        //分几面
        public static int fewpages = 0;
        /// <summary>
        /// Set true by both initial list callbacks and false by the reward-preview detail callback.
        /// </summary>
        public static bool exchange = true;
        //当前页数
        public int currindex = 1;
        //上一次请求页数
        public int lastcurrindex = 0;
        //排行方式
        public string sorting = string.Empty;
        //分类方式
        public string category = string.Empty;

        /// <summary>
        /// Item id of the latest detail request. Failed first-step exchange replies prefix it onto
        /// the refresh message, and FlickGetInitGoods_ListCallBack requests its detail.
        /// </summary>
        public static string _currDetailID = string.Empty;

        /// <summary>
        /// Gets one entry per parsed goods, each holding the page number as a string;
        /// GetGoods_ListCallBack stops early when a reply's page is already listed here.
        /// </summary>
        public List<string> pagelist = new List<string>();

        public bool isrefresh = false;
        /// <summary>
        /// Set false by Send_Goods_List_Message and true by InitMall and FlickInitMall.
        /// </summary>
        public static bool timeout = false;

        /// <summary>
        /// Set from the second-step exchange reply when its type is "0" and from the scan-exchange
        /// reply; ResendVerificationCode sends it.
        /// </summary>
        public static string orderid = string.Empty;

        public static string ordercode = string.Empty;

        public static string QRCODE;


        public static string shoplevel = "0";
        /// <summary>
        /// When not empty, Send_Goods_Exchange_Check sends it in place of goodsexchange.prizevalue;
        /// InitMall clears it.
        /// </summary>
        public static string award_id  = string.Empty;
        //是否是激励页
        public static bool isAward = false;

        /// <summary>
        /// Set true by a successful QR code reply and false by GetInitGoods_ListCallBack.
        /// </summary>
        public static bool isFlick = false;

        //收获地址列表
        public AddressProxy addressproxy;

        /// <summary>
        /// Holds the address being submitted, so the modify callback can forward it without parsing
        /// anything.
        /// </summary>
        public ReceivingInfo recinfo = new ReceivingInfo();
        /// <summary>
        /// False when the submitted id is "0", which the modify callback treats as a new address.
        /// </summary>
        private bool isModify = false;

        private PlayerProxy proxy;
 
        //EXm兑换桔乐豆的表请求数据
        public static string EXPxToDouID;
        #endregion

        #region 游戏Pro

        //初始化
        public MallProxy()
            : base(NAME)
        {

        }

        //购物列表请求数据
        public void Send_Goods_List_Message(string _category, string _sorting)
        {
            // The category and sorting fields are set from _category and _sorting, then sent.
            category = _category;
            sorting = _sorting;
            List<string> parameters = new List<string>();
            parameters.Add(category);
            parameters.Add(sorting);
            parameters.Add(currindex.ToString());
            // The reply goes to GetGoods_ListCallBack. This request does not lock the mask, and
            // that callback has no unlock to match.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_GoodsListt, parameters, this.GetGoods_ListCallBack);

            timeout = false;
        }

        //购物详细页数据
        public void Send_Goods_Detail_Message(string ItemID)
        {
            // The lock and loading indicator stay up until GetGoods_DetailCallBack unlocks them
            // under the same NAME key.
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> Detail = new List<string>();
            // Kept so that failed exchange replies and the flick flow can refer to the item.
            _currDetailID = ItemID;
            Detail.Add(ItemID);
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_GetItemDetail, Detail, this.GetGoods_DetailCallBack);
        }

        //获取收货地址请求
        public void Send_Goods_Address_List()
        {
            // Sends no parameters; the reply is parsed into ReceivingInfo records by
            // GetGoods_Address_ListCallBack.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Address_Get, null, this.GetGoods_Address_ListCallBack);
        }

        //提交收获地址请求
        public void Send_Goods_Address_Modify(string id ,string p,string city,string area,string street,string name,string phone)
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> parameters = new List<string>();
            // A fresh object is made for each submit, so a previous request's values never leak
            // into this one.
            recinfo = new ReceivingInfo();
            // An id of "0" marks a new address; the callback uses isModify to choose between the
            // modify and the new-address notification.
            if (id == "0")
            {
                isModify = false;
            }
            else
            {
                isModify = true;
            }
            
            // Parameter order is id, province, city, area, street, name, phone.
            parameters.Add(id);
            parameters.Add(p);
            parameters.Add(city);
            parameters.Add(area);
            parameters.Add(street);
            parameters.Add(name);
            parameters.Add(phone);
        
            recinfo.id = id;
            recinfo.provinces = p;
            recinfo.city = city;
            recinfo.area = area;
            recinfo.address = street;
            recinfo.name = name;
            recinfo.phone = phone;

            // The reply goes to GetGoods_Goods_Address_ModifyCallBack, which reads recinfo and
            // isModify as set above.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Address_Modify, parameters, this.GetGoods_Goods_Address_ModifyCallBack);
        }

        //删除收货地址请求
        public void Send_Goods_Address_Delete(string id)
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> parameters = new List<string>();
            parameters.Add(id);
            // On success the callback forwards the server's msg unchanged with
            // MallMediatorDeleteAddress.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Address_Delete, parameters, this.GetGoods_Address_DeleteCallBack);
        }

        //兑换请求第一次
        public void Send_Goods_Exchange()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);

            // The first four parameters come straight from goodsexchange; a fifth is then chosen
            // by style.
            List<string> parameters = new List<string>();
            parameters.Add(goodsexchange.id);
            parameters.Add(goodsexchange.style);
            parameters.Add(goodsexchange.prizevalue);
            parameters.Add(goodsexchange.num);

            //类型为1,3时不判断输入的咸鱼地址
            if (goodsexchange.style == "3" || goodsexchange.style == "1")
            {
                // For styles "1" and "3", the stored inputvalues is overwritten with "0" as well,
                // not just the sent parameter.
                goodsexchange.inputvalues = "0";
                parameters.Add(goodsexchange.inputvalues);
            }
            else if (goodsexchange.style == "0")
            {
                // Style "0" sends "0" but leaves goodsexchange.inputvalues untouched.
                parameters.Add("0");
            }
            else
            {
                // Any other style, for example "2", sends inputvalues as stored.
                parameters.Add(goodsexchange.inputvalues);
            }
            // The reply goes to Get_Goods_Exchange_CallBack, which refills goodsexchange from the
            // server.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Exchange, parameters, this.Get_Goods_Exchange_CallBack);
        }

        /************第一次请求可弹出选择地址框**************/
        //兑换请求第一次LandMarkChoice
        public void Send_Goods_LandMarkChoice_Exchange()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);

            // Uses the same four leading parameters as Send_Goods_Exchange.
            List<string> parameters = new List<string>();
            parameters.Add(goodsexchange.id);
            parameters.Add(goodsexchange.style);
            parameters.Add(goodsexchange.prizevalue);
            parameters.Add(goodsexchange.num);
            //Q4 = 输入的相关值 作用 第二个参数 地标 
            if (goodsexchange.style == "0")
            {
                parameters.Add("0");
                parameters.Add(goodsexchange.LandMarks1);

                //暂时只用第一个
                goodsexchange.LandMarks2 = "0";
                parameters.Add(goodsexchange.LandMarks2);
            }

            // Same command as Send_Goods_Exchange, but the reply is handled by the landmark
            // callback.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Exchange, parameters, this.Get_Goods_LandMarkChoice_Exchange_CallBack);
        }
        /************第一次请求可弹出选择地址框的回调**************/
        internal void Get_Goods_LandMarkChoice_Exchange_CallBack(char re_result, string msg)
        {
            // On success, msg must hold at least six ';' fields, read in order as id, style, prize
            // value, quantity, freight and input values; fewer fields throw
            // IndexOutOfRangeException.
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                string[] list = msg.Split(';');
                goodsexchange.id = list[0];                     //服务器唯一订单ID
                goodsexchange.style = list[1];                  //对应返回情况 (NN == 0: 能兑换,需要弹出框选择  NN == 1:可直接兑换,不用打开列表 NN == 2:真实订单 ,需要填写地址  NN == 3: 虚拟订单)
                goodsexchange.prizevalue = list[2];             //兑换价值 / NN == 0:  ',' 分割  地标/NN == 1:圈子兑换值 
                goodsexchange.num = list[3];                    //兑换数量
                goodsexchange.freight = list[4];                //真实圈子兑换值(NN == 1,2,3:有 ! NN == 0: 空 )
                goodsexchange.inputvalues = list[5];          //咸鱼识别地址ID or 地标串

                // The role info update is sent before the landmark check, so it happens even when
                // the method returns early.
                SendNotification("update role info");

                // The first two characters of inputvalues are dropped before splitting on '~',
                // which throws if the string is shorter than two characters. For example "ab-"
                // becomes ["-"] and returns early, while "ab1~2" becomes ["1","2"] and opens the
                // choice list.
                string[] ST = goodsexchange.inputvalues.Remove(0, 2).Split('~');
                if (ST[0] == "-" && ST.Length == 1)
                {
                    return;
                }
                SendNotification("MallMediatorShowChoiceListShopPage");
            }else if (re_result == '0')
            {
                // On failure the item id is prefixed, so _currDetailID "15" and msg "text" give
                // "15;text".
                string _msg = _currDetailID + ";" + msg;
                SendNotification("MallMediatorRefreshInventory", _msg);
            }
            
        }
        /*****************************************************/


        //兑换超市选择选第一次请求可弹出超市选择框**************/
        //兑换请求第一次LandMarkChoice
        public void Send_Goods_ShopChoice_Exchange()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);

            List<string> parameters = new List<string>();
            parameters.Add(goodsexchange.id);
            parameters.Add(goodsexchange.style);
            parameters.Add(goodsexchange.prizevalue);
            parameters.Add(goodsexchange.num);

            //Q4 = 输入的相关值 作用 第二个参数 地标 
            if (goodsexchange.style == "0")
            {
                // Style "0" appends ShopID as the fifth parameter; any other style sends only
                // four.
                parameters.Add(goodsexchange.ShopID);
            }

            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Exchange, parameters, this.Get_Goods_ShopChoice_Exchange_CallBack);
        }
        /************第一次请求可弹出选择超市列表的回调**************/
        internal void Get_Goods_ShopChoice_Exchange_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            // Parses the same six fields as the landmark callback, but always opens the confirm
            // panel, with no early return.
            if (re_result == '1')
            {
                string[] list = msg.Split(';');
                goodsexchange.id = list[0];                     //服务器唯一订单ID
                goodsexchange.style = list[1];                  //对应返回情况 (NN == 0: 能兑换,需要弹出框选择  NN == 1:可直接兑换,不用打开列表 NN == 2:真实订单 ,需要填写地址  NN == 3: 虚拟订单)
                goodsexchange.prizevalue = list[2];             //兑换价值 / NN == 0:  ',' 分割  地标/NN == 1:圈子兑换值 
                goodsexchange.num = list[3];                    //兑换数量
                goodsexchange.freight = list[4];                //真实圈子兑换值(NN == 1,2,3:有 ! NN == 0: 空 )
                goodsexchange.inputvalues = list[5];          //咸鱼识别地址ID or 地标串

                SendNotification("MallMediatorShowEntityShopConfirmPanel");
            }else if (re_result == '0')
            {
                // Same failure message as the landmark callback: the current item id, ';', then
                // the server text.
                string _msg = _currDetailID + ";" + msg;
                SendNotification("MallMediatorRefreshInventory", _msg);
            }
            
        }
        /*****************************************************/

        //兑换请求第二次
        //区别于咸鱼添加参数
        public void Send_Goods_Exchange_Check()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);

            // Parameter order is id, style, prize value, quantity, then a fifth value chosen by
            // style, plus three more for styles "1" and "3".
            List<string> parameters = new List<string>();

            parameters.Add(goodsexchange.id);
            parameters.Add(goodsexchange.style);
            // A non-empty award_id replaces the prize value and is also written back into
            // goodsexchange.prizevalue.
            if (award_id == string.Empty)
            {
                parameters.Add(goodsexchange.prizevalue);
            }
            else 
            {
                goodsexchange.prizevalue = award_id;
                parameters.Add(goodsexchange.prizevalue);
            }

            parameters.Add(goodsexchange.num);
            //Q4 = 输入的相关值 作用 第二个参数 历练值 不同情况为咸鱼地地址ID集 为'-' 不传 为'' 不作处理
            if (goodsexchange.style == "0")
            {
                //超市地址
                parameters.Add(goodsexchange.ShopID);
            }
            else
            {
                parameters.Add(goodsexchange.inputvalues);
            }
            // Styles "1" and "3" add name, phone and address, making eight parameters; other
            // styles send five. Get_Send_QRCODE_CallBack sets goodsexchange.name to the prize
            // name.
            if (goodsexchange.style == "3" || goodsexchange.style == "1")
            {
                parameters.Add(goodsexchange.name);
                parameters.Add(goodsexchange.phone);
                parameters.Add(goodsexchange.address);
            }
           
            // The reply goes to Get_Goods_Exchange_Check_CallBack, which fills ordersinfo and
            // picks the result panel.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Exchange_check, parameters, this.Get_Goods_Exchange_Check_CallBack);
        }

        //订单列表
        public void Send_Goods_Order_List()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            // Sends no parameters; the reply is parsed into OrdersItem records.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Order_list, null, this.Get_Goods_Order_List_CallBack);
        }

        //物流信息
        public void Send_Goods_Express_Info(string id)
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> parameters = new List<string>();
            parameters.Add(id);
            // The id is the only parameter; the reply fills the static expressinfo.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Express_info, parameters, this.Get_Goods_Express_Info_CallBack);
        }

        public void Send_QRCODE(string id)
        {
        }

        //扫码兑换
        public void Send_Goods_Scan_Exchange(string SupermarketID, string PrizeID, string num)
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> parameters = new List<string>();
            parameters.Add(SupermarketID);
            parameters.Add(PrizeID);
            parameters.Add(num);
            // Parameter order is supermarket, prize, quantity. The callback takes orderid from the
            // seventh field of the reply.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Scan_Exchange, parameters, this.Get_Goods_Scan_Exchange_CallBack);
        }

        //EXM 队长主页数据 17H
        public void Send_EXm_Main()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            // The reply text is forwarded unparsed with MallMediatorbeantocard.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Exm_Main, null, this.GetEXm_Main_CallBack);
        }

        //EXm积分兑换桔乐豆 18H
        public void Send_EXm_PxToDou()
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> parameters = new List<string>();
            parameters.Add(EXPxToDouID);
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Exm_PxToDou, parameters, this.GetEXm_PxToDou_CallBack);
        }


        //获取收货地址请求返回
        internal void GetGoods_Address_ListCallBack(char re_result, string msg)
        {
            // The list is created up front, so a "-" reply still notifies, with an empty list.
            List<ReceivingInfo> goodslist = new List<ReceivingInfo>();
            if (re_result == '1')
            {
                if (msg == "-")
                {
                    SendNotification("MallMediatorGetAdresLlist", goodslist);
                }
                else
                {
                    // Each ';' record must have at least seven ',' fields, read as id, province,
                    // city, area, street, name and phone; a shorter record throws.
                    string[] str = msg.Split(';');
                      
                    for (int i = 0; i < str.Length ; i++)
                    {
                        ReceivingInfo ri = new ReceivingInfo();
                        string[] s = str[i].Split(',');
                        ri.id = s[0];
                        ri.provinces = s[1];
                        ri.city = s[2];
                        ri.area = s[3];
                        ri.address = s[4];
                        ri.name = s[5];
                        ri.phone = s[6];
                        goodslist.Add(ri);
                    }
                    SendNotification("MallMediatorGetAdresLlist", goodslist);                        
                }      
            }
            if (re_result == '0')
            {
                // Failures show the server's msg under the title TextManager returns for ID
                // "260008", the same pattern used by every failure branch here.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }

        }

        //提交地址事件回调
        internal void GetGoods_Goods_Address_ModifyCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // isModify was set when the request was built; a modify returns recinfo unchanged.
                if (isModify)
                {
                    SendNotification("MallMediatorModifyAddress",recinfo);
                }
                else 
                {  
                    // For a new address, the server's msg becomes the record's id before it is
                    // forwarded.
                    recinfo.id = msg;
                    SendNotification("MallMediatorNewAddress",recinfo);
                }
                
            }
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //删除地址回调
        internal void GetGoods_Address_DeleteCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                SendNotification("MallMediatorDeleteAddress",msg);
            }
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        /// <summary>
        /// Resets isAward and isFlick and clears both lists before checking the result, so a failed
        /// reply leaves GoodList empty. The first two ';' fields are not read, fields 2 and 3 are
        /// page numbers, and goods records start at index 4.
        /// </summary>
        public void GetInitGoods_ListCallBack(char re_result, string msg)
        {
            isAward = false;
            isFlick = false;
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            pagelist.Clear();
            GoodList.Clear();

            if (re_result == '1')
            {
                exchange = true;

                    // An integer field that does not parse makes int.Parse throw FormatException,
                    // and a reply with fewer than five ';' fields throws IndexOutOfRangeException.
                    string[] str = msg.Split(';');
                    pages = int.Parse(str[2]);
                    fewpages = int.Parse(str[3]);
                    lastcurrindex = int.Parse(str[2]);
                    // A fifth field of "-" means the page has no goods, so nothing is parsed.
                    if(str[4] == "-"){
                    }else{
                    for (var i = 4; i < str.Length; ++i)
                    {
                        Goods goods = new Goods();
                        string[] s = str[i].Split(',');
                        goods.PrizeID = s[0];
                        goods.PrizeName = s[1];
                        goods.PrizeValue = s[2];
                        goods.PrizeType = s[3];
                        goods.PrizeIcon = s[4];
                        // A rating of "0" leaves Frequency empty; otherwise the value is wrapped,
                        // so "95" becomes "[333333]好评 95 %".
                        if (s[5] == "0")
                        {
                            goods.Frequency = string.Empty;
                        }
                        else
                        {
                            goods.Frequency = "[333333]好评 " + s[5] + " %";
                        }
                        // The sale fields are read only when a record has more than six fields,
                        // and then both s[6] and s[7] are read, so such a record needs at least
                        // eight fields.
                        if (s.Length > 6)
                        {
                            goods.SalesValue = s[6];
                            goods.SalesTimer = s[7];
                        }
                        else
                        {
                            goods.SalesValue = string.Empty;
                            goods.SalesTimer = string.Empty;
                        }
                        // The current page number is added once per goods, so a page with three
                        // goods adds three copies.
                        pagelist.Add(pages.ToString());
                        GoodList.Add(goods);
                    }
                }
                // ShowUI is sent before InitMainData, so the UI is shown before it receives the
                // data.
                SendNotification("MallMediatorShowUI");
                SendNotification("MallMediatorInitMainData");
            }
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        
        }
        //购物列表请求返回
        internal void GetGoods_ListCallBack(char re_result, string msg)
        {
            // Sent first, whether the result is success or failure.
            SendNotification("MallMediatorfinish data");
            if (re_result == '1')
            {

                    string[] str = msg.Split(';');
                    pages = int.Parse(str[2]);
                    fewpages = int.Parse(str[3]);
                    // Page 1 clears pagelist, so page 1 is always parsed again instead of being
                    // skipped.
                    if (pages ==1)
                    {
                        pagelist.Clear();
                    }
                    // If the reply's page is already in pagelist, the method returns before
                    // clearing GoodList and sends no list notification. For example, pages = 2
                    // with "2" already listed returns here.
                    for (int i = 0; i < pagelist.Count; i++)
                    {
                        if (pagelist[i] == pages.ToString())
                        {
                            return;
                        }
                    }
                    // GoodList holds only the newest page, while pagelist keeps growing across
                    // pages until a page-1 reply clears it.
                    GoodList.Clear();
                    lastcurrindex = int.Parse(str[2]);
                    if(str[4] == "-"){
                    }else{
                    for (var i = 4; i < str.Length; ++i)
                    {

                        Goods goods = new Goods();
                        string[] s = str[i].Split(',');
                        goods.PrizeID = s[0];
                        goods.PrizeName = s[1];
                        goods.PrizeValue = s[2];
                        goods.PrizeType = s[3];
                        goods.PrizeIcon = s[4];
                        if (s[5] == "0")
                        {
                            goods.Frequency = string.Empty;
                        }
                        else
                        {
                            goods.Frequency = "[333333]好评 " + s[5] + " %";
                        }
                        if (s.Length > 6)
                        {
                            goods.SalesValue = s[6];
                            goods.SalesTimer = s[7];
                        }
                        else
                        {
                            goods.SalesValue = string.Empty;
                            goods.SalesTimer = string.Empty;
                        }
                        pagelist.Add(pages.ToString());
                        GoodList.Add(goods);
                    }
                }
                // The static GoodList itself is passed, not a copy.
                SendNotification("MallMediatorGetGoodsList", GoodList);
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //购物详细页数据请求返回
        internal void GetGoods_DetailCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);

            if (re_result == '1')
            {

                // The detail reply is one ',' string of at least 23 fields, indices 0 to 22; a
                // shorter reply throws.
                string[] str = msg.Split(',');

                Detail goods = new Detail();

                goods.PrizeID = str[0];
                goods.PrizeName = str[1];
                goods.PrizeValue = str[2];
                goods.PrizeType = str[3];
                goods.LImageVersion = str[4];
                goods.SImageVersion = str[5];
                goods.BImageVersion = str[6];
                goods.DImageVersion = str[7];
                goods.Sales = str[8];
                goods.Inventory = str[9];
                goods.Clicks = str[10];
                goods.SalesValue = str[11];
                goods.SalesTimer = str[12];
                goods.SalesRemainingTimer = str[13];
                goods.PrizeVirtual = str[14];
                goods.Note = str[15];
                goods.ShareNote = str[16];
                goods.ShareReward = str[17];
                goods.SupplierID = str[18];
                goods.Evaluation = str[19];
                if (str[20] == "0")
                {
                    goods.Frequency = string.Empty;
                }
                else
                {
                    // Unlike the list callbacks, the detail rating gets no 好评 text, so "95"
                    // becomes "[333333]95 %".
                    goods.Frequency = "[333333]" + str[20] + " %";
                }
                goods.LimitOfdays = str[21];
                goods.AgreementPrice = str[22];

                // Stored before notifying, so handlers of MallMediatorDetail can read it from
                // either place.
                detail = goods;
                SendNotification("MallMediatorDetail", goods);
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //请求兑换请求返回
        internal void Get_Goods_Exchange_CallBack(char re_result, string msg)
            {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // The server's id, style and other values replace what was sent, and the second
                // step sends them back.
                string[] list = msg.Split(';');
                goodsexchange.id = list[0];                     //服务器唯一订单ID
                goodsexchange.style = list[1];                  //对应返回情况 (NN == 0: 能兑换,需要弹出框选择  NN == 1:可直接兑换,不用打开列表 NN == 2:真实订单 ,需要填写地址  NN == 3: 虚拟订单)
                goodsexchange.prizevalue = list[2];             //兑换价值 / NN == 0:  ',' 分割  地标/NN == 1:圈子兑换值 
                goodsexchange.num = list[3];                    //兑换数量
                goodsexchange.freight = list[4];                //真实圈子兑换值(NN == 1,2,3:有 ! NN == 0: 空 )
                goodsexchange.inputvalues = list[5];             //咸鱼识别地址ID or 地标串

                // The role info update is sent before the exchange notification.
                SendNotification("update role info");
                SendNotification("MallMediatorGetGoodsExchange");
 
            }

            if (re_result == '0')
            {
                // Unlike the other failure alerts, this one adds the button text for ID "260005"
                // and a close callback.
                SendNotification("AlertMediatorshow_message_public",
                    new AlertInfo(TextManager.Instance.GetByID("260008"), msg, TextManager.Instance.GetByID("260005"),
                        CloseAlertPanel));
            }
        }

        void CloseAlertPanel()
        {
            
        }

        //二次兑换请求回调
        internal void Get_Goods_Exchange_Check_CallBack(char re_result, string msg)
        {
            
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME); 
            if (re_result == '1')
            {   
                // This reply is split on ',', not ';', and needs at least six fields, or at least
                // eight or nine when the type is "0".
                string[] list = msg.Split(',');
                //为实物购买时有数据为咸鱼输入补充是虚拟还是实物 / 0:虚物 / 1:昨物
                //为超市兑换时，有数据
                //为兑换虚拟，为''


                ordersinfo.id = list[0];                     //订单唯一ID
                ordersinfo.style = list[1];                  //兑换后的订单类型 || 成功: (0: 虚拟 / 56桔乐豆 / 40协议包) || 失败 ( -1 : 失败)
                ordersinfo.ordernumber = list[2];            //订单号
                ordersinfo.consumptionPangXie = list[3];     //消耗圈子
                ordersinfo.remainingPangXie = list[4];       //剩余圈子
                ordersinfo.remainingKLDou = list[5];         //剩余桔乐豆
                // Only a type "0" order sets orderid and reads the level field. A level that does
                // not parse counts as 0, and the level picks which field holds the shop data. For
                // example, list[6] = "2" reads list[8], while "" falls back to 0 and reads
                // list[7].
                if(list[1] == "0"){
                    orderid = list[2];
                    int level = 0;
                    try
                    {
                        level = int.Parse(list[6]);
                    }catch
                    {
                        level = 0;
                    }
                    if(level > 0){
                        ordersinfo.shopdata = list[8];           //超市配置信息（level = " "; id = " " ; name = " " ; openTime = " "； address = " "; Icon = " ";）
                    }else{
                        ordersinfo.shopdata = list[7];           //超市配置信息（level = " "; id = " " ; name = " " ; openTime = " "； address = " "; Icon = " ";）
                    }
                }
                
                SendNotification("update role info");
                // "0" opens the shop success panel, "1" and "3" generate orders, and "2", "4", "5"
                // and "6" open the virtual success panel. Any other value, such as "-1", opens no
                // panel, and only the role info update above is sent.
                switch (ordersinfo.style)
                {
                    case "0":
                        SendNotification("MallMediatorEntityShopSuccessfulPanel", ordersinfo);
                        break;
                    case "1":
                        SendNotification("MallMediatorGenerateorders", ordersinfo);
                        break;
                    case "2":
                        SendNotification("MallMediatorShowVirtualSuccessfulPanel", ordersinfo);
                        break;
                    case "3":
                        SendNotification("MallMediatorGenerateorders", ordersinfo);
                        break;
                    case "4":
                        SendNotification("MallMediatorShowVirtualSuccessfulPanel", ordersinfo);
                        break;
                    case "5":
                        SendNotification("MallMediatorShowVirtualSuccessfulPanel", ordersinfo);
                        break;
                    case "6":
                        SendNotification("MallMediatorShowVirtualSuccessfulPanel", ordersinfo);
                        break;
                }
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", 
                    new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        void JumpToMainPage()
        {
            SendNotification("MallMediatorShowMainPanel"); 
        }

        //订单列表请求会退
        internal void Get_Goods_Order_List_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // A "-" reply leaves the list empty, and it is still sent to the order list panel.
                List<OrdersItem> goodslist = new List<OrdersItem>();
                if (msg == "-")
                {
                }
                else
                {
                    // Each ';' record must hold at least ten ',' fields.
                    string[] str = msg.Split(';');
                    for (int i = 0; i < str.Length; i++)
                    {
                        string[] s = str[i].Split(',');
                        OrdersItem order = new OrdersItem();
                        order.OrdersID = s[0];                          //订单ID
                        // An order number of "-" is shown as the text TextManager returns for ID
                        // "120142".
                        if (s[1] == "-")
                        {
                            order.OrdersNumber = TextManager.Instance.GetByID("120142");
                        }
                        else
                        {
                            order.OrdersNumber = s[1];                      //订单号
                        }
                        order.PrizeID = s[2];                           //商品ID
                        order.PrizeName = s[3];                         //商品Name
                        order.PrizeValue = s[4];                        //圈子值
                        order.PrizeNum = s[5];                          //数量
                        order.OrdersTime = s[6];                        //交易成功时间
                        order.OrdersState = s[7];                       //交易成功状态
                        order.Channel = s[8];                           //通道（0:咸鱼地址 / 1:超市地址 / 2:乐象地址）
                        order.OrdersIcon = s[9];                        //物流图片
                        goodslist.Add(order);
                    }
                }
                SendNotification("MallMediatorShowOrderListPanel",goodslist);

            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //物流信息返回
        internal void Get_Goods_Express_Info_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // The logistics reply needs at least four ';' fields: order id, courier company,
                // courier id and note.
                string[] list = msg.Split(';');
                expressinfo.OrdersID = list[0];
                expressinfo.CourierCompany = list[1];
                expressinfo.CourierID = list[2];
                expressinfo.OrderNote = list[3];
                // Sends no payload; handlers read the static expressinfo.
                SendNotification("MallMediatorGet_Goods_Express_Info");
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }

        }

        /// <summary>
        /// Parses the same 23-field detail as GetGoods_DetailCallBack, and also sets isFlick and
        /// goodsexchange.name, then sends ShowUI before the detail.
        /// </summary>
        internal void Get_Send_QRCODE_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                isFlick = true;
                string[] str = msg.Split(',');

                Detail goods = new Detail();

                goods.PrizeID = str[0];
                goods.PrizeName = str[1];
                goods.PrizeValue = str[2];
                goods.PrizeType = str[3];
                goods.LImageVersion = str[4];
                goods.SImageVersion = str[5];
                goods.BImageVersion = str[6];
                goods.DImageVersion = str[7];
                goods.Sales = str[8];
                goods.Inventory = str[9];
                goods.Clicks = str[10];
                goods.SalesValue = str[11];
                goods.SalesTimer = str[12];
                goods.SalesRemainingTimer = str[13];
                goods.PrizeVirtual = str[14];
                goods.Note = str[15];
                goods.ShareNote = str[16];
                goods.ShareReward = str[17];
                goods.SupplierID = str[18];
                goods.Evaluation = str[19];
                // The prize name becomes goodsexchange.name, which Send_Goods_Exchange_Check sends
                // for styles "1" and "3".
                goodsexchange.name = goods.PrizeName;
                if (str[20] == "0")
                {
                    goods.Frequency = string.Empty;
                }
                else
                {
                    goods.Frequency = "[333333]" + str[20] + " %";
                }
                goods.LimitOfdays = str[21];
                goods.AgreementPrice = str[22];

                detail = goods;
                SendNotification("MallMediatorShowUI");
                SendNotification("MallMediatorDetail", goods);
            }
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg)); 
            }
        }

        //扫码兑换返回
        internal void Get_Goods_Scan_Exchange_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // Only the seventh ',' field is used, as orderid, so the reply needs at least
                // seven fields.
                string[] str = msg.Split(',');
                orderid = str[6];
                SendNotification("update role info");
                SendNotification("MallMediatorShowScanningSuccessfulPanel");
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //EXm队长主页回调
        internal void GetEXm_Main_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);

            if (re_result == '1')
            {
                SendNotification("MallMediatorbeantocard", msg);
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        //EXm积分兑换桔乐奖回调
        internal void GetEXm_PxToDou_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);

            if (re_result == '1')
            {
                SendNotification("update role info");
                // On success the server's msg is shown with a button whose callback,
                // CloseBeanPage, returns to the mall main panel.
                SendNotification("AlertMediatorshow_message_public",
                    new AlertInfo(TextManager.Instance.GetByID("260008"), msg, TextManager.Instance.GetByID("260005"),
                        CloseBeanPage, true));
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        void CloseBeanPage()
        {
            SendNotification("MallMediatorShowMainPanel");
        }

        /// <summary>
        /// Reads the area setting and passes it to AddressProxy.InitData. If no AddressProxy is
        /// registered, `as` gives null and the call throws NullReferenceException.
        /// </summary>
        public void Get()
        {
            string area = ConfigManager.instance.Get(ConfigManager.ConfigLib.area);
            addressproxy = Facade.RetrieveProxy(AddressProxy.NAME) as AddressProxy;
            addressproxy.InitData(area);
        }
        /*******************激励相关************************************/

        //初始化请求购物列表     
        public void InitMall()
        {
            // Resets award_id, the page to 1, sorting to "0" and category to "-1" before
            // requesting, so the mall always opens on the first page.
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            award_id = string.Empty;
            currindex = 1;
            sorting = "0";
            category = "-1";
            List<string> parameters = new List<string>();
            parameters.Add(category);
            parameters.Add(sorting);
            parameters.Add(currindex.ToString());
            // The reply goes to GetInitGoods_ListCallBack, which clears the paging state and shows
            // the mall UI.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_GoodsListt, parameters, this.GetInitGoods_ListCallBack);

            timeout = true;

        }

        /*******************激励相关************************************/


        //初始化激励预览相关数据
        public void InitRewards(string goodsid)
        {
            // Only the text before the first ',' is used as the item id, so "12,34" requests item
            // "12".
            isAward = true;
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);

            string[] id = goodsid.Split(',');
            List<string> Detail = new List<string>();
            _currDetailID = id[0];
            Detail.Add(_currDetailID);
            // Same detail command as Send_Goods_Detail_Message, but the reply goes to
            // GetInitRewardsCallBack.
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_GetItemDetail, Detail, this.GetInitRewardsCallBack);
            
        }

        void GetInitRewardsCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (re_result == '1')
            {
                // exchange becomes false for a reward preview; GetInitGoods_ListCallBack and
                // FlickGetInitGoods_ListCallBack set it back to true.
                exchange = false;
                string[] str = msg.Split(',');

                Detail goods = new Detail();

                goods.PrizeID = str[0];
                goods.PrizeName = str[1];
                goods.PrizeValue = str[2];
                goods.PrizeType = str[3];
                goods.LImageVersion = str[4];
                goods.SImageVersion = str[5];
                goods.BImageVersion = str[6];
                goods.DImageVersion = str[7];
                goods.Sales = str[8];
                goods.Inventory = str[9];
                goods.Clicks = str[10];
                goods.SalesValue = str[11];
                goods.SalesTimer = str[12];
                goods.SalesRemainingTimer = str[13];
                goods.PrizeVirtual = str[14];
                goods.Note = str[15];
                goods.ShareNote = str[16];
                goods.ShareReward = str[17];
                goods.SupplierID = str[18];
                goods.Evaluation = str[19];
                if (str[20] == "0")
                {
                    goods.Frequency = string.Empty;
                }
                else
                {
                    goods.Frequency = "[333333]" + str[20] + " %";
                }

                goods.LimitOfdays = str[21];
                goods.AgreementPrice = str[22];

                detail = goods;

                // Parses the same 23 fields as the other detail callbacks, but sends
                // MallMediatorAwardInitData instead of MallMediatorDetail.
                SendNotification("MallMediatorShowUI");
                SendNotification("MallMediatorAwardInitData", goods);
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }



        /*******************激励相关************************************/

        public void ResendVerificationCode()
        {
            // Locks under FlickingProxy's key instead of NAME; the callback unlocks that same key.
            UIMask.Instance.Lock(FlickingProxy.NAME, 30);
            UILoading.Instance.Show(FlickingProxy.NAME);
            // Sends the orderid stored by the last second-step exchange or scan exchange.
            var parameters = new List<string>(1)
                             {
                                 orderid
                             };
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_ResendVerification, parameters,
                                               this.ResendVerificationCodeCallBack);


        }

        void ResendVerificationCodeCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(FlickingProxy.NAME);
            UILoading.Instance.Hide(FlickingProxy.NAME);
            if (re_result == '1')
            {
                // On success a fixed text from TextManager is shown instead of the server's msg.
                SendNotification("AlertMediatorshow_message_public",
                                 new AlertInfo(TextManager.Instance.GetByID("260008"),
                                               TextManager.Instance.GetByID("140018")));
            }

            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        /// <summary>
        /// Sends the same first-page request as InitMall but leaves award_id unchanged. It stores
        /// the id for FlickGetInitGoods_ListCallBack, which then requests that item's detail.
        /// </summary>
        public void FlickInitMall(string id)
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            currindex = 1;
            sorting = "0";
            category = "-1";
            List<string> parameters = new List<string>();
            parameters.Add(category);
            parameters.Add(sorting);
            parameters.Add(currindex.ToString());
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_GoodsListt, parameters, this.FlickGetInitGoods_ListCallBack);

            timeout = true;

            _currDetailID = id;

        }

        /// <summary>
        /// Sends the id as the only parameter; the reply is parsed by Get_Send_QRCODE_CallBack into
        /// the detail view.
        /// </summary>
        public void FlickInitData(string id)
        {
            UIMask.Instance.Lock(NAME);
            UILoading.Instance.Show(NAME);
            List<string> parameters = new List<string>();
            parameters.Add(id);
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_QRCODE, parameters, this.Get_Send_QRCODE_CallBack);
        }

        /// <summary>
        /// Sends level and id with no UI lock; the reply text is forwarded only on success, and a
        /// failure sends nothing.
        /// </summary>
        public void ShopAddr_Select(string level, string id)
        {
            List<string> parameters = new List<string>();
            parameters.Add(level);
            parameters.Add(id);
            SupportConnect.SendToSupportServer(DataCommand.Mall_Request_Shopping, parameters, this.ShopAddr_Select_CallBack);
        }

        public void ShopAddr_Select_CallBack(char re_result, string msg)
        {
            if (re_result == '1')
            {
                SendNotification("MallMediatorShopAdrCallBack", msg);

            }
        }

        /// <summary>
        /// Parses like GetInitGoods_ListCallBack but does not reset isAward or isFlick and does not
        /// send ShowUI. On success it goes on to the detail request instead.
        /// </summary>
        public void FlickGetInitGoods_ListCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            pagelist.Clear();
            GoodList.Clear();
            if (re_result == '1')
            {
                exchange = true;

                string[] str = msg.Split(';');
                pages = int.Parse(str[2]);
                fewpages = int.Parse(str[3]);
                lastcurrindex = int.Parse(str[2]);
                if (str[4] == "-")
                {
                }
                else 
                {
                    for (var i = 4; i < str.Length; ++i)
                {
                    Goods goods = new Goods();
                    string[] s = str[i].Split(',');
                    goods.PrizeID = s[0];
                    goods.PrizeName = s[1];
                    goods.PrizeValue = s[2];
                    goods.PrizeType = s[3];
                    goods.PrizeIcon = s[4];
                    if (s[5] == "0")
                    {
                        goods.Frequency = string.Empty;
                    }
                    else
                    {
                        goods.Frequency = "[333333]好评 " + s[5] + " %";
                    }
                    if (s.Length > 6)
                    {
                        goods.SalesValue = s[6];
                        goods.SalesTimer = s[7];
                    }
                    else
                    {
                        goods.SalesValue = string.Empty;
                        goods.SalesTimer = string.Empty;
                    }
                    pagelist.Add(pages.ToString());
                    GoodList.Add(goods);
                }
                }

                // The detail request locks the UI again right after this callback unlocked it, so
                // the mask stays until GetGoods_DetailCallBack.
                Send_Goods_Detail_Message(_currDetailID);
            }
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }

        }
        #endregion
    }
}
