/*
 * Drives the hall client from the lobby through its message, ticket, task, award, feedback, help
 * and record views; each test opens a view by clicking its scene path and closes it again. Every
 * wait goes through App.Assert with a condition lambda and a description, and labels are only read
 * and checked with xUnit's Assert after such a wait. Tests that need a game's room types open them
 * with MatchTests.Game(0), and message boxes are closed with StoreTests.CloseAlert, so paths and
 * helpers are shared with those classes. The two reward tests run under the Own name through
 * Session.As; the others start from Session.Lobby.
 */
using System;
using GameHall;
using PeldaVio.Comm;
using Xunit;

namespace Game.Tests
{
    public class TaskTests : IClassFixture<Stands>
    {
        /// <summary>
        /// One name for the whole run of the class, shared by the task reward and award tests. The
        /// remainder of the tick count by 100000000 keeps at most eight digits, so ticks ending in
        /// 12345678 give "k12345678", and a later run most likely gets another name.
        /// </summary>
        static readonly string Own = "k" + (DateTime.Now.Ticks % 100000000);

        /// The messages list the account's mail; opening one shows its body, and back returns to the list.
        [Fact]
        public void MessagesListMailAndOpenOne()
        {
            Session.Lobby();
            string list = "Main/msgactivity/PanelMain/anchorcenter/msg/PageMsg/gird/";
            App.Click("Main/lobby/topleft/btn_msg");
            // Rows are named by index; waiting for row 2 makes sure the list is filled before row
            // 1's title is read.
            App.Assert(() => App.Find(list + "2/ItemMsg") != null, "the messages list");
            Assert.Equal("Welcome", App.Label(list + "1/ItemMsg/title"));
            App.Click(list + "1/ItemMsg");
            string content = "Main/msgactivity/PanelntConetent/MsgContent/";
            App.Assert(() => App.Find(content + "msgscorllview/contentBody") != null, "the message opens");
            Assert.StartsWith("Welcome to the hall", App.Label(content + "msgscorllview/contentBody"));
            App.Click(content + "Btn_back");
            // Back must bring the same list back, seen by row 2 again, before the exit button is
            // pressed.
            App.Assert(() => App.Find(list + "2/ItemMsg") != null, "the list shows again");
            App.Click("Main/msgactivity/Anchorright/btnExit");
            App.Assert(() => App.Find("Main/msgactivity") == null, "the messages close");
        }

        /// The tickets view, offered on a game's room types, lists the match tickets that the account holds.
        [Fact]
        public void TicketsListTheMatchTickets()
        {
            Session.Lobby();
            string grid = "Main/ticketsview/TicketsPanel/SelectRoomScroll/Grid/";
            MatchTests.Game(0);
            // Waits on App.Clickable rather than App.Find, so the click below follows only once
            // the button passes that check after the game is opened.
            App.Assert(() => App.Clickable("Main/lobby/bottomcenter/btn_ticket"), "a game's room types offer the tickets");
            App.Click("Main/lobby/bottomcenter/btn_ticket");
            // Item01 is awaited so that at least two tickets are listed before Item00's name is
            // compared.
            App.Assert(() => App.Find(grid + "Item01") != null, "the tickets list");
            Assert.Equal("Match ticket x1", App.Label(grid + "Item00/GameName"));
            App.Click("Main/ticketsview/TicketsPanel/CloseBtn");
            App.Assert(() => App.Find("Main/ticketsview") == null, "the tickets close");
        }

