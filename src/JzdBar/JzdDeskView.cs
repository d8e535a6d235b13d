/*
 * Drives the three-seat card table view. InitView finds each seat's widgets under the screen
 * anchors and sets their starting visibility. Other code then calls the public setters with
 * DeskInfo or HeroInfo to show icons, labels, animations and effects per seat. Seat 0 is the
 * player whose nick, gold, crab count and head tips are shown, under the left-bottom anchor; seats
 * 1 and 2 sit under the right-top and left-top anchors, and every three-entry array uses that
 * order. Timed effects chain fixed delays through coroutines on Main.instance or through
 * JzdChangeHeroScript. InitView must run before any other member, since it fills every field they
 * use.
 */
using System;
using GameHall;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using DdzBar;

namespace JzdBar
{
    /// <summary>
    /// View for one desk scene; every per-seat array below is indexed 0 = left-bottom (own) seat, 1
    /// = right-top seat, 2 = left-top seat, and is filled by InitView.
    /// </summary>
    public class JzdDeskView : ViewBase
    {

        /// <summary>
        /// Animated body object ("chair/man/ddz") per seat; its Animation component plays the clips
        /// named in sAnmi.
        /// </summary>
        private GameObject[] manArm;

        /// <summary>
        /// Card plane held in each body's left hand, found by walking the bone path; PlayHeroAnmi
        /// shows it only for clips where the card is held.
        /// </summary>
        private GameObject[] lefthandcard;

        /// <summary>
        /// Whole figure per seat; after InitView only seat 0 is active until SetManActive turns
        /// others on.
        /// </summary>
        private GameObject[] _man;
        private GameObject[] _dizhuIcon;
        private GameObject[] _chuaiIcon;
        private GameObject[] _zuodian;
        private GameObject[] _username;
        /// <summary>
        /// Only two entries: index 0 is the right-top label and index 1 the left-top label, so
        /// SetPokerNum takes 0 or 1 directly rather than a seat number.
        /// </summary>
        private UILabel[] _pokernum;
        private GameObject _myGold = null;
        private GameObject _mypangxie = null;
        private GameObject _tipsMymoneyInfo = null;
        private GameObject _champininfo = null;
        private GameObject _btnInterting = null;
        private UITexture _bg = null;

        private Transform _anchorlb = null;
        /// <summary>
        /// Once InitView runs, this and _anchorleftbottom point at the same "anchorlbpc" transform,
        /// which replaces the hidden "anchorlb".
        /// </summary>
        private Transform anchorlbPc = null;
        private Transform _anchorleftbottom = null; 
        private Transform _anchorrt = null;
        private Transform _anchorlt = null;
        private Transform _anchorrb = null;
        private Transform _anchorcenter = null; 
        /// <summary>
        /// One shared highlight object that SetShineActive moves between seats, so at most one
        /// opponent seat shows it at a time.
        /// </summary>
        private GameObject _shine = null;
        private GameObject _myShine = null;
        private GameObject _myHead = null;
        /// <summary>
        /// Per-seat parents that _shine is moved under when that seat is highlighted.
        /// </summary>
        private Transform[] _shinePatent;
        /// <summary>
        /// Effect object that ChangeEffect moves under a seat's head for the dizhu head swap;
        /// WaitheadScale hides it again.
        /// </summary>
        public GameObject _changeEffect = null;

        private Transform[] _chair;
         public GameObject[] _head;
        private GameObject[] _headAnimitation;
        
        /// <summary>
        /// Index 0 is the "chuaianmi" object that ChuaiDizhuAnmition tweens between seats; index 1
        /// is the "SmokeGrey" particle object shown where it lands.
        /// </summary>
        private GameObject[] _chuaiAnmition;
        /// <summary>
        /// Two entries: 0 for the right-top seat and 1 for the left-top seat; ShowBaoJingDeng maps
        /// seat 1 and 2 onto them.
        /// </summary>
        private GameObject[] _baojingdeng;
        private GameObject[] _stone;
        /// <summary>
        /// Container whose children are named "0", "1" and "2", one per seat; ShowHeiTao4 shows one
        /// of them.
        /// </summary>
        private GameObject _heitao4Anmitation = null;

        /// <summary>
        /// Both proxies are resolved once in the constructor; seat 0's nick, bean and crab values
        /// are read from proxy.MyInfo.
        /// </summary>
        private JzdDeskProxy jzdproxy;
        private PlayerProxy proxy;

    
        /// <summary>
        /// Raised by Onpress after the "btninsterting" button's press tween finishes.
        /// </summary>
        public event Action function;
        public event Action onPressMyHead;


        /// <summary>
        /// Only allocates the arrays and resolves proxies; the scene objects do not exist yet and
        /// are looked up in InitView. Arrays of length 2 hold items shown for the two other seats
        /// only.
        /// </summary>
        public JzdDeskView(UIAsset asset)
            : base(asset)
        {
            manArm = new GameObject[3];
            lefthandcard = new GameObject[3];
            _dizhuIcon = new GameObject[3];
            _chuaiIcon = new GameObject[3];
            _man = new GameObject[3];
            _pokernum = new UILabel[2];
            _zuodian = new GameObject[3];
            _username = new GameObject[3];
            _shinePatent = new Transform[3];
            _chair = new Transform[3];
            _head = new GameObject[3];
            _headAnimitation = new GameObject[3];
            _chuaiAnmition = new GameObject[2];
            _baojingdeng = new GameObject[2];
            _stone = new GameObject[3];
            jzdproxy = GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;
            proxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
        }

