/*
 * Shows the voice settings view by sending "SetVoiceMediatorshow"; the notification body is
 * ignored.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenSetVoiceCmd : SimpleCommand
    {
        public OpenSetVoiceCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.SendNotification("SetVoiceMediatorshow");
        }
    }
}
