/*
 * Sets up the mall screen after its view object exists. It scales the NGUI root to the screen's
 * aspect ratio and finds each page under ItemMallPanel, registering most of them by name in
 * _panel. It then caches the labels, inputs and buttons that later handlers fill or read, and
 * binds buttons, inputs, popup lists and the item scroll view to handler methods of this class.
 * Those bindings define the navigation: close buttons mostly lead to the lobby handler, back
 * buttons step to the previous page, and submit buttons lead to the order, address and share
 * handlers. It also fills the fixed-size lists (detail image slots, sorting and category tabs, six
 * address rows) and adds three handlers to Main.updateEvent.
 */
using UnityEngine;

namespace GameHall
{
    public partial class MallView : ViewBase
    {

        /// <summary>
        /// Every lookup uses Transform.Find by path, so the prefab must contain each named node; a
        /// missing node makes the next .gameObject or GetComponent access throw. Handlers are added
        /// with += to UIEventListener delegates, to Main.updateEvent and to the scroll view's drag
        /// events. Each extra call of InitView therefore adds another subscription, and each
        /// handler then runs once per call made.
        /// </summary>
        protected override void InitView()
        {
            // The image cache is emptied before base.InitView runs, so the base initialization
            // starts with an empty cache instead of images left from an earlier setup.
            ImageCacheList.Clear();
            base.InitView();
            // _view must be the mall view object with a UIRoot on its top GameObject; without one,
            // GetComponent yields null and setting manualHeight on the next line throws.
            UIRoot root = this._view.GetComponent<UIRoot>();
            // The height is chosen so that manualHeight / 1138 equals Screen.height /
            // Screen.width, which gives the root a virtual area 1138 units wide with the screen's
            // own aspect ratio. Example: 1920 x 1080 gives 1138 / 1920 * 1080 = 640.125, truncated
            // by the int cast to 640; 2340 x 1080 gives about 525.2, truncated to 525. The 1138.0f
            // literal makes this float division; integer division of 1138 by 1920 would give 0.
            root.manualHeight = (int)(1138.0f / Screen.width * Screen.height);
            // _panel maps a name to a page Transform. Clearing it first means a second InitView
            // re-registers the pages from empty instead of adding the same keys again.
            this._panel.Clear();
            // This list is refilled with exactly six address rows near the end of this method, so
            // it is cleared here to keep its count and order fixed.
            this.ConsigneeInfoObjList.Clear();
            // Each page path below is relative to the view root and starts with ItemMallPanel. The
            // literals must match the prefab node names character for character, or the lookup
            // returns null.
            this.MallPanel = this._view.transform;
            this.MainPanel = this.MallPanel.Find("ItemMallPanel/MainPage");
            // Each registry key equals the name of the field that holds the same Transform, so a
            // page can be reached either through its field or through _panel by that string.
            this._panel.Add("MainPanel", this.MainPanel);
            this.SecondPanel = this.MallPanel.Find("ItemMallPanel/SecondPage");
            this._panel.Add("SecondPanel", this.SecondPanel);
            this.GraphicDetailsPanel = this.MallPanel.Find("ItemMallPanel/GraphicDetailsPage");
            this._panel.Add("GraphicDetailsPanel", this.GraphicDetailsPanel);
            this.NewAddressPanel = this.MallPanel.Find("ItemMallPanel/NewAddressPage");
            this._panel.Add("NewAddressPanel", this.NewAddressPanel);
            this.ModifyAddressPanel = this.MallPanel.Find("ItemMallPanel/ModifyAddressPage");
            this._panel.Add("ModifyAddressPanel", this.ModifyAddressPanel);
            this.ConsigneeInfoPanel = this.MallPanel.Find("ItemMallPanel/ConsigneeInfoPage");
            this._panel.Add("ConsigneeInfoPanel", this.ConsigneeInfoPanel);
            this.QQInputPanel = this.MallPanel.Find("ItemMallPanel/QQInputPage");
            this._panel.Add("QQInputPanel", this.QQInputPanel);
            this.PhoneInputPanel = this.MallPanel.Find("ItemMallPanel/PhoneInputPage");
            this._panel.Add("PhoneInputPanel", this.PhoneInputPanel);
            this.PayInputPanel = this.MallPanel.Find("ItemMallPanel/PayInputPage");
            this._panel.Add("PayInputPanel", this.PayInputPanel);
            this.VirtualSuccessfulPanel = this.MallPanel.Find("ItemMallPanel/VirtualSuccessfulPage");
            this._panel.Add("VirtualSuccessfulPanel", this.VirtualSuccessfulPanel);
            this.OrderPanel = this.MallPanel.Find("ItemMallPanel/OrderPage");
            this._panel.Add("OrderPanel", this.OrderPanel);
            this.OrderConfirmPanel = this.MallPanel.Find("ItemMallPanel/OrderConfirmPage");
            this._panel.Add("OrderConfirmPanel", this.OrderConfirmPanel);
            this.GenerateOrdersPanel = this.MallPanel.Find("ItemMallPanel/GenerateOrdersPage");
            this._panel.Add("GenerateOrdersPanel", this.GenerateOrdersPanel);
            this.OrderListPanel = this.MallPanel.Find("ItemMallPanel/OrderListPage");
            this._panel.Add("OrderListPanel", this.OrderListPanel);
            this.SharePanel = this.MallPanel.Find("ItemMallPanel/SharePage");
            this._panel.Add("SharePanel", this.SharePanel);
            // The path literal follows the prefab node's own spelling, while the registry key is
            // chosen independently. Only the path must change if the node is renamed.
            this.BeanToCardPanel = this.MallPanel.Find("ItemMallPanel/BeanToCardPgae");
            this._panel.Add("BeanToCardPanel", this.BeanToCardPanel);
            // The address input page is found but not added to _panel, so in this class it is
            // reachable only through this field.
            this.AddressInputPanel = this.MallPanel.Find("ItemMallPanel/AddressInputPage");
            this.EntityShopConfirmPanel = this.MallPanel.Find("ItemMallPanel/EntityShopConfirmPage");
            this._panel.Add("EntityShopConfirmPanel", this.EntityShopConfirmPanel);
            this.EntityShopSuccessfulPanel = this.MallPanel.Find("ItemMallPanel/EntityShopSuccessfulPage");
            this._panel.Add("EntityShopSuccessfulPanel", this.EntityShopSuccessfulPanel);
            // This page is also kept only in its field. It has no _panel entry and no buttons
            // bound in this method.
            this.SharePageToWeiChatPanel = this.MallPanel.Find("ItemMallPanel/SharePageToWeiChatPage");
            this.ChoiceLatelyShopPanel = this.MallPanel.Find("ItemMallPanel/ChoiceLatelyShopPage");
            this._panel.Add("ChoiceLatelyShopPanel", this.ChoiceLatelyShopPanel);
            this.ChoiceListShopPanel = this.MallPanel.Find("ItemMallPanel/ChoiceListShopPage");
            this._panel.Add("ChoiceListShopPanel", this.ChoiceListShopPanel);
            this.ChoiceAreaList1Panel = this.MallPanel.Find("ItemMallPanel/ChoiceAreaList1Page");
            this._panel.Add("ChoiceAreaList1Panel", this.ChoiceAreaList1Panel);
            this.ChoiceAreaList2Panel = this.MallPanel.Find("ItemMallPanel/ChoiceAreaList2Page");
            this._panel.Add("ChoiceAreaList2Panel", this.ChoiceAreaList2Panel);
            this.ChoicelandmarkList1Panel = this.MallPanel.Find("ItemMallPanel/ChoicelandmarkList1Page");
            this._panel.Add("ChoicelandmarkList1Panel", this.ChoicelandmarkList1Panel);
            this.ChoicelandmarkList2Panel = this.MallPanel.Find("ItemMallPanel/ChoicelandmarkList2Page");
            this._panel.Add("ChoicelandmarkList2Panel", this.ChoicelandmarkList2Panel);
            // From here on, each page's child controls are cached, page by page. The main page's
            // CloseBtn becomes Main_Back, which is bound further down through SetBtnNor and
            // InputMng rather than through EffectButtonEvent.
            this.Main_Back = this.MainPanel.Find("TopBorder/CloseBtn");
            this.Main_HeadIconBtn = this.MainPanel.Find("TopBorder/HeadIconBtn");
            EffectButtonEvent.Get(this.Main_HeadIconBtn.gameObject).SetTarget(this.Main_HeadIconBtn.gameObject);
            // The head icon button goes to GenerateOrdersBtnEvent. The back buttons of the
            // virtual-success, generate-orders and entity-shop-success pages are bound to this
            // same handler further down.
            EffectButtonEvent.Get(this.Main_HeadIconBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.GenerateOrdersBtnEvent);
            // Appletips is hidden unconditionally; nothing in this method turns it back on.
            this.MainPanel.Find("TopBorder/Titel/Appletips").gameObject.SetActive(false);
            this.Main_LeftCategoryPanel = this.MainPanel.Find("ScreeningPanel/LeftCategoryPanel");
            this.Main_TopSortingPanel = this.MainPanel.Find("ScreeningPanel/SortingPanel");
            // The black background starts hidden. A click on it calls CloseBlackBGEvent, and its
            // press sound is switched off, as on the close buttons.
            this.Main_BlackBG = this.MainPanel.Find("ScreeningPanel/BlackBG");
            this.Main_BlackBG.gameObject.SetActive(false);
            EffectButtonEvent.Get(this.Main_BlackBG.gameObject).SetTarget(this.Main_BlackBG.gameObject);
            EffectButtonEvent.Get(this.Main_BlackBG.gameObject).SetPlayTweenFinishCallBackWithObj(this.CloseBlackBGEvent);
            EffectButtonEvent.Get(this.Main_BlackBG.gameObject).IsPressTruePlaySound = false;
            // ItemScrollView and its UITable hold the main item list. The drag-start and
            // drag-finish callbacks of this scroll view are attached at the end of this method.
            this.ItemScrollView = this.MainPanel.Find("ItemScrollViewAnchor/ItemScrollView");
            this.Main_ticps = this.MainPanel.Find("ticps");
            this.ItemUITable = this.MainPanel.Find("ItemScrollViewAnchor/ItemScrollView/UITable");
            this.ItemProgressBar = this.MainPanel.Find("ItemProgressBar");
            this.Main_Wallet = this.MainPanel.Find("TopBorder/Wallet");
            this.Main_PlayerID = this.MainPanel.Find("TopBorder/ID");
            // The main page's loading indicator starts hidden.
            this.Main_Loading = this.MainPanel.Find("loading");
            this.Main_Loading.gameObject.SetActive(false);
            this.Main_Moretips = this.MainPanel.Find("Moretips");
            this.Second_Back = this.SecondPanel.Find("TopBorder/BackOff");
            this.Second_Price = this.SecondPanel.Find("TopBorder/exchange/Price");
            this.Second_Inventory = this.SecondPanel.Find("TopBorder/exchange/Inventory");
            this.Second_Marks = this.SecondPanel.Find("TopBorder/exchange/Marks");
            this.Second_Wallet = this.SecondPanel.Find("TopBorder/Wallet");
            this.Second_ID = this.SecondPanel.Find("TopBorder/ID");
            this.Second_Limit = this.SecondPanel.Find("TopBorder/exchange/Limit");
            this.Second_EntityShop = this.SecondPanel.Find("TopBorder/exchange/EntityShop");
            this.Second_Normal = this.SecondPanel.Find("TopBorder/exchange/Normal");
            this.Second_Sals = this.SecondPanel.Find("TopBorder/exchange/Sals");
            this.Second_Salstitel = this.SecondPanel.Find("TopBorder/exchange/Salstitel");
            // The second page's close button, like the close buttons of most pages below, calls
            // BackOff_LobbyPanel. Its back button is bound separately through SetBtnNor.
            this.Second_CloseBtn = this.SecondPanel.Find("TopBorder/CloseBtn");
            this.Second_LimitTips = this.SecondPanel.Find("TopBorder/LimitTips");
            this.Second_Supplier = this.SecondPanel.Find("TopBorder/exchange/Supplier");
            this.Second_Evaluation = this.SecondPanel.Find("TopBorder/exchange/Evaluation");
            this.Second_Frequency = this.SecondPanel.Find("TopBorder/exchange/Frequency");
            EffectButtonEvent.Get(this.Second_CloseBtn.gameObject).SetTarget(this.Second_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.Second_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            // The Normal and Sals sections each have their own Submit node. Both are bound to
            // Second_SubmitBtnEvent, so that one handler serves whichever section is in use.
            this.Second_NorSubmit = this.SecondPanel.Find("TopBorder/exchange/Normal/Submit");
            this.Second_SalsSubmit = this.SecondPanel.Find("TopBorder/exchange/Sals/Submit");
            EffectButtonEvent.Get(this.Second_NorSubmit.gameObject).SetTarget(this.Second_NorSubmit.gameObject, this.Second_NorSubmit.gameObject);
            EffectButtonEvent.Get(this.Second_NorSubmit.gameObject).SetPlayTweenFinishCallBackWithObj(this.Second_SubmitBtnEvent);
            EffectButtonEvent.Get(this.Second_SalsSubmit.gameObject).SetTarget(this.Second_SalsSubmit.gameObject, this.Second_SalsSubmit.gameObject);
            EffectButtonEvent.Get(this.Second_SalsSubmit.gameObject).SetPlayTweenFinishCallBackWithObj(this.Second_SubmitBtnEvent);
            // The entity-shop quantity controls are bound twice over: AddBtn and ReduceBtn through
            // EffectButtonEvent, and AddBtn1 and ReduceBtn1 through a plain UIEventListener click.
            // Both pairs reach EntityShopAdd and EntityShopReduce. Because UIEventListener's
            // onClick passes the clicked GameObject, these handlers take a GameObject argument.
            EffectButtonEvent.Get(this.Second_EntityShop.Find("AddBtn").gameObject).SetTarget(this.Second_EntityShop.Find("AddBtn").gameObject);
            EffectButtonEvent.Get(this.Second_EntityShop.Find("AddBtn").gameObject).SetPlayTweenFinishCallBackWithObj(this.EntityShopAdd);
            EffectButtonEvent.Get(this.Second_EntityShop.Find("ReduceBtn").gameObject).SetTarget(this.Second_EntityShop.Find("ReduceBtn").gameObject);
            EffectButtonEvent.Get(this.Second_EntityShop.Find("ReduceBtn").gameObject).SetPlayTweenFinishCallBackWithObj(this.EntityShopReduce);
            UIEventListener.Get(this.Second_EntityShop.Find("AddBtn1").gameObject).onClick += this.EntityShopAdd;
            UIEventListener.Get(this.Second_EntityShop.Find("ReduceBtn1").gameObject).onClick += this.EntityShopReduce;
            this.Second_Name = this.SecondPanel.Find("TopBorder/Name");
            this.Second_Note = this.SecondPanel.Find("TopBorder/Note");
            this.Second_SalesIcon = this.SecondPanel.Find("TopBorder/SalesIcon");
            this.Second_PreferentialInfo = this.SecondPanel.Find("TopBorder/exchange/PreferentialInfo");
            this.Second_ProgressBar = this.SecondPanel.Find("ProgressBar");
            this.Second_Details_Submit = this.SecondPanel.Find("TopBorder/Details/Submit");
            // The Details submit node on the second page is bound to
            // GraphicDetails_SubmitBtnEvent.
            EffectButtonEvent.Get(this.Second_Details_Submit.gameObject).SetTarget(this.Second_Details_Submit.gameObject, this.Second_Details_Submit.gameObject);
            EffectButtonEvent.Get(this.Second_Details_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.GraphicDetails_SubmitBtnEvent);
            this.Second_Table = this.SecondPanel.Find("ItemScrollView/UITable");
            this.Second_Image = this.SecondPanel.Find("0");
            this.GraphicDetails_Back = this.GraphicDetailsPanel.Find("TopBorder/BackOff");
            this.GraphicDetails_ProgressBar = this.GraphicDetailsPanel.Find("PCProgressBar");
            this.GraphicDetails_Table = this.GraphicDetailsPanel.Find("PCItemScrollView/UITable");
            // The graphic-details page has two variants of its progress bar and item table,
            // prefixed M and PC. Only the PC variant is left active. The loop further down makes
            // the same choice for the PCItemScrollView and MItemScrollView objects themselves.
            this.GraphicDetailsPanel.Find("MProgressBar").gameObject.SetActive(false);
            this.GraphicDetailsPanel.Find("MItemScrollView/UITable").gameObject.SetActive(false);
            this.GraphicDetailsPanel.Find("PCProgressBar").gameObject.SetActive(true);
            this.GraphicDetailsPanel.Find("PCItemScrollView/UITable").gameObject.SetActive(true);
            this.GraphicDetails_CloseBtn = this.GraphicDetailsPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.GraphicDetails_CloseBtn.gameObject).SetTarget(this.GraphicDetails_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.GraphicDetails_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.GraphicDetails_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // The order page caches its consignee, commodity and settlement nodes here. Only the
            // tips label is filled in this method.
            this.Order_Back = this.OrderPanel.Find("TopBorder/BackOff");
            this.Order_Name = this.OrderPanel.Find("Information/ConsigneeInfo/name");
            this.Order_Phone = this.OrderPanel.Find("Information/ConsigneeInfo/phone");
            this.Order_Address = this.OrderPanel.Find("Information/ConsigneeInfo/address");
            this.Order_Commodityname = this.OrderPanel.Find("Information/CommodityInfo/commodityname");
            this.Order_Commodityicon = this.OrderPanel.Find("Information/CommodityInfo/commodityicon");
            this.Order_Sales = this.OrderPanel.Find("Information/SettlementInfo/sales");
            this.Order_Price = this.OrderPanel.Find("Information/SettlementInfo/price");
            this.Order_Originalprice = this.OrderPanel.Find("Information/SettlementInfo/originalprice");
            this.Order_NextBtn = this.OrderPanel.Find("Information/ConsigneeInfo/NextBtn");
            EffectButtonEvent.Get(this.Order_NextBtn.gameObject).SetTarget(this.Order_NextBtn.gameObject, this.Order_NextBtn.gameObject);
            EffectButtonEvent.Get(this.Order_NextBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShowConsigneeInfoEvent);
            // Order_Submit and Order_Get both call OrderSubimtBtnEvent, as do the submit buttons
            // of the order-confirm and entity-shop-confirm pages. That one handler therefore
            // serves four entry points.
            this.Order_Submit = this.OrderPanel.Find("Information/SettlementInfo/Submit");
            EffectButtonEvent.Get(this.Order_Submit.gameObject).SetTarget(this.Order_Submit.gameObject, this.Order_Submit.gameObject);
            EffectButtonEvent.Get(this.Order_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.OrderSubimtBtnEvent);
            this.Order_Get = this.OrderPanel.Find("Information/Get");
            this.Order_tips = this.OrderPanel.Find("Information/tips");
            this.Order_Supplier = this.OrderPanel.Find("Information/CommodityInfo/Supplier");
            // The tips text is looked up in TextManager by its ID once, during init.
            this.Order_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120113");
            EffectButtonEvent.Get(this.Order_Get.gameObject).SetTarget(this.Order_Get.gameObject, this.Order_Get.gameObject);
            EffectButtonEvent.Get(this.Order_Get.gameObject).SetPlayTweenFinishCallBackWithObj(this.OrderSubimtBtnEvent);
            this.Order_CloseBtn = this.OrderPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.Order_CloseBtn.gameObject).SetTarget(this.Order_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.Order_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.Order_CloseBtn.gameObject).IsPressTruePlaySound = false;
            this.NewAddress_Back = this.NewAddressPanel.Find("TopBorder/BackOff");
            this.NewAddress_NameInput = this.NewAddressPanel.Find("Information/NameInput");
            // The name, phone and address inputs are hooked to NGUI's onSelect. NGUI raises this
            // when an input gains and when it loses selection, so the *_OnValueChange handlers run
            // on focus changes, not on each keystroke.
            UIEventListener.Get(this.NewAddress_NameInput.gameObject).onSelect += this.NewAddress_NameInput_OnValueChange;
            this.NewAddress_PhoneInput = this.NewAddressPanel.Find("Information/PhoneInput");
            UIEventListener.Get(this.NewAddress_PhoneInput.gameObject).onSelect += this.NewAddress_PhoneInput_OnValueChange;
            this.NewAddress_AddressInput = this.NewAddressPanel.Find("Information/AddressInput");
            UIEventListener.Get(this.NewAddress_AddressInput.gameObject).onSelect += this.NewAddress_AddressInput_OnValueChange;
            // The province, city and area popup lists are only cached here. Their onChange
            // handlers are added after all pages are set up.
            this.NewAddress_CityList = this.NewAddressPanel.Find("Information/CityList");
            this.NewAddress_AreaList = this.NewAddressPanel.Find("Information/AreaList");
            this.NewAddress_ProvincesList = this.NewAddressPanel.Find("Information/ProvincesList");
            this.NewAddress_Submit = this.NewAddressPanel.Find("Submit");
            EffectButtonEvent.Get(this.NewAddress_Submit.gameObject).SetTarget(this.NewAddress_Submit.gameObject, this.NewAddress_Submit.gameObject);
            // The new-address submit calls SendNewAddress_SubmitBtnEvent.
            EffectButtonEvent.Get(this.NewAddress_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.SendNewAddress_SubmitBtnEvent);
            this.NewAddress_CloseBtn = this.NewAddressPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.NewAddress_CloseBtn.gameObject).SetTarget(this.NewAddress_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.NewAddress_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.NewAddress_CloseBtn.gameObject).IsPressTruePlaySound = false;
            this.NewAddress_RegionInput = this.NewAddressPanel.Find("Information/RegionInput");
            this.NewAddress_sanjiao = this.NewAddressPanel.Find("Information/RegionInput/sanjiao");
            // The sanjiao node inside RegionInput is bound to InitAddressInputPage. The
            // modify-address page binds its own sanjiao to the same handler, so that handler
            // serves both forms.
            UIEventListener.Get(this.NewAddress_sanjiao.gameObject).onClick += this.InitAddressInputPage;
            // The modify-address page mirrors the new-address page: its own onSelect inputs, a
            // close button to the lobby handler, province, city and area popup lists, and added
            // Delete and id nodes.
            this.ModifyAddress_Back = this.ModifyAddressPanel.Find("TopBorder/BackOff");
            this.ModifyAddress_NameInput = this.ModifyAddressPanel.Find("Information/NameInput");
            UIEventListener.Get(this.ModifyAddress_NameInput.gameObject).onSelect += this.ModifyAddress_NameInput_OnValueChange;
            this.ModifyAddress_PhoneInput = this.ModifyAddressPanel.Find("Information/PhoneInput");
            UIEventListener.Get(this.ModifyAddress_PhoneInput.gameObject).onSelect += this.ModifyAddress_PhoneInput_OnValueChange;
            this.ModifyAddress_AddressInput = this.ModifyAddressPanel.Find("Information/AddressInput");
            UIEventListener.Get(this.ModifyAddress_AddressInput.gameObject).onSelect += this.ModifyAddress_AddressInput_OnValueChange;
            this.ModifyAddress_CloseBtn = this.ModifyAddressPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ModifyAddress_CloseBtn.gameObject).SetTarget(this.ModifyAddress_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.ModifyAddress_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.ModifyAddress_CloseBtn.gameObject).IsPressTruePlaySound = false;
            this.ModifyAddress_CityList = this.ModifyAddressPanel.Find("Information/CityList");
            this.ModifyAddress_AreaList = this.ModifyAddressPanel.Find("Information/AreaList");
            this.ModifyAddress_ProvincesList = this.ModifyAddressPanel.Find("Information/ProvincesList");
            this.ModifyAddress_Submit = this.ModifyAddressPanel.Find("Submit");
            this.ModifyAddress_SubmitNor = this.ModifyAddressPanel.Find("SubmitNor");
            this.ModifyAddress_Delete = this.ModifyAddressPanel.Find("Delete");
            EffectButtonEvent.Get(this.ModifyAddress_Delete.gameObject).SetTarget(this.ModifyAddress_Delete.gameObject, this.ModifyAddress_Delete.gameObject);
            // Delete goes to DeleteAddressEvent.
            EffectButtonEvent.Get(this.ModifyAddress_Delete.gameObject).SetPlayTweenFinishCallBackWithObj(this.DeleteAddressEvent);
            EffectButtonEvent.Get(this.ModifyAddress_SubmitNor.gameObject).SetTarget(this.ModifyAddress_SubmitNor.gameObject, this.ModifyAddress_SubmitNor.gameObject);
            // Submit and SubmitNor both call SendModifyAddress_SubmitBtnEvent.
            EffectButtonEvent.Get(this.ModifyAddress_SubmitNor.gameObject).SetPlayTweenFinishCallBackWithObj(this.SendModifyAddress_SubmitBtnEvent);
            EffectButtonEvent.Get(this.ModifyAddress_Submit.gameObject).SetTarget(this.ModifyAddress_Submit.gameObject, this.ModifyAddress_Submit.gameObject);
            EffectButtonEvent.Get(this.ModifyAddress_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.SendModifyAddress_SubmitBtnEvent);
            this.ModifyAddress_ID = this.ModifyAddressPanel.Find("id");
            this.ModifyAddress_RegionInput = this.ModifyAddressPanel.Find("Information/RegionInput");
            this.ModifyAddress_sanjiao = this.ModifyAddressPanel.Find("Information/RegionInput/sanjiao");
            UIEventListener.Get(this.ModifyAddress_sanjiao.gameObject).onClick += this.InitAddressInputPage;
            // Consignee info page. Its NewAddress button calls ShowNewAddressEvent, and its six
            // address rows are wired in a loop near the end of this method.
            this.ConsigneeInfo_Back = this.ConsigneeInfoPanel.Find("TopBorder/BackOff");
            this.ConsigneeInfo_NewAddressbtn = this.ConsigneeInfoPanel.Find("NewAddress");
            this.ConsigneeInfo_ProgressBar = this.ConsigneeInfoPanel.Find("ProgressBar");
            this.ConsigneeInfo_UITable = this.ConsigneeInfoPanel.Find("AddressScrollView/UITable");
            EffectButtonEvent.Get(this.ConsigneeInfo_NewAddressbtn.gameObject).SetTarget(this.ConsigneeInfo_NewAddressbtn.gameObject, this.ConsigneeInfo_NewAddressbtn.gameObject);
            EffectButtonEvent.Get(this.ConsigneeInfo_NewAddressbtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShowNewAddressEvent);
            this.ConsigneeInfo_CloseBtn = this.ConsigneeInfoPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ConsigneeInfo_CloseBtn.gameObject).SetTarget(this.ConsigneeInfo_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.ConsigneeInfo_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.ConsigneeInfo_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // QQ input page. The input is hooked on onSelect like the address inputs, and Submit
            // calls QQSubimtBtnEvent.
            this.QQInput_Back = this.QQInputPanel.Find("TopBorder/BackOff");
            this.QQInput_tips = this.QQInputPanel.Find("ticp");
            this.QQInput_Submit = this.QQInputPanel.Find("Submit");
            EffectButtonEvent.Get(this.QQInput_Submit.gameObject).SetTarget(this.QQInput_Submit.gameObject, this.QQInput_Submit.gameObject);
            EffectButtonEvent.Get(this.QQInput_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.QQSubimtBtnEvent);
            this.QQInput_Input = this.QQInputPanel.Find("TopBorder/Input");
            UIEventListener.Get(this.QQInput_Input.gameObject).onSelect += this.QQInput_OnValueChange;
            this.QQInput_CloseBtn = this.QQInputPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.QQInput_CloseBtn.gameObject).SetTarget(this.QQInput_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.QQInput_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.QQInput_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // The pay and phone input pages follow the QQ page's pattern: a BackOff node bound
            // later through SetBtnNor, a Submit bound to the page's own submit handler, an Input
            // hooked on onSelect, and a close button to the lobby handler.
            this.PayInput_Back = this.PayInputPanel.Find("TopBorder/BackOff");
            this.PayInput_Submit = this.PayInputPanel.Find("Submit");
            EffectButtonEvent.Get(this.PayInput_Submit.gameObject).SetTarget(this.PayInput_Submit.gameObject, this.PayInput_Submit.gameObject);
            EffectButtonEvent.Get(this.PayInput_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.PaySubimtBtnEvent);
            this.PayInput_Input = this.PayInputPanel.Find("TopBorder/Input");
            UIEventListener.Get(this.PayInput_Input.gameObject).onSelect += this.PayInput_OnValueChange;
            this.PayInput_CloseBtn = this.PayInputPanel.Find("TopBorder/CloseBtn");
            this.PayInput_tips = this.PayInputPanel.Find("tips");
            EffectButtonEvent.Get(this.PayInput_CloseBtn.gameObject).SetTarget(this.PayInput_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.PayInput_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.PayInput_CloseBtn.gameObject).IsPressTruePlaySound = false;
            this.PhoneInput_Back = this.PhoneInputPanel.Find("TopBorder/BackOff");
            this.PhoneInput_Submit = this.PhoneInputPanel.Find("Submit");
            EffectButtonEvent.Get(this.PhoneInput_Submit.gameObject).SetTarget(this.PhoneInput_Submit.gameObject, this.PhoneInput_Submit.gameObject);
            EffectButtonEvent.Get(this.PhoneInput_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.PhoneSubimtBtnEvent);
            this.PhoneInput_Input = this.PhoneInputPanel.Find("TopBorder/Input");
            UIEventListener.Get(this.PhoneInput_Input.gameObject).onSelect += this.PhoneInput_OnValueChange;
            this.PhoneInput_ticp = this.PhoneInputPanel.Find("ticp");
            this.PhoneInput_CloseBtn = this.PhoneInputPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.PhoneInput_CloseBtn.gameObject).SetTarget(this.PhoneInput_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.PhoneInput_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.PhoneInput_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // Order confirm page. Its goods labels and wallet display are cached, and Submit goes
            // to OrderSubimtBtnEvent.
            this.OrderConfirm_Back = this.OrderConfirmPanel.Find("TopBorder/BackOff");
            this.OrderConfirm_Submit = this.OrderConfirmPanel.Find("Submit");
            EffectButtonEvent.Get(this.OrderConfirm_Submit.gameObject).SetTarget(this.OrderConfirm_Submit.gameObject, this.OrderConfirm_Submit.gameObject);
            EffectButtonEvent.Get(this.OrderConfirm_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.OrderSubimtBtnEvent);
            this.OrderConfirm_account = this.OrderConfirmPanel.Find("Goods/account");
            this.OrderConfirm_tips = this.OrderConfirmPanel.Find("Goods/tips");
            this.OrderConfirm_name = this.OrderConfirmPanel.Find("Goods/name");
            this.OrderConfirm_num = this.OrderConfirmPanel.Find("Goods/num");
            this.OrderConfirm_icon = this.OrderConfirmPanel.Find("Goods/icon");
            this.OrderConfirm_originalprice = this.OrderConfirmPanel.Find("Goods/originalprice");
            this.OrderConfirm_price = this.OrderConfirmPanel.Find("Goods/price");
            this.OrderConfirm_sales = this.OrderConfirmPanel.Find("Goods/sales");
            this.OrderConfirm_Supplier = this.OrderConfirmPanel.Find("Goods/Supplier");
            this.OrderConfirmPanel.Find("Goods/tips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("");
            this.OrderConfirm_Wallet = this.OrderConfirmPanel.Find("TopBorder/Wallet");
            this.OrderConfirm_CloseBtn = this.OrderConfirmPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.OrderConfirm_CloseBtn.gameObject).SetTarget(this.OrderConfirm_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.OrderConfirm_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.OrderConfirm_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // Entity shop confirm page. Shop name, address, id and icon nodes are cached next to
            // the goods fields, and Submit also calls OrderSubimtBtnEvent.
            this.EntityShopConfirm_Back = this.EntityShopConfirmPanel.Find("TopBorder/BackOff");
            this.EntityShopConfirm_Submit = this.EntityShopConfirmPanel.Find("Submit");
            EffectButtonEvent.Get(this.EntityShopConfirm_Submit.gameObject).SetTarget(this.EntityShopConfirm_Submit.gameObject, this.EntityShopConfirm_Submit.gameObject);
            EffectButtonEvent.Get(this.EntityShopConfirm_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.OrderSubimtBtnEvent);
            this.EntityShopConfirm_name = this.EntityShopConfirmPanel.Find("Goods/name");
            this.EntityShopConfirm_icon = this.EntityShopConfirmPanel.Find("Goods/icon");
            this.EntityShopConfirm_bdphone = this.EntityShopConfirmPanel.Find("Goods/bdphone");
            this.EntityShopConfirm_num = this.EntityShopConfirmPanel.Find("Goods/num");
            this.EntityShopConfirm_CloseBtn = this.EntityShopConfirmPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.EntityShopConfirm_CloseBtn.gameObject).SetTarget(this.EntityShopConfirm_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.EntityShopConfirm_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.EntityShopConfirm_CloseBtn.gameObject).IsPressTruePlaySound = false;
            this.EntityShopConfirm_price = this.EntityShopConfirmPanel.Find("Goods/pricetext/price");
            this.EntityShopConfirm_supplier = this.EntityShopConfirmPanel.Find("Goods/Supplier");
            this.EntityShopConfirm_tips = this.EntityShopConfirmPanel.Find("Goods/tips");
            this.EntityShopConfirm_shopname = this.EntityShopConfirmPanel.Find("Goods/shopname");
            this.EntityShopConfirm_shopaddress = this.EntityShopConfirmPanel.Find("Goods/shopaddress");
            this.EntityShopConfirm_shopid = this.EntityShopConfirmPanel.Find("Goods/shopid");
            this.EntityShopConfirm_shopicon = this.EntityShopConfirmPanel.Find("Goods/shopicon");
            this.EntityShopSuccessful_Back = this.EntityShopSuccessfulPanel.Find("TopBorder/BackOff");
            // The service telephone label under content/bk takes its text from ID 120082. The same
            // ID fills the matching label on the virtual success page.
            this.EntityShopSuccessfulPanel.Find("content/bk/Service telephone").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120082");
            this.EntityShopSuccessful_Close = this.EntityShopSuccessfulPanel.Find("TopBorder/CloseBtn");
            // GetverCodeT gets its label text by ID and is bound to GetverCodeEvent. Its sibling
            // GetverCodeF is only cached and gets no handler here.
            this.EntityShopSuccessful_GetverCodeT = this.EntityShopSuccessfulPanel.Find("GetverCodeT");
            this.EntityShopSuccessful_GetverCodeT.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("140014");
            EffectButtonEvent.Get(this.EntityShopSuccessful_GetverCodeT.gameObject).SetTarget(this.EntityShopSuccessful_GetverCodeT.gameObject, this.EntityShopSuccessful_GetverCodeT.gameObject);
            EffectButtonEvent.Get(this.EntityShopSuccessful_GetverCodeT.gameObject).SetPlayTweenFinishCallBackWithObj(this.GetverCodeEvent);
            this.EntityShopSuccessful_GetverCodeF = this.EntityShopSuccessfulPanel.Find("GetverCodeF");
            this.EntityShopSuccessful_Name = this.EntityShopSuccessfulPanel.Find("Goods/name");
            this.EntityShopSuccessful_Icon = this.EntityShopSuccessfulPanel.Find("Goods/Icon");
            this.EntityShopSuccessful_Oderid = this.EntityShopSuccessfulPanel.Find("Goods/oderid");
            EffectButtonEvent.Get(this.EntityShopSuccessful_Close.gameObject).SetTarget(this.EntityShopSuccessful_Close.gameObject);
            EffectButtonEvent.Get(this.EntityShopSuccessful_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.EntityShopSuccessful_Close.gameObject).IsPressTruePlaySound = false;
            this.EntityShopSuccessful_tips = this.EntityShopSuccessfulPanel.Find("Goods/tips");
            this.EntityShopSuccessful_shopname = this.EntityShopSuccessfulPanel.Find("Information/shopname");
            this.EntityShopSuccessful_shopaddress = this.EntityShopSuccessfulPanel.Find("Information/shopaddress");
            this.EntityShopSuccessful_shopicon = this.EntityShopSuccessfulPanel.Find("Information/shopicon");
            this.EntityShopSuccessful_Submit = this.EntityShopSuccessfulPanel.Find("Submit");
            EffectButtonEvent.Get(this.EntityShopSuccessful_Submit.gameObject).SetTarget(this.EntityShopSuccessful_Submit.gameObject, this.EntityShopSuccessful_Submit.gameObject);
            // The Submit buttons of the entity-shop-success, generate-orders and virtual-success
            // pages all call ShowSharePanel.
            EffectButtonEvent.Get(this.EntityShopSuccessful_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShowSharePanel);
            // Generate orders page: order number, icon, name and tips nodes are cached next to its
            // buttons.
            this.GenerateOrders_Back = this.GenerateOrdersPanel.Find("TopBorder/BackOff");
            this.GenerateOrders_tips = this.GenerateOrdersPanel.Find("Orders/tips");
            this.GenerateOrders_Submit = this.GenerateOrdersPanel.Find("Submit");
            EffectButtonEvent.Get(this.GenerateOrders_Submit.gameObject).SetTarget(this.GenerateOrders_Submit.gameObject, this.GenerateOrders_Submit.gameObject);
            EffectButtonEvent.Get(this.GenerateOrders_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShowSharePanel);
            this.GenerateOrders_ordernumber = this.GenerateOrdersPanel.Find("Orders/ordernumber");
            this.GenerateOrders_icon = this.GenerateOrdersPanel.Find("Orders/Icon");
            this.GenerateOrders_name = this.GenerateOrdersPanel.Find("Orders/name");
            this.GenerateOrders_CloseBtn = this.GenerateOrdersPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.GenerateOrders_CloseBtn.gameObject).SetTarget(this.GenerateOrders_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.GenerateOrders_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.GenerateOrders_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // Virtual success page: the goods, order id and content nodes are cached, and the
            // service telephone label is filled by text ID.
            this.VirtualSuccessful_Back = this.VirtualSuccessfulPanel.Find("TopBorder/BackOff");
            this.VirtualSuccessful_Submit = this.VirtualSuccessfulPanel.Find("Submit");
            EffectButtonEvent.Get(this.VirtualSuccessful_Submit.gameObject).SetTarget(this.VirtualSuccessful_Submit.gameObject, this.VirtualSuccessful_Submit.gameObject);
            EffectButtonEvent.Get(this.VirtualSuccessful_Submit.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShowSharePanel);
            this.VirtualSuccessful_Icon = this.VirtualSuccessfulPanel.Find("Goods/Icon");
            this.VirtualSuccessful_name = this.VirtualSuccessfulPanel.Find("Goods/name");
            this.VirtualSuccessful_tips = this.VirtualSuccessfulPanel.Find("Goods/tips");
            this.VirtualSuccessful_content = this.VirtualSuccessfulPanel.Find("content");
            this.VirtualSuccessful_num = this.VirtualSuccessfulPanel.Find("Goods/num");
            this.VirtualSuccessful_oderid = this.VirtualSuccessfulPanel.Find("Goods/oderid");
            this.VirtualSuccessful_CloseBtn = this.VirtualSuccessfulPanel.Find("TopBorder/CloseBtn");
            this.VirtualSuccessfulPanel.Find("content/Service telephone").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120082");
            EffectButtonEvent.Get(this.VirtualSuccessful_CloseBtn.gameObject).SetTarget(this.VirtualSuccessful_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.VirtualSuccessful_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.VirtualSuccessful_CloseBtn.gameObject).IsPressTruePlaySound = false;
            // Order list page. Its back button returns to the main page through SetBtnNor, and its
            // close button goes to the lobby handler.
            this.OrderList_Back = this.OrderListPanel.Find("TopBorder/BackOff");
            this.OrderList_ProgressBar = this.OrderListPanel.Find("ProgressBar");
            this.OrderList_ItemUITable = this.OrderListPanel.Find("ItemScrollView/UITable");
            this.OrderList_Wallet = this.OrderListPanel.Find("TopBorder/Wallet");
            this.OrderList_PlayerID = this.OrderListPanel.Find("TopBorder/ID");
            this.OrderList_ticps = this.OrderListPanel.Find("ticps");
            this.OrderList_biaoti1 = this.OrderListPanel.Find("biaoti1");
            this.OrderList_CloseBtn = this.OrderListPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.OrderList_CloseBtn.gameObject).SetTarget(this.OrderList_CloseBtn.gameObject);
            EffectButtonEvent.Get(this.OrderList_CloseBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.OrderList_CloseBtn.gameObject).IsPressTruePlaySound = false;
            this.OrderList_IDItem = this.OrderListPanel.Find("00");
            // Share page. Its close button calls CloseSharePanel, not the lobby handler that most
            // other close buttons use.
            this.Share_Close = this.SharePanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.Share_Close.gameObject).SetTarget(this.Share_Close.gameObject);
            EffectButtonEvent.Get(this.Share_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.CloseSharePanel);
            EffectButtonEvent.Get(this.Share_Close.gameObject).IsPressTruePlaySound = false;
            this.SavePhotoBtn = this.SharePanel.Find("BottomBorder/SavePhotoBtn");
            EffectButtonEvent.Get(this.SavePhotoBtn.gameObject).SetTarget(this.SavePhotoBtn.gameObject);
            EffectButtonEvent.Get(this.SavePhotoBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShareSavePhoto);
            EffectButtonEvent.Get(this.SavePhotoBtn.gameObject).IsPressTruePlaySound = false;
            this.PasteQQBtn = this.SharePanel.Find("BottomBorder/PasteQQBtn");
            EffectButtonEvent.Get(this.PasteQQBtn.gameObject).SetTarget(this.PasteQQBtn.gameObject);
            EffectButtonEvent.Get(this.PasteQQBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.SharePasteQQ);
            EffectButtonEvent.Get(this.PasteQQBtn.gameObject).IsPressTruePlaySound = false;
            this.Share_FriendsBtn = this.SharePanel.Find("BottomBorder/FriendsBtn");
            EffectButtonEvent.Get(this.Share_FriendsBtn.gameObject).SetTarget(this.Share_FriendsBtn.gameObject, this.Share_FriendsBtn.gameObject);
            EffectButtonEvent.Get(this.Share_FriendsBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShareFriendsBtn);
            this.Share_CircleBtn = this.SharePanel.Find("BottomBorder/CircleBtn");
            EffectButtonEvent.Get(this.Share_CircleBtn.gameObject).SetTarget(this.Share_CircleBtn.gameObject, this.Share_CircleBtn.gameObject);
            EffectButtonEvent.Get(this.Share_CircleBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShareCircleBtn);
            this.SavePictureBtn = this.SharePanel.Find("BottomBorder/SavePictureBtn");
            EffectButtonEvent.Get(this.SavePictureBtn.gameObject).SetTarget(this.SavePictureBtn.gameObject);
            EffectButtonEvent.Get(this.SavePictureBtn.gameObject).SetPlayTweenFinishCallBackWithObj(this.ShareSavePicture);
            EffectButtonEvent.Get(this.SavePictureBtn.gameObject).IsPressTruePlaySound = false;
            // The share buttons' visibility is fixed here. Only PasteQQ and SavePicture are shown;
            // SavePhoto, Friends and Circle are hidden even though their handlers are bound above.
            this.SavePhotoBtn.gameObject.SetActive(false);
            this.PasteQQBtn.gameObject.SetActive(true);
            this.Share_FriendsBtn.gameObject.SetActive(false);
            this.Share_CircleBtn.gameObject.SetActive(false);
            this.SavePictureBtn.gameObject.SetActive(true);
            // Bean-to-card page. Close goes to the lobby handler and back goes to
            // BackOff_MainPanel. BeanToCard_Btn is cached without a handler, and the tips label
            // gets its text by ID.
            this.BeanToCard_Close = this.BeanToCardPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.BeanToCard_Close.gameObject).SetTarget(this.BeanToCard_Close.gameObject);
            EffectButtonEvent.Get(this.BeanToCard_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.BeanToCard_Close.gameObject).IsPressTruePlaySound = false;
            this.BeanToCard_BackOff = this.BeanToCardPanel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.BeanToCard_BackOff.gameObject).SetTarget(this.BeanToCard_BackOff.gameObject);
            EffectButtonEvent.Get(this.BeanToCard_BackOff.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_MainPanel);
            EffectButtonEvent.Get(this.BeanToCard_BackOff.gameObject).IsPressTruePlaySound = false;
            this.BeanToCard_Btn = this.BeanToCardPanel.Find("ItemScrollView/Btn");
            this.BeanToCardPanel.Find("ItemScrollView/Grid/tips/text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120112");
            // Address input page. Back calls CloseAddressInputPanel instead of a page-to-page back
            // handler, and close goes to the lobby.
            this.AddressInputPage_Back = this.AddressInputPanel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.AddressInputPage_Back.gameObject).SetTarget(this.AddressInputPage_Back.gameObject);
            EffectButtonEvent.Get(this.AddressInputPage_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.CloseAddressInputPanel);
            EffectButtonEvent.Get(this.AddressInputPage_Back.gameObject).IsPressTruePlaySound = false;
            this.AddressInputPage_Close = this.AddressInputPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.AddressInputPage_Close.gameObject).SetTarget(this.AddressInputPage_Close.gameObject);
            EffectButtonEvent.Get(this.AddressInputPage_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.AddressInputPage_Close.gameObject).IsPressTruePlaySound = false;
            // The shop-choice pages form a chain whose back buttons step one page up.
            // ChoiceLatelyShop goes back to the second page, AreaList1 to ChoiceLatelyShop,
            // AreaList2 to AreaList1, landmarkList1 to AreaList2, landmarkList2 to AreaList1, and
            // ChoiceListShop to landmarkList1. Every close button in the chain calls
            // BackOff_LobbyPanel.
            this.ChoiceLatelyShopPage_Back = this.ChoiceLatelyShopPanel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Back.gameObject).SetTarget(this.ChoiceLatelyShopPage_Back.gameObject);
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_SecondPanel);
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Back.gameObject).IsPressTruePlaySound = false;
            this.ChoiceLatelyShopPage_Close = this.ChoiceLatelyShopPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Close.gameObject).SetTarget(this.ChoiceLatelyShopPage_Close.gameObject);
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Back.gameObject).IsPressTruePlaySound = false;
            // Other calls ChoiceOtherShop, and Next calls SelectShop1.
            this.ChoiceLatelyShopPage_Other = this.ChoiceLatelyShopPanel.Find("Other");
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Other.gameObject).SetTarget(this.ChoiceLatelyShopPage_Other.gameObject, this.ChoiceLatelyShopPage_Other.gameObject);
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Other.gameObject).SetPlayTweenFinishCallBackWithObj(this.ChoiceOtherShop);
            this.ChoiceLatelyShopPage_Next = this.ChoiceLatelyShopPanel.Find("Next");
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Next.gameObject).SetTarget(this.ChoiceLatelyShopPage_Next.gameObject, this.ChoiceLatelyShopPage_Next.gameObject);
            EffectButtonEvent.Get(this.ChoiceLatelyShopPage_Next.gameObject).SetPlayTweenFinishCallBackWithObj(this.SelectShop1);
            this.ChoiceLatelyShopPage_shop1 = this.ChoiceLatelyShopPanel.Find("Information/Shop1");
            // Shop1 and Shop2 share SelectLately through plain clicks. The clicked row reaches the
            // handler as its GameObject argument.
            UIEventListener.Get(this.ChoiceLatelyShopPage_shop1.gameObject).onClick += this.SelectLately;
            this.ChoiceLatelyShopPage_shop2 = this.ChoiceLatelyShopPanel.Find("Information/Shop2");
            UIEventListener.Get(this.ChoiceLatelyShopPage_shop2.gameObject).onClick += this.SelectLately;
            this.ChoiceAreaList1Page_Back = this.ChoiceAreaList1Panel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.ChoiceAreaList1Page_Back.gameObject).SetTarget(this.ChoiceAreaList1Page_Back.gameObject);
            EffectButtonEvent.Get(this.ChoiceAreaList1Page_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOfChoiceLatelyShopPage);
            this.ChoiceAreaList1Page_Close = this.ChoiceAreaList1Panel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ChoiceAreaList1Page_Close.gameObject).SetTarget(this.ChoiceAreaList1Page_Close.gameObject);
            EffectButtonEvent.Get(this.ChoiceAreaList1Page_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            // Each list page in the chain keeps a titel label under Information.
            this.ChoiceAreaList1Page_titel = this.ChoiceAreaList1Panel.Find("Information/titel");
            this.ChoiceAreaList1Page_titel.GetComponent<UILabel>().text = TextManager.Instance.GetByID("");
            this.ChoiceAreaList2Page_Back = this.ChoiceAreaList2Panel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.ChoiceAreaList2Page_Back.gameObject).SetTarget(this.ChoiceAreaList2Page_Back.gameObject);
            EffectButtonEvent.Get(this.ChoiceAreaList2Page_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOfChoiceAreaList1Page);
            this.ChoiceAreaList2Page_Close = this.ChoiceAreaList2Panel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ChoiceAreaList2Page_Close.gameObject).SetTarget(this.ChoiceAreaList2Page_Close.gameObject);
            EffectButtonEvent.Get(this.ChoiceAreaList2Page_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            this.ChoiceAreaList2Page_titel = this.ChoiceAreaList2Panel.Find("Information/titel");
            this.ChoicelandmarkList1Panel_Back = this.ChoicelandmarkList1Panel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.ChoicelandmarkList1Panel_Back.gameObject).SetTarget(this.ChoicelandmarkList1Panel_Back.gameObject);
            EffectButtonEvent.Get(this.ChoicelandmarkList1Panel_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOfChoiceAreaList2Page);
            this.ChoicelandmarkList1Panel_Close = this.ChoicelandmarkList1Panel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ChoicelandmarkList1Panel_Close.gameObject).SetTarget(this.ChoicelandmarkList1Panel_Close.gameObject);
            EffectButtonEvent.Get(this.ChoicelandmarkList1Panel_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            this.ChoicelandmarkList1Panel_titel = this.ChoicelandmarkList1Panel.Find("Information/titel");
            this.ChoicelandmarkList2Panel_Back = this.ChoicelandmarkList2Panel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.ChoicelandmarkList2Panel_Back.gameObject).SetTarget(this.ChoicelandmarkList2Panel_Back.gameObject);
            EffectButtonEvent.Get(this.ChoicelandmarkList2Panel_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOfChoiceAreaList1Page);
            this.ChoicelandmarkList2Panel_Close = this.ChoicelandmarkList2Panel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ChoicelandmarkList2Panel_Close.gameObject).SetTarget(this.ChoicelandmarkList2Panel_Close.gameObject);
            EffectButtonEvent.Get(this.ChoicelandmarkList2Panel_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            this.ChoicelandmarkList2Panel_titel = this.ChoicelandmarkList2Panel.Find("Information/titel");
            this.ChoiceListShopPage_Back = this.ChoiceListShopPanel.Find("TopBorder/BackOff");
            EffectButtonEvent.Get(this.ChoiceListShopPage_Back.gameObject).SetTarget(this.ChoiceListShopPage_Back.gameObject);
            EffectButtonEvent.Get(this.ChoiceListShopPage_Back.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOfChoicelandmarkList1Page);
            this.ChoiceListShopPage_Close = this.ChoiceListShopPanel.Find("TopBorder/CloseBtn");
            EffectButtonEvent.Get(this.ChoiceListShopPage_Close.gameObject).SetTarget(this.ChoiceListShopPage_Close.gameObject);
            EffectButtonEvent.Get(this.ChoiceListShopPage_Close.gameObject).SetPlayTweenFinishCallBackWithObj(this.BackOff_LobbyPanel);
            this.ChoiceListShopPage_titel = this.ChoiceListShopPanel.Find("Information/titel");

            // The province, city and area handlers are added to each popup list's onChange, once
            // per form. They are attached only after all nodes above exist. UIPopupList raises
            // onChange when its selected value changes.
            EventDelegate.Add(this.NewAddress_ProvincesList.GetComponent<UIPopupList>().onChange, NewAddressProvincesEvent);
            EventDelegate.Add(this.NewAddress_CityList.GetComponent<UIPopupList>().onChange, NewAddressCityEvent);
            EventDelegate.Add(this.NewAddress_AreaList.GetComponent<UIPopupList>().onChange, NewAddressAreaEvent);

            EventDelegate.Add(this.ModifyAddress_ProvincesList.GetComponent<UIPopupList>().onChange, ModifyAddressProvincesEvent);
            EventDelegate.Add(this.ModifyAddress_CityList.GetComponent<UIPopupList>().onChange, ModifyAddressCityEvent);
            EventDelegate.Add(this.ModifyAddress_AreaList.GetComponent<UIPopupList>().onChange, ModifyAddressAreaEvent);

            // Back buttons are bound through SetBtnNor rather than EffectButtonEvent, and their
            // targets trace the page tree. Order list and second page go back to main. Virtual
            // success, generate orders and entity-shop success go to GenerateOrdersBtnEvent.
            // Phone, pay, QQ, order and graphic details go back to the second page. Consignee info
            // goes to the order page, modify address to consignee info, new address to
            // NewAddressBtn_Back, and main to the lobby.
            SetBtnNor(this.OrderList_Back.gameObject, this.BackOff_MainPanel);
            SetBtnNor(this.VirtualSuccessful_Back.gameObject, this.GenerateOrdersBtnEvent);
            SetBtnNor(this.GenerateOrders_Back.gameObject, this.GenerateOrdersBtnEvent);
            SetBtnNor(this.EntityShopSuccessful_Back.gameObject, this.GenerateOrdersBtnEvent);
            SetBtnNor(this.Second_Back.gameObject, this.BackOff_MainPanel);
            SetBtnNor(this.PhoneInput_Back.gameObject, this.BackOff_SecondPanel);
            SetBtnNor(this.PayInput_Back.gameObject, this.BackOff_SecondPanel);
            SetBtnNor(this.QQInput_Back.gameObject, this.BackOff_SecondPanel);
            SetBtnNor(this.Order_Back.gameObject, this.BackOff_SecondPanel);
            SetBtnNor(this.GraphicDetails_Back.gameObject, this.BackOff_SecondPanel);
            SetBtnNor(this.ConsigneeInfo_Back.gameObject, this.BackOff_OrderPanel);
            SetBtnNor(this.ModifyAddress_Back.gameObject, this.BackOff_ConsigneeInfoEvent);
            SetBtnNor(this.NewAddress_Back.gameObject, this.NewAddressBtn_Back);
            SetBtnNor(this.Main_Back.gameObject, this.BackOff_LobbyPanel);
            // The main page's close node is also registered with InputMng under the same lobby
            // handler.
            InputMng.instance.Add(this.Main_Back.gameObject, this.BackOff_LobbyPanel);

            // These three handlers are added to the static Main.updateEvent, so they run whenever
            // Main raises it. The subscription does not depend on whether the mall is shown, and
            // it lasts until it is removed.
            Main.updateEvent += this.AddData;
            Main.updateEvent += this.SetEntityShopTime;
            Main.updateEvent += this.SetGetverCodeTimer;

            // BImageList and GoodsListInfo are left empty here for later filling; DImageList is
            // refilled just below.
            this.BImageList.Clear();
            this.DImageList.Clear();
            this.GoodsListInfo.Clear();


            // The placeholder texture comes from the Load node's UITexture. The explicit cast
            // throws if that mainTexture is not a Texture2D.
            this.loading = (Texture2D)(this.MallPanel.Find("Load").GetComponent<UITexture>().mainTexture);
            // Collects the nine detail image slots, named 0 through 8 under the PC table, into
            // DImageList so that index k holds child k. A missing child is found as null and added
            // as null, so the list still has nine entries. The activation and table assignment
            // inside the loop leave the same state on every pass.
            for (int k = 0; k < 9; k++)
            {
                this.GraphicDetailsPanel.Find("PCItemScrollView").gameObject.SetActive(true);
                this.GraphicDetailsPanel.Find("MItemScrollView").gameObject.SetActive(false);
                this.GraphicDetails_Table = this.GraphicDetailsPanel.Find("PCItemScrollView/UITable");
                Transform i = this.GraphicDetailsPanel.Find("PCItemScrollView/UITable/" + k.ToString());

                this.DImageList.Add(i);
            }
            // The main page's child named 0 is kept in ItemPrefab as the item template.
            this.ItemPrefab = this.MainPanel.Find("0");
            // Both arrays are sized from the current child count of their Table nodes, so adding a
            // tab to the prefab grows them without a code change.
            this.leftCategoryList = new Transform[this.MainPanel.Find("ScreeningPanel/LeftCategoryPanel/Table/").childCount];
            this.topSortingList = new Transform[this.MainPanel.Find("ScreeningPanel/SortingPanel/Table/").childCount];
            // Sorting tabs are found by name, so the children must be named 0 to count minus 1.
            // With 3 children the loop finds 0, 1 and 2; a child with any other name leaves a null
            // entry, and the selecticon lookup on it throws. Every tab starts with its selection
            // icon disabled and is bound to SetSortingSelectedEvent.
            for (int i = 0; i < topSortingList.Length; i++)
            {
                this.topSortingList[i] = this.MainPanel.Find("ScreeningPanel/SortingPanel/Table/" + i.ToString());
                this.topSortingList[i].Find("selecticon").GetComponent<UISprite>().enabled = false;
                EffectButtonEvent.Get(this.topSortingList[i].gameObject).SetTarget(this.topSortingList[i].gameObject);
                EffectButtonEvent.Get(this.topSortingList[i].gameObject).SetPlayTweenFinishCallBackWithObj(this.SetSortingSelectedEvent);
            }
            // Category tabs are taken by index with GetChild, so only their order matters, not
            // their names. Each one is bound to SetCategorySelectedEvent.
            for (int i = 0; i < leftCategoryList.Length; i++)
            {
                this.leftCategoryList[i] = this.MainPanel.Find("ScreeningPanel/LeftCategoryPanel/Table/").GetChild(i);
                EffectButtonEvent.Get(this.leftCategoryList[i].gameObject).SetTarget(this.leftCategoryList[i].gameObject);
                EffectButtonEvent.Get(this.leftCategoryList[i].gameObject).SetPlayTweenFinishCallBackWithObj(this.SetCategorySelectedEvent);
            }

            // Exactly six address rows, named 0 to 5, are wired. A click on a row calls
            // SelectAddressBtnEvent, and a click on its modify child calls ShowModifyAddressEvent.
            // The rows are added to ConsigneeInfoObjList in that order, so list index i is row i.
            for (int i = 0; i < 6; i++)
            {
                Transform item = this.ConsigneeInfoPanel.Find("AddressScrollView/UITable/" + i.ToString());
                UIEventListener.Get(item.gameObject).onClick += this.SelectAddressBtnEvent;
                UIEventListener.Get(item.Find("modify").gameObject).onClick += this.ShowModifyAddressEvent;
                ConsigneeInfoObjList.Add(item);
            }

            // Drag start and drag finish on the main item list go to ItemDragStarted and
            // ItemDragFinished.
            this.ItemScrollView.GetComponent<UIScrollView>().onDragFinished += this.ItemDragFinished;
            this.ItemScrollView.GetComponent<UIScrollView>().onDragStarted += this.ItemDragStarted;


            // Activation comes last, after every lookup and binding, and only when _isShow was
            // already set. Otherwise this method leaves the view's active state unchanged.
            if (this._isShow)
            {
                this._view.SetActive(true);
            }
        }
    }
}
