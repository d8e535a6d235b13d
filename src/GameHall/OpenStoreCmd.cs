/*
 * Opens the store at a page number parsed from the body's string form, such as -1 or "2"; a
 * non-numeric body makes int.Parse throw. InitLib runs before OPenStore. The store's callback then
 * either shows an active store mediator or sends it "StoreMediatorcz_netlist" with 2.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;

namespace GameHall
{
    public class OpenStoreCmd : SimpleCommand
    {
        public OpenStoreCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            StoreProxy proxy = Facade.RetrieveProxy("StoreProxy") as StoreProxy;
            int pagenum = int.Parse(notification.Body.ToString());
            proxy.InitLib();
            proxy.OPenStore(pagenum, new Action(this.CallBacK));
        }

        private void CallBacK()
        {
            StoreMediator mediator = Facade.RetrieveMediator("StoreMediator") as StoreMediator;
            if (mediator.isActive)
            {
                base.SendNotification("StoreMediatorshow");
            }
            else
            {
                base.SendNotification("StoreMediatorcz_netlist", 2);
            }
        }
    }
}
