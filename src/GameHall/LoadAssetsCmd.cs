/*
 * Asks the current game held by the game proxy to load its assets whenever the command runs.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using Common;

namespace GameHall
{
    public class LoadAssetsCmd : SimpleCommand
    {
        public LoadAssetsCmd()
        {
        }

        private GameObject _discard;
        private GameObject _leftHand;
        private GameObject _rightHand;
        private GameObject _mahjong;
        private Dictionary<string, GameObject> _models;
        /// <summary>
        /// This field initializer runs when the command object is constructed. The loading mediator
        /// must therefore already be registered with the facade at creation time, not only when
        /// Execute runs.
        /// </summary>
        private LoadingMediator loadingMediator = (LoadingMediator)GameFacade.Instance.RetrieveMediator("LoadingMediator");
        public override void Execute(INotification notification)
        {
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            gproxy.CurGame.Load(); 
        }
    }
}
