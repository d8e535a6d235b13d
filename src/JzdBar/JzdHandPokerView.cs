/*
 * Shows the player's own hand of cards in an NGUI panel: it plays the dealing animation, re-lays
 * the hand when the server sends a new card list, and handles press and drag selection of cards.
 * The card objects live in the shared PokerManager.instance.lMyPoker list, which every method here
 * reads and changes, and each card's GameObject name is its numeric card id. PlayPokerSelf sets
 * PokerManager's isSendPoker and isSendOver flags while dealing, and UpdateMypokers waits on them
 * before it touches the list. Raised cards sit at y 25, and the result of selection checks goes
 * out as notifications to the menu mediator.
 */
using UnityEngine;
using System.Collections;
using GameHall;
using DdzBar;
using PeldaVio.JzdClient;

namespace JzdBar
{
    public class JzdHandPokerView : ViewBase
    {
        private JzdDeskProxy ddzproxy;                                         //代理

        private GameObject _pokernomal;                                        //牌（普通）
        private GameObject _pokerpar;                                          //牌（父级）
        private GameObject _pokerbox;                                          //底牌框

        private Transform _parentObj;                                          //父亲的Trans

        //存放父亲的节点
        private Transform _parentPhone;
        private Transform _parentPc;

        /// <summary>
        /// Set by the mediator and called with the running count of cards shown during the deal.
        /// </summary>
        public System.Action<int> refreshPokerNum;

        /// <summary>
        /// The card where the current press began; CheckPokerColor marks every card between it and
        /// the card under the pointer.
        /// </summary>
        private GameObject pressGo;

        private bool isPressPoker = false;

        /// <summary>
        /// curvector holds the last nonzero horizontal drag delta, and startvector the direction
        /// the drag had when it left the pressed card; a change of sign between them means the drag
        /// turned back.
        /// </summary>
        private Vector2 curvector = Vector2.zero;   //移动向量
        private Vector2 startvector = Vector2.zero; //起始向量

        public JzdHandPokerView(UIAsset asset)
            : base(asset)
        {
        }


        //处理视图
        protected override void InitView()
        {
            base.InitView();

            UIRoot scalar = _view.GetComponent<UIRoot>();
            // Scales the UI root so the virtual width is 1138 units at any aspect ratio; for
            // example, a 1920x1080 screen gives 1138 / 1920 * 1080 = 640.
            scalar.manualHeight = (int)((float)1138 / UnityEngine.Screen.width * UnityEngine.Screen.height);

            ddzproxy = GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;

            _parentPhone = _view.transform.Find("anchorbtm");
            _parentPc = _view.transform.Find("anchorbtmpc");
            _parentPhone.gameObject.SetActive(false);
            // Both anchors are hidden first and only the PC anchor is turned back on, so the card
            // parent and the box below come from the PC layout.
            _parentPc.gameObject.SetActive(false);

            _parentObj = _parentPc;
            _parentPc.gameObject.SetActive(true);

            // Removing the handler before adding it keeps a second InitView from making the update
            // callback run twice per frame.
            Main.updateEvent -= HandPokerViewUpdate;
            Main.updateEvent += HandPokerViewUpdate;

            _pokernomal = _view.transform.Find("poker/cardnomal").gameObject;
            _pokerpar = _parentObj.Find("mypoker").gameObject;
            _pokerbox = _parentObj.Find("pokerbg").gameObject;
            _pokerbox.SetActive(false);
        }

        public Transform GetSceneTransform()
        {
            if (_view != null)
            {
                return _view.transform;
            }
            return null;
        }

        void HandPokerViewUpdate()
        {
            // A right click acts only when the proxy's NWhichtalk is 0, and it sends the
            // play-cards notification to the menu mediator.
            if (Input.GetMouseButtonDown(1) && ddzproxy.NWhichtalk == 0)
            {   //判断是否为右键点击
                GameFacade.Instance.SendNotification("JzdMenuMediatorSendPokers");
            }
        }

        //设置底牌是否开启
        public void SetPokerBox(bool active)
        {
            _pokerbox.SetActive(active);
        }

