/*
 * A mutable record for one pending recharge order, which StoreProxy keeps in its dPayOrder table.
 * Each payment path fills only the id field it needs, and the other fields keep their defaults.
 * PriceOrder is set on the Alipay and card paths, UpmpOrder on the CzGetUpmpOrderInfo path, and
 * WxPayOrder on the WeChat paths.
 */
using UnityEngine;

namespace GameHall
{
    /// 商城中的订单数据结构.
    public class StoreOrder
    {
        int _payid;

        int _ActionType;

        string _wxPayOrder;

        /// <summary>
        /// Every string field except _wxPayOrder starts as an empty string. _wxPayOrder has no
        /// initializer and starts as null; the string.IsNullOrEmpty check in GetWxPayResult covers
        /// both states.
        /// </summary>
        string _gameid = string.Empty, _sMac = string.Empty, _sdeviceId = string.Empty, _priceOrder = string.Empty;

        string _czCardNum = string.Empty, _czCardpwd = string.Empty, _upmptn = string.Empty, _upmpOrder = string.Empty;

        /// <summary>
        /// Used for card orders. It takes the pay id, action type, game id, sMac, sdeviceId, card
        /// number, card password and price order; Upmptn, UpmpOrder and WxPayOrder keep their
        /// defaults.
        /// </summary>
        public StoreOrder(int payid, int ActionType, string gameid, string sMac, string sdeviceId, string cardnum, string cardpwd, string priceOrder)
        {
            this._payid = payid;
            this._ActionType = ActionType;
            this._gameid = gameid;
            this._sMac = sMac;
            this._sdeviceId = sdeviceId;
            this._priceOrder = priceOrder;
            this._czCardNum = cardnum;
            this._czCardpwd = cardpwd;
        }

        /// <summary>
        /// Fills only the pay id, action type, game id and price order; sMac, sdeviceId and the
        /// card fields stay empty.
        /// </summary>
        public StoreOrder(int payid, int ActionType, string gameid, string priceOrder)
        {
            this._payid = payid;
            this._ActionType = ActionType;
            this._gameid = gameid;
            this._priceOrder = priceOrder;
        }

        /// <summary>
        /// The payment paths in StoreProxy use this form and then set a single order field.
        /// </summary>
        public StoreOrder()
        {

        }

        public int Payid
        {
            get
            {
                return _payid;
            }

            set
            {
                _payid = value;
            }
        }

        public int ActionType
        {
            get
            {
                return _ActionType;
            }

            set
            {
                _ActionType = value;
            }
        }

        public string Gameid
        {
            get
            {
                return _gameid;
            }

            set
            {
                _gameid = value;
            }
        }

        public string SMac
        {
            get
            {
                return _sMac;
            }

            set
            {
                _sMac = value;
            }
        }

        public string SdeviceId
        {
            get
            {
                return _sdeviceId;
            }

            set
            {
                _sdeviceId = value;
            }
        }

        public string PriceOrder
        {
            get
            {
                return _priceOrder;
            }

            set
            {
                _priceOrder = value;
            }
        }

        public string CzCardNum
        {
            get
            {
                return _czCardNum;
            }

            set
            {
                _czCardNum = value;
            }
        }

        public string CzCardpwd
        {
            get
            {
                return _czCardpwd;
            }

            set
            {
                _czCardpwd = value;
            }
        }

        public string Upmptn
        {
            get
            {
                return _upmptn;
            }

            set
            {
                _upmptn = value;
            }
        }

        public string UpmpOrder
        {
            get
            {
                return _upmpOrder;
            }

            set
            {
                _upmpOrder = value;
            }
        }

        public string WxPayOrder
        {
            get
            {
                return _wxPayOrder;
            }

            set
            {
                _wxPayOrder = value;
            }
        }
    }
}
