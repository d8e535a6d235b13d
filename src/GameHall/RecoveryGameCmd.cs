/*
 * Restores the current game after a notification whose body is a room list. If the game part has
 * not ended, table messages are reset, a "C0" play action is sent, the current table is stored,
 * match rooms reinitialise player info and hide the championship view, and the game is recovered.
 * If it has ended and GameClient allows returning to the table, the game recovers at its end
 * state, or for room type 4 clears the table; message state is then reset and the client returned
 * to game start.
 */
using PureMVC.Patterns;
using System.Collections;
using PeldaVio.Comm;
using UnityEngine;
using GameHall;
using LitJson;

namespace GameHall
{
	public class RecoveryGameCmd : SimpleCommand
	{
		public RecoveryGameCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;	
			if(gameProxy.CurGame!=null)
			{
				
				// roomList is used only by RecoveryGameAtEnd; the as-cast leaves it null when the
				// body is not an ArrayList.
				ArrayList roomList = notification.Body as ArrayList;
				
				if( !GameClient.IsPartEnd() )
				{
					PeldaVio.GameHall.TableMessageEvent.InitMessage();
					PeldaVio.GameHall.GameClient.sendPlayAction("C0");
					PeldaVio.GameHall.TableMessageEvent.m_gameTable = GameClient.GetCurGameTable();
					GameRoom room = GameClient.GetCurGameRoom();
					if( room!=null && room.IsMatchRoom() )
					{
						gameProxy.CurGame.ReInitPlayerInfo();
						SendNotification( "ChampionshipMediatorhide" );
					}

					gameProxy.CurGame.RecoveryGame();
				}
				else if( GameClient.CanInitToBankTable() )
				{
					GameRoom room = GameClient.GetCurGameRoom();
					if( room!=null )
					{
						if(room.room_Type!=4)
						{
							gameProxy.CurGame.RecoveryGameAtEnd(roomList);
						}
						else
						{
							
							gameProxy.CurGame.CleatTable();
							PeldaVio.Comm.GameId_Type gameType = PeldaVio.Comm.GlobalVar.GetGameIdType( PeldaVio.Comm.GlobalVar.GAME_ID );
							// For HHMj games the championship state is updated only when no
							// mahjong settlement is playing; other games update it at once.
							if( gameType== PeldaVio.Comm.GameId_Type.HHMj )
							{
								MahjongGameProxy mahjongGameProxy = (MahjongGameProxy)Facade.RetrieveProxy(MahjongGameProxy.NAME);
								if( !mahjongGameProxy.SettlementPlaying )
								{
									SendNotification("update championship state");  
								}
							}
							else
							{
								SendNotification("update championship state");  
							}
							
						
						}



					}

					PeldaVio.GameHall.ClientMessageEvent.InitMessage();
					PeldaVio.GameHall.TableMessageEvent.InitMessage();
					GameClient.ReturnToGameStart();
				}
			}
			
		}
		
	}
}
