/*
 * Runs the client side of a mahjong table for the four seats the code handles: it loads the scene
 * and a chain of UI mediators, then turns ';' and ',' delimited table messages into updates on the
 * player and game proxies and into notifications for the views. Loading is a callback chain in
 * which each stage's finish handler unsubscribes itself and starts the next, ending in Init.
 * During play, DealCards, GetCard, CardEvent, PlayCard and UpdateCards keep the per-seat
 * PlayerModels in step. The static _last, _lastID and _lastSite remember the latest discard so
 * that claims and wins can tell whether they refer to it. Settlement chains StartLightning,
 * ShowHuProc, HuAction and WaitForTime through CoroutineManager delays to reveal hands and open
 * the result view, while Restitution and RecoveryGameAtEnd rebuild state after a reconnect and
 * BackLoginUnLoad tears all of it down.
 */
namespace GameHall {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Base controller that subclasses extend through its virtual members. DealCards hands the
	/// whole message to InitPosition for kind '0' and to IsReady plus InitBanker for kind '1', and
	/// all three are empty here; InitGame, InitGameEnd, ShowSettlement and HuAction can be
	/// overridden to read another layout. View work goes out as notifications named by a mediator's
	/// NAME plus a suffix, and game state lives in the two proxies fetched in the constructor.
	/// </summary>
	public class MahjongGameBase : Common.GameBase {

		/// <summary>
		/// Mask depth for every lock of the RECOVERYGAME overlay (Init, Restitution, RecoveryGame);
		/// the asset-loading overlay in Load locks at 99 instead.
		/// </summary>
		protected const int MASKDEPTH = 50;

		/// <summary>
		/// Set in Load; when its ViewComponent is still null, Load shows its own loading overlay
		/// and mask before LoadAssets starts.
		/// </summary>
		protected LoadingMediator loadingMediator;

		/// <summary>
		/// Meld models keyed by the seven names looked up under the scene root. It also serves as
		/// the guard in InitModelAndAnimation, which builds it only while it is null.
		/// </summary>
		private Dictionary<string, GameObject> _models;
		/// <summary>
		/// Scene children found by name on each InitModelAndAnimation and handed together to
		/// _pProxy.InitModels; the Animation on _discard also seeds ActionScriptProxy when _models
		/// is first built.
		/// </summary>
		private GameObject _discard;
		private GameObject _leftHand;
		private GameObject _rightHand;
		private GameObject _mahjong;

		/// <summary>
		/// Table looked up by the current tableId in InitPlayerInfo.
		/// </summary>
		protected PeldaVio.Comm.GameTable _curTalbe;

		/// <summary>
		/// Taken from _pProxy.Players and cleared in InitPlayerInfo; a new empty dictionary is made
		/// only when the proxy returns null.
		/// </summary>
		protected Dictionary<PlayerSite, PeldaVio.Comm.GameMember> _players;

		protected PlayerProxy _pProxy;
		protected MahjongGameProxy _gproxy;
		public MahjongGameBase() {
			_pProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
			_gproxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
		}

		/// <summary>
		/// Static, so every instance sees the same value: the transform PlayACard returned for the
		/// latest discard. PlayCard sets it together with _lastID and _lastSite on action "0", and
		/// Restitution clears it.
		/// </summary>
		protected static Transform _last;
		/// <summary>
		/// Id of the latest discard. PlayCard compares it with a claimed tile to fade that tile,
		/// Settlement compares it with field 11 to choose the lightning effect, and CardEvent and
		/// SendPlayGetCardEffect compare it with the first claimable tile.
		/// </summary>
		protected static string _lastID = string.Empty;

		/// <summary>
		/// Seat of the latest discard; PlayCard stops that seat's current-card animation when the
		/// tile is claimed.
		/// </summary>
		protected static PlayerSite _lastSite;

		/// <summary>
		/// Winner seat, set by Settlement from field 0 unless the round is a draw; ShowHuProc,
		/// DoMyself and OtherHuAction read it.
		/// </summary>
		protected PlayerSite winsite;
		/// <summary>
		/// Loser seat from field 1 of CardShape or ShowSettlement; Settlement and HuAction use
		/// whatever those calls left. -1 selects the self-draw path in HuAction, and DoMyself then
		/// passes -1 to the winner's HuPai.
		/// </summary>
		protected int losesite;

		/// <summary>
		/// Set by Continue; the next DealCards skips its hide-and-reset block once and clears the
		/// flag again.
		/// </summary>
		protected bool _autoContinue;
		/// <summary>
		/// True from the first DealCards of a deal until the final one (any header other than '0'
		/// or '1'). While true, later deal messages skip both the reset block and the settlement
		/// hide; the final message clears it for the next round.
		/// </summary>
		protected bool _dealCardsFinish;

		/// <summary>
		/// Number of PlayerModel.Restitution calls started by InitGame that still wait for
		/// InitCardComplete; when it reaches zero the recovery overlay is released.
		/// </summary>
		protected int _initCardCount;

		/// <summary>
		/// The whole ';' split of the last CardShape message; HuAction reads fields 3 to 6 as the
		/// four hands, so CardShape must run before HuAction.
		/// </summary>
		protected string[] _huHandcards;

		/// <summary>
		/// Actions offered by the latest CardEvent, null until the first one. DealAutoPlay,
		/// AutoPlay and ActionContainBianZuan read it, and AutoPlay empties it once it has acted.
		/// </summary>
		protected List<SendPlayActionType> actions;

		/// <summary>
		/// Gates the own-hand refresh notification in UpdateCards. Restitution and CardEvent set it
		/// and the final DealCards message clears it, so own-hand updates arriving during a deal
		/// change the data without redrawing.
		/// </summary>
		protected bool _canUpdateCards;
		/// <summary>
		/// Set by Restitution after InitGame and cleared by the final DealCards. While set,
		/// UpdateCards passes the last tile of a 3n+2 own hand to GetCard.
		/// </summary>
		protected bool _isRestitutionTing;
		//加载资源
		public virtual void LoadAssets() {
			// Starts the load chain. InitSceneComplete stays false until WaitPeople sets it, and
			// LoadGameScene is subscribed before the load notification goes out, so a finish
			// raised while that notification is handled still reaches it. The stages then run as
			// scene model, audio, bubble, game menu, desk, player info, hand card, settlement and
			// interesting views, and finally Init.
			PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = false;
			GameLoadingMediator loading = Facade.RetrieveMediator(GameLoadingMediator.NAME) as GameLoadingMediator;
			loading.loadFinish += LoadGameScene;
			SendNotification(GameLoadingMediator.NAME + GameFacade.LOAD_SUFFIX);
		}

		/// <summary>
		/// Detaches itself first so a later LoadAssets does not run it twice, then requests model 1
		/// asynchronously with LoadSceneFinish as the callback.
		/// </summary>
		private void LoadGameScene() {
			GameLoadingMediator loading = Facade.RetrieveMediator(GameLoadingMediator.NAME) as GameLoadingMediator;
			loading.loadFinish -= LoadGameScene;
			ModelManager.Instance.GetModelByID(1, LoadSceneFinish);
		}

		/// <summary>
		/// Adopts list[0] only when the proxy holds no scene, so a scene still alive from an
		/// earlier load is reused and a null or empty list leaves the proxy unchanged.
		/// BackLoginUnLoad destroys the scene, and Unity's overloaded == then makes the destroyed
		/// reference compare equal to null, so the next load adopts the new one. In every case the
		/// scene camera is switched on and the audio load's callback, LoadUI, continues the chain.
		/// </summary>
		private void LoadSceneFinish(List<GameObject> list) {
			if (list != null && list.Count > 0 && _gproxy.GameScene == null) {
				Main.instance.scene = list[0].transform;
				_gproxy.GameScene = list[0].transform;
				NGUITools.SetLayer(_gproxy.GameScene.gameObject, (int)GameLayer.GameObject);
			}

			GameCamera.Instance.SceneCamera.SetActive(true);
			AudioClipManager.Instance.StartLoadingCur(LoadUI);
		}

		/// <summary>
		/// Called by Init each time the table opens, so _gproxy.GameScene must already be set. Both
		/// material sets get the alpha-blended shader and are keyed by their trimmed base name;
		/// Dictionary.Add throws if two materials reduce to the same key. The hands, tile and
		/// discard models are found on every call, but the meld models and ActionScriptProxy data
		/// are set up only while _models is null.
		/// </summary>
		protected void InitModelAndAnimation() {

			Dictionary<string, Material> materials = new Dictionary<string, Material>();
			Dictionary<string, Material> alphaMaterials = new Dictionary<string, Material>();

			Material[] mjs = _gproxy.GameScene.Find("material").GetComponent<MeshRenderer>().materials;
			Material[] alphaMj = _gproxy.GameScene.Find("material_alpha").GetComponent<MeshRenderer>().materials;

			Shader _shader = Shader.Find(ShaderSetup.MAHJONG_ALPHA_BLENDED);
			foreach (var item in mjs) {
				// Removes ShaderSetup.INSTANCE from the material name and trims what is left, so
				// the key no longer carries that marker.
				string name = item.name.Replace(ShaderSetup.INSTANCE, string.Empty).Trim();
				item.shader = _shader;
				materials.Add(name, item);
			}

			foreach (var alpha in alphaMj) {
				string name = alpha.name.Replace(ShaderSetup.INSTANCE, string.Empty).Trim();
				alpha.shader = _shader;
				alphaMaterials.Add(name, alpha);
			}

			GameManage.Instance.MaterialMJs = materials;
			GameManage.Instance.AlphaMJs = alphaMaterials;

			// Added to the scene root only when no instance exists; many later calls use
			// CoroutineManager.Instance.Play and Stop without a null check, so this must run
			// before play messages arrive.
			if (CoroutineManager.Instance == null) {
				_gproxy.GameScene.gameObject.AddComponent<CoroutineManager>();
			}

			//动作
			_gproxy.GameScene.gameObject.SetActive(true);
			// Transform.Find returns null for a missing child and .gameObject then throws, so each
			// of these names, and each meld name below, must exist under the scene root.
			_leftHand = _gproxy.GameScene.Find(HandModelSetup.LEFT_MODEL_NAME).gameObject;
			_rightHand = _gproxy.GameScene.Find(HandModelSetup.RIGHT_MODEL_NAME).gameObject;
			_mahjong = _gproxy.GameScene.Find(HandModelSetup.MJ_MODEL_NAME).gameObject;

			_discard = _gproxy.GameScene.Find(HandModelSetup.HAND_MODEL_NAME).gameObject;

			//初始化动画
			_pProxy.InitModels (_leftHand, _rightHand, _mahjong, _discard);

			// Null when the scene has no dianpao_effect child, since Transform.Find returns null;
			// BackLoginUnLoad sets it back to null.
			_pProxy.DianPao = _gproxy.GameScene.Find ("dianpao_effect");
			// The meld models and action data are set up once per GameScene. BackLoginUnLoad
			// destroys the scene and resets _models.
			if (_models == null) {
				_models = new Dictionary<string, GameObject>();
				_models.Add("peng", _gproxy.GameScene.Find("peng").gameObject);
				_models.Add("za", _gproxy.GameScene.Find("za").gameObject);
				_models.Add("zagang", _gproxy.GameScene.Find("zagang").gameObject);
				_models.Add("gang", _gproxy.GameScene.Find("gang").gameObject);
				_models.Add("bian", _gproxy.GameScene.Find("bian").gameObject);
				_models.Add("anzagang", _gproxy.GameScene.Find("anzagang").gameObject);
				_models.Add("angang", _gproxy.GameScene.Find("angang").gameObject);

				ModelManager.Instance.Mahjongs = _models;

				ActionScriptProxy actionProxy = Facade.RetrieveProxy(ActionScriptProxy.NAME) as ActionScriptProxy;
				actionProxy.InitData(_discard.GetComponent<Animation>());
			}

		}

		/// <summary>
		/// Initializes the sound player, then starts the UI part of the chain with the bubble view.
		/// Every UI stage follows one pattern: fetch the mediator, subscribe the next handler to
		/// its finish event, then send NAME plus LOAD_SUFFIX.
		/// </summary>
		private void LoadUI(bool flag) {

			MahjongSoundPlay.Instance.Init();

			//气泡
			BubbleMediator bubbleMediator = this.Facade.RetrieveMediator(BubbleMediator.NAME) as BubbleMediator;
			bubbleMediator.loadFinishWithName += LoadBubbleUIFinish;
			SendNotification(BubbleMediator.NAME + GameFacade.LOAD_SUFFIX);

		}
		//气泡
		private void LoadBubbleUIFinish(string name) {

			// Each handler fetches its mediator again and unsubscribes before anything else, so a
			// view reloaded later does not fire a stale step of this chain.
			BubbleMediator bubbleMediator = this.Facade.RetrieveMediator(BubbleMediator.NAME) as BubbleMediator;
			bubbleMediator.loadFinishWithName -= LoadBubbleUIFinish;

			GameMenuMediator gameMenuMediator = Facade.RetrieveMediator(GameMenuMediator.NAME) as GameMenuMediator;
			gameMenuMediator.loadFinish += LoadGameMenuUIFinish;
			SendNotification(GameMenuMediator.NAME + GameFacade.LOAD_SUFFIX);

		}

