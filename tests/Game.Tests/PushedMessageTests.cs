using GameHall;
using PeldaVio.Comm;
using Xunit;

namespace Game.Tests
{
    /// The message boxes and the broadcast notice that the server pushes to the hall (typed on the
    /// server stand-in's stdin), each to the request that it ends in.
    public class PushedMessageTests : IClassFixture<Stands>
    {
        const string Pack = "Main/alert/NovicePacks/LuckBox/panel-top/Button", Base = "Main/alert/base/", Type0 = "Main/alert/type0/";
        const string Description = "Main/alert/NovicePacks/Description/panel-top/Button", Recall = "Main/userrecall/Award_windows/";

        /// Pushes a message box of that type to the account.
        static void Box(MessageBoxType type, string param = "-", string account = null)
        {
            Server.Send("box " + (account ?? Session.Name) + " " + (int)type + " Title - 0 \"" + param + "\"");
        }

        static void Close(string alert, string text)
        {
            App.Assert(() => App.Find(alert + "Label_msg") != null && App.Label(alert + "Label_msg") == "[000000]" + text, "the message " + text + " shows");
            App.Click(alert + "btn_center");
            App.Assert(() => App.Find(alert + "btn_center") == null, "the message closes");
        }

        /// The novice pack's box gives its crabs once: a second pack is refused.
        [Fact]
        public void NovicePackPaysCrabsOnce()
        {
            Session.Lobby();
            int crabs = GameClient.hall_userinfo[0];
            Box(MessageBoxType.SignInActiveEnd);
            App.Assert(() => App.Find(Pack) != null, "the novice pack shows");
            App.Click(Pack);
            App.Assert(() => App.Find(Description) != null && GameClient.hall_userinfo[0] == crabs + 100, "the crabs are paid and the pack's description shows");
            App.Click(Description);
            Box(MessageBoxType.SignInActiveEnd);
            App.Assert(() => App.Find(Pack) != null, "the novice pack shows again");
            App.Click(Pack);
            Close(Base, "The novice pack was taken.");
            Assert.Equal(crabs + 100, GameClient.hall_userinfo[0]);
        }

        /// The come-back box takes the name of the player who recalled the user: the award is paid
        /// and that player's count of players back rises by one.
        [Fact]
        public void ComeBackPaysAndCountsForTheRecaller()
        {
            string recaller = "r" + Session.Name;
            Session.As(recaller, string.Empty, () => { });
            int money = GameClient.GetMyCurMoney();
            Box(MessageBoxType.UserRecallActiveEnd, "1,500");
            App.Assert(() => App.Find("Main/alert/OldUserBack/Input") != null, "the come-back box shows");
            App.Type("Main/alert/OldUserBack/Input", recaller);
            App.Click("Main/alert/OldUserBack/Button_submit");
            App.Assert(() => App.Find(Base + "btn_right") != null, "the name is asked to be confirmed");
            App.Click(Base + "btn_right");
            App.Assert(() => App.Find("Main/alert/CrabEffect") != null && GameClient.GetMyCurMoney() == money + 500, "the award is paid");
            App.Assert(() => App.Find("Main/alert/CrabEffect") == null, "the award is shown");
            Session.As(recaller, string.Empty, () =>
            {
                App.Click("Main/lobby/bottomright/return_reward");
                App.Assert(() => App.Find(Recall + "process/items/0/Button") != null && UserReCall.recall_ucount == 1, "the recall window's first award can be taken");
                App.Click(Recall + "Button");
                App.Assert(() => App.Find("Main/userrecall") == null, "the recall window closes");
            });
        }

        /// Agreeing to the licence is sent, and its answer lets the next box show.
        [Fact]
        public void LicenceAgreeGoesOn()
        {
            Session.Lobby();
            Box(MessageBoxType.License);
            Server.Send("box " + Session.Name + " 0 Next \"After the licence\" 0 -");
            App.Assert(() => App.Find("Main/alert/xieyi/btn_right") != null, "the licence shows");
            Assert.Equal("[000000]130017", App.Label("Main/alert/xieyi/scrolleview/Label_msg"));
            App.Click("Main/alert/xieyi/btn_right");
            Close(Base, "After the licence");
        }

