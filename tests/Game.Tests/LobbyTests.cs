using GameHall;
using PeldaVio.Comm;
using Xunit;

namespace Game.Tests
{
    public class LobbyTests : IClassFixture<Stands>
    {
        const string Rooms = "Main/roomtype/RoomPanel/", Games = Rooms + "GamePage/SelectGameScroll/Table/";
        const string Types = Rooms + "MainPage/SelectRoomScroll/Table/", List = Rooms + "NormalPage/SelectRoomScroll1/UiGrid/";

        /// Picks a game on the lobby's game list; a game with more than one room type shows them
        /// first and the first one is taken.
        static void SelectGame(int slot)
        {
            UserInfoTests.Home();
            App.Assert(() => App.Find(Games + slot + "/game_icon") != null, "the game list shows");
            App.Click(Games + slot + "/game_icon");
            App.Assert(() => App.Find(Types + "0") != null || App.Find(List + "3") != null, "the game's rooms show");
            if (App.Find(List + "3") == null)
                App.Click(Types + "0");
            App.Assert(() => App.Find(List + "3/roomid") != null, "the room list shows");
        }

        static void BackToGames()
        {
            App.Click(Rooms + "NormalPage/BackOff");
            App.Assert(() => App.Find(Types + "0") != null || App.Find(Games + "0/game_icon") != null, "the room list closes");
            if (App.Find(Types + "0") != null)
                App.Click(Rooms + "MainPage/BackOff");
            App.Assert(() => App.Find(Games + "0/game_icon") != null, "the game list shows again");
        }

        static void BackFromTable()
        {
            App.Assert(() => App.Find("Main/desk") != null, "the table shows");
            GameFacade.Instance.SendNotification("back lobby");
            App.Assert(() => GameClient.GetCurGameRoom() == null && App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows again");
        }

        /// The lobby's notices count a new account's unread messages and finished tasks.
        [Fact]
        public void LobbyTipsCountMessagesAndTasks()
        {
            UserInfoTests.AsNewAccount(() =>
            {
                App.Assert(() => App.Find("Main/lobby/topleft/btn_msg/tip/Label") != null && App.Find("Main/lobby/bottomcenter/btn_task/tip/Label") != null, "the tips show");
                Assert.Equal("2", App.Label("Main/lobby/topleft/btn_msg/tip/Label"));
                Assert.Equal("1", App.Label("Main/lobby/bottomcenter/btn_task/tip/Label"));
            });
        }

        /// Each game of the shipped game list shows its own rooms from its room table; Mahjong
        /// has a normal and a wheel-match room type.
        [Fact]
        public void EachGameListsItsRooms()
        {
            string[] ids = { "hhmj", "ermj", "ddz", "jzd", "zjh", "sh" };
            for (int slot = 0; slot < ids.Length; slot++)
            {
                SelectGame(slot);
                for (int room = 1; room <= 3; room++)
                {
                    Assert.Equal(ids[slot], App.Label(List + room + "/gameid"));
                    Assert.Equal(room.ToString(), App.Label(List + room + "/roomid"));
                }
                Assert.Equal("中级场", App.Label(List + "3/roomtitles"));
                BackToGames();
            }
            App.Click(Games + "0/game_icon");
            App.Assert(() => App.Find(Types + "1") != null, "Mahjong's room types show");
            Assert.Equal("Wheel match", App.Label(Types + "1/text"));
            App.Click(Types + "1");
            App.Assert(() => App.Find(Rooms + "WheelPage/SelectRoomScroll/UiGrid/1/roomid") != null, "the wheel matches show");
            Assert.Equal("4", App.Label(Rooms + "WheelPage/SelectRoomScroll/UiGrid/1/roomid"));
            App.Click(Rooms + "WheelPage/BackOff");
            App.Assert(() => App.Find(Types + "0") != null, "the room types show again");
            App.Click(Rooms + "MainPage/BackOff");
            App.Assert(() => App.Find(Games + "0/game_icon") != null, "the game list shows again");
        }

        /// Quick start takes the room that the purse suits (20000 beans: base score 100), leaves
        /// the lobby and enters that room; back in the lobby the room is left.
        [Fact]
        public void QuickStartEntersTheRecommendedRoom()
        {
            SelectGame(0);
            App.Click("Main/lobby/bottomright/btn_start");
            App.Assert(() => GameClient.GetCurGameRoom() != null && App.Find("Main/lobby") == null, "the room is entered and the lobby left");
            Assert.Equal("hhmj", GameClient.GetCurGameRoom().gameid);
            Assert.Equal(2, GameClient.GetCurGameRoom().room_id);
            BackFromTable();
        }

        /// A room whose stake the purse does not cover is refused: the lobby's message box says so
        /// and, once closed, the player is still at the room list.
        [Fact]
        public void RoomAboveThePurseIsRefused()
        {
            SelectGame(4);
            App.Click(List + "3");
            const string Refusal = "Main/alert/LoginRoomFail/";
            App.Assert(() => App.Find(Refusal + "nobean/lableRuchanginfo") != null, "the refusal shows");
            Assert.Equal("This room needs 50000 beans.", App.Label(Refusal + "nobean/lableRuchanginfo"));
            Assert.Null(GameClient.GetCurGameRoom());
            App.Click(Refusal + "btn_exit");
            App.Assert(() => App.Find("Main/alert/LoginRoomFail") == null, "the refusal closes");
            Assert.NotNull(App.Find(List + "3"));
            BackToGames();
        }
    }
}
