/*
 * Drives a round-end settlement screen: it shows the winner and loser names, the winner's melds
 * and hand, a list of scored items with their values, and then each seat's score change, and it
 * offers share or save panels for high totals or a won match. ShowUI starts the animated path,
 * whose steps are chained through AnimationEventListener callbacks and CoroutineManager delays:
 * InitFans and InitCards, then FinishDown, then Zimo or FinishFan, then PlayFanFirst,
 * WaitForSecond, PlayFen, MoveFinish, FinishWin, FinishScore and FinishCallBack. ShowEnd skips the
 * animation and jumps straight to the final score panel. State is shared through gProxy: CurInfo
 * supplies seats, cards and the winning card, Fans and Scores supply values, and SettlementPlaying
 * blocks ShowEnd and the continue/return buttons until FinishCallBack or WaitForEffect clears it.
 */
namespace GameHall {
	using System;
	using System.Collections;
    using System.Collections.Generic;
	using Common;
	using PeldaVio.Comm;
	using UnityEngine;

	/// <summary>
	/// Holds panel transforms and templates found once in InitView; most other methods assume
	/// InitView has run and that the child names they look up exist, since a failed Find leads to a
	/// null dereference.
	/// </summary>
	public class SettlementView:ViewBase {
        /// <summary>
        /// Hooks for the owner, each invoked only when non-null: goOn and backHall come from the
        /// score panel buttons, next from the end of a run, shareFriend, shareCircle, save and exit
        /// from share buttons, and showEnd from ShowEnd.
        /// </summary>
        public Action goOn;
        public Action backHall;
        public Action next;
        public Action shareFriend;
        public Action shareCircle;
        public Action save;
        public Action exit;
        public Action showEnd;
		private Transform _panelfan;
		private Transform _panelfen;
		private Transform _panelCard;
		private Transform _panelLiu;
		private Transform _panelNormal;
		private Transform _panelShare;
		private Transform _panelfenBg;
		private PlayerProxy pProxy;
		private MahjongGameProxy gProxy;
		private GameObject _item;
		private GameObject _itemGang;
		private GameObject _itemZm;
		private GameObject _threeCard;
		private GameObject _fourCard;
		private GameObject _downGroup;
		private Transform _center;
		/// <summary>
		/// Maps every PlayerSite value, seated or not, to the score panel child named by that
		/// site's integer value.
		/// </summary>
		private Dictionary<PlayerSite, Transform> _tScore;
		/// <summary>
		/// Starting local position of each seat child, cached so ShowEnd can put children back
		/// after the panel animator has moved them.
		/// </summary>
		private Dictionary<PlayerSite, Vector3> _tPosition;
		/// <summary>
		/// Slot name to sprite for the hand slots of Panel_card; slots are addressed by numeric
		/// names built in InitCards, and slot "14" takes the winning card.
		/// </summary>
		private Dictionary<string, UISprite> _cards;
		private Dictionary<string, UISprite> _downs;
		/// <summary>
		/// Guard that lets FinishWin do its work once per InitScore call.
		/// </summary>
		private bool _isRoll;
		/// <summary>
		/// Sum of all Fans values, doubled when there is no loser; written by InitFans and read by
		/// FinishDown, PlayFanFirst and InitShareNormal.
		/// </summary>
		private int _allFan;
		/// <summary>
		/// Set by NormalShare so the pending WaitForSecond stops instead of switching to the score
		/// panel; PlayFen, WaitForSecond and Hide clear it.
		/// </summary>
		private bool _isShare;
		/// <summary>
		/// Current room, refreshed in InitFans and PlayFanFirst and read by InitShareNormal and
		/// InitShareMatch.
		/// </summary>
		private GameRoom gRoom;


		public SettlementView(UIAsset asset):base(asset) {

		}

		/// <summary>
		/// Finds every panel and template once, wires button and animation callbacks, and builds
		/// the slot and seat dictionaries that later methods index without checks.
		/// </summary>
		protected override void InitView() {
			base.InitView();
			_tScore = new Dictionary<PlayerSite, Transform>();
			_tPosition = new Dictionary<PlayerSite, Vector3>();
			pProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			gProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
			_panelfan = _view.transform.Find("Panel_fan");
			_panelfen = _view.transform.Find("Panel_fen");
            _panelfen.GetComponent<Animator>().updateMode = AnimatorUpdateMode.AnimatePhysics;
			_panelCard = _view.transform.Find("Panel_card");
			_panelLiu = _view.transform.Find("Panel_liu");
			_panelNormal = _view.transform.Find("Panel_share_normal");
			_panelShare = _view.transform.Find("Panel_share");
			_panelfen.Find("0/Label_gold").GetComponent<UILabel>().text = string.Empty;
			// The continue and return buttons keep their label anchored, play no press sound, run
			// their handler only after the press tween finishes, and start hidden until
			// InitFenButton shows them.
			GameObject fenContinue = _panelfen.Find("btn_goon").gameObject;
			UILabel labelContinue = fenContinue.transform.Find("Label").GetComponent<UILabel>();
			labelContinue.SetAnchor(fenContinue.transform);
			EffectButtonEvent continueButton = EffectButtonEvent.Get(fenContinue);
			continueButton.IsPressTruePlaySound = false;
			continueButton.SetTarget(fenContinue, fenContinue);
			continueButton.SetPlayTweenFinishCallBackWithObj(Continue);
			fenContinue.SetActive(false);

			GameObject fenBack = _panelfen.Find("btn_return").gameObject;
			UILabel labelBack = fenBack.transform.Find("Label").GetComponent<UILabel>();
			labelBack.SetAnchor(fenBack.transform);
			EffectButtonEvent backButton = EffectButtonEvent.Get(fenBack);
			backButton.IsPressTruePlaySound = false;
			backButton.SetTarget(fenBack, fenBack);
			backButton.SetPlayTweenFinishCallBackWithObj(BackHall);
			fenBack.gameObject.SetActive(false);
			_cards = new Dictionary<string, UISprite>();

			// Each child of Panel_card/card is a slot whose first child carries the sprite; two
			// slots with the same name would make Add throw.
			foreach(Transform card in _panelCard.Find("card")) {
				_cards.Add(card.name, card.GetChild(0).GetComponent<UISprite>());
			}

			_downGroup = _panelCard.Find("down").gameObject;
			_threeCard = _panelCard.Find("3card").gameObject;
			_fourCard = _panelCard.Find("4card").gameObject;

			// Only the first child named background that has children gets its inner sprite
			// stretched to the panel.
			foreach(Transform obj in _panelfan) {
				if(obj.name.Equals("background") && obj.childCount != 0) {
					UISprite sprite = obj.Find("background").GetComponent<UISprite>();
					sprite.SetAnchor(_panelfan.gameObject, 0, 0, 0, 0);
					break;
				}
			}

			_item = _panelfan.Find("item").gameObject;
			_itemZm = _panelfan.Find("item_zimo").gameObject;
			_center = _panelfan.Find("center");

			// Seat children are looked up by each site's integer value, so every PlayerSite value
			// needs a matching child or Add stores null and later lookups fail.
			foreach(PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
				var t = _panelfen.Find(((int)site).ToString());
				_tScore.Add(site, t);
				_tPosition.Add(site, t.localPosition);
			}

			// Most listeners call Finish, which activates the object it is handed; bg_top,
			// bg_down, zimo_2/zimo_2 and the score panel itself have their own steps that move the
			// settlement sequence on.
			AnimationEventListener.Get(_panelfan.Find("title").gameObject).callBack += Finish;
			AnimationEventListener.Get(_panelfan.Find("bg_top").gameObject).callBack += FinishTop;
			AnimationEventListener.Get(_panelfan.Find("guoguang").gameObject).callBack += Finish;
			AnimationEventListener.Get(_panelCard.Find("card").gameObject).callBack += Finish;
			AnimationEventListener.Get(_panelfan.Find("arrow").gameObject).callBack += Finish;
			AnimationEventListener.Get(_panelfan.Find("bg_cebter").gameObject).callBack += Finish;
			AnimationEventListener.Get(_panelfan.Find("item/fan_effect").gameObject).callBack += Finish;
			AnimationEventListener.Get(_panelfan.Find("bg_down").gameObject).callBack += FinishDown;
			AnimationEventListener.Get(_panelfan.Find("zimo_2/zimo_2").gameObject).finish += FinishFan;
			// The score panel's animation finish starts MoveFinish, which stamps the winner and
			// loser.
			AnimationEventListener.Get(_panelfen.gameObject).finish += MoveFinish;
			_panelfenBg = _panelfen.transform.Find("background");
			UISprite sprFenBg = _panelfenBg.Find("bg").GetComponent<UISprite>();
			sprFenBg.SetAnchor(_panelfen.gameObject, 0, 0, 0, 0);
			// Share and save buttons on the fan panel go to NormalShare and those on the match
			// share panel to ClickShare; both handlers dispatch on the button's object name, so
			// these names must not change.
			GameObject sWx = _panelfan.Find("Container_share/btn_wx").gameObject;
			EffectButtonEvent.SetButtonCallBack(sWx, true, NormalShare, false);
			GameObject sPyq = _panelfan.Find("Container_share/btn_pyq").gameObject;
			EffectButtonEvent.SetButtonCallBack(sPyq, true, NormalShare, false);
			GameObject sMWx = _panelShare.Find("Container_share/btn_wx").gameObject;
			EffectButtonEvent.SetButtonCallBack(sMWx, true, ClickShare, false);
			GameObject sMPyq = _panelShare.Find("Container_share/btn_pyq").gameObject;
			EffectButtonEvent.SetButtonCallBack(sMPyq, true, ClickShare, false);
			GameObject sMSave = _panelShare.Find("Container_share/btn_save").gameObject;
			EffectButtonEvent.SetButtonCallBack(sMSave, true, ClickShare, false);
			GameObject sMSavePc = _panelShare.Find("Container_share/btn_savepc").gameObject;
			EffectButtonEvent.SetButtonCallBack(sMSavePc, true, ClickShare, false);
			GameObject sMExit = _panelShare.Find("Container_share/btn_exit").gameObject;
			EffectButtonEvent.SetButtonCallBack(sMExit, true, ClickShare, false);
			GameObject fSave = _panelfan.Find("Container_save/btn_save").gameObject;
			EffectButtonEvent.SetButtonCallBack(fSave, true, NormalShare, false);
			GameObject fSavePc = _panelfan.Find("Container_save/btn_savepc").gameObject;
			EffectButtonEvent.SetButtonCallBack(fSavePc, true, NormalShare, false);
			// ResizeFreely lets the winner and loser labels grow to fit long names.
			_panelfan.Find("Label_win").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
			_panelfan.Find("Label_lose").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
			
			_panelfen.Find("Label_fengding").gameObject.SetActive(false);
		}

