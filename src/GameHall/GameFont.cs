// Loading (written anew from its callers, not the original): the font that labels and the console use.
using UnityEngine;

namespace GameHall
{
    public class GameFont
    {
        private static GameFont _instance;
        private Font _font;

        public static GameFont Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameFont();
                }
                return _instance;
            }
        }

        public Font font
        {
            get { return _font; }
        }

        public void Load()
        {
            if (_font == null)
            {
                _font = Resources.Load<Font>("Font/GameFont");
            }
        }
    }
}
