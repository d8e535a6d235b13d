/*
 * Looks up the room proxy through the facade and has it initialize game information and then room
 * configuration, in that order, each time it runs.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using GameHall;

public class GameConfigCmd : SimpleCommand
{
    public GameConfigCmd()
    {
        
    }

    public override void Execute(INotification notification)
    {
        RoomProxy roomProxy = (RoomProxy)GameFacade.Instance.RetrieveProxy("RoomProxy");
        roomProxy.InitGameInfo();
        roomProxy.InitRoomConfig();
    }

}
