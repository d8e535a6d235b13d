/*
 * Handles the back (Escape) and Menu keys, plus touch feedback, through one shared instance.
 * Screens register a GameObject and a back action with Add, and these go on a stack. Escape pops
 * the top entry and runs its action if that view is still active; otherwise it drops entries until
 * it finds an active one, and an empty stack brings up an exit alert. Key listening runs on
 * Main.lateUpdateEvent and is controlled by named stop keys: each Stop(key) detaches it, and it
 * attaches again only once every stopped key has been started again. TouchStart and TouchEnd hook
 * a GUI handler that maps the mouse into a 1136x640 reference space for click and drag effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 输入管理给界面的消息传递
    /// </summary>
    public class InputMng
    {
        /// <summary>
        /// Key used by the parameterless Start and Stop.
        /// </summary>
        private const string DefaultKey = "InputMng";

        //保存当前活跃的UI层
        private GameObject _curView;
        //UI消息堆
        private Stack<KeyValuePair<GameObject, Action<GameObject>>> _backActionStack = new Stack<KeyValuePair<GameObject, Action<GameObject>>>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public InputMng()
        {
            _stopList = new List<string>();
        }
        private static InputMng _singlton = new InputMng();
        public static InputMng instance { get { return _singlton; } }
        public void TouchStart() {
            // The UI camera's viewport is read once here, so later changes to its rect are not
            // picked up until TouchStart is called again.
            _viewPort = GameCamera.Instance.UICamera.GetComponent<Camera>().rect;
            Main.guiEvent -= RefreshTouch;
            Main.guiEvent += RefreshTouch;
        }
        public void TouchEnd() {
            Main.guiEvent -= RefreshTouch;
        }
        /// <summary>
        /// 点击特效显示
        /// </summary>
        private void RefreshTouch()
        {
            // The press frame triggers a click effect and each later held frame triggers a drag
            // update.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
            {
                _x = 0;
                _y = 0;
                //UI摄像机参数
                float width = Screen.width * _viewPort.width;
                float height = Screen.height * _viewPort.height;
                float ox = width * _viewPort.x;
                float oy = height * _viewPort.y;

                float RefWidth = 1136;
                float RefHeight = 640;
                float adaptWidth = width / height * RefHeight;
                float offsetX = (RefWidth - adaptWidth) * 0.5f;
                _x = Input.mousePosition.x / width * adaptWidth + offsetX - ox;
                _y = Input.mousePosition.y / height * RefHeight - oy;
                // Points that map above the reference height are ignored.
                if (_y > RefHeight)
                    return;
                if (Input.GetMouseButtonDown(0))
                    UILoading.Instance.ClickEffect(_x, _y);
                else
                    UILoading.Instance.RefreshDrag(_x, _y);
            }
        }
        //添加Update监听
        public void Start()
        {//不传入参数说明是从hall跳转过来的
            Start(DefaultKey);
        }
        //同时还可以监听搜索的参数
        public void Start(string key)
        {
            // Clears this key's stop and attaches the listener only when no stop keys remain.
            // After Stop("A") and Stop("B"), Start("A") still leaves input off, and Start("B")
            // turns it back on. Remove-then-add keeps a single subscription.
            if (_stopList.Contains(key))
            {
                _stopList.Remove(key);//说明监听函数执行了
            }
            if (_stopList.Count == 0)//回到hall要开始监听了
            {
                Main.lateUpdateEvent -= InputListener;
                Main.lateUpdateEvent += InputListener;
            }

        }

        /// <summary>
        /// 停止Update监听
        /// </summary>
        public void Stop()
        {//没有参数是从hall跳转过来的
            Stop(DefaultKey);
        }
        /// <summary>
        /// 停止监听函数
        /// </summary>
        /// <param name="key"></param>
        public void Stop(string key)
        {//从子菜单跳转过来的
            // Each key is recorded once, and the listener is detached even if the key was already
            // recorded.
            if (!_stopList.Contains(key))//确保list里面加载了
            {
                _stopList.Add(key);//还可以用_singlton.Stop();调用进来
            }
            Main.lateUpdateEvent -= InputListener;
        }
        /// <summary>
        /// 添加菜单
        /// </summary>
        /// <param name="go"></param>
        /// <param name="action"></param>
        public void Add(GameObject go, Action<GameObject> action)
        {
            // The newest entry becomes the current view that Check tests on the next Escape.
            _backActionStack.Push(new KeyValuePair<GameObject, Action<GameObject>>(go, action));
            _curView = go;//保持最上层的uI信息
        }
        /// <summary>
        /// 移除菜单
        /// </summary>
        private void Remove()
        {
            // Drops the top entry without running its action. If the stack becomes empty, _curView
            // keeps the popped object; Back checks the count first, so it is not used. Exceptions,
            // such as popping an empty stack, are swallowed.
            try
            {
                _backActionStack.Pop();
                if (_backActionStack.Count != 0)
                {
                    _curView = _backActionStack.Peek().Key;//偷窥
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 发送取消消息
        /// </summary>
        private void SendAction()
        {
            try
            {
                // The entry is popped before its action runs, so an Add made inside the action
                // lands on the remaining stack and becomes the current view through the Peek
                // below. Exceptions thrown by the action are swallowed too.
                KeyValuePair<GameObject, Action<GameObject>> nAction = _backActionStack.Pop();
                if (nAction.Value != null)
                {
                    nAction.Value.Invoke(nAction.Key);
                }
                if (_backActionStack.Count != 0)
                {
                    _curView = _backActionStack.Peek().Key;//偷窥
                }
            }
            catch (Exception)
            {
            }
        }



        private List<string> _stopList;


        private float _x;
        /// <summary>
        /// 坐标
        /// </summary>
        private float _y;
        /// <summary>
        /// 区检测输入函数
        /// </summary>
        private void InputListener()
        {
            // The two keys are checked independently, so both can be handled in the same frame.
            if (Input.GetKeyDown(KeyCode.Escape))//处理退出Esc
            {
                Back();
            }
            if (Input.GetKeyDown(KeyCode.Menu))//处理
            {
                Menu();
            }
        }
        /// <summary>
        /// 检验函数
        /// </summary>
        /// <returns></returns>
        private bool Check()
        {
            // A destroyed GameObject compares equal to null under Unity's overloaded equality, so
            // destroyed views fail here along with inactive ones.
            if (_curView == null)
            {
                return false;
            }
            if (!_curView.activeInHierarchy)
            {
                return false;
            }
            return true;
        }//无效的操作直接放过结果提示。
        /// <summary>
        /// 返回处理
        /// </summary>
        private void Back()
        {
            // Recursion removes inactive or destroyed entries one at a time until an active view
            // handles the key or the stack empties, and the next call then shows the exit alert.
            if (_backActionStack.Count != 0)
            {
                //活动菜单
                if (Check())
                {
                    SendAction();
                }
                else
                {
                    Remove();
                    Back();
                }
            }
            else
            {
                // The alert receives callCancel, which does nothing, and callExitApp, which sends
                // the "exit application" notification.
                GameFacade.Instance.SendNotification("AlertMediatorshow message",
                new AlertInfo(TextManager.Instance.GetByID("130074"),
                TextManager.Instance.GetByID("130075"),
                TextManager.Instance.GetByID("130076"),
                TextManager.Instance.GetByID("130077"),
                callCancel,
                callExitApp,
                BtnColor.red,
                BtnColor.green,
                false
                )
                );
            }
        }
        private Rect _viewPort;
        private void callCancel()
        {

        }
        public void callExitApp() {
            GameFacade.Instance.SendNotification("exit application");
        }

        /// <summary>
        /// 菜单按键处理
        /// </summary>
        private void Menu()
        {
            // Flips the console's enable flag on each Menu key press.
            Common.Console.instance.enable = !Common.Console.instance.enable;
        }
    }
}
