/*
 * Holds the outcome of one round: the winning and losing seat numbers, the current card, a card
 * list, and a flag telling whether the constructor filled it in.
 */
using PeldaVio.GameHall;

namespace GameHall
{
    public class GameInfo
    {
        private GameType _gType;
        private bool _isInit = false;
        private string _name = string.Empty;
        /// <summary>
        /// -2 is the win/lose value used when no result is set, and Reset restores it.
        /// </summary>
        private int _win = -2;
        private int _lose = -2;
        private string _curCard = string.Empty;
        private string _cards = string.Empty;

        /// <summary>
        /// Sets IsInit, so an instance built here reads as initialised until Reset is called.
        /// </summary>
        public GameInfo(int win, int lose,string card)
        {
            _win = win;
            _lose = lose;
            _curCard = card;
            _isInit = true;
        }

        /// <summary>
        /// Clears only the init flag and the win/lose seats. CurCard, Cards and GType keep their
        /// values.
        /// </summary>
        public void Reset()
        {
            _isInit = false;
            _win =  -2;
            _lose = -2;
            string _ls = string.Empty;
            string _ls2 = string.Empty;
        }

        public GameType GType
        {
            get
            {
                return _gType;
            }
            set
            {
                _gType = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public int WinSite 
        {
            get 
            {
                return _win;
            }
        }

        public int LoseSite 
        {
            get 
            {
                return _lose;
            }
        }

        public string Cards {
            get 
            {
                return _cards;
            }
            set
            {
                _cards = value;
            }
        }

        public string CurCard
        {
            get 
            {
                return _curCard;
            }
        }

        public bool IsInit 
        {
            get 
            {
                return _isInit;
            }
        }
    }

}
