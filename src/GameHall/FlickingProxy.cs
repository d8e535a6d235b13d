// Project's own (missing from the first commit), written from its callers TaskMediator, TaskProxy,
// FlickingView and MallProxy: asks the support server about a prize code ("shopid_goodsid" from a
// task) with Mall_Request_QRCODE and keeps the answer in `supermarket` for FlickingView.
// Answer: SupermarketID,PrizeID,SupermarketName,PrizeName,PrizeValue,HaveValue,PrizeInventory,
// PrizeNote,PrizeIconVer,SalesTimer,RemainingTimer (the Supermarket fields, less BuyPrizeNum).
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using PureMVC.Patterns;

namespace GameHall
{
	public class FlickingProxy : Proxy
	{
		public new const string NAME = "FlickingProxy";

		public static Supermarket supermarket = new Supermarket();

		public FlickingProxy()
			: base(NAME)
		{
		}

		public void Send_QRCODE(string code)
		{
			UIMask.Instance.Lock(NAME, 30);
			UILoading.Instance.Show(NAME);
			List<string> parameters = new List<string>();
			parameters.Add(code);
			SupportConnect.SendToSupportServer(DataCommand.Mall_Request_QRCODE, parameters, Send_QRCODE_CallBack);
		}

		private void Send_QRCODE_CallBack(char re_result, string msg)
		{
			UIMask.Instance.UnLock(NAME);
			UILoading.Instance.Hide(NAME);
			if (re_result == '1')
			{
				string[] str = msg.Split(',');
				Supermarket market = new Supermarket();
				market.SupermarketID = str[0];
				market.PrizeID = str[1];
				market.SupermarketName = str[2];
				market.PrizeName = str[3];
				market.PrizeValue = str[4];
				market.HaveValue = str[5];
				market.PrizeInventory = str[6];
				market.PrizeNote = str[7];
				market.PrizeIconVer = str[8];
				market.SalesTimer = str[9];
				market.RemainingTimer = str[10];
				market.BuyPrizeNum = "1";
				supermarket = market;

				string from = TaskProxy.isTask ? TaskMediator.NAME : null;
				TaskProxy.isTask = false;
				SendNotification(FlickingMediator.SHOW, from);
				SendNotification(FlickingMediator.INITUI);
			}
			else if (re_result == '0')
			{
				SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), msg));
			}
		}
	}
}
