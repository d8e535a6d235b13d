/*
 * Runs an in-game debug console drawn with Unity's immediate-mode GUI. Log calls from any thread
 * queue records in a locked list. Refresh hands each batch to an end-of-frame coroutine, which
 * appends it to the displayed lines and moves the oldest past the display cap into a history list.
 * The console window shows those lines colored by level, plus a command field and five buttons. A
 * typed command is resolved by reflection to a public method of this class with the same name, and
 * its text after the first space is passed as a single string argument. Log upload gathers
 * history, displayed and temp records into one text, oldest first, and hands it to Main.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using GameHall;
using PeldaVio.GameHall;

namespace Common
{
    /// <summary>
    /// Derives from MenuBase and overrides SetStyle, Refresh and KeyUpEvent. Any public method with
    /// zero parameters or one string parameter can also be run as a console command, because
    /// TryExecute looks methods up by name.
    /// </summary>
    public class Console : MenuBase
    {
        #region FIELDS

        /// <summary>
        /// Set by the constructor. The static event accessors and the static coroutines dereference
        /// it directly, so an instance must exist before they run.
        /// </summary>
        protected static Console _singleton;
        /// <summary>
        /// Built once in the constructor, in the form "OS | 4096MB", then the CPU on the next line,
        /// then "GPU | 1024M" on the line after.
        /// </summary>
        protected string _sSystemInfo;
        /// <summary>
        /// Bit flags for the windows that are shown, toggled with XOR in ChangeStatus.
        /// </summary>
        protected DisplayMask _displayMask;
        /// <summary>
        /// Bit flags for the windows that are collapsed to their title bar, toggled with XOR in
        /// ChangeMinimizeStatus.
        /// </summary>
        protected DisplayMask _minimizeMask;
        /// <summary>
        /// Bound to the command text field (64 characters at most). It is reset to empty after each
        /// non-empty TryExecute.
        /// </summary>
        protected string _sUserCommand;
        /// <summary>
        /// Text of the upload button. TryUpload rewrites it at each stage, so the button also shows
        /// upload progress.
        /// </summary>
        static public string uploadStr = "上传日志";

        /// <summary>
        /// Cap on _consoleDisplay. AddRangeHistory moves anything beyond it into _consoleHistory.
        /// The setter writes it to PlayerPrefs, but this initializer does not read it back.
        /// </summary>
        static private int _maxDisplayCount = 100;
        /// <summary>
        /// Line count of _consoleDisplay, kept in step by AddHistory, AddRangeHistory and clr.
        /// ShowConsole measures lines from _checkedLineCount up to this count.
        /// </summary>
        protected static int _consoleLineCount;
        /// <summary>
        /// Height of the scroll view's content. It grows to the laid-out height once the lines
        /// overflow the visible area.
        /// </summary>
        protected float _consoleViewHeight;
        /// <summary>
        /// Widest line measured so far. It only grows, and clr does not reset it.
        /// </summary>
        protected float _viewWidth;
        /// <summary>
        /// Sum of the user's scroll movements. It is added to the bottom position so that
        /// auto-scroll keeps the user's offset.
        /// </summary>
        float _consoleViewOffsetY;
        /// <summary>
        /// Index of the first displayed line whose width has not yet been measured.
        /// </summary>
        protected int _checkedLineCount;

        /// <summary>
        /// Lines currently shown in the console window, in arrival order.
        /// </summary>
        protected List<LogRecord> _consoleDisplay;
        /// <summary>
        /// Queue filled by Log from any thread, always under a lock on this list. Refresh drains
        /// it.
        /// </summary>
        protected List<LogRecord> _consolePrepare;
        /// <summary>
        /// Oldest lines trimmed out of the display. They stay here for upload and survive clr.
        /// </summary>
        protected List<LogRecord> _consoleHistory;
        /// <summary>
        /// Only read by TryUpload, where it is appended after the displayed lines.
        /// </summary>
        protected List<LogRecord> _consoleTemp;
        protected bool _bConsoleResizeEnabled;

        private const float Shake_Y = 2f;
        /// <summary>
        /// Takes the screen size at construction time. Later resolution changes do not resize it.
        /// </summary>
        protected Rect _consoleRectStd = new Rect(1, 0, Screen.width, Screen.height);
        protected Rect _gameInfoRectStd = new Rect(1, 200, 100, 120);
        protected Rect _userInfoRectStd = new Rect(1, 200, 300, 200);
        protected Rect _downloadListRectStd = new Rect(1, 400, 2400, 300);
        protected Rect _statsRectStd = new Rect(900, 0, 300, 400);

        /// <summary>
        /// Scroll position of the console's scroll view.
        /// </summary>
        protected Vector2 _consolePosition = Vector2.zero;
        protected Rect _gameInfoRect,
        _userInfoRect,
        _consoleRect,
        _downloadListRect,
        _statsRect;

        //style
        protected GUIStyle _consoleLabelStyle,
        _consoleBoxStyle,
        _versionStyle,
        _scrollbarStyle1,
        _scrollbarStyle2,
        _defaultButtonStyle,
        _defaultLabelStyle,
        _defaultBoxStyle;
        /// <summary>
        /// Eight styles indexed by (int)LogLevel, so every LogLevel value used must lie in 0..7.
        /// </summary>
        private GUIStyle[] _consoleLogStyle;
        /// <summary>
        /// Set when the upload button starts an upload. While it is true, pressing the button again
        /// only changes the button label.
        /// </summary>
        public bool isUploading;
        private int _sdkInit;
        private int _locationForbid;
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Handlers run on every draw of the user-info window, inside a group just below its title
        /// bar.
        /// </summary>
        private event Action _userInfoEvent;

        /// <summary>
        /// Static facade over the singleton's private event. It throws if no instance exists yet.
        /// </summary>
        public static event Action userInfoEvent
        {
            add
            {
                _singleton._userInfoEvent += value;
            }

            remove
            {
                _singleton._userInfoEvent -= value;
            }
        }
        

        /// <summary>
        /// The setter writes the value to the PlayerPrefs key "maxDisplayCount". AddRangeHistory
        /// reads it on every batch, so a lowered cap trims the display at the next batch.
        /// </summary>
        public static int maxDisplayCount
        {
            get { return _maxDisplayCount; }
            set { _maxDisplayCount = value; PlayerPrefs.SetInt("maxDisplayCount", _maxDisplayCount); }
        }

        /// <summary>
        /// The setter writes the value to the PlayerPrefs key "sdkInit".
        /// </summary>
        public int sdkInit
        {
            get { return _sdkInit; }
            set { _sdkInit = value; PlayerPrefs.SetInt("sdkInit", _sdkInit); }
        }

        /// <summary>
        /// The setter writes the value to the PlayerPrefs key "locationForbid".
        /// </summary>
        public int locationForbid
        {
            get { return _locationForbid; }
            set { _locationForbid = value; PlayerPrefs.SetInt("locationForbid", _locationForbid); }
        }
        
        private static bool _show;
        
        public static bool show
        {
            get { return false; }
            set { _show = false; }
        }
        
        private static Texture2D screenTex;
        
        private static bool _pause;
        
        public static bool isPause
        {
            get { return _pause; }
            set { _pause = false; }
        }
        
        /// <summary>
        /// Waits for the end of the frame, when the frame buffer is complete and ReadPixels may be
        /// called. It then copies the whole screen into a new RGB24 texture without mipmaps and
        /// keeps it in screenTex.
        /// </summary>
        private static IEnumerator TryScreenShot() 
        {
            yield return new WaitForEndOfFrame();
            int width = Screen.width;
            int height = Screen.height;
            screenTex = new Texture2D(width, height, TextureFormat.RGB24, false);
            screenTex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenTex.Apply();
        }
        
        /// <summary>
        /// Creates the console lazily on first access. The constructor also assigns _singleton
        /// itself.
        /// </summary>
        public static Console instance
        {
            get
            {
                if (_singleton == null)
                    _singleton = new Console();
                return _singleton;
            }
        }

        #endregion

        #region METHODS
        protected Console()
        {
            _singleton = this;
            _sSystemInfo = SystemInfo.operatingSystem + " | "
             + SystemInfo.systemMemorySize + "MB" + "\n"
             + SystemInfo.processorType + "\n"
             + SystemInfo.graphicsDeviceName + " | "
             + SystemInfo.graphicsMemorySize + "M";

            // Sets the command to an empty string, so the Length check in TryExecute never meets
            // null.
            ClearUserCommand();
           
            _consoleViewHeight = _consoleRect.height;

            _minimizeMask = DisplayMask.CLEAR;
            _displayMask = DisplayMask.BUTTON;

            _consoleDisplay = new List<LogRecord>();
            _consolePrepare = new List<LogRecord>();
            _consoleHistory = new List<LogRecord>();
            _consoleTemp = new List<LogRecord>();
            // Eight slots, one per log level, filled in SetStyle.
            _consoleLogStyle = new GUIStyle[8];

            _consoleRect = _consoleRectStd;
            _gameInfoRect = _gameInfoRectStd;
            _userInfoRect = _userInfoRectStd;
            _downloadListRect = _downloadListRectStd;
            _statsRect = _statsRectStd;

            // Starts with only the statistics window minimized.
            _minimizeMask = DisplayMask.STATS;
            // Toggles CONSOLE on top of BUTTON. If those are distinct bits, Refresh draws the
            // console window from the first frame.
            this.ChangeStatus(DisplayMask.CONSOLE);

            isPause = false;
            isUploading = false;
        }
        /// <summary>  
        /// 初始化  
        /// </summary>  
        public void Init()
        {
        }

        protected override void SetStyle()
        {
            // GUI.skin can only be read during OnGUI, so these styles are built here rather than
            // in the constructor. All of them use GameFont's font.
            _defaultButtonStyle = new GUIStyle(GUI.skin.button);
            _defaultButtonStyle.font = GameFont.Instance.font;
            _defaultButtonStyle.fontSize = 16;

            _defaultLabelStyle = new GUIStyle(GUI.skin.label);
            _defaultLabelStyle.font = GameFont.Instance.font;
            _defaultLabelStyle.fontSize = 16;

            _defaultBoxStyle = new GUIStyle(GUI.skin.box);
            _defaultBoxStyle.font = GameFont.Instance.font;
            _defaultBoxStyle.fontSize = 16;

            _consoleLabelStyle = new GUIStyle(GUI.skin.label);
            _consoleLabelStyle.font = GameFont.Instance.font;
            _consoleLabelStyle.fontSize = 12;

            _consoleBoxStyle = new GUIStyle(GUI.skin.box);
            _consoleBoxStyle.font = GameFont.Instance.font;
            _consoleBoxStyle.fontSize = 12;

            // Style 0 is the left-aligned, 12 point base. Styles 1 to 7 copy it and change only
            // the text color, so each log level gets its own color.
            _consoleLogStyle[0] = new GUIStyle(GUI.skin.label);
            _consoleLogStyle[0].alignment = TextAnchor.MiddleLeft;
            _consoleLogStyle[0].font = GameFont.Instance.font;
            _consoleLogStyle[0].fontSize = 12;

            _consoleLogStyle[1] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[1].font = GameFont.Instance.font;
            _consoleLogStyle[1].normal.textColor = Color.green;

            _consoleLogStyle[2] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[2].font = GameFont.Instance.font;
            _consoleLogStyle[2].normal.textColor = Color.blue;

            _consoleLogStyle[3] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[3].font = GameFont.Instance.font;
            _consoleLogStyle[3].normal.textColor = ColorRGB(120, 200, 0);

            _consoleLogStyle[4] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[4].font = GameFont.Instance.font;
            _consoleLogStyle[4].normal.textColor = ColorRGB(0, 220, 180);

            _consoleLogStyle[5] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[5].font = GameFont.Instance.font;
            _consoleLogStyle[5].normal.textColor = Color.yellow;

            _consoleLogStyle[6] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[6].font = GameFont.Instance.font;
            _consoleLogStyle[6].normal.textColor = Color.red;

            _consoleLogStyle[7] = new GUIStyle(_consoleLogStyle[0]);
            _consoleLogStyle[7].font = GameFont.Instance.font;
            _consoleLogStyle[7].normal.textColor = ColorRGB(255, 30, 0);

            _versionStyle = new GUIStyle();
            _versionStyle.font = GameFont.Instance.font;
            _versionStyle.fontSize = 14;
            _versionStyle.normal.textColor = ColorRGB(255, 255, 255);

            _scrollbarStyle1 = new GUIStyle(GUI.skin.horizontalSlider);
            _scrollbarStyle2 = new GUIStyle(GUI.skin.verticalSlider);

            // The base styles are set up after this class's own styles.
            base.SetStyle();
        }

        protected override void Refresh()
        {
            // Takes the same lock as Log, so records queued by other threads are neither lost nor
            // handed out twice.
            lock (_consolePrepare)
            {
                if (_consolePrepare.Count > 0)
                {
                    // Passes a copy because the coroutine runs later, at the end of the frame,
                    // after the queue below has been cleared.
                    Main.instance.StartCoroutine(AddRangeHistory(new List<LogRecord>(_consolePrepare)));
                    _consolePrepare.Clear();
                }
            }
            if (IsEnabled(DisplayMask.CONSOLE))
            {
                // Window id 0. Its position and size are written back, so the window stays where
                // the user dragged it.
                _consoleRect = GUI.Window(0, _consoleRect, ShowConsole, string.Empty);
            }
        }

        /// <summary>
        /// Draws a full-width, 18 px title bar styled as a label. A click toggles the minimize
        /// flag, then sets the window height to 24 when minimized or back to the standard height.
        /// The rect is passed by ref so that the caller's field changes.
        /// </summary>
        protected virtual void MinimizeButton(DisplayMask mask, ref Rect currentRect, Rect standardRect, string name)
        {
            if (GUI.Button(new Rect(0, 0, currentRect.width, 18), name, GUI.skin.label))
            {
                ChangeMinimizeStatus(mask);
                if (IsMinimized(mask))
                    currentRect.height = 24;
                else
                    currentRect.height = standardRect.height;
            }
        }

        protected virtual void ShowConsole(int windowId)
        {
              
            try
            {
                if (screenTex != null)
                {
                }
            

                MinimizeButton(DisplayMask.CONSOLE, ref _consoleRect, _consoleRectStd, "当前版本号:" + Entry.instance.VERSION);

                if (!IsMinimized(DisplayMask.CONSOLE))
                {
                    float viewTop = 18;

                    // prepare to display  
                    for (int i = _checkedLineCount; i < _consoleLineCount; ++i)
                    {
                        // Measures only the lines added since the last draw. For example, if 3
                        // lines were measured and the count is now 5, only indices 3 and 4 are
                        // measured. _viewWidth ends up as the widest line, which sets the
                        // horizontal scroll range.
                        float width = CalcSize(GUI.skin.label, new GUIContent(_consoleDisplay[i].message)).x;
                        if (width > _viewWidth)
                            _viewWidth = width;
                    }
                    _checkedLineCount = _consoleLineCount;

                    // The visible area is the window height minus the 18 px title and the bottom
                    // 100 px, which hold the 50 px command field and the 50 px button row.
                    Vector2 vec = GUI.BeginScrollView(new Rect(0, viewTop, _consoleRect.width, _consoleRect.height - 100 - viewTop), _consolePosition, new Rect(0, 0, _viewWidth, _consoleViewHeight));
                    // Records how far the user scrolled since the last draw. Auto-scroll below
                    // adds this amount back in.
                    float deltaY = vec.y - _consolePosition.y;
                    _consoleViewOffsetY += deltaY;
                    _consolePosition = vec;

                    // display  
                    foreach (LogRecord record in _consoleDisplay)
                    {
                        // Each line is placed at x = 5, and AutoSizeLabel moves viewTop past it.
                        // After the loop, viewTop is the total content height.
                        AutoSizeLabel(5, ref viewTop, new GUIContent(record.message), _consoleLogStyle[(int)record.level]);
                    }

                    GUI.EndScrollView();

                    // Once the content is taller than the visible area, the content height is
                    // updated and the view is pinned to the newest line, offset by any scrolling
                    // the user has done.
                    if (viewTop > _consoleRect.height - 100)
                    {
                        _consoleViewHeight = viewTop;
                        _consolePosition.y = viewTop + _consoleViewOffsetY;
                    }
                    _sUserCommand = GUI.TextField(new Rect(0, _consoleRect.height - 100, _consoleRect.width, 50), _sUserCommand, 64, _defaultBoxStyle);

                    // The five buttons share the bottom row, each one fifth of the window width.
                    if (GUI.Button(new Rect(0, _consoleRect.height - 50, _consoleRect.width / 5, 50), "关闭控制台", _defaultButtonStyle))
                    {  
                        show = false;
                        isPause = false;
                    }

                    if (GUI.Button(new Rect(_consoleRect.width / 5, _consoleRect.height - 50, _consoleRect.width / 5, 50), "清空日志", _defaultButtonStyle))
                    {  
                        clr();
                    }
                    if (GUI.Button(new Rect(_consoleRect.width / 5 * 2, _consoleRect.height - 50, _consoleRect.width / 5, 50), uploadStr, _defaultButtonStyle))
                    {

                        // Only one upload at a time. A second press while isUploading is true only
                        // changes the button label.
                        if (!isUploading)
                        {
                            isPause = false;
                            isUploading = true;
                            uploadStr = "开始上传日志";
                            Upload(string.Empty, false);
                        }
                        else
                        {
                            uploadStr = "已有日志在上传";
                        }

                    }

                    if (GUI.Button(new Rect(_consoleRect.width / 5 * 3, _consoleRect.height - 50, _consoleRect.width / 5, 50), "清空缓存", _defaultButtonStyle))
                    {

                        CachingMng.CleanCache();

                    }

                    if (GUI.Button(new Rect(_consoleRect.width / 5 * 4, _consoleRect.height - 50, _consoleRect.width / 5, 50), "执行命令", _defaultButtonStyle))
                    {
                        TryExecute();
                    }
                }

                // Called last, so the buttons and the text field get their clicks before a drag
                // can start.
                GUI.DragWindow();  
            }  
            catch (Exception)  
            {

            }
            
        }
        /// <summary>
        /// The upload runs as a coroutine on Main.instance.
        /// </summary>
        public void Upload(string errorStr, bool error)
        {
            Main.instance.StartCoroutine(TryUpload(errorStr, error));
        }
        /// <summary>
        /// Joins the records in the order history, display, temp, which is oldest first, after a
        /// header that holds errorStr. Records below Warning level are cut two characters before
        /// "stacktrace". Each record starts with "\n" plus the level plus "~~~~", so that index is
        /// at least 6 and the cut is never negative. Each record ends with "\n}".
        /// </summary>
        private IEnumerator TryUpload(string errorStr, bool error)
        {
            yield return null;
            yield return new WaitForEndOfFrame();
            string logs = "~~~~~~~~~~~~~~~~~~~~~~~~~Error~~~~~~~~~~~~~~~~~~~~~~~~~~~\n" + errorStr + "\n~~~~~~~~~~~~~~~~~~~~~~~~~Logs~~~~~~~~~~~~~~~~~~~~~~~~~~~\n";
            List<LogRecord> records = new List<LogRecord>();
            // Takes a snapshot here. Records that arrive later are not included in this upload.
            records.AddRange(_consoleHistory);
            records.AddRange(_consoleDisplay);
            records.AddRange(_consoleTemp);
            uploadStr = "准备" + records.Count + "条日志";
            foreach (LogRecord record in records)
            {
                string log = "\n" + record.level + "~~~~" + record.message; 
                int index = log.IndexOf("stacktrace");
                if (index != -1 && record.level < LogLevel.Warning)
                { 
                    log = log.Substring(0, index - 2);
                }
                log += "\n}"; 
                logs += log;
            }
            uploadStr = "日志准备完毕";
            Main.instance.UploadLogs(logs, error);
        }

        string AddTime(string log)
        {
            // Puts a "realtimeSinceStartup" line, with the seconds since startup, in front of the
            // log text.
            string str = "\n\"realtimeSinceStartup\"" + ":(" + Time.realtimeSinceStartup + ")\n" + log;
            return str;
        }
        
        protected virtual void ShowGameInfo(int windowId)
        {
            if (!IsMinimized(DisplayMask.GAMEINFO))
            {
                // Shows the current and maximum number of concurrent downloads from
                // DownloadManager.
                GUI.Label(new Rect(0, 0, 100, 25), "current:" + DownloadManager.instance.curConcurrentDownload, _defaultLabelStyle);
                GUI.Label(new Rect(0, 25, 100, 25), "max:" + DownloadManager.instance.maxConcurrentDownload, _defaultLabelStyle);
                if (GUI.Button(new Rect(0, 75, 100, 50), "打开控制台", _defaultButtonStyle))
                {
                    // Toggles the console's show flag and clears pause.
                    show = !show;
                    isPause = false;
                }
            }
            GUI.DragWindow();
        }
        
        protected virtual void ShowUserInfo(int windowId)
        {
            this.MinimizeButton(DisplayMask.USERINFO, ref _userInfoRect, _userInfoRectStd, "User Info");
            if (!IsMinimized(DisplayMask.USERINFO))
            {
                float viewTop = 18;
                GUI.BeginGroup(new Rect(0, viewTop, _userInfoRect.width, _userInfoRect.height - viewTop));

                // Subscribers draw in coordinates relative to the group, so (0,0) is just below
                // the title bar.
                if (_userInfoEvent != null)
                {
                    _userInfoEvent();
                }

                GUI.EndGroup();
            }
            GUI.DragWindow();
        }
        
        protected virtual void ShowDownloadList(int windowId)
        {
            this.MinimizeButton(DisplayMask.DOWNLOADLIST, ref _downloadListRect, _downloadListRectStd, "Download List");
            if (!IsMinimized(DisplayMask.DOWNLOADLIST))
            {
                float viewTop = 18;
                if (DownloadManager.instance.IsAllDone())
                {
                    // When every download is finished, a single placeholder line is shown instead
                    // of the list.
                    AutoSizeLabel(0, ref viewTop, new GUIContent("<Nothing Downloading>"), _consoleLogStyle[2]);
                }
                else
                {
                    // Walks every pipe from P0 to Singles in enum order, which assumes the pipe values
                    // are continuous.
                    for (DownloadManager.Pipe pipe = DownloadManager.Pipe.P0; pipe <= DownloadManager.Pipe.Singles; pipe++)
                    {
                        foreach (IDownloader downloader in DownloadManager.instance.GetDownloadingItems(pipe))
                        {
                            AutoSizeLabel(0, ref viewTop, new GUIContent("[" + pipe + "]" + downloader.Identifier() + ":" + downloader.Progress()), _consoleLogStyle[2], _downloadListRect.width);
                            // AutoSizeLabel has already moved viewTop past the item; this adds
                            // only the style's bottom margin as spacing.
                            viewTop += _consoleLogStyle[2].margin.bottom;
                        }
                    }
                }
                // Sets the window height to fit the content, growing or shrinking with the number
                // of downloads.
                _downloadListRect.height = viewTop;
            }
            GUI.DragWindow();
        }
        
        protected virtual void ShowStats(int windowId)
        {
            this.MinimizeButton(DisplayMask.STATS, ref _statsRect, _statsRectStd, "Statistics");
            if (!IsMinimized(DisplayMask.STATS))
            {
                float viewTop = 18;
                // Recounts the whole scene on every draw while the window is expanded.
                GetObjectStats();
                AutoSizeLabel(0, ref viewTop, new GUIContent("Game Objects: " + gameObjects), _consoleLabelStyle);
                AutoSizeLabel(0, ref viewTop, new GUIContent("Triangles: " + triangles), _consoleLabelStyle);
                AutoSizeLabel(0, ref viewTop, new GUIContent("Vertices: " + vertices), _consoleLabelStyle);
                AutoSizeLabel(0, ref viewTop, new GUIContent("Lights: " + lights), _consoleLabelStyle);
                AutoSizeLabel(0, ref viewTop, new GUIContent("Cameras: " + cameras), _consoleLabelStyle);
                AutoSizeLabel(0, ref viewTop, new GUIContent("Animations: " + animations), _consoleLabelStyle);

                _statsRect.height = viewTop;
            }
            GUI.DragWindow();
        }

        private int vertices = 0;
        private int triangles = 0;
        private int skinMeshes = 0;
        private int gameObjects = 0;
        private int lights = 0;
        private int cameras = 0;
        private int animations = 0;

        /// <summary>
        /// Resets the counters, then adds up the components of every active GameObject returned by
        /// FindObjectsOfType.
        /// </summary>
        void GetObjectStats()
        {
            vertices = 0;
            triangles = 0;
            skinMeshes = 0;
            

            lights = 0;
            cameras = 0;
            animations = 0;
            GameObject[] gos = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject go in gos)
            {
                GetObjectStats(go);
            }
        }

        /// <summary>
        /// Called for every object in the FindObjectsOfType result, so each object counts only its
        /// own MeshFilters, Lights and Cameras. A MeshFilter with no sharedMesh throws here.
        /// </summary>
        void GetObjectStats(GameObject obj)
        {
            Component[] filters = obj.GetComponents<MeshFilter>();
            foreach (MeshFilter f in filters)
            {
                // The triangle index array holds three indices per triangle, so its length divided
                // by 3 gives the triangle count.
                triangles += f.sharedMesh.triangles.Length / 3;
                vertices += f.sharedMesh.vertexCount;
            }

            // GetComponent returns at most one SkinnedMeshRenderer per object, so a second one on
            // the same object is not counted.
            SkinnedMeshRenderer skin = obj.GetComponent<SkinnedMeshRenderer>();
            if (skin != null)
            {
                skinMeshes++;
                triangles += skin.sharedMesh.triangles.Length / 3;
                vertices += skin.sharedMesh.vertexCount;
            }
            lights += obj.GetComponents<Light>().Length;
            cameras += obj.GetComponents<Camera>().Length;

            Animation anim = obj.GetComponent<Animation>();
            // Counts only Animation components that are playing at this moment.
            if (anim != null && anim.isPlaying)
            {
                animations++;
            }
        }

        float _curShakeY;
        float _lastShakeY;
        float _shakeY;
        protected override void KeyUpEvent()
        {
            // Stores the change in accelerometer y between consecutive key-up events in _shakeY.
            _curShakeY = Input.acceleration.y;
            _shakeY = _curShakeY - _lastShakeY;
            _lastShakeY = _curShakeY;

            // Return runs the command only while the console window is enabled.
            if (Event.current.keyCode == KeyCode.Return && IsEnabled(DisplayMask.CONSOLE))
            {
                TryExecute();
            }

            // The Menu key toggles the show flag.
            if(Event.current.keyCode == KeyCode.Menu)
            {
                show = !show;
                isPause = false;
            }
        }
        
        protected virtual void TryExecute()
        {
            if (_sUserCommand.Length == 0)
                return;
            
            // Splits on the first space only. "set_resolution 1280 720 true" gives the method name
            // "set_resolution" and the single argument "1280 720 true".
            string[] commandParse = _sUserCommand.Split(new char[] { ' ' }, 2);
            // Case-sensitive lookup among public methods.
            System.Reflection.MethodInfo methodInfo = GetType().GetMethod(commandParse[0]);
            if (methodInfo != null)
            {
                // With no argument, null is passed. A method that expects a parameter, or a
                // zero-parameter method given an argument, then throws a parameter-count
                // exception, which the catch below logs.
                string[] parameters = null;
                if (commandParse.Length > 1)
                    parameters = new string[1] { commandParse[1] };
                
                try
                {
                    // Logged before the call, so the command's own output follows it in the
                    // console.
                    LogResult("[Command Executed]" + _sUserCommand);
                    methodInfo.Invoke(this, parameters);
                }
                catch (Exception e)
                {
                    LogError("Console Exception: \n" + e + "|" + e.Message);
                }
            }
            else
                LogWarning("No such command! (" + _sUserCommand + ")");
            // Runs after both success and failure, so the field is always emptied once a command
            // has been entered.
            ClearUserCommand();
        }
        
        /// <summary>
        /// Lines from any thread wait in _consolePrepare; the console moves them to its display on
        /// the main thread (Refresh).
        /// </summary>
        protected void Log(string textStr, LogLevel level)
        {
            lock (_consolePrepare)
            {
                _consolePrepare.Add(new LogRecord { level = level, message = textStr });
            }
        }


        /// <summary>
        /// 按长度分割字符串，如果以“\n”分割的话，可配合Contains方法嵌套使用
        /// </summary>
        /// <param name="str">源字符串</param>
        /// <param name="separatorCharNum">分割后的长度</param>
        /// <returns>分割后的字符串数组</returns>
        public string[] SplitByLen(string str, int separatorCharNum)
        {
            // Null or empty input, or input no longer than the chunk size, comes back as a
            // one-element array holding the input itself (null stays null).
            if (string.IsNullOrEmpty(str) || str.Length <= separatorCharNum)
                return new string[] { str };

            string temp = str;
            List<string> strList = new List<string>();
            //源字符串长度 / 设定长度 = 分割后的段数
            int count = System.Convert.ToInt32(Math.Ceiling(str.Length / (separatorCharNum * 1.0)));
            for (int i = 1; i <= count; i++)
            {
                // 如果 源字符串长度 小于 设定长度，那么就返回源字符串，如果 源字符串<设定长度 并>0，那么就返回源字符串截取 0，至源字符串的长度
                string tempSubStr = temp.Substring(0, temp.Length > separatorCharNum ? separatorCharNum : temp.Length);
                strList.Add(tempSubStr);
                if (temp.Length > separatorCharNum)
                {
                    // 如果 源字符串长度 > 设定长度，那么返回 从设定长度开始往后的文本（下一次要被截取的文本）
                    temp = temp.Substring(separatorCharNum, (temp.Length - separatorCharNum));
                }
            }
            return strList.ToArray();
        }


        static IEnumerator AddHistory(LogRecord record)
        {
            // Runs at the end of the frame on the main thread. It adds one record and does not
            // apply the maxDisplayCount cap.
            yield return new WaitForEndOfFrame();
            _singleton._consoleDisplay.Add(record);
            _consoleLineCount++;
        }
        static IEnumerator AddRangeHistory(List<LogRecord> list)
        {
            // Example: with a cap of 100, 95 displayed lines and a batch of 10, the display
            // reaches 105, so exCount is 5. The 5 oldest lines move to history and the line count
            // becomes 100. A cap of 0 or less moves every line to history.
            yield return new WaitForEndOfFrame();
            _singleton._consoleDisplay.AddRange(list);
            _consoleLineCount += list.Count;
            // This list is the copy made in Refresh, so clearing it does not touch the queue.
            list.Clear();
            int exCount = _singleton._consoleDisplay.Count - maxDisplayCount;
            if (exCount > 0)
            {
                _singleton._consoleHistory.AddRange(_singleton._consoleDisplay.GetRange(0, exCount));
                _singleton._consoleDisplay.RemoveRange(0, exCount);
                _consoleLineCount = maxDisplayCount;
            }
        }


        public static void Log(string content)
        {
            // Each static logger goes through instance, so the first log call creates the console.
            instance.Log(content, LogLevel.Normal);
        }

        public static void LogThread(string content)
        {
            // Adds a "Thread~~~" prefix to the text, which still goes through the thread-safe
            // queue.
            Log("Thread~~~" + content);
        }

        public static void LogErrorThread(string content)
        {
            LogError("Thread~~~" + content);
        }

        public static void LogResult(string content)
        {
            instance.Log(content, LogLevel.Result);
        }

        public static void LogNotice(string content)
        {
            instance.Log(content, LogLevel.Notice);
        }

        public static void LogNoticeA(string content)
        {
            instance.Log(content, LogLevel.NoticeA);
        }

        public static void LogNoticeB(string content)
        {
            instance.Log(content, LogLevel.NoticeB);
        }

        public static void LogWarning(string content)
        {
            instance.Log(content, LogLevel.Warning);
        }

        public static void LogError(string content)
        {
            instance.Log(content, LogLevel.Error);
        }
        public static void LogCritical(string content)
        {
            instance.Log(content, LogLevel.Critical);
        }


        protected void ClearUserCommand()
        {
            _sUserCommand = string.Empty;
        }

        protected void ChangeMinimizeStatus(DisplayMask changeMask)
        {
            // XOR toggles the flag. Calling this twice with the same mask restores the previous
            // state.
            _minimizeMask ^= changeMask;
        }

        protected bool IsMinimized(DisplayMask targetMask)
        {
            // True if any bit of targetMask is set in the minimize flags.
            return (_minimizeMask & targetMask) != 0;
        }

        protected void ChangeStatus(DisplayMask changeMask)
        {
            _displayMask ^= changeMask;
        }

        protected bool IsEnabled(DisplayMask targetMask)
        {
            // True if any bit of targetMask is set in the display flags.
            return (_displayMask & targetMask) != 0;
        }

        public void clr()
        {
            // Clears only the displayed lines. History is kept, so an upload after clearing still
            // includes the older trimmed lines.
            _checkedLineCount = 0;
            _consoleLineCount = 0;
            _consoleDisplay.Clear();
            _consoleViewHeight = _consoleRect.height;
        }

        public void quality(string diffValueStr)
        {
            int diffValue;
            if (int.TryParse(diffValueStr, out diffValue))
            {
                // Steps one quality level per unit. "3" raises the level three times and "-2"
                // lowers it twice. Text that does not parse changes nothing, and the current level
                // is reported in every case.
                if (diffValue > 0)
                {
                    for (int i = 0; i < diffValue; i++)
                    {
                        QualitySettings.IncreaseLevel();
                    }
                }
                else if (diffValue < 0)
                {
                    for (int i = diffValue; i < 0; i++)
                    {
                        QualitySettings.DecreaseLevel();
                    }
                }
            }
            LogResult("Current quality level : " + QualitySettings.GetQualityLevel());
        }

        public void set_resolution(string resolution)
        {
            // Not available on the Windows web player.
            if (Application.platform.Equals(RuntimePlatform.WindowsWebPlayer))
            {
                LogWarning("set_resolution not available in web player!");
                return;
            }
            string[] resolutionParams = resolution.Split(new char[] { ' ' });
            int width = 0;
            int refreshRate = 0;
            bool isFullScreen = false;

            // Fullscreen is read only when exactly three tokens are given. bool.TryParse accepts
            // "true" or "false" in any case.
            if (resolutionParams.Length == 3)
            {
                bool.TryParse(resolutionParams[2], out isFullScreen);
            }
            if (resolutionParams.Length >= 2)
            {
                int.TryParse(resolutionParams[1], out refreshRate);
            }
            int.TryParse(resolutionParams[0], out width);

            if (width == 0)
                return;

            // The second token (kept in refreshRate) is passed as the height. When it is missing
            // or 0, a 16:9 height is used, so "1280" becomes 1280x720 windowed.
            if (refreshRate == 0)
                refreshRate = width * 9 / 16;
            Screen.SetResolution(width, refreshRate, isFullScreen);
            LogResult("SetResolution(" + width + "," + refreshRate + "," + isFullScreen + ") executed.");
        }

        public void resolution()
        {
            LogResult("Desktop Resolution : " + Screen.currentResolution.width + "x" + Screen.currentResolution.height +
                           " |Current Size : " +
                           Screen.width + "x" + Screen.height);
        }

        public void pause()
        {
            // A time scale of 0 stops time-based updates. unpause sets it back to 1.
            Time.timeScale = 0;
        }

        public void unpause()
        {
            Time.timeScale = 1;
        }

        public void timescale(string timeScaleStr)
        {
            float timeScale;
            if (float.TryParse(timeScaleStr, out timeScale))
            {
                // Any value that parses as a float is applied, negative ones included.
                Time.timeScale = timeScale;
            }
            else
            {
                LogError("TimeScale parameter error!");
            }
        }

        public void screenshot(string filename)
        {
            if (Application.platform.Equals(RuntimePlatform.WindowsWebPlayer))
            {
                LogWarning("ScreenShot not available in web player!");
                return;
            }
            // ".png" is always appended to the given file name.
            Application.CaptureScreenshot(filename + ".png");
        }

        public void max(string countStr)
        {
            int count = DownloadManager.instance.maxConcurrentDownload;
            // The limit changes only when the argument parses as an integer, and any integer is
            // accepted.
            if (int.TryParse(countStr, out count))
            {
                DownloadManager.instance.maxConcurrentDownload = count;
                LogResult("修改最大协程数量成功,当前最大协程数量更改为:" + count);
            }
            else
            {
                LogResult("修改最大协程数量失败,参数格式错误,正确参数为数字！");
            }
        }

        public void forbid(string val)
        {
            int forbid = locationForbid;
            // The value is saved to PlayerPrefs through the locationForbid setter.
            if (int.TryParse(val, out forbid))
            {
                locationForbid = forbid;
                LogResult("修改位置服务使用情况成功,当前值为:" + forbid);
            }
            else
            {
                LogResult("修改位置服务使用情况失败,参数格式错误,正确参数为数字！");
            }
        }

        public void count(string val)
        {
            int count = maxDisplayCount;
            // The cap is saved through the maxDisplayCount setter and applies when the next batch
            // of lines arrives.
            if (int.TryParse(val, out count))
            {
                maxDisplayCount = count;
                LogResult("修改日志显示条数成功,当前值为:" + count);
            }
            else
            {
                LogResult("修改日志显示条数失败,参数格式错误,正确参数为数字！");
            }
        }

        public void aa(string val)
        {
            int aa = QualitySettings.antiAliasing;
            if (int.TryParse(val, out aa))
            {
                // Only 0, 2, 4 or 8 samples are applied. Any other number is reported and ignored.
                if (aa == 0 || aa == 2 || aa == 4 || aa == 8)
                {
                    QualitySettings.antiAliasing = aa;
                    LogResult("抗锯齿设置成功,当前值为:" + aa);
                }
                else
                {
                    LogResult("抗锯齿设置失败, 参数错误：" + aa + "(参数取值应为0,2,4,8)");
                }
            }
            else 
            {
                LogResult("抗锯齿设置失败, 参数格式错误,正确参数为数字！");
            }
        }
        public void sdk(string val)
        {
            int sdk = sdkInit;
            // The value is saved to PlayerPrefs through the sdkInit setter.
            if (int.TryParse(val, out sdk))
            {
                sdkInit = sdk;
                LogResult("修改是否初始化sdk成功,当前值为:" + sdk);
            }
            else
            {
                LogResult("修改是否初始化sdk失败,参数格式错误,正确参数为数字！");
            }
        }

        public void gold()
        {
            int gold = TableMessageEvent.m_tableSite.getCurMoney();

        }

        /************************  hierarchy  *********************/

        public void root(string val)
        {
            // "now" keeps the current root and only reports its path again. Any other value goes
            // to GameObject.Find, which sees only active objects. If no object is found,
            // .transform throws, and TryExecute catches and logs the error.
            if(val != "now")
            {
                _root = GameObject.Find(val).transform;
            }
            if (_root != null)
            {

                resetPath();
            }
            else
            {
                LogResult("当前root为：null");
            }
        }
        
        /// <summary>
        /// Rebuilds _path starting from the root's own name, then path prepends each ancestor's
        /// name.
        /// </summary>
        void resetPath()
        {
            _path = _root.gameObject.name;
            path(_root);
            LogResult("当前root为：" + _path);
        }

        /// <summary>
        /// Recurses upward until it reaches the top of the hierarchy. For a root at
        /// Canvas/Panel/Button: "Button" becomes "Panel/Button", then "Canvas/Panel/Button", and
        /// the recursion stops at Canvas.
        /// </summary>
        public void path(Transform root)
        {
            if (root != this._root.root)
            {
                _path = root.parent.gameObject.name + "/" + _path;
                path(root.parent);
            }
        }

        public void parent()
        {
            // On a top-level object the parent is null, so resetPath throws and _root becomes
            // null.
            _root = _root.parent;
            resetPath();
        }

        /// <summary>
        /// Current node for the hierarchy commands root, parent, child, list, position and active.
        /// </summary>
        public Transform _root;
        public string _path;
        public void child(string val)
        {
            // Moves only when the lookup finds a match. Otherwise nothing changes and nothing is
            // logged.
            if (_root.FindChild(val) != null)
            {
                _root = _root.FindChild(val);
                resetPath();
            }
        }

        //打印当前root下的节点
        public void list()
        {
            if (_root == null)
            {
                LogResult("当前root为：null, 没有子节点");
                return;
            }
            string sub = string.Empty;
            // Iterating a Transform visits only its direct children. activeSelf is each child's
            // own flag, not whether it is active in the hierarchy.
            foreach (Transform child in _root)
            {
                sub += child.gameObject.name + "(" + child.gameObject.activeSelf + ")" + "\n";
            }
            LogResult(_path + "的子节点包括以下:\n" + sub);
        }
        public void position()
        {
            if (_root == null)
            {
                LogResult("当前root为：null, 没有子节点");
                return;
            }
            // Shows the position relative to the parent, not the world position.
            LogResult("当前root的transform.localPosition : " + _root.localPosition);
        }
        public void active(string val)
        {
            if (_root == null)
            {
                LogResult("当前root为：null, 无法设置active");
                return;
            }

            // Only the exact, case-sensitive string "true" activates the object. Any other value
            // deactivates it.
            if (val.Equals("true"))
            {
                LogResult("path:" + _path + "~~~~~~~~~~~~~set active: true");

                _root.gameObject.SetActive(true);
            }
            else
            {
                LogResult("path:" + _path + "~~~~~~~~~~~~~set active: false");
                _root.gameObject.SetActive(false);
            }

        }

        public void restart()
        {
            // Sends the "gameingbacklogin" notification through GameFacade.
            GameHall.GameFacade.Instance.SendNotification("gameingbacklogin");
        }

        public void help()
        {
            LogResult("控制台可用命令如下：");
            LogResult("--------------------------------");
            // GetMethods also returns inherited public methods and property or event accessors, so
            // the printed list is longer than the set of console commands.
            foreach (System.Reflection.MethodInfo method in this.GetType().GetMethods())
            {
                if (method.IsPublic)
                {
                    LogResult(method.Name);
                }
            }
            LogResult("--------------------------------");
        }

        public void showend()
        {
            PeldaVio.Comm.TableSite tableSite = GameClient.getMyPlaySite();
        }

        public void hupai()
        {
            string str = "0;-1;07;02,03,04,05,06,06,07,08,08,08,32,32,32,07;00,00,02,06,07,08,31,31,33,33";
            // Sends two fixed strings to the "show hu" and "show score" notifications.
            GameFacade.Instance.SendNotification("show hu", str);
            
            string score = "0;-1;2240;-2240;0;0;02,03,04,05,06,06,07,07,08,08,08,32,32,32;07;0;门清,3,混一色,10,够扇,10,底,3;00;00";
            GameFacade.Instance.SendNotification("show score", score);
        }

        public void init()
        {
            // Runs Main's crash-catching setup.
            Main.instance.InitCatchCrash();
        }

        public void sharelimit(string fan)
        {
            // Non-numeric text makes Convert.ToInt32 throw a FormatException, which TryExecute
            // catches and logs.
            int f = Convert.ToInt32(fan);
            Constant.SHARE_LIMIT = f;
        }
        public void breakpoint()
        {
            // Sets the Constant.isBreakPoint flag to true. No command here clears it.
            Constant.isBreakPoint = true;
        }


        public void endpart()
        {
            // Sends "EndPart" through the game client's ExeChampMatchCmd.
            PeldaVio.GameHall.XDataMessage.m_GameClient.ExeChampMatchCmd("EndPart");
        }
        public void endround()
        {
            // Sends "EndRound" through the game client's ExeChampMatchCmd.
            PeldaVio.GameHall.XDataMessage.m_GameClient.ExeChampMatchCmd("EndRound");
        }

        public void apple(string val)
        {
            // Only "0" sets the flag to false. Any other value sets it to true.
            if (val.Equals("0"))
            {
                PeldaVio.Comm.RechargeItemList.Is_IOS_Cz = false;
            }
            else
            {
                PeldaVio.Comm.RechargeItemList.Is_IOS_Cz = true;
            }
        }

        #endregion
    }
}
