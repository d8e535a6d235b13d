/*
 * Four-player mahjong mode built on MahjongGameBase, whose overridden steps add banker and
 * lucky-box behaviour through notifications. Asset loading is chained through load-finish events:
 * the banker UI loads, then the lucky box, and only then the base assets. Seats are mapped so that
 * table seat 0 is the local player, 1 the right, 2 opposite and 3 the left. The position message
 * also fills BankerProxy with four groups of fields per seat.
 */
using System;

using GameHall;
using Common;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class FourPeopleGame : MahjongGameBase
    {
        /// <summary>
        /// Starts the load chain. The base class load runs only from LoadLuckBoxFinish, after both
        /// mediators report loadFinish.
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
            // Each handler unsubscribes itself, so a later load does not fire it twice.
            temp.loadFinish -= LoadBankerUIFinish;

            SendNotification("LuckBoxMediatorhide");
            LuckBoxMediator temp1 = Facade.RetrieveMediator("LuckBoxMediator") as LuckBoxMediator;
            temp1.loadFinish += LoadLuckBoxFinish;
            SendNotification("LuckBoxMediatorload");
        }

        private void LoadLuckBoxFinish()
        {
            LuckBoxMediator temp = Facade.RetrieveMediator("LuckBoxMediator") as LuckBoxMediator;
            temp.loadFinish -= LoadLuckBoxFinish;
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
            // the finished flag, so this branch runs once per finish.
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
            // The first character is dropped before splitting on commas. Fields 11 to 26 form four
            // groups of four for the right, opposite and left seats after the local one; for
            // example, the right seat takes posArr[15] to posArr[18].
            string[] posArr = msg.Substring(1).Split(',');

            BankerProxy bankerProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            // Cleared first so a repeated position message does not add a second set of entries.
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
            SendNotification("LuckBoxMediatorsetduihuafeipopactive", true);
        }

        /// <summary>
        /// Does not call the base method; it only sends the deal-start notification.
        /// </summary>
        public override void IsReady()
        {
            SendNotification("start give cards");
        }



        public override void GameEndInitView()
        {
            base.GameEndInitView();
            SendNotification("SettlementMediatorshow", false);
        }

        public override void Init()
        {
            base.Init();
            SendNotification("GameMenuMediatorshow next exit");
        }

        /// <summary>
        /// State "2" switches the menu to the waiting and back-to-lobby display.
        /// </summary>
        public override void NetWorkDelayNotify(string state)
        {
            base.NetWorkDelayNotify(state);
            if (state.Equals("2"))
            {
                SendNotification("GameMenuMediatorshow waiting", true);
                SendNotification("GameMenuMediatorshow back lobby");
            }
        }
    }
}
