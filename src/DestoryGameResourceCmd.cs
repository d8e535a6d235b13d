/*
 * When a current game exists, sets ClientMessageEvent.InitComplete, calls the game's
 * BackLoginUnLoad, calls InputMng.Start with "quick start", drops the game and unloads the current
 * audio; button events are then cleared and closepregameresult sent in every case.
 */
using PureMVC.Patterns;
using UnityEngine;
using PeldaVio.Comm;
using GameHall;

public class DestoryGameResourceCmd : SimpleCommand
{
    public DestoryGameResourceCmd()
    {
    }

    public override void Execute(PureMVC.Interfaces.INotification notification)
    {
        Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
        if (gameProxy.CurGame != null)
        {
            PeldaVio.GameHall.ClientMessageEvent.InitComplete = true;
            gameProxy.CurGame.BackLoginUnLoad();
            InputMng.instance.Start("quick start");
            // Cleared only after BackLoginUnLoad has run on it, so later commands that check
            // CurGame skip their game calls.
            gameProxy.CurGame = null;
            AudioClipManager.Instance.UnloadCur(true);
        }

        ButtonEvent.Clear();

        SendNotification("closepregameresult");
    }
}
