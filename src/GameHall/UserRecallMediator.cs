/*
 * Connects the user-recall window to the rest of the game through PureMVC notifications. Init
 * builds the view, hooks its load, list, award and exit events to handlers here, and starts
 * loading it. While the base mediator's waiting flag is set, notifications are queued, and a LOAD
 * with no view first triggers Init. Later notifications drive the view directly. View requests go
 * to the proxy registered as "UserRecallProxy", and an award success marks the slot and raises a
 * reward alert. Exit closes and then destroys the view. It is reached from DESTROY, from
 * CLOSEUSERRECALLWINDOW and from the view's own Exit event.
 */
using System;
using System.Collections.Generic;

namespace GameHall
{
    public class UserRecallMediator : MediatorBase
    {
        /// <summary>
        /// Every notification name below is NAME plus a suffix, so each name is specific to this
        /// mediator; for example, LOAD is "UserRecallMediatorload".
        /// </summary>
        public new const string NAME = "UserRecallMediator";
        public const string LOAD = NAME+"load";
        public const string SHOW = NAME+"show";
        public const string SHOWUSERRECALL=NAME+"show user recall";
        public const string SHOWRECALLLIST = NAME + "show recall list";
        public const string HIDE = NAME+"hide";
        public const string DESTROY = NAME+"destroy";
        public const string GETAWARDSUCCESS = NAME + "getawardsuccess";
        public const string CLOSEUSERRECALLWINDOW = NAME + "close user recall window";
        public UserRecallMediator()
            : base(NAME)
        {

        }
        public override void Init()
        {
            // The view must exist before its events are wired, and Show() starts the asset
            // download, so loadFinish is attached before Show is called.
            base.m_viewComponent = new UserRecallView(AssetsManager.Instance.GetUIAsset(UILib.UserRecall));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.RequestRecallList += RequestRecallList;
            ViewComponent.RequestGetAward += RequestGetAward;
            ViewComponent.Exit += Exit;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.RequestGetAward -= RequestGetAward;
            ViewComponent.RequestRecallList -= RequestRecallList;
            ViewComponent.Exit -= Exit;
            base.OnRemove();
        }

        public UserRecallView ViewComponent
        {
            get { return (UserRecallView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> str = new List<string>();
            str.Add(SHOW);
            str.Add(LOAD);
            str.Add(HIDE);
            str.Add(SHOWUSERRECALL);
            str.Add(SHOWRECALLLIST);
            str.Add(DESTROY);
            str.Add(GETAWARDSUCCESS);
            str.Add(CLOSEUSERRECALLWINDOW);
            return str;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            // A DESTROY that arrives after Exit has already cleared the view is dropped here, so
            // it is neither queued nor passed to Exit.
            if (ViewComponent == null && notification.Name.Equals(DESTROY))
            {
                return;
            }
            // While waiting, notifications are queued rather than handled. A LOAD with no view
            // first runs Init so the view starts loading, and it is then queued as well.
            if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    UnityEngine.Debug.Log("load");
                    // Show(false) starts or reuses the view but keeps it hidden; a later SHOW
                    // makes it visible.
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case HIDE:

                    break;
                case SHOWUSERRECALL:
                    ViewComponent.ShowUserRecall();
                    break;
                case SHOWRECALLLIST:
                    ViewComponent.ShowRecallList(notification.Body.ToString());
                    break;
                case DESTROY:
                    Exit();
                    break;
                case GETAWARDSUCCESS:
                    ViewComponent.UpdataAward();
                    // Body is "kind,amount". Kind "1" gives a coin award and any other value gives
                    // a crab award, so "1,500" gives 500 coins and "2,30" gives 30 crabs. The slot
                    // marked by UpdataAward is the one last clicked in the view, not one read from
                    // this body.
                    string[] args = notification.Body.ToString().Split(',');
                    AwardKinds kind = AwardKinds.crab;
                    if(args[0]=="1")
                    {
                        kind = AwardKinds.coin;
                    }
                    Award alertAward = new Award(Convert.ToInt32(args[1]), kind, true);
                    GameFacade.Instance.SendNotification("AlertMediatorplaygetcrabeffect", alertAward);
                    base.SendNotification("update role info");
                    break;
                case CLOSEUSERRECALLWINDOW:
                    Exit();
                    break;
                default:
                    break;
            }
        }

        void Exit()
        {
            // Guarded so that repeated calls, such as DESTROY after the view's own Exit event, do
            // nothing once the view is gone. Close runs first to release the mask locks and hide
            // both panels before the GameObject is destroyed.
            if (ViewComponent != null)
            {
                CloseUserRecall();
                ViewComponent.Destroy();
                ViewComponent = null;
            }
        }

        void RequestRecallList()
        {
            // The proxy is looked up by name on every request, and its reply is not handled in
            // this method.
            UserRecallProxy proxy = Facade.RetrieveProxy("UserRecallProxy") as UserRecallProxy;
            proxy.RequestUserRecallList();
        }

        void RequestGetAward(string val)
        {
            UserRecallProxy proxy = Facade.RetrieveProxy("UserRecallProxy") as UserRecallProxy;
            proxy.RequestGetAward(val);
        }

        void CloseUserRecall()
        {
            ViewComponent.Close();
        }
    }
}