		public void ToggleFenBg(bool state) {
			_panelfenBg.gameObject.SetActive(state);
		}

		/// <summary>
		/// Starts a display from a hidden state. With uninitialised round info it defers to
		/// ShowEnd; with neither winner nor loser (both -1) it fills scores without the fan panel
		/// and calls WaitForEffect after 3 seconds; otherwise it fills the fan, card and score
		/// content and the animation chain takes over.
		/// </summary>
		public void ShowUI() {
			_panelfan.gameObject.SetActive(false);
			_panelfen.gameObject.SetActive(false);
			_panelNormal.gameObject.SetActive(false);
			_panelShare.gameObject.SetActive(false);
			_panelLiu.gameObject.SetActive(false);
			_view.SetActive(true);

			if(!gProxy.CurInfo.IsInit) {
				ShowEnd();
				return;
			}

			if(gProxy.CurInfo.WinSite == -1 && gProxy.CurInfo.LoseSite == -1) {
				ToggleFenBg(false);
				InitScore();
				_panelfan.gameObject.SetActive(false);
				_panelCard.gameObject.SetActive(false);
				CoroutineManager.Instance.Play(3.0f, WaitForEffect);
				return;
			}

			UILabel winName = _panelfan.Find("Label_win").GetComponent<UILabel>();

			if(gProxy.CurInfo.WinSite != -1) {
				PlayerSite site = (PlayerSite)gProxy.CurInfo.WinSite;
				string name = pProxy.Players[site].username;
				winName.text = "胡牌者：" + name;
			}

			UILabel loseName = _panelfan.Find("Label_lose").GetComponent<UILabel>();

			// Reaching the else branch with LoseSite -1 implies WinSite is set, because the case
			// where both are -1 returned above; this is the zimo case, so the loser line is
			// cleared and the winner text gets a red suffix.
			if(gProxy.CurInfo.LoseSite != -1) {
				PlayerSite site = (PlayerSite)gProxy.CurInfo.LoseSite;
				string name = pProxy.Players[site].username;
				loseName.text = "放炮者：" + name;
			} else {
				loseName.text = string.Empty;
				PlayerSite site = (PlayerSite)gProxy.CurInfo.WinSite;
				string name = pProxy.Players[site].username;
				winName.text = "胡牌者：" + name + "[ff0000](自摸)[-]";
			}

			// InitFans resets the fan panel and computes _allFan before the cards and scores are
			// filled, and the fan panel is activated only after all its content is in place.
			InitFans();
			InitCards();
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SettlementTitleCardShape);
			InitScore();
			_panelfan.gameObject.SetActive(true);
			_panelfen.gameObject.SetActive(false);
		}

		/// <summary>
		/// Builds the final score panel without animation, but only while gProxy.SettlementPlaying
		/// is false; otherwise nothing happens. Panel references are fetched again from _view,
		/// stamps are shown at rest, and score labels get the final Scores text instead of rolling.
		/// </summary>
		public void ShowEnd() {
			if(_view == null) {
				return;
			}
			if(!gProxy.SettlementPlaying) {
				if(showEnd != null) {
					showEnd();
				}
				_panelfan = _view.transform.Find("Panel_fan");
				_panelfen = _view.transform.Find("Panel_fen");
				_panelCard = _view.transform.Find("Panel_card");
				_panelLiu = _view.transform.Find("Panel_liu");
				_panelNormal = _view.transform.Find("Panel_share_normal");
				_panelShare = _view.transform.Find("Panel_share");
				_panelfan.gameObject.SetActive(false);
				_view.SetActive(true);

				// A round with a winner shows per-seat results; any other state falls back to the
				// empty layout of InitEnd.
				if(gProxy.CurInfo.IsInit && gProxy.CurInfo.WinSite != -1) {
					ToggleFenBg(true);
					InitScore();

					foreach(var kvp in pProxy.Players) {
						UILabel label = _tScore[kvp.Key].Find("Label_+-").GetComponent<UILabel>();
						label.text = gProxy.Scores[(int)kvp.Key];
						label.transform.localPosition = new Vector3(54, 45, 0);
					}

					foreach(PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
						var imgWin = _tScore[site].Find("win");
						var imgLose = _tScore[site].Find("lose");
						var imgZimo = _tScore[site].Find("zimo");
						imgWin.gameObject.SetActive(false);
						// Stamp animators are disabled so the stamps appear without replaying;
						// MoveFinish enables them again for the animated path.
						imgWin.GetComponent<Animator>().enabled = false;
						imgLose.gameObject.SetActive(false);
						imgLose.GetComponent<Animator>().enabled = false;
						imgZimo.gameObject.SetActive(false);
						imgZimo.GetComponent<Animator>().enabled = false;

						if((int)site == gProxy.CurInfo.WinSite) {
							if(gProxy.CurInfo.LoseSite == -1) {
								imgZimo.gameObject.SetActive(true);
							} else {
								imgWin.gameObject.SetActive(true);
							}
						}

						if((int)site == gProxy.CurInfo.LoseSite) {
							imgLose.gameObject.SetActive(true);
						}
					}
				} else {
					InitEnd();
				}

				// With the panel animator off, each seat child is put back at the position cached
				// in InitView.
				var t = _panelfen.GetComponent<Animator>();
				t.enabled = false;

				foreach(PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
					_tScore[site].localPosition = _tPosition[site];
				}

				_panelfen.gameObject.SetActive(true);
				_panelCard.gameObject.SetActive(false);
				_panelLiu.gameObject.SetActive(false);
				_panelNormal.gameObject.SetActive(false);
				_panelShare.gameObject.SetActive(false);

				foreach(Transform effect in _panelfen.Find("Panel_effect")) {
					effect.gameObject.SetActive(false);
				}

				// Shows the continue and return buttons and sends the menu notification, since
				// SettlementPlaying is false here.
				InitFenButton(true);
			}
		}

		/// <summary>
		/// Hides the four seat children, the cap label, the effect panel and the background,
		/// leaving the score panel without seat content.
		/// </summary>
		private void InitEnd() {
			_panelfen.Find("0").gameObject.SetActive(false);
			_panelfen.Find("1").gameObject.SetActive(false);
			_panelfen.Find("2").gameObject.SetActive(false);
			_panelfen.Find("3").gameObject.SetActive(false);
			_panelfen.Find("Label_fengding").gameObject.SetActive(false);
			var effect = _panelfen.Find("Panel_effect");
			effect.gameObject.SetActive(false);
			ToggleFenBg(false);
		}

