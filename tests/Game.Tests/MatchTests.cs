using System.Linq;
using PeldaVio.Comm;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The wheel match and the championships of the Mahjong game, from the lobby's room types up to
    /// signing up, the waiting screen and quitting, against the server stand-in.
    public class MatchTests
    {
        const string Types = "Main/roomtype/RoomPanel/MainPage/SelectRoomScroll/Table";
        const string SignUp = "Main/wheeltosignup/WheelToSignUpPanel/";
        const string List = "Main/toppricematchsignup/signUpList/";
        const string Detail = "Main/toppricematchsignup/signUp/";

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
        static void RoomType(string type)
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
}
