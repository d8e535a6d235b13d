/*
 * Friends-room mahjong mode on MahjongGameBase, following the same shape as FourPeopleGame. Asset
 * loading waits for the banker UI's loadFinish before loading the base assets, with no lucky-box
 * step. Seats map table seat 0 to the local player, 1 right, 2 opposite and 3 left, and the
 * position message fills BankerProxy per seat. At game end it also hides the lucky box, and Init
 * switches the menu into friend mode.
 */
using System;

using GameHall;
using Common;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class FriendsGame : MahjongGameBase
    {
        /// <summary>
        /// The base load runs only from LoadBankerUIFinish, after the banker mediator reports
        /// loadFinish.
        /// </summary>
        public override void LoadAssets()
        {
            SetBankerMediator temp = Facade.RetrieveMediator("SetBankerMediator") as SetBankerMediator;
            temp.loadFinish += LoadBankerUIFinish;
            SendNotification("SetBankerMediatorload");
        }
        private void LoadBankerUIFinish()
        {
            SetBankerMediator temp = Facade.RetrieveMediator("SetBankerMediator") as SetBankerMediator;
            // Unsubscribing keeps the handler from running again on a later load.
            temp.loadFinish -= LoadBankerUIFinish;
            base.LoadAssets();
        }

        public override void InitPlayerInfo()
        {
            base.InitPlayerInfo();
            _players.Add(PlayerSite.MySite, _curTalbe.GetTableSiteByDSite(0).m_player);
            _players.Add(PlayerSite.Left, _curTalbe.GetTableSiteByDSite(3).m_player);
            _players.Add(PlayerSite.Opposite, _curTalbe.GetTableSiteByDSite(2).m_player);
            _players.Add(PlayerSite.Right, _curTalbe.GetTableSiteByDSite(1).m_player);
            PlayPlayerEffect();
        }

        public override void WaitPeople()
        {
            base.WaitPeople();
            // When the game has finished or the queue state is 0, it sits down again and clears
            // the finished flag.
            if (_gproxy.IsGameFinish || XDataMessage.m_GameClient.GetCurPaiduiState() == 0)
            {
                XDataMessage.click_site_down();
                _gproxy.IsGameFinish = false;
                GameProxy gc = Facade.RetrieveProxy("GameProxy") as GameProxy;
                if (gc.IsWaiting)
                {
                    SendNotification("GameMenuMediatorshow waiting", true);
                    SendNotification("GameMenuMediatorshow back lobby");
                }
            }
        }

        public override void InitPosition(string msg)
        {
            base.InitPosition(msg);
            _gproxy.InitPosition(msg);
            // Fields 11 to 26 of the comma-split message, read after its first character is
            // dropped, hold four values for each seat in the order local, right, opposite, left.
            string[] posArr = msg.Substring(1).Split(',');

            BankerProxy bankerProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            // Cleared first so repeated position messages do not pile up entries.
            bankerProxy.BankerInfos.Clear();
            bankerProxy.AddBankerInfo(new BankerInfo(PlayerSite.MySite, posArr[11], posArr[12], posArr[13], posArr[14]));
            bankerProxy.AddBankerInfo(new BankerInfo(PlayerSite.Right, posArr[15], posArr[16], posArr[17], posArr[18]));
            bankerProxy.AddBankerInfo(new BankerInfo(PlayerSite.Opposite, posArr[19], posArr[20], posArr[21], posArr[22]));
            bankerProxy.AddBankerInfo(new BankerInfo(PlayerSite.Left, posArr[23], posArr[24], posArr[25], posArr[26]));

            // The banker-choice waiting UI is shown unless field 7 is "8" or "9".
            if (posArr[7] != "8" && posArr[7] != "9")
            {
                SendNotification("SetBankerMediatorshow zuo la pao ti waiting");
            }
        }

        public override void InitBanker(string cmd)
        {
            base.InitBanker(cmd);
            BankerProxy bankerProxy = GameFacade.Instance.RetrieveProxy("BankerProxy") as BankerProxy;
            bankerProxy.InitBanker(cmd);
        }

        public override void DealCards(string msg)
        {
            // Count is set to 99 before the base deal runs.
            _gproxy.Count = 99;
            base.DealCards(msg); ;
            SendNotification("GameMenuMediatorshow info");
        }

        public override void InitGame(string msg)
        {
            base.InitGame(msg);
            SendNotification("GameMenuMediatorshow info");
            SendNotification("openluckybox", LuckyType.Open);
        }

        /// <summary>
        /// Does not call the base method; it only sends the deal-start notification.
        /// </summary>
        public override void IsReady()
        {
            SendNotification("start give cards");
        }

       

        /// <summary>
        /// After the settlement is shown, the lucky box is hidden; FourPeopleGame leaves it alone
        /// at this point.
        /// </summary>
        public override void GameEndInitView()
        {
            base.GameEndInitView();
            SendNotification("SettlementMediatorshow", false);
            SendNotification("openluckybox", LuckyType.Hide);
        }

        public override void Init()
        {
            base.Init();
            SendNotification("GameMenuMediatorshow next exit");
            SendNotification("GameMenuMediatorfriend mode");
        }
    }
}
