/*
 * Draws and drives the local player's hand, keeping the shared PokerManager.instance.lMyPoker list
 * of card objects in step with the card id lists it is given. SendPokerForSelf runs the opening
 * deal as a coroutine. The deal reconciles lMyPoker with the first id list, reveals cards one at a
 * time, then renames and flips them to the reversed second list. UpdateMypokers reconciles later
 * hand updates, but first waits while the deal's PokerManager flags show a deal running. Press and
 * drag handlers on each card highlight a contiguous run and toggle cards between lowered (y 0) and
 * raised (y 25). The raised set decides the play-button notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameHall;
using PeldaVio;
using LitJson;

namespace DdzBar
{
    public class DdzHandPokerView : ViewBase
	{
        DdzDeskProxy ddzproxy;

        /// <summary>
        /// The anchor the hand is built under; InitView always picks the PC anchor.
        /// </summary>
        private Transform _parentObj;
        private Transform _parentPhone;
        private Transform _parentPc;

        /// <summary>
        /// Called with a running card count during the deal; it is invoked without a null check.
        /// </summary>
        public Action<int> refreshPokerNum;

		public DdzHandPokerView(UIAsset asset):base(asset)
		{
		}

		protected override void InitView()
		{
			base.InitView();
            UIRoot uiRoot = this._view.GetComponent<UIRoot>();
            // Scales the virtual height so the screen width maps to 1138 units. A 2276x1080 screen
            // gives (1138/2276)*1080 = 540.
            uiRoot.manualHeight = (int)((1138.0f / Screen.width) * Screen.height);
            this.ddzproxy = GameFacade.Instance.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;

            _parentPhone = this._view.transform.Find("anchorbtm");
            _parentPc = this._view.transform.Find("anchorbtmpc");

            // Both anchors are hidden first and only the PC anchor is shown again, so the phone
            // layout stays inactive.
            _parentPhone.gameObject.SetActive(false);
            _parentPc.gameObject.SetActive(false);

            _parentObj = _parentPc;

            _parentPc.gameObject.SetActive(true);
            // Removing before adding keeps a single subscription if InitView runs more than once.
            Main.updateEvent -= HandPokerViewUpdate;
            Main.updateEvent += HandPokerViewUpdate;

            _pokernomal = _view.transform.Find("poker/cardnomal").gameObject;

            _pokerpar = _parentObj.Find("mypoker").gameObject;

            _pokerbox = _parentObj.Find("pokerbg").gameObject;
            _pokerbox.SetActive(false);

		}

        public Transform GetSceneTransform()
        {
            if (this._view != null)
            {
                return this._view.transform;
            }

            return null;
        }

        void HandPokerViewUpdate()
        {
            // A right click sends the play-cards notification, but only while the proxy's
            // NWhichtalk is 0.
            if (Input.GetMouseButtonDown(1) && ddzproxy.NWhichtalk == 0)
            {
                GameFacade.Instance.SendNotification("DdzMenuMediatorSendPokers");
            }
        }

        GameObject _pokernomal; //手牌的预设
        GameObject _pokerpar;  //父节点
        GameObject _pokerbox;

        public void SetPokerBox(bool active)
        {
            this._pokerbox.SetActive(active);
        }

        public   void SendPokerForSelf(string[] poker)
        {
            string[] first = poker[0].Split(',');  //开局时先发自己的15张牌
            string[] last = poker[1].Split(',');

            // arrSort reverses rather than sorts: ["3","17","42"] becomes ["42","17","3"].
            last = arrSort(last);
            GameFacade.Instance.SendNotification("DdzPokerMediatorcleardipai");
            ClearMyHandPoker();
            // The deal spans many frames as a coroutine on Main.instance. Its PokerManager flags
            // make UpdateMypokers wait until it ends.
            Main.instance.StartCoroutine(PlayPokerSelf(first,last));
        }

        /// <summary>
        /// Returns a reversed copy and leaves arr unchanged; null or empty input returns null.
        /// </summary>
        string[] arrSort(string[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                return null;
            }

            int count = arr.Length;
            string[] arrtemp = new string[count];

            int k = 0;
            for (int i = count - 1; i >= 0; i--)
            {
                arrtemp[k] = arr[i];
                k++;
            }

            return arrtemp;
        }

        
        IEnumerator PlayPokerSelf(string[] data0, string[] data1)
        {

            PokerManager pm = PokerManager.instance;
            // These flags mark a deal in progress. UpdateMypokers polls them each frame and
            // proceeds only after they are reset, at the end or on the empty-desk exit.
            pm.isSendOver = false;
            pm.isSendPoker = true;

            // Card spacing comes from PokerManager for the size of the first list and is used for
            // every x position in this deal.
            float offsetOfPoker = pm.UpdateCellwidthByPokercount(data0.Length);

            // If the desk emptied before the deal starts, the hand is cleared, the deal sound
            // stops, and the flags return to the finished state.
            if (ddzproxy.IsEmptyDesk)
            {
                ClearMyHandPoker();
                DdzSoundHelper.instance.StopEffectSound("07");
                pm.isSendOver = true;
                pm.isSendPoker = false;
                yield break;
            }

            try
            {
                //抓牌如果有更新，要先销毁牌桌上已经不存在的牌
                for (int i = 0; i < pm.lMyPoker.Count; i++)
                {
                    string pokerid = ((GameObject)pm.lMyPoker[i]).name;
                    int cardid = int.Parse(pokerid);
                    int nsame = pm.GetCardPosi(data0, cardid);
                    // A held card whose id GetCardPosi reports as absent from data0 is destroyed.
                    // The i-- after RemoveAt stops the next card from being skipped.
                    if (nsame < 0)
                    {
                        UnityEngine.Object.Destroy(pm.lMyPoker[i]);
                        pm.lMyPoker.RemoveAt(i);
                        i--;
                    }
                }

                for (int i = 0; i < data0.Length; i++)
                {

                    // An id that int.Parse rejects throws to the empty catch and ends this loop,
                    // so later ids are not placed.
                    int cardid = int.Parse(data0[i]);
                    // Only ids 1 to 54 are placed; any other id is skipped.
                    if (cardid > 0 && cardid < 55)
                    {
                        int exits = 0;
                        GameObject card = null;
                        for (int j = 0; j < pm.lMyPoker.Count; j++)
                        {
                            int nid = int.Parse(pm.lMyPoker[j].name);
                            if (nid == cardid)
                            {
                                exits = 1;
                                card = pm.lMyPoker[j];
                                break;
                            }
                        }

                        // A missing card is created and inserted at index i, capped at the list
                        // length, so new cards follow data0's order among those already held.
                        if (exits == 0)
                        {
                            card = pm.CreatePokerById(cardid, _pokerpar.transform, _pokernomal);
                            pm.lMyPoker.Insert(Math.Min(i, pm.lMyPoker.Count), card);
                        }


                        // 手牌
                        card.gameObject.SetActive(false);
                    }

                }
            }
            catch
            {

            }



            // data为长度为15的自己抓到的15张牌
            for (int i = 0; i < pm.lMyPoker.Count; i++)
            {
                try
                {
                    GameObject go = pm.lMyPoker[i];
                    // Centres the row with x = offset*i - offset*n/2 + offset/2, where n is
                    // data0.Length. For offset 40 and n 15, card 0 sits at -280 and card 14 at
                    // 280.
                    go.transform.localPosition = new Vector3(offsetOfPoker * i - offsetOfPoker * data0.Length / 2 + offsetOfPoker / 2, 0, 0);
                    // Depths are odd and rise with i: 1, 3, 5 and so on.
                    pm.SetPokerDepth(go, i * 2 + 1);
                    pm.SetPokerColor(go, false);

                    // Handlers are cleared before being added, so a card kept from an earlier hand
                    // gets exactly one of each rather than a duplicate.
                    UIEventListener.Get(go).onDragOver = null;
                    UIEventListener.Get(go).onPress = null;
                    UIEventListener.Get(go).onDragOut = null;
                    UIEventListener.Get(go).onDrag = null;


                    UIEventListener.Get(go).onPress += Onpress;
                    UIEventListener.Get(go).onDragOver += OnDragoverPoker;
                    UIEventListener.Get(go).onDragOut += OnDragOutPoker;
                    UIEventListener.Get(go).onDrag += OnDragPoker;

                    // Reports how many cards are shown so far (1, 2, ...). If this throws, the
                    // catch skips SetActive, so this card stays hidden.
                    refreshPokerNum(i + 1);
                    go.SetActive(true);
                }
                catch
                {
                	
                }
               
                // One card every 0.03 s, so 17 cards take about half a second.
                yield return new WaitForSeconds(0.03f);
            }

            yield return new WaitForSeconds(0.03f);


            try
            {
                // The second pass renames each slot to the matching id in the reversed second list
                // and flips it in. Any throw, such as having fewer ids than cards, is swallowed.
                ReFreshMypoker(data1);
            }
            catch
            {
                

            }

            // Unless the proxy's IsShowDipai is set, notifies the poker mediator once the deal is
            // laid out.
            if (!ddzproxy.IsShowDipai)
                GameFacade.Instance.SendNotification("DdzPokerMediatorshowdipaiback");

            pm.isSendOver = true;
            pm.isSendPoker = false;
        }

        void ReFreshMypoker(string[] data)
        {
            // The empty-desk check is repeated because the desk can empty during the deal's waits.
            if (ddzproxy.IsEmptyDesk)
            {
                ClearMyHandPoker();
                return;
            }

            PokerManager pm = PokerManager.instance;
            float offset = pm.UpdateCellwidthByPokercount(data.Length);
            for (int i = 0; i < pm.lMyPoker.Count; i++)
            {
                
                GameObject go = pm.lMyPoker[i];
                
                go.SetActive(true);
                // Starts turned 180 degrees about y and tweens back to zero over 0.3 s, which
                // flips the card in.
                go.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,0));
                TweenRotation.Begin(go, 0.3f, Quaternion.Euler(Vector3.zero));

                // Slot i takes data[i] as its name and id. If data has fewer ids than lMyPoker has
                // cards, the indexing throws.
                go.name = data[i];

                int cardid = int.Parse(go.name);
                pm.UpdatePokerById(go, cardid);
                 // Uses the same centring formula as the deal, with n = data.Length.
                 go.transform.localPosition = new Vector3( offset * i - offset * data.Length / 2 + offset / 2, 0);
     
                pm.SetPokerColor(go, false);
            }
             
        }

        /// <summary>
        /// Drag-selection state shared by the press and drag handlers. pressGo is the card the
        /// press began on, curvector the latest drag delta with non-zero x, and startvector the
        /// delta that set the drag direction. Release resets all of them.
        /// </summary>
        bool isPressPoker = false; //是否处于点击了手牌的状态
        GameObject pressGo;
        Vector2 curvector = Vector2.zero;
        Vector2 startvector = Vector2.zero;

        void Onpress(GameObject go, bool ispress)
        {
            
            isPressPoker = ispress;
            PokerManager pm = PokerManager.instance;

            if (!ispress)
            {
                int up = 0;
                //已经push过了的牌，按了抬起来，没push过的按了不抬起来。
                for (int i = 0; i < pm.lMyPoker.Count; i++)
                {
                    Transform trans = pm.lMyPoker[i].transform;     
                    bool isshow = pm.IsPokerPressIconShow(trans);  
                    // Each highlighted card toggles: a raised one (y > 0) drops to 0, and a
                    // lowered one rises to 25 and is counted. With two highlighted cards, one
                    // raised and one lowered, up ends at 1.
                    if (isshow)    
                    {
                        if (trans.localPosition.y > 0)  
                        {
                            trans.localPosition = new Vector3(trans.localPosition.x, 0, trans.localPosition.z);
                        }
                        else
                        {
                            trans.localPosition = new Vector3(trans.localPosition.x, 25, trans.localPosition.z);
                            up++;
                        }
                    }

                    pm.SetPokerColor(pm.lMyPoker[i].gameObject,false);
                }

                // When this release raised exactly one card, the tip lookup may replace the
                // selection with a suggested set built from the event's card.
                if (up == 1)
                {
                   
                    SetPokerUpByTips(go.name);
                }

                pressGo = null;      
                curvector = Vector2.zero;     
                startvector = Vector2.zero;
                // This runs after any tip selection, so the play-button notification reflects the
                // final raised set.
                bool s = PokerManager.instance.DidPokerCanSend();
                GameFacade.Instance.SendNotification("DdzMenuMediatorsetbtnchupaialpha", s);
            }
            else
            {

                // Press start records the anchor card for range highlighting and highlights it
                // alone.
                pressGo = go;   
                pm.SetPokerColor(go, ispress);
            }

        }


        private void OnDragoverPoker(GameObject go)
        {
            if (!isPressPoker)
            {
                return;
            }
            
            // A newly entered card is highlighted only while the drag keeps its starting direction
            // (the x components share a sign, so their product is >= 0). CheckPokerColor then
            // recomputes the whole range anyway.
            if (pressGo != null && pressGo.name != go.name && curvector.x * startvector.x >= 0)  
            {
                PokerManager.instance.SetPokerColor(go, true);
            } 
            CheckPokerColor(go);
        }

        private void OnDragOutPoker(GameObject go)
        {
            if (!isPressPoker)
            {
                return;
            }
            
            // Leaving the pressed card fixes the drag direction. Leaving another card while moving
            // against that direction clears that card's highlight.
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

        private void OnDragPoker(GameObject go, Vector2 vector)
        {
            if (!isPressPoker)
            {
                return;
            }

            // Moves with zero x change are ignored. The first non-zero x delta also seeds
            // startvector.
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

            

            // Highlights the contiguous run between the pressed card and go, and clears every card
            // outside it. Pressing index 3 and dragging over index 7 colours 3 to 7. A go not in
            // the hand changes nothing.
            int index = pm.lMyPoker.IndexOf(pressGo);
            int index2 = pm.lMyPoker.IndexOf(go);
            if (index2 == -1)
            {
                return;
            }

            int min = (index2 <= index) ? index2 : index;
            int max = (index2 <= index) ? index : index2;
            for (int i = 0; i < pm.lMyPoker.Count; i++)
            {

                if (i < min || i > max)
                {
                    pm.SetPokerColor(pm.lMyPoker[i], false);
                }
                else
                {
                    pm.SetPokerColor(pm.lMyPoker[i], true);
                }
            }
        }


        /// <summary>
        /// Raises each card whose numeric name equals an id in msg to y 25, without lowering
        /// others, and sends the play-button notification once per match. A null or empty msg does
        /// nothing; a non-numeric id throws.
        /// </summary>
        public void UpdateClickPoker(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                PokerManager pm = PokerManager.instance;
                string[] poker = msg.Split(',');
                for (int i = 0; i < poker.Length; i++)
                {
                    for (int j = 0; j < pm.lMyPoker.Count; j++)
                    {
                        int topoker = Convert.ToInt32(poker[i]);
                        int p = Convert.ToInt32(pm.lMyPoker[j].name);

                        if (topoker == p)
                        {
                            PokerManager.instance.lMyPoker[j].transform.localPosition = new Vector3(pm.lMyPoker[j].transform.localPosition.x, 25, pm.lMyPoker[j].transform.localPosition.z);
                            GameFacade.Instance.SendNotification("DdzMenuMediatorsetbtnchupaialpha", true);
                            break;
                        }

                        
                    }
                }
            }
        }

        /// <summary>
        /// Asks GetNotifyCards for suggested ids from the card id and the current selection string.
        /// An empty result leaves the hand as it is. Otherwise every card is lowered first, and
        /// cards whose name equals a returned id, compared as strings, are raised to 25.
        /// </summary>
        void SetPokerUpByTips(string id)
        {
            PokerManager pm = PokerManager.instance;
            int cardid = int.Parse(id);
            string ids = string.Empty;
            string seltpokers = pm.GetSeltPokers();
            ids = DdzClient.TableWin.GetNotifyCards(cardid, seltpokers);
            if (!string.IsNullOrEmpty(ids))
            {
                ResetAllPokerPositionForSelf();
                string[] pokers = ids.Split(',');
                if (pm.lMyPoker != null && pm.lMyPoker.Count > 0)
                {
                    for (int i = 0; i < pokers.Length; i++)
                    {
                        string poker = pokers[i];
                        for (int j = 0; j < pm.lMyPoker.Count; j++)
                        {
                            string pname = ((GameObject)pm.lMyPoker[j]).name;
                            GameObject pgo = pm.lMyPoker[j];
                            if (poker == pname)
                            {
                                pgo.transform.localPosition = new Vector3(pgo.transform.localPosition.x, 25, pgo.transform.localPosition.z);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any card's name equals id as text; it scans the whole list without
        /// stopping early.
        /// </summary>
        bool GetIsSamePokerId(int id)
        {
            bool ts = false;
            if (PokerManager.instance.lMyPoker != null && PokerManager.instance.lMyPoker.Count > 0)
            {
                foreach (GameObject poker in PokerManager.instance.lMyPoker)
                {
                    if (((GameObject)poker).name == id.ToString())
                    {
                        ts = true;
                    }
                } 
            }
            return ts;
        }

        //重置自己的牌的位置为没有被按下的状态
        public void ResetAllPokerPositionForSelf()
        {
            PokerManager pm = PokerManager.instance;
            // An empty hand returns without any notification. Otherwise false is sent, since no
            // card stays raised.
            if (pm.lMyPoker != null && pm.lMyPoker.Count > 0)
            {
                foreach (GameObject go in pm.lMyPoker)
                {
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, go.transform.localPosition.z);
                    pm.SetPokerColor(go, false);
                } 

                GameFacade.Instance.SendNotification("DdzMenuMediatorsetbtnchupaialpha", false);

            }
        }

        public void ClearMyHandPoker()
        {
            if (PokerManager.instance.lMyPoker != null && PokerManager.instance.lMyPoker.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lMyPoker)
                {
                    // Object.Destroy takes effect at the end of the frame, but the list is cleared
                    // at once so later code no longer reaches the cards.
                    UnityEngine.Object.Destroy(go);
                }
                PokerManager.instance.lMyPoker.Clear();
            }
        }

        public void UpdateMypoker(string data)
        {
            if (this._view != null)
            {
                Main.instance.StartCoroutine(UpdateMypokers(data));
            }
        }

        private IEnumerator UpdateMypokers(string data)
        {
            if (this._view == null)
            {
                yield break;
            }

            PokerManager pm = PokerManager.instance;
            // Waits frame by frame while a deal is running, so this update does not reshape
            // lMyPoker under PlayPokerSelf.
            while (!pm.isSendOver && pm.isSendPoker)
            {
                yield return 0;
            }
            
            // The single string "0" means an empty hand.
            if (data.Length == 1 && data == "0")
            {
                ClearMyHandPoker();
            }
            else
            {
                if (this._view == null)
                {
                    yield break;
                }

                try
                {

                    

                    // lAddPokers collects the ids that are new in this update, for the insert
                    // animation.
                    pm.lAddPokers.Clear();
                    #region
                    string[] id = data.Split(',');
                    id = arrSort(id);

                    
                    //抓牌如果有更新，要先销毁牌桌上已经不存在的牌
                    for (int i = 0; i < pm.lMyPoker.Count; i++)
                    {
                        string pokerid = ((GameObject)pm.lMyPoker[i]).name;
                        int cardid = int.Parse(pokerid);
                        int nsame = pm.GetCardPosi(id, cardid);
                        if (nsame < 0)
                        {
                            // DestroyImmediate removes the object at once, unlike the deferred
                            // Destroy used in the deal.
                            GameObject.DestroyImmediate(pm.lMyPoker[i]);
                            pm.lMyPoker.RemoveAt(i);
                            i--;
                        }
                    }

                    for (int i = 0; i < id.Length; i++)
                    {
                        int cardid = int.Parse(id[i]);
                        // Ids below 1 are skipped; unlike the deal, there is no upper bound here.
                        if (cardid < 1)
                            continue;

                        int exits = 0;
                        for (int j = 0; j < pm.lMyPoker.Count; j++)
                        {
                            int nid = int.Parse(pm.lMyPoker[j].name);
                            if (nid == cardid)
                            {
                                exits = 1;
                                break;
                            }
                        }

                        if (exits == 0)
                        {
                            pm.lAddPokers.Add(cardid.ToString());
                            pm.lMyPoker.Insert(Math.Min(i, pm.lMyPoker.Count), pm.CreatePokerById(cardid, _pokerpar.transform, _pokernomal));
                        }

                    }

                    float offsetOfPoker = pm.UpdateCellwidthByPokercount(pm.lMyPoker.Count);
                    for (int i = 0; i < pm.lMyPoker.Count; i++)
                    {
                        GameObject go = pm.lMyPoker[i];
                        pm.SetPokerDepth(go, i * 2 + 1);

                        // Replaces any earlier tween so that only one TweenPosition drives the
                        // card.
                        if (go.GetComponent<TweenPosition>() != null)
                        {
                            GameObject.Destroy(go.GetComponent<TweenPosition>());
                        }
                        TweenPosition tp = go.AddComponent<TweenPosition>();

                        float tweenoffset = 10;
                        // The start offset is 10 units, or 0.5 with more than 17 cards. Cards at i
                        // <= Count/2 start left of their target and the rest start right, so the
                        // row closes inward over 0.3 s. With 20 cards, indexes 0 to 10 start 0.5
                        // to the left.
                        if (pm.lMyPoker.Count > 17)
                        {
                            tweenoffset = 0.5f;
                        }
                        if (i <= pm.lMyPoker.Count / 2)
                        {
                            tp.from = new Vector3(offsetOfPoker * i - offsetOfPoker * id.Length / 2 + offsetOfPoker / 2 - tweenoffset, 0, 0);
                        }
                        else
                        {
                            tp.from = new Vector3(offsetOfPoker * i - offsetOfPoker * id.Length / 2 + offsetOfPoker / 2 + tweenoffset, 0, 0);
                        }
                        tp.to = new Vector3(offsetOfPoker * i - offsetOfPoker * id.Length / 2 + offsetOfPoker / 2, 0, 0);
                        tp.duration = 0.3f;

                        pm.SetPokerColor(go, false);

                        pm.ShowDizhuPokerIcon(0, id, i, go);

                        UIEventListener.Get(go).onDragOver = null;
                        UIEventListener.Get(go).onPress = null;
                        UIEventListener.Get(go).onDragOut = null;
                        UIEventListener.Get(go).onDrag = null;
                        UIEventListener.Get(go).onPress += Onpress;
                        UIEventListener.Get(go).onDragOver += OnDragoverPoker;
                        UIEventListener.Get(go).onDragOut += OnDragOutPoker;
                        UIEventListener.Get(go).onDrag += OnDragPoker;
                    }


                    // Exactly three new cards trigger the lift animation; any other count only
                    // slides.
                    if (pm.lAddPokers.Count == 3)
                    {
                        Main.instance.StartCoroutine(PlayInsertPokerAnmition());
                    }

                    #endregion

                }
                catch
                {

                }
                
                yield break;
            }

        }

        private IEnumerator PlayInsertPokerAnmition()
        {
            PokerManager pm = PokerManager.instance;
            if (pm.lAddPokers == null && pm.lAddPokers.Count == 0)
                yield break;

            // The 0.3 s wait matches the slide tween, so new cards lift only after the row
            // settles.
            yield return new WaitForSeconds(0.3f);

            try
            {
                for (int c = 0; c < pm.lAddPokers.Count; c++)
                {
                    for (int i = 0; i < pm.lMyPoker.Count; i++)
                    {
                        if (pm.lMyPoker[i].name == pm.lAddPokers[c])
                        {
                            // New cards go to y 50, above the 25 used for selection, so the next
                            // pass can find them by height.
                            pm.lMyPoker[i].transform.localPosition = new Vector3(pm.lMyPoker[i].transform.localPosition.x, 50, pm.lMyPoker[i].transform.localPosition.z);
                        }
                    }
                }
            }
            catch
            {
                
            }

            yield return new WaitForSeconds(0.5f);


            try
            {
                if (pm.lAddPokers != null && pm.lAddPokers.Count > 0)
                {
                    for (int i = 0; i < pm.lMyPoker.Count; i++)
                    {
                        // Only cards at exactly y 50 are tweened down over 0.5 s, so cards the
                        // player raised to 25 stay where they are.
                        if (pm.lMyPoker[i].transform.localPosition.y == 50)
                        {
                            TweenPosition.Begin(pm.lMyPoker[i], 0.5f, new Vector3(pm.lMyPoker[i].transform.localPosition.x, 0, pm.lMyPoker[i].transform.localPosition.z));
                        }
                    }
                }


                pm.lAddPokers.Clear();

            }
            catch
            {
            	
            }
            

        }
	}
}
