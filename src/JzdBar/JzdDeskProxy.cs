/*
 * Turns server command strings for a three-seat card table into PureMVC notifications for the
 * desk, menu, poker, hand-poker and lucky-box mediators, and keeps the round state those handlers
 * share. A round usually flows through DealCommandsPlayeCard (reset and deal),
 * DealCommandsCallScore and DealCommandsShowCallScore (calling, chuai and fan chuai turns),
 * DealCommandsG (fixes the dizhu seat), ShowChupaiButtons and PlayCardS (play turns), then
 * Settlement and SettleMentWithcard; ReCommingGame rebuilds the table from one snapshot string
 * instead. Seat 0 is treated as the local player throughout: only seat 0 gets action buttons, hand
 * updates and the "Q" action. State such as the dizhu seat, first-play seat, per-seat card counts
 * and once-per-round flags lives in fields, so later handlers depend on what earlier ones stored.
 * Timed UI steps run as coroutines started on Main.instance.
 */
using System;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PeldaVio.GameHall;
using DdzBar;


namespace JzdBar
{
    /// <summary>
    /// One instance holds the state for all three seats, so every command of a round must reach the
    /// same instance in the order the server sends them.
    /// </summary>
    public class JzdDeskProxy : Proxy
    {

        /// <summary>
        /// Every seat's count starts at -1, which ReCommingGame treats as unknown and skips when
        /// deciding whether to hide the heitao4 animation.
        /// </summary>
        public JzdDeskProxy() : base(NAME)
        {
            for (int i = 0; i < 3; i++)
            {
                cardNum[i] = -1;
            }

        }

        #region variables
        /// <summary>
        /// Name passed to the base Proxy and used to register and retrieve this proxy.
        /// </summary>
        public const string NAME = "JzdDeskProxy";


        /// <summary>
        /// Seat index 0 to 2, or -1 for none; set by DealCommandsG and ReCommingGame, cleared by
        /// DealCommandsPlayeCard, and read by the chuai logic and by Settlement.
        /// </summary>
        private int _nDizhuSite = -1;
        /// <summary>
        /// Seat that last chose chuai; written in DealCommandsShowCallScore only when a dizhu seat
        /// is already known, and read there later to aim the fan chuai animation from the dizhu
        /// seat at this seat.
        /// </summary>
        private int _nChuaiSite = -1;

        public int NChuaiSite
        {
            get { return _nChuaiSite; }
            set { _nChuaiSite = value; }
        }
 
        /// <summary>
        /// Makes DealCommandsG send the change effect once per round; it is zeroed by both
        /// DealCommandsPlayeCard and Settlement.
        /// </summary>
        private int _nSetHeroHeadCount = 0;



        /// <summary>
        /// Set false on each deal and settlement; otherwise changed only through IsShowDipai.
        /// </summary>
        private bool _isShowDipai = false;
        private bool _isClickBgTop = false;
        private bool _isSelecteExit = false;
        private bool _isEmptyDesk = true;
        /// <summary>
        /// Mirrors the last ShowTuoGuan message and is cleared by Settlement; while true,
        /// ShowChupaiButtons does not show seat 0's play or yaobuqi buttons.
        /// </summary>
        private bool _isTuoGuanIng = false;
        private bool _isGameIng = false;

        /// <summary>
        /// Starts at 1 and is only read or written through TotalTime.
        /// </summary>
        private float _totalTime = 1f;


        public bool IsClickBgTop
        {
            get { return _isClickBgTop; }
            set { _isClickBgTop = value; }
        }


        public bool IsShowDipai
        {
            get { return _isShowDipai; }
            set { _isShowDipai = value; }
        }


        public int NDizhuSite 
        {
            get { return _nDizhuSite; }
            set { _nDizhuSite = value; }
        }


        public bool IsSelecteExit
        {
            get { return _isSelecteExit; }
            set { _isSelecteExit = value; }
        }

        public bool IsEmptyDesk
        {
            get { return _isEmptyDesk; }
            set { _isEmptyDesk = value; }
        }

        public bool IsTuoGuanIng
        {
            get { return _isTuoGuanIng; }
            set { _isTuoGuanIng = value; }
        }

        /// <summary>
        /// The getter ignores the stored value and recomputes it from g_client.isreconn_game on
        /// every read, so a value set here lasts only until the next get: setting true while
        /// isreconn_game is 0 still reads back false.
        /// </summary>
        public bool IsGameIng
        {
            get
            {
                if(ClientMessageEvent.g_client.isreconn_game ==1)
                {
                    _isGameIng = true;
                }
                else
                {
                    _isGameIng = false;                
                }
                return _isGameIng;   
            }
            set
            {
                _isGameIng = value; 
             }
        }

        public float Passtime { get { return _passtime; } set { _passtime = value; } }
        public float TotalTime { get { return _totalTime; } set { _totalTime = value; } }
        public float ExpTime { get { return _expTime; } set { _expTime = value; } }

        private float _passtime;
        private float _expTime;
        /// <summary>
        /// Starts true and is only changed through IsFirstloginGame.
        /// </summary>
        private bool _isFirstloginGame = true;
        public bool IsFirstloginGame { get { return _isFirstloginGame; } set { _isFirstloginGame = value; } }
        /// <summary>
        /// Set on every ShowChupaiButtons call from the turn type digit; it picks the yaobuqi
        /// branch there.
        /// </summary>
        bool _isYaobuqi = false;
        /// <summary>
        /// Cards held per seat, index 0 being the local player; -1 means unknown. DealUpdateCards
        /// sets the counts, while PlayCardS and ShowUserTalk subtract played cards, and reaching 0
        /// on seat 0 triggers the "Q" action.
        /// </summary>
        public int[] cardNum = new int[3];
        /// <summary>
        /// Zeroed on each deal and replaced by the second field of DealCommandsUpdateDifenbeishu.
        /// </summary>
        public int CurDifen = 0;//初始游戏分是0
        /// <summary>
        /// Seat whose turn was last announced, written by DealCommandsCallScore and
        /// ShowChupaiButtons.
        /// </summary>
        int nWhichtalk = -1;
        public bool IsYaobuqi { get { return _isYaobuqi; } set { _isYaobuqi = value; } }
        /// <summary>
        /// Seat announced by ShowNumBerOne, or -1; cleared on deal, in DealCommandsG and in
        /// Settlement. While set, that seat keeps its call label, and it gets the Idle animation
        /// instead of chipai once its count is 0 or less.
        /// </summary>
        int nfirstOnePosi = -1;
        public int NWhichtalk{ get{return nWhichtalk;} set{nWhichtalk=value;}}
        public int NfirstOnePosi { get { return nfirstOnePosi; } set { nfirstOnePosi = value; } }
        /// <summary>
        /// Seat read from the fifth field of a DUI_HONG4 play; ShowChupaiButtons leaves that seat's
        /// played cards on the table when the turn returns to it, and clears them and resets this
        /// to -1 when any other seat's turn comes.
        /// </summary>
        public int _bombsite = -1;
        /// <summary>
        /// Counter that only moves while nfirstOnePosi is 2, in ShowChupaiButtons under tuoguan and
        /// in ShowUserTalk on reconnect; zeroed on deal and settlement.
        /// </summary>
        int _nYaofengCount = 0;
        public int NYaofengCount { get { return _nYaofengCount; } set { _nYaofengCount = value; } }
	    /// <summary>
	    /// Lets ShowChupaiButtons start the heitao4 animation once per round; ReCommingGame sets it
	    /// true when a dizhu seat exists so the animation is not replayed.
	    /// </summary>
	    private bool _isShowHeitao4 = false;
        private bool _isHeiTao4Hide = true; //断线重连服务器发出黑桃4那一家所属权问题；
	    private bool isChuaiBtnShow = false;
	    /// <summary>
	    /// Set true when a DUI_HONG4 play arrives and cleared on each deal.
	    /// </summary>
	    private bool isSendDuiHong4 = false ;
        public bool IsSendDuiHong4
        {
            get { return isSendDuiHong4; }
            set { isSendDuiHong4 = value; }
        }


