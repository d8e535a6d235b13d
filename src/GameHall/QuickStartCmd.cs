/*
 * Moves from the hall into the current game. It clears the masks and loading indicators left by
 * login and room entry, resets the message-init flags, stops input under "quick start" and sends
 * "leave lobby". Load then clears the top-price match join state, sets the mask alpha to 0xff
 * (255), loads GameProxy.CurGame and sets the loading bar to 0.75.
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns; 

namespace GameHall
{
    public class QuickStartCmd : SimpleCommand
    {
        public QuickStartCmd()
        {
        }

        public override void Execute(INotification notification)
        {

            UIMask.Instance.UnLock("elteno login");
            UILoading.Instance.Hide("elteno login");
            UIMask.Instance.UnLock("RoomMediator");
            UILoading.Instance.Hide("RoomMediator");
            ClientMessageEvent.InitComplete = false;
            TableMessageEvent.InitTableComplete = true;
            InputMng.instance.Stop("quick start");
            this.SendNotification("leave lobby");
            this.Load();
        }

        private void Load()
        {
            UILoading.Instance.Hide("login match");
            UIMask.Instance.UnLock("login match");
            TopPriceMatchMediator mediator = (TopPriceMatchMediator)GameFacade.Instance.RetrieveMediator("TopPriceMatchMediator");
            mediator.ClearJoinMatchState();
            UIMask.Instance.SetMaskAlpha(0xff);
            Common.GameProxy proxy = (Common.GameProxy)GameFacade.Instance.RetrieveProxy("GameProxy");
            // CurGame must already be set when this runs, because it is dereferenced without a
            // check.
            proxy.CurGame.Load();
            UILoading.Instance.Hide("newwork");
            UIMask.Instance.UnLock("newwork");
            // Any exception from the progress update, such as one caused by an unregistered
            // LoadingMediator, is swallowed and never reaches the caller after the game has been
            // loaded.
            try
            {
                LoadingMediator mediator2 = (LoadingMediator)GameFacade.Instance.RetrieveMediator("LoadingMediator");
                if (mediator2.ViewComponent != null)
                {
                    mediator2.ViewComponent.SetProgressValue(0.75f);
                }
            }
            catch { }
            
        }
    }
}
