/*
 * Runs the lobby's room-selection screens: a game list, a room-type page, a normal room list, a
 * wheel room list and a friend-table page, with rules and update dialogs laid over them. InitView
 * finds every page and button under the view, wires button callbacks through EffectButtonEvent and
 * subscribes RefreshRoomOnline to Main.updateEvent; RemoveEvent has to be called to detach it
 * again. Picking a game runs SetConfig, which asks AssetsManager for pending updates;
 * CheckUpdateListCallback then downloads, with UpdateProgress drawing the progress bar, or goes
 * straight to UpdateFinish, which loads the room config and builds the room-type page. Picking a
 * room type stores room_type and suite_count, fills gameroomlist from GameRoomList and switches on
 * their concatenation to show the normal or wheel list or to send notifications. Outside code
 * learns of the player's choices through the public events and delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;
using LitJson;
using System.Threading;
using ConfigLib = GameHall.ConfigManager.ConfigLib;

namespace GameHall
{
    public class RoomView:ViewBase
    {
        #region EventFunction
        /// <summary>
        /// Raised before a room list opens. EnterRoom raises it only when the room type and suite
        /// count are outside its excluded values. InitRoomTypeListUI calls it without a null check
        /// when only one room type exists.
        /// </summary>
        public event RoomTypeSelectEvent roomtypeselect;
        public delegate void RoomTypeSelectEvent();
        /// <summary>
        /// Raised by EnterRoomBtnEvent with the room id, game id and ticket text read from hidden
        /// labels on the clicked room item.
        /// </summary>
        public event EnterRoomEvent enterroom;
        public delegate void EnterRoomEvent(string roomid, string gameid, string match_signup);
        /// <summary>
        /// BackOffMainPanel raises this before it switches pages, so listeners run while the old
        /// page is still shown.
        /// </summary>
        public event BackOffMainPanelEvent backoffmainpanel;
        public delegate void BackOffMainPanelEvent();
        /// <summary>
        /// Receives the wheel room item itself, either from that item's button or from
        /// TicketEventToWhell looking it up by room id.
        /// </summary>
        public event ShowRegistrationPanelEvent showregistrationPanel;
        public delegate void ShowRegistrationPanelEvent(GameObject go);
        public event InvitationSubmitEvent invitationsubmitevent;
        public delegate void InvitationSubmitEvent(string roomid, string gameid, string code);
        #endregion

        #region PageTransform
        /// <summary>
        /// Root of the whole view, taken from _view. Every page is found under its "RoomPanel"
        /// child, so that path must exist in the asset.
        /// </summary>
        private Transform RoomPanel;
        private Transform GamePanel;
        private Transform MainPanel;
        private Transform NormalPanel;
        private Transform WheelPanel;
        private Transform RulesPanel;
        private Transform FriendPanel;

        #endregion

        #region GameUiTransform
        private Transform GameUpdateCloseBtn;
        private Transform GameUpdateDownBtn;
        #endregion

        #region MainPanelTransform
        private Transform MainPanel_Slider;
        private Transform GamePanel_Slider;
        private Transform MainPanel_BackOff;
        #endregion

        #region SecondPanelTransform
        //普通选场
        private Transform SecondPanel_Slider;
        /// <summary>
        /// Grid that holds the clones made by CreatItemRoom, used whenever the number of shown
        /// rooms is not exactly three.
        /// </summary>
        private Transform SecondPanel_UiTable;
        /// <summary>
        /// Grid with three fixed items, used only when exactly three rooms are shown.
        /// </summary>
        private Transform SecondPanel_UiTable1;
        private Transform SecondPanel_BackOff;
        private Transform SecondPanel_DetailedRulesBtn;
        #endregion
        #region WheelPanelTransform
        //轮盘界面
        private Transform Wheel_Slider;
        private Transform Wheel_UiTable;
        private Transform Wheel_BackOff;
        private Transform Wheel_Rules;
        private Transform Wheel_RulesClose;
        /// <summary>
        /// Looked up in InitView but read nowhere else in this class.
        /// </summary>
        private Transform Wheel_bk2;
        #endregion
        #region ContentScrollView
        /// <summary>
        /// Scroll roots. NormalScroll and NormalScroll1 are switched on and off together, so only
        /// one of the two normal layouts is ever visible.
        /// </summary>
        private Transform GameScroll;
        private Transform MainScroll;
        private Transform WheelScroll;
        private Transform NormalScroll;
        private Transform NormalScroll1;
        #endregion
        #region TitelUiSprite
        private Transform GamePanel_titel;
        private Transform MainPanel_titel;
        private Transform NormalPanel_titel;
        private Transform WheelPanel_titel;
        #endregion
        #region RulesTransform
        /// <summary>
        /// Close button of whichever rules child SetRulesPanel activated last.
        /// </summary>
        private Transform RulesPanelClose;
        #endregion
        #region FriendPanellTransform
        private Transform FriendPanel_BackOff;

        /// <summary>
        /// Friend-code input. Its focus changes go to InputFriensCode, which checks the length of
        /// the code.
        /// </summary>
        private Transform FriendPanel_Input;
        private Transform FriendPanel_RecordShowBtn;
        private Transform FriendPanel_JoinBtn;

        private Transform FriendPanel_CreatTableBtn;

        //创建牌桌成功
        private Transform FriendPanel_CreatTable_CloseBtn;
        private Transform FriendPanel_CreatTable_JoinBtn;
        private Transform FriendPanel_CreatTable_CircleBtn;
        private Transform FriendPanel_CreatTable_FriendsBtn;

        //设置牌桌
        private Transform FriendPanel_SetTable_CreatBtn;
        private Transform FriendPanel_SetTable_CloseBtn;
        #endregion
        #region Container

        /// <summary>
        /// Room-type buttons on the main page, in child-name order "0", "1", and so on. A button's
        /// list index is compared with the ui_pos of a room config to decide where each room type
        /// is drawn.
        /// </summary>
        private List<Transform> _roomtypelist = new List<Transform>();
        /// <summary>
        /// Clones of NorItemprefab, made six at a time. Item i shows gameroomlist[i], so a hidden
        /// room leaves its item inactive rather than closing the gap.
        /// </summary>
        private List<GameObject> _normalroomlist = new List<GameObject>();
        /// <summary>
        /// The three fixed items of the three-room layout. They are reused and renamed on every
        /// draw, never cloned.
        /// </summary>
        private List<GameObject> _normalthreeroomlist = new List<GameObject>();
        /// <summary>
        /// The five wheel room items, named "1" to "5". Slot i shows gameroomlist[i].
        /// </summary>
        private List<Transform> _wheelroomlist = new List<Transform>();
        /// <summary>
        /// The twelve game slots, named "0" to "11". A game's ui_pos is parsed and used directly as
        /// the index into this list.
        /// </summary>
        public List<Transform> gamelist = new List<Transform>();
        /// <summary>
        /// Page name mapped to page root. SetPanelShow activates exactly one entry and hides all
        /// the others. RulesPanel is not in this map, so it sits on top of whichever page is
        /// showing.
        /// </summary>
        public Dictionary<string, Transform> _panel;
        #endregion
        #region Data
        private PlayerProxy _playerproxy;
        /// <summary>
        /// Rooms for the current room_type and suite_count, filled by GetGameRoomList. Index order
        /// decides which UI item shows each room.
        /// </summary>
        public List<GameRoom> gameroomlist = new List<GameRoom>();
        /// <summary>
        /// Room types of the selected game's config. A count of 1 makes the room-type page skip
        /// ahead to the room list.
        /// </summary>
        public List<RoomTypeItem> gameroomtypelist = new List<RoomTypeItem>();
        /// <summary>
        /// Kept as text because it is copied from button labels. suite_count + room_type, for
        /// example "4" + "2" = "42", is the switch key in EnterRoom. With gamecsv appended it
        /// becomes the key into RoomProxy.roomconfiglist.
        /// </summary>
        public string room_type = string.Empty;
        public string suite_count = string.Empty;
        public string gameid = string.Empty;
        /// <summary>
        /// Name of the GameId_Type chosen in SetConfig. It is the key into RoomProxy.gameroomList
        /// for titles and update dialog data.
        /// </summary>
        private string gametype = string.Empty;
        /// <summary>
        /// Config-lib name of the selected game. It is appended to every roomconfiglist key built
        /// in this class.
        /// </summary>
        private string gamecsv = string.Empty;
        #endregion
        #region UiPrefab
        private Transform GameTypePrefab;
        private Transform RoomPrefab;
        private Transform NorItemprefab;
        private Transform WhellItemprefab;

        #endregion
        #region TransformTemporary
        /// <summary>
        /// The clicked game_icon transform. UpdateFinish reads its bkname label, and UpdateProgress
        /// reads its parent's progress bar. It must therefore be set by SelectGameEvent before an
        /// update or finish runs.
        /// </summary>
        private Transform currgameitem;
        private Transform currroom;
        /// <summary>
        /// Read by EnterRoomCallBack as the room item whose labels supply the enter-room arguments.
        /// </summary>
        private Transform currgameroom;
        #endregion
        #region CreateRoom
        /// <summary>
        /// Overlay on the game page, shown while a download is running and hidden again by
        /// UpdateFinish.
        /// </summary>
        private Transform blackforce;
        #endregion
        #region CallBack
        /// <summary>
        /// Called with true when the room-type page opens and with false when the game list opens.
        /// </summary>
        public Action<bool> showtask_and_tickets;
        /// <summary>
        /// Seconds added up by RefreshRoomOnline between online-count refreshes. It goes back to 0
        /// after each refresh and whenever the normal list is redrawn.
        /// </summary>
        private float refroomtimer = 0;
        #endregion
        #region
        /// <summary>
        /// Parsed in SetConfig. GlobalVar.GetGameID turns it into gameid.
        /// </summary>
        private GameId_Type myEnumB;
        /// <summary>
        /// Parsed in SetConfig. It is cast to uint to choose the config text loaded in
        /// CheckUpdateListCallback and UpdateFinish.
        /// </summary>
        private ConfigLib myEnumA;
        #endregion
        public Action _test;

        /// <summary>
        /// Only passes the asset to ViewBase. All lookups and wiring happen in InitView.
        /// </summary>
        public RoomView(UIAsset asset)
            : base(asset)
        {
        }
        /// <summary>
        /// Builds the view state. Every Find path below must exist, or the next member access on
        /// the null result throws. The two lists and the dictionaries are reset first so that a
        /// repeated init starts empty.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            _roomtypelist.Clear();
            _normalthreeroomlist.Clear();
            gameroomlist = new List<GameRoom>();
            _panel = new Dictionary<string, Transform>();
            gameroomtypelist = new List<RoomTypeItem>();
            // _view comes from ViewBase. The pages are looked up under it and registered in _panel
            // in the same pass.
            RoomPanel = _view.transform;

            GamePanel = RoomPanel.Find("RoomPanel/GamePage");
            GameScroll = GamePanel.Find("SelectGameScroll");
            _panel.Add("GamePanel", GamePanel);
            MainPanel = RoomPanel.Find("RoomPanel/MainPage");
            _panel.Add("MainPanel", MainPanel);
            MainScroll = MainPanel.Find("SelectRoomScroll");
            NormalPanel = RoomPanel.Find("RoomPanel/NormalPage");
            _panel.Add("NormalPanel", NormalPanel);
            NormalScroll = NormalPanel.Find("SelectRoomScroll");
            NormalScroll1 = NormalPanel.Find("SelectRoomScroll1");
            WheelPanel = RoomPanel.Find("RoomPanel/WheelPage");
            _panel.Add("WheelPanel", WheelPanel);
            WheelScroll = WheelPanel.Find("SelectRoomScroll");
            RulesPanel = RoomPanel.Find("RoomPanel/RulesPage");
            // Fills the two rules pages from TextManager by text ID. Their child names "zjh" and
            // "sh" are the keys SetRulesPanel matches.
            RulesPanel.Find("zjh/BK3/text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("230001");
            RulesPanel.Find("sh/BK3/text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("230101");
            FriendPanel = RoomPanel.Find("RoomPanel/FriendPage");
            _panel.Add("FriendPage", FriendPanel);
            blackforce = GamePanel.Find("forcebk");
            GamePanel_Slider = GamePanel.Find("Slider");
            GameUpdateCloseBtn = GamePanel.Find("Updatetips/Close");
            // Each button below follows the same three steps: SetTarget binds the animated object,
            // the callback runs once the press tween finishes, and close or back buttons turn off
            // IsPressTruePlaySound.
            EffectButtonEvent.Get(GameUpdateCloseBtn.gameObject).SetTarget(GameUpdateCloseBtn.gameObject);
            EffectButtonEvent.Get(GameUpdateCloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseUpdatePanel);
            EffectButtonEvent.Get(GameUpdateCloseBtn.gameObject).IsPressTruePlaySound = false;
            GameUpdateDownBtn = GamePanel.Find("Updatetips/DownLoadBtn");
            EffectButtonEvent.Get(GameUpdateDownBtn.gameObject).SetTarget(GameUpdateDownBtn.gameObject);
            EffectButtonEvent.Get(GameUpdateDownBtn.gameObject).SetPlayTweenFinishCallBackWithObj(DownLoadStart);
            MainPanel_Slider = MainPanel.Find("Slider");
            MainPanel_BackOff = MainPanel.Find("BackOff");
            EffectButtonEvent.Get(MainPanel_BackOff.gameObject).SetTarget(MainPanel_BackOff.gameObject);
            EffectButtonEvent.Get(MainPanel_BackOff.gameObject).SetPlayTweenFinishCallBackWithObj(BackOffGameListPanel);
            EffectButtonEvent.Get(MainPanel_BackOff.gameObject).IsPressTruePlaySound = false;
            SecondPanel_Slider = NormalPanel.Find("Slider");
            SecondPanel_BackOff = NormalPanel.Find("BackOff");
            EffectButtonEvent.Get(SecondPanel_BackOff.gameObject).SetTarget(SecondPanel_BackOff.gameObject);
            EffectButtonEvent.Get(SecondPanel_BackOff.gameObject).SetPlayTweenFinishCallBackWithObj(BackOffMainPanel);
            EffectButtonEvent.Get(SecondPanel_BackOff.gameObject).IsPressTruePlaySound = false;
            SecondPanel_UiTable = NormalPanel.Find("SelectRoomScroll/UiGrid");
            SecondPanel_UiTable1 = NormalPanel.Find("SelectRoomScroll1/UiGrid");
            SecondPanel_DetailedRulesBtn = NormalPanel.Find("DetailedRulesBtn");
            EffectButtonEvent.Get(SecondPanel_DetailedRulesBtn.gameObject).SetTarget(SecondPanel_DetailedRulesBtn.gameObject);
            EffectButtonEvent.Get(SecondPanel_DetailedRulesBtn.gameObject).SetPlayTweenFinishCallBackWithObj(Show_RulesPanel);
            EffectButtonEvent.Get(RulesPanel.Find("zjh/Close").gameObject).SetTarget(RulesPanel.Find("zjh/Close").gameObject);
            EffectButtonEvent.Get(RulesPanel.Find("zjh/Close").gameObject).SetPlayTweenFinishCallBackWithObj(HideRulesPanel);
            EffectButtonEvent.Get(RulesPanel.Find("zjh/Close").gameObject).IsPressTruePlaySound = false;
            EffectButtonEvent.Get(RulesPanel.Find("sh/Close").gameObject).SetTarget(RulesPanel.Find("sh/Close").gameObject);
            EffectButtonEvent.Get(RulesPanel.Find("sh/Close").gameObject).SetPlayTweenFinishCallBackWithObj(HideRulesPanel);
            EffectButtonEvent.Get(RulesPanel.Find("sh/Close").gameObject).IsPressTruePlaySound = false;
            // Template item cloned by CreatItemRoom. It stays in NormalPanel itself.
            NorItemprefab = NormalPanel.Find("0");
            Wheel_Slider = WheelPanel.Find("Slider");
            Wheel_BackOff = WheelPanel.Find("BackOff");
            EffectButtonEvent.Get(Wheel_BackOff.gameObject).SetTarget(Wheel_BackOff.gameObject);
            EffectButtonEvent.Get(Wheel_BackOff.gameObject).SetPlayTweenFinishCallBackWithObj(BackOffMainPanel);
            EffectButtonEvent.Get(Wheel_BackOff.gameObject).IsPressTruePlaySound = false;
            Wheel_Rules = WheelPanel.Find("btn_rules");
            Wheel_RulesClose = WheelPanel.Find("center/Panel/CloseBtn");
            EffectButtonEvent.Get(Wheel_RulesClose.gameObject).SetTarget(Wheel_RulesClose.gameObject);
            EffectButtonEvent.Get(Wheel_RulesClose.gameObject).SetPlayTweenFinishCallBackWithObj(HideWheel_Rules);
            EffectButtonEvent.Get(Wheel_RulesClose.gameObject).IsPressTruePlaySound = false;
            Wheel_bk2 = WheelPanel.Find("center/Panel/bk/bk2");
            EffectButtonEvent.Get(Wheel_Rules.gameObject).SetTarget(Wheel_Rules.gameObject);
            EffectButtonEvent.Get(Wheel_Rules.gameObject).SetPlayTweenFinishCallBackWithObj(ShowWheel_Rules);
            Wheel_UiTable = WheelPanel.Find("SelectRoomScroll/UiGrid");
            // The wheel rules overlay starts hidden and opens through ShowWheel_Rules.
            WheelPanel.Find("center").gameObject.SetActive(false); ;
            // The download overlay starts hidden until UpdateProgress turns it on.
            blackforce.gameObject.SetActive(false);
            WhellItemprefab = WheelPanel.Find("0");

            FriendPanel_BackOff = FriendPanel.Find("BackOff");
            EffectButtonEvent.Get(FriendPanel_BackOff.gameObject).SetTarget(FriendPanel_BackOff.gameObject);
            EffectButtonEvent.Get(FriendPanel_BackOff.gameObject).SetPlayTweenFinishCallBackWithObj(BackOffMainPanel);
            FriendPanel_RecordShowBtn = FriendPanel.Find("RecordShowBtn");

            FriendPanel_Input = FriendPanel.Find("MainBK/Leftpage/input");
            // onSelect passes true when the input gains focus and false when it loses it.
            // InputFriensCode shows or hides the error text on that basis.
            UIEventListener.Get(FriendPanel_Input.gameObject).onSelect += InputFriensCode;
            EffectButtonEvent.Get(FriendPanel_RecordShowBtn.gameObject).SetTarget(FriendPanel_RecordShowBtn.gameObject);
            EffectButtonEvent.Get(FriendPanel_RecordShowBtn.gameObject).SetPlayTweenFinishCallBackWithObj(ShowRecordList);
            FriendPanel_JoinBtn = FriendPanel.Find("MainBK/Leftpage/jionbtn");
            EffectButtonEvent.Get(FriendPanel_JoinBtn.gameObject).SetTarget(FriendPanel_JoinBtn.gameObject);
            // The join button is wired to BackOffMainPanel, so pressing it behaves like the back
            // button.
            EffectButtonEvent.Get(FriendPanel_JoinBtn.gameObject).SetPlayTweenFinishCallBackWithObj(BackOffMainPanel);

            FriendPanel_CreatTableBtn = FriendPanel.Find("MainBK/Rightpage/backof");
            EffectButtonEvent.Get(FriendPanel_CreatTableBtn.gameObject).SetTarget(FriendPanel_CreatTableBtn.gameObject);
            EffectButtonEvent.Get(FriendPanel_CreatTableBtn.gameObject).SetPlayTweenFinishCallBackWithObj(InitSetTable);

            FriendPanel_CreatTable_CloseBtn = FriendPanel.Find("CreatTable/CloseBtn");
            EffectButtonEvent.Get(FriendPanel_CreatTable_CloseBtn.gameObject).SetTarget(FriendPanel_CreatTable_CloseBtn.gameObject);
            EffectButtonEvent.Get(FriendPanel_CreatTable_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(ShowFriendPanel);

            FriendPanel_CreatTable_JoinBtn = FriendPanel.Find("CreatTable/tableicon/jioninbtn");
            FriendPanel_CreatTable_CircleBtn = FriendPanel.Find("CreatTable/tableicon/circlebtn");
            FriendPanel_CreatTable_FriendsBtn = FriendPanel.Find("CreatTable/tableicon/friendsbtn");

            FriendPanel_SetTable_CreatBtn = FriendPanel.Find("SetTable/CreatBtn");
            EffectButtonEvent.Get(FriendPanel_SetTable_CreatBtn.gameObject).SetTarget(FriendPanel_SetTable_CreatBtn.gameObject);
            // The create button of the set-table dialog opens the created-table dialog through
            // InitTableCode.
            EffectButtonEvent.Get(FriendPanel_SetTable_CreatBtn.gameObject).SetPlayTweenFinishCallBackWithObj(InitTableCode);

            FriendPanel_SetTable_CloseBtn = FriendPanel.Find("SetTable/CloseBtn");
            EffectButtonEvent.Get(FriendPanel_SetTable_CloseBtn.gameObject).SetTarget(FriendPanel_SetTable_CloseBtn.gameObject);
            EffectButtonEvent.Get(FriendPanel_SetTable_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseSetTable);

            FriendPanel.Find("MainBK/Leftpage/inputtitel").GetComponent<UILabel>().text = TextManager.Instance.GetByID("");
            FriendPanel.Find("MainBK/Rightpage/tips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("");

            // The rules overlay and its opener start hidden. The room list drawing turns the
            // opener on only for the game types that have a rules page.
            RulesPanel.gameObject.SetActive(false);
            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
            GamePanel_titel = GamePanel.Find("titel");
            MainPanel_titel = MainPanel.Find("titel");
            NormalPanel_titel = NormalPanel.Find("titel");
            WheelPanel_titel = WheelPanel.Find("titel");

            // From here RefreshRoomOnline runs every frame through Main.updateEvent until
            // RemoveEvent detaches it.
            Main.updateEvent += RefreshRoomOnline;

            // Children of the main page table must be named "0" up to childCount - 1, because they
            // are found by index name rather than by GetChild.
            for (int i = 0; i < MainPanel.Find("SelectRoomScroll/Table").childCount; i++)
            {
                Transform newroomtype = MainPanel.Find("SelectRoomScroll/Table/" + i.ToString());
                EffectButtonEvent.Get(newroomtype.gameObject).SetTarget(newroomtype.gameObject, newroomtype.gameObject, ButtonEvent.Trigger.OnClick);
                EffectButtonEvent.Get(newroomtype.gameObject).SetPlayTweenFinishCallBackWithObj(RoomTypeSelectBtnEvent);
                _roomtypelist.Add(newroomtype);
            }
            // The three-room layout expects exactly the children "0", "1" and "2".
            for (int i = 0; i < 3; i++)
            {
                Transform room = NormalPanel.Find("SelectRoomScroll1/UiGrid/" + i.ToString());
                _normalthreeroomlist.Add(room.gameObject);
            }
            // All twelve game slots start hidden. InitGameTypeListUI turns on those named by a
            // game's ui_pos.
            for (int i = 0; i < 12; i++)
            {
                Transform game = GamePanel.Find("SelectGameScroll/Table/" + i.ToString());
                game.gameObject.SetActive(false);
                gamelist.Add(game);
            }
            // Wheel items are named one above their index ("1" to "5"). The same offset is undone
            // in RefreshRoomOnline with name - 1.
            for (int i = 0; i < 5; i++)
            {
                Transform room = WheelPanel.Find("SelectRoomScroll/UiGrid/" + (i + 1).ToString());
                EffectButtonEvent.Get(room.gameObject).SetTarget(room.gameObject, room.gameObject, ButtonEvent.Trigger.OnClick);
                EffectButtonEvent.Get(room.gameObject).SetPlayTweenFinishCallBackWithObj(ShowRegistrationPanel);
                _wheelroomlist.Add(room);
            }
        }
        /// <summary>
        /// Detaches both per-frame handlers. Removing a handler that was never added is a no-op for
        /// C# events, so calling this twice is harmless.
        /// </summary>
        public void RemoveEvent()
        {
            Main.updateEvent -= RefreshRoomOnline;
            Main.updateEvent -= UpdateProgress;
        }
        /// <summary>
        /// Returns at once if the view object is gone. Otherwise it shows the game list page and
        /// fills the game slots from RoomProxy before the base Show.
        /// </summary>
        public void ShowUI()
        {
            if (_view == null) { return; }
            _view.SetActive(true);
            ShowGameListPanel();
            InitGameTypeListUI();
            Show();
        }
        /// <summary>
        /// Back from a room list. With a single room type the room-type page was skipped on the way
        /// in, so the player goes back to the game list instead.
        /// </summary>
        private void BackOffMainPanel(GameObject go)
        {
            if (backoffmainpanel != null)
            {
                backoffmainpanel.Invoke();
            }
            if (gameroomtypelist.Count == 1)
            {
                ShowGameListPanel();
            }
            else
            {
                ShowMainPanel();
            }
            // EnterRoom hides the mahjong help for normal and wheel rooms, so it is shown again
            // when a mahjong or xzdd player backs out.
            if (gametype == GameId_Type.mahjong.ToString() || gametype == GameId_Type.xzdd.ToString())
            {
                GameFacade.Instance.SendNotification("LobbyMediatorSetMajhongHeloShow");
            }
        }
        private void BackOffGameListPanel(GameObject go)
        {
            ShowGameListPanel();
        }
        /// <summary>
        /// The opener's "text" label holds a rules page name, "zjh" or "sh", written by the room
        /// list drawing. That name chooses the page to show.
        /// </summary>
        private void Show_RulesPanel(GameObject go)
        {
            string gamename = go.transform.Find("text").GetComponent<UILabel>().text;
            RulesPanel.gameObject.SetActive(true);
            SetRulesPanel(gamename);
        }
        /// <summary>
        /// Activates the RulesPanel child whose name equals key and hides all the others.
        /// RulesPanelClose keeps the close button of the matching child. If no child matches, it
        /// keeps its previous value, which is null before the first match.
        /// </summary>
        private void SetRulesPanel(string key)
        {
            for (int i = 0; i < RulesPanel.childCount; i++)
            {
                if (key == RulesPanel.GetChild(i).gameObject.name)
                {
                    RulesPanel.GetChild(i).gameObject.SetActive(true);
                    RulesPanelClose = RulesPanel.Find(RulesPanel.GetChild(i).gameObject.name + "/Close");
                    UIEventListener.Get(RulesPanelClose.gameObject).onClick += HideRulesPanel;
                }
                else
                {
                    RulesPanel.GetChild(i).gameObject.SetActive(false);
                }
            }
            // Registers the chosen close button with InputMng, paired with HideRulesPanel, after
            // the loop has settled on the matching page.
            InputMng.instance.Add(RulesPanelClose.gameObject, HideRulesPanel);
        }
        /// <summary>
        /// go is not read here, so ShowWheelPanel can call this with null.
        /// </summary>
        private void ShowWheel_Rules(GameObject go)
        {
            InputMng.instance.Add(Wheel_RulesClose.gameObject, HideWheel_Rules);
            WheelPanel.Find("center").gameObject.SetActive(true);
        }
        /// <summary>
        /// Undoes the input stop and the "RoomMediator" mask lock taken in SetConfig or
        /// InitUpdatetips, then hides the update dialog.
        /// </summary>
        private void CloseUpdatePanel(GameObject go)
        {
            InputMng.instance.Start();
            GamePanel.Find("Updatetips").gameObject.SetActive(false);
            UIMask.Instance.UnLock("RoomMediator");
        }
        /// <summary>
        /// AssetsManager calls UpdateFinish when the download ends. The dialog is closed before the
        /// download runs. Removing UpdateProgress before adding it keeps it subscribed only once,
        /// even if this runs again. The alert is sent with true here and sent again with false by
        /// UpdateFinish.
        /// </summary>
        private void DownLoadStart(GameObject go)
        {
            AssetsManager.Instance.StartUpdate(UpdateFinish);
            CloseUpdatePanel(go);
            Main.updateEvent -= UpdateProgress;
            Main.updateEvent += UpdateProgress;
            GameFacade.Instance.SendNotification("AlertMediatorshowmanualtweenalert", new AlertTweenInfo(TextManager.Instance.GetByID("130028"), true));
        }
        /// <summary>
        /// Hides the wheel rules overlay. The rules flag in PlayerPrefs is left as it is.
        /// </summary>
        public void HideWheel_Rules(GameObject go)
        {
            WheelPanel.Find("center").gameObject.SetActive(false);

        }
        public void HideRulesPanel(GameObject go)
        {
            RulesPanel.gameObject.SetActive(false);
        }
        private void ShowRegistrationPanel(GameObject go)
        {
            if (showregistrationPanel != null) { showregistrationPanel(go); }
        }
        /// <summary>
        /// Sets the game slots from RoomProxy.gameroomList. game_state "-1" hides the slot. "1"
        /// shows it fully opaque and clickable. "0" shows it at 0.4 alpha with its collider off.
        /// Any other state shows the slot and leaves its colour and collider unchanged. ui_pos must
        /// parse to 0–11, or int.Parse or the list index throws.
        /// </summary>
        public void InitGameTypeListUI()
        {
            if (_view == null) { return; }
            foreach (var tempeditor in RoomProxy.gameroomList)
            {
                if (tempeditor.Value.game_state != "-1")
                {
                    gamelist[int.Parse(tempeditor.Value.ui_pos)].gameObject.SetActive(true);
                    if (tempeditor.Value.game_state == "1")
                    {
                        gamelist[int.Parse(tempeditor.Value.ui_pos)].Find("game_icon").GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                        gamelist[int.Parse(tempeditor.Value.ui_pos)].Find("game_icon").GetComponent<Collider>().enabled = true;
                    }
                    if (tempeditor.Value.game_state == "0")
                    {
                        gamelist[int.Parse(tempeditor.Value.ui_pos)].Find("game_icon").GetComponent<UISprite>().color = new Color(1, 1, 1, 0.4f);
                        gamelist[int.Parse(tempeditor.Value.ui_pos)].Find("game_icon").GetComponent<Collider>().enabled = false;
                    }
                    SetGameItem(gamelist[int.Parse(tempeditor.Value.ui_pos)].gameObject, tempeditor.Value);
                }
                else
                {
                    gamelist[int.Parse(tempeditor.Value.ui_pos)].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Copies the game data into labels on the slot. Later code reads these labels back as its
        /// data: game_csv and type in SelectGameCallBack, bkname in UpdateFinish. The "watie"
        /// marker is shown only for state "0".
        /// </summary>
        private void SetGameItem(GameObject go, GameItemData data)
        {
            if (data.game_state == "0")
            {
                go.transform.Find("game_icon/watie").gameObject.SetActive(true);
            }
            else
            {
                go.transform.Find("game_icon/watie").gameObject.SetActive(false);
            }
            go.transform.Find("game_icon").GetComponent<UISprite>().spriteName = data.game_icon;
            go.transform.Find("progress").gameObject.SetActive(false);
            go.transform.Find("game_icon/loading_icon").gameObject.SetActive(false);
            go.transform.Find("game_icon/game_name").GetComponent<UILabel>().text = data.game_name;
            go.transform.Find("game_icon/type").GetComponent<UILabel>().text = data.game_type;
            go.transform.Find("game_icon/game_csv").GetComponent<UILabel>().text = data.game_csv;
            go.transform.Find("game_icon/bkname").GetComponent<UILabel>().text = data.bk_name;
            EffectButtonEvent.Get(go.transform.Find("game_icon").gameObject).SetTarget(go.transform.Find("game_icon").gameObject);
            EffectButtonEvent.Get(go.transform.Find("game_icon").gameObject).SetPlayTweenFinishCallBackWithObj(SelectGameEvent);
        }
        /// <summary>
        /// Locks the UI camera until UpdateFinish unlocks it, and stores the clicked icon for the
        /// rest of the update flow.
        /// </summary>
        private void SelectGameEvent(GameObject go)
        {
            GameCamera.Instance.LockUICamera();
            currgameitem = go.transform;
            SelectGameCallBack();
        }
        /// <summary>
        /// Reads the config-lib name and game type back from the hidden labels. Enum.Parse throws
        /// ArgumentException if the game_csv text is not a ConfigLib name, and then SetConfig is
        /// never reached.
        /// </summary>
        private void SelectGameCallBack()
        {
            string configlib = currgameitem.Find("game_csv").GetComponent<UILabel>().text;
            ConfigManager.ConfigLib myConfigLib = (ConfigLib)Enum.Parse(typeof(ConfigLib), configlib);
            string gamename = currgameitem.Find("type").GetComponent<UILabel>().text;
            SetConfig(configlib, gamename);
        }
        /// <summary>
        /// Maps gameid to its GameId_Type, loads that game's config text, fills GameRoomList and
        /// looks up the room's type. GameProxy then starts the game with that type. It throws if
        /// the game or the room is missing from the lists.
        /// </summary>
        private void RoomInitGame(string gameid, int roomid)
        {
            GameId_Type list_gametype = GlobalVar.GetGameIdType(gameid);
            ConfigLib configlib = (ConfigLib)Enum.Parse(typeof(ConfigLib), RoomProxy.gameroomList[list_gametype.ToString()].game_csv);
            GameId_Type myGameId = (GameId_Type)Enum.Parse(typeof(GameId_Type), list_gametype.ToString());
            string Configlib_Text = ConfigManager.instance.Get((ConfigLib)configlib);
            XDataMessage.InitGameID(gameid);
            GameRoomList.InitRoomList(Configlib_Text, gameid);
            int temproomType = GameRoomList.GetRoomById(gameid, roomid).room_Type;
            GameProxy gp = GameFacade.Instance.RetrieveProxy("GameProxy") as GameProxy;
            gp.InitGame(gameid, temproomType);
        }
        /// <summary>
        /// Records the chosen game and starts the update check, which returns through
        /// CheckUpdateListCallback. Input is stopped, the "RoomMediator" mask locked and the
        /// loading indicator shown here. The loading indicator is hidden in the callback, and input
        /// and mask are restored by CloseUpdatePanel or UpdateFinish.
        /// </summary>
        public void SetConfig(string configlib, string gid_type)
        {
            GameId_Type list_gametype = GlobalVar.GetGameIdType(gid_type);
            gametype = list_gametype.ToString();
            gamecsv = configlib;
            myEnumA = (ConfigLib)Enum.Parse(typeof(ConfigLib), configlib);
            myEnumB = (GameId_Type)Enum.Parse(typeof(GameId_Type), list_gametype.ToString());
            gameid = GlobalVar.GetGameID(myEnumB);
            XDataMessage.InitGameID(gameid);
            AssetsManager.Instance.CheckUpdateList(CheckUpdateListCallback);
            InputMng.instance.Stop();
            UIMask.Instance.Lock("RoomMediator", 10);
            UILoading.Instance.Show("RoomMediator");
        }
        /// <summary>
        /// Handles the result of the update check. On a LAN connection the download starts at once.
        /// Otherwise sizeSum / 1024 is compared with 2.5: sizeSum 3072 gives 3.0 and opens the
        /// update dialog, while 2048 gives 2.0 and downloads directly.
        /// </summary>
        private void CheckUpdateListCallback(bool update, int sizeSum)
        {
            UILoading.Instance.Hide("RoomMediator");
            if (update)
            {
                if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    // The download button object is passed only because DownLoadStart expects a
                    // GameObject. It hands it on to CloseUpdatePanel, which does not read it.
                    DownLoadStart(GameUpdateDownBtn.gameObject);
                }
                else
                {
                    float filesizeM = ((float)sizeSum) / 1024.0f;
                    if (filesizeM > 2.5f)
                    {
                        InitUpdatetips(filesizeM);
                    }
                    else
                    {
                        DownLoadStart(GameUpdateDownBtn.gameObject);
                    }
                }
            }
            else
            {
                // With nothing to update, the room list is loaded from the current config here.
                // UpdateFinish then loads it again and builds the page.
                var str = ConfigManager.instance.GetCur((uint)myEnumA);
                GameRoomList.InitRoomList(str, gameid);
                gameroomtypelist = GameRoomList.GetRoomTypeList();
                UpdateFinish();
            }
        }
        /// <summary>
        /// Common end of both update paths. It reloads the room config, restores input, mask and
        /// camera, sets the lobby background from the bkname label, clears the download UI and
        /// opens the room-type page. currgameitem must still point at the clicked icon.
        /// </summary>
        private void UpdateFinish()
        {
            var str = ConfigManager.instance.GetCur((uint)myEnumA);
            GameRoomList.InitRoomList(str, gameid);
            gameroomtypelist = GameRoomList.GetRoomTypeList();
            InputMng.instance.Start();
            UIMask.Instance.UnLock("RoomMediator");
            string background = this.currgameitem.transform.Find("bkname").GetComponent<UILabel>().text;
            LobbyView.Setbackground1(background);
            GameCamera.Instance.UnLockUICamera();
            // Puts the overlay back under GamePanel at its origin before hiding it.
            blackforce.parent = GamePanel;
            blackforce.localPosition = Vector3.zero;
            blackforce.gameObject.SetActive(false);
            currgameitem.parent.Find("progress").gameObject.SetActive(false);
            Main.updateEvent -= UpdateProgress;
            GameFacade.Instance.SendNotification("AlertMediatorshowmanualtweenalert", new AlertTweenInfo(TextManager.Instance.GetByID("130028"), false));
            ShowMainPanel();
            GameFacade.Instance.SendNotification("LobbyMediatortop menu active1", false);
            if (gametype == GameId_Type.mahjong.ToString() || gametype == GameId_Type.xzdd.ToString())
            {
                GameFacade.Instance.SendNotification("LobbyMediatorSetMajhongHeloShow");
            }
            // Runs last, so the room-type buttons are filled only after the main page has been
            // activated.
            InitRoomTypeListUI();
        }
        /// <summary>
        /// Hides every room-type button, then places each room type on the button whose list index
        /// equals its configured ui_pos. The config key is site_count + room_type + gamecsv; for
        /// example 4, 0 and "abc" give "40abc".
        /// </summary>
        public void InitRoomTypeListUI()
        {
            GameFacade.Instance.SendNotification("LobbyMediatorSetTipsTimeHide");
            InputMng.instance.Add(MainPanel_BackOff.gameObject, BackOffGameListPanel);
            int threeIndex = 0;
            for (int i = 0; i < _roomtypelist.Count; i++)
            {
                _roomtypelist[i].gameObject.SetActive(false);
            }
            while (gameroomtypelist.Count > threeIndex)
            {
                for (int i = 0; i < _roomtypelist.Count; i++)
                {
                    // The key is rebuilt for each candidate button. It depends only on threeIndex,
                    // so the value is the same for every i.
                    string roomonfi = gameroomtypelist[threeIndex].site_count.ToString() + gameroomtypelist[threeIndex].room_type.ToString() + gamecsv;
                    if (i.ToString() == RoomProxy.roomconfiglist[roomonfi].ui_pos)
                    {
                        _roomtypelist[i].gameObject.SetActive(true);
                        _roomtypelist[i].Find("site").GetComponent<UILabel>().text = gameroomtypelist[threeIndex].site_count.ToString();
                        _roomtypelist[i].Find("type").GetComponent<UILabel>().text = gameroomtypelist[threeIndex].room_type.ToString();
                        // Parses back the room type just written, to count the rooms of this type
                        // and site count below.
                        int roomid = int.Parse(_roomtypelist[i].Find("type").GetComponent<UILabel>().text);
                        _roomtypelist[i].Find("icon1").GetComponent<UISprite>().spriteName = RoomProxy.roomconfiglist[roomonfi].iconbk;
                        _roomtypelist[i].Find("icon1").GetComponent<UISprite>().MakePixelPerfect();
                        _roomtypelist[i].Find("icon1/icon2").GetComponent<UISprite>().spriteName = RoomProxy.roomconfiglist[roomonfi].icon;
                        _roomtypelist[i].Find("icon1/icon2").GetComponent<UISprite>().MakePixelPerfect();
                        _roomtypelist[i].Find("text").GetComponent<UILabel>().text = RoomProxy.roomconfiglist[roomonfi].game_name;
                        _roomtypelist[i].Find("text/text").GetComponent<UILabel>().text = RoomProxy.roomconfiglist[roomonfi].game_ticp;
                        // With no rooms, the button gets the "av5" sprite and its collider is
                        // turned off. Otherwise a btncolor longer than one character replaces the
                        // sprite and turns the collider on. A shorter btncolor leaves the sprite
                        // and collider as they were.
                        if (GameRoomList.GetGameRoomList(roomid, gameroomtypelist[threeIndex].site_count).Count < 1)
                        {
                            _roomtypelist[i].GetComponent<UISprite>().spriteName = "av5";
                            _roomtypelist[i].transform.GetComponent<Collider>().enabled = false;
                        }
                        else if (RoomProxy.roomconfiglist[roomonfi].btncolor.Length > 1)
                        {
                            _roomtypelist[i].GetComponent<UISprite>().spriteName = RoomProxy.roomconfiglist[roomonfi].btncolor;
                            _roomtypelist[i].transform.GetComponent<Collider>().enabled = true;
                        }
                        // threeIndex moves on only after a match. break ends the scan, and the
                        // outer while starts again from button 0 for the next room type.
                        threeIndex++;
                        break;
                    }

                }
            }

            // A single room type skips the room-type page. The choice is read from button 0's
            // labels, the list is loaded, and the room list is drawn one frame later through tt.
            if (gameroomtypelist.Count == 1)
            {
                room_type = _roomtypelist[0].Find("type").GetComponent<UILabel>().text;
                suite_count = _roomtypelist[0].Find("site").GetComponent<UILabel>().text;
                roomtypeselect();
                GetGameRoomList();
                Main.instance.StartCoroutine(tt());
            }

            // The title comes from the game entry under gametype, not from the room config.
            MainPanel_titel.GetComponent<UISprite>().spriteName = RoomProxy.gameroomList[this.gametype].game_titel;
            MainPanel_titel.GetComponent<UISprite>().MakePixelPerfect();
            SetUICamera(true);
        }
        /// <summary>
        /// Waits until the end of the frame, and draws the list only if the view still exists by
        /// then.
        /// </summary>
        private IEnumerator tt()
        {
            yield return new WaitForEndOfFrame();
            if (_view != null)
            {
                InitNormalRoomListUI();
            }
        }

        /// <summary>
        /// Counts the rooms with IsShow set. Exactly three uses the fixed three-item layout. Any
        /// other count, including zero, uses the cloned grid. The title and background come from
        /// the room config when both the type and the site count are known.
        /// </summary>
        public void InitNormalRoomListUI()
        {
            int number = 0;
            for (int i = 0; i < gameroomlist.Count; i++)
            {
                if (gameroomlist[i].IsShow)
                {
                    number++;
                }
            }
            ShowSecondPanel();
            if (number == 3)
            {
                NormalScroll.gameObject.SetActive(false);
                NormalScroll1.gameObject.SetActive(true);
                CreatThreeNorRoom(number);
            }
            else
            {
                NormalScroll.gameObject.SetActive(true);
                NormalScroll1.gameObject.SetActive(false);
                CreatFourNorRoom(number);
            }
            if (room_type != string.Empty && suite_count != string.Empty)
            {
                string roomtypekey = suite_count + room_type + this.gamecsv;

                NormalPanel_titel.GetComponent<UISprite>().spriteName = RoomProxy.roomconfiglist[roomtypekey].game_titel;
                NormalPanel_titel.GetComponent<UISprite>().MakePixelPerfect();
                // The background name is the room config's title with "_bk" appended; for example,
                // title "t1" gives "t1_bk".
                LobbyView.Setbackground2(RoomProxy.roomconfiglist[roomtypekey].game_titel + "_bk");
            }
            // The timer is reset so the next online-count refresh comes a full interval after this
            // redraw.
            refroomtimer = 0;
        }
        /// <summary>
        /// Waits until the end of the frame so that the table repositions after the items activated
        /// in this frame. It then resets the given progress bar to 0.
        /// </summary>
        private IEnumerator ItemProgressBar_ProgressBarSetVal(GameObject go)
        {
            yield return new WaitForEndOfFrame();
            if (_view != null)
            {
                SecondPanel_UiTable.GetComponent<UITable>().repositionNow = true;
                if (go != null && go.GetComponent<UIProgressBar>() != null) { go.GetComponent<UIProgressBar>().value = 0; }
            }
        }
        /// <summary>
        /// temporary counts the shown rooms, so the k-th shown room fills the k-th fixed item. Each
        /// item is renamed to its room index + 1, which picks its colour and its "av (n)" sprite.
        /// For example, if rooms 0, 2 and 3 are shown, the items are named "1", "3" and "4".
        /// </summary>
        private void CreatThreeNorRoom(int room)
        {
            int temporary = 0;
            for (int i = 0; i < gameroomlist.Count; i++)
            {
                if (gameroomlist[i].IsShow)
                {
                    GameObject clone = _normalthreeroomlist[temporary];
                    // The new name is also what RefreshRoomOnline uses to map an item back to its
                    // room, as name - 1.
                    clone.name = (i + 1).ToString();
                    EffectButtonEvent.Get(clone.gameObject).SetTarget(clone.gameObject, clone.gameObject, ButtonEvent.Trigger.OnClick);
                    EffectButtonEvent.Get(clone.gameObject).SetPlayTweenFinishCallBackWithObj(EnterRoomBtnEvent);
                    switch (clone.name)
                    {
                        case "1":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);

                            }
                            break;
                        case "3":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                            }
                            break;
                        case "2":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                            }
                            break;
                        case "5":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                            }
                            break;
                        case "4":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                            }
                            break;
                    }

                    clone.GetComponent<UISprite>().spriteName = "av (" + clone.name + ")";
                    // A base score below 1 writes the free label at size 35 and hides the prompt.
                    // The game-type switch below writes the score text in every listed case, so
                    // the free label stays only for game types the switch does not list.
                    if (gameroomlist[i].base_score < 1)
                    {
                        clone.transform.Find("score").GetComponent<UILabel>().text = "免费赚豆";
                        clone.transform.Find("score").GetComponent<UILabel>().fontSize = 35;
                        clone.transform.Find("prompt").gameObject.SetActive(false);
                    }
                    else
                    {
                        clone.transform.Find("prompt").gameObject.SetActive(true);
                        clone.transform.Find("score").GetComponent<UILabel>().fontSize = 44;
                    }

                    // Hidden labels that EnterRoomBtnEvent reads when this item is clicked.
                    clone.transform.Find("gameid").GetComponent<UILabel>().text = gameroomlist[i].gameid;
                    clone.transform.Find("roomid").GetComponent<UILabel>().text = gameroomlist[i].room_id.ToString();

                    // The online counter is shown or hidden by the global show_online_count flag.
                    // The count text is written either way.
                    if (GameRoomList.show_online_count)
                    {
                        clone.transform.Find("online").GetComponent<UILabel>().enabled = true;
                        clone.transform.Find("online").gameObject.SetActive(true);
                    }
                    else
                    {
                        clone.transform.Find("online").GetComponent<UILabel>().enabled = false;
                        clone.transform.Find("online").gameObject.SetActive(false);
                    }

                    clone.transform.Find("online/text").GetComponent<UILabel>().text = gameroomlist[i].user_count.ToString();
                    clone.transform.Find("roomtitles").GetComponent<UILabel>().text = GetRoomGradeName(gameroomlist[i].room_grade);
                    // Switches on the global GAME_ID rather than on this view's gameid. The switch
                    // sets the prompt, the score source (base_score or max_lose_win) and the rules
                    // opener. The opener texts "zjh" and "sh" match the rules page names.
                    switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
                    {
                        case GameId_Type.mahjong:
                        case GameId_Type.xzdd:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "底";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].base_score);
                            break;
                        case GameId_Type.zjh:
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "带入";
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "zjh";
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(true);
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].max_lose_win);
                            break;
                        case GameId_Type.sh:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(true);
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "sh";
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "带入";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].max_lose_win);
                            break;
                        case GameId_Type.pdk:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "ddz";
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "底";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].base_score);
                            break;
                        case GameId_Type.jzd:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "jzd";
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "底";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].base_score);
                            break;
                    }

                    temporary++;
                }
            }
        }
        /// <summary>
        /// Adds one batch of six clones, named "1" to "6", whenever fewer than num clones exist.
        /// For example, with no clones and num 4 it makes six clones; a later call with num 5 makes
        /// none.
        /// </summary>
        private void CreatItemRoom(int num)
        {
            if (_normalroomlist.Count < num)
            {
                for (int i = 0; i < 6; i++)
                {
                    GameObject clone = (GameObject)GameObject.Instantiate(NorItemprefab.gameObject);
                    clone.name = (i + 1).ToString();
                    // The clones go under the general grid with their scale and rotation reset to
                    // the defaults.
                    clone.transform.parent = SecondPanel_UiTable.transform;
                    clone.transform.localScale = Vector3.one;
                    clone.transform.localEulerAngles = Vector3.zero;
                    _normalroomlist.Add(clone);
                }
            }
        }
        /// <summary>
        /// Draws the cloned grid. Every clone is hidden first. Then clone i is shown for each room
        /// i that has IsShow set, so clone names, colours and sprites stay fixed to the room's
        /// position in gameroomlist.
        /// </summary>
        private void CreatFourNorRoom(int room)
        {
            CreatItemRoom(room);
            for (int i = 0; i < _normalroomlist.Count; i++)
            {
                _normalroomlist[i].SetActive(false);

            }
            for (int i = 0; i < gameroomlist.Count; i++)
            {
                if (gameroomlist[i].IsShow)
                {
                    // Clone i is indexed by the room's index, so every room index drawn must be
                    // below the number of clones that exist.
                    GameObject clone = _normalroomlist[i];
                    clone.SetActive(true);
                    EffectButtonEvent.Get(clone.gameObject).SetTarget(clone.gameObject, clone.gameObject, ButtonEvent.Trigger.OnClick);
                    EffectButtonEvent.Get(clone.gameObject).SetPlayTweenFinishCallBackWithObj(EnterRoomBtnEvent);
                    switch (clone.name)
                    {
                        case "1":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);

                            }
                            break;
                        case "3":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                            }
                            break;
                        case "2":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                            }
                            break;
                        case "5":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                            }
                            break;
                        case "4":
                            {
                                clone.transform.Find("roomtitles").GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                                clone.transform.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                            }
                            break;
                    }

                    clone.GetComponent<UISprite>().spriteName = "av (" + clone.name + ")";
                    // Same rule as in the three-item layout: the free label survives only for game
                    // types that the switch below does not list.
                    if (gameroomlist[i].base_score < 1)
                    {
                        clone.transform.Find("score").GetComponent<UILabel>().text = "免费赚豆";
                        clone.transform.Find("score").GetComponent<UILabel>().fontSize = 35;
                        clone.transform.Find("prompt").gameObject.SetActive(false);
                    }
                    else
                    {
                        clone.transform.Find("prompt").gameObject.SetActive(true);
                        clone.transform.Find("score").GetComponent<UILabel>().fontSize = 44;
                    }
                    if (GameRoomList.show_online_count)
                    {
                        clone.transform.Find("online").GetComponent<UILabel>().enabled = true;
                        clone.transform.Find("online").gameObject.SetActive(true);
                    }
                    else
                    {
                        clone.transform.Find("online").GetComponent<UILabel>().enabled = false;
                        clone.transform.Find("online").gameObject.SetActive(false);
                    }
                    clone.transform.Find("gameid").GetComponent<UILabel>().text = gameroomlist[i].gameid;
                    clone.transform.Find("roomid").GetComponent<UILabel>().text = gameroomlist[i].room_id.ToString();

                    clone.transform.Find("online/text").GetComponent<UILabel>().text = gameroomlist[i].user_count.ToString();
                    clone.transform.Find("roomtitles").GetComponent<UILabel>().text = GetRoomGradeName(gameroomlist[i].room_grade);

                    switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
                    {
                        case GameId_Type.mahjong:
                        case GameId_Type.xzdd:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "底";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].base_score);
                            break;
                        case GameId_Type.zjh:
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "带入";
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "zjh";
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(true);
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].max_lose_win);
                            break;
                        case GameId_Type.sh:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(true);
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "sh";
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "带入";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].max_lose_win);
                            break;
                        case GameId_Type.pdk:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "ddz";
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "底";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].base_score);
                            break;
                        case GameId_Type.jzd:
                            SecondPanel_DetailedRulesBtn.gameObject.SetActive(false);
                            SecondPanel_DetailedRulesBtn.FindChild("text").GetComponent<UILabel>().text = "jzd";
                            clone.transform.Find("prompt").GetComponent<UILabel>().text = "底";
                            clone.transform.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].base_score);
                            break;
                    }
                }
            }
            // The table is repositioned now, and again one frame later through the coroutine once
            // the activated items are laid out.
            SecondPanel_UiTable.GetComponent<UITable>().repositionNow = true;
            Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal(SecondPanel_Slider.gameObject));
        }
        /// <summary>
        /// Maps grade ids 0–4 to the five grade names. Any other id returns an empty string.
        /// </summary>
        private string GetRoomGradeName(int id)
        {
            string rtn = string.Empty;
            switch (id)
            {
                case 0:
                    rtn = "新手场";
                    break;
                case 1:
                    rtn = "初级场";
                    break;
                case 2:
                    rtn = "中级场";
                    break;
                case 3:
                    rtn = "高级场";
                    break;
                case 4:
                    rtn = "大师场";
                    break;
            }
            return rtn;
        }
        /// <summary>
        /// Destroys each clone and empties the list. After this, CreatItemRoom will make a fresh
        /// batch on the next draw.
        /// </summary>
        private void DestroyNorList()
        {
            for (int i = 0; i < _normalroomlist.Count; i++)
            {
                GameObject.DestroyObject(_normalroomlist[i]);
            }
            _normalroomlist.Clear();
        }
        /// <summary>
        /// Destroys the wheel entries and empties the list, so later wheel calls see no items.
        /// </summary>
        private void DestroyWheelList()
        {
            for (int i = 0; i < _wheelroomlist.Count; i++)
            {
                GameObject.DestroyObject(_wheelroomlist[i]);
            }
            _wheelroomlist.Clear();
        }
        /// <summary>
        /// Draws the wheel rooms. If no rooms are loaded, it falls back to room type 2 with site
        /// count 4. Slots past the end of the list are hidden. For each slot inside the list, the
        /// room's IsShow value decides at the end whether the slot stays visible.
        /// </summary>
        public void InitWheelRoomListUI()
        {
            if (gameroomlist.Count == 0)
            {
                gameroomlist = GameRoomList.GetGameRoomList(int.Parse("2"), int.Parse("4"));
            }
            for (int i = 0; i < _wheelroomlist.Count; i++)
            {
                Transform item = _wheelroomlist[i];
                if (i < gameroomlist.Count)
                {
                    item.gameObject.SetActive(true);
                    // The visible score is shortened by TransformTextUnit. The full value goes
                    // into the child label.
                    item.Find("score").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].match_award_max);
                    item.Find("score/text").GetComponent<UILabel>().text = gameroomlist[i].match_award_max.ToString();
                    item.Find("gameid").GetComponent<UILabel>().text = gameroomlist[i].gameid;
                    item.Find("roomid").GetComponent<UILabel>().text = gameroomlist[i].room_id.ToString();

                    if (GameRoomList.show_online_count)
                    {
                        item.Find("online").GetComponent<UILabel>().enabled = true;
                        item.Find("online").gameObject.SetActive(true);
                    }
                    else
                    {
                        item.Find("online").GetComponent<UILabel>().enabled = false;
                        item.Find("online").gameObject.SetActive(false);
                    }

                    item.Find("online/text").GetComponent<UILabel>().text = gameroomlist[i].user_count.ToString();
                    switch (item.name)
                    {
                        case "1":
                            {
                                item.Find("roomtitles").GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);
                                item.Find("roomtitles/text").GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);
                                item.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(180f / 255f, 242f / 255f, 177f / 255f);
                            }
                            break;
                        case "3":
                            {
                                item.Find("roomtitles").GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                                item.Find("roomtitles/text").GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                                item.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(183f / 255f, 234f / 255f, 235f / 255f);
                            }
                            break;
                        case "2":
                            {
                                item.Find("roomtitles").GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                                item.Find("roomtitles/text").GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                                item.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(213f / 255f, 211f / 255f, 233f / 255f);
                            }
                            break;
                        case "5":
                            {
                                item.Find("roomtitles").GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                                item.Find("roomtitles/text").GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                                item.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(238f / 255f, 223f / 255f, 190f / 255f);
                            }
                            break;
                        case "4":
                            {
                                item.Find("roomtitles").GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                                item.Find("roomtitles/text").GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                                item.Find("prompt").gameObject.GetComponent<UILabel>().color = new Color(226f / 255f, 190f / 255f, 190f / 255f);
                            }
                            break;
                    }
                    // A join cost of 0 writes the free label and hides the ticket sprite by alpha
                    // 0. A paid room shows its cost with a suffix and shows the ticket sprite only
                    // when the player holds at least one ticket.
                    if (gameroomlist[i].match_join_cost == 0)
                    {
                        item.Find("roomtitles").GetComponent<UILabel>().text = "免费场";
                        item.Find("roomtitles").GetComponent<UILabel>().fontSize = 35;
                        item.Find("roomtitles/text").gameObject.SetActive(false);
                        item.Find("tickets").GetComponent<UISprite>().alpha = 0;
                        item.Find("tickets/text").GetComponent<UILabel>().text = "0";
                    }
                    else
                    {
                        item.Find("roomtitles").GetComponent<UILabel>().fontSize = 30;
                        item.Find("roomtitles").GetComponent<UILabel>().text = TransformTextUnit(gameroomlist[i].match_join_cost) + "豆";
                        if (MyTableInfo.GetMatchTicket(gameroomlist[i].gameid, gameroomlist[i].room_id) >= 1)
                        {
                            item.Find("tickets").gameObject.SetActive(true);
                            int num = MyTableInfo.GetMatchTicket(gameroomlist[i].gameid, gameroomlist[i].room_id);
                            item.Find("tickets/text").GetComponent<UILabel>().text = num.ToString();
                        }
                        else
                        {
                            item.Find("tickets").gameObject.SetActive(false);
                            item.Find("tickets/text").GetComponent<UILabel>().text = "0";
                        }
                    }

                    if (!gameroomlist[i].IsShow)
                    {
                        item.gameObject.SetActive(false);
                    }
                    else
                    {
                        item.gameObject.SetActive(true);
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
            // Slider position and table layout are set one frame later, once the active items are
            // final.
            Main.instance.StartCoroutine(WheelSlider());
            if (room_type != string.Empty && suite_count != string.Empty)
            {
                string roomtypekey = suite_count + room_type + this.gamecsv;

                WheelPanel_titel.GetComponent<UISprite>().spriteName = RoomProxy.roomconfiglist[roomtypekey].game_titel;
                WheelPanel_titel.GetComponent<UISprite>().MakePixelPerfect();
                LobbyView.Setbackground2(RoomProxy.roomconfiglist[roomtypekey].game_titel + "_bk");
            }
        }
        /// <summary>
        /// Counts the wheel items still active after the frame. Three or fewer set the slider to
        /// 0.5, more set it to 0. The table is repositioned only if a UISlider is found.
        /// </summary>
        private IEnumerator WheelSlider()
        {
            yield return new WaitForEndOfFrame();
            if (_view != null)
            {
                int isshow = 0;
                foreach (Transform tra in _wheelroomlist)
                {
                    if (tra.gameObject.activeSelf)
                    {
                        isshow++;
                    }
                }
                if (Wheel_Slider.GetComponent<UISlider>() != null)
                {
                    if (isshow <= 3)
                    {
                        Wheel_Slider.GetComponent<UISlider>().value = 0.5f;
                    }
                    else
                    {
                        Wheel_Slider.GetComponent<UISlider>().value = 0;
                    }
                    Wheel_UiTable.GetComponent<UITable>().repositionNow = true;
                }
            }
        }
        /// <summary>
        /// Fills the update dialog with the selected game's icon and name. The size is shown with
        /// one decimal; for example 3.04 gives "3.0 M", and a non-positive size gives "0 M". The
        /// mask is locked again until CloseUpdatePanel unlocks it.
        /// </summary>
        private void InitUpdatetips(float size)
        {
            GameItemData data = RoomProxy.gameroomList[gametype];
            GamePanel.Find("Updatetips").gameObject.SetActive(true);
            GamePanel.Find("Updatetips/Icon").GetComponent<UISprite>().spriteName = data.game_icon;
            GamePanel.Find("Updatetips/text/text").GetComponent<UILabel>().text = "【" + data.game_name + "】";
            if (size > 0)
            {
                GamePanel.Find("Updatetips/text1/text").GetComponent<UILabel>().text = size.ToString("0.0") + " M";
            }
            else
            {
                GamePanel.Find("Updatetips/text1/text").GetComponent<UILabel>().text = "0 M";
            }
            UIMask.Instance.Lock("RoomMediator", 10);
        }
        /// <summary>
        /// Chooses the unit by the length of the number's default text, not by its value. Fewer
        /// than 5 characters are returned as they are. 5–8 are divided by 10000, so 25000 gives
        /// "2.5" with the ten-thousand suffix. 9 or more are divided by 100000000. The length
        /// counts "." and "-" too, so 1234.5 (length 6) becomes 0.12345 with the suffix.
        /// </summary>
        private string TransformTextUnit(double var)
        {
            int len = var.ToString().Length;
            if (len < 5)
            {
                return var.ToString();
            }
            if (len >= 5 && len < 9)
            {
                return (var / 10000f).ToString() + "万";
            }
            return (var / 100000000f).ToString() + "亿";
        }
        #region Ui
        private void InitInvitationUI()
        {

        }
        public void CloseInvitationPanel(GameObject go)
        {

        }
        private void InvitationSubmitBtnEvent(GameObject go)
        {

        }
        private void Invitation_PasteEvent(GameObject go)
        {

        }
        public void Set_Invitation_Paste(string str)
        {

        }
        #endregion
        /// <summary>
        /// Raises showregistrationPanel for each wheel item whose roomid label equals roomid.
        /// Nothing happens if none matches.
        /// </summary>
        public void TicketEventToWhell(string roomid)
        {
            for (int i = 0; i < _wheelroomlist.Count; i++)
            {
                if (_wheelroomlist[i].Find("roomid").GetComponent<UILabel>().text == roomid)
                {
                    if (showregistrationPanel != null) { showregistrationPanel(_wheelroomlist[i].gameObject); }
                }
            }
        }
        public void Invitation_Input_OnValueChange(GameObject go, bool state)
        {

        }
        /// <summary>
        /// Loads rooms only when both values are set. int.Parse throws FormatException if either
        /// label holds text that is not a number.
        /// </summary>
        public void GetGameRoomList()
        {
            if (room_type != string.Empty && suite_count != string.Empty)
            {
                gameroomlist = GameRoomList.GetGameRoomList(int.Parse(room_type), int.Parse(suite_count));
            }
        }
        /// <summary>
        /// Stores the clicked room-type button and continues in RoomTypeSelectBackCall.
        /// </summary>
        private void RoomTypeSelectBtnEvent(GameObject go)
        {
            currroom = go.transform;
            RoomTypeSelectBackCall();
        }
        /// <summary>
        /// Reads the choice from the labels InitRoomTypeListUI wrote on the button.
        /// </summary>
        private void RoomTypeSelectBackCall()
        {
            room_type = currroom.Find("type").GetComponent<UILabel>().text;
            suite_count = currroom.Find("site").GetComponent<UILabel>().text;
            EnterRoom(room_type, suite_count);
        }
        /// <summary>
        /// Sets the room type and site count, loads their rooms and routes on the key suite_count +
        /// room_type. "40", "20" and "30" open the normal list. "42" opens the wheel page. "43"
        /// checks phone binding. "34" and "44" hand the first room to RoomProxy and send
        /// "toppricematch". Other keys do nothing.
        /// </summary>
        public void EnterRoom(string roomtype, string suitecount)
        {
            room_type = roomtype;
            suite_count = suitecount;
            GetGameRoomList();
            // roomtypeselect is not raised for room type "3", site count "0", or the two match
            // keys "34" and "44".
            if (roomtypeselect != null && room_type != "3" && suite_count != "0" && suite_count + room_type != "34" && suite_count + room_type != "44")
            {
                roomtypeselect();
            }
            switch (suite_count + room_type)
            {
                case "40":
                case "20":
                case "30":
                    {
                        GameFacade.Instance.SendNotification("LobbyMediatorSetMajhongHeloHide");
                        InitNormalRoomListUI();
                    }
                    break;
                case "1":
                    break;
                case "42":
                    {
                        GameFacade.Instance.SendNotification("LobbyMediatorSetMajhongHeloHide");
                        ShowWheelPanel();
                        
                    }
                    break;
                case "43":
                    {
                        PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
                        // Only a player with a bound phone goes on to the invitation panel.
                        // Otherwise an alert offers to go back or to bind, and binding runs
                        // ShwoBangding.
                        if (playerProxy.MyInfo.IsBindingPhone)
                        {
                            ShowInvitationPanel();
                            InitInvitationUI();
                        }
                        else
                        {
                            GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",
                                   new AlertInfo(TextManager.Instance.GetByID("260008"),
                                               "为了您的帐号安全，请完善资料", "返回",
                                               "去绑定",
                                               CloseAlert, ShwoBangding,
                                               BtnColor.red,
                                               BtnColor.green,
                                               true
                                       )
                                );
                        }
                    }
                    break;
                case "44":
                case "34":
                    {
                        // Reads gameroomlist[0], so the rooms loaded by GetGameRoomList above must
                        // hold at least one entry.
                        RoomProxy roomproxy = GameFacade.Instance.RetrieveProxy("RoomProxy") as RoomProxy;
                        roomproxy.gameid = gameroomlist[0].gameid;
                        roomproxy.roomid = gameroomlist[0].room_id.ToString();
                        GameFacade.Instance.SendNotification("toppricematch");
                    }
                    break;
                case "6":
                    break;
                case "7":
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Opens the phone binding flow by notification, passing "L" as its argument.
        /// </summary>
        private void ShwoBangding()
        {
            BindingNumMediator BindNum = GameFacade.Instance.RetrieveMediator("BindingNumMediator") as BindingNumMediator;
            GameFacade.Instance.SendNotification("BindingNumMediatorshow binding", "L");
        }
        private void CloseAlert()
        {
        }

        /// <summary>
        /// Enters the clicked room with the ids taken from its hidden labels. Find("tickets") is
        /// tested through Unity's object-to-bool conversion, so an item with no tickets child sends
        /// an empty match_signup.
        /// </summary>
        private void EnterRoomBtnEvent(GameObject go)
        {
            if (enterroom != null)
            {
                string roomid = go.transform.Find("roomid").GetComponent<UILabel>().text;
                string gameid = go.transform.Find("gameid").GetComponent<UILabel>().text;
                string match_signup = string.Empty;
                if (go.transform.Find("tickets"))
                {
                    match_signup = go.transform.Find("tickets").GetComponent<UILabel>().text;
                }
                else
                {
                    match_signup = string.Empty;
                }
                enterroom(roomid, gameid, match_signup);
            }
        }
        /// <summary>
        /// Same as EnterRoomBtnEvent but for the stored currgameroom, and the UI camera is unlocked
        /// first.
        /// </summary>
        private void EnterRoomCallBack()
        {
            SetUICamera(true);
            if (enterroom != null)
            {
                string roomid = currgameroom.transform.Find("roomid").GetComponent<UILabel>().text;
                string gameid = currgameroom.transform.Find("gameid").GetComponent<UILabel>().text;
                string match_signup = string.Empty;
                if (currgameroom.transform.Find("tickets"))
                {
                    match_signup = currgameroom.transform.Find("tickets").GetComponent<UILabel>().text;
                }
                else
                {
                    match_signup = string.Empty;
                }
                enterroom(roomid, gameid, match_signup);
            }
        }
        /// <summary>
        /// Shows the room-type page and resets its slider. The null check covers a call made before
        /// InitView has found the slider.
        /// </summary>
        public void ShowMainPanel()
        {
            if (showtask_and_tickets != null) { showtask_and_tickets(true); }
            SetPanelShow("MainPanel");
            if (MainPanel_Slider == null){ return; }
            MainPanel_Slider.GetComponent<UISlider>().value = 0;
        }
        /// <summary>
        /// Returns to the game list. It restores the top menu and the lobby background, hides the
        /// mahjong help and registers the back button with InputMng. The slider is centred 0.1
        /// seconds later through a coroutine.
        /// </summary>
        public void ShowGameListPanel()
        {
            if (_view == null) { return; }
            if (showtask_and_tickets != null) { showtask_and_tickets(false); }
            GameFacade.Instance.SendNotification("LobbyMediatortop menu active1", true);
            InputMng.instance.Add(MainPanel_BackOff.gameObject, BackOffGameListPanel);
            GameFacade.Instance.SendNotification("LobbyMediatorSetMajhongHeloHide");
            Main.instance.StartCoroutine(GamePanel_SliderSetVal(GamePanel_Slider.gameObject));
            LobbyView.Backbackground1();
            SetPanelShow("GamePanel");
        }
        /// <summary>
        /// Sets the slider to 0.5 after the delay, but only if the view and the slider still exist.
        /// </summary>
        private IEnumerator GamePanel_SliderSetVal(GameObject go)
        {
            yield return new WaitForSeconds(0.1f);
            if (_view != null && go != null && go.GetComponent<UISlider>() != null) { go.GetComponent<UISlider>().value = 0.5f; }
        }
        /// <summary>
        /// Shows the normal list page and pairs its back button with BackOffMainPanel in InputMng.
        /// </summary>
        public void ShowSecondPanel()
        {
            SetPanelShow("NormalPanel");
            InputMng.instance.Add(SecondPanel_BackOff.gameObject, BackOffMainPanel);
        }
        /// <summary>
        /// Opens the wheel page. The rules overlay opens while the "RoomMediatorrules" preference
        /// is above 0; it defaults to 1 and is saved as 0 here, so the overlay opens automatically
        /// on the first visit only.
        /// </summary>
        public void ShowWheelPanel()
        {
            InputMng.instance.Add(Wheel_BackOff.gameObject, BackOffMainPanel);
            if (PlayerPrefs.GetFloat("RoomMediatorrules", 1) > 0)
            {
                ShowWheel_Rules(null);
            }
            InitWheelRoomListUI();
            
            Wheel_Slider.GetComponent<UISlider>().value = 0;
            SetPanelShow("WheelPanel");
            PlayerPrefs.SetFloat("RoomMediatorrules", 0);
            PlayerPrefs.Save();
        }
        public void ShowInvitationPanel()
        {
        }
        /// <summary>
        /// Activates the page whose key equals panelname and hides every other page. An unknown
        /// name hides all pages.
        /// </summary>
        public void SetPanelShow(string panelname)
        {
            if (_panel != null)
            {
                foreach (var item in _panel)
                {
                    if (item.Key == panelname)
                    {
                        item.Value.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.Value.gameObject.SetActive(false);
                    }

                }
            }
        }
        /// <summary>
        /// Same page switch as SetPanelShow, but run at the end of the frame and skipped if the
        /// view has gone.
        /// </summary>
        private IEnumerator Yanshi(string name)
        {
            yield return new WaitForEndOfFrame();
            if (_view != null)
            {
                foreach (var item in _panel)
                {
                    if (item.Key == name)
                    {
                        item.Value.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.Value.gameObject.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first wheel item whose roomid label equals roomid, or null.
        /// </summary>
        public Transform GetRoomObj(string roomid)
        {
            foreach (var item in _wheelroomlist)
            {
                if (item.Find("roomid").GetComponent<UILabel>().text == roomid)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Runs every frame during a download. It shows the progress bar in the parent of the
        /// clicked icon and the overlay, then copies the current progress value, index and total
        /// from AssetsManager.
        /// </summary>
        private void UpdateProgress()
        {
            currgameitem.parent.Find("progress").gameObject.SetActive(true);
            blackforce.localPosition = Vector3.zero;
            blackforce.gameObject.SetActive(true);
            
            currgameitem.parent.Find("progress").GetComponent<UIProgressBar>().value = AssetsManager.Instance.curUpdateProgress;
            currgameitem.parent.Find("progress/molecular").GetComponent<UILabel>().text = AssetsManager.Instance.curUpdateIndex.ToString();
            currgameitem.parent.Find("progress/denominator").GetComponent<UILabel>().text = AssetsManager.Instance.totalUpdateCount.ToString();
        }
        public void Active(bool bactive)
        {
            _view.SetActive(bactive);
           
        }
        /// <summary>
        /// Reloads the room list and redraws the visible page. Nothing happens while the room-type
        /// page is open. Room type "0" redraws the normal list only if that page is visible. Room
        /// type "2" runs ShowWheelPanel again, which also sets the page and saves the rules flag
        /// once more.
        /// </summary>
        public void Refresh_RoomList()
        {
            if (MainPanel.gameObject.activeSelf)
            {
                return;
            }
            GetGameRoomList();
            switch(room_type)
            {
                case "0":
                    {
                        if (NormalPanel.gameObject.activeSelf)
                        {
                            InitNormalRoomListUI();
                        }
                    }
                    break;
                case "1"://训练场
                    break;
                case "2":
                    {
                        ShowWheelPanel();
                    }
                    break;

            }
        }
        private void SetUICamera(bool show)
        {
            if (show)
            {
                GameCamera.Instance.UnLockUICamera();
            }
            else
            {
                GameCamera.Instance.LockUICamera();
            }
        }
        /// <summary>
        /// Reformats a date string as "yyyy-MM-dd HH:mm:ss" using Convert.ToDateTime with the
        /// current culture. If parsing throws, the catch returns the input unchanged.
        /// </summary>
        private static string format_datatime(string timestr)
        {
            try
            {
                timestr = Convert.ToDateTime(timestr).ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch
            {
            }
            return timestr;
        }
        /// <summary>
        /// Sets the right page to its create-table state: create text and icon, frame hidden, tips
        /// shown.
        /// </summary>
        public void InitCreatFriendPage()
        {
            FriendPanel.Find("MainBK/Rightpage/backof/text").GetComponent<UILabel>().text = "创建牌桌";
            FriendPanel.Find("MainBK/Rightpage/righttitel").GetComponent<UILabel>().text = "创建牌桌";
            FriendPanel.Find("MainBK/Rightpage/righttitel/icon").GetComponent<UISprite>().spriteName = "创建牌桌 (2)";
            FriendPanel.Find("MainBK/Rightpage/tableicon/frame").gameObject.SetActive(false);
            FriendPanel.Find("MainBK/Rightpage/tableicon/tips").gameObject.SetActive(true);
        }
        /// <summary>
        /// Sets the right page to its return-to-table state: return text and icon, frame shown,
        /// tips hidden.
        /// </summary>
        public void CreatFriendSuccessPage()
        {
            FriendPanel.Find("MainBK/Rightpage/backof/text").GetComponent<UILabel>().text = "返回牌桌";
            FriendPanel.Find("MainBK/Rightpage/righttitel").GetComponent<UILabel>().text = "返回牌桌";
            FriendPanel.Find("MainBK/Rightpage/righttitel/icon").GetComponent<UISprite>().spriteName = "返回牌桌图标";
            FriendPanel.Find("MainBK/Rightpage/tableicon/frame").gameObject.SetActive(true);
            FriendPanel.Find("MainBK/Rightpage/tableicon/tips").gameObject.SetActive(false);
        }
        /// <summary>
        /// The null default lets this serve both as a button callback and as a direct call. It
        /// shows the friend page with both dialogs and the input error hidden, in the
        /// return-to-table state.
        /// </summary>
        private void ShowFriendPanel(GameObject go=null)
        {
            SetPanelShow("FriendPage");
            FriendPanel.Find("CreatTable").gameObject.SetActive(false);
            FriendPanel.Find("SetTable").gameObject.SetActive(false);
            FriendPanel.Find("MainBK/Leftpage/inputerror").gameObject.SetActive(false);
            CreatFriendSuccessPage();
        }
        public void JoinIn(GameObject go)
        {

        }
        public void CreatFriendTable(GameObject go)
        {
        }
        /// <summary>
        /// Opens the created-table dialog and fills it with literal text from the code, not with
        /// data from any proxy.
        /// </summary>
        public void InitTableCode(GameObject go)
        {
            FriendPanel.Find("CreatTable").gameObject.SetActive(true);
            FriendPanel.Find("CreatTable/titelbk/titelid").GetComponent<UILabel>().text = "张小乐的牌桌";
            FriendPanel.Find("CreatTable/titelbk/lowest").GetComponent<UILabel>().text = "底分 10";
            FriendPanel.Find("CreatTable/titelbk/timericon/text").GetComponent<UILabel>().text = "1小时";
            FriendPanel.Find("CreatTable/tableicon/sharecode").GetComponent<UILabel>().text = "250250";
        }
        /// <summary>
        /// Opens the set-table dialog with a literal default table name in its input.
        /// </summary>
        public void InitSetTable(GameObject go)
        {
            FriendPanel.Find("SetTable").gameObject.SetActive(true);
            FriendPanel.Find("SetTable/input").GetComponent<UIInput>().value = "张小乐的牌桌";
        }
        private void CloseTableCode(GameObject go)
        {
            FriendPanel.Find("CreatTable").gameObject.SetActive(false);
        }
        private void CloseSetTable(GameObject go)
        {
            FriendPanel.Find("SetTable").gameObject.SetActive(false);
        }
        private void ShowRecordList(GameObject go)
        {

        }
        private void CloseRecordList(GameObject go)
        {
            FriendPanel.Find("RecordList").gameObject.SetActive(false);
        }
        /// <summary>
        /// When focus is lost, a code shorter than six characters shows the error. When focus is
        /// gained, the error is hidden. A valid code on focus loss leaves the error hidden from the
        /// earlier focus gain.
        /// </summary>
        private void InputFriensCode(GameObject go, bool state)
        {
            if (!state)
            {
                if (FriendPanel_Input.GetComponent<UIInput>().value.Length < 6)
                {
                    FriendPanel.Find("MainBK/Leftpage/inputerror").gameObject.SetActive(true);
                }
            }
            else
            {
                FriendPanel.Find("MainBK/Leftpage/inputerror").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called every frame. It adds Time.deltaTime until more than 180 seconds have passed, then
        /// resets the timer and rewrites the online counts from the current gameroomlist without
        /// fetching it again. The refreshing frame adds no time.
        /// </summary>
        public void RefreshRoomOnline()
        {
            if (refroomtimer > 180)
            {
                int index = 0;
                refroomtimer = 0;
                if(WheelPanel.gameObject.activeSelf)
                {
                    int count = 0;
                    for (int i = 0; i < WheelPanel.Find("SelectRoomScroll/UiGrid").childCount; i++)
                    {
                        GameObject tempgm1 = WheelPanel.Find("SelectRoomScroll/UiGrid").GetChild(i).gameObject;
                        if (tempgm1.activeSelf)
                        {
                            count++;
                        }
                    }
                    // If more wheel items are active than there are rooms, the refresh stops here.
                    // The return also skips the normal panel check below.
                    if (count > gameroomlist.Count)
                    {
                        return;
                    }
                    for (int i = 0; i < WheelPanel.Find("SelectRoomScroll/UiGrid").childCount; i++)
                    {
                        // Wheel item "i+1" maps to room index i. The first index past the room
                        // list ends the whole refresh.
                        GameObject tempgm = WheelPanel.Find("SelectRoomScroll/UiGrid/" + (1 + i).ToString()).gameObject;
                        index = int.Parse(tempgm.name) - 1;
                        if (index >= gameroomlist.Count)
                        {
                            return;
                        }
                        tempgm.transform.Find("online").Find("text").GetComponent<UILabel>().text = gameroomlist[index].user_count.ToString();

                    }
                }
                if (NormalPanel.gameObject.activeSelf)
                {
                    if (NormalPanel.Find("SelectRoomScroll").gameObject.activeSelf)
                    {
                        int count = 0;
                        for (int i = 0; i < NormalPanel.Find("SelectRoomScroll/UiGrid").childCount; i++)
                        {
                            // Grid children are counted by activeSelf. Clone names decide the room
                            // index as name - 1, matching CreatItemRoom's names "1" to "6".
                            GameObject tempgm1 = NormalPanel.Find("SelectRoomScroll/UiGrid/").GetChild(i).gameObject;
                            if (tempgm1.activeSelf)
                            {
                                count++;
                            }
                        }
                        if (count > gameroomlist.Count)
                        {
                            return;
                        }
                        for (int i = 0; i < NormalPanel.Find("SelectRoomScroll/UiGrid").childCount; i++)
                        {
                            GameObject tempgm = NormalPanel.Find("SelectRoomScroll/UiGrid/").GetChild(i).gameObject;
                            index = int.Parse(tempgm.name) - 1;
                            if (index >= gameroomlist.Count)
                            {
                                return;
                            }
                            tempgm.transform.Find("online").Find("text").GetComponent<UILabel>().text = gameroomlist[index].user_count.ToString();
                        }
                    }
                    else if (NormalPanel.Find("SelectRoomScroll1").gameObject.activeSelf)
                    {
                        // The three-item layout compares its child count with the room count
                        // instead of counting active items. With fewer rooms than items, the
                        // refresh stops.
                        if (NormalPanel.Find("SelectRoomScroll1/UiGrid").childCount > gameroomlist.Count)
                        {
                            return;
                        }
                        for (int i = 0; i < NormalPanel.Find("SelectRoomScroll1/UiGrid").childCount; i++)
                        {
                            GameObject tempgm = NormalPanel.Find("SelectRoomScroll1/UiGrid/").GetChild(i).gameObject;
                            // Fixed items keep the names given in CreatThreeNorRoom, so name - 1
                            // is the index of the room they show.
                            index = int.Parse(tempgm.name) - 1;
                            if (index >= gameroomlist.Count)
                            {
                                return;
                            }
                            tempgm.transform.Find("online").Find("text").GetComponent<UILabel>().text = gameroomlist[index].user_count.ToString();
                        }
                    }
                    else
                    {

                    }
                }
                return;
            }
            refroomtimer += Time.deltaTime;
        }
    }
}
