/*
 * Moves the client from login into the lobby. It clears the init-complete flag, releases the login
 * input locks and refreshes role info. It then shows the lobby, hides login, loads address data
 * and applies saved audio settings. Loading progress moves in steps: 0.75 once the lobby is
 * requested, 1.0 when the lobby mediator reports its load finished, and teardown of the loading
 * view plus InitComplete set back to true when the room mediator reports. Both handlers are
 * attached before LobbyMediatorshow is sent, so they are in place whenever either mediator
 * reports.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.GameHall;

/// <summary>
/// 进入游戏大厅
/// </summary>
namespace GameHall
{
    public class EnterLobbyCmd : SimpleCommand
    {
        /// <summary>
        /// Kept on the instance so CallBack and the later OnLoadFinish calls update the same
        /// loading view after Execute has returned.
        /// </summary>
        LoadingMediator loadingMediator;
        public EnterLobbyCmd()
        {
            
        }

        public override void Execute(INotification notification)
        {
            // Stays false until the room mediator reports its load finished in OnLoadFinish.
            ClientMessageEvent.InitComplete = false;
            UIMask.Instance.UnLock("login");
            UIMask.Instance.UnLock("elteno login");

            loadingMediator = (LoadingMediator)GameFacade.Instance.RetrieveMediator("LoadingMediator");

            GameClient client = XDataMessage.m_GameClient;
            string userinfo = client.getMyUserInfo();
            SendNotification("update role info");

            InputMng.instance.Start();
            CallBack();
        }

        private void CallBack()
        {
            SendNotification("AccountMediatordestroy");

            LobbyMediator lobby = (LobbyMediator)GameFacade.Instance.RetrieveMediator("LobbyMediator");
            // Removing before adding leaves this command object's handler attached at most once on
            // each mediator.
            lobby.loadFinishWithName -= OnLoadFinish;
            lobby.loadFinishWithName += OnLoadFinish;
            RoomMediator room = (RoomMediator)GameFacade.Instance.RetrieveMediator("RoomMediator");
            room.loadFinishWithName -= OnLoadFinish;
            room.loadFinishWithName += OnLoadFinish;

            SendNotification("LobbyMediatorshow");
            SendNotification("LoginMediatorhide");

            string area = ConfigManager.instance.Get(ConfigManager.ConfigLib.area);
            AddressProxy _addressproxy = (AddressProxy)Facade.RetrieveProxy("AddressProxy");
            _addressproxy.InitData(area);
            
            // Volumes default to 1.0 when no preference is stored. Vibration defaults to 0, and
            // only a stored value above 0 turns it on.
            AudioClipManager.Instance.SetBKSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatorbg", 1.0f));
            AudioClipManager.Instance.SetSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatoreffect", 1.0f));
            AudioClipManager.Instance.SetVibrateVal(PlayerPrefs.GetFloat("SetVoiceMediatorvibration", 0.0f) > 0 ? true : false);
            AudioClipManager.Instance.PlayBKSoundStart(49000001, true);

            // The 0.75 progress step is skipped when the loading view does not exist.
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.75f);
            }

        }
        /// <summary>
        /// Receives load-finished events from both mediators. Each branch unsubscribes only from
        /// the mediator that fired, so each one is handled once. Any other name changes nothing
        /// except restarting input, and a null name throws on Equals.
        /// </summary>
        private void OnLoadFinish(string name)
        {
            if (name.Equals("LobbyMediator"))
            {
                LobbyMediator lobby = (LobbyMediator)GameFacade.Instance.RetrieveMediator("LobbyMediator");
                lobby.loadFinishWithName -= OnLoadFinish;
                if (loadingMediator.ViewComponent != null)
                {
                    loadingMediator.ViewComponent.SetProgressValue(1f);
                }
            }
            else if (name.Equals("RoomMediator"))
            {
                RoomMediator room = (RoomMediator)GameFacade.Instance.RetrieveMediator("RoomMediator");
                room.loadFinishWithName -= OnLoadFinish;
                // The loading view is torn down only after the room mediator finishes, not after
                // the lobby.
                SendNotification("LoadingMediatordestroy");
                ClientMessageEvent.InitComplete = true;
            }
            else
            {

            }
            InputMng.instance.Start();
        }
    }
}
