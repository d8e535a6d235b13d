/*
 * Runs one game table: it loads the game's UI mediators, turns server table commands into view
 * notifications and proxy calls, and resets the table between hands. Load starts a chain in which
 * each mediator's finish callback unsubscribes itself, fetches the next mediator, subscribes and
 * sends that mediator's load notification, advancing the progress bar from 0.75 to 1. After the
 * last load, every view is shown and the table either enters the recovery overlay or shows the
 * waiting text. Command handlers mostly clear the waiting text and pass the raw command to
 * DdzDeskProxy, some after a 0.5-second delay. Shared state lives in ddzproxy and in the
 * _isJiaofenOver flag, which GetCard sets and CardEvent clears.
 */
using UnityEngine;
using System.Collections;
using System;
using Common;
using GameHall;
using PeldaVio.GameHall;
using System.Collections.Generic;

namespace DdzBar
{
    /// <summary>
    /// GameBase overrides are the entry points called per table event; most bodies only send
    /// notifications named by a mediator prefix plus an action, so renaming a mediator's handled
    /// names breaks these calls silently.
    /// </summary>
    public class DdzbarGamebase : GameBase
    {
        /// <summary>
        /// Callback type for loadfinish; it takes no arguments and is invoked once the whole
        /// mediator chain has finished loading.
        /// </summary>
        public delegate void LoadAllAssetsFinish();
        public DdzDeskMediator deskMediator;
        public DdzMenuMediator meunMediator;
        public DdzPokerMediator pokerMediator;
        public DdzSettlementMediator settlementmediator;
        public InterestingMediator interestingMediator;
        public LuckBoxMediator luckmediator;
        public LoadingMediator loadingMediator;
        public DdzDeskProxy ddzproxy;
        public BubbleMediator bubbleMediator;
        public DdzHandPokerMediator handpokermediator;
        /// <summary>
        /// Optional listener; LoadHandPokerFinish invokes it only when it is not null, after the
        /// load overlay has been hidden.
        /// </summary>
        public LoadAllAssetsFinish loadfinish;
        /// <summary>
        /// True between a GetCard command containing a comma and the next CardEvent, which uses it
        /// to wipe the per-seat call labels exactly once.
        /// </summary>
        private bool _isJiaofenOver = false;

        /// <summary>
        /// The proxy is looked up here and again in Load, so the field holds whatever DdzDeskProxy
        /// is registered at load time.
        /// </summary>
        public DdzbarGamebase()
        {
            ddzproxy = Facade.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;
        }

