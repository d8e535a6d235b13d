/*
 * Drives the message screen. InitView caches the scene children once. showWhichpanel(1) then
 * switches to the list, and ShowMsgitem keeps a pool of cloned rows in step with MsgProxy.dict_Msg
 * by reusing, creating, hiding or destroying rows as the counts change. A row click raises
 * onClickMsgItems, and OpenMsgBody swaps to the detail panel filled from the same dictionary; its
 * back button returns to the list. Every shown time passes through format_datatime, and the exit
 * button reports its object name through the function event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameHall;

namespace GameHall
{
    /// <summary>
    /// Every method except ShowUI reads transforms cached by InitView, so they can only be called
    /// after it has run.
    /// </summary>
    public class MsgView : ViewBase
    {
        /// <summary>
        /// Raised from OnClick with the clicked exit button's GameObject name; nothing happens when
        /// no handler is attached.
        /// </summary>
        public event Action<string> function;
        /// <summary>
        /// Set by ShowUI when it is called while _view is still null.
        /// </summary>
        bool _isInit = false;
        Transform panelMain;
        Transform PanelntConetent;
        Transform Anchorright;
        GameObject ItemMsg;
        GameObject _noMessage;
        Transform MsgParent;
        string _activeUrl = "/activity_img/";
        /// <summary>
        /// Row pool in dictionary enumeration order. Each bound row is named with its message Id as
        /// text, which UpdateMsgListView parses back. Rows past the current message count may stay
        /// here hidden.
        /// </summary>
        public List<GameObject> lItem = new List<GameObject>();

        public delegate void OnClickMsgItems(GameObject go);
        /// <summary>
        /// UIEventListener is attached to each row's ItemMsg child, so handlers receive that child
        /// and the message Id is on its parent row's name.
        /// </summary>
        public event OnClickMsgItems onClickMsgItems;
        public MsgView(UIAsset asset)
          : base(asset)
        {
        }

        /// <summary>
        /// Each lookup uses a fixed hierarchy path; if a child is renamed, Find returns null and
        /// the chained call throws.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            panelMain = _view.transform.Find("PanelMain");
            PanelntConetent = _view.transform.Find("PanelntConetent");
            PanelntConetent.Find("MsgContent/Inscribe").GetComponent<UILabel>().enabled = true;
            PanelntConetent.Find("MsgContent/Inscribe").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150008");
            // The detail panel starts hidden, so the list panel is what appears first.
            PanelntConetent.gameObject.SetActive(false);
            Anchorright = _view.transform.Find("Anchorright");
            _noMessage = _view.transform.Find("BG/Texture").gameObject;
            // The exit button is wired twice, to the tween-finish callback and to InputMng, and
            // both paths end in OnClick.
            EffectButtonEvent.Get(_view.transform.Find("Anchorright/btnExit").gameObject).SetTarget(_view.transform.Find("Anchorright/btnExit").gameObject);
            EffectButtonEvent.Get(_view.transform.Find("Anchorright/btnExit").gameObject).SetPlayTweenFinishCallBackWithObj(new ButtonEvent.VoidDelegatePressFinish(OnClick));
            EffectButtonEvent.Get(_view.transform.Find("Anchorright/btnExit").gameObject).IsPressTruePlaySound = false;
            InputMng.instance.Add(_view.transform.Find("Anchorright/btnExit").gameObject, OnClick);

            ItemMsg = _view.transform.Find("Item").gameObject;
            // The template stays inactive; CreateMsgItem clones it and activates only the clone.
            ItemMsg.SetActive(false);
            MsgParent = panelMain.Find("anchorcenter/msg/PageMsg/gird");
            MsgParent.GetComponent<UIGrid>().repositionNow = true;
            // The lock is keyed by the string MsgMediator, so releasing it needs that same key.
            UIMask.Instance.Lock("MsgMediator", 10);
        }
        void OnClick(GameObject go)
        {
            if (function != null)
            {
                function(go.name);
            }
        }
        /// <summary>
        /// Only type 1 does anything: it shows the list panel and then resyncs the rows. Any other
        /// value is ignored.
        /// </summary>
        public void showWhichpanel(int type)
        {
            switch (type)
            {               
                case 1:
                    ShowMagPanel();
                    ShowMsgitem();
                    break;
                default:
                    break;
            }
        }
        void ShowMagPanel()
        {
            PanelntConetent.gameObject.SetActive(false);
            panelMain.gameObject.SetActive(true);          
            panelMain.Find("anchorcenter/msg").gameObject.SetActive(true);
            panelMain.Find("anchorcenter/msg/PageMsg").gameObject.SetActive(true);
        }
        /// <summary>
        /// Forwards a non-null clicked object to onClickMsgItems.
        /// </summary>
        void OnClickItemMsg(GameObject go)
        {
            if (go != null)
            {
                onClickMsgItems(go);
            }
        }
        /// <summary>
        /// msgId must be a key in dict_Msg, or the Dictionary indexer throws KeyNotFoundException
        /// before any UI changes. The id is stored in the proxy's id_key_Msg so other code can tell
        /// which message is open.
        /// </summary>
        public void OpenMsgBody(int msgId)
        {

            // Back is registered both with InputMng here and with the effect-button tween below,
            // and both lead to OnClickBackToMsgActivity.
            InputMng.instance.Add(PanelntConetent.Find("MsgContent/Btn_back").gameObject, OnClickBackToMsgActivity);
            MsgProxy msgPoxy = GameFacade.Instance.RetrieveProxy("MsgProxy") as MsgProxy;
            MsgItem mitem = msgPoxy.dict_Msg[msgId];
            msgPoxy.id_key_Msg = msgId;

            panelMain.gameObject.SetActive(false);
            PanelntConetent.gameObject.SetActive(true);
            PanelntConetent.Find("MsgContent").gameObject.SetActive(true);
            EffectButtonEvent.Get(PanelntConetent.Find("MsgContent/Btn_back").gameObject).SetTarget(PanelntConetent.Find("MsgContent/Btn_back").gameObject);
            EffectButtonEvent.Get(PanelntConetent.Find("MsgContent/Btn_back").gameObject).SetPlayTweenFinishCallBackWithObj(new ButtonEvent.VoidDelegatePressFinish(OnClickBackToMsgActivity));
            EffectButtonEvent.Get(PanelntConetent.Find("MsgContent/Btn_back").gameObject).IsPressTruePlaySound = false;


            PanelntConetent.Find("MsgContent/contenthead").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150007");
            PanelntConetent.Find("MsgContent/title").GetComponent<UILabel>().text = mitem.MsgTitle;

            string tt = mitem.MsgBody;
            int len = TextManager.Instance.GetStringLength(tt);
            PanelntConetent.Find("MsgContent/msgscorllview/contentBody").GetComponent<UILabel>().text = tt;
            PanelntConetent.Find("MsgContent/time/info").GetComponent<UILabel>().text = format_datatime(mitem.MsgTime) ;            
      
            PanelntConetent.Find("MsgContent/Inscribe").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150008");
        }
        /// <summary>
        /// Returning reruns the whole list sync, so every row is rebound from the dictionary as it
        /// is now.
        /// </summary>
        public void OnClickBackToMsgActivity(GameObject go)
        {
            showWhichpanel(1);
        }
        /// <summary>
        /// Before the view exists it only sets _isInit; after that it reactivates _view.
        /// </summary>
        public void ShowUI()
        {
            if (_view == null)
            {
                _isInit = true;
            }
            else
            {
                _view.SetActive(true);
            }
        }
        public void ShowMsgitem()
        {
            MsgProxy msgPoxy = GameFacade.Instance.RetrieveProxy("MsgProxy") as MsgProxy;
            // Growth case, fewer rows than messages. From 0 rows, every message gets a new row.
            // From 3 rows and 5 messages, rows 0-2 are rebound to the first three messages and
            // CreateMsgItem adds two more.
            if (lItem.Count < msgPoxy.dict_Msg.Count)
            {
                if (lItem.Count == 0)
                {
                    foreach (MsgItem val in msgPoxy.dict_Msg.Values)
                    {
                        CreateMsgItem(val);

                    }

                }
                else
                {
                    int i = 0;
                    foreach (MsgItem val in msgPoxy.dict_Msg.Values)
                    {
                        if (i < lItem.Count)
                        {
                            GameObject go = lItem[i];
                            go.SetActive(true);
                            go.name = val.Id.ToString();
                            // onClick is cleared before adding, so a reused row calls
                            // OnClickItemMsg once rather than once per past binding.
                            UIEventListener.Get(go.transform.Find("ItemMsg").gameObject).onClick = null;
                            UIEventListener.Get(go.transform.Find("ItemMsg").gameObject).onClick += OnClickItemMsg;

                            // IMsgType 0 selects text 150003 and any other value 150002. Iread 1
                            // hides the new icon and any other value shows it. All the row-filling
                            // paths below use the same rule.
                            if (val.IMsgType == 0)
                            {
                                go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150003");
                            }
                            else
                            {
                                go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150002");
                            }

                            if (val.Iread == 1)
                            {
                                go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(false);
                            }
                            else
                            {
                                go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(true);
                            }
                            go.transform.FindChild("ItemMsg/title").GetComponent<UILabel>().text = val.MsgTitle;
                            go.transform.FindChild("ItemMsg/time").GetComponent<UILabel>().text = format_datatime(val.MsgTime);
                        }
                        else
                        {
                            CreateMsgItem(val);
                        }
                        i++;
                    }
                }
            }
            else if (lItem.Count == msgPoxy.dict_Msg.Count)
            {
                // Same count: every row is rebound in place and reactivated.
                UpdateMsgItem(msgPoxy);
            }
            else if (msgPoxy.dict_Msg.Count==0)
            {
                // Reached only when rows outnumber messages. With no messages left, all rows are
                // hidden here and then destroyed below.
                for (int i = 0; i < lItem.Count; i++)
                {
                    lItem[i].SetActive(false);
                }
            }
            else
            {
                // Fewer messages than rows, e.g. 5 rows and 2 messages: all five are hidden, then
                // UpdateMsgItem reactivates and rebinds the first two, and rows 3-5 stay hidden in
                // the pool.
                for (int i = 0; i < lItem.Count; i++)
                {
                    lItem[i].SetActive(false);
                }
                UpdateMsgItem(msgPoxy);
            }

            //下面开始处理膈应的
            if (msgPoxy.dict_Msg.Count == 0)
            {
                // An empty dictionary destroys every row and clears the pool, so the next fill
                // starts again from CreateMsgItem. The no-message texture is shown only in that
                // case.
                if (lItem.Count >= 0)
                {
                    for (int i = 0; i < lItem.Count; i++)
                    {
                        GameObject.Destroy(lItem[i]);
                    }
                    lItem.Clear();
                    _noMessage.gameObject.SetActive(true);
                }
            }
            else
            {
                _noMessage.gameObject.SetActive(false);
            }
            // Setting repositionNow makes the UIGrid lay out its children again on its next
            // update.
            MsgParent.GetComponent<UIGrid>().repositionNow = true;
        }
        /// <summary>
        /// Rebinds rows 0..n-1 to the n messages in enumeration order. It needs lItem.Count of at
        /// least n, or the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateMsgItem(MsgProxy poxy)
        {

            int i = 0;
            foreach (MsgItem val in poxy.dict_Msg.Values)
            {
                GameObject go = lItem[i];
                go.SetActive(true);                

                go.name = val.Id.ToString();
                UIEventListener.Get(go.transform.Find("ItemMsg").gameObject).onClick = null;
                UIEventListener.Get(go.transform.Find("ItemMsg").gameObject).onClick += OnClickItemMsg;

                if (val.IMsgType == 0)
                {
                    go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150003");
                }
                else
                {
                    go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150002");
                }

                if (val.Iread == 1)
                {
                    go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(false);
                }
                else
                {
                    go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(true);
                }
                go.transform.FindChild("ItemMsg/title").GetComponent<UILabel>().text = val.MsgTitle;
                go.transform.FindChild("ItemMsg/time").GetComponent<UILabel>().text = format_datatime(val.MsgTime);
                i++;
            }

        }
        /// <summary>
        /// Clones the template under the grid and appends it to lItem. When called in enumeration
        /// order, a row's pool index therefore matches its message's position.
        /// </summary>
        private void CreateMsgItem(MsgItem mit)
        {

            GameObject go = GameObject.Instantiate(ItemMsg) as GameObject;
            go.SetActive(true);
            go.name = mit.Id.ToString();
            UIEventListener.Get(go.transform.Find("ItemMsg").gameObject).onClick = null;
            UIEventListener.Get(go.transform.Find("ItemMsg").gameObject).onClick += OnClickItemMsg;
            // Setting Transform.parent keeps the world transform, so local position and scale are
            // reset and the grid can place the row at unit scale.
            go.transform.parent = MsgParent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            
            if (mit.IMsgType == 0)
            {
                go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150003");
            }
            else
            {
                go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150002");
            }

            if (mit.Iread == 1)
            {
                go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(false);
            }
            else
            {
                go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(true);
            }
            go.transform.FindChild("ItemMsg/title").GetComponent<UILabel>().text = mit.MsgTitle;
            go.transform.FindChild("ItemMsg/time").GetComponent<UILabel>().text = format_datatime(mit.MsgTime);
            MsgParent.GetComponent<UIGrid>().repositionNow = true;
            lItem.Add(go);
        }
        /// <summary>
        /// Refreshes only the row whose name equals messageid, for example after that message's
        /// read flag changes. messageid must be a key in dict_Msg.
        /// </summary>
        public void UpdateMsgListView(int messageid)
        {
            MsgProxy msgPoxy = GameFacade.Instance.RetrieveProxy("MsgProxy") as MsgProxy;
            MsgItem mit = msgPoxy.dict_Msg[messageid];
            for (int i = 0; i < lItem.Count; i++)
            {

                // int.Parse works because every row name is set from a numeric Id when the row is
                // created or rebound.
                if (messageid == int.Parse(lItem[i].name))
                {
                    GameObject go = lItem[i];
                    go.SetActive(true);
                    if (mit.IMsgType == 0)
                    {
                        go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150003");
                    }
                    else
                    {
                        go.transform.FindChild("ItemMsg/flaglable").GetComponent<UILabel>().text = TextManager.Instance.GetByID("150002");
                    }

                    if (mit.Iread == 1)
                    {
                        go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(false);
                    }
                    else
                    {
                        go.transform.FindChild("ItemMsg/icon_new").gameObject.SetActive(true);
                    }
                    go.transform.FindChild("ItemMsg/title").GetComponent<UILabel>().text = mit.MsgTitle;
                    go.transform.FindChild("ItemMsg/time").GetComponent<UILabel>().text = format_datatime(mit.MsgTime);
                }
                MsgParent.GetComponent<UIGrid>().repositionNow = true;

            }
        }
        /// <summary>
        /// A parseable string is rewritten with zero-padded year-month-day and a 24-hour time with
        /// seconds. Any string that Convert.ToDateTime rejects, including null, comes back
        /// unchanged because the exception is swallowed.
        /// </summary>
        private static string format_datatime(string timestr)
        {
            try
            {
                timestr = Convert.ToDateTime(timestr).ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch
            {
            }
            return timestr;
        }
    }
}