        //给自己的牌
        public void SendPokerForSelf(string[] poker)
        {
            // poker[0] is the id list laid out during the deal; poker[1] is reversed and later
            // used to rename and re-face those cards once the deal ends.
            string[] firstpoker = poker[0].Split(',');
            string[] secondpoker = poker[1].Split(',');  //手牌
            secondpoker = arrSort(secondpoker);

            GameFacade.Instance.SendNotification("JzdPokerMediatorcleardipai");

            // Clearing before the coroutine starts means PlayPokerSelf begins with an empty list
            // and creates every card itself.
            ClearMyHandPoker();

            Main.instance.StartCoroutine(PlayPokerSelf(firstpoker, secondpoker));
        }

        /// <summary>
        /// 返回一个反序的字符串数组
        /// 用于处理自己需要排序的牌
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        private string[] arrSort(string[] arr)
        {
            // Reverses the array, so ["3","7","12"] becomes ["12","7","3"]; null or empty input
            // returns null rather than an empty array.
            if (null == arr || arr.Length == 0)
                return null;
            int len = arr.Length;
            string[] _arr = new string[len];

            int j = 0;
            for (int i = len - 1; i >= 0; i--)
            {
                _arr[j] = arr[i];
                j++;
            }
            return _arr;
        }

        //播放自己的发牌动画
        private IEnumerator PlayPokerSelf(string[] data0, string[] data1)
        {
            PokerManager po = PokerManager.instance;
            // These flags mark a deal in progress; every exit path below must set them back, or
            // UpdateMypokers would wait forever.
            po.isSendOver = false;
            po.isSendPoker = true;

            float offsetOfPoker = po.UpdateCellwidthByPokercount(data0.Length);  //每张牌间隔

            // An empty desk puts isSendPoker and isSendOver back to the finished state, so a later
            // UpdateMypokers does not keep waiting.
            if (ddzproxy.IsEmptyDesk)
            {
                ClearMyHandPoker();                          //解散不显示自己的手牌
                JzdSoundHelper.instance.StopEffectSound("07");      //关闭音效
                po.isSendOver = true;
                po.isSendPoker = false;
                yield break;
            }

            try
            {
                // Drops any held card whose id is not in data0, stepping i back after RemoveAt so
                // the next card is not skipped.
                for (int i = 0; i < po.lMyPoker.Count; i++)    //移除自己相同的牌
                {
                    string name = po.lMyPoker[i].name;
                    int cardid = int.Parse(name);
                    int nsame = po.GetCardPosi(data0, (int)cardid);
                    if (nsame < 0)
                    {
                        GameObject.Destroy(po.lMyPoker[i]);
                        po.lMyPoker.RemoveAt(i);
                        i--;
                    }
                }

                for (int i = 0; i < data0.Length; i++)
                {
                    int cardid = int.Parse(data0[i]);
                    // Only ids 1 to 54 become cards; others are skipped. Each new card is inserted
                    // at its data0 position, capped at the list end, and every card starts hidden
                    // so the loop below can reveal them one by one.
                    if (cardid > 0 && cardid < 55)
                    {
                        int exits = 0;
                        GameObject card = null;
                        for (int k = 0; k < po.lMyPoker.Count; k++)
                        { //已有没有该牌
                            int nid = int.Parse(po.lMyPoker[k].name);
                            if (nid == cardid)
                            {
                                exits = 1;
                                card = po.lMyPoker[k];
                                break;
                            }
                        }
                        if (exits == 0)
                        {
                            card = po.CreatePokerById(cardid, _pokerpar.transform, _pokernomal);
                            po.lMyPoker.Insert(Mathf.Min(i, po.lMyPoker.Count), card);
                        }
                        card.gameObject.SetActive(false);
                    }

                }
            }
            catch { }

            //自己发牌动画
            for (int i = 0; i < po.lMyPoker.Count; i++)
            {
                try
                {
                    GameObject go = po.lMyPoker[i];
                    // Centres the row: x = w*i - w*n/2 + w/2. With n = 3 and w = 40 the cards land
                    // at -40, 0 and 40.
                    go.transform.localPosition = new Vector3(offsetOfPoker * i - offsetOfPoker * (data0.Length) / 2 + offsetOfPoker / 2, 0, 0);
                    // Odd depths 1, 3, 5 and so on keep later cards drawn above earlier ones.
                    po.SetPokerDepth(go, i * 2 + 1);
                    po.SetPokerColor(go, false);
                    // Clearing the handlers before adding them stops a card that was reused from
                    // an earlier deal from firing each handler twice.
                    UIEventListener.Get(go).onDragOver = null;
                    UIEventListener.Get(go).onPress = null;
                    UIEventListener.Get(go).onDragOut = null;
                    UIEventListener.Get(go).onDrag = null;
                    UIEventListener.Get(go).onPress += Onpress;
                    UIEventListener.Get(go).onDragOver += OnDragoverPoker;
                    UIEventListener.Get(go).onDragOut += OnDragOutPoker;
                    UIEventListener.Get(go).onDrag += OnDragPoker;
                    refreshPokerNum(i + 1);
                    go.SetActive(true);

                }
                catch { }
                // One card appears every 0.03 seconds, which produces the dealing effect.
                yield return new WaitForSeconds(0.03f);
            }

            yield return new WaitForSeconds(0.03f);

            try
            {
                // Checked again because the desk can empty while the cards were being dealt.
                if (ddzproxy.IsEmptyDesk)
                {
                    ClearMyHandPoker();   //解散不排序手牌
                    po.isSendOver = true;
                    po.isSendPoker = false;
                    yield break;
                }
                // Renames and re-faces the dealt cards with the sorted list from poker[1].
                ReFreshMypoker(data1);
            }
            catch { }
            if (!ddzproxy.IsShowDipai)
            {
                GameFacade.Instance.SendNotification("JzdPokerMediatorshowdipaiback");
            }
            po.isSendOver = true;
            po.isSendPoker = false;
        }

