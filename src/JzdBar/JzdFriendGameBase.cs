/*
 * A friend-game mode whose Load and InitPlayerInfo overrides only call the base versions, so it
 * behaves exactly like JzdBarGameBase for both.
 */
using UnityEngine;
using PureMVC.Interfaces;
using DdzBar;
using PeldaVio.Comm;

namespace JzdBar
{
    public class JzdFriendGameBase : JzdBarGameBase
    {
        public JzdFriendGameBase()
        {

        }
        public override void Load()
        {
            base.Load();
        }

        public override void InitPlayerInfo()
        {
            base.InitPlayerInfo();
        }
    }
}
