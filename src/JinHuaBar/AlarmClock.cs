/*
 * Drives a seat's turn countdown. Begin starts a Timer counting down from one less than the given
 * interval, and Timer_Callback turns each remaining value into the progress bar's fill. Near the
 * end it vibrates once for seat 0 in the last five seconds, and the completion callback reports
 * any other seat through disconnection. A change of seat hides the bar and restarts it through the
 * delayed DelayExecute coroutine, while a repeat for the same seat restarts the timer at once.
 * Init must run before Begin, because both paths use the progress bar found there and its
 * ClockUIController.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    [RequireComponent(typeof(Timer))]
    public class AlarmClock : MonoBehaviour
    {
        public Action alarmSound;

        public Action<int> disconnection;

        private float _interval;
        private float _repeatTime;
        private float _timeInterval;
        /// <summary>
        /// Last remaining value reported by the Timer; RefreshTimer restarts the countdown from it.
        /// </summary>
        private float _currentSeconds;

        private int _seat;
        /// <summary>
        /// Seat whose countdown DelayExecute last started, or -1 after Stop; it decides whether
        /// Begin takes the delayed path and whether the vibration fires.
        /// </summary>
        private int _preSeat = -1;

        private GameObject _target;

        private GameObject progressBar;

        private ClockUIController clockControl;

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

        private bool isShake = true;
        private bool isWarning = true;
        private int preSecond = 0;

        public void Init(GameObject target)
        {
            _target = target;
            progressBar = _target.transform.Find("Progress Bar").gameObject;
            clockControl = progressBar.GetComponent<ClockUIController>();
            progressBar.SetActive(false);
        }

        public void RefreshTimer(int time)
        {
            // Convert.ToInt32 rounds the float to the nearest integer, so 9.6 remaining seconds
            // minus time 3 restarts the count at 7; _timeInterval is left alone, so the bar keeps
            // its original scale. A result below zero ends the alarm through Stop.
            int currentTime = Convert.ToInt32(_currentSeconds);
            currentTime -= time;
            if (currentTime >= 0)
            {
                timer.Stop();
                timer.Begin(0f, currentTime, _repeatTime, Timer_Callback, TimerComplete_CallBack);
            }
            else
            {
                Stop();
            }
        }

        public void Begin(int seat, float interval, float repeatTime)
        {
            // Both hold interval minus one: interval 16 counts down from 15, and _timeInterval
            // keeps that total for the progress fraction.
            _interval = interval - 1;
            _timeInterval = interval - 1;
            _repeatTime = repeatTime;
            _seat = seat;

            isShake = true;
            isWarning = true;
            _target.SetActive(true);

            if (_preSeat != _seat)
            {
                // A new seat first hides the old bar at once; the local seat 0 reappears with no
                // wait, any other seat after 0.7 seconds.
                ImmediatelyStop();
                if (seat == 0)
                {
                    StartCoroutine("DelayExecute", 0f);
                }
                else
                {
                    StartCoroutine("DelayExecute", 0.7f);
                }
            }
            else
            {
                // Same seat again: the running count is replaced in place, with no Appear call and
                // no change to _preSeat.
                timer.Stop();
                progressBar.SetActive(true);
                clockControl.Reset();
                timer.Begin(0.05f, _interval, _repeatTime, Timer_Callback, TimerComplete_CallBack);
            }
        }
        /// <summary>
        /// Started by name so Stop and ImmediatelyStop can cancel it by name; _preSeat is only
        /// updated once the timer has actually started.
        /// </summary>
        private IEnumerator DelayExecute(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            progressBar.SetActive(true);
            clockControl.Reset();
            clockControl.Appear(0.05f);
            timer.Begin(0.05f, _interval, _repeatTime, Timer_Callback, TimerComplete_CallBack);
            _preSeat = _seat;
        }

        public void Stop()
        {
            StopCoroutine("DelayExecute");

            isShake = true;
            isWarning = true;
            // Clearing _preSeat makes the next Begin take the delayed path even for the same seat.
            _preSeat = -1;

            if (timer == null) { return; }
            if (timer.IsExecute) { timer.Stop(); }

            // Unlike ImmediatelyStop, the bar is dismissed through Disappear, and only if it is
            // showing.
            HideAlarm();
        }
        public void ImmediatelyStop()
        {
            StopCoroutine("DelayExecute");
            isShake = true;
            isWarning = true;
            if (timer == null) { return; }
            if (timer.IsExecute) { timer.Stop(); }
            // Deactivates the bar outright and keeps _preSeat, so a following Begin for the same
            // seat restarts in place.
            progressBar.SetActive(false);
        }

        private void Timer_Callback(float val)
        {
            _currentSeconds = val;

            // Guards the division below when Begin was given an interval of 1.
            if (_timeInterval == 0)
            {
                return;
            }
            float currentVal = _timeInterval - val;
            // Elapsed fraction: with _timeInterval 15 and val 12 remaining, (15 - 12) / 15 = 0.2.
            float xiShu = (currentVal) / _timeInterval;
            if (xiShu > 1)
            {
                return;
            }
            clockControl.SetProgressValue(xiShu);

            // isShake is reset by Begin and both stop methods, so the vibration happens at most
            // once per countdown, and only when _preSeat is seat 0.
            if (val <= 5)
            {
                if (isShake)
                {
                    isShake = false;
                    if (_preSeat == 0)
                    {
                        GameHall.AudioClipManager.Instance.Vibrate();
                    }
                }
                int second = Mathf.FloorToInt(val);
                if (preSecond != second)
                {
                    preSecond = second;
                }
                if (val <= 1)
                {
                    if (isWarning)
                    {
                        isWarning = false;
                    }
                }
            }
        }
        private void HideAlarm()
        {
            if (progressBar.activeSelf)
            {
                clockControl.Disappear();
            }
        }
        private void TimerComplete_CallBack()
        {
            // Seat 0's bar stays showing at zero; any other seat is reported through disconnection
            // and hidden.
            if (_seat != 0)
            {
                if (disconnection != null)
                {
                    disconnection(_seat);
                }
                ImmediatelyStop();
            }
        }
    }
}
