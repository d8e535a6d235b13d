/*
 * Draws the shared table area: the cards each of three seats has just played, the three dipai
 * cards with their flip animation, and bomb, rocket and feiji effects. Seat 0 maps to
 * anchorbtm/mysend, seat 1 to anchorrt/card/gird and seat 2 to anchorlt/card/gird. Each seat's
 * played card objects go into a matching PokerManager list so the Clear methods can destroy them.
 * Timed sequences run as coroutines started on Main.instance, and most of their steps sit in
 * try/catch blocks that discard the exception. DdzDeskProxy.IsShowDipai is set false when the
 * face-down dipai is shown and true once the faces are visible.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameHall;

namespace DdzBar
{
    public class DdzPokerView : ViewBase
    {
        private Transform _anchorlt;
        private Transform _anchorrt;
        private Transform _anchorbtm;
        private Transform _anchorTop;

        private DdzDeskProxy ddzproxy;

        //牌间隔
        private float offsetOfPoker = 0;
        public System.Action<int> refreshPokerNum;

        public event System.Action showDipaiFinish;

        /// <summary>
        /// _zhadanpar and _roketPar hold one parent per seat (0 anchorbtm, 1 anchorrt, 2 anchorlt).
        /// The single _zhadan and _roket objects are moved under the chosen one each time they
        /// play.
        /// </summary>
        private GameObject[] _zhadanpar;
        private GameObject _zhadan;
        private GameObject[] _roketPar;
        private GameObject _roket;
        private GameObject _feiji;

        /// <summary>
        /// _dipaiLarge is the animated group whose three children flip to show faces. _dipaireal is
        /// the small static dipai shown after the flip, with _dipaicardreal holding its three
        /// sprites.
        /// </summary>
        private GameObject _dipaiLarge;
        private GameObject[] _dipaicard;
        private GameObject _dipaireal;
        private GameObject[] _dipaicardreal;

        /// <summary>
        /// Template handed to PokerManager.CreatePokerById for every card made in this view; the
        /// template itself is kept inactive.
        /// </summary>
        private GameObject _pokernomal;

        public DdzPokerView(GameHall.UIAsset asset)
            : base(asset)
        {
            // The proxy is fetched once here; this view only writes its IsShowDipai flag.
            this.ddzproxy = GameFacade.Instance.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;
            // Each array has one slot per seat or per dipai card, filled by InitView.
            this._zhadanpar = new GameObject[3];
            this._roketPar = new GameObject[3];
            this._dipaicard = new GameObject[3];
            this._dipaicardreal = new GameObject[3];
        }

        protected override void InitView()
        {
            base.InitView();

            UIRoot root = _view.GetComponent<UIRoot>();
            // Sets manualHeight to 1136 × height / width, so manualHeight/1136 equals the screen's
            // height/width; a 1920×1080 screen gives 1136 / 1920 × 1080 = 639.
            root.manualHeight = (int)(1136f / Screen.width * Screen.height);

            this._anchorlt = _view.transform.Find("anchorlt");
            this._anchorrt = _view.transform.Find("anchorrt");
            this._anchorbtm = _view.transform.Find("anchorbtm");
            this._anchorTop = _view.transform.Find("anchortop");
            // Both dipai groups start hidden and appear only through ShowDipai, UpdateDipai,
            // UpdateDipaiWithOutAnmition or SetTopDiPaiActive.
            this._dipaiLarge = _anchorTop.Find("dipailarge").gameObject;
            _dipaiLarge.SetActive(false);
            this._dipaireal = _anchorTop.Find("dipai").gameObject;
            _dipaireal.SetActive(false);
            _dipaicardreal[0] = _dipaireal.transform.Find("0").gameObject;
            _dipaicardreal[1] = _dipaireal.transform.Find("1").gameObject;
            _dipaicardreal[2] = _dipaireal.transform.Find("2").gameObject;
            _dipaicard[0] = _dipaiLarge.transform.Find("0").gameObject;
            _dipaicard[1] = _dipaiLarge.transform.Find("1").gameObject;
            _dipaicard[2] = _dipaiLarge.transform.Find("2").gameObject;
            this._zhadanpar[0] = this._anchorbtm.Find("zhadanAnmition").gameObject;
            this._zhadanpar[1] = this._anchorrt.Find("zhadanAnmition").gameObject;
            this._zhadanpar[2] = this._anchorlt.Find("zhadanAnmition").gameObject;
            // The bomb object is looked up at the view root and hidden; WaitZhadanfinish reparents
            // it under a seat slot when it plays.
            this._zhadan = this._view.transform.Find("zhadan").gameObject;
            this._zhadan.SetActive(false);

            this._roketPar[0] = this._anchorbtm.Find("huojianAnmition").gameObject;
            this._roketPar[1] = this._anchorrt.Find("huojianAnmition").gameObject;
            this._roketPar[2] = this._anchorlt.Find("huojianAnmition").gameObject;
            this._roket = this._view.transform.Find("huojian").gameObject;
            this._feiji = this._view.transform.Find("feiji").gameObject;
            _pokernomal = _view.transform.Find("poker/cardnomal").gameObject;
            _pokernomal.SetActive(false);
        }

        /// <summary>
        /// Resets the large dipai to its face-down start: origin position, unit scale, full alpha,
        /// card textures on, card faces off, each card at 0.75 scale. It also hides the static
        /// dipai, sets the "dipai" animation to time 0 and marks IsShowDipai false. These steps
        /// undo the state ChangePokerimage and PlayeChangeCard leave behind, so the reveal can run
        /// again.
        /// </summary>
        public void ShowDipai()
        {
            try
            {
                this._dipaiLarge.SetActive(true);
                _dipaiLarge.transform.localPosition = Vector3.zero;
                _dipaiLarge.transform.localScale = Vector3.one;
                _dipaireal.SetActive(false);
                _dipaiLarge.GetComponent<UIPanel>().alpha = 1f;
                for (int i = 0; i < 3; i++)
                {
                    _dipaicard[i].GetComponent<UITexture>().enabled = true;
                    _dipaicard[i].transform.Find("cardnomal").gameObject.SetActive(false);
                    _dipaicard[i].transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                }
                Main.instance.AnimationSample(_dipaiLarge.GetComponent<Animation>(), "dipai", 0);
                this.ddzproxy.IsShowDipai = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the animated reveal for the three dipai ids in str, which needs at least three
        /// entries. PokerManager.sDipai is refilled with them first.
        /// </summary>
        public void UpdateDipai(string[] str)
        {
            // sDipai is cleared before refilling so it never keeps ids from an earlier round.
            PokerManager.instance.sDipai.Clear();
            for (int i = 0; i < 3; i++)
            {
                if (String.IsNullOrEmpty(str[i]))
                {
                    // The first null or empty id ends the call. sDipai then holds only the ids
                    // before it, and no animation starts.
                    return;
                }
                PokerManager.instance.sDipai.Add(str[i]);
            }
            this._dipaiLarge.SetActive(true);
            this._dipaiLarge.GetComponent<Animation>().GetComponent<Animation>().Play("dipai");//播放底牌动画
            if (this._view != null)
            {
                // The flip is timed by a coroutine on Main.instance. It is started only while the
                // view object exists, because it reads the card children.
                Main.instance.StartCoroutine(PlayeChangeCard(str));
            }
        }

        /// <summary>
        /// Swaps card faces in one at a time while "dipai" plays: card 0 at about 0.167 s, card 1
        /// at about 0.25 s and card 2 at about 0.333 s. It then waits 0.783 s more, so the static
        /// dipai appears about 1.117 s after the start.
        /// </summary>
        IEnumerator PlayeChangeCard(string[] str)
        {
            yield return new WaitForSeconds(1.0f / 6);

            ChangePokerimage(str, 0);
            yield return new WaitForSeconds(1.0f / 12);
            ChangePokerimage(str, 1);
            yield return new WaitForSeconds(1.0f / 12);
            ChangePokerimage(str, 2);

            yield return new WaitForSeconds(0.78333336f);

            try
            {
                for (int i = 0; i < 3; i++)
                {
                    // The static sprites use "s" followed by the raw id string, e.g. "s17" for id
                    // "17", unlike the large cards, which look up point and suit sprites through
                    // PokerManager.
                    this._dipaicardreal[i].GetComponent<UISprite>().spriteName = "s" + str[i];
                    this._dipaicardreal[i].GetComponent<UISprite>().MakePixelPerfect();
                }
                // The static dipai replaces the large one, the proxy flag goes true and
                // showDipaiFinish fires; an exception anywhere in this block skips the rest
                // silently.
                this._dipaireal.SetActive(true);
                this._dipaiLarge.SetActive(false);
                this.ddzproxy.IsShowDipai = true;
                if (this.showDipaiFinish != null)
                {
                    this.showDipaiFinish();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns large card index face up. The UITexture is hidden and the cardnomal child shown,
        /// with number and suit sprites and colour chosen by PokerManager from the parsed id.
        /// Int32.Parse throws on a non-numeric id, which ends the coroutine.
        /// </summary>
        void ChangePokerimage(string[] str, int index)
        {
            if (this._view != null)
            {
                PokerManager pm = PokerManager.instance;
                int id = System.Int32.Parse(str[index]);
                _dipaicard[index].GetComponent<UITexture>().enabled = false;
                _dipaicard[index].transform.Find("cardnomal").gameObject.SetActive(true);
                _dipaicard[index].transform.Find("cardnomal/num").GetComponent<UISprite>().spriteName = pm.GetPokerPoint(id);
                _dipaicard[index].transform.Find("cardnomal/type").GetComponent<UISprite>().spriteName = pm.GetPokerType(id);
                pm.SetPokerPointColor(_dipaicard[index].transform.Find("cardnomal").gameObject, id);
                // MakePixelPerfect resizes each sprite to its new sprite's native size after the
                // name change.
                _dipaicard[index].transform.Find("cardnomal/num").GetComponent<UISprite>().MakePixelPerfect();
                _dipaicard[index].transform.Find("cardnomal/type").GetComponent<UISprite>().MakePixelPerfect();
            }
        }

        /// <summary>
        /// Shows the final dipai state at once, with no animation, for the three ids in str. Unlike
        /// UpdateDipai it leaves PokerManager.sDipai untouched and does not raise showDipaiFinish.
        /// </summary>
        public void UpdateDipaiWithOutAnmition(string[] str)
        {
            this._dipaireal.SetActive(true);
            this._dipaiLarge.GetComponent<Animation>().GetComponent<Animation>().Stop("dipai");
            this._dipaiLarge.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                this._dipaicardreal[i].GetComponent<UISprite>().spriteName = "s" + str[i];
                this._dipaicardreal[i].GetComponent<UISprite>().MakePixelPerfect();
            }
            ddzproxy.IsShowDipai = true;
        }

        /// <summary>
        /// 显示出牌数据
        /// </summary>
        /// <param name="pinfo">出牌数据</param>
        public void ShowCard(PokerInfo pinfo)
        {
            // Start point for the seat's played-card group: the same positions the Clear methods
            // reset each parent to, and the origin for any other seat.
            Vector3 sendInitPoint = Vector3.zero;
            if (pinfo.Nsite == 0)
            {
                sendInitPoint = new Vector3(0, -180, 0f);
            }
            else if (pinfo.Nsite == 1)
            {
                sendInitPoint = new Vector3(-106, -152, 0f);
            }
            else if (pinfo.Nsite == 2)
            {
                sendInitPoint = new Vector3(113, -152, 0f);
            }
            // For an Nsite other than 0, 1 or 2 this returns null, and the next line throws
            // NullReferenceException.
            Transform par = GetPokerSendParent(pinfo.Nsite);
            par.GetComponent<UIWidget>().alpha = 1;
            par.transform.localPosition = sendInitPoint;
            ShowSendCard(par, pinfo.Nsite, pinfo.Data,pinfo.Hvalue);
        }

        /// <summary>
        /// Looks the seat's parent up by path on each call; any other seat gives null.
        /// </summary>
        Transform GetPokerSendParent(int nsite)
        {
            if (nsite == 0)
            {
                return _anchorbtm.Find("mysend").transform;
            }
            else if (nsite == 1)
            {
                return _anchorrt.Find("card/gird").transform;
            }
            else if (nsite == 2)
            {
                return _anchorlt.Find("card/gird").transform;
            }
            return null;
        }
        //牌的结束点
        Vector3 GetEndPoint(int nsite)
        {
            // Where the played cards come to rest after the tween. These positions match those
            // ShowLastCardByData places cards at directly; other seats end at the origin.
            Vector3 end = Vector3.zero;
            if (nsite == 0)
            {
                end = new Vector3(0, 5, 0f);
            }
            else if (nsite == 1)
            {
                end = new Vector3(-223, -174, 0f);
            }
            else if (nsite == 2)
            {
                end = new Vector3(228, -174, 0f);
            }
            return end;
        }

        /// <summary>
        /// Returns the PokerManager list that records seat site's played cards; any other seat
        /// returns null.
        /// </summary>
        List<GameObject> GetCurParentPokerList(int site)
        {
            PokerManager pm = PokerManager.instance;
            if (site == 0)
            {
                return pm.lpokerMySend;
            }
            else if (site == 1)
            {
                return pm.lpokerp1send;
            }
            else if (site == 2)
            {
                return pm.lpokerp2send;
            }
            return null;
        }

        /// <summary>
        /// Builds the seat's played cards under par and starts their fly-in. Card depth starts at
        /// 50 for seat 0, 100 for seat 1 and 0 otherwise, and rises by one per card so later cards
        /// draw on top.
        /// </summary>
        void ShowSendCard(Transform par, int nsite, string data, int hval)
        {
            PokerManager pm = PokerManager.instance;
            List<GameObject> list = GetCurParentPokerList(nsite);
            int depth = 50;
            if (nsite == 0)
            {
                depth = 50;
            }
            else if (nsite == 1)
            {
                depth = 100;
            }
            else
            {
                depth = 0;
            }
            // With null or empty data nothing is created and no tween starts; par stays at its
            // start point at full alpha.
            if (!String.IsNullOrEmpty(data))
            {
                CreatePokersForPlayer(par, nsite, data, pm, list, depth);
                // repositionNow makes the NGUI UIGrid lay out the new children on its next update.
                par.GetComponent<UIGrid>().repositionNow = true;
                Main.instance.StartCoroutine(TweenPoker(par.gameObject, nsite, hval));
            }
        }

        /// <summary>
        /// Only the part of data before the first ';' is used, split on ','; ids outside 1–54 are
        /// skipped. For example "3,60,17;x" makes cards 3 and 17 at depths depth+0 and depth+2.
        /// Convert.ToInt32 throws on a non-numeric entry, and nothing here catches it.
        /// </summary>
        void CreatePokersForPlayer(Transform par, int nsite, string data, PokerManager pm, List<GameObject> list, int depth)
        {
            string[] str = data.Split(new char[] { ';' });
            string[] indexstr = str[0].Split(new char[] { ',' });
            for (int i = 0; i < indexstr.Length; i++)
            {
                int id = Convert.ToInt32(indexstr[i]);
                if (id > 0 && id < 55)
                {
                    GameObject poker = pm.CreatePokerById(id, par,_pokernomal);
                    poker.SetActive(true);
                    // Collider off means the played cards cannot be clicked.
                    poker.GetComponent<Collider>().enabled = false;
                    pm.SetPokerDepth(poker, depth + i);
                    pm.ShowDizhuPokerIcon(nsite, indexstr, i, poker);
                    list.Add(poker);
                }
            }
        }

        /// <summary>
        /// Moves the group from scale zero to 0.65 at the seat's end point over 0.2 s, then plays
        /// the end effect. Each step has its own try/catch because C# does not allow yield return
        /// inside a try block that has a catch clause.
        /// </summary>
        IEnumerator TweenPoker(GameObject go, int nsite, int hval)
        {
            Vector3 end = GetEndPoint(nsite);
            try
            {
                go.transform.localScale = Vector3.zero;
            }
            catch (Exception) { }
            yield return new WaitForSeconds(0.01f);
            try
            {
                TweenPosition.Begin(go, 0.2f, end);
                TweenScale.Begin(go, 0.2f, new Vector3(0.65f, 0.65f, 0.65f));
            }
            catch (Exception) { }
            yield return new WaitForSeconds(0.2f);
            try
            {
                PlaySendPokerEndEffect(go, nsite, hval);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Length of the last "send" clip. WaitZhadanfinish waits this long before a bomb or rocket
        /// appears, and it is 0 until a card has been played.
        /// </summary>
        float sendLendlength;
        void PlaySendPokerEndEffect(GameObject go, int nsite, int hval)
        {
            try
            {
                go.GetComponent<Animation>().Play("send");
                sendLendlength = go.GetComponent<Animation>().clip.length;
                // hval 11 or 12 starts the bomb or rocket effect for the seat, and hval 7 or 8
                // starts the feiji effect; other values play only the "send" clip.
                if (hval > 10 && hval < 13)
                {
                    Main.instance.StartCoroutine(WaitZhadanfinish(nsite, hval));
                }
                if (hval > 6 && hval < 9)
                {
                    PlayFeijiAnmition();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes one seat's played cards; seats other than 0, 1 and 2 are ignored.
        /// </summary>
        public void ClearPokerBySite(int site)
        {
            switch (site)
            {
                case 0:
                    ClearMySendPoker();
                    break;
                case 1:
                    Clearp1SendPoker();
                    break;
                case 2:
                    Clearp2SendPoker();
                    break;
            }
        }

        /// <summary>
        /// Destroys each recorded card immediately and empties the list, so the next ShowCard
        /// starts with an empty group.
        /// </summary>
        public void ClearMySendPoker()
        {
            if (PokerManager.instance.lpokerMySend != null && PokerManager.instance.lpokerMySend.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lpokerMySend)
                {
                    GameObject.DestroyImmediate(go);
                }
                PokerManager.instance.lpokerMySend.Clear();
            }
            // The parent goes back to the same start point ShowCard uses, even when there were no
            // cards to remove.
            _anchorbtm.Find("mysend").localPosition = new Vector3(0, -180, 0);
        }

        public void Clearp1SendPoker()
        {
            if (PokerManager.instance.lpokerp1send != null && PokerManager.instance.lpokerp1send.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lpokerp1send)
                {
                    GameObject.DestroyImmediate(go);
                }
                PokerManager.instance.lpokerp1send.Clear();
            }
            _anchorrt.Find("card/gird").localPosition = new Vector3(-106, -152, 0);
        }

        public void Clearp2SendPoker()
        {
            if (PokerManager.instance.lpokerp2send != null && PokerManager.instance.lpokerp2send.Count > 0)
            {
                foreach (GameObject go in PokerManager.instance.lpokerp2send)
                {
                    GameObject.DestroyImmediate(go);
                }
                PokerManager.instance.lpokerp2send.Clear();
            }
            _anchorlt.Find("card/gird").localPosition = new Vector3(113, -152, 0);
        }

        public void ClearDipai()
        {
            this._dipaiLarge.SetActive(false);
            this._dipaireal.SetActive(false);
        }

        /// <summary>
        /// Restores played cards for all seats from one string: segment i goes to seat i. For
        /// example "5,6;;9" gives seat 0 cards 5 and 6, seat 1 nothing and seat 2 card 9.
        /// </summary>
        public void ShowLastCards(string cmd)
        {
            if (!String.IsNullOrEmpty(cmd))
            {
                string[] allstr = cmd.Split(new char[] { ';' });
                for (int i = 0; i < allstr.Length; i++)
                {
                    ShowLastCardByData(i, allstr[i]);
                }
            }
        }

        /// <summary>
        /// Places a seat's cards directly at their resting point and 0.75 scale, with no fly-in. A
        /// segment index past 2 keeps the mysend parent and list without moving the parent.
        /// </summary>
        void ShowLastCardByData(int site, string data)
        {
            Transform par = _anchorbtm.Find("mysend").transform;
            List<GameObject> list = PokerManager.instance.lpokerMySend;
            switch (site)
            {
                case 0:
                    par = _anchorbtm.Find("mysend").transform;
                    par.transform.localPosition = new Vector3(0, 5, 0f);
                    list = PokerManager.instance.lpokerMySend;
                    break;
                case 1:
                    par = _anchorrt.Find("card/gird").transform;
                    par.transform.localPosition = new Vector3(-223, -174, 0f);
                    list = PokerManager.instance.lpokerp1send;
                    break;
                case 2:
                    par = _anchorlt.Find("card/gird").transform;
                    par.transform.localPosition = new Vector3(228, -174, 0f);
                    list = PokerManager.instance.lpokerp2send;
                    break;
            }
            par.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            CreateLastCard(par, site, list, data);
        }

        /// <summary>
        /// Depth rises by two per card plus 5; for seat 1 the third card (i = 2) gets 100 + 4 + 5 =
        /// 109. The "icon" child is hidden on each card before ShowDizhuPokerIcon is applied.
        /// </summary>
        void CreateLastCard(Transform par, int site, List<GameObject> list, string data)
        {
            int depth = 50;
            if (site == 0)
            {
                depth = 50;
            }
            else if (site == 1)
            {
                depth = 100;
            }
            else
            {
                depth = 0;
            }

            if (!String.IsNullOrEmpty(data))
            {
                string[] allStr = data.Split(new char[] { ';' });
                string[] str = allStr[0].Split(new char[] { ',' });
                for (int i = 0; i < str.Length; i++)
                {
                    int id = Convert.ToInt32(str[i]);
                    if (id > 0 && id < 55)
                    {
                        GameObject poker = PokerManager.instance.CreatePokerById(id, par, _pokernomal);
					    poker.transform.Find("icon").gameObject.SetActive(false);
                        poker.GetComponent<Collider>().enabled = false;
                        PokerManager.instance.SetPokerDepth(poker, depth + i * 2+5);
                        PokerManager.instance.ShowDizhuPokerIcon(site, str, i, poker);
                        list.Add(poker);
                    }
                }
            }
            // The grid is laid out again even when data was empty.
            par.GetComponent<UIGrid>().repositionNow = true;
        }

        public void SetTopDiPaiActive(bool active)
        {
            this._dipaireal.SetActive(active);
        }

        /// <summary>
        /// Runs the bomb or rocket effect at aninfo.Nsite; Ntype 11 selects the bomb and 12 the
        /// rocket.
        /// </summary>
        public void PlayZhaDanAnimition(AnmitionInfo aninfo)
        {
            Main.instance.StartCoroutine(WaitZhadanfinish(aninfo.Nsite, aninfo.Ntype));
        }

        /// <summary>
        /// Hides both effects and waits out the last "send" clip. It then attaches the chosen
        /// effect under the seat's slot, shakes the UI camera, and hides both again once the
        /// Animator's current state has played through. Any other type shows nothing, and a site
        /// outside 0–2 throws inside the try and is discarded.
        /// </summary>
        IEnumerator WaitZhadanfinish(int site, int type)
        {
            try
            {
                this._zhadan.SetActive(false);
                this._roket.SetActive(false);
            }
            catch (Exception)
            {
            }
            yield return new WaitForSeconds(sendLendlength);
            float len = 0f;
            GameObject go = _zhadan;
            try
            {
                if (type == 11)
                {
                    this._zhadan.transform.parent = _zhadanpar[site].transform;
                    this._zhadan.transform.localPosition = Vector3.zero;
                    this._zhadan.transform.localScale = Vector3.one;
                    this._zhadan.SetActive(true);
                    go = _zhadan;
                    GameCamera.Instance.PlayUiCameraShake();
                }
                else if (type == 12)
                {
                    this._roket.transform.parent = _roketPar[site].transform;
                    this._roket.transform.localPosition = Vector3.zero;
                    this._roket.SetActive(true);
                    go = _roket;
                    GameCamera.Instance.PlayUiCameraShake();
                }
            }
            catch
            {
            }
            // One frame lets the newly activated Animator enter its state before its length is
            // read; if the read fails, len stays 0 and the effect is hidden next frame.
            yield return 0;
            try
            {
                len = go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            }
            catch
            {
            }
            yield return new WaitForSeconds(len);
            try
            {
                this._zhadan.SetActive(false);
                this._roket.SetActive(false);
            }
            catch
            {
            }
        }

        public void PlayFeijiAnmition()
        {
            Main.instance.StartCoroutine(FeijiFinish());
        }

        /// <summary>
        /// Turning the feiji object off and on again restarts its animation when it is already
        /// showing. After a frame the current state's length is read, and the object is hidden once
        /// that time has passed.
        /// </summary>
        IEnumerator FeijiFinish()
        {
            float len = 0f;
            try
            {
                this._feiji.SetActive(false);
                this._feiji.SetActive(true);
            }
            catch
            {
            }
            yield return 0;
            try
            {
                len = _feiji.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            }
            catch
            {
            }
            yield return new WaitForSeconds(len);
            try
            {
                this._feiji.SetActive(false);
            }
            catch
            {
            }
        }
    }
}
