/*
 * Counts a float value up from 0 or down from the interval by repeatRate on each InvokeRepeating
 * tick. Every value is reported to an update callback, and the completion callbacks run once the
 * count reaches its end. Begin sets the state and schedules the ticks, and Stop cancels every
 * Invoke on this component. Begin does not cancel an earlier schedule, so callers here call Stop
 * before restarting.
 */
using UnityEngine;
using System;

namespace JinHuaBar
{
    public class Timer : MonoBehaviour
    {
        public enum TimerType
        {
            add,
            reduce
        }
        /// <summary>
        /// Counting down is the default, and AlarmClock's progress math reads the value as
        /// remaining time.
        /// </summary>
        public TimerType timerType = TimerType.reduce;

        private Action<float> updateCallBack;
        private Action completeCallBack;
        private float delayTime = 0;
        private float repeatRate;
        private float interval;
        private float currentTimer;

        private bool isExecute = false;
        public bool IsExecute
        {
            get { return isExecute; }
        }

        private void TimerExecute()
        {
            if (timerType == TimerType.add)
            {
                // Clamping makes the last tick report exactly the end value: counting down from
                // 15.5 by 1 reports 14.5 down to 0.5, then 0, and completes. The starting value
                // itself is never reported.
                currentTimer += repeatRate;
                if (currentTimer > interval)
                {
                    currentTimer = interval;
                }
            }
            else
            {
                currentTimer -= repeatRate;
                if (currentTimer < 0)
                {
                    currentTimer = 0;
                }
            }

            if (updateCallBack != null)
            {
                updateCallBack(currentTimer);
            }
            if (timerType == TimerType.add)
            {
                if (currentTimer >= interval)
                {
                    Stop();
                    if (completeCallBack != null)
                    {
                        completeCallBack();
                    }
                    if (_ccbb != null)
                        _ccbb();
                }
            }
            else
            {
                if (currentTimer <= 0)
                {
                    // Stop runs before the callbacks, so a callback may call Begin to start a new
                    // run without the old schedule still firing.
                    Stop();
                    if (completeCallBack != null)
                    {
                        completeCallBack();
                    }
                    if (_ccbb != null)
                        _ccbb();
                }
            }
        }

        public void Begin(float _delayTime, float _interval, float _repeatRate, Action<float> _updateCallBack, Action _completeCallBack)
        {
            delayTime = _delayTime;
            interval = _interval;
            repeatRate = _repeatRate;
            updateCallBack = _updateCallBack;
            // This overload leaves _ccbb as set by an earlier six-argument call, so that extra
            // callback still fires at later completions.
            completeCallBack = _completeCallBack;

            if (timerType == TimerType.add)
            {
                currentTimer = 0;
            }
            else
            {
                currentTimer = interval;
            }
            isExecute = true;

            // The first tick comes after delayTime seconds, then one every repeatRate seconds.
            InvokeRepeating("TimerExecute", delayTime, repeatRate);
        }

        private Action _ccbb;
        /// <summary>
        /// 开始计时，并附带额外的完成回调
        /// </summary>
        /// <param name="_delayTime"></param>
        /// <param name="_interval"></param>
        /// <param name="_repeatRate"></param>
        /// <param name="_updateCallBack"></param>
        /// <param name="_completeCallBack"></param>
        /// <param name="ccbb">计时器 完成前是否 发生特殊催 需要再次调用</param>
        public void Begin(float _delayTime, float _interval, float _repeatRate, Action<float> _updateCallBack, Action _completeCallBack, Action ccbb)
        {
            _ccbb = ccbb;
            delayTime = _delayTime;
            interval = _interval;
            repeatRate = _repeatRate;
            updateCallBack = _updateCallBack;
            completeCallBack = _completeCallBack;

            if (timerType == TimerType.add)
            {
                currentTimer = 0;
            }
            else
            {
                currentTimer = interval;
            }
            isExecute = true;

            InvokeRepeating("TimerExecute", delayTime, repeatRate);
        }

        public void Stop()
        {
            // CancelInvoke with no name cancels every pending Invoke on this behaviour, not only
            // TimerExecute.
            CancelInvoke();
            isExecute = false;
        }
    }
}
