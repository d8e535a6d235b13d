using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;
using JinHuaBar;
using PeldaVio.GameHall;

namespace Showhand
{
	/// <summary>
	/// 玩家游戏操作数据（主要保存操作状态）
	/// </summary>
	public class ShowhandPlayerGameStateProxy : Proxy 
	{
		public new const string NAME = "ShowhandPlayerGameStateProxy";

		/// <summary>
		/// 存储每个玩家的一些操作状态(key是座置,value是state值)
		/// </summary>
		private Dictionary<int, PlayerState> playerStateDictionary;

		/// <summary>
		/// 牌局底注池.
		/// </summary>
		private int bottomPool;

		/// <summary>
		/// 当前轮的cap次数
		/// </summary>
		private int currentWheelCapCount;

		/// <summary>
		/// 累计果底次数(每一局贴水为4回合做一次果底操作，此变量用于记录当新贴水时记录果底次数）
		/// </summary>
		private int guoDiCount = 0;

		/// <summary>
		/// 是否为恢复游戏
		/// </summary>
		private bool isRecoveryGame;

		/// <summary>
		/// 是否游戏中.
		/// </summary>
		private bool isGameing;

		/// <summary>
		/// 是否刚进入房间.
		/// </summary>
		private bool isFirstLoginroom;

		/// <summary>
		/// 是否发牌中;
		/// </summary>
		private bool isDealerCard;

        /// <summary>
        /// 是否空桌子
        /// </summary>
        private bool isEmptyTable = false;

        /// <summary>
        /// 牌局是否结束时离开
        /// </summary>
        private bool isEndEixt = false;

        /// <summary>
        /// 是否自己弃牌
        /// </summary>
        private bool isSelfFold = false;

        /// <summary>
        /// 是否抢庄了（所谓抢庄了是指含国家和管理员发进请求操作异常及抢庄回调没有返回的异常情况;）
        /// </summary>
        private bool isStartNextPart = false;

        /// <summary>
        /// 是否已牌局结算
        /// </summary>
        private bool isSettlementOfAccount;

        /// <summary>
        /// 是否下注
        /// </summary>
        private bool isBet = false;

		/// <summary>
		/// 用于保存游戏结束时聊天大喇叭数据（主要用于准备状态下需要显示的金额）;
		/// </summary>
		private UserTalkData userTalkData;

		/// <summary>
		/// 喇叭和礼物
		/// </summary>
        private bool isluckBoxComplete = true;

		/// <summary>
		/// 保存发牌数据，主要用于和OnSCB020服务器的牌数据对比，剔除相同的通知；
		/// </summary>
		private List<int> cardDatas = new List<int>();

		/// <summary>
		/// 扑克游戏玩家游戏操作数据实例
		/// </summary>
		public ShowhandPlayerGameStateProxy() : base(NAME)
		{
			// Entries are made on first use by SetState or RefreshTableMoney and never removed;
			// CancleState only resets their State.
			playerStateDictionary = new Dictionary<int, PlayerState>();
		}

        /// <summary>
        /// 是否下注
        /// </summary>
        public bool IsBet
        {
            get { return isBet; }
            set { isBet = value; }
        }

        /// <summary>
        /// 是否已局结算.
        /// </summary>
        public bool IsSettlementOfAccount
        {
            get { return isSettlementOfAccount; }
            set { isSettlementOfAccount = value; }
        }

        /// <summary>
        /// 是否空桌子，服务器发起第一辆发牌消息时显示
        /// </summary>
        public bool IsEmptyTable
        {
            get { return isEmptyTable; }
            set { isEmptyTable = value; }
        }

        /// <summary>
        /// 是否自己弃牌
        /// </summary>
        public bool IsSelfFold
        {
            get { return isSelfFold; }
            set { isSelfFold = value; }
        }

        /// <summary>
        /// 是否抢庄了（所谓抢庄了是指含国家和管理员发进请求操作异常及抢庄回调没有返回的异常情况;）
        /// </summary>
        public bool IsStartNextPart
        {
            get { return isStartNextPart; }
            set { isStartNextPart = value; }
        }

        /// <summary>
        /// 是否牌局结束离开
        /// </summary>
        public bool IsEndEixt
        {
            get { return isEndEixt; }
            set { isEndEixt = value; }
        }

        /// <summary>
		/// 全局喇叭和礼物是否播放完成
		/// </summary>
		public bool IsluckBoxComplete
        {
			set { this.isluckBoxComplete = value; }
			get { return isluckBoxComplete; }
		}

		/// <summary>
		/// 静态聊天喇叭数据
		/// </summary>
		public UserTalkData UserTalkData
        {
			set { userTalkData = value; }
			get { return userTalkData; }
		}

		
		/// <summary>
		/// 是否刚进入房间.
		/// </summary>
		public bool IsFirstLoginroom{
			get {
				return isFirstLoginroom;
			}
			
			set {
				isFirstLoginroom = value;
			}
		}

		/// <summary>
		/// 是否游戏中.
		/// </summary>
		public bool IsGameing{
			get {
				//判断是否断线恢复游戏,如果是状态就为true；
				if (ClientMessageEvent.g_client.isreconn_game == 1)
                {
                    isGameing = true;
                }
                else {
                    isGameing = false;
                }
				return isGameing;
			}
			
			set {
                isGameing = value;
			}
		}

