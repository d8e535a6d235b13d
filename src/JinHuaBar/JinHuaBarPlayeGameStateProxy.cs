/*
 * A PureMVC proxy holding the client-side state of one table round. It keeps a per-seat
 * PlayerState map, which SetState, SetLookState and RefreshTableMoney fill lazily and GetState and
 * GetPlayerState read back. It also exposes table-wide counters and flags as plain properties.
 * CancleState resets the per-seat entries and three of the flags without removing seats. IsGameing
 * is the one property not backed only by its field, because its getter reads the hall client's
 * reconnect flag.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;

namespace JinHuaBar
{
    public class JinHuaBarPlayerGameStateProxy : Proxy
    {
        /// <summary>
        /// Hides the base Proxy NAME and is passed to the base constructor as this proxy's
        /// registration name.
        /// </summary>
        public new const string NAME = "JinHuaBarPlayerGameStateProxy";

        /// <summary>
        /// Maps a seat number to that seat's state; entries are created on first write and this
        /// class never removes them.
        /// </summary>
        private Dictionary<int, PlayerState> playerStateDictionary;
        private int bottomPool;
        private int capCount;
        private int currentWheelCount;//本轮球数
        private int currentWheelCapCount;//本轮大小
        private int guoDiCount;//玩家过滴的次数
        private bool isRecoveryGame;
        private bool isGameing = false;
        private bool isFirstLoginroom = false;
        private bool isDealerCard;
        private bool isEmptyTable;
        private bool isMingPai;
        private bool isEndEixt;
        private bool isSelfBetterFold;
        private bool isSelfFold;
        private bool isStartNextPart;
        private bool isSettlementOfAccount;
        private UserTalkData userTalkData;
        /// <summary>
        /// Starts true, while the other flags start false.
        /// </summary>
        private bool isluckBoxComplete = true;
        public JinHuaBarPlayerGameStateProxy()
            : base(NAME)
        {
             playerStateDictionary = new Dictionary<int, PlayerState>();
        }

        public bool IsSelfBetterFold
        {
            get { return isSelfBetterFold; }
            set { isSelfBetterFold = value; }
        }
        public bool IsMingPai
        {
            get { return isMingPai; }
            set { isMingPai = value; }
        }
        public bool IsSettlementOfAccount
        {
            get { return isSettlementOfAccount; }
            set { isSettlementOfAccount = value; }
        }
        public bool IsEmptyTable
        {
            get { return isEmptyTable; }
            set { isEmptyTable = value; }
        }
        public bool IsSelfFold
        {
            get { return isSelfFold; }
            set { isSelfFold = value; }
        }
        public bool IsStartNextPart
        {
            get { return isStartNextPart; }
            set { isStartNextPart = value; }
        }
        public bool IsEndEixt
        {
            get { return isEndEixt; }
            set { isEndEixt = value; }
        }
        public bool IsluckBoxComplete { get { return isluckBoxComplete; } set { isluckBoxComplete = value; } }
        public UserTalkData UserTalkData { get { return userTalkData; } set { userTalkData = value; } }
        public bool IsFirstLoginroom
        {
            get { return isFirstLoginroom; }
            set { isFirstLoginroom = value; }
        }
        public bool IsGameing
        {
            get 
            {
                // Each read overwrites the field from g_client.isreconn_game: 1 gives true and
                // anything else gives false, so a value written through the setter lasts only
                // until the next get.
                if(PeldaVio.GameHall.ClientMessageEvent.g_client.isreconn_game == 1)
                    isGameing = true;
                else
                    isGameing = false;
                return isGameing; 
            }
            set { isGameing = value; }
        }
        public bool IsRecoveryGame
        {
            get { return isRecoveryGame; }
            set { isRecoveryGame = value; }
        }
        public bool IsDealerCard
        {
            get { return isDealerCard; }
            set { isDealerCard = value; }
        }
        
        public int BottomPool
        {
            get { return bottomPool; }
            set { bottomPool = value; }
        }
        public int CurrentWheelCount//本轮球数
        {
            get { return currentWheelCount; }
            set { currentWheelCount = value; }
        }
        public int CapCount
        {
            get { return capCount; }
            set { capCount = value; }
        }
        public int CurrentWheelCapCount//本轮大小
        {
            get { return currentWheelCapCount; }
            set { currentWheelCapCount = value; }
        }
        public int GuoDiCount
        {
            get { return guoDiCount; }
            set { guoDiCount = value; }
        }
        /// <summary>
        /// Creates the seat's entry if it is missing, so writing for a new seat never throws; only
        /// State changes.
        /// </summary>
        public void SetState(int seat, int state)
        {
            PlayerState playerState = null;
            if (playerStateDictionary.ContainsKey(seat))
            {
                playerState = playerStateDictionary[seat];
            }
            else
            {
                playerState = new PlayerState();
                playerStateDictionary.Add(seat, playerState);
            }
            playerState.State = state;
        }

        public int GetState(int seat)
        {
            // An unknown seat gives -1, the same value a new or reset PlayerState holds, so the
            // result does not tell an unseen seat from a reset one.
            if (!playerStateDictionary.ContainsKey(seat))
                return -1;
            return playerStateDictionary[seat].State;
        }

        /// <summary>
        /// Marks the seat as having shown its cards and creates the entry if needed; CancleState
        /// clears the mark.
        /// </summary>
        public void SetLookState(int seat)
        {
            PlayerState playerState = null;
            if (playerStateDictionary.ContainsKey(seat))
            {
                playerState = playerStateDictionary[seat];
            }
            else
            {
                playerState = new PlayerState();
                playerStateDictionary.Add(seat, playerState);
            }
            playerState.mingPai = true;
        }

        /// <summary>
        /// Resets State, mingPai and firstLookBet for every known seat but keeps the entries and
        /// their chip counts. Of the proxy's own flags, only isEndEixt, isMingPai and
        /// isSelfBetterFold are cleared.
        /// </summary>
        public void CancleState()
        {
            foreach (PlayerState item in playerStateDictionary.Values)
            {
                item.State = -1;
                item.mingPai = false;
                item.firstLookBet = true;
            }
            isEndEixt = false;
            isMingPai = false;
            isSelfBetterFold = false;
           
        }

        /// <summary>
        /// Overwrites both chip counts for the seat with the given values, creating the entry if
        /// needed.
        /// </summary>
        public void RefreshTableMoney(int seat, int betChipCount, int handChipCount)
        {
            PlayerState playerState = null;
            if (playerStateDictionary.ContainsKey(seat))
            {
                playerState = playerStateDictionary[seat];
            }
            else
            {
                playerState = new PlayerState();
                playerStateDictionary.Add(seat, playerState);
            }
            playerState.betChipCount = betChipCount;
            playerState.handChipCount = handChipCount;
        }

        public PlayerState GetPlayerState(int seat)
        {
            // Returns the live PlayerState, so changes the caller makes alter the proxy's state; a
            // seat that was never written gives null.
            if (!playerStateDictionary.ContainsKey(seat))
                return null;
            return playerStateDictionary[seat];
        }
    }
    /// <summary>
    /// Per-seat record. A fresh one has State -1, mingPai false and firstLookBet true, the same
    /// values CancleState restores.
    /// </summary>
    public class PlayerState
    {
        public int State = -1;//该座位上玩家的状态
        public bool mingPai = false;//该玩家是否明牌
        public bool firstLookBet = true;//该玩家第一次看牌的花费
        public int betChipCount;//下注筹码，玩家当前轮下注多少金币，就有多少筹码
        public int handChipCount;//玩家当前持有筹码，玩家身上有多少金币，就有多少筹码
        public int currentWheelChipCount;//当前这一轮下注的筹码
    }
}
