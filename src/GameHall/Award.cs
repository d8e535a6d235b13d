/*
 * Holds one award entry: an integer award type cast from AwardKinds, a count, a display flag and
 * an optional callback, all read and changed through plain properties.
 */
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// 发奖计划
    /// </summary>
    public class Award
    {
        private int _awardType,_count;
        private bool isShowCorlor = false;

        public System.Action getAwardCallBack = null;
        /// <summary>
        /// The isnoColor argument is stored as IsShowCorlor as given, and the callback is kept in
        /// getAwardCallBack for the caller to invoke.
        /// </summary>
        public Award (int count,AwardKinds type,	System.Action call,bool isnoColor = false){
            _count 			= count;
            _awardType 		= (int)type;
            getAwardCallBack = call;
            this.isShowCorlor = isnoColor;
        }

        public Award (int count,AwardKinds type,bool isnoColor = false){
            _count 			= count;
            _awardType 		= (int)type;
            this.isShowCorlor = isnoColor;
        }

        public int AwardType{
            get{return _awardType;}
            set{_awardType = value;}
        }

        public int Count {
            get{return _count;}
            set{_count = value;}
        }

        public bool IsShowCorlor
        {
            get {return this.isShowCorlor;}
            set{this.isShowCorlor=value;}
        }

    }
}
