/*
 * Holds the avatar configuration list and sends the chosen avatar id to the support server.
 * InitData and GetConfig reload the list from ConfigManager, and InitData then asks the mediator
 * to show the view and build its type list. Send_SaveHeadImageMessage locks the UI and shows a
 * loading indicator, which the callback releases before reporting success or failure through
 * notifications.
 */
using PeldaVio.Comm;
using PureMVC.Patterns;
using System.Collections.Generic;


namespace GameHall {
    public class HeadPortraitProxy : Proxy {

        public const string NAME = "HeadPortraitProxy";

        PlayerProxy playerproxy;
        List<string> head_portrait = new List<string>();
        string _headid = string.Empty;

        public HeadPortraitProxy()
            : base(NAME) {

        }
        /// <summary>
        /// 发送保存头像id到服务器
        /// </summary>
        /// <param name="headid">头像id</param>
        public void Send_SaveHeadImageMessage(string headid) {
            // Lock and loading are keyed by NAME and released in Set_HeadID_CallBack.
            UIMask.Instance.Lock(HeadPortraitProxy.NAME, 30);
            UILoading.Instance.Show(HeadPortraitProxy.NAME);            
            List<string> data = new List<string>();
            data.Add(headid);
            _headid = headid;
            PeldaVio.GameHall.SupportConnect.SendToSupportServer(DataCommand.SetHeadImage, data, Set_HeadID_CallBack);
        }

        internal void Set_HeadID_CallBack(char re_result, string msg) {
            UIMask.Instance.UnLock(HeadPortraitProxy.NAME);
            UILoading.Instance.Hide(HeadPortraitProxy.NAME);
            InputMng.instance.Start(NAME);
            // '1' closes the picker and asks for the role info to refresh; '0' shows an alert with
            // the server message; any other code only releases the UI.
            if (re_result == '1') {
                SendNotification(HeadPortraitMediator.DESTROY);
                SendNotification("update role info");
            }
            if (re_result == '0') {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        public void InitConfig() {
            List<string> parseddata = ConfigManager.instance.Parse(ConfigManager.ConfigLib.head_portrait);
            // Cleared first so repeated loads do not append duplicates.
            head_portrait.Clear();
            foreach (var data in parseddata) {
                head_portrait.Add(data);
            }
        }
        /// <summary>
        /// 获取头像配置表
        /// </summary>
        /// <returns></returns>
        public List<string> GetConfig() {
            InitConfig();
            // Returns the proxy's own list, the same instance that later loads refill.
            return head_portrait;
        }

        /// <summary>
        /// 加载个人头像信息
        /// </summary>
        public void InitData() {
            UIMask.Instance.Lock(NAME, 30);
            InitConfig();
            SendNotification(HeadPortraitMediator.SHOW);
            // SHOW goes before INITTYPELIST, so the view is shown and the mask locked above is
            // released by the mediator before the list is built.
            SendNotification(HeadPortraitMediator.INITTYPELIST, (object)head_portrait);
        }
        /// <summary>
        /// 分类列表切换事件
        /// </summary>
        /// <param name="typeid"></param>
        public void InitID(string typeid) {
        }
    }
}
