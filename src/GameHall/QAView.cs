/*
 * Runs a question-and-feedback panel with two tabs, a feedback form and a feedback history list.
 * InitView finds child objects by fixed paths, wires button callbacks that raise the public events
 * for whatever subscribes, and opens the starting tab. Text read from the input goes through ToSBC
 * before any check, and submitting needs at least ten characters. CreatList turns comma-separated
 * history strings into rows copied from a template object. ShowUI may run before the view exists;
 * the _isShow flag carries that request into InitView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class QAView:ViewBase {
        public delegate void Record_Event();
        public delegate void UpLoadImage();
        public delegate void Submit();
        public delegate void BackOff();
        public delegate void BackCenter();
        public delegate void CancelUpLoadEvent();

        /// <summary>
        /// Each of these is raised by its button handler below, and only when a subscriber is
        /// attached.
        /// </summary>
        public event Record_Event recordevent;
        public event UpLoadImage eupload;
        public event Submit esubmit;
        public event BackOff back;
        public event BackCenter backcenter;
        public event CancelUpLoadEvent cancelevent;

        public Transform uploadtexture;

        /// <summary>
        /// _url holds the last non-empty path given to Texture2D, and imagetype holds that path's
        /// last three characters.
        /// </summary>
        public string _url;
        public string imagetype;

        UIInput _contentOfTheFeedback;

        private Transform QA_Panel;

        private Transform Feedback_Btn;
        private Transform Record_Btn;

        private Transform FeedbackPage;
        private Transform RecordPage;

        private Transform _feedbackPage;
        private Transform _recordPage;

        private Transform Submit_Btn;
        private Transform FeedbackPage_titel;

        private Transform BackOff_Btn;

        private UISlider _recordBar;

        private Transform FeedbackInput;
        private Transform Nothing_BK;
        private Transform Tell_text;

        private Transform Errorbox;

        private GameObject ItemPrefab;
        private UITable itemtable;

        /// <summary>
        /// Set by ShowUI when it is called before InitView has built _view; InitView then activates
        /// the view.
        /// </summary>
        private bool _isShow;

        /// <summary>
        /// Holds every row CreatList creates, so DestroyObject can remove them before a rebuild.
        /// Its count also gives each new row its name.
        /// </summary>
        private ArrayList ItemList = new ArrayList();
        public QAView(UIAsset asset) : base(asset)
        {
        }
        /// <summary>
        /// All lookups use fixed child paths under the panel root. A renamed child makes Find
        /// return null, and the next call on it throws. SetPageShow at the end simulates a tab
        /// click, so both tab buttons must already be found.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();

            QA_Panel = _view.transform;
            uploadtexture = QA_Panel.Find("FeedbackPage/SpecialPanel/ImageUpload");
            Feedback_Btn = QA_Panel.Find("Feedback_Btn");
            Record_Btn = QA_Panel.Find("Record_Btn");

            // Only the record tab gets a click handler here; the feedback tab is driven only
            // through SendMessage calls.
            UIEventListener.Get(Record_Btn.gameObject).onClick += Record_BtnEvent;

            FeedbackPage = QA_Panel.Find("FeedbackPage");
            RecordPage = QA_Panel.Find("RecordPage");

            _recordBar = QA_Panel.Find("RecordPage/UISlider").GetComponent<UISlider>();

            Submit_Btn = QA_Panel.Find("FeedbackPage/Submit_Btn");
            EffectButtonEvent.Get(Submit_Btn.gameObject).SetTarget(Submit_Btn.gameObject);
            // Submit and back use EffectButtonEvent, which takes its callback through
            // SetPlayTweenFinishCallBackWithObj instead of a plain onClick.
            EffectButtonEvent.Get(Submit_Btn.gameObject).SetPlayTweenFinishCallBackWithObj(SubmitBtnEvent);
            FeedbackPage_titel = QA_Panel.Find("FeedbackPage/tips");
            FeedbackPage_titel.GetComponent<UILabel>().text = TextManager.Instance.GetByID("190003");

            BackOff_Btn = QA_Panel.Find("QA_Anchor/QA_Back");
            EffectButtonEvent.Get(BackOff_Btn.gameObject).SetTarget(BackOff_Btn.gameObject);
            EffectButtonEvent.Get(BackOff_Btn.gameObject).SetPlayTweenFinishCallBackWithObj(BackOffEvent);
            EffectButtonEvent.Get(BackOff_Btn.gameObject).IsPressTruePlaySound = false;

            FeedbackInput = QA_Panel.Find("FeedbackPage/FeedbackInput");
            // This is bound to onSelect, not to text changes, so validation runs when the field
            // gains or loses focus.
            UIEventListener.Get(FeedbackInput.gameObject).onSelect += FeedbackInput_OnValueChange;

            ItemPrefab = QA_Panel.Find("RecordPage/0").gameObject;
            itemtable = QA_Panel.Find("RecordPage/ListPanelOffset/ListPanel/GameObject/Table").GetComponent<UITable>();
            Errorbox = QA_Panel.Find("FeedbackPage/Errorbox");

            Nothing_BK = QA_Panel.Find("RecordPage/Nothing_BK");
            Tell_text = QA_Panel.Find("TelIcon/text");
            Tell_text.GetComponent<UILabel>().text = TextManager.Instance.GetByID("190002");

            // The error box starts hidden. It is shown by a failed submit or by leaving the field
            // empty.
            Errorbox.gameObject.SetActive(false);

            // Registers the back button with InputMng, paired with the same BackOffEvent handler
            // the button uses.
            InputMng.instance.Add(BackOff_Btn.gameObject, BackOffEvent);
            if (_isShow)
            {
                _view.SetActive(true);
            }
            // QAProxy.toReply picks the starting tab: true opens the record page, false opens the
            // feedback page.
            SetPageShow(QAProxy.toReply);

            //Q&A
            UIMask.Instance.Lock(typeof(QAMediator).Name, 20);
        }
        public void ShowUI() {
            if (_view == null)
            {
                _isShow = true;
            }
            else {
                _view.SetActive(true);
            }
        }
        void UpLoadImageBtnEvent(GameObject go) {
            if (eupload != null) {
                eupload();
            }
        }
        /// <summary>
        /// Stores an image path and takes its type from the last three characters, so "shot.png"
        /// gives "png". An empty string leaves both fields unchanged. A non-empty path needs at
        /// least three characters, or Substring throws.
        /// </summary>
        public void Texture2D(string path)
        {
            if (path != string.Empty) {
                imagetype = path.Substring(path.Length - 3, 3);

                _url = path;
            }
        }
        /// <summary>
        /// Does nothing when no one listens to esubmit. Otherwise the converted text must have at
        /// least ten characters, and ToSBC keeps the typed length. Shorter text shows the error box
        /// and writes message 190009 into the input's label instead of raising esubmit.
        /// </summary>
        void SubmitBtnEvent(GameObject go) {
            if (esubmit != null) {
                if (GetFeedbackInput() != string.Empty && GetFeedbackInput().Length >= 10) {
                    esubmit();
                }
                else{
                    Errorbox.gameObject.SetActive(true);
                    FeedbackInput.GetComponent<UIInput>().label.text = TextManager.Instance.GetByID("190009");
                }
            }
        }
        public void BackOffEvent(GameObject go) {
            if (back != null) {
                back();
            }
        }
        public void BackOffCenter(GameObject go) {
            if (backcenter != null) {
                backcenter();
            }
        }
        /// <summary>
        /// Resets the panel: it opens the feedback tab by a simulated click, asks the table to
        /// reposition, zeroes the slider and clears the input.
        /// </summary>
        void InitUi() {
            Feedback_Btn.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            itemtable.repositionNow = true;

            _recordBar.enabled = true;
            _recordBar.value = 0;

            FeedbackInput.GetComponent<UIInput>().value = string.Empty;

        }
        void Record_BtnEvent(GameObject go) {
            if (recordevent != null) {
                recordevent();
            }
        }
        /// <summary>
        /// Returns the input converted by ToSBC, so callers and length checks see full-width
        /// characters.
        /// </summary>
        public string GetFeedbackInput() {
            string str = ToSBC(FeedbackInput.GetComponent<UIInput>().value);
            return str;
        }

        #region 全角和半角转换
        /// <summary>
        /// Maps half-width to full-width characters. A space (32) becomes 12288, and any other char
        /// below 127 is shifted up by 65248, so 'A' (65) becomes 65313. Chars at 127 or above pass
        /// through, and the length stays the same.
        /// </summary>
        public string ToSBC(string input)
        {
            //半角转全角：
            char[] array = input.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == 32)
                {
                    array[i] = (char)12288;
                    continue;
                }
                if (array[i] < 127)
                    array[i] = (char)(array[i] + 65248);
            }
            return new string(array);
        }

        /// <summary>
        /// Works in the opposite direction: 12288 becomes a space, and chars from 65281 to 65374
        /// drop by 65248, so 65313 becomes 'A'.
        /// </summary>
        public string ToDBC(string input)
        {
            //全角转半角
            char[] array = input.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == 12288)
                {
                    array[i] = (char)32;
                    continue;
                }
                if (array[i] > 65280 && array[i] < 65375)
                    array[i] = (char)(array[i] - 65248);
            }
            return new string(array);
        }
        #endregion
        #region 列表流程

        public void InitDataItem() { }

        /// <summary>
        /// Rebuilds the history from scratch. Old rows are destroyed first, and an empty list shows
        /// Nothing_BK and stops. Each entry splits on commas into feedback text, feedback time,
        /// reply text and reply time. A reply of "-" shows message 190011, and a reply time of "-"
        /// shows nothing.
        /// </summary>
        public void CreatList(IList<string> list) {
            DestroyObject();
            if (list.Count == 0) {
                Nothing_BK.gameObject.SetActive(true);
                return;
            }
            else
            {
                Nothing_BK.gameObject.SetActive(false);
            }
            for (int i = 0; i < list.Count; i++)
            {
                string[] temp = list[i].Split(',');
                // An entry with fewer than four fields stops the loop. Rows built before it remain.
                if (temp.Length < 4) {
                    // Returning here also skips the table reposition and slider reset at the end.
                    return;
                }
                GameObject readyitem = UnityEngine.Object.Instantiate(ItemPrefab) as GameObject;
                readyitem.SetActive(true);
                // The row is parented under the table with zero local position and unit scale;
                // UITable places it once repositionNow is set.
                readyitem.transform.parent = itemtable.transform;
                readyitem.transform.localPosition = new Vector3(0f, 0f);
                readyitem.transform.localScale = Vector3.one;
                // Each row is named after its index, padded to two digits, so row 3 is "03" and
                // row 12 is "12"; from row 100 on, names have three digits.
                if (ItemList.Count.ToString().Length == 1)
                {
                    readyitem.name = "0" + ItemList.Count.ToString();
                }
                else {
                    readyitem.name = ItemList.Count.ToString();
                }
                readyitem.transform.FindChild("Myfeedback_text").GetComponent<UILabel>().text = temp[0];
                readyitem.transform.FindChild("Myfeedback_time").GetComponent<UILabel>().text = temp[1];
                if (temp[2] == "-") {
                    readyitem.transform.FindChild("Reply_text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("190011");
                }
                else { readyitem.transform.FindChild("Reply_text").GetComponent<UILabel>().text = temp[2]; }
                if (temp[3] == "-") {
                    readyitem.transform.FindChild("Reply_time").GetComponent<UILabel>().text = string.Empty;
                }
                else { readyitem.transform.FindChild("Reply_time").GetComponent<UILabel>().text = temp[3]; }
                ItemList.Add(readyitem);
            }
            itemtable.repositionNow = true;
            _recordBar.value = 0f;
        }
        public void RefreshItemList() {
        }
        /// <summary>
        /// Runs on every focus change; state is false when the field loses focus. Leaving it empty
        /// shows the error box, and leaving it with text hides it. While the field is selected, the
        /// box stays hidden.
        /// </summary>
        public void FeedbackInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                if (GetFeedbackInput() != string.Empty)
                {
                    Errorbox.gameObject.SetActive(false);
                }
                else if (GetFeedbackInput() == string.Empty)
                {
                    Errorbox.gameObject.SetActive(true);
                }
            }
            if (FeedbackInput.GetComponent<UIInput>().isSelected)
            {
                Errorbox.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Destroys every row CreatList made and empties ItemList, so the next row is named "00"
        /// again.
        /// </summary>
        void DestroyObject() {
            for (int i = 0; i < ItemList.Count; i++)
            {
                UnityEngine.Object.DestroyObject((GameObject)ItemList[i]);
            }
            ItemList.Clear();
        }

        public void ShowProgress(string bar) { }
        #endregion


        /// <summary>
        /// 设置提交反馈信息等待显示
        /// </summary>
        public void UploadImageSuccessful()
        {
            // Clears the input, then simulates a click on the record tab. That reaches the same
            // OnClick handlers as a real tap, including Record_BtnEvent.
            FeedbackInput.GetComponent<UIInput>().value = string.Empty;
            Record_Btn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        public void CancelUpLoad() { 
        }
        void CancelUpLoadBtnEvent(GameObject go) {
            if (cancelevent != null)
            {
                cancelevent();
            }
        }
        /// <summary>
        /// Switches tabs by sending OnClick to a tab button instead of toggling the pages directly,
        /// so whatever handles a real tap on that button also runs.
        /// </summary>
        void SetPageShow(bool bshow) {
            if (bshow)
            {
                Record_Btn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Feedback_Btn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
