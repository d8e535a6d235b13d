/*
 * Holds the client-side state of a mahjong table: seats, banker, gang counts, scores, settlement
 * and auto-play flags, and the current game-mode object. InitPosition and InitPositionTwo parse
 * the server's seating message for four-seat and two-seat tables. They set the banker and the
 * player's own seat, notify the desk mediator, and push per-seat data into the BankerProxy fetched
 * from the facade, so that proxy must already be registered. Several read-only properties work out
 * their value on each read from GameClient, TingPromptList or PlayerPrefs instead of from fields.
 * DealHuJCmd and DealSendCard build comma-separated card commands and send them as "card event"
 * notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using PeldaVio.GameHall;
using PeldaVio.HhMjClient;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall{
    public class MahjongGameProxy : Proxy
    {
        public const string NAME = "MahjongGameProxy";

        private int _curID;
        private PlayerSite _banker;
        private PlayerSite _mySite;
        private int _bankerCount;

        private List<string> _scores;
        private List<string> _gangScores;
        private Dictionary<string, string> _fans;
        private int _count;

        private bool _waiForOut = false;
        private bool _isRestitution = false;

        private List<int> _mGang;
        private List<int> _aGang;

        private bool _isWaiting = false;
        private bool _isStandUp = false;

        /// <summary>
        /// Created and then Reset in the constructor, so CurInfo is not null at start and reads
        /// IsInit false with win and lose at -2.
        /// </summary>
        private GameInfo _curInfo;

        private bool _isAutoState;

        /// <summary>
        /// Starts true, so no round counts as in progress until something sets it false.
        /// </summary>
        private bool _isGameFinish = true;
        private MahjongGameBase _curGame;

        private bool _settlementPlaying;
        private int _huFan;
        private bool _tingAutoPlay;
        private bool _isRestitutionRefresh;
        string _jCmd = string.Empty;
        private bool _isAutoPlay = false;

        private bool _emptyTableMessage;

        Transform _scene;

        public MahjongGameProxy():base(NAME)
        {
            _curInfo = new GameInfo(-2, -2,string.Empty);
            _curInfo.Reset();
        }

        public bool IsRestitutionRefresh {
            get 
            {
                return _isRestitutionRefresh;
            }
            set {
                _isRestitutionRefresh = value;
            }
        }

        public bool isAutoState {
            get 
            {
                return _isAutoState;
            }
            set 
            {
                _isAutoState = value;
            }
        }

        public bool TingAutoPlay 
        {
            get {
                return _tingAutoPlay;
            }
            set {
                _tingAutoPlay = value;
            }
        }

        /// <summary>
        /// Scores, GangScores and Fans create an empty collection on first read. If a caller
        /// assigns null through the setter, the next read recreates an empty one.
        /// </summary>
        public List<string> Scores
        {
            get
            {
                if (null == _scores)
                {
                    _scores = new List<string>();
                }
                return _scores;
            }
            set
            {
                _scores = value;
            }
        }

		public List<string> GangScores
		{
			get
			{
				if (null == _gangScores)
				{
					_gangScores = new List<string>();
				}
				return _gangScores;
			}
			set
			{
				_gangScores = value;
			}
		}

        public Dictionary<string, string> Fans
        {
            get
            {
                if (null == _fans)
                {
                    _fans = new Dictionary<string, string>();
                }
                return _fans;
            }
            set
            {
                _fans = value;
            }
        }

        public GameInfo CurInfo {
            get {
                return _curInfo;
            }
            set {
                _curInfo = value;
            }
        }

        public PlayerSite BankerPositiion
        {
            get
            {
                return _banker;
            }
        }

        public PlayerSite MySite
        {
            get
            {
                return _mySite;
            }
        }

        public int BankerCount
        {
            get
            {
                return _bankerCount;
            }
        }

        /// <summary>
        /// Stores the keys in PlayerPrefs under a fixed prefix plus the game id, and saves at once
        /// so they persist even if the app exits without saving.
        /// </summary>
        public void SaveGameKeys(string Gameid, string gkeys)
        {
            PlayerPrefs.SetString("MELVOVEX_GKEY_" + Gameid, gkeys);
            PlayerPrefs.Save();
        }

        public int ID
        {
            get
            {
                return _curID;
            }
            set
            {
                _curID = value;
            }
        }

        /// <summary>
        /// After the first character is dropped, the fields are: time, banker seat, banker count,
        /// own direction, three other directions, then sixteen per-seat values from field 7 onward.
        /// The banker value is cast straight to PlayerSite. At least 23 fields are needed, or
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        public void InitPosition(string msg)
        {
            _isWaiting = false;
            // Sends false as the notification body before any parsing.
            SendNotification("GameMenuMediatorshow waiting", false);
            _count = 83;
            string[] strs = msg.Substring(1).Split(new char[] { ',' });
            int time = System.Convert.ToInt32(strs[0]); 
            int banker = System.Convert.ToInt32(strs[1]);
            int bankerCount = System.Convert.ToInt32(strs[2]);

            _banker = (PlayerSite)banker;
            _bankerCount = bankerCount;

            string mDirection = strs[3];

            string dir1 = strs[4];
            string dir2 = strs[5];
            string dir3 = strs[6];

            // Checks all four position names and the last match wins. If none matches, _mySite
            // keeps its previous value.
            for (int i = 0; i < 4; i++)
            {
                if (Constant.MJPOSITON[i].Equals(mDirection))
                {
                    _mySite = (PlayerSite)i;
                }
            }

            SendNotification("DeskMediatorupdate position");

            // BankerProxy must be registered under this name; otherwise bkp is null and the next
            // line throws NullReferenceException.
            BankerProxy bkp =  Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            bkp.Bankers.Clear();

            bkp.SelectState.Clear();
            // The select states reuse fields 7 to 10, which are also the MySite banker fields
            // below.
            bkp.AddSelectState(PlayerSite.MySite, strs[7]);
            bkp.AddSelectState(PlayerSite.Right, strs[8]);
            bkp.AddSelectState(PlayerSite.Opposite, strs[9]);
            bkp.AddSelectState(PlayerSite.Left, strs[10]);

            bkp.AddBanker(new BankerInfo(PlayerSite.MySite, strs[7], strs[8], strs[9], strs[10]));
            bkp.AddBanker(new BankerInfo(PlayerSite.Right, strs[11], strs[12], strs[13], strs[14]));
            bkp.AddBanker(new BankerInfo(PlayerSite.Opposite, strs[15], strs[16], strs[17], strs[18]));
            bkp.AddBanker(new BankerInfo(PlayerSite.Left, strs[19], strs[20], strs[21], strs[22]));
        }

        /// <summary>
        /// Two-seat form: after the first character it reads time, banker, banker count, own
        /// direction and a start field, then eight seat values from field 5. At least 13 fields are
        /// needed.
        /// </summary>
        public void InitPositionTwo(string msg)
        {
            _isWaiting = false;
            SendNotification("GameMenuMediatorshow waiting", false);
            _count = 99;
            string[] strs = msg.Substring(1).Split(new char[] { ',' });
            int time = System.Convert.ToInt32(strs[0]);
            // A server banker value of 0 gives PlayerSite value 0; any other value gives
            // PlayerSite value 2.
            int banker = System.Convert.ToInt32(strs[1]) == 0 ? 0 : 2;
            int bankerCount = System.Convert.ToInt32(strs[2]);

            _banker = (PlayerSite)banker;
            _bankerCount = bankerCount;

            string mDirection = strs[3];
            string startMsg = strs[4];

            for (int i = 0; i < 4; i++)
            {
                if (Constant.MJPOSITON[i].Equals(mDirection))
                {
                    _mySite = (PlayerSite)i;                    
                }
            }

            SendNotification("DeskMediatorupdate position");

            BankerProxy bkp = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            bkp.Bankers.Clear();

            bkp.SelectState.Clear();
            bkp.AddSelectState(PlayerSite.MySite, strs[5]);
            bkp.AddSelectState(PlayerSite.Opposite, strs[6]);
            bkp.AddBanker(new BankerInfo(PlayerSite.MySite, strs[5], strs[6], strs[7], strs[8]));
            bkp.AddBanker(new BankerInfo(PlayerSite.Opposite, strs[9], strs[10],strs[11],strs[12]));
        }


        /// <summary>
        /// Acts only when the first field is "0". It then parses the second field as an integer and
        /// sends it as the body of the hand-card timer notification; any other first value does
        /// nothing.
        /// </summary>
        public void Timer(string msg)
        {
            string[] strs = msg.Split(new char[] { ',' });
            if (strs[0].Equals("0"))
            {
                int time = System.Convert.ToInt32(strs[1]);
                SendNotification("HandCardMediatorstart timer", time);
            }
        }

        public void GameEnd()
        { 
        }

        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        /// <summary>
        /// Recomputed on every read from the local seat's g_end_action. A null seat or 0 gives
        /// false and 3 gives true; any other value returns whatever the previous read produced.
        /// </summary>
        public bool WaitForOut 
        {
            get 
            {
                PeldaVio.Comm.TableSite mySite = GameClient.getMyPlaySite();
                
                if (mySite == null || mySite.g_end_action == 0)
                {
                    _waiForOut = false;
                }
                else if (mySite.g_end_action == 3)
                {
                    _waiForOut = true;
                }
                return _waiForOut;
            }
        }

        public bool IsRestitution
        {
            get
            {
                return _isRestitution;
            }
            set
            {
                _isRestitution = value;
            }
        }

        /// <summary>
        /// When nothing has been set, defaults to four zeros, one per seat.
        /// </summary>
        public List<int> MingGang 
        {
            get 
            {
                if (_mGang == null)
                {
                    _mGang = new List<int> { 0, 0, 0, 0 };
                }
                return _mGang;
            }
            set 
            {
                _mGang = value;
            }
        }

        public List<int> AnGang 
        {

            get
            {
                if (_aGang == null)
                {
                    _aGang = new List<int> { 0, 0,0, 0 };
                }
                return _aGang;
            }
            set
            {
                _aGang = value;
            }
        }

        /// <summary>
        /// Each argument is two digit characters: the ming count, then the an count. Example: "12"
        /// gives ming 1 and an 2. Earlier values are cleared first, so the lists hold exactly
        /// four entries.
        /// </summary>
        public void SetGangCount(string str0, string str1,string str2,string str3)
        {
            string[] str = new string[4] { str0, str1, str2, str3 };

            if (_aGang == null)
            {
                _aGang = new List<int>();
            }
            if (_mGang == null)
            {
                _mGang = new List<int>();
            }
            _aGang.Clear();
            _mGang.Clear();

            // Subtracting 48 turns an ASCII digit into its value, e.g. '3' (51) becomes 3. A
            // non-digit gives some other integer without error, and a string shorter than two
            // characters throws IndexOutOfRangeException.
            for (int i = 0; i < 4; i++)
            {
                int m = str[i][0] - 48;
                int a = str[i][1] - 48;

                _mGang.Add(m);
                _aGang.Add(a);
            }
        }

        public bool IsWaiting 
        {
            get 
            {
                return _isWaiting;
            }
            set 
            {
                _isWaiting = value;
            }
        }

        /// <summary>
        /// Only the game id "hhmj" is handled, and only the Normal, ZLS and Friend room types
        /// create a game object. Any other id or type leaves CurGame as it was, which may be null.
        /// </summary>
        public void InitGame(string gameid, int gametype)
        {
            GameRoomType gType = (GameRoomType)gametype;
            if (gameid.Equals("hhmj"))
            {
                switch (gType)
                {
                    case GameRoomType.Normal:
                        _curGame = new FourPeopleGame();
                        break;

                    case GameRoomType.Speed:
                        break;

                    case GameRoomType.ZLS:
                        _curGame = new ZLSGame();
                        break;

                    case GameRoomType.INVITEGAME:
                        break;

                    case GameRoomType.Championship:
                        break;

                    case GameRoomType.Friend:
                        _curGame = new FriendsGame();
                        break;

                    case GameRoomType.Computer:
                        break;
                    case GameRoomType.Games:
                        break;
                }

            }
        }

        public MahjongGameBase CurGame
        {
            get
            {
                return _curGame;
            }
        }

        /// <summary>
        /// True only when the client's isreconn_game flag is 1. Any exception while reading it,
        /// such as a null client, is swallowed and gives false.
        /// </summary>
        public bool IsGameing 
        {
            get 
            {
                bool result = false;
                try
                {
                    if (ClientMessageEvent.g_client.isreconn_game == 1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                catch (System.Exception)
                {                    
                }
                return result;
            }
        }

        public Transform GameScene {
            set {
                _scene = value;
            }
            get {
                return _scene;
            }
        }

        public bool IsStandUp {
            get {
                return _isStandUp;
            }
            set {
                _isStandUp = value;
            }
        }

        public bool IsGameFinish
        {
            get
            {
                return _isGameFinish;
            }
            set {
                _isGameFinish = value;
            }
        }

        public bool SettlementPlaying
        {
            get
            {
                return _settlementPlaying;
            }
            set
            {
                _settlementPlaying = value;
            }
        }

        public int HuFan {
            get {
                return _huFan;
            }
            set {
                _huFan = value;
            }
        }

        /// <summary>
        /// Backed only by the PlayerPrefs key "autoplay": a stored 1 means true and any other
        /// stored value means false. On the first read with no key it writes 1 and returns true
        /// without calling Save, while the setter saves immediately.
        /// </summary>
        public bool LocalAutoPlay {
            get
            {
                bool result = false;
                if (PlayerPrefs.HasKey("autoplay"))
                {
                    int temp = PlayerPrefs.GetInt("autoplay");
                    result = temp == 1 ? true : false; 
                }
                else
                {
                    PlayerPrefs.SetInt("autoplay",1);
                    result = true;
                }
                return result;
            }
            set {
                int temp = value ? 1 : 0;
                PlayerPrefs.SetInt("autoplay",temp);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// True only when a hu prompt list exists, local auto-play is on, and IsSiHu is false,
        /// meaning at least one winning card is still left.
        /// </summary>
        public bool AutoPlayState {
            get {
                bool huList = PeldaVio.HhMjClient.TingPromptList.GetHuPromptList() != null;
                return huList && LocalAutoPlay && !IsSiHu;
            }
        }

        /// <summary>
        /// Sums leftcard_num over the hu prompt list; no list, or a total of zero, gives true.
        /// Example: items with 0 and 2 left total 2, so the result is false.
        /// </summary>
        public bool IsSiHu {
            get {
                bool result = true;
                List<HuCardItem> list = TingPromptList.GetHuPromptList();
                if (list != null)
                {
                    int count = 0;
                    foreach (HuCardItem item in list)
                    {
                        count = count + item.leftcard_num;
                    }
                    result = count == 0;
                }
                return result; 
            }
        }

        public bool IsRealTing {
            get {
                bool result = TingPromptList.GetHuPromptList() != null && !IsSiHu;
                return result;
            }
        }

        /// <summary>
        /// Same zero-total test as IsSiHu, but over every ting prompt's hucard_list. A null prompt
        /// list counts as zero and returns true.
        /// </summary>
        public bool IsSiTing {
            get {
                List<TingPrompt> promptList = TingPromptList.GetTingPromptList();
                int temCount = 0;
                if (promptList != null)
                {
                    for (int i = 0; i < promptList.Count; i++)
                    {
                        TingPrompt tPrompt = promptList[i];
                        for (int j = 0; j < tPrompt.hucard_list.Count; j++)
                        {
                            HuCardItem hItem = tPrompt.hucard_list[j];
                            temCount = temCount + hItem.leftcard_num;
                        }
                    }
                }
                return temCount == 0;
            }
        }

        public bool EmptyTableMessage {
            get 
            {
                return _emptyTableMessage;
            }
            set 
            {
                _emptyTableMessage = value;
            }
        }

        public string JCMD {
            get 
            {
                return _jCmd;
            }
            set 
            {
                _jCmd = value;
            }
        }

        /// <summary>
        /// Replaces field 9 of the stored JCMD with "0" and rejoins all fields with commas, so the
        /// field count stays the same. JCMD needs at least ten fields, or IndexOutOfRangeException
        /// is thrown.
        /// </summary>
        public void DealHuJCmd()
        {
            string[] strs = JCMD.Split(new char[] { ',' });
            strs[9] = "0";
            string temp = string.Empty;
            for (int i = 0; i < strs.Length; i++)
            {
                if (i == strs.Length - 1)
                {
                    temp = temp + strs[i];
                }
                else
                {
                    temp = temp + strs[i] + ",";
                }                                                    
            }
            SendNotification("card event",temp);
        }

        /// <summary>
        /// Builds a fixed thirteen-field command with the player's ActionIndex as the third field
        /// and zeros after the fourth, then sends it the same way as DealHuJCmd.
        /// </summary>
        public void DealSendCard()
        {
            PlayerProxy pp = Facade.RetrieveProxy("PlayerProxy") as PlayerProxy;
            string temp = "0,9,"+pp.ActionIndex+",1,0,0,0,0,0,0,0,0,0";
            SendNotification("card event",temp);
        }
    }
}
