/*
 * Carries the content of a confirm popup: title, message, button labels and colours, click
 * callbacks, an exit-button flag and an optional callback that supplies refreshed text. Each
 * constructor fills one button layout.
 */
using System;
using UnityEngine;

namespace GameHall
{
    /// <summary>弹出确认框信息显示</summary>
    public class AlertInfo
    {
        string _title = string.Empty;
        string _msg = string.Empty;
        GetTextDelegate _getRefreshMsg;//每隔1s获取到的文本
        string _btnokname = string.Empty;
        bool _isShowExitRt;
        string _btnnameleft = string.Empty;
        string _btnnamelright = string.Empty;
        /// <summary>
        /// The click callbacks have getters only, so they can be set only through the constructors.
        /// They stay null when no callback is given, so a caller must check them before invoking.
        /// </summary>
        System.Action _centerEvent;
        System.Action _leftEvent;
        System.Action _rightEvent;
        int btncolorleft;
        int btncolorright;
        int btncolorcenter;

        public AlertInfo()
        {

        }

        public AlertInfo(string title, string msg)
        {
            _title = title;
            _msg = msg;
        }

        public AlertInfo(string title, string msg, bool isshowExit)
        {
            _title = title;
            _msg = msg;
            _isShowExitRt = isshowExit;
        }

        /// <summary>只按钮 点击事件</summary>
        public AlertInfo(string title, string msg, Action centerFunc)
        {
            _title = title;
            _msg = msg;
            _centerEvent += centerFunc;
        }

        /// <summary>只按钮 自定义文本 点击事件</summary>
        public AlertInfo(string title, string msg, string btnlable, Action okFunc)
        {
            _title = title;
            _msg = msg;
            _btnokname = btnlable;
            _centerEvent += okFunc;
        }

        public AlertInfo(string title, string msg, string btnlable)
        {
            _title = title;
            _msg = msg;
            _btnokname = btnlable;
        }

        public AlertInfo(string title, string msg, string btnlable, bool isshowExit)
        {
            _title = title;
            _msg = msg;
            _btnokname = btnlable;
            _isShowExitRt = isshowExit;
        }

        public AlertInfo(string title, string msg, string btnlable, Action cenFunc, bool isshowExitrt)
        {
            _title = title;
            _msg = msg;
            _btnokname = btnlable;
            _centerEvent += cenFunc;
            _isShowExitRt = isshowExitrt;
        }

        /// <summary>
        /// Two-button layout. The BtnColor values are stored as ints for the Btncolor properties.
        /// No constructor sets the centre colour, so it stays 0 unless the property is set.
        /// </summary>
        public AlertInfo(string title, string msg, string btnlableleft, string btnlableright, Action leftFunc, Action rightFunc, BtnColor left, BtnColor right, bool isshowExit)
        {
            _title = title;
            _msg = msg;
            _btnnameleft = btnlableleft;
            _btnnamelright = btnlableright;
            btncolorleft = (int)left;
            btncolorright = (int)right;
            _leftEvent += leftFunc;
            _rightEvent += rightFunc;
            _isShowExitRt = isshowExit;
        }
        /// <summary>
        /// 增加定时刷新回调
        /// </summary>
        public AlertInfo(string title, string msg, string btnlableleft, string btnlableright, Action leftFunc, Action rightFunc, BtnColor left, BtnColor right, bool isshowExit, GetTextDelegate refreshMsg)
        {
            _title = title;
            _msg = msg;
            _btnnameleft = btnlableleft;
            _btnnamelright = btnlableright;
            btncolorleft = (int)left;
            btncolorright = (int)right;
            _leftEvent += leftFunc;
            _rightEvent += rightFunc;
            _isShowExitRt = isshowExit;
            _getRefreshMsg = refreshMsg;
        }
		
		public GetTextDelegate GetRefreshMsg
        {
            get { return _getRefreshMsg; }
			set { _getRefreshMsg = value; }	
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Message
        {
            // The getter adds a fixed "[000000]" prefix that the setter does not store, so reading
            // the message back does not return the exact string that was set.
            get { return "[000000]" + _msg; }
            set { _msg = value; }
        }

        public string Btnnameleft
        {
            get { return _btnnameleft; }
            set { _btnnameleft = value; }
        }

        public string Btnnamelright
        {
            get { return _btnnamelright; }
            set { _btnnamelright = value; }
        }

        public bool IsShowExitRt
        {
            get { return _isShowExitRt; }
            set { _isShowExitRt = value; }
        }

        public string Btnokname
        {
            get { return _btnokname; }
            set { _btnokname = value; }
        }
        
        public int Btncolorleft
        {
            get { return btncolorleft; }
            set { btncolorleft = value; }
        }

        public int Btncolorright
        {
            get { return btncolorright; }
            set { btncolorright = value; }
        }

        public int Btncolorcenter
        {
            get { return btncolorcenter; }
            set { btncolorcenter = value; }
        }

        public System.Action CenterEvent
        {
            get { return _centerEvent; }
        }

        public System.Action LeftEvent
        {
            get { return _leftEvent; }
        }

        public System.Action RightEvent
        {
            get { return _rightEvent; }
        }
    }
}
