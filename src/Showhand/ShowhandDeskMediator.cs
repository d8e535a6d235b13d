/*
 * Drives the Showhand table view as a PureMVC mediator. Notification names declared here go
 * through HandleNotification to calls on the view. View events subscribed in Init call back into
 * handlers that read the player-state and settlement proxies, send play actions to the game
 * client, and notify the menu, game UI, luck box and bubble mediators. While the base class's
 * waiting flag is set, incoming notifications are queued instead of handled, and a LOAD that
 * arrives with no view builds it first. Timed follow-ups such as the post-settlement check, luck
 * box display and reward animations run as coroutines on Main.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameHall;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using JinHuaBar;
using PureMVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Showhand
{
    public class ShowhandDeskMediator : MediatorBase
    {
        // ReSharper disable InconsistentNaming
        public const string NAME = "ShowhandDeskMediator";
        /// <summary>
        /// Each notification name is NAME plus a suffix, so BET is "ShowhandDeskMediatorbet" and
        /// START is "ShowhandDeskMediatorshow start", space included; senders must use these
        /// constants to match the cases below.
        /// </summary>
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string HIDE = NAME + "hide";
        public const string START = NAME + "show start";
        public const string DESTROY = NAME + "destroy";
        public const string SHOWPERSON = NAME + "showperson";
        public const string SHOWSELFPERSON = NAME + "showselfperson";
        public const string REFRESHSELFMONEY = NAME + "refreshselfmoney";
        public const string DEALCARDFIRST = NAME + "dealcardfirst";
        public const string DEALCARD = NAME + "dealcard";
        public const string DEALCARDMORE = NAME + "dealcardmore";
        public const string BET = NAME + "bet";
        public const string FLOD = NAME + "flod";
        public const string CHECK = NAME + "check";
        public const string LOOKCARD = NAME + "lookcard";
        public const string BETPOT = NAME + "betpot";
        public const string TURNTO = NAME + "turnto";
        public const string SHOWCARD = NAME + "showcard";
        public const string REFRESHTABLEMONEY = NAME + "refreshtablemoney";
        public const string STARTTIMER = NAME + "starttimer";
        public const string STOPTIMER = NAME + "stoptimer";
        public const string REFRESHTIMER = NAME + "refreshtimer";
        public const string SETTLEMENT = NAME + "settlement";
        public const string CLEAROTHERPERSON = NAME + "clearotherperson";
        public const string CONTINUEGAMEINITUI = NAME + "continuegameinitui";
        public const string PLAYCRABUIANIMATION = NAME + "playcrabuianimation";
        public const string RECEIVEINTERESTINGID = NAME + "receiveinterestingid";
        public const string STARTCONNECTWAIT = NAME + "startconnectwait";
        public const string STOPCONNECTWAIT = NAME + "stopconnectwait";
        public const string SETROOMINFO = NAME + "setroominfo";
        public const string SHOWLUCKBOX = NAME + "showluckbox";
        public const string HIDETABLEBETUI = NAME + "hidetablebetui";
        public const string HIDELUCKBOX = NAME + "hideluckbox";
        public const string PLAYJUBAOPEN = NAME + "playjubaopen";
        public const string ENABLELOOKCARDPOKERCLICK = NAME + "enablelookcardpokerclick";

        /// <summary>
        /// Registers under NAME, which is how other code finds this mediator through
        /// RetrieveMediator.
        /// </summary>
        public ShowhandDeskMediator()
            : base(NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        /// <summary>
        /// Detaches every handler that Init attached, so the view can no longer call into a
        /// mediator that has been removed; skipped when DESTROY has already nulled the view.
        /// </summary>
        public override void OnRemove()
        {
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.StartNextPart -= StartNextPart;
                ViewComponent.SendShowtalkTip -= SendShowTalkTip;
                ViewComponent.SetFlodState -= SetFlodState;
                ViewComponent.PlayEffectSound -= PlayEffectSound;
                ViewComponent.HideAutoCall -= HideAutoCall;
                ViewComponent.PlayInteresting -= PlayInterestingSound;
                ViewComponent.ShowInterestingContent -= ShowInterestingText;
                ViewComponent.FoldAfterOpeator -= FoldAfterOpeator;
                ViewComponent.DealerEndToServer -= DealerEndToServer;
                ViewComponent.CheckLuckBox -= FoldCheckLuckBox;
                ViewComponent.SetHeadIcon -= SetHeadIcon;
                ViewComponent.ShowPersonComplete -= ShowPersonCompleteCallBack;
                ViewComponent.LookCardComplete -= LookCardComplete;
                ViewComponent.DealCardFirstComplete -= DealCardFirstComplete;
                ViewComponent.PlayCardShapeEffect -= PlayCardShapeEffect;
                ViewComponent.PlayYouWinEffect -= PlayYouWinEffect;
                ViewComponent.PlayJuBaoPenCallBack -= PlayJuBaoPenEffect;
                ViewComponent.BackChipStart -= BackChipStart;
                ViewComponent.SendLookCard -= ClickPokerLookCard;
                ViewComponent.FirstLookCardComplete -= FirstLookCardComplete;
            }
            base.OnRemove();
        }

        /// <summary>
        /// Builds the view from the JinHuaBarDesk UI asset and wires its events to the handlers in
        /// this class before showing it. Every other handler dereferences ViewComponent, so this
        /// must run before them.
        /// </summary>
        public override void Init()
        {
            // ReSharper restore InconsistentNaming
            ViewComponent = new ShowhandDeskView(AssetsManager.Instance.GetUIAsset(UILib.JinHuaBarDesk));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.StartNextPart += StartNextPart;
            ViewComponent.SendShowtalkTip += SendShowTalkTip;
            ViewComponent.SetFlodState += SetFlodState;
            ViewComponent.PlayEffectSound += PlayEffectSound;
            ViewComponent.HideAutoCall += HideAutoCall;
            ViewComponent.PlayInteresting += PlayInterestingSound;
            ViewComponent.ShowInterestingContent += ShowInterestingText;
            ViewComponent.FoldAfterOpeator += FoldAfterOpeator;
            ViewComponent.DealerEndToServer += DealerEndToServer;
            ViewComponent.CheckLuckBox += FoldCheckLuckBox;
            ViewComponent.SetHeadIcon += SetHeadIcon;
            ViewComponent.ShowPersonComplete += ShowPersonCompleteCallBack;
            ViewComponent.LookCardComplete += LookCardComplete;
            ViewComponent.DealCardFirstComplete += DealCardFirstComplete;
            ViewComponent.PlayCardShapeEffect += PlayCardShapeEffect;
            ViewComponent.PlayYouWinEffect += PlayYouWinEffect;
            ViewComponent.PlayJuBaoPenCallBack += PlayJuBaoPenEffect;
            ViewComponent.BackChipStart += BackChipStart;
            ViewComponent.SendLookCard += ClickPokerLookCard;
            ViewComponent.FirstLookCardComplete += FirstLookCardComplete;
            ViewComponent.Show();
            base.Init();
        }

        /// <summary>
        /// Typed access to the base class's m_viewComponent; the getter casts, so whatever is
        /// stored there must be a ShowhandDeskView or null.
        /// </summary>
        public ShowhandDeskView ViewComponent
        {
            get { return (ShowhandDeskView)m_viewComponent; }
            set { m_viewComponent = value; }
        }


        /// <summary>
        /// Names this mediator receives; a name missing from this list never reaches
        /// HandleNotification, however it is sent.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>
            {
                SHOW,
                LOAD,
                START,
                DESTROY,
                SHOWPERSON,
                SHOWSELFPERSON,
                REFRESHSELFMONEY,
                BET,
                TURNTO,
                FLOD,
                CHECK,
                DEALCARD,
                DEALCARDFIRST,
                DEALCARDMORE,
                SETTLEMENT,
                LOOKCARD,
                BETPOT,
                SHOWCARD,
                REFRESHTABLEMONEY,
                STARTTIMER,
                STOPTIMER,
                REFRESHTIMER,
                CLEAROTHERPERSON,
                CONTINUEGAMEINITUI,
                PLAYCRABUIANIMATION,
                RECEIVEINTERESTINGID,
                STARTCONNECTWAIT,
                STOPCONNECTWAIT,
                SETROOMINFO,
                SHOWLUCKBOX,
                HIDETABLEBETUI,
                HIDELUCKBOX,
                PLAYJUBAOPEN,
                ENABLELOOKCARDPOKERCLICK
            };
            return list;
        }


        public override void HandleNotification(INotification notification)
        {
            // While waiting, nothing is dispatched and the notification is handed to Enqueue. A
            // LOAD that arrives with no view also calls Init first, which is how a view nulled by
            // DESTROY gets rebuilt on that path.
            if (waiting)
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    ViewComponent.Show(false);
                    break;
                case SHOW:
                    ViewComponent.ShowUI();
                    break;
                case HIDE:
                    ViewComponent.Hide();
                    break;
                // The view's data is cancelled before Destroy, and the reference is then cleared
                // so Init can create a new view on a later LOAD.
                case DESTROY:
                    ViewComponent.CancleData();
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case SHOWPERSON:
                    //显示所有玩家
                    ViewComponent.InitPerson();
                    break;
                case SHOWSELFPERSON:
                    ViewComponent.ShowSelfPerson();
                    break;
                case REFRESHSELFMONEY:
                    //初始化身上金币
                    var list = notification.Body.ToString().Split(',');
                    ViewComponent.RefreshInitMoney(Convert.ToInt32(list[0]), Convert.ToInt32(list[1]));
                    break;
                case BET:
                    //下注
                    var betmsg = notification.Body as int[];
                    Bet(betmsg);
                    break;
                case FLOD:
                    //弃牌
                    var ssd = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
                    // Seat 0 folds with the proxy's IsSelfFold flag, and every other seat passes
                    // true; for seat 0 the second conversion of the body equals seat.
                    var seat = Convert.ToInt32(notification.Body);
                    if (seat == 0)
                    {
                        ViewComponent.Flod(Convert.ToInt32(notification.Body), ssd.IsSelfFold);
                    }
                    else
                    {
                        ViewComponent.Flod(seat, true);
                    }
                    break;
                case CHECK:
                    //比牌
                    ViewComponent.Check(Convert.ToInt32(notification.Body));
                    break;
                case LOOKCARD:
                    // 看牌
                    ViewComponent.LookCard(notification.Body as int[]);
                    break;
                case BETPOT:
                    // All in
                    var betPotMsg = notification.Body as int[];
                    // Expects an int array with at least two entries, passed to the view in order.
                    ViewComponent.BetPot(betPotMsg[0], betPotMsg[1]);
                    break;
                case DEALCARD:
                    //发牌
                    ViewComponent.DealCard(notification.Body as ShowhandDealerCardData);
                    break;
                case DEALCARDFIRST:
                    //发第一轮牌
                    ViewComponent.DealCardFirst(notification.Body as ShowhandDealerCardData);
                    break;
                case DEALCARDMORE:
                    //继续发牌
                    ViewComponent.DealCardMore(notification.Body as ShowhandDealerCardData);
                    break;
                case TURNTO:
                    // 轮到
                    ViewComponent.TurnTo(Convert.ToInt32(notification.Body));
                    break;
                case SHOWCARD:
                    // 亮牌
                    ShowCard();
                    break;
                case REFRESHTABLEMONEY:
                    // 刷新筹码
                    var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
                    // The view redraws table chips from the shared player-state proxy rather than
                    // from the notification body.
                    ViewComponent.RefreshTableMoneyUI(pgs);
                    break;
                case STARTTIMER:
                    // The body is [seatId, time]; for example {2, 15} starts the timer for seat 2
                    // with 15.
                    var msgArray = notification.Body as int[];
                    var seatId = msgArray[0];
                    var setTime = msgArray[1];
                    ViewComponent.StartTimer(seatId, setTime);
                    break;
                case STOPTIMER:
                    ViewComponent.StopTimer();
                    break;
                case REFRESHTIMER:
                    ViewComponent.RefreshTimer(Convert.ToInt32(notification.Body));
                    break;
                case SETTLEMENT:
                    Settlement();
                    break;
                case CLEAROTHERPERSON:
                    ViewComponent.ClearOtherPerson();
                    break;
                case CONTINUEGAMEINITUI:
                    ViewComponent.ContinueGameInitUi();
                    break;
                case PLAYCRABUIANIMATION:
                    // The body is [type, count]; the animation is shown after a 2.5 second delay
                    // on Main.instance's coroutine runner.
                    var animationMsg = notification.Body as int[];
                    Main.instance.StartCoroutine(DelayPlayUiAnimation(animationMsg[0], animationMsg[1], 2.5f));
                    break;
                case RECEIVEINTERESTINGID:
                    var interestingMsg = notification.Body as SoundInfo;
                    PlayInteresting(interestingMsg.seat, interestingMsg.soundId);
                    break;
                case SETROOMINFO:
                    ViewComponent.SetRoomInfo(notification.Body as GameRoom);
                    break;
                case SHOWLUCKBOX:
                    ShowLuckBox();
                    break;
                case HIDETABLEBETUI:
                    //关闭所有下注
                    ViewComponent.HideTableMoneyUI();
                    ViewComponent.ClearPlayerBetData();
                    break;
                case HIDELUCKBOX:
                    //隐藏幸运小红章
                    HideLuckBox();
                    break;
                case PLAYJUBAOPEN:
                    // The body is a count converted to int and fed to DelayPlayJuBaoPen with a one
                    // second delay.
                    Main.instance.StartCoroutine(DelayPlayJuBaoPen(Convert.ToInt32(notification.Body), 1.0f));
                    break;
                case ENABLELOOKCARDPOKERCLICK:
                    ViewComponent.SetLookCardPokerEnable();
                    break;
            }
        }

        /// <summary>
        /// msgArray must hold at least three ints, passed to the view in order together with the
        /// proxy's IsBet flag.
        /// </summary>
        private void Bet(int[] msgArray)
        {
            //下注
            var ssd = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            ViewComponent.Bet(msgArray[0], msgArray[1], msgArray[2], ssd.IsBet);
        }

        /// <summary>
        /// Runs when the first round of dealing finishes: the dealer-end action goes to the server
        /// first and the look-card action second.
        /// </summary>
        private void DealCardFirstComplete()
        {
            DealerEndToServer();
            SendLookCardToServer();
        }

        /// <summary>
        /// Sends the look-card play action; both the automatic path after the first deal and the
        /// poker click path use this.
        /// </summary>
        private void SendLookCardToServer()
        {
            PeldaVio.GameHall.GameClient.sendPlayAction("K7");
        }

        /// <summary>
        /// Toggles the menu's look-card state before telling the server, so the menu updates even
        /// if the send is slow.
        /// </summary>
        private void ClickPokerLookCard()
        {
            SendNotification(ShowhandGameMenuMediator.TOGGLELOOKCARDSTATE);
            SendLookCardToServer();
        }

        /// <summary>
        /// Skips the menu update when seat 0's state is 6, the value SetFlodState stores. Otherwise
        /// it sets the look-card state and shows the fold button.
        /// </summary>
        private void FirstLookCardComplete()
        {
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            var playerPhoto = pgs.GetState(0);
            if (playerPhoto != 6)
            {
                SendNotification(ShowhandGameMenuMediator.SETLOOKCARD);
                SendNotification(ShowhandGameMenuMediator.SHOWFOLD);
            }
        }

        /// <summary>
        /// Same guard as FirstLookCardComplete on seat 0's state, but toggles the look-card state
        /// with true instead of showing the fold button.
        /// </summary>
        private void LookCardComplete()
        {
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            var playerPhoto = pgs.GetState(0);
            if (playerPhoto != 6)
            {
                SendNotification(ShowhandGameMenuMediator.SETLOOKCARD);
                SendNotification(ShowhandGameMenuMediator.TOGGLELOOKCARDSTATE, true);
            }
        }

        /// <summary>
        /// After delayTime it sends the crab award effect, starts a separate crab counter animation
        /// one second later, and updates the luck box progress. The nested coroutine runs
        /// independently, so this one finishes without waiting for it.
        /// </summary>
        private IEnumerator DelayPlayJuBaoPen(int count, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SendNotification(AlertMediator.PLAYGETCRABEFFECT, new Award(count, AwardKinds.crab, false));
            Main.instance.StartCoroutine(DelayPlayCrabUiAnimation(count, 1));
            SendNotification(LuckBoxMediator.UPDATEHUAFEIPROGRESS);

        }

        /// <summary>
        /// Once the view finishes showing players, the client asks the server to continue at the
        /// table.
        /// </summary>
        private void ShowPersonCompleteCallBack()
        {
            PeldaVio.GameHall.GameClient.start_get_continueTable();
        }

        /// <summary>
        /// Returns the view's emptiness test unchanged; an empty table also shows the match-table
        /// wait tip in the menu.
        /// </summary>
        public bool CheckEmptyTable()
        {
            var isEmpty = ViewComponent.IsEmptyTable();
            if (isEmpty)
            {
                SendNotification(ShowhandGameMenuMediator.SHOWWAITPLAYERTIP, GameTableEnum.MatchTableTip);
            }
            return isEmpty;
        }

        /// <summary>
        /// Picks a random head icon whose config entry, after removing carriage returns, ends in
        /// "0" when sex is 1 and in "1" otherwise. For example, with sex 1, "ab10" is kept because
        /// its last "0" sits at the final index, and "ab01" is dropped.
        /// </summary>
        private void SetHeadIcon(PersonUI personUi, int sex)
        {
            var hpp = Facade.RetrieveProxy(HeadPortraitProxy.NAME) as HeadPortraitProxy;
            var headData = hpp.GetConfig();
            var randomList = new List<string>();
            for (int i = 0; i < headData.Count; i++)
            {
                var replaceStr = headData[i].Replace("\r", string.Empty);
                var lastIndex = 0;
                if (sex == 1)
                {
                    lastIndex = replaceStr.LastIndexOf("0");
                }
                else
                {
                    lastIndex = replaceStr.LastIndexOf("1");
                }

                // LastIndexOf finds the last occurrence, so this holds only when the wanted digit
                // is the final character.
                if (lastIndex == replaceStr.Length - 1)
                {
                    randomList.Add(replaceStr);
                }
            }
            // If no entry matches, HeadIcon keeps its previous value.
            if (randomList.Count > 0)
            {
                // UnityEngine.Random.Range with int arguments excludes the upper bound, so the
                // index always falls inside the list.
                var randomId = Random.Range(0, randomList.Count);
                personUi.HeadIcon = randomList[randomId];
            }
        }

        /// <summary>
        /// Splits id into its text minus the last four characters and its last two characters, and
        /// drops the two in between. For example, "1234567" gives "123" and "67". An id shorter
        /// than four characters makes Substring throw.
        /// </summary>
        private void PlayInteresting(int seat, string id)
        {
            int idlen = id.Length;
            var top = id.Substring(0, idlen - 4);
            var bottom = id.Substring(idlen - 2);
            ViewComponent.PlayPersonInteresting(seat, top, bottom);
        }

        private void PlayInterestingSound(int seat, string id)
        {
            // id must parse as an unsigned integer, or uint.Parse throws before anything is sent.
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
            if (seat == 0)
            {
                // Only seat 0 reports the chosen sound to the server, as "F" followed by the same
                // id.
                PeldaVio.GameHall.GameClient.sendPlayAction("F" + id);
            }
        }

        private void ShowInterestingText(int seat, string soundContentId)
        {
            // Looks up the display text for the id in the interesting proxy and shows it as that
            // seat's talk bubble.
            var ip = Facade.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
            var text = ip.GetInterestringText(soundContentId);
            ShowTalkInfo(seat, text);
        }

        public void PlayTableAnimation()
        {
            ViewComponent.PlayGameTableAnimation();
        }

        private void HideAutoCall()
        {
            // Hides auto-bet through the menu mediator directly rather than by notification, so
            // that mediator must already be registered.
            var sgmm = Facade.RetrieveMediator(ShowhandGameMenuMediator.NAME) as ShowhandGameMenuMediator;
            sgmm.HideAutoBet();
        }

        public void PlayEffectSound(ShowhandSoundPlay.EffectType effectType)
        {
            ShowhandSoundPlay.PlayEffectSound(effectType);
        }

        public void ShowCard()
        {
            // Reveals each seat's cards from the settlement proxy's card shapes, one view call per
            // entry.
            var ssa = Facade.RetrieveProxy(ShowhandSettlementOfAccountsProxy.NAME) as ShowhandSettlementOfAccountsProxy;
            var cardShapes = ssa.GetCardShapes;
            for (int i = 0; i < cardShapes.Count; i++)
            {
                ViewComponent.ShowCard(cardShapes[i].seat, cardShapes[i].cardValues);
            }
        }

        /// <summary>
        /// Stops the timer and calls TurnTo(-1) before showing card shapes, scores and the JuBaoPen
        /// count. The count is then reset to 0 so a later settlement does not show it again.
        /// </summary>
        public void Settlement()
        {
            ViewComponent.StopTimer();
            var ssa = Facade.RetrieveProxy(ShowhandSettlementOfAccountsProxy.NAME) as ShowhandSettlementOfAccountsProxy;
            ViewComponent.TurnTo(-1);
            ViewComponent.ShowCardShape(ssa.GetCardShapes, ssa.Fens, ssa.JuBaoPenCardCount);
            ssa.JuBaoPenCardCount = 0;
        }

        /// <summary>
        /// Winners are the indices whose settlement score in Fens is positive, and the bottom pool
        /// is split evenly by integer division. For example, a pool of 1001 with two winners shows
        /// 500 on each, and the remainder is not displayed.
        /// </summary>
        private void StartNextPart()
        {
            ViewComponent.HideAllCardShape();
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            var ssa = Facade.RetrieveProxy(ShowhandSettlementOfAccountsProxy.NAME) as ShowhandSettlementOfAccountsProxy;
            var winList = new List<int>();
            for (int i = 0; i < ssa.Fens.Length; i++)
            {
                if (ssa.Fens[i] > 0)
                {
                    winList.Add(i);
                }
            }
            var bottomPool = pgs.BottomPool;
            var realBottomPool = bottomPool / winList.Count;
            for (int i = 0; i < winList.Count; i++)
            {
                ViewComponent.ShowAwardTip(winList[i], realBottomPool);
            }
            // Money refreshes right away, while the settled flag and luck box check wait two
            // seconds in DelayStartNextPart.
            ViewComponent.RefreshSelfMoney();
            Main.instance.StartCoroutine(DelayStartNextPart());
        }
        
        private void BackChipStart()
        {
            SendNotification(ShowhandGameUiMediator.HIDEBOTTOMPOOL);
        }

        private void PlayYouWinEffect()
        {
            SendNotification(ShowhandGameUiMediator.SHOWYOUWINEFFECT);
        }

        /// <summary>
        /// Every shape value is forwarded to the game UI. Values 6, 7 and 8 also play the table
        /// animation.
        /// </summary>
        private void PlayCardShapeEffect(int cardShapeValue)
        {
            SendNotification(ShowhandGameUiMediator.CARDSHAPEEFFECT, cardShapeValue);
            switch (cardShapeValue)
            {
                case 6:
                case 7:
                case 8:
                    //播放大牌特效
                    PlayTableAnimation();
                    break;
            }
        }

        private void PlayJuBaoPenEffect(int count)
        {
            Main.instance.StartCoroutine(DelayPlayJuBaoPen(count, 1));
        }

        private void DealerEndToServer()
        {
            PeldaVio.GameHall.GameClient.sendPlayAction("G1");
        }

        /// <summary>
        /// After two seconds it marks the settlement as done in the player-state proxy and then
        /// runs the conditional luck box check.
        /// </summary>
        private IEnumerator DelayStartNextPart()
        {
            yield return new WaitForSeconds(2.0f);
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            pgs.IsSettlementOfAccount = true;
            CheckLuckBox();
        }

        /// <summary>
        /// A fold does not open the box here; it only asks the menu mediator to run its own luck
        /// box check.
        /// </summary>
        public void FoldCheckLuckBox()
        {
            SendNotification(ShowhandGameMenuMediator.CHECKLUCKBOX);
        }

        /// <summary>
        /// The flag is cleared before the effect is requested, so one completed box triggers the
        /// effect once even if this runs again.
        /// </summary>
        public void CheckLuckBox()
        {
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            if (pgs.IsluckBoxComplete)
            {
                pgs.IsluckBoxComplete = false;
                SendNotification("openluckybox", LuckyType.ToPlayEffect);
            }
        }

        /// <summary>
        /// Same effect as CheckLuckBox without testing IsluckBoxComplete; the flag is still
        /// cleared.
        /// </summary>
        public void CheckLuckBoxAndPlay()
        {
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            pgs.IsluckBoxComplete = false;
            SendNotification("openluckybox", LuckyType.ToPlayEffect);
        }

        /// <summary>
        /// Type 0 shows the crab counter using hall_userinfo[0], type 2 shows gold using the money
        /// of table display seat 0, and other types show nothing. Both animations are hidden five
        /// seconds later in every case. Each phase swallows exceptions, for example when the view
        /// was destroyed during the wait, so the coroutine always reaches its end.
        /// </summary>
        private IEnumerator DelayPlayUiAnimation(int type, int count, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            try
            {
                if (type == 0)
                {
                    var allCrabCount = PeldaVio.Comm.GameClient.hall_userinfo[0];
                    ViewComponent.ShowCrabUiAnimation(count, allCrabCount);
                }
                else if (type == 2)
                {
                    var ts = TableMessageEvent.m_gameTable.GetTableSiteByDSite(0);
                    var money = ts.getCurMoney();
                    ViewComponent.ShowGoldUiAnimation(count, money);
                }
            }
            catch (Exception)
            {
            }
            yield return new WaitForSeconds(5.0f);
            try
            {
                ViewComponent.HideCrabUiAnimation();
                ViewComponent.HideGoldUiAnimation();
            }
            catch (Exception)
            {
            }            
        }

        /// <summary>
        /// Crab-only form of DelayPlayUiAnimation: it shows after delayTime, hides five seconds
        /// later, and ignores exceptions in both steps.
        /// </summary>
        private IEnumerator DelayPlayCrabUiAnimation(int crabCount, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            try
            {
                var allCrabCount = PeldaVio.Comm.GameClient.hall_userinfo[0];
                ViewComponent.ShowCrabUiAnimation(crabCount, allCrabCount);
            }
            catch (Exception)
            {
            }
            yield return new WaitForSeconds(5.0f);
            try
            {
                ViewComponent.HideCrabUiAnimation();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the view's person info and then the luck box UI.
        /// </summary>
        public void SelfTalkClearOther()
        {
            ViewComponent.personInfo_hide();
            HideLuckBox();
        }

        public void ShowLuckBox()
        {
            Main.instance.StartCoroutine(DelayShowLuckBox());
        }

        /// <summary>
        /// The 0.2 second wait lets the luck box button and exchange panel appear after the current
        /// frame's work.
        /// </summary>
        private IEnumerator DelayShowLuckBox()
        {
            yield return new WaitForSeconds(0.2f);
            SendNotification("LuckBoxMediatorupdate button", true);
            SendNotification(LuckBoxMediator.SETDUIHUANHUAFEIACTIVE, true);
        }

        /// <summary>
        /// Turns off the luck box button, pressed box, exchange panel and exchange popup, which
        /// together undo DelayShowLuckBox.
        /// </summary>
        private void HideLuckBox()
        {
            SendNotification("LuckBoxMediatorupdate button", false);
            SendNotification(LuckBoxMediator.HIDEPRESSBOX);
            SendNotification(LuckBoxMediator.SETDUIHUANHUAFEIACTIVE, false);
            SendNotification(LuckBoxMediator.SETDUIHUAFEIPOPACTIVE, false);
        }

        public void ShowTalkInfo(int seat, string msg)
        {
            ViewComponent.ShowTalkInfo(seat, msg);
        }

        /// <summary>
        /// Marks seat as state 6, then counts seats 1 to site_count - 1 whose state is non-negative
        /// and not 6. For example, states {6, -1, 2, 6} give a count of 1. Look-card and fold are
        /// hidden when seat 0 folded or when no other seat is still counted.
        /// </summary>
        public void SetFlodState(int seat)
        {
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            pgs.SetState(seat, 6);
            var num = 0;
            var gameTable = TableMessageEvent.m_gameTable;
            for (int i = 1; i < gameTable.site_count; i++)
            {
                var state = pgs.GetState(i);
                if (state >= 0 && state != 6)
                {
                    num++;
                }
            }
            if (seat == 0 || num == 0)
            {
                SendNotification(ShowhandGameMenuMediator.HIDELOOKCARD);
                SendNotification(ShowhandGameMenuMediator.HIDEFOLD);
            }
        }

        /// <summary>
        /// Acts only for seat 0. When at least two other seats are still counted as in play, start
        /// and exit buttons appear after 1.5 seconds. The luck box is shown whether or not that
        /// happens.
        /// </summary>
        private void FoldAfterOpeator(int seat)
        {
            if (seat == 0)
            {
                var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
                var num = 0;
                var gameTable = TableMessageEvent.m_gameTable;
                for (int i = 1; i < gameTable.site_count; i++)
                {
                    var state = pgs.GetState(i);
                    if (state >= 0 && state != 6)
                    {
                        num++;
                    }
                }
                if (num >= 2)
                {
                    Main.instance.StartCoroutine(DelayShowStartGame());
                }
                ShowLuckBox();
            }
        }

        /// <summary>
        /// The 1.5 second delay lets the fold animation play before the start and exit buttons
        /// return.
        /// </summary>
        private IEnumerator DelayShowStartGame()
        {
            yield return new WaitForSeconds(1.5f);
            SendNotification(ShowhandGameMenuMediator.SHOWSTARTGAME);
            SendNotification(ShowhandGameMenuMediator.SHOWBUTTONEXIT);
        }

        /// <summary>
        /// Maps seats 0 to 4 to a bubble direction around the table; any other seat keeps
        /// MiddleBottom.
        /// </summary>
        public void SendShowTalkTip(int seat, Transform parent, string msg)
        {
            var direction = TipDirection.MiddleBottom;
            switch (seat)
            {
                case 0:
                    direction = TipDirection.MiddleBottom;
                    break;
                case 1:
                    direction = TipDirection.RightBottom;
                    break;
                case 2:
                    direction = TipDirection.RightTop;
                    break;
                case 3:
                    direction = TipDirection.LeftTop;
                    break;
                case 4:
                    direction = TipDirection.LeftBottom;
                    break;
            }
            SendNotification(BubbleMediator.SHOWTIP, new BubbleMessage { Seat = seat, Direction = direction, ParentNote = parent, Message = msg });
        }

        /// <summary>
        /// Passes a seat's saved card data to the view unchanged.
        /// </summary>
        public void RecoveryPoker(int seat, string pokerDatas)
        {
            ViewComponent.RecoveryPoker(seat, pokerDatas);
        }

        /// <summary>
        /// Restores each seat's chip display from betChipCount in the player-state proxy, for every
        /// seat from 0 to site_count - 1.
        /// </summary>
        public void RecoveryChip()
        {
            var pgs = Facade.RetrieveProxy(ShowhandPlayerGameStateProxy.NAME) as ShowhandPlayerGameStateProxy;
            var gameTable = TableMessageEvent.m_gameTable;
            for (int i = 0; i < gameTable.site_count; i++)
            {
                var playerState = pgs.GetPlayerState(i);
                ViewComponent.RecoveryChip(i, playerState.betChipCount);
            }
        }
    }
}