		/// <summary>
		/// Lays out the winner's cards from CurInfo.Cards: groups are separated by '_' and the
		/// cards in a group by ','. Every group except the last is a meld drawn from the 3card or
		/// 4card template into the down row; the last group is the hand, written into numbered
		/// slots.
		/// </summary>
		private void InitCards() {
			int xZero = 62;
			int y = 126;
			int w = 130;
			int wSi = 102;
			int dis = 5;
			int dis2 = 15;
			int x = 0;
			int width = 0;
			float scale = _threeCard.transform.localScale.x;

			if(gProxy.CurInfo.WinSite != -1) {
				string[] cards = gProxy.CurInfo.Cards.Split('_');
				int index = 0;

				// Destroy is deferred to the end of the frame, so looping by index over the
				// unchanged child count reaches every old meld.
				for(int i = 0; i < _downGroup.transform.childCount; i++) {
					GameObject.Destroy(_downGroup.transform.GetChild(i).gameObject);
				}

				foreach(var kvp in _cards) {
					kvp.Value.parent.gameObject.SetActive(true);
				}

				for(int i = 0; i < cards.Length; i++) {
					string[] c = cards[i].Split(',');

					if(i != cards.Length - 1) {
						// Each meld hides the next three slots and moves index on by 3, even for a
						// four-card meld. Example: two melds hide slots 1-3 and 4-6 and leave
						// index at 6, so a hand of seven cards (after removing the winning card)
						// fills slots 7 to 13 and slot 14 takes the winning card.
						for(int j = index + 1; j < index + 4; j++) {
							_cards[Convert.ToString(j)].parent.gameObject.SetActive(false);
						}

						index += 3;
						width = w;
						GameObject card = _threeCard;

						if(c.Length == 4) {
							card = _fourCard;
							width = wSi;
						}

						GameObject down = CreateCard(card, c, _downGroup.transform);
						down.transform.localScale = card.transform.localScale;

						// The first meld sits at x 62; a three-card meld advances x by 130, and a
						// four-card one by 102 plus 15 of padding on each side, with 5 between
						// melds. Example: a three-card meld at 62 leaves x at 192; a four-card
						// meld then goes to 192+5+15 = 212 and x becomes 192+5+102+30 = 329.
						if(x == 0) {
							down.transform.localPosition = new Vector3(xZero, y, 0);

							if(c.Length == 4) {
								x = xZero + width + dis2;
							} else {
								x = xZero + width;
							}
						} else {
							if(c.Length == 4) {
								down.transform.localPosition = new Vector3(x + dis + dis2, y, 0);
								x = x + dis + width + dis2 * 2;
							} else {
								down.transform.localPosition = new Vector3(x + dis, y, 0);
								x = x + dis + width;
							}
						}
					} else {
						List<string> hand = new List<string>(c);
						// Remove drops only the first matching card, so a hand holding the winning
						// card twice still shows one copy in the slots.
						hand.Remove(gProxy.CurInfo.CurCard);

						for(int j = 1; j <= hand.Count; j++) {
							_cards[Convert.ToString(index + j)].spriteName = hand[j - 1];
						}
					}
				}

				// The winning card is written to slot 14, but that slot and the card panel are
				// left hidden.
				_cards["14"].spriteName = gProxy.CurInfo.CurCard;
				_panelCard.gameObject.SetActive(false);
				_cards["14"].parent.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Clones a meld template under parent and gives child n+1's Sprite the name
		/// spriteNames[n]; spriteNames needs at least as many entries as the template has children.
		/// </summary>
		private GameObject CreateCard(GameObject target, string[] spriteNames, Transform parent) {
			GameObject downGroup = GameObject.Instantiate(target);
			downGroup.transform.parent = parent;
			downGroup.SetActive(true);

			for(int i = 0; i < downGroup.transform.childCount; i++) {
				Transform card = downGroup.transform.Find(i + 1 + "/Sprite");
				UISprite sprite = card.GetComponent<UISprite>();
				sprite.spriteName = spriteNames[i];
			}

			return downGroup;
		}

		/// <summary>
		/// Rebuilds the scored items under _center from gProxy.Fans in key order, sums their
		/// integer values into _allFan, and decides whether a share panel is prepared.
		/// </summary>
		private void InitFans() {
			ResetFan();
			var space = _panelfan.Find("space").localPosition;
			GameObject go = null;
			int allFan = 0;
			_allFan = 0;
			int index = 0;
			AnimationEventListener prevListener = null;

			foreach(string key in gProxy.Fans.Keys) {
				// Items fill columns of four. Example: index 5 gives yIndex 1 and xIndex 1, so it
				// sits at (space.x, -space.y), one column right and one row down.
				int yIndex = index % 4;
				int xIndex = (int)Math.Truncate((index / 4d));
				index++;
				GameObject t = NGUITools.AddChild(_center.gameObject, _item);
				t.name = key;
				AnimationEventListener listener = t.transform.Find("fan_effect").GetComponent<AnimationEventListener>();
				AnimationEventListener.Get(listener.gameObject).callBack += Finish;
				listener.gameObject.SetActive(true);

				// The first item goes into bg_cebter's listener list together with _center; each
				// later item replaces the list of the item before it, linking the items in order.
				if(prevListener == null) {
					prevListener = listener;
					AnimationEventListener aa = _panelfan.Find("bg_cebter").GetComponent<AnimationEventListener>();
					aa.list.Clear();
					aa.list.Add(t);
					aa.list.Add(_center.gameObject);
				} else {
					prevListener.list.Clear();
					prevListener.list.Add(t);
					prevListener = listener;
				}

				UILabel labelName = t.transform.Find("item/Label_name").GetComponent<UILabel>();
				labelName.text = key;
				UILabel labelFan = t.transform.Find("item/Label_fan").GetComponent<UILabel>();
				labelFan.text = gProxy.Fans[key] + "番";
				int fan = Convert.ToInt32(gProxy.Fans[key]);
				allFan += fan;
				go = t;
				// Items start inactive and are shown by the animation callbacks.
				t.SetActive(false);
				t.transform.localPosition = new Vector3(space.x * xIndex, yIndex * space.y * -1, 0);
			}

			UILabel labelTotle = _panelfan.Find("Label_totle").GetComponent<UILabel>();
			TweenScale scaleTotle = labelTotle.GetComponent<TweenScale>();
			scaleTotle.ResetToBeginning();
			scaleTotle.enabled = true;

			// With no loser the sum is doubled: items worth 2 and 3 give 5, or 10 when LoseSite is
			// -1.
			if(gProxy.CurInfo.LoseSite == -1) {
				allFan *= 2;
			}

			_allFan = allFan;
			gRoom = GameClient.GetCurGameRoom();

			// Without a current room the method returns before the share setup and before the
			// delayed sound.
			if(gRoom == null) {
				return;
			}

			// A normal room prepares the share panel only when seat 0 won and the total reaches
			// Constant.SHARE_LIMIT. A match room whose room_Type is not 4 prepares the match panel
			// when the match has ended and last_paiming[0] is 1.
			if(!gRoom.IsMatchRoom()) {
				if(_allFan >= Constant.SHARE_LIMIT && gProxy.CurInfo.WinSite == 0) {
					InitShareNormal();
				}
			} else {
				if(gRoom.room_Type != 4) {
					MatchInfo matchInfo = GameClient.GetCurMatchInfo();
					if(matchInfo.IsEnd && matchInfo.last_paiming[0] == 1) {
						InitShareMatch();
					}
				}
			}

			// The sound plays 0.3 seconds later on a coroutine started through Main.instance.
			Main.instance.StartCoroutine(PlayFamsSound(0.3f));
		}

		IEnumerator PlayFamsSound(float delayTime) {
			yield return new WaitForSeconds(delayTime);
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.FanXing);
		}

		/// <summary>
		/// Fills each seat child on the score panel with the name, gold, a score label set to "0"
		/// for FinishScore to roll, a font chosen by sign, banker and gang text, and the head icon.
		/// Seats without a player are hidden, and so are all seats when there is no winner. It also
		/// resets _isRoll so that FinishWin can run again.
		/// </summary>
		private void InitScore() {
			var gameProxy = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
			bool flag = gameProxy.GameType == 0;
			UIFont font1 = _panelfen.Find("Label_win").GetComponent<UILabel>().bitmapFont;
			UIFont font2 = _panelfen.Find("Label_lose").GetComponent<UILabel>().bitmapFont;
			UILabel labelFendding = _panelfen.Find("Label_fengding").GetComponent<UILabel>();
			_isRoll = false;
			int f = 0;

			// The cap value is read from index 12 of GameClient.score_para when the array is long
			// enough; a value of 0 or less clears the label, and only GameType 0 shows it.
			if(GameClient.score_para != null && GameClient.score_para.Length > 12) {
				f = GameClient.score_para[12];
			}

			BankerProxy banker = GameFacade.Instance.RetrieveProxy("BankerProxy") as BankerProxy;

			if(gProxy.CurInfo.WinSite != -1) {
				labelFendding.gameObject.SetActive(flag);

				if(f > 0) {
					labelFendding.text = "[888890]本房封顶:" + f + "[-]";
				} else {
					labelFendding.text = string.Empty;
				}

				var effect = _panelfen.Find("Panel_effect");
				effect.gameObject.SetActive(false);
				int score = Convert.ToInt32(gProxy.Scores[gProxy.CurInfo.WinSite]);

				// Only the effect child named after the winning seat is shown, and only when that
				// seat's score is positive; with two players its R_D and L_D parts are hidden.
				foreach(Transform obj in effect) {
					if(obj.name.Equals(gProxy.CurInfo.WinSite.ToString()) && score > 0) {
						obj.gameObject.SetActive(true);

						if(pProxy.Players.Count == 2) {
							obj.Find("R_D").gameObject.SetActive(false);
							obj.Find("L_D").gameObject.SetActive(false);
						}
					} else {
						obj.gameObject.SetActive(false);
					}
				}
			}

			foreach(PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
				_tScore[site].gameObject.SetActive(true);
				var imgWin = _tScore[site].Find("win");
				var imgLose = _tScore[site].Find("lose");
				var imgZimo = _tScore[site].Find("zimo");
				imgWin.gameObject.SetActive(false);
				imgLose.gameObject.SetActive(false);
				imgZimo.gameObject.SetActive(false);
				// bgWin and bgNor exclude each other: the winning seat gets bgWin and every other
				// seat gets bgNor.
				_tScore[site].Find("bgWin").gameObject.SetActive((int)site == gProxy.CurInfo.WinSite);
				_tScore[site].Find("bgNor").gameObject.SetActive(!((int)site == gProxy.CurInfo.WinSite));

				if(pProxy.Players.ContainsKey(site) && gProxy.CurInfo.WinSite != -1) {
					int score = Convert.ToInt32(gProxy.Scores[(int)site]);
					UILabel labelName = _tScore[site].Find("Label_name").GetComponent<UILabel>();
					labelName.text = pProxy.Players[site].username;
					UILabel labelLv = _tScore[site].Find("Label_lv").GetComponent<UILabel>();
					labelLv.text = string.Empty;
					UILabel labelGold = _tScore[site].Find("Label_gold").GetComponent<UILabel>();
					
					labelGold.gameObject.SetActive (false);
					// The hidden gold label holds the money before this round by subtracting the
					// round score: 5000 now with a score of +200 gives 4800.
					labelGold.text = (pProxy.Players [site].getCurMoney () - score).ToString ();

					UILabel labelScore = _tScore[site].Find("Label_+-").GetComponent<UILabel>();
					labelScore.text = "0";
					labelScore.gameObject.SetActive(true);
					labelScore.transform.localPosition = new Vector3(54, 45, 0);
					UILabel label = _tScore[site].Find("Label_down").GetComponent<UILabel>();

					// A '-' anywhere in the score text selects the second font; otherwise the
					// first is used.
					if(gProxy.Scores[(int)site].Contains("-")) {
						labelScore.bitmapFont = font2;
					} else {
						labelScore.bitmapFont = font1;
					}

					string bankStr = string.Empty;

					// Banker text is left empty for GameType 4.
					if(gameProxy.GameType != 4) {
						bankStr = banker.GetString(site, site == gProxy.BankerPositiion);
					}

					if(gProxy.CurInfo.WinSite != -1) {
						string a = "\n";

						// The line break between banker text and gang text is kept only when both
						// exist. Example: MingGang 1 and AnGang 2 give the MingGang text with X 1,
						// four spaces, then the AnGang text with X 2.
						if(bankStr.Equals(string.Empty) || (gProxy.MingGang[(int)site] == 0 && gProxy.AnGang[(int)site] == 0)) {
							a = string.Empty;
						}

						string b = string.Empty;

						if(gProxy.MingGang[(int)site] == 0) {
							b = string.Empty;
						} else {
							b = "明杠[9f8345] X " + gProxy.MingGang[(int)site] + "[-]";
						}

						string c = string.Empty;

						if(gProxy.AnGang[(int)site] == 0) {
							c = string.Empty;
						} else {
							c = (b != string.Empty ? "    " : string.Empty) + "暗杠[9f8345] X " + gProxy.AnGang[(int)site] + "[-]";
						}
						label.text = "[888890]" + bankStr + a + b + c + "[-]";
					} else {
						label.text = "[888890]" + bankStr + "[-]";
					}

					string iconId = pProxy.Players[site].head_img.ToString();

					// A head id of "0" gets a default id from the config, chosen by sex. Both
					// default and custom ids are left-padded with zeros to nine digits, so 123
					// becomes 000000123.
					if(iconId.Equals("0")) {
						string iconIds = SetHeadIcon(pProxy.Players[site].userSex == 1 ? 1 : 0);
						iconIds = iconIds.PadLeft(9, '0');
						Texture2D temp = HeadPortraitView.FindHeadIconToID(iconIds);
						_tScore[site].Find("icon").GetComponent<UITexture>().mainTexture = temp;
					} else {
						iconId = iconId.PadLeft(9, '0');
						_tScore[site].Find("icon").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID(iconId);
					}
				} else {
					_tScore[site].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Ends the path with neither winner nor loser: hides Panel_liu, clears the scored items,
		/// raises next and clears SettlementPlaying.
		/// </summary>
		private void WaitForEffect() {
			_panelLiu.gameObject.SetActive(false);
			int count = _center.childCount;

			// DestroyImmediate removes a child at once, so taking child 0 as many times as there
			// were children empties _center.
			for(int i = 0; i < count; i++) {
				GameObject.DestroyImmediate(_center.GetChild(0).gameObject);
			}

			if(next != null) {
				next();
			}

			gProxy.SettlementPlaying = false;
		}

		private void Continue(GameObject go) {
			if(goOn != null) {
				goOn();
			}
		}

		private void BackHall(GameObject go) {
			if(backHall != null) {
				backHall();
			}
		}

		/// <summary>
		/// Shows or hides the two score panel buttons, but never shows them while SettlementPlaying
		/// is true; showing them also sends the menu notification. Nothing happens before the view
		/// exists.
		/// </summary>
		public void InitFenButton(bool flag) {
			if(_view != null) {
				if(flag && gProxy.SettlementPlaying) {
					flag = false;
				}

				_panelfen = _view.transform.Find("Panel_fen");
				_panelfen.Find("btn_goon").gameObject.SetActive(flag);
				_panelfen.Find("btn_return").gameObject.SetActive(flag);

				if(flag) {
					GameFacade.Instance.SendNotification("GameMenuMediatorhide next exit");
				}
			}
		}

		/// <summary>
		/// True only when the view and the score panel are both active themselves (activeSelf),
		/// unlike GetActive, which checks the hierarchy.
		/// </summary>
		public bool IsFenActive {
			get {
				bool state = false;

				if(_view.activeSelf && _panelfen.gameObject.activeSelf) {
					state = true;
				}

				return state;
			}
		}

		/// <summary>
		/// Activates the object it is handed. If the object's name is a Fans key, it also plays the
		/// item sound and a named sound built from the key's text before the first 'x' with spaces
		/// removed; for example "ab x2" gives "ab".
		/// </summary>
		private void Finish(GameObject go) {
			string key = go.name;
			if(gProxy.Fans.ContainsKey(key)) {
				string[] b = key.Split('x');
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.FanXing);
				MahjongSoundPlay.Instance.PlayBaoFanSound(b[0].Replace(" ", string.Empty));
			}
			go.SetActive(true);
		}

		/// <summary>
		/// Shows the winner and loser labels once the top background animation reports in.
		/// </summary>
		private void FinishTop(GameObject go) {
			go.SetActive(true);
			_panelfan.Find("Label_win").gameObject.SetActive(true);
			_panelfan.Find("Label_lose").gameObject.SetActive(true);
		}

		/// <summary>
		/// Runs when the bottom background animation reports in: rolls the total label to _allFan,
		/// then chains Zimo when there is a winner and no loser, or FinishFan otherwise. onFinished
		/// is cleared first so handlers from earlier rounds do not pile up.
		/// </summary>
		private void FinishDown(GameObject go) {
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.HeJi);
			var tweenTotle = _panelfan.Find("Label_totle").GetComponent<TweenScale>();
			RollNumber roll = tweenTotle.GetComponent<RollNumber>();
			roll.cur = _allFan;
			roll.offset = _allFan;
			roll.Init();
			roll.Play();
			tweenTotle.onFinished.Clear();

			if(gProxy.CurInfo.WinSite != -1 && gProxy.CurInfo.LoseSite == -1) {
				tweenTotle.AddOnFinished(Zimo);
			} else {
				tweenTotle.AddOnFinished(FinishFan);
			}

			tweenTotle.Play();
			go.SetActive(true);
		}

		/// <summary>
		/// Shows the zimo_2 stamp; the listener on zimo_2/zimo_2 then calls FinishFan when it
		/// finishes, so both branches of FinishDown reach FinishFan.
		/// </summary>
		private void Zimo() {
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Seal);
			_panelfan.Find("zimo_2").gameObject.SetActive(true);
		}

		private void FinishFan() {
			CoroutineManager.Instance.Play(0.5f, PlayFanFirst);
		}

		/// <summary>
		/// Runs 0.5 seconds after FinishFan. It returns early if the view is gone or the round info
		/// was reset, and otherwise schedules WaitForSecond 3.5 seconds later. In a non-match room
		/// where seat 0 won with a total at or above SHARE_LIMIT, the title gives way to the share
		/// container when the IsInstallWechat and IsSuportSendToWechat checks pass, or to the save
		/// container showing only btn_savepc when they do not.
		/// </summary>
		private void PlayFanFirst() {
			if(_view == null || !gProxy.CurInfo.IsInit) {
				return;
			}

			gRoom = GameClient.GetCurGameRoom();

			if(gRoom != null) {
				if(!gRoom.IsMatchRoom() && Main.instance.IsInstallWechat() && Main.instance.IsSuportSendToWechat()) {
					if(_allFan >= Constant.SHARE_LIMIT && gProxy.CurInfo.WinSite == 0) {
						_panelfan.Find("title").gameObject.SetActive(false);
						_panelfan.Find("Container_share").gameObject.SetActive(true);
						_panelfan.Find("Container_share/progress").gameObject.SetActive(true);
					} else {
						_panelfan.Find("Container_share").gameObject.SetActive(false);
						_panelfan.Find("Container_share/progress").gameObject.SetActive(false);
					}
				} else if(!gRoom.IsMatchRoom() && _allFan >= Constant.SHARE_LIMIT && gProxy.CurInfo.WinSite == 0) {
					_panelfan.Find("title").gameObject.SetActive(false);
					_panelfan.Find("Container_save").gameObject.SetActive(true);
					_panelfan.Find("Container_save/btn_savepc").gameObject.SetActive(true);
					_panelfan.Find("Container_save/btn_save").gameObject.SetActive(false);
					_panelfan.Find("Container_save/progress").gameObject.SetActive(true);
				} else {
					_panelfan.Find("Container_share").gameObject.SetActive(false);
					_panelfan.Find("Container_share/progress").gameObject.SetActive(false);
				}
			}

			CoroutineManager.Instance.Play(3.5f, WaitForSecond);
		}

		/// <summary>
		/// Returns the fan panel to its start state: removes all scored items, deactivates the
		/// panel, leaves only the title, background and space children active, and hides the card
		/// panel and slot 14.
		/// </summary>
		private void ResetFan() {
			int count = _center.childCount;

			for(int i = 0; i < count; i++) {
				GameObject.DestroyImmediate(_center.GetChild(0).gameObject);
			}

			_panelfan.gameObject.SetActive(false);

			foreach(Transform child in _panelfan) {
				if(child.name.Equals("title") || child.name.Equals("background") || child.name.Equals("space")) {
					child.gameObject.SetActive(true);
				} else {
					child.gameObject.SetActive(false);
				}
			}

			_panelCard.gameObject.SetActive(false);
			_panelCard.Find("card/14").gameObject.SetActive(false);
		}

		/// <summary>
		/// If a share button was pressed during the 3.5 second wait, _isShare is set; the switch to
		/// the score panel is then skipped and the flag cleared, leaving the share panel on screen.
		/// </summary>
		private void WaitForSecond() {
			if(_view == null || _isShare) {
				_isShare = false;
				return;
			}

			PlayFen();
		}

		/// <summary>
		/// Switches from the fan panel to the score panel and enables its animator; when the
		/// animation finishes, the listener wired in InitView calls MoveFinish.
		/// </summary>
		public void PlayFen() {
			_isShare = false;
			_panelfan.gameObject.SetActive(false);
			_panelfan.Find("Container_share").gameObject.SetActive(false);
			ResetFan();
			_panelShare.gameObject.SetActive(false);
			_panelNormal.gameObject.SetActive(false);
			_panelfen.GetComponent<Animator>().enabled = true;
			_panelfen.gameObject.SetActive(true);
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SettlementMingPai);
		}