        /// With a game open, a task's "do the task" opens the rooms of its room in that game, and a
        /// ticket's Submit the sign-up of its match room.
        [Fact]
        public void ATaskAndATicketLeadToTheirRooms()
        {
            Session.Lobby();
            string room = "Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1/", signUp = "Main/wheeltosignup/WheelToSignUpPanel/";
            MatchTests.Game(0);
            // The room types must be up before the task button is pressed, so the task's rooms
            // open inside this game.
            App.Assert(() => App.Find("Main/roomtype/RoomPanel/MainPage/BackOff") != null, "the room types show");
            App.Click("Main/lobby/bottomcenter/btn_task");
            App.Assert(() => App.Find("Main/task/TaskPanel/Panel/SelectTaskScroll/Table/00/Quick") != null, "the tasks list");
            App.Click("Main/task/TaskPanel/Panel/SelectTaskScroll/Table/00/Quick");
            // Both conditions are checked together, so the wait cannot pass while the task view
            // still shows over the room grid.
            App.Assert(() => App.Find("Main/task") == null && App.Find(room + "roomid") != null, "the task's rooms show");
            // Task row 00 and ticket Item00 decide which room and which match open, so reordering
            // the account's tasks or tickets changes this game id and the room id "4" below.
            Assert.Equal("hhmj", App.Label(room + "gameid"));
            // Leaves the normal page before the ticket button is pressed.
            App.Click("Main/roomtype/RoomPanel/NormalPage/BackOff");
            App.Click("Main/lobby/bottomcenter/btn_ticket");
            App.Assert(() => App.Find("Main/ticketsview/TicketsPanel/SelectRoomScroll/Grid/Item00/Submit") != null, "the tickets list");
            App.Click("Main/ticketsview/TicketsPanel/SelectRoomScroll/Grid/Item00/Submit");
            App.Assert(() => App.Find(signUp + "SignBtn/roomid") != null, "the ticket's match asks to sign up");
            Assert.Equal("4", App.Label(signUp + "SignBtn/roomid"));
            App.Click(signUp + "CloseBtn");
            // GameList runs inside the condition, so each poll asks for the game list again until
            // its page shows; closing the sign-up alone is not waited on.
            App.Assert(() => { MatchTests.GameList(); return App.Find("Main/roomtype/RoomPanel/GamePage") != null; }, "back to the game list");
        }

        /// The tasks, offered on a game's room types, list their progress; a finished task's reward is
        /// taken once: the beans reach the purse and the task no longer offers it.
        [Fact]
        public void TasksListProgressAndAFinishedOnePaysItsReward()
        {
            // Runs under Own with an empty second argument, so the reward taken here and the award
            // taken below land on that account and not on the lobby account of the other tests.
            Session.As(Own, string.Empty, () =>
            {
                string rows = "Main/task/TaskPanel/Panel/SelectTaskScroll/Table/";
                MatchTests.Game(0);
                App.Assert(() => App.Clickable("Main/lobby/bottomcenter/btn_task"), "a game's room types offer the tasks");
                App.Click("Main/lobby/bottomcenter/btn_task");
                // Row 03 with its Submit is awaited, so at least four rows are listed and the
                // fourth still offers its reward.
                App.Assert(() => App.Find(rows + "03/Submit") != null, "the tasks list");
                Assert.Equal("Play 3 hands (500 beans)", App.Label(rows + "00/TaskName"));
                Assert.Equal("3", App.Label(rows + "00/Progress_text/denominator"));
                // Row 00 is the unfinished task: its denominator 3 matches its name, and it offers
                // Quick instead of a reward.
                Assert.NotNull(App.Find(rows + "00/Quick"));
                // Read before the click so the change can be checked: a purse of 1000 must read
                // 1200 after the 200-bean message.
                int purse = GameClient.GetMyCurMoney();
                App.Click(rows + "03/Submit");
                StoreTests.CloseAlert("[000000]You got 200 beans.");
                // Row 03 must stay while only its Submit goes, so a list that redraws empty does
                // not pass.
                App.Assert(() => App.Find(rows + "03/TaskName") != null && App.Find(rows + "03/Submit") == null, "the task no longer offers it");
                Assert.Equal(purse + 200, GameClient.GetMyCurMoney());
                App.Click("Main/task/TaskPanel/CloseBtn");
                App.Assert(() => App.Find("Main/task") == null, "the tasks close");
            });
        }

