/*
 * Drives a five-seat card-table view: it looks up per-seat widgets, character models, card clones
 * and effect materials by fixed hierarchy paths, then animates dealing, betting, checking,
 * folding, card reveal, settlement and chip return for the table's players. Every seat's widgets
 * live in one PersonUI record in personUiDictionary, keyed 0 to 4 with seat 0 as the local player,
 * and that same dictionary is handed to the chip animator, the three card dealers, the settlement
 * player and the bet-label refresher. InitView must run first so InitPersonUi can build the seat
 * records that InitCoroutine then indexes. ContinueGameInitUi resets the table between hands: it
 * stops every registered coroutine component, rebuilds the card clones and refills the random
 * voice and hat pools. Outward events go through public Action hooks, each invoked only when
 * assigned.
 */
using UnityEngine;

using System.Collections;

using GameHall; 

using System.Collections.Generic;

using JinHuaBar;
using PlayerState = JinHuaBar.PlayerState;

using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;





using System;

using PeldaVio.Comm;

namespace Showhand

{

    public class ShowhandDeskView : ViewBase

    {



        /// <summary>
        /// Seat count; it also sets both dimensions of the dealt-card grid (five deal circles by
        /// five seats) and the largest poker layout built per seat in InitPersonUi.
        /// </summary>
        const int SEATCOUNT = 5;



        #region UI对象

        /// <summary>
        /// One shared countdown object; StartTimer reparents it under the acting seat's timer
        /// transform, so at most one seat shows a countdown at a time.
        /// </summary>
        GameObject timerTemplete;



        GameObject gameTable;



        GameObject cardMachine;





        GameObject chipSprite;



        Transform chipSpriteParent;



        UITexture backgroundUITexture;



        UITexture tableInfoUITexture;



        /// <summary>
        /// Filled from the children named bg0, bg1 and so on under panel_game/background;
        /// SetRoomInfo copies one of their textures onto backgroundUITexture by room grade.
        /// </summary>
        UITexture[] roomBackgrounds; //多个房间背景



        /// <summary>
        /// One texture whose mainTexture SetRoomInfo copies onto tableInfoUITexture, whatever the
        /// room grade.
        /// </summary>
        UITexture roomTableInfos;//多个桌子背景





        /// <summary>
        /// Added to the chip root in InitPersonUi; handles chip flights, head turning and chip
        /// return, and receives seat records plus sound callbacks.
        /// </summary>
        PersonAnimation personAnimation;



        AlarmClock alarmClock;



        /// <summary>
        /// Created in InitPersonUi and configured in SetRoomInfo; supplies chip counts and the
        /// money-stack sprite index used by ShowMoneyStack.
        /// </summary>
        ShowhandRoomConfig roomConfig;

        #endregion



        ShowhandLookCard lookCardAnimation;

        AllPlayerBetPotCoroutine allPlayerBetPot;

        ShowhandDelayRefreshBetMoney delayRefreshBetMoney;

        DelayCoroutine delayCoroutine;

        /// <summary>
        /// Five fold components indexed by seat; this class only registers them in coroutineBases
        /// so StopExecuteCoroutine can halt them.
        /// </summary>
        DelayFoldCoroutine[] delayFold;

        /// <summary>
        /// Three dealers: index 0 serves DealCardFirst, 1 serves DealCard and 2 serves
        /// DealCardMore. They are not in coroutineBases; StopExecuteCoroutine stops them in a
        /// separate loop.
        /// </summary>
        ShowhandDealerCard[] dealerCard;

        ShowPerson showPerson;

        ShowhandPlayerBetMoney playerBetMoneys;

        ShowhandSettlementCardShape settlementCardShape;

        /// <summary>
        /// One fader per seat, indexed by seat number; HideGuZhuYiZhi uses fadeInOrOuts[seat] to
        /// fade that seat's all-in effect.
        /// </summary>
        ModelFadeInOut[] fadeInOrOuts;





        /// <summary>
        /// Hooks assigned by whoever owns this view; every call site in this class checks for null,
        /// so an unassigned hook just skips that step.
        /// </summary>
        public Action<int> SetFlodState;

        public Action StartNextPart;

        public Action<int, Transform, string> SendShowtalkTip;

        public Action<ShowhandSoundPlay.EffectType> PlayEffectSound;

        public Action HideAutoCall;

        public Action<int, string> PlayInteresting;

        public Action<int, string> ShowInterestingContent;

        public Action<int> FoldAfterOpeator;

        public Action DealerEndToServer;

        public Action CheckLuckBox;

        public Action<PersonUI, int> SetHeadIcon;

        public Action ShowPersonComplete;

        public Action LookCardComplete;

        public Action FirstLookCardComplete;

        public Action DealCardFirstComplete;

        public Action PlayYouWinEffect;

        public Action<int> PlayCardShapeEffect;

        public Action<int> PlayJuBaoPenCallBack;

        public Action BackChipStart;

        public Action SendLookCard;//发送看牌消息



        /// <summary>
        /// Written by TurnTo; ContinueGameInitUi and ClearOtherPerson pass -1.
        /// </summary>
        int currentTalkSeat = 0;//当前说话的玩家





        private int _baseScore = 0;



        private int _roomGrade = 0;





        /// <summary>
        /// Template for listAudio: four voice numbers, so at most four other players can be shown
        /// before ContinueGameInitUi refills the pool.
        /// </summary>
        int[] audioCount = new int[] { 1, 2, 3, 4 };//可选的音频数量

        /// <summary>
        /// Template for listManHats; GetHat draws from the copy and shifts the value by 7 for
        /// women, giving separate number ranges per sex.
        /// </summary>
        int[] manHats = new int[] { 2, 3, 4, 5, 6, 7, 8 };//男头像,7为秃头



        /// <summary>
        /// Starts empty and is filled only by ContinueGameInitUi, so ShowPerson returns without
        /// showing anyone until that reset has run.
        /// </summary>
        List<int> listAudio = new List<int>();

        /// <summary>
        /// Copy of manHats drawn down by GetHat, one entry per shown player; refilled by
        /// ContinueGameInitUi.
        /// </summary>
        List<int> listManHats = new List<int>();



        #region 动画状态节点

        string head_OtherLookCard = "headRoot_otherLookCards";

        string head_SelfLookCard = "headRoot_selfLookCards";

        string head_Fold = "headRoot_fold";

        string head_check = "headRoot_check";



        string poker_SelfLookCard = "poker";

        string poker_OtherLookCard = "look_poker";

        string poker_Fold = "fold_poker_5";

        #endregion



        /// <summary>
        /// Seat records keyed 0 to 4, created only by InitPersonUi and emptied by CancleData; most
        /// methods index it directly and throw KeyNotFoundException for a missing seat.
        /// </summary>
        Dictionary<int, PersonUI> personUiDictionary = new Dictionary<int, PersonUI>();





        string[] awardIcons = new string[] { "结算-胜利底", "结算-失败底" };



        /// <summary>
        /// Five sprite names for the money pile beside a seat; ShowMoneyStack indexes this with
        /// roomConfig.GetMoneyStackIndex, which must return 0 to 4.
        /// </summary>
        string[] moneyStackIcons = new string[] { "钱", "钱1", "钱2", "钱3", "钱4" };







        /// <summary>
        /// Row i holds the card objects found under circle i, column j the card for seat j; Fold
        /// reads cardUISpriteCollects[i][seat] with the same layout.
        /// </summary>
        List<GameObject[]> cardCollects = new List<GameObject[]>();



        /// <summary>
        /// UISprite of each object in cardCollects at the same row and column; enabled marks a
        /// dealt card currently shown on the table.
        /// </summary>
        List<UISprite[]> cardUISpriteCollects = new List<UISprite[]>();



        /// <summary>
        /// Every coroutine component created in InitCoroutine, kept so StopExecuteCoroutine can
        /// stop them all at once.
        /// </summary>
        List<CoroutineBase> coroutineBases = new List<CoroutineBase>();



        /// <summary>
        /// ClickLookCard sets this false and ignores clicks while it is false;
        /// LookCardComplete_CallBack and ContinueGameInitUi set it back to true.
        /// </summary>
        bool isLookCardComplete = true; //上次看牌动作是否完成



        /// <summary>
        /// True means the next LookCard also passes the first-look callback; ContinueGameInitUi
        /// sets it true and RecoveryPoker clears it for seat 0.
        /// </summary>
        bool isFirstlookCard = true;//是否是第一次看牌





        int preClickSeat = -1;

        /// <summary>
        /// Only forwards the asset to ViewBase; widget lookups happen later in InitView.
        /// </summary>
        public ShowhandDeskView(UIAsset asset) : base(asset)

        {



        }



        /// <summary>
        /// InitPersonUi must run before InitCoroutine, which indexes personUiDictionary[0..4] and
        /// adds faders to each seat's card-shape effect objects.
        /// </summary>
        protected override void InitView()

        {

            base.InitView();

            InitPersonUi();



            InitCoroutine();

        }







        /// <summary>
        /// Builds every seat's PersonUI by walking fixed paths under the view. A missing path makes
        /// Find return null and the following .gameObject or GetComponent call throws, so the
        /// prefab hierarchy must match these names exactly.
        /// </summary>
        void InitPersonUi()

