/*
 * Adds championship behaviour on top of JzdBarGameBase. Load runs a chained sequence: the
 * championship UI loads, then the ranking UI, then the base game UI. Each finish handler
 * unsubscribes itself before starting the next step, and LoadAllFinish shows the UI and starts a
 * per-frame refresh through Main.updateEvent. The overrides mostly call the base method and then
 * send menu and desk notifications that toggle the ranking and exit buttons and per-seat warning
 * lights. BackLoginUnLoad detaches the per-frame refresh and destroys both championship mediators.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PeldaVio.Comm;
using DdzBar;

namespace JzdBar
{
    public class JzdChampionShipsGameBase : JzdBarGameBase
    {
        public const string LOGTAG = "[JzdChampionShipsGameBase]:~~~:";

        GameHall.ChampionshipMediator cham;
        GameHall.ChampinShipRankingMediator champinShipRankingMediator;

        /// <summary>
        /// A countdown in seconds that UpdateChampinshiInfo lowers each frame and resets to 10
        /// after the floored value reaches 0.
        /// </summary>
        private float expectTime = 10;
        /// <summary>
        /// currsecond is this frame's floored countdown, and persecone is the last floored value
        /// that triggered a refresh. Both start at 0.
        /// </summary>
        private int currsecond;
        private int persecone;
        public JzdChampionShipsGameBase()
        {

        }

        public override void Load()
        {
            //load championship ui
            GameHall.UIMask.Instance.Lock("JzdbarGamebase", 99);
            GameHall.UILoading.Instance.Show("JzdbarGamebase");
            GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230006"));
            cham = Facade.RetrieveMediator(GameHall.ChampionshipMediator.NAME) as GameHall.ChampionshipMediator;
            // Removing the handler before adding it keeps exactly one subscription even if Load
            // runs more than once.
            cham.loadFinish -= LoadChampionshipUIFinish;
            cham.loadFinish += LoadChampionshipUIFinish;
            SendNotification(GameHall.ChampionshipMediator.LOAD);
        }
        //load ranking ui
        void LoadChampionshipUIFinish()
        {
            // Unsubscribing here stops later loadFinish events from restarting the chain.
            cham.loadFinish -= LoadChampionshipUIFinish;
            champinShipRankingMediator = Facade.RetrieveMediator(GameHall.ChampinShipRankingMediator.NAME) as GameHall.ChampinShipRankingMediator;
            champinShipRankingMediator.loadFinishWithName -= LoadChampinShipRankingFinish;
            champinShipRankingMediator.loadFinishWithName += LoadChampinShipRankingFinish;
            SendNotification(GameHall.ChampinShipRankingMediator.LOAD);
        }
        //load all ui base
        void LoadChampinShipRankingFinish(string name)
        {
            // loadfinish is subscribed just before base.Load, so LoadAllFinish runs when the base
            // class raises it after loading the game UI.
            champinShipRankingMediator.loadFinishWithName -= LoadChampinShipRankingFinish;
            loadfinish -= LoadAllFinish;
            loadfinish += LoadAllFinish;
            base.Load();
        }
        void LoadAllFinish()
        {
            InitData();
            SendNotification(JzdMenuMediator.SHOWWAITTING, string.Empty);
            GameHall.UILoading.Instance.Hide("toppricematch");
            // Remove-then-add again prevents a double per-frame subscription. BackLoginUnLoad is
            // the matching removal.
            Main.updateEvent -= UpdateChampinshiInfo;
            Main.updateEvent += UpdateChampinshiInfo;
            SendNotification(GameHall.ChampionshipMediator.SHOW);
            SendNotification(GameHall.ChampinShipRankingMediator.SHOW);
            SendNotification(JzdMenuMediator.SETBUTTONEXITTOGGLEACTIVE, false);
            SendNotification(JzdMenuMediator.SETBTNRANKINGACTIVE, false);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAI, true);
            SendNotification(JzdDeskMediator.SETBTNINSTERTINGACTIVE, false);
            SendNotification(JzdDeskMediator.UPDATEMYCHAMPINSHIOINFO);
            UpdateGameState();
        }

        /// <summary>
        /// Sends one UPDATEMYCHAMPINSHIOINFO each time the floored countdown changes. For example,
        /// the first frame at about 9.98 floors to 9, which differs from 0 and triggers a send.
        /// Later sends happen at 8, 7, … down to 0, and then expectTime resets to 10, so the next
        /// frame floors to 9 again. The result is roughly one refresh per second.
        /// </summary>
        private void UpdateChampinshiInfo()
        {
            expectTime -= Time.deltaTime;
            currsecond = Mathf.FloorToInt(expectTime);
            if (currsecond != persecone)
            {
                persecone = currsecond;
                SendNotification(JzdDeskMediator.UPDATEMYCHAMPINSHIOINFO);
            }
            if (persecone == 0)
            {
                expectTime = 10;
            }
        }

        public void UpdateGameState()
        {
            // The static table-ready flag is set before the state-update notification goes out, so
            // anything reacting to that notification sees it as true.
            PeldaVio.GameHall.TableMessageEvent.InitTableComplete = true;
            SendNotification("update championship state");
        }

        public override void DealCards(string cmd)
        {
            base.DealCards(cmd);
            SendNotification(JzdMenuMediator.SETBTNRANKINGACTIVE, true);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAI, true);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAIENABLE, true);
            SendNotification(JzdDeskMediator.UPDATEMYCHAMPINSHIOINFO);
            SendNotification("ChampionshipMediatorshow alert");
            SendNotification(JzdMenuMediator.SETTOPINFOACTIVE, true);
            SendNotification(JzdPokerMediator.SETTOPDIPAIACTIVE, false);
        }

        public override void LuckBoxCallBack()
        {
            base.LuckBoxCallBack();
            UpdateGameState();
            // Passes the proxy's NDizhuSite as the seat whose head is set without animation.
            SendNotification(JzdDeskMediator.SETHEROHEADNOANMATION, ddzproxy.NDizhuSite);
        }

        public override void InitPlayerInfo()
        {
            base.InitPlayerInfo();
            SendNotification(JzdMenuMediator.SETBTNRANKINGACTIVE, true);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAI, true);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAIENABLE, true);
            UpdateGameState();
            SendNotification(JzdDeskMediator.UPDATEMYCHAMPINSHIOINFO);
        }

        public override void ReInitPlayerInfo()
        {
            // Seat 0 is skipped. For every other seat up to site_count that has a TableSite, a
            // player figure is shown with its username; seats without a TableSite are left
            // unchanged.
            ddzproxy.IsEmptyDesk = false;
            GameTable gameTable = PeldaVio.GameHall.TableMessageEvent.m_gameTable;
            for (int n = 0; n < gameTable.site_count; n++)
            {
                if (n == 0)
                {
                    continue;
                }
                TableSite ts = gameTable.GetTableSiteByDSite(n);
                if (ts != null)
                {
                    SendNotification(JzdDeskMediator.SHOWPERSION, new DeskInfo(n, true));
                    SendNotification(JzdDeskMediator.SHOWOTHERPERSONNAME, new DeskInfo(n, ts.m_player.username));
                }
            }
            SendNotification(JzdMenuMediator.SETBTNEXITBISAI, true);
            SendNotification(JzdMenuMediator.SHOWEMPTYDESKMENS, false);
            // The loop starts at index 1, so the warning light is turned off for every seat except
            // index 0.
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                GameHall.GameFacade.Instance.SendNotification(JzdDeskMediator.SHOWBAOJINGDENG, new DeskInfo(i, false));
            }
        }

        public override void Restitution(string cmd)
        {
            // Running coroutines and the settlement script are stopped before the state is
            // rebuilt, and base.Restitution is called last, after these UI resets.
            GameHall.CoroutineManager.Instance.Stop();
            GameHall.JzdSettmentScript.Instance.Stop();
            UpdateGameState();
            SendNotification(GameHall.ChampionshipMediator.SHOW);
            SendNotification(GameHall.ChampinShipRankingMediator.SHOW);
            SendNotification(JzdMenuMediator.SETBUTTONEXITTOGGLEACTIVE, false);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAIENABLE, true);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAI, true);
            // Only seats whose card count is zero or below get their warning light hidden; seats
            // still holding cards keep theirs.
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                if (ddzproxy.cardNum[i] <= 0)
                {
                    GameHall.GameFacade.Instance.SendNotification(JzdDeskMediator.SHOWBAOJINGDENG, new DeskInfo(i, false));
                }
            }
            base.Restitution(cmd);
        }

        public override void BackLoginUnLoad()
        {
            base.BackLoginUnLoad();
            Main.updateEvent -= UpdateChampinshiInfo;
            SendNotification(GameHall.ChampinShipRankingMediator.DESTROY);
            SendNotification(GameHall.ChampionshipMediator.DESTROY);
        }

        public override void DealCommandsH(string cmd)
        {
            base.DealCommandsH(cmd);
            // The second character of cmd is read as a single digit, so cmd needs at least two
            // characters. A digit of 1 enables the ranking and exit buttons. A digit of 0 disables
            // them and also closes the ranking panel.
            int i = cmd[1] - '0';
            SendNotification(JzdMenuMediator.SETBTNRANKINGSTATE, i != 0);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAIENABLE, i != 0);
            if (i == 0)
            {
                SendNotification(GameHall.ChampinShipRankingMediator.CLOSERANKING);
            }
            for (int j = 1; j < ddzproxy.cardNum.Length; j++)
            {
                if (ddzproxy.cardNum[j] <= 0)
                {
                    GameHall.GameFacade.Instance.SendNotification(JzdDeskMediator.SHOWBAOJINGDENG, new DeskInfo(j, false));
                }
            }
            SendNotification(JzdMenuMediator.SETTOPINFOACTIVE, true);
            SendNotification(JzdPokerMediator.SETTOPDIPAIACTIVE, false);
        }

        public override void DealCommandsI(string cmd)
        {
            base.DealCommandsI(cmd);
            // Unlike DealCommandsH, this hides the warning light for every seat from 1 up,
            // whatever its card count.
            for (int i = 1; i < ddzproxy.cardNum.Length; i++)
            {
                GameHall.GameFacade.Instance.SendNotification(JzdDeskMediator.SHOWBAOJINGDENG, new DeskInfo(i, false));
            }
            SendNotification(JzdMenuMediator.SETTOPINFOACTIVE, true);
            SendNotification(JzdPokerMediator.SETTOPDIPAIACTIVE, false);
        }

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
            string str = cmd;
            // Same rule as DealCommandsH: the second character's digit being 0 disables the
            // ranking and exit buttons and closes the ranking panel, and any other digit enables
            // them.
            int site = str[1] - '0';
            SendNotification(JzdMenuMediator.SETBTNRANKINGSTATE, site != 0);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAIENABLE, site != 0);
            if (site == 0)
            {
                SendNotification(GameHall.ChampinShipRankingMediator.CLOSERANKING);
            }
        }

        public override void Settlement(string str)
        {
            base.Settlement(str);
            // After settlement, the ranking and exit buttons are disabled and the ranking panel is
            // closed unconditionally.
            SendNotification(JzdMenuMediator.SETBTNRANKINGSTATE, false);
            SendNotification(JzdMenuMediator.SETBTNEXITBISAIENABLE, false);
            SendNotification(GameHall.ChampinShipRankingMediator.CLOSERANKING);

        }

        /// <summary>
        /// The base implementation is not called, so clearing the table here only stops the
        /// coroutines and hides the two menu elements.
        /// </summary>
        public override void CleatTable()
        {
            GameHall.CoroutineManager.Instance.Stop();
            GameHall.JzdSettmentScript.Instance.Stop();
            SendNotification(JzdMenuMediator.SHOWEMPTYDESKMENS, false);
            SendNotification(JzdDeskMediator.SETBTNINSTERTINGACTIVE, false);
        }
    }
}
