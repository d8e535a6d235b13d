/*
 * Waits a set delay, then turns off one highlight object on a seat's PersonUI and reports a fold
 * through the Fold and Complete callbacks. Set must run before Execute so that the seats, the
 * delay and the UI map are in place.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JinHuaBar
{
    public class DelayFoldCoroutine : CoroutineBase
    {
        private int _foldSeat;

        private int _seat;

        private int _betterSeat;

        private float _delayTime;

        private Dictionary<int, PersonUI> _personUiDictionary;

        /// <summary>
        /// Starts true. Execute only ever sets it true, after Fold has run, and never clears it.
        /// </summary>
        public bool IsComplete = true;

        public Action<int> Fold;

        public Action Complete;
        
        public void Set(int foldSeat, int seat, int betterSeat, float delayTime, Dictionary<int, PersonUI> personUiDictionary)
        {
            _foldSeat = foldSeat;
            _seat = seat;
            _betterSeat = betterSeat;
            _delayTime = delayTime;
            _personUiDictionary = personUiDictionary;
        }

        public override IEnumerator Execute()
        {
            yield return new WaitForSeconds(_delayTime);

            PersonUI personUi = _personUiDictionary[_seat];
            // The highlight comes from the PersonUI of _seat and is keyed by _betterSeat; both
            // keys must exist or the lookup throws.
            personUi.ligitnightDictionary[_betterSeat].SetActive(false);

            if (Fold != null)
            {
                Fold(_foldSeat);
            }
            
            IsComplete = true;

            if (Complete != null)
            {
                Complete();
            }
        }
    }
}
