// Project's own (missing from the first commit), written from its callers GameFacade and GameMobileSdkCmd:
// sends an HttpPacket with WWW (its form posted, or a GET without one) and hands the answer's text
// to the packet's callback.
using System.Collections;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
	public class HttpProxy : Proxy
	{
		public new const string NAME = "HttpProxy";

		public HttpProxy()
			: base(NAME)
		{
		}

		public void Call(HttpPacket packet)
		{
			Main.instance.StartCoroutine(Request(packet));
		}

		private IEnumerator Request(HttpPacket packet)
		{
			WWW www = packet.form != null ? new WWW(packet.url, packet.form) : new WWW(packet.url);
			yield return www;
			if (www.error != null)
			{
				Debug.LogWarning("HttpProxy " + packet.url + ": " + www.error);
			}
			string text = www.error == null ? www.text : string.Empty;
			www.Dispose();
			if (packet.callBack != null)
			{
				packet.callBack(text);
			}
		}
	}
}
