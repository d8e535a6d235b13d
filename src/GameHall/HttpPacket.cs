// Project's own (missing from the first commit), written from its caller GameMobileSdkCmd (OpenWxLoginCmd):
// one HTTP request for HttpProxy.Call: the address, the form posted to it, and the callback that
// gets the answer's text.
using System;
using UnityEngine;

namespace GameHall
{
	public class HttpPacket
	{
		public string url;
		public WWWForm form;
		public Action<string> callBack;

		public HttpPacket(string url, WWWForm form, Action<string> callBack)
		{
			this.url = url;
			this.form = form;
			this.callBack = callBack;
		}
	}
}
