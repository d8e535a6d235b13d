/*
 * Drives the card-table desk view. Other code sends named notifications, and HandleNotification
 * turns each one into a call on JinHuaBarDeskView. Events the view raises are wired in Init and
 * unwired in OnRemove; their handlers read and update the shared player-state and settlement
 * proxies, send play-action strings to the server through GameClient, or notify the menu, UI,
 * luck-box and bubble mediators. Timed steps run as coroutines on Main.instance, and they read the
 * proxies again once their wait ends. Seat 0 is treated throughout as the local player, and player
 * state 2 is the value SetFlodState writes for a fold.
 */
using PureMVC.Interfaces;
using PeldaVio.GameHall;
using System;
using System.Collections;
using PeldaVio.Comm;
using GameHall;
using UnityEngine;
using System.Collections.Generic;

namespace JinHuaBar
{
    public class JinHuaBarDeskMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME. Every notification name below is built from it, so each name is
        /// unique to this mediator, for example BET becomes "JinHuaBarDeskMediatorbet".
        /// </summary>
        public new const string NAME = "JinHuaBarDeskMediator";

        public new const string LOAD = NAME + "load";
        public new const string SHOW = NAME + "show";
        public new const string HIDE = NAME + "hide";
        /// <summary>
        /// This one is NAME plus "show start", with a space, so it is not NAME + "start"; a sender
        /// has to use this constant rather than rebuild the string.
        /// </summary>
        public const string START = NAME + "show start";
        public new const string DESTROY = NAME + "destroy";

        public const string SHOWPERSON = NAME + "showperson";
        public const string SHOWSELFPERSON = NAME + "showselfperson";
        public const string REFRESHSELFMONEY = NAME + "refreshselfmoney";
        public const string DEALCARD = NAME + "dealcard";

        public const string BET = NAME + "bet";
        public const string FLOD = NAME + "flod";
        public const string LOOKCARD = NAME + "lookcard";
        public const string BETPOT = NAME + "betpot";
        public const string GUZHUYIZHI = NAME + "guzhuyizhi";
        public const string TURNTO = NAME + "turnto";
        public const string SHOWCARD = NAME + "showcard";
        public const string SHOWBETTERCARDBTN = NAME + "showbettercardbtn";
        public const string HIDEOPEATORUI = NAME + "hideopeatorui";
        public const string BETTERCARDANIMATION = NAME + "bettercardanimation";
        public const string REFRESHTABLEMONEY = NAME + "refreshtablemoney";
        public const string BANKPOSITION = NAME + "bankposition";
        public const string STARTTIMER = NAME + "starttimer";
        public const string STOPTIMER = NAME + "stoptimer";
        public const string REFRESHTIMER = NAME + "refreshtimer";
        public const string SETTLEMENT = NAME + "settlement";
        public const string CLEAROTHERPERSON = NAME + "clearotherperson";
        public const string CONTINUEGAMEINITUI = NAME + "continuegameinitui";
        public const string PLAYCRABUIANIMATION = NAME + "playcrabuianimation";
        public const string RECEIVEINTERESTINGID = NAME + "receiveinterestingid";
        public const string SHOWCONNECTBREAK = NAME + "showconnectbreak";
        public const string HIDECONNECTBREAK = NAME + "hideconnectbreak";
        public const string SETROOMINFO = NAME + "setroominfo";
        public const string SHOWLUCKBOX = NAME + "showluckbox";
        public const string REFRESHPREBETMONEY = NAME + "refreshprebetmoney";
        public const string REFRESHPREBETPOTMONEY = NAME + "refreshprebetpotmoney";
        public const string HIDELUCKBOX = NAME + "hideluckbox";
        public const string PLAYJUBAOPEN = NAME + "playjubaopen";

        static Dictionary<string, int> km;

        /// <summary>
        /// Registers under NAME. The view is not created here; Init creates it.
        /// </summary>
        public JinHuaBarDeskMediator() : base(NAME)
        {

        }

        public override void OnRegister()
        {
            base.OnRegister();

        }

        public override void OnRemove()
        {
            ViewComponent.loadFinish -= LoadFinish;
            ViewComponent.SendBetterCardToServer -= SendBetterCardToServer;
            ViewComponent.StartNextPart -= StartNextPart;
            ViewComponent.SendShowtalkTip -= SendShowTalkTip;
            ViewComponent.SetFlodState -= SetFlodState;
            ViewComponent.PlayBetSound -= PlayBetSound;
            ViewComponent.PlayEffectSound -= PlayEffectSound;
            ViewComponent.HideAutoCall -= HideAutoCall;
            ViewComponent.PlayInteresting -= PlayInterestingSound;
            ViewComponent.ShowInterestingContent -= ShowInterestingText;
            ViewComponent.FoldAfterOpeator -= FoldAfterOpeator;
            ViewComponent.TimeOutFold -= TimeOutFoldOpeator;
            ViewComponent.DealerEndToServer -= DealerEndToServer;
            ViewComponent.CheckLuckBox -= FoldCheckLuckBox;
            ViewComponent.BetterEndToServer -= BetterEndToServer;
            ViewComponent.SetHeadIcon -= SetHeadIcon;
            ViewComponent.ShowPersonComplete -= ShowPersonCompleteCallBack;
            ViewComponent.PlayCardShapeEffect -= PlayCardShapeEffect;
            ViewComponent.PlayYouWinEffect -= PlayYouWinEffect;
            ViewComponent.PlayJuBaoPenCallBack -= PlayJuBaoPenEffect;
            ViewComponent.BackChipStart -= BackChipStart;
            ViewComponent.HideQuickOpeator -= HideQuickOpeator;
            ViewComponent.LeftButtonLock -= ToggleLeftBtnLock;
            ViewComponent.PlayShowCard -= PlayShowCard;
            base.OnRemove();
        }

