/*
 * Shows a player's match tickets in an NGUI panel and turns its button presses into events for a
 * listener. InitView looks up the child transforms, wires the close, submit and sort buttons, and
 * subscribes DataTime to Main.updateEvent. InitTicketsList clones the template Item row once per
 * ticket into the scroll grid and fills its labels. Hidden labels on each row hold the game id,
 * room id, ticket id and remaining minutes, which the submit handler and the minute countdown
 * later read back. RemoveUpdateEvent must be called to stop the per-frame countdown hook.
 */
using System.Collections.Generic;
using PeldaVio.Comm;
using LitJson;
using UnityEngine;

namespace GameHall{

public class TicketsView : ViewBase
    {
        private Transform TicketsPanel;
        private Transform CloseBtn;
        private Transform Btn1;
        private Transform Btn2;
        private Transform TopBoder;
        private Transform text;
        private Transform BK2;
        private Transform BK3;
        private Transform UiSlider;
        private GameObject Item;

        /// <summary>
        /// Seconds accumulated since the last minute tick. DataTime resets it after each tick, and
        /// DestroyItem resets it when the rows are rebuilt.
        /// </summary>
        private float timer;

        /// <summary>
        /// Row clones created by InitTicketsList. DestroyItem destroys them, and SendTimerChange
        /// walks them each minute.
        /// </summary>
        private List<GameObject> ItemList = new List<GameObject>();

        public delegate void ClosePageEvent();

        /// <summary>
        /// Raised by Close, which is reached from both the close button's tween callback and the
        /// InputMng registration.
        /// </summary>
        public event ClosePageEvent closepage;

        public delegate void SubmitEvent(string gameid, string roomid, string ticketid);

        /// <summary>
        /// Arguments are the label texts of the pressed row, passed as strings rather than parsed
        /// numbers.
        /// </summary>
        public event SubmitEvent submitevent;

        public delegate void SelectSortEvent(string type);

        public event SelectSortEvent selectsort;

        public TicketsView(UIAsset asset)
            : base(asset)
        {

        }

