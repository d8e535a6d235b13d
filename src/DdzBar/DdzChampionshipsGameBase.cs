/*
 * Runs the championship version of the Ddz table on top of DdzbarGamebase, mostly by sending
 * PureMVC notifications that show, hide or enable menu, desk and ranking elements. Loading is a
 * chain: Load asks ChampionshipMediator to load, its loadFinish triggers the ranking mediator's
 * load, and that mediator's loadFinishWithName finally calls base.Load. Base.Load then raises
 * loadfinish, which reaches LoadAllFinish; it shows the championship UI and hooks a per-frame
 * countdown that refreshes the player's championship info once a second. The game-command
 * overrides call the base handler first, except ReInitPlayerInfo and CleatTable, which skip it,
 * and Restitution, which calls it last. BackLoginUnLoad unhooks the countdown and destroys both
 * mediators.
 */
using DdzBar;
using GameHall;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using UnityEngine;

namespace DdzBar
{
    public class DdzChampionshipsGameBase : DdzbarGamebase
    {
        public const string LOGTAG = "[DdzChampionshipsGameBase]:~~~:";

        private ChampionshipMediator cham;
        private ChampinShipRankingMediator champinShipRankingMediator;

        /// <summary>
        /// Countdown state for UpdateChampinshiInfo: expectTime is the remaining time in seconds,
        /// currsecond its whole-second floor this frame, and persecone the whole second last
        /// reported.
        /// </summary>
        private int currsecond;
        private int persecone;
        private float expectTime = 10f;


        public override void Load()
        {
            UIMask.Instance.Lock("DdzbarGamebase", 99);
            UILoading.Instance.Show("DdzbarGamebase");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230006"));
            cham = Facade.RetrieveMediator("ChampionshipMediator") as ChampionshipMediator;
            // Removing the handler before adding it keeps a repeated Load from attaching it twice;
            // removing a handler that is not attached does nothing.
            cham.loadFinish -= LoadChampionshipUIFinish;
            cham.loadFinish += LoadChampionshipUIFinish;
            // The handler is attached before this notification is sent, so a loadFinish raised
            // while the notification is handled still reaches it.
            SendNotification("ChampionshipMediatorload");
        }
        private void LoadChampionshipUIFinish()
        {
            // The handler detaches itself so it runs once per Load, even if the mediator raises
            // loadFinish again later.
            cham.loadFinish -= LoadChampionshipUIFinish;
            champinShipRankingMediator = Facade.RetrieveMediator("ChampinShipRankingMediator") as ChampinShipRankingMediator;
            champinShipRankingMediator.loadFinishWithName -= LoadChampinShipRankingFinish;
            champinShipRankingMediator.loadFinishWithName += LoadChampinShipRankingFinish;
            SendNotification("ChampinShipRankingMediatorload");
        }

        private void LoadChampinShipRankingFinish(string name)
        {
            // The base load starts only after both championship mediators have finished, and
            // loadfinish is hooked before base.Load so its completion reaches LoadAllFinish.
            champinShipRankingMediator.loadFinishWithName -= LoadChampinShipRankingFinish;
            loadfinish -= LoadAllFinish;
            loadfinish += LoadAllFinish;
            base.Load();
        }
        private void LoadAllFinish()
        {
            InitData();
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            UILoading.Instance.Hide("toppricematch");
            // Remove-then-add keeps exactly one subscription of the countdown per frame update,
            // even if the load chain runs more than once.
            Main.updateEvent -= UpdateChampinshiInfo;
            Main.updateEvent += UpdateChampinshiInfo;
            SendNotification("ChampionshipMediatorshow");
            SendNotification("ChampinShipRankingMediatorshow");
            SendNotification("DdzMenuMediatorsetbuttonexittoggleactive", false);
            SendNotification("DdzMenuMediatorsetbtnrankingactive", false);
            SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            SendNotification("DdzDeskMediatorsetbtninstertingactive", false);
            SendNotification("DdzDeskMediatorupdatemychampinshioinfo");
            UpdateGameState();
        }
        /// <summary>
        /// Sends one info refresh each time the whole-second value changes. Starting from
        /// expectTime 10 and persecone 0, a frame leaving 9.98 floors to 9, which differs from 0,
        /// so a refresh is sent and persecone becomes 9. When expectTime drops to 0.99 it floors to
        /// 0, a refresh is sent, persecone becomes 0 and expectTime resets to 10 on the same frame,
        /// so the value never goes negative and the cycle repeats about every ten seconds.
        /// </summary>
        private void UpdateChampinshiInfo()
        {
            expectTime -= Time.deltaTime;
            currsecond = Mathf.FloorToInt(expectTime);
            if (currsecond != persecone)
            {
                persecone = currsecond;
                SendNotification("DdzDeskMediatorupdatemychampinshioinfo");
            }
            if (persecone == 0)
            {
                expectTime = 10f;
            }
        }

