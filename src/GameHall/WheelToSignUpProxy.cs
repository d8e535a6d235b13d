/*
 * Fills one shared static WheelToSignUpData from the current game room, formatting the join cost
 * as short text with a unit suffix.
 */
using PeldaVio.Comm;
using PureMVC.Interfaces;
using PureMVC.Patterns;


namespace GameHall
{
    public class WheelToSignUpProxy : Proxy
    {
        #region fields

        public static new string NAME = "WheelToSignUpProxy";

        public WheelToSignUpProxy()
            : base(NAME)
        {
        }
        #endregion

        #region methods

           /// <summary>
           /// Static, so every proxy instance and every reader share one copy, which each
           /// InitWheelToSignUpData call overwrites.
           /// </summary>
           public static WheelToSignUpData whelldata = new WheelToSignUpData();

           public void InitWheelToSignUpData()
           {
               var gameroom = PeldaVio.Comm.GameClient.GetCurGameRoom();
               whelldata.gameid = gameroom.gameid;
               whelldata.roomid = gameroom.room_id.ToString();
               whelldata.score = gameroom.match_award_max.ToString();
               whelldata.titel = TransformTextUnit(gameroom.match_join_cost) + "豆";

           }

           private static string TransformTextUnit(double var)
           {
               // Picks the unit by the character count of the number's text. Under 5 characters
               // the number is shown as is; 5 to 8 is divided by 10000 with 万; anything longer is
               // divided by 100000000 with 亿. For example, 25000 becomes "2.5万". The count
               // includes any sign or decimal point.
               var textLength = var.ToString().Length;
               if (textLength < 5)
               {
                   return var.ToString();
               }
               if (textLength < 9 && textLength >= 5)
               {
                   return (var / 10000).ToString() + "万";
               }
               return (var / 100000000).ToString() + "亿";
           }

        #endregion
    }

    public class WheelToSignUpData
    {
        public string score = string.Empty;
        public string tickets = string.Empty;
        public string roomid = string.Empty;
        public string gameid = string.Empty;
        public string titel = string.Empty;
    }
}
