/*
 * Runs a ten-card flip-for-a-prize game inside a view. initData turns the server's award list into
 * kind_amount strings and lays out ten cards showing those awards face up. It also fills the
 * result panel with the preselected award, then checks each frame until
 * ClientMessageEvent.InitComplete before starting. One per-frame countdown drives the rest through
 * callbacks: after four seconds the cards turn back and shuffle, and once every card reports its
 * shuffle finished, a ten-second countdown arms a random click. Whichever card is clicked, by the
 * player or at random, gets the preselected award, turns over and hands off to the attached
 * LuckyCardScript to reveal the rest. Both result-panel buttons close the view through closeView
 * and restore the background sound, and the award button also opens the award flow.
 */
using System;
using System.Collections.Generic;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 开心翻牌
    /// </summary>
    public class LuckyCardView : ViewBase
    {

        /// <summary>
        /// Twenty lanterns filled in InitView: indices 0 to 9 hold left/lantern0..9 and indices 10
        /// to 19 hold right/lantern0..9.
        /// </summary>
        public GameObject[] lanternArr;//灯笼
        /// <summary>
        /// Default award strings in kind_amount form. initData replaces the whole array with
        /// strings built from the server list, and initCardEventArr reads entries 0 to 9, so the
        /// array needs at least ten entries.
        /// </summary>
        public string[] itemStrArr = new string[] { "kuailedou_2000", "kuailedou_10000", "kuailedou_20000", "pangxie_5", "pangxie_10", "pangxie_30", "pangxie_50", "huafei_10", "huafei_50", "huafei_100" };

        /// <summary>
        /// Award that the clicked card shows and the result panel describes; initData overwrites
        /// it.
        /// </summary>
        public string itemStrSelected = "pangxie_30";

        /// <summary>
        /// The ten card controllers, rebuilt by initCardEventArr in the order of the slots
        /// cardRoot/card0 to card9.
        /// </summary>
        public LuckyCardEvent[] cardEventArr;

        private GameObject msgTexture;
        private GameObject timeLabel;

        public GameObject alertResultRoot;
        private GameObject jiangpin;
        private GameObject bean;
        private GameObject crab;
        private GameObject phoneFees;

        public GameObject alertResultOthers;

        private GameObject closeBtn;
        private GameObject gotoGetAwardBtn;
        /// <summary>
        /// Fired once when the running countdown drops below zero; it is a multicast delegate and
        /// may hold several handlers.
        /// </summary>
        private Action onTimeFinishCallBack;

        /// <summary>
        /// Seconds left on the countdown, reduced by Time.deltaTime each frame.
        /// </summary>
        private float expectTime = 10;

        private Action onAlertMediatorFinish;


        /// <summary>
        /// Counts cards that have finished shuffling; when it reaches the card count, the
        /// random-click countdown starts and the counter goes back to 0.
        /// </summary>
        public int readyCardCount = 0;
        /// <summary>
        /// Both result-panel buttons invoke this with the clicked button, so it must be set before
        /// either can be clicked.
        /// </summary>
        public Action<GameObject> closeView;

        private LuckyCardScript luckyCardScript;
        public float frequency = 0.4f;
        public LuckyCardView(UIAsset asset)
            : base(asset)
        {

        }

        protected override void InitView()
        {
            base.InitView();
            // The script component is added only when none is present, and it receives this view
            // so LanternFlash and TurnFrontOtherCards can be passed on to it.
            if (_view.GetComponent<LuckyCardScript>() == null)
            {
                luckyCardScript = _view.AddComponent<LuckyCardScript>();
                luckyCardScript.Set(this);
            }

            // The message overlay and timer label start hidden; clickRandomCardAfterTenSec shows
            // the overlay and startTimeCountDown shows the timer.
            msgTexture = _view.transform.Find("msg/msgTexture").gameObject;
            msgTexture.SetActive(false);

            timeLabel = _view.transform.Find("msg/timer").gameObject;
            timeLabel.SetActive(false);


            //alertResultRoot
            alertResultRoot = _view.transform.Find("alertResultRoot").gameObject;
            // The result panel starts hidden, with the prize block active but all three prize
            // icons off until setAwardUI picks one.
            alertResultRoot.SetActive(false);
            jiangpin = alertResultRoot.transform.Find("jiangpin").gameObject;
            jiangpin.SetActive(true);
            bean = alertResultRoot.transform.Find("jiangpin/iconbk/item/kuailedou").gameObject;
            bean.SetActive(false);
            crab = alertResultRoot.transform.Find("jiangpin/iconbk/item/pangxie").gameObject;
            crab.SetActive(false);
            phoneFees = alertResultRoot.transform.Find("jiangpin/iconbk/item/huafei").gameObject;
            phoneFees.SetActive(false);

            alertResultOthers = alertResultRoot.transform.Find("others").gameObject;
            alertResultOthers.SetActive(false);
            // Only the award button starts visible; the close button gets its handler but stays
            // hidden.
            closeBtn = alertResultRoot.transform.Find("others/CloseBtn").gameObject;
            closeBtn.SetActive(false);
            gotoGetAwardBtn = alertResultRoot.transform.Find("others/gotoGetAwardBtn").gameObject;
            gotoGetAwardBtn.SetActive(true);

            UIEventListener.Get(closeBtn).onClick = onCloseBtnClick;
            EffectButtonEvent.SetButtonCallBack(gotoGetAwardBtn, true, onGotoGetAwardBtnClick, false);

            // Each lantern is switched to its off state as it is found.
            lanternArr = new GameObject[20];
            GameObject lanternRoot = _view.transform.Find("lanternRoot").gameObject;
            for (int i = 0; i < 10; i++)
            {
                lanternArr[i] = lanternRoot.transform.Find("left/lantern" + i).gameObject;
                lanternArr[i + 10] = lanternRoot.transform.Find("right/lantern" + i).gameObject;


                lanternSetOff(lanternArr[i]);
                lanternSetOff(lanternArr[i + 10]);
            }

            UIMask.Instance.Lock("LuckyCardMediator", 29);
        }

        /// <summary>
        /// Must run after InitView, because it writes into the result panel and card slots found
        /// there. It keeps callBack in onAlertMediatorFinish.
        /// </summary>
        public void initData(List<LuckCardItem> luckcardList, LuckCardItem itemSelected, Action callBack)
        {
            onAlertMediatorFinish = callBack;

            //server原始的数据
            //将这些数据变成itemStrArr 和itemStrSelected
            List<string> strlist = new List<string>();
            // Each server item becomes a kind_amount string; for example, item_type 2 with
            // item_value 30 gives pangxie_30.
            foreach (LuckCardItem item in luckcardList)
            {
                string itemstr = analyseAwardStr(item);
                strlist.Add(itemstr);
            }
            itemStrArr = strlist.ToArray();

            itemStrSelected = analyseAwardStr(itemSelected);
            // The result panel is filled now with the preselected award, before any card is
            // picked.
            setAwardUI(getAwardInfo(itemStrSelected));
            initCardEventArr();

            // Removing before adding keeps the handler registered once even if initData runs
            // again. The handler unsubscribes itself and starts the game once the hall reports
            // init complete.
            Main.updateEvent -= checkIsGameHallInitComplete;
            Main.updateEvent += checkIsGameHallInitComplete;
        }

        private void checkIsGameHallInitComplete()
        {
            if (ClientMessageEvent.InitComplete)
            {
                LuckyCardStart();
                Main.updateEvent -= checkIsGameHallInitComplete;
            }
        }

        private string analyseAwardStr(LuckCardItem item)
        {
            string str = string.Empty;
            // Types 0, 1 and 2 map to huafei, kuailedou and pangxie with the item value appended;
            // type 3 yields kuailedou_0 and ignores item_value.
            switch (item.item_type)
            {
                case 0:
                    // AwardType.PhoneFees;
                    str = "huafei_" + item.item_value;
                    break;
                case 1:
                    //AwardType.Bean;
                    str = "kuailedou_" + item.item_value;
                    break;
                case 2:
                    //AwardType.Crab;
                    str = "pangxie_" + item.item_value;
                    break;
                case 3:
                    //AwardType.Bean;
                    str = "kuailedou_0";
                    break;

            }

            return str;
        }

        private void initCardEventArr()
        {
            cardEventArr = new LuckyCardEvent[10];
            GameObject cardPrefab = _view.transform.Find("cardRoot/item/card").gameObject;
            cardPrefab.SetActive(false);

            for (int i = 0; i < 10; i++)
            {
                // Each card is a copy of the hidden cardRoot/item/card template, added under slot
                // cardRoot/card{i} and named card{i}. cardOnClick later finds the clicked card by
                // that name.
                GameObject cardPos = _view.transform.Find("cardRoot/card" + i.ToString()).gameObject;
                GameObject card = NGUITools.AddChild(cardPos, cardPrefab);
                card.name = "card" + i.ToString();
                card.SetActive(true);
                card.AddComponent<UIEventListener>();
                UIEventListener.Get(card).onClick = cardOnClick;

                cardEventArr[i] = new LuckyCardEvent(card);
                // Stores the negated slot position, so cardOnClick can negate it again to aim the
                // result-panel tween at the slot.
                cardEventArr[i].shufflePosition = -1 * cardPos.transform.localPosition;
                // Each card first shows the award at its own index in itemStrArr.
                cardEventArr[i].SetAwardUI(getAwardInfo(itemStrArr[i]));
                cardEventArr[i].EnableAward();
            }
        }


        private void onCloseBtnClick(GameObject go)
        {
            // A null go skips closeView, but the sound swap still happens.
            if (go != null)
            {
                closeView(go);
            }
            // Stops the game sound and restarts the looping background sound, the same as the
            // award button does.
            AudioClipManager.Instance.StopSound(49000202);
            AudioClipManager.Instance.PlayBKSoundStart(49000001, true);
        }



        private void onGotoGetAwardBtnClick(GameObject go)
        {
            if (go != null)
            {
                closeView(go);
            }

            // The lookup result is used without a null check, so AwardMediator must already be
            // registered. The handler is removed before it is added, so repeated clicks leave one
            // subscription.
            AwardMediator awardMediator = GameFacade.Instance.RetrieveMediator("AwardMediator") as AwardMediator;
            //单独的回调函数
            awardMediator.finish -= DealCallBack;
            awardMediator.finish += DealCallBack;

            GameFacade.Instance.SendNotification("opengetaward");

            AudioClipManager.Instance.StopSound(49000202);
            AudioClipManager.Instance.PlayBKSoundStart(49000001, true);
        }

        /// <summary>
        /// Passes the award mediator's finish on as a notification, whatever the flag is.
        /// </summary>
        private void DealCallBack(bool flag)
        {
            GameFacade.Instance.SendNotification("AlertMediatordealfinishcallback");
        }

        /// <summary>
        /// Stops the per-frame countdown and every coroutine running on the attached script.
        /// </summary>
        public void RemoveAllUpdateEventAndCoroutine()
        {
            Main.updateEvent -= timeCountDown;
            luckyCardScript.StopAllCoroutines();
        }


        /// <summary>
		/// 以下是 开心翻牌游戏流程
		/// </summary>
		public void LuckyCardStart()
        {
            // Two handlers are chained, so when the four-second countdown ends, the cards turn
            // back first and then the timer label is hidden.
            onTimeFinishCallBack = showAwardsAtFirst;
            onTimeFinishCallBack += stopTimeCountDown;
            startTimeCountDown(4);
        }

        private void showAwardsAtFirst()
        {
            LanternFlash();

            // Each card turns back, shuffles when the turn ends, and reports to
            // clickRandomCardAfterTenSec when its shuffle ends.
            foreach (LuckyCardEvent card in cardEventArr)
            {
                // The two sound hooks share flags across all cards, so each shuffle sound plays
                // once no matter how many cards call it.
                card.playShuffleSound1 = () =>
                {
                    if (!hasPlayedShuffleSound1)
                    {
                        AudioClipManager.Instance.PlaySoundStart(49000204, false);
                        hasPlayedShuffleSound1 = true;
                    }

                };
                card.playShuffleSound2 = () =>
                {
                    if (!hasPlayedShuffleSound2)
                    {
                        AudioClipManager.Instance.PlaySoundStart(49000204, false);
                        hasPlayedShuffleSound2 = true;
                    }

                };
                card.SetCallBackOnTurnFinish(card.Shuffle);
                card.SetCallBackOnShuffleFinish(clickRandomCardAfterTenSec);
                card.TurnBack();
            }
            AudioClipManager.Instance.PlaySoundStart(49000205, false);

        }

        /// <summary>
        /// The card sound hooks set these, and nothing in this class resets them.
        /// </summary>
        bool hasPlayedShuffleSound1 = false;
        bool hasPlayedShuffleSound2 = false;

        private void clickRandomCardAfterTenSec()
        {
            // Each card calls this once per shuffle. With ten cards, the tenth call starts the
            // ten-second countdown, and the end of that countdown triggers clickRandomCard.
            readyCardCount++;
            if (readyCardCount == cardEventArr.Length)
            {
                //开启屏蔽玩家点击屏蔽层
                msgTexture.SetActive(true);
                onTimeFinishCallBack = clickRandomCard;
                startTimeCountDown(10);
                readyCardCount = 0;
            }

        }

        //十秒之后随机选择一个卡片点击
        private void clickRandomCard()
        {
            // Random.Range with int arguments excludes the maximum, so the index is 0 to 9 for ten
            // cards.
            int randomInt = UnityEngine.Random.Range(0, cardEventArr.Length);
            cardOnClick(cardEventArr[randomInt].card);
        }

        private void cardOnClick(GameObject card)
        {
            AudioClipManager.Instance.PlaySoundStart(49000200, false);
            AudioClipManager.Instance.PlaySoundStart(49000201, false);

            // Stopping the countdown first means the random click cannot also fire after a
            // player's click.
            stopTimeCountDown();
            msgTexture.SetActive(false);//关闭屏蔽层
            foreach (LuckyCardEvent cardEvent in cardEventArr)
            {
                ////唯一个举行的动画
                if (cardEvent.card.name == card.name)
                {
                    // Only the clicked card gets the preselected award and the callback that
                    // reveals the others, so the prize shown depends on itemStrSelected, not on
                    // which card is picked.
                    cardEvent.SetCallBackOnTurnFinish(turnFrontOtherCards);
                    cardEvent.SetAwardUI(getAwardInfo(itemStrSelected));
                    cardEvent.onClick();
                    // The result panel tweens in from the clicked card's slot, because
                    // shufflePosition holds the negated slot position.
                    jiangpin.GetComponent<TweenPosition>().from = -1 * cardEvent.shufflePosition;
                }
                // Cards whose isSelected is false lose their effect. Every card then loses its
                // collider so no second click registers, and all of them stop moving.
                if (!cardEvent.isSelected)
                {
                    cardEvent.DisableCommonEffect();
                }
                cardEvent.DisableBoxCollider();
                cardEvent.StopMove();
            }
        }

        /// <summary>
        /// Runs when the clicked card finishes turning; the script turns the other cards face up.
        /// </summary>
        private void turnFrontOtherCards()
        {
            luckyCardScript.TurnFrontOtherCards();
        }

        #region 时间计数

        /// <summary>
        /// Resets the counters and shows the timer. Removing before adding keeps a single per-frame
        /// subscription when a countdown is restarted while one is running.
        /// </summary>
        private void startTimeCountDown(int sec)
        {
            timeLabel.SetActive(true);
            expectTime = sec;
            currsecond = 0;
            persecone = 0;
            Main.updateEvent -= timeCountDown;
            Main.updateEvent += timeCountDown;
        }

        private void stopTimeCountDown()
        {
            timeLabel.SetActive(false);
            Main.updateEvent -= timeCountDown;
        }

        /// <summary>
        /// currsecond is the floored remaining time. persecone is the second last written to the
        /// label, and comparing the two updates the label and plays the tick once per second.
        /// </summary>
        int currsecond = 0;
        int persecone = 0;
        void timeCountDown()
        {
            // Worked example for startTimeCountDown(4): the first frame floors about 3.98 to 3,
            // shows 3 and ticks, then 2, 1 and 0 each tick. Once expectTime goes below zero, the
            // floor gives -1, which is written to the label without a tick and fires the callback.
            expectTime -= Time.deltaTime;
            currsecond = Mathf.FloorToInt(expectTime);
            UILabel timerLab = null;

            // If the label object has been destroyed, the countdown unhooks itself and stops.
            if (timeLabel == null)
            {
                Main.updateEvent -= timeCountDown;
                return;
            }
            else
            {
                timerLab = timeLabel.GetComponent<UILabel>();
                if (currsecond != persecone)
                {
                    timerLab.text = currsecond.ToString();
                    persecone = currsecond;

                    if (persecone >= 0)
                    {
                        AudioClipManager.Instance.SetSoundVal(1);
                        AudioClipManager.Instance.PlaySoundStart(49000206, false);
                    }
                }
                // The callback is cleared after it returns, so it runs once even though later
                // frames keep seeing a negative second until the countdown is stopped.
                if (persecone < 0 && onTimeFinishCallBack != null)
                {
                    onTimeFinishCallBack();
                    onTimeFinishCallBack = null;
                }
            }
        }

        #endregion


        //适用于web的数据格式
        private LuckyCardAwardInfo getAwardInfo(string awardStr)
        {
            // Prefixes other than the three known ones keep the Bean default.
            AwardType type = AwardType.Bean;
            int count = 0;
            // Expects kind_amount; for example, huafei_50 gives PhoneFees with count 50. A string
            // without an underscore makes arr[1] throw IndexOutOfRangeException, and a non-numeric
            // amount makes Convert.ToInt32 throw FormatException.
            string[] arr = awardStr.Split('_');
            switch (arr[0])
            {
                case "kuailedou":
                    type = AwardType.Bean;
                    break;
                case "pangxie":
                    type = AwardType.Crab;
                    break;
                case "huafei":
                    type = AwardType.PhoneFees;
                    break;
            }

            count = Convert.ToInt32(arr[1]);

            LuckyCardAwardInfo info = new LuckyCardAwardInfo(type, count);

            return info;
        }

        //设置结算UI
        private void setAwardUI(LuckyCardAwardInfo awardInfo)
        {
            // Shows exactly one of the three prize icons and fills in its details; a type not
            // listed here changes nothing.
            switch (awardInfo.type)
            {
                case AwardType.Bean:
                    bean.SetActive(true);
                    crab.SetActive(false);
                    phoneFees.SetActive(false);
                    setBean(awardInfo);
                    break;
                case AwardType.Crab:
                    bean.SetActive(false);
                    crab.SetActive(true);
                    phoneFees.SetActive(false);
                    setCrab(awardInfo);
                    break;
                case AwardType.PhoneFees:
                    bean.SetActive(false);
                    crab.SetActive(false);
                    phoneFees.SetActive(true);
                    setPhoneFees(awardInfo);
                    break;
            }
        }

        private void setBean(LuckyCardAwardInfo awardInfo)
        {
            // The level in the award info picks which of icon0, icon1 and icon2 is shown, and Null
            // leaves the icons as they were. The label is set either way, for example 20000快乐豆.
            switch (awardInfo.level)
            {
                case AwardCountLevel.Null:
                    break;
                case AwardCountLevel.Level1:
                    bean.transform.Find("icon0").gameObject.SetActive(true);
                    bean.transform.Find("icon1").gameObject.SetActive(false);
                    bean.transform.Find("icon2").gameObject.SetActive(false);
                    break;
                case AwardCountLevel.Level2:
                    bean.transform.Find("icon0").gameObject.SetActive(false);
                    bean.transform.Find("icon1").gameObject.SetActive(true);
                    bean.transform.Find("icon2").gameObject.SetActive(false);
                    break;
                case AwardCountLevel.Level3:
                    bean.transform.Find("icon0").gameObject.SetActive(false);
                    bean.transform.Find("icon1").gameObject.SetActive(false);
                    bean.transform.Find("icon2").gameObject.SetActive(true);
                    break;
            }
            bean.transform.Find("Label").gameObject.GetComponent<UILabel>().text = awardInfo.count + "快乐豆";
        }

        private void setCrab(LuckyCardAwardInfo awardInfo)
        {
            // Same pattern as setBean, using the crab icons and the 螃蟹 label.
            switch (awardInfo.level)
            {
                case AwardCountLevel.Null:
                    break;
                case AwardCountLevel.Level1:
                    crab.transform.Find("icon0").gameObject.SetActive(true);
                    crab.transform.Find("icon1").gameObject.SetActive(false);
                    crab.transform.Find("icon2").gameObject.SetActive(false);
                    break;
                case AwardCountLevel.Level2:
                    crab.transform.Find("icon0").gameObject.SetActive(false);
                    crab.transform.Find("icon1").gameObject.SetActive(true);
                    crab.transform.Find("icon2").gameObject.SetActive(false);
                    break;
                case AwardCountLevel.Level3:
                    crab.transform.Find("icon0").gameObject.SetActive(false);
                    crab.transform.Find("icon1").gameObject.SetActive(false);
                    crab.transform.Find("icon2").gameObject.SetActive(true);
                    break;
            }
            crab.transform.Find("Label").gameObject.GetComponent<UILabel>().text = awardInfo.count + "螃蟹";
        }

        private void setPhoneFees(LuckyCardAwardInfo awardInfo)
        {
            // Phone fees have only icon0 and icon1, so any level other than Level1 or Level2
            // leaves them unchanged; the label is still set, for example 50元 话费.
            switch (awardInfo.level)
            {
                case AwardCountLevel.Null:
                    break;
                case AwardCountLevel.Level1:
                    phoneFees.transform.Find("icon0").gameObject.SetActive(true);
                    phoneFees.transform.Find("icon1").gameObject.SetActive(false);
                    break;
                case AwardCountLevel.Level2:
                    phoneFees.transform.Find("icon0").gameObject.SetActive(false);
                    phoneFees.transform.Find("icon1").gameObject.SetActive(true);
                    break;
            }
            phoneFees.transform.Find("Label").gameObject.GetComponent<UILabel>().text = awardInfo.count + "元 话费";
        }

        public void LanternFlash()
        {
            // The lantern animation is left to the attached script.
            luckyCardScript.LanternFlash();
        }

        private void lanternSetOff(GameObject lantern)
        {
            // Turns on the lantern's off child and hides its on child, only while the view object
            // exists.
            if (_view != null)
            {
                lantern.transform.Find("off").gameObject.SetActive(true);
                lantern.transform.Find("on").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 老虎机滚动
        /// </summary>
        /// <param name="a"></param>
        public void ShowA(int a)
        {
            // Stores the whole number in the public frequency field, widened to float.
            frequency = a;//0.15f--0.6
        }
    }
    /// <summary>
    /// 开心翻牌end
    /// </summary>
}
