namespace GameHall
{
	/// <summary>
	/// UILib.CSV读取转为Enums枚举对照类型
	/// 避免使用字符串查找可能造成的错误 - 字符串的比较要远远慢于uint
	/// </summary>
	public enum UILib : uint
	{
		// 基础模块窗口
		Login									=50000001,   // 登录
		Lobby									=50000002,   // 大厅
		Alert									=50000003,   // alert
		Account									=50000004,   // 我的账户
		QA										=50000005,   // 问题反馈
		MsgActivity								=50000006,   // 消息系统
		UserInfo								=50000007,   // 玩家信息
		ChangePassword							=50000008,   // 修改密码
		ScoreBoardView							=50000009,   // 积分榜
		SetVoice								=50000010,   // 设置声音界面
		BackPack								=50000011,   // 背包
		SafeBox									=50000012,   // 银行
		IDVerification							=50000013,   // 身份验证
		Store									=50000014,   // 商店
		GetPassworld							=50000015,   // 找回密码
		ChangeName								=50000016,   // 修改昵称
		BindingNum								=50000017,   // 绑定手机
		SetAddress								=50000018,   // 设置地区
		Mall									=50000019,   // 商城

		// 游戏模块窗口
		GameLoading								=50000020,	 // 游戏加载界面
		GameMenu								=50000021,	 // 游戏菜单界面

		Desk									=50000022,
		PlayerInfo								=50000023,
		SetBanker								=50000024,
		HandCard								=50000025,

		RoomType								=50000026,	 // 选择房间界面
		HeadPortrait							=50000027,	 // 头像界面
		Interesting								=50000028,	 // 互动界面
		Settlement								=50000029,	 // 结算界面
		TicketsView								=50000030,	 // 兑换券界面

		Task									=50000031,   // 任务系统
		Flicking                                =50000032,   // 输入框  
        
        LuckBox                                 =50000033,      // 幸运宝箱
        Help                                    =50000034,      // 帮助界面
        GetAward                                =50000035,      //领取奖励界面

        WheelToSignUp                           =50000036,      // 玩转大转盘
		/// <summary>
		/// 50000037 is not used between WheelToSignUp and ZLS.
		/// </summary>
		ZLS										=50000038,		// 天珠总管
		RANK                                    =50000039,      // 排行榜
        
        Log                                     =50000040,     // log 上传日志
        UserRecall                              =50000041,     // 是否拥有召回码
		Record                                  =50000042,     // 历史记录
        TopPriceMatchSignUp						=50000043,     // 最高限价赛报名界面
		ChampinShipRanking						=50000044,     // 冠军赛排行
		ChampinShipUI							=50000045,     // 冠军赛进度
        LuckyCard                               =50000046,      // 幸运牌盒

		// 炸金花
		JinHuaBarGameMenu						=52000001,
		JinHuaBarDesk							=52000002,
		JinHuaBarGameUi							=52000003,   // 游戏界面
		JinHuaBarTipUi							=52000004,   // 游戏提示界面

		// 斗地主
		DdzDesk									=53000001,	// 【 斗地主】点击房间，弹出桌子界面（ 斗地主 )
		DdzPoker								=53000002,
        Ddzmenu                                 =53000003,
        DdzSettlement                           =53000004,
        Handpoker                               =53000005//手牌光效
	}

	/// <summary>
	/// UI窗口ID
	/// 每个界面都可以有一个Console，npc，地图，焦点等，在stats栓获取相应控制数据
	/// stats.atk = 100;
	/// stats.def = 100;
	/// </summary>
	public enum WindowId
	{
		/// 进入游戏列表
		ConsoleGameInfo,
		/// 点击玩家模型
		ConsoleUserInfo,
		/// 下载列表
		DownloadList,
		/// 游戏主界面，点击更多后 以uiwindow形式打开
		ConsoleMain,
		/// 点击stats按键，打开状态界面 
		Stats,
		/// 窗口ID计数
		Last
	}
}
