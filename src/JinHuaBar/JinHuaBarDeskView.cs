/*
 * Drives the five-seat card-table view. It finds seat widgets under panel_game by path and builds
 * one PersonUI per seat in personUiDictionary, where key 0 is the local player. It also attaches
 * helper components to the view object for dealing, chip moves, timed folds, fades and settlement.
 * Callers push game events in through public methods such as DealCard, Bet, LookCard, Flod,
 * BetterCardAnimation and ShowCardShape, and the view reports back through its public
 * System.Action fields, which it null-checks before each direct call. InitView must run
 * InitPersonUi before InitCoroutine, and ContinueGameInitUi stops every registered helper and
 * restores seats, pools and poker clones before the next hand.
 */
using UnityEngine;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PeldaVio.Comm;
using System.Collections.Generic;
using GameHall;

namespace JinHuaBar
{
    /// <summary>
    /// 游戏桌面
    /// </summary> 
	public class JinHuaBarDeskView : ViewBase
    {
        /// <summary>
        /// Number of seats the view builds. It bounds every per-seat array and the seat loops in
        /// InitPersonUi and InitCoroutine, and it matches the literal 5 used in TurnTo and
        /// StopExecuteCoroutine.
        /// </summary>
        private const int SEATCOUNT = 5;
		/// <summary>
		/// One shared alarm-clock object for the whole table. StartTimer reparents it under the
		/// acting seat's Timer transform, so only one countdown can be visible at a time.
		/// </summary>
		private GameObject timerTemplete;
		private GameObject gameTable;
		private GameObject cardMachine;
        private GameObject chipSprite;
        private Transform chipSpriteParent;
        /// <summary>
        /// Visible table background. SetRoomInfo copies a texture into it from roomBackgrounds,
        /// chosen by room grade.
        /// </summary>
        private UITexture backgroundUITexture;
		private UITexture tableInfoUITexture;
        /// <summary>
        /// Filled from the children of panel_game/background, which must be named bg0, bg1 and so
        /// on up to the child count minus one.
        /// </summary>
        private UITexture[] roomBackgrounds;
        private UITexture roomTableInfos;
        /// <summary>
        /// Added to panel_game/root in InitPersonUi. Chip flights, the turn pointer, head
        /// animations and the settlement chip return all go through it.
        /// </summary>
        private PersonAnimation personAnimation;

        /// <summary>
        /// Per-seat helper arrays, sized to SEATCOUNT in InitCoroutine and indexed by seat number.
        /// </summary>
        private FadeInOrOut[] fadeInOrOuts;
        private JinHuaBarBetterCard[] jinHuaBarBetterCard;
        private JinHuaBarDealCard jinHuaBarDealCard;
        private JinHuaBarRoomConfig roomConfig;
        private AlarmClock alarmClock;//闹钟
        public System.Action<int> SetFlodState;                //选择不看后，给服务器发送选择了哪个座位
        public System.Action<int> SendBetterCardToServer;   //给服务器发送抢看
        public System.Action BetterEndToServer;             //给服务器发送抢看动效播放完成

        public System.Action StartNextPart;                         //发送回调：一局结束
        public System.Action<int, Transform, string> SendShowtalkTip;                 //发送回调：显示说话内容
        public System.Action<int, int, Sex> PlayBetSound;//发送回调：播放筹码声音
        public System.Action<string> PlayEffectSound;//发送回调：播放音效
        public System.Action HideAutoCall;                          //发送回调：隐藏自动跟注
        public System.Action<int, string> PlayInteresting;          //发送回调：播放有趣动画
        public System.Action<int, string> ShowInterestingContent;   //发送回调：显示有趣动画内容
        public System.Action TimeOutFold;                           //发送回调：超时弃牌
        public System.Action<int> FoldAfterOpeator;                 //发送回调：弃牌之后续费
        public System.Action DealerEndToServer;                     //通知服务器：发牌结束
        public System.Action CheckLuckBox;                          //发送回调：查看豆财宝箱状态
        public System.Action<PersonUI, int> SetHeadIcon;            //发送回调：设置头像图标
        public System.Action ShowPersonComplete;                    //发送回调：显示座位人物完成
        public System.Action LookCardComplete;                      //发送回调：显示看牌完成
        public System.Action PlayYouWinEffect;                      //发送回调：你赢啦特效
        public System.Action<int> PlayCardShapeEffect;              //发送回调：播放牌型上浮音效
        public System.Action<int> PlayJuBaoPenCallBack;               //发送回调：豆财宝箱声音
        public System.Action BackChipStart;                         //发送回调：结算时关闭面板桌子上的筹码
        public System.Action HideQuickOpeator;              //发送回调：隐藏快捷操作Ui
        public System.Action<bool> LeftButtonLock;                  //发送回调：关闭enable的相关界面左侧按钮
        public System.Action PlayShowCard;                          //发送回调：播放各牌型动效
        //触发练所有的协程
        private AllPlayerBetPotCoroutine allPlayerBetPot;
        private DelayFoldCoroutine[] delayFold;               //抢看：延迟时间触发弃牌
        private DelayRefreshBetMoney delayRefreshBetMoney;    //投注后触发，延迟刷新投注UI信息
        private DelayCoroutine delayCoroutine;
        //个人信息
        private int audioSelfSeat;
        //千万不要改数值
        private int[] audioCount = new int[4]{ 1, 2 , 3 , 4};
        /// <summary>
        /// Hat numbers handed out by GetHat. They are copied into listManHats on each
        /// ContinueGameInitUi, and women's hats are offset by 7 from these values.
        /// </summary>
        private int[] manHats = new int[7] { 2, 3, 4, 5, 6, 7, 8 };
        /// <summary>
        /// Pool of unused voice numbers. GetAudioNumber removes a random entry for each seat shown,
        /// and ContinueGameInitUi refills it from audioCount.
        /// </summary>
        private List<int> listAudio = new List<int>();
        /// <summary>
        /// Pool of unused hat numbers that GetHat draws from without repeats until
        /// ContinueGameInitUi refills it.
        /// </summary>
        private List<int> listManHats = new List<int>();
        /// <summary>
        /// Clip names that are played on the head root or on a seat's poker clones by LookCard,
        /// Bet, ShowCard and PlayFoldAnimation.
        /// </summary>
        private string head_OtherLookCard = "headRoot_otherLookCards";
        private string head_SelfLookCard = "headRoot_selfLookCards";
        private string head_Fold = "headRoot_fold";
        private string poker_SelfLookCard = "poker";
        private string poker_OtherLookCard = "look_poker";
        private string poker_Fold = "fold_poker_5";
        /// <summary>
        /// Seat number to seat widgets. Seat 0 is the local player and is the only seat with
        /// selfMoney, selfCrab and a selfFoldPoker built in InitPersonUi. Seats 1 to 4 are the only
        /// ones with connectBreak and btnBetterCard. CancleData empties it, after which any seat
        /// lookup fails.
        /// </summary>
        private Dictionary<int, PersonUI> personUiDictionary = new Dictionary<int, PersonUI>();
        private string[] awardIcons = new string[2] { "结算-胜利底", "结算-失败底" };
        /// <summary>
        /// Sprite names for the money pile shown beside a seat. ShowMoneyStack indexes this array
        /// with roomConfig.GetMoneyStackIndex, so that method must return 0 to 4.
        /// </summary>
        private string[] moneyStackIcons = new string[5] { "钱", "钱1", "钱2", "钱3", "钱4" };
        //桌子上的筹码,sp10
        private GameObject[] cardOneCollects = new GameObject[5];
        /// <summary>
        /// Together with cardOneCollects and cardThreeCollects, these hold the dealt-card objects
        /// per seat under circle0, circle1 and circle2. Dealing shows them, and the reveal methods
        /// hide them once a seat's own poker clone takes over.
        /// </summary>
        private GameObject[] cardTwoCollects = new GameObject[5];
        private GameObject[] cardThreeCollects = new GameObject[5];

        /// <summary>
        /// Every helper registered here is stopped by StopExecuteCoroutine. jinHuaBarBetterCard and
        /// jinHuaBarDealCard are not in this list and are stopped separately there.
        /// </summary>
        private List<CoroutineBase> coroutineBases = new List<CoroutineBase>();
        private SettlementCardShape settlementCardShape;
        private ShowPerson showPerson;
        private DelayShowTransparentPoker[] showTransparentPoker;
        /// <summary>
        /// Last seat passed to TurnTo. It is kept even when the pointer move is deferred, so
        /// GzyiComplete and PlayTurnTo can point at the right seat once the compare animations
        /// finish.
        /// </summary>
        private int currentTalkSeat;
        /// <summary>
        /// When true, the local player's fold shows the face sprites faded in through
        /// showTransparentPoker instead of hiding the backs. It is set by SetMingPai or by
        /// recovering seat 0 in state 1, and cleared in ContinueGameInitUi.
        /// </summary>
        private bool mingPai;
        private int preClickSeat = -1;
        /// <summary>
        /// Room settings copied from the GameRoom in SetRoomInfo and passed on to roomConfig.
        /// </summary>
        private int _baseScore;
        private int _roomGrade;
        public JinHuaBarDeskView(UIAsset asset) : base(asset)
        {

        }

        /// <summary>
        /// The seat dictionary and widget references must exist before InitCoroutine hands them to
        /// the helper components, so the two calls cannot be swapped.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            InitPersonUi();
            InitCoroutine();
        }
        /// <summary>
        /// Attaches one of each shared helper and, for each seat, a transparent-poker helper, a
        /// delayed-fold helper, a compare helper and a fade helper to the view object. Every
        /// stoppable one is recorded in coroutineBases. The list is cleared first so a second call
        /// does not keep stale entries.
        /// </summary>
        private void InitCoroutine()
        {
            coroutineBases.Clear();
            allPlayerBetPot = _view.AddComponent<AllPlayerBetPotCoroutine>();
            coroutineBases.Add(allPlayerBetPot);
            delayCoroutine = _view.AddComponent<DelayCoroutine>();
            coroutineBases.Add(delayCoroutine);
            settlementCardShape = _view.AddComponent<SettlementCardShape>();
            coroutineBases.Add(settlementCardShape);
            showPerson = _view.AddComponent<ShowPerson>();
            coroutineBases.Add(showPerson);
            delayFold = new DelayFoldCoroutine[SEATCOUNT];
            jinHuaBarBetterCard = new JinHuaBarBetterCard[SEATCOUNT];
            fadeInOrOuts = new FadeInOrOut[SEATCOUNT];
            showTransparentPoker = new DelayShowTransparentPoker[SEATCOUNT];
            for (int i = 0; i < SEATCOUNT; ++i)
            {
                showTransparentPoker[i] = _view.AddComponent<DelayShowTransparentPoker>();
                coroutineBases.Add(showTransparentPoker[i]);
                delayFold[i] = _view.AddComponent<DelayFoldCoroutine>();
                coroutineBases.Add(delayFold[i]);
                jinHuaBarBetterCard[i] = _view.AddComponent<JinHuaBarBetterCard>();
                // Each compare helper receives the whole seat dictionary and reports the seats it
                // folds back through BetterFlod.
                jinHuaBarBetterCard[i].Init(personUiDictionary);
                jinHuaBarBetterCard[i].fold = BetterFlod;
                fadeInOrOuts[i] = _view.AddComponent<FadeInOrOut>();
                coroutineBases.Add(fadeInOrOuts[i]);
                PersonUI pui = personUiDictionary[i];
                // Every card-shape effect of the seat gets its own ModelFadeInOut, which
                // HideAllCardShape later finds with GetComponent.
                foreach (CardShapeEffects card in pui.person.cardShapes.Values)
                {
                    ModelFadeInOut modelFade = card.target.AddComponent<ModelFadeInOut>();
                    coroutineBases.Add(modelFade);
                }
            }
            // The dealer needs cardMachine and the three dealt-card arrays, all filled by
            // InitPersonUi. DealCardComplete forwards its completion to DealerEndToServer.
            jinHuaBarDealCard = _view.AddComponent<JinHuaBarDealCard>();
            jinHuaBarDealCard.Set(cardMachine, cardOneCollects, cardTwoCollects, cardThreeCollects);
            jinHuaBarDealCard.Complete = DealCardComplete;
            delayRefreshBetMoney = _view.AddComponent<DelayRefreshBetMoney>();
            coroutineBases.Add(delayRefreshBetMoney);
        }

