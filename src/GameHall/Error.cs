/*
 * Shows an error message box with IMGUI and pauses the game while it is open. Warning stores the
 * text, marks the box visible and sets Time.timeScale to 0. Refresh draws only after MenuBase.Show
 * has hooked it to the GUI event, so Warning alone does not make anything appear. CLOSE hides the
 * box and sets the time scale back to 1, and COPY copies the message to the clipboard.
 */
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 帮助上报
    /// </summary>
    public class Error : MenuBase
    {
        /// <summary>
        /// 全局管理差错的
        /// </summary>
        protected static Error _singleton;
        protected GUIStyle _ErrorLabelStyle;
        protected string _ErrorMsg;
        protected bool _bShow;
        public Error()
        {
            _ErrorMsg = "i found a error,but i don't why";
            this._bShow = false;
        }
        /// <summary>
        /// 外界用来访问的属性
        /// </summary>
        public static Error instance
        {
            get
            {
                if (_singleton == null)
                {
                    // Created on first access; every later access returns the same instance.
                    _singleton = new Error();

                }
                return _singleton;
            }
        }
        protected GUIStyle _buttonStyle;
        public void Init()
        {

        }
        /// <summary>
        /// 重写SetStyle
        /// </summary>
        protected override void SetStyle()
        {
            // Styles are built from GUI.skin, which Unity only allows inside GUI callbacks, so
            // this runs from the preGUIEvent hook and not from the constructor.
            this._ErrorLabelStyle = new GUIStyle(GUI.skin.box);
            this._ErrorLabelStyle.fontSize = 14;
            this._ErrorLabelStyle.normal.textColor = ColorRGB(255, 255, 255); ;
            this._ErrorLabelStyle.wordWrap = true;
            this._ErrorLabelStyle.alignment = TextAnchor.UpperLeft;
            this._buttonStyle = new GUIStyle(GUI.skin.button);
        }
        /// <summary>
        /// 自身警告打开显示
        /// </summary>
        /// <param name="sErrorMsg"></param>
        public void Warning(string sErrorMsg)
        {
            // A second Warning before CLOSE replaces the message, and the game stays paused until
            // CLOSE sets the time scale back to 1.
            _ErrorMsg = sErrorMsg;
            _bShow = true;
            //暂停游戏
            Time.timeScale = 0.0f;
        }

        /// <summary>
        /// 重写Refresh方法，ONGUI的显示
        /// </summary>
        protected override void Refresh()
        {
            if (_bShow)
            {
                // The box uses fixed pixel coordinates and is not scaled to the screen size.
                GUI.Label(new Rect(256, 192, 512, 384), _ErrorMsg, _ErrorLabelStyle);
            }
            ButtonEvent();
        }

        /// <summary>
        /// 底部按钮监控点击事件
        /// </summary>
        protected void ButtonEvent()
        {
            if (!_bShow)
            {
                return;
            }
            // CLOSE is tested first and each branch returns, so at most one button is handled per
            // GUI pass.
            if (GUI.Button(new UnityEngine.Rect(665.6f, 576.0f, 102.4f, 38.4f), "CLOSE", _buttonStyle))
            {
                _bShow = false;
                Time.timeScale = 1.0f;
                return;
            }

            if (GUI.Button(new UnityEngine.Rect(563.2f, 576, 102.4f, 38.4f), "COPY", _buttonStyle))
            {
                // A temporary TextEditor with all its text selected is used to put the message on
                // the system clipboard.
                TextEditor myText = new TextEditor();
                myText.content = new GUIContent(_ErrorMsg);
                myText.SelectAll();
                myText.Copy();
                return;
            }


        }

    }
}
