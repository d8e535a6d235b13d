/*
 * Closes every hall and table view in one pass. It force-releases UI locks and the loading
 * indicator, then sends a destroy or close notification to each listed mediator. The names differ
 * in case and spelling (destroy, Destroy, destory), and each string has to match exactly what its
 * mediator listens for. The room mediator gets only a close-windows notification rather than
 * destroy, and the lobby is left open.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameHall;
namespace GameHall
{
    public class HideAllUiCmd : SimpleCommand
    {
        public HideAllUiCmd()
        {
        }
 
        public override void Execute(INotification notification)
        {
            // ForceUnLock and ForceHide take no key, unlike the keyed UnLock and Hide calls used
            // elsewhere. They run before any destroy notification is sent.
            UIMask.Instance.ForceUnLock();
            UILoading.Instance.ForceHide();
            SendNotification("QAMediatorDestroy");
            SendNotification("AccountMediatordestroy");
            SendNotification("MsgMediatordestroy");
            SendNotification("UserInfoMediatordestroy");
            SendNotification("GetPasswardMediatordestroy");
            SendNotification("SetVoiceMediatordestroy");
            SendNotification("BackPackMediatordestroy");
            SendNotification("SafeBoxMediatorDestroy");
            SendNotification("IDVersificationMediatordestroy");
            SendNotification("StoreMediatordestroy");
            SendNotification("GetPassworldMediatordestroy");
            SendNotification("ChangeNameMediatordestroy");
            SendNotification("BindingNumMediatordestroy");
            SendNotification("MallMediatorDestroy");
            SendNotification("SetAddressMediatordestroy");
            SendNotification("GameLoadingMediatordestroy");
            SendNotification("GameMenuMediatordestroy");
            SendNotification("DeskMediatordestroy");
            SendNotification("DeskPlayerInfoMediatordestroy");
            SendNotification("SetBankerMediatordestroy");
            SendNotification("HandCardMediatordestroy");
            SendNotification("HeadPortraitMediatorDestroy");
            SendNotification("InterestingMediatorDestroy");
            SendNotification("SettlementMediatordestroy");
            SendNotification("TicketsMediatorDestroy");
            SendNotification("LoadingMediatordestroy");
            SendNotification("FlickingMediatordestroy");
            SendNotification("TaskMediatordestory");
            SendNotification("WheelToSignUpMediatorDestroy");
            SendNotification("RoomMediatorclosewindows");
            SendNotification("LogMediatorDestroy");
            SendNotification("AwardMediatordestroy");            
            // The lucky box is closed through its own notification with a LuckyType value as the
            // body, not through a mediator destroy name.
            SendNotification("openluckybox", LuckyType.Destory);
            SendNotification("UserRecallMediatordestroy");
            SendNotification("TopPriceMatchMediatordestroy");
            SendNotification("LuckyCardMediatordestroy");
        }
    }
}
