/*
 * A PureMVC mediator that turns named desk notifications into calls on a JzdDeskView. Init builds
 * the view from the desk UI asset, hooks its loadFinish and function events, and shows it;
 * OnRemove unhooks them. While the base class reports waiting, incoming notifications are queued
 * instead of handled. A LOAD that arrives when no view exists triggers Init before it is queued.
 * Once it is not waiting, HandleNotification casts each notification body to the type the matching
 * view method takes.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using System;
using System.Collections;
using PeldaVio.Comm;
using DdzBar;


namespace JzdBar
{
    public class JzdDeskMediator : GameHall.MediatorBase
    {
        #region Method

        /// <summary>
        /// NAME registers the mediator with the facade. Each notification string below must also
        /// appear in ListNotificationInterests and in the HandleNotification switch to have any
        /// effect.
        /// </summary>
        public const string NAME = "JzdDeskMediator";
        public const string LOAD = "JzdDeskMediatorload";
        public const string SHOW = "JzdDeskMediatorshow";
        public const string HIDE = "JzdDeskMediatorhide";
        public const string DESTROY = "JzdDeskMediatordestroy";

        public const string SHOWPERSION = "JzdDeskMediatorshow persion";
        public const string SHOWOTHERPERSONNAME = "JzdDeskMediatorshow other person name";
        public const string SETPOKERNUMNER = "JzdDeskMediatorsetpokernumner";
        public const string SHOWDIZHUICON = "JzdDeskMediatorshowdizhuicon";
        public const string HIDEALLDIZHUICON = "JzdDeskMediatorhidealldizhuicon";
        public const string SHOWCHUAIORFANCHUAIICONS = "JzdDeskMediatorshowchuaiorfanchuaiicons";
        public const string HIDEALLCHUAIORFANHCUAIICONS = "JzdDeskMediatorhideallchuaiorfanhcuaiicons";
        public const string PLAYHEROANMITION = "JzdDeskMediatorplayherpanmition";
        public const string SHOWSHINEANMITION = "JzdDeskMediatorshowshineanmition";
        public const string SHOWCHANGEEFFECT = "JzdDeskMediatorshowchangeeffect";
        public const string SETHEROHEADNOANMATION = "JzdDeskMediatorsetheroheadnoanmation";
        public const string SETNOMALHEAD = "JzdDeskMediatorsetnomalhead";
        public const string PLAYLOOKANYBODY = "JzdDeskMediatorplaylookanybody";
        public const string SHOWYAOTOUANMITION = "JzdDeskMediatorshowyaotouanmition";
        public const string PLAYCHUAIANMITION = "JzdDeskMediatorplaychuaianmition";
        public const string SHOWBAOJINGDENG = "JzdDeskMediatorshowbaojingdeng";
        public const string SETBTNINSTERTINGACTIVE = "JzdDeskMediatorsetbtninstertingactive";
        public const string UPDATEMYBEAN = "JzdDeskMediatorupdatemybean";
        public const string UPDATEMYCRAB = "JzdDeskMediatorupdatemycrab";
        public const string SHOWBGHUABIAN = "JzdDeskMediatorshowbghuabian";

        public const string UPDATEZUODIAN = "JzdDeskMediatorupdatezuodian";
        public const string SHOWHEITAO4ANIMATION = "JzdDeskMediatorshowheitao4animation";
        public const string HIDEHEITAO4ANIMATION = "JzdDeskMediatorhideheitao4animation";

        public const string UPDATEMYCHAMPINSHIOINFO = "JzdDeskMediatorupdatemychampinshioinfo";


        static Dictionary<string, int> kp;

        public JzdDeskMediator()
            : base(NAME)
        {

        }

        override public void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// The view events are unhooked only when a view exists, so the view no longer calls back
        /// into a removed mediator.
        /// </summary>
        override public void OnRemove()
        {
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.function -= Function;
            }
            base.OnRemove();
        }

        /// <summary>
        /// Handlers are attached before Show, so any event the view raises while or after showing
        /// reaches this mediator. base.Init runs last.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new JzdDeskView(GameHall.AssetsManager.Instance.GetUIAsset(GameHall.UILib.DdzDesk));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.function += Function;
            ViewComponent.Show();
            base.Init();
        }

        /// <summary>
        /// Forwards the view's function event to the rest of the app as the
        /// "InterestingMediatorPopPage" notification.
        /// </summary>
        void Function()
        {
            SendNotification("InterestingMediatorPopPage");
        }

        /// <summary>
        /// Hides the base property with a typed one. Reads cast the stored m_viewComponent to
        /// JzdDeskView, which throws if some other object was stored there.
        /// </summary>
        public new JzdDeskView ViewComponent
        {
            get { return (JzdDeskView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        /// <summary>
        /// Builds a new list on every call. Any name left out here is never delivered to
        /// HandleNotification, even though a case for it exists.
        /// </summary>
        override public IList<string> ListNotificationInterests()
        {
            List<string> l = new List<string>();

            l.Add(SHOW);
            l.Add(LOAD);
            l.Add(DESTROY);
            l.Add(HIDE);

            l.Add(SHOWPERSION);
            l.Add(SHOWOTHERPERSONNAME);
            l.Add(SETPOKERNUMNER);
            l.Add(SHOWDIZHUICON);
            l.Add(HIDEALLDIZHUICON);
            l.Add(SHOWCHUAIORFANCHUAIICONS);
            l.Add(HIDEALLCHUAIORFANHCUAIICONS);
            l.Add(PLAYHEROANMITION);
            l.Add(SHOWSHINEANMITION);
            l.Add(SHOWCHANGEEFFECT);
            l.Add(SETHEROHEADNOANMATION);
            l.Add(SETNOMALHEAD);

            l.Add(PLAYLOOKANYBODY);
            l.Add(SHOWYAOTOUANMITION);
            l.Add(PLAYCHUAIANMITION);
            l.Add(SHOWBAOJINGDENG);
            l.Add(SETBTNINSTERTINGACTIVE);
            l.Add(UPDATEMYBEAN);
            l.Add(UPDATEMYCRAB);
            l.Add(SHOWBGHUABIAN);

            l.Add(UPDATEZUODIAN);
            l.Add(SHOWHEITAO4ANIMATION);
            l.Add(HIDEHEITAO4ANIMATION);

            l.Add(UPDATEMYCHAMPINSHIOINFO);
            return l;
        }

        override public void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            // While waiting, every notification, including the LOAD that created the view, is
            // passed to Enqueue and the method returns without touching the switch.
            if (waiting == true)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    // LOAD and SHOW both call Show and differ only in the flag they pass: false
                    // for LOAD, true for SHOW.
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.Show(true);
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case DESTROY:
                    // DESTROY alone checks for null, and it clears the reference so a later LOAD
                    // can run Init again. Every other case dereferences the view and needs it to
                    // exist.
                    if (ViewComponent != null)
                    {
                        ViewComponent.Destroy();
                        ViewComponent = null;
                    }
                    break;
                case SHOWPERSION:
                    // Bodies are cast directly to DeskInfo, HeroInfo, GameRoom, int or bool. A
                    // body of the wrong type throws InvalidCastException, and the int and bool
                    // cases need a boxed value of exactly that type.
                    ViewComponent.SetManActive((DeskInfo)notification.Body);
                    break;
                case SHOWOTHERPERSONNAME:
                    ViewComponent.SetUsername((DeskInfo)notification.Body);
                    break;
                case SETPOKERNUMNER:
                    ViewComponent.SetPokerNum((DeskInfo)notification.Body);

                    break;
                case SHOWDIZHUICON:
                    ViewComponent.SetDizhuIconActive((DeskInfo)notification.Body);
                    break;
                case HIDEALLDIZHUICON:
                    ViewComponent.SetAllDizhuIconHide();
                    break;
                case SHOWCHUAIORFANCHUAIICONS:
                    ViewComponent.SetChuaiIconActive((DeskInfo)notification.Body);
                    break;
                case HIDEALLCHUAIORFANHCUAIICONS:
                    ViewComponent.SetAllChuaiOrFanChuaiIconHide();
                    break;
                case PLAYHEROANMITION:
                    ViewComponent.PlayHeroAnmi((DeskInfo)notification.Body);
                    break;
                case SHOWSHINEANMITION:
                    ViewComponent.SetShineActive((DeskInfo)notification.Body);
                    break;
                case SHOWCHANGEEFFECT:
                    ViewComponent.ChangeEffect((int)notification.Body);
                    break;
                case SETHEROHEADNOANMATION:

                    ViewComponent.SetHeroHeroNoAnmation((int)notification.Body);
                    break;
                case SETNOMALHEAD:
                    ViewComponent.SetNongminHead((int)notification.Body);
                    break;
                case PLAYLOOKANYBODY:
                    ViewComponent.PlayLookAnimation((HeroInfo)notification.Body);
                    break;
                case SHOWYAOTOUANMITION:
                    ViewComponent.PlayHeroYaotou((HeroInfo)notification.Body);
                    break;
                case PLAYCHUAIANMITION:
                    ViewComponent.ChuaiDizhuAnmition((HeroInfo)notification.Body);
                    break;
                case SHOWBAOJINGDENG:
                    ViewComponent.ShowBaoJingDeng((DeskInfo)notification.Body);
                    break;
                case SETBTNINSTERTINGACTIVE:
                    ViewComponent.SetBtnInstertingActive((bool)notification.Body);
                    break;
                case UPDATEMYBEAN:
                    ViewComponent.UpdateMyBean();
                    break;
                case UPDATEMYCRAB:
                    ViewComponent.UpdateMyCrab();
                    break;
                case SHOWBGHUABIAN:
                    ViewComponent.ShowDeskHuabian((int)notification.Body);
                    break;
                case UPDATEZUODIAN:
                    ViewComponent.UpdateZuodian((GameRoom)notification.Body);
                    break;
                case SHOWHEITAO4ANIMATION:
                    ViewComponent.ShowHeiTao4((int)notification.Body);
                    break;
                case HIDEHEITAO4ANIMATION:
                    ViewComponent.SetHeitao4Hide();
                    break;
                case UPDATEMYCHAMPINSHIOINFO:
                    ViewComponent.UpdateMyChampinShipInfo();
                    break;
                // Names not matched by any case are ignored.
                default:
                    break;
            }
        }

        #endregion
    }
}
