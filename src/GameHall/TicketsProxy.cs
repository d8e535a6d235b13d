/*
 * Proxy that fetches the user's match tickets from the support server. A '1' result builds the
 * list from MatchTicketList using the current sort_type and sends it to TicketsMediator; any other
 * result is ignored. SetSortType parses its string (int.Parse throws on non-numeric text) and then
 * fetches again.
 */
using UnityEngine;
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    public class TicketsProxy: PureMVC.Patterns.Proxy
    {
        public new const string NAME = "TicketsProxy";

        /// <summary>
        /// Persists between requests, so every later fetch uses the last chosen sort type.
        /// </summary>
        public int sort_type = 0;
        public TicketsProxy()
            : base(NAME)
        {
        }

        public void GetMatchTicketList()
        {
            List<string> val = new List<string>(2);
            val.Add(GlobalVar.GAME_ID);
            SupportConnect.SendToSupportServer(DataCommand.GET_USER_MATCHTICKETS, val, OnGetMatchTicket);
        }

        public void OnGetMatchTicket(char result, string msg)
        {
            if (result == '1')
            {
                List<MatchTicket> Mtl = MatchTicketList.GetMatchTicketList(sort_type);
                SendNotification("TicketsMediatorInitList", Mtl);
            }
        }

        public void SetSortType(string type)
        {
            sort_type = int.Parse(type);
            GetMatchTicketList();
        }               
    }
}
