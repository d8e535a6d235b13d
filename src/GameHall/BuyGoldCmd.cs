/*
 * Forwards a buy-gold request as an "open store" notification with body -1, ignoring the incoming
 * body.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using PureMVC.Patterns;

namespace GameHall
{
    public class BuyGoldCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            SendNotification("open store", -1);
        }
    }
}