        /// <summary>
        /// Looks up every widget by fixed child path under the view, so renaming a prefab child
        /// breaks the matching Find here. It builds a PersonUI for each seat not already in
        /// personUiDictionary, which makes a repeated call skip existing seats.
        /// </summary>
        private void InitPersonUi()
        {
            cardMachine = _view.transform.Find("panel_game/DealCardMachine").gameObject;
            GameObject bgObj = _view.transform.Find("panel_game/background").gameObject;
            //当切换房间场次的时候需要将背景图修改
            backgroundUITexture = _view.transform.Find("panel_game/Texture").GetComponent<UITexture>();
            // Anchors the table texture's left and right edges to the view with zero offset, so it
            // stretches to the view width.
            backgroundUITexture.leftAnchor.target = _view.transform;
            backgroundUITexture.leftAnchor.absolute = 0;
            backgroundUITexture.rightAnchor.target = _view.transform;
            backgroundUITexture.rightAnchor.absolute = 0;
            int childCount = bgObj.transform.childCount;
            roomBackgrounds = new UITexture[childCount];
            for (int i = 0; i < childCount; i++)
            {
                roomBackgrounds[i] = bgObj.transform.Find("bg" + i).GetComponent<UITexture>();
            }
            tableInfoUITexture = _view.transform.Find("panel_game/Sprite").GetComponent<UITexture>();
            roomTableInfos = _view.transform.Find("panel_game/tableInfo/bgInfo_zjh").GetComponent<UITexture>();
            for (int i = 0; i < SEATCOUNT; i++)
            {
                cardOneCollects[i] = _view.transform.Find("panel_game/CardsDealer/dealer_zjh/circle0/poker_person" + i).gameObject;
                cardTwoCollects[i] = _view.transform.Find("panel_game/CardsDealer/dealer_zjh/circle1/poker_person" + i).gameObject;
                cardThreeCollects[i] = _view.transform.Find("panel_game/CardsDealer/dealer_zjh/circle2/poker_person" + i).gameObject;
            }
            roomConfig = new JinHuaBarRoomConfig();
            gameTable = _view.transform.Find("panel_game/Texture").gameObject;
            timerTemplete = _view.transform.Find("panel_game/timerTemplete").gameObject;
            // AlarmClock.Init runs while the template is active, and the template is then hidden
            // until StartTimer shows it at a seat.
            timerTemplete.SetActive(true);
            alarmClock = timerTemplete.GetComponent<AlarmClock>();
            if (alarmClock == null)
            {
                alarmClock = timerTemplete.AddComponent<AlarmClock>();
            }
            alarmClock.Init(timerTemplete);
            timerTemplete.SetActive(false);
            chipSprite = _view.transform.Find("panel_game/root/Sprite").gameObject;
            chipSpriteParent = _view.transform.Find("panel_game/root");
            // PersonAnimation shares the seat dictionary and parents its chips under
            // panel_game/root. Its bet sound hooks call BetBeforeSoundPlay and BetAfterSoundPlay.
            personAnimation = chipSpriteParent.gameObject.AddComponent<PersonAnimation>();
            personAnimation.Init(personUiDictionary, chipSpriteParent, _view.transform.Find("panel_game/leftbottom"));
            personAnimation.betBeforeSound = BetBeforeSoundPlay;
            personAnimation.betAfterSound = BetAfterSoundPlay;

            for (int i = 0; i < SEATCOUNT; i++)
            {
                if (personUiDictionary.ContainsKey(i))
                {
                    continue;
                }
                PersonUI personUi = new PersonUI();
                Transform tf = _view.transform.Find("panel_game/" + i.ToString());
                // For each other seat j, this stores the effect object pk_effect_j under the seat.
                // BetterCardAnimation lights the one that points from the initiator toward the
                // target seat.
                for (int j = 0; j < SEATCOUNT; j++)
                {
                    if (j == i)
                    {
                        continue;
                    }
                    personUi.ligitnightDictionary.Add(j, tf.Find("PK/pk_effect_" + j).gameObject);
                }

                personUi.GuZhuYiZhi = tf.Find("effect/guzuyizhi").gameObject;
                personUi.banker = tf.Find("Sprite_banker").gameObject;
                personUi.mingPai = tf.Find("Sprite_mingpai").gameObject;
                // Seat 0 has no disconnect marker, so its connectBreak stays null.
                // ShowConnectBreak and HideConnectBreak return early for seat 0 for this reason.
                if (i != 0)
                {
                    personUi.connectBreak = tf.Find("connectBreak").gameObject;
                }
                personUi.loseEffect = tf.Find("bao_loseeffect").gameObject;
                personUi.mingPai.SetActive(false);
                // The bet amount shown above the seat. Its UIFadeInOut is read by RefreshBetUi,
                // RefreshBetPotUi and HideTableMoneyUI, so it must be added here.
                personUi.betMoney = new SpriteAndLable()
                {
                    parent = tf.Find("betMoney").gameObject,
                    label = tf.Find("betMoney/Label").GetComponent<UILabel>(),
                    sprite = tf.Find("betMoney/Sprite").GetComponent<UISprite>()
                };
                personUi.betMoney.parent.SetActive(true);
                personUi.betMoney.parent.AddComponent<UIFadeInOut>();
                personUi.talkInfoTipPosition = tf.Find("talkInfoPosition");
                personUi.timer = tf.Find("Timer");
                // Only the local seat gets the money and crab counters. Methods that write
                // selfMoney or selfCrab therefore work only for seat 0.
                if (i == 0)
                {
                    personUi.selfMoney = new SpriteAndLable()
                    {
                        parent = tf.Find("selfMoney").gameObject,
                        label = tf.Find("selfMoney/Label").GetComponent<UILabel>()
                    };
                    personUi.selfMoney.parent.SetActive(false);
                    personUi.selfCrab = new SpriteAndLable()
                    {
                        parent = tf.Find("selfCrab").gameObject,
                        label = tf.Find("selfCrab/Label").GetComponent<UILabel>()
                    };
                    personUi.selfCrab.parent.SetActive(false);
                }
                personUi.moneyStack = new SpriteAndLable()
                {
                    parent = tf.Find("moneyStack").gameObject,
                    sprite = tf.Find("moneyStack/Sprite").GetComponent<UISprite>()
                };
                personUi.moneyStack.parent.SetActive(false);
                // Seats 1 to 4 get a compare button whose click goes to BetterCard. The button's
                // parent is the seat transform named by the seat number, which BetterCard parses.
                if (i != 0)
                {
                    personUi.btnBetterCard = tf.Find("Button_better").gameObject;
                    UIEventListener.Get(personUi.btnBetterCard).onClick += BetterCard;
                    personUi.btnBetterCard.SetActive(false);
                }
                personUi.personInfo = new SpriteAndLable()
                {
                    parent = tf.Find("personInfo/personInfoTemplete").gameObject,
                    texture = tf.Find("personInfo/personInfoTemplete/Sprite_icon").GetComponent<UITexture>(),
                    label = tf.Find("personInfo/personInfoTemplete/Label_name").GetComponent<UILabel>(),
                    label2 = tf.Find("personInfo/personInfoTemplete/Label_money").GetComponent<UILabel>()
                };
                personUi.personInfoPosition = tf.Find("personInfo");
                personUi.betPosition = tf.Find("position/bet");
                personUi.backPosition = tf.Find("position/back");
                personUi.betPotPosition = tf.Find("position/betpot");
                // The award tip lives under panel_award rather than under the seat transform, but
                // it uses the same seat number as the child name.
                personUi.awardTip = new SpriteAndLable()
                {
                    parent = _view.transform.Find("panel_award/" + i.ToString() + "/awardtip/awardtip").gameObject,
                    label = _view.transform.Find("panel_award/" + i.ToString() + "/awardtip/awardtip/Label").GetComponent<UILabel>(),
                    label2 = _view.transform.Find("panel_award/" + i.ToString() + "/awardtip/awardtip/Label1").GetComponent<UILabel>()
                };
                PersonUI newPui = personUi;
                CharacterUI characterUi = new CharacterUI();
                characterUi.character = tf.Find("person/character").gameObject;
                characterUi.headBoomEffect = tf.Find("person/character/body/headRoot/head/maoyan").gameObject;
                characterUi.headParent = tf.Find("person/character/body/headRoot").gameObject;
                // Pressing a head shows the info cards of all active seats, and releasing hides
                // them again.
                UIEventListener.Get(characterUi.headParent).onPress += ShowPersonInfo;
                characterUi.headSprite = tf.Find("person/character/body/headRoot/head").GetComponent<UISprite>();
                characterUi.body = tf.Find("person/character/body").gameObject;
                #region action
                characterUi.actions.Add(CharacterAction.Bet, tf.Find("person/character/body/hands_bet").gameObject);
                characterUi.actions.Add(CharacterAction.BetPot, tf.Find("person/character/body/hands_betPot").gameObject);
                characterUi.actions.Add(CharacterAction.CollectMoney, tf.Find("person/character/body/hands_collectMoney").gameObject);
                characterUi.actions.Add(CharacterAction.Fold, tf.Find("person/character/body/hands_fold").gameObject);
                characterUi.actions.Add(CharacterAction.Idle, tf.Find("person/character/body/hands_idle").gameObject);
                characterUi.actions.Add(CharacterAction.LookCard, tf.Find("person/character/body/hands_selfLookCards").gameObject);
                characterUi.actions.Add(CharacterAction.OtherLookCard, tf.Find("person/character/body/hands_otherLookCards").gameObject);
                #endregion
                #region CardShape
                // Card-shape effects are keyed 0, 1 and 2. GetCardShapeEffect snapshots each
                // effect's materials and alphas so the effect can be faded later.
                characterUi.cardShapes.Add(0, GetCardShapeEffect(tf.Find("paixing/sanpai").gameObject));
                characterUi.cardShapes.Add(1, GetCardShapeEffect(tf.Find("paixing/yidui").gameObject));
                characterUi.cardShapes.Add(2, GetCardShapeEffect(tf.Find("paixing/shunzi").gameObject));
                #endregion
                characterUi.zjhPoker.poker = tf.Find("person/character/poker_zjh").gameObject;
                characterUi.zjhPoker.poker.SetActive(false);
                // The template poker stays hidden and only serves as the source for clones. Seat 0
                // gets an extra clone, selfFoldPoker, that plays the fold clip.
                // InstanceCreatePoker later rebuilds both clones for every seat.
                if (i == 0)
                {
                    characterUi.zjhPoker.selfFoldPoker = InstancePoker(characterUi.zjhPoker.poker, characterUi.zjhPoker.poker.transform.parent);
                    characterUi.zjhPoker.selfFoldPoker.SetActive(true);
                    characterUi.zjhPoker.selfFoldPoker.name = "selfFoldPoker";
                }
                characterUi.zjhPoker.pokerParent = InstancePoker(characterUi.zjhPoker.poker, characterUi.zjhPoker.poker.transform.parent);
                characterUi.zjhPoker.pokerParent.SetActive(true);
                characterUi.zjhPoker.pokerParent.name = "normalPoker";
                // The lights object and both sprite sets are looked up on the clone, not on the
                // template, so they must be fetched again whenever the clone is recreated.
                characterUi.zjhPoker.showCardLight = characterUi.zjhPoker.pokerParent.transform.Find("lights").gameObject;
                characterUi.zjhPoker.anSprites = new UISprite[] { characterUi.zjhPoker.pokerParent.transform.Find("poker_an/poker_an_0").GetComponent<UISprite>(), characterUi.zjhPoker.pokerParent.transform.Find("poker_an/poker_an_1").GetComponent<UISprite>(), characterUi.zjhPoker.pokerParent.transform.Find("poker_an/poker_an_2").GetComponent<UISprite>() };
                characterUi.zjhPoker.mingSprites = new UISprite[] { characterUi.zjhPoker.pokerParent.transform.Find("poker_ming/poker_ming_0").GetComponent<UISprite>(), characterUi.zjhPoker.pokerParent.transform.Find("poker_ming/poker_ming_1").GetComponent<UISprite>(), characterUi.zjhPoker.pokerParent.transform.Find("poker_ming/poker_ming_2").GetComponent<UISprite>() };
                characterUi.character.name = "character_" + i;
                newPui.person = characterUi;
                characterUi.character.SetActive(false);
                // Each seat gets its own chip cache named "seat" plus the seat number, built from
                // chipSprite under chipSpriteParent.
                if (newPui.objectCache == null)
                {
                    newPui.objectCache = new ObjectCache(chipSprite, 500, "seat" + i, chipSpriteParent);
                }
                personUiDictionary.Add(i, newPui);
            }
        }