		//游戏菜单
		private void LoadGameMenuUIFinish() {
			GameMenuMediator gameMenuMediator = Facade.RetrieveMediator(GameMenuMediator.NAME) as GameMenuMediator;
			gameMenuMediator.loadFinish -= LoadGameMenuUIFinish;

			DeskMediator deskMediator = Facade.RetrieveMediator(DeskMediator.NAME) as DeskMediator;
			deskMediator.loadFinish += LoadDeskUIFinish;
			SendNotification(DeskMediator.NAME + GameFacade.LOAD_SUFFIX);
		}

		//桌子
		private void LoadDeskUIFinish() {
			DeskMediator deskMediator = Facade.RetrieveMediator(DeskMediator.NAME) as DeskMediator;
			deskMediator.loadFinish -= LoadDeskUIFinish;

			DeskPlayerInfoMediator sayMediator = Facade.RetrieveMediator(DeskPlayerInfoMediator.NAME) as DeskPlayerInfoMediator;
			sayMediator.loadFinish += LoadDeskInfoUIFinish;
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.LOAD_SUFFIX);
		}

		//玩家信息
		private void LoadDeskInfoUIFinish() {
			DeskPlayerInfoMediator sayMediator = Facade.RetrieveMediator(DeskPlayerInfoMediator.NAME) as DeskPlayerInfoMediator;
			sayMediator.loadFinish -= LoadDeskInfoUIFinish;

			HandCardMediator handcardMeditor = Facade.RetrieveMediator(HandCardMediator.NAME) as HandCardMediator;
			handcardMeditor.loadFinish += LoadHandcardUIFinish;
			SendNotification(HandCardMediator.NAME + GameFacade.LOAD_SUFFIX);
		}

		//手牌
		private void LoadHandcardUIFinish() {
			HandCardMediator handcardMeditor = Facade.RetrieveMediator(HandCardMediator.NAME) as HandCardMediator;
			handcardMeditor.loadFinish -= LoadHandcardUIFinish;



			//结算
			SettlementMediator settlementMeditor = Facade.RetrieveMediator(SettlementMediator.NAME) as SettlementMediator;
			settlementMeditor.loadFinish += LoadSettlementUIFinfish;
			SendNotification(SettlementMediator.NAME + GameFacade.LOAD_SUFFIX);
		}

		//结算
		private void LoadSettlementUIFinfish() {
			// Unlike the other stages, the interesting view is opened with the literal
			// notification "open funny view" rather than NAME plus LOAD_SUFFIX, but its loadFinish
			// event still drives the next step.
			SettlementMediator settlementMeditor = Facade.RetrieveMediator(SettlementMediator.NAME) as SettlementMediator;
			settlementMeditor.loadFinish -= LoadSettlementUIFinfish;

			InterestingMediator interestingMeditor = Facade.RetrieveMediator(InterestingMediator.NAME) as InterestingMediator;
			interestingMeditor.loadFinish += LoadInterestingFinish;
			SendNotification("open funny view");

		}

		/// <summary>
		/// Last stage: sets the interesting view's render queue to 2950 and only then runs Init, so
		/// Init sees every view of the chain loaded.
		/// </summary>
		private void LoadInterestingFinish() {
			InterestingMediator interestingMeditor = Facade.RetrieveMediator(InterestingMediator.NAME) as InterestingMediator;
			interestingMeditor.loadFinish -= LoadInterestingFinish;
			SendNotification(InterestingMediator.NAME + GameFacade.SET_SUFFIX + " render queue", 2950);
			Init();
		}


		/// <summary>
		/// Last step of the load chain. Without a current room it returns before the asset overlay
		/// and mask are released. When IsGameFinish is set and IsGameing is not, the loading view
		/// and camera animation play and WaitforOpenDoorEffect shows the desk; otherwise the desk
		/// is shown at once and the camera moved to where the effect would end. A running game then
		/// gets the recovery overlay, which UnLockRecoverGame, CleatTable or BackLoginUnLoad
		/// releases.
		/// </summary>
		public override void Init() {

			InputMng.instance.TouchStart();
			InitModelAndAnimation();
			_gproxy.CurInfo.Reset();

			PeldaVio.Comm.GameRoom room = PeldaVio.Comm.GameClient.GetCurGameRoom();
			if(room == null){
				return;
			}
			SendNotification(DeskMediator.NAME + "setroominfo", room);

			if (_gproxy.IsGameFinish && !_gproxy.IsGameing) {

				UILoading.Instance.Hide(UILoadingBtn.GAMEBASE_LOADASSETS);
				UIMask.Instance.UnLock(UILoadingBtn.GAMEBASE_LOADASSETS);
				SendNotification(GameLoadingMediator.NAME + GameFacade.SHOW_SUFFIX);
				SendNotification(GameLoadingMediator.NAME + GameFacade.PLAY_SUFFIX);
				GameCamera.Instance.PlayAnimation();

				Main.instance.StartCoroutine(WaitforOpenDoorEffect());
			} else {
				ShowDesk();
				UILoading.Instance.Hide(UILoadingBtn.GAMEBASE_LOADASSETS);
				UIMask.Instance.UnLock(UILoadingBtn.GAMEBASE_LOADASSETS);
				WaitPeople();

				GameCamera.Instance.RefreshPositionToEffectFinish();
			}

			if (_gproxy.IsGameing) {
				UILoading.Instance.Show(UILoadingBtn.RECOVERYGAME, QueueNumber.Twelfth);
				UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID(ResourceSetting.Recovering_Game));
				UIMask.Instance.Lock(UILoadingBtn.RECOVERYGAME, MASKDEPTH);
				Debug.LogWarning("Init_gproxy.IsGameing-----------------" + _gproxy.IsGameing);
			}


