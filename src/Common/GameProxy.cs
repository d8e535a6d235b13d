/*
 * Holds the game object for the game the player has chosen, plus shared flags about waiting,
 * result sharing and match sign-up. InitGame first records the game type and clears the previous
 * game. It then picks a concrete GameBase subclass from the category of the game id. Mahjong ids
 * go through InitMahjongGame, which reads the same integer as a room type instead. Game type 4
 * selects the championship variants for Ddz and Jzd, and it is also the value isChampionship
 * tests. Other code reads the chosen game through CurGame, and can also replace it there.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.Comm;
using UnityEngine;
using Common;
using GameHall;
using DdzBar;
using JzdBar;
using JinHuaBar;
using Showhand;

namespace Common
{
    public class GameProxy : Proxy
    {
        #region Basic Fields
        /// <summary>
        /// Hides the base NAME with new; this string is the key passed to the base Proxy
        /// constructor.
        /// </summary>
        public new const string NAME = "GameProxy";

        /// <summary>
        /// Null until InitGame reaches a case that builds a game, and reset to null at the start of
        /// each InitGame call.
        /// </summary>
        private GameBase _curGame;

        public GameProxy()
            : base(NAME)
        {
        }

        #endregion

        #region Customized Methods

        public void InitGame(string gameid, int gametype)
        {
            // The type is stored before the switch, so GameType and isChampionship reflect this
            // call even when no game object gets created.
            _gameType = gametype;
            // Clearing first stops a previous game from surviving when the id's category or room
            // type matches no creating case.
            _curGame = null;

            // The category of the id, not gametype, chooses the game family; an id outside the
            // listed categories leaves _curGame null.
            GameId_Type type = GlobalVar.GetGameIdType(gameid);
            switch (type)
            {
                case GameId_Type.GameId_Type_Mahjong:       //麻将
                    {
                        // For mahjong the gametype integer is reinterpreted as a GameRoomType, so
                        // the same number means a room kind here.
                        InitMahjongGame(gameid, gametype);
                        break;
                    }
                case GameId_Type.GameId_Type_TwoPeople: //1vs1
                    {
                        _curGame = new GameHall.TwoPeopleGame();
                        break;
                    }
                case GameId_Type.GameId_Type_JinHua:
                    {
                        _curGame = new JinHuaBar.JinHuaBarGameBase();
                        break;
                    }
                case GameId_Type.GameId_Type_Ddz:       //斗地主
                    {
                        // For example, a Ddz id with gametype 4 builds DdzChampionshipsGameBase,
                        // and any other gametype builds the ordinary bar game.
                        if (gametype == 4)
                        {
                            _curGame = new DdzBar.DdzChampionshipsGameBase();
                        }
                        else
                        {
                            _curGame = new DdzBar.DdzbarGamebase();
                        }
                        break;
                    }
                case GameId_Type.GameId_Type_Showhand:  //梭哈
                    {
                        _curGame = new Showhand.ShowhandGameBase();
                        break;
                    }
                case GameId_Type.GameId_Type_Jzd:       //掼蛋
                    {
                        // Same rule as Ddz: type 4 builds the championship variant, any other
                        // value builds the bar game.
                        if (gametype == 4)
                        {
                            _curGame = new JzdBar.JzdChampionShipsGameBase();
                        }
                        else
                        {
                            _curGame = new JzdBar.JzdBarGameBase();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Public, but it neither stores gametype nor clears _curGame; only InitGame does those, so
        /// a direct call keeps any existing game when no case matches.
        /// </summary>
        public void InitMahjongGame(string gameid, int gametype)
        {
            // An integer that is not a defined GameRoomType matches no case and leaves _curGame
            // unchanged.
            GameRoomType roomType = (GameRoomType)gametype;
            switch (roomType)
            {
                case GameRoomType.Normal:       //正常四人游戏
                    {
                        _curGame = new GameHall.FourPeopleGame();
                        break;
                    }
                case GameRoomType.Speed:    //极速
                    {
                        // Speed, Computer and Games create nothing, so when InitGame routes here
                        // CurGame stays null for these room types.
                        break;
                    }
                case GameRoomType.ZLS:      //邵阳同城
                    {
                        _curGame = new ZLSGame();
                        break;
                    }
                case GameRoomType.INVITEGAME:
                    {
                        _curGame = new InviteFriendsGame();
                        break;
                    }
                case GameRoomType.Championship:
                    {
                        _curGame = new MahjongChampionshipGame();
                        break;
                    }
                case GameRoomType.Friend:       //好友房
                    {
                        _curGame = new FriendsGame();
                        break;
                    }
                case GameRoomType.Computer:     //机器人
                    {
                        break;
                    }
                case GameRoomType.Games:     //比赛
                    {
                        break;
                    }
            }
        }
        #endregion

        #region Properties

        public GameBase CurGame
        {
            get { return _curGame; }
            // Replacing the game here leaves _gameType, and so isChampionship, unchanged.
            set { _curGame = value; }
        }
        private bool _isWaiting = false;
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

        private bool _waitingState = false;
        public bool waitingState
        {
            get
            {
                return _waitingState;
            }
            set
            {
                _waitingState = value;
            }
        }

        private int _gameType = 0;
        /// <summary>
        /// Read-only; it changes only through InitGame.
        /// </summary>
        public int GameType { get { return _gameType; } }

        public bool isChampionship
        {
            get
            {
                // True only for type 4, the value that also selects the Ddz and Jzd championship
                // games.
                if (_gameType == 4)
                    return true;
                return false;
            }
        }

        #endregion

        private bool _siShareProc = false;
        /// <summary>
        /// 结算分享发送
        /// </summary>
        public bool IsShareProc
        {
            get
            {
                return _siShareProc;
            }
            set
            {
                _siShareProc = value;
            }
        }

        /// <summary>
        /// 比赛报名状态
        /// </summary>
        private bool _isMatchSignUp;
        public bool IsMatchSignUp
        {
            get
            {
                return _isMatchSignUp;
            }
            set
            {
                _isMatchSignUp = value;
            }
        }

        private bool _needShowSignUp = false;
        public bool NeedShowSignUp
        {
            get
            {
                return _needShowSignUp;
            }
            set
            {
                _needShowSignUp = value;
            }
        }

        /// <summary>
        /// Starts at -1 until a caller assigns a match id.
        /// </summary>
        private int _matchID = -1;
        public int MatchID
        {
            get
            {
                return _matchID;
            }
            set
            {
                _matchID = value;
            }
        }
    }
}
