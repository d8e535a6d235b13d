/*
 * Small commands for mobile actions: quitting a match goes straight to the client's quit call, and
 * a phone call takes its number from the notification body as a string.
 */
using PeldaVio.GameHall;
using Common;
using GameHall;
using PureMVC.Interfaces;
using PeldaVio.Comm;

namespace GameHall
{
    public class ExitMatchCmd : PureMVC.Patterns.SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            PeldaVio.Comm.GameClient.ClickQuitMatch();
        }
    }
    public class CallPhoneCmd : PureMVC.Patterns.SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // A body that is not a string gives null here instead of throwing.
            string phone = notification.Body as string;
            CallServer(phone); 
        }


        public void CallServer(string phone)
        {
        }
    }
}
