/*
 * Runs one card-game table on the client. Load starts a chain of mediator loads, and each
 * load-finished callback unsubscribes itself before it starts the next one. When the last view is
 * ready, the views are shown and the scene is flagged as ready. After that, server commands arrive
 * through the overrides: each one parses a comma- or semicolon-separated string, writes the values
 * into the player-state, settlement or game proxies, and sends notifications that the mediators
 * act on. Loading overlays and input masks are paired by string keys, so a lock is only removed by
 * an unlock with the same key. Seat 0 is handled as the local player throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using GameHall;
using Common;
using PeldaVio.Comm;

namespace JinHuaBar
{
    /// <summary>
    /// Table-side GameBase implementation: it owns the loading sequence and turns each parsed
    /// server command into proxy updates and mediator notifications.
    /// </summary>
    public class JinHuaBarGameBase:GameBase {

        /// <summary>
        /// Every UIMask.Lock call here uses this depth, so all overlays locked by this class sit at
        /// the same depth, 99.
        /// </summary>
        private const int MASKDEPTH = 99;

        /// <summary>
        /// Set on the first DealCards call and not cleared anywhere in this class, so the exchange
        /// popup appears at most once for each instance.
        /// </summary>
        private bool isFirstexchangeTelephoneFare;
	
		/// <summary>
		/// Retrieved in Load; its ViewComponent is checked for null before every progress update.
		/// </summary>
		private LoadingMediator loadingMediator;

		private JinHuaBarDeskMediator deskMediator;

		private LuckBoxMediator luckBoxMediator;

		private InterestingMediator interestingMediator;

		private BubbleMediator bubbleMediator;

		private JinHuaBarGameMenuMediator gameMenuMediator;

		private JinHuaBarGameUiMediator gameUiMediator;

        /// <summary>
        /// Time.time of the last battery notification, used to throttle UpdateAndroidBattery. It
        /// starts at 0, so a call made when Time.time is 10 is skipped because 10 - 0 is not
        /// greater than 15.
        /// </summary>
        private float preTime;	

		public JinHuaBarGameBase ():base(){
		}
		/// <summary>
		/// Starts the load sequence. Audio clips load first, then the mediators load in this order:
		/// LuckBox, Interesting, Bubble, Desk, GameMenu, GameUi. The overlay locked here stays up
		/// until loadGameUiCallBack hides it.
		/// </summary>
		public override void Load(){

			JinHuaBarSoundPlay.StopBackgroundSound();

			// The key "JinHuaBarDeskMediatorshow" must match the Hide and UnLock calls at the end
			// of loadGameUiCallBack.
			UILoading.Instance.Show("JinHuaBarDeskMediatorshow");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230006"));
			UIMask.Instance.Lock("JinHuaBarDeskMediatorshow", MASKDEPTH);
			loadingMediator =Facade.RetrieveMediator("LoadingMediator") as LoadingMediator;

			// LoadLuckBox runs when the audio clips finish loading; its bool argument is not read.
			AudioClipManager.Instance.StartLoadingCur(LoadLuckBox);
		}

		/// <summary>
		/// Subscribes before sending LOAD, so the handler is already attached even if the mediator
		/// reports completion during SendNotification.
		/// </summary>
		private void LoadLuckBox(bool flag){
			luckBoxMediator = GameFacade.Instance.RetrieveMediator("LuckBoxMediator") as LuckBoxMediator;
			luckBoxMediator.loadFinishWithName += LoadLuckBoxCallBack;
			this.SendNotification(LuckBoxMediator.LOAD);
		}

		private void LoadLuckBoxCallBack(string name){
			// Unsubscribing first keeps a later completion event from this mediator from running
			// this step again and restarting the rest of the chain.
			luckBoxMediator.loadFinishWithName -= LoadLuckBoxCallBack;
			interestingMediator = GameFacade.Instance.RetrieveMediator("InterestingMediator") as InterestingMediator;
			interestingMediator.loadFinishWithName += LoadInterestingCallBack;
			this.SendNotification(InterestingMediator.LOAD);
		}

		private void LoadInterestingCallBack(string name){
			interestingMediator.loadFinishWithName -= LoadInterestingCallBack;
			bubbleMediator = GameFacade.Instance.RetrieveMediator("BubbleMediator") as BubbleMediator;
			// Bubble completion goes straight to LoadUI, which starts loading the desk view.
			bubbleMediator.loadFinishWithName += LoadUI;
			this.SendNotification(BubbleMediator.LOAD);
		}

		private void LoadUI(string name)
		{
			bubbleMediator.loadFinishWithName -= LoadUI;
			deskMediator = GameFacade.Instance.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
			deskMediator.loadFinishWithName += loadDeskCallBack;
			this.SendNotification(JinHuaBarDeskMediator.LOAD);
			// The funny-view notification is sent together with the desk load; the loading bar
			// then moves to 0.8.
			this.SendNotification("open funny view");
			if(loadingMediator.ViewComponent != null){
				loadingMediator.ViewComponent.SetProgressValue(0.8f);
			}
		}

		/// <summary>
		/// If there is no current game room, the chain ends here. The menu and UI mediators do not
		/// load, and loadGameUiCallBack (which hides the loading overlay) never runs.
		/// </summary>
		private void loadDeskCallBack(string name){
			deskMediator.loadFinishWithName -= loadDeskCallBack;
			GameRoom iRoom = PeldaVio.Comm.GameClient.GetCurGameRoom();
			if(iRoom == null){
				return;
			}
			// The desk receives the room info before the game menu starts loading.
			this.SendNotification(JinHuaBarDeskMediator.SETROOMINFO, iRoom);
			
			gameMenuMediator = GameFacade.Instance.RetrieveMediator(JinHuaBarGameMenuMediator.NAME) as JinHuaBarGameMenuMediator;
			gameMenuMediator.loadFinishWithName += loadGameMenuCallBack;
			this.SendNotification(JinHuaBarGameMenuMediator.LOAD);
			if(loadingMediator.ViewComponent != null){
				loadingMediator.ViewComponent.SetProgressValue(0.9f);
			}
		}

		private void loadGameMenuCallBack(string name){
			gameMenuMediator.loadFinishWithName -= loadGameMenuCallBack;
			gameUiMediator = GameFacade.Instance.RetrieveMediator(JinHuaBarGameUiMediator.NAME) as JinHuaBarGameUiMediator;
			gameUiMediator.loadFinishWithName += loadGameUiCallBack;
			this.SendNotification(JinHuaBarGameUiMediator.LOAD);
			if(loadingMediator.ViewComponent != null){
				loadingMediator.ViewComponent.SetProgressValue(1f);
			}
		}

		/// <summary>
		/// Last step of the chain. Main.instance.scene is set here, and CleatTable, TakeInCallBack
		/// and NetWork later test it to decide whether the table scene exists.
		/// </summary>
		private void loadGameUiCallBack(string name){
			gameUiMediator.loadFinishWithName -= loadGameUiCallBack;
			Main.instance.scene = gameUiMediator.GetViewTransform();
			this.SendNotification(JinHuaBarDeskMediator.SHOW);
			this.SendNotification(JinHuaBarGameMenuMediator.SHOW);
			this.SendNotification(JinHuaBarGameUiMediator.SHOW);
			this.SendNotification(BubbleMediator.SHOW);
			// These flags are set only after every view has been shown; DestoryGameingResource
			// clears InitSceneComplete again.
			PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = true;
			PeldaVio.GameHall.TableMessageEvent.InitTableComplete = true;
			JinHuaBarSoundPlay.PlayBackgroundSoundInTable();
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			// When a game is already running, a separate "recoverygame" overlay is locked.
			// CloseMask removes it, for example through DelayCancleLock after the recovery branch
			// in UpdateCards, or through Restitution with "-1".
			if(gameStateProxy.IsGameing){
				UILoading.Instance.Show("recoverygame");
                UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));
				UIMask.Instance.Lock("recoverygame", MASKDEPTH);
			}else{
				PeldaVio.GameHall.XDataMessage.click_site_down();
			}
			// IsFirstLoginroom is cleared only in DestoryGameingResource, so showing the local
			// player, the in-table tip and the queue state happen once for each load until a
			// back-to-login unload.
			if(!gameStateProxy.IsFirstLoginroom){
				gameStateProxy.IsFirstLoginroom = true;
				this.SendNotification(JinHuaBarDeskMediator.SHOWSELFPERSON);
				this.SendNotification(JinHuaBarGameMenuMediator.SHOWWAITPLAYERTIP, GameTableEnum.InTableTip);
				this.SetPaiDuiState(true);
			}
			// Only the initial key is released here, so a "recoverygame" overlay locked above
			// stays visible.
			UILoading.Instance.Hide("JinHuaBarDeskMediatorshow");
			UIMask.Instance.UnLock("JinHuaBarDeskMediatorshow");
			this.SendNotification(Commands.RESOURCELOADCOMPLETE);
		}

		public override void Init(){}
        //[win]服务器判断本局是否结束，如果结束则为该项目。
		public override void Win() {

		}
        //[end]本局游戏结束，只有未正常退出游戏的客户端才会收到该命令，用于显示到
        //金钱变动和游戏记录中心。
        public override void End() {

        }
        //[shape]断线重连的时候收到该命令，用于显示牌型。
        public void SendCard(string msg) {

        }

        #region AbstractServerInterface

        /// <summary>
        /// The command string is not read; only the notification is sent.
        /// </summary>
        public override void DaGuoDi(string cmd) {
			this.SendNotification(JinHuaBarGameUiMediator.DAGUODI);
        }

        /// <summary>
        /// The payload is semicolon-separated, one entry per seat index. An entry of "0" skips that
        /// seat; any other entry is a comma list of three card values plus an optional shape value.
        /// For example, "0;3,14,27,5" skips seat 0 and stores seat 1 with cards [3,14,27] and shape
        /// 5.
        /// </summary>
        public override void CardShape(string cmd) {
			string[] tableDatas = cmd.Split(';');

			JinHuaBarSettlementOfAccountsProxy settlementOfAccountsProxy =Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
			/**
		 	 *断线重连发送牌数据 -5,-5,-5 代表当前位置没牌*/
			for(int i = 0; i < tableDatas.Length; i++){
				if(tableDatas[i] != "0"){
					string[] tableData = tableDatas[i].Split(',');
					// Each seat gets a new three-element array, and its seat number is its
					// position in the semicolon list.
					CardShape shape = new CardShape();
					shape.cardValues = new int[3];
					shape.seat = i;
					for(int j = 0;j < 3;j++){
                        shape.cardValues[j] = Convert.ToInt32(tableData[j]);
					}
					// When an entry has only three fields, cardShapeValues keeps its default
					// value.
					if(tableData.Length > 3){
                        shape.cardShapeValues = Convert.ToInt32(tableData[3]);
					}
					settlementOfAccountsProxy.AddCardShape(shape);
				}
			}
				
			// Notifications go out only after every shape has been added to the settlement proxy,
			// so the desk reads the complete set.
			this.SendNotification(JinHuaBarDeskMediator.SHOWCARD);
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
			this.HideStartGameButton();
        }

        /// <summary>
        /// The first site_count fields are per-seat amounts and the next field selects EndState.
        /// With three seats, "100,-50,-50,0" gives Fens [100,-50,-50] and NoSystem. Any value other
        /// than 0, 1 or 2 leaves EndState unchanged.
        /// </summary>
        public override void Settlement(string str) {
			string[] datas = str.Split(',');
			// The number of fields read comes from the current table's site_count; fields after
			// index seatCount are ignored.
			int seatCount = PeldaVio.GameHall.TableMessageEvent.m_gameTable.site_count;
			int[] money = new int[seatCount];
			for(int i = 0; i < seatCount; i++){
                money[i] = Convert.ToInt32(datas[i]);
			}
            int sysType = Convert.ToInt32(datas[seatCount]);//1和2表示被系统杀了
			JinHuaBarSettlementOfAccountsProxy settlementOfAccountsProxy =Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
			settlementOfAccountsProxy.Fens = money;
			if(sysType == 0)
				settlementOfAccountsProxy.EndState = JinHuaBarSettlementOfAccountsProxy.SettlementState.NoSystem;
			else if(sysType == 1)
				settlementOfAccountsProxy.EndState = JinHuaBarSettlementOfAccountsProxy.SettlementState.System;
			else if(sysType == 2)
				settlementOfAccountsProxy.EndState = JinHuaBarSettlementOfAccountsProxy.SettlementState.SystemAndPing;

			this.SendNotification(JinHuaBarDeskMediator.SETTLEMENT);
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
			this.HideStartGameButton();
			// The luck box is disabled at settlement and turned back on by LuckBoxCallBack,
			// CleatTable(true) or the next DealCards.
			this.SendNotification(LuckBoxMediator.SETBTNBOXENABLE,false);
			this.SendNotification(LuckBoxMediator.SETBTNDUIHUANHUAFEIALPHA,false);
        }

		/// <summary>
		/// Hides the start button only after BetterCard or GuZhuYiZhi has set IsSelfBetterFold.
		/// </summary>
		private void HideStartGameButton(){
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			if(gameStateProxy.IsSelfBetterFold){
				this.SendNotification(JinHuaBarGameMenuMediator.HIDESTARTGAME);
			}
		}
        //[nst]通知刷新界面中的玩家信息。
        public override void InitPlayerInfo() {
			// Leaves the queue state and marks the table as not empty, so the next CleatTable
			// calls TableMessageEvent.InitMessage again. A running game is ended here by clearing
			// IsGameing; the waiting tip is shown only when no game was running.
			this.SetPaiDuiState(false);
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			gameStateProxy.IsEmptyTable = false;
			if(!gameStateProxy.IsGameing){
				this.SendNotification(JinHuaBarGameMenuMediator.SHOWWAITPLAYERTIP, GameTableEnum.WaitPlayerStartTip);
			}else{
				gameStateProxy.IsGameing = false;
			}
			JinHuaBarSoundPlay.PlayBackgroundSound();
			// While IsDealerCard is false, UpdateCards skips the table-money and game-UI refreshes
			// until DelayDealCards sets it again.
			gameStateProxy.IsDealerCard = false;
			this.SendNotification(GameFacade.GAMECONTINUENOTE, true);
			this.SendNotification(JinHuaBarGameMenuMediator.SHOWTOGGLEEXIT);
			//刷新座位信息
			this.SendNotification(JinHuaBarDeskMediator.SHOWPERSON);
        }

        public override void WaitPeople() {

        }

        //[fpk]用于显示发牌，以及显示当前庄家所在位置
        public override void DealCards(string cmd) {
			// Turns on the luck box and exchange controls, shows the exchange popup the first
			// time, hides the waiting tip, then parses the deal data at once through
			// DelayDealCards.
			this.SendNotification(LuckBoxMediator.SHOW);
			this.SendNotification(LuckBoxMediator.SETBTNBOXENABLE, true);
			this.SendNotification("openluckybox",LuckyType.Update);

			this.SendNotification(JinHuaBarGameMenuMediator.SHOWQUYUBUTTON);
			this.SendNotification(LuckBoxMediator.SETDUIHUANHUAFEIACTIVE, true);
			this.SendNotification(LuckBoxMediator.UPDATEHUAFEIPROGRESS);
			this.SendNotification(LuckBoxMediator.SETBTNDUIHUANHUAFEIALPHA,true);
			if(!this.isFirstexchangeTelephoneFare){
				this.isFirstexchangeTelephoneFare = true;
				this.SendNotification(LuckBoxMediator.SETDUIHUAFEIPOPACTIVE,true);
				// The coroutine runs on Main.instance and closes the popup three seconds later
				// through DelayHideDuiHuan.
				Main.instance.StartCoroutine(this.DelayHideDuiHuan());
			}
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEWAITPLAYERTIP);
			DelayDealCards(cmd);
        }

		private IEnumerator DelayHideDuiHuan(){
			yield return new WaitForSeconds(3f);
			this.SendNotification(LuckBoxMediator.SETDUIHUAFEIPOPACTIVE, false);
		}

		/// <summary>
		/// The payload is dealer seat, guoDi count and cap, followed by two blocks of seatCount
		/// values; a seat's chip is its value in the first block plus its value in the second. With
		/// two seats, "1,10,200,5,0,10,0" gives seat 0 a chip of 5+10=15 (state 5), seat 1 a chip
		/// of 0+0=0 (state -1), and a pool of 15.
		/// </summary>
		private void DelayDealCards(string cmd){
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			// Setting this flag lets the refresh branch at the end of UpdateCards run for the rest
			// of the hand.
			gameStateProxy.IsDealerCard = true;
			string[] cmds = cmd.Split(',');
			int seatCount = PeldaVio.GameHall.TableMessageEvent.m_gameTable.site_count;
			int dealerSeat = Convert.ToInt32(cmds[0]);
			int guoDiCount = Convert.ToInt32(cmds[1]);
			int cap = Convert.ToInt32(cmds[2]);
			gameStateProxy.CurrentWheelCapCount = cap;//当前轮封盘
			// The round counter restarts at 1 on every deal.
			gameStateProxy.CurrentWheelCount = 1;//当前轮数
			gameStateProxy.GuoDiCount = guoDiCount;
			this.SendNotification(JinHuaBarDeskMediator.BANKPOSITION, dealerSeat);//当前庄家所在位置
			int curSeatPeople = 0;
			
			// The array has cmds.Length - 3 slots, but only the first seatCount are written; with
			// the two-seat example it has 4 slots, and only indexes 0 and 1 are filled.
			int[] money = new int[cmds.Length - 3]; 
			
			int offset = seatCount + 3;
			int diOffset = offset;
			int pool = 0;

			// i walks the first block from index 3, and curSeatPeople + diOffset reads the
			// matching entry of the second block that starts at seatCount + 3.
			for(int i = 3;i < (seatCount + 3);i++){
				int chip = Convert.ToInt32(cmds[i]) + Convert.ToInt32(cmds[curSeatPeople + diOffset]);
				pool += chip;
				money[curSeatPeople] = chip;
				// State 5 counts as in-hand for the player count in UserOpeator, which counts
				// states that are not negative and not 2. State -1 is left out.
				if(chip > 0){
					gameStateProxy.SetState(curSeatPeople,5);//发牌后所有人在局中其他人都不显示
				}else{
					gameStateProxy.SetState(curSeatPeople,-1);//其他人的状态都不显示
				}
				curSeatPeople++;
                
			}
			gameStateProxy.BottomPool = pool;//底池的钱

			this.SendNotification(JinHuaBarGameUiMediator.REFRESHGAMEUI);
			this.SendNotification(JinHuaBarDeskMediator.DEALCARD, money);//发牌
		}

		//[tbl]更新座位下注信息和自己的金额
        public override void UpdateCards(string cmd) {
			int seatCount = PeldaVio.GameHall.TableMessageEvent.m_gameTable.site_count;
			string[] cmds = cmd.Split(',');
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;

			int offset = seatCount + 4;
			for(int i = 0;i < seatCount; i++){
				int chipMoney = Convert.ToInt32(cmds[i]);
				// offset starts right after the four summary fields, so seat i reads its btl value
				// from index seatCount + 4 + i.
				int btl = Convert.ToInt32(cmds[offset]);
				gameStateProxy.RefreshTableMoney(i,chipMoney,btl);
				offset++;
			}	
			
			int index = seatCount;
			gameStateProxy.BottomPool = Convert.ToInt32(cmds[index]);
			index++;
			gameStateProxy.CurrentWheelCount = Convert.ToInt32(cmds[index]);
			index++;
			gameStateProxy.CapCount = Convert.ToInt32(cmds[index]);
			index++;
			gameStateProxy.CurrentWheelCapCount = Convert.ToInt32(cmds[index]);//当前最高注注额

			int pokerWheelCount = Convert.ToInt32(cmds[cmds.Length-2]);//目前所处在第几轮
			int pokerWheelCapCount = Convert.ToInt32(cmds[cmds.Length-1]);//当前轮注额
			// This branch runs once, on the first UpdateCards after Restitution sets
			// IsRecoveryGame. It rebuilds the chips, sets IsDealerCard so the refresh below runs,
			// and removes the overlay one second later. A round amount of 0 refreshes only the
			// pot; otherwise the round and its amount are sent.
			if(gameStateProxy.IsRecoveryGame){
				gameStateProxy.IsRecoveryGame = false;
				gameStateProxy.IsDealerCard = true;
				JinHuaBarDeskMediator deskMediator = Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
				deskMediator.RecoveryChip();
				if(pokerWheelCapCount == 0){
					this.SendNotification(JinHuaBarDeskMediator.REFRESHPREBETPOTMONEY);
				}else{
					this.SendNotification(JinHuaBarDeskMediator.REFRESHPREBETMONEY, new int[]{pokerWheelCount,pokerWheelCapCount});
				}
				Main.instance.StartCoroutine(DelayCancleLock());
			}

			if(gameStateProxy.IsDealerCard){
				this.SendNotification(JinHuaBarDeskMediator.REFRESHTABLEMONEY);//刷新桌面玩家金钱信息
				this.SendNotification(JinHuaBarGameUiMediator.REFRESHGAMEUI);//刷新游戏中的信息
			}
        }

		/// <summary>
		/// Waits one second, then clears both the recovery and the network overlays through
		/// CloseMask.
		/// </summary>
		private IEnumerator DelayCancleLock(){
			yield return new WaitForSeconds(1f);
			CloseMask();
		}

        //[snt]用于通知玩家操作，桌子发送该命令通知玩家进行操作，时间为10秒。 
        public override void CardEvent(string cmd) {
			string[] cmds = cmd.Split(',');
			int seat = Convert.ToInt32(cmds[0]);
			int time = Convert.ToInt32(cmds[1]);
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			UserTalkData userTalkData = new UserTalkData();
			
			gameStateProxy.UserTalkData = userTalkData;
			if(seat == 0){
				userTalkData.Seat = seat;
				userTalkData.Time = time;
				userTalkData.SetLookCardBtnState(cmds[2]);//看牌按钮
				userTalkData.SetCallBetBtnState(cmds[3]);//跟注按钮
				userTalkData.SetRisBeteMinBtnState(cmds[4]);//加注按钮
				userTalkData.SetRiseBetMiddleBtnState(cmds[5]);//加注按钮
				userTalkData.SetRiseBetBigBtnState(cmds[6]);//加注按钮
				userTalkData.SetBetterCardState(cmds[7]);//比牌按钮
				userTalkData.SetFlodState(cmds[8]);//弃牌按钮
				userTalkData.CallBetCount = Convert.ToInt32(cmds[9]);//跟注金额
				userTalkData.RiseBetMinCount = Convert.ToInt32(cmds[10]);//加注金额1
				userTalkData.RiseBetMiddleCount = Convert.ToInt32(cmds[11]);//加注金额2
				userTalkData.RiseBetBigCount = Convert.ToInt32(cmds[12]);//加注金额3
				userTalkData.SetIsFirstTalk(cmds[13]);//第一次操作
				userTalkData.SetIsGuZhuYiZhi(cmds[14]);//一次梭哈
				userTalkData.BetterCardCount = Convert.ToInt32(cmds[15]);
			
			}else{
				userTalkData.Seat = seat;
				userTalkData.Time = time;

                //自动下注显示问题
                int nState = gameStateProxy.GetState(0);
                // Auto-bet is shown unless the local seat's state is 2, the fold state that
                // UserOpeator records.
                if (nState != 2)
                {
                    JinHuaBarGameMenuMediator gameMenuMediator = Facade.RetrieveMediator(JinHuaBarGameMenuMediator.NAME) as JinHuaBarGameMenuMediator;
                    gameMenuMediator.ShowAutoBet();
                }

			}
			this.SendNotification(JinHuaBarGameMenuMediator.USERTALK, userTalkData);
		
        }

        //[nac]玩家操作, 收到该命令表示有玩家已经进行操作 (提前操作也会收到该命令
		public override void PlayCard(string cmd){		
			char op1 = cmd[0];
			string msg = cmd.Substring(1);
			switch(op1){
			case '0':
				//下注和弃牌
				UserOpeator(msg);
				break;
			case '1':
				//看牌
				LookCard(msg);
				break;
			case '2':
				// An empty payload clears the table without restoring the luck box, start or exit
				// buttons, then shows the match tip and enters the queue state.
				if(string.IsNullOrEmpty(msg)){
					//玩家主动退出  (服务器说 有的时候是服务器自己告诉客户端退出桌子的)
					//IsWaiting == false 服务器通知你退出
					this.CleatTable(false);
					this.SendNotification(JinHuaBarGameMenuMediator.SHOWWAITPLAYERTIP, GameTableEnum.MatchTableTip);
					//进入排队系列
					this.SetPaiDuiState(true);
				}else{
					//比牌
					BetterCard(msg);
				}	
				break;
			case '3':
				//开牌
				KaiCard(msg);
				break;
			case '4':
				//射龙
				GuZhuYiZhi(msg);
				break;
			}
			if(op1 != '1'){
				this.SendNotification(JinHuaBarGameMenuMediator.HIDEOPEATORBUTTON);
			}	
			this.SendNotification(JinHuaBarDeskMediator.HIDEOPEATORUI);
			this.SendNotification(BubbleMediator.HIDE_DISCONNECTION_TIP);
		}
		
		/// <summary>
		/// Stores the queue flag on GameProxy. It is set to true on first entry and when leaving a
		/// table, and to false in InitPlayerInfo.
		/// </summary>
		private void SetPaiDuiState(bool state){
			GameProxy gp =GameFacade.Instance.RetrieveProxy(GameProxy.NAME) as GameProxy;
			gp.waitingState = state;
		}
		
		/// <summary>
		/// The payload is seat, operator type, chip count, and, for a local fold, a fourth flag.
		/// Types 0 and 1 play a bet, and type 2 is a fold. Other types only record the state and
		/// stop the timer.
		/// </summary>
		private void UserOpeator(string msg){
			string[] data = msg.Split(',');
			int operatorType = Convert.ToInt32(data[1]);
			int seat = Convert.ToInt32(data[0]);
            int chipCount = Convert.ToInt32(data[2]);
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			gameStateProxy.SetState(seat,operatorType);
			this.SendNotification(JinHuaBarDeskMediator.STOPTIMER);
			switch(operatorType){
				case 0:
				case 1:
					this.SendNotification(JinHuaBarDeskMediator.BET,new int[]{seat,chipCount});
					break;
				case 2:
					if(seat == 0){
						// A flag of 0 sets IsSelfFold, which makes LuckBoxCallBack send "G6"
						// later.
						int foldKaiPai=Convert.ToInt32(data[3]);
                        bool isFoldKaiPai = foldKaiPai == 0 ? true : false;

                        gameStateProxy.IsSelfFold = isFoldKaiPai;
                        this.SendNotification(JinHuaBarGameMenuMediator.SETFOLDSTATE, isFoldKaiPai);
						this.SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
					}

					// Counts seats still in the hand after this fold has been recorded above. For
					// example, states 5, 2 and -1 give a count of 1, which hides the quick-open
					// control.
					int playPeopleCount = 0;
					GameTable gameTable = PeldaVio.GameHall.TableMessageEvent.m_gameTable;
					for(int i = 0;i < gameTable.site_count; i++){
						int state = gameStateProxy.GetState(i);
						if(state >= 0 && state != 2){
							playPeopleCount++;
						}
					}
					if(playPeopleCount == 1){
						//当只有一个人没弃牌的时候 自己的快开要隐藏
						this.SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
					}

					this.SendNotification(JinHuaBarDeskMediator.FLOD,seat);//玩家弃牌
					break;

			}
		}
		
		/// <summary>
		/// The whole payload is converted to ints and passed to the desk. The local seat is marked
		/// as looked only if it has not folded. For other seats, the table message delay is also
		/// set to 1.5 seconds.
		/// </summary>
		private void LookCard(string msg){
			
			string[] data = msg.Split(',');
            int[] msgDataArray = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                msgDataArray[i] = Convert.ToInt32(data[i]);
            }
            int seat = Convert.ToInt32(data[0]);

			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			if(seat == 0){
				if(gameStateProxy.GetState(0) != 2){
					gameStateProxy.SetLookState(seat);
					gameStateProxy.IsMingPai = true;
					JinHuaBarDeskMediator deskMediator = Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
					deskMediator.SetSelfMingPai();
				}
			}else{
				gameStateProxy.SetLookState(seat);
				PeldaVio.GameHall.TableMessageEvent.SetMessageDelayTime(1.5f);
			}
			this.SendNotification(JinHuaBarDeskMediator.LOOKCARD, msgDataArray);
		}
		
		private void BetterCard(string msg){
			string[] data = msg.Split(',');
            int[] msgDataArray = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                msgDataArray[i] = Convert.ToInt32(data[i]);
            }
            // Payload order is challenger seat, the seat it compares with, the challenger's bet,
            // and then the winner (as the desk view reads it). If seat 0 is one of the two and is
            // not the winner, the local player is flagged so the start button is hidden at showdown.
            int beSeter = msgDataArray[0];
            int winSeat = msgDataArray[1];
            int flod = msgDataArray[3];
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			// Either condition alone sets the flag; nothing here clears it. For example,
			// "0,3,100,3" sets it because seat 0 is in the pair and 3 is the winner, while
			// "3,0,100,0" does not set it.
			if(beSeter == 0 && beSeter != flod){
				gameStateProxy.IsSelfBetterFold = true;
			}
			if(winSeat == 0 && winSeat != flod){
				gameStateProxy.IsSelfBetterFold = true;
			}
			
			this.SendNotification(JinHuaBarDeskMediator.BETTERCARDANIMATION, msgDataArray);
		}
		
		/// <summary>
		/// Stores every field as WinSeats without sending a notification; the hides at the end of
		/// PlayCard still run.
		/// </summary>
		private void KaiCard(string msg){
			string[] data = msg.Split(',');
			JinHuaBarSettlementOfAccountsProxy settlementOfAccountsProxy =Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            int[] msgDataArray = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                msgDataArray[i] = Convert.ToInt32(data[i]);
            }
            settlementOfAccountsProxy.WinSeats = msgDataArray;
		
		}
		
		/// <summary>
		/// Fields from index 3 onward are checked, and any zero among them sets IsSelfBetterFold.
		/// For example, "2,500,1,4,0" sets it through index 4. The full array goes to the desk.
		/// </summary>
		private void GuZhuYiZhi(string msg){
			string[] data = msg.Split(',');
            int[] msgDataArray = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                msgDataArray[i] = Convert.ToInt32(data[i]);
            }
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			for(int i = 3; i < msgDataArray.Length; i++){
				if(msgDataArray[i] == 0){
					gameStateProxy.IsSelfBetterFold = true;
				}
			}

			this.SendNotification(JinHuaBarDeskMediator.GUZHUYIZHI,msgDataArray);
			
		}
        //[snt]牌局开始时，发牌前发送该命令用于设置玩家所在的座位及显示专属玩家头像及等级
        public override void GetCard(string cmd) {
            
        }
        
        #endregion

        #region ServerInterface

        //[ast]恢复游戏状态[在游戏中]
        public override void AutoPlayState(string msg) {
       		

        }

		//[rts]恢复游戏, 断线重连后不在一个牌局中
		public override void Restitution(string cmd) {
			this.SendNotification(BubbleMediator.HIDE_DISCONNECTION_TIP);
			string cmd2 = cmd.Substring(1);
			string[] datas = cmd2.Split(';');
			if(datas[0] == "-1"){
				Main.instance.StartCoroutine(this.DelayCancleLock());
				return;
			}
			this.SendNotification("openluckybox",LuckyType.Open);
			
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEWAITPLAYERTIP);
			UILoading.Instance.Show("recoverygame");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));
			UIMask.Instance.Lock("recoverygame", MASKDEPTH);
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			// This makes the next UpdateCards run its recovery branch, which also removes this
			// overlay.
			gameStateProxy.IsRecoveryGame = true;
            int dealerSeat = Convert.ToInt32(datas[0]);
            int currentSeat = Convert.ToInt32(datas[1]);
            int TotalRound = Convert.ToInt32(datas[2]);
            int guoDiCount = Convert.ToInt32(datas[3]);
            int cap = Convert.ToInt32(datas[4]);//当前封顶
			gameStateProxy.GuoDiCount = guoDiCount;
			gameStateProxy.CurrentWheelCapCount = cap;
			this.SendNotification(JinHuaBarDeskMediator.BANKPOSITION, dealerSeat);
			
			string[] openCardData = datas[5].Split(',');
			int[] oOpenCardData = null;
			// Open cards are built only when the list has more than one field, and at most three
			// are read. "12,25,38" gives [12,25,38], while "0" leaves the value null for
			// RecoveryPoker.
			if(openCardData.Length > 1){
				oOpenCardData = new int[3];
				for(int i = 0;i < openCardData.Length && i < oOpenCardData.Length;i++){
					oOpenCardData[i] = Convert.ToInt32(openCardData[i]);
				}
			}

			int seat = 0;
			JinHuaBarDeskMediator deskMediator = Facade.RetrieveMediator(JinHuaBarDeskMediator.NAME) as JinHuaBarDeskMediator;
			
			
			// The seat counter starts at 0 and rises with each field. States 0 and 1 become proxy
			// state 5, and state 1 for seat 0 also sets IsMingPai. State 2 is stored as is. Any
			// other value leaves the proxy state unchanged, but RecoveryPoker is still called.
			for(int i = 6; i < datas.Length; i++){
				int state = Convert.ToInt32(datas[i]);
				if(state == 0){
					gameStateProxy.SetState(seat, 5);
					if(seat == 0){
                        //断线重连显示快开按钮
                        this.SendNotification(JinHuaBarGameMenuMediator.SHOWQUICKOPEATOR);
					}
				}else if(state == 1){
					gameStateProxy.SetState(seat, 5);
					if(seat == 0){
					    gameStateProxy.IsMingPai = true;
						this.SendNotification(JinHuaBarGameMenuMediator.SHOWENABLELOOKCARD);
						this.SendNotification(JinHuaBarGameMenuMediator.SHOWFOLD);
					}
				}else if(state == 2){
					if(seat == 0){
						this.SendNotification(JinHuaBarGameMenuMediator.SHOWSTARTGAME);
						this.SendNotification(JinHuaBarGameMenuMediator.SHOWBUTTONEXIT);
					}
					gameStateProxy.SetState(seat, state);
				}
				if(seat == 0 && state != 2){
					this.SendNotification(JinHuaBarGameMenuMediator.SHOWTOGGLEEXIT);
				}
                
				
				
				if(seat == 0){
					deskMediator.RecoveryPoker(seat,state,oOpenCardData);
				}else{
					deskMediator.RecoveryPoker(seat,state);
				}
				
				
				
                seat++;
			}
			// Auto-bet is restored as on only when g_next_action is 3, and the exit-after-game
			// state only when g_end_action is 3.
			TableSite  ptableSite=PeldaVio.GameHall.GameClient.getMyPlaySite ();
			//恢复下注按钮状态
			bool bAutoBet=false;
			if(ptableSite.g_next_action==3)
				bAutoBet=true;
			JinHuaBarGameMenuMediator gameMenu = Facade.RetrieveMediator(JinHuaBarGameMenuMediator.NAME) as JinHuaBarGameMenuMediator;
			gameMenu.SetAutoBet(bAutoBet);
			
			//恢复 退桌 按钮状态
			bool bgamenext=false;
			if(ptableSite.g_end_action==3)
				bgamenext=true;
			gameMenu.SetExitGameState(bgamenext);
			
			
		}

        //[bad]牌局结束，游戏回到IDLE状态,可以开始下一个牌局
        //此时玩家状态数组 bad 命令中表示对应位置玩家的状态 (做或是弃牌)
        public override void Task(string cmd) {
			char cType = cmd[0];
			string subString = cmd.Substring(1);
			if(cType == '0'){
				string[] juBaoData = subString.Split(',');
				if(juBaoData.Length > 2){
					this.SendNotification(JinHuaBarGameMenuMediator.JUBAOPEN, juBaoData);
				}
			}else if(cType == '8'){
				string[] pokerData = subString.Split(',');
				int jinBaoCount = Convert.ToInt32(pokerData[0]);
				int pokerType = Convert.ToInt32(pokerData[2]);
				if(jinBaoCount > 0){
					if(pokerType == 1){
						JinHuaBarSettlementOfAccountsProxy settlementOfAccountsProxy =Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
						settlementOfAccountsProxy.JuBaoPenCardCount = jinBaoCount;
					}else{
						this.SendNotification(LuckBoxMediator.SETBTNBOXENABLE, false);
						this.SendNotification(LuckBoxMediator.SETBTNDUIHUANHUAFEIALPHA,false);
						this.SendNotification(JinHuaBarDeskMediator.PLAYJUBAOPEN, jinBaoCount);
						Main.instance.StartCoroutine(this.DelaySetLuckBoxEnable());
					}
					
				}
			}
			
        }

		private IEnumerator DelaySetLuckBoxEnable(){
			yield return new WaitForSeconds(3f);
			this.SendNotification(LuckBoxMediator.SETBTNBOXENABLE, true);
			this.SendNotification(LuckBoxMediator.SETBTNDUIHUANHUAFEIALPHA,true);
		}
        #endregion

        #region 游戏基础通讯消息

        /// <summary>
        /// Locks the "recoverygame" overlay, which stays up until CloseMask runs.
        /// </summary>
        public override void RecoveryGame() {
			this.SendNotification(GameFacade.GAMECONTINUENOTE);
			UILoading.Instance.Show("recoverygame");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));

			UIMask.Instance.Lock("recoverygame", MASKDEPTH);
        }

        /// <summary>
        /// The list is not read; the table is simply cleared.
        /// </summary>
        public override void RecoveryGameAtEnd(ArrayList arrayList) {
			CleatTable();
        }

        #endregion

		#region 清理桌子

		/// <summary>
		/// Does nothing until loadGameUiCallBack has set the scene. When it runs, it restores the
		/// buttons and stops the background sound.
		/// </summary>
		public override void CleatTable(){

			if(Main.instance.scene != null){
				CleatTable(true);
				JinHuaBarSoundPlay.StopBackgroundSound();
			}
		}

		/// <summary>
		/// IsEmptyTable makes repeated clears call InitMessage only once, until InitPlayerInfo
		/// marks the table as in use again. Passing false, as PlayCard '2' does, keeps the luck box
		/// and start or exit buttons untouched.
		/// </summary>
		public void CleatTable(bool showOpeatorBtn){			
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			if(!gameStateProxy.IsEmptyTable){
				PeldaVio.GameHall.TableMessageEvent.InitMessage();
			}
			gameStateProxy.IsEmptyTable = true;
			this.SendNotification(GameFacade.GAMECONTINUENOTE, true);
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEWAITPLAYERTIP);
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEQUYUBUTTON);
			this.SendNotification(JinHuaBarGameMenuMediator.SHOWBOTTOMBG);
			this.SendNotification(BubbleMediator.HIDE_DISCONNECTION_TIP);
			if(showOpeatorBtn){
				this.SendNotification(LuckBoxMediator.UPDATE_BUTTOTN, true);
				this.SendNotification(LuckBoxMediator.SETBTNBOXENABLE,true);
				
				this.SendNotification(LuckBoxMediator.SETDUIHUANHUAFEIACTIVE,true);
				this.SendNotification(LuckBoxMediator.SETBTNDUIHUANHUAFEIALPHA,true);
				this.SendNotification(JinHuaBarGameMenuMediator.SHOWBUTTONEXIT);
				this.SendNotification(JinHuaBarGameMenuMediator.SHOWSTARTGAME);
			}
			
			
			this.CloseMask();
			
		}
		
		/// <summary>
		/// Removes both the recovery and the network overlay keys together, whichever of them was
		/// locked.
		/// </summary>
		private void CloseMask(){
			UILoading.Instance.Hide("recoverygame");
			UIMask.Instance.UnLock("recoverygame");
			UILoading.Instance.Hide("newwork");
			UIMask.Instance.UnLock("newwork");
		}
		
		#endregion

        //[tic]进入桌子的回调
        public override void TakeInCallBack(int tableid, int err_code, string err_msg) {
			GameRoom iRoom = GameClient.GetCurGameRoom();
			//6自动坐下失败，重新选桌
			if(err_code == 6){
				GameFacade.Instance.SendNotification(Commands.EMPTYTABLE);
			}
			if(err_code == 4 || err_code == 0 || err_code == 3){
				string outContent = 0+","+(tableid);
				GameFacade.Instance.SendNotification(JinHuaBarDeskMediator.REFRESHSELFMONEY, outContent);
				//自动坐下 告诉玩家 您的金额已经改变。
				if(Main.instance.scene)
				GameFacade.Instance.SendNotification(Commands.DEALAUTOTWEENALERT, new AlertTweenInfo(err_msg, 2f, MsgType.Nomal));
			}
			//7 8表示带入桌子达到上下限
			if(err_code == 7 || err_code == 8){
				if(Main.instance.scene){
					GameFacade.Instance.SendNotification(Commands.DEALAUTOTWEENALERT, new AlertTweenInfo(err_msg, 2f, MsgType.Nomal));
				}
			}
        }

        //[udn]和游戏服代理服通讯中断回调
        public override void NetWork(string msg) {
			char type = msg[0];
			int flag = Convert.ToInt32(type.ToString());
			char iType = msg[1];
			int iFlag = Convert.ToInt32(iType.ToString());
			switch(iFlag){
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				//断网提示一下
				if(Main.instance.scene)
					GameFacade.Instance.SendNotification(Commands.DEALAUTOTWEENALERT, new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2f, MsgType.Nomal));
				break;
			}
		}

		/// <summary>
		/// "1" shows an alert without checking the scene, "2" shows the match tip, and any other
		/// value does nothing.
		/// </summary>
		public override void NetWorkDelayNotify(string state){
			switch(state){
				case "1":
					//延迟没有收到消息
                    GameFacade.Instance.SendNotification(Commands.DEALAUTOTWEENALERT, new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2f, MsgType.Nomal));
					break;
				case "0":
					//延迟显示正常
					break;
				case "2":
					//延迟显示排队
					this.SendNotification(JinHuaBarGameMenuMediator.SHOWWAITPLAYERTIP, GameTableEnum.MatchTableTip);
					break;
			}
		}

        //[dcj]断线重连回调
        public override void ReConnectCallBack(int state) {

        }
        //[gst]牌局中断清除当前牌局中的数据
        public override void ExitGameTable() {
			this.SendNotification(JinHuaBarGameMenuMediator.SHOWSTARTGAME);
			this.SendNotification(JinHuaBarGameMenuMediator.SHOWBUTTONEXIT);
			CleatTable();
        }
        //[gpd]大厅退出回调
        public override void BackLobby() {
			this.SendNotification(JinHuaBarGameMenuMediator.HIDEWAITPLAYERTIP);
			this.DelayBackLobby();
			
        }
		
		
		/// <summary>
		/// Runs at once despite its name: it resets both message handlers, logs out of the room,
		/// and then asks for the game resources to be destroyed.
		/// </summary>
		private void DelayBackLobby(){
			PeldaVio.GameHall.ClientMessageEvent.InitMessage();
			PeldaVio.GameHall.TableMessageEvent.InitMessage();
			PeldaVio.GameHall.XDataMessage.m_GameClient.LogoutGameRoom();
			this.SendNotification(Commands.DESTORYGAMERERERESOURCE);
		}

		public override void BackLoginUnLoad(){
			this.DestoryGameingResource();
		}

		/// <summary>
		/// Clearing IsFirstLoginroom here makes the next loadGameUiCallBack repeat its first-entry
		/// steps. Each mediator is destroyed by notification; the Bubble name is built by joining
		/// NAME and DESTROY.
		/// </summary>
		private void DestoryGameingResource(){
			PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = false;
			CloseMask();
			this.SendNotification(AlertMediator.HIDEAUTOTWEENALERT);
			this.SendNotification(JinHuaBarGameUiMediator.STOPTIME);

			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			gameStateProxy.IsFirstLoginroom = false;

			GameProxy gameProxy =Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
			gameProxy.IsWaiting = false;

			this.SendNotification(BubbleMediator.NAME+BubbleMediator.DESTROY);
			this.SendNotification(JinHuaBarDeskMediator.DESTROY);
			this.SendNotification(JinHuaBarGameMenuMediator.DESTROY);
			this.SendNotification(JinHuaBarGameUiMediator.DESTROY);
			this.SendNotification(InterestingMediator.DESTROY);
			this.SendNotification(LuckBoxMediator.DESTROY);
			this.SendNotification("openluckybox",LuckyType.Destory);
			this.SendNotification(AlertMediator.HIDEGETCRABEFFECT);
			
			JinHuaBarSoundPlay.StopBackgroundSound();
		}
        

        //砸金蛋中断回调
        public override void LuckBoxCallBack() {
			JinHuaBarPlayerGameStateProxy gameStateProxy =Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
			gameStateProxy.IsluckBoxComplete = true;
			if(gameStateProxy.IsEndEixt){
				gameStateProxy.IsEndEixt = false;
				CleatTable();
				return;
			}
			if(gameStateProxy.IsSelfFold){
				gameStateProxy.IsSelfFold = false;
				PeldaVio.GameHall.GameClient.sendPlayAction("G6");
			}
			if(gameStateProxy.IsStartNextPart){
				gameStateProxy.IsStartNextPart = false;
				PeldaVio.GameHall.GameClient.sendPlayAction("Y1");
				return;
			}else if(gameStateProxy.IsSettlementOfAccount){
				gameStateProxy.IsSettlementOfAccount = false;
				this.SendNotification(JinHuaBarGameMenuMediator.SENDNEXTEXITSTATE);
				PeldaVio.GameHall.GameClient.SetCanStartNextPart();
			}
			this.SendNotification(LuckBoxMediator.SETBTNBOXENABLE, true);
			this.SendNotification(LuckBoxMediator.SETBTNDUIHUANHUAFEIALPHA,true);
        }


        public override void LuckBoxCrabCallBack(int carbCount) {

        }

        /// <summary>
        /// Sends AwardType and FinalAward from LuckBoxProxy to the desk as a two-element array.
        /// </summary>
        public override void LuckBoxAwardCallBack() {
			LuckBoxProxy luckBoxProxy =Facade.RetrieveProxy(LuckBoxProxy.NAME) as LuckBoxProxy;
			this.SendNotification(JinHuaBarDeskMediator.PLAYCRABUIANIMATION, new int[]{luckBoxProxy.AwardType,luckBoxProxy.FinalAward});	
			this.SendNotification(LuckBoxMediator.UPDATEHUAFEIPROGRESS);
        }

        /// <summary>
        /// A translated item is always credited to seat 0.
        /// </summary>
        public override void InterestingTranslate(string id) {
			SoundInfo info = new SoundInfo();
			info.seat = 0;
			info.soundId = id;
			this.SendNotification(JinHuaBarDeskMediator.RECEIVEINTERESTINGID, info);
        }

        /// <summary>
        /// Only the first character is read as the seat, so only seats 0 to 9 are possible; "3abc"
        /// plays id "abc" for seat 3.
        /// </summary>
        public override void InterestingPlay(string msg) {
			int seat = msg[0] - '0';
			string id = msg.Substring(1);
			SoundInfo info = new SoundInfo();
			info.seat = seat;
			info.soundId = id;
			this.SendNotification(JinHuaBarDeskMediator.RECEIVEINTERESTINGID, info);
        }

        /// <summary>
        /// The "newwork" overlay stays up until CloseMask runs.
        /// </summary>
        public override void DisConnect() {
			UILoading.Instance.Show("newwork");
			UIMask.Instance.Lock("newwork", MASKDEPTH);
			UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230003"));

			this.SendNotification(JinHuaBarDeskMediator.STOPTIMER);
		}
        //gameend用于显示结算消息。
        //改命令现在用之前的win来替换
        public override void GameEnd(List<string> list) {

        }

        public override void DealCommandsH(string cmd) {

        }
        public override void DealCommandsI(string cmd) {
            
        }

        public override void DealCommandsY(string cmd) {

        }

        public override void DealCommandsP(string cmd) {
            //表示当前请求牌型的那个玩家IP超时了。

        }



		/// <summary>
		/// Convert.ToInt32 rounds to the nearest integer and sends ties to the even one, so 2.5
		/// becomes 2 and 3.5 becomes 4.
		/// </summary>
		public override void UpdatePlayTime(float time){
			this.SendNotification(JinHuaBarDeskMediator.REFRESHTIMER, Convert.ToInt32(time));
		}

		/// <summary>
		/// A notification is sent only when more than 15 seconds have passed since the last one.
		/// After a send at 20, a call at 30 is skipped and a call at 36 is sent.
		/// </summary>
		public override void UpdateAndroidBattery(string value){

            if ((Time.time - preTime) > 15)
            {
                preTime = Time.time;
                this.SendNotification(JinHuaBarGameUiMediator.SHOWBATTERY, value);
            }
			

		}

    }
}
