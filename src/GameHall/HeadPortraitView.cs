/*
 * Drives a head-portrait picker that holds a main page and a second page in one Unity view.
 * InitView looks up both pages and wires their buttons. ShowUI reads the player's current head id
 * into _currroalid. CreatMainList then builds one clickable item per id and takes each icon
 * texture from the AlertMediator panel through FindHeadIconToID. Clicking an item updates
 * _currroalid and the highlight, and the next button passes that id to submit subscribers.
 * head_portrai_tlist is the shared item list that every select, check and lookup method scans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    /// <summary>
    /// Reports the user's choices through the close and submit events; the view itself only changes
    /// what is shown.
    /// </summary>
    public class HeadPortraitView : ViewBase
    {
        /// <summary>
        /// SubmitEvent carries _currroalid, which ShowUI and SelectID keep in the same text form as
        /// the item labels.
        /// </summary>
        public delegate void NextEvent(string type);
        public delegate void SubmitEvent(string headid);
        public delegate void CloseEvent();

        /// <summary>
        /// Set by ShowUI when _view is still null, which marks that showing was asked for before
        /// the view existed.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// Maps each page name to its page root for SetPanelShow. InitView fills it with
        /// Dictionary.Add, which throws on a repeated key, so it can be filled only once unless it
        /// is emptied first.
        /// </summary>
        public Dictionary<string, Transform> _panel = new Dictionary<string, Transform>();

        Transform Main_CloseBtn;
        Transform Main_NextBtn;
        Transform Main_Slider;

        Transform Second_CloseBtn;
        Transform Second_Submit;
        Transform Second_Slider;

        Transform HeadPortraitPanel;
        Transform MainPanel;
        Transform SecondPanel;
        Transform BackOff;
        Transform ItemPrefab;
        PlayerProxy playerproxy;
        List<Transform> role_type_list = new List<Transform>();
        /// <summary>
        /// Holds the items currently built for the picker, in display order. Index 0 is the
        /// fallback selection in every select method, and items hidden by CreatSecondList stay in
        /// this list.
        /// </summary>
        List<Transform> head_portrai_tlist = new List<Transform>();

        /// <summary>
        /// Holds the currently chosen head id in the same form as the item labels, so plain string
        /// equality finds its item. It stays empty until ShowUI runs.
        /// </summary>
        string _currroalid = string.Empty;

        public event CloseEvent close;
        public event SubmitEvent submit;
        public event NextEvent next;

        public HeadPortraitView(UIAsset asset)
            : base(asset)
        {

        }

        /// <summary>
        /// Runs once the view asset exists. Both pages and their buttons are found by fixed child
        /// paths, so a renamed prefab child makes Find return null and the lines after it throw.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            role_type_list.Clear();
            head_portrai_tlist.Clear();
            HeadPortraitPanel = _view.transform;

            MainPanel = HeadPortraitPanel.Find("HeadPortraitPanel/MainPage");
            _panel.Add("MainPanel", MainPanel);
            SecondPanel = HeadPortraitPanel.Find("HeadPortraitPanel/SecondPage");
            _panel.Add("SecondPanel", SecondPanel);

            Main_NextBtn = MainPanel.Find("NextBtn");
            // The next button plays its tween and calls NextBtnEvent only when the tween finishes,
            // so submitting waits for the press animation.
            EffectButtonEvent.Get(Main_NextBtn.gameObject).SetTarget(Main_NextBtn.gameObject, Main_NextBtn.gameObject);
            EffectButtonEvent.Get(Main_NextBtn.gameObject).SetPlayTweenFinishCallBackWithObj(NextBtnEvent);
            Main_Slider = MainPanel.Find("Slider");

            Second_CloseBtn = SecondPanel.Find("CloseBtn");
            UIEventListener.Get(Second_CloseBtn.gameObject).onClick += ClosePage;
            Second_Submit = SecondPanel.Find("SumbitBtn");
            UIEventListener.Get(Second_Submit.gameObject).onClick += SumbitBtnEvnet;
            Second_Slider = SecondPanel.Find("Slider");
            BackOff = SecondPanel.Find("BackOff");
            UIEventListener.Get(BackOff.gameObject).onClick += BackOffMainPage;

            // Every list item is cloned from the child named "0" of the main page. That template
            // stays where it is and is never added to head_portrai_tlist.
            ItemPrefab = MainPanel.Find("0");

            UIMask.Instance.Lock("HeadPortraitMediator",20);

        }

        /// <summary>
        /// Shows the main page and loads the player's head id from PlayerProxy into _currroalid,
        /// normalised the way the item labels are. A stored id of "0" is replaced by a fixed
        /// default id. An eight-character id gets a leading zero, so "12345678" becomes
        /// "012345678", which matches the labels CreatMainList writes.
        /// </summary>
        public void ShowUI()
        {
            // If the view does not exist yet, only the request is noted, and SetPanelShow then
            // finds _panel empty and changes nothing.
            if (_view == null)
            {
                _isShow = true;
            }
            else
            {
                _view.SetActive(true);
            }
            SetPanelShow("MainPanel");
            playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player myply = playerproxy.MyInfo;
            _currroalid = myply.HeadID;
            if (_currroalid == "0")
            {
                _currroalid = "011000111";
            }
            if (_currroalid.Length == 8)
            {
                _currroalid = "0" + _currroalid;
            }
            // Takes the "open change head" mask lock. Only NextBtnEvent and ClosePage release it,
            // and each does so only when it has a subscriber to invoke.
            UIMask.Instance.Lock("open change head",10);
            Show();
        }

        public void ShowMainPanel()
        {
            SetPanelShow("MainPanel");
        }

        public void ShowSecondPanel()
        {
            SetPanelShow("SecondPanel");
        }


        /// <summary>
        /// 显示指定页面，隐藏其他页面
        /// </summary>
        /// <param name="panelname">要显示的页面</param>
        public void SetPanelShow(string panelname)
        {
            // Activates exactly the named page and deactivates every other registered page; an
            // unknown name hides all pages.
            foreach (KeyValuePair<string, Transform> one in _panel)
            {
                if (one.Key == panelname)
                {
                    one.Value.gameObject.SetActive(true);
                }
                else
                {
                    one.Value.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 创建头像列表
        /// </summary>
        /// <param name="list"></param>
        public void CreatMainList(List<string> list)
        {
            // Rebuilds the list from scratch. Old items are destroyed first, so
            // items from an earlier call never build up.
            DestroyHeadItem();
            // Each id becomes one cloned item under the main page's table, at the origin with unit
            // scale. The table lays them out when repositionNow is set after the loop.
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                UIEventListener.Get(go).onClick += SelectID;

                go.transform.parent = MainPanel.Find("SelectRoomScroll/UiTable/").transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                // Names the item after its index, padded to two digits: index 3 gives "03", index
                // 12 gives "12" and index 100 gives "100".
                if (head_portrai_tlist.Count.ToString().Length == 1)
                {
                    go.name = "0" + head_portrai_tlist.Count.ToString();
                }
                else
                {
                    go.name = head_portrai_tlist.Count.ToString();
                }
                // An eight-character id gets a leading zero on the label only, so the labels,
                // _currroalid and SelectID all use the nine-character form. The icon lookup still
                // uses the id as given.
                if(list[i].Trim().Length==8)
                {
                    go.transform.Find("HeadIcon").GetComponent<UITexture>().mainTexture = FindHeadIconToID(list[i].Trim());
                    go.transform.Find("headid").GetComponent<UILabel>().text = "0"+list[i].Trim();
                }
                else
                {
                    go.transform.Find("HeadIcon").GetComponent<UITexture>().mainTexture = FindHeadIconToID(list[i].Trim());
                    go.transform.Find("headid").GetComponent<UILabel>().text = list[i].Trim();
                }


                string temp = list[i].Trim();
                // The sprite name is the single character at the trimmed length minus one of the
                // raw entry. That is the last character when the entry has no surrounding spaces,
                // so "ab3" gives "3".
                go.GetComponent<UISprite>().spriteName=list[i].Substring(temp.Length-1,1);

                head_portrai_tlist.Add(go.transform);
            }
            MainPanel.Find("SelectRoomScroll/UiTable/").GetComponent<UITable>().repositionNow = true;
            // The scroll starts at the top. SetMainSelect and then SetID mark the item that
            // matches _currroalid, and SetID also schedules the slider move toward it.
            Main_Slider.GetComponent<UISlider>().value = 0f;
            SetMainSelect(_currroalid);
            SetID(_currroalid);

        }

        /// <summary>
        /// 移除头像列表item
        /// </summary>
        private void DestroyHeadItem()
        {
            for (int i = 0; i < head_portrai_tlist.Count; i++)
            {
                // Each item's texture is only detached, not destroyed. Textures come from
                // FindHeadIconToID, so they may be the same objects the AlertMediator panel uses.
                head_portrai_tlist[i].Find("HeadIcon").GetComponent<UITexture>().mainTexture = null;
                GameObject.Destroy(head_portrai_tlist[i].gameObject);
            }
            head_portrai_tlist.Clear();
        }

        /// <summary>
        /// 创建视野下头像列表
        /// </summary>
        /// <param name="list"></param>
        public void CreatSecondList(List<string> list)
        {
            // When more ids arrive than there are items, the list grows by cloning the first
            // existing item, so at least one item must already exist. In that case the items
            // already present keep their old icon and label, and only the new indexes are filled.
            if (list.Count > head_portrai_tlist.Count)
            {
                for (int i = head_portrai_tlist.Count; i < list.Count; i++)
                {
                    GameObject go = GameObject.Instantiate(head_portrai_tlist[0].gameObject) as GameObject;

                    go.transform.parent = MainPanel.Find("SelectRoomScroll/UiTable/").transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.transform.Find("HeadIcon").GetComponent<UITexture>().mainTexture = FindHeadIconToID(list[i].Trim());
                    // Uses the same eight-to-nine-character label padding as CreatMainList.
                    go.transform.Find("headid").GetComponent<UILabel>().text = list[i].Trim().Length == 8 ? "0" + list[i].Trim() : list[i].Trim();

                    head_portrai_tlist.Add(go.transform);
                }
            }
            else
            {
                // Otherwise the first list.Count items are reused and refreshed, and the rest are
                // hidden rather than destroyed. Hidden items stay in head_portrai_tlist, so IsFind
                // and the select methods still see them.
                for (int i = 0; i < list.Count; i++)
                {
                    head_portrai_tlist[i].gameObject.SetActive(true);
                    head_portrai_tlist[i].Find("HeadIcon").GetComponent<UITexture>().mainTexture = FindHeadIconToID(list[i].Trim());
                    head_portrai_tlist[i].Find("headid").GetComponent<UILabel>().text = list[i].Trim().Length == 8 ? "0" + list[i].Trim() : list[i].Trim();
                }
                for (int i = list.Count; i < head_portrai_tlist.Count; i++)
                {
                    head_portrai_tlist[i].gameObject.SetActive(false);
                }

            }
            // Lays out the second page's grid and resets its slider before _currroalid is selected
            // again.
            SecondPanel.Find("SelectRoomScroll/UiTable/").GetComponent<UIGrid>().repositionNow = true;
            Second_Slider.GetComponent<UISlider>().value = 0f;
            SetID(_currroalid);
        }

        /// <summary>
        /// 返回主页面
        /// </summary>
        /// <param name="go"></param>
        private void BackOffMainPage(GameObject go)
        {
            ShowMainPanel();
        }

        private void SelectType(GameObject go)
        {
        }

        /// <summary>
        /// 选择 头像
        /// </summary>
        /// <param name="go"></param>
        private void NextBtnEvent(GameObject go)
        {
            // Sends the current id to submit subscribers and releases the mask lock. With no
            // subscriber, nothing is sent and the lock stays held.
            if (submit != null)
            {
                submit.Invoke(_currroalid);
                UIMask.Instance.UnLock("open change head");
            }
        }

        private void SelectID(GameObject go)
        {
            // The label text is already in nine-character form, so it can be compared directly
            // with the other labels. SetMainSelect moves the highlight without moving the slider.
            _currroalid = go.transform.Find("headid").GetComponent<UILabel>().text;
            SetMainSelect(_currroalid);

        }

        /// <summary>
        /// 提交头像
        /// </summary>
        /// <param name="go"></param>
        private void SumbitBtnEvnet(GameObject go)
        {
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        /// <param name="go"></param>
        private void ClosePage(GameObject go)
        {
            // Notifies close subscribers and releases the ShowUI mask lock; with no subscriber,
            // nothing happens.
            if (close != null)
            {
                close.Invoke();
                UIMask.Instance.UnLock("open change head");
            }
        }

        #region set select check
        /// <summary>
        /// 设置视野下列表选择状态
        /// </summary>
        /// <param name="id"></param>
        private void SetMainCheck(string id)
        {
            // Changes only the "check" marker: it is on for items whose label equals id and off
            // for all others. Toggle state and tint are left as they are.
            for (int i = 0; i < head_portrai_tlist.Count; i++)
            {
                if (head_portrai_tlist[i].Find("headid").GetComponent<UILabel>().text == id)
                {
                    head_portrai_tlist[i].Find("check").gameObject.SetActive(true);
                }
                else
                {
                    head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 设置视野下列表选择状态
        /// </summary>
        /// <param name="id"></param>
        private void SetSecondCheck(string id)
        {
        }

        /// <summary>
        /// 选择头像id
        /// </summary>
        /// <param name="headid"></param>
        private void SetID(string headid)
        {
            // Selects one item and clears every other. An id of "0", or one not found among the
            // labels, selects item 0, while a found id selects its own item and moves the slider
            // toward it. Selecting turns the toggle on, resets the sprite tint to opaque white and
            // shows the "check" marker.
            int index = 0;
            if (headid == "0")
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (i == 0)
                    {
                        head_portrai_tlist[0].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[0].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[0].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
            else if (!IsFind(headid))
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (i == 0)
                    {
                        head_portrai_tlist[0].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[0].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[0].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (headid == head_portrai_tlist[i].Find("headid").GetComponent<UILabel>().text)
                    {
                        // index feeds SetSlider. In the first half of the list it is the item's
                        // position; in the second half 15 is subtracted. With 40 items, position
                        // 10 gives 10 and position 25 also gives 10.
                        if (i < head_portrai_tlist.Count / 2)
                        {
                            index = i;
                        }
                        else
                        {
                            index = i - (15);
                        }
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[i].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }

                // The coroutine is started on Main.instance and yields to the end of the frame, so
                // the slider moves after the toggles above are set.
                Main.instance.StartCoroutine(SetSlider(index));
            }
        }

        /// <summary>
        /// 设置选中的头像选项
        /// </summary>
        /// <param name="headid"></param>
        private void SetMainSelect(string headid)
        {
            // Applies the same selection rule as SetID, where "0" or an unknown id selects item 0
            // and otherwise the matching item is selected, but leaves the slider where it is.
            int index = 0;
            if (headid == "0")
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (i == 0)
                    {
                        head_portrai_tlist[0].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[0].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[0].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
            else if (!IsFind(headid))
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (i == 0)
                    {
                        head_portrai_tlist[0].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[0].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[0].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (headid == head_portrai_tlist[i].Find("headid").GetComponent<UILabel>().text)
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[i].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }

            }
        }

        /// <summary>
        /// Sets the main slider from index at the end of the frame. The ratio index / (Count / 2)
        /// uses integer halving of the count. Above 0.7 the slider goes to 1; otherwise it is set
        /// to index / ((Count - 1) / 2). With 40 items, index 10 gives 0.5, so the value is 10 / 19
        /// ≈ 0.53, while index 15 gives 0.75, so the value is 1.
        /// </summary>
        IEnumerator SetSlider(int index)
        {
            yield return new WaitForEndOfFrame();
            // With fewer than two items the integer divisor is zero, and float division then gives
            // infinity or NaN instead of throwing.
            float a = (float.Parse(index.ToString()) / (head_portrai_tlist.Count / 2));
            if (a > 0.7f)
            {
                Main_Slider.GetComponent<UISlider>().value = 1;
            }
            else
            {
                Main_Slider.GetComponent<UISlider>().value = (float.Parse(index.ToString()) / ((head_portrai_tlist.Count - 1) / 2));
            }
        }

        /// <summary>
        /// 设置视野下选中的头像
        /// </summary>
        /// <param name="headid"></param>
        private void SetSecondSelect(string headid)
        {
            // Applies the same rule as SetMainSelect to the same list: "0" or an unknown id marks
            // item 0, and otherwise the matching item is marked.
            if (headid == "0")
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (i == 0)
                    {
                        head_portrai_tlist[0].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[0].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[0].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
            else if (!IsFind(headid))
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (i == 0)
                    {
                        head_portrai_tlist[0].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[0].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[0].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < head_portrai_tlist.Count; i++)
                {
                    if (headid == head_portrai_tlist[i].Find("headid").GetComponent<UILabel>().text)
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = true;
                        head_portrai_tlist[i].GetComponent<UISprite>().color = new Color(255f / 255f, 255f / 255, 255f / 255f, 255f / 255);
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(true);
                    }
                    else
                    {
                        head_portrai_tlist[i].GetComponent<UIToggle>().value = false;
                        head_portrai_tlist[i].Find("check").gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the list in order and compares labels with exact, case-sensitive equality. It
        /// returns false for an empty list, and callers then fall back to item 0.
        /// </summary>
        private bool IsFind(string id)
        {
            foreach (Transform one in head_portrai_tlist)
            {
                if (one.Find("headid").GetComponent<UILabel>().text == id)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 通过id查找头像
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Texture2D FindHeadIconToID(string id)
        {
            // Takes the texture from the child "HeadIcon/<id>" of the AlertMediator view's _panel.
            // Any exception, such as FindChild returning null for a missing child, falls back to
            // the child "HeadIcon/-1". If that child is missing too, the exception thrown in the
            // catch block reaches the caller. Because the method is static and uses no view state,
            // it can be called without an instance.
            Texture2D tex;
            AlertMediator amd = GameFacade.Instance.RetrieveMediator("AlertMediator") as AlertMediator;
            try
            {
                GameObject go = amd.ViewComponent._panel.FindChild("HeadIcon/" + id).gameObject;
                tex = (Texture2D)go.GetComponent<UITexture>().mainTexture;
                return tex;
            }
            catch (Exception)
            {
                GameObject go = amd.ViewComponent._panel.FindChild("HeadIcon/-1").gameObject;
                tex = (Texture2D)go.GetComponent<UITexture>().mainTexture;
                return tex;
            }
        }

    }

}
