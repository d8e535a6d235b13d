/*
 * Retrieves the wheel sign-up proxy by its NAME constant and asks it to initialize its sign-up
 * data. The notification body is ignored.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;


public class InitWheelDataCmd : SimpleCommand
{
    public InitWheelDataCmd()
    {
    }

    public override void Execute(INotification notification)
    {
        GameHall.WheelToSignUpProxy wheeltosignproxy = (GameHall.WheelToSignUpProxy)GameHall.GameFacade.Instance.RetrieveProxy(GameHall.WheelToSignUpProxy.NAME);
        wheeltosignproxy.InitWheelToSignUpData();
    }
}