        {

            playerBetMoneys = new ShowhandPlayerBetMoney();



            cardMachine = _view.transform.Find("panel_game/DealCardMachine").gameObject;



            GameObject go = _view.transform.Find("panel_game/background").gameObject;



            backgroundUITexture = _view.transform.Find("panel_game/Texture").GetComponent<UITexture>();

            // Anchoring both sides to the view root with zero offset makes the table texture span
            // the view's full width.
            backgroundUITexture.leftAnchor.target = _view.transform;

            backgroundUITexture.leftAnchor.absolute = 0;



            backgroundUITexture.rightAnchor.target = _view.transform;

            backgroundUITexture.rightAnchor.absolute = 0;



            // The bg children must be named bg0 up to bg(count-1) without gaps; each index is
            // looked up by name, not by child order.
            int bgCount = go.transform.childCount;



            roomBackgrounds = new UITexture[bgCount];



            for (int i = 0; i < bgCount; i++)

            {

                roomBackgrounds[i] = go.transform.Find("bg" + i).GetComponent<UITexture>();

            }



            tableInfoUITexture = _view.transform.Find("panel_game/Sprite").GetComponent<UITexture>();



            roomTableInfos = _view.transform.Find("panel_game/tableInfo/bgInfo_sh").GetComponent<UITexture>();











            // Clearing first keeps the grid at exactly five rows if this runs again.
            cardCollects.Clear();

            cardUISpriteCollects.Clear();

            for (int i = 0; i < SEATCOUNT; i++)

            {

                GameObject[] temp = new GameObject[SEATCOUNT];

                UISprite[] temp2 = new UISprite[SEATCOUNT];



                for (int j = 0; j < SEATCOUNT; j++)

                {

                    // For i = 2 and j = 4 this finds
                    // panel_game/CardsDealer/dealer_sh/circle2/poker_person4.
                    temp[j] = _view.transform.Find("panel_game/CardsDealer/dealer_sh/circle" + i + "/poker_person" + j).gameObject;

                    temp2[j] = temp[j].GetComponent<UISprite>();

                }



                cardCollects.Add(temp);

                cardUISpriteCollects.Add(temp2);

            }



            roomConfig = new ShowhandRoomConfig();

            gameTable = _view.transform.Find("panel_game/Texture").gameObject;



            timerTemplete = _view.transform.Find("panel_game/timerTemplete").gameObject;

            // The template is turned on while AlarmClock is found or added and initialised, and
            // turned off again below until StartTimer needs it.
            timerTemplete.SetActive(true);

            alarmClock = timerTemplete.GetComponent<AlarmClock>();

            if (alarmClock == null)

            {

                // A clock is added only when the object lacks one, so repeated setup leaves a
                // single AlarmClock.
                alarmClock = timerTemplete.AddComponent<AlarmClock>();

            }

            alarmClock.Init(timerTemplete);



            timerTemplete.SetActive(false);

            chipSprite = _view.transform.Find("panel_game/root/Sprite").gameObject;

            chipSprite.GetComponent<UISprite>().depth = 2;

            chipSpriteParent = _view.transform.Find("panel_game/root");



            personAnimation = chipSpriteParent.gameObject.AddComponent<PersonAnimation>();



            // The dictionary is passed here before the seat loop below adds any entries.
            personAnimation.Init(personUiDictionary, chipSpriteParent, _view.transform.Find("panel_game/leftbottom"), true);



            // Chip animation calls back into these two methods to play the sounds before and after
            // a bet.
            personAnimation.betBeforeSound = BetBeforeSoundPlay;

            personAnimation.betAfterSound = BetAfterSoundPlay;



            for (int i = 0; i < SEATCOUNT; i++)

            {

                // Skips seats already built, so a second pass cannot hit the duplicate-key Add at
                // the end of the loop.
                if (personUiDictionary.ContainsKey(i))

                {

                    continue;

                }

                PersonUI personUI = new PersonUI();



                Transform parent = _view.transform.Find("panel_game/" + i);

                personUI.GuZhuYiZhi = parent.Find("effect/allin").gameObject;

                // Keyed by the seat index; ShowGuZhuYiZhi and HideGuZhuYiZhi read
                // allInEffects[seat] back with the same number.
                personUI.allInEffects.Add(i, GetModelEffect(personUI.GuZhuYiZhi));



                personUI.banker = parent.Find("Sprite_banker").gameObject;



                personUI.loseEffect = parent.Find("bao_loseeffect").gameObject;



                personUI.betMoney = new SpriteAndLable()

                {

                    parent = parent.Find("betMoney").gameObject,

                    label = parent.Find("betMoney/Label").GetComponent<UILabel>(),

                    sprite = parent.Find("betMoney/Sprite").GetComponent<UISprite>()

                };





                personUI.betMoney.parent.SetActive(true);//筹码文本动画需要先使物体开始。

                personUI.betMoney.parent.AddComponent<UIFadeInOut>();



                personUI.talkInfoTipPosition = parent.Find("talkInfoPosition");

                personUI.timer = parent.Find("Timer");



                // Only seat 0 gets selfMoney and selfCrab; ShowSelfPerson, the crab and gold tip
                // methods, RefreshInitMoney, RefreshSelfMoney and RefreshTableMoneyUI write these
                // seat-0 widgets.
                if (i == 0)

                {

                    personUI.selfMoney = new SpriteAndLable()

                    {

                        parent = parent.Find("selfMoney").gameObject,

                        label = parent.Find("selfMoney/Label").GetComponent<UILabel>()

                    };

                    personUI.selfMoney.parent.SetActive(false);



                    personUI.selfCrab = new SpriteAndLable()

                    {

                        parent = parent.Find("selfCrab").gameObject,

                        label = parent.Find("selfCrab/Label").GetComponent<UILabel>()

                    };

                    personUI.selfCrab.parent.SetActive(false);

                }





                personUI.moneyStack = new SpriteAndLable()

                {

                    parent = parent.Find("moneyStack").gameObject,

                    sprite = parent.Find("moneyStack/Sprite").GetComponent<UISprite>(),

                };



                personUI.personInfo = new SpriteAndLable()

                {

                    parent = parent.Find("personInfo/personInfoTemplete").gameObject,

                    texture = parent.Find("personInfo/personInfoTemplete/Sprite_icon").GetComponent<UITexture>(),

                    label = parent.Find("personInfo/personInfoTemplete/Label_name").GetComponent<UILabel>(),

                    label2 = parent.Find("personInfo/personInfoTemplete/Label_money").GetComponent<UILabel>()

                };

                personUI.moneyStack.parent.SetActive(false);







                personUI.personInfoPosition = parent.Find("personInfo");





                personUI.betPosition = parent.Find("position/bet");

                personUI.backPosition = parent.Find("position/back");

                personUI.betPotPosition = parent.Find("position/betpot");



                personUI.awardTip = new SpriteAndLable()

                {

                    parent = _view.transform.Find("panel_award/" + i + "/awardtip/awardtip").gameObject,

                    label = _view.transform.Find("panel_award/" + i + "/awardtip/awardtip/Label").GetComponent<UILabel>(),

                    label2 = _view.transform.Find("panel_award/" + i + "/awardtip/awardtip/Label1").GetComponent<UILabel>()

                };





                CharacterUI person = new CharacterUI();



                person.character = parent.Find("person/character").gameObject;



                person.headParent = parent.Find("person/character/body/headRoot").gameObject;

                // Pressing any head shows every active player's info card; releasing hides them
                // all (see ShowPersonInfo).
                UIEventListener.Get(person.headParent).onPress += ShowPersonInfo;

                person.headSprite = parent.Find("person/character/body/headRoot/head").GetComponent<UISprite>();



                person.body = parent.Find("person/character/body").gameObject;





                // Each hand pose is its own child object keyed by CharacterAction; HideHand turns
                // off every pose's widget, and Idle, Check and Fold turn one back on.
                person.actions.Add(CharacterAction.Bet, parent.Find("person/character/body/hands_bet").gameObject);

                person.actions.Add(CharacterAction.BetPot, parent.Find("person/character/body/hands_betPot").gameObject);

                person.actions.Add(CharacterAction.CollectMoney, parent.Find("person/character/body/hands_collectMoney").gameObject);

                person.actions.Add(CharacterAction.Fold, parent.Find("person/character/body/hands_fold").gameObject);

                person.actions.Add(CharacterAction.Idle, parent.Find("person/character/body/hands_idle").gameObject);

                person.actions.Add(CharacterAction.LookCard, parent.Find("person/character/body/hands_selfLookCards").gameObject);

                person.actions.Add(CharacterAction.OtherLookCard, parent.Find("person/character/body/hands_otherLookCards").gameObject);

                person.actions.Add(CharacterAction.Check, parent.Find("person/character/body/hands_check").gameObject);



                // Keys 0 to 5 are card-shape indices; each entry records the effect's materials
                // and starting alphas so it can be faded and restored.
                person.cardShapes.Add(0, GetCardShapeEffect(parent.Find("paixing/sanpai").gameObject));

                person.cardShapes.Add(1, GetCardShapeEffect(parent.Find("paixing/yidui").gameObject));

                person.cardShapes.Add(2, GetCardShapeEffect(parent.Find("paixing/liangdui").gameObject));

                person.cardShapes.Add(3, GetCardShapeEffect(parent.Find("paixing/santiao").gameObject));

                person.cardShapes.Add(4, GetCardShapeEffect(parent.Find("paixing/shunzi").gameObject));

                person.cardShapes.Add(5, GetCardShapeEffect(parent.Find("paixing/tonghua").gameObject));





                person.shPoker.showCardLights = new GameObject[]{

                    parent.Find("person/character/poker_sh/lights/2_poker_tip").gameObject,

                    parent.Find("person/character/poker_sh/lights/3_poker_tip").gameObject,

                    parent.Find("person/character/poker_sh/lights/4_poker_tip").gameObject,

                    parent.Find("person/character/poker_sh/lights/5_poker_tip").gameObject,

                    parent.Find("person/character/poker_sh/lights/show_poker_tip").gameObject

                };



                ShowhandPoker shPoker = person.shPoker;

                shPoker.pokerParent = parent.Find("person/character/poker_sh/poker").gameObject;



                // pokerParent stays hidden as a template; the visible cards are the clone in
                // selfPoker, which InstanceCreatePoker replaces at each reset.
                shPoker.pokerParent.SetActive(false);

                shPoker.selfPoker = InstancePoker(shPoker.pokerParent, shPoker.pokerParent.transform.parent, shPoker.pokerParent.transform.localScale);

                shPoker.selfPoker.SetActive(true);

                shPoker.selfPoker.name = "normalPoker";

                // The first card sits one level deeper, under poker0_root, so slot 0 of
                // selfPokerSprite takes its sprite from this object rather than from poker0_root.
                shPoker.lookCardPoker = shPoker.selfPoker.transform.Find("poker0_root/poker_0").gameObject;

                shPoker.showCardTrans = parent.Find("person/character/poker_sh/poker_showCards/poker_0");



                shPoker.selfPokerTrans = new Transform[]

                    {

                        shPoker.selfPoker.transform.Find("poker0_root"),

                        shPoker.selfPoker.transform.Find("poker_1"),

                        shPoker.selfPoker.transform.Find("poker_2"),

                        shPoker.selfPoker.transform.Find("poker_3"),

                        shPoker.selfPoker.transform.Find("poker_4")

                    };



                shPoker.selfPokerSprite = new UISprite[shPoker.selfPokerTrans.Length];



                for (int k = 0; k < shPoker.selfPokerSprite.Length; k++)

                {

                    if (k == 0)

                    {

                        shPoker.selfPokerSprite[k] = shPoker.lookCardPoker.GetComponent<UISprite>();



                    }

                    else

                    {

                        shPoker.selfPokerSprite[k] = shPoker.selfPokerTrans[k].GetComponent<UISprite>();

                    }

                }





                Transform pokerContainer = parent.Find("person/character/poker_sh/PokerPosition");



                int count = 0;

                shPoker.pokerPositionDictionary.Clear();

                // Worked example: j = 3 gives key 2 and an array of three transforms, position2_0,
                // position2_1 and position2_2, so the key is the number of cards minus one, as
                // RecoveryPoker looks it up.
                for (int j = 1; j <= SEATCOUNT; j++)

                {

                    count = j - 1;

                    Transform[] trans = new Transform[j];

                    for (int k = 0; k < j; k++)

                    {

                        trans[k] = pokerContainer.Find("position" + count + "_" + k);

                    }



                    shPoker.pokerPositionDictionary.Add(count, trans);

                }







                person.character.name = "character_" + i;

                personUI.person = person;

                // Characters start hidden; ShowSelfPerson and ShowPerson activate them when a
                // player is seated.
                person.character.SetActive(false);



                if (personUI.objectCache == null)

                {

                    // Each seat gets its own cache built from the shared chipSprite template under
                    // chipSpriteParent, named by seat, and created only once per record.
                    personUI.objectCache = new ObjectCache(chipSprite, 500, "seat" + i, chipSpriteParent);

                }



                personUiDictionary.Add(i, personUI);



            }







        }



