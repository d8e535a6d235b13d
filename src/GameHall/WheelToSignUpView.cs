/*
 * Shows the wheel-match sign-up panel, filling its title, jackpot digits and entry-fee choice from
 * the shared WheelToSignUpProxy.whelldata record. ShowUI may run before the view object exists; it
 * then records a pending show, which InitView carries out once the transforms are found.
 * InitRegistrationUI writes game id, room id and ticket count into hidden labels under the sign
 * button. The sign button's click reads those labels back to raise enterroom. The close button and
 * the input manager both route to closeevent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class WheelToSignUpView : ViewBase
    {
        /// <summary>
        /// Set when ShowUI is called before _view exists, so InitView shows the panel once it is
        /// built.
        /// </summary>
        private bool _isShow;

        private Transform Wheel_bk2;
        private Transform WheelToSignUpPanel;
        private Transform RegistrationClose;
        private Transform SignBtn;

        /// <summary>
        /// Subscribers get roomid, gameid and, in the match_signup slot, the ticket count text;
        /// code keeps its default.
        /// </summary>
        public delegate void EnterRoomEvent(string roomid, string gameid, string match_signup, string code = "");
        public event EnterRoomEvent enterroom;

        public delegate void CloseEvent();
        public event CloseEvent closeevent;

        public WheelToSignUpView(UIAsset asset) : base(asset) { }

        protected override void InitView()
        {
            base.InitView();
            WheelToSignUpPanel = _view.transform;
            Wheel_bk2 = WheelToSignUpPanel.Find("WheelToSignUpPanel/bk/bk2");
            RegistrationClose = WheelToSignUpPanel.Find("WheelToSignUpPanel/CloseBtn");

            // Clicks are reported through the tween-finish callback, so closing happens after the
            // button's tween ends.
            EffectButtonEvent.Get(RegistrationClose.gameObject).SetTarget(RegistrationClose.gameObject);
            EffectButtonEvent.Get(RegistrationClose.gameObject).SetPlayTweenFinishCallBackWithObj(CloseWheelToSignUpPanel);

            SignBtn = WheelToSignUpPanel.Find("WheelToSignUpPanel/SignBtn");
            // The sign button is passed to EnterRoomBtnEvent as its own GameObject, and the
            // handler reads the child labels under it.
            EffectButtonEvent.Get(SignBtn.gameObject).SetTarget(SignBtn.gameObject, SignBtn.gameObject);
            EffectButtonEvent.Get(SignBtn.gameObject).SetPlayTweenFinishCallBackWithObj(EnterRoomBtnEvent);

            if (_isShow)
            {
                _view.SetActive(true);
                ShowRegistrationPanel();
            }
        }

        /// <summary>
        /// Defers to InitView when the view is not built yet; otherwise activates and fills the
        /// panel at once.
        /// </summary>
        public void ShowUI()
        {
            if (_view == null)
            {
                _isShow = true;
                return;
            }
            _view.SetActive(true);
            ShowRegistrationPanel();
        }

        public void SetRenderQueue()
        {
            UIPanel uIPanel = WheelToSignUpPanel.Find("WheelToSignUpPanel").GetComponent<UIPanel>();
            // Starts this NGUI panel's render queue at a fixed 2990, which sets its drawing order
            // among other panels.
            uIPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            uIPanel.startingRenderQueue = 2990;
        }

        private void ShowRegistrationPanel()
        {
            // Registers the close button with the input manager so that path also closes the
            // panel, then fills the panel.
            InputMng.instance.Add(RegistrationClose.gameObject, CloseWheelToSignUpPanel);
            InitRegistrationUI();
        }

        private void EnterRoomBtnEvent(GameObject go)
        {
            // The tickets child is optional; Unity's object-to-bool conversion yields empty text
            // when it is absent.
            if (enterroom != null)
                enterroom(
                    go.transform.Find("roomid").GetComponent<UILabel>().text,
                    go.transform.Find("gameid").GetComponent<UILabel>().text,
                    go.transform.Find("tickets") ? go.transform.Find("tickets").GetComponent<UILabel>().text : string.Empty);
        }

        private void CloseWheelToSignUpPanel(GameObject go)
        {
            if (closeevent != null)
                closeevent();
        }

        /// <summary>
        /// 彩金格式化
        /// </summary>
        private void WheelJackpotConversion(string str)
        {
            // Fills five fixed slots named 1 to 5 with one character each, and any slot past the
            // string's end shows a placeholder sprite. For "12.34" all five show text; for "380"
            // slots 4 and 5 show the sprite; characters past the fifth are never shown.
            int _strLength = str.Length;

            for (int i = 0; i < 5; i++)
            {
                GameObject _number = WheelToSignUpPanel.Find("WheelToSignUpPanel/icon/reward_icon/" + (i + 1)).gameObject;

                if (i < _strLength)
                {
                    _number.GetComponent<UISprite>().enabled = false;
                    _number.transform.Find("text").GetComponent<UILabel>().enabled = true;
                    _number.transform.Find("text").GetComponent<UILabel>().text = str.Substring(i, 1);
                }
                else
                {
                    _number.GetComponent<UISprite>().enabled = true;
                    _number.GetComponent<UISprite>().spriteName = "骰子";
                    _number.transform.Find("text").GetComponent<UILabel>().enabled = false;
                }
            }
        }

        private void InitRegistrationUI()
        {
            WheelToSignUpPanel.Find("WheelToSignUpPanel/titel").GetComponent<UILabel>().text = "转轮赛【" + WheelToSignUpProxy.whelldata.titel + "场】";
            // The score is parsed as a double, so a non-numeric score throws here, after the title
            // is already set.
            WheelJackpotConversion(TransformTextUnit(double.Parse(WheelToSignUpProxy.whelldata.score)));


            // The ticket count is looked up by game id and numeric room id, then written back into
            // the shared record as text, replacing what it held.
            string titleName = WheelToSignUpProxy.whelldata.titel;
            //根据roomid获取门票数量
            WheelToSignUpProxy.whelldata.tickets = MyTableInfo.GetMatchTicket(WheelToSignUpProxy.whelldata.gameid,
                Int32.Parse(WheelToSignUpProxy.whelldata.roomid)).ToString();

            string ticketsId = WheelToSignUpProxy.whelldata.tickets;

            if (ticketsId != string.Empty)
            {
                // A positive ticket count preselects the ticket option (red sprite, white text,
                // select mark shown) and greys the currency option; zero or less does the reverse.
                if (int.Parse(ticketsId) > 0)
                {
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money").GetComponent<UISprite>().spriteName = "灰";
                    // The currency label drops the title's last character and appends a fixed
                    // suffix, so an empty title makes Remove throw.
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money/text").GetComponent<UILabel>().text = titleName.Remove(titleName.Length - 1, 1) + "快乐豆";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money/text").GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money/select").gameObject.SetActive(false);

                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets").GetComponent<UISprite>().spriteName = "红";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets/text").GetComponent<UILabel>().text = "转轮赛门票1张";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets/text").GetComponent<UILabel>().color = Color.white;
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets/select").gameObject.SetActive(true);
                }
                else
                {
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money").GetComponent<UISprite>().spriteName = "红";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money/text").GetComponent<UILabel>().text = titleName.Remove(titleName.Length - 1, 1) + "快乐豆";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money/text").GetComponent<UILabel>().color = Color.white;
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/money/select").gameObject.SetActive(true);

                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets").GetComponent<UISprite>().spriteName = "灰";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets/text").GetComponent<UILabel>().text = "转轮赛门票1张";
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets/text").GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    WheelToSignUpPanel.Find("WheelToSignUpPanel/Tooltip/tickets/select").gameObject.SetActive(false);
                }

                // 报名请求数据准备
                WheelToSignUpPanel.Find("WheelToSignUpPanel/SignBtn/gameid").GetComponent<UILabel>().text = WheelToSignUpProxy.whelldata.gameid;
                // EnterRoomBtnEvent reads these hidden labels back when the sign button fires;
                // they are written only when the ticket text is non-empty.
                WheelToSignUpPanel.Find("WheelToSignUpPanel/SignBtn/roomid").GetComponent<UILabel>().text = WheelToSignUpProxy.whelldata.roomid;
                WheelToSignUpPanel.Find("WheelToSignUpPanel/SignBtn/tickets").GetComponent<UILabel>().text = WheelToSignUpProxy.whelldata.tickets;

            }

        }

        /// <summary>
        /// Picks a unit by the length of the number's default string form: under 5 characters stays
        /// as is, 5 to 8 is divided by 10000 with 万, 9 or more by 100000000 with 亿. Example: 123456
        /// has 6 characters and becomes "12.3456万", of which the jackpot slots show "12.34". Every
        /// character counts, so 1234.5 (6 characters) becomes "0.12345万".
        /// </summary>
        private string TransformTextUnit(double var)
        {
            int _varLength = var.ToString().Length;

            if (_varLength < 5)
            {
                return var.ToString();
            }
            else if (_varLength >= 5 && _varLength < 9)
            {
                return (var / 10000).ToString() + "万";
            }
            else
            {
                return (var / 100000000).ToString() + "亿";
            }
        }
    }

}
