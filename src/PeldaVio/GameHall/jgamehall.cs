/*
 * Links the game client, the queue of table messages and the UI notification bus. GameClient's
 * static helpers turn the local player's table choices into short action strings, a letter code
 * followed by a value, and send them through XDataMessage.sendPlayAction. GameSdkConfig holds
 * static server settings, login fields and device helpers, and saves user choices in PlayerPrefs.
 * SupportConnect keeps one callback slot per DataCommand value and routes support-server replies
 * back to that slot. TableMessageEvent queues incoming text messages under a lock, and each
 * DealMessage call removes one of them and invokes, by reflection, the public method it names,
 * which mostly forwards data to GameFacade notifications.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using PeldaVio.Comm;
using UnityEngine;
using System.Security.Cryptography;
using GameHall;

namespace PeldaVio.GameHall
{
	public	class	GameClient:Comm.GameClient
	{
		/// <summary>
		/// Written by On_Flush_TableUserInfo each time a table's user info is refreshed, together
		/// with XDataMessage.tableId.
		/// </summary>
		internal	static	int	tableId = 0;
		
		/// <summary>
		/// m_clientMessage and autoexit_timer are base-class fields; they are set here after the
		/// base constructor has consumed startinfo.
		/// </summary>
		public GameClient(string startinfo):base(startinfo)
		{
			m_clientMessage   = new ClientMessage();
			autoexit_timer = 100;
			Console.Out.WriteLine("GameClient start");
			Common.Console.LogThread("GameClient start.");
		}
		
		public	override	void	showConfirmDlg(int dlg_id,string paramVal,string msg)
		{
			// No dialog is shown; the request is answered at once with choice 1, so every
			// confirmation is accepted without user input.
			clickConfirmDlg(dlg_id,paramVal,1);
		}
		
		public	override	void	closeConfirmDlg()
		{
			
		}
        
        public override void printDebugMsg(string msg)
        {
            Common.Console.LogThread("printDebugMsg:" + msg);
        }
		
		public	override	TableWin	getNewTableWin(GameTable gtable)
		{
			return XDataMessage.GetGameTableWin(gtable);
		}
			
		public	override	string	GetNotifyText(string keyid)
		{
			return TextManager.Instance.GetByID(keyid);
		}
		
                    
        /// <summary>
        /// Maps '-' to -1, 'A' to 10, and any other character to its code distance from '0', so '7'
        /// gives 7.
        /// </summary>
        internal static int getIntFromChar(char sitechar)
        {
            if (sitechar == '-')
                return -1;
            if (sitechar == 'A')
                return 10;
            return (sitechar - '0');
        }
        
        /// <summary>
        /// isViewer returns false, so this returns m_tableSite, which stays null until
        /// On_Flush_TableUserInfo finds the table's display seat 0 and becomes null again after
        /// ClearTable.
        /// </summary>
        internal static TableSite getMyPlaySite()
        {
            if(TableMessageEvent.isViewer())
            {
                return null;
            }
            return TableMessageEvent.m_tableSite;
        }
        
        internal static void site_down(int site, string invite_code)
        {
            XDataMessage.site_down(site,invite_code);
        }
        
        internal static void set_table_input(int input,int g_start)
        {
            XDataMessage.set_table_input(input, g_start);
        }
		
		internal	static	void	sendPlayAction(string msg)
		{
			Console.Out.WriteLine("sendPlayAction:"+msg);
			XDataMessage.sendPlayAction(msg);
		}
		
        /// <summary>
        /// Builds 'B' + act + actval with no separator, so act 2 and actval 3 give "B23"; the
        /// callers here pass only the single-digit codes 0, 1, 2 and 9.
        /// </summary>
        private static void  SetTableAction(int act,int actval)
        {
            StringBuilder sb = new StringBuilder(10);
            sb.Append('B').Append(act).Append(actval);
            sendPlayAction(sb.ToString());
        }
		internal static void ReturnToSite()
        {
            // Sends "B90".
            SetTableAction(9,0);
        }
        
		/// <summary>
		/// With no seat, nothing is stored and nothing is sent.
		/// </summary>
		internal static void  SetPartStartValue(int g_start)
        {
            Common.Console.LogThread("SetPartStartValue:---------------------"+g_start);
            TableSite ts = getMyPlaySite();
            if(ts != null)
            {
                // Stored before sending so the seat's copy matches what the server is told, e.g.
                // g_start 1 sends "B01".
                ts.g_start_part = g_start;
                SetTableAction(0,g_start);
            }
        }
        /// <summary>
        /// Unlike the start and next-play setters, the action is sent even when there is no seat;
        /// only the local copy is skipped.
        /// </summary>
        internal static void  SetPartEndValue(int end_action)
        {
            TableSite ts = getMyPlaySite();
            Common.Console.LogThread("SetPartEndValue:" + end_action);
            if(ts != null)
            {
                // Read back later by SetCanStartNextPart.
                ts.g_end_action = end_action;
            }
            SetTableAction(2,end_action);
        }
        
        /// <summary>
        /// Stores and sends "B1" plus the value only when a seat exists.
        /// </summary>
        internal static void  SetNextPlayValue(int next_action)
        {
            TableSite ts = getMyPlaySite();
            if(ts != null)
            {
                ts.g_next_action = next_action;
                Common.Console.LogThread("SetNextPlayValue---------"+next_action);
                SetTableAction(1,next_action);
            }
        }
        
        /// <summary>
        /// Sends "H" plus the end action stored by SetPartEndValue, or "H0" without a seat; after
        /// SetExitAfterPartEnd(true) this sends "H3".
        /// </summary>
        internal static void  SetCanStartNextPart()
        {
            Common.Console.LogThread("------SetCanStartNextPart------");
            int end_action = 0;
            TableSite ts = getMyPlaySite();
            if(ts != null)
            {
                end_action = ts.g_end_action;
            }
            sendPlayAction("H"+end_action);
        }
        
        /// <summary>
        /// Sends "HB" only when the local seat exists.
        /// </summary>
        internal static void  start_use_obligate_time()
        {
            Console.Out.WriteLine("start_use_obligate_time");
            TableSite ts = getMyPlaySite();
            if(ts != null)
            {
                sendPlayAction("HB");
            }
        }
        
        /// <summary>
        /// Sent unconditionally, unlike the seat-dependent requests above.
        /// </summary>
        internal static void start_get_continueTable()
        {
            Console.Out.WriteLine("start_get_continueTable");
            sendPlayAction("D0");
        }
        
        internal static void clickChangeTable(int value)
        {
            Console.Out.WriteLine("clickChangeTable:"+value);
            sendPlayAction("Y"+value);
        }
        
        internal static void showMoneyInputDlg()
        {
            Console.Out.WriteLine("showMoneyInputDlg:");
            sendPlayAction("S0");
        }
        
        /// <summary>
        /// Sends "J0" only when the local seat exists.
        /// </summary>
        internal static void canShowMyJetonUI()
        {
            Common.Console.LogThread("canShowMyJetonUI");
            TableSite ts = getMyPlaySite();
            if(ts != null)
            {
                sendPlayAction("J0");
            }
        }
		
	    /// <summary>
	    /// Maps reachability to a code: -1 for none, 2 for local network, 1 for carrier data, and 0
	    /// for any other value.
	    /// </summary>
	    public static int GetNetWorkState()
	    {
	    	if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				return -1;
			}
			else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				return 2;
			}
			else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				return 1;
			}
			return	0;
	    }
	    
        /// <summary>
        /// true becomes end action 3 and false becomes 0, so SetPartEndValue sends "B23" or "B20"
        /// and stores the value for SetCanStartNextPart.
        /// </summary>
        internal static void SetExitAfterPartEnd(bool exit)
        {
            Common.Console.LogThread("SetExitAfterPartEnd:" + exit);
            int end_action = 0;
            if (exit)
            {
                end_action = 3;
            }
            SetPartEndValue(end_action);
        }
        

		internal	static	int		using_obligate_time;
		internal	static	bool	loss_prepart = false;
		
		
	}
	
	public class GameSdkConfig
	{
        public enum MobileType
        {
            iPad = 1,
            iPhone4 = 2,
            iPhone5_android = 3
        };
		public const char SEPARAT_CHAR = (char)0x02;
		
		public static string LoginSvr_Ip = "203.0.113.10";
		public static string BaseHome_Url = "http://203.0.113.10/wap/";
		public static int LoginSvr_Port = 8587;
		
		public static string SupportSvr_Ip = "203.0.113.10";
		public static int SupportSvr_Port = 9200;
		public static int SupportSvr_PortCount = 10;
		
		public static string Phone_Info = "0";
		
		public static string my_username = null;
		public static string my_userid = null;
		public static string my_md5psw = null;
		
		public static int mj_table_type = 0;
		
		public static int cur_room_id = -1;
		
		/// <summary>
		/// Slot use in this class: 0 user name, 1 password (always saved empty), 2 remember flag, 3
		/// MD5 value, 4 single-click setting.
		/// </summary>
		private static string[] PrefsCfg_Key = {
            "DP8_MJ_UNAME", 
            "DP8_MJ_UPSW", 
            "DP8_MJ_RMPSW", 
            "DP8_MJ_MD5PSW",
            "DP8_MJ_CLKPAI"
        };
		
		/// <summary>
		/// Indexed 0 to 5 by GetCurRoomName after it clamps the room id.
		/// </summary>
		public static string[] ROOM_TITLE = {"新手", "初级", "中级", "高级", "VIP", "比赛场"};
		
		//公共类初始化
		static GameSdkConfig()
		{
			// Runs once, before the first use of any static member, so the support server address
			// is registered with SupportClient before any request is built.
			Init();
		}
		
		public static void Init()
		{
			SupportClient.InitNetSetting(SupportSvr_Ip,SupportSvr_Port,SupportSvr_PortCount);
		}
		
		/// <summary>
		/// Also stores the clamped index in cur_room_id. Ids of 100 or more map to index 5, so 101
		/// gives the last title; 3 gives index 3; -1 or anything from 6 to 99 gives the fixed
		/// versioned title and leaves that id in cur_room_id.
		/// </summary>
		public static string GetCurRoomName(int rid)
		{
			cur_room_id = rid;
			if(cur_room_id >= 100)
			{
				cur_room_id = 5;
			}
			if(cur_room_id < 0 || cur_room_id > 5)
			{
				return "黄骅麻将 V1.0.1";
			}
			StringBuilder sb=new StringBuilder(30);
			sb.Append("黄骅麻将 -").Append(ROOM_TITLE[cur_room_id]);
			return 		sb.ToString();
		}

		public static int GetPlayerCount()
		{
			return	4;
		}
		
        public static int GetDisplaySite(int site)
        {
            // Only when mj_table_type is 1 is seat 1 shown at position 2; every other seat and
            // table type passes through unchanged.
            if (mj_table_type == 1 && site == 1)
            {
                return 2;
            }
            return site;
        }

        /// <summary>
        /// Shortens a nickname by display width: characters with code 913 or above count as 2, the
        /// rest as 1.
        /// </summary>
        public static string GetDispSortNick(string nick)
        {
            // Width budget, lowered to 8 once more than seven narrow characters have been seen.
            int length = 10;
            int charcount = nick.Length;
            // Six characters or fewer are never shortened, whatever their width.
            if (charcount <= 6)
            {
                return nick;
            }
            int count = 0;
            int letcount = 0;
            int subpos = -1;
            for (int i = 0; i < charcount; i++)
            {
                int c = (int)nick[i];
                if (c >= (int)913)
                    count += 2;
                else
                {
                    count += 1;
                    letcount += 1;
                    if (letcount > 7)
                        length = 8;
                }
                // subpos is fixed at the first character that brings the width to budget + 1, so a
                // later drop of the budget does not move it.
                if (count >= length + 1 && subpos == -1)
                {
                    subpos = i + 1;
                }
            }

            // Eight wide characters: width reaches 12 at index 5, so subpos is 6; the total of 16
            // exceeds 12, giving the first six characters plus "..". Eleven narrow letters: the
            // budget drops to 8 at index 7, width reaches 9 at index 8, subpos 9, total 11 > 10,
            // giving nine letters plus "..".
            if (count <= length + 2 || subpos == -1)
            {
                return nick;
            }
            return nick.Substring(0, subpos) + "..";
        }
        
		/// <summary>
		/// Uses the same key prefix that GetGameKeys reads back, one entry per game id.
		/// </summary>
		public static void	SaveGameKeys(string 	Gameid,string 	gkeys)
		{
			PlayerPrefs.SetString("MELVOVEX_GKEY_"+Gameid,gkeys);
			PlayerPrefs.Save();
		}
		public	static string	GetDeviceId()
		{
			string sn=SystemInfo.deviceUniqueIdentifier;
			return sn;
		}
		
		/// <summary>
		/// Returns 1 Android, 2 iPhone, 3 WP8, 4 XBOX360, 5 PS3, and 0 for any other platform.
		/// </summary>
		public static int GetSystemType()
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				return	1;
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return	2;
			}
			else if(Application.platform == RuntimePlatform.WP8Player)
			{
				return	3;
			}
			if(Application.platform == RuntimePlatform.XBOX360)
			{
				return	4;
			}
			if(Application.platform == RuntimePlatform.PS3)
			{
				return	5;
			}
			return	0;
		}
		
        /// <summary>
        /// Returns null when nothing has been saved for this game id.
        /// </summary>
        public static string GetGameKeys(string Gameid)
        {
            string key = "MELVOVEX_GKEY_" + Gameid;
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetString(key);
            }
            return null;
        }
		/// <summary>
		/// The in-memory my_md5psw is computed from pwd through ZXBase, while slot 3 stores the
		/// md5psw argument as passed.
		/// </summary>
		public static void SavePlayerInfo(string username, int myuserid, string pwd, string md5psw, int rm_pwd)
		{
			my_md5psw = ZXBase.getMD5String(pwd);
			my_userid = myuserid.ToString();
			my_username = username;
			PlayerPrefs.SetString(PrefsCfg_Key[0], username);
			// No plain password is kept on the device; only the MD5 key is.
			PlayerPrefs.SetString(PrefsCfg_Key[1], string.Empty);
			PlayerPrefs.SetInt(PrefsCfg_Key[2], rm_pwd);
			PlayerPrefs.SetString(PrefsCfg_Key[3], md5psw);
			PlayerPrefs.Save();
			
		}

        /// <summary>
        /// Each ref argument is changed only when its key exists, so callers must preset defaults;
        /// the result compares username with string.Empty, so presetting it to string.Empty makes a
        /// missing name return false.
        /// </summary>
        public static bool GetPlayerInfo(ref string username, ref string pwd, ref string md5psw, ref int rm_pwd)
        {
            if (PlayerPrefs.HasKey(PrefsCfg_Key[0]))
            {
                username = PlayerPrefs.GetString(PrefsCfg_Key[0]);
            }
            if (PlayerPrefs.HasKey(PrefsCfg_Key[1]))
            {
                pwd = PlayerPrefs.GetString(PrefsCfg_Key[1]);
            }
            if (PlayerPrefs.HasKey(PrefsCfg_Key[2]))
            {
                rm_pwd = PlayerPrefs.GetInt(PrefsCfg_Key[2]);
            }
            if (PlayerPrefs.HasKey(PrefsCfg_Key[3]))
            {
                md5psw = PlayerPrefs.GetString(PrefsCfg_Key[3]);
            }

            return username != string.Empty;
        }
		public	static	bool	isSClickPutCard = false;
        /// <summary>
        /// Defaults to true when the setting was never saved, and caches the result in
        /// isSClickPutCard.
        /// </summary>
        public static bool GetSClickPutCard()
        {
            if (PlayerPrefs.HasKey(PrefsCfg_Key[4]))
            {
                isSClickPutCard = PlayerPrefs.GetInt(PrefsCfg_Key[4]) == 1;
            }
            else
            {
                isSClickPutCard = true;
            }
            return isSClickPutCard;
        }

        /// <summary>
        /// Stored as 1 for true and 0 for false, the encoding GetSClickPutCard reads back.
        /// </summary>
        public static void SetSClickPutCard(bool aflag)
        {
            isSClickPutCard = aflag;
            int sclick = 0;
            if (aflag)
            {
                sclick = 1;
            }
            PlayerPrefs.SetInt(PrefsCfg_Key[4], sclick);
            PlayerPrefs.Save();
        }
        
        
        /// <summary>
        /// 判断当前分辨率是否为pad
        /// </summary>
        public static bool isPad()
        {
            // Recomputes the type from the current screen size rather than reusing the cached
            // value.
            GetMobileType();
            return m_mobileType == MobileType.iPad;
        }


        public static MobileType m_mobileType = MobileType.iPhone4;
        /// <summary>
        /// 得到当前的移动设备类型
        /// </summary>
        public static MobileType GetMobileType()
        {
            // Width divided by height: 1024x768 gives 1.33, so iPad; 1920x1080 gives 1.78, so
            // iPhone5_android; 960x640 gives 1.5, so iPhone4. A ratio matching none, such as 2.17,
            // leaves m_mobileType at its previous value, which starts as iPhone4.
            float s = (float)Screen.width / (float)Screen.height;
            if (s < 1.43f)
            {
                m_mobileType = MobileType.iPad;
            }
            else if (Mathf.Abs(s - 1.77f) < 0.1f)
            {
                m_mobileType = MobileType.iPhone5_android;
            }
            else if (Mathf.Abs(s - 1.5f) < 0.1f)
            {
                m_mobileType = MobileType.iPhone4;
            }

            return m_mobileType;
        }
	}
	
	
	public class SupportConnect
	{
        public SupportConnect()
        {

        }
        
        /// <summary>
        /// One slot per DataCommand integer value; a new request for the same command replaces the
        /// earlier callback, so replies reach only the latest one.
        /// </summary>
        private static SupportConnCallBack[] callback_list = new SupportConnCallBack[100];
        /// <summary>
        /// Negative ids and ids of 100 or more are ignored. The first character of msg is passed as
        /// a code and the rest as payload, so "0abc" gives ('0', "abc").
        /// </summary>
        internal static void On_SupportServerData(int callbackId,int datacommand,string msg)
        {
            Common.Console.LogThread("On_SupportServerData:"+callbackId+","+msg);
            if(callbackId < 0)
            {
                return;
            }
            if(callbackId < callback_list.Length)
            {
                SupportConnCallBack spCallback = callback_list[callbackId];
                if(spCallback != null)
                {
                    spCallback(msg[0],msg.Substring(1));
                }
            }
        }
        
        public static void SendToSupportServer(DataCommand datacommand, List<string> param, SupportConnCallBack spCallback)
        {
            SendToSupportServer(datacommand, param, spCallback, false);
        }
        
        public static void SendToSupportServer(DataCommand datacommand, List<string> param, SupportConnCallBack spCallback,bool to_background)
        {
            // Network state is refreshed on the client before every request.
            int netstate = XDataMessage.GetNetWorkState();
            GameClient.SetNetWorkState(netstate);
            int datacmd = (int)datacommand;
            // The callback is stored before sending so a reply can find it by the same id.
            callback_list[datacmd] = spCallback;
            SupportClient.SendDataToServer(datacommand, datacmd, param, to_background);
        }
	}
	
	
	/// <summary>
	/// All state is static; an instance exists so On_TableMsgEvent can invoke its public methods by
	/// reflection.
	/// </summary>
	public	class	TableMessageEvent
	{
		internal	TableMessageEvent()
		{
			message_delay_time = 0;
		}
		internal	static	bool	InitSceneComplete = false;
		
		internal	static	GameTable	m_gameTable=null;
		internal	static	GameMember	 m_gameMember=null;
		internal	static	TableSite	m_tableSite=null;
		internal	static	int		my_userid = -1;
		
		internal	static	string	pre_userinfo_msg = null;
		internal	static	string[]	siteinfo_msg=new string[12];
		internal	static	GameClient	g_client = null;
		/// <summary>
		/// FIFO queue of raw messages; every multi-step read, removal and add locks SyncRoot so
		/// they cannot interleave with one another.
		/// </summary>
		private	static	System.Collections.ArrayList dataMessages=System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		internal	static	int		pre_tableid = 0;
		/// <summary>
		/// While false, DealMessage holds back a head message containing "On_MessageFromClient",
		/// which also stalls everything queued after it, until On_Flush_TableUserInfo sets this
		/// back to true.
		/// </summary>
		internal	static	bool	InitTableComplete = true;
		/// <summary>
		/// Prefix of a queued On_MessageFromClient call with one string argument, in the
		/// Name^count^flags^args format that On_TableMsgEvent parses.
		/// </summary>
		private	static	string	MSG_MARK = "On_MessageFromClient^1^1^";
		
		
		internal	static	bool	isViewer()
		{
			return	false;
		}
		/// <summary>
		/// Runs only while m_gameMember is null. Prefixing "1111," moves the first field of msg to
		/// index 1, so "2345,abc" sets my_userid to 2345; a non-numeric first field makes int.Parse
		/// throw.
		/// </summary>
		internal static void InitMyGameMember(string msg)
		{
			if (m_gameMember==null)
            {
                m_gameMember = new GameMember();
                string param = "1111,"+msg;
                string[] paramStr = param.Split(',');
                my_userid = int.Parse(paramStr[1]);
                Common.Console.LogThread("myuserid:"+m_gameMember.userid);
            }
		}
		
		/// <summary>
		/// True when a queued client message has data starting with F, J, K or H, the types
		/// On_MessageFromClient routes to deal cards, card event, play card and h commands; e.g.
		/// "On_MessageFromClient^1^1^K..." matches.
		/// </summary>
		internal	static	bool	CheckHasPlayMessage()
		{
			int mlen=MSG_MARK.Length;
			lock(dataMessages.SyncRoot )
			{
				for(int i=0;i<dataMessages.Count;i++)
				{
					string msg = (string)(dataMessages[i]);
					if(msg.StartsWith(MSG_MARK) == true)
					{
						char ctype = msg[mlen];
						if(ctype == 'F' || ctype == 'J' || ctype == 'K' || ctype=='H')
						{
							return	true;
						}
					}
				}
			}
			return	false;
		}
		
		static	float	message_delay_time = 0;
		/// <summary>
		/// Stores an absolute deadline: at Time.time 10.0, a call with 1.5 pauses dequeuing until
		/// 11.5; zero or a negative value cancels any pause.
		/// </summary>
		internal	static	void SetMessageDelayTime(float delaytime)
		{
			lock(dataMessages.SyncRoot )
		    {
				if(delaytime <= 0)
				{
					message_delay_time = 0;
				}
				else
				{
					message_delay_time = Time.time + delaytime;
				}
			}
		}
		
		/// <summary>
		/// Removes and dispatches at most one message per call, so it must be called repeatedly;
		/// nothing happens until InitSceneComplete is true. The handler runs while the lock is
		/// held; Monitor locks are reentrant, so a handler on the same thread can call addMessage
		/// or SetMessageDelayTime.
		/// </summary>
		internal	void	DealMessage()
		{
			if(InitSceneComplete == false)
			{
				return;
			}
			lock(dataMessages.SyncRoot )
		    {
		    	try
		    	{
					if(message_delay_time > Time.time)
					{
						return;
					}
					// Clears an expired deadline so later calls skip the time comparison.
					message_delay_time = 0;
					if (dataMessages.Count > 0)
					{
						string msg = (string)dataMessages[0];
						if(InitTableComplete == false)
						{
							if(msg.IndexOf("On_MessageFromClient") >= 0)
							{
								msg = null;
							}
						}
						if(msg != null)
						{
							// Removed before dispatch, so a handler that throws does not leave the
							// same message at the head to be retried on every call.
							dataMessages.RemoveAt(0);
							On_TableMsgEvent(msg);
						}
					}
				}
				catch(Exception exp)
				{
					Common.Console.LogErrorThread(exp.ToString());
				}
			}
		}
		
		public static void addMessage(string msg)
		{
			Common.Console.LogThread("addMessage:"+msg);
            lock (dataMessages.SyncRoot)
            {
				dataMessages.Add(msg);
			}
		}
		
		public static void InitMessage()
		{
			Common.Console.LogThread("InitMessage:"+dataMessages.Count);
			lock(dataMessages.SyncRoot )
		    {
		    	dataMessages.Clear();
		    }
		}
		
		/// <summary>
		/// Format is "Name^count^flags^arg1^arg2...", one flag character per argument: '0' parses
		/// it as int, any other as string. "On_Site_Down^3^001^2^0^ok" calls On_Site_Down(2, 0,
		/// "ok"); "On_ConnectClose^0" calls it with no arguments. Arguments cannot contain '^'.
		/// </summary>
		private	void	On_TableMsgEvent(string msg)
		{
			Common.Console.LogThread("On_TableMsgEvent:"+msg);
			try
			{
				string[] paramStr = msg.Split('^');
				Type mytype = this.GetType();
				// GetMethod(string) finds public methods only; unknown names are logged and
				// dropped, and a wrong argument count or type makes Invoke throw, which the catch
				// below logs.
				System.Reflection.MethodInfo method  = mytype.GetMethod(paramStr[0]);
				if (method == null)
	            {
					Console.Out.WriteLine("exec null:"+paramStr[0]);
					return;
				}
				int allcount = int.Parse(paramStr[1]);
				if(allcount == 0)
				{
					method.Invoke(this,null);
				}
				else
				{
					string isString = paramStr[2];
					object[] param = new object[allcount];
					for(int i = 0;i < allcount;i++)
					{
						string field = paramStr[3 + i];
						if(isString[i] == '0')
						{
							param[i] = int.Parse(field);
						}
						else
						{
							param[i] = field;
						}
					}
					method.Invoke(this, param);
				}
			}
			catch(Exception exp)
			{
				Common.Console.LogErrorThread(exp.ToString());
			}
		}
		
		public	void	On_ConnectClose()
		{
			Common.Console.LogThread("On_ConnectClose");
		}
		public	void	On_GameClientClose()
		{
			Common.Console.LogThread("On_GameClientClose");
		}
		
		public	void	On_MissMyPlayCard()
		{
		}
		public	void	On_MyPlay_Option(string msg)
		{
			Common.Console.LogThread("On_MyPlay_Option:"+msg);
			if(m_tableSite != null)
			{
				// Passes the option text to the local seat; ignored when no seat is set.
				m_tableSite.setActionValue(msg);
			}
		}

		/// <summary>
		/// Returns the current money of the table's display seat 0 if the table and seat exist,
		/// otherwise MyTableInfo.input_money; g_client must already be set.
		/// </summary>
		internal	static	int	GetMyTableMoney(int tableid)
		{
			Common.Console.LogThread("GetMyTableMoney0:"+MyTableInfo.input_money);
			TableSite ctable_site=null;
			GameTable ctable = g_client.getGameTable(tableid);
			if(ctable != null)
			{
				ctable_site = ctable.GetTableSiteByDSite(0);
			}
			if(ctable_site != null)
			{
				return	ctable_site.getCurMoney();
			}
			Common.Console.LogThread("GetMyTableMoney:"+MyTableInfo.input_money);
			return	MyTableInfo.input_money;
		}
		
		//桌子准备入局
		public	void	On_Table_MoneyInput(int init_input,int min_input,int max_input,int myamoney)
		{
			
			Common.Console.LogThread("On_Table_MoneyInput:"+init_input+","+ min_input+","+ max_input+","+myamoney);
		}
		
		//桌子准备入局
		public	void	On_Table_MoneyInput_Re(int err_code,string err_msg)
		{
			Common.Console.LogThread("On_Table_MoneyInput_Re:"+err_code+","+err_msg);
            // Only err_code 6 marks the player as standing and notifies the settlement mediator;
            // other codes are just logged.
            if (err_code == 6)
            {
                Common.Console.LogThread("On_Table_MoneyInput_Re ~~::  " + err_msg);
                MahjongGameProxy m_game_proxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
                m_game_proxy.IsStandUp = true;
                GameFacade.Instance.SendNotification("SettlementMediatorupdate button state", true);
            }
		}
		
		
		
		public	void	On_Site_Down(int site,int err_code,string err_msg)
		{
			Common.Console.LogThread("On_Site_Down:"+site+","+ err_msg);
		}
		
		
		public	void	On_Site_StandUp(int usite)
		{
			Common.Console.LogThread("On_Site_StandUp:"+usite);
            // Seat 0 is the display seat that getMyPlaySite's seat is looked up by, so it gets the
            // settlement view unless the game proxy is waiting; other seats only hide that
            // player's info.
            if (usite == 0)
            {
            	Common.GameProxy cGameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
                if(!cGameProxy.IsWaiting )
                	GameFacade.Instance.SendNotification("SettlementMediatorshow", false);
            }
            else
            {
				Common.Console.LogThread("~~~~~~On_Site_StandUp:~~~~~~"+usite);
				GameFacade.Instance.SendNotification("DeskPlayerInfoMediatorhide other info", usite);
            }
		}
		/// <summary>
		/// Sets InitTableComplete first so held-back client messages can flow even if the table or
		/// seat lookup below returns early.
		/// </summary>
		public	void	On_Flush_TableUserInfo(int tableid)
		{
			Common.Console.LogThread("On_Flush_TableUserInfo" + tableid.ToString() + "," + g_client.isreconn_game);
			InitTableComplete = true;
			m_gameTable = g_client.getGameTable(tableid);
			if (m_gameTable == null) return;

            GameClient.tableId = tableid;
            XDataMessage.tableId = tableid;
            m_tableSite = m_gameTable.GetTableSiteByDSite(0);
			if (m_tableSite == null) return;
			
			bool isNewTable = false;
			// pre_tableid is 0 after CloseTable, so the first refresh after leaving counts as a
			// new table.
			if(pre_tableid != m_gameTable.tableId)
			{
				pre_tableid = m_gameTable.tableId;
				isNewTable = true;
			}
			string tuinfo = m_gameTable.GetTableInfo();
			// The scene is re-initialised only for a new table or changed table info text; the
			// same table with identical info only logs.
			if (pre_userinfo_msg == null || !pre_userinfo_msg.Equals(tuinfo) || isNewTable==true)
			{
				pre_userinfo_msg = tuinfo;
                GameFacade.Instance.SendNotification("init scene");
			}
			else
			{
				Common.Console.LogThread("did not init scene");
				Common.Console.LogThread("pre_userinfo_msg : "+ pre_userinfo_msg);
				Common.Console.LogThread("c_uinfo : " + tuinfo);
				Common.Console.LogThread("changetonewtable : " + pre_userinfo_msg);
			}
			// The recovery loading view and mask are released only when isreconn_game is 0.
			if (g_client.isreconn_game == 0)
			{
				UILoading.Instance.Hide("recoverygame");
				UIMask.Instance.UnLock("recoverygame");
			}
		}
		
		/// <summary>
		/// CloseTable only resets change detection so the next refresh re-initialises the scene;
		/// this also drops the table and seat, making getMyPlaySite return null so seat-dependent
		/// actions stop sending.
		/// </summary>
		public static void ClearTable()
		{
			CloseTable();
			m_tableSite = null;
			m_gameTable = null;
		}
		
		public static void CloseTable()
		{
			pre_tableid = 0;
			pre_userinfo_msg = null;
		}
		
		public	void	BackToHall()
		{
			ClearTable();
		}

		public	void	On_Flush_TableUserMoney(int tableid)
		{
			Common.Console.LogThread("On_Flush_TableUserMoney:"+tableid);
			m_gameTable = g_client.getGameTable(tableid);
		}
		
		public	void	On_Flush_TableSite(int tableid,int usite,int fullinfo)
		{
			Common.Console.LogThread("On_Flush_TableSite:"+usite+","+usite+","+fullinfo);
		}

		
		public	void	On_TableWin_ToFront()
		{
			Common.Console.LogThread("On_TableWin_ToFront:");
		}
		//关闭桌子的窗口
		public	void	On_TableWinClose()
		{
			m_gameTable = null;
		}
		
		
		public	void	On_ExitTableByAlert(string notifymsg)
		{
			Common.Console.LogThread("On_ExitTableByAlert："+notifymsg);
		}
		
		public	void	On_WinGameRenwu(int wtype)
		{
		}
		
        /// <summary>
        /// The first character selects the type and the rest is the payload; an empty string is
        /// ignored, and letters not listed fall to default and are ignored.
        /// </summary>
        public void On_MessageFromClient(string datastr)
        {
            Common.Console.LogThread("On_MessageFromClient:---------" + datastr);
            if (datastr == null || datastr.Length == 0)
            {
                return;
            }
            char dataType = datastr[0];
            string dataVal = datastr.Substring(1);
            switch (dataType){
                case 'B':{
                    break;
                }
                case 'D':{
                    Common.Console.LogError("This D Commands");
                    break;
                }
                case 'X':{
                    break;
                }
                case 'F':
                    {
						Common.Console.LogThread(dataVal);
                        GameFacade.Instance.SendNotification("deal cards", dataVal);
                        break;
                    }
                case 'Z':{
                    GameFacade.Instance.SendNotification("update card", dataVal);
                    break;
                }
                case 'J':
                    {
                        GameFacade.Instance.SendNotification("card event", dataVal);
                        break;
                    }
                case 'K':
                    {
                        GameFacade.Instance.SendNotification("play card", dataVal);
                        break;
                    }
                case 'L':
                    {
                        GameFacade.Instance.SendNotification("show score", dataVal);
                        break;
                    }
                case 'V':
                    {
                        GameFacade.Instance.SendNotification("show hu", dataVal);
                        break;
                    }
                case 'Y':  
                    {
                        GameFacade.Instance.SendNotification("deal_y_commands", dataVal); 
                        break; 
                    }
                // The payload's first character is a second-level type; an '@' with nothing after
                // it throws on dataVal[0], which On_TableMsgEvent catches and logs.
                case '@':
                    {
                        char brDataType = dataVal[0];
						string brDataVal = dataVal.Substring(1);
                        switch (brDataType)
                        {
                            case 'D':
                                {
									GameFacade.Instance.SendNotification("restitution", dataVal);
                            		break; 
                            	}
                            case 'F':
                            	{
                               		GameFacade.Instance.SendNotification("jinhuabartask", brDataVal);
                             		  break; 
                                }
                            case 'I':
                                {
									GameFacade.Instance.SendNotification("dealjzdnumberioner", brDataVal);
                            		break; 
                            	}
							case 'X':
								{
									break; 
								}
							case 'J':
								{
									GameFacade.Instance.SendNotification("interestingplay", brDataVal); 
									break; 
								}
							case 'Z':
								{
									
									break; 
								}
							case 'G':
								{
									GameFacade.Instance.SendNotification("daguodi", brDataVal); 
									break; 
								}
							case 'Y':
								{
									break; 
								}
                                
                        }
                        break; 
                    }
                case 'H':  
                    {
                        GameFacade.Instance.SendNotification("deal h commands", dataVal);  
                        
                        break; 
                    }
                case 'I':  
                    {
                        GameFacade.Instance.SendNotification("deal_i_commands", dataVal);  
                        
                        break; 
                    }
                case 'G':  
                    {
                        GameFacade.Instance.SendNotification("get card", dataVal);  
                        break; 
                    }
                case 'P':  
                    {
                        GameFacade.Instance.SendNotification("deal_P_commands", dataVal);  
                        break; 
                    }
				case 'T':  
                    {
                        GameFacade.Instance.SendNotification("auto play state", dataVal);  
                        break; 
                    }
                default:
                    {
                        break;
                    }
            }
            
        }
		
		
		public void	CheckRecoveryGame()
		{
			if (dataMessages == null)
			{
				Common.Console.LogThread("CheckRecoveryGame:null");
			}

            GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");
			// Sends the live queue object, not a copy, to the "recoverygame" handler.
			GameFacade.Instance.SendNotification("recoverygame", dataMessages);
		}
		
		public void	On_ShowMatchAwardInfo()
		{
			MatchInfo curMatch = GameClient.GetCurMatchInfo();
			GameRoom croom = GameClient.GetCurGameRoom();
			// The current game is started only when the match's game count is still 0.
			if (curMatch.cur_gamecount == 0)
			{
				Common.GameProxy task = GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
				task.CurGame.Start();
			}
		}
	}
	
}
