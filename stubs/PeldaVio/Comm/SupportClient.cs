// Replacement of the maker's communication library (not the original): the support-server client.
//
// Wire format (frames as in GameClient.cs: 4-byte big-endian length, UTF-8 text). One TCP
// connection a request, to the support server's first port that answers among
// port .. port+portcount-1:
// - request: "Support^argc^flags^<DataCommand name>^<callback id>^<user id>^<param>..." (all
//   parameters are strings);
// - answer: two frames, the result char followed by the message text ("1ok"), then the data
//   payload, a JSON object in the form of GameClient.cs's state messages (keys "TaskList",
//   "AwardList", "MatchTicketList", "RechargeItemList", "MyTableInfo", ...) or an empty frame. The
//   server may send several answers (progress) before it closes the connection.
// The payload is applied to the stores first, then the answer reaches the hall as the general
// message On_SupportServerData(callback id, command, result+text); a request that gets no answer
// within TIMEOUT seconds, or cannot connect, gives On_SupportConnectTimeOut(command, reason)
// unless it was sent to the background.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace PeldaVio.Comm
{
    public static class SupportClient
    {
        const int TIMEOUT = 15;

        static string svr_ip = "127.0.0.1";
        static int svr_port;
        static int svr_portcount = 1;

        static readonly Queue<string[]> answers = new Queue<string[]>();
        static object[] last_request;
        static string[] upload;
        static int upload_serial;

        public static void InitNetSetting(string ip, int port, int portcount)
        {
            svr_ip = ip;
            svr_port = port;
            svr_portcount = portcount < 1 ? 1 : portcount;
        }

        public static void SendDataToServer(DataCommand datacommand, int callbackId, List<string> param, bool to_background)
        {
            List<string> args = param == null ? new List<string>() : new List<string>(param);
            int serial = -1;
            if (datacommand == DataCommand.TCP_CID_FLW_FB_SAVE && param == null && upload != null)
            {
                args.AddRange(upload);
                serial = upload_serial;
                upload = null;
            }
            if (!to_background)
                last_request = new object[] { datacommand, callbackId, param, to_background };
            string userid = GameClient.current != null ? GameClient.current.GetMyUserId() : "0";
            List<object> fields = new List<object> { datacommand.ToString(), callbackId.ToString(), userid };
            fields.AddRange(args.ToArray());
            string msg = Frame.Message("Support", fields.ToArray());
            string ip = svr_ip;
            int port = svr_port, count = svr_portcount;
            Thread t = new Thread(() => Run(ip, port, count, msg, datacommand, callbackId, to_background, serial));
            t.IsBackground = true;
            t.Name = "SupportClient";
            t.Start();
        }

        /// <summary>
        /// Sends the last request that was not sent to the background once more.
        /// </summary>
        public static void ReSendDataToServer()
        {
            object[] r = last_request;
            if (r != null)
                SendDataToServer((DataCommand)r[0], (int)r[1], (List<string>)r[2], (bool)r[3]);
        }

        static void Run(string ip, int port, int count, string msg, DataCommand cmd, int callbackId, bool background, int serial)
        {
            string error = null;
            for (int i = 0; i < count; i++)
            {
                TcpClient c = new TcpClient();
                try
                {
                    c.Connect(ip, port + i);
                }
                catch (Exception e)
                {
                    c.Close();
                    error = e.Message;
                    continue;
                }
                error = null;
                try
                {
                    NetworkStream s = c.GetStream();
                    s.ReadTimeout = TIMEOUT * 1000;
                    Frame.Write(s, msg);
                    bool any = false;
                    string text;
                    while ((text = Frame.Read(s)) != null)
                    {
                        string data = Frame.Read(s) ?? string.Empty;
                        any = true;
                        if (serial >= 0 && serial != upload_serial)
                            break;
                        lock (answers)
                            answers.Enqueue(new string[] { callbackId.ToString(), ((int)cmd).ToString(), text, data });
                    }
                    if (!any)
                        error = "no answer";
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                finally
                {
                    c.Close();
                }
                break;
            }
            if (error != null && !background)
            {
                lock (answers)
                    answers.Enqueue(new string[] { null, ((int)cmd).ToString(), error, null });
            }
        }

        /// <summary>
        /// Hands the answers on; call it from the main loop.
        /// </summary>
        public static void Pump()
        {
            while (true)
            {
                string[] a;
                lock (answers)
                {
                    if (answers.Count == 0)
                        return;
                    a = answers.Dequeue();
                }
                GameClient client = GameClient.current;
                if (client == null || client.Messages == null)
                    continue;
                if (a[0] == null)
                {
                    client.Messages.On_ClientMsgEvent(Frame.Message("On_SupportConnectTimeOut", int.Parse(a[1]), a[2]));
                    continue;
                }
                if (a[2].Length == 0)
                    continue;
                try
                {
                    Stores.Apply(a[3]);
                }
                catch (Exception e)
                {
                    client.printDebugMsg("support data failed: " + e.Message);
                }
                client.Messages.On_ClientMsgEvent(Frame.Message("On_SupportServerData", int.Parse(a[0]), int.Parse(a[1]), a[2]));
            }
        }

        /// <summary>
        /// Keeps the feedback text and image for the next feedback save request (sent without
        /// parameters), which carries them to the support server; null means ready.
        /// </summary>
        public static string SetUploadData(string url, string msg, string imagetype, byte[] data)
        {
            upload = new string[] { msg, imagetype, data == null ? string.Empty : Convert.ToBase64String(data) };
            upload_serial++;
            return null;
        }

        /// <summary>
        /// Drops a kept feedback upload and the answers of one that is under way.
        /// </summary>
        public static void CancelFeedBackUpload()
        {
            upload = null;
            upload_serial++;
        }

        /// <summary>
        /// Asks the game server to send the user's money again (a "user" state message).
        /// </summary>
        public static void FlushCurMoney(int kind)
        {
            GameClient.SendRequest("FlushMoney", kind);
        }

        /// <summary>
        /// Sends MyTableInfo.user_position to the game server.
        /// </summary>
        public static void SaveUserPosition()
        {
            GameClient.SendRequest("SaveUserPosition", Array.ConvertAll(MyTableInfo.user_position, p => (object)(p ?? string.Empty)));
        }
    }
}
