/*
 * Drives the per-seat player panels on the table: avatars and names, banker stats shown while a
 * seat is held, a turn highlight, a ready marker on the local seat, and a staggered reveal of the
 * other seats. InitView caches child panels once and hooks press handlers on each seat's
 * background, so it must run before any other method. ShowUI shows only the local seat,
 * UpdateRoleInfo fills every seated player from the player proxy, and the PlayEffect chain reveals
 * the rest. Seat children are named by the integer value of PlayerSite, and the seat count in
 * _players picks four-seat or two-seat layouts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PeldaVio.Comm;

namespace GameHall{
	public class DeskPlayerInfoView : ViewBase
	{

		/// <summary>
		/// Never assigned or read in this class.
		/// </summary>
		private GameTable _curTalbe;

		/// <summary>
		/// Seat-to-member map; ShowUI and UpdateRoleInfo take the proxy's own dictionary, and seat
		/// counts in the reveal methods read it.
		/// </summary>
		private Dictionary<PlayerSite,GameMember> _players;

		private Transform _deskInfo;
		private Transform _bankInfo;
		private Transform _startInfo;
		private Transform _collider;
		private Transform _tip;
		private Transform _myInfo;

		/// <summary>
		/// Invoked once the seat reveal finishes, after the seat colliders are enabled.
		/// </summary>
		public Action _anifinish;

		/// <summary>
		/// Banker-info labels, looked up in InitView from children 3, 1, 0 and 2 of the banker
		/// panel.
		/// </summary>
		private UILabel _left;
		private UILabel _right;
		private UILabel _opposite;
		private UILabel _myLabel;

		private PlayerProxy pProxy;

		public DeskPlayerInfoView(UIAsset asset) : base(asset) {
		}

		protected override void InitView(){
			base.InitView();
			_players = new Dictionary<PlayerSite, GameMember>();
			_collider = _view.transform.Find("boxcollider");
			_collider.gameObject.SetActive(false);
			_deskInfo = _view.transform.Find("Panel_playerinfo");
			_deskInfo.gameObject.SetActive(false);
			_bankInfo = _view.transform.Find("Panel_bankerinfo");
			// Children are named by PlayerSite integers, so child 3 is the left seat, 1 the right,
			// 0 the local seat and 2 the opposite.
			_left = _bankInfo.Find(3 + "/Label_info").GetComponent<UILabel>();
			_left.text = string.Empty;
			_right = _bankInfo.Find(1 + "/Label_info").GetComponent<UILabel>();
			_myLabel = _bankInfo.Find(0 + "/Label_info").GetComponent<UILabel>();
			_opposite = _bankInfo.Find(2 + "/Label_info").GetComponent<UILabel>();
			_bankInfo.gameObject.SetActive(false);
			_startInfo = _view.transform.Find("Panel_playerinfo_start");
			_startInfo.gameObject.SetActive(false);
			_tip = _view.transform.Find("tip");
			_myInfo = _view.transform.Find("Panel_myinfo");
			pProxy = GameFacade.Instance.RetrieveProxy ("PlayerProxy") as PlayerProxy;
			// For each seat: names shrink to fit, the press handler is hooked on its collider
			// background, and its turn highlight starts hidden.
			foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite)))
			{
				int idx = (int) site;
				_startInfo.Find(idx + "/Label_name").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ShrinkContent;
				GameObject bgInfo = _collider.Find(idx + "/bg_info").gameObject;
				UIEventListener.Get(bgInfo).onPress += OnToolTip;
				_deskInfo.Find(idx + "/effect").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// NGUI press callback: flag is true on press and false on release, so the panel stays
		/// visible only while the seat is held. Non-match rooms refresh and show banker stats;
		/// otherwise a room of type 4 shows the local gold panel.
		/// </summary>
		private void OnToolTip(GameObject go, bool flag){
			if(_view == null){
				return;
			}
			GameRoom room = GameClient.GetCurGameRoom ();
			if (room != null && !room.IsMatchRoom())
			{
				if (flag)
				{
					UpdateBankerInfo();
				}
				_bankInfo.gameObject.SetActive(flag);
			}
			else if (room != null && room.room_Type == 4)
			{
				UpdateMyInfo();
				_myInfo.gameObject.SetActive(flag);
			}
		}

		/// <summary>
		/// Resets the panel to show only the local seat (index 0) with its own nickname and avatar;
		/// the other seats stay hidden until the reveal. Seat colliders are disabled until
		/// CardEffectFinish enables them.
		/// </summary>
		public void ShowUI(){
			_view.SetActive(true);
			_players = pProxy.Players;
			_deskInfo.gameObject.SetActive(false);
			NGUITools.SetLayer(_deskInfo.gameObject,8);
			foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite)))
			{
				int idx = (int) site;
				_collider.Find(idx + "/bg_info").GetComponent<BoxCollider>().enabled = false;
				if (idx == 0)
				{
					UILabel lv = _deskInfo.Find(idx + "/Label_lv").GetComponent<UILabel>();
					lv.applyGradient = false;
					lv.text = string.Empty;
					UILabel name = _deskInfo.Find(idx + "/Label_name").GetComponent<UILabel>();
					name.applyGradient = false;
					name.text = pProxy.MyInfo.Nick;
					string headId = pProxy.MyInfo.HeadID;
					// A head id of "0" means no custom avatar, so a default is chosen from the
					// head config by gender, then padded to nine characters, the form
					// FindHeadIconToID is given here.
					if (headId.Equals("0"))
					{
						string defaultId = SetHeadIcon(pProxy.MyInfo.Sex == Gender.Male ? 1 : 0);
						defaultId = defaultId.PadLeft(9, '0');
						_deskInfo.Find(idx + "/icon").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID(defaultId);
					}
					else
					{
						headId = headId.PadLeft(9, '0');
						_deskInfo.Find(idx + "/icon").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID(headId);
					}
					_deskInfo.Find(idx.ToString()).gameObject.SetActive(true);
				}
				else
				{
					_deskInfo.Find(idx.ToString()).gameObject.SetActive(false);
				}
			}
			_deskInfo.gameObject.SetActive(true);
			_deskInfo.Find("0/img_ting").gameObject.SetActive(false);
		}

		/// <summary>
		/// Two-seat layout: hides the local seat's up and down children and the side seat colliders
		/// (1 and 3).
		/// </summary>
		public void ShowTwoPeople(){
			_deskInfo.Find("0/up").gameObject.SetActive(false);
			_deskInfo.Find("0/down").gameObject.SetActive(false);
			_collider.Find("1").gameObject.SetActive(false);
			_collider.Find("3").gameObject.SetActive(false);
		}

		/// <summary>
		/// Fills name and avatar for every seat present in the proxy. Missing seats are skipped and
		/// keep their old contents and visibility.
		/// </summary>
		public void UpdateRoleInfo(){
			if(_view == null){
				return;
			}
			Debug.LogWarning("~~~~~~~~~~~~~~~~~update player card info::: " + pProxy.Players.Count + "~~~~~~~~~~~~~~~~~");
			_players = pProxy.Players;
			NGUITools.SetLayer(_deskInfo.gameObject,8);
			foreach (PlayerSite site in Enum.GetValues(typeof(PlayerSite)))
			{
				if (!_players.ContainsKey(site))
				{
					continue;
				}
				int idx = (int) site;
				UILabel lv = _deskInfo.Find(idx + "/Label_lv").GetComponent<UILabel>();
				lv.text = string.Empty;
				UILabel name = _deskInfo.Find(idx + "/Label_name").GetComponent<UILabel>();
				name.text = _players[site].username;
				string headId = _players[site].head_img.ToString();
				if (headId.Equals("0"))
				{
					// userSex 1 maps to SetHeadIcon(1), the same argument the local player gets
					// when male.
					string defaultId = SetHeadIcon(_players[site].userSex == 1 ? 1 : 0);
					defaultId = defaultId.PadLeft(9, '0');
					Texture2D tex = HeadPortraitView.FindHeadIconToID(defaultId);
					_deskInfo.Find(idx + "/icon").GetComponent<UITexture>().mainTexture = tex;
				}
				else
				{
					headId = headId.PadLeft(9, '0');
					_deskInfo.Find(idx + "/icon").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID(headId);
				}
			}
			_deskInfo.gameObject.SetActive(true);
		}

		/// <summary>
		/// Entry point of the staggered reveal: PlayRight, PlayOppo, PlayLeft, then
		/// CardEffectFinish, each 0.3 s apart. With fewer than four players only seat 2 is animated
		/// and the finish follows at once.
		/// </summary>
		public void PlayEffect(){
			PlayRight();
		}

		public void ShowOtherCard(){
			if(_view == null){
				return;
			}
			// Shows seats without animation: all three others at four players, otherwise only the
			// opposite seat.
			if (_players.Count == 4)
			{
				_deskInfo.Find("3").gameObject.SetActive(true);
				_deskInfo.Find("2").gameObject.SetActive(true);
				_deskInfo.Find("1").gameObject.SetActive(true);
			}
			else
			{
				_deskInfo.Find("2").gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Each step re-checks _view, because it runs after a delay and the view may be gone by
		/// then.
		/// </summary>
		private void PlayRight(){
			if(_view == null){
				return;
			}
			if (_players.Count == 4)
			{
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MingPianSlider);
				_deskInfo.Find("3").GetComponent<Animator>().enabled = true;
				_deskInfo.Find("3").gameObject.SetActive(true);
				CoroutineManager.Instance.Play(0.3f, PlayOppo);
			}
			else
			{
				PlayOppo();
			}
		}

		private void PlayOppo(){
			if(_view == null){
				return;
			}
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MingPianSlider);
			_deskInfo.Find("2").GetComponent<Animator>().enabled = true;
			_deskInfo.Find("2").gameObject.SetActive(true);
			CoroutineManager.Instance.Play(0.3f, PlayLeft);
		}

		private void PlayLeft(){
			if(_view == null){
				return;
			}
			if (_players.Count == 4)
			{
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MingPianSlider);
				_deskInfo.Find("1").GetComponent<Animator>().enabled = true;
				_deskInfo.Find("1").gameObject.SetActive(true);
				CoroutineManager.Instance.Play(0.3f, CardEffectFinish);
			}
			else
			{
				CardEffectFinish();
			}
		}

		/// <summary>
		/// Last step of the reveal. Enabling the collider root makes seat presses (OnToolTip)
		/// possible, then the completion callback runs.
		/// </summary>
		private void CardEffectFinish(){
			_collider.gameObject.SetActive(true);
			if (_anifinish != null)
			{
				_anifinish();
			}
		}

		/// <summary>
		/// Same final state as the animated reveal, but with no delays or sound.
		/// </summary>
		public void SetPlayerInfo(){
			if(_view == null){
				return;
			}
			if (_players.Count == 4)
			{
				_deskInfo.Find("3").GetComponent<Animator>().enabled = true;
				_deskInfo.Find("3").gameObject.SetActive(true);
			}
			_deskInfo.Find("2").GetComponent<Animator>().enabled = true;
			_deskInfo.Find("2").gameObject.SetActive(true);
			if (_players.Count == 4)
			{
				_deskInfo.Find("1").GetComponent<Animator>().enabled = true;
				_deskInfo.Find("1").gameObject.SetActive(true);
			}
			CardEffectFinish();
		}

		/// <summary>
		/// Coroutine form of the reveal: the same seat order and 0.3 s waits, checking _view after
		/// each wait.
		/// </summary>
		IEnumerator ShowInfo(){
			if(_view == null){
				yield break;
			}
			if (_players.Count == 4)
			{
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MingPianSlider);
				_deskInfo.Find("3").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if(_view == null){
					yield break;
				}
			}
			MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MingPianSlider);
			_deskInfo.Find("2").gameObject.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			if(_view == null){
				yield break;
			}
			if (_players.Count == 4)
			{
				MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MingPianSlider);
				_deskInfo.Find("1").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if(_view == null){
					yield break;
				}
			}
			_collider.gameObject.SetActive(true);
			if (_anifinish != null)
			{
				_anifinish();
			}
		}

		private void UpdateMyInfo(){
			PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy ("PlayerProxy") as PlayerProxy;
			UILabel gold = _myInfo.Find("0/Label_gold").GetComponent<UILabel>();
			gold.text = playerProxy.MyInfo.MyBean.ToString();
			UILabel pangxie = _myInfo.Find("0/Label_pangxie").GetComponent<UILabel>();
			pangxie.text = playerProxy.MyInfo.PangXie.ToString();
		}

		/// <summary>
		/// Fills the banker panel from the banker proxy. The local and opposite seats are read
		/// directly; the right and left seats are hidden when the proxy has no entry. An empty stat
		/// string shows a fixed placeholder text.
		/// </summary>
		public void UpdateBankerInfo(){
			BankerProxy bankerProxy = GameFacade.Instance.RetrieveProxy ("BankerProxy") as BankerProxy;
			PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy ("PlayerProxy") as PlayerProxy;

			Transform mine = _bankInfo.Find("0");
			UILabel gold = mine.Find("Label_gold").GetComponent<UILabel>();
			gold.text = playerProxy.Players[PlayerSite.MySite].getCurMoney().ToString();
			UILabel pangxie = mine.Find("Label_pangxie").GetComponent<UILabel>();
			pangxie.text = playerProxy.MyInfo.PangXie.ToString();
			UILabel mineInfo = mine.Find("Label_info").GetComponent<UILabel>();
			string mineStr = GetStringInfo(bankerProxy.Bankers[PlayerSite.MySite]);
			mineInfo.text = string.IsNullOrEmpty(mineStr) ? "没事" : mineStr;

			Transform right = _bankInfo.Find("1");
			if (bankerProxy.Bankers.ContainsKey(PlayerSite.Right))
			{
				UILabel rightInfo = right.Find("Label_info").GetComponent<UILabel>();
				string rightStr = GetStringInfo(bankerProxy.Bankers[PlayerSite.Right]);
				rightInfo.text = string.IsNullOrEmpty(rightStr) ? "没事" : rightStr;
			}
			else
			{
				right.gameObject.SetActive(false);
			}

			Transform opposite = _bankInfo.Find("2");
			UILabel oppositeInfo = opposite.Find("Label_info").GetComponent<UILabel>();
			string oppositeStr = GetStringInfo(bankerProxy.Bankers[PlayerSite.Opposite]);
			oppositeInfo.text = string.IsNullOrEmpty(oppositeStr) ? "没事" : oppositeStr;

			Transform left = _bankInfo.Find("3");
			if (bankerProxy.Bankers.ContainsKey(PlayerSite.Left))
			{
				UILabel leftInfo = left.Find("Label_info").GetComponent<UILabel>();
				string leftStr = GetStringInfo(bankerProxy.Bankers[PlayerSite.Left]);
				leftInfo.text = string.IsNullOrEmpty(leftStr) ? "没事" : leftStr;
			}
			else
			{
				left.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Joins the four stats, skipping any equal to "0". For example Zuo "2", Pao "0", Ti "0",
		/// La "1" gives the Zuo tag then 2, followed by the La tag then 1, each part with a leading
		/// space.
		/// </summary>
		private string GetStringInfo(BankerInfo info){
			string str = string.Empty;
			if (!info.Zuo.Equals("0"))
			{
				str = str + " 座 " + info.Zuo;
			}
			if (!info.Pao.Equals("0"))
			{
				str = str + " 跑 " + info.Pao;
			}
			if (!info.Ti.Equals("0"))
			{
				str = str + " 提 " + info.Ti;
			}
			if (!info.La.Equals("0"))
			{
				str = str + " 拉 " + info.La;
			}
			return str;
		}

		/// <summary>
		/// Toggles press input on all four seat backgrounds together.
		/// </summary>
		public void CanClick(bool flag){
			_collider.Find("0/bg_info").GetComponent<BoxCollider>().enabled = flag;
			_collider.Find("1/bg_info").GetComponent<BoxCollider>().enabled = flag;
			_collider.Find("2/bg_info").GetComponent<BoxCollider>().enabled = flag;
			_collider.Find("3/bg_info").GetComponent<BoxCollider>().enabled = flag;
		}

		/// <summary>
		/// Turn highlight: shows the effect only under the child whose name matches the seat's
		/// integer and hides it on every other child.
		/// </summary>
		public void UpdateIndex(PlayerSite site){
			string name = ((int) site).ToString();
			foreach (Transform child in _deskInfo)
			{
				if (child.name.Equals(name))
				{
					child.Find("effect").gameObject.SetActive(true);
				}
				else
				{
					child.Find("effect").gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Clears turn highlights and the ready marker before hiding the view, so they do not carry
		/// over to the next show.
		/// </summary>
		public override void Hide(){
			if (_view != null && _deskInfo != null)
			{
				foreach (Transform child in _deskInfo)
				{
					child.Find("effect").gameObject.SetActive(false);
				}
				_deskInfo.Find("0/img_ting").gameObject.SetActive(false);
			}
			base.Hide();
		}

		public void StopUpdate(){
			foreach (Transform child in _deskInfo)
			{
				child.Find("effect").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Hides the banker panel, if it is open, and the ready marker.
		/// </summary>
		public void HideInfo(){
			if(_view == null){
				return;
			}
			if (_bankInfo.gameObject.activeInHierarchy)
			{
				_bankInfo.gameObject.SetActive(false);
			}
			_deskInfo.Find("0/img_ting").gameObject.SetActive(false);
		}

		/// <summary>
		/// The ready marker on the local seat mirrors the game proxy's IsRealTing flag.
		/// </summary>
		public void CanTing(){
			MahjongGameProxy gameProxy = GameFacade.Instance.RetrieveProxy ("MahjongGameProxy") as MahjongGameProxy;
			_deskInfo.Find("0/img_ting").gameObject.SetActive(gameProxy.IsRealTing);
		}

		public void HideInfo(PlayerSite site){
			if(_view == null){
				return;
			}
			_deskInfo.Find(((int) site).ToString()).gameObject.SetActive(false);
			_deskInfo.Find("0/img_ting").gameObject.SetActive(false);
		}

		/// <summary>
		/// Returns the first head-config line, with carriage returns removed, that ends in "0" when
		/// sex is 1 or in "1" otherwise. It checks that the last occurrence of the digit is the
		/// final character. If no line matches, it returns an empty string.
		/// </summary>
		private string SetHeadIcon(int sex){
			string result = string.Empty;
			HeadPortraitProxy headProxy = GameFacade.Instance.RetrieveProxy ("HeadPortraitProxy") as HeadPortraitProxy;
			List<string> config = headProxy.GetConfig();
			List<string> matches = new List<string>();
			for (int i = 0; i < config.Count; i++)
			{
				string line = config[i].Replace("\r", string.Empty);
				int pos = 0;
				if (sex == 1)
				{
					pos = line.LastIndexOf("0");
				}
				else
				{
					pos = line.LastIndexOf("1");
				}
				if (pos == line.Length - 1)
				{
					matches.Add(line);
				}
			}
			if (matches.Count > 0)
			{
				result = matches[0];
			}
			return result;
		}

		/// <summary>
		/// Tip anchor for a seat, found by child name; Transform.Find returns null when no child
		/// has that name.
		/// </summary>
		public Transform GetTipRoot(int seat){
			return _tip.Find(seat.ToString());
		}
	}
}
