/*
 * Handles alert notifications through a queue kept in AlertProxy. A null body is a check: it
 * finishes only when no alert is queued and isLocation is false. Connection, login, logout,
 * duplicate-login and version alerts skip the queue. They clear it and go straight to a
 * type-specific AlertMediator notification. Other alerts are queued, and the first one starts a
 * loop. The mediator gets CallBack, which drops the handled alert and then either shows the next
 * one or finishes. Finishing restarts location and asks the lobby to show award tips.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using LitJson;
namespace GameHall
{
	public  class AlertCmd: SimpleCommand
	{
		public AlertCmd():base()
		{
			
		}
		//移动平台需要在弹出广告的时候需要告诉主框架要停止定位 在这里进行控制
		static  bool isLocation = false;
		
		public override void Execute(INotification notification )
		{	
			AlertProxy appproxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
			
			if(notification.Body == null){
				if(appproxy.qeventInfo.Count == 0 && !isLocation){
					Finish();
				}
			}else{
				AlertEventInfo ainfo = (AlertEventInfo)notification.Body;
				
				
				// These types are urgent, so they never wait behind queued alerts.
				if(ainfo.Idtype == (int)MessageBoxType.connectfail||ainfo.Idtype == (int)MessageBoxType.loginhall_fail
				   ||ainfo.Idtype == (int)MessageBoxType.loginroom_fail||ainfo.Idtype == (int)MessageBoxType.HALL_ROOM_LOGOUT
				   ||ainfo.Idtype == (int)MessageBoxType.ROOM_DUPLICATE_LOGIN
				   ||ainfo.Idtype == (int)MessageBoxType.newVersionUpdateDlg||ainfo.Idtype == (int)MessageBoxType.newVersionPromptDlg) {
					//高优先级
					
					if(appproxy.qeventInfo.Count > 0){
						// Pending alerts are dropped, not shown later.
						appproxy.qeventInfo.Clear();
					}
					PriorityMessage(ainfo);
					return ;
				}
				appproxy.setEventInfo(ainfo);
				// A count of 1 means nothing else is being shown. For example, A arrives (count 1)
				// and is shown at once, then B arrives (count 2) and waits; after A's CallBack
				// dequeues A, B is shown.
				if(appproxy.qeventInfo.Count == 1){
					DealLobbyMessage();
				}
			}
			
			
			
		}
		//处理队列中消息
		private  void DealLobbyMessage(){
			AlertMediator lmedia = GameFacade.Instance.RetrieveMediator("AlertMediator") as AlertMediator;
			// The callback is set before the notification is sent, so the mediator can report when
			// it is done with the head of the queue.
			lmedia.dealFinish = CallBack;
			SendNotification("AlertMediatordeallobbymessage");
		}
		
		public     void CallBack(Boolean flag){
			
			AlertProxy appproxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
			if(appproxy.qeventInfo.Count != 0){
				
				// The head is the alert that was just handled, so it is removed before the next
				// one is looked at.
				AlertEventInfo ainfo =appproxy.qeventInfo.Dequeue();
				
			}
			if(appproxy.qeventInfo.Count != 0 ){
				
				DealLobbyMessage();
				
			}else{
				
				Finish();
			}
		}
		
		private void Finish(){
			
			ShowMallTips();
			
		}
		
		//弹出兑换tips
		private  void ShowMallTips(){
			isLocation = false;
			// Location is started again once no alert is pending.
			Main.instance.StartLocation();
			SendNotification("LobbyMediatorShowAwardTips");
			
		}
		
		
		private void PriorityMessage(AlertEventInfo ainfo){
			
			if(ainfo != null){
				
				switch (ainfo.Idtype) {
				case (int)PeldaVio.Comm.MessageBoxType.connectfail:
					SendNotification("AlertMediatorconnectfail", ainfo);
					break;
				case (int)PeldaVio.Comm.MessageBoxType.loginhall_fail:
					SendNotification("AlertMediatorloginhall_fail", ainfo);
					break;
				case (int)PeldaVio.Comm.MessageBoxType.loginroom_fail:
					SendNotification("AlertMediatorloginroom_fail", ainfo);
					break;
				case (int)PeldaVio.Comm.MessageBoxType.HALL_ROOM_LOGOUT:
				// Both types get the same handling: the mask is unlocked and loading is hidden
				// first, so the alert is not covered or blocked.
				case (int)PeldaVio.Comm.MessageBoxType.ROOM_DUPLICATE_LOGIN:
					UIMask.Instance.ForceUnLock();
					UILoading.Instance.ForceHide();
					SendNotification("AlertMediatorHALL_ROOM_LOGOUT", ainfo);
					break;
				case (int)PeldaVio.Comm.MessageBoxType.newVersionPromptDlg:
					SendNotification("AlertMediatornewversion_notify", ainfo);
					break; 
				case (int)PeldaVio.Comm.MessageBoxType.newVersionUpdateDlg:
					SendNotification("AlertMediatornewversion_update", ainfo);
					break;
				default:
					break;
				}
				
			}
			
		}
		
		
		
	}
	
}