        /// A vote is recorded; a second one on the same vote is refused. A later vote with fewer
        /// options than the one before shows its own options alone.
        [Fact]
        public void VoteIsTakenOnce()
        {
            Session.Lobby();
            const string Options = "Main/alert/Vote_Invite/scorllview/ItemPar/";
            for (int i = 0; i < 2; i++)
            {
                Box(MessageBoxType.Vote_Invite, "7,0,Red:Green:Blue,Colour,0,0");
                App.Assert(() => App.Find(Options + "2/bodyinfo") != null, "the options show");
                Assert.Equal("Green", App.Label(Options + "1/bodyinfo"));
                App.Click(Options + "1/toglebtn");
                App.Click("Main/alert/Vote_Invite/btnSubmit");
                Close(Type0, i == 0 ? "130058" : "You voted already: option 1.");
            }
            foreach (string vote in new[] { "8,0,A:B:C:D", "9,0,Yes" })
            {
                int count = vote.Split(':').Length;
                Box(MessageBoxType.Vote_Invite, vote + ",Colour,0,0");
                App.Assert(() => App.Find(Options + (count - 1) + "/bodyinfo") != null && App.Find(Options + count) == null, "the vote's own options show");
                App.Click("Main/alert/Vote_Invite/btnSubmit");
                Close(Type0, "130058");
            }
        }

        /// The change-name box opens the change-name window, which renames the account.
        [Fact]
        public void ChangeNameFromTheBox()
        {
            string other = "c" + Session.Name, name = "n" + Session.Name;
            Session.As(other, string.Empty, () =>
            {
                Box(MessageBoxType.ToModifyUserName, account: other);
                App.Assert(() => App.Find(Base + "btn_right") != null, "the change-name box shows");
                App.Click(Base + "btn_right");
                App.Assert(() => App.Find("Main/changename/btn_ok") != null, "the change-name window shows");
                App.Type("Main/changename/input_name", name);
                App.Click("Main/changename/btn_ok");
                Close(Base, "200100");
                App.Assert(() => App.Find("Main/changename") == null && App.Label("Main/lobby/bottomleft/Label_name") == name, "the new name shows");
            });
        }

        /// The ID box opens the ID check, which keeps the name and number; its end lets the next box show.
        [Fact]
        public void IdCheckFromTheBox()
        {
            Session.Lobby();
            Box(MessageBoxType.ToModifyCardId);
            App.Assert(() => App.Find(Base + "btn_right") != null, "the ID box shows");
            App.Click(Base + "btn_right");
            App.Assert(() => App.Find("Main/idverification/btn_finish") != null, "the ID check shows");
            App.Type("Main/idverification/input_name", "Zhang San");
            App.Type("Main/idverification/input_id", "33010619850512003X");
            App.Click("Main/idverification/btn_finish");
            Close(Base, "200071");
            App.Assert(() => App.Find("Main/idverification") == null, "the ID check closes");
            Assert.Equal("33010619850512003X", ((PlayerProxy)GameFacade.Instance.RetrieveProxy("PlayerProxy")).MyInfo.IDCard);
            Server.Send("box " + Session.Name + " 0 Next \"After the check\" 0 -");
            Close(Base, "After the check");
        }

        /// The broadcast notice scrolls at a table of the hall.
        [Fact]
        public void NoticeScrollsAtATable()
        {
            Session.Lobby();
            LuckTests.EnterNormalRoom(0);
            App.Assert(() => Main.instance.scene != null, "the table shows");
            Server.Send("notice Tables close at midnight");
            App.Assert(() => App.Find("Main/alert/TweenBox/anchor/tween/Sprite/text") != null, "the notice scrolls");
            Assert.Equal("Tables close at midnight", App.Label("Main/alert/TweenBox/anchor/tween/Sprite/text"));
            GameFacade.Instance.SendNotification("back lobby");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows again");
            MatchTests.GameList();
        }
    }
}
