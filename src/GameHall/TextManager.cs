// Text by id (written anew from its callers, not the original). It serves the text table that the build
// ships ("id,text" lines, table ConfigManager.ConfigLib.text_lib), if any; an id without text reads as the id.
using System;
using System.Collections.Generic;
using PeldaVio.Comm;

namespace GameHall
{
    public class TextManager
    {
        private static TextManager _instance;
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static TextManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TextManager();
                }
                return _instance;
            }
        }

        public void Load(List<string> lines)
        {
            _texts.Clear();
            foreach (string line in lines)
            {
                int comma = line.IndexOf(',');
                if (comma > 0)
                {
                    _texts[line.Substring(0, comma).Trim()] = line.Substring(comma + 1);
                }
            }
        }

        public string GetByID(string id)
        {
            string text;
            if (id != null && _texts.TryGetValue(id, out text))
            {
                return text;
            }
            return id ?? string.Empty;
        }

        /// <summary>
        /// The text with {0}, {1}... replaced by args.
        /// </summary>
        public string GetByID(string id, params object[] args)
        {
            string text = GetByID(id);
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        /// <summary>
        /// Name of the current game, from the hall's game list.
        /// </summary>
        public string GameTypeString
        {
            get
            {
                GameItemData data;
                if (RoomProxy.gameroomList.TryGetValue(GlobalVar.GetGameIdType(GlobalVar.GAME_ID).ToString(), out data))
                {
                    return data.game_name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Display width: a character outside Latin-1 counts twice.
        /// </summary>
        public int GetStringLength(string str)
        {
            int len = 0;
            if (str == null)
            {
                return len;
            }
            foreach (char c in str)
            {
                len += c > 255 ? 2 : 1;
            }
            return len;
        }

        /// <summary>
        /// An 18-character identity card number: 17 digits and a check character that matches them.
        /// </summary>
        public bool CheckCardStr(string cardid)
        {
            if (cardid == null || cardid.Length != 18)
            {
                return false;
            }
            int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                if (!char.IsDigit(cardid[i]))
                {
                    return false;
                }
                sum += (cardid[i] - '0') * weights[i];
            }
            DateTime birth;
            if (!DateTime.TryParseExact(cardid.Substring(6, 8), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out birth))
            {
                return false;
            }
            return char.ToUpper(cardid[17]) == "10X98765432"[sum % 11];
        }
    }
}
