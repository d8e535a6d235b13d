/*
 * Drives the user-recall window: a panel with a shareable recall link and its QR code, a row of
 * award slots whose state depends on how many players have been recalled, a progress bar and a
 * pop-up list of recalled players. After the base class finishes loading the UI, InitView finds
 * every widget by path and wires the button callbacks. The mediator calls ShowUserRecall,
 * ShowRecallList and UpdataAward. User actions leave through the Exit, RequestRecallList and
 * RequestGetAward delegates. Recall figures are read from the static UserReCall data, and each
 * panel holds its own UIMask lock key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Threading;
using PeldaVio.GameHall;

namespace GameHall
{
    public class UserRecallView : ViewBase
    {
        private GameObject userRecallObject;//界面对象
        private Transform btnClose;//关闭按钮
        private UITextSelect uitextSelect;//拷贝框
        private UILabel urlLabel;//url
        private UILabel title;//标题
        private UILabel[] personCountLabels;//人数
        private UISprite[] processSprites;//进度

        /// <summary>
        /// Widgets of one award slot. InitView fills them from one child of the award container,
        /// and InitAward sets their text and state.
        /// </summary>
        public class Award
        {
            public int count;//召回人数
            public UILabel carbCount;//螃蟹数
            public UISprite icon;//奖励图标
            public GameObject haveReceiveIcon;//已领取图标
            public GameObject receiveBtn;//领取按钮
            public GameObject receiveGreyBtn;//遮罩按钮
        }

        private Award[] awards;//奖励
        private UITable uiTable;
        private GameObject element;
        private GameObject recallList;
        /// <summary>
        /// UIMask lock keys. The main panel's key is locked in InitView and the list's key in
        /// ShowRecallList; each close method unlocks the keys of the panels it hides.
        /// </summary>
        private string LockKey = "UserRecall";
        private string recallListLockKey = "recalllist";
        /// <summary>
        /// Index of the slot whose claim button was last pressed. UpdataAward marks that slot, so a
        /// success reply is applied to the most recent click.
        /// </summary>
        private int selectGetAwardIndex;
        UITableData uiTableData;
        GameObject[] titleSprites = new GameObject[2];

        List<GameObject> listData = new List<GameObject>();
        private float perMoveSpeed = 0.1f;

        /// <summary>
        /// Sprite names indexed by award slot. InitAward reads entry i for slot i, and each array
        /// has four entries, covering slot indices 0 to 3.
        /// </summary>
        string[] goldSpriteName = {"快乐豆1","快乐豆1", "快乐豆2", "快乐豆3" };
        string[] carbSpriteName = { "螃蟹1", "螃蟹1", "螃蟹2", "螃蟹3" };

        /// <summary>
        /// Set by the mediator. Each delegate is checked for null before it is raised.
        /// </summary>
        public Action Exit;
        public Action RequestRecallList;
        public Action<string> RequestGetAward;
        public UserRecallView(UIAsset asset)
            : base(asset)
        {

        }

        protected override void InitView()
        {
            // The base call takes the loaded GameObject from the downloader into _view, so it must
            // run before any Find below.
            base.InitView();
            Transform fatherAward = null;
            Transform process = null;
            userRecallObject = _view.transform.Find("Award_windows").gameObject;


            btnClose = _view.transform.Find("Award_windows/Button");

            fatherAward = _view.transform.Find("Award_windows/process/items");


            process = _view.transform.Find("Award_windows/process/slider/items");

            uitextSelect = _view.transform.Find("Award_windows/RecallMethod/left/Input").GetComponent<UITextSelect>();
            urlLabel = _view.transform.Find("Award_windows/RecallMethod/left/Input/Label").GetComponent<UILabel>();

            Transform btnCopy = _view.transform.Find("Award_windows/RecallMethod/left/Button_copy");

            EffectButtonEvent.SetButtonCallBack(btnCopy.gameObject, true, CopyCallBack, true);

            title = userRecallObject.transform.Find("Label_title").GetComponent<UILabel>();
            titleSprites[0] = userRecallObject.transform.Find("background/bg_top").gameObject;
            titleSprites[1] = userRecallObject.transform.Find("background/bg_top_gold").gameObject;
            EffectButtonEvent.SetButtonCallBack(btnClose.gameObject,false,CloseUserRecall,false);

            UIEventListener.Get(userRecallObject.transform.Find("Label").gameObject).onClick = MyRecall_CallBack;

            // Slots are found by child name "0", "1" and so on rather than by sibling order, so
            // each award child must be named by its index. GetAward later parses that same name
            // back into the index.
            awards = new Award[fatherAward.childCount];
            for (int i = 0; i < fatherAward.childCount; i++)//奖励
            {
                Transform ob = fatherAward.Find(i.ToString());

                Award award = new Award();
                award.carbCount = ob.Find("Label_count").GetComponent<UILabel>();
                award.haveReceiveIcon = ob.Find("Sprite_right").gameObject;
                award.receiveBtn = ob.Find("Button").gameObject;
                award.receiveGreyBtn = ob.Find("Button_grey").gameObject;
                award.icon = ob.Find("Sprite_icon").GetComponent<UISprite>();
                EffectButtonEvent.SetButtonCallBack(award.receiveBtn,true,GetAward,true);
                awards[i] = award;
            }


            // Progress segments are looked up the same way, by child names that match their index.
            processSprites = new UISprite[process.childCount];
            for (int i = 0; i < process.childCount; i++)
            {
                Transform ob = process.Find(i.ToString());
               
                processSprites[i] = ob.GetComponent<UISprite>();
                
            }
            // Four labels for the recall thresholds. InitAward writes to every index except 0.
            personCountLabels = new UILabel[4];
            personCountLabels[0] = userRecallObject.transform.Find("process/slider/Label_0").GetComponent<UILabel>();
            personCountLabels[1] = userRecallObject.transform.Find("process/slider/Label_1").GetComponent<UILabel>();
            personCountLabels[2] = userRecallObject.transform.Find("process/slider/Label_2").GetComponent<UILabel>();
            personCountLabels[3] = userRecallObject.transform.Find("process/slider/Label_3").GetComponent<UILabel>();

            recallList = _view.transform.Find("RecallResult").gameObject;

            Transform closeList = recallList.transform.Find("Button");

            EffectButtonEvent.SetButtonCallBack(closeList.gameObject,false,CloseRecallList,false);
            
            Transform tableTrans = recallList.transform.Find("table/list/ChildPanel/Table");
            uiTable = tableTrans.GetComponent<UITable>();
            element = tableTrans.Find("element 1").gameObject;

            uiTableData = new UITableData(uiTable, element, uiTable.transform);

            // The main panel's mask lock is taken as soon as the view is built. It is released
            // only by CloseUserRecall or Close.
            UIMask.Instance.Lock(LockKey, 19);

        }

        public void ShowUI()
        {
            _view.SetActive(true);
        }

        private void ShareWeiXinCallBack(GameObject g)
        {
            string userId = XDataMessage.m_GameClient.GetMyUserId();
            string userName = XDataMessage.m_GameClient.GetMyUserName();
            // The link is the configured server URL with the player's id and URL-escaped name as
            // query parameters. ShowUserRecall and SharePyqCallBack build the same link.
            string shareUrl = AssetsManager.Instance.SvrConfig[100100016u].url + "?c=Recall&a=index&userid=" + userId + "&username=" + WWW.EscapeURL(userName);
            string shareTitle = TextManager.Instance.GetByID("130091");
            string shareDesc = TextManager.Instance.GetByID("130092");
            //动态加载图片资源多平台需要用到的
            Texture2D texture = Resources.Load<Texture2D>("dapai8");
            // The thumbnail is loaded from Resources and sent as JPEG bytes inside ShareWxData,
            // together with the localized title and description.
            GameFacade.Instance.SendNotification("opensharecodetofriend", new ShareWxData(shareTitle, shareUrl, shareDesc, texture.EncodeToJPG()));
        }

        private void SharePyqCallBack(GameObject g)
        {
            string shareTitle = TextManager.Instance.GetByID("130093");
            string shareDesc = TextManager.Instance.GetByID("130092");
            string userId = XDataMessage.m_GameClient.GetMyUserId();
            string userName = XDataMessage.m_GameClient.GetMyUserName();
            string shareUrl = AssetsManager.Instance.SvrConfig[100100016u].url + "?c=Recall&a=index&userid=" + userId + "&username=" + WWW.EscapeURL(userName);

            //动态加载图片资源多平台需要用到的
            Texture2D texture = Resources.Load<Texture2D>("dapai8");

            // Differs from ShareWeiXinCallBack only in the title text id and the notification
            // name.
            GameFacade.Instance.SendNotification("opensharecodetocircle", new ShareWxData(shareTitle, shareUrl, shareDesc, texture.EncodeToJPG()));

        }

        private void CopyCallBack(GameObject g)
        {
            CopyText();
        }

        void CopyText()
        {
            // A temporary TextEditor that holds the copy box's text is used to place that text on
            // the system clipboard through Copy.
            TextEditor t = new TextEditor();
            t.content = new GUIContent(uitextSelect.value);
            t.OnFocus();
            t.Copy();
        }

        void GetAward(GameObject g)
        {
            if (g == null)
            {
                return;
            }
            // The clicked button's parent is the slot, named by its index. Slot "2" gives index 2
            // and sends "3", so the request value is one-based.
            int index = Convert.ToInt32(g.transform.parent.name);
            selectGetAwardIndex = index;
            if (RequestGetAward != null)
            {
                RequestGetAward((index + 1).ToString());
            }
        }

        public void UpdataAward()
        {
            // Switches the remembered slot to its claimed state. The grey button is left alone
            // because a clickable slot already has it hidden.
            awards[selectGetAwardIndex].receiveBtn.SetActive(false);
            awards[selectGetAwardIndex].haveReceiveIcon.SetActive(true);
        }

        public void ShowUserRecall()
        {
            userRecallObject.SetActive(true);
            string userId = XDataMessage.m_GameClient.GetMyUserId();
            string userName = XDataMessage.m_GameClient.GetMyUserName();
            string shareUrl = AssetsManager.Instance.SvrConfig[100100016u].url + "?c=Recall&a=index&userid=" + userId + "&username=" + WWW.EscapeURL(userName);

            urlLabel.text = shareUrl;

            uitextSelect.value = shareUrl;

            // The QR texture encodes the same link that the label shows.
            userRecallObject.transform.Find("RecallMethod/right/Sprite_sign").GetComponent<UITexture>().mainTexture = Main.instance.Texture2dQrCode(urlLabel.text);

            // The entry to the recalled-players list is shown only once at least one player has
            // been recalled.
            if (PeldaVio.Comm.UserReCall.recall_ucount < 1)
            {
                userRecallObject.transform.Find("Label").gameObject.SetActive(false);
            }
            else
            {
                userRecallObject.transform.Find("Label").gameObject.SetActive(true);
            }

            InputMng.instance.Add(btnClose.gameObject, CloseUserRecall);


            // Award slots are set before the progress bar. Both read only the static recall data.
            InitAward();
            InitProcess();
        }

        private void InitAward()
        {
            // Type 0 uses the crab title and the first background, and type 1 uses the coin title
            // and the second. Any other type leaves the title unchanged, while the slots below
            // fall into the coin branch.
            int type = PeldaVio.Comm.UserReCall.award_type;

            if (type == 0)
            {
                title.text = "召回老玩家领螃蟹";
                titleSprites[0].SetActive(true);
                titleSprites[1].SetActive(false);
            }
            else if (type == 1)
            {
                title.text = "召回老玩家领快乐豆";
                titleSprites[0].SetActive(false);
                titleSprites[1].SetActive(true);
            }

            // spriteindex starts at 1 and rises with i, so spriteindex - 1 is always equal to i.
            int spriteindex = 1;
            // The loop follows the length of aword_value, so awards, get_aword_state and
            // aword_ucount must each have at least that many entries.
            for (int i = 0; i < PeldaVio.Comm.UserReCall.aword_value.Length; i++)
            {

                awards[i].count = PeldaVio.Comm.UserReCall.aword_value[i];

                if (type == 0)
                {
                    awards[i].carbCount.text = PeldaVio.Comm.UserReCall.aword_value[i] + "只";
                    awards[i].icon.spriteName = carbSpriteName[spriteindex-1];

                    awards[i].icon.MakePixelPerfect();
                }
                else
                {
                    awards[i].carbCount.text = PeldaVio.Comm.UserReCall.aword_value[i] + "豆";
                    awards[i].icon.spriteName = goldSpriteName[spriteindex - 1];

                    awards[i].icon.MakePixelPerfect();
                }

                // Slot 0 gets no threshold label. Slots from 1 upward show the recall count each
                // one requires.
                if(i!=0)
                {
                    personCountLabels[i].text = PeldaVio.Comm.UserReCall.aword_ucount[i].ToString();
                }


                UnityEngine.Debug.Log("PeldaVio.Comm.UserReCall.get_aword_state[i]" + PeldaVio.Comm.UserReCall.get_aword_state[i]);
                // State 1 shows the claimed icon. Otherwise a slot becomes claimable once
                // recall_ucount reaches its threshold. With 3 players recalled and thresholds 0,
                // 1, 3 and 5, slots 0 to 2 show the active button and slot 3 shows the grey one.
                if (PeldaVio.Comm.UserReCall.get_aword_state[i] == 1)
                {
                    awards[i].receiveBtn.SetActive(false);
                    awards[i].receiveGreyBtn.SetActive(false);
                    awards[i].haveReceiveIcon.SetActive(true);
                }
                else
                {
                    UnityEngine.Debug.Log("PeldaVio.Comm.UserReCall.recall_ucount" + PeldaVio.Comm.UserReCall.recall_ucount);
                    if (PeldaVio.Comm.UserReCall.recall_ucount >= PeldaVio.Comm.UserReCall.aword_ucount[i])
                    {
                        awards[i].receiveBtn.SetActive(true);
                        awards[i].receiveGreyBtn.SetActive(false);
                        awards[i].haveReceiveIcon.SetActive(false);
                    }
                    else
                    {
                        awards[i].receiveGreyBtn.SetActive(true);
                        awards[i].receiveBtn.SetActive(false);
                        awards[i].haveReceiveIcon.SetActive(false);
                    }
                }
                spriteindex++;
            }
        }

        private void InitProcess()
        {
            // Segment i, from 1 upward, is fully opaque when i - 1 is below the recall count and
            // dimmed to alpha 0.1 otherwise. With 2 recalled, segments 1 and 2 are opaque and
            // segment 3 onward is dimmed. Segment 0 is not changed here.
            int processint = PeldaVio.Comm.UserReCall.recall_ucount;

            for (int i = 1; i < processSprites.Length; i++)
            {
                Color col = processSprites[i].color;
                if(i==0)
                {
                    col.a = 1;
                    processSprites[i].color = col;
                }
                else
                {
                    if (i-1 < processint)
                    {
                        col.a = 1;
                    }
                    else
                    {
                        col.a = 0.1f;
                    }
                    processSprites[i].color = col;
                }   
            }
        }

        void MyRecall_CallBack(GameObject g)
        {
            if (RequestRecallList!=null)
            {
                RequestRecallList();
            }
        }

        public void ShowRecallList(string msg)
        {
            // An empty message or "-" leaves the list closed and takes no lock.
            if (msg == string.Empty || msg=="-")
            {
                return;
            }

            GameObject closebtn = recallList.transform.Find("Button").gameObject;
            InputMng.instance.Add(closebtn, CloseRecallList);
            UIMask.Instance.Lock(recallListLockKey,23);

            recallList.SetActive(true);
            // Records are separated by ';' and fields within a record by a full-width comma '，'.
            // Records with fewer than two fields are skipped, and only the first two fields become
            // the name and time labels, so "A，10:00;B，11:00" binds two rows.
            string[] list = msg.Split(';');

            List<DefaultResource[]> defaultResources = new List<DefaultResource[]>();

            for (int i = 0; i < list.Length; i++)
            {
                string[] str = list[i].Split('，');
                if (str.Length < 2)
                {
                    continue;
                }

                DefaultResource[] resource = new DefaultResource[str.Length];
                resource[0] = new LabelResource() { uiName = "Label_name", val = str[0], active = true };
                resource[1] = new LabelResource() { uiName = "Label_time", val = str[1], active = true };

                defaultResources.Add(resource);
            }
            
            uiTableData.BindData(defaultResources);
        }

        /// <summary>
        /// Handler for the main panel's close button. It releases the panel's lock, hides both
        /// panels and then raises Exit, which in the mediator closes and destroys the whole view.
        /// </summary>
        public void CloseUserRecall(GameObject g)
        {
            UIMask.Instance.UnLock(LockKey);
            userRecallObject.SetActive(false);
            recallList.SetActive(false);
            if (Exit != null)
            {
                Exit();
            }
        }

        /// <summary>
        /// Closes only the list pop-up and releases its lock, leaving the main panel open.
        /// </summary>
        public void CloseRecallList(GameObject g)
        {
            UIMask.Instance.UnLock(recallListLockKey);
            recallList.SetActive(false);
        }

        public void Close()
        {
            // Called by the mediator before the view is destroyed. It releases both lock keys
            // whether or not the list was open and, unlike CloseUserRecall, raises no event.
            UIMask.Instance.UnLock(LockKey);
            userRecallObject.SetActive(false);
            recallList.SetActive(false);
            UIMask.Instance.UnLock(recallListLockKey);
            recallList.SetActive(false);
        }
    }
}
