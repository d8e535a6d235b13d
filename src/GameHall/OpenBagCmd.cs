/*
 * Opens the backpack. It requests the goods list from the support server with no parameters, and
 * on a '1' reply rebuilds the static BackPackProxy._items table before showing the view and
 * passing it the table. A '0' reply shows the text as an alert; any other character only removes
 * the mask.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenBagCmd : SimpleCommand
    {
        private BackPackProxy backproxy;

        public OpenBagCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            UIMask.Instance.Lock("BackPackProxy", 10);
            UILoading.Instance.Show("BackPackProxy");
            SupportConnect.SendToSupportServer(DataCommand.GoodsList, null, new SupportConnCallBack(GetInitDataCallBack));
        }

        internal void GetInitDataCallBack(char re_result, string msg)
        {
            UIMask.Instance.UnLock("BackPackProxy");
            UILoading.Instance.Hide("BackPackProxy");
            if (re_result == '1')
            {
                ParsingData(msg);
                SendNotification("BackPackMediatorShowUI");
                SendNotification("BackPackMediatorDataInit", BackPackProxy._items);
            }
            if (re_result == '0')
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
            }
        }

        /// <summary>
        /// Items are separated by ';' and empty segments are skipped. Each item is comma-separated
        /// as id, name, describe and num0, followed by optional timelimit and num pairs. When num0
        /// parses to 0, both pairs are blanked to empty and "0". Otherwise the first pair is
        /// required, and the second is read only if more than six fields exist.
        /// </summary>
        private void ParsingData(string data)
        {
            BackPackProxy._items.Clear();
            string[] strArray = data.Split(new char[] { ';' });
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i].Length == 0)
                {
                    continue;
                }
                string[] strArray2 = strArray[i].Split(new char[] { ',' });
                ItemInfo info = new ItemInfo {
                    id = strArray2[0],
                    name = strArray2[1],
                    describe = strArray2[2],
                    num0 = strArray2[3]
                };
                // Example: "7,Key,Opens,2,t1,3" gives timelimit1 "t1", num1 "3" and an empty
                // second pair, while "7,Key,Opens,0" needs only four fields.
                if (int.Parse(strArray2[3]) == 0)
                {
                    info.timelimit1 = string.Empty;
                    info.num1 = "0";
                    info.timelimit2 = string.Empty;
                    info.num2 = "0";
                }
                else
                {
                    info.timelimit1 = strArray2[4];
                    info.num1 = strArray2[5];
                    if (strArray2.Length > 6)
                    {
                        info.timelimit2 = strArray2[6];
                        info.num2 = strArray2[7];
                    }
                    else
                    {
                        info.timelimit2 = string.Empty;
                        info.num2 = "0";
                    }
                }
                // Items are keyed by id, so a repeated id in one reply makes Add throw.
                BackPackProxy._items.Add(strArray2[0], info);
            }
        }
    }
}
