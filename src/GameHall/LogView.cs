/*
 * Builds and drives the log window: InitView looks up the two log panels, their row prefabs,
 * scroll views, scroll bars, title, tips label and close button by child path, and subscribes drag
 * handlers and Main.updateEvent. The mediator then calls SetPanelShow, SetTitelText and one of the
 * two list methods. Each of those clones the panel's row prefab once per record, fills its labels,
 * parents it under the scroll view's Table, asks the table to reposition and resets the scroll bar
 * shortly after. Closing goes through the close action set by the mediator, whose teardown calls
 * DectroyUpdateEvent to remove the subscriptions made in InitView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
  
namespace GameHall
{
    public class LogView : ViewBase
    {
        #region View界面类
        bool _isShow;
        /// <summary>
        /// Keys are the names SetPanelShow compares against: "RechargePanel" and "BackPackPanel".
        /// </summary>
        public Dictionary<string, Transform> _panellist = new Dictionary<string, Transform>();

        //充值
        Transform RechargePrefab;

        //蟹卡
        Transform BackPackPrefab;

        Transform _panel;
        Transform RechargePanel;
        Transform BackPackPanel;
        Transform Titel;
        Transform tips;
        Transform RechargeScrollView;
        Transform RechargeScrollBar;
        Transform BackPackScrollView;
        Transform BackPackScrollBar;

        Transform CloseBtn;

        /// <summary>
        /// Holds every cloned row from either list, so DectoryLogList can destroy them all in one
        /// pass.
        /// </summary>
        List<GameObject> gameobjectlist;

        public int currmainpageindex=1;

        public Action close;

        bool _canSpring = true;

        #endregion

        public LogView(UIAsset asset)
            : base(asset)
        {

        }

        protected override void InitView()
        {
            base.InitView();
            // Both collections are recreated here, replacing the ones made by the field
            // initializers.
            _panellist = new Dictionary<string, Transform>();
            gameobjectlist = new List<GameObject>();

            _panel = _view.transform;
            RechargePanel = _panel.Find("RechargeLogPanel");
            _panellist.Add("RechargePanel", RechargePanel);
            BackPackPanel = _panel.Find("BackPackLogPanel");
            _panellist.Add("BackPackPanel", BackPackPanel);
            RechargePrefab = _panel.Find("RechargeLogPanel/RechargeItem");
            BackPackPrefab = _panel.Find("BackPackLogPanel/BackPackItem");
            RechargeScrollView = _panel.Find("RechargeLogPanel/RechargeScrollView");
            BackPackScrollView = _panel.Find("BackPackLogPanel/BackPackScrollView");

            RechargeScrollBar = _panel.Find("RechargeLogPanel/Scroll Bar");
            BackPackScrollBar = _panel.Find("BackPackLogPanel/Scroll Bar");

            Titel = _panel.Find("Tlite");
            tips = _panel.Find("tips");
            CloseBtn = _panel.Find("CloseBtn");
            // The close button calls CloseLogPanel when its press tween finishes, with the press
            // sound turned off.
            EffectButtonEvent.Get(CloseBtn.gameObject).SetTarget(CloseBtn.gameObject);
            EffectButtonEvent.Get(CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(CloseLogPanel);
            EffectButtonEvent.Get(CloseBtn.gameObject).IsPressTruePlaySound = false;

            RechargeScrollView.GetComponent<UIScrollView>().onDragFinished += RechargeItemDragFinished;
            RechargeScrollView.GetComponent<UIScrollView>().onDragStarted += RechargeItemDragStarted;

            BackPackScrollView.GetComponent<UIScrollView>().onDragFinished += BackPackItemDragFinished;
            BackPackScrollView.GetComponent<UIScrollView>().onDragStarted += BackPackItemDragStarted;

            // Static event subscription; it is removed again in DectroyUpdateEvent.
            Main.updateEvent += AddData;


            currmainpageindex = 1;
        }

        public void ShowUI()
        {
            // If the view object isn't built yet, only the _isShow flag is set and nothing is
            // activated.
            if (_view == null)
            {
                _isShow = true;
                return;
            }
            _view.SetActive(true);
        }

        void RechargeItemDragFinished()
        {

        }

        void RechargeItemDragStarted()
        {
          
        }

        void BackPackItemDragFinished()
        {

        }

        void BackPackItemDragStarted()
        {
          
        }

        /// <summary>
        /// 充值日志列表
        /// </summary>
        /// <param name="list"></param>
        public void InitRecharegUIList(List<LogProxy.RechargeData> list)
        {
            // The close button is registered with InputMng on every list fill, not once in
            // InitView.
            InputMng.instance.Add(CloseBtn.gameObject, CloseLogPanel);

            // An empty list shows the tip text and builds no rows; a non-empty list clears the
            // tip.
            if (list.Count <= 0)
            {
                SetTipsText(TextManager.Instance.GetByID( "110048"));
                return;
            }
            else
            {
                SetTipsText(string.Empty);
            }

            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = GameObject.Instantiate(RechargePrefab.gameObject);
                // Text uses NGUI color tags: [ffd700] starts a color and [-] ends it.
                go.transform.Find("Payment/text").GetComponent<UILabel>().text = list[i].channel + " 付费：[ffd700]" + list[i].amount + "[-] 元";
                go.transform.Find("OrderInfo/Order/text").GetComponent<UILabel>().text = list[i].ordernumber;
                go.transform.Find("OrderInfo/OrderTime/text").GetComponent<UILabel>().text = list[i].timer;
                // dou is parsed as a double and shortened by TransformTextUnit; a non-numeric
                // value makes double.Parse throw.
                go.transform.Find("Denomination").GetComponent<UILabel>().text = "[ffd700]" + TransformTextUnit(double.Parse(list[i].dou));
                go.transform.Find("PayState").GetComponent<UISprite>().MakePixelPerfect();
                // States 0 and 1 both show the failure text with sprite state0, 2 shows success
                // with sprite state2, and any other value keeps the prefab's defaults; int.Parse
                // throws on non-numeric text.
                switch (int.Parse(list[i].state))
                {
                    case 0:
                    case 1:
                        {
                            go.transform.Find("PayState/text").GetComponent<UILabel>().text = "[aa2200]充值失败";
                            go.transform.Find("PayState").GetComponent<UISprite>().spriteName = "state0";

                        }
                        break;
                    case 2:
                        {
                            go.transform.Find("PayState/text").GetComponent<UILabel>().text = "[22aa00]充值成功";
                            go.transform.Find("PayState").GetComponent<UISprite>().spriteName = "state" + list[i].state;
                        }
                        break;
                    default:
                        break;
                }
                go.transform.parent = RechargeScrollView.Find("Table").transform;

                // Names are padded to two characters, e.g. 3 becomes "03", so rows 0–99 compare as
                // strings in index order.
                if (i.ToString().Length == 1)
                {
                    go.name = "0" + i.ToString();
                }
                else
                {
                    go.name = i.ToString();
                }
                // Reset after reparenting so the Table, not the prefab's offset, sets the row
                // position.
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                gameobjectlist.Add(go);

            }
            // Sets repositionNow so the table lays out all the newly added rows.
            RechargeScrollView.Find("Table").GetComponent<UITable>().repositionNow = true;

            Main.instance.StartCoroutine(SetScrollBar(RechargeScrollBar.gameObject));

        }

        IEnumerator SetScrollBar(GameObject go)
        {
            // Waits 0.03 seconds, after the reposition requested just before, then puts the bar at
            // 0.
            yield return new WaitForSeconds(0.03f);
            // Unity's bool conversion is false when the scroll bar component is missing or
            // destroyed.
            if ((bool)go.GetComponent<UIScrollBar>())
            {
                go.GetComponent<UIScrollBar>().value = 0;  
            } 
        }

        public void InitBackPackLogUIList(List<LogProxy.BackPackLogData> list)
        {
            InputMng.instance.Add(CloseBtn.gameObject, CloseLogPanel);

            if (list.Count <= 0)
            {
                SetTipsText(TextManager.Instance.GetByID("100071"));
                return;
            }
            else
            {
                SetTipsText(string.Empty);
            }
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = GameObject.Instantiate(BackPackPrefab.gameObject);

                //奇偶底色
                go.GetComponent<UISprite>().spriteName = (i %2).ToString();

                go.transform.Find("pangxie/text").GetComponent<UILabel>().text = list[i].PrizeName;
                go.transform.Find("timer").GetComponent<UILabel>().text = list[i].timer;
                go.transform.Find("changes_reason").GetComponent<UILabel>().text = list[i].changes_reason;
                // Negative changes get the [aa0000] tag and others [338b19], e.g. "-5" shows as
                // "[aa0000]-5"; int.Parse throws on non-numeric text.
                go.transform.Find("changes_num").GetComponent<UILabel>().text = (int.Parse(list[i].changes_num) < 0 ? "[aa0000]" : "[338b19]") +list[i].changes_num;
                go.transform.Find("remaining").GetComponent<UILabel>().text = list[i].remaining;

                go.transform.parent = BackPackScrollView.Find("Table").transform;

                if (i.ToString().Length == 1)
                {
                    go.name = "0" + i.ToString();
                }
                else
                {
                    go.name = i.ToString();
                }
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                gameobjectlist.Add(go);

            }

            BackPackScrollView.Find("Table").GetComponent<UITable>().repositionNow = true;

            Main.instance.StartCoroutine(SetScrollBar(BackPackScrollBar.gameObject));
        }

        public void CloseLogPanel(GameObject go)
        {
            // close is set by the mediator to its Destroy teardown.
            if (close != null)
            {
                close();
            }
        }

        void DectoryLogList()
        {
            for (int i = 0; i < gameobjectlist.Count; i++)
            {
                GameObject.Destroy(gameobjectlist[i]);
            }
            gameobjectlist.Clear();
        }

        string TransformTextUnit(double var)
        {
            // Chooses the unit by the length of the number's text: under 5 characters it is shown
            // as is, 5 to 8 is divided by 10000 with the text for ID 260003 appended, otherwise
            // divided by 100000000 with the text for ID 260004. For 123456 the result is "12.3456"
            // plus the 260003 text.
            int length = var.ToString().Length;
            if (length < 5)
            {
                return var.ToString();
            }
            else if (length >= 5 && length < 9)
            {
                return (var / 10000).ToString() + TextManager.Instance.GetByID("260003");
            }
            else
            {
                return (var / 100000000).ToString() + TextManager.Instance.GetByID("260004");
            }

        }

        public void SetPanelShow(string panelname)
        {
            // Shows the panel whose key matches and hides every other; an unknown name hides both.
            foreach (var item in _panellist)
            {
                if (item.Key==panelname)
                {
                    item.Value.gameObject.SetActive(true);
                }
                else
                {
                    item.Value.gameObject.SetActive(false);
                }
            }
        }
        public void SetTitelText(string text)
        {
            Titel.GetComponent<UILabel>().text = text;
        }

        public void SetTipsText(string text)
        {
            tips.GetComponent<UILabel>().text = text;
        }

        public void DectroyUpdateEvent()
        {
            // Removes exactly the handlers added in InitView, including the static
            // Main.updateEvent one.
            RechargeScrollView.GetComponent<UIScrollView>().onDragFinished -= RechargeItemDragFinished;
            RechargeScrollView.GetComponent<UIScrollView>().onDragStarted -= RechargeItemDragStarted;

            BackPackScrollView.GetComponent<UIScrollView>().onDragFinished -= BackPackItemDragFinished;
            BackPackScrollView.GetComponent<UIScrollView>().onDragStarted -= BackPackItemDragStarted;
            Main.updateEvent -= AddData;
        }


        private void AddData()
        {
            // Called each frame via Main.updateEvent; returns early until the view object exists.
            if (_view == null)
            {
                return ;

            }
            SpringPanel lastpageBar = RechargeScrollView.GetComponent<SpringPanel>();
            SpringPanel capturepageBar = BackPackScrollView.GetComponent<SpringPanel>();
            if (capturepageBar != null)
            {
 
            }
            if (lastpageBar != null)
            {
                
            }

        }



    }
}