        /// <summary>
        /// Resolves every widget by hierarchy path and sets its starting state. The order matters:
        /// anchors must be found before the per-seat lookups, and _myGold, _mypangxie and
        /// _champininfo must exist before the room branch fills them. A missing path throws, except
        /// inside the room try block.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            UIRoot uiRoot = _view.GetComponent<UIRoot>();
            // Keeps a fixed reference width of 1138 and derives the height from the aspect ratio;
            // for a 1920x1080 screen, 1138 / 1920 * 1080 = 640.125, cast to 640.
            uiRoot.manualHeight = (int)(1138.0f / Screen.width * Screen.height);

            _anchorlb = _view.transform.Find("anchorlb");
            _anchorrt = _view.transform.Find("anchorrt");
            _anchorlt = _view.transform.Find("anchorlt");
            _anchorrb = _view.transform.Find("anchorrb");
            // The plain "anchorlb" group stays hidden; "anchorlbpc" becomes the seat 0 anchor and
            // is left active after the brief off/on toggle.
            _anchorlb.gameObject.SetActive(false);
            anchorlbPc = _view.transform.Find("anchorlbpc");
            anchorlbPc.gameObject.SetActive(false);
            _anchorleftbottom = anchorlbPc;
            anchorlbPc.gameObject.SetActive(true);   
            
            _anchorcenter = _view.transform.Find("anchorCenter");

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
           
            // Head Animators start disabled; ChangeEffect turns them on only for the head swap.
            foreach (var head in _head)
            {
                head.GetComponent<Animator>().enabled = false;
            }
            var r_0 = new float[] { 0f, 0f, 30f };
            var l_120 = new float[] { 0f, -30f, 0f };
            var r_240 = new float[] { 0f, -30f, 30f };
            var all = new object[] { r_0, l_120, r_240, };
            // Each head gets a HeadAnimation with its seat index and its own three-value array
            // from all; PlayLookAnimation later relies on this component being present.
            for (int i = 0; i < 3; ++i)
            {
                var headAnimation = _head[i].AddComponent<JinHuaBar.HeadAnimation>();
                headAnimation.Init(i, _head[i], (float[])all[i]);
            }

            // Only the own figure starts visible; seats 1 and 2 wait for SetManActive.
            for (int i = 0; i < _man.Length; i++)
            {
                if (i == 0)
                    _man[i].SetActive(true);
                else
                    _man[i].SetActive(false);
            }
            manArm[0] = _anchorleftbottom.Find("chair/man/ddz").gameObject;
            manArm[1] = _anchorrt.Find("chair/man/ddz").gameObject;
            manArm[2] = _anchorlt.Find("chair/man/ddz").gameObject;

            lefthandcard[0] = manArm[0].transform.Find("Dummy01/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Plane01/").gameObject;
            lefthandcard[1] = manArm[1].transform.Find("Dummy01/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Plane01/").gameObject;
            lefthandcard[2] = manArm[2].transform.Find("Dummy01/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Plane01/").gameObject;

            _dizhuIcon[0] = _anchorleftbottom.Find("dizhupan/dizhu").gameObject;
            _dizhuIcon[1] = _anchorrt.Find("dizhupan/dizhu").gameObject;
            _dizhuIcon[2] = _anchorlt.Find("dizhupan/dizhu").gameObject;
            foreach (var dizhu in _dizhuIcon)
            {
                dizhu.SetActive(false);
            }

            _chuaiIcon[0] = _anchorleftbottom.Find("chuai").gameObject;
            _chuaiIcon[1] = _anchorrt.Find("chuai").gameObject;
            _chuaiIcon[2] = _anchorlt.Find("chuai").gameObject;
            foreach (var chuai in _chuaiIcon)
            {
                chuai.SetActive(false);
            }

            _pokernum[0] = _anchorrt.Find("pokernum/Label").GetComponent<UILabel>();
            _pokernum[1] = _anchorlt.Find("pokernum/Label").GetComponent<UILabel>();
            foreach (var num in _pokernum)
            {
                num.text = string.Empty;
            }

            _zuodian[0] = _anchorleftbottom.Find("chair").gameObject;
            _zuodian[1] = _anchorrt.Find("chair").gameObject;
            _zuodian[2] = _anchorlt.Find("chair").gameObject;

            _stone[0] = _anchorleftbottom.Find("chair/stone").gameObject;
            _stone[1] = _anchorrt.Find("chair/stone").gameObject;
            _stone[2] = _anchorlt.Find("chair/stone").gameObject;
            foreach (var shi in _stone)
            {
                shi.SetActive(false);
            }

            _username[0] = _anchorleftbottom.Find("name").gameObject;
            _username[1] = _anchorrt.Find("name").gameObject;
            _username[2] = _anchorlt.Find("name").gameObject;
            foreach (var uname in _username)
            {
                uname.GetComponent<UILabel>().text = string.Empty;
            }

            // The other name labels stay empty until SetUsername fills them.
            _username[0].GetComponent<UILabel>().text = proxy.MyInfo.Nick;

            _tipsMymoneyInfo = _anchorleftbottom.transform.Find("tips").gameObject;
            _tipsMymoneyInfo.SetActive(false);
            _champininfo = _anchorleftbottom.transform.Find("champininfo").gameObject;
            _champininfo.SetActive(false);

