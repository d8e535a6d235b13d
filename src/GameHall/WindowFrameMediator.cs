/*
 * Replaces the desktop window frame with an in-game title bar. On SHOW it instantiates a frame
 * prefab under Main, wires close, minimise, light and drag controls, and offers four window sizes
 * as fractions of the monitor width. The chosen size is saved in PlayerPrefs. It is applied
 * through Screen.SetResolution, or, while the light-mode flag is on, by centring the native window
 * with SetWindowPos. The light button toggles a separate companion window, found by title or else
 * by class, launching its executable when absent and sending it "on" or "off" in a COPYDATASTRUCT.
 * Dragging moves the native window by the cursor delta since the last press or step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using System.Runtime.InteropServices;
using System.Drawing;
using System;
using PeldaVio.Comm;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace GameHall
{
    public class WindowframeMediator : MediatorBase
    {
        public new const string NAME = "WindowframeMediator";
        public const string LOAD = "WindowframeMediatorload";
        public const string SHOW = "WindowframeMediatorshow";
        public const string CLOSE = "WindowframeMediatorclose";
        public const string DESTROY = "WindowframeMediatordestroy";
        public const string CLOSEONOFFLIGHT = "WindowframeMediatorclose on off light";
        public const string OFFLIGHT = "WindowframeMediatoroff light";

        /// <summary>
        /// 当前选择的下标
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// 窗口名字标签
        /// </summary>
        private UISprite windowFrameSprite;
        /// <summary>
        /// 分辨率选择list
        /// </summary>
        private GameObject selectObj;
        /// <summary>
        /// 最小化游戏界面
        /// </summary>
        private GameObject minObject;
        /// <summary>
        /// 灯视窗口进程
        /// </summary>
        private Process process;
        /// <summary>
        /// 通用节点
        /// </summary>
        private GameObject commonObj;
        /// <summary>
        /// 打牌吧开灯节点
        /// </summary>
        private GameObject gamewordObj;
        /// <summary>
        /// panel灯管机关
        /// </summary>
        private bool flag;

        /// <summary>
        /// 灰色
        /// </summary>
        private UnityEngine.Color grey = new Color32(159, 159, 159, 255);
        /// <summary>
        /// 白色
        /// </summary>
        private UnityEngine.Color white = UnityEngine.Color.white;

        private GameObject[] btnObjs = new GameObject[4];
        /// <summary>
        /// labels and btnPositions are filled by ShowUI in the same order as percent, and SetSelect
        /// indexes all three together.
        /// </summary>
        private UILabel[] labels = new UILabel[4];
        private Transform[] btnPositions = new Transform[4];

        /// <summary>
        /// Window width as a fraction of monitor width; index 1 (0.5) is the preferred default, and
        /// index 3 (0.9) is forced on monitors 1024 pixels wide or less.
        /// </summary>
        private float[] percent = { 0.4f, 0.5f, 0.6f, 0.9f };
        /// <summary>
        /// Screen-pixel cursor positions: lastPoint is set on press and after each drag step, while
        /// currPoint holds the latest reading.
        /// </summary>
        private Point lastPoint = new Point();
        private Point currPoint = new Point();
        /// <summary>
        /// PlayerPrefs key whose value looks like "select-2"; ShowUI reads the number after the
        /// dash.
        /// </summary>
        private string defaultSelect = "defaultSelect";

        public WindowframeMediator() : base(NAME) { }

        /// <summary>
        /// Nothing is built here; the frame is created only when SHOW arrives.
        /// </summary>
        public override void Init()
        {
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> _interests = new List<string>();
            _interests.Add(SHOW);
            _interests.Add(LOAD);
            _interests.Add(CLOSE);
            _interests.Add(DESTROY);
            _interests.Add(CLOSEONOFFLIGHT);
            _interests.Add(OFFLIGHT);
            return _interests;
        }


        /// <summary>
        /// Of the listed interests, LOAD, CLOSE and DESTROY match no case and have no effect.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case SHOW:
                    ShowUI();
                    break;
                case CLOSEONOFFLIGHT:
                    CloseOnOffLight();
                    break;
                case OFFLIGHT:
                    OffLight();
                    break;
            }
        }

        /// <summary>
        /// Wraps WindowsOpeator's integer handle as an IntPtr; Drag uses it to find the taskbar.
        /// </summary>
        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            return (IntPtr)WindowsOpeator.FindWindow(lpClassName, lpWindowName);
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        private void ShowUI()
        {
            // These roots are cached for RefreshLabel, so RefreshLabel needs ShowUI to have run
            // first.
            this.commonObj = GameObject.Find("common");
            this.gamewordObj = GameObject.Find("GameWorld");
            GameObject windowObj = Resources.Load<GameObject>("windows/Windows");
            GameObject windowInstantiate = GameObject.Instantiate(windowObj);
            GameObject mainObject = Main.instance.gameObject;
            windowInstantiate.transform.parent = mainObject.transform;
            windowInstantiate.transform.localPosition = Vector3.zero;

            this.windowFrameSprite = windowInstantiate.transform.Find("LeftTop/Sprite").GetComponent<UISprite>();
            Transform btnClose = windowInstantiate.transform.Find("RightTop/Btn_close");
            UIEventListener.Get(btnClose.gameObject).onClick += BtnClose;
            Transform btnMin = windowInstantiate.transform.Find("RightTop/Btn_min");
            minObject = btnMin.gameObject;
            UIEventListener.Get(btnMin.gameObject).onClick += BtnMin;
            Transform btnLight = windowInstantiate.transform.Find("RightTop/Btn_light");
            UIEventListener.Get(btnLight.gameObject).onClick += BtnLight;
            Transform transDrag = windowInstantiate.transform.Find("Drag");
            UIEventListener.Get(transDrag.gameObject).onDrag += Drag;
            UIEventListener.Get(transDrag.gameObject).onPress += DragPress;

            Transform transList = windowInstantiate.transform.Find("RightTop/ScreenSize/List");
            Transform positons = windowInstantiate.transform.Find("RightTop/ScreenSize/List/slide");
            selectObj = windowInstantiate.transform.Find("RightTop/ScreenSize/List/slide/select").gameObject;
            GameObject[] btnObjs = new GameObject[4];
            // List children must be named 0 to 3, because list_click and list_hover parse the
            // parent's name back into an index.
            for (int i = 0; i < 4; i++)
            {
                Transform btnTrans = transList.Find(i + "/Button");
                btnObjs[i] = btnTrans.gameObject;
                labels[i] = btnTrans.GetComponentInChildren<UILabel>();
                labels[i].color = grey;
                UIEventListener uiEventListener = UIEventListener.Get(btnTrans.gameObject);
                // Assigned with = rather than +=, which replaces any click or hover handler
                // already on the button.
                uiEventListener.onClick = list_click;
                uiEventListener.onHover = list_hover;
                Transform selectTrans = positons.Find(i.ToString());
                btnPositions[i] = selectTrans;
            }
            string data = PlayerPrefs.GetString(defaultSelect);
            for (int i = 0; i < percent.Length; i++)
            {
                // Buttons for sizes outside the allowed width range get their collider disabled,
                // so they cannot be clicked.
                btnObjs[i].GetComponent<Collider>().enabled = isResolutionAvailable(percent[i]);
            }

            // On a 1920-wide monitor, 0.4 gives 768 (too small), 0.5 gives 960, 0.6 gives 1152 and
            // 0.9 gives 1728, so indices 1 to 3 are usable. At 1024 or below, index 3 is chosen
            // without an availability check and the saved choice is ignored.
            if (Screen.currentResolution.width <= 1024)
            {
                SetSelect(4 - 1);
            }
            else
            {
                if (data == string.Empty)
                {
                    if (isResolutionAvailable(percent[1]))
                    {
                        SetSelect(1);
                    }
                    else
                    {
                        SetSelect(GetAvailableResolutionIndex());
                    }
                }
                else
                {
                    // The saved value is split on '-' and its second part is taken as the index;
                    // that index is rechecked against the current monitor before use.
                    string[] value = data.Split(new char[] { '-' });
                    currentIndex = Convert.ToInt32(value[1]);
                    if (isResolutionAvailable(percent[currentIndex]))
                    {
                        SetSelect(currentIndex);
                    }
                    else
                    {
                        SetSelect(GetAvailableResolutionIndex());
                    }
                }
            }
            WindowsOpeator.Create();
        }

        /// <summary>
        /// Returns the first usable index, or 1 when none is, for example on a monitor so narrow
        /// that every fraction falls under 960.
        /// </summary>
        private int GetAvailableResolutionIndex()
        {
            for (int i = 0; i < percent.Length; i++)
            {
                if (isResolutionAvailable(percent[i]))
                {
                    return i;
                }
            }
            return 1;
        }

        /// <summary>
        /// 检查分辨率是否可用
        /// </summary>
        private bool isResolutionAvailable(float percent)
        {
            bool flag = true;
            // A fraction is usable only when the rounded width lies within 960 to 1728 pixels
            // inclusive; at 2560, 0.4 (1024) passes while 0.9 (2304) fails.
            int precentWidth = Convert.ToInt32(Screen.currentResolution.width * percent);
            if (precentWidth < 960)
            {
                flag = false;
            }
            if (precentWidth > 1728)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 刷新通用节点和打牌吧开灯节点的字符串标记
        /// </summary>
        public void RefreshLabel()
        {
            UILabel[] commonLabel = this.commonObj.GetComponentsInChildren<UILabel>();
            UILabel[] gamewordLabel = this.gamewordObj.GetComponentsInChildren<UILabel>();
            // Loops to the longer of the two arrays and bounds-checks each one, so every label
            // under both roots is marked changed for NGUI to rebuild.
            int labelLen = gamewordLabel.Length > commonLabel.Length ? gamewordLabel.Length : commonLabel.Length;
            for (int i = 0; i < labelLen; i++)
            {
                if (i < commonLabel.Length)
                {
                    commonLabel[i].MarkAsChanged();
                }
                if (i < gamewordLabel.Length)
                {
                    gamewordLabel[i].MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// 检查灯视窗口是否存在，不存在创建
        /// </summary>
        private void CheckProcessExist()
        {
            // Does nothing until a process handle is held; once one is held, it relaunches the
            // companion after that process exits.
            if (this.process == null)
            {
                return;
            }
            if (process.HasExited)
            {
                OpenProcess();
            }
        }

        /// <summary>
        /// 启动灯视窗口
        /// </summary>
        public void OpenProcess()
        {
            string path = Application.dataPath;
            // The executable is looked up in the parent of Application.dataPath, not inside the
            // data folder.
            string ggpath = path.Substring(0, path.LastIndexOf("/")) + "/dapai8.exe";

            UnityEngine.Debug.Log("OpenProcessPath:" + ggpath);

            if (File.Exists(ggpath))
            {
                StringBuilder builder = new StringBuilder();
                // Arguments read " open <handle>", passing the current foreground window's handle
                // to the launched program.
                builder.Append(" open");
                builder.Append(" " + WindowsOpeator.GetForegroundWindow());

                XDataMessage.ShellExecuteX(0, ggpath, builder.ToString(), string.Empty);
            }
        }

        private void SetSelect(int index)
        {
            // Only the chosen label is turned white here; list_click calls SetLabelsGrey first so
            // the others are greyed.
            labels[index].color = white;
            TweenPosition.Begin(selectObj, 0.2f, btnPositions[index].localPosition);
            PlayerPrefs.SetString(defaultSelect, "select-" + index);
            PlayerPrefs.Save();
            SetResolution(percent[index]);
            // Labels are refreshed immediately and once more on the following frame.
            Main.instance.StartCoroutine(DelayRefreshLabel());
        }

        private IEnumerator DelayRefreshLabel()
        {
            RefreshLabel();
            yield return 0;
            RefreshLabel();
        }

        private void SetResolution(float rate)
        {
            int precentWidth = Convert.ToInt32(Screen.currentResolution.width * rate);
            int precentHeight = Convert.ToInt32(Screen.currentResolution.height * rate);

            int width = precentWidth;
            // Height follows width at 16:9 whatever the monitor's own aspect, so 1920 × 0.5 gives
            // 960 × 540.
            int height = precentWidth * 9 / 16;

            // In light mode the native window is centred: a 1920×1080 monitor at 0.5 gives
            // position (480, 270) and size 960×540. Otherwise Unity's windowed SetResolution is
            // used.
            if (flag)
            {
                int resultX = (Screen.currentResolution.width - width) / 2;
                int resultY = (Screen.currentResolution.height - height) / 2;
                //配合灯管
                WindowsOpeator.SetWindowPos(WindowsOpeator.GetForegroundWindow(), 0, resultX, resultY, width, height, Convert.ToUInt32(WindowsOpeator.SWP_FLAGS.SWP_SHOWWINDOW));
            }
            else
            {
                Screen.SetResolution(width, height, false);
            }
        }

        /// <summary>
        /// 盖灯按钮的回调
        /// </summary>
        private void BtnLight(GameObject g)
        {
            // 盖灯
            int intPtr = 0;
            // The handle sent as dwData is whichever window is in the foreground when the button
            // fires.
            IntPtr selfIntPtr = WindowsOpeator.GetForegroundWindow();
            WindowsOpeator.COPYDATASTRUCT copyStruct;
            string content = "on";
            // A true flag means light mode is on, so this click turns it off: the minimise button
            // returns and the message is "off".
            if (flag)
            {
                //找到客户端窗口
                intPtr = WindowsOpeator.FindWindow(null, "打牌吧开灯");
                if (intPtr == 0)
                {
                    intPtr = WindowsOpeator.FindWindow("TESTWIN", null);
                }
                minObject.SetActive(true);
                content = "off";
            }
            else
            {
                //找到客户端窗口
                intPtr = WindowsOpeator.FindWindow(null, "打牌吧开灯");
                if (intPtr == 0)
                {
                    intPtr = WindowsOpeator.FindWindow("TESTWIN", null);
                }
                // When the companion is not running it is launched, but intPtr stays 0, so no
                // message is sent on this click.
                if (intPtr == 0)
                {
                    OpenProcess();
                }

                minObject.SetActive(false);
            }

            // The mode flips even when no companion window was found.
            flag = !flag;

            if (intPtr == 0)
            {
                return;
            }
            //内容
            byte[] _StructBye = Encoding.Default.GetBytes(content);
            int count = _StructBye.Length;
            copyStruct.dwData = selfIntPtr;
            copyStruct.lpData = content;
            // cbData is the encoded byte count plus one, for example 3 for "on".
            copyStruct.cbData = _StructBye.Length + 1;
            //发送关灯指令
            WindowsOpeator.SendMessageToWinform(intPtr, copyStruct);
        }

        /// <summary>
        /// Forces light mode off. It does nothing when no companion window exists; otherwise it
        /// clears flag, shows the minimise button and sends "off".
        /// </summary>
        public void OffLight()
        {
            IntPtr selfIntPtr = WindowsOpeator.GetForegroundWindow();
            //找到客户端窗口
            int intPtr = WindowsOpeator.FindWindow(null, "打牌吧开灯");
            if (intPtr == 0)
            {
                intPtr = WindowsOpeator.FindWindow("TESTWIN", null);
            }
            if (intPtr == 0)
            {
                return;
            }

            WindowsOpeator.COPYDATASTRUCT copyStruct;
            string content = "off";

            minObject.SetActive(true);

            flag = false;
            //内容
            byte[] _StructBye = Encoding.Default.GetBytes(content);
            int count = _StructBye.Length;
            copyStruct.dwData = selfIntPtr;
            copyStruct.lpData = content;
            copyStruct.cbData = _StructBye.Length + 1;
            //发送关灯指令
            WindowsOpeator.SendMessageToWinform(intPtr, copyStruct);
        }

        /// <summary>
        /// 关闭按钮的回调
        /// </summary>
        private void BtnClose(GameObject g)
        {
            callExitApp();
        }

        private void callCancel()
        {

        }

        private void callExitApp()
        {
            //退出游戏
            CloseOnOffLight();
            // The companion window, if any, is closed before the app is asked to exit.
            XDataMessage.ExitApp();
        }

        public void CloseOnOffLight()
        {
            //找到客户端窗口
            int _intPtr = WindowsOpeator.FindWindow(null, "打牌吧开灯");
            if (_intPtr == 0)
            {
                _intPtr = WindowsOpeator.FindWindow("TESTWIN", null);
            }
            if (_intPtr == 0)
            {
                return;
            }

            // The companion is looked up by title, then by class, and is closed through
            // XDataMessage only when found.
            XDataMessage.CloseWindowFrm(_intPtr);
        }

        /// <summary>
        /// 最小化按钮的回调
        /// </summary>
        private void BtnMin(GameObject g)
        {
            // Main is marked as minimised before the foreground window is minimised.
            Main.instance.IsMinWindow = true;
            WindowsOpeator.ShowWindow(WindowsOpeator.GetForegroundWindow(), Convert.ToUInt32(WindowsOpeator.ShowWindowEnum.Minimize));
        }

        //将父view的坐标设置成可拖拽的
        IntPtr selfIntPtr = IntPtr.Zero;
        private void Drag(GameObject g, Vector2 delta)
        {
            //获取到自身的句柄，可能有点问题
            if (selfIntPtr == IntPtr.Zero)
            {
                // Cached from the foreground window on the first drag and reused by every later
                // drag.
                selfIntPtr = WindowsOpeator.GetForegroundWindow();
            }
            Point diffPoint = new Point();
            WindowsOpeator.GetCursorPos(out currPoint);
            // Delta since the previous step; a cursor moving from (500, 300) to (510, 295) moves
            // the window by (10, -5).
            diffPoint.X = currPoint.X - lastPoint.X;
            diffPoint.Y = currPoint.Y - lastPoint.Y;

            WindowsOpeator.RECT selfrect = new WindowsOpeator.RECT();
            WindowsOpeator.GetWindowRect(selfIntPtr, ref selfrect);

            lastPoint = currPoint;

            WindowsOpeator.RECT taskbarRect = new WindowsOpeator.RECT();
            IntPtr taskbarIntPtr = FindWindow("Shell_TrayWnd", null);
            WindowsOpeator.GetWindowRect(taskbarIntPtr, ref taskbarRect);

            int windowWidth = Screen.currentResolution.width;
            int windowHeight = Screen.currentResolution.height;

            int offset = 0;
            int toBottomHeight = 0;

            // In light mode the move is adjusted for the taskbar: a top taskbar's height is
            // subtracted from Y, a left taskbar's width from X, and a bottom or right taskbar adds
            // nothing. When none of the four tests matches, the window does not move.
            if (flag)
            {
                if (taskbarRect.Top <= 0 && taskbarRect.Left <= 0 && taskbarRect.Right >= windowWidth)//在上
                {
                    toBottomHeight = taskbarRect.Bottom - taskbarRect.Top;
                    WindowsOpeator.SetWindowPos(selfIntPtr, 0, selfrect.Left + diffPoint.X, selfrect.Top + diffPoint.Y - toBottomHeight, Screen.width, Screen.height, Convert.ToUInt32(WindowsOpeator.SWP_FLAGS.SWP_SHOWWINDOW));
                }
                if (taskbarRect.Bottom >= windowHeight && taskbarRect.Left <= 0 && taskbarRect.Right >= windowWidth)//在下
                {
                    WindowsOpeator.SetWindowPos(selfIntPtr, 0, selfrect.Left + diffPoint.X, selfrect.Top + diffPoint.Y, Screen.width, Screen.height, Convert.ToUInt32(WindowsOpeator.SWP_FLAGS.SWP_SHOWWINDOW));
                }
                if (taskbarRect.Left <= 0 && taskbarRect.Bottom >= windowHeight && taskbarRect.Top <= 0)//在左
                {
                    offset = taskbarRect.Right - taskbarRect.Left;
                    WindowsOpeator.SetWindowPos(selfIntPtr, 0, selfrect.Left + diffPoint.X - offset, selfrect.Top + diffPoint.Y, Screen.width, Screen.height, Convert.ToUInt32(WindowsOpeator.SWP_FLAGS.SWP_SHOWWINDOW));
                }
                if (taskbarRect.Top <= 0 && taskbarRect.Bottom >= windowHeight && taskbarRect.Right >= windowWidth)//在右
                {

                    offset = taskbarRect.Right - taskbarRect.Left;
                    WindowsOpeator.SetWindowPos(selfIntPtr, 0, selfrect.Left + diffPoint.X, selfrect.Top + diffPoint.Y, Screen.width, Screen.height, Convert.ToUInt32(WindowsOpeator.SWP_FLAGS.SWP_SHOWWINDOW));
                }
            }
            else
            {
                WindowsOpeator.SetWindowPos(selfIntPtr, 0, selfrect.Left + diffPoint.X, selfrect.Top + diffPoint.Y, Screen.width, Screen.height, Convert.ToUInt32(WindowsOpeator.SWP_FLAGS.SWP_SHOWWINDOW));
            }
        }

        /// <summary>
        /// Records the cursor on both press and release, so the first Drag delta starts from where
        /// the press began.
        /// </summary>
        private void DragPress(GameObject g, bool ispressed)
        {
            Point curPoint = new Point();
            WindowsOpeator.GetCursorPos(out curPoint);
            lastPoint = curPoint;
        }

        private void list_click(GameObject g)
        {
            // The index comes from the button's parent name, so parent "2" selects 0.6 of the
            // monitor width.
            int index = Convert.ToInt32(g.transform.parent.name);
            currentIndex = index;
            SetLabelsGrey();
            labels[index].color = white;
            SetSelect(index);
        }

        private void list_hover(GameObject g, bool flag)
        {
            int index = Convert.ToInt32(g.transform.parent.name);
            UILabel label = g.transform.Find("Label").GetComponent<UILabel>();
            // The current selection stays white whatever the hover state.
            if (index == currentIndex)
            {
                label.color = white;
                return;
            }
            if (flag)
            {
                label.color = white;
            }
            else
            {
                label.color = grey;
            }
        }
        private void SetLabelsGrey()
        {
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].color = grey;
            }
        }
    }
}
