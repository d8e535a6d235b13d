/*
 * After a 0.7s delay, recolors each occupied seat's current-round bet display from the amounts in
 * ShowhandPlayerBetMoney. Set supplies the per-seat PlayerState array, the bet store and the
 * per-seat UI. Execute then compares each seat's currentWheelChipCount with the round's maximum.
 * Seats at the maximum, or all seats when every bet is equal, go through GreenBg and lower bets go
 * through GreyBg; a zero bet has its display hidden unless all bets are equal.
 */
using System.Collections;
using UnityEngine;
using PeldaVio.Comm;
using JinHuaBar;
using PeldaVio.GameHall;
using System.Collections.Generic;

namespace Showhand
{
    /// <summary>
    /// 延迟下注倒水
    /// </summary>
    public class ShowhandDelayRefreshBetMoney : CoroutineBase
    {
        /// <summary>
        /// 停止下注位置切换
        /// </summary>
        public System.Action StopBetPotUiRefresh;
        //变为一个灰色代
        public System.Action<int, int> GreyBg;
        //变为一个绿色代
        public System.Action<int, int> GreenBg;


        /// <summary>
        /// Indexed by seat; needs an entry for every seat index below site_count that has a table
        /// site.
        /// </summary>
        private PlayerState[] _gps;
        /// <summary>
        /// 存储界面元素相关的字典;
        /// </summary>
        private Dictionary<int, PersonUI> _personUiDictionary;
        /// <summary>
        /// 玩家每轮下注操作
        /// </summary>
        private ShowhandPlayerBetMoney _playerBetMoneys;

        /// <summary>
        /// 延迟下注倒水
        /// </summary>
        public ShowhandDelayRefreshBetMoney() { }

        /// <summary>
        /// 设置数据
        /// </summary>
        public void Set(PlayerState[] gps, ShowhandPlayerBetMoney playerBetMoneys, Dictionary<int, JinHuaBar.PersonUI> dict)
        {
            _gps = gps;
            _personUiDictionary = dict;
            _playerBetMoneys = playerBetMoneys;
        }

        /// <summary>
        /// 停止下注位置切换
        /// </summary>
        private void StopBetPotUi()
        {
            if (StopBetPotUiRefresh != null)
            {
                StopBetPotUiRefresh();
            }
        }

        public override IEnumerator Execute()
        {
            yield return new WaitForSeconds(0.7f);

            // Both values are read once before the loop, so every seat is compared against the
            // same round state.
            bool _isEQ = this._playerBetMoneys.IsTheSame;
            int maxMoney = this._playerBetMoneys.GetMaxBetMoney();
            int seatCount = TableMessageEvent.m_gameTable.site_count;
            for (int i = 0; i < seatCount; i++)
            {
                TableSite ts = TableMessageEvent.m_gameTable.GetTableSiteByDSite(i);
                if (ts == null)
                    continue;

                PlayerState ps = this._gps[i];
                PersonUI personUi = this._personUiDictionary[i];

                // A seat that has not bet this round: when all bets are equal its display is left
                // as it is, otherwise it is faded out if showing.
                if (ps.currentWheelChipCount == 0)
                {
                    if (_isEQ)
                    {
                        continue;
                    }
                    StopBetPotUi();
                    UIFadeInOut _fadeInOut = personUi.betMoney.parent.GetComponent<UIFadeInOut>();
                    if (_fadeInOut.IsShow)
                    {
                        _fadeInOut.hide();
                    }
                }
                else
                {
                    StopBetPotUi();
                    // A State of 6, which IsFoldState in ShowhandPlayerGameStateProxy also counts
                    // as folded, leaves the display unchanged. Example: bets 100 and 200 give a
                    // max of 200, so the 100 seat goes grey and the 200 seat green.
                    if (ps.State != 6)
                    {
                        if (_isEQ)
                        {
                            GreenBg(i, ps.currentWheelChipCount);
                        }
                        else
                        {
                            if (ps.currentWheelChipCount < maxMoney)
                            {
                                GreyBg(i, ps.currentWheelChipCount);
                            }
                            else
                            {
                                GreenBg(i, ps.currentWheelChipCount);
                            }
                        }
                    }
                }
            }
        }
    }
}
