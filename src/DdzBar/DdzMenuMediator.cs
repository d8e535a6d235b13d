/*
 * Connects a card-table menu view to the PureMVC notification system in both directions. Button
 * events raised by the view reach Function, Functionnomal and the other handlers. These turn them
 * into action strings for GameClient.sendPlayAction, flag changes on the shared DdzDeskProxy, or
 * notifications to other mediators. Incoming notifications go through HandleNotification, which
 * maps each name to one view call and casts the body as needed. The view is created lazily by Init
 * when LOAD arrives while the base class is waiting, and DESTROY tears it down and clears it.
 */
using System;
using PureMVC.Patterns;
using GameHall;
using System.Collections.Generic;
using StrDictionary = System.Collections.Generic.Dictionary<string, string>;
using UnityEngine;
using System.Text;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PureMVC.Interfaces;
using PeldaVio;
using PeldaVio.Comm;

namespace DdzBar
{
	/// <summary>
	/// Mediator for the table menu; it owns the DdzMenuView instance and reads and writes the exit
	/// and top-panel flags kept on DdzDeskProxy.
	/// </summary>
	public class DdzMenuMediator : MediatorBase
	{
#region 字段定义

		/// <summary>
		/// Shared desk state; this mediator flips IsSelecteExit and IsClickBgTop on it and reads
		/// IsShowDipai.
		/// </summary>
		DdzDeskProxy ddzproxy = null;
		int index = 0;
		/// <summary>
		/// Time.time of the last exit-after-round tip; it starts at 0, so the first tip can appear
		/// once more than 3 seconds of game time have passed.
		/// </summary>
		float currentTime = 0.0f;
		/// <summary>
		/// Delay in seconds passed to TableMessageEvent.SetMessageDelayTime before most play
		/// actions and before sending the chosen cards.
		/// </summary>
		float delaytime = 0.25f;

#endregion

#region 数据定义
		#region 命令
		public const string NAME = "DdzMenuMediator";
		/// <summary>
		/// Mediator加载命令
		/// </summary>
		public const string LOAD = NAME + "load";
		/// <summary>
		/// Mediator显示命令
		/// </summary>
		public const string SHOW = NAME + "show";
		/// <summary>
		/// Mediator关闭命令
		/// </summary>
		public const string CLOSE = NAME + "close";
		/// <summary>
		/// Mediator隐藏命令
		/// </summary>
		public const string HIDE = NAME + "hide";
		/// <summary>
		/// Mediator销毁命令
		/// </summary>		
		public const string DESTROY = NAME + "destroy";
		/// <summary>
		/// 更新底分文本
		/// </summary>
		public const string UPDATEDIFEN = NAME + "updatedifen";
		/// <summary>
		/// 更新倍数文本显示
		/// </summary>
		public const string UPDATEBEISHU = NAME + "updatebeishu";
		/// <summary>
		/// 显示斗地主叫分按钮
		/// </summary>
		public const string SHOWJIAOFENBUTTON = NAME + "show jiaofen button";
		/// <summary>
		/// 隐藏斗地主叫分按钮
		/// </summary>
		public const string HIDEJIAOFENBUTTON = NAME + "hide jiaofen button";
		/// <summary>
		/// 显示踹按钮
		/// </summary>
		public const string SHOWCHUAIBUTTON = NAME + "show chuai button";
		/// <summary>
		/// 隐藏踹按钮
		/// </summary>
		public const string HIDECHUAIBUTTON = NAME + "hide chuai button";
		/// <summary>
		/// 显示反踹按钮
		/// </summary>
		public const string SHOWFANCHUAIBUTTON = NAME + "show fan chuai button";
		/// <summary>
		/// 隐藏反踹按钮
		/// </summary>
		public const string HIDEFANCHUAIBUTTON = NAME + "hide fan chuai button";
		/// <summary>
		/// 显示简单介绍用户状态
		/// </summary>
		public const string SHOWUSERCALLTEXTLABEL = NAME + "showusercalltextlabel";
		/// <summary>
		/// 显示出牌按钮
		/// </summary>
		public const string SHOWCHUPAIBUTTONS = NAME + "showchupaibuttons";
		/// <summary>
		/// 隐藏出牌按钮
		/// </summary>
		public const string HIDECHUPAIBUTTONS = NAME + "hidechupaibuttons";
		/// <summary>
		/// 显示要不起按钮
		/// </summary>
		public const string SHOWYAPBUQIBTN = NAME + "showyapbuqibtn";
		/// <summary>
		/// 隐藏要不起按钮
		/// </summary>
		public const string HIDEYAOBUQIBTN = NAME + "HIDEYAOBUQIBTN";
		/// <summary>
		/// 设置踹或者反踹标签的显示或者隐藏
		/// </summary>
		public const string SHOWCHUAIORFANCHUAILABEL = NAME + "showchuaiorfanchuailabel";
		/// <summary>
		/// 显示倒计时相关
		/// </summary>
		public const string SHOWTIMECLOCK = NAME + "showtimeclock";
		/// <summary>
		/// 设置是否出现退出按钮或者隐藏
		/// </summary>
		public const string SETBUTTONEXITTOGGLEACTIVE = NAME + "setbuttonexittoggleactive";
		/// <summary>
		/// 显示或者隐藏取消托管按钮
		/// </summary>
		public const string SHOWORHIDECANCERTUOGUAN = NAME + "showorhidecancertuoguan";
		/// <summary>
		/// 显示或者隐藏取消等待中
		/// </summary>
		public const string SHOWWAITTING = NAME + "showwaitting";
		/// <summary>
		/// 设置退出按钮状态
		/// </summary>
		public const string SETBTNTOGGLEEXITSTATE = NAME + "setbtntoggleexitstate";
		/// <summary>
		/// 设置顶部信息是否返回或者激活
		/// </summary>
		public const string SETTOPINFOACTIVE = NAME + "settopinfoactive";
		/// <summary>
		/// 显示互动喊话
		/// </summary>
		public const string SHOWINTERTINGLABEL = NAME + "showintertinglabel";
		/// <summary>
		/// 显示打开宝箱成功获得奖励提示
		/// </summary>
		public const string SHOWGETAWARDTIPSBYOPENBOX = NAME + "showgetcrabtips";
		/// <summary>
		/// 设置出牌按钮状态
		/// </summary>
		public const string SETBTNCHUPAIALPHA = NAME + "setbtnchupaialpha";
		/// <summary>
		/// 更新电量
		/// </summary>
		public const string UPDATEBATTERY = NAME + "updatebattery";
		/// <summary>
		/// 显示空位置按钮
		/// </summary>
		public const string SHOWEMPTYDESKMENS = NAME + "showemptydeskmens";
		/// <summary>
		/// 设置退出按钮状态
		/// </summary>
		public const string SETBTNEXITATENDENABLE = NAME + "setbtnexitatendenable";
		/// <summary>
		/// 发送扑克数据
		/// </summary>
		public const string SENDPOKERS = NAME + "SendPokers";

