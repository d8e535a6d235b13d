/*
 * Calls InitMall on the registered MallProxy each time it runs and keeps the proxy in a field; the
 * notification body is not read.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenGiftCmd : SimpleCommand
    {
        private MallProxy proxy;

        public OpenGiftCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.proxy = GameFacade.Instance.RetrieveProxy("MallProxy") as MallProxy;
            this.proxy.InitMall();
        }
    }
}
