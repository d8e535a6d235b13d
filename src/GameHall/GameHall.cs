/*
 * Provides date-to-text helpers and the game flow for a match-mode mahjong table. DateConvert
 * turns dates and durations into short Chinese phrases. ZLSGame extends MahjongGameBase and
 * reaches the interface only through SendNotification strings and shared proxies. LoadAssets
 * chains two UI loads before the base load. Start records when the intro effect begins, so IsReady
 * can delay the first game's table messages. The end-of-game, reconnect and recovery hooks choose
 * what to show from the match info and the queue state, and the _gproxy flags SettlementPlaying
 * and IsWaiting gate most clearing of the table.
 */
using GameHall;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class DateConvert
{
    public DateConvert()
    {
 
    }

    /// <summary>  
    /// 昨天   
    /// </summary>  
    /// <returns></returns>  
    public static DateTime GetYesterday()
    {
        // Keeps the current time of day; only the date moves back one day.
        return System.DateTime.Now.AddDays(-1);
    }

    /// <summary>  
    ///   明天 
    /// </summary>  
    /// <returns></returns>  
    public static DateTime  GetTomorrow()
    {
        // Keeps the current time of day; only the date moves forward one day.
        return System.DateTime.Now.AddDays(1);
    }

    /// <summary>  
    /// 将日期转换为口语化时间  
    /// </summary>  
    /// <param name="dt"></param>  
    /// <returns></returns>  
    public static string ConvertDateToString(System.DateTime dt)
    {
        // Midnight at the start of today, built by parsing today's short date string; the week
        // bounds below are offsets from it, so they also fall on midnights.
        DateTime dt_today = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " 00:00:00");
        // Compared as short date strings, so the time of day of dt is ignored.
        if (dt.ToShortDateString() ==
            System.DateTime.Now.ToShortDateString())
        {
            return "今天";
        }
        DateTime dt1 = System.DateTime.Now.AddDays(1);
        if (dt.ToShortDateString() ==
                dt1.ToShortDateString())
        {
            return "明天";
        }
        // Indexed by the numeric DayOfWeek value, where Sunday is 0, so index 0 is the Sunday
        // character.
        string[] dayOfWeeks = new string[] { "日", "一", "二", "三", "四", "五", "六" };
        string day1 = dayOfWeeks[Convert.ToInt32(dt.DayOfWeek.ToString("d"))].ToString();
        // Monday of the current week is today minus DayOfWeek plus one. On a Wednesday (3) this is
        // today minus 2, and the end below is today plus 4, the Sunday.
        DateTime nowWeekBegin = dt_today.AddDays(Convert.ToDouble(0 - Convert.ToInt16(System.DateTime.Now.DayOfWeek) + 1));
        DateTime nowWeekEnd = dt_today.AddDays(Convert.ToDouble(6 - Convert.ToInt16(System.DateTime.Now.DayOfWeek) + 1));
        if (dt >= nowWeekBegin && dt <= nowWeekEnd)
        {
            return "本周" + day1;
        }

        // Next week's bounds sit seven days after the current week's: on a Wednesday, today plus 5
        // (Monday) to today plus 11 (Sunday).
        DateTime nextWeekBegin = dt_today.AddDays(Convert.ToDouble(0
            - Convert.ToInt16(System.DateTime.Now.DayOfWeek))
            + 8);
        DateTime nextWeekEnd = dt_today.AddDays(Convert.ToDouble(6
            - Convert.ToInt16(System.DateTime.Now.DayOfWeek))
            + 8);
        if (dt >= nextWeekBegin && dt <= nextWeekEnd)
        {
            return "下周" + day1;
        }
        // Any other date, past or future, falls back to month and day.
        return dt.ToString("MM月dd日");
    }

    /// <summary>  
    /// 两个时间相差的时间  格式形如:2天3小时  
    /// </summary>  
    /// <param name="DateTime1"></param>  
    /// <param name="DateTime2"></param>  
    /// <returns></returns>  
    public static string DateDiff(DateTime DateTime1, DateTime DateTime2)
    {
        TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
        TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
        // Duration makes the difference absolute, so the order of the two arguments does not
        // matter.
        TimeSpan ts = ts1.Subtract(ts2).Duration();
        // Only the largest nonzero unit and the next smaller one are shown: a gap of 26 hours 5
        // minutes gives 1天2小时, and the minutes are dropped.
        if (ts.Days > 0)
        {
            return ts.Days.ToString() + "天" + ts.Hours.ToString() + "小时";
        }
        if (ts.Hours > 0)
        {
            return ts.Hours.ToString() + "小时" + ts.Minutes.ToString() + "分钟";
        }
        if (ts.Minutes > 0)
        {
            return ts.Minutes.ToString() + "分钟" + ts.Seconds.ToString() + "秒";
        }
        if (ts.Seconds > 0)
        {
            return ts.Seconds.ToString() + "秒";
        }
        // Gaps under one second, including equal times, give an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Builds the same two-unit text from a count of seconds, using integer division. 90061 seconds
    /// gives days 1 and hours (90061 - 86400) / 3600 = 1, so the result is 1天1小时; 125 seconds gives
    /// 2分钟5秒.
    /// </summary>
    public static string DateDiff(int second)
    {
        int daysecond = 60 * 60 * 24; //一天的秒数  
        int hoursecond = 60 * 60;
        int minutesecond = 60;
        int days = second / daysecond;
        int hours = 0;
        System.Text.StringBuilder dateDiff = new System.Text.StringBuilder();

        if (days > 0)
        {
            hours = (second - days * daysecond) / hoursecond;
            dateDiff.Append(days);
            dateDiff.Append("天");
            dateDiff.Append(hours);
            dateDiff.Append("小时");
            return dateDiff.ToString();
        }

        hours = second / hoursecond;
        int minutes = 0;
        if (hours > 0)
        {
            minutes = (second - hours * hoursecond) / minutesecond;
            dateDiff.Append(hours);
            dateDiff.Append("小时");
            dateDiff.Append(minutes);
            dateDiff.Append("分钟");
            return dateDiff.ToString();
        }

        minutes = second / minutesecond;
        int seconds = 0;
        if (minutes > 0)
        {
            seconds = second - minutes * minutesecond;
            dateDiff.Append(minutes);
            dateDiff.Append("分钟");
            dateDiff.Append(seconds);
            dateDiff.Append("秒");
            return dateDiff.ToString();
        }

        // Zero yields 0秒, whereas the DateTime overload returns an empty string for no gap.
        // Negative counts fail every test above and this one, so they return an empty string.
        if (second >=0)
        {
            dateDiff.Append(second);
            dateDiff.Append("秒");
            return dateDiff.ToString();
        }

        return dateDiff.ToString();
    }

}