		/// <summary>
		/// 设置退出按钮状态(比赛)
		/// </summary>
		public const string SETBTNEXITBISAI = NAME + "setbtnexitbisai";
		/// <summary>
		/// 设置退出按钮激活与否(比赛)
		/// </summary>
		public const string SETBTNEXITBISAIENABLE = NAME + "setbtnexitbisaienable";
		/// <summary>
		/// 设置比赛排行按钮状态
		/// </summary>
		public const string SETBTNRANKINGSTATE = NAME + "setbtnrankingstate";
		/// <summary>
		/// 设置比赛排行按钮是否出现
		/// </summary>
		public const string SETBTNRANKINGACTIVE = NAME + "setbtnrankingactive";
		#endregion
#endregion

		/// <summary>
		/// 菜单界面中介类
		/// </summary>
		public DdzMenuMediator()
			: base(NAME)
		{
			// The proxy is looked up only once, here, so DdzDeskProxy must already be registered
			// with the facade when this mediator is constructed.
			ddzproxy = Facade.RetrieveProxy(DdzDeskProxy.NAME) as DdzDeskProxy;
		}
		public override void OnRegister()
		{
			base.OnRegister();
		}
		public override void Init()
		{
			// Builds the view from the menu UI asset and subscribes the seven view events;
			// OnRemove must unsubscribe the same seven.
			ViewComponent = new DdzMenuView(AssetsManager.Instance.GetUIAsset(UILib.Ddzmenu));
			ViewComponent.loadFinish += LoadFinish;
			ViewComponent.function += Function;
			ViewComponent.btnbacktolobby += BtnBackToLobby;
			ViewComponent.btnstartgame += BtnStartGame;
			ViewComponent.functionnomal += Functionnomal;
			ViewComponent.functionTuoguan += FunctionTuoguan;
			ViewComponent.onPressRanking += OnPressRanking;
			ViewComponent.Show();
		}

