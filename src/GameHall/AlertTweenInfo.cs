/*
 * Holds the data for one auto-fading message: its text, how long it waits, an open flag and the
 * type AlertTweenCmd uses to order the queue.
 */
namespace GameHall
{
    /// <summary>
    /// 自动消失提示框
    /// </summary>
    public class AlertTweenInfo
    {
        private string _msg = string.Empty;
        private float _waitDut;
        private bool _isopen;

        private MsgType mtype;

        public AlertTweenInfo(string info, float waittime, MsgType type = MsgType.Nomal)
        {
            _msg = info;
            WaitDut = waittime;
            mtype = type;
        }

        /// <summary>
        /// This overload leaves WaitDut at 0 and Mtype at the enum's default value.
        /// </summary>
        public AlertTweenInfo(string info , bool _isopen)
        {
            _msg = info;
            this._isopen = _isopen;
        }

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        public float WaitDut
        {
            get { return _waitDut; }
            set { _waitDut = value; }
        }


        public bool Isopen
        {
            get { return _isopen; }
            set { _isopen = value; }
        }

        public MsgType Mtype
        {
            get { return mtype; }
            set { mtype = value; }
        }
    }
}