        /// <summary>
        /// Captures, per child of the effect object, its shared material, the color property that
        /// holds its alpha and that starting alpha, with slot i matching child i. Children named
        /// star are read through their ParticleSystem renderer with _TintColor, new_uv with
        /// _MainColor, and all others with _tintColor. Because sharedMaterial is used, later alpha
        /// changes reach every renderer that shares the material, and the stored alphas are what
        /// ShowModelEffect-style restores rely on.
        /// </summary>
        public CardShapeEffects GetCardShapeEffect(GameObject original)

        {

            CardShapeEffects effect = new CardShapeEffects();



            effect.target = original;



            var mycount = original.transform.childCount;

            effect.mats = new Material[mycount];

            effect.Aplas = new float[mycount];

            effect.colorProperty = new string[mycount];



            for (int i = 0; i < mycount; i++)

            {

                Transform child = original.transform.GetChild(i);

                if (child.name == "star")

                {

                    ParticleSystem temp = child.GetComponent<ParticleSystem>();

                    effect.mats[i] = temp.GetComponent<Renderer>().sharedMaterial;

                    var c = temp.GetComponent<Renderer>().sharedMaterial.GetColor("_TintColor");

                    effect.Aplas[i] = c.a;

                    effect.colorProperty[i] = "_TintColor";

                }

                else if (child.name == "new_uv")

                {

                    MeshRenderer temp = child.GetComponent<MeshRenderer>();

                    effect.mats[i] = temp.GetComponent<Renderer>().sharedMaterial;

                    var c = temp.GetComponent<Renderer>().sharedMaterial.GetColor("_MainColor");

                    effect.Aplas[i] = c.a;

                    effect.colorProperty[i] = "_MainColor";

                }

                else

                {

                    MeshRenderer temp = child.GetComponent<MeshRenderer>();

                    effect.mats[i] = temp.GetComponent<Renderer>().sharedMaterial;

                    var c = temp.GetComponent<Renderer>().sharedMaterial.GetColor("_tintColor");

                    effect.Aplas[i] = c.a;

                    effect.colorProperty[i] = "_tintColor";

                }

            }



            return effect;

        }



        /// <summary>
        /// Like GetCardShapeEffect but chooses the material from a MeshRenderer first and falls
        /// back to a ParticleSystem's renderer, then picks the color property by the material's
        /// shader name. The returned arrays are indexed by child position.
        /// </summary>
        public ModelEffects GetModelEffect(GameObject original)

        {

            ModelEffects modelEffects = new ModelEffects();



            modelEffects.target = original;



            var mycount = original.transform.childCount;

            modelEffects.mats = new Material[mycount];

            modelEffects.Aplas = new float[mycount];

            modelEffects.colorProperty = new string[mycount];



            for (int i = 0; i < mycount; i++)

            {

                Transform child = original.transform.GetChild(i);

                MeshRenderer meshRenderer = child.GetComponent<MeshRenderer>();

                Material material = null;

                if (meshRenderer != null)

                {

                    material = meshRenderer.GetComponent<Renderer>().sharedMaterial;

                }

                if (material == null)

                {

                    ParticleSystem particleSystem = child.GetComponent<ParticleSystem>();



                    if (particleSystem != null)

                    {

                        material = particleSystem.GetComponent<Renderer>().sharedMaterial;

                    }

                }





                // A child with no material is skipped, leaving its slot in all three arrays at the
                // default value so later slots still line up with child indices.
                if (material == null)

                {

                    continue;

                }



                string colorName = string.Empty;



                if (material.shader.name == "Custom/Unlit Transparent Alpha")

                {

                    colorName = "_tintColor";

                }



                else if (material.shader.name == "Holdem/Mobile/Particle/Additive")

                {



                    colorName = "_TintColor";

                }

                else if (material.shader.name == "Holdem/Mobile/Particle/Alpha Blended")

                {

                    colorName = "_TintColor";

                }



                modelEffects.mats[i] = material;

                var c = material.GetColor(colorName);

                modelEffects.Aplas[i] = c.a;

                modelEffects.colorProperty[i] = colorName;

            }







            return modelEffects;

        }



        /// <summary>
        /// Creates every animation component. Most are added to the view's own GameObject, but
        /// card-shape faders go onto each effect's target so HideAllCardShape can fetch them with
        /// GetComponent. All except the three dealers go into coroutineBases for
        /// StopExecuteCoroutine.
        /// </summary>
        void InitCoroutine()

        {

            coroutineBases.Clear();



            dealerCard = new ShowhandDealerCard[3];



            for (int i = 0; i < 3; i++)

            {

                dealerCard[i] = _view.AddComponent<ShowhandDealerCard>();

                // All three dealers get the same seat dictionary, dealing machine and card grids,
                // differing only in the deal type passed when played.
                dealerCard[i].Set(personUiDictionary, cardMachine, cardCollects, cardUISpriteCollects);

            }



            allPlayerBetPot = _view.AddComponent<AllPlayerBetPotCoroutine>();

            coroutineBases.Add(allPlayerBetPot);



            delayCoroutine = _view.AddComponent<DelayCoroutine>();

            coroutineBases.Add(delayCoroutine);



            settlementCardShape = _view.AddComponent<ShowhandSettlementCardShape>();

            coroutineBases.Add(settlementCardShape);



            showPerson = _view.AddComponent<ShowPerson>();

            coroutineBases.Add(showPerson);



            delayFold = new DelayFoldCoroutine[5];

            fadeInOrOuts = new ModelFadeInOut[5];

            for (int i = 0; i < 5; i++)

            {

                delayFold[i] = _view.AddComponent<DelayFoldCoroutine>();

                coroutineBases.Add(delayFold[i]);



                fadeInOrOuts[i] = _view.AddComponent<ModelFadeInOut>();

                coroutineBases.Add(fadeInOrOuts[i]);



                // Indexes seats 0 to 4 directly, which relies on InitPersonUi having created all
                // five records.
                PersonUI personUI = personUiDictionary[i];



                foreach (CardShapeEffects item in personUI.person.cardShapes.Values)

                {

                    ModelFadeInOut fadeInOut = item.target.AddComponent<ModelFadeInOut>();

                    coroutineBases.Add(fadeInOut);

                }





            }





            delayRefreshBetMoney = _view.AddComponent<ShowhandDelayRefreshBetMoney>();



            coroutineBases.Add(delayRefreshBetMoney);

            lookCardAnimation = _view.AddComponent<ShowhandLookCard>();

            coroutineBases.Add(lookCardAnimation);

        }



        /// <summary>
        /// Replaces each seat's visible card clone with a fresh copy of the hidden template, so
        /// poses and sprites left from the last hand are discarded, then rebuilds the card
        /// transform and sprite lookups exactly as InitPersonUi does.
        /// </summary>
        void InstanceCreatePoker()

        {

            for (int i = 0; i < SEATCOUNT; i++)

            {

                PersonUI personUI = personUiDictionary[i];



                ShowhandPoker shPoker = personUI.person.shPoker;



                if (shPoker.selfPoker != null)

                {

                    // Unity's Destroy takes effect at the end of the frame; the new clone is
                    // created right away, and the old clone's click handler goes away with it, so
                    // seat 0's handler is attached once per clone.
                    GameObject.Destroy(shPoker.selfPoker);

                }

                shPoker.selfPoker = InstancePoker(shPoker.pokerParent, shPoker.pokerParent.transform.parent, shPoker.pokerParent.transform.localScale);

                shPoker.selfPoker.SetActive(true);

                shPoker.selfPoker.name = "normalPoker";

                if (i == 0)

                {

                    // Only the local player's cards are clickable; a click goes through
                    // ClickLookCard to the SendLookCard hook.
                    UIEventListener.Get(shPoker.selfPoker).onClick += ClickLookCard;

                }



                shPoker.lookCardPoker = shPoker.selfPoker.transform.Find("poker0_root/poker_0").gameObject;



                shPoker.selfPokerTrans = new Transform[]

                    {

                        shPoker.selfPoker.transform.Find("poker0_root"),

                        shPoker.selfPoker.transform.Find("poker_1"),

                        shPoker.selfPoker.transform.Find("poker_2"),

                        shPoker.selfPoker.transform.Find("poker_3"),

                        shPoker.selfPoker.transform.Find("poker_4")



                    };



                shPoker.selfPokerSprite = new UISprite[shPoker.selfPokerTrans.Length];



                for (int j = 0; j < shPoker.selfPokerSprite.Length; j++)

                {

                    if (j == 0)

                    {

                        shPoker.selfPokerSprite[j] = shPoker.lookCardPoker.GetComponent<UISprite>();



                    }

                    else

                    {

                        shPoker.selfPokerSprite[j] = shPoker.selfPokerTrans[j].GetComponent<UISprite>();

                    }



                }

            }



        }



