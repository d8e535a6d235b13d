/*
 * Drives one lucky-card GameObject through its entry shuffle, idle drift, flip and award display,
 * using child objects it looks up once in init. Shuffle runs a coroutine on Main.instance that
 * tweens the card to shufflePosition and back. It then starts the drift through Main.updateEvent,
 * turns on the common effect and enables the collider, and fires onShuffleFinish once. Flips play
 * the "turncard" Animation clip, and its halfway event, relayed by LuckyCardOnAnimCallBack, calls
 * ChangeFrontOrBack to swap faces. SetAwardUI picks which award group and icon are visible, and
 * setCardColor tints both faces and all award widgets together. playShuffleSound1 and
 * playShuffleSound2 are invoked without null checks, so they must be assigned before Shuffle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameHall;

namespace GameHall
{
    public class LuckyCardEvent
    {
        /// <summary>
        /// Root object for the card; every lookup in init is relative to it. It must carry
        /// BoxCollider, TweenPosition, TweenRotation, Animation and LuckyCardOnAnimCallBack
        /// components.
        /// </summary>
        public GameObject card;

        GameObject bgRoot;
        GameObject front;
        GameObject back;

        GameObject commonEffect;
        GameObject commonLight;
        GameObject particle;
        GameObject huawen;

        GameObject clickEffect;
        GameObject boomlight;
        GameObject clickLight;

        GameObject awardRoot;
        GameObject bean;
        GameObject crab;
        GameObject phoneFees;

        //保存tween components
        TweenPosition tPosition;
        TweenRotation tRotation;

        //设置抖动效果
        float delta = 4.0f;
        float pi = Mathf.PI;
        /// <summary>
        /// position is the target of the last drift tween, and each new step is measured from it.
        /// originalPosition stays fixed as the centre of the ±delta box the drift is clamped to.
        /// </summary>
        Vector3 position;
        Vector3 originalPosition;
        float x;

        //用于判断是否点击了该牌
        public bool isSelected = false;

        //是否为正面图片
        bool isFrontFace = true;

        //随机抖动
        float curFloatSec;
        /// <summary>
        /// curFloatSec starts at 0, so the first update already goes below zero and picks a target.
        /// After that it counts down from 2, so a new target is chosen roughly every 2 seconds,
        /// matching the drift tween's duration.
        /// </summary>
        int curIntSec;

        /// <summary>
        /// Gathering point for the shuffle. If it is never assigned, it stays at the default zero
        /// vector.
        /// </summary>
        public Vector3 shufflePosition;

        /// <summary>
        /// One-shot callback: shuffleInCoroutine clears it after invoking it.
        /// </summary>
        public Action onShuffleFinish;
        public Action playShuffleSound1;
        public Action playShuffleSound2;

        /// <summary>
        /// init runs immediately, so the card must already have the expected child hierarchy and
        /// components when this is constructed.
        /// </summary>
        public LuckyCardEvent(GameObject card)
        {
            this.card = card;
            init();
        }

        //初始化
        void init()
        {
            // The card is unclickable until shuffleInCoroutine finishes and calls
            // enableBoxCollider.
            card.GetComponent<BoxCollider>().enabled = false;
            //初始化根，显示正面，不留背后
            bgRoot = card.transform.Find("bg").gameObject;
            bgRoot.SetActive(true);
            front = card.transform.Find("bg/front").gameObject;
            front.SetActive(true);
            back = card.transform.Find("bg/back").gameObject;
            back.SetActive(false);
            //初始化通用特效
            commonEffect = card.transform.Find("commonEffect").gameObject;
            commonEffect.SetActive(false);
            // commonLight, particle and huawen live under commonEffect, so hiding the parent alone
            // hides all three, as DisableCommonEffect and onClick do.
            commonLight = commonEffect.transform.Find("commonLight").gameObject;
            commonLight.SetActive(false);
            particle = commonEffect.transform.Find("Particle System").gameObject;
            particle.SetActive(false);
            huawen = commonEffect.transform.Find("huawen").gameObject;
            huawen.SetActive(false);
            //初始化点击特效
            clickEffect = card.transform.Find("clickEffect").gameObject;
            clickEffect.SetActive(false);
            boomlight = clickEffect.transform.Find("boomlight").gameObject;
            boomlight.SetActive(false);
            clickLight = clickEffect.transform.Find("clickLight").gameObject;
            clickLight.SetActive(false);
            //初始化获取内容
            awardRoot = card.transform.Find("item").gameObject;
            awardRoot.SetActive(false);
            // Every award group starts hidden, and SetAwardUI later activates exactly one of them.
            bean = awardRoot.transform.Find("kuailedou").gameObject;
            bean.SetActive(false);
            crab = awardRoot.transform.Find("pangxie").gameObject;
            crab.SetActive(false);
            phoneFees = awardRoot.transform.Find("huafei").gameObject;
            phoneFees.SetActive(false);

            //初始化卡牌颜色
            setCardColor(new Color(1f, 1f, 1f));

            //得到tween components
            tPosition = card.GetComponent<TweenPosition>();
            tRotation = card.GetComponent<TweenRotation>();

            //保存位置
            originalPosition = card.transform.localPosition;
            // Starting position at originalPosition makes the first drift step go out from the
            // home spot.
            position = originalPosition;

            //默认为正面
            isFrontFace = true;

            // Because ChangeFrontOrBack toggles, each play of the flip animation swaps the visible
            // face once, whichever method started it.
            card.GetComponent<LuckyCardOnAnimCallBack>().onTurnHalfCallBack = ChangeFrontOrBack;
        }

        //设置翻牌动画结束回调
        public void SetCallBackOnTurnFinish(Action action)
        {
            // LuckyCardOnAnimCallBack clears this action after it fires, so it must be set again
            // before each flip that needs it.
            card.GetComponent<LuckyCardOnAnimCallBack>().onTurnFinishCallBack = action;
        }

        //设置洗牌动画结束回调
        public void SetCallBackOnShuffleFinish(Action action)
        {
            onShuffleFinish = action;
        }

        //调用进场洗牌协程
        public void Shuffle()
        {
            // Coroutines run on Main.instance because this class is not a MonoBehaviour.
            Main.instance.StartCoroutine(shuffleInCoroutine());
        }

        /// <summary>
        /// Timing example: wait 0.6s, tween to the centre over sec1 = 0.3s, hold until a fixed 1.0s
        /// has passed, then return over sec2 = 0.3s and wait sec2. That is about 1.9s in total
        /// before the drift and the collider start.
        /// </summary>
        private IEnumerator shuffleInCoroutine()
        {
            //等待一段时间
            float sec = UnityEngine.Random.Range(0.5f, 0.7f);
            yield return new WaitForSeconds(sec);

            playShuffleSound1.Invoke();

            //移到中间
            float sec1 = UnityEngine.Random.Range(0.2f, 0.4f);
            // Each leg rewrites from, to and duration and then calls ResetToBeginning, so the same
            // tween component replays from its start instead of continuing from its last state.
            tPosition.from = originalPosition;
            tPosition.to = shufflePosition;
            tPosition.duration = sec1;
            tPosition.ResetToBeginning();
            tPosition.PlayForward();
            // Both legs spin from 0 to 720 degrees, two full turns, so the card ends each leg at
            // its original angle.
            tRotation.from = new Vector3(0f, 0f, 0f);
            tRotation.to = new Vector3(0f, 0f, 720f);
            tRotation.duration = sec1;
            tRotation.ResetToBeginning();
            tRotation.PlayForward();
            yield return new WaitForSeconds(1.0f);

            playShuffleSound2.Invoke();

            //回原位
            float sec2 = UnityEngine.Random.Range(0.2f, 0.4f);
            tPosition.from = shufflePosition;
            tPosition.to = originalPosition;
            tPosition.duration = sec2;
            tPosition.ResetToBeginning();
            tPosition.PlayForward();
            tRotation.from = new Vector3(0f, 0f, 0f);
            tRotation.to = new Vector3(0f, 0f, 720f);
            tRotation.duration = sec2;
            tRotation.ResetToBeginning();
            tRotation.PlayForward();
            yield return new WaitForSeconds(sec2);

            // Drift, effects and clickability start only after the card is back home.
            // onShuffleFinish is then invoked once and cleared, so repeated shuffles need it set
            // again.
            Move();
            enableCommonEffect();
            enableBoxCollider();

            if (onShuffleFinish != null)
            {
                onShuffleFinish.Invoke();
                onShuffleFinish = null;
            }
        }

        //设置碰撞器可用
        void enableBoxCollider()
        {
            card.GetComponent<BoxCollider>().enabled = true;
        }

        //关闭碰撞器
        public void DisableBoxCollider()
        {
            card.GetComponent<BoxCollider>().enabled = false;
        }

        //开启通用动画
        void enableCommonEffect()
        {
            // Each child is reactivated explicitly because init switched every one of them off.
            // DisableCommonEffect only hides the parent.
            commonEffect.SetActive(true);
            commonLight.SetActive(true);
            huawen.SetActive(true);
            particle.SetActive(true);
        }

        //关闭通用动画
        public void DisableCommonEffect()
        {
            commonEffect.SetActive(false);
        }

        //执行点击操作
        public void onClick()
        {
            //记录状态
            isSelected = true;

            //卡牌部分
            card.GetComponent<Animation>().Play("turncard");
            // onClick plays the same clip as TurnBack. Because ChangeFrontOrBack toggles, a card
            // already turned face-down comes back face-up with awardRoot shown. isSelected is what
            // LuckyCardScript reads to skip this card and to highlight it.
            commonEffect.SetActive(false);

            //开启点击效果
            clickEffect.SetActive(true);
            // Only boomlight starts now; clickLight waits for PlayHighSpeedLight during the result
            // reveal.
            boomlight.SetActive(true);
        }

        //开启快速旋转动画
        public void PlayHighSpeedLight()
        {
            clickLight.SetActive(true);
        }

        //洗牌后卡牌翻转，显示背面
        public void TurnBack()
        {
            // A random delay of 0.1–0.5s staggers the flips so the cards do not turn in unison.
            Main.instance.StartCoroutine(delayTurn(UnityEngine.Random.Range(0.1f, 0.5f)));
        }

        //洗牌后卡牌翻转，延时
        private IEnumerator delayTurn(float sec)
        {
            yield return new WaitForSeconds(sec);
            card.GetComponent<Animation>().Play("turncard"); //洗牌后卡牌翻转，显示背面
        }

        //修改卡牌正反面效果
        public void ChangeFrontOrBack()
        {
            // Going to the back hides the award and shows huawen. Going to the front shows
            // awardRoot and hides huawen. isFrontFace records which face is now showing for the
            // next toggle.
            if (isFrontFace)
            {
                back.SetActive(true);
                front.SetActive(false);
                huawen.SetActive(true);
                awardRoot.SetActive(false);
                isFrontFace = false;
            }
            else
            {
                back.SetActive(false);
                front.SetActive(true);
                huawen.SetActive(false);
                awardRoot.SetActive(true);
                isFrontFace = true;
            }
        }

        //修改正面
        public void EnableAward()
        {
            awardRoot.SetActive(true);
        }

        //设置增益内容
        public void SetAwardUI(LuckyCardAwardInfo awardInfo)
        {
            // Only the matching group's active state changes; awardRoot itself is left alone, so
            // contents appear when the flip reaches the front. A type outside these three cases
            // changes nothing.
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

        //设置快乐豆
        void setBean(LuckyCardAwardInfo awardInfo)
        {
            // The level selects which of icon0–icon2 is visible. Null leaves the icons as they
            // were, but the label is still rewritten to the count followed by the suffix.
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
            bean.transform.Find("Label").gameObject.GetComponent<UILabel>().text = awardInfo.count.ToString() + "快乐豆";
        }

        //设置螃蟹
        void setCrab(LuckyCardAwardInfo awardInfo)
        {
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
            crab.transform.Find("Label").gameObject.GetComponent<UILabel>().text = awardInfo.count.ToString() + "螃蟹";
        }

        //设置话费
        void setPhoneFees(LuckyCardAwardInfo awardInfo)
        {
            // This group only has icon0 and icon1 toggled here; any level other than Level1 or
            // Level2 leaves its icons unchanged.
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
            phoneFees.transform.Find("Label").gameObject.GetComponent<UILabel>().text = awardInfo.count.ToString() + "元 话费";
        }

        //设置卡牌颜色
        public void setCardColor(Color color)
        {
            // Tinting all three award groups means the grey applied in showResultInCoroutine
            // covers whichever award is showing. init calls this with white to reset.
            front.GetComponent<UITexture>().color = color;
            back.GetComponent<UITexture>().color = color;
            setSingleAwardColor(bean, color);
            setSingleAwardColor(crab, color);
            setSingleAwardColor(phoneFees, color);
        }

        //设置单项奖励颜色
        void setSingleAwardColor(GameObject award, Color color)
        {
            award.transform.Find("icon0").gameObject.GetComponent<UITexture>().color = color;
            award.transform.Find("icon1").gameObject.GetComponent<UITexture>().color = color;
            // Transform.Find returns null for a missing child, and .gameObject then throws. The
            // empty catch absorbs that, so a group with no icon2, such as phone fees, still gets
            // its label tinted.
            try
            {
                award.transform.Find("icon2").gameObject.GetComponent<UITexture>().color = color;
            }
            catch
            {
            }
            award.transform.Find("Label").gameObject.GetComponent<UILabel>().color = color;
        }

        //开启抖动
        public void Move()
        {
            // Subscribing twice adds update twice and doubles the countdown speed. Each StopMove
            // removes only one subscription.
            Main.updateEvent += update;
        }

        //停止抖动
        public void StopMove()
        {
            Main.updateEvent -= update;
        }

        //update
        private void update()
        {
            curFloatSec -= Time.deltaTime;
            curIntSec = Mathf.FloorToInt(curFloatSec);
            if (curIntSec < 0)
            {
                setNewPosition();
                curFloatSec = 2f;
                curIntSec = 2;
            }
        }

        //计算并设置新的位置参数
        private void setNewPosition()
        {
            // theta is uniform over 0–2π. Each octant branch puts the target on the square of
            // half-side delta around position: one axis moves by ±delta, the other by delta times
            // the tangent of the angle from the nearest axis. Example: theta = π/8 gives x+4 and
            // y+4·tan(π/8) ≈ y+1.66.
            float theta = UnityEngine.Random.Range(0f, 2f) * pi;
            float x = position.x;
            float y = position.y;
            if (theta >= 0 && theta <= 0.25 * pi)
            {//右
                x = position.x + delta;
                y = position.y + delta * Mathf.Tan(theta);
            }
            else if (theta > 0.25 * pi && theta <= 0.5 * pi)
            {//上
                x = position.x + delta / Mathf.Tan(theta);
                y = position.y + delta;
            }
            else if (theta > 0.5 * pi && theta <= 0.75 * pi)
            {//上
                float t = theta - 0.5f * pi;
                x = position.x - delta * Mathf.Tan(t);
                y = position.y + delta;
            }
            else if (theta > 0.75 * pi && theta <= pi)
            {//左
                float t = pi - theta;
                x = position.x - delta;
                y = position.y + delta * Mathf.Tan(t);
            }
            else if (theta > pi && theta <= 1.25 * pi)
            {//左
                float t = theta - pi;
                x = position.x - delta;
                y = position.y - delta * Mathf.Tan(t);
            }
            else if (theta > 1.25 * pi && theta <= 1.5 * pi)
            {//下
                float t = 1.5f * pi - theta;
                x = position.x - delta * Mathf.Tan(t);
                y = position.y - delta;
            }
            else if (theta > 1.5 * pi && theta <= 1.75 * pi)
            {//下
                float t = theta - 1.5f * pi;
                x = position.x + delta * Mathf.Tan(t);
                y = position.y - delta;
            }
            else
            {//右
                float t = 2f * pi - theta;
                x = position.x + delta;
                y = position.y - delta * Mathf.Tan(t);
            }
            //范围控制
            if (x > originalPosition.x + delta)
            {
                // The clamp keeps the card within ±delta of originalPosition on each axis.
                // Example: x already at origin+4 and another step right gives origin+8, which is
                // clamped back to origin+4.
                x = originalPosition.x + delta;
            }
            else if (x < originalPosition.x - delta)
            {
                x = originalPosition.x - delta;
            }
            if (y > originalPosition.y + delta)
            {
                y = originalPosition.y + delta;
            }
            else if (y < originalPosition.y - delta)
            {
                y = originalPosition.y - delta;
            }

            if (tPosition != null)
            {
                // The tween runs from the previous target to the new one over 2s, the same as the
                // countdown, so the motion stays continuous. z is forced to 0.
                tPosition.from = position;
                tPosition.to = new Vector3(x, y, 0);
                tPosition.duration = 2.0f;
                tPosition.ResetToBeginning();
                tPosition.PlayForward();
            }
            // position is updated even without a tween component, so later steps still chain from
            // it.
            position = new Vector3(x, y, 0);
        }
    }
}
