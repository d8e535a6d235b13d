/*
 * PureMVC mediator that owns the task panel and turns notifications and view events into actions.
 * LOAD builds the view and SHOW displays it. INITUI hands a task list to the view, and
 * GETTASKLISTDATA asks TaskProxy to fetch one. Button events raised by TaskView either go to
 * TaskProxy (claiming a reward) or destroy this panel and send a notification to another mediator
 * (mall, store, flicking, room). While the base class's waiting flag is set, incoming
 * notifications are queued rather than handled.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;

namespace GameHall
{
    public class TaskMediator : MediatorBase
    {
        /// <summary>
        /// Every notification name below is NAME plus a suffix, e.g. SHOW is "TaskMediatorshow".
        /// TaskProxy sends "TaskMediatorshow", "TaskMediatorinitui" and "TaskMediatordestory" as
        /// literal strings, so a renamed suffix stops those from arriving.
        /// </summary>
        public new const string NAME = "TaskMediator";

        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destory";

        public const string INITUI = NAME + "initui";
        public const string RECEIVE = NAME + "receive";
        public const string GETTASKLISTDATA = NAME + "gettasklist";

        /// <summary>
        /// Set only in RecevieEvent; GetTaskList uses its own local variable instead.
        /// </summary>
        private TaskProxy tproxy;
        #region event

        /// <summary>
        /// Raised from LoadFinish, before the base class's own load handling runs.
        /// </summary>
        public event Action loadFinish;
        #endregion event

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public TaskMediator()
            : base(NAME)
        {
        }

        public override void Init()
        {
            // loadFinish is hooked before Show, so the view's load completion is not missed; the
            // button actions are wired afterwards.
            ViewComponent = new TaskView(AssetsManager.Instance.GetUIAsset(UILib.Task));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();              
            ViewComponent.close += Close;
            ViewComponent.receive += RecevieEvent;
            ViewComponent.flicking += JumpToFlicking;
            ViewComponent.game += JumpToGame;
            ViewComponent.mallgoods += JumpToMall;
            ViewComponent.stroe += JumpToStore;
            ViewComponent.sendtofliking += SendToFlicjing;
            base.Init();
        }

        public TaskView ViewComponent
        {
            set { m_viewComponent = value; }
            get { return (TaskView)m_viewComponent; }
        }

        public override void OnRemove()
        {
            // DESTROY and Close set ViewComponent to null, so removal may happen with no view
            // left.
            if (ViewComponent != null)
                ViewComponent.loadFinish -= LoadFinish;
            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        public override IList<string> ListNotificationInterests()
        {
            var attentionList = new List<string>();
            attentionList.Add(SHOW);
            attentionList.Add(LOAD);
            attentionList.Add(CLOSE);
            attentionList.Add(HIDE);
            attentionList.Add(DESTROY);

            attentionList.Add(INITUI);
            attentionList.Add(RECEIVE);
            attentionList.Add(GETTASKLISTDATA);
            return attentionList;
        }

        public override void HandleNotification(INotification notification)
        {
            // While waiting, a SHOW with no view yet starts Init so loading begins; the
            // notification itself is still queued like every other one.
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }

                Enqueue(notification);
                return;
            }

            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    break;
                case DESTROY:
                    // Teardown releases the UIMask lock keyed "TaskMediator", the same key
                    // TaskView.InitView locks with.
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    UIMask.Instance.UnLock(NAME);
                    break;
                case INITUI:
                    // The body must be a List<TaskItem> or the cast throws; the view must also
                    // exist at this point.
                    ViewComponent.CreatTaskList((List<TaskItem>)notification.Body);
                    break;
                case RECEIVE:
                     break;
                case GETTASKLISTDATA:
                    GetTaskList();
                    break;
                default:
                    break;
            }
        }
        #region Event
        /// <summary>
        /// Same teardown as the DESTROY notification, run directly when the view's close button
        /// fires.
        /// </summary>
        private void Close()
        {
            ViewComponent.Destroy();
            ViewComponent = null;
            UIMask.Instance.UnLock(NAME);
        }

        private void RecevieEvent(string taskid)
        {
            // Forwards the clicked task's id to TaskProxy.Receive, which requests that task's
            // award from the server.
            tproxy = GameFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
            tproxy.Receive(taskid);
        }

        private void JumpToMall(string goodsid)
        {
            // The goods id is not passed on; the panel is destroyed before the mall is
            // initialised.
            SendNotification(DESTROY);
            MallProxy mp = GameFacade.Instance.RetrieveProxy(MallProxy.NAME) as MallProxy;
            mp.InitMall();
        }

        private void JumpToStore(string go)
        {
            SendNotification(DESTROY);
            SendNotification("StoreMediatorshow");
        }

        private void SendToFlicjing(string qrcode)
        {
            // The static flag is set before the panel is destroyed; the code string
            // ("shopid_goodsid") then goes to FlickingProxy.
            TaskProxy.isTask = true;
            SendNotification(DESTROY);
            FlickingProxy fproxy = GameFacade.Instance.RetrieveProxy(FlickingProxy.NAME) as FlickingProxy;
            fproxy.Send_QRCODE(qrcode);
        }

        private void JumpToFlicking(string code)
        {
            SendNotification(DESTROY);
            // NAME is sent as the body, so the flicking mediator receives "TaskMediator".
            SendNotification("FlickingMediatorshow",NAME);
        }

        private void JumpToGame(string gameid,string roomid,string match_signup)
        {
          
            // The fields are joined in a different order from the arguments: room first, then
            // game, then the ticket flag. For example roomid "12", gameid "5", match_signup "3"
            // gives "12;5;3".
            string ss = roomid + ";" + gameid + ";" + match_signup;
            SendNotification(DESTROY);
            SendNotification("RoomMediatorEnterRoom", ss);
         }

        private void GetTaskList()
        {
            TaskProxy tproxy = GameFacade.Instance.RetrieveProxy(TaskProxy.NAME) as TaskProxy;
            tproxy.GetTaskList();
        }
        #endregion Event

    }
}
