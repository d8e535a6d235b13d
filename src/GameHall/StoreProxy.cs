/*
 * Holds the store's data and runs the recharge flows against the support server. OPenStore
 * requests the recharge item list, and OnRechargeMain rebuilds dItem with the recommended item at
 * key 0 before calling back. Each payment path stores a StoreOrder in dPayOrder under a channel
 * key: 0 for CzGetUpmpOrderInfo, 1 for Alipay, 2 for WeChat, or the card type id for cards. It
 * later confirms the order, or reports a failure, through UserRecharge_Child_Physical_Action using
 * the stored order id. Results reach StoreMediator as notifications, and the WeChat QR flow can
 * poll from Main.updateEvent through ReFreshTime.
 */
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Comm = PeldaVio.Comm;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    class StoreProxy : Proxy
    {
        public const string NAME = "StoreProxy";
        /// <summary>
        /// The dItem key of the selected recharge item; StoreMediator.OpenPaySdk reads it to get
        /// the price.
        /// </summary>
        public int ids;
        public int idType;
        public int idcard;
        /// <summary>
        /// The dPayOrder key of the latest order. Each path sets it next to adding its order.
        /// </summary>
        public int idOrder;
        public Dictionary<int, Item> dItem;
        public Dictionary<int, ItemPayType> dItemType;
        public Dictionary<int, CzCardType> dCardtype;
        public Dictionary<int, StoreOrder> dPayOrder;
        public List<string> cz_net_Typetable = new List<string>();
        public List<string> cz_card = new List<string>();
        /// <summary>
        /// Set after successful recharges and by StoreMediator.PayFinish; nothing in this class
        /// clears it.
        /// </summary>
        public bool isNeedUpdateData = false;
        private int _czCardtypeId = -1;
        private int _czDelayOrderIndex = 0;
        /// <summary>
        /// The channel whose order SendCzFailOrCancleToServer reports: 0, 1 or 2 as set by the
        /// CzGetUpmpOrderInfo, Alipay and WeChat paths. It is -1 until one of them runs, and
        /// cz_request_card does not change it.
        /// </summary>
        private int _curCzChannel = -1;

        private PlayerProxy playerProxy;

        private System.Action getDataCallBack;

        public StoreProxy()
            : base(NAME)
        {
            dItem = new Dictionary<int, Item>();
            dItemType = new Dictionary<int, ItemPayType>();
            dCardtype = new Dictionary<int, CzCardType>();
            dPayOrder = new Dictionary<int, StoreOrder>();
            // PlayerProxy is looked up only once, here, so it must be registered with the facade
            // before this proxy is constructed. CZGetAlipayOrderInfo reads this field.
            playerProxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
        }

        /// <summary>
        /// K_Base has eight digits, so K_Base plus Next(K_Base) in GetNewOrderId always yields an
        /// eight-digit number between 10000000 and 19999999.
        /// </summary>
        private static int K_Base = 10000000;
        private static float last_sumit_form = 0f;
        /// <summary>
        /// Static initializers run in textual order, so nextTime starts at 1.
        /// </summary>
        private static float nextTime = last_sumit_form + 1f;

        public int czType;//0为入口进入充值页面可以跳回，1为非入口进入不可以跳回

        public void InitLib()
        {
            Readcz_net_Typetable();
            ReadCz_card();
        }
        public void Readcz_net_Typetable()
        {
            // Clearing first lets the table be re-read without Add throwing on ids that are
            // already present. A duplicate id inside the config still throws ArgumentException.
            dItemType.Clear();
            cz_net_Typetable = ConfigManager.instance.Parse(ConfigManager.ConfigLib.cz_net_type);
            for (int i = 0; i < cz_net_Typetable.Count; i++)
            {
                // Each config line needs at least six comma-separated fields: id, name, type,
                // showNote, imgName, note. The id and type fields must parse as integers.
                string[] temparr = cz_net_Typetable[i].Split(new char[] { ',' });
                int id = int.Parse(temparr[0]);
                int type = int.Parse(temparr[2]);
                string note = temparr[5];
                string showNote = temparr[3];
                string imgName = temparr[4];
                string name = temparr[1];
                ItemPayType item = new ItemPayType(id, name, type, showNote, imgName, note);
                dItemType.Add(id, item);
            }
        }
        public void ReadCz_card()
        {
            dCardtype.Clear();
            cz_card = ConfigManager.instance.Parse(ConfigManager.ConfigLib.cz_card);
            foreach (string card in cz_card)
            {
                // Card lines use a six-field layout too: id, name, price, action, quality, showid.
                // The id, price and showid fields are parsed as integers.
                string[] temparr = card.Split(new char[] { ',' });
                int id = int.Parse(temparr[0]);
                string name = temparr[1];
                int price = int.Parse(temparr[2]);
                string action = temparr[3];
                string quality = temparr[4];
                int showid = int.Parse(temparr[5]);
                CzCardType item = new CzCardType(id, name, price, action, quality, showid);
                dCardtype.Add(id, item);
            }
        }
        string[] czchannelarr = new string[] { "易宝支付", "支付宝", "微信支付", "null", 
			"移动MM", "中国联通", "null", "银联支付", "电信支付", "null", "打牌8" ,"天宏（天星）" };
        public string _curorder = string.Empty;
        public string alipayUrlWindows = "";

        //支付宝支付
        public void CZGetAlipayOrderInfo(int price)
        {
            // The user id must be numeric to build the order id; the URL query still uses the
            // original string.
            int userid = int.Parse(playerProxy.MyInfo.UserID);
            string orderid = GetNewOrderId(0, userid);
            string url = AssetsManager.Instance.SvrConfig[100100010].url;
            string param = url + "?userid=" + playerProxy.MyInfo.UserID + "&czprice=" + price+"&orderid="+orderid ;
            // Any previous Alipay order is replaced, so only one can be pending; without the
            // removal, Add would throw on the existing key.
            if (dPayOrder.ContainsKey(1))
            {
                dPayOrder.Remove(1);
            }
            StoreOrder order=new StoreOrder();
            order.PriceOrder=orderid;
            idOrder=1;
            dPayOrder.Add(idOrder, order);
            _curCzChannel = 1;
            Main.instance.OpenPageUrl(param);
        }
        public void OnCzGetAlipayOrderInfo(char re_result, string msg)
        {
            SendNotification("set opensdk loding",new StoreLoadingUi(false,"StoreMediatorCZGetAlipayOrderInfo"));
            if (re_result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (re_result == '1')
            {
                if (!string.IsNullOrEmpty(msg) && (!msg.Equals("-")) && msg.Contains(","))
                {
                    string[] temparr = msg.Split(new char[] { ',' });
                    // The third comma-separated field holds the order string.
                    // GetAlipayOrderByCallBackInfo pulls its out_trade_no value, which is kept for
                    // the later confirmation.
                    string priceorder = GetAlipayOrderByCallBackInfo(temparr[2]);
                    if (dPayOrder.ContainsKey(1))
                    {
                        dPayOrder.Remove(1);
                    }
                    StoreOrder order = new StoreOrder();
                    order.PriceOrder = priceorder;
                    idOrder = 1;
                    dPayOrder.Add(idOrder, order);
                    _curCzChannel = 1;
                    SendNotification("openalipay", msg);
                }
            }
        }
        public void Cz_Alipay_RequestAdd(string order)
        {
            // GetAlipayResultCode maps the result to 1, 0, -1, 2 or 3. 1 confirms the order with
            // the server, 0 reports fail type "1", -1 reports fail type "0", and 2 or 3 send
            // nothing.
            int code = GetAlipayResultCode(order);
            if (code == 1)
            {
                string priceorder = GetAlipayOrderByCallBackInfo(order);

                List<string> p = new List<string>(5);
                // The request fields are channel 1, 0, the game id from Entry, and the
                // out_trade_no taken from the same result string.
                p.Add(1.ToString());
                p.Add(0.ToString());
                p.Add(Entry.instance.getCzgameid);
                p.Add(priceorder);
                SendNotification("set opensdk loding",new StoreLoadingUi(true,"StoreProxyCz_Alipay_RequestAdd"));
                SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzGetAlipayInfo);
            }
            else if (code == 0)
            {
                SendCzFailOrCancleToServer("1");
            }
            else if (code == -1)
            {
                SendCzFailOrCancleToServer("0");
            }
        }
        string GetAlipayOrderByCallBackInfo(string order)
        {
            // Returns the text between &out_trade_no=" and "&subject=, so
            // ...&out_trade_no="A1"&subject=... gives A1. Both markers must be present, with the
            // order marker first, or Substring throws.
            string aOrder2 = "&out_trade_no=\"";
            string aOrder3 = "\"&subject=";
            int index1 = order.IndexOf(aOrder2);
            int index2 = order.IndexOf(aOrder3);
            string aOrder = order.Substring(index1 + aOrder2.Length, index2 - index1 - aOrder2.Length);
            return aOrder;
        }
        int GetAlipayResultCode(string msg)
        {
            // Only the first ';'-separated part is read. "9000" gives 1, "4000" 0, "6001" -1,
            // "8000" 2 and "6002" 3. Any other value, and an empty or "-" message, stays -1, so an
            // unrecognised status is handled the same as "6001".
            int code = -1;
            if (!string.IsNullOrEmpty(msg) && (!msg.Equals("-")))
            {
                string[] temparr = msg.Split(new char[] { ';' });
                string reslutvalue = GetAlipayResultValue(temparr[0], "resultStatus");
                if (reslutvalue == "9000") code = 1;
                else if (reslutvalue == "4000") code = 0;
                else if (reslutvalue == "6001") code = -1;
                else if (reslutvalue == "8000") code = 2;
                else if(reslutvalue=="6002")code=3;
            }
            return code;
        }
        /// <summary>
        /// index picks the ';'-separated part to search; an index past the last part throws.
        /// </summary>
        string GetAlipayResultMsg(int index, string msg, string key)
        {
            string res = string.Empty;
            if (!string.IsNullOrEmpty(msg)&& (!msg.Equals("-")))
            {
                string[] temparr = msg.Split(new char[] { ';' });
                res = GetAlipayResultValue(temparr[index],key);
            }
            return res;
        }
        string GetAlipayResultValue(string content, string key)
        {
            string str = key + "={";
            // The length is LastIndexOf("}") minus the prefix length, which gives the value only
            // when key={ starts at index 0. For example, "resultStatus={9000}" gives a start of 14
            // and a length of 18 - 14 = 4, so the result is "9000".
            return content.Substring(content.IndexOf(str) + str.Length, content.LastIndexOf("}") - str.Length); 
        }
        public void OnCzGetAlipayInfo(char re_result, string msg)
        {
            SendNotification("set opensdk loding",new StoreLoadingUi(false,"StoreProxyCz_Alipay_RequestAdd"));
            if (re_result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (re_result == '1')
            {
                // UpdatePlayerInforCzSucess already sets this flag when msg contains a comma; this
                // line sets it even when msg has none.
                UpdatePlayerInforCzSucess(msg);
                isNeedUpdateData = true;
            }
        }
        internal static string GetNewOrderId(int pay_way, int userid)
        {
            // Example: a 15-character time stamp, pay_way 0 and userid 12345 make 21 characters,
            // so num is 3 and the last 3 digits of the eight-digit random value are appended,
            // giving a 24-character id. With pay_way 0 the shortest prefix is 17 characters, so
            // num is at most 7 and Substring stays within the random value.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(30);
            // The 'f' specifier adds tenths of a second, which makes the stamp 15 characters long.
            sb.Append(DateTime.Now.ToString("yyyyMMddHHmmssf")).Append(pay_way).Append(userid);
            int num = 24 - sb.Length;
            if (num > 0)
            {
                System.Random ra = new System.Random();
                int ran = K_Base + ra.Next(K_Base);
                string s = ran.ToString();
                sb.Append(s.Substring(s.Length - num));
            }
            return sb.ToString();
        }
        public void GetAppStorePayInfo(int price)
        {
        }
        //银联支付
        public void CzGetUpmpOrderInfo(int price)
        {
            PlayerProxy player = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            int userid = int.Parse(player.MyInfo.UserID);
            string orderid = GetNewOrderId(0, userid);
            string url = AssetsManager.Instance.SvrConfig[100100008].url;
            string param = url + "?userid=" + player.MyInfo.UserID + "&amount=" + price + "&terminalid=" + Entry.DeviceID + "&orderid=" + orderid ;
            // Replaces any pending order under key 0. This path records UpmpOrder instead of
            // PriceOrder.
            if (dPayOrder.ContainsKey(0))
            {
                dPayOrder.Remove(0);
            }
            StoreOrder order = new StoreOrder();
            order.UpmpOrder = orderid;
            idOrder = 0;
            dPayOrder.Add(idOrder, order);
            _curCzChannel = 0;



            // The page that opens is built from config entry 100100011, with userid, amount,
            // terminal id and order id in the query.
            string url2 = AssetsManager.Instance.SvrConfig[100100011].url;
            string param2 = url2 + "?userid=" + player.MyInfo.UserID + "&amount=" + price + "&terminalid=" + Entry.DeviceID + "&orderid=" + orderid;
            Main.instance.OpenPageUrl(param2);
        }
        public void SuportToAddForUpmpPay(string result)
        {
            // "-" is ignored, "1" confirms the pending key-0 order, and any other value reports
            // fail type "1". When the value is "1" but no key-0 order exists, nothing is sent.
            if (result == "-")
            {
                return;
            }
            if (result == "1")
            {
                if (dPayOrder.ContainsKey(0))
                {
                    List<string> p = new List<string>(5);
                    p.Add(0.ToString());
                    p.Add(0.ToString());
                    p.Add(Entry.instance.getCzgameid);
                    StoreOrder order = dPayOrder[0];
                    p.Add(order.UpmpOrder);
                    SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzGetUpmpPay);
                    // These mask and loading keys match the ones OnCzGetUpmpPay releases.
                    UIMask.Instance.Lock("StoreProxySuportToAddForUpmpPay");
                    UILoading.Instance.Show("StoreProxySuportToAddForUpmpPay");
                }
            }
            else
            {
                SendCzFailOrCancleToServer("1");
            }
        }
        void OnCzGetUpmpPay(char result, string msg)
        {
            SendNotification("set opensdk loding",new StoreLoadingUi(false,NAME));
            UIMask.Instance.UnLock("StoreProxySuportToAddForUpmpPay");
            UILoading.Instance.Hide("StoreProxySuportToAddForUpmpPay");
            if (result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (result == '1')
            {
                UpdatePlayerInforCzSucess(msg);
                isNeedUpdateData = true;
            }
        }

        //数据接口通信
        public void cz_request_card(List<string> prarm)
        {
            // prarm must hold [card type id, card number, card password]. The type id is both the
            // dPayOrder key and the first request field.
            int type = int.Parse(prarm[0]);
            _czCardtypeId = type;
            // Removing first lets Add below succeed when the same card type is used again.
            if (dPayOrder.ContainsKey(type))
            {
                dPayOrder.Remove(type);
            }
            string CardPwd = prarm[2];
            string CardNo = prarm[1];
            //
            List<string> p = new List<string>(5);
            p.Add(type.ToString());
            p.Add(0.ToString());
            p.Add(Entry.instance.getCzgameid);
            p.Add(CardNo);
            p.Add(CardPwd);
            p.Add(0.ToString());
            _czDelayOrderIndex = -1;
            StoreOrder order = new StoreOrder(type, 0, Entry.instance.getCzgameid, string.Empty, string.Empty, CardNo, CardPwd, "0");
            dPayOrder.Add(type, order);
            idOrder = _czCardtypeId;
            SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzRequest_card_re);
            SendNotification("set opensdk loding",new StoreLoadingUi(true,NAME));
        }


        public void OnCzRequest_card_re(char re_result, string msg)
        {
            InputMng.instance.Start();
            SendNotification("set opensdk loding",new StoreLoadingUi(false,NAME));
            if (re_result == '0')
            {
                // On '0' the card error view receives the server message. On '1' it receives an
                // empty string through the same CZ_CARD_ERROR notification.
                SendNotification("StoreMediatorcz_card_error", msg);
            }
            else if (re_result == '1')
            {
                idOrder = _czCardtypeId;
                SendNotification("StoreMediatorcz_card_error", string.Empty);
                SendNotification("StoreMediatorupdateinputcom", string.Empty);
                UpdatePlayerInforCzSucess(msg);
            }
        }
        public void flushPlayerDou()
        {
            SupportClient.FlushCurMoney(1);
        }
        public void PopAlertMessage(string info)
        {
            SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), info));
        }
        public void UpdatePlayerInforCzSucess(string msg)
        {
            // msg needs at least four comma-separated fields. Field 2 fills text 110028, and field
            // 3 must be an integer, which reaches the view's updateDouInstore through
            // UPDATESTOREDOU. A message without a comma does nothing.
            if (msg.Contains(","))
            {
                string[] temparr = msg.Split(new char[] { ',' });
                int czmoney = int.Parse(temparr[3]);
                SendNotification("update role info");
                string alertinfo = TextManager.Instance.GetByID("110028", temparr[2]);
                // Confirming the alert calls Confirm, which reloads the recharge list through
                // OPenStore with room -1 and then runs OnCallBack.
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), alertinfo, Confirm));
                UpdateStoreBean(czmoney);
                SendNotification("RoomMediatorRefresh_GameRoomList");
                isNeedUpdateData = true;
            }
        }
        private void Confirm()
        {
            OPenStore(-1, OnCallBack);
        }
        private void OnCallBack()
        {
            SendNotification("StoreMediatorupdatecztipsfornetpay");
            // With czType 0 the view also returns to the net page; any other value leaves the
            // current page as it is.
            if (czType == 0)
            {
                SendNotification("StoreMediatorbacktonetpage");
            }
        }
        private void UpdateStoreBean(int bean)
        {
            SendNotification("StoreMediatorupdatestoredou", bean);
        }

        public static bool CanSumitForm()
        {
            // Trace: the first call passes because last_sumit_form is 0. After a pass at Time.time
            // 10, nextTime is 11. A call at 10.5 then passes (11 < 11.5), but a second call at
            // Time.time 10 fails (11 < 11 is false) and resets last_sumit_form to 0, which lets
            // the next call pass.
            if (last_sumit_form < 1 || nextTime < Time.time + 1)
            {
                last_sumit_form = Time.time;
                nextTime = last_sumit_form + 1;
                return true;
            }
            last_sumit_form = 0;
            return false;
        }

        //小强通支付宝
        public void OnGetXqtPayOrderInfo(char result, string msg)
        {
            SendNotification("set opensdk loding", new StoreLoadingUi(false, NAME));
            if (result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (result == '1')
            {
                if (!string.IsNullOrEmpty(msg) && (!msg.Equals("-")) && msg.Contains(","))
                {
                    // Substring(2) drops the first two characters before splitting. For example,
                    // "1,a,b,X" becomes "a,b,X", and field 2, "X", is stored as the WeChat order
                    // id.
                    string fmsg = msg.Substring(2);
                    string[] temparr = fmsg.Split(new char[] { ',' });
                    if (dPayOrder.ContainsKey(2))
                    {
                        dPayOrder.Remove(2);
                    }
                    StoreOrder order = new StoreOrder();
                    order.WxPayOrder = temparr[2];
                    idOrder = 2;
                    dPayOrder.Add(idOrder, order);
                    _curCzChannel = 2;
                }
            }
        }

        public void CZGetWxpayOrderInfo(int price)
        {
            List<string> p = new List<string>(5);
            // The fields are channel 2, 8, the game id and the price; the reply goes to
            // OnCzGetWxQrCodePayOrderInfo.
            p.Add(2.ToString());
            p.Add(8.ToString());
            p.Add(Entry.instance.getCzgameid);
            p.Add(price.ToString());
            SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzGetWxQrCodePayOrderInfo);
            SendNotification("set opensdk loding",new StoreLoadingUi(true,NAME));
        }
        void OnCzGetWxQrCodePayOrderInfo(char re_result, string msg)
        {
            SendNotification("set opensdk loding",new StoreLoadingUi(false,NAME));
            if (re_result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (re_result == '1')
            {
                if (!string.IsNullOrEmpty(msg) && (!msg.Equals("-")) && msg.Contains(","))
                {
                    // The reply needs at least five fields. Field 4 becomes the QR code text that
                    // StoreMediator shows, and field 3 is the order id kept under key 2 for
                    // DealWxQrCodePay.
                    string[] temparr = msg.Split(new char[] { ',' });
                    SendNotification("StoreMediatoropenwechatqrcode", temparr[4]);
                    if (dPayOrder.ContainsKey(2))
                    {
                        dPayOrder.Remove(2);
                    }
                    StoreOrder order = new StoreOrder();
                    order.WxPayOrder = temparr[3];
                    idOrder = 2;
                    dPayOrder.Add(idOrder, order);
                    _curCzChannel = 2;
                }
            }
        }

        void StartTimeToDealWxQrCodePay()
        {
            // Removing before adding keeps ReFreshTime subscribed at most once, however often this
            // runs.
            Main.updateEvent -= ReFreshTime;
            Main.updateEvent += ReFreshTime;
        }
        public void DealWxQrCodePay(bool isLock)
        {
            if (dPayOrder.ContainsKey(2))
            {
                StoreOrder order = dPayOrder[2];
                string wxorder = order.WxPayOrder;
                List<string> p = new List<string>(5);
                p.Add(2.ToString());
                p.Add(0.ToString());
                p.Add(Entry.instance.getCzgameid);
                p.Add(wxorder);
                // The last argument is the inverse of isLock. With isLock set, the poll timer is
                // stopped and the UI is locked while the query is pending.
                SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzGetWxpayInfo, !isLock);

                if (isLock)
                {
                    Main.updateEvent -= ReFreshTime;
                    UIMask.Instance.Lock("StoreProxyGetWxPayResult");
                    UILoading.Instance.Show("StoreProxyGetWxPayResult");
                }
            }
            else
            {
                // With no WeChat order pending there is nothing to poll, so the timer is
                // unsubscribed.
                Main.updateEvent -= ReFreshTime;
            }
        }
        float expectTime = 15.0f;
        int currSecond = 0;
        int nextSecond = 0;
        void ReFreshTime()
        {
            // expectTime counts down by frame time, and a poll happens when its floor reaches 0.
            // Starting from 15, the first poll comes after about 14 seconds; expectTime is then
            // reset to 5, so each later poll follows about 4 seconds after the previous one.
            // nextSecond always ends up equal to currSecond, so only currSecond == 0 matters.
            expectTime -= Time.deltaTime;
            currSecond = Mathf.FloorToInt(expectTime);
            if (currSecond != nextSecond)
            {
                nextSecond = currSecond;
            }
            if (nextSecond == 0)
            {
                expectTime = 5.0f;
                DealWxQrCodePay(false);
            }
        }
        public void StartGetWxQrCodePayResult()
        {
            // Stops polling and reports fail type "0" for the order of _curCzChannel.
            Main.updateEvent -= ReFreshTime;
            SendCzFailOrCancleToServer("0");
        }

        public void OnCzGetWxpayOrderInfo(char re_result, string msg)
        {
            SendNotification("set opensdk loding",new StoreLoadingUi(false,NAME));
            if (re_result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (re_result == '1')
            {
                if (!string.IsNullOrEmpty(msg) && (!msg.Equals("-")) && msg.Contains(","))
                {
                    // Same layout as OnGetXqtPayOrderInfo: the first two characters are dropped,
                    // field 2 of the rest becomes the order id, and the stripped text is sent with
                    // "openwxpay".
                    string fmsg = msg.Substring(2);
                    string[] temparr = fmsg.Split(new char[] { ',' });
                    if (dPayOrder.ContainsKey(2))
                    {
                        dPayOrder.Remove(2);
                    }
                    StoreOrder order = new StoreOrder();
                    order.WxPayOrder = temparr[2];
                    idOrder = 2;
                    dPayOrder.Add(idOrder, order);
                    _curCzChannel = 2;
                    SendNotification("openwxpay", fmsg);
                }
            }
        }



        public void GetWxPayResult(string msg)
        {
            // "0" confirms the pending WeChat order if it has an id, "-2" reports fail type "0",
            // "-" is ignored, and any other value reports fail type "1".
            if (msg.Equals("0"))
            {
                if (dPayOrder.ContainsKey(2) && !string.IsNullOrEmpty(dPayOrder[2].WxPayOrder))
                {
                    StoreOrder order = dPayOrder[2];
                    string wxorder = order.WxPayOrder;
                    List<string> p = new List<string>(5);
                    p.Add(2.ToString());
                    p.Add(0.ToString());
                    p.Add(Entry.instance.getCzgameid);
                    p.Add(wxorder);
                    SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzGetWxpayInfo);

                    SendNotification("set opensdk loding",new StoreLoadingUi(true,"StoreProxyGetWxPayResult"));
                }
            }
            else if (msg.Equals("-2"))
            {
                SendCzFailOrCancleToServer("0");
            }
            else if (!msg.Equals("-"))
            {
                SendCzFailOrCancleToServer("1");
            }
        }
        public void GetXqtPayResult(string msg)
        {
            if (msg.Contains(","))
            {
                string[] temparr = msg.Split(new char[] { ',' });
                if (temparr[0] == "00")
                {
                }
                else if (temparr[0] == "01")
                {
                }
                else if (temparr[0] == "02")
                {
                }
                else if (temparr[0] == "03")
                {
                }
            }
        }


        public void OnCzGetWxpayInfo(char result, string msg)
        {
            SendNotification("set opensdk loding",new StoreLoadingUi(false,"StoreProxyGetWxPayResult"));

            // '0' shows the server message, and '9' offers a retry alert that calls
            // DealWxQrCodePay(true) again. Every other result code counts as success: the QR view
            // closes, polling stops and UpdatePlayerInforCzSucess runs.
            if (result == '0')
            {
                PopAlertMessage(msg);
            }
            else if (result == '9')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("110080"), TextManager.Instance.GetByID("110081"), TextManager.Instance.GetByID("110082"), RetryToCheck,true));
            }
            else
            {
                SendNotification("StoreMediatorclosewxqrcodepay");
                Main.updateEvent -= ReFreshTime;
                UpdatePlayerInforCzSucess(msg);
                isNeedUpdateData = true;
            }
        }
        void RetryToCheck()
        {
            DealWxQrCodePay(true);
        }

        private void OnCzGetCzFailInfo(char result, string msg)
        {
        }
        public void SendCzFailOrCancleToServer(string failtype)
        { 
            // Only the order of the current channel is reported, and only if its PriceOrder is
            // non-empty; among the payment paths here, the Alipay ones set it.
            if (dPayOrder.ContainsKey(_curCzChannel))
            {
                StoreOrder order = dPayOrder[_curCzChannel];
                if (!string.IsNullOrEmpty(order.PriceOrder))
                {
                    List<string> p = new List<string>();
                    // The fields are the channel, 4, the game id, the order id and the fail type.
                    p.Add(_curCzChannel.ToString());
                    p.Add(4.ToString());
                    p.Add(Entry.instance.getCzgameid);
                    p.Add(order.PriceOrder);
                    p.Add(failtype);
                    SupportConnect.SendToSupportServer(Comm.DataCommand.UserRecharge_Child_Physical_Action, p, OnCzGetCzFailInfo, true);
                }
            }
        }

        int _roomgrade = -1;
        public void OPenStore(int room, System.Action callback)
        {
            // These lock and loading keys match the ones OnRechargeMain releases. The room and the
            // callback are stored for use when that reply arrives.
            UIMask.Instance.Lock("open store");
            UILoading.Instance.Show("open store");
            SupportConnect.SendToSupportServer(Comm.DataCommand.RechargeMain, null, this.OnRechargeMain);
            _roomgrade = room;
            this.getDataCallBack = callback;
        }


        void OnRechargeMain(char result, string msg)
        {
            UIMask.Instance.UnLock("open store");
            UILoading.Instance.Hide("open store");
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo("提示", msg));
            }
            else if (result == '1' && RechargeItemList.rechargeItemList != null && RechargeItemList.rechargeItemList.Count > 0)
            {
                // A '1' reply with a null or empty item list is ignored and the callback does not
                // run. Copying into a new list lets RemoveAt below leave
                // RechargeItemList.rechargeItemList untouched.
                List<RechargeItem> list = new List<RechargeItem>();
                foreach (var item in RechargeItemList.rechargeItemList)
                {
                    list.Add(item);
                }

                // recomindex must be a valid index into the list, or list[recomindex] throws.
                int recomindex = RechargeItemList.GetCurRecommendIndex(_roomgrade);
                // Example: items A, B, C, D with recommended index 2 give dItem[0] = C, built with
                // its original index 2. The rest follow as dItem[1] = A, dItem[2] = B and dItem[3]
                // = D, each built with -1 in that position.
                dItem.Clear();
                RechargeItem item1 = list[recomindex];
                Item ctem1 = new Item(0, recomindex, item1.pay_value, item1.get_money, item1.send_money, item1.econ_money);
                dItem.Add(0, ctem1);
                list.RemoveAt(recomindex);
                for (int i = 0; i < list.Count; i++)
                {
                    RechargeItem citem = list[i];
                    int index = i + 1;

                    int _x = citem.get_money;
                    int _myInt = citem.send_money;
                    int _xp = citem.pay_value;
                    string wb = citem.econ_money;
                    Item item = new Item(index, -1, _xp, _x, _myInt, wb);
                    dItem.Add(index, item);
                }

                if (this.getDataCallBack != null)
                {
                    this.getDataCallBack();
                }
            }
        }
    }
}
