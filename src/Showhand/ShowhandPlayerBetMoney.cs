/*
 * Keeps the latest bet of each seat for the current round, keyed by seat. It answers three
 * questions about them: the largest bet, whether exactly one seat has bet, and whether all bets
 * are equal. Clear starts a new round.
 */
using System.Collections.Generic;

namespace Showhand
{
    /// <summary>
    /// 大厅下注保存类
    /// </summary>
    public class ShowhandPlayerBetMoney
    {
        /// <summary>
        /// 每轮下注金额(座置,下注金额)（只保存下注过的玩家，不包含未下注和放弃的玩家）
        /// </summary>
        private Dictionary<int, int> betMoneys = new Dictionary<int, int>();

        public ShowhandPlayerBetMoney() { }

        /// <summary>
        /// 添加一轮下注金额
        /// <param name="seat">座置</param>
        /// <param name="money">金额</param>
        /// </summary>
        public void Add(int seat, int money)
        {
            // A repeated seat replaces its earlier amount instead of adding to it.
            if (betMoneys.ContainsKey(seat))
            {
                betMoneys[seat] = money;
            }
            else
            {
                betMoneys.Add(seat, money);
            }
        }

        /// <summary>
        /// 每轮金额发送明细后，清除上轮（本轮）下注金额
        /// </summary>
        public void Clear()
        {
            betMoneys.Clear();
        }

        /// <summary>
        /// 获取下注金额中最大的一份下注金额
        /// </summary>
        /// <returns></returns>
        public int GetMaxBetMoney()
        {
            // Returns 0 when no seat has bet.
            int max = 0;
            foreach (int money in this.betMoneys.Values)
            {
                if (money > max)
                    max = money;
            }
            return max;
        }

        /// <summary>
        /// 是否为第一次下注
        /// </summary>
        public bool IsFirstBet
        {
            get { return betMoneys.Count == 1 ? true : false; }
        }

        /// <summary>
        /// 是否平注
        /// </summary>
        public bool IsTheSame
        {
            get
            {
                // An empty store counts as equal. E.g. {100,100} gives true and {100,200} gives
                // false.
                int temp = -1;
                foreach (int money in this.betMoneys.Values)
                {
                    if (temp == -1)
                        temp = money;
                    if (temp != money)
                        return false;
                }
                return true;
            }
        }
    }
}
