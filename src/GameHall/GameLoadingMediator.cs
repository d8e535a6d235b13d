/*
 * Drives the loading view through PureMVC notifications. Init builds a GameLoadingView from the
 * GameLoading UI asset, hooks its load, play and effect callbacks, then calls Show(false).
 * HandleNotification maps six notification names onto view calls. While the base waiting flag is
 * set it only enqueues them, and a load that arrives before a view exists builds the view first.
 * When the view reports that its first door stage is done, the mediator broadcasts "open door
 * finish". Close and destroy both tear the view down and clear the reference.
 */
using PeldaVio.Comm;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace GameHall
{
    public class GameLoadingMediator : MediatorBase
    {
        public new const string NAME = "GameLoadingMediator";
        public const string LOAD = "GameLoadingMediatorload";
        public const string SHOW = "GameLoadingMediatorshow";
        public const string CLOSE = "GameLoadingMediatorclose";
        public const string HIDE = "GameLoadingMediatorhide";
        public const string PLAY = "GameLoadingMediatorplay";
        public const string DESTROY = "GameLoadingMediatordestroy";
        /// <summary>
        /// Raised from LoadFinish once the view reports it has loaded, before the base class's own
        /// handling.
        /// </summary>
        public event Action loadFinish;
        public GameLoadingMediator()
            : base("GameLoadingMediator")
        {
        }
        public override void OnRegister()
        {
            base.OnRegister();
        }
        public override void Init()
        {
            // Handlers are attached before Show, so any callback raised while showing already
            // reaches this mediator.
            this.ViewComponent = new GameLoadingView(AssetsManager.Instance.GetUIAsset(UILib.GameLoading));
            this.ViewComponent.loadFinish += new Action(this.LoadFinish);
            this.ViewComponent.playFinish += new Action(this.PlayFinish);
            this.ViewComponent.effectFinish += new Action(this.EffectFinish);
            this.ViewComponent.Show(false);
            base.Init();
        }
        public override void OnRemove()
        {
            if (this.ViewComponent != null)
            {
                // Fresh delegates still remove the originals because delegate equality compares
                // target and method, so each line undoes its subscription in Init.
                this.ViewComponent.loadFinish -= new Action(this.LoadFinish);
                this.ViewComponent.playFinish -= new Action(this.PlayFinish);
                this.ViewComponent.effectFinish -= new Action(this.EffectFinish);
            }
            base.OnRemove();
        }
        private void PlayFinish()
        {
            // The view raises this after the first door animation stage, while the second stage is
            // still running.
            this.SendNotification("open door finish");
        }
        protected override void LoadFinish()
        {
            if (this.loadFinish != null)
            {
                this.loadFinish();
            }
            base.LoadFinish();
        }
        private void EffectFinish()
        {
        }
        /// <summary>
        /// These literals repeat the constants above; a renamed constant must also change here and
        /// in HandleNotification, or the notification is never delivered.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            return new List<string>
	        {
		        "GameLoadingMediatorshow",
		        "GameLoadingMediatorload",
		        "GameLoadingMediatorclose",
		        "GameLoadingMediatorhide",
		        "GameLoadingMediatorplay",
		        "GameLoadingMediatordestroy"
	        };
        }
        public override void HandleNotification(INotification notification)
        {
            if (base.waiting)
            {
                // A load that arrives while waiting with no view builds the view here, before the
                // notification is queued.
                if (notification.Name.Equals("GameLoadingMediatorload") && ViewComponent == null)
                {
                    this.Init();
                }
                this.Enqueue(notification);
                return;
            }
            string name = notification.Name;
            if (name == null)
            {
                return;
            }
            if (name == "GameLoadingMediatorload")
            {
                this.ViewComponent.Show(false);
                return;
            }
            if (name == "GameLoadingMediatorshow")
            {
                this.ViewComponent.ShowUI();
                return;
            }
            if (name == "GameLoadingMediatorclose")
            {
                this.Exit();
                return;
            }
            if (name == "GameLoadingMediatorhide")
            {
                this.ViewComponent.Hide();
                return;
            }
            if (name == "GameLoadingMediatorplay")
            {
                this.ViewComponent.Play();
                return;
            }
            if (!(name == "GameLoadingMediatordestroy"))
            {
                return;
            }
            this.ViewComponent.Destroy();
            this.ViewComponent = null;
        }
        /// <summary>
        /// Typed view over the base m_viewComponent field; the getter casts, so another view type
        /// stored there throws on the next read.
        /// </summary>
        public GameLoadingView ViewComponent
        {
            get
            {
                return (GameLoadingView)this.m_viewComponent;
            }
            set
            {
                this.m_viewComponent = value;
            }
        }
        /// <summary>
        /// Hides before destroying, then clears the reference so later handlers see no view.
        /// </summary>
        private void Exit()
        {
            this.ViewComponent.Hide();
            this.ViewComponent.Destroy();
            this.ViewComponent = null;
        }
    }
}
