/*
 * Opens the password-recovery view at once by sending "GetPassworldMediatorshow" from Execute,
 * with no server request and no mask.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;

namespace GameHall
{
    public class OpenGetPasswordCmd : SimpleCommand
    {
        public OpenGetPasswordCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.SendNotification("GetPassworldMediatorshow");
        }

        private IEnumerator Wait()
        {
            yield return 0;
            this.SendNotification("GetPassworldMediatorshow");
        }
    }
}
