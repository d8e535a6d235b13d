/*
 * Drives a championship match screen built from sibling panels under one root: wait countdown,
 * stage banner, in-stage alert, match info, settlement and share. InitView caches the panels and
 * proxies, wires the buttons and fills the award list once. The public Show methods switch panels
 * through ShowPanel, which leaves only the chosen direct child active. Match data is never cached;
 * each method looks it up again in the current match room by _proxy.MatchID. The countdown runs
 * while UpdateWaitTime is subscribed to Main.lateUpdateEvent, and the owner receives user actions
 * through the public Action fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace GameHall
{
    public class ChampionshipView : ViewBase
    {
        /// <summary>
        /// Direct children of the view root, found by name in InitView. ShowPanel and Hide toggle
        /// every direct child, so any new panel added under the root is switched along with these.
        /// </summary>
        Transform _wait;
        Transform _stage;
        Transform _alert;
        Transform _message;
        Transform _settlement;
        Transform _share;
        Transform _waitTable;

        /// <summary>
        /// Retrieved once in InitView. An "as" cast yields null if a proxy of another type is
        /// registered. _proxy.MatchID is the key for every match lookup in this class.
        /// </summary>
        Common.GameProxy _proxy;
        PlayerProxy _pProxy;
        MahjongGameProxy _mProxy;

        /// <summary>
        /// Raised by the button handlers and ShareAction. Each one is null-checked before it is
        /// invoked, so an unassigned callback makes its button do nothing.
        /// </summary>
        public Action back;
        public Action exit;
        public Action shareFriend;
        public Action shareCircle;
        public Action save;
        public Action shareQQ;

        bool _isCounting = true;
        public ChampionshipView(UIAsset asset) : base(asset)
        {

        }
        /// <summary>
        /// Runs the base setup first so that _view exists, then resolves the panels, proxies and
        /// buttons by path. Transform.Find returns null for a missing path, so a renamed child
        /// makes the following .gameObject or GetComponent calls throw.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            _wait = _view.transform.Find("Panel_wait");
            _stage = _view.transform.Find("Panel_stage");
            _alert = _view.transform.Find("Panel_alert");
            _message = _view.transform.Find("Panel_message");
            _settlement = _view.transform.Find("Panel_settlement");
            _share = _view.transform.Find("Panel_share");
            _waitTable = _view.transform.Find("Panel_wait_table");

            _proxy = GameFacade.Instance.RetrieveProxy("GameProxy") as Common.GameProxy;
            _pProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            _mProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;

            //结算返回按钮
            GameObject backBtn = _settlement.Find("btn_back").gameObject;
            // The settlement back button raises back, and the share button swaps to the share
            // panel through ShowShare.
            EffectButtonEvent.SetButtonCallBack(backBtn, true, BackLobby, false);
            //结算分享按钮
            GameObject shareBtn = _settlement.Find("btn_share").gameObject;
            EffectButtonEvent.SetButtonCallBack(shareBtn, true, ShowShare, false); 
            //返回按钮
            GameObject backShareBtn = _share.Find("Container_btn/btn_return").gameObject;
            // The return button uses a plain NGUI click listener, while ShowShare also registers
            // it with InputMng each time the share panel opens.
            UIEventListener.Get(backShareBtn).onClick += ExitShare;
            //好友按钮
            GameObject friendBtn = _share.Find("Container_btn/btn_friend").gameObject;
            // Friend, circle, save and QQ all route to ShareClick, which dispatches on the
            // GameObject name, so these button names must stay exactly btn_friend, btn_circle,
            // btn_save and btn_qq.
            EffectButtonEvent.SetButtonCallBack(friendBtn, true, ShareClick, false);
            //微信按钮
            GameObject circleBtn = _share.Find("Container_btn/btn_circle").gameObject;
            EffectButtonEvent.SetButtonCallBack(circleBtn, true, ShareClick, false);
            //保存图片按钮
            GameObject saveBtn = _share.Find("Container_btn/btn_save").gameObject;
            saveBtn.gameObject.SetActive(false);
            EffectButtonEvent.SetButtonCallBack(saveBtn, true, ShareClick, false);
            //QQ分享按钮
            GameObject qqBtn = _share.Find("Container_btn/btn_qq").gameObject;
            qqBtn.gameObject.SetActive(false);
            EffectButtonEvent.SetButtonCallBack(qqBtn, true, ShareClick, false);

            // After these calls only save and QQ are visible; friend and circle stay hidden even
            // though they are wired. The earlier deactivations of save and QQ are overridden here.
            friendBtn.SetActive(false);
            circleBtn.SetActive(false);
            saveBtn.SetActive(true);
            // The save button shows its Sprite2/Label2 pair and hides the default Sprite/Label
            // pair.
            saveBtn.transform.Find("Sprite2").gameObject.SetActive(true);
            saveBtn.transform.Find("Label2").gameObject.SetActive(true);
            saveBtn.transform.Find("Sprite").gameObject.SetActive(false);
            saveBtn.transform.Find("Label").gameObject.SetActive(false);
            qqBtn.SetActive(true);

            //退出比赛按钮
            GameObject exmatchBtn = _message.Find("btn_exit").gameObject;
            // Exit from the match-info panel raises the exit callback.
            EffectButtonEvent.SetButtonCallBack(exmatchBtn, false, Exit, false);

            //填充奖励列表
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            if (room != null)
            {
                ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);
                Transform gridTrans = _message.Find("Panel_award/Panel/Grid");
                Transform itemTrans = _message.Find("Panel_award/item");
                // The null check sits in the loop condition, so a missing match object simply
                // produces zero rows.
                for (int i = 0; matchObj != null && i < matchObj.awarditemList.Count; i++)
                {
                    // Each row is cloned from the template item under Panel_award/item into the
                    // grid, and each clone is activated at the end of the iteration.
                    GameObject item = NGUITools.AddChild(gridTrans.gameObject, itemTrans.gameObject);
                    // Gives alternating rows a background: indices 0, 2, 4 keep the sprite and 1,
                    // 3, 5 hide it.
                    item.GetComponent<UISprite>().enabled = (i % 2 == 0) ? true : false;
                    UILabel rankLabel = item.transform.Find("Label_rank").GetComponent<UILabel>();
                    UILabel awardLabel = item.transform.Find("Label_msg").GetComponent<UILabel>();
                    // Type 0 shows the free-text description. Any other type shows the value plus
                    // a suffix: type 1 gets one suffix and every other nonzero type gets the
                    // second. GetAward leaves types above 2 blank instead.
                    if (matchObj.awarditemList[i].aw_type == 0)
                        awardLabel.text = matchObj.awarditemList[i].aw_desc;
                    else
                    {
                        string str = string.Empty;
                        str = (matchObj.awarditemList[i].aw_type == 1) ? " 快乐豆" : " 螃蟹";
                        awardLabel.text = matchObj.awarditemList[i].aw_value + str;
                    }

                    // Rows from index 3 on show a range, so mc_start 4 and mc_end 10 display as
                    // "4~10" plus the rank suffix. Rows 0 to 2 are taken as first, second and
                    // third by position, whatever their mc_start says.
                    if (i > 2)
                    {
                        rankLabel.text = matchObj.awarditemList[i].mc_start.ToString() + "~" +
                            matchObj.awarditemList[i].mc_end.ToString() + "名"; ;
                    }
                    else
                    {
                        // Exactly one of the three medal children is enabled for each top row, and
                        // the rank text is cleared. The child names must match these strings as
                        // written.
                        item.transform.Find("first").gameObject.SetActive(i == 0);
                        item.transform.Find("sceond").gameObject.SetActive(i == 1);
                        item.transform.Find("third").gameObject.SetActive(i == 2);
                        rankLabel.text = string.Empty;
                    }
                    item.SetActive(true);
                }
            }
        }

        //显示比赛UI
        public void ShowUI()
        {
            // Only activates the root; no panel is chosen, so the children keep whatever state
            // they last had.
            _view.SetActive(true);            
        }

        void BackLobby(GameObject go)
        {
            if (back != null)
                back();        
        }

        void Exit(GameObject go)
        {
            if (exit != null)
                exit();
        }

        /// <summary>
        /// Hides settlement, shows the share panel and re-enables its button container, which
        /// ShareClick hides before acting. The return button is passed with ExitShare to
        /// InputMng.instance.Add on every entry.
        /// </summary>
        void ShowShare(GameObject go)
        {
            _settlement.gameObject.SetActive(false);
            _share.gameObject.SetActive(true);
            _share.Find("Container_btn").gameObject.SetActive(true);
            GameObject backShareBtn = _share.Find("Container_btn/btn_return").gameObject;
            InputMng.instance.Add(backShareBtn, ExitShare);
        }

        /// <summary>
        /// Swaps back to settlement only; Container_btn is left as it is until ShowShare or
        /// ShowSettlement turns it on again.
        /// </summary>
        void ExitShare(GameObject go)
        {
            _settlement.gameObject.SetActive(true);
            _share.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the share buttons, then defers the actual action to a coroutine run on
        /// Main.instance, keyed by the clicked button's name.
        /// </summary>
        void ShareClick(GameObject go)
        {
            _share.Find("Container_btn").gameObject.SetActive(false);
            Main.instance.StartCoroutine(ShareAction(go.name));
        }

        IEnumerator ShareAction(string name)
        {
            // Each yield null waits one frame, so the callback runs two frames after the button
            // container was hidden.
            yield return null;
            yield return null;
            // Names are compared exactly; at most one branch matches any given button.
            if (name.Equals("btn_save") && save != null)
                save();
            if (name.Equals("btn_friend") && shareFriend != null)
                shareFriend();
            if (name.Equals("btn_circle") && shareCircle != null)
                shareCircle();
            if (name.Equals("btn_qq") && shareQQ != null)
                shareQQ();
        }

        /// <summary>
        /// Called every late update while subscribed. It unsubscribes itself and stops when the
        /// view is gone, when the room or match is missing, or when the start time has passed.
        /// Otherwise it redraws the countdown label.
        /// </summary>
        void UpdateWaitTime()
        {
            if (_view == null)
            {
                // A null _view means the view was torn down, so the handler detaches to stop
                // running against it.
                Main.lateUpdateEvent -= UpdateWaitTime;
                return;
            }
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            if (room == null)
            {
                Main.lateUpdateEvent -= UpdateWaitTime;
                _wait.gameObject.SetActive(false);
                return;
            }
            ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);

            if (matchObj == null)
            {
                Main.lateUpdateEvent -= UpdateWaitTime;
                _wait.gameObject.SetActive(false);
                return;
            }

            UILabel timeLabel = _wait.Find("root/Label_time").GetComponent<UILabel>();

            int gameParStartTime = matchObj.GetGamePartStartTime();
            // A value of zero or less is treated as the start having been reached, so the wait
            // panel is hidden and the countdown ends.
            if (gameParStartTime <= 0)
            {
                Main.lateUpdateEvent -= UpdateWaitTime;
                _wait.gameObject.SetActive(false);
                return;            
            }

            // Splits whole seconds: 125 gives m 2 and s 5, shown in minutes-and-seconds form; 45
            // gives m 0, so only "45" with the seconds unit is shown.
            int m = gameParStartTime / 60;
            int s = gameParStartTime % 60;
            string timeStr = string.Empty;
            if (m > 0)
                timeStr = m.ToString() + "分" + s.ToString() + "秒";
            else
                timeStr = s.ToString() + "秒";
            // The localized prefix and a full-width colon go before the time text.
            timeLabel.text = TextManager.Instance.GetByID("250048") + "：" + timeStr;
        }


        //显示比赛阶段开始
        public void ShowStageAlert()
        {
            // Forcing the stage inactive, resetting the background alpha to 1 and stopping the
            // animation makes the replay start from its first frame. ShowPanel then shows the
            // stage alone.
            _stage.gameObject.SetActive(false);
            _stage.Find("root/background").GetComponent<UITexture>().alpha = 1;
            _stage.Find("root").GetComponent<Animation>().Stop();
            ShowPanel(_stage);
            _stage.Find("root").GetComponent<Animation>().Play();

            // With no room, the banner is shown with its previous text and no hide is scheduled.
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            if (room != null)
            {
                ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);
                ChampMatch_State matchState = matchObj.match_state;
                UserChMatch_State userState = matchObj.user_mstate;

                UILabel titleLabel = _stage.Find("root/Sprite_title/Label_title").GetComponent<UILabel>();
                UILabel descLabel = _stage.Find("root/Sprite_title/Label_desc").GetComponent<UILabel>();
                descLabel.text = string.Empty;
                // Stage titles are chosen per battle state; any other state leaves the title label
                // unchanged.
                switch (matchState)
                {
                    case ChampMatch_State.State_Battle1:
                        titleLabel.text = TextManager.Instance.GetByID("250049");
                        break;
                    case ChampMatch_State.State_Battle2:
                        titleLabel.text = TextManager.Instance.GetByID("250050");
                        break;
                    case ChampMatch_State.State_Battle3:
                        titleLabel.text = TextManager.Instance.GetByID("250051");
                        break;
                    case ChampMatch_State.State_BattleFinal:
                        titleLabel.text = TextManager.Instance.GetByID("250052");
                        break;
                }

                // k is the state's numeric value minus 3 and selects the rule_set row;
                // UpdateMatchInfo accepts only k from 0 to 3. Entry 0 of the row picks the layout:
                // 0 formats entries 7 and 6, and 1 formats the current round, entry 2, the current
                // game count and entry 3.
                int k = (int)matchState - 3;
                if (matchObj.rule_set[k][0] == 0)
                {
                    descLabel.text = TextManager.Instance.GetByID("250053", 
                        matchObj.rule_set[k][7].ToString(),
                        matchObj.rule_set[k][6].ToString());                   
                }
                else if (matchObj.rule_set[k][0] == 1)
                {
                    int jq = matchObj.rule_set[k][2];
                    int jqcount = matchObj.rule_set[k][3];
                    descLabel.text = TextManager.Instance.GetByID("250054", 
                        matchObj.champmatch_Ranking.cur_part_round.ToString(), jq.ToString(),
                        matchObj.champmatch_Ranking.cur_round_gamecount.ToString(), jqcount.ToString());      
                }

                // Hands ShowWaitTable and HideStage to CoroutineManager.Play with 2 and 4
                // respectively. Both are scheduled only on this path, where a room existed.
                CoroutineManager.Instance.Play(2, ShowWaitTable);
                CoroutineManager.Instance.Play(4, HideStage);
            }            
        }

        /// <summary>
        /// Checks the room again because it runs later and the room may be gone; SetTableWait
        /// itself does not check for null.
        /// </summary>
        void ShowWaitTable()
        {
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            if (room == null)
                return;
            SetTableWait(true);
        }

        /// <summary>
        /// Activates the root, sets the wait-table panel to flag, then forces it off while the
        /// match is in a battle state and the player's state is Game. A true flag therefore sticks
        /// only outside battle or when the player is not in a game. The range test relies on the
        /// battle states being contiguous in enum order.
        /// </summary>
        public void SetTableWait(bool flag)
        {
            _view.SetActive(true);       
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);
            _waitTable.gameObject.SetActive(flag);           
            if (matchObj.match_state >= ChampMatch_State.State_Battle1 &&
                matchObj.match_state <= ChampMatch_State.State_BattleFinal)
            {
                if (_pProxy.MyInfo.State == PlayerState.Game)
                {
                    _waitTable.gameObject.SetActive(false);
                    return; 
                }
            }
        }

        //显示等待
        public void ShowWait(bool flag)
        {
            // True starts the wait display on the next frame. False hides it and detaches the
            // countdown right away.
            _view.SetActive(true);
            if (flag)
                Main.instance.StartCoroutine(ShowWaitPeople());
            else
            {
                _wait.gameObject.SetActive(false);
                Main.lateUpdateEvent -= UpdateWaitTime;
            }
        }

        IEnumerator ShowWaitPeople()
        {
            // yield return 0 waits one frame, like yield return null.
            yield return 0;
            // Removing before adding keeps at most one subscription, because removing a handler
            // that is not attached is a no-op. Any exception in this block is swallowed, so a
            // missing room or match ends the coroutine silently, possibly after the panel was
            // already activated.
            try
            {
                if (_wait.gameObject.activeInHierarchy)
                {
                    Main.lateUpdateEvent -= UpdateWaitTime;
                    Main.lateUpdateEvent += UpdateWaitTime;
                }
                else
                {
                    // The animation is stopped before the panel is activated and played after, so
                    // it restarts from its beginning each time the panel first appears.
                    Animation ani = _wait.Find("root").GetComponent<Animation>();
                    ani.Stop();
                    _wait.gameObject.SetActive(true);
                    ani.Play();
                    UILabel label = _wait.Find("root/Label").GetComponent<UILabel>();
                    MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
                    ChampMatchObj matchObj = matchRoom.GetMatchObj(_proxy.MatchID);
                    label.text = TextManager.Instance.GetByID("250090", matchObj.match_name);        
                    Main.lateUpdateEvent -= UpdateWaitTime;
                    Main.lateUpdateEvent += UpdateWaitTime;
                }                
            }
            catch
            { }
        }

        //显示警告
        public void ShowALert()
        {
            // Clears both alert labels, then hands the rule row for the current battle stage and a
            // stage name to ShowAlert (Battle1 uses row 0, through to Final using row 3). Other
            // states leave the labels empty and do not show the panel.
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            if (room != null)
            {
                ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);

                UILabel label = _alert.Find("root/Label").GetComponent<UILabel>();
                label.text = string.Empty;
                UILabel label2 = _alert.Find("root/Label_desc").GetComponent<UILabel>();
                label2.text = string.Empty;
                ChampMatch_State state = matchObj.match_state;
                string stateStr = string.Empty;
                switch (state)
                {
                    case ChampMatch_State.State_Battle1:
                        stateStr = TextManager.Instance.GetByID("250055");
                        ShowAlert(matchObj.rule_set[0], stateStr);
                        break;
                    case ChampMatch_State.State_Battle2:
                        stateStr = TextManager.Instance.GetByID("250056");
                        ShowAlert(matchObj.rule_set[1], stateStr);
                        break;
                    case ChampMatch_State.State_Battle3:
                        stateStr = TextManager.Instance.GetByID("250057");
                        ShowAlert(matchObj.rule_set[2], stateStr);
                        break;
                    case ChampMatch_State.State_BattleFinal:
                        stateStr = TextManager.Instance.GetByID("250058");
                        ShowAlert(matchObj.rule_set[3], stateStr);
                        break;
                }
            }
        }

        /// <summary>
        /// Acts only for rule type 1. If the current game is not the first of the round, it fills
        /// the round and game text plus rule entries 2 and 3, then shows and animates the alert.
        /// For round 2 or later at game 1 it shows the stage banner instead, and at round 1, game 1
        /// it does nothing.
        /// </summary>
        void ShowAlert(int[] rule, string stageName)
        {
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);

            UILabel label = _alert.Find("root/Label").GetComponent<UILabel>();
            label.text = string.Empty;
            UILabel label2 = _alert.Find("root/Label_desc").GetComponent<UILabel>();
            label2.text = string.Empty;

            if (rule[0] == 1)
            {
                //不是第一局显示
                if (matchObj.champmatch_Ranking.cur_round_gamecount != 1)
                {                    
                    label.text = stageName + TextManager.Instance.GetByID("250059",
                        matchObj.champmatch_Ranking.cur_part_round.ToString(),
                        matchObj.champmatch_Ranking.cur_round_gamecount.ToString());
                    int jq = rule[2];
                    int jqcount = rule[3];
                    label2.text = TextManager.Instance.GetByID("250060", 
                        jq.ToString(), jqcount.ToString());
                    

                    ShowPanel(_alert);
                    _alert.Find("root").GetComponent<Animation>().Play();
                }
                else if (matchObj.champmatch_Ranking.cur_part_round > 1)
                {
                    ShowStageAlert();
                }
            }
        }

        //显示比赛信息
        public void ShowInfo(bool flag)
        {
            // True shows the message panel alone, refreshes it at once and registers
            // UpdateMatchInfo for repeated calls through CoroutineManager.UpdateEvent. False only
            // deactivates the panel.
            if (flag)
            {
                ShowPanel(_message);  
                UpdateMatchInfo();
                CoroutineManager.Instance.UpdateEvent(5f, UpdateMatchInfo, _message.gameObject);
            }
            else
                _message.gameObject.SetActive(flag);
        }

        /// <summary>
        /// Redraws the match-info panel from fresh match data. It returns quietly if the room, the
        /// view or the match is missing.
        /// </summary>
        void UpdateMatchInfo()
        {
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = room != null ? room.GetMatchObj(_proxy.MatchID) : null;
            if (room == null || _view == null || matchObj == null)
                return;
            // When the player is out, no settlement is already playing and the panel is visible,
            // the settlement is shown. ShowPanel then hides this panel, but the labels below are
            // still written.
            if (matchObj.user_mstate == UserChMatch_State.Stage_Out && !_mProxy.SettlementPlaying 
                && _message.gameObject.activeInHierarchy)
            {
                ShowSettlement();
            }
            UILabel matchNameLabel = _message.Find("title/Label").GetComponent<UILabel>();
            matchNameLabel.text = matchObj.match_name;
            Transform alert = _message.Find("Panel_progress/alert");
            UILabel tableLabel = alert.Find("title").GetComponent<UILabel>();
            tableLabel.text = string.Empty;
            // k outside 0 to 3 (non-battle states) returns after the match name is set and the
            // table label is cleared, so the rest of the panel keeps its last values.
            int k = (int)matchObj.match_state - 3;
            if (k > 3 || k < 0)
                return;
            // Type 0 rows get a single table text. Type 1 rows depend on whether the user is
            // waiting or out; any other user state leaves the label empty.
            if (matchObj.rule_set[k][0] == 0)
                tableLabel.text = TextManager.Instance.GetByID("250061");
            else if (matchObj.rule_set[k][0] == 1)
            {
                UserChMatch_State state = matchObj.user_mstate;
                if (state == UserChMatch_State.Stage_Wait)
                    tableLabel.text = TextManager.Instance.GetByID("250062");
                else if (state == UserChMatch_State.Stage_Out)
                    tableLabel.text = TextManager.Instance.GetByID("250063");
            }
            UILabel rankLabel = alert.Find("Label_rank").GetComponent<UILabel>();
            UILabel descALabel = alert.Find("Label_descstart").GetComponent<UILabel>();
            UILabel juLabel = alert.Find("Label_ju").GetComponent<UILabel>();
            UILabel lunLabel = alert.Find("Label_lun").GetComponent<UILabel>();
            // Type 0 shows my_ranking over live_count. Otherwise the rank comes from GetRank over
            // table_ranking, so {5,0,3,2} shows "2/4", along with the current round over rule
            // entry 2.
            if (matchObj.rule_set[k][0] == 0)
            {
                rankLabel.text = matchObj.champmatch_Ranking.my_ranking.ToString()
                    + "/" + matchObj.champmatch_Ranking.live_count.ToString();
                descALabel.text = "剩余";
                juLabel.text = string.Empty;
                lunLabel.text = string.Empty;
            }
            else
            {
                int rank = GetRank(matchObj.champmatch_Ranking.table_ranking);
                rankLabel.text = rank.ToString()
                      + "/" + matchObj.champmatch_Ranking.table_ranking.Length.ToString();
                descALabel.text = "轮，剩余";
                juLabel.text = matchObj.champmatch_Ranking.cur_part_round.ToString();
                lunLabel.text = "/" + matchObj.rule_set[k][2].ToString();
            }
            
            UILabel scoreLabel = alert.Find("Label_score").GetComponent<UILabel>();
            scoreLabel.text = matchObj.champmatch_Ranking.my_score.ToString();
            UILabel countLabel = alert.Find("Label_count").GetComponent<UILabel>();
            countLabel.text = matchObj.champmatch_Ranking.left_tablecount.ToString();

            UILabel descLabel = _message.Find("Panel_progress/Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250074");
            // Step 1 shows the registered user count. Steps 2 to 4 show entry 7 of rule rows 0, 1
            // and 2 with the person suffix.
            UILabel zhiLabel1 = _message.Find("Panel_progress/step1/Label_num").GetComponent<UILabel>();
            zhiLabel1.text = matchObj.bm_user_count.ToString() + "人";
            Transform step2 = _message.Find("Panel_progress/step2");
            UILabel zhiLabel2 = step2.Find("Label_num").GetComponent<UILabel>();
            zhiLabel2.text = matchObj.rule_set[0][7].ToString() + "人";
            Transform step3 = _message.Find("Panel_progress/step3");
            UILabel zhiLabel3 = step3.Find("Label_num").GetComponent<UILabel>();
            zhiLabel3.text = matchObj.rule_set[1][7].ToString() + "人";
            Transform step4 = _message.Find("Panel_progress/step4");
            UILabel zhiLabel4 = step4.Find("Label_num").GetComponent<UILabel>();
            zhiLabel4.text = matchObj.rule_set[2][7].ToString() + "人";

            // These child transforms act as position markers: for each stage, the x of alert,
            // step2 and step3 is taken from a component of a marker's localPosition, while their y
            // and z are kept.
            Transform mystate1 = alert.Find("state");
            Transform mystate2 = step2.Find("state");
            Transform mystate3 = step3.Find("state");

            UISprite progress = _message.Find("Panel_progress/progress/Sprite").GetComponent<UISprite>();    
            ChampMatch_State state1 = matchObj.match_state;
            // Bar width is 246 in Battle1, 446 in Battle2, and 646 in Battle3 and Final. Step2 is
            // finished from Battle2 on and step3 from Battle3 on, while step4 always shows doing.
            // Other states change nothing here.
            int progressInitialWidth = 246;
            switch (state1)
            {
                case ChampMatch_State.State_Battle1:
                    alert.localPosition = new Vector3(mystate1.localPosition.x, alert.localPosition.y, alert.localPosition.z); 
                    step2.localPosition = new Vector3(mystate2.localPosition.x, step2.localPosition.y, step2.localPosition.z);
                    step3.localPosition = new Vector3(mystate3.localPosition.x, step3.localPosition.y, step3.localPosition.z);

                    step2.Find("doing").gameObject.SetActive(true);
                    step2.Find("finish").gameObject.SetActive(false);
                    step3.Find("doing").gameObject.SetActive(true);
                    step3.Find("finish").gameObject.SetActive(false);
                    step4.Find("doing").gameObject.SetActive(true);
                    step4.Find("finish").gameObject.SetActive(false);  
                    progress.width = progressInitialWidth;
                    break;
                case ChampMatch_State.State_Battle2:
                    alert.localPosition = new Vector3(mystate1.localPosition.y, alert.localPosition.y, alert.localPosition.z);
                    step2.localPosition = new Vector3(mystate2.localPosition.y, step2.localPosition.y, step2.localPosition.z);
                    step3.localPosition = new Vector3(mystate3.localPosition.x, step3.localPosition.y, step3.localPosition.z);

                    step2.Find("doing").gameObject.SetActive(false);
                    step2.Find("finish").gameObject.SetActive(true);
                    step3.Find("doing").gameObject.SetActive(true);
                    step3.Find("finish").gameObject.SetActive(false);
                    step4.Find("doing").gameObject.SetActive(true);
                    step4.Find("finish").gameObject.SetActive(false);
                    progress.width = progressInitialWidth + 200;
                    break;
                case ChampMatch_State.State_Battle3:
                    alert.localPosition = new Vector3(mystate1.localPosition.z, alert.localPosition.y, alert.localPosition.z);
                    step2.localPosition = new Vector3(mystate2.localPosition.y, step2.localPosition.y, step2.localPosition.z);
                    step3.localPosition = new Vector3(mystate3.localPosition.y, step3.localPosition.y, step3.localPosition.z);

                    step2.Find("doing").gameObject.SetActive(false);
                    step2.Find("finish").gameObject.SetActive(true);
                    step3.Find("doing").gameObject.SetActive(false);
                    step3.Find("finish").gameObject.SetActive(true);
                    step4.Find("doing").gameObject.SetActive(true);
                    step4.Find("finish").gameObject.SetActive(false);
                    progress.width = progressInitialWidth + 400;
                    break;
                case ChampMatch_State.State_BattleFinal:
                    alert.localPosition = new Vector3(mystate1.localPosition.z, alert.localPosition.y, alert.localPosition.z);
                    step2.localPosition = new Vector3(mystate2.localPosition.y, step2.localPosition.y, step2.localPosition.z);
                    step3.localPosition = new Vector3(mystate3.localPosition.y, step3.localPosition.y, step3.localPosition.z);

                    step2.Find("doing").gameObject.SetActive(false);
                    step2.Find("finish").gameObject.SetActive(true);
                    step3.Find("doing").gameObject.SetActive(false);
                    step3.Find("finish").gameObject.SetActive(true);
                    step4.Find("doing").gameObject.SetActive(true);
                    step4.Find("finish").gameObject.SetActive(false);
                    progress.width = progressInitialWidth + 400;
                    break;
            }
        }

        /// <summary>
        /// Returns the 1-based position of the last zero entry, or -1 if there is none; {3,0,1,0}
        /// gives 4.
        /// </summary>
        int GetRank(int[] table)
        {
            int rank = -1;
            for (int i = 0; i < table.Length; i++)
            {
                if (table[i] == 0)
                    rank = i + 1;
            }
            return rank;
        }

        /// <summary>
        /// Returns without showing anything if the room or match is missing. Otherwise it stops
        /// CoroutineManager updates and background sound, shows settlement alone, and writes the
        /// same name, description, rank, award and local time into three containers: settlement,
        /// the share Container and Panel_camera/Container. Only the settlement rank label plays its
        /// animation.
        /// </summary>
        public void ShowSettlement()
        {
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = room != null ? room.GetMatchObj(_proxy.MatchID) : null;
            if (room == null || matchObj == null)
                return;
            CoroutineManager.Instance.StopUpdate();
            MahjongSoundPlay.Instance.StopBackgroundSound();
            ShowPanel(_settlement);
            Transform trans = _settlement;
            UILabel nameLabel = trans.Find("Label_name").GetComponent<UILabel>();
            // The player's nick is placed between the localized prefix and a full-width colon.
            nameLabel.text = TextManager.Instance.GetByID("250065") + _pProxy.MyInfo.Nick + "："; 
            UILabel descLabel = trans.Find("Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250064",TextManager.Instance.GameTypeString, matchObj.match_name,
                matchObj.bm_user_count.ToString());
            UILabel rankLabel = trans.Find("Label_rank").GetComponent<UILabel>();
            rankLabel.GetComponent<Animation>().Play();
            rankLabel.text = matchObj.champmatch_Ranking.my_ranking.ToString();
            UILabel awardLabel = trans.Find("Label_award").GetComponent<UILabel>();
            awardLabel.text = GetAward(matchObj.champmatch_Ranking.my_ranking, matchObj);
            UILabel timeLabel = trans.Find("Label_time").GetComponent<UILabel>();
            timeLabel.text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            Transform share = _share.Find("Container");
            nameLabel = share.Find("Label_name").GetComponent<UILabel>();
            nameLabel.text = TextManager.Instance.GetByID("250065") + _pProxy.MyInfo.Nick + "：";
            descLabel = share.Find("Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250064",TextManager.Instance.GameTypeString, matchObj.match_name,
                matchObj.bm_user_count.ToString());
            rankLabel = share.Find("Label_rank").GetComponent<UILabel>();
            rankLabel.text = matchObj.champmatch_Ranking.my_ranking.ToString();
            awardLabel = share.Find("Label_award").GetComponent<UILabel>();
            awardLabel.text = GetAward(matchObj.champmatch_Ranking.my_ranking, matchObj);
            timeLabel = share.Find("Label_time").GetComponent<UILabel>();
            timeLabel.text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            trans = _view.transform.Find("Panel_camera/Container");
            nameLabel = trans.Find("Label_name").GetComponent<UILabel>();
            nameLabel.text = TextManager.Instance.GetByID("250065") + _pProxy.MyInfo.Nick + "：";
            descLabel = trans.Find("Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250064",TextManager.Instance.GameTypeString, matchObj.match_name,
                matchObj.bm_user_count.ToString());
            rankLabel = trans.Find("Label_rank").GetComponent<UILabel>();
            rankLabel.text = matchObj.champmatch_Ranking.my_ranking.ToString();
            awardLabel = trans.Find("Label_award").GetComponent<UILabel>();
            awardLabel.text = GetAward(matchObj.champmatch_Ranking.my_ranking, matchObj);
            timeLabel = trans.Find("Label_time").GetComponent<UILabel>();
            timeLabel.text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            // Re-enables the share buttons that ShareClick hides, so the next visit to the share
            // panel starts with them visible.
            _share.Find("Container_btn").gameObject.SetActive(true);
        }

        /// <summary>
        /// Same layout filled from a comma-separated message. Index 0 is unused; 1 is the match
        /// name, 2 the user count, 3 the rank and 4 the time text. Fewer than five fields throws
        /// IndexOutOfRangeException, and a non-numeric rank makes Convert.ToInt32 throw. Unlike the
        /// other overload, the current room must be non-null. For example, "a,Cup,128,7,T" shows
        /// rank "7" and the award for rank 7.
        /// </summary>
        public void ShowSettlement(string msg)
        {
            CoroutineManager.Instance.StopUpdate();
            MahjongSoundPlay.Instance.StopBackgroundSound();
            ShowPanel(_settlement);
            string[] result = msg.Split(',');
            Transform trans = _settlement;
            UILabel nameLabel = trans.Find("Label_name").GetComponent<UILabel>();
            nameLabel.text = TextManager.Instance.GetByID("250065") + _pProxy.MyInfo.Nick + "："; 
            UILabel descLabel = trans.Find("Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250064",TextManager.Instance.GameTypeString, result[1],result[2]);
            UILabel rankLabel = trans.Find("Label_rank").GetComponent<UILabel>();
            rankLabel.text = result[3];
            rankLabel.GetComponent<Animation>().Play();
            UILabel awardLabel = trans.Find("Label_award").GetComponent<UILabel>();
            MatchRoom room = XDataMessage.m_GameClient.curMatchRoom;
            ChampMatchObj matchObj = room.GetMatchObj(_proxy.MatchID);
            awardLabel.text = GetAward(Convert.ToInt32(result[3]), matchObj);
            UILabel timeLabel = trans.Find("Label_time").GetComponent<UILabel>();
            timeLabel.text = result[4];


            Transform share = _share.Find("Container");
            nameLabel = share.Find("Label_name").GetComponent<UILabel>();
            nameLabel.text = TextManager.Instance.GetByID("250065") + _pProxy.MyInfo.Nick + "：";
            descLabel = share.Find("Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250064",TextManager.Instance.GameTypeString, result[1], result[2]);
            rankLabel = share.Find("Label_rank").GetComponent<UILabel>();
            rankLabel.text = result[3];
            awardLabel = share.Find("Label_award").GetComponent<UILabel>();
            awardLabel.text = GetAward(Convert.ToInt32(result[3]), matchObj);
            timeLabel = share.Find("Label_time").GetComponent<UILabel>();
            timeLabel.text = result[4];

            trans = _view.transform.Find("Panel_camera/Container");
            nameLabel = trans.Find("Label_name").GetComponent<UILabel>();
            nameLabel.text = TextManager.Instance.GetByID("250065") + _pProxy.MyInfo.Nick + "：";
            descLabel = trans.Find("Label_desc").GetComponent<UILabel>();
            descLabel.text = TextManager.Instance.GetByID("250064",TextManager.Instance.GameTypeString, result[1], result[2]);
            rankLabel = trans.Find("Label_rank").GetComponent<UILabel>();
            rankLabel.text = result[3];
            awardLabel = trans.Find("Label_award").GetComponent<UILabel>();
            awardLabel.text = GetAward(Convert.ToInt32(result[3]), matchObj);
            timeLabel = trans.Find("Label_time").GetComponent<UILabel>();
            timeLabel.text = result[4];

            _share.Find("Container_btn").gameObject.SetActive(true);
        }

        /// <summary>
        /// The first item whose mc_start..mc_end range contains the rank wins because of the break;
        /// for ranges 1-1, 2-3 and 4-10, rank 5 matches the third. Types 0, 1 and 2 produce text,
        /// and any other type or no match yields an empty string with no prefix.
        /// </summary>
        string GetAward(int rank, ChampMatchObj matchObj)
        {
            string award = string.Empty;
            foreach (Match_Award_Item item in matchObj.awarditemList)
            {
                if (rank >= item.mc_start && rank <= item.mc_end)
                {
                    if (item.aw_type == 0)
                        award = item.aw_desc;
                    else if (item.aw_type == 1)
                        award = item.aw_value.ToString() + "快乐豆";
                    else if (item.aw_type == 2)
                        award = item.aw_value.ToString() + "螃蟹";
                    break;
                }
            }
            if (!string.IsNullOrEmpty(award))
                award = "获得奖品：" + award;
            return award;
        }

        /// <summary>
        /// Activates the root, then leaves only tShow active among the direct children,
        /// Panel_camera included. Deactivating tShow first makes it go through a disable and enable
        /// even when it was already visible.
        /// </summary>
        void ShowPanel(Transform tShow)
        {
            _view.SetActive(true);
            tShow.gameObject.SetActive(false);
            foreach (Transform t in _view.transform)
            {
                if (t == tShow)
                    t.gameObject.SetActive(true);
                else
                    t.gameObject.SetActive(false);
            }            
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        /// <summary>
        /// Deactivates every direct child before the base hide; the null check covers a view that
        /// was never created.
        /// </summary>
        public override void Hide()
        {
            if (_view != null)
            {
                foreach (Transform t in _view.transform)
                    t.gameObject.SetActive(false);
            }
            base.Hide();
        }

        /// <summary>
        /// Scheduled by ShowStageAlert; it only deactivates the stage and does not bring back
        /// another panel.
        /// </summary>
        void HideStage()
        {
            _stage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Public way back from sharing to settlement; the null argument is fine because ExitShare
        /// ignores it.
        /// </summary>
        public void ShareFinish()
        {
            ExitShare(null);
        }

        /// <summary>
        /// Toggles Panel_camera, which ShowPanel also hides whenever any panel is switched.
        /// </summary>
        public void SetShareUI(bool flag)
        {
            GameObject container = _view.transform.Find("Panel_camera").gameObject;
            container.SetActive(flag);        
        }

        public Camera GetCamera()
        {
            // GetComponent returns null if the object has no Camera, while a missing path makes
            // Find return null and this line throw.
            return _view.transform.Find("Panel_camera/Camera").GetComponent<Camera>();
        }
    }
}
