/*
 * Mediates the championship match screen and its image sharing. Init builds a ChampionshipView and
 * subscribes to its buttons, and OnRemove takes those handlers off again. While the base reports
 * waiting, notifications are queued, and a LOAD with no view builds one first. After that, each
 * notification maps to a view call, and several also release the "recoverygame" loading and mask.
 * Share buttons run the GetImage coroutine, which renders the view's camera to a PNG and sends it
 * on in a notification chosen by the share target, tracking the job with GameProxy.IsShareProc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using PeldaVio.Comm;


namespace GameHall
{
    public class ChampionshipMediator : MediatorBase
    {
        // Cannonical name of the Mediator
        public new const string NAME = "ChampionshipMediator";

        public const string LOAD = "ChampionshipMediatorload";
        public const string SHOW = "ChampionshipMediatorshow";
        public const string CLOSE = "ChampionshipMediatorclose";
        public const string HIDE = "ChampionshipMediatorhide";

        public const string SHOW_WAIT = "ChampionshipMediatorshow wait";
        public const string SHOW_STAGE_ALERT = "ChampionshipMediatorshow stage alert";
        public const string SHOW_SETTLEMENT = "ChampionshipMediatorshow settlement";
        public const string SHOW_ALERT = "ChampionshipMediatorshow alert";
        public const string SHOW_STAGE_INFO = "ChampionshipMediatorshow stage info";
        public const string SET_TABLE_WAIT = "ChampionshipMediatorset table wait";
        public const string DESTROY = "ChampionshipMediatordestroy";

        public const string SHARE_FINISH = "ChampionshipMediatorshare finish";

        public ChampionshipMediator()
            : base(NAME)
        {

        }

        public event Action loadFinish;
        #region override
        public override void OnRegister()
        {
            base.OnRegister();
        }

        public void Init()
        {
            ViewComponent = new ChampionshipView(AssetsManager.Instance.GetUIAsset(UILib.ChampinShipUI));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.exit += Exit;
            ViewComponent.back += BackLobby;
            ViewComponent.shareFriend += ShareFriend;
            ViewComponent.shareCircle += ShareCircle;
            ViewComponent.save += SaveImage;
            ViewComponent.shareQQ += ShareQQ;

            // The view is created with Show(false). The LOAD case repeats that call once the view
            // exists, and SHOW calls ShowUI.
            ViewComponent.Show(false);
            base.Init();
        }

        public override void OnRemove()
        {
            // Unsubscribes exactly the handlers Init attached, using the current ViewComponent.
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.exit -= Exit;
            ViewComponent.back -= BackLobby;
            ViewComponent.shareFriend -= ShareFriend;
            ViewComponent.shareCircle -= ShareCircle;
            ViewComponent.save -= SaveImage;
            ViewComponent.shareQQ -= ShareQQ;

            base.OnRemove();
        }

        protected override void LoadFinish()
        {
            if (null != loadFinish)
                loadFinish();
            base.LoadFinish();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> ret = new List<string>();

            ret.Add(SHOW);
            ret.Add(LOAD);
            ret.Add(CLOSE);
            ret.Add(HIDE);
            ret.Add(SHOW_WAIT);
            ret.Add(SHOW_STAGE_ALERT);
            ret.Add(SHOW_SETTLEMENT);
            ret.Add(SHOW_ALERT);
            ret.Add(SHOW_STAGE_INFO);
            ret.Add(SET_TABLE_WAIT);
            ret.Add(DESTROY);
            ret.Add(SHARE_FINISH);

            return ret;
        }

        public override void HandleNotification(INotification notification)
        {
            if (waiting)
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
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case CLOSE:
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case SHOW_WAIT:
                    {
                        // The body is unboxed as bool, so any other body type throws
                        // InvalidCastException. SHOW_STAGE_INFO and SET_TABLE_WAIT follow the same
                        // rule.
                        bool delayedLoading = (bool)notification.Body;
                        ViewComponent.ShowWait(delayedLoading);
                        UnLockRecoveryGame();
                    }
                    break;
                case SHOW_STAGE_ALERT:
                    {
                        // Sets the table message delay to 2.75 before the stage alert is shown.
                        TableMessageEvent.SetMessageDelayTime(2.75f);
                        ViewComponent.ShowStageAlert();
                    }
                    break;
                case SHOW_SETTLEMENT:
                    {
                        // A null body shows the default settlement, and a string body is passed to
                        // the view. Either way, the player leaves the game room, the recovery lock
                        // is released and audio stops.
                        if (null == notification.Body)
                        {
                            ViewComponent.ShowSettlement();
                        }
                        else
                        {
                            string str = (string)notification.Body;
                            ViewComponent.ShowSettlement(str);
                        }
                        XDataMessage.m_GameClient.LogoutGameRoom();
                        UnLockRecoveryGame();
                        Main.instance.StopAudio();

                    }
                    break;
                case SHOW_ALERT:
                    ViewComponent.ShowALert();
                    break;
                case SHOW_STAGE_INFO:
                    {
                        bool anim = (bool)notification.Body;
                        ViewComponent.ShowInfo(anim);
                        UnLockRecoveryGame();
                    }
                    break;
                case DESTROY:
                    // Unlike BackPackMediator's DESTROY, no UI mask is released here; the cleared
                    // reference lets a waiting LOAD build a new view.
                    ViewComponent.Destroy();
                    ViewComponent = null;

                    break;
                case SET_TABLE_WAIT:
                    {
                        bool wait = (bool)notification.Body;
                        ViewComponent.SetTableWait(wait);
                    }
                    break;
                case SHARE_FINISH:
                    ShareFinish();
                    break;
            }
        }

        /// <summary>
        /// The loading indicator and the mask are both keyed by "recoverygame", so this releases
        /// only that pair.
        /// </summary>
        private void UnLockRecoveryGame()
        {
            UILoading.Instance.Hide("recoverygame");
            UIMask.Instance.UnLock("recoverygame");
        }

        #endregion

        #region member getter setter

        public ChampionshipView ViewComponent
        {
            get { return (ChampionshipView)m_viewComponent; }
            set { m_viewComponent = value; }
        }

        #endregion

        #region member method
        /// <summary>
        /// Asks for confirmation with an alert whose cancel does nothing and whose confirm runs
        /// ConfirmExit.
        /// </summary>
        private void Exit()
        {
            SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(
            TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("2301113"),
            TextManager.Instance.GetByID("2301118"), TextManager.Instance.GetByID("2301117"),
            CancerExit, ConfirmExit, BtnColor.green, BtnColor.red, true));
        }

        private void BackLobby()
        {
            SendNotification("back lobby");
        }

        private void CancerExit()
        { }

        /// <summary>
        /// Without a current match room nothing happens. If the match for GameProxy.MatchID has not
        /// reached MATCH_OVER, the player gives up the room's current match and the give-up mask is
        /// shown; a finished match goes straight back to the lobby.
        /// </summary>
        void ConfirmExit()
        {
            Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            if (null != room)
            {
                ChampMatchObj obj = room.GetMatchObj(gameProxy.MatchID);
                if (null != room && (int)obj.match_state < (int)ChampMatchState.MATCH_OVER)
                {
                    room.ClickMatchGiveUp(room.GetCurChampMatchObj().match_id);
                    SendNotification("top price match giveup mask", true);
                }
                else
                {
                    SendNotification("back lobby");
                }
            }
        }

        /// <summary>
        /// Coroutines need a MonoBehaviour host, so the capture runs on Main.instance, and the
        /// string selects the target in GetImage.
        /// </summary>
        private void ShareFriend()
        {
            Main.instance.StartCoroutine(GetImage("ShareFriend"));
        }

        private void ShareCircle()
        {
            Main.instance.StartCoroutine(GetImage("ShareCircle"));
        }

        private void ShareQQ()
        {
            Main.instance.StartCoroutine(GetImage("ShareQQ"));
        }

        private void SaveImage()
        {
            Main.instance.StartCoroutine(GetImage("SaveImage"));
        }

        /// <summary>
        /// Result handler for saving to desktop. It clears the share state and shows a success or
        /// failure alert, which differ only in message text.
        /// </summary>
        private void ShareFinish(bool state)
        {
            ShareFinish();

            if (state)
            {
                GameFacade.Instance.SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(
                TextManager.Instance.GetByID("160016"), TextManager.Instance.GetByID("160017"),
                TextManager.Instance.GetByID("160018"), AlertOk));
            }
            else
            {
                GameFacade.Instance.SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(
                TextManager.Instance.GetByID("160016"), TextManager.Instance.GetByID("160034"),
                TextManager.Instance.GetByID("160018"), AlertOk));
            }
        }

        /// <summary>
        /// Same as ShareFinish(bool) but for the clipboard target, with its own success and failure
        /// messages.
        /// </summary>
        private void ShareQQFinish(bool state)
        {
            ShareFinish();

            if (state)
            {
                GameFacade.Instance.SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(
                TextManager.Instance.GetByID("160016"), TextManager.Instance.GetByID("160014"),
                TextManager.Instance.GetByID("160018"), AlertOk));
            }
            else
            {
                GameFacade.Instance.SendNotification(AlertMediator.SHOW_MESSAGE_PUBLIC, new AlertInfo(
                TextManager.Instance.GetByID("160016"), TextManager.Instance.GetByID("160033"),
                TextManager.Instance.GetByID("160018"), AlertOk));
            }
        }

        private void AlertOk()
        {

        }

        /// <summary>
        /// Acts only while IsShareProc is set and clears it first, so a second call for the same
        /// share, such as SHARE_FINISH after a result handler, does nothing.
        /// </summary>
        private void ShareFinish()
        {
            Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
            if (gameProxy.IsShareProc)
            {
                gameProxy.IsShareProc = false;
                if (null != ViewComponent)
                    ViewComponent.ShareFinish();
            }
        }

        /// <summary>
        /// Locks the UI under "CaptureCamera", marks the share in progress and switches the view to
        /// its share layout, then waits 0.5 seconds before capturing a 712x496 region.
        /// </summary>
        System.Collections.IEnumerator GetImage(string str)
        {


            UILoading.Instance.Show("CaptureCamera");
            UIMask.Instance.Lock("CaptureCamera", 99);
            Common.GameProxy gameProxy = Facade.RetrieveProxy(Common.GameProxy.NAME) as Common.GameProxy;
            gameProxy.IsShareProc = true;
            ViewComponent.SetShareUI(true);
            yield return new WaitForSeconds(0.5f);
            byte[] bts = CaptureCamera(ViewComponent.GetCamera(), new Rect(0, 0, 712, 496));
            // One more frame passes before the normal layout returns and the lock is released.
            yield return 0;
            ViewComponent.SetShareUI(false);
            UILoading.Instance.Hide("CaptureCamera");
            UIMask.Instance.UnLock("CaptureCamera");
            // Clipboard and desktop saves carry a result callback in PictureInfo. The WeChat
            // targets get only the bytes, and an unknown string sends nothing.
            switch (str)
            {
                case "ShareQQ":
                    SendNotification("save picture to clipboard", new PictureInfo(ShareQQFinish, bts));
                    break;
                case "SaveImage":
                    SendNotification("save picture to desktop", new PictureInfo(ShareFinish, bts));
                    break;
                case "ShareFriend":
                    SendNotification("open wechat share to friend", bts);
                    break;
                case "ShareCircle":
                    SendNotification("open wechat share", bts);
                    break;

            }

            // The view's share state ends here whatever the target, while IsShareProc stays set
            // until ShareFinish() runs.
            ViewComponent.ShareFinish();
        }

        /// <summary>
        /// Renders the camera once into a render texture the size of rect and returns the pixels as
        /// PNG bytes. The texture is RGB24 without mipmaps, so the image has no alpha. Because rect
        /// starts at 0,0 and matches the render texture, ReadPixels stays inside it.
        /// </summary>
        byte[] CaptureCamera(Camera camera, Rect rect)
        {
            // 创建一个RenderTexture对象  
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
            camera.targetTexture = rt;
            camera.Render();

            // 激活这个rt, 并从中中读取像素。  
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示  
            camera.targetTexture = null;
            RenderTexture.active = null;
            // Render and 2D textures are Unity objects that garbage collection does not free, so
            // both are destroyed once the bytes are taken.
            GameObject.Destroy(rt);
            // 最后将这些纹理数据，成一个png图片文件  
            byte[] bytes = screenShot.EncodeToPNG();
            UnityEngine.Object.Destroy(screenShot);
            return bytes;
        }
        #endregion
    }
}
