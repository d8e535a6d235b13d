/*
 * Runs the client side of a five-card showhand table. It turns server command strings into state
 * on shared proxies and notifications to the desk, game-menu, game-UI, luck-box, bubble and
 * interesting mediators. Load starts a chain of callbacks. Each step unsubscribes from the
 * finished mediator's loadFinishWithName, retrieves the next mediator, subscribes to it and sends
 * its load notification, until the game UI is ready and every view is shown. After that, the
 * GameBase overrides parse comma- and semicolon-separated payloads, store the results on
 * ShowhandPlayerGameStateProxy or ShowhandSettlementOfAccountsProxy, then notify the views; seat 0
 * is handled as the local player. Loading overlays and masks are keyed by name, and CloseMask
 * releases both the "recoverygame" and "newwork" keys.
 */
using Common;
using GameHall;
using PeldaVio;
using System.Collections;
using PeldaVio.Comm;
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaVio.GameHall;

namespace Showhand
{

    public class ShowhandGameBase : GameBase
    {

        /// <summary>
        /// Depth passed to UIMask.Lock for the load, recovery and disconnect overlays;
        /// NetWorkDelayNotify locks at 80 instead.
        /// </summary>
        private const int MASKDEPTH = 99;

        /// <summary>
        /// Set by the first opening deal so the exchange pop-up is shown only once per instance;
        /// DelayHideDuiHuan hides it 3 seconds later. Nothing shown here sets it back to false.
        /// </summary>
        private bool isFirstexchangeTelephoneFare = false;



        /// <summary>
        /// Retrieved in Load; its ViewComponent gets progress 0.8, 0.9 and 1 as the desk, menu and
        /// UI loads are requested, and is null-checked each time.
        /// </summary>
        private LoadingMediator loadingMediator;

        /// <summary>
        /// The mediators are held in fields so each load callback can unsubscribe from the same
        /// instance it subscribed to.
        /// </summary>
        private LuckBoxMediator luckBoxMediator;

        private InterestingMediator interestingMediator;

        private BubbleMediator bubbleMediator;

        private ShowhandDeskMediator deskMediator;

        /// <summary>
        /// Also used after loading by DealCards and Restitution, so those handlers rely on the load
        /// chain having reached the menu step.
        /// </summary>
        private ShowhandGameMenuMediator gameMenuMediator;

        private ShowhandGameUiMediator gameUiMediator;

        /// <summary>
        /// Bottom pool value at the last table-money refresh; UpdateCards refreshes only when the
        /// pool differs from it. InitPlayerInfo resets it to 0, so a new round's first nonzero pool
        /// always refreshes.
        /// </summary>
        private int preBottomPool;

        /// <summary>
        /// Deal round counter passed to the desk. The opening deal sends 0 and then sets it to 1,
        /// each later '1' or '2' deal adds one first (so the next deal sends 2), and Restitution
        /// rebuilds it as the hand's card count minus one.
        /// </summary>
        private int dealCardWheelCount = 0;

        /// <summary>
        /// Time.time of the last battery notification, used to throttle UpdateAndroidBattery to one
        /// message per 15 seconds.
        /// </summary>
        private float preTime = 0f;

        public ShowhandGameBase()
        {

        }

        /// <summary>
        /// The overlay and mask keyed "ShowhandDeskMediatorshow" stay up through the whole load
        /// chain and are released only at the end of loadGameUiCallBack. Audio loading runs first,
        /// and LoadLuckBox is its completion callback.
        /// </summary>
        public override void Load()
        {
            ShowhandSoundPlay.StopBackgroundSound();
            UILoading.Instance.Show("ShowhandDeskMediatorshow");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230006"));
            UIMask.Instance.Lock("ShowhandDeskMediatorshow", MASKDEPTH);
            loadingMediator = Facade.RetrieveMediator("LoadingMediator") as LoadingMediator;
            AudioClipManager.Instance.StartLoadingCur(LoadLuckBox);

        }

        /// <summary>
        /// Subscribes before sending the load notification, so a completion raised while the
        /// notification is still being handled is not missed.
        /// </summary>
        private void LoadLuckBox(bool flag)
        {
            luckBoxMediator = GameFacade.Instance.RetrieveMediator("LuckBoxMediator") as LuckBoxMediator;
            luckBoxMediator.loadFinishWithName += LoadLuckBoxCallBack;
            this.SendNotification("LuckBoxMediatorload");
        }

        /// <summary>
        /// Unsubscribes first, so a later load-finish event from the luck box cannot restart this
        /// part of the chain.
        /// </summary>
        private void LoadLuckBoxCallBack(string name)
        {
            luckBoxMediator.loadFinishWithName -= LoadLuckBoxCallBack;

            interestingMediator = GameFacade.Instance.RetrieveMediator("InterestingMediator") as InterestingMediator;
            interestingMediator.loadFinishWithName += LoadInterestingCallBack;
            this.SendNotification("InterestingMediatorload");
        }

        private void LoadInterestingCallBack(string name)
        {
            interestingMediator.loadFinishWithName -= LoadInterestingCallBack;
            bubbleMediator = GameFacade.Instance.RetrieveMediator("BubbleMediator") as BubbleMediator;
            bubbleMediator.loadFinishWithName += LoadUI;
            SendNotification("BubbleMediatorload");
        }

        /// <summary>
        /// The desk load and the "open funny view" request go out together. Progress 0.8 is set
        /// once the desk load is requested, not once it completes.
        /// </summary>
        private void LoadUI(string name)
        {
            bubbleMediator.loadFinishWithName -= LoadUI;
            deskMediator = GameFacade.Instance.RetrieveMediator("ShowhandDeskMediator") as ShowhandDeskMediator;
            deskMediator.loadFinishWithName += loadDeskCallBack;
            SendNotification("ShowhandDeskMediatorload");
            //打开趣味信息显示界面;
            SendNotification("open funny view");

            if (loadingMediator.ViewComponent != null) { loadingMediator.ViewComponent.SetProgressValue(0.8f); }
        }