        /// <summary>

        /// 卡牌实例化

        /// </summary>

        /// <param name="original">要实例化的卡牌的原始</param>

        /// <param name="parent">父级</param>

        /// <param name="localScale">缩放值</param>

        GameObject InstancePoker(GameObject original, Transform parent, Vector3 localScale)

        {

            // The clone is reparented under the template's parent, then given the template's local
            // position, the requested scale and zero rotation so it sits where the template was.
            GameObject go = GameObject.Instantiate(original) as GameObject;



            go.transform.parent = parent;

            go.transform.localPosition = original.transform.localPosition;

            go.transform.localScale = localScale;



            go.transform.localRotation = Quaternion.identity;



            return go;

        }







        /// <summary>
        /// Registered as the onPress handler of every head: isPress is true on press and false on
        /// release.
        /// </summary>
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
        /// The flag is cleared before sending, so repeated clicks during one look request send
        /// nothing until LookCardComplete_CallBack sets it back.
        /// </summary>
        void ClickLookCard(GameObject g)

        {

            if (!isLookCardComplete)

            {

                return;

            }

            isLookCardComplete = false;

            if (SendLookCard != null)

            {

                SendLookCard();

            }

        }



        /// <summary>
        /// Clears the same flag ClickLookCard checks, so clicks are ignored until
        /// LookCardComplete_CallBack or ContinueGameInitUi sets it true.
        /// </summary>
        public void SetLookCardPokerEnable()

        {

            isLookCardComplete = false;

        }





        /// <summary>
        /// Fills and shows the info card for each active character: name, money and head picture,
        /// taken from the local client before a game table exists and from the table's seat records
        /// afterwards.
        /// </summary>
        void personInfo_show()

        {



            foreach (var item in personUiDictionary)

            {

                int seat = item.Key;

                PersonUI personui = item.Value;

                if (!personui.person.character.activeSelf)

                {

                    continue;

                }



                Texture personIcon = null;



                // Before the game table exists, only seat 0 can be filled, from the local client's
                // name and MyTableInfo.input_money.
                if (seat == 0 && TableMessageEvent.m_gameTable == null)//初始化阶段



                {



                    personui.personInfo.parent.SetActive(true);



                    string userName = XDataMessage.m_GameClient.GetMyUserName();

                    string headIcon = GameClient.GetMyHeadImage().ToString();



                    // An eight-character head id is padded to nine characters before lookup, for
                    // example 12345678 becomes 012345678; other lengths pass unchanged.
                    if (headIcon.Length == 8)

                    {

                        headIcon = "0" + headIcon;

                    }



                    personui.personInfo.label.text = userName;



                    LabelConvert.SetLabelByWidth(

                        personui.personInfo.label,

                        userName,

                        108,//背景的宽度

                        114,//文本的宽度

                        true);



                    personui.personInfo.label2.text = MyTableInfo.input_money.ToString();



                    personIcon = HeadPortraitView.FindHeadIconToID(headIcon);







                }

                else//非初始化阶段

                {

                    TableSite tableSite = null;



                    if (seat == 0)

                    {

                        tableSite = TableMessageEvent.m_tableSite;

                    }

                    else if (TableMessageEvent.m_gameTable != null)

                    {

                        tableSite = TableMessageEvent.m_gameTable.GetTableSiteByDSite(seat);

                    }



                    if (tableSite == null)

                    {

                        // This returns from the whole method, so seats later in the dictionary are
                        // not filled on this press.
                        return;

                    }



                    personui.personInfo.parent.SetActive(true);



                    personui.personInfo.label.text = tableSite.m_player.username;



                    LabelConvert.SetLabelByWidth(

                        personui.personInfo.label,

                        tableSite.m_player.username,

                        108,//背景的宽度

                        114,//文本的宽度

                        true);



                    personui.personInfo.label2.text = tableSite.getCurMoney().ToString();



                    string headIcon = tableSite.m_player.head_img.ToString();



                    if (headIcon.Length == 8)

                    {

                        headIcon = "0" + headIcon;

                    }



                    personIcon = HeadPortraitView.FindHeadIconToID(headIcon);



                }





                // When the player's own head id finds no texture, the record's HeadIcon id is
                // looked up instead.
                if (personIcon != null)//显示用戶创建的头像

                {

                    personui.personInfo.texture.mainTexture = personIcon;

                }

                else//显示npc的头像或者隐藏头像

                {

                    personIcon = HeadPortraitView.FindHeadIconToID(personui.HeadIcon);

                    personui.personInfo.texture.mainTexture = personIcon;

                }



            }





        }



        /// <summary>
        /// Hides every seat's info card, including seats whose character is inactive.
        /// </summary>
        public void personInfo_hide()

        {

            foreach (var item in personUiDictionary)

            {

                item.Value.personInfo.parent.SetActive(false);

            }

        }



        public void ShowUI()

        {

            _view.SetActive(true);

        }





        /// <summary>
        /// Drops the per-seat references and empties the dictionary; after this, any method that
        /// indexes a seat throws until records exist again. OutTableAnimation checks person and
        /// character for null before hiding, which covers a record cleared here while it waits.
        /// </summary>
        public void CancleData()

        {

            foreach (var item in personUiDictionary)

            {

                PersonUI personui = item.Value;

                if (personui != null)

                {



                    personui.objectCache = null;

                    personui.ligitnightDictionary.Clear();

                    personui.person = null;

                }

            }

            personUiDictionary.Clear();



        }



        /// <summary>
        /// Stores the room's base score and grade, initialises the room config with them, and
        /// passes two of its lookups to the chip animator before any chips are animated. InitConfig
        /// runs before SetRoomInfo.
        /// </summary>
        public void SetRoomInfo(GameRoom gameRoom)