        /// <summary>
        /// Builds the data that is needed to fade a card-shape effect. For each child it stores the
        /// renderer's shared material, the name of the color property holding its alpha, and that
        /// alpha at build time. The three arrays run in parallel by child index and are later
        /// passed to ModelFadeInOut. Because these are shared materials, any fade also changes
        /// every other renderer using the same material.
        /// </summary>
        public CardShapeEffects GetCardShapeEffect(GameObject original)
        {
            CardShapeEffects result = new CardShapeEffects();
            result.target = original;
            int childCount = original.transform.childCount;
            result.mats = new Material[childCount];
            result.Aplas = new float[childCount];
            result.colorProperty = new string[childCount];
            for (int i = 0; i < childCount; i++)
            {
                Transform tf1 = original.transform.GetChild(i);
                // Children named star are particle systems whose alpha sits in _TintColor.
                // Children named new_uv use _MainColor, and every other child is read as a mesh
                // with _tintColor.
                if (tf1.name == "star")
                {
                    ParticleSystem ps = tf1.GetComponent<ParticleSystem>();
                    result.mats[i] = ps.GetComponent<Renderer>().sharedMaterial;
                    Color col = ps.GetComponent<Renderer>().sharedMaterial.GetColor("_TintColor");
                    result.Aplas[i] = col.a;
                    result.colorProperty[i] = "_TintColor";
                }
                else if (tf1.name == "new_uv")
                {
                    MeshRenderer mr = tf1.GetComponent<MeshRenderer>();
                    result.mats[i] = mr.GetComponent<Renderer>().sharedMaterial;
                    Color col = mr.GetComponent<Renderer>().sharedMaterial.GetColor("_MainColor");
                    result.Aplas[i] = col.a;
                    result.colorProperty[i] = "_MainColor";
                }
                else
                {
                    MeshRenderer mr = tf1.GetComponent<MeshRenderer>();
                    result.mats[i] = mr.GetComponent<Renderer>().sharedMaterial;
                    Color col = mr.GetComponent<Renderer>().sharedMaterial.GetColor("_tintColor");
                    result.Aplas[i] = col.a;
                    result.colorProperty[i] = "_tintColor";
                }
            }
            return result;
        }

