/*
 * Reads the area entry from ConfigManager into a local variable; no notification or view change
 * follows.
 */
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    public class OpenSetCityCmd : SimpleCommand
    {
        public OpenSetCityCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            string area = ConfigManager.instance.Get(ConfigManager.ConfigLib.area);
        }
    }
}
