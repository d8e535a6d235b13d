/*
 * A dialog for entering a name and an 18-character ID number. InitView wires the exit and finish
 * buttons, filters ID input on every change, and validates each field when it loses focus. It also
 * clears both fields and their error markers and locks the UI mask under the mediator's NAME.
 * btn_exit raises exit through its tween callback and exitBox through InputMng. btn_finish raises
 * finish with both values only after CheckName and CheckID pass. CheckID relies on CheckCardStr,
 * which checks length, digits, a two-character prefix, an embedded date and a weighted check
 * character in turn.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameHall
{
    public class IDVerificationView : ViewBase
    {
        private Transform _panel;

        private UIInput _inputName;

        private UIInput _ID;


        public event Action<bool> exit;
        public event Action<string, string> finish;
        public event Action<GameObject> exitBox;

        public IDVerificationView(UIAsset asset)
            : base(asset)
        {

        }

        //初始化视图
        protected override void InitView()
        {
            base.InitView();

            _panel = _view.transform;

            _panel.GetComponent<UIPanel>().depth = 15;

            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetTarget(_panel.Find("btn_exit").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj(ExitVew);
            //根据需求关闭
            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).IsPressTruePlaySound = false;
            // InputMng receives exitBox's delegate value as it stands at this point, so handlers
            // subscribed later are not reached through this path.
            InputMng.instance.Add(_panel.Find("btn_exit").gameObject, exitBox);
            EffectButtonEvent.Get(_panel.Find("btn_finish").gameObject).SetTarget(_panel.Find("btn_finish").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_finish").gameObject).SetPlayTweenFinishCallBackWithObj(OKClick);


            _inputName = _panel.Find("input_name").GetComponent<UIInput>();
            _ID = _panel.Find("input_id").GetComponent<UIInput>();
            EventDelegate.Add(_ID.onChange, OnValueChangeId);

            UIEventListener.Get(_inputName.gameObject).onSelect += SelectName;
            UIEventListener.Get(_ID.gameObject).onSelect += SelectID;


            _inputName.value = string.Empty;
            _inputName.transform.Find("error").gameObject.SetActive(false);
            _ID.value = string.Empty;
            _ID.transform.Find("error").gameObject.SetActive(false);

            // The lock is keyed by the mediator's NAME so that the mediator's Exit can release it.
            UIMask.Instance.Lock(IDVerificationMediator.NAME, 14);
        }

        private void OnValueChangeName()
        {
            string temp = _inputName.value;
            string strT = string.Empty;
            temp = _inputName.value;

            string strR = string.Empty;
            strR = System.Text.RegularExpressions.Regex.Replace(temp, "[^-x00-xff ~!@#$%&*()_+|\\={};:'\"/?.,<>]", "aa");

            string realStr = string.Empty;
            Debug.Log(strT.Length);

            if (strR.Length > 14 && temp.Length < 7)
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
                        _inputName.value = temp.Substring(0, i);
                        return;
                    }


                }

            }

        }


        private void OnValueChangeId()
        {
            string strT = _ID.value;
            // Input of up to 16 characters goes through a digit check, and 17 characters are left
            // as typed. At 18 characters only the last one is checked for a letter or digit, and
            // anything longer is cut to its first 18.
            if (strT.Length < 17)
            {
                for (int i = 0; i < strT.Length; i++)
                {
                    char a = strT[i];
                    if (a >= '0' && a <= '9')
                    {
                        _ID.value = strT;
                    }
                    else
                    {
                        _ID.value = strT.Substring(0, i);
                    }

                }
            }
            else if (strT.Length == 18)
            {
                for (int i = 0; i < strT.Length; i++)
                {
                    char a = strT[i];
                    if (i == strT.Length - 1)
                    {
                        if ((a >= '0' && a <= '9') || (a >= 'a' && a <= 'z') || (a >= 'A' && a <= 'Z'))
                        {
                            _ID.value = strT;
                        }
                        else
                        {
                            _ID.value = strT.Substring(0, i);
                        }

                    }
                }
            }
            // For example, pasting 20 characters keeps the first 18.
            if (strT.Length > 18)
            {
                _ID.value = strT.Substring(0, 18);
                return;
            }

        }


        //显示视图
        public void ShowUI()
        {
            // Resets both fields and hides their error markers before showing the view again.
            _inputName.value = string.Empty;
            _inputName.transform.Find("error").gameObject.SetActive(false);
            _ID.value = string.Empty;
            _ID.transform.Find("error").gameObject.SetActive(false);
            _view.SetActive(true);
        }

        private void Exit(GameObject go, bool ispress)
        {
            if (exit != null && ispress)
            {
                exit(true);
            }
        }

        private void ExitVew(GameObject go)
        {
            if (exit != null)
            {
                exit(true);
            }
        }


        private void SelectName(GameObject go, bool state)
        {
            // Each field is validated when it loses focus (state false).
            if (!state)
            {
                CheckName();
            }
        }

        private void SelectID(GameObject go, bool state)
        {
            if (!state)
            {
                CheckID();
            }
        }

        private bool CheckName()
        {
            bool isTrue = true;
            Transform tran = _inputName.transform.Find("error");
            UILabel str = tran.Find("Label").GetComponent<UILabel>();

            // Names shorter than two characters also fail, so "A" is rejected.
            if (string.IsNullOrEmpty(_inputName.value) || _inputName.value.Length < 2)
            {
                tran.gameObject.SetActive(true);
                str.text = TextManager.Instance.GetByID("200074");

                isTrue = false;
            }

            return isTrue;
        }

        private bool CheckID()
        {
            bool isTrue = true;
            Transform tran = _ID.transform.Find("error");
            UILabel str = tran.Find("Label").GetComponent<UILabel>();

            // An empty ID and a malformed ID show different messages.
            if (string.IsNullOrEmpty(_ID.value))
            {
                tran.gameObject.SetActive(true);
                str.text = TextManager.Instance.GetByID("200076");

                isTrue = false;
            }
            else if (!CheckCardStr(_ID.value))
            {
                tran.gameObject.SetActive(true);
                str.text = TextManager.Instance.GetByID("200075");

                isTrue = false;
            }

            return isTrue;
        }

        /*
         * 身份证号码检测
         * @param cardid 身份证号
         * @return  true/false
         */
        private bool CheckCardStr(string cardid)
        {
            //必须为18位
            if (cardid.Length != 18)
            {
                return false;
            }

            //验证数字
            long num = 0;
            // The first 17 characters must parse as a long of at least 10^16. With exactly 17
            // characters, that allows only digits with a non-zero first one, so every int.Parse in
            // the checksum loop below receives a digit. The whole string, with x or X turned into
            // 0, must also parse.
            if (!long.TryParse(cardid.Remove(17), out num) || num < Math.Pow(10, 16)
                || !long.TryParse(cardid.Replace('x', '0').Replace('X', '0'), out num))
            {
                return false;
            }

            //验证地区
            string arrCh = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
            // The first two characters must occur somewhere in arrCh as a substring.
            if (arrCh.IndexOf(cardid.Remove(2)) == -1)
            {
                return false;
            }

            //验证日期
            string dateStr = cardid.Substring(6, 8).Insert(6, "-").Insert(4, "-");
            DateTime date = new DateTime();
            // dateStr takes characters 7 to 14 and inserts at index 6 before index 4, so the
            // second insert position is not shifted by the first. For example, "19900101" becomes
            // "199001-01" and then "1990-01-01", while "19900230" fails to parse.
            if (!DateTime.TryParse(dateStr, out date))
            {
                return false;
            }

            //验证校验码
            string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
            string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
            char[] Ai = cardid.Remove(17).ToCharArray();
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                // Each of the first 17 digits is multiplied by its weight in Wi, and the products
                // are summed.
                sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
            }
            int y = -1;
            // The remainder of sum divided by 11 indexes arrVarifyCode and must equal the
            // lowercased last character. For example, a sum of 101 leaves remainder 2, which
            // requires "x" or "X".
            Math.DivRem(sum, 11, out y);
            if (arrVarifyCode[y] != cardid.Substring(17, 1).ToLower())
            {
                return false;
            }
            return true;//符合GB11643-1999标准 
        }

        private void OKClick(GameObject go)
        {
            // Because && short-circuits, the ID is checked, and its error shown, only after the
            // name passes.
            if (finish != null && CheckName() && CheckID())
            {
                finish(_inputName.value, _ID.value);
            }
        }

    }
}