        /// <summary>
        /// Locks the mask and shows loading under the key "DdzbarGamebase"; the same key must be
        /// used to unlock, which happens in LoadHandPokerFinish, CleatTable or BackLoginUnLoad.
        /// </summary>
        public override void Load()
        {
            UIMask.Instance.Lock("DdzbarGamebase",99);
            UILoading.Instance.Show("DdzbarGamebase");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230006"));
            //lobby game bgmsound stop

            DdzSoundHelper.instance.StopDdzBkMusic();
            ddzproxy = Facade.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;
            loadingMediator = Facade.RetrieveMediator("LoadingMediator") as LoadingMediator;
            // Audio loading is the first step; its completion calls LoadBubbleTips, which starts
            // the mediator chain.
            AudioClipManager.Instance.StartLoadingCur(LoadBubbleTips);
        }
        /// <summary>
        /// Clears the local hand and the played cards of seats 0, 1 and 2 without touching proxy
        /// state.
        /// </summary>
        public void InitData()
        {
            SendNotification("DdzHandPokerMediatorclearmyhandpoker");
            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzPokerMediatorclearsendpokerbysite", i);
            }
        }
        /// <summary>
        /// The flag from the audio loader is ignored; the chain continues whatever it reports.
        /// </summary>
        private void LoadBubbleTips(bool flag)
        {
            bubbleMediator = Facade.RetrieveMediator("BubbleMediator") as BubbleMediator;
            // The handler is attached before the load notification is sent, so a load that
            // completes during SendNotification still reaches LoadBubbleFinish.
            bubbleMediator.loadFinishWithName += LoadBubbleFinish;
            SendNotification("BubbleMediatorload");
            // Progress is only reported when the loading view exists; the chain keeps going
            // without it.
            if (loadingMediator.ViewComponent!=null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.75f);
            }
        }
        /// <summary>
        /// Each step removes its own handler first so a later reload of the same mediator does not
        /// re-run this chain step.
        /// </summary>
        private void LoadBubbleFinish(string name)
        {
            bubbleMediator.loadFinishWithName -= LoadBubbleFinish;
            luckmediator =
              Facade.RetrieveMediator("LuckBoxMediator") as
              LuckBoxMediator;
            luckmediator.loadFinishWithName += LoadLuckBoxmediatorFinish;
            SendNotification("LuckBoxMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.77f);
            }
        }
        /// <summary>
        /// Third link: luck box done, starts loading the interesting-text mediator at 0.8 progress.
        /// </summary>
        private void LoadLuckBoxmediatorFinish(string name)
        {
            luckmediator.loadFinishWithName -= LoadLuckBoxmediatorFinish;
            interestingMediator =
          Facade.RetrieveMediator("InterestingMediator") as
          InterestingMediator;
            interestingMediator.loadFinishWithName += LoadInstertingFinish;
            SendNotification("InterestingMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.8f);
            }
                
        }
        /// <summary>
        /// Fourth link: starts the desk mediator, which the later InitPlayerInfo and CleatTable
        /// notifications target.
        /// </summary>
        private void LoadInstertingFinish(string name)
        {
            interestingMediator.loadFinishWithName -= LoadInstertingFinish;
            deskMediator =
            Facade.RetrieveMediator("DdzDeskMediator") as
            DdzDeskMediator;
            deskMediator.loadFinishWithName += loadDeskCallBack;          
            SendNotification("DdzDeskMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.83f);
            }
        }
        /// <summary>
        /// Fifth link: starts the poker mediator that holds played cards and the bottom cards.
        /// </summary>
        private void loadDeskCallBack(string str)
        {
            deskMediator.loadFinishWithName -= loadDeskCallBack;
            pokerMediator =
                        Facade.RetrieveMediator("DdzPokerMediator")
                        as DdzPokerMediator;
            pokerMediator.loadFinishWithName += LoadDdzpokerFinishCallback;
            SendNotification("DdzPokerMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.85f);
            }
        }
        /// <summary>
        /// Sixth link: starts the menu mediator, which owns the waiting text, buttons and labels
        /// used by nearly every command handler.
        /// </summary>
        private void LoadDdzpokerFinishCallback(string name)
        {
            pokerMediator.loadFinishWithName -= LoadDdzpokerFinishCallback;
            meunMediator =
            Facade.RetrieveMediator("DdzMenuMediator") as
                                DdzMenuMediator;
            meunMediator.loadFinishWithName += LoadDdzMenuFinishCallBack;
            SendNotification("DdzMenuMediatorload");
            if (loadingMediator.ViewComponent!=null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.9f);
            }

        }
        /// <summary>
        /// Seventh link: starts the settlement mediator; progress jumps to 0.92.
        /// </summary>
        private void LoadDdzMenuFinishCallBack(string name)
        {
            meunMediator.loadFinishWithName -= LoadDdzMenuFinishCallBack;
            settlementmediator =
     Facade.RetrieveMediator("DdzSettlementMediator") as
          DdzSettlementMediator;
            settlementmediator.loadFinishWithName += LoadDdzSettlementFinish;
            SendNotification("DdzSettlementMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(0.92f);
            }

        }
        /// <summary>
        /// Last load step; progress is set to 1 before the hand poker mediator actually finishes
        /// loading.
        /// </summary>
        private void LoadDdzSettlementFinish(string name)
        {
            settlementmediator.loadFinishWithName -= LoadDdzSettlementFinish;
            handpokermediator =
            Facade.RetrieveMediator("DdzHandPokerMediator") as
            DdzHandPokerMediator;
            handpokermediator.loadFinishWithName += LoadHandPokerFinish;
            SendNotification("DdzHandPokerMediatorload");
            if (loadingMediator.ViewComponent != null)
            {
                loadingMediator.ViewComponent.SetProgressValue(1f);
            }
        }
        /// <summary>
        /// Final step: marks scene and table ready, shows all views, picks recovery or waiting
        /// mode, then releases the load overlay and fires loadfinish.
        /// </summary>
        void LoadHandPokerFinish(string name)
        {

            handpokermediator.loadFinishWithName -= LoadHandPokerFinish;
            // Both flags are set only here, after every mediator is loaded; BackLoginUnLoad clears
            // InitSceneComplete again.
            TableMessageEvent.InitSceneComplete = true;
            TableMessageEvent.InitTableComplete = true;
            if (XDataMessage.m_GameClient.GetCurPaiduiState() == 0)//如果不是排队状态
            {
                // Sends the sit-down request only when the client reports queue state 0.
                XDataMessage.click_site_down();
            }

            SendNotification("open funny view");
            SendNotification("BubbleMediatorshow");
            SendNotification("DdzDeskMediatorshow");
            SendNotification("DdzMenuMediatorshow");
            SendNotification("DdzPokerMediatorshow");
            SendNotification("DdzSettlementMediatorshow");
            SendNotification("DdzHandPokerMediatorshow");
            // Enables the interesting-text button and the exit controls, with the exit toggle
            // switched off, so a fresh table starts with exit not selected.
            SendNotification("DdzDeskMediatorsetbtninstertingactive", true);
            SendNotification("DdzMenuMediatorsetbuttonexittoggleactive",true);
            SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            SendNotification("DdzMenuMediatorsetbtnexitatendenable", true);
            SendNotification("DdzMenuMediatorsetbtntoggleexitstate", false);
            DdzSoundHelper.instance.PlayBgMusic();
            // A game already in progress gets the "recoverygame" overlay, which stays until
            // RecoveryGameAtEnd, CleatTable or BackLoginUnLoad unlocks that key.
            if (ddzproxy.IsGameIng)
            {
                UILoading.Instance.Show("recoverygame");
                UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));
                UIMask.Instance.Lock("recoverygame",99);
            }
            else
            {               
                // Otherwise the empty-desk menu is hidden and the waiting text for matching a new
                // table is shown.
                SendNotification("DdzMenuMediatorshowemptydeskmens",false);
                SendNotification("DdzMenuMediatorshowwaitting", "  新桌匹配中...");
 
            }
            SendNotification("resourceloadcoplete");
            // Needs the hand poker view, which is why this runs after the chain has loaded that
            // mediator.
            Main.instance.scene = handpokermediator.ViewComponent.GetSceneTransform();
            UIMask.Instance.UnLock("DdzbarGamebase");
            UILoading.Instance.Hide("DdzbarGamebase");
            if(loadfinish!=null)
            {
                loadfinish();
            }
           
        }

        public override void Init()
        {         
        }

        public override void Win()
        {
           
        }
        public override void End()
        {
        }
        /// <summary>
        /// Marks the desk occupied, shows each occupied display seat except seat 0 with its
        /// username, then asks the client to continue the table; with site_count 3 only seats 1 and
        /// 2 are checked, and empty seats are left as they are.
        /// </summary>
        public override void InitPlayerInfo()
        {
            ddzproxy.IsEmptyDesk = false;
            PeldaVio.Comm.GameTable gt = PeldaVio.GameHall.TableMessageEvent.m_gameTable;
            for (int i = 0; i < gt.site_count; i++)
            {
                if (i == 0)
                {
                    continue;
                }
                PeldaVio.Comm.TableSite ts = gt.GetTableSiteByDSite(i);
                if (ts != null)
                {
                    SendNotification("DdzDeskMediatorshow persion", new DeskInfo(i, true));
                    SendNotification("DdzDeskMediatorshow other person name", new DeskInfo(i, ts.m_player.username));
                }
            }
            SendNotification("DdzMenuMediatorshowemptydeskmens", false);
            DdzSoundHelper.instance.PlayBgMusic();
            // Background music and the continue request follow the seat display, so the table is
            // drawn before the next server step.
            PeldaVio.GameHall.GameClient.start_get_continueTable();
        }
        public override void WaitPeople()
        {

        }

        /// <summary>
        /// Null or empty commands are dropped; otherwise the waiting text is cleared and the proxy
        /// places the cards.
        /// </summary>
        public override void DealCards(string cmd)
        {
            if (!string.IsNullOrEmpty(cmd))
            {
                SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
                //将牌放入手牌里
                ddzproxy.DealCommandsPlayeCard(cmd);
  
            }
        }

        /// <summary>
        /// Hands the call-score command to the proxy after clearing the waiting text.
        /// </summary>
        public override void DealCommandsH(string cmd)
        {
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            ddzproxy.DealCommandsCallScore(cmd);
        }

        /// <summary>
        /// Passes the command that displays called scores to the proxy.
        /// </summary>
        public override void DealCommandsI(string cmd)
        {
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            ddzproxy.DealCommandsShowCallScore(cmd);
        }
        /// <summary>
        /// A comma in the command marks the end of calling: the flag is set for CardEvent and
        /// incoming table messages are delayed by 0.5 seconds.
        /// </summary>
        public override void GetCard(string cmd)
        {

            
           
            if (cmd.Contains(","))
            {
                _isJiaofenOver = true;
                TableMessageEvent.SetMessageDelayTime(0.5f);
            }
            // The proxy handles the command before the waiting text is cleared, the reverse of the
            // other handlers.
            ddzproxy.DealCommandsG(cmd);
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
           
        }

        /// <summary>
        /// On the first play prompt after calling ended, clears each of the three seats' call text
        /// and resets the label to -1, then shows the play buttons.
        /// </summary>
        public override void CardEvent(string cmd)
        {
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            if (this._isJiaofenOver)
            {
                for (int i = 0; i < 3; i++)
                {
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                    SendNotification("DdzMenuMediatorshowchuaiorfanchuailabel", -1);
                }
                this._isJiaofenOver = false;
            }
            ddzproxy.ShowChupaiButtons(cmd);
 
        }

        /// <summary>
        /// Waits 0.5 seconds before showing the play buttons for the given command.
        /// </summary>
        IEnumerator DelayDealCommandsJ(string cmd)
        {
            yield return new WaitForSeconds(0.5f);
            ddzproxy.ShowChupaiButtons(cmd);
        }

        /// <summary>
        /// Forwards a played-card command to the proxy after clearing the waiting text.
        /// </summary>
        public override void PlayCard(string cmd)
        {
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            ddzproxy.PlayCardS(cmd);
        }

        /// <summary>
        /// Passes the auto-play message straight to the proxy with no notification of its own.
        /// </summary>
        public override void AutoPlayState(string msg)
        {
            ddzproxy.ShowTuoGuan(msg);
        }
        #region
        /// <summary>
        /// Runs the card-shape settlement 0.5 seconds later; the command travels as object and is
        /// turned back into a string in DelayExcueCommandV.
        /// </summary>
        public override void CardShape(string cmd)
        {
            CoroutineManager.Instance.Play(0.5f, DelayExcueCommandV, cmd);
        }
        void DelayExcueCommandV(object cmd)
        {
            ddzproxy.SettleMentWithcard(cmd.ToString());
         
        }
        #endregion

        /// <summary>
        /// Settlement is also delayed by 0.5 seconds, matching CardShape, so both settlement steps
        /// happen after the same pause.
        /// </summary>
        public override void Settlement(string str)
        {


            CoroutineManager.Instance.Play(
               0.5f,
               DelayExcueCommandL,
                str);        
        }
        void DelayExcueCommandL(object cmd)
        {
            ddzproxy.Settlement(cmd.ToString());
        }
        /// <summary>
        /// Card updates go straight to the proxy, without clearing the waiting text.
        /// </summary>
        public override void UpdateCards(string cmd)
        {
            ddzproxy.DealUpdateCards(cmd);
        }
        #region
        /// <summary>
        /// 接受断线重连刷新数据
        /// </summary>
        /// <param name="cmd"></param>
        public override void Restitution(string cmd)
        {
            // The log tag only labels the command; the proxy receives the command without its
            // first character.
            Common.Console.Log("ddz-cmd-@D：-断线重连刷新数据=" + cmd);
            // Drops the leading character, e.g. "Xabc" becomes "abc"; an empty command makes
            // Substring throw ArgumentOutOfRangeException.
            string cmd1 = cmd.Substring(1);
            GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");
            // The disconnection tip is hidden before the proxy rebuilds the game from the
            // remaining text.
            ddzproxy.ReCommingGame(cmd1);
        }
        #endregion
        /// <summary>
        /// 累积加倍
        /// </summary>
        /// <param name="cmd"></param>
        public override void DealCommandsY(string cmd)
        {
            // Passes the base-score and multiplier update to the proxy.
            ddzproxy.DealCommandsUpdateDifenbeishu(cmd);
        }

        public override void DealCommandsP(string cmd)
        {
            // Passes the hint-card command to the proxy.
            ddzproxy.ShowTishiCard(cmd);
        }
        public override void Task(string cmd)
        {

        }
        /// <summary>
        /// Leaves the room on the client first, then asks for the game resources to be destroyed.
        /// </summary>
        public override void BackLobby()
        {
            XDataMessage.m_GameClient.LogoutGameRoom();
            SendNotification("destorygamereresource");
        }
        /// <summary>
        /// Shows the same overlay under the key "recoverygame" as LoadHandPokerFinish does for a
        /// running game; CleatTable releases it.
        /// </summary>
        public override void RecoveryGame()
        {
            UILoading.Instance.Show("recoverygame");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));
            UIMask.Instance.Lock("recoverygame",99);
        }
         
        /// <summary>
        /// 恢复游戏到结算后续处理
        /// </summary>
        /// <param name="arrayList"></param>
        public override void RecoveryGameAtEnd(System.Collections.ArrayList arrayList)
        {
            // The list argument is not read; recovery at the end of a hand just clears the table.
            this.CleatTable();

        }
        /// <summary>
        /// 统一处理每局游戏结束后
        /// 清桌--初始化相关数据
        /// </summary>
        public override void CleatTable()
        {
            // Reinitialises table messages only while the desk is still marked occupied, then
            // marks it empty; ExitGameTable and err_code 6 set IsEmptyDesk false first so this
            // step runs.
            if (!ddzproxy.IsEmptyDesk) { TableMessageEvent.InitMessage(); }//为了能及时换桌
            PokerManager pokerManager = PokerManager.instance;
            pokerManager.isSendOver = true;
            pokerManager.isSendOver = false;
            // Seat values use -1 for "none", so after this no seat holds the roles tracked by
            // NChuaiSite, NDizhuSite or NWhichtalk.
            ddzproxy.IsEmptyDesk = true;
            ddzproxy.IsShowDipai = false;
            ddzproxy.NChuaiSite = -1;
            ddzproxy.NDizhuSite = -1;
            ddzproxy.IsTuoGuanIng = false;
            ddzproxy.IsYaobuqi = false;
            ddzproxy.NWhichtalk = -1;
    
            PeldaVio.Comm.GameRoom gameRoom=PeldaVio.Comm.GameClient.GetCurGameRoom();
            // Resets the displayed base score from the current room and the multiplier to "1".
            SendNotification("DdzMenuMediatorupdatedifen",gameRoom.base_score.ToString());
            SendNotification("DdzMenuMediatorupdatebeishu", "1");
            // Card counts for display seats 0 and 1 are first set to -1 here and set to 0 further
            // down.
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(0, -1));
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(1, -1));
            SendNotification("DdzHandPokerMediatorsetmypokerbg", false);
            SendNotification("DdzMenuMediatorhidechupaibuttons");
            SendNotification("DdzMenuMediatorhide chuai button");
            SendNotification("DdzMenuMediatorhide fan chuai button");
            SendNotification("DdzMenuMediatorhide jiaofen button");
            SendNotification("DdzMenuMediatorHIDEYAOBUQIBTN");
            SendNotification("DdzDeskMediatorhideallchuaiorfanhcuaiicons");
            SendNotification("DdzDeskMediatorhidealldizhuicon");
            SendNotification("DdzPokerMediatorcleardipai");
            SendNotification("DdzHandPokerMediatorclearmyhandpoker");
            SendNotification("DdzMenuMediatorshoworhidecancertuoguan", false);
            SendNotification("DdzDeskMediatorsetbtninstertingactive", true);
            SendNotification("LuckBoxMediatorsetbtnboxenable", true);        //开放按钮
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);
            // Resets each of the three seats: played cards, head, animation, call text, clock,
            // shine, warning light and the proxy's card count of -1.
            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzPokerMediatorclearsendpokerbysite", i);
                SendNotification("DdzDeskMediatorsetnomalhead", i);
                SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i,AnmiName.Idle));
                SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i,string.Empty));
                SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(i,-1,false));
                SendNotification("DdzDeskMediatorshowshineanmition", new DeskInfo(i,false));
                SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i,false));
                ddzproxy.cardNum[i] = -1;
            }
           

            SendNotification("DdzMenuMediatorshowchuaiorfanchuailabel", -1);
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
            // Exit controls are reset to their between-hands state: leaving the match off, exit at
            // end enabled, toggle off and hidden.
            SendNotification("DdzMenuMediatorsetbtnexitbisai", false);
            SendNotification("DdzMenuMediatorsetbtnexitatendenable", true);
            SendNotification("DdzMenuMediatorsetbtntoggleexitstate", false);
            SendNotification("DdzMenuMediatorsetbuttonexittoggleactive", false);
            SendNotification("DdzMenuMediatorshowemptydeskmens",true);
            // Only seats 1 and 2 are hidden and have their names cleared; seat 0 is left showing.
            SendNotification("DdzDeskMediatorshow persion", new DeskInfo(1, false));
            SendNotification("DdzDeskMediatorshow other person name", new DeskInfo(1, string.Empty));
            SendNotification("DdzDeskMediatorshow persion", new DeskInfo(2, false));
            SendNotification("DdzDeskMediatorshow other person name", new DeskInfo(2, string.Empty));
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(0, 0));
            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(1,  0));
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            // Releases both the load key and the recovery key, so whichever path led here leaves
            // no overlay behind.
            UIMask.Instance.UnLock("DdzbarGamebase");
           
            UILoading.Instance.Hide("DdzbarGamebase");
            UILoading.Instance.Hide("recoverygame");
            UIMask.Instance.UnLock("recoverygame");
            // Background music stops only outside match rooms.
            if (!gameRoom.IsMatchRoom())
            {
                DdzSoundHelper.instance.StopDdzBkMusic();
            
            }
            SendNotification("AlertMediatorhideautotweenalert");
            SendNotification("DdzMenuMediatorshowwaitting",string.Empty);
            // Bean and crab counts are refreshed through GameFacade after the reset.
            GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemybean");
            GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemycrab");
        }
        /// <summary>
        /// err_code 6 clears the table without a message; codes 0, 3, 4, 7 and 8 show err_msg as a
        /// toast; any other code does nothing.
        /// </summary>
        public override void TakeInCallBack(int tableid, int err_code, string err_msg)
        {
            PeldaVio.Comm.GameRoom gameRoom = PeldaVio.Comm.GameClient.GetCurGameRoom();
            if (err_code == 6)
            {
                // Forces the desk to count as occupied so CleatTable reinitialises table messages
                // before marking it empty.
                ddzproxy.IsEmptyDesk = false;
                this.CleatTable();
            }
            if (err_code == 4 || err_code == 0 || err_code == 3)
            {
                string msg = 0 + "," + tableid;
                GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(err_msg, 2, MsgType.Nomal));
            }
            if (err_code == 7 || err_code == 8)
            {
                GameFacade.Instance.SendNotification("deal auto tween alert", new AlertTweenInfo(err_msg, 2, MsgType.Nomal));
            }
        }

        /// <summary>
        /// Reads the first two characters as single digits, e.g. "14" gives result 1 and state 4,
        /// and only state 4 shows an alert; a message shorter than two characters throws
        /// IndexOutOfRangeException and a non-digit throws FormatException.
        /// </summary>
        public override void NetWork(string msg)
        {
            int result = 0;
            int state = 0;
            result = Convert.ToInt32(msg[0].ToString());
            state = Convert.ToInt32(msg[1].ToString());
            switch (state)
            {
                case 4:
                    GameFacade.Instance.
                        SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2, MsgType.Nomal));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// "1" shows the network alert and hides the disconnection tip, "2" shows the waiting text
        /// for a new table, and "0" or any other value does nothing.
        /// </summary>
        public override void NetWorkDelayNotify(string state)
        {
            if (state == "1")
            {
                GameFacade.Instance.
                SendNotification("deal auto tween alert", new AlertTweenInfo(TextManager.Instance.GetByID("230004"), 2, MsgType.Nomal));
                GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");
            }
            else if (state == "0")
            {
               
            }
            else if(state=="2")
            {
                 SendNotification("DdzMenuMediatorshowwaitting", "  新桌匹配中...");
            }
        }
        public override void ReConnectCallBack(int state)
        {

        }
        /// <summary>
        /// 使用鱼币购买道具后 回调
        /// </summary>
        public override void LuckBoxCallBack()
        {
            PeldaVio.Comm.GameRoom gameRoom = PeldaVio.Comm.GameClient.GetCurGameRoom();
     

            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzDeskMediatorsetnomalhead", i);
                SendNotification("DdzPokerMediatorclearsendpokerbysite", i);
            }

            // The base score is refreshed only when a current room exists.
            if (gameRoom != null)
            {
                SendNotification("DdzMenuMediatorupdatedifen", gameRoom.base_score.ToString());
            }

            SendNotification("openluckybox", LuckyType.Update);
            SendNotification("DdzMenuMediatorupdatebeishu", "1");
            SendNotification("DdzDeskMediatorhidealldizhuicon");
            SendNotification("DdzDeskMediatorhideallchuaiorfanhcuaiicons");

            PeldaVio.Comm.GameRoom game_room = PeldaVio.Comm.GameClient.GetCurGameRoom();
            // Card counts are reset to -1 only in non-match rooms.
            if (game_room != null && !game_room.IsMatchRoom())
            {
                SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(0, -1));
                SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(1, -1));
            }

            PeldaVio.Comm.TableSite site = PeldaVio.GameHall.GameClient.getMyPlaySite();
            if (site != null)
            {
                // Exit counts as selected only when the seat's end action is 3; with no seat the
                // previous value is kept and still sent below.
                ddzproxy.IsSelecteExit = (site.g_end_action == 3) ? true : false;
            }
            // End action 0 on an occupied desk means the player stays, so the waiting text returns
            // and the exit controls are re-enabled with the toggle off.
            if (site != null
                && site.g_end_action == 0
                && !ddzproxy.IsEmptyDesk)
            {
                SendNotification("DdzMenuMediatorsetbtntoggleexitstate",false);
                SendNotification("DdzMenuMediatorshowwaitting","  新桌匹配中...");
                SendNotification("DdzMenuMediatorsetbuttonexittoggleactive",true);
                SendNotification("DdzMenuMediatorsetbtnexitatendenable",true);
                SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            }

             PeldaVio.Comm.GameClient.SetExitPartState(ddzproxy.IsSelecteExit);
            // On an occupied desk, the client is allowed to start the next hand and music resumes.
            if (!ddzproxy.IsEmptyDesk)
            {
                PeldaVio.GameHall.GameClient.SetCanStartNextPart();
                DdzSoundHelper.instance.PlayBgMusic();
            }

            ddzproxy.NChuaiSite = -1;
        }
        /// <summary>
        /// 鱼币抽取螃蟹后回调刷新
        /// </summary>
        public override void LuckBoxCrabCallBack(int count)
        {
            SendNotification("DdzMenuMediatorshowgetcrabtips");
        }
        /// <summary>
        /// 完成鱼币抽取奖励后回调刷新
        /// </summary>
        public override void LuckBoxAwardCallBack()
        {
            SendNotification("DdzMenuMediatorshowgetcrabtips");
        }
        /// <summary>
        /// Sends "F" plus the id as the player's action, then plays the sound and shows the text
        /// locally for seat 0.
        /// </summary>
        public override void InterestingTranslate(string id)
        {

            PeldaVio.GameHall.GameClient.sendPlayAction("F" + id);
            DdzSoundHelper.instance.PlayInsterTingSound(id,0);
             InterestingProxy  Instance = Facade.RetrieveProxy("InterestingProxy") as InterestingProxy;   
            string text = Instance.GetInterestringText(id);
            SendNotification("DdzMenuMediatorshowintertinglabel",
                new HeroInfo(0, text));
        }
        /// <summary>
        /// The first character is an ASCII digit turned into the seat, and the rest is the id, e.g.
        /// "2105": '2' is 50, 50 - 48 = 2, id "105".
        /// </summary>
        public override void  InterestingPlay(string msg)
        {
            int site = msg[0] - 48;
            string playID = msg.Substring(1);

             InterestingProxy Instance = Facade.RetrieveProxy("InterestingProxy") as InterestingProxy;
           
            string text = Instance.GetInterestringText(playID);
            DdzSoundHelper.instance.PlayInsterTingSound(playID, site);
            SendNotification("DdzMenuMediatorshowintertinglabel", 
                new HeroInfo(site, text));
        }

        /// <summary>
        /// Shows the disconnection overlay under the key "newwork"; only BackLoginUnLoad here
        /// unlocks that key.
        /// </summary>
        public override void DisConnect()
        {
            UILoading.Instance.Show("newwork");
            UIMask.Instance.Lock("newwork",99);
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230003"));
        }

        public override void GameEnd(List<string> list)
        {
           
        }


        /// <summary>
        /// Destroys the game mediators, clears the scene-ready flag and the waiting state, releases
        /// every overlay key used in this class, and resets the proxy fields and PokerManager card
        /// lists.
        /// </summary>
        public override void BackLoginUnLoad() //此做资源卸载处理--目前做游戏切换时底层临时直接返回登录场景
        {
            SendNotification("DdzDeskMediatordestroy");
            SendNotification("DdzPokerMediatordestroy");
            SendNotification("DdzMenuMediatordestroy");
            SendNotification("DdzSettlementMediatordestroy");
            SendNotification("DdzHandPokerMediatordestroy");
            SendNotification("AlertMediatorhideautotweenalert");
            TableMessageEvent.InitSceneComplete = false;
            GameProxy gameProxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            gameProxy.IsWaiting = false;
            {
                SendNotification("BubbleMediatordestroy");
                SendNotification("InterestingMediatorDestroy");
                SendNotification("LuckBoxMediatordestroy");
                SendNotification("AlertMediatorhidegetcrabeffect");
            }
            DdzSoundHelper.instance.StopDdzBkMusic();
            UILoading.Instance.Hide("newwork");
            UIMask.Instance.UnLock("newwork");
            UIMask.Instance.UnLock("DdzbarGamebase");
            UILoading.Instance.Hide("DdzbarGamebase");
            UILoading.Instance.Hide("recoverygame");
            UIMask.Instance.UnLock("recoverygame");
            ddzproxy.IsEmptyDesk = false;
            ddzproxy.NChuaiSite = -1;
            ddzproxy.IsClickBgTop = false;
            ddzproxy.IsShowDipai = false;
            ddzproxy.IsSelecteExit = false;
            ddzproxy.IsTuoGuanIng = false;
            ddzproxy.NWhichtalk=-1;
            ddzproxy.IsYaobuqi = false;
            // Play time returns to 0 and TotalTime to 1, so UpdatePlayTime counts down from a
            // fresh value next time.
            ddzproxy.ExpTime = 0;
            ddzproxy.ShouDuihuanHuafeiQipaoIndex = 0;
            ddzproxy.TotalTime = 1f;
            for (int i = 0; i < 3; i++)
            {
                ddzproxy.cardNum[i] = -1;
            }
            // The local hand and the three played-card lists are emptied so the next table starts
            // with no cards.
            PokerManager.instance.lMyPoker.Clear();
            PokerManager.instance.lpokerMySend.Clear();
            PokerManager.instance.lpokerp1send.Clear();
            PokerManager.instance.lpokerp2send.Clear();
       
        }

        /// <summary>
        /// Marks the desk occupied so that CleatTable reinitialises table messages before it marks
        /// the desk empty.
        /// </summary>
        public override void ExitGameTable()
        {
            ddzproxy.IsEmptyDesk = false;
            this.CleatTable();
        }
        /// <summary>
        /// Counts play time down by the elapsed time, e.g. ExpTime 10 and time 0.5 leave 9.5;
        /// nothing here stops it at zero.
        /// </summary>
        public override void UpdatePlayTime(float time)
        {            
            ddzproxy.ExpTime -= time;
        }

        public override void UpdateAndroidBattery(string values)
        {
            // A value that is not a number makes float.Parse throw FormatException before the menu
            // is updated.
            float battery = float.Parse(values);
             SendNotification("DdzMenuMediatorupdatebattery", battery);
      }

    
    }
}
