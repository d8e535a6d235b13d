/*
 * Holds the PureMVC commands that connect the hall to login, share, payment, scanner and gallery
 * features, plus the command that tears down a game table. OpenWxLoginCmd runs a chain of four
 * HTTP calls through HttpProxy, each callback starting the next. It ends by filling AccountProxy's
 * LoginData and starting the hall login; UseTecentQQToLoginCmd does the same from a
 * semicolon-separated body. The share and save commands either use the bytes they are given or
 * first capture the screen in a coroutine on Main.instance. Around each step, UIMask and UILoading
 * are locked and released under a shared string key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PeldaVio.GameHall;
using PeldaVio.Comm;
using Common;
using GameHall;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using LitJson;
using UnityEngine;

namespace GameHall
{
    /**
     * 获取微信token
     * 提交获取到的code
     * **/
    public class OpenWxLoginCmd : PureMVC.Patterns.SimpleCommand
    {
        /// <summary>
        /// appid goes with both the token and refresh requests; appsect goes only with the first
        /// token request.
        /// </summary>
        string appid = "YOUR_WECHAT_APP_ID";
        string appsect = "YOUR_WECHAT_APP_SECRET";
        /// <summary>
        /// Set by CallBackRefreshToken and read by GetWxuserinfo, so the steps must run in order on
        /// the same command instance.
        /// </summary>
        string _wxAccess_token = string.Empty;
        string _wxOpenid = string.Empty;
        public override void Execute(INotification notification)
        {
            string id = notification.Body as string;
            // Any body other than "-", null included, is taken as the code. A body of "-" returns
            // the user to the login view.
            if (id != "-")
            {
                GetWechatToken(id);
            }
            else
            {
                Confrmbtn();
            }
        }

        /**
         * 获取微信token
         * */
        void GetWechatToken(string code)
        {
            // First of the four requests. Its callback leads on through the refresh, check and
            // user-info calls.
            string tokenurl = "https://api.weixin.qq.com/sns/oauth2/access_token?";

            WWWForm tokenwww = new WWWForm();
            tokenwww.AddField("appid", appid);
            tokenwww.AddField("secret", appsect);
            tokenwww.AddField("code", code);
            tokenwww.AddField("grant_type", "authorization_code");


            HttpPacket wechatTokenPacket = new HttpPacket(tokenurl, tokenwww, CallBackToken);
            HttpProxy httpproxy = Facade.RetrieveProxy(HttpProxy.NAME) as HttpProxy;
            httpproxy.Call(wechatTokenPacket);

            // The key "wechatlogin" is unlocked at the top of every callback in the chain, before
            // the reply is parsed.
            UIMask.Instance.Lock("wechatlogin", 30);
            UILoading.Instance.Show("wechatlogin");
        }

        void CallBackToken(string msg)
        {
            UIMask.Instance.UnLock("wechatlogin");
            UILoading.Instance.Hide("wechatlogin");

            string access_token = null;
            string refresh_token = null;
            JsonData jd = JsonMapper.ToObject(msg);
            // errcode is the first value in the reply object.
            string errcode = jd[0].ToString();

            // A failure shows an alert whose button calls Confrmbtn, so the user lands back on the
            // login view.
            if (errcode == "40001" || !((IDictionary)jd).Contains("access_token"))
            {
                SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008")
                    , "授权失败"
                    , new System.Action(Confrmbtn)));

            }
            else
            {
                access_token = jd["access_token"].ToString();
                refresh_token = jd["refresh_token"].ToString();

                // Only the refresh token is passed on; the next reply supplies the token that is
                // kept.
                RefreshToken(refresh_token);
            }
        }

        void RefreshToken(string refresh_token)
        {
            string tokenurl = "https://api.weixin.qq.com/sns/oauth2/refresh_token?";

            WWWForm tokenwww = new WWWForm();
            tokenwww.AddField("appid", appid);
            tokenwww.AddField("grant_type", "refresh_token");
            tokenwww.AddField("refresh_token", refresh_token);

            HttpPacket wechatTokenPacket = new HttpPacket(tokenurl, tokenwww, CallBackRefreshToken);
            HttpProxy httpproxy = Facade.RetrieveProxy(HttpProxy.NAME) as HttpProxy;
            httpproxy.Call(wechatTokenPacket);

            UIMask.Instance.Lock("wechatlogin", 30);
            UILoading.Instance.Show("wechatlogin");
        }

        void CallBackRefreshToken(string msg)
        {
            UIMask.Instance.UnLock("wechatlogin");
            UILoading.Instance.Hide("wechatlogin");
            string openid = null;
            string access_token = null;
            JsonData jd = JsonMapper.ToObject(msg);
            string errcode = jd[0].ToString();
            // The refresh reply must carry openid, and its first value must not be 40030.
            if (errcode == "40030" || !((IDictionary)jd).Contains("openid"))
            {
                SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008")
                    , "授权失败"
                    , new System.Action(Confrmbtn)));

            }
            else
            {
                openid = jd["openid"].ToString();
                access_token = jd["access_token"].ToString();
                // openid and the token from the refresh reply are kept in fields for the user-info
                // call.
                _wxAccess_token = access_token;
                _wxOpenid = openid;
                CheckAccessToken(_wxAccess_token, _wxOpenid);
            }
        }

        void CheckAccessToken(string access_token,string openid)
        {
            string tokenurl = "https://api.weixin.qq.com/sns/auth?";

            WWWForm tokenwww = new WWWForm();
            tokenwww.AddField("access_token", access_token);
            tokenwww.AddField("openid", openid);

            HttpPacket wechatTokenPacket = new HttpPacket(tokenurl, tokenwww, CallBackCheckToken);
            HttpProxy httpproxy = Facade.RetrieveProxy(HttpProxy.NAME) as HttpProxy;
            httpproxy.Call(wechatTokenPacket);

            UIMask.Instance.Lock("wechatlogin", 30);
            UILoading.Instance.Show("wechatlogin");
        }

        void CallBackCheckToken(string msg)
        {
            UIMask.Instance.UnLock("wechatlogin");
            UILoading.Instance.Hide("wechatlogin");
            JsonData jd = JsonMapper.ToObject(msg);
            string errcode = jd[0].ToString();
            // Only an errcode of 40003 stops the chain here. Any other first value goes on to the
            // user-info call.
            if (errcode == "40003")
            {
                SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008")
                   , "授权失败"
                   , new System.Action(Confrmbtn)));

            }
            else
            {
                GetWxuserinfo();
            }
        }

        void GetWxuserinfo()
        {
            string tokenurl = "https://api.weixin.qq.com/sns/userinfo?";

            WWWForm tokenwww = new WWWForm();
            tokenwww.AddField("access_token", _wxAccess_token);
            tokenwww.AddField("openid", _wxOpenid);

            HttpPacket wechatTokenPacket = new HttpPacket(tokenurl, tokenwww, CallBackGetWxUserinfo);
            HttpProxy httpproxy = Facade.RetrieveProxy(HttpProxy.NAME) as HttpProxy;
            httpproxy.Call(wechatTokenPacket);

            UIMask.Instance.Lock("wechatlogin", 30);
            UILoading.Instance.Show("wechatlogin");
        }

        void CallBackGetWxUserinfo(string msg)
        {
            UIMask.Instance.UnLock("wechatlogin");
            UILoading.Instance.Hide("wechatlogin");
            JsonData jd = JsonMapper.ToObject(msg);
            string errcode = jd[0].ToString();
            if (errcode == "40003" || !((IDictionary)jd).Contains("openid"))
            {
                SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008")
                   , "授权失败"
                   , new System.Action(Confrmbtn)));

            }
            else
            {
                string openid = jd["openid"].ToString();
                string nickname = jd["nickname"].ToString();
                // Only openid and nickname are read from the user-info reply.
                UseWxUserInfoToLoginGame(openid,nickname);
            }
        }

        /**
         * 使用获取到的微信用户信息登录
         * */
        void UseWxUserInfoToLoginGame(string openid,string nick)
        {
            AccountProxy accountProxy = GameFacade.Instance.RetrieveProxy(AccountProxy.NAME) as AccountProxy;

            // The fields are set on the object that accountProxy.LoginData returns, before
            // StartLoginGameHall receives it.
            LoginData logindata = accountProxy.LoginData;
            logindata.openid = openid;
            // The WeChat token is not sent on. access_token holds the fixed string "weixin", and
            // the openid identifies the user.
            logindata.access_token = "weixin";
            logindata.username = nick;
            logindata.login_type = 4;//4代表微信登录
            XDataMessage.StartLoginGameHall(logindata);
            // The lock key "elteno login" is the same one that UseTecentQQToLoginCmd.Login uses.
            UIMask.Instance.Lock("elteno login", 30);
            UILoading.Instance.Show("elteno login");
            Main.instance.isServerOn = true;

            // isServerOn is set and the account view destroyed only after the login request has
            // started.
            SendNotification("AccountMediatordestroy");
        }

        private void Confrmbtn()
        {
            // Every failure in the chain ends here, showing the login view again.
            SendNotification("LoginMediatorshow");
        }
    }

    /**
     * 使用token登录
     * */
    public class UseTecentQQToLoginCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            string obj = notification.Body as string;
            
            // A body that is null, empty or "-" sends the user back to the login view.
            if (!string.IsNullOrEmpty(obj) && obj != "-")
            {
                // The body is split on ';' and needs at least five fields; fewer fields throw. For
                // example, "o;t;x;y;Nick" gives openid "o", access_token "t" and username "Nick".
                string[] ss = obj.Split(';');
                AccountProxy accountProxy = GameFacade.Instance.RetrieveProxy(AccountProxy.NAME) as AccountProxy;

                LoginData logindata = accountProxy.LoginData;
                logindata.openid = ss[0];
                logindata.access_token = ss[1];
                logindata.username = ss[4];
                logindata.login_type = 3;//3代表qq登录
                Login(logindata);
                // The account view is destroyed through GameFacade.Instance once the login has
                // started.
                GameFacade.Instance.SendNotification("AccountMediatordestroy");
            }
            else
            {
                Confrmbtn();
            }
        }

        private void Confrmbtn()
        {
            SendNotification("LoginMediatorshow");
        }

        void Login(LoginData logindata)
        {
            XDataMessage.StartLoginGameHall(logindata);
            UIMask.Instance.Lock("elteno login", 30);
            UILoading.Instance.Show("elteno login");
            Main.instance.isServerOn = true;
        }
    }

    /** 开启分享页面
    */
    public class OpenShareCodeToCircle : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // The hard cast throws on a body of another type. A null body passes the cast and is
            // skipped.
            ShareWxData wxdata = (ShareWxData)notification.Body;
            if (wxdata != null)
            {
                // The lock key "wechat share" is shared with the screenshot share commands.
                UIMask.Instance.Lock("wechat share", 99);
                UILoading.Instance.Show("wechat share");
                // The fourth argument selects the target: 0 here and 1 in
                // OpenShareCodeToFriendCmd.
                GotoShare(wxdata.Url, wxdata.Title, wxdata.Description, 0, wxdata.Iconarr);
            }
        }
        private void GotoShare(string url, string title, string des, int type, byte[] arr)
        {
        }
    }

    /** 开启分享页面
    */
    public class OpenShareCodeToFriendCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            ShareWxData wxdata = (ShareWxData)notification.Body;
            if (wxdata != null)
            {
                UIMask.Instance.Lock("wechat share", 99);
                UILoading.Instance.Show("wechat share");
                GotoShare(wxdata.Url, wxdata.Title, wxdata.Description, 1, wxdata.Iconarr);
            }
        }
        private void GotoShare(string url, string title, string des, int type, byte[] arr)
        {
        }
    }

    /**获取二维码图片
    */
    public class OpenScanerCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // HasCameraPermisson locks the mask and loading view and stops input under the key
            // "open android scaner". When the alert is shown, its button runs Close.
            if (HasCameraPermisson())
            {
                OpenScanner();
            }
            else
            {
                SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("140020"), TextManager.Instance.GetByID("140026"),
                    TextManager.Instance.GetByID("140021"), new System.Action(Close), false));
                // Show Alert.
            }
        }
        private void Settings()
        {
            Close();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                UTICom.OpenSettings();
            }
        }
        private void Close()
        {
            // Close undoes the three calls of HasCameraPermisson, using the same key.
            InputMng.instance.Start("open android scaner");
            UIMask.Instance.UnLock("open android scaner");
            UILoading.Instance.Hide("open android scaner");
        }
        private bool HasCameraPermisson()
        {
            bool hasPermission = false;

            UIMask.Instance.Lock("open android scaner", 10);
            UILoading.Instance.Show("open android scaner");
            InputMng.instance.Stop("open android scaner");
            return hasPermission;
        }
        private void OpenScanner()
        {
            // Opening the scanner stops Main's time-out check.
            Main.instance.StopTimeOutCheck();
        }
    }
    /**点击微信支付后，拿到订单的交易计号，去支付
     */
    public class OpenWxPayCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // ToString throws when the body is null.
            string tn = notification.Body.ToString();
            StoreProxy storeProxyy = Facade.RetrieveProxy(StoreProxy.NAME) as StoreProxy;
            if (!string.IsNullOrEmpty(tn))
            {
                // The loading notice is sent only for a non-empty trade number, and it is tagged
                // with StoreProxy.NAME.
                SendNotification("set opensdk loding", new StoreLoadingUi(true, StoreProxy.NAME, 30));
            }
        }
    }
    /**点击银联支付后，拿到订单的交易计号，去支付
     */
    public class OpenUpmpPayCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            StoreOrder order = notification.Body as StoreOrder;
            string PayType = "00";
            if (order != null)
            {
                // A null order, an empty Upmptn or "-" sends nothing.
                if (!string.IsNullOrEmpty(order.Upmptn) && order.Upmptn != "-")
                {
                    SendNotification("set opensdk loding", new StoreLoadingUi(true, "StoreMediatorUpmpPaysdk", 30));
                }
            }
        }
    }
    /** 唤起支付宝sdk
    */
    public class OpenAlipayCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            string data = notification.Body.ToString();
            // An empty string or "-" sends nothing; a null body throws at ToString.
            if (!string.IsNullOrEmpty(data) && !data.Equals( "-"))
            {
                string tn = data.Substring(2);

                SendNotification("set opensdk loding", new StoreLoadingUi(true, "StoreMediatorAlipaysdk", 30));
            }
        }
    }
    /** 分享截图到朋友圈
    */
    public class OpenWxShareCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            byte[] data = notification.Body as byte[];
            // No bytes means the screen is captured. Given bytes are shared only when
            // Main.instance reports that sending to WeChat is supported.
            if (data == null || data.Length == 0)//截屏
            {
                Main.instance.StartCoroutine(ScreenShortDate());
            }
            else
            {
                if (Main.instance.IsSuportSendToWechat())
                {
                    GotoShare(data);
                }
            }
        }
        IEnumerator ScreenShortDate()
        {
            // The auto tween alert is hidden before the frame is captured.
            SendNotification("AlertMediatorhideautotweenalert");
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            yield return new WaitForEndOfFrame();
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] imagedate = tex.EncodeToJPG();
            // The texture is destroyed once its JPG bytes exist, and the mall view is destroyed
            // after the share has started.
            GameObject.Destroy(tex);
            GotoShare(imagedate);
            SendNotification("MallMediatorDestroy");
        }
        private void GotoShare(byte[] data)
        {
            // Any exception from GetImage is caught and dropped.
            try
            {
                UIMask.Instance.Lock("wechat share", 100);
                UILoading.Instance.Show("wechat share", 101);

                // The image is resized twice: once to Constant.baseThumbSize and once to
                // Constant.baseSize.
                byte[] newimagedate = Main.instance.GetImage(data, Constant.baseThumbSize);

                byte[] newimagedate2 = Main.instance.GetImage(data, Constant.baseSize);
            }
            catch { }
        }
    }
    /** 分享微信接口返回
    */
    public class OpenWxShareResultCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // The body is either "-" or "code,tag". A null body throws at Split, and a success
            // code with no comma throws at redata[1].
            string result = notification.Body as string;
            ShareProxy shareproxy = Facade.RetrieveProxy(ShareProxy.NAME) as ShareProxy;
            if (result != "-")
            {
                string[] redata = result.Split(',');
                if (redata[0].Equals("0"))
                {
                    SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("120143"), 3, MsgType.Nomal));
                    // "0,CircleFriend" shows the toast, closes the mall and award tips, and claims
                    // the award. "0,CircleFriendmatch" only claims the award. "1,CircleFriend"
                    // calls InitData.
                    if (redata[1].Equals("CircleFriend"))
                    {
                        SendNotification("MallMediatorCloseShareTips");
                        SendNotification("AwardMediatorhide tip");
                        shareproxy.GetShareAward();
                    }
                    if (redata[1].Equals("CircleFriendmatch"))
                    {
                        shareproxy.GetShareAward();
                    }
                }
                else
                {
                    // A non-zero code resets the share data through InitData instead of claiming
                    // an award.
                    shareproxy.InitData();
                }

                // Every path (success, failure or "-") tells the settlement and championship views
                // to continue.
                SendNotification("SettlementMediatorcontinue cur effect");
                SendNotification("ChampionshipMediatorshare finish");
            }
            else
            {
                shareproxy.InitData();
                SendNotification("SettlementMediatorcontinue cur effect");
                SendNotification("ChampionshipMediatorshare finish");
            }
        }
    }
    /** 分享图片给好友
    */
    public class OpenWxShareToFriend : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            byte[] data = notification.Body as byte[];
            if (data == null || data.Length == 0)
            {
                // This follows the same capture path as OpenWxShareCmd, but here GotoShare runs
                // without a try block.
                Main.instance.StartCoroutine(ScreenShortDate());
            }
            else
            {
                if (Main.instance.IsSuportSendToWechat())
                {
                    GotoShare(data);
                }
            }
        }
        IEnumerator ScreenShortDate()
        {
            SendNotification("AlertMediatorhideautotweenalert");
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            yield return new WaitForEndOfFrame();
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] imagedate = tex.EncodeToJPG();
            // The JPG bytes are a separate array from the texture, so sharing before Destroy reads
            // nothing that is freed.
            GotoShare(imagedate);
            GameObject.Destroy(tex);
            // After sharing, the mall view is destroyed and the championship and settlement views
            // are told the share is over.
            SendNotification("MallMediatorDestroy");
            SendNotification("ChampionshipMediatorshare finish");
            SendNotification("SettlementMediatorcontinue cur effect");

        }
        private void GotoShare(byte[] data)
        {
            UIMask.Instance.Lock("wechat share", 100);
            UILoading.Instance.Show("wechat share", 101);

            byte[] newimagedate = Main.instance.GetImage(data, Constant.baseThumbSize);

            byte[] newimagedate2 = Main.instance.GetImage(data, Constant.baseSize);
        }
    }
    /** 分享微信登录授权由主机处理
    */
    public class OpenWechatAuthCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // The whole authorization is left to Main.instance.WechatAuth.
            Main.instance.WechatAuth();
        }
    }
    /** 调用手机短信给好友
    */
    public class OpenSendSmsToFriends : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // ToString throws on a null body, and an empty message is skipped.
            string msg = notification.Body.ToString ();
            if(!string.IsNullOrEmpty(msg))
            {
                SendSms(msg);
            }
        }
        private void SendSms(string msg)
        {
        }
    }
    /** 调取相册
    */
    public class OpenPhotoCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
        }
    }
    /** 图片保存
    */
    public class OpenSaveImageToGalleryCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            byte[] data = notification.Body as byte[];
            if (data == null || data.Length == 0)
            {
                // Unlike the share commands, this capture hides no alert and sends no
                // notifications.
                Main.instance.StartCoroutine(ScreenShortDate());
            }
            else
            {
                GotoSave(data);
            }
        }
        IEnumerator ScreenShortDate()
        {
            int width = Screen.width;
            int height = Screen.height;
            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Read screen contents into the texture
            yield return new WaitForEndOfFrame();
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] imagedate = tex.EncodeToJPG();
            GameObject.Destroy(tex);
            GotoSave(imagedate);
        }
        private void GotoSave(byte[] data)
        {
        }
    }
    /** 释放当前bg
    */
    public class DestoryGameAssetsCmd : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            // Names are sent as literal strings and matched exactly, case included. So
            // "InterestingMediatorDestroy" or "BubbleMediatordestroy" reaches only a mediator that
            // lists the very same string.
            SendNotification("GameLoadingMediatordestroy");
            SendNotification("BubbleMediatordestroy");
            SendNotification("GameMenuMediatordestroy");
            SendNotification("DeskMediatordestroy");
            SendNotification("DeskPlayerInfoMediatordestroy");
            SendNotification("HandCardMediatordestroy");
            SendNotification("SettlementMediatordestroy");
            SendNotification("InterestingMediatorDestroy");
            SendNotification("LuckBoxMediatordestroy");
            SendNotification("ZLSMediatordestroy");
            SendNotification("WheelToSignUpMediatorDestroy");
            SendNotification("SetBankerMediatordestroy");
            SendNotification("ChampionshipMediatordestroy");
            SendNotification("ChampinShipRankingMediatordestroy");
            SendNotification("JinHuaBarDeskMediatordestroy");
            SendNotification("JinHuaBarGameMenuMediatordestroy");
            SendNotification("JinHuaBarGameUiMediatordestroy");
            SendNotification("JzdDeskMediatordestroy");
            SendNotification("JzdPokerMediatordestroy");
            SendNotification("JzdMenuMediatordestroy");
            SendNotification("JzdSettlementMediatordestroy");
            SendNotification("JzdHandPokerMediatordestroy");
            SendNotification("ShowhandDeskMediatordestroy");
            SendNotification("ShowhandGameMenuMediatordestroy");
            SendNotification("ShowhandGameUiMediatordestroy");
            SendNotification("DdzDeskMediatordestroy");
            SendNotification("DdzPokerMediatordestroy");
            SendNotification("DdzMenuMediatordestroy");
            SendNotification("DdzSettlementMediatordestroy");
            SendNotification("DdzHandPokerMediatordestroy");

            // Game state is reset only after every table view has been told to destroy itself.
            AudioClipManager.Instance.UnloadCur(true);
            GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.NAME) as GameProxy;
            gameProxy.IsWaiting = false;
            gameProxy.waitingState = false;
            MahjongGameProxy mahjongProxy = Facade.RetrieveProxy(MahjongGameProxy.NAME) as MahjongGameProxy;
            mahjongProxy.IsGameFinish = true;
            // Mahjong state is marked finished before its current info is reset.
            mahjongProxy.CurInfo.Reset();

            PlayerProxy playProxy = Facade.RetrieveProxy(PlayerProxy.NAME) as PlayerProxy;

            // A null or empty PlayerModels is skipped. Otherwise each player's down cards are
            // cleared before the dictionary is emptied.
            if (playProxy.PlayerModels != null && playProxy.PlayerModels.Count > 0)
            {
                foreach (GamePlayer player in playProxy.PlayerModels.Values)
                {
                    player.ClearDownCards();
                }
                playProxy.PlayerModels.Clear();
            }
            // DianPao is cleared and the taifei display is reset along with the player list.
            playProxy.DianPao = null;
            playProxy.ResetShowTaifei();
            ModelManager.Instance.UnLoadModels();

            // Both material lists are null-checked and emptied in place, not replaced.
            if (GameManage.Instance.MaterialMJs != null)
                GameManage.Instance.MaterialMJs.Clear();

            if (GameManage.Instance.AlphaMJs != null)
                GameManage.Instance.AlphaMJs.Clear();

            // The scene object is destroyed last, using DestroyImmediate rather than waiting for
            // the end of the frame.
            if (Main.instance.scene != null)
            {
                GameObject.DestroyImmediate(Main.instance.scene.gameObject);
            }
        }
    }
}