            // Gold and crab groups start hidden; only the non-match branch below turns them on.
            _myGold = _anchorleftbottom.Find("gold/Label").gameObject;
            _myGold.transform.parent.gameObject.SetActive(false);
            _mypangxie = _anchorleftbottom.Find("pangxie/Label").gameObject;
            _mypangxie.transform.parent.gameObject.SetActive(false);

            _myHead = _anchorleftbottom.transform.Find("chair/man/headobj/head").gameObject;

            // Any exception while reading room or match data is swallowed, so the button,
            // animation and hero-script setup after the block still run.
            try
            {
                GameRoom groom = GameClient.GetCurGameRoom();
                if (groom != null)
                {
                    // For room_Type 4 the match score and ranking are shown and pressing the own
                    // head shows the bean and crab tips; other rooms show the room name with gold
                    // and crab counts instead.
                    if (groom.room_Type == 4)
                    {
                        // Removing before adding keeps a single subscription if InitView runs more
                        // than once on the same head.
                        UIEventListener.Get(_myHead).onPress -= new UIEventListener.BoolDelegate(OnPressMyHead);
                        UIEventListener.Get(_myHead).onPress += new UIEventListener.BoolDelegate(OnPressMyHead);

                        MatchRoom mroom = PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom;
                        if (mroom != null)
                        {
                            // Unlike UpdateMyChampinShipInfo, these values are not null-checked; a
                            // missing match object or ranking throws into the catch below and
                            // leaves the rest of this branch unset.
                            ChampMatchObj champmatch = mroom.GetCurChampMatchObj();
                            ChampMatch_Ranking rank = champmatch.champmatch_Ranking;
                            _champininfo.SetActive(true);
                            _anchorrb.Find("scenelevel").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250086", champmatch.match_name);            
                            _champininfo.transform.Find("myscore").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250075", rank.my_score.ToString());
                            _champininfo.transform.Find("myrank").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250076", rank.my_ranking.ToString(), rank.live_count.ToString());
                            _champininfo.transform.Find("basescore").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _anchorrb.Find("scenelevel").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250086", groom.room_name);
                        _mypangxie.transform.parent.gameObject.SetActive(true);
                        _myGold.transform.parent.gameObject.SetActive(true);

                        _mypangxie.GetComponent<UILabel>().text = proxy.MyInfo.PangXie.ToString();
                        _myGold.GetComponent<UILabel>().text = GameClient.GetMyCurMoney().ToString();
                    }
                }
            }
            catch { }
            // The button callback fires after its press tween, not on press; the press sound is
            // turned off for this button.
            _btnInterting = _anchorleftbottom.Find("btninsterting").gameObject;
            ButtonEvent mytishiEvent = ButtonEvent.Get(_btnInterting);
            mytishiEvent.SetPlayTweenFinishCallBack(Onpress);
              mytishiEvent.IsPressTruePlaySound = false;
            /*
             * Animation 
             */
            _shine = _view.transform.Find("shineAnimition").gameObject;
            _myShine = _anchorleftbottom.Find("myshine").gameObject;
            _myShine.SetActive(false);
            _shinePatent[0] = _anchorleftbottom.Find("chair/shine");
            _shinePatent[1] = _anchorrt.Find("chair/shine");
            _shinePatent[2] = _anchorlt.Find("chair/shine");
            _changeEffect =  _view.transform.Find("change_effect").gameObject;
            _chuaiAnmition[0] = _anchorcenter.Find("chuaianmi").gameObject;
            _chuaiAnmition[1] = _anchorcenter.Find("SmokeGrey").gameObject;
            _chuaiAnmition[0].SetActive(false);
            _chuaiAnmition[1].SetActive(false);
            _baojingdeng[0] = _anchorrt.Find("jingdeng/jingao").gameObject;
            _baojingdeng[1] = _anchorlt.Find("jingdeng/jingao").gameObject;
            // Turning the UIPanel off and on runs its disable and enable handlers once more, after
            // all the activation changes above.
            _view.GetComponent<UIPanel>().enabled = false;
            _view.GetComponent<UIPanel>().enabled = true;
            _heitao4Anmitation = _view.transform.Find("s_4").gameObject;
            _heitao4Anmitation.SetActive(false);
            // JzdChangeHeroScript needs this view registered before ChangeEffect or
            // SetHeroHeroNoAnmation call into it.
            JzdChangeHeroScript.Instance.Set(this);
        }


