/*
 * Match-mode mahjong on MahjongGameBase, with the match UI and its rank display driven through
 * notifications. Loading waits for the ZLS mediator's loadFinish before the base assets load.
 * Between rounds, Continue runs a timed rank display on Main.instance before handing back to the
 * base class. Sign-up and queue state are read from the GameProxy cached in the constructor. A
 * reconnect failure tears the desk UI down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GameHall;
using Common;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PeldaVio.Comm;

namespace GameHall
{
    public class InviteFriendsGame : MahjongGameBase
    {
        private GameProxy _cProxy;
        public InviteFriendsGame()
        {
            // Cached once for WaitPeople, which reads and clears its sign-up flags.
            _cProxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
        }

        public override void LoadAssets()
        {
            ZLSMediator temp = Facade.RetrieveMediator("ZLSMediator") as ZLSMediator;
            temp.loadFinish += LoadZlsUIFinish;
            SendNotification("ZLSMediatorload");
        }
        /// <summary>
        /// Unsubscribes so the handler runs once per load, then starts the base load.
        /// </summary>
        private void LoadZlsUIFinish()
        {
            ZLSMediator temp = Facade.RetrieveMediator("ZLSMediator") as ZLSMediator;
            temp.loadFinish -= LoadZlsUIFinish;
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

        public override void UpdateScore()
        {
            SendNotification("GameMenuMediatorupdate info");
        }

        /// <summary>
        /// Does not call the base method; it shows the match UI and starts the deal.
        /// </summary>
        public override void Start()
        {
            SendNotification("ZLSMediatorshow");
            SendNotification("GameMenuMediatorshow match info");
            SendNotification("start give cards");
        }

        public override void Continue()
        {
            // Run on Main.instance; the base Continue is delayed about three seconds, until the
            // rank display ends.
            Main.instance.StartCoroutine(WaitforRank());
        }

        /// <summary>
        /// After 1 second it hides the settlement and shows the rank; 2 seconds later it hides the
        /// rank. If the match has ended it shows player info and the continue option and hides
        /// match info, then calls the base Continue either way.
        /// </summary>
        IEnumerator WaitforRank()
        {
            yield return new WaitForSeconds(1.0f);
            SendNotification("SettlementMediatorhide");
            SendNotification("ZLSMediatorshow rank", true);

            yield return new WaitForSeconds(2f);
            SendNotification("ZLSMediatorshow rank", false);

            if (GameClient.GetCurMatchInfo().IsEnd)
            {
                SendNotification("DeskPlayerInfoMediatorshow");

                SendNotification("ZLSMediatorshow continue", true);
                SendNotification("GameMenuMediatorhide info");
            }
            base.Continue();
        }

        public override void Restitution(string cmd)
        {
            base.Restitution(cmd);
            SendNotification("ZLSMediatorshow", true);
            SendNotification("GameMenuMediatorshow match info", true);
            SendNotification("ZLSMediatorhide award");
            SendNotification("ZLSMediatorhide match info");
        }

        public override void CardShape(string cmd)
        {
            base.CardShape(cmd);
            SendNotification("ZLSMediatorhide match info");
        }

        public override void WaitPeople()
        {
            base.WaitPeople();
            // After a finished game, a pending sign-up is consumed once to start the match queue,
            // and then the waiting UI is shown.
            if (_gproxy.IsGameFinish)
            {
                if (_cProxy.IsMatchSignUp)
                {
                    _cProxy.IsMatchSignUp = false;
                    XDataMessage.m_GameClient.StartMatchPaidui();
                }
                _gproxy.IsGameFinish = false;
                SendNotification("GameMenuMediatorshow waiting", true);
                SendNotification("GameMenuMediatorshow exit match");
            }

            // A one-shot flag: cleared on first use so the wheel sign-up UI opens only once.
            if (_cProxy.NeedShowSignUp)
            {
                _cProxy.NeedShowSignUp = false;
                SendNotification("InitWheelData");
                SendNotification("WheelToSignUpMediatorShowUI");
                SendNotification("GameMenuMediatorshow waiting", false);
            }
        }

        public override void InitPosition(string msg)
        {
            // Match info refreshes before the base positioning, and only after at least one game
            // has been counted.
            if (GameClient.GetCurMatchInfo().cur_gamecount > 0)
            {
                SendNotification("GameMenuMediatorupdate info");
            }
            base.InitPosition(msg);
            _gproxy.InitPosition(msg);
        }

        public override void InitBanker(string cmd)
        {
            base.InitBanker(cmd);
            BankerProxy bankerProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            bankerProxy.InitBanker(cmd);
        }

        public override void InitGameEnd(List<string> list)
        {
            base.InitGameEnd(list);
            SendNotification("SettlementMediatorupdate button state", false);
        }

        public override void ReConnectCallBack(int state)
        {
            // Any state other than 1 hides the desk, menu, lucky box and hand UI and stops desk
            // and player updates.
            if (state != 1)
            {
                SendNotification("InterestingMediatorBouncePage");
                SendNotification("GameMenuMediatorhide");
                SendNotification("LuckBoxMediatorhidepressbox");
                SendNotification("LuckBoxMediatorupdate button", false);
                SendNotification("openluckybox", LuckyType.Update);
                SendNotification("DeskMediatorstop update position");
                SendNotification("DeskPlayerInfoMediatorstop update"); 
                SendNotification("HandCardMediatorhide");
            }
        }

        public override void GameEndInitView()
        {
            base.GameEndInitView();
            // Reduces to: no current match, or a match that has ended. The sign-up UI is shown
            // only when no settlement is playing.
            if (GameClient.GetCurMatchInfo() == null || (GameClient.GetCurMatchInfo() != null && GameClient.GetCurMatchInfo().IsEnd))
            {
                if (!_gproxy.SettlementPlaying)
                {
                    SendNotification("WheelToSignUpMediatorShowUI");
                }
            }
        }

        public override void TakeInCallBack(int tableid, int err_code, string err_msg)
        {
            // Error code 6 stands the player up and clears the table, unless the queue state is 1,
            // in which case it returns without changing anything.
            if (err_code == 6)
            {
                if (XDataMessage.m_GameClient.GetCurPaiduiState() == 1)
                {
                    return;
                }
                MahjongGameProxy mgProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;


                mgProxy.IsStandUp = true;
                CleatTable();
            }
        }
    }
}
