/*
 * Game-table commands that act on notifications by driving the current game held in GameProxy and
 * by telling view mediators to show, hide or reset. BackLobbyCmd takes a match down and sends
 * "enter lobby" as its last step. DealCardsCmd marks the player as in game before dealing.
 * ContinueCmd resets the table views and card data, then either goes back to a waiting table or,
 * when its body is true, resumes the game. Card events, auto-play state and disconnects are passed
 * straight to the current game.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using Common;

namespace GameHall
{
    public class BackLobbyCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            PlayerProxy playProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
            // The player is marked GameEnd and the match id is set to -1 before the current game
            // is told to go back to the lobby; like most commands here, it expects
            // GameProxy.CurGame to be set.
            playProxy.MyInfo.State = PlayerState.GameEnd;

            gameProxy.MatchID = -1;
            gameProxy.CurGame.BackLobby();
            PeldaVio.GameHall.TableMessageEvent.ClearTable();

            // Lobby audio restarts and the top-price match join state is cleared before "enter
            // lobby" is sent as the final step.
            AudioClipManager.Instance.PlayBKSoundStart(49000001u, true);
            Main.instance.StartAudio();

            TopPriceMatchMediator tpmediator = GameFacade.Instance.RetrieveMediator(TopPriceMatchMediator.NAME) as TopPriceMatchMediator;
            tpmediator.ClearJoinMatchState();

            SendNotification("enter lobby");
        }
    }

    public class EnterGameCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
        }
    }

    public class DisconnectCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            // Only a live game is disconnected and has its auto-tween alert hidden; with no
            // current game this notification does nothing.
            if (gameProxy.CurGame != null)
            {
                gameProxy.CurGame.DisConnect();
                SendNotification("AlertMediatorhideautotweenalert");
            }
        }
    }

    public class DealCardsCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // The body must be a string, or the cast throws. It goes unparsed to DealCards after
            // the player is marked as in game, and both championship notifications carry false.
            string param = (string)notification.Body;
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            PlayerProxy playProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
            playProxy.MyInfo.State = PlayerState.Game;
            gameProxy.CurGame.DealCards(param);

            SendNotification("ChampionshipMediatorset table wait", false);
            SendNotification("ChampionshipMediatorshow stage info", false);
        }
    }

    public class CardEventCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // The string body is forwarded unparsed to the current game, which must exist.
            string param = (string)notification.Body;
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            gameProxy.CurGame.CardEvent(param);
        }
    }

    public class AutoPlayStateCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            string param = (string)notification.Body;
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            gameProxy.CurGame.AutoPlayState(param);
        }
    }

    public class ContinueCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            PlayerProxy playProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
            // A null body means the continue did not come from a game end; any other body must be
            // a bool.
            bool fromGameEnd = false;
            if(notification.Body !=null)
                fromGameEnd = (bool)notification.Body;
            SendNotification("SetBankerMediatorhide");
            SendNotification("HandCardMediatorclear data");
            SendNotification("HandCardMediatorhide");

            SendNotification("HandCardMediatorhide button");
            SendNotification("GameLoadingMediatorhide");
            SendNotification("LuckBoxMediatorhidepressbox");
            SendNotification("LuckBoxMediatorsetbtnboxenable", false);
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", false);
            SendNotification("DeskMediatorshow");

            // Count and EmptyTableMessage are reset along with the player's card data before the
            // table is reused.
            MahjongGameProxy mahjongProxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
            mahjongProxy.Count = 99;
            mahjongProxy.EmptyTableMessage = false;

            GameFacade.Instance.SendNotification("GameMenuMediatorshow next exit");
            playProxy.ResetCardData();
            Common.Console.LogNotice("清理牌桌模型信息");
            SendNotification("GameMenuMediatorautomatic play", false);
            SendNotification("GameMenuMediatorshow sihu alert", false);
            SendNotification("HandCardMediatorset ting star effect", false);
            // When the continue is not from a game end, the table switches to waiting for players,
            // seat info is shown, settlement is hidden, the part-end value is reset to 0, and the
            // method returns without touching the current game; only the game-end path calls
            // Continue.
            if (!fromGameEnd)
            {
                SendNotification("wait people");
                SendNotification("DeskPlayerInfoMediatorshow");
                SendNotification("SettlementMediatorhide");
                PeldaVio.GameHall.GameClient.SetPartEndValue(0);
                SendNotification("GameMenuMediatorupdate button");
                return;
            }

            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            gameProxy.CurGame.Continue();
        }
    }

    public class ExitWheelSignUpCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {

            // Sends "back lobby" only while Main has a scene loaded; otherwise nothing happens.
            if(Main.instance.scene != null)
                SendNotification("back lobby");
        }
    }
}