        /// The awards list the prizes won; taking the bean card ("Get the rewards") goes through the
        /// mall's confirmation, pays the beans and leaves the other prize in the list.
        [Fact]
        public void AwardsListThePrizesAndOneIsTaken()
        {
            Session.As(Own, string.Empty, () =>
            {
                string grid = "Main/getaward/AwardList/scrollview/gird/", mall = "Main/mall/ItemMallPanel/";
                App.Click("Main/lobby/topright/btn_gold");
                // Row 0001 is awaited so both prize rows exist before their titles are read.
                App.Assert(() => App.Find(grid + "0001") != null, "the awards list");
                Assert.Equal("Phone credit 10", App.Label(grid + "0000/title"));
                Assert.Equal("Bean card 50000", App.Label(grid + "0001/title"));
                // Read before taking the card: a purse of 1200 must read 51200 once the prize is
                // taken.
                int purse = GameClient.GetMyCurMoney();
                App.Click(grid + "0001/BtnGetAward");
                App.Assert(() => App.Find(mall + "OrderConfirmPage/Submit") != null, "the mall asks to confirm");
                App.Click(mall + "OrderConfirmPage/Submit");
                App.Assert(() => App.Find(mall + "VirtualSuccessfulPage/Goods/name") != null, "the prize is taken");
                Assert.Equal("Bean card 50000", App.Label(mall + "VirtualSuccessfulPage/Goods/name"));
                Assert.Equal(purse + 50000, GameClient.GetMyCurMoney());
                App.Click(mall + "VirtualSuccessfulPage/TopBorder/CloseBtn");
                // The mall must be closed and the awards list back before the taken row is
                // checked.
                App.Assert(() => App.Find("Main/mall") == null && App.Find(grid + "0000/title") != null, "the awards list again");
                // Only the taken prize leaves; row 0000 stays, as the wait above already shows.
                Assert.Null(App.Find(grid + "0001"));
                App.Click("Main/getaward/AwardList/base/BtnExit");
                App.Assert(() => App.Find("Main/getaward") == null, "the awards close");
            });
        }

        /// Feedback under ten characters is refused on the spot; longer feedback is sent, and the
        /// record page lists what was sent.
        [Fact]
        public void FeedbackNeedsTenCharactersAndIsListedOnceSent()
        {
            Session.Lobby();
            string page = "Main/qa/FeedbackPage/";
            App.Click("Main/lobby/bottomleft/qa_btn");
            App.Assert(() => App.Find(page + "Submit_Btn") != null, "the feedback view shows");
            // "too short" has nine characters, one under the ten needed, so the error box must
            // show without any message box being raised.
            App.Type(page + "FeedbackInput", "too short");
            App.Click(page + "Submit_Btn");
            App.Assert(() => App.Find(page + "Errorbox") != null, "the error shows");
            string rows = "Main/qa/RecordPage/ListPanelOffset/ListPanel/GameObject/Table/";
            // Each pass sends a new text and waits for its record row, 00 for the first and 01 for
            // the second, so rows follow the sending order.
            foreach (string row in new[] { "00", "01" })
            {
                App.Type(page + "FeedbackInput", "Feedback number " + row + " for the hall");
                App.Click(page + "Submit_Btn");
                // The message must be closed before the next text is typed, or the next click
                // would land under it.
                StoreTests.CloseAlert("[000000]190010");
                App.Assert(() => App.Find(rows + row) != null, "the record lists the feedback");
            }
            // Only the first row's reply is checked.
            Assert.Equal("Thanks. It was received.", App.Label(rows + "00/Reply_text"));
            App.Click("Main/qa/QA_Anchor/QA_Back");
            App.Assert(() => App.Find("Main/qa") == null, "the feedback view closes");
        }

        /// The help view opens from the lobby and closes.
        [Fact]
        public void HelpOpensAndCloses()
        {
            Session.Lobby();
            App.Click("Main/lobby/topleft/btn_help");
            App.Assert(() => App.Find("Main/help/btnExit") != null, "the help shows");
            App.Click("Main/help/btnExit");
            App.Assert(() => App.Find("Main/help") == null, "the help closes");
        }

        /// No button opens the records view: shown by its notification, back switches from the
        /// history to the player's records, and close removes it.
        [Fact]
        public void RecordsSwitchFromHistoryToMine()
        {
            Session.Lobby();
            // The records view is opened by sending its notification straight through GameFacade.
            GameFacade.Instance.SendNotification("RecordMediatorshow");
            App.Assert(() => App.Find("Main/record/HistoricalRecord/BackOf") != null, "the history shows");
            App.Click("Main/record/HistoricalRecord/BackOf");
            // Back swaps the history for the player's list inside the same view rather than
            // closing it, so both conditions are checked together.
            App.Assert(() => App.Find("Main/record/HistoricalRecord") == null && App.Find("Main/record/RecordList") != null, "my records show");
            App.Click("Main/record/RecordList/CloseBtn");
            App.Assert(() => App.Find("Main/record") == null, "the records close");
        }
    }
}
