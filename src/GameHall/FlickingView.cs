/*
 * Drives one prize screen with three switchable pages (claim, exchange and activity-ended) plus a
 * player info strip that page switching leaves alone, filling labels from
 * FlickingProxy.supermarket and the PlayerProxy. InitView looks up every node by path, wires
 * clicks to handlers that only raise the public actions, and hooks SetTime to Main.updateEvent;
 * DectroyUpdateEvent is what unhooks it. The exchange page keeps the chosen quantity in three
 * places at once: the input label, the summary label and supermarket.BuyPrizeNum, which the submit
 * action sends. The timer and timerstart fields run a 300-second countdown shared by
 * RefreshSuccess, GetverCodecountdown, InitRetrievePanel and SetTime.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GameHall
{
    public class FlickingView : ViewBase
    {
        private bool _isShow;

        public delegate void ScanningEvent();
        public event ScanningEvent scanning;
        /// <summary>
        /// Each of these actions is raised by a click handler below, with arguments only for
        /// subimt; an action left null makes its button do nothing.
        /// </summary>
        public System.Action back;
        public System.Action close;
        public System.Action<string,string,string> subimt;
        public System.Action receive;
        public System.Action getverification;
        /// <summary>
        /// Seconds elapsed in the resend countdown; SetTime adds Time.deltaTime each frame while
        /// timerstart is true, and the countdown ends once this passes 300.
        /// </summary>
        private float timer;
        private bool timerstart;

        //领取界面
        private Transform FlickingReceivePage;
        private Transform FlickingPage;
        private Transform EndActivityPage;

        private Transform MyIonfPage;

        private Transform FR_BackOff;

        private Transform FR_Close;

        private Transform FR_ProgressBar;

        private Transform FR_Goods;

        private Transform FR_Receive;

        private Transform F_BackOff;

        private Transform F_Close;

        private Transform F_Add;
        private Transform F_Reduction;
        private Transform F_Submit;

        private Transform F_Goods;

        private Transform F_num;

        //验证码
        private Transform F_GetverCodeT;
        private Transform F_GetverCodeF;

        private Transform E_BackOff;

        private Transform E_Close;

        /// <summary>
        /// Put into an icon before its web load starts, so the previous prize's image does not stay
        /// visible while the new one loads.
        /// </summary>
        private Texture2D loading;

        /// <summary>
        /// Maps page names to the three switchable pages; SetPanelShow walks it, so a page must be
        /// added here to take part in switching.
        /// </summary>
        public Dictionary<string, Transform> _panel = new Dictionary<string, Transform>();
        /// <summary>
        /// Flicking View.
        /// </summary>
        /// <param name="asset">UI asset.</param>
        public FlickingView(UIAsset asset)
            : base(asset)
        {

        }
        protected override void InitView()
        {
            base.InitView();
            // Clearing first means a repeated InitView does not throw on the duplicate keys that
            // Dictionary.Add rejects.
            _panel.Clear();
            // Transform.Find returns null for a missing path, and the next gameObject or
            // GetComponent access then throws, so these paths must match the prefab exactly.
            FlickingReceivePage = _view.transform.Find("FlickinglPanel/FlickingReceivePage");
            _panel.Add("FlickingReceivePage", FlickingReceivePage);
            FR_BackOff = _view.transform.Find("FlickinglPanel/FlickingReceivePage/TopBorder/BackOff");
            UIEventListener.Get(FR_BackOff.gameObject).onClick += BackOfFlickingCode;
            FR_Close = _view.transform.Find("FlickinglPanel/FlickingReceivePage/TopBorder/Close");
            UIEventListener.Get(FR_Close.gameObject).onClick += CloseFlicking;
            FR_ProgressBar = _view.transform.Find("FlickinglPanel/FlickingReceivePage/ProgressBar");
            FR_Receive = _view.transform.Find("FlickinglPanel/FlickingReceivePage/Goods/Receive");
            UIEventListener.Get(FR_Receive.gameObject).onClick += ReceiveEventBtn;
            FR_Goods = _view.transform.Find("FlickinglPanel/FlickingReceivePage/Goods");

            FlickingPage = _view.transform.Find("FlickinglPanel/FlickingPage");
            _panel.Add("FlickingPage", FlickingPage);
            F_BackOff = _view.transform.Find("FlickinglPanel/FlickingPage/TopBorder/BackOff");
            UIEventListener.Get(F_BackOff.gameObject).onClick += BackOfFlickingCode;
            F_Close = _view.transform.Find("FlickinglPanel/FlickingPage/TopBorder/Close");
            UIEventListener.Get(F_Close.gameObject).onClick += CloseFlicking;
            F_Add = _view.transform.Find("FlickinglPanel/FlickingPage/Goods/Change/InputNum/Add");
            UIEventListener.Get(F_Add.gameObject).onClick += FlickingAddBtnEvent;
            F_Reduction = _view.transform.Find("FlickinglPanel/FlickingPage/Goods/Change/InputNum/Reduction");
            UIEventListener.Get(F_Reduction.gameObject).onClick += FlickingReductionBtnEvent;
            F_Submit = _view.transform.Find("FlickinglPanel/FlickingPage/Goods/Submit");
            F_Submit.gameObject.SetActive(true);
            UIEventListener.Get(F_Submit.gameObject).onClick += SubmitEventBtn;
            F_Goods = _view.transform.Find("FlickinglPanel/FlickingPage/Goods");
            F_num = _view.transform.Find("FlickinglPanel/FlickingPage/Goods/Change/InputNum/numbk/num");
            F_GetverCodeT = _view.transform.Find("FlickinglPanel/FlickingPage/Goods/GetverCodeT");
            UIEventListener.Get(F_GetverCodeT.gameObject).onClick += GetverCodeEvent;
            // Both verification buttons start hidden; RefreshSuccess, GetverCodecountdown and
            // InitRetrievePanel decide which one shows.
            F_GetverCodeT.gameObject.SetActive(false);
            F_GetverCodeF = _view.transform.Find("FlickinglPanel/FlickingPage/Goods/GetverCodeF");
            F_GetverCodeF.gameObject.SetActive(false);


            EndActivityPage = _view.transform.Find("FlickinglPanel/EndActivityPage");
            E_BackOff = _view.transform.Find("FlickinglPanel/EndActivityPage/TopBorder/BackOff");
            UIEventListener.Get(E_BackOff.gameObject).onClick += BackOfFlickingCode;
            E_Close = _view.transform.Find("FlickinglPanel/EndActivityPage/TopBorder/Close");
            UIEventListener.Get(E_Close.gameObject).onClick += CloseFlicking;
            _panel.Add("EndActivityPage", EndActivityPage);


            // MyIonfPage is not put in _panel, so SetPanelShow never hides it.
            MyIonfPage = _view.transform.Find("FlickinglPanel/MyIonfPage");

   
            loading = (Texture2D)Resources.Load("load/loading");
            // ShowUI may run before the view is built; in that case it only sets _isShow, and the
            // view is shown and the info panel filled here once it exists.
            if (_isShow)
            {
                _view.SetActive(true);
                InitMyInfoPanel();
            }
            // Subscribed on every InitView; SetTime keeps running each frame until
            // DectroyUpdateEvent removes the subscription.
            Main.updateEvent += SetTime;
        } 
        public void DectroyUpdateEvent()
        {
            Main.updateEvent -= SetTime;
        }
        /// <summary>
        /// Safe to call before InitView; InitMyInfoPanel then runs once InitView has found
        /// MyIonfPage.
        /// </summary>
        public void ShowUI()
        {
            if (_view == null)
            {
                _isShow = true;
            }
            else
            {
                _view.SetActive(true);
                InitMyInfoPanel();
            }
        }

        private void ScanningBtnEvent(GameObject go)
        {
            if (scanning != null)
                scanning();
        }

        /// <summary>
        /// 初始化我的个人信息
        /// </summary>
        public void InitMyInfoPanel()
        {
            // Needs the PlayerProxy registered and MyIonfPage already found, so it cannot run
            // before InitView; ShowUI defers it for that reason.
            PlayerProxy _playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            MyIonfPage.Find("TopBorder/ID/text").GetComponent<UILabel>().text = _playerProxy.MyInfo.Nick;
            // FN inserts thousands separators, so 1234567 shows as 1,234,567.
            MyIonfPage.Find("TopBorder/haveprice/text").GetComponent<UILabel>().text =FN(_playerProxy.MyInfo.PangXie.ToString());
        }
        /// <summary>
        /// 兑换界面初始化
        /// </summary>
        public void InitUIExChange()
        {
            // Registers the back button with InputMng using the same handler its click uses.
            InputMng.instance.Add(F_BackOff.gameObject, BackOfFlickingCode);

            SetPanelShow("FlickingPage");
            // RefreshSuccess hid the exchange controls after an earlier exchange; each entry
            // shows them again.
            F_Goods.Find("SuccessfulTip").gameObject.SetActive(false);
            F_Goods.Find("Change").gameObject.SetActive(true);
            F_Submit.gameObject.SetActive(true);
          
            string IconVer = string.Empty;
            int ver = 0;
            // PrizeIconVer must be non-empty, since Substring(0, 1) throws otherwise; the
            // characters after the first two must be digits, parsed as the version handed to
            // LoadTexture2D, and strings of two or fewer characters leave it 0.
            string Ver = FlickingProxy.supermarket.PrizeIconVer;
            if (Ver.Length > 2)
            {
                ver = int.Parse(Ver.Remove(0, 2));
            }
            if (Ver.Substring(0, 1) == "0")
            {
                IconVer = ".jpg";
            }
            else if (Ver.Substring(0, 1) == "1")
            {
                IconVer = ".png";
            }

            F_Goods.Find("icon").GetComponent<UITexture>().mainTexture = loading;

            // The icon path is built from PrizeID alone and ends in taskicon.png.
            LoadWebTexture.Instance.LoadTexture2D(F_Goods.Find("icon").gameObject, Entry.getIconPath + "/jpImg/" + FlickingProxy.supermarket.PrizeID + "/taskicon.png", ver);




            F_Goods.Find("name").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeName;
            F_Goods.Find("totalprice").Find("text").GetComponent<UILabel>().text = FN(FlickingProxy.supermarket.PrizeValue);
            F_Goods.Find("inventory").Find("text").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeInventory;
            F_Goods.Find("Change").Find("overdue").Find("text").GetComponent<UILabel>().text = ChangeTheMinutesToDay(FlickingProxy.supermarket.SalesTimer);
            // Each entry resets the quantity to 1 in the summary label, the input label and
            // BuyPrizeNum, which must agree for the submit action.
            F_Goods.Find("num").Find("text").GetComponent<UILabel>().text = "1";
            F_num.GetComponent<UILabel>().text = "1";
            FlickingProxy.supermarket.BuyPrizeNum = "1";

            // RemainingTimer is in minutes, as it goes through ChangeTheMinutesToDay; at 0 or less
            // the exchange is open and all three buttons get colliders, otherwise they are greyed
            // and disabled and the tips show the wait, e.g. 90 shows 1小时30分钟.
            int Timer = int.Parse(FlickingProxy.supermarket.RemainingTimer);
            if (Timer <= 0)
            {
                F_Goods.Find("Change").Find("tips").GetComponent<UILabel>().text = string.Empty;
                F_Submit.GetComponent<UISprite>().spriteName = "绿钮";
                F_Reduction.GetComponent<UISprite>().spriteName = "-";
                F_Add.GetComponent<UISprite>().spriteName = "+";
                Setlimit(true);
            }
            else
            {
                F_Goods.Find("Change").Find("tips").GetComponent<UILabel>().text = "[777777]本商品还有 [ff6611]" + ChangeTheMinutesToDay(Timer.ToString()) + "[-]可兑换 [ff6611][-]";
                F_Submit.GetComponent<UISprite>().spriteName = "灰钮";
                F_Add.GetComponent<UISprite>().spriteName = "+灰";
                F_Reduction.GetComponent<UISprite>().spriteName = "-灰";
                Setlimit(false);
            }
            // These overrides run after Setlimit: with one item or less in stock Add stays off,
            // and Reduction is turned off in both branches because the quantity starts at its
            // minimum of 1.
            if (int.Parse(FlickingProxy.supermarket.PrizeInventory) <= 1)
            {
                F_Add.GetComponent<UISprite>().spriteName = "+灰";
                F_Add.GetComponent<BoxCollider>().enabled = false;
            }
            F_Reduction.GetComponent<UISprite>().spriteName = "-灰";
            F_Reduction.GetComponent<BoxCollider>().enabled = false;

        }
        /// <summary>
        /// 按钮操作权限
        /// </summary>
        /// <param name="b"></param>
        private void Setlimit(bool b)
        {
            // Toggles only hit-testing; the caller sets sprite names separately, so both must be
            // changed together.
            F_Submit.GetComponent<Collider>().enabled = b;
            F_Add.GetComponent<Collider>().enabled = b;
            F_Reduction.GetComponent<Collider>().enabled = b;
        }
        /// <summary>
        /// 初始化领取魔豆界面
        /// </summary>
        public void InitUIPickTask()
        {
            InputMng.instance.Add(FR_BackOff.gameObject, BackOfFlickingCode);

            SetPanelShow("FlickingReceivePage");

            FR_Goods.Find("icon").GetComponent<UITexture>().mainTexture = loading;
            // Unlike the exchange page, the icon file name here is PrizeIconVer itself and the
            // version is fixed at 1.
            LoadWebTexture.Instance.LoadTexture2D(FR_Goods.Find("icon").gameObject, Entry.getIconPath + "/taskImg/" + FlickingProxy.supermarket.PrizeIconVer + ".png", 1);

            FR_Goods.Find("name").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeName;
            FR_Goods.Find("totalprice").Find("text").GetComponent<UILabel>().text = FN(FlickingProxy.supermarket.PrizeValue);
            FR_Goods.Find("Change").Find("inventory").Find("text").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeInventory;
            FR_Goods.Find("Change").Find("overdue").Find("text").GetComponent<UILabel>().text = ChangeTheMinutesToDay(FlickingProxy.supermarket.SalesTimer);

            //进度条
            float dividend = float.Parse(FlickingProxy.supermarket.HaveValue);
            // HaveValue and PrizeValue are numeric strings; float.Parse throws on anything else.
            float divider = float.Parse(FlickingProxy.supermarket.PrizeValue);
            SetProgressBar(FR_ProgressBar.GetComponent<UIProgressBar>(), dividend, divider);
            // The percentage is truncated, not rounded: HaveValue 333 and PrizeValue 1000 give
            // 33.3, shown as 33%.
            float Rate = (dividend / divider) * 100;
            FR_ProgressBar.Find("text").GetComponent<UILabel>().text = ((int)Rate).ToString() + "%";

        }
        /// <summary>
        /// 初始活动结束界面
        /// </summary>
        public void InitUIEndActivity()
        {
            // Removes the handler before adding it, so with the one from InitView a single
            // subscription remains.
            UIEventListener.Get(E_BackOff.gameObject).onClick -= BackOfFlickingCode;
            UIEventListener.Get(E_BackOff.gameObject).onClick += BackOfFlickingCode;
            SetPanelShow("EndActivityPage");
            FR_Goods.Find("name").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeName;
            FR_Goods.Find("totalprice").Find("text").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeValue;
            FR_Goods.Find("Change").Find("inventory").Find("text").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeInventory;
        }
        /// <summary>
        /// 设置进度条
        /// </summary>
        /// <param name="pbar">组件</param>
        /// <param name="molecular">分子</param>
        /// <param name="denominator">分母</param>
        private void SetProgressBar(UIProgressBar pbar, float molecular, float denominator)
        {
            // UIProgressBar.value takes a 0 to 1 fraction, so 250 of 1000 fills a quarter of the
            // bar.
            pbar.value = molecular / denominator;
        }
        /// <summary>
        /// 退出兑换界面
        /// </summary>
        /// <param name="go"></param>
        private void BackOfFlickingCode(GameObject go)
        {
            if (back != null)
                back();
        }
        /// <summary>
        /// 关闭整个界面
        /// </summary>
        /// <param name="go"></param>
        private void CloseFlicking(GameObject go)
        {
            if (close != null)
                close();
        }
        /// <summary>
        /// 领取魔豆按钮
        /// </summary>
        /// <param name="go"></param>
        private void ReceiveEventBtn(GameObject go)
        {
            if (receive != null)
                receive();
        }
        /// <summary>
        /// 兑换按钮
        /// </summary>
        /// <param name="go"></param>
        private void SubmitEventBtn(GameObject go)
        {
            // Sends the ids of the current supermarket entry with the quantity that the add and
            // reduce buttons keep in BuyPrizeNum.
            if (subimt != null)
                subimt(FlickingProxy.supermarket.SupermarketID, FlickingProxy.supermarket.PrizeID, FlickingProxy.supermarket.BuyPrizeNum);
        }
        /// <summary>
        /// 兑换成功，界面刷新
        /// </summary>
        public void RefreshSuccess()
        {
            PlayerProxy _playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            // Swaps the exchange controls for the success tip and shows the countdown button in
            // place of the send-code button.
            F_Goods.Find("SuccessfulTip").gameObject.SetActive(true);
            F_Goods.Find("Change").gameObject.SetActive(false);
            F_Submit.gameObject.SetActive(false);
            F_GetverCodeT.gameObject.SetActive(false);
            F_GetverCodeF.gameObject.SetActive(true);
            
            // The label text comes from the TextManager table by id.
            F_Submit.Find("text").GetComponent<UILabel>().text =TextManager.Instance.GetByID("140014");
            F_Goods.Find("inventory/text").GetComponent<UILabel>().text = FlickingProxy.supermarket.PrizeInventory;
            MyIonfPage.Find("TopBorder/haveprice/text").GetComponent<UILabel>().text = FN(_playerProxy.MyInfo.PangXie.ToString());
            // Starts the countdown that SetTime advances on the following frames.
            timerstart = true;

        }
        /// <summary>
        /// 切换界面
        /// </summary>
        public void SetPanelShow(string panelname)
        {
            // Activates only the entry whose key equals panelname; a name not in _panel hides all
            // three pages.
            foreach (KeyValuePair<string, Transform> kvp in _panel)
            {
                if (kvp.Key == panelname)
                {
                    kvp.Value.gameObject.SetActive(true);
                }
                else
                {
                    kvp.Value.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 购买数量增加
        /// </summary>
        private void FlickingAddBtnEvent(GameObject go)
        {
            // The label is the source of the current quantity, so it must hold a plain integer.
            int num = int.Parse(F_num.GetComponent<UILabel>().text);
            // Increments only while below stock: with PrizeInventory 3 and num 2, num becomes 3,
            // the total becomes 3 times PrizeValue and the check below greys out Add.
            if (int.Parse(FlickingProxy.supermarket.PrizeInventory) > num)
            {
                num++;
                F_num.GetComponent<UILabel>().text = num.ToString();
                // This total is written without FN, so it has no thousands separators, unlike the
                // value set on entry.
                F_Goods.Find("totalprice").Find("text").GetComponent<UILabel>().text = (num * int.Parse(FlickingProxy.supermarket.PrizeValue)).ToString();
                F_Goods.Find("num").Find("text").GetComponent<UILabel>().text = num.ToString();
                FlickingProxy.supermarket.BuyPrizeNum = num.ToString();
                F_Reduction.GetComponent<UISprite>().spriteName = "-";
                F_Reduction.GetComponent<BoxCollider>().enabled = true;

            }
            if (num == int.Parse(FlickingProxy.supermarket.PrizeInventory))
            {
                F_Add.GetComponent<UISprite>().spriteName = "+灰";
                F_Add.GetComponent<BoxCollider>().enabled = false;

            }

        }
        /// <summary>
        /// 购买数量减少
        /// </summary>
        private void FlickingReductionBtnEvent(GameObject go)
        {
            int num = int.Parse(F_num.GetComponent<UILabel>().text);

            // Decrements only above 1: from 2 it goes to 1, Add is enabled again, and the check
            // below disables Reduction so the quantity cannot go under 1.
            if (num > 1)
            {
                num--;
                F_num.GetComponent<UILabel>().text = num.ToString();
                F_Goods.Find("totalprice").Find("text").GetComponent<UILabel>().text = (num * int.Parse(FlickingProxy.supermarket.PrizeValue)).ToString();
                F_Goods.Find("num").Find("text").GetComponent<UILabel>().text = num.ToString();
                FlickingProxy.supermarket.BuyPrizeNum = num.ToString();
                F_Add.GetComponent<UISprite>().spriteName = "+";
                F_Add.GetComponent<BoxCollider>().enabled = true;
            }
            if (num == 1)
            {
                F_Reduction.GetComponent<UISprite>().spriteName = "-灰";
                F_Reduction.GetComponent<BoxCollider>().enabled = false;
            }
        }
        /// <summary>
        /// 输入验证码界面初始化
        /// </summary>
        private void InitRetrievePanel()
        {
            // Returns to the send-code button and zeroes the countdown; SetTime calls this when
            // time runs out.
            F_GetverCodeT.gameObject.SetActive(true);
            F_GetverCodeF.gameObject.SetActive(false);
            timer = 0.0f;
        }
        /// <summary>
        /// 验证码失效时间
        /// </summary>
        private void SetTime()
        {
            if (timerstart)
            {
                // Counts up while timer is at most 300; the label shows the whole seconds left,
                // e.g. timer 12.7 shows 288.
                if (timer <= 300)
                {
                    timer += Time.deltaTime;

                    F_GetverCodeF.Find("text").GetComponent<UILabel>().text = (300 - ((int)timer)).ToString() + "秒后重新发送";

                }
                else
                {
                    // Past 300 seconds the send-code button comes back and the countdown stops
                    // until it is started again.
                    InitRetrievePanel();
                    timerstart = false;
                }
            }

        }   

        private void GetverCodeEvent(GameObject go)
        {
            if (getverification != null)
                getverification();
        }
        /// <summary>
        /// 倒计时
        /// </summary>
        public void GetverCodecountdown()
        {
            // Starts a fresh 300-second countdown from zero and shows the countdown button in
            // place of the send-code button.
            F_GetverCodeT.gameObject.SetActive(false);
            F_GetverCodeF.gameObject.SetActive(true);
            timer = 0.0f;
            timerstart = true;
        }
 
        /// <summary>
        /// 把分钟转化成天时分
        /// </summary>
        /// <param name="str">分钟</param>
        /// <returns></returns>
        private string ChangeTheMinutesToDay(string str)
        {
            // Input is a minute count; int.Parse throws on a non-integer string.
            int DigitStrMin = int.Parse(str);
            int day, hours, min;
            // 1440 minutes per day: 1500 gives day 1, hours (1500 - 1440) / 60 = 1, min 0.
            day = DigitStrMin / 1440;
            hours = (DigitStrMin - (day * 24 * 60)) / 60;
            min = DigitStrMin - (day * 1440) - (hours * 60);
            str = string.Empty;
            // At most two units are shown, picked in this order; with day and hours both non-zero
            // the minutes are left out, so 1501 gives 1天1小时, and 0 gives an empty string.
            if (day != 0 && hours != 0)
            {
                str = day + "天" + hours + "小时";
            }
            else if (day != 0 && min != 0)
            {
                str = day + "天" + min + "分钟";
            }
            else if (hours != 0 && min != 0)
            {
                str = hours + "小时" + min + "分钟";
            }
            else if (day != 0)
            {
                str = day + "天";
            }
            else if (hours != 0)
            {
                str = hours + "小时";
            }
            else if (min != 0)
            {
                str = min + "分钟";
            }

            return str;

        }
        /// <summary>
        /// 千位符
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string FN(string num)
        {
            string ret = string.Empty;
            // Group 1 lazily takes the leading digits, group 2 repeats once per trailing block of
            // three, and group 3 is the decimal part or end of string: 1234567 gives 1, then 234
            // and 567, joined as 1,234,567; 1234.5 gives 1,234.5.
            Regex reg = new Regex(@"(\d+?)(\d{3})*(\.\d+|$)");
            // Input with no digit fails to match, every group is empty, and the result is an empty
            // string.
            Match match = reg.Match(num);
            ret += match.Groups[1].Value;

            // Captures holds every repetition of group 2, not just the last one that Value would
            // give.
            for (int i = 0; i < match.Groups[2].Captures.Count; i++)
            {
                ret += "," + match.Groups[2].Captures[i].Value;
            }
            ret += match.Groups[3].Value;

            return ret;
        }
    }
}
