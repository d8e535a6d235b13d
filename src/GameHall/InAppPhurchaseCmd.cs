/*
 * Handles an in-app purchase result string and checks successful purchases with a server. The body
 * is split on commas: "0" is a failure, alerted unless the second field is "2" or "4"; "1" starts
 * CheckPayment with receipt, time and product id; "2" and "-" just close. CheckPayment posts the
 * receipt and user id to a configured URL and reads the first character of the reply; on "2" or a
 * network error FailedRetry schedules another check, with the attempt count starting at 1. Close
 * hides the loading indicator and unlocks the mask, both keyed "StoreProxyInAppPhurchase", 0.1
 * seconds later.
 */
using System;
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using LitJson;
using Common;
using GameHall;
using System.Collections.Generic;

namespace GameHall
{
	public class InAppPhurchaseCmd : SimpleCommand
	{
		private static Dictionary<string, int> lc;
		public InAppPhurchaseCmd()
		{
		}
		
		public override void Execute(INotification notification)
		{
			string msg = notification.Body as string;
			if(msg!= "-")
			{
				string[] type = msg.Split(',');
				switch(type[0])
				{
				case "0":
					if(type[1]!="2"&&type[1]!="4")
					{
						SendNotification("AlertMediatorshow message",new AlertInfo( TextManager.Instance.GetByID("110074"),TextManager.Instance.GetByID("110075",type[2]),TextManager.Instance.GetByID("110076"),Close));
					}
					else
					{
						Close();
					}
			
					break;
				case "1":
					// The first check runs with count 1 and no delay.
					Main.instance.StartCoroutine(CheckPayment(type[1],type[2],type[3],1,0));
					break;
				case "2":
					Close();
					break;
				}
			}
			else
			{
				Close();
			}

			
		}
		
		private IEnumerator CheckPayment(string receipt,string time,string productID,int count,float sec)
		{
			yield return new WaitForSeconds(sec);
			PlayerProxy pProxy = (PlayerProxy)GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME);
			WWWForm form = new WWWForm();
			form.AddField("receipt", receipt);
			form.AddField("userid",pProxy.MyInfo.UserID);
			form.AddField("productid",productID);
			string url = AssetsManager.Instance.SvrConfig[100100012u].url;
			WWW www = new WWW(url,form);
			yield return www;
			if(www.error==null)
			{
				string epurseBack = "0";
				// First character of the reply is the status: "1" success, "2" retry, anything
				// else a final failure whose remaining text is the error.
				string result = www.text.Substring(0,1);
				if(result.Equals("1"))
				{					
					// TransactionFinish is called on success and final failure, but not on either
					// retry path.
					Common.UTICom.TransactionFinish(time);
					string msg = www.text.Substring(1);
					// For a reply "1ok,50,3400", msg is "ok,50,3400", so type[1] "50" is shown in
					// the alert and type[2] parses to 3400, the new total money.
					string[] type = msg.Split(',');
					epurseBack = type[1];
					int curTotal = int.Parse(type[2]);
					// The success alert is shown only while the purchase loading indicator is
					// still up.
					if(UILoading.Instance.Have("StoreProxyInAppPhurchase"))
					{
						SendNotification("AlertMediatorshow message",new AlertInfo( TextManager.Instance.GetByID("260008"),TextManager.Instance.GetByID("110028",epurseBack),TextManager.Instance.GetByID("260007"),Close));
					}
					MyTableInfo.setAllMoney(curTotal);
					SendNotification("update role info");		
				}
				else if(result.Equals("2"))
				{
					string msg = www.text.Substring(1);
					FailedRetry(receipt,time,productID,count);
				}
				else
				{				
					Common.UTICom.TransactionFinish(time);
					string error = www.text.Substring(1);
					SendNotification("AlertMediatorshow message",new AlertInfo( TextManager.Instance.GetByID("110074"),TextManager.Instance.GetByID("110075",error),TextManager.Instance.GetByID("110076"),Close));
				}
			}
			else
			{
				FailedRetry(receipt,time,productID,count);
			}

		}
		
		/// <summary>
		/// Faileds the retry.
		/// </summary>
		/// <param name='receipt'>
		/// Receipt.
		/// </param>
		/// <param name='time'>
		/// Time.
		/// </param>
		/// <param name='count'>
		/// 执行次数
		/// </param>
		private void FailedRetry(string receipt,string time,string productID,int count)
		{
			// Checks run for counts 1 to 8: the failure at count 7 starts check 8, and a failure
			// at count 8 ends retrying silently.
			if(count<=7)
			{
				float sec=0;
				// After the second failed check the loading UI is closed, while checks go on in
				// the background.
				if(count==2)
				{
					Close();
				}
				// Checks 2 and 3 start at once; from the third failure on, each retry waits 300
				// seconds.
				if(count>2)
				{
					sec=60*5;
				}				
				Main.instance.StartCoroutine(CheckPayment(receipt,time,productID,count+1,sec));
			}
			else 
			{

			}
        }
		
		private void Close()
		{
			Main.instance.StartCoroutine(DelayClose());
		}
		
		private IEnumerator DelayClose()
		{
			yield return new WaitForSeconds(0.1f);
			UILoading.Instance.Hide("StoreProxyInAppPhurchase");
			UIMask.Instance.UnLock("StoreProxyInAppPhurchase");
		}
	}
}
