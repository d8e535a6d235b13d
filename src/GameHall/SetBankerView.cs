/*
 * A Unity view for a choice phase: it shows one of three button panels, runs a countdown, and
 * reports the player's pick to the dBanker callback as a list of ints. ShowUI picks the panel from
 * BankerProxy._curSet, and an automatic pick fires when the timer runs out if the player has not
 * chosen. _isSelect ties the parts together: it stops the countdown, blocks the automatic pick and
 * lets queued messages render. After a pick, ShowWaitingTip fills per-seat elements from the
 * proxy. Messages from ReceiveZuoLaPaoTiInfo are queued until a pick exists and then shown by
 * ShowTip. ShowInfo schedules HideView, which raises alertFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
namespace GameHall {
	public class SetBankerView:ViewBase {
		/// <summary>
		/// Full countdown length in seconds, set by WaitForTime and used by UpdateProgress as the
		/// divisor for the progress bar.
		/// </summary>
		private float _time = 1f;
		/// <summary>
		/// Receives the picked values: one, two or three ints, depending on the panel and button.
		/// </summary>
		public System.Action<List<int>> dBanker;
		public System.Action alertFinish;
		private Transform _normal;
		private Transform _banker;
		private Transform _labanker;
		private Transform _wait;
		private Transform _waiting;
		private BankerProxy _proxy;
		/// <summary>
		/// True once a pick was sent or the view was hidden; the auto pick callbacks, the countdown
		/// coroutine and ShowTip all check it.
		/// </summary>
		private bool _isSelect;
		private float _curTime = 1f;
		/// <summary>
		/// Value of Time.realtimeSinceStartup when the countdown began.
		/// </summary>
		private float _curStartTime;
		/// <summary>
		/// Set when ShowUI is called before the view exists, so InitView can replay it.
		/// </summary>
		private bool _isShow;
		/// <summary>
		/// waits and waitings are indexed by seat and are filled in parallel from children named
		/// "0", "1", and so on.
		/// </summary>
		private List<Element> waits = new List<Element>();
		private List<Element> waitings = new List<Element>();
		/// <summary>
		/// Raw comma-separated seat messages held until _isSelect is true.
		/// </summary>
		private Queue<string> messages = new Queue<string>();

		public SetBankerView(UIAsset asset):base(asset) {

		}

		/// <summary>
		/// The click handlers match the child names found here, so renaming a button means changing
		/// both places.
		/// </summary>
		protected override void InitView() {
			base.InitView();

			_proxy = GameFacade.Instance.RetrieveProxy("BankerProxy") as BankerProxy;

			_normal = _view.transform.Find("normal");
			_normal.gameObject.SetActive(false);
			EffectButtonEvent.SetButtonCallBack(_normal.Find("btn_pao10").gameObject, true, ClickXian, false);
			EffectButtonEvent.SetButtonCallBack(_normal.Find("btn_pao20").gameObject, true, ClickXian, false);
			EffectButtonEvent.SetButtonCallBack(_normal.Find("btn_liang5").gameObject, true, ClickXian, false);
			EffectButtonEvent.SetButtonCallBack(_normal.Find("btn_sa5").gameObject, true, ClickXian, false);
			EffectButtonEvent.SetButtonCallBack(_normal.Find("btn_liang10").gameObject, true, ClickXian, false);
			EffectButtonEvent.SetButtonCallBack(_normal.Find("btn_none").gameObject, true, ClickXian, false);
			
			_banker = _view.transform.Find("banker");
			_banker.gameObject.SetActive(false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_zuo10").gameObject, true, ClickZhuang, false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_zuo20").gameObject, true, ClickZhuang, false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_zuo30").gameObject, true, ClickZhuang, false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_lia5").gameObject, true, ClickZhuang, false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_sa5").gameObject, true, ClickZhuang, false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_lia10").gameObject, true, ClickZhuang, false);
			EffectButtonEvent.SetButtonCallBack(_banker.Find("btn_sa10").gameObject, true, ClickZhuang, false);

			_labanker = _view.transform.Find("labanker");
			_labanker.gameObject.SetActive(false);
			EffectButtonEvent.SetButtonCallBack(_labanker.Find("btn_la18").gameObject, true, ClickLa, false);
			EffectButtonEvent.SetButtonCallBack(_labanker.Find("btn_la64").gameObject, true, ClickLa, false);
			EffectButtonEvent.SetButtonCallBack(_labanker.Find("btn_bula").gameObject, true, ClickLa, false);
			EffectButtonEvent.SetButtonCallBack(_labanker.Find("btn_la128").gameObject, true, ClickLa, false);

			_wait = _view.transform.Find("wait");
			_wait.gameObject.SetActive(false);

			_waiting = _view.transform.Find("waiting");
			_waiting.gameObject.SetActive(false);

			waits.Clear();
			waitings.Clear();
			// The loop counts _wait's children, so _waiting needs a matching child for each index
			// or Find returns null.
			for(int i=0;i<_wait.childCount;i++) {
				Element element = new Element();
				element.parent = _wait.Find(i.ToString());
				element.parent.gameObject.SetActive(false);
				element.bg = element.parent.Find("bg").GetComponent<UISprite>();
				element.title = element.parent.Find("Label_title").GetComponent<UILabel>();
				element.msg = element.parent.Find("Label_msg").GetComponent<UILabel>();
				element.pos = element.parent.Find("pos");
				waits.Add(element);
				
				Element element2 = new Element();
				element2.parent = _waiting.Find(i.ToString());
				element2.parent.gameObject.SetActive(false);
				element2.bg = element2.parent.Find("bg").GetComponent<UISprite>();
				element2.title = element2.parent.Find("Label_title").GetComponent<UILabel>();
				element2.msg = element2.parent.Find("Label_msg").GetComponent<UILabel>();
				element2.pos = element2.parent.Find("pos");
				waitings.Add(element2);
			}

			// Replays a ShowUI call that arrived before the view was built.
			if(_isShow) {
				_isShow = false;
				ShowUI();
			}
		}

		public void ShowUI() {
			if(_view == null) {
				_isShow = true;
				return;
			}
			var room = PeldaVio.Comm.GameClient.GetCurGameRoom();
			// A missing room or a room_Type other than 0 only sets the deferral flag, and only
			// InitView reads that flag.
			if(_view == null || room == null || room.room_Type != 0) {
				_isShow = true;
				return;
			}
			_view.SetActive(true);
			_isSelect = false;
			int time = _proxy._curWaitTime;
			string state = _proxy._curSet;
			_wait.gameObject.SetActive(false);
			_waiting.gameObject.SetActive(false);
			// State "0" shows the banker panel, whose auto pick is [10]. State "1" shows the
			// normal panel, and any other state shows the labanker panel; both of those auto-pick
			// [0].
			if(state.Equals("0")) {
				// Two timers run: the coroutine draws the countdown, and CoroutineManager makes
				// the auto pick after the same number of seconds.
				Main.instance.StartCoroutine(WaitForTime(time));
				CoroutineManager.Instance.Play(time, AutoZhuang);
				_banker.gameObject.SetActive(true);
			} else if(state.Equals("1")) {
				_normal.gameObject.SetActive(true);
				Main.instance.StartCoroutine(WaitForTime(time));
				CoroutineManager.Instance.Play(time, AutoXian);
			} else {
				InitLa();
				_labanker.gameObject.SetActive(true);
				Main.instance.StartCoroutine(WaitForTime(time));
				CoroutineManager.Instance.Play(time, AutoXian);
			}
		}

		/// <summary>
		/// Needs _laState and _laMsg to hold at least three entries each. btn_bula is never toggled
		/// or relabeled here.
		/// </summary>
		void InitLa() {
			if(_view == null) {
				return;
			}
			Transform element1 = _labanker.Find("btn_la18");
			element1.gameObject.SetActive(_proxy._laState[0].Equals("1"));
			UILabel msg1 = element1.Find("Label").GetComponent<UILabel>();
			msg1.text = "拉" + _proxy._laMsg[0];

			Transform element2 = _labanker.Find("btn_la64");
			element2.gameObject.SetActive(_proxy._laState[1].Equals("1"));
			UILabel msg2 = element2.Find("Label").GetComponent<UILabel>();
			msg2.text = "拉" + _proxy._laMsg[1];

			Transform element3 = _labanker.Find("btn_la128");
			element3.gameObject.SetActive(_proxy._laState[2].Equals("1"));
			UILabel msg3 = element3.Find("Label").GetComponent<UILabel>();
			msg3.text = "拉一半" + _proxy._laMsg[2];
		}

		// 座
		void AutoZhuang() {
			// A pick that was already made, a null dBanker or a destroyed view all end this
			// without sending anything.
			if(_isSelect) {
				return;
			}
			if(dBanker != null) {
				if(_view == null) {
					return;
				}
				_isSelect = true;
				List<int> ins = new List<int>();
				ins.Add(10);
				dBanker(ins);

				ShowWaitingTip();
			}
		}

		/// <summary>
		/// Same guards as AutoZhuang, but the value sent is [0].
		/// </summary>
		void AutoXian() {
			if(_isSelect) {
				return;
			}
			if(dBanker != null) {
				if(_view == null) {
					return;
				}
				_isSelect = true;
				List<int> ins = new List<int>();
				ins.Add(0);
				dBanker(ins);

				ShowWaitingTip();
			}
		}

		/// <summary>
		/// Plain buttons send one value and the combined buttons send three, e.g. btn_sa10 sends
		/// [20,0,10]. An unmatched name sends an empty list. ShowWaitingTip runs even when dBanker
		/// is null.
		/// </summary>
		void ClickZhuang(GameObject go) {
			List<int> ins = new List<int>();
			switch (go.name) {
				case "btn_zuo10":
					ins.Add(10);
					break;
				case "btn_zuo20":
					ins.Add(20);
					break;
				case "btn_zuo30":
					ins.Add(30);
					break;
				case "btn_lia5":
					ins.Add(5);
					ins.Add(0);
					ins.Add(5);
					break;
				case "btn_sa5":
					ins.Add(10);
					ins.Add(0);
					ins.Add(5);
					break;
				case "btn_lia10":
					ins.Add(10);
					ins.Add(0);
					ins.Add(10);
					break;
				case "btn_sa10":
					ins.Add(20);
					ins.Add(0);
					ins.Add(10);
					break;
			}
			if(dBanker != null) {
				_isSelect = true;
				dBanker(ins);
			}

			ShowWaitingTip();
		}

		/// <summary>
		/// Lists here have one or two values, e.g. btn_liang10 sends [10,10] and btn_none sends
		/// [0].
		/// </summary>
		void ClickXian(GameObject go) {
			List<int> ins = new List<int>();
			switch (go.name) {
				case "btn_pao10":
					ins.Add(10);
					break;
				case "btn_pao20":
					ins.Add(20);
					break;
				case "btn_liang5":
					ins.Add(5);
					ins.Add(5);
					break;
				case "btn_sa5":
					ins.Add(10);
					ins.Add(5);
					break;
				case "btn_liang10":
					ins.Add(10);
					ins.Add(10);
					break;
				case "btn_none":
					ins.Add(0);
					break;
			}
			if(dBanker != null) {
				_isSelect = true;
				dBanker(ins);
			}

			ShowWaitingTip();
		}

		/// <summary>
		/// The amount comes from the text in _laMsg through Convert.ToInt32, which throws on
		/// non-numeric text. btn_bula and any other name send [0].
		/// </summary>
		void ClickLa(GameObject go) {
			List<int> ins = new List<int>();
			string name = go.name;
			int money = 0;
			if(name.Equals("btn_la18")) {
				money = Convert.ToInt32(_proxy._laMsg[0]);
				ins.Add(money);
			} else if(name.Equals("btn_la64")) {
				money = Convert.ToInt32(_proxy._laMsg[1]);
				ins.Add(money);
			} else if(name.Equals("btn_la128")) {
				money = Convert.ToInt32(_proxy._laMsg[2]);
				ins.Add(money);
			} else {
				ins.Add(0);
			}
			if(dBanker != null) {
				_isSelect = true;
				dBanker(ins);
			}

			ShowWaitingTip();
		}

		/// <summary>
		/// For each seat in SelectState this hides the seat's wait element. A value of "8" or "9"
		/// shows only the waiting placeholder at full alpha. Otherwise, if BankerInfos has the
		/// seat, it builds a message and shows it dimmed to 0.35 alpha. ShowTip then overlays any
		/// queued messages.
		/// </summary>
		public void ShowWaitingTip() {
			var mgProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
			var siteInfo = mgProxy.BankerPositiion;

			_view.SetActive(true);
			_waiting.gameObject.SetActive(true);
			_wait.gameObject.SetActive(true);
			foreach(var site in _proxy.SelectState) {
				int seat = GetSeat(((int)site.Key).ToString());
				waits[seat].parent.gameObject.SetActive(false);
				if(site.Value == "8" || site.Value == "9") {
					Element element = waitings[seat];
					element.bg.gameObject.SetActive(true);
					element.parent.gameObject.SetActive(true);
					element.msg.gameObject.SetActive(false);
					element.title.gameObject.SetActive(false);
					element.pos.gameObject.SetActive(true);
					element.bg.width = 127;
					UIPanel panel = element.parent.GetComponent<UIPanel>();
					if(panel != null) {
						panel.alpha = 1.0f;
					}
					continue;
				}
				BankerInfo info = null;
				if(!_proxy.BankerInfos.ContainsKey(site.Key)) {
					continue;
				}

				info = _proxy.BankerInfos[site.Key];
				// The seat here has already gone through GetSeat. ShowZuoLaPaoTiInfo applies
				// GetSeat again, which leaves a seat of 2 unchanged.
				string msg = seat + ",";
				// An empty or "0" La (no pull) builds a sit/run message ("seat,0|1,Zuo,Pao,Ti") and
				// any other La builds a pull message ("seat,2,La"). The format must match what
				// ShowZuoLaPaoTiInfo parses.
				if(info.La == string.Empty || info.La == "0") {
					// The seat matching MahjongGameProxy.BankerPositiion gets state 0 and every
					// other seat gets 1; e.g. non-banker seat 1 with Zuo 0, Pao 10, Ti 5 gives
					// "1,1,0,10,5".
					if(siteInfo == site.Key) {
						msg += "0,";
					} else {
						msg += "1,";
					}
					msg += info.Zuo + "," + info.Pao + "," + info.Ti;
				} else {
					msg += "2,";
					msg += info.La;
				}

				Element element2 = waitings[seat];
				element2.bg.gameObject.SetActive(true);
				element2.parent.gameObject.SetActive(true);
				element2.msg.gameObject.SetActive(true);
				element2.title.gameObject.SetActive(true);
				element2.pos.gameObject.SetActive(false);
				var panel2 = element2.parent.GetComponent<UIPanel>();
				if(panel2 != null) {
					panel2.alpha = 0.35f;
				}

				ShowZuoLaPaoTiInfo(element2, msg);
			}

			ShowTip();
		}

		/// <summary>
		/// A null _normal means InitView never ran. Setting _isSelect stops the countdown coroutine
		/// and turns any pending auto pick into a no-op.
		/// </summary>
		public override void Hide() {
			if(_normal != null) {
				_normal.gameObject.SetActive(false);
				_banker.gameObject.SetActive(false);
				_labanker.gameObject.SetActive(false);
				_wait.gameObject.SetActive(false);
				_waiting.gameObject.SetActive(false);
				_isSelect = true;
			}

			base.Hide();
		}

		/// <summary>
		/// A message that arrives before a pick stays queued, because ShowTip returns early until
		/// _isSelect is true.
		/// </summary>
		public void ReceiveZuoLaPaoTiInfo(string info) {
			messages.Enqueue(info);
			ShowTip();
		}

		/// <summary>
		/// Drains the whole queue, hiding each seat's waiting element and rendering the message
		/// into its wait element instead.
		/// </summary>
		void ShowTip() {
			if(!_isSelect) {
				return;
			}
			while(messages.Count > 0) {
				string msg = messages.Dequeue();
				string[] infos = msg.Split(',');
				int seat = GetSeat(infos[0]);
				waitings[seat].parent.gameObject.SetActive(false);
				ShowZuoLaPaoTiInfo(waits[seat], msg);
			}
		}

		/// <summary>
		/// When SelectState holds exactly two seats, seat 1 becomes 2 so both players use seats 0
		/// and 2; "1" gives 2 and "0" gives 0.
		/// </summary>
		int GetSeat(string seat) {
			int value = Convert.ToInt32(seat);
			if(_proxy.SelectState.Count == 2 && value == 1) {
				value = 2;
			}
			return value;
		}

		/// <summary>
		/// Plays the tip sound and parses "seat,state,...". States 0 and 1 need five fields and
		/// state 2 needs three. For "2,0,10,0,5" with four seats the branch is Zuo 10 with Ti 5.
		/// Any other state leaves the labels unchanged but still shows and positions the element.
		/// </summary>
		public void ShowZuoLaPaoTiInfo(Element e, string info) {
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.ZuoPaoTip);
			string[] infos = info.Split(',');
			int seat = GetSeat(infos[0]);
			string state = infos[1];
			string Zuo = string.Empty;
			string Pao = string.Empty;
			string Ti = string.Empty;
			string La = string.Empty;
			UILabel msg = e.title;
			UILabel connect = e.msg;
			UISprite bg = e.bg;
			e.parent.gameObject.SetActive(true);
			if(state == "0") {
				Zuo = infos[2];
				Pao = infos[3];
				Ti = infos[4];
				if(Zuo.Equals("5")) {
					msg.text = "俩 5";
					connect.text = "座5提5";
				} else if(Zuo.Equals("30")) {
					msg.text = "座 30";
					connect.text = string.Empty;
				} else if(Zuo.Equals("10")) {
					if(Ti.Equals("0")) {
						msg.text = "座 10";
						connect.text = string.Empty;
					} else if(Ti.Equals("5")) {
						msg.text = "仨 5";
						connect.text = "座10提5";
					} else {
						msg.text = "俩幺";
						connect.text = "座10提10";
					}
				} else {
					if(Ti.Equals("10") || Pao.Equals("10")) {
						msg.text = "仨幺";
						connect.text = "座20提10";
					} else {
						msg.text = "座 20";
						connect.text = string.Empty;
					}
				}
			} else if(state == "1") {
				Zuo = infos[2];
				Pao = infos[3];
				Ti = infos[4];
				if(Pao.Equals("0") && Ti.Equals("0")) {
					msg.text = "没事";
					connect.text = string.Empty;
				} else if(Pao.Equals("5")) {
					msg.text = "俩 5";
					connect.text = "跑5提5";
				} else if(Pao.Equals("10")) {
					if(Ti.Equals("0")) {
						msg.text = "跑 10";
						connect.text = string.Empty;
					} else if(Ti.Equals("5")) {
						msg.text = "仨 5";
						connect.text = "跑10提5";
					} else {
						msg.text = "俩幺";
						connect.text = "跑10提10";
					}
				} else {
					msg.text = "跑 20";
					connect.text = string.Empty;
				}
			} else if(state == "2") {	// 拉
				La = infos[2];
				if(La.Equals("0")) {
					msg.text = "没事";
					connect.text = string.Empty;
				} else {
					msg.text = "拉 " + La;
					connect.text = string.Empty;
				}
			}
			SetPosition(seat, bg, msg, connect, e.pos);
		}

		/// <summary>
		/// Makes a forced pick visible if none was made, then closes the panels and hides the tips
		/// after 8 seconds.
		/// </summary>
		public void ShowInfo() {
			if(_view == null) {
				return;
			}
			if(!_isSelect) {
				_isSelect = true;
				ShowWaitingTip();
			}
			_normal.gameObject.SetActive(false);
			_banker.gameObject.SetActive(false);
			_labanker.gameObject.SetActive(false);
			CoroutineManager.Instance.Play(8f, HideView);
		}

		/// <summary>
		/// Seats 0 and 2 centre the labels on pos, seat 1 starts them at pos, and seat 3 ends them
		/// at pos. The background gets 87 units of padding. Example for seat 0 with a title of
		/// width 40 and a message of width 60: width is 100, the title x is pos.x − 50, the message
		/// x is the title x + 43, and the background width is 187.
		/// </summary>
		void SetPosition(int seat, UISprite bg, UILabel title, UILabel msg, Transform pos) {
			Vector3 old = pos.localPosition;
			int width = 0;
			if(title.text != string.Empty) {
				width += title.width;
			}
			if(msg.text != string.Empty) {
				width += msg.width;
			}
			if(seat == 0 || seat == 2) {
				int len = width/2;
				var psTitle = title.transform.localPosition;
				psTitle.x = old.x - len;
				title.transform.localPosition = psTitle;

				if(msg.text != string.Empty) {
					var psMsg = msg.transform.localPosition;
					psMsg.x = psTitle.x + title.width + 3;
					msg.transform.localPosition = psMsg;
				}
			} else if(seat == 1) {
				var psTitle = title.transform.localPosition;
				psTitle.x = old.x;
				title.transform.localPosition = psTitle;

				if(msg.text != string.Empty) {
					var psMsg = msg.transform.localPosition;
					psMsg.x = psTitle.x + title.width + 3;
					msg.transform.localPosition = psMsg;
				}
			} else if(seat == 3) {
				if(msg.text != string.Empty) {
					var psMsg = msg.transform.localPosition;
					psMsg.x = old.x;
					msg.transform.localPosition = psMsg;
					var psTitle = title.transform.localPosition;
					// Moves the title left of the message by the message's width plus a 3-unit
					// gap.
					psTitle.x = psMsg.x - msg.width - 3;
					title.transform.localPosition = psTitle;
				} else {
					var psTitle = title.transform.localPosition;
					psTitle.x = old.x;
					title.transform.localPosition = psTitle;
				}
			}
			bg.width = width + 87;
		}

		/// <summary>
		/// Clears both tip layers and raises alertFinish; a destroyed view skips all of this.
		/// </summary>
		void HideView() {
			if(_view == null) {
				return;
			}
			_isSelect = true;
			_wait.gameObject.SetActive(false);
			_waiting.gameObject.SetActive(false);
			if(alertFinish != null) {
				alertFinish();
			}
		}

		/// <summary>
		/// Removing the handler before adding it keeps one UpdateProgress subscription when ShowUI
		/// runs again. The loop waits time−1 one-second steps and unsubscribes early once a pick is
		/// made.
		/// </summary>
		IEnumerator WaitForTime(int time) {
			_time = time;
			_curTime = time;
			_curStartTime = Time.realtimeSinceStartup;
			_normal.Find("progress/Label").GetComponent<UILabel>().text = time + "秒";
			_banker.Find("progress/Label").GetComponent<UILabel>().text = time + "秒";
			_labanker.Find("progress/Label").GetComponent<UILabel>().text = time + "秒";
			Main.updateEvent -= UpdateProgress;
			Main.updateEvent += UpdateProgress;

			for (int i=time-1;i>0;i--) {
				if(_isSelect) {
					Main.updateEvent -= UpdateProgress;
					yield break;
				}
				yield return new WaitForSeconds(1);
			}
			if(!_isSelect) {
				Main.updateEvent -= UpdateProgress;
			}
		}

		/// <summary>
		/// _curTime is _time minus elapsed seconds minus 1. With _time 15 and 4.2 s elapsed it is
		/// 9.8, so the bar reads 0.653 and the label reads 10. Once the value is negative, the
		/// label stays at 0.
		/// </summary>
		private void UpdateProgress() {
			if(_view == null) {
				return;
			}
			_curTime = _time - (Time.realtimeSinceStartup - _curStartTime) - 1.0f;
			float value = _curTime / _time;
			_normal.Find("progress").GetComponent<UIProgressBar>().value = value;
			_banker.Find("progress").GetComponent<UIProgressBar>().value = value;
			_labanker.Find("progress").GetComponent<UIProgressBar>().value = value;
			if(_curTime > 0.0f) {
				_normal.Find("progress/Label").GetComponent<UILabel>().text = (int)Math.Ceiling(_curTime) + "秒";
				_banker.Find("progress/Label").GetComponent<UILabel>().text = (int)Math.Ceiling(_curTime) + "秒";
				_labanker.Find("progress/Label").GetComponent<UILabel>().text = (int)Math.Ceiling(_curTime) + "秒";
			} else {
				_normal.Find("progress/Label").GetComponent<UILabel>().text = 0 + "秒";
				_banker.Find("progress/Label").GetComponent<UILabel>().text = 0 + "秒";
				_labanker.Find("progress/Label").GetComponent<UILabel>().text = 0 + "秒";
			}
		}

		/// <summary>
		/// Closes only the choice panels and leaves both tip layers as they are.
		/// </summary>
		public void HideAndWait() {
			if(_view != null) {
				_normal.gameObject.SetActive(false);
				_banker.gameObject.SetActive(false);
				_labanker.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Holds the handles of one seat's tip: its root, background sprite, two labels and an
		/// anchor transform that SetPosition aligns to.
		/// </summary>
		public class Element {
			public Transform parent;
			public UISprite bg;
			public UILabel title;
			public UILabel msg;
			public Transform pos;
		}
	}
}