        /// <summary>
        /// Needs the current room to configure the desk. Without a room, the chain stops here, and
        /// the menu and UI loads are never requested. The room info is sent before the menu load,
        /// so the desk already has it when it is shown.
        /// </summary>
        private void loadDeskCallBack(string name)
        {
            GameRoom info = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (null == info)
            {
                return;
            }
            //设置桌子信息
            this.SendNotification("ShowhandDeskMediatorsetroominfo", info);
            deskMediator.loadFinishWithName -= loadDeskCallBack;
            gameMenuMediator = GameFacade.Instance.RetrieveMediator("ShowhandGameMenuMediator") as ShowhandGameMenuMediator;
            gameMenuMediator.loadFinishWithName += loadGameMenuCallBack;
            SendNotification("ShowhandGameMenuMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.9f);
            }
        }

        /// <summary>
        /// Reports full progress as soon as the game UI load is requested; the overlay itself is
        /// hidden only after that load finishes.
        /// </summary>
        private void loadGameMenuCallBack(string name)
        {
            gameMenuMediator.loadFinishWithName -= loadGameMenuCallBack;
            gameUiMediator = GameFacade.Instance.RetrieveMediator("ShowhandGameUiMediator") as ShowhandGameUiMediator;
            gameUiMediator.loadFinishWithName += loadGameUiCallBack;
            SendNotification("ShowhandGameUiMediatorload");
            if (loadingMediator.ViewComponent != null)
            { loadingMediator.ViewComponent.SetProgressValue(1); }
        }

        /// <summary>
        /// Final step of the load chain, reached only after every earlier mediator has loaded.
        /// </summary>
        private void loadGameUiCallBack(string name)
        {
            gameUiMediator.loadFinishWithName -= loadGameUiCallBack;
            // Main.instance.scene is what CleatTable, TakeInCallBack and NetWork check to know the
            // table is on screen; it is set here, before the views are shown.
            Main.instance.scene = gameUiMediator.GetViewTransform();
            SendNotification("ShowhandDeskMediatorshow");
            SendNotification("ShowhandGameMenuMediatorshow");
            this.SendNotification("ShowhandGameUiMediatorshow");
            SendNotification("BubbleMediatorshow");
            TableMessageEvent.InitSceneComplete = true;

            TableMessageEvent.InitTableComplete = true;
            ShowhandSoundPlay.PlayBackgroundSoundInTable();
            ShowhandPlayerGameStateProxy showhandPlayerGameStateProxy = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            // IsGameing is set by ReConnectCallBack when it gets state 1. When a game is in
            // progress, a "recoverygame" overlay is raised and kept until recovery data arrives
            // and CloseMask runs; otherwise the client sits down through click_site_down.
            if (showhandPlayerGameStateProxy.IsGameing)
            {
                GameHall.UILoading.Instance.Show("recoverygame");
                GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230005"));
                GameHall.UIMask.Instance.Lock("recoverygame", MASKDEPTH);
            }
            else
            {
                XDataMessage.click_site_down();
            }
            // IsFirstLoginroom makes the self-player display, the in-table tip and the waiting
            // state run once. They run again only after DestoryGameingResource clears the flag.
            if (!showhandPlayerGameStateProxy.IsFirstLoginroom)
            {
                showhandPlayerGameStateProxy.IsFirstLoginroom = true;
                this.SendNotification("ShowhandDeskMediatorshowselfperson");

                this.SendNotification("ShowhandGameMenuMediatorshowwaitplayertip", JinHuaBar.GameTableEnum.InTableTip);
                SetPaiDuiState(true);
            }
            // Releases the overlay that Load raised, under the same key.
            UILoading.Instance.Hide("ShowhandDeskMediatorshow");
            UIMask.Instance.UnLock("ShowhandDeskMediatorshow");
            this.SendNotification("resourceloadcoplete");

        }


        public override void Init()
        {

        }

        public override void Win()
        {

        }

        public override void End()
        {
        }

        public void SendCard(string msg)
        {
        }

        public override void DaGuoDi(string cmd)
        {
            this.SendNotification("ShowhandGameUiMediatordaguodi");
        }

        /// <summary>
        /// The payload holds one semicolon-separated entry per seat, in seat order; an entry of "0"
        /// is skipped. Any other entry needs at least five comma-separated card values, plus an
        /// optional sixth card-shape value. Example: "0;12,23,34,45,56,3" skips seat 0 and stores
        /// seat 1 with cards 12,23,34,45,56 and shape 3. An entry with fewer than five values
        /// throws when indexed.
        /// </summary>
        public override void CardShape(string cmd)
        {
            string[] strs = cmd.Split(';');
            ShowhandSettlementOfAccountsProxy accountsProxy = Facade.RetrieveProxy("ShowhandSettlementOfAccountsProxy") as ShowhandSettlementOfAccountsProxy;
            for (int i = 0; i < strs.Length; i++)
            {
                if (strs[i] == "0")
                {
                    continue;
                }
                else
                {
                    string[] strings = strs[i].Split(',');
                    CardShape cardShape = new CardShape();
                    cardShape.cardValues = new int[5];
                    cardShape.seat = i;
                    for (int j = 0; j < 5; j++)
                    {
                        cardShape.cardValues[j] = Convert.ToInt32(strings[j]);
                    }
                    if (strings.Length > 5)
                    {
                        cardShape.cardShapeValues = Convert.ToInt32(strings[5]);
                    }
                    accountsProxy.AddCardShape(cardShape);
                }
            }
            // The shapes are added to the settlement proxy before the desk is told to show cards,
            // so the desk can read them then.
            this.SendNotification("ShowhandGameMenuMediatorhidefold");
            this.SendNotification("ShowhandGameMenuMediatorhidelookcard");
            this.SendNotification("ShowhandDeskMediatorshowcard");

        }

