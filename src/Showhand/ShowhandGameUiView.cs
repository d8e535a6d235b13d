/*
 * Builds and drives the table overlay that shows the guo-di, cap and pot amounts, the clock, the
 * battery and the hand-result effects. InitView looks up every child by path, hides the three
 * amount displays, fills in the battery and subscribes ShowTimer to Main.updateEvent; StopTimer
 * removes that subscription. The setters reveal a display and replay its tweens only when the
 * shown text changes. Pot updates from the mediator go through a DelayRefreshBottomPool component.
 * Result effects are switched on, and a coroutine on Main.instance switches them off three seconds
 * later. ContinueGameInitUI clears all of this for the next hand.
 */
using JinHuaBar;
using GameHall;
using UnityEngine;

namespace Showhand
{
    /// <summary>
    /// 游戏ui界面
    /// </summary>
    public class ShowhandGameUiView : ViewBase
    {
        /// <summary>
        /// Each pairs a parent object, which is toggled to show or hide the display, with the label
        /// that carries its number. bottomPool also writes the same text into label2.
        /// </summary>
        SpriteAndLable guoDi;
        SpriteAndLable fengDing;
        SpriteAndLable bottomPool;

        UILabel systemTime;
        UISlider battery;

        GameObject daGuoDiEffect;
        GameObject tonghuashunEffect;
        GameObject sitiaoEffect;
        GameObject huluEffect;
        GameObject youWin;

        /// <summary>
        /// Added to the view root in InitView. DelaySetBottomPool hands it the pot display and
        /// amount, and ContinueGameInitUI stops it.
        /// </summary>
        DelayRefreshBottomPool delayRefreshBottomPool;

        UIPanel modifyAlpha;

        public ShowhandGameUiView(UIAsset asset) : base(asset)
        {
        }

        /// <summary>
        /// Holds the Time.time of the last clock write. It starts at 0, so the clock label is first
        /// written once game time passes 2 seconds.
        /// </summary>
        float preTime;
        protected override void InitView()
        {
            base.InitView();
            delayRefreshBottomPool = _view.AddComponent<DelayRefreshBottomPool>();

            // The alpha set by ModifyAlpha applies to this left panel, which holds the guo-di and
            // cap displays.
            modifyAlpha = _view.transform.Find("panel/left").GetComponent<UIPanel>();

            daGuoDiEffect = _view.transform.Find("panel/center/Effect/daguodi").gameObject;
            tonghuashunEffect = _view.transform.Find("panel/center/Effect/tonghuashun").gameObject;
            sitiaoEffect = _view.transform.Find("panel/center/Effect/sitiao").gameObject;
            huluEffect = _view.transform.Find("panel/center/Effect/hulu").gameObject;
            youWin = _view.transform.Find("panel/center/Effect/niyingle").gameObject;

            guoDi = new SpriteAndLable()
            {
                parent = _view.transform.Find("panel/left/guoDi").gameObject,
                label = _view.transform.Find("panel/left/guoDi/Label_money").GetComponent<UILabel>(),
            };
            guoDi.parent.SetActive(false);

            fengDing = new SpriteAndLable()
            {
                parent = _view.transform.Find("panel/left/fengDing").gameObject,
                label = _view.transform.Find("panel/left/fengDing/Label_money").GetComponent<UILabel>(),
            };
            fengDing.parent.SetActive(false);

            bottomPool = new SpriteAndLable()
            {
                parent = _view.transform.Find("panel/center/bottomPool").gameObject,
                label = _view.transform.Find("panel/center/bottomPool/Label").GetComponent<UILabel>(),
                label2 = _view.transform.Find("panel/center/bottomPool/Label_1").GetComponent<UILabel>(),
            };
            bottomPool.parent.SetActive(false);

            systemTime = _view.transform.Find("panel/top/time/Label").GetComponent<UILabel>();
            battery = _view.transform.Find("panel/top/battery").GetComponent<UISlider>();

            // The slider starts inactive, and ShowBattery only sets its value, not its visibility.
            battery.gameObject.SetActive(false);
            float power = Main.instance.GetCurrentBattery();
            ShowBattery(power);

            ShowUI();
            // Subscribed once per InitView. StopTimer has to run before the view is discarded, as
            // the mediator's destroy case does, or Main keeps invoking ShowTimer on this view.
            Main.updateEvent += ShowTimer;
        }

        public void ShowUI()
        {
            if (_view == null)
            {
                return;
            }
            _view.SetActive(true);
        }

