/*
 * Tears down the lobby, the room, the login view and the views opened from the lobby when the
 * player leaves it. Each line sends a mediator's destroy notification using its exact registered
 * string. Unlike the hide-all command, it destroys the lobby, room and login views and does not
 * force-release locks or loading indicators.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class LeaveLobbyCmd : SimpleCommand
    {
        public LeaveLobbyCmd()
        {

        }
        public override void Execute(INotification notification)
        {
            // Only the "elteno login" key is released here. Entering the lobby releases both
            // "login" and "elteno login".
            UIMask.Instance.UnLock("elteno login");
            SendNotification("LobbyMediatordestroy");
            SendNotification("RoomMediatorDestroy");
            SendNotification("LoginMediatordestroy");

            SendNotification("WheelToSignUpMediatorDestroy");

            SendNotification("UserRecallMediatordestroy");
            SendNotification("TopPriceMatchMediatordestroy");

            SendNotification("StoreMediatordestroy");
            SendNotification("MallMediatorDestroy");
            SendNotification("AwardMediatordestroy");
            SendNotification("StoreMediatordestroy");
            SendNotification("BackPackMediatordestroy");
            SendNotification("LogMediatorDestroy");
            SendNotification("SafeBoxMediatorDestroy");
            SendNotification("UserInfoMediatordestroy");
            SendNotification("HeadPortraitMediatorDestroy");
            SendNotification("BindingNumMediatordestroy");
            SendNotification("ChangeNameMediatordestroy");
            SendNotification("GetPasswardMediatordestroy");
            SendNotification("GetPassworldMediatordestroy");
            SendNotification("MsgMediatordestroy");
            SendNotification("SetVoiceMediatordestroy");
            SendNotification("QAMediatorDestroy");
            SendNotification("TaskMediatordestory");
            SendNotification("TicketsMediatorDestroy");
            SendNotification("HelpMediatordestroy");
            SendNotification("LogMediatorDestroy");
            SendNotification("LuckyCardMediatordestroy");

            SendNotification("WheelToSignUpMediatorDestroy");
            SendNotification("AccountMediatordestroy");
        }
    }
}