        ///判断桌子是否为空,当桌子还游戏结果面板时
        ///还有下一局时要发送541,要求发送541不准确
        public bool IsEmptyTable()
        {
            foreach (var item in personUiDictionary)
            {
                // The local seat is ignored, so a table where only the local character is shown
                // still counts as empty.
                if (item.Key == 0)
                {
                    continue;
                }
                PersonUI person = item.Value;
                if (person.person.character.activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// roomConfig is reset before the new grade and base score are applied. The gold and model
        /// count functions are then handed to personAnimation, so chip amounts follow the current
        /// room.
        /// </summary>
        public void SetRoomInfo(GameRoom gameRoom)
        {
            roomConfig.InitConfig();
            _baseScore = gameRoom.base_score;
            _roomGrade = gameRoom.room_grade;
            roomConfig.SetRoomInfo(_roomGrade, _baseScore);
            personAnimation.GetGoldCount = roomConfig.BottomNoteCountToGoldCount;
            personAnimation.GetModelCount = roomConfig.GetGoldModelCount;
            // Room grades past the last background fall back to the last one. For example, with 3
            // backgrounds, grade 1 uses bg1 and grade 5 uses bg2.
            if (gameRoom.room_grade < roomBackgrounds.Length)
            {
                backgroundUITexture.mainTexture = roomBackgrounds[gameRoom.room_grade].mainTexture;
            }
            else
            {
                backgroundUITexture.mainTexture = roomBackgrounds[roomBackgrounds.Length - 1].mainTexture;
            }
            tableInfoUITexture.mainTexture = roomTableInfos.mainTexture;
        }
        /// <summary>
        /// Drops each seat's chip cache, effect map and character reference, then empties the
        /// dictionary. Coroutines that outlive this call, such as OutTableAnimation and
        /// DelayStopLoseEffect, guard against the cleared references.
        /// </summary>
        public void CancleData()
        {
            foreach (KeyValuePair<int, PersonUI> item in personUiDictionary)
            {
                PersonUI personUi = item.Value;
                if (personUi != null)
                {
                    personUi.objectCache = null;
                    personUi.ligitnightDictionary.Clear();
                    personUi.person = null;
                }
            }
            personUiDictionary.Clear();
        }
        /// <summary>
        /// For each of the five seats, destroys both poker clones and clones the hidden template
        /// again, which throws away any animation pose or sprite state from the last hand. Unlike
        /// InitPersonUi, this gives every seat a selfFoldPoker clone, not only seat 0. The lights
        /// and sprite references are fetched again because they pointed into the destroyed clone.
        /// </summary>
        private void InstanceCreatePoker()
        {
            for (int i = 0; i < SEATCOUNT; i++)
            {
                PersonUI person = personUiDictionary[i];
                CharacterUI cUI = person.person;
                GameObject.Destroy(cUI.zjhPoker.selfFoldPoker);
                GameObject.Destroy(cUI.zjhPoker.pokerParent);
                cUI.zjhPoker.poker.SetActive(false);
                cUI.zjhPoker.selfFoldPoker = InstancePoker(cUI.zjhPoker.poker, cUI.zjhPoker.poker.transform.parent);
                cUI.zjhPoker.selfFoldPoker.SetActive(true);
                cUI.zjhPoker.selfFoldPoker.name = "selfFoldPoker";
                cUI.zjhPoker.pokerParent = InstancePoker(cUI.zjhPoker.poker, cUI.zjhPoker.poker.transform.parent);
                cUI.zjhPoker.pokerParent.SetActive(true);
                cUI.zjhPoker.pokerParent.name = "normalPoker";
                cUI.zjhPoker.showCardLight = cUI.zjhPoker.pokerParent.transform.Find("lights").gameObject;
                cUI.zjhPoker.anSprites = new UISprite[] { cUI.zjhPoker.pokerParent.transform.Find("poker_an/poker_an_0").GetComponent<UISprite>(), cUI.zjhPoker.pokerParent.transform.Find("poker_an/poker_an_1").GetComponent<UISprite>(), cUI.zjhPoker.pokerParent.transform.Find("poker_an/poker_an_2").GetComponent<UISprite>() };
                cUI.zjhPoker.mingSprites = new UISprite[] { cUI.zjhPoker.pokerParent.transform.Find("poker_ming/poker_ming_0").GetComponent<UISprite>(), cUI.zjhPoker.pokerParent.transform.Find("poker_ming/poker_ming_1").GetComponent<UISprite>(), cUI.zjhPoker.pokerParent.transform.Find("poker_ming/poker_ming_2").GetComponent<UISprite>() };
            }
        }

        /// <summary>
        /// Puts the clone under the template's parent with identity local position, rotation and
        /// scale, so it sits exactly where the template does.
        /// </summary>
        private GameObject InstancePoker(GameObject original, Transform parent)
        {
            GameObject result = GameObject.Instantiate(original);
            result.transform.parent = parent;
            result.transform.localPosition = Vector3.zero;
            result.transform.localScale = Vector3.one;
            result.transform.localRotation = Quaternion.identity;
            return result;
        }
        public void ShowUI()
        {
            _view.SetActive(true);
        }
        /// <summary>
        /// 设置测试是否明牌
        /// </summary>
        public void SetMingPai()
        {
            mingPai = true;
        }
        /// <summary>
        /// The sound key is type, then 0 for a man or 1 otherwise, then the seat's voice number,
        /// then id. For example, type "a", a woman with voice 3 and id "05" give "a1305". The
        /// content key uses "00" in place of the sex and voice digits, so it is the same for every
        /// seat.
        /// </summary>
        public void PlayPersonInteresting(int seat, string type, string id)
        {
            PersonUI personUi = personUiDictionary[seat];
            int isMan = 0;

            if (personUi.sex == Sex.Man)
            {
                isMan = 0;
            }
            else
            {
                isMan = 1;
            }
            int personNumber = personUi.Number;
            string personSoundEffect = type + isMan + personNumber + id;
            // A seat without a visible character plays neither the sound nor the content.
            if (!personUi.person.character.activeSelf)
            {
                return;
            }
            if (PlayInteresting != null)
            {
                PlayInteresting(seat, personSoundEffect);
            }
            string interestingContent = type + "00" + id;
            if (ShowInterestingContent != null)
            {
                ShowInterestingContent(seat, interestingContent);
            }
        }
        public void ShowCrabUiAnimation(int getCrabCount, int allCrabCount)
        {
            PersonUI personUi = personUiDictionary[0];
            // Turning the tip off and on again restarts whatever animation it plays on enable,
            // even if it is still showing.
            Transform ct = personUi.selfCrab.parent.transform.Find("CarbTip");
            ct.gameObject.SetActive(false);
            ct.gameObject.SetActive(true);
            UILabel label = ct.gameObject.GetComponentInChildren<UILabel>();
            label.text = "+" + getCrabCount;
            personUi.selfCrab.label.text = allCrabCount.ToString();
        }
        public void ShowGoldUiAnimation(int getGoldCount, int allGoldCount)
        {
            PersonUI personUi = personUiDictionary[0];
            // The gold tip sits under the crab counter's parent, but the total is written into
            // selfMoney.
            Transform ct = personUi.selfCrab.parent.transform.Find("GoldTip");
            ct.gameObject.SetActive(false);
            ct.gameObject.SetActive(true);
            UILabel label = ct.gameObject.GetComponentInChildren<UILabel>();
            label.text = "+" + getGoldCount;
            personUi.selfMoney.label.text = allGoldCount.ToString();
        }
        public void HideCrabUiAnimation()
        {
            PersonUI personUi = personUiDictionary[0];
            Transform ct = personUi.selfCrab.parent.transform.Find("CarbTip");
            ct.gameObject.SetActive(false);
        }
        public void HideGoldUiAnimation()
        {
            PersonUI personUi = personUiDictionary[0];
            Transform tf = personUi.selfCrab.parent.transform.Find("GoldTip");
            tf.gameObject.SetActive(false);
        }
        #region 各座位头像信息
        public void ShowPersonInfo(GameObject g, bool isPress)
        {
            if (isPress)
            {
                personInfo_show();
            }
            else
            {
                personInfo_hide();
            }
        }

        /// <summary>
        /// Fills and shows the info card of each seat whose character is active. The local seat
        /// reads hall data when there is no game table and its TableSite otherwise, while other
        /// seats read their TableSite by display seat. A missing TableSite returns from the whole
        /// method, so seats after it are left unfilled for that press.
        /// </summary>
        private void personInfo_show()
        {
            foreach (var item in personUiDictionary)
            {
                int index = item.Key;
                PersonUI personUi = item.Value;
                if (!personUi.person.character.activeSelf)
                {
                    continue;
                }
                Texture texture = null;
                if (index == 0)
                {
                    if (TableMessageEvent.m_gameTable == null)
                    {
                        personUi.personInfo.parent.SetActive(true);
                        string name = XDataMessage.m_GameClient.GetMyUserName();
                        string headIcon = GameClient.GetMyHeadImage().ToString();
                        // Head image ids with 8 digits get a leading zero. For example, 12345678
                        // becomes "012345678", so the lookup always receives nine characters for
                        // such ids.
                        if (headIcon.Length == 8)
                        {
                            headIcon = "0" + headIcon;
                        }
                        personUi.personInfo.label.text = name;
                        LabelConvert.SetLabelByWidth(personUi.personInfo.label, name, 108, 114);
                        personUi.personInfo.label2.text = MyTableInfo.input_money.ToString();
                        texture = HeadPortraitView.FindHeadIconToID(headIcon);
                    }
                    else
                    {
                        TableSite selfTableSite = TableMessageEvent.m_tableSite;
                        if (selfTableSite == null)
                        {
                            return;
                        }
                        personUi.personInfo.parent.SetActive(true);
                        string name = selfTableSite.m_player.username;
                        personUi.personInfo.label.text = name;
                        LabelConvert.SetLabelByWidth(personUi.personInfo.label, name, 108, 114);
                        personUi.personInfo.label2.text = selfTableSite.getCurMoney().ToString();
                        string headIcon = selfTableSite.m_player.head_img.ToString();
                        if (headIcon.Length == 8)
                        {
                            headIcon = "0" + headIcon;
                        }
                        texture = HeadPortraitView.FindHeadIconToID(headIcon);
                    }
                }
                else
                {
                    TableSite tableSite = null;
                    if (TableMessageEvent.m_gameTable != null)
                    {
                        tableSite = TableMessageEvent.m_gameTable.GetTableSiteByDSite(index);
                    }
                    if (tableSite == null)
                    {
                        return;
                    }
                    personUi.personInfo.parent.SetActive(true);
                    string name = tableSite.m_player.username;;
                    personUi.personInfo.label.text = name;
                    LabelConvert.SetLabelByWidth(personUi.personInfo.label, name, 108, 114);
                    personUi.personInfo.label2.text = tableSite.getCurMoney().ToString();
                    string headIcon = tableSite.m_player.head_img.ToString();
                    if (headIcon.Length == 8)
                    {
                        headIcon = "0" + headIcon;
                    }
                    texture = HeadPortraitView.FindHeadIconToID(headIcon);
                }

                // When no head texture is found by id, the seat's own HeadIcon, set elsewhere
                // through SetHeadIcon, is used instead.
                if (texture != null)
                {
                    personUi.personInfo.texture.mainTexture = texture;
                }
                else
                {
                    texture = HeadPortraitView.FindHeadIconToID(personUi.HeadIcon);
                    personUi.personInfo.texture.mainTexture = texture;
                }
            }
        }

        public void personInfo_hide()
        {
            foreach (var item in personUiDictionary)
            {
                item.Value.personInfo.parent.SetActive(false);
            }
        }
        /// <summary>
        /// 按钮抢看
        /// </summary>
        /// <param name="seat"></param>
        public void ShowBetterCardButton(int seat)
        {
            // Only seats 1 to 4 have a button, so seat 0 must not be passed here.
            PersonUI personUi = personUiDictionary[seat];
            personUi.btnBetterCard.SetActive(true);
        }
        /// <summary>
        /// 隐藏全部按钮抢看
        /// </summary>
        public void HideBetterCardButton()
        {
            foreach (var item in personUiDictionary.Values)
            {
                if (item != null && item.btnBetterCard != null)
                {
                    item.btnBetterCard.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 自动最快抢看
        /// </summary>
        /// <param name="g"></param>
        private void BetterCard(GameObject g)
        {
            // A null sender only hides the buttons and sends nothing.
            if (g == null)
            {
                HideBetterCardButton();
                return;
            }
            // The clicked button's parent is the seat transform named with its seat number in
            // InitPersonUi, so the name parses to the target seat. After sending, every compare
            // button is hidden and the timer stops, so a second click cannot send again.
            int seat = System.Convert.ToInt32(g.transform.parent.name);
            if (SendBetterCardToServer != null)
            {
                SendBetterCardToServer(seat);
            }
            HideBetterCardButton();
            StopTimer();
        }

        /// <summary>
        /// 抢看动画
        /// </summary>
        /// <param name="arr">抢看人两个相关人座位和投注量</param>
        public void BetterCardAnimation(int[] arr)
        {
            // arr holds the initiator seat, the target seat, the bet amount and the local seat, in
            // that order. The initiator's bet is shown without the bet voice, the pointer turns to
            // the target, and the effect from initiator toward target is lit.
            int otherLookSeat = arr[0];
            int notOtherLookSeat = arr[1];
            int betMoney = arr[2];
            int selfSeat = arr[3];
            PersonUI otherLookPersonUi = personUiDictionary[otherLookSeat];
            Bet(otherLookSeat, betMoney, false);
            JinHuaBarSoundPlay.PlayPersonSound(otherLookPersonUi.Number, otherLookPersonUi.sex, JinHuaBarSoundPlay.PersonAction.Better);
            JinHuaBarSoundPlay.PlayEffectSound("06");
            BetterCardTurnTo(notOtherLookSeat);
            otherLookPersonUi.ligitnightDictionary[notOtherLookSeat].gameObject.SetActive(true);
            // Picks the seat reported to SetFlodState. If the local player is the initiator it is
            // the target, and if the local player is the target it is the initiator. For the local
            // player in neither role, the second test wins, so it is the target. For example,
            // initiator 1, target 3 and local 0 give foldSeat 3.
            int foldSeat = 0;
            if (selfSeat != otherLookSeat)
            {
                foldSeat = otherLookSeat;
            }
            if (selfSeat != notOtherLookSeat)
            {
                foldSeat = notOtherLookSeat;
            }
            if (SetFlodState != null)
            {
                //弃牌的座位，在弃牌动画播放完成以后再发送部分下一步操作
                SetFlodState(foldSeat);
            }
            // The delayed fold is keyed by the initiator seat. IsComplete is cleared before Play,
            // so TurnTo holds the pointer until this helper finishes. The helper folds through
            // BetterFlod and then calls PlayTurnTo.
            delayFold[otherLookSeat].Set(foldSeat, otherLookSeat, notOtherLookSeat, 1.2f, personUiDictionary);
            delayFold[otherLookSeat].IsComplete = false;
            delayFold[otherLookSeat].Fold = BetterFlod;
            delayFold[otherLookSeat].Complete = PlayTurnTo;
            delayFold[otherLookSeat].Play();
        }

        public void GuZhuYiZhiAnimation(int[] arr)
        {
            // arr holds the acting seat, the bet amount, a count passed to the compare helper, and
            // then every seat to be folded. For example, {2, 100, 2, 1, 4} folds seats 1 and 4
            // after seat 2 bets 100.
            int seat = arr[0];
            int betMoney = arr[1]; ;
            int disCardCount = arr[2];
            int[] seats = new int[arr.Length - 3];
            if (seat == 0 && HideQuickOpeator != null)
            {
                HideQuickOpeator();
            }
            for (int i = 3, j = 0; i < arr.Length; ++i, ++j)
            {
                seats[j] = arr[i];
                if (SetFlodState != null)
                {
                    //弃牌的座位
                    SetFlodState(seats[j]);
                }
            }
            Bet(seat, betMoney, false);
            PersonUI personUi = personUiDictionary[seat];
            ShowGuZhuYiZhi(seat);
            // The helper turns the pointer through BetterCardTurnTo during its sequence and calls
            // GzyiComplete at the end. TurnTo stays deferred while its IsComplete is false.
            jinHuaBarBetterCard[seat].Complete = GzyiComplete;
            jinHuaBarBetterCard[seat].TurnTo = BetterCardTurnTo;
            jinHuaBarBetterCard[seat].Better(seat, disCardCount, seats);
        }
        public void ShowGuZhuYiZhi(int seat)
        {
            // Turning the effect off and on restarts it. The shared materials are then reset to
            // full shell alpha and particle alpha 124 of 255, because HideGuZhuYiZhi fades the
            // same shared materials to zero and would otherwise leave the effect invisible the
            // next time.
            PersonUI pui = personUiDictionary[seat];
            pui.GuZhuYiZhi.SetActive(false);
            pui.GuZhuYiZhi.SetActive(true);
            #region "看牌外壳"
            MeshRenderer quanMeshRender = pui.GuZhuYiZhi.GetComponentInChildren<MeshRenderer>();
            Color col1 = quanMeshRender.GetComponent<Renderer>().sharedMaterial.GetColor("_tintColor");
            col1.a = 1f;
            quanMeshRender.GetComponent<Renderer>().sharedMaterial.SetColor("_tintColor", col1);
            #endregion
            #region "微粒"
            ParticleSystem[] particles = pui.GuZhuYiZhi.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; ++i)
            {
                Color32 col2 = particles[i].GetComponent<Renderer>().sharedMaterial.GetColor("_TintColor");
                col2.a = 124;
                particles[i].GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", col2);
            }
            #endregion
        }

        public void HideGuZhuYiZhi(int seat)
        {
            PersonUI pui = personUiDictionary[seat];
            #region 渐变参数
            // Collects the shell material at index 0 and the particle materials from index 1. The
            // array and colorProperty have room for one shell and two particle materials. All of
            // them fade together from the first particle material's current alpha down to 0
            // through this seat's FadeInOrOut.
            Material[] mats = new Material[3];
            string[] colorProperty = new string[3] { "_tintColor", "_TintColor", "_TintColor" };
            #region 外壳
            MeshRenderer quanMeshRender = pui.GuZhuYiZhi.GetComponentInChildren<MeshRenderer>();
            mats[0] = quanMeshRender.sharedMaterial;
            #endregion
            #region 微粒
            ParticleSystem[] particles = pui.GuZhuYiZhi.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0, j = 1; i < particles.Length; ++i, ++j)
            {
                mats[j] = particles[i].GetComponent<Renderer>().sharedMaterial;
            }
            #endregion
            Color color = mats[1].GetColor("_TintColor");
            fadeInOrOuts[seat].Set(mats, colorProperty, color.a, 0f, 5f);
            fadeInOrOuts[seat].Play();
            #endregion
        }

        private void BetterCardTurnTo(int arrivedSeat)
        {
            personAnimation.TurnTo(arrivedSeat);
        }

        /// <summary>
        /// Runs when the all-in compare sequence ends. It fades the effect out, tells the server,
        /// and points at the seat TurnTo last stored, which may have changed while the sequence
        /// held the pointer.
        /// </summary>
        private void GzyiComplete(int seat)
        {
            HideGuZhuYiZhi(seat);
            if (BetterEndToServer != null)
            {
                BetterEndToServer();
            }
            TurnTo(currentTalkSeat);
        }
        /// <summary>
        /// Completion for the delayed fold started in BetterCardAnimation. It does the same server
        /// notice and pointer replay as GzyiComplete, but leaves the effect alone.
        /// </summary>
        private void PlayTurnTo()
        {
            if (BetterEndToServer != null)
            {
                BetterEndToServer();
            }
            TurnTo(currentTalkSeat);
        }

        /// <summary>
        /// Shows the local seat. userSex 1 gives a man with the head sprite "heads00", and any
        /// other value gives a woman with "heads01". Voice number 0 is reserved for this seat, so
        /// it never comes from listAudio. The entry clip "c" is forced to play once.
        /// </summary>
        public void ShowSelfPerson()
        {
            PersonUI personUi = personUiDictionary[0];
            string headPrefix = "heads";
            int sex = MyTableInfo.m_gmember.userSex;
            if (sex == 1)
            {
                personUi.sex = Sex.Man;
                headPrefix += "00";
            }
            else
            {
                headPrefix += "01";
                personUi.sex = Sex.Women;
            }
            if (SetHeadIcon != null)
            {
                SetHeadIcon(personUi, sex);
            }
            personUi.person.headSprite.spriteName = headPrefix;
            personUi.person.headSprite.MakePixelPerfect();
            personUi.Number = 0;
            personUi.person.character.SetActive(true);
            personUi.person.body.GetComponent<Animation>()["c"].wrapMode = WrapMode.Once;
            personUi.person.body.GetComponent<Animation>().Play("c");
            int state = MyTableInfo.input_money;
            // The crab total comes from the first hall user-info value, and the money total from
            // MyTableInfo.input_money, which also sizes the money pile.
            int crabCount = GameClient.hall_userinfo[0];
            personUi.selfCrab.parent.SetActive(true);
            personUi.selfCrab.label.text = crabCount.ToString();
            personUi.selfMoney.parent.SetActive(true);
            personUi.selfMoney.label.text = state.ToString();
            ShowMoneyStack(0, state);
            personAnimation.InitHeadAnimation(0);
        }
        /// <summary>
        /// Shows another player's seat. A voice number is drawn from listAudio first, and an empty
        /// pool returns before anything is shown. The TableSite for the seat must exist, because
        /// its sex, money and head icon are read without a null check.
        /// </summary>
        public void ShowPerson(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];
            int number = GetAudioNumber();
            if (number == -1)
            {
                return;
            }
            personUi.Number = number;
            personUi.person.character.SetActive(true);
            personUi.person.body.GetComponent<Animation>()["c"].wrapMode = WrapMode.Once;
            personUi.person.body.GetComponent<Animation>().Play("c");
            string headPrefix = "heads";
            TableSite t = TableMessageEvent.m_gameTable.GetTableSiteByDSite(seat);
            if (t.m_player.userSex == 1)
            {
                personUi.sex = Sex.Man;
            }
            else
            {
                personUi.sex = Sex.Women;
            }
            if (SetHeadIcon != null)
            {
                SetHeadIcon(personUi, t.m_player.userSex);
            }
            ShowMoneyStack(seat, t.getCurMoney());
            // The hat is drawn by sex from listManHats. For example, a woman drawing 3 gets
            // "heads10", and a man drawing 3 gets "heads03". The head's rotation is zeroed so a
            // tilt left by an earlier animation does not carry over.
            headPrefix += GetHat(personUi.sex);
            Quaternion angle = personUi.person.headSprite.transform.localRotation;
            angle.eulerAngles = Vector3.zero;
            personUi.person.headSprite.transform.localRotation = angle;
            personUi.person.headSprite.spriteName = headPrefix;
            personUi.person.headSprite.MakePixelPerfect();

            personAnimation.InitHeadAnimation(seat);
            // Rebuilds each action's texture animation so a new player at this seat starts every
            // hand animation from its first frame.
            ResetUITextureAnimation(personUi.person.actions[CharacterAction.BetPot]);
            ResetUITextureAnimation(personUi.person.actions[CharacterAction.Bet]);
            ResetUITextureAnimation(personUi.person.actions[CharacterAction.LookCard]);
            ResetUITextureAnimation(personUi.person.actions[CharacterAction.OtherLookCard]);
            ResetUITextureAnimation(personUi.person.actions[CharacterAction.Fold]);
            ResetUITextureAnimation(personUi.person.actions[CharacterAction.CollectMoney]);
        }

        /// <summary>
        /// Destroys the UITextureAnimation and adds a new one with the same textures, FPS, loop and
        /// snap settings, which drops any playback position. The texture list must not be empty,
        /// because its first entry is shown right away.
        /// </summary>
        private void ResetUITextureAnimation(GameObject original)
        {
            UITextureAnimation uta = original.GetComponent<UITextureAnimation>();
            if (uta != null)
            {
                List<Texture> spriteNames = uta.mSpriteNames;
                int fps = uta.mFPS;
                bool loop = uta.mLoop;
                bool snap = uta.mSnap;
                GameObject.Destroy(uta);
                uta = original.AddComponent<UITextureAnimation>();
                uta.mSpriteNames = spriteNames;
                uta.mLoop = loop;
                uta.mSnap = snap;
                uta.mFPS = fps;
                original.GetComponent<UITexture>().mainTexture = spriteNames[0];
            }
        }

        /// <summary>
        /// The seats are filled after a delay of 0.384 through the shared delayCoroutine. Calling
        /// StartSettlement in between replaces this pending action, since both use that helper.
        /// </summary>
        public void InitPerson()
        {
            delayCoroutine.Set(0.384f, ExecuteShowPerson);
            delayCoroutine.Play();
        }
        /// <summary>
        /// Seat 0 only has its head rotation reset here, because ShowSelfPerson handles the rest of
        /// it. Every other seat with a TableSite is shown through ShowPerson, and
        /// ShowPersonComplete fires after the loop even when no seat was shown.
        /// </summary>
        private void ExecuteShowPerson()
        {
            GameTable gameTable = TableMessageEvent.m_gameTable;
            for (int i = 0; i < gameTable.site_count; i++)
            {
                //进桌请求id时，第一个人物图标统一调整为正确的方向
                if (i == 0)
                {
                    PersonUI personUi = personUiDictionary[i];
                    Quaternion angle = personUi.person.headSprite.transform.localRotation;
                    angle.eulerAngles = Vector3.zero;
                    personUi.person.headSprite.transform.localRotation = angle;
                    continue;
                }
                TableSite tableSite = gameTable.GetTableSiteByDSite(i);
                if (tableSite != null)
                {
                    ShowPerson(i);
                }
            }
            if (ShowPersonComplete != null)
            {
                ShowPersonComplete();
            }
        }

        /// <summary>
        /// 给人物选择一个语音编号
        /// </summary>
        private int GetAudioNumber()
        {
            // Returns -1 when the pool is empty, so at most four other seats get a voice between
            // refills. A drawn number is removed, so two seats never share a voice number within
            // one fill.
            if (listAudio.Count == 0)
            {
                return -1;
            }
            int index = Random.Range(0, listAudio.Count);
            int result = listAudio[index];
            listAudio.RemoveAt(index);
            return result;
        }
        /// <summary>
        /// 按性别获得显示的头像
        /// </summary>
        /// <param name="sex"></param>
        /// <returns></returns>
        private string GetHat(Sex sex)
        {
            // The pool must not be empty, because index 0 of an empty list would be read. Women's
            // hats are shifted by 7, so the seven values 2 to 8 map to 9 to 15 for women. Values
            // below 10 get a leading zero: 8 gives "08" and 9 gives "09".
            int index = Random.Range(0, listManHats.Count);
            int hatCount = listManHats[index];
            string number = string.Empty;
            listManHats.RemoveAt(index);
            if (sex == Sex.Women)
            {
                hatCount += 7;
            }
            if (hatCount < 10)
            {
                number = "0" + hatCount;
            }
            else
            {
                number = hatCount.ToString();
            }
            return number;
        }
        /// <summary>
        /// Plays the leave clip "x" and hides the character after the clip's length. The null
        /// checks cover a CancleData that ran while the coroutine waited.
        /// </summary>
        private System.Collections.IEnumerator OutTableAnimation(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];
            float delayTime = personUi.person.body.GetComponent<Animation>()["x"].length;
            personUi.person.body.GetComponent<Animation>().Play("x");
            yield return new WaitForSeconds(delayTime);
            if (personUi.person != null && personUi.person.character != null)
            {
                personUi.person.character.SetActive(false);
            }
        }
        /// <summary>
        /// 清除其他用户
        /// </summary>
        public void ClearOtherPerson()
        {
            // The pointer is cleared, and head colliders stay off for one second so presses on
            // departing players do not open info cards during the leave animations.
            personAnimation.TurnTo(-1);
            EnableHeadBoxColider(false);
            Main.instance.StartCoroutine(DelayEnableHeadBoxColider());
            foreach (var item in personUiDictionary)
            {
                if (item.Key == 0)
                {
                    continue;
                }
                if (item.Value == null || item.Value.person == null)
                {
                    continue;
                }
                Main.instance.StartCoroutine(OutTableAnimation(item.Key));
            }
        }

        private System.Collections.IEnumerator DelayEnableHeadBoxColider()
        {
            yield return new WaitForSeconds(1f);
            EnableHeadBoxColider(true);
        }
        private void EnableHeadBoxColider(bool state)
        {
            foreach (var item in personUiDictionary)
            {
                if (item.Value == null || item.Value.person == null)
                {
                    continue;
                }
                item.Value.person.headParent.GetComponent<BoxCollider>().enabled = state;
            }
        }

        /// <summary>
        /// A positive amount shows the pile sprite that roomConfig picks for this room. Zero or a
        /// negative amount hides the pile.
        /// </summary>
        private void ShowMoneyStack(int seat, int money)
        {
            PersonUI personUi = personUiDictionary[seat];
            if (money > 0)
            {
                personUi.moneyStack.parent.SetActive(true);
                personUi.moneyStack.sprite.spriteName = moneyStackIcons[roomConfig.GetMoneyStackIndex(money)];
                personUi.moneyStack.sprite.MakePixelPerfect();
            }
            else
            {
                personUi.moneyStack.parent.SetActive(false);
            }
        }
        #endregion

        #region 人物数据的加入或离开
        /// <summary>
        /// 重置数据且离开
        /// </summary>
        public void RemovePerson(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];
            personUi.person.character.SetActive(false);
        }
        /// <summary>
        /// Writes selfMoney, which exists only on seat 0, so this is only valid for the local seat.
        /// </summary>
        public void RefreshInitMoney(int seat, int tableid)
        {
            PersonUI personUi = personUiDictionary[seat];
            int state = TableMessageEvent.GetMyTableMoney(tableid);
            personUi.selfMoney.label.text = state.ToString();
            ShowMoneyStack(seat, state);
        }

        public void RefreshSelfMoney()
        {
            TableSite selfTableSite = TableMessageEvent.m_gameTable.GetTableSiteByDSite(0);
            PersonUI personUi = personUiDictionary[0];
            int selfMoney = selfTableSite.getCurMoney();
            personUi.selfMoney.label.text = selfMoney.ToString();
            ShowMoneyStack(0, selfMoney);
        }
        #endregion

        #region 各玩家动作
        /// <summary>
        /// The deal animation and the ante chip flights start together. The dealer reports its end
        /// through DealCardComplete.
        /// </summary>
        public void DealCard(int[] moneys)
        {
            JinHuaBarSoundPlay.PlayEffectSound("12");
            jinHuaBarDealCard.Play(moneys);
            BetFrontNote(moneys);
        }

        /// <summary>
        /// allPlayerBetPot walks the amounts and calls BetPot and RefreshBetPotUi for the seats it
        /// handles.
        /// </summary>
        private void BetFrontNote(int[] moneys)
        {
            allPlayerBetPot.Set(moneys);
            allPlayerBetPot.BetPot = BetPot;
            allPlayerBetPot.RefreshBetPotUi = RefreshBetPotUi;
            allPlayerBetPot.Play();
        }

        public void DealCardComplete()
        {
            if (DealerEndToServer != null)
            {
                DealerEndToServer();
            }
        }

        /// <summary>
        /// Starts the named clip at time 0 with speed -1.
        /// </summary>
        private void RewindDealCard(GameObject original, string aniName)
        {
            original.GetComponent<Animation>()[aniName].time = 0f;
            original.GetComponent<Animation>()[aniName].speed = -1f;
            original.GetComponent<Animation>().Play(aniName);
        }

        /// <summary>
        /// Every other hand pose is switched off first, so only the idle pose is left showing.
        /// </summary>
        public void Idle(int seat)
        {
            HideHand(seat);
            PersonUI personUi = personUiDictionary[seat];
            personUi.person.actions[CharacterAction.Idle].SetActive(true);
        }

        /// <summary>
        /// The bet voice plays only when requested and PlayBetSound is set. Chips fly through
        /// personAnimation, which reports the amount to RefreshBetUi. For seats other than 0, the
        /// other-look poker clip is rewound so the cards drop back after a look.
        /// </summary>
        public void Bet(int seat, int money, bool isPlaySound)
        {
            PersonUI personUi = personUiDictionary[seat];
            if (PlayBetSound != null && isPlaySound)
            {
                PlayBetSound(seat, personUi.Number, personUi.sex);
            }
            personAnimation.Bet(seat, money, 0.4f);
            personAnimation.RefreshBetUi = RefreshBetUi;
            if (seat != 0)
            {
                AnimationPlay.Rewind(personUi.person.zjhPoker.pokerParent, poker_OtherLookCard);
            }
        }

        private void BetBeforeSoundPlay()
        {
            JinHuaBarSoundPlay.PlayEffectSound("04");
        }
        private void BetAfterSoundPlay()
        {
            JinHuaBarSoundPlay.PlayEffectSound("05");
        }

        /// <summary>
        /// The pot sound goes through PlayEffectSound, while Bet uses PlayBetSound. The hand poses
        /// are cleared before the chips fly.
        /// </summary>
        public void BetPot(int seat, int money)
        {
            if (PlayEffectSound != null)
            {
                PlayEffectSound("03");
            }
            HideHand(seat);
            personAnimation.BetPot(seat, money, 0.2f);
        }

        /// <summary>
        /// data[0] is the seat, and for the local seat the rest are the card sprite names in order.
        /// For example, {0, 12, 25, 38} sets the three face sprites to "12", "25" and "38". The
        /// local seat plays the self-look clips. Other seats play the other-look clips and show the
        /// ming badge, since their cards stay hidden.
        /// </summary>
        public void LookCard(int[] data)
        {
            int seat = data[0];
            HideHand(seat);
            PersonUI personUi = personUiDictionary[seat];
            JinHuaBarSoundPlay.PlayPersonSound(personUi.Number, personUi.sex, JinHuaBarSoundPlay.PersonAction.Look);
            JinHuaBarSoundPlay.PlayEffectSound("07");
            ShowAnPoker(seat);
            if (seat == 0)
            {
                personAnimation.SelfTurnTo(0);
                for (int i = 0, j = 1; j < data.Length; j++, i++)
                {
                    personUi.person.zjhPoker.mingSprites[i].spriteName = data[j].ToString();
                }
                personUi.person.headParent.GetComponent<Animation>().Play(head_SelfLookCard);
                AnimationPlay.Play(personUi.person.zjhPoker.pokerParent, poker_SelfLookCard);
                GameObject go = personUi.person.actions[CharacterAction.LookCard];
                go.GetComponent<UIWidget>().enabled = true;
                UITextureAnimation uta = personUi.person.actions[CharacterAction.LookCard].GetComponent<UITextureAnimation>();
                uta.enabled = true;
                uta.Reset();
            }
            else
            {
                personUi.person.headParent.GetComponent<Animation>().Play(head_OtherLookCard);
                GameObject go = personUi.person.actions[CharacterAction.OtherLookCard];
                go.GetComponent<UIWidget>().enabled = true;
                AnimationPlay.Play(personUi.person.zjhPoker.pokerParent, poker_OtherLookCard);
                UITextureAnimation uta = personUi.person.actions[CharacterAction.OtherLookCard].GetComponent<UITextureAnimation>();
                uta.enabled = true;
                uta.Reset();
                personUi.mingPai.SetActive(true);
            }
        }

        /// <summary>
        /// Replaces the dealt cards with the seat's own clone, enables both the back and face
        /// sprites, and jumps straight to the last frame of the self-look clip so the faces show at
        /// once. cardDatas must not be longer than the three face sprites.
        /// </summary>
        public void ShowCard(int seat, int[] cardDatas)
        {
            PersonUI personUi = personUiDictionary[seat];
            cardOneCollects[seat].SetActive(false);
            cardTwoCollects[seat].SetActive(false);
            cardThreeCollects[seat].SetActive(false);
            for (int i = 0; i < personUi.person.zjhPoker.anSprites.Length; i++)
            {
                personUi.person.zjhPoker.mingSprites[i].enabled = true;
                personUi.person.zjhPoker.anSprites[i].enabled = true;
            }
            for (int i = 0; i < cardDatas.Length; i++)
            {
                personUi.person.zjhPoker.mingSprites[i].spriteName = cardDatas[i].ToString();
                personUi.person.zjhPoker.mingSprites[i].MakePixelPerfect();
            }
            AnimationPlay.PlayAnimationLastFrame(personUi.person.zjhPoker.pokerParent.GetComponent<Animation>(), poker_SelfLookCard, WrapMode.Once);
        }

        /// <summary>
        /// Does nothing while the seat's previous transparent reveal is still running. Otherwise it
        /// sets the faces, hides the clone and hands the seat to showTransparentPoker with the
        /// value 0.2.
        /// </summary>
        public void ShowCardTransparent(int seat, int[] cardDatas)
        {
            if (showTransparentPoker[seat].IsComplete)
            {

                PersonUI personUi = personUiDictionary[seat];
                cardOneCollects[seat].SetActive(false);
                cardTwoCollects[seat].SetActive(false);
                cardThreeCollects[seat].SetActive(false);

                for (int i = 0; i < personUi.person.zjhPoker.anSprites.Length; i++)
                {
                    personUi.person.zjhPoker.mingSprites[i].enabled = true;
                    personUi.person.zjhPoker.anSprites[i].enabled = true;
                }
                for (int i = 0; i < cardDatas.Length; i++)
                {
                    personUi.person.zjhPoker.mingSprites[i].spriteName = cardDatas[i].ToString();
                    personUi.person.zjhPoker.mingSprites[i].MakePixelPerfect();
                }
                personUi.person.zjhPoker.pokerParent.SetActive(false);
                showTransparentPoker[seat].Set(personUi, 0.2f);
                showTransparentPoker[seat].Play();
            }
        }

        /// <summary>
        /// Backs are enabled for every seat, but faces only for seat 0, so other players' cards
        /// stay face-down.
        /// </summary>
        private void ShowAnPoker(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];

            cardOneCollects[seat].SetActive(false);
            cardTwoCollects[seat].SetActive(false);
            cardThreeCollects[seat].SetActive(false);

            for (int i = 0; i < personUi.person.zjhPoker.anSprites.Length; i++)
            {
                //if seat is not client then seat can''t see mingPai's transparent poker
                if (seat == 0)
                {
                    personUi.person.zjhPoker.mingSprites[i].enabled = true;
                }
                personUi.person.zjhPoker.anSprites[i].enabled = true;

            }
        }
        /// <summary>
        /// Enables every back sprite on the local fold clone, which the fold clip then animates.
        /// </summary>
        private void ShowSelfFoldPoker()
        {
            PersonUI personUi = personUiDictionary[0];

            cardOneCollects[0].SetActive(false);
            cardTwoCollects[0].SetActive(false);
            cardThreeCollects[0].SetActive(false);

            Transform foldPoker = personUi.person.zjhPoker.selfFoldPoker.transform.Find("poker_an");
            UISprite[] sps = foldPoker.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].enabled = true;
            }
        }
        /// <summary>
        /// Makes the local seat's face sprites 70 percent opaque. RecoveryPoker uses this for state
        /// 2.
        /// </summary>
        private void SetSelfAlpha()
        {
            PersonUI personUi = personUiDictionary[0];
            for (int i = 0; i < personUi.person.zjhPoker.mingSprites.Length; i++)
            {
                UnityEngine.Color color = personUi.person.zjhPoker.mingSprites[i].color;
                color.a = 0.7f;
                personUi.person.zjhPoker.mingSprites[i].color = color;
            }
        }
        /// <summary>
        /// data[0] is skipped, and the rest are the face sprite names, as in LookCard. The backs
        /// are disabled first so only the faces show when showTransparentPoker brings the seat's
        /// poker back with the value 1.
        /// </summary>
        public void ShowSelfTransparentPoker(int[] data)
        {
            PersonUI personUi = personUiDictionary[0];
            HideSelfAnPoker();
            for (int i = 0, j = 1; j < data.Length; j++, i++)
            {
                personUi.person.zjhPoker.mingSprites[i].enabled = true;
                personUi.person.zjhPoker.mingSprites[i].spriteName = data[j].ToString();
                personUi.person.zjhPoker.mingSprites[i].MakePixelPerfect();
            }
            personUi.person.zjhPoker.pokerParent.SetActive(false);
            showTransparentPoker[0].Set(personUi, 1f);
            showTransparentPoker[0].Play();
        }

        private void HideSelfAnPoker()
        {
            PersonUI personUi = personUiDictionary[0];
            for (int i = 0; i < personUi.person.zjhPoker.anSprites.Length; i++)
            {
                personUi.person.zjhPoker.anSprites[i].enabled = false;
            }
        }
        /// <summary>
        /// isSelfFlod chooses the local follow-up. A chosen fold triggers CheckLuckBox and a
        /// timeout fold triggers TimeOutFold, and both apply only to seat 0. Other seats get the
        /// fold voice and animation only.
        /// </summary>
        public void Flod(int seat, bool isSelfFlod)
        {
            if (seat == 0 && HideAutoCall != null)
            {
                HideAutoCall();
            }
            if (seat == 0)
            {
                personAnimation.SelfTurnTo(0);
            }
            HideHand(seat);
            PersonUI personUi = personUiDictionary[seat];
            JinHuaBarSoundPlay.PlayPersonSound(personUi.Number, personUi.sex, JinHuaBarSoundPlay.PersonAction.Fold);
            if (isSelfFlod)
            {
                if (seat == 0 && CheckLuckBox != null)
                {
                    CheckLuckBox();
                }
            }
            else
            {
                if (seat == 0 && TimeOutFold != null)
                {
                    TimeOutFold();
                }
            }
            PlayFoldAnimation(seat);
        }

        /// <summary>
        /// The fold used by compares. It shows the lose effect for 2 seconds, plays the lose voice
        /// after 0.8, and calls FoldAfterOpeator for any seat, not only the local one.
        /// </summary>
        public void BetterFlod(int seat)
        {
            if (seat == 0 && HideAutoCall != null)
            {
                HideAutoCall();
            }
            if (seat == 0)
            {
                personAnimation.SelfTurnTo(0);
            }
            HideHand(seat);
            PersonUI personUi = personUiDictionary[seat];
            personUi.loseEffect.SetActive(true);
            Main.instance.StartCoroutine(DelayStopLoseEffect(seat));
            Main.instance.StartCoroutine(DelayPlayLose(personUi));
            if (FoldAfterOpeator != null)
            {
                FoldAfterOpeator(seat);
            }
            PlayFoldAnimation(seat);
        }
        /// <summary>
        /// 延迟停止查看底豆特效
        /// </summary>
        private System.Collections.IEnumerator DelayStopLoseEffect(int seat)
        {
            yield return new WaitForSeconds(2f);
            // The dictionary or the effect may be gone after the 2-second wait, for example after
            // CancleData, so any exception here is swallowed.
            try
            {
                PersonUI pui = personUiDictionary[seat];
                pui.loseEffect.SetActive(false);
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// The local seat folds on its separate selfFoldPoker clone. When mingPai is set, its
        /// normal clone is hidden and faded back as a transparent face view, and otherwise its
        /// backs are hidden. Other seats fold their normal clone with backs shown. The ming badge
        /// is cleared for every seat.
        /// </summary>
        private void PlayFoldAnimation(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];
            personUi.person.headParent.GetComponent<Animation>().Play(head_Fold);
            GameObject go = personUi.person.actions[CharacterAction.Fold];
            go.GetComponent<UIWidget>().enabled = true;
            UITextureAnimation uta = personUi.person.actions[CharacterAction.Fold].GetComponent<UITextureAnimation>();
            uta.enabled = true;
            uta.Reset();
            if (seat == 0)
            {
                ShowSelfFoldPoker();
                if (mingPai)
                {
                    personUi.person.zjhPoker.pokerParent.SetActive(false);
                    showTransparentPoker[0].Set(personUi, 1f);
                    showTransparentPoker[0].Play();
                }
                else
                {
                    for (int i = 0; i < personUi.person.zjhPoker.anSprites.Length; i++)
                    {
                        personUi.person.zjhPoker.anSprites[i].enabled = false;
                    }
                }

                AnimationPlay.Play(personUi.person.zjhPoker.selfFoldPoker, poker_Fold);
            }
            else
            {
                ShowAnPoker(seat);
                AnimationPlay.Play(personUi.person.zjhPoker.pokerParent, poker_Fold);
            }
            personUi.mingPai.SetActive(false);

        }
        private System.Collections.IEnumerator DelayPlayLose(PersonUI personUi)
        {
            yield return new WaitForSeconds(0.8f);
            JinHuaBarSoundPlay.PlayPersonSound(personUi.Number, personUi.sex, JinHuaBarSoundPlay.PersonAction.Lose);
        }

        public void SelfLoseEffect()
        {
            PersonUI personUi = personUiDictionary[0];
            Main.instance.StartCoroutine(loseEffect(personUi.person.headBoomEffect));
        }
        /// <summary>
        /// Waits 0.5, turns the effect on, restarts its texture animation twice 0.5 apart and then
        /// hides it, about 1.5 in total. A null effect ends the coroutine before anything is shown,
        /// and errors while hiding are swallowed.
        /// </summary>
        private System.Collections.IEnumerator loseEffect(GameObject effect)
        {
            yield return new WaitForSeconds(0.5f);
            if (effect == null)
            {
                yield break;
            }

            effect.SetActive(true);
            GameObject spriteObject = effect.transform.Find("Sprite").gameObject;
            UITextureAnimation spriteAnimation = spriteObject.GetComponent<UITextureAnimation>();
            spriteAnimation.enabled = true;
            UITexture sprite = spriteObject.GetComponent<UITexture>();
            sprite.enabled = true;
            JinHuaBarSoundPlay.PlayEffectSound("10");
            for (int i = 0; i < 2; i++)
            {
                if (spriteAnimation != null)
                {
                    spriteAnimation.Reset();
                }

                yield return new WaitForSeconds(0.5f);
            }
            try
            {
                spriteAnimation.enabled = false;
                sprite.enabled = false;
                effect.SetActive(false);
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #region 结算
        /// <summary>
        /// PlayShowCard is read at this call, so a delegate assigned later is not used. This also
        /// replaces any action pending on delayCoroutine.
        /// </summary>
        public void StartSettlement()
        {
            delayCoroutine.Set(1f, PlayShowCard);
            delayCoroutine.Play();
        }

        /// <summary>
        /// Null or empty scores skip settlement entirely. The helper is cleared, wired to this
        /// view's callbacks and fed the shapes, scores and seat widgets. When it finishes it calls
        /// ShowCardShapeComplete with the winning seats.
        /// </summary>
        public void ShowCardShape(List<CardShape> cardShapes, int[] scores, int juBaoPenCarbCount)
        {
            if (scores == null || scores.Length == 0)
            {
                return;
            }
            settlementCardShape.Clear();
            settlementCardShape.TurnTo = TurnTo;
            settlementCardShape.PlayYouWinEffect = PlayYouWinEffect;
            settlementCardShape.PlayCardShapeEffect = PlayCardShapeEffect;
            settlementCardShape.PlayJuBaoPen = PlayJuBaoPenCallBack;
            settlementCardShape.Complete = ShowCardShapeComplete;
            settlementCardShape.Set(cardShapes, scores, juBaoPenCarbCount, personUiDictionary);
            settlementCardShape.Play();
        }
        /// <summary>
        /// The bet labels are hidden before the chips return, so no amount stays shown while the
        /// pot moves.
        /// </summary>
        private void ShowCardShapeComplete(List<int> winSeats)
        {
            HideTableMoneyUI();
            if (BackChipStart != null)
            {
                BackChipStart();
            }
            BackChip(winSeats);
        }
        /// <summary>
        /// StartNextPart is read when this runs and fires when personAnimation finishes returning
        /// chips.
        /// </summary>
        public void BackChip(List<int> winSeats)
        {
            personAnimation.SetBackComplete(StartNextPart);
            // One winner takes the pot directly. For a tie, personAnimation is told the number of
            // winners first and then split-plays once per winner, so {1, 3} gives count 2 and two
            // calls.
            if (winSeats.Count == 1)
            {
                int winSeat = winSeats[0];
                personAnimation.PlayBack(winSeat);
            }
            else
            {
                personAnimation.SetPingFenCount(winSeats.Count);
                for (int i = 0; i < winSeats.Count; i++)
                {
                    int winSeat = winSeats[i];
                    personAnimation.PlayBackByPingFen(winSeat);
                }
            }
        }
        #endregion
        /// <summary>
        /// Disables the widget of every action pose. Callers then enable the one pose they want, so
        /// at most that one shows afterward.
        /// </summary>
        private void HideHand(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];
            foreach (var item in personUi.person.actions.Values)
            {
                UIWidget uw = item.GetComponent<UIWidget>();
                if (uw != null)
                {
                    uw.enabled = false;
                }
            }
        }

        /// <summary>
        /// The pointer moves only when all five delayed folds and compare helpers report complete.
        /// Otherwise the move is deferred, but the seat is still stored, so GzyiComplete or
        /// PlayTurnTo can apply it later.
        /// </summary>
        public void TurnTo(int arrivedSeat)
        {
            bool executeState = true;
            for (int i = 0; i < 5; i++)
            {
                if (!delayFold[i].IsComplete || !jinHuaBarBetterCard[i].IsComplete)
                {
                    executeState = false;
                }
            }
            if (executeState)
            {
                personAnimation.TurnTo(arrivedSeat);
            }
            currentTalkSeat = arrivedSeat;
        }
        /// <summary>
        /// For each occupied site, the money pile is sized from the player's hand chips, and seat
        /// 0's money label is updated too. Empty sites are left unchanged.
        /// </summary>
        public void RefreshTableMoneyUI(JinHuaBarPlayerGameStateProxy gps)
        {
            int siteCount = TableMessageEvent.m_gameTable.site_count;
            PlayerState[] states = new PlayerState[siteCount];
            for (int i = 0; i < siteCount; i++)
            {
                TableSite ts = TableMessageEvent.m_gameTable.GetTableSiteByDSite(i);
                PersonUI personUi = personUiDictionary[i];
                if (ts != null)
                {
                    PlayerState ps = gps.GetPlayerState(i);
                    ShowMoneyStack(i, ps.handChipCount);
                    if (i == 0)
                    {
                        personUi.selfMoney.label.text = ps.handChipCount.ToString();
                    }                      
                }
                else
                {
                    
                }
            }
        }

        /// <summary>
        /// Zero hides the seat's bet label if it is showing. Any other amount shows it and widens
        /// the background to the label width plus 8.
        /// </summary>
        public void RefreshBetPotUi(int seat, int chipCount)
        {
            PersonUI personUi = personUiDictionary[seat];
            UIFadeInOut fi = personUi.betMoney.parent.GetComponent<UIFadeInOut>();
            if (chipCount == 0)
            {
                if (fi.IsShow)
                {
                    fi.hide();
                }
            }
            else
            {
                fi.show();
                personUi.betMoney.label.text = chipCount.ToString();
                personUi.betMoney.sprite.width = personUi.betMoney.label.width + 8;
            }
        }
        /// <summary>
        /// 一次只允许显示一个头顶下注ui
        /// </summary>
        public void RefreshBetUi(int seat, int chipCount)
        {
            // Zero is ignored. Otherwise only one bet label may show: if this seat's is already
            // up, the others are hidden, and if not, all are hidden before this one fades in.
            if (chipCount == 0)
            {
                return;
            }
            PersonUI personUi = personUiDictionary[seat];
            personUi.betMoney.parent.SetActive(true);
            UIFadeInOut fi = personUi.betMoney.parent.GetComponent<UIFadeInOut>();
            if (fi.IsShow)
            {
                HideTableMoneyUI(seat);
            }
            else
            {
                HideTableMoneyUI();
                fi.show();
            }
            personUi.betMoney.label.text = chipCount.ToString();
            personUi.betMoney.sprite.width = personUi.betMoney.label.width + 8;
        }
        /// <summary>
        /// Hides every shown bet label except the given seat's, over the game table's site count.
        /// </summary>
        public void HideTableMoneyUI(int noContentSeat)
        {
            int siteCount = TableMessageEvent.m_gameTable.site_count;
            for (int i = 0; i < siteCount; i++)
            {
                if (i == noContentSeat)
                {
                    continue;
                }
                if (personUiDictionary.ContainsKey(i))
                {
                    PersonUI personUi = personUiDictionary[i];
                    UIFadeInOut fi = personUi.betMoney.parent.GetComponent<UIFadeInOut>();
                    if (fi.IsShow)
                    {
                        fi.hide();
                    }
                }
            }
        }
        /// <summary>
        /// Needs a current game table, because the site count comes from it.
        /// </summary>
        public void HideTableMoneyUI()
        {
            int siteCount = TableMessageEvent.m_gameTable.site_count;
            for (int i = 0; i < siteCount; i++)
            {
                if (personUiDictionary.ContainsKey(i))
                {
                    PersonUI personUi = personUiDictionary[i];
                    UIFadeInOut fi = personUi.betMoney.parent.GetComponent<UIFadeInOut>();
                    if (fi.IsShow)
                    {
                        fi.hide();
                    }
                }
            }
        }

        public void SetBankPosition(int seat)
        {
            PersonUI personUi = personUiDictionary[seat];
            personUi.banker.SetActive(true);
        }

        /// <summary>
        /// 隐藏所有庄位置
        /// </summary>
        private void HideBank()
        {
            // Without a game table there are no sites to loop over, so the banker marks are left
            // as they are.
            if (TableMessageEvent.m_gameTable == null)
            {
                return;
            }
            int siteCount = TableMessageEvent.m_gameTable.site_count;
            for (int i = 0; i < siteCount; i++)
            {
                if (personUiDictionary.ContainsKey(i))
                {
                    PersonUI personUi = personUiDictionary[i];
                    personUi.banker.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Moves the shared timer to this seat, starts it and points at the seat. Seats other than
        /// 0 get 3 more, so a time of 15 runs as 18 there. The alarm and disconnect callbacks are
        /// assigned again on each start.
        /// </summary>
        public void StartTimer(int seat, int time)
        {
            PersonUI personUi = personUiDictionary[seat];
            GameObject timer = timerTemplete;
            timer.SetActive(true);
            timer.transform.parent = personUi.timer.transform;
            timer.transform.localPosition = Vector3.zero;
            timer.transform.localRotation = Quaternion.identity;
            alarmClock.alarmSound = AlarmSoundPlay;
            alarmClock.disconnection = ShowDisconnectionTip;
            alarmClock.Begin(seat, seat == 0 ? time : time + 3, 0.05f);
            TurnTo(seat);
        }

        /// <summary>
        /// The bubble direction follows the seat's place on the table. Seat numbers outside 0 to 4
        /// keep MiddleBottom.
        /// </summary>
        private void ShowDisconnectionTip(int seat)
        {
            PersonUI pui = personUiDictionary[seat];
            TipDirection td = TipDirection.MiddleBottom;
            switch (seat)
            {
                case 0:
                    td = TipDirection.MiddleBottom;
                    break;
                case 1:
                    td = TipDirection.RightBottom;
                    break;
                case 2:
                    td = TipDirection.RightTop;
                    break;
                case 3:
                    td = TipDirection.LeftTop;
                    break;
                case 4:
                    td = TipDirection.LeftBottom;
                    break;
            }
            GameFacade.Instance.SendNotification("BubbleMediatorshow disconnection tip", new BubbleMessage(seat, td, pui.talkInfoTipPosition, 60));
        }

        private void AlarmSoundPlay()
        {
            JinHuaBarSoundPlay.PlayEffectSound("13");
        }
        public void StopTimer()
        {
            alarmClock.Stop();
        }
        public void RefreshTimer(int time)
        {
            alarmClock.RefreshTimer(time);
        }
        /// <summary>
        /// Resets the tween factor to 0 before playing, so the color tween restarts from its start
        /// each time.
        /// </summary>
        public void PlayGameTableAnimation()
        {
            TweenColor tc = gameTable.GetComponent<TweenColor>();
            tc.enabled = true;
            tc.tweenFactor = 0f;
            tc.PlayForward();
        }

        /// <summary>
        /// Both award labels have their alpha, position and scale tweens restarted from the start.
        /// The text is only set for a positive amount, so zero or a loss keeps whatever text the
        /// labels already had.
        /// </summary>
        public void ShowAwardTip(int seat, int money)
        {
            PersonUI personUi = personUiDictionary[seat];
            personUi.awardTip.parent.SetActive(true);
            GameObject label = personUi.awardTip.label.gameObject;
            TweenAlpha tAlpha = label.GetComponent<TweenAlpha>();
            tAlpha.enabled = true;
            tAlpha.tweenFactor = 0;
            tAlpha.PlayForward();
            TweenPosition tPosition = label.GetComponent<TweenPosition>();
            tPosition.enabled=true;
            tPosition.tweenFactor = 0;
            tPosition.PlayForward();
            TweenScale tScale = label.GetComponent<TweenScale>();
            tScale.enabled = true;
            tScale.tweenFactor = 0;
            tScale.PlayForward();


            GameObject label2 = personUi.awardTip.label2.gameObject;
            TweenAlpha tAlpha2 = label2.GetComponent<TweenAlpha>();
            tAlpha2.enabled = true;
            tAlpha2.tweenFactor = 0;
            tAlpha2.PlayForward();
            TweenPosition tPosition2 = label2.GetComponent<TweenPosition>();
            tPosition2.enabled = true;
            tPosition2.tweenFactor = 0;
            tPosition2.PlayForward();
            TweenScale tScale2 = label2.GetComponent<TweenScale>();
            tScale2.enabled = true;
            tScale2.tweenFactor = 0;
            tScale2.PlayForward();
            if (money > 0)
            {
                personUi.awardTip.label.text = "+" + money.ToString();
                personUi.awardTip.label2.text = "+" + money.ToString();
            }
        }
        /// <summary>
        /// 发送说话消息
        /// </summary>
        public void ShowTalkInfo(int seat, string msg)
        {
            PersonUI pui = personUiDictionary[seat];
            if (SendShowtalkTip != null)
            {
                SendShowtalkTip(seat, pui.talkInfoTipPosition, msg);
            }
        }
        /// <summary>
        /// 恢复牌局
        /// </summary>
        /// <param name="seat">恢复人的座位</param>
        /// <param name="state">恢复人的状态：0 暗牌   1 明牌</param>
        /// <param name="pokerDatas">查完牌以后恢复，查完牌两张牌的值从小到大排序传来</param>
        public void RecoveryPoker(int seat, int state, int[] pokerDatas)
        {
            // state 0 shows backs, and state 1 shows faces for seat 0 or the ming badge for other
            // seats. In state 2 only seat 0 is restored, with faces at 70 percent opacity.
            // Recovering seat 0 in state 1 also turns mingPai on, so a later fold uses the
            // transparent view.
            if (seat == 0 && state == 1)
            {
                mingPai = true;
            }
            switch (state)
            {
                case 0:
                    RecoveryAnPoker(seat);
                    break;
                case 1:
                    RecoveryMingPoker(seat, pokerDatas);
                    break;
                case 2:
                    if (seat == 0)
                    {
                        RecoveryMingPoker(seat, pokerDatas);
                        SetSelfAlpha();
                    }
                    break;
            }
        }
        /// <summary>
        /// 恢复能看到自己数值的牌
        /// </summary>
        public void RecoveryMingPoker(int seat, int[] pokerDatas)
        {
            // Seat 0 needs card values. Without them nothing is restored for it, while other seats
            // never read pokerDatas.
            if (seat == 0 && pokerDatas == null)
            {
                return;
            }
            ShowAnPoker(seat);
            PersonUI personUi = personUiDictionary[seat];
            if (seat == 0)
            {
                for (int i = 0; i < pokerDatas.Length; i++)
                {
                    personUi.person.zjhPoker.mingSprites[i].spriteName = pokerDatas[i].ToString();
                    personUi.person.zjhPoker.mingSprites[i].MakePixelPerfect();
                }
                AnimationPlay.PlayAnimationLastFrame(personUi.person.zjhPoker.pokerParent.GetComponent<Animation>(), poker_SelfLookCard, WrapMode.Once);
            }
            else
            {
                personUi.mingPai.SetActive(true);
            }

        }
        /// <summary>
        /// 恢复隐藏自己数值的牌
        /// </summary>
        public void RecoveryAnPoker(int seat)
        {
            // Shows backs only: the dealt cards are hidden and the face sprites disabled.
            PersonUI personUi = personUiDictionary[seat];
            cardOneCollects[seat].SetActive(false);
            cardTwoCollects[seat].SetActive(false);
            cardThreeCollects[seat].SetActive(false);
            for (int i = 0; i < personUi.person.zjhPoker.anSprites.Length; i++)
            {
                personUi.person.zjhPoker.mingSprites[i].enabled = false;
                personUi.person.zjhPoker.anSprites[i].enabled = true;
            }
        }
        public void RecoveryChip(int seat, int chipCount)
        {
            personAnimation.RecoveryChip(seat, chipCount);
        }

        public void HideAllMingPai()
        {
            foreach (var item in personUiDictionary)
            {
                PersonUI personUi = item.Value;
                if (personUi != null)
                {
                    personUi.mingPai.SetActive(false);
                }
            }
        }

        public void ShowConnectBreak(int seat)
        {
            if (seat == 0)
            {
                return;
            }
            PersonUI pui = personUiDictionary[seat];
            pui.connectBreak.SetActive(true);
        }

        public void HideConnectBreak(int seat)
        {
            if (seat == 0)
            {
                return;
            }
            PersonUI pui = personUiDictionary[seat];
            pui.connectBreak.SetActive(false);
        }

        /// <summary>
        /// 隐藏所有轻松牌型背景光效纹理
        /// </summary>
        public void HideAllCardShape()
        {
            // Fades each visible card-shape effect with the materials, properties and alphas
            // captured by GetCardShapeEffect. Effects that are not active are skipped.
            foreach (var item in personUiDictionary)
            {
                PersonUI pui = item.Value;
                if (pui != null)
                {
                    foreach (var cUi in pui.person.cardShapes.Values)
                    {
                        if (cUi.target.activeSelf)
                        {
                            ModelFadeInOut model = cUi.target.GetComponent<ModelFadeInOut>();
                            model.Set(cUi.target, cUi.mats, cUi.colorProperty, cUi.Aplas, 1f, 0f, 10f);
                            model.Play();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 接收542后的初始化ui
        /// 取消所有协程
        /// </summary>
        public void ContinueGameInitUi()
        {
            // All helpers are stopped first, so no running sequence can show seat widgets again
            // after they are reset below.
            StopExecuteCoroutine();
            foreach (var item in personUiDictionary)
            {
                PersonUI pui = item.Value;
                if (pui != null)
                {
                    UIFadeInOut fi = pui.betMoney.parent.GetComponent<UIFadeInOut>();
                    if (fi != null)
                    {
                        fi.HideUi();
                    }
                    if (pui.btnBetterCard != null)
                    {
                        pui.btnBetterCard.SetActive(false); 
                    }
                    pui.mingPai.SetActive(false);
                    pui.GuZhuYiZhi.SetActive(false);
                    // The seat timer anchors are shown again, while the shared timer itself is
                    // stopped further down.
                    pui.timer.gameObject.SetActive(true);
                    pui.awardTip.parent.SetActive(false);
                    pui.loseEffect.SetActive(false);
                    pui.person.headBoomEffect.SetActive(false);
                    if (item.Key != 0)
                    {
                        // Only seat 0 keeps its money pile between hands.
                        pui.moneyStack.parent.SetActive(false);
                    }
                    if (pui.connectBreak != null)
                    {
                        pui.connectBreak.SetActive(false);
                    }
                    HideHand(item.Key);
                    GameObject go = pui.person.actions[CharacterAction.Idle];
                    go.GetComponent<UIWidget>().enabled = true;
                    foreach (var cUi in pui.person.cardShapes.Values)
                    {
                        cUi.target.SetActive(false);
                    }
                }
            }

            for (int i = 0; i < cardOneCollects.Length; i++)
            {
                cardOneCollects[i].SetActive(false);
                cardTwoCollects[i].SetActive(false);
                cardThreeCollects[i].SetActive(false);
            }
            // The voice and hat pools are refilled, so the next players drawn get numbers from the
            // full sets again.
            listAudio.Clear();
            for (int i = 0; i < audioCount.Length; i++)
            {
                listAudio.Add(audioCount[i]);
            }
            listManHats.Clear();
            for (int i = 0; i < manHats.Length; i++)
            {
                listManHats.Add(manHats[i]);
            }
            personInfo_hide();
            // Both poker clones of every seat are rebuilt from the template, then the timer,
            // banker marks, chips and pointer are cleared and mingPai is reset.
            InstanceCreatePoker();
            StopTimer();
            HideBank();
            personAnimation.HideAllChip();
            TurnTo(-1);
            preClickSeat = -1;
            mingPai = false;
        }
        /// <summary>
        /// 出桌取消执行的相关协程
        /// </summary>
        public void StopExecuteCoroutine()
        {
            // Stops every helper registered in coroutineBases, then the ones kept outside it:
            // personAnimation, the five compare helpers and the dealer, each only when present.
            for (int i = 0; i < coroutineBases.Count; i++)
            {
                if (coroutineBases[i] != null)
                {
                    coroutineBases[i].Stop();
                }
            }
            personAnimation.StopExecuteCoroutine();
            for (int i = 0; i < 5; i++)
            {
                if (jinHuaBarBetterCard[i] != null)
                {
                    jinHuaBarBetterCard[i].StopExecuteCoroutine();
                }
            }
            if (jinHuaBarDealCard != null)
            {
                jinHuaBarDealCard.StopExecuteCoroutine();
            }
        }
    }
}
