/*
 * Carries the text and options for one network-delay notice: a title, a message, a lock key and a
 * depth value, all settable after creation.
 */
using UnityEngine;

namespace GameHall
{
    public class NetWorkDelayData
    {
        private int _depth;
        private string _title = string.Empty;
        private string _msg = string.Empty;
        /// <summary>
        /// Stays empty unless the four-argument constructor or the setter supplies a value.
        /// </summary>
        private string _lockKey = string.Empty;

        public NetWorkDelayData(string title, string msg, string lockkey, int depth)
        {
            _title = title;
            _msg = msg;
            _lockKey = lockkey;
            _depth = depth;
        }

        /// <summary>
        /// Short form: the lock key stays empty and the depth stays 0.
        /// </summary>
        public NetWorkDelayData(string title, string msg)
        {
            _title = title;
            _msg = msg;
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set 
            {
                _title = value;
            }
        }

        public string Msg
        {
            get
            {
                return _msg;
            }
            set
            {
                _msg = value;
            }
        }

        public string LockKey
        {
            get
            {
                return _lockKey;
            }
            set
            {
                _lockKey = value;
            }
        }

        public int Depth 
        {
            get 
            {
                return _depth;
            }
            set
            {
                _depth = value;
            }
        }
    }
}