        {

            _baseScore = gameRoom.base_score;

            _roomGrade = gameRoom.room_grade;



            roomConfig.InitConfig();



            roomConfig.SetRoomInfo(_roomGrade, _baseScore);





            personAnimation.GetGoldCount = roomConfig.BottomNoteCountToGoldCount;

            personAnimation.GetModelCount = roomConfig.GetGoldModelCount;



            // Grades beyond the last background fall back to the last one: with three backgrounds,
            // grade 1 uses bg1 and grade 7 uses bg2.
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
        /// Returns true when no seat other than the local player has an active character; for
        /// example, with only seat 3 shown it returns false.
        /// </summary>
        public bool IsEmptyTable()

        {



            foreach (var item in personUiDictionary)

            {

                if (item.Key == 0)

                {

                    continue;

                }

                PersonUI personui = item.Value;



                if (personui.person.character.activeSelf)

                {

                    return false;

                }



            }

            return true;



        }



        /// <summary>
        /// Builds two ids by string concatenation: type, sex digit (0 for men, 1 otherwise), the
        /// seat's voice number and id. Worked example: type 7, a woman with number 3 and id 05 give
        /// action id 71305 and text id 70005.
        /// </summary>
        public void PlayPersonInteresting(int seat, string type, string id)

        {

            // 7 1 2 xx xx

            // 段位 大家 人物 序号 随机



            PersonUI personUI = personUiDictionary[seat];

            int sex = 0;



            if (personUI.sex == Sex.Man)

            {

                sex = 0;

            }

            else

            {

                sex = 1;

            }



            int number = personUI.Number;



            string actoinId = type + sex + number + id;

            // Ids are built first, but nothing is played or shown for a seat whose character is
            // hidden.
            if (!personUI.person.character.activeSelf)

            {

                return;

            }



            if (PlayInteresting != null)

            {

                PlayInteresting(seat, actoinId);

            }



            string textId = type + "00" + id;

            if (ShowInterestingContent != null)

            {

                ShowInterestingContent(seat, textId);

            }



        }













        /// <summary>
        /// Turning the tip off and on again restarts whatever it does on enable, so a repeat gain
        /// replays; a gain of 5 shows +5 while the total label shows allCrabCount.
        /// </summary>
        public void ShowCrabUiAnimation(int getCrabCount, int allCrabCount)

        {

            PersonUI personUI = personUiDictionary[0];

            Transform parent = personUI.selfCrab.parent.transform.Find("CarbTip");



            parent.gameObject.SetActive(false);

            parent.gameObject.SetActive(true);

            UILabel label = parent.gameObject.GetComponentInChildren<UILabel>();

            label.text = "+" + getCrabCount;



            personUI.selfCrab.label.text = allCrabCount.ToString();

        }



        /// <summary>
        /// Same pattern as ShowCrabUiAnimation, using the GoldTip child found under the selfCrab
        /// object and writing the total to selfMoney.
        /// </summary>
        public void ShowGoldUiAnimation(int getGoldCount, int allGoldCount)

        {

            PersonUI personUI = personUiDictionary[0];

            Transform parent = personUI.selfCrab.parent.transform.Find("GoldTip");



            parent.gameObject.SetActive(false);

            parent.gameObject.SetActive(true);

            UILabel label = parent.gameObject.GetComponentInChildren<UILabel>();

            label.text = "+" + getGoldCount;



            personUI.selfMoney.label.text = allGoldCount.ToString();

        }



        public void HideCrabUiAnimation()

        {

            PersonUI personUI = personUiDictionary[0];

            Transform parent = personUI.selfCrab.parent.transform.Find("CarbTip");

            parent.gameObject.SetActive(false);

        }



        public void HideGoldUiAnimation()

        {

            PersonUI personUI = personUiDictionary[0];

            Transform parent = personUI.selfCrab.parent.transform.Find("GoldTip");

            parent.gameObject.SetActive(false);

        }





        public void ShowBetterCardButton(int seat)

        {

            PersonUI personUI = personUiDictionary[seat];



            personUI.btnBetterCard.SetActive(true);



        }







        /// <summary>
        /// Shows the local player's character at seat 0 from account data: userSex 1 means a man
        /// with head sprite heads00, anything else a woman with heads01. Voice number is fixed at
        /// 0, and crab and money labels plus the money pile are filled from the hall and table
        /// info.
        /// </summary>
        public void ShowSelfPerson()

        {

            PersonUI personUI = personUiDictionary[0];

            string reourceHeadName = "heads";



            int userSex = MyTableInfo.m_gmember.userSex;



            if (userSex == 1)

            {

                personUI.sex = Sex.Man;

                reourceHeadName += "00";

            }

            else

            {

                reourceHeadName += "01";

                personUI.sex = Sex.Women;

            }



            if (SetHeadIcon != null)

            {

                SetHeadIcon(personUI, userSex);

            }



            personUI.person.headSprite.spriteName = reourceHeadName;



            personUI.person.headSprite.MakePixelPerfect();



            personUI.Number = 0;



            personUI.person.character.SetActive(true);



            // Setting WrapMode.Once on clip c before playing makes the entrance animation run a
            // single time.
            personUI.person.body.GetComponent<Animation>()["c"].wrapMode = WrapMode.Once;

            personUI.person.body.GetComponent<Animation>().Play("c");



            int tableMoney = MyTableInfo.input_money;



            // The first entry of the hall user info is shown as the crab count.
            int crabs = GameClient.hall_userinfo[0];



            personUI.selfCrab.parent.SetActive(true);

            personUI.selfCrab.label.text = crabs.ToString();



            personUI.selfMoney.parent.SetActive(true);

            personUI.selfMoney.label.text = tableMoney.ToString();



            ShowMoneyStack(0, tableMoney);







            personAnimation.InitHeadAnimation(0);



        }



        //显示人物

        public void ShowPerson(int seat)

        {

            // Seats another player: it draws a random voice number and a random hat, sets sex from
            // the seat record, resets head rotation and restarts six hand animations. It needs an
            // existing seat record and a refilled voice pool.
            PersonUI personUI = personUiDictionary[seat];



            int number = GetAudioNumber();//随机获取一个音频序列号



            // -1 means the voice pool is empty, so the seat is left hidden; this happens before
            // ContinueGameInitUi first fills the pool or after four players were shown.
            if (number == -1)

            {

                return;

            }



            personUI.Number = number;



            personUI.person.character.SetActive(true);



            personUI.person.body.GetComponent<Animation>()["c"].wrapMode = WrapMode.Once;

            personUI.person.body.GetComponent<Animation>().Play("c");



            string reourceHeadName = "heads";



            // Assumes the seat exists; ExecuteShowPerson only calls this for seats whose record is
            // non-null.
            TableSite tableSite = TableMessageEvent.m_gameTable.GetTableSiteByDSite(seat);



            if (tableSite.m_player.userSex == 1)

            {

                personUI.sex = Sex.Man;

            }

            else

            {

                personUI.sex = Sex.Women;

            }



            if (SetHeadIcon != null)

            {

                SetHeadIcon(personUI, tableSite.m_player.userSex);

            }



            ShowMoneyStack(seat, tableSite.getCurMoney());



            // Each shown player uses one hat from the pool, so a man might get heads04 and a woman
            // heads11.
            reourceHeadName += GetHat(personUI.sex);



            var localRotation = personUI.person.headSprite.transform.localRotation;

            localRotation.eulerAngles = Vector3.zero;

            personUI.person.headSprite.transform.localRotation = localRotation;



            personUI.person.headSprite.spriteName = reourceHeadName;

            personUI.person.headSprite.MakePixelPerfect();



            personAnimation.InitHeadAnimation(seat);



            // Idle and Check are not rebuilt here; only these six hand animations restart from
            // their first frame.
            ResetUITextureAnimation(personUI.person.actions[CharacterAction.BetPot]);

            ResetUITextureAnimation(personUI.person.actions[CharacterAction.Bet]);

            ResetUITextureAnimation(personUI.person.actions[CharacterAction.LookCard]);

            ResetUITextureAnimation(personUI.person.actions[CharacterAction.OtherLookCard]);

            ResetUITextureAnimation(personUI.person.actions[CharacterAction.Fold]);

            ResetUITextureAnimation(personUI.person.actions[CharacterAction.CollectMoney]);





        }



        /// <summary>
        /// Restarts a texture animation by replacing the component with a new one copying its
        /// frames, fps, loop and snap, then shows frame 0. The frame list must hold at least one
        /// texture or textures[0] throws.
        /// </summary>
        void ResetUITextureAnimation(GameObject original)

        {

            UITextureAnimation animation = original.GetComponent<UITextureAnimation>();

            if (animation != null)

            {



                List<Texture> textures = animation.mSpriteNames;

                int fps = animation.mFPS;

                bool loop = animation.mLoop;

                bool snap = animation.mSnap;



                GameObject.Destroy(animation);



                animation = original.AddComponent<UITextureAnimation>();



                animation.mSpriteNames = textures;



                animation.mLoop = loop;

                animation.mSnap = snap;

                animation.mFPS = fps;

                original.GetComponent<UITexture>().mainTexture = textures[0];



            }

        }









        /// <summary>
        /// Waits 0.384 seconds through delayCoroutine before seating players; because
        /// delayCoroutine is in coroutineBases, StopExecuteCoroutine cancels a pending call.
        /// </summary>
        public void InitPerson()

        {

            delayCoroutine.Set(0.384f, ExecuteShowPerson);

            delayCoroutine.Play();

        }



        /// <summary>
        /// Walks the table's seat indices: seat 0 only gets its head rotation reset, any other seat
        /// with a player is shown through ShowPerson. ShowPersonComplete fires after the loop, even
        /// if no one was shown.
        /// </summary>
        void ExecuteShowPerson()

        {

            GameTable gameTable = TableMessageEvent.m_gameTable;



            for (int i = 0; i < gameTable.site_count; i++)

            {

                if (i == 0)

                {

                    PersonUI personUI = personUiDictionary[i];

                    var localRotation = personUI.person.headSprite.transform.localRotation;

                    localRotation.eulerAngles = Vector3.zero;

                    personUI.person.headSprite.transform.localRotation = localRotation;

                }

                else

                {

                    TableSite tableSite = gameTable.GetTableSiteByDSite(i);



                    if (tableSite != null)

                    {

                        ShowPerson(i);

                    }



                }



            }



            if (ShowPersonComplete != null)

            {

                ShowPersonComplete();

            }

        }







        /// <summary>
        /// Draws a voice number without replacement: with four entries, the fifth call returns -1
        /// until the pool is refilled.
        /// </summary>
        int GetAudioNumber()

        {



            if (listAudio.Count == 0)

            {

                return -1;

            }



            int randomIndex = UnityEngine.Random.Range(0, listAudio.Count);



            int number = listAudio[randomIndex];



            listAudio.RemoveAt(randomIndex);



            return number;

        }



        /// <summary>
        /// Draws a hat number without replacement and formats it as two digits. Worked example: a
        /// drawn 3 gives 03 for a man and 3 + 7 = 10 for a woman; an 8 gives 08 or 15.
        /// </summary>
        string GetHat(Sex sex)

        {

            int randomIndex = UnityEngine.Random.Range(0, listManHats.Count);



            int hatNumber = listManHats[randomIndex];



            string headIcon = string.Empty;



            listManHats.RemoveAt(randomIndex);



            if (sex == Sex.Women)

            {

                hatNumber += 7;

            }



            if (hatNumber < 10)

            {

                headIcon = "0" + hatNumber;

            }

            else

            {

                headIcon = hatNumber.ToString();

            }





            return headIcon;

        }



        /// <summary>
        /// Plays the leave clip x, waits for its length, then hides the character if the record was
        /// not cleared by CancleData meanwhile.
        /// </summary>
        IEnumerator OutTableAnimation(int seat)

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
        /// Removes every seated player except the local one with the leave animation, turns heads
        /// to no one, and disables head colliders for one second so the leaving heads cannot be
        /// pressed.
        /// </summary>
        public void ClearOtherPerson()

        {

            personAnimation.TurnTo(-1);



            EnableHeadBoxColider(false);



            // Runs on Main.instance, so the colliders come back after one second even if this view
            // is hidden.
            Main.instance.StartCoroutine(DelayEnableHeadBoxColider());



            foreach (var item in personUiDictionary)

            {



                if (item.Key == 0)

                {

                    continue;

                }



                if (item.Value != null && item.Value.person != null)

                {



                    Main.instance.StartCoroutine(OutTableAnimation(item.Key));





                }

            }



        }



        IEnumerator DelayEnableHeadBoxColider()

        {

            yield return new WaitForSeconds(1F);

            EnableHeadBoxColider(true);

        }



        void EnableHeadBoxColider(bool state)

        {

            foreach (var item in personUiDictionary)

            {

                if (item.Value != null && item.Value.person != null)

                {

                    item.Value.person.headParent.GetComponent<BoxCollider>().enabled = state;

                }



            }

        }



        /// <summary>
        /// A positive amount shows the pile with the sprite chosen by the room config; zero or less
        /// hides it.
        /// </summary>
        void ShowMoneyStack(int seat, int money)

        {

            PersonUI personUI = personUiDictionary[seat];



            if (money > 0)

            {



                personUI.moneyStack.parent.SetActive(true);



                personUI.moneyStack.sprite.spriteName = moneyStackIcons[roomConfig.GetMoneyStackIndex(money)];

                personUI.moneyStack.sprite.MakePixelPerfect();





            }

            else

            {

                personUI.moneyStack.parent.SetActive(false);

            }

        }





        /// <summary>
        /// Hides the seat's character at once, without the leave animation used by
        /// ClearOtherPerson.
        /// </summary>
        public void RemovePerson(int seat)

        {

            PersonUI personUI = personUiDictionary[seat];

            personUI.person.character.SetActive(false);





        }



        /// <summary>
        /// Writes to selfMoney, which InitPersonUi builds only for seat 0.
        /// </summary>
        public void RefreshInitMoney(int seat, int tableid)

        {

            PersonUI personUI = personUiDictionary[seat];

            int money = TableMessageEvent.GetMyTableMoney(tableid);



            personUI.selfMoney.label.text = money.ToString();

            ShowMoneyStack(seat, money);



        }



        /// <summary>
        /// Reads seat 0's current money from the game table and updates both the label and the
        /// money pile.
        /// </summary>
        public void RefreshSelfMoney()

        {



            TableSite tableSite = TableMessageEvent.m_gameTable.GetTableSiteByDSite(0);



            PersonUI personUI = personUiDictionary[0];



            int money = tableSite.getCurMoney();



            personUI.selfMoney.label.text = money.ToString();

            ShowMoneyStack(0, money);



        }



        /// <summary>
        /// Restores the all-in effect's recorded alphas, toggles it off and on to restart it, then
        /// starts a two-second timer after which HideGuZhuYiZhi fades it.
        /// </summary>
        public void ShowGuZhuYiZhi(int seat)

        {

            PersonUI personUI = personUiDictionary[seat];



            ModelEffects effect = personUI.allInEffects[seat];



            ShowModelEffect(effect);



            personUI.GuZhuYiZhi.SetActive(false);

            personUI.GuZhuYiZhi.SetActive(true);



            Main.instance.StartCoroutine(HideGuZhuYiZhi(seat, 2f));



        }



        /// <summary>
        /// Puts each material's color alpha back to the value recorded when the effect was
        /// captured, undoing an earlier fade on these shared materials.
        /// </summary>
        void ShowModelEffect(ModelEffects effect)

        {



            effect.target.SetActive(true);



            for (int i = 0; i < effect.mats.Length; i++)

            {

                string colorName = effect.colorProperty[i];

                var c = effect.mats[i].GetColor(colorName);

                c.a = effect.Aplas[i];

                effect.mats[i].SetColor(colorName, c);

            }



        }



        /// <summary>
        /// The seat is checked first because CancleData may have emptied the dictionary during the
        /// wait; the fade uses the seat's own fader with arguments 1, 0 and 5.
        /// </summary>
        public IEnumerator HideGuZhuYiZhi(int seat, float delayTime)

        {

            yield return new WaitForSeconds(delayTime);



            if (personUiDictionary.ContainsKey(seat))

            {



                PersonUI personUI = personUiDictionary[seat];

                ModelEffects modelEffect = personUI.allInEffects[seat];

                fadeInOrOuts[seat].Set(

                    modelEffect.target,

                    modelEffect.mats,

                    modelEffect.colorProperty,

                    modelEffect.Aplas,

                    1, 0, 5);

                fadeInOrOuts[seat].Play();



            }



        }



        /// <summary>
        /// Plays a sound effect, starts the first deal on dealer 0 and registers its completion
        /// callback, then animates each player's front note into the pot.
        /// </summary>
        public void DealCardFirst(ShowhandDealerCardData data)

        {

            JinHuaBar.JinHuaBarSoundPlay.PlayEffectSound("12");

            dealerCard[0].Play(data, ShowhandDealerCard.DealCardType.first);

            dealerCard[0].FirstComplete = DealCardFirstComplete_CallBack;





            BetFrontNote(data.frontNotes);

        }



        void DealCardFirstComplete_CallBack()

        {

            if (DealCardFirstComplete != null)

            {

                DealCardFirstComplete();

            }

        }



        /// <summary>
        /// Uses dealer 1 with the gameing deal type for mid-game cards.
        /// </summary>
        public void DealCard(ShowhandDealerCardData data)

        {

            dealerCard[1].Play(data, ShowhandDealerCard.DealCardType.gameing);

        }



        /// <summary>
        /// Uses dealer 2 with the end deal type.
        /// </summary>
        public void DealCardMore(ShowhandDealerCardData data)

        {



            dealerCard[2].Play(data, ShowhandDealerCard.DealCardType.end);

        }





        /// <summary>
        /// The pot label callback is assigned on each call because StopBetPotUiRefresh can set it
        /// to null during a later refresh.
        /// </summary>
        void BetFrontNote(int[] moneys)

        {

            allPlayerBetPot.Set(moneys);

            allPlayerBetPot.BetPot = BetPot;



            allPlayerBetPot.RefreshBetPotUi = RefreshBetPotUi;

            allPlayerBetPot.Play();



        }



        /// <summary>
        /// Resets the clip's time to 0 and gives it speed -1 before playing; ContinueGameInitUi
        /// uses this on every dealt card.
        /// </summary>
        void RewindDealCard(GameObject original, string aniName)

        {

            original.GetComponent<Animation>()[aniName].time = 0;

            original.GetComponent<Animation>()[aniName].speed = -1;

            original.GetComponent<Animation>().Play(aniName);

        }





        /// <summary>
        /// HideHand turns off every hand widget first; the idle hand is then shown by activating
        /// its object.
        /// </summary>
        public void Idle(int seat)

        {

            HideHand(seat);





            PersonUI personUI = personUiDictionary[seat];



            personUI.person.actions[CharacterAction.Idle].SetActive(true);





        }







        /// <summary>
        /// Chooses the voice line: isBet plays Bet; otherwise betType 0 plays Call, 2 to 4 play
        /// Rise, 5 plays Allin and also shows the all-in effect, and any other value keeps Bet. The
        /// chip flight is started with a 0.4 second argument.
        /// </summary>
        public void Bet(int seat, int money, int betType, bool isBet)

        {

            PersonUI personUI = personUiDictionary[seat];



            ShowhandSoundPlay.PersonAction action = ShowhandSoundPlay.PersonAction.Bet;



            if (isBet)

            {

                action = ShowhandSoundPlay.PersonAction.Bet;

            }

            else

            {



                switch (betType)

                {



                    case 0:



                        action = ShowhandSoundPlay.PersonAction.Call;

                        break;

                    case 2:

                    case 3:



                    case 4:



                        action = ShowhandSoundPlay.PersonAction.Rise;

                        break;

                    case 5:



                        action = ShowhandSoundPlay.PersonAction.Allin;



                        ShowGuZhuYiZhi(seat);



                        break;



                }



            }









            int num = personUI.Number;

            ShowhandSoundPlay.PlayPersonSound(num, personUI.sex, action);



            personAnimation.Bet(seat, money, 0.4f);

        }





        void BetBeforeSoundPlay()

        {

            ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.BetBefore);

        }



