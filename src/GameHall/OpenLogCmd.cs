/*
 * Handles the open-log request: it fetches LogProxy and starts a request whose type is parsed from
 * the body's text, accepting a name like "crab" or a number like "1"; Enum.Parse throws on an
 * unknown name.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
    /// <summary>
    /// 查看日志信息
    /// </summary>
    public class OpenLogCmd : SimpleCommand
    {
        public OpenLogCmd()
            : base()
        {

        }

        public override void Execute(INotification notification)
        {
            LogProxy log = GameFacade.Instance.RetrieveProxy(LogProxy.NAME) as LogProxy;
            LogProxy.LogType type = (LogProxy.LogType)Enum.Parse(typeof(LogProxy.LogType), notification.Body.ToString());
            log.Send_Log_Reco_Message(type);
        }
    }
}
