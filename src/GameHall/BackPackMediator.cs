/*
 * Mediates the backpack screen, turning view events into notifications and notifications into view
 * calls. LOAD, or SHOW while waiting with no view, builds the BackPackView and wires its events.
 * DATAREFRESH asks BackPackProxy to fetch items, and the reply comes back as DATAINIT, which fills
 * the grid. The grid then selects cell 0, and ItemSelect matches the cell name against the static
 * BackPackProxy._items keys and sends REFRESH to fill the details panel. Closing resets the
 * selection and sends DESTROY, which destroys the view and releases the UI mask the view locked
 * under NAME.
 */
using System;
/// <summary>
///  监听
/// </summary>
///
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class BackPackMediator : MediatorBase
    {
        // Cannonical name of the Mediator
        public new const string NAME = "BackPackMediator";

        public const string LOAD = "BackPackMediatorLoad";
        public const string HIDE = "BackPackMediatorHide";
        public const string LOG = "BackPackMediatorLog";
        public const string SAFEBOX = "BackPackMediatorSafeBox";
        public const string BACKOFF = "BackPackMediatorBackOff";
        public const string SHOW = "BackPackMediatorShowUI";
        public const string DESTROY = "BackPackMediatordestroy";
        public const string DATAINIT = "BackPackMediatorDataInit";
        public const string REFRESH = "BackPackMediatorRefresh";
        public const string DATAREFRESH = "BackPackMediatorDataRefresh";


        /// <summary>
        /// Key of the last selected item, parsed from its string key in ItemSelect.
        /// </summary>
        private int _currselectitem;
        public BackPackMediator() : base(NAME)
        {

        }

        public event Action loadFinish;
        public static string box_base_url = "http://203.0.113.5/log/box_log.asp";
        #region override
        public override void OnRegister()
        {
            base.OnRegister();
        }

        public BackPackView ViewComponent
        {
            get { return m_viewComponent as BackPackView; }
            set { m_viewComponent = value; }
        }


        public override void Init()
        {

            ViewComponent = new BackPackView(AssetsManager.Instance.GetUIAsset(UILib.BackPack));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.back += BackOffEvent;
            ViewComponent.openlog += OpenLogPage;
            ViewComponent.opensafebox += OpenSafeBox;

            ViewComponent.useProps += UseProps;
            ViewComponent.itemevent += ItemSelect;
            ViewComponent.Show();
            base.Init();

        }


        /// <summary>
        /// Raises this mediator's own loadFinish before the base handling, so outside listeners are
        /// told first.
        /// </summary>
        protected override void LoadFinish()
        {
            if (null != loadFinish)
                loadFinish();
            base.LoadFinish();
        }

        public void OpenLogPage(GameObject go)
        {
            // The log page title is the log button's label, which BackPackView.RefreshData sets to
            // the selected item's name plus a text entry.
            LogProxy.titel = go.transform.Find("text").GetComponent<UILabel>().text;
            this.SendNotification("open_log", LogProxy.LogType.crab);
        }
        public void OpenSafeBox(GameObject go)
        {

            SendNotification("SafeBoxMediatorShowUI");
        }
        public void UseProps(GameObject go)
        {
        }
        public void ItemSelect(GameObject go)
        {
            // Grid cells are named by slot index, so a cell matches the item whose key equals that
            // index. Dictionary keys are unique, so at most one REFRESH is sent. A matching key
            // that is not a number makes int.Parse throw.
            foreach (KeyValuePair<string,ItemInfo> iteminfo in BackPackProxy._items)
            {
                if(iteminfo.Key==go.name)
                {
                    SendNotification(REFRESH, iteminfo.Value);
                    _currselectitem= int.Parse(iteminfo.Key);
                }
            }
        }
        private void BackOffEvent()
        {
            // Selection returns to cell 0 before the view is torn down by DESTROY.
            ViewComponent.SetItemInit();
            SendNotification(BackPackMediator.DESTROY);
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> ret = new List<string>();

            ret.Add(LOAD);
            ret.Add(LOG);
            ret.Add(BACKOFF);
            ret.Add(SHOW);
            ret.Add(DESTROY);
            ret.Add(SAFEBOX);
            ret.Add(DATAINIT);
            ret.Add(REFRESH);
            ret.Add(DATAREFRESH);
            ret.Add(HIDE);
            return ret;
        }

        public override void HandleNotification(INotification notification)
        {
            // While the base reports waiting, notifications are queued with Enqueue rather than
            // handled. A SHOW that arrives with no view first builds one, so the queue has a view
            // to act on.
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case DESTROY:
                    ViewComponent.Destroy();
                    // Clearing the reference lets a later LOAD or waiting SHOW build a fresh view;
                    // the unlock pairs with the lock taken in BackPackView.InitView.
                    ViewComponent = null;
                    UIMask.Instance.UnLock(BackPackMediator.NAME);
                    break;
                case DATAINIT:
                    {
                        // This is a direct cast, so a body that is not a Dictionary<string,
                        // ItemInfo> throws InvalidCastException, whereas REFRESH uses as and
                        // passes null for a wrong type.
                        Dictionary<string, ItemInfo> items = (Dictionary<string, ItemInfo>)notification.Body;
                        ViewComponent.BackPackDataInit(items);
                    }
                    break;
                case REFRESH:
                    {
                        ItemInfo item = notification.Body as ItemInfo;
                        ViewComponent.RefreshData(item);
                    }

                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                case DATAREFRESH:
                    {
                        // The proxy answers through its server callback, which sends DATAINIT.
                        BackPackProxy _proxy = GameFacade.Instance.RetrieveProxy(BackPackProxy.NAME) as BackPackProxy;
                        _proxy.RefreshData();

                    }
                    break;
            }
        }
        #endregion
    }
}
