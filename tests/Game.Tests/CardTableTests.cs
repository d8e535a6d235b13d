using System;
using System.Linq;
using System.Threading;
using GameHall;
using JinHuaBar;
using PeldaVio.Comm;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// JinHua and Showhand played from the lobby against the server stand-in's players: sit, deal,
    /// a bet at each of the user's turns, the settlement, the next hand, a fold, then leaving after
    /// the third hand for the lobby.
    public class CardTableTests : IClassFixture<Stands>
    {
        const string Menu = "Main/jinhuabargamemenu/Panel/";

        [Fact]
        public void JinHuaHandsFromTheLobby()
        {
            var state = GameFacade.Instance.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            var settlement = GameFacade.Instance.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            bool looked = false;
            PlayFromTheLobby(GameId_Type.GameId_Type_JinHua, "zjh", () => state.UserTalkData, () => settlement.Fens, () => state.GetPlayerState(0), () => state.BottomPool, talk =>
            {
                looked |= state.IsMingPai;
                return Menu + (state.IsMingPai ? "zjh/Right/opeator/Button_rise_call" : "zjh/Left/Button_lookcard");
            });
            Assert.True(looked, "the user's look at the cards shows them");
        }

        [Fact]
        public void ShowhandHandsFromTheLobby()
        {
            var state = GameFacade.Instance.RetrieveProxy(Showhand.ShowhandPlayerGameStateProxy.NAME) as Showhand.ShowhandPlayerGameStateProxy;
            var settlement = GameFacade.Instance.RetrieveProxy(Showhand.ShowhandSettlementOfAccountsProxy.NAME) as Showhand.ShowhandSettlementOfAccountsProxy;
            PlayFromTheLobby(GameId_Type.GameId_Type_Showhand, "sh", () => state.UserTalkData, () => settlement.Fens, () => state.GetPlayerState(0), () => state.BottomPool,
                talk => Menu + (talk.CheckBtnEnable ? "sh/Right/opeator/Button_check" : "sh/Right/opeator/Button_call"));
        }

        [Fact]
        public void JinHuaHandRecoveredAfterTheConnectionDrops()
        {
            var state = GameFacade.Instance.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            var settlement = GameFacade.Instance.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            RecoverHand(GameId_Type.GameId_Type_JinHua, "zjh", () => state.UserTalkData, () => settlement.Fens, Enumerable.Range(0, 3).Select(i => "normalPoker/poker_ming/poker_ming_" + i).ToArray(),
                talk => Menu + "zjh/Right/opeator/Button_rise_call");
        }

        [Fact]
        public void ShowhandHandRecoveredAfterTheConnectionDrops()
        {
            var state = GameFacade.Instance.RetrieveProxy(Showhand.ShowhandPlayerGameStateProxy.NAME) as Showhand.ShowhandPlayerGameStateProxy;
            var settlement = GameFacade.Instance.RetrieveProxy(Showhand.ShowhandSettlementOfAccountsProxy.NAME) as Showhand.ShowhandSettlementOfAccountsProxy;
            RecoverHand(GameId_Type.GameId_Type_Showhand, "sh", () => state.UserTalkData, () => settlement.Fens, new[] { "poker_sh/normalPoker/poker0_root/poker_0", "poker_sh/normalPoker/poker_1" },
                talk => Menu + (talk.CheckBtnEnable ? "sh/Right/opeator/Button_check" : "sh/Right/opeator/Button_call"));
        }

        /// The connection drops at the user's turn, once the user looked at its cards: back at the
        /// same table through the recovery, the user's cards show again and the turn is offered
        /// again, with the other seats' figures; the hand goes on to its settlement, then the user
        /// leaves for the lobby. cards: the user's card sprites (at the first turn) under its seat.
        static void RecoverHand(GameId_Type game, string panel, Func<UserTalkData> talk, Func<int[]> scores, string[] cards, Func<UserTalkData, string> bet)
        {
            const string seat = "Main/jinhuabardesk/panel_game/0/person/character_0/";
            Func<string> mine = () => string.Join(",", cards.Select(p => App.Find(seat + p) == null ? "-" : App.Find(seat + p).GetComponent<UISprite>().spriteName));
            Session.Lobby();
            int[] before = scores();
            UserTalkData offered = talk();
            EnterRoom(game);
            App.Assert(() => App.Find(Menu + "public/Right/Toggle_Exit") != null, "the table shows");
            App.Click(Menu + "public/Right/Toggle_Exit");
            Run(() => talk() != offered && talk().Seat == 0 && App.Find(Menu + panel + "/Left/Button_lookcard") != null, 60, "the user's turn", () => { });
            App.Click(Menu + panel + "/Left/Button_lookcard");
            App.Assert(() => !mine().Split(',').Any(c => c == "-" || c == "" || c == "53"), "the look shows the user's cards");
            string hand = mine();
            offered = talk();
            Session.Drop();
            Assert.Equal(hand, mine());
            App.Assert(() => talk() != offered && talk().Seat == 0, "the turn is offered again");
            App.Assert(() => Enumerable.Range(1, GameClient.GetCurGameTable().site_count - 1).All(i => App.Find("Main/jinhuabardesk/panel_game/" + i + "/person/character_" + i) != null), "the other seats' figures show");
            UserTalkData answered = null;
            Run(() => scores() != before, 120, "the hand ends with the settlement", () =>
            {
                UserTalkData t = talk();
                if (t != null && t != answered && t.Seat == 0)
                {
                    answered = t;
                    App.Click(bet(t));
                }
            });
            Run(() => App.Find(Menu + "public/leftbottom/Button_Exit") != null, 20, "the table is left after the hand", () => { });
            App.Click(Menu + "public/leftbottom/Button_Exit");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_gold") != null && App.Find("Main/jinhuabardesk") == null, "back in the lobby");
        }

        /// A turn of the user left unanswered: the server plays it and reports the user's messages
        /// late (netdelaynotify), which the JinHua table shows as a notice.
        [Fact]
        public void JinHuaTurnLeftUnansweredShowsTheDelayNotice()
        {
            var state = GameFacade.Instance.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            var settlement = GameFacade.Instance.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            const string Notice = "Main/alert/TweenBox/anchor/tween/Sprite/text";
            Session.Lobby();
            UserTalkData before = state.UserTalkData;
            int[] scores = settlement.Fens;
            EnterRoom(GameId_Type.GameId_Type_JinHua);
            App.Assert(() => App.Find(Menu + "public/Right/Toggle_Exit") != null, "the table shows");
            App.Click(Menu + "public/Right/Toggle_Exit");
            Run(() => state.UserTalkData != before && state.UserTalkData.Seat == 0, 60, "the user's turn", () => { });
            Run(() => App.Find(Notice) != null && App.Label(Notice) == "230004", 45, "the delay notice shows", () => { });
            Run(() => settlement.Fens != scores && App.Find(Menu + "public/leftbottom/Button_Exit") != null, 60, "the table is left after the hand", () => { });
            App.Click(Menu + "public/leftbottom/Button_Exit");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_gold") != null && App.Find("Main/jinhuabardesk") == null, "back in the lobby");
        }

        /// Enters the game's first room and plays three hands, answering each turn of the user with the
        /// button given but looking and folding in the second hand, which shows the exit button; asks
        /// to leave during the third. Checks that the table shows the user's bets in the pot and the
        /// purse less them, and that each settled score moved the money.
        static void PlayFromTheLobby(GameId_Type game, string panel, Func<UserTalkData> talk, Func<int[]> scores, Func<JinHuaBar.PlayerState> mine, Func<int> pot, Func<UserTalkData, string> bet)
        {
            Session.Lobby();
            EnterRoom(game);
            App.Assert(() => App.Find(Menu + "public/Right/Toggle_Exit") != null, "the table shows");
            UserTalkData answered = talk();
            for (int hand = 1; hand <= 3; hand++)
            {
                int money = GameClient.GetMyCurMoney();
                int[] before = scores();
                if (hand == 3)
                {
                    App.Assert(() => App.Find(Menu + "public/Right/Toggle_Exit") != null, "the third hand is dealt");
                    App.Click(Menu + "public/Right/Toggle_Exit");
                }
                bool folded = false;
                Run(() => scores() != before, 120, "hand " + hand + " ends with the settlement", () =>
                {
                    UserTalkData t = talk();
                    if (t == null || t == answered || t.Seat != 0 || folded)
                        return;
                    answered = t;
                    // the purse of the hand: a lucky card after the last hand adds its prize a moment after that settlement
                    money = GameClient.GetMyCurMoney();
                    Assert.Equal(money, mine().betChipCount + mine().handChipCount);
                    Assert.InRange(mine().betChipCount, 1, pot());
                    if (hand != 2)
                    {
                        App.Click(bet(t));
                        return;
                    }
                    // Showhand shows it once the deal's look at the hole card ends, after the turn of a user who acts first
                    App.Assert(() => App.Find(Menu + panel + "/Left/Button_lookcard") != null, "the look button shows");
                    App.Click(Menu + panel + "/Left/Button_lookcard");
                    App.Assert(() => App.Clickable(Menu + panel + "/Left/Button_flodcard"), "the look enables the fold button");
                    App.Click(Menu + panel + "/Left/Button_flodcard");
                    folded = true;
                    App.Assert(() => App.Find(Menu + "public/leftbottom/Button_Exit") != null, "the exit button shows after the fold");
                });
                App.Assert(() => GameClient.GetMyCurMoney() == money + scores()[0], "the settled score moves the money");
            }

            Run(() => App.Find(Menu + "public/leftbottom/Button_Exit") != null, 20, "the table is left after the hand", () => { });
            App.Click(Menu + "public/leftbottom/Button_Exit");
            App.Assert(() => App.Find("Main/lobby/bottomleft/Label_gold") != null && App.Find("Main/jinhuabardesk") == null, "back in the lobby");
            Assert.Equal(GameClient.GetMyCurMoney().ToString(), App.Label("Main/lobby/bottomleft/Label_gold"));
        }

        /// Picks the game in the lobby's game list and its first room.
        static void EnterRoom(GameId_Type game)
        {
            const string games = "Main/roomtype/RoomPanel/GamePage/SelectGameScroll/Table";
            App.Assert(() => App.Find(games) != null, "the game list shows");
            Transform list = App.Find(games).transform;
            string icon = Enumerable.Range(0, list.childCount).Select(i => games + "/" + list.GetChild(i).name + "/game_icon")
                .First(p => App.Find(p) != null && GlobalVar.GetGameIdType(App.Label(p + "/type")) == game);
            App.Click(icon);
            const string room = "Main/roomtype/RoomPanel/NormalPage/SelectRoomScroll1/UiGrid/1";
            App.Assert(() => App.Find(room) != null, "the rooms show");
            App.Click(room);
        }

        /// Runs frames, doing step each frame, until done holds; a hand takes longer than App.Assert waits.
        static void Run(Func<bool> done, int seconds, string what, Action step)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("timed out waiting until " + what);
                step();
                EngineLoop.Frame(1f / 30f);
                Thread.Sleep(5);
            }
        }
    }
}
