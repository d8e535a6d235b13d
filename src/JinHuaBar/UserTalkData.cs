/*
 * Holds one seat's turn: the remaining time, the chip costs of calling, the three raise sizes,
 * comparing and the maximum raise, and which action buttons are enabled. The counts are public
 * fields, while each flag is read through a property and written only through a setter that parses
 * a string.
 */
using UnityEngine;

namespace JinHuaBar
{
    public class UserTalkData
    {
        private bool _lookCardBtnEnable;
        private bool _callBetBtnEnable;
        private bool _riseBetMinBtnEnable;
        private bool _riseBetMiddleBtnEnable;
        private bool _riseBetBigBtnEnable;
        private bool _betterCardBtnEnable;
        private bool _flodBtnEnable;
        private bool _isFirstTalk;
        private bool _isGuZhuYiZhi;
        private bool _checkBtnEnable;
        private bool _riseMaxBtnEnable;

        public int Seat;
        public int Time;//剩余时间
        public int CallBetCount;//跟注需要筹码数
        public int RiseBetMinCount;
        public int RiseBetMiddleCount;
        public int RiseBetBigCount;
        public int BetterCardCount;
        public int RiseMaxCount;

        public bool RiseMaxBtnEnable { get { return _riseMaxBtnEnable; } }
        /// <summary>
        /// Button setters treat only "0" as disabled, so "1", an empty string or null all enable
        /// the button.
        /// </summary>
        public void SetRiseMaxBtnState(string state) { _riseMaxBtnEnable = state == "0" ? false : true; }
        public bool CheckBtnEnable { get { return _checkBtnEnable; } }
        public void SetCheckBtnState(string state) { _checkBtnEnable = state == "0" ? false : true; }
        

        public bool LookCardBtnEnable { get { return _lookCardBtnEnable; } }
        public void SetLookCardBtnState(string state) { _lookCardBtnEnable = state == "0" ? false : true; }
        public bool CallBetBtnEnable { get { return _callBetBtnEnable; } }
        public void SetCallBetBtnState(string state) { _callBetBtnEnable = state == "0" ? false : true; }
        public bool RiseBetMinBtnEnable { get { return _riseBetMinBtnEnable; } }
        public void SetRisBeteMinBtnState(string state) { _riseBetMinBtnEnable = state == "0" ? false : true; }
        public bool RiseBetMiddleBtnEnable { get { return _riseBetMiddleBtnEnable; } }
        public void SetRiseBetMiddleBtnState(string state) { _riseBetMiddleBtnEnable = state == "0" ? false : true; }
        public bool RiseBetBigBtnEnable { get { return _riseBetBigBtnEnable; } }
        public void SetRiseBetBigBtnState(string state) { _riseBetBigBtnEnable = state == "0" ? false : true; }
        public bool BetterCardBtnEnable { get { return _betterCardBtnEnable; } }
        public void SetBetterCardState(string state) { _betterCardBtnEnable = state == "0" ? false : true; }
        public bool FlodBtnEnable { get { return _flodBtnEnable; } }
        public void SetFlodState(string state) { _flodBtnEnable = state == "0" ? false : true; }
        public bool IsFirstTalk { get { return _isFirstTalk; } }
        /// <summary>
        /// The turn flags use the opposite test: only "1" sets them true, and anything else sets
        /// them false.
        /// </summary>
        public void SetIsFirstTalk(string state) { _isFirstTalk = state == "1" ? true : false; }
        public bool IsGuZhuYiZhi { get { return _isGuZhuYiZhi; } }
        public void SetIsGuZhuYiZhi(string state) { _isGuZhuYiZhi = state == "1" ? true : false; }
    }
}