        void BetAfterSoundPlay()

        {

            ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.BetAfter);

        }









        /// <summary>
        /// Called by allPlayerBetPot through its BetPot delegate for each front note; plays the
        /// effect sound, hides hands and flies chips with a 0.2 second argument.
        /// </summary>
        public void BetPot(int seat, int money)

        {

            if (PlayEffectSound != null)

            {

                PlayEffectSound(ShowhandSoundPlay.EffectType.BetFrontNote);

            }



            HideHand(seat);

            personAnimation.BetPot(seat, money, 0.2f);





        }



        /// <summary>
        /// data[1] becomes the card sprite name; the animation always runs on seat 0's
        /// lookCardPoker. The first look of a hand also passes FirstLookCardComplete_CallBack, and
        /// later looks do not.
        /// </summary>
        public void LookCard(int[] data)

        {

            int seat = data[0];

            int cardMath = data[1];

            PersonUI personUI = personUiDictionary[0];

            if (isFirstlookCard)

            {

                lookCardAnimation.Set(

                    personUI.person.shPoker.lookCardPoker,

                    cardMath.ToString(),

                    LookCardComplete_CallBack,

                    FirstLookCardComplete_CallBack);



                isFirstlookCard = false;

            }

            else

            {

                lookCardAnimation.Set(

                    personUI.person.shPoker.lookCardPoker,

                    cardMath.ToString(),

                    LookCardComplete_CallBack);

            }

            lookCardAnimation.Play();



        }



        /// <summary>
        /// Stops the look animation and puts the looked card back to a fixed local pose.
        /// </summary>
        void StopLookCard(int seat)

        {

            lookCardAnimation.Stop();



            PersonUI personUI = personUiDictionary[seat];



            personUI.person.shPoker.lookCardPoker.transform.localPosition = Vector3.one;

            personUI.person.shPoker.lookCardPoker.transform.localRotation = Quaternion.identity;

        }



        public void FirstLookCardComplete_CallBack()

        {

            if (FirstLookCardComplete != null)

            {

                FirstLookCardComplete();

            }

        }



        /// <summary>
        /// Re-enables ClickLookCard before forwarding the completion to the owner.
        /// </summary>
        public void LookCardComplete_CallBack()

        {

            isLookCardComplete = true;

            if (LookCardComplete != null)

            {

                LookCardComplete();

            }

        }



        /// <summary>
        /// Plays the check voice and head clip, then re-enables the check hand widget that HideHand
        /// just turned off and restarts its texture animation.
        /// </summary>
        public void Check(int seat)

        {

            HideHand(seat);



            PersonUI personUI = personUiDictionary[seat];

            ShowhandSoundPlay.PlayPersonSound(personUI.Number, personUI.sex, ShowhandSoundPlay.PersonAction.Check);



            personUI.person.headParent.GetComponent<Animation>().Play("headRoot_check");



            GameObject go = personUI.person.actions[CharacterAction.Check];

            go.GetComponent<UIWidget>().enabled = true;



            UITextureAnimation aniamtion = personUI.person.actions[CharacterAction.Check].GetComponent<UITextureAnimation>();

            aniamtion.enabled = true;

            aniamtion.Reset();



        }



        /// <summary>
        /// Folds a seat: seat 0 also cancels auto-call and gets its own turn handling, the owner is
        /// told through SetFlodState, and then either CheckLuckBox (local player folding by choice)
        /// or FoldAfterOpeator (fold not chosen by the player) runs. The bet label fades, the fold
        /// head and hand animations play, and the seat's cards run a fold clip picked by card
        /// count.
        /// </summary>
        public void Flod(int seat, bool isSelfFlod)