        public override void Init()
        {
            // Builds the view from the JinHuaBarDesk UI asset. Its events are hooked up before
            // Show() so that anything the view raises while showing reaches a handler.
            this.ViewComponent = new JinHuaBarDeskView(AssetsManager.Instance.GetUIAsset(UILib.JinHuaBarDesk));
            // This list of handlers has to stay in step with the removals in OnRemove. A handler
            // added here but not removed there keeps this mediator attached to the view's event.
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.SendBetterCardToServer += SendBetterCardToServer;
            ViewComponent.StartNextPart += StartNextPart;
            ViewComponent.SendShowtalkTip += SendShowTalkTip;
            ViewComponent.SetFlodState += SetFlodState;
            ViewComponent.PlayBetSound += PlayBetSound;
            ViewComponent.PlayEffectSound += PlayEffectSound;
            ViewComponent.HideAutoCall += HideAutoCall;
            ViewComponent.PlayInteresting += PlayInterestingSound;
            ViewComponent.ShowInterestingContent += ShowInterestingText;
            ViewComponent.TimeOutFold += TimeOutFoldOpeator;
            ViewComponent.FoldAfterOpeator += FoldAfterOpeator;
            ViewComponent.DealerEndToServer += DealerEndToServer;
            ViewComponent.CheckLuckBox += FoldCheckLuckBox;
            ViewComponent.BetterEndToServer += BetterEndToServer;
            ViewComponent.SetHeadIcon += SetHeadIcon;
            ViewComponent.ShowPersonComplete += ShowPersonCompleteCallBack;
            ViewComponent.PlayCardShapeEffect += PlayCardShapeEffect;
            ViewComponent.PlayYouWinEffect += PlayYouWinEffect;
            ViewComponent.PlayJuBaoPenCallBack += PlayJuBaoPenEffect;
            ViewComponent.BackChipStart += BackChipStart;
            ViewComponent.HideQuickOpeator += HideQuickOpeator;
            ViewComponent.LeftButtonLock += ToggleLeftBtnLock;
            ViewComponent.PlayShowCard += PlayShowCard;
            this.ViewComponent.Show();
            base.Init();
        }

        /// <summary>
        /// Re-types the base m_viewComponent as JinHuaBarDeskView with a direct cast. It returns
        /// null after DESTROY assigns null, and HandleNotification checks for that on LOAD.
        /// </summary>
        public new JinHuaBarDeskView ViewComponent
        {
            set
            {
                this.m_viewComponent = value;
            }
            get
            {
                return (JinHuaBarDeskView)this.m_viewComponent;
            }
        }

        /// <summary>
        /// A fresh list is built on each call. A name only has an effect if it is listed here and
        /// also has a case in HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            IList<string> s = new List<string>();

            s.Add(SHOW);
            s.Add(LOAD);

            s.Add(START);
            s.Add(DESTROY);

