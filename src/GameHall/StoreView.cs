/*
 * Drives a store screen that lists purchasable currency packages, shows payment-method choices,
 * takes prepaid-card number and password input, and shows QR codes for scan-to-pay. Product and
 * payment data come from the StoreProxy retrieved from GameFacade, and the proxy also carries the
 * current selection (ids, idType, idcard, czType) between steps. Row GameObjects are cloned from
 * hidden templates once and kept in pooled lists, so later visits update them in place. Button
 * presses do not act directly: they are forwarded through the public events (mostly function), and
 * the subscriber then calls back into methods such as showPayType, showCzpanel or
 * ShowWeChatPayQrCode.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace GameHall
{
    internal class StoreView : ViewBase
    {
        #region content

        /// <summary>
        /// Raised by OnBackToCzNet when the payment-method panel's back button finishes its tween.
        /// It is invoked without a null check, so a subscriber must be attached before that button
        /// is used.
        /// </summary>
        public System.Action<GameObject> backToCzNetPanel;
        /// <summary>
        /// Both raised by OnBackFromInputNum and registered with InputMng in openPaytypecardUI, so
        /// it must be assigned before the card input panel is opened.
        /// </summary>
        public System.Action<GameObject> backFromCardInputView;
        public System.Action<GameObject> backFromCardPageView;
        private bool _isInit;
        /// <summary>
        /// Set to true when the card input panel opens. BackFromInputViewByIsFromElteNo reads it to
        /// choose which page to return to.
        /// </summary>
        public bool isFromDapiba;

        /// <summary>
        /// Pool of cloned ItemNet rows for the online-recharge list. The order of the pool follows
        /// the enumeration order of StoreProxy.dItem.Values, and rows are reused between calls to
        /// ShowList.
        /// </summary>
        public List<GameObject> litem = new List<GameObject>();
        /// <summary>
        /// Pool of cloned Item_payBtn rows for payment methods. Each row is named after its
        /// ItemPayType.Id so that OnSuOpenSDk can parse the id back from go.name.
        /// </summary>
        public List<GameObject> litemPaytypeNet = new List<GameObject>();
        public List<GameObject> litemDapai8 = new List<GameObject>();
        /// <summary>
        /// Pool of cloned Itemcard rows for prepaid-card types. Each row is named after its
        /// CzCardType.Id.
        /// </summary>
        public List<GameObject> litemCzCardType = new List<GameObject>();
        //充值滚动条
        float scrollValue = 0.2f;
        //横版top栏
        private Transform Bottom;
        private Transform Top;
        private Transform TopRight;
        private Transform tableBox;
        private Transform cz_netpage;
        private Transform ItemNet;
        private Transform bg_di;
        private Transform cz_card;
        private Transform Itemcard;
        private Transform cz_card_active;
        private Transform Item_payBtn;
        private Transform _title;
        private UILabel curDou;
        private UISprite tab;
        private GameObject btnExit;
        private Transform _ScrollBar;
        private Transform _btnScrollBarUp;
        private Transform _btnScrollDown;

        //微信充值
        GameObject _qrCodePay;
        GameObject _wechatPay;
        GameObject _alipay;
        GameObject _btnExitQrcodePay;
        #endregion

        public StoreView(UIAsset asset) : base(asset) { }

        public static bool isCanClickOpenSDk = true;
        #region delgate
        /// <summary>
        /// Single sink for most clicks in the view (exit, refresh, service, log, tab presses, QR
        /// buttons). Handlers tell buttons apart by the GameObject they receive.
        /// </summary>
        public event Action<GameObject> function;
        public event OnSugmitSDk onsubmitsdk;
        public event Action<bool> exit;
        public event OnClickCzCardBtn onClickCzCardBtn;
        public event OnClickCzCardMoney onClickCzCardMoney;
        public event ClosePayActiveBox closePayActiveBox;
        public delegate void ClosePayActiveBox();
        public delegate void OPenCardTypePay(GameObject go);
        public delegate void OnClickCzCardBtn(GameObject go);
        public delegate void OnClickCzCardMoney(GameObject go);
        public delegate void OnSugmitSDk(GameObject go);
        public delegate void Submit(GameObject go);
        #endregion

        #region systeminfo
        /// <summary>
        /// Base initialisation runs first so that _view exists before any Find call. The Find paths
        /// must match the prefab hierarchy; a missing child makes the following .gameObject or
        /// GetComponent call throw.
        /// </summary>
        protected override void InitView()
        {
            #region CommonUI
            base.InitView();

            Top = _view.transform.Find("Top");
            btnExit = _view.transform.Find("btnExit").gameObject;
            EffectButtonEvent.Get(btnExit).SetTarget(btnExit);
            EffectButtonEvent.Get(btnExit).SetPlayTweenFinishCallBackWithObj(OnClick);
            EffectButtonEvent.Get(btnExit).IsPressTruePlaySound = false;
            // Inside the class, this.function reads the event's current delegate value. InputMng
            // therefore receives only the handlers subscribed at this moment, not any added later.
            InputMng.instance.Add(btnExit, this.function);
            TopRight = _view.transform.Find("TopRight");
            tableBox = _view.transform.Find("tableBox");
            //### 网上充值页面
            cz_netpage = _view.transform.Find("cz_netpage");
            // The online-recharge page is the page that starts visible. The card pages and the
            // payment-method template start hidden.
            cz_netpage.gameObject.SetActive(true);
            ItemNet = _view.transform.Find("ItemNet");
            //### 支付方式选择
            Item_payBtn = _view.transform.Find("Item_payBtn");
            // Item_payBtn and Itemcard are templates for Instantiate. Clones copy the inactive
            // state, which is why the create methods call SetActive(true) on every clone.
            Item_payBtn.gameObject.SetActive(false);
            //充值卡页面
            cz_card = _view.transform.Find("cz_card");
            cz_card.gameObject.SetActive(false);
            Itemcard = _view.transform.Find("Itemcard");
            Itemcard.gameObject.SetActive(false);
            //充值卡页面
            cz_card_active = _view.transform.Find("cz_card_active");
            // Both card inputs are cleared on open, so no number or password from an earlier
            // session is left showing.
            cz_card_active.Find("Inputnum").GetComponent<UIInput>().value = string.Empty;
            cz_card_active.Find("Inputpwd").GetComponent<UIInput>().value = string.Empty;
            cz_card_active.gameObject.SetActive(false);

            bg_di = _view.transform.Find("BG/bg_di");
            Bottom = _view.transform.Find("Bottom");
            _title = _view.transform.Find("BG/title");
            _title.gameObject.SetActive(false);

            EffectButtonEvent.Get(Bottom.Find("info/btnFlush").gameObject).SetTarget(Bottom.Find("info/btnFlush").gameObject);
            EffectButtonEvent.Get(Bottom.Find("info/btnFlush").gameObject).SetPlayTweenFinishCallBackWithObj(OnClick);

            EffectButtonEvent.Get(Bottom.Find("btnCallServer").gameObject).SetTarget(Bottom.Find("btnCallServer").gameObject);
            EffectButtonEvent.Get(Bottom.Find("btnCallServer").gameObject).SetPlayTweenFinishCallBackWithObj(OnClick);

            EffectButtonEvent.Get(Bottom.Find("btnCzrizhi").gameObject).SetTarget(Bottom.Find("btnCzrizhi").gameObject);
            EffectButtonEvent.Get(Bottom.Find("btnCzrizhi").gameObject).SetPlayTweenFinishCallBackWithObj(OnClick);

            /* 单充网络充值和实物充值 */
            UIEventListener.Get(tableBox.Find("BtnNet").gameObject).onPress += Onpress;
            UIEventListener.Get(tableBox.Find("BtnShiwuka").gameObject).onPress += Onpress;

            this.curDou = Bottom.Find("info/LableDou").GetComponent<UILabel>();
            tab = tableBox.Find("tab").GetComponent<UISprite>();


            // The customer-service button is hidden, and the recharge-log button is moved to fill
            // its place at local position (387, 35).
            Bottom.Find("btnCallServer").gameObject.SetActive(false);
            Bottom.Find("btnCzrizhi").transform.localPosition = new Vector3(387f, 35, 0);

            //微信充值二维码页面
            _qrCodePay = _view.transform.Find("smzf").gameObject;
            _qrCodePay.SetActive(false);
            _wechatPay = _qrCodePay.transform.Find("wechatpay").gameObject;
            _alipay = _qrCodePay.transform.Find("Alipay").gameObject;
            _btnExitQrcodePay = _qrCodePay.transform.Find("btnExit/btnExitQrcode").gameObject;
            EffectButtonEvent.Get(_btnExitQrcodePay).SetTarget(_btnExitQrcodePay);
            EffectButtonEvent.Get(_btnExitQrcodePay).SetPlayTweenFinishCallBackWithObj(OnClick);
            EffectButtonEvent.Get(_btnExitQrcodePay).IsPressTruePlaySound = false;


            _ScrollBar = cz_netpage.transform.Find("Scroll Bar");

            UpdateCzMainTitle();
            // Places the store under UIMask with key "StoreMediator" and value 10. The QR panels
            // use a separate key and value 14, so closing a QR panel leaves this lock in place.
            UIMask.Instance.Lock("StoreMediator", 10);
            #endregion
        }
        #endregion

        #region innerFunction

        /// <summary>
        /// Press handler for the scroll-down arrow. While the value is below 1, each press-down
        /// adds scrollValue; at or above 1 it is set to exactly 1. The release half (isPress false)
        /// does nothing.
        /// </summary>
        private void PressScrollBarDown(GameObject go, bool isPress)
        {
            if (isPress)
            {
                if (_ScrollBar.GetComponent<UIScrollBar>().value < 1)
                {
                    _ScrollBar.GetComponent<UIScrollBar>().value += scrollValue;
                }
                else
                {
                    _ScrollBar.GetComponent<UIScrollBar>().value = 1;
                }
            }
        }
        /// <summary>
        /// Mirror of PressScrollBarDown. While the value is above 0, each press-down subtracts
        /// scrollValue; at or below 0 it is set back to 0.
        /// </summary>
        private void PressScrollBarUp(GameObject go, bool isPress)
        {
            if (isPress)
            {
                if (_ScrollBar.GetComponent<UIScrollBar>().value > 0)
                {
                    _ScrollBar.GetComponent<UIScrollBar>().value -= scrollValue;
                }
                else
                {
                    _ScrollBar.GetComponent<UIScrollBar>().value = 0;
                }
            }
        }
        #endregion

        #region outterfunction
        /// <summary>
        /// Coroutine that waits dut whole seconds, one WaitForSeconds(1) per loop, then re-enables
        /// the refresh button. A dut of 0 re-enables at once. A negative dut never reaches 0, so
        /// the loop would not end. If _view is already null when the coroutine starts, it stops
        /// immediately.
        /// </summary>
        public IEnumerator UpdateEvent(int dut)
        {
            if (_view == null)
            {
                yield break;
            }
            while (dut != 0)
            {
                yield return new WaitForSeconds(1f);
                dut--;
            }
            UpDateFlushBtnView(true);
        }


        public void UpdateFlushBtn()
        {
            // Runs on Main.instance because the view is not a MonoBehaviour and cannot start
            // coroutines itself. This gives a one-second cooldown.
            Main.instance.StartCoroutine(UpdateEvent(1));
        }

        /// <summary>
        /// A value of true makes the refresh button clickable again with sprite "store_22". A value
        /// of false disables its collider, shows "store_33" and starts the one-second timer that
        /// calls back here with true. UpdateEvent checks _view before waiting, and this method
        /// checks it again, so the callback is harmless once the view is gone.
        /// </summary>
        public void UpDateFlushBtnView(bool isClick)
        {
            if (_view == null)
            {
                return;
            }
            if (isClick)
            {
                Bottom.Find("info/btnFlush").GetComponent<Collider>().enabled = true;
                Bottom.Find("info/btnFlush/Sprite").GetComponent<UISprite>().spriteName = "store_22";
            }
            else
            {
                Bottom.Find("info/btnFlush").GetComponent<Collider>().enabled = false;
                Bottom.Find("info/btnFlush/Sprite").GetComponent<UISprite>().spriteName = "store_33";
                UpdateFlushBtn();
            }
        }


        /// <summary>
        /// Tween-finish callback shared by buttons that have no dedicated handler. It forwards the
        /// clicked object to function when someone is subscribed.
        /// </summary>
        private void OnClick(GameObject go)
        {
            if (function != null)
            {
                this.function(go);
            }
        }

        /// <summary>
        /// Press handler for the tab buttons and the tip label. It forwards only on press-down, so
        /// release events are dropped.
        /// </summary>
        private void Onpress(GameObject go, bool ispress)
        {
            if (function != null && ispress)
            {
                this.function(go);
            }
        }



        //退出充值界面
        private void Exit(GameObject go)
        { 
            if (go != null) {

                exit(true);
            }
        }
        #region  ----充值方式View 操作（一）总调度献由 ,StoreProxy


        /// <summary>
        /// Records the selected recharge tab in the proxy and slides the highlight sprite. flag 1
        /// sets czType 1 and moves the sprite to x=109. Any other value, including 2 and 3, sets
        /// czType 0 and moves it to x=-109. A 0.01 s tween makes the move look instant.
        /// </summary>
        public void moveTab(int flag)
        {
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            if (flag == 1)
            {
                poxy.czType = 1;
                TweenPosition.Begin(tab.gameObject, 0.01f, new Vector3(109, 0, 0));
            }
            else
            {
                poxy.czType = 0;
                TweenPosition.Begin(tab.gameObject, 0.01f, new Vector3(-109, 0, 0));
            }
        }



        /// <summary>
        /// When the proxy marks its product data as stale, the flag is cleared first, then the
        /// store is reopened with CallBack. Clearing first stops CallBack from starting another
        /// fetch when it re-enters. The list is drawn only after the data arrives.
        /// </summary>
        public void showCz_netList(int type)
        {
            //列表数据需要重新更新时先重新拉取商品
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            if (poxy.isNeedUpdateData)
            {
                poxy.isNeedUpdateData = false;
                poxy.OPenStore(-1, CallBack);
                return;
            }

            ShowList(type);
        }
        private void CallBack()
        {
            // Re-enters showCz_netList with type 2 after the fetch. At this point isNeedUpdateData
            // is already false, so the list is drawn straight away.
            showCz_netList(2);
        }
        //创建充值类型

        private void ShowList(int type)
        {
            // Resets the tab and hides both card panels before the net list is built, so only one
            // page is visible.
            moveTab(type);
            cz_card.gameObject.SetActive(false);
            cz_card_active.gameObject.SetActive(false);
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            Dictionary<int, Item>.ValueCollection value = poxy.dItem.Values;
            Transform tar = cz_netpage.Find("panel/gird");
            Transform target = tar;
            Transform parenttrans = cz_netpage;


            // Only type 2 changes anything here. For any other type, the defaults set above
            // already point at the same page, grid and product values.
            if (type == 2)
            {//网上充值
                cz_netpage.gameObject.SetActive(true);
                _view.transform.Find("cznetPanel").gameObject.SetActive(false);
                parenttrans = cz_netpage;
                target = tar;
                value = poxy.dItem.Values;
                UpdateCzMainTitle();
            }


            // Reconciles the pooled rows with the product count. Equal counts: update in place.
            // Empty pool: clone everything. Larger pool, e.g. 8 rows for 5 products: all 8 are
            // hidden, then the first 5 are refilled and shown again. Smaller pool, e.g. 3 rows for
            // 5 products: 2 clones are added, then all 5 are updated.
            if (litem.Count == value.Count)
            {
                updateItemList(value, target, poxy);
            }
            else if (litem.Count == 0)
            {
                createItemList(value, target, poxy);

            }
            else if (litem.Count > value.Count)
            {
                for (int i = 0; i < litem.Count; i++)
                {
                    litem[i].SetActive(false);
                }
                updateItemList(value, target, poxy);

            }
            else
            {
                int j = 0;
                foreach (Item next in value)
                {
                    // Clones only the positions past the current pool size. The new clones get no
                    // parent here; updateItemList parents them under the grid.
                    if (j >= litem.Count)
                    {
                        GameObject add = UnityEngine.Object.Instantiate(ItemNet.gameObject) as GameObject;
                        add.name = next.NetczId.ToString();
                        litem.Add(add);
                    }
                    j++;
                }
                updateItemList(value, target, poxy);

            }

            // After the rows change, the scroll position is reset, the grid re-lays out, and the
            // panel is refreshed.
            target.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            target.GetComponent<UIGrid>().repositionNow = true;
            target.transform.parent.GetComponent<UIPanel>().Refresh();
            // Turning the page off and on again re-runs the enable callbacks of its children, so
            // newly parented rows are drawn in place.
            parenttrans.gameObject.SetActive(false);
            parenttrans.gameObject.SetActive(true);
            ButtonEvent.ResetEffect();
        }

        /// <summary>
        /// Shows the tab bar and hides the title image. Other pages hide the tab bar, so this is
        /// how the main layout comes back.
        /// </summary>
        private void UpdateCzMainTitle()
        {
            tableBox.gameObject.SetActive(true);
            _title.gameObject.SetActive(false);
        }


        /// <summary>
        /// Returning from the card-item view always lands on the card page, which is tab 1.
        /// </summary>
        public void BackFromCardItemView()
        {
            showCzpanel(1);
        }
        //更新充值类型
        private void updateItemList(Dictionary<int, Item>.ValueCollection value, Transform pageGird, StoreProxy poxy)
        {
            int i = 0;
            foreach (Item item in value)
            {
                GameObject tar = litem[i];
                tar.transform.parent = pageGird.transform;
                tar.transform.localPosition = Vector3.zero;
                tar.transform.localScale = Vector3.one;
                tar.SetActive(false);
                tar.SetActive(true);
                UISprite tarobj = tar.GetComponent<UISprite>();
                tarobj.spriteName = "store_32";
                UILabel douLable = tar.transform.Find("doubox/doulable").GetComponent<UILabel>();
                douLable.text = TextManager.Instance.GetByID("110004", TarnsFormNum(item.NetCount));
                UILabel zsStr = tar.transform.Find("zengsongLable").GetComponent<UILabel>();
                UILabel priceLable = tar.transform.Find("btn_cz/pricelable").GetComponent<UILabel>();
                priceLable.text = item.NetPrice.ToString("￥0");
                UILabel duihuanbili = tar.transform.Find("percent_duihuan").GetComponent<UILabel>();
                // The handler is removed before it is added. A reused row therefore keeps exactly
                // one OnBuyClick subscription, however many times the list is refreshed.
                UIEventListener.Get(tar.transform.Find("btn_cz").gameObject).onClick -= OnBuyClick;
                UIEventListener.Get(tar.transform.Find("btn_cz").gameObject).onClick += OnBuyClick;
                // Rows whose recommend index is not -1 show a gift label, and their ratio counts
                // the gift. A NetGive of 0 hides the gift label and its icon.
                if (item.NetczRecommend_index != -1)
                {
                    zsStr.text = TextManager.Instance.GetByID("110005", TarnsFormNum(item.NetGive));
                    zsStr.gameObject.SetActive(item.NetGive != 0);
                    zsStr.transform.Find("Sprite").gameObject.SetActive(item.NetGive != 0);
                    // Integer division by NetPrice, so a price of 0 throws DivideByZeroException.
                    // Example: count 60000, gift 6000, price 6 gives 11000, shown as "11,000"
                    // after GetDuanhuanBiLi.
                    int drCount = (item.NetCount + item.NetGive) / item.NetPrice;
                    duihuanbili.text = TextManager.Instance.GetByID("110006", GetDuanhuanBiLi(drCount).ToString("0,000"));
                }
                else
                {
                    zsStr.text = string.Empty;
                    zsStr.transform.Find("Sprite").gameObject.SetActive(false);
                    // Without a gift, the ratio is count over price. For example, 60000 at price 6
                    // gives 10000.
                    int drCount = (item.NetCount) / item.NetPrice;
                    duihuanbili.text = TextManager.Instance.GetByID("110006", GetDuanhuanBiLi(drCount).ToString("0,000"));
                }
                // For recommended rows, the promotion icon and label appear only when
                // NetPreferential_info is not the string "0". For other rows, the label is cleared
                // and the icon is hidden.
                if (item.NetczRecommend_index != -1)
                {
                    tar.transform.Find("fire/fireIcon").gameObject.SetActive(!item.NetPreferential_info.Equals("0"));
                    tar.transform.Find("fire/lable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110007", item.NetPreferential_info);
                    tar.transform.Find("fire/fireIcon").GetComponent<UISprite>().MakePixelPerfect();
                    tar.transform.Find("fire/lable").gameObject.SetActive(!item.NetPreferential_info.Equals("0"));
                }
                else
                {
                    tar.transform.Find("fire/lable").GetComponent<UILabel>().text = string.Empty;
                    tar.transform.Find("fire/fireIcon").gameObject.SetActive(false);
                }
                // Called after the gift label's text and visibility are settled, because the ratio
                // label's position depends on them.
                UpdateDuihuanPercentLablePos(zsStr, duihuanbili);
                i++;
            }
        }

        /// <summary>
        /// Rounds values of 100 or more down to whole hundreds by swapping the last two digits for
        /// "00". For example, 1234 becomes "12" + "00", which is 1200. Values below 100, such as
        /// 57, are returned unchanged. Negative values are never at least 100, so they also pass
        /// through unchanged.
        /// </summary>
        private int GetDuanhuanBiLi(int tarInt)
        {
            if (tarInt >= 100)
            {
                string tarFinalStr = tarInt.ToString();
                tarFinalStr = tarFinalStr.Remove(tarFinalStr.Length - 2, 2);
                tarFinalStr = tarFinalStr + "00";
                return int.Parse(tarFinalStr);
            }
            return tarInt;
        }

        /// <summary>
        /// Updates the duihuanpercent lable position.
        /// </summary>
        /// <param name="zsStr">Zs label.</param>
        /// <param name="duihuanbili">Duihuanbili.</param>
        private void UpdateDuihuanPercentLablePos(UILabel zsStr, UILabel duihuanbili)
        {
            if (zsStr.text == string.Empty || !zsStr.gameObject.activeSelf)
            {
                duihuanbili.transform.localPosition = new Vector3(duihuanbili.transform.localPosition.x, -1f, 0);
            }
            else
            {
                duihuanbili.transform.localPosition = new Vector3(duihuanbili.transform.localPosition.x, -21.87f, 0);
            }
        }

        //创建充值类型
        private void createItemList(Dictionary<int, Item>.ValueCollection value, Transform pageGird, StoreProxy poxy)
        {
            foreach (Item item in value)
            {
                GameObject tar = UnityEngine.Object.Instantiate(ItemNet.gameObject) as GameObject;
                tar.SetActive(false);
                tar.SetActive(true);
                tar.transform.parent = pageGird.transform;
                tar.transform.localPosition = Vector3.zero;
                tar.transform.localScale = Vector3.one;
                UISprite tarobj = tar.GetComponent<UISprite>();
                tarobj.spriteName = "store_32";

                UILabel douLable = tar.transform.Find("doubox/doulable").GetComponent<UILabel>();

                douLable.text = TextManager.Instance.GetByID("110004", TarnsFormNum(item.NetCount));
                UILabel zsStr = tar.transform.Find("zengsongLable").GetComponent<UILabel>();
                UILabel priceLable = tar.transform.Find("btn_cz/pricelable").GetComponent<UILabel>();
                priceLable.text = item.NetPrice.ToString("￥0");
                UIEventListener.Get(tar.transform.Find("btn_cz").gameObject).onClick -= OnBuyClick;
                UIEventListener.Get(tar.transform.Find("btn_cz").gameObject).onClick += OnBuyClick;

                UILabel duihuanbili = tar.transform.Find("percent_duihuan").GetComponent<UILabel>();

                if (item.NetczRecommend_index != -1)
                {
                    zsStr.text = TextManager.Instance.GetByID("110005", TarnsFormNum(item.NetGive));
                    zsStr.transform.Find("Sprite").gameObject.SetActive(item.NetGive != 0);
                    zsStr.gameObject.SetActive(item.NetGive != 0);
                    int drCount = (item.NetCount + item.NetGive) / item.NetPrice;

                    // The ratio is floored to a multiple of 100 before GetDuanhuanBiLi. For
                    // example, 1234 becomes 1200. A ratio below 100, such as 57, becomes 0 on this
                    // path.
                    drCount -= (drCount % 100);
                    duihuanbili.text = TextManager.Instance.GetByID("110006", GetDuanhuanBiLi(drCount).ToString("0,000"));
                }
                else
                {
                    zsStr.text = string.Empty;
                    zsStr.transform.Find("Sprite").gameObject.SetActive(false);
                    int drCount = (item.NetCount) / item.NetPrice;
                    drCount -= (drCount % 100);
                    duihuanbili.text = TextManager.Instance.GetByID("110006", GetDuanhuanBiLi(drCount).ToString("0,000"));
                }

                if (item.NetczRecommend_index != -1)
                {
                    tar.transform.Find("fire/fireIcon").gameObject.SetActive(!item.NetPreferential_info.Equals("0"));
                    tar.transform.Find("fire/lable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110007", item.NetPreferential_info);
                    tar.transform.Find("fire/fireIcon").GetComponent<UISprite>().MakePixelPerfect();
                    tar.transform.Find("fire/lable").gameObject.SetActive(!item.NetPreferential_info.Equals("0"));
                }
                else
                {
                    tar.transform.Find("fire/lable").GetComponent<UILabel>().text = string.Empty;
                    tar.transform.Find("fire/fireIcon").gameObject.SetActive(false);
                }
                UpdateDuihuanPercentLablePos(zsStr, duihuanbili);
                // The NetczId name is how PopPayView later finds the product, through
                // int.Parse(go.name).
                tar.name = item.NetczId.ToString();
                litem.Add(tar);


            }
        }


        /// <summary>
        /// Plays sound 49000000, parsed from the string, then raises onClickCzCardMoney with the
        /// buy button. The subscriber must be attached, because the event is invoked without a null
        /// check.
        /// </summary>
        public void OnBuyClick(GameObject go)
        {
            if (go != null)
            {
                AudioClipManager.Instance.PlaySoundStart(uint.Parse("049000000"), false);
                //playsound
                onClickCzCardMoney(go);
            }
        }


        //弹出支付方式
        public void PopPayView(GameObject go)
        {


            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            string fa = go.transform.parent.transform.parent.transform.parent.gameObject.name;
            switch (fa)
            {
                case "cz_netpage":
                    // The row name must be numeric, because int.Parse throws on any other text.
                    // createItemList and the growth branch of ShowList set it to NetczId.
                    int ownId = int.Parse(go.name);
                    poxy.ids = ownId;
                    openPaytypeNetUI(poxy);
                    break;
                case "cz_card":
                    openPaytypecardUI(poxy, go);
                    break;
            }
        }

        /// <summary>
        /// The proxy parameter is not read. showPayType takes the selection from proxy.ids itself.
        /// </summary>
        public void openPaytypeNetUI(StoreProxy poxy)
        {
            showPayType();
        }

        /// <summary>
        /// 打开点卡支付方式界面.
        /// </summary>
        public void openPaytypecardUI(StoreProxy poxy, GameObject go)
        {
            flushInputCom();
            cz_card_active.gameObject.SetActive(true);
            tableBox.gameObject.SetActive(false);
            _title.gameObject.SetActive(false);
            cz_card_active.Find("Inputnum").GetComponent<UIInput>().enabled = true;
            cz_card_active.Find("Inputpwd").GetComponent<UIInput>().enabled = true;
            Transform tar = cz_card_active.transform.Find("btnBack");
            GameObject backBtn = tar.gameObject;
            EffectButtonEvent.Get(backBtn).SetTarget(backBtn);
            EffectButtonEvent.Get(backBtn).IsPressTruePlaySound = false;
            EffectButtonEvent.Get(backBtn).SetPlayTweenFinishCallBackWithObj(OnBackFromInputNum);
            // The select handlers are removed and added again, so opening the form several times
            // leaves exactly one subscription on each input.
            UIEventListener.Get(cz_card_active.Find("Inputnum").gameObject).onSelect -= SelectAccount;
            UIEventListener.Get(cz_card_active.Find("Inputpwd").gameObject).onSelect -= SelectPwd;
            UIEventListener.Get(cz_card_active.Find("Inputnum").gameObject).onSelect += SelectAccount;
            UIEventListener.Get(cz_card_active.Find("Inputpwd").gameObject).onSelect += SelectPwd;


            // InputMng receives backFromCardInputView as it stands at this call. A value assigned
            // to the field later is not what was passed here.
            InputMng.instance.Add(backBtn, backFromCardInputView);
            go.transform.parent.parent.parent.gameObject.SetActive(false);
            // Records that the form was opened from the card list, so the back path returns to tab
            // 1.
            isFromDapiba = true;
            GameObject InfoObj = cz_card_active.Find("cz_cardpriceInfo").gameObject;
            InfoObj.transform.Find("channeltitle").GetComponent<UILabel>().text = poxy.dCardtype[poxy.idcard].Chanelname;

            cz_card_active.transform.Find("cz_icon").GetComponent<UISprite>().spriteName = poxy.dCardtype[poxy.idcard].SpName.Trim();
            cz_card_active.transform.Find("cz_icon").GetComponent<UISprite>().MakePixelPerfect();
            EffectButtonEvent.Get(cz_card_active.Find("btnChongzhi").gameObject).SetTarget(cz_card_active.Find("btnChongzhi").gameObject);
            EffectButtonEvent.Get(cz_card_active.Find("btnChongzhi").gameObject).SetPlayTweenFinishCallBackWithObj(onclickChongzhi);
            ButtonEvent.ResetEffect();
        }

        /// <summary>
        /// On deselect, focus is removed and isSelected is cleared so the field stops taking keys.
        /// On select, any earlier error message is hidden.
        /// </summary>
        private void SelectAccount(GameObject go, bool isSelecte)
        {
            if (!isSelecte)
            {
                cz_card_active.Find("Inputnum").GetComponent<UIInput>().RemoveFocus();
                cz_card_active.Find("Inputnum").GetComponent<UIInput>().isSelected = false;
            }
            else
            {
                cz_card_active.Find("errorInfo").gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Same focus handling as SelectAccount, applied to the password field.
        /// </summary>
        private void SelectPwd(GameObject go, bool isSelecte)
        {

            Debug.Log(go.name + "," + isSelecte);
            if (!isSelecte)
            {
                cz_card_active.Find("Inputpwd").GetComponent<UIInput>().RemoveFocus();
                cz_card_active.Find("Inputpwd").GetComponent<UIInput>().isSelected = false;
            }
            else
            {
                cz_card_active.Find("errorInfo").gameObject.SetActive(false);
            }
        }




        /// <summary>
        /// 点击关闭输入界面，回到点卡购买界面.
        /// </summary>
        /// <param name="go">Go.</param>
        private void OnBackFromInputNum(GameObject go)
        {
            if (go != null)
            {
                backFromCardInputView(go);
            }
        }

        /// <summary>
        /// If the form was opened from the card list, goes back to the card page (1). Otherwise it
        /// calls showCzpanel(3). No case in showCzpanel matches 3, so that only resets the tab to
        /// czType 0 and shows the tab bar, without switching pages.
        /// </summary>
        public void BackFromInputViewByIsFromElteNo()
        {
            flushInputCom();
            if (isFromDapiba)
            {
                showCzpanel(1);
            }
            else
            {
                showCzpanel(3);
            }
        }

        /// <summary>
        /// 隐藏充值信息条目.
        /// </summary>
        private void HideDapi8CzInoItem()
        {
            // Hides every entry in litemDapai8. Nothing in this class adds entries, so the loop
            // runs over whatever other code has placed there.
            for (int i = 0; i < litemDapai8.Count; i++)
            {
                litemDapai8[i].SetActive(false);
            }
        }

        //点卡实际购买
        public void onclickChongzhi(GameObject go)
        {
            if (StoreProxy.CanSumitForm())
            {
                StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
                int cardtype = poxy.dCardtype[poxy.idcard].Cz_type_id;
                string Accountstr = cz_card_active.Find("Inputnum").GetComponent<UIInput>().value;
                string Passwordstr = cz_card_active.Find("Inputpwd").GetComponent<UIInput>().value;
                List<string> tar = new List<string>();
                tar.Add(cardtype.ToString());
                tar.Add(Accountstr);
                tar.Add(Passwordstr);
                GameFacade.Instance.SendNotification("StoreMediatorcz_card", tar);
            }
        }

        /// <summary>
        /// Shows the server's error text above the form. ReSetInput drops focus but keeps the typed
        /// values, so the user can correct them instead of retyping.
        /// </summary>
        public void undateCz_cardrenturnerror(string error)
        {
            cz_card_active.Find("errorInfo").gameObject.SetActive(true);
            cz_card_active.Find("errorInfo/info").GetComponent<UILabel>().text = error;
            ReSetInput();
        }

        /// <summary>
        /// Invoked without a null check, so a closePayActiveBox subscriber must exist before the
        /// close button is used.
        /// </summary>
        public void OnClickClosePaytype(GameObject go)
        {
            closePayActiveBox();
        }
        /// <summary>
        /// Switches to the payment-method panel for product proxy.ids, which must be a key in
        /// dItem. The panel shows the total coins (count plus gift for recommended products) and
        /// the price, then syncs the pool of method buttons.
        /// </summary>
        public void showPayType()
        {
            Transform tar = _view.transform.Find("cznetPanel");
            tar.gameObject.SetActive(true);
            tableBox.gameObject.SetActive(false);
            _title.gameObject.SetActive(false);
            cz_netpage.gameObject.SetActive(false);
            GameObject backobj = _view.transform.Find("cznetPanel/btnBack").gameObject;
            EffectButtonEvent.Get(backobj).SetTarget(backobj);
            EffectButtonEvent.Get(backobj).IsPressTruePlaySound = false;
            EffectButtonEvent.Get(backobj).SetPlayTweenFinishCallBackWithObj(OnBackToCzNet);
            InputMng.instance.Add(backobj, this.OnBackToCzNet);
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            UILabel buyinfoLable = tar.transform.Find("tips/buyinfo/buy").GetComponent<UILabel>();
            UILabel priceLable = tar.transform.Find("tips/buyinfo/price").GetComponent<UILabel>();
            int sumnum = 0;
            if (poxy.dItem[poxy.ids].NetczRecommend_index != -1)
            {
                sumnum = poxy.dItem[poxy.ids].NetCount + poxy.dItem[poxy.ids].NetGive;
            }
            else
            {

                sumnum = poxy.dItem[poxy.ids].NetCount;
            }
            buyinfoLable.text = TextManager.Instance.GetByID("110012", TarnsFormNum(sumnum));
            priceLable.text = TextManager.Instance.GetByID("110013", TarnsFormNum(poxy.dItem[poxy.ids].NetPrice));
            GameObject Coobj = tar.transform.Find("tips/btnLabel").gameObject;
            // Setting onPress to null before adding drops any earlier handlers, so repeated opens
            // forward each press once.
            UIEventListener.Get(Coobj).onPress = null;
            UIEventListener.Get(Coobj).onPress += Onpress;
            _view.transform.Find("cznetPanel/tips/btnLabel").gameObject.SetActive(true);
            // The checks run in order. Equal counts mean update. Since equality is already
            // handled, the >= branch means the pool is larger: hide all, then refill. Next, an
            // empty pool is created from scratch. Otherwise the missing buttons are cloned under
            // PayTypeview/table and then all are updated.
            if (litemPaytypeNet.Count == poxy.dItemType.Count)
            {
                updatePaytypeNetItem(poxy);
            }
            else if (litemPaytypeNet.Count >= poxy.dItemType.Count)
            {
                for (int i = 0; i < litemPaytypeNet.Count; i++)
                {
                    litemPaytypeNet[i].SetActive(false);
                }
                updatePaytypeNetItem(poxy);
            }
            else if (litemPaytypeNet.Count == 0)
            {
                createPayTypenetItem(poxy);
            }
            else
            {
                int j = 0;
                foreach (ItemPayType next in poxy.dItemType.Values)
                {
                    if (j >= litemPaytypeNet.Count)
                    {
                        GameObject add = UnityEngine.Object.Instantiate(Item_payBtn.gameObject) as GameObject;
                        add.transform.parent = _view.transform.Find("cznetPanel/PayTypeview/table");
                        add.transform.localPosition = Vector3.zero;
                        add.transform.localScale = Vector3.one;
                        litemPaytypeNet.Add(add);
                    }
                    j++;
                }
                updatePaytypeNetItem(poxy);

            }
        }

        /// <summary>
        /// Redraws only the total and price labels of the payment panel for proxy.ids. It uses the
        /// same count-plus-gift rule as showPayType and does not touch the button list.
        /// </summary>
        public void UpdateCzTipSPrice()
        {
            Transform tar = _view.transform.Find("cznetPanel");
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            UILabel buyinfoLable = tar.transform.Find("tips/buyinfo/buy").GetComponent<UILabel>();
            UILabel priceLable = tar.transform.Find("tips/buyinfo/price").GetComponent<UILabel>();
            int sumnum = 0;
            if (poxy.dItem[poxy.ids].NetczRecommend_index != -1)
            {
                sumnum = poxy.dItem[poxy.ids].NetCount + poxy.dItem[poxy.ids].NetGive;
            }
            else
            {

                sumnum = poxy.dItem[poxy.ids].NetCount;
            }
            buyinfoLable.text = TextManager.Instance.GetByID("110012", TarnsFormNum(sumnum));
            priceLable.text = TextManager.Instance.GetByID("110013", TarnsFormNum(poxy.dItem[poxy.ids].NetPrice));
        }

        //创建充值支付类型
        private void createPayTypenetItem(StoreProxy poxy)
        {
            foreach (ItemPayType current in poxy.dItemType.Values)
            {
                GameObject tar = UnityEngine.Object.Instantiate(Item_payBtn.gameObject) as GameObject;
                tar.SetActive(true);
                tar.name = current.Id.ToString();
                tar.transform.parent = _view.transform.Find("cznetPanel/PayTypeview/table");
                tar.transform.localPosition = Vector3.zero;
                tar.transform.localScale = Vector3.one;
                GameObject ableicon = tar.transform.Find("ableicon").gameObject;
                GameObject enableicon = tar.transform.Find("enableicon").gameObject;
                ableicon.SetActive(false);
                enableicon.SetActive(false);
                if (current.Open == 0)
                {
                    ableicon.SetActive(false);
                    enableicon.SetActive(true);
                    tar.transform.Find("icon").GetComponent<UISprite>().spriteName = current.DisAblename.Trim();
                    tar.GetComponent<Collider>().enabled = false;
                }
                else
                {
                    ableicon.SetActive(true);
                    enableicon.SetActive(false);
                    tar.transform.Find("icon").GetComponent<UISprite>().spriteName = current.SpName.Trim();
                    tar.GetComponent<Collider>().enabled = true;
                    UpdateWxPatBtn(tar, current);
                }

                tar.transform.Find("title").GetComponent<UILabel>().text = current.Type_lablename;
                tar.transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();
                // Clearing onPress before adding leaves OnSuOpenSDk as the only press handler on
                // the button.
                UIEventListener.Get(tar).onPress = null;
                UIEventListener.Get(tar).onPress += this.OnSuOpenSDk;
                GameObject at = tar;
                this.litemPaytypeNet.Add(at);
            }
        }
        //更新充值支付类型
        private void updatePaytypeNetItem(StoreProxy poxy)
        {
            int i = 0;
            foreach (ItemPayType current in poxy.dItemType.Values)
            {
                GameObject tar = this.litemPaytypeNet[i];
                tar.SetActive(true);
                tar.name = current.Id.ToString();
                GameObject ableicon = tar.transform.Find("ableicon").gameObject;
                GameObject enableicon = tar.transform.Find("enableicon").gameObject;
                ableicon.SetActive(false);
                enableicon.SetActive(false);
                if (current.Open == 0)
                {
                    ableicon.SetActive(false);
                    enableicon.SetActive(true);
                    tar.transform.Find("icon").GetComponent<UISprite>().spriteName = current.DisAblename.Trim();
                    tar.GetComponent<Collider>().enabled = false;

                }
                else
                {
                    ableicon.SetActive(true);
                    enableicon.SetActive(false);
                    tar.transform.Find("icon").GetComponent<UISprite>().spriteName = current.SpName.Trim();
                    tar.GetComponent<Collider>().enabled = true;
                    UpdateWxPatBtn(tar, current);
                }
                tar.transform.Find("title").GetComponent<UILabel>().text = current.Type_lablename;
                tar.transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();
                UIEventListener.Get(tar).onPress = null;
                UIEventListener.Get(tar).onPress += this.OnSuOpenSDk;
                i++;
            }
        }

        /// <summary>
        /// Updates the wx pat button.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="it">It.</param>
        public void UpdateWxPatBtn(GameObject obj, ItemPayType it)
        {
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            if (it.Id == 0)
            {
                GameObject ableicon = obj.transform.Find("ableicon").gameObject;
                GameObject enableicon = obj.transform.Find("enableicon").gameObject;
                ableicon.SetActive(false);
                enableicon.SetActive(false);
                if (Main.instance.IsSuportWxPay())
                {
                    ableicon.SetActive(true);
                    enableicon.SetActive(false);
                    obj.transform.Find("icon").GetComponent<UISprite>().spriteName = it.SpName.Trim();
                    obj.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    ableicon.SetActive(false);
                    enableicon.SetActive(true);
                    obj.transform.Find("icon").GetComponent<UISprite>().spriteName = it.DisAblename.Trim();
                    obj.GetComponent<Collider>().enabled = false;
                }
                ableicon.SetActive(true);
                enableicon.SetActive(false);
                obj.transform.Find("icon").GetComponent<UISprite>().spriteName = it.SpName.Trim();
                obj.GetComponent<Collider>().enabled = true;
            }
        }


        /// <summary>
        /// Back-button handler of the payment panel. It is also registered with InputMng. It raises
        /// backToCzNetPanel, which is invoked without a null check.
        /// </summary>
        private void OnBackToCzNet(GameObject go)
        {
            if (go != null)
            {
                backToCzNetPanel(go);
            }
        }

        /// <summary>
        /// Hides the payment panel and redraws the online list. The redraw goes through
        /// showCz_netList, so it may first refetch products.
        /// </summary>
        public void BackToNetPage()
        {
            _view.transform.Find("cznetPanel").gameObject.SetActive(false);
            showCz_netList(2);
        }

        /// <summary>
        /// Stores the pressed button's id in proxy.idType on both press and release, before any
        /// other check. Types with Open 0 stop there. A submit goes out only on press-down and only
        /// when CanSumitForm allows it.
        /// </summary>
        private void OnSuOpenSDk(GameObject go, bool ispress)
        {
            int ownid = int.Parse(go.name);
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            poxy.idType = ownid;
            if (poxy.dItemType[poxy.idType].Open == 0)
            {
                return;
            }

            if (go != null && ispress)
            {
                if (StoreProxy.CanSumitForm())
                    onsubmitsdk(go);
            }
        }
        #endregion
        /// <summary>
        /// Closes any open card form, then fills the card-type list. Equal counts update the pool
        /// in place. Any other count clones a fresh row for every card type and appends them to
        /// litemCzCardType.
        /// </summary>
        public void showcz_cardList()
        {
            closeCardInputActive();
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            if (litemCzCardType.Count == poxy.dCardtype.Count)
            {
                UpdateCzCardlist(poxy);
            }
            else
            {
                CreateCzCardlist(poxy);
            }
            ButtonEvent.ResetEffect();
        }

        /// <summary>
        /// Refills pooled card rows by position. Iopen 1 shows the normal sprite and turns the
        /// collider on. Any other Iopen value shows the disabled sprite and turns the collider off.
        /// Rows are re-parented and renamed to the current Id.
        /// </summary>
        private void UpdateCzCardlist(StoreProxy poxy)
        {
            int i = 0;
            foreach (CzCardType current in poxy.dCardtype.Values)
            {
                GameObject at = litemCzCardType[i];
                at.SetActive(true);
                at.name = current.Id.ToString();
                at.transform.parent = cz_card.transform.Find("panel/gird");
                GameObject ableicon = at.transform.Find("ableicon").gameObject;
                GameObject enableicon = at.transform.Find("enableicon").gameObject;
                ableicon.SetActive(false);
                enableicon.SetActive(false);
                if (current.Iopen == 1)
                {
                    ableicon.SetActive(true);
                    enableicon.SetActive(false);
                    at.transform.Find("icon").GetComponent<UISprite>().spriteName = current.SpName.Trim();
                    at.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    ableicon.SetActive(false);
                    enableicon.SetActive(true);
                    at.transform.Find("icon").GetComponent<UISprite>().spriteName = current.Disname.Trim();
                    at.GetComponent<Collider>().enabled = false;
                }
                at.transform.Find("cz_title").GetComponent<UILabel>().text = current.Chanelname.Trim();
                at.transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();
                at.SetActive(true);
                // Clearing onPress before adding keeps a single OPenCardPay handler on the reused
                // row.
                UIEventListener.Get(at).onPress = null;
                UIEventListener.Get(at).onPress += this.OPenCardPay;
                i++;
            }
        }


        /// <summary>
        /// Creates one Itemcard clone per card type under the card grid, using the same Iopen rule
        /// as UpdateCzCardlist. The new clones are appended to litemCzCardType.
        /// </summary>
        private void CreateCzCardlist(StoreProxy poxy)
        {
            foreach (CzCardType current in poxy.dCardtype.Values)
            {

                GameObject tar = UnityEngine.Object.Instantiate(Itemcard.gameObject) as GameObject;
                tar.SetActive(true);
                tar.name = current.Id.ToString();
                tar.transform.parent = cz_card.transform.Find("panel/gird");
                tar.transform.localPosition = Vector3.zero;
                tar.transform.localScale = Vector3.one;
                GameObject ableicon = tar.transform.Find("ableicon").gameObject;
                GameObject enableicon = tar.transform.Find("enableicon").gameObject;
                ableicon.SetActive(false);
                enableicon.SetActive(false);
                if (current.Iopen == 1)
                {
                    ableicon.SetActive(true);
                    enableicon.SetActive(false);
                    tar.transform.Find("icon").GetComponent<UISprite>().spriteName = current.SpName.Trim();
                    tar.GetComponent<Collider>().enabled = true;
                }
                else
                {
                    ableicon.SetActive(false);
                    enableicon.SetActive(true);
                    tar.transform.Find("icon").GetComponent<UISprite>().spriteName = current.Disname.Trim();
                    tar.GetComponent<Collider>().enabled = false;
                }
                tar.transform.Find("cz_title").GetComponent<UILabel>().text = current.Chanelname.Trim();
                tar.transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();

                tar.SetActive(true);
                UIEventListener.Get(tar).onPress = null;
                UIEventListener.Get(tar).onPress += this.OPenCardPay;
                litemCzCardType.Add(tar);
            }
        }

        /// <summary>
        /// Press-down only. It raises onClickCzCardBtn with the card row, and the event is invoked
        /// without a null check.
        /// </summary>
        public void OPenCardPay(GameObject go, bool ispress)
        {
            if (go != null && ispress)
            {
                onClickCzCardBtn(go);
            }
        }
        /// <summary>
        /// Common entry for switching tabs. It always closes the payment panel and restores the tab
        /// bar. Type 1 shows the card page and type 2 shows the online page. Any other value only
        /// moves the tab.
        /// </summary>
        public void showCzpanel(int type)
        {

            moveTab(type);
            _view.transform.Find("cznetPanel").gameObject.SetActive(false);
            tableBox.gameObject.SetActive(true);
            _title.gameObject.SetActive(false);

            switch (type)
            {
                case 1:
                    cz_netpage.gameObject.SetActive(false);
                    cz_card.gameObject.SetActive(true);
                    showcz_cardList();
                    break;
                case 2:
                    cz_netpage.gameObject.SetActive(true);
                    cz_card.gameObject.SetActive(false);
                    showCz_netList(2);
                    break;
            }
        }

        /// <summary>
        /// Hides the card form together with its error line, so the form does not come back with an
        /// old message the next time it opens.
        /// </summary>
        public void closeCardInputActive()
        {
            this.cz_card_active.gameObject.SetActive(false);
            cz_card_active.Find("errorInfo").gameObject.SetActive(false);
        }

        #region 界面数值更新操作（一）
        /// <summary>
        /// Does nothing when _view is null. Otherwise it writes the bean count as plain digits,
        /// without the unit shortening of TarnsFormNum.
        /// </summary>
        public void updateDouInstore(int iDou)
        {
            if (_view != null)
            {
                Bottom.Find("info/LableDou").GetComponent<UILabel>().text = iDou.ToString();
            }
        }

        /// <summary>
        /// Pulls the current bean count from PlayerProxy's MyInfo and shows it.
        /// </summary>
        public void updateStoreView()
        {
            PlayerProxy poxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            updateDouInstore(poxy.MyInfo.MyBean);
        }
        #endregion
        #region inputfunction
        /// <summary>
        /// Clears both card inputs, drops their focus and hides the error line. openPaytypecardUI
        /// calls this so every form opens empty.
        /// </summary>
        public void flushInputCom()
        {
            cz_card_active.Find("Inputnum").GetComponent<UIInput>().value = string.Empty;
            cz_card_active.Find("Inputpwd").GetComponent<UIInput>().value = string.Empty;
            ReSetInput();
            cz_card_active.transform.Find("errorInfo").gameObject.SetActive(false);
        }

        /// <summary>
        /// Removes focus from both inputs and clears the static UIInput.selection, so no field
        /// keeps keyboard input. UpdateLabel then redraws each field with its current value.
        /// </summary>
        private void ReSetInput()
        {
            cz_card_active.Find("Inputnum").GetComponent<UIInput>().RemoveFocus();
            cz_card_active.Find("Inputpwd").GetComponent<UIInput>().RemoveFocus();
            cz_card_active.Find("Inputpwd").GetComponent<UIInput>().isSelected = false;
            cz_card_active.Find("Inputnum").GetComponent<UIInput>().isSelected = false;
            UIInput.selection = null;
            cz_card_active.Find("Inputnum").GetComponent<UIInput>().UpdateLabel();
            cz_card_active.Find("Inputpwd").GetComponent<UIInput>().UpdateLabel();
        }
        #endregion
        // 統一用一個表示三個單位顯示的
        private string TarnsFormNum(double var)
        {
            int tarLengh = var.ToString().Length;
            if (tarLengh < 5)
            {
                return var.ToString();
            }
            else if (tarLengh >= 5 && tarLengh < 9)
            {
                return (var / 10000).ToString() + TextManager.Instance.GetByID("260003");
            }
            else
            {
                return (var / 100000000).ToString() + TextManager.Instance.GetByID("260004");
            }
        }

        /// <summary>
        /// 显示微信支付界面.
        /// data是微信给予的二维码信息
        /// </summary>
        public void ShowWeChatPayQrCode(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            StoreProxy poxy = GameFacade.Instance.RetrieveProxy("StoreProxy") as StoreProxy;
            _qrCodePay.SetActive(true);
            _wechatPay.SetActive(true);
            _alipay.SetActive(false);
            UILabel tarLable = _qrCodePay.transform.Find("title").GetComponent<UILabel>();
            tarLable.text = TextManager.Instance.GetByID("110052");
            _wechatPay.transform.Find("tips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110053");
            _wechatPay.transform.Find("operinfo/info1/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110054");
            _wechatPay.transform.Find("operinfo/info2/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110055");
            _wechatPay.transform.Find("operinfo/info3/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110056");
            int sumnum = 0;
            if (poxy.dItem[poxy.ids].NetczRecommend_index != -1)
            {
                sumnum = poxy.dItem[poxy.ids].NetCount + poxy.dItem[poxy.ids].NetGive;
            }
            else
            {

                sumnum = poxy.dItem[poxy.ids].NetCount;
            }
            string ssinfo = TextManager.Instance.GetByID("110066", TarnsFormNum(poxy.dItem[poxy.ids].NetPrice)) + "  " + TextManager.Instance.GetByID("110067", TarnsFormNum(sumnum));
            _wechatPay.transform.Find("payinfo").GetComponent<UILabel>().text = ssinfo;

            // Locks under "StoreMediatorqrCodePay". ExitQrCodeUI unlocks with the same string, so
            // the two must stay identical.
            UIMask.Instance.Lock("StoreMediatorqrCodePay", 14);
            //二维码显示
            Texture2D tar = Main.instance.Texture2dQrCode(data);
            UITexture qrobj =_wechatPay.transform.Find("qrcode").GetComponent<UITexture>();
            qrobj.mainTexture = (Texture)tar;
            // The QR panel's exit button is registered with the current function delegate. Its
            // tween callback, set up in InitView, already goes through OnClick.
            InputMng.instance.Add(_btnExitQrcodePay, this.function);

            //微信确认与继续按钮
            GameObject ig = _wechatPay.transform.Find("btnok").gameObject;
            GameObject cg = _wechatPay.transform.Find("btncontinue").gameObject;
            EffectButtonEvent.Get(ig).SetTarget (ig,ig);
            EffectButtonEvent.Get(ig).SetPlayTweenFinishCallBackWithObj (OnclikBtnOk);

            EffectButtonEvent.Get(cg).SetTarget (cg,cg);
            EffectButtonEvent.Get(cg).SetPlayTweenFinishCallBackWithObj (OnClickContinue);
        }

        private void OnclikBtnOk (GameObject go){
            if(go != null){
                this.function (go);
            }
        }

        private void OnClickContinue (GameObject go){
            if(go != null){
                this.function (go);
            }
        }

        /// <summary>
        /// 显示支付宝支付界面.
        /// data是支付宝给予的二维码信息
        /// </summary>
        public void ShowAliPayQrCode(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            _qrCodePay.SetActive(true);
            _wechatPay.SetActive(false);
            _alipay.SetActive(true);
            UILabel tarLable = _qrCodePay.transform.Find("title").GetComponent<UILabel>();
            tarLable.text = TextManager.Instance.GetByID("110057");
            _alipay.transform.Find("icon_l/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110058");
            _alipay.transform.Find("operinfo_l/info1/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110061");
            _alipay.transform.Find("operinfo_l/info2/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110062");
            _alipay.transform.Find("operinfo_l/info3/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110063");
            _alipay.transform.Find("icon_r/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110059");
            _alipay.transform.Find("pcpayicon/Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("110060");
            UIMask.Instance.Lock("StoreMediatorqrCodePay", 14);
            //二维码显示
            Texture2D tar = Main.instance.Texture2dQrCode(data);
            UITexture qrobj = _alipay.transform.Find("qrcode").GetComponent<UITexture>();
            qrobj.mainTexture = (Texture)tar;
            // The login button is routed through OnClick, so function decides what it does.
            GameObject go = _alipay.transform.Find("loginAlipay").gameObject;
            EffectButtonEvent.Get(go).SetTarget(go);
            EffectButtonEvent.Get(go).SetPlayTweenFinishCallBackWithObj(OnClick);
            InputMng.instance.Add(_btnExitQrcodePay, this.function);
        }
        /// <summary>
        /// 退出二维码页面.
        /// </summary>
        public void ExitQrCodeUI()
        {
            _qrCodePay.SetActive(false);
            _wechatPay.SetActive(false);
            _alipay.SetActive(false);
            UIMask.Instance.UnLock("StoreMediatorqrCodePay");
        }
        #endregion
    }
}
