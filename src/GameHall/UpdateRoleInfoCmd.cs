/*
 * Spreads a role-info change by notifying the lobby, user-info and store views in turn; none of
 * these notifications carries a body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class UpdateRoleInfoCmd : SimpleCommand
    {
        public UpdateRoleInfoCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.SendNotification("LobbyMediatorupdate role info");
            this.SendNotification("UserInfoMediatorupdate role info");
            this.SendNotification("StoreMediatorupdatebeaninstore");
        }
    }
}
