using System.Linq;
using GameHall;
using PeldaVio.Comm;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The wheel match and the championships of the Mahjong game, from the lobby's room types up to
    /// signing up, the start, the waiting screen, the ranking and quitting, against the server stand-in.
    public class MatchTests : IClassFixture<Stands>
    {
        const string Types = "Main/roomtype/RoomPanel/MainPage/SelectRoomScroll/Table";
        const string SignUp = "Main/wheeltosignup/WheelToSignUpPanel/";
        const string List = "Main/toppricematchsignup/signUpList/";
        const string Detail = "Main/toppricematchsignup/signUp/";
        const string Wait = "Main/champinshipui/Panel_wait/";
        const string Dealt = "Main/handcard/Panel/card/1";

        /// Signing up for a wheel match with its ticket seats the user in the waiting screen of the
        /// match; quitting while waiting goes back to the lobby and gives the ticket back.
        [Fact]
        public void WheelSignUpWaitsAndQuittingGivesTheTicketBack()
        {
            Session.Lobby();
            RoomType("2");
            App.Assert(() => App.Find("Main/roomtype/RoomPanel/WheelPage/SelectRoomScroll/UiGrid/1/roomid") != null, "the wheel rooms show");
            string room = App.Label("Main/roomtype/RoomPanel/WheelPage/SelectRoomScroll/UiGrid/1/roomid");
            Assert.Equal(1, MyTableInfo.GetMatchTicket("hhmj", int.Parse(room)));
            App.Click("Main/roomtype/RoomPanel/WheelPage/SelectRoomScroll/UiGrid/1");
            App.Assert(() => App.Find(SignUp + "SignBtn") != null, "the sign-up shows");
            Assert.Equal("转轮赛【1000豆场】", App.Label(SignUp + "titel"));
            Assert.Equal("1000快乐豆", App.Label(SignUp + "Tooltip/money/text"));
            Assert.Null(App.Find(SignUp + "Tooltip/money/select"));
            Assert.NotNull(App.Find(SignUp + "Tooltip/tickets/select"));
            App.Click(SignUp + "SignBtn");
            App.Assert(() => App.Find("Main/gamemenu/Panel_alert/btn_tuisai/Sprite") != null, "the waiting screen offers to quit");
            Assert.NotNull(App.Find("Main/gamemenu/Panel_alert/waiting"));
            Assert.Equal("x   5000", App.Label("Main/gamemenu/topleft/bg_jiangchi/Label_jc"));
            Assert.Equal(0, MyTableInfo.GetMatchTicket("hhmj", int.Parse(room)));
            App.Click("Main/gamemenu/Panel_alert/btn_tuisai/Sprite");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null && App.Find("Main/alert/base/Label_msg") != null, "quitting leads back to the lobby");
            Assert.Contains("You left the match.", App.Label("Main/alert/base/Label_msg"));
            Assert.Equal(1, MyTableInfo.GetMatchTicket("hhmj", int.Parse(room)));
            CloseAlert();
            GameList();
        }

        /// The championships list matches of both games; signing up for one takes its fee and
        /// quitting before the start gives it back.
        [Fact]
        public void ChampionshipSignUpTakesTheFeeAndQuittingGivesItBack()
        {
            Session.Lobby();
            string[] rows = Championships();
            Assert.True(rows.Length >= 2, "several Doudizhu championships");
            Assert.Contains(Rows(), r => App.Label(r + "/lb_title") == "Mahjong grand prix");
            string money = App.Label(List + "background_head/rightTop/gold/Label");
            OpenDetail(rows[rows.Length - 2]);
            Assert.Equal("Doudizhu championship", App.Label(Detail + "background_head/title"));
            Assert.Equal(new[] { "2万 快乐豆", "5000 快乐豆", "10 螃蟹" }, Enumerable.Range(0, 3).Select(i => App.Label(Detail + "list/panel/table/000" + i + "/lb_reward")));
            Assert.Equal("报名", App.Label(Detail + "right/BtnSignUp/Label"));

            App.Click(Detail + "right/BtnSignUp");
            App.Assert(() => App.Find("Main/alert/base/Label_msg") != null, "the sign-up is answered");
            Assert.Equal("[000000]250021", App.Label("Main/alert/base/Label_msg"));
            Assert.Equal("退赛", App.Label(Detail + "right/BtnSignUp/Label"));
            Assert.Equal((int.Parse(money) - 1000).ToString(), App.Label(Detail + "background_head/rightTop/gold/Label"));
            CloseAlert();

            App.Click(Detail + "right/BtnSignUp");
            App.Assert(() => App.Find("Main/alert/base/Label_msg") != null, "quitting is answered");
            Assert.Equal("[000000]250032", App.Label("Main/alert/base/Label_msg"));
            Assert.Equal("报名", App.Label(Detail + "right/BtnSignUp/Label"));
            Assert.Equal(money, App.Label(Detail + "background_head/rightTop/gold/Label"));
            CloseAlert();
            Leave();
        }

        /// Signing up before a championship's sign-up opens is refused with the time it opens;
        /// nothing is taken.
        [Fact]
        public void ChampionshipSignUpBeforeItOpensIsRefused()
        {
            Session.Lobby();
            string[] rows = Championships();
            string money = App.Label(List + "background_head/rightTop/gold/Label");
            OpenDetail(rows.Last());
            App.Click(Detail + "right/BtnSignUp");
            App.Assert(() => App.Find("Main/alert/base/Label_msg") != null, "the sign-up is refused");
            Assert.Equal("[000000]250023", App.Label("Main/alert/base/Label_msg"));
            Assert.Equal("报名", App.Label(Detail + "right/BtnSignUp/Label"));
            Assert.Equal(money, App.Label(Detail + "background_head/rightTop/gold/Label"));
            CloseAlert();
            Leave();
        }

        /// A user who left the sit-and-go's page after signing up is asked at its start to join,
        /// with a countdown; joining leads to the waiting screen at the table, which counts down to
        /// the start of play, then closes as the table deals.
        [Fact]
        public void ChampionshipStartAsksToJoinThenWaitsAndDeals()
        {
            const string ask = "Main/alert/middlealert/";
            SitAndGo();
            App.Assert(() => App.Find("Main/alert/base/btn_center") != null, "the sign-up is answered");
            CloseAlert();
            App.Click(Detail + "background_head/leftTop/Btnback");
            App.Assert(() => App.Find(ask + "btn_right") != null, "the start asks to join");
            Assert.Equal("[000000]250040", App.Label(ask + "Label_msg"));
            Assert.Matches(@"^250041 \(([1-9]|10)\)$", App.Label(ask + "btn_right/Sprite"));
            App.Click(ask + "btn_right");
            App.Assert(() => App.Find(Wait + "root/Label_time") != null, "the waiting screen shows");
            Assert.Matches("^250048：([1-9]|1[0-2])秒$", App.Label(Wait + "root/Label_time"));
            Assert.Null(App.Find(Dealt));
            App.Assert(() => App.Find(Wait) == null && App.Find(Dealt) != null, "at the start the waiting screen closes and the table deals");
            GiveUp();
        }

        /// Giving up at the start asks first; the join countdown waits for the answer, so the match
        /// is not joined behind the question; confirming gives it up.
        [Fact]
        public void ChampionshipGiveUpAtTheStartIsNotJoinedWhileAsking()
        {
            const string ask = "Main/alert/middlealert/";
            SitAndGo();
            App.Assert(() => App.Find("Main/alert/base/btn_center") != null, "the sign-up is answered");
            CloseAlert();
            App.Click(Detail + "background_head/leftTop/Btnback");
            App.Assert(() => App.Find(ask + "btn_left") != null, "the start asks to join");
            App.Click(ask + "btn_left");
            App.Assert(() => App.Label(ask + "Label_msg") == "[000000]250068", "giving up asks first");
            for (int i = 0; i < 600; i++)
            {
                Env.Frames(1);
                System.Threading.Thread.Sleep(10);
            }
            Assert.Null(App.Find(Wait));
            Assert.Equal("[000000]250068", App.Label(ask + "Label_msg"));
            App.Click(ask + "btn_left");
            App.Assert(() => App.Find("Main/alert/base/btn_center") != null, "the match is given up");
            CloseAlert();
            App.Assert(() =>
            {
                if (App.Find("Main/toppricematchsignup") != null)
                    App.Click(List + "background_head/leftTop/Btnback");
                return App.Find("Main/toppricematchsignup") == null;
            }, "the championships close");
            GameList();
        }

        /// In a championship, holding the game menu's ranking button shows the user's standing
        /// (rank, score, places that go on); letting it go closes it.
        [Fact]
        public void ChampionshipRankingShowsWhileTheButtonIsHeld()
        {
            const string mine = "Main/champinshipranking/MyRanking/";
            SitAndGo();
            App.Assert(() => App.Find(Dealt) != null, "the table deals");
            GameObject button = App.Find("Main/gamemenu/Panel_menu/btn_rank");
            button.SendMessage("OnPress", true);
            Assert.Equal("1", App.Label(mine + "myScore/scoreinfo/number"));
            Assert.Equal("0", App.Label(mine + "myScore/scoreinfo/scorenum"));
            Assert.Equal("2", App.Label(mine + "lifeline/infoLife/number"));
            button.SendMessage("OnPress", false);
            Assert.Null(App.Find(mine));
            GiveUp();
        }

        /// Signs up for the Mahjong sit-and-go from the lobby; it starts a few seconds later.
        static void SitAndGo()
        {
            Session.Lobby();
            RoomType("4");
            App.Assert(() => Rows().Length > 0, "the championships show");
            OpenDetail(Rows().First(r => App.Label(r + "/lb_title") == "Mahjong sit-and-go"));
            App.Click(Detail + "right/BtnSignUp");
        }

        /// Gives the championship up from its table, back to the lobby.
        static void GiveUp()
        {
            App.Click("Main/gamemenu/Panel_menu_exit/btn_exit");
            App.Assert(() => App.Find("Main/alert/base/btn_right") != null, "giving up asks first");
            App.Click("Main/alert/base/btn_right");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null && App.Find("Main/handcard") == null, "back in the lobby");
        }

        /// The game at the given place of the lobby's game list.
        internal static void Game(int place)
        {
            string icon = "Main/roomtype/RoomPanel/GamePage/SelectGameScroll/Table/" + place + "/game_icon";
            GameList();
            App.Assert(() => App.Find(icon) != null, "the game list shows");
            App.Click(icon);
        }

        /// Back from a room list or the room types to the lobby's game list.
        internal static void GameList()
        {
            foreach (string page in new[] { "NormalPage", "WheelPage", "MainPage" })
            {
                if (App.Find("Main/roomtype/RoomPanel/" + page + "/BackOff") != null)
                    App.Click("Main/roomtype/RoomPanel/" + page + "/BackOff");
            }
        }

        /// The Mahjong game of the lobby's list and its room type of the given kind (2 wheel match,
        /// 4 championship).
        internal static void RoomType(string type)
        {
            Game(0);
            App.Assert(() => App.Find(Types + "/0/type") != null, "the room types show");
            Transform t = App.Find(Types).transform;
            string item = Enumerable.Range(0, t.childCount).Select(i => Types + "/" + t.GetChild(i).name)
                .FirstOrDefault(p => App.Find(p + "/type") != null && App.Label(p + "/type") == type);
            Assert.True(item != null, "a room type " + type + " shows");
            App.Click(item);
        }

        /// The championships of the Mahjong game's room type 4; gives the Doudizhu rows, the last
        /// starting latest.
        static string[] Championships()
        {
            RoomType("4");
            App.Assert(() => Rows().Length > 0, "the championships show");
            return Rows().Where(r => App.Label(r + "/lb_title") == "Doudizhu championship").ToArray();
        }

        static string[] Rows()
        {
            GameObject table = App.Find(List + "list/panel/table");
            if (table == null) return new string[0];
            return Enumerable.Range(0, table.transform.childCount).Select(i => List + "list/panel/table/" + table.transform.GetChild(i).name)
                .Where(p => App.Find(p + "/lb_title") != null).ToArray();
        }

        static void OpenDetail(string row)
        {
            App.Click(row + "/BtnDetails");
            App.Assert(() => App.Find(Detail + "right/BtnSignUp/Label") != null, "the match's details show");
        }

        static void CloseAlert()
        {
            App.Click("Main/alert/base/btn_center");
            App.Assert(() => App.Find("Main/alert/base") == null, "the alert closes");
        }

        /// Back from the details to the list, and from the list to the lobby.
        static void Leave()
        {
            App.Click(Detail + "background_head/leftTop/Btnback");
            App.Assert(() => App.Find(List + "background_head/leftTop/Btnback") != null, "the list shows again");
            App.Click(List + "background_head/leftTop/Btnback");
            App.Assert(() => App.Find("Main/toppricematchsignup") == null, "the championships close");
            GameList();
        }
    }

    /// The wheel match played, in a process of its own: it takes the user's one ticket for good; four
    /// hands to its result, and a hand recovered after the connection drops.
    public class WheelMatchTests : IClassFixture<Stands>
    {
        /// The deals start from it: the user's nine tiles of a suit (1112345678999: it waits on any of
        /// them), the stand-ins' single honours (which they discard first) and pairs, an honour for the
        /// banker, then the suit: the user wins by its first draw.
        const string Wall = "10,10,10,11,12,13,14,15,16,17,18,18,18,30,31,32,33,34,35,36,0,0,3,3,6,6,30,31,32,33,34,35,36,1,1,4,4,7,7,30,31,32,33,34,35,36,2,2,5,5,8,8,30,11,12,13,14";

        /// The connection drops at the user's turn at the wheel match's table: back at the same table
        /// through the recovery, within the match (its first of four hands), with the same tiles and
        /// the turn; giving the match up leads back to the lobby.
        [Fact]
        public void WheelMatchHandRecoveredAfterTheConnectionDrops()
        {
            SignUp();
            MahjongTests.Wait(() => { MahjongTests.Pass(); return MahjongTests.MyTurn(); }, 90, "the turn comes to the user");
            string[] hand = MahjongTests.Hand().OrderBy(t => t).ToArray();
            Session.Drop();
            Assert.Equal(hand, MahjongTests.Hand().OrderBy(t => t).ToArray());
            App.Assert(MahjongTests.MyTurn, "the turn is the user's again");
            Assert.Equal("1/4", App.Label("Main/gamemenu/topleft/bg_jushu/Label_js"));
            GiveUp();
        }

        /// After the wait the wheel match's table opens with its prize draw, whose reels land on the
        /// prize that the game menu's match information shows, and deals after it; holding the game
        /// menu's ranking button shows the table's four players by rank, the user first while all
        /// scores are even. After four hands the result panel shows the user's rank by the hands'
        /// scores and its prize, the drawn one for the winner; the last hand ends on the user's own
        /// win, and once its turn time has passed no hand is played again and the purse is the one
        /// that the result paid. The result's next button signs up again, and giving that match up leads
        /// back to the lobby.
        [Fact]
        public void WheelMatchPlaysToItsResult()
        {
            const string rank = "Main/zls/Panel_rank/";
            const string result = "Main/zls/Panel_settlement/";
            SignUp();
            Transform reels = App.Find("Main/zls").transform.Find("Panel_jl/roll");
            string drawn = string.Concat(Enumerable.Range(1, 5).Select(i => reels.Find(i.ToString()).GetComponent<UISprite>().spriteName).Where(n => n != "sz"));
            Assert.Equal("x   " + drawn, App.Label("Main/gamemenu/topleft/bg_jiangchi/Label_jc"));
            GameObject button = App.Find("Main/gamemenu/Panel_menu/btn_rank");
            button.SendMessage("OnPress", true);
            Assert.NotNull(App.Find(rank + "item1/bg_my"));
            string[] names = Enumerable.Range(1, 4).Select(i => App.Label(rank + "item" + i + "/Label_name")).ToArray();
            Assert.Equal(4, names.Distinct().Count(n => n != string.Empty));
            button.SendMessage("OnPress", false);
            Assert.Null(App.Find(rank));

            int[] totals = new int[4];
            int purse = GameClient.GetMyCurMoney();
            MahjongGameProxy table = null;
            for (int hand = 0; hand < 4; hand++)
            {
                if (hand < 3)
                    table = MahjongTests.PlayHand();
                else
                {
                    MahjongTests.Wait(() => MahjongTests.Shown(MahjongTests.Card + "1") && !MahjongTests.Shown("Main/settlement"), 60, "the last hand deals");
                    while (!MahjongTests.Shown("Main/settlement") || !table.CurInfo.IsInit)
                        MahjongWinTests.StepToWin();
                }
                for (int i = 0; i < 4; i++)
                    totals[i] += int.Parse(table.Scores[i]);
            }
            System.DateTime won = System.DateTime.Now;
            Assert.Equal(0, table.CurInfo.WinSite);
            int place = 1 + totals.Count(x => x > totals[0]);
            App.Assert(() => App.Find(result + "rank_number/" + place) != null, "the result shows the user's rank");
            Assert.Single(App.Find(result + "rank_number").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
            Assert.Equal("+" + (place == 1 ? int.Parse(drawn) : 0).ToString("N0"), App.Label(result + "bg_kld/Label"));
            MahjongTests.Wait(() => System.DateTime.Now > won.AddSeconds(16), 30, "the user's turn time passes");
            Assert.Empty(MahjongTests.Hand());
            int money = GameClient.GetMyCurMoney();
            Assert.Equal(purse + (place == 1 ? int.Parse(drawn) : 0), money);
            App.Click(result + (place == 1 ? "Container_normal" : "Container_center") + "/btn_next");
            App.Assert(() => App.Find("Main/wheeltosignup/WheelToSignUpPanel/SignBtn") != null, "the sign-up shows again");
            App.Click("Main/wheeltosignup/WheelToSignUpPanel/SignBtn");
            App.Assert(() => GameClient.GetMyCurMoney() == money - 1000 && App.Find("Main/gamemenu/Panel_menu_exit/btn_exit") != null, "signing up takes the fee and seats the user");
            GiveUp();
        }

        /// Signs up for the first wheel room from the lobby, and waits for the table to deal.
        static void SignUp()
        {
            Server.Start(Wall);
            Session.Lobby();
            MatchTests.RoomType("2");
            App.Assert(() => App.Find("Main/roomtype/RoomPanel/WheelPage/SelectRoomScroll/UiGrid/1") != null, "the wheel rooms show");
            App.Click("Main/roomtype/RoomPanel/WheelPage/SelectRoomScroll/UiGrid/1");
            App.Assert(() => App.Find("Main/wheeltosignup/WheelToSignUpPanel/SignBtn") != null, "the sign-up shows");
            App.Click("Main/wheeltosignup/WheelToSignUpPanel/SignBtn");
            App.Assert(() => App.Find("Main/handcard/Panel/card/1") != null, "the table forms and deals");
        }

        /// Gives the match up from the game menu, back to the lobby.
        static void GiveUp()
        {
            App.Click("Main/gamemenu/Panel_menu_exit/btn_exit");
            App.Assert(() => App.Find("Main/alert/base/btn_right") != null, "giving up asks first");
            App.Click("Main/alert/base/btn_right");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null && App.Find("Main/handcard") == null, "back in the lobby");
        }
    }
}
