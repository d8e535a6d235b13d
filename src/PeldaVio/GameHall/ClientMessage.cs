/*
 * Routes incoming messages to the hall's handlers. Client-level messages go to ClientMessageEvent.
 * Table messages and table initialisation go to XDataMessage, keyed by table id.
 */
using UnityEngine;
using PeldaVio.Comm;
using GameHall;

namespace PeldaVio.GameHall
{
    public class ClientMessage : PeldaVio.Comm.ClientMessage
    {
        public ClientMessage() { }

        public override void On_ClientMsgEvent(string msg)
        {
            ClientMessageEvent.addMessage(msg);
        }

        public override void On_TableMsgEvent(int tableid, string msg)
        {
            XDataMessage.AddTableMessage(tableid, msg);
        }

        public override void Init_TableMsgEvent(int tableid)
        {
            XDataMessage.InitTableMessage(tableid);
        }
    }
}
