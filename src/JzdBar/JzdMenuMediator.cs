/*
 * Connects the Jzd desk menu view to PureMVC notifications and to the game client. Init builds the
 * view from a UI asset and subscribes handlers to its button events. The handlers either turn a
 * click into a play-action string sent through GameClient, or send notifications to this and other
 * mediators. HandleNotification routes every name returned by ListNotificationInterests to a view
 * method, casting the body to the type that method needs. While the base waiting flag is set,
 * notifications go to Enqueue instead. DESTROY tears down and nulls the view, after which OnRemove
 * skips unsubscribing.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Text;

using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PeldaVio.Comm; 
using GameHall;
using DdzBar;

namespace JzdBar {
    /// <summary>
    /// waiting, Enqueue and m_viewComponent are not declared here and come from MediatorBase.
    /// </summary>
    public class JzdMenuMediator : MediatorBase {
        /// <summary>
        /// new hides the base NAME. Every notification name below is this prefix plus a suffix, so
        /// LOAD is "JzdMenuMediatorload".
        /// </summary>
        public new const string NAME = "JzdMenuMediator";

        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME+"destroy";

        //更新低分
        public const string UPDATEDIFEN = NAME + "updatedifen";
        //更新倍数
        public const string UPDATEBEISHU = NAME + "updatebeishu";
        //显示饶分按钮
        public const string SHOWJIAOFENBUTTON = NAME + "show jiaofen button";
        //隐藏饶分按钮
        public const string HIDEJIAOFENBUTTON = NAME + "hide jiaofen button";

        //显示抢按钮
        public const string SHOWCHUAIBUTTON = NAME + "show chuai button";
        //隐藏抢按钮
        public const string HIDECHUAIBUTTON = NAME + "hide chuai button";

        /// <summary>
        /// Fan chuai show/hide names are listed and dispatched like the other show/hide pairs,
        /// though they have no comment.
        /// </summary>
        public const string SHOWFANCHUAIBUTTON = NAME + "show fan chuai button";
        public const string HIDEFANCHUAIBUTTON = NAME + "hide fan chuai button";
        
        //更新当前玩家叫分,不出显示其他
        public const string SHOWUSERCALLTEXTLABEL = NAME + "showusercalltextlabel";

        //显示出牌和提示按钮
        public const string SHOWCHUPAIBUTTONS = NAME + "showchupaibuttons";
        //隐藏出牌和提示按钮
        public const string HIDECHUPAIBUTTONS = NAME + "hidechupaibuttons";

        //显示要不起按钮
        public const string SHOWYAPBUQIBTN = NAME + "showyapbuqibtn";
        //隐藏要不起按钮
        public const string HIDEYAOBUQIBTN = NAME + "HIDEYAOBUQIBTN";

        //更新抢的倍数
        public const string SHOWCHUAIORFANCHUAILABEL = NAME + "showchuaiorfanchuailabel";
        //更新倒计时显示
        public const string SHOWTIMECLOCK = NAME + "showtimeclock";
        // 控制退牌场开关按纽
        public const string SETBUTTONEXITTOGGLEACTIVE = NAME + "setbuttonexittoggleactive";
        //显示取消托管和托管
        public const string SHOWORHIDECANCERTUOGUAN = NAME + "showorhidecancertuoguan";
        //显示等待
        public const string SHOWWAITTING = NAME + "showwaitting";
        /// <summary>
        /// Body is a bool that sets the exit toggle's look, the same call Functionnomal makes
        /// directly after a press.
        /// </summary>
        public const string SETBTNTOGGLEEXITSTATE = NAME + "setbtntoggleexitstate";
        //激活隐藏底牌背景
        public const string SETTOPINFOACTIVE = NAME + "settopinfoactive";
        //显示插话
        public const string SHOWINTERTINGLABEL = NAME + "showintertinglabel";

        //显示获得宝箱提示
        public const string SHOWGETAWARDTIPSBYOPENBOX = NAME + "showgetcrabtips";

        //设置出牌可点击状态
        public const string SETBTNCHUPAIALPHA = NAME + "setbtnchupaialpha";

        /// <summary>
        /// The body must be a boxed float, because HandleNotification unboxes with (float) and a
        /// boxed double or int there throws InvalidCastException.
        /// </summary>
        public const string UPDATEBATTERY = NAME + "updatebattery";
        //show empty desk
        public const string SHOWEMPTYDESKMENS = NAME + "showemptydeskmens";

        /// <summary>
        /// Enables or disables the exit toggle from a bool body. BtnStartGame sends it with true.
        /// </summary>
        public const string SETBTNEXITATENDENABLE = NAME+"setbtnexitatendenable";

        /// <summary>
        /// Shows or hides the match exit button from a bool body.
        /// </summary>
        public const string SETBTNEXITBISAI = NAME+"setbtnexitbisai";

        /// <summary>
        /// Lets other code trigger the same card send as pressing btnchupai. It does not touch the
        /// view.
        /// </summary>
        public const string SENDPOKERS = NAME+"SendPokers";
        /// <summary>
        /// These two ranking names and SETBTNEXITBISAIENABLE are the only cases that check the view
        /// for null before using it.
        /// </summary>
        public const string SETBTNRANKINGSTATE = NAME + "setbtnrankingstate";
        public const string SETBTNRANKINGACTIVE = NAME + "setbtnrankingactive";

        public const string SETBTNEXITBISAIENABLE = NAME + "setbtnexitbisaienable";

        /// <summary>
        /// Fetched once in the constructor by the registered name "JzdDeskProxy". If no proxy of
        /// that type is registered, as yields null, and the exit toggle and bg handlers would
        /// throw.
        /// </summary>
        private JzdDeskProxy ddzproxy;
        
        private int index; //useless

        /// <summary>
        /// Delay in seconds given to TableMessageEvent.SetMessageDelayTime before most play actions
        /// are sent.
        /// </summary>
        private float delaytime = 0.25f;
        
        /// <summary>
        /// Time.time of the last exit-tip alert. It starts at 0, so the first tip needs more than 3
        /// seconds of game time.
        /// </summary>
        private float currentTime;
        /// <summary>
        /// The proxy lookup happens here, so JzdDeskProxy must be registered before this mediator
        /// is constructed.
        /// </summary>
        public JzdMenuMediator() : base(NAME)
        {
            ddzproxy = Facade.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// Creates the view from the Ddzmenu asset and subscribes seven handlers. Each is removed
        /// again in OnRemove. HandleNotification calls this when LOAD arrives during waiting with
        /// no view.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new JzdMenuView(AssetsManager.Instance.GetUIAsset(UILib.Ddzmenu));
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
        /// Unsubscribes from ViewComponent only when it still exists, since DESTROY may have
        /// already cleared the view.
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
        
        //排行榜按着
        private void OnPressRanking(bool pressed)
        {
            // Press opens and release closes the ranking, through notification names handled by
            // another mediator.
            if (pressed)
            {
                SendNotification("ChampinShipRankingMediatorshowchampinshipranking");
            }
            else
            {
                SendNotification("ChampinShipRankingMediatorcloseranking");
            }
        }

        //点击取消托管按钮
        private void FunctionTuoguan()
        {
            // Sends "Q" on every click, whatever the current tuoguan state.
            GameClient.sendPlayAction("Q");
        }

        /// <summary>
        /// Acts only on press (isprsss true); releases fall through and do nothing. Unknown names
        /// are ignored.
        /// </summary>
        private void Functionnomal(string name, bool isprsss)
        {
            if (isprsss)
            {
                switch (name)
                {
                    case "btnexittogol":
                        // Flips IsSelecteExit. The view is updated before the server is told the
                        // new choice.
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
                        if (ddzproxy.IsSelecteExit)
                        {
                            // Shows the tip at most once per 3 seconds. Selected at t=10, the tip
                            // shows and currentTime becomes 10. Toggled off and on at t=12,
                            // 12-10=2 is not >3, so there is no tip. At t=14, 4>3, so the tip
                            // shows again.
                            if (Time.time - currentTime > 3)
                            {
                                currentTime = Time.time;
                                string strmsg = GameHall.TextManager.Instance.GetByID("240005");
                                SendNotification("deal auto tween alert", new AlertTweenInfo(strmsg, 2f, MsgType.Nomal));
                            }
                        }
                      
                        break;
                    case "bg":
                        // Each bg press flips IsClickBgTop. Top info is shown with the flag, and
                        // the dipai area is shown with its opposite.
                        ddzproxy.IsClickBgTop = !ddzproxy.IsClickBgTop;
                        SendNotification(SETTOPINFOACTIVE, ddzproxy.IsClickBgTop);

                        SendNotification("JzdPokerMediatorsettopdipaiactive", !ddzproxy.IsClickBgTop);
         
                        // When IsShowDipai is false, this overrides the toggle: top info is forced
                        // on and the dipai area off, whatever IsClickBgTop now holds.
                        if (!ddzproxy.IsShowDipai)
                        {
                            SendNotification(SETTOPINFOACTIVE, true);
                            SendNotification("JzdPokerMediatorsettopdipaiactive", false);
                        }
                      
                        break;
                    case "btnExitGame":
                        // Opens a confirm alert built from text IDs. CancerExit is the cancel
                        // callback and does nothing; ConfirmExit is the confirm callback.
                        SendNotification("AlertMediatorshow_message_public", new AlertInfo(GameHall.TextManager.Instance.GetByID("260008"), GameHall.TextManager.Instance.GetByID("2301113"), GameHall.TextManager.Instance.GetByID("2301118"), GameHall.TextManager.Instance.GetByID("2301117"),CancerExit,ConfirmExit,BtnColor.green,BtnColor.red,true ));
                        break;
                }
            }

        }

        #region 弹出框的回调
        //取消退出
        private void CancerExit()
        {

        }

        //确定退出
        private void ConfirmExit()
        {
            // Gives up only when a current match room exists. Otherwise confirming has no effect.
            MatchRoom match = XDataMessage.m_GameClient.curMatchRoom;
            if (match != null)
            {
                // GetCurChampMatchObj's result is dereferenced directly to read match_id.
                match.ClickMatchGiveUp(match.GetCurChampMatchObj().match_id);
                SendNotification("top price match giveup mask", true);
            }
        }
        #endregion
        //返回到大厅
        private void BtnBackToLobby()
        {
             // Leaving the desk is left to whoever handles "back lobby".
             SendNotification("back lobby");
        }

      

      
        //开始游戏匹配
        private void BtnStartGame()
        {
            // The sit-down request goes first. The three notifications that follow come back to
            // this mediator's HandleNotification, or go to Enqueue while waiting.
            XDataMessage.click_site_down();

            SendNotification(SHOWWAITTING, "  新桌匹配中...");
            SendNotification(SETBUTTONEXITTOGGLEACTIVE, true);
          
            SendNotification(SETBTNEXITATENDENABLE,true);    
            
        }

        /// <summary>
        /// Maps a button name to a play-action code. Every case except btntishi and btnchupai first
        /// sets the message delay. Unknown names do nothing.
        /// </summary>
        private void Function(string name)
        {
            switch (name)
            {
                // Score buttons send "I01" to "I03", and btnnocall sends "I00".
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
                // btnbuchu and btnyaobuqi both send a bare "K". That is the same prefix SendPoker
                // uses, with no cards after it.
                case "btnbuchu":
                    TableMessageEvent.SetMessageDelayTime(delaytime);
                    GameClient.sendPlayAction("K");
                    break;
                case "btntishi":
                    GameClient.sendPlayAction("P");
                    break;
                // Delegates to SendPoker, which sends nothing when no cards are selected.
                case "btnchupai":
                    SendPoker();
                    break;
                case "btnyaobuqi":
                    TableMessageEvent.SetMessageDelayTime(delaytime);
                    GameClient.sendPlayAction("K");
                    break;
                // btnchuai and btncmeishi send "I11" and "I10"; btnfanchuai and btnfmeishi send
                // "I21" and "I20".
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
        /// 暴露给外部的接口
        /// </summary>
        //List all notifications this Mediator is interested in.
        //Automatically called by the framework when the mediator 
        //is registered with the view.
        public override IList<string> ListNotificationInterests()
        {            
            // A name missing from this list never reaches HandleNotification, even if it has a
            // case there.
            List<string> arr = new List<string>();
            arr.Add(SHOW);
            arr.Add(LOAD);
            arr.Add(CLOSE);
            arr.Add(DESTROY);
            arr.Add(HIDE);
            arr.Add(UPDATEDIFEN);
            arr.Add(UPDATEBEISHU);
            arr.Add(SHOWJIAOFENBUTTON);
            arr.Add(HIDEJIAOFENBUTTON);
            arr.Add(SHOWCHUAIBUTTON);
            arr.Add(HIDECHUAIBUTTON);
            arr.Add(SHOWFANCHUAIBUTTON);
            arr.Add(HIDEFANCHUAIBUTTON);
            arr.Add(SHOWUSERCALLTEXTLABEL);
            arr.Add(SHOWCHUPAIBUTTONS);
            arr.Add(SETBTNCHUPAIALPHA);
            arr.Add(HIDECHUPAIBUTTONS);
            arr.Add(SHOWYAPBUQIBTN);
            arr.Add(HIDEYAOBUQIBTN);
            arr.Add(SHOWCHUAIORFANCHUAILABEL);
            arr.Add(SHOWTIMECLOCK);
            arr.Add(SETBUTTONEXITTOGGLEACTIVE);
            arr.Add(SHOWORHIDECANCERTUOGUAN);
            arr.Add(SHOWWAITTING);
            arr.Add(SETBTNTOGGLEEXITSTATE);
            arr.Add(SETTOPINFOACTIVE);
            arr.Add(SHOWINTERTINGLABEL);
            arr.Add(SHOWGETAWARDTIPSBYOPENBOX);
            arr.Add(UPDATEBATTERY);
            arr.Add(SHOWEMPTYDESKMENS);
            arr.Add(SETBTNEXITATENDENABLE);
            arr.Add(SENDPOKERS);
            arr.Add(SETBTNEXITBISAI);
            arr.Add(SETBTNRANKINGSTATE);
            arr.Add(SETBTNRANKINGACTIVE);
            
            arr.Add(SETBTNEXITBISAIENABLE);
            return arr;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, every notification is passed to Enqueue and nothing is dispatched.
            if (waiting)
            {
                //加载的优先级比较高
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                // LOAD calls Show(false) and SHOW calls Show(true) on an existing view.
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.Show(true); 
                    break;
                // CLOSE is listed as an interest but does nothing.
                case CLOSE:
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                // After Exit nulls the view, any case here without a null check throws
                // NullReferenceException until a new view is built.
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
                    // Bodies are cast directly. A body of the wrong type throws
                    // InvalidCastException, and a null body for value types throws
                    // NullReferenceException.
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
                    // The body must be a boxed int, the chuai or fan chuai multiple.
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
                case SENDPOKERS :
                    SendPoker();
                    break;
                case SETBTNEXITBISAI :
                    ViewComponent.SetBtnExitBiSaiActive((bool)notification.Body);
                    break;
                case SETBTNRANKINGSTATE :
                    if (ViewComponent != null)
                    {
                        ViewComponent.SetBtnRankIngState((bool) notification.Body);
                    }
                    break;
                case SETBTNRANKINGACTIVE :
                    if (ViewComponent != null)
                    {
                        ViewComponent.SetBtnRankIngActive((bool)notification.Body);
                    }
                    break;
                case SETBTNEXITBISAIENABLE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.SetBtnExitBiSaiState((bool) notification.Body);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Waits 0.2 s, shows the turn label, then waits another 0.2 s before ending.
        /// </summary>
        private IEnumerator ShowLabel(TextInfo tinfo)
        {
            yield return new WaitForSeconds(0.2f);
            ViewComponent.ShowUserTurnlabel(tinfo);
            yield return new WaitForSeconds(0.2f);
        }

        /// <summary>
        /// Typed view over the base m_viewComponent. The getter's cast throws if a different type
        /// is stored. The setter accepts null, which Exit relies on.
        /// </summary>
        public JzdMenuView ViewComponent
        {
            get
            {
                return (JzdMenuView)m_viewComponent;

            }
            set { m_viewComponent = value; }
        }

        static Dictionary<string, int> _KLever;

        static Dictionary<string, int> _KSign;
                                     
        static Dictionary<string, int> _KValue;

        /// <summary>
        /// Stops the time and clock updates before destroying, then nulls the view so OnRemove and
        /// the null-checked cases skip it. A second call does nothing.
        /// </summary>
        private void Exit()
        {
            if (ViewComponent != null)
            {
                ViewComponent.StopUpdateTime();
                ViewComponent.StopUpdateClock();
                ViewComponent.Destroy();
                ViewComponent = null;
            }
        }

        /// <summary>
        /// Builds "K" followed by comma-separated card strings. For selected cards "3" and "4" the
        /// result is "K3,4". With no selection it sends nothing, whereas btnbuchu sends a bare "K".
        /// </summary>
        private void SendPoker()
        {
            StringBuilder sb = new StringBuilder(80);
            sb.Append('K');
            List<string> pokes = PokerManager.instance.GetSendPokes();
            if (pokes != null && pokes.Count > 0)
            {
                foreach (string s in pokes)
                {
                    // Length is 1 while only 'K' is present. So the first card gets no comma and
                    // each later one is preceded by a comma.
                    if (sb.Length > 1)
                    {
                        sb.Append(',');
                    }
                    sb.Append(s);
                }
            }
            // The delay is set only when something will actually be sent.
            if (sb.Length > 1)
            {
                TableMessageEvent.SetMessageDelayTime(delaytime);
                GameClient.sendPlayAction(sb.ToString());
            }
        }
        
    }
}