namespace GameHall
{

    public class ZLSGame : MahjongGameBase
    {
        /// <summary>
        /// Source of the match sign-up flag that WaitPeople reads and clears.
        /// </summary>
        private GameProxy _cProxy;
        /// <summary>
        /// Realtime second at which Start requested the intro effect; IsReady measures the first
        /// game's delay from it.
        /// </summary>
        private float _startTime;
        /// <summary>
        /// Seconds the intro effect is given before the first game's table messages are let
        /// through.
        /// </summary>
        private float _effectTime = 8.4f;
        public ZLSGame()
        {
            // Looked up once at construction, so the GameProxy must already be registered with the
            // facade by then.
            _cProxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
        }

        public override void LoadAssets()
        {
            // Marks the table as waiting during loading; CleatTable and the NoPai recovery branch
            // do nothing while this is set.
            _gproxy.IsWaiting = true;
            // The handler is subscribed before the load is requested, so a load that finishes at
            // once still reaches it.
            ZLSMediator pm = Facade.RetrieveMediator("ZLSMediator") as ZLSMediator;
            pm.loadFinish += LoadZlsUIFinish;
            SendNotification("ZLSMediatorload");
        }

        /// <summary>
        /// Second step: after the main ZLS UI loads, the wheel sign-up UI is shown. The handler
        /// unsubscribes itself so that a later load event cannot restart the chain.
        /// </summary>
        private void LoadZlsUIFinish()
        {
            SendNotification("InitWheelData");
            ZLSMediator pm = Facade.RetrieveMediator("ZLSMediator") as ZLSMediator;
            pm.loadFinish -= LoadZlsUIFinish;
            WheelToSignUpMediator wheel = Facade.RetrieveMediator("WheelToSignUpMediator") as WheelToSignUpMediator;
            wheel.loadFinish += LoadWheelToSignUpFinish;
            SendNotification("WheelToSignUpMediatorShowUI");
        }

