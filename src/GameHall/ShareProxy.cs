/*
 * Keeps the parameters of one pending share and claims its reward from the support server. A
 * caller first stores the route, share type and ids with one of the SetShareParam overloads, then
 * calls GetShareAward. That method picks a request by route, sends it, and clears the fields.
 * Server replies come back through the OnGet callbacks, which show the server message in an alert
 * on '0' and report the awarded amount through ShareSucess on '1'.
 */
using UnityEngine;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using System.Collections.Generic;
namespace GameHall
{
    public class ShareProxy : Proxy
    {
        public new const string NAME = "ShareProxy";

        /// <summary>
        /// Holds the int value of the Shareobjective passed to SetShareParam. The -1 set by
        /// InitData matches no case in GetShareAward, so a claim made without parameters sends
        /// nothing.
        /// </summary>
        private int nSharetObjective = -1;//领取奖励途径 0从GAME 1从商城

        private int nshareType = -1;//分享类型 1qq 0微信

        private string shareGoodsId = string.Empty;

        private string matchid = string.Empty;

        private string gameid = string.Empty;
        private string roomid = string.Empty;
        private string partid = string.Empty;
        private string shareTitle = string.Empty;

        public ShareProxy()
            : base(NAME)
		{

        }

        /// <summary>
        /// Resets every field to its idle value. Both GetShareAward and ShareSucess call it, so a
        /// set of parameters serves one claim only.
        /// </summary>
        public void InitData()
        {
            this.nSharetObjective = -1;
            this.nshareType = -1;
            this.shareGoodsId = string.Empty;
            this.matchid = string.Empty;
            gameid = string.Empty;
            roomid = string.Empty;
            partid = string.Empty;
            shareTitle = string.Empty;
        }

        public void SetShareParam(Shareobjective sobjective, int shareType)
        {
            this.nSharetObjective = (int)sobjective;
            this.nshareType = shareType;
        }

        public void SetShareParam(Shareobjective sobjective, string goodsId, int type)
        {
            this.nSharetObjective = (int)sobjective;
            this.nshareType = type;
            this.shareGoodsId = goodsId;
        }

        public void SetShareParam(Shareobjective sobjective, int sType, string gameid, string roomid, string partid, string title)
        {
            this.nSharetObjective = (int)sobjective;
            this.nshareType = sType;
            this.gameid = gameid;
            this.roomid = roomid;
            this.partid = partid;
            this.shareTitle = title;
        }

        /// <summary>
        /// The match id is stored as its decimal string, the form that GetChampShipGameShareAward
        /// adds to the request list.
        /// </summary>
        public void SetShareParam(Shareobjective sobjective, int matchid, int type)
        {
            this.nSharetObjective = (int)sobjective;
            this.nshareType = type;
            this.matchid = matchid.ToString();
        }

        public void GetShareAward()
        {
            // Routes 0, 1, 2 and 4 call the request builders below. Route 3 only sends the "share
            // request award" notification with the share type as its body, and any other value
            // does nothing.
            switch (nSharetObjective)
            {
                case 0:
                    GetGameShareAward();
                    break;
                case 1:
                    GetMallShareAward();
                    break;
                case 3://金币场
                    SendNotification("share request award", nshareType);
                    break;
                case 4:
                    GetAwardShare();
                    break;
                case 2:
                    GetChampShipGameShareAward();
                    break;
                default:
                    break;
            }
            // The request lists already hold the field strings, so clearing the fields here does
            // not change a request that has been sent.
            this.InitData();
        }

        private void GetMallShareAward()
        {
            // Only share type 1 sends a request; any other type returns without a request and
            // without locking the UI.
            if (nshareType == 1)//qq分享
            {
                List<string> dataList = new List<string>();
                dataList.Add(shareGoodsId);
                SupportConnect.SendToSupportServer(DataCommand.MALL_SHARE_AWARD, dataList, OnGetMallShareAward);
                // The mask and the loading indicator are keyed by NAME, and OnGetMallShareAward
                // releases both with the same key. GetAwardShare's request uses that callback as
                // well.
                UIMask.Instance.Lock(NAME, 99);
                UILoading.Instance.Show(NAME);
            }
        }

        private void GetAwardShare()
        {
            if (nshareType == 1)//qq分享
            {
                List<string> dataList = new List<string>();
                // Reuses the mall command with the route number first, then shareGoodsId. Only the
                // goodsId overload of SetShareParam fills shareGoodsId; otherwise it is empty.
                dataList.Add(((int)Shareobjective.GetAwardShare).ToString());
                dataList.Add(shareGoodsId);
                SupportConnect.SendToSupportServer(DataCommand.MALL_SHARE_AWARD, dataList, OnGetMallShareAward);
                UIMask.Instance.Lock(NAME, 99);
                UILoading.Instance.Show(NAME);
            }
        }

        private void GetChampShipGameShareAward()//1 分享奖励
        {
            // Unlike the other builders, this one sends regardless of share type and locks no UI,
            // so its callback has nothing to unlock.
            List<string> dataList = new List<string>();
            dataList.Add(((int)Shareobjective.ChampGameShare).ToString());
            dataList.Add(matchid);
            SupportConnect.SendToSupportServer(DataCommand.MALL_SHARE_AWARD, dataList, OnGetChampGameShareAward);
        }

        private void OnGetChampGameShareAward(char result, string msg)
        {
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                ShareSucess(msg);
            }
        }

        private void OnGetMallShareAward(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                ShareSucess(msg);
            }
        }

        private void GetGameShareAward()
        {
            if (nshareType == 1)//qq分享
            {
                List<string> dataList = new List<string>();
                // The fields go in a fixed order: share type, game id, room id, part id, title.
                dataList.Add(nshareType.ToString());
                dataList.Add(gameid);
                dataList.Add(roomid);
                dataList.Add(partid);
                dataList.Add(shareTitle);
                SupportConnect.SendToSupportServer(DataCommand.MALL_SHARE_AWARD, dataList, OnGetGameShareAward);
            }
        }

        private void OnGetGameShareAward(char result, string msg)
        {
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else if (result == '1')
            {
                ShareSucess(msg);
            }
        }

        private void ShareSucess(string msg)
        {
            // msg must be an integer string, and an empty msg or "-" shows nothing. With "200", r
            // is 200, the alert uses text 120139 filled with "200", and role info is refreshed.
            // With "0" or a negative value, the alert uses text 120140 and nothing is refreshed.
            if (!string.IsNullOrEmpty(msg) && !msg.Equals("-"))
            {
                int r = int.Parse(msg);
                string tt = string.Empty;
                if (r > 0)
                {
                    tt = TextManager.Instance.GetByID("120139", r.ToString());
                    SendNotification("update role info");
                }
                else
                {
                    tt = TextManager.Instance.GetByID("120140");
                }
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), tt));
            }
            this.InitData();
        }

    }
}
