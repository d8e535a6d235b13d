/*
 * Drives a match-room screen with a match list panel, a sign-up panel for one match, and overlays
 * for an advertisement picture, a description and a ticket-code prompt. ShowSignUpList reads the
 * current MatchRoom from the game client and binds one row per match whose start countdown hasn't
 * gone negative. A row button either starts the match through the mediator or asks the room to
 * view it behind a loading lock. ShowSignUp stores the chosen match in currentMatch and
 * currentMatchId, which the sign-up, recharge, ticket and description handlers then read, and
 * hooks RefreshTime to Main.updateEvent until the start time passes or HideUI removes it. Button
 * captions written by SetBtnSignUpState and ShowSignUpList double as the state that the click
 * handlers compare against.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// View over a UI asset whose child nodes are resolved once in InitView; all later methods work
    /// on those cached nodes or look deeper nodes up by fixed paths.
    /// </summary>
    public class TopPriceMatchView : ViewBase
    {
        /// <summary>
        /// Set by SetMediator; until then every handler that calls into the mediator (StartMatch,
        /// ShowRecharge, SignUpLock, ShowMatchDescription) would hit a null reference.
        /// </summary>
        private TopPriceMatchMediator topPriceMatchMediator;

        /// <summary>
        /// Invoked by the list panel's back button before the room is closed; skipped when no
        /// handler is attached.
        /// </summary>
        public Action Exit;
        /// <summary>
        /// Receives the match id when the sign-up button shows the withdraw caption; Retire does
        /// nothing when it is null.
        /// </summary>
        public Action<int> RetrieCallBack;

        /// <summary>
        /// Child panels of the view root, looked up in InitView; HideUI deactivates every direct
        /// child of the root, these included.
        /// </summary>
        private GameObject signUpList;
        private GameObject signUp;
        private GameObject advertisement;
        private GameObject details;
        private GameObject inputMatchTickets;
        private GameObject background;

        /// <summary>
        /// NGUI tables: the first holds the match list rows, the second the prize-tier rows on the
        /// sign-up panel.
        /// </summary>
        private UITable signUpListTable;
        private UITable signUpRankingListTable;

        /// <summary>
        /// Row templates handed to UITableData, which builds one row per bound resource array under
        /// the table's transform.
        /// </summary>
        private GameObject elementSignUpList;
        private GameObject elementSignUpRankingList;
        private UITableData signUpListTableData;
        private UITableData signUpRankingTableData;

        /// <summary>
        /// Ticket-code input on the prompt; cleared each time ShowInputMatchTickets opens the
        /// prompt.
        /// </summary>
        private UIInput uiInputTickets;

        /// <summary>
        /// Cached by ShowSignUp so RefreshTime can rewrite them every frame without path lookups;
        /// null until ShowSignUp has run once.
        /// </summary>
        private GameObject startTimeNode;
        private UILabel startTime;
        private UILabel signUpCount;

        /// <summary>
        /// Set only after ShowSignUp's user_mstate check passes, while currentMatchId is set at the
        /// very start of ShowSignUp, so an early return leaves the id pointing at a match that is
        /// not currentMatch.
        /// </summary>
        private ChampMatchObj currentMatch;
        private int currentMatchId;

        /// <summary>
        /// Seconds the advertisement stays up, taken from the first segment of adbann_setting; read
        /// later by ShowAdvertisement once the picture has loaded.
        /// </summary>
        private int adTime;

        /// <summary>
        /// Index 0 serves both the sign-up and enter states, index 1 the withdraw state; see
        /// SetBtnSignUpState.
        /// </summary>
        private String[] btnSignUpSpriteNames = new string[] { "公用-主要操作按钮-绿色-正常", "退-赛" };
        /// <summary>
        /// Index 0 is used for rows in bm_state 0, index 1 for rows in bm_state 1.
        /// </summary>
        private string[] btnDetailSpriteNames = new string[] { "详-情", "已报名" };

        /// <summary>
        /// Picture type and version, the second and third segments of adbann_setting, passed on to
        /// DownDescriptionPic.
        /// </summary>
        private string adPicType = String.Empty;
        private string adPicVersion = String.Empty;

        private static Dictionary<string, int> nk;

        public TopPriceMatchView(UIAsset asset) : base(asset)
        {
        }

        /// <summary>
        /// Resolves every panel, table and template by fixed hierarchy path; if a node is renamed
        /// in the asset, Find returns null and the chained gameObject or GetComponent access
        /// throws. Each UITableData gets the table, the row template and the transform that rows
        /// are created under.
        /// </summary>
        protected override void InitView()
        {
            // ViewBase's setup runs before the lookups below, which all start from _view.
            base.InitView();
            signUpList = _view.transform.Find("signUpList").gameObject;
            signUpListTable = signUpList.transform.Find("list/panel/table").GetComponent<UITable>();
            elementSignUpList = signUpList.transform.Find("list/element").gameObject;
            signUpListTableData = new UITableData(signUpListTable, elementSignUpList, signUpListTable.transform);

            signUp = _view.transform.Find("signUp").gameObject;

            signUpRankingListTable = signUp.transform.Find("list/panel/table").GetComponent<UITable>();
            elementSignUpRankingList = signUp.transform.Find("list/element").gameObject;
            signUpRankingTableData = new UITableData(signUpRankingListTable, elementSignUpRankingList, signUpRankingListTable.transform);

            advertisement = _view.transform.Find("Advertisement").gameObject;

            details = _view.transform.Find("Details").gameObject;

            inputMatchTickets = _view.transform.Find("InputMatchTickets").gameObject;
            uiInputTickets = inputMatchTickets.transform.Find("Input").GetComponent<UIInput>();
            background = _view.transform.Find("background").gameObject;
        }

        public void SetMediator(TopPriceMatchMediator mediator)
        {
            topPriceMatchMediator = mediator;
        }

        /// <summary>
        /// Rebuilds the match list from the room's ChampMatchList. HideUI first turns off every
        /// panel and drops the RefreshTime hook, so coming back from the sign-up panel starts from
        /// a clean state; if the room is null the whole view is left hidden.
        /// </summary>
        public void ShowSignUpList()
        {
            HideUI();

            // The room is read from the game client each time rather than cached, so the list
            // always reflects the room current at the call.
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            if (matchRoom == null)
            {
                return;
            }

            // Root, list panel and background are switched on again because HideUI just turned all
            // of them off.
            _view.SetActive(true);
            signUpList.SetActive(true);
            background.SetActive(true);

            String gameName = String.Empty;
            // Picks the title sprite from the room's game id; game types with no name in the
            // switch leave gameName as String.Empty and the title sprite is set to that.
            GameId_Type gameType = GlobalVar.GetGameIdType(matchRoom.GetCurGameId());
            switch (gameType)
            {
                // Both of these game ids share one title sprite.
                case GameId_Type.DP8_ClientGame:
                case GameId_Type.JZD_ClientGame:
                    gameName = "麻将";
                    break;
                case GameId_Type.DDZ_ClientGame:
                    gameName = "斗地主";
                    break;
                case GameId_Type.FZ_ClientGame:
                    gameName = "尖子顶";
                    break;
                case GameId_Type.ZJH_ClientGame:
                    break;
                case GameId_Type.SH_ClientGame:
                    break;
                default:
                    break;
            }

            GameObject BtnBack = signUpList.transform.Find("background_head/leftTop/Btnback").gameObject;
            // The back button leaves the whole room through BtnBack_CallBack.
            EffectButtonEvent.SetButtonCallBack(BtnBack, false, BtnBack_CallBack);
            UISprite title = signUpList.transform.Find("background_head/title").GetComponent<UISprite>();
            title.spriteName = gameName;
            title.MakePixelPerfect();

            GameObject BtnRecharge = signUpList.transform.Find("background_head/rightTop/gold/BtnRecharge").gameObject;
            // The recharge button forwards to the mediator's ShowRecharge.
            EffectButtonEvent.SetButtonCallBack(BtnRecharge, false, BtnRecharge_CallBack, true);
            UILabel txtMoney = signUpList.transform.Find("background_head/rightTop/gold/Label").GetComponent<UILabel>();
            PlayerProxy server = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            // The bean balance is written once here; RefreshGold rewrites it later.
            txtMoney.text = (server.MyInfo.MyBean).ToString();
            // Registers the back button with InputMng as well, using the same BtnBack_CallBack
            // handler as the click.
            InputMng.instance.Add(BtnBack, BtnBack_CallBack);

            GameObject tip = signUpList.transform.Find("list/lb_tip").gameObject;
            tip.SetActive(false);

            // The tip is first set from the raw list size, but the check after the loop has the
            // final say.
            List<ChampMatchObj> list = matchRoom.GetChampMatchList();
            if (list == null || list.Count == 0)
            {
                tip.SetActive(true);
            }
            else
            {
                tip.SetActive(false);
            }

            List<DefaultResource[]> data = new List<DefaultResource[]>();

            // The loop condition also guards against a null list, which yields no rows.
            for (int i = 0; list != null && i < list.Count; i++)
            {
                ChampMatchObj m = list[i];

                // Matches whose start countdown is already negative are left out of the list
                // entirely.
                if (m.GetStartLeaveTime() < 0)
                {
                    continue;
                }

                // Eight slots filled by index, not in order. Example: a match with bm_type 2 and
                // bm_value 30000 gets the count label "[312e1c]3万[-]" through ConvertUnits and the
                // sprite GetSignUpModeIcon returns for type 2.
                DefaultResource[] res = new DefaultResource[8];
                res[0] = new LabelResource { uiName = "lb_title", val = m.match_name, active = true };
                // The award text is wrapped in an NGUI color tag and brackets.
                res[1] = new LabelResource { uiName = "lb_description", val = "[e81f1e]【" + m.award_desc + "】[-]", active = true };
                // The time cell carries the match object as its parameter so Time_event can start
                // a countdown for that row.
                res[2] = new EventResource
                {
                    uiName = "time",
                    rowEvent = Time_event,
                    parameter = m,
                    active = true
                };

                // Only bm_type 2 and 3 carry an amount; any other type shows the icon alone and
                // hides the count label.
                if (m.bm_type == 3 || m.bm_type == 2)
                {
                    res[3] = new LabelResource { uiName = "signUpMode/lb_count", val = ("[312e1c]" + ConvertUnits(m.bm_value) + "[-]"), active = true };
                }
                else
                {
                    res[3] = new LabelResource { uiName = "signUpMode/lb_count", val = String.Empty, active = false };
                }

                res[7] = new SpriteResource { uiName = "signUpMode/icon", val = GetSignUpModeIcon(m.bm_type), isPixelPerfect = true, active = true };

                // Matches with set_to_top above zero get the alternate row background sprite.
                if (m.set_to_top > 0)
                {
                    res[6] = new SpriteResource { uiName = "bg", val = "条目-底1", active = true };
                }
                else
                {
                    res[6] = new SpriteResource { uiName = "bg", val = "条目-底", active = true };
                }

                // The caption written into the button is what BtnDetails_CallBack compares later
                // to choose between starting and viewing the match; a row whose bm_state is
                // neither 0 nor 1 gets no button resource.
                if (m.bm_state == 0)
                {
                    res[4] = new ButtonResource
                    {
                        uiName = "BtnDetails",
                        defaultButton = false,
                        isHuXi = true,
                        btnSpriteUiName = "BtnDetails",
                        btnSpriteValue = btnDetailSpriteNames[0],
                        btnTextUiName = "Label",
                        btnTextValue = "详情",
                        callBack = BtnDetails_CallBack,
                        active = true
                    };
                }
                else if (m.bm_state == 1)
                {
                    if (m.GetStartLeaveTime() < 0)
                    {
                        res[4] = new ButtonResource
                        {
                            uiName = "BtnDetails",
                            defaultButton = false,
                            isHuXi = true,
                            btnSpriteUiName = "BtnDetails",
                            btnSpriteValue = btnDetailSpriteNames[0],
                            btnTextUiName = "Label",
                            btnTextValue = "进入",
                            callBack = BtnDetails_CallBack,
                            active = true
                        };
                    }
                    else
                    {
                        res[4] = new ButtonResource
                        {
                            uiName = "BtnDetails",
                            defaultButton = false,
                            isHuXi = true,
                            btnSpriteUiName = "BtnDetails",
                            btnSpriteValue = btnDetailSpriteNames[1],
                            btnTextUiName = "Label",
                            btnTextValue = "已报名",
                            callBack = BtnDetails_CallBack,
                            active = true
                        };
                    }
                }
                // Hidden match id label; BtnDetails_CallBack finds it as the lb_id sibling of the
                // clicked button and parses it back to an int.
                res[5] = new LabelResource { uiName = "lb_id", val = m.match_id.ToString() };

                data.Add(res);
            }

            // Final decision on the empty tip: it shows when no row survived the filter, so a list
            // whose every match has a negative GetStartLeaveTime still shows the tip.
            if (data.Count == 0)
            {
                tip.SetActive(true);
            }
            else
            {
                tip.SetActive(false);
            }

            signUpListTableData.BindData(data);
        }

        /// <summary>
        /// Maps bm_type 0 to 3 to an icon sprite name; any other value returns String.Empty.
        /// </summary>
        private string GetSignUpModeIcon(int state)
        {
            String tempSignUpMode = String.Empty;

            switch (state)
            {
                case 0:
                    tempSignUpMode = "免费";
                    break;
                case 1:
                    tempSignUpMode = "门票";
                    break;
                case 2:
                    tempSignUpMode = "快乐豆";
                    break;
                case 3:
                    tempSignUpMode = "螃蟹";
                    break;
            }

            return tempSignUpMode;
        }

        /// <summary>
        /// Text for the entry-fee label: types 0 and 1 use fixed text entries, types 2 and 3 format
        /// the amount through ConvertUnits into their entry, and any other type gives String.Empty.
        /// </summary>
        private string GetSignUpMode(int state, int count)
        {
            String tempSignUpMode = String.Empty;

            switch (state)
            {
                case 0:
                    tempSignUpMode = TextManager.Instance.GetByID("250098");
                    break;
                case 1:
                    tempSignUpMode = TextManager.Instance.GetByID("250106");
                    break;
                case 2:
                    tempSignUpMode += TextManager.Instance.GetByID("250099", ConvertUnits(count));
                    break;
                case 3:
                    tempSignUpMode += TextManager.Instance.GetByID("250100", ConvertUnits(count));
                    break;
            }

            return tempSignUpMode;
        }

        /// <summary>
        /// Row event for the time cell: formats the match start time and hands it, with the
        /// overTime value, to a TopPriceCountDown attached to the row object, which reports back
        /// through CountDownCompleteCallBack.
        /// </summary>
        private void Time_event(GameObject g, System.Object obj)
        {
            // Text entry 250047 is parsed as an integer; Convert.ToInt32 throws if it holds
            // anything else.
            int overTime = Convert.ToInt32(TextManager.Instance.GetByID("250047"));

            ChampMatchObj match = (obj as ChampMatchObj);

            string time = String.Empty;
            DateTime dateTime = DateTime.Now;
            // If match_start_time can't be parsed, the exception is swallowed and time stays
            // empty, so the countdown still starts with an empty colored date.
            try
            {
                dateTime = Convert.ToDateTime(match.match_start_time);
                time = ConvertDate(dateTime);
            }
            catch
            {

            }

            TopPriceCountDown.Get(g).StartTimer(match, overTime, "[3fbb2f]" + time + "[-]", CountDownCompleteCallBack);
        }

        /// <summary>
        /// When a row countdown finishes, the list is rebuilt from scratch unless the user is
        /// signed up for that match (bm_state 1).
        /// </summary>
        private void CountDownCompleteCallBack(int matchid)
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            ChampMatchObj m = matchRoom.GetMatchObj(matchid);

            if (m.bm_state != 1)
            {
                ShowSignUpList();
            }
        }

        /// <summary>
        /// Appends the 24-hour HH:mm time to the day text produced by DateConvert, separated by a
        /// space; a start at 18:05 ends in " 18:05".
        /// </summary>
        public string ConvertDate(DateTime dt)
        {
            string time = DateConvert.ConvertDateToString(dt);
            if (time == "今天" || time == "明天")
            {
                time = time + " " + dt.ToString("HH:mm");
            }
            else if (time.Contains("本周") || time.Contains("下周"))
            {
                time = time + " " + dt.ToString("HH:mm");
            }
            else
            {
                time = time + " " + dt.ToString("HH:mm");
            }

            return time;
        }

        /// <summary>
        /// Amounts of 10000 or more are divided by 10000 as a float and given the 万 suffix: 25000
        /// gives "2.5万", 10000 gives "1万", 9999 stays "9999".
        /// </summary>
        public string ConvertUnits(int number)
        {
            string str = String.Empty;

            if (number >= 10000)
            {
                str = (number * 1.0f / 10000.0f) + "万";
            }
            else
            {
                str = number.ToString();
            }

            return str;
        }

        /// <summary>
        /// Reads the caption and the sibling lb_id label of the clicked row button. The enter
        /// caption starts the match through the mediator; any other caption asks the room to view
        /// the match, may start an advertisement download, and then shows a loading indicator and a
        /// mask lock, both keyed by the same string.
        /// </summary>
        private void BtnDetails_CallBack(GameObject g)
        {
            UILabel lbValue = g.transform.Find("Label").GetComponent<UILabel>();
            UILabel lbMatchId = g.transform.parent.Find("lb_id").GetComponent<UILabel>();

            if (lbValue.text == "进入")
            {
                topPriceMatchMediator.StartMatch(Convert.ToInt32(lbMatchId.text));
            }
            else
            {
                MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

                int matchID = Convert.ToInt32(lbMatchId.text);
                if (matchRoom != null)
                {
                    // With no room the view request is skipped, but the advertisement check and
                    // the loading lock below still run.
                    matchRoom.ViewChampMatch(matchID);
                }

                ChampMatchObj championMatch = GetChampMatch(matchID);
                // An advertisement runs only when the match has an adbann_setting and
                // GetStartLeaveTime is above 60.
                if (championMatch != null && !String.IsNullOrEmpty(championMatch.adbann_setting) && championMatch.GetStartLeaveTime() > 60)
                {
                    // adbann_setting is split on underscores into seconds, picture type and
                    // version; "5_1_3" shows the picture for 5 seconds, type "1" selects .png, and
                    // version 3 goes to the loader. A setting without an underscore gives one
                    // element and is skipped.
                    string[] strArray = championMatch.adbann_setting.Split('_');

                    if (strArray.Length != 1)
                    {
                        adTime = Convert.ToInt32(strArray[0]);
                        adPicType = strArray[1];
                        adPicVersion = strArray[2];
                        DownDescriptionPic(adPicType, lbMatchId.text, adPicVersion);

                        // Input stays stopped while the picture loads and shows; ShowAdvertisement
                        // on failure, or DelayHideAdvertisement at its end, starts it again.
                        InputMng.instance.Stop();
                    }
                }

                UILoading.Instance.Show("TopPriceMatchMediatorshow sign up");
                UIMask.Instance.Lock("TopPriceMatchMediatorshow sign up", 99);
            }
        }

        private void BtnRecharge_CallBack(GameObject g)
        {
            topPriceMatchMediator.ShowRecharge();
        }

        /// <summary>
        /// Leaves the room: runs the Exit handler if any, closes the match room on the game client,
        /// then sends the lobby notification by name.
        /// </summary>
        private void BtnBack_CallBack(GameObject g)
        {
            if (Exit != null)
            {
                Exit();
            }

            XDataMessage.m_GameClient.CloseChampMatchRoom();

            GameFacade.Instance.SendNotification("LobbyMediatorSetBtnStartHide");
        }

        /// <summary>
        /// Linear search of the room's list by match_id; returns the first match found, or null
        /// when none has that id.
        /// </summary>
        private ChampMatchObj GetChampMatch(int matchid)
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);
            List<ChampMatchObj> list = matchRoom.GetChampMatchList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].match_id == matchid)
                {
                    return list[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Shows a loading lock keyed "DownDescriptionPic" and requests the picture named by the
        /// match id under hall_img/champ_match at the icon path. Type "0" adds .jpg, "1" adds .png,
        /// anything else no extension; version must parse with int.Parse. ShowAdvertisement is the
        /// completion callback and releases the lock with the same key.
        /// </summary>
        public void DownDescriptionPic(string type, string iconid, string version)
        {
            UILoading.Instance.Show("DownDescriptionPic");
            UIMask.Instance.Lock("DownDescriptionPic", 99);

            string str = string.Empty;
            switch (type)
            {
                case "0":
                    str = ".jpg";
                    break;
                case "1":
                    str = ".png";
                    break;
            }

            UITexture texture = advertisement.transform.Find("Texture").GetComponent<UITexture>();
            LoadWebTexture.Instance.LoadTexture2D(texture.gameObject, Entry.getIconPath + "/hall_img/champ_match/" + iconid + str, int.Parse(version), ShowAdvertisement);
        }

        /// <summary>
        /// A result of 1 means the texture loaded: the overlay shows with adTime in its counter and
        /// a coroutine on Main.instance counts it down. Any other value hides the overlay and
        /// starts input again.
        /// </summary>
        public void ShowAdvertisement(int sucess)
        {
            UILoading.Instance.Hide("DownDescriptionPic");
            UIMask.Instance.UnLock("DownDescriptionPic");

            if (sucess == 1)
            {
                advertisement.SetActive(true);
                UILabel lb_count = advertisement.transform.Find("lb_count").GetComponent<UILabel>();
                lb_count.text = adTime.ToString();
                Main.instance.StartCoroutine(DelayHideAdvertisement(adTime));
            }
            else
            {
                advertisement.SetActive(false);
                InputMng.instance.Start();
            }
        }

        /// <summary>
        /// Ticks once per second, writing the remaining count before each wait; with second 3 the
        /// label reads 2, 1, 0, then the overlay hides and input restarts. A second of zero or less
        /// skips the loop and hides at once.
        /// </summary>
        private IEnumerator DelayHideAdvertisement(int second)
        {
            for (int i = 0; i < second; i++)
            {
                // Unity's overloaded equality makes a destroyed overlay compare equal to null,
                // which ends the countdown early and restarts input.
                if (advertisement != null)
                {
                    UILabel count = advertisement.transform.Find("lb_count").GetComponent<UILabel>();
                    count.text = (second - (i + 1)).ToString();
                }
                else
                {
                    InputMng.instance.Start();
                    yield break;
                }

                yield return new WaitForSeconds(1);
            }

            if (advertisement != null)
            {
                InputMng.instance.Start();
                advertisement.SetActive(false);
            }
        }

        /// <summary>
        /// True only while the sign-up panel is active and the match stored by ShowSignUp as the
        /// sign-up button's parameter has the given id.
        /// </summary>
        public bool IsCurrentMatch(int matchid)
        {
            if (signUp.activeSelf)
            {
                GameObject BtnSignUp = signUp.transform.Find("right/BtnSignUp").gameObject;
                object pData = EffectButtonEvent.Get(BtnSignUp).parameter;
                if (pData != null)
                {
                    ChampMatchObj championMatch = (pData as ChampMatchObj);
                    if (championMatch.match_id == matchid)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the sign-up panel for matchid. Returns silently when the room has no such match,
        /// shows an alert and returns when user_mstate is 7 or more, and otherwise fills the
        /// header, button state, info labels and prize table. The root object's active state is not
        /// changed here.
        /// </summary>
        public void ShowSignUp(int matchid)
        {
            currentMatchId = matchid;
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);
            ChampMatchObj m = matchRoom.GetMatchObj(matchid);
            if (m == null)
            {
                return;
            }

            // Closing this alert goes through AlertMatchLoginFail_CallBack, which requests a list
            // update while the view is active.
            if ((int)m.user_mstate >= 7)
            {
                GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("250096"), TextManager.Instance.GetByID("250092"), TextManager.Instance.GetByID("250097"), AlertMatchLoginFail_CallBack));

                return;
            }

            currentMatch = m;

            // The list panel is hidden rather than HideUI being called, so the background and root
            // stay as they are.
            signUpList.SetActive(false);
            background.SetActive(true);
            signUp.SetActive(true);
            GameObject BtnBack = signUp.transform.Find("background_head/leftTop/Btnback").gameObject;
            EffectButtonEvent.SetButtonCallBack(BtnBack, false, BtnBackSignUp_CallBack);
            UILabel title = signUp.transform.Find("background_head/title").GetComponent<UILabel>();
            title.text = m.match_name;

            GameObject BtnRecharge = signUp.transform.Find("background_head/rightTop/gold/BtnRecharge").gameObject;
            EffectButtonEvent.SetButtonCallBack(BtnRecharge, false, BtnRecharge_CallBack, true);
            UILabel txtMoney = signUp.transform.Find("background_head/rightTop/gold/Label").GetComponent<UILabel>();
            PlayerProxy server = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            txtMoney.text = (server.MyInfo.MyBean).ToString();

            GameObject BtnDescription = signUp.transform.Find("background_head/leftTop/BtnDescription").gameObject;
            EffectButtonEvent.SetButtonCallBack(BtnDescription, false, BtnDescription_CallBack, true);

            GameObject BtnSignUp = signUp.transform.Find("right/BtnSignUp").gameObject;
            EffectButtonEvent.SetButtonCallBack(BtnSignUp, true, BtnSignUp_CallBack, true);
            // Stores the match on the button so IsCurrentMatch can tell which match the panel
            // shows.
            EffectButtonEvent.Get(BtnSignUp).parameter = m;

            // bm_state 0 gives the sign-up caption; 1 gives withdraw, or enter once
            // GetStartLeaveTime is negative. Any other state leaves the button as the previous
            // match set it.
            if (m.bm_state == 0)
            {
                SetBtnSignUpState(0);
            }
            else if (m.bm_state == 1)
            {
                if (m.GetStartLeaveTime() < 0)
                {
                    SetBtnSignUpState(2);
                }
                else
                {
                    SetBtnSignUpState(1);
                }
            }

            InputMng.instance.Add(BtnBack, BtnBackSignUp_CallBack);

            #region Init BtnSignUp
            UILabel time_title = signUp.transform.Find("right/MatchTime/Label").GetComponent<UILabel>();
            time_title.text = TextManager.Instance.GetByID("250008");

            UILabel time_timelength_title = signUp.transform.Find("right/MatchTimeLength/Label").GetComponent<UILabel>();
            time_timelength_title.text = TextManager.Instance.GetByID("250009");

            UILabel signup_count_title = signUp.transform.Find("right/SignUpCount/Label").GetComponent<UILabel>();
            signup_count_title.text = TextManager.Instance.GetByID("250010");
            UILabel signup_free_title = signUp.transform.Find("right/SignUpFree/Label").GetComponent<UILabel>();
            signup_free_title.text = TextManager.Instance.GetByID("250011");//报名费

            UILabel startTime_title = signUp.transform.Find("right/StartTime/Label").GetComponent<UILabel>();
            startTime_title.text = TextManager.Instance.GetByID("250012");

            UILabel time_time = signUp.transform.Find("right/MatchTime/Label_time").GetComponent<UILabel>();
            string time = String.Empty;
            DateTime dateTime = DateTime.Now;
            // A start time that fails to parse leaves time empty, and the label is still filled
            // through text entry 250105.
            try
            {
                dateTime = Convert.ToDateTime(m.match_start_time);
                time = ConvertDate(dateTime);
            }
            catch (Exception)
            {

            }
            time_time.text = TextManager.Instance.GetByID("250105", time);

            UILabel time_timelength_time = signUp.transform.Find("right/MatchTimeLength/Label_time").GetComponent<UILabel>();
            // Match length and signed-up count are written through text entries that take the
            // number as an argument.
            time_timelength_time.text = TextManager.Instance.GetByID("250104", m.GetMatchTimeLong().ToString());

            signUpCount = signUp.transform.Find("right/SignUpCount/Label_count").GetComponent<UILabel>();
            signUpCount.text = TextManager.Instance.GetByID("250103", m.bm_user_count.ToString());

            UILabel signup_free_time = signUp.transform.Find("right/SignUpFree/Label_free").GetComponent<UILabel>();
            signup_free_time.text = GetSignUpMode(m.bm_type, m.bm_value);

            // The start-time node is switched back on because RefreshTime hides it once the
            // countdown goes negative on an earlier showing.
            startTimeNode = signUp.transform.Find("right/StartTime").gameObject;
            startTimeNode.SetActive(true);
            signUp.transform.Find("right/StartTime").gameObject.SetActive(true);
            startTime = signUp.transform.Find("right/StartTime/lb_time").GetComponent<UILabel>();
            int milliseconds = m.GetStartLeaveTime();
            // DateConvert.DateDiff renders the remaining time; RefreshTime redraws it every frame
            // from here on.
            startTime.text = DateConvert.DateDiff(milliseconds);

            // Removing before adding keeps exactly one RefreshTime subscription no matter how
            // often ShowSignUp runs.
            Main.updateEvent -= RefreshTime;
            Main.updateEvent += RefreshTime;
            #endregion
            #region Show Description
            // One table row per award tier in awarditemList.
            List<Match_Award_Item> list = m.awarditemList;
            List<DefaultResource[]> data = new List<DefaultResource[]>();
            for (int i = 0; i < list.Count; i++)
            {
                Match_Award_Item matchAwardItem = list[i];
                DefaultResource[] res = new DefaultResource[6];
                string rankingDesc = String.Empty;
                string rewardDesc = GetAwardDescription(matchAwardItem.aw_type, matchAwardItem.aw_value, matchAwardItem.aw_desc);
                if (i == 0)
                {
                    rankingDesc = "[ce1b1a]" + rewardDesc + "[-]";
                }
                else
                {
                    rankingDesc = "[000000]" + rewardDesc + "[-]";
                }
                String rankingIconName = String.Empty;
                String ranking = String.Empty;

                // Tiers starting at rank 1, 2 or 3 get a medal sprite and an empty rank label,
                // which is then hidden; later tiers show a range such as "4~10" and no sprite. A
                // tier starting at 0 or below gets neither.
                if (matchAwardItem.mc_start < 4)
                {
                    rankingIconName = GetRankingIconName(matchAwardItem.mc_start);
                }
                else
                {
                    ranking = matchAwardItem.mc_start + "~" + matchAwardItem.mc_end;
                }

                res[0] = new LabelResource { uiName = "lb_ranking", val = ranking, active = ranking == String.Empty ? false : true };
                res[1] = new LabelResource { uiName = "lb_reward", val = GetAwardDescription(matchAwardItem.aw_type, matchAwardItem.aw_value, matchAwardItem.aw_desc), active = true };
                res[2] = new SpriteResource { uiName = "icon", val = rankingIconName , active = rankingIconName == String.Empty ? false : true};
                bool showLine = false;
                // Rows 0, 2, 4 and so on show the lines and background, giving alternating
                // stripes.
                if (i % 2 == 0)
                {
                    showLine = true;
                }
                res[3] = new SpriteResource { uiName = "topLine", val = String.Empty, active = showLine };
                res[4] = new SpriteResource { uiName = "bottomLine", val = String.Empty, active = showLine };
                res[5] = new SpriteResource { uiName = "bg", val = String.Empty, active = showLine };
                data.Add(res);
            }

            signUpRankingTableData.BindData(data);
            #endregion
        }

        /// <summary>
        /// Alert close callback; passes null because BtnBackSignUp_CallBack doesn't read its
        /// argument.
        /// </summary>
        private void AlertMatchLoginFail_CallBack()
        {
            BtnBackSignUp_CallBack(null);
        }

        /// <summary>
        /// Ranks 1 to 3 map to medal sprite names; every other rank gives String.Empty.
        /// </summary>
        private string GetRankingIconName(int ranking)
        {
            if (ranking == 1)
            {
                return "第-1-名";
            }
            else if (ranking == 2)
            {
                return "第-2-名";
            }
            else if (ranking == 3)
            {
                return "第-3-名";
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Type 0 returns the free-text description as is; types 1 and 2 format val through
        /// ConvertUnits and add a unit word, so type 1 with 15000 gives "1.5万 快乐豆". Any other type
        /// gives String.Empty.
        /// </summary>
        private string GetAwardDescription(int type, int val, string description)
        {
            if (type == 0)
            {
                return description;
            }
            else if (type == 1)
            {
                return ConvertUnits(val) + " 快乐豆";
            }
            else if (type == 2)
            {
                return ConvertUnits(val) + " 螃蟹";
            }

            return String.Empty;
        }

        /// <summary>
        /// Asks the room to refresh its match list and shows a loading lock keyed "toppricematch";
        /// the list panel itself is not rebuilt here.
        /// </summary>
        public void UpdateMatchList()
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);
            matchRoom.UpdateChampMatchList();
            UILoading.Instance.Show("toppricematch");
            UIMask.Instance.Lock("toppricematch", 99);
        }

        /// <summary>
        /// Back from the sign-up panel doesn't switch panels itself; it only requests a list
        /// update, and only while the view is active, so a call after the view is hidden does
        /// nothing.
        /// </summary>
        public void BtnBackSignUp_CallBack(GameObject g)
        {
            if (_view != null && _view.activeSelf)
            {
                UpdateMatchList();
            }
        }

        /// <summary>
        /// Dispatches on the caption SetBtnSignUpState wrote. For the sign-up caption,
        /// GetSignUpLeaveTime decides: 0 opens the ticket prompt for bm_type 1 or signs up at once
        /// for any other type; a positive value shows AlertNotSignUpTime; a negative one shows an
        /// alert whose close callback requests a list update.
        /// </summary>
        private void BtnSignUp_CallBack(GameObject g)
        {
            UILabel lbValue = g.transform.Find("Label").GetComponent<UILabel>();

            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            ChampMatchObj m = matchRoom.GetMatchObj(currentMatchId);
            if (lbValue.text == "报名")
            {
                int tempValue = m.GetSignUpLeaveTime();
                if (tempValue == 0)
                {
                    if (m.bm_type == 1)
                    {
                        ShowInputMatchTickets();
                    }
                    else
                    {
                        SignUp(null);
                    }

                }
                else if (tempValue > 0)
                {
                    AlertNotSignUpTime();
                }
                else
                {
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(
                    TextManager.Instance.GetByID("260008"),
                    TextManager.Instance.GetByID("250024"),
                    TextManager.Instance.GetByID("250088"),
                    AlertSignUpLate_CallBack));
                }
            }
            else if (lbValue.text == "退赛")
            {
                Retire(currentMatchId);
            }
            else if (lbValue.text == "进入")
            {
                topPriceMatchMediator.StartMatch(currentMatchId);
            }
        }

        /// <summary>
        /// Sends the sign-up for currentMatchId, with the ticket code or null for matches without
        /// tickets, then calls the mediator's SignUpLock.
        /// </summary>
        public void SignUp(string tickets)
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            matchRoom.ClickMatchSignUp(currentMatchId, tickets);

            topPriceMatchMediator.SignUpLock();
        }

        /// <summary>
        /// Withdrawal is delegated entirely to whoever set RetrieCallBack.
        /// </summary>
        public void Retire(int matchid)
        {
            if (RetrieCallBack != null)
            {
                RetrieCallBack(matchid);
            }
        }

        /// <summary>
        /// Works on currentMatchId; only matches with bm_type 2 raise the message box, with
        /// bm_value formatted into text entry 250046.
        /// </summary>
        public void ShowRecharge(int matchid)
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            ChampMatchObj m = matchRoom.GetMatchObj(currentMatchId);
            if (m.bm_type != 2)
            {
                return;
            }

            int gold = m.bm_value;

            PeldaVio.GameHall.XDataMessage.clientMsgEvent.On_MessageBox(7, 0, "快乐都不足", TextManager.Instance.GetByID("250046", gold.ToString()), "2", "10000");
        }

        /// <summary>
        /// State 0 is sign-up, 1 withdraw, 2 enter. The captions are the strings BtnSignUp_CallBack
        /// compares, so changing one means changing both. ToggleHuXiEffect is on for 0 and 2 and
        /// off for 1; any other value changes nothing.
        /// </summary>
        public void SetBtnSignUpState(int state)
        {
            UISprite spriteContainer = signUp.transform.Find("right/BtnSignUp").GetComponent<UISprite>();
            UILabel value = signUp.transform.Find("right/BtnSignUp/Label").GetComponent<UILabel>();

            if (state == 0)
            {
                spriteContainer.spriteName = btnSignUpSpriteNames[0];
                EffectButtonEvent.Get(spriteContainer.gameObject).ToggleHuXiEffect(true);
                value.text = "报名";
            }
            else if (state == 1)
            {
                spriteContainer.spriteName = btnSignUpSpriteNames[1];
                EffectButtonEvent.Get(spriteContainer.gameObject).ToggleHuXiEffect(false);
                value.text = "退赛";
            }
            else if (state == 2)
            {
                spriteContainer.spriteName = btnSignUpSpriteNames[0];
                EffectButtonEvent.Get(spriteContainer.gameObject).ToggleHuXiEffect(true);
                value.text = "进入";
            }
        }

        /// <summary>
        /// Shows an alert with GetStartSignUpTime formatted by MinuteToHour into text entry 250023;
        /// the confirm callback does nothing.
        /// </summary>
        public void AlertNotSignUpTime()
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            ChampMatchObj m = matchRoom.GetMatchObj(currentMatchId);
            GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(
                    TextManager.Instance.GetByID("260008"),
                    TextManager.Instance.GetByID("250023", MinuteToHour(m.GetStartSignUpTime())),
                    TextManager.Instance.GetByID("250088"),
                    AlertConfirm_CallBack));
        }

        /// <summary>
        /// Values above 60 are divided by 60 as a float with the hour suffix: 90 gives "1.5小时".
        /// Exactly 60 stays "60" with the minute suffix.
        /// </summary>
        private string MinuteToHour(int minutes)
        {
            if (minutes > 60)
            {
                return (minutes * 1.0f / 60.0f) + "小时";
            }
            else
            {
                return minutes + "分钟";
            }
        }

        private void AlertConfirm_CallBack()
        {

        }

        /// <summary>
        /// Alert close callback that requests a list update through BtnBackSignUp_CallBack.
        /// </summary>
        public void AlertSignUpLate_CallBack()
        {
            BtnBackSignUp_CallBack(null);
        }

        /// <summary>
        /// The mediator receives the id as a string; its reply is expected to come back through
        /// ShowDescription.
        /// </summary>
        private void BtnDescription_CallBack(GameObject g)
        {
            topPriceMatchMediator.ShowMatchDescription(currentMatchId.ToString());
        }

        /// <summary>
        /// Per-frame handler on Main.updateEvent: redraws the countdown and the signed-up count
        /// from currentMatch. Once GetStartLeaveTime turns negative, that frame still writes the
        /// difference text, then hides the start-time node and unsubscribes.
        /// </summary>
        private void RefreshTime()
        {
            if (startTime == null || currentMatch == null)
            {
                return;
            }

            int milliseconds = currentMatch.GetStartLeaveTime();

            startTime.text = DateConvert.DateDiff(milliseconds);

            signUpCount.text = StringToColor(currentMatch.bm_user_count.ToString());

            if (milliseconds < 0)
            {
                signUp.transform.Find("right/StartTime").gameObject.SetActive(false);

                Main.updateEvent -= RefreshTime;
            }
        }

        /// <summary>
        /// Wraps text in an NGUI color tag; "12" becomes "[3a9a2c]12[-]".
        /// </summary>
        private string StringToColor(string str)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[3a9a2c]");
            sb.Append(str);
            sb.Append("[-]");

            return sb.ToString();
        }

        /// <summary>
        /// Expects a comma-separated message and shows only its second field; any text after a
        /// further comma is not shown.
        /// </summary>
        public void ShowDescription(string msg)
        {
            String[] messages = msg.Split(',');

            details.SetActive(true);
            GameObject BtnClose = details.transform.Find("BtnClose").gameObject;
            EffectButtonEvent.SetButtonCallBack(BtnClose, false, BtnCloseDescription_CallBack);
            #region Show Description

            UILabel desc = details.transform.Find("Lb_message").GetComponent<UILabel>();
            // The close button is also registered with InputMng, using the same close handler.
            InputMng.instance.Add(BtnClose, BtnCloseDescription_CallBack);
            desc.gameObject.SetActive(true);
            desc.text = messages[1];
            #endregion
        }

        /// <summary>
        /// Only hides the details overlay; the panel underneath stays as it was.
        /// </summary>
        private void BtnCloseDescription_CallBack(GameObject g)
        {
            details.SetActive(false);
        }

        /// <summary>
        /// Resets the ticket prompt each time it opens: shows the bm_notify tip only when the match
        /// has one, hides any earlier error, wires the close and submit buttons and the focus
        /// listener, and empties the input.
        /// </summary>
        public void ShowInputMatchTickets()
        {
            inputMatchTickets.SetActive(true);
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            ChampMatchObj m = matchRoom.GetMatchObj(currentMatchId);
            GameObject tip = inputMatchTickets.transform.Find("lb_tip").gameObject;
            UILabel lb_inputTip = inputMatchTickets.transform.Find("lb_inputTip").GetComponent<UILabel>();
            lb_inputTip.text = TextManager.Instance.GetByID("250014");
            UILabel lbTip = tip.GetComponent<UILabel>();
            if (string.IsNullOrEmpty(m.bm_notify))
            {
                tip.SetActive(false);
            }
            else
            {
                tip.SetActive(true);
                lbTip.text = (m.bm_notify);
            }

            inputMatchTickets.transform.Find("lb_errorTip").gameObject.SetActive(false);

            GameObject btnClose = inputMatchTickets.transform.Find("BtnClose").gameObject;
            InputMng.instance.Add(btnClose, HideInputTickets);
            EffectButtonEvent.SetButtonCallBack(btnClose, false, HideInputTickets, true);

            GameObject BtnSubmit = inputMatchTickets.transform.Find("BtnSubmit").gameObject;
            EffectButtonEvent.SetButtonCallBack(BtnSubmit, true, BtnSubmit_CallBack, true);

            // Selecting the input hides any earlier error tip through InputTicketsSelect.
            UIEventListener.Get(uiInputTickets.gameObject).onSelect = InputTicketsSelect;
            uiInputTickets.value = String.Empty;
        }

        private void BtnSubmit_CallBack(GameObject g)
        {
            MatchRoom matchRoom = (PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom);

            GameObject tip = inputMatchTickets.transform.Find("lb_errorTip").gameObject;
            UILabel lbTip = tip.GetComponent<UILabel>();

            // The code must be exactly 6 characters after trimming; " ABC123 " passes and is sent
            // as "ABC123", while anything shorter or longer shows the error tip and sends nothing.
            if (uiInputTickets.value.Trim() == String.Empty || uiInputTickets.value.Trim().Length != 6)
            {
                tip.SetActive(true);
                lbTip.text = TextManager.Instance.GetByID("250017");
                return;
            }

            SignUp(uiInputTickets.value.Trim());
        }

        /// <summary>
        /// Only gaining focus clears the error tip; losing focus leaves it as it is.
        /// </summary>
        private void InputTicketsSelect(GameObject g, bool state)
        {
            if (state)
            {
                UILabel lbTip = inputMatchTickets.transform.Find("lb_errorTip").GetComponent<UILabel>();
                lbTip.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reopens the prompt if it was closed and shows msg in the error tip, leaving the typed
        /// code in place.
        /// </summary>
        public void ShowInputTicketsError(string msg)
        {
            inputMatchTickets.SetActive(true);
            UILabel lbTip = inputMatchTickets.transform.Find("lb_errorTip").GetComponent<UILabel>();
            lbTip.gameObject.SetActive(true);
            lbTip.text = msg;
        }

        public void HideInputTickets(GameObject g)
        {
            inputMatchTickets.SetActive(false);
        }

        /// <summary>
        /// Sends the role-info notification, then copies MyBean into the gold labels of both
        /// panels, visible or not.
        /// </summary>
        public void RefreshGold()
        {
            GameFacade.Instance.SendNotification("update role info");
            PlayerProxy server = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            UILabel txtMoney1 = signUp.transform.Find("background_head/rightTop/gold/Label").GetComponent<UILabel>();
            UILabel txtMoney2 = signUpList.transform.Find("background_head/rightTop/gold/Label").GetComponent<UILabel>();
            Debug.Log("RefreshGold" + server.MyInfo.MyBean);
            txtMoney1.text = (server.MyInfo.MyBean).ToString();
            txtMoney2.text = (server.MyInfo.MyBean).ToString();
        }

        /// <summary>
        /// Unsubscribes RefreshTime first so no frame updates a hidden panel, then deactivates
        /// every direct child of the root and the root itself; ShowSignUpList relies on this to
        /// start clean.
        /// </summary>
        public void HideUI()
        {
            Main.updateEvent -= RefreshTime;
            if (_view != null)
            {
                for (int i = 0; i < _view.transform.childCount; i++)
                {
                    _view.transform.GetChild(i).gameObject.SetActive(false);
                }
                _view.SetActive(false);
            }
        }
    }
}