        /// <summary>
        /// Last step: the wheel UI is configured and hidden again, and only then does
        /// base.LoadAssets run, so the base load always follows both UI loads.
        /// </summary>
        private void LoadWheelToSignUpFinish()
        {
            WheelToSignUpMediator wheel = Facade.RetrieveMediator("WheelToSignUpMediator") as WheelToSignUpMediator;
            wheel.loadFinish -= LoadWheelToSignUpFinish;
            wheel.SetRenderQueue();
            SendNotification("WheelToSignUpMediatorHide");
            base.LoadAssets();
        }

        public override void InitPlayerInfo()
        {
            base.InitPlayerInfo();
            // Display seats map to indices 0 to 3: 0 is this player, 1 right, 2 opposite, 3 left.
            // This is the same order as the banker groups in InitPosition.
            _players.Add(PlayerSite.MySite, _curTalbe.GetTableSiteByDSite(0).m_player);
            _players.Add(PlayerSite.Left, _curTalbe.GetTableSiteByDSite(3).m_player);
            _players.Add(PlayerSite.Opposite, _curTalbe.GetTableSiteByDSite(2).m_player);
            _players.Add(PlayerSite.Right, _curTalbe.GetTableSiteByDSite(1).m_player);
            PlayPlayerEffect();
        }

        public override void UpdateScore()
        {
            SendNotification("GameMenuMediatorupdate info");//比赛信息
        }

        public override void Start()
        {
            SendNotification("ZLSMediatorshow");
            SendNotification("GameMenuMediatorshow match info");
            SendNotification("ZLSMediatorplay effect");
            _startTime = Time.realtimeSinceStartup;
        }

        public override void Continue()
        {
            // The rank display is timed by a coroutine hosted on Main.instance.
            Main.instance.StartCoroutine(WaitforRank());
        }

        IEnumerator WaitforRank()
        {
            // About three seconds pass in all: 1 second before the rank shows and 2 seconds while
            // it stays up. Only then does the flow end or continue.
            yield return new WaitForSeconds(1.0f);
            SendNotification("SettlementMediatorhide");
            SendNotification("ZLSMediatorshow rank", true);
            yield return new WaitForSeconds(2.0f);
            SendNotification("ZLSMediatorshow rank", false);
            // When the whole match has ended, the player stays on the result view with a continue
            // button. Otherwise the menu returns and the base class continues to the next game.
            if (GameClient.GetCurMatchInfo().IsEnd)
            {
                SendNotification("DeskPlayerInfoMediatorshow");
                SendNotification("ZLSMediatorshow continue", true);
                SendNotification("GameMenuMediatorhide info");
                SendNotification("GameMenuMediatorhide next exit");
                SendNotification("WheelToSignUpMediatorHide");
            }
            else
            {
                SendNotification("GameMenuMediatorshow");
                base.Continue();
            }
        }

        public override void Restitution(string cmd)
        {
            // The base restore runs first. The ZLS and match-info panels are then shown, and the
            // award and in-game match info are hidden.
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
            // Acts only once per game end: the finish flag is cleared below, so later calls before
            // the next game end skip this block.
            if (_gproxy.IsGameFinish)
            {
                Common.Console.LogThread("开始比赛配桌排队~~~~~~~~~~~~~~");
                if (_cProxy.IsMatchSignUp)
                {
                    // The flag is cleared before queuing, so one sign-up starts the queue only
                    // once.
                    _cProxy.IsMatchSignUp = false;
                    XDataMessage.m_GameClient.StartMatchPaidui();
                }
                //清掉上局的游戏结束标志
                _gproxy.IsGameFinish = false;
                SendNotification("GameMenuMediatorshow waiting", true);
                SendNotification("GameMenuMediatorshow exit match");
            }
        }