		/// <summary>
		/// Unsubscribes every handler added in Init. After DESTROY (which clears ViewComponent)
		/// there is nothing left to unsubscribe.
		/// </summary>
		public override void OnRemove()
		{
			if (ViewComponent != null)
			{
				ViewComponent.loadFinish -= LoadFinish;
				ViewComponent.function -= Function;
				ViewComponent.btnbacktolobby -= BtnBackToLobby;
				ViewComponent.btnstartgame -= BtnStartGame;
				ViewComponent.functionnomal -= Functionnomal;
				ViewComponent.functionTuoguan -= FunctionTuoguan;
				ViewComponent.onPressRanking -= OnPressRanking;
			}
			base.OnRemove();
		}

		/// <summary>
		/// 按下排行按钮
		/// </summary>
		/// <param name="pressed"></param>
		void OnPressRanking(bool pressed){
			if(pressed){
				SendNotification("ChampinShipRankingMediatorshowchampinshipranking");
			}
			else{
				SendNotification("ChampinShipRankingMediatorcloseranking");
			}
		}

		void FunctionTuoguan()
		{
			// Sends the "Q" action immediately, without setting a message delay, unlike most
			// actions in Function.
			GameClient.sendPlayAction("Q");
		}

		/// <summary>
		/// Only press events (isprsss true) are handled, so release events for these buttons do
		/// nothing.
		/// </summary>
		void Functionnomal(string name, bool isprsss)
		{
			if (isprsss)
			{
				switch (name)
				{
					//离开游戏
					case "btnexittogol":
						// Each press toggles the exit-after-round choice, then mirrors it to the
						// view toggle and to GameClient so all three agree.
						if (ddzproxy.IsSelecteExit)
						{
							ddzproxy.IsSelecteExit = false;
						}
						else
						{
							ddzproxy.IsSelecteExit = true;
						}
						ViewComponent.SetBtnToogleExitState(ddzproxy.IsSelecteExit);
						GameClient.SetExitAfterPartEnd(ddzproxy.IsSelecteExit);
						// The tip is shown only when turning the option on and at most once every
						// 3 seconds; for example, on at t=10 shows it, and off then on again at
						// t=12 does not because 12-10 is under 3, while on at t=14 shows it.
						if (ddzproxy.IsSelecteExit == true && Time.time - currentTime > 3.0f)
						{
							currentTime = Time.time;
							string tips = TextManager.Instance.GetByID("240005");
							SendNotification("deal auto tween alert", new AlertTweenInfo(tips, 2.0f, MsgType.Nomal));
						}
						break;
					//显示或者隐藏上下面板栏目
					case "bg":
						// Toggles the top info bar and the top base-card area in opposite
						// directions; if IsShowDipai is false, the two later sends override this
						// so the info bar stays on and the base-card area stays off.
						ddzproxy.IsClickBgTop = !ddzproxy.IsClickBgTop;
						SendNotification(SETTOPINFOACTIVE, ddzproxy.IsClickBgTop);
						SendNotification("DdzPokerMediatorsettopdipaiactive", !ddzproxy.IsClickBgTop);
						if (ddzproxy.IsShowDipai == false)
						{
							SendNotification(SETTOPINFOACTIVE, true);
							SendNotification("DdzPokerMediatorsettopdipaiactive", false);
						}
						break;
					//退出游戏请求
					case "btnExitGame":
						// Opens a confirm dialog whose cancel button calls CancerExit and whose
						// confirm button calls ConfirmExit, with the buttons colored green and
						// red.
						SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"),
						TextManager.Instance.GetByID("2301113"), TextManager.Instance.GetByID("2301118"),
						TextManager.Instance.GetByID("2301117"), CancerExit, ConfirmExit, BtnColor.green, BtnColor.red, true));
						break;
				}
			}
		}

		/// <summary>
		/// 取消退出比赛
		/// </summary>
		void CancerExit()
		{

		}

		/// <summary>
		/// 确认退出比赛
		/// </summary>
		void ConfirmExit()
		{
			// Gives up only when a current match room exists, using the match_id of the room's
			// current match, and then asks for the give-up mask to be shown.
			MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
			if(room!=null){
				room.ClickMatchGiveUp(room.GetCurChampMatchObj().match_id);
				SendNotification("top price match giveup mask",true);
			}
		}

		void BtnBackToLobby()
		{
			SendNotification("back lobby");
		}

		void BtnStartGame()
		{
			// Sends the sit-down request, then shows the waiting text and makes the exit toggle
			// visible and enabled.
			XDataMessage.click_site_down();
			SendNotification(SHOWWAITTING, "  新桌匹配中...");
			SendNotification(SETBUTTONEXITTOGGLEACTIVE, true);
			SendNotification(SETBTNEXITATENDENABLE,true);
		}


		/// <summary>
		/// Maps each view button name to a fixed action string; unknown names fall through to
		/// default and send nothing.
		/// </summary>
		void Function(string name)
		{
			switch (name)
			{
				case "btnone":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I01");
					break;
				case "btntwo":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I02");
					break;
				case "btnthree":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I03");
					break;
				case "btnnocall":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I00");
					break;
				// btnbuchu and btnyaobuqi send the same "K" action.
				case "btnbuchu":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("K");
					break;
				// The hint request is the only button here that does not set the message delay
				// first.
				case "btntishi":
					GameClient.sendPlayAction("P");
					break;
				// Playing cards goes through SendPoker, which sets the delay only if it actually
				// sends something.
				case "btnchupai":
					SendPoker();
					break;
				case "btnyaobuqi":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("K");
					break;
				case "btnchuai":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I11");
					break;
				case "btncmeishi":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I10");
					break;
				case "btnfanchuai":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I21");
					break;
				case "btnfmeishi":
					TableMessageEvent.SetMessageDelayTime(delaytime);
					GameClient.sendPlayAction("I20");
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Each name listed here has a matching case in HandleNotification, so a new notification
		/// constant must be added in both places.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			List<string> interests = new List<string>();
			interests.Add(SHOW);
			interests.Add(LOAD);
			interests.Add(CLOSE);
			interests.Add(DESTROY);
			interests.Add(HIDE);
			interests.Add(UPDATEDIFEN);
			interests.Add(UPDATEBEISHU);
			interests.Add(SHOWJIAOFENBUTTON);
			interests.Add(HIDEJIAOFENBUTTON);
			interests.Add(SHOWCHUAIBUTTON);
			interests.Add(HIDECHUAIBUTTON);
			interests.Add(SHOWFANCHUAIBUTTON);
			interests.Add(HIDEFANCHUAIBUTTON);
			interests.Add(SHOWUSERCALLTEXTLABEL);
			interests.Add(SHOWCHUPAIBUTTONS);
			interests.Add(SETBTNCHUPAIALPHA);
			interests.Add(HIDECHUPAIBUTTONS);
			interests.Add(SHOWYAPBUQIBTN);
			interests.Add(HIDEYAOBUQIBTN);
			interests.Add(SHOWCHUAIORFANCHUAILABEL);
			interests.Add(SHOWTIMECLOCK);
			interests.Add(SETBUTTONEXITTOGGLEACTIVE);
			interests.Add(SHOWORHIDECANCERTUOGUAN);
			interests.Add(SHOWWAITTING);
			interests.Add(SETBTNTOGGLEEXITSTATE);
			interests.Add(SETTOPINFOACTIVE);
			interests.Add(SHOWINTERTINGLABEL);
			interests.Add(SHOWGETAWARDTIPSBYOPENBOX);
			interests.Add(UPDATEBATTERY);
			interests.Add(SHOWEMPTYDESKMENS);
			interests.Add(SETBTNEXITATENDENABLE);
			interests.Add(SENDPOKERS);
			interests.Add(SETBTNEXITBISAI);
			interests.Add(SETBTNRANKINGSTATE);
			interests.Add(SETBTNRANKINGACTIVE);
			interests.Add(SETBTNEXITBISAIENABLE);
			return interests;
		}

		public override void HandleNotification(INotification notification)
		{
			// While the inherited waiting flag is set, notifications are queued with Enqueue
			// instead of handled; a LOAD that arrives with no view first creates it through Init,
			// then is queued as well.
			if (waiting)
			{
				if (notification.Name.Equals(LOAD) && ViewComponent == null)
				{
					Init();
				}
				Enqueue(notification);
				return;
			}
			switch (notification.Name)
			{
				// After the view exists, LOAD calls Show(false) and SHOW calls Show(true); CLOSE
				// is accepted but does nothing.
				case LOAD:
					ViewComponent.Show(false);
					break;
				case SHOW:
					ViewComponent.Show(true);
					break;
				case CLOSE:
					break;
				case HIDE:
					ViewComponent.Hide();
					break;
				case DESTROY:
					Exit();
					break;
				case UPDATEDIFEN:
					ViewComponent.UpdateDifen(notification.Body.ToString());
					break;
				case UPDATEBEISHU:
					ViewComponent.Updatebeishu(notification.Body.ToString());
					break;
				case SHOWJIAOFENBUTTON:
					ViewComponent.ShowJiaofenButton(notification.Body.ToString());
					break;
				case HIDEJIAOFENBUTTON:
					ViewComponent.SetJiaofenButtonHide();
					break;
				case SHOWCHUAIBUTTON:
					ViewComponent.ShowchuaiButton();
					break;
				case HIDECHUAIBUTTON:
					ViewComponent.SetChuaiButtonHide();
					break;
				case SHOWFANCHUAIBUTTON:
					ViewComponent.ShowFanchuaiButton();
					break;
				case HIDEFANCHUAIBUTTON:
					ViewComponent.SetFanChuaiButtonHide();
					break;
				case SHOWUSERCALLTEXTLABEL:
					// Bodies are cast directly, so each sender must box the exact type expected
					// here (bool, int, float, TextInfo, TimeInfo or HeroInfo); for example, a
					// boxed double sent to UPDATEBATTERY fails the float unboxing.
					ViewComponent.ShowUserTurnlabel((TextInfo)notification.Body);
					break;
				case SHOWCHUPAIBUTTONS:
					ViewComponent.ShowChupaiButton((bool)notification.Body);
					break;
				case HIDECHUPAIBUTTONS:
					ViewComponent.SetChupaiButtonHide();
					break;
				case SHOWYAPBUQIBTN:
					ViewComponent.ShowYaobuqiBtn();
					break;
				case HIDEYAOBUQIBTN:
					ViewComponent.SetYaoBuQiBtnHide();
					break;
				case SHOWCHUAIORFANCHUAILABEL:
					ViewComponent.SetChuaiOrFanchuailabel((int)notification.Body);
					break;
				case SHOWTIMECLOCK:
					ViewComponent.ShowTimeBySite((TimeInfo)notification.Body);
					break;
				case SETBUTTONEXITTOGGLEACTIVE:
					ViewComponent.ShowExitToggleButton((bool)notification.Body);
					break;
				case SHOWORHIDECANCERTUOGUAN:
					ViewComponent.ShowOrHideTuoGuan((bool)notification.Body);
					break;
				case SHOWWAITTING:
					ViewComponent.ShowWaiting(notification.Body.ToString());
					break;
				case SETBTNTOGGLEEXITSTATE:
					ViewComponent.SetBtnToogleExitState((bool)notification.Body);
					break;
				case SETTOPINFOACTIVE:
					ViewComponent.SetTopInfoActive((bool)notification.Body);
					break;
				case SHOWINTERTINGLABEL:
					ViewComponent.ShowInstertingTalk((HeroInfo)notification.Body);
					break;
				case SHOWGETAWARDTIPSBYOPENBOX:
					ViewComponent.ShowGetAwardTips();
					break;
				case SETBTNCHUPAIALPHA:
					ViewComponent.SetBtnChupaiState((bool)notification.Body);
					break;
				case UPDATEBATTERY:
					ViewComponent.UpdateBatterty((float)notification.Body);
					break;
				case SHOWEMPTYDESKMENS:
					ViewComponent.ShowEmptyDeskBtn((bool)notification.Body);
					break;
				case SETBTNEXITATENDENABLE:
					ViewComponent.SetbtnExitToogleEnable((bool)notification.Body);
					break;
				case SENDPOKERS:
					SendPoker();
					break;
				case SETBTNEXITBISAI:
					ViewComponent.SetBtnExitBiSaiActive((bool)notification.Body);
					break;
				case SETBTNRANKINGSTATE:
					// These last three cases check for a missing view before calling it.
					if(ViewComponent!=null){
						ViewComponent.SetBtnRankIngState((bool)notification.Body);
					}

					break;
				case SETBTNRANKINGACTIVE:
					if(ViewComponent!=null){
						ViewComponent.SetBtnRankIngActive((bool)notification.Body);
					}

					break;
				case SETBTNEXITBISAIENABLE:
					if(ViewComponent!=null){
						ViewComponent.SetBtnExitBiSaiState((bool)notification.Body);
					}

					break;
				default:
					break;
			}
		}

		public DdzMenuView ViewComponent
		{
			// Typed view over the base class's m_viewComponent; Exit sets it to null after
			// destroying the view.
			get { return (DdzMenuView)m_viewComponent; }
			set { m_viewComponent = value; }
		}

		void Exit()
		{
			if (ViewComponent != null)
			{
				// Stops both the time updates and the clock updates before Destroy, then clears
				// the reference so OnRemove skips the unsubscribes.
				ViewComponent.StopUpdateTime();
				ViewComponent.StopUpdateClock();
				ViewComponent.Destroy();
				ViewComponent = null;
			}
		}

		/// <summary>
		/// Builds one action string: "K" followed by the selected cards from PokerManager joined
		/// with commas, so selected cards "a" and "b" give "Ka,b".
		/// </summary>
		void SendPoker()
		{
			StringBuilder buf = new StringBuilder(80);
			buf.Append('K');
			List<string> cards = PokerManager.instance.GetSendPokes();
			if (cards != null && cards.Count > 0)
			{
				foreach (string str in cards)
				{
					// The length check puts a comma before every card except the first, because
					// only the leading "K" is in the buffer when the first card is added.
					if (buf.Length > 1)
					{
						buf.Append(',');
					}
					buf.Append(str);
				}
			}

			// With no cards selected the buffer holds only "K", so nothing is sent; this differs
			// from btnbuchu, which sends a bare "K".
			if (buf.Length > 1)
			{
				TableMessageEvent.SetMessageDelayTime(delaytime);
				GameClient.sendPlayAction(buf.ToString());
			}
		}
	}
}