        /// <summary>
        ///设置比赛的状态 
        /// </summary>
        public void UpdateGameState()
        {
            // The static table-ready flag is set before the state notification is sent.
            TableMessageEvent.InitTableComplete = true;

            SendNotification("update championship state");
        }
        /// <summary>
        /// After the base deal, ranking and exit controls are enabled, the top info is shown and
        /// the top dipai display of the poker view is turned off.
        /// </summary>
        public override void DealCards(string cmd)
        {
            base.DealCards(cmd);
            SendNotification("DdzMenuMediatorsetbtnrankingactive", true);
            SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            SendNotification("DdzMenuMediatorsetbtnexitbisaienable", true);
            SendNotification("DdzDeskMediatorupdatemychampinshioinfo");
            SendNotification("ChampionshipMediatorshow alert");
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
        }
        public override void LuckBoxCallBack()
        {
            base.LuckBoxCallBack();
            UpdateGameState();
            // The desk head for the seat in ddzproxy.NDizhuSite is refreshed without animation
            // after the base lucky-box handling.
            SendNotification("DdzDeskMediatorsetheroheadnoanmation", ddzproxy.NDizhuSite);
        }
        public override void InitPlayerInfo()
        {
            base.InitPlayerInfo();
            SendNotification("DdzMenuMediatorsetbtnrankingactive", true);
            SendNotification("DdzMenuMediatorsetbtnexitbisaienable", true);
            UpdateGameState();
            SendNotification("DdzDeskMediatorupdatemychampinshioinfo");
        }
        /// <summary>
        /// Rebuilds the desk view without calling the base version: every other occupied seat gets
        /// its avatar and user name, then the alarm lights of seats 1 and up are turned off.
        /// </summary>
        public override void ReInitPlayerInfo()
        {
            ddzproxy.IsEmptyDesk = false;
            GameTable tab = TableMessageEvent.m_gameTable;
            for (int i = 0; i < tab.site_count; i++)
            {
                // Seat index 0 is skipped, so only indexes 1 to site_count - 1 are shown; seats
                // whose lookup returns null stay hidden.
                if (i == 0) continue;
                TableSite site2 = tab.GetTableSiteByDSite(i);
                if (site2 != null)
                {
                    SendNotification("DdzDeskMediatorshow persion", new DeskInfo(i, true));
                    SendNotification("DdzDeskMediatorshow other person name", new DeskInfo(i, site2.m_player.username));
                }
            }
            SendNotification("DdzMenuMediatorshowemptydeskmens", false);
            SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            //重置报警灯
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                GameFacade.Instance.SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }

        }
        /// <summary>
        /// Coroutines and the settlement script are stopped and the championship UI is restored
        /// before the base Restitution runs.
        /// </summary>
        public override void Restitution(string cmd)
        {
            CoroutineManager.Instance.Stop();
            DdzSettmentScript.Instance.Stop();
            UpdateGameState();
            SendNotification("DdzMenuMediatorsetbuttonexittoggleactive", false);
            SendNotification("ChampionshipMediatorshow");
            SendNotification("ChampinShipRankingMediatorshow");
            SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                // Only seats with no cards left get their light turned off; with cardNum {x, 0,
                // 5}, seat 1 is cleared and seat 2 keeps its light.
                if (ddzproxy.cardNum[i] <= 0)
                {
                    GameFacade.Instance.SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
                }
            }
            base.Restitution(cmd);
        }
        /// <summary>
        /// Removing UpdateChampinshiInfo here stops the per-frame refresh before the two mediators
        /// are destroyed.
        /// </summary>
        public override void BackLoginUnLoad()
        {
            base.BackLoginUnLoad();
            Main.updateEvent -= UpdateChampinshiInfo;
            SendNotification("ChampinShipRankingMediatordestroy");
            SendNotification("ChampionshipMediatordestroy");
        }
        /// <summary>
        /// 开始发牌的命令
        /// </summary>
        /// <param name="cmd"></param>
        public override void DealCommandsH(string cmd)
        {
            base.DealCommandsH(cmd);
            // The second character of cmd is read as a digit by subtracting the code of '0' (48),
            // so "?1" gives 1 and "?0" gives 0. cmd needs at least two characters, and any nonzero
            // result, including one from a non-digit character, enables the buttons.
            int status = cmd[1] - 48;
            SendNotification("DdzMenuMediatorsetbtnrankingstate", status != 0);
            SendNotification("DdzMenuMediatorsetbtnexitbisaienable", status != 0);
            // A zero status also closes any open ranking view.
            if (status == 0)
            {
                SendNotification("ChampinShipRankingMediatorcloseranking");
            }
            //重置报警灯
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                GameFacade.Instance.SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
        }
        /// <summary>
        /// 开始叫地主 开始叫地主也是开始的标志 
        /// </summary>
        public override void DealCommandsI(string cmd)
        {
            base.DealCommandsI(cmd);
            //重置报警灯
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                GameFacade.Instance.SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
        }
        /// <summary>
        /// Pure pass-through to the base handler; it adds no championship behaviour.
        /// </summary>
        public override void PlayCard(string cmd)
        {
            base.PlayCard(cmd);

        }
        public override void ShowFirst(string msg)
        {
            base.ShowFirst(msg);
        }

        public override void CardEvent(string cmd)
        {
            base.CardEvent(cmd);
            string msg = cmd;
            // Decoded like DealCommandsH: the second character minus 48, where zero disables
            // ranking and exit and closes the ranking view.
            int num = msg[1] - 48;
            SendNotification("DdzMenuMediatorsetbtnrankingstate", num != 0);
            SendNotification("DdzMenuMediatorsetbtnexitbisaienable", num != 0);
            if (num == 0)
            {
                SendNotification("ChampinShipRankingMediatorcloseranking");
            }
        }
        /// <summary>
        /// 倒计时结束的命令 
        /// </summary>
        public override void Settlement(string str)
        {
            // At settlement, ranking and exit stay disabled whatever the command says, and the
            // ranking view is closed.
            base.Settlement(str);
            SendNotification("DdzMenuMediatorsetbtnrankingstate", false);
            SendNotification("DdzMenuMediatorsetbtnexitbisaienable", false);
            SendNotification("ChampinShipRankingMediatorcloseranking");

        }
        /// <summary>
        /// Does not call the base version; it only stops running coroutines and the settlement
        /// script and hides the empty-desk menu and the inserting button.
        /// </summary>
        public override void CleatTable()
        {
            CoroutineManager.Instance.Stop();
            DdzSettmentScript.Instance.Stop();
            SendNotification("DdzMenuMediatorshowemptydeskmens", false);
            SendNotification("DdzDeskMediatorsetbtninstertingactive", false);
        }
    }
}