        {



            if (seat == 0)

            {

                //停止超时弃牌

                if (HideAutoCall != null)

                {

                    HideAutoCall();

                }



            }





            if (seat == 0)

            {

                personAnimation.SelfTurnTo(0);

            }



            if (SetFlodState != null)

            {

                SetFlodState(seat);

            }



            HideHand(seat);



            PersonUI personUI = personUiDictionary[seat];

            ShowhandSoundPlay.PlayPersonSound(personUI.Number, personUI.sex, ShowhandSoundPlay.PersonAction.Fold);





            if (isSelfFlod)

            {

                if (seat == 0)

                {

                    if (CheckLuckBox != null)

                    {

                        CheckLuckBox();

                    }

                }





            }

            else

            {

                if (FoldAfterOpeator != null)

                {

                    FoldAfterOpeator(seat);

                }

            }



            personUI.betMoney.parent.GetComponent<UIFadeInOut>().hide();



            //隐藏下注的筹码





            personUI.person.headParent.GetComponent<Animation>().Play(head_Fold);



            GameObject go = personUI.person.actions[CharacterAction.Fold];

            go.GetComponent<UIWidget>().enabled = true;



            UITextureAnimation aniamtion = personUI.person.actions[CharacterAction.Fold].GetComponent<UITextureAnimation>();

            aniamtion.enabled = true;

            aniamtion.Reset();



            // Finds how many cards the seat holds: the first circle where its table card is shown
            // gives the index, that table card is hidden, and the matching own card is shown
            // instead. If nothing is found past circle 0, the last enabled own card index is used.
            int shapeIndex = 0;



            for (int i = 0; i < cardUISpriteCollects.Count; i++)

            {

                if (cardUISpriteCollects[i][seat].enabled)

                {

                    shapeIndex = i;

                    cardUISpriteCollects[i][seat].enabled = false;

                    break;

                }

            }



            ShowhandPoker showhandPoker = personUI.person.shPoker;



            if (shapeIndex == 0)

            {

                for (int i = showhandPoker.selfPokerSprite.Length - 1; i >= 0; i--)

                {

                    if (showhandPoker.selfPokerSprite[i].enabled)

                    {

                        shapeIndex = i;

                        break;

                    }



                }

            }

            else

            {

                showhandPoker.selfPokerSprite[shapeIndex].enabled = true;

            }





            if (shapeIndex == 0)

            {

                shapeIndex = 1;

            }



            // Worked example: a table card found at circle 2 plays fold_2_sh; if only own cards 0
            // to 3 are enabled, fold_3_sh plays; an index of 0 becomes 1, giving fold_1_sh.
            AnimationPlay.Play(personUI.person.shPoker.selfPoker, "fold_" + shapeIndex + "_sh");







            Main.instance.StartCoroutine(DelayModifyFoldPokerSprite(seat));



        }





        /// <summary>
        /// After 0.28 seconds every own card of the seat shows sprite 53 with depths 7 to 11 in
        /// card order. Any exception, such as the seat missing after CancleData, is ignored.
        /// </summary>
        IEnumerator DelayModifyFoldPokerSprite(int seat)

        {

            yield return new WaitForSeconds(0.28F);

            try

            {

                PersonUI personui = personUiDictionary[seat];

                for (int i = 0; i < personui.person.shPoker.selfPokerSprite.Length; i++)

                {

                    personui.person.shPoker.selfPokerSprite[i].spriteName = "53";

                    personui.person.shPoker.selfPokerSprite[i].depth = 7 + i;

                }



            }

            catch (Exception)

            {

            }



        }





        IEnumerator DelayPlayLose(PersonUI personUi)

        {



            yield return new WaitForSeconds(0.8F);



            JinHuaBarSoundPlay.PlayPersonSound(personUi.Number, personUi.sex, JinHuaBarSoundPlay.PersonAction.Lose);



        }







        /// <summary>
        /// Stops the look animation, sets the first card's sprite from cardDatas[0] and moves its
        /// root to the show-card position in world space with zero rotation.
        /// </summary>
        public void ShowCard(int seat, int[] cardDatas)

        {

            PersonUI personUI = personUiDictionary[seat];



            StopLookCard(seat);



            personUI.person.shPoker.selfPokerSprite[0].spriteName = cardDatas[0].ToString();

            Transform t = personUI.person.shPoker.selfPokerTrans[0];



            t.position = personUI.person.shPoker.showCardTrans.position;

            t.localRotation = Quaternion.identity;

        }



        /// <summary>
        /// Empty or null scores show nothing. Otherwise the settlement component is cleared, given
        /// its callbacks and the seat data, then played; its completion calls ShowCardShapeComplete
        /// with the winners.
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



            settlementCardShape.Set(

                cardShapes,

                scores,

                cardUISpriteCollects,

                juBaoPenCarbCount,

                personUiDictionary);



