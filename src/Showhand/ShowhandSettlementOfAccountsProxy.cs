using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

namespace Showhand
{
	/// <summary>
    /// 结算展示数据
	/// </summary>
    public class ShowhandSettlementOfAccountsProxy : Proxy 
	{
        public new const string NAME = "ShowhandSettlementOfAccountsProxy";

        /// <summary>
        /// 结算状态枚举
        /// </summary>
        public enum SettlementState
        {
            /// <summary>
            /// 无吃喝.
            /// </summary>
            NoSystem,

            /// <summary>
            /// 只有吃喝.
            /// </summary>
            System,

            /// <summary>
            /// 平倍和吃喝.
            /// </summary>
            SystemAndPing
        }

		/// <summary>
		/// 结算类型.
		/// </summary>
		private SettlementState endState;

		/// <summary>
		/// 胜利玩家座置.
		/// </summary>
		private int[] winSeats;

		/// <summary>
		/// 每个玩家赢钱的分数.
		/// </summary>
		private int[] fens;

        /// <summary>
        /// 钜宝比赛时携带钜宝牌数量，显示时凌乱排列两行
        /// </summary>
        private int juBaoPenCardCount;

		/// <summary>
        /// 结算展示数据
		/// </summary>
        public ShowhandSettlementOfAccountsProxy()
            : base(NAME)
        {
        }

        /// <summary>
        /// 钜宝比赛时携带钜宝牌数量。
        /// </summary>
        public int JuBaoPenCardCount
        {
            get { return juBaoPenCardCount; }
            set { juBaoPenCardCount = value; }
        }

		/// <summary>
		/// 获取或设置玩家的牌点类型数据.
		/// </summary>
		public SettlementState EndState{
			get{
				return endState;
			}
			set{
				endState = value;
			}
		}

		/// <summary>
		/// 每个玩家赢得的分数.
		/// </summary>
		public int[] Fens{
			get{
				return fens;
			}
			set{
				fens = value;
			}
		}

		/// <summary>
		/// 获取胜利玩家的座置.
		/// </summary>
		public int[] WinSeats{
			get{
				return winSeats;
			}
			set{
				winSeats = value;
			}
		}

		/// <summary>
		/// Appended to across calls until ClearCardShape is called; the getter returns the live
		/// list, not a copy.
		/// </summary>
		private List<CardShape> cardShapes = new List<CardShape>();
		public void AddCardShape(CardShape cardShape)
		{
            cardShapes.Add(cardShape);
		}
        public void ClearCardShape()
        {
            cardShapes.Clear();
        }
		public List<CardShape> GetCardShapes
		{
			get
			{
                return cardShapes;
			}
		}
	}
}
