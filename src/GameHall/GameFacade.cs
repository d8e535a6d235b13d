/*
 * Builds the application's single PureMVC facade. A static constructor creates the one instance,
 * and the base Facade constructor then calls the three Initialize overrides below in a fixed
 * order: proxies (model), then commands keyed by notification name (controller), then mediators
 * (view). Startup then runs global setup and sends the "startup" notification, which the
 * controller table maps to StartupCommand to begin the rest of the flow. Parts of the program
 * reach each other only through these registrations and notification names, so a string registered
 * here must match exactly the string a sender uses. The public string constants are shared with
 * other classes.
 */
using PureMVC.Patterns;
using Common;
using UnityEngine;

namespace GameHall
{
	/// <summary>
	/// Facade subclass whose overrides fill the model, controller and view registries; all of its
	/// registration work happens inside the base constructor, not in its own constructor body.
	/// </summary>
	public class GameFacade : Facade
	{
		/// <summary>
		/// Plain public string constants; nothing in this class reads them. Changing a value
		/// changes every place that uses the constant, so a notification name built from it would
		/// no longer match one spelled out literally elsewhere.
		/// </summary>
		public const string LOAD_SUFFIX = "load";
		public const string SHOW_SUFFIX = "show";
		public const string HIDE_SUFFIX = "hide";
		public const string SET_SUFFIX = "set";
		public const string PLAY_SUFFIX = "play";
		public const string CLEAR_SUFFIX = "clear";
		public const string UPDATE_METHOD_SUFFIX = "update";
		public const string STOP_METHOD_SUFFIX = "stop";
		public const string AUTO_METHOD_SUFFIX = "automatic play";
		public const string RESTITUTION_SUFFIX = "restitution";
		public const string BOUNCE_SUFFIX = "BouncePage";
		/// <summary>
		/// These three values begin with a space, unlike the suffixes above, so appending one to a
		/// name yields a separate word (for example "player" + INFO_SUFFIX gives "player info").
		/// </summary>
		public const string INFO_SUFFIX = " info";
		public const string NUM_SUFFIX = " num";
		public const string CARD_SUFFIX = " card";
		public const string DESTORY = "destroy";
		/// <summary>
		/// Aliases another constant rather than holding its own text; because both are const, the
		/// compiler copies the value into this field, so the two always agree.
		/// </summary>
		public const string GAMECONTINUENOTE = Commands.JINHUABARGAMECONTINUE;

		// Constructors
		static GameFacade()
		{
			// Runs once, before Instance is first read, so the facade and all its proxies,
			// commands and mediators exist by then. The new object is stored in m_instance, the
			// shared static field inherited from Facade.
			m_instance = new GameFacade();
		}

		/// <summary>
		/// The body is empty on purpose: the base Facade constructor calls InitializeModel,
		/// InitializeController and InitializeView, which are the overrides in this class.
		/// </summary>
		public GameFacade ( )
		{

		}

