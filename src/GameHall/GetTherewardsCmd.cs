/*
 * Starts a prize redemption. Execute splits a comma-separated body, stores the award id on
 * MallProxy and asks the support server for the item's details while input is locked. On result
 * '1' the detail callback parses 22 fields into a Detail and publishes it, with a one-unit
 * exchange record, through MallProxy's static members. It then either warns that the item is out
 * of stock or, for prize type "2", checks whether the player has a bound phone. On '0' the server
 * message is shown as an alert. The request and both callbacks share the "MallProxy" lock key.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;

using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using GameHall;

namespace GameHall
{
    public class GetTherewardsCmd : SimpleCommand
    {
        public GetTherewardsCmd()
        {
            
        }


        #region 兑换奖品 请求后台
        public override void Execute(INotification notification)
        {
            // The body needs at least three comma-separated fields: field 0 is the item id sent in
            // the request, field 2 is the award id, and field 1 is not read. For example "12,x,7"
            // requests item 12 and stores award id 7. Fewer than three fields throw
            // IndexOutOfRangeException.
            string[] strs = notification.Body.ToString().Split(',');
            MallProxy.award_id = strs[2];
            Send_Goods_Detail_Message(strs[0]);

        }     


        public void Send_Goods_Detail_Message(string ItemID)
        {
            // Locks the UI under "MallProxy" with argument 20 and shows the loading indicator.
            // Both are released first thing in the callback.
            UIMask.Instance.Lock("MallProxy", 20);
            UILoading.Instance.Show("MallProxy");
            List<string> messageList = new List<string>();
            messageList.Add(ItemID); 
            SupportConnect.SendToSupportServer((DataCommand.B38_Convert_Preview), messageList, GetGoods_DetailCallBack); 
        }



        /// <summary>
        /// Called by the support connection with a result character and a comma-separated message.
        /// '1' fills the detail, '0' shows the message as an alert, and any other character only
        /// releases the lock and the indicator.
        /// </summary>
        internal void GetGoods_DetailCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock("MallProxy");
            UILoading.Instance.Hide("MallProxy");
            if (re_result == '1')
            {
                // Fields are read by position, 0 through 21, so a success message with fewer than
                // 22 fields throws IndexOutOfRangeException before anything is stored.
                string[] arrStr = msg.Split(',');
                Detail detail = new Detail();
                detail.PrizeID = arrStr[0];
                detail.PrizeName = arrStr[1];
                detail.PrizeValue = arrStr[2];
                detail.PrizeType = arrStr[3];
                detail.LImageVersion = arrStr[4];
                detail.SImageVersion = arrStr[5];
                detail.BImageVersion = arrStr[6];
                detail.DImageVersion = arrStr[7];
                detail.Sales = arrStr[8];
                detail.Inventory = arrStr[9];
                detail.Clicks = arrStr[10];
                detail.SalesValue = arrStr[11];
                detail.SalesTimer = arrStr[12];
                detail.SalesRemainingTimer = arrStr[13];
                detail.PrizeVirtual = arrStr[14];
                detail.Note = arrStr[15];
                detail.ShareNote = arrStr[16];
                detail.ShareReward = arrStr[17];
                detail.SupplierID = arrStr[18];
                detail.Evaluation = arrStr[19];
                detail.Frequency = arrStr[20];
                detail.LimitOfdays = arrStr[21];

                MallProxy mallproxy = (MallProxy)GameFacade.Instance.RetrieveProxy("MallProxy");
                // The detail and the exchange record live in static members of MallProxy, so
                // readers elsewhere see the latest redemption. The quantity is always "1".
                MallProxy.detail = detail;
                MallProxy.goodsexchange.name = detail.PrizeName;
                MallProxy.goodsexchange.id = detail.PrizeID;
                MallProxy.goodsexchange.style = detail.PrizeVirtual;
                MallProxy.goodsexchange.prizevalue = detail.PrizeValue;
                MallProxy.goodsexchange.num = "1";

                // Inventory must parse as an integer, or FormatException is thrown. Below 1, an
                // alert is shown and the method returns before InitRewards, so rewards are not
                // initialized for items out of stock.
                if (int.Parse(detail.Inventory) < 1)
                {
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("160038"),CloseAlert));
                    return;
                }
                else
                {
                    // Stock is available, so the award view is destroyed before the prize-type
                    // check.
                    SendNotification("AwardMediatordestroy");

                    // Prize type "2" depends on the player's phone: a bound phone is copied into
                    // the exchange input, otherwise an alert offers a button that opens the
                    // binding view.
                    if (detail.PrizeVirtual == "2")
                    {
                        PlayerProxy plproxy = (PlayerProxy)GameFacade.Instance.RetrieveProxy("PlayerProxy");
                        Player p = plproxy.MyInfo;
                        if (p.IsBindingPhone == true)
                        {
                            MallProxy.goodsexchange.inputvalues = p.Phone;// 我的手机号;
                            List<string> messageList = new List<string>();
                            messageList.Add(MallProxy.goodsexchange.id);
                            messageList.Add(MallProxy.goodsexchange.style);
                            messageList.Add(MallProxy.goodsexchange.prizevalue);
                            messageList.Add(MallProxy.goodsexchange.num);
                            messageList.Add(MallProxy.goodsexchange.inputvalues);                                   
                        }
                        else
                        {
                            SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), "为了您的帐号安全，请完善资料", "返回", "去绑定", CloseAlert, ShwoBangding, BtnColor.red, BtnColor.green, true));         
                        }
                    }
                    else
                    {
                    }
                }
                // Reached on every successful response with stock, whatever the prize type or
                // binding outcome.
                mallproxy.InitRewards(detail.PrizeID);
            }
            // Checked separately from '1'; the two results are mutually exclusive, so at most one
            // branch runs.
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }


        /// <summary>
        /// Runs when the player picks the binding button in the alert, and opens the binding view
        /// with body "L".
        /// </summary>
        private void ShwoBangding()
        {
            SendNotification("BindingNumMediatorshow binding","L");
            var bm = (BindingNumMediator)GameFacade.Instance.RetrieveMediator("BindingNumMediator");
        }

        private void CloseAlert()
        {
            
        }


        private void CallBack()
        {
            
        }

        private void SendOpenGold()
        {
            
        }



        /// <summary>
        /// Releases the same "MallProxy" lock and indicator. On '1', the second comma-separated
        /// field picks the alert: "2" shows a confirmation that includes the player's phone, and
        /// any other value shows an error text. Other results show nothing.
        /// </summary>
        internal void Get_Goods_Exchange_Check_CallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock("MallProxy");
            UILoading.Instance.Hide("MallProxy");
            if (re_result == '1')
            {
                string[] strs = msg.Split(',');
                if (strs[1] == "2")
                {
                    PlayerProxy plproxy = (PlayerProxy)GameFacade.Instance.RetrieveProxy("PlayerProxy");
                    Player p = plproxy.MyInfo;
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("250021"), TextManager.Instance.GetByID("250022", p.Phone), TextManager.Instance.GetByID("250023"), CallBack));
                }
                else
                {
                    SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("250021"), "商品类型错误"));
                }
            }

        }

        #endregion 兑换奖品

       
    }
}
