/*
 * Runs the centre of the mahjong table: a rotated compass showing each seat's marker (a banker
 * variant for the dealer), a blinking marker for the seat whose turn it is, the desk background,
 * and the number label. Init maps seats to marker slots and starts one blink coroutine, and
 * UpdateIndex moves the blink. Two-player rooms use other starting numbers and hide the side
 * markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PeldaVio.Comm;

namespace GameHall{
	public class DeskView : ViewBase
	{

		private Transform _container;

		/// <summary>
		/// Marker slots in MJPOSITON order, so list index i is slot i in both lists.
		/// </summary>
		private List<Transform> _normal;
		private List<Transform> _banker;
		private TweenRotation _tr;

		/// <summary>
		/// Seat to the "space" child of that seat's active marker, normal or banker; UpdateState
		/// blinks these.
		/// </summary>
		private Dictionary<PlayerSite,Transform> _spaces;

		private UILabel _label;

		public string[]MJPOSITON = { "sourth", "east", "north", "west" };

		private bool _isStart;

		/// <summary>
		/// Seat whose marker blinks; Init sets it to the banker and UpdateIndex changes it.
		/// </summary>
		private PlayerSite _curSite = PlayerSite.Left; //当前出牌用户

		/// <summary>
		/// Set when UpdateState starts, so Init does not start a second blink coroutine.
		/// </summary>
		private bool _going;


		private UITexture[] backgroundTextures ;

		private UITexture deskTexture;

		private MahjongGameProxy _gProxy;

		/// <summary>
		/// When true, UpdateState leaves the sprites as they are.
		/// </summary>
		private bool _wantStop;

		private PlayerProxy _pPrpxy;

		public DeskView(UIAsset asset) : base(asset) {
		}
		
		protected override void InitView(){
			base.InitView();
			_container = _view.transform.Find("Container");
			_normal = new List<Transform>();
			NGUITools.SetActiveChildren(_container.Find("normal").gameObject , false);
			_banker = new List<Transform>();
			NGUITools.SetActiveChildren(_container.Find("banker").gameObject , false);
			foreach(string str in MJPOSITON){
				_normal.Add(_container.Find("normal/"+str));
				_banker.Add(_container.Find("banker/"+str));
			}

			_spaces = new Dictionary<PlayerSite, Transform>();

			_label = _view.transform.Find("bg_mid/Label").GetComponent<UILabel>();
			_label.gameObject.SetActive(false);
			deskTexture = _view.transform.Find("desk/desk").GetComponent<UITexture>();
			Transform bg = _view.transform.Find("desk/backgrounds");
			// Background textures come from children named desk1, desk2 and so on, stored at index
			// i for child desk(i+1).
			backgroundTextures = new UITexture[bg.childCount];
			for (int i = 0; i < bg.childCount; i++)
			{
				backgroundTextures[i] = bg.Find("desk"+(i+1)).GetComponent<UITexture>();
			}

			// PlayEffect later gets this component without a null check, so it is added here if
			// the label lacks it.
			RollNumber rnum = _label.transform.GetComponent<RollNumber>();

			if(rnum == null){
				rnum = _label.gameObject.AddComponent<RollNumber>();
			}

			_gProxy = GameFacade.Instance.RetrieveProxy ("MahjongGameProxy") as MahjongGameProxy;

			_pPrpxy = GameFacade.Instance.RetrieveProxy ("PlayerProxy") as PlayerProxy;
		}

		public void ShowUI(){
			if(_view == null)
			{
				return;
			}
			_view.SetActive(true);
			NGUITools.SetLayer(_view,8);


			_isStart = true;
			_wantStop = false;


			//初始化剩余牌长度
			GameRoom room = GameClient.GetCurGameRoom ();
			if (room != null) {
				if(room.site_count == 2){
					_label.text = "64";
					_label.gameObject.SetActive(true);
				}else{
					_label.text = "99";
					_label.gameObject.SetActive(true);
				}
			}

		}

		/// <summary>
		/// Room type 4 always uses background index 5; other rooms use room_grade as the index and
		/// keep the current texture when the grade is out of range.
		/// </summary>
		public void SetRoomInfo(GameRoom gameRoom)
		{
			if (gameRoom.room_Type == 4)
			{
				deskTexture.mainTexture = backgroundTextures[5].mainTexture;
			}
			else
			{
				if (gameRoom.room_grade < backgroundTextures.Length)
				{
					deskTexture.mainTexture = backgroundTextures[gameRoom.room_grade].mainTexture;
				}
			}
		}


		/// <summary>
		/// Rotates the compass so the local seat faces the viewer and maps each seat to a slot.
		/// Slot i holds seat (4 - index + i) % 4, and the banker is in slot (banker + index) % 4.
		/// For example, mySite 1 and banker 2 give ban 3, and slot 3 holds seat (4 - 1 + 3) % 4 =
		/// 2, the banker.
		/// </summary>
		public void Init(PlayerSite mySite,PlayerSite banker){

			int index = (int) mySite;
			_tr = _container.GetComponent<TweenRotation>();
			_tr.to = new Vector3(90,90*index,0);
			int ban = ((int) banker + index )%4;
			for (int i = 0; i < 4; i++)
			{
				PlayerSite site = (PlayerSite)((4 - index + i) % 4);
				_normal[i].gameObject.SetActive(true);
				_banker[i].gameObject.SetActive(false);
				if (ban == i)
				{
					_normal[i].gameObject.SetActive(false);
					_banker[i].gameObject.SetActive(true);
					if (_spaces.ContainsKey(site))
					{
						_spaces[site] = _banker[i].Find("space");

	
					}
					else
					{
						_spaces.Add(site, _banker[i].Find("space"));
					}
					_curSite = site;
				}
				else if(_spaces.ContainsKey(site))
				{
					_spaces[site] = _normal[i].Find("space");
				}
				else
				{
					_spaces.Add(site, _normal[i].Find("space"));
				}
			}
			_tr.Play();
			// Markers are buttons used only for their sprites; disabling the button keeps it from
			// overriding the sprite set by UpdateState.
			foreach (PlayerSite ps in _spaces.Keys)
			{
				UIButton btn = _spaces[ps].GetComponent<UIButton>();
				btn.enabled = false;
				UISprite spr = _spaces[ps].GetComponent<UISprite>();
				spr.spriteName = btn.normalSprite; 
			}
			if (!_going)
			{
				Main.instance.StartCoroutine(UpdateState());
			}

			//双人玩法隐藏掉另一边的牌
			if(_pPrpxy.Players.Count == 2){

				// Two players: hides the slots on either side of the local one, for example slots
				// 3 and 1 when index is 0.
				int left = (index + 3)%4;
				int right = (index + 1)%4;
				_normal[left].gameObject.SetActive(false);
				_normal[right].gameObject.SetActive(false);
			}
		}

		public void UpdateIndex(PlayerSite pSite){
			_wantStop = false;
			_curSite = pSite;
		}

		/// <summary>
		/// While the label still shows the starting text and the count is at its starting value (37
		/// for two players, 83 otherwise), the label is left alone. Any other case writes the
		/// current count, so a count of 36 shows "36".
		/// </summary>
		public void UpdateLabel(){
			if(_pPrpxy.Players.Count == 2){
				if(!_label.text.Equals("64") || _gProxy.Count != 37){
					_label.gameObject.SetActive(true);
					_label.text = _gProxy.Count + "";
				}
			}else{
				if(!_label.text.Equals("99") || _gProxy.Count != 83){
					_label.gameObject.SetActive(true);
					_label.text = _gProxy.Count + "";
				}
			}
		}

		/// <summary>
		/// Every 0.5 s the current seat's sprite swaps between the disabled and normal sprite, and
		/// every other seat is reset to normal. It runs while _isStart is true and stops once the
		/// view is gone.
		/// </summary>
		IEnumerator UpdateState(){
			_going = true;
			while(_isStart){
				if(_view == null){
					yield break;
				}
				foreach (PlayerSite ps in _spaces.Keys)
				{
					if(!_wantStop){
						UIButton btn = _spaces[ps].GetComponent<UIButton>();
						UISprite spr = _spaces[ps].GetComponent<UISprite>();
						if (ps == _curSite)
						{
							spr.spriteName = spr.spriteName.Equals(btn.disabledSprite) ? btn.normalSprite  : btn.disabledSprite; 
						}
						else
						{
							spr.spriteName = btn.normalSprite; 
						}
					}
				}
				yield return new WaitForSeconds (0.5f);
			}
		}

		/// <summary>
		/// Hides every marker in both lists; flag also sets whether the blink is frozen.
		/// </summary>
		public void SetEffect(bool flag)
		{
			_wantStop = flag;
			for (int i = 0; i < 4; i++)
			{
				_normal[i].gameObject.SetActive(false);
				_banker[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sets up the RollNumber on the label, 1.2 s long with start and offset values that depend
		/// on the player count, then starts it.
		/// </summary>
		public void PlayEffect()
		{
			if(_label != null){
				RollNumber rnum = _label.transform.GetComponent<RollNumber>();
				rnum.time = 1.2f;
				if(_pPrpxy.Players.Count == 2){
					rnum.cur = 37;
					rnum.offset = -27;
				}else{
					rnum.cur = 83;
					rnum.offset = -16;
				}

				rnum.Init();
				rnum.Play();
			}
		}
	}
}
