/*
 * Enters a game after a room or match is chosen. The path depends on whether the client already
 * has a current game room. Inside a room, it signs up for the match with the stored match id,
 * releases the room lock and indicator, hides the wheel sign-up view and resets card data.
 * Otherwise, unless already waiting, it sets the waiting flag, initializes the game from the
 * room's type and logs in as a normal, friends or match room.
 */
using UnityEngine;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    public class SelectGameCmd : SimpleCommand
    {
        public SelectGameCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            Common.Console.LogWarning("进到这来了：：：：：：：：：SelectGameCmd");

            RoomProxy roomproxy = (RoomProxy)Facade.RetrieveProxy("RoomProxy");
            GameProxy gproxy = (GameProxy)Facade.RetrieveProxy("GameProxy");
            GameRoom gameroom = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (gameroom != null)
            {
                Common.Console.LogWarning("进到这来了：：：：：：：：：gameroom != null");

                Common.Console.LogNotice("比赛在房间中报名：：：：：：：：：");
                // In a room the sign-up goes ahead even if already waiting; only the flag is
                // touched.
                if (gproxy.IsWaiting == false)
                {
                    gproxy.IsWaiting = true;
                }
                // Unlike below, match_signup is converted here without an empty check. Null
                // converts to 0, and an empty or non-numeric value throws FormatException.
                int match_signup = Convert.ToInt32(roomproxy.match_signup);
                XDataMessage.m_GameClient.ClickMatchSignUp(match_signup);
                UIMask.Instance.UnLock("RoomMediator");
                UILoading.Instance.Hide("RoomMediator");
                SendNotification("WheelToSignUpMediatorHide");
                PlayerProxy pproxy = (PlayerProxy)Facade.RetrieveProxy("PlayerProxy");
                pproxy.ResetCardData();
            }
            else
            {
                // IsWaiting guards against starting a second room login while one is pending, so a
                // repeated selection while waiting does nothing.
                if (gproxy.IsWaiting == false)
                {
                    Common.Console.LogWarning("进到这来了：：：：：：：：：!gproxy.IsWaiting");

                    gproxy.IsWaiting = true;
                    int room_id = Convert.ToInt32(roomproxy.roomid);

                    // The room's room_Type, not the room id, becomes the second argument to
                    // InitGame.
                    int game_id = GameRoomList.GetRoomById(roomproxy.gameid, room_id).room_Type;
                    gproxy.InitGame(roomproxy.gameid, game_id);
                    XDataMessage.InitGameID(roomproxy.gameid);
                    // match_signup takes precedence: whenever it is set, a match login is used,
                    // and code only decides between normal and friends rooms.
                    if (string.IsNullOrEmpty(roomproxy.match_signup))
                    {
                        if (string.IsNullOrEmpty(roomproxy.code))
                        {

                            Common.Console.LogWarning("进到这来了：：：：：：：：：normal room");
                            XDataMessage.m_GameClient.startLoginGameRoom(roomproxy.gameid, room_id);

                        }
                        else
                        {
                            Common.Console.LogWarning("进到这来了：：：：：：：：：friends room");// 5 is friends room
                            XDataMessage.m_GameClient.startLoginGameRoom(roomproxy.gameid, room_id, 5, roomproxy.code);
                        }
                    }
                    else
                    {
                        int match_signup = Convert.ToInt32(roomproxy.match_signup);
                        Common.Console.LogWarning("进到这来了：：：：：：：：：match room");
                        XDataMessage.m_GameClient.startLoginGameRoom(roomproxy.gameid, room_id, match_signup);
                    }
                }
            }
        }
    }
}
