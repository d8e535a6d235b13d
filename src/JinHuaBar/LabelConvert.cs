/*
 * Static helpers for NGUI labels. They set text on a child label, format whole-number money with
 * group separators, and shorten text that is too wide with a trailing ellipsis.
 */
using UnityEngine;
using System;

namespace JinHuaBar
{
    public class LabelConvert
    {
        /// <summary>
        /// 设置Label中的文本信息
        /// </summary>
        /// <param name="original"></param>
        /// <param name="txt"></param>
        public static void SetLabelText(GameObject original, string txt)
        {
            // Transform.Find with a plain name looks only among direct children for one named
            // Label.
            UILabel myLabel = original.transform.Find("Label").GetComponent<UILabel>();
            if (myLabel != null)
            {
                myLabel.text = txt;
            }
        }

        public static void SetText(GameObject original, string txt)
        {
            UILabel myLabel = original.GetComponentInChildren<UILabel>();
            if (myLabel != null)
            {
                myLabel.text = txt;
            }
        }

        public static void SetMoney(GameObject original, string txt)
        {
            string str = string.Empty;
            // A value of "0" shows as an empty label.
            if (txt != "0")
            {
                str = txt;
            }
            UILabel myLabel = original.transform.Find("Label_money").GetComponent<UILabel>();
            if (myLabel != null)
            {
                myLabel.text = str;
            }
        }


        /// <summary>
        /// 金额格式转换
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string SetTextConvertMoney(int money)
        {
            // The n format adds group separators and decimals, and the part from the last '.' is
            // cut. For example, 1234567 gives "$ 1,234,567.00" and then "$ 1,234,567" under a
            // culture such as en-US.
            string strMoney = "$ " + String.Format("{0:n}", money);
            int ilocation = strMoney.LastIndexOf('.');
            if (ilocation > 0)
                strMoney = strMoney.Substring(0, ilocation);

            return strMoney;
        }

        /// <summary>
        /// 金额格式转换不带符号“$”
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string SetTextConvertMoneyNoSign(int money)
        {
            // Same trimming as SetTextConvertMoney, but without the "$ " prefix.
            string strMoney = String.Format("{0:n}", money);
            int ilocation = strMoney.LastIndexOf('.');
            if (ilocation > 0)
                strMoney = strMoney.Substring(0, ilocation);

            return strMoney;
        }

        /// <summary>
        /// 设置labe长度
        /// </summary>
        /// <param name="ulabel"></param>
        /// <param name="txt"></param>
        /// <param name="mMinWidth"></param>
        /// <param name="mMaxWidth"></param>
        public static void SetLabelByWidth(UILabel ulabel, string txt, int mMinWidth, int mMaxWidth, bool isShowSymbol = true)
        {
            string str = txt;
            string mstr = string.Empty;
            ulabel.text = txt;
            // Text narrower than mMaxWidth is kept whole. Otherwise characters are added one at a
            // time until the label width reaches mMinWidth.
            if (ulabel.width < mMaxWidth)
            {
                return;
            }
            ulabel.text = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                ulabel.text = mstr + str[i];
                if (ulabel.width < mMinWidth)
                {
                    mstr += str[i];
                }
                else
                {
                    // With isShowSymbol, the label shows the fitting prefix plus "...". Without
                    // it, the label keeps the last tried text, which includes the character that
                    // reached mMinWidth. If no character reaches mMinWidth, the full text stays.
                    if (isShowSymbol)
                    {
                        mstr += "...";
                        ulabel.text = mstr;
                    }
                    break;
                }
            }
        }
    }

}
