/*
 * Builds and drives the three-seat card table scene. InitView looks up every seat object under the
 * anchor transforms and stores them in parallel arrays, with index 0 for the local player under
 * the PC left-bottom anchor, 1 under right-top and 2 under left-top. The public setters then take
 * DeskInfo or HeroInfo values from outside and toggle icons, labels, character animations and a
 * kick sequence that is chained through coroutines started on Main.instance. Every array is filled
 * only in InitView, so it has to run before any setter is called. Room and match data are read
 * from GameClient and PlayerProxy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameHall;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;

namespace DdzBar
{
	/// <summary>
	/// View for one table; seat indices 0..2 index every three-element array below.
	/// </summary>
	public class DdzDeskView : ViewBase
	{
		#region	界面定义
		/// <summary>
		/// The "ddz" child of each seat's man, whose legacy Animation component PlayHeroAnmi plays
		/// clips on.
		/// </summary>
		private GameObject[] manArm = new GameObject[3];
		/// <summary>
		/// The Plane01 object under each character's left-hand bone; PlayHeroAnmi shows or hides it
		/// depending on the clip.
		/// </summary>
		private GameObject[] lefthandcard = new GameObject[3];
		private GameObject[] _man = new GameObject[3];//地主农民动画
		private GameObject[] _dizhuIcon = new GameObject[3];
		private GameObject[] _chuaiIcon = new GameObject[3];
		private GameObject[] _zuodian = new GameObject[3];
		private GameObject[] _username = new GameObject[3];
		/// <summary>
		/// Two labels only: [0] sits under the right-top anchor and [1] under the left-top one;
		/// SetPokerNum uses Nsite directly as the index into this array.
		/// </summary>
		private UILabel[] _pokernum = new UILabel[2];
		private GameObject _myGold;
		private GameObject _mypangxie;
		private GameObject _tipsMymoneyInfo;
		private GameObject _champininfo;
		private GameObject _btnInterting;
		private UITexture _bg;
		private Transform _anchorlb;
		private Transform anchorlbPc;
		private Transform _anchorleftbottom;
		private Transform _anchorrt;
		private Transform _anchorlt;
		private Transform _anchorrb;
		private Transform _anchorcenter;
		private GameObject _shine;
		private GameObject _myShine;
		private GameObject _myHead;
		/// <summary>
		/// Per-seat parents that the single shared _shine object is moved under by SetShineActive.
		/// </summary>
		private Transform[] _shinePatent = new Transform[3];
		public GameObject _changeEffect;
		private Transform[] _chair = new Transform[3];
		public GameObject[] _head = new GameObject[3];
		private GameObject[] _headAnimitation = new GameObject[3];
		/// <summary>
		/// [0] is the kick sprite that gets tweened and [1] is the smoke particle shown where the
		/// kick lands.
		/// </summary>
		private GameObject[] _chuaiAnmition = new GameObject[2];
		/// <summary>
		/// [0] is under right-top and [1] under left-top; ShowBaoJingDeng maps seat 1 to [0] and
		/// seat 2 to [1].
		/// </summary>
		private GameObject[] _baojingdeng = new GameObject[2];
		private GameObject[] _stone = new GameObject[3];
		/// <summary>
		/// Clip names indexed by NAnmitype; index 0 is also the fallback and the clip that
		/// CheckIsPlayFinsh returns to.
		/// </summary>
		private string[] sAnmi = { "idle", "chipai", "chupai", "daiji", "shengli", "shibai", "bianshen" };
		/// <summary>
		/// Invoked by Onpress after the insert button's tween finishes; with no subscriber the call
		/// throws.
		/// </summary>
		public event System.Action function;
		private PlayerProxy proxy;
		#endregion
		/// <summary>
		/// 界面初始化
		/// </summary>
		/// <param name="asset"></param>
		public DdzDeskView(UIAsset asset) : base(asset)
		{
			// Fetched once here and used later by InitView and OnPressMyHead; UpdateMyCrab fetches
			// it again instead.
			proxy=GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
		}
		
		protected override void	InitView()
		{
			base.InitView();
			UIRoot _rootroot=_view.GetComponent<UIRoot>();
			// Scales the root height so the width always maps to 1138 units; for example,
			// 1920x1080 gives 1138/1920*1080 = 640.125, which is truncated to 640.
			_rootroot.manualHeight=(int)(1138f/Screen.width *Screen.height);
				
			_anchorlb = _view.transform.Find("anchorlb");
			_anchorrt = _view.transform.Find("anchorrt");
			_anchorlt = _view.transform.Find("anchorlt");
			_anchorrb = _view.transform.Find("anchorrb");
			_anchorcenter = _view.transform.Find("anchorCenter");
			// The plain left-bottom anchor stays hidden, and the PC variant becomes
			// _anchorleftbottom, so every seat-0 lookup below goes through anchorlbpc.
			_anchorlb.gameObject.SetActive(false);
			anchorlbPc = _view.transform.Find("anchorlbpc");
			anchorlbPc.gameObject.SetActive(false);
			_anchorleftbottom = anchorlbPc;
			anchorlbPc.gameObject.SetActive(true);
			_man[0] = _anchorleftbottom.Find("chair/man").gameObject;
			_man[1] = _anchorrt.Find("chair/man").gameObject;
			_man[2] = _anchorlt.Find("chair/man").gameObject;
			_chair[0] = _anchorleftbottom.Find("chair");
			_chair[1] = _anchorrt.Find("chair");
			_chair[2] = _anchorlt.Find("chair");
			_head[0] = _anchorleftbottom.Find("chair/man/headobj/head").gameObject;
			_head[1] = _anchorrt.Find("chair/man/headobj/head").gameObject;
			_head[2] = _anchorlt.Find("chair/man/headobj/head").gameObject;
			_headAnimitation[0] = _anchorleftbottom.Find("chair/man/headobj").gameObject;
			_headAnimitation[1] = _anchorrt.Find("chair/man/headobj").gameObject;
			_headAnimitation[2] = _anchorlt.Find("chair/man/headobj").gameObject;
			foreach(GameObject obj in _head)
			{
				// All head Animators start disabled; ChangeEffect enables the one for the seat
				// that changes.
				obj.GetComponent<Animator>().enabled = false;
			}
			// One three-value array per seat is handed to that seat's HeadAnimation in the loop
			// below.
			float[] vector0={0f,0f,30f};
			float[] vector1 = {0f,-30f,0f};
			float[] vector2 = {0f,-30f,30f};
			object[] array={vector0,vector1,vector2};
			for(int ipos=0; ipos<3; ++ipos)
			{
				JinHuaBar.HeadAnimation ha= _head[ipos].AddComponent<JinHuaBar.HeadAnimation>();
				ha.Init(ipos,_head[ipos],(float[])array[ipos]);
			}
			// Only the local player's character is visible at start; the other two are turned on
			// through SetManActive.
			for(int ipos=0; ipos<_man.Length; ++ipos)
			{
				if(ipos==0)
				{
					_man[ipos].SetActive(true);
				}
				else
				{
					_man[ipos].SetActive(false);
				}
			}
			manArm[0] = _anchorleftbottom.Find("chair/man/ddz").gameObject;
			manArm[1] = _anchorrt.Find("chair/man/ddz").gameObject;
			manArm[2] = _anchorlt.Find("chair/man/ddz").gameObject;
			
			lefthandcard[0]=manArm[0].transform.Find("Dummy01/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Plane01/").gameObject;
			lefthandcard[1]=manArm[1].transform.Find("Dummy01/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Plane01/").gameObject;
			lefthandcard[2]=manArm[2].transform.Find("Dummy01/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Plane01/").gameObject;

			
			_dizhuIcon[0] = _anchorleftbottom.Find("dizhupan/dizhu").gameObject;
			_dizhuIcon[1] = _anchorrt.Find("dizhupan/dizhu").gameObject;
			_dizhuIcon[2] = _anchorlt.Find("dizhupan/dizhu").gameObject;
			
			foreach(GameObject dizhu in _dizhuIcon)
			{
				dizhu.SetActive(false);
			}
			
			_chuaiIcon[0] = _anchorleftbottom.Find("chuai").gameObject;
			_chuaiIcon[1] = _anchorrt.Find("chuai").gameObject;
			_chuaiIcon[2] = _anchorlt.Find("chuai").gameObject;
			
			foreach(GameObject chuai in _chuaiIcon)
			{
				chuai.SetActive(false);
			}
			
			// Both remaining-card labels start empty, which is also what SetPokerNum writes for a
			// count of -1.
			_pokernum[0] = _anchorrt.Find("pokernum/Label").GetComponent<UILabel>();
			_pokernum[1] = _anchorlt.Find("pokernum/Label").GetComponent<UILabel>();
			
			foreach(UILabel num in _pokernum)
			{
				num.text = string.Empty;
			}
			
			
			_zuodian[0] = _anchorleftbottom.Find("chair").gameObject;
			_zuodian[1] = _anchorrt.Find("chair").gameObject;
			_zuodian[2] = _anchorlt.Find("chair").gameObject;
			_stone[0]= _anchorleftbottom.Find("chair/stone").gameObject;
			_stone[1]= _anchorrt.Find("chair/stone").gameObject;
			_stone[2]= _anchorlt.Find("chair/stone").gameObject;
			foreach(GameObject stone in _stone)
			{
				stone.SetActive(false);
			}
			
			_username[0] = _anchorleftbottom.Find("name").gameObject;
			_username[1] = _anchorrt.Find("name").gameObject;
			_username[2] = _anchorlt.Find("name").gameObject;
			
			// All names are cleared, then only seat 0 is filled from the player's own nick; the
			// other seats wait for SetUsername.
			foreach(GameObject name in _username)
			{
				name.GetComponent<UILabel>().text = string.Empty;
			}
			_username[0].GetComponent<UILabel>().text = proxy.MyInfo.Nick;
			_tipsMymoneyInfo=_anchorleftbottom.transform.Find("tips").gameObject;
			_tipsMymoneyInfo.SetActive(false);
			//champininfo 比赛场 left bottom 
			_champininfo=_anchorleftbottom.transform.Find("champininfo").gameObject;
			_champininfo.SetActive(false);
			_myGold = _anchorleftbottom.Find("gold/Label").gameObject;
			_myGold.transform.parent.gameObject.SetActive(false);
			_mypangxie = _anchorleftbottom.Find("pangxie/Label").gameObject;
			_mypangxie.transform.parent.gameObject.SetActive(false);
			_myHead=_anchorleftbottom.transform.Find("chair/man/headobj/head").gameObject;
			// Any exception while reading room or match data is swallowed here, so the button,
			// shine and effect setup after the block still runs.
			try{
				GameRoom cur=GameClient.GetCurGameRoom();
				if(cur!=null){
					// A championship room shows match name, score and rank and makes the head
					// pressable; any other room shows the room name plus the crab and gold panels
					// with current values.
					if(cur.room_Type==(int)GameRoomType.Championship)
					{
						// Removing before adding keeps exactly one subscription even if InitView
						// runs more than once.
						UIEventListener.Get(_myHead).onPress -= OnPressMyHead;
						UIEventListener.Get(_myHead).onPress += OnPressMyHead;
						MatchRoom currMatchRoom=XDataMessage.m_GameClient.curMatchRoom;
						if(currMatchRoom!=null){
							// Unlike UpdateMyChampinShipInfo this branch does not check the match
							// object or ranking for null; a null lands in the catch below and the
							// remaining match labels stay as they were.
							ChampMatchObj currMatchInfo=currMatchRoom.GetCurChampMatchObj();
							ChampMatch_Ranking rank=currMatchInfo.champmatch_Ranking;
							_champininfo.SetActive(true);
							_anchorrb.Find("scenelevel").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250087",currMatchInfo.match_name);
							_champininfo.transform.Find("myscore").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250078",rank.my_score.ToString());
							_champininfo.transform.Find("myrank").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250079",rank.my_ranking.ToString(),rank.live_count.ToString());
							_champininfo.transform.Find("basescore").gameObject.SetActive(false);
						}
					} else {
						_anchorrb.Find("scenelevel").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250087",cur.room_name);
						Debug.Log("2222222222222222:::"+TextManager.Instance.GetByID("250087",cur.room_name));
						_mypangxie.transform.parent.gameObject.SetActive(true);
						_myGold.transform.parent.gameObject.SetActive(true);
						_mypangxie.GetComponent<UILabel>().text =proxy.MyInfo.PangXie.ToString();
						_myGold.GetComponent<UILabel>().text = GameClient.GetMyCurMoney().ToString();
					}
				}
			} catch {
			
			}
			
			_btnInterting = _anchorleftbottom.Find("btninsterting").gameObject;
			ButtonEvent custombutton = ButtonEvent.Get(_btnInterting);
			// Onpress runs only after the button's tween has played, not on the raw press.
			custombutton.SetPlayTweenFinishCallBack(Onpress);
			custombutton.IsPressTruePlaySound = false;
			_shine = _view.transform.Find("shineAnimition").gameObject;
			_myShine = _anchorleftbottom.Find("myshine").gameObject;
			_myShine.SetActive(false);
			_shinePatent[0] = _anchorleftbottom.Find("chair/shine");
			_shinePatent[1] = _anchorrt.Find("chair/shine");
			_shinePatent[2] = _anchorlt.Find("chair/shine");
			_changeEffect = _view.transform.Find("change_effect").gameObject;
			
			_chuaiAnmition[0] = _anchorcenter.Find("chuaianmi").gameObject;
			_chuaiAnmition[1] = _anchorcenter.Find("SmokeGrey").gameObject;
			_chuaiAnmition[0].SetActive(false);
			_chuaiAnmition[1].SetActive(false);
			
			_baojingdeng[0] = _anchorrt.Find("jingdeng/jingao").gameObject;
			_baojingdeng[1] = _anchorlt.Find("jingdeng/jingao").gameObject;
			
			// The panel is switched off and on, the same toggle trick ChangeEffect uses on a head
			// to refresh what NGUI draws.
			_view.GetComponent<UIPanel>().enabled = false;
			_view.GetComponent<UIPanel>().enabled = true;
			
			// Registers this view with the DdzChangeHeroScript singleton, which ChangeEffect and
			// SetHeroHeroNoAnmation later call into.
			GameHall.DdzChangeHeroScript.Instance.Set(this);
		}
		/// <summary>
		/// Repeats the championship branch of InitView with a null check at every step and also
		/// hides the crab and gold panels; it does nothing outside a championship room or when any
		/// piece of match data is missing.
		/// </summary>
		public void UpdateMyChampinShipInfo(){
			GameRoom cur=GameClient.GetCurGameRoom();
			if(cur!=null){
				if(cur.room_Type==(int)GameRoomType.Championship)
				{
					MatchRoom currMatchRoom=XDataMessage.m_GameClient.curMatchRoom;
					if(currMatchRoom==null){
						return ;
					}
					ChampMatchObj currMatchInfo=currMatchRoom.GetCurChampMatchObj();
					if(currMatchInfo==null){
						return ;
					}
					ChampMatch_Ranking rank=currMatchInfo.champmatch_Ranking;
					if(rank==null){
						return ;
					}
					_champininfo.SetActive(true);
					_anchorrb.Find("scenelevel").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250087",currMatchInfo.match_name);
					_champininfo.transform.Find("myscore").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250078",rank.my_score.ToString());
					_champininfo.transform.Find("myrank").GetComponent<UILabel>().text=TextManager.Instance.GetByID("250079",rank.my_ranking.ToString(),rank.live_count.ToString());
					_champininfo.transform.Find("basescore").gameObject.SetActive(false);
					_mypangxie.transform.parent.gameObject.SetActive(false);
					_myGold.transform.parent.gameObject.SetActive(false);
				}
			}
		}
		/// <summary>
		/// The tips panel is visible only while the head is held down, and both counts are re-read
		/// from PlayerProxy on each press and release.
		/// </summary>
		private void OnPressMyHead(GameObject go,bool pressed)
		{
			_tipsMymoneyInfo.SetActive(pressed);
			_tipsMymoneyInfo.transform.Find("bean/beanCount").GetComponent<UILabel>().text=proxy.MyInfo.MyBean.ToString();
			_tipsMymoneyInfo.transform.Find("crab/crabCount").GetComponent<UILabel>().text=proxy.MyInfo.PangXie.ToString();
		}
		
		
		public Transform GetSceneTransform()
		{
			// Returns null when the view has not been created.
			if(_view != null)
			{
				return _view.transform;
			}
			return null;
		}
		
		/// <summary>
		/// Only index 2 turns the stones and the right-top and left-top huabian on; any other value
		/// hides them. The left-bottom chair has no huabian toggled here.
		/// </summary>
		public void ShowDeskHuabian(int index)
		{
			bool active = false;
			if(index == 2)
			{
				active = true;
			}
			else
			{
				active = false;
			}
			foreach(GameObject stone in _stone)
			{
				stone.SetActive(active);
			}
			_anchorrt.Find("chair/huabian").gameObject.SetActive(active);
			_anchorlt.Find("chair/huabian").gameObject.SetActive(active);
		}
		
		
		/// <summary>
		/// Chooses the cushion sprite for all three chairs: championship rooms use the 03 sprite,
		/// room ids up to DDZ_ROOM_BELOW use 01, and higher ids use 02. MakePixelPerfect resizes
		/// each sprite to its native size. A null room leaves the chairs unchanged.
		/// </summary>
		public void UpdateZuodian(GameRoom groom)
		{
			if(groom!=null){
				if(groom.room_Type==(int)GameRoomType.Championship)
				{
					foreach(Transform tran in _chair)
					{
						tran.GetComponent<UISprite>().spriteName = "坐垫-03";
						tran.GetComponent<UISprite>().MakePixelPerfect();
					}
				}else {
					int roomid=groom.room_id;
					if(roomid<=(int)DDZRoomid.DDZ_ROOM_BELOW)
					{
						foreach(Transform tran in _chair)
						{
							tran.GetComponent<UISprite>().spriteName = "坐垫-01";
							tran.GetComponent<UISprite>().MakePixelPerfect();
						}
					}
					else
					{
						foreach(Transform tran in _chair)
						{
							tran.GetComponent<UISprite>().spriteName = "坐垫-02";
							tran.GetComponent<UISprite>().MakePixelPerfect();
						}
					}
				}
			}
		}
		
		
		private void Onpress()
		{			
			function();
			// After the handlers run, table messages are delayed by 0.22 seconds.
			TableMessageEvent.SetMessageDelayTime(0.22f);
		}
		
		public void SetManActive(DeskInfo dinfo)
		{
			// Seats outside 0..2 are ignored here and in the other DeskInfo setters that have the
			// same check.
			if(dinfo.Nsite < 0 || dinfo.Nsite > 2)
			{
				return ;
			}
			
			_man[dinfo.Nsite].SetActive(dinfo.Acticve);
		}
		
		
		/// <summary>
		/// All three icons are hidden first, then the icon for the landlord seat is turned on.
		/// </summary>
		public void SetDizhuIconActive(DeskInfo dinfo)
		{
			// The proxy is fetched before the range check, on every call.
			DdzDeskProxy gAmeProxy = GameFacade.Instance.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;
			if(dinfo.Nsite < 0 || dinfo.Nsite > 2)
			{
				return ;
			}
			SetAllDizhuIconHide();
			// When Acticve is false or the seat is not NDizhuSite, the call leaves every icon
			// hidden.
			if(dinfo.Nsite == gAmeProxy.NDizhuSite && dinfo.Acticve)
			{
				_dizhuIcon[dinfo.Nsite].SetActive(true);
			}
		}
		
		public void SetAllDizhuIconHide()
		{
			for(int i = 0; i < 3 ; i ++)
			{
				_dizhuIcon[i].SetActive(false);
			}
		}

		public void SetChuaiIconActive(DeskInfo dinfo)
		{
			if(dinfo.Nsite < 0 || dinfo.Nsite > 2)
			{
				return ;
			}
			_chuaiIcon[dinfo.Nsite].SetActive(dinfo.Acticve);
			// The sprite is chosen even when the icon is being hidden; any ChuaiType other than
			// Chuai gets the second sprite.
			if(dinfo.ChuaiType == ChuaiTye.Chuai)
			{
				_chuaiIcon[dinfo.Nsite].GetComponent<UISprite>().spriteName = "踹";
			}
			else
			{
				_chuaiIcon[dinfo.Nsite].GetComponent<UISprite>().spriteName = "反踹";
			}

		}
		
		public void SetAllChuaiOrFanChuaiIconHide()
		{
			foreach(GameObject chuai in _chuaiIcon)
			{
				chuai.SetActive(false);
			}
		}
		
		public void SetShineActive(DeskInfo dinfo)
		{
			if(dinfo.Nsite < 0 || dinfo.Nsite > 2)
			{
				return ;
			}
			// One shared object serves seats 1 and 2: it is moved under that seat's anchor and
			// zeroed there. Seat 0 uses _myShine instead, and the shared object is hidden.
			GameObject obj = _shine;
			obj.SetActive(dinfo.Acticve);
			obj.transform.parent = _shinePatent[dinfo.Nsite];
			obj.transform.localPosition = Vector3.zero;
			if(dinfo.Nsite==0){
				_myShine.SetActive(dinfo.Acticve);
				obj.SetActive(false);
			} else {
				_myShine.SetActive(false);
			}
		}
		
		
		public void SetPokerNum(DeskInfo dinfo)
		{
			if(dinfo.Nsite < 0 || dinfo.Nsite > 1)
			{
				return ;
			}
			// A count of -1 blanks the label instead of showing a number.
			if( dinfo.Pokernum == -1)
			{
				_pokernum[dinfo.Nsite].text = string.Empty;
			}
			else
			{
				_pokernum[dinfo.Nsite].text = dinfo.Pokernum.ToString();
			}
		}
		
		
		public void SetUsername(DeskInfo dinfo)
		{
			if(dinfo.Nsite < 0 || dinfo.Nsite > 2)
			{
				return ;
			}
			_username[dinfo.Nsite].GetComponent<UILabel>().text = dinfo.Username;
		}
		
		public void SetMyGold(string gold)
		{
			_myGold.GetComponent<UILabel>().text = gold;
		}
		
		public void SetMyPangxie(string pangxie)
		{
			_mypangxie.GetComponent<UILabel>().text = pangxie;
		}
		
		public void PlayHeroAnmi(DeskInfo dinfo)
		{
			
			// Types above 6 fall back to 0 and write that back into dinfo; for example, 9 plays
			// "idle". Nsite is not range-checked in this method.
			if(dinfo.NAnmitype > 6)
			{
				dinfo.NAnmitype = 0;
			}
			manArm[dinfo.Nsite].GetComponent<Animation>().Play(sAnmi[dinfo.NAnmitype]);
			// Only type 3 loops; every other clip plays once.
			if(dinfo.NAnmitype == 3)
			{
				manArm[dinfo.Nsite].GetComponent<Animation>().wrapMode = WrapMode.Loop;
			}
			else
			{
				manArm[dinfo.Nsite].GetComponent<Animation>().wrapMode = WrapMode.Once;
			}
			// The card in the left hand is hidden for idle and for the two end-of-round clips (4
			// and 5), and shown for every other clip.
			if(dinfo.NAnmitype == 0 || dinfo.NAnmitype == 4 || dinfo.NAnmitype == 5)
			{
				lefthandcard[dinfo.Nsite].SetActive(false);
			}
			else
			{
				lefthandcard[dinfo.Nsite].SetActive(true);
			}
			if(dinfo.NAnmitype == 2)
			{
				// The "chupai" clip is slowed to half speed whenever it is started here.
				manArm[dinfo.Nsite].GetComponent<Animation>()["chupai"].speed = 0.5f;
			}
			// The two end-of-round clips do not loop, so a coroutine returns the character to idle
			// after they finish.
			if(dinfo.NAnmitype == 4 || dinfo.NAnmitype == 5)
			{
				Main.instance.StartCoroutine(CheckIsPlayFinsh(dinfo));
			}

		}
		
		/// <summary>
		/// Waits for the length of the component's default clip (Animation.clip) and then plays
		/// idle. If reading that length throws, dt stays 0 and idle follows without a real wait;
		/// errors on replay are swallowed.
		/// </summary>
		private IEnumerator CheckIsPlayFinsh(DeskInfo dinfo)
		{
			float dt =0f;
			try{
				dt=manArm[dinfo.Nsite].GetComponent<Animation>().clip.length;
			}catch{
				
			}
			yield return new WaitForSeconds(dt);
			try{
				manArm[dinfo.Nsite].GetComponent<Animation>().Play(sAnmi[0]);
			}catch{
				
			}
		}
		
	
		/// <summary>
		/// Moves the shared change effect under the given seat's head and resets its local
		/// transform, swaps the head sprites, then restarts the head's Animator before handing the
		/// seat to DdzChangeHeroScript. The site is not range-checked.
		/// </summary>
		public void ChangeEffect(int site)
		{
			GameObject obj = _changeEffect;
			obj.SetActive(true);
			obj.transform.parent=(_head[site].transform);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
			_head[site].GetComponent<UISprite>().spriteName = "ddz-512";
			_head[site].transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nomin_shine";
			_head[site].gameObject.SetActive(false);//强制更新UI renderQueue
			_head[site].gameObject.SetActive(true);
			// Disabling and re-enabling the Animator makes it start again from its default state.
			_head[site].GetComponent<Animator>().enabled = false;
			_head[site].GetComponent<Animator>().enabled = true;
			GameHall.DdzChangeHeroScript.Instance.StartWaitheadScale(site);
			
		}
		
		/// <summary>
		/// Stops the pending head-scale wait and gives the chosen seat the 513 sprite while the
		/// others get 512. A site outside 0..2 leaves all three with 512. The inner sprite's alpha
		/// of 0.01 keeps it close to invisible without fully deactivating it.
		/// </summary>
		public void SetHeroHeroNoAnmation(int site)
		{
			if(_view == null)
			{
				return ;
			}
			GameHall.DdzChangeHeroScript.Instance.StopWaitheadScale();
			for(int i = 0; i < 3; i ++)
			{
				if(i == site)
				{
					_head[i].GetComponent<UISprite>().spriteName = "ddz-513";
				}
				else
				{
					_head[i].GetComponent<UISprite>().spriteName = "ddz-512";
				}

				_head[i].transform.Find("Sprite").GetComponent<UISprite>().alpha = 0.01f;
				
				_head[i].GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		
		/// <summary>
		/// Resets one seat's head to the 512 sprite at native size; the site is not range-checked.
		/// </summary>
		public void SetNongminHead(int site)
		{
			if(_view == null)
			{
				return ;
			}

			_head[site].GetComponent<UISprite>().spriteName = "ddz-512";
			_head[site].GetComponent<UISprite>().MakePixelPerfect();
		}
		
		public void PlayLookAnimation(HeroInfo hinfo)
		{
			if(_view == null)
			{
				return ;
			}
			// Uses the HeadAnimation component that InitView added to each head, turning it toward
			// Targetsite.
			_head[hinfo.Nsite].GetComponent<JinHuaBar.HeadAnimation>().Play(hinfo.Targetsite);
		}
		public void PlayHeroYaotou(HeroInfo hinfo)
		{
			// The head-shake clip plays only when Active is set; an inactive HeroInfo changes
			// nothing.
			if(hinfo.Active)
			{
				_headAnimitation[hinfo.Nsite].GetComponent<Animation>().Play("head_no");
			}
		}

		/// <summary>
		/// Plays the target's head reaction and then the character's transform clip through
		/// PlayHeroAnmi; any exception is swallowed.
		/// </summary>
		private void PlayHeroInChuai(int target)
		{
			if(target < 0 || target >2)
			{
				return ;
			}
			try{
				_headAnimitation[target].GetComponent<Animation>().Play("head_chuai");
				PlayHeroAnmi(new DeskInfo(target, AnmiName.bianshen));
			}catch{
				
			}
		}
		/// <summary>
		/// Returns three vectors for a kick from seat nSouse to seat target: the start local
		/// position, the end local position and the rotation target. The iPhone4 table and the
		/// default table hold the same values. A source equal to the target, or any pair outside
		/// 0..2, yields an empty list.
		/// </summary>
		private List<Vector3> UpdateTransformbyScreen(int nSouse,int target)
		{
			List<Vector3> list = new List<Vector3>();
			if(Entry.MobileType==MobileType.iPhone5_android)
			{
				if(nSouse == 0 && target == 1)
				{
					list.Add( new Vector3(-330,54,0));
					list.Add(new Vector3(415,187,0));
					list.Add(new Vector3(0,-180,-80));
				}
				else if(nSouse == 0 && target == 2)
				{
					list.Add(new Vector3(0,-3,0));
					list.Add(new Vector3(-418,179,0));
					list.Add(new Vector3(0,0,-80));
				}
				else if(nSouse == 1 && target == 0)
				{
					list.Add(new Vector3(341,157,0));
					list.Add(new Vector3(-398,8,0));
					list.Add(new Vector3(0,0,-30));
				}
				else if(nSouse == 1 && target == 2)
				{
					list.Add(new Vector3(321,200,0));
					list.Add(new Vector3(-387,190,0));	
					list.Add(new Vector3(0,0,-42));
				}
				else if(nSouse == 2 && target == 0)
				{
					list.Add(new Vector3(-315,160,0));
					list.Add(new Vector3(-37,-16,0));
					list.Add(new Vector3(0,-180,0));					
				}
				else if(nSouse == 2 && target == 1)
				{
					list.Add(new Vector3(-315,190,0));
					list.Add(new Vector3(375,213,0));
					list.Add(new Vector3(0,-180,-42));	
				}
			}else if(Entry.MobileType==MobileType.iPhone4)
			{
				if(nSouse == 0 && target == 1)
				{
					list.Add( new Vector3(-236,42,0));
					list.Add(new Vector3(333,187,0));
					list.Add(new Vector3(0,-180,-80));
				}
				else if(nSouse == 0 && target == 2)
				{
					list.Add(new Vector3(0,0,0));
					list.Add(new Vector3(-323,185,0));
					list.Add(new Vector3(0,0,-80));
				}
				else if(nSouse == 1 && target == 0)
				{
					list.Add(new Vector3(245,165,0));
					list.Add(new Vector3(-318,8,0));
					list.Add(new Vector3(0,0,-25));
				}
				else if(nSouse == 1 && target == 2)
				{
					list.Add(new Vector3(230,197,0));
					list.Add(new Vector3(-314,230,0));	
					list.Add(new Vector3(0,0,-41));
				}
				else if(nSouse == 2 && target == 0)
				{
					list.Add(new Vector3(-234,167,0));
					list.Add(new Vector3(0,-19,0));
					list.Add(new Vector3(0,-180,0));					
				}
				else if(nSouse == 2 && target == 1)
				{
					list.Add(new Vector3(-224,217,0));
					list.Add(new Vector3(311,227,0));
					list.Add(new Vector3(0,-180,-50));	
				}
			} else {
				if(nSouse == 0 && target == 1)
				{
					list.Add( new Vector3(-236,42,0));
					list.Add(new Vector3(333,187,0));
					list.Add(new Vector3(0,-180,-80));
				}
				else if(nSouse == 0 && target == 2)
				{
					list.Add(new Vector3(0,0,0));
					list.Add(new Vector3(-323,185,0));
					list.Add(new Vector3(0,0,-80));
				}
				else if(nSouse == 1 && target == 0)
				{
					list.Add(new Vector3(245,165,0));
					list.Add(new Vector3(-318,8,0));
					list.Add(new Vector3(0,0,-25));
				}
				else if(nSouse == 1 && target == 2)
				{
					list.Add(new Vector3(230,197,0));
					list.Add(new Vector3(-314,230,0));	
					list.Add(new Vector3(0,0,-41));
				}
				else if(nSouse == 2 && target == 0)
				{
					list.Add(new Vector3(-234,167,0));
					list.Add(new Vector3(0,-19,0));
					list.Add(new Vector3(0,-180,0));					
				}
				else if(nSouse == 2 && target == 1)
				{
					list.Add(new Vector3(-224,217,0));
					list.Add(new Vector3(311,227,0));
					list.Add(new Vector3(0,-180,-50));	
				}
			}
			return list;
		}
		/// <summary>
		/// Kicks from Nsite to Targetsite. Any tweens left from an earlier kick are removed and
		/// fresh ones are added, so repeated kicks do not stack. Timing: scale 0.5 to 1 over 0.2 s,
		/// a 0.05 s fade-in and rotation, and a 0.15 s move after a 0.2 s delay. The move therefore
		/// ends at 0.35 s, which is exactly when ChuaiFinish fires. Every exception is swallowed.
		/// </summary>
		public void ChuaiDizhuAnmition(HeroInfo hinfo)
		{
			try
			{
				int nSouse = hinfo.Nsite;
				int target = hinfo.Targetsite;
				if(nSouse < 0 || nSouse > 2 || target < 0 || target > 2)
				{
					return ;
				}
				_chuaiAnmition[0].SetActive(true);
				
				_chuaiAnmition[0].transform.Rotate(0,0,0);
				List<Vector3> list = UpdateTransformbyScreen(nSouse,target);
				if(_chuaiAnmition[0].GetComponent<TweenPosition>() != null)
				{
					GameObject.Destroy(_chuaiAnmition[0].GetComponent<TweenPosition>());
				}
				if(_chuaiAnmition[0].GetComponent<TweenScale>() != null)
				{
					GameObject.Destroy(_chuaiAnmition[0].GetComponent<TweenScale>());
				}
				if(_chuaiAnmition[0].GetComponent<TweenAlpha>() != null)
				{
					GameObject.Destroy(_chuaiAnmition[0].GetComponent<TweenAlpha>());
				}
				if(_chuaiAnmition[0].GetComponent<TweenRotation>() != null)
				{
					GameObject.Destroy(_chuaiAnmition[0].GetComponent<TweenRotation>());
				}
				TweenPosition tp = _chuaiAnmition[0].AddComponent<TweenPosition>();
				tp.duration = 0.15f;
				tp.delay = 0.2f;
				TweenScale ts = _chuaiAnmition[0].AddComponent<TweenScale>();
				ts.from = new Vector3(0.5f,0.5f,0.5f);
				ts.to = new Vector3(1f,1f,1f);
				ts.duration = 0.2f;
				TweenAlpha ta = _chuaiAnmition[0].AddComponent<TweenAlpha>();
				ta.from = 0;
				ta.to = 1;
				ta.duration = 0.05f;
				TweenRotation tr = _chuaiAnmition[0].AddComponent<TweenRotation>();
				tr.from = new Vector3(0,0,0);
				tr.duration = 0.05f;
				
				// The start position is set before tp.from is read from it, so the tween starts
				// from list[0].
				_chuaiAnmition[0].transform.localPosition = list[0];
				tp.from = _chuaiAnmition[0].transform.localPosition;
				tp.to = list[1];
				tr.to = list[2];
				
				// Passes the landing point so the smoke can appear where the kick sprite stopped.
				Main.instance.StartCoroutine(ChuaiFinish(target,list[1]));
			}
			catch
			{
				
			}
		}
		
		/// <summary>
		/// Runs 0.35 s after the kick starts. It plays the sound and drops the smoke at the landing
		/// point, hides the kick sprite, plays the target's reaction, and schedules the smoke to be
		/// cleared 0.6 s later.
		/// </summary>
		private IEnumerator ChuaiFinish(int target,Vector3 vector)
		{
			yield return new WaitForSeconds(0.35f);
			
			try
			{
				DdzSoundHelper.instance.PlayEffectSound("01");
				_chuaiAnmition[1].transform.localPosition = new Vector3(vector.x,vector.y,vector.z);
				_chuaiAnmition[1].SetActive(true);
				_chuaiAnmition[1].GetComponent<ParticleSystem>().Play(true);
				// A particle system that is already dead right after Play is stopped at once,
				// together with its children.
				if(!_chuaiAnmition[1].GetComponent<ParticleSystem>().IsAlive())
				{
					_chuaiAnmition[1].GetComponent<ParticleSystem>().Stop(true);
				}
				_chuaiAnmition[0].SetActive(false);
				PlayHeroInChuai(target);
				
				Main.instance.StartCoroutine(HideFootAndParticle());
			}
			catch{
				
			}
		}
		
		/// <summary>
		/// Stops the smoke, including child systems, and hides it; errors are swallowed.
		/// </summary>
		private IEnumerator HideFootAndParticle()
		{
			yield return new WaitForSeconds(0.6f);
			try{
				_chuaiAnmition[1].GetComponent<ParticleSystem>().Stop(true);
				_chuaiAnmition[1].SetActive(false);
				
			}catch{
				
			}			
		}

		public void ShowBaoJingDeng(DeskInfo dinfo)
		{
			// Seat 0 has no warning lamp, so seats 1 and 2 map to lamp indexes 0 and 1.
			int nindex = 0;
			if(dinfo.Nsite == 0)
			{
				return ;
			}
			nindex = dinfo.Nsite -1;
			_baojingdeng[nindex].SetActive(dinfo.Acticve);
			
		}

		/// <summary>
		/// A disabled button gets a white DisableColor with alpha 102, about 40% of 255. Enabling
		/// calls the static ButtonEvent.ResetEffect instead of setting a color.
		/// </summary>
		public void SetBtnInstertingActive(bool active)
		{
			Color32 color ;
			color = new Color32();
			color.r = 255;
			color.g = 255;
			color.b = 255;
			if(active)
			{
				ButtonEvent.ResetEffect();
			}
			else
			{
				color.a = 102;
				_btnInterting.GetComponent<ButtonEvent>().DisableColor = color;
			}
			_btnInterting.GetComponent<ButtonEvent>().isEnabled = active;
		}
		
		public void UpdateMyBean()
		{
			// Shows GameClient's current money in the gold label, the same source InitView uses
			// for non-championship rooms.
			_myGold.GetComponent<UILabel>().text=GameClient.GetMyCurMoney().ToString();
		}
		public void UpdateMyCrab()
		{
			// Fetches PlayerProxy again instead of using the field filled in the constructor.
			PlayerProxy playerpro = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			_mypangxie.GetComponent<UILabel>().text=playerpro.MyInfo.PangXie.ToString();
		}
	}
}
