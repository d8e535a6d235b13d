/*
 * Plays per-seat pot bets one after another. After Set supplies an amount per seat index, Execute
 * calls BetPot for each nonzero seat, waits 0.3 s, then calls RefreshBetPotUi with the same seat
 * and amount.
 */
using System;
using System.Collections;
using UnityEngine;

namespace JinHuaBar
{
    public class AllPlayerBetPotCoroutine : CoroutineBase
    {
        private int[] _moneys;
        public Action<int,int> BetPot;
        public Action<int, int> RefreshBetPotUi;
        public void Set(int[] moneys)
        {
            _moneys = moneys;
        }

        public override IEnumerator Execute()
        {
            for (int i = 0; i < _moneys.Length; i++)
            {
                // Seats with zero are skipped with no wait, so [0,50,0,20] handles seat 1 and then
                // seat 3 over about 0.6 s.
                if (_moneys[i] == 0)
                    continue;
                if (BetPot!=null)
                    BetPot(i, _moneys[i]);
                yield return new WaitForSeconds(0.3f);
                if (RefreshBetPotUi!=null)
                    RefreshBetPotUi(i, _moneys[i]);
            }
        }
    }
}
