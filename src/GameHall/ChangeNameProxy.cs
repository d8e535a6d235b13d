/*
 * Holds the suggested names and sends the unlock-name request. SavePlayerRandomName replaces the
 * list from a comma string; UnLockNameToserver locks the UI and shows loading until
 * OnUnlockUserNameCallback clears both and either alerts the server's message or tells
 * ChangeNameMediator to destroy its view.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
	public class ChangeNameProxy : Proxy
	{
		public new const string NAME = "ChangeNameProxy";
		public List<string> lPlayerRandomName = new List<string>();

		public ChangeNameProxy() : base (NAME)
		{
			
		}

        /// <summary>
        /// 保存昵称
        /// </summary>
        public void SavePlayerRandomName(string names)
        {
            // Null, empty or "-" keeps the previous list; otherwise it is replaced, empty items
            // included, so "a,,b" gives "a", "", "b".
            if (!string.IsNullOrEmpty(names) && !names.Equals("-"))
            {
                lPlayerRandomName.Clear();
                string[] namelist = names.Split(',');
                for (int i = 0; i < namelist.Length; i++)
                {
                    lPlayerRandomName.Add(namelist[i]);
                }
            }
        }
        /// <summary>
        /// 查询是否可以解除限制 发送请求
        /// </summary>
        public void UnLockNameToserver()
        {
            List<string> param = new List<string>();
            param.Add("1");
            SupportConnect.SendToSupportServer(DataCommand.UnlockUserName, param, OnUnlockUserNameCallback);

            // Mask and loading are keyed by NAME, matching the UnLock and Hide in the callback.
            UIMask.Instance.Lock(NAME, 30);
            UILoading.Instance.Show(ChangeNameProxy.NAME);
        }
        /// <summary>
        /// 查询是否可以改名回调
        /// </summary>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        private void OnUnlockUserNameCallback(char result, string msg)
        {
            UIMask.Instance.UnLock(NAME);
            UILoading.Instance.Hide(ChangeNameProxy.NAME);
            // '0' shows msg under title 260008; any other result sends ChangeNameMediator.DESTROY.
            if (result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
            else
            {
                SendNotification(ChangeNameMediator.DESTROY);
            }
        }
	}
}
