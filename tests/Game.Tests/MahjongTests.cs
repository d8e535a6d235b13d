using System;
using System.Collections.Generic;
using System.Linq;
using GameHall;
using PeldaVio.Comm;
using UnityEngine;
using Xunit;
using static Game.Tests.MahjongTests;

namespace Game.Tests
{
    /// Mahjong (four people, two people, the championship) played from the lobby against the server
    /// stand-in's players: sit, the banker's side bets, the deal, discards, the hand to its
    /// settlement, back to the lobby.
    public class MahjongTests : IClassFixture<Stands>
    {
        internal const string Card = "Main/handcard/Panel/card/";
        internal const string Buttons = "Main/handcard/Panel_btn";
        const string Bet = "Main/setbanker/";

        [Fact]
        public void FourPeopleHandFromTheLobby()
        {
            PlayFromTheLobby(GameId_Type.GameId_Type_Mahjong);
        }

        [Fact]
        public void TwoPeopleHandFromTheLobby()
        {
            PlayFromTheLobby(GameId_Type.GameId_Type_TwoPeople);
        }

        /// The connection drops at the user's turn: back at the same table through the recovery, the
        /// user holds the same tiles, has the turn again and plays the hand on to its settlement. On
        /// an account of its own, so that the other tests' hands keep their count (every third hand
        /// brings the lucky card, whose prize moves the purse).
        [Fact]
        public void FourPeopleHandRecoveredAfterTheConnectionDrops()
        {
            Session.Lobby();
            Session.As("r" + (DateTime.Now.Ticks % 100000000), string.Empty, () =>
            {
                RoomType(GameId_Type.GameId_Type_Mahjong, "0");
                App.Assert(() => Shown("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1"), "the rooms show");
                App.Click("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1");
                SideBet();
                Wait(() => Shown(Card + "1") && Hand().Length >= 13, 30, "the deal reaches the hand");
                App.Click("Main/gamemenu/Panel_menu_exit/btn_state");
                Wait(() => { Pass(); return MyTurn(); }, 90, "the turn comes to the user");
                string[] hand = Hand().OrderBy(t => t).ToArray();
                Session.Drop();
                Assert.Equal(hand, Hand().OrderBy(t => t).ToArray());
                App.Assert(MyTurn, "the turn is the user's again");
                BackToTheLobby(PlayHand());
            });
        }

        /// A hand in the first room for beans: the user asks to leave the table after it, and the
        /// settlement's scores move the money.
        static void PlayFromTheLobby(GameId_Type game)
        {
            Session.Lobby();
            RoomType(game, "0");
            App.Assert(() => Shown("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1"), "the rooms show");
            App.Click("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1");
            if (game == GameId_Type.GameId_Type_Mahjong)
                SideBet();
            Wait(() => Shown(Card + "1") && Hand().Length >= 13, 30, "the deal reaches the hand");
            if (game == GameId_Type.GameId_Type_Mahjong)
                Phrase();
            int money = GameClient.GetMyCurMoney();
            App.Click("Main/gamemenu/Panel_menu_exit/btn_state");
            Assert.Equal(3, GameClient.getMyPlaySite().g_end_action);
            MahjongGameProxy table = PlayHand();
            Assert.Equal(money + int.Parse(table.Scores[0]), GameClient.GetMyCurMoney());
            BackToTheLobby(table);
        }

        /// From the deal: a discard of the user (it leaves the hand), then the hand played out to
        /// its settlement, whose scores add up to nothing.
        internal static MahjongGameProxy PlayHand()
        {
            Wait(() => Shown(Card + "1") && Hand().Length >= 13, 30, "the deal reaches the hand");
            Wait(() => { Pass(); return MyTurn(); }, 60, "the turn comes to the user");
            string[] before = Hand();
            Discard();
            App.Assert(() => Hand().Length == before.Length - 1, "the discard leaves the hand");

            MahjongGameProxy table = (MahjongGameProxy)GameFacade.Instance.RetrieveProxy(MahjongGameProxy.NAME);
            DateTime end = DateTime.Now.AddSeconds(240);
            while (!Shown("Main/settlement") || !table.CurInfo.IsInit)
            {
                if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("the hand did not end");
                Step();
            }
            Assert.Equal(0, table.Scores.Sum(int.Parse));
            return table;
        }

