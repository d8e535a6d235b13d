/*
 * Drives the table display of played cards, the three dipai cards and the effect animations for
 * three seats: index 0 under anchorbtm, 1 under anchorrt and 2 under anchorlt. InitView looks up
 * every child object once, and the other methods rely on those fields, so it must run first. Card
 * objects are created through PokerManager.instance and kept in its per-seat lists, which the
 * Clear methods destroy and empty. Dipai state goes to the JzdDeskProxy through IsShowDipai. Timed
 * sequences run as coroutines on Main.instance, and the send animation's length reaches the effect
 * coroutine through the shared sendLendlength field.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GameHall;
using UnityEngine;
using DdzBar;

namespace JzdBar
{
    public class JzdPokerView : ViewBase
    {
        private Transform _anchorlt;
        private Transform _anchorrt;
        private Transform _anchorbtm;
        private Transform _anchorTop;

        /// <summary>
        /// Retrieved by name in the constructor. It is set IsShowDipai false when the dipai are
        /// reset, and true once the face-up small set is visible.
        /// </summary>
        private JzdDeskProxy ddzproxy;

        private float offsetOfPoker;
        public Action<int> refreshPokerNum;

        private GameObject[] _zhadanpar;
        private GameObject _zhadan;
        private GameObject[] _roketPar;
        private GameObject _roket;
        private GameObject _feiji;
        private GameObject _dipaiLarge;
        private GameObject[] _dipaicard;
        private GameObject _dipaireal;
        private GameObject[] _dipaicardreal;
        private GameObject _pokernomal;
        /// <summary>
        /// Seat-indexed like _zhadanpar and _roketPar. Each entry is the same transform
        /// GetPokerSendParent finds for that seat, and it plays that seat's card animations.
        /// </summary>
        private Transform[] pokergird;

        public JzdPokerView(UIAsset asset) : base(asset)
        {
            ddzproxy = GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;
            // Every array has three slots: seat-indexed for the effect parents and pokergird,
            // card-indexed for the two dipai sets.
            _zhadanpar = new GameObject[3];
            _roketPar = new GameObject[3];
            _dipaicard = new GameObject[3];
            _dipaicardreal = new GameObject[3];
            pokergird = new Transform[3];
        }

        public event Action showDipaiFinish;

        protected override void InitView()
        {
            base.InitView();
            UIRoot root = _view.GetComponent<UIRoot>();
            // Scales the reference height with the screen's aspect ratio against a width of 1136;
            // a 1920x1080 screen gives 1136 / 1920 * 1080 = 639.
            root.manualHeight = (int)(1136f / Screen.width * Screen.height);

            // Every path looked up below must exist in the prefab, because Find returns null for a
            // missing child and reading .gameObject from it throws.
            _anchorlt = _view.transform.Find("anchorlt");
            _anchorrt = _view.transform.Find("anchorrt");
            _anchorbtm = _view.transform.Find("anchorbtm");
            _anchorTop = _view.transform.Find("anchortop");
            _dipaiLarge = _anchorTop.Find("dipailarge").gameObject;
            _dipaiLarge.SetActive(false);
            _dipaireal = _anchorTop.Find("dipai").gameObject;
            _dipaireal.SetActive(false);

            _dipaicardreal[0] = _dipaireal.transform.Find("0").gameObject;
            _dipaicardreal[1] = _dipaireal.transform.Find("1").gameObject;
            _dipaicardreal[2] = _dipaireal.transform.Find("2").gameObject;

            _dipaicard[0] = _dipaiLarge.transform.Find("0").gameObject;
            _dipaicard[1] = _dipaiLarge.transform.Find("1").gameObject;
            _dipaicard[2] = _dipaiLarge.transform.Find("2").gameObject;

            _zhadanpar[0] = _anchorbtm.Find("zhadanAnmition").gameObject;
            _zhadanpar[1] = _anchorrt.Find("zhadanAnmition").gameObject;
            _zhadanpar[2] = _anchorlt.Find("zhadanAnmition").gameObject;

            _zhadan = _view.transform.Find("zhadan").gameObject;
            _zhadan.SetActive(false);

            _roketPar[0] = _anchorbtm.Find("huojianAnmition").gameObject;
            _roketPar[1] = _anchorrt.Find("huojianAnmition").gameObject;
            _roketPar[2] = _anchorlt.Find("huojianAnmition").gameObject;

            _roket = _view.transform.Find("huojian").gameObject;
            _feiji = _view.transform.Find("feiji").gameObject;

            _pokernomal = _view.transform.Find("poker/cardnomal").gameObject;
            _pokernomal.SetActive(false);

            pokergird[0] = _anchorbtm.Find("mysend");
            pokergird[1] = _anchorrt.Find("card/gird");
            pokergird[2] = _anchorlt.Find("card/gird");

        }


        public void ShowDipai()
        {
            try
            {
                // Returns the large dipai group to its starting pose: full opacity, and every card
                // showing its UITexture with the cardnomal face hidden at 0.75 scale. The "dipai"
                // animation is sampled at time 0, so its first frame shows without playing.
                _dipaiLarge.SetActive(true);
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
                Main.instance.AnimationSample(_dipaiLarge.GetComponent<Animation>(), "dipai", 0f);
                ddzproxy.IsShowDipai = false;
            }
            catch { }
        }

        public void UpdateDipai(string[] str)
        {
            PokerManager pmgr = PokerManager.instance;
            // sDipai is rebuilt from scratch. An empty or null value among the first three stops
            // the method here, keeping only the earlier values and animating nothing; for ["5",
            // "", "9"], sDipai ends as ["5"]. The array needs at least three entries.
            pmgr.sDipai.Clear();
            for (int i = 0; i < 3; i++)
            {
                if (string.IsNullOrEmpty(str[i]))
                {
                    return;
                }
                pmgr.sDipai.Add(str[i]);
            }
            _dipaiLarge.SetActive(true);
            _dipaiLarge.GetComponent<Animation>().GetComponent<Animation>().Play("dipai");

            // The coroutine is skipped once the view's root is gone, but the animation above has
            // already started.
            if (_view != null)
                Main.instance.StartCoroutine(PlayeChangeCard(str));
        }

        IEnumerator PlayeChangeCard(string[] str)
        {
            // Turns the cards face up one at a time: card 0 after about 0.167 s, then cards 1 and
            // 2 about 0.083 s apart. After a further 0.783 s (about 1.117 s in all) it swaps to
            // the small set.
            yield return new WaitForSeconds(0.1666666666666f);

            ChangePokerimage(str, 0);
            yield return new WaitForSeconds(0.08333333333f);
            ChangePokerimage(str, 1);
            yield return new WaitForSeconds(0.08333333333f);
            ChangePokerimage(str, 2);
            yield return new WaitForSeconds(0.78333336f);
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    // Small-set sprites are named "s" plus the raw value, so "17" selects sprite
                    // "s17".
                    _dipaicardreal[i].GetComponent<UISprite>().spriteName = "s" + str[i];
                    _dipaicardreal[i].GetComponent<UISprite>().MakePixelPerfect();
                }
                _dipaireal.SetActive(true);
                _dipaiLarge.SetActive(false);
                ddzproxy.IsShowDipai = true;
                if (showDipaiFinish != null)
                {
                    // The mediator turns this callback into a notification for the menu mediator.
                    showDipaiFinish();
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Runs from the coroutine, so it rechecks _view in case the view was destroyed during the
        /// wait. int.Parse throws FormatException on a non-numeric value. The num sprite, type
        /// sprite and colour all come from PokerManager for the parsed value.
        /// </summary>
        private void ChangePokerimage(string[] str, int index)
        {
            if (_view != null)
            {
                PokerManager pmgr = PokerManager.instance;
                int pVal = int.Parse(str[index]);
                _dipaicard[index].GetComponent<UITexture>().enabled = false;
                _dipaicard[index].transform.Find("cardnomal").gameObject.SetActive(true);
                _dipaicard[index].transform.Find("cardnomal/num").GetComponent<UISprite>().spriteName = pmgr.GetPokerPoint(pVal);
                _dipaicard[index].transform.Find("cardnomal/type").GetComponent<UISprite>().spriteName = pmgr.GetPokerType(pVal);
                pmgr.SetPokerPointColor(_dipaicard[index].transform.Find("cardnomal").gameObject, pVal);
                _dipaicard[index].transform.Find("cardnomal/num").GetComponent<UISprite>().MakePixelPerfect();
                _dipaicard[index].transform.Find("cardnomal/type").GetComponent<UISprite>().MakePixelPerfect();
            }
        }

        /// <summary>
        /// Jumps straight to the finished state UpdateDipai reaches: it stops the large animation,
        /// shows the small set and sets IsShowDipai. It leaves PokerManager.sDipai unchanged and
        /// has no empty check, so an empty entry gives the sprite name "s".
        /// </summary>
        public void UpdateDipaiWithOutAnmition(string[] str)
        {
            _dipaireal.SetActive(true);
            _dipaiLarge.GetComponent<Animation>().GetComponent<Animation>().Stop("dipai");
            _dipaiLarge.SetActive(false);

            for (int i = 0; i < 3; i++)
            {
                _dipaicardreal[i].GetComponent<UISprite>().spriteName = "s" + str[i];
                _dipaicardreal[i].GetComponent<UISprite>().MakePixelPerfect();
            }
            ddzproxy.IsShowDipai = true;
        }
        #region send poker
        public void ShowCard(PokerInfo pinfo)
        {
            // Each seat's group starts at a fixed point, the same one its Clear method restores,
            // and TweenPoker then moves it to GetEndPoint; for seat 1 that is from (-106, -152) to
            // (-223, -174). A seat outside 0 to 2 gets a null parent, and the next line throws.
            Transform par = GetPokerSendParent(pinfo.Nsite);
            par.GetComponent<UIWidget>().alpha = 1f;

            Vector3 zero = Vector3.zero;
            if (pinfo.Nsite == 0)
            {
                zero = new Vector3(0, -180, 0);
            }
            else if (pinfo.Nsite == 1)
            {
                zero = new Vector3(-106, -152, 0);
            }
            else if (pinfo.Nsite == 2)
            {
                zero = new Vector3(113, -152, 0);
            }
            par.transform.localPosition = zero;

            ShowSendCard(par, pinfo.Nsite, pinfo.Data, pinfo.Hvalue);
        }

        private Transform GetPokerSendParent(int nsite)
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
            // Seats other than 0, 1 and 2 return null here; GetEndPoint gives them zero and
            // GetCurParentPokerList gives them null.
            return null;
        }

        private Vector3 GetEndPoint(int nsite)
        {
            Vector3 endpoint = Vector3.zero;
            if (nsite == 0)
            {
                endpoint = new Vector3(0, 5, 0);
            }
            else if (nsite == 1)
            {
                endpoint = new Vector3(-223, -174, 0);
            }
            else if (nsite == 2)
            {
                endpoint = new Vector3(228, -174, 0);
            }
            return endpoint;
        }

        /// <summary>
        /// Returns PokerManager's own lists, so callers add to and clear the shared state directly.
        /// </summary>
        private List<GameObject> GetCurParentPokerList(int site)
        {
            PokerManager pmgr = PokerManager.instance;
            if (site == 0)
            {
                return pmgr.lpokerMySend;
            }
            else if (site == 1)
            {
                return pmgr.lpokerp1send;
            }
            else if (site == 2)
            {
                return pmgr.lpokerp2send;
            }
            return null;
        }

        /// <summary>
        /// Raises every card of the seat to depth 1000 plus its index, so three cards get 1000,
        /// 1001 and 1002. That puts them above the layout depths, which start from 0, 50 or 100
        /// plus the card index.
        /// </summary>
        private void ChangePlayerCardDepthBySite(int site)
        {
            List<GameObject> pokerList = GetCurParentPokerList(site);
            PokerManager pmgr = PokerManager.instance;
            if (pokerList != null && pokerList.Count > 0)
            {
                for (int i = 0; i < pokerList.Count; i++)
                {
                    GameObject go = pokerList[i];
                    pmgr.SetPokerDepth(go, 1000 + i);
                }
            }
        }

        private void ShowSendCard(Transform par, int nsite, string data, int hval)
        {
            try
            {
                PokerManager pmgr = PokerManager.instance;
                List<GameObject> pokerList = GetCurParentPokerList(nsite);

                // Clearing first means the seat's list holds only this play, and its group is back
                // at the start position.
                ClearPokerBySite(nsite);
                // Base depth per seat: 50 for seat 0, 100 for seat 1, and 0 for any other.
                int dd = 50;
				if (nsite == 0) {
                    dd = 50;

                } else if (nsite == 1) {
                    dd = 100;
                } else {
                    dd = 0;
                }

                if (!string.IsNullOrEmpty(data))
                {
                    // Only the text before the first ';' is read, as comma-separated card values.
                    // Values outside 1 to 54 are skipped while j still advances, so depths keep
                    // gaps: "3,0,27" gives depths 50 and 52 on seat 0. Convert.ToInt32 throws on a
                    // non-numeric value, and the catch below then keeps the cards made so far.
                    string[] tmp = data.Split(';');
                    string[] ptmp = tmp[0].Split(',');
                    for (int j = 0; j < ptmp.Length; j++)
                    {
                        int pVal = Convert.ToInt32(ptmp[j]);
                        if (pVal > 0 && pVal < 55)
                        {
                            GameObject pokerObj = pmgr.CreatePokerById(pVal, par, _pokernomal);
                            pokerObj.GetComponent<Collider>().enabled = false;
                            pmgr.SetPokerDepth(pokerObj, dd + j);
                            pmgr.ShowDizhuPokerIcon(nsite, ptmp, j, pokerObj);
                            pokerList.Add(pokerObj);
                        }
                    }
                    // The grid is told to re-layout, and the tween coroutine then shrinks and
                    // moves the whole group; with empty data only the clearing above happens.
                    par.GetComponent<UIGrid>().repositionNow = true;
                    Main.instance.StartCoroutine(TweenPoker(par.gameObject, nsite, hval));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// C# does not allow yield return inside a try block that has a catch clause, so each step
        /// has its own try. The steps: scale to zero; after 0.01 s, tween to GetEndPoint and to
        /// scale 0.65 over 0.15 s; after 0.16 s more, play the end effect.
        /// </summary>
        IEnumerator TweenPoker(GameObject go, int nsite, int hval)
        {
            try
            {
                go.transform.localScale = Vector3.zero;
            }
            catch (Exception e)
            {
            }
            yield return new WaitForSeconds(0.01f);
            try
            {
                Vector3 end = GetEndPoint(nsite);
                TweenPosition.Begin(go, 0.15f, end);
                TweenScale.Begin(go, 0.15f, new Vector3(0.65f, 0.65f, 0.65f));
            }
            catch (Exception e)
            {
            }
            yield return new WaitForSeconds(0.16f);
            try
            {
                PlaySendPokerEndEffect(go, nsite, hval);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Written by PlaySendPokerEndEffect and read by WaitZhadanfinish as its first wait. It
        /// holds the most recent value, and is 0 until a send effect has played.
        /// </summary>
        private float sendLendlength = 0;
        /// <summary>
        /// 发牌结束播放特效
        /// </summary>
        private void PlaySendPokerEndEffect(GameObject go, int nsite, int hval)
        {
            try
            {
                go.GetComponent<Animation>().Play("send");
                // Reads the length of the Animation's default clip, which the effect coroutine
                // waits out before showing any effect.
                sendLendlength = go.GetComponent<Animation>().clip.length;
                // Passes the seat and hval into the same effect path that PLAYZHADANANMITION uses.
                PlayZhaDanAnimition(new AnmitionInfo(nsite, hval));
            }
            catch { }
        }

        /// <summary>
        /// Site values other than 0, 1 and 2 are ignored.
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

        public void ClearMySendPoker()
        {
            if (_view == null)
            {
                return;
            }
            PokerManager pmgr = PokerManager.instance;
            if (pmgr.lpokerMySend != null && pmgr.lpokerMySend.Count > 0)
            {
                foreach (GameObject go in pmgr.lpokerMySend)
                {
                    // DestroyImmediate removes the objects now rather than at frame end, so the
                    // list is emptied only after the loop. The group position is reset whether or
                    // not there were cards.
                    GameObject.DestroyImmediate(go);
                }
                pmgr.lpokerMySend.Clear();
            }
            _anchorbtm.Find("mysend").localPosition = new Vector3(0, -180, 0);
        }

        public void Clearp1SendPoker()
        {
            if (_view == null)
            {
                return;
            }
            PokerManager pmgr = PokerManager.instance;
            if (pmgr.lpokerp1send != null && pmgr.lpokerp1send.Count > 0)
            {
                foreach (GameObject go in pmgr.lpokerp1send)
                {
                    GameObject.DestroyImmediate(go);
                }
                pmgr.lpokerp1send.Clear();
            }
            _anchorrt.Find("card/gird").localPosition = new Vector3(-106, -152, 0);
        }

        public void Clearp2SendPoker()
        {
            if (_view == null)
            {
                return;
            }
            PokerManager pmgr = PokerManager.instance;
            if (pmgr.lpokerp2send != null && pmgr.lpokerp2send.Count > 0)
            {
                foreach (GameObject go in pmgr.lpokerp2send)
                {
                    GameObject.DestroyImmediate(go);
                }
                pmgr.lpokerp2send.Clear();
            }
            _anchorlt.Find("card/gird").localPosition = new Vector3(113, -152, 0);
        }

        public void ClearDipai()
        {
            _dipaiLarge.SetActive(false);
            _dipaireal.SetActive(false);
        }

        public void ShowLastCards(string cmd)
        {
            if (!string.IsNullOrEmpty(cmd))
            {
                // Parts are split on ';', and the part index is the seat: "1,2;;5" gives seat 0
                // cards 1 and 2, seat 1 none, and seat 2 card 5. Nothing is cleared first, so
                // cards are appended to whatever the lists already hold.
                string[] tmp = cmd.Split(';');
                for (int i = 0; i < tmp.Length; i++)
                {
                    ShowLastCardByData(i, tmp[i]);
                }
            }
        }

        private void ShowLastCardByData(int site, string data)
        {
            Transform par = _anchorbtm.Find("mysend").transform;

            List<GameObject> list = PokerManager.instance.lpokerMySend;
            // A part index above 2 matches no case and uses seat 0's group and list, set above.
            switch (site)
            {
                case 0:
                    par = _anchorbtm.Find("mysend").transform;
                    // Seats 1 and 2 are placed straight at their GetEndPoint points and seat 0 at
                    // its start point, all at scale 0.75 with no tween.
                    par.transform.localPosition = new Vector3(0, -180, 0);
                    list = PokerManager.instance.lpokerMySend;
                    break;
                case 1:
                    par = _anchorrt.Find("card/gird").transform;
                    par.transform.localPosition = new Vector3(-223, -174, 0);
                    list = PokerManager.instance.lpokerp1send;
                    break;
                case 2:
                    par = _anchorlt.Find("card/gird").transform;
                    par.transform.localPosition = new Vector3(228, -174, 0);
                    list = PokerManager.instance.lpokerp2send;
                    break;
            }
            par.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            CreateLastCard(par, site, list, data);
        }

        private void CreateLastCard(Transform par, int site, List<GameObject> list, string data)
        {
            int dd = 50;
            if (site == 0)
            {
                dd = 50;
            }
            else if (site == 1)
            {
                dd = 100;
            }
            else
            {
                dd = 0;
            }
            par.GetComponent<UIWidget>().alpha = 1f;
            if (!string.IsNullOrEmpty(data))
            {
                string[] tmp = data.Split(';');
                string[] ptmp = tmp[0].Split(',');
                for (int j = 0; j < ptmp.Length; j++)
                {
                    int pVal = Convert.ToInt32(ptmp[j]);
                    if (pVal > 0 && pVal < 55)
                    {
                        GameObject pokerObj = PokerManager.instance.CreatePokerById(pVal, par, _pokernomal);
                        pokerObj.transform.Find("icon").gameObject.SetActive(false);
                        pokerObj.GetComponent<Collider>().enabled = false;
                        // Depth is the base plus 2j + 5, so seat 1 cards 0, 1 and 2 get 105, 107
                        // and 109. The icon child is hidden, unlike on cards from ShowSendCard.
                        PokerManager.instance.SetPokerDepth(pokerObj, dd + j * 2 + 5);
                        PokerManager.instance.ShowDizhuPokerIcon(site, ptmp, j, pokerObj);
                        list.Add(pokerObj);
                    }
                }
            }
            par.GetComponent<UIGrid>().repositionNow = true;
        }
        #endregion


        public void SetTopDiPaiActive(bool active)
        {
            _dipaireal.SetActive(active);
        }

        public void PlayZhaDanAnimition(AnmitionInfo aninfo)
        {
            Main.instance.StartCoroutine(WaitZhadanfinish(aninfo.Nsite, aninfo.Ntype));
        }

        IEnumerator WaitZhadanfinish(int site, int type)
        {
            try
            {
                _zhadan.SetActive(false);
                _roket.SetActive(false);
            }
            catch (Exception e)
            {
            }
            // Both effects are hidden first, and the wait then uses the last stored send animation
            // length.
            yield return new WaitForSeconds(sendLendlength);
            float len = 0;
            GameObject go = _zhadan;
            try
            {
                // Type 4, 5 or 7 shows _zhadan and type 6 shows _roket, each moved under the
                // seat's anchor, with a camera shake; any other type shows nothing. site must be 0
                // to 2 for the array lookup.
                if ((type > 3 && type < 8) && type != 6)
                {
                    _zhadan.transform.parent = _zhadanpar[site].transform;
                    _zhadan.transform.localPosition = Vector3.zero;
                    _zhadan.transform.localScale = Vector3.one;
                    _zhadan.SetActive(true);
                    go = _zhadan;
                    GameHall.GameCamera.Instance.PlayUiCameraShake();
                }
                else if (type == 6)
                {
                    _roket.transform.parent = _roketPar[site].transform;
                    _roket.transform.localPosition = Vector3.zero;
                    _roket.SetActive(true);
                    go = _roket;
                    GameHall.GameCamera.Instance.PlayUiCameraShake();
                }
            }
            catch (Exception e)
            {
            }

            // One frame passes so the newly active Animator reports its current state before its
            // length is read. If the read fails, len stays 0 and the hide runs at once.
            yield return null;
            try
            {
                len = go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            }
            catch (Exception e)
            {
            }
            yield return new WaitForSeconds(len);

            try
            {
                // Type 6 hides _roket; every other type hides _zhadan, even when nothing was
                // shown.
                if (type == 6)
                {
                    _roket.SetActive(false);
                }
                else
                {
                    _zhadan.SetActive(false);
                }
            }
            catch (Exception e)
            {
            }
        }

        public void PlayFeijiAnmition()
        {
            Main.instance.StartCoroutine(FeijiFinish());
        }

        IEnumerator FeijiFinish()
        {
            float len = 0;
            // Turning the object off and on again restarts its Animator, so repeated calls replay
            // the effect. The frame wait then lets the state length be read, as in
            // WaitZhadanfinish.
            _feiji.SetActive(false);
            _feiji.SetActive(true);
            yield return null;
            try
            {
                len = _feiji.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            }
            catch (Exception e)
            {
            }
            yield return new WaitForSeconds(len);
            _feiji.SetActive(false);
        }

        public void PlayGetBombPokerAnmition(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                // msg has the form "value,site": "2,1" raises seat 1's cards to high depths and
                // plays the clip named "1_2" on that seat's pokergird transform. Both parts go
                // through int.Parse, and site must be 0 to 2.
                string[] tmp = msg.Split(',');
                int val = int.Parse(tmp[0]);
                int site = int.Parse(tmp[1]);
                this.ChangePlayerCardDepthBySite(site);
                Transform tran = pokergird[site];
                string pname = site + "_" + val;
                tran.GetComponent<Animation>().Play(pname);
            }
        }
    }
}