		/// <summary>
		/// 是否是恢复游戏.
		/// </summary>
		public bool IsRecoveryGame
        {
			get{
				return isRecoveryGame;
			}
			
			set{
				isRecoveryGame = value;
			}
		}

		/// <summary>
		/// 是否发牌.
		/// </summary>
		public bool IsDealerCard{
			get {
				return isDealerCard;
			}
			
			set {
				isDealerCard = value;
			}
		}

		/// <summary>
		/// 底注池.
		/// </summary>
		public int BottomPool{
			get {
				return bottomPool;
			}
			
			set {
				bottomPool = value;
			}
		}
        /// <summary>
        /// 当前轮的cap次数（每轮开始时为0）
        /// </summary>
        public int CurrentWheelCapCount
        {
            get {
                return currentWheelCapCount;
            }
            
            set {
                currentWheelCapCount = value;
            }
        }
		/// <summary>
		/// 累计果底
		/// </summary>
		public int GuoDiCount
        {
			get {
				return guoDiCount;
			}
			
			set {
				guoDiCount = value;
			}
		}


		/// <summary>
		/// 设置某用户的操作状态所对应的界面状态(也可能发生无聊状态的情况（有些消息发送时显示聊天大喇叭的情况）,及滑动条忘记拉着的时候)
		/// </summary>
		/// <param name="seat">座置.</param>
		/// <param name="state">操作状态</param>
		public void SetState(int seat, int state){
            PlayerState result = null;
            if (playerStateDictionary.ContainsKey(seat))
            {
                result = playerStateDictionary[seat];
            }
            else {
                result = new PlayerState();
                playerStateDictionary.Add(seat, result);
            }
            result.State = state;
		}

		/// <summary>
		/// 获取某玩家操作状态
		/// </summary>
		/// <param name="seat">座置.</param>
		/// <returns>操作状态（不存在时为-1）</returns>
        public int GetState(int seat)
        {
            // A seat with no entry reports -1, which IsFoldState treats as folded.
            if (!playerStateDictionary.ContainsKey(seat))
                return -1;
            return playerStateDictionary[seat].State;
		}
		
		/// <summary>
		/// 判断指定玩家是否为弃牌状态
		/// </summary>
		/// <returns><c>true</c>if this instance is drop the state the specified seat; otherwise, <c>false</c>.</returns>
		/// <param name="seat">Seat.</param>
        public bool IsFoldState(int seat)
        {
            int state = GetState(seat);
            // Both no state (-1) and state 6 count as folded; ShowhandDelayRefreshBetMoney also
            // skips state 6 when colouring bet chips.
            if (state == -1 || state == 6)
            {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// 取消所有操作状态
        /// </summary>
        public void CancleState()
        {
            foreach (PlayerState ps in playerStateDictionary.Values)
            {
                // Entries are kept and their bet amounts stay; only State is set to -1, so after
                // this every seat reads as folded.
                ps.State = -1;
            }
            isEndEixt = false;//换桌时取消牌局结束离开标记
        }
        
        /// <summary>
		/// 刷新玩家的下注信息
		/// </summary>
		/// <param name="seat">座置.</param>
		/// <param name="betChipCount">下注金额.</param>
		/// <param name="handChipCount">底池金额.</param>
		/// <param name="currentWheelChipCount">本轮下注金额.</param>
		public void RefreshTableMoney(int seat,int betChipCount,int handChipCount,int currentWheelChipCount){
            PlayerState ps = null;
            if (playerStateDictionary.ContainsKey(seat))
            {
                ps = playerStateDictionary[seat];
            }
            else
            {
                ps = new PlayerState();
                playerStateDictionary.Add(seat, ps);
            }
			ps.betChipCount = betChipCount;
			ps.handChipCount = handChipCount;
			ps.currentWheelChipCount = currentWheelChipCount;
		}
		
		/// <summary>
		/// 获取某个玩家的操作信息
		/// </summary>
		public PlayerState GetPlayerState(int seat){
			if(!playerStateDictionary.ContainsKey(seat)){
				return null;
			}
            return playerStateDictionary[seat]; ;
		}

		/// <summary>
		/// 添加保存发牌数据
		/// </summary>
		/// <param name="card">牌值.</param>
		public void AddCardData(int card){
            // Card value 0 means no card for that seat, so it is never stored and cannot make a
            // later match.
            if (card == 0)
                return;
			cardDatas.Add(card);
		}

		/// <summary>
		/// 清理保存的发牌数据
		/// </summary>
		public void ClearCardData(){
			cardDatas.Clear();
		}

		/// <summary>
		/// 判断是否存在相同的发牌数据
		/// </summary>
		/// <returns><c>true</c>, if exist card data was ised, <c>false</c> otherwise.</returns>
		/// <param name="cards">Cards.</param>
        public bool IsExistCardData(int[] cards)
        {
            int count = cardDatas.Count;
            if (count == 0)
            {
                return false;
            }
            // Returns true if any one non-zero card matches a stored card; a full match of the
            // whole set is not required.
            for (int i = 0; i < cards.Length; i++)
            {
                if (cards[i] == 0)
                {
                    continue;
                }
                for (int j = 0; j < count; j++)
                {
                    if (cardDatas[j] == cards[i])
                    {
                        return true;
                    }
                }
            }
            return false;
        }
	}
}
