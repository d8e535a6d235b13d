/*
 * Declares plain data holders for the hall's shop: goods listings and details, delivery addresses,
 * exchange requests, orders, shipping records and supermarket items. Every field is a public
 * string with no parsing or checks, so numbers, flags and times are held as text and must be
 * converted by the code that reads them.
 */
using UnityEngine;
namespace GameHall
{
    /// <summary>  
    /// 单个商品信息 
    /// </summary>  
    public class Goods
    {
        /// <summary>
        /// The image folder is read from Entry.getIconPath once, when the object is created, so a
        /// later change to that path does not reach existing objects.
        /// </summary>
        public string url = Entry.getIconPath + "/jpImg/";
        public string PrizeID;
        public string PrizeName;
        public string PrizeValue;
        public string PrizeType;
        public string PrizeIcon;//图片版本
        public string SalesValue;
        public string SalesTimer;
        public string Frequency;
    }
    /// <summary>  
    ///商品详情 
    /// </summary>  
    public class Detail
    {
        /// <summary>
        /// Same default as Goods.url; each Detail holds its own copy of the folder path.
        /// </summary>
        public string url = Entry.getIconPath + "/jpImg/";
        public string PrizeID;
        public string PrizeName;
        public string PrizeValue;
        public string PrizeType;
        public string LImageVersion;
        public string SImageVersion;
        public string BImageVersion;
        public string DImageVersion;
        public string Sales;
        public string Inventory;
        public string Clicks;
        public string SalesValue;
        public string SalesTimer;
        public string SalesRemainingTimer;
        /// <summary>
        /// Per the comment beside it, "0" marks an item as buyable; since the field is a string,
        /// the check must compare against the text "0".
        /// </summary>
        public string PrizeVirtual;//是否可以买 0可买
        public string Note;
        public string ShareNote;
        public string ShareReward;
        public string SupplierID;
        public string Evaluation;
        public string Frequency;
        public string LimitOfdays;
        public string AgreementPrice;
    }
    /// <summary>
    /// Splits a delivery address into province, city, area and street, with recipient and phone.
    /// Goods_Exchange holds the address in a single field instead.
    /// </summary>
    public class ReceivingInfo
    {
        public string id;
        public string provinces;/// <summary> 省 </summary>  
        public string city;/// <summary> 市 </summary>  
        public string area;/// <summary> 区 </summary>  
        public string address;/// <summary> 街道 </summary>  
        public string name;/// <summary> 收货人 </summary>  
        public string phone;/// <summary> 电话 </summary>  
    }
    /// <summary>
    /// Quantity, value and freight are strings here, so they must be parsed before any total is
    /// worked out.
    /// </summary>
    public class Goods_Exchange
    {
        public string id;
        public string style;
        public string prizevalue;
        public string num;
        public string freight;
        public string inputvalues;
        public string name;
        public string phone;
        public string address;
        public string SupplierID;
        public string ShopID;
        public string LandMarks1;
        public string LandMarks2;
    }
    public class OrdersInfo
    {
        public string id;
        public string style;
        public string ordernumber;
        public string consumptionPangXie;
        public string remainingPangXie;
        public string remainingKLDou;
        public string shopdata;
    }
    public class OrdersItem
    {
        public string OrdersID;
        public string OrdersNumber;
        public string PrizeID;
        public string PrizeName;
        public string PrizeValue;
        public string PrizeNum;
        public string OrdersTime;
        public string OrdersState;
        public string Channel;
        public string OrdersIcon;
        
    }
    /// <summary>
    /// OrdersID and OrdersNumber are separate values, a record id and an order number, so lookups
    /// must use the matching one.
    /// </summary>
    public class ExpressInfo
    {
        public string PrizeName;//公仔名称
        public string OrdersID;//流水id
        public string PrizeValue;//公仔价值
        public string CourierCompany;//快递公司
        public string CourierID;//快递单号
        public string OrdersNumber;//订单号id
        public string OrderNote;
    }
    /// <summary> 超市商品信息 </summary>  
    public class Supermarket
    {
        public string SupermarketID;
        public string PrizeID;
        public string SupermarketName;
        public string PrizeName;
        public string PrizeValue;
        public string HaveValue;
        public string PrizeInventory;
        public string PrizeNote;
        public string PrizeIconVer;
        public string BuyPrizeNum;/// <summary>购买数量  </summary>  
        public string SalesTimer; //销售开始时间
        public string RemainingTimer; //结束时间
    }
}//namespace GameHall