        /// <summary>
        /// Expects site_count scores followed by a result flag. Example with four seats:
        /// "100,-50,-50,0,1" gives Fens [100,-50,-50,0] and flag 1, so EndState becomes System. A
        /// flag other than 0, 1 or 2 leaves EndState at its previous value.
        /// </summary>
        public override void Settlement(string str)
        {
            string[] strs = str.Split(',');
            int userCount = TableMessageEvent.m_gameTable.site_count;
            int[] fens = new int[userCount];
            for (int i = 0; i < userCount; i++)
            {
                fens[i] = Convert.ToInt32(strs[i]);
            }
            int isPing = Convert.ToInt32(strs[userCount]);
            ShowhandSettlementOfAccountsProxy accountsProxy = Facade.RetrieveProxy("ShowhandSettlementOfAccountsProxy") as ShowhandSettlementOfAccountsProxy;
            accountsProxy.Fens = fens;
            if (isPing == 0)
            {
                accountsProxy.EndState = ShowhandSettlementOfAccountsProxy.SettlementState.NoSystem;
            }
            else if (isPing == 1)
            {

                accountsProxy.EndState = ShowhandSettlementOfAccountsProxy.SettlementState.System;
            }
            else if (isPing == 2)
            {
                accountsProxy.EndState = ShowhandSettlementOfAccountsProxy.SettlementState.SystemAndPing;
            }
            SendNotification("ShowhandDeskMediatorsettlement");
            SendNotification("ShowhandGameMenuMediatorhidelookcard");
            SendNotification("ShowhandGameMenuMediatorhidefold");
            // The luck-box buttons stay disabled until LuckBoxCallBack or DelaySetLuckBoxEnable
            // turns them back on.
            SendNotification("LuckBoxMediatorsetbtnboxenable", false);
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", false);
        }

        /// <summary>
        /// Prepares a fresh round. It clears stored cards and marks the table as occupied, which
        /// CleatTable checks before it resets the table again.
        /// </summary>
        public override void InitPlayerInfo()
        {

            SetPaiDuiState(false);
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            shp.ClearCardData();
            shp.IsEmptyTable = false;
            // A set IsGameing marks a reconnect into a running game. In that case the waiting tip
            // is skipped and the flag is cleared, so the next round shows the tip normally.
            if (!shp.IsGameing)
            {
                this.SendNotification("ShowhandGameMenuMediatorshowwaitplayertip", JinHuaBar.GameTableEnum.WaitPlayerStartTip);
            }
            else
            {
                shp.IsGameing = false;
            }
            ShowhandSoundPlay.PlayBackgroundSound();
            shp.IsDealerCard = false;
            preBottomPool = 0;
            this.SendNotification("showhandgamecontinue",true);
            this.SendNotification("ShowhandGameMenuMediatorshowtoggleexit");
            SendNotification("ShowhandDeskMediatorshowperson");
        }

        public override void WaitPeople()
        {
        }
        /// <summary>
        /// Runs on Main.instance as a coroutine and hides the exchange pop-up 3 seconds after
        /// DealCards showed it.
        /// </summary>
        IEnumerator DelayHideDuiHuan()
        {
            yield return new WaitForSeconds(3);
            SendNotification("LuckBoxMediatorsetduihuafeipopactive", false);
        }
        /// <summary>
        /// The first character selects the deal kind: '0' is the opening deal and clears the stored
        /// cards first, '1' is a further single-card deal, and '2' is a multi-card deal. Any other
        /// character skips parsing but still runs the shared notifications below.
        /// </summary>
        public override void DealCards(string cmd)
        {
            char t = cmd[0];
            string str = cmd.Substring(1);
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            ShowhandDealerCardData dealerCardData = new ShowhandDealerCardData();
            int userCount = TableMessageEvent.m_gameTable.site_count;
            int mStart = 0;
            if (t == '0')
            {
                shp.ClearCardData();
            }
            switch (t)
            {
                case '0':
                case '1':

                    // Layout for '0' and '1': start seat, guodi count, cap count, then one card
                    // value per seat. Example with three seats: "2,1,10,5,0,17" gives start 2,
                    // guodi 1, cap 10 and pokers [5,0,17].
                    string[] strs = str.Split(',');
                    dealerCardData.pokers = new int[userCount];
                    mStart = Convert.ToInt32(strs[0]);
                    int guoDiCount = Convert.ToInt32(strs[1]);
                    int currentWheelCapCount = Convert.ToInt32(strs[2]);
                    dealerCardData.startPosition = mStart;
                    shp.CurrentWheelCapCount = currentWheelCapCount;
                    shp.GuoDiCount = guoDiCount;
                    int l = 0;
                    int[] pokers = new int[userCount];
                    for (int i = 3; i < userCount + 3; i++)
                    {
                        pokers[l] = Convert.ToInt32(strs[i]);
                        l++;
                    }

                    // If the proxy reports these cards as already stored, the method returns
                    // before any notification, so the cards are not added twice.
                    if (shp.IsExistCardData(pokers))
                    {
                        return;
                    }
                    dealerCardData.pokers = pokers;
                    for (int i = 0; i < pokers.Length; i++)
                    {
                        shp.AddCardData(pokers[i]);
                    }
                    break;
                // Layout for '2': the start seat, then one semicolon-separated group of comma
                // values per entry in morePokers. Only the first group is passed to
                // IsExistCardData, and at least one group must be present.
                case '2':
                    string[] strsM2 = str.Split(';');
                    mStart = Convert.ToInt32(strsM2[0]);
                    dealerCardData.startPosition = mStart;
                    dealerCardData.morePokers = new List<int[]>();
                    List<int[]> m2Pokers = new List<int[]>();
                    for (int i = 1; i < strsM2.Length; i++)
                    {
                        string[] strSP2 = strsM2[i].Split(',');
                        int[] vernas = new int[strSP2.Length];
                        for (int j = 0; j < strSP2.Length; j++)
                        {
                            vernas[j] = Convert.ToInt32(strSP2[j]);
                        }
                        m2Pokers.Add(vernas);
                    }
                    if (shp.IsExistCardData(m2Pokers[0]))
                    {
                        return;
                    }
                    dealerCardData.morePokers = m2Pokers;
                    break;
                default:
                    break;
            }
            // Every parsed deal kind stops the timer, hides the table bet UI and sends the prepare
            // message through the menu mediator.
            SendNotification("ShowhandDeskMediatorstoptimer");
            SendNotification("ShowhandDeskMediatorhidetablebetui");
            gameMenuMediator.SendPrepareToServer(0);
            if (t == '0')
            {
                this.SendNotification("LuckBoxMediatorshow");
                SendNotification("LuckBoxMediatorsetbtnboxenable", true);
                SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);
                this.SendNotification("openluckybox", GameHall.LuckyType.Update);
                this.SendNotification("ShowhandGameMenuMediatorshowquyubutton");
                // The exchange pop-up is shown only on the first opening deal; its hiding is
                // delayed by a coroutine instead of blocking here.
                if (!isFirstexchangeTelephoneFare)
                {
                    isFirstexchangeTelephoneFare = true;
                    SendNotification("LuckBoxMediatorsetduihuafeipopactive", true);
                    Main.instance.StartCoroutine(DelayHideDuiHuan());
                }
                this.SendNotification("ShowhandGameMenuMediatorhidewaitplayertip");
            }
            else
            {
                this.SendNotification("ShowhandDeskMediatorturnto", 0);
            }
            shp.IsDealerCard = true;