        public override void InitPosition(string msg)
        {
            // The match info refresh is skipped while cur_gamecount is 0.
            if (GameClient.GetCurMatchInfo().cur_gamecount > 0)
                SendNotification("GameMenuMediatorupdate info");
            base.InitPosition(msg);
            _gproxy.InitPosition(msg);
            // The first character is a prefix and is dropped. The rest is comma separated and must
            // have at least 27 fields, since fields 11 to 26 are read.
            string[] strArray = msg.Substring(1).Split(',');
            BankerProxy bProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            // Cleared first, so a repeated position message replaces the banker entries instead of
            // adding to them.
            bProxy.BankerInfos.Clear();
            // Four fields per seat, in the order this player 11-14, right 15-18, opposite 19-22,
            // left 23-26.
            bProxy.AddBankerInfo(new BankerInfo(PlayerSite.MySite, strArray[11], strArray[12], strArray[13], strArray[14]));
            bProxy.AddBankerInfo(new BankerInfo(PlayerSite.Right, strArray[15], strArray[16], strArray[17], strArray[18]));
            bProxy.AddBankerInfo(new BankerInfo(PlayerSite.Opposite, strArray[19], strArray[20], strArray[21], strArray[22]));
            bProxy.AddBankerInfo(new BankerInfo(PlayerSite.Left, strArray[23], strArray[24], strArray[25], strArray[26]));
            if (strArray[7] != "8" && strArray[7] != "9")
            {
                SendNotification("SetBankerMediatorshow zuo la pao ti waiting");
            }
        }

        public override void InitBanker(string cmd)
        {
            base.InitBanker(cmd);
            BankerProxy bProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            // After the base handling, the banker proxy parses the same command string.
            bProxy.InitBanker(cmd);
        }

        public override void InitGameEnd(List<string> list)
        {
            base.InitGameEnd(list);
            SendNotification("SettlementMediatorupdate button state", false);
        }

        public override void ReConnectCallBack(int state)
        {
            // Any state other than 1 tears down the in-game views: menus, the luck box, desk
            // updates and the hand cards.
            if (state != 1)
            {
                SendNotification("InterestingMediatorBouncePage");
                SendNotification("GameMenuMediatorhide");
                SendNotification("LuckBoxMediatorhidepressbox");
                SendNotification("LuckBoxMediatorsetbtnboxenable", false);
                SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", false);
                SendNotification("openluckybox", LuckyType.Update);
                SendNotification("DeskMediatorstop update position");
                SendNotification("DeskPlayerInfoMediatorstop update");
                SendNotification("HandCardMediatorhide");
            }
        }

        public override void GameEndInitView()
        {
            base.GameEndInitView();
            // The condition reduces to no match info or a finished match. The seat is released
            // only in that case, and only when no settlement is playing.
            if (GameClient.GetCurMatchInfo() == null || GameClient.GetCurMatchInfo() != null && GameClient.GetCurMatchInfo().IsEnd)
            {
                if (!_gproxy.SettlementPlaying)//点击发牌不清桌
                {
					XDataMessage.click_site_down();
                }
            }
        }

        public override void TakeInCallBack(int tableid, int err_code, string err_msg)
        {
            // Only error code 6 is handled, and every other code is ignored. Even for code 6, the
            // player is marked as standing up and the table is cleared only when the queue is not
            // in the Wait state.
            if (err_code == 6)
            {
                int state = XDataMessage.m_GameClient.GetCurPaiduiState();
                if (state != (int)PaiDuiState.Wait)
                {
                    MahjongGameProxy gproxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                    gproxy.IsStandUp = true;
                    SendNotification("GameMenuMediatorhide");
                    CleatTable();
                }
            }
        }

        public override void CleatTable()
        {
            // Does nothing while a settlement plays or while IsWaiting is set. Otherwise it resets
            // the card data, shows the idle desk and ends with GameEndInitView, which may release
            // the seat.
            if (!_gproxy.SettlementPlaying && !_gproxy.IsWaiting)
            {
                _pProxy.ResetCardData();
                SendNotification("GameMenuMediatorhide pot");
                MahjongSoundPlay.Instance.StopBackgroundSound();
                SendNotification("DeskPlayerInfoMediatorshow");
                SendNotification("GameMenuMediatorshow waiting", false);
                GameEndInitView();
            }
        }