        /// <summary>
        /// Counts deals since start, and ReCommingGame also bumps it when a dizhu exists; the
        /// huafei popup is activated only while it is 0. Example: first deal sees 0 and shows it,
        /// then becomes 1, so the second deal hides it.
        /// </summary>
        private int shouDuihuanHuafeiQipaoIndex = 0;
        public int ShouDuihuanHuafeiQipaoIndex
        {
            get { return shouDuihuanHuafeiQipaoIndex; }
            set { shouDuihuanHuafeiQipaoIndex = value; }
        }


        #endregion


        //服务器发牌
        public void DealCommandsPlayeCard(string cmd)
        {
            // Per-round fields are cleared before any notification, because the handlers that
            // follow read them.
            _isShowHeitao4 = false;
            nfirstOnePosi = -1;
            _nYaofengCount = 0;
            _isHeiTao4Hide = true;
            isSendDuiHong4 = false;
            _nDizhuSite = -1;
            CurDifen = 0;
            // jCount is the shared counter DealCommandsShowCallScore uses to count zero calls in
            // this round.
            DdzBar.PokerManager.instance.jCount = 0;
            JzdSoundHelper.instance.PlayBgMusic();
            _nSetHeroHeadCount = 0;

            SendNotification("JzdMenuMediatorhidechupaibuttons");//隐藏出牌按钮
            SendNotification("JzdMenuMediatorhide jiaofen button"); //隐藏叫分按钮
            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdDeskMediatorsetnomalhead",i);//重置头像
            }
            SendNotification("JzdDeskMediatorsetbtninstertingactive", true);//胡言乱语按钮按亮
            SendNotification("LuckBoxMediatorsetbtnboxenable", true);          //宝箱开启可用
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);    //兑换话费
            SendNotification("JzdMenuMediatorsetbuttonexittoggleactive", true); //比赛中退出；
            SendNotification("JzdMenuMediatorsetbtnexitatendenable", true);       //3.18 结束退出
            SendNotification("JzdMenuMediatorsetbtnexitbisai",true);               //四人钻石赛；
            // Each seat goes back to Idle with an empty label, its clock stopped using the -1f
            // time the other handlers also send when stopping a clock, and its shine and
            // baojingdeng turned off.
            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.Idle));
                SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(i, -1f, false));
                SendNotification("JzdDeskMediatorshowshineanmition", new DeskInfo(i, false));
                SendNotification("JzdDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }
 

            // Cards left on the table from the previous round are removed from all three seats
            // before new cards are sent.
            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdPokerMediatorclearsendpokerbysite", i);
            }

            SendNotification("JzdHandPokerMediatorclearmyhandpoker");
            SendNotification("JzdPokerMediatorcleardipai");
            SendNotification("JzdHandPokerMediatorsetmypokerbg", true);
            IsShowDipai = false;
            
            string temp = cmd;

            // The deal string is only split on ';' here; the hand mediator receives the whole
            // array and interprets its fields.
            string[] messageArr = temp.Split(';');

            SendNotification("JzdHandPokerMediatorsend poker", messageArr);

            for (int i = 0; i < 3; i++)
			{
                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
			}

            SendNotification("openluckybox", GameHall.LuckyType.Open);       //发牌
            SendNotification("openluckybox", GameHall.LuckyType.Update);     //更新
            // The argument is true only when the counter is 0, so the popup opens on the first
            // deal only.
            SendNotification("LuckBoxMediatorsetduihuafeipopactive", (shouDuihuanHuafeiQipaoIndex == 0));

            shouDuihuanHuafeiQipaoIndex++;

            JzdSoundHelper.instance.PlayEffectSound("07");
   
        }
  


        //服务器发牌阶段返回倍数
        public void DealCommandsUpdateDifenbeishu( string cmd)
        {
            string temp = cmd;
            // Expects "beishu,difen": field 0 updates beishu and field 1 updates difen and
            // CurDifen. Example "2,50" gives CurDifen 50; a non-integer second field makes
            // int.Parse throw before any notification is sent.
            string[] tempArr = temp.Split(',');
            CurDifen = int.Parse(tempArr[1]);
            SendNotification("JzdMenuMediatorupdatedifen", tempArr[1]);
            SendNotification("JzdMenuMediatorupdatebeishu", tempArr[0]);
        }

        //服务器通知叫分
        public  void DealCommandsCallScore(string cmd)
        {

            SendNotification("JzdPokerMediatorshowdipaiback");
            // Subtracting 48 ('0') turns a digit character into its value; the first character
            // picks the mode (0, 1 or 2), the second the seat, and the text after the first comma
            // is the time.
            int nFirstDigit = cmd[0] - 48;//区别叫、踹、翻踹
            int nSecondDigit = cmd[1] - 48;//第2位表示适号
            string[] tempArr = cmd.Split(',');
			float totleTime = float.Parse( tempArr[1]);
			nWhichtalk = nSecondDigit;
			// Seats other than 0 get 3 extra seconds on their clock. Example "01,15" shows 18 for
			// seat 1, while "00,15" shows 15 for seat 0.
			if(nWhichtalk>0)
			{
				totleTime = totleTime + 3f;
			}
            // The shine lights except in mode 1, and the clock's flag is true only in mode 0.
            SendNotification("JzdDeskMediatorshowshineanmition", new DeskInfo(nSecondDigit, nFirstDigit != 1));//叫分光圈亮起来
            SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(nSecondDigit, totleTime, nFirstDigit == 0));//计时闹钟亮起来
            // These four controls are enabled only when the acting seat is not seat 0, so they are
            // off during the local player's own turn.
            SendNotification("JzdDeskMediatorsetbtninstertingactive", nSecondDigit == 0 ? false : true); //胡言乱语互动按钮可用
            SendNotification("LuckBoxMediatorsetbtnboxenable", nSecondDigit == 0 ? false : true);          //叫分：箱子阶段
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", nSecondDigit == 0 ? false : true);    //兑换话费
            SendNotification("JzdMenuMediatorsetbtnexitatendenable", nSecondDigit == 0 ? false : true);       //3.18 
            SendNotification("JzdMenuMediatorhide jiaofen button");              //隐藏叫分按钮
            SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSecondDigit, ""));//清空说话文本
            if (nSecondDigit == 0)
            {
                SendNotification("InterestingMediatorBouncePage");
            }

            // Mode 0: everyone looks at the acting seat, which plays daiji while the others play
            // chipai.
            if (nFirstDigit == 0)
            {
                Main.instance.StartCoroutine(PlayLook(nSecondDigit));
                 if (nSecondDigit == 0)//自己,展示下有几个动作可选择。
                 {
                     // Everything after the two leading digits up to the first comma is passed on
                     // as the choice list. Example "00123,15" sends "123" to the jiaofen buttons.
                     string Jiao = tempArr[0].Substring(2);
					 SendNotification("JzdMenuMediatorshow jiaofen button", Jiao);//显示叫分按钮
					
                 }
                else
                 {
                     SendNotification("JzdMenuMediatorhide jiaofen button"); //其它位置叫分，自己不可用
                }

                for (int i = 0; i < 3; i++)
                {
                    if (i == nSecondDigit)
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.daiji));
                    }
                    else
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                    }
                }



            }
            else if (nFirstDigit == 1)
            {
                SendNotification("JzdMenuMediatorhide jiaofen button"); //隐藏叫分按钮

                for (int i = 0; i < 3; i++)
                {
                    if (i != _nDizhuSite)
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.daiji));
                    }
                    else
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));

                    }
                }

                // Passing -1 makes every seat look at its own position instead of at one seat.
                Main.instance.StartCoroutine(PlayLook(-1));


                if (nSecondDigit == 0)//0位置是自己，自己可操作
                {
                    SendNotification("JzdMenuMediatorshow chuai button");//显示 踹按钮

                }
                else
                {
                    SendNotification("JzdMenuMediatorhide chuai button");//刺隐藏 踹按钮

                }
                SendNotification("JzdMenuMediatorshowchuaiorfanchuailabel", 0);//jzd踹或翻踹图片更新
            }
            else if (nFirstDigit == 2)
            {
                SendNotification("JzdMenuMediatorhide chuai button");
                SendNotification("JzdMenuMediatorhide jiaofen button");
                Main.instance.StartCoroutine(PlayLook(NDizhuSite));

                for (int i = 0; i < 3; i++)
                {
                    if (i != _nDizhuSite)
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));

                    }
                    else
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.daiji));
                    }

                }

                if (nSecondDigit == 0)//0位置是自己，自己可操作
                {
                    SendNotification("JzdMenuMediatorshow fan chuai button");
                }
                else
                {
                    SendNotification("JzdMenuMediatorhide fan chuai button");
                }
                SendNotification("JzdMenuMediatorshowchuaiorfanchuailabel", 1 );//踹或翻踹图片更新
            }

        }

        /// <summary>
        /// Coroutines need a MonoBehaviour host, so callers start this through Main.instance. After
        /// 0.2 s it sends one look per seat, 0.1 s apart, so seats 0, 1 and 2 turn at about 0.3,
        /// 0.4 and 0.5 s; a later call can overlap one still running.
        /// </summary>
        System.Collections.IEnumerator PlayLook(int nPos)
        {
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.1f);

                if (nPos != -1)
                {
                    SendNotification("JzdDeskMediatorplaylookanybody", new HeroInfo(i, nPos));
                }
                else
                {
                    SendNotification("JzdDeskMediatorplaylookanybody", new HeroInfo(i, i));
                }
            }
        }


        /// <summary>
        /// 显示某玩家叫分踹翻踹情况和动画，返回现在叫分踹翻踹什么情况
        /// </summary>
        /// <param name="cmd"></param>
        public void DealCommandsShowCallScore(string cmd)
		{
            // Three digit characters: mode, seat, and choice; the choice indexes the label arrays
            // and becomes part of the sound key.
            int nFirstDigit = cmd[0] - 48;//0是叫，1是踹，2是翻踹
            int nSecondDigit = cmd[1] - 48;
            int nThirdDigit = cmd[2] - 48;

			SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(nSecondDigit, -1f, false));

            // Counts mode-0 announcements with choice 0 this round; once the count exceeds 2,
            // every following mode-0 message sets a 0.25 s delay for the next table messages.
            // Example: three seats each choose 0, and the third brings jCount to 3 and triggers
            // the delay.
            if (nFirstDigit == 0 && nThirdDigit == 0)
            {
                DdzBar.PokerManager.instance.jCount++;
            }
            if (nFirstDigit == 0 && DdzBar.PokerManager.instance.jCount > 2)
            {
                TableMessageEvent.SetMessageDelayTime(0.25f);
            }

            SendNotification("JzdMenuMediatorhide jiaofen button"); //隐藏叫分按钮

            // The disconnection tip is hidden whenever another seat acts, which shows that seat is
            // still responding.
            if (nSecondDigit > 0)
            {
                GameHall.GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");
            }
            switch (nFirstDigit)
            {
                case 0://叫分
                    SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSecondDigit, TextInfo.jiaofen[nThirdDigit]));
                    // The sound key is "0" followed by the choice digit, so a choice of 2 plays
                    // key "02".
                    JzdSoundHelper.instance.PlayHeroSoundEffect(nSecondDigit, "0" + nThirdDigit, HeroAction.Jiaofen);
                    break;
                case 1://踹
                    SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSecondDigit, TextInfo.chuai[nThirdDigit]));
                    SendNotification("JzdDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(nSecondDigit, 0, nThirdDigit == 1));

                    // The chuai animation and the recorded chuai seat need a known dizhu seat;
                    // without one, only the label, icon and sound show.
                    if (nThirdDigit == 1)//踹
                    {
                        if (_nDizhuSite != -1)
                        {
                            SendNotification("JzdDeskMediatorplaychuaianmition", new HeroInfo(nSecondDigit, _nDizhuSite));

                            _nChuaiSite = nSecondDigit;
                        }
                    }

                    if (nThirdDigit == 1)//踹
                    {
                        JzdSoundHelper.instance.PlayHeroSoundEffect(nSecondDigit, "07", HeroAction.Chuai);
                    }
                    else
                    {
                        JzdSoundHelper.instance.PlayHeroSoundEffect(nSecondDigit, "04", HeroAction.Meishi);//没踹的音效
                    }

                    if (nSecondDigit == 0)
                    {
                        SendNotification("JzdMenuMediatorhide chuai button");
                    }

                    break;
                case 2://翻踹
                    SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSecondDigit, TextInfo.fanchuai[nThirdDigit]));
                    SendNotification("JzdDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(nSecondDigit, 1, nThirdDigit == 1));

                    if (nThirdDigit == 1)//1是翻踹
                    {

                        // Uses the chuai seat stored by an earlier mode-1 message; if none was
                        // stored, the fan chuai animation is skipped.
                        if (_nChuaiSite != -1)
                        {
                            SendNotification("JzdDeskMediatorplaychuaianmition", new HeroInfo(_nDizhuSite, _nChuaiSite));
                        }
                    }

                    if (nThirdDigit == 1)//踹
                    {
                        JzdSoundHelper.instance.PlayHeroSoundEffect(nSecondDigit, "08", HeroAction.Fanchuai);//翻踹的音效
                    }
                    else
                    {
                        JzdSoundHelper.instance.PlayHeroSoundEffect(nSecondDigit, "04", HeroAction.Meishi);//没踹的音效
                    }

                    if (nSecondDigit == 0)
                    {
                        SendNotification("JzdMenuMediatorhide fan chuai button");
                    }

                    break;
                default:
                    break;
            }
            // Runs for every mode, including unknown ones; the yaotou animation is switched on
            // only when the choice is 0.
            SendNotification("JzdDeskMediatorshowyaotouanmition", new HeroInfo(nSecondDigit, nThirdDigit == 0));
        }

        /// <summary>
        /// Ignored unless the string contains ';'. Entry 0 is seat 0's card list ("0" meaning
        /// none), later entries are plain counts, and "-1" leaves the previous count. Example
        /// "3,4,5;17;17" gives cardNum {3,17,17}.
        /// </summary>
        public void DealUpdateCards(string cmd)
        {
            string temp = cmd;


            if (!string.IsNullOrEmpty(temp) && temp.Contains(";"))
            {

                string[] everyDeskInfoArr = temp.Split(';');
                for (int i = 0; i < everyDeskInfoArr.Length; i++)
                {
                    if (everyDeskInfoArr[i].ToString() != "-1")
                    {
                        if (i == 0)
                        {
                            if (everyDeskInfoArr[i] == "0")
                            {
                                cardNum[i] = 0;
                            }
                            else
                            {
                                cardNum[i] = everyDeskInfoArr[i].Split(',').Length;
                            }
                            SendNotification("JzdHandPokerMediatorupdatecards", everyDeskInfoArr[i]);
                            SendNotification("JzdHandPokerMediatorsetmypokerbg", true);
                        }
                        else
                        {
                            // 0：玩家手中牌数量;1:玩家手中牌数量;2:玩家手中牌数量;3:玩家手中牌数量
                            cardNum[i] = int.Parse(everyDeskInfoArr[i]);
                            // cardNum uses the entry index, but the desk mediator gets i - 1, so
                            // entries 1 and 2 reach it as 0 and 1.
                            SendNotification("JzdDeskMediatorsetpokernumner", new DeskInfo(i - 1, Convert.ToInt32(everyDeskInfoArr[i])));
                        }
                    }
                }
            }

        }


        public void PlayCardS(string cmd)
        {
            SendNotification("JzdDeskMediatorhideheitao4animation");
            string temp = cmd;
            // The first character is the seat; a one-character message is a pass, and longer ones
            // are "<seat><cards>;<type>;<last>;<action>", with a fifth field for DUI_HONG4.
            int nSite = temp[0] - 48;

            AnmiName anmi = AnmiName.Idle;

            if (nSite == 0)//两个0前提都是时间位置是自己
            {
                SendNotification("JzdHandPokerMediatorrestmypokerposition");//清除掉主角牌的选择状态
                SendNotification("JzdMenuMediatorhidechupaibuttons");
                SendNotification("JzdMenuMediatorHIDEYAOBUQIBTN"); 
            }
            else
            {
                GameHall.GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");//关闭对话气泡
            }

            SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(nSite, -1f, false));

			if(temp.Length == 1)//不出跳到这来
			{
                JzdSoundHelper.instance.PlayCardSound(8, 3, nSite, false);
                SendNotification("JzdDeskMediatorshowyaotouanmition", new HeroInfo(nSite, true));//不出音效放这里
                SendNotification("JzdPokerMediatorclearsendpokerbysite", nSite);
                SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSite, TextInfo.buchu));

                // A passing seat goes Idle only if it is the first-play seat and has no cards
                // left; otherwise it plays chipai.
                if (cardNum[nSite] <= 0 && nSite == nfirstOnePosi)
                {
                    anmi = AnmiName.Idle;
                }
                else
                {
                    anmi = AnmiName.chipai;
                }

                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(nSite, anmi));
				return;
			}
                        
            string[] newTempArr = temp.Split(';');
            int nCardType = int.Parse(newTempArr[1]);
            int nLastDigit = int.Parse(newTempArr[2]);
            int nIsActionStep = int.Parse(newTempArr[3]);
            // The cards are what follows the seat digit in field 0, and their comma count is
            // subtracted from that seat's total. Example "13,4;2;..." removes 2 cards from seat 1.
            string msgPoker = newTempArr[0].Substring(1);

            SendNotification("JzdPokerMediatorshowsendpokers", new PokerInfo(nSite, msgPoker, nCardType));

            string[] msgPokerArr = msgPoker.Split(',');

            cardNum[nSite] -= msgPokerArr.Length;

            if (nCardType == (int)CardType.DUI_HONG4)//出对红4像样出炸弹一样处理
            {
                // Re-splits the message without the seat digit; field 4 is the seat sent with the
                // player seat as "nSite,_bombsite" to the bomb animation, and that seat is
                // remembered for ShowChupaiButtons.
                string[] tempArr = cmd.Substring(1).Split(';');

                isSendDuiHong4 = true;

                _bombsite = int.Parse(tempArr[4]);
                string str = nSite + "," + _bombsite;//告诉打bomb的是从那个位置上生成的;

                SendNotification("JzdPokerMediatorplaygetbombpokeranmition", str);
            }
            else
            {
                // Any other play removes the cards still shown at the first-play seat.
                if (nfirstOnePosi != -1)//把开始的提示不要了"定先手的位置"
                {
                    SendNotification("JzdPokerMediatorclearsendpokerbysite", nfirstOnePosi);
                }
            }


            // The playing seat plays chupai; every other seat plays chipai, unless it is the
            // first-play seat with no cards, which goes Idle.
            for (int i = 0; i < 3; i++)
            {
                if (i != nSite)
                {

                    if (cardNum[i] <= 0 && i == nfirstOnePosi)
                    {
                        anmi = AnmiName.Idle;
                    }
                    else
                    {
                        anmi = AnmiName.chipai;
                    }

                }
                else
                {
                    anmi = AnmiName.chupai;
                }

                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, anmi));
            }


            // Seat 0 refreshes its hand from PokerManager, and when its count reaches exactly 0 it
            // clears the hand and sends the "Q" play action.
            if (nSite == 0)
            {
                PokerManager.instance.UpdateMyHandPokerByMySelf();

                if (cardNum[0] == 0)
                {
                    SendNotification("JzdHandPokerMediatorclearmyhandpoker");
                    SendNotification("JzdHandPokerMediatorsetmypokerbg", false);
                    GameClient.sendPlayAction("Q");
                }
            }

            // The first-play seat keeps its label; any other playing seat has it cleared.
            if (nfirstOnePosi != nSite)
            {
                SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSite, string.Empty));
            }
            // The last two numeric fields pick the sound, and action step 1 is passed as true.
            JzdSoundHelper.instance.PlayCardSound(nCardType, nLastDigit, nSite, nIsActionStep == 1);
        }



        public void ShowChupaiButtons(string cmd)
        {
            //每个人被轮到出牌的时候出牌按钮显示出来
            string temp = cmd;

            // The first digit is the turn type, the second the seat, and the rest is the timeout
            // in seconds.
            int nFirstDigit = temp[0] - 48;//第一位
            int nSecondDigit = temp[1] - 48;//第位表示从哪个位置

            nWhichtalk = nSecondDigit;

            // Values at or above YAOBUQI mean the seat cannot beat the table; YAOBUQI is
            // subtracted so the remainder can be checked against 1 when the play buttons are
            // shown.
            if (nFirstDigit >= (int)CardType.YAOBUQI)
            {
                _isYaobuqi = true;

                nFirstDigit -= (int)CardType.YAOBUQI;
            }
            else
            {
                _isYaobuqi = false;
            }

            SendNotification("JzdMenuMediatorshowchuaiorfanchuailabel", -1);//隐藏踹或翻踹图片

            string totleTimeStr = temp.Substring(2);
            // Seat 0's clock gets a value derived from the client's play time times 0.2, while
            // other seats get the parsed timeout plus 3. Example "0115" shows 18 s for seat 1.
            float passTime = PeldaVio.Comm.GameClient.GetCurrentPlayTime() * 0.2f;
            float totleTime = float.Parse(totleTimeStr) + 3f;//超时时间

            if (nSecondDigit != nfirstOnePosi)
            {
                SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(nSecondDigit, string.Empty));
            }

            // A seat with cards plays daiji; the first-play seat with none goes Idle; any other
            // seat keeps its current animation, and that includes an unknown -1 count.
            if (cardNum[nSecondDigit] > 0)
            {
                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(nSecondDigit, AnmiName.daiji));
            }
            else if (nSecondDigit == nfirstOnePosi)//首先出牌的位置也有可能打完了所有牌的
            {
                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(nSecondDigit, AnmiName.Idle));
            }

            if (nSecondDigit == 0)//自己;
            {
                SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(nSecondDigit, passTime, !_isTuoGuanIng));


                // Under tuoguan, with seat 2 as first player, the counter is raised once, from 0
                // to 1.
                if (nfirstOnePosi == 2 && _nYaofengCount == 0)
                {
                    if (_isTuoGuanIng)
                    {
                        _nYaofengCount++;
                    }
                }
                
            }
            else
            {
                SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(nSecondDigit, totleTime, true));//计时闹钟亮起来
            }

            // Cards shown for the seat taking the turn are cleared unless it is the DUI_HONG4
            // seat, and any other turn also forgets that seat.
            if (nSecondDigit != _bombsite)
            {
                SendNotification("JzdPokerMediatorclearsendpokerbysite", nSecondDigit);//自己先出牌并且黑桃3在自己手中的话上方会存在3
                _bombsite = -1;
            }


            SendNotification("JzdDeskMediatorshowshineanmition", new DeskInfo(nSecondDigit, true));//出牌光圈亮起来
            Main.instance.StartCoroutine(PlayLook(nSecondDigit));
            SendNotification("JzdDeskMediatorsetbtninstertingactive", nSecondDigit == 0 ? false : true); //胡言乱语按钮可不可用
            SendNotification("LuckBoxMediatorsetbtnboxenable", nSecondDigit == 0 ? false : true);           //出牌：开箱阶段
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", nSecondDigit == 0 ? false : true);    //兑换话费
            SendNotification("JzdMenuMediatorsetbtnexitatendenable", nSecondDigit == 0 ? false : true);       //3.18

            // Yaobuqi turns show seat 0 the yaobuqi button unless tuoguan is active; other turns
            // show the play buttons under the same condition, with nFirstDigit == 1 passed along.
            if (_isYaobuqi)
            {
                if (nSecondDigit == 0)
                {
                    if (!_isTuoGuanIng)
                    {
                        SendNotification("JzdMenuMediatorshowyapbuqibtn");//显示要不起按钮
                    }
                    SendNotification("InterestingMediatorBouncePage");
                }
                else
                {
                    SendNotification("JzdMenuMediatorHIDEYAOBUQIBTN");
                }
            }
            else
            {

                if (nSecondDigit == 0)//自己;
                {
                    SendNotification("InterestingMediatorBouncePage");
                    if (!_isTuoGuanIng)
                    {
                        SendNotification("JzdMenuMediatorshowchupaibuttons", nFirstDigit == 1);
                    }
                }
                else
                {
                    SendNotification("JzdMenuMediatorhidechupaibuttons");
                }

                // The heitao4 animation starts on the first non-yaobuqi turn after a deal and is
                // not repeated until the flag is cleared.
                if (!_isShowHeitao4)
                {
                    SendNotification("JzdDeskMediatorshowheitao4animation", nSecondDigit);
                    _isShowHeitao4 = true;
                }

            }
            
        }

        public void ShowTishiCard(string cmd)
        {
            string str = cmd;
            // An empty hint or an empty or missing hand does nothing; otherwise the selection is
            // reset first so the hinted cards replace it instead of adding to it.
            if (str.Equals(string.Empty)) return;


            if (DdzBar.PokerManager.instance.lMyPoker == null || DdzBar.PokerManager.instance.lMyPoker.Count == 0)
            {
                return;
            }

            SendNotification("JzdHandPokerMediatorrestmypokerposition");//清除掉主角牌的选择状态
            SendNotification("JzdHandPokerMediatorupdateclickpokers", str);//更新点击牌
        }

        //服务器发消息游戏开始
        public void DealCommandsG(string cmd)
        {

            DdzBar.PokerManager.instance.jCount = 0;
            // The first character is the dizhu seat; storing it here is what later chuai
            // animations and settlement rely on.
            int nSite = (cmd[0] - 48);
            _nDizhuSite = nSite;
            SendNotification("JzdDeskMediatorshowdizhuicon", new DeskInfo(nSite, true));
            if (_nSetHeroHeadCount == 0)
            {
                SendNotification("JzdDeskMediatorshowchangeeffect", nSite);
                _nSetHeroHeadCount++;
            }

            // With more than three comma fields, fields 3 and on are the dipai; popArr has exactly
            // three slots, so a seventh field raises IndexOutOfRangeException and missing fields
            // stay null.
            string[] tempArr = cmd.Split(',');
            string[] popArr = new string[3];



            if (tempArr.Length > 3)
            {
                for (int i = 3; i < tempArr.Length; i++)
                {
                    popArr[i - 3] = tempArr[i];
                }
                SendNotification("JzdPokerMediatorupdatedipai", popArr);
                SendNotification("JzdHandPokerMediatorrestmypokerposition");//清除掉主角牌的选择状态
                // Hides the call buttons unless the first dipai entry is "0".
                if (popArr[0] != "0")
                {
                    SendNotification("JzdMenuMediatorhide jiaofen button"); //隐藏叫分按钮
                    SendNotification("JzdMenuMediatorhide chuai button");
                    SendNotification("JzdMenuMediatorhide fan chuai button");
                }

                for (int i = 0; i < 3; i++)
                {
                    SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                }

                GameHall.GameFacade.Instance.SendNotification("JzdDeskMediatorupdatemybean");
                GameHall.GameFacade.Instance.SendNotification("JzdDeskMediatorupdatemycrab");
                SendNotification("openluckybox", GameHall.LuckyType.Update);//游戏第一次倍数位置
            }
            else
            {
                // Short messages carry difen in field 1 and beishu in field 2, the reverse of
                // DealCommandsUpdateDifenbeishu. Example "1,50,2" sets difen "50" and beishu "2".
                string[] temparr = cmd.Split(',');
                SendNotification("JzdMenuMediatorupdatedifen", temparr[1]);
                SendNotification("JzdMenuMediatorupdatebeishu", temparr[2]);
            }
            // Cleared so that the next ShowNumBerOne sets the first-play seat for the new play
            // phase.
            nfirstOnePosi = -1;
        }

        //服务器结算
        public void Settlement(string cmd)
        {
            _isShowHeitao4 = false;
            nfirstOnePosi = -1;
            _nYaofengCount = 0;
            SendNotification("InterestingMediatorBouncePage");
            _nSetHeroHeadCount = 0;
            DdzBar.PokerManager.instance.jCount = 0;
            // The first character is the settle type, followed by three comma-separated seat
            // scores; newArr is the three scores plus that type character. Example "1-20,10,10"
            // gives {"-20","10","10","1"}.
            string[] tempArr = cmd.Substring(1).Split(',');
            int overType = cmd[0] - 48;//结算方式
            string[] newArr = new string[4];
            for (int i = 0; i < newArr.Length; i++)
            {
                if (i < 3)
                {
                    newArr[i] = tempArr[i];
                }
                else
                {
                    newArr[i] = cmd[0].ToString();
                }
            }

            Main.instance.StartCoroutine(PlayLook(-1));

            for (int i = 0; i < 3; i++)
            {
                int score = Convert.ToInt32(tempArr[i]);
                // Positive scores win, and negative ones lose unless that seat is the dizhu, which
                // keeps its animation. A zero score changes only when the type is 1: the dizhu
                // wins and the others lose.
                if (score > 0)
                {
                    SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shengli));
                }
                else if (score < 0)
                {
                    if (NDizhuSite != i)
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shibai));
                    }
                    
                }
                else if (score == 0)//农民打完炸弹一次，打完牌总积分是0；
                {
                    if (i == NDizhuSite && overType == 1)
                    {
                        SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shengli));
                    }
                    else if (i != NDizhuSite && overType == 1)
                    {
                         SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shibai));
                    }                 
                }
                SendNotification("JzdDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }

            SendNotification("JzdSettlementMediatorshowsettlementscore", newArr);

            IsShowDipai = false;
            // Every settlement clears the tuoguan flag, and with it the button suppression in
            // ShowChupaiButtons.
            IsTuoGuanIng = false;//按照正常的牌局每局只要是结算这个玩家就被设置为非托管，如果玩家异常的话网络连接上后还会走重连流程,反向操作的

            SendNotification("JzdDeskMediatorhidealldizhuicon");

            SendNotification("JzdMenuMediatorupdatedifen", string.Empty);
            SendNotification("JzdMenuMediatorupdatebeishu", string.Empty);
            SendNotification("JzdDeskMediatorsetbtninstertingactive", false); //胡言乱语按钮可不可用

        }


        /// <summary>
        /// Clears the table the same way a deal does, stops the background music, and then passes
        /// the raw message to the poker mediator to show every seat's remaining cards.
        /// </summary>
        public void SettleMentWithcard(string cmd)
        {
            SendNotification("JzdHandPokerMediatorsetmypokerbg", false);
            SendNotification("JzdMenuMediatorsettopinfoactive", true);
            SendNotification("JzdPokerMediatorsettopdipaiactive", false);
            SendNotification("JzdMenuMediatorshoworhidecancertuoguan", false);//结算隐藏托管按钮
            JzdSoundHelper.instance.StopDdzBkMusic();//暂时放在这


            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.Idle));
                SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                SendNotification("JzdMenuMediatorshowchuaiorfanchuailabel", -1);//隐藏踹或翻踹图片
                SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(i, -1f, false));
                SendNotification("JzdDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }
 

            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdPokerMediatorclearsendpokerbysite", i);
            }

            SendNotification("JzdHandPokerMediatorclearmyhandpoker");
            SendNotification("JzdPokerMediatorcleardipai");

            SendNotification("JzdPokerMediatorshowlastcards", cmd);//展示结算时各玩家的牌情况;

            SendNotification("JzdMenuMediatorshoworhidecancertuoguan", false);//隐藏托管按钮

            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdDeskMediatorshowshineanmition", new DeskInfo(i, false));
            }
     
        }

        //服务器首先出牌的位置通知显示“定先手的位置”
        public void ShowNumBerOne(string msg)
        {
            // The first-play seat is stored at once, so handlers running during the delayed
            // display already treat it as first player.
            int nSite = msg[0] - 48;
            nfirstOnePosi = nSite;
            Main.instance.StartCoroutine(DelayDealShowFirst(nSite));
        }

        /// <summary>
        /// Seat 0's hand is cleared immediately; after 1 s the seat goes Idle with its baojingdeng
        /// off, and after one more frame it gets the numberwone label.
        /// </summary>
        IEnumerator DelayDealShowFirst(int num)
        {
            if (num == 0)
            {
                SendNotification("JzdHandPokerMediatorclearmyhandpoker");
                SendNotification("JzdHandPokerMediatorsetmypokerbg", false);
            }
            yield return new WaitForSeconds(1);
            SendNotification("JzdDeskMediatorshowbaojingdeng", new DeskInfo(num, false));
            SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(num, AnmiName.Idle));
            yield return 0;
           SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(num,TextInfo.numberwone));
        }

        //断线重连
        public void ReCommingGame(string cmd)
        {
            // Loading view and mask lock are both keyed "recoverygame" and are released by
            // WaitUnlock 0.5 s after this handler ends.
            GameHall.UILoading.Instance.Show("recoverygame");
            GameHall.UILoading.Instance.ShowLodingLable(GameHall.TextManager.Instance.GetByID("230005"));
            GameHall.UIMask.Instance.Lock("recoverygame", 99);

            SendNotification("JzdMenuMediatorhidechupaibuttons");
            SendNotification("JzdMenuMediatorhide chuai button");
            SendNotification("JzdMenuMediatorhide fan chuai button");
            SendNotification("JzdMenuMediatorhide jiaofen button"); //隐藏叫分按钮
            SendNotification("JzdMenuMediatorHIDEYAOBUQIBTN");

            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdMenuMediatorshowtimeclock", new TimeInfo(i, -1f, false));
                SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                SendNotification("JzdPokerMediatorclearsendpokerbysite", i);
            }
           SendNotification("openluckybox", GameHall.LuckyType.Open);       //重连：开箱子阶段
           SendNotification("openluckybox", GameHall.LuckyType.Update);     //重连：开箱子阶段的初始化阶段

            SendNotification("open funny view");      
           

            SendNotification("JzdMenuMediatorsetbuttonexittoggleactive",true);               //比赛退出

            PeldaVio.Comm.TableSite sitePlayer = GameClient.getMyPlaySite();

            // The exit toggle is on when the local seat's end action is ROOM_END_ACTION_DF_LOGOUT
            // and off otherwise, including when the seat is null.
            if (sitePlayer != null && sitePlayer.g_end_action == BsGameCore.ROOM_END_ACTION.ROOM_END_ACTION_DF_LOGOUT)
            {
                SendNotification("JzdMenuMediatorsetbtntoggleexitstate", true);
            }
            else
            {
                SendNotification("JzdMenuMediatorsetbtntoggleexitstate", false);
            }

            string temp = cmd;
            // Fields of the ';' snapshot: 0 the dizhu seat or "-1", 3 and 4 beishu and difen, 5
            // the dipai, 6 to 8 each seat's last play, 10 and 11 the chuai and fan chuai seats,
            // and 12 onward each seat's call score.
            string[] tempArr = temp.Split(';');

            if (tempArr[0] == "-1")
            {
                SendNotification("JzdDeskMediatorhidealldizhuicon");
                for (int i = 0; i < 3; i++)
                {
                    SendNotification("JzdDeskMediatorsetnomalhead", i);
                }
                SendNotification("JzdMenuMediatorsettopinfoactive", true);
                SendNotification("JzdPokerMediatorsettopdipaiactive", false);
            }
            else //有地主的情况；
            {
                int nSite = int.Parse(tempArr[0]);
                _nDizhuSite = nSite;
                // The heitao4 flag is set so that ShowChupaiButtons will not start the animation
                // again on a table that already has a dizhu.
                _isShowHeitao4 = true;//重连以后地主都会重新初始化，地主只要有了，黑桃4没变；

                DdzBar.PokerManager.instance.jCount = 0;
                SendNotification("JzdDeskMediatorsetheroheadnoanmation", nSite);
                SendNotification("JzdDeskMediatorshowdizhuicon", new DeskInfo(nSite, true));
                // Bumping the counter keeps the huafei popup closed on the next deal.
                shouDuihuanHuafeiQipaoIndex++;
            }

            // The notifications below send field 4 as difen and field 3 as beishu.
            string[] temparr = new string[2] { tempArr[3], tempArr[4] };//底分，基础倍数

            SendNotification("JzdMenuMediatorupdatedifen", temparr[1]);
            SendNotification("JzdMenuMediatorupdatebeishu", temparr[0]);




            bool isjiaofenover = false;

            string[] diPaiArr = tempArr[5].Split(',');

            // Dipai are shown face up only for exactly three entries with a positive first value,
            // which also tells ShowUserTalkInJiaofenState that calling is over; a non-numeric
            // first entry makes int.Parse throw.
            if (diPaiArr.Length == 3 && int.Parse(diPaiArr[0]) > 0)//发底牌
            {
                SendNotification("JzdMenuMediatorsettopinfoactive", false);
                SendNotification("JzdPokerMediatorsettopdipaiactive", true);
                SendNotification("JzdPokerMediatorupdatedipaiwithoutanmition", diPaiArr);
                isjiaofenover = true;
            }
            else
            {
                SendNotification("JzdPokerMediatorshowdipaiback");
                SendNotification("JzdMenuMediatorsettopinfoactive", true);
                SendNotification("JzdPokerMediatorsettopdipaiactive", false);
            }

            // Runs before the card-count check below because it can lower seat 0's count.
            ShowUserTalk(tempArr);//玩家说话情况

            //show "踹" or "翻踹" icons
            int nChuaiSite = int.Parse(tempArr[10]);
            // Both icons are sent with whatever seat the snapshot holds, including -1, which
            // ShowUserTalkInJiaofenState treats as no seat.
            SendNotification("JzdDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(nChuaiSite, 0, true));
            int nFanchuaiSite = int.Parse(tempArr[11]);
            SendNotification("JzdDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(nFanchuaiSite, 1, true));

            //show other hero's  and self's jiaofencallscore etc,when in  "jiaofen"state
            ShowUserTalkInJiaofenState(tempArr, isjiaofenover);

            SendNotification("JzdMenuMediatorshowwaitting", string.Empty);
            // Uses cardNum as earlier commands left it: a dizhu seat under 20 or another seat
            // under 17 means play has begun, so the heitao4 animation is hidden, and unknown -1
            // counts are skipped.
            for (int i = 0; i < 3; i++)
            {
                SendNotification("JzdDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));

                if (i == _nDizhuSite)
                {
                    if (cardNum[i] < 20 && cardNum[i] != -1)
                    {
                        SendNotification("JzdDeskMediatorhideheitao4animation");
                    }
                }
                else
                {
                    if (cardNum[i] < 17 && cardNum[i] != -1)
                    {
                        SendNotification("JzdDeskMediatorhideheitao4animation");
                    }
                }
            }
            JzdSoundHelper.instance.PlayBgMusic();

            // The lock is released by a coroutine after 0.5 s, so the rebuilt table is covered
            // until the mediators have processed the notifications above.
            Main.instance.StartCoroutine(WaitUnlock());
        }


        void ShowUserTalkInJiaofenState(string[] operArr, bool isjiaofenover)
        {
            // Chuai and fan chuai labels are drawn only while calling is still open, and -1 seats
            // are skipped.
            if (!isjiaofenover)
            {
                int chuaiSite = int.Parse(operArr[10]);
                int fanchuaidSite = int.Parse(operArr[11]);
                if (chuaiSite != -1)
                {
                    SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(chuaiSite, TextInfo.chuai[1]));
                }
                if (fanchuaidSite != -1)
                {
                    SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(fanchuaidSite, TextInfo.fanchuai[1]));
                }
            }
            if (operArr.Length > 11)
            {
                // Field 12 plus the seat holds that seat's call score, and "-1" skips the seat.
                // Example: field 13 = "2" labels seat 1 with jiaofen[2].
                for (int i = 12; i < operArr.Length; i++)
                {
                    if (operArr[i] != "-1")
                    {
                        int callScore = int.Parse(operArr[i]);
                        SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(i - 12, TextInfo.jiaofen[callScore]));
                    }
                }
            }
        }

        void ShowUserTalk(string[] operArr)
        {
            for (int i = 0; i < 3; i++)
            {
                // Fields 6 to 8 hold the last play of seats 0 to 2: "-1" is a pass, "-2" shows
                // nothing, and anything else is a comma list of cards.
                int Num = 6 + i;
                string msg = operArr[Num];
                if (msg == "-1")
                {
                    SendNotification("JzdPokerMediatorclearsendpokerbysite", i);
                    SendNotification("JzdMenuMediatorshowusercalltextlabel", new TextInfo(i, TextInfo.buchu));
                    // With seat 2 as first player, a pass by seat 0 or 1 raises the counter.
                    if (i == 0 || i == 1)
                    {
                        if (nfirstOnePosi == 2)
                        {
                            NYaofengCount++;
                        }
                    }

                    SendNotification("JzdDeskMediatorhideheitao4animation");
                }
                if (msg != "-2" && msg != "-1")
                {
                    SendNotification("JzdPokerMediatorshowsendpokers", new PokerInfo(i, msg));
                    if (i == 0)
                    {
                        // Seat 0's count is reduced by the cards shown, and reaching exactly 0
                        // sends the "Q" action as PlayCardS does.
                        PokerManager.instance.UpdateMyHandPokerByMySelf();

                        string[] ppp = msg.Split(',');

                        cardNum[0] -= ppp.Length;

                        if (cardNum[0] == 0)
                        {
                            SendNotification("JzdHandPokerMediatorsetmypokerbg", false);
                            GameClient.sendPlayAction("Q");
                        }
                    }

                    // With seat 2 as first player, a play by seat 2 resets the counter and a play
                    // by seat 0 or 1 raises it.
                    if (nfirstOnePosi == 2)
                    {
                        if (i == 2)
                        {
                            NYaofengCount = 0;
                        }
                        else
                        {
                            NYaofengCount++;
                        }
                    }

                    SendNotification("JzdDeskMediatorhideheitao4animation");
                    
                }
                //下家要不起，计算都是从第一个开始计算的；
                if (msg == "-2" && nfirstOnePosi == 2 && i == 2)
                {
                    NYaofengCount++;
                }

            }
        }

        /// <summary>
        /// Waits 0.5 s, then releases the "JzdbarGamebase" and "recoverygame" locks and loading
        /// views and hides the "toppricematch" loading as well.
        /// </summary>
        IEnumerator WaitUnlock()
        {
            yield return new WaitForSeconds(0.5f);
            GameHall.UIMask.Instance.UnLock("JzdbarGamebase");//解除遮罩锁
            GameHall.UILoading.Instance.Hide("JzdbarGamebase");//隐藏progress界面

            GameHall.UILoading.Instance.Hide("recoverygame");//隐藏progress界面
            GameHall.UIMask.Instance.UnLock("recoverygame");//解除遮罩锁
            GameHall.UILoading.Instance.Hide("toppricematch");
        }

        public void ShowTuoGuan(string msg)
        {
            // Only the first character counts: '0' hides the cancel button and clears the flag,
            // '1' shows it and sets the flag, and other values change nothing.
            if (msg[0] == '0')
            {
                SendNotification("JzdMenuMediatorshoworhidecancertuoguan", false);
                _isTuoGuanIng = false;
            }
            else if (msg[0] == '1')
            {
                SendNotification("JzdMenuMediatorshoworhidecancertuoguan", true);
                _isTuoGuanIng = true;
            }
        }
    }
}