        /// After the hand, the user asked to leave the table: stood up in the room when the settlement
        /// is over, and offered the way back.
        internal static void BackToTheLobby(MahjongGameProxy table)
        {
            if (table.CurInfo.WinSite != -1)
            {
                PlayerProxy players = (PlayerProxy)GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME);
                UILabel winner = App.Find("Main/settlement").transform.Find("Panel_fan/Label_win").GetComponent<UILabel>();
                Assert.Contains(players.Players[(PlayerSite)table.CurInfo.WinSite].username, winner.text);
            }
            Wait(() => Shown("Main/settlement/Panel_fen/btn_return"), 60, "after the settlement the user is stood up and offered the way back");
            App.Click("Main/settlement/Panel_fen/btn_return");
            Wait(() => Shown("Main/lobby/bottomleft/Label_name") && !Shown("Main/handcard"), 20, "back in the lobby");
        }

        /// The banker sits, then the others run: the user answers the panel it is shown and its
        /// choice shows at its seat.
        static void SideBet()
        {
            Wait(() => Shown(Bet + "banker/btn_zuo20") || Shown(Bet + "normal/btn_pao10"), 30, "the banker view asks for the side bet");
            bool banker = Shown(Bet + "banker/btn_zuo20");
            App.Click(banker ? Bet + "banker/btn_zuo20" : Bet + "normal/btn_pao10");
            Wait(() => Shown(Bet + "wait/0/Label_title") && App.Label(Bet + "wait/0/Label_title") == (banker ? "座 20" : "跑 10"), 10, "the bet shows at the user's seat");
            if (banker)
            {
                Wait(() => Shown(Bet + "labanker/btn_bula") || Shown(Card + "1"), 20, "the banker may pull");
                if (Shown(Bet + "labanker/btn_bula"))
                    App.Click(Bet + "labanker/btn_bula");
            }
        }

        /// A phrase picked in the funny view (its table's text in the slot) shows at the user's seat
        /// and, passed on by the server, comes back from the stand-in player next to the user.
        static void Phrase()
        {
            const string slot = "Main/interesting/InterestingPanel/anchor/InterestingBK/CollectionText/InterestingText2";
            App.Click("Main/gamemenu/Panel_menu/btn_funny");
            Assert.Equal("Phrase 2", App.Label(slot));
            App.Click(slot + "/Sprite");
            Func<int, string> tip = seat => Shown("Main/playerinfo/tip/" + seat + "/tip(Clone)/Label") ? App.Label("Main/playerinfo/tip/" + seat + "/tip(Clone)/Label") : null;
            Assert.Equal("Phrase 2", tip(0));
            Wait(() => tip(1) == "Phrase 2", 10, "the phrase shows at the next seat");
        }

        /// One move of the user: a discard of the drawn tile on its turn, else a pass on a claim.
        internal static void Step()
        {
            if (MyTurn())
                Discard();
            else
                Pass();
        }

        /// Passes on a claim that the user is offered (the pass button "9_<tile>").
        internal static void Pass()
        {
            Transform buttons = Shown(Buttons) ? App.Find(Buttons).transform : null;
            Transform pass = buttons == null ? null : Enumerable.Range(0, buttons.childCount).Select(buttons.GetChild)
                .FirstOrDefault(t => t.name.StartsWith("9_") && t.gameObject.activeInHierarchy);
            if (pass != null && !MyTurn())
                App.Click(Buttons + "/" + pass.name);
            Env.Frames(3);
        }

        static void Discard()
        {
            App.Click(Card + "14");
            App.Click(Card + "14");
            App.Assert(() => !MyTurn(), "the discard ends the turn");
        }

