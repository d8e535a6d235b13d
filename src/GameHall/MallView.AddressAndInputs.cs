/*
 * Drives the mall view's address pickers, account-entry dialogs, order confirmation, success
 * screens and order-history list by writing NGUI labels, inputs, popups and textures. The
 * province, city and area popups form a chain. Each change handler maps the popup's selected name
 * to an ID via AddressProxy and stores that ID in a hidden "id" UILabel child. It then passes the
 * ID to the next level's list setter, so the stored labels act as shared selection state that
 * later handlers read back. Screen setup methods read the current exchange from MallProxy (style,
 * input values, order info, isAward and exchange flags) and the prize record in _currdetail, which
 * InitOrderConfirmUI loads from MallProxy.detail.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

namespace GameHall
{
    public partial class MallView : ViewBase
    {
        #region NewAddress
        //新增地址     所在地区 ProvincesList列表
        private void NewAddressProvincesEvent()
        {
            // Scans every province for one whose Name equals the popup's selected text and writes
            // the match's ID to the hidden "id" label. With no match the label keeps its earlier
            // ID. With duplicate names the last match wins, because the loop never stops early.
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            var provinces = addressproxy.Provinces;
            List<string> arraylistPro = new List<string>();
            List<string> arraylistProID = new List<string>();
            foreach (var item in provinces.Values)
            {
                if (NewAddress_ProvincesList.GetComponent<UIPopupList>().value == item.Name) //根据UIPopupList选中的名称 寻找对应省ID
                {
                    NewAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text = item.ID;
                }
            }
            // The city list setter receives the stored province ID, not the displayed name, so the
            // city level follows whatever ID the label holds after the scan above.
            SetNewAddress_CityList(NewAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text);
        }
        private void NewAddressCityEvent()
        {
            // City lookup is keyed by the province ID already stored on the province popup's "id"
            // label, so this handler depends on that label being current for the selected
            // province.
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            var citys = addressproxy.GetCitys(NewAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text);
            List<string> arraylistCity = new List<string>();
            List<string> arraylistCityID = new List<string>();
            foreach (var item in citys.Values)
            {
                if (NewAddress_CityList.GetComponent<UIPopupList>().value == item.Name)
                {
                    NewAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = item.ID; //根据UIPopupList选中的名称 寻找对应市ID
                }
            }
            // Passes the resolved city ID on to the area list setter, the second link of the
            // province, city, area chain.
            SetNewAddress_AreaList(NewAddress_CityList.transform.Find("id").GetComponent<UILabel>().text);
        }
        private void NewAddressAreaEvent()
        {
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            // Areas are fetched by the city ID held on the city popup's "id" label; this is the
            // last level, so nothing further is refreshed after the match.
            var areas = addressproxy.GetAreas(NewAddress_CityList.transform.Find("id").GetComponent<UILabel>().text);
            List<string> arraylistArea = new List<string>();
            List<string> arraylistAreaID = new List<string>();
            foreach (var item in areas.Values)
            {
                if (NewAddress_AreaList.GetComponent<UIPopupList>().value == item.Name)
                {
                    NewAddress_AreaList.transform.Find("id").GetComponent<UILabel>().text = item.ID; //根据UIPopupList选中的名称 寻找对应区ID
                }
            }
        }
        #endregion

        #region ModifyAddress
        //修改地址     所在地区 ProvincesList列表
        private void ModifyAddressProvincesEvent()
        {
            // Same name-to-ID scan as the new-address handler, but the matched ID is also kept in
            // prores so it can be tested below without reading the label back.
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            var provinces = addressproxy.Provinces;
            List<string> arraylistPro = new List<string>();
            List<string> arraylistProID = new List<string>();
            string prores = string.Empty;
            foreach (var item in provinces.Values)
            {
                if (ModifyAddress_ProvincesList.GetComponent<UIPopupList>().value == item.Name) //根据UIPopupList选中的名称 寻找对应省ID
                {
                    ModifyAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text = item.ID;
                    prores = item.ID;
                }
            }
            // For these three province IDs the handler stops after storing the ID and does not
            // refresh the city level. If no province matched, prores stays empty, none of these
            // compare equal, and the city setter runs with the label's previous ID.
            if (prores == "820000" || prores == "810000" || prores == "710000")
            {
                return;
            }
            SetModifyAddress_CityList(ModifyAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text);
        }
        //修改地址     所在地区 CityList列表
        private void ModifyAddressCityEvent()
        {
            // A stored province ID of "0" ends the handler before any lookup, so no city search
            // runs against that value.
            if(ModifyAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text=="0")
            {
                return;
            }
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            // Cities come from the province ID stored on the province popup; cityres records the
            // last matching city ID alongside the label write.
            var citys = addressproxy.GetCitys(ModifyAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text);
            List<string> arraylistCity = new List<string>();
            List<string> arraylistCityID = new List<string>();
            string cityres = string.Empty;
            foreach (var item in citys.Values)
            {
                if (ModifyAddress_CityList.GetComponent<UIPopupList>().value == item.Name)
                {
                    ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = item.ID; //根据UIPopupList选中的名称 寻找对应市ID
                    cityres = item.ID;
                }
            }
            // Hands the resolved city ID to SetModifyAddress_AreaList, which returns early when it
            // is "0".
            SetModifyAddress_AreaList(ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text);
        }
        //修改地址     所在地区 AreaList列表
        private void ModifyAddressAreaEvent()
        {
            // Mirrors the city handler's guard: the area lookup only runs when the stored city ID
            // is not "0".
            if (ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text == "0")
            {
                return;
            }
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            var areas = addressproxy.GetAreas(ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text);
            List<string> arraylistArea = new List<string>();
            List<string> arraylistAreaID = new List<string>();
            foreach (var item in areas.Values)
            {
                if (ModifyAddress_AreaList.GetComponent<UIPopupList>().value == item.Name)
                {
                    ModifyAddress_AreaList.transform.Find("id").GetComponent<UILabel>().text = item.ID; //根据UIPopupList选中的名称 寻找对应区ID
                }
            }
        }

        /// <summary>
        /// 初始化地址修改界面信息
        /// </summary>
        private void InitModifyAddressUI(ReceivingInfo rinfo)
        {
            // The error markers on the three text inputs are hidden first, so a previous failed
            // submit does not show on a freshly opened edit form.
            ModifyAddress_NameInput.Find("error").gameObject.SetActive(false);
            ModifyAddress_PhoneInput.Find("error").gameObject.SetActive(false);
            ModifyAddress_AddressInput.Find("error").gameObject.SetActive(false);

            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            var provinces = addressproxy.Provinces;
            List<string> arraylistPro = new List<string>();
            List<string> arraylistProID = new List<string>();
            // Builds parallel name and ID lists in the dictionary's value order; only the name
            // list is given to the popup as its items.
            foreach (var item in provinces.Values)
            {
                arraylistPro.Add(item.Name);
                arraylistProID.Add(item.ID);
            }
            // The record's own ID is kept in a label next to the editable fields, so the form
            // carries which address it was filled from.
            ModifyAddress_ID.GetComponent<UILabel>().text = rinfo.id;
            ModifyAddress_NameInput.GetComponent<UIInput>().value = rinfo.name;
            ModifyAddress_PhoneInput.GetComponent<UIInput>().value = rinfo.phone;
            ModifyAddress_AddressInput.GetComponent<UIInput>().value = rinfo.address;
            //provinces
            ModifyAddress_ProvincesList.GetComponent<UIPopupList>().items = arraylistPro;
            // Each level stores the saved ID in its hidden "id" label before the popup value is
            // set to the name looked up from it. City and area names are resolved together with
            // their parent ID, e.g. GetCity(rinfo.city, rinfo.provinces).
            ModifyAddress_ProvincesList.transform.Find("id").GetComponent<UILabel>().text = rinfo.provinces;
            ModifyAddress_ProvincesList.GetComponent<UIPopupList>().value = GetProvinces(rinfo.provinces);
            //Cities
            ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = rinfo.city;
            ModifyAddress_CityList.GetComponent<UIPopupList>().value = GetCity(rinfo.city, rinfo.provinces);
            //Area
            ModifyAddress_AreaList.transform.Find("id").GetComponent<UILabel>().text = rinfo.area;
            ModifyAddress_AreaList.GetComponent<UIPopupList>().value = GetArea(rinfo.area, rinfo.city);
            // The region input shows the three resolved names joined with no separator, in
            // province, city, area order.
            ModifyAddress_RegionInput.GetComponent<UIInput>().value = GetProvinces(rinfo.provinces) + GetCity(rinfo.city, rinfo.provinces) + GetArea(rinfo.area, rinfo.city);
        }

        /// <summary>
        /// Selects a default area for a city ID. It returns on "0"; otherwise it looks up the
        /// city's areas and writes the first area's ID into the area popup's hidden label. The city
        /// must have at least one area, since indexing [0] on an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetModifyAddress_AreaList(string text)
        {
            if (text == "0")
            {
                return;
            }
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            // The city ID is trimmed before lookup, so surrounding whitespace in the label text
            // does not change the key.
            var areas = addressproxy.GetAreas(text.Trim());
            List<string> arraylistArea = new List<string>();
            List<string> arraylistAreaID = new List<string>();
            foreach (var item in areas.Values)
            {
                arraylistArea.Add(item.Name);
                arraylistAreaID.Add(item.ID);
            }
            if (text == "0")
            {
                ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = text;
            }
            else
            {
                ModifyAddress_AreaList.transform.Find("id").GetComponent<UILabel>().text = arraylistAreaID[0];
            }
        }

        /// <summary>
        /// Picks a default city for a province ID the same way. "0" returns at once; otherwise the
        /// first city ID from GetCitys is stored on the city popup's hidden label, and the province
        /// must have at least one city for the [0] index to succeed. Only that label is written
        /// here; the popup's items and value are not touched.
        /// </summary>
        private void SetModifyAddress_CityList(string text)
        {
            if (text == "0")
            {
                return;
            }
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            var citys = addressproxy.GetCitys(text);
            List<string> arraylistCity = new List<string>();
            List<string> arraylistCityID = new List<string>();
            foreach (var item in citys.Values)
            {
                arraylistCity.Add(item.Name);
                arraylistCityID.Add(item.ID);
            }
            if (text == "0")
            {
                ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = text;
            }
            else
            {
                ModifyAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = arraylistCityID[0];
            }
        }
        #endregion

        #region QQ帐号输入
        private void InitQQInputUI()
        {
            // In award mode the back button is hidden and the close button is passed to InputMng
            // with BackOff_LobbyPanel. Otherwise the back button is shown and passed with
            // BackOff_SecondPanel. The Alipay and phone dialogs below use the same split.
            if (MallProxy.isAward)
            {
                QQInput_Back.gameObject.SetActive(false);
                InputMng.instance.Add(QQInput_CloseBtn.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                QQInput_Back.gameObject.SetActive(true);
                InputMng.instance.Add(QQInput_Back.gameObject, BackOff_SecondPanel);
            }
            // Clearing the value and hiding the error marker on each open keeps a prior entry or
            // validation message from carrying over into the new dialog.
            QQInput_Input.GetComponent<UIInput>().value = string.Empty;
            QQInput_tips.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120115");
            QQInput_Input.Find("error").gameObject.SetActive(false);
        }
        #endregion

        #region 支付宝账户输入
        private void InitPayInputUI()
        {
            // Same award-mode split as the QQ dialog: the close button goes with
            // BackOff_LobbyPanel when isAward is set, and the back button goes with
            // BackOff_SecondPanel otherwise.
            if (MallProxy.isAward)
            {
                PayInput_Back.gameObject.SetActive(false);
                InputMng.instance.Add(PayInput_CloseBtn.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                PayInput_Back.gameObject.SetActive(true);
                InputMng.instance.Add(PayInput_Back.gameObject, BackOff_SecondPanel);
            }
            // Resets the account field and error marker, and loads the Alipay tip text.
            PayInput_Input.GetComponent<UIInput>().value = string.Empty;
            PayInput_tips.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120118");
            PayInput_Input.Find("error").gameObject.SetActive(false);
        }
        #endregion

        #region 移动充值-手机号码输入
        private void InitPhoneInputUI()
        {
            if (MallProxy.isAward)
            {
                PhoneInput_Back.gameObject.SetActive(false);
                InputMng.instance.Add(PhoneInput_CloseBtn.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                PhoneInput_Back.gameObject.SetActive(true);
                InputMng.instance.Add(PhoneInput_Back.gameObject, BackOff_SecondPanel);
            }
            // The tip text depends on the exchange style: "5" and "2" each pick their own text ID,
            // and any other style leaves whatever the tip label already showed.
            if (MallProxy.goodsexchange.style == "5")//移动充值
            {
                PhoneInput_ticp.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120124");
            }
            if (MallProxy.goodsexchange.style == "2")//手机充值
            {
                PhoneInput_ticp.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120121");
            }
            // Re-enables the input's collider, which NGUI needs to receive taps, so the field
            // accepts input even if it was disabled before.
            PhoneInput_Input.GetComponent<Collider>().enabled = true;
            PhoneInput_Input.GetComponent<UIInput>().value = string.Empty;
            PhoneInput_Input.Find("error").gameObject.SetActive(false);
        }
        #endregion

        #region 虚拟物品领奖成功
        /// <summary>
        /// 虚拟物品领奖成功-UI初始化
        /// </summary>
        public void InitVirtualSuccessful()
        {
            // The prize name comes from _currdetail and the order number from
            // MallProxy.ordersinfo, so both must be filled before this runs.
            VirtualSuccessful_name.GetComponent<UILabel>().text = _currdetail.PrizeName;
            VirtualSuccessful_oderid.Find("text").GetComponent<UILabel>().text = MallProxy.ordersinfo.ordernumber;
            // The share button appears only when ShareNote holds something other than "-"; the
            // generated-order and shop success screens use the same test.
            if (_currdetail.ShareNote != "-")
            {
                VirtualSuccessful_Submit.gameObject.SetActive(true);
            }
            else
            {
                VirtualSuccessful_Submit.gameObject.SetActive(false);
            }
            // Styles "2", "4", "5" and "6" each set the tips label to a text entry and the content
            // label to the same entry formatted with the user's input values. Styles "0", "1", "3"
            // and any other value leave both labels unchanged.
            switch (MallProxy.goodsexchange.style)
            {
                case "0"://直接领取
                    break;
                case "1"://QQ表情
                    break;
                case "2"://手机直接冲值
                    VirtualSuccessful_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120123");
                    VirtualSuccessful_content.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120123", MallProxy.goodsexchange.inputvalues);
                    break;
                case "3"://保险箱
                    break;
                case "4"://QQ直接充值
                    VirtualSuccessful_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120117");
                    VirtualSuccessful_content.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120117", MallProxy.goodsexchange.inputvalues);
                    break;
                case "5"://移动手机充值
                    VirtualSuccessful_content.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120126", MallProxy.goodsexchange.inputvalues);
                    VirtualSuccessful_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120126");
                    break;
                case "6"://支付宝
                    VirtualSuccessful_content.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120120", MallProxy.goodsexchange.inputvalues);
                    VirtualSuccessful_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120120");
                    break;
            }

            //图片
            string typename = string.Empty;
            int version = 0;
            // The version string is read by position. For a four-character value starting with "1"
            // and ending in "42", version becomes 42 and typename becomes "png". A string of two
            // characters or fewer keeps version 0, and an empty string throws at Substring. A
            // first character other than "0" or "1" leaves typename empty, so the URL ends in
            // "s_0.".
            if (_currdetail.LImageVersion.Length > 2)
            {
                version = int.Parse(_currdetail.LImageVersion.Remove(0, 2));
            }
            if (_currdetail.LImageVersion.Substring(0, 1) == "0")
            {
                typename = "jpg";
            }
            else if (_currdetail.LImageVersion.Substring(0, 1) == "1")
            {
                typename = "png";
            }
            Order_Commodityicon.GetComponent<UITexture>().mainTexture = loading;
            // The large image s_0 under url plus PrizeID is loaded into VirtualSuccessful_Icon
            // with the version parsed above.
            LoadWebTexture.Instance.LoadTexture2D(VirtualSuccessful_Icon.gameObject, _currdetail.url + _currdetail.PrizeID + "/s_0." + typename, version);
            // The exchange flag picks the title: exchanges get a text-table title and a visible
            // back button, while award claims get a fixed title and no back button.
            if (MallProxy.exchange)
            {
                VirtualSuccessfulPanel.Find("Information/titel").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120072");
                VirtualSuccessful_Back.gameObject.SetActive(true);
            }
            else
            {
                VirtualSuccessfulPanel.Find("Information/titel").GetComponent<UILabel>().text = "领奖成功";
                VirtualSuccessful_Back.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 点击兑换页面
        private void InitOrderConfirmUI()  //虚拟商品兑换确认
        {
            // _currdetail is loaded here from MallProxy.detail. The virtual success and
            // generated-order screens read the same field, so they show the prize set by the last
            // confirmation.
            _currdetail = MallProxy.detail;
            OrderConfirm_name.GetComponent<UILabel>().text = _currdetail.PrizeName;

            PlayerProxy playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            // The wallet label shows the player's PangXie balance as read from PlayerProxy when
            // the screen opens.
            player = playerproxy.MyInfo;
            OrderConfirm_Wallet.Find("text").GetComponent<UILabel>().text = player.PangXie.ToString();

            // Account and tip labels follow the exchange style. "2" and "5" share the same account
            // text ID but differ in tip; "4" and "6" each have their own pair; "0", "1" and "3"
            // leave both labels untouched.
            switch (MallProxy.goodsexchange.style)
            {
                case "0"://直接领取
                    break;
                case "1"://QQ表情
                    break;
                case "2"://手机直接冲值
                    OrderConfirm_account.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120044", MallProxy.goodsexchange.inputvalues);
                    OrderConfirm_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120122");
                    break;
                case "3"://保险箱
                    break;
                case "4"://QQ直接充值
                    OrderConfirm_account.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120046", MallProxy.goodsexchange.inputvalues);
                    OrderConfirm_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120116");
                    break;
                case "5"://移动手机充值
                    OrderConfirm_account.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120044", MallProxy.goodsexchange.inputvalues);
                    OrderConfirm_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120125");
                    break;
                case "6"://支付宝
                    OrderConfirm_account.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120045", MallProxy.goodsexchange.inputvalues);
                    OrderConfirm_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120119");
                    break;
            }
            // The quantity is always written, but the row is hidden in award mode.
            OrderConfirm_num.Find("text").GetComponent<UILabel>().text = MallProxy.goodsexchange.num;
            if (MallProxy.isAward)
            {
                OrderConfirm_num.gameObject.SetActive(false);
            }
            else
            {
                OrderConfirm_num.gameObject.SetActive(true);
            }
            //图片
            string typename = string.Empty;
            int version = 0;
            // Same version-string parsing as the success screen, but it reads SImageVersion and
            // loads the s_1 image.
            if (_currdetail.SImageVersion.Length > 2)
            {
                version = int.Parse(_currdetail.SImageVersion.Remove(0, 2));
            }
            if (_currdetail.SImageVersion.Substring(0, 1) == "0")
            {
                typename = "jpg";
            }
            else if (_currdetail.SImageVersion.Substring(0, 1) == "1")
            {
                typename = "png";
            }
            OrderConfirm_icon.GetComponent<UITexture>().mainTexture = loading;
            LoadWebTexture.Instance.LoadTexture2D(OrderConfirm_icon.gameObject, _currdetail.url + _currdetail.PrizeID + "/s_1." + typename, version);

            // SalesValue must parse as an integer. Above zero, the price row shows PrizeValue and
            // the sales row shows SalesValue while the original-price row is hidden. At zero or
            // below, only the original-price row carries PrizeValue, and in award mode that row is
            // hidden too.
            if (int.Parse(_currdetail.SalesValue) > 0)
            {
                OrderConfirm_originalprice.gameObject.SetActive(false);
                OrderConfirm_price.gameObject.SetActive(true);
                OrderConfirm_price.Find("text").GetComponent<UILabel>().text = _currdetail.PrizeValue;
                OrderConfirm_sales.gameObject.SetActive(true);
                OrderConfirm_sales.Find("text").GetComponent<UILabel>().text = _currdetail.SalesValue;
            }
            else
            {
                if (MallProxy.isAward)
                {
                    OrderConfirm_originalprice.gameObject.SetActive(false);
                }
                else
                {
                    OrderConfirm_originalprice.gameObject.SetActive(true);
                }
                OrderConfirm_originalprice.Find("text").GetComponent<UILabel>().text = _currdetail.PrizeValue;
                OrderConfirm_price.gameObject.SetActive(false);
                OrderConfirm_sales.gameObject.SetActive(false);
            }
            // The submit button text comes from the text table for exchanges and is a fixed claim
            // label otherwise.
            if (MallProxy.exchange)
            {
                OrderConfirm_Submit.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120048");
            }
            else
            {
                OrderConfirm_Submit.Find("text").GetComponent<UILabel>().text = "领奖";
            }
            // Supplier IDs are padded to at least two characters to build the text key: "7"
            // becomes "07" and the key "120907", while "12" gives "120912" unchanged.
            string supplierid = _currdetail.SupplierID;
            if (supplierid.Length < 2)
            {
                supplierid = "0" + supplierid;
            }
            OrderConfirm_Supplier.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("1209" + supplierid);
        }
        #endregion

        #region 订单成功生成页面
        private void InitGenerateOrdersUI()
        {
            // Share button visibility follows ShareNote exactly as on the virtual success screen.
            if (_currdetail.ShareNote != "-")
            {
                GenerateOrders_Submit.gameObject.SetActive(true);
            }
            else
            {
                GenerateOrders_Submit.gameObject.SetActive(false);
            }
            //图片
            string typename = string.Empty;
            int version = 0;
            // The large s_0 image is chosen with the same version-string rules, reading
            // LImageVersion.
            if (_currdetail.LImageVersion.Length > 2)
            {
                version = int.Parse(_currdetail.LImageVersion.Remove(0, 2));
            }
            if (_currdetail.LImageVersion.Substring(0, 1) == "0")
            {
                typename = "jpg";
            }
            else if (_currdetail.LImageVersion.Substring(0, 1) == "1")
            {
                typename = "png";
            }
            GenerateOrders_icon.GetComponent<UITexture>().mainTexture = loading;
            LoadWebTexture.Instance.LoadTexture2D(GenerateOrders_icon.gameObject, _currdetail.url + _currdetail.PrizeID + "/s_0." + typename, version);
            // The bracketed hex prefixes are NGUI colour markup applied to the prize name and the
            // order number.
            GenerateOrders_name.GetComponent<UILabel>().text = "[909090]" + _currdetail.PrizeName;
            GenerateOrders_ordernumber.Find("text").GetComponent<UILabel>().text = "[333333]" + MallProxy.ordersinfo.ordernumber;
            GenerateOrders_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120114");
            // The sibling label "severtal" next to the tips label receives a second text entry.
            GenerateOrders_tips.parent.Find("severtal").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120082");
        }
        #endregion

        #region 积分实物领取成功
        private void InitEntityShopSuccessfulUI()
        {
            if (_currdetail.ShareNote != "-")
            {
                EntityShopSuccessful_Submit.gameObject.SetActive(true);
            }
            else
            {
                EntityShopSuccessful_Submit.gameObject.SetActive(false);
            }
            // Resets getvercodetime to 0 each time this screen opens.
            getvercodetime = 0;
            //图片
            string typename = string.Empty;
            int version = 0;
            if (_currdetail.LImageVersion.Length > 2)
            {
                version = int.Parse(_currdetail.LImageVersion.Remove(0, 2));
            }
            if (_currdetail.LImageVersion.Substring(0, 1) == "0")
            {
                typename = "jpg";
            }
            else if (_currdetail.LImageVersion.Substring(0, 1) == "1")
            {
                typename = "png";
            }
            PlayerProxy playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            player = playerproxy.MyInfo;
            EntityShopSuccessful_Icon.GetComponent<UITexture>().mainTexture = loading;
            LoadWebTexture.Instance.LoadTexture2D(EntityShopSuccessful_Icon.gameObject, _currdetail.url + _currdetail.PrizeID+ "/s_0." + typename, version);
            EntityShopSuccessful_Name.GetComponent<UILabel>().text = _currdetail.PrizeName;
            // The phone is masked as its first three characters, six asterisks and the characters
            // at index 9 and 10, so "12345678901" shows as "123******01". A phone shorter than 11
            // characters throws ArgumentOutOfRangeException.
            EntityShopSuccessfulPanel.Find("Information/codeicon/phone").GetComponent<UILabel>().text = player.Phone.Substring(0,3) + "******" + player.Phone.Substring(9,2);
            EntityShopSuccessful_Oderid.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120142");
            EntityShopSuccessful_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120137");
            // shopdata is a semicolon-separated record that needs at least five fields: index 0
            // names the shop icon file, 1 is the shop name, 3 its address, and 4 an image version
            // string or "-".
            string[] shopdata = MallProxy.ordersinfo.shopdata.Split(';');
            EntityShopSuccessful_shopname.GetComponent<UILabel>().text = shopdata[1];
            EntityShopSuccessful_shopaddress.GetComponent<UILabel>().text = shopdata[3];
            EntityShopSuccessful_shopicon.gameObject.GetComponent<UITexture>().mainTexture = loading;
            // A "-" version means no shop image, so the loading texture set above stays. Otherwise
            // the version is parsed like the prize images and the icon is loaded from the shop
            // folder under Entry.getIconPath.
            if (shopdata[4] != "-")
            {
                string shoptypename = string.Empty;
                int shopversion = 0;
                if (shopdata[4].Length > 2)
                {
                    shopversion = int.Parse(shopdata[4].Remove(0, 2));
                }
                if (shopdata[4].Substring(0, 1) == "0")
                {
                    shoptypename = "jpg";
                }
                else if (shopdata[4].Substring(0, 1) == "1")
                {
                    shoptypename = "png";
                }
                LoadWebTexture.Instance.LoadTexture2D(EntityShopSuccessful_shopicon.gameObject, Entry.getIconPath + "/hall_img/shop/" + shopdata[0] + "." + shoptypename, shopversion);
            }
            else
            {
                EntityShopSuccessful_shopicon.gameObject.GetComponent<UITexture>().mainTexture = loading;
            }
        }
        #endregion

        #region 兑换记录查询
        /// <summary>
        /// 兑换记录查询-UI初始化
        /// </summary>
        private void InitOrderListUI()
        {
            // DectoryOrderListItem runs before the count check, so the empty tip and the header
            // reflect _orderitemlist as it stands after that call.
            DectoryOrderListItem();
           
            // With at least one order the header shows and the empty tip hides; with none, the
            // reverse.
            if (_orderitemlist.Count > 0)
            {
                OrderList_ticps.gameObject.SetActive(false);
                OrderList_biaoti1.gameObject.SetActive(true);
            }
            else
            {
                OrderList_ticps.gameObject.SetActive(true);
                OrderList_biaoti1.gameObject.SetActive(false);
            }
            PlayerProxy playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            player = playerproxy.MyInfo;
            // The wallet text is the PangXie balance passed through FN with a unit suffix
            // appended.
            OrderList_Wallet.Find("text").GetComponent<UILabel>().text = FN(player.PangXie.ToString()) + "螃蟹";
            OrderList_PlayerID.Find("text").GetComponent<UILabel>().text = player.Nick;
            for (int i = 0; i < _orderitemlist.Count; i++)
            {
                // Each order clones the OrderList_IDItem template. Names get a leading zero below
                // 10, so index 3 becomes "03" and 12 stays "12", which keeps text order equal to
                // list order for indices under 100.
                Transform itemgo = UnityEngine.Object.Instantiate(OrderList_IDItem);
                if (i.ToString().Length < 2)
                {
                    itemgo.name = "0" + i.ToString();
                }
                else
                {
                    itemgo.name = i.ToString();
                }
                // Assigning parent keeps the world placement, so local position and scale are
                // reset afterwards to put the row at the table origin at unit scale.
                itemgo.parent = OrderList_ItemUITable;
                itemgo.localPosition = Vector3.zero;
                itemgo.localScale = Vector3.one;
                itemgo.gameObject.SetActive(true);
                itemgo.Find("name").GetComponent<UILabel>().text = _orderitemlist[i].PrizeName;
                //图片
                string typename = string.Empty;
                int version = 0;
                if (_orderitemlist[i].OrdersIcon.Length > 2)
                {
                    version = int.Parse(_orderitemlist[i].OrdersIcon.Remove(0, 2));
                }
                if (_orderitemlist[i].OrdersIcon.Substring(0, 1) == "0")
                {
                    typename = "jpg";
                }
                else if (_orderitemlist[i].OrdersIcon.Substring(0, 1) == "1")
                {
                    typename = "png";
                }
                itemgo.Find("Icon").GetComponent<UITexture>().mainTexture = loading;
                // Order icons come from a fixed "/jpImg/" folder under Entry.getIconPath rather
                // than the prize's url field, using the same version-string rules applied to
                // OrdersIcon.
                LoadWebTexture.Instance.LoadTexture2D(itemgo.Find("Icon").gameObject, Entry.getIconPath + "/jpImg/" + _orderitemlist[i].PrizeID + "/s_0." + typename, version);
                itemgo.Find("amount").Find("text").GetComponent<UILabel>().text = _orderitemlist[i].PrizeValue + "螃蟹";
                itemgo.Find("name").Find("id").GetComponent<UILabel>().text = _orderitemlist[i].OrdersID;
                itemgo.Find("ordertime").Find("text").GetComponent<UILabel>().text = _orderitemlist[i].OrdersTime;
                itemgo.Find("ordernumber").Find("text").GetComponent<UILabel>().text = _orderitemlist[i].OrdersNumber;
                // The raw state code is written first. States "0" to "5" then replace it with a
                // text entry, and any other code stays shown as raw.
                itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = _orderitemlist[i].OrdersState;
                Second_Wallet.Find("text").GetComponent<UILabel>().text = player.PangXie.ToString();
                switch (_orderitemlist[i].OrdersState)
                {
                    case "0"://已领取
                        itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120094");
                        break;
                    case "1"://待处理
                        itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120096");
                        break;
                    case "2"://充值成功
                        itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120098");
                        break;
                    case "3"://订单异常
                        itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120098");
                        break;
                    case "4"://已领取
                        itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120094");
                        break;
                    case "5"://待处理
                        itemgo.Find("orderstate").Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120096");
                        break;
                }
                OrderList.Add(itemgo);
            }
            // repositionNow makes the UITable lay out the new rows on its next update, once all
            // rows are parented.
            OrderList_ItemUITable.GetComponent<UITable>().repositionNow = true;
            // The progress-bar coroutine is started on Main.instance, so it runs on that object
            // rather than on this view.
            Main.instance.StartCoroutine(OrderList_ProgressBarSetVal());
        }
        #endregion
    }
}
