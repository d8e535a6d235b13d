/*
 * Commands for the room and championship-match flow. TopPriceMatchCmd starts a room login and
 * locks the screen, and the give-up mask command shows or releases a mask under one shared key.
 * Take-in results are passed on to the current game. UpdateMatchStateCmd finds the current match
 * through GameProxy.MatchID in the client's current match room. It chooses the championship views
 * from the match state and, for matches in progress, from the player's own state.
 */
using System;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Common;

namespace GameHall
{
    public class TopPriceMatchCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            RoomProxy roomproxy = Facade.RetrieveProxy(RoomProxy.NAME) as RoomProxy;
            // The room id is converted to int before the login request; a value that cannot be
            // converted throws here, so no loading screen or mask appears.
            int roomid = Convert.ToInt32(roomproxy.roomid);
            XDataMessage.m_GameClient.startLoginGameRoom(roomproxy.gameid, roomid);

            // Both overlays share the "toppricematch" key, which is the handle needed to hide or
            // unlock them later.
            UILoading.Instance.Show("toppricematch");
            UIMask.Instance.Lock("toppricematch", 99);
        }
    }

    public class GameTakeInCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            if (gameProxy.CurGame != null)
            {
                // The body is expected to be a TakeInCallBackInfo; when a game is current, its
                // table id, error code and error info are passed through unchanged.
                TakeInCallBackInfo tInfo = notification.Body as TakeInCallBackInfo;
                gameProxy.CurGame.TakeInCallBack(tInfo.tableId, tInfo.errorCode, tInfo.errorInfo);
            }
        }
    }

    public class TopPriceMatchGiveUpMaskCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // A null body is ignored. Otherwise Convert.ToBoolean accepts a bool or a
            // "true"/"false" string, and show and hide use the same key, so a later false undoes a
            // show.
            if (notification.Body == null) return;
            bool showmask = Convert.ToBoolean(notification.Body);
            if (showmask)
            {
                UILoading.Instance.Show("top price match giveup mask");
                UIMask.Instance.Lock("top price match giveup mask", 99);
            }
            else
            {
                UILoading.Instance.Hide("top price match giveup mask");
                UIMask.Instance.UnLock("top price match giveup mask");
            }
        }
    }

    public class UserRecallCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            UserRecallProxy proxy = Facade.RetrieveProxy(UserRecallProxy.NAME) as UserRecallProxy;
            proxy.RequestShowUserRecall();
        }
    }

    public class UpdateMatchStateCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            int matchid = gameProxy.MatchID;

            MatchRoom curRoom = XDataMessage.m_GameClient.curMatchRoom;
            // With no current match room, or no match for this id, the method stops here and no
            // view changes.
            if (curRoom == null) return;

            ChampMatchObj matchObj = curRoom.GetMatchObj(matchid);
            if (matchObj == null)
            {
                UnityEngine.Debug.LogWarning(" matchObj == null ");
                return;
            }

            ChampMatch_State match_state = matchObj.match_state;
            UserChMatch_State user_mstate = matchObj.user_mstate;

            // These comparisons rely on the enum's declared order: states up to Apply show the
            // waiting view, End and later show settlement, and only states strictly in between go
            // on to the player's own state.
            if (match_state <= ChampMatch_State.Apply)
            {
                SendNotification("ChampionshipMediatorshow wait", true);
            }
            else if (match_state >= ChampMatch_State.End)
            {
                SendNotification("ChampionshipMediatorshow settlement");
            }
            else
            {
                DealMyState(user_mstate, match_state, matchObj);
            }
        }

        /// <summary>
        /// Maps the player's match state to championship and seat views; a state with no case sends
        /// nothing. UpPage shows settlement when the match is in its Final state and stage info
        /// otherwise.
        /// </summary>
        private void DealMyState(UserChMatch_State user_mstate, ChampMatch_State match_state, ChampMatchObj matchObj)
        {
            int stage = (int)match_state - 3;
            PlayerProxy playerProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
            switch (user_mstate)
            {
                case UserChMatch_State.Inviting: 
                    SendNotification("ChampionshipMediatorshow wait", true);
                    SendNotification("DeskPlayerInfoMediatorshow");
                    break;
                case UserChMatch_State.Waitfor:
                    SendNotification("DeskPlayerInfoMediatorshow");
                    break;
                case UserChMatch_State.Isrest:
                    SendNotification("ChampionshipMediatorset table wait", true);
                    SendNotification("DeskPlayerInfoMediatorshow");
                    break;
                case UserChMatch_State.Ingame:
                    SendNotification("ChampionshipMediatorshow stage info", true);
                    break;
                case UserChMatch_State.Out:
                    SendNotification("ChampionshipMediatorhide");
                    break;
                case UserChMatch_State.UpPage:
                    if (match_state == ChampMatch_State.Final)
                    {
                        SendNotification("ChampionshipMediatorshow settlement");
                    }
                    else
                    {
                        SendNotification("ChampionshipMediatorshow stage info", true);
                    }
                    break;
                case UserChMatch_State.Gameover:
                    SendNotification("ChampionshipMediatorshow settlement");
                    break;
            }
        }
    }
}
