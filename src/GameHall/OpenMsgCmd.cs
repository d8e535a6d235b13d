/*
 * Loads the offline message list from the support server and shows the message view. A "set
 * opensdk loding" notification turns the loading UI on before the request and off when the reply
 * arrives. On '0' the proxy pops an alert with the text. Otherwise dict_Msg is cleared and
 * refilled from the reply, and the view is shown; a reply of "-" leaves the list empty.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    public class OpenMsgCmd : SimpleCommand
    {
        /// <summary>
        /// Looked up when the command object is constructed, so MsgProxy must already be registered
        /// at that point.
        /// </summary>
        private MsgProxy mProxy = GameFacade.Instance.RetrieveProxy("MsgProxy") as MsgProxy;

        public OpenMsgCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            this.LoadMsgData();
        }

        private void LoadMsgData()
        {
            SendNotification("set opensdk loding", new StoreLoadingUi(true, "MsgMediatorGetData", 30));
            SupportConnect.SendToSupportServer(DataCommand.OfflineMessageList, null, new SupportConnCallBack(OnGetHallMessage));
        }

        public void OnGetHallMessage(char result, string msg)
        {
            UIMask.Instance.UnLock("LobbyMediator");
            SendNotification("set opensdk loding", new StoreLoadingUi(false, "MsgMediatorGetData", 30));
            if (result == '0')
            {
                this.mProxy.popAlertMessage(TextManager.Instance.GetByID("260008"), msg);
            }
            else
            {
                this.mProxy.dict_Msg.Clear();
                if (msg != "-")
                {
                    // Each ';' segment is "id,read,type,title,time", for example "7,0,1,Hi,t". The
                    // first three fields must parse as ints, empty segments are not skipped, and a
                    // repeated id makes Add throw.
                    string[] strArray = msg.Split(new char[] { ';' });
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        string[] strArray2 = strArray[i].Split(new char[] { ',' });
                        MsgItem item = new MsgItem {
                            Id = int.Parse(strArray2[0]),
                            Iread = int.Parse(strArray2[1]),
                            IMsgType = int.Parse(strArray2[2]),
                            MsgTitle = strArray2[3],
                            MsgTime = strArray2[4]
                        };
                        this.mProxy.id_key_Msg = item.Id;
                        this.mProxy.dict_Msg.Add(this.mProxy.id_key_Msg, item);
                    }
                }
                SendNotification("MsgMediatorshow");
            }
        }
    }
}