		/// <summary>
		/// Casts the inherited m_instance back to GameFacade with "as", which gives null rather
		/// than throwing if the field holds some other facade type.
		/// </summary>
		public static GameFacade Instance
		{
			get
			{
				return m_instance as GameFacade;
			}
		}
		/// <summary>
		/// The base constructor runs the model step first, so every proxy here is registered and
		/// can be fetched by name before any command or mediator is registered.
		/// </summary>
		protected override void InitializeModel ()
		{
			// Sets up the model registry that the RegisterProxy calls below write into, so it has
			// to run before them.
			base.InitializeModel ();
			// Proxies are stored by their proxy name. If two proxies reported the same name, the
			// later registration would replace the earlier one, so the order of this list can
			// matter.
			RegisterProxy( new GameProxy() );
			RegisterProxy( new MahjongGameProxy() );
			RegisterProxy( new HttpProxy() );
			RegisterProxy(new PlayerProxy());
			RegisterProxy(new BackPackProxy());
			RegisterProxy(new SafeBoxProxy());
			RegisterProxy (new AccountProxy());
			RegisterProxy (new StoreProxy());
			RegisterProxy (new AddressProxy());
			RegisterProxy (new ShopLandMarkProxy());
			RegisterProxy (new QAProxy());
			RegisterProxy (new MsgProxy());
			RegisterProxy (new AlertProxy());
			RegisterProxy (new MallProxy());
			RegisterProxy (new LogProxy());
			RegisterProxy( new BankerProxy());
			RegisterProxy( new RoomProxy());
			RegisterProxy( new HeadPortraitProxy());
			RegisterProxy( new ActionScriptProxy());
			RegisterProxy( new InterestingProxy());
			RegisterProxy( new TicketsProxy());
			RegisterProxy( new TaskProxy());
			RegisterProxy( new FlickingProxy());
			RegisterProxy ( new ChangeNameProxy());
			RegisterProxy ( new ChangePasswordproxy());
			RegisterProxy ( new LuckBoxProxy());
			RegisterProxy(new AwardProxy());
			RegisterProxy(new WheelToSignUpProxy());
			RegisterProxy(new ShareProxy());
			// Proxies for the individual game variants come from their own namespaces and share
			// the same registry as the hall proxies.
			RegisterProxy(new JinHuaBar.JinHuaBarPlayerGameStateProxy());
			RegisterProxy(new JinHuaBar.JinHuaBarSettlementOfAccountsProxy());
			RegisterProxy(new Showhand.ShowhandPlayerGameStateProxy());
			RegisterProxy(new Showhand.ShowhandSettlementOfAccountsProxy());
			RegisterProxy (new DdzBar.DdzDeskProxy ());
			RegisterProxy (new JzdBar.JzdDeskProxy ());
			RegisterProxy (new UserRecallProxy ());
			RegisterProxy (new TopPriceMatchProxy ());
			// LoginProxy is registered last in the model step, yet it still comes before every
			// command and mediator.
			RegisterProxy(new LoginProxy());
		}
		/// <summary>
		/// Each call binds a notification name to a command type. When that name is sent, the
		/// framework creates a fresh instance of the type and executes it, so a command keeps no
		/// state between notifications.
		/// </summary>
		protected override void InitializeController ()
		{
			// Sets up the controller that the RegisterCommand calls below add to, so it has to run
			// first.
			base.InitializeController ();
			// This key must equal the string that Startup sends at its end; otherwise
			// StartupCommand never runs and the app stops after setup.
			RegisterCommand("startup",typeof(StartupCommand));
			RegisterCommand("check version",typeof(CheckVersionCmd));
			RegisterCommand("load assets",typeof(LoadAssetsCmd));
			RegisterCommand("login",typeof(LoginCmd));
			RegisterCommand("gameconfig",typeof(GameConfigCmd));
			RegisterCommand("save player information",typeof(SavePlayerInfoCmd));
			RegisterCommand("elteno login",typeof(ElteNoLoginCmd));
			RegisterCommand("qq login auth",typeof(QQLoginCmd));
			RegisterCommand ("use tecent qq to login",typeof(UseTecentQQToLoginCmd));
			RegisterCommand ("wechatlogin",typeof(OpenWxLoginCmd));
            RegisterCommand("openwechatauth", typeof(OpenWechatAuthCmd));
			RegisterCommand ("open get password",typeof(OpenGetPasswordCmd));
			RegisterCommand ("get password code",typeof(GetPasswordCodeCmd));
			RegisterCommand ("get password",typeof(GetPasswordCmd));
			RegisterCommand ("confirm code",typeof(ConfirmCodeCmd));
			RegisterCommand("enter lobby",typeof(EnterLobbyCmd));
			RegisterCommand("open_log",typeof(OpenLogCmd));
			RegisterCommand("open msg",typeof(OpenMsgCmd));
			RegisterCommand("open help",typeof(OpenHelpCmd));
			RegisterCommand("open bug",typeof(OpenBugCmd));
			RegisterCommand("open gift",typeof(OpenGiftCmd));
			RegisterCommand("open recharge",typeof(OpenRechargeCmd));
			RegisterCommand("open setting",typeof(OpenSettingCmd));
			RegisterCommand("add gold",typeof(BuyGoldCmd));
			RegisterCommand("task help",typeof(TaskHelpCmd));
			RegisterCommand("quick start",typeof(QuickStartCmd));
			RegisterCommand("open bag",typeof(OpenBagCmd));
			RegisterCommand("open store",typeof(OpenStoreCmd));
			RegisterCommand("open task",typeof(OpenTaskCmd));
			RegisterCommand("open ticket",typeof(OpenTicketCmd));
			RegisterCommand("open user info",typeof(OpenUserInfoCmd));
			RegisterCommand("open set voice",typeof(OpenSetVoiceCmd));
			RegisterCommand("leave lobby",typeof(LeaveLobbyCmd));
			RegisterCommand("open change password",typeof(OpenChangePassworCmd));
			RegisterCommand("change password",typeof(ChangePasswordCmd));
			RegisterCommand("open set city",typeof(OpenSetAddressCmd));
			RegisterCommand("open id verification",typeof(OpenIDVerificationCmd));
			RegisterCommand("confirm id",typeof(ConfirmIDCmd));
			RegisterCommand("open change name",typeof(OpenChangeNameCmd));
			RegisterCommand("change name",typeof(ChangeNameCmd));
			RegisterCommand("send binding code",typeof(SendBindingCodeCmd));
			RegisterCommand("binding num",typeof(BindingNumCmd));
			RegisterCommand("send unbinding code",typeof(SendUnbindingCodeCmd));
			RegisterCommand("unbinding num",typeof(UnBindingNumCmd));
			RegisterCommand("set address",typeof(SetAddressCmd));
			RegisterCommand("set banker",typeof(SetBankerCmd));
			// Keys are compared as exact, case-sensitive strings, so senders must repeat the
			// capitals and spaces used here ("Get the rewards", "InitWheelData").
			RegisterCommand("Get the rewards",typeof(GetTherewardsCmd));
			RegisterCommand("update role info",typeof(UpdateRoleInfoCmd));
			RegisterCommand("deal lobby messagebox",typeof(AlertCmd));
			RegisterCommand("deal auto tween alert",typeof(AlertTweenCmd));
			RegisterCommand("enter game",typeof(EnterGameCmd));
			RegisterCommand("quick start waiting",typeof(StartWaitingCmd));
			RegisterCommand("open door finish", typeof(OpenFinishCmd));
			RegisterCommand("play card",typeof(PlayCardCmd));
			RegisterCommand("get card",typeof(GetCardCmd));
			RegisterCommand("card event",typeof(CardEventCmd));
			RegisterCommand("help ting",typeof(HelpTingMsgCmd));
			RegisterCommand("update card",typeof(UpdateCardCmd));
			RegisterCommand("show hu", typeof(HuPaiCmd));
			RegisterCommand("show score", typeof(ShowScoreCmd));
			RegisterCommand("wait people", typeof(WaitPeopleCmd));
			RegisterCommand("select game", typeof(SelectGameCmd));
			RegisterCommand("init scene", typeof(InitSceneCmd));
			RegisterCommand("open funny view", typeof(OpenFunnyCmd));
			RegisterCommand("continue", typeof(ContinueCmd));
			RegisterCommand ("restitution", typeof(RestitutionCmd));
			RegisterCommand ("back lobby", typeof(BackLobbyCmd));
			RegisterCommand("auto play state", typeof(AutoPlayStateCmd));
			RegisterCommand("game end", typeof(GameEndCmd));
			RegisterCommand ("destory game assets",typeof (DestoryGameAssetsCmd));
			RegisterCommand("exit wheel sign up",typeof(ExitWheelSignUpCmd));
			RegisterCommand("deal cards",typeof(DealCardsCmd));
			RegisterCommand("InitWheelData",typeof(InitWheelDataCmd));
			RegisterCommand("exit match wait",typeof(ExitMatchCmd));
            // Names in this table mix spaces, underscores and run-together words, so the
            // registered spelling is the only reliable source for a sender.
            RegisterCommand("disconnect", typeof(DisconnectCmd));
			RegisterCommand ("start give cards", typeof(StartEffectFinishCmd));
			RegisterCommand("update play time", typeof(UpdatePlayTimeCmd));
			RegisterCommand("getandroidbattery", typeof (Getbatterycmd));
			RegisterCommand("in app phurchase", typeof(InAppPhurchaseCmd));
			RegisterCommand("in app alipay", typeof(InAppAlipayCmd));
			RegisterCommand("start match singup", typeof(Mahjong.MatchSignUpCmd));
			RegisterCommand ("close all ui except lobby", typeof(HideAllUiCmd));
			RegisterCommand ("exit application", typeof(ExitGameCmd));
            RegisterCommand("open android scaner", typeof(OpenScanerCmd));
            RegisterCommand("open photo", typeof(OpenPhotoCmd));
			RegisterCommand ("call Phone num", typeof(CallPhoneCmd));
			RegisterCommand ("set opensdk loding", typeof(SetOpenSdkLodingCmd));
			RegisterCommand ("oper network delay", typeof(NetWorkDelayCmd));
			RegisterCommand ("openrelogin", typeof(OpenReLoginCmd));
            RegisterCommand("open wechat share", typeof(OpenWxShareCmd));
			RegisterCommand("open wechat share to friend", typeof(OpenWxShareToFriend));
			RegisterCommand("fast_login", typeof(FastLoginCmd));
			RegisterCommand("open wechat share result", typeof(OpenWxShareResultCmd));
			RegisterCommand("opensaveimagetogallery", typeof(OpenSaveImageToGalleryCmd));
			RegisterCommand("openluckybox", typeof(LuckBoxCmd));
			RegisterCommand ("openwxpay", typeof(OpenWxPayCmd));
			RegisterCommand ("openupmppay", typeof(OpenUpmpPayCmd));
			RegisterCommand ("openalipay", typeof(OpenAlipayCmd));
			RegisterCommand ("opengetaward", typeof(OpenAwardCmd));
			RegisterCommand ("openphonebillmatch", typeof(OpenPhoneBillmatchCmd));
			RegisterCommand ("opensharecodetocircle", typeof(OpenShareCodeToCircle));
			RegisterCommand ("opensharecodetofriend", typeof(OpenShareCodeToFriendCmd));
			RegisterCommand ("open send sms to friends", typeof(OpenSendSmsToFriends));
			RegisterCommand ("jinhuabargamecontinue", typeof (JinHuaBar.JinHuaBarGameContinue));
			RegisterCommand ("jinhuabartask", typeof (JinHuaBar.JinHuaBarTaskCmd));
			RegisterCommand ("daguodi", typeof(JinHuaBar.JinHuaBarDaGuoDiCmd));
			RegisterCommand ("recoverygame", typeof(RecoveryGameCmd));
			RegisterCommand ("emptytable", typeof(EmptyTableCmd));
			RegisterCommand ("takeincallback", typeof(GameTakeInCmd));
			RegisterCommand ("newwork", typeof(NetWorkCmd));
			RegisterCommand ("netdelaynotify", typeof(NetDelayNotifyCmd));
			RegisterCommand ("reconnectbackcall", typeof(ReconnectBackCmd));
			RegisterCommand ("luckboxcallback", typeof(LuckBoxCallBackCmd));
			RegisterCommand ("luckboxcrabcallback", typeof(LuckBoxCrabCallBackCmd));
			RegisterCommand ("interstingtranslate", typeof(InterestingTranslateCmd));
			RegisterCommand ("interestingplay", typeof(InterestingCmd));
			RegisterCommand ("gameingbacklogin", typeof(BackLoginCmd));
			RegisterCommand ("exitgametable", typeof(ExitGameTableCmd));
			// The four DdzBar entries do not share one separator style: the first uses spaces and
			// the rest use underscores, one of them with a capital P.
			RegisterCommand ("deal h commands", typeof(DdzBar.DealHCommands));
			RegisterCommand ("deal_i_commands",typeof(DdzBar.DealICommands));
			RegisterCommand ("deal_y_commands",typeof(DdzBar.DealYCommands));
			RegisterCommand ("deal_P_commands",typeof(DdzBar.DealPCommands));
			RegisterCommand ("dealjzdnumberioner",typeof(JzdBar.JzdNumberOneCmd));
			RegisterCommand ("showhandgamecontinue", typeof(Showhand.ShowhandGameContinue));
			RegisterCommand ("destorygamereresource", typeof(DestoryGameResourceCmd));
			RegisterCommand ("resourceloadcoplete", typeof(ResourceLoadCompleteCmd));
			RegisterCommand ("userrecall", typeof(UserRecallCmd));
			RegisterCommand ("toppricematch", typeof(TopPriceMatchCmd));
			RegisterCommand ("update championship state", typeof(UpdateMatchStateCmd));
			RegisterCommand ("top price match giveup mask", typeof(TopPriceMatchGiveUpMaskCmd));
			RegisterCommand ("save picture to desktop",typeof(SavePictureToDesktopCmd));
			RegisterCommand ("save picture to clipboard",typeof(SavePictureToClipboardCmd));
			RegisterCommand ("startupdategameassets",typeof(UpdateGameAssetCmd));
			RegisterCommand ("show share get award", typeof (ShareGetAwardCmd));
			RegisterCommand ("share request award", typeof (ShareRequestGetAwardCmd));
		}
		/// <summary>
		/// The view step runs last, after every proxy and command exists. When a mediator is
		/// registered, the framework subscribes it to the notifications it declares interest in.
		/// </summary>
		protected override void InitializeView ()
		{
			// Sets up the view registry and observer lists that RegisterMediator fills, so it has
			// to run before the calls below.
			base.InitializeView ();
			RegisterMediator (new LoginMediator ());
			RegisterMediator (new LoadingMediator ());
			RegisterMediator (new LobbyMediator ());
			RegisterMediator (new QAMediator ());
			RegisterMediator (new AlertMediator ());
			RegisterMediator (new AccountMediator ());
			RegisterMediator (new MsgMediator ());
			RegisterMediator (new UserInfoMediator ());
			RegisterMediator (new ChangePasswordMediator ());
			RegisterMediator (new SetVoiceMediator ());
			RegisterMediator (new BackPackMediator ());
			RegisterMediator (new SafeBoxMediator ());
			RegisterMediator (new IDVerificationMediator ());
			RegisterMediator (new StoreMediator ());
			RegisterMediator (new GetPasswordMediator ());
			RegisterMediator (new ChangeNameMediator());
			RegisterMediator (new BindingNumMediator());
			RegisterMediator (new MallMediator ());
			RegisterMediator (new SetAddressMediator ());
			RegisterMediator (new GameLoadingMediator());
			RegisterMediator (new GameMenuMediator ());
			RegisterMediator (new DeskMediator ());
			RegisterMediator (new DeskPlayerInfoMediator());
			RegisterMediator (new SetBankerMediator());
			RegisterMediator (new HandCardMediator());
			RegisterMediator (new RoomMediator());
			RegisterMediator (new LogMediator());
			RegisterMediator (new HeadPortraitMediator());
			RegisterMediator (new InterestingMediator());
			RegisterMediator (new SettlementMediator());
			RegisterMediator (new TicketsMediator());
			RegisterMediator (new TaskMediator());
			RegisterMediator (new FlickingMediator ());
			RegisterMediator (new LuckBoxMediator());
			RegisterMediator (new HelpMediator ());
			RegisterMediator (new AwardMediator ());
			RegisterMediator (new WheelToSignUpMediator ());
			RegisterMediator (new ZLSMediator());
			// Mediators for the individual game variants are registered alongside the hall's own
			// and share one view, so their notification interests overlap with the hall's.
			RegisterMediator(new JinHuaBar.JinHuaBarDeskMediator());
			RegisterMediator(new JinHuaBar.JinHuaBarGameMenuMediator());
			RegisterMediator(new JinHuaBar.JinHuaBarGameUiMediator());
            RegisterMediator(new BubbleMediator());
            RegisterMediator(new RankMediator());
            RegisterMediator(new RecordMediator());
			RegisterMediator(new DdzBar.DdzDeskMediator());
			RegisterMediator(new DdzBar.DdzMenuMediator());
			RegisterMediator (new DdzBar.DdzPokerMediator());
			RegisterMediator (new DdzBar.DdzSettlementMediator());
			RegisterMediator (new DdzBar.DdzHandPokerMediator ());
			RegisterMediator (new JzdBar.JzdDeskMediator());
			RegisterMediator (new JzdBar.JzdMenuMediator());
			RegisterMediator (new JzdBar.JzdPokerMediator());
			RegisterMediator (new JzdBar.JzdSettlementMediator());
			RegisterMediator (new JzdBar.JzdHandPokerMediator ());
			RegisterMediator (new Showhand.ShowhandDeskMediator());
			RegisterMediator (new Showhand.ShowhandGameMenuMediator());
			RegisterMediator (new Showhand.ShowhandGameUiMediator());
			RegisterMediator (new UserRecallMediator());
			RegisterMediator (new TopPriceMatchMediator ());
			RegisterMediator (new ChampinShipRankingMediator ());
			RegisterMediator (new WindowframeMediator());
			RegisterMediator (new LuckyCardMediator());
			RegisterMediator (new ChampionshipMediator());
		}
		/// <summary>
		/// Reach this through Instance, so all registrations are complete before any of these steps
		/// runs.
		/// </summary>
		public void Startup()
		{
			// The input manager is stopped before any other setup takes place.
			InputMng.instance.Stop();
			Main.instance.SetSceenLandscape();
			// With multi-touch off, Unity reports only the first touch, so UI handlers never see
			// more than one finger at a time.
			Input.multiTouchEnabled = false;
			Entry.instance.Init();
			PeldaVio.GameHall.XDataMessage.InitStart();
			// Sent last, so StartupCommand runs only after the input, screen and entry setup above
			// has finished.
			SendNotification("startup");
		}
		public void End()
		{

		}
	}
}
