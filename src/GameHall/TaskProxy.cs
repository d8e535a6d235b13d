/*
 * Proxy that fetches the user's task list and claims task rewards through the support server. Each
 * request first locks UIMask and shows the loading indicator under NAME, and its callback releases
 * both before looking at the result. A '1' result from the list request sends the parsed tasks to
 * TaskMediator; a '0' result shows an alert with the server message. After a successful reward
 * claim, the alert's button calls RefreshTask, which runs the list request again.
 */
using UnityEngine;
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;


namespace GameHall
{
    public class TaskProxy: PureMVC.Patterns.Proxy
    {
        public new const string NAME = "TaskProxy";
        public TaskProxy()
            : base(NAME)
        {
        }
        /// <summary>
        /// Static, so it is shared by every instance; it is set true before a QR code is sent to
        /// FlickingProxy, both here and in TaskMediator.
        /// </summary>
        public static bool isTask = false;

        public void GetTaskList()
        {
            // The lock and the loading indicator keyed by NAME are released in OnGetTask.
            UIMask.Instance.Lock(NAME, 20);
            UILoading.Instance.Show(NAME);
            List<string> val = new List<string>(1);
            val.Add(GlobalVar.GAME_ID);
            SupportConnect.SendToSupportServer(DataCommand.GET_USER_TASKS, val, OnGetTask);
        }

        /// <summary>
        /// Only '1' and '0' are handled; any other result just unlocks and hides the loading
        /// indicator.
        /// </summary>
        public void OnGetTask(char result,string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);
            if (result == '1')
            {
                List<TaskItem> tasklist = TaskList.GetTaskList(0);
                
                // The order is show, then message count, then initui carrying the list; initui
                // fills the view that show brings up.
                SendNotification("TaskMediatorshow");
                SendNotification("LobbyMediatorsendpupmsgcount");
                SendNotification("TaskMediatorinitui", tasklist);
            }
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        void OpenToMall()
        {
        }

        public void Receive(string taskid)
        {
            UIMask.Instance.Lock(NAME, 30);
            UILoading.Instance.Show(NAME);
            List<string> val = new List<string>(1);
            val.Add(taskid);

            SupportConnect.SendToSupportServer(DataCommand.GET_TASK_AWARDS, val, GetRewards);
        }

        /// <summary>
        /// On '1', role info is refreshed first, then an alert is shown whose button text comes
        /// from text id 260005 and whose callback is RefreshTask.
        /// </summary>
        public void GetRewards(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(NAME);

            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            if (result == '1')
            {
                SendNotification("update role info");
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg, TextManager.Instance.GetByID("260005")
                , RefreshTask));
            }

        }
        /// <summary>
        /// Mirrors TaskMediator.SendToFlicjing: it destroys the task panel via its literal DESTROY
        /// name, flags isTask, then sends the code.
        /// </summary>
        void JumpToFlicking(string qrcode)
        {
            SendNotification("TaskMediatordestory");
            isTask = true;
            FlickingProxy fproxy = GameFacade.Instance.RetrieveProxy(FlickingProxy.NAME) as FlickingProxy;
            fproxy.Send_QRCODE(qrcode);
        }

        /// <summary>
        /// Identical request to GetTaskList, with the same callback, so a refresh rebuilds the
        /// whole list.
        /// </summary>
        public void RefreshTask()
        {
            UIMask.Instance.Lock(NAME, 20);
            UILoading.Instance.Show(NAME);
            List<string> val = new List<string>(1);
            val.Add(GlobalVar.GAME_ID);
            SupportConnect.SendToSupportServer(DataCommand.GET_USER_TASKS, val, OnGetTask);
        }


    }
}
