/*
 * Shows a countdown badge for a seat, made of a light, a background sprite and a number label,
 * ticking with its Timer. A seat different from the previous call also swings and scales the
 * sprite with its tweens. Begin first runs Stop, which ends any running count and hides the
 * display, and the same hide runs when the count reaches zero. Init must supply the light, sprite
 * and label before Begin or Stop is called.
 */
using UnityEngine;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    [RequireComponent(typeof(Timer))]
    public class AlarmClockConnectBreak : MonoBehaviour
    {
        private float _interval;
        /// <summary>
        /// Starts at 0, so a first Begin for seat 0 counts as a repeat and plays no tweens.
        /// </summary>
        private int _preSeat;

        private UISprite _bgSprite;
        private UILabel _textLabel;
        private GameObject yellowLight;
        private TweenRotation tweenRotation;
        private TweenScale tweenScale;
        private Timer _timer;
        private Timer timer
        {
            get
            {
                if (_timer == null)
                {
                    _timer = gameObject.GetComponent<Timer>();
                }
                return _timer;
            }
        }
        public void Init(GameObject light, UISprite sprite, UILabel label)
        {
            yellowLight = light;
            _bgSprite = sprite;
            _textLabel = label;
        }
        public void Begin(int seat, float interval, float repeatTime)
        {
            Stop();
            _interval = interval;

            yellowLight.SetActive(true);
            _bgSprite.enabled = true;
            _textLabel.enabled = true;

            // The tweens live on the sprite's object and are looked up again on each Begin.
            tweenRotation = _bgSprite.GetComponent<TweenRotation>();
            tweenScale = _bgSprite.GetComponent<TweenScale>();
            tweenRotation.enabled = true;
            tweenScale.enabled = true;

            if (_preSeat != seat)
            {
                tweenRotation.style = UITweener.Style.PingPong;
                tweenRotation.PlayForward();

                // Resetting the factor to 0 makes the scale tween replay from its start.
                tweenScale.tweenFactor = 0;
                tweenScale.PlayForward();
            }
            else
            {
                if (tweenRotation != null)
                {
                    tweenRotation.enabled = false;
                }
                if (tweenScale != null)
                {
                    tweenScale.enabled = false;
                }
            }

            timer.Begin(0, _interval, repeatTime, Timer_Callback, TimerComplete_CallBack);
            _preSeat = seat;
        }

        public void Stop()
        {
            if (timer == null) { return; }
            if (timer.IsExecute) { timer.Stop(); }
            // Hides everything even when no count was running, which is how Begin clears the
            // previous display.
            TimerComplete_CallBack();
        }

        private void Timer_Callback(float val)
        {
            _textLabel.text = val.ToString();
            // Exact float comparison: with interval 10 and repeatTime 1 the ticks report 9, 8, 7,
            // and the rotation stops and resets at 7; other step sizes may never land on the
            // value.
            if ((val == _interval - 3))
            {
                tweenRotation.enabled = false;
                _bgSprite.transform.localRotation = Quaternion.identity;
            }
        }
        private void TimerComplete_CallBack()
        {
            yellowLight.SetActive(false);
            _bgSprite.enabled = false;
            _textLabel.enabled = false;
            if (tweenRotation != null)
            {
                tweenRotation.enabled = false;
            }
            if (tweenScale != null)
            {
                tweenScale.enabled = false;
            }
        }
    }
}
