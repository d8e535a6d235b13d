using System;
using System.Diagnostics;
using PeldaVio.Comm;
using UnityEngine;
using GameHall;

namespace PeldaVio.GameHall
{
    /// <summary>
    /// The hall's side of the communication library: owns the game client and the two message
    /// handlers, pumps what the servers sent once a frame, and keeps the current table's messages
    /// for TableMessageEvent.
    /// </summary>
    public class XDataMessage
    {
        public static GameClient m_GameClient = null;
        public static ClientMessageEvent clientMsgEvent = null;
        public static TableMessageEvent tblMessageEvent = null;
        internal static int tableId = 0;

        public static void InitStart()
        {
            if (m_GameClient != null)
            {
                return;
            }
            m_GameClient = new GameClient(GameSdkConfig.LoginSvr_Ip + ":" + GameSdkConfig.LoginSvr_Port);
            clientMsgEvent = new ClientMessageEvent();
            tblMessageEvent = new TableMessageEvent();
            ClientMessageEvent.SetGameClient(m_GameClient);
            TableMessageEvent.g_client = m_GameClient;
            Main.updateEvent += Update;
        }

        /// <summary>
        /// Once a frame: hands on what the servers sent, then lets both handlers take their next
        /// message.
        /// </summary>
        private static void Update()
        {
            m_GameClient.Pump();
            SupportClient.Pump();
            clientMsgEvent.DealMessage();
            tblMessageEvent.DealMessage();
        }

        public static ClientMessageEvent GetClientMessageEvent()
        {
            return clientMsgEvent;
        }

        public static void StartLoginGameHall(LoginData loginData)
        {
            m_GameClient.LoginHall(loginData);
        }

        public static void LogoutHall()
        {
            m_GameClient.LogoutHall();
            ClientMessageEvent.ClearMessage();
            TableMessageEvent.InitMessage();
        }

        public static void InitGameID(string gameid)
        {
            GlobalVar.GAME_ID = gameid;
        }

        /// <summary>
        /// A table's messages start: from now on only this table's messages are kept.
        /// </summary>
        public static void InitTableMessage(int tableid)
        {
            tableId = tableid;
            TableMessageEvent.InitMessage();
        }

        public static void AddTableMessage(int tableid, string msg)
        {
            if (tableid == tableId)
            {
                TableMessageEvent.addMessage(msg);
            }
        }

        /// <summary>
        /// The card-rule client of the current game for a table.
        /// </summary>
        public static TableWin GetGameTableWin(GameTable gtable)
        {
            switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
            {
                case GameId_Type.GameId_Type_Mahjong:
                case GameId_Type.GameId_Type_TwoPeople:
                    return new PeldaVio.HhMjClient.TableWin(gtable);
                case GameId_Type.GameId_Type_Ddz:
                    return new PeldaVio.DdzClient.TableWin(gtable);
                case GameId_Type.GameId_Type_Jzd:
                    return new PeldaVio.JzdClient.TableWin(gtable);
            }
            return new TableWin(gtable);
        }

        public static void OpenGameTableWin(int winflag, string gamename, int tableid, int viewflag)
        {
            tableId = tableid;
            GameClient.tableId = tableid;
        }

        public static void On_TableWin_ToFront(int tableid)
        {
            tblMessageEvent.On_TableWin_ToFront();
        }

        /// <summary>
        /// Sits down on a site of the current table; -1 lets the server choose.
        /// </summary>
        public static void site_down(int site, string invite_code)
        {
            m_GameClient.SiteDown(site, invite_code);
        }

        public static void click_site_down()
        {
            site_down(-1, string.Empty);
        }

        public static void set_table_input(int input, int g_start)
        {
            m_GameClient.SetTableInput(input, g_start);
        }

        public static void sendPlayAction(string msg)
        {
            m_GameClient.PlayAction(tableId, msg);
        }

        public static int GetNetWorkState()
        {
            return GameClient.GetNetWorkState();
        }

        public static void ExitApp()
        {
            Application.Quit();
        }

        /// <summary>
        /// Asks the window with that handle to close.
        /// </summary>
        public static void CloseWindowFrm(int hwnd)
        {
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    if (p.MainWindowHandle == (IntPtr)hwnd)
                    {
                        p.CloseMainWindow();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static void ShellExecuteX(int hwnd, string file, string args, string dir)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            if (!string.IsNullOrEmpty(dir))
            {
                info.WorkingDirectory = dir;
            }
            info.UseShellExecute = false;
            Process.Start(info);
        }

        /// <summary>
        /// Hands the update package's address to the system, which downloads it.
        /// </summary>
        public static void StartDownZipFile(string title, string url, bool silent, bool install)
        {
            Application.OpenURL(url);
        }
    }
}
