/*
 * Defines ItemInfo, the string record parsed by BackPackProxy, and BackPackView, the backpack
 * screen. InitView binds the 12 grid slots and the detail labels, routes button and cell clicks
 * out through events that BackPackMediator handles, and locks the UI mask under the mediator's
 * NAME. BackPackDataInit lights up one slot per item and then fires a click on cell 0; through the
 * mediator, that click calls RefreshData to fill the details panel. FN formats the number shown on
 * each slot's tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace GameHall
{
    /// <summary>
    /// All fields are strings as read from the server. num0 is compared as a number to decide
    /// whether the num1/timelimit1 and num2/timelimit2 pairs are shown, and a pair is empty when it
    /// is absent.
    /// </summary>
    public class ItemInfo
    {
        public string name = string.Empty;
        public string id = string.Empty;
        public string num0 = string.Empty;
        public string num1 = string.Empty;
        public string num2 = string.Empty;

        public string timelimit1 = string.Empty;
        public string timelimit2 = string.Empty;

        public string describe = string.Empty;
    }

    public class BackPackView : ViewBase
    {
        public delegate void BackOff();
        public delegate void OpenLogEvent(GameObject go);
        public delegate void ClosePageEvent();
        public delegate void OpenSafeBoxEvent(GameObject go);
        public delegate void UsePropsEvent(GameObject go);
        public delegate void ItemSelectEvent(GameObject go);
        /// <summary>
        /// Set by ShowUI when it is called before the view has loaded, so InitView can activate the
        /// view once it exists.
        /// </summary>
        private bool _isShow = false;
        string[] list = new string[] { string.Empty };
        Transform BackPackPanel;
        /// <summary>
        /// One slot per grid cell, Grid/0 to Grid/11. Each entry is the cell's Item child, while
        /// the cell itself carries the collider, the toggle and the click handler.
        /// </summary>
        Transform[] Item = new Transform[12];
        Transform UseBtn;
        Transform LogBtn;
        Transform CloseBtn;
        Transform SafeBoxBtn;
        Transform BlankSpace;

        Transform nametext;
        Transform numtext1;
        Transform numtext2;
        Transform timelimit1;
        Transform timelimit2;
        Transform describe;
        public event BackOff back;
        public event OpenLogEvent openlog;
        public event OpenSafeBoxEvent opensafebox;
        public event ClosePageEvent closepage;
        public event UsePropsEvent useProps;
        public event ItemSelectEvent itemevent;

        public BackPackView(UIAsset asset)
            : base(asset)
        {

        }
        protected override void InitView()
        {
            base.InitView();

            this.BackPackPanel = _view.transform;
            this.UseBtn = this.BackPackPanel.Find("BackPackPanel/BK3/UseBtn");
            UIEventListener.Get(this.UseBtn.gameObject).onClick += UseProps;
            this.LogBtn = this.BackPackPanel.Find("BackPackPanel/BK3/LogBtn");
            EffectButtonEvent.Get(this.LogBtn.gameObject).SetTarget(LogBtn.gameObject, LogBtn.gameObject);
            EffectButtonEvent.Get(LogBtn.gameObject).SetPlayTweenFinishCallBackWithObj(OpenLog);
            this.SafeBoxBtn = this.BackPackPanel.Find("BackPackPanel/BK3/SafeBoxBtn");
            EffectButtonEvent.Get(this.SafeBoxBtn.gameObject).SetTarget(SafeBoxBtn.gameObject, SafeBoxBtn.gameObject);
            EffectButtonEvent.Get(SafeBoxBtn.gameObject).SetPlayTweenFinishCallBackWithObj(OpenSafeBox);
            this.CloseBtn = this.BackPackPanel.Find("BackPackPanel/CloseBtn");
            EffectButtonEvent.Get(this.CloseBtn.gameObject).SetTarget(CloseBtn.gameObject);
            // The close button fires BackOffEvent both after its press effect and through
            // InputMng, which is registered further down.
            EffectButtonEvent.Get(CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(new ButtonEvent.VoidDelegatePressFinish(BackOffEvent));
            EffectButtonEvent.Get(CloseBtn.gameObject).IsPressTruePlaySound=false;

            this.BlankSpace = this.BackPackPanel.Find("BackPackPanel/BlankSpace");
            this.nametext = this.BackPackPanel.Find("BackPackPanel/BK3/name/text");
            this.numtext1 = this.BackPackPanel.Find("BackPackPanel/BK3/num1/text");
            this.numtext2 = this.BackPackPanel.Find("BackPackPanel/BK3/num2/text");
            this.timelimit1 = this.BackPackPanel.Find("BackPackPanel/BK3/timelimit1/text");
            this.timelimit2 = this.BackPackPanel.Find("BackPackPanel/BK3/timelimit2/text");
            this.describe = this.BackPackPanel.Find("BackPackPanel/BK3/describe/text");
            UseBtn.gameObject.SetActive(false);
            InputMng.instance.Add(CloseBtn.gameObject, BackOffEvent);
            for (int i = 0; i < Item.Length; i++)
            {
                // Items start hidden with their cell collider off, so empty cells can't be clicked
                // until BackPackDataInit enables them.
                Item[i] = BackPackPanel.Find("BackPackPanel/Grid/" + i + "/Item");
                Item[i].gameObject.SetActive(false);
                Item[i].parent.GetComponent<Collider>().enabled = false;
                UIEventListener.Get(Item[i].parent.gameObject).onClick += ItemEvent;
            }
            if (_isShow)
                _view.SetActive(true);
            // Released by BackPackMediator on DESTROY under the same key.
            UIMask.Instance.Lock(BackPackMediator.NAME, 10);
        }


        public void ShowUI()
        {
            if (null == _view)
            {
                _isShow = true;
                return;
            }
            _view.SetActive(true);
        }
        public void BackOffEvent(GameObject go)
        {
            if (null != back)
                back();
        }
        public void UseProps(GameObject go)
        {
            if (null != useProps)
                useProps(go);
        }
        public void ClosePage(GameObject go)
        {
            if (null != back)
                back();
        }
        public void OpenLog(GameObject go)
        {
            if (null != openlog)
                openlog(go);
        }
        public void OpenSafeBox(GameObject go)
        {
            if (null != opensafebox)
                opensafebox(go);
        }
        /// <summary>
        /// Fills the details panel for one item. The log button label becomes the name plus a text
        /// entry, and OpenLogPage later reads that label as the log title.
        /// </summary>
        public void RefreshData(ItemInfo info)
        {
            nametext.GetComponent<UILabel>().text = info.name;
            LogBtn.Find("text").GetComponent<UILabel>().text = info.name + TextManager.Instance.GetByID("100003");
            // int.Parse throws on an empty or non-numeric num0. With a positive count the first
            // row shows num1 and timelimit1; otherwise it shows 0 and the second-row objects are
            // hidden.
            if (int.Parse(info.num0) > 0)
            {
                numtext1.GetComponent<UILabel>().text = info.num1;
                timelimit1.GetComponent<UILabel>().text = info.timelimit1;
                // Empty num2 means the record had no second slot, and the second row is then cleared
                // and hidden.
                if (info.num2 != string.Empty)
                {
                    // A num2 of 0 clears and hides the second row, the same as an absent num2.
                    if (int.Parse(info.num2) > 0)
                    {
                        numtext2.parent.gameObject.SetActive(true);
                        timelimit2.parent.gameObject.SetActive(true);
                        numtext2.GetComponent<UILabel>().text = info.num2;
                        timelimit2.GetComponent<UILabel>().text = info.timelimit2;
                    }
                    else
                    {
                        numtext2.GetComponent<UILabel>().text = string.Empty;
                        timelimit2.GetComponent<UILabel>().text = string.Empty;
                        numtext2.parent.gameObject.SetActive(false);
                        timelimit2.parent.gameObject.SetActive(false);
                    }
                }
                else
                {
                    numtext2.GetComponent<UILabel>().text = string.Empty;
                    timelimit2.GetComponent<UILabel>().text = string.Empty;
                    numtext2.parent.gameObject.SetActive(false);
                    timelimit2.parent.gameObject.SetActive(false);
                }
            }
            else
            {

                numtext1.GetComponent<UILabel>().text = "0";
                numtext2.parent.gameObject.SetActive(false);
                timelimit1.GetComponent<UILabel>().text = string.Empty;
                timelimit2.parent.gameObject.SetActive(false);
            }
            describe.GetComponent<UILabel>().text = info.describe;
        }
        public void ItemEvent(GameObject go)
        {
            if (null != itemevent)
            {
                itemevent(go);
            }
        }

        /// <summary>
        /// An empty dictionary returns before anything is touched, leaving earlier slots as they
        /// were.
        /// </summary>
        public void BackPackDataInit(Dictionary<string, ItemInfo> items)
        {
            if (items.Count <= 0)
                return;
            Item[0].parent.GetComponent<UIToggle>().value = true;
            foreach (KeyValuePair<string, ItemInfo> info in items)
            {
                // The key doubles as the slot index, so it must be a number from 0 to 11 or the
                // indexing throws.
                Transform item = Item[int.Parse(info.Key)];
                item.gameObject.SetActive(true);
                item.parent.GetComponent<Collider>().enabled = true;
                PlayerProxy _temp = GameFacade.Instance.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;
                // Every slot's tip shows the same player value, PangXie, formatted by FN, and a
                // value of zero gives an empty tip.
                item.Find("TipsOffset/tips/text").GetComponent<UILabel>().text = FN(_temp.MyInfo.PangXie.ToString());

                // The tip background follows the label width: a 40-wide label gives a 64-wide
                // background.
                float offset = item.Find("TipsOffset/tips/text").GetComponent<UILabel>().localSize.x;
                // A zero count uses the icon and tip sprite names with the extra suffix; otherwise
                // the plain names are used.
                if (int.Parse(info.Value.num0) == 0)
                {
                    string path = info.Value.id;
                    item.Find("icon").GetComponent<UISprite>().spriteName = path + "灰";
                    item.Find("TipsOffset/tips").GetComponent<UISprite>().spriteName = "消息提示灰";
                    item.Find("TipsOffset/tips").GetComponent<UISprite>().width = (int)offset + 24;
                }
                else
                {
                    string path = info.Value.id;
                    item.Find("icon").GetComponent<UISprite>().spriteName = path;
                    item.Find("TipsOffset/tips").GetComponent<UISprite>().spriteName = "消息提示";
                    item.Find("TipsOffset/tips").GetComponent<UISprite>().width =  (int)offset + 24 ;

                }
            }
            // Simulating a click on cell 0 makes the mediator select and show that item, if an
            // item has key "0".
            ItemEvent(Item[0].parent.gameObject);
        }

        /// <summary>
        /// Inserts thousands separators with a regex. The lazy first group takes the shortest head
        /// that lets the rest split into triples before an optional decimal part. For "1234567"
        /// this gives 1, then 234 and 567, so "1,234,567"; "12345" gives "12,345". A result of "0"
        /// becomes empty.
        /// </summary>
        private string FN(string num)
        {
            string strRet = string.Empty;
            Regex objReg = new Regex("(\\d+?)(\\d{3})*(\\.\\d+|$)");
            Match objMat = objReg.Match(num);
            strRet = strRet + objMat.Groups[1].Value;

            for (int i = 0; i < objMat.Groups[2].Captures.Count; i++)
            {
                strRet = strRet + "," + objMat.Groups[2].Captures[i].Value;
            }
            strRet = strRet + objMat.Groups[3].Value;
            if (strRet == "0")
                strRet = string.Empty;
            return strRet;
        }
        void CloseBack()
        {
        }
        /// <summary>
        /// Called by the mediator before DESTROY.
        /// </summary>
        public void SetItemInit()
        {
            Item[0].parent.GetComponent<UIToggle>().value = true;
        }
    }
}
