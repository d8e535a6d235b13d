/*
 * Connects a room-selection view to the rest of the app through PureMVC notifications. Init
 * creates a RoomView and subscribes to its events. The handlers turn those events into
 * notifications or RoomProxy calls. HandleNotification maps the names from
 * ListNotificationInterests onto view methods. While waiting is set, notifications are queued
 * instead, but SHOW first creates the view when none exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace GameHall
{
    public class RoomMediator : MediatorBase
    {
        /// <summary>
        /// Each notification name is NAME plus a suffix, so SHOW is "RoomMediatorshow" and
        /// QUICKSTART contains a space.
        /// </summary>
        public const string NAME = "RoomMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string DESTROY = NAME + "Destroy";
        public const string HIDE = NAME + "Hide";
        public const string INITROOMDATA = NAME + "InitRoomData";
        public const string INITNORMALROOMDATA = NAME + "InitNormalRoomData";
        public const string INITWHEELROOMDATA = NAME + "InitWheelRoomData";
        public const string INITROOMTYPE = NAME + "InitRoomtype";
        public const string GETROOMTYPELIST = NAME + "GetRoomTypeList";
        public const string ENTERROOM = NAME + "EnterRoom";
        public const string INVITATIONPASTE = NAME + "Invitation_Paste";
        public const string SETROOMID = NAME + "setroomid";
        public const string REFRESHGAMEROOMLIST = NAME + "Refresh_GameRoomList";
        public const string REFRESHGAMEWHELLLIST = NAME + "Refresh_GameWhellList";
        public const string QUICKSTART = NAME + "quick start";
        public const string CLOSEWINDOWS = NAME + "closewindows";
        public const string ACTIVE = NAME + "Active";
        private RoomProxy _roomproxy;

        /// <summary>
        /// Raised from LoadFinish when the view reports it has loaded, before the base class runs
        /// its own handling.
        /// </summary>
        public event Action loadFinish;
        private static Dictionary<string, int> mv;
        public RoomMediator() : base(NAME)
        {
        }
        public override void OnRegister()
        {
            base.OnRegister();
        }
        /// <summary>
        /// Creates the view from the RoomType UI asset and shows it. loadFinish is hooked before
        /// Show, so a completion raised during Show still reaches LoadFinish. The other view events
        /// go to the handlers below.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new RoomView(AssetsManager.Instance.GetUIAsset(UILib.RoomType));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.Show();
            ViewComponent.enterroom += EnterRoomEvent;
            ViewComponent.backoffmainpanel += BackOffMainPanel;
            ViewComponent.roomtypeselect += RoomTypeSelectBtnEvent;
            ViewComponent.showregistrationPanel += ShowRegistration;
            ViewComponent.invitationsubmitevent += InvitationSubmit;
            ViewComponent.showtask_and_tickets += ShowTask_And_Tickets;
            ViewComponent._test += Test;
            base.Init();
        }
        /// <summary>
        /// Only the loadFinish subscription is detached here.
        /// </summary>
        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            base.OnRemove();
        }
        protected override void LoadFinish()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }
        /// <summary>
        /// PureMVC delivers only the names returned here to HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(DESTROY);
            list.Add(INITROOMDATA);
            list.Add(INITROOMTYPE);
            list.Add(GETROOMTYPELIST);
            list.Add(INITNORMALROOMDATA);
            list.Add(INITWHEELROOMDATA);
            list.Add(ENTERROOM);
            list.Add(HIDE);
            list.Add(INVITATIONPASTE);
            list.Add(SETROOMID);
            list.Add(REFRESHGAMEROOMLIST);
            list.Add(REFRESHGAMEWHELLLIST);
            list.Add(QUICKSTART);
            list.Add(CLOSEWINDOWS);
            list.Add(ACTIVE);
            return list;
        }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            // While waiting is set, notifications are queued with Enqueue instead of being
            // handled. SHOW is the exception: it builds the view first when none exists, so later
            // queued messages have a view to act on.
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            // Every case except LOAD, CLOSE, DESTROY and the two refresh cases uses ViewComponent
            // without a null check, so the view must already exist.
            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case DESTROY:
                    // ViewComponent is cleared after destroying, so a later LOAD or waiting SHOW
                    // builds a new view.
                    if (ViewComponent != null)
                    {
                        ViewComponent.RemoveEvent();
                        ViewComponent.Destroy();
                        ViewComponent = null;
                    }
                    break;
                case INITROOMTYPE:
                    ViewComponent.ShowMainPanel();
                    break;
                case INITWHEELROOMDATA:
                    // The body is a ';'-separated string, and its second field is a game id. That
                    // id's GameId_Type name is the key into RoomProxy.gameroomList, which
                    // InitGameInfo fills by game_type. So the table must be loaded first, and the
                    // body needs at least two fields.
                    string[] msg = notification.Body.ToString().Split(';');
                    PeldaVio.Comm.GameId_Type id_type = PeldaVio.Comm.GlobalVar.GetGameIdType(msg[1]);
                    ViewComponent.SetConfig(RoomProxy.gameroomList[id_type.ToString()].game_csv, msg[1]);
                    ViewComponent.ShowWheelPanel();
                    SendNotification("LobbyMediatortop menu active", false);
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case ENTERROOM:
                    string[] enterin_parm = notification.Body.ToString().Split(';');
                    // Here the second field and the integer parse of the first field select a
                    // GameRoom. Its room type and site_count go to the view as strings.
                    PeldaVio.Comm.GameRoom gr = PeldaVio.Comm.GameRoomList.GetRoomById(enterin_parm[1], int.Parse(enterin_parm[0]));
                    ViewComponent.EnterRoom(gr.room_Type.ToString(), gr.site_count.ToString());
                    break;
                case INVITATIONPASTE:
                    ViewComponent.Set_Invitation_Paste(notification.Body.ToString());
                    break;
                case SETROOMID:
                    ViewComponent.TicketEventToWhell(notification.Body.ToString());
                    break;
                case REFRESHGAMEROOMLIST:
                    // Both checks skip the refresh when there is no view or it has no rooms. Only
                    // then is the list refreshed and the sign-up mediator told to destroy.
                    if (ViewComponent != null && ViewComponent.gameroomlist.Count != 0)
                    {
                        ViewComponent.Refresh_RoomList();
                        SendNotification("WheelToSignUpMediatorDestroy");
                    }
                    break;
                case REFRESHGAMEWHELLLIST:
                    if (ViewComponent != null && ViewComponent.gameroomlist.Count != 0)
                    {
                    }
                    break;
                case QUICKSTART:
                    // Quick start takes the first entry of the view's game list, which must not be
                    // empty. It asks GameRoomList for a recommended room of the current room_type,
                    // which must parse as an integer. Type "2" goes through the registration panel
                    // for that room's object. Any other type sends "select game" directly, using
                    // the gameid and roomid just stored on the proxy.
                    _roomproxy = GameFacade.Instance.RetrieveProxy(RoomProxy.NAME) as RoomProxy;
                    _roomproxy.gameid = ViewComponent.gameroomlist[0].gameid;
                    _roomproxy.roomid = PeldaVio.Comm.GameRoomList.GetRecommendRoomId(_roomproxy.gameid, int.Parse(ViewComponent.room_type)).ToString();
                    if (ViewComponent.room_type == "2")
                    {
                        ShowRegistration(ViewComponent.GetRoomObj(_roomproxy.roomid).gameObject);
                    }
                    else
                    {
                        SendNotification("select game");
                    }
                    break;
                case CLOSEWINDOWS:
                    ViewComponent.CloseInvitationPanel(null);
                    ViewComponent.HideWheel_Rules(null);
                    break;
                case ACTIVE:
                    // The body must be a boxed bool, or the cast throws.
                    ViewComponent.Active((bool)notification.Body);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the base property and casts the stored view to RoomView; the setter stores the
        /// value as given.
        /// </summary>
        public new RoomView ViewComponent
        {
            get { return (RoomView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        void Exit() //比赛开始游戏开始时
        {
            ViewComponent.Hide();
        }

        /// <summary>
        /// This is the reverse of RoomTypeSelectBtnEvent: it shows the top menu and hides the start
        /// button.
        /// </summary>
        void BackOffMainPanel()
        {
            SendNotification("LobbyMediatortop menu active", true);
            SendNotification("LobbyMediatorSetBtnStartHide");
        }
        /// <summary>
        /// 进入房间事件
        /// </summary>
        /// <param name="roomid"></param>
        /// <param name="gameid"></param>
        /// <param name="match_signup">报名费</param>
        void EnterRoomEvent(string roomid, string gameid, string match_signup)
        {
            // The proxy is fetched again on each call, and the three values go straight to
            // Send_EnterRoom_Info.
            _roomproxy = GameFacade.Instance.RetrieveProxy(RoomProxy.NAME) as RoomProxy;
            _roomproxy.Send_EnterRoom_Info(roomid, gameid, match_signup);
        }

        void RoomTypeSelectBtnEvent()
        {
            SendNotification("LobbyMediatortop menu active", false);
            SendNotification("LobbyMediatorSetBtnStartShow");
        }

        void ShowRegistration(GameObject go)
        {
            // Copies labels from the room object's children into the static
            // WheelToSignUpProxy.whelldata, so the data is in place before
            // WheelToSignUpMediatorShowUI is sent. Each child path must exist on the room object.
            WheelToSignUpProxy.whelldata.titel = go.transform.Find("roomtitles").GetComponent<UILabel>().text;
            WheelToSignUpProxy.whelldata.gameid = go.transform.Find("gameid").GetComponent<UILabel>().text;
            WheelToSignUpProxy.whelldata.roomid = go.transform.Find("roomid").GetComponent<UILabel>().text;
            WheelToSignUpProxy.whelldata.tickets = go.transform.Find("tickets/text").GetComponent<UILabel>().text;
            WheelToSignUpProxy.whelldata.score = go.transform.Find("score/text").GetComponent<UILabel>().text;
            SendNotification("WheelToSignUpMediatorShowUI");
        }

        void InvitationSubmit(string roomid, string gameid, string code)
        {
            _roomproxy = GameFacade.Instance.RetrieveProxy(RoomProxy.NAME) as RoomProxy;
            // Invitation entry passes an empty fee and the code, so Send_EnterRoom_Info leaves
            // match_signup unchanged and stores the code.
            _roomproxy.Send_EnterRoom_Info(roomid, gameid, string.Empty, code);
        }

        void ShowTask_And_Tickets(bool bshow)
        {
            if (bshow)
            {
                SendNotification("LobbyMediatorSetTicketTaskShow");
            }
            else
            {
                SendNotification("LobbyMediatorSetTicketTaskHide");
            }
        }

        void Test() {
            SendNotification("update role info");
        }

        void HideTask_And_Tickets()
        {

        }
    }
}