            // The opening deal re-splits the same payload to read two blocks that follow the
            // cards, one starting at site_count+3 and the other at 2*site_count+3. Each seat's
            // front note is the sum of its two entries, and the bottom pool is the total of all
            // notes. Example with two seats: indices 5-6 and 7-8 give seat 0 a note of
            // value[5]+value[7].
            if (t == '0')
            {
                dealCardWheelCount = 0;
                string[] strs2 = str.Split(',');
                int gl = 0;
                int seatKspl4 = userCount + 3;
                int aij = seatKspl4 + userCount;
                dealerCardData.frontNotes = new int[userCount];
                dealerCardData.dealCardWheelCount = dealCardWheelCount;
                int bottomPool = 0;
                for (int i = seatKspl4; i < seatKspl4 + userCount; i++)
                {
                    dealerCardData.frontNotes[gl] = Convert.ToInt32(strs2[i]) + Convert.ToInt32(strs2[aij + gl]);
                    bottomPool = bottomPool + dealerCardData.frontNotes[gl];
                    gl++;
                }
                shp.BottomPool = bottomPool;
                // A seat with a positive card value gets state 10, and every other seat gets -1.
                // UpdateCards leaves -1 seats out of its count of seats still playing.
                for (int i = 0; i < dealerCardData.pokers.Length; i++)
                {
                    if (dealerCardData.pokers[i] > 0)
                    {
                        shp.SetState(i, 10);
                    }
                    else
                    {
                        shp.SetState(i, -1);
                    }
                }
                SendNotification("ShowhandDeskMediatordealcardfirst", dealerCardData);
                SendNotification("ShowhandGameUiMediatorrefreshgameui");
                // Setting the counter to 1 after sending 0 means the next '1' deal reports 2.
                dealCardWheelCount = 1;
            }
            else if (t == ('1'))
            {
                dealCardWheelCount++;
                dealerCardData.dealCardWheelCount = dealCardWheelCount;
                SendNotification("ShowhandDeskMediatordealcard", dealerCardData);
                // Fold and max-bet controls are shown only while seat 0 has not folded.
                bool isfold = shp.IsFoldState(0);
                if (!isfold)
                {
                    SendNotification("ShowhandGameMenuMediatorsetisbetmax");
                    SendNotification("ShowhandGameMenuMediatorshowfold");
                }
                SendNotification("ShowhandGameUiMediatorrefreshgameui");
            }
            else if (t == ('2'))
            {
                dealCardWheelCount++;
                dealerCardData.dealCardWheelCount = dealCardWheelCount;
                SendNotification("ShowhandDeskMediatordealcardmore", dealerCardData);
            }

        }
        /// <summary>
        /// Expects site_count table moneys, then the bottom pool, the cap count, site_count notes,
        /// site_count bettings, and a visibility flag last. Example with two seats:
        /// "500,300,40,10,20,20,5,5,1" gives moneys [500,300], pool 40, cap 10, notes [20,20] read
        /// from index 4, bettings [5,5] read from index 6, and flag "1".
        /// </summary>
        public override void UpdateCards(string cmd)
        {
            int userCount = TableMessageEvent.m_gameTable.site_count;
            string[] strs = cmd.Split(',');
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            int tablenoteStart = userCount + 2;
            int tableBettingStart = tablenoteStart + userCount;
            int selfTableMoney = 0;

            for (int i = 0; i < userCount; i++)
            {
                int tableMoney = Convert.ToInt32(strs[i]);
                if (i == 0)
                {
                    selfTableMoney = tableMoney;
                }
                int tablenote = Convert.ToInt32(strs[tablenoteStart]);
                int tableBetting = Convert.ToInt32(strs[tableBettingStart]);

                shp.RefreshTableMoney(i, tableMoney, tablenote, tableBetting);
                tablenoteStart++;
                tableBettingStart++;
            }
            int start = userCount;
            shp.BottomPool = Convert.ToInt32(strs[start++]);
            shp.CurrentWheelCapCount = Convert.ToInt32(strs[start++]);
            string isvisible = strs[strs.Length - 1];
            int safeCount = 0;
            // Counts the seats whose state is neither -1 nor 6; 6 is the state UserOpeator stores
            // for a fold action.
            for (int i = 0; i < userCount; i++)
            {
                int playerGameState = shp.GetState(i);
                if (playerGameState != -1 && playerGameState != 6)
                {
                    safeCount++;
                }
            }
            if (isvisible == "0")
            {
                SendNotification("ShowhandGameMenuMediatorhidefold");
            }
            else if (isvisible == "1" && safeCount != 1)
            {
                SendNotification("ShowhandGameMenuMediatorsetisbetmax");
                SendNotification("ShowhandGameMenuMediatorshowfold");
            }
            // Restitution sets IsRecoveryGame, so the first UpdateCards after it rebuilds the
            // chips and refreshes the table. It then releases the recovery overlay after 1 second.
            // Because preBottomPool is synced here, the next check does not refresh a second time.
            if (shp.IsRecoveryGame)
            {
                shp.IsRecoveryGame = false;
                shp.IsDealerCard = true;
                ShowhandDeskMediator desk = Facade.RetrieveMediator("ShowhandDeskMediator") as ShowhandDeskMediator;
                desk.RecoveryChip();
                if (shp.IsDealerCard)
                {
                    preBottomPool = shp.BottomPool;
                    SendNotification("ShowhandDeskMediatorrefreshtablemoney");
                    SendNotification("ShowhandGameUiMediatorrefreshgameui");
                }
                Main.instance.StartCoroutine(DelayCancleLock());
            }
            // During dealing, views refresh only when the bottom pool has changed since the last
            // refresh.
            if (shp.IsDealerCard && preBottomPool != shp.BottomPool)
            {
                preBottomPool = shp.BottomPool;
                SendNotification("ShowhandDeskMediatorrefreshtablemoney");
                SendNotification("ShowhandGameUiMediatorrefreshgameui");
            }
        }
        IEnumerator DelayCancleLock()
        {
            yield return new WaitForSeconds(1);
            CloseMask();

        }