            settlementCardShape.Play();

        }



        /// <summary>
        /// Order matters: bet labels are hidden and BackChipStart fires before the chips start
        /// moving to the winners.
        /// </summary>
        void ShowCardShapeComplete(List<int> winSeats)

        {



            HideTableMoneyUI();



            if (BackChipStart != null)

            {

                BackChipStart();

            }



            BackChip(winSeats);



        }



        /// <summary>
        /// StartNextPart is registered as the completion before any chip return starts. One winner
        /// takes the whole pot through PlayBack; with several, for example seats 1 and 3, the split
        /// count is set to 2 and each winner gets PlayBackByPingFen.
        /// </summary>
        public void BackChip(List<int> winSeats)

        {



            personAnimation.SetBackComplete(StartNextPart);



            if (winSeats.Count == 1)

            {

                int seat = winSeats[0];



                personAnimation.PlayBack(seat);





            }

            else

            {



                personAnimation.SetPingFenCount(winSeats.Count);



                for (int i = 0; i < winSeats.Count; i++)

                {

                    int seat = winSeats[i];

                    personAnimation.PlayBackByPingFen(seat);

                }



            }



        }









        /// <summary>
        /// Disables only the UIWidget of each hand pose, leaving their GameObjects active; callers
        /// re-enable the widget they need.
        /// </summary>
        void HideHand(int seat)

        {

            PersonUI personUI = personUiDictionary[seat];





            foreach (var item in personUI.person.actions.Values)

            {

                UIWidget widget = item.GetComponent<UIWidget>();

                if (widget != null)

                {

                    widget.enabled = false;

                }



            }





        }





        /// <summary>
        /// Turns the heads toward the seat and remembers it as the current talker; -1 stands for no
        /// one.
        /// </summary>
        public void TurnTo(int arrivedSeat)

        {

            personAnimation.TurnTo(arrivedSeat);



            currentTalkSeat = arrivedSeat;

        }



        /// <summary>
        /// For each table seat, updates the money pile and records the round's bet in
        /// playerBetMoneys, then hands the states to delayRefreshBetMoney, which colours bet labels
        /// through the grey and green callbacks. Empty seats get a null state.
        /// </summary>
        public void RefreshTableMoneyUI(ShowhandPlayerGameStateProxy gps)

        {





            int count = TableMessageEvent.m_gameTable.site_count;



            PlayerState[] playerGameStates = new PlayerState[count];



            for (int i = 0; i < count; i++)

            {



                TableSite tableSite = TableMessageEvent.m_gameTable.GetTableSiteByDSite(i);







                PersonUI personui = personUiDictionary[i];



                PlayerState playerState = gps.GetPlayerState(i);







                if (tableSite != null)

                {

                    ShowMoneyStack(i, playerState.handChipCount);



                    playerGameStates[i] = playerState;





                    // Amounts build up in playerBetMoneys until ClearPlayerBetData runs, which
                    // ContinueGameInitUi does at each reset.
                    playerBetMoneys.Add(i, playerState.currentWheelChipCount);

                }

                else

                {

                    playerGameStates[i] = null;

                }



                // Seat 0's money label is updated from its state even when its seat record is
                // missing.
                if (i == 0)

                {

                    personui.selfMoney.label.text = playerState.handChipCount.ToString();

                }



            }



            delayRefreshBetMoney.Set(playerGameStates, playerBetMoneys, personUiDictionary);

            delayRefreshBetMoney.GreenBg = RefreshBetUiGreen;

            delayRefreshBetMoney.GreyBg = RefreshBetUiGrey;

            delayRefreshBetMoney.StopBetPotUiRefresh = StopBetPotUiRefresh; //用来让下注的时候，下注文本不是亮着的



            delayRefreshBetMoney.Play();



        }



        /// <summary>
        /// Nulling the pot label callback keeps allPlayerBetPot from writing the bet labels while
        /// the refresh is running; BetFrontNote sets it again.
        /// </summary>
        void StopBetPotUiRefresh()

        {

            allPlayerBetPot.RefreshBetPotUi = null;

        }





        /// <summary>
        /// Shows the label if hidden, writes the amount and sizes the background 8 pixels wider
        /// than the label: a 52-pixel label gets a 60-pixel sprite.
        /// </summary>
        public void RefreshBetUiGrey(int seat, int chipCount)

        {

            PersonUI personUI = personUiDictionary[seat];



            UIFadeInOut fadeInOut = personUI.betMoney.parent.GetComponent<UIFadeInOut>();



            if (!fadeInOut.IsShow)

            {

                fadeInOut.show();

            }



            personUI.betMoney.label.text = chipCount.ToString();

            personUI.betMoney.sprite.spriteName = "下注显示";

            personUI.betMoney.sprite.width = personUI.betMoney.label.width + 8;



        }



        /// <summary>
        /// Same as RefreshBetUiGrey but with the green background sprite.
        /// </summary>
        public void RefreshBetUiGreen(int seat, int chipCount)

        {

            PersonUI personUI = personUiDictionary[seat];

            UIFadeInOut fadeInOut = personUI.betMoney.parent.GetComponent<UIFadeInOut>();



            if (!fadeInOut.IsShow)

            {

                fadeInOut.show();

            }



            personUI.betMoney.label.text = chipCount.ToString();

            personUI.betMoney.sprite.spriteName = "下注显示1";

            personUI.betMoney.sprite.width = personUI.betMoney.label.width + 8;







        }



        /// <summary>
        /// Zero hides the bet label and leaves the text unchanged; any other amount shows it with
        /// the grey background sized to the label plus 8.
        /// </summary>
        public void RefreshBetPotUi(int seat, int chipCount)

        {

            PersonUI personUI = personUiDictionary[seat];



            UIFadeInOut fadeInOut = personUI.betMoney.parent.GetComponent<UIFadeInOut>();



            if (chipCount == 0)

            {

                if (fadeInOut.IsShow)

                {

                    fadeInOut.hide();

                }



                return;

            }

            else

            {

                if (!fadeInOut.IsShow)

                {

                    fadeInOut.show();

                }

            }





            personUI.betMoney.label.text = chipCount.ToString();

            personUI.betMoney.sprite.spriteName = "下注显示";

            personUI.betMoney.sprite.width = personUI.betMoney.label.width + 8;













        }



        /// <summary>
        /// Fades out the bet label of each seat in the table's range that has a record and is
        /// currently shown.
        /// </summary>
        public void HideTableMoneyUI()

        {



            int count = TableMessageEvent.m_gameTable.site_count;



            for (int i = 0; i < count; i++)

            {



                if (personUiDictionary.ContainsKey(i))

                {



                    PersonUI personui = personUiDictionary[i];



                    UIFadeInOut fadeInOut = personui.betMoney.parent.GetComponent<UIFadeInOut>();



                    if (fadeInOut.IsShow)

                    {



                        fadeInOut.hide();



                    }



                }

            }



        }





        public void ClearPlayerBetData()

        {

            playerBetMoneys.Clear();

        }



        /// <summary>
        /// Does nothing before the game table exists; otherwise hides the banker marker of each
        /// existing seat in range.
        /// </summary>
        void HideBank()

        {

            if (TableMessageEvent.m_gameTable == null)

            {

                return;

            }



            int count = TableMessageEvent.m_gameTable.site_count;



            for (int i = 0; i < count; i++)

            {



                if (personUiDictionary.ContainsKey(i))

                {



                    PersonUI personui = personUiDictionary[i];



                    personui.banker.SetActive(false);



                }

            }



        }



        /// <summary>
        /// Moves the shared timer under the seat, sets its sound and disconnection callbacks, and
        /// starts it; other seats get three extra seconds, so time 15 runs 15 for the local player
        /// and 18 for others. The heads also turn to that seat.
        /// </summary>
        public void StartTimer(int seat, int time)

        {

            PersonUI personUI = personUiDictionary[seat];



            GameObject go = timerTemplete;

            go.SetActive(true);



            go.transform.parent = personUI.timer.transform;



            go.transform.localPosition = Vector3.zero;

            go.transform.localRotation = Quaternion.identity;



            alarmClock.alarmSound = AlarmSoundPlay;

            alarmClock.disconnection = ShowDisconnectionTip;

            alarmClock.Begin(seat, seat == 0 ? time : time + 3, 0.05f); //计时器

            TurnTo(seat);

        }



        /// <summary>
        /// Maps seats 0 to 4 to bubble directions and sends a disconnection bubble at the seat's
        /// talk position; other seat numbers keep MiddleBottom.
        /// </summary>
        void ShowDisconnectionTip(int seat)

        {



            PersonUI personui = personUiDictionary[seat];



            TipDirection direction = TipDirection.MiddleBottom;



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





            GameFacade.Instance.SendNotification("BubbleMediatorshow disconnection tip", new BubbleMessage(seat, direction, personui.talkInfoTipPosition, 60));



        }



        void AlarmSoundPlay()

        {

            ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.Timer);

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
        /// Resetting tweenFactor to 0 before PlayForward restarts the colour tween from its start
        /// on every call.
        /// </summary>
        public void PlayGameTableAnimation()

        {



            TweenColor colors = gameTable.GetComponent<TweenColor>();

            colors.enabled = true;





            colors.tweenFactor = 0;



            colors.PlayForward();



        }









        /// <summary>
        /// Shows the seat's award tip and restarts the alpha, position and scale tweens on both
        /// labels from their start.
        /// </summary>
        public void ShowAwardTip(int seat, int money)

        {



            PersonUI personUI = personUiDictionary[seat];



            personUI.awardTip.parent.SetActive(true);



            GameObject titleLabelGo = personUI.awardTip.label.gameObject;



            TweenAlpha alphaWin = titleLabelGo.GetComponent<TweenAlpha>();

            alphaWin.enabled = true;

            alphaWin.tweenFactor = 0;

            alphaWin.PlayForward();



            TweenPosition posWin = titleLabelGo.GetComponent<TweenPosition>();

            posWin.enabled = true;

            posWin.tweenFactor = 0;

            posWin.PlayForward();



            TweenScale scaleWin = titleLabelGo.GetComponent<TweenScale>();

            scaleWin.enabled = true;

            scaleWin.tweenFactor = 0;

            scaleWin.PlayForward();





            GameObject contentLabelGo = personUI.awardTip.label2.gameObject;



            TweenAlpha alphaContent = contentLabelGo.GetComponent<TweenAlpha>();

            alphaContent.enabled = true;

            alphaContent.tweenFactor = 0;

            alphaContent.PlayForward();



            TweenPosition posContent = contentLabelGo.GetComponent<TweenPosition>();

            posContent.enabled = true;

            posContent.tweenFactor = 0;

            posContent.PlayForward();



            TweenScale scaleContent = contentLabelGo.GetComponent<TweenScale>();

            scaleContent.enabled = true;

            scaleContent.tweenFactor = 0;

            scaleContent.PlayForward();



            // A non-positive amount leaves whatever text the labels already had.
            if (money > 0)

            {



                personUI.awardTip.label.text = "+" + money;

                personUI.awardTip.label2.text = "+" + money;



            }



        }





        public void ShowTalkInfo(int seat, string msg)

        {

            PersonUI personUI = personUiDictionary[seat];



            if (SendShowtalkTip != null)

            {

                SendShowtalkTip(seat, personUI.talkInfoTipPosition, msg);

            }



        }







        /// <summary>
        /// Restores a seat's cards from a comma-separated list after reconnecting. A single 0 means
        /// no cards; a 0 entry shows sprite 53 and other entries are used as sprite names. Worked
        /// example: 12,0,35 uses layout key 2, showing card 12, sprite 53 and card 35 at
        /// position2_0 to position2_2. At most five entries fit the layouts and card slots.
        /// </summary>
        public void RecoveryPoker(int seat, string pokerDatas)

        {



            if (seat == 0)

            {

                // For the local seat, the first-look callback is skipped from now on, even when
                // the list turns out to be empty.
                isFirstlookCard = false;

            }



            PersonUI personUI = personUiDictionary[seat];



            if (pokerDatas == "0")

            {

                return;

            }



            string[] cardDatas = pokerDatas.Split(',');





            Transform[] trans = personUI.person.shPoker.pokerPositionDictionary[cardDatas.Length - 1];



            for (int i = 0; i < cardDatas.Length; i++)

            {

                personUI.person.shPoker.selfPokerSprite[i].enabled = true;



                if (cardDatas[i] == "0")

                {

                    personUI.person.shPoker.selfPokerSprite[i].spriteName = "53";

                }

                else

                {

                    personUI.person.shPoker.selfPokerSprite[i].spriteName = cardDatas[i];

                }



                personUI.person.shPoker.selfPokerTrans[i].position = trans[i].position;

            }







        }



        public void RecoveryChip(int seat, int chipCount)

        {

            personAnimation.RecoveryChip(seat, chipCount);

        }





        /// <summary>
        /// Seat 0 never shows the disconnected marker.
        /// </summary>
        public void ShowConnectBreak(int seat)

        {

            if (seat == 0)

            {

                return;

            }



            PersonUI personUI = personUiDictionary[seat];

            personUI.connectBreak.SetActive(true);

        }



        public void HideConnectBreak(int seat)

        {

            if (seat == 0)

            {

                return;

            }



            PersonUI personUI = personUiDictionary[seat];

            personUI.connectBreak.SetActive(false);

        }





        /// <summary>
        /// Fades each active card-shape effect with the fader added to it in InitCoroutine, using
        /// arguments 1, 0 and 10.
        /// </summary>
        public void HideAllCardShape()

        {

            foreach (var item in personUiDictionary)

            {

                PersonUI personUI = item.Value;



                if (personUI != null)

                {



                    foreach (CardShapeEffects cse in personUI.person.cardShapes.Values)

                    {



                        if (cse.target.activeSelf)

                        {



                            ModelFadeInOut modelFadeInOut = cse.target.GetComponent<ModelFadeInOut>();



                            modelFadeInOut.Set(

                                cse.target,

                                cse.mats,

                                cse.colorProperty,

                                cse.Aplas,

                                1,

                                0,

                                10F);

                            modelFadeInOut.Play();

                        }

                    }



                }

            }



        }



        //回复界面数据

        public void ContinueGameInitUi()

        {

            // Stops every running animation first so no coroutine writes to the widgets while they
            // are reset.
            StopExecuteCoroutine();







            foreach (var item in personUiDictionary)

            {



                PersonUI personUI = item.Value;



                if (personUI != null)

                {

                    UIFadeInOut fadeInOut = personUI.betMoney.parent.GetComponent<UIFadeInOut>();

                    if (fadeInOut != null)

                    {

                        fadeInOut.HideUi();

                    }



                    personUI.GuZhuYiZhi.SetActive(false);



                    // The timer anchor objects are re-enabled; the shared timer itself is stopped
                    // further below.
                    personUI.timer.gameObject.SetActive(true);

                    personUI.awardTip.parent.SetActive(false);



                    // The local player's money pile stays visible across hands.
                    if (item.Key != 0)

                    {

                        personUI.moneyStack.parent.SetActive(false);

                    }



                    foreach (var cse in personUI.person.cardShapes.Values)

                    {

                        cse.target.SetActive(false);

                    }



                    for (int i = 0; i < personUI.person.shPoker.showCardLights.Length; i++)

                    {

                        personUI.person.shPoker.showCardLights[i].SetActive(false);

                    }



                    HideHand(item.Key);



                    //回复为初始状态

                    GameObject temp = personUI.person.actions[CharacterAction.Idle];

                    temp.GetComponent<UIWidget>().enabled = true;



                }



            }



            for (int i = 0; i < cardUISpriteCollects.Count; i++)

            {

                UISprite[] uis = cardUISpriteCollects[i];



                GameObject[] gos = cardCollects[i];



                for (int j = 0; j < uis.Length; j++)

                {

                    //隐藏所有的牌

                    uis[j].enabled = false;





                    // Each card j of the row is reactivated, and the rewind below applies to the
                    // same card.
                    gos[j].SetActive(true);



                    string aniName = i + "_" + j + "_sh";





                    //重置发牌动画状态

                    RewindDealCard(gos[j], aniName);



                }



            }



            // Refills the voice and hat pools so the next ShowPerson calls can draw again.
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



            isLookCardComplete = true;



            personInfo_hide();



            // New card clones replace any folded or revealed ones from the last hand.
            InstanceCreatePoker();







            StopTimer();



            HideBank();





            personAnimation.HideAllChip();





            TurnTo(-1);



            preClickSeat = -1;



            isFirstlookCard = true;



            ClearPlayerBetData();

        }





        /// <summary>
        /// Stops every registered coroutine component, the chip animator's coroutines and the three
        /// dealers.
        /// </summary>
        public void StopExecuteCoroutine()

        {



            for (int i = 0; i < coroutineBases.Count; i++)

            {

                if (coroutineBases[i] != null)

                {

                    coroutineBases[i].Stop();

                }

            }



            if (personAnimation != null)

            {

                personAnimation.StopExecuteCoroutine();

            }





            for (int i = 0; i < dealerCard.Length; i++)

            {

                if (personAnimation != null)

                {

                    dealerCard[i].Stop();

                }

            }



        }



    }

}
