/*
 * Asks the support server for a recovery code, holding the UI mask and loading indicator under
 * NAME until OnCzGetCode runs. The callback releases both. A result of '0' sends an alert
 * notification and a get-code button label notification. Any other result sends the
 * countdown-start notification and an info notification carrying the player's masked phone number.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
namespace GameHall{
	///<summary>
	///用于修改找回密码
	///</summary>
	public class ChangePasswordproxy:PureMVC.Patterns.Proxy{
		public new const string NAME = "ChangePasswordproxy";

		public ChangePasswordproxy():base(NAME){
		}
		
		public void GetCheckCode()
		{
			UIMask.Instance.Lock(NAME, 30);
			UILoading.Instance.Show(NAME);
			SupportConnect.SendToSupportServer(DataCommand.findPawByphone,null,OnCzGetCode);
		}
		
		private void OnCzGetCode(char result,string msg)
		{
			UIMask.Instance.UnLock(NAME);
			UILoading.Instance.Hide(NAME);
			if(result == '0')
			{
				SendNotification("AlertMediatorshow_message_public",new AlertInfo(TextManager.Instance.GetByID("260008"),msg));
				SendNotification("GetPasswardMediatorupdatebtngetcodelable", TextManager.Instance.GetByID("200039"));
			}
			else
			{
				SendNotification("GetPasswardMediatorSTARTDAOJISHI");
				PlayerProxy playerProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
				string tnum = DealPhoneNum(playerProxy.MyInfo.Phone);
				string info = TextManager.Instance.GetByID("200098",tnum);
				SendNotification("GetPasswardMediatorUODATEINFO",info);
			}
		}

		/// <summary>
		/// Masks characters at indices 3 to 8 and keeps the rest. For example, "12345678901"
		/// becomes "123******01". A null, empty or "-" input returns an empty string. Inputs of 3
		/// characters or fewer come back unchanged.
		/// </summary>
		public string DealPhoneNum(string msg)
		{
			if (!string.IsNullOrEmpty(msg) && msg != "-")
			{
				string dealNum = string.Empty;
				for (int i = 0; i < msg.Length; i++)
				{
					char c = msg[i];
					if (i > 2 && i < 9)
					{
						c = '*';
					}
					dealNum += c;
				}

				return dealNum;
			}
			else
			{
				return string.Empty;
			}
		}
	}
}
