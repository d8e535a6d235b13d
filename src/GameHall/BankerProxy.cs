/*
 * Keeps per-seat banker data for the table and turns comma-separated server messages into it.
 * InitBanker and InitBankerTwo rebuild two site-keyed dictionaries, Bankers and BankerInfos, from
 * the same fields for a four-seat or two-seat table, then tell the desk info mediator to refresh.
 * MahjongGameProxy also clears and refills Bankers and SelectState directly through the public
 * members. UpdateMsg records the current wait state, wait time and setting, and GetString later
 * formats one seat's Bankers entry as display text. Every write goes through an Add method, which
 * replaces any earlier entry for the same site.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PeldaVio.HhMjClient;
using PeldaVio.GameHall;

namespace GameHall
{
    public class BankerProxy : Proxy
    {
        public const string NAME = "BankerProxy";

        /// <summary>
        /// Read by GetString. Filled by InitBanker and InitBankerTwo, and by MahjongGameProxy's
        /// position setup.
        /// </summary>
        private Dictionary<PlayerSite, BankerInfo> _bankers;
        private Dictionary<PlayerSite, string> selectState;
        /// <summary>
        /// Gets the same entries InitBanker writes to _bankers, but the position setup in
        /// MahjongGameProxy does not touch it, so the two can differ after a position message.
        /// </summary>
        private Dictionary<PlayerSite, BankerInfo> _bankerInfos;

        public int _curWaitTime;

        private List<int> _curSelect = null;
        public List<string> _laMsg;
        public List<string> _laState;

        public string _curWaitState = string.Empty;
        public string _curSet = string.Empty;

        public BankerProxy() : base(NAME)
        {
            _bankers = new Dictionary<PlayerSite, BankerInfo>();
            _bankerInfos = new Dictionary<PlayerSite, BankerInfo>();
            selectState = new Dictionary<PlayerSite, string>();
            _curSelect = new List<int>();
            _laMsg = new List<string>();
            _laState = new List<string>();
        }

        public Dictionary<PlayerSite, BankerInfo> BankerInfos
        {
            get
            {
                return _bankerInfos;
            }
        }

        public Dictionary<PlayerSite, BankerInfo> Bankers
        {
            get
            {
                return _bankers;
            }
        }

        public Dictionary<PlayerSite, string> SelectState
        {
            get
            {
                return selectState;
            }
        }

        /// <summary>
        /// Upsert keyed by seat: a second call for the same site overwrites the value instead of
        /// throwing as Dictionary.Add would.
        /// </summary>
        public void AddSelectState(PlayerSite playerSite, string val)
        {
            if (selectState.ContainsKey(playerSite))
            {
                selectState[playerSite] = val;
            }
            else
            {
                selectState.Add(playerSite, val);
            }
        }

        /// <summary>
        /// Same upsert rule as AddSelectState, keyed by the info's _site.
        /// </summary>
        public void AddBankerInfo(BankerInfo info)
        {
            if (_bankerInfos.ContainsKey(info._site))
            {
                _bankerInfos[info._site] = info;
            }
            else
            {
                _bankerInfos.Add(info._site, info);
            }
        }

        /// <summary>
        /// Same upsert rule as AddSelectState, keyed by the info's _site; GetString reads what is
        /// stored here.
        /// </summary>
        public void AddBanker(BankerInfo info)
        {
            if (_bankers.ContainsKey(info._site))
            {
                _bankers[info._site] = info;
            }
            else
            {
                _bankers.Add(info._site, info);
            }
        }

        /// <summary>
        /// Expects "state,time,set". When state is not -1 and set is 2, it also needs six more
        /// fields: three for _laMsg, then three for _laState. Example: "0,15,2,a,b,c,x,y,z" fills
        /// both lists, and because state is 0 it also hides desk player info and shows the
        /// banker-setting view. Too few fields throws IndexOutOfRangeException, and a non-numeric
        /// time throws FormatException.
        /// </summary>
        public void UpdateMsg(string msg)
        {
            string[] strs = msg.Split(new char[] { ',' });
            _curWaitState = strs[0];
            _curWaitTime = System.Convert.ToInt32(strs[1]);
            _curSet = strs[2];

            if (!strs[0].Equals("-1") && _curSet.Equals("2"))
            {
                // Both lists are cleared first, so each holds exactly three entries after this
                // branch.
                _laMsg.Clear();
                _laMsg.Add(strs[3]);
                _laMsg.Add(strs[4]);
                _laMsg.Add(strs[5]);

                _laState.Clear();
                _laState.Add(strs[6]);
                _laState.Add(strs[7]);
                _laState.Add(strs[8]);
            }

            if (strs[0].Equals("0"))
            {
                SendNotification("DeskPlayerInfoMediatorhide info");
                SendNotification("SetBankerMediatorshow");
            }
        }

        public List<int> CurSelect
        {
            get
            {
                return _curSelect;
            }

            set
            {
                _curSelect = value;
            }
        }

        public void InitBanker(string msg)
        {
            // The first character is dropped before splitting. The remaining 16 fields are four
            // per seat, in the order MySite, Right, Opposite, Left.
            msg = msg.Substring(1);
            string[] strs = msg.Split(new char[] { ',' });

            _bankers.Clear();
            AddBanker(new BankerInfo(PlayerSite.MySite, strs[0], strs[1], strs[2], strs[3]));
            AddBanker(new BankerInfo(PlayerSite.Right, strs[4],strs[5],strs[6],strs[7]));
            AddBanker(new BankerInfo(PlayerSite.Opposite, strs[8],strs[9],strs[10],strs[11]));
            AddBanker(new BankerInfo(PlayerSite.Left, strs[12],strs[13],strs[14],strs[15]));

            // BankerInfos gets fresh BankerInfo objects built from the same fields, not the ones
            // stored in _bankers.
            BankerInfos.Clear();
            AddBankerInfo(new BankerInfo(PlayerSite.MySite, strs[0], strs[1], strs[2], strs[3]));
            AddBankerInfo(new BankerInfo(PlayerSite.Right, strs[4], strs[5], strs[6], strs[7]));
            AddBankerInfo(new BankerInfo(PlayerSite.Opposite, strs[8], strs[9], strs[10], strs[11]));
            AddBankerInfo(new BankerInfo(PlayerSite.Left, strs[12], strs[13], strs[14], strs[15]));

            SendNotification("DeskPlayerInfoMediatorupdate banker info");
        }

        public void InitBankerTwo(string msg)
        {
            // Two-seat form: after the leading character come eight fields, four for MySite and
            // four for Opposite. The Clear calls remove any Right and Left entries.
            msg = msg.Substring(1);
            string[] strs = msg.Split(new char[] { ',' });

            _bankers.Clear();
            AddBanker(new BankerInfo(PlayerSite.MySite, strs[0], strs[1], strs[2], strs[3]));
            AddBanker(new BankerInfo(PlayerSite.Opposite, strs[4], strs[5], strs[6], strs[7]));

            BankerInfos.Clear();
            AddBankerInfo(new BankerInfo(PlayerSite.MySite, strs[0], strs[1], strs[2], strs[3]));
            AddBankerInfo(new BankerInfo(PlayerSite.Opposite, strs[4], strs[5], strs[6], strs[7]));            

            SendNotification("DeskPlayerInfoMediatorupdate banker info");

        }

        /// <summary>
        /// Builds one seat's label from _bankers and leaves out any value equal to "0". Each part
        /// starts with four spaces and wraps the value in [9f8345] and [-]. Non-bankers show Pao,
        /// Ti, La; the banker shows Zuo, Pao, Ti. Example: a non-banker with Pao "2", Ti "0", La
        /// "1" gives the Pao part followed by the La part. A site with no entry throws
        /// KeyNotFoundException.
        /// </summary>
        public string GetString(PlayerSite site,bool isBanker)
        {
            string result = string.Empty;

            if (!isBanker)
            {
                if (!_bankers[site].Pao.Equals("0"))
                {
                    result = "    跑：[9f8345]" + _bankers[site].Pao + "[-]";
                }

                if (!_bankers[site].Ti.Equals("0"))
                {
                    result = result + "    提：[9f8345]" + _bankers[site].Ti + "[-]";
                }

                if (!_bankers[site].La.Equals("0"))
                {
                    result = result + "    拉：[9f8345]" + _bankers[site].La + "[-]";
                }
            }
            else
            {
                if (!_bankers[site].Zuo.Equals("0"))
                {
                    result = "    座：[9f8345]" + _bankers[site].Zuo + "[-]";
                }

                if (!_bankers[site].Pao.Equals("0"))
                {
                    result = result + "    跑：[9f8345]" + _bankers[site].Pao + "[-]";
                }

                if (!_bankers[site].Ti.Equals("0"))
                {
                    result = result + "    提：[9f8345]" + _bankers[site].Ti + "[-]";
                }
            }
            return result;
        }
    }
}
