/*
 * Builds and drives the main lobby screen. InitView finds the screen's child transforms by path,
 * wires the buttons to the two onPress handlers, fills the share panel, and subscribes two
 * per-frame countdowns to Main.updateEvent; DectroyUpdateEvent removes them again. Button presses
 * are not handled here: onPress forwards the pressed object's name through the function event, and
 * an outside listener decides what each button does. Other methods toggle parts of the screen,
 * refresh badge counts from a server list, swap backdrop textures through static fields, and run
 * coroutines on Main.instance. These coroutines show gift and gold tips only when the PlayerPrefs
 * timestamp for that tip is at least a full day old.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using PeldaVio.GameHall;
using PeldaVio.Comm;
/// <summary>
/// 大厅界面
/// </summary>

namespace GameHall
{
    /// <summary>
    /// Lobby screen built on ViewBase. Every lookup starts from _view, the inherited root
    /// GameObject, so most public methods expect InitView to have filled the cached transforms
    /// first.
    /// </summary>
    public class LobbyView : ViewBase
    {
        /// <summary>
        /// Raised by both onPress overloads with the pressed GameObject's name, e.g. "btn_start" or
        /// "share_btn". Subscribers tell buttons apart only by that name, so renaming a child in
        /// the prefab changes what listeners receive.
        /// </summary>
        public event Action<string> function;
        public event Action<int> selectGame;
        /// <summary>
        /// Section roots, looked up by name under _view in InitView. They stay null until then, and
        /// later methods dereference them without checks.
        /// </summary>
        public Transform _topLeft;
        public Transform _topRight;
        public Transform _bottomLeft;
        public Transform _bottomRight;
        public Transform _bottomCenter;
        public Transform _gameType;
        public Transform _center;//中心菜单
        public Transform sharepage;
        private bool _isInit;
        /// <summary>
        /// Backdrop texture of the bottom-center bar. SetBtnStartShow sets its right anchor offset
        /// to 0 and SetBtnStartHide sets it to 1000, resizing the bar along with the start button.
        /// </summary>
        public GameObject _bgStart;
        public GameObject _sharebtn;
        public GameObject _qabtn;
        public GameObject _MshareClosebtn;
        public GameObject _share_friend;
        public GameObject _share_circle;
        public GameObject _WshareClosebtn;
        public GameObject _WshareCopy;
        public GameObject _WshareCopyBtn;

        //背景
        public static GameObject _bgRoom;
        /// <summary>
        /// _bgRoom and _bgLobby are static so that the static Setbackground, Backbackground1 and
        /// GetBackGround2Texture methods can reach them without an instance. Each InitView run
        /// overwrites both with that view's objects.
        /// </summary>
        public static GameObject _bgLobby;

        // 弹窗消息计数
        private List<Transform> msgcount;
        /// <summary>
        /// Label showing the share link. CopyText copies its current text, so InitView must assign
        /// it before the copy button is pressed.
        /// </summary>
        private UILabel urlLabel;//分享的链接
        /// <summary>
        /// Gates the gold tip. SetAwradTips reads it once at its start, and RefreshPupMsgCount sets
        /// it from the second server count just before it acts.
        /// </summary>
        public bool ishowAwardTips
        {
            get { return showAwardTips; }
            set { showAwardTips = value; }
        }
        private bool showAwardTips;//是否显示福利土豪奖
        /// <summary>
        /// Seconds since the gold tip was last armed. TimeAwardUpdata adds each frame's time and
        /// hides the tip once the value reaches 4. Setting it to 0 restarts the 4-second window.
        /// </summary>
        private float awardtimer;
        /// <summary>
        /// Same countdown for the gift tip, driven by TimeReceiveUpdata. SetReceiveTips and
        /// AnimationTime reset it to 0, and SetTipsTimeHide pushes both timers past the limit.
        /// </summary>
        private float receivetimer;
        private float awardplay;

        /// <summary>
        /// Only hands the asset to ViewBase; all child lookups and event wiring happen in InitView.
        /// </summary>
        public LobbyView(UIAsset asset)
            : base(asset)
        {
            
        }

         
        /// <summary>
        /// Each effect button is registered in two steps: SetTarget names the object to animate,
        /// and SetPlayTweenFinishCallBackWithObj makes the one-argument onPress run when the press
        /// tween ends. Listeners therefore get the name after the animation. A wrong child path
        /// makes Find return null, and the following .gameObject throws here.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();

            // In NGUI, panels with higher depth draw on top, so a depth of -10 keeps the lobby
            // underneath other panels.
            _view.GetComponent<UIPanel>().depth = -10;
            //左侧顶部菜单
            _topLeft = _view.transform.Find("topleft");
            EffectButtonEvent.Get(_topLeft.Find("btn_msg").gameObject).SetTarget(_topLeft.Find("btn_msg").gameObject);
            EffectButtonEvent.Get(_topLeft.Find("btn_msg").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_topLeft.Find("btn_flicking").gameObject).SetTarget(_topLeft.Find("btn_flicking").gameObject);
            EffectButtonEvent.Get(_topLeft.Find("btn_flicking").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_topLeft.Find("btn_help").gameObject).SetTarget(_topLeft.Find("btn_help").gameObject);
            EffectButtonEvent.Get(_topLeft.Find("btn_help").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            //右侧顶部菜单
            _topRight = _view.transform.Find("topright");
            
            EffectButtonEvent.Get(_topRight.Find("btn_gift").gameObject).SetTarget(_topRight.Find("btn_gift").gameObject);
            EffectButtonEvent.Get(_topRight.Find("btn_gift").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_topRight.Find("btn_gold").gameObject).SetTarget(_topRight.Find("btn_gold").gameObject);
            EffectButtonEvent.Get(_topRight.Find("btn_gold").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_topRight.Find("btn_set").gameObject).SetTarget(_topRight.Find("btn_set").gameObject);
            EffectButtonEvent.Get(_topRight.Find("btn_set").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            //中心菜单
            _center = _view.transform.Find("center");
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_sound").gameObject).SetTarget(_center.Find("Panel/menu/btn_sound").gameObject);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_sound").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_user").gameObject).SetTarget(_center.Find("Panel/menu/btn_user").gameObject);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_user").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_change").gameObject).SetTarget(_center.Find("Panel/menu/btn_change").gameObject);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_change").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_bug").gameObject).SetTarget(_center.Find("Panel/menu/btn_bug").gameObject);
            EffectButtonEvent.Get(_center.Find("Panel/menu/btn_bug").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            //麻将大厅按钮
            EffectButtonEvent.Get(_topRight.FindChild("btn_mahjong").gameObject).SetTarget(_topRight.FindChild("btn_mahjong").gameObject);
            EffectButtonEvent.Get(_topRight.FindChild("btn_mahjong").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            //center关闭按钮
            EffectButtonEvent.Get(_center.Find("Panel/menu/close").gameObject).SetTarget(_center.Find("Panel/menu/close").gameObject);
            EffectButtonEvent.Get(_center.Find("Panel/menu/close").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            // Close buttons skip the press sound. Both share-page close buttons below do the same.
            EffectButtonEvent.Get(_center.Find("Panel/menu/close").gameObject).IsPressTruePlaySound = false;
            //左下菜单
            _bottomLeft = _view.transform.Find("bottomleft");
            // The relief button starts hidden until UpdateReliefBtn shows it. It uses
            // UIEventListener.onPress, which calls the two-argument overload with state true on
            // press and false on release, so only the press reaches listeners.
            _bottomLeft.Find("relief").gameObject.SetActive(false);
            UIEventListener.Get(_bottomLeft.Find("relief").gameObject).onPress += onPress;
            EffectButtonEvent.Get(_bottomLeft.Find("btn_thelp").gameObject).SetTarget(_bottomLeft.Find("btn_thelp").gameObject);
            EffectButtonEvent.Get(_bottomLeft.Find("btn_thelp").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_bottomLeft.Find("btnFlush").gameObject).SetTarget(_bottomLeft.Find("btnFlush").gameObject);
            EffectButtonEvent.Get(_bottomLeft.Find("btnFlush").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            //右下菜单
            _bottomRight = _view.transform.Find("bottomright");
            // btn_start is both target and animated object. return_reward, receive_reward and
            // share_award pass their bg child as the second argument, so the backing image is the
            // part that animates.
            EffectButtonEvent.Get(_bottomRight.Find("btn_start").gameObject).SetTarget(_bottomRight.Find("btn_start").gameObject, _bottomRight.Find("btn_start").gameObject);
            EffectButtonEvent.Get(_bottomRight.Find("btn_start").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
        
            EffectButtonEvent.Get(_bottomRight.Find("return_reward").gameObject).SetTarget(_bottomRight.Find("return_reward").gameObject, _bottomRight.Find("return_reward/bg").gameObject);
            EffectButtonEvent.Get(_bottomRight.Find("return_reward").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_bottomRight.Find("receive_reward").gameObject).SetTarget(_bottomRight.Find("receive_reward").gameObject, _bottomRight.Find("receive_reward/bg").gameObject);
            EffectButtonEvent.Get(_bottomRight.Find("receive_reward").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_bottomRight.Find("share_award").gameObject).SetTarget(_bottomRight.Find("share_award").gameObject, _bottomRight.Find("share_award/bg").gameObject);
            EffectButtonEvent.Get(_bottomRight.Find("share_award").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            _bottomCenter = _view.transform.Find("bottomcenter");
            EffectButtonEvent.Get(_bottomCenter.Find("btn_bag").gameObject).SetTarget(_bottomCenter.Find("btn_bag").gameObject);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_bag").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_store").gameObject).SetTarget(_bottomCenter.Find("btn_store").gameObject);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_store").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_task").gameObject).SetTarget(_bottomCenter.Find("btn_task").gameObject);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_task").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_ticket").gameObject).SetTarget(_bottomCenter.Find("btn_ticket").gameObject);
            EffectButtonEvent.Get(_bottomCenter.Find("btn_ticket").gameObject).SetPlayTweenFinishCallBackWithObj(onPress);
            // The avatar frame also reports presses by name. UpdateRoleInfo sets its sprite and
            // the photo texture inside it.
            UIEventListener.Get(_bottomLeft.Find("bg_photo").gameObject).onPress += onPress;



            // background1 is the lobby backdrop and background2 the room backdrop. TopActive
            // switches between them, and the Setbackground methods replace their textures.
            _bgStart = _view.transform.Find("bottomcenter/background").gameObject;
            _bgLobby = _view.transform.Find("background1").gameObject;
            _bgRoom = _view.transform.Find("background2").gameObject;

            // The room backdrop starts hidden, matching TopActive(true).
            _bgRoom.gameObject.SetActive(false);//房间底默认隐藏

            // Fetched by name from the facade with an as-cast, so a PlayerProxy must be registered
            // under this name before InitView: pp.MyInfo is read at the end.
            PlayerProxy pp = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;


            sharepage = _view.transform.Find("sharepage");
            _sharebtn = _bottomLeft.Find("share_btn").gameObject;
            EffectButtonEvent.Get(_sharebtn).SetTarget(_sharebtn);
            EffectButtonEvent.Get(_sharebtn).SetPlayTweenFinishCallBackWithObj(onPress);

            _qabtn = _bottomLeft.Find("qa_btn").gameObject;
            EffectButtonEvent.Get(_qabtn).SetTarget(_qabtn);
            EffectButtonEvent.Get(_qabtn).SetPlayTweenFinishCallBackWithObj(onPress);
            // When hall_userinfo[9] equals 1 the share button is hidden. Receive_StartBtnState
            // makes the same check and then leaves return_reward untouched.
            if (PeldaVio.Comm.GameClient.hall_userinfo[9] == 1)
            {
                _sharebtn.gameObject.SetActive(false);
            }
            else
            {
                _sharebtn.gameObject.SetActive(true);
            }

            // The mobile and windows menus each have their own close button, and both report
            // through onPress. ShowSharePage also registers the windows one with InputMng.
            _MshareClosebtn = sharepage.Find("Panel/moblie_menu/share_close").gameObject;
            EffectButtonEvent.Get(_MshareClosebtn).SetTarget(_MshareClosebtn);
            EffectButtonEvent.Get(_MshareClosebtn).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_MshareClosebtn).IsPressTruePlaySound = false;

            _WshareClosebtn = sharepage.Find("Panel/windows_menu/share_close").gameObject;
            EffectButtonEvent.Get(_WshareClosebtn).SetTarget(_WshareClosebtn);
            EffectButtonEvent.Get(_WshareClosebtn).SetPlayTweenFinishCallBackWithObj(onPress);
            EffectButtonEvent.Get(_WshareClosebtn).IsPressTruePlaySound = false;

            _share_friend = sharepage.Find("Panel/moblie_menu/share_friend").gameObject;
            EffectButtonEvent.Get(_share_friend).SetTarget(_share_friend, _share_friend);
            EffectButtonEvent.Get(_share_friend).SetPlayTweenFinishCallBackWithObj(onPress);

            _share_circle = sharepage.Find("Panel/moblie_menu/share_circle").gameObject;
            EffectButtonEvent.Get(_share_circle).SetTarget(_share_circle, _share_circle);
            EffectButtonEvent.Get(_share_circle).SetPlayTweenFinishCallBackWithObj(onPress);

            // Tip texts come from TextManager by string ID. The first ID is reused for the windows
            // menu below.
            sharepage.Find("Panel/moblie_menu/tips1").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130084");
            sharepage.Find("Panel/moblie_menu/tips2").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130085");

            // Transform.Find also returns inactive children, so filling the windows menu after the
            // page is hidden still works.
            sharepage.gameObject.SetActive(false);


            sharepage.Find("Panel/windows_menu/tips1").GetComponent<UILabel>().text = TextManager.Instance.GetByID("130084");

            _WshareCopy = sharepage.Find("Panel/windows_menu/copy").gameObject;
            _WshareCopyBtn = sharepage.Find("Panel/windows_menu/copy_btn").gameObject;
            EffectButtonEvent.Get(_WshareCopyBtn).SetTarget(_WshareCopyBtn, _WshareCopyBtn);
            // The copy button calls CopyCallBack instead of onPress, so copying never raises the
            // function event.
            EffectButtonEvent.Get(_WshareCopyBtn).SetPlayTweenFinishCallBackWithObj(CopyCallBack);

            string uid = PeldaVio.GameHall.XDataMessage.m_GameClient.GetMyUserId();

             urlLabel = _WshareCopy.transform.Find("text").GetComponent<UILabel>();
    
             // The same server-config URL fills both the selectable text and the visible label.
             // urlLabel points at that label, which is why CopyText copies this URL.
             _WshareCopy.GetComponent<UITextSelect>().value = AssetsManager.Instance.SvrConfig[100100015u].url;

            _WshareCopy.transform.Find("text").GetComponent<UILabel>().text = AssetsManager.Instance.SvrConfig[100100015u].url;
             
            // Fills the name, bean count and avatar from the current player straight away.
            UpdateRoleInfo(pp.MyInfo);
            // Both countdowns now run every frame. DectroyUpdateEvent must be called when the view
            // goes away, or Main keeps calling them and they keep searching _view. Running
            // InitView twice subscribes each handler twice.
            Main.updateEvent += TimeAwardUpdata;
            Main.updateEvent += TimeReceiveUpdata;
        }


        /// <summary>
        /// 更新手机比赛按钮显隐
        /// </summary>
        public void UpdatePhoneBillMatchBtn(bool show)
        {
            if (_view != null)
            {
             

            }
        }

        /// <summary>
        /// 销毁各种事件监听
        /// </summary>
        public void DectroyUpdateEvent()
        {
            // Removing a handler that was never added has no effect on a C# event, so calling this
            // more than once is harmless.
            Main.updateEvent -= TimeAwardUpdata;
            Main.updateEvent -= TimeReceiveUpdata;
        }

        /// <summary>
        /// 话费比赛充值状态信息
        /// </summary>
        /// <param name="rmatch_task"></param>
        public void UpdatePhoneBillMatch(PeldaVio.Comm.Recharge_Match_Task rmatch_task)
        {
        }
        /// <summary>
        /// 显示大厅界面
        /// </summary>
        public void ShowUI()
        {
            // Does nothing while _view is null.
            if (_view == null)
            {
                return;
            }
            _isInit = true;
            _view.SetActive(true);
            // SetTicketTaskHide also calls SetBtnStartHide. The lobby therefore opens with the
            // task and ticket buttons transparent and unclickable, and the start button hidden.
            SetTicketTaskHide();
            base.Show();
        }
        /// <summary>
        /// 底部菜单点击
        /// </summary>
        private void onPress(GameObject go, bool state)
        {
            // StoreProxy.CanSumitForm gates every button. While it returns false, presses are
            // dropped without raising function.
            if (!StoreProxy.CanSumitForm())
            {
                return;
            }
            // state is true on press and false on release, so a tap raises function once, on the
            // way down.
            if (state && function != null)
            {
                function(go.name);
            }
        }
        /// <summary>
        /// Tween-finish overload: there is no press state, so function fires once per finished
        /// press animation, under the same CanSumitForm gate.
        /// </summary>
        private void onPress(GameObject go)
        {
            if (!StoreProxy.CanSumitForm())
            {
                return;
            }
            if (function != null)
            {
                function(go.name);
            }
        }
        /// <summary>
        /// 选择游戏类型菜单
        /// </summary>
        private void SelectType(GameObject go)
        {
            // Only a child named "btn" is shown and animated; an item without one is just used for
            // the comparison below.
            Transform btn = go.transform.Find("btn");
            if (btn != null)
            {
                btn.gameObject.SetActive(true);
                TweenScale ts = btn.GetComponent<TweenScale>();
                // ResetToBeginning before enabling makes the scale tween replay from its start
                // even if it already finished.
                ts.ResetToBeginning();
                ts.enabled = true;
            }

            foreach (Transform item in _gameType)
            {

                // Every other entry under _gameType has its btn child hidden, so at most the
                // chosen one stays visible.
                if (item != go.transform)
                {
                    Transform btn1 = item.Find("btn");
                    if (btn1 != null)
                    {
                        btn1.gameObject.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// 选择游戏工具菜单
        /// </summary>
        private void SelectGame(GameObject go)
        {
        }
        /// <summary>
        /// 更新角色信息
        /// </summary>
        public void UpdateRoleInfo(Player info)
        {
            if (_view == null)
            {
                return;
            }
            UILabel name = _bottomLeft.Find("Label_name").GetComponent<UILabel>();
            UILabel bean = _bottomLeft.Find("Label_gold").GetComponent<UILabel>();
            // An empty or null nick is treated as logged out: placeholder name, "0" beans and the
            // "-1" avatar and frame.
            if (string.IsNullOrEmpty(info.Nick))
            {
                name.text = "未登录";
                bean.text = "0";
                _bottomLeft.Find("bg_photo").Find("photo").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID("-1");
                _bottomLeft.Find("bg_photo").GetComponent<UISprite>().spriteName = "-1";
            }
            else
            {
                name.text = info.Nick;
                // Beans are shown as the plain ToString of MyBean, with no grouping.
                bean.text = info.MyBean.ToString();


                string temp = string.Empty;

                // An eight-character HeadID is padded to nine with a leading zero for the texture
                // lookup, and its last character picks the frame sprite. For example, "12345673"
                // loads icon "012345673" and sprite "3".
                if (info.HeadID.Length == 8)
                {

                    temp = "0" + info.HeadID;
                    _bottomLeft.Find("bg_photo").Find("photo").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID(temp);

                    _bottomLeft.Find("bg_photo").GetComponent<UISprite>().spriteName = info.HeadID.Substring(info.HeadID.Length - 1, 1);

                }
                // HeadID "0" falls back to the "-1" avatar. Any other value that is not eight
                // characters long leaves the previous avatar in place.
                if (info.HeadID == "0")
                {
                  
                    _bottomLeft.Find("bg_photo").Find("photo").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID("-1");

                    _bottomLeft.Find("bg_photo").GetComponent<UISprite>().spriteName = "-1";

                }
            }

        }
        /// <summary>
        /// 切换大厅、房间背景
        /// </summary>
        public void TopActive(bool flag)
        {
            // Exactly one backdrop is visible afterwards: true shows the lobby one, false the room
            // one.
            if (_view != null)
            {
                _bgLobby.SetActive(flag);
                _bgRoom.SetActive(!flag);
            }
        }
        /// <summary>
        /// 隐藏顶部菜单
        /// </summary>
        public void TopMenuActive(bool flag)
        {
            if (_view != null)
            {
                // The whole top-left group is toggled. On the right, only the listed children
                // change, so other children of _topRight keep their state.
                _topLeft.gameObject.SetActive(flag);
                _topRight.FindChild("btn_gold").gameObject.SetActive(flag);
                _topRight.FindChild("btn_gift").gameObject.SetActive(flag);
                _topRight.FindChild("btn_set").gameObject.SetActive(flag);
                _topRight.FindChild("gifttips").gameObject.SetActive(flag);
                _topRight.FindChild("goldtips").gameObject.SetActive(flag);
                _topRight.FindChild("btn_mahjong").gameObject.SetActive(flag);
            }
        }
        public static Texture2D GetBackGround2Texture()
        {
            // The explicit cast throws if the room texture is not a Texture2D. _bgRoom must
            // already be set by InitView.
            Texture2D tempTex = (Texture2D)_bgRoom.GetComponent<UITexture>().mainTexture;
            return tempTex;
        }
        /// <summary>
        /// 背景1.1.2 恢复默认背景
        /// </summary>
        public static void Backbackground1()
        {
            try
            {
                // Restores the default lobby texture from the bklist collection beside the
                // backdrop and shows the overlay Texture child again. Any exception is swallowed:
                // if the first line succeeds and the second throws, only the texture changes.
                _bgLobby.GetComponent<UITexture>().mainTexture = _bgLobby.transform.parent.Find("bklist/大底_bk").GetComponent<UITexture>().mainTexture;
                _bgLobby.transform.FindChild("Texture").gameObject.SetActive(true);
            }
            catch
            {
            }


        }
        /// <summary>
        /// texture names a child under bklist; "abc" reads bklist/abc. A custom backdrop hides the
        /// overlay Texture, which Backbackground1 shows again. An unknown name throws inside the
        /// try and leaves everything unchanged.
        /// </summary>
        public static void Setbackground1(string texture)
        {
            try
            {
                _bgLobby.GetComponent<UITexture>().mainTexture = _bgLobby.transform.parent.Find("bklist/" + texture).GetComponent<UITexture>().mainTexture;
                _bgLobby.transform.FindChild("Texture").gameObject.SetActive(false);
            }
            catch
            {
            }
           
        }
        public static void Setbackground2(string texture)
        {
            try
            {
                // The texture is taken from the same bklist collection, found through the lobby
                // backdrop's parent, and placed on the room backdrop.
                _bgRoom.GetComponent<UITexture>().mainTexture = _bgLobby.transform.parent.Find("bklist/" + texture).GetComponent<UITexture>().mainTexture;
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// 服务器返回弹窗消息数量处理
        /// </summary>
        /// <param name="msg"></param>
        public void RefreshPupMsgCount(List<string> msg)
        {
            // Expects at least five numeric strings in a fixed order: messages, gold, task,
            // ticket, settings. A shorter list throws ArgumentOutOfRangeException, and a
            // non-numeric entry throws FormatException from int.Parse. Entries after the fifth are
            // ignored.
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        if (int.Parse(msg[i]) > 0)
                        {
                            _topLeft.Find("btn_msg").Find("tip").gameObject.SetActive(true);

                            SetTtpText(_topLeft.Find("btn_msg"), msg[i]);
                        }
                        else
                        {
                            _topLeft.Find("btn_msg").Find("tip").gameObject.SetActive(false);
                        }
                        break;
                    case 1:
                        if (int.Parse(msg[i]) > 0)
                        {
                            // A positive gold count marks the award tip as due and sends the "deal
                            // lobby messagebox" notification before showing the badge.
                            ishowAwardTips = true;
                            GameFacade.Instance.SendNotification("deal lobby messagebox", null);
                            _topRight.Find("btn_gold").Find("tip").gameObject.SetActive(true);
                            SetTtpText(_topRight.Find("btn_gold"), msg[i]);
                        }
                        else
                        {
                            ishowAwardTips = false;
                            // StartCoroutine runs SetAwradTips up to its first yield right away,
                            // so the coroutine captures the flag value set on the line above.
                            Main.instance.StartCoroutine(SetAwradTips());
                            _topRight.Find("btn_gold").Find("tip").gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        if (int.Parse(msg[i]) > 0)
                        {
                            _bottomCenter.Find("btn_task").Find("tip").gameObject.SetActive(true);
                            SetTtpText(_bottomCenter.Find("btn_task"), msg[i]);
                        }
                        else
                        {
                            _bottomCenter.Find("btn_task").Find("tip").gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        if (int.Parse(msg[i]) > 0)
                        {
                            _bottomCenter.Find("btn_ticket").Find("tip").gameObject.SetActive(true);
                            SetTtpText(_bottomCenter.Find("btn_ticket"), msg[i]);
                        }
                        else
                        {
                            _bottomCenter.Find("btn_ticket").Find("tip").gameObject.SetActive(false);
                        }
                        break;
                    case 4:
                        if (int.Parse(msg[i]) > 0)
                        {
                            _topRight.Find("btn_set").Find("tip").gameObject.SetActive(true);
                            SetTtpText(_topRight.Find("btn_set"), msg[i]);
                            // The settings count also goes on the btn_bug entry inside the center
                            // menu. The else branch hides both tips.
                            SetTtpText(_center.Find("Panel").Find("menu").Find("btn_bug"), msg[i]);
                        }
                        else
                        {
                            _topRight.Find("btn_set").Find("tip").gameObject.SetActive(false);
                            _center.Find("Panel").Find("menu").Find("btn_bug").Find("tip").gameObject.SetActive(false);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 设置提示数量
        /// </summary>
        private void SetTtpText(Transform go, string text)
        {
            // Activates the tip and caps the displayed number at 99: "150" shows "99" and "7"
            // stays "7". Non-numeric text throws from int.Parse after the tip is already active.
            go.Find("tip").gameObject.SetActive(true);
            if (int.Parse(text) > 99)
            {
                text = "99";
            }
            go.Find("tip").Find("Label").GetComponent<UILabel>().text = text;
        }
        /// <summary>
        /// 显示左上角中心菜单
        /// </summary>
        public void ShowCenterPanel(bool isshow)
        {
            _center.gameObject.SetActive(isshow);
            // Registers the close button with InputMng on every call, whatever isshow is, so
            // CloseCenterPanel can hide the menu through that input route.
            InputMng.instance.Add(_center.Find("Panel/menu/close").gameObject, CloseCenterPanel);
        }

        /// <summary>
        /// 关闭中心菜单
        /// </summary>
        private void CloseCenterPanel(GameObject go)
        {
            _center.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示左上角中心菜单
        /// </summary>
        public void ShowCenterPanelEvent()
        {
            // Unlike ShowCenterPanel, this only activates the menu and registers nothing with
            // InputMng.
            _center.gameObject.SetActive(true);

        }
        public void UpdateReliefBtn(bool show)
        {
            if (_view != null)
            {
                // The relief button stays hidden from InitView until this is called with true.
                _bottomLeft.Find("relief").gameObject.SetActive(show);
            }
        }
        public void SetBtnStartShow()
        {
            // Offset 0 here and 1000 in SetBtnStartHide resize the bottom-center backdrop together
            // with the start button.
            _bgStart.GetComponent<UITexture>().rightAnchor.absolute = 0;
            _bottomRight.Find("btn_start").gameObject.SetActive(true);
            _bottomRight.Find("return_reward").gameObject.SetActive(false);
            _bottomRight.Find("share_award").gameObject.SetActive(false);
            // Showing start also hides share_award and return_reward. Passing false keeps
            // return_reward hidden, unless the hall_userinfo check makes Receive_StartBtnState
            // return early.
            Receive_StartBtnState(false);
        }
        public void SetBtnStartHide()
        {
            _bgStart.GetComponent<UITexture>().rightAnchor.absolute = 1000;
            _bottomRight.Find("btn_start").gameObject.SetActive(false);

            // Hiding start offers return_reward instead, subject to the checks in
            // Receive_StartBtnState; share_award is left as it is.
            Receive_StartBtnState(true);
        }

        /// <summary>
        /// 显示任务奖券按钮
        /// </summary>
        public void SetTicketTaskShow()
        {
            // Vector4.one is opaque white. SetTicketTaskHide uses alpha 0, and the collider
            // switch, not the colour, decides whether the buttons can be clicked.
            _bottomCenter.Find("btn_ticket").GetComponent<UISprite>().color = Vector4.one;
            _bottomCenter.Find("btn_ticket").transform.GetComponent<Collider>().enabled = true;
            _bottomCenter.Find("btn_task").GetComponent<UISprite>().color = Vector4.one;
            _bottomCenter.Find("btn_task").transform.GetComponent<Collider>().enabled = true;
        }
        /// <summary>
        /// 隐藏任务奖券按钮
        /// </summary>
        public void SetTicketTaskHide()
        {
            _bottomCenter.Find("btn_ticket").GetComponent<UISprite>().color = new Vector4(1f, 1f, 1f, 0);
            _bottomCenter.Find("btn_ticket").transform.GetComponent<Collider>().enabled = false;
            _bottomCenter.Find("btn_task").GetComponent<UISprite>().color = new Vector4(1f, 1f, 1f, 0);
            _bottomCenter.Find("btn_task").transform.GetComponent<Collider>().enabled = false;
            SetBtnStartHide();
        }
        /// <summary>
        /// 显示麻将大厅
        /// </summary>
        public void SetMajhongShow()
        {
            // MakePixelPerfect resizes the sprite to its atlas size before visibility is toggled;
            // SetMajhongHide does the same.
            _topRight.Find("btn_mahjong").GetComponent<UISprite>().MakePixelPerfect();
            _topRight.Find("btn_mahjong").gameObject.SetActive(true);
        }
        /// <summary>
        /// 隐藏麻将大厅
        /// </summary>
        public void SetMajhongHide()
        {
            _topRight.Find("btn_mahjong").GetComponent<UISprite>().MakePixelPerfect();
            _topRight.Find("btn_mahjong").gameObject.SetActive(false);
        }
        public void Active(bool bactive)
        {
            // Toggles the whole lobby root without touching any cached section state.
            _view.SetActive(bactive);
        }

        /// <summary>
        /// Its signature fits an InputMng callback. The page's own close buttons also report
        /// through onPress by name.
        /// </summary>
        public void CloseSharePage(GameObject go)
        {
            sharepage.gameObject.SetActive(false);
        }

        public void ShowSharePage()
        {

            // Always shows the windows menu and hides the mobile one. The windows close button is
            // registered with InputMng before the page becomes visible.
            sharepage.Find("Panel/moblie_menu").gameObject.SetActive(false);
            sharepage.Find("Panel/windows_menu").gameObject.SetActive(true);
            InputMng.instance.Add(_WshareClosebtn, CloseSharePage);

            sharepage.gameObject.SetActive(true);
        }


        /// <summary>
        /// 获取显示图片的Icon
        /// </summary>
        public byte[] GetShareIcon()
        {
            // Reads the icon from the mobile menu even while that menu is hidden. EncodeToJPG
            // requires the texture to be readable, otherwise Unity raises an error.
            Texture2D tempTex = (Texture2D)sharepage.Find("Panel/moblie_menu/Share_Icon").GetComponent<UITexture>().mainTexture;

            return tempTex.EncodeToJPG();
        }
        /// <summary>
        /// 接受、返回回来有按钮点击状态
        /// </summary>
        /// <param name="bshow"></param>
        public void Receive_StartBtnState(bool bshow)
        {
            // Same hall_userinfo[9] check as in InitView: when it equals 1 the button is left as
            // it is. Otherwise return_reward follows bshow only while recall_state is nonzero, and
            // is hidden when it is 0.
            if (PeldaVio.Comm.GameClient.hall_userinfo[9] == 1)
            {
                return;
            }
            if (PeldaVio.Comm.UserReCall.recall_state != 0)
            {
                _bottomRight.Find("return_reward").gameObject.SetActive(bshow);
            }
            else
            {
                _bottomRight.Find("return_reward").gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// 提示倒计时时间
        /// </summary>
        private void TimeAwardUpdata()
        {
            // Runs every frame through Main.updateEvent. Once awardtimer reaches 4 seconds the
            // gold tip is hidden. The timer keeps growing afterwards, so the tip stays hidden
            // until a coroutine resets it to 0.
            if (awardtimer >= 4 && _view.transform.Find("topright/goldtips/goldtips").gameObject.activeSelf)
            {
                _view.transform.Find("topright/goldtips/goldtips").gameObject.SetActive(false);
            }

            awardtimer += Time.deltaTime;
        }
        /// <summary>
        /// 提示倒计时时间
        /// </summary>
        private void TimeReceiveUpdata()
        {
            // Gift-tip twin of TimeAwardUpdata, using receivetimer and the gifttips path.
            if (receivetimer >= 4 && _view.transform.Find("topright/gifttips/gifttips").gameObject.activeSelf)
            {
                _view.transform.Find("topright/gifttips/gifttips").gameObject.SetActive(false);
            }

            receivetimer += Time.deltaTime;
        }

        /// <summary>
        /// 隐藏提示
        /// </summary>
        public void SetTipsTimeHide()
        {
            // 20 is past the 4-second limit, so both tips close on the next frame's update.
            awardtimer = 20;
            receivetimer = 20;
        }
        /// <summary>
        /// 回归 领取奖励指引
        /// </summary>
        /// <param name="bshow"></param>
        /// <returns></returns>
        public IEnumerator SetReceiveTips(bool bshow)
        {
            bshow = true;
            // After the 0.15 second wait, _view is checked again, since it may have changed in the
            // meantime.
            yield return new WaitForSeconds(0.15f);
            if (_view != null)
            {
                #region 间隔时间弹窗提示

                bool showtips = true;
                // PlayerPrefs returns an empty string for a missing key, so the gift tip is
                // allowed the first time. After that it is allowed only when DateDiff finds a full
                // day since the stored time.
                if (PlayerPrefs.GetString("ReceiveTipsTime") == string.Empty)
                {
                    showtips = true;
                }
                else
                {
                    // Convert.ToDateTime parses with the current culture, matching the
                    // DateTime.Now.ToString() used when saving. A value it cannot parse throws and
                    // ends the coroutine.
                    DateTime timeold = Convert.ToDateTime(PlayerPrefs.GetString("ReceiveTipsTime"));
                    showtips = DateDiff(timeold, DateTime.Now);
                }
                #endregion


                #region 间隔福利弹窗

                DateTime awardtipsnow = System.DateTime.Now;


                bool awardtips = true;
                DateTime awardtipsold;
                // Unlike the gift check, a missing gold timestamp counts as not due, so the gift
                // tip is then shown at once rather than delayed.
                if (PlayerPrefs.GetString("AwradTipsTime") == string.Empty)
                {
                    awardtipsold = awardtipsnow;
                    awardtips = false;
                }
                else
                {
                    awardtipsold = Convert.ToDateTime(PlayerPrefs.GetString("AwradTipsTime"));
                    awardtips = DateDiff(awardtipsold, awardtipsnow);
                }

                #endregion
                if (bshow && showtips)
                {
                    receivetimer = 0;
                    // When the gold tip is also due, the gift tip waits 5 seconds in
                    // AnimationTime. Otherwise it is shown now and its time is saved.
                    if (awardtips)
                    {
                        Main.instance.StartCoroutine(AnimationTime());
                    }
                    else
                    {
                        // The tip is shown and timestamped only while the gifttips container is
                        // active. TopMenuActive(false) hides that container, so the tip is skipped
                        // and the one-day interval is not restarted.
                        if (_view.transform.Find("topright/gifttips/gifttips").parent.gameObject.activeSelf)
                        {
                            _view.transform.Find("topright/gifttips/gifttips").gameObject.SetActive(bshow);

                            PlayerPrefs.SetString("ReceiveTipsTime", System.DateTime.Now.ToString());
                            PlayerPrefs.Save();
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 福利金领取提示
        /// </summary>
        public IEnumerator SetAwradTips()
        {
            // The flag is copied before the first yield, so changes during the wait are not seen.
            bool bshow = ishowAwardTips;
            yield return new WaitForSeconds(0.15f);
            if (_view != null)
            {
                #region 间隔时间弹窗提示

                bool showtips = true;
                if (PlayerPrefs.GetString("AwradTipsTime") == string.Empty)
                {
                    showtips = true;
                }
                else
                {
                    DateTime timeold = Convert.ToDateTime(PlayerPrefs.GetString("AwradTipsTime"));
                    showtips = DateDiff(timeold, DateTime.Now);
                }
                #endregion
                if (bshow && showtips)
                {
                    awardtimer = 0;
                    // As with the gift tip, the time is saved only when the goldtips container is
                    // active, so a hidden container leaves the interval open.
                    if (_view.transform.Find("topright/goldtips/goldtips").parent.gameObject.activeSelf)
                    {
                        _view.transform.Find("topright/goldtips/goldtips").gameObject.SetActive(bshow);
                        PlayerPrefs.SetString("AwradTipsTime", System.DateTime.Now.ToString());
                        PlayerPrefs.Save();
                    }


                }
            }
        }
        public IEnumerator AnimationTime()
        {
            // After 5 seconds, restarts the gift countdown. It then shows the tip and saves the
            // time only if the topright section is active; receivetimer is reset even when nothing
            // is shown.
            yield return new  WaitForSeconds(5);
            receivetimer = 0;
            if (_view != null && _view.transform.Find("topright/gifttips").parent.gameObject.activeSelf)
            {
                _view.transform.Find("topright/gifttips/gifttips").gameObject.SetActive(true);
                PlayerPrefs.SetString("ReceiveTipsTime", System.DateTime.Now.ToString());
                PlayerPrefs.Save();
            }
        }
        //拷贝文本
        private void CopyText()
        {
            // Unity's TextEditor puts urlLabel's text on the system clipboard through OnFocus and
            // Copy.
            TextEditor te = new TextEditor();
            te.content = new GUIContent(urlLabel.text);
            te.OnFocus();
            te.Copy();
        }

        /// <summary>
        /// 更新福利按钮
        /// </summary>
        /// <param name="isClick"></param>
        public  void UpDateFlushBtnView(bool isClick)
        {
            if (_view == null)
            {
                return;
            }
            // true enables the collider and sets the store_22 sprite. false disables it, sets
            // store_33 and starts a one-second coroutine that calls back with true, so each press
            // locks the button for about a second.
            if (isClick)
            {
                _bottomLeft.Find("btnFlush").GetComponent<Collider>().enabled = true;
                _bottomLeft.Find("btnFlush").GetComponent<UISprite>().spriteName = "store_22";
            }
            else
            {
                _bottomLeft.Find("btnFlush").GetComponent<Collider>().enabled = false;
                _bottomLeft.Find("btnFlush").GetComponent<UISprite>().spriteName = "store_33";
                UpdateFlushBtn();
            }

        }
        public void UpdateFlushBtn()
        {
            // Started on Main.instance, so the coroutine runs on that component.
            Main.instance.StartCoroutine(UpdateEvent(1));
        }
        public IEnumerator UpdateEvent(int dut) //设置协程等待  
        {
            // _view is checked only once, before waiting. dut counts whole seconds, e.g. 3 waits
            // about three; 0 re-enables at once. dut must not be negative, because the loop stops
            // only at exactly 0.
            if (_view == null)
            {
                yield break;
            }
            while (dut != 0)
            {
                yield return new WaitForSeconds(1);
                dut--;
            }
            // This calls back into UpDateFlushBtnView, which itself returns early if _view has
            // become null during the wait.
            UpDateFlushBtnView(true);

        }

        private void CopyCallBack(GameObject g)
        {
            CopyText();
    
        }

        /// <summary>
        /// Returns true when the two times are at least one whole day apart in either direction;
        /// Duration makes the argument order irrelevant. For example, 23 h 59 m gives Days 0 and
        /// false, and 24 h gives Days 1 and true.
        /// </summary>
        public bool DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            //获得两个时间的ticks差
            TimeSpan dateDiff = new TimeSpan(DateTime1.Ticks);

            TimeSpan dateDiff2 = new TimeSpan(DateTime2.Ticks);

            //获得两个时间的ticks差
            TimeSpan ts = dateDiff.Subtract(dateDiff2).Duration();

            if (ts.Days > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