        /// <summary>
        /// Re-reads the match ranking for room_Type 4 and refreshes the labels, hiding the gold and
        /// crab groups. It returns quietly at the first missing level (match room, match object or
        /// ranking), and in any other room type it changes nothing.
        /// </summary>
        public void UpdateMyChampinShipInfo()
        {
            GameRoom groom = GameClient.GetCurGameRoom();
            if (groom != null)
            {
                if (groom.room_Type == 4)
                {             
                    MatchRoom mroom = PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom;
                    if (mroom == null)
                        return;
                    ChampMatchObj champmatch = mroom.GetCurChampMatchObj();
                    if (champmatch == null)
                        return;
                    ChampMatch_Ranking rank = champmatch.champmatch_Ranking;
                    if (rank == null)
                        return;
                    _champininfo.SetActive(true);
                    _anchorrb.Find("scenelevel").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250086", champmatch.match_name);
                    _champininfo.transform.Find("myscore").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250075", rank.my_score.ToString());
                    _champininfo.transform.Find("myrank").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250076", rank.my_ranking.ToString(), rank.live_count.ToString());
                    _champininfo.transform.Find("basescore").gameObject.SetActive(false);

                    _mypangxie.transform.parent.gameObject.SetActive(false);
                    _myGold.transform.parent.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// 按下我的头像
        /// </summary>
        private void OnPressMyHead(GameObject go, bool pressed)
        {
            _tipsMymoneyInfo.SetActive(pressed);
            _tipsMymoneyInfo.transform.Find("bean/beanCount").GetComponent<UILabel>().text = proxy.MyInfo.MyBean.ToString();
            _tipsMymoneyInfo.transform.Find("crab/crabCount").GetComponent<UILabel>().text = proxy.MyInfo.PangXie.ToString();
        }

        /// <summary>
        /// Returns null when the view object has not been created or has been cleared.
        /// </summary>
        public Transform GetSceneTransform()
        {
            if (_view != null)
            {
                return _view.transform;
            }
            return null;
        }

        /// <summary>
        /// Index 2 shows the stones and both "huabian" decorations; any other value, including
        /// negatives, hides them all.
        /// </summary>
        public void ShowDeskHuabian(int index)
        {
            bool showhuabian = false;
            if (index == 2)
            {
                showhuabian = true;
            }
            else
            {
                showhuabian = false;
            }
            foreach (var shi in _stone)
            {
                shi.SetActive(showhuabian);
            }
            _anchorrt.Find("chair/huabian").gameObject.SetActive(showhuabian);
            _anchorlt.Find("chair/huabian").gameObject.SetActive(showhuabian);
        }

        /// <summary>
        /// Chooses the cushion sprite for all three chairs: room_Type 4 uses "坐垫-03"; otherwise
        /// room_id 2 or lower uses "坐垫-01" and higher ids use "坐垫-02", so room_id 3 gets "坐垫-02". A
        /// null room leaves the sprites unchanged. MakePixelPerfect resizes each sprite to its new
        /// image.
        /// </summary>
        public void UpdateZuodian(GameRoom groom)
        {
            if (groom != null)
            {
                if (groom.room_Type == 4)
                {
                    foreach (var transform in _chair)
                    {
                        transform.GetComponent<UISprite>().spriteName = "坐垫-03";
                        transform.GetComponent<UISprite>().MakePixelPerfect();
                    }
                }
                else
                {
                    int index = groom.room_id;
                    if (index <= 2)
                    {
                        foreach (var transform in _chair)
                        {
                            transform.GetComponent<UISprite>().spriteName = "坐垫-01";
                            transform.GetComponent<UISprite>().MakePixelPerfect();
                        }
                    }
                    else
                    {
                        foreach (var transform in _chair)
                        {
                            transform.GetComponent<UISprite>().spriteName = "坐垫-02";
                            transform.GetComponent<UISprite>().MakePixelPerfect();

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the function subscribers, then sets the table message delay to 0.22 seconds.
        /// </summary>
        private void Onpress()
        {
            function();
            TableMessageEvent.SetMessageDelayTime(0.22f);
        }


        /// <summary>
        /// Seats outside 0..2 are ignored; this is the only method that makes the seat 1 and 2
        /// figures visible.
        /// </summary>
        public void SetManActive(DeskInfo dinfo)
        {
            if (dinfo.Nsite < 0 || dinfo.Nsite > 2) return;
            _man[dinfo.Nsite].SetActive(dinfo.Acticve);
        }


        public void SetDizhuIconActive(DeskInfo dinfo)
        {
            var jzdproxy = GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;
            // All three icons are hidden first; then the landlord icon is switched on when this
            // seat matches NDizhuSite.
            if (dinfo.Nsite < 0 || dinfo.Nsite > 2) return;
            SetAllDizhuIconHide();
            // A call with Acticve false, or for a seat other than NDizhuSite, still clears every
            // icon through SetAllDizhuIconHide.
            if (dinfo.Nsite == jzdproxy.NDizhuSite)
            {
                if (dinfo.Acticve)
                {
                    this._dizhuIcon[dinfo.Nsite].SetActive(true);
                }
            }

        }


        /// <summary>
        /// Assumes exactly three icons, as allocated in the constructor.
        /// </summary>
        public void SetAllDizhuIconHide()
        {
            for (int i = 0; i < 3; i++)
            {
                _dizhuIcon[i].SetActive(false);
            }
        }



        /// <summary>
        /// ChuaiType 0 selects the "踹" sprite and any other value "反踹"; the sprite is set even when
        /// the icon is being hidden.
        /// </summary>
        public void SetChuaiIconActive(DeskInfo dinfo)
        {
            if (dinfo.Nsite < 0 || dinfo.Nsite > 2) return;
             _chuaiIcon[dinfo.Nsite].SetActive(dinfo.Acticve);
            if (dinfo.ChuaiType == 0)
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
            foreach (var chuai in _chuaiIcon)
            {
                chuai.SetActive(false);
            }
        }

        /// <summary>
        /// The shared _shine object is reparented under the seat's shine anchor and centred there.
        /// For seat 0 the separate _myShine follows Acticve and the shared object is hidden; for
        /// seats 1 and 2 _myShine is hidden.
        /// </summary>
        public void SetShineActive(DeskInfo dinfo)
        {
            if (dinfo.Nsite < 0 || dinfo.Nsite > 2) return;
            var obj = _shine;
            obj.SetActive(dinfo.Acticve);
            obj.transform.parent = _shinePatent[dinfo.Nsite];
            obj.transform.localPosition = Vector3.zero;

            if (dinfo.Nsite == 0)
            {
                this._myShine.SetActive(dinfo.Acticve);
                obj.SetActive(false);
            }
            else
            {
                this._myShine.SetActive(false);
            }
        }


        public void SetPokerNum(DeskInfo dinfo)
        {
            // Accepts 0 (right-top label) and 1 (left-top label) only; a Pokernum of -1 clears the
            // label, and any other value is shown as its number.
            if (dinfo.Nsite < 0 || dinfo.Nsite > 1) return;
            if (dinfo.Pokernum == -1)//关闭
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
            if (dinfo.Nsite < 0 || dinfo.Nsite > 2) return;
            _username[dinfo.Nsite].GetComponent<UILabel>().text = dinfo.Username;
        }

        /// <summary>
        /// Writes the given text to the seat 0 gold label as is; UpdateMyBean writes the same label
        /// from GameClient.
        /// </summary>
        public void SetMyGold(string gold)
        {
            _myGold.GetComponent<UILabel>().text = gold;
        }

        public void SetMyPangxie(string pangxie)
        {
            _mypangxie.GetComponent<UILabel>().text = pangxie;    
        }

        /// <summary>
        /// Clip names indexed by NAnmitype: 0 idle, 1 chipai, 2 chupai, 3 daiji, 4 shengli, 5
        /// shibai, 6 bianshen.
        /// </summary>
        private string[] sAnmi = new string[] { "idle", "chipai", "chupai", "daiji", "shengli", "shibai", "bianshen" };
        /// <summary>
        /// Plays one clip on the seat's body. Values above 6 are clamped to 0 (idle). Only type 3
        /// loops; all others play once. Types 0, 4 and 5 hide the hand card and the rest show it.
        /// For example, type 2 plays "chupai" once at half speed with the card shown, and type 4
        /// plays "shengli" once with the card hidden, then a coroutine returns the body to idle.
        /// </summary>
        public void PlayHeroAnmi(DeskInfo dinfo)
        {
            if (dinfo.NAnmitype > 6) dinfo.NAnmitype = 0;
            this.manArm[dinfo.Nsite].GetComponent<Animation>().Play(sAnmi[dinfo.NAnmitype]);
            if (dinfo.NAnmitype == 3)//待机//只有待机添加循环
            {
                this.manArm[dinfo.Nsite].GetComponent<Animation>().wrapMode = WrapMode.Loop;
            }
            else
            {
                this.manArm[dinfo.Nsite].GetComponent<Animation>().wrapMode = WrapMode.Once;
            }
            if (dinfo.NAnmitype == 0 || dinfo.NAnmitype == 4 || dinfo.NAnmitype == 5)//表现不手持纸牌的动画
            {
                this.lefthandcard[dinfo.Nsite].SetActive(false);
            }
            else//表现手持纸牌动画
            {
                this.lefthandcard[dinfo.Nsite].SetActive(true);
            }
            if (dinfo.NAnmitype == 2)
            {
                // The speed is set on the "chupai" state after Play, and it persists on that state
                // for later plays.
                this.manArm[dinfo.Nsite].GetComponent<Animation>()["chupai"].speed = 0.5f;
            }
            if (dinfo.NAnmitype == 4 || dinfo.NAnmitype == 5)//当进入的是胜利和失败时播放动画
            {
                Main.instance.StartCoroutine(CheckIsPlayFinsh(dinfo));
            }
         
        }

        /// <summary>
        /// Waits for the length of the Animation component's clip and then plays "idle". If reading
        /// the length throws, dt stays 0 and idle starts at once; a failing Play is swallowed.
        /// </summary>
        IEnumerator CheckIsPlayFinsh(DeskInfo dinfo)
        {
            var dt = 0.0f;
            try
            {
                dt = manArm[dinfo.Nsite].GetComponent<Animation>().clip.length;
            }
            catch { }
            yield return new WaitForSeconds(dt);

            try
            {
                this.manArm[dinfo.Nsite].GetComponent<Animation>().Play(sAnmi[0]);//播放完成回到idle
            }
            catch { }
        }

        /// <summary>
        /// Starts the dizhu head swap on a seat. The effect object is moved under the head with its
        /// transform reset, and the head first shows the "ddz-512" sprite. Toggling the head
        /// inactive and active, and its Animator off and on, restarts the head animation from the
        /// beginning. JzdChangeHeroScript then runs the timed second stage.
        /// </summary>
        public void ChangeEffect(int site)
        {
            var obj = _changeEffect;
            obj.SetActive(true);
            obj.transform.parent = _head[site].transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _head[site].GetComponent<UISprite>().spriteName = "ddz-512";
            _head[site].transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nomin_shine";
            _head[site].gameObject.SetActive(false);
            _head[site].gameObject.SetActive(true);
            _head[site].GetComponent<Animator>().enabled = false;
            _head[site].GetComponent<Animator>().enabled = true;
            JzdChangeHeroScript.Instance.StartWaitheadScale(site);

        }

        /// <summary>
        /// Three 0.25 second steps, 0.75 seconds in all. At 0.25 s the head switches to "ddz-513"
        /// with "dizhu_shiine" and the body plays bianshen. At 0.5 s the effect is hidden, the head
        /// scale reset and its Animator stopped. At 0.75 s the Animator is stopped once more. Each
        /// step's exceptions are swallowed so later steps still run.
        /// </summary>
        IEnumerator WaitheadScale(int site)
        {
            yield return new WaitForSeconds(0.25f);
            try
            {
                //新图片
                _head[site].GetComponent<UISprite>().spriteName = "ddz-513";
                _head[site].transform.Find("Sprite").GetComponent<UISprite>().spriteName = "dizhu_shiine";
                _head[site].GetComponent<UISprite>().MakePixelPerfect();
                this.PlayHeroAnmi(new DeskInfo(site, AnmiName.bianshen));
            }
            catch { }
            yield return new WaitForSeconds(0.25f);
            try
            {
                _changeEffect.SetActive(false);
                _head[site].transform.localScale = Vector3.one;
                _head[site].GetComponent<Animator>().enabled = false;

            }
            catch (Exception)
            {
            }
            yield return new WaitForSeconds(0.25f);
            try
            {
            _head[site].GetComponent<Animator>().enabled = false;
            }
            catch
            {
 }
        }

        /// <summary>
        /// Sets the final heads without animation: the dizhu seat gets "ddz-513" and the others
        /// "ddz-512", with each overlay Sprite faded to alpha 0.01. Stopping the pending swap first
        /// keeps WaitheadScale from overwriting these sprites afterwards.
        /// </summary>
        public void SetHeroHeroNoAnmation(int site)
        {
            JzdChangeHeroScript.Instance.StopWaitheadScale();
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (i == site) //地主更换头像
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
            catch { }
        }
        /// <summary>
        /// Sets one seat to the "ddz-512" sprite; no bounds check, so site must be 0..2.
        /// </summary>
        public void SetNongminHead(int site)
        {
            _head[site].GetComponent<UISprite>().spriteName = "ddz-512";
            _head[site].GetComponent<UISprite>().MakePixelPerfect();
        }
        /// <summary>
        /// Uses the HeadAnimation that InitView added to each head, with Targetsite as its
        /// argument.
        /// </summary>
        public void PlayLookAnimation(HeroInfo hinfo)
        {
            _head[hinfo.Nsite].GetComponent<JinHuaBar.HeadAnimation>().Play(hinfo.Targetsite);//对方俯视
        }

        /// <summary>
        /// Does nothing when Active is false; the "head_no" clip plays on the headobj parent, not
        /// on the head sprite.
        /// </summary>
        public void PlayHeroYaotou(HeroInfo hinfo)
        {
            if (hinfo.Active)
            {
                _headAnimitation[hinfo.Nsite].GetComponent<Animation>().GetComponent<Animation>().Play("head_no");//摇头动画
            }
        }

        /// <summary>
        /// Called from ChuaiFinish when the chuai object lands: plays "head_chuai" on the target's
        /// headobj and bianshen on its body.
        /// </summary>
        private void PlayHeroInChuai(int target)
        {
            try
            {
                _headAnimitation[target].GetComponent<Animation>().GetComponent<Animation>().Play("head_chuai");//被踹动画
                this.PlayHeroAnmi(new DeskInfo(target, AnmiName.bianshen));
            }
            catch { }
        }

        /// <summary>
        /// Returns three vectors for a source and target seat: [0] the start local position, [1]
        /// the end position, [2] the rotation end angles. Only the six pairs of distinct seats are
        /// listed; an equal pair or out-of-range seat yields an empty list. The final branch uses
        /// the same table as iPhone4, so only iPhone5_android gets its own values.
        /// </summary>
        private List<Vector3> UpdateTransformbyScreen(int nSouse,int target)
        {
            List<Vector3> pos = new List<Vector3>();
            if (Entry.MobileType == MobileType.iPhone5_android)
            { 
                if (nSouse == 0 && target == 1)//南--北
                {
                    pos.Add(new Vector3(-330f, 54f, 0f));
                    pos.Add(new Vector3(415f, 187f, 0f));
                    pos.Add(new Vector3(0f, -180f, -80f));
                }
                else if (nSouse == 0 && target == 2)//南--西
                {
                    pos.Add(new Vector3(0f, -3f, 0f));
                    pos.Add(new Vector3(-418f, 179f, 0f));
                    pos.Add(new Vector3(0f, 0f, -80f));
                }
                else if (nSouse == 1 && target == 0)//北--南
                {
                    pos.Add(new Vector3(341f, 157f, 0f));
                    pos.Add(new Vector3(-398f, 8f, 0f));
                    pos.Add(new Vector3(0f, 0f, -30f));
                }
                else if (nSouse == 1 && target == 2)//北--西
                {
                    pos.Add(new Vector3(321f, 200f, 0f));
                    pos.Add(new Vector3(-387f, 190f, 0f));
                    pos.Add(new Vector3(0f, 0f, -42f));
                }
                else if (nSouse == 2 && target == 0)//西--南
                {
                    pos.Add(new Vector3(-315f, 160f, 0f));
                    pos.Add(new Vector3(-37f, -16f, 0f));
                    pos.Add(new Vector3(0f, -180f, 0f));
                }
                else if (nSouse == 2 && target == 1)//西--北
                {
                    pos.Add(new Vector3(-315f, 190f, 0f));
                    pos.Add(new Vector3(375f, 213f, 0f));
                    pos.Add(new Vector3(0f, -180f, -42f));
                }
            }
            else if (Entry.MobileType == MobileType.iPhone4)
            {
                if (nSouse == 0 && target == 1)//南--北
                {
                    pos.Add(new Vector3(-236f, 42f, 0f));
                    pos.Add(new Vector3(333f, 187f, 0f));
                    pos.Add(new Vector3(0f, -180f, -80f));
                }
                else if (nSouse == 0 && target == 2)//南--西
                {
                    pos.Add(new Vector3(0f, 0f, 0f));
                    pos.Add(new Vector3(-323f, 185f, 0f));
                    pos.Add(new Vector3(0f, 0f, -80f));
                }
                else if (nSouse == 1 && target == 0)//北--南
                {
                    pos.Add(new Vector3(245f, 165f, 0f));
                    pos.Add(new Vector3(-318f, 8f, 0f));
                    pos.Add(new Vector3(0f, 0f, -25f));
                }
                else if (nSouse == 1 && target == 2)//北--西
                {
                    pos.Add(new Vector3(230f, 197f, 0f));
                    pos.Add(new Vector3(-314f, 230f, 0f));
                    pos.Add(new Vector3(0f, 0f, -41f));
                }
                else if (nSouse == 2 && target == 0)//西--南
                {
                    pos.Add(new Vector3(-234f, 167f, 0f));
                    pos.Add(new Vector3(0f, -19f, 0f));
                    pos.Add(new Vector3(0f, -180f, 0f));
                }
                else if (nSouse == 2 && target == 1)//西--北
                {
                    pos.Add(new Vector3(-224f, 217f, 0f));
                    pos.Add(new Vector3(311f, 227f, 0f));
                    pos.Add(new Vector3(0f, -180f, -50f));
                }
            }
            else 
            {
                if (nSouse == 0 && target == 1)//南--北
                {
                    pos.Add(new Vector3(-236f, 42f, 0f));
                    pos.Add(new Vector3(333f, 187f, 0f));
                    pos.Add(new Vector3(0f, -180f, -80f));
                }
                else if (nSouse == 0 && target == 2)//南--西
                {
                    pos.Add(new Vector3(0f, 0f, 0f));
                    pos.Add(new Vector3(-323f, 185f, 0f));
                    pos.Add(new Vector3(0f, 0f, -80f));
                }
                else if (nSouse == 1 && target == 0)//北--南
                {
                    pos.Add(new Vector3(245f, 165f, 0f));
                    pos.Add(new Vector3(-318f, 8f, 0f));
                    pos.Add(new Vector3(0f, 0f, -25f));
                }
                else if (nSouse == 1 && target == 2)//北--西
                {
                    pos.Add(new Vector3(230f, 197f, 0f));
                    pos.Add(new Vector3(-314f, 230f, 0f));
                    pos.Add(new Vector3(0f, 0f, -41f));
                }
                else if (nSouse == 2 && target == 0)//西--南
                {
                    pos.Add(new Vector3(-234f, 167f, 0f));
                    pos.Add(new Vector3(0f, -19f, 0f));
                    pos.Add(new Vector3(0f, -180f, 0f));
                }
                else if (nSouse == 2 && target == 1)//西--北
                {
                    pos.Add(new Vector3(-224f, 217f, 0f));
                    pos.Add(new Vector3(311f, 227f, 0f));
                    pos.Add(new Vector3(0f, -180f, -50f));
                }
            }
            
            return pos;
        }

        /// <summary>
        /// Animates the chuai object from seat Nsite to seat Targetsite. Alpha 0 to 1 takes 0.05 s
        /// and scale 0.5 to 1 takes 0.2 s. The move starts after 0.2 s and lasts 0.15 s, so it
        /// lands at 0.35 s, the delay ChuaiFinish waits for. Any exception, including an empty
        /// position list, ends the method silently.
        /// </summary>
        public void ChuaiDizhuAnmition(HeroInfo hinfo)
        {
            try
            {
                int nsouce = hinfo.Nsite;//地点//出拍人
                int target = hinfo.Targetsite;//踹人
                if (nsouce < 0 || nsouce > 2 || target < 0 || target > 2) return;

                _chuaiAnmition[0].SetActive(true);
                _chuaiAnmition[0].transform.Rotate(0, 0, 0);
                //不同的屏幕取不同的值

                var pos = UpdateTransformbyScreen(nsouce, target);

                // Old tweens from a previous run are removed so the new ones start from scratch
                // instead of piling up on the object.
                if (_chuaiAnmition[0].GetComponent<TweenPosition>() != null)
                {
                    UnityEngine.Object.Destroy(_chuaiAnmition[0].GetComponent<TweenPosition>());
                }
                if (_chuaiAnmition[0].GetComponent<TweenScale>() != null)
                {
                    UnityEngine.Object.Destroy(_chuaiAnmition[0].GetComponent<TweenScale>());
                }
                if (_chuaiAnmition[0].GetComponent<TweenAlpha>() != null)
                {
                    UnityEngine.Object.Destroy(_chuaiAnmition[0].GetComponent<TweenAlpha>());
                }
                if (_chuaiAnmition[0].GetComponent<TweenRotation>() != null)
                {
                    UnityEngine.Object.Destroy(_chuaiAnmition[0].GetComponent<TweenRotation>());
                }
           
                TweenPosition tp = _chuaiAnmition[0].AddComponent<TweenPosition>();
                tp.duration = 0.15f;
                tp.delay = 0.2f;
                TweenScale tsc = _chuaiAnmition[0].AddComponent<TweenScale>();
                tsc.from = new Vector3(0.5f, 0.5f, 0.5f);
                tsc.to = new Vector3(1f, 1f, 1f);
                tsc.duration = 0.2f;

                TweenAlpha ta = _chuaiAnmition[0].AddComponent<TweenAlpha>();
                ta.from = 0.0f;
                ta.to = 1.0f;
                ta.duration = 0.05f;

                TweenRotation tr = _chuaiAnmition[0].AddComponent<TweenRotation>();
                tr.from = new Vector3(0f, 0f, 0f);
                tr.duration = 0.05f;

                // The start position must be set before tp.from reads it back, otherwise the tween
                // would start from wherever the last run ended.
                _chuaiAnmition[0].transform.localPosition = pos[0];
                tp.from = _chuaiAnmition[0].transform.localPosition;
                tp.to = pos[1];
                tr.to = pos[2];
  
 Main.instance.StartCoroutine(ChuaiFinish(target, pos[1]));

            }
            catch { }
        }

        /// <summary>
        /// Runs 0.35 s after the chuai animation starts. It plays sound "01", moves the smoke to
        /// the landing point and plays it, hides the chuai object and plays the target's head and
        /// body reaction. A further 0.6 s later HideFootAndParticle clears the smoke, about 0.95 s
        /// after the start.
        /// </summary>
        IEnumerator ChuaiFinish(int target, Vector3 vector)//踹完地主把脚脚隐藏然后显示烟雾
        {
            yield return new WaitForSeconds(0.35f);
            try
            {
                JzdSoundHelper.instance.PlayEffectSound("01");
                _chuaiAnmition[1].transform.localPosition = new Vector3(vector.x, vector.y, vector.z);
                _chuaiAnmition[1].SetActive(true);
                _chuaiAnmition[1].GetComponent<ParticleSystem>().Play(true);
                if (!_chuaiAnmition[1].GetComponent<ParticleSystem>().IsAlive())
                {
                    _chuaiAnmition[1].GetComponent<ParticleSystem>().Stop(true);
                }
                _chuaiAnmition[0].SetActive(false);
                this.PlayHeroInChuai(target);
                Main.instance.StartCoroutine(HideFootAndParticle());
            }
            catch { }
        }

        /// <summary>
        /// Stops the smoke particles including children and deactivates the object; errors are
        /// swallowed.
        /// </summary>
        IEnumerator HideFootAndParticle()
        {
            yield return new WaitForSeconds(0.6f);

            try
            {
                _chuaiAnmition[1].GetComponent<ParticleSystem>().Stop(true);
                _chuaiAnmition[1].SetActive(false);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Seat 0 has no lamp and is ignored; seat 1 maps to index 0 (right-top) and seat 2 to
        /// index 1 (left-top).
        /// </summary>
        public void ShowBaoJingDeng(DeskInfo dinfo)
        {
            int index = 0;
            if (dinfo.Nsite == 0)
            {
                return;
            }
            else
            {
                index = dinfo.Nsite - 1;
            }
            _baojingdeng[index].SetActive(dinfo.Acticve);
        }

        /// <summary>
        /// When disabling, the button's disable color becomes white with alpha 102 of 255, about 40
        /// percent. When enabling, ButtonEvent.ResetEffect runs instead and the color is left as it
        /// was.
        /// </summary>
        public void SetBtnInstertingActive(bool active)
        {
            var bgcolor = new Color32();
            bgcolor.r = 255;
            bgcolor.g = 255;
            bgcolor.b = 255;
            if (active) { ButtonEvent.ResetEffect(); }
            else
            {
                bgcolor.a = 102;
                _btnInterting.GetComponent<ButtonEvent>().DisableColor = bgcolor;
            }
            _btnInterting.GetComponent<ButtonEvent>().isEnabled = active;
        }

        /// <summary>
        /// Shows the container with all three seat children hidden; the coroutine then shows only
        /// the child named after site.
        /// </summary>
        public void ShowHeiTao4(int site)
        {
            _heitao4Anmitation.SetActive(true);
            for (int i = 0; i < 3; ++i)
            {
                _heitao4Anmitation.transform.Find(i.ToString()).gameObject.SetActive(false);
            }
            Main.instance.StartCoroutine(PlayHeiTao4Anmitation(site));
        }

        /// <summary>
        /// Half a second after the seat's child appears, it sends the
        /// "JzdMenuMediatorshowintertinglabel" notification with a HeroInfo for that seat and the
        /// text "我先出".
        /// </summary>
        IEnumerator PlayHeiTao4Anmitation(int site)
        {
            _heitao4Anmitation.transform.Find(site.ToString()).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            GameHall.GameFacade.Instance.SendNotification("JzdMenuMediatorshowintertinglabel", new HeroInfo(site, "我先出"));
        }

        /// <summary>
        /// Hides all three seat children and then the container; lookup errors are swallowed.
        /// </summary>
        public void SetHeitao4Hide()
        {
            try
            {
                for (int i = 0; i < 3; ++i)
                {
                    _heitao4Anmitation.transform.Find(i.ToString()).gameObject.SetActive(false);
                }
                _heitao4Anmitation.SetActive(false);

            }
            catch
            {
 }
        }

        /// <summary>
        /// Writes the current money from GameClient into the seat 0 gold label.
        /// </summary>
        public void UpdateMyBean()
        {
            _myGold.GetComponent<UILabel>().text = GameClient.GetMyCurMoney().ToString();
        }

        /// <summary>
        /// Looks PlayerProxy up again rather than using the field, and writes its PangXie value to
        /// the crab label.
        /// </summary>
        public void UpdateMyCrab()
        {
            PlayerProxy proxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            _mypangxie.GetComponent<UILabel>().text = proxy.MyInfo.PangXie.ToString();
        }
    }
}