        //播放自己排序牌的动画
        private void ReFreshMypoker(string[] data)
        {
            PokerManager po = PokerManager.instance;
            float offsetOfPoker = po.UpdateCellwidthByPokercount(data.Length);  //每张牌间隔

            for (int i = 0; i < po.lMyPoker.Count; i++)
            {
                GameObject go = po.lMyPoker[i];
                go.SetActive(true);
                // Starts each card turned 180 degrees about Y and tweens it back to face the
                // player over 0.3 seconds, then renames it and updates its face to the new id.
                go.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
                TweenRotation.Begin(go, 0.3f, Quaternion.Euler((Vector3.zero)));
                go.name = data[i];
                int cardid = int.Parse(go.name);
                po.UpdatePokerById(go, cardid);

                go.transform.localPosition = new Vector3(offsetOfPoker * i - offsetOfPoker * (data.Length) / 2 + offsetOfPoker / 2, 0, 0);
            }
        }

        #region 手牌

        void Onpress(GameObject go, bool ispress)
        {
            // isPressPoker gates all drag handlers, so dragging only marks cards while a press is
            // held.
            isPressPoker = ispress;
            PokerManager pm = PokerManager.instance;
            if (ispress == false)
            {
                int n = 0;
                for (int i = 0; i < pm.lMyPoker.Count; i++)
                {
                    Transform poker = pm.lMyPoker[i].transform;
                    // On release, each card that the press icon check reports is toggled: a raised
                    // card drops to y 0, a lowered one rises to 25 and is counted. The marking is
                    // then cleared on every card.
                    bool isup = pm.IsPokerPressIconShow(poker);
                    if (isup)
                    {
                        if (poker.localPosition.y > 0)
                        {
                            poker.localPosition = new Vector3(poker.localPosition.x, 0, poker.localPosition.z);

                        }
                        else
                        {
                            poker.localPosition = new Vector3(poker.localPosition.x, 25, poker.localPosition.z);
                            n = n + 1;
                        }
                    }
                    pm.SetPokerColor(poker.gameObject, false);
                }
                //单击抬起，点击事件获取选中的牌
                if (n == 1)
                {
                    SetPokerUpByTips(go.name);
                }
                pressGo = null;
                curvector = Vector2.zero;
                startvector = Vector2.zero;
                // The menu's play button is updated from whether the raised cards form a playable
                // set.
                bool isupcollider = pm.DidPokerCanSend();                    //判断选牌是否符合规则，可选出牌
                GameFacade.Instance.SendNotification("JzdMenuMediatorsetbtnchupaialpha", isupcollider);
            }
            else
            {
                pressGo = go;
                pm.SetPokerColor(go, ispress);
            }
        }