        /// <summary>
        /// Fields 0 and 1 are the acting seat and its countdown. For seat 0, fields 2-7 set the
        /// call, check, three raise and max-raise button states, and fields 8-12 set their amounts.
        /// Any other seat needs only the first two fields.
        /// </summary>
        public override void CardEvent(string cmd)
        {
            string[] strs = cmd.Split(',');
            int site = Convert.ToInt32(strs[0]);
            int time = Convert.ToInt32(strs[1]);
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;

            JinHuaBar.UserTalkData userTalkData = new JinHuaBar.UserTalkData();
            shp.UserTalkData = userTalkData;
            if (site == 0)
            {
                userTalkData.Seat = site;
                userTalkData.Time = time;
                userTalkData.SetCallBetBtnState(strs[2]);
                userTalkData.SetCheckBtnState(strs[3]);
                userTalkData.SetRisBeteMinBtnState(strs[4]);
                userTalkData.SetRiseBetMiddleBtnState(strs[5]);
                userTalkData.SetRiseBetBigBtnState(strs[6]);
                userTalkData.SetRiseMaxBtnState(strs[7]);
                userTalkData.CallBetCount = Convert.ToInt32(strs[8]);
                userTalkData.RiseBetMinCount = Convert.ToInt32(strs[9]);
                userTalkData.RiseBetMiddleCount = Convert.ToInt32(strs[10]);
                userTalkData.RiseBetBigCount = Convert.ToInt32(strs[11]);
                userTalkData.RiseMaxCount = Convert.ToInt32(strs[12]);
            }
            else
            {

                userTalkData.Seat = site;
                userTalkData.Time = time;
                int isFold = shp.GetState(0);
            }
            SendNotification("ShowhandGameMenuMediatorusertalk", userTalkData);
        }

        /// <summary>
        /// The first character selects the action: '0' applies a player action and hides the
        /// operation buttons, '1' shows looked cards, and '2' with nothing after it clears the
        /// table without operation buttons and shows the match tip. Every kind hides the
        /// disconnection tip.
        /// </summary>
        public override void PlayCard(string cmd)
        {
            char t = cmd[0];
            string str = cmd.Substring(1);

            switch (t)
            {

                case '0':
                    UserOpeator(str);
                    SendNotification("ShowhandGameMenuMediatorhideopeatorbutton");
                    break;
                case '1':
                    LookCard(str);
                    break;
                case '2':
                    if (string.IsNullOrEmpty(str))
                    {
                        CleatTable(false);
                        this.SendNotification("ShowhandGameMenuMediatorshowwaitplayertip", JinHuaBar.GameTableEnum.MatchTableTip);
                        SetPaiDuiState(true);
                    }
                    break;
                default:
                    break;
            }
            this.SendNotification("BubbleMediatorhide disconnection tip");
        }

        /// <summary>
        /// Writes the hall's waiting flag. It is set to true when a waiting or match tip is shown,
        /// and to false when a new round starts in InitPlayerInfo.
        /// </summary>
        private void SetPaiDuiState(bool state)
        {
            GameProxy gameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            gameProxy.waitingState = state;
        }

