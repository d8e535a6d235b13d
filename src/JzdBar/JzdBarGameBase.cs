/*
 * Drives one card-game table on the client. It loads the table's UI mediators one after another,
 * then turns server commands into calls on the desk proxy and into PureMVC notifications that the
 * mediators react to. Load starts a chain in which each finish callback unsubscribes itself,
 * fetches the next mediator, subscribes to it, sends its load notification and raises the loading
 * bar; the last step shows the views, marks the table message event as ready and fires loadfinish.
 * The shared proxy keeps round state such as seat numbers, flags and card counts, which
 * CleatTable, LuckBoxCallBack and BackLoginUnLoad reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using DdzBar;
using GameHall;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Patterns;
using UnityEngine;

namespace JzdBar
{
	public class JzdBarGameBase : Common.GameBase
	{
		/// <summary>
		/// The mediator fields are filled only as the load chain reaches each one, so before that
		/// step they hold null.
		/// </summary>
		public JzdDeskMediator deskMediator;

		public JzdMenuMediator meunMediator;

		public JzdPokerMediator pokerMediator;

		public JzdSettlementMediator settlementmediator;

		public GameHall.InterestingMediator interestingMediator;

		public GameHall.LuckBoxMediator luckmediator;

		public GameHall.LoadingMediator loadingMediator;

		/// <summary>
		/// Fetched once in the constructor; almost every command handler below forwards its text to
		/// this proxy without a null check.
		/// </summary>
		public JzdDeskProxy ddzproxy;

		public GameHall.BubbleMediator bubbleMediator;

		public JzdHandPokerMediator handpokermediator;

		public JzdSoundHelper jzdSound;

		public delegate void LoadAllAssetsFinish();

		/// <summary>
		/// Invoked once, at the very end of LoadHandPokerFinish, and only if something has
		/// subscribed.
		/// </summary>
		public LoadAllAssetsFinish loadfinish;

		/// <summary>
		/// Set by GetCard when the bottom-card reply has more than three comma parts, and cleared
		/// by the next CardEvent after it has wiped the calling labels.
		/// </summary>
		private bool _isJiaofenOver;

		public JzdBarGameBase ()
		{
			// The as cast yields null if the registered proxy is not a JzdDeskProxy, and the
			// handlers would then fail on first use.
			ddzproxy = Facade.RetrieveProxy ("JzdDeskProxy") as JzdDeskProxy;
			jzdSound = JzdSoundHelper.instance;
		}

		/// <summary>
		/// Clears the player's own hand, then the played cards of seats 0, 1 and 2.
		/// </summary>
		public void InitData ()
		{
			SendNotification ("JzdHandPokerMediatorclearmyhandpoker");
			for (int i = 0; i < 3; i++) {
				SendNotification ("JzdPokerMediatorclearsendpokerbysite", i);
			}
		}

		#region GameBase members implemented

		public override void Load ()
		{
			// The "JzdbarGamebase" key locked here is released at the end of LoadHandPokerFinish,
			// and also by CleatTable and BackLoginUnLoad.
			UIMask.Instance.Lock ("JzdbarGamebase", 99);
			UILoading.Instance.Show ("JzdbarGamebase");
			UILoading.Instance.ShowLodingLable (TextManager.Instance.GetByID ("230006"));

			
			// Music is stopped while loading; PlayBgMusic restarts it once every view is shown.
			jzdSound.StopDdzBkMusic ();

			// Fetched before the chain starts because each step writes its progress into this
			// mediator's view.
			loadingMediator = Facade.RetrieveMediator ("LoadingMediator") as GameHall.LoadingMediator;

			//加载音效片段
			AudioClipManager.Instance.StartLoadingCur (LoadBubbleTips);
		}

		/// <summary>
		/// 加载聊天Tips管理器的Mediator
		/// </summary>
		private void LoadBubbleTips (bool flag)
		{
			// Every step uses the same pattern: fetch a mediator, subscribe to loadFinishWithName,
			// send "<Name>load". The chain runs bubble, luck box, interesting, desk, poker, menu,
			// settlement, then hand poker. The bar rises 0.75, 0.77, 0.8, 0.83, 0.85, 0.9, 0.92
			// and finally 1.
			bubbleMediator = Facade.RetrieveMediator ("BubbleMediator") as BubbleMediator;
			bubbleMediator.loadFinishWithName += LoadBubbleFinish;
			SendNotification ("BubbleMediatorload");
			
			// The loading view may not exist, so each progress update checks it first.
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.75f);
			}
		}
		/// <summary>
		/// 聊天Tips管理器加载完成回调
		/// </summary>
		/// <param name="name">Name.</param>
		void LoadBubbleFinish (string name)
		{
			// Unsubscribing first stops this handler from running again if the bubble mediator
			// reports another finish.
			bubbleMediator.loadFinishWithName -= LoadBubbleFinish;
			luckmediator = Facade.RetrieveMediator ("LuckBoxMediator") as LuckBoxMediator;
			luckmediator.loadFinishWithName += LoadLuckBoxmediatorFinish;
			SendNotification ("LuckBoxMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.77f);
			}
		}
		/// <summary>
		/// 魅力玩法资源加载完成
		/// </summary>
		/// <param name="name">Name.</param>
		void LoadLuckBoxmediatorFinish (string name)
		{
			// Same unsubscribe-then-advance step as the others. Its finish handler moves on to the
			// interesting mediator.
			luckmediator.loadFinishWithName -= LoadLuckBoxmediatorFinish;
			
			interestingMediator = Facade.RetrieveMediator ("InterestingMediator") as GameHall.InterestingMediator;
			interestingMediator.loadFinishWithName += LoadInstertingFinish;
			SendNotification ("InterestingMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.8f);
			}
		}

		private void LoadInstertingFinish (string name)
		{
			interestingMediator.loadFinishWithName -= LoadInstertingFinish;
			
			//加载Desk
			deskMediator = Facade.RetrieveMediator ("JzdDeskMediator") as JzdDeskMediator;
			// The desk is requested only after the interesting mediator has finished, so the steps
			// never overlap.
			deskMediator.loadFinishWithName += loadDeskCallBack;
			SendNotification ("JzdDeskMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.83f);
			}
		}

		private void loadDeskCallBack (string str)
		{
			deskMediator.loadFinishWithName -= loadDeskCallBack;
			//加载扑克牌
			pokerMediator = Facade.RetrieveMediator ("JzdPokerMediator") as JzdPokerMediator;
			pokerMediator.loadFinishWithName += LoadDdzpokerFinishCallback;
			SendNotification ("JzdPokerMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.85f);
			}
		}

		private void LoadDdzpokerFinishCallback (string name)
		{
			// The poker mediator's finish leads to the menu mediator.
			pokerMediator.loadFinishWithName -= LoadDdzpokerFinishCallback;
			meunMediator = Facade.RetrieveMediator ("JzdMenuMediator") as JzdMenuMediator;
			meunMediator.loadFinishWithName += LoadDdzMenuFinishCallBack;
			SendNotification ("JzdMenuMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.9f);
			}
		}

		private void LoadDdzMenuFinishCallBack (string name)
		{
			meunMediator.loadFinishWithName -= LoadDdzMenuFinishCallBack;
			//加载结算，加载菜单
			settlementmediator = Facade.RetrieveMediator ("JzdSettlementMediator") as JzdSettlementMediator;
			settlementmediator.loadFinishWithName += LoadDdzSettlementFinish;
			SendNotification ("JzdSettlementMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (0.92f);
			}
		}

		private void LoadDdzSettlementFinish (string name)
		{
			// The last resource step. The bar reaches 1 here, before the hand poker mediator
			// reports back.
			settlementmediator.loadFinishWithName -= LoadDdzSettlementFinish;
			//手牌
			handpokermediator = Facade.RetrieveMediator ("JzdHandPokerMediator") as JzdHandPokerMediator;
			handpokermediator.loadFinishWithName += LoadHandPokerFinish;
			SendNotification ("JzdHandPokerMediatorload");
			if (loadingMediator.ViewComponent != null) {
				loadingMediator.ViewComponent.SetProgressValue (1f);
			}
		}

		private void LoadHandPokerFinish (string name)
		{
			handpokermediator.loadFinishWithName -= LoadHandPokerFinish;
			// Runs once every mediator has loaded. After this it is safe to read
			// handpokermediator.ViewComponent for the scene transform.
			SendNotification ("open funny view");

			//通知游戏站点已经初始化
			TableMessageEvent.InitSceneComplete = true;
			//通知站点数据已经返回
			TableMessageEvent.InitTableComplete = true;
			
			//显示东西
			SendNotification ("BubbleMediatorshow");
			// All six views are shown together, only after every load has completed.
			SendNotification ("JzdSettlementMediatorshow");
			SendNotification ("JzdDeskMediatorshow");
			SendNotification ("JzdMenuMediatorshow");
			SendNotification ("JzdPokerMediatorshow");
			SendNotification ("JzdHandPokerMediatorshow");

			// When the client's card-pile state is 0, the player is seated automatically.
			if (XDataMessage.m_GameClient.GetCurPaiduiState () == 0) {
				XDataMessage.click_site_down ();  
			}

			SendNotification ("JzdDeskMediatorsetbtninstertingactive", true);
			SendNotification ("JzdMenuMediatorsetbuttonexittoggleactive", true);
			SendNotification ("JzdMenuMediatorsetbtnexitbisai", true);
			SendNotification ("JzdMenuMediatorsetbtnexitatendenable", true);
			
			SendNotification ("JzdMenuMediatorsetbtntoggleexitstate", false);

			Main.instance.scene = handpokermediator.ViewComponent.GetSceneTransform ();
			
			jzdSound.PlayBgMusic ();

			//断线重连显示Loading
			if (ddzproxy.IsGameIng) {
				UILoading.Instance.Show ("recoverygame");
				UILoading.Instance.ShowLodingLable (TextManager.Instance.GetByID ("230005"));
				UIMask.Instance.Lock ("recoverygame", 99);
				
			} else {
				SendNotification ("JzdMenuMediatorshowemptydeskmens", (object)false);
				SendNotification ("JzdMenuMediatorshowwaitting", "  新桌匹配中...");
			}
			SendNotification ("resourceloadcoplete");
			// Releases the mask and loader taken in Load. This happens even while a "recoverygame"
			// lock may still be active.
			UIMask.Instance.UnLock ("JzdbarGamebase");
			UILoading.Instance.Hide ("JzdbarGamebase");
			
			//加载资源完成的代理方法
			if (loadfinish != null) {
				loadfinish ();
			}
		}

		public override void Init ()
		{
		}

		public override void Win ()
		{
		}

		public override void End ()
		{
		}

		// 进房间时初始化玩家
		public override void InitPlayerInfo ()
		{
			// Marking the desk as occupied means a later CleatTable will run
			// TableMessageEvent.InitMessage.
			ddzproxy.IsEmptyDesk = false;

			GameTable curTable = TableMessageEvent.m_gameTable;
			// Seat 0 is skipped, so only the other seats get a figure and username. A seat where
			// GetTableSiteByDSite returns null is left as it was.
			for (int i = 0; i < curTable.site_count; i++) {
				if (i == 0) {
					continue;
				}
				TableSite table = curTable.GetTableSiteByDSite (i);
				if (table != null) {
					SendNotification ("JzdDeskMediatorshow persion", new DeskInfo (i, true));
					SendNotification ("JzdDeskMediatorshow other person name", new DeskInfo (i, table.m_player.username));
				}
			}
			
			SendNotification ("JzdMenuMediatorshowemptydeskmens", (object)false);
			jzdSound.PlayBgMusic ();
			
			//有人进入，发送消息检测是否匹配上了，
			PeldaVio.GameHall.GameClient.start_get_continueTable ();
		}

		public override void WaitPeople ()
		{
		}

		// 发牌
		public override void DealCards (string cmd)
		{
			// A null or empty command is ignored completely, and the waiting text stays as it was.
			if (!string.IsNullOrEmpty (cmd)) {
				SendNotification ("JzdMenuMediatorshowwaitting", (string.Empty));
				ddzproxy.DealCommandsPlayeCard (cmd);
			}
		}

		// 叫分时间
		public override void DealCommandsH (string cmd)
		{
			// Unlike DealCards, this clears the waiting text and forwards the command even when it
			// is empty.
			SendNotification ("JzdMenuMediatorshowwaitting", (string.Empty));
			ddzproxy.DealCommandsCallScore (cmd);
		}

		/// <summary>
		/// 叫分
		/// </summary>
		/// <param name="cmd">Command.</param>
		public override void DealCommandsI (string cmd)
		{
			ddzproxy.DealCommandsShowCallScore (cmd);
		}

		// 发底牌
		public override void GetCard (string cmd)
		{
			// For example, "a,b,c,d" splits into four parts, so calling is treated as finished and
			// later messages are delayed by 0.5 s. A reply with three parts or fewer leaves the
			// flag alone.
			string[] strarr = cmd.Split (',');
			if (strarr.Length > 3) {
				//叫分过程中,若服务器叫分返回集合大于3,则表明叫分结束,可以设置延时来播放另外的动画
				_isJiaofenOver = true;
				TableMessageEvent.SetMessageDelayTime (0.5f);
			}
			ddzproxy.DealCommandsG (cmd);
			SendNotification ("JzdMenuMediatorshowwaitting", (string.Empty));
		}

		/// <summary>
		/// 出牌提示,出牌倒计时
		/// </summary>
		/// <param name="cmd">Command.</param>
		public override void CardEvent (string cmd)
		{
			SendNotification ("JzdMenuMediatorshowwaitting", (string.Empty));

			// Only on the first play turn after calling ends: each seat's call text is blanked and
			// the chuai label is reset to -1. The flag is cleared first so later turns skip this.
			if (_isJiaofenOver) {
				//显示出牌界面而非叫分界面,清理上次各站点叫分记录
				_isJiaofenOver = false;
				for (int i = 0; i < 3; i++) {
					SendNotification ("JzdMenuMediatorshowusercalltextlabel", new TextInfo (i, string.Empty));
					SendNotification ("JzdMenuMediatorshowchuaiorfanchuailabel", -1);
				}
			}
			ddzproxy.ShowChupaiButtons (cmd);
		}

		// 出牌命令
		public override void PlayCard (string cmd)
		{
			SendNotification ("JzdMenuMediatorshowwaitting", (string.Empty));
			ddzproxy.PlayCardS (cmd);
		}

		// 显示托管
		public override void AutoPlayState (string msg)
		{
			ddzproxy.ShowTuoGuan (msg);
		}

		// 连续获得牌型动画
		public override void CardShape (string cmd)
		{
			// Handled 0.5 s later through CoroutineManager. The command travels as an object and
			// is turned back into a string by DelayExcueCommandV.
			CoroutineManager.Instance.Play (0.5f, DelayExcueCommandV, cmd);
		}

		private void DelayExcueCommandV (object cmd)
		{
			ddzproxy.SettleMentWithcard (cmd.ToString ());
		}

		// getJieSuanData结算
		public override void Settlement (string str)
		{
			// Settlement is also deferred by 0.5 s and reaches the proxy through
			// DelayExcueCommandL.
			CoroutineManager.Instance.Play (0.5f, DelayExcueCommandL, str);
		}

		private void DelayExcueCommandL (object cmd)
		{
			ddzproxy.Settlement (cmd.ToString ());
		}

		// 维护手牌
		public override void UpdateCards (string cmd)
		{
			ddzproxy.DealUpdateCards (cmd);
		}

		public override void Restitution (string cmd)
		{
			Common.Console.Log ("ddz-cmd-@D：-断线重连刷新数据=" + cmd);
			// Drops the first character before the proxy sees the text; for example "X123" becomes
			// "123". An empty command would throw here.
			string str1 = cmd.Substring (1);
			GameHall.GameFacade.Instance.SendNotification ("BubbleMediatorhide disconnection tip");
			ddzproxy.ReCommingGame (str1);
		}

		// 更新炸弹数,倍数
		public override void DealCommandsY (string cmd)
		{
			ddzproxy.DealCommandsUpdateDifenbeishu (cmd);
		}

		// 玩家自己出牌界面
		public override void DealCommandsP (string cmd)
		{
			ddzproxy.ShowTishiCard (cmd);
		}

		// 炸弹数量
		public override void ShowFirst (string msg)
		{
			ddzproxy.ShowNumBerOne (msg);
		}


		public override void Task (string cmd)
		{
			
		}

		public override void BackLobby ()
		{
			//退出游戏，发送通知，，如果断线重连发送
			XDataMessage.m_GameClient.LogoutGameRoom ();
			SendNotification ("destorygamereresource");
		}

		public override void RecoveryGame ()
		{
			// Shares the "recoverygame" key with the reconnect branch of LoadHandPokerFinish, so
			// either path is released by CleatTable.
			UILoading.Instance.Show ("recoverygame");
			UILoading.Instance.ShowLodingLable (TextManager.Instance.GetByID ("230005"));
			UIMask.Instance.Lock ("recoverygame", 99);
		}

		public override void RecoveryGameAtEnd (ArrayList arrayList)
		{
			CleatTable ();
		}

		public override void CleatTable ()
		{
			// InitMessage runs only while the desk is not yet marked empty. Because the desk is
			// set empty a few lines below, a second CleatTable in a row skips it.
			if (!ddzproxy.IsEmptyDesk) {
				TableMessageEvent.InitMessage ();
			}

			PokerManager pokercontroller = PokerManager.instance;
			pokercontroller.isSendOver = true;
			pokercontroller.isSendOver = false;

			// Resets the round state on the proxy: no bottom cards shown, and no chuai, landlord
			// or talking seat (-1).
			ddzproxy.IsEmptyDesk = true;
			ddzproxy.IsShowDipai = false;
			ddzproxy.NChuaiSite = -1;

			ddzproxy.NDizhuSite = -1;
			ddzproxy.IsTuoGuanIng = false;
			ddzproxy.IsYaobuqi = false;
			ddzproxy.NWhichtalk = -1;

			GameRoom curRoom = PeldaVio.Comm.GameClient.GetCurGameRoom ();
			// The base score of the current room becomes the shown difen, and the multiplier goes
			// back to "1".
			SendNotification ("JzdMenuMediatorupdatedifen", curRoom.base_score.ToString ());
			SendNotification ("JzdMenuMediatorupdatebeishu", "1");
			SendNotification ("JzdDeskMediatorsetpokernumner", new DeskInfo (0, -1));
			SendNotification ("JzdDeskMediatorsetpokernumner", new DeskInfo (1, -1));

			/// 手牌特殊处理
			SendNotification ("JzdHandPokerMediatorsetmypokerbg", false);
			
			SendNotification ("JzdMenuMediatorhidechupaibuttons");
			SendNotification ("JzdMenuMediatorhide chuai button");
			SendNotification ("JzdMenuMediatorhide fan chuai button");
			SendNotification ("JzdMenuMediatorhide jiaofen button");
			SendNotification ("JzdMenuMediatorHIDEYAOBUQIBTN");
			SendNotification ("JzdDeskMediatorhideallchuaiorfanhcuaiicons");

			SendNotification ("JzdDeskMediatorhidealldizhuicon");
			SendNotification ("JzdPokerMediatorcleardipai");
			SendNotification ("JzdHandPokerMediatorclearmyhandpoker");

			//隐藏托管按钮
			SendNotification ("JzdMenuMediatorshoworhidecancertuoguan", false);

			//清理玩家页面的显示
			SendNotification ("JzdDeskMediatorsetbtninstertingactive", true);
			SendNotification ("LuckBoxMediatorsetbtnboxenable", true);
			SendNotification ("JzdHandPokerMediatorclearmyhandpoker");
			for (int i = 0; i < 3; i++) {
				SendNotification ("JzdPokerMediatorclearsendpokerbysite", i);
				SendNotification ("JzdDeskMediatorsetnomalhead", i);
				SendNotification ("JzdDeskMediatorplayherpanmition", new DeskInfo (i, AnmiName.Idle));
				SendNotification ("JzdMenuMediatorshowusercalltextlabel", new TextInfo (i, string.Empty));
				SendNotification ("JzdMenuMediatorshowtimeclock", new TimeInfo (i, -1, false));
				SendNotification ("JzdDeskMediatorshowshineanmition", new DeskInfo (i, false));
				SendNotification ("JzdDeskMediatorshowbaojingdeng", new DeskInfo (i, false));
				// Resets the card counts of seats 0, 1 and 2 to -1, so cardNum must hold at least
				// three entries.
				ddzproxy.cardNum [i] = -1;
			}
			SendNotification ("JzdMenuMediatorshowchuaiorfanchuailabel", -1);
			SendNotification ("JzdMenuMediatorsettopinfoactive", true);

			SendNotification ("JzdPokerMediatorsettopdipaiactive", false);
			/// 退出桌子隐藏退出按钮
			SendNotification ("JzdMenuMediatorsetbtnexitatendenable", true);
			SendNotification ("JzdMenuMediatorsetbtntoggleexitstate", false);
			SendNotification ("JzdMenuMediatorsetbuttonexittoggleactive", false);
			SendNotification ("JzdMenuMediatorshowemptydeskmens", true);
			SendNotification ("JzdMenuMediatorsetbtnexitatendenable", true);
			SendNotification ("JzdDeskMediatorshow persion", new DeskInfo (1, false));
			SendNotification ("JzdDeskMediatorshow other person name", new DeskInfo (1, string.Empty));
			SendNotification ("JzdDeskMediatorshow persion", new DeskInfo (2, false));
			SendNotification ("JzdDeskMediatorshow other person name", new DeskInfo (2, string.Empty));

			SendNotification ("JzdDeskMediatorsetpokernumner", new DeskInfo (0, 0));
			SendNotification ("JzdDeskMediatorsetpokernumner", new DeskInfo (1, 0));
			SendNotification ("JzdMenuMediatorshowwaitting", (""));


			// Both loading keys, "JzdbarGamebase" and "recoverygame", are released here, so a
			// table reset also ends any pending load or recovery screen.
			UIMask.Instance.UnLock ("JzdbarGamebase");
			UILoading.Instance.Hide ("JzdbarGamebase");

			UILoading.Instance.Hide ("recoverygame");
			UIMask.Instance.UnLock ("recoverygame");

			// In a match room the background music keeps playing between tables.
			if (!curRoom.IsMatchRoom ()) {
				jzdSound.StopDdzBkMusic ();
			}
			SendNotification ("AlertMediatorhideautotweenalert");
			SendNotification ("JzdMenuMediatorshowwaitting", (""));
			GameHall.GameFacade.Instance.SendNotification ("JzdDeskMediatorupdatemybean");
			GameHall.GameFacade.Instance.SendNotification ("JzdDeskMediatorupdatemycrab");

			//隐藏黑桃4动画
			SendNotification ("JzdDeskMediatorhideheitao4animation");
		}

		public override void TakeInCallBack (int tableid, int err_code, string err_msg)
		{
			//err_code 的对应关系，7：金豆不足;8：等级不够;6：匹配成功;4：金币不足;0:玩家取消
			
			if (err_code == 6) {//匹配成功,业务逻辑与系统回调进入房间无关,防止匹配成功进入后又退出房间
				ddzproxy.IsEmptyDesk = false;
				CleatTable ();
			}
			// Codes 0, 3, 4, 7 and 8 show the server's err_msg in a timed alert. Any other code,
			// apart from 6, does nothing.
			if (err_code == 4 || err_code == 0 || err_code == 3) {
				GameHall.GameFacade.Instance.SendNotification ("deal auto tween alert",
				                                               new GameHall.AlertTweenInfo (err_msg, 2, MsgType.Nomal));
			}
			if (err_code == 7 || err_code == 8) {
				GameHall.GameFacade.Instance.SendNotification ("deal auto tween alert",
				                                               new GameHall.AlertTweenInfo (err_msg, 2, MsgType.Nomal));
			}
		}

		public override void NetWork (string msg)
		{
			int state_pos = 1;
			// Reads the character at index 1 as a single digit. For example, "x4" gives state 4,
			// which shows an alert. A message shorter than two characters, or a non-digit there,
			// throws.
			string state_len = msg [state_pos].ToString ();
			int state = Convert.ToInt32 (state_len);
			switch (state) {
			case 4:
				GameHall.GameFacade.Instance.SendNotification ("deal auto tween alert",
					                                               new GameHall.AlertTweenInfo (TextManager.Instance.GetByID ("230004"), 2, MsgType.Nomal));
				break;
			}
			
		}

		public override void NetWorkDelayNotify (string state)
		{
			// "1" shows an alert and hides the disconnection tip, and "2" shows the waiting text.
			// "0" and "3" change nothing.
			if (state == "1") {//0强 1中 2弱 3断开	
				GameHall.GameFacade.Instance.SendNotification ("deal auto tween alert",
					                                               new GameHall.AlertTweenInfo (TextManager.Instance.GetByID ("230004"), 2, MsgType.Nomal));
				GameHall.GameFacade.Instance.SendNotification ("BubbleMediatorhide disconnection tip");
			} else if (state == "0") {
			} else if (state == "2") {
				SendNotification ("JzdMenuMediatorshowwaitting", ("  新桌匹配中..."));
			}
		}

		//网络连接好了
		public override void ReConnectCallBack (int state)
		{
		}
		//领取魅力值的回调
		public override void LuckBoxCallBack ()
		{
			// This result is used only for the difen text. The room is fetched again below for the
			// match-room check.
			GameRoom curGame = PeldaVio.Comm.GameClient.GetCurGameRoom ();
			for (int i = 0; i < 3; i++) {
				SendNotification ("JzdDeskMediatorsetnomalhead", i);
				SendNotification ("JzdPokerMediatorclearsendpokerbysite", i);
			}

			if (curGame != null)
				SendNotification ("JzdMenuMediatorupdatedifen", curGame.base_score.ToString ());
			SendNotification ("JzdMenuMediatorupdatebeishu", "1");		

			SendNotification ("JzdDeskMediatorhidealldizhuicon");
			SendNotification ("JzdDeskMediatorhideallchuaiorfanhcuaiicons");
			
			/// 如果不是竞技房
			GameRoom gameroom = PeldaVio.Comm.GameClient.GetCurGameRoom ();
			if (gameroom != null && !gameroom.IsMatchRoom ()) {
				SendNotification ("JzdDeskMediatorsetpokernumner", new DeskInfo (0, -1));
				SendNotification ("JzdDeskMediatorsetpokernumner", new DeskInfo (1, -1));
			}
			
			TableSite curPlaySite = PeldaVio.GameHall.GameClient.getMyPlaySite ();
			
			if (curPlaySite != null) {
				// The exit choice is true only when g_end_action is 3. Without a play site it
				// keeps its earlier value, which is still passed to SetExitPartState.
				ddzproxy.IsSelecteExit = curPlaySite.g_end_action == 3 ? true : false;                        
			}
			// Only when the player chose action 0 and the desk is occupied are the waiting text
			// and the exit buttons shown.
			if (curPlaySite != null && curPlaySite.g_end_action == 0 &&
			    !ddzproxy.IsEmptyDesk) {
				SendNotification ("JzdMenuMediatorshowwaitting", ("  新桌匹配中..."));
				SendNotification ("JzdMenuMediatorsetbuttonexittoggleactive", true);
				SendNotification ("JzdMenuMediatorsetbtnexitatendenable", true);
				SendNotification ("JzdMenuMediatorsetbtntoggleexitstate", false);
				SendNotification ("JzdMenuMediatorsetbtnexitbisai", true);
			}
			
			PeldaVio.Comm.GameClient.SetExitPartState (ddzproxy.IsSelecteExit);
			
			// The next part is requested only for an occupied desk; an empty desk waits for a new
			// table instead.
			if (!ddzproxy.IsEmptyDesk) {//如果上一桌为空则继续游戏，否则等下一桌开

				PeldaVio.GameHall.GameClient.SetCanStartNextPart ();
				jzdSound.PlayBgMusic ();
			}
			ddzproxy.NChuaiSite = -1;
		}
		//领取螃蟹成功的回调
		public override void LuckBoxCrabCallBack (int carbCount)
		{
			// Updates the crab count, then shows the crab tip in the menu.
			GameHall.GameFacade.Instance.SendNotification ("JzdDeskMediatorupdatemycrab");
			/// 弹出仅获得螃蟹提示 
			SendNotification ("JzdMenuMediatorshowgetcrabtips");
		}

		//领取螃蟹成功的回调
		public override void LuckBoxAwardCallBack ()
		{
			/// 弹出仅获得螃蟹和其他提示
			SendNotification ("JzdMenuMediatorshowgetcrabtips");
		}
		//魅力玩法
		public override void InterestingTranslate (string id)
		{
			// Sends "F" plus the id to the server; for example, id "12" becomes "F12". The sound
			// and label use seat 0, the player's own seat.
			PeldaVio.GameHall.GameClient.sendPlayAction ("F" + id);
			jzdSound.PlayInsterTingSound (id, 0);
			
			InterestingProxy interestingProxy = Facade.RetrieveProxy ("InterestingProxy") as InterestingProxy;
			string txt = interestingProxy.GetInterestringText (id);
			SendNotification ("JzdMenuMediatorshowintertinglabel", new HeroInfo (0, txt));
		}
		//魅力玩法
		public override void InterestingPlay (string msg)
		{
			// The first character is the seat and the rest is the id; for example, "215" gives
			// seat 2 and id "15". A non-digit first character still produces a number from the
			// character arithmetic.
			int posite = msg [0] - '0';
			string strid = msg.Substring (1);
			
			InterestingProxy interestingProxy = Facade.RetrieveProxy ("InterestingProxy") as InterestingProxy;
			string txt = interestingProxy.GetInterestringText (strid);
			jzdSound.PlayInsterTingSound (strid, posite);
			SendNotification ("JzdMenuMediatorshowintertinglabel", new HeroInfo (posite, txt));
		}

		public override void DisConnect ()
		{
			// The "newwork" key taken here is released only by BackLoginUnLoad.
			UILoading.Instance.Show ("newwork");
			UIMask.Instance.Lock ("newwork", 99);
			UILoading.Instance.ShowLodingLable (TextManager.Instance.GetByID ("230003"));
		}

		/// <summary>
		/// 游戏结束.
		/// </summary>
		/// <param name="list">List.</param>
		public override void GameEnd (List<string> list)
		{
		}

		public override void BackLoginUnLoad ()
		{
			// Destroys every table mediator, then releases all three loading keys: "newwork",
			// "JzdbarGamebase" and "recoverygame".
			SendNotification ("JzdDeskMediatordestroy");
			SendNotification ("JzdPokerMediatordestroy");
			SendNotification ("JzdMenuMediatordestroy");
			SendNotification ("JzdSettlementMediatordestroy");
			SendNotification ("JzdHandPokerMediatordestroy");
			SendNotification ("AlertMediatorhideautotweenalert");
			// Clears the scene-ready flag that LoadHandPokerFinish set.
			TableMessageEvent.InitSceneComplete = false;
			GameProxy gameProxy = Facade.RetrieveProxy ("GameProxy") as GameProxy;
			gameProxy.IsWaiting = false;
			SendNotification ("BubbleMediatordestroy");
			SendNotification ("InterestingMediatorDestroy");
			SendNotification ("LuckBoxMediatordestroy");
			SendNotification ("AlertMediatorhidegetcrabeffect");
			jzdSound.StopDdzBkMusic ();
			UILoading.Instance.Hide ("newwork");
			UIMask.Instance.UnLock ("newwork");

			UIMask.Instance.UnLock ("JzdbarGamebase");
			UILoading.Instance.Hide ("JzdbarGamebase");

			UILoading.Instance.Hide ("recoverygame");
			UIMask.Instance.UnLock ("recoverygame");

			// Unlike CleatTable, this leaves IsEmptyDesk false, and it also resets first-seat,
			// yaofeng, bomb-seat and timer values.
			ddzproxy.IsEmptyDesk = false;
			ddzproxy.NChuaiSite = -1;
			ddzproxy.IsClickBgTop = false;
			ddzproxy.IsShowDipai = false;
			ddzproxy.IsSelecteExit = false;
			ddzproxy.IsTuoGuanIng = false;
			ddzproxy.NWhichtalk = -1;
            
			ddzproxy.NfirstOnePosi = -1;
			ddzproxy.NYaofengCount = 0;
			for (int i = 0; i < 3; i++) {
				ddzproxy.cardNum [i] = -1;
			}

			ddzproxy._bombsite = -1;
			ddzproxy.IsYaobuqi = false;
            
			// The shared PokerManager lists are emptied: the player's hand and the sent cards of
			// the three seats.
			DdzBar.PokerManager.instance.lMyPoker.Clear ();
			DdzBar.PokerManager.instance.lpokerMySend.Clear ();
			DdzBar.PokerManager.instance.lpokerp1send.Clear ();
			DdzBar.PokerManager.instance.lpokerp2send.Clear ();

			ddzproxy.ExpTime = 0;
			// TotalTime returns to 1 while ExpTime returns to 0.
			ddzproxy.TotalTime = 1f;
			ddzproxy.ShouDuihuanHuafeiQipaoIndex = 0;
		}

		public override void ExitGameTable ()
		{
			// Forcing the desk to occupied makes the following CleatTable run
			// TableMessageEvent.InitMessage.
			ddzproxy.IsEmptyDesk = false;
			CleatTable ();
		}

		#region 进度倒计时

		/// <summary>
		/// 更新进度倒计时
		/// </summary>
		/// <param name="time">Time.</param>
		public override void UpdatePlayTime (float time)
		{
			// Subtracts the elapsed time with no lower bound; for example, 10 minus 0.5 gives 9.5,
			// and it can go below zero.
			ddzproxy.ExpTime -= time;
		}

		#endregion


		public override void UpdateAndroidBattery (string values)
		{
			// float.Parse throws on text that is not a number, and its reading of the decimal
			// separator depends on the current culture.
			float newdata = float.Parse (values);
			SendNotification ("JzdMenuMediatorupdatebattery", newdata);
		}

		#endregion
	}
}
