/*
 * Fills and maintains the mall's delivery-address screens: it shows a fixed pool of address rows
 * from a list of ReceivingInfo, turns province, city and area ids into names through the
 * AddressProxy, and checks the new, modify and exchange inputs when they lose focus. The list
 * behind receivinflist is the shared state: new and modified entries are put at its front, deletes
 * take entries out, and CreatAddressList redraws the rows from it. The region picker starts at
 * InitAddressInputPage, which lists provinces; SelectProvincesbtn then writes the chosen id into
 * whichever of the new or modify panels is active, and either closes the picker, goes straight to
 * areas or lists cities. It also fills the shop choice page from a '~' and ',' separated string,
 * and renders a camera into a texture that is JPEG-encoded and passed to the share callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public partial class MallView : ViewBase
    {      
        //创建收货人信息列表
        public void CreatAddressList(List<ReceivingInfo> list)
        {
            // Loops over the pre-built row pool, not over the data, so the number of visible rows
            // is capped at ConsigneeInfoObjList.Count; entries past the pool size are never shown.
            for (int i = 0; i < ConsigneeInfoObjList.Count; i++)
            {
                // Rows with a matching entry are filled and shown; rows past the end of the list
                // are hidden, so a shorter list clears the rows left over from a longer one.
                if (i < list.Count)
                {
                    ReceivingInfo info = list[i];
                    Transform obj = (Transform)ConsigneeInfoObjList[i];
                    obj.gameObject.SetActive(true);
                    obj.Find("id").GetComponent<UILabel>().text = info.id;
                    // The shown address is the province, city and area names joined with no
                    // separator, followed by the free-text detail; any lookup that finds nothing
                    // adds an empty string.
                    obj.Find("address").GetComponent<UILabel>().text = GetProvinces(info.provinces) + GetCity(info.city, info.provinces) + GetArea(info.area, info.city) + info.address;
                    obj.Find("phone").GetComponent<UILabel>().text = info.phone;
                    obj.Find("name").GetComponent<UILabel>().text = info.name;
                }
                else
                {
                    Transform obj = (Transform)ConsigneeInfoObjList[i];
                    obj.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Waits 0.03 s so the table has its new rows before the scroll bar is reset and the table
        /// is told to lay out again; the _view check skips this if the view was closed during the
        /// wait.
        /// </summary>
        IEnumerator SetConsigneeInfoProgressBar()
        {
            yield return new WaitForSeconds(0.03f);
            if (_view != null && ConsigneeInfoPanel.Find("ProgressBar").GetComponent<UISlider>() != null)
            {
                ConsigneeInfo_ProgressBar.GetComponent<UISlider>().value = 0.0f;
                ConsigneeInfo_UITable.GetComponent<UITable>().repositionNow = true;
            }
        }

        /// <summary>
        /// Scans every province and returns the name whose ID equals id, or an empty string when
        /// none matches.
        /// </summary>
        private string GetProvinces(string id)
        {
            AddressProxy addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            Dictionary<string, AddressInfo> province = addressproxy.Provinces;
            string str = string.Empty;
            foreach (AddressInfo info in province.Values)
            {
                if (id == info.ID)
                {
                    str = info.Name;
                }
            }
            return str;
        }

        /// <summary>
        /// Returns the name of city cityid among the cities of province pid, or an empty string
        /// when none matches.
        /// </summary>
        private string GetCity(string cityid, string pid)
        {
            if (cityid == "0")
            {
                // A city id of "0" means no city was picked; it becomes pid with its last
                // character replaced by "0", e.g. pid "110000" gives "110000", so the lookup looks
                // for a city with the province's own id.
                cityid = pid.Substring(0, pid.Length - 1) + "0";
            }
            string str = string.Empty;
            AddressProxy addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            Dictionary<string, AddressInfo> citysdic = addressproxy.GetCitys(pid);
            foreach (AddressInfo info in citysdic.Values)
            {
                if (cityid == info.ID)
                {
                    str = info.Name;
                }

            }
            return str;
        }

        /// <summary>
        /// Returns the name of area areaid within city cityid. When both ids are "0", no area was
        /// stored and the result is empty.
        /// </summary>
        private string GetArea(string areaid, string cityid)
        {
            if (cityid == "0")
            {
                if (areaid == "0")
                {
                    return string.Empty;
                }
                // With no city stored, the city id is taken from the area id with its last
                // character replaced by "0".
                cityid = areaid.Substring(0, areaid.Length - 1) + "0";
            }
            // For these four two-digit prefixes the city id is forced to the fixed value below,
            // whatever was passed in. These are the same ids SelectProvincesbtn derives when it
            // skips the city step, so an address saved that way can still find its area.
            switch (areaid.Substring(0, 2))
            {
                case "11":
                    cityid = "110100";
                    break;
                case "12":
                    cityid = "120100";
                    break;
                case "31":
                    cityid = "310100";
                    break;
                case "50":
                    cityid = "500100";
                    break;
            }
            AddressProxy addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            Dictionary<string, AddressInfo> areadic = addressproxy.GetAreas(cityid);
            string str = string.Empty;
            foreach (AddressInfo info in areadic.Values)
            {
                if (areaid == info.ID)
                {
                    str = info.Name;
                }
            }
            return str;
        }

        //弹出增加地址窗口按钮
        void ShowNewAddressEvent(GameObject go)
        {
            // Opening the add-address window is delegated to the shownewaddress handler; with no
            // handler set the click does nothing.
            if (shownewaddress != null)
            {
                shownewaddress();
            }
        }

        //弹出信息页
        void ShowConsigneeInfoEvent(GameObject go)
        {
            // The consignee panel opens only when a getaddresslist handler has been assigned.
            if (getaddresslist != null)
            {
                ShowConsigneeInfoPanel();
            }
        }

        //收货信息界面弹出修改页按钮

        void ShowModifyAddressEvent(GameObject go)
        {
            // Finds the entry whose id equals the text of the "id" label beside the clicked
            // button, then opens the modify panel filled with that entry.
            for (int i = 0; i < receivinflist.Count; i++)
            {
                if (receivinflist[i].id == go.transform.parent.Find("id").GetComponent<UILabel>().text)
                {
                    ShowModifyAddressPanel();
                    InitModifyAddressUI(receivinflist[i]);
                    // The entry at index 0, where NewAddressAddList and ModifyAddressList insert,
                    // gets only the SubmitNor button and cannot be deleted; every other entry
                    // shows Submit and Delete.
                    if (i == 0)
                    {
                        ModifyAddress_SubmitNor.gameObject.SetActive(true);
                        ModifyAddress_Submit.gameObject.SetActive(false);
                        ModifyAddress_Delete.gameObject.SetActive(false);
                    }
                    else
                    {
                        ModifyAddress_SubmitNor.gameObject.SetActive(false);
                        ModifyAddress_Submit.gameObject.SetActive(true);
                        ModifyAddress_Delete.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Only passes the row's id to the deleteaddress handler; the local list is changed later,
        /// in RefreshAddressList.
        /// </summary>
        void DeleteAddressEvent(GameObject go)
        {
            if (deleteaddress != null)
            {
                deleteaddress(go.transform.parent.Find("id").GetComponent<UILabel>().text);
            }
        }

        //函数功能:收到删除地址后的操作函数
        public void RefreshAddressList(string id)
        {
            // Called once a delete has gone through: takes out the entry with that id and redraws
            // all rows from the remaining list.
            for (int i = 0; i < receivinflist.Count; i++)
            {
                if (receivinflist[i].id == id)
                {
                    receivinflist.Remove(receivinflist[i]);
                }
            }
            CreatAddressList(receivinflist);
        }

        //函数功能:收到新增地址后,把新地址插入列表
        public void NewAddressAddList(ReceivingInfo info)
        {
            // New addresses go to the front of the list. No rows are redrawn here, so
            // CreatAddressList has to be called before the new entry appears.
            receivinflist.Insert(0,info);
        }

        //函数功能:提供中介公共变量
        public List<ReceivingInfo> receivinflist
        {
            set { Receivinflist = value; }
            get { return Receivinflist; }
        }

        //函数功能:修改地址后的操作函数
        public void ModifyAddressList(ReceivingInfo reinfo)
        {
            int number = 0;

            // Finds the index of the entry whose id matches reinfo.id; if several match, the last
            // one wins.
            for (int k = 0; k < receivinflist.Count; k++)
            {
                if (reinfo.id == receivinflist[k].id)
                {
                    number = k;
                }
            }
            receivinflist.Remove(receivinflist[number]);
            // The changed entry is taken out and reinserted at index 0, so it moves to the top. As
            // with NewAddressAddList, nothing is redrawn here.
            receivinflist.Insert(0, reinfo);
        }

        //函数功能:整合字符串
        string Integration(string name, string phone, string provinces, string city,string area,string address)
        {
            // Joins the six values with commas as they are, with no escaping, so a comma inside
            // any value looks the same as a separator.
            string str = name + "," + phone + "," + provinces + "," + city + "," + area + "," + address;
            return str;
        }

        //新增收货地址姓名失去焦点
        public void NewAddress_NameInput_OnValueChange(GameObject go, bool state)
        {
            // state is false when the input loses focus. Only then is the empty check run and the
            // error label set to the text for "120083".
            if (!state)
            {
                string str = NewAddress_NameInput.GetComponent<UIInput>().value;
                if (str == string.Empty)
                {
                    NewAddress_NameInput.Find("error").gameObject.SetActive(true);
                    NewAddress_NameInput.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120083");
                }
                else
                {
                    NewAddress_NameInput.Find("error").gameObject.SetActive(false);
                }
            }
            // While the input still holds focus, the error label stays hidden, so a message shown
            // earlier disappears as soon as the user goes back to the field.
            if (NewAddress_NameInput.GetComponent<UIInput>().isSelected)
            {
                NewAddress_NameInput.Find("error").gameObject.SetActive(false);
            }
        }

        //新增收货地址详细失去焦点
        public void NewAddress_AddressInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = NewAddress_AddressInput.GetComponent<UIInput>().value;
                if (str == string.Empty)
                {
                    NewAddress_AddressInput.Find("error").gameObject.SetActive(true);
                    NewAddress_AddressInput.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120085");
                }
                else
                {
                    NewAddress_AddressInput.Find("error").gameObject.SetActive(false);
                }
            }
            if (NewAddress_AddressInput.GetComponent<UIInput>().isSelected)
            {
                NewAddress_AddressInput.Find("error").gameObject.SetActive(false);
            }
        }

        //新增收货地址电话失去焦点
        public void NewAddress_PhoneInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = NewAddress_PhoneInput.GetComponent<UIInput>().value;
                // A phone number is accepted only if it is exactly 11 characters long; the
                // characters themselves are not checked.
                if (str.Length != 11 || str == string.Empty)
                {
                    NewAddress_PhoneInput.Find("error").gameObject.SetActive(true);
                    NewAddress_PhoneInput.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120084");
                }
                else
                {
                    NewAddress_PhoneInput.Find("error").gameObject.SetActive(false);
                }
            }
            if (NewAddress_PhoneInput.GetComponent<UIInput>().isSelected)
            {
                NewAddress_PhoneInput.Find("error").gameObject.SetActive(false);
            }
        }

        //修改收货地址姓名失去焦点
        public void ModifyAddress_NameInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = ModifyAddress_NameInput.GetComponent<UIInput>().value;
                if (str == string.Empty)
                {
                    ModifyAddress_NameInput.Find("error").gameObject.SetActive(true);
                    ModifyAddress_NameInput.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120083");
                }
                else
                {
                    ModifyAddress_NameInput.Find("error").gameObject.SetActive(false);
                }
            }
            if (ModifyAddress_NameInput.GetComponent<UIInput>().isSelected)
            {
                ModifyAddress_NameInput.Find("error").gameObject.SetActive(false);
            }
        }

        //修改收货地址详细失去焦点
        public void ModifyAddress_AddressInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = ModifyAddress_AddressInput.GetComponent<UIInput>().value;
                if (str == string.Empty)
                {
                    ModifyAddress_AddressInput.Find("error").gameObject.SetActive(true);
                    ModifyAddress_AddressInput.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120085");
                }
                else
                {
                    ModifyAddress_AddressInput.Find("error").gameObject.SetActive(false);
                }
            }
            if (ModifyAddress_AddressInput.GetComponent<UIInput>().isSelected)
            {
                ModifyAddress_AddressInput.Find("error").gameObject.SetActive(false);
            }
        }

        //修改收货地址电话失去焦点
        public void ModifyAddress_PhoneInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = ModifyAddress_PhoneInput.GetComponent<UIInput>().value;
                if (str.Length != 11 || str == string.Empty)
                {
                    ModifyAddress_PhoneInput.Find("error").gameObject.SetActive(true);
                    ModifyAddress_PhoneInput.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120084");
                }
                else
                {
                    ModifyAddress_PhoneInput.Find("error").gameObject.SetActive(false);
                }
            }
            if (ModifyAddress_PhoneInput.GetComponent<UIInput>().isSelected)
            {
                ModifyAddress_PhoneInput.Find("error").gameObject.SetActive(false);
            }
        }

        //兑换界面充值账号失去焦点
        public void PayInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = PayInput_Input.GetComponent<UIInput>().value;
                // The account must be one or more characters, each a letter, digit, underscore,
                // dot, @, ~ or hyphen; e.g. "a.b@c" passes and "a b" fails because of the space.
                if (!System.Text.RegularExpressions.Regex.IsMatch(str, "^[0-9a-zA-Z_.@~-]+$") || str == string.Empty)
                {
                    PayInput_Input.Find("error").gameObject.SetActive(true);
                    PayInput_Input.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120100");
                }
                else
                {
                    PayInput_Input.Find("error").gameObject.SetActive(false);
                }
            }
        }


        //兑换界面获取手机号焦点属性
        public void PhoneInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = PhoneInput_Input.GetComponent<UIInput>().value;
                // Same 11-character rule as the address phone fields. The else branch below hides
                // the error whenever focus returns.
                if (str.Length != 11 || str == string.Empty)
                {
                    PhoneInput_Input.Find("error").gameObject.SetActive(true);
                    PhoneInput_Input.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120084");
                }
                else
                {
                    PhoneInput_Input.Find("error").gameObject.SetActive(false);
                }
            }
            else
            {
                PhoneInput_Input.Find("error").gameObject.SetActive(false);
            }
        }

        //兑换界面获取WX号焦点属性
        public void QQInput_OnValueChange(GameObject go, bool state)
        {
            if (!state)
            {
                string str = QQInput_Input.GetComponent<UIInput>().value;
                // Any value shorter than 5 characters is rejected; there is no upper limit and no
                // character check.
                if (str.Length < 5 || str == string.Empty)
                {
                    QQInput_Input.Find("error").gameObject.SetActive(true);
                    QQInput_Input.Find("error").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120102");
                }
                else
                {
                    QQInput_Input.Find("error").gameObject.SetActive(false);
                }
            }
        }

        private string FN(string num)
        {
            string FQ = string.Empty;
            System.Text.RegularExpressions.Regex R = new System.Text.RegularExpressions.Regex(@"(\d+?)(\d{3})*(\.\d+|$)");
            System.Text.RegularExpressions.Match Ma = R.Match(num);
            FQ += Ma.Groups[1].Value;
            for (int k = 0; k < Ma.Groups[2].Captures.Count; k++)
            {
                FQ += "," + Ma.Groups[2].Captures[k].Value;
            }
            FQ += Ma.Groups[3].Value;
            return num;
        }

        //函数功能:截取好友分享界面
        IEnumerator CaptureScreenFriendsToPNG()
        {
            // The texture is created before the yield, and the _view check is made only once,
            // before the wait.
            if (_view != null)
            {
                int width = Screen.width;
                int height = Screen.height;
                Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
                // ReadPixels copies from the current render target, so waiting for the end of the
                // frame means the finished frame is read and not a half-drawn one.
                yield return new WaitForEndOfFrame();
                tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                tex.Apply();
                byte[] imagedate = tex.EncodeToJPG();
                Object.Destroy(tex);
            }
        }

        //函数功能:截取朋友圈分享界面
        IEnumerator CaptureScreenCircleToPNG()
        {
            if (_view != null)
            {
                int width = Screen.width;
                int height = Screen.height;
                Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
                yield return new WaitForEndOfFrame();
                tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                tex.Apply();
                byte[] imagedate = tex.EncodeToJPG();
                Object.Destroy(tex);
            }
        }

        //---------------------------优惠兑换、分享奖励界面---------------------------//

        private void ShareFriendsBtn(GameObject go)
        {
            // Runs only when a sharefriends callback is set, because Showsharefriends calls it
            // with no null check of its own.
            if (sharefriends != null)
            {
                ShowSharePageToWeiChatPanel();
                CreatShareTexture();
                // The image is built once right away so the panel shows it, then again one frame
                // later inside the coroutine, after the share panel has been drawn.
                Main.instance.StartCoroutine(Showsharefriends());
            }
        }

        private void ShareCircleBtn(GameObject go)
        {
            if (sharecircle != null)
            {
                ShowSharePageToWeiChatPanel();
                Main.instance.StartCoroutine(Showsharecircle());
            }
        }

        IEnumerator Showsharefriends()
        {
            // Waits for the end of the frame so the share camera renders the panel as it is now
            // shown.
            yield return new WaitForEndOfFrame();
            if (_view != null)
            {
                CreatShareTexture();
                // Looks up "ShareTexture" by name across the whole scene, which returns the first
                // active object with that name. The cast to Texture2D relies on CreatShareTexture
                // having just set a Texture2D, which EncodeToJPG can read.
                Texture texture = GameObject.Find("ShareTexture").GetComponent<UITexture>().mainTexture;
                Texture2D tt2d = (Texture2D)texture;
                sharefriends(tt2d.EncodeToJPG());
            }
        }

        IEnumerator Showsharecircle()
        {
            yield return new WaitForEndOfFrame();
            if (_view != null)
            {
                CreatShareTexture();
                Texture2D tt2d = (Texture2D)(GameObject.Find("ShareTexture").GetComponent<UITexture>().mainTexture);
                sharecircle(tt2d.EncodeToJPG());
            }
        }

        /// <summary>
        /// Renders camera into a temporary 1024x1024 render target and copies the pixels into a new
        /// Texture2D; the camera's own aspect or viewport does not change the size.
        /// </summary>
        Texture2D CaptureCamera(Camera camera)
        {
            Rect rect = new Rect(0, 0, 1024, 1024);
            RenderTexture render = new RenderTexture((int)rect.width, (int)rect.height, 0);
            camera.targetTexture = render;
            camera.Render();
            // ReadPixels reads from RenderTexture.active, so the target has to be made active
            // before the copy.
            RenderTexture.active = render;
            Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            tex.ReadPixels(rect, 0, 0);
            tex.Apply();
            // Detaching the target and clearing RenderTexture.active before destroying the render
            // texture means neither the camera nor later reads still point at it. The Texture2D
            // returned is new on every call and belongs to the caller.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Object.Destroy(render);
            return tex;
        }

        /// <summary>
        /// Each call replaces the share texture with a new capture of the panel's own ShareCamera.
        /// </summary>
        private void CreatShareTexture()
        {
            GameObject go = SharePageToWeiChatPanel.Find("TopBorder/iconbk/ShareTexture").gameObject;
            go.GetComponent<UITexture>().mainTexture = CaptureCamera(SharePageToWeiChatPanel.Find("TopBorder/iconbk/ShareCamera").GetComponent<Camera>());
        }

        private void CloseSharePanel(GameObject go)
        {
            SharePanel.gameObject.SetActive(false);
        }

        //---------------------------收货人信息界面---------------------------//

        //显示收货地址输入界面
        private void AddressInputPage(bool bshow)
        {
            AddressInputPanel.gameObject.SetActive(bshow);
        }
        
        //激活收货地址选择页标题栏后退按钮，初始化收货地址选择页
        private void InitAddressInputPage(GameObject go)
        {
            // Registers the title bar back button so that pressing it closes the picker.
            InputMng.instance.Add(AddressInputPage_Back.gameObject, CloseAddressInputPanel);/*关闭地址输入界面*/
            SetAddressInputPanel(true);
            ClearAddressText();/*清除显示的地址文本*/

            // Also stores the proxy in the addressproxy field that SelectProvincesbtn uses. The
            // names and ids are collected as two parallel lists in the dictionary's order.
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            Dictionary<string, AddressInfo> province = addressproxy.Provinces;
            List<string> name_1 = new List<string>();
            List<string> id_1 = new List<string>();
            foreach (AddressInfo info in province.Values)
            {
                name_1.Add(info.Name);
                id_1.Add(info.ID);
            }
            // 创建地址信息列表
            CreatAddressSelectList(name_1, id_1, SelectProvincesbtn);
        }

        /// <summary>
        /// Sets up the shop choice page from MallProxy.goodsexchange.inputvalues and stores the
        /// first shown shop's id in shopid.
        /// </summary>
        private void InitChoiceLatelyShop()
        {
            // In award mode the back button is hidden and the close button returns to the lobby;
            // otherwise the back button returns to the second panel.
            if (MallProxy.isAward)
            {
                ChoiceLatelyShopPage_Back.gameObject.SetActive(false);
                InputMng.instance.Add(ChoiceLatelyShopPage_Close.gameObject, BackOff_LobbyPanel);
            }
            else
            {
                ChoiceLatelyShopPage_Back.gameObject.SetActive(true);
                InputMng.instance.Add(ChoiceLatelyShopPage_Back.gameObject, BackOff_SecondPanel);
            }

            // The first two characters of inputvalues are dropped before parsing; what is left is
            // shop groups split by '~', each with comma fields.
            string shopstr = MallProxy.goodsexchange.inputvalues.Remove(0,2);

            // Turns on every UIToggle on the first shop entry, so Shop1 starts selected, which
            // matches shopid being read from Shop1 at the end.
            UIToggle[] uitoggles = ChoiceLatelyShopPage_shop1.GetComponents<UIToggle>();
            for (int i = 0; i < uitoggles.Length; i++)
            {
                uitoggles[i].value = true;
            }

            // With two or more groups only the first two are shown. A string with no '~' gives one
            // group, and an empty string gives a single empty group, which the second branch
            // treats as no shops.
            string[] shopgroup = shopstr.Split(new char[] { '~' });
            if (shopgroup.Length > 1)
            {

                for (int i = 0; i < 2; i++)
                {
                    // Field order inside a group: 0 shop id, 1 shop name, 2 phone, 3 address, 4
                    // icon spec. Each group needs all five fields.
                    string[] shopinfo = shopgroup[i].Split(new char[] { ',' });

                    ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1)).gameObject.SetActive(true);
                    ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1) + "/address").GetComponent<UILabel>().text = shopinfo[3];
                    ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1) + "/shopid").GetComponent<UILabel>().text = shopinfo[0];
                    ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1) + "/tel").GetComponent<UILabel>().text = "[u]电话：" + shopinfo[2];
                    ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1) + "/shopanme").GetComponent<UILabel>().text = shopinfo[1];
                    GameObject tel = ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1) + "/tel").gameObject;
                    GameObject icon = ChoiceLatelyShopPanel.Find("Information/Shop" + (i + 1) + "/icon").gameObject;
                    // Removing CallPhone before adding it keeps one handler on the label even
                    // though this page is set up again on every visit.
                    UIEventListener.Get(tel).onClick -= CallPhone;
                    UIEventListener.Get(tel).onClick += CallPhone;
                    icon.GetComponent<UITexture>().mainTexture = loading;

                    // An icon spec of "-" means there is no icon, so the loading texture stays.
                    if (shopinfo[4] != "-")
                    {
                        string expandname = string.Empty;
                        int lenth = 0;
                        // From the third character on, the spec is parsed as an int and passed to
                        // LoadTexture2D as the expected length; the second character is skipped. A
                        // spec of two characters or fewer gives 0.
                        if (shopinfo[4].Length > 2)
                        {
                            lenth = int.Parse(shopinfo[4].Remove(0, 2));
                        }
                        // The first character picks the file extension: "0" gives jpg and "1"
                        // gives png. Any other value leaves it empty, so the URL ends in a bare
                        // ".".
                        if (shopinfo[4].Substring(0, 1) == "0")
                        {
                            expandname = "jpg";
                        }
                        else if (shopinfo[4].Substring(0, 1) == "1")
                        {
                            expandname = "png";
                        }
                        LoadWebTexture.Instance.LoadTexture2D(icon, Entry.getIconPath + "/hall_img/shop/" + shopinfo[0] + "." + expandname, lenth, null);
                    }
                    else
                    {
                        icon.GetComponent<UITexture>().mainTexture = loading;
                    }
                }
            }
            else if (shopgroup.Length < 1 || shopgroup[0] == string.Empty)
            {
                // No shop data: both shop entries are hidden.
                ChoiceLatelyShopPanel.Find("Information/Shop1").gameObject.gameObject.SetActive(false);
                ChoiceLatelyShopPanel.Find("Information/Shop2").gameObject.gameObject.SetActive(false);
            }
            else
            {
                ChoiceLatelyShopPanel.Find("Information/Shop1").gameObject.SetActive(true);
                ChoiceLatelyShopPanel.Find("Information/Shop2").gameObject.SetActive(false);
                // Exactly one group: it is shown in Shop1 and Shop2 is hidden. Its fields are read
                // the same way as in the two-shop loop above.
                string[] shopinfo = shopgroup[shopgroup.Length - 1].Split(new char[] { ',' });

                ChoiceLatelyShopPanel.Find("Information/Shop1").gameObject.SetActive(true);
                ChoiceLatelyShopPanel.Find("Information/Shop1/address").GetComponent<UILabel>().text = shopinfo[3];
                ChoiceLatelyShopPanel.Find("Information/Shop1/shopid").GetComponent<UILabel>().text = shopinfo[0];
                ChoiceLatelyShopPanel.Find("Information/Shop1/tel").GetComponent<UILabel>().text = "[u]电话：" + shopinfo[2];
                ChoiceLatelyShopPanel.Find("Information/Shop1/shopanme").GetComponent<UILabel>().text = shopinfo[1];
                GameObject tel = ChoiceLatelyShopPanel.Find("Information/Shop1/tel").gameObject;
                GameObject icon = ChoiceLatelyShopPanel.Find("Information/Shop1/icon").gameObject;
                UIEventListener.Get(tel).onClick -= CallPhone;
                UIEventListener.Get(tel).onClick += CallPhone;
                icon.GetComponent<UITexture>().mainTexture = loading;

                if (shopinfo[4] != "-")
                {
                    string expandname = string.Empty;
                    int lenth = 0;
                    if (shopinfo[4].Length > 2)
                    {
                        lenth = int.Parse(shopinfo[4].Remove(0, 2));
                    }
                    if (shopinfo[4].Substring(0, 1) == "0")
                    {
                        expandname = "jpg";
                    }
                    else if (shopinfo[4].Substring(0, 1) == "1")
                    {
                        expandname = "png";
                    }
                    LoadWebTexture.Instance.LoadTexture2D(icon, Entry.getIconPath + "/hall_img/shop/" + shopinfo[0] + "." + expandname, lenth, null);
                }
                else
                {
                    icon.GetComponent<UITexture>().mainTexture = loading;
                }
            }

            // shopid always comes from Shop1's label, after the branches above have filled it.
            shopid = ChoiceLatelyShopPanel.Find("Information/Shop1/shopid").GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Adds str to the end of the current label text, so the text builds up as province, then
        /// city, then area are picked; ClearAddressText resets it when the picker opens.
        /// </summary>
        private void SetAddressText(string str)
        {
            AddressInputPanel.Find("TopBorder/addresstext/text").GetComponent<UILabel>().text = GetAddressText() + str;
        }

        private void ClearAddressText()
        {
            AddressInputPanel.Find("TopBorder/addresstext/text").GetComponent<UILabel>().text = string.Empty;
        }

        private string GetAddressText()
        {
            string str = AddressInputPanel.Find("TopBorder/addresstext/text").GetComponent<UILabel>().text;
            return str;
        }

        //关闭地址输入界面
        void CloseAddressInputPanel(GameObject go)
        {
            SetAddressInputPanel(false);
        }

        //创建地址信息列表
        private void CreatAddressSelectList(List<string> list, List<string> list1, UIEventListener.VoidDelegate function)
        {
            // Clears the previous item list before new items are added to addresslist.
            DectoryAdreeItem();

            // list holds the shown names and list1 the matching ids at the same index, so list1
            // must have at least as many entries as list.
            for (int i = 0; i < list.Count; i++)
            {
                Transform obj = Object.Instantiate(AddressInputPanel.Find("Item"));
                obj.parent = AddressInputPanel.Find("AddressScrollView/UITable");
                obj.gameObject.SetActive(true);
                obj.localPosition = Vector3.zero;
                obj.localScale = Vector3.one;
                obj.gameObject.SetActive(true);
                // Indexes 0 to 9 get a leading zero ("00" to "09"), so the item names compare in
                // list order as strings up to index 99.
                if (i.ToString().Length > 1)
                {
                    obj.name = i.ToString();
                }
                else
                {
                    obj.name = "0" + i.ToString();
                }
                // Every item gets the same click handler, which picks the next step: provinces
                // lead to SelectProvincesbtn and cities to SelectCitybtn.
                UIEventListener.Get(obj.gameObject).onClick += function;
                obj.Find("address").GetComponent<UILabel>().text = list[i];
                obj.Find("id").GetComponent<UILabel>().text = list1[i];
                addresslist.Add(obj);
            }
            // Started on Main.instance so that it runs independently of this view's objects; the
            // coroutine checks _view itself after its delay.
            Main.instance.StartCoroutine(SetAddressProgressBar());
        }

        /// <summary>
        /// Same delayed scroll reset as SetConsigneeInfoProgressBar, for the address picker's
        /// scroll view and table.
        /// </summary>
        IEnumerator SetAddressProgressBar()
        {
            yield return new WaitForSeconds(0.03f);
            if (_view != null && AddressInputPanel.Find("AddressProgressBar").GetComponent<UISlider>() != null)
            {
                AddressInputPanel.Find("AddressProgressBar").GetComponent<UISlider>().value = 0.0f;
                AddressInputPanel.Find("AddressScrollView/UITable").GetComponent<UITable>().repositionNow = true;
            }
        }

        //选择省函数
        private void SelectProvincesbtn(GameObject go)
        {
            // The clicked item's "id" label holds the province id; it is trimmed before the city
            // lookup.
            addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
            Dictionary<string, AddressInfo> citys = addressproxy.GetCitys(go.transform.Find("id").GetComponent<UILabel>().text.Trim());
            List<string> name_1 = new List<string>();
            List<string> id = new List<string>();
            foreach (AddressInfo info in citys.Values)
            {
                name_1.Add(info.Name);
                id.Add(info.ID);
            }
            // The same picker serves both the new and modify panels; the province id is written
            // into whichever panel is active at the time.
            if (NewAddressPanel.gameObject.activeSelf)
            {
                NewAddress_ProvincesList.Find("id").GetComponent<UILabel>().text = go.transform.Find("id").GetComponent<UILabel>().text.Trim();//保存省用于一会的新增地址
            }
            if (ModifyAddressPanel.gameObject.activeSelf)
            {
                ModifyAddress_ProvincesList.Find("id").GetComponent<UILabel>().text = go.transform.Find("id").GetComponent<UILabel>().text.Trim();//保存省用于一会的修改地址
            }
            string idtex = go.transform.Find("id").GetComponent<UILabel>().text;
            // The province name is added to the picker's title text before any branch runs, so
            // every path below sees it in GetAddressText.
            SetAddressText(go.transform.Find("address").GetComponent<UILabel>().text.Trim());
            // For these three province ids there is no city or area step: city and area are stored
            // as "0", the region input gets the title text and the picker closes.
            if (idtex == "820000" || idtex == "810000" || idtex == "710000")//处理区域为空+港澳台处理
            {
                if (NewAddressPanel.gameObject.activeSelf)
                {
                    // GetCity and GetArea read a stored "0" as no city or no area when the address
                    // is shown again.
                    NewAddress_CityList.Find("id").GetComponent<UILabel>().text = "0";//保存区域用于一会的新增地址
                    NewAddress_AreaList.Find("id").GetComponent<UILabel>().text = "0";
                    NewAddress_RegionInput.GetComponent<UIInput>().value = GetAddressText();//如果后台有错请检测此处（输入的地址信息的简易区域值）
                }
                if (ModifyAddressPanel.gameObject.activeSelf)
                {
                    ModifyAddress_CityList.Find("id").GetComponent<UILabel>().text = "0";//保存区域用于一会的修改地址
                    ModifyAddress_AreaList.Find("id").GetComponent<UILabel>().text = "0";
                    ModifyAddress_RegionInput.GetComponent<UIInput>().value = GetAddressText();//如果后台有错请检测此处（输入的地址信息的简易区域值）
                }
                SetAddressInputPanel(false);
            }
            else if (idtex == "110000" || idtex == "120000" || idtex == "310000" || idtex == "500000")//预计处理区域从城市跳过步骤0000处理
            {
                // The city step is skipped: the fourth character becomes "1", e.g. "110000" gives
                // "110" + "1" + "00" = "110100", and the areas are listed from that id.
                idtex = idtex.Substring(0, idtex.Length - 3) + "1" + idtex.Substring(4, idtex.Length - 4);
                Dictionary<string, AddressInfo> areas = addressproxy.GetAreas(idtex);
                List<string> name_2 = new List<string>();
                List<string> areaid_2 = new List<string>();
                foreach (AddressInfo info_2 in areas.Values)
                {
                    name_2.Add(info_2.Name);
                    areaid_2.Add(info_2.ID);
                }
                // The city is stored as "0"; GetArea later gets back the same "xx0100" id from the
                // area id's first two digits.
                if (NewAddressPanel.gameObject.activeSelf)
                {
                    NewAddress_CityList.Find("id").GetComponent<UILabel>().text = "0";
                }
                if (ModifyAddressPanel.gameObject.activeSelf)
                {
                    ModifyAddress_CityList.Find("id").GetComponent<UILabel>().text = "0";
                }
                // The list is refilled with areas and their clicks go to SelectArea, with no city
                // list in between.
                AddressListRefresh(name_2, areaid_2, SelectArea);/*优先处理*/
            }
            else
            {
                // Every other province goes on to its city list; the city names and ids were
                // collected at the top of the method.
                AddressListRefresh(name_1, id, SelectCitybtn);
            }
        }
        
    }
}