        /// <summary>
        /// Fields are seat, action type, amount and an optional fourth value. The action type is
        /// stored directly as the seat's state, so a type-6 action becomes state 6, which
        /// UpdateCards treats as inactive.
        /// </summary>
        private void UserOpeator(string msg)
        {
            string[] strs = msg.Split(',');
            int beat_type = Convert.ToInt32(strs[1]);
            int site = Convert.ToInt32(strs[0]);
            int num = Convert.ToInt32(strs[2]);
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            shp.IsBet = false;
            shp.SetState(site, beat_type);
            SendNotification("ShowhandDeskMediatorstoptimer");
            switch (beat_type)
            {
                case 1:
                    SendNotification("ShowhandDeskMediatorcheck", site);

                    break;
                case 0:
                case 2:
                case 3:
                case 4:
                case 5:
                    // Types 0, 2, 3 and 4 read the fourth field as a bet flag (1 sets IsBet); type
                    // 5 does not read it. All five types send [seat, amount, type] to the desk.
                    if (beat_type != 5)
                    {
                        int isBet = Convert.ToInt32(strs[3]);

                        if (isBet == 1)
                        {
                            shp.IsBet = true;
                        }
                    }
                    SendNotification("ShowhandDeskMediatorbet", new int[] { site, num, beat_type });
                    break;
                case 6:
                    // For seat 0, a fourth field of 0 sets IsSelfFold to true. LuckBoxCallBack
                    // later reads that flag and sends "G6". Example: "0,6,0,0" marks seat 0 as
                    // folded with IsSelfFold true.
                    if (site == 0)
                    {
                        int isFold = Convert.ToInt32(strs[3]);
                        bool state = isFold == 0 ? true : false;
                        shp.IsSelfFold = state;
                        SendNotification("ShowhandGameMenuMediatorsetfoldstate", state);
                        SendNotification("ShowhandGameMenuMediatorhidefold");
                    }
                    SendNotification("ShowhandDeskMediatorflod", site);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Converts every comma-separated value to a card int; any non-numeric value throws.
        /// </summary>
        private void LookCard(string msg)
        {
            string[] strs = msg.Split(',');
            int[] pokers = new int[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                pokers[i] = Convert.ToInt32(strs[i]);
            }
            SendNotification("ShowhandDeskMediatorlookcard", pokers);
        }

        public override void GetCard(string cmd)
        {

        }

        public override void AutoPlayState(string msg)
        {
        }
        /// <summary>
        /// The first character is skipped, and the rest is split on ';'. A first field of "-1"
        /// means there is nothing to restore: the overlay is released after 1 second and the method
        /// returns.
        /// </summary>
        public override void Restitution(string cmd)
        {
            string str = cmd.Substring(1);
            string[] strs = str.Split(';');
            if (strs[0] == "-1")
            {
                Main.instance.StartCoroutine(DelayCancleLock());
                return;
            }
            int userCount = TableMessageEvent.m_gameTable.site_count;
            SendNotification("BubbleMediatorhide disconnection tip");
            this.SendNotification("openluckybox", GameHall.LuckyType.Open);
            SendNotification("ShowhandGameMenuMediatorhidewaitplayertip");
            GameHall.UILoading.Instance.Show("recoverygame");
            GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230005"));
            GameHall.UIMask.Instance.Lock("recoverygame", MASKDEPTH);
            ShowhandPlayerGameStateProxy shp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;

            shp.ClearCardData();
            shp.IsRecoveryGame = true;

            // Layout: fields 0-4 are the wheel index, table note, bottom pool, guodi count and cap
            // count; site_count hand strings start at field 5, and site_count states start at
            // 5+site_count.
            int wheelIndex = Convert.ToInt32(strs[0]);
            int tableNote = Convert.ToInt32(strs[1]);
            int bottomPool = Convert.ToInt32(strs[2]);
            int guodiCount = Convert.ToInt32(strs[3]);
            int currentWheelCapCount = Convert.ToInt32(strs[4]);
            shp.GuoDiCount = guodiCount;
            shp.CurrentWheelCapCount = currentWheelCapCount;
            // Only the first seat found with state 0 sets the deal round counter.
            bool isFirstGetDealerPoker = true;
            int j = 0;
            int stateStart = 5 + userCount;
            int dealCardIndex = 5 + userCount;
            ShowhandDeskMediator desk = Facade.RetrieveMediator("ShowhandDeskMediator") as ShowhandDeskMediator;
            // Example with two seats: fields ...;"5,12,30";"7,9,11";"0";"2" restore seat 0 with
            // state 10, add its three cards and set the round counter to 2, and put seat 1 in
            // state 6. States other than 0 and 2 leave the seat unchanged.
            for (int i = 5; i < dealCardIndex; i++)
            {
                string cardStr = strs[i];//手上有哪几张牌

                int state = Convert.ToInt32(strs[stateStart]);
                if (state == 0)
                {
                    shp.SetState(j, 10);
                    desk.RecoveryPoker(j, cardStr);
                    string[] cardHandleStrArr = cardStr.Split(',');
                    for (int c = 0; c < cardHandleStrArr.Length; c++)
                    {
                        shp.AddCardData(Convert.ToInt32(cardHandleStrArr[c]));
                    }
                    if (isFirstGetDealerPoker)
                    {
                        isFirstGetDealerPoker = false;
                        string[] tempCardHandleStrArr = cardStr.Split(',');
                        this.dealCardWheelCount = tempCardHandleStrArr.Length - 1;
                    }
                    if (j == 0)
                    {
                        this.SendNotification("ShowhandGameMenuMediatorshowlookcard");
                        this.SendNotification("ShowhandGameMenuMediatorsetlookcard");
                        this.SendNotification("ShowhandGameMenuMediatorshowfold");
                    }

                }
                else if (state == 2)
                {
                    if (j == 0)
                    {
                        this.SendNotification("ShowhandGameMenuMediatorshowstartgame");
                        this.SendNotification("ShowhandGameMenuMediatorshowbuttonexit");
                        this.SendNotification("ShowhandDeskMediatorenablelookcardpokerclick");
                        SendNotification("ShowhandGameMenuMediatorhidelookcard");
                        SendNotification("ShowhandGameMenuMediatorhidefold");
                    }
                    shp.SetState(j, 6);
                }
                // The exit toggle is shown for the local seat unless its state is 2.
                if (j == 0 && state != 2)
                {
                    SendNotification("ShowhandGameMenuMediatorshowtoggleexit");
                }
                j++;
                stateStart++;
            }

            TableSite selfTableSite = PeldaVio.GameHall.GameClient.getMyPlaySite();
            bool extIsNextPart = false;

            // An end action of 3 on the local seat's site is passed to the menu as the next-part
            // exit state.
            if (selfTableSite.g_end_action == 3)
            {
                extIsNextPart = true;
            }
            gameMenuMediator.SetExitGameState(extIsNextPart);
        }
        /// <summary>
        /// Tasks the specified cmd.
        /// </summary>
        public override void Task(string cmd)
        {
            // The first character selects the task kind. For '0', the remaining fields go to the
            // menu only when there are more than two of them.
            char taskKind = cmd[0];
            string task_cmd = cmd.Substring(1);
            if (taskKind == '0')
            {
                string[] strs = task_cmd.Split(',');
                if (strs.Length > 2)
                {
                    this.SendNotification("ShowhandGameMenuMediatorjubaopen", strs);
                }
            }
            else if (taskKind == '8')
            {
                // For '8', field 0 is the card count and field 2 is a seat flag. A count of 0 or
                // less does nothing. With flag 1 the count is stored on the settlement proxy; with
                // any other flag the animation plays while the luck-box buttons are disabled for 3
                // seconds.
                string[] strs = task_cmd.Split(',');
                int cardCount = Convert.ToInt32(strs[0]);
                int mseat = Convert.ToInt32(strs[2]);
                if (cardCount > 0)
                {
                    if (mseat == 1)
                    {
                        ShowhandSettlementOfAccountsProxy systemProxy = Facade.RetrieveProxy("ShowhandSettlementOfAccountsProxy") as ShowhandSettlementOfAccountsProxy;
                        systemProxy.JuBaoPenCardCount = cardCount;
                    }
                    else
                    {
                        this.SendNotification("LuckBoxMediatorsetbtnboxenable", false);
                        SendNotification("ShowhandDeskMediatorplayjubaopen", cardCount);

                        this.SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", false);
                        Main.instance.StartCoroutine(DelaySetLuckBoxEnable());
                    }
                }
            }
        }
        IEnumerator DelaySetLuckBoxEnable()
        {
            yield return new WaitForSeconds(3);
            SendNotification("LuckBoxMediatorsetbtnboxenable", true);
            this.SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);
        }
        /// <summary>
        /// Raises the "recoverygame" overlay. It is released by CloseMask, which the UpdateCards
        /// recovery path, the Restitution "-1" path and CleatTable call.
        /// </summary>
        public override void RecoveryGame()
        {
            SendNotification("showhandgamecontinue");
            GameHall.UILoading.Instance.Show("recoverygame");
            GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230005"));
            GameHall.UIMask.Instance.Lock("recoverygame", MASKDEPTH);

        }

        public override void RecoveryGameAtEnd(ArrayList arrayList)
        {
            CleatTable();
        }

        /// <summary>
        /// Acts only once the load chain has set Main.instance.scene. It then clears the table with
        /// the operation buttons shown and stops the background sound.
        /// </summary>
        public override void CleatTable()
        {
            if (Main.instance.scene != null)
            {
                CleatTable(true);
                ShowhandSoundPlay.StopBackgroundSound();
            }
        }

        /// <summary>
        /// IsEmptyTable guards the message reset and the continue notification, so repeated clears
        /// run them once until InitPlayerInfo marks the table occupied again. The masks are always
        /// released at the end.
        /// </summary>
        public void CleatTable(bool showOpeatorBtn)
        {
            ShowhandPlayerGameStateProxy shh = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            shh.ClearCardData();
            if(!shh.IsEmptyTable)
            {
                TableMessageEvent.InitMessage();
                SendNotification("showhandgamecontinue",true);
            }
            shh.IsEmptyTable = true;
            SendNotification("ShowhandGameMenuMediatorhidelookcard");
            SendNotification("ShowhandGameMenuMediatorhidewaitplayertip");
            SendNotification("ShowhandGameMenuMediatorhidequyubutton");
            SendNotification("ShowhandGameMenuMediatorshowbottombg");
            SendNotification("BubbleMediatorhide disconnection tip");
            if (showOpeatorBtn)
            {
                SendNotification("LuckBoxMediatorupdate button", true);
                SendNotification("LuckBoxMediatorsetbtnboxenable", true);
                SendNotification("LuckBoxMediatorsetduihuanhuafeiactive", true);
                SendNotification("ShowhandGameMenuMediatorshowstartgame");
                SendNotification("ShowhandGameMenuMediatorshowbuttonexit");
            }

            CloseMask();
        }

        /// <summary>
        /// Releases both overlay keys, whichever one was actually locked.
        /// </summary>
        private void CloseMask()
        {

            GameHall.UILoading.Instance.Hide("recoverygame");
            GameHall.UIMask.Instance.UnLock("recoverygame");
            GameHall.UILoading.Instance.Hide("newwork");
            GameHall.UIMask.Instance.UnLock("newwork");
        }

        /// <summary>
        /// Error code 6 sends "emptytable". Codes 0, 3 and 4 refresh the local money with
        /// "0,&lt;tableid&gt;" (table 12 gives "0,12"), and 7 and 8 show only the alert. Alerts
        /// appear only while the table scene exists; any other code does nothing.
        /// </summary>
        public override void TakeInCallBack(int tableid, int err_code, string err_msg)
        {

            GameRoom info = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (err_code == 6)
            {
                GameFacade.Instance.SendNotification("emptytable");
            }
            if (err_code == 4 || err_code == 0 || err_code == 3)
            {
                String str = 0 + "," + tableid;
                GameFacade.Instance.SendNotification("ShowhandDeskMediatorrefreshselfmoney", str);
                if (Main.instance.scene)
                {
                    GameFacade.Instance.SendNotification("deal auto tween alert",
                        new AlertTweenInfo(err_msg, 2, MsgType.Nomal));
                }
            }
            if (err_code == 7 || err_code == 8)
            {
                if (Main.instance.scene)
                {
                    GameFacade.Instance.SendNotification("deal auto tween alert",
                        new AlertTweenInfo(err_msg, 2, MsgType.Nomal));
                }
            }
        }

        /// <summary>
        /// Reads two single characters as digits: msg[0] is the seat and msg[1] the state. Example:
        /// "24" gives seat 2 and state 4. Only state 4 acts. A shorter message, or a non-digit
        /// character, throws.
        /// </summary>
        public override void NetWork(string msg)
        {
            int seat, state;
            seat = Convert.ToInt32(msg[0].ToString());
            state = Convert.ToInt32(msg[1].ToString());
            switch (state)
            {
                case 4:
                    if (Main.instance.scene)
                    {
                        GameFacade.Instance.SendNotification("deal auto tween alert",
                            new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2, MsgType.Nomal));
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// "1" locks the "newwork" overlay at depth 80 and "0" releases it; DisConnect locks the
        /// same key at MASKDEPTH. "2" shows the match tip, and any other value is ignored.
        /// </summary>
        public override void NetWorkDelayNotify(string state)
        {
            if (state == "1")
            {
                GameHall.UILoading.Instance.Show("newwork");
                GameHall.UIMask.Instance.Lock("newwork", 80);
                GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230003"));

            }
            else if (state == "0")
            {
                GameHall.UILoading.Instance.Hide("newwork");
                GameHall.UIMask.Instance.UnLock("newwork");
            }
            else if (state == "2")
            {
                this.SendNotification("ShowhandGameMenuMediatorshowwaitplayertip", JinHuaBar.GameTableEnum.MatchTableTip);
            }
        }

        /// <summary>
        /// 重连回调
        /// </summary>
        public override void ReConnectCallBack(int state)
        {
            // The IsGameing value set here decides whether loadGameUiCallBack raises the recovery
            // overlay and whether InitPlayerInfo skips the waiting tip.
            ShowhandPlayerGameStateProxy shh = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;

            if (state == 1)
            {

                shh.IsGameing = true;
            }
            else
            {
                shh.IsGameing = false;
            }
        }

        public override void ExitGameTable()
        {
            SendNotification("ShowhandGameMenuMediatorshowstartgame");
            SendNotification("ShowhandGameMenuMediatorshowbuttonexit");
            CleatTable();
        }

        public override void BackLobby()
        {
            this.SendNotification("ShowhandGameMenuMediatorhidewaitplayertip");
            DelayBackLobby();
        }

        /// <summary>
        /// Resets both message handlers before leaving the room, then asks for the game resources
        /// to be destroyed.
        /// </summary>
        private void DelayBackLobby()
        {
            ClientMessageEvent.InitMessage();
            TableMessageEvent.InitMessage();
            XDataMessage.m_GameClient.LogoutGameRoom();
            this.SendNotification("destorygamereresource");
        }

        public override void BackLoginUnLoad()
        {
            DestoryGameingResource();
        }

        /// <summary>
        /// Undoes the load chain by sending a destroy notification to each loaded mediator.
        /// Clearing IsFirstLoginroom makes the next load show the self-player and waiting tip
        /// again.
        /// </summary>
        private void DestoryGameingResource()
        {
            TableMessageEvent.InitSceneComplete = false;
            CloseMask();
            SendNotification("AlertMediatorhideautotweenalert");
            this.SendNotification("ShowhandGameUiMediatorstoptime");
            ShowhandPlayerGameStateProxy ghp = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            ghp.IsFirstLoginroom = false;
            GameProxy gameProxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            gameProxy.IsWaiting = false;
            SendNotification("BubbleMediatordestroy");
            SendNotification("ShowhandDeskMediatordestroy");
            SendNotification("ShowhandGameMenuMediatordestroy");
            SendNotification("ShowhandGameUiMediatordestroy");
            SendNotification("InterestingMediatorDestroy");
            SendNotification("LuckBoxMediatordestroy");
            SendNotification("openluckybox", GameHall.LuckyType.Destory);
            SendNotification("AlertMediatorhidegetcrabeffect");
            ShowhandSoundPlay.StopBackgroundSound();

        }

        /// <summary>
        /// Runs the actions that were held back until the luck box finished. A pending end-exit
        /// clears the table and returns, so the remaining actions and the button re-enable are
        /// skipped. Otherwise the held fold ("G6") is sent before the next-part request ("Y1"), and
        /// the settlement state comes last.
        /// </summary>
        public override void LuckBoxCallBack()
        {
            ShowhandPlayerGameStateProxy shh = Facade.RetrieveProxy("ShowhandPlayerGameStateProxy") as ShowhandPlayerGameStateProxy;
            shh.IsluckBoxComplete = true;
            if (shh.IsEndEixt)
            {
                shh.IsEndEixt = false;
                CleatTable();
                return;
            }
            if (shh.IsSelfFold)
            {
                shh.IsSelfFold = false;
                PeldaVio.GameHall.GameClient.sendPlayAction("G6");
            }
            if (shh.IsStartNextPart)
            {
                shh.IsStartNextPart = false;
                PeldaVio.GameHall.GameClient.sendPlayAction("Y1");
            }
            if (shh.IsSettlementOfAccount)
            {
                shh.IsSettlementOfAccount = false;
                SendNotification("ShowhandGameMenuMediatorsendnextexitstate");
                PeldaVio.GameHall.GameClient.SetCanStartNextPart();
            }
            SendNotification("LuckBoxMediatorsetbtnboxenable", true);
            this.SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);
        }
        public override void LuckBoxCrabCallBack(int carbCount)
        {
            SendNotification("ShowhandDeskMediatorplaycrabuianimation", carbCount);
        }
        public override void LuckBoxAwardCallBack()
        {
            LuckBoxProxy luckBoxProxy = Facade.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
            SendNotification("ShowhandDeskMediatorplaycrabuianimation", new int[] { luckBoxProxy.AwardType, luckBoxProxy.FinalAward });
            SendNotification("LuckBoxMediatorupdatehuafeiprogress");
        }
        public override void InterestingTranslate(string id)
        {

            JinHuaBar.SoundInfo soundInfo = new JinHuaBar.SoundInfo();
            soundInfo.seat = 0;
            soundInfo.soundId = id;
            SendNotification("ShowhandDeskMediatorreceiveinterestingid", soundInfo);
        }
        /// <summary>
        /// The seat comes from the first character by subtracting '0', so only single-digit seats
        /// are read. Example: "3abc" gives seat 3 and item id "abc".
        /// </summary>
        public override void InterestingPlay(string msg)
        {
            int seat = msg[0] - '0';
            string itemId = msg.Substring(1);
            JinHuaBar.SoundInfo soundInfo = new JinHuaBar.SoundInfo();
            soundInfo.seat = seat;
            soundInfo.soundId = itemId;
            SendNotification("ShowhandDeskMediatorreceiveinterestingid", soundInfo);
        }
        #region 桌子操作

        public override void DisConnect()
        {
            GameHall.UILoading.Instance.Show("newwork");
            GameHall.UIMask.Instance.Lock("newwork", MASKDEPTH);
            GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230003"));
            SendNotification("ShowhandDeskMediatorstoptimer");
        }

        public override void GameEnd(List<string> list)
        {

        }

        public override void DealCommandsH(string cmd)
        {

        }



        public override void DealCommandsI(string cmd)
        {
        }

        public override void DealCommandsY(string cmd)
        {
        }

        public override void DealCommandsP(string cmd)
        {
        }

        /// <summary>
        /// Convert.ToInt32 rounds a float to the nearest integer, and halves go to the even number.
        /// Example: 4.5 becomes 4 and 5.5 becomes 6.
        /// </summary>
        public override void UpdatePlayTime(float time)
        {
            SendNotification("ShowhandDeskMediatorrefreshtimer", Convert.ToInt32(time));
        }

        public override void UpdateAndroidBattery(string value)
        {
           
                // preTime starts at 0, so the first battery message goes out only after 15 seconds
                // of game time, and later ones at least 15 seconds apart.
                if (Time.time - preTime > 15)
                {
                    preTime = Time.time;
                    this.SendNotification("ShowhandGameUiMediatorshowbattery", value);
                }
            
        }


        #endregion

    }

}