        protected override void InitView()
        {
            base.InitView();
            // Every path below is relative to this root. A renamed prefab child makes Find return
            // null, and the next member access throws.
            TicketsPanel = _view.transform;


            UiSlider = TicketsPanel.Find("TicketsPanel/UiSlider");
            CloseBtn = TicketsPanel.Find("TicketsPanel/CloseBtn");

            EffectButtonEvent.Get(CloseBtn.gameObject).SetTarget(CloseBtn.gameObject);
            EffectButtonEvent.Get(CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(Close);
            EffectButtonEvent.Get(CloseBtn.gameObject).IsPressTruePlaySound = false;

            // Template row that each ticket row is cloned from. Clones get their own Submit
            // onClick in InitTicketsList.
            Item = TicketsPanel.Find("TicketsPanel/Item").gameObject;
            EffectButtonEvent.Get(Item.transform.Find("Submit").gameObject).SetTarget(Item.transform.Find("Submit").gameObject, Item.transform.Find("Submit").gameObject);
            EffectButtonEvent.Get(Item.transform.Find("Submit").gameObject).SetPlayTweenFinishCallBackWithObj(SubmitBtnEvent);


            TopBoder = TicketsPanel.Find("TicketsPanel/TopBoder");
            Btn1 = TicketsPanel.Find("TicketsPanel/TopBoder/Btn1");
            // Both sort buttons share one handler, which tells them apart by each button's "type"
            // child label.
            UIEventListener.Get(Btn1.gameObject).onClick += SelectBtnEvent;
            Btn2 = TicketsPanel.Find("TicketsPanel/TopBoder/Btn2");
            UIEventListener.Get(Btn2.gameObject).onClick += SelectBtnEvent;

            text = TicketsPanel.Find("TicketsPanel/TopBoder/text");

            BK2 = TicketsPanel.Find("TicketsPanel/BK1/BK2");
            BK3 = TicketsPanel.Find("TicketsPanel/BK1/BK3");

            InputMng.instance.Add(CloseBtn.gameObject, Close);

            // This subscription stays until RemoveUpdateEvent is called.
            Main.updateEvent += DataTime;

            UIMask.Instance.Lock("TicketsMediator", 12);
        }

        public void ShowUI()
        {
            _view.SetActive(true);
        }

        public void InitTicketsList(List<MatchTicket> ticketList)
        {
            // With no tickets, the old rows are destroyed and the empty-state backgrounds
            // are shown instead of the sort buttons.
            if (ticketList.Count == 0)
            {
                DestroyItem();
                SetNoTickets(false);
                return;
            }
            // True means tickets exist: the empty-state backgrounds are hidden and the sort
            // buttons shown.
            SetNoTickets(true);

            // Destroying the old rows also zeroes timer, so the minute countdown restarts with the
            // fresh data.
            DestroyItem();
            for (int i = 0; i < ticketList.Count; ++i)
            {
                GameObject go = Object.Instantiate(Item) as GameObject;
                UIEventListener.Get(go.transform.Find("Submit").gameObject).onClick += SubmitBtnEvent;

                // Pads names to two digits: row 3 becomes "Item03", row 12 "Item12", and row 100
                // becomes "Item100".
                if (i.ToString().Length == 1)
                    go.name = "Item0" + i;
                else
                    go.name = "Item" + i;

                // Position is zeroed because the UITable lays rows out once repositionNow is set
                // below.
                go.transform.parent = TicketsPanel.Find("TicketsPanel/SelectRoomScroll/Grid");
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.Find("Gametimetips/text").GetComponent<UILabel>().text = string.Empty;
                go.transform.Find("GameName").GetComponent<UILabel>().text = ticketList[i].ticket_title;
                // These three hidden labels are read back by SubmitBtnEvent, so their paths,
                // including "tickerid", must match there.
                go.transform.Find("gameid").GetComponent<UILabel>().text = ticketList[i].gameid;
                go.transform.Find("roomid").GetComponent<UILabel>().text = ticketList[i].room_id.ToString();
                go.transform.Find("tickerid").GetComponent<UILabel>().text = ticketList[i].ticket_id.ToString();
                // The sprite is chosen by award_type's string form, so the atlas needs a sprite
                // with that name.
                go.transform.Find("Icon").GetComponent<UISprite>().spriteName = ticketList[i].award_type.ToString();
                if (ticketList[i].award_top != 0)
                {
                    // award_top is round-tripped through a string into a double, then shortened by
                    // TransformTextUnit. A value of 0 shows no text.
                    go.transform.Find("Icon/text").GetComponent<UILabel>().text = TransformTextUnit(double.Parse(ticketList[i].award_top.ToString()));
                }
                else
                {
                    go.transform.Find("Icon/text").GetComponent<UILabel>().text = string.Empty;
                }

                // Any non-null match_req, even an empty one, shows the conditions instead of
                // match_time.
                if (ticketList[i].match_req != null)
                {
                    go.transform.Find("RaceConditions").gameObject.SetActive(true);
                    go.transform.Find("RaceConditions/text").GetComponent<UILabel>().text = ticketList[i].match_req;

                    go.transform.Find("Gametimetips").gameObject.SetActive(false);
                    go.transform.Find("Gametimetips/text").GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    go.transform.Find("RaceConditions").gameObject.SetActive(false);
                    go.transform.Find("RaceConditions/text").GetComponent<UILabel>().text = string.Empty;
                    go.transform.Find("Gametimetips").gameObject.SetActive(true);
                    go.transform.Find("Gametimetips/text").GetComponent<UILabel>().text = ticketList[i].match_time;
                }

                // Only a value of exactly 1 shows the marker; any other value hides it.
                if (ticketList[i].can_rebuy == 1)
                {
                    go.transform.Find("Resurrection").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.Find("Resurrection").gameObject.SetActive(false);
                }

                // Closed matches hide Submit so no submit event can come from that row.
                if (ticketList[i].match_close == 1)
                {
                    go.transform.Find("Overdue").gameObject.SetActive(true);
                    go.transform.Find("Submit").gameObject.SetActive(false);
                }
                else
                {
                    go.transform.Find("Overdue").gameObject.SetActive(false);
                    go.transform.Find("Submit").gameObject.SetActive(true);
                }
                // This label is the only store of the remaining time. ConversionTime treats it as
                // minutes, and SendTimerChange parses and decrements it.
                go.transform.Find("Submit/timer/timer").GetComponent<UILabel>().text = ticketList[i].ex_time.ToString();
                go.transform.Find("Submit/timer/text").GetComponent<UILabel>().text = ConversionTime(ticketList[i].ex_time);
                ItemList.Add(go);
            }

            TicketsPanel.Find("TicketsPanel/SelectRoomScroll/Grid").GetComponent<UITable>().repositionNow = true;
            if (UiSlider == null)
                return;
            // The coroutine runs on Main.instance rather than on this view.
            Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal());
        }
        System.Collections.IEnumerator ItemProgressBar_ProgressBarSetVal()
        {
            // Resets the scroll slider to 0 after a 0.03 s wait. The _view check skips the reset
            // if the view is gone by then.
            yield return new WaitForSeconds(0.03f);
            if (_view != null)
            {
                UiSlider.GetComponent<UISlider>().value = 0;
            }
        }

