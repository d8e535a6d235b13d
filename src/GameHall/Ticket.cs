/*
 * Plain data record for one match ticket, holding its ids, title, icon, room, timing, match and
 * award values. gameid defaults to GlobalVar.GAME_ID, and get_time is private with no accessor.
 */
using UnityEngine;
using System.Timers;
using PeldaVio.Comm;

namespace GameHall
{
    public class Ticket
    {
        public int ticket_id;
        public string ticket_title;
        public int ticket_icon_id;
        public int room_id;
        public int ex_time;
        private int get_time;
        public int can_rebuy;
        public string match_req;
        public string match_time;
        public int match_close;
        public int award_type;
        public int award_top;
        public string award_desc;
        public string gameid = GlobalVar.GAME_ID;    
    }
}
