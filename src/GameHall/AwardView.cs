/*
 * Drives the award screen: a scrolling list of won prizes, a help panel that lets a prize be
 * claimed only after enough shares, and a share panel that renders a prize card to PNG bytes.
 * InitView must run first, because it caches the four panel objects and the table binder that
 * every Show method reads. The view does not claim, save or share anything itself. It hands the
 * AwardItem or the captured bytes to delegates the owner assigns, or posts GameFacade
 * notifications. Award data comes from the "AwardProxy" proxy, and each button carries its
 * AwardItem as its parameter so callbacks can recover it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PeldaVio;
using PeldaVio.Comm;
using System.Collections;

namespace GameHall
{
    /// <summary>
    ///  奖品列表界面
    /// </summary>
    public class AwardView : ViewBase
    {
        /// <summary>
        /// Invoked with the AwardItem attached to a row's claim button, or from the help panel once
        /// the share count is high enough. If it is left null, claiming does nothing.
        /// </summary>
        public Action<object> GetAwardCallBack;
        /// <summary>
        /// 奖励晒图回调
        /// </summary>
        public Action<object> ShowOffCallBack;
        /// <summary>
        /// 退出UI的回调 
        /// </summary>
        public Action<GameObject> ExitCallBack;
        /// <summary>
        /// 保存截图到桌面的回掉
        /// </summary>
        public Action<byte[]> SavePictureToDesktop;
        /// <summary>
        /// 保存截图到剪切板
        /// </summary>
        public Action<byte[]> SavePictureToClipBoard;
        /// <summary>
        /// 奖品列表界面
        /// </summary>
        GameObject awardListObj;
        /// <summary>
        /// 领取奖品帮助界面
        /// </summary>
        GameObject awardHelpObj;
        /// <summary>
        /// 奖品晒图界面
        /// </summary>
        GameObject awardShareObj;
        /// <summary>
        /// 3d奖品截图界面
        /// </summary>
        GameObject awardShareUiObj;
        /// <summary>
        /// Grid that lays out the rows; its data is supplied through uiTableData.
        /// </summary>
        UITable uiTable;
        /// <summary>
        /// Row template under the list panel; UITableData is given it along with the grid to build
        /// the rows.
        /// </summary>
        GameObject element;
        UITableData uiTableData;
        public AwardView(UIAsset asset) : base(asset)
        {
        }
        /// <summary>
        /// Looks up the panels by fixed child paths. If "AwardList", "AwardHelp", "Share",
        /// "ShareUI" or the grid path is renamed, Find returns null and the gameObject access that
        /// follows throws. It also takes a UI mask lock keyed "AwardMediatorshow".
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            awardListObj = _view.transform.Find("AwardList").gameObject;
            uiTable = awardListObj.transform.Find("scrollview/gird").GetComponent<UITable>();
            element = awardListObj.transform.Find("item").gameObject;
            uiTableData = new UITableData(uiTable, element, uiTable.transform);
            awardHelpObj = _view.transform.Find("AwardHelp").gameObject;
            awardShareObj = _view.transform.Find("Share").gameObject;
            awardShareUiObj = _view.transform.Find("ShareUI").gameObject;
            UIMask.Instance.Lock("AwardMediatorshow", 12);
        }
        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowUI()
        {
            if (_view != null)
                _view.SetActive(true);
        }
        /// <summary>
        /// 显示奖品列表
        /// </summary>
        public void ShowAwardList()
        {
            awardListObj.SetActive(true);
            GameObject lb_description = awardListObj.transform.Find("base/lb_description").gameObject;
            lb_description.SetActive(false);
            GameObject btnExit = awardListObj.transform.Find("base/BtnExit").gameObject;
            // The exit button is registered with InputMng as well as given a click callback, so
            // both routes reach BtnExit_CallBack.
            EffectButtonEvent.SetButtonCallBack(btnExit, false, BtnExit_CallBack, false);
            InputMng.instance.Add(btnExit, BtnExit_CallBack);
            AwardProxy proxy = GameFacade.Instance.RetrieveProxy("AwardProxy") as AwardProxy;
            GameObject nomessage = awardListObj.transform.Find("base/nomessage").gameObject;
            // The "no message" placeholder shows only for a non-null, empty list.
            if (proxy.awardList != null && proxy.awardList.Count == 0)
            {
                nomessage.SetActive(true);
            }
            else
            {
                nomessage.SetActive(false);
            }
            int count = proxy.awardList.Count;
            List<DefaultResource[]> datas = new List<DefaultResource[]>();
            for (int i = 0; i < count; i++)
            {
                AwardItem ai = proxy.awardList[i];
                // Each row is exactly eight resources in fixed slots: 0 icon, 1 title, 2 time, 3
                // description, 4 ranking, 5 claim button, 6 share button, 7 hidden id label. Each
                // resource names its child object by uiName.
                DefaultResource[] resource = new DefaultResource[8];
                string path = GetPicturePath(ai);

                // The icon is loaded remotely (isLocalRead false) from GetPicturePath, with
                // award_icon_vesion passed as its version.
                resource[0] = new TextureResource()
                {
                    uiName = "goods/icon",
                    isLocalRead = false,
                    url = path,
                    version = ai.award_icon_vesion,
                    active = true
                };
                resource[1] = new LabelResource()
                {
                    uiName = "title",
                    val = ai.award_title,
                    active = true,
                };
                // The claim time is preferred over the match start time; with neither, the label
                // stays empty. Convert.ToDateTime throws FormatException on text it cannot parse,
                // which stops the whole list from being built.
                string time_str = string.Empty;
                if (!string.IsNullOrEmpty(ai.get_time))
                {
                    DateTime time = Convert.ToDateTime(ai.get_time);
                    time_str = time.ToString("yyyy-MM-dd HH点mm分");
                }
                else if (!string.IsNullOrEmpty(ai.match_start_time))
                {
                    DateTime time = Convert.ToDateTime(ai.match_start_time);
                    time_str = time.ToString("yyyy-MM-dd HH点mm分");
                }
                // award_type 0 shows the match name and ranking, e.g. match_ranking 3 gives "第 3
                // 名". Type 1 shows text 160031 and hides the ranking. Any other type hides time,
                // description and ranking.
                if (ai.award_type == 0)
                {
                    resource[2] = new LabelResource()
                    {
                        uiName = "time",
                        val = time_str,
                        active = true,
                    };
                    resource[3] = new LabelResource()
                    {
                        uiName = "description",
                        val = ai.match_name,
                        active = true,
                    };
                    resource[4] = new LabelResource()
                    {
                        uiName = "ranking",
                        val = "第 " + ai.match_ranking + " 名",
                        active = true,
                    };
                }
                else if (ai.award_type == 1)
                {
                    resource[2] = new LabelResource()
                    {
                        uiName = "time",
                        val = time_str,
                        active = true,
                    };
                    resource[3] = new LabelResource()
                    {
                        uiName = "description",
                        val = TextManager.Instance.GetByID("160031"),
                        active = true,
                    };
                    resource[4] = new LabelResource()
                    {
                        uiName = "ranking",
                        active = false,
                    };
                }
                else
                {
                    resource[2] = new LabelResource()
                    {
                        uiName = "time",
                        active = false,
                    };
                    resource[3] = new LabelResource()
                    {
                        uiName = "description",
                        active = false,
                    };
                    resource[4] = new LabelResource()
                    {
                        uiName = "ranking",
                        active = false,
                    };
                }

                // Both buttons carry the AwardItem as Parameter; the callbacks read it back from
                // the clicked object's ButtonEvent.parameter.
                resource[5] = new ButtonResource()
                {
                    uiName = "BtnGetAward",
                    defaultButton = false,
                    isHuXi = true,
                    Parameter = ai,
                    callBack = BtnGetAward_CallBack,
                    active = true,
                };
                resource[6] = new ButtonResource()
                {
                    uiName = "BtnShowOff",
                    defaultButton = false,
                    isHuXi = true,
                    Parameter = ai,
                    callBack = BtnShowOff_CallBack,
                    active = true,
                };
                // The id label is inactive; it carries award_id in the row without showing it.
                resource[7] = new LabelResource
                {
                    uiName = "id",
                    val = ai.award_id.ToString(),
                    active = false,
                };
                datas.Add(resource);
            }

            // All rows are bound in one call after they are built, in proxy.awardList order.
            uiTableData.BindData(datas);
        }
        /// <summary>
        /// Forwards the clicked row's AwardItem unchanged to GetAwardCallBack, if it is set.
        /// </summary>
        void BtnGetAward_CallBack(GameObject g)
        {
            object obj = g.GetComponent<ButtonEvent>().parameter;
            if (GetAwardCallBack != null)
                GetAwardCallBack(obj);
        }
        /// <summary>
        /// Same pattern as the claim button, but it forwards to ShowOffCallBack.
        /// </summary>
        void BtnShowOff_CallBack(GameObject g)
        {
            object obj = g.GetComponent<ButtonEvent>().parameter;
            if (ShowOffCallBack != null)
                ShowOffCallBack(obj);
        }
        /// <summary>
        /// 显示领取奖品帮助
        /// </summary>
        public void ShowAwardHelp(AwardItem ai)
        {
            awardHelpObj.SetActive(true);
            GameObject btnClose = awardHelpObj.transform.Find("bg/BtnClose").gameObject;
            EffectButtonEvent.SetButtonCallBack(btnClose, false, AwardHelp_Close_CallBack, false);
            InputMng.instance.Add(btnClose, AwardHelp_Close_CallBack);
            UILabel lb_shareCount = awardHelpObj.transform.Find("Label").GetComponent<UILabel>();

            lb_shareCount.text = TextManager.Instance.GetByID("160023", ai.ex_pack_count_max.ToString());
            UISlider progress = awardHelpObj.transform.Find("scroll/Progress Bar").GetComponent<UISlider>();
            UILabel lb_center = awardHelpObj.transform.Find("scroll/lb_center").GetComponent<UILabel>();
            UILabel lb_right = awardHelpObj.transform.Find("scroll/lb_right").GetComponent<UILabel>();
            // Progress is the share count, clamped to the maximum, divided by the maximum. A count
            // of 2 with a maximum of 4 gives 0.5; a count of 7 with a maximum of 4 clamps to 4/4 =
            // 1. Zero shares use 0.005 instead, so a sliver of bar still shows.
            int count = ai.ex_pack_count > ai.ex_pack_count_max ? ai.ex_pack_count_max : ai.ex_pack_count;
            int countmax = ai.ex_pack_count_max;
            if (count == 0)
            {
                progress.value = 0.005f;
            }
            else
            {
                progress.value = count * 1f / countmax;
            }
            lb_center.text = count.ToString();
            lb_right.text = "/" + countmax;
            GameObject windows = awardHelpObj.transform.Find("windows").gameObject;
            GameObject mobile = awardHelpObj.transform.Find("mobile").gameObject;
            GameObject btnGetAward = null;
            // Only the windows layout is used; the mobile one is always hidden here.
            mobile.SetActive(false);
            windows.SetActive(true);
            UITexture qrcode = windows.transform.Find("first/Texture").GetComponent<UITexture>();
            string uid = XDataMessage.m_GameClient.GetMyUserId();
            // The QR code encodes a share address built from a server config entry, with the user
            // id and award id as query parameters. For uid 55 and award_id 9, the address ends
            // with "&uid=55&gid=9".
            string shareurl = AssetsManager.Instance.SvrConfig[100100018].url + "?c=dapai&a=share&uid=" + uid + "&gid=" + ai.award_id;
            qrcode.mainTexture = Main.instance.Texture2dQrCode(shareurl);
            btnGetAward = windows.transform.Find("BtnGetAward").gameObject;
            // The claim button gets the AwardItem as its parameter, so AwardHelp_GetAward_CallBack
            // can compare its share counts.
            EffectButtonEvent bt = EffectButtonEvent.SetButtonCallBack(btnGetAward, true, AwardHelp_GetAward_CallBack, true);
            bt.parameter = ai;
        }

        /// <summary>
        /// Posts a share-to-friend notification. It uses the same share address as the QR code,
        /// titles from text ids 160010 and 160011, and the "dapai8" resource texture encoded as
        /// JPG.
        /// </summary>
        void AwardHelp_HyShare_CallBack(GameObject g)
        {
            AwardItem ai = g.GetComponent<ButtonEvent>().parameter as AwardItem;
            string uid = XDataMessage.m_GameClient.GetMyUserId();
            string weChatShortRUL = AssetsManager.Instance.SvrConfig[100100018].url + "?c=dapai&a=share&uid=" + uid + "&gid=" + ai.award_id;
            string title = TextManager.Instance.GetByID("160010");
            string description = TextManager.Instance.GetByID("160011");

            Texture2D tex = Resources.Load<Texture2D>("dapai8");
            GameFacade.Instance.SendNotification("opensharecodetofriend",new ShareWxData(title, weChatShortRUL, description, tex.EncodeToJPG()));
        }
        /// <summary>
        /// Same as the friend share, but it uses title text 160009 and the "opensharecodetocircle"
        /// notification.
        /// </summary>
        void AwardHelp_PyqShare_CallBack(GameObject g)
        {
            AwardItem ai = g.GetComponent<ButtonEvent>().parameter as AwardItem;

            string title = TextManager.Instance.GetByID("160009");
            string description = TextManager.Instance.GetByID("160011");

            string uid = XDataMessage.m_GameClient.GetMyUserId();
            string weChatShortRUL =AssetsManager.Instance.SvrConfig[100100018].url + "?c=dapai&a=share&uid=" + uid + "&gid=" + ai.award_id;
            Texture2D tex = Resources.Load<Texture2D>("dapai8");
            GameFacade.Instance.SendNotification("opensharecodetocircle", new ShareWxData(title, weChatShortRUL, description, tex.EncodeToJPG()));
        }

        void AwardHelp_GetAward_CallBack(GameObject g)
        {
            AwardItem ai = g.GetComponent<ButtonEvent>().parameter as AwardItem;
            // A claim is allowed once the count reaches the maximum. A count above the maximum
            // is also allowed, matching the full bar.
            if (ai.ex_pack_count < ai.ex_pack_count_max)//分享次数不足
            {
                // With too few shares, an alert is posted using texts 160019 to 160021, with
                // AlertMatchEnd_CallBack as its callback.
                string msg = TextManager.Instance.GetByID("160020");
                GameFacade.Instance.SendNotification("AlertMediatorshow_message_public",
                    new AlertInfo(TextManager.Instance.GetByID("160019"), msg, TextManager.Instance.GetByID("160021"),
                        AlertMatchEnd_CallBack));
            }
            else//分享次数足够
            {
                BtnGetAward_CallBack(g);
            }
        }

        /// <summary>
        /// Hides the help panel and releases the mask lock keyed "AwardMediatorShowAwardHelp".
        /// </summary>
        void AwardHelp_Close_CallBack(GameObject g)
        {
      UIMask.Instance.UnLock("AwardMediatorShowAwardHelp");
      awardHelpObj.SetActive(false);
        }

        /// <summary>
        /// Builds the icon address under Entry.getIconPath. goods_id is used when it is above 0;
        /// otherwise award_icon_id is used. Icon type 0 adds ".jpg", type 1 adds ".png", and any
        /// other type adds no extension. For example, goods_id 0, award_icon_id 42 and type 1 give
        /// getIconPath + "/jpImg/42/s_0.png".
        /// </summary>
        string GetPicturePath(AwardItem ai)
        {
            string url = string.Empty;
            string ext = string.Empty;
            switch (ai.award_icon_type)
            {
                case 0:
                    ext = ".jpg";
                    break;
                case 1:
                    ext = ".png";
                    break;
            }
            if (ai.goods_id > 0)
            {
                url = Entry.getIconPath + "/jpImg/" + ai.goods_id.ToString() + "/s_0" + ext;

            }
            else
            {
                url = Entry.getIconPath + "/jpImg/" + ai.award_icon_id.ToString() + "/s_0" + ext;
            }
            return url;
        }
        /// <summary>
        /// Shows a loading indicator and takes a mask lock under the same key, then loads the icon
        /// into textureObj. Both are released only in DownLoadAwardTextureCallBack.
        /// </summary>
        void DownLoadAwardTexture(GameObject textureObj, AwardItem ai)
        {
            UILoading.Instance.Show("DownLoadAwardTexture");
            UIMask.Instance.Lock("DownLoadAwardTexture", 99);
            string path = GetPicturePath(ai);
            LoadWebTexture.Instance.LoadTexture2D(textureObj,path,ai.award_icon_vesion,DownLoadAwardTextureCallBack);
        }

        /// <summary>
        /// Ignores the load state, so the share panel is shown whatever the result. ShowShare
        /// starts two loads under the same key, and each completion runs this method.
        /// </summary>
        void DownLoadAwardTextureCallBack(int state)
        {
          UILoading.Instance.Hide("DownLoadAwardTexture");
          UIMask.Instance.UnLock("DownLoadAwardTexture");
          awardShareObj.SetActive(true);
        }

        void AlertMatchEnd_CallBack()
        {
        }

        /// <summary>
        /// Passes the clicked exit button to ExitCallBack, if it is set.
        /// </summary>
        void BtnExit_CallBack(GameObject g)
        {
            if (ExitCallBack != null)
            {
                ExitCallBack(g);
            }
        }
        /// <summary>
        /// 打开晒奖界面
        /// </summary>
        /// <param name="ai"></param>
        public void ShowShare(AwardItem ai)
        {
          // The panel starts hidden and is shown only by DownLoadAwardTextureCallBack, once an
          // icon load reports back.
          awardShareObj.SetActive(false);
          GameObject btnClose = awardShareObj.transform.Find("BtnClose").gameObject;
          EffectButtonEvent.SetButtonCallBack(btnClose, true, Share_BtnClose_CallBack, false);
          InputMng.instance.Add(btnClose, Share_BtnClose_CallBack);
          GameObject texture = awardShareObj.transform.Find("goods/Texture").gameObject;
          UILabel lb_title = awardShareObj.transform.Find("goods/titlebg/Label").GetComponent<UILabel>();
          lb_title.text = ai.award_title;

          GameObject awardNameBg = awardShareObj.transform.Find("AwardName").gameObject;
          UILabel awardName = awardShareObj.transform.Find("AwardName/Label").GetComponent<UILabel>();
          // Type 0 names the match and ranking; type 1 uses text 160031; other types hide the name
          // strip. The [fee200]…[-] pair is NGUI label color markup.
          if (ai.award_type == 0)
          {
            awardNameBg.SetActive(true);
            awardName.text = ai.match_name + " [fee200]第" + ai.match_ranking + "名[-] 奖品";
          }
          else if (ai.award_type == 1)
          {
            awardName.text = "[fee200]"+TextManager.Instance.GetByID("160031")+"[-] 奖品";
          }
          else
          {
            awardNameBg.SetActive(false);
          }
          GameObject btnSaveToDesktop = awardShareObj.transform.Find("BtnDeskTop").gameObject;
          GameObject btnSaveToClipboard = awardShareObj.transform.Find("BtnJqb").gameObject;
          GameObject btnSharePhoto = awardShareObj.transform.Find("BtnPhoto").gameObject;

          GameObject btnShareHy = awardShareObj.transform.Find("BtnFrient").gameObject;

          UISprite fx1 = btnShareHy.GetComponent<UISprite>();

          UISprite wx = btnShareHy.transform.Find("Sprite").GetComponent<UISprite>();
          UILabel fx1label = btnShareHy.transform.Find("Label").GetComponent<UILabel>();


          GameObject btnSharePyq = awardShareObj.transform.Find("BtnPyq").gameObject;
          UISprite fx2 = btnSharePyq.GetComponent<UISprite>();
          UISprite pyq = btnSharePyq.transform.Find("Sprite").GetComponent<UISprite>();
          UILabel fx2label = btnSharePyq.transform.Find("Label").GetComponent<UILabel>();

          // If WeChat is installed and can receive data, the friend and moments buttons are set up
          // with the AwardItem. Otherwise they get the "h" sprites and grey labels, and the photo
          // button is prepared instead.
          if (Main.instance.IsInstallWechat() && Main.instance.IsSuportSendToWechat())
          {
            btnSharePhoto.SetActive(false);
            btnShareHy.SetActive(true);
            btnSharePyq.SetActive(true);
            GameObject tip = btnSharePyq.transform.Find("tip").gameObject;
            // The "+money" tip shows only when hall_userinfo[9] is not 1 and
            // AwardList.share_award_money is positive. Its text and fade tween are set either way.
            if (GameClient.hall_userinfo[9] == 1)
            {
              tip.SetActive(false);
            }
            else if (AwardList.share_award_money>0)
            {

              tip.SetActive(true);
            }
            else
            {
              tip.SetActive(false);
            }

            UILabel tiplb = tip.transform.Find("Label").GetComponent<UILabel>();
            tiplb.text = "+" + AwardList.share_award_money.ToString();
            TweenAlpha tw = tip.GetComponent<TweenAlpha>();
            // Resets the alpha tween to its start before playing, so it plays from the beginning
            // each time the panel opens.
            tw.tweenFactor = 0f;
            tw.PlayForward();

            fx1.spriteName = "分享给微信好友";
            wx.spriteName = "微信";
            fx1label.color = Color.white;

            fx2.spriteName = "分享到朋友圈";
            pyq.spriteName = "朋友圈";
            fx2label.color = Color.white;

            EffectButtonEvent.SetButtonCallBack(btnShareHy, true, Share_HyShare_CallBack, true);
            EffectButtonEvent.Get(btnShareHy).parameter = ai;

            EffectButtonEvent.SetButtonCallBack(btnSharePyq, true, Share_PyqShare_CallBack, true);
            EffectButtonEvent.Get(btnSharePyq).parameter = ai;

          }
          else
          {

            fx1.spriteName = "分享h";
            wx.spriteName = "微信h";
            fx1label.color = new Color32(214, 212, 212, 255);

            fx2.spriteName = "分享h";
            pyq.spriteName = "朋友圈h";
            fx2label.color = new Color32(214, 212, 212, 255);


            btnSharePhoto.SetActive(true);
            btnShareHy.SetActive(false);
            btnSharePyq.SetActive(false);
            EffectButtonEvent.SetButtonCallBack(btnSharePhoto, true, Share_photo, true);
            EffectButtonEvent.Get(btnSharePhoto).parameter = ai;
          }
          btnSharePhoto.SetActive(false);//隐藏保存到系统相册功能
          // Whatever the branch above set, only the desktop and clipboard buttons end up visible.
          // Both capture the card and hand the bytes to the matching delegate.
          btnSaveToDesktop.SetActive(true);
          btnSaveToClipboard.SetActive(true);
          btnShareHy.SetActive(false);
          btnSharePyq.SetActive(false);

          EffectButtonEvent.SetButtonCallBack(btnSaveToDesktop, true, Share_SaveDeakTop, true);
          EffectButtonEvent.Get(btnSaveToDesktop).parameter = ai;

          EffectButtonEvent.SetButtonCallBack(btnSaveToClipboard, true, Share_SaveClipboard, true);
          EffectButtonEvent.Get(btnSaveToClipboard).parameter = ai;

          // Loads the icon into the visible share panel. The second load below fills the
          // off-screen card that gets captured.
          DownLoadAwardTexture(texture, ai);



          UILabel lb_matchName = awardShareUiObj.transform.Find("lb_matchName").GetComponent<UILabel>();
          UILabel matchRanking = awardShareUiObj.transform.Find("description/ranking").GetComponent<UILabel>();
          UILabel userGetMatchAward = awardShareUiObj.transform.Find("description/Label").GetComponent<UILabel>();
          UILabel lb_awardTitle = awardShareUiObj.transform.Find("goods/Label").GetComponent<UILabel>();
          // The captured card repeats the award type split. Type 0 shows the match name and
          // ranking; type 1 shows text 160031 and "奖品". Other types show only the user name and
          // leave lb_awardTitle unchanged.
          if (ai.award_type == 0)
          {
            lb_matchName.text = ai.match_name;
            matchRanking.text = "第" + ai.match_ranking + "名";
            userGetMatchAward.text = XDataMessage.m_GameClient.GetMyUserName() + " 赢得：";
            lb_awardTitle.text = "奖品：" + ai.award_title;
          }
          else if (ai.award_type == 1)
          {
            lb_matchName.text = TextManager.Instance.GetByID("160031");
            matchRanking.text = "奖品";
            userGetMatchAward.text = XDataMessage.m_GameClient.GetMyUserName() + " 抽中：";
            lb_awardTitle.text = "奖品：" + ai.award_title;
          }
          else
          {
            lb_matchName.text = string.Empty;
            matchRanking.text = string.Empty;
            userGetMatchAward.text = XDataMessage.m_GameClient.GetMyUserName();
          }


          GameObject textureTop = awardShareUiObj.transform.Find("goods/Texture").gameObject;
          DownLoadAwardTexture(textureTop, ai);
        }

        /// <summary>
        /// Does nothing before InitView, since awardShareObj is still null then.
        /// </summary>
        public void HideTip()
        {
            if (awardShareObj == null)
            {
                return;
            }

            GameObject btnSharePyq = awardShareObj.transform.Find("BtnPyq").gameObject;
            GameObject tip = btnSharePyq.transform.Find("tip").gameObject;
            tip.SetActive(false);
        }

        /// <summary>
        /// Each share callback captures the ShareUI card on Main's coroutine runner. The callbacks
        /// differ only in the action tag they pass to DelayCaptureCamera.
        /// </summary>
        void Share_HyShare_CallBack(GameObject g)
        {
            AwardItem ai = g.GetComponent<EffectButtonEvent>().parameter as AwardItem;

            Camera cam = awardShareUiObj.transform.Find("camera").GetComponent<Camera>();
            Main.instance.StartCoroutine(DelayCaptureCamera(cam, awardShareUiObj, "hy", ai));

        }
        void Share_PyqShare_CallBack(GameObject g)
        {
    AwardItem ai = g.GetComponent<EffectButtonEvent>().parameter as AwardItem;

            Camera cam = awardShareUiObj.transform.Find("camera").GetComponent<Camera>();
            Main.instance.StartCoroutine(DelayCaptureCamera(cam, awardShareUiObj, "pyq", ai));
        }
        void Share_SaveDeakTop(GameObject g)
        {
            AwardItem ai = g.GetComponent<EffectButtonEvent>().parameter as AwardItem;

            Camera cam = awardShareUiObj.transform.Find("camera").GetComponent<Camera>();
            Main.instance.StartCoroutine(DelayCaptureCamera(cam, awardShareUiObj, "desktop", ai));
        }
        void Share_SaveClipboard(GameObject g)
        {
            AwardItem ai = g.GetComponent<EffectButtonEvent>().parameter as AwardItem;

            Camera cam = awardShareUiObj.transform.Find("camera").GetComponent<Camera>();
            Main.instance.StartCoroutine(DelayCaptureCamera(cam, awardShareUiObj, "clipboard", ai));
        }
        void Share_photo(GameObject g)
        {
            AwardItem ai = g.GetComponent<EffectButtonEvent>().parameter as AwardItem;

            Camera cam = awardShareUiObj.transform.Find("camera").GetComponent<Camera>();
            Main.instance.StartCoroutine(DelayCaptureCamera(cam, awardShareUiObj, "photo", ai));
        }
        void Share_BtnClose_CallBack(GameObject g)
        {
            awardShareObj.SetActive(false);
        }
        /// <summary>
        /// Activates the card, waits half a second of scaled time, renders a 574x574 square from
        /// its camera, then hides the card again. The PNG is routed by act: "hy" and "pyq" post
        /// WeChat notifications, "desktop" and "clipboard" call the delegates, and "photo" posts a
        /// gallery notification. Any other act drops the capture. A loading indicator and mask lock
        /// cover the wait.
        /// </summary>
        IEnumerator DelayCaptureCamera(Camera cam, GameObject ui, string act, AwardItem ai)
        {
            UILoading.Instance.Show("CaptureCamera");
            UIMask.Instance.Lock("CaptureCamera", 99);
            ui.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            byte[] bts = CaptureCamera(cam, new Rect(0, 0, 574, 574));
            ui.SetActive(false);
            UILoading.Instance.Hide("CaptureCamera");
            UIMask.Instance.UnLock("CaptureCamera");
            if (act == "hy")
            {
                GameFacade.Instance.SendNotification("open wechat share to friend", bts);
            }
            else if (act == "pyq")
            {
                GameFacade.Instance.SendNotification("open wechat share", bts);
                // Moments shares also record a share parameter on ShareProxy, using the
                // GetAwardShare target and the goods_id.
                ShareProxy sproxy = GameFacade.Instance.RetrieveProxy("ShareProxy") as ShareProxy;
                sproxy.SetShareParam(Shareobjective.GetAwardShare, ai.goods_id.ToString(), 1);
            }
            else if (act == "desktop")
            {
                // The delegate is called without a null check, so it must be assigned before the
                // desktop button is used, or this throws. The same holds for
                // SavePictureToClipBoard.
                SavePictureToDesktop(bts);
            }
            else if (act == "photo")
            {
                GameFacade.Instance.SendNotification("opensaveimagetogallery", bts);
            }
            else if (act == "clipboard")
            {
                SavePictureToClipBoard(bts);
            }
        }

        /// <summary>  
        /// 获取指定摄像机区域的截图  
        /// </summary>  
        /// <param name="camera">The camera.</param>  
        /// <param name="rect">The rect.</param>  
        /// <returns></returns>  
        byte[] CaptureCamera(Camera camera, Rect rect)
        {
            // 创建一个RenderTexture对象  
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
            camera.targetTexture = rt;
            camera.Render();

            // 激活这个rt, 并从中中读取像素。  
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGBA32, false);
            // ReadPixels copies from RenderTexture.active, which is why rt is made active first.
            // rect starts at the origin and matches rt's size, so the whole render is copied.
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示  
            camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(rt);
            // 最后将这些纹理数据，成一个png图片文件  
            byte[] bytes = screenShot.EncodeToPNG();
            return bytes;
        }
        /// <summary>
        /// 隐藏界面
        /// </summary>
        public void HideUI()
        {
            if (_view != null)
                _view.SetActive(false);
        }
    }
}
