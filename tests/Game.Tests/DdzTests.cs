using System;
using System.Collections.Generic;
using System.Linq;
using GameHall;
using PeldaVio.Comm;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// The landlord games (Ddz, Jzd) played from the lobby against the server stand-in's players:
    /// sit, deal, bid, plays checked by the game's table client, settlement, back to the lobby.
    public class DdzTests : IClassFixture<Stands>
    {
        const string Menu = "Main/ddzmenu/anchorcenterpc/";
        const string Hand = "Main/handpoker/anchorbtmpc/mypoker";
        const string MyScore = "Main/ddzsettlement/settlement/anchorbtm";

        [Fact]
        public void DdzHandFromTheLobby()
        {
            PlayFromTheLobby(GameId_Type.GameId_Type_Ddz);
        }

        [Fact]
        public void JzdHandFromTheLobby()
        {
            PlayFromTheLobby(GameId_Type.GameId_Type_Jzd);
        }

        /// A hand in the first room for beans, chosen once dealt to leave the table at its end, then the lobby.
        static void PlayFromTheLobby(GameId_Type game)
        {
            FirstRoom(game);
            App.Assert(() => Cards().Count == 17 && App.Clickable("Main/ddzmenu/anthortop/btnexittogol"), "the hand deals and leaving at its end can be chosen");
            App.Click("Main/ddzmenu/anthortop/btnexittogol");
            PlayHand();
            App.Assert(() => Shown("Main/ddzmenu/emptytablemenu/exit/btnexit/Sprite"), "the table is left after the hand");
            App.Click("Main/ddzmenu/emptytablemenu/exit/btnexit/Sprite");
            App.Assert(() => Shown("Main/lobby/bottomleft/Label_name") && !Shown("Main/ddzmenu"), "back in the lobby");
        }

        /// From the lobby to the game's first room for beans.
        static void FirstRoom(GameId_Type game)
        {
            Session.Lobby();
            RoomType(game, 0);
            App.Assert(() => Shown("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1"), "the rooms show");
            App.Click("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1");
        }

        /// The connection drops mid-hand: the client connects again by itself, comes back to the same
        /// table through its recovery, with the user's cards, and the hand goes on to the user's move.
        [Fact]
        public void DdzHandRecoveredAfterTheConnectionDrops()
        {
            FirstRoom(GameId_Type.GameId_Type_Ddz);
            DropAndRecover();
        }

        /// Once dealt, the connection drops: the client connects again by itself, comes back to the
        /// same table through its recovery, with the user's cards, and the hand goes on to the user's move.
        internal static void DropAndRecover()
        {
            App.Assert(() => Cards().Count == 17, "the deal reaches the hand");
            string hand = string.Join(",", Cards().Select(c => c.name).OrderBy(n => n));
            Session.Drop();
            Assert.Equal(hand, string.Join(",", Cards().Select(c => c.name).OrderBy(n => n)));
            App.Assert(() => Shown(Menu + "jiaofen/btnnocall") || Shown(Menu + "chupai/btnchupai") || Shown(Menu + "chupai/btnyaobuqi"), "the hand goes on to the user's move");
        }

        /// The connection drops mid-hand and the client, running no frames, connects again only after
        /// the kept hand has ended: the login shows that hand's result, the user's money as the server
        /// settled it.
        [Fact]
        public void DdzResultOfAHandMissedShowsAtTheNextLogin()
        {
            const string result = "Main/alert/MahjongSettlementUi/settlement/";
            FirstRoom(GameId_Type.GameId_Type_Ddz);
            App.Assert(() => Cards().Count == 17, "the deal reaches the hand");
            int money = GameClient.GetMyCurMoney();
            Session.Close();
            Server.AwaitLog(Session.Name + " did not come back to table", 120);
            App.Assert(() => Shown(result + "0/SettlementInfo/detail"), "the result of the missed hand shows");
            string won = result + "0/SettlementInfo/detail/" + (Shown(result + "0/SettlementInfo/detail/Label_win") ? "Label_win" : "Label_lose");
            Assert.Equal(GameClient.GetMyCurMoney() - money, int.Parse(App.Label(won).TrimStart('+')));
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => Shown(result + i + "/SettlementInfo/detail")));
        }

        /// The server stand-in stops and starts again at a table: the drop's alert connects again,
        /// which logs in again (the restarted stand-in kept the account) and sits the user at a
        /// table of the same room, with a new deal and the user's move.
        [Fact]
        public void DdzTableBackAfterTheServerRestarts()
        {
            FirstRoom(GameId_Type.GameId_Type_Ddz);
            App.Assert(() => Cards().Count == 17, "the deal reaches the hand");
            GameRoom room = GameClient.GetCurGameRoom();
            string hand = string.Join(",", Cards().Select(c => c.name).OrderBy(n => n));
            Server.Restart(() => App.Assert(() => Shown("Main/alert/type0/btn_right"), "the drop offers to connect again"));
            App.Click("Main/alert/type0/btn_right");
            App.Assert(() => Cards().Count == 17 && string.Join(",", Cards().Select(c => c.name).OrderBy(n => n)) != hand, "back at a table with a new deal");
            Assert.Equal(room.gameid + room.room_id, GameClient.GetCurGameRoom().gameid + GameClient.GetCurGameRoom().room_id);
            App.Assert(() => Shown(Menu + "jiaofen/btnnocall") || Shown(Menu + "chupai/btnchupai") || Shown(Menu + "chupai/btnyaobuqi"), "the hand goes on to the user's move");
        }

        /// Signs up for the game's sit-and-go championship, which starts at once, plays a hand of
        /// it and gives the match up for the lobby once the next hand allows it.
        internal static void PlayChampionship(GameId_Type game, string match)
        {
            SignUpChampionship(game, match);
            PlayHand();
            GiveUpChampionship();
        }

        /// Signs up from the lobby for the game's championship of that name, a sit-and-go that starts
        /// at once and deals at its table.
        internal static void SignUpChampionship(GameId_Type game, string match)
        {
            const string list = "Main/toppricematchsignup/signUpList/list/panel/table";
            Session.Lobby();
            int money = GameClient.GetMyCurMoney();
            RoomType(game, 4);
            App.Assert(() => Shown(list), "the championships show");
            Transform rows = App.Find(list).transform;
            string row = Enumerable.Range(0, rows.childCount).Select(i => list + "/" + rows.GetChild(i).name)
                .First(r => Shown(r + "/lb_title") && App.Label(r + "/lb_title") == match);
            App.Click(row + "/BtnDetails");
            App.Assert(() => Shown("Main/toppricematchsignup/signUp/right/BtnSignUp"), "the championship's page shows");
            App.Click("Main/toppricematchsignup/signUp/right/BtnSignUp");
            App.Assert(() => GameClient.GetMyCurMoney() < money, "the sign-up takes the fee");
            App.Assert(() => Shown(Hand), "the match starts at once and its table deals");
        }

        /// Gives the championship up for the lobby once the hand allows it.
        internal static void GiveUpChampionship()
        {
            App.Assert(() => App.Clickable("Main/ddzmenu/anthortop/btnExitGame"), "the next hand lets the match be given up");
            App.Click("Main/ddzmenu/anthortop/btnExitGame");
            App.Assert(() => Shown("Main/alert/base/btn_right"), "giving up asks first");
            App.Click("Main/alert/base/btn_right");
            App.Assert(() => Shown("Main/lobby/bottomleft/Label_name") && !Shown("Main/ddzmenu"), "back in the lobby");
        }

        /// Picks the game in the lobby's game list, then its rooms of that room type.
        static void RoomType(GameId_Type game, int type)
        {
            const string games = "Main/roomtype/RoomPanel/GamePage/SelectGameScroll/Table";
            const string types = "Main/roomtype/RoomPanel/MainPage/SelectRoomScroll/Table";
            App.Assert(() => Shown(games), "the game list shows");
            Transform list = App.Find(games).transform;
            string icon = Enumerable.Range(0, list.childCount).Select(i => games + "/" + list.GetChild(i).name + "/game_icon")
                .First(p => Shown(p) && GlobalVar.GetGameIdType(App.Label(p + "/type")) == game);
            App.Click(icon);
            App.Assert(() => Shown(types + "/0"), "the room types show");
            Transform tl = App.Find(types).transform;
            App.Click(Enumerable.Range(0, tl.childCount).Select(i => types + "/" + tl.GetChild(i).name)
                .First(p => Shown(p + "/type") && App.Label(p + "/type") == type.ToString()));
        }

        static List<GameObject> Cards()
        {
            return DdzBar.PokerManager.instance.lMyPoker.Where(c => c != null && c.activeInHierarchy).ToList();
        }

        static List<GameObject> Raised()
        {
            return Cards().Where(c => c.transform.localPosition.y > 0).ToList();
        }

        static bool Shown(string path) { return App.Find(path) != null; }

        static bool CanPlay() { return App.Find(Menu + "chupai/btnchupai").GetComponent<ButtonEvent>().isEnabled; }

        static void Press(string button)
        {
            App.Click(button);
            App.Assert(() => !Shown(button), "the button's group closes");
        }

        /// Passes the bid, then plays each turn, the landlord's icon alone showing: leading, the
        /// lowest card; following, first a card or a selection that does not beat the last play
        /// (the table client keeps the play button off), then the server's hint. A selection that
        /// cannot beat must come up once. The hand ends with the settlement of the three scores:
        /// what one side wins, the other loses.
        static void PlayHand()
        {
            App.Assert(() => Cards().Count == 17, "the deal reaches the hand");
            bool refused = false;
            DateTime end = DateTime.Now.AddSeconds(240);
            while (!Shown(MyScore))
            {
                if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("the hand did not end");
                if (Shown(Menu + "jiaofen/btnnocall"))
                    Press(Menu + "jiaofen/btnnocall");
                else if (Shown(Menu + "chupai/btnyaobuqi"))
                    Press(Menu + "chupai/btnyaobuqi");
                else if (Shown(Menu + "chupai/btnchupai"))
                {
                    Assert.Single(App.Find("Main").GetComponentsInChildren<Transform>().Where(t => t.name == "dizhu" && t.parent.name == "dizhupan"));
                    List<GameObject> cards = Cards();
                    GameObject lowest = cards.Last();
                    if (Shown(Menu + "chupai/btnbuchu"))
                    {
                        if (!refused)
                        {
                            App.Click(Hand + "/" + lowest.name);
                            List<GameObject> up = Raised();
                            if (up.Count > 1)
                                App.Click(Hand + "/" + up.First(c => c != lowest).name);
                            if (Raised().Count > 0 && !CanPlay())
                                refused = true;
                            foreach (GameObject c in Raised())
                                App.Click(Hand + "/" + c.name);
                        }
                        App.Click(Menu + "chupai/btntishi");
                        App.Assert(() => Raised().Count > 0, "the hint raises cards");
                    }
                    else
                        App.Click(Hand + "/" + lowest.name);
                    Assert.True(CanPlay(), "the table client accepts the play");
                    Press(Menu + "chupai/btnchupai");
                    App.Assert(() => Cards().Count < cards.Count, "the play leaves the hand");
                }
                Env.Frames(3);
            }
            Assert.True(refused, "a play that does not beat the last one is refused");
            string[] seats = { "anchorbtm", "anchorrt", "anchorlt" };
            App.Assert(() => seats.All(a => Shown(Score(a, "scoresucess")) || Shown(Score(a, "scorefail"))), "the settlement shows the scores");
            Assert.Equal(0, seats.Sum(a => int.Parse(App.Label(Shown(Score(a, "scoresucess")) ? Score(a, "scoresucess") : Score(a, "scorefail")).TrimStart('+'))));
        }

        static string Score(string seat, string kind)
        {
            return "Main/ddzsettlement/settlement/" + seat + "/" + kind + "/Label";
        }
    }

    /// The championships in a process of their own: a third hand on one account brings the lucky card.
    public class DdzChampionshipTests : IClassFixture<Stands>
    {
        [Fact]
        public void DdzChampionshipHandFromTheLobby()
        {
            DdzTests.PlayChampionship(GameId_Type.GameId_Type_Ddz, "Doudizhu sit-and-go");
        }

        [Fact]
        public void JzdChampionshipHandFromTheLobby()
        {
            DdzTests.PlayChampionship(GameId_Type.GameId_Type_Jzd, "Jzd sit-and-go");
        }

        /// The connection drops mid-hand at a championship's table: the hand comes back through the
        /// client's recovery, within the match (its stage shows the user's rank among the table, the
        /// seat its score box), which can then be given up.
        [Fact]
        public void DdzChampionshipHandRecoveredAfterTheConnectionDrops()
        {
            DdzTests.SignUpChampionship(GameId_Type.GameId_Type_Ddz, "Doudizhu sit-and-go");
            // As in a program started anew, the client knows no match until the server logs it in again.
            PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom = new MatchRoom();
            DdzTests.DropAndRecover();
            Assert.Equal("1/3", App.Label("Main/champinshipui/Panel_message/Panel_progress/alert/Label_rank"));
            App.Assert(() => App.Find("Main/ddzdesk/anchorlbpc/champininfo") != null, "the score and rank box under the seat shows again");
            DdzTests.GiveUpChampionship();
        }
    }
}
