/*
 * Plain data carriers used as message payloads for the card desk: every class holds a seat number
 * (Nsite) plus one kind of payload, such as desk state, a text sprite name, a card string, a
 * countdown, a hero target or label, an animation type or a settlement score. The classes have no
 * behaviour beyond get and set, so each constructor decides which fields are meaningful and the
 * rest keep their defaults (0, false or an empty string). TextInfo also holds shared static label
 * tables.
 */
using UnityEngine;
namespace DdzBar
{
    /// <summary>
    /// Each constructor fills the seat plus one payload, and fields it does not set stay 0, false
    /// or empty, so a reader must know which constructor the sender used.
    /// </summary>
    public class DeskInfo
    {
        private int _nsite;
        private bool _acticve;
        private string _username = string.Empty;
        private int _nAnmitype;
        private int _chuaiType;
        private int _pokernum;//剩余牌数
        public DeskInfo(int nsite, bool active)
        {
            _nsite = nsite;
            _acticve = active;
        }

        /// <summary>
        /// With only two ints the call resolves to DeskInfo(int, int) and sets Pokernum, so a kick
        /// type reaches ChuaiType only when the bool is also passed, e.g. new DeskInfo(1, 1, true).
        /// </summary>
        public DeskInfo(int nsite, int chuaitype, bool active)
        {
            _nsite = nsite;
            _acticve = active;
            _chuaiType = chuaitype;
        }

        /// <summary>
        /// Stores the enum as its int value, so NAnmitype must be cast back to AnmiName when read.
        /// </summary>
        public DeskInfo(int nsite, AnmiName type)
        {
            _nsite = nsite;
            _nAnmitype = (int)type;
        }

        public DeskInfo(int nsite, int pokernum)
        {
            _nsite = nsite;
            _pokernum = pokernum;
        }

        /// <summary>
        /// A null name is stored as is; the empty-string initialiser only covers the constructors
        /// that leave the name alone.
        /// </summary>
        public DeskInfo(int nsite, string name)
        {
            _nsite = nsite;
            _username = name;
        }

        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }
        public bool Acticve
        {
            get { return _acticve; }
            set { _acticve = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public int Pokernum
        {
            get { return _pokernum; }
            set { _pokernum = value; }
        }

        public int ChuaiType
        {
            get { return _chuaiType; }
            set { _chuaiType = value; }
        }

        public int NAnmitype
        {
            get { return _nAnmitype; }
            set { _nAnmitype = value; }
        }
    }

    public class TextInfo
    {
        private int _nsite;
        private string _textSpitename = string.Empty;
        public TextInfo(int site, string name)
        {
            _nsite = site;
            _textSpitename = name;
        }

        /// <summary>
        /// Label tables indexed by the chosen option: jiaofen by bid 0 to 3, where index 0 is the
        /// no-bid label and jiaofen[2] is the 2-point label; chuai and fanchuai by 0 or 1. They are
        /// public mutable statics shared by every caller.
        /// </summary>
        public static string[] jiaofen = new string[] { "不叫", "1-分", "2-分", "3-分" };
        public static string[] chuai = new string[] { "没事", "踹 (2)" };
        public static string[] fanchuai = new string[] { "没事", "反踹 (2)" };

        public static string buchu = "不出";
        public static string numberwone = "第 1 名";

        public string TextSpitename
        {
            get { return _textSpitename; }
            set { _textSpitename = value; }
        }

        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }
    }
    public class PokerInfo
    {
        private int _nsite;
        private string _data = string.Empty;
        private int _hvalue;
        public PokerInfo(int site, string str)
        {
            _nsite = site;
            _data = str;
        }

        public PokerInfo(int site, string str, int hvalue)
        {
            _nsite = site;
            _data = str;
            _hvalue = hvalue;
        }
        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }

        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public int Hvalue
        {
            get { return _hvalue; }
            set { _hvalue = value; }
        }
    }
    public class TimeInfo
    {
        private int _nsite;
        private float _duttime;
        private bool _isactive;
        /// <summary>
        /// The defaults give a duration of -1 and a hidden timer, so TimeInfo(site) alone describes
        /// a timer that is not shown.
        /// </summary>
        public TimeInfo(int site, float dut = -1, bool isshow = false)
        {
            _nsite = site;
            _duttime = dut;
            _isactive = isshow;
        }

        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }

        public float DutTime
        {
            get { return _duttime; }
            set { _duttime = value; }
        }

        public bool Isactive
        {
            get { return _isactive; }
            set { _isactive = value; }
        }
    }

    public class HeroInfo
    {
        private int _nsite;
        private int _targetsite;
        private bool _active;
        private string _instertingmsg = string.Empty;
        /// <summary>
        /// Three overloads, each setting the seat and exactly one of target seat, label text or
        /// active flag.
        /// </summary>
        public HeroInfo(int site, int targetsite)
        {
            _nsite = site;
            _targetsite = targetsite;
        }

        public HeroInfo(int site, string label)
        {
            _nsite = site;
            _instertingmsg = label;
        }

        public HeroInfo(int site, bool active)
        {
            _nsite = site;
            _active = active;
        }

        public string Instertingmsg
        {
            get { return _instertingmsg; }
            set { _instertingmsg = value; }
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public int Targetsite
        {
            get { return _targetsite; }
            set { _targetsite = value; }
        }
        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }
    }
    public class AnmitionInfo
    {
        private int _nsite;
        private int _ntype;
        public AnmitionInfo(int site, int type)
        {
            _nsite = site;
            _ntype = type;
        }

        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }

        public int Ntype
        {
            get { return _ntype; }
            set { _ntype = value; }
        }

    }

    public class SettlementInfo
    {
        private int _nsite;
        private string _score = string.Empty;
        /// <summary>
        /// The score is kept as a string, so any formatting or sign comes from the sender.
        /// </summary>
        public SettlementInfo(int site, string score)
        {
            _nsite = site;
            _score = score;
        }

        public int Nsite
        {
            get { return _nsite; }
            set { _nsite = value; }
        }

        public string Score
        {
            get { return _score; }
            set { _score = value; }
        }
    }
    
}
