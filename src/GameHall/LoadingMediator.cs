/*
 * Shows and controls a loading screen in response to notifications. Init reads a URL, version and
 * asset name from PlayerPrefs, uses them only when CachingMng reports that version as cached, and
 * otherwise falls back to the built-in scene-loading asset. It then builds a LoadingView,
 * subscribes LoadFinish and shows the view. While the base reports waiting, every notification is
 * handed to Enqueue, and a SHOW that arrives with no view triggers Init. Once waiting ends, only
 * HIDE, LOADING_NOTHING and DESTROY act on the view.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using GameHall;
using PeldaVio;

namespace GameHall
{
    public class LoadingMediator : MediatorBase
    {
        #region    --consts-  
        public new const string NAME = "LoadingMediator";
        public new const string LOAD = NAME + "load";
        public new const string SHOW = NAME + "show";
        public new const string HIDE = NAME + "hide";
        public new const string CLOSE = NAME + "close";
        public new const string LOADING_NOTHING = NAME + "loading nothing";
        public new const string DESTROY = NAME + "destroy";

        /// <summary>
        /// URL and VERSION also serve as the PlayerPrefs keys that Init reads; NAME is the key for
        /// the asset name.
        /// </summary>
        public new const string URL = NAME + "url";
        public new const string VERSION = NAME + "version";
        #endregion


        public LoadingMediator() : base(NAME) { }



        public override void OnRemove()
        {
            base.OnRemove();
        }


        #region    --property-
        /// <summary>
        /// Typed access to the base m_viewComponent. The getter casts, so any stored object that is
        /// not a LoadingView makes it throw.
        /// </summary>
        public new LoadingView ViewComponent
        {
            set
            {
                base.m_viewComponent = value;
            }
            get
            {
                return (LoadingView)this.m_viewComponent;
            }
        }
        #endregion

        #region    --PureMvc api-

        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();

            list.Add(LOAD);
            list.Add(SHOW);
            list.Add(HIDE);
            list.Add(CLOSE);
            list.Add(LOADING_NOTHING);
            list.Add(DESTROY);


            return list;
        }


        public override void HandleNotification(INotification notification)
        {

            if (waiting)//等待中
            {
                // Only a SHOW can create the view here, and only when none exists yet; either way
                // the notification is still enqueued.
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                // LOAD, SHOW and CLOSE are subscribed but do nothing once waiting has ended.
                case LOAD:
                    break;
                case SHOW:
                    break;
                case HIDE:
                    if (ViewComponent != null)
                    {
                        ViewComponent.Hide();

                    }
                    break;
                case CLOSE:
                    break;
                case LOADING_NOTHING:
                    // ViewComponent is dereferenced without a check, so this assumes Init has
                    // already run.
                    ViewComponent.Nothing();
                    break;
                case DESTROY:
                    if (ViewComponent != null)
                    {
                        ViewComponent.Destroy();
                        // Clearing the reference lets a later SHOW during waiting rebuild the view
                        // through Init.
                        ViewComponent = null;
                    }
                    break;
                default:
                    break;
            }
        }


        #endregion

        #region    --funciton-
        public override void Init()
        {
            string url = PlayerPrefs.GetString(URL, Entry.getpath + "/ui/sceneloading");
            // -1 is the default when no version has been stored, so that case asks CachingMng
            // about version -1 of the default URL.
            int version = PlayerPrefs.GetInt(VERSION, -1);
            string name = PlayerPrefs.GetString(NAME, "sceneloading");
            if (CachingMng.IsVersionCached(url, version))
            {
                ViewComponent = new LoadingView(url, name, version);
            }
            else
            {

                ViewComponent = new LoadingView(Entry.getpath + "/ui/sceneloading", "sceneloading", -1);
            }
            
            // The handler is attached before Show, so it is already in place when the view starts
            // loading.
            ViewComponent.loadFinish += this.LoadFinish;
            ViewComponent.Show();
            base.Init();
        }
        #endregion
    }
}