			_gproxy.SettlementPlaying = false;
			SendNotification(ZLSMediator.NAME + GameFacade.SHOW_SUFFIX + " continue", false);
		}

		/// <summary>
		/// Shows the desk with the door sound, waits one second, plays the match sound and only
		/// then calls WaitPeople, so InitSceneComplete stays false during that second.
		/// </summary>
		private IEnumerator WaitforOpenDoorEffect() {
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.OpenDoor);
			ShowDesk();

			yield return new WaitForSeconds(1);

			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MatchPlayer);

			WaitPeople();
		}

		/// <summary>
		/// Entry point when a table is entered. It stops coroutines and looping sounds left from a
		/// previous table, hides the disconnect box and releases the EXIT_GAME_TABLE overlay before
		/// loading. The asset overlay is locked at depth 99 only when the LoadingMediator has no
		/// view; Init releases it.
		/// </summary>
		public override void Load() {
			_gproxy.EmptyTableMessage = false;
			if (CoroutineManager.Instance != null) {
				CoroutineManager.Instance.Stop();
			}
			MahjongSoundPlay.Instance.StopZlsTimerSound();
			MahjongSoundPlay.Instance.StopRunnerSound();
			MahjongSoundPlay.Instance.StopBackgroundSound();

			//断线框
			SendNotification(GameMenuMediator.NAME + "disconnect", false);
			UILoading.Instance.Hide(UILoadingBtn.EXIT_GAME_TABLE);
			UIMask.Instance.UnLock(UILoadingBtn.EXIT_GAME_TABLE);

			loadingMediator = Facade.RetrieveMediator(LoadingMediator.NAME) as LoadingMediator;

			if (loadingMediator.ViewComponent == null) {
				UILoading.Instance.Show(UILoadingBtn.GAMEBASE_LOADASSETS);
				UIMask.Instance.Lock(UILoadingBtn.GAMEBASE_LOADASSETS, 99);
				UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID(ResourceSetting.LOADING_GAMECONFIG));
			}
			LoadAssets();
		}

		/// <summary>
		/// 退出游戏桌子回调函数
		/// </summary>
		public override void End() {
		}

		public override void Win() {
		}

		/// <summary>
		/// 等待人
		/// </summary>
		public override void WaitPeople() {
			// Sets InitSceneComplete, which LoadAssets and BackLoginUnLoad clear, and announces
			// the loaded resources. For a game already running it also clears IsGameFinish, so a
			// later Init in the same game takes the immediate-desk branch.
			PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = true;
			SendNotification(Commands.RESOURCELOADCOMPLETE);
			if (_gproxy.IsGameing) {
				_gproxy.IsGameFinish = false;
				return;
			}
		}

		/// <summary>
		/// Shows the player info and desk views; desk position updates are stopped before the desk
		/// is shown.
		/// </summary>
		public virtual void ShowDesk() {
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX);
			SendNotification(DeskMediator.NAME + "stop update position");
			SendNotification(DeskMediator.NAME + GameFacade.SHOW_SUFFIX);
		}

		/// <summary>
		/// Prepares the seats for a new set of players. If a small settlement is still running, its
		/// CoroutineManager delays are stopped and its views closed before the card data is reset.
		/// The player dictionary is emptied, and each of the four seats gets a voice number after
		/// InitSoundNumberCollect, which PlayEventSound and the interesting audio read later.
		/// </summary>
		public override void InitPlayerInfo() {
			_gproxy.EmptyTableMessage = false;
			SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);

			//关闭小结算界面和相关处理
			if (_gproxy.SettlementPlaying) {
				CoroutineManager.Instance.Stop();
				_gproxy.SettlementPlaying = false;
				SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
				SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX);
				_pProxy.ResetCardData();
			}



			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
			gameProxy.waitingState = false;

			_players = _pProxy.Players;
			if (_players == null) {
				_players = new Dictionary<PlayerSite, PeldaVio.Comm.GameMember>();
			} else {
				_players.Clear();
			}
			_curTalbe = PeldaVio.GameHall.XDataMessage.m_GameClient.getGameTable(PeldaVio.GameHall.XDataMessage.tableId);

			_pProxy.InitSoundNumberCollect();
			_pProxy.SetSoundNumber(PlayerSite.MySite);
			_pProxy.SetSoundNumber(PlayerSite.Left);
			_pProxy.SetSoundNumber(PlayerSite.Opposite);
			_pProxy.SetSoundNumber(PlayerSite.Right);

			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " next exit");
		}

		/// <summary>
		/// StartShowAnimation is subscribed before the effect notification so it receives this
		/// effect's aniFinish. During a running game the "set" variant is sent instead of the
		/// "play" one.
		/// </summary>
		public void PlayPlayerEffect() {
			DeskPlayerInfoMediator info = Facade.RetrieveMediator(DeskPlayerInfoMediator.NAME) as DeskPlayerInfoMediator;
			info.aniFinish += StartShowAnimation;
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " role info");
			if (_gproxy.IsGameing) {
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SET_SUFFIX + " play effect");

			} else {
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.PLAY_SUFFIX + " effect");
			}

			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " waiting", false);
			SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
		} 

		/// <summary>
		/// Requests continue-table through the game client unless TakeInCallBack has flagged an
		/// empty table, then unsubscribes so it runs once per PlayPlayerEffect.
		/// </summary>
		void StartShowAnimation() {
			DeskPlayerInfoMediator info = Facade.RetrieveMediator(DeskPlayerInfoMediator.NAME) as DeskPlayerInfoMediator;
			if (!_gproxy.EmptyTableMessage) {
				PeldaVio.GameHall.GameClient.start_get_continueTable();
			}
			info.aniFinish -= StartShowAnimation;
			int paiduiState = PeldaVio.GameHall.XDataMessage.m_GameClient.GetCurPaiduiState();
		}

		/// <summary>
		/// 重新连接回调函数
		/// </summary>
		public override void Restitution(string cmd) {
			// Rebuilds the table from the snapshot cmd after a reconnect. Per-round state is reset
			// first (latest discard, timers, CoroutineManager delays, settlement and ting flags),
			// the recovery overlay is locked and InitTableComplete cleared. InitGame then parses
			// cmd, and UnLockRecoverGame sets InitTableComplete and releases the overlay once
			// every seat has finished restoring.
			_gproxy.IsRestitutionRefresh = true;

			_canUpdateCards = true;

			_last = null;
			_pProxy.lastCard = _last;
			_lastID = string.Empty;
			MahjongSoundPlay.Instance.StopZlsTimerSound();
			MahjongSoundPlay.Instance.StopRunnerSound();
			CoroutineManager.Instance.Stop();
			_gproxy.SettlementPlaying = false;
			_gproxy.TingAutoPlay = false;
			SendNotification(GameMenuMediator.NAME + GameFacade.HIDE_SUFFIX + " pot");
			SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, false);
			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", false);
			SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", false);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, true);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, true);
			MahjongSoundPlay.Instance.PlayBackgroundSound();
			UILoading.Instance.Show(UILoadingBtn.RECOVERYGAME, QueueNumber.Twelfth);
			UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID(ResourceSetting.Recovering_Game));
			UIMask.Instance.Lock(UILoadingBtn.RECOVERYGAME, MASKDEPTH);

			PeldaVio.GameHall.TableMessageEvent.InitTableComplete = false;

			string msg = cmd;
			// With a tile list from GetCanNotPlayCard the hand view is told which tiles are
			// blocked; with null it gets the plain "can not play card" flag instead.
			if (PeldaVio.HhMjClient.TingPromptList.GetCanNotPlayCard() != null) {
				string temp = PeldaVio.HhMjClient.TingPromptList.GetCanNotPlayCard();
				SendNotification(HandCardMediator.NAME + GameFacade.RESTITUTION_SUFFIX + " have not play card", temp);
			} else {
				SendNotification(HandCardMediator.NAME + "can not play card", true);

			}

			SendNotification(HandCardMediator.NAME + GameFacade.CLEAR_SUFFIX + " data");
			SendNotification(HandCardMediator.NAME + GameFacade.STOP_METHOD_SUFFIX + " timer");
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");

			SendNotification(SetBankerMediator.NAME + GameFacade.HIDE_SUFFIX);

			// Card data is reset before InitGame so the snapshot rebuilds every seat from empty.
			_pProxy.ResetCardData();
			SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
			InitGame(msg);

			List<PeldaVio.HhMjClient.TingPrompt> tingList = PeldaVio.HhMjClient.TingPromptList.GetTingPromptList();

			// Set after InitGame, so UpdateCards messages from here on pass the last tile of a
			// 3n+2 own hand to GetCard.
			_isRestitutionTing = true;
			if (tingList != null && tingList.Count > 0) {

				SendNotification(HandCardMediator.NAME + GameFacade.RESTITUTION_SUFFIX);
				SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " look ting");
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX + " ting");

				int count = _pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
				_gproxy.TingAutoPlay = true;

				// Auto-play is switched on only when the hand is not 3n+2 and the SiHu state is
				// off: 13 tiles give 13 % 3 = 1 and turn it on, 14 tiles give 2 and leave it.
				if (count % 3 != 2 && !_gproxy.IsSiHu) {
					SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, true);
					SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", _gproxy.LocalAutoPlay);
				}

			}

			//设置按键状态以及按键
			PeldaVio.Comm.TableSite localSite = PeldaVio.GameHall.GameClient.getMyPlaySite();

			SendNotification(GameMenuMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " button");

			//更新积分
			UpdateScore();

			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " role info");
			SendNotification(DeskPlayerInfoMediator.NAME + "can click");

			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX + " other card");

			// Match rooms skip opening the lucky box, but every room still gets the update.
			bool isMatch = PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom();
			if (!isMatch) {

				SendNotification("openluckybox", LuckyType.Open);
			}
			SendNotification("openluckybox", LuckyType.Update);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUANHUAFEI_SETACTIVE, false);
		}

		/// <summary>
		/// Parses the reconnect snapshot, split on ';'. Field 6 is taken out as the per-seat sniff
		/// states and the rest shifted down: with 19 fields, gameStartSplit has 18, indices 0-5
		/// copied as they are and 6-17 taken from 7-18. Reads go up to index 17, so the message
		/// needs at least 19 fields. Dice, banker, sniff, counts and one '_' split block per seat
		/// follow.
		/// </summary>
		public virtual void InitGame(string msg) {
			_initCardCount = 0;
			string[] tmpSplit = msg.Split(new char[] { ';' });
			string[] gameStartSplit = new string[tmpSplit.Length - 1];
			string sniffCards = tmpSplit[6];
			for (int j = 0; j < 6; j++) {
				gameStartSplit[j] = tmpSplit[j];
			}
			for (int k = 6; k < gameStartSplit.Length; k++) {
				gameStartSplit[k] = tmpSplit[k + 1];
			}
			// Dice string: "0", then fields 2-9 each followed by a comma, with nothing between the
			// "0" and the first field; fields a to h give "0a,b,c,d,e,f,g,h,".
			System.Text.StringBuilder sbDice = new System.Text.StringBuilder();
			sbDice.Append("0");
			for (int i = 2; i < 10; i++) {
				sbDice.Append(gameStartSplit[i]);
				sbDice.Append(",");
			}
			_gproxy.InitPosition(sbDice.ToString());

			// The banker string reuses fields 6-9 in the same way after a "1": values w, x, y, z
			// give "1w,x,y,z,".
			System.Text.StringBuilder sbDirection = new System.Text.StringBuilder();
			sbDirection.Append("1");
			sbDirection.Append(gameStartSplit[6] + ",");
			sbDirection.Append(gameStartSplit[7] + ",");
			sbDirection.Append(gameStartSplit[8] + ",");
			sbDirection.Append(gameStartSplit[9] + ",");


			BankerProxy bp = Facade.RetrieveProxy(BankerProxy.NAME) as BankerProxy;
			bp.InitBanker(sbDirection.ToString());
			bp.SelectState.Clear();
			// The sniff field is comma separated in the order own seat, right, opposite, left;
			// fewer than four entries throws.
			string[] arrayTemp = sniffCards.Split(new char[] { ',' });

			bp.AddSelectState(PlayerSite.MySite, arrayTemp[0]);

			bp.AddSelectState(PlayerSite.Right, arrayTemp[1]);

			bp.AddSelectState(PlayerSite.Opposite, arrayTemp[2]);

			bp.AddSelectState(PlayerSite.Left, arrayTemp[3]);

			// Card data for InitCardDate: fields 10 and 11, then each seat's field 0 in the order
			// own, right, opposite, left, joined with ';' and without a trailing separator.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(gameStartSplit[10] + ";");
			sb.Append(gameStartSplit[11] + ";");
			// When both counts are zero no card state is restored. Otherwise the proxy's Count
			// becomes 136 minus their sum, so 40 and 13 give 83, and the desk's number is
			// refreshed.
			int count = System.Convert.ToInt32(gameStartSplit[12]);
			int selfCount = System.Convert.ToInt32(gameStartSplit[13]);

			// Starts as the banker seat; each seat whose field 0 gives remainder 2 mod 3
			// overwrites it, checked in the order own, right, opposite, left, so the last such
			// seat wins. The index notifications below use it.
			PlayerSite nextSite = _gproxy.BankerPositiion;

			//如果当前牌桌都没有牌
			if (count == 0 && selfCount == 0) {
			} else {
				//通知界面还剩多少张牌

				_gproxy.Count = 136 - (count + selfCount);
				SendNotification(DeskMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + GameFacade.NUM_SUFFIX);

				//自己的牌
				string[] myGameCard = gameStartSplit[14].Split(new char[] { '_' });
				// For the own seat field 0 is tested by its character length, while the other
				// seats parse field 0 as a number.
				sb.Append(myGameCard[0] + ";");

				int lengthMy = myGameCard[0].Length;
				if (lengthMy % 3 == 2) {
					nextSite = PlayerSite.MySite;
				}

				// Field 1 is "0" for no melds or '-' separated meld entries, which replace the
				// seat's DownCards. The other seats redraw with UpdateCards right after; the own
				// seat does not here.
				if (!myGameCard[1].Equals("0")) {
					String[] gangs = myGameCard[1].Split(new char[] { '-' });
					_pProxy.PlayerModels[PlayerSite.MySite].DownCards.Clear();
					for (int i = 0; i < gangs.Length; i++) {


						ShowCardInfo info = new ShowCardInfo(gangs[i], PlayerSite.MySite);
						_pProxy.PlayerModels[PlayerSite.MySite].DownCards.Add(info);
					}
				}

				// Field 2 is "0" or data for the seat's async Restitution; the counter goes up
				// before the call and InitCardComplete lowers it when that seat finishes.
				if (!myGameCard[2].Equals("0")) {
					_initCardCount++;
					_pProxy.PlayerModels[PlayerSite.MySite].Restitution(myGameCard[2], InitCardComplete);
				}

				//右家

				string[] rightGameCard = gameStartSplit[15].Split(new char[] { '_' });

				lengthMy = System.Convert.ToInt32(rightGameCard[0]);
				if (lengthMy % 3 == 2) {
					nextSite = PlayerSite.Right;
				}

				sb.Append(rightGameCard[0] + ";");

				if (!rightGameCard[1].Equals("0")) {
					String[] gangs = rightGameCard[1].Split(new char[] { '-' });
					_pProxy.PlayerModels[PlayerSite.Right].DownCards.Clear();
					for (int i = 0; i < gangs.Length; i++) {


						ShowCardInfo info = new ShowCardInfo(gangs[i], PlayerSite.Right);
						_pProxy.PlayerModels[PlayerSite.Right].DownCards.Add(info);
					}
					_pProxy.PlayerModels[PlayerSite.Right].UpdateCards();
				}

				if (!rightGameCard[2].Equals("0")) {
					_initCardCount++;
					_pProxy.PlayerModels[PlayerSite.Right].Restitution(rightGameCard[2], InitCardComplete);
				}

				//对家

				string[] byGameCard = gameStartSplit[16].Split(new char[] { '_' });

				lengthMy = System.Convert.ToInt32(byGameCard[0]);
				if (lengthMy % 3 == 2) {
					nextSite = PlayerSite.Opposite;
				}

				sb.Append(byGameCard[0] + ";");

				if (!byGameCard[1].Equals("0")) {
					String[] gangs = byGameCard[1].Split(new char[] { '-' });
					_pProxy.PlayerModels[PlayerSite.Opposite].DownCards.Clear();
					for (int i = 0; i < gangs.Length; i++) {


						ShowCardInfo info = new ShowCardInfo(gangs[i], PlayerSite.Opposite);
						_pProxy.PlayerModels[PlayerSite.Opposite].DownCards.Add(info);
					}
					_pProxy.PlayerModels[PlayerSite.Opposite].UpdateCards();
				}
				if (!byGameCard[2].Equals("0")) {
					_initCardCount++;
					_pProxy.PlayerModels[PlayerSite.Opposite].Restitution(byGameCard[2], InitCardComplete);
				}

				//左家

				string[] leftGameCard = gameStartSplit[17].Split(new char[] { '_' });

				lengthMy = System.Convert.ToInt32(leftGameCard[0]);
				if (lengthMy % 3 == 2) {
					nextSite = PlayerSite.Left;
				}

				sb.Append(leftGameCard[0]);

				if (!leftGameCard[1].Equals("0")) {
					String[] gangs = leftGameCard[1].Split(new char[] { '-' });
					_pProxy.PlayerModels[PlayerSite.Left].DownCards.Clear();
					for (int i = 0; i < gangs.Length; i++) {
						ShowCardInfo info = new ShowCardInfo(gangs[i], PlayerSite.Left);
						_pProxy.PlayerModels[PlayerSite.Left].DownCards.Add(info);
					}
					_pProxy.PlayerModels[PlayerSite.Left].UpdateCards();
				}

				if (!leftGameCard[2].Equals("0")) {
					_initCardCount++;
					_pProxy.PlayerModels[PlayerSite.Left].Restitution(leftGameCard[2], InitCardComplete);
				}


				// Passes the joined data with true for this restore path; DealCards passes false
				// for a normal deal.
				_pProxy.InitCardDate(sb.ToString(), true);
			}
			SendNotification(DeskMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " index", nextSite);
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " index", nextSite);

			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX);

			// With no seat waiting on an async restore, the overlay release starts here; otherwise
			// the last InitCardComplete starts it.
			if (_initCardCount == 0) {
				Main.instance.StartCoroutine(UnLockRecoverGame());
			}
		}

		/// <summary>
		/// Callback for each seat's Restitution; only the call that brings the counter to zero
		/// starts UnLockRecoverGame.
		/// </summary>
		public virtual void InitCardComplete() {
			_initCardCount--;
			if (_initCardCount == 0) {
				Main.instance.StartCoroutine(UnLockRecoverGame());
			}
		}

		/// <summary>
		/// Waits one second before setting InitTableComplete and releasing the RECOVERYGAME overlay
		/// locked by Restitution, Init or RecoveryGame.
		/// </summary>
		protected IEnumerator UnLockRecoverGame() {
			yield return new WaitForSeconds(1);
			PeldaVio.GameHall.TableMessageEvent.InitTableComplete = true;
			UILoading.Instance.Hide(UILoadingBtn.RECOVERYGAME);
			UIMask.Instance.UnLock(UILoadingBtn.RECOVERYGAME);
		}

		/// <summary>
		/// 更新分数
		/// </summary>
		public virtual void UpdateScore() {
			SendNotification(GameMenuMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " info");
		}

		/// <summary>
		/// Hook for deal messages whose first character is '0'; DealCards passes the whole message,
		/// and it does nothing here.
		/// </summary>
		public virtual void InitPosition(string cmd) {
		}

		/// <summary>
		/// Hook for deal messages starting with '1', called after IsReady; empty here.
		/// </summary>
		public virtual void InitBanker(string cmd) {
		}

		/// <summary>
		/// Reads the hand reveal, split on ';': field 0 winner, 1 loser, 2 extra info for GameInfo,
		/// 3-6 the comma separated hands of own, right, opposite and left seats. The own hand is
		/// stored at once, and the model's GetCard() runs when it holds 3n+2 tiles. The whole split
		/// is kept for HuAction, and SettlementPlaying is what InitPlayerInfo, RecoveryGame,
		/// CleatTable and RecoveryGameAtEnd check to tell that a settlement is running.
		/// </summary>
		public override void CardShape(string msg) {
			string[] tmpSplit = msg.Split(new char[] { ';' });
			string[] myCards = tmpSplit[3].Split(new char[] { ',' });
			_pProxy.PlayerModels[PlayerSite.MySite].HandCards = myCards;
			if (myCards.Length % 3 == 2) {
				_pProxy.PlayerModels[PlayerSite.MySite].GetCard();
			}
			SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + GameFacade.CARD_SUFFIX);

			string[] rightCards = tmpSplit[4].Split(new char[] { ',' });
			string[] oppositeCards = tmpSplit[5].Split(new char[] { ',' });
			string[] leftCards = tmpSplit[6].Split(new char[] { ',' });

			int win = System.Convert.ToInt32(tmpSplit[0]);
			losesite = System.Convert.ToInt32(tmpSplit[1]);
			GameInfo info = new GameInfo(win, losesite, tmpSplit[2]);
			_gproxy.CurInfo = info;
			_huHandcards = tmpSplit;
			_gproxy.SettlementPlaying = true;

			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.HIDE_SUFFIX + GameFacade.INFO_SUFFIX);
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + "cancleting");
		}

		/// <summary>
		/// Reveals all four hands from the stored CardShape split, then picks the ending. The
		/// parameter hides the winsite field: 4 is a draw, where every seat runs HuPai(4) with no
		/// callback and WaitForTime follows after 3 s; -1 stops here; any other value goes through
		/// DoMyself, which reads the field, at once when there is a loser, or after the self-draw
		/// effect and a 1 s delay when losesite is -1.
		/// </summary>
		public virtual void HuAction(int winsite) {
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);

			string[] myCards = _huHandcards[3].Split(new char[] { ',' });
			string[] rightCards = _huHandcards[4].Split(new char[] { ',' });
			string[] oppositeCards = _huHandcards[5].Split(new char[] { ',' });
			string[] leftCards = _huHandcards[6].Split(new char[] { ',' });

			_pProxy.PlayerModels[PlayerSite.MySite].UpdateCards();
			_pProxy.PlayerModels[PlayerSite.Right].ShowCards(rightCards);
			_pProxy.PlayerModels[PlayerSite.Opposite].ShowCards(oppositeCards);
			_pProxy.PlayerModels[PlayerSite.Left].ShowCards(leftCards);
			_pProxy.PlayerModels[PlayerSite.MySite].ShowCards(myCards);

			//流局
			if (winsite == 4) {
				foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
					_pProxy.PlayerModels[site].actionFinish = null;
					_pProxy.PlayerModels[site].HuPai(4);
				}
				CoroutineManager.Instance.Play(3f, WaitForTime);
			} else if (winsite != -1) {
				//自摸
				if (losesite == -1) {
					SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " zimo effect");
					CoroutineManager.Instance.Play(1f, DoMyself);
				} else {
					DoMyself();
				}
			}
		}

		/// <summary>
		/// The winner's HuPai receives the loser seat, and its finish callback starts
		/// OtherHuAction, so the other seats react only after the winner's animation.
		/// </summary>
		protected void DoMyself() {
			_pProxy.PlayerModels[winsite].actionFinish = OtherHuAction;
			_pProxy.PlayerModels[winsite].HuPai(losesite);
		}

		/// <summary>
		/// Every seat except the winner runs HuPai(4) with no callback, and the settlement view
		/// opens 3 s later through WaitForTime.
		/// </summary>
		protected void OtherHuAction() {
			foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
				if (site != winsite) {
					_pProxy.PlayerModels[site].actionFinish = null;
					_pProxy.PlayerModels[site].HuPai(4);
				}
			}
			CoroutineManager.Instance.Play(3f, WaitForTime);
		}

		/// <summary>
		/// Same field layout as CardShape, but it only stores the winner, loser and info in CurInfo
		/// and neither touches hands nor sets SettlementPlaying. RecoveryGameAtEnd calls it before
		/// Settlement for an ended match.
		/// </summary>
		public virtual void ShowSettlement(string msg) {
			string[] tmpSplit = msg.Split(new char[] { ';' });
			string[] myCards = tmpSplit[3].Split(new char[] { ',' });
			string[] rightCards = tmpSplit[4].Split(new char[] { ',' });
			string[] oppositeCards = tmpSplit[5].Split(new char[] { ',' });
			string[] leftCards = tmpSplit[6].Split(new char[] { ',' });

			int win = System.Convert.ToInt32(tmpSplit[0]);
			losesite = System.Convert.ToInt32(tmpSplit[1]);
			GameInfo info = new GameInfo(win, losesite, tmpSplit[2]);
			_gproxy.CurInfo = info;

			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.HIDE_SUFFIX + GameFacade.INFO_SUFFIX);
		}

		/// <summary>
		/// 结算
		/// </summary>
		public override void Settlement(string msg) {
			// Settlement message split on ';': field 0 is the winner seat or "-1" for a draw, 2-5
			// scores and 6-9 gang scores in message order, 10 the cards, 11 the winning tile id,
			// 13 fan pairs and 14-17 gang counts. CardShape is expected to have set CurInfo and
			// losesite first.
			string[] tmpSplit = msg.Split(new char[] { ';' });

			_gproxy.Scores.Clear();
			_gproxy.Scores.Add(tmpSplit[2]);
			_gproxy.Scores.Add(tmpSplit[3]);
			_gproxy.Scores.Add(tmpSplit[4]);
			_gproxy.Scores.Add(tmpSplit[5]);

			_gproxy.GangScores.Clear();
			_gproxy.GangScores.Add(tmpSplit[6]);
			_gproxy.GangScores.Add(tmpSplit[7]);
			_gproxy.GangScores.Add(tmpSplit[8]);
			_gproxy.GangScores.Add(tmpSplit[9]);

			_gproxy.CurInfo.Cards = tmpSplit[10];

			// Fans arrive as name,value pairs: "a,2,b,3" gives two entries, and an odd trailing
			// element is dropped by the integer division. A repeated name throws from
			// Dictionary.Add.
			string[] fans = tmpSplit[13].Split(new char[] { ',' });
			_gproxy.Fans.Clear();
			for (int i = 0; i < fans.Length / 2; i++) {
				_gproxy.Fans.Add(fans[i * 2], fans[i * 2 + 1]);
			}

			// Gang counts are read only when CurInfo, set by the earlier CardShape, has a winner.
			if (_gproxy.CurInfo.WinSite != -1) {
				_gproxy.MingGang.Clear();
				_gproxy.AnGang.Clear();
				_gproxy.SetGangCount(tmpSplit[14], tmpSplit[15], tmpSplit[16], tmpSplit[17]);
			}

			SendNotification(InterestingMediator.NAME + GameFacade.BOUNCE_SUFFIX);
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");
			SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " auto cancel", false);
			SendNotification(HandCardMediator.NAME + GameFacade.STOP_METHOD_SUFFIX + " timer");
			SendNotification(GameMenuMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.HIDE_SUFFIX + GameFacade.INFO_SUFFIX);
			SendNotification(DeskPlayerInfoMediator.NAME + "can click", false);
			SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, false);
			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", false);
			SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", false);

			//流局
			if (tmpSplit[0].Equals("-1")) {
				// Draw: hands are revealed and every seat plays its draw reaction directly, with
				// no lightning step.
				HuAction(4);
				SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
				SendNotification(SettlementMediator.NAME + GameFacade.SHOW_SUFFIX + " liu ju");
				_pProxy.HideRedEffect();
				_pProxy.HideHuEffect();
			} else {
				winsite = (PlayerSite)System.Convert.ToInt32(tmpSplit[0]);
				// When someone discarded the winning tile and it is the latest discard, the
				// lightning effect plays and the loser's current-card animation stops.
				// StartLightning is scheduled with zero delay in every win case, so the reveal
				// runs through CoroutineManager after this method returns.
				bool isLastCard = _lastID.Equals(tmpSplit[11]);
				if (losesite != -1 && isLastCard) {
					_pProxy.ShowLightningEffect(winsite == PlayerSite.MySite);
					Main.instance.StartCoroutine(_pProxy.PlayerModels[(PlayerSite)losesite].StopCurPlayCard());
				}
				CoroutineManager.Instance.Play(0f, StartLightning);
			}
			_gproxy.TingAutoPlay = false;
		}

		/// <summary>
		/// 发牌(洗牌)
		/// </summary>
		public override void DealCards(string msg) {
			// The first message of a deal hides the hand, buttons and start countdown and resets
			// the card data, unless Continue has set _autoContinue. _dealCardsFinish then stays
			// true until the final message, so later ones skip this.
			if (!_autoContinue && !_dealCardsFinish) {
				SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
				//隐藏自己手牌相关操作和意外情况引起的事件
				SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");
				//隐藏游戏开始倒计时
				SendNotification(GameLoadingMediator.NAME + GameFacade.HIDE_SUFFIX);
				SendNotification(DeskMediator.NAME + GameFacade.SHOW_SUFFIX);
				_pProxy.ResetCardData();
			}
			if (!_dealCardsFinish) {
				SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
			}
			_dealCardsFinish = true;
			_autoContinue = false;

			_gproxy.IsStandUp = false;
			_gproxy.SettlementPlaying = false;

			// msg[0] picks the kind: '0' goes to InitPosition, '1' to IsReady and InitBanker, and
			// anything else is the full deal handed to InitCardDate. An empty msg throws here.
			char temp = msg[0];

			if (temp.Equals('0')) {
				SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " next exit");
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, false);
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, false);
				SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
				SendNotification(SetBankerMediator.NAME + GameFacade.HIDE_SUFFIX);
				InitPosition(msg);
			} else if (temp.Equals('1')) {
				IsReady();
				SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
				InitBanker(msg);
			} else {
				// Full deal: the hand view is cleared and the card data built from msg; the
				// waiting, deal and restore flags are reset and the table message delay is set to
				// 1 s. The DUIHUANHUAFEI bubble shown while waiting is hidden 3 s later by
				// HideHuaFeiQipao.
				SendNotification(HandCardMediator.NAME + GameFacade.CLEAR_SUFFIX + " data");
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, true);
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, true);
				Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
				if (gameProxy.IsWaiting) {
					SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUANHUAFEI_SETACTIVE, true);
				}
				CoroutineManager.Instance.Play(3f, HideHuaFeiQipao);
				_pProxy.InitCardDate(msg, false);
				//重置界面按鈕
				SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX);
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.HIDE_SUFFIX + GameFacade.INFO_SUFFIX);
				gameProxy.IsWaiting = false;
				_dealCardsFinish = false;
				_canUpdateCards = false;
				_isRestitutionTing = false;
				PeldaVio.GameHall.TableMessageEvent.SetMessageDelayTime(1f);
			}

			SendNotification("closepregameresult");
			SendNotification(SettlementMediator.NAME + "toggle fen bg", true);

		}

		private void HideHuaFeiQipao() {
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUANHUAFEI_SETACTIVE, false);
		}

		public virtual void IsReady() {
		}




		/// <summary>
		/// 更新牌
		/// </summary>
		public override void UpdateCards(string msg) {
			// Hand update split on ';'. Field 0 "0" is the own seat: field 1 is the comma
			// separated hand and each later field one meld. Otherwise field 0 is the seat and
			// field 1 a count turned into that many "bg" placeholders, so "2;13" gives 13; later
			// fields are melds again. Melds are cleared and rebuilt on every update.
			string[] tmpSplit = msg.Split(new char[] { ';' });

			if (tmpSplit[0].Equals("0")) {
				string[] handCard = tmpSplit[1].Split(new char[] { ',' });
				_pProxy.PlayerModels[PlayerSite.MySite].HandCards = handCard;
				if (_isRestitutionTing) {
					if (handCard.Length % 3 == 2) {
						_pProxy.PlayerModels[PlayerSite.MySite].GetCard(handCard[handCard.Length - 1]);
					}
				}

				_pProxy.PlayerModels[PlayerSite.MySite].ClearDownCards();
				for (int i = 2; i < tmpSplit.Length; i++) {
					if (tmpSplit[i] != null) {
						ShowCardInfo info = new ShowCardInfo(tmpSplit[i], PlayerSite.MySite);
						_pProxy.PlayerModels[PlayerSite.MySite].DownCards.Add(info);
					}
				}
				// Own hand changes are shown only once _canUpdateCards is set; other seats redraw
				// at once.
				if (_canUpdateCards) {
					SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + GameFacade.CARD_SUFFIX);
				}

			} else {
				PlayerSite site = (PlayerSite)System.Convert.ToInt32(tmpSplit[0]);
				int count = System.Convert.ToInt32(tmpSplit[1]);
				string[] handCard = new string[count];
				for (int i = 0; i < count; i++) {
					handCard[i] = "bg";
				}

				_pProxy.PlayerModels[site].HandCards = handCard;
				_pProxy.PlayerModels[site].ClearDownCards();
				for (int i = 2; i < tmpSplit.Length; i++) {
					if (tmpSplit[i] != null) {
						ShowCardInfo info = new ShowCardInfo(tmpSplit[i], site);
						_pProxy.PlayerModels[site].DownCards.Add(info);
					}
				}
				_pProxy.PlayerModels[site].UpdateCards();
			}


		}

		/// <summary>
		/// 玩家可以执行什么动作
		/// </summary>
		public override void CardEvent(string msg) {

			// Action prompt split on ','. Field 0 is the seat, 2 the action index, 3 a flag that
			// also moves the turn index when "1", 4-12 the Za, Peng, Gang, Zuan, Bian, Hu, Cancel,
			// GangZa and Ting flags, 13 the claimable tile ids and the last field the Hu fan.
			// Three fields carry only the turn; longer prompts are handled as 13, 15 or other
			// lengths above 3.
			_canUpdateCards = true;
			SendNotification(SetBankerMediator.NAME + GameFacade.HIDE_SUFFIX);
			_gproxy.Timer(msg);
			string[] split = msg.Split(new char[] { ',' });
			PlayerSite site = (PlayerSite)System.Convert.ToInt32(split[0]);

			SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " look ting");
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX + " ting");
			if (site == PlayerSite.MySite) {

				_pProxy.IsMyTurn = true;

				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, false);
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, false);
				SendNotification(InterestingMediator.NAME + GameFacade.BOUNCE_SUFFIX);
				// In auto-play the own Za, Peng, Zuan and Bian flags are zeroed before ActionList
				// reads them, so those prompts are not offered; Gang, GangZa, Hu and Ting are
				// left.
				if (_gproxy.AutoPlayState) {
					if (split[4].Equals("1") || split[5].Equals("1") || split[7].Equals("1") || split[8].Equals("1")) {
						split[4] = "0";
						split[5] = "0";
						split[7] = "0";
						split[8] = "0";
					}
				}

			} else {
				_pProxy.IsMyTurn = false;

				// On another seat's turn with action index "0", a player who can win and is in
				// real ting gets auto-play on, except when local auto-play is on and TingAutoPlay
				// is off, where only the ting alert plays.
				if (split[2].Equals("0")) {
					bool isCanWin = PeldaVio.HhMjClient.TingPromptList.GetHuPromptList() != null;

					if (isCanWin && _gproxy.IsRealTing) {
						if (_gproxy.TingAutoPlay) {
							SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, isCanWin);
							SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", _gproxy.LocalAutoPlay);
						} else {
							if (!_gproxy.LocalAutoPlay) {
								_gproxy.TingAutoPlay = true;
								SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, isCanWin);
								SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", _gproxy.LocalAutoPlay);
							} else {
								SendNotification(HandCardMediator.NAME + "start play ting alert effect");
							}
						}
					}
				}
			}

			_pProxy.ActionIndex = split[2];
			if (actions == null) {
				actions = new List<SendPlayActionType>();
			} else {
				actions.Clear();
			}

			// The || short-circuits, so a three-field prompt never reads split[3]; either case
			// moves the turn index to the seat.
			if (split.Length == 3 || split[3].Equals("1")) {

				int site2 = Convert.ToInt32(split[0]);
				PlayerSite index = (PlayerSite)site2;

				SendNotification(DeskMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " index", index);
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " index", index);

			}

			// Thirteen fields carry no tile list, so OtherCurCard keeps what an earlier prompt
			// stored.
			if (split.Length == 13) {


				string id = _pProxy.PlayerModels[PlayerSite.MySite].CurCardID;
				actions = ActionList(split);
				SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " my action", actions);

				SendPlayGetCardEffect(split[3], split);
			} else if (split.Length > 3) {

				if (split.Length == 15) {

					// Field 13 holds two-character tile ids: longer than two characters it is cut
					// into pairs, "1213" giving "12" and "13", with an odd last character dropped
					// by the integer division; otherwise it is stored whole.
					if (split[13].Length > 2) {

						_pProxy.OtherCurCard.Clear();
						for (int i = 0; i < split[13].Length / 2; i++) {

							String tempCard = split[13].Substring(i * 2, 2);
							_pProxy.OtherCurCard.Add(tempCard);

						}
						actions = ActionList(split);
						SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " my action", actions);
						SendPlayGetCardEffect(split[3], split);
					} else {

						_pProxy.OtherCurCard.Clear();
						_pProxy.OtherCurCard.Add(split[13]);
						actions = ActionList(split);
						SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " my action", actions);
						SendPlayGetCardEffect(split[3], split);
					}
				} else {
					if (split[13].Length > 2) {
						_pProxy.OtherCurCard.Clear();
						for (int i = 0; i < split[13].Length / 2; i++) {

							String tempCard = split[13].Substring(i * 2, 2);
							_pProxy.OtherCurCard.Add(tempCard);

						}
						actions = ActionList(split);
						SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " my action", actions);
						SendPlayGetCardEffect(split[3], split);
					} else {
						_pProxy.OtherCurCard.Clear();
						_pProxy.OtherCurCard.Add(split[13]);
						actions = ActionList(split);
						SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " my action", actions);
						SendPlayGetCardEffect(split[3], split);
					}


				}
			}
			// actions was cleared or rebuilt above, so a three-field prompt never carries Hu here.
			// A Hu prompt keeps the whole message in JCMD, and when field 3 is not "1" and the
			// first claimable tile is the latest discard the Hu effect is shown.
			if (actions.Contains(SendPlayActionType.Hu)) {

				_gproxy.JCMD = msg;
				if (!split[3].Equals("1") && _pProxy.OtherCurCard[0].Equals(_lastID)) {
					_pProxy.ShowHuEffect();
				}
			}

			DealAutoPlay(split);
		}

		/// <summary>
		/// True when Bian is offered and the own model reports a bian, or Zuan is offered and it
		/// reports a zuan; CardEvent must have set actions first.
		/// </summary>
		private bool ActionContainBianZuan() {
			bool isContain = false;
			if (actions.Contains(SendPlayActionType.Bian)) {
				if (_pProxy.PlayerModels[PlayerSite.MySite].IsHaveBian()) {
					isContain = true;
				}
			}

			if (actions.Contains(SendPlayActionType.Zuan)) {
				if (_pProxy.PlayerModels[PlayerSite.MySite].IsHaveZuan()) {
					isContain = true;
				}
			}

			return isContain;
		}

		/// <summary>
		/// Acts only while auto-play is on and it is this seat's turn. Gang, GangZa and Hu switch
		/// auto-play off so the player chooses; any other prompt keeps it on and passes fields 2, 3
		/// and 10 to AutoPlay.
		/// </summary>
		protected void DealAutoPlay(string[] jcmd) {

			if (_gproxy.AutoPlayState && _pProxy.IsMyTurn) {
				if (actions.Contains(SendPlayActionType.Gang) || actions.Contains(SendPlayActionType.GangZa) || actions.Contains(SendPlayActionType.Hu)) {
					SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, false);
				} else {
					SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, true);
					SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", true);
					SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");
					List<string> list = new List<string>();
					list.Add(jcmd[2]);
					list.Add(jcmd[3]);
					list.Add(jcmd[10]);

					// With 3n+2 tiles in hand, for example 14, AutoPlay runs after 0.4 s;
					// otherwise at once.
					if (_pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2) {
						CoroutineManager.Instance.Play(0.4f, AutoPlay, list);
					} else {
						AutoPlay(list);
					}

				}
			}
		}

		/// <summary>
		/// Builds the offered actions in fixed flag order from fields 4-12. The button sound plays
		/// for Za and Peng only when local auto-play is off or real ting is on, and always for Gang
		/// and GangZa. Hu also stores the last field as HuFan. Ting needs more than 12 fields and
		/// IsSiTing off, and adds Cancel first if it is missing. Each call plays its sounds again.
		/// </summary>
		protected List<SendPlayActionType> ActionList(string[] jcmd) {
			List<SendPlayActionType> list = new List<SendPlayActionType>();

			if (jcmd[4].Equals("1")) {
				if (!_gproxy.LocalAutoPlay || _gproxy.IsRealTing) {
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
				}
				list.Add(SendPlayActionType.Za);
			}
			if (jcmd[5].Equals("1")) {
				if (!_gproxy.LocalAutoPlay || _gproxy.IsRealTing) {
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
				}
				list.Add(SendPlayActionType.Peng);
			}
			if (jcmd[6].Equals("1")) {
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
				list.Add(SendPlayActionType.Gang);
			}
			if (jcmd[7].Equals("1")) {
				list.Add(SendPlayActionType.Zuan);
			}

			if (jcmd[8].Equals("1")) {

				list.Add(SendPlayActionType.Bian);
			}
			if (jcmd[9].Equals("1")) {
				list.Add(SendPlayActionType.Hu);
				_gproxy.HuFan = Convert.ToInt32(jcmd[jcmd.Length-1]);
			}

			if (jcmd[10].Equals("1")) {
				list.Add(SendPlayActionType.Cancel);
			}
			if (jcmd[11].Equals("1")) {
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
				list.Add(SendPlayActionType.GangZa);
			}

			if (jcmd.Length > 12 && jcmd[12].Equals("1") && !_gproxy.IsSiTing) {   //可听
				if (!list.Contains(SendPlayActionType.Cancel)) {
					list.Add(SendPlayActionType.Cancel);
				}
				list.Add(SendPlayActionType.Ting);
			}

			return list;
		}

		/// <summary>
		/// cmd is field 3 of the prompt. When it is "1" and actions exist, the get-card effect
		/// shows if CanShowGetCard allows and local auto-play is off or real ting is on. Otherwise,
		/// with actions and isAutoState off, the red effect shows, limited for a 15-field Hu prompt
		/// to a first claimable tile equal to the latest discard.
		/// </summary>
		protected void SendPlayGetCardEffect(string cmd, string[] jcmd) {
			// Any exception, such as indexing an empty OtherCurCard, is swallowed, so no effect
			// shows and CardEvent carries on.
			try {
				List<SendPlayActionType> actions = ActionList(jcmd);
				if (actions.Count > 0 && cmd.Equals("1")) {
					//check action is zi mo
					if (CanShowGetCard(jcmd)) {
						if (!_gproxy.LocalAutoPlay || _gproxy.IsRealTing) {
							SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " get card effect");
						}
					}
				} else if (actions.Count > 0 && !cmd.Equals("1") && !_gproxy.isAutoState) {
					if (jcmd.Length == 15 && actions.Contains(SendPlayActionType.Hu)) {


						if (_pProxy.OtherCurCard[0].Equals(_lastID)) {
							_pProxy.ShowRedEffect();
						}
					} else {

						_pProxy.ShowRedEffect();
					}
				}
			} catch {
			}
		}

		/// <summary>
		/// Decides the get-card effect for the own seat only, checking flags in field order. Za,
		/// Peng, Zuan and Bian return true at once and Hu returns false, so Peng with Hu gives
		/// true. Gang and GangZa show it only when IsGang or IsGuoGang holds. A Ting flag alone
		/// returns false; next to Gang or GangZa the gang result decides.
		/// </summary>
		private bool CanShowGetCard(string[] jcmd) {
			int site = Convert.ToInt32(jcmd[0]);
			PlayerSite index = (PlayerSite)site;
			if (index != PlayerSite.MySite) {
				return false;
			}
			bool isShowdi = true;

			List<SendPlayActionType> actions = new List<SendPlayActionType>();

			if (jcmd[4].Equals("1")) {
				return true;
			}
			if (jcmd[5].Equals("1")) {
				return true;
			}
			if (jcmd[6].Equals("1")) {
				isShowdi = IsGang() || IsGuoGang();
				actions.Add(SendPlayActionType.Gang);
			}
			if (jcmd[7].Equals("1")) {
				return true;
			}

			if (jcmd[8].Equals("1")) {
				return true;
			}
			if (jcmd[9].Equals("1")) {
				return false;
			}

			if (jcmd[11].Equals("1")) {
				isShowdi = IsGang() || IsGuoGang();
				actions.Add(SendPlayActionType.GangZa);
			}

			if (jcmd.Length > 12 && jcmd[12].Equals("1")) {   //可听
				actions.Add(SendPlayActionType.Ting);
				if (actions.Count == 1) {
					return false;
				}
			}

			return isShowdi;
		}

		/// <summary>
		/// True only with four or more hand entries equal to the current card id; three copies
		/// return false.
		/// </summary>
		private bool IsGang() {
			int count2 = 0;
			foreach (string card in _pProxy.PlayerModels[PlayerSite.MySite].HandCards) {
				if (card.Equals(_pProxy.PlayerModels[PlayerSite.MySite].CurCardID)) {
					count2++;
				}
			}
			if (count2 > 3) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when an exposed Peng or Za starts with the current card id.
		/// </summary>
		private bool IsGuoGang() {
			foreach (var downCard in _pProxy.PlayerModels[PlayerSite.MySite].DownCards) {
				if (downCard.Type == ShowCardType.PENG || downCard.Type == ShowCardType.ZA) {
					if (downCard.Cards[0].Equals(_pProxy.PlayerModels[PlayerSite.MySite].CurCardID)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Plays the voice and effect for action code act with the seat's voice number, male when
		/// userSex is 1 and female otherwise. Codes 9 and 10 stop the background music first, 6, 7
		/// and 8 share one clip, and codes not listed, such as the discard code "0", play nothing
		/// here.
		/// </summary>
		protected void PlayEventSound(PlayerSite site, string act) {
			int sexInt = _pProxy.Players[site].userSex;
			PersonSex sex = (sexInt == 1) ? PersonSex.Man : PersonSex.Women;
			int number = _pProxy.GetSoundNumber(site);
			switch (act) {
				case "9":
					MahjongSoundPlay.Instance.StopBackgroundSound();
					MahjongSoundPlay.Instance.PlayEventSound("06", sex, number);
					break;
				case "10":
					MahjongSoundPlay.Instance.StopBackgroundSound();
					MahjongSoundPlay.Instance.PlayEventSound("08", sex, number);
					break;
				case "1":
					MahjongSoundPlay.Instance.PlayEventSound("00", sex, number);
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					break;
				case "6":
				case "8":
				case "7":
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					MahjongSoundPlay.Instance.PlayEventSound("01", sex, number);
					break;
				case "2":
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					MahjongSoundPlay.Instance.PlayEventSound("02", sex, number);
					break;
				case "3":
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					MahjongSoundPlay.Instance.PlayEventSound("03", sex, number);
					break;
				case "4":
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					MahjongSoundPlay.Instance.PlayEventSound("04", sex, number);
					break;
				case "5":
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					MahjongSoundPlay.Instance.PlayEventSound("05", sex, number);
					break;
				case "11":
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
					MahjongSoundPlay.Instance.PlayEventSound("09", sex, number);
					break;
			}
		}

		/// <summary>
		/// Sets the auto-play button, ting star effect, sihu alert and the client's UI auto-play
		/// flag together; state 2 mirrors LocalAutoPlay, states 1 and 3 switch it off, and any
		/// other value changes nothing.
		/// </summary>
		protected void SetAutoPlayButtonState(int state) {
			switch (state) {
				//不能听
				case 1:

					SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, false);
					SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", false);
					SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", false);
					SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + "cancleting");

					PeldaVio.HhMjClient.TableWin.SetUiAutoPlay(false);
					break;

				//能听并且开启自动
				case 2:
					SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " look ting");

					SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, true);
					SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", _gproxy.LocalAutoPlay);
					SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", false);

					PeldaVio.HhMjClient.TableWin.SetUiAutoPlay(_gproxy.LocalAutoPlay);
					break;
				//能听并且关闭自动
				case 3:
					SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, false);
					SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", false);
					SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", true);
					SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + "cancleting");

					PeldaVio.HhMjClient.TableWin.SetUiAutoPlay(false);
					break;
			}
		}

		/// <summary>
		/// 玩家的动作
		/// </summary>
		public override void PlayCard(string msg) {
			// Seat action split on ',': field 0 seat, 1 action code, 2 tile id. Code "0" is a
			// discard; other codes become a notification to the hand view, and all but 9, 10 and
			// 11 also update the seat's melds and hand.
			string[] split = msg.Split(new char[] { ',' });
			PlayerSite site = (PlayerSite)System.Convert.ToInt32(split[0]);

			if (site == PlayerSite.MySite) {
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, true);
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, true);
				// Own melds get the tile-down sound for codes 1, 2, 4, 5, 6, 7 and 8.
				if (split[1].Equals("1") || split[1].Equals("2") || split[1].Equals("4") || split[1].Equals("5") || split[1].Equals("5") || split[1].Equals("6") || split[1].Equals("7") || split[1].Equals("8")) {
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.PengCardDown);
				}
			}

			if (split[1].Equals("9") || split[1].Equals("10")) {
				SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + "cancleting");
				if (site != PlayerSite.MySite) {
					_pProxy.HideHuEffect();
				}
			}

			int sexInt = _pProxy.Players[site].userSex;
			PersonSex sex = (sexInt == 1) ? PersonSex.Man : PersonSex.Women;
			PlayEventSound(site, split[1]);
			List<int> sendCmd = new List<int>();


			//隐藏操作按钮
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");

			_pProxy.HideRedEffect();

			// Codes 1, 2, 6 and 7 take the latest discard when its id matches: that tile gets the
			// alpha material and the discarder's current-card animation stops.
			if (split[1].Equals("1") || split[1].Equals("2") || split[1].Equals("6") || split[1].Equals("7")) {

				if (_last != null) {
					if (_lastID.Equals(split[2])) {
						_last.GetComponent<Renderer>().material = GameManage.Instance.GetAlphaMaterial(_lastID);
						Main.instance.StartCoroutine(_pProxy.PlayerModels[_lastSite].StopCurPlayCard());
					}
				}
			}
			bool isCanWin = PeldaVio.HhMjClient.TingPromptList.GetHuPromptList() != null;
			// Discard: the returned transform, id and seat become the latest discard for later
			// claims and Settlement.
			if (split[1].Equals("0")) {
				//出牌
				_last = _pProxy.PlayerModels[site].PlayACard(split[2]);

				MahjongSoundPlay.Instance.PlayCardSound(split[2], sex, _pProxy.GetSoundNumber(site));
				_pProxy.lastCard = _last;
				_lastID = split[2];
				_lastSite = site;

				if (site == PlayerSite.MySite) {
					SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " look ting");
					SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX + " ting");
					SendNotification(HandCardMediator.NAME + "cancel ting");

					SendNotification(HandCardMediator.NAME + "can not play card", true);

					// After an own discard the auto-play controls follow the winning prompt: with
					// real ting, state 2 once TingAutoPlay is on or gets switched on; with local
					// auto-play on but TingAutoPlay off, the tile is removed locally and only the
					// ting alert plays; without real ting state 3; with no winning prompt state 1.
					if (isCanWin) {
						if (_gproxy.IsRealTing) {
							if (_gproxy.TingAutoPlay) {
								SetAutoPlayButtonState(2);
							} else {
								if (!_gproxy.LocalAutoPlay) {
									_gproxy.TingAutoPlay = true;
									SetAutoPlayButtonState(2);
								} else {
									PlayUpdateCard(split[2]);
									SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", false);

									SendNotification(HandCardMediator.NAME + "start play ting alert effect");
									PeldaVio.HhMjClient.TableWin.SetUiAutoPlay(true);
								}
							}
						} else {
							SetAutoPlayButtonState(3);
						}
					} else {
						SetAutoPlayButtonState(1);
					}
				} else {
					// Another seat's discard only picks state 2, 3 or 1 from the same checks.
					if (isCanWin) {
						if (_gproxy.IsRealTing) {
							SetAutoPlayButtonState(2);
						} else {
							SetAutoPlayButtonState(3);
						}
					} else {
						SetAutoPlayButtonState(1);
					}
				}
			} else {
				//发送通知

				sendCmd.Add((int)site);
				// The hand view gets [seat, action code]; codes 9, 10 and 11 stop after that.
				int actionId = System.Convert.ToInt32(split[1]);
				sendCmd.Add(actionId);
				SendNotification(HandCardMediator.NAME + "card event", sendCmd);

				if (!split[1].Equals("9") && !split[1].Equals("10") && !split[1].Equals("11")) {
					if (isCanWin) {
						if (_gproxy.IsRealTing) {
							SetAutoPlayButtonState(2);
						} else {
							SetAutoPlayButtonState(3);
						}
					} else {
						SetAutoPlayButtonState(1);
					}
					// Codes 2, 3, 7 and 8 upgrade an exposed Peng or Za of the same tile: the old
					// entry is destroyed and replaced in place by a four-tile entry, type 4 for
					// code 7 and 5 for code 8, so "1,2,25" over a peng of 25 gives
					// "2,25,25,25,25". The method then returns without changing the hand.
					if (split[1].Equals("2") || split[1].Equals("3") || split[1].Equals("7") || split[1].Equals("8")) {
						for (int i = 0; i < _pProxy.PlayerModels[site].DownCards.Count; i++) {
							ShowCardInfo info = _pProxy.PlayerModels[site].DownCards[i];
							if (info.Type == ShowCardType.PENG || info.Type == ShowCardType.ZA) {
								if (info.Cards[0].Equals(split[2])) {
									info.Destory();
									//改相应的牌
									string new_cmd = string.Empty;
									switch (split[1]) {
										case "2":
											new_cmd = split[1] + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
											break;
										case "3":
											new_cmd = split[1] + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
											break;
										case "7":
											new_cmd = "4" + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
											break;
										case "8":
											new_cmd = "5" + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
											break;
									}

									_pProxy.PlayerModels[site].DownCards[i] = new ShowCardInfo(new_cmd, site);

									if (site != PlayerSite.MySite) {
										_pProxy.PlayerModels[site].UpdateCards();
									}

									return;
								}
							}
						}
					}

					if (!_pProxy.PlayerModels.ContainsKey(site)) {
						return;
					}

					if (_pProxy.PlayerModels[site].HandCards == null) {
						return;
					}

					// The hand becomes Length - 3 "bg" placeholders, 13 giving 10, for every seat
					// including the own one.
					int length = _pProxy.PlayerModels[site].HandCards.Length - 3;
					string[] handCards = new string[length];
					for (int i = 0; i < length; i++) {
						handCards[i] = "bg";
					}

					_pProxy.PlayerModels[site].HandCards = handCards;

					//放到数据当中去

					String cmd = string.Empty;
					// Each code maps to a meld string of type then tiles. Codes 1 and 6 give three
					// copies as types 0 and 1, 2 and 3 four copies under their own code, 7 and 8
					// four copies as types 4 and 5. Code 4 gives type 6 with the neighbours, "05"
					// giving "6,04,05,06". Code 5 gives type 7 with the two ids below when the
					// second character is '2', "12" giving "7,10,11,12", else the two above, "17"
					// giving "7,17,18,19".
					int new_id = System.Convert.ToInt32(split[2]);
					switch (split[1]) {
						case "1":
							cmd = "0" + "," + split[2] + "," + split[2] + "," + split[2];
							break;
						case "2":
							cmd = split[1] + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
							break;
						case "3":
							cmd = split[1] + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
							break;
						case "4":
							cmd = "6" + "," + (new_id - 1).ToString().PadLeft(2, '0') + "," + split[2] + "," + (new_id + 1).ToString().PadLeft(2, '0');
							break;
						case "5":
							if (split[2][1].Equals('2')) {
								cmd = "7" + "," + (new_id - 2).ToString().PadLeft(2, '0') + "," + (new_id - 1).ToString().PadLeft(2, '0') + "," + split[2];
							} else {
								cmd = "7" + "," + split[2] + "," + (new_id + 1).ToString().PadLeft(2, '0') + "," + (new_id + 2).ToString().PadLeft(2, '0');
							}

							break;
						case "6":
							cmd = "1" + "," + split[2] + "," + split[2] + "," + split[2];
							break;
						case "7":
							cmd = "4" + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
							break;
						case "8":
							cmd = "5" + "," + split[2] + "," + split[2] + "," + split[2] + "," + split[2];
							break;
					}

					// Only other seats set PlayDownCardEffect.
					if (site != PlayerSite.MySite) {
						ShowCardInfo info = new ShowCardInfo(cmd, site);
						_pProxy.PlayerModels[site].DownCards.Add(info);
						_pProxy.PlayerModels[site].PlayDownCardEffect = true;
					} else {
						ShowCardInfo info = new ShowCardInfo(cmd, site);
						_pProxy.PlayerModels[site].DownCards.Add(info);
					}

					// After an own code 4 or 5 the hand view gets "can not play card" with false.
					if (split[1].Equals("4") || split[1].Equals("5")) {
						if (site == PlayerSite.MySite) {
							SendNotification(HandCardMediator.NAME + "can not play card", false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the first tile equal to playOut, if there is one, and sorts the rest with the
		/// default string comparer; ["05","12","03"] without "12" becomes ["03","05"].
		/// </summary>
		protected void PlayUpdateCard(string playOut) {
			List<string> list = new List<string>(_pProxy.PlayerModels[PlayerSite.MySite].HandCards);

			for (int i = 0; i < list.Count; i++) {
				if (list[i].Equals(playOut)) {
					list.RemoveAt(i);
					break;
				}
			}

			list.Sort();

			_pProxy.PlayerModels[PlayerSite.MySite].HandCards = list.ToArray();
		}

		/// <summary>
		/// Opens the settlement and clears the table views at the end of a hand. DeleteDeskModels
		/// is removed before being added, so repeated calls keep one subscription, and the card
		/// data is reset again when the settlement effect finishes.
		/// </summary>
		protected void WaitForTime() {
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.HIDE_SUFFIX + GameFacade.INFO_SUFFIX);
			SendNotification(SetBankerMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(SettlementMediator.NAME + GameFacade.SHOW_SUFFIX);
			_pProxy.ResetCardData();
			_pProxy.ClearEventEffet();
			SendNotification(GameMenuMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(LuckBoxMediator.NAME + GameFacade.HIDE_SUFFIX + LuckBoxMediator.PRESSBOX_INFO);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, false);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, false);
			SendNotification(DeskMediator.NAME + "stop update position");
			SendNotification(DeskPlayerInfoMediator.NAME + "stop update");
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);

			SettlementMediator sett = Facade.RetrieveMediator(SettlementMediator.NAME) as SettlementMediator;
			sett.effectFinish -= DeleteDeskModels;
			sett.effectFinish += DeleteDeskModels;
		}
		void DeleteDeskModels() {
			_pProxy.ResetCardData();
		}

		/// <summary>
		/// Waits the lightning effect's length before the hands are revealed.
		/// </summary>
		protected void StartLightning() {
			float time = _pProxy.GetLightningTime();
			//延迟时间与其他效果同时播放
			CoroutineManager.Instance.Play(time, WaitForLightning);
		}

		private void WaitForLightning() {
			ShowHuProc();
		}

		/// <summary>
		/// An own win hides the hand view and redraws the own model first. HuAction runs only while
		/// player models exist, so after BackLoginUnLoad has cleared them a late timer does
		/// nothing.
		/// </summary>
		private void ShowHuProc() {
			if (winsite == PlayerSite.MySite) {
				SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
				_pProxy.PlayerModels[PlayerSite.MySite].UpdateCards();
			}
			if (_pProxy.PlayerModels != null && _pProxy.PlayerModels.Count > 0) {
				HuAction((int)winsite);
			}
		}

		/// <summary>
		/// 抓牌
		/// </summary>
		public override void GetCard(string msg) {
			// Draw message split on ',': field 1 seat, 2 remaining count, 3 tile id. Seat 0 is the
			// own seat: its tile goes through _pProxy.GetCard and the turn index moves there.
			// Other seats draw a hidden tile, and their draw re-enables the lucky box buttons.
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.DrawAcard);
			string[] split = msg.Split(new char[] { ',' });

			int site = System.Convert.ToInt32(split[1]);

			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");
			_pProxy.HideRedEffect();
			if (site == 0) {
				PlayerSite index = (PlayerSite)site;
				SendNotification(DeskMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " index", index);
				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " index", index);
				SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " di effect", true);
				_pProxy.GetCard(split[3]);
			} else {
				_pProxy.PlayerModels[(PlayerSite)site].GetCard();
				SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " di effect", false);

				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, true);
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, true);
			}

			_gproxy.Count = System.Convert.ToInt32(split[2]);

			SendNotification(DeskMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + GameFacade.NUM_SUFFIX);
		}

		/// <summary>
		/// 接收玩家托管状态
		/// </summary>
		/// <param name="msg"></param>
		public override void AutoPlayState(string msg) {
			// Only "1" turns it on; while isAutoState is set, SendPlayGetCardEffect shows no red
			// effect.
			bool state = msg.Equals("1") ? true : false;

			_gproxy.isAutoState = state;
			SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " auto cancel", state);

			SendNotification(GameMenuMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " button");

		}

		/// <summary>
		/// 点击了继续
		/// </summary>
		public override void Continue() {

			// Runs the base behaviour, clears the round info and marks the next DealCards as an
			// auto-continue. Exceptions from the two client calls are swallowed, so a failure
			// there leaves the flag set anyway.
			base.Continue();

			_gproxy.CurInfo.Reset();

			_autoContinue = true;

			try{
				PeldaVio.Comm.GameClient.SetExitPartState(_gproxy.WaitForOut);
				PeldaVio.GameHall.GameClient.SetCanStartNextPart();
			}catch{
			}
		}

		/// <summary>
		/// 停止该游戏，返回大厅
		/// </summary>
		public override void BackLobby() {
			// Stops delays and leaves the room before the game resources are destroyed, then
			// releases the exit overlay.
			_gproxy.EmptyTableMessage = false;
			CoroutineManager.Instance.Stop();

			PeldaVio.GameHall.XDataMessage.m_GameClient.LogoutGameRoom();
			SendNotification(Commands.DESTORYGAMERERERESOURCE);

			UILoading.Instance.Hide(UILoadingBtn.EXIT_GAME_TABLE);
			UIMask.Instance.UnLock(UILoadingBtn.EXIT_GAME_TABLE);
		}

		/// <summary>
		/// 重新连接，拉取该局牌的信息
		/// </summary>
		public override void RecoveryGame() {
			// Keeps CurInfo while a settlement is playing, then locks the recovery overlay that
			// CleatTable or UnLockRecoverGame releases.
			if (!_gproxy.SettlementPlaying) {
				_gproxy.CurInfo.Reset();
			}

			UILoading.Instance.Show(UILoadingBtn.RECOVERYGAME, QueueNumber.Twelfth);
			UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID(ResourceSetting.Recovering_Game));
			UIMask.Instance.Lock(UILoadingBtn.RECOVERYGAME, MASKDEPTH);

		}

		/// <summary>
		/// Picks settlement messages out of a queue of raw strings. Only items containing
		/// On_MessageFromClient with more than three '^' fields count; field 3 is the data and its
		/// first character the header. 'V' fills slot 0 and 'L' slot 1, each without the header,
		/// and later ones overwrite. An 'L' with nothing before it is stored whole with its header,
		/// which RecoveryGameAtEnd checks. The list holds at most two items.
		/// </summary>
		protected List<string> GetSettlementMsg(System.Collections.ArrayList dataMessages) {
			List<string> list = new List<string>();
			for (int i = 0; i < dataMessages.Count; i++) {
				string item = (string)dataMessages[i];
				if (!item.Contains("On_MessageFromClient")) {
					continue;
				}
				string[] msg = item.Split(new char[] { '^' });
				if (msg.Length <= 3) {
					continue;
				}
				string data = msg[3];
				char header = data[0];
				if (header == 'V') {
					if (list.Count == 0) {
						list.Add(data.Substring(1));
					} else {
						list[0] = data.Substring(1);
					}
				}
				if (header == 'L') {
					if (list.Count == 1) {
						list.Add(data.Substring(1));
					} else if (list.Count > 0) {
						list[1] = data.Substring(1);
					} else {
						list.Add(data);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// 有牌的，牌局结束后退出
		/// </summary>
		public override void RecoveryGameAtEnd(System.Collections.ArrayList dataMessages) {
			// Skipped while a settlement plays. A single item starting with 'L' is replayed
			// through Settlement; a single 'V' does nothing. Two items finish the round: an ended
			// match shows both and the settlement view, other cases go through GameEnd. With no
			// items GetCurPaiduiState decides: 0, if the client allows it, and 2 reset the view, 1
			// waits, any other value clears the table.
			if (_gproxy.SettlementPlaying) {
				return;
			}
			List<string> settlementMsg = GetSettlementMsg(dataMessages);
			if (settlementMsg.Count == 1) {
				char temp = settlementMsg[0][0];

				if (temp.Equals('L')) {
					Settlement(settlementMsg[0].Substring(1));
				}
			}
			else if (settlementMsg.Count == 2) {

				if (PeldaVio.Comm.GameClient.GetCurGameRoom().IsMatchRoom()) {
					//比赛场
					if (PeldaVio.Comm.GameClient.GetCurMatchInfo().IsEnd) {

						ShowSettlement(settlementMsg[0]);
						Settlement(settlementMsg[1]);
						SendNotification(SettlementMediator.NAME + GameFacade.SHOW_SUFFIX);
						SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
						SendNotification(SetBankerMediator.NAME + GameFacade.HIDE_SUFFIX);

					} else {

						GameEnd(settlementMsg);
					}

				} else {
					//普通房
					GameEnd(settlementMsg);
				}
			} else {
				int curState = PeldaVio.GameHall.XDataMessage.m_GameClient.GetCurPaiduiState();
				//初始
				if (curState == 0) {
					if (PeldaVio.Comm.GameClient.CanInitToBankTable()) {
						GameEndInitView();
					}
				}
					//等待下一局
				else if (curState == 1) {
				}
					//继续
				else if (curState == 2) {
					GameEndInitView();
				}
					//清空
				else {
					CleatTable();
				}


			}
		}

		/// <summary>
		/// Hides the in-game views and disables the lucky box buttons, the end-of-round view state
		/// shared by RecoveryGameAtEnd and CleatTable.
		/// </summary>
		public virtual void GameEndInitView() {
			SendNotification(InterestingMediator.NAME + GameFacade.BOUNCE_SUFFIX);
			SendNotification(GameMenuMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(LuckBoxMediator.NAME + GameFacade.HIDE_SUFFIX + LuckBoxMediator.PRESSBOX_INFO);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, false);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, false);
			SendNotification("openluckybox", LuckyType.Update);
			SendNotification(DeskMediator.NAME + "stop update position");
			SendNotification(DeskPlayerInfoMediator.NAME + "stop update");
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " waiting", false);
			SendNotification(SetBankerMediator.NAME + GameFacade.HIDE_SUFFIX);

		}


		/// <summary>
		/// 清空桌面
		/// </summary>
		public override void CleatTable() {

			// Only when no settlement plays: resets cards, info and music, shows the waiting desk
			// and reopens the lucky box. The recovery overlay is released in every case.
			if (!_gproxy.SettlementPlaying) {
				_pProxy.ResetCardData();

				_gproxy.CurInfo.Reset();

				// 停止背景音乐
				MahjongSoundPlay.Instance.StopBackgroundSound();

				SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX);
				SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " waiting", false);

				SendNotification(SettlementMediator.NAME + GameFacade.SHOW_SUFFIX, false);
				GameEndInitView();
				SendNotification("openluckybox", LuckyType.Open);
				SendNotification("openluckybox", LuckyType.Update);

				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, true);
				SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, true);
				SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " funny");
			}

			UILoading.Instance.Hide(UILoadingBtn.RECOVERYGAME);
			UIMask.Instance.UnLock(UILoadingBtn.RECOVERYGAME);

		}



		/// <summary>
		/// Only error 6 is handled, and not while GetCurPaiduiState is 1. The player is marked
		/// stood up; a visible settlement stays and only the cards are reset, otherwise the table
		/// is cleared. EmptyTableMessage stops the next StartShowAnimation from requesting continue
		/// until Load, InitPlayerInfo, BackLobby or BackLoginUnLoad clears it.
		/// </summary>
		public override void TakeInCallBack(int tableid, int err_code, string err_msg) {
			if (err_code == 6) {
				int curState = PeldaVio.GameHall.XDataMessage.m_GameClient.GetCurPaiduiState();
				if (curState == 1) {
					return;
				}
				_gproxy.IsStandUp = true;

				SendNotification(SettlementMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " button state", true);
				SettlementMediator settlement = Facade.RetrieveMediator(SettlementMediator.NAME) as SettlementMediator;
				if (settlement.IsViewActive) {
					SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " waiting", false);
					_pProxy.ResetCardData();
					SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX);
				} else {
					CleatTable();
				}
				_gproxy.EmptyTableMessage = true;
			}
		}

		/// <summary>
		/// The first two characters are read as single digits; only the second one selects a case,
		/// and 4 shows the two-second alert when a scene exists. A message shorter than two
		/// characters throws.
		/// </summary>
		public override void NetWork(string msg) {
			int err, err_msg;
			err = Convert.ToInt32(msg[0].ToString());
			err_msg = Convert.ToInt32(msg[1].ToString());
			switch (err_msg) {

				case 4:
					if (Main.instance.scene) {
						GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2, MsgType.Nomal));
					}
					break;
			}
		}

		/// <summary>
		/// "1" shows the same two-second alert as NetWork case 4; "0" and other states do nothing.
		/// </summary>
		public override void NetWorkDelayNotify(string state) {
			if (state == "1") {
				GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2, MsgType.Nomal));
			} else if (state == "0") {
			}
		}

		/// <summary>
		/// 重新连接回调函数
		/// </summary>
		/// <param name="state"></param>
		public override void ReConnectCallBack(int state) {
		}

		public override void LuckBoxCallBack() {
			SendNotification(SettlementMediator.NAME + "continuecurrentgame");
		}

		public override void LuckBoxCrabCallBack(int carbCount) {
		}

		//宝箱出现
		public override void LuckBoxAwardCallBack() {
		}

		/// <summary>
		/// Builds the audio id from id: its first three characters, a sex digit ("0" when userSex
		/// is 1, else "1"), the own voice number and id from index 5 on. For id "12345678", sex 1
		/// and voice 2 that is "12302678". UInt32.Parse throws on non-digits or values above
		/// 4294967295. The id plays locally, goes out with an "F" prefix, and the tip gets "0" plus
		/// id, the seat-prefixed form InterestingPlay also passes to the tip.
		/// </summary>
		public override void InterestingTranslate(string id) {
			int sexInt = _pProxy.Players[PlayerSite.MySite].userSex;

			string userSex = sexInt == 1? "0" : "1";
			string _SoundNumber = _pProxy.GetSoundNumber(PlayerSite.MySite).ToString();

			string interestingaudio = id.Substring(0, 3) + userSex + _SoundNumber + id.Substring(5);
			AudioClipManager.Instance.PlaySoundStart(UInt32.Parse(interestingaudio), false);
			PeldaVio.GameHall.GameClient.sendPlayAction("F" + interestingaudio);
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX + " tip", "0" + id);

		}

		public override void InterestingPlay(string msg) {

			// Subtracting 48, the code of '0', turns the seat digit into a number. The audio id
			// joins the first three and last three characters of the rest around that seat's sex
			// digit and voice number: "212399456" with userSex 2 and voice 1 gives
			// "123"+"1"+"1"+"456".
			int site = msg[0] - 48;
			string content = msg.Substring(1);
			int length = content.Length;
			string aaa = content.Substring(0, 3);
			PlayerSite myPlayerSite = (PlayerSite)site;
			string userSex = _pProxy.Players[myPlayerSite].userSex == 1 ? "0" : "1";
			string _SoundNumber = _pProxy.GetSoundNumber(myPlayerSite).ToString();
			string bbb = content.Substring(length - 3);
			string interestingaudio = aaa + userSex + _SoundNumber + bbb;
			AudioClipManager.Instance.PlaySoundStart(UInt32.Parse(interestingaudio), false);
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.SHOW_SUFFIX + " tip", msg);

		}

		public override void DisConnect() {
			SendNotification(GameMenuMediator.NAME + "disconnect", true);
		}

		/// <summary>
		/// 整局结束
		/// </summary>
		public override void GameEnd(List<string> list) {
			// Fills the settlement data, then hides the in-game views; list must hold the shape
			// message first and the score message second, as GetSettlementMsg returns them.
			InitGameEnd(list);
			SendNotification(InterestingMediator.NAME + GameFacade.BOUNCE_SUFFIX);
			SendNotification(GameMenuMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(LuckBoxMediator.NAME + GameFacade.HIDE_SUFFIX + LuckBoxMediator.PRESSBOX_INFO);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.BOX_ENABLE, false);
			SendNotification(LuckBoxMediator.NAME + GameFacade.SET_SUFFIX + LuckBoxMediator.DUIHUAN_HUAFEI_ENABLE, false);
			SendNotification("openluckybox", LuckyType.Update);
			SendNotification(DeskMediator.NAME + "stop update position");
			SendNotification(DeskPlayerInfoMediator.NAME + "stop update");
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
		}

		/// <summary>
		/// list[0] has the CardShape layout and list[1] the Settlement layout; only winner, loser,
		/// info, scores, gang scores, cards and fans are taken, and the views are set to the
		/// end-of-round state.
		/// </summary>
		public virtual void InitGameEnd(List<string> list) {
			string[] shapeSplit = list[0].Split(new char[] { ';' });
			string[] myCards = shapeSplit[3].Split(new char[] { ',' });
			string[] rightCards = shapeSplit[4].Split(new char[] { ',' });
			string[] oppositeCards = shapeSplit[5].Split(new char[] { ',' });
			string[] leftCards = shapeSplit[6].Split(new char[] { ',' });

			int win = System.Convert.ToInt32(shapeSplit[0]);
			int lose = System.Convert.ToInt32(shapeSplit[1]);
			GameInfo info = new GameInfo(win, lose, shapeSplit[2]);
			_gproxy.CurInfo = info;

			string[] scoreSplit = list[1].Split(new char[] { ';' });

			_gproxy.Scores.Clear();
			_gproxy.Scores.Add(scoreSplit[2]);
			_gproxy.Scores.Add(scoreSplit[3]);
			_gproxy.Scores.Add(scoreSplit[4]);
			_gproxy.Scores.Add(scoreSplit[5]);

			_gproxy.GangScores.Clear();
			_gproxy.GangScores.Add(scoreSplit[6]);
			_gproxy.GangScores.Add(scoreSplit[7]);
			_gproxy.GangScores.Add(scoreSplit[8]);
			_gproxy.GangScores.Add(scoreSplit[9]);

			_gproxy.CurInfo.Cards = scoreSplit[10];

			string[] fans = scoreSplit[13].Split(new char[] { ',' });
			_gproxy.Fans.Clear();
			for (int i = 0; i < fans.Length / 2; i++) {
				_gproxy.Fans.Add(fans[i * 2], fans[i * 2 + 1]);
			}

			SendNotification(SettlementMediator.NAME + GameFacade.SHOW_SUFFIX, false);
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX);
			SendNotification(InterestingMediator.NAME + GameFacade.BOUNCE_SUFFIX);
			SendNotification(GameMenuMediator.NAME + GameFacade.AUTO_METHOD_SUFFIX, false);
			SendNotification(GameMenuMediator.NAME + GameFacade.SHOW_SUFFIX + " sihu alert", false);
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.HIDE_SUFFIX + GameFacade.INFO_SUFFIX);
			SendNotification(DeskPlayerInfoMediator.NAME + "can click", false);
			SendNotification(HandCardMediator.NAME + GameFacade.HIDE_SUFFIX + " button");
			SendNotification(HandCardMediator.NAME + GameFacade.SHOW_SUFFIX + " auto cancel", false);
			SendNotification(HandCardMediator.NAME + GameFacade.STOP_METHOD_SUFFIX + " timer");
			SendNotification(HandCardMediator.NAME + GameFacade.SET_SUFFIX + " ting star effect", false);
			SendNotification(HandCardMediator.NAME + GameFacade.CLEAR_SUFFIX + " data");
		}


		/// <summary>
		/// Hides the settlement and hands the message to the banker proxy before the lucky box
		/// update.
		/// </summary>
		public override void DealCommandsH(string cmd) {
			SendNotification(SettlementMediator.NAME + GameFacade.HIDE_SUFFIX);
			BankerProxy bankerProxy = Facade.RetrieveProxy(BankerProxy.NAME) as BankerProxy;
			bankerProxy.UpdateMsg(cmd);
			SendNotification("openluckybox", LuckyType.Update);
		}

		public override void DealCommandsI(string cmd) {
			SendNotification(SetBankerMediator.NAME + GameFacade.SHOW_SUFFIX + " zuo la pao ti", cmd);

		}

		public override void DealCommandsY(string cmd) {

		}

		public override void DealCommandsP(string cmd) {
		}


		//自动托管
		public override void GiveCards() {
			PeldaVio.GameHall.GameClient.sendPlayAction("G1");
		}

		/// <summary>
		/// 退出游戏
		/// </summary>
		public override void BackLoginUnLoad() {
			// Full teardown on exit. Views and the lucky box are destroyed and IsGameFinish is
			// set, so the next Init plays the opening sequence. Down cards are cleared before the
			// models are dropped, _models goes null so the next InitModelAndAnimation rebuilds the
			// melds, the materials are emptied and the scene is destroyed at once; the proxy's
			// GameScene then compares equal to null for LoadSceneFinish.
			MahjongSoundPlay.Instance.StopBackgroundSound();
			PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = false;
			_gproxy.EmptyTableMessage = false;
			Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
			gameProxy.IsWaiting = false;
			gameProxy.waitingState = false;
			SendNotification(GameLoadingMediator.NAME + GameFacade.DESTORY);
			SendNotification(DeskMediator.NAME + GameFacade.DESTORY);
			SendNotification(GameMenuMediator.NAME + GameFacade.DESTORY);
			SendNotification(DeskPlayerInfoMediator.NAME + GameFacade.DESTORY);
			SendNotification(SetBankerMediator.NAME + GameFacade.DESTORY);
			SendNotification(HandCardMediator.NAME + GameFacade.DESTORY);
			SendNotification(SettlementMediator.NAME + GameFacade.DESTORY);
			SendNotification(InterestingMediator.NAME + "Destroy");
			SendNotification(ZLSMediator.NAME + GameFacade.DESTORY);
			SendNotification(WheelToSignUpMediator.NAME + "Destroy");

			SendNotification(BubbleMediator.NAME + GameFacade.DESTORY);
			SendNotification(ChampionshipMediator.NAME + GameFacade.DESTORY);

			SendNotification("openluckybox", LuckyType.Destory);
			MahjongGameProxy proxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
			proxy.IsGameFinish = true;
			proxy.CurInfo.Reset();
			PlayerProxy playerProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
			if (playerProxy.PlayerModels != null && playerProxy.PlayerModels.Count != 0) {
				foreach (var item in playerProxy.PlayerModels.Values) {
					item.ClearDownCards();
				}
				playerProxy.PlayerModels.Clear();
			}

			playerProxy.DianPao = null;
			playerProxy.ResetShowTaifei();

			ModelManager.Instance.UnLoadModels();
			_models = null;

			if (GameManage.Instance.MaterialMJs != null) {
				GameManage.Instance.MaterialMJs.Clear();
			}
			if (GameManage.Instance.AlphaMJs != null) {
				GameManage.Instance.AlphaMJs.Clear();
			}

			if (proxy.GameScene != null) {
				GameObject.DestroyImmediate(proxy.GameScene.gameObject);
			}

			SendNotification(AlertMediator.NAME + GameFacade.HIDE_SUFFIX + "autotweenalert");
			InputMng.instance.TouchEnd();


			UILoading.Instance.Hide(UILoadingBtn.RECOVERYGAME);
			UIMask.Instance.UnLock(UILoadingBtn.RECOVERYGAME);

		}

		/// <summary>
		/// 退出游戏桌子
		/// </summary>
		public override void ExitGameTable() {
		}

		/// <summary>
		/// 更新玩家操作时间
		/// </summary>
		public override void UpdatePlayTime(float time) {
			SendNotification(HandCardMediator.NAME + GameFacade.UPDATE_METHOD_SUFFIX + " play time");
		}

		#region 播放操作控制

		/// <summary>
		/// list holds prompt fields 2, 3 and 10. With field 3 "1" and 3n+2 tiles it discards the
		/// last tile in hand; otherwise, when Cancel was offered and a claimable tile is known, it
		/// sends Cancel for the first one. The button sound is stopped when Za or Peng was offered,
		/// and actions is emptied at the end in every case.
		/// </summary>
		protected void AutoPlay(List<string> list) {
			if (list[1].Equals("1")) {
				int arrayCount = _pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
				if (arrayCount % 3 == 2) {
					string last = _pProxy.PlayerModels[PlayerSite.MySite].HandCards[arrayCount - 1];
					_pProxy.SendPlayCard(last);
					if (actions.Contains(SendPlayActionType.Za) || actions.Contains(SendPlayActionType.Peng)) {
						MahjongSoundPlay.Instance.StopEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
						MahjongSoundPlay.Instance.StopEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
					}
				} else {
				}

			} else {
				if (list[2].Equals("1")) {
					if (_pProxy.OtherCurCard != null && _pProxy.OtherCurCard.Count > 0) {
						_pProxy.SendPlayAction(SendPlayActionType.Cancel, _pProxy.OtherCurCard[0]);
						if (actions.Contains(SendPlayActionType.Za) || actions.Contains(SendPlayActionType.Peng)) {
							MahjongSoundPlay.Instance.StopEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
							MahjongSoundPlay.Instance.StopEffectSound(MahjongSoundPlay.EffectType.EventButtonShow);
						}
					} else {
					}
				} else {
				}
			}
			actions.Clear();
		}

		#endregion
	}
}
