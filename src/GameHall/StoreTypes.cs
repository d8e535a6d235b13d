/*
 * Plain value holders for the store's lists: prepaid-card channels, delayed orders, three-tier pay
 * codes, top-up packages and payment methods. There is also one PureMVC command that shows or
 * hides the store's input mask and loading indicator. The holders do no work of their own: each
 * takes all its values in one constructor and hands them back through properties, some of which
 * can be set later. The command runs when a notification carrying a StoreLoadingUi body reaches
 * it. The body's flag chooses between locking the mask and showing the indicator, or unlocking and
 * hiding both under the same name.
 */
using PureMVC.Interfaces;
using PeldaVio.Comm;
using PureMVC.Patterns;
using PeldaVio.GameHall;
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// One prepaid-card channel entry. Only Id and Disname can change after construction.
    /// </summary>
    class CzCardType
    {
        int id;
        /// <summary>
        /// The only constructor always assigns this, so the empty initializer never survives
        /// construction and a null argument is stored as null. The same holds for spName.
        /// </summary>
        string chanelname = string.Empty;
        int iopen;
        string spName = string.Empty;
        int cz_type_id;
        string _disname;

        /// <summary>
        /// chanelname, spName and disname are all strings, so swapped arguments still compile. Note
        /// that disname comes before cz_type_id.
        /// </summary>
        public CzCardType(int id, string chanelname, int iopen, string spName, string disname, int cz_type_id)
        {
            this.id = id;
            this.chanelname = chanelname;
            this.iopen = iopen;
            this.spName = spName;
            this.cz_type_id = cz_type_id;
            this._disname = disname;
        }

        /// <summary>
        /// Read-only like SpName, Iopen and Chanelname, so these four keep the constructor's values
        /// for the object's whole lifetime.
        /// </summary>
        public int Cz_type_id
        {
            get
            {
                return cz_type_id;
            }
        }

        public string SpName
        {
            get
            {
                return spName;
            }
        }

        public int Iopen
        {
            get
            {
                return iopen;
            }
        }

        public string Chanelname
        {
            get
            {
                return chanelname;
            }
        }

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public string Disname
        {
            get
            {
                return _disname;
            }

            set
            {
                _disname = value;
            }
        }
    }

    /// <summary>
    /// Plain holder for a delayed order. Strings start empty, not null, unless the constructor is
    /// given null.
    /// </summary>
    public class CzDelayOrder
    {
        int _czid;
        string _userid = string.Empty, _channel = string.Empty, _order = string.Empty;
        /// <summary>
        /// Arguments map in order to Czid, Userid, Channel and Order. Each string initializer above
        /// is always overwritten here.
        /// </summary>
        public CzDelayOrder(int cid, string uid, string channel, string order)
        {
            this._czid = cid;
            this._userid = uid;
            this._channel = channel;
            this._order = order;
        }

        public int Czid
        {
            get
            {
                return _czid;
            }

            set
            {
                _czid = value;
            }
        }

        public string Userid
        {
            get
            {
                return _userid;
            }

            set
            {
                _userid = value;
            }
        }

        public string Channel
        {
            get
            {
                return _channel;
            }

            set
            {
                _channel = value;
            }
        }

        public string Order
        {
            get
            {
                return _order;
            }

            set
            {
                _order = value;
            }
        }
    }

    /// <summary>
    /// Three price tiers, each paired by position with a pay code: PriceOne with PayCodeOne,
    /// PriceSecond with PayCodeSecond, PriceThd with PayCodeThd.
    /// </summary>
    public class CzPayCode
    {
        int _id;
        string _info = string.Empty;
        int _priceOne;
        int _priceSecond;
        int _priceThd;
        string _payCodeOne = string.Empty;
        string _payCodeSecond = string.Empty;
        string _payCodeThd = string.Empty;

        /// <summary>
        /// All three prices come first, then all three codes in the same tier order.
        /// </summary>
        public CzPayCode(int id, string info, int priceOne, int priceTwo, int pricethd, string pcdone, string pcdtwo, string pcdthd)
        {
            this._id = id;
            this._info = info;
            this._priceOne = priceOne;
            this._priceSecond = priceTwo;
            this._priceThd = pricethd;
            this._payCodeOne = pcdone;
            this._payCodeSecond = pcdtwo;
            this._payCodeThd = pcdthd;
        }

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public string Info
        {
            get
            {
                return _info;
            }

            set
            {
                _info = value;
            }
        }

        /// <summary>
        /// Every price and every code has its own setter, so the pairing by tier holds only while
        /// callers change a tier's price and code together.
        /// </summary>
        public int PriceOne
        {
            get
            {
                return _priceOne;
            }

            set
            {
                _priceOne = value;
            }
        }

        public int PriceSecond
        {
            get
            {
                return _priceSecond;
            }

            set
            {
                _priceSecond = value;
            }
        }

        public int PriceThd
        {
            get
            {
                return _priceThd;
            }

            set
            {
                _priceThd = value;
            }
        }

        public string PayCodeOne
        {
            get
            {
                return _payCodeOne;
            }

            set
            {
                _payCodeOne = value;
            }
        }

        public string PayCodeSecond
        {
            get
            {
                return _payCodeSecond;
            }

            set
            {
                _payCodeSecond = value;
            }
        }

        public string PayCodeThd
        {
            get
            {
                return _payCodeThd;
            }

            set
            {
                _payCodeThd = value;
            }
        }
    }

    /// <summary>
    /// One top-up package as listed by the store.
    /// </summary>
    class Item
    {
        int _netczId;
        int _netczRecommend_index;
        int _netPrice;
        int _netCount;
        int _netGive;
        /// <summary>
        /// The only string field of Item. It is filled from the econ_money argument exactly as
        /// given, null included.
        /// </summary>
        string _netPreferential_info = string.Empty;
        /// <summary>
        /// Parameter names differ from the properties: pay_value goes to NetPrice, get_money to
        /// NetCount, send_money to NetGive, and econ_money to NetPreferential_info. recommend_index
        /// is second here though it is assigned last.
        /// </summary>
        public Item(int id, int recommend_index, int pay_value, int get_money,
            int send_money, string econ_money)
        {
            // Traced: new Item(7, 2, 600, 6000, 500, "") gives NetczId 7, NetczRecommend_index 2,
            // NetPrice 600, NetCount 6000, NetGive 500 and an empty NetPreferential_info.
            _netczId = id;
            _netPrice = pay_value;
            _netCount = get_money;
            _netGive = send_money;
            _netPreferential_info = econ_money;
            _netczRecommend_index = recommend_index;
        }

        public int NetczId
        {
            get
            {
                return _netczId;
            }

            set
            {
                _netczId = value;
            }
        }

        public int NetczRecommend_index
        {
            get
            {
                return _netczRecommend_index;
            }

            set
            {
                _netczRecommend_index = value;
            }
        }

        public int NetPrice
        {
            get
            {
                return _netPrice;
            }

            set
            {
                _netPrice = value;
            }
        }

        public int NetCount
        {
            get
            {
                return _netCount;
            }

            set
            {
                _netCount = value;
            }
        }

        public int NetGive
        {
            get
            {
                return _netGive;
            }

            set
            {
                _netGive = value;
            }
        }

        public string NetPreferential_info
        {
            get
            {
                return _netPreferential_info;
            }

            set
            {
                _netPreferential_info = value;
            }
        }
    }

    /// <summary>
    /// A payment method entry. Only Id can change after construction.
    /// </summary>
    class ItemPayType
    {
        /// <summary>
        /// These fields have no initializers, so each holds exactly what the constructor was given,
        /// null strings included.
        /// </summary>
        int id;
        string disAblename;
        int open;
        string type_lablename;
        string spName;
        string payChanel;
        /// <summary>
        /// Inside the constructor the parameter Open hides the property Open. The assignment to
        /// open therefore reads the argument, not the property, which would still return 0 at that
        /// point.
        /// </summary>
        public ItemPayType(int id, string disAblename, int Open, string type_lablename, string spName, string payChanel)
        {
            this.id = id;
            this.disAblename = disAblename;
            this.open = Open;
            this.type_lablename = type_lablename;
            this.spName = spName;
            this.payChanel = payChanel;
        }

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public string DisAblename
        {
            get
            {
                return disAblename;
            }
        }

        public int Open
        {
            get
            {
                return open;
            }
        }

        public string Type_lablename
        {
            get
            {
                return type_lablename;
            }
        }

        public string SpName
        {
            get
            {
                return spName;
            }
        }

        public string PayChanel
        {
            get
            {
                return payChanel;
            }
        }
    }

    /// <summary>
    /// Shows or hides the store's input mask and loading indicator from a StoreLoadingUi body; any
    /// other body is ignored.
    /// </summary>
    public class SetOpenSdkLodingCmd : SimpleCommand
    {
        public SetOpenSdkLodingCmd()
        {
        }

        public override void Execute(INotification notification)
        {
            // The as cast yields null instead of throwing for a body of another type or a null
            // Body. Execute then returns without touching the mask or the indicator.
            StoreLoadingUi loading = notification.Body as StoreLoadingUi;
            if (loading != null)
            {
                SetOpenSdkLoadingOrNot(loading);
            }
        }

        /// <summary>
        /// Show and hide must use the same LockName, because UnLock and Hide are keyed by that
        /// name. Depth only matters when showing.
        /// </summary>
        private void SetOpenSdkLoadingOrNot(StoreLoadingUi storeLoadingUi)
        {
            // The flag is read only when the command runs. Each run is a single lock-and-show or
            // unlock-and-hide, and this command keeps no count of its own.
            if (storeLoadingUi.IsShowloading)
            {
                UIMask.Instance.Lock(storeLoadingUi.LockName, storeLoadingUi.Depth);
                UILoading.Instance.Show(storeLoadingUi.LockName);
            }
            else
            {
                // Undoes the two show steps in reverse order, passing only LockName, which is the
                // only thing these calls need to match.
                UIMask.Instance.UnLock(storeLoadingUi.LockName);
                UILoading.Instance.Hide(storeLoadingUi.LockName);
            }
        }
    }

    /// <summary>
    /// Notification body for SetOpenSdkLodingCmd.
    /// </summary>
    public class StoreLoadingUi
    {
        bool _isShowloading;
        /// <summary>
        /// depth defaults to 30 when omitted. A hide body needs only the flag and the name.
        /// Example: new StoreLoadingUi(true, "store") locks "store" at depth 30, and new
        /// StoreLoadingUi(false, "store") unlocks it and hides its indicator.
        /// </summary>
        public StoreLoadingUi(bool isshow, string name, int depth = 30)
        {
            this._isShowloading = isshow;
            this._lockName = name;
            this._depth = depth;
        }

        /// <summary>
        /// All three properties are settable, so one body object can be changed and sent again. The
        /// command sees whatever values it holds when the command runs.
        /// </summary>
        public bool IsShowloading
        {
            get
            {
                return _isShowloading;
            }

            set
            {
                _isShowloading = value;
            }
        }

        public string LockName
        {
            get
            {
                return _lockName;
            }

            set
            {
                _lockName = value;
            }
        }

        public int Depth
        {
            get
            {
                return _depth;
            }

            set
            {
                _depth = value;
            }
        }

        /// <summary>
        /// Declared after the properties, which has no effect. The constructor always overwrites
        /// the empty default of _lockName, so a null name stays null.
        /// </summary>
        int _depth;
        string _lockName = string.Empty;
    }
}
