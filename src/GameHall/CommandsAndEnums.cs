/*
 * Holds the string keys for commands and notifications across login, lobby views, account pages,
 * in-game play, platform calls and payments, plus small enums for download status, room type, game
 * type and gender. The keys carry meaning only through their exact text. Any code that dispatches
 * on them must compare the same string, and two constants with equal text act as one key. The
 * enums take their numbers from declaration order unless a value is given, so the order of members
 * is part of their meaning.
 */
namespace GameHall
{
	/// <summary>
	/// Every member is a const string, so its value is copied into each assembly that uses it at
	/// compile time, and changing a value means rebuilding those callers too. Values differ in case
	/// and separators: some use spaces, some underscores, some run the words together. A match must
	/// reproduce the exact text, which is why callers should use the constant rather than retype
	/// the literal.
	/// </summary>
	public static class Commands
	{
		public const string STARTUP					        = "startup";                            // 启动游戏
		public const string CHECK_VERSION			        = "check version";                      // UpdateVersionCommand.cs  检查版本更新
		public const string LOAD_ASSETS				        = "load assets";                        // 加载Assets
		public const string LOGIN					        = "login";                              // 登录大厅
		public const string ENTER_LOBBY				        = "enter lobby";                        // 进入大厅
		public const string SAVE_PLAYER_INFO		        = "save player information";            // 保存玩家信息
		public const string SAVE_GAME_KEY			        = "save game key";                      // 保存游戏键值

        /// <summary>
        /// This text is distinct from USETECENTQQTOLOGIN on the next line, so the two are separate
        /// keys even though both concern QQ login.
        /// </summary>
        public const string QQ_LOGIN_AUTH = "qq login auth";
		public const string USETECENTQQTOLOGIN               = "use tecent qq to login";             // 使用qq登录
        public const string FAST_LOGIN                      ="fast_login";
        public const string ELTENO_LOGIN = "elteno login";
        public const string WECHATLOGIN = "wechatlogin";                // 微信登录
        public const string OPENWECHATAUTH = "openwechatauth";          // http收到微信认证回包通知  string只有一个参数，认证code
        public const string GAMECONFIG = "gameconfig";                  // 游戏设置
        public const string OPEN_MESSAGE			        = "open msg";                           // 消息须知
		public const string OPEN_HELP				        = "open help";                          // 帮助页面
		public const string OPEN_BUG				        = "open bug";                           // 报告BUG
		public const string OPEN_GIFT				        = "open gift";                          // 礼包
		public const string OPEN_RECHARGE			        = "open recharge";                      // 充值
		public const string OPEN_SETTING			        = "open setting";                       //设置
        public const string ADD_GOLD = "add gold";
        public const string TASK_HELP = "task help";//任务提交弹框
        public const string QUICK_START = "quick start";
        public const string LOGINMATCH = "login match";
		public const string OPEN_BAG				        = "open bag";                           //打开背包
		public const string OPEN_STORE				        = "open store";                         //打开商城
		public const string OPEN_TASK				        = "open task";                          // 任务系统
		public const string OPEN_TICKET				        = "open ticket";                        //点卷中心
		public const string OPEN_USERINFO			        = "open user info";                     // 打开玩家信息
		public const string OPEN_SET_VOICE			        = "open set voice";                     // 设置声音界面
		public const string LEAVE_LOBBY				        = "leave lobby";                        // 离开大厅界面
		/// <summary>
		/// Unlike most neighbours this value is mixed case with an underscore, so a case-sensitive
		/// comparison against "rotateview_portraittype" would not match.
		/// </summary>
		public const string ROTATE_VIEW_PORTRAIT			= "RotateView_PortraitType";            // 强制竖屏
		public const string OPNE_CHANGE_PASSWORD			= "open change password";               // 打开修改密码
		/// <summary>
		/// The value says "open set city" while the name says address, and it differs from
		/// SET_ADDRESS ("set address"), so these are two separate keys.
		/// </summary>
		public const string OPEN_SET_ADDRESS				= "open set city";                      // 打开修改地区
		public const string OPEN_IDVERIFICATION 			= "open id verification";               // 打开身份验证
		public const string OPEN_CHANGE_NAME				= "open change name";                   // 打开修改昵称
        public const string OPEN_CHANGE_HEAD = "open change head";                  //打开修改头像
        /// <summary>
        /// Differs in text from OPNE_CHANGE_PASSWORD ("change password" vs "open change password"),
        /// so the two are separate keys despite sharing an existing comment; the same holds for
        /// CHANGE_NAME and GET_PASSWORD below.
        /// </summary>
        public const string CHANGE_PASSWORD 				= "change password";                    // 打开修改密码
		public const string CHANGE_NAME 					= "change name";                        // 打开修改昵称
		public const string CONFIRM_ID						= "confirm id";                         // 打开解绑id
		public const string OPEN_GET_PASSWORD				= "open get password";                  // 打开找回密码
		public const string GET_PASSWORD					= "get password";                       // 打开找回密码
		public const string SET_ADDRESS						= "set address";                        // 设置地区
		public const string BINDING_NUM						= "binding num";                        // 绑定手机
		public const string SEND_BINDING_CODE				= "send binding code";                  // 发送绑定验证码
		public const string SEND_UNBINDING_CODE 			= "send unbinding code";                // 发送解绑验证码
        public const string UNBINDING_NUM = "unbinding num";                        // 解绑手机
        public const string GET_PASSWORD_CODE 				= "get password code";                  // 发送找回密码验证码
		public const string CONFIRM_CODE					= "confirm code";                       // 确认验证码
        public const string OPEN_LOG = "open_log";                             // 打开反馈界面