        public override void Init()
        {
            base.Init();
            SendNotification("ZLSMediatorhide award");
        }

        public override void IsReady()
        {
            MatchInfo info = GameClient.GetCurMatchInfo();
            // While cur_gamecount is 0, table messages wait for the rest of the intro effect. For
            // example, Start at 100.0 s and IsReady at 103.0 s give 8.4 + 100.0 - 103.0 = 5.4 s.
            // Later games show the pot effect instead.
            if (info.cur_gamecount == 0)
            {
                float remain = _effectTime + _startTime - Time.realtimeSinceStartup;
                TableMessageEvent.SetMessageDelayTime(remain);
            }
            else
            {
                SendNotification("GameMenuMediatorshow pot effect");
            }
        }

        public override void RecoveryGameAtEnd(System.Collections.ArrayList dataMessages)
        {
            // Ignored while a settlement animation runs, so recovery does not replace it.
            if (_gproxy.SettlementPlaying)
            {
                return;
            }
            // Zero messages, or more than two, fall through to the table-restore branch.
            List<string> list = GetSettlementMsg(dataMessages);
            if (list.Count == 1)//普通结算结算
            {
                // Only a single message beginning with 'L' is applied, with that letter stripped;
                // any other single message is dropped.
                char a = list[0][0];
                if (a.Equals('L'))
                {
                    Settlement(list[0].Substring(1));
                }
            }
            else if (list.Count == 2)//快速赛结束
            {
                if (GameClient.GetCurGameRoom().IsMatchRoom())
                {
                    // For a finished match, the last game's settlement view is opened and the
                    // second message is applied. An unfinished match, or a room that is not a
                    // match room, goes through GameEnd with both messages.
                    if (GameClient.GetCurMatchInfo().IsEnd)
                    {
                        ShowSettlement(list[0]);//打开最后一局的结算界面
                        Settlement(list[1]);
                        SendNotification("SettlementMediatorshow");
                        SendNotification("HandCardMediatorhide");
                        SendNotification("SetBankerMediatorhide");
                    }
                    else
                    {
                        GameEnd(list);
                    }
                }
                else
                {
                    GameEnd(list);
                }
            }
            else//桌面恢复
            {
                int state = XDataMessage.m_GameClient.GetCurPaiduiState();//断线重连判断是否有回大厅飘窗
                // The queue state decides the restore. NoPai restores the idle table only if a
                // bank table is allowed and nothing is waiting, Wait leaves the table as it is,
                // Ready restores it, and any other state clears it.
                if (state == (int)PaiDuiState.NoPai)
                {
                    if (GameClient.CanInitToBankTable() && !_gproxy.IsWaiting)
                    {
                        GameEndInitView();
                    }
                }
                else if (state == (int)PaiDuiState.Wait)
                {
                }
                else if (state == (int)PaiDuiState.Ready)
                {
                    GameEndInitView();
                }
                else
                {
                    CleatTable();
                }
            }
        }

        /// <summary>
        /// 初始化游戏
        /// </summary>
        /// <param name="msg"></param>
        public override void InitGame(string msg)
        {
            base.InitGame(msg);
            // The info and next/exit menu items are hidden when part of the match has ended, when
            // there is no match info, or when the match is over.
            if (GameClient.IsPartEnd() || GameClient.GetCurMatchInfo() == null || GameClient.GetCurMatchInfo().IsEnd)
            {
                SendNotification("GameMenuMediatorhide info");
                SendNotification("GameMenuMediatorhide next exit");
            }
        }

        public override void NetWorkDelayNotify(string state)
        {
            base.NetWorkDelayNotify(state);
            // State "2" shows the waiting view with the exit-match option, as WaitPeople does
            // after a game end.
            if (state.Equals("2"))
            {
                SendNotification("GameMenuMediatorshow waiting", true);
                SendNotification("GameMenuMediatorshow exit match");
            }
        }
    }
}
