/*
 * Drives the award screen: Init builds an AwardView from a UI asset, wires the view's callbacks to
 * this mediator and shows it. Notifications named by the constants below arrive through
 * HandleNotification and become view calls, except while the inherited waiting flag is set, when
 * they are queued instead. Claim, share and save actions from the view come back as callbacks and
 * leave as further notifications, with alerts for the failure cases. Exit raises finish once,
 * releases the mask locks and destroys the view, and OnRemove detaches the callbacks if a view
 * still exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PeldaVio.Comm;
using PureMVC.Patterns;

namespace GameHall
{
    public class AwardMediator : MediatorBase
    {

        public const string NAME = "AwardMediator";
        /// <summary>
        /// Each name is NAME plus a suffix, e.g. SHOW is "AwardMediatorshow", which keeps the names
        /// distinct from other mediators' names.
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";
        public const string SHOWAWARDHELP = NAME + "ShowAwardHelp";

        public const string HIDETIP = NAME + "hide tip";

        public event Action loadFinish;
        /// <summary>
        /// Exit raises this with true and then clears it, so each subscription fires at most once.
        /// </summary>
        public event Action<bool> finish;

        private static Dictionary<string, int> dicGoodIDToSmallIcon;

        private static Dictionary<string, int> dicGoodIDToBigIcon;

        public AwardMediator() : base(AwardMediator.NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }


        #region override
        /// <summary>
        /// The six callbacks are attached before Show, and OnRemove detaches the same six.
        /// </summary>
        public override void Init()
        {
            ViewComponent = new AwardView(AssetsManager.Instance.GetUIAsset(UILib.GetAward));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.GetAwardCallBack += GetAward;
            ViewComponent.ShowOffCallBack += ShowOff;
            ViewComponent.ExitCallBack += Exit;
            ViewComponent.SavePictureToDesktop += SavePhotoDeskTop;
            ViewComponent.SavePictureToClipBoard += SavePhotoToClipboard;
            ViewComponent.Show();
            base.Init();
        }

        public override void OnRemove()
        {
            // The view may already be null here, because Exit destroys it and clears the
            // reference.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.GetAwardCallBack -= GetAward;
                ViewComponent.ShowOffCallBack -= ShowOff;
                ViewComponent.ExitCallBack -= Exit;
                ViewComponent.SavePictureToDesktop -= SavePhotoDeskTop;
                ViewComponent.SavePictureToClipBoard -= SavePhotoToClipboard;
            }
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();
            list.Add(AwardMediator.SHOW);
            list.Add(AwardMediator.LOAD);
            list.Add(AwardMediator.CLOSE);
            list.Add(AwardMediator.HIDE);
            list.Add(AwardMediator.DESTROY);
            list.Add(AwardMediator.SHOWAWARDHELP);
            list.Add(AwardMediator.HIDETIP);
            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            if (waiting == true)
            {
                // A SHOW that arrives during the wait still builds the view first if there is
                // none, so a view exists for that SHOW.
                if (notification.Name.Equals(AwardMediator.SHOW) && ViewComponent == null)
                {
                    Init();
                }
                //等待响应状态的时候进消息加入队列
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case AwardMediator.LOAD:

                    this.Init();
                    break;

                case AwardMediator.SHOW:
                    // Unlike HIDE and HIDETIP this has no null check, so an earlier LOAD (or the
                    // waiting path above) must have built the view.
                    ViewComponent.ShowAwardList();
                    break;
                case AwardMediator.SHOWAWARDHELP:
                    // Exit releases the lock keyed SHOWAWARDHELP.
                    UIMask.Instance.Lock(SHOWAWARDHELP, MaskExpID.LOCK_ShowAwardHelp);
                    ViewComponent.ShowAwardHelp(notification.Body as AwardItem);
                    break;
                case AwardMediator.HIDETIP:
                    if (ViewComponent != null)
                        ViewComponent.HideTip();
                    break;
                case AwardMediator.CLOSE:
                    break;

                case AwardMediator.HIDE:
                    if (ViewComponent != null)
                        ViewComponent.Hide();
                    break;

                case AwardMediator.DESTROY:
                    // DESTROY runs the same teardown as the exit button.
                    this.Exit();
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Stores into the base's m_viewComponent and casts back on read, so a non-AwardView object
        /// stored there makes the getter throw.
        /// </summary>
        public AwardView ViewComponent
        {
            get
            {
                return (AwardView)m_viewComponent;
            }
            set
            {
                m_viewComponent = value;
            }
        }

        #region Call_Back
        #region 领取奖品
        /// <summary>
        /// Picks one outcome per claim, in order: an ex_time of 0 shows an alert; otherwise, if a
        /// pack limit is set and not yet reached (e.g. ex_pack_count 1 with max 3), help is
        /// requested through SHOWAWARDHELP; otherwise req_mobile 0 goes straight to exchange, and
        /// any other value needs a bound phone or else the phone-binding screen is requested.
        /// </summary>
        private void GetAward(object award)
        {
            AwardItem tempItem = award as AwardItem;

            if (tempItem.ex_time == 0)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("160025"), TextManager.Instance.GetByID("160026"), TextManager.Instance.GetByID("160027"),AlertMatchEnd_CallBack));
                return;
            }
            else
            {

                if (tempItem.ex_pack_count_max > 0 && tempItem.ex_pack_count < tempItem.ex_pack_count_max)
                {
                    SendNotification(SHOWAWARDHELP, tempItem);
                    return;
                }

                if (tempItem.req_mobile == 0)
                {
                    exchange(tempItem.goods_id, tempItem.shop_id, tempItem.award_id);
                }
                else
                {
                    PlayerProxy proxy = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;

                    if (!proxy.MyInfo.IsBindingPhone)
                    {
                        SendNotification("BindingNumMediatorshow binding");
                    }
                    else
                    {
                        exchange(tempItem.goods_id, tempItem.shop_id, tempItem.award_id);
                    }
                }
            }
        }
        /// <summary>
        /// Sends the claim as one comma-joined string, e.g. goods 5, shop 2 and award 9 give
        /// "5,2,9"; if any id is -1, an alert is shown instead and nothing is sent.
        /// </summary>
        void exchange(int goods_id, int shop_id, int award_id)
        {
            if (goods_id != -1 && shop_id != -1 && award_id != -1)
            {
                String gdAskTemp = goods_id + "," + shop_id + "," + award_id;
                SendNotification("Get the rewards", gdAskTemp);
            }
            else
            {
                SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("160028"), TextManager.Instance.GetByID("160029"), TextManager.Instance.GetByID("160030"), null));
            }
        }
        #endregion
        private void ShowOff(object award)
        {
            //分享
            AwardItem tempItem = award as AwardItem;
            ViewComponent.ShowShare(tempItem);
        }

        private void AlertMatchEnd_CallBack()
        {
        }
        #endregion
        #region 点击关闭响应
        void Exit()
        {
            // Invoking and then clearing means a repeated Exit, e.g. DESTROY after the exit
            // button, does not report a second time.
            if (finish != null)
            {
                finish(true);
                finish = null;
            }
            if (ViewComponent != null)
            {
                // Releases the mask locks keyed SHOW and SHOWAWARDHELP before the view is torn
                // down.
                UIMask.Instance.UnLock(SHOW);
                UIMask.Instance.UnLock(SHOWAWARDHELP);
                ViewComponent.HideUI();
                ViewComponent.Destroy();
                // Clearing the reference turns later HIDE and HIDETIP into no-ops and lets LOAD
                // build a new view.
                ViewComponent = null;
            }
        }
        /// <summary>
        /// Only a GameObject named "BtnExit" triggers the teardown; any other name is ignored.
        /// </summary>
        private void Exit(GameObject g)
        {
            switch (g.name)
            {
                case "BtnExit":
                    Exit();
                    break;
                default:
                    break;
            }
        }
        #endregion


        #region 保存图片，桌面，剪切板
        public void SavePhotoDeskTop(byte[] bts)
        {
            // The image bytes travel in PictureInfo together with this method's callback, which
            // the handler of the notification calls with true or false.
            SendNotification("save picture to desktop", new PictureInfo(SavePhotoDeskTopCallBack, bts));
        }
        private void SavePhotoDeskTopCallBack(bool state)
        {
            // Both branches use the same title and button text; only the message ID differs
            // between success and failure.
            if (state)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("160016"), TextManager.Instance.GetByID("160017"), TextManager.Instance.GetByID("160018"),AlertMatchEnd_CallBack));
            }
            else
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("160016"), TextManager.Instance.GetByID("160034"), TextManager.Instance.GetByID("160018"), AlertMatchEnd_CallBack));
            }
        }

        public void SavePhotoToClipboard(byte[] bts)
        {
            // Follows the same pattern as SavePhotoDeskTop, but with the clipboard notification
            // and its own callback.
            SendNotification("save picture to clipboard", new PictureInfo(SavePhotoToClipboardCallBack, bts));
        }
        private void SavePhotoToClipboardCallBack(bool state)
        {
            if (state)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("160013"), TextManager.Instance.GetByID("160014"), TextManager.Instance.GetByID("160015"),AlertMatchEnd_CallBack));
            }
            else
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("160013"), TextManager.Instance.GetByID("160033"), TextManager.Instance.GetByID("160015"), AlertMatchEnd_CallBack));
            }
        }
        #endregion
    }
}