		public const string UPDATE_ROLE_INFO			    = "update role info";                  // 更新角色基本信息（用快速登录时）

		public const string DEALlOBBYMESSAGEBOX             = "deal lobby messagebox";
		public const string DEALAUTOTWEENALERT			    = "deal auto tween alert";

		public const string ENTER_GAME                      = "enter game";
        public const string SET_BANKER                      = "set banker";
        public const string OPEN_DOOR_FINISH                = "open door finish";                 // 入场动画完成，显示玩家信息
        public const string SELECT_GAME                     = "select game";                      // 选择游戏类型
        public const string INIT_SCENE                      = "init scene";
        public const string OPEN_FUNNY_VIEW                 = "open funny view";                  // 打开互动界面
        public const string CONTINUE                        = "continue";                         // 游戏牌局继续
        public const string RESTITUTION                     = "restitution";                      // 游戏牌局处于继续状态
        public const string BACK_LOBBY                      = "back lobby";                       // 返回大厅
        public const string AUTO_PLAY_STATE                 = "auto play state";
        public const string GAME_END                        = "game end";
        public const string DESTORY_GAME_ASSETS             = "destory game assets";
        /// <summary>
        /// The first letter is capitalised, and keys are compared as written, so "get the rewards"
        /// would be a different value.
        /// </summary>
        public const string GET_THE_REWARDS                 = "Get the rewards";
		public const string EXIT_WHEEL_SIGN_UP              = "exit wheel sign up";
        public const string EXIT_MATCH_WAIT                 = "exit match wait";
		/// <summary>
		/// START_GIVE_CARDS ("start give cards") and DEAL_CARDS ("deal cards") further down have
		/// different text, so they are separate keys even though both are about dealing.
		/// </summary>
		public const string START_GIVE_CARDS				= "start give cards";                  // jzd 游戏发牌
		public const string UPDATE_PALY_TIME				= "update play time";                 // jzd 匹配计时间
		public const string START_MATCH_SIGNUP				= "start match singup";               // jzd 匹配报名
		public const string QUICK_START_WAITING				= "quick start waiting";              // jzd 等待匹配
        public const string PLAY_CARD = "play card";                                  //jzd 出牌提示
        public const string GET_CARD = "get card";                       // JzdCommand 拿牌通知
        public const string CARD_EVENT = "card event";                                //jzd 牌物事件
        public const string HELP_TING = "help ting";                                  //jzd 报听
        public const string UPDATE_CARD = "update card";                              //jzd 刷新牌列表
        public const string SHOW_HU = "show hu";                                      //jzd 显示
        public const string SHOW_SCORE = "show score";      
        public const string WAIT_PEOPLE = "wait people";                              //jzd 显示
        public const string DEAL_CARDS = "deal cards";  //jzd 玩家发牌
        public const string INITWHEELDATA = "InitWheelData";
        public const string CLOSEALLUIEXCEPTLOBBY = "close all ui except lobby";
        public const string EXITAPPLICATION = "exit application";

        public const string OPENANDROIDSCANER                 = "open android scaner";
        public const string OPENPHOTO = "open photo";
        /// <summary>
        /// The value is mixed case, so only the exact text "call Phone num" matches.
        /// </summary>
        public const string CALLPHONENUMBER = "call Phone num";
        public const string SETOPENSDKLODING = "set opensdk loding";
        public const string OPERNETWORKDELAY = "oper network delay";
        public const string OPENWECHATSHARE = "open wechat share";
        public const string OPENWECHATSHARETOFRIEND = "open wechat share to friend";
        public const string OPENWECHATSHARERESULT = "open wechat share result";
        public const string OPENRELOGIN = "openrelogin";
        public const string OPENSAVEIMAGETOGALLERY = "opensaveimagetogallery";
        public const string OPENLUCKYBOX = "openluckybox";
        public const string OPENWXPAY = "openwxpay";
        public const string OPENUPMPPAY = "openupmppay";
        public const string OPENALIPAY = "openalipay";
        public const string OPENGETAWARD = "opengetaward";
        public const string OPENPHONEBILLMATCH = "openphonebillmatch";
        public const string OPENSHARECODETOFRIEND = "opensharecodetofriend";
        public const string OPENSHARECODETOCIRCLE = "opensharecodetocircle";
        public const string OPENSENDSMSTOFRIENDS = "open send sms to friends";
        public const string GETANDROIDBATTERY = "getandroidbattery";

        public const string IN_APP_PHURCHASE                = "in app phurchase";
        public const string IN_APP_ALIPAY = "in app alipay";

