/*
 * Fetches the backpack contents from the support server and parses them into the static _items
 * dictionary shared with BackPackMediator. RefreshData locks the UI and shows loading.
 * GetInitDataCallBack then releases both and either parses the data and sends DATAINIT or shows an
 * alert.
 */
using System;
/// <summary>
/// 数据
/// </summary>
using UnityEngine;
using PureMVC.Patterns;
using System.Collections.Generic;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class BackPackProxy : Proxy
    {
        public new const string NAME = "BackPackProxy";
        public static Dictionary<string, ItemInfo> _items = new Dictionary<string, ItemInfo>();
		public BackPackProxy():base(NAME)
        {

        }

        public void RefreshData()
		{
			// The lock and the loading indicator are both keyed by NAME, so the callback releases
			// exactly these.
			UIMask.Instance.Lock(BackPackProxy.NAME, 20);
			UILoading.Instance.Show(BackPackProxy.NAME);
			SupportConnect.SendToSupportServer(DataCommand.GET_BACKPACK_PROPS,null,GetInitDataCallBack);
		}

        internal void GetInitDataCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock(BackPackProxy.NAME);
			UILoading.Instance.Hide(BackPackProxy.NAME);
            // Result '1' is success and '0' is a failure shown as an alert with the server
            // message; any other character only releases the lock.
            if (re_result == '1')
            {
                ParsingData(msg);
                SendNotification(BackPackMediator.DATAINIT, _items);
            }

            if (re_result == '0')
            {
                string alertInfoStr = TextManager.Instance.GetByID("260008");
                SendNotification(
                AlertMediator.SHOW_MESSAGE_PUBLIC,
                new AlertInfo(alertInfoStr, msg)
                );
            }
        }
        /// <summary>
        /// Records are split on ';' and fields on ','. For "3,Name,Desc,2,T1,5" the item gets id 3,
        /// num0 2, first pair T1/5 and an empty second pair. A num0 of 0 leaves both pairs empty,
        /// and more than six fields fill the second pair from fields 6 and 7.
        /// </summary>
        private void ParsingData(string data)
        {
            // Cleared first, so a parse that throws part way leaves only the records read so far.
            _items.Clear();
            string[] itemsstr = data.Split(';');
            for (int i = 0; i < itemsstr.Length; i++)
            {
                // An empty record, such as one left by a trailing ';', is skipped.
                if (itemsstr[i].Length == 0)
                {
                    continue;
                }
                string[] itemdata = itemsstr[i].Split(',');
                ItemInfo info = new ItemInfo();
                info.id = itemdata[0];
                info.name = itemdata[1];
                info.describe = itemdata[2];
                info.num0 = itemdata[3];
                if (int.Parse(itemdata[3]) == 0)
                {
                    info.timelimit1 = string.Empty;
                    info.num1 = string.Empty;
                    info.timelimit2 = string.Empty;
                    info.num2 = string.Empty;

                }
                else
                {
                    info.timelimit1 = itemdata[4];
                    info.num1 = itemdata[5];
                    if (itemdata.Length > 6)
                    {
                        info.timelimit2 = itemdata[6];
                        info.num2 = itemdata[7];

                    }
                    else
                    {
                        info.timelimit2 = string.Empty;
                        info.num2 = string.Empty;
                    }
                }
                // Add throws on a repeated id.
                _items.Add(itemdata[0], info);
            }
        }
    }
}