		/// <summary>
		/// The guard is set before the name check, so whichever object arrives first uses it up.
		/// For Panel_effect, this method stops the panel animator, starts the score roll, and
		/// counts scores without '-', subtracting 2 when only two players are seated. The effect
		/// and the gold sound appear only if that count is at most 1; for example, Scores of 20,
		/// -20, 0, 0 with two players count 3, minus 2 is 1. Any other object is just activated.
		/// </summary>
		private void FinishWin(GameObject go) {
			if(_isRoll) {
				return;
			}

			_isRoll = true;

			if(go.name.Equals("Panel_effect")) {
				_panelfen.GetComponent<Animator>().enabled = false;
				_panelfen.GetComponent<UIPanel>().Refresh();
				int count = 0;

				foreach(string score in gProxy.Scores) {
					if(!score.Contains("-")) {
						count++;
					}
				}

				if(pProxy.Players.Count == 2) {
					count -= 2;
				}

				FinishScore();

				if(count <= 1) {
					go.SetActive(true);
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SettlementGold);
				}
			} else {
				go.SetActive(true);
			}
		}

		/// <summary>
		/// Rolls each seated player's label from "0" to the round score over 1.5 seconds, adding a
		/// RollNumber if the label has none and prefixing "+" unless the score text has '-';
		/// AllFinish then schedules the end.
		/// </summary>
		private void FinishScore() {
			foreach(PlayerSite site in pProxy.Players.Keys) {
				UILabel label = _tScore[site].Find("Label_+-").GetComponent<UILabel>();
				RollNumber r = label.gameObject.GetComponent<RollNumber>();

				if(r == null) {
					r = label.gameObject.AddComponent<RollNumber>();
				}

				label.text = "0";
				int offset = Convert.ToInt32(gProxy.Scores[(int)site]);
				r.cur = offset;
				r.offset = offset;

				r.sStart = gProxy.Scores[(int)site].Contains("-") ? string.Empty : "+";

				r.time = 1.5f;
				r.Init();
				r.Play();
			}

			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SettlementNumber);
			AllFinish();
		}

		/// <summary>
		/// FinishCallBack runs 3.5 seconds after the roll starts.
		/// </summary>
		private void AllFinish() {
			CoroutineManager.Instance.Play(3.5f, FinishCallBack);
		}

		/// <summary>
		/// Last step of the animated path: raises next and clears SettlementPlaying, which lets
		/// ShowEnd and InitFenButton show the final buttons.
		/// </summary>
		private void FinishCallBack() {
			if(next != null) {
				next();
			}

			gProxy.SettlementPlaying = false;
		}

		/// <summary>
		/// Runs after the score panel animation with initialised round info: it enables the stamp
		/// animators and shows the stamps. A winner with no loser gets the zimo stamp, wired
		/// straight to FinishWin. Otherwise the win and lose stamps are collected in seat order,
		/// and both branches below make the lose stamp play first and lead on to the win stamp,
		/// which triggers FinishWin.
		/// </summary>
		private void MoveFinish() {
			if(gProxy.CurInfo.IsInit) {
				List<GameObject> list = new List<GameObject>();

				foreach(PlayerSite site in Enum.GetValues(typeof(PlayerSite))) {
					var win = _tScore[site].Find("win");
					var lose = _tScore[site].Find("lose");
					var zimo = _tScore[site].Find("zimo");
					win.gameObject.SetActive(false);
					win.GetComponent<Animator>().enabled = true;
					lose.gameObject.SetActive(false);
					lose.GetComponent<Animator>().enabled = true;
					zimo.gameObject.SetActive(false);
					zimo.GetComponent<Animator>().enabled = true;

					if((int)site == gProxy.CurInfo.WinSite) {
						if(gProxy.CurInfo.LoseSite == -1) {
							MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Seal);
							zimo.GetComponent<AnimationEventListener>().callBack += FinishWin;
							zimo.gameObject.SetActive(true);
						} else {
							list.Add(win.gameObject);
						}
					}

					if((int)site == gProxy.CurInfo.LoseSite) {
						list.Add(lose.gameObject);
					}
				}

				if(list.Count > 0) {
					MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Seal);

					// list[0] is the lose stamp when the loser's seat comes first in enum order,
					// and the else branch handles the winner's seat coming first. Either way, the
					// lose stamp's listener has list[0] pointed at the win stamp, and
					// PlaySealSound is removed and then added so it stays registered once.
					if(list[0].name.Equals("lose")) {
						AnimationEventListener listener = list[0].GetComponent<AnimationEventListener>();
						listener.list[0] = list[1];
						listener.callBack -= PlaySealSound;
						listener.callBack += PlaySealSound;
						list[1].GetComponent<AnimationEventListener>().callBack += FinishWin;
						list[0].SetActive(true);
					} else {
						AnimationEventListener listener = list[1].GetComponent<AnimationEventListener>();
						listener.list[0] = list[0];
						listener.callBack -= PlaySealSound;
						listener.callBack += PlaySealSound;
						list[0].GetComponent<AnimationEventListener>().callBack += FinishWin;
						list[1].SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// Plays the seal sound and activates the object it is handed; used to pass from the lose
		/// stamp to the win stamp.
		/// </summary>
		private void PlaySealSound(GameObject go) {
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Seal);
			go.SetActive(true);
		}

		IEnumerator PlayGoldSound() {
			yield return new WaitForSeconds(1);
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.SettlementGold);
		}
		/// <summary>
		/// Builds the item list like InitFans, but places items by a 1-based counter and writes the
		/// total text directly, doubled when LoseSite is -1. Example: item 6 gives yV 2 and sits at
		/// (space.x, -space.y).
		/// </summary>
		private void ShareFan() {
			var space = _panelfan.Find("space").localPosition;
			GameObject go = null;
			int allFan = 0;
			int index = 0;
			AnimationEventListener prevListener = null;

			foreach(string key in gProxy.Fans.Keys) {
				index++;
				GameObject t = NGUITools.AddChild(_center.gameObject, _item);
				t.name = key;
				AnimationEventListener listener = t.transform.Find("fan_effect").GetComponent<AnimationEventListener>();
				AnimationEventListener.Get(listener.gameObject).callBack += Finish;
				listener.gameObject.SetActive(true);

				if(prevListener == null) {
					prevListener = listener;
					AnimationEventListener aa = _panelfan.Find("bg_cebter").GetComponent<AnimationEventListener>();
					aa.list.Clear();
					aa.list.Add(t);
					aa.list.Add(_center.gameObject);
				} else {
					prevListener.list.Clear();
					prevListener.list.Add(t);
					prevListener = listener;
				}

				UILabel labelName = t.transform.Find("item/Label_name").GetComponent<UILabel>();
				labelName.text = key;
				UILabel labelFan = t.transform.Find("item/Label_fan").GetComponent<UILabel>();
				labelFan.text = gProxy.Fans[key] + "番";
				int fan = Convert.ToInt32(gProxy.Fans[key]);
				allFan += fan;
				go = t;
				t.SetActive(false);

				if(index > 4) {
					int yV = index - 4;
					t.transform.localPosition = new Vector3(space.x, (yV - 1) * space.y * -1, 0);
				} else {
					t.transform.localPosition = new Vector3(0, (index - 1) * space.y * -1, 0);
				}
			}

			UILabel labelTotle = _panelfan.Find("Label_totle").GetComponent<UILabel>();
			labelTotle.text = "合计：" + allFan.ToString() + "番";

			if(gProxy.CurInfo.LoseSite == -1) {
				labelTotle.text = "合计：" + (allFan * 2).ToString() + "番";
			}
		}

		/// <summary>
		/// Handles the fan panel's share and save buttons: sets _isShare so the pending
		/// WaitForSecond stops, swaps to the normal share panel and dispatches by button name.
		/// </summary>
		private void NormalShare(GameObject go) {
			_isShare = true;
			_panelfan.gameObject.SetActive(false);
			_panelNormal.gameObject.SetActive(true);
			_panelCard.gameObject.SetActive(false);
			Main.instance.StartCoroutine(ShareAction(go.name));
		}

		/// <summary>
		/// Waits two frames after the panel swap before raising callbacks; btn_save and btn_savepc
		/// both raise save, btn_wx raises shareFriend and btn_pyq raises shareCircle.
		/// </summary>
		IEnumerator ShareAction(string name) {
			yield return null;
			yield return null;

			if(name.Equals("btn_save") && save != null) {
				save();
			}

			if(name.Equals("btn_savepc") && save != null) {
				save();
			}

			if(name.Equals("btn_wx") && shareFriend != null) {
				shareFriend();
			}

			if(name.Equals("btn_pyq") && shareCircle != null) {
				shareCircle();
			}
		}

		/// <summary>
		/// Same dispatch as ShareAction, plus btn_exit raising exit.
		/// </summary>
		IEnumerator MatchShareAction(string name) {
			yield return null;
			yield return null;

			if(name.Equals("btn_save") && save != null) {
				save();
			}

			if(name.Equals("btn_savepc") && save != null) {
				save();
			}

			if(name.Equals("btn_wx") && shareFriend != null) {
				shareFriend();
			}

			if(name.Equals("btn_pyq") && shareCircle != null) {
				shareCircle();
			}

			if(name.Equals("btn_exit") && exit != null) {
				exit();
			}
		}

		/// <summary>
		/// Fills the normal share panel: reward label, logo by game type, room grade text, total,
		/// the InitCards layout on this panel's own slots, seat 0's score, a two-column item grid
		/// and the player's photo block. It relies on gRoom having been set by InitFans.
		/// </summary>
		private void InitShareNormal() {
			bool first = MyTableInfo.IsFirstWxShare();
			UILabel labelShare = _panelfan.Find("Container_share/Label").GetComponent<UILabel>();
			labelShare.text = "分享 +1000";

			// The reward label and sprite stay visible only on a first share and when
			// GameClient.hall_userinfo[9] is not 1.
			if(!first) {
				labelShare.text = string.Empty;
				_panelfan.Find("Container_share/Sprite").gameObject.SetActive(false);
			} else {
				_panelfan.Find("Container_share/Sprite").gameObject.SetActive(true);
			}

			if(GameClient.hall_userinfo[9] == 1) {
				labelShare.text = string.Empty;
				_panelfan.Find("Container_share/Sprite").gameObject.SetActive(false);
			}

			GameId_Type type = GlobalVar.GetGameIdType(gRoom.gameid);
			bool isHh = type == GameId_Type.HHMJ;
			GameObject lHh = _panelNormal.Find("logo/4").gameObject;
			GameObject lNormal = _panelNormal.Find("logo/2").gameObject;
			lHh.SetActive(isHh);
			lNormal.SetActive(!isHh);
			UILabel labelLogo = _panelNormal.Find("logo/Label").GetComponent<UILabel>();

			// room_grade values 0 to 4 each pick a fixed label; any other grade leaves it empty.
			switch(gRoom.room_grade) {
			case 0:
				labelLogo.text = "（新手场）";
				break;

			case 1:
				labelLogo.text = "（初级场）";
				break;

			case 2:
				labelLogo.text = "（中级场）";
				break;

			case 3:
				labelLogo.text = "（高级场）";
				break;

			case 4:
				labelLogo.text = "（大师场）";
				break;

			default:
				labelLogo.text = string.Empty;
				break;
			}

			UILabel labelFan = _panelNormal.Find("label_rank").GetComponent<UILabel>();
			labelFan.text = _allFan.ToString() + "番";
			Transform pCard = _panelNormal.Find("card/card");
			Transform pDown = _panelNormal.Find("card/down");
			Dictionary<string, UISprite> cards = new Dictionary<string, UISprite>();

			foreach(Transform card in pCard) {
				cards.Add(card.name, card.Find("Sprite").GetComponent<UISprite>());
			}

			// The zimo mark is shown only for a winner with no loser.
			if(gProxy.CurInfo.WinSite != -1 && gProxy.CurInfo.LoseSite == -1) {
				_panelNormal.Find("zimo").gameObject.SetActive(true);
			} else {
				_panelNormal.Find("zimo").gameObject.SetActive(false);
			}

			int xZero = 62;
			int y = 126;
			int w = 130;
			int wSi = 102;
			int dis2 = 15;
			int dis = 5;
			int x = 0;
			int width = 0;
			float scale = _threeCard.transform.localScale.x;
			string[] playerCards = gProxy.CurInfo.Cards.Split('_');
			int index = 0;

			for(int i = 0; i < pDown.childCount; i++) {
				GameObject.Destroy(pDown.GetChild(i).gameObject);
			}

			foreach(var kvp in cards) {
				kvp.Value.parent.gameObject.SetActive(true);
			}

			for(int i = 0; i < playerCards.Length; i++) {
				string[] c = playerCards[i].Split(',');

				if(i != playerCards.Length - 1) {
					for(int j = index + 1; j < index + 4; j++) {
						cards[Convert.ToString(j)].parent.gameObject.SetActive(false);
					}

					index += 3;
					width = w;
					GameObject card = _threeCard;

					if(c.Length == 4) {
						card = _fourCard;
						width = wSi;
					}

					GameObject down = CreateCard(card, c, pDown);
					down.transform.localScale = card.transform.localScale;

					if(x == 0) {
						down.transform.localPosition = new Vector3(xZero, y, 0);

						if(c.Length == 4) {
							x = xZero + width + dis2;
						} else {
							x = xZero + width;
						}
					} else {
						if(c.Length == 4) {
							down.transform.localPosition = new Vector3(x + dis + dis2, y, 0);
							x = x + dis + width + dis2 * 2;
						} else {
							down.transform.localPosition = new Vector3(x + dis, y, 0);
							x = x + dis + width;
						}
					}
				} else {
					List<string> hand = new List<string>(c);
					hand.Remove(gProxy.CurInfo.CurCard);

					for(int j = 1; j <= hand.Count; j++) {
						cards[Convert.ToString(index + j)].spriteName = hand[j - 1];
					}
				}
			}

			cards["14"].spriteName = gProxy.CurInfo.CurCard;
			UILabel label = _panelNormal.Find("bg_right/Label").GetComponent<UILabel>();
			// Only seat 0's score is shown, matching the seat 0 condition that leads to this
			// method.
			label.text = "kld  " + gProxy.Scores[0];
			int allFan = 0;
			GameObject item = _panelNormal.Find("item").gameObject;
			Transform grid = _panelNormal.Find("Grid");
			int count = grid.childCount;

			// Every grid child except the first is deleted by removing index 1 repeatedly, so
			// space must be the first child, because it is looked up after the others are gone.
			for(int i = 1; i < count; i++) {
				GameObject.DestroyImmediate(grid.GetChild(1).gameObject);
			}

			var space = grid.Find("space").localPosition;

			// Here allFan counts items rather than values. Items 1-4 go down column 0 and item 5
			// starts the space.x column, so item 6 sits at (space.x, space.y); rows advance by
			// +space.y, whereas InitFans uses -space.y. Every fourth item hides its tiao child.
			foreach(string key in gProxy.Fans.Keys) {
				allFan++;
				GameObject t = NGUITools.AddChild(grid.gameObject, item);
				UILabel labelName = t.transform.Find("Label_name").GetComponent<UILabel>();
				labelName.text = key;
				UILabel labelItemFan = t.transform.Find("Label_fan").GetComponent<UILabel>();
				labelItemFan.text = gProxy.Fans[key] + "番";
				int fan = Convert.ToInt32(gProxy.Fans[key]);
				t.SetActive(true);

				if(allFan > 4) {
					int yV = allFan - 4;
					t.transform.localPosition = new Vector3(space.x, (yV - 1) * space.y, 0);
				} else {
					t.transform.localPosition = new Vector3(0, (allFan - 1) * space.y, 0);
				}

				if(allFan % 4 == 0) {
					t.transform.Find("tiao").gameObject.SetActive(false);
				}
			}

			InitRoleInfo(_panelNormal.Find("Container_photo"));
		}

		/// <summary>
		/// Fills the match share panel from GameClient.GetCurMatchInfo: champion_windata[0] is the
		/// total, [1] is the winning card, and [2] is a comma list whose first entry is the hand as
		/// packed two-character codes and whose other entries are melds with a one-character
		/// prefix. The logo and texts depend on room_Type being INVITEGAME or ZLS; other types
		/// leave those labels unchanged.
		/// </summary>
		private void InitShareMatch() {
			UpdateShareValue();
			GameRoomType type = GameRoomType.Normal;
			UILabel labelLavel = _panelShare.transform.Find("logo/Label").GetComponent<UILabel>();
			type = (GameRoomType)gRoom.room_Type;
			MatchInfo matchInfo = GameClient.GetCurMatchInfo();
			UILabel labelFan = _panelShare.Find("Label_fan").GetComponent<UILabel>();
			labelFan.text = matchInfo.champion_windata[0] + "番";
			UILabel labelAlert = _panelShare.Find("Label_alert").GetComponent<UILabel>();
			UILabel labelDownTitle = _panelShare.Find("bg_down/Label_title").GetComponent<UILabel>();
			UILabel labelDown = _panelShare.Find("bg_down/Label").GetComponent<UILabel>();

			if(type == GameRoomType.INVITEGAME) {
				//话费赛
				_panelShare.transform.Find("logo/friend").gameObject.SetActive(true);
				labelLavel.text = string.Empty;
				labelLavel.transform.localPosition = new Vector3(163, -1, 0);
				labelDownTitle.text = "赢得话费  :";
				labelDown.text = "hf" + matchInfo.cur_game_room.match_award_desc;
				// The alert names the players at MySite, Right, Opposite and Left, so all four
				// seats must be filled.
				labelAlert.text = "【" + pProxy.Players[PlayerSite.MySite].username + "】称霸 [F3A603]话费邀请赛[-]，打败了 " + pProxy.Players[PlayerSite.Right].username + "、" + pProxy.Players[PlayerSite.Opposite].username + "、" + pProxy.Players[PlayerSite.Left].username + "，赢得比赛！";
			} else if(type == GameRoomType.ZLS) {
				//转轮赛
				_panelShare.transform.Find("logo/zls").gameObject.SetActive(true);
				labelLavel.text = "( " + matchInfo.award_value / matchInfo.award_mult + " 场 )";
				labelLavel.transform.localPosition = new Vector3(100, -1, 0);
				labelDownTitle.text = "赢得奖金  :";
				labelDown.text = "kldx" + matchInfo.award_value.ToString("N0");
				labelAlert.text = "【" + pProxy.Players[PlayerSite.MySite].username + "】称霸 [F3A603]转轮赛" + matchInfo.award_value / matchInfo.award_mult+"豆场[-]，打败了 " + pProxy.Players[PlayerSite.Right].username + "、" + pProxy.Players[PlayerSite.Opposite].username + "、" + pProxy.Players[PlayerSite.Left].username + "，赢得比赛！";
			}

			Transform pCard = _panelShare.Find("card/card");
			Transform pDown = _panelShare.Find("card/down");
			Dictionary<string, UISprite> cards = new Dictionary<string, UISprite>();

			foreach(Transform card in pCard) {
				cards.Add(card.name, card.Find("Sprite").GetComponent<UISprite>());
			}

			//设置牌
			List<string> playerCards = new List<string>(matchInfo.champion_windata[2].Split(','));
			string winCard = playerCards[0];

			// Splits the packed hand into two-character codes by inserting commas from the right:
			// "a1b2c3" becomes "a1b2,c3", then "a1,b2,c3".
			for(int s = winCard.Length / 2 - 1; s > 0; s--) {
				winCard = winCard.Substring(0, s * 2) + "," + winCard.Remove(0, s * 2);
			}

			playerCards.RemoveAt(0);

			for(int i = 0; i < playerCards.Count; i++) {
				string s = playerCards[i];
				// Each meld drops its first character and is then split into two-character codes;
				// an 8-character body gets one extra split and yields four codes, so "Xa1b2c3"
				// gives "a1,b2,c3".
				s = s.Remove(0, 1);
				int lenght = s.Length;

				if(lenght == 8) {
					s = s.Substring(0, 6) + "," + s.Remove(0, 6);
				}

				s = s.Substring(0, 4) + "," + s.Remove(0, 4);
				s = s.Substring(0, 2) + "," + s.Remove(0, 2);
				playerCards[i] = s;
			}

			// The hand is moved to the end so the layout loop below treats it as the last group,
			// as InitCards does.
			playerCards.Add(winCard);
			int xZero = 62;
			int y = 126;
			int w = 130;
			int wSi = 102;
			int dis = 5;
			int dis2 = 15;
			int x = 0;
			int width = 0;
			float scale = _threeCard.transform.localScale.x;
			int index = 0;

			for(int i = 0; i < pDown.childCount; i++) {
				GameObject.Destroy(pDown.GetChild(i).gameObject);
			}

			foreach(var kvp in cards) {
				kvp.Value.parent.gameObject.SetActive(true);
			}

			for(int i = 0; i < playerCards.Count; i++) {
				// Empty pieces are dropped so they do not count toward the three- or four-card
				// check.
				string[] c = playerCards[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				if(i != playerCards.Count - 1) {
					for(int j = index + 1; j < index + 4; j++) {
						cards[Convert.ToString(j)].parent.gameObject.SetActive(false);
					}

					index += 3;
					width = w;
					GameObject card = _threeCard;

					if(c.Length == 4) {
						card = _fourCard;
						width = wSi;
					}

					GameObject down = CreateCard(card, c, pDown);
					down.transform.localScale = card.transform.localScale;

					if(x == 0) {
						down.transform.localPosition = new Vector3(xZero, y, 0);

						if(c.Length == 4) {
							x = xZero + width + dis2;
						} else {
							x = xZero + width;
						}
					} else {
						if(c.Length == 4) {
							down.transform.localPosition = new Vector3(x + dis + dis2, y, 0);
							x = x + dis + width + dis2 * 2;
						} else {
							down.transform.localPosition = new Vector3(x + dis, y, 0);
							x = x + dis + width;
						}
					}
				} else {
					List<string> hand = new List<string>(c);
					hand.Remove(matchInfo.champion_windata[1]);

					for(int j = 1; j <= hand.Count; j++) {
						cards[Convert.ToString(index + j)].spriteName = hand[j - 1];
					}
				}
			}

			cards["14"].spriteName = matchInfo.champion_windata[1];
			GameObject shareWx = _panelShare.Find("Container_share/btn_wx").gameObject;
			GameObject sharePy = _panelShare.Find("Container_share/btn_pyq").gameObject;
			_panelfan.Find("Container_save/btn_savepc").gameObject.SetActive(true);
			_panelfan.Find("Container_save/btn_save").gameObject.SetActive(false);

			// The friend and circle share buttons appear only when both IsInstallWechat and
			// IsSuportSendToWechat pass.
			if(Main.instance.IsInstallWechat() && Main.instance.IsSuportSendToWechat()) {
				shareWx.SetActive(true);
				sharePy.SetActive(true);
			} else {
				shareWx.SetActive(false);
				sharePy.SetActive(false);
			}

			InitRoleInfo(_panelShare.Find("Container_photo"));
		}

		/// <summary>
		/// Shows only the match share panel with its buttons and rebuilds its content; nothing
		/// happens before the view exists.
		/// </summary>
		public void ShareMatch() {
			if(_view != null) {
				_panelfan.gameObject.SetActive(false);
				_panelfen.gameObject.SetActive(false);
				_panelCard.gameObject.SetActive(false);
				_panelLiu.gameObject.SetActive(false);
				_panelNormal.gameObject.SetActive(false);
				_panelShare.gameObject.SetActive(true);
				_panelShare.Find("Container_share").gameObject.SetActive(true);
				_panelShare.Find("Container_photo").gameObject.SetActive(false);
				_view.gameObject.SetActive(true);
				InitShareMatch();
			}
		}

		/// <summary>
		/// The reward label and sprite stay visible only on a first share when both send checks
		/// pass.
		/// </summary>
		private void UpdateShareValue() {
			bool first = MyTableInfo.IsFirstWxShare();
			_panelShare.Find("Container_share/Sprite").gameObject.SetActive(true);
			UILabel labelShare = _panelShare.Find("Container_share/Label").GetComponent<UILabel>();
			labelShare.text = "分享 +1000";

			if(!first) {
				labelShare.text = string.Empty;
				_panelShare.Find("Container_share/Sprite").gameObject.SetActive(false);
			}
			else if(!Main.instance.IsInstallWechat() || !Main.instance.IsSuportSendToWechat()) {
				labelShare.text = string.Empty;
				_panelShare.Find("Container_share/Sprite").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Hides the buttons and shows the photo block before MatchShareAction's two-frame wait.
		/// </summary>
		private void ClickShare(GameObject go) {
			_panelShare.Find("Container_share").gameObject.SetActive(false);
			_panelShare.Find("Container_photo").gameObject.SetActive(true);
			Main.instance.StartCoroutine(MatchShareAction(go.name));
		}

		/// <summary>
		/// Fills a photo block with the local player's head, name and the current date as
		/// yyyy-MM-dd. The head texture (80 by 80, depth 4, named head) is created when icon has no
		/// children and found by that name afterwards.
		/// </summary>
		private void InitRoleInfo(Transform tRole) {
			string iconId = pProxy.Players[PlayerSite.MySite].head_img.ToString();
			UITexture texture = null;

			if(tRole.Find("icon").childCount == 0) {
				texture = NGUITools.AddWidget<UITexture>(tRole.Find("icon").gameObject);
				texture.name = "head";
				texture.depth = 4;
				texture.width = 80;
				texture.height = 80;
			} else {
				texture = tRole.Find("icon/head").GetComponent<UITexture>();
			}

			if(iconId.Equals("0")) {
				string iconIds = SetHeadIcon(pProxy.Players[PlayerSite.MySite].userSex == 1 ? 1 : 0);
				iconIds = iconIds.PadLeft(9, '0');
				Texture2D t = HeadPortraitView.FindHeadIconToID(iconIds);
				texture.mainTexture = t;
			} else {
				iconId = iconId.PadLeft(9, '0');
				texture.mainTexture = HeadPortraitView.FindHeadIconToID(iconId);
			}

			UILabel labelName = tRole.Find("Label_name").GetComponent<UILabel>();
			labelName.text = pProxy.Players[PlayerSite.MySite].username;
			UILabel labelTime = tRole.Find("Label_time").GetComponent<UILabel>();
			labelTime.text = DateTime.Now.ToString("yyyy-MM-dd");
		}

		/// <summary>
		/// 隐藏
		/// </summary>
		public override void Hide() {
			// InitFenButton(false) hides the buttons without sending the notification; the first
			// seat's gold label and _isShare are reset before the base hide.
			if(_view != null) {
				InitFenButton(false);
				_panelfen.Find("0/Label_gold").GetComponent<UILabel>().text = string.Empty;
				_isShare = false;
			}

			base.Hide();
		}

		/// <summary>
		/// Picks the first config line, with carriage returns removed, whose last character is "0"
		/// for sex 1 or "1" otherwise, and returns an empty string if no line matches; callers pad
		/// the result to nine digits.
		/// </summary>
		private string SetHeadIcon(int sex) {
			string id = string.Empty;
			HeadPortraitProxy hProxy = GameFacade.Instance.RetrieveProxy("HeadPortraitProxy") as HeadPortraitProxy;
			List<string> list = hProxy.GetConfig();
			List<string> tempList = new List<string>();

			for(int i = 0; i < list.Count; i++) {
				string s = list[i].Replace("\r", string.Empty);
				int index = 0;

				if(sex == 1) {
					index = s.LastIndexOf("0");
				} else {
					index = s.LastIndexOf("1");
				}

				if(index == s.Length - 1) {
					tempList.Add(s);
				}
			}

			if(tempList.Count > 0) {
				id = tempList[0];
			}

			return id;
		}
		/// <summary>
		/// Changes only the buttons' alpha; their active state is untouched.
		/// </summary>
		public void SetButtonAlpha(bool flag) {
			UISprite goOn = _panelfen.Find("btn_goon").GetComponent<UISprite>();
			UISprite btnreturn = _panelfen.Find("btn_return").GetComponent<UISprite>();

			if(flag) {
				goOn.alpha = 1;
				btnreturn.alpha = 1;
			} else {
				goOn.alpha = 0;
				btnreturn.alpha = 0;
			}
		}

		/// <summary>
		/// True when either the fan or the score panel is active in the hierarchy, so an inactive
		/// _view makes it false.
		/// </summary>
		public bool GetActive() {
			bool state = false;

			if(_panelfan.gameObject.activeInHierarchy || _panelfen.gameObject.activeInHierarchy) {
				state = true;
			}

			return state;
		}

		/// <summary>
		/// 显示流局
		/// </summary>
		public void ShowLiuju() {
			// Stops the background sound, plays its own effect and shows only Panel_liu;
			// WaitForEffect is what hides that panel again.
			MahjongSoundPlay.Instance.StopBackgroundSound();
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.FlowBureau);
			_panelLiu.gameObject.SetActive(true);
			_panelfan.gameObject.SetActive(false);
			_panelfen.gameObject.SetActive(false);
			_panelNormal.gameObject.SetActive(false);
			_panelShare.gameObject.SetActive(false);
			_view.SetActive(true);
		}
	}
}
