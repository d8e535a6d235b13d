/*
 * Animates the per-seat characters and the chips on the table. Betting plays a head and hand
 * animation, then spawns chip sprites from the seat's ObjectCache at its bet position and tweens
 * them to random spots inside an ellipse; collecting tweens those chips to one seat and then hides
 * them all. Every chip placed by ChipAnimation or RecoveryChip is kept in listAllSprite, which
 * PlayBack, the share-based collection, Complete and HideAllChip all read and clear. Init and the
 * GetGoldCount and GetModelCount delegates must be set before any chips are made. Head turning is
 * staggered across seats by a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
namespace JinHuaBar
{
    public class PersonAnimation : MonoBehaviour
    {
        /// <summary>
        /// 底注 换 金币
        /// </summary>
        /// <param name="gold">底注</param>
        /// <returns></returns>
        public delegate int bottomNoteToGoldCount(int gold);
        //金币数量 换 金币模型数量
        public delegate int[] GoldCountToModelCount(int allGoldCount);
        /// <summary>
        /// Both are called before the objectCache check, so they run even for a seat with no cache;
        /// GetModelCount's array must have at least three entries.
        /// </summary>
        public bottomNoteToGoldCount GetGoldCount;
        public GoldCountToModelCount GetModelCount;

        /// <summary>
        /// Called with seat and amount 0.2 seconds after a Bet's chips start flying; BetPot does
        /// not call it.
        /// </summary>
        public Action<int, int> RefreshBetUi;

        public class BetInfo
        {
            public int seat;
            public int money;
            public float delaytime;
        }
        private string head_BetPot = "headRoot_betPot";
        private string head_Bet = "headRoot_bet";
        private string head_CollectMoney = "headRoot_collectMoney";

        /// <summary>
        /// Keyed by seat; indexing a seat that is not present throws, so every seat passed in must
        /// have been added.
        /// </summary>
        private Dictionary<int, PersonUI> _personUi;
        /// <summary>
        /// Every chip sprite currently on the table, in spawn order; the share ranges built by
        /// SetPingFenCount index into it.
        /// </summary>
        private List<UISprite> listAllSprite = new List<UISprite>();

        private GameObject chipSprite;
        private Transform relateLeftBottom;
        private Transform parent;
        private int preTurnToSeat = -1;
        private const int NORMALDEPTH = 2;
        private const int BACKDEPTH = 8;
        private int pingFenSeatCount = 0;                       //分数量       
        private int pingFenChipCount = 0;                        //每个分的数量
        private int currentPingFenCount = 0;                 //当前分数量
        private bool _isModifyDepth = false;  //是否需要修改深度（用于处理视图交叉的问题）
        /// <summary>
        /// Each entry holds a half-open chip range [x, y) in listAllSprite for one share.
        /// </summary>
        private Vector2[] pingFens;

        private string[] glods = new string[] { "金币4", "金币3", "金币2", "金币1" };//大到小
        private float[] angles0 = new float[] { 0, -48f, -36f, 27f, 42f };//0:头像朝下 1：朝左到90度 2：朝左到180度 3：朝右到180度 4：朝右到90度
        private float[] angles1 = new float[] { 0, -20f, 10f, 18f, 23f };
        private float[] angles2 = new float[] { 0, -30f, -8f, 2f, 16f };
        private float[] angles3 = new float[] { 0, -25f, -5f, 4f, 18f };
        private float[] angles4 = new float[] { 0, -30f, -23f, -9f, 15f };

        /// <summary>
        /// Only the last delegate created is kept; RemoveOnFinished with it detaches every chip's,
        /// as delegates with the same target and method name are equal.
        /// </summary>
        private EventDelegate eDelegate;
        /// <summary>
        /// One-shot: Complete calls it once and clears it, so it must be set again for each
        /// collection.
        /// </summary>
        private Action backChipComplete;

        public Action betBeforeSound;
        public Action betAfterSound;

        /// <summary>
        /// 个人动画组件
        /// </summary>
        /// <param name="personUi">个人的UI</param>
        /// <param name="goldParent">金币挂在的父物体</param>
        /// <param name="leftBottom">放置在指定处，作为初始位置</param>
        public void Init(Dictionary<int, PersonUI> personUi, Transform goldParent, Transform leftBottom)
        {
            _personUi = personUi;
            parent = goldParent;
            relateLeftBottom = leftBottom;
        }

        /// <summary>
        /// 个人动画组件
        /// </summary>
        /// <param name="personUi"></param>
        /// <param name="goldParent"></param>
        /// <param name="leftBottom"></param>
        /// <param name="isModifyDepth">是否需要修改深度（用于处理视图交叉的问题）</param>
        public void Init(Dictionary<int, PersonUI> personUi, Transform goldParent, Transform leftBottom, bool isModifyDepth)
        {
            _personUi = personUi;
            parent = goldParent;
            relateLeftBottom = leftBottom;
            _isModifyDepth = isModifyDepth;
        }

        /// <summary>
        /// 设置收金币的回调
        /// </summary>
        /// <param name="complete"></param>
        public void SetBackComplete(Action complete)
        {
            backChipComplete = complete;
        }

        /// <summary>
        /// Adds a HeadAnimation only the first time; a head that already has one keeps its earlier
        /// angles, and seats outside 0 to 4 get a null angle table.
        /// </summary>
        public void InitHeadAnimation(int seat)
        {
            PersonUI ui = _personUi[seat];
            HeadAnimation headAnimation = ui.person.headSprite.gameObject.GetComponent<HeadAnimation>();
            if (headAnimation == null)
            {
                headAnimation = ui.person.headSprite.gameObject.AddComponent<HeadAnimation>();
                float[] angle = null;
                switch (seat)
                {
                    case 0:
                        angle = angles0;
                        break;
                    case 1:
                        angle = angles1;
                        break;
                    case 2:
                        angle = angles2;
                        break;
                    case 3:
                        angle = angles3;
                        break;
                    case 4:
                        angle = angles4;
                        break;
                }
                headAnimation.Init(seat, ui.person.headSprite.gameObject, angle);
            }
        }

        #region 下注
        /// <summary>
        /// Hand and head animation start at once, chips after delayTime.
        /// </summary>
        public void Bet(int seat, int count, float delayTime)
        {
            BetInfo info = new BetInfo()
            {
                seat = seat,
                money = count,
                delaytime = delayTime
            };
            // Started by name so StopExecuteCoroutine can stop it.
            StartCoroutine("ExecuteBet", info);
        }

        private IEnumerator ExecuteBet(BetInfo info)
        {
            PersonUI ui = _personUi[info.seat];
            // Hides every hand first so only the bet hand is visible.
            HideHand(info.seat);
            ui.person.headParent.GetComponent<Animation>().Play(head_Bet);
            GameObject hand = ui.person.actions[CharacterAction.Bet];
            hand.GetComponent<UIWidget>().enabled = true;
            UITextureAnimation handAni = hand.GetComponent<UITextureAnimation>();
            handAni.enabled = true;
            handAni.Reset();

            if (betBeforeSound != null)
            {
                betBeforeSound();
            }

            // The wait lets the hand animation play before the chips appear.
            yield return new WaitForSeconds(info.delaytime);
            ///下注
            ChipAnimation(ui, ui.betPosition, info.money);

            if (betAfterSound != null)
            {
                betAfterSound();
            }

            yield return new WaitForSeconds(0.2f);

            if (RefreshBetUi != null)
            {
                RefreshBetUi(info.seat, info.money);
            }
        }
        #endregion

        #region 底池
        public void BetPot(int seat, int count, float delayTime)
        {
            BetInfo info = new BetInfo()
            {
                seat = seat,
                money = count,
                delaytime = delayTime
            };
            StartCoroutine("ExecuteBetPot", info);
        }
        /// <summary>
        /// Same as ExecuteBet but with the BetPot hand and betPotPosition, and with no sounds and
        /// no RefreshBetUi call.
        /// </summary>
        private IEnumerator ExecuteBetPot(BetInfo info)
        {
            PersonUI ui = _personUi[info.seat];
            HideHand(info.seat);
            ui.person.headParent.GetComponent<Animation>().Play(head_BetPot);
            GameObject hand = ui.person.actions[CharacterAction.BetPot];
            hand.GetComponent<UIWidget>().enabled = true;
            UITextureAnimation handAni = ui.person.actions[CharacterAction.BetPot].GetComponent<UITextureAnimation>();
            handAni.enabled = true;
            handAni.Reset();
            yield return new WaitForSeconds(info.delaytime);
            ///飞钱
            ChipAnimation(ui, ui.betPotPosition, info.money);
        }

        private void ChipAnimation(PersonUI personUi, Transform betPosition, int count)
        {
            int initialCount = count;
            // 底注 换 金币
            //3.1.计算bet的坐标
            Vector3 goldposition = parent.InverseTransformPoint(betPosition.transform.position);
            List<UISprite> listBets = new List<UISprite>();
            // The amount becomes a gold count, then counts per chip model: count4[2] spawns
            // glods[3], count4[1] glods[2] and count4[0] glods[1]; glods[0] is not used here.
            int _gold = GetGoldCount(count);
            int[] count4 = GetModelCount(_gold);
            int numModel4 = count4[2];
            int numModel3 = count4[1];
            int numModel2 = count4[0];
            if (personUi.objectCache == null)
            {
                return;
            }
            ObjectCache objectCache = personUi.objectCache;
            // New chips take consecutive cache indices starting at GetLength, after the objects
            // already there.
            int len = objectCache.GetLength;
            GameObject[] go = new GameObject[numModel4 + numModel3 + numModel2];
            for (int i = 0; i < numModel4; i++)
            {
                listBets.Add(objectCache.SetObject(glods[3], goldposition, len++));
            }
            for (int i = 0; i < numModel3; i++)
            {
                listBets.Add(objectCache.SetObject(glods[2], goldposition, len++));
            }
            for (int i = 0; i < numModel2; i++)
            {
                listBets.Add(objectCache.SetObject(glods[1], goldposition, len++));
            }

            //play animation
            StartAnimation(listBets);
        }

        //start mation
        private void StartAnimation(List<UISprite> listBets)
        {
            //获得中间区
            int x = 165;
            int y = 120;
            //移动到？坐标
            float tempX;
            float tempY;
            foreach (UISprite item in listBets)
            {
                item.enabled = true;
                // tempX falls in (-165, 165), and tempY is bounded by the ellipse's half-height at
                // that x, so the point lies inside an ellipse with semi-axes 165 and 120; for
                // tempX 82.5 the half-height is 120 * sqrt(1 - 0.25), about 103.9.
                tempX = (UnityEngine.Random.value - 0.5f) * x * (UnityEngine.Random.value * 2);
                tempY = Mathf.Sqrt((1 - Mathf.Pow(tempX, 2) / Mathf.Pow(x, 2)) * Mathf.Pow(y, 2))
                    * (UnityEngine.Random.value - 0.5f) * (UnityEngine.Random.value * 2);
                // Shifting by the semi-axes makes the ellipse span 0 to 330 by 0 to 240 from the
                // left-bottom anchor, in the parent's local space.
                tempX = tempX + x;
                tempY = tempY + y;
                Vector3 pos = parent.InverseTransformPoint(relateLeftBottom.position);
                pos.x = pos.x + tempX;
                pos.y = pos.y + tempY;
                // Depth is only changed when the four-argument Init asked for it: NORMALDEPTH for
                // spread chips, BACKDEPTH while collecting.
                if (_isModifyDepth)
                {
                    item.depth = NORMALDEPTH;
                }
                TweenPosition tweenPosition = TweenPosition.Begin(item.gameObject, 0.5f, pos, false);
                tweenPosition.delay = 0f;
                tweenPosition.method = UITweener.Method.EaseOut;
                // Recorded so that collection and hiding can find it later.
                listAllSprite.Add(item);
            }
        }

        /// <summary>
        /// Plays the before and after chip sounds 0.1 seconds apart.
        /// </summary>
        private IEnumerator PlayChipSound()
        {
            if (betBeforeSound != null)
            {
                betBeforeSound();
            }

            yield return new WaitForSeconds(0.1f);

            if (betAfterSound != null)
            {
                betAfterSound();
            }

        }
        #endregion

        #region 恢复筹码
        /// <summary>
        /// Same spawn as ChipAnimation but places chips instantly, for restoring the table state.
        /// Like ChipAnimation it returns without any chips when objectCache is null.
        /// </summary>
        public void RecoveryChip(int seat, int chipCount)
        {
            int initialCount = chipCount;
            PersonUI personUi = _personUi[seat];
            Vector3 goldposition = parent.InverseTransformPoint(personUi.betPosition.transform.position);
            List<UISprite> listBets = new List<UISprite>();
            int _gold = GetGoldCount(chipCount);
            int[] count4 = GetModelCount(_gold);
            int numModel4 = count4[2];
            int numModel3 = count4[1];
            int numModel2 = count4[0];
            if (personUi.objectCache == null)
            {
                return;
            }
            ObjectCache objectCache = personUi.objectCache;
            int len = objectCache.GetLength;
            GameObject[] go = new GameObject[numModel4 + numModel3 + numModel2];
            for (int i = 0; i < numModel4; i++)
            {
                listBets.Add(objectCache.SetObject(glods[3], goldposition, len++));
            }
            for (int i = 0; i < numModel3; i++)
            {
                listBets.Add(objectCache.SetObject(glods[2], goldposition, len++));
            }
            for (int i = 0; i < numModel2; i++)
            {
                listBets.Add(objectCache.SetObject(glods[1], goldposition, len++));
            }
            //play animation
            SetChipPosition(listBets);
        }

        /// <summary>
        /// Uses the same ellipse as StartAnimation but moves each chip at once, with no tween.
        /// </summary>
        private void SetChipPosition(List<UISprite> listBets)
        {
            //获得中间区
            int x = 165;
            int y = 120;
            //移动到？坐标
            float tempX;
            float tempY;
            foreach (UISprite item in listBets)
            {
                item.enabled = true;
                tempX = (UnityEngine.Random.value - 0.5f) * x * (UnityEngine.Random.value * 2);
                tempY = Mathf.Sqrt((1 - Mathf.Pow(tempX, 2) / Mathf.Pow(x, 2)) * Mathf.Pow(y, 2))
                    * (UnityEngine.Random.value - 0.5f) * (UnityEngine.Random.value * 2);
                tempX = tempX + x;
                tempY = tempY + y;
                Vector3 pos = parent.InverseTransformPoint(relateLeftBottom.position);
                pos.x = pos.x + tempX;
                pos.y = pos.y + tempY;
                if (_isModifyDepth)
                {
                    item.depth = NORMALDEPTH;
                }
                item.transform.localPosition = pos;
                listAllSprite.Add(item);
            }
        }

        #endregion

        #region 收金币
        /// <summary>
        /// 一滴一滴的收金币效果
        /// </summary>
        /// <param name="seat"></param>
        public void PlayBack(int seat)
        {
            StartCoroutine("ExecutePlayBack", seat);
        }
        /// <summary>
        /// 一滴一滴的收金币效果
        /// </summary>
        /// <param name="seat"></param>
        private IEnumerator ExecutePlayBack(int seat)
        {
            PersonUI personUi = _personUi[seat];
            // The target is the collecting seat's back position, in the same parent space as the
            // chips.
            Vector3 pos = parent.InverseTransformPoint(personUi.backPosition.transform.position);
            // If listAllSprite is empty, no tween gets Complete, so backChipComplete is not
            // called.
            foreach (UISprite item in listAllSprite)
            {
                if (_isModifyDepth)
                {
                    item.depth = BACKDEPTH;
                }
                TweenPosition tweenPositionBack = TweenPosition.Begin(item.gameObject, 0.8f, pos, false);
                tweenPositionBack.delay = 0.1f;
                eDelegate = new EventDelegate();
                eDelegate.methodName = "Complete";
                eDelegate.target = this;
                // The first chip back fires Complete, which clears the list and detaches every
                // chip's delegate, so the back-complete callback does not repeat.
                tweenPositionBack.onFinished.Add(eDelegate);
                tweenPositionBack.method = UITweener.Method.EaseIn;
            }
            // The collect hand starts 0.1 seconds in, matching the tweens' delay.
            yield return new WaitForSeconds(0.1f);
            HideHand(seat);
            personUi.person.headParent.GetComponent<Animation>().Play(head_CollectMoney);
            GameObject hand = personUi.person.actions[CharacterAction.CollectMoney];
            hand.GetComponent<UIWidget>().enabled = true;
            UITextureAnimation spriteAnimation = hand.GetComponent<UITextureAnimation>();
            spriteAnimation.enabled = true;
            spriteAnimation.Reset();
        }

        /// <summary>
        /// 位置回归回调
        /// </summary>
        public void Complete()
        {
            // Disabling the chips and removing the shared delegate from each tween keeps later
            // finishes from calling Complete again.
            foreach (UISprite item in listAllSprite)
            {
                item.enabled = false;
                var eventDelegate = item.GetComponent<TweenPosition>();
                if (eventDelegate != null)
                {
                    eventDelegate.RemoveOnFinished(eDelegate);
                }
            }
            listAllSprite.Clear();
            foreach (var item in _personUi.Values)
            {
                // Like HideAllChip, this skips a null entry or cache.
                if (item != null && item.objectCache != null)
                    item.objectCache.HideAll();
            }
            // Invoked and then cleared, so it runs once per collection.
            if (backChipComplete != null)
            {
                backChipComplete();
                backChipComplete = null;
            }
        }

        /// <summary>
        /// 隐藏所有筹码
        /// </summary>
        public void HideAllChip()
        {
            // Same cleanup as Complete, but backChipComplete is neither called nor cleared, so a
            // pending callback survives.
            foreach (UISprite item in listAllSprite)
            {
                item.enabled = false;
                var eventDelegate = item.GetComponent<TweenPosition>();
                if (eventDelegate != null)
                {
                    eventDelegate.RemoveOnFinished(eDelegate);
                }
            }
            listAllSprite.Clear();

            foreach (PersonUI item in _personUi.Values)
            {
                if (item != null && item.objectCache != null)
                    item.objectCache.HideAll();
            }
        }
        #endregion

        #region 按份收金币
        public void SetPingFenCount(int count)
        {
            // Restarts the share sequence; it must run before PlayBackByPingFen, with chips
            // already on the table.
            currentPingFenCount = 0;
            pingFenSeatCount = count;
            // Integer split: 10 chips in 3 shares gives 3 per share and remainder 1, so the ranges
            // are [0,3), [3,6) and [6,10). A count of 0 throws DivideByZeroException, and with
            // fewer chips than shares every chip falls in the last range.
            pingFenChipCount = listAllSprite.Count / count;
            int yushu = listAllSprite.Count % count;
            pingFens = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                pingFens[i].x = i * pingFenChipCount;
                pingFens[i].y = (i + 1) * pingFenChipCount;
                if (i == count - 1)
                {
                    pingFens[i].y += yushu;
                }
            }
        }
        /// <summary>
        /// 一滴一滴的收金币效果
        /// </summary>
        /// <param name="seat"></param>
        public void PlayBackByPingFen(int seat)
        {
            StartCoroutine("ExecutePlayBackByPingFen", seat);
        }
        /// <summary>
        ///  分份收金币效果
        /// </summary>
        /// <param name="seat"></param>
        private IEnumerator ExecutePlayBackByPingFen(int seat)
        {
            PersonUI personUi = _personUi[seat];
            Vector3 pos = parent.InverseTransformPoint(personUi.backPosition.transform.position);
            // Each call takes the next range; calling it more times than the count given to
            // SetPingFenCount indexes past pingFens and throws.
            Vector2 point = pingFens[currentPingFenCount];
            int start = Convert.ToInt32(point.x);
            int end = Convert.ToInt32(point.y);
            for (int i = start; i < end; i++)
            {
                UISprite item = listAllSprite[i];
                if (_isModifyDepth)
                {
                    item.depth = BACKDEPTH;
                }
                TweenPosition tweenPositionBack = TweenPosition.Begin(item.gameObject, 0.8f, pos, false);
                tweenPositionBack.delay = 0.1f;
                if (currentPingFenCount == pingFenSeatCount - 1)
                {
                    eDelegate = new EventDelegate();
                    eDelegate.methodName = "Complete";
                    eDelegate.target = this;
                    // Only the last share runs Complete, which hides and clears all chips,
                    // including the shares collected before it.
                    tweenPositionBack.onFinished.Add(eDelegate);
                }
                tweenPositionBack.method = UITweener.Method.EaseIn;
            }
            // Advanced before the wait, so a call made during the wait already takes the next
            // share.
            currentPingFenCount++;
            yield return new WaitForSeconds(0.1f);
            HideHand(seat);
            personUi.person.headParent.GetComponent<Animation>().Play(head_CollectMoney);
            GameObject hand = personUi.person.actions[CharacterAction.CollectMoney];
            hand.GetComponent<UIWidget>().enabled = true;
            UITextureAnimation spriteAnimation = hand.GetComponent<UITextureAnimation>();
            spriteAnimation.enabled = true;
            spriteAnimation.Reset();
        }
        #endregion

        private void HideHand(int seat)
        {
            PersonUI ui = _personUi[seat];
            // Disables the widget on every action object of the seat, so only the hand enabled
            // afterwards is visible.
            foreach (GameObject hand in ui.person.actions.Values)
            {
                UIWidget widget = hand.GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.enabled = false;
                }
            }
        }

        #region 头像头转身;最终转到当前hand身上
        public void TurnTo(int arrivedSeat)
        {
            // Repeated calls for the same seat are ignored until a different seat is requested.
            if (preTurnToSeat == arrivedSeat)
            {
                return;
            }
            preTurnToSeat = arrivedSeat;
            StartCoroutine(DelayTurnTo(arrivedSeat));
        }

        public void SelfTurnTo(int arrivedSeat)
        {
            // Turns only the local seat 0's head, and does so at once.
            PersonUI ui = _personUi[0];
            if (ui.person != null && ui.person.headSprite != null)
            {
                HeadAnimation headAnimation = ui.person.headSprite.gameObject.GetComponent<HeadAnimation>();
                if (headAnimation != null)
                {
                    headAnimation.Play(arrivedSeat);
                }
            }
        }
        private IEnumerator DelayTurnTo(int arrivedSeat)
        {
            // Without a game table there is no seat count, so no head turns.
            if (PeldaVio.GameHall.TableMessageEvent.m_gameTable == null)
            {
                yield break;
            }
            int seatCount = PeldaVio.GameHall.TableMessageEvent.m_gameTable.site_count;
            for (int i = 0; i < seatCount; i++)
            {
                // Heads turn one after another, 0.1 seconds apart; a seat with a null entry is
                // skipped but its delay still passes.
                yield return new WaitForSeconds(0.1f);
                PersonUI ui = _personUi[i];
                if (ui == null) { continue; }
                if (ui.person != null && ui.person.headSprite != null)
                {
                    HeadAnimation headAnimation = ui.person.headSprite.gameObject.GetComponent<HeadAnimation>();
                    if (headAnimation != null)
                    {
                        headAnimation.Play(arrivedSeat);
                    }
                }
            }
        }
        #endregion

        public void StopExecuteCoroutine()
        {
            // Only coroutines started by name can be stopped this way; DelayTurnTo and any tweens
            // already running carry on.
            StopCoroutine("ExecuteBet");
            StopCoroutine("ExecuteBetPot");
            StopCoroutine("ExecutePlayBack");
            StopCoroutine("ExecutePlayBackByPingFen");
        }
    }
}