        internal static bool MyTurn()
        {
            PlayerProxy players = (PlayerProxy)GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME);
            return players.IsMyTurn && Hand().Length % 3 == 2 && Shown(Card + "14");
        }

        internal static string[] Hand()
        {
            PlayerProxy players = (PlayerProxy)GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME);
            GamePlayer me;
            return players.PlayerModels.TryGetValue(PlayerSite.MySite, out me) && me.HandCards != null ? me.HandCards : new string[0];
        }

        /// Picks the game in the lobby's game list, then its room type (0 normal rooms, 4 championships).
        internal static void RoomType(GameId_Type game, string type)
        {
            const string games = "Main/roomtype/RoomPanel/GamePage/SelectGameScroll/Table";
            const string types = "Main/roomtype/RoomPanel/MainPage/SelectRoomScroll/Table";
            App.Assert(() => Shown(games), "the game list shows");
            Transform list = App.Find(games).transform;
            App.Click(Enumerable.Range(0, list.childCount).Select(i => games + "/" + list.GetChild(i).name + "/game_icon")
                .First(p => Shown(p) && GlobalVar.GetGameIdType(App.Label(p + "/type")) == game));
            App.Assert(() => Shown(types + "/0"), "the room types show");
            Transform tl = App.Find(types).transform;
            App.Click(Enumerable.Range(0, tl.childCount).Select(i => types + "/" + tl.GetChild(i).name)
                .First(p => Shown(p + "/type") && App.Label(p + "/type") == type));
        }

        internal static void Wait(Func<bool> condition, int seconds, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("timed out waiting until " + what);
                Env.Frames(1);
                System.Threading.Thread.Sleep(5);
            }
        }

        internal static bool Shown(string path) { return App.Find(path) != null; }
    }

    /// A won hand in a process of its own, on a server stand-in whose deals start from a set wall.
    public class MahjongWinTests : IClassFixture<Stands>
    {
        /// The user's nine tiles of a suit (1112345678999: it waits on any of them), the stand-in's
        /// honours, an honour for the banker, then the suit: the user wins by its first draw; a user that
        /// plays on discards the next honours, which give the stand-in its win.
        const string Wall = "10,10,10,11,12,13,14,15,16,17,18,18,18,30,30,30,31,31,31,32,32,32,33,33,34,35,36,11,12,34,34,33";

        /// The two-person room, the user asking to leave after each hand: the settlement names the user
        /// and lays out its winning hand with the winning tile, then plays through to the scores (its
        /// self-drawn win moves the base score times the shown total to its purse) and offers
        /// continue, which seats the user at the next deal; the user plays on past its win there and
        /// loses, its score shown as a loss; after that hand it goes back.
        [Fact]
        public void WonHandSettlesToTheNextHand()
        {
            Server.Start(Wall);
            Session.Lobby();
            RoomType(GameId_Type.GameId_Type_TwoPeople, "0");
            App.Assert(() => Shown("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1"), "the rooms show");
            App.Click("Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1");
            MahjongGameProxy table = (MahjongGameProxy)GameFacade.Instance.RetrieveProxy(MahjongGameProxy.NAME);
            for (int hand = 1; hand <= 2; hand++)
            {
                Wait(() => Shown(Card + "1") && Hand().Length >= 13 && !Shown("Main/settlement"), 60, "the deal reaches the hand");
                App.Click("Main/gamemenu/Panel_menu_exit/btn_state");
                int money = GameClient.GetMyCurMoney();
                DateTime end = DateTime.Now.AddSeconds(120);
                while (!Shown("Main/settlement") || !table.CurInfo.IsInit)
                {
                    if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("the hand did not end");
                    if (hand == 1) StepToWin(); else Step();
                }
                Assert.Equal(hand == 1, table.CurInfo.WinSite == 0);
                Transform settlement = App.Find("Main/settlement").transform;
                Assert.Equal(table.CurInfo.CurCard, settlement.Find("Panel_card/card/14/Sprite").GetComponent<UISprite>().spriteName);
                if (hand == 2)
                {
                    UILabel score = settlement.Find("Panel_fen/0/Label_+-").GetComponent<UILabel>();
                    Wait(() => score.text.EndsWith(table.Scores[0]), 30, "the loss is counted");
                    Assert.Equal(table.Scores[0], score.text);
                    break;
                }
                Wait(() => Shown("Main/settlement/Panel_fen/btn_goon"), 60, "the settlement plays through to continue");
                int total = int.Parse(settlement.Find("Panel_fan/Label_totle").GetComponent<UILabel>().text);
                Assert.Equal(money + GameClient.GetCurGameRoom().base_score * total, GameClient.GetMyCurMoney());
                App.Click("Main/settlement/Panel_fen/btn_goon");
            }
            BackToTheLobby(table);
        }

        /// One move of a user playing to win: a win when offered, else on its turn the discard that
        /// waits on most tiles (or, short of a ready hand, its least connected tile), else a pass.
        internal static void StepToWin()
        {
            Transform buttons = Shown(Buttons) ? App.Find(Buttons).transform : null;
            Transform win = buttons == null ? null : Enumerable.Range(0, buttons.childCount).Select(buttons.GetChild)
                .FirstOrDefault(t => t.name.StartsWith("8_") && t.gameObject.activeInHierarchy);
            if (win != null)
            {
                App.Click(Buttons + "/" + win.name);
                Wait(() => Shown("Main/settlement"), 30, "the win settles");
                return;
            }
            if (!MyTurn())
            {
                Pass();
                return;
            }
            List<int> hand = Hand().Select(int.Parse).ToList();
            Func<int, List<int>> without = d => { List<int> h = new List<int>(hand); h.Remove(d); return h; };
            string tile = hand.Distinct()
                .OrderByDescending(d => Enumerable.Range(0, 37).Count(k => GameServer.MahjongTable.IsWin(without(d).Concat(new[] { k }).ToList())))
                .ThenBy(d => hand.Count(x => x == d) * 3 + (d >= 30 ? 0 : hand.Count(x => x != d && x / 10 == d / 10 && Math.Abs(x - d) <= 2)))
                .First().ToString("00");
            string slot = Enumerable.Range(1, 14).Select(i => Card + i).First(p => Shown(p + "/Sprite") && App.Find(p + "/Sprite").GetComponent<UISprite>().spriteName == tile);
            App.Click(slot);
            App.Click(slot);
            App.Assert(() => !MyTurn(), "the discard ends the turn");
        }
    }

    /// The championship in a process of its own: a third hand on one account brings the lucky card.
    public class MahjongChampionshipTests : IClassFixture<Stands>
    {
        /// The championship's sit-and-go: signing up takes the fee and its table deals at once; after
        /// a hand the user gives the match up for the lobby.
        [Fact]
        public void ChampionshipHandFromTheLobby()
        {
            SignUp();
            MahjongTests.PlayHand();

            App.Click("Main/gamemenu/Panel_menu_exit/btn_exit");
            App.Assert(() => MahjongTests.Shown("Main/alert/base/btn_right"), "giving up asks first");
            App.Click("Main/alert/base/btn_right");
            MahjongTests.Wait(() => MahjongTests.Shown("Main/lobby/bottomleft/Label_name") && !MahjongTests.Shown("Main/handcard"), 20, "back in the lobby");
        }

        /// The sit-and-go is one table, its final: after its three hands the user's rank by the
        /// table's scores is its place, shown on the championship's result with the prize of the
        /// match's award list, which the account gets; the result's button leads back to the lobby.
        [Fact]
        public void SitAndGoEndsWithItsResult()
        {
            const string result = "Main/champinshipui/Panel_settlement/";
            SignUp();
            int[] totals = new int[4];
            for (int hand = 0; hand < 3; hand++)
            {
                List<string> scores = MahjongTests.PlayHand().Scores;
                for (int i = 0; i < 4; i++)
                    totals[i] += int.Parse(scores[i]);
            }
            int money = 0, crabs = 0;
            MahjongTests.Wait(() =>
            {
                if (MahjongTests.Shown(result + "Label_rank")) return true;
                money = GameClient.GetMyCurMoney();
                crabs = GameClient.hall_userinfo[0];
                return false;
            }, 30, "the match's result shows");
            int place = 1 + totals.Count(x => x > totals[0]);
            Assert.Equal(place.ToString(), App.Label(result + "Label_rank"));
            Assert.Equal("获得奖品：" + (place == 1 ? "20000快乐豆" : place <= 3 ? "5000快乐豆" : "10螃蟹"), App.Label(result + "Label_award"));
            MahjongTests.Wait(() => GameClient.GetMyCurMoney() == money + (place == 1 ? 20000 : place <= 3 ? 5000 : 0)
                && GameClient.hall_userinfo[0] == crabs + (place == 4 ? 10 : 0), 10, "the prize is paid");
            App.Click(result + "btn_back");
            MahjongTests.Wait(() => MahjongTests.Shown("Main/lobby/bottomleft/Label_name") && !MahjongTests.Shown("Main/champinshipui/Panel_settlement"), 20, "back in the lobby");
        }

        /// Signs up for the Mahjong sit-and-go from the lobby.
        static void SignUp()
        {
            const string list = "Main/toppricematchsignup/signUpList/list/panel/table";
            Session.Lobby();
            int money = GameClient.GetMyCurMoney();
            MahjongTests.RoomType(GameId_Type.GameId_Type_Mahjong, "4");
            App.Assert(() => MahjongTests.Shown(list), "the championships show");
            Transform rows = App.Find(list).transform;
            string row = Enumerable.Range(0, rows.childCount).Select(i => list + "/" + rows.GetChild(i).name)
                .First(r => MahjongTests.Shown(r + "/lb_title") && App.Label(r + "/lb_title") == "Mahjong sit-and-go");
            App.Click(row + "/BtnDetails");
            App.Assert(() => MahjongTests.Shown("Main/toppricematchsignup/signUp/right/BtnSignUp"), "the championship's page shows");
            App.Click("Main/toppricematchsignup/signUp/right/BtnSignUp");
            App.Assert(() => GameClient.GetMyCurMoney() == money - 1000, "the sign-up takes the fee");
        }
    }
}
