/*
 * A name-change dialog built on ViewBase. InitView wires the exit, random-name and OK buttons,
 * shows the player's head frame and icon, clears the input and locks the UI mask. User actions
 * come back out as the exit, finish and clickBtnRandom events. An owner can put a name into the
 * field with ChangeRanName and reset the dialog with ShowUI. The name is checked for emptiness
 * when the field loses focus and again on OK, and OnValueChange trims long input as it is typed.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace GameHall
{
    public class ChangeNameView : ViewBase
    {
        public delegate void ClickBtnRandom(GameObject go);

        private Transform _panel;

        private Transform _error;

        private UIInput _input;

        public event Action<bool> exit;
        public event Action<string> finish;
        public event ClickBtnRandom clickBtnRandom;

        public ChangeNameView(UIAsset asset)
            : base(asset)
        {

        }

        //初始化视图
        protected override void InitView()
        {
            base.InitView();

            _panel = _view.transform;
            _panel.GetComponent<UIPanel>().depth = 15;

            _error = _panel.transform.Find("error");

            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetTarget(_panel.Find("btn_exit").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj(Exit);
            //根据需求关闭
            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).IsPressTruePlaySound = false;



            EffectButtonEvent.Get(_panel.Find("btnRndom").gameObject).SetTarget(_panel.Find("btnRndom").gameObject);
            EffectButtonEvent.Get(_panel.Find("btnRndom").gameObject).SetPlayTweenFinishCallBackWithObj(ClickBtnRan);
            InputMng.instance.Add(_panel.Find("btn_exit").gameObject, Exit);
            _panel.Find("Label_tips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200106");
            EffectButtonEvent.Get(_panel.Find("btn_ok").gameObject).SetTarget(_panel.Find("btn_ok").gameObject, _panel.Find("btn_ok").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_ok").gameObject).SetPlayTweenFinishCallBackWithObj(OKClick);

            _input = _panel.Find("input_name").GetComponent<UIInput>();

            UIEventListener.Get(_input.gameObject).onSelect += SelectName;
            EventDelegate.Add(_input.onChange, OnValueChange);

            UILabel sw = _panel.Find("Label_msg").GetComponent<UILabel>();


            sw.text = TextManager.Instance.GetByID("200024");
            _error.gameObject.SetActive(false);
            _input.value = string.Empty;

            _view.SetActive(true);

            SetHeadIcon();


            UIMask.Instance.Lock("ChangeNameMediator", 14);

        }

        private void SetHeadIcon()
        {
            UISprite tbk = _panel.Find("head/box").GetComponent<UISprite>();
            UITexture Icon = _panel.Find("head/icon").GetComponent<UITexture>();
            PlayerProxy ins = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;

            string HID = ins.MyInfo.HeadID;
            // The eighth character of HeadID is turned into a number by subtracting the code of
            // '0' (48), so HeadID needs at least eight characters. A '0' there selects the "男框"
            // sprite and any other character selects "女框".
            int sex = (int)HID[7] - 48;
            if (sex == 0)
            {
                tbk.spriteName = "男框";
            }
            else
            {
                tbk.spriteName = "女框";
            }
            Icon.mainTexture = HeadPortraitView.FindHeadIconToID("0" + HID);
        }

        /// <summary>
        /// Forwards the request to clickBtnRandom and hides any error left from an earlier check.
        /// </summary>
        private void ClickBtnRan(GameObject go)
        {
            if (go != null)
            {
                clickBtnRandom(go);
                _error.gameObject.SetActive(false);
            }
        }

        public void UpDateIsShowbtnBack(bool isShow)
        {
            if (_panel != null)
            {
                _panel.Find("btn_back").gameObject.SetActive(isShow);
            }

        }


        //显示视图
        public void ShowUI()
        {
            _error.gameObject.SetActive(false);
            _input.value = string.Empty;
            _view.SetActive(true);
        }



        private void Exit(GameObject go)
        {
            if (exit != null)
            {
                exit(true);
            }
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, CheckName does not run when finish has no subscriber,
        /// so no error is shown. Otherwise a failed check blocks finish and shows the error.
        /// </summary>
        private void OKClick(GameObject go)
        {
            if (finish != null && CheckName())
            {
                finish(_input.value);
            }
        }

        private bool CheckName()
        {
            bool isTrue = true;
            UILabel str = _error.Find("Label").GetComponent<UILabel>();

            // Only an empty value is rejected here; length is limited separately by OnValueChange.
            if (string.IsNullOrEmpty(_input.value))
            {
                _error.gameObject.SetActive(true);
                str.text = TextManager.Instance.GetByID("200025");

                isTrue = false;
            }

            return isTrue;
        }

        private void SelectName(GameObject go, bool state)
        {
            // Validation runs when the field loses focus (state false), not when it gains it.
            if (!state)
            {
                CheckName();
            }
        }

        private void OnValueChange()
        {
            string temp = _input.value;

            string strT = string.Empty;
            // Each character outside the bracketed class becomes two characters. strT therefore
            // gets one character longer per such character, and its length gates the trimming
            // below.
            strT = System.Text.RegularExpressions.Regex.Replace(temp, "[^-x00-xff ~!@#$%&*()_+|\\={};:'\"/?.,<>]", "aa");

            string realStr = string.Empty;

            // Trimming needs strT longer than 14 and the raw text longer than seven characters.
            // The loop then counts one per character that is a single UTF-8 byte and two
            // otherwise, and cuts just before the character that pushes the count past 14. For
            // example, eight multi-byte characters count 2, 4, …, 14, then 16 at index 7, which
            // leaves the first seven.
            if (strT.Length > 14 && temp.Length > 7)
            {
                int tempint = 0;

                for (int i = 0; i < temp.Length; i++)
                {

                    byte[] byte_len = System.Text.Encoding.UTF8.GetBytes(temp.Substring(i, 1));

                    if (byte_len.Length == 1)
                    {
                        tempint++;
                    }
                    else
                    {
                        tempint += 2;
                    }


                    if (tempint > 14)
                    {
                        _input.value = temp.Substring(0, i);
                        return;
                    }


                }
            }

        }

        /// <summary>
        /// Sets the field and clears focus on this input and on NGUI's static selection before
        /// refreshing the label. The new value then shows without the field staying in edit mode.
        /// </summary>
        public void ChangeRanName(string name)
        {
            _input.value = name;
            _input.RemoveFocus();
            _input.isSelected = false;
            UIInput.selection = null;
            _input.UpdateLabel();
        }

    }
}
