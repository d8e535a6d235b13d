/*
 * Runs the mall screen's panel navigation and form handling as part of MallView. SetPanelShow
 * activates one named panel from _panel and hides every other one. Most Show…Panel methods call
 * it, then fill the panel through an Init method and/or give InputMng a back or close button with
 * its handler. Button handlers read NGUI labels and inputs, copy the values into the static
 * MallProxy.goodsexchange and MallProxy.expressinfo records, and then invoke a delegate field
 * (selectitem, qqsubimt, newaddresssubmit and others) only when that field is set. The MallProxy
 * flags exchange, isAward and isFlick choose which back or close button is visible and where it
 * leads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PeldaVio.Comm;

namespace GameHall
{
    public partial class MallView : ViewBase
    {
        /// <summary>
        /// Coroutine that waits 0.03 seconds and then resets the order-list slider to 0. The
        /// `_view` check skips the reset if the view was torn down during the wait.
        /// </summary>
        private IEnumerator OrderList_ProgressBarSetVal()
        {
            yield return new WaitForSeconds(0.03f);
            if (_view != null)
            {
                OrderList_ProgressBar.GetComponent<UISlider>().value = 0;
            }
        }


        private void InitOrderUI()
        {
            // With no saved receiving address there is nothing to show, so the user is sent to the
            // new-address form. The early return means none of the goodsexchange fields below are
            // written in that case.
            if (receivinflist.Count == 0)
            {
                ShowNewAddressPanel();
                return;
            }
            // Only the first saved address is used to fill the order.
            ReceivingInfo info = receivinflist[0];

            _currdetail = MallProxy.detail;

            Order_Name.GetComponent<UILabel>().text = info.name;
            Order_Phone.GetComponent<UILabel>().text = info.phone;
            // The full address is built by concatenating province, city and area names (resolved
            // from their IDs) with the free-text street address, with no separators added.
            Order_Address.GetComponent<UILabel>().text =
               GetProvinces(info.provinces) + GetCity(info.city, info.provinces) + GetArea(info.area, info.city) + info.address;

            Order_Commodityname.GetComponent<UILabel>().text = _currdetail.PrizeName;


            string tesssstv = string.Empty;
            int maj = 0;
            // LImageVersion carries the image format in its first character and a version number
            // from index 2 onward. For example, "1_7" gives format "1" and maj = int.Parse("7") =
            // 7. Strings of two characters or fewer leave maj at 0. A non-numeric tail makes
            // int.Parse throw.
            if (_currdetail.LImageVersion.Length > 2)
            {
                maj = int.Parse(_currdetail.LImageVersion.Remove(0, 2));

            }

            // Only "0" (jpg) and "1" (png) are recognised. Any other first character leaves the
            // extension empty, so the URL ends in "s_0.". An empty LImageVersion makes Substring
            // throw.
            if (_currdetail.LImageVersion.Substring(0, 1) == "0")
            {
                tesssstv = "jpg";
            }
            else if (_currdetail.LImageVersion.Substring(0, 1) == "1")
            {
                tesssstv = "png";
            }

            // The placeholder `loading` texture is shown until LoadWebTexture fills in the image
            // from url + PrizeID + "/s_0." + extension, passing maj as the version.
            Order_Commodityicon.GetComponent<UITexture>().mainTexture = loading;
            LoadWebTexture.Instance.LoadTexture2D(Order_Commodityicon.gameObject, _currdetail.url + _currdetail.PrizeID + "/s_0." + tesssstv, maj);

            // A positive SalesValue means a sale price applies. Only the Sales block is shown,
            // while the price and original-price labels are still filled but hidden. SalesValue
            // must parse as an integer, otherwise int.Parse throws here.
            if (int.Parse(_currdetail.SalesValue) > 0)
            {
                Order_Price.gameObject.SetActive(false);
                // The NGUI markup "[s]" strikes the text through and "[888888]" colours it grey.
                Order_Price.Find("text").GetComponent<UILabel>().text = "[s][888888]" + _currdetail.PrizeValue;

                Order_Sales.gameObject.SetActive(true);
                Order_Sales.Find("text").GetComponent<UILabel>().text = _currdetail.SalesValue;

                Order_Originalprice.gameObject.SetActive(false);
                Order_Originalprice.Find("text").GetComponent<UILabel>().text = _currdetail.PrizeValue;
            }
            else
            {
                Order_Price.gameObject.SetActive(false);
                Order_Price.Find("text").GetComponent<UILabel>().text = "[s][888888]" + _currdetail.PrizeValue;

                Order_Sales.gameObject.SetActive(false);
                Order_Sales.Find("text").GetComponent<UILabel>().text = _currdetail.SalesValue;

                // Without a sale, award orders hide both the original price and the settlement
                // "num" row. Normal purchases show both.
                if (MallProxy.isAward)
                {
                    Order_Originalprice.gameObject.SetActive(false);
                    OrderPanel.Find("Information/SettlementInfo/num").gameObject.SetActive(false);
                }
                else
                {
                    Order_Originalprice.gameObject.SetActive(true);
                    OrderPanel.Find("Information/SettlementInfo/num").gameObject.SetActive(true);
                }
                Order_Originalprice.Find("text").GetComponent<UILabel>().text = _currdetail.PrizeValue;
            }

            MallProxy.goodsexchange.id = _currdetail.PrizeID;

            string suid = _currdetail.SupplierID;
            // Supplier IDs are padded to two digits to build the text key. For example, "3"
            // becomes "03" and the lookup key "120903"; "12" gives "120912".
            if (suid.Length < 2)
            {
                suid = "0" + suid;
            }
            Order_Supplier.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("1209" + suid);

            // The charged value follows the same rule as the display above: SalesValue when it is
            // positive, otherwise PrizeValue.
            if (int.Parse(_currdetail.SalesValue) > 0)
            {
                MallProxy.goodsexchange.prizevalue = _currdetail.SalesValue;
            }
            else
            {
                MallProxy.goodsexchange.prizevalue = _currdetail.PrizeValue;
            }
            MallProxy.goodsexchange.num = "1";
            // inputvalues carries the chosen address's id for physical orders. The QQ, pay and
            // phone handlers reuse this field for their typed input.
            MallProxy.goodsexchange.inputvalues = info.id;
            MallProxy.goodsexchange.phone = info.phone;
            MallProxy.goodsexchange.name = info.name;
            // The address sent with the exchange is read from the "address" label next to
            // Order_NextBtn, not from the Order_Address text composed above.
            MallProxy.goodsexchange.address = Order_NextBtn.parent.Find("address").GetComponent<UILabel>().text;
        }

        #region Share Panel

        /// <summary>
        /// Hides the reward tip badge on the share panel's circle button.
        /// </summary>
        public void CloseCircleTips()
        {
            SharePanel.Find("BottomBorder/CircleBtn/tips").gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the share panel from MallProxy.detail for the name and reward. The image comes
        /// from _currdetail, which InitOrderUI assigns from MallProxy.detail, so the two describe
        /// the same item only when that assignment has already run.
        /// </summary>
        private void InitShareUI()
        {
            SharePanel.Find("TopBorder/iconbk/text").GetComponent<UILabel>().text = MallProxy.detail.PrizeName;
            SharePanel.Find("BottomBorder/CircleBtn/tips/text").GetComponent<UILabel>().text = "+" + MallProxy.detail.ShareReward;
            // The reward tip stays hidden when ShareReward is "0" or empty. It also stays hidden
            // when GameClient.hall_userinfo[9] equals 1, and is shown in every other case.
            if (MallProxy.detail.ShareReward == "0" || MallProxy.detail.ShareReward == string.Empty)
            {
                SharePanel.Find("BottomBorder/CircleBtn/tips").gameObject.SetActive(false);
            }
            else
            {
                if (GameClient.hall_userinfo[9] == 1)
                {
                    SharePanel.Find("BottomBorder/CircleBtn/tips").gameObject.SetActive(false);
                }
                else
                {
                    SharePanel.Find("BottomBorder/CircleBtn/tips").gameObject.SetActive(true);
                }
            }

            string testv = string.Empty;
            int maj = 0;
            // Same LImageVersion decoding as in InitOrderUI: first character "0" means jpg and "1"
            // means png, and the digits from index 2 give the version.
            if (_currdetail.LImageVersion.Length > 2)
            {
                maj = int.Parse(_currdetail.LImageVersion.Remove(0, 2));

            }

            if (_currdetail.LImageVersion.Substring(0, 1) == "0")
            {
                testv = "jpg";
            }
            else if (_currdetail.LImageVersion.Substring(0, 1) == "1")
            {
                testv = "png";
            }
            GameObject sharegouse = SharePanel.Find("TopBorder/iconbk/icon").gameObject;

            Order_Commodityicon.GetComponent<UITexture>().mainTexture = loading;
            // The fetched image goes to the share panel's own icon object, while the loading
            // placeholder above is assigned to Order_Commodityicon.
            LoadWebTexture.Instance.LoadTexture2D(sharegouse, _currdetail.url + _currdetail.PrizeID + "/s_0." + testv, maj);
        }

        #endregion

        #region BeanToCard

        private void InitFlickingUI()
        {

        }

        #endregion

        #region FlickingSuccessful

        private void InitFlickingSuccessfulUI()
        {

        }

        #endregion

        /// <summary>
        /// Opening the left category panel only plays the top sorting panel's close tween.
        /// </summary>
        private void LeftCategoryPanelOpen(GameObject go)
        {
            TopSortingPanelClose(go);
        }

        private void LeftCategoryPanelClose(GameObject go)
        {

        }

        /// <summary>
        /// Acts as a toggle. The first press plays the sorting panel forward, marks it open and
        /// shows the dark backdrop. A press while it is open goes through CloseBlackBGEvent, which
        /// closes it and clears _bTopSortingPanelOpen.
        /// </summary>
        private void TopSortingPanelOpen(GameObject go)
        {
            if (!_bTopSortingPanelOpen)
            {
                _bTopSortingPanelOpen = true;
                Main_TopSortingPanel.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
                Main_TopSortingPanel.GetComponent<UIPlayTween>().Play(true);
                SetMain_BlackBG_Open();
                string currsortingtctext = ChangeTheTextcolor(Main_TypeOfBtn.Find("text").GetComponent<UILabel>().text);
            }
            else
            {
                CloseBlackBGEvent(go);
            }
        }

        /// <summary>
        /// Plays the sorting panel tween in reverse. It does not touch _bTopSortingPanelOpen;
        /// SelectSortingBtnEvent resets that flag.
        /// </summary>
        private void TopSortingPanelClose(GameObject go)
        {
            Main_TopSortingPanel.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
            Main_TopSortingPanel.GetComponent<UIPlayTween>().Play(true);
        }

        private void SetMain_BlackBG_Open()
        {
            Main_BlackBG.gameObject.SetActive(true);
        }

        private void SetMain_BlackBG_Close()
        {
            Main_BlackBG.gameObject.SetActive(false);
        }

        private void InitCategoryData()
        {

        }

        /// <summary>
        /// The button's GameObject name is the category key. The delegate is called first, then the
        /// current item list is cleared, the loading indicator is shown and the button highlight is
        /// updated.
        /// </summary>
        private void SetCategorySelectedEvent(GameObject go)
        {
            if (setcategory != null)
            {
                setcategory(go.name);

                DestroyItemList();
                Main_Loading.gameObject.SetActive(true);
                currcategory = go.name;
                SelectCategoryBtnEvent(go);
            }
        }

        /// <summary>
        /// Like category selection, but it also calls UIMask.Instance.Lock with "MallMediator" and
        /// 20, collapses the sorting panel, and removes the backdrop before re-marking the sorting
        /// buttons.
        /// </summary>
        private void SetSortingSelectedEvent(GameObject go)
        {
            if (setsorting != null)
            {
                setsorting(go.name);
                Main_Loading.gameObject.SetActive(true);

                UIMask.Instance.Lock("MallMediator", 20);
                DestroyItemList();
                currsorting = go.name;
                TopSortingPanelClose(go);
                CloseBlackBG();
                SelectSortingBtnEvent(go);
            }
        }

        /// <summary>
        /// Before leaving for the lobby, the backdrop and sorting panel are closed so they are not
        /// left open. This happens only when a close delegate is set.
        /// </summary>
        private void BackOff_LobbyPanel(GameObject go)
        {
            if (close != null)
            {
                CloseBlackBGEvent(go);
                close(true);
            }
        }
        private void ScanningBtnEvent(GameObject go)
        {
            if (scanning != null)
            {
                // SetPanelShow with an empty name matches no panel key, so every mall panel is
                // hidden before scanning starts.
                SetPanelShow(string.Empty);
                scanning();
            }
        }
        private void BackOff_OrderPanel(GameObject go)
        {
            SetPanelShow("OrderPanel");
        }

        /// <summary>
        /// Returning to the main panel re-reads the player's PangXie balance from PlayerProxy, so
        /// the wallet label reflects any spending in the sub-panels. It then gives InputMng the
        /// main back button with the lobby-exit handler.
        /// </summary>
        private void BackOff_MainPanel(GameObject go)
        {
            SetPanelShow("MainPanel");
            PlayerProxy tplayproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            player = tplayproxy.MyInfo;
            Main_Wallet.Find("text").GetComponent<UILabel>().text = FN(player.PangXie.ToString());
            InputMng.instance.Add(Main_Back.gameObject, BackOff_LobbyPanel);
        }

        private void ShowSharePanel(GameObject go)
        {

            // The three submit buttons of the success and order panels are hidden while the share
            // panel is up.
            VirtualSuccessful_Submit.gameObject.SetActive(false);
            GenerateOrders_Submit.gameObject.SetActive(false);
            EntityShopSuccessful_Submit.gameObject.SetActive(false);
            SharePanel.gameObject.SetActive(true);
            SharePanel.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
            SharePanel.GetComponent<UIPlayTween>().Play(true);

            // InitShareUI runs after the panel is activated and before InitPageToWeiChat.
            InitShareUI();

            InitPageToWeiChat();
            InputMng.instance.Add(Share_Close.gameObject, CloseSharePanel);
        }

        private void BackOff_OrderListPanel(GameObject go)
        {
            SetPanelShow("OrderListPanel");
        }

        private void BackOff_SecondPanel(GameObject go)
        {
            // The graphic-details progress bar is reset to 0 before returning, so it starts from 0
            // the next time that panel is opened.
            GraphicDetails_ProgressBar.GetComponent<UIProgressBar>().value = 0;
            ShowSecondPanel();
        }

        private void BackOff_ConsigneeInfoEvent(GameObject go)
        {
            ShowConsigneeInfoPanel();
        }

        /// <summary>
        /// Back from the new-address form returns to the address list when at least one address
        /// exists. With no addresses it goes back to the second panel.
        /// </summary>
        private void NewAddressBtn_Back(GameObject go)
        {
            if (receivinflist.Count > 0)
            {
                ShowConsigneeInfoPanel();
            }
            else
            {
                BackOff_SecondPanel(go);
            }
        }

        private void OrderSubimtBtnEvent(GameObject go)
        {
            if (ordersubimt != null)
            {
                ordersubimt();
            }
        }

        private void GenerateOrdersBtnEvent(GameObject go)
        {
            if (generateordersevent != null)
            {
                generateordersevent();
            }
        }

        private void FlickingAddBtnEvent(GameObject go)
        {
        }

        private void FlickingReductionBtnEvent(GameObject go)
        {
        }

        /// <summary>
        /// QQ, pay and phone submissions all set a quantity of "1", put the typed value into
        /// goodsexchange.inputvalues, and then call the same qqsubimt delegate.
        /// </summary>
        private void QQSubimtBtnEvent(GameObject go)
        {
            if (qqsubimt != null)
            {
                MallProxy.goodsexchange.num = "1";
                MallProxy.goodsexchange.inputvalues = QQInput_Input.GetComponent<UIInput>().value;
                qqsubimt();
            }
        }
        private void PaySubimtBtnEvent(GameObject go)
        {
            if (qqsubimt != null)
            {
                MallProxy.goodsexchange.num = "1";
                MallProxy.goodsexchange.inputvalues = PayInput_Input.GetComponent<UIInput>().value;
                qqsubimt();
            }
        }
        private void PhoneSubimtBtnEvent(GameObject go)
        {
            if (qqsubimt != null)
            {
                MallProxy.goodsexchange.num = "1";
                MallProxy.goodsexchange.inputvalues = PhoneInput_Input.GetComponent<UIInput>().value;
                qqsubimt();
            }
        }
        /// <summary>
        /// Validates the new-address form before calling newaddresssubmit. The first argument is
        /// the fixed string "0", where the modify flow passes the record's ID label.
        /// </summary>
        private void SendNewAddress_SubmitBtnEvent(GameObject go)
        {
            if (newaddresssubmit != null)
            {
                string test = "0";
                string testname = NewAddress_NameInput.GetComponent<UIInput>().value;
                string testphone = NewAddress_PhoneInput.GetComponent<UIInput>().value;
                // Province, city and area are taken from the hidden "id" labels of their pickers,
                // not from the visible names.
                string testprovince = NewAddress_ProvincesList.Find("id").GetComponent<UILabel>().text;
                string testcity = NewAddress_CityList.Find("id").GetComponent<UILabel>().text;
                string testarea = NewAddress_AreaList.Find("id").GetComponent<UILabel>().text;
                string testaddress = NewAddress_AddressInput.GetComponent<UIInput>().value;
                // Every space is stripped from the street address. An address made only of spaces
                // therefore counts as empty and fails validation.
                testaddress = testaddress.Replace(" ", string.Empty);
                string testregion = NewAddress_RegionInput.GetComponent<UIInput>().value;
                // All seven fields, including the region input, must be non-empty. The region
                // value is checked here but is not passed to the delegate.
                if (testname != string.Empty && testphone != string.Empty && testprovince != string.Empty && testcity != string.Empty &&
                    testarea != string.Empty && testaddress != string.Empty && testregion != string.Empty)
                {
                    newaddresssubmit(test, testprovince, testcity,
                                    testarea, testaddress, testname, testphone);
                }
                else
                {
                    // On a missing field, an alert built from two TextManager entries is sent
                    // through GameFacade's notification instead of submitting.
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("120087")));
                }
            }

        }

        private void FlickingSubmitBtnEvent(GameObject go)
        {

        }

        /// <summary>
        /// Same validation and space stripping as the new-address form. It passes the existing
        /// record's ID from ModifyAddress_ID so the delegate knows which address to update.
        /// </summary>
        private void SendModifyAddress_SubmitBtnEvent(GameObject go)
        {
            if (modifyaddresssubmit != null)
            {
                string testid = ModifyAddress_ID.GetComponent<UILabel>().text;
                string testname = ModifyAddress_NameInput.GetComponent<UIInput>().value;
                string testphone = ModifyAddress_PhoneInput.GetComponent<UIInput>().value;
                string testprovince = ModifyAddress_ProvincesList.Find("id").GetComponent<UILabel>().text;
                string testcity = ModifyAddress_CityList.Find("id").GetComponent<UILabel>().text;
                string testarea = ModifyAddress_AreaList.Find("id").GetComponent<UILabel>().text;
                string testaddress = ModifyAddress_AddressInput.GetComponent<UIInput>().value;
                testaddress = testaddress.Replace(" ", string.Empty);
                string testregion = ModifyAddress_RegionInput.GetComponent<UIInput>().value;
                if (testname != string.Empty && testphone != string.Empty && testprovince != string.Empty && testcity != string.Empty &&
                    testarea != string.Empty && testaddress != string.Empty && testregion != string.Empty)
                {
                    modifyaddresssubmit(testid, testprovince, testcity,
                                    testarea, testaddress, testname, testphone);
                }
                else
                {
                    GameFacade.Instance.SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("120087")));
                }
            }
        }

        private void CloseBlackBG()
        {
            SetMain_BlackBG_Close();
        }

        /// <summary>
        /// Handler shared by the backdrop and the sorting toggle. It hides the backdrop, reverses
        /// the sorting tween, and re-marks the sorting buttons against go's name. If go is not a
        /// sorting button, no sorting button matches, so every one is drawn unselected.
        /// </summary>
        private void CloseBlackBGEvent(GameObject go)
        {
            CloseBlackBG();
            TopSortingPanelClose(go);
            SelectSortingBtnEvent(go);
        }

        /// <summary>
        /// Exactly the button whose name equals go.name gets the first sprite, and all the others
        /// get the second. `category` is stored via int.Parse, so "03" becomes "3", and a
        /// non-numeric name throws.
        /// </summary>
        private void SelectCategoryBtnEvent(GameObject go)
        {
            for (int i = 0; i < leftCategoryList.Length; i++)
            {
                if (go.name == leftCategoryList[i].name)
                {
                    category = int.Parse(go.name).ToString();
                    leftCategoryList[i].GetComponent<UISprite>().spriteName = "红色按钮";
                }
                else
                {
                    leftCategoryList[i].GetComponent<UISprite>().spriteName = "黄色按钮";
                }
            }
        }

        /// <summary>
        /// Clears the open flag before looping, so the next TopSortingPanelOpen call opens the
        /// panel again.
        /// </summary>
        private void SelectSortingBtnEvent(GameObject go)
        {
            _bTopSortingPanelOpen = false;
            for (int i = 0; i < topSortingList.Length; i++)
            {

                if (go.name == topSortingList[i].name)
                {
                    topSortingList[i].Find("selecticon").GetComponent<UISprite>().enabled = true;

                    // Any existing colour tag is stripped before the new one is prefixed. Without
                    // this, repeated selections would stack tags such as "[fd4e02][010101]…".
                    string newcurrsortingtctext = ChangeTheTextcolor(topSortingList[i].Find("text").GetComponent<UILabel>().text);

                    topSortingList[i].Find("text").GetComponent<UILabel>().text = "[fd4e02]" + newcurrsortingtctext;

                    sorting = go.name.ToString();
                }
                else
                {
                    topSortingList[i].Find("selecticon").GetComponent<UISprite>().enabled = false;

                    string currsortingtctext = ChangeTheTextcolor(topSortingList[i].Find("text").GetComponent<UILabel>().text);

                    topSortingList[i].Find("text").GetComponent<UILabel>().text = "[010101]" + currsortingtctext;
                }
            }

            SetMain_BlackBG_Close();
        }

        /// <summary>
        /// Removes 8 characters starting at the first '[', which is the length of a "[rrggbb]"
        /// colour tag. For example, "[fd4e02]Price" becomes "Price". Text without both '[' and ']'
        /// is returned unchanged, and an empty string returns empty. A shorter tag near the end of
        /// the string makes Remove throw.
        /// </summary>
        private string ChangeTheTextcolor(string str)
        {
            if (str != string.Empty)
            {
                if (str.Length < 1)
                {
                    return string.Empty;
                }
                int currsortingtctextindexa = str.IndexOf('[');
                int currsortingtctextindexb = str.IndexOf(']');
                if (currsortingtctextindexa < 0 || currsortingtctextindexb < 0)
                {
                    return str;
                }
                else
                {
                    str = str.Remove(currsortingtctextindexa, 8);
                    return str;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The address row's hidden "id" label is what the selectaddress delegate receives.
        /// </summary>
        private void SelectAddressBtnEvent(GameObject go)
        {
            if (selectaddress != null)
            {
                selectaddress(go.transform.Find("id").GetComponent<UILabel>().text);
            }
        }

        /// <summary>
        /// Converts a minute count into at most two units, each number followed by a fixed
        /// TextManager entry. `color` is put before the first number, and `cc` (defaulting to
        /// "[-][242424]" when a colour is given) goes after it. For example, 1500 gives d=1, h=1,
        /// m=0 (day and hour), 1441 gives d=1, h=0, m=1 (day and minute), 90 gives h=1, m=30, 45
        /// gives minutes only, and 0 gives an empty string.
        /// </summary>
        private string ChangeTheMinutesToDay(string str, string color = "", string cc = "")
        {
            int num = int.Parse(str);

            if (color != string.Empty && cc == string.Empty)
            {
                cc = "[-][242424]";
            }
            int m = 0;
            int h = 0;
            int d = 0;

            // The remainder arithmetic keeps h in 0–23 and m in 0–59. For example, 2000 gives d=1,
            // h=(2000-1440)/60=9 and m=2000-1440-540=20.
            d = num / (24 * 60);
            h = (num - d * 24 * 60) / 60;
            m = num - d * 24 * 60 - h * 60;
            str = string.Empty;
            if (d != 0)
            {
                if (h != 0)
                {
                    str = color + d.ToString() + cc + TextManager.Instance.GetByID("260012") + h.ToString() + TextManager.Instance.GetByID("260013");
                }
                else if (m != 0)
                {
                    str = color + d.ToString() + cc + TextManager.Instance.GetByID("260012") + m.ToString() + TextManager.Instance.GetByID("260014");
                }
                else
                {
                    // A whole number of days prints only the day count, without `cc` after it.
                    str = color + d.ToString() + TextManager.Instance.GetByID("260012");
                }
            }
            else
                if (d != 0 && m != 0)
                {
                    str = color + d.ToString() + cc + TextManager.Instance.GetByID("260012") + m.ToString() + TextManager.Instance.GetByID("260014");
                }
                else if (h != 0 && m != 0)
                {
                    // Reached only when d is 0. Hours and minutes together are shown when both are
                    // non-zero; otherwise the single non-zero unit is shown.
                    str = color + h.ToString() + cc + TextManager.Instance.GetByID("260013") + m.ToString() + TextManager.Instance.GetByID("260014");
                }
                else if (d != 0)
                {
                    str = color + h.ToString() + cc + TextManager.Instance.GetByID("260013");
                }
                else if (h != 0)
                {
                    str = color + h.ToString() + cc + TextManager.Instance.GetByID("260013");
                }
                else if (m != 0)
                {
                    str = color + m.ToString() + cc + TextManager.Instance.GetByID("260014");
                }

            return str;
        }

        private void GraphicDetails_SubmitBtnEvent(GameObject go)
        {
            ShowGraphicDetailsPanel();
            InitGraphicDetailsUI();
        }


        /// <summary>
        /// The item's hidden "ID" label goes to the selectitem delegate. Its "Describing" text is
        /// stored as goodsexchange.name, which InitOrderUI later overwrites with the recipient's
        /// name.
        /// </summary>
        private void SelectMallItem(GameObject go)
        {
            if (selectitem != null)
            {
                selectitem(go.transform.Find("ID").GetComponent<UILabel>().text);
                MallProxy.goodsexchange.name = go.transform.Find("Describing").GetComponent<UILabel>().text;
            }
        }

        private void SelectOrdersBtnEvent(GameObject go)
        {
            // expressinfo is filled from the order row's sibling labels before selectorder is
            // called, so the delegate can read the name, amount and order number. The delegate
            // itself receives the id under "name/id".
            if (selectorder != null)
            {
                MallProxy.expressinfo.PrizeName = go.transform.parent.Find("name").GetComponent<UILabel>().text;
                MallProxy.expressinfo.PrizeValue = go.transform.parent.Find("amount").Find("text").GetComponent<UILabel>().text;
                MallProxy.expressinfo.OrdersNumber = go.transform.parent.Find("ordernumber").Find("text").GetComponent<UILabel>().text;

                selectorder(go.transform.parent.Find("name").Find("id").GetComponent<UILabel>().text);
            }
        }

        /// <summary>
        /// Refreshes the cached PlayerProxy and the wallet text before switching to the main panel.
        /// Nothing happens when the view is gone.
        /// </summary>
        public void ShowMallPanel()
        {
            if (_view != null)
            {
                playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
                player = playerproxy.MyInfo;
                Main_Wallet.Find("text").GetComponent<UILabel>().text = FN(player.PangXie.ToString());
                SetPanelShow("MainPanel");
            }
        }

        public void ShowSecondPanel()
        {
            // shoplimittimer is reset to 3 on every entry to the second panel.
            shoplimittimer = 3;
            // In exchange mode, the exchange header and the back buttons are shown, with
            // Second_Back hidden for flick items. Otherwise, the "Get" header is shown and both
            // back buttons are hidden. Second_Back is handed to InputMng in both cases.
            if (MallProxy.exchange)
            {
                SecondPanel.Find("TopBorder/exchange").gameObject.SetActive(true);
                SecondPanel.Find("TopBorder/Get").gameObject.SetActive(false);
                if (!MallProxy.isFlick)
                {
                    Second_Back.gameObject.SetActive(true);
                }
                GenerateOrders_Back.gameObject.SetActive(true);
            }
            else
            {
                SecondPanel.Find("TopBorder/exchange").gameObject.SetActive(false);
                SecondPanel.Find("TopBorder/Get").gameObject.SetActive(true);
                Second_Back.gameObject.SetActive(false);
                GenerateOrders_Back.gameObject.SetActive(false);
            }
            InputMng.instance.Add(Second_Back.gameObject, BackOff_MainPanel);
            SetPanelShow("SecondPanel");
        }

        public void ShowGraphicDetailsPanel()
        {
            SetPanelShow("GraphicDetailsPanel");
            InputMng.instance.Add(GraphicDetails_Back.gameObject, BackOff_SecondPanel);
        }

        public void ShowNewAddressPanel()
        {
            SetPanelShow("NewAddressPanel");
            InitNewAddressUI();
            InputMng.instance.Add(NewAddress_Back.gameObject, NewAddressBtn_Back);
        }

        public void ShowSharePageToWeiChatPanel()
        {

        }

        public void ShowBeanToCardPanel()
        {
            SetPanelShow("BeanToCardPanel");
        }

        public void ShowModifyAddressPanel()
        {
            SetPanelShow("ModifyAddressPanel");
            InputMng.instance.Add(ModifyAddress_Back.gameObject, BackOff_ConsigneeInfoEvent);
        }

        public void ShowConsigneeInfoPanel()
        {
            SetPanelShow("ConsigneeInfoPanel");
            CreatAddressList(receivinflist);
            InputMng.instance.Add(ConsigneeInfo_Back.gameObject, BackOff_OrderPanel);
        }

        public void ShowOrderPanel()
        {
            // SetPanelShow runs before InitOrderUI, so when the address list is empty
            // InitOrderUI's switch to NewAddressPanel wins. The lines below still change
            // OrderPanel's children and register its back handler in that case.
            SetPanelShow("OrderPanel");
            InitOrderUI();
            // Exchange orders show the settlement block, and other orders show the "Get" button
            // instead.
            if (MallProxy.exchange)
            {
                OrderPanel.Find("Information/SettlementInfo").gameObject.SetActive(true);
                Order_Get.gameObject.SetActive(false);
            }
            else
            {
                OrderPanel.Find("Information/SettlementInfo").gameObject.SetActive(false);
                Order_Get.gameObject.SetActive(true);
            }
            // Award orders hide the back button and make the close button return to the lobby.
            // Other orders return to the second panel.
            if (MallProxy.isAward)
            {
                Order_Back.gameObject.SetActive(false);
                InputMng.instance.Add(Order_CloseBtn.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                Order_Back.gameObject.SetActive(true);
                InputMng.instance.Add(Order_Back.gameObject, BackOff_SecondPanel);
            }
        }

        /// <summary>
        /// `type` selects where the confirm panel's back button leads. Types 2, 4 and 6 go back to
        /// the phone, QQ and pay input pages. Type 5 goes to the lobby for awards, otherwise to the
        /// second panel. Types 0, 1, 3 and any other value register no handler.
        /// </summary>
        public void ShowOrderConfirmPanel(int type)
        {
            SetPanelShow("OrderConfirmPanel");
            InitOrderConfirmUI();
            switch (type)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {

                        break;
                    }
                case 2:
                    {
                        // Each handler is given both to InputMng and to SetBtnNor.
                        InputMng.instance.Add(OrderConfirm_Back.gameObject, BackOfPhoneInputPage);
                        SetBtnNor(OrderConfirm_Back.gameObject, BackOfPhoneInputPage);
                        break;
                    }
                case 3:
                    {
                        break;
                    }
                case 4:
                    {
                        InputMng.instance.Add(OrderConfirm_Back.gameObject, BackOfQQInputPage);
                        SetBtnNor(OrderConfirm_Back.gameObject, BackOfQQInputPage);
                        break;
                    }
                case 5:
                    {
                        if (MallProxy.isAward)
                        {
                            OrderConfirm_Back.gameObject.SetActive(false);
                            InputMng.instance.Add(OrderConfirm_CloseBtn.gameObject, BackOff_LobbyPanel);
                            SetBtnNor(OrderConfirm_CloseBtn.gameObject, BackOff_LobbyPanel);
                        }
                        else
                        {
                            OrderConfirm_Back.gameObject.SetActive(true);
                            InputMng.instance.Add(OrderConfirm_Back.gameObject, BackOff_SecondPanel);
                            SetBtnNor(OrderConfirm_Back.gameObject, BackOff_SecondPanel);
                        }
                        break;
                    }
                case 6:
                    {
                        InputMng.instance.Add(OrderConfirm_Back.gameObject, BackOfPayInputPage);
                        SetBtnNor(OrderConfirm_Back.gameObject, BackOfPayInputPage);
                        break;
                    }
            }
        }

        public void ShowGenerateOrdersPanel()
        {
            SetPanelShow("GenerateOrdersPanel");
            InitGenerateOrdersUI();
            // The back button here fires generateordersevent through GenerateOrdersBtnEvent
            // instead of going to a panel directly.
            InputMng.instance.Add(GenerateOrders_Back.gameObject, GenerateOrdersBtnEvent);
        }

        public void ShowEntityShopSuccessfulPanel()
        {
            SetPanelShow("EntityShopSuccessfulPanel");
            InitEntityShopSuccessfulUI();
            // Flick and award purchases finish by closing to the lobby with the back button
            // hidden. Normal purchases keep the back button, which fires generateordersevent.
            if (MallProxy.isFlick || MallProxy.isAward)
            {
                EntityShopSuccessful_Back.gameObject.SetActive(false);
                InputMng.instance.Add(EntityShopSuccessful_Close.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                EntityShopSuccessful_Back.gameObject.SetActive(true);
                InputMng.instance.Add(EntityShopSuccessful_Back.gameObject, GenerateOrdersBtnEvent);
            }
        }

        public void ShowOrderListPanel()
        {
            SetPanelShow("OrderListPanel");
            InitOrderListUI();

            // Award viewers get only a close-to-lobby button. Otherwise, back leads to the main
            // panel and refreshes the wallet there.
            if (MallProxy.isAward)
            {
                OrderList_Back.gameObject.SetActive(false);
                InputMng.instance.Add(OrderList_CloseBtn.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                OrderList_Back.gameObject.SetActive(true);
                InputMng.instance.Add(OrderList_Back.gameObject, BackOff_MainPanel);
            }
        }

        public void ShowLogisticsPanel()
        {

        }

        public void ShowQQInputPanel()
        {
            SetPanelShow("QQInputPanel");
            InitQQInputUI();
        }

        public void ShowFlickingPanel()
        {
            SetPanelShow("FlickingPanel");
            InitFlickingUI();
        }

        public void ShowFlickingSuccessfulPanel()
        {
            SetPanelShow("FlickingSuccessfulPanel");
            InitFlickingSuccessfulUI();
        }

        public void ShowPayInputPanel()
        {
            SetPanelShow("PayInputPanel");
            InitPayInputUI();
        }
        public void ShowPhoneInputPanel()
        {
            SetPanelShow("PhoneInputPanel");
            InitPhoneInputUI();

        }
        public void ShowVirtualSuccessfulPanel()
        {
            SetPanelShow("VirtualSuccessfulPanel");
            InitVirtualSuccessful();
            // Same routing as the entity success panel, except the back button's visibility is not
            // changed here.
            if (MallProxy.isAward || MallProxy.isFlick)
            {
                InputMng.instance.Add(VirtualSuccessful_CloseBtn.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                InputMng.instance.Add(VirtualSuccessful_Back.gameObject, GenerateOrdersBtnEvent);
            }
        }
        /// <summary>
        /// Back targets for the confirm panel: each one re-opens its input panel, which runs that
        /// panel's Init method again.
        /// </summary>
        void BackOfQQInputPage(GameObject go)
        {
            ShowQQInputPanel();
        }
        void BackOfPayInputPage(GameObject go)
        {
            ShowPayInputPanel();
        }
        void BackOfPhoneInputPage(GameObject go)
        {
            ShowPhoneInputPanel();
        }

        public void Second_SubmitBtnEvent(GameObject go)
        {
            if (secondsubmit != null)
            {
                secondsubmit();
            }
        }

        /// <summary>
        /// Exactly the panel whose key equals panelname is activated, and every other panel in
        /// _panel is deactivated. A name with no matching key, such as the empty string, hides them
        /// all.
        /// </summary>
        public void SetPanelShow(string panelname)
        {
            foreach (KeyValuePair<string, Transform> item in _panel)
            {
                if (item.Key == panelname)
                {
                    item.Value.gameObject.SetActive(true);
                }
                else
                {

                    item.Value.gameObject.SetActive(false);
                }
            }
        }
    }
}
