/*
 * Fills the store-selection list from MallProxy.goodsexchange.inputvalues and routes clicks on its
 * rows. InitChoiceListShop parses the records and reuses the Transforms cached in shoplist. It
 * clones the Information/item template only when more rows are needed, then restarts the slider
 * coroutine and repositions the table. Each row's phone label calls CallPhone, which hands the
 * number to callphone. Its Next button calls SelectShop, which stores the chosen shop id on
 * goodsexchange.ShopID before invoking selectshop. SelectLately records a shop id in the shopid
 * field, and SelectShop1 later submits that id the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameHall
{
public partial class MallView : ViewBase
{
    /// <summary>
    /// Callback signatures for the mall view's buttons and requests; the share variants carry image
    /// bytes and the address ones carry an address id or the address fields.
    /// </summary>
    public delegate void BtnEvent();
    public delegate void ShareFriendsEvent(byte[] bb);
    public delegate void ShareCircleEvent(byte[] bb);
    public delegate void ShareSavePictureBtn(byte[] bb);
    public delegate void ShowNewAddressBtnEvent();
    public delegate void DeleteAddressBtnEvent(string id);
    public delegate void SelectAddressEvent(string id);
    public delegate void SetCategorySelectedBtnEvent(string name);
    public delegate void SetSortingSelectedBtnEvent(string name);
    public delegate void SelectMallItemBtnEvent(string name);
    public delegate void SelectOrdersEvent(string id);
    public delegate void GenerateOrdersEvent();
    public delegate void ScanningEvent();
    public delegate void SendModifyAddress_SubmitEvent(string id, string p, string city, string area, string street, string name, string phone);
    public delegate void SendNewAddress_SubmitEvent(string id, string p, string city, string area, string street, string name, string phone);
    public delegate void Send_Get_Address_ListEvent();
    public delegate void PhoneSubimtEvent();
    public delegate void ShareSavePhotoBtn(byte[] bb);
    public delegate void SharePasteQQBtn(byte[] bb);
    public delegate void QQSubimtEvent();
    public delegate void OrderSubimtEvent();
    public delegate void PaySubimtEvent();
    public delegate void Second_SubmitEvent();
    public delegate void FlickingSubmitEvent(string SupermarketID, string PrizeID, string num);
    public delegate void SelectPXToDouEvent(GameObject go);
    public delegate void ClosePanel(bool success);
    public delegate void Send_MainPage_RequestEvent(string category, string sorting, string index);


    /// <summary>
    /// Rebuilds the shop rows; the back button is registered before any parsing, so it works even
    /// when the list is empty.
    /// </summary>
    public void InitChoiceListShop()
    {
        InputMng.instance.Add(ChoiceListShopPage_Back.gameObject, BackOfChoicelandmarkList1Page);//点击X隐藏界面
        // The first two characters of inputvalues are dropped and the rest splits on '~' into one
        // record per shop, each comma-separated as id, name, phone, address, icon code. A
        // remainder of just "-" means no shops, and the method returns before touching any row.
        string[] str = MallProxy.goodsexchange.inputvalues.Remove(0, 2).Split('~');
        if (str[0] == "-" && str.Length == 1)
        {

            return;
        }
        // Growing case: the first n cached rows are refilled in place and a row is cloned for each
        // further record, so shoplist ends with one row per record.
        if (shoplist.Count < str.Length)
        {
            int n = shoplist.Count;
            for (int i = 0; i < str.Length; i++)
            {
                if (i < n)
                {
                    Transform newTransform = shoplist[i];
                    newTransform.parent = ChoiceListShopPanel.Find("ItemScrollView/UITable");
                    newTransform.gameObject.SetActive(true);
                    newTransform.localPosition = Vector3.zero;
                    newTransform.localScale = Vector3.one;
                    newTransform.gameObject.SetActive(true);
                    // Single-digit i gets a leading zero in the row name; with n = 2 and i = 1 the
                    // name is "03", and with i = 12 it is "14".
                    if (i.ToString().Length > 1)
                    {
                        newTransform.name = (i + n).ToString();
                    }
                    else
                    {
                        newTransform.name = "0" + (i + n).ToString();
                    }
                    string[] itemnames = str[i].Split(',');
                    newTransform.Find("shopanme").GetComponent<UILabel>().text = itemnames[1];
                    newTransform.Find("shopid").GetComponent<UILabel>().text = itemnames[0];
                    newTransform.Find("address").GetComponent<UILabel>().text = "地址：" + itemnames[3];
                    newTransform.Find("tel").GetComponent<UILabel>().text = "[u]电话：" + itemnames[2];
                    GameObject telbutton = newTransform.transform.Find("tel").gameObject;
                    // Reused rows already had CallPhone added when first built, so it is removed
                    // before being added and one click calls it once.
                    UIEventListener.Get(telbutton).onClick -= CallPhone;
                    UIEventListener.Get(telbutton).onClick += CallPhone;
                    // The placeholder texture shows until the download replaces it, and stays when
                    // the icon code is "-".
                    newTransform.Find("icon").gameObject.GetComponent<UITexture>().mainTexture = loading;
                    if (itemnames[4] != "-")
                    {
                        string imgType = string.Empty;
                        int version = 0;
                        // The first character of the icon code picks the file type, 0 for jpg and
                        // 1 for png. The second is skipped and everything from the third on is
                        // parsed as the version, so a code like "1x12" loads <id>.png at version
                        // 12. A non-numeric tail makes Int32.Parse throw.
                        if (itemnames[4].Length > 2)
                        {
                            version = Int32.Parse(itemnames[4].Remove(0, 2));
                        }
                        if (itemnames[4].Substring(0, 1) == "0")
                        {
                            imgType = "jpg";
                        }
                        else if (itemnames[4].Substring(0, 1) == "1")
                        {
                            imgType = "png";
                        }
                        // The icon is fetched from the shop folder under Entry.getIconPath, named
                        // after the shop id.
                        LoadWebTexture.Instance.LoadTexture2D(newTransform.Find("icon").gameObject,
                            Entry.getIconPath + "/hall_img/shop/" + itemnames[0] + "." + imgType, version, null);
                    }
                }
                else
                {
                    // Rows beyond the cache are cloned from the Information/item template and
                    // wired to CallPhone and SelectShop once. They are appended to shoplist so
                    // later refreshes reuse them instead of cloning again.
                    Transform newTransform = (Transform)GameObject.Instantiate(ChoiceListShopPanel.Find("Information/item"));
                    newTransform.parent = ChoiceListShopPanel.Find("ItemScrollView/UITable");
                    newTransform.gameObject.SetActive(true);
                    newTransform.localPosition = Vector3.zero;
                    newTransform.localScale = Vector3.one;
                    newTransform.gameObject.SetActive(true);
                    if (i.ToString().Length > 1)
                    {
                        newTransform.name = (i + n).ToString();
                    }
                    else
                    {
                        newTransform.name = "0" + (i + n).ToString();
                    }
                    string[] itemnames = str[i].Split(',');
                    newTransform.Find("shopanme").GetComponent<UILabel>().text = itemnames[1];
                    newTransform.Find("shopid").GetComponent<UILabel>().text = itemnames[0];
                    newTransform.Find("address").GetComponent<UILabel>().text = "地址：" + itemnames[3];
                    newTransform.Find("tel").GetComponent<UILabel>().text = "[u]电话：" + itemnames[2];
                    GameObject telbutton = newTransform.transform.Find("tel").gameObject;
                    UIEventListener.Get(telbutton).onClick += CallPhone;
                    newTransform.Find("icon").gameObject.GetComponent<UITexture>().mainTexture = loading;
                    if (itemnames[4] != "-")
                    {
                        string imgType = string.Empty;
                        int version = 0;
                        if (itemnames[4].Length > 2)
                        {
                            version = Int32.Parse(itemnames[4].Remove(0, 2));
                        }
                        if (itemnames[4].Substring(0, 1) == "0")
                        {
                            imgType = "jpg";
                        }
                        else if (itemnames[4].Substring(0, 1) == "1")
                        {
                            imgType = "png";
                        }
                        LoadWebTexture.Instance.LoadTexture2D(newTransform.Find("icon").gameObject,
                            Entry.getIconPath + "/hall_img/shop/" + itemnames[0] + "." + imgType, version, null);
                    }
                    else
                    {
                        newTransform.Find("icon").gameObject.GetComponent<UITexture>().mainTexture = loading;
                    }
                    UIEventListener.Get(newTransform.transform.Find("Next").gameObject).onClick += SelectShop;
                    shoplist.Add(newTransform);

                }
            }

        }
        else
        {
            // Shrinking or equal case: every cached row is hidden first, and only the first
            // str.Length rows are refilled and shown again, so rows left over from a longer list
            // stay hidden.
            for (int i = 0; i < shoplist.Count; i++)
            {
                Transform newTransform = shoplist[i];
                newTransform.gameObject.SetActive(false);

                if (i < str.Length)
                {

                    string[] itemnames = str[i].Split(',');
                    newTransform.Find("shopanme").GetComponent<UILabel>().text = itemnames[1];
                    newTransform.Find("address").GetComponent<UILabel>().text = "地址：" + itemnames[3];
                    newTransform.Find("tel").GetComponent<UILabel>().text = "[u]电话：" + itemnames[2];
                    newTransform.Find("shopid").GetComponent<UILabel>().text = itemnames[0];
                    GameObject telbutton = newTransform.transform.Find("tel").gameObject;
                    // CallPhone and SelectShop are removed before being added on every refresh, so
                    // repeated refreshes keep a single handler.
                    UIEventListener.Get(telbutton).onClick -= CallPhone;
                    UIEventListener.Get(telbutton).onClick += CallPhone;
                    newTransform.Find("shopid").GetComponent<UILabel>().text = itemnames[0];
                    newTransform.Find("icon").gameObject.GetComponent<UITexture>().mainTexture = loading;
                    if (itemnames[4] != "-")
                    {
                        string imgType = string.Empty;
                        int version = 0;
                        if (itemnames[4].Length > 2)
                        {
                            version = Int32.Parse(itemnames[4].Remove(0, 2));
                        }
                        if (itemnames[4].Substring(0, 1) == "0")
                        {
                            imgType = "jpg";
                        }
                        else if (itemnames[4].Substring(0, 1) == "1")
                        {
                            imgType = "png";
                        }
                        LoadWebTexture.Instance.LoadTexture2D(newTransform.Find("icon").gameObject,
                            Entry.getIconPath + "/hall_img/shop/" + itemnames[0] + "." + imgType, version, null);
                    }
                    else
                    {
                        newTransform.Find("icon").gameObject.GetComponent<UITexture>().mainTexture = loading;
                    }
                    UIEventListener.Get(newTransform.transform.Find("Next").gameObject).onClick -= SelectShop;
                    UIEventListener.Get(newTransform.transform.Find("Next").gameObject).onClick += SelectShop;
                    newTransform.gameObject.SetActive(true);
                }
            }
        }
        // After either branch the slider coroutine is restarted on Main, and the UITable is
        // flagged to reposition so the rows just activated get laid out.
        Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal(ChoiceListShopPanel.Find("UiSlider")));
        ChoiceListShopPanel.Find("ItemScrollView/UITable").GetComponent<UITable>().repositionNow = true;
    }
    /// <summary>
    /// Handler for a row's Next button; go is the button, so its parent is the row whose shopid
    /// label holds the id. Nothing happens unless selectshop has a listener. Otherwise the confirm
    /// page's back button is pointed at BackOfChoiceListShopPage, then ShopID is set and selectshop
    /// is invoked.
    /// </summary>
    public void SelectShop(GameObject go)
    {
        if (selectshop != null)
        {
            SetBtnNor(EntityShopConfirm_Back.gameObject, BackOfChoiceListShopPage);
            InputMng.instance.Add(EntityShopConfirm_Back.gameObject, BackOfChoiceListShopPage);//点相应门店界面的返回按钮隐藏界面
            string id = go.transform.parent.Find("shopid").GetComponent<UILabel>().text;
            MallProxy.goodsexchange.ShopID = id;
            selectshop();
        }
    }
    /// <summary>
    /// Same flow as SelectShop, but the id comes from the shopid field that SelectLately set, and
    /// back returns to BackOfChoiceLatelyShopPage.
    /// </summary>
    public void SelectShop1(GameObject go)
    {
        if (selectshop != null)
        {
            SetBtnNor(EntityShopConfirm_Back.gameObject, BackOfChoiceLatelyShopPage);
            InputMng.instance.Add(EntityShopConfirm_Back.gameObject, BackOfChoiceLatelyShopPage);//点相应门店界面的返回按钮隐藏界面
            MallProxy.goodsexchange.ShopID = shopid;
            selectshop();
        }
    }
    /// <summary>
    /// The label reads "[u]电话：" followed by the number; Remove(0, 6) drops those six prefix
    /// characters so only the number reaches callphone.
    /// </summary>
    void CallPhone(GameObject go)
    {

        string phonenumber = go.transform.GetComponent<UILabel>().text.Remove(0, 6);
        if (callphone != null)
        {
            callphone(phonenumber);
        }
    }
    /// <summary>
    /// Stores the id from the clicked object's shopid child for SelectShop1; if the child or its
    /// label is missing, the exception is swallowed and shopid keeps its previous value.
    /// </summary>
    void SelectLately(GameObject go)
    {
        try
        {
            string id = go.transform.Find("shopid").GetComponent<UILabel>().text;
            shopid = id;
        }
        catch
        {

        }
    }
    /// <summary>
    /// Returns the elements from index 2 on, in order; five strings yield the last three, and fewer
    /// than three yield an empty list.
    /// </summary>
    List<string> ChangeArray(string[] str)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < str.Length; i++)
        {
            if (i >= 2)
            {
                list.Add(str[i]);
            }
        }
        return list;
    }
}
}