        private void Close(GameObject go)
        {
            if (closepage != null)
            {
                closepage();
            }
        }

        /// <summary>
        /// go is a row's Submit button, so its parent is the row whose sibling labels hold the ids.
        /// </summary>
        private void SubmitBtnEvent(GameObject go)
        {
            if (submitevent != null)
            {
                string gameid = go.transform.parent.Find("gameid").GetComponent<UILabel>().text;
                string roomid = go.transform.parent.Find("roomid").GetComponent<UILabel>().text;
                string ticketid = go.transform.parent.Find("tickerid").GetComponent<UILabel>().text;
                submitevent(gameid, roomid, ticketid);
            }
        }

        private void SelectBtnEvent(GameObject go)
        {
            if (selectsort != null)
            {
                // Reads the "type" label under the clicked sort button and passes its text through
                // unchanged.
                string type = go.transform.Find("type").GetComponent<UILabel>().text;
                selectsort(type);
            }
        }

        private void DestroyItem()
        {
            timer = 0;
            for (int i = 0; i < ItemList.Count; ++i)
            {
                // Objects are removed at the end of the frame. The list is cleared right after, so
                // nothing later touches them through it.
                Object.DestroyObject(ItemList[i]);
            }

            ItemList.Clear();
        }

        /// <summary>
        /// true: tickets exist, so the backgrounds are hidden and the sort controls shown. false:
        /// the reverse.
        /// </summary>
        private void SetNoTickets(bool bshow)
        {

            BK2.gameObject.SetActive(!bshow);
            BK3.gameObject.SetActive(!bshow);


            Btn1.gameObject.SetActive(bshow);
            Btn2.gameObject.SetActive(bshow);
            text.gameObject.SetActive(bshow);
        }

        /// <summary>
        /// Input is minutes. With 1500, d = 1 and h = (1500 - 1440) / 60 = 1, giving 1 day 1 hour.
        /// With 125, h = 2 and m = 5. Any value under 60 gives an empty string.
        /// </summary>
        private string ConversionTime(int timer)
        {
            string stimer = string.Empty;
            int h = 0;
            int m = 0;
            int d = 0;
            d = timer / (24 * 60);
            if (d > 0)
            {
                h = (timer - d * 60 * 24) / (60);
                stimer = d.ToString() + "天" + h.ToString() + "小时";
            }
            else
            {
                h = timer / 60;
                if (h > 0)
                {
                    m = timer - h * 60;
                    stimer = h.ToString() + "小时" + m.ToString() + "分";
                }
            }

            return stimer;
        }

        void DataTime()
        {
            // Time.deltaTime is in seconds, so SendTimerChange fires roughly once per 60 s of
            // frames.
            timer += Time.deltaTime;
            if (timer >= 60)
            {
                SendTimerChange();
                timer = 0;
            }
        }

        public void RemoveUpdateEvent()
        {
            Main.updateEvent -= DataTime;
        }

        /// <summary>
        /// Subtracts one minute from each row's stored value and redraws its text. int.Parse throws
        /// if a label holds a non-integer.
        /// </summary>
        private void SendTimerChange()
        {
            for (int i = 0; i < ItemList.Count; ++i)
            {
                GameObject go = ItemList[i];

                // This local shadows the timer field.
                int timer = int.Parse(go.transform.Find("Submit/timer/timer").GetComponent<UILabel>().text);

                timer = timer - 1;

                go.transform.Find("Submit/timer/timer").GetComponent<UILabel>().text = timer.ToString();
                go.transform.Find("Submit/timer/text").GetComponent<UILabel>().text = ConversionTime(timer);
            }
        }


        /// <summary>
        /// Picks the unit by the length of the number's string form, so a decimal point or minus
        /// sign counts too. 1234 stays "1234", 50000 becomes 5 with the 万 suffix, and 123456789
        /// becomes 1.23456789 with the 亿 suffix.
        /// </summary>
        private string TransformTextUnit(double var)
        {
            int len = var.ToString().Length;
            if (len < 5)
            {
                return var.ToString();
            }
            else if (len >= 5 && len < 9)
            {
                return ((var / 10000).ToString() + "万");
            }
            else
            {
                return ((var / 100000000).ToString() + "亿");
            }
        }
    }
}
