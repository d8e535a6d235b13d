/*
 * Drives the local player's mahjong hand UI: it deals the opening hand in stages, redraws the hand
 * and melded groups from PlayerProxy whenever the model changes, animates draws and discards, and
 * shows action buttons whose clicks are passed out through sendAction. Card slots under Panel/card
 * are named "1" upward and looked up by name in two sprite dictionaries built in InitView, which
 * most other members rely on. A hand length where length % 3 == 2 is the test used throughout for
 * "the player holds a card to discard". Ting hints come from TingPromptList and are built as
 * floating tips joined to their cards by a triangle mesh; CancelTing tears them down. GetCard and
 * UpdateCard calls made before the view exists are queued in getcard/updateCard and replayed at
 * the end of InitView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PeldaVio.HhMjClient;
using PeldaVio.GameHall;

namespace GameHall
{
	/// <summary>
	/// 自己手牌UI
	/// </summary>
	public class HandCardView : ViewBase
	{
		public Action<SendPlayActionType,string> sendAction;        //发送玩家行为
		public Action cancelAuto;                                   //取消托管回调
		public Action canStartPlay;                                 //可以开始出牌
		public Action tingAlert;									//听牌提示回调
		public Action tingAlertCallBack;							//听牌提示完成动画回调
		public Action showAutoButton;								//显示托管按钮

		//发牌动作
		private Action getcard;
		//刷新手牌
		private Action updateCard;
		/// <summary>
		/// Player data source; GetCard and UpdateCard fetch it again from GameFacade before reading
		/// the hand.
		/// </summary>
		private PlayerProxy pProxy;
		/// <summary>
		/// Maps a slot name ("1", "2", ...) to that slot's background sprite, while _spritefgs
		/// below maps the same names to the child "Sprite" that shows the card face; both are
		/// filled together, and an empty map means the slots are not indexed yet.
		/// </summary>
		private Dictionary<string, UISprite> _spritebgs;
		private Dictionary<string, UISprite> _spritefgs;						//手牌精灵
		private Transform _card, _down, _btn, _alert;							//手牌，放下的牌，玩家行为按钮，玩家行为提示
		private List<GameObject> _gangs;											//杠列表
		private Dictionary<SendPlayActionType, Transform> _btns;				//按钮Transform
		private Dictionary<ShowCardType, Transform> _downcards;					//放下的牌Transform
		private Dictionary<PlayActionType, Transform> _alerts;					//玩家行为提示Transform
		private Dictionary<PlayerSite, Transform> _sites;						//出牌点数
		private CountdownEffect _progress;										//倒计时组件
		private AutoControlProgress _progressFire;								//火焰倒计时
		private bool _start;													//开始执行倒计时
		private GameObject _auto;												//托管
		private bool _autoState;												//托管状态
		/// <summary>
		/// Actions offered right now, rebuilt by UpdateButtons with Ting moved to the front;
		/// ClickAction reads it to decide how a Cancel is reported and clears it after sending.
		/// </summary>
		private List<SendPlayActionType> _curlist;								//玩家行为列表
		private Dictionary<string, GameObject> _gTing;							//听牌数据
		private GameObject _guanghuan;											//胡时光环
		private GameObject _zimo;												//自摸光环
		private List<UISprite> _bggrid; 										//动态Grid背景
		private List<UIGrid> _grid;												//动态Grid
		private GameObject _di;													//底边特效(选中手牌或未选择手牌时出现)
		private Transform _cancelTing;											//取消听牌
		private Transform _ting;												//听牌提示结果
		private Transform _itemTing;											//听牌提示结果Cell
		private Transform _bgTing;												//听牌提示结果背景
		private bool _isTing;													//听牌结果是否显示
		private GameObject _effect;												//出牌特效
		/// <summary>
		/// After a discard this holds exactly two entries, the slot name and the card sprite name;
		/// PlayFinishCardEffect reads and clears it, and ClearDownCards sets it to null.
		/// </summary>
		private List<string> _curCard;											//当前手牌
		private bool _notPlayEffect;											//没有出牌特效动画
		private float _playTime;												//玩家行为后剩余阻断时间
		private float _totleTime;												//玩家行为后总阻断时间
		private bool _isUpdateCard;												//是否已经刷新过手牌
		private bool _isUpdating;												//是否正在刷新手牌(刷新手牌后一定有发牌动作)
		private bool _isGetCard;												//是否摸牌
		/// <summary>
		/// Resting local y of a hand slot; ResetTween, ResetLastCard and the drop tween built by
		/// GetTweenPosition all return cards to this height.
		/// </summary>
		private int _pDown = -264;												//拉下位置（恢复初始位置）
		public Action<string> sendCard;											//出牌回调
		private GameObject _dragGo;												//拖出手牌
		private GameObject _dragRealGo;											//拖出的手牌父级
		private GameObject _selectGo;											//选中的手牌
		private GameObject _selectSendCardGo;									//发送行为的手牌
		private int EveryCount = 3;
		/// <summary>
		/// Filled only by the many-options branch of TingCard, keyed by discard card name: _fans
		/// holds the highest fan count among its winning cards, _huCount the summed cards left.
		/// </summary>
		private Dictionary<string, string> _fans;								//手牌番数缓存
		private Dictionary<string, string> _huCount;							//手牌可胡张数
		private MahjongGameProxy _gproxy;										//游戏数据
		private bool _isShowTingEffect;											//听牌特效是否显示
		private float _tingEffectStartTime;										//听牌特效显示时间

		/// <summary>
		/// When false, every face equal to _canPlayCurCardID is greyed by UpdateCard and refused by
		/// SendCard.
		/// </summary>
		private bool _canPlayCurCard = true;									//是否能够出当前牌
		private string _canPlayCurCardID = string.Empty;						//当前不能自己出牌ID
		/// <summary>
		/// Grey tint that marks a card as not selectable; DragCard tests it by exact colour
		/// equality, so the tint must be applied unchanged.
		/// </summary>
		private Color _notClick = new Color(0.27f, 0.27f, 0.27f);				//不能选择的牌颜色
		private Color _tingLine = new Color(1f, 0.8f, 0f);						//听牌指向线颜色
		private string _tingCard = string.Empty;

		public HandCardView(UIAsset asset)
			: base(asset)
		{
		}

		/// <summary>
		/// Finds every child by fixed path, wires input, builds the button, meld and alert lookup
		/// tables, and indexes each hand slot. It has to run before any other member, and it ends
		/// by replaying a GetCard or UpdateCard that was queued while the view was missing.
		/// </summary>
		protected override void InitView()
		{
			base.InitView();
			_gproxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
			UIRoot root = _view.GetComponent<UIRoot>();
			_view.transform.Find("Panel").gameObject.SetActive(true);
			// Pins the NGUI root's manual height; the hard-coded local positions used later in the
			// class are in this root's units.
			root.manualHeight = 615;
			_card = _view.transform.Find("Panel/card");
			_down = _view.transform.Find("Panel/down");
			_btn = _view.transform.Find("Panel_btn");
			_alert = _view.transform.Find("Panel_alert");
			_alert.gameObject.SetActive(true);
			_btn.gameObject.SetActive(false);
			// Clicking the collider container lowers every raised card through CardDown, and a
			// press on it goes through the same selection handler as a card press.
			GameObject colliderContainer = _view.transform.Find("collider/Container").gameObject;
			UIEventListener.Get (colliderContainer).onClick += CardDown;
			UIEventListener.Get (colliderContainer).onPress += PressCard;
		
			// Both countdown displays start hidden; StartTime shows the fire one.
			_progress = _view.transform.Find("progress_num/force").GetComponent<CountdownEffect>();
			_progress.transform.parent.gameObject.SetActive(false);
			_progressFire = _view.transform.Find("progress_fire/force").GetComponent<AutoControlProgress>();
			_progressFire.transform.parent.gameObject.SetActive(false);
			// Three button rows: each UIGrid holds at most three cloned buttons, and UpdateButtons
			// widens the matching background sprite to fit them.
			_bggrid = new List<UISprite>();
			_bggrid.Add(_btn.Find("Grid/bg1").GetComponent<UISprite>());
			EffectButtonEvent.Get(_bggrid[0].gameObject).SetTarget(null,_bggrid[0].gameObject);
			_bggrid.Add(_btn.Find("Grid/bg2").GetComponent<UISprite>());
			EffectButtonEvent.Get(_bggrid[1].gameObject).SetTarget(null,_bggrid[0].gameObject);
			_bggrid.Add(_btn.Find("Grid/bg3").GetComponent<UISprite>());
			EffectButtonEvent.Get(_bggrid[2].gameObject).SetTarget(null,_bggrid[0].gameObject);
			_grid = new List<UIGrid>();
			_grid.Add(_btn.Find("Grid/grid1").GetComponent<UIGrid>());
			_grid.Add(_btn.Find("Grid/grid2").GetComponent<UIGrid>());
			_grid.Add(_btn.Find("Grid/grid3").GetComponent<UIGrid>());
			_btns = new Dictionary<SendPlayActionType, Transform>();
			_auto = _view.transform.Find("Panel_cancel").gameObject;
			_cancelTing = _view.transform.Find("Panel_cancelting");
			UIEventListener.Get (_cancelTing.Find ("btn_look").gameObject).onPress += OnToolTip;
			EffectButtonEvent.SetButtonCallBack(_cancelTing.Find("btn_cancel").gameObject, true, CancelTing);
			_guanghuan = _view.transform.Find("Panel/star").gameObject;
			_ting = _view.transform.Find("Panel/Panel_ting");
			_ting.Find("handbg").gameObject.SetActive(false);
			_itemTing = _ting.Find("item");
			_bgTing = _ting.Find("bg1");
			_ting.gameObject.SetActive(false);
			GameObject autoGo = _auto.transform.Find("Container/btn_auto").gameObject;
			EffectButtonEvent.SetButtonCallBack(autoGo, true, CancleAutoBtnComplete);
			// Template buttons keyed by action. They are cloned by InitButtonCard and
			// InitGangCard, and the name written onto a template ("type_card") is what ClickAction
			// parses back from the clone.
			_btns.Add(SendPlayActionType.Hu, _btn.Find("btn_hu"));
			_btns.Add(SendPlayActionType.Peng, _btn.Find("btn_peng"));
			_btns.Add(SendPlayActionType.Gang, _btn.Find("btn_gang"));
			_btns.Add(SendPlayActionType.Zuan, _btn.Find("btn_zuan"));
			_btns.Add(SendPlayActionType.Bian, _btn.Find("btn_bian"));
			_btns.Add(SendPlayActionType.Za, _btn.Find("btn_za"));
			_btns.Add(SendPlayActionType.GangZa, _btn.Find("btn_gangza"));
			_btns.Add(SendPlayActionType.Ting, _btn.Find("btn_ting"));
			Transform btn_guo = _btn.Find("btn_guo");
			// The component is added only when missing, so a second InitView does not stack
			// another; it starts inactive with a 1 second delay.
			if(btn_guo.gameObject.GetComponent<BoxColliderDelayActive>() == null)
			{
				BoxColliderDelayActive tween = btn_guo.gameObject.AddComponent<BoxColliderDelayActive>();
				tween.delaytime = 1f;
				tween.startActive = false;
			}
			_btns.Add(SendPlayActionType.Cancel, btn_guo);
			// Meld templates keyed by group type, cloned into the down slots by UpdateDownCards.
			_downcards = new Dictionary<ShowCardType, Transform>();
			_downcards.Add(ShowCardType.PENG, _down.Find("peng"));
			_downcards.Add(ShowCardType.ANGANG, _down.Find("angang"));
			_downcards.Add(ShowCardType.MINGGANG, _down.Find("gang"));
			_downcards.Add(ShowCardType.ZUAN, _down.Find("zuan"));
			_downcards.Add(ShowCardType.BIAN, _down.Find("bian"));
			_downcards.Add(ShowCardType.ZA, _down.Find("za"));
			_downcards.Add(ShowCardType.ZAGANG, _down.Find("gangza"));
			_downcards.Add(ShowCardType.ZAANGANG, _down.Find("angangza"));
			// Both gang kinds share the "gang" alert and both za-gang kinds share "zagang";
			// CardEvent ignores any action not in this map.
			_alerts = new Dictionary<PlayActionType, Transform>();
			_alerts.Add(PlayActionType.Minggang, _alert.Find("gang"));
			_alerts.Add(PlayActionType.Angang, _alert.Find("gang"));
			_alerts.Add(PlayActionType.MingGangZa, _alert.Find("zagang"));
			_alerts.Add(PlayActionType.AnGangZa, _alert.Find("zagang"));
			_alerts.Add(PlayActionType.Za, _alert.Find("za"));
			_alerts.Add(PlayActionType.Hu, _alert.Find("hu"));
			_alerts.Add(PlayActionType.Bian, _alert.Find("bian"));
			_alerts.Add(PlayActionType.Zuan, _alert.Find("zuan"));
			_alerts.Add(PlayActionType.Peng, _alert.Find("peng"));
			this._alerts.Add (PlayActionType.ZiMo, _alert.Find ("zimo"));
			foreach (var item in _alerts.Values)
			{
				item.gameObject.SetActive(false);
			}
			// One alert anchor per seat, found by the seat's integer value used as a child name,
			// so every PlayerSite value needs a matching child under Panel_alert.
			_sites = new Dictionary<PlayerSite, Transform>();
			foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite)))
			{
				_sites.Add(site, _alert.Find(((int)site).ToString()));
			}
			_alert = _view.transform.Find("Panel_alert");
			_spritebgs = new Dictionary<string, UISprite>();
			_spritefgs = new Dictionary<string, UISprite>();
			pProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			// For every hand slot the position tween duration is zeroed, activate and press events
			// go to ClickCard and PressCard, and both sprites are indexed by slot name; the
			// ContainsKey guard stops a duplicate key from throwing.
			foreach (Transform t in _card)
			{
				t.GetComponent<TweenPosition>().duration = 0F;
				UIEventListener.Get(t.gameObject).onActivate += ClickCard;
				t.GetComponent<UIPlayTween>().resetOnPlay = true;
				UIEventListener.Get(t.gameObject).onPress += PressCard;
				//构建完毕
				UISprite us = t.GetComponent<UISprite>();
				UISprite fg = t.Find("Sprite").GetComponent<UISprite>();
				if(!_spritebgs.ContainsKey(t.name))
				{
					_spritebgs.Add(t.name, us);
					_spritefgs.Add(t.name, fg);
				}
			}
			/*
			 * 开局+切换界面显示用
			 */
			if(getcard != null)
			{
				// Runs the GetCard queued before the slots existed; GetCard resets the delegate to
				// null itself.
				getcard();
			}
			if(updateCard != null)
			{
				// Replays a queued UpdateCard, which removes itself from the delegate when it
				// runs.
				updateCard();
			}
			_di = _view.transform.Find("Panel/di").gameObject;
			_di.SetActive(false);
			_effect = _view.transform.Find("Panel/shangpai_effect").gameObject;
			_zimo = _view.transform.Find("Panel/hupai_effect").gameObject;
			_effect.SetActive(false);
			_zimo.SetActive(false);

		}

		/// <summary>
		/// 展示发牌特效，取消一部分
		/// </summary>
		public void ShowUI()
		{
			// Resets the hand; then, unless UpdateCard has already drawn the real hand this round,
			// it puts hand cards on the slots in shuffled order, hides them with colliders off,
			// and starts the staged deal in WaitForEffect.
			_view.SetActive(true);
			_view.transform.Find("Panel").gameObject.SetActive(true);
			InitCard();  //取消一部分手牌
			if(!_isUpdateCard)
			{
				string[] cards = pProxy.PlayerModels[PlayerSite.MySite].HandCards;
				// A random permutation of 0..Length-1, so slot id shows cards[list[id - 1]]; with
				// 13 cards slot 1 might show cards[7]. WaitForEffect later overwrites these faces
				// in hand order.
				List<int> list = RandomIndex(cards.Length);
				if(cards != null)
				{
					foreach (Transform t in _card)
					{
						int id = Convert.ToInt32(t.name);  //id表示具体是那张牌了
						UISprite us = _spritefgs[t.name];
						// Slot ids are 1-based, and slots past the hand length keep whatever face
						// they had.
						if(id <= cards.Length)
						{
							us.spriteName = cards[list[id - 1]];
							t.gameObject.SetActive(false);
						}
						t.GetComponent<BoxCollider>().enabled = false;
					}
				}
				_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(false);
				Main.instance.StartCoroutine(WaitForEffect());
			}
		}

		//取消一部分手牌
		public void InitCard()
		{
			// Clears per-round visuals: hides the self-draw effect, empties the discard record,
			// lowers every slot and removes its fade tween, leaves ting mode and destroys the meld
			// clones.
			_view.transform.Find("pai_effect").gameObject.SetActive(false);


			if(_curCard != null)
			{
				_curCard.Clear();
			}
			
			for (int i = 0; i < Constant.MAXCOUNT; ++i)
			{
				// Removing the TweenAlpha drops any unfinished discard fade; GetTweenAlpha builds
				// a fresh one when it is next needed.
				UISprite us = _spritebgs[(i + 1).ToString()];
				ResetTween(us.gameObject);
				TweenAlpha ta = us.GetComponent<TweenAlpha>();
				if(ta != null)
				{
					GameObject.DestroyImmediate(ta);
				}
			}
			CancelTing();
			ClearDownCards();
		}

		//生成随机牌库
		private List<int> RandomIndex(int max)
		{
			// Fisher-Yates shuffle: walking i down from max-1, each entry is swapped with a random
			// j in [0, i]. With max 0 or 1 the loop does not run and the list comes back in order.
			List<int> list = new List<int>();
			for (int i = 0; i < max; i++)
			{
				list.Add(i);
			}
			System.Random r = new System.Random();
			for (int i = max - 1; i > 0; i--)
			{
				int j = r.Next(i + 1);
				int tmp = list[j];
				list[j] = list[i];
				list[i] = tmp;
			}
			return list;
		}

		/// <summary>
		/// 发牌
		/// </summary>
		/// <returns>The for effect.</returns>
		private IEnumerator WaitForEffect()
		{
			// Shows the first 4, then 8, then 12, then all slots, 0.15 s apart with a deal sound
			// on the first three steps, turns every card face down, and after 0.2 s flips them to
			// the real faces in hand order. The _view check after each wait stops the coroutine if
			// the view was destroyed meanwhile.
			int count = 0;
			int max = pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
			// count counts slots made active in iteration order, capped by the hand length, so
			// with 3 cards only three slots ever show.
			foreach (Transform t in _card)
			{
				if(count < 4 && count < max)
				{
					count++;
					t.gameObject.SetActive(true);
				}
				else
				{
					t.gameObject.SetActive(false);
				}
			}
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SendCard);
			yield return new WaitForSeconds(0.15f);
			if(_view == null)
			{
				yield break;
			}

			count = 0;
			max = pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
			foreach (Transform t in _card)
			{
				if(count < 8 && count < max)
				{
					count++;
					t.gameObject.SetActive(true);
				}
				else
				{
					t.gameObject.SetActive(false);
				}
			}
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SendCard);
			yield return new WaitForSeconds(0.15f);
			if(_view == null)
			{
				yield break;
			}

			count = 0;
			max = pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
			foreach (Transform t in _card)
			{
				if(count < 12 && count < max)
				{
					count++;
					t.gameObject.SetActive(true);
				}
				else
				{
					t.gameObject.SetActive(false);
				}
			}
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SendCard);
			yield return new WaitForSeconds(0.15f);
			if(_view == null)
			{
				yield break;
			}

			count = 0;
			max = pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
			foreach (Transform t in _card)
			{
				if(count < Constant.MAXCOUNT && count < max)
				{
					count++;
					t.gameObject.SetActive(true);
				}
				else
				{
					t.gameObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.15f);
			if(_view == null)
			{
				yield break;
			}

			count = 0;
			max = pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length;
			// Face-down pass: the first max slots switch to the "bg" background and hide their
			// face.
			foreach (Transform t in _card)
			{
				if(count < max)
				{
					count++;
					UISprite us = t.GetComponent<UISprite>();
					us.spriteName = "bg";
					_spritefgs[t.name].enabled = false;
				}
			}
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.ArrangementCard);
			yield return new WaitForSeconds(0.2f);

			if(_view == null)
			{
				yield break;
			}
			// The hand is read again after the waits, so a change made during the deal shows up in
			// the final faces.
			string[] handCards = pProxy.PlayerModels[PlayerSite.MySite].HandCards;
			if(handCards != null)
			{
				count = 0;
				foreach (Transform t in _card)
				{
					if(count < max)
					{
						count++;
						int id = Convert.ToInt32(t.name);
						UISprite us = t.GetComponent<UISprite>();
						UISprite fg = t.Find("Sprite").GetComponent<UISprite>();
						us.spriteName = "big";
						t.Find("huaguo_effect").gameObject.SetActive(false);
						// Slot "3" shows handCards[2]; slots past the hand length keep their face
						// disabled.
						if(id <= handCards.Length)
						{
							fg.spriteName = handCards[id - 1];
							_spritefgs[t.name].enabled = true;
						}
					}
					// Outside the count check, every slot gets its face re-centred and its
					// collider switched back on.
					_spritefgs[t.name].transform.localPosition = Vector3.zero;
					t.GetComponent<BoxCollider>().enabled = true;
				}
			}
			// A hand of 14 gives 14 % 3 == 2 and shows the bottom effect; 13 gives 1, no card to
			// discard, which leads into the ting checks below.
			bool isCard = handCards.Length % 3 == 2;
			DiEffectActive(isCard);
			if(!isCard)  //听牌了
			{
				ShowLookTing();
				//客户端判断是否听牌了
				if(_gproxy.IsRealTing)
				{
					// Without local auto play, ting auto play is switched on at once with the ting
					// effect and the auto button; with local auto play the alert animation in
					// StartPlayTingAlertEffect runs instead.
					if(!_gproxy.LocalAutoPlay)
					{
						_gproxy.TingAutoPlay = true;
						_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(true);

						if(showAutoButton != null)
						{
							showAutoButton();
						}
					}
					else
					{
						StartPlayTingAlertEffect();
					}
				}
			}
			// Raised last, once faces and colliders are in place.
			if(canStartPlay != null)
			{
				canStartPlay();
			}
		}

		/// <summary>
		/// 摸牌 发牌
		/// </summary>
		public void GetCard()
		{
			//手牌没有显示，这时候发牌了
			if(_spritebgs == null || _spritebgs.Count == 0)
			{
				// Before InitView has indexed the slots the call is queued in getcard and replayed
				// by InitView.
				getcard += GetCard;
				return;
			}
			// _isGetCard keeps ResetLastCard from pulling the drawn card down during the
			// UpdateCard that follows; UpdateCard clears it at its end.
			_isGetCard = true;
			getcard = null;
			pProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			string curCard = pProxy.CurCard;
			// The drawn card always goes into the last slot, keyed by Constant.MAXCOUNT; its
			// animation starts before the slot is activated and its face set.
			UISprite us = _spritebgs[Constant.MAXCOUNT.ToString()];
			PlayGetCardAnimation(us.gameObject);
			us.gameObject.SetActive(true);
			UISprite fg = _spritefgs[Constant.MAXCOUNT.ToString()];
			fg.enabled = true;
			fg.spriteName = curCard;
			fg.gameObject.SetActive(true);
			DiEffectActive(true);
			// Under ting auto play the ting effect follows the current auto play state.
			if(_gproxy.TingAutoPlay)
			{
				_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(_gproxy.AutoPlayState);
			}
		}

		//刷新手牌
		public void UpdateCard()
		{
			// Queued in updateCard when the view does not exist yet; InitView replays it.
			if(_view == null)
			{
				updateCard += UpdateCard;
				return;
			}
			// _isUpdating makes ClickCard ignore clicks while slots are reassigned; it is reset at
			// the end of this method.
			_isUpdating = true;
			// Lowers a raised card and ends any drag, so no selection or drag clone still points
			// at a slot about to be reassigned.
			CardDown(_selectGo);
			ClearDragCard();
			// Removes a queued copy of this method so InitView does not run it again.
			updateCard -= UpdateCard;
			_isUpdateCard = true;
			_view.SetActive(true);
			_view.transform.Find("Panel").gameObject.SetActive(true);
			int count = 0;
			pProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			string[] handCards = pProxy.PlayerModels[PlayerSite.MySite].HandCards;
			bool bottom = (handCards.Length % 3 == 2);
			DiEffectActive(bottom);

			// The card parent stays inactive while slots are reassigned and is switched back on
			// after the tint pass.
			_card.gameObject.SetActive(false);
			if(pProxy.PlayerModels[PlayerSite.MySite].DownCards.Count != 0)
			{
				// Each melded group hides three leading slots whatever its type: with two groups,
				// slots 1 to 6 are hidden and the hand starts at slot 7.
				count = pProxy.PlayerModels[PlayerSite.MySite].DownCards.Count * 3;
			}
			if(handCards != null)
			{
				int index = 0;
				// Builds the index here only when it is empty; normally InitView has already
				// filled it.
				if(_spritebgs.Count == 0)
				{
					foreach (Transform t in _card)
					{
						int id = Convert.ToInt32(t.name);  //id表示具体是那张牌了
						UISprite us = t.GetComponent<UISprite>();
						UISprite fg = t.Find("Sprite").GetComponent<UISprite>();
						fg.enabled = true;
						if(!_spritebgs.ContainsKey(t.name))
						{
							_spritebgs.Add(t.name, us);
							_spritefgs.Add(t.name, fg);
						}
					}
				}
				// If the hand cannot discard but the last slot is still active, that slot fades
				// out and AutoSendCardCallBack hides it when the fade ends. Otherwise its
				// visibility simply follows bottom, with any fade removed and its tint reset to
				// white when it has to show.
				if(!bottom && _spritebgs[Constant.MAXCOUNT.ToString()].gameObject.activeSelf)
				{
					TweenAlpha tp = GetTweenAlpha(_spritebgs[Constant.MAXCOUNT.ToString()].gameObject);
					tp.tweenFactor = 0;
					EventDelegate.Add(tp.onFinished, AutoSendCardCallBack, true);
					tp.PlayForward();
				}
				else
				{
					if(bottom)
					{
						TweenAlpha ta = GetTweenAlpha(_spritebgs[Constant.MAXCOUNT.ToString()].gameObject);
						if(ta != null)
						{
							GameObject.DestroyImmediate(ta);
						}
						_spritebgs[Constant.MAXCOUNT.ToString()].color = Color.white;
					}
					_spritebgs[Constant.MAXCOUNT.ToString()].gameObject.SetActive(bottom);
				}

				// Slots before count are hidden, and the rest take hand cards in order as
				// handCards[i - count] until the hand runs out; with count 3, slot 4 shows
				// handCards[0] and slot 5 handCards[1].
				for (int i = 0; i < Constant.MAXCOUNT; ++i)
				{
					UISprite us = _spritebgs[(i + 1).ToString()];
					UISprite fg = _spritefgs[(i + 1).ToString()];
					if(i < count)
					{
						us.gameObject.SetActive(false);
					}
					else
					{
						if(index < handCards.Length)
						{
							index++;
							us.gameObject.SetActive(true);
							fg.spriteName = handCards[i - count];
							fg.gameObject.SetActive(true);
							// ResetLastCard lowers the last slot unless a draw is being shown;
							// ResetTween restores alpha and lowers every other slot but returns
							// early for the last one.
							ResetLastCard(us.gameObject);
							ResetTween(us.gameObject);
							TweenAlpha ta = GetTweenAlpha(us.gameObject);
							if(ta != null)
							{
								GameObject.DestroyImmediate(ta);
							}
						}
					}
				}
				// With a blocked card set, every face whose sprite name equals it is greyed
				// together with its background, duplicates included, and all others go white.
				// Without a block all go white and the ting arrows are hidden.
				if(!_canPlayCurCard && !string.IsNullOrEmpty(_canPlayCurCardID))
				{
					foreach(UISprite s in _spritefgs.Values)
					{
						string spCardID = s.spriteName;
						if(_canPlayCurCardID.Equals(spCardID))
						{
							s.color = _notClick;
							_spritebgs[s.parent.name].color = _notClick;
						}
						else
						{
							s.color = Color.white;
							_spritebgs[s.parent.name].color = Color.white;
						}
					}
				}
				else
				{
					foreach(UISprite s in _spritefgs.Values)
					{
						s.color = Color.white;
						_spritebgs[s.parent.name].color = Color.white;
						_spritebgs[s.parent.name].transform.Find("arrow_effect").gameObject.SetActive(false);
					}
				}
			}
			_card.gameObject.SetActive(true);

			// Melds and the highlight after a discard are only drawn once the hand slots are
			// final.
			UpdateDownCards();
			PlayFinishCardEffect();
			_isUpdating = false;
			_isGetCard = false;
		}

		//自动出牌，和碰杠补间动画
		private void AutoSendCardCallBack()
		{
			// One-shot handler added in UpdateCard for the end of the last slot's fade.
			_spritebgs[Constant.MAXCOUNT.ToString()].gameObject.SetActive(false);
		}

		//是否有碰杠补间动画操作，如果操作则执行
		private void PlayFinishCardEffect()
		{
			// _curCard holds [slot name, card name] from the last discard. If the hand now cannot
			// discard, no peng-type action suppressed the effect, and the discard was not from the
			// last slot, then the first active face equal to the last slot's card gets its
			// huaguo_effect. The record is cleared either way. With no record, every huaguo_effect
			// is switched off.
			if(_curCard != null && _curCard.Count == 2)
			{
				bool bottom = (pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2);

				if(!bottom && !_notPlayEffect)
				{
					string cm = _spritefgs[Constant.MAXCOUNT.ToString()].spriteName;
					if(!_curCard[0].Equals(Constant.MAXCOUNT.ToString()))
					{
						foreach (UISprite us in _spritefgs.Values)
						{
							if(us.gameObject.activeInHierarchy && us.spriteName.Equals(cm))
							{
								us.transform.parent.Find("huaguo_effect").gameObject.SetActive(true);
								break;
							}
						}
					}
				}
				_curCard.Clear();
				_notPlayEffect = false;
			}
			else
			{
				foreach (UISprite us in _spritefgs.Values)
				{
					if(us.transform.parent.Find("huaguo_effect").gameObject.activeSelf)
					{
						us.transform.parent.Find("huaguo_effect").gameObject.SetActive(false);
					}
				}
			}
		}

		//更新下面的两排牌
		private void UpdateDownCards()
		{
			// Puts one clone of the matching meld template into down slots "1", "2", and so on,
			// replacing any earlier clone. Slot 1 keeps its position; each later slot's x is the
			// running sum of DownCardOffset between neighbours, with y and z kept. Example: PENG
			// then ZA gives 200 - 14 = 186, so slot 2 sits at x 186.
			if(pProxy.PlayerModels[PlayerSite.MySite].DownCards.Count != 0)
			{
				int count = pProxy.PlayerModels[PlayerSite.MySite].DownCards.Count;  //我方手牌碰杠是几组
				int offset = 0;
				for (int i = 0; i < count; ++i)
				{
					ShowCardInfo info = pProxy.PlayerModels[PlayerSite.MySite].DownCards[i];  //手牌信息
					Transform t = _down.Find((i + 1).ToString());
					if(i > 0)
					{
						int curOffset = DownCardOffset(pProxy.PlayerModels[PlayerSite.MySite].DownCards[i - 1].Type, info.Type);
						offset = offset + curOffset;
						Vector3 local = new Vector3(offset, t.localPosition.y, t.localPosition.z);
						t.localPosition = local;
					}
					if(t.childCount != 0)
					{
						GameObject.DestroyImmediate(t.GetChild(0).gameObject);
					}
					GameObject go = NGUITools.AddChild(t.gameObject, _downcards[info.Type].gameObject);
					// Child j+1 of the clone shows info.Cards[j], so the template needs at least
					// as many numbered children as the group has cards.
					for (int j = 0; j < info.Cards.Count; j++)
					{
						UISprite us = go.transform.Find((j + 1).ToString() + "/Sprite").GetComponent<UISprite>();
						us.spriteName = info.Cards[j];
					}
					go.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Spacing from a group of type to the next group of myType: base 200, minus 42 after ZA,
		/// ZAGANG, ZAANGANG, ZUAN or BIAN, minus 27 after either gang, and a further 14 when the
		/// next group is not PENG or a gang. Example: MINGGANG then ZA gives 200 - 27 - 14 = 159.
		/// Unlisted types give 0.
		/// </summary>
		private int DownCardOffset(ShowCardType type, ShowCardType myType)
		{
			int curOffset = 200;
			switch (type)
			{
			case ShowCardType.PENG:
				if(myType != ShowCardType.PENG && myType != ShowCardType.MINGGANG && myType != ShowCardType.ANGANG)
				{
					curOffset = curOffset - 14;
				}
				break;
			case ShowCardType.ZA:
			case ShowCardType.ZAGANG:
			case ShowCardType.ZAANGANG:
			case ShowCardType.ZUAN:
			case ShowCardType.BIAN:
				curOffset = curOffset - 42;
				if(myType != ShowCardType.PENG && myType != ShowCardType.MINGGANG && myType != ShowCardType.ANGANG)
				{
					curOffset = curOffset - 14;
				}
				break;
			case ShowCardType.MINGGANG:
			case ShowCardType.ANGANG:
				curOffset = curOffset - 27;
				if(myType != ShowCardType.PENG && myType != ShowCardType.MINGGANG && myType != ShowCardType.ANGANG)
				{
					curOffset = curOffset - 14;
				}
				break;
			default:
				curOffset = 0;
				break;
			}
			return curOffset;
		}

		//点击牌
		private void ClickCard(GameObject go, bool flag)
		{
			// Activate handler for a slot, ignored while UpdateCard reassigns slots. flag true
			// marks the card as selected and, in ting mode, shows only that card's tip; flag false
			// tries to discard it on the player's turn.
			if(_isUpdating)
			{
				return;
			}
			if(!flag)
			{
				if(pProxy.IsMyTurn)
				{
					SendCard(go);
					// In ting mode the arrow of a card that has a tip is switched back on after
					// the discard attempt.
					if(_isTing)
					{
						string cardName = go.transform.Find("Sprite").GetComponent<UISprite>().spriteName;
						if(_gTing != null && _gTing.ContainsKey(cardName))
						{
							_spritebgs[go.name].transform.Find("arrow_effect").gameObject.SetActive(true);
						}
					}
				}
			}
			else
			{
				_selectGo = go;
				if(_isTing)
				{
					string cardName = go.transform.Find("Sprite").GetComponent<UISprite>().spriteName;
					if(_gTing != null && _gTing.ContainsKey(cardName))
					{
						// Hides this card's arrow and every tip, then places and shows only the
						// tip for this card.
						_spritebgs[go.name].transform.Find("arrow_effect").gameObject.SetActive(false);
						foreach(GameObject g in _gTing.Values)
						{
							g.gameObject.SetActive(false);
						}
						InitTingPosition(go.transform, cardName);
						_gTing[cardName].gameObject.SetActive(true);
					}
				}
			}
		}

		//出牌
		private void SendCard(GameObject go, bool drag = false)
		{
			// Discards only when a sendCard handler is set, it is the player's turn and the hand
			// can discard. In auto play only the slot named "14" may go. The card must be the
			// already selected one, and a card equal to _canPlayCurCardID is refused while play is
			// blocked.
			bool isBottom = (pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2);
			if(sendCard != null && pProxy.IsMyTurn && isBottom)
			{
				if(!_gproxy.AutoPlayState || go.name.Equals("14"))  //托管状态只能选最后一张牌
				{
					//没选去出
					if(_selectGo == null)
					{
						return;
					}
					if(_selectGo == go)
					{
						string cardName = go.transform.Find("Sprite").GetComponent<UISprite>().spriteName;
						if(!cardName.Equals(_canPlayCurCardID) || _canPlayCurCard)
						{
							// A drag sends at once, since DragCard has already hidden the slot; a
							// click first fades the slot and sends from SendCardCallBack when the
							// fade ends.
							if(drag)
							{
								sendCard(cardName);
								if(_zimo.activeInHierarchy)
								{
									MahjongSoundPlay.Instance.StopZiMoEffectSound();
								}
								if(_curCard == null)
								{
									// Records [slot name, card name] for PlayFinishCardEffect.
									_curCard = new List<string>(2);
									_curCard.Add(go.name);
									_curCard.Add(cardName);
								}
								else
								{
									_curCard.Clear();
									_curCard.Add(go.name);
									_curCard.Add(cardName);
								}
								ResetTween(go);
								go.SetActive(false);
								DiEffectActive(false);
							}
							else
							{
								_selectSendCardGo = go;
								TweenAlpha tp = GetTweenAlpha(go);
								// The click tween is turned off for the fade; ResetTween turns it
								// back on later.
								go.GetComponent<UIPlayTween>().enabled = false;
								tp.tweenFactor = 0;
								EventDelegate.Add(tp.onFinished, SendCardCallBack, true);
								tp.PlayForward();
							}
						}
					}
				}
			}
			// Whatever happened above, in ting mode the tip for this card is hidden.
			if(_isTing)
			{
				string cardName = go.transform.Find("Sprite").GetComponent<UISprite>().spriteName;
				if(_gTing != null && _gTing.ContainsKey(cardName))
				{
					_gTing[cardName].gameObject.SetActive(false);
				}
			}
		}

		//打牌回调
		private void SendCardCallBack()
		{
			// Fade-complete handler: sends the card stored in _selectSendCardGo, records the
			// discard and hides the slot, the same steps as the drag path in SendCard.
			GameObject go = _selectSendCardGo;
			if(go == null)
			{
				return;
			}
			string cardName = go.transform.Find("Sprite").GetComponent<UISprite>().spriteName;
			sendCard(cardName);
			if(_zimo.activeInHierarchy)
			{
				MahjongSoundPlay.Instance.StopZiMoEffectSound();
			}
			if(_curCard == null)
			{
				_curCard = new List<string>(2);
				_curCard.Add(go.name);
				_curCard.Add(cardName);
			}
			else
			{
				_curCard.Clear();
				_curCard.Add(go.name);
				_curCard.Add(cardName);
			}
			ResetTween(go);
			go.SetActive(false);
			DiEffectActive(false);
		}

		/// <summary>
		/// Presses the card.
		/// </summary>
		/// <param name="go">Go.</param>
		/// <param name="val">If set to <c>true</c> val.</param>
		private void PressCard(GameObject go, bool val)
		{
			// On a press during the player's turn the pressed card becomes the selection, unless a
			// drag is still in progress.
			if(val && pProxy.IsMyTurn && isDragingFinish)
			{
				_selectGo = go;
			}
		}

		/// <summary>
		/// False from the start of a drag until ClearDragCard or CheckDragState ends it; DragOut
		/// ignores drops while it is false and PressCard leaves the selection alone.
		/// </summary>
		private bool isDragingFinish = true;

		/// <summary>
		/// Clears the drag card.
		/// </summary>
		private void ClearDragCard ()
		{
			// Ends any drag: unhooks DragOut from the floating clone, releases it through
			// UILoading and forgets it. _dragRealGo is kept so DragOut can still send or restore
			// the original slot.
			isDragingFinish = true;
			if(_dragGo != null)
			{
				UIEventListener.Get(_dragGo).onDragOut -= DragOut;
				UILoading.Instance.DragOut();
				_dragGo = null;
			}
		}

		//拖动牌
		private void DragCard(GameObject go, Vector2 vec)
		{
			// A greyed card cannot be dragged unless ting mode is on; drags are also refused
			// off-turn, when the hand cannot discard, or in auto play for any slot other than
			// "14".
			bool isBottom = (pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2);
			UISprite sprite = go.GetComponent<UISprite> ();
			if(!_isTing && sprite != null && sprite.color == _notClick)
			{
				return;
			}
			if(!pProxy.IsMyTurn || !isBottom || (_gproxy.AutoPlayState && !go.name.Equals("14")))  //托管状态只能选最后一张牌
			{
				return;
			}
			// Only the first drag event makes a clone: the original slot is hidden, the clone is
			// handed to UILoading at a fixed offset with its arrow off, and CheckDragState is
			// hooked to the update event. Removing before adding keeps a single subscription.
			if(_dragGo == null)
			{
				isDragingFinish = false;
				_dragRealGo = go;
				_selectGo = go;
				_dragGo = GameObject.Instantiate(go);
				_dragGo.transform.Find ("arrow_effect").gameObject.SetActive (false);
				_dragGo.name = go.name;
				UILoading.Instance.Drag(_dragGo, new Vector3(-572f, -318F, 0F));
				UIEventListener.Get(_dragGo).onDragOut += DragOut;
				Main.updateEvent -= CheckDragState;
				Main.updateEvent += CheckDragState;
				// The clone starts hidden and DelayShowDragCard shows it after a zero-length wait,
				// only if it is still the player's turn.
				SetCardAlpha(false, _dragGo);
				Main.instance.StartCoroutine (DelayShowDragCard (0f));
				go.SetActive(false);
			}
		}

		private IEnumerator DelayShowDragCard(float val)
		{
			yield return new WaitForSeconds(val);
			if(_dragGo != null && pProxy.IsMyTurn)
			{
				SetCardAlpha (true, _dragGo);
			}
		}

		/// <summary>
		/// Sets the card alpha.
		/// </summary>
		/// <param name="val">If set to <c>true</c> val.</param>
		/// <param name="go">Go.</param>
		private void SetCardAlpha (bool val, GameObject go)
		{
			// Hides or shows a card by toggling its background sprite and its face child, not by
			// changing alpha.
			go.GetComponent<UISprite>().enabled = val;
			go.transform.FindChild("Sprite").gameObject.SetActive(val);
		}

		/// <summary>
		/// 拖动时检测手指是否离开屏幕
		/// </summary>
		private void CheckDragState()
		{
			// Polled each frame during a drag: with no touches and the left mouse button up, the
			// drag counts as released and goes to DragOut.
			if(Input.touchCount == 0 && !Input.GetMouseButton(0) && _dragGo != null && pProxy.IsMyTurn)
			{
				isDragingFinish = true;
				DragOut(_dragGo);
			}
		}

		/// <summary>
		/// When Drag牌 Out
		/// </summary>
		/// <param name="go">脱离手指的拖动牌</param>
		private void DragOut(GameObject go)
		{
			// Drop handler. On the player's turn, releasing the clone with its parent above y 150
			// discards the original slot through SendCard with drag true; a lower release shows
			// the slot again and clears the selection. If the turn has passed, the slot is
			// restored. The y is read before ClearDragCard releases the clone.
			if(!isDragingFinish)
			{
				return;
			}
			Main.updateEvent -= CheckDragState;
			if(_dragGo != null)
			{
				if(pProxy.IsMyTurn)
				{
					//拖动的牌和脱离手指的牌是同一张牌
					if(_dragGo == go)
					{
						float y = go.transform.parent.localPosition.y;
						ClearDragCard();
						if(y > 150)
						{
							SendCard(_dragRealGo, true);
						}
						else
						{
							_dragRealGo.SetActive(true);
							_selectGo = null;
						}
					}
				}
				else
				{
					_dragRealGo.SetActive(true);
					_selectGo = null;
				}
			}
		}

		/// <summary>
		/// 显示自己是否能听牌
		/// </summary>
		public void ShowLookTing()
		{
			//取消听牌按钮
			try
			{
				// Shows the cancel-ting panel with its tooltip item hidden, only when the proxy
				// reports a real ting; exceptions from the lookups are caught and ignored. An open
				// ting selection is then closed.
				_cancelTing.Find("item").gameObject.SetActive(false);
				_cancelTing.gameObject.SetActive(_gproxy.IsRealTing);
			}
			catch{}
			if(_isTing)
			{
				CancelTing();
			}
		}

		/// <summary>
		/// 听牌提示
		/// </summary>
		public void StartPlayTingAlertEffect()
		{
			//本地托管，听牌提示显示完毕后发送一条听牌消息
			if(!_gproxy.TingAutoPlay && _gproxy.LocalAutoPlay && !_isShowTingEffect)
			{
				// With local auto play and no alert shown yet, the table message delay is set to 4
				// s, the alert plays 1 s later and the hand is redrawn now. With neither auto
				// mode, the ting effect and auto button show at once. Nothing happens while ting
				// auto play is already on.
				PeldaVio.GameHall.TableMessageEvent.SetMessageDelayTime(4f);
				CoroutineManager.Instance.Play(1f, PlayTingAlert);
				UpdateCard();
			}
			else if(!_gproxy.TingAutoPlay && !_gproxy.LocalAutoPlay)
			{
				_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(true);

				if(showAutoButton != null)
				{
					showAutoButton();
				}
			}
		}

		/// <summary>
		/// 听牌提示
		/// </summary>
		private void PlayTingAlert()
		{
			// Runs only while the view exists and the player is in game. It clones the "ting"
			// alert as "tingalert", flies its fireBall towards a point set from the screen width,
			// and plays the event and voice sounds, with a fire sound 2 s later. _isShowTingEffect
			// keeps StartPlayTingAlertEffect from queuing it again until Hide.
			if(_view != null && pProxy.MyInfo.State == PlayerState.Game)
			{
				_isShowTingEffect = true;
				_tingEffectStartTime = Time.realtimeSinceStartup;
				GameObject go = NGUITools.AddChild(_alert.gameObject, _alert.Find("ting").gameObject);
				go.name = "tingalert";
				go.gameObject.SetActive(true);
				TweenPosition tp = go.transform.Find("fireBall").GetComponent<TweenPosition>();
				// Target x is half the screen width minus 56; at 1280 pixels wide the ball ends at
				// x 584.
				tp.to = new Vector3(Screen.width / 2 - 56, -57, 0);
				// When the ball arrives, TingAlertTweenFinish waits 0.1 s and DelayDestory removes
				// the clone and turns on ting auto play.
				EventDelegate.Add(tp.onFinished, TingAlertTweenFinish, true);
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.EventAnimation);
				int value = pProxy.Players[PlayerSite.MySite].userSex;
				// userSex 1 picks PersonSex index 0, and any other value index 1.
				PersonSex sexIndex = (PersonSex)((value == 1) ? 0 : 1);
				int num = pProxy.GetSoundNumber(PlayerSite.MySite);
				MahjongSoundPlay.Instance.PlayEventSound("09", sexIndex, num);  //听
				CoroutineManager.Instance.Play(2f, EffectSound);
			}
		}

		private void EffectSound()
		{
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Fire);  //火焰
		}

		/// <summary>
		/// 听牌提示完成
		/// </summary>
		private void TingAlertTweenFinish()
		{
			//显示结果特效
			CoroutineManager.Instance.Play(0.1f, DelayDestory);
		}

		/// <summary>
		/// 隔0.1s调用销毁听牌提示
		/// </summary>
		private void DelayDestory()
		{
			// The order is: tingAlert handler, destroy the "tingalert" clone, show the ting
			// effect, then TingAlertCallBack, which raises tingAlertCallBack and sets
			// TingAutoPlay.
			if(tingAlert != null)
			{
				tingAlert();
			}
			GameObject.DestroyImmediate(_alert.Find("tingalert").gameObject);
			_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(true);
			TingAlertCallBack();
		}

		private void TingAlertCallBack()
		{
			if(tingAlertCallBack != null)
			{
				tingAlertCallBack();
			}
			_gproxy.TingAutoPlay = true;
		}

		public void SetTingAlertEffect(bool flag)
		{
			_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(flag);
		}

		/// <summary>
		/// 牌弹跳
		/// </summary>
		/// <param name="go"></param>
		private void ResetTween(GameObject go, bool notContainLastCard = false)
		{
			// Lowers a card: re-enables its click tween, sets full alpha, clears its toggle and
			// moves it to _pDown. By default the last slot only gets the first two steps and keeps
			// its height; with notContainLastCard true, the slot's group-1 position tween is
			// destroyed and every slot, the last one included, is lowered.
			go.GetComponent<UIPlayTween>().enabled = true;
			go.GetComponent<UISprite>().alpha = 1;
			if(!notContainLastCard)
			{
				UISprite us = _spritebgs[Constant.MAXCOUNT.ToString()];
				if(go.name == us.name)
				{
					return;
				}
			}
			else
			{
				TweenPosition tp = GetTweenPosition(go);
				if(tp != null)
				{
					GameObject.DestroyImmediate(tp);
				}
			}
			UIToggle ut = go.GetComponent<UIToggle>();
			ut.value = false;
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, _pDown, 0);
		}

		/// <summary>
		/// 重置最后一张牌
		/// </summary>
		/// <param name="go"></param>
		private void ResetLastCard(GameObject go)
		{
			// Lowers the last slot only, and only when no draw is in progress.
			UISprite us = _spritebgs[Constant.MAXCOUNT.ToString()];
			if(go.name == us.name && !_isGetCard)
			{
				UIToggle ut = go.GetComponent<UIToggle>();
				ut.value = false;
				go.transform.localPosition = new Vector3(go.transform.localPosition.x, _pDown, 0);
			}
		}

		/// <summary>
		/// 播放摸牌动画 每次只播放在最后位置的
		/// </summary>
		/// <param name="go"></param>
		private void PlayGetCardAnimation(GameObject go)
		{
			// Acts on the last slot only. After a restore refresh the card is placed straight at
			// _pDown and the proxy flag cleared; otherwise it is set at y -231, deactivated and
			// reactivated so its components rerun OnDisable and OnEnable, and dropped by its
			// group-1 position tween.
			UISprite us = _spritebgs[Constant.MAXCOUNT.ToString()];
			if(go.name != us.name)
			{
				return;
			}
			MahjongGameProxy proxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
			if(proxy.IsRestitutionRefresh)
			{
				UIToggle ut = go.GetComponent<UIToggle>();
				ut.value = false;
				go.transform.localPosition = new Vector3(go.transform.localPosition.x, _pDown, 0);
				proxy.IsRestitutionRefresh = false;
				return;
			}
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, -231, 0);
			UIToggle ut2 = go.GetComponent<UIToggle>();
			ut2.value = false;
			go.SetActive(false);
			go.SetActive(true);
			TweenPosition tp = GetTweenPosition(go);
			tp.ResetToBeginning();
			tp.tweenFactor = 0;
			tp.PlayForward();
			EventDelegate.Add(tp.onFinished, GetCardAnimationComplete, true);
		}

		/// <summary>
		/// 摸牌补间动画播放完毕
		/// </summary>
		private void GetCardAnimationComplete()
		{
			// Deactivating and reactivating the last slot reruns its components' OnDisable and
			// OnEnable once the drop has finished.
			UISprite us = _spritebgs[Constant.MAXCOUNT.ToString()];
			us.gameObject.SetActive(false);
			us.gameObject.SetActive(true);
		}

		/// <summary>
		/// 获得Tween组件
		/// </summary>
		/// <returns>The tween position.</returns>
		/// <param name="go">Go.</param>
		private TweenPosition GetTweenPosition(GameObject go)
		{
			// Returns the position tween tagged tweenGroup 1 and leaves others alone; if none
			// exists, a new one is added that goes once from y -200 to _pDown at the current x
			// over 0.12 s.
			TweenPosition[] t = go.GetComponents<TweenPosition>();
			for (int i = 0; i < t.Length; i++) 
			{
				if(t[i].tweenGroup == 1)
				{
					return t[i];
				}
			}
			TweenPosition tp = go.AddComponent<TweenPosition>();
			float x = go.transform.localPosition.x;
			tp.from = new Vector3 (x, -200, 0);
			tp.to = new Vector3 (x, _pDown, 0);
			tp.style = UITweener.Style.Once;
			tp.tweenGroup = 1;
			tp.duration = 0.12f;
			return tp;
		}

		/// <summary>
		/// 获得Tween组件
		/// </summary>
		/// <returns>The tween alpha.</returns>
		/// <param name="go">Go.</param>
		private TweenAlpha GetTweenAlpha(GameObject go)
		{
			// Reuses the first TweenAlpha on the object whatever its group; a new one fades once
			// from 1 to 0 over 0.15 s. Callers reset tweenFactor to 0 before PlayForward so an
			// already finished fade plays again.
			TweenAlpha t = go.GetComponent<TweenAlpha>();
			if(t == null)
			{
				t = go.AddComponent<TweenAlpha>();
				t.tweenGroup = 1;
				t.from = 1;
				t.to = 0;
				t.style = UITweener.Style.Once;
				t.duration = 0.15f;
			}
			return t;
		}

		/// <summary>
		/// 出牌后重新构造手牌图片
		/// </summary>
		/// <param name="name"></param>
		private void ResetCardInfo(string name)
		{
			// Shifts faces down from the given slot: each slot takes the face of the next one up
			// to slot 14, and the slot numbered Constant.MAXCOUNT is hidden. Example: "5" copies
			// slot 6 into 5, 7 into 6, and so on.
			for (int i = Convert.ToInt32(name); i < 15; i++) 
			{
				if(i == Constant.MAXCOUNT)
				{
					_spritebgs[i.ToString()].gameObject.SetActive(false);
				}
				else
				{
					string spriteName = _spritefgs[(i + 1).ToString()].spriteName;
					_spritefgs[i.ToString()].spriteName = spriteName;
				}
			}
		}

		/// <summary>
		/// Shows an action's alert on the seat's anchor for 1.5 s while the view is active; actions
		/// with no alert entry are ignored.
		/// </summary>
		public void CardEvent(PlayerSite site, PlayActionType type)
		{
			if(_view != null && _view.activeSelf && _alerts.ContainsKey(type))
			{
				GameObject go = NGUITools.AddChild(_sites[site].gameObject, _alerts[type].gameObject);
				go.SetActive(true);
				Main.instance.StartCoroutine(WaitForDelete(go));

				// When the local seat takes Peng, Za, Bian or Zuan, the next PlayFinishCardEffect
				// skips its highlight.
				if(site == PlayerSite.MySite) {
					if(type == PlayActionType.Peng
						|| type == PlayActionType.Za || type == PlayActionType.Bian
						|| type == PlayActionType.Zuan
						) {
						_notPlayEffect = true;
					}
				}
			}
		}

		/// <summary>
		/// 动作牌延时删除 播放特效用的
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		private IEnumerator WaitForDelete(GameObject go)
		{
			// Removes the alert clone after 1.5 seconds, whether or not the view is still shown.
			yield return new WaitForSeconds(1.5f);
			GameObject.DestroyImmediate(go);
		}
		
		/// <summary>
		/// 刷新按钮
		/// </summary>
		public void UpdateButtons(List<SendPlayActionType> myList)
		{
			// Works on a copy so the caller's list keeps its order. When Ting is offered, the list
			// is rebuilt with Ting first only if the hand can discard; otherwise Ting is dropped.
			List<SendPlayActionType> list = new List<SendPlayActionType>(myList);
			//每次都隐藏
			_cancelTing.Find("item").gameObject.SetActive(false);

			if(list.Contains(SendPlayActionType.Ting))
			{
				if(_curlist == null)
				{
					_curlist = new List<SendPlayActionType>();
				}
				else
				{
					_curlist.Clear();
				}
				bool bottom = (pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2);
				if(bottom)
				{
					//ting放在第一个
					_curlist.Add(SendPlayActionType.Ting);
				}
				list.Remove(SendPlayActionType.Ting);
				_curlist.AddRange(list);
				list = _curlist;
			}
			_curlist = list;
			// With any actions, raised cards are lowered, earlier button clones destroyed, and a
			// button cloned for each action.
			if(list.Count > 0)
			{
				foreach(UISprite us in _spritebgs.Values)
				{
					UIToggle ut = us.GetComponent<UIToggle>();
					if(ut.value)
					{
						UICamera.selectedObject = us.gameObject;
						ResetTween(us.gameObject);
					}
				}
				_btn.gameObject.SetActive(true);
				if(_gangs == null)
				{
					_gangs = new List<GameObject>();
				}
				else
				{
					for (int i = 0; i < _gangs.Count; i++)
					{
						GameObject.DestroyImmediate(_gangs[i]);
					}
					_gangs.Clear();
				}
				//客户端操作
				if(pProxy.OtherCurCard.Count == 1)
				{
					foreach (SendPlayActionType type in list)
					{
						if(type == SendPlayActionType.Ting)
						{
							this.InitButtonCard(type, pProxy.CurCard);
						}
						else
						{
							this.InitButtonCard(type, pProxy.OtherCurCard[0]);
						}
					}
				}
				else //服务器操作
				{
					foreach (SendPlayActionType type in list)
					{
						if(type != SendPlayActionType.Gang && type != SendPlayActionType.GangZa)
						{
							if(type == SendPlayActionType.Ting)
							{
								this.InitButtonCard(type, pProxy.CurCard);
							}
							else if(type == SendPlayActionType.Cancel && list.Contains(SendPlayActionType.Ting))
							{
								this.InitButtonCard(type, pProxy.CurCard);
							}
							else
							{
								if(pProxy.OtherCurCard == null || pProxy.OtherCurCard.Count == 0)
								{
									continue;
								}
								this.InitButtonCard(type, pProxy.OtherCurCard[0]);
							}
						}
					}
					for (int i = 1; i < pProxy.OtherCurCard.Count; i++)
					{
						InitGangCard(pProxy.OtherCurCard[i]);
					}
				}
				
				_btn.Find("Grid").gameObject.SetActive(true);

				//确定位置
				int loss = 190;
				int width = 260;
				for (int i = 0; i < 3; i++)
				{
					int number = _grid[i].transform.childCount;
					_grid[i].cellWidth = 260;
					_grid[i].Reposition();
					if(number > 0)
					{
						_bggrid[i].gameObject.SetActive(true);
						_bggrid[i].width = loss + width * number;
					}
					else
					{
						_bggrid[i].gameObject.SetActive(false);
					}
				}
				
			}
			// Moves the first button of row one to the end of that row, so the first action cloned
			// is laid out last.
			if(_grid[0].transform.childCount > 0) 
			{
				Transform t = _grid[0].transform.GetChild(0);
				t.SetSiblingIndex(_grid[0].transform.childCount - 1);
				_grid[0].Reposition();
			}
			// With Hu offered the grid rows are hidden, leaving only the Hu and Cancel clones
			// placed straight on the panel, and the ting effect is switched off.
			if(list.Contains(SendPlayActionType.Hu))
			{
				_btn.Find("Grid").gameObject.SetActive(false);
				_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(false);
			}
			// In auto play the whole button panel stays hidden.
			if(_autoState)
			{
				_btn.gameObject.SetActive(!_autoState);
			}
		}

		/// <summary>
		/// 初始化杠按钮
		/// </summary>
		/// <param name="card"></param>
		private void InitGangCard(string card)
		{
			// For the given card, adds a gang button, and a gang-za button when offered, to the
			// first row with fewer than three buttons; nothing is added when all rows are full.
			// The names "2_card" and "7_card" are parsed by ClickAction as action codes, so these
			// numbers must match the enum.
			if(_curlist.Contains(SendPlayActionType.Gang))
			{
				//加杠
				foreach (UIGrid grid in _grid)
				{
					if(grid.transform.childCount < 3)
					{
						GameObject go = NGUITools.AddChild(grid.gameObject, _btns[SendPlayActionType.Gang].gameObject);
						EffectButtonEvent.SetButtonCallBack(go, true, ClickAction);
						go.SetActive(true);
						SetName(go.transform, card);
						go.name = 2 + "_" + card;
						_gangs.Add(go);
						break;
					}
				}
			}
			if(_curlist.Contains(SendPlayActionType.GangZa))
			{
				//杠杂
				foreach (UIGrid grid in _grid)
				{
					if(grid.transform.childCount < 3)
					{
						GameObject go = NGUITools.AddChild(grid.gameObject, _btns[SendPlayActionType.GangZa].gameObject);
						EffectButtonEvent.SetButtonCallBack(go, true, ClickAction);
						go.SetActive(true);
						SetName(go.transform, card);
						go.name = 7 + "_" + card;
						_gangs.Add(go);
						break;
					}
				}
			}
		}

		/// <summary>
		/// 设置杠的名字
		/// </summary>
		/// <param name="t"></param>
		/// <param name="name"></param>
		private void SetName(Transform t, string name)
		{
			// Sets the four card faces, children 1 to 4, of a gang button.
			for (int i = 1; i <= 4; i++) 
			{
				UISprite us = t.Find(i + "/Sprite").GetComponent<UISprite>();
				us.spriteName = name;
			}
		}
		
		/// <summary>
		/// 初始化按钮图片
		/// </summary>
		/// <param name="type"></param>
		/// <param name="card"></param>
		private void InitButtonCard(SendPlayActionType type, string card)
		{
			// Writes "type_card" into the template's name and fills its faces, then clones it:
			// grid actions go into the first row with room, Cancel and Hu go onto the panel at the
			// template's position. The clone keeps the name for ClickAction.
			_btns[type].gameObject.name = (int)type + "_" + card;
			switch (type)
			{
			case SendPlayActionType.Gang:
			case SendPlayActionType.GangZa:
				for (int i = 1; i <= 4; i++) 
				{
					UISprite us = _btns[type].Find(i + "/Sprite").GetComponent<UISprite>();
					us.spriteName = card;
				}
				break;
			case SendPlayActionType.Peng:
			case SendPlayActionType.Za:
				for (int i = 1; i <= 3; i++) 
				{
					UISprite us = _btns[type].Find(i + "/Sprite").GetComponent<UISprite>();
					us.spriteName = card;
				}
				break;
			case SendPlayActionType.Zuan:
				// Shows the card with one neighbour either side, padded to two digits: "25" gives
				// 24, 25, 26.
				int cardNumberZ = Convert.ToInt32(card);
				UISprite usZ1 = _btns[type].Find("1/Sprite").GetComponent<UISprite>();
				UISprite usZ2 = _btns[type].Find("2/Sprite").GetComponent<UISprite>();
				UISprite usZ3 = _btns[type].Find("3/Sprite").GetComponent<UISprite>();
				usZ1.spriteName = (cardNumberZ - 1).ToString().PadLeft(2, '0');
				usZ2.spriteName = (cardNumberZ).ToString().PadLeft(2, '0');
				usZ3.spriteName = (cardNumberZ + 1).ToString().PadLeft(2, '0');
				break;
			case SendPlayActionType.Bian:
				int cardNumberB = Convert.ToInt32(card);
				UISprite usB1 = _btns[type].Find("1/Sprite").GetComponent<UISprite>();
				UISprite usB2 = _btns[type].Find("2/Sprite").GetComponent<UISprite>();
				UISprite usB3 = _btns[type].Find("3/Sprite").GetComponent<UISprite>();
				// A card ending in 2 shows the two below it rising to the card, "32" gives 30, 31,
				// 32; any other card shows the two above it falling to the card, "37" gives 39,
				// 38, 37.
				int cardNumber = cardNumberB % 10;
				if(cardNumber == 2)
				{
					usB1.spriteName = (cardNumberB - 2).ToString().PadLeft(2, '0');
					usB2.spriteName = (cardNumberB - 1).ToString().PadLeft(2, '0');
					usB3.spriteName = (cardNumberB).ToString().PadLeft(2, '0');
				}
				else 
				{
					usB1.spriteName = (cardNumberB + 2).ToString().PadLeft(2, '0');
					usB2.spriteName = (cardNumberB + 1).ToString().PadLeft(2, '0');
					usB3.spriteName = (cardNumberB).ToString().PadLeft(2, '0');
				}
				break;
			}
			if(type != SendPlayActionType.Cancel && type != SendPlayActionType.Hu)
			{
				foreach (UIGrid grid in _grid)
				{
					if(grid.transform.childCount < 3)
					{
						GameObject go = NGUITools.AddChild(grid.gameObject, _btns[type].gameObject);
						go.name = _btns[type].name;
						EffectButtonEvent.SetButtonCallBack(go, true, ClickAction);
						_gangs.Add(go);
						go.SetActive(true);
						break;
					}
				}
			}
			else 
			{
				GameObject go = NGUITools.AddChild(_btn.gameObject, _btns[type].gameObject);
				go.name = _btns[type].name;
				go.transform.localPosition = _btns[type].transform.localPosition;
				EffectButtonEvent.SetButtonCallBack(go, true, ClickAction);
				_gangs.Add(go);
				go.SetActive(true);
				if (type == SendPlayActionType.Hu) 
				{
					// The fan label doubles HuFan when the hand can discard, so HuFan 3 shows 6番;
					// that case also starts the self-draw glow and sound and hides the ting
					// effect.
					bool isZM = (pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2);
					GameObject effect = go.transform.Find("zimo_effect").gameObject;
					UILabel label = go.transform.Find("bai_uv/fan_di/fanLabel").GetComponent<UILabel>();
					int num = isZM ? _gproxy.HuFan * 2 : _gproxy.HuFan;
					label.text = num + "番";
					if(isZM)
					{
						_zimo.gameObject.SetActive(true);
						effect.SetActive(true);
						_view.transform.Find("Panel/tingpai_effect").gameObject.SetActive(false);
						MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.WinByOwnDrawButtonLight);
					}
					else
					{
						effect.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// 点击行为按钮
		/// </summary>
		/// <param name="go"></param>
		private void ClickAction(GameObject go)
		{
			// Parses the clone name "type_card" back into the action and card. Ting opens the ting
			// tips locally and sends nothing; Hu restarts the halo and plays its sound before
			// going on.
			string[] name = go.name.Split('_');
			SendPlayActionType type = (SendPlayActionType)(Convert.ToInt32(name[0]));
			if(type == SendPlayActionType.Ting) 
			{
				_cancelTing.gameObject.SetActive(false);
				TingCard();
				HideButtons();
				_isTing = true;
				return;
			}
			if(type == SendPlayActionType.Hu)
			{
				_guanghuan.gameObject.SetActive(false);
				_guanghuan.gameObject.SetActive(true);
				MahjongSoundPlay.Instance.StopZiMoEffectSound();
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.WinByOwnDrawButtonBoom);
			}
			// otherEvent is true when any offered action is something other than Ting, Hu or
			// Cancel.
			bool otherEvent = false;
			if(_curlist != null)
			{
				foreach (SendPlayActionType t in _curlist)
				{
					if(t != SendPlayActionType.Ting && t != SendPlayActionType.Hu && t != SendPlayActionType.Cancel)
					{
						otherEvent = true;
						break;
					}
				}
			}
			if(_curlist.Contains(SendPlayActionType.Hu) && type == SendPlayActionType.Cancel && _zimo.activeInHierarchy)
			{
				MahjongSoundPlay.Instance.StopZiMoEffectSound();
			}
			// Cancelling a Hu while other actions are offered sends HuCancel instead of Cancel and
			// keeps the other buttons: only the Hu clones and the self-draw glow are hidden, the
			// grid stays visible and the game proxy handles the pending command.
			if(_curlist.Contains(SendPlayActionType.Hu) && type == SendPlayActionType.Cancel && otherEvent)
			{
				_btns[SendPlayActionType.Hu].gameObject.SetActive(false);
				_zimo.gameObject.SetActive(false);
				_btn.Find("Grid").gameObject.SetActive(true);
				foreach (GameObject go0 in _gangs)
				{
					if(go0.name.Equals(_btns[SendPlayActionType.Hu].name))
					{
						go0.SetActive(false);
					}
				}
				pProxy.HideHuEffect();
				if(sendAction != null)
				{
					sendAction(SendPlayActionType.HuCancel, name[1]);
				}
				_gproxy.DealHuJCmd();
				return;
			}
			if(sendAction != null)
			{
				// Cancel on a hand that cannot discard stops the countdown. Any action other than
				// a Cancel on a discardable hand is sent directly and the ting panel refreshed;
				// that Cancel is sent only when Hu was offered, and with a gang offered instead
				// the game proxy moves on to discarding without a send.
				bool isBottomH = (pProxy.PlayerModels[PlayerSite.MySite].HandCards.Length % 3 == 2);
				if(type == SendPlayActionType.Cancel && !isBottomH)
				{
					StopTime();
				}
				if(type != SendPlayActionType.Cancel || !isBottomH)
				{
					sendAction(type, name[1]);
					ShowLookTing();
				}
				else if(isBottomH && type == SendPlayActionType.Cancel)
				{
					if(_curlist.Contains(SendPlayActionType.Hu))
					{
						sendAction(type, name[1]);
						_gproxy.DealHuJCmd();
					}
					else if(_curlist.Contains(SendPlayActionType.Gang) || _curlist.Contains(SendPlayActionType.GangZa))
					{
						_gproxy.DealSendCard();
					}
				}
				// Buttons are hidden and _curlist emptied only when a sendAction handler is set.
				HideButtons();
				_curlist.Clear();
			}
		}

		//隐藏行为按钮
		public void HideButtons()
		{
			// Hides the panel, the grid and every template, destroys every clone listed in _gangs
			// and switches off the discard and self-draw effects.
			if(_view == null)
			{
				return;
			}
			_btn.gameObject.SetActive(false);
			_btn.Find("Grid").gameObject.SetActive(false);
			foreach (SendPlayActionType type in _btns.Keys)
			{
				_btns[type].gameObject.SetActive(false);
			}
			if(_gangs != null)
			{
				foreach (GameObject go in _gangs)
				{
					GameObject.DestroyImmediate(go);
				}
			}
			_effect.SetActive(false);
			_zimo.SetActive(false);
			_btns[SendPlayActionType.Hu].Find("zimo_effect").gameObject.SetActive(false);
		}

		//清除放下的两排牌
		private void ClearDownCards()
		{
			// Drops the discard record and removes the meld clone under each of down slots 1 to 4.
			_curCard = null;
			if(_down.Find("1").childCount != 0)
			{
				GameObject.DestroyImmediate(_down.Find("1").GetChild(0).gameObject);
			}
			if(_down.Find("2").childCount != 0)
			{
				GameObject.DestroyImmediate(_down.Find("2").GetChild(0).gameObject);
			}
			if(_down.Find("3").childCount != 0)
			{
				GameObject.DestroyImmediate(_down.Find("3").GetChild(0).gameObject);
			}
			if(_down.Find("4").childCount != 0)
			{
				GameObject.DestroyImmediate(_down.Find("4").GetChild(0).gameObject);
			}
		}

		public override void Destroy ()
		{
			base.Destroy ();
		}
		
		/// <summary>
		/// 开始倒计时
		/// </summary>
		/// <param name="time"></param>
		public void StartTime(int tTime)
		{
			// Non-positive times are ignored; otherwise the fire countdown is shown with tTime.
			if(_view == null)
			{
				return;
			}
			if(tTime > 0)
			{
				_start = true;
				_progressFire.time = tTime;
				_progressFire.transform.parent.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// 停止倒计时
		/// </summary>
		public void StopTime()
		{
			if(_view == null)
			{
				return;
			}
			_progressFire.transform.parent.gameObject.SetActive(false);
			_start = false;
		}
		
		private void CancleAutoBtnComplete(GameObject g)
		{
			// Plays the container's slide tween from its start and cancels auto play when it
			// finishes.
			GameObject f = _auto.transform.Find("Container").gameObject;
			TweenPosition tp = f.GetComponent<TweenPosition>();
			tp.tweenFactor = 0f;
			EventDelegate.Add(tp.onFinished, CancelAuto, true);
			tp.PlayForward();
		}
		
		private void CancelAuto()
		{
			// Restores the slide tween and the widget anchors to bottom 10 and top 110 before
			// hiding the panel, then raises cancelAuto.
			_auto.transform.Find("Container").GetComponent<TweenPosition>().ResetToBeginning();
			UIWidget widget = _auto.transform.Find("Container").GetComponent<UIWidget>();
			widget.bottomAnchor.absolute = 10;
			widget.topAnchor.absolute = 110;
			_auto.gameObject.SetActive(false);
			if(cancelAuto != null)
			{
				cancelAuto();
			}
		}

		//胡牌
		private void TingCard()
		{
			// Counts active slots rather than reading the model and only goes on when that count %
			// 3 is 2, such as 11 slots after one meld.
			int handSize = 0;
			foreach (Transform t in _card)
			{
				if(t.gameObject.activeSelf)
				{
					handSize++;
				}
			}
			if(handSize % 3 != 2)
			{
				return;
			}
			_cancelTing.gameObject.SetActive(false);
			// One TingPrompt per card that could be discarded, each listing its winning cards with
			// fan count and cards left.
			List<TingPrompt> list = TingPromptList.GetTingPromptList();
			if(list != null)
			{
				_ting.gameObject.SetActive(true);
				if(_gTing == null)
				{
					_gTing = new Dictionary<string, GameObject>();
				}
				else
				{
					_gTing.Clear();
				}
				float lengths = 0;
				// Compact layout for a single option, or two options with fewer than five winning
				// cards each: tips show at once beside their cards. Otherwise every tip is built
				// hidden and shown only when its card is selected, with a fan and count summary on
				// each card's arrow.
				if(list.Count == 1 || (list.Count == 2 && list[0].hucard_list.Count < 5 && list[1].hucard_list.Count < 5))
				{
					for (int i = 0; i < list.Count; i++)
					{
						TingPrompt t = list[i];
						// Tip width is 63, plus 54 per winning card, plus 20 per gap: 3 cards give
						// 63 + 162 + 40 = 265. lengths sums the half widths, the smallest centre
						// gap the two tips need.
						float lenth = 63 + 54 * t.hucard_list.Count + 20 * (t.hucard_list.Count - 1);
						lengths += (lenth / 2);
						GameObject g = new GameObject();
						Transform trans = g.transform;
						trans.parent = _ting;
						trans.localPosition = Vector3.zero;
						trans.localRotation = Quaternion.identity;
						trans.localScale = Vector3.one;
						g.layer = _ting.gameObject.layer;
						// The tip is keyed by the discard card's value, which has to equal a hand
						// face's sprite name for the later lookups.
						g.name = t.playout_card.GetValue();
						GameObject bg = NGUITools.AddChild(g, _bgTing.gameObject);
						UISprite ius = bg.GetComponent<UISprite>();
						ius.width = (int)lenth;

						for (int j = 0; j < t.hucard_list.Count; j++)
						{
							HuCardItem ti  = t.hucard_list[j];
							GameObject item = NGUITools.AddChild(bg, _itemTing.gameObject);
							item.SetActive(true);
							UISprite cs = item.transform.Find("bg").GetComponent<UISprite>();
							// Winning cards with none left are drawn at half alpha and marked with
							// X.
							cs.alpha = ti.leftcard_num == 0 ? 0.5f : 1f;
							UISprite sp = item.transform.Find("Sprite").GetComponent<UISprite>();
							sp.alpha = ti.leftcard_num == 0 ? 0.5f : 1f;
							sp.spriteName = ti.hu_card.GetValue();
							UILabel lbFan = item.transform.Find("Label_fan").GetComponent<UILabel>();
							lbFan.text = ti.fan_count.ToString() + "番";
							UILabel lbZhang = item.transform.Find("Label_zhang").GetComponent<UILabel>();
							lbZhang.text = ti.leftcard_num.ToString() + "张";
							item.transform.Find("X").gameObject.SetActive(ti.leftcard_num == 0);
						}
						bg.SetActive(true);
						g.SetActive(true);
						_gTing.Add(g.name, g);
					}
					if(list.Count == 1) 
					{
						InitTingPosition();
					}
					else //调整位置
					{
						// Two options: cards without a tip are greyed, cards with one get an arrow
						// unless the next slot or the last slot holds the same card, and each tip
						// is moved over its card, with the tip keys collected in the order the
						// face map yields them.
						List<string> keys = new List<string>();
						foreach(UISprite us in _spritefgs.Values)
						{
							if(!us.gameObject.activeInHierarchy)
							{
								continue;
							}
							string name = us.spriteName;
							if(!_gTing.ContainsKey(name))
							{
								us.color = _notClick;
								_spritebgs[us.parent.name].color = _notClick;
								_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(false);
							}
							else
							{
								_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(true);
								_spritebgs[us.parent.name].transform.Find("arrow_effect/item").gameObject.SetActive(false);
								//加入的牌和下一张牌一样改为不能选
								int toss = Convert.ToInt32(us.parent.name) + 1;
								if(toss <= Constant.MAXCOUNT)
								{
									if(_spritefgs[toss.ToString()].spriteName.Equals(us.spriteName)
									   || _spritefgs[Constant.MAXCOUNT.ToString()].spriteName.Equals(us.spriteName))
									{
										us.color = _notClick;
										_spritebgs[us.parent.name].color = _notClick;
										_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(false);
									}
								}
							}
							// A tip whose card appears more than once is moved to each copy in
							// turn and ends over the last one, redrawing its line each time.
							if(_gTing.ContainsKey(name))
							{
								if(!keys.Contains(name))
								{
									keys.Add(name);
								}
								float x = us.transform.parent.localPosition.x;
								GameObject go = _gTing[name];
								Vector3 v3 = go.transform.localPosition;
								go.transform.localPosition = new Vector3(x, v3.y, v3.z);
								CreateLine(us.transform.parent, go.transform);
							}
						}

						//两组听牌提示互不重叠且不超出屏幕
						Vector3 left = _gTing[keys[0]].transform.localPosition;
						Vector3 right = _gTing[keys[1]].transform.localPosition;
						// offsetC <= 0 means keys[0] lies left of keys[1]. If the centre gap minus
						// lengths is not positive they overlap: the right tip is pushed right by
						// the overlap, then both shift together to stay inside -543 and 484.
						// Example: centres -100 and 50 with lengths 265 give 150 - 265 = -115, so
						// the right tip moves to 165.
						float offsetC = left.x - right.x;
						int reLength = 0;
						if(offsetC <= 0)
						{
							float offset = offsetC * -1 - lengths;
							if(offset <= 0)
							{
								right.x = right.x + offset * -1;
								if(left.x < 0)
								{
									reLength = _gTing[keys[0]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
									float offset2 = left.x - reLength / 2 - (-543);
									if(offset2 < 0)
									{
										left.x = left.x - offset2;
										right.x = right.x - offset2;
									}
								}
								else
								{
									reLength = _gTing[keys[1]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
									float offset2 = right.x + reLength / 2 - 484;
									if(offset2 > 0)
									{
										left.x = left.x - offset2;
										right.x = right.x - offset2;
									}
								}
							}
							else
							{
								// Without overlap each tip is first clamped to its own side; if
								// that makes them overlap, the one that was not clamped gives way:
								// the right tip moves right if the left was clamped, otherwise the
								// left moves left.
								bool leftMoved = false;
								reLength = _gTing[keys[0]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
								float offset2 = left.x - reLength / 2 - (-543);
								if(offset2 < 0)
								{
									left.x = left.x - offset2;
									leftMoved = true;
								}
								reLength = _gTing[keys[1]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
								offset2 = right.x + reLength / 2 - 484;
								if(offset2 > 0)
								{
									right.x = right.x - offset2;
								}
								offsetC = left.x - right.x;
								offset = offsetC * -1 - lengths;
								if(offset <= 0)
								{
									if(leftMoved)
									{
										right.x = right.x + offset * -1;
									}
									else
									{
										left.x = left.x + offset;
									}
								}
							}
							// Lines are redrawn against the card found by GetCardTransform because
							// the tips moved after their first lines were drawn.
							_gTing[keys[0]].transform.localPosition = left;
							CreateLine(GetCardTransform(keys[0]), _gTing[keys[0]].transform);
							_gTing[keys[1]].transform.localPosition = right;
							CreateLine(GetCardTransform(keys[1]), _gTing[keys[1]].transform);
						}
						else
						{
							// Mirror case with keys[0] on the right: the same steps with the roles
							// of the two tips swapped.
							float offset = offsetC - lengths;
							if(offset <= 0)
							{
								left.x = left.x + offset * -1;
								if(right.x < 0)
								{
									reLength = _gTing[keys[1]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
									float offset2 = right.x - reLength / 2 - (-543);
									if(offset2 < 0)
									{
										left.x = left.x - offset2;
										right.x = right.x - offset2;
									}
								}
								else
								{
									reLength = _gTing[keys[0]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
									float offset2 = left.x + reLength / 2 - 484;
									if(offset2 > 0)
									{
										left.x = left.x - offset2;
										right.x = right.x - offset2;
									}
								}
							}
							else
							{
								bool rightMoved = false;
								reLength = _gTing[keys[1]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
								float offset2 = right.x - reLength / 2 - (-543);
								if(offset2 < 0)
								{
									right.x = right.x - offset2;
									rightMoved = true;
								}
								reLength = _gTing[keys[0]].transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
								offset2 = left.x + reLength / 2 - 484;
								if(offset2 > 0)
								{
									left.x = left.x - offset2;
								}
								offsetC = left.x - right.x;
								offset = offsetC - lengths;
								if(offset <= 0)
								{
									if(rightMoved)
									{
										left.x = left.x + offset * -1;
									}
									else
									{
										right.x = right.x + offset;
									}
								}
							}
							_gTing[keys[0]].transform.localPosition = left;
							CreateLine(GetCardTransform(keys[0]), _gTing[keys[0]].transform);
							_gTing[keys[1]].transform.localPosition = right;
							CreateLine(GetCardTransform(keys[1]), _gTing[keys[1]].transform);
						}
					}
				}
				else
				{
					// Many options: for each discard card the highest fan count and the total
					// cards left are cached for the arrow labels that InitTingPosition draws.
					if(_fans == null)
					{
						_fans = new Dictionary<string, string>();
						_huCount = new Dictionary<string, string>();
					}
					else
					{
						_fans.Clear();
						_huCount.Clear();
					}
					for (int i = 0; i < list.Count; i++)
					{
						TingPrompt t = list[i];
						GameObject g = new GameObject();
						Transform trans = g.transform;
						trans.parent = _ting;
						trans.localPosition = Vector3.zero;
						trans.localRotation = Quaternion.identity;
						trans.localScale = Vector3.one;
						g.layer = _ting.gameObject.layer;
						g.name = t.playout_card.GetValue();
						GameObject bg = NGUITools.AddChild(g, _bgTing.gameObject);
						UISprite ius = bg.GetComponent<UISprite>();
						ius.width = 60 + 54 * t.hucard_list.Count + 20 * (t.hucard_list.Count - 1);
						int maxFan = 0;
						for (int j = 0; j < t.hucard_list.Count; j++)
						{
							HuCardItem ti  = t.hucard_list[j];
							GameObject item = NGUITools.AddChild(bg, _itemTing.gameObject);
							item.SetActive(true);
							UISprite sp = item.transform.Find("Sprite").GetComponent<UISprite>();
							sp.spriteName = ti.hu_card.GetValue();
							UILabel lbFan = item.transform.Find("Label_fan").GetComponent<UILabel>();
							lbFan.text = ti.fan_count.ToString() + "番";
							UILabel lbZhang = item.transform.Find("Label_zhang").GetComponent<UILabel>();
							lbZhang.text = ti.leftcard_num.ToString() + "张";
							item.transform.Find("X").gameObject.SetActive(ti.leftcard_num == 0);
							UISprite cs = item.transform.Find("bg").GetComponent<UISprite>();
							cs.alpha = ti.leftcard_num == 0 ? 0.5f : 1f;
							sp.alpha = ti.leftcard_num == 0 ? 0.5f : 1f;
							if(ti.fan_count > maxFan)
							{
								maxFan = ti.fan_count;
							}
						}
						_fans.Add(t.playout_card.GetValue(), maxFan.ToString());
						int huLeftCount = 0;
						foreach (HuCardItem x in t.hucard_list)
						{
							huLeftCount = huLeftCount + x.leftcard_num;
						}
						_huCount.Add(t.playout_card.GetValue(), huLeftCount.ToString());
						bg.SetActive(true);
						// Built inactive; ClickCard shows one tip at a time.
						g.SetActive(false);
						_gTing.Add(g.name, g);
					}
					_ting.gameObject.SetActive(true);
					InitTingPosition();
				}
			}

		}

		/// <summary>
		/// 调整全部听牌位置
		/// </summary>
		private void InitTingPosition()
		{
			// Walks the active hand faces: cards without a tip are greyed; cards with a tip get an
			// arrow, with the fan and count label only in the many-options layout, and are greyed
			// when the next slot holds the same card. Each tip is then placed over its card. Needs
			// _gTing from TingCard.
			string keyName = string.Empty;
			List<TingPrompt> list = TingPromptList.GetTingPromptList();
			foreach(UISprite us in _spritefgs.Values)
			{
				if(!us.gameObject.activeInHierarchy)
				{
					continue;
				}
				string name = us.spriteName;
				if(!_gTing.ContainsKey(name))
				{
					us.color = _notClick;
					_spritebgs[us.parent.name].color = _notClick;
					_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(false);
				}
				else
				{
					if(list.Count == 1 || (list.Count == 2 && list[0].hucard_list.Count < 5 && list[1].hucard_list.Count < 5))
					{
						_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(true);
						_spritebgs[us.parent.name].transform.Find("arrow_effect/item").gameObject.SetActive(false);
					}
					else
					{
						_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(true);
						_spritebgs[us.parent.name].transform.Find("arrow_effect/item").gameObject.SetActive(true);
						if(_fans != null && _fans.ContainsKey(name))
						{
							UILabel labelFan = _spritebgs[us.parent.name].transform.Find("arrow_effect/item/Label_fan").GetComponent<UILabel>();
							labelFan.text = _fans[name] + "番";
							UILabel labelZhang = _spritebgs[us.parent.name].transform.Find("arrow_effect/item/Label_zhang").GetComponent<UILabel>();
							// A cached count of 5 reads 胡5张.
							labelZhang.text = "胡" + _huCount[name] + "张";
						}
					}
					//加入的牌和下一张牌一样改为不能选
					int i = Convert.ToInt32(us.parent.name) + 1;
					if(i <= Constant.MAXCOUNT && _spritefgs[i.ToString()].spriteName.Equals(us.spriteName))
					{
						us.color = _notClick;
						_spritebgs[us.parent.name].color = _notClick;
						_spritebgs[us.parent.name].transform.Find("arrow_effect").gameObject.SetActive(false);
					}
				}
				if(_gTing.ContainsKey(name))
				{
					keyName = name;
					InitTingPosition(us.transform.parent, name);
				}
			}
		}

		/// <summary>
		/// 调整听牌一张位置
		/// </summary>
		/// <param name="tIndex"></param>
		/// <param name="name"></param>
		private void InitTingPosition(Transform tIndex, string name)
		{
			// Centres the tip over the card, then shifts it inward if half its width crosses -543
			// on the left or 484 on the right. Example: a card at x 400 with a 265-wide tip gives
			// 400 + 132 - 484 = 48, so the tip moves to x 352.
			float x = tIndex.localPosition.x;
			GameObject go = _gTing[name];
			Vector3 v3 = go.transform.localPosition;
			int buttonWidth = go.transform.Find("bg1(Clone)").GetComponent<UISprite>().width;
			if(x < 0)
			{
				float offset = (x - buttonWidth / 2) - (-543);
				if(offset < 0)
				{
					x -= offset;
				}
			}
			else
			{
				float offset = (x + buttonWidth / 2) - 484;
				if(offset > 0)
				{
					x -= offset;
				}
			}
			go.transform.localPosition = new Vector3(x, v3.y, v3.z);
			CreateLine(tIndex, _gTing[name].transform); //创建指向线
		}

		/// <summary>
		/// Shows or hides the auto panel and hides the fire countdown by alpha while auto is on; a
		/// positive countdown time drops by 2 on each call. Entering auto lowers any raised card,
		/// and pending action buttons hide in auto and show again when auto ends.
		/// </summary>
		public void SetAutoActivate(bool flag)
		{
			if(_view != null)
			{
				_autoState = flag;
				_auto.SetActive(flag);
				_progressFire.transform.parent.GetComponent<UIPanel>().alpha = flag ? 0 : 1;
				if(_progressFire.time > 0)
				{
					_progressFire.time = _progressFire.time - 2f;
				}
				if(flag)
				{
					foreach(UISprite us in _spritebgs.Values)
					{
						UIToggle ut = us.GetComponent<UIToggle>();
						if(ut.value)
						{
							UICamera.selectedObject = us.gameObject;
							ResetTween(us.gameObject);
						}
					}
				}
				if(_curlist != null && _curlist.Count != 0)
				{
					_btn.gameObject.SetActive(!flag);
				}
			}
		}

		/// <summary>
		/// 显示底边特效
		/// </summary>
		/// <param name="flag"></param>
		public void DiEffectActive(bool flag)
		{
			_di.SetActive(flag);
		}
		
		/// <summary>
		/// 悬浮显示听牌信息
		/// </summary>
		/// <param name="go"></param>
		/// <param name="flag"></param>
		private void OnToolTip(GameObject goLook, bool flag)
		{
			// Press-and-hold on btn_look: while held the tooltip lists every winning card from
			// GetHuPromptList, rebuilt on each press, and release hides it. Without a real ting
			// the cancel-ting panel is hidden instead.
			if(_view != null)
			{
				_cancelTing.Find("item").gameObject.SetActive(flag);
				if(flag)
				{
					if(!_gproxy.IsRealTing)
					{
						_cancelTing.gameObject.SetActive(false);
					}
					else
					{
						List<HuCardItem> list = TingPromptList.GetHuPromptList();
						if(list != null)
						{
							Transform parenTrans = _cancelTing.Find("item");
							// Hidden while it is rebuilt and shown again at the end.
							parenTrans.gameObject.SetActive(false);
							if(parenTrans.childCount > 0)
							{
								// Always removes child 0, which takes the next item as the list
								// shrinks; the count is read once, so every child is removed
								// per call.
								for (int j = parenTrans.childCount - 1; j >= 0; j--)
								{
									GameObject.DestroyImmediate(parenTrans.GetChild(0).gameObject);
								}
							}
							// Same width rule as the tips, from a base of 60: two winning cards
							// give 60 + 108 + 20 = 188, and the background is placed at x 94, half
							// that width.
							float lenth = 60 + 54 * list.Count + 20 * (list.Count - 1);
							GameObject bg = NGUITools.AddChild(parenTrans.gameObject, _bgTing.gameObject);
							UISprite ius = bg.GetComponent<UISprite>();
							ius.width = (int)lenth;
							bg.transform.localPosition = new Vector3(lenth / 2, 0, 0);
							for (int j = 0; j < list.Count; j++)
							{
								HuCardItem ti  = list[j];
								GameObject item = NGUITools.AddChild(bg, _itemTing.gameObject);
								item.SetActive(true);
								UISprite sp = item.transform.Find("Sprite").GetComponent<UISprite>();
								sp.spriteName = ti.hu_card.GetValue();
								UILabel lbFan = item.transform.Find("Label_fan").GetComponent<UILabel>();
								lbFan.text = ti.fan_count.ToString() + "番";
								UILabel lbZhang = item.transform.Find("Label_zhang").GetComponent<UILabel>();
								lbZhang.text = ti.leftcard_num.ToString() + "张";
								item.transform.Find("X").gameObject.SetActive(ti.leftcard_num == 0);
								UISprite cs = item.transform.Find("bg").GetComponent<UISprite>();
								cs.alpha = ti.leftcard_num == 0 ? 0.5f : 1f;
								sp.alpha = ti.leftcard_num == 0 ? 0.5f : 1f;
								bg.SetActive(true);
							}
							parenTrans.gameObject.SetActive(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// 点击取消听牌
		/// </summary>
		/// <param name="go"></param>
		private void CancelTing(GameObject go)
		{
			// Handler for btn_cancel; it only hides the cancel-ting panel and does not leave ting
			// mode.
			HideCancleTing();
		}

		/// <summary>
		/// 牌从手里打出时特效
		/// </summary>
		public void EffectCard()
		{
			// Turning the effect off and on restarts it even when it is already playing.
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.UsedCard);
			_effect.SetActive(false);
			_effect.SetActive(true);
		}

		/// <summary>
		/// 取消听牌
		/// </summary>
		public void CancelTing()
		{
			// Leaves ting mode: hides the panel, destroys every tip, and restores white tints and
			// hides arrows on slots 1 to 14. Outside ting mode it does nothing.
			if(_isTing)
			{
				_isTing = false;
				_ting.gameObject.SetActive(false);
				foreach(GameObject g in _gTing.Values)
				{
					GameObject.DestroyImmediate(g);
				}
				for (int i = 1; i < 15; i++)
				{
					_spritefgs[i.ToString()].color = Color.white;
					_spritebgs[i.ToString()].color = Color.white;
					_spritebgs[i.ToString()].transform.Find("arrow_effect").gameObject.SetActive(false);
				}
				_itemTing.gameObject.SetActive(false);
			}
		}
		
		public void HideCancleTing()
		{
			_cancelTing.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// 隐藏
		/// </summary>
		public override void Hide ()
		{
			// If the view exists, resets per-round flags and visuals: tips, buttons, effects,
			// cards lowered with their group-1 position tweens removed, the discard block lifted,
			// and the ting alert clone destroyed. Without a view it only clears _enable.
			if(_view != null)
			{
				// Clearing this makes the next ShowUI play the deal animation again.
				_isUpdateCard = false;
				_isShowTingEffect = false;
				if(_di != null)
				{
					_di.SetActive(false);
					_ting.gameObject.SetActive(false);
					_effect.SetActive(false);
					HideButtons();
					CancelTing();
					_btn.gameObject.SetActive(false);
					_cancelTing.gameObject.SetActive(false);
					_guanghuan.SetActive(false);
					_notPlayEffect = false;
					_canPlayCurCard = true;
					foreach (UISprite us in _spritebgs.Values)
					{
						ResetTween(us.gameObject, true);
						us.transform.Find("huaguo_effect").gameObject.SetActive(false);
					}

					_view.transform.Find("Panel").gameObject.SetActive(false);
				}
				_view.transform.Find("Panel_btn").gameObject.SetActive(false);
				if(_curlist != null)
				{
					_curlist.Clear();
				}

				_alert = _view.transform.Find("Panel_alert");
				if(_alert.Find("tingalert") != null)
				{
					GameObject.DestroyImmediate(_alert.Find("tingalert").gameObject);
				}
			}
			else
			{
				_enable = false;
			}
		}
		//能够出当前牌
		public bool CanPlayCurCard
		{
			get
			{
				return _canPlayCurCard;
			}
			// Setting false blocks the current drawn card, pProxy.CurCard; setting true clears the
			// block. HaveNotPlayCard blocks a given card instead.
			set
			{
				_canPlayCurCard = value;
				if(value)
				{
					_canPlayCurCardID = string.Empty;
				}
				else
				{
					_canPlayCurCardID = pProxy.CurCard;
				}
			}
		}

		/// <summary>
		/// 创建指示箭头
		/// </summary>
		private GameObject CreateLine(Transform card, Transform root)
		{
			// Draws one triangle from the tip down to the card: two base points at the tip's x ±
			// CW/8 and at its y minus half its height plus 14, and an apex 10 plus offsetY above
			// the card's top. The mesh sits in a "line" child placed at minus the tip's position,
			// so its vertices are in the tip's parent space; later calls reuse it and only update
			// vertices and position.
			int offsetY = 20;
			// When the card is the selected object, offsetY grows to 33 and the tip's y is set to
			// 0 in the compact layout or 80 otherwise.
			if(UICamera.selectedObject != null && UICamera.selectedObject.name.Equals(card.name))
			{
				List<TingPrompt> list = TingPromptList.GetTingPromptList();
				if(list.Count == 1 || (list.Count == 2 && list[0].hucard_list.Count < 5 && list[1].hucard_list.Count < 5))
				{
					offsetY = 33;
					root.localPosition = new Vector3(root.localPosition.x, 0, 0);
				}
				else
				{
					offsetY = 33;
					root.localPosition = new Vector3(root.localPosition.x, 80, 0);
				}
			}
			Vector3[] vs = new Vector3[3];
			Vector3 v3 = root.localPosition;
			Vector3 v31 = card.localPosition;
			int TC = root.Find("bg1(Clone)").GetComponent<UISprite>().height;
			int CW = card.GetComponent<UISprite>().width;
			int CH = card.GetComponent<UISprite>().height;
			vs[0] = new Vector3 (v3.x - CW / 8, v3.y - TC / 2 + 14, v3.z);
			vs[1] = new Vector3 (v3.x + CW / 8, v3.y - TC / 2 + 14, v3.z);
			vs[2] = new Vector3 (v31.x, v31.y + CH / 2 + 10 + offsetY, v31.z);
			UITexture ut = _ting.Find("Texture").GetComponent<UITexture>();
			Transform line = root.Find("line");
			Mesh mesh;
			Material mat;
			GameObject g = null;
			if(line == null)
			{
				g = new GameObject();
				g.name = "line";
				g.transform.parent = root;
				g.transform.localPosition = new Vector3(-root.localPosition.x, -root.localPosition.y, root.localPosition.z);
				g.transform.localScale = Vector3.one;
				mesh = g.AddComponent<MeshFilter>().mesh;
				mat = g.AddComponent<MeshRenderer>().material;
				g.GetComponent<MeshRenderer>().receiveShadows = false;
				g.GetComponent<MeshRenderer>().castShadows = false;
				mat.shader = ut.shader;
				mat.mainTexture = ut.mainTexture;
				mat.color = _tingLine;
				g.layer = root.gameObject.layer;
				int[] tris = {0, 1, 2};
				mesh.vertices = vs;
				mesh.triangles = tris;
				MaterialRenderQuene rq = g.AddComponent<MaterialRenderQuene>();
				//为了解决听牌指向线遮挡相邻牌
				rq.RenderQuene = 2900;
				g.gameObject.SetActive(false);
				g.gameObject.SetActive(true);
			}
			else
			{
				g = line.gameObject;
				mesh = g.GetComponent<MeshFilter>().mesh;
				int[] tris = {0, 1, 2};
				mesh.vertices = vs;
				mesh.triangles = tris;
				g.transform.localPosition = new Vector3(-root.localPosition.x, -root.localPosition.y, root.localPosition.z);
			}
			return g;
		}

		/// <summary>
		/// 获得此牌的Transform
		/// </summary>
		/// <returns>The card transform.</returns>
		/// <param name="name">Name.</param>
		private Transform GetCardTransform(string name)
		{
			// Returns the slot of the last active face with this card name, or null when none
			// matches.
			Transform t = null;
			foreach(UISprite us in _spritefgs.Values)
			{
				if(us.gameObject.activeInHierarchy && us.spriteName.Equals(name))
				{
					t = us.transform.parent;
				}
			}
			return t;
		}

		public void UpdatePlayTime()
		{
		}
		
		private void Card_Click(GameObject g)
		{
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Card);
		}

		//自己手牌全部落下
		private void CardDown (GameObject go)
		{
			// Lowers every raised card; in ting mode, active slots whose background is still white
			// get their arrow back, while greyed ones stay without.
			foreach (UISprite us in _spritebgs.Values)
			{
				UIToggle ut = us.GetComponent<UIToggle>();
				if(ut.value)
				{
					ResetTween(ut.gameObject);
				}
				if(_isTing)
				{
					if(!us.gameObject.activeInHierarchy)
					{
						continue;
					}
					if(us.color == Color.white)
					{
						us.transform.Find("arrow_effect").gameObject.SetActive (true);
					}
				}
			}
		}

		/// <summary>
		/// 自摸特效
		/// </summary>
		public void ShowZiMoEffect()
		{
			// Projects the winning seat's card at position Constant.MAXCOUNT from the scene camera
			// to the screen and into the UI camera's world space, then restarts pai_effect there.
			// A WinSite of -1 uses the world origin, and UICamera.currentCamera is filled from
			// GameCamera when it is empty.
			int site = _gproxy.CurInfo.WinSite;
			Vector3 v = Vector3.zero;
			if(site != -1)
			{
				v = pProxy.PlayerModels[(PlayerSite)site].CardPosition(Constant.MAXCOUNT);
			}
			v = GameCamera.Instance.SceneCamera.GetComponent<Camera>().WorldToScreenPoint(v);
			v.z = 0;
			if(UICamera.currentCamera == null)
			{
				UICamera.currentCamera = GameCamera.Instance.UICamera.GetComponent<Camera>();
			}
			Vector3 v3 = UICamera.currentCamera.ScreenToWorldPoint(v);
			Transform t = _view.transform.Find("pai_effect");
			t.position = v3;
			t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.ZiMoFire);
		}

		/// <summary>
		/// 恢复听牌显示
		/// </summary>
		public void DealTingRestitution()
		{
			// Marks the ting alert as already shown, so the local auto branch of
			// StartPlayTingAlertEffect does not play it.
			_isShowTingEffect = true;
		}

		//判断本地托管自动出手里最后一张牌
		public void PlayLastCard()
		{
			// In local auto play, selects the last slot and sends it through the click path, so
			// SendCard's turn, discard and block checks still apply and the fade runs.
			GameObject g = _spritebgs[Constant.MAXCOUNT.ToString()].gameObject;
			if(_gproxy.LocalAutoPlay && g.activeInHierarchy)
			{
				_selectGo = g;
				SendCard(g);
			}
		}

		//摸的牌不能打某牌
		public void HaveNotPlayCard(string str)
		{
			// Blocks discarding this card until CanPlayCurCard is set true or Hide runs; the
			// greying itself appears on the next UpdateCard.
			_canPlayCurCard = false;
			_canPlayCurCardID = str;
		}
	}

}
