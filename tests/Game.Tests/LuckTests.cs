using System.Linq;
using GameHall;
using PeldaVio.Comm;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The lobby's recall and share awards and the luck box of a table, against the server stand-in.
    public class LuckTests : IClassFixture<Stands>
    {
        const string Recall = "Main/userrecall/Award_windows/";
        const string Box = "Main/luckbox/right/panelBtn/BtnBox";

        /// The recall window shows the user's own recall link and the four awards, each greyed
        /// until enough players have come back.
        [Fact]
        public void RecallShowsTheLinkAndAwardsLockedUntilPlayersComeBack()
        {
            Session.Lobby();
            App.Click("Main/lobby/bottomright/return_reward");
            App.Assert(() => App.Find(Recall + "RecallMethod/left/Input/Label") != null, "the recall window shows");
            PeldaVio.GameHall.GameClient me = PeldaVio.GameHall.XDataMessage.m_GameClient;
            Assert.EndsWith("userid=" + me.GetMyUserId() + "&username=" + me.GetMyUserName(), App.Label(Recall + "RecallMethod/left/Input/Label"));
            Assert.Equal(new[] { "1000豆", "2000豆", "3000豆", "5000豆" }, Enumerable.Range(0, 4).Select(i => App.Label(Recall + "process/items/" + i + "/Label_count")));
            Assert.Equal("5", App.Label(Recall + "process/slider/Label_3"));
            for (int i = 0; i < 4; i++)
            {
                Assert.NotNull(App.Find(Recall + "process/items/" + i + "/Button_grey"));
                Assert.Null(App.Find(Recall + "process/items/" + i + "/Button"));
            }
            App.Click(Recall + "Button");
            App.Assert(() => App.Find("Main/userrecall") == null, "the recall window closes");
        }

        /// The share gift shows its award, its share button off where WeChat cannot send (this build);
        /// after the share it is given once, and a second claim is refused.
        [Fact]
        public void ShareAwardIsGivenOnce()
        {
            Session.Lobby();
            App.Click("Main/lobby/bottomright/share_award");
            App.Assert(() => App.Find("Main/alert/ShareGetAward/award/lb_monty") != null, "the share gift shows");
            Assert.Equal("10 螃蟹", App.Label("Main/alert/ShareGetAward/award/lb_monty"));
            Assert.False(App.Clickable("Main/alert/ShareGetAward/BtnShare"));
            GameFacade.Instance.SendNotification("share request award", 1);
            App.Assert(() => App.Find("Main/alert/ShareGetAward") == null, "the award is given and the gift closes");
            Assert.False(ShareGift.has_award);
            GameFacade.Instance.SendNotification("share request award", 1);
            App.Assert(() => App.Find("Main/alert/base/Label_msg") != null, "the second claim is answered");
            Assert.Contains("The share gift was taken.", App.Label("Main/alert/base/Label_msg"));
            App.Click("Main/alert/base/btn_center");
            App.Assert(() => App.Find("Main/alert/base") == null, "the alert closes");
        }

        /// At a mahjong table the luck box shows how many hands are left; holding it shows the box.
        [Fact]
        public void LuckBoxAtTheTableShowsHandsLeft()
        {
            Session.Lobby();
            EnterNormalRoom(0);
            App.Assert(() => App.Find(Box + "/info") != null, "the luck box shows");
            Assert.Equal("270007", App.Label(Box + "/info"));
            GameObject box = App.Find(Box);
            box.SendMessage("OnPress", true);
            App.Assert(() => App.Find("Main/luckbox/panelBox") != null, "holding the box opens it");
            box.SendMessage("OnPress", false);
            App.Assert(() => App.Find("Main/luckbox/panelBox") == null, "letting go closes it");
            GameFacade.Instance.SendNotification("back lobby");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows again");
            MatchTests.GameList();
        }

        /// At a mahjong table the menu's phrase button opens the interesting-play panel; a click
        /// beside it closes it.
        [Fact]
        public void PhrasePanelOpensFromTheTableMenu()
        {
            Session.Lobby();
            EnterNormalRoom(0);
            App.Assert(() => App.Find("Main/gamemenu/Panel_menu/btn_funny") != null && App.Find("Main/interesting/InterestingPanel") != null, "the table's menu shows");
            Assert.Null(App.Find("Main/interesting/InterestingPanel/anchor/Closebk"));
            App.Click("Main/gamemenu/Panel_menu/btn_funny");
            App.Assert(() => App.Find("Main/interesting/InterestingPanel/anchor/Closebk") != null, "the phrase panel opens");
            App.Click("Main/interesting/InterestingPanel/anchor/Closebk");
            App.Assert(() => App.Find("Main/interesting/InterestingPanel/anchor/Closebk") == null, "the phrase panel closes");
            GameFacade.Instance.SendNotification("back lobby");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows again");
            MatchTests.GameList();
        }

        /// Every third hand the server offers a lucky card: after the third two-person mahjong hand
        /// the card view shows and shuffles; the player picks a card and gets the award that it shows
        /// (beans and crabs at once, phone credit through the award list); then back to the lobby.
        [Fact]
        public void LuckyCardAfterTheThirdHand()
        {
            const string View = "Main/luckycard/", Pick = View + "cardRoot/card4/card4";
            Session.Lobby();
            MahjongTests.RoomType(GameId_Type.GameId_Type_TwoPeople, "0");
            App.Assert(() => MahjongTests.Shown("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1"), "the rooms show");
            App.Click("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1");
            int money = 0, crabs = 0;
            for (int hand = 1; hand <= 3; hand++)
            {
                MahjongTests.Wait(() => !MahjongTests.Shown("Main/settlement") && MahjongTests.Shown("Main/handcard/Panel/card/1"), 60, "the deal");
                Assert.Null(App.Find(View));
                crabs = GameClient.hall_userinfo[0];
                money = GameClient.GetMyCurMoney() + int.Parse(MahjongTests.PlayHand().Scores[0]);
            }
            App.Assert(() => App.Find(View + "msg/msgTexture") != null, "the lucky card shows and all its cards shuffle");
            App.Click(Pick);
            string kind = null;
            App.Assert(() => (kind = new[] { "kuailedou", "pangxie", "huafei" }.FirstOrDefault(k => App.Find(Pick + "/item/" + k) != null)) != null, "the picked card turns over to its award");
            string award = App.Label(Pick + "/item/" + kind + "/Label");
            int value = int.Parse(new string(award.TakeWhile(char.IsDigit).ToArray()));
            if (kind == "huafei")
            {
                App.Assert(() => App.Find(View + "alertResultRoot/others/gotoGetAwardBtn") != null, "the phone credit is shown");
                Assert.Equal(award, App.Label(View + "alertResultRoot/jiangpin/iconbk/item/huafei/Label"));
                App.Click(View + "alertResultRoot/others/gotoGetAwardBtn");
                App.Assert(() => App.Find("Main/getaward/AwardList/base/BtnExit") != null, "the award list shows");
                Transform rows = App.Find("Main/getaward/AwardList/scrollview/gird").transform;
                Assert.Contains(rows.Cast<Transform>(), r => r.Find("title").GetComponent<UILabel>().text == "Phone credit " + value);
                App.Click("Main/getaward/AwardList/base/BtnExit");
            }
            App.Assert(() => App.Find("Main/luckycard") == null && App.Find("Main/getaward") == null, "the lucky card closes");
            Assert.Equal(money + (kind == "kuailedou" ? value : 0), GameClient.GetMyCurMoney());
            Assert.Equal(crabs + (kind == "pangxie" ? value : 0), GameClient.hall_userinfo[0]);
            GameFacade.Instance.SendNotification("back lobby");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null && App.Find("Main/handcard") == null, "the lobby shows again");
        }

        /// The game at the given place of the lobby's list, its normal rooms, the first room.
        internal static void EnterNormalRoom(int game)
        {
            MatchTests.Game(game);
            App.Assert(() => App.Find("Main/roomtype/RoomPanel/MainPage/SelectRoomScroll/Table/0") != null, "the room types show");
            App.Click("Main/roomtype/RoomPanel/MainPage/SelectRoomScroll/Table/0");
            App.Assert(() => App.Find("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1") != null, "the rooms show");
            App.Click("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1");
        }
    }
}
