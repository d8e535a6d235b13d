/*
 * Queues server messages as strings and replays each one as a call to a public handler method of
 * this class, picked by name through reflection, so the message text chooses both the handler and
 * its argument types. Producers add strings through addMessage, and a poller calls DealMessage,
 * which takes at most one message per call and only once InitComplete is set. Handlers update
 * proxies and mediators through GameFacade notifications, show and hide UI masks, and use the
 * shared static g_client for account, room and relogin calls. Joining a room takes two steps:
 * On_LoginHallOk stores the game id, room id and config key on the instance, and UpdateFinish
 * reads them after the asset update ends.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using PeldaVio.Comm;
using GameHall;

namespace PeldaVio.GameHall
{
    /// <summary>
    /// 游戏大厅--游戏中相应服务器端数据解析、处理
    /// </summary>
    public class ClientMessageEvent
    {
        /// <summary>
        /// Shared client used by the handlers for user data, room login, relogin and queueing.
        /// SetGameClient must run before any handler that dereferences it; otherwise that handler
        /// throws, and the dispatcher catches and drops the exception.
        /// </summary>
        static internal GameClient g_client = null;
        /// <summary>
        /// 服务器端数据的集合
        /// </summary>
        static System.Collections.ArrayList dataMessages = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));

        /// <summary>
        /// 游戏大厅脚本是否初始化
        /// 初始化完毕显示服务器数据，否则不显示
        /// </summary>
        static bool _initComplete = false;
        static internal bool InitComplete { get => _initComplete; set => _initComplete = value; }

        /// <summary>
        /// Instances hold the per-login room state below; the queue, the client and the init flag
        /// are static and shared by all instances.
        /// </summary>
        internal ClientMessageEvent()
        {
        }

        /// <summary>
        /// 清空游戏大厅接收到的服务器端数据集合
        /// </summary>
        internal static void ClearMessage()
        {
            // Monitor locks are reentrant. A handler already running inside DealMessage's lock can
            // therefore call this without blocking, as On_MessageBox does on a kickout.
            lock (dataMessages.SyncRoot)
            {
                dataMessages.Clear();
            }
        }

        /// <summary>
        /// Game id and room id come from the hall login reply in On_LoginHallOk and are read back
        /// in UpdateFinish when the asset update completes. They keep their defaults until a reply
        /// of the form 'gameid,roomid' arrives.
        /// </summary>
        private int roomid = 0;
        private string gameid = string.Empty;
        /// <summary>
        /// Key passed to ConfigManager.GetCur in UpdateFinish. It is parsed from the game_csv text
        /// of the room list entry for this game's id type.
        /// </summary>
        private uint myEnumA = 0;
        private bool isPrint = true;

        /// <summary>
        /// 处理服务器端数据
        /// </summary>
        internal void DealMessage()
        {
            // Meant to be called over and over by a poller. Each call handles at most one message,
            // so a burst of N messages needs N calls.
            lock (dataMessages.SyncRoot)
            {
                try
                {
                    // Both conditions must hold. With an empty queue, or before InitComplete is
                    // set, the call does nothing and the message stays queued.
                    if (dataMessages.Count > 0 && InitComplete)
                    {
                        // The cast assumes every queued item is a string; addMessage only ever
                        // adds strings.
                        string msg = (string)dataMessages[0];
                        // The message is removed before its handler runs. A handler that throws
                        // therefore cannot leave the message at the head to be retried on every
                        // poll.
                        dataMessages.RemoveAt(0);
                        // The handler runs while the queue lock is held, so an addMessage call
                        // from another thread waits until the handler returns.
                        On_ClientMsgEvent(msg);

                        isPrint = true;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 与服务器连接正常后需要调用的方法
        /// </summary>
        public static void InitMessage()
        {
            // Drops everything still queued from the previous connection, so old replies are not
            // replayed against the new one.
            Common.Console.LogThread("InitClientEventMessage start:");
            lock (dataMessages.SyncRoot)
            {
                dataMessages.Clear();
            }
        }

        /// <summary>
        /// 将服务器返回的数据存储到集合
        /// </summary>
        /// <param name="msg"></param>
        public static void addMessage(string msg)
        {
            // Every raw message is logged before it is queued.
            Common.Console.LogThread("a:" + msg);
            lock (dataMessages.SyncRoot)
            {
                // Appended at the end. DealMessage reads from the front, which keeps arrival
                // order.
                dataMessages.Add(msg);
            }
        }

        /// <summary>
        /// 获取游戏客户端类
        /// </summary>
        /// <param name="client"></param>
        public static void SetGameClient(GameClient client)
        {
            // Replaces the shared client for all instances; handlers that already ran keep
            // whatever results they got from the previous client.
            g_client = client;
        }

        /// <summary>
        /// 响应服务器端各种请求、解析
        /// </summary>
        /// <param name="msg"></param>
        private void On_ClientMsgEvent(string msg)
        {
            try
            {
                Common.Console.LogThread("ClientMessage:     " + msg);
                // Fields are split on '^' in this order: handler name, parameter count, a type
                // string with one character per parameter, then the values. Example:
                // "On_Table_MoneyInput_Re^3^001^5^1^full" calls On_Table_MoneyInput_Re(5, 1,
                // "full").
                string[] dataArray = msg.Split('^');

                // Type.GetMethod(string) only finds public members, so private helpers such as
                // SaveKeepPwdState or UpdateFinish can never be reached by a message. An unknown
                // name ends processing quietly. A name shared by several overloads throws
                // AmbiguousMatchException, which the catch below drops.
                System.Reflection.MethodInfo eventMethodInfo = this.GetType().GetMethod(dataArray[0]);
                if (eventMethodInfo == null)
                {
                    return;
                }
                // A count that is not a number throws FormatException, and the outer catch drops
                // the message.
                int parameterCount = int.Parse(dataArray[1]);
                // With a count of zero, the type string and value fields are never read. Example:
                // "On_LoginOk^0" calls On_LoginOk().
                if (parameterCount == 0)
                {
                    eventMethodInfo.Invoke(this, null);
                }
                else
                {
                    string parameterstypes = dataArray[2];

                    object[] parameters = new object[parameterCount];
                    // A type character '0' turns its value into an int with int.Parse; any other
                    // character keeps the raw string. Example: type string "01" with values "7"
                    // and "abc" gives the arguments 7 and "abc". Too few fields or type characters
                    // throws IndexOutOfRangeException, and the catch drops the whole message.
                    for (int i = 0; i < (int)parameterCount; i++)
                    {
                        string value = dataArray[3 + i];
                        if (parameterstypes[i] == '0')
                        {
                            parameters[i] = int.Parse(value);
                        }
                        else
                        {
                            parameters[i] = value;
                        }
                    }
                    // Invoke needs the argument count and types to match the method exactly. For
                    // example, an int argument for a string parameter makes Invoke throw, and the
                    // catch discards the message.
                    eventMethodInfo.Invoke(this, parameters);
                }

            }
            catch { }
        }



        /// <summary>
        /// 接收显示消息框数据
        /// </summary>
        public void On_MessageBox(int mb_type, int grade, string title, string text,string icon_id,string param)
        {

            // The int from the message is cast straight to MessageBoxType, so the values must
            // match that enum.
            MessageBoxType MsgboxType = (MessageBoxType)mb_type;
            // Kickout types end the session. Coroutines stop if a scene is loaded, the hall logout
            // flag is set, and both this queue and the table queue are cleared so that no reply
            // still waiting runs against the old session.
            if (MsgboxType == MessageBoxType.kickout || MsgboxType == MessageBoxType.kick_simpleroom)
            {
                if (Main.instance.scene != null)
                {
                    CoroutineManager.Instance.Stop();
                }

                // AlertProxy must be registered with the facade; the 'as' cast gives null
                // otherwise, and setting the flag would then throw.
                AlertProxy mAlertProxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
                mAlertProxy.IsHallLogOut = true;
                //此刻应清空服务器端所有请求
                ClearMessage();
                TableMessageEvent.InitMessage();
            }
            //通过事件类型来显示需要提示信息
            AlertEventInfo info = new AlertEventInfo(mb_type, grade, title, text, icon_id, param);
            // Every message box type, kickouts included, is still forwarded with its raw int type
            // so the lobby can display it.
            GameFacade.Instance.SendNotification("deal lobby messagebox", info);
        }

        /// <summary>
        /// 接收客服端服务器端数据
        /// </summary>
        /// <param name="callbackId"></param>
        /// <param name="datacommand"></param>
        /// <param name="msg"></param>
        public void On_SupportServerData(int callbackId, int datacommand, string msg)
        {
            // The dispatcher only looks up methods on this class, so this public method is how
            // support-server replies reach SupportConnect, passed on unchanged.
            SupportConnect.On_SupportServerData(callbackId, datacommand, msg);
        }

        /// <summary>
        /// 保存用户名和密码
        /// </summary>
        /// <param name="uname"></param>
        /// <param name="userid"></param>
        /// <param name="upsw"></param>
        /// <param name="md5psw"></param>
        public void SaveLoginUserInfo(string uname, int userid, string upsw, string md5psw)
        {
            Common.Console.LogThread("SaveLoginUserInfo:" + uname + "," + userid);
            // A null hash becomes an empty string before the Account is built; the plain password
            // is passed on as received.
            if (md5psw == null)
            {
                md5psw = string.Empty;
            }
            // Only the user name and id are logged above; neither password is written to the log.
            Account mAccountInfo = new Account(uname, upsw, md5psw);
            GameFacade.Instance.SendNotification("save player information", mAccountInfo);

        }

        /// <summary>
        /// 玩家输入金币响应
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="err_code"></param>
        /// <param name="err_msg"></param>
        public void On_Table_MoneyInput_Re(int tableid, int err_code, string err_msg)
        {
            // The previous room is read first and may be null; both uses below check it.
            global::PeldaVio.Comm.GameRoom room = global::PeldaVio.Comm.GameClient.GetPreGameRoom();
            Common.Console.LogThread("On_Table_MoneyInput_Re:" + err_code + "," + err_msg);
            // Only err_code 1 updates the settlement panel and takes the relief path. Every code,
            // 1 included, still ends with the takeincallback notification carrying the table id,
            // code and message.
            if (err_code == 1)
            {
                //通知结算界面收到服务器反馈信息
                GameFacade.Instance.SendNotification("SettlementMediatorupdate button state", true);
                // The settlement button state is updated before the settlement panel is hidden.
                GameFacade.Instance.SendNotification("SettlementMediatorshow", false);
                Common.Console.LogThread("On_Table_MoneyInput_Re:" + GlobalVar.GAME_ID);
                Common.Console.LogThread("On_Table_MoneyInput_Re:" + room?.room_id);
                // With no previous room the relief check and the out-of-money box are both
                // skipped.
                if (room != null && MyTableInfo.GetAlmsMoneyState(GlobalVar.GAME_ID, room.room_id))
                {
                    Common.Console.LogThread("On_Table_MoneyInput_Re 2");
                    // If relief money can be claimed for this game and room, the relief flow
                    // starts and no message box is shown.
                    MyTableInfo.StartGetAlmsMoney(true);
                }
                else
                {
                    if (room != null)
                    {
                        // Otherwise a nomoney box is shown with grade 0, title "-", the server's
                        // err_msg as text, and the room index as its parameter.
                        On_MessageBox((int)MessageBoxType.nomoney, 0, "-", err_msg, "2", room.index.ToString());
                    }
                }
            }
            //通知游戏界面玩家携入游戏返回
            GameFacade.Instance.SendNotification("takeincallback", new TakeInCallBackInfo()
            {
                tableId = tableid,
                errorCode = err_code,
                errorInfo = err_msg
            });

        }

        /// <summary>
        /// Stores the remember-password flag and a URL-escaped, comma-separated list of login names
        /// in PlayerPrefs. Example: stored "alice," with name "bob" gives "alice,bob,", and a
        /// second "bob" leaves it unchanged. New names are appended directly, which relies on the
        /// stored string ending with a comma; every string written here does.
        /// </summary>
        private void SaveKeepPwdState(string name)
        {
            // LoginMediator must be registered. Its KeyPassword value decides both the stored flag
            // and whether the name is kept.
            LoginMediator loginMed = GameFacade.Instance.RetrieveMediator("LoginMediator") as LoginMediator;

            // The flag is written as 1 or 0 before the name list is touched.
            PlayerPrefs.SetInt("loginviewrem", loginMed.KeyPassword ? 1 : 0);
            string nameArray;
            if (!loginMed.KeyPassword)
            {
                // With remember turned off, the name is blanked. RemoveEmptyEntries keeps empty
                // items out of the split list, so the empty name is never found and another comma
                // is appended; later reads drop that empty entry again.
                name = string.Empty;
            }
            if (PlayerPrefs.HasKey("loginname"))
            {
                // The stored value is unescaped before splitting, because it is escaped on every
                // write below.
                string nameStr = WWW.UnEscapeURL(PlayerPrefs.GetString("loginname"));
                List<string> nameList = new List<string>(nameStr.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                if (!nameList.Contains(name))
                {
                    nameArray = nameStr + name + ",";
                }
                else
                {
                    nameArray = nameStr;
                }
            }
            else
            {
                nameArray = name + ",";
            }
            // PlayerPrefs.Save writes the changes to disk right away instead of waiting for the
            // application to quit.
            PlayerPrefs.SetString("loginname", WWW.EscapeURL(nameArray));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 游戏大厅登录成功
        /// </summary>
        /// <param name="roominfo"></param>
        public void On_LoginHallOk(string roominfo)
        {
            Common.Console.LogThread("On_LoginHallOk:" + roominfo);
            //roominfo 'gameid,roomid'
            AlertProxy mAlertProxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
            // Clearing the logout flag, the cached user-info message and the binding timer resets
            // what a kickout or an earlier session left behind, before either branch runs.
            mAlertProxy.IsHallLogOut = false;
            TableMessageEvent.pre_userinfo_msg = null;
            BindingNumMediator.CurTime = 0;
            GameFacade.Instance.SendNotification("LobbyMediatorClearTips");

            // LoadingMediator must be registered. Its view may be null, in which case the progress
            // update is skipped.
            LoadingMediator loadingMed = GameFacade.Instance.RetrieveMediator("LoadingMediator") as LoadingMediator;
            LoadingView loadingView = loadingMed.ViewComponent as LoadingView;

            //得到用户数据
            PlayerProxy mPlayerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            //电话号码从登录协议中读取
            mPlayerProxy.MyInfo.Phone = MyTableInfo.reg_mobile;
            //保存密码
            SaveKeepPwdState(g_client.GetMyUserName());

            if (loadingView != null)
                loadingView.SetProgressValue(0.7f);

            // Both checks must pass: roominfo is not the "-" marker, and it has a comma after at
            // least one character. "5,12" takes the room path with gameId "5" and roomId 12, while
            // "-" or ",12" go to the lobby. A comma followed by something that is not a number
            // makes int.Parse throw before the ids are stored.
            if (roominfo != "-" && roominfo.IndexOf(',') > 0)
            {
                // The timeout check is stopped and the game config requested before the reply is
                // parsed.
                Main.instance.StopTimeOutCheck();
                GameFacade.Instance.SendNotification("gameconfig");
                string[] tmpArr = roominfo.Split(',');
                string gameId = tmpArr[0];
                int roomId = int.Parse(tmpArr[1]);
                string userName = g_client.GetMyUserName();
                string userId = g_client.GetMyUserId();
                string userpsw = g_client.GetMyMd5UserPsw();

                AccountProxy accountProxy = GameFacade.Instance.RetrieveProxy("AccountProxy") as AccountProxy;
                // The MD5 password is passed for both password arguments.
                accountProxy.SavePlayerInfo(userName, userpsw, userpsw);

                GameId_Type gameId_Type = GlobalVar.GetGameIdType(gameId);
                // The config key comes from the game_csv text of the room list entry whose key is
                // the enum name of this game's id type, parsed as an unsigned integer.
                myEnumA = uint.Parse(RoomProxy.gameroomList[gameId_Type.ToString()].game_csv);
                XDataMessage.InitGameID(gameId);
                // gameid and roomid are stored here, after myEnumA was set above. All three must
                // be in place before the assets notification, because UpdateFinish, given as its
                // callback, reads them when the update ends.
                this.gameid = gameId;
                this.roomid = roomId;

                mPlayerProxy.MyInfo.State = PlayerState.Normal;
                // UpdateFinish is passed as a delegate bound to this instance, so it sees the
                // fields just written even if other instances exist.
                GameFacade.Instance.SendNotification("startupdategameassets", new UpdateAssetsInfo(UpdateFinish));
            }
            else
            {
                // Lobby path: removes the login mask and loading view, tears down the account and
                // login views, leaves a running scene if there is one, then enters the lobby.
                // AlertMatchLoginFail_CallBack reuses this path by passing "-".
                UIMask.Instance.UnLock("elteno login");
                UILoading.Instance.Hide("elteno login");

                GameFacade.Instance.SendNotification("AccountMediatordestroy");
                GameFacade.Instance.SendNotification("LoginMediatordestroy");
                if (Main.instance.scene != null)
                {
                    GameFacade.Instance.SendNotification("back lobby");
                }

                string userName = g_client.GetMyUserName();
                Common.Console.LogThread("Now is LoginOk:uname=" + userName);
                GameFacade.Instance.SendNotification("deal lobby messagebox", null);
                GameFacade.Instance.SendNotification("enter lobby");
            }
            // Both branches end by deleting the typed user name key and restarting input handling.
            PlayerPrefs.DeleteKey("input_user_name");
            InputMng.instance.Start();
        }

        /// <summary>
        /// 资源检测更新回调
        /// </summary>
        /// <param name="isUpdate">是否需要更新</param>
        /// <param name="sizeSum">更新文件大小</param>
        private void CheckUpdateListCallback(bool isUpdate, int sizeSum)
        {
            // Either starts a full asset update, which calls UpdateFinish when it is done, or
            // calls UpdateFinish directly. sizeSum is not read.
            if (isUpdate)
            {
                AssetsManager.Instance.StartUpdate(UpdateFinish);
            }
            else
            {
                UpdateFinish();
            }
        }

        /// <summary>
        /// 游戏进入房间。
        /// </summary>
        private void UpdateFinish()
        {
            Common.Console.LogThread("UpdateFinish");
            // The order matters. The room list must be built from the config before GetRoomById
            // can return the room type, and InitGame needs that type before the room login starts.
            string gameConfigStr = ConfigManager.instance.GetCur(this.myEnumA);
            //调用方法，解析数据，生成roomList
            GameRoomList.InitRoomList(gameConfigStr, this.gameid);
            int room_type = GameRoomList.GetRoomById(this.gameid, this.roomid).room_Type;
            GameProxy mGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            mGameProxy.InitGame(this.gameid, room_type);
            // Only mahjong games reset IsGameFinish on MahjongGameProxy.
            if (GlobalVar.GetGameIdType(gameid) == GameId_Type.majiang)
            {
                MahjongGameProxy mMahjongGameProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                mMahjongGameProxy.IsGameFinish = false;
            }
            // Room login starts only after the game proxy is set up; the account view is destroyed
            // and the lobby left afterwards.
            g_client.startLoginGameRoom(this.gameid, this.roomid);
            GameFacade.Instance.SendNotification("AccountMediatordestroy");
            GameFacade.Instance.SendNotification("leave lobby");
            // Audio settings come from PlayerPrefs. The defaults are full background and effect
            // volume with vibration off, and vibration is on for any stored value above zero.
            AudioClipManager.Instance.SetBKSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatorbg", 1.0f));
            AudioClipManager.Instance.SetSoundVal(PlayerPrefs.GetFloat("SetVoiceMediatoreffect", 1.0f));
            AudioClipManager.Instance.SetVibrateVal(PlayerPrefs.GetFloat("SetVoiceMediatorvibration", 0) > 0 ? true : false);
            AudioClipManager.Instance.PlayBKSoundStart(49000001, true);
            // The luck wheel progress is refreshed only when the client has a wheel.
            LuckWheel wheel = PeldaVio.Comm.GameClient.GetLuckWheel();
            if (wheel != null)
            {
                GameFacade.Instance.SendNotification("LuckBoxMediatorupdateprogress");
            }
        }
        /// <summary>
        /// 进入游戏大厅失败
        /// </summary>
        /// <param name="failcode"></param>
        /// <param name="failmsg"></param>
        public void On_LoginFail(int failcode, string failmsg)
        {
            Common.Console.LogThread("On_LoginFail---------------------" + failcode + "," + failmsg);
            // Code 0 only removes the login mask and the loading view. Any other code also logs
            // out of the game room and clears every championship mask through ChampMatchUnLock.
            if (failcode == 0)
            {
                UIMask.Instance.UnLock("elteno login");
                UILoading.Instance.Hide("enter lobby");
            }
            else
            {
                XDataMessage.m_GameClient.LogoutGameRoom();
                ChampMatchUnLock();
            }
        }
        /// <summary>
        /// 重连函数
        /// </summary>
        private void reconnect()
        {
            // Starts a fresh login through the "login" notification.
            Common.Console.LogThread("重连=---");
            //登录
            GameFacade.Instance.SendNotification("login");
        }

        /// <summary>
        /// 游戏登录成功
        /// </summary>
        public void On_LoginOk()
        {
            Common.Console.LogThread("On_LoginOk----------------------");

            AlertProxy mAlertProxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
            // The logout flag is cleared first, so a later hall logout check treats this session
            // as active.
            mAlertProxy.IsHallLogOut = false;

            // Sends the client's isreconn_game value with reconnectbackcall before the network
            // loading view and mask are removed.
            GameFacade.Instance.SendNotification("reconnectbackcall", g_client.isreconn_game);
            //隐藏、解锁
            UILoading.Instance.Hide("newwork");
            UIMask.Instance.UnLock("newwork");
            TableMessageEvent.pre_userinfo_msg = null;
            // The cached table user-info message is cleared before quick start, so the next table
            // entry does not reuse stale player data.
            GameFacade.Instance.SendNotification("quick start");
        }

        /// <summary>
        /// 游戏连接断开
        /// </summary>
        /// <param name="canReconnect"></param>
        public void On_ConnectClose(int canReconnect)
        {
            Common.Console.LogThread("On_ConnectClose-----" + canReconnect);
            // Per the branches: 1 means reconnect while in a room, 0 is a normal exit, and 2 is a
            // device switch. A value of 1 with no current room matches neither else case and does
            // nothing.
            if (canReconnect == 1 && PeldaVio.Comm.GameClient.GetCurGameRoom() != null)
            {
                Common.Console.LogThread("On_ConnectClose");
                // If the connection is already back, only the network loading view and mask are
                // removed.
                if (PeldaVio.Comm.GameClient.IsConnectionOk())
                {
                    UILoading.Instance.Hide("newwork");
                    UIMask.Instance.UnLock("newwork");
                }
                else
                {
                    // Otherwise the disconnect is announced and the disconnection bubble hidden
                    // before a relogin is attempted.
                    GameFacade.Instance.SendNotification("disconnect");
                    GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");

                    if (canReconnect == 1)
                    {
                        TableMessageEvent.InitMessage();
                        // The table queue and its scene-ready flag are reset before
                        // ReLoginGameServer, so the table side starts with an empty queue and
                        // waits for its scene again.
                        TableMessageEvent.InitSceneComplete = false;
                        g_client.ReLoginGameServer(1, 0);
                    }
                }
            }
            else
            {
                //正常退出
                if (canReconnect == 0)
                {
                    // A normal exit removes the network UI and notifies the game menu with false.
                    UILoading.Instance.Hide("newwork");
                    UIMask.Instance.UnLock("newwork");
                    GameFacade.Instance.SendNotification("GameMenuMediatordisconnect", false);
                }
                else if (canReconnect == 2)//用于切换设备
                {
                    // Device switch: shows loading with text 230003 and locks the mask at level 99
                    // under the key "newwork", then relogs. On_LoginOk unlocks that same key.
                    UILoading.Instance.Show("newwork");
                    UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230003"));
                    UIMask.Instance.Lock("newwork", 99);
                    g_client.ReLoginGameServer(1, 0);
                }
            }
        }

        /// <summary>
        /// 排队人数响应
        /// </summary>
        /// <param name="pdusernum"></param>
        /// <param name="dtime"></param>
        public void On_PaiduiCount(int pdusernum, int dtime)
        {
            // Only logs the queue count.
            Common.Console.LogThread("setPaiduiCount:" + pdusernum);
        }

        /// <summary>
        /// 游戏退出
        /// </summary>
        public void On_GameClientClose()
        {
            Common.Console.LogThread("On_GameClientClose");
        }

        /// <summary>
        /// 玩家注册响应
        /// </summary>
        /// <param name="msg"></param>
        public void On_UserReg(string msg)
        {
        }

        /// <summary>
        /// 用户查询响应
        /// </summary>
        /// <param name="msg"></param>
        public void On_QueryUserName(string msg)
        {
        }
        /// <summary>
        /// 用户强制下桌
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="site"></param>
        /// <param name="err_code"></param>
        /// <param name="err_msg"></param>
        public void On_Site_Down(int tableid, int site, int err_code, string err_msg)
        {
            Common.Console.LogThread("On_Site_Down:" + tableid + "," + site + "," + err_msg);
        }
        /// <summary>
        /// 桌子窗口放到最前面
        /// </summary>
        /// <param name="tableid"></param>
        public void On_TableWin_ToFront(int tableid)
        {
            // Forwarded unchanged to XDataMessage.
            XDataMessage.On_TableWin_ToFront(tableid);
        }
        /// <summary>
        /// 桌子窗口显示响应
        /// </summary>
        /// <param name="tableid"></param>
        public void On_TableWinShow(int tableid)
        {
            Common.Console.LogThread("On_TableWinShow:" + tableid);

            // The table window opens only if g_client knows this table id. The open call uses
            // fixed arguments apart from the table id.
            GameTable mTable = g_client.getGameTable(tableid);
            if (mTable != null)
            {
                XDataMessage.OpenGameTableWin(0, "dzpk", tableid, 0);
            }
        }

        /// <summary>
        /// 桌子窗口关闭响应
        /// </summary>
        /// <param name="tableid"></param>
        public void On_TableWinClose(int tableid)
        {
            Common.Console.LogThread("On_TableWinClose:" + tableid);
            // Table closing is left entirely to TableMessageEvent.
            TableMessageEvent.CloseTable();
        }

        /// <summary>
        /// 开始恢复游戏
        /// </summary>
        public void On_StartRecoverGame()
        {
            // Resumes the game by sending the play action "C0" through the static GameClient.
            GameClient.sendPlayAction("C0");//恢复游戏
        }

        /// <summary>
        /// 子进程自己的信息
        /// </summary>
        /// <param name="tableid"></param>
        /// <param name="datastr"></param>
        public void On_MessageFromClient(int tableid, string datastr)
        {
            Common.Console.LogThread("On_MessageFromClient:" + datastr);
            // Null or empty input returns before any character is indexed.
            if (datastr == null || datastr.Length == 0)
            {
                return;
            }
            // The first character picks the channel, '#' or '@', and the next one picks the
            // action; the rest is the payload. Example: "#Akeys" saves "keys" as the game keys for
            // GlobalVar.GAME_ID. Any other first character is ignored.
            char datakv = datastr[0];
            string data = datastr.Substring(1);
            //信息子进程与主进程之间的通信
            if (datakv == '#')
            {
                switch (data[0])
                {
                    case 'A':
                        GameSdkConfig.SaveGameKeys(GlobalVar.GAME_ID, data.Substring(1));
                        break;
                    case 'B':
                        GameFacade.Instance.SendNotification("update role info");
                        break;
                    // 'C' and unknown action characters do nothing.
                    case 'C':
                        break;
                }
            }

            if (datakv == '@')
            {
                #region 全局消息

                switch (data[0])
                {
                    // "@Xtext" shows "text" as a broadcast tween alert with duration argument 3,
                    // but only when the hall is initialised and a scene is loaded; otherwise it is
                    // dropped.
                    case 'X':
                        string tweenMsg;
                        //全局跑马灯
                        if (InitComplete)
                        {
                            if (Main.instance.scene != null)
                            {
                                tweenMsg = data.Substring(1);
                                GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(tweenMsg, 3, MsgType.BroadCast));
                            }
                        }

                        break;
                    default:
                        break;
                }

                #endregion
            }
        }

        /// <summary>
        /// 退出相应桌子回调
        /// </summary>
        /// <param name="re_code"></param>
        public void On_ExitGameTable(int re_code)
        {
            // Only re_code 0 closes the table view; other codes are ignored.
            switch (re_code)
            {
                case 0:
                    GameFacade.Instance.SendNotification("exitgametable");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 客服端网络响应
        /// </summary>
        /// <param name="dcommand"></param>
        /// <param name="msg"></param>
        public void On_SupportConnectTimeOut(int dcommand, string msg)
        {
            DataCommand datacommand = (DataCommand)dcommand;
            Common.Console.LogThread("网络超时~~~~~~~~~On_SupportConnectTimeOut:DataCommand=" + datacommand + ",msg=" + msg);
            // Commands 29 through 39, both included, are treated as mall requests. Their timeout
            // is suppressed while the mall view is active and MallProxy.timeout is false. Example:
            // 30 with the mall open returns early, while 40 shows the box. Command 48 is always
            // suppressed.
            if (dcommand >= 29 && dcommand <= 39)//商城状态下
            {
                MallMediator mallMed = GameFacade.Instance.RetrieveMediator("MallMediator") as MallMediator;
                if (!MallProxy.timeout && mallMed.isActive)
                {
                    return;
                }
            }
            else if (dcommand == 48)
            {
                return;
            }
            // Every case not returned above stops the main timeout check and shows a delay box
            // with title 260008 and the server text.
            Main.instance.StopTimeOutCheck();
            GameFacade.Instance.SendNotification("oper network delay", new NetWorkDelayData(TextManager.Instance.GetByID("260008")/*信息框标题*/, msg));

        }

        /// <summary>
        /// 开始比赛
        /// </summary>
        public void On_StartMatchSignUp()
        {

            Common.Console.LogThread("~~~~~~~~~~~~~~On_StartMatchSignUp:~~~~~~~~~~~~~~~~~~~~");
            // Acts only in a match room, and only when no mahjong settlement is playing. It then
            // opens sign-up and hides the info and next-exit menus.
            if (PeldaVio.Comm.GameClient.GetCurGameRoom() != null
                && PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom())
            {
                MahjongGameProxy mahjongGameProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                if (!mahjongGameProxy.SettlementPlaying)
                {
                    GameFacade.Instance.SendNotification("start match singup");
                    GameFacade.Instance.SendNotification("GameMenuMediatorhide info");
                    GameFacade.Instance.SendNotification("GameMenuMediatorhide next exit");
                }
            }
        }
        /// <summary>
        /// 比赛排队响应
        /// </summary>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        public void On_MatchSignUp_Re(int result, int signup_type, string msg)
        {
            Common.Console.LogThread("On_MatchSignUp_Re:" + result + "," + signup_type + "," + msg);
            // Result 1 with the table scene ready starts queueing at once. If the scene is not
            // ready yet, IsMatchSignUp is set on GameProxy instead. Any other result logs out of
            // the room, clears waiting, shows the server message, and returns to the lobby if a
            // scene is loaded.
            if (result == 1)
            {
                //开始比赛排队
                if (TableMessageEvent.InitSceneComplete)
                {
                    // Queueing uses the shared client, then the menu switches to the waiting and
                    // exit-match views.
                    g_client.StartMatchPaidui();
                    Common.Console.LogThread("开始比赛配桌排队~~~~~~~~~~~~~~");
                    GameFacade.Instance.SendNotification("GameMenuMediatorshow waiting", true);
                    GameFacade.Instance.SendNotification("GameMenuMediatorshow exit match");
                }
                else
                {
                    GameProxy mGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
                    mGameProxy.IsMatchSignUp = true;
                }
            }
            else
            {
                //显示提示信息并且回到游戏大厅界面
                g_client.LogoutGameRoom();

                GameProxy mGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
                mGameProxy.IsWaiting = false;

                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));


                if (Main.instance.scene != null)
                {
                    GameFacade.Instance.SendNotification("back lobby");
                }
                UILoading.Instance.Hide("newwork");
                UIMask.Instance.UnLock("newwork");
            }
        }
        /// <summary>
        /// 救济金响应
        /// </summary>
        /// <param name="showtype"></param>
        /// <param name="waittime"></param>
        /// <param name="almsmoney"></param>
        public void On_GetAlmsMoney(int showtype, int waittime, int almsmoney)
        {
            // All three values are stored on AlertProxy for every showtype; only showtype 2 also
            // opens the relief alert.
            AlertProxy mAlertProxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
            mAlertProxy.Showtype = showtype;
            mAlertProxy.Waittime = waittime;
            mAlertProxy.Almsmoney = almsmoney;

            //边豆不足离开游戏
            if (showtype == 2)
            {
                GameFacade.Instance.SendNotification("AlertMediatorgetjiujijin");
            }
        }

        public void On_Recharge_Match_Task()
        {
        }

        public void On_PreMatchResult()
        {
            // Skipped while g_client reports queue state 1. Inside a scene, a result is shown only
            // for a match room; outside any scene, the input manager is stopped first.
            if (g_client.GetCurPaiduiState() == 1)
            {
                return;
            }
            Common.Console.LogThread("On_PreMatchResult");
            PreMatchResult result = PeldaVio.Comm.MatchInfo.GetPreMatchResult();
            if (result != null)
            {
                if (Main.instance.scene != null && PeldaVio.Comm.GameClient.GetCurGameRoom() != null && !PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom())
                {
                    return;
                }
                if (Main.instance.scene == null)
                {
                    InputMng.instance.Stop("stopinputmng");
                }

                Common.Console.LogThread("PreMatchResult:gameid=" + result.gameid + ",room_id=" + result.room_id);
                // The result is marked as viewed before the settlement view is requested.
                PeldaVio.Comm.GameClient.SetViewPreResultOk();
                GameFacade.Instance.SendNotification("showmatchsettlementresult", result);
            }
        }
        /// <summary>
        /// 游戏结算结果
        /// </summary>
        public void On_PreGameResult()
        {
            Common.Console.LogThread("On_PreGameResult");
            PreGameResult result = MyTableInfo.GetPreGameResult();
            if (result != null)
            {
                GameProxy mGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;

                // In a loaded scene with a current room, the result is skipped for match rooms and
                // while GameProxy.IsShareProc is set. Outside any scene, input is stopped and the
                // result is always shown.
                if (Main.instance.scene != null && PeldaVio.Comm.GameClient.GetCurGameRoom() != null
                       && PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom())
                {
                    return;
                }
                if (Main.instance.scene != null && PeldaVio.Comm.GameClient.GetCurGameRoom() != null
                    && mGameProxy.IsShareProc)
                {
                    return;
                }
                if (Main.instance.scene == null)
                {
                    InputMng.instance.Stop("stopinputmng");
                }

                Common.Console.LogThread("preGameResult:gameid=" + result.gameid + ",room_id=" + result.room_id);

                PeldaVio.Comm.GameClient.SetViewPreResultOk();
                GameFacade.Instance.SendNotification("showsettlementresult", result);
            }
        }
        /// <summary>
        /// 比赛退赛响应
        /// </summary>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        public void On_MatchQuit_Re(int result, string msg)
        {
            Common.Console.LogThread("On_MatchQuit_Re:" + result + "," + msg);
            // Both outcomes show the server message under title 240001; success also returns to
            // the lobby first.
            if (result == 1)
            {
                GameFacade.Instance.SendNotification("back lobby");
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("240001"), msg));
            }
            else
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("240001"), msg));
            }
        }
        /// <summary>
        /// 放弃比赛
        /// </summary>
        /// <param name="result"></param>
        /// <param name="msg"></param>
        public void On_MatchGiveUp_Re(int result, string msg)
        {
            // Only success (1) returns to the lobby; other results show nothing.
            if (result == 1)
            {
                GameFacade.Instance.SendNotification("back lobby");
            }
        }
        /// <summary>
        /// 设置排队状态
        /// </summary>
        /// <param name="pd_state"></param>
        public void On_PaiduiState(int pd_state)
        {
            try
            {
                Common.Console.LogThread("On_PaiduiState::: " + pd_state.ToString());
                // 0 asks for an empty table, and 1 shows the exit-match menu in match rooms. With
                // no current room, the IsMatchRoom call throws and the catch drops it. Other
                // values do nothing.
                if (pd_state == 0)//已排队
                {

                    Common.Console.LogThread("On_PaiduiState2::: " + pd_state.ToString());
                    GameFacade.Instance.SendNotification("emptytable");
                }
                if (pd_state == 1)
                {
                    if (PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom())
                    {
                        GameFacade.Instance.SendNotification("GameMenuMediatorshow exit match");
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 退赛响应
        /// </summary>
        public void On_MatchQuit_Enable()
        {
            GameFacade.Instance.SendNotification("GameMenuMediatorshow tuisai button");
        }
        /// <summary>
        /// 网络延迟告警
        /// </summary>
        /// <param name="showdelay">是否显示网络延迟告警(1是不显示，2是显示)</param>
        public void On_NetDelay_Notify(int showdelay)
        {
            // Value 2 is dropped while the table window is shown; any other value, including 1, is
            // forwarded as it is.
            if (showdelay == 2 && g_client.tableWinIsShow()) return;
            GameFacade.Instance.SendNotification("netdelaynotify", showdelay);
        }

        #region 锦标赛消息相关

        public void ChampMatchUnLock()
        {
            // Hides the loading views and unlocks the masks under every key used by the network,
            // room, championship sign-up, page-url and championship-list flows, then turns the
            // give-up mask off. Any of those waits therefore ends after a championship reply or a
            // failed login.
            UILoading.Instance.Hide("newwork");
            UIMask.Instance.UnLock("newwork");
            UIMask.Instance.UnLock("RoomMediator");
            UILoading.Instance.Hide("RoomMediator");

            // 解遮罩
            UILoading.Instance.Hide("TopPriceMatchMediatorshow sign up");
            UIMask.Instance.UnLock("TopPriceMatchMediatorshow sign up");
            UIMask.Instance.UnLock("OpenPageUrl");
            UILoading.Instance.Hide("OpenPageUrl");


            UILoading.Instance.Hide("toppricematch");
            UIMask.Instance.UnLock("toppricematch");
            GameFacade.Instance.SendNotification("top price match giveup mask", false);
        }

        /// <summary>
        /// 请求锦标赛列表回调
        /// </summary>
        public void On_ChampMatchList()
        {
            // After the masks are cleared, the championship view is opened.
            ChampMatchUnLock();
            UILoading.Instance.Hide("toppricematch");
            UIMask.Instance.UnLock("toppricematch");
            GameFacade.Instance.SendNotification("TopPriceMatchMediatorshow");
        }
        /// <summary>
        /// 查看锦标赛详情响应
        /// </summary>
        /// <param name="match_id"></param>
        public void On_ChampMatchView(int match_id)
        {
            // 解遮罩
            ChampMatchUnLock();


            //解除遮罩
            UILoading.Instance.Hide("TopPriceMatchMediatorshow sign up");
            UIMask.Instance.UnLock("TopPriceMatchMediatorshow sign up");
            // The detail view opens with the match id as its payload.
            GameFacade.Instance.SendNotification("TopPriceMatchMediatorshow sign up", match_id);
        }
        /// <summary>
        /// 报名响应
        /// </summary>
        /// <param name="match_id"></param>
        /// <param name="err_code"></param>
        /// <param name="err_value"></param>
        public void On_ChampMatchSignUp(int match_id, int err_code, int err_value)
        {
            // Packs the id, error code and value in that order for the sign-up mediator. The quit
            // reply below sends only the id and the code.
            int[] data = { match_id, err_code, err_value };
            GameFacade.Instance.SendNotification("TopPriceMatchMediatorreceive sign up message", data);
        }
        /// <summary>
        /// 退赛响应
        /// </summary>
        /// <param name="match_id"></param>
        /// <param name="err_code"></param>
        public void On_ChampMatchQuit(int match_id, int err_code)
        {
            GameFacade.Instance.SendNotification("TopPriceMatchMediatorreceive retire message", new int[] { match_id, err_code });
        }

        /// <summary>
        /// 锦标赛开赛 
        /// </summary>
        public void On_ChampMatchStart(int match_id, int loginmatch)
        {

            // A start for the match the player is currently retiring from only sets
            // isWaitingStart. Otherwise, loginmatch 0 announces the start in whole minutes, and
            // any other value notifies the mediator unless the player has already joined.
            TopPriceMatchMediator top = GameFacade.Instance.RetrieveMediator("TopPriceMatchMediator") as TopPriceMatchMediator;
            if (match_id == top.curRetireMatchId)
            {
                top.isWaitingStart = true;
                return;
            }
            // Requires curMatchRoom and a match object for match_id; both are used without null
            // checks.
            MatchRoom matchroom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchroom.GetMatchObj(match_id);
            if (loginmatch == 0)
            {
                // Seconds left are rounded to minutes, with exactly 30 seconds rounding down. 150
                // s gives m 2 and s 30, so 2; 151 s gives s 31, so 3; 45 s gives 0, then 1. Times
                // up to 30 s, or negative ones, leave m at 0 or below, and no alert is shown; 20 s
                // gives m 0 and returns.
                int staartTime = matchObj.GetStartLeaveTime();
                int m = staartTime / 60;
                int s = staartTime - 60 * m;
                if (s > 30)
                {
                    m++;//如果大于半分钟默认分钟数增加1
                }
                if (m <= 0)
                {
                    return;
                }
                // Text 250066 is filled with the match name and the rounded minutes and shown with
                // duration 3 as a normal message.
                GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("250066", matchObj.match_name, m.ToString()), 3f, MsgType.Nomal));
            }
            else
            {
                TopPriceMatchMediator topMedi = GameFacade.Instance.RetrieveMediator("TopPriceMatchMediator") as TopPriceMatchMediator;
                if (topMedi.IsJoinMatch)
                {
                    return;
                }
                // The match start is passed to the mediator only when the player has not already
                // joined.
                GameFacade.Instance.SendNotification("TopPriceMatchMediatorreceive match start", match_id);

            }
        }
        /// <summary>
        /// 锦标赛状态回应 
        /// </summary>
        public void On_ChampMatchState(int match_id)
        {
            // Stores the match id and lets the current game react to the state change before the
            // match object is checked, so both happen even when matchObj is null.
            GameProxy gameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            gameProxy.MatchID = match_id;

            MatchRoom matchroom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchroom.GetMatchObj(match_id);


            GameProxy g = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            g.CurGame.MatchStateChange();
            if (matchObj != null)
            {
                // 指令传入后就修改的状态
                ChampMatch_State match_state = matchObj.match_state;
                UserChMatch_State user_mstate = matchObj.user_mstate;


                Debug.Log("clientmessageevent  match_state_user_mstate: " + match_state + ", " + user_mstate);
                // These checks rely on the enum order of ChampMatch_State. Every state up to
                // Running shows the waiting view, every state from AwardRanking on shows
                // settlement, and only the states in between reach the per-user switch.
                if (match_state <= ChampMatch_State.Running)
                {
                    // 到倒计时阶段
                    GameFacade.Instance.SendNotification("ChampionshipMediatorshow wait", true);
                    return;
                }
                else if (match_state >= ChampMatch_State.AwardRanking)
                {
                    GameFacade.Instance.SendNotification("ChampionshipMediatorshow settlement");
                    return;
                }

                // SignUp, WaitGameStart and BetweenStage show the stage alert and the desk
                // players. BuyInTime does the same only when the player is not in a game. Running
                // and EndGame show stage info, WaitResult shows settlement, and WaitSupp shows an
                // alert whose action returns to the lobby. Other user states do nothing.
                switch (user_mstate)
                {
                    case UserChMatch_State.SignUp:
                        GameFacade.Instance.SendNotification("ChampionshipMediatorshow stage alert");
                        GameFacade.Instance.SendNotification("DeskPlayerInfoMediatorshow");
                        return;
                    case UserChMatch_State.WaitGameStart:
                    case UserChMatch_State.BetweenStage:
                        GameFacade.Instance.SendNotification("ChampionshipMediatorshow stage alert");
                        GameFacade.Instance.SendNotification("DeskPlayerInfoMediatorshow");
                        break;
                    case UserChMatch_State.BuyInTime:
                        PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
                        if (playerProxy.MyInfo.State != PlayerState.Game)
                        {
                            GameFacade.Instance.SendNotification("ChampionshipMediatorshow stage alert");
                            GameFacade.Instance.SendNotification("DeskPlayerInfoMediatorshow");
                        }

                        break;
                    case UserChMatch_State.Running:
                    case UserChMatch_State.EndGame:
                        GameFacade.Instance.SendNotification("ChampionshipMediatorshow stage info", true);
                        break;
                    case UserChMatch_State.WaitResult:
                        GameFacade.Instance.SendNotification("ChampionshipMediatorshow settlement");
                        break;
                    case UserChMatch_State.WaitSupp:
                        GameFacade.Instance.SendNotification("AlertMediatorshow_message_public"
                            , new AlertInfo(TextManager.Instance.GetByID("250019"), TextManager.Instance.GetByID("250089"),
                                TextManager.Instance.GetByID("250020"), new System.Action(BackToLobby), false)
                            );

                        break;

                }


            }
            else
            {
                Debug.Log("On_ChampMatchState  matchObj == null ");

            }



        }

        /// <summary>
        /// Action for the WaitSupp alert button.
        /// </summary>
        private void BackToLobby()
        {
            GameFacade.Instance.SendNotification("back lobby");
        }

        /// <summary>
        /// 登录比赛成功消息
        /// </summary>
        public void On_ChampMatchLoginOk(int match_id)
        {
            // Cancels countdowns and alerts and clears the masks. It then sets up GameProxy with
            // the match's game id and the current room's type, marks it waiting with this match
            // id, and starts quick start. Requires a current room, curMatchRoom and a match object
            // for match_id.
            GameFacade.Instance.SendNotification("TopPriceMatchMediatorcancle countdown");
            GameFacade.Instance.SendNotification("AlertMediatorexitallalert");
            //解除遮罩
            ChampMatchUnLock();
            GameFacade.Instance.SendNotification("top price match giveup mask", false);
            AlertProxy mAlertProxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
            mAlertProxy.IsHallLogOut = false;
            GameProxy mGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            GameRoom room = PeldaVio.Comm.GameClient.GetCurGameRoom();
            MatchRoom matchroom = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = matchroom.GetMatchObj(match_id);
            mGameProxy.InitGame(matchObj.gameid, room.room_Type);
            mGameProxy.IsWaiting = true;
            mGameProxy.MatchID = match_id;
            GameFacade.Instance.SendNotification("quick start");
            UIMask.Instance.UnLock("toppricematch");

        }
        /// <summary>
        /// 登录比赛失败消息
        /// </summary>
        public void On_ChampMatchLoginFail(int match_id, int err_code)
        {
            ChampMatchUnLock();
            // Mask alpha is set to 200 before the login-match loading view and mask are removed.
            UIMask.Instance.SetMaskAlpha(200);
            UILoading.Instance.Hide("login match");
            UIMask.Instance.UnLock("login match");
            TopPriceMatchMediator topMedi = GameFacade.Instance.RetrieveMediator("TopPriceMatchMediator") as TopPriceMatchMediator;
            // The pending join state is cleared so a later join attempt starts fresh.
            topMedi.ClearJoinMatchState();
            string msg = string.Empty;
            // Codes 1 to 6 map to text ids; any other code leaves the message empty in the alert
            // below.
            switch (err_code)
            {
                case 1:
                    msg = TextManager.Instance.GetByID("250091");
                    break;
                case 2:
                    msg = TextManager.Instance.GetByID("250092");
                    break;
                case 3:
                    msg = TextManager.Instance.GetByID("250093");
                    break;
                case 4:
                    msg = TextManager.Instance.GetByID("250094");
                    break;
                case 5:
                    msg = TextManager.Instance.GetByID("250095");
                    break;
                case 6:
                    msg = TextManager.Instance.GetByID("250108");
                    break;
            }
            // isChampSettlement can only become true inside a loaded scene with a match object,
            // and then only when can_show_award_ranking is set. Example: AwardRanking with
            // can_show_award_ranking false ends false, so the failure alert appears instead of the
            // state update.
            bool isChampSettlement = false;
            MatchRoom maxMatchRoom = XDataMessage.m_GameClient.curMatchRoom;

            if (Main.instance.scene != null)
            {
                GameFacade.Instance.SendNotification("GameMenuMediatordisconnect", false);
                if (maxMatchRoom != null)
                {
                    ChampMatchObj curMatchObj = maxMatchRoom.GetMatchObj(match_id);
                    if (curMatchObj != null)
                    {
                        ChampMatch_State match_state = curMatchObj.match_state;
                        UserChMatch_State user_mstate = curMatchObj.user_mstate;
                        // A match at or past AwardRanking counts as settlement on its own; earlier
                        // states need IsSettlementState.
                        if (match_state >= ChampMatch_State.AwardRanking)
                        {
                            isChampSettlement = true;
                        }
                        else if (IsSettlementState(user_mstate, match_state, curMatchObj))
                        {
                            isChampSettlement = true;
                        }
                        // The two checks above only mark a candidate. This step keeps it when the
                        // award ranking may be shown and clears it otherwise.
                        if (isChampSettlement && curMatchObj.can_show_award_ranking)
                        {
                            isChampSettlement = true;
                        }
                        else
                        {
                            isChampSettlement = false;
                        }
                    }
                }


            }

            // True refreshes the championship state inside the scene. False shows the failure
            // alert, whose button runs AlertMatchLoginFail_CallBack.
            if (isChampSettlement)
            {
                if (Main.instance.scene != null)
                {
                    Debug.LogWarning("On_ChampMatchLoginFail:----update championship state");
                    GameFacade.Instance.SendNotification("update championship state");

                }
            }
            else
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("250096"), msg, TextManager.Instance.GetByID("250097"), new System.Action(AlertMatchLoginFail_CallBack)));
            }
        }

        /// <summary>
        /// True when the player has finished their game while rankings are counted, or is waiting
        /// for results; any other user state gives false. matchObj is not read.
        /// </summary>
        private bool IsSettlementState(UserChMatch_State user_mstate, ChampMatch_State match_state, ChampMatchObj matchObj)
        {
            bool isChampSettlement = false;
            switch (user_mstate)
            {
                case UserChMatch_State.EndGame:
                    if (match_state == ChampMatch_State.CountRanking)
                    {
                        isChampSettlement = true;
                    }
                    break;
                case UserChMatch_State.WaitResult:
                    {
                        isChampSettlement = true;
                    }
                    break;
            }
            return isChampSettlement;
        }

        /// <summary>
        /// In a scene, the player returns to the lobby. Outside one, a lobby with no view yet is
        /// built through On_LoginHallOk("-"); otherwise the match list is refreshed.
        /// </summary>
        public void AlertMatchLoginFail_CallBack()
        {
            if (Main.instance.scene != null)
            {
                GameFacade.Instance.SendNotification("back lobby");
            }
            else
            {
                LobbyMediator lobbyMediator = GameFacade.Instance.RetrieveMediator("LobbyMediator") as LobbyMediator;
                if (lobbyMediator.ViewComponent == null)
                {
                    On_LoginHallOk("-");
                }
                else
                {
                    GameFacade.Instance.SendNotification("TopPriceMatchMediatorrefresh match list");
                }
            }
        }



        /// <summary>
        /// 锦标赛放弃回应 
        /// </summary>
        public void On_ChampMatchGiveUp(int match_id, int err_code)
        {
            // The give-up mask is turned off for every code, before any branch runs.
            GameFacade.Instance.SendNotification("top price match giveup mask", false);
            GameProxy mGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            bool isChampionship = false;
            // A championship counts only inside a loaded scene. There, codes 0 and 1 return to the
            // lobby. Outside it, 1 shows an alert and 0 informs the match list. Code 5 shows its
            // alert on either path, and other codes do nothing more.
            if (Main.instance.scene != null && mGameProxy.isChampionship)
            {

                isChampionship = true;
            }
            if (isChampionship)
            {
                if (err_code == 1 || err_code == 0)
                {
                    GameFacade.Instance.SendNotification("back lobby");
                }
            }
            else if (err_code == 1)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("250071"), TextManager.Instance.GetByID("250022"), TextManager.Instance.GetByID("250073"), new System.Action(AlertMatchGiveUpCallBack)));
            }
            else if (err_code == 0)
            {
                GameFacade.Instance.SendNotification("TopPriceMatchMediatorgiveup match message", match_id);
            }
            if (err_code == 5)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("250071"), TextManager.Instance.GetByID("250028"), TextManager.Instance.GetByID("250073"), new System.Action(AlertMatchGiveUpCallBack)));
            }
        }

        /// <summary>
        /// Empty callback for the give-up alerts; closing them has no further effect.
        /// </summary>
        private void AlertMatchGiveUpCallBack()
        {
        }

        public void On_ChampMatchPreResult(string msg)
        {
            // The raw server text is passed as the settlement payload.
            GameFacade.Instance.SendNotification("ChampionshipMediatorshow settlement", msg);
        }

        #endregion
    }
}
