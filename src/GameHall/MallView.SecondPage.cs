/*
 * Fills the mall's second-level pages from server data: the prize detail page, the bean-exchange
 * page, the graphic details list, the new-address form, the share page and the confirm page for a
 * store purchase. InitSencondUI reads a Detail, stores it in _currdetail and then calls
 * SetOrderInformation, which copies the order fields into the shared MallProxy.goodsexchange.
 * InitEntityShopConfirmUI later reads goodsexchange back to show quantity and total. Image fields
 * are colon- or comma-separated version codes: the first character picks jpg or png, and the rest
 * after two characters is a number passed to LoadWebTexture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
	public partial class MallView : ViewBase
	{
		/// <summary>
		/// Builds the detail page for one prize. Every count and price field arrives as a string
		/// and goes through int.Parse, so a non-numeric value throws partway through and leaves the
		/// page half filled.
		/// </summary>
		public void InitSencondUI(Detail msg)
		{
			// Type "4" goes to the bean-to-card flow and returns before the detail page is shown
			// or _currdetail is changed.
			if (msg.PrizeType == "4")
			{
				this.beantocard();
				return;
			}
			this.ShowSecondPanel();
			this.playerproxy = (GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy);
			this.player = this.playerproxy.MyInfo;
			this._currdetail = msg;
			this.Second_Wallet.Find("text").GetComponent<UILabel>().text = this.FN(this.player.PangXie.ToString());
			this.Second_Price.Find("text").GetComponent<UILabel>().text = "[dd4400]" + this.FN(msg.PrizeValue);
			this.Second_ID.Find("text").GetComponent<UILabel>().text = this.player.Nick;
			// Stock above 99 shows a fixed label instead of the number, and stock below 1 shows
			// the Marks overlay with an empty label. With 0 both tests run and the second clears
			// the text written by the first.
			if (int.Parse(msg.Inventory) > 99)
			{
				this.Second_Inventory.Find("text").GetComponent<UILabel>().text = "[333333]充足";
			}
			else
			{
				this.Second_Inventory.Find("text").GetComponent<UILabel>().text = "[333333]" + msg.Inventory;
			}
			if (int.Parse(msg.Inventory) < 1)
			{
				this.Second_Marks.gameObject.SetActive(true);
				this.Second_Inventory.Find("text").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				this.Second_Marks.gameObject.SetActive(false);
			}
			// num is the effective price: the sale price when positive, otherwise the list price.
			// For example SalesValue "0" and PrizeValue "500" give 500. It is used below to decide
			// whether PangXie covers the purchase.
			int num = 0;
			if (int.Parse(msg.SalesValue) > 0)
			{
				num = int.Parse(msg.SalesValue);
			}
			else
			{
				num = int.Parse(msg.PrizeValue);
			}
			this.SetEntityShop(false);
			// Any LimitOfdays other than "0" sets the flag and shows its raw value in the tip.
			this._bLimitOfdays = false;
			if (msg.LimitOfdays != "0")
			{
				this._bLimitOfdays = true;
				this.Second_LimitTips.gameObject.SetActive(true);
				this.Second_LimitTips.FindChild("text").GetComponent<UILabel>().text = msg.LimitOfdays;
			}
			else
			{
				this.Second_LimitTips.gameObject.SetActive(false);
			}
			// PrizeVirtual "0" switches on the entity-shop quantity controls, starting at 1. Only
			// the Reduce1 and Add variants are shown, and stock or a day limit swaps Add for Add1.
			// The chain below then overrides the Limit/Sals/Normal states set here.
			if (msg.PrizeVirtual == "0")
			{
				this.Second_EntityShop.Find("Amount/text").GetComponent<UILabel>().text = "1";
				this.Second_Limit.gameObject.SetActive(true);
				this.Second_Marks.gameObject.SetActive(false);
				this.SetEntityShop(true);
				this.Second_Sals.gameObject.SetActive(false);
				this.Second_Normal.gameObject.SetActive(true);
				this.Second_Limit.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120025");
				this.Second_EntityShop.Find("Inventory/text").GetComponent<UILabel>().text = msg.Inventory;
				this.Second_EntityShop.Find("Inventory1/text").GetComponent<UILabel>().text = msg.Inventory;
				this.Second_EntityShop.Find("AddBtn").gameObject.SetActive(true);
				this.Second_EntityShop.Find("AddBtn1").gameObject.SetActive(false);
				this.Second_EntityShop.Find("ReduceBtn").gameObject.SetActive(false);
				this.Second_EntityShop.Find("ReduceBtn1").gameObject.SetActive(true);
				if (int.Parse(msg.Inventory) > 99)
				{
					this.Second_EntityShop.Find("Inventory/text").GetComponent<UILabel>().text = "[333333]充足";
					this.Second_EntityShop.Find("Inventory1/text").GetComponent<UILabel>().text = "[333333]充足";
				}
				else
				{
					this.Second_EntityShop.Find("Inventory/text").GetComponent<UILabel>().text = "[333333]" + msg.Inventory;
					this.Second_EntityShop.Find("Inventory1/text").GetComponent<UILabel>().text = "[333333]" + msg.Inventory;
				}
				if (int.Parse(msg.Inventory) < 1)
				{
					this.Second_EntityShop.Find("AddBtn").gameObject.SetActive(false);
					this.Second_EntityShop.Find("AddBtn1").gameObject.SetActive(true);
					this.Second_EntityShop.Find("ReduceBtn").gameObject.SetActive(false);
					this.Second_EntityShop.Find("ReduceBtn1").gameObject.SetActive(true);
					this.Second_EntityShop.Find("Marks").gameObject.SetActive(true);
					this.Second_EntityShop.Find("Inventory/text").GetComponent<UILabel>().text = string.Empty;
					this.Second_EntityShop.Find("Inventory1/text").GetComponent<UILabel>().text = string.Empty;
				}
				else
				{
					this.Second_EntityShop.Find("Marks").gameObject.SetActive(false);
				}
				if (msg.LimitOfdays != "0")
				{
					this.Second_EntityShop.Find("AddBtn").gameObject.SetActive(false);
					this.Second_EntityShop.Find("AddBtn1").gameObject.SetActive(true);
					this.Second_EntityShop.Find("ReduceBtn").gameObject.SetActive(false);
					this.Second_EntityShop.Find("ReduceBtn1").gameObject.SetActive(true);
				}
			}
			// Picks one footer state in priority order: remaining sale timer, then not enough
			// balance, then out of stock, then an active sale timer, then normal. The first match
			// wins, so an item that is both unaffordable and out of stock shows only the balance
			// message.
			if (msg.SalesRemainingTimer != "0")
			{
				this.Second_Limit.gameObject.SetActive(true);
				this.Second_Sals.gameObject.SetActive(false);
				this.Second_Normal.gameObject.SetActive(false);
				this.Second_Limit.Find("text").GetComponent<UILabel>().text = this.ChangeTheMinutesToDay(msg.SalesRemainingTimer, string.Empty, string.Empty) + TextManager.Instance.GetByID("120026");
			}
			else if (this.player.PangXie < num)
			{
				this.Second_Limit.gameObject.SetActive(true);
				this.Second_Sals.gameObject.SetActive(false);
				this.Second_Normal.gameObject.SetActive(false);
				this.Second_EntityShop.Find("AddBtn").gameObject.SetActive(false);
				this.Second_EntityShop.Find("AddBtn1").gameObject.SetActive(true);
				this.Second_EntityShop.Find("ReduceBtn").gameObject.SetActive(false);
				this.Second_EntityShop.Find("ReduceBtn1").gameObject.SetActive(true);
				this.Second_Limit.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120029");
			}
			else if (int.Parse(msg.Inventory) < 1)
			{
				this.Second_Limit.gameObject.SetActive(true);
				this.Second_Sals.gameObject.SetActive(false);
				this.Second_Normal.gameObject.SetActive(false);
				this.Second_Limit.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120032");
			}
			else if (int.Parse(msg.SalesTimer) > 0)
			{
				this.Second_Limit.gameObject.SetActive(false);
				this.Second_Sals.gameObject.SetActive(true);
				this.Second_Normal.gameObject.SetActive(false);
			}
			else
			{
				this.Second_Limit.gameObject.SetActive(false);
				this.Second_Sals.gameObject.SetActive(false);
				this.Second_Normal.gameObject.SetActive(true);
			}
			// The sale title stays hidden unless type "3" turns it back on. A null type, or a
			// value outside "0" to "3", leaves the icon state as the previous prize left it.
			this.Second_Salstitel.gameObject.SetActive(false);
			string prizeType = msg.PrizeType;
			if (prizeType != null)
			{
				if (!(prizeType == "0"))
				{
					if (!(prizeType == "1"))
					{
						if (!(prizeType == "2"))
						{
							// Type "3" shows both prices and a discount figure, sale divided by
							// list times ten with one decimal. For example sale 80 and list 100
							// give "8.0".
							if (prizeType == "3")
							{
								this.Second_SalesIcon.Find("Icon1").gameObject.SetActive(true);
								this.Second_SalesIcon.Find("Icon1").GetComponent<UISprite>().spriteName = "里-折";
								this.Second_SalesIcon.Find("text").gameObject.SetActive(true);
								this.Second_SalesIcon.Find("Icon").gameObject.SetActive(true);
								this.Second_Salstitel.gameObject.SetActive(true);
								this.Second_Salstitel.Find("text").GetComponent<UILabel>().text = this.ChangeTheMinutesToDay(msg.SalesTimer, "[ffffff]", "[ffffff]");
								this.Second_EntityShop.Find("Inventory").gameObject.SetActive(true);
								this.Second_EntityShop.Find("Inventory1").gameObject.SetActive(false);
								double num2 = double.Parse(msg.SalesValue);
								double num3 = double.Parse(msg.PrizeValue);
								this.Second_PreferentialInfo.gameObject.SetActive(true);
								this.Second_PreferentialInfo.Find("text").GetComponent<UILabel>().text = this.FN(num2.ToString());
								this.Second_PreferentialInfo.Find("text1").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120021", "[s][333333]" + this.FN(num3.ToString()) + "螃蟹");
								this.Second_Price.gameObject.SetActive(false);
								this.Second_SalesIcon.Find("text").GetComponent<UILabel>().text = (num2 / num3 * 10.0).ToString("0.0");
							}
						}
						else
						{
							this.Second_SalesIcon.Find("Icon1").gameObject.SetActive(true);
							this.Second_SalesIcon.Find("Icon1").GetComponent<UISprite>().spriteName = "荐";
							this.Second_SalesIcon.Find("text").gameObject.SetActive(false);
							this.Second_SalesIcon.Find("Icon").gameObject.SetActive(false);
							this.Second_PreferentialInfo.gameObject.SetActive(false);
							this.Second_EntityShop.Find("Inventory").gameObject.SetActive(false);
							this.Second_EntityShop.Find("Inventory1").gameObject.SetActive(true);
							this.Second_Price.gameObject.SetActive(true);
						}
					}
					else
					{
						this.Second_SalesIcon.Find("Icon1").gameObject.SetActive(true);
						this.Second_SalesIcon.Find("Icon1").GetComponent<UISprite>().spriteName = "新";
						this.Second_SalesIcon.Find("text").gameObject.SetActive(false);
						this.Second_SalesIcon.Find("Icon").gameObject.SetActive(false);
						this.Second_PreferentialInfo.gameObject.SetActive(false);
						this.Second_EntityShop.Find("Inventory").gameObject.SetActive(false);
						this.Second_EntityShop.Find("Inventory1").gameObject.SetActive(true);
						this.Second_Price.gameObject.SetActive(true);
					}
				}
				else
				{
					this.Second_SalesIcon.Find("text").gameObject.SetActive(false);
					this.Second_SalesIcon.Find("Icon").gameObject.SetActive(false);
					this.Second_SalesIcon.Find("Icon1").gameObject.SetActive(false);
					this.Second_PreferentialInfo.gameObject.SetActive(false);
					this.Second_EntityShop.Find("Inventory").gameObject.SetActive(false);
					this.Second_EntityShop.Find("Inventory1").gameObject.SetActive(true);
					this.Second_Price.gameObject.SetActive(true);
				}
			}
			// Each colon-separated entry makes one gallery item, and "-" entries are skipped. The
			// loop index still goes into the item name and the URL (url + PrizeID + "/b_" + i +
			// extension), so file numbers follow the entry's position, not how many items were
			// made.
			string[] array = msg.BImageVersion.Split(new char[]
			{
				':'
			});
			// Clears the previous prize's items before new ones are added to BImageList.
			this.DsstoryBImageList();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != "-")
				{
					GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.Second_Image.gameObject);
					item.transform.parent = this.Second_Table;
					item.name = i.ToString();
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					string arg = string.Empty;
					int num4 = 0;
					// For an entry whose first character is "1" and whose text after two
					// characters is "35", this loads a .png with 35 as the number argument.
					// Entries of two characters or fewer pass 0, and a first character other than
					// "0" or "1" gives no extension.
					if (array[i].Length > 2)
					{
						num4 = int.Parse(array[i].Remove(0, 2));
					}
					if (array[i].Substring(0, 1) == "0")
					{
						arg = ".jpg";
					}
					else if (array[i].Substring(0, 1) == "1")
					{
						arg = ".png";
					}
					item.transform.Find("Icon").gameObject.GetComponent<UITexture>().mainTexture = this.loading;
					LoadWebTexture.Instance.LoadTexture2D(item.transform.Find("Icon").gameObject, string.Concat(new string[]
					{
						msg.url,
						msg.PrizeID,
						"/b_",
						i.ToString(),
						arg
					}), num4, null);
					this.BImageList.Add(item);
				}
			}
			// Resets the scroll bar and asks the table to lay out the new children on its next
			// update.
			this.Second_ProgressBar.GetComponent<UIProgressBar>().value = 0f;
			this.Second_Table.GetComponent<UITable>().repositionNow = true;
			Main.instance.StartCoroutine(this.SnapIcon(this.Second_SalesIcon.Find("Icon1")));
			this.Second_Name.GetComponent<UILabel>().text = "[333333]" + msg.PrizeName;
			this.Second_Note.GetComponent<UILabel>().text = msg.Note;
			// Supplier IDs are padded to two characters before lookup, so "5" reads text ID
			// "120205".
			string text = msg.SupplierID;
			if (text.Length < 2)
			{
				text = "0" + text;
			}
			this.Second_Supplier.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("1202" + text);
			this.Second_Frequency.Find("text").GetComponent<UILabel>().text = msg.Frequency;
			// Frequency is hidden when empty or when the prize is physical (PrizeVirtual "0").
			if (msg.Frequency == string.Empty || msg.PrizeVirtual == "0")
			{
				this.Second_Frequency.gameObject.SetActive(false);
			}
			else
			{
				this.Second_Frequency.gameObject.SetActive(true);
			}
			// In isFlick mode the back button is hidden, and the close button is registered with
			// InputMng to return to the lobby panel.
			if (MallProxy.isFlick)
			{
				this.Second_Back.gameObject.SetActive(false);
				InputMng.instance.Add(this.Second_CloseBtn.gameObject, new Action<GameObject>(this.BackOff_LobbyPanel));
			}
			else
			{
				this.Second_Back.gameObject.SetActive(true);
			}
			// Must come last because it reads _currdetail, which is set above.
			this.SetOrderInformation();
		}

		/// <summary>
		/// Seeds the shared order with quantity "1" and the same effective price rule as num in
		/// InitSencondUI. Other screens read and update MallProxy.goodsexchange after this.
		/// </summary>
		private void SetOrderInformation()
		{
			MallProxy.goodsexchange.id = this._currdetail.PrizeID;
			MallProxy.goodsexchange.style = this._currdetail.PrizeVirtual;
			MallProxy.goodsexchange.num = "1";
			if (int.Parse(this._currdetail.SalesValue) > 0)
			{
				MallProxy.goodsexchange.prizevalue = this._currdetail.SalesValue;
			}
			else
			{
				MallProxy.goodsexchange.prizevalue = this._currdetail.PrizeValue;
			}
		}

		/// <summary>
		/// Reuses the prebuilt DImageList slots in index order, so the list must hold at least as
		/// many entries as DImageVersion has colon-separated parts. A "-" entry hides its slot, and
		/// other entries load url + PrizeID + "/d_" + i + extension.
		/// </summary>
		private void InitGraphicDetailsUI()
		{
			string[] array = this._currdetail.DImageVersion.Split(new char[]
			{
				':'
			});
			for (int i = 0; i < array.Length; i++)
			{
				((Transform)this.DImageList[i]).Find("Icon").gameObject.GetComponent<UITexture>().mainTexture = this.loading;
				if (array[i] != "-")
				{
					string arg = string.Empty;
					int num = 0;
					if (array[i].Length > 2)
					{
						num = int.Parse(array[i].Remove(0, 2));
					}
					if (array[i].Substring(0, 1) == "0")
					{
						arg = ".jpg";
					}
					else if (array[i].Substring(0, 1) == "1")
					{
						arg = ".png";
					}
					string completePath = string.Concat(new string[]
					{
						this._currdetail.url,
						this._currdetail.PrizeID,
						"/d_",
						i.ToString(),
						arg
					});
					((Transform)this.DImageList[i]).gameObject.SetActive(true);
					((Transform)this.DImageList[i]).Find("Icon").gameObject.GetComponent<UITexture>().mainTexture = this.loading;
					LoadWebTexture.Instance.LoadTexture2D(((Transform)this.DImageList[i]).Find("Icon").gameObject, completePath, num, null);
				}
				else
				{
					((Transform)this.DImageList[i]).gameObject.SetActive(false);
					((Transform)this.DImageList[i]).Find("Icon").gameObject.GetComponent<UITexture>().mainTexture = this.loading;
				}
			}
			// The table is relaid now, while the scroll bar is reset one frame later in the
			// coroutine.
			this.GraphicDetails_Table.GetComponent<UITable>().repositionNow = true;
			Main.instance.StartCoroutine(this.GraphicDetails_ProgressBarSetVal());
		}

		/// <summary>
		/// Waits for the end of the frame so the reset happens after the table layout has run. It
		/// skips the reset if _view has become null in the meantime.
		/// </summary>
		private IEnumerator GraphicDetails_ProgressBarSetVal()
		{
			yield return new WaitForEndOfFrame();
			if (this._view != null)
			{
				this.GraphicDetails_ProgressBar.GetComponent<UIProgressBar>().value = 0f;
			}
			yield break;
		}

		/// <summary>
		/// Resets the new-address form: clears the error markers and the text fields, prefills the
		/// phone from the player, and fills the province popup. Names and IDs are kept in two
		/// parallel lists, so index k of one matches index k of the other.
		/// </summary>
		private void InitNewAddressUI()
		{
			this.NewAddress_NameInput.Find("error").gameObject.SetActive(false);
			this.NewAddress_PhoneInput.Find("error").gameObject.SetActive(false);
			this.NewAddress_AddressInput.Find("error").gameObject.SetActive(false);
			this.addressproxy = (GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy);
			Dictionary<string, AddressInfo> provinces = this.addressproxy.Provinces;
			List<string> list = new List<string>();
			List<string> list2 = new List<string>();
			foreach (AddressInfo current in provinces.Values)
			{
				list.Add(current.Name);
				list2.Add(current.ID);
			}
			this.NewAddress_RegionInput.GetComponent<UIInput>().value = string.Empty;
			this.NewAddress_NameInput.GetComponent<UIInput>().value = string.Empty;
			this.playerproxy = (GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy);
			this.player = this.playerproxy.MyInfo;
			this.NewAddress_PhoneInput.GetComponent<UIInput>().value = this.player.Phone;
			this.NewAddress_AddressInput.GetComponent<UIInput>().value = string.Empty;
			this.NewAddress_ProvincesList.GetComponent<UIPopupList>().items = list;
			// The hidden "id" label holds the ID of the province shown in the popup. Both start at
			// the first entry, and an empty province table throws here.
			this.NewAddress_ProvincesList.Find("id").GetComponent<UILabel>().text = list2[0];
			this.NewAddress_ProvincesList.GetComponent<UIPopupList>().value = list[0];
		}

		/// <summary>
		/// msg is comma-separated: field 2 is the row count, field 3 is the index of the ticked
		/// row, and each row i takes its crab value from field 4+2i and its bean value from field
		/// 5+2i. The grid must already hold children named 0 to count-1.
		/// </summary>
		public void InitBeanToCardUI(string msg)
		{
			InputMng.instance.Add(this.BeanToCard_BackOff.gameObject, new Action<GameObject>(this.BackOff_MainPanel));
			string[] array = msg.Split(new char[]
			{
				','
			});
			this.SetPanelShow("BeanToCardPanel");
			for (int i = 0; i < int.Parse(array[2]); i++)
			{
				if (array[3] == i.ToString())
				{
					this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Bangtick").gameObject.SetActive(true);
				}
				else
				{
					this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Bangtick").gameObject.SetActive(false);
				}
				// The rate is the bean value divided by the crab value, rounded up. For example
				// crab 10 and bean 25 give 2.5, which shows as 3.
				this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/tips").GetComponent<UILabel>().text = "[555555]1螃蟹=" + Math.Ceiling(double.Parse(array[5 + i * 2]) / double.Parse(array[4 + i * 2])).ToString() + "快乐豆";
				this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn/Exchange/Crabvalue").GetComponent<UILabel>().text = this.TransformTextUnit(double.Parse(array[4 + i * 2]));
				this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn/Exchange/Beanvalue").GetComponent<UILabel>().text = this.TransformTextUnit(double.Parse(array[5 + i * 2]));
				GameObject gameObject = this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn").gameObject;
				EffectButtonEvent.Get(gameObject).SetTarget(gameObject, gameObject);
				EffectButtonEvent.Get(gameObject).SetPlayTweenFinishCallBackWithObj(new ButtonEvent.VoidDelegatePressFinish(this.SelectEXPxToDou));
				// The affordability check parses the label text written just above, so it compares
				// the output of TransformTextUnit with PangXie. Rows the player cannot afford lose
				// their collider and breathing effect and get the grey sprite.
				if (int.Parse(this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn/Exchange/Crabvalue").GetComponent<UILabel>().text) > this.player.PangXie)
				{
					this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn").gameObject.GetComponent<BoxCollider>().enabled = false;
					this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn").gameObject.GetComponent<UISprite>().spriteName = "按钮置灰";
					EffectButtonEvent.Get(gameObject).ToggleHuXiEffect(false);
				}
				else
				{
					this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn").gameObject.GetComponent<BoxCollider>().enabled = true;
					this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn").gameObject.GetComponent<UISprite>().spriteName = "大绿钮";
					EffectButtonEvent.Get(gameObject).ToggleHuXiEffect(true);
				}
				// Writes both value labels again after the check, so they end up showing the
				// formatted text.
				this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn/Exchange/Crabvalue").GetComponent<UILabel>().text = this.TransformTextUnit(double.Parse(array[4 + i * 2]));
				this.BeanToCardPanel.Find("ItemScrollView/Grid/" + i + "/Btn/Exchange/Beanvalue").GetComponent<UILabel>().text = this.TransformTextUnit(double.Parse(array[5 + i * 2]));
			}
		}

		/// <summary>
		/// Loads the prize's small image s_0 into the share panel icon. The file extension comes
		/// from the first character of LImageVersion, and the number comes from its text after two
		/// characters. Name and price come from MallProxy.detail, not from _currdetail.
		/// </summary>
		private void InitPageToWeiChat()
		{
			string text = string.Empty;
			int completeness = 0;
			if (this._currdetail.LImageVersion.Length > 2)
			{
				completeness = int.Parse(this._currdetail.LImageVersion.Remove(0, 2));
			}
			if (this._currdetail.LImageVersion.Substring(0, 1) == "0")
			{
				text = "jpg";
			}
			else if (this._currdetail.LImageVersion.Substring(0, 1) == "1")
			{
				text = "png";
			}
            GameObject gameObject = this.SharePageToWeiChatPanel.Find("TopBorder/iconbk/icon").gameObject;
            this.Order_Commodityicon.GetComponent<UITexture>().mainTexture = this.loading;
            LoadWebTexture.Instance.LoadTexture2D(gameObject, string.Concat(new string[]
			{
				this._currdetail.url,
                this._currdetail.PrizeID,
                "/s_0.",
                text
			}), completeness, null);
            this.SharePageToWeiChatPanel.Find("TopBorder/iconbk/name").GetComponent<UILabel>().text = MallProxy.detail.PrizeName;
            this.SharePageToWeiChatPanel.Find("TopBorder/iconbk/icon/table").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120104");
            this.SharePageToWeiChatPanel.Find("TopBorder/iconbk/money").GetComponent<UILabel>().text = "￥" + MallProxy.detail.AgreementPrice;
		}

		private void ShowEntityShopConfirmPanel()
		{
		}

		/// <summary>
		/// Shows the store-purchase confirm page. It replaces _currdetail with MallProxy.detail and
		/// reads quantity, price and store fields from MallProxy.goodsexchange, so both must be
		/// filled before this is called.
		/// </summary>
		public void InitEntityShopConfirmUI()
		{
			this.SetPanelShow("EntityShopConfirmPanel");
			this.EntityShopConfirm_name.GetComponent<UILabel>().text = this.ChangeTheTextcolor(MallProxy.goodsexchange.name);
			this._currdetail = MallProxy.detail;
			string text = string.Empty;
			int completeness = 0;
			if (this._currdetail.LImageVersion.Length > 2)
			{
				completeness = int.Parse(this._currdetail.LImageVersion.Remove(0, 2));
			}
			if (this._currdetail.LImageVersion.Substring(0, 1) == "0")
			{
				text = "jpg";
			}
			else if (this._currdetail.LImageVersion.Substring(0, 1) == "1")
			{
				text = "png";
			}
			this.EntityShopConfirm_icon.GetComponent<UITexture>().mainTexture = this.loading;
			LoadWebTexture.Instance.LoadTexture2D(this.EntityShopConfirm_icon.gameObject, string.Concat(new string[]
			{
				this._currdetail.url,
				this._currdetail.PrizeID,
				"/s_0.",
				text
			}), completeness, null);
			this.playerproxy = (GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy);
			this.player = this.playerproxy.MyInfo;
			// Masks the phone as its first three characters, six stars and the characters at 9 and
			// 10. "ABCDEFGHIJK" becomes "ABC******JK". A phone shorter than 11 characters throws.
			this.EntityShopConfirm_bdphone.GetComponent<UILabel>().text = this.player.Phone.Substring(0, 3) + "******" + this.player.Phone.Substring(9, 2);
			// Award orders hide quantity and price. Otherwise the total is unit price times
			// quantity, so 300 and "2" show 600.
			if (MallProxy.isAward)
			{
				this.EntityShopConfirm_num.gameObject.SetActive(false);
				this.EntityShopConfirmPanel.Find("Goods/pricetext").gameObject.SetActive(false);
			}
			else
			{
				this.EntityShopConfirm_num.gameObject.SetActive(true);
				this.EntityShopConfirmPanel.Find("Goods/pricetext").gameObject.SetActive(true);
				this.EntityShopConfirm_num.Find("text").GetComponent<UILabel>().text = MallProxy.goodsexchange.num;
				this.EntityShopConfirm_price.GetComponent<UILabel>().text = (int.Parse(MallProxy.goodsexchange.prizevalue) * int.Parse(MallProxy.goodsexchange.num)).ToString();
			}
			// Same two-character padding as the detail page, but with prefix "1209", so "5" reads
			// "120905".
			string text2 = this._currdetail.SupplierID;
			if (text2.Length < 2)
			{
				text2 = "0" + text2;
			}
			this.EntityShopConfirm_supplier.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("1209" + text2);
			this.EntityShopConfirm_tips.GetComponent<UILabel>().text = TextManager.Instance.GetByID("120136");
			// inputvalues loses its first two characters and is then split on commas. Field 0 is
			// the shop ID, 1 the name, 3 the address and 4 the image version. Field 2 is not read
			// here.
			string[] array = MallProxy.goodsexchange.inputvalues.Remove(0, 2).Split(new char[]
			{
				','
			});
			this.EntityShopConfirm_shopid.GetComponent<UILabel>().text = array[0];
			this.EntityShopConfirm_shopname.GetComponent<UILabel>().text = array[1];
			this.EntityShopConfirm_shopaddress.GetComponent<UILabel>().text = array[3];
			this.EntityShopConfirm_shopicon.GetComponent<UITexture>().mainTexture = this.loading;
			// A "-" image version keeps the loading texture. Otherwise the icon loads from
			// Entry.getIconPath + "/hall_img/shop/" + shop ID + "." + extension.
			if (array[4] != "-")
			{
				string text3 = string.Empty;
				int completeness2 = 0;
				if (array[4].Length > 2)
				{
					completeness2 = int.Parse(array[4].Remove(0, 2));
				}
				if (array[4].Substring(0, 1) == "0")
				{
					text3 = "jpg";
				}
				else if (array[4].Substring(0, 1) == "1")
				{
					text3 = "png";
				}
				LoadWebTexture.Instance.LoadTexture2D(this.EntityShopConfirm_shopicon.gameObject, string.Concat(new string[]
				{
					Entry.getIconPath,
					"/hall_img/shop/",
					array[0],
					".",
					text3
				}), completeness2, null);
			}
			else
			{
				this.EntityShopConfirm_shopicon.gameObject.GetComponent<UITexture>().mainTexture = this.loading;
			}
		}

		/// <summary>
		/// Refreshes the cached player from PlayerProxy before passing the clicked button to
		/// selectexpxtodou. Nothing happens if no handler is assigned.
		/// </summary>
		private void SelectEXPxToDou(GameObject go)
		{
			PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
			this.player = playerProxy.MyInfo;
			if (this.selectexpxtodou != null)
			{
				this.selectexpxtodou(go);
			}
		}

		/// <summary>
		/// Fills the area popup for the given key, trimmed first, and selects its first entry. The
		/// hidden "id" label gets the matching ID, and an empty result throws at list[0].
		/// </summary>
		private void SetNewAddress_AreaList(string text)
		{
			this.addressproxy = (GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy);
			Dictionary<string, AddressInfo> areas = this.addressproxy.GetAreas(text.Trim());
			List<string> list = new List<string>();
			List<string> list2 = new List<string>();
			foreach (AddressInfo current in areas.Values)
			{
				list.Add(current.Name);
				list2.Add(current.ID);
			}
			this.NewAddress_AreaList.GetComponent<UIPopupList>().items = list;
			this.NewAddress_AreaList.GetComponent<UIPopupList>().value = list[0];
			this.NewAddress_AreaList.transform.Find("id").GetComponent<UILabel>().text = list2[0];
		}

		/// <summary>
		/// Same as the area list but for cities. The key is passed to GetCitys without trimming.
		/// </summary>
		private void SetNewAddress_CityList(string text)
		{
			this.addressproxy = (GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy);
			Dictionary<string, AddressInfo> citys = this.addressproxy.GetCitys(text);
			List<string> list = new List<string>();
			List<string> list2 = new List<string>();
			foreach (AddressInfo current in citys.Values)
			{
				list.Add(current.Name);
				list2.Add(current.ID);
			}
			this.NewAddress_CityList.GetComponent<UIPopupList>().items = list;
			this.NewAddress_CityList.GetComponent<UIPopupList>().value = list[0];
			this.NewAddress_CityList.transform.Find("id").GetComponent<UILabel>().text = list2[0];
		}
	}
}