        /// <summary>
        /// 显示时间
        /// </summary>
        public void ShowTimer()
        {
            // Limits clock writes to one per more than 2 seconds. For example, with preTime at
            // 10.0, frames are skipped until Time.time exceeds 12.0, and then the label shows
            // local time as 24-hour hours:minutes.
            if (Time.time - preTime > 2f)
            {
                preTime = Time.time;
                this.systemTime.text = System.DateTime.Now.ToString("HH:mm");   
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void StopTimer()
        {
            Main.updateEvent -= ShowTimer;
        }

        /// <summary>
        /// 展示电量
        /// </summary>
        public void ShowBattery(float val)
        {
            if (this.battery != null)
            {
                this.battery.value = val;
            }
        }

        /// <summary>
        /// 设置国地
        /// </summary>
        public void SetGuoDi(int money)
        {
            guoDi.parent.SetActive(true);
            guoDi.label.text = money.ToString();
        }
        /// <summary>
        /// 隐藏国地
        /// </summary>
        public void HideGuoDi()
        {
            guoDi.parent.SetActive(false);
        }

        /// <summary>
        /// 设置封顶
        /// </summary>
        /// <param name="money"></param>
        public void SetFengDing(int money)
        {
            fengDing.parent.SetActive(true);
            string text = money.ToString();
            // Comparing the text before assigning it makes the scale tween replay only when the
            // cap changes, so setting 5000 twice animates once.
            if (text != fengDing.label.text)
            {
                TweenScale tweenScale = fengDing.label.gameObject.GetComponent<TweenScale>();
                tweenScale.enabled = true;
                tweenScale.tweenFactor = 0;
                tweenScale.PlayForward();
            }
            fengDing.label.text = text;
        }

        /// <summary>
        /// 隐藏封顶
        /// </summary>
        public void HideFengDing()
        {
            fengDing.parent.SetActive(false);
        }

        /// <summary>
        /// 设置底池
        /// </summary>
        /// <param name="money"></param>
        public void SetBottomPool(int money)
        {
            // A zero pot hides the display but keeps the labels' old text. A later amount equal to
            // that text, say 500 after 500, is then shown again without animation.
            if (money == 0)
            {
                this.bottomPool.parent.SetActive(false);
            }
            else
            {
                this.bottomPool.parent.SetActive(true);
                string text = money.ToString();

                if(text != this.bottomPool.label.text)
                {
                    PlayBottomPoolAnimation(this.bottomPool.label.gameObject);
                    PlayBottomPoolAnimation(this.bottomPool.label2.gameObject);
                }

                this.bottomPool.label.text = text;
                this.bottomPool.label2.text = text;
            }
        }

        /// <summary>
        /// Both tweens are rewound to factor 0 before playing forward, so a change that arrives
        /// mid-animation restarts it from the start. The object must carry both a TweenScale and a
        /// TweenAlpha.
        /// </summary>
        void PlayBottomPoolAnimation(GameObject original)
        {
            TweenScale tweenScale = original.GetComponent<TweenScale>();
            tweenScale.enabled = true;
            tweenScale.tweenFactor = 0;
            tweenScale.PlayForward();

            TweenAlpha tweenAlpha = original.GetComponent<TweenAlpha>();
            tweenAlpha.enabled = true;
            tweenAlpha.tweenFactor = 0;
            tweenAlpha.PlayForward();
        }

        /// <summary>
        /// Unlike SetBottomPool, this does not touch the labels directly. It only configures the
        /// delayed refresh component and starts it.
        /// </summary>
        public void DelaySetBottomPool(int money)
        {
            this.delayRefreshBottomPool.Set(this.bottomPool, money);
            this.delayRefreshBottomPool.Play();
        }

        public void HideBottomPool()
        {
            this.bottomPool.parent.SetActive(false);
        }

        public void ModifyAlpha(float a)
        {
            modifyAlpha.alpha = a;
        }

        public void ShowYouWinEffect()
        {
            youWin.SetActive(true);
            // Uses the same three-second hide coroutine as the card-shape effects.
            Main.instance.StartCoroutine(DelayStopCardShapeEffect(youWin));
        }

        public void ShowCardShapeEffect(int cardShapeValue)
        {
            // Only shape values 8, 7 and 6 have an effect and a sound; any other value does
            // nothing.
            switch (cardShapeValue)
            {
                case 8:
                    tonghuashunEffect.SetActive(true);
                    ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.TongHuaShun);
                    Main.instance.StartCoroutine(DelayStopCardShapeEffect(tonghuashunEffect));
                    break;
                case 7:
                    sitiaoEffect.SetActive(true);
                    ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.SiTiao);
                    Main.instance.StartCoroutine(DelayStopCardShapeEffect(sitiaoEffect));
                    break;
                case 6:
                    huluEffect.SetActive(true);
                    ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.HuLu);
                    Main.instance.StartCoroutine(DelayStopCardShapeEffect(huluEffect));
                    break;
            }
        }

        System.Collections.IEnumerator DelayStopCardShapeEffect(GameObject target)
        {
            // Started on Main.instance, so it keeps running after this view is destroyed. Showing
            // the same effect again within three seconds starts a second timer, and whichever
            // finishes first hides the effect.
            yield return new WaitForSeconds(3);
            try
            {
                target.SetActive(false);
            }
            catch (System.Exception)
            {
                //for being destroyed already
            }
        }

        public void ShowDaGuoDiEffect()
        {
            // Unlike the other effects, this one has no timed hide and stays on until
            // ContinueGameInitUI turns it off.
            daGuoDiEffect.SetActive(true);
        }

        /// <summary>
        /// 获取ui的根节点
        /// </summary>
        public Transform GetRootTransform()
        {
            return _view.transform;
        }

        /// <summary>
        /// 继续游戏初始化界面
        /// </summary>
        public void ContinueGameInitUI()
        {
            // Stops the delayed pot refresh before the effects and displays below are hidden.
            delayRefreshBottomPool.Stop();

            youWin.SetActive(false);
            daGuoDiEffect.SetActive(false); 
            tonghuashunEffect.SetActive(false);
            sitiaoEffect.SetActive(false);
            huluEffect.SetActive(false);

            HideGuoDi();
            HideFengDing();
            HideBottomPool();
        }
    }
}
