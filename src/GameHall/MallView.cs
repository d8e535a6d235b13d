/*
 * Declares the state of a Unity mall view built on ViewBase. It holds Transform references for the
 * mall's pages and for the controls on each page, grouped by page, along with collections of item,
 * image, address and order data, paging and sorting selections, flags and timers. Public Action
 * fields and events let other code react to user actions, and two write-only properties let it set
 * the slider and sending flags. Every Transform field starts null and every collection starts
 * empty, so code that uses them depends on these references being assigned first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using LitJson;

namespace GameHall
{
    public partial class MallView : ViewBase
    {
        bool _isShow = false;
        /// <summary>
        /// Category and sorting selectors are held as strings, not numbers, and default to "0", so
        /// comparisons against them are ordinal text comparisons and "00" would not equal "0".
        /// </summary>
        public string category = "0";
        public string sorting = "0";
        /// <summary>
        /// Page index for the main list starts at 1, not 0, while the category and sorting fields
        /// next to it start at "0".
        /// </summary>
        public int currmainpageindex = 1;
        /// <summary>
        /// Paired with category above; both start equal at "0", so the current selection and the
        /// chosen selection agree before any change.
        /// </summary>
        public string currcategory = "0";
        public string currsorting = "0";
        /// <summary>
        /// Public delegate fields stay null until something assigns them; invoking one while null
        /// throws NullReferenceException, so call sites need a null check or ?.Invoke.
        /// </summary>
        public System.Action getverification = null; //验证码
        public System.Action choicelandmark = null; //选择地标
        public System.Action selectshop = null; //选择专卖店
        /// <summary>
        /// Takes two string arguments and, like the other public Action fields here, can be
        /// replaced wholesale by any caller because it is a plain field, not an event.
        /// </summary>
        public System.Action<string, string> shopaddr_select = null;
        public System.Action<string> callphone = null;
        /// <summary>
        /// Starts as string.Empty rather than null, so Length and comparisons work on it before any
        /// shop is chosen.
        /// </summary>
        string shopid = string.Empty;
        //-------------mall---------------
        Transform MallPanel = null; //主界面
        /// <summary>
        /// Panel and control references are all explicitly null; reading a member through any of
        /// them before assignment throws NullReferenceException rather than failing quietly.
        /// </summary>
        Transform MainPanel = null;//商城主页
        Transform SecondPanel = null;//商品详情
        Transform GraphicDetailsPanel = null;//商品图文详情页面
        Transform NewAddressPanel = null;//新建收货地址页面
        Transform ModifyAddressPanel = null;//修改收货地址
        Transform ConsigneeInfoPanel = null;//收货信息列表
        Transform QQInputPanel = null;//qq号码输入
        Transform PayInputPanel = null;//充值账号输入
        Transform PhoneInputPanel = null;//话费输入
        Transform VirtualSuccessfulPanel = null;  //虚拟成功
        Transform OrderPanel = null;  //订单成功
        Transform OrderConfirmPanel = null;//订单确认
        Transform GenerateOrdersPanel = null;  //生成订单
        Transform OrderListPanel = null;//订单列表
        Transform SharePanel = null;//分享
        Transform BeanToCardPanel = null;
        Transform AddressInputPanel = null;//地址输入页面
        Transform EntityShopConfirmPanel = null;//实体店订单列表页面
        Transform EntityShopSuccessfulPanel = null;//实体店兑换页面
        Transform SharePageToWeiChatPanel = null;//分享到微信

        Transform ChoiceLatelyShopPanel = null;//选择最近店铺页面
        Transform ChoiceListShopPanel = null;//选择专卖店
        Transform ChoiceAreaList1Panel = null;//选择市
        Transform ChoiceAreaList2Panel = null;//选择地区
        Transform ChoicelandmarkList1Panel = null;//选择地标1
        Transform ChoicelandmarkList2Panel = null;//选择地标2

        //MainInput
        Transform Main_Back = null; //返回
        Transform Main_ScanningBtn = null;//扫描
        Transform Main_HeadIconBtn = null; //头像
        Transform Main_LeftCategoryPanel = null; //类别
        Transform Main_TopSortingPanel = null; //排序
        Transform Main_BlackBG = null; //弹窗里的遮罩
        Transform Main_TypeOfBtn = null;
        Transform Main_ticps = null;
        /// <summary>
        /// Template object for item cards; by the field's own note it is cloned to make each card,
        /// so the template itself must stay valid while cards are created.
        /// </summary>
        Transform ItemPrefab = null; //用来new出来商品片
        Transform Main_Wallet = null; //钱
        Transform Main_PlayerID = null;
        Transform Main_CloseBtn = null; //关闭
        Transform Main_Loading = null; //加载菊花
        Transform Main_Moretips = null;//上拉加载更多文字
        //second
        Transform Second_Back = null; //返回
        Transform Second_Price = null; //价格
        Transform Second_Inventory = null; //库存
        Transform Second_Marks = null; //标签
        Transform Second_ID = null; //ID
        Transform Second_Wallet = null; //钱包数
        Transform Second_EntityShop = null;//实体店兑换
        Transform Second_Limit = null; //包邮的htmlLabel
        Transform Second_Normal = null;
        Transform Second_Sals = null;
        Transform Second_Salstitel = null;
        Transform Second_NorSubmit = null;
        Transform Second_SalsSubmit = null;
        Transform Second_Name = null; //商品名
        Transform Second_Note = null; //介绍
        Transform Second_SalesIcon = null; //销售角标
        Transform Second_PreferentialInfo = null;//优惠信息
        Transform Second_ProgressBar = null; //barre
        Transform Second_Details_Submit = null;
        Transform Second_Table = null; //scrollview
        Transform Second_Image = null; //抢购倒计时图片
        Transform Second_CloseBtn = null;
        Transform Second_LimitTips = null;//包邮信息
        Transform Second_Supplier = null;//供应商
        Transform Second_Evaluation = null;//评价
        Transform Second_Frequency = null;//频率兑换

        //GraphicDetails
        Transform GraphicDetails_Back = null; //返回
        Transform GraphicDetails_ProgressBar = null; //barre
        Transform GraphicDetails_Table = null; //scrollview
        Transform GraphicDetails_CloseBtn = null;

        //NewAddress+ModifyAddress
        Transform NewAddress_Back = null; //返回
        Transform NewAddress_NameInput = null; //姓名
        Transform NewAddress_PhoneInput = null; //手机号
        Transform NewAddress_AddressInput = null; //地址
        Transform NewAddress_CityList = null; //市
        Transform NewAddress_AreaList = null; //区域
        Transform NewAddress_ProvincesList = null; //省
        Transform NewAddress_Submit = null;//提交
        Transform NewAddress_CloseBtn = null;
        Transform NewAddress_RegionInput = null;
        Transform NewAddress_sanjiao = null;

        /// <summary>
        /// The Modify fields mirror the NewAddress set one for one and add Delete, SubmitNor and
        /// ID.
        /// </summary>
        Transform ModifyAddress_Back = null; //返回
        Transform ModifyAddress_NameInput = null; //姓名
        Transform ModifyAddress_PhoneInput = null; //手机号
        Transform ModifyAddress_AddressInput = null; //地址
        Transform ModifyAddress_CityList = null; //市
        Transform ModifyAddress_AreaList = null; //区域
        Transform ModifyAddress_Delete = null;//删除
        Transform ModifyAddress_Submit = null;//提交
        Transform ModifyAddress_SubmitNor = null;
        Transform ModifyAddress_ProvincesList = null; //省
        Transform ModifyAddress_ID = null;
        Transform ModifyAddress_CloseBtn = null;
        Transform ModifyAddress_RegionInput = null;
        Transform ModifyAddress_sanjiao = null;

        //ConsigneeInfo
        Transform ConsigneeInfo_Back = null; //返回
        Transform ConsigneeInfo_NewAddressbtn = null;//新建收货地址
        Transform ConsigneeInfo_Prefab = null;
        Transform ConsigneeInfo_Modify = null;
        Transform ConsigneeInfo_Delete = null; //删除按钮
        Transform ConsigneeInfo_ProgressBar = null; //barre
        Transform ConsigneeInfo_UITable = null;
        Transform ConsigneeInfo_CloseBtn = null;

        //Order
        Transform Order_Back = null; //返回
        Transform Order_Name = null; //收货人
        Transform Order_Phone = null; //手机号
        Transform Order_Address = null; //地址
        Transform Order_Commodityname = null; //商品名
        Transform Order_Commodityicon = null; //商品icon
        Transform Order_Originalprice = null; //原价
        Transform Order_Sales = null; //促销价
        Transform Order_Price = null; //当前会员价
        Transform Order_NextBtn = null; //切换收货地址
        Transform Order_Submit = null; //提交
        Transform Order_Get = null; //领取
        Transform Order_freight = null;
        Transform Order_tips = null;
        Transform Order_CloseBtn = null;
        Transform Order_Supplier = null;

        //VirtualSuccessful
        Transform VirtualSuccessful_Back = null;
        Transform VirtualSuccessful_HeadIconBtn = null; //头像
        Transform VirtualSuccessful_Submit = null; //提交
        Transform VirtualSuccessful_Icon = null; //图标
        Transform VirtualSuccessful_oderid = null; //订单id
        Transform VirtualSuccessful_name = null; //商品名
        Transform VirtualSuccessful_num = null; //订单数量
        Transform VirtualSuccessful_tips = null; //htmlLabel
        Transform VirtualSuccessful_content = null; //话费时做显示
        Transform VirtualSuccessful_CloseBtn = null;

        //QQInput输入qq号码
        Transform QQInput_Back = null; //返回
        Transform QQInput_Submit = null; //提交
        Transform QQInput_Input = null; //Input号码
        Transform QQInput_CloseBtn = null;
        Transform QQInput_tips = null;

        /// <summary>
        /// Same layout as the QQ input group above: back, submit, input field, close button and
        /// tips.
        /// </summary>
        Transform PayInput_Back = null; //返回
        Transform PayInput_Submit = null; //提交
        Transform PayInput_Input = null; //Input号码
        Transform PayInput_CloseBtn = null;
        Transform PayInput_tips = null;

        //PhoneInput
        Transform PhoneInput_Back = null;
        Transform PhoneInput_Submit = null;
        Transform PhoneInput_Input = null;//话费用户定义的充值金额
        Transform PhoneInput_ticp = null;
        Transform PhoneInput_CloseBtn = null;



        //OrderConfirm
        Transform OrderConfirm_Back = null; //返回
        Transform OrderConfirm_Submit = null; //确认按钮
        Transform OrderConfirm_name = null; //商品名字
        Transform OrderConfirm_account = null; //充值账号 
        Transform OrderConfirm_num = null; //充值数量 
        Transform OrderConfirm_icon = null; //图片icon 
        Transform OrderConfirm_originalprice = null; //原价
        Transform OrderConfirm_price = null;//会员价格
        Transform OrderConfirm_sales = null; //促销价
        Transform OrderConfirm_Wallet = null; //钱包实时数
        Transform OrderConfirm_CloseBtn = null;
        Transform OrderConfirm_tips = null;
        Transform OrderConfirm_Supplier = null;

        //EntityShopConfirm
        Transform EntityShopConfirm_Back = null; //返回
        Transform EntityShopConfirm_Submit = null; //确认按钮
        Transform EntityShopConfirm_name = null; //会员昵称
        Transform EntityShopConfirm_icon = null; //头像
        Transform EntityShopConfirm_bdphone = null; //绑定的手机号
        Transform EntityShopConfirm_num = null; //信用额度
        Transform EntityShopConfirm_CloseBtn = null;
        Transform EntityShopConfirm_price = null;//会员价格
        Transform EntityShopConfirm_supplier = null;//供应商
        Transform EntityShopConfirm_tips = null;

        Transform EntityShopConfirm_shopname = null;//商城名字
        Transform EntityShopConfirm_shopaddress = null;//商城地址
        Transform EntityShopConfirm_shopid = null;//商城id
        Transform EntityShopConfirm_shopicon = null;//店铺图片


        //EntityShopSuccessful
        Transform EntityShopSuccessful_Back = null; //返回
        Transform EntityShopSuccessful_Close = null;
        Transform EntityShopSuccessful_Name = null; //昵称
        Transform EntityShopSuccessful_Icon = null; //头像
        Transform EntityShopSuccessful_Oderid = null;
        Transform EntityShopSuccessful_GetverCodeT = null; //获取验证码
        Transform EntityShopSuccessful_GetverCodeF = null; //获取验证码倒计时
        Transform EntityShopSuccessful_tips = null; //提示信息
        Transform EntityShopSuccessful_shopname = null;//商城名字
        Transform EntityShopSuccessful_shopaddress = null;//商城地址
        Transform EntityShopSuccessful_shopicon = null;//店铺图片
        Transform EntityShopSuccessful_Submit = null; //查看

        //GenerateOrders
        Transform GenerateOrders_Back = null; //返回
        Transform GenerateOrders_Submit = null;
        Transform GenerateOrders_consumption = null; //消费金币
        Transform GenerateOrders_ordernumber = null; //订单数量
        Transform GenerateOrders_icon = null;
        Transform GenerateOrders_name = null; //会员昵称
        Transform GenerateOrders_remaining = null; //兑换后余额
        Transform GenerateOrders_CloseBtn = null;
        Transform GenerateOrders_tips = null;

        //OrderList
        Transform OrderList_Back = null; //返回
        Transform OrderList_IDItem = null; //用来动态生产的物体
        Transform OrderList_ProgressBar = null; //barre
        Transform OrderList_ItemUITable = null;
        Transform OrderList_Wallet = null;//余额
        Transform OrderList_PlayerID = null;//ID
        Transform OrderList_ticps = null;
        Transform OrderList_biaoti1 = null;
        Transform OrderList_CloseBtn = null;

        /// <summary>
        /// Arrays have no fixed size here; they are null, so their Length cannot be read until an
        /// array is assigned.
        /// </summary>
        Transform[] leftCategoryList = null;//类别 盛放类别按钮
        Transform[] topSortingList = null;//排序 盛放排序按钮

        Transform Share_Close = null;
        Transform Share_FriendsBtn = null;
        Transform Share_CircleBtn = null;

        Transform SavePhotoBtn = null;
        Transform PasteQQBtn = null;
        Transform SavePictureBtn = null;

        Transform BeanToCard_Close = null;
        Transform BeanToCard_BackOff = null;
        Transform BeanToCard_Btn = null;

        Transform AddressInputPage_Back = null;//返回
        Transform AddressInputPage_Close = null;

        Transform ChoiceLatelyShopPage_Back = null;//返回
        Transform ChoiceLatelyShopPage_Close = null;
        Transform ChoiceLatelyShopPage_Other = null;//其它店铺
        Transform ChoiceLatelyShopPage_Next = null;
        Transform ChoiceLatelyShopPage_shop1 = null;
        Transform ChoiceLatelyShopPage_shop2 = null;


        Transform ChoiceAreaList1Page_Back = null;//返回
        Transform ChoiceAreaList1Page_Close = null;
        Transform ChoiceAreaList1Page_titel = null;

        Transform ChoiceAreaList2Page_Back = null;//返回
        Transform ChoiceAreaList2Page_Close = null;
        Transform ChoiceAreaList2Page_titel = null;

        Transform ChoicelandmarkList1Panel_Back = null;//返回
        Transform ChoicelandmarkList1Panel_Close = null;
        Transform ChoicelandmarkList1Panel_titel = null;

        Transform ChoicelandmarkList2Panel_Back = null;//返回
        Transform ChoicelandmarkList2Panel_Close = null;
        Transform ChoicelandmarkList2Panel_titel = null;

        Transform ChoiceListShopPage_Back = null;//返回
        Transform ChoiceListShopPage_Close = null;
        Transform ChoiceListShopPage_titel = null;

        /// <summary>
        /// Proxy and player references start null like the Transforms, so any lookup through them
        /// needs them assigned first.
        /// </summary>
        AddressProxy addressproxy = null;//地址管理对象
        PlayerProxy playerproxy = null;
        Player player = null;//玩家对象

        /// <summary>
        /// These four scroll-list references are public, unlike the page controls above, so other
        /// classes can read or replace them.
        /// </summary>
        public Transform ItemSlider = null; //属于ScrollView类型的渐变控件
        public Transform ItemScrollView = null;
        public Transform ItemUITable = null;
        public Transform ItemProgressBar = null;

        /// <summary>
        /// Field initializers in this class run before the ViewBase constructor body executes, so
        /// this dictionary and the lists below already exist while base(asset) runs, but every
        /// Transform is still null at that point. The dictionary is keyed by string: its indexer
        /// throws KeyNotFoundException on a missing key and Add throws on a duplicate one.
        /// </summary>
        public Dictionary<string, Transform> _panel = new Dictionary<string, Transform>();
        /// <summary>
        /// ArrayList stores object, so each element must be cast back when read and any value type
        /// is boxed on insert; a wrong cast fails only at run time with InvalidCastException.
        /// </summary>
        private ArrayList AllItemData = new ArrayList();   //所有商品数据 
        private ArrayList GoodsListInfo = new ArrayList();
        /// <summary>
        /// Kept as a separate list from DImageList below, so an index into one is not guaranteed to
        /// match the other unless both are filled in the same order.
        /// </summary>
        private ArrayList BImageList = new ArrayList();   //轮播图UITexture 控件图
        private ArrayList DImageList = new ArrayList();   //下载的轮播图
        private ArrayList ConsigneeInfoObjList = new ArrayList(); //收获地址数据列表
        private ArrayList OrderList = new ArrayList(); //订单列表

        /// <summary>
        /// Typed list of ReceivingInfo, unlike the ArrayList of address objects above, so reads
        /// need no cast.
        /// </summary>
        public List<ReceivingInfo> Receivinflist = new List<ReceivingInfo>();//收获地址数组
        Texture2D loading = null;  //菊花
        /// <summary>
        /// Starts false; it is set through the write-only sendingData property below.
        /// </summary>
        bool _bsendingData = false;
        /// <summary>
        /// Starts false, with the top sorting panel closed.
        /// </summary>
        bool _bTopSortingPanelOpen = false;
        /// <summary>
        /// Defaults to false, meaning no per-day limit applies until it is set.
        /// </summary>
        bool _bLimitOfdays = false;//是否限制用户（当天）每日领取
        /// <summary>
        /// Created with Detail's parameterless constructor, so it is a non-null object from the
        /// start, unlike the Transform fields.
        /// </summary>
        public Detail _currdetail = new Detail();//当前商品信息
        /// <summary>
        /// Public and mutable, so callers can add to, clear or replace the list; the view has no
        /// copy of its own.
        /// </summary>
        public List<OrdersItem> _orderitemlist = new List<OrdersItem>();//订单信息列表
        public List<Transform> addresslist = new List<Transform>();//地址列表
        /// <summary>
        /// The near, landmark and shop lists hold Transforms, separate from the data lists above,
        /// and all start empty.
        /// </summary>
        public List<Transform> nearlist1 = new List<Transform>();
        public List<Transform> nearlist2 = new List<Transform>();
        public List<Transform> landmark1 = new List<Transform>();
        public List<Transform> landmark2 = new List<Transform>();
        public List<Transform> shoplist = new List<Transform>();
        /// <summary>
        /// Integer that starts at 0.
        /// </summary>
        public int nearshop = 0;
        /// <summary>
        /// Private counter that starts at 0.
        /// </summary>
        int FlickingNum = 0;

        /// <summary>
        /// Starts true, not false like the other flags, and is changed only through the write-only
        /// sliderout property below.
        /// </summary>
        bool _sliderout = true;
        /// <summary>
        /// Another untyped ArrayList; reads need casts as with AllItemData.
        /// </summary>
        ArrayList ImageCacheList = new ArrayList();
        /// <summary>
        /// Field typed as the class city, starting null.
        /// </summary>
        private city city = null;
        /// <summary>
        /// Both timers are floats that start at 0.
        /// </summary>
        float shoplimittimer = 0;
        float getvercodetime = 0;

        static Dictionary<string, int> ml;
        static Dictionary<string, int> mm;
        static Dictionary<string, int> mn;
        static Dictionary<string, int> mo;
        static Dictionary<string, int> mp;
        static Dictionary<string, int> mq;
        static Dictionary<string, int> mr;

        /// <summary>
        /// Title strings start as string.Empty, so they can be shown or compared before any choice
        /// is made without a null check.
        /// </summary>
        string _choiceListShop_titel = string.Empty;
        string _choiceArea1_titel = string.Empty;
        string _choiceArea2_titel = string.Empty;
        string _choiceLandMark1_titel = string.Empty;
        /// <summary>
        /// Starts true.
        /// </summary>
        bool _canSpring = true;

        #region 事件

        /// <summary>
        /// Field-like events: only this class can raise them, outside code can only subscribe with
        /// += or unsubscribe with -=, and each one is null while it has no subscriber, so raising
        /// one needs a null check.
        /// </summary>
        public event SetCategorySelectedBtnEvent setcategory; //类别选择器
        public event SetSortingSelectedBtnEvent setsorting; //排序选择器

        /// <summary>
        /// Each event uses its own delegate type, so the arguments a subscriber receives are set by
        /// that type rather than by this declaration.
        /// </summary>
        public event SelectMallItemBtnEvent selectitem; //选择商城物品事件
        public event Second_SubmitEvent secondsubmit;
        public event ClosePanel close;
        public event DeleteAddressBtnEvent deleteaddress; //删除收货列表的地址
        public event SendNewAddress_SubmitEvent newaddresssubmit; //新建收货列表地址
        public event SendModifyAddress_SubmitEvent modifyaddresssubmit; //修改收货列表地址
        public event Send_MainPage_RequestEvent sendmainpagerequest;
        public event Send_Get_Address_ListEvent getaddresslist;
        public event ShowNewAddressBtnEvent shownewaddress;
        public event SelectAddressEvent selectaddress;
        public event OrderSubimtEvent ordersubimt;
        public event QQSubimtEvent qqsubimt;
        public event PaySubimtEvent paysubimt;
        public event PhoneSubimtEvent phonesubimt;
        public event ScanningEvent scanning;
        public event SelectOrdersEvent selectorder;
        public event GenerateOrdersEvent generateordersevent;
        /// <summary>
        /// The field is named flicjingsubmit while its type is FlickingSubmitEvent; a subscriber
        /// must use the field name as written.
        /// </summary>
        public event FlickingSubmitEvent flicjingsubmit;

        /// <summary>
        /// Five sharing events, each with its own delegate type and no shared base, so a subscriber
        /// must attach to each one separately.
        /// </summary>
        public event ShareFriendsEvent sharefriends;
        public event ShareCircleEvent sharecircle;
        public event SharePasteQQBtn sharepastqq;
        public event ShareSavePictureBtn sharesavepicture;
        public event ShareSavePhotoBtn sharesavephoto;

        /// <summary>
        /// Plain System.Action with no arguments, unlike the custom delegate types around it.
        /// </summary>
        public event Action beantocard;
        public event SelectPXToDouEvent selectexpxtodou;
        #endregion
        /// <summary>
        /// Setter only: outside code can change _sliderout but cannot read it back through this
        /// property.
        /// </summary>
        public bool sliderout { set { _sliderout = value; } }
        /// <summary>
        /// Write-only as well; it assigns _bsendingData directly with no check or side effect.
        /// </summary>
        public bool sendingData { set { _bsendingData = value; } }
        /// <summary>
        /// 构造函数
        /// </summary>
        public MallView(UIAsset asset)
            : base(asset)
        {
        }
    }
}
