/*
 * Builds the banker selection action and sends it to the game server. The message is "I", then the
 * proxy's current set value, then the selected cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    public class SetBankerCmd : SimpleCommand
    {
        public SetBankerCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            BankerProxy banker = (BankerProxy)Facade.RetrieveProxy("BankerProxy");

            string cardStr = string.Empty;
            // A single card is written as is. Several cards are each followed by a comma and the
            // last comma is trimmed, so [3,7] gives "3,7", and with a current set printing as 2
            // the message is "I23,7". An empty selection adds no cards.
            if (banker.CurSelect.Count == 1)
            {
                cardStr = banker.CurSelect[0].ToString();
            }
            else
            {
                foreach (int card in banker.CurSelect)
                {
                    cardStr = cardStr + card.ToString() + ",";
                }
                int strL = cardStr.Length;
                if (cardStr.EndsWith(","))
                {
                    cardStr = cardStr.Remove(strL - 1);
                }
            }

            string msg = "I" + banker._curSet + cardStr;
            PeldaVio.GameHall.GameClient.sendPlayAction(msg);
        }
    }
}