        public const string JINHUABARGAMECONTINUE = "jinhuabargamecontinue";        // 炸金花初始化牌桌后，继续游戏
        public const string JINHUABARTASK = "jinhuabartask";
        /// <summary>
        /// This shares the value "daguodi" with SHOWHANDDAGUODI, so wherever commands are keyed by
        /// string the two name one and the same entry; for example, a Dictionary&lt;string, ...&gt;
        /// keyed by these values can hold only one of them.
        /// </summary>
        public const string JINHUABARDAGUODI = "daguodi";
        public const string RECOVERYGAME = "recoverygame";
        public const string EMPTYTABLE = "emptytable";
        public const string TAKEINCALLBACK = "takeincallback";
        public const string NETWORK = "newwork";
        public const string NETDELAYNOTIFY = "netdelaynotify";
        public const string RECONNECTBACK = "reconnectbackcall";
		public const string LUCKBOXCALLBACK = "luckboxcallback";
		public const string LUCKBOXCRABCALLBACK = "luckboxcrabcallback";
		public const string INTERSTINGTRANSLATE = "interstingtranslate";
        public const string INTERESTINGPLAY = "interestingplay";
        public const string DISCONNECT = "disconnect";
		public const string GAMEINGBACKLOGIN = "gameingbacklogin";
        public const string EXITGAMETABLE = "exitgametable";

        /// <summary>
        /// Separators vary within this group: DEALHCOMMANDS uses spaces, while the next three use
        /// underscores and DEAL_P_COMMANDS keeps an uppercase P in its value.
        /// </summary>
        public const string DEALHCOMMANDS = "deal h commands";
        public const string DEAL_I_COMMANDS = "deal_i_commands";
        public const string DEAL_Y_COMMANDS = "deal_y_commands";
        public const string DEAL_P_COMMANDS = "deal_P_commands";
        public const string DEALJZDNUMBERIONE = "dealjzdnumberioner";
        public const string SHOWHANDGAMECONTINUE = "showhandgamecontinue";
        /// <summary>
        /// Same text as JINHUABARDAGUODI, so the two constants are interchangeable as keys.
        /// </summary>
        public const string SHOWHANDDAGUODI = "daguodi";

        public const string DESTORYGAMERERERESOURCE = "destorygamereresource";
        public const string RESOURCELOADCOMPLETE = "resourceloadcoplete";
        public const string STOPINPUTMNG = "stopinputmng";

        public const string USERRECALL = "userrecall";
        public const string TOPPRICEMATCH = "toppricematch";
        public const string TOPPRICEMATCHGIVEUPMASK = "top price match giveup mask";

		public const string UPDATE_CHAMPIONSHIP_STATE = "update championship state";
		
		public const string SAVEPICTURETODESKTOP = "save picture to desktop";       // 将redBitmap保存到桌面
        public const string SAVEPICTURETOCLIPBOARD = "save picture to clipboard";        // 将SAVEPICTURETODESKTOP读取到System.Drawing.Bitmap然后保存然后clipboard中

        public const string STARTUPDATEGAMEASSETS = "startupdategameassets";

        public const string SHOWSHAREGETAWARD = "show share get award";//http回包显示分享领取金豆
        public const string SHAREREQUESTAWARD = "share request award";
    }

    /// <summary>
    /// 可下载(downloadable)资源（asset bundle）的状态
    /// </summary>
    public enum DownloadableResourcesStatus
    {
        /// <summary>
        /// Implicit numbering makes None 0, Pause 1, Downloading 2, Done 3 and Instantiated 4, so
        /// an uninitialised field of this type reads as None.
        /// </summary>
        None,       /// 进程不存在
        Pause,      /// 暂停中
        Downloading,/// 正在下载
        Done,       /// 下载完成
        Instantiated,//已实例化
    }

    /// <summary>
    /// Values run from 0 to 8 in declaration order, and the numbers in the trailing comments match
    /// the first six, Normal 0 through Friend 5.
    /// </summary>
    public enum GameRoomType
    {
        Normal,    //0  叫分场
        Speed,     //1  加速场
        ZLS,       //2       作乱僧
        INVITEGAME,//3    邀请场
        Championship,//4    冠军赛,
        Friend,       //5    好友房,

        // 以下是斗地主
        Computer, //游戏机器人
        /// <summary>
        /// Games follows Computer (6), so it is 7 and KD is 8; inserting or reordering any member
        /// above shifts every later value and changes what a stored integer means.
        /// </summary>
        Games,    //锦标赛
        KD,
    }

    /// <summary>
    /// 游戏的种类
    /// </summary>
    public enum GameType
    {
        /// <summary>
        /// MJFour is 0, the default value, and MJTwo is 1.
        /// </summary>
        MJFour,         //四麻
        MJTwo,          //二麻
    }

    /// <summary>
    /// Here None is 0 and Male is 1, unlike PersonSex in the same namespace where Man is 0, so
    /// casting an int meant for one type into the other shifts the meaning by one.
    /// </summary>
    public enum Gender
    {
        None,
        Male,
        Female,
    }
}
