/*
 * NGUI view for the task panel. InitView finds the child transforms, wires the close button, loads
 * a placeholder icon and takes the "TaskMediator" UIMask lock. CreatTaskList clones a template row
 * for each TaskItem and writes the task's ids into labels on that row. Which buttons show, and
 * which handler each one gets, is chosen from task_state and task_type. When a button is clicked,
 * its handler reads those labels back from the button's parent and raises one of the Action fields
 * that TaskMediator subscribes to.
 */
using System.Timers;
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaVio.Comm;

namespace GameHall
{
    public class TaskView : ViewBase
    {
        private bool _isShow = false;
        private Transform _panel;
        public Action close;
        public Action<GameObject> close111;
        public Action<string> flicking;
        public Action<string> receive;
        public Action<string> sendtofliking;
        public Action<string> stroe;
        public Action<string,string,string> game;
        public Action<string> mallgoods;
        public delegate void Function(GameObject go);//代理

        private Transform UiSlider;
        private Transform ItemPrefab;
        private Transform Nothing_BK;
        private Transform BK3;
        private Transform CloseBtn;
        private Transform Table;
        /// <summary>
        /// Rows created by CreatTaskList; emptied by DestroyItemList at the start of every rebuild.
        /// </summary>
        private List<GameObject> ItemList = new List<GameObject>();
        /// <summary>
        /// Accumulates Time.deltaTime in DataTime and is reset to 0 after each 60-second tick.
        /// </summary>
        private float timer = 0;
        /// <summary>
        /// Placeholder texture shown on each row's icon until its web texture has loaded.
        /// </summary>
        private Texture2D loading;

        public TaskView(UIAsset asset)
            : base(asset)
        {
        }

        public event Function function;

