/*
 * Handles the result string of an Alipay in-app payment, passed as the notification body. A body
 * of "-" reports a failure or cancel to the store proxy with "0" and closes; a body starting with
 * "1" is a success that shows the cost, sets the new money total, refreshes the role info and
 * flags the store for a data update; any other leading character marks a failure, and the rest of
 * the text is shown as the error.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using LitJson;
using Common;
using GameHall;

namespace GameHall
{
	public class InAppAlipayCmd : SimpleCommand
	{
		
		public InAppAlipayCmd()
		{
		}
		
		public override void Execute(INotification notification)
		{
			string msg = notification.Body as string;
			if(msg!= "-")
			{
				string type = msg.Substring(0,1);
				if(type.Equals("1"))
				{
					// For "1,12,3400", constMsg[1] is "12", shown in the success alert, and
					// constMsg[2] parses to 3400, the new total money.
					string[] constMsg = msg.Split(',');
					string cost = constMsg[1];
					int curTotal = int.Parse(constMsg[2]);
					SendNotification("AlertMediatorshow message",new AlertInfo( TextManager.Instance.GetByID("260008"),TextManager.Instance.GetByID("110028",cost),TextManager.Instance.GetByID("260007"),Confirm));
					MyTableInfo.setAllMoney(curTotal);
					SendNotification("update role info");		
					StoreProxy store = (StoreProxy)GameFacade.Instance.RetrieveProxy(StoreProxy.NAME);
					store.isNeedUpdateData = true;
				}
				else
				{
					// For "0card declined", the alert shows "card declined"; only the first
					// character is dropped.
					string error = msg.Substring(1);
					SendNotification("AlertMediatorshow message",new AlertInfo( TextManager.Instance.GetByID("110074"),TextManager.Instance.GetByID("110075",error),TextManager.Instance.GetByID("110076"),Close));
				}
			}
			else
			{
				StoreProxy store = (StoreProxy)GameFacade.Instance.RetrieveProxy(StoreProxy.NAME);
				store.SendCzFailOrCancleToServer("0");
				Close();
			}
		}
		
		private void Close()
		{
			
		}
		
		private void Confirm()
		{
			SendNotification("StoreMediatorbacktonetpage");
		}
	}
}
