/*
 * Plays the card-comparison sequence one loser at a time. Better records the initiating seat, the
 * winner and the losers, cancels any pending DelayFold and calls StartBetter. StartBetter shows
 * the light object for the next opponent and schedules DelayFold, which after 1.2 s hides it,
 * reports the loser through fold and calls StartBetter again. Once every loser is handled,
 * IsComplete becomes true and Complete receives the initiating seat. Init must supply the
 * seat-to-PersonUI map first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace JinHuaBar
{
    public class JinHuaBarBetterCard : MonoBehaviour
    {
        public System.Action<int> fold;//比牌时，输者弃牌
        public System.Action<int> Complete;
        public System.Action<int> TurnTo;//比牌时，看牌者的轮转

        private Dictionary<int, PersonUI> _personUis;
        private int _seat;
        private int _winSeat;
        private int[] _loseSeats;
        private int index = 0;
        private int currentSeat;//当前比赢牌的座位
        private int seatCount;//当前桌子有多少个座位
        /// <summary>
        /// False from Better until the last loser is folded; stopping through StopExecuteCoroutine
        /// leaves it false.
        /// </summary>
        public bool IsComplete = true;

        public void Init(Dictionary<int, PersonUI> personUis)
        {
            _personUis = personUis;
        }
        //开始比牌（座位发起比牌，winSeat;比牌获胜,loseSeats;比牌失败）
        public void Better(int seat, int winSeat, int[] loseSeats)
        {
            _seat = seat;
            _winSeat = winSeat;
            _loseSeats = loseSeats;
            StopExecuteCoroutine();
            index = 0;
            currentSeat = _seat;
            seatCount = PeldaVio.GameHall.TableMessageEvent.m_gameTable.site_count;
            IsComplete = false;
            StartBetter();
        }

        public void StartBetter()
        {
            // Looked up before the end check, so the initiating seat must be in the map even when
            // no losers remain.
            PersonUI personUI = _personUis[_seat];
            // An empty loser list completes at once, inside the Better call, with no delay.
            if (index >= _loseSeats.Length)
            {
                IsComplete = true;
                if (Complete != null)
                    Complete(_seat);
                return;
            }

            int loseSeat = _loseSeats[index++];
            int betterSeat = loseSeat;
            // The opponent shown is the loser, unless the initiator itself lost, in which case it
            // is the winner: seat 2 beating seat 4 shows 4, and seat 2 losing to seat 4 also shows
            // 4.
            if (loseSeat == _seat)
                betterSeat = _winSeat;
            if (TurnTo != null)
                TurnTo(betterSeat);
            personUI.ligitnightDictionary[betterSeat].SetActive(true);//由对方看自己的动画
            JinHuaBarSoundPlay.PlayEffectSound("06");
            BetterCardInfo info = new BetterCardInfo
            {
                loseSeat = loseSeat,
                betterSeat = betterSeat,
                seat = _seat,
                delayTime = 1.2f,
            };
            // Started by name so that StopExecuteCoroutine can stop it; each loser therefore costs
            // 1.2 s before the next one starts.
            StartCoroutine("DelayFold", info);
        }

        public class BetterCardInfo
        {
            public int loseSeat;
            public int seat;
            public int betterSeat;
            public float delayTime;
        }

        public IEnumerator DelayFold(BetterCardInfo info)
        {
            yield return new WaitForSeconds(info.delayTime);
            PersonUI personUI = _personUis[info.seat];
            personUI.ligitnightDictionary[info.betterSeat].SetActive(false);
            if (fold != null)
                fold(info.loseSeat);
            StartBetter();
        }

        public void StopExecuteCoroutine()
        {
            StopCoroutine("DelayFold");
        }
    }
}