        void OnDragoverPoker(GameObject go)
        {
            if (!isPressPoker) return;

            // The entered card is marked only if it is not the pressed card and the drag has not
            // reversed direction, which the product of the two x values being zero or more shows.
            if (pressGo != null && pressGo.name != go.name && curvector.x * startvector.x >= 0)
            {
                PokerManager.instance.SetPokerColor(go, true);
            }

            CheckPokerColor(go);
        }

        void OnDragOutPoker(GameObject go)
        {
            if (!isPressPoker) return;

            // Leaving the pressed card fixes the starting direction; leaving any other card after
            // the drag reversed unmarks it.
            if (pressGo != null && pressGo.name == go.name)
            {
                startvector = curvector;
            }
            else if (startvector.x * curvector.x < 0)
            {
                PokerManager.instance.SetPokerColor(go, false);
            }

            CheckPokerColor(go);
        }

        void OnDragPoker(GameObject go, Vector2 vector)
        {
            if (!isPressPoker) return;

            // Zero horizontal deltas are ignored, so a purely vertical move cannot clear the
            // recorded direction.
            if (vector.x != 0)
            {
                curvector = vector;
                if (startvector.x == 0)
                {
                    startvector = curvector;
                }
            }
        }

        private void CheckPokerColor(GameObject go)
        {
            PokerManager pm = PokerManager.instance;
            // Marks the inclusive range between the pressed card and the card under the pointer
            // and unmarks the rest; pressing index 2 and reaching 5 marks 2 to 5, and dragging
            // back to 0 then marks 0 to 2.
            int start = pm.lMyPoker.IndexOf(pressGo);
            int end = pm.lMyPoker.IndexOf(go);

            // A card not in the hand leaves the marking unchanged. If pressGo is not in the list
            // its index is -1, so every card from 0 to the current one is marked.
            if (end == -1) return;
            int _start = end <= start ? end : start;
            int _end = end <= start ? start : end;
            for (int i = 0; i < pm.lMyPoker.Count; i++)
            {
                if (i < _start || i > _end)
                {
                    pm.SetPokerColor(pm.lMyPoker[i], false);
                }
                else
                {
                    pm.SetPokerColor(pm.lMyPoker[i], true);
                }
            }
        }
        #endregion

        #region 洗牌提示刷新选中的牌
        /// <summary>
        /// Raises each held card whose id is in the comma-separated list; ids are compared as
        /// integers, so "07" matches card 7. Each match also enables the play button.
        /// </summary>
        public void UpdateClickPoker(string msg)
        {
            if (string.IsNullOrEmpty(msg)) return;

            PokerManager pm = PokerManager.instance;
            string[] strs = msg.Split(',');
            for (int j = 0; j < strs.Length; j++)
            {
                for (int i = 0; i < pm.lMyPoker.Count; i++)
                {
                    int msgIndex = System.Convert.ToInt32(strs[j]);
                    int pokerIndex = System.Convert.ToInt32(pm.lMyPoker[i].name);
                    if (msgIndex == pokerIndex)
                    {
                        pm.lMyPoker[i].transform.localPosition = new Vector3(pm.lMyPoker[i].transform.localPosition.x, 25, pm.lMyPoker[i].transform.localPosition.z);
                        GameFacade.Instance.SendNotification("JzdMenuMediatorsetbtnchupaialpha", true); //换颜色
                        break;
                    }
                }
            }
        }

        //下牌筛选
        private void SetPokerUpByTips(string id)
        {
            PokerManager pm = PokerManager.instance;
            // Asks TableWin for the cards that go with this id and the current selection; a
            // non-empty answer lowers the whole hand first, then raises each card whose name
            // matches a returned id.
            int cardID = int.Parse(id);

            string notice = string.Empty;
            string outcards = pm.GetSeltPokers();

            notice = PeldaVio.JzdClient.TableWin.GetNotifyCards(cardID, outcards);
            if (!string.IsNullOrEmpty(notice))
            {
                ResetAllPokerPositionForSelf();
                string[] Notify = notice.Split(',');
                if (pm.lMyPoker != null && pm.lMyPoker.Count > 0)
                {
                    for (int j = 0; j < Notify.Length; j++)
                    {
                        string strTip = Notify[j];
                        for (int i = 0; i < pm.lMyPoker.Count; ++i)
                        {
                            string name = pm.lMyPoker[i].name;
                            GameObject go = pm.lMyPoker[i];

                            if (strTip == name)
                            {
                                go.transform.localPosition = new Vector3(go.transform.localPosition.x, 25, go.transform.localPosition.z);
                            }
                        }
                    }
                }
            }
        }

