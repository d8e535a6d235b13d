/*
 * Describes the logged-in player. Most figures (user id, currency counts, level, sex, nickname,
 * head image) are not stored here; each access reads them live from the hall client's shared user
 * info, so they show whatever that client last received. Phone, ID card, title text and the
 * rename, box-password and state flags are plain values that callers set. The two binding checks
 * are derived from the stored phone and ID card strings.
 */
using UnityEngine;
using PeldaVio.GameHall;

namespace GameHall
{
    public class Player
    {
        private PlayerState _state;

        private int _pangXie;
        private int _biSaiQuan;
        private int _coin;
        private int _myBean;
        private int _level;
        private bool _enable;

        private Gender _sex;

        private int _seatID;

        private bool _isChangeName;
        private bool _setBoxPwd;

        private string _userID = string.Empty;
        private string _playerHeadID = string.Empty;
        private string _hailFrom = string.Empty;
        private string _nick = string.Empty;
        private string _sortNick = string.Empty;
        private string _phone = string.Empty;
        private string _IDCard = string.Empty;

        public Player()
        {
        }

        public Player(int[] info) 
        {
        }

        /// <summary>
        /// 玩家ID
        /// </summary>
        /// 
        public string UserID 
        {
            get
            {
                // Reads slot 3 of hall_userinfo as text. The other numeric properties use slots 0,
                // 1, 4, 5, 6 and 9 of the same array, so a shorter array throws
                // IndexOutOfRangeException.
                return PeldaVio.Comm.GameClient.hall_userinfo[3].ToString();
            }            
        }

        /// <summary>
        /// 玩家头像ID
        /// </summary>
        public string HeadID
        {
            get
            {
                return PeldaVio.Comm.GameClient.GetMyHeadImage().ToString();
            }
        }

        /// <summary>
        /// 潘谢
        /// </summary>
        public int PangXie
        {
            get
            {
                return PeldaVio.Comm.GameClient.hall_userinfo[0];
            }
        }

        /// <summary>
        /// 比赛券
        /// </summary>
        public int BiSaiQuan
        {
            get
            {
                return PeldaVio.Comm.GameClient.hall_userinfo[9];
            }
        }
        /// <summary>
        /// 零钱
        /// </summary>
        public int Coin
        {
            get
            {
                return PeldaVio.Comm.GameClient.hall_userinfo[1];
            }
        }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level
        {
            get
            {
                return PeldaVio.Comm.GameClient.hall_userinfo[5];
            }
        }

        /// <summary>
        /// 头衔
        /// </summary>
        public string HailFrom
        {
            get
            {
                return _hailFrom;
            }
            set
            {
                _hailFrom = value;
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public Gender Sex
        {
            get
            {
                // Slot 4 is cast directly to Gender; a number outside the enum's named values is
                // still returned as that number.
                return (Gender)PeldaVio.Comm.GameClient.hall_userinfo[4];
            }
        }

        /// <summary>
        /// 昵称
        /// </summary>
        public string Nick
        {
            get
            {
                // Comes from a different client object than the other live properties,
                // XDataMessage.m_GameClient instead of the static GameClient.
                return PeldaVio.GameHall.XDataMessage.m_GameClient.GetMyUserName();
            }
        }

        /// <summary>
        /// 我的豆子
        /// </summary>
        public int MyBean
        {
            get
            {
                return PeldaVio.Comm.GameClient.hall_userinfo[6];
            }
        }

        /// <summary>
        /// 绑定的手机号码
        /// </summary>
        public string Phone 
        {
            get 
            {
                return _phone;
            }
            set 
            {
                _phone = value;
            }
        }

        /// <summary>
        /// 绑定的身份证
        /// </summary>
        public string IDCard 
        {
            get 
            {
                return _IDCard;
            }
            set 
            {
                _IDCard = value;
            }
        }

        /// <summary>
        /// 是否修改名字
        /// </summary>
        public bool IsChangeName
        {
            get
            {
                return _isChangeName;
            }
            set
            {
                _isChangeName = value;
            }
        }

        /// <summary>
        /// Null, empty and "-" all count as unbound; any other text counts as bound.
        /// </summary>
        public bool IsBindingPhone 
        {
            get 
            {
                bool result = false;
                string phone = Phone;
                if (!string.IsNullOrEmpty(phone) && !phone.Equals("-"))
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Only the exact text "-" counts as unbound. The field starts as an empty string, which
        /// this property reads as bound.
        /// </summary>
        public bool IsBindingIDCard 
        {
            get {
                bool result = !_IDCard.Equals("-");

                return result;
            }
        }

        public bool IsSetBoxPwd
        { 
            get {
                return _setBoxPwd;
            }
            set {
                _setBoxPwd = value;
            }
        }

        public PlayerState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
    }
}