            s.Add(SHOWPERSON);
            s.Add(SHOWSELFPERSON);
            s.Add(REFRESHSELFMONEY);
            s.Add(BET);
            s.Add(TURNTO);
            s.Add(FLOD);
            s.Add(DEALCARD);
            s.Add(SETTLEMENT);
            s.Add(LOOKCARD);
            s.Add(BETPOT);
            s.Add(GUZHUYIZHI);
            s.Add(SHOWCARD);
            s.Add(HIDEOPEATORUI);
            s.Add(SHOWBETTERCARDBTN);
            s.Add(BETTERCARDANIMATION);
            s.Add(REFRESHTABLEMONEY);
            s.Add(BANKPOSITION);
            s.Add(STARTTIMER);
            s.Add(STOPTIMER);
            s.Add(REFRESHTIMER);
            s.Add(CLEAROTHERPERSON);
            s.Add(CONTINUEGAMEINITUI);
            s.Add(PLAYCRABUIANIMATION);
            s.Add(RECEIVEINTERESTINGID);
            s.Add(SHOWCONNECTBREAK);
            s.Add(HIDECONNECTBREAK);
            s.Add(SETROOMINFO);
            s.Add(SHOWLUCKBOX);
            s.Add(REFRESHPREBETMONEY);
            s.Add(REFRESHPREBETPOTMONEY);
            s.Add(HIDELUCKBOX);
            s.Add(PLAYJUBAOPEN);
            return s;
        }

        public override void HandleNotification(INotification notification)
        {
            // While the base waiting flag is set, no switch case runs and every notification is
            // passed to Enqueue. A LOAD that arrives with no view also creates the view first, so
            // a LOAD after DESTROY rebuilds the desk before it is queued.
            if (this.waiting)//如果等待着
            {
                if (notification.Name.Equals(LOAD) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification); //继续等待
                return;
            }

            switch (notification.Name)
            {
                case JinHuaBarDeskMediator.LOAD:
                    // The view already exists at this point, because Init calls Show() itself.
                    // This calls the view's Show with false.
                    ViewComponent.Show(false);
                    break;
                case JinHuaBarDeskMediator.SHOW:
                    ViewComponent.ShowUI();
                    break;
                case JinHuaBarDeskMediator.HIDE:
                    ViewComponent.Hide();
                    break;
                case JinHuaBarDeskMediator.DESTROY:
                    // CancleData runs before Destroy, and the reference is cleared last. A later
                    // LOAD in the waiting state then sees null and calls Init again.
                    ViewComponent.CancleData();
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
                case JinHuaBarDeskMediator.SHOWPERSON:
                    ViewComponent.InitPerson();
                    break;
                case JinHuaBarDeskMediator.SHOWSELFPERSON:
                    ViewComponent.ShowSelfPerson();
                    break;
                case JinHuaBarDeskMediator.REFRESHSELFMONEY:
                    // The body's string form is split on commas, and only the first two parts are
                    // used. For example, "1200,300" calls RefreshInitMoney(1200, 300). A body with
                    // fewer than two parts, or with non-numeric parts, throws here.
                    string[] datas = notification.Body.ToString().Split(',');
                    ViewComponent.RefreshInitMoney(Convert.ToInt32(datas[0]), Convert.ToInt32(datas[1]));
                    break;
                case JinHuaBarDeskMediator.BET://下注
                    // The body must be an int[] of at least two elements. Any other type makes the
                    // as-cast null, and indexing it then throws.
                    int[] datass = notification.Body as int[];
                    ViewComponent.Bet(datass[0], datass[1], true);
                    break;
                case JinHuaBarDeskMediator.FLOD:
                    JinHuaBarPlayerGameStateProxy psg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;

                    int seat = Convert.ToInt32(notification.Body);
                    // Only the local seat takes its flag from the proxy's IsSelfFold. Every other
                    // seat always passes true.
                    if (seat == 0)
                    {
                        ViewComponent.Flod(seat, psg.IsSelfFold);
                    }
                    else
                    {
                        ViewComponent.Flod(seat, true);
                    }
                    break;
                case JinHuaBarDeskMediator.LOOKCARD:
                    LookCard(notification.Body as int[]);
                    break;
                case JinHuaBarDeskMediator.BETPOT:
                    int[] pi = notification.Body as int[];
                    ViewComponent.BetPot(pi[0], pi[1]);
                    break;
                case JinHuaBarDeskMediator.DEALCARD:
                    ViewComponent.DealCard(notification.Body as int[]);
                    break;
                case JinHuaBarDeskMediator.TURNTO:
                    int p = Convert.ToInt32(notification.Body);
                    ViewComponent.TurnTo(p);
                    break;
                case JinHuaBarDeskMediator.GUZHUYIZHI:
                    // GUZHUYIZHI and BETTERCARDANIMATION both send true through ToggleLeftBtnLock
                    // before their animation starts. BetterEndToServer later sends false.
                    ToggleLeftBtnLock(true);
                    GuZhuYiZhi(notification.Body as int[]);
                    break;
                case JinHuaBarDeskMediator.SHOWCARD:
                    ShowCard();
                    break;
                case JinHuaBarDeskMediator.SHOWBETTERCARDBTN:
                    ShowBetterCardButton();
                    break;
                case JinHuaBarDeskMediator.HIDEOPEATORUI:
                    HideOpeatorUi();
                    break;
                case JinHuaBarDeskMediator.BETTERCARDANIMATION:
                    ToggleLeftBtnLock(true);
                    ViewComponent.BetterCardAnimation(notification.Body as int[]);
                    break;
                case JinHuaBarDeskMediator.REFRESHTABLEMONEY:
                    JinHuaBarPlayerGameStateProxy pg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
                    ViewComponent.RefreshTableMoneyUI(pg);
                    break;
                case JinHuaBarDeskMediator.BANKPOSITION:
                    int dezhuseat = Convert.ToInt32(notification.Body);
                    ViewComponent.SetBankPosition(dezhuseat);
                    break;
                case JinHuaBarDeskMediator.STARTTIMER:
                    int[] timer = notification.Body as int[];
                    int talkseat = timer[0];
                    int seatTime = timer[1];
                    ViewComponent.StartTimer(talkseat, seatTime);
                    break;
                case JinHuaBarDeskMediator.STOPTIMER:
                    ViewComponent.StopTimer();
                    break;
                case JinHuaBarDeskMediator.REFRESHTIMER:
                    int times = Convert.ToInt32(notification.Body);
                    ViewComponent.RefreshTimer(times);
                    break;
                case JinHuaBarDeskMediator.SETTLEMENT:
                    Settlement();
                    break;
                case JinHuaBarDeskMediator.CLEAROTHERPERSON:
                    ViewComponent.ClearOtherPerson();
                    break;
                case JinHuaBarDeskMediator.CONTINUEGAMEINITUI:
                    ViewComponent.ContinueGameInitUi();
                    break;
                case JinHuaBarDeskMediator.PLAYCRABUIANIMATION:
                    int[] crabparam = notification.Body as int[];
                    // The body is [type, count], and the animation starts 2.5 seconds later.
                    // Main.instance owns the coroutine because this mediator is not a
                    // MonoBehaviour.
                    Main.instance.StartCoroutine(DelayPlayUiAnimation(crabparam[0], crabparam[1], 2.5f));
                    break;
                case JinHuaBarDeskMediator.RECEIVEINTERESTINGID:
                    SoundInfo sound = notification.Body as SoundInfo;
                    // The body must be a SoundInfo. PlayInteresting then splits its soundId into
                    // the parts the view needs.
                    PlayInteresting(sound.seat, sound.soundId);
                    break;
                case JinHuaBarDeskMediator.SHOWCONNECTBREAK:
                    ViewComponent.ShowConnectBreak(Convert.ToInt32(notification.Body));
                    break;
                case JinHuaBarDeskMediator.HIDECONNECTBREAK:
                    ViewComponent.HideConnectBreak(Convert.ToInt32(notification.Body));
                    break;
                case JinHuaBarDeskMediator.SETROOMINFO:
                    ViewComponent.SetRoomInfo(notification.Body as GameRoom);
                    break;
                case JinHuaBarDeskMediator.SHOWLUCKBOX:
                    ShowLuckBox();
                    break;
                case JinHuaBarDeskMediator.REFRESHPREBETMONEY:
                    int[] pbm = notification.Body as int[];
                    ViewComponent.RefreshBetUi(pbm[0], pbm[1]);
                    break;
                case JinHuaBarDeskMediator.REFRESHPREBETPOTMONEY:
                    ShowBetPotUi();
                    break;
                case JinHuaBarDeskMediator.HIDELUCKBOX:
                    HideLuckBox();
                    break;
                case JinHuaBarDeskMediator.PLAYJUBAOPEN:
                    // The body is converted to the count passed to DelayPlayJuBaoPen, which waits
                    // 1 second before it sends anything.
                    Main.instance.StartCoroutine(DelayPlayJuBaoPen(Convert.ToInt32(notification.Body), 1.0f));
                    break;
            }
        }

        /// <summary>
        /// 切换左侧主菜单
        /// </summary>
        /// <param name="state"></param>
        private void ToggleLeftBtnLock(bool state)
        {
            // The flag is forwarded unchanged as the body of ENABLELEFTBUTTON, with "enable" as
            // the notification type. The menu mediator decides what true and false mean.
            SendNotification(JinHuaBarGameMenuMediator.ENABLELEFTBUTTON, state, "enable");
        }

       

        public void StartTimer()
        {
            ViewComponent.StartTimer(0, 15);
        }

        private void HideQuickOpeator()
        {
            SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
        }
        private void ShowBetPotUi()
        {
            // Walks every seat from 0 to site_count - 1. It skips seats with no PlayerState and
            // shows each remaining seat's betChipCount on its bet-pot UI.
            JinHuaBarPlayerGameStateProxy pg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            GameTable table = TableMessageEvent.m_gameTable;
            for (int i = 0; i < table.site_count; i++)
            {
                PlayerState ps = pg.GetPlayerState(i);
                if (ps != null)
                {
                    ViewComponent.RefreshBetPotUi(i, ps.betChipCount);
                }
            }
        }

        private System.Collections.IEnumerator DelayPlayJuBaoPen(int count, float delayTime)
        {
            // After the wait, the crab effect is requested through AlertMediator. The crab UI
            // animation is scheduled a further 1 second later, but the progress update is sent
            // straight away without waiting for that animation.
            yield return new WaitForSeconds(delayTime);
            SendNotification(AlertMediator.PLAYGETCRABEFFECT, new Award(count, AwardKinds.crab, false));
            Main.instance.StartCoroutine(DelayPlayCrabUiAnimation(count, 1.0f));
            //更新话费进度条
            SendNotification(LuckBoxMediator.UPDATEHUAFEIPROGRESS);
        }

        private void ShowPersonCompleteCallBack()
        {
            // Runs when the view reports that persons are shown, and asks the server side for the
            // continued table state.
            PeldaVio.GameHall.GameClient.start_get_continueTable();
        }

        /// <summary>
        /// 检查玩家列表是否有只有庄家
        /// </summary>
        /// <returns></returns>
        public bool CheckEmptyTable()
        {
            // Pure delegation; the view decides what counts as an empty table.
            bool isEmpty = ViewComponent.IsEmptyTable();
            return isEmpty;
        }
        /// <summary>
        /// 见到头像根据性别设置头像
        /// </summary>
        /// <param name="personUi"></param>
        /// <param name="sex"></param>
        private void SetHeadIcon(PersonUI personUi, int sex)
        {
            // Builds the candidate list from the head-portrait config, with carriage returns
            // stripped from each name. When sex is 1, only names whose last character is '0' are
            // kept; for any other sex, only names ending in '1' are kept. For example, "head_20"
            // passes for sex 1 and "head_21" for sex 2.
            HeadPortraitProxy headPortraitProxy = Facade.RetrieveProxy(HeadPortraitProxy.NAME) as HeadPortraitProxy;
            List<string> configs = headPortraitProxy.GetConfig();
            List<string> extractHeadAsset = new List<string>();
            for (int i = 0; i < configs.Count; i++)
            {
                string name = configs[i];
                name = name.Replace("\r", string.Empty);
                int li = 0;
                if (sex == 1)
                {
                    li = name.LastIndexOf("0");
                }
                else
                {
                    li = name.LastIndexOf("1");
                }

                // LastIndexOf equals Length - 1 exactly when the searched digit is the final
                // character. A name that only contains the digit earlier on, such as "h0x", does
                // not pass.
                if (li == name.Length - 1)
                {
                    extractHeadAsset.Add(name);
                }
            }
            // Random.Range with int arguments excludes the upper bound, so every candidate is
            // equally likely. When nothing matched, HeadIcon is left unchanged.
            if (extractHeadAsset.Count > 0)
            {
                int ran = UnityEngine.Random.Range(0, extractHeadAsset.Count);
                personUi.HeadIcon = extractHeadAsset[ran];
            }
        }

        private void PlayInteresting(int seat, string id)
        {
            // The id is cut into two parts: all but its last four characters, and its last two
            // characters. The two characters between them are dropped. For example, "ab1234"
            // yields seatId "ab" and docId "34". An id shorter than four characters makes
            // Substring throw.
            int len = id.Length;
            string seatId = id.Substring(0, len - 4);
            string docId = id.Substring(len - 2);
            ViewComponent.PlayPersonInteresting(seat, seatId, docId);

        }

        private void PlayInterestingSound(int seat, string id)
        {
            // The id is parsed as an unsigned number for the sound lookup, so a non-numeric id
            // throws before anything is sent.
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
            if (seat == 0)
            {
                // Only the local seat reports its sound to the server, prefixed with "F". This
                // keeps other seats' sounds, which arrive through RECEIVEINTERESTINGID, from being
                // sent back.
                PeldaVio.GameHall.GameClient.sendPlayAction("F" + id);
            }
        }


        /// <summary>
        /// 显示机灵鬼文字显示
        /// </summary>
        /// <param name="seat"></param>
        /// <param name="soundContentId"></param>
        private void ShowInterestingText(int seat, string soundContentId)
        {
            InterestingProxy diyproxy = Facade.RetrieveProxy(InterestingProxy.NAME) as InterestingProxy;
            // Looks up the display text for the content id in InterestingProxy and shows it in the
            // seat's talk bubble.
            string talkTip = diyproxy.GetInterestringText(soundContentId);
            ShowTalkInfo(seat, talkTip);
        }

        /// <summary>
        /// 完结操作UI
        /// </summary>
        private void HideOpeatorUi()
        {
            ViewComponent.HideBetterCardButton();
        }

        //关闭自动下注统一入口
        private void HideAutoCall()
        {
            // Both ShowCard and Settlement route through here, so the auto-bet is turned off the
            // same way in both paths.
            JinHuaBarGameMenuMediator gameMenuMediator = Facade.RetrieveMediator(JinHuaBarGameMenuMediator.NAME) as JinHuaBarGameMenuMediator;
            gameMenuMediator.HideAutoBet();
        }
        /// <summary>
        /// 看牌
        /// </summary>
        /// <param name="datas">
        /// 0，座位 
        /// 1-12牌值 
        /// 13，牌型值
        /// </param>
        public void LookCard(int[] datas)
        {
            // For the local seat in state 2, the cards are shown with ShowSelfTransparentPoker and
            // no follow-up is scheduled. Otherwise the normal look animation runs and the menu is
            // updated 1 second later. Other seats always get the normal LookCard.
            int seat = datas[0];
            if (seat == 0)
            {
                JinHuaBarPlayerGameStateProxy psg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
                int state = psg.GetState(0);
                if (state == 2)
                {
                    ViewComponent.ShowSelfTransparentPoker(datas);
                }
                else
                {
                    ViewComponent.LookCard(datas);
                    Main.instance.StartCoroutine(DelaySetLookCardComplete());
                }
            }
            else
            {
                ViewComponent.LookCard(datas);
            }
        }

        private System.Collections.IEnumerator DelaySetLookCardComplete()
        {
            // State is read again after the wait, because the local player may fold during that
            // second. SETLOOKCARDCOMPLETE is always sent, but SHOWFOLD only if the seat is not in
            // state 2 by then.
            yield return new WaitForSeconds(1.0f);

            JinHuaBarPlayerGameStateProxy psg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            int state = psg.GetState(0);
            SendNotification(JinHuaBarGameMenuMediator.SETLOOKCARDCOMPLETE);
            if (state != 2)
            {
                SendNotification(JinHuaBarGameMenuMediator.SHOWFOLD);
            }
        }

        /// <summary>
        /// 客户端命令总结算
        /// </summary>
        public void ShowCard()
        {
            // The auto-bet is hidden before the view clears the shown cards, so it cannot act
            // during the card reveal.
            HideAutoCall();
            ViewComponent.HideAllMingPai();
        }

        /// <summary>
        /// 开始总结算
        /// </summary>
        public void Settlement()
        {
            // The order matters here: the timer is stopped, auto-bet is turned off, and TurnTo(-1)
            // is passed so no seat holds the turn. Only then does the view start settlement.
            ViewComponent.StopTimer();
            HideAutoCall();
            ViewComponent.TurnTo(-1);
            ViewComponent.StartSettlement();
        }

        /// <summary>
        /// 收到总结算
        /// </summary>
        public void PlayShowCard()
        {
            JinHuaBarPlayerGameStateProxy psg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            JinHuaBarSettlementOfAccountsProxy bsg = Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            // Each settled hand is drawn either solid or transparent. When EndState is 0, a hand
            // is solid only if that seat's Fens entry is positive. For any other EndState, a hand
            // is transparent only if the seat's player state is 2. Fens must have an entry for
            // every seat that appears in the card shapes.
            List<CardShape> cardshapes = bsg.GetCardShapes;
            for (int i = 0; i < cardshapes.Count; i++)
            {

                if ((int)bsg.EndState == 0)
                {
                    if (bsg.Fens[cardshapes[i].seat] > 0)
                    {
                        ViewComponent.ShowCard(cardshapes[i].seat, cardshapes[i].cardValues);
                    }
                    else
                    {
                        ViewComponent.ShowCardTransparent(cardshapes[i].seat, cardshapes[i].cardValues);
                    }
                }
                else
                {
                    int seat = cardshapes[i].seat;
                    int state = psg.GetState(seat);
                    if (state == 2)
                    {
                        ViewComponent.ShowCardTransparent(cardshapes[i].seat, cardshapes[i].cardValues);
                    }
                    else
                    {
                        ViewComponent.ShowCard(cardshapes[i].seat, cardshapes[i].cardValues);
                    }
                }
            }
            PlaySettlement();
        }

        public void PlaySettlement()
        {
            JinHuaBarSettlementOfAccountsProxy bsg = Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            // The jackpot card count is handed to the view and then reset to 0. A second
            // PlaySettlement before new settlement data arrives passes 0 instead of repeating the
            // jackpot.
            ViewComponent.ShowCardShape(bsg.GetCardShapes, bsg.Fens, bsg.JuBaoPenCardCount);
            bsg.JuBaoPenCardCount = 0;
        }

        private void BackChipStart()
        {
            SendNotification(JinHuaBarGameUiMediator.HIDEBOTTOMPOOL);
        }

        private void PlayYouWinEffect()
        {
            SendNotification(JinHuaBarGameUiMediator.SHOWYOUWINEFFECT);
        }

        private void PlayCardShapeEffect(int cardShapeValue)
        {
            // The effect notification is always sent. Only shape values 3, 4 and 5 also play the
            // table animation; every other value sends the effect alone.
            SendNotification(JinHuaBarGameUiMediator.CARDSHAPEEFFECT, cardShapeValue);
            switch (cardShapeValue)
            {
                case 3:
                case 4:
                case 5:
                    PlayTableAnimation();
                    break;
            }
        }

        public void PlayTableAnimation()
        {
            ViewComponent.PlayGameTableAnimation();
        }

        private void PlayJuBaoPenEffect(int carbCount)
        {
            PlayJuBaoPen(carbCount);
        }

        private void PlayJuBaoPen(int count)
        {
            // Used when the view raises PlayJuBaoPenCallBack. The PLAYJUBAOPEN notification
            // reaches the same 1 second coroutine directly.
            Main.instance.StartCoroutine(DelayPlayJuBaoPen(count, 1.0f));
        }

        /// <summary>
        /// 开始下一句
        /// </summary>
        private void StartNextPart()
        {
            // Winners are the seats with a positive Fens entry, and the bottom pool is split
            // between them with integer division. For example, a pool of 1000 and 3 winners shows
            // 333 at each winner. When no seat has a positive entry, the division by zero throws,
            // and the money refresh and delayed step that follow are skipped.
            ViewComponent.HideAllCardShape();
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            JinHuaBarSettlementOfAccountsProxy bsg = Facade.RetrieveProxy(JinHuaBarSettlementOfAccountsProxy.NAME) as JinHuaBarSettlementOfAccountsProxy;
            List<int> winSeat = new List<int>();
            for (int i = 0; i < bsg.Fens.Length; i++)
            {
                if (bsg.Fens[i] > 0)
                {
                    winSeat.Add(i);
                }
            }
            //获取底池金额
            int botPool = pgs.BottomPool;
            //计算赢者的获胜图片
            int money = botPool / winSeat.Count;
            for (int i = 0; i < winSeat.Count; i++)
            {
                ViewComponent.ShowAwardTip(winSeat[i], money);
            }
            ViewComponent.RefreshSelfMoney();
            Main.instance.StartCoroutine(DelayStartNextPart());
        }

        private System.Collections.IEnumerator DelayStartNextPart()
        {
            // After 2 seconds the settlement flag is set on the proxy before the luck box is
            // checked, so the check sees the settled state.
            yield return new WaitForSeconds(2.0f);
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            pgs.IsSettlementOfAccount = true;
            CheckLuckBox();
        }

        public void FoldCheckLuckBox()
        {
            // Only forwards to the menu mediator. Unlike CheckLuckBox, it reads no proxy flag
            // here.
            SendNotification(JinHuaBarGameMenuMediator.CHECKLUCKBOX);
        }

        private System.Collections.IEnumerator DelayCheckLuckBox(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            CheckLuckBox();
        }

        /// <summary>
        /// 检查是否可以开宝箱
        /// </summary>
        public void CheckLuckBox()
        {
            // IsluckBoxComplete is cleared before the open notification is sent, so each
            // completion opens the box once even if several paths call this.
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            if (pgs.IsluckBoxComplete)
            {
                pgs.IsluckBoxComplete = false;
                SendNotification("openluckybox", LuckyType.ToPlayEffect);
            }
        }

        /// <summary>
        /// Same notification as CheckLuckBox, but sent without checking the flag; the flag is still
        /// cleared.
        /// </summary>
        public void CheckLuckBoxAndPlay()
        {
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            pgs.IsluckBoxComplete = false;
            SendNotification("openluckybox", LuckyType.ToPlayEffect);
        }


        /// <summary>
        /// 播放UI动画
        /// </summary>
        /// <returns></returns>
            private System.Collections.IEnumerator DelayPlayUiAnimation(int type, int count, float delayTime)
            {
                // C# does not allow yield return inside a try block that has a catch clause, so
                // each wait sits between the try blocks. Exceptions are discarded, so if the view
                // has been destroyed during a wait, nothing shows and the coroutine still
                // finishes.
                yield return new WaitForSeconds(delayTime);
                try
                {
                    // Type 0 shows the crab animation with the first hall_userinfo entry as the
                    // total. Type 2 shows the gold animation with seat 0's current money. Any
                    // other type shows nothing, but both hides still run after 5 seconds.
                    if (type == 0)//螃蟹
                    {
                          int allCrabCount = PeldaVio.Comm.GameClient.hall_userinfo[0];
                          ViewComponent.ShowCrabUiAnimation(count, allCrabCount);
                      }
                      else if (type == 2)//金币
                      {
                          TableSite ts = TableMessageEvent.m_gameTable.GetTableSiteByDSite(0);
                          int money = ts.getCurMoney();
                          ViewComponent.ShowGoldUiAnimation(count, money);
                      }
                  }
                  catch (System.Exception)
                  {
                  }
      
                  yield return new WaitForSeconds(5.0f);
                  try
                  {
                      ViewComponent.HideCrabUiAnimation();
                      ViewComponent.HideGoldUiAnimation();
                  }
                  catch (System.Exception)
                  {
                  }
              }

              /// <summary>
              /// 播放螃蟹UI动效
              /// </summary>
              /// <param name="crabCount"></param>
              /// <param name="delayTime"></param>
              /// <returns></returns>
              private System.Collections.IEnumerator DelayPlayCrabUiAnimation(int crabCount, float delayTime)
              {
                  // The crab-only form of the animation above: it waits, shows the crab UI with
                  // the same hall total, then hides it 5 seconds later, and ignores any exception
                  // in either step.
                  yield return new WaitForSeconds(delayTime);
                  try
                  {
                      int allCrabCount = PeldaVio.Comm.GameClient.hall_userinfo[0];
                      ViewComponent.ShowCrabUiAnimation(crabCount, allCrabCount);
                  }
                  catch (System.Exception)
                  {
                  }
      
                  yield return new WaitForSeconds(5.0f);
                  try
                  {
                      ViewComponent.HideCrabUiAnimation();
                  }
                  catch (System.Exception)
                  {
                  }
        }





        public void GuZhuYiZhi(int[] datas)
        {
            ViewComponent.GuZhuYiZhiAnimation(datas);
        }

        public void PlayBetSound(int seat, int number, Sex sex)
        {
            // State 0 speaks as Bet on the first talk of the round and as Call otherwise; when
            // UserTalkData is null it also counts as Call. State 1 speaks as Rise, and every other
            // state keeps the Bet default.
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            int state = pgs.GetState(seat);
            JinHuaBarSoundPlay.PersonAction action = JinHuaBarSoundPlay.PersonAction.Bet;
            if (state == 0)
            {
                if (pgs.UserTalkData != null && pgs.UserTalkData.IsFirstTalk)
                {
                    action = JinHuaBarSoundPlay.PersonAction.Bet;
                }
                else
                {
                    action = JinHuaBarSoundPlay.PersonAction.Call;
                }
            }
            else if (state == 1)
            {
                action = JinHuaBarSoundPlay.PersonAction.Rise;
            }
            JinHuaBarSoundPlay.PlayPersonSound(number, sex, action);
        }

        public void PlayEffectSound(string number)
        {
            JinHuaBarSoundPlay.PlayEffectSound(number);
        }


        /// <summary>
        /// 显示比牌按钮
        /// </summary>
        private void ShowBetterCardButton()
        {
            // Candidates are the other seats, from 1 to site_count - 1, whose state is not
            // negative and not 2. With exactly one candidate, the comparison is sent at once with
            // no button. With none, nothing is shown.
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            GameTable table = TableMessageEvent.m_gameTable;
            //检查当前有几个比牌者
            List<int> betterSeat = new List<int>();
            for (int i = 1; i < table.site_count; i++)
            {
                int btnState = pgs.GetState(i);
                if (btnState >= 0 && btnState != 2)
                {
                    betterSeat.Add(i);
                }
            }

            if (betterSeat.Count == 1)//只剩一家
            {
                SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
                SendBetterCardToServer(betterSeat[0]);
            }
            else
            {
                for (int i = 0; i < betterSeat.Count; i++)
                {
                    ViewComponent.ShowBetterCardButton(betterSeat[i]);
                }
            }
        }

        /// <summary>
        /// 隐藏比牌按钮
        /// </summary>
        public void HideBetterCardButton()
        {
            ViewComponent.HideBetterCardButton();
        }

        /// <summary>
        /// 发送点击比牌座位到服务器
        /// </summary>
        /// <param name="seat"></param>
        private void SendBetterCardToServer(int seat)
        {
            // The luck box appears 0.2 seconds later, while the lock, the button hiding and the
            // send happen at once. The seat number is appended to the "K5" action, so seat 3 sends
            // "K53".
            ShowLuckBox();
            ToggleLeftBtnLock(true);
            SendNotification(JinHuaBarGameMenuMediator.HIDEOPEATORBUTTON);
            PeldaVio.GameHall.GameClient.sendPlayAction("K5" + seat);
        }

        private void BetterEndToServer()
        {
            // Sends false through ToggleLeftBtnLock, undoing the true sent when the comparison
            // started, and then reports the end of the comparison with "G2".
            ToggleLeftBtnLock(false);
            PeldaVio.GameHall.GameClient.sendPlayAction("G2");
        }

        private void DealerEndToServer()
        {
            // Reports the end of dealing with "G1" and then brings the quick-operation buttons
            // back.
            PeldaVio.GameHall.GameClient.sendPlayAction("G1");
            SendNotification(JinHuaBarGameMenuMediator.SHOWQUICKOPEATOR);
        }

        public void SelfTalkClearOther()
        {
            // Hides person info on the view and then the luck-box controls, using the same
            // notifications as HideLuckBox.
            ViewComponent.personInfo_hide();
            HideLuckBox();
        }

        public void ShowLuckBox()
        {
            Main.instance.StartCoroutine(DelayShowLuckBox());
        }

        /// <summary>
        /// Showing is delayed by 0.2 seconds while HideLuckBox acts at once. A hide that runs
        /// within 0.2 seconds after a show is therefore overwritten by the pending show.
        /// </summary>
        private System.Collections.IEnumerator DelayShowLuckBox()
        {
            yield return new WaitForSeconds(0.2f);
            // This name is a literal string rather than a LuckBoxMediator constant, so it must
            // match the receiver's registered name exactly, including the space.
            SendNotification("LuckBoxMediatorupdate button", true);
            SendNotification(LuckBoxMediator.SETDUIHUANHUAFEIACTIVE, true);
        }

        public void HideLuckBox()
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
        /// 设置弃牌状态
        /// </summary>
        /// <param name="seat"></param>
        public void SetFlodState(int seat)
        {
            JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            // The fold is written before the count, so a folding opponent is not counted. The
            // count covers seats 1 and up only, skipping negative states and state 2.
            pgs.SetState(seat, 2);
            //统计还在游戏里的玩家
            int stateGoOnNum = 0;
            GameTable table = TableMessageEvent.m_gameTable;
            for (int i = 1; i < table.site_count; i++)
            {
                int state = pgs.GetState(i);
                if (state >= 0 && state != 2)
                {
                    stateGoOnNum++;
                }
            }
            // Only a local fold with more than one opponent still in play schedules the luck-box
            // check, 2 seconds later.
            if (seat == 0 && stateGoOnNum > 1)
            {
                Main.instance.StartCoroutine(DelayCheckLuckBox(2.0f));
            }
        }

        /// <summary>
        /// 超时弃牌
        /// </summary>
        private void TimeOutFoldOpeator()
        {
            // The quick-operation buttons are hidden and the luck box shown at once. The start and
            // exit buttons appear 1.5 seconds later.
            SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
            ShowLuckBox();
            Main.instance.StartCoroutine(DelayShowStartAndExit());
        }

        /// <summary>
        /// 弃牌操作
        /// </summary>
        /// <param name="seat"></param>
        private void FoldAfterOpeator(int seat)
        {
            // Folds by other seats are ignored. For the local seat, the start-game button is
            // scheduled only when at least two opponents are still active; the menu updates happen
            // in either case.
            if (seat == 0)
            {
                JinHuaBarPlayerGameStateProxy pgs = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
                int stateGoOnNum = 0;
                GameTable table = TableMessageEvent.m_gameTable;
                for (int i = 1; i < table.site_count; i++)
                {
                    int state = pgs.GetState(i);
                    if (state >= 0 && state != 2)
                    {
                        stateGoOnNum++;
                    }
                }
                if (stateGoOnNum >= 2)
                {
                    Main.instance.StartCoroutine(DelayShowStartGame());
                }
                SendNotification(JinHuaBarGameMenuMediator.HIDEQUICKOPEATOR);
                SendNotification(JinHuaBarGameMenuMediator.SETLOOKCARDCOMPLETE);
            }
        }

        /// <summary>
        /// 等待超级弃牌延时上浮
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator DelayShowStartAndExit()
        {
            yield return new WaitForSeconds(1.5f);
            SendNotification(JinHuaBarGameMenuMediator.SHOWSTARTGAME);
            SendNotification(JinHuaBarGameMenuMediator.SHOWBUTTONEXIT);
        }

        private System.Collections.IEnumerator DelayShowStartGame()
        {
            yield return new WaitForSeconds(1.5f);
            SendNotification(JinHuaBarGameMenuMediator.SHOWSTARTGAME);
        }

        public void SendShowTalkTip(int seat, Transform parent, string msg)
        {
            // Seats 0 to 4 each map to a fixed bubble corner. Any other seat keeps MiddleBottom.
            TipDirection dir = TipDirection.MiddleBottom;
            switch (seat)
            {
                case 0:
                    dir = TipDirection.MiddleBottom;
                    break;
                case 1:
                    dir = TipDirection.RightBottom;
                    break;
                case 2:
                    dir = TipDirection.RightTop;
                    break;
                case 3:
                    dir = TipDirection.LeftTop;
                    break;
                case 4:
                    dir = TipDirection.LeftBottom;
                    break;
            }
            // The bubble is anchored to the given parent transform, so the caller decides which
            // node it floats over.
            SendNotification(BubbleMediator.SHOWTIP, new BubbleMessage() { Seat = seat, Direction = dir, ParentNote = parent, Message = msg });
        }

        public void SetSelfMingPai()
        {
            // Delegates to the view for the local player's open-card display.
            ViewComponent.SetMingPai();
        }

        public void RecoveryPoker(int seat, int state, int[] pokerDatas = null)
        {
            // pokerDatas defaults to null, so callers that have no card values can restore a seat
            // from its state alone.
            ViewComponent.RecoveryPoker(seat, state, pokerDatas);
        }
        public void RecoveryChip()
        {
            // Uses the same seat walk as ShowBetPotUi, but calls the view's RecoveryChip, so chips
            // are rebuilt from each seat's betChipCount.
            JinHuaBarPlayerGameStateProxy pg = Facade.RetrieveProxy(JinHuaBarPlayerGameStateProxy.NAME) as JinHuaBarPlayerGameStateProxy;
            GameTable table = TableMessageEvent.m_gameTable;
            // Every seat from 0 to site_count − 1 that has a player state is restored from it.
            for (int i = 0; i < table.site_count; i++)
            {
                PlayerState ps = pg.GetPlayerState(i);
                if (ps != null)
                {
                    ViewComponent.RecoveryChip(i, ps.betChipCount);
                }
            }
        }
    }
}