        //给提示判断的函数
        private bool GetIsSamePokerId(int id)
        {
            // Returns true when any held card is named with this id; names are compared as
            // strings.
            bool issame = false;

            if (PokerManager.instance.lMyPoker != null && PokerManager.instance.lMyPoker.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lMyPoker)
                {
                    if (go.name == id.ToString())
                    { issame = true; }
                }
            }
            return issame;
        }

        //复位牌的位置
        public void ResetAllPokerPositionForSelf()
        {
            // Lowers every card to y 0 and turns the play button off; an empty hand sends no
            // notification.
            if (PokerManager.instance.lMyPoker != null && PokerManager.instance.lMyPoker.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lMyPoker)
                {
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, go.transform.localPosition.z);
                }

                GameFacade.Instance.SendNotification("JzdMenuMediatorsetbtnchupaialpha", false);
            }
        }
        #endregion

        //清理手牌
        public void ClearMyHandPoker()
        {
            // Destroys the card objects and empties the shared list, so PokerManager holds no
            // references to destroyed objects afterwards.
            if (PokerManager.instance.lMyPoker != null && PokerManager.instance.lMyPoker.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lMyPoker)
                {
                    GameObject.Destroy(go);
                }
                PokerManager.instance.lMyPoker.Clear();
            }
        }

        //整理手牌
        public void UpdateMypoker(string data)
        {
            // The coroutine runs on Main's behaviour, so it keeps going after this view is
            // destroyed; that is why UpdateMypokers checks _view again after waiting.
            if (_view != null)
            {
                Main.instance.StartCoroutine(UpdateMypokers(data));
            }

        }
        private IEnumerator UpdateMypokers(string data)
        {
            if (_view == null)
            {
                yield break;
            }
            PokerManager po = PokerManager.instance;
            // Waits frame by frame while a deal is in progress so both coroutines do not edit
            // lMyPoker at once.
            while (po.isSendOver == false && po.isSendPoker == true)
            {
                yield return 0;
            }

            // A lone "0" means the hand is empty.
            if (data.Length == 1 && data == "0")
            {
                ClearMyHandPoker();
                yield break;
            }


            if (_view == null)
            {
                yield break;
            }
            try
            {
                // lAddPokers is rebuilt on each update to list only the cards that are new in this
                // update.
                po.lAddPokers.Clear();
                string[] id = data.Split(',');
                id = arrSort(id);
                for (int i = 0; i < po.lMyPoker.Count; i++)    //移除自己相同的牌
                {

                    // A null entry stops the scan, leaving the cards after it unchecked.
                    if (po.lMyPoker[i] == null)
                    {
                        break;
                    }

                    string name = po.lMyPoker[i].name;
                    int cardid = int.Parse(name);
                    int nsame = po.GetCardPosi(id, (int)cardid);
                    if (nsame < 0)
                    {
                        GameObject.Destroy(po.lMyPoker[i]);
                        po.lMyPoker.RemoveAt(i);
                        i--;
                    }

                }
                for (int i = 0; i < id.Length; i++)
                {
                    int cardid = int.Parse(id[i]);
                    if (cardid < 1)
                    {
                        continue;
                    }
                    int exits = 0;
                    for (int k = 0; k < po.lMyPoker.Count; k++)
                    { //已有没有该牌

                        if (po.lMyPoker[k] == null)
                        {
                            break;
                        }

                        int nid = int.Parse(po.lMyPoker[k].name);
                        if (nid == cardid)
                        {
                            exits = 1;
                            break;
                        }
                    }
                    // Each new card is recorded in lAddPokers and inserted at its position in the
                    // reversed list, capped at the list end.
                    if (exits == 0)
                    {
                        po.lAddPokers.Add(cardid.ToString());
                        po.lMyPoker.Insert(Mathf.Min(i, po.lMyPoker.Count), po.CreatePokerById(cardid, _pokerpar.transform, _pokernomal));              //创建牌
                    }


                }

                // Cell width comes from the number of held cards, while the centring below uses
                // id.Length; the two are equal unless the list holds ids below 1.
                float offsetOfPoker = po.UpdateCellwidthByPokercount(po.lMyPoker.Count);    //每张牌间隔
                //自己发牌动画
                for (int i = 0; i < po.lMyPoker.Count; i++)
                {
                    GameObject go = po.lMyPoker[i];

                    po.SetPokerColor(go, false);
                    po.SetPokerDepth(go, i * 2 + 1);
                    // Any earlier position tween is removed before a new one is added, so two
                    // tweens do not drive the same card.
                    if (go.GetComponent<TweenPosition>() != null)
                    {
                        GameObject.Destroy(go.GetComponent<TweenPosition>());
                    }
                    TweenPosition tp = go.AddComponent<TweenPosition>();
                    float tweenoffset = 10;
                    if (po.lMyPoker.Count > 17)
                    {
                        tweenoffset = 0.5f;
                    }
                    //视觉效果的动画补间
                    if (i <= po.lMyPoker.Count / 2)
                    {
                        tp.from = new Vector3(offsetOfPoker * i - offsetOfPoker * (id.Length) / 2 + offsetOfPoker / 2 - tweenoffset, 0, 0);
                    }
                    else
                    {
                        tp.from = new Vector3(offsetOfPoker * i - offsetOfPoker * (id.Length) / 2 + offsetOfPoker / 2 + tweenoffset, 0, 0);
                    }
                    tp.to = new Vector3(offsetOfPoker * i - offsetOfPoker * (id.Length) / 2 + offsetOfPoker / 2, 0, 0);
                    tp.duration = 0.3f;
                    po.ShowDizhuPokerIcon(0, id, i, go);
                    UIEventListener.Get(go).onDragOver = null;
                    UIEventListener.Get(go).onPress = null;
                    UIEventListener.Get(go).onDragOut = null;
                    UIEventListener.Get(go).onDrag = null;
                    UIEventListener.Get(go).onPress += Onpress;
                    UIEventListener.Get(go).onDragOver += OnDragoverPoker;
                    UIEventListener.Get(go).onDragOut += OnDragOutPoker;
                    UIEventListener.Get(go).onDrag += OnDragPoker;
                }
                // Exactly three new cards trigger the extra lift animation for them.
                if (po.lAddPokers.Count == 3)
                {
                    Main.instance.StartCoroutine(PlayInsertPokerAnmition());
                }
            }
            catch { }
        }

        private IEnumerator PlayInsertPokerAnmition()
        {
            PokerManager pm = PokerManager.instance;
            if (pm.lAddPokers == null && pm.lAddPokers.Count == 0)
            {
                yield break;
            }
            // Waits out the 0.3-second slide, lifts the added cards to y 50, and after 0.5 seconds
            // tweens each card still at exactly 50 back down to 0.
            yield return new WaitForSeconds(0.3f);
            try
            {
                for (int i = 0; i < pm.lAddPokers.Count; i++)
                {
                    for (int j = 0; j < pm.lMyPoker.Count; j++)
                    {
                        if (pm.lMyPoker[j].name == pm.lAddPokers[i])
                        {
                            pm.lMyPoker[j].transform.localPosition = new Vector3(pm.lMyPoker[j].transform.localPosition.x, 50, pm.lMyPoker[j].transform.localPosition.z);
                        }
                    }
                }
            }
            catch { }
            yield return new WaitForSeconds(0.5f);
            try
            {
                if (pm.lAddPokers != null && pm.lAddPokers.Count > 0)
                {
                    for (int j = 0; j < pm.lMyPoker.Count; j++)
                    {
                        if (pm.lMyPoker[j].transform.localPosition.y == 50)
                        {
                            TweenPosition.Begin(pm.lMyPoker[j], 0.5f, new Vector3(pm.lMyPoker[j].transform.localPosition.x, 0, pm.lMyPoker[j].transform.localPosition.z));
                        }
                    }
                }
                // Clearing here stops a later update from lifting these same cards again.
                pm.lAddPokers.Clear();
            }
            catch { }
        }
    }
}