        protected override void InitView()
        {
            base.InitView();
            _panel = _view.transform;
            Nothing_BK = _panel.Find("TaskPanel/Nothing_BK");
            BK3 = _panel.Find("TaskPanel/Nothing_BK");
            UiSlider = _panel.Find("TaskPanel/UiSlider");
            CloseBtn = _panel.Find("TaskPanel/CloseBtn");
            // The child named "0" is the row template that CreatTaskList clones.
            ItemPrefab = _panel.Find("TaskPanel/0");
            EffectButtonEvent.Get(CloseBtn.gameObject).SetTarget(CloseBtn.gameObject);
            EffectButtonEvent.Get(CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(Close);
            EffectButtonEvent.Get(CloseBtn.gameObject).IsPressTruePlaySound = false;
            Table = _panel.Find("TaskPanel/Panel/SelectTaskScroll/Table");

            loading = (Texture2D)Resources.Load("load/loading");

            // The close button is also registered with InputMng, so Close can be reached through
            // that input path as well as through the tween callback.
            InputMng.instance.Add(CloseBtn.gameObject, Close);

            // Applies a ShowUI request that arrived before the view existed.
            if (_isShow)
            {
                _view.SetActive(true);
            }

            // Released by TaskMediator through UIMask.UnLock("TaskMediator") on DESTROY or close.
            UIMask.Instance.Lock("TaskMediator", 20);
           
        }

        public void ShowUI()
        {
            // If the view has not loaded yet, the request is stored in _isShow and InitView
            // activates the view later.
            if (_view == null)
            {
                _isShow = true;
            }
            else
            {
                _view.SetActive(true);
            }
        }

        public void CreatTaskList(List<TaskItem> task_list)
        {
            // Old rows are destroyed first, so calling this again replaces the list instead of
            // appending to it. task_list must not be null, because Count is read right after.
            DestroyItemList();
            Nothing_BK.gameObject.SetActive(false);
            if (task_list.Count < 1)
            {
                Nothing_BK.gameObject.SetActive(true);
                return;
            }
            for (int i = 0; i < task_list.Count; i++)
            {
                GameObject _i = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                // The clone is parented to the table and its local position and scale are reset,
                // so the UITable layout places it.
                _i.transform.parent = Table;
                _i.transform.localPosition = Vector3.zero;
                _i.transform.localScale = Vector3.one;


                // Pads the row index to two digits so names compare in index order as text: row 3
                // becomes "03" and row 12 stays "12". From 100 on, names have three digits.
                if (i.ToString().Length == 1)
                {
                    _i.name = "0" + i.ToString();
                }
                else
                {
                    _i.name = i.ToString();
                }

                _i.transform.Find("Icon").GetComponent<UITexture>().mainTexture = loading;
                // Type 0 icons come from jpImg/<goods_id>/taskicon.png. Other types use
                // taskImg/<icon_id>_<version>.png, e.g. icon 7 at version 2 gives
                // "/taskImg/7_2.png". The version is passed to the loader in both cases.
                if (task_list[i].task_type == 0)
                {

                    LoadWebTexture.Instance.LoadTexture2D(_i.transform.Find("Icon").gameObject, Entry.getIconPath + "/jpImg/" + task_list[i].goods_id + "/taskicon.png",
                          task_list[i].task_icon_vesion);
                }
                else
                {
                    LoadWebTexture.Instance.LoadTexture2D(_i.transform.Find("Icon").gameObject, Entry.getIconPath + "/taskImg/" + task_list[i].task_icon_id + "_" + task_list[i].task_icon_vesion + ".png",
                           task_list[i].task_icon_vesion);
                }

                // These labels store the row's data for the click handlers, which read them back
                // through the button's parent.
                _i.transform.Find("taskid").GetComponent<UILabel>().text = task_list[i].task_id.ToString();
                _i.transform.Find("TaskName").GetComponent<UILabel>().text = task_list[i].task_title;
                _i.transform.Find("roomid").GetComponent<UILabel>().text = task_list[i].room_id.ToString();
                _i.transform.Find("gameid").GetComponent<UILabel>().text = task_list[i].gameid;
                _i.transform.Find("goodsid").GetComponent<UILabel>().text = task_list[i].goods_id.ToString();
                _i.transform.Find("shopid").GetComponent<UILabel>().text = task_list[i].shop_id.ToString();

                // The tickets label becomes "3" or "1" depending on MyTableInfo.GetMatchTicket,
                // and JumpToGame later passes that text on as the third value.
                if (MyTableInfo.GetMatchTicket(task_list[i].gameid, task_list[i].room_id) > 0)
                {
                    _i.transform.Find("tickets").GetComponent<UILabel>().text = "3";
                }
                else
                {
                    _i.transform.Find("tickets").GetComponent<UILabel>().text = "1";
                }

                GameObject Submit_btn = _i.transform.Find("Submit").gameObject;
                GameObject Quick_btn = _i.transform.Find("Quick").gameObject;

                // States 0 to 4 all go through SetBtnState; any other state hides both buttons.
                switch (task_list[i].task_state)
                {
                    case 0:
                        SetBtnState(task_list[i].task_state, task_list[i].task_type, Submit_btn, Quick_btn);
                        break;
                    case 1:
                        SetBtnState(task_list[i].task_state, task_list[i].task_type, Submit_btn, Quick_btn);
                        break;
                    case 2:
                        SetBtnState(task_list[i].task_state, task_list[i].task_type, Submit_btn, Quick_btn);
                        break;
                    case 3:
                        SetBtnState(task_list[i].task_state, task_list[i].task_type, Submit_btn, Quick_btn);
                        break;
                    case 4:
                        SetBtnState(task_list[i].task_state, task_list[i].task_type, Submit_btn, Quick_btn);
                        break;
                    default:
                        Submit_btn.SetActive(false);
                        Quick_btn.SetActive(false);
                        break;
                }

                // Type 0 binds exchange and flicking; types 1 to 4 bind award claiming on Submit
                // and a type-specific jump on Quick. Any other type binds nothing, even when
                // SetBtnState has shown a button.
                switch (task_list[i].task_type)
                {
                    case 0:
                        SetBtnFunctionality(task_list[i].task_state, Submit_btn, Quick_btn, SendToFlicjing, JumpToFlicking);
                        break;
                    case 1:
                        SetBtnFunctionality(task_list[i].task_state, Submit_btn, Quick_btn, ReceiveBtnEvent, JumpToMall);
                        break;
                    case 2:
                        SetBtnFunctionality(task_list[i].task_state, Submit_btn, Quick_btn, ReceiveBtnEvent, JumpToStore);
                        break;
                    case 3:
                        SetBtnFunctionality(task_list[i].task_state, Submit_btn, Quick_btn, ReceiveBtnEvent, JumpToGame);
                        break;
                    case 4:
                        SetBtnFunctionality(task_list[i].task_state, Submit_btn, Quick_btn, ReceiveBtnEvent, JumpToGame);
                        break;
                    default:
                        break;
                }
                // The ratio is computed in float, so a max_value of 0 gives Infinity or NaN rather
                // than an exception.
                SetProgressBar(_i.transform.Find("ProgressBar").GetComponent<UIProgressBar>(), task_list[i].cur_value, task_list[i].max_value);
                _i.transform.Find("Progress_text").Find("molecular").GetComponent<UILabel>().text = task_list[i].cur_value.ToString();
                _i.transform.Find("Progress_text").Find("denominator").GetComponent<UILabel>().text = task_list[i].max_value.ToString();

                // An expiry time of 0 or less overrides the button choices above: both buttons are
                // hidden and Overdue is shown. Otherwise the remaining minutes are formatted by
                // ConversionTime.
                if (task_list[i].ex_time <= 0)
                {
                    _i.transform.Find("timer").gameObject.SetActive(false);
                    _i.transform.Find("Overdue").gameObject.SetActive(true);
                    _i.transform.Find("Submit").gameObject.SetActive(false);
                    _i.transform.Find("Quick").gameObject.SetActive(false);
                }
                else
                {
                    _i.transform.Find("timer").gameObject.SetActive(true);
                    _i.transform.Find("timer/text").GetComponent<UILabel>().text = ConversionTime(task_list[i].ex_time.ToString());
                    _i.transform.Find("Overdue").gameObject.SetActive(false);
                }

                ItemList.Add(_i);
            }
            // The table is asked to re-layout, then after 0.03 s a coroutine on Main.instance
            // resets the slider to 0, but only if the view still exists.
            Table.GetComponent<UITable>().repositionNow = true;
            Main.instance.StartCoroutine(SliderSetVal());
        }
        System.Collections.IEnumerator SliderSetVal()
        {
            yield return new WaitForSeconds(0.03f);
            if (_view != null)
            {
                UiSlider.GetComponent<UISlider>().value = 0;
            }
        }

        void DestroyItemList()
        {
            for (var index = 0; index < ItemList.Count; ++index)
            {
                // Only the rows tracked in ItemList are destroyed; the template is kept.
                GameObject.Destroy(ItemList[index]);
            }
            ItemList.Clear();
        }

        void SetProgressBar(UIProgressBar pbar, float molecular, float denominator)//molecular 分子
        {
            // Progress is the ratio cur/max, e.g. 3 of 4 gives 0.75.
            pbar.value = molecular / denominator;
        }

        void GetTheRewardsEvent(GameObject go)
        {
        }

        /// <summary>
        /// Splits a minute count into days (1440 minutes), hours and minutes, and shows at most two
        /// nonzero units. 90 gives "1小时30分钟"; 1505 gives day 1, hour 1, minute 5 and shows "1天1小时",
        /// dropping the minutes. 0 gives an empty string, and text that is not a number makes
        /// int.Parse throw.
        /// </summary>
        string ConversionTime(string str)
        {
            int time = int.Parse(str);
            int day;
            int hour, mianute;
            day = time / 1440;
            hour = (time - day * 24 * 60) / 60;
            mianute = time - day * 1440 - hour * 60;
            str = string.Empty;
            if (day != 0 && hour != 0)
            {
                str = day + "天" + hour + "小时";
            }
            else if (day != 0 && mianute != 0)
            {
                str = day + "天" + mianute + "分钟";
            }
            else if (hour != 0 && mianute != 0)
            {
                str = hour + "小时" + mianute + "分钟";
            }
            else if (day != 0)
            {
                str = day + "天";
            }
            else if (hour != 0)
            {
                str = hour + "小时";
            }
            else if (mianute != 0)
            {
                str = mianute + "分钟";
            }
            return str;
        }

        void DataTime()
        {
            // Per-frame handler; RemoveUpdateEvent detaches it from Main.updateEvent.
            timer += Time.deltaTime;
            if (timer >= 60)
            {
                SendTimerChange();
                timer = 0;
            }
        }

        /// <summary>
        /// Each row's "Submit/timer/timer" label must hold an integer; it is decremented by one and
        /// the readable text is rebuilt from it.
        /// </summary>
        void SendTimerChange()
        {
            for (var index = 0; index < ItemList.Count; ++index)
            {
                GameObject _itemlist = ItemList[index];
                int time = int.Parse(_itemlist.transform.Find("Submit/timer/timer").GetComponent<UILabel>().text);
                time--;
                _itemlist.transform.Find("Submit/timer/timer").GetComponent<UILabel>().text = time.ToString();
                _itemlist.transform.Find("Submit/timer/text").GetComponent<UILabel>().text = ConversionTime(time.ToString());
            }
        }

        public void RemoveUpdateEvent()
        {
            Main.updateEvent -= DataTime;
        }

        /// <summary>
        /// Called by both the tween-finish callback and InputMng; it raises the close action if
        /// anyone subscribes.
        /// </summary>
        void Close(GameObject go)
        {
            if (close != null)
            {
                close();
            }
        }

        /// <summary>
        /// States above 2 show only Submit, labelled by type (type 0 gets the exchange text, other
        /// types the award text). Lower states show only Quick when the type is above 0, and hide
        /// both buttons for type 0.
        /// </summary>
        void SetBtnState(int state, int tasktype, GameObject Submitbtn, GameObject Quickbtn)
        {
            if (state > 2)
            {
                if (tasktype == 0)
                {
                    Submitbtn.transform.Find("text").GetComponent<UILabel>().text = "兑换";
                }
                else
                {
                    Submitbtn.transform.Find("text").GetComponent<UILabel>().text = "领奖";
                }
                
                Submitbtn.SetActive(true);
                Quickbtn.SetActive(false);
            }
            else if (tasktype > 0)
            {
                Submitbtn.SetActive(false);
                Quickbtn.SetActive(true);
                Quickbtn.transform.Find("text").GetComponent<UILabel>().text = "做任务";
            }
            else
            {
                Submitbtn.SetActive(false);
                Quickbtn.SetActive(false);
            }
        }

        /// <summary>
        /// Uses the same state threshold as SetBtnState: above 2 the first handler goes on Submit,
        /// otherwise the second goes on Quick. Handlers are added with +=, which is only harmless
        /// because each row is a fresh clone.
        /// </summary>
        void SetBtnFunctionality(int state, GameObject go1, GameObject go2, UIEventListener.VoidDelegate fun1, UIEventListener.VoidDelegate fun2)
        {
            if (state > 2)
            {
                UIEventListener.Get(go1).onClick += fun1;
            }
            else
            {
                UIEventListener.Get(go2).onClick += fun2;
            }
        }

        void ReceiveBtnEvent(GameObject go)
        {
            // The task id comes from the hidden "taskid" label on the clicked button's row.
            string taskid = go.transform.parent.Find("taskid").GetComponent<UILabel>().text;

            if (receive != null)
            {
                receive(taskid);
            }
        }

        void SendToFlicjing(GameObject go)
        {
            string shopid = go.transform.parent.Find("shopid").GetComponent<UILabel>().text;
            string goodsid = go.transform.parent.Find("goodsid").GetComponent<UILabel>().text;  
            if (sendtofliking != null)
            {
                // Sends shop and goods ids joined by an underscore, e.g. shop 4 and goods 9 give
                // "4_9".
                sendtofliking(shopid + "_" + goodsid);
            }
        }

        public void JumpToXX(GameObject go)
        {
            //自由扩展
        }

        public void JumpToMall(GameObject go)
        {
            string goods = go.transform.parent.Find("goodsid").GetComponent<UILabel>().text;
            if (mallgoods != null)
            {
                mallgoods(goods);
            }
         }

        public void JumpToStore(GameObject go)
        {
            // The store action always receives an empty string.
            string go2 = string.Empty;
            if (stroe != null)
            {
                stroe(go2);
            }
        }

        public void JumpToFlicking(GameObject go)
        {
            string code = string.Empty;
            // Sends the clicked object's own name, not the row's name or any label text.
            code = go.name;
            if (flicking != null)
            {
                flicking(code);
            }
        }

        public void JumpToGame(GameObject go)
        {
            // Reads the game, room and ticket-flag labels from the clicked button's row, in that
            // order.
            string gameid = go.transform.parent.Find("gameid").GetComponent<UILabel>().text;
            string roomid = go.transform.parent.Find("roomid").GetComponent<UILabel>().text;
            string ticket = go.transform.parent.Find("tickets").GetComponent<UILabel>().text;
            if (game != null)
            {
                game(gameid, roomid, ticket);
            }
        }
    }
}
