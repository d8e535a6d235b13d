/*
 * Drives the item grid on the mall's main page: each Goods entry becomes an object cloned from
 * ItemPrefab, with its labels, badge, price and web-loaded icon filled in, and the object is
 * stored in GoodsListInfo. AddData runs as a Main.updateEvent handler. When the list is scrolled
 * to the bottom (progress at or above 0.999) and only full pages of ten are loaded, it advances
 * currmainpageindex and asks for the next page through sendmainpagerequest. _canSpring blocks a
 * second request until the user scrolls back up. AddMallItem then either appends the returned
 * goods or rebuilds the list, and DectroyUpdateEvent detaches the update and drag handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall {
    public partial class MallView : ViewBase
    {
        public void DectroyUpdateEvent()
        {
            // Detaches every handler this view hooks into Main.updateEvent and the scroll view; if
            // it is not called, AddData and the timers keep running from Main after the view is
            // gone.
            Main.updateEvent -= AddData;
            Main.updateEvent -= SetEntityShopTime;
            Main.updateEvent -= SetGetverCodeTimer;
            ItemScrollView.GetComponent<UIScrollView>().onDragFinished -= ItemDragFinished;
            ItemScrollView.GetComponent<UIScrollView>().onDragStarted -= ItemDragStarted;
        }

        public void ItemDragFinished()
        {
            // A slider value of 0.999 or more means the list is scrolled to its end; the float
            // tolerance stands in for an exact 1.
            if (ItemProgressBar.GetComponent<UISlider>().value >= 0.999)
            {
                // Plays the tip tween backwards to hide the tip once a drag ends at the bottom.
                Main_Moretips.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
                Main_Moretips.GetComponent<UIPlayTween>().Play(true);
            }
        }

        public void ItemDragStarted()
        {
            // Shows the last-page tip only when a request is still allowed (_canSpring) and the
            // page index already equals MallProxy.fewpages, so no more pages remain.
            if (_canSpring && MallProxy.fewpages == currmainpageindex)
            {
                Main_Moretips.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
                Main_Moretips.GetComponent<UIPlayTween>().Play(true);
                Main_Moretips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120015");
            }
        }

        void AddData()
        {
            // The handler can fire before the view is built or after it is destroyed, so a missing
            // _view skips all work.
            if (_view == null) return;

            // The SpringPanel is present while the scroll view springs back after an over-drag, so
            // its presence and enabled state mark the moment the user has pulled past the end.
            SpringPanel sp = ItemScrollView.GetComponent<SpringPanel>();

            if (sp != null)
            {
                MallProxy mallproxy = GameFacade.Instance.RetrieveProxy("MallProxy") as MallProxy;


                if (ItemProgressBar.GetComponent<UISlider>().value >= 0.999)
                {
                    // Requests the next page only once per arrival at the bottom: the spring must
                    // be active, no send may be pending, the count must be a whole number of
                    // ten-item pages, and pages must remain. Example: with 20 items, page index 2
                    // and fewpages 3, it requests page 3; with 25 items, no request goes out. An
                    // empty list also passes the modulo test.
                    if (sp.enabled && !_bsendingData && _canSpring && GoodsListInfo.Count % 10 == 0 && MallProxy.fewpages > currmainpageindex)
                    {
                        // Clearing _canSpring before sending stops later frames at the bottom from
                        // sending the same page again; it is set back to true only when the
                        // progress drops below 0.999.
                        _canSpring = false;
                        currmainpageindex++;
                        Send_MainPage_RequestDragEvent();
                        // Repositions the table now so the layout is refreshed while the new page
                        // is in flight.
                        SetItemUITableReposition();
                    }
                }
            }

            // During a drag the tip shows text 120014 while more pages remain, and text 120015 on
            // the last page.
            if (ItemScrollView.GetComponent<UIScrollView>().isDragging)
            {
                if (MallProxy.fewpages > currmainpageindex)
                {
                    Main_Moretips.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
                    Main_Moretips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120014");
                    Main_Moretips.GetComponent<UIPlayTween>().Play(true);
                }
                else
                {
                    Main_Moretips.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
                    Main_Moretips.GetComponent<UIPlayTween>().Play(true);
                    Main_Moretips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120015");
                }
            }


            // Scrolling away from the bottom re-arms paging and hides the tip, so the next arrival
            // at the bottom can send a new request.
            if (ItemProgressBar.GetComponent<UISlider>().value < 0.999f)
            {
                if (!_canSpring) _canSpring = true;
                Main_Moretips.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
                Main_Moretips.GetComponent<UIPlayTween>().Play(true);
            }
        }


        void Send_MainPage_RequestDragEvent()
        {
            // The request is sent through the sendmainpagerequest delegate with the current
            // category, sorting and page index as a string; with no subscriber nothing is sent.
            if (sendmainpagerequest != null)
            {
                sendmainpagerequest(currcategory, currsorting, currmainpageindex.ToString());
            }
        }

        public void ShowUI()
        {
            // Before the view exists, only _isShow is recorded, so the request to show can be
            // honoured later instead of being lost.
            if (_view == null)
            {
                _isShow = true;
            }
            else
            {
                _view.SetActive(true);
            }

        }

        public void Close()
        {
            // Closing is handed to the close delegate with true; without a subscriber the call
            // does nothing.
            if (close != null)
            {
                close(true);
            }
        }


        public void AddMallItem(List<Goods> goodslist)
        {
            // A server reply, even an empty one, ends the loading state.
            Main_Loading.gameObject.SetActive(false);

            // Main_ticps is shown only when the reply holds no goods.
            if (goodslist.Count > 0)
            {
                Main_ticps.gameObject.SetActive(false);
            }
            else
            {
                Main_ticps.gameObject.SetActive(true);
            }

            // A list of one to nine items is a partial page, so it is cleared before new items
            // arrive; an empty list is left alone.
            if (GoodsListInfo.Count < 10 && GoodsListInfo.Count != 0)
            {
                DestroyItemList();
            }

            // Appends when the reply extends past what is already shown, and otherwise rebuilds
            // from scratch. Example: on page 2 with 10 items shown and 10 received, 10 + 10 > 10
            // appends; on page 1 with 10 shown and 10 received, 10 + 0 > 10 is false, so the list
            // is rebuilt.
            if (goodslist.Count + (currmainpageindex - 1) * 10 > GoodsListInfo.Count)
            {
                for (int i = 0; i < goodslist.Count; ++i)
                {
                    GameObject iC = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                    iC.transform.parent = ItemUITable;

                    // Names each item with its zero-based position padded to four digits (7
                    // becomes 0007, 42 becomes 0042), so alphabetical name order matches numeric
                    // order up to 9999.
                    if(GoodsListInfo.Count.ToString().Length == 1)
                    {
                        iC.name = "000" + GoodsListInfo.Count;
                    }
                    else if(GoodsListInfo.Count.ToString().Length == 2)
                    {
                        iC.name = "00" + GoodsListInfo.Count;
                    }
                    else if(GoodsListInfo.Count.ToString().Length == 3)
                    {
                        iC.name = "0" + GoodsListInfo.Count;
                    }
                    else
                    {
                        iC.name = "" + GoodsListInfo.Count;
                    }
                    
                    iC.transform.localScale = Vector3.one;
                    iC.transform.localPosition = Vector3.zero;

                    Goods temp = goodslist[i];
                    // Every item forwards clicks to SelectMallItem; the PrizeID written into the
                    // ID label is the value the item carries.
                    UIEventListener.Get(iC).onClick += SelectMallItem;
                    iC.transform.Find("Icon").GetComponent<UITexture>().mainTexture = loading;
                    iC.transform.Find("ID").GetComponent<UILabel>().text = temp.PrizeID;

                    string PrizeIcon = string.Empty;
                    int PrizeIconId = 0;
                    // Any characters after the first two of PrizeIcon are parsed as an integer
                    // that is passed to LoadTexture2D. For example, "0a15" gives 15; a string of
                    // two characters or fewer leaves the value at 0.
                    if (temp.PrizeIcon.Length > 2)
                    {
                        PrizeIconId = int.Parse(temp.PrizeIcon.Remove(0, 2));
                    }

                    // The first character of PrizeIcon picks the file extension: 0 gives jpg, 1
                    // gives png, and anything else leaves the extension empty.
                    if (temp.PrizeIcon.Substring(0, 1) == "0")
                    {
                        PrizeIcon = "jpg";
                    }
                    else if (temp.PrizeIcon.Substring(0, 1) == "1")
                    {
                        PrizeIcon = "png";
                    }



                    iC.transform.Find("Icon").gameObject.GetComponent<UITexture>().mainTexture = loading;
                    // A PrizeIcon of "-" skips the download, so the item keeps the loading
                    // texture. Otherwise the URL is url + PrizeID + "/s_1." + extension.
                    if (temp.PrizeIcon != "-")
                    {
                        LoadWebTexture.Instance.LoadTexture2D(iC.transform.Find("Icon").gameObject,
                            temp.url + temp.PrizeID + "/s_1." + PrizeIcon, PrizeIconId, null);
                    }



                    string key = temp.PrizeType;

                    // PrizeType picks the badge: 0 and 4 hide it, 1 and 2 choose a sprite, and 3
                    // shows a discount. Any other value leaves the prefab's badge as it is.
                    switch (key)
                    {
                        case "0":
                        case "4":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = false;
                            iC.transform.Find("text").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("text" + "/" + "text").gameObject.SetActive(false);
                            break;
                        case "1":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = true;
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().spriteName = "新";
                            iC.transform.Find("text").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("text" + "/" + "text").gameObject.SetActive(false);
                            break;
                        case "2":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = true;
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().spriteName = "荐";

                            iC.transform.Find("text").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("text/text").gameObject.SetActive(false);
                            break;
                        case "3":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = true;
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().spriteName = "里-折";
                            double nowvalue3 = double.Parse(temp.SalesValue);
                            double currvalue3 = double.Parse(temp.PrizeValue);
                            // The discount is the sale price as tenths of the full price, to one
                            // decimal. Example: SalesValue 80 and PrizeValue 100 give 80 / 100 *
                            // 10, shown as 8.0.
                            iC.transform.Find("text").GetComponent<UILabel>().text = (nowvalue3 / currvalue3 * 10).ToString("0.0");
                            iC.transform.Find("text/text").gameObject.SetActive(true);
                            break;
                        default:
                            break;
                    }
                    // A non-empty SalesTimer shows the timed-sale bar, raises the price text to y
                    // = 15 and writes the remaining time through ChangeTheMinutesToDay.
                    if (temp.SalesTimer != string.Empty)
                    {
                        iC.transform.Find("TitleBarIcon").gameObject.SetActive(true);
                        Transform priceText = iC.transform.Find("Price" + "/" + "text");
                        priceText.localPosition = new Vector3(priceText.localPosition.x, 15f, priceText.localPosition.z);
                        iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = "限时抢购" + ChangeTheMinutesToDay(temp.SalesTimer, string.Empty, string.Empty);
                    }
                    else
                    {
                        iC.transform.Find("TitleBarIcon").gameObject.SetActive(false);
                        iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = string.Empty;
                    }

                    // A non-empty SalesValue replaces the normal price with the activity price;
                    // otherwise the full PrizeValue is shown with an NGUI colour tag.
                    if (temp.SalesValue != string.Empty)
                    {
                        // The snap coroutine runs on Main.instance and waits for the end of the
                        // frame, so MakePixelPerfect sizes the badge to the sprite set earlier in
                        // this frame.
                        Main.instance.StartCoroutine(SnapIcon(iC.transform.Find("RecommendedIcon")));
                        iC.transform.Find("Price").gameObject.SetActive(false);
                        iC.transform.Find("ActivityPrice").gameObject.SetActive(true);
                        iC.transform.Find("ActivityPrice" + "/" + "text").GetComponent<UILabel>().text = temp.SalesValue + "螃蟹";
                    }
                    else
                    {
                        iC.transform.Find("ActivityPrice").gameObject.SetActive(false);
                        iC.transform.Find("Price").gameObject.SetActive(true);
                        iC.transform.Find("Price" + "/" + "text").GetComponent<UILabel>().text = "[e74442]" + temp.PrizeValue + "螃蟹";
                    }

                    Main.instance.StartCoroutine(SnapIcon(iC.transform.Find("RecommendedIcon")));

                    iC.transform.Find("Praise").GetComponent<UILabel>().text = temp.Frequency;
                    iC.transform.Find("Describing").GetComponent<UILabel>().text = "[777777]" + temp.PrizeName;

                    GoodsListInfo.Add(iC);
                }
            }
            else
            {
                // Rebuild path: the whole list is cleared and rebuilt from this reply.
                DestroyItemList();

                for (int i = 0; i < goodslist.Count; ++i)
                {
                    GameObject iC = GameObject.Instantiate(ItemPrefab.gameObject) as GameObject;
                    iC.transform.parent = ItemUITable.transform;

                    // In this path the names are padded to two digits only, so 5 becomes 05 and
                    // 123 stays 123.
                    if (GoodsListInfo.Count.ToString().Length == 1)
                    {
                        iC.name = "0" + GoodsListInfo.Count;
                    }
                    else
                    {
                        iC.name = "" + GoodsListInfo.Count;
                    }

                    iC.transform.localScale = Vector3.one;
                    iC.transform.localPosition = Vector3.zero;
                    UIEventListener.Get(iC).onClick += SelectMallItem;

                    Goods temp = goodslist[i];
                    iC.transform.Find("Icon").GetComponent<UITexture>().mainTexture = loading;
                    iC.transform.Find("ID").GetComponent<UILabel>().text = temp.PrizeID;

                    string PrizeIcon = string.Empty;
                    int PrizeIconId = 0;
                    if (temp.PrizeIcon.Length > 2)
                    {
                        PrizeIconId = int.Parse(temp.PrizeIcon.Remove(0, 2));
                    }


                    if (temp.PrizeIcon.Substring(0, 1) == "0")
                    {
                        PrizeIcon = "jpg";
                    }
                    else if (temp.PrizeIcon.Substring(0, 1) == "1")
                    {
                        PrizeIcon = "png";
                    }



                    iC.transform.Find("Icon").GetComponent<UITexture>().mainTexture = loading;
                    if (temp.PrizeIcon != "-")
                    {
                        LoadWebTexture.Instance.LoadTexture2D(iC.transform.Find("Icon").gameObject,
                           temp.url + temp.PrizeID + "/s_1." + PrizeIcon, PrizeIconId, null);
                    }

                    // Unlike the append path, each case here also sets the timed-sale bar; the
                    // SalesTimer check that follows overrides that choice either way. Type 4 falls
                    // to the default case.
                    switch (temp.PrizeType)
                    {
                        case "0":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = false;
                            iC.transform.Find("text").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("text" + "/" + "text").gameObject.SetActive(false);
                            iC.transform.Find("TitleBarIcon").gameObject.SetActive(false);
                            iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = string.Empty;

                            break;
                        case "1":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = true;
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().spriteName = "新";
                            iC.transform.Find("text").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("text" + "/" + "text").gameObject.SetActive(false);
                            iC.transform.Find("TitleBarIcon").gameObject.SetActive(false);
                            iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = string.Empty;
                            break;
                        case "2":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = true;
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().spriteName = "荐";

                            iC.transform.Find("text").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("TitleBarIcon").gameObject.SetActive(false);
                            iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = string.Empty;
                            iC.transform.Find("text/text").gameObject.SetActive(false);
                            break;
                        case "3":
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().enabled = true;
                            iC.transform.Find("RecommendedIcon").GetComponent<UISprite>().spriteName = "里-折";
                            double nowvalue3 = double.Parse(temp.SalesValue);
                            double currvalue3 = double.Parse(temp.PrizeValue);
                            iC.transform.Find("text").GetComponent<UILabel>().text = (nowvalue3 / currvalue3 * 10).ToString("0.0");
                            iC.transform.Find("text/text").gameObject.SetActive(true);
                            iC.transform.Find("TitleBarIcon").gameObject.SetActive(true);
                            iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = "限时抢购" + ChangeTheMinutesToDay(temp.SalesTimer, string.Empty, string.Empty);

                            break;
                        default:
                            break;
                    }

                    if (temp.SalesTimer != string.Empty)
                    {
                        iC.transform.Find("TitleBarIcon").gameObject.SetActive(true);
                        iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = "限时抢购" + ChangeTheMinutesToDay(temp.SalesTimer, string.Empty, string.Empty);
                    }
                    else
                    {
                        iC.transform.Find("TitleBarIcon").gameObject.SetActive(false);
                        iC.transform.Find("TitleBarIcon" + "/" + "timer").GetComponent<UILabel>().text = string.Empty;
                    }

                    if (temp.SalesValue != string.Empty)
                    {
                        Main.instance.StartCoroutine(SnapIcon(iC.transform.Find("RecommendedIcon")));
                        iC.transform.Find("ActivityPrice").gameObject.SetActive(true);
                        iC.transform.Find("Price").gameObject.SetActive(false);
                        iC.transform.Find("ActivityPrice" + "/" + "text").GetComponent<UILabel>().text = temp.SalesValue + "螃蟹";
                    }
                    else
                    {
                        iC.transform.Find("ActivityPrice").gameObject.SetActive(false);
                        iC.transform.Find("Price").gameObject.SetActive(true);
                        // This path colours the full price with a different tag than the append
                        // path.
                        iC.transform.Find("Price" + "/" + "text").GetComponent<UILabel>().text = "[ff5801]" + temp.PrizeValue + "螃蟹";
                    }
                    Main.instance.StartCoroutine(SnapIcon(iC.transform.Find("RecommendedIcon")));
                    iC.transform.Find("Praise").GetComponent<UILabel>().text = temp.Frequency;
                    iC.transform.Find("Describing").GetComponent<UILabel>().text = "[777777]" + temp.PrizeName;

                    GoodsListInfo.Add(iC);
                }

            }


            // The table lays out the new children on its next update.
            SetItemUITableReposition();

            // With fewer than four items the scroll view is disabled, so the list cannot be
            // dragged.
            if (GoodsListInfo.Count >= 4)
            {
                ItemScrollView.GetComponent<UIScrollView>().enabled = true;
            }
            else
            {
                ItemScrollView.GetComponent<UIScrollView>().enabled = false;
            }
        }

        IEnumerator SnapIcon(Transform obj)
        {
            yield return new WaitForEndOfFrame();
            // The coroutine outlives this view because it runs on Main.instance; the _view check
            // keeps it from touching a destroyed sprite.
            if (_view != null)  obj.transform.GetComponent<UISprite>().MakePixelPerfect();
        }


        public void DestroyItemList()
        {
            // Unity destroys the objects at the end of the frame. Clearing the list right away
            // drops GoodsListInfo.Count to zero at once, which the paging and naming arithmetic in
            // AddMallItem depend on.
            for (int i = 0; i < GoodsListInfo.Count; ++i)
            {
                GameObject.Destroy(GoodsListInfo[i] as GameObject);
            }
            GoodsListInfo.Clear();
        }

        public void DsstoryBImageList()
        {
            // Same destroy-then-clear pattern as DestroyItemList, applied to BImageList.
            for (int i = 0; i < BImageList.Count; ++i)
            {
                GameObject.Destroy(BImageList[i] as GameObject);
            }
            BImageList.Clear();
        }


        private void SetItemUITableReposition()
        {
            // Sets the table's repositionNow flag so it arranges its children on its next update
            // rather than during this call.
            ItemUITable.GetComponent<UITable>().repositionNow = true;
        }

        public void InitMainUI()
        {
            // Reads the player's current info from PlayerProxy each time the page is set up; the
            // wallet shows PangXie through FN.
            playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            player = playerproxy.MyInfo;

            Main_Wallet.Find("text").GetComponent<UILabel>().text = FN(player.PangXie.ToString());
            Main_PlayerID.Find("text").GetComponent<UILabel>().text = player.Nick;

            for (int i = 0; i < topSortingList.Length; ++i)
            {
                // Every sorting tab starts unselected: its select icon is hidden and its text is
                // recoloured with the [010101] tag.
                topSortingList[i].Find("selecticon").GetComponent<UISprite>().enabled = false;
                string str = ChangeTheTextcolor(topSortingList[i].Find("text").GetComponent<UILabel>().text);
                topSortingList[i].Find("text").GetComponent<UILabel>().text = "[010101]" + str;
            }

            for (int i = 0; i < leftCategoryList.Length; ++i)
            {
                // The first category button starts selected (red), and its object name is parsed
                // as an integer to become category, so a name such as 01 becomes 1. The other
                // buttons are yellow.
                if (i == 0)
                {
                    leftCategoryList[i].GetComponent<UISprite>().spriteName = "红色按钮";
                    category = int.Parse(leftCategoryList[i].name).ToString();
                }
                else
                {
                    leftCategoryList[i].GetComponent<UISprite>().spriteName = "黄色按钮";
                }
            }

            // Resetting the progress bar through a delayed coroutine puts it below 0.999, so
            // AddData re-arms paging and hides the tip.
            Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal());
        }

        IEnumerator ItemProgressBar_ProgressBarSetVal()
        {
            // Waits 0.03 seconds before zeroing the bar, then checks that the view still exists,
            // because the coroutine runs on Main.instance.
            yield return new WaitForSeconds(0.03f);
            if (_view != null)  ItemProgressBar.GetComponent<UIProgressBar>().value = 0;
        }
    }
}
