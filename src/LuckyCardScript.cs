/*
 * Runs the reveal after the player picks a card. It deals the remaining award strings at random to
 * the unselected cards, flips them, and counts flip completions. When all but the selected card
 * have finished, it highlights the winner, greys the rest and starts the award presentation. It
 * also blinks the lanterns at lcView.frequency, which the reveal shortens to 0.17s. Set must be
 * called first, since every routine reads lcView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameHall;

public class LuckyCardScript : MonoBehaviour
{
    //挂载的GameObject
    LuckyCardView lcView;

    public void Set(LuckyCardView lcView)
    {
        this.lcView = lcView;
    }

    //翻开部分奖励
    public void TurnFrontOtherCards()
    {
        // The 0.7 second wait is passed to the coroutine as its argument.
        StartCoroutine("turnFrontOtherCardsInCoroutine", 0.7f);
    }

    //翻开部分奖励 协程
    private IEnumerator turnFrontOtherCardsInCoroutine(float sec)
    {
        //随机获得奖品信息并展示
        List<string> orderedArr = randomOrder(lcView.itemStrArr); //随机出奖品信息字符串
        //去除点中项
        orderedArr.Remove(lcView.itemStrSelected);
        // List.Remove drops only the first string equal to the selected one, so N strings leave
        // N−1 to deal. The loop covers cardEventArr indices 0–9 and takes one string per
        // unselected card, so it needs at least that many remaining.
        yield return new WaitForSeconds(sec);
        for (int i = 0; i < 10; i++)
        {
            if (!lcView.cardEventArr[i].isSelected)
            {
                lcView.cardEventArr[i].SetAwardUI(getAwardInfo(orderedArr[0])); //将奖品信息传递给卡牌类并设置显示
                orderedArr.Remove(orderedArr[0]);       //去除已设置项
                // Each flip's end calls showResult, which counts completions toward the reveal.
                lcView.cardEventArr[i].SetCallBackOnTurnFinish(showResult); //绑定动画结束回调
                lcView.cardEventArr[i].card.GetComponent<Animation>().Play("turncard"); //执行翻牌动画
            }
        }
        AudioClipManager.Instance.PlaySoundStart(49000205u, false);
    }

    //随机权重顺序
    private List<string> randomOrder(string[] strArr)
    {
        // Each item is inserted at a random index from 0 to the current count, producing a
        // shuffled copy and leaving strArr untouched. Example: for a, b, c, b goes before or after
        // a, then c goes into any of three slots.
        List<string> old = new List<string>(strArr);
        System.Random random = new System.Random();
        List<string> newRandom = new List<string>();

        foreach (var o in old)
        {
            newRandom.Insert(random.Next(newRandom.Count + 1), o);
        }

        return newRandom;
    }

    //根据字符串返回AwardInfo
    private LuckyCardAwardInfo getAwardInfo(string awardStr)
    {
        AwardType awardType = AwardType.Bean;
        int awardCount = 0;

        // "kuailedou_500" parses to Bean with count 500. An unknown prefix stays Bean. A string
        // with no '_' throws on infoArr[1], and a non-numeric count throws in ToInt32.
        string[] infoArr = awardStr.Split('_');
        switch (infoArr[0])
        {
            case "kuailedou":
                awardType = AwardType.Bean;
                break;
            case "pangxie":
                awardType = AwardType.Crab;
                break;
            case "huafei":
                awardType = AwardType.PhoneFees;
                break;
        }
        awardCount = System.Convert.ToInt32(infoArr[1]);

        LuckyCardAwardInfo awardInfo = new LuckyCardAwardInfo(awardType, awardCount);
        return awardInfo;
    }

    //每一个翻牌结束的时候都会触发回调，剩几张牌，触发剩几次回调
    //当全部除了选中牌之外的牌都翻完的时候，触发显示结果
    private void showResult()
    {
        lcView.readyCardCount++;
        // With 10 cards, the ninth completion starts the reveal. The counter is reset to 0 so the
        // next round starts fresh.
        if (lcView.readyCardCount == lcView.cardEventArr.Length - 1)
        {
            Main.instance.StartCoroutine(showResultInCoroutine(0.5f));
            lcView.readyCardCount = 0;
        }
    }

    //展示结果
    private IEnumerator showResultInCoroutine(float sec)
    {
        AudioClipManager.Instance.PlaySoundStart(49000203u, false); //播放高速旋转音效
        yield return new WaitForSeconds(0.05f);
        // Lowering frequency speeds up the lantern blink from its next wait.
        lcView.frequency = 0.17f;
        //无漏网之牌检查，所有牌除了选中牌外，发光部分消失
        foreach (var cardEvent in lcView.cardEventArr)
        {
            if (cardEvent.isSelected)
            {
                cardEvent.PlayHighSpeedLight();
            }
            else
            {
                //0.5f为稍灰
                cardEvent.setCardColor(new Color(0.5f, 0.5f, 0.5f));
            }
        }

        //等待，让用户看清中奖牌
        yield return new WaitForSeconds(sec);
        LuckyCardAwardInfo awardInfo = getAwardInfo(lcView.itemStrSelected);
        //仅快乐豆和螃蟹需要执行小宝箱动画
        if (awardInfo.type == AwardType.Bean || awardInfo.type == AwardType.Crab)
        {
            // Bean and Crab rewards go to the alert mediator together with executeOnAnimFinish as
            // a callback. Phone fees are shown on this view's own result panels.
            playLuckBox(awardInfo);
        }
        else if (awardInfo.type == AwardType.PhoneFees)
        {
            lcView.alertResultRoot.SetActive(true);
            Main.instance.StartCoroutine(playShowAwardAtLast());
            yield return new WaitForSeconds(0.5f);
            lcView.alertResultOthers.SetActive(true);
        }
    }

    //执行宝箱动画，展示牌面
    private void playLuckBox(LuckyCardAwardInfo awardInfo)
    {
        AwardKinds awardKind = AwardKinds.coin;
        if (awardInfo.type == AwardType.Bean)
        {
            awardKind = AwardKinds.coin;
        }
        else if (awardInfo.type == AwardType.Crab)
        {
            awardKind = AwardKinds.crab;
        }

        GameFacade.Instance.SendNotification("AlertMediatorplaygetcrabeffect",
            new Award(awardInfo.count, awardKind, () => executeOnAnimFinish(), true));
    }

    //动画结束执行回调
    private void executeOnAnimFinish()
    {
        // Runs after the alert's box animation: it refreshes role info, destroys this screen
        // through its mediator, and tells the alert it is finished.
        GameFacade.Instance.SendNotification("update role info");
        GameFacade.Instance.SendNotification(LuckyCardMediator.DESTROY);
        GameFacade.Instance.SendNotification("AlertMediatordealfinishcallback");
    }

    //获得话费展示特效
    private IEnumerator playShowAwardAtLast()
    {
        // The background sound is stopped while the award sound plays, then restarted as a loop
        // after 6.373 seconds.
        if (AudioClipManager.Instance.BkSoundIsPlay())
        {
            AudioClipManager.Instance.StopBKSound();
        }
        AudioClipManager.Instance.PlaySoundStart(49000202u, false);
        yield return new WaitForSeconds(6.373f);
        AudioClipManager.Instance.PlayBKSoundStart(49000001u, true);
    }

    //灯笼闪烁
    public void LanternFlash()
    {
        StartCoroutine("lanternFlashInCoroutine");
    }

    //灯笼闪烁 协程
    IEnumerator lanternFlashInCoroutine()
    {
        // Even-indexed lanterns light while odd ones go dark, then they swap. frequency is read at
        // each wait, so changes apply on the next half-cycle. The loop only ends when the
        // coroutine is stopped or its object stops running coroutines.
        int count = lcView.lanternArr.Length;
        while (true)
        {
            for (int i = 0; i < count; i++)
            {
                if (i % 2 == 0)
                {
                    lanternSetOn(lcView.lanternArr[i]);
                }
                else
                {
                    lanternSetOff(lcView.lanternArr[i]);
                }
            }
            yield return new WaitForSeconds(lcView.frequency);
            for (int i = 0; i < count; i++)
            {
                if (i % 2 == 0)
                {
                    lanternSetOff(lcView.lanternArr[i]);
                }
                else
                {
                    lanternSetOn(lcView.lanternArr[i]);
                }
            }
            yield return new WaitForSeconds(lcView.frequency);
        }
    }

    //灯亮 on
    void lanternSetOn(GameObject lantern)
    {
        //确保写的是场景，场景停了，灯还不停
        if (lcView != null)
        {
            lantern.transform.Find("on").gameObject.SetActive(true);
            lantern.transform.Find("off").gameObject.SetActive(false);
        }
    }

    //灯灭 off
    void lanternSetOff(GameObject lantern)
    {
        //确保写的是场景，场景停了，灯还不停
        if (lcView != null)
        {
            lantern.transform.Find("off").gameObject.SetActive(true);
            lantern.transform.Find("on").gameObject.SetActive(false);
        }
    }
}
