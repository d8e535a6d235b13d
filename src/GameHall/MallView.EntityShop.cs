/*
 * Drives the selection and quantity parts of the mall screen: an address dropdown, a chain of
 * redemption-location lists, an item quantity stepper, two timers and image sharing. Address
 * picking fills the dropdown from AddressProxy, and a city with no areas is written straight into
 * whichever of the new or modify address panels is active. Location lists are built from
 * semicolon-separated "id,name" strings, reusing the pooled row Transforms in nearlist1, nearlist2
 * and landmark1 and instantiating rows only beyond the pool; row clicks pass a type code and an id
 * to the shopaddr_select or choicelandmark delegates. The quantity buttons read and write the
 * Amount label, checking it against GetPrizeValue, the player's PangXie balance, the inventory and
 * the day-limit flag. The timers add Time.deltaTime, so they advance only while called each frame,
 * and restart when shoplimittimer or getvercodetime is set back to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameHall;
using UnityEngine;

namespace GameHall
{

	/// <summary>
	/// 积分商城界面
	/// </summary>
	public partial class MallView : ViewBase
	{
		#region 地址及地区列表
		//点击省市
		private void SelectCitybtn(GameObject go)
		{
			// The proxy is fetched on every click and kept in the addressproxy field; the GetAreas
			// key is the clicked row's hidden id label.
			addressproxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;
			Dictionary<string, AddressInfo> _areaList =	addressproxy.GetAreas(go.transform.Find("id").GetComponent<UILabel>().text.Trim());
			
			// Runs before the branch, so the GetAddressText calls in the no-area path come after
			// this update.
			SetAddressText(go.transform.Find("address").GetComponent<UILabel>().text.Trim());//选择后显示在shuru上
			
			// A city with areas keeps the dropdown open and swaps its rows for those areas; a city
			// with none is itself the final pick.
			if (_areaList.Count > 0)
			{
				//组建所有县区的列表数据
				List<string> _newadressList = new List<string>();
				// Names and ids go into two parallel lists, so index i of each describes the same
				// row in AddressListRefresh.
				List<string> _newaddressidList = new List<string>();
				foreach (AddressInfo info in _areaList.Values)
				{
					_newadressList.Add(info.Name);
					_newaddressidList.Add(info.ID);
				}
				
				// SelectArea becomes the click handler of the new rows, so the next click
				// completes the pick.
				AddressListRefresh(_newadressList, _newaddressidList, SelectArea);   //最近领取地址兑奖点击选择地址框 ，调用添加的下拉列表事件
			}
			else
			{
				// The two panels are checked separately, so each active panel receives the id.
				if (NewAddressPanel.gameObject.activeSelf)
				{
					// With no areas, the city id is also stored in the area slot.
					NewAddress_AreaList.Find("id").GetComponent<UILabel>().text = go.transform.Find("id").GetComponent<UILabel>().text.Trim();
					NewAddress_RegionInput.GetComponent<UIInput>().value = GetAddressText();
				}
				if (ModifyAddressPanel.gameObject.activeSelf)
				{
					ModifyAddress_AreaList.Find("id").GetComponent<UILabel>().text = go.transform.Find("id").GetComponent<UILabel>().text.Trim();
					ModifyAddress_RegionInput.GetComponent<UIInput>().value = GetAddressText();
				}

				SetAddressInputPanel(false);  //隐藏下拉菜单框
			}
			// Runs in both branches, so the active panel's city slot holds the city id even when
			// areas are listed.
			if (NewAddressPanel.gameObject.activeSelf)
			{
				NewAddress_CityList.Find("id").GetComponent<UILabel>().text=go.transform.Find("id").GetComponent<UILabel>().text.Trim();//保存新增的市地区
			}
			
			if (ModifyAddressPanel.gameObject.activeSelf)
			{
				ModifyAddress_CityList.Find("id").GetComponent<UILabel>().text=go.transform.Find("id").GetComponent<UILabel>().text.Trim();//保存修改的市地区
			}
		}

		//点击下拉框市下面的县
		private void SelectArea(GameObject go)
		{
			// Last step of an address pick: the area id goes into the active panel's area slot,
			// the address text into its region input, and then the dropdown closes.
			SetAddressText(go.transform.Find("address").GetComponent<UILabel>().text.Trim());
			
			if (NewAddressPanel.gameObject.activeSelf)
			{
				NewAddress_AreaList.Find("id").GetComponent<UILabel>().text = go.transform.Find("id").GetComponent<UILabel>().text.Trim();
				NewAddress_RegionInput.GetComponent<UIInput>().value = GetAddressText();
			}
			if (ModifyAddressPanel.gameObject.activeSelf)
			{
				ModifyAddress_AreaList.Find("id").GetComponent<UILabel>().text = go.transform.Find("id").GetComponent<UILabel>().text.Trim();
				ModifyAddress_RegionInput.GetComponent<UIInput>().value = GetAddressText();
			}
			
			SetAddressInputPanel(false);
		}
		#endregion 地址及地区列表

		#region 兑奖地点列表   最近领取地址
		//点击省
		private void SelectNear(GameObject go)
		{
			// Type "1" and the row id go to shopaddr_select; with no handler set, only the titles
			// below change.
			if (shopaddr_select!=null)
			{
				string  type ="1";
				string value = go.transform.Find("id").GetComponent<UILabel>().text;
				shopaddr_select(type,value);
			}
			
			// The province name is cached because SelectShopArea and SelectLandMark prefix their
			// titles with it.
			_choiceArea1_titel = go.transform.Find("near").GetComponent<UILabel>().text;
			ChoiceAreaList2Page_titel.GetComponent<UILabel>().text=go.transform.Find("near").GetComponent<UILabel>().text;
		}
		//点击兑奖地址中选省
		private void SelectShopArea(GameObject go)
		{
			if (shopaddr_select!=null)
			{
				// Type "2" marks a city pick; unlike the province name, _choiceArea2_titel is only
				// updated when a handler is set.
				string  type ="2";
				string value = go.transform.Find("id").GetComponent<UILabel>().text;
				_choiceArea2_titel =  go.transform.Find("near").GetComponent<UILabel>().text;
				shopaddr_select(type,value);
			}
			//景点
			ChoicelandmarkList1Panel_titel.GetComponent<UILabel>().text=_choiceArea1_titel+"-"+go.transform.Find("near").GetComponent<UILabel>().text;
		}
		
		/// <summary>
		/// 兑奖的地标
		/// </summary>
		/// <param name="go">Go.</param>
		private void SelectLandMark(GameObject go)
		{
			// The landmark id is stored in MallProxy.goodsexchange.LandMarks1 before
			// choicelandmark runs, so the handler can read it there. An exception from any step is
			// caught and ignored, and the steps after it are skipped.
			if (choicelandmark!=null)
			{
				try
				{
					_choiceLandMark1_titel = go.transform.Find("name").GetComponent<UILabel>().text;
					// The title reads province, city, then the landmark with a fixed suffix,
					// wrapped in bracketed NGUI colour tags.
					ChoiceListShopPage_titel.GetComponent<UILabel>().text="[333333]-"+_choiceArea1_titel+" - "+_choiceArea2_titel+" - "+"[109e2e]"+_choiceLandMark1_titel+"附近"+"[333333]-";
					string id = go.transform.Find("id").GetComponent<UILabel>().text; 
					MallProxy.goodsexchange.LandMarks1 = id;
					choicelandmark();
				}
				catch (Exception)
				{
				}
			}
		}

		
		/// <summary>
		/// list supplies the labels and list1 the ids, so list1 needs at least as many entries as
		/// list. Old rows are destroyed first, so this dropdown, unlike the location lists, never
		/// reuses rows.
		/// </summary>
		private void AddressListRefresh(List<string> list, List<string> list1, UIEventListener.VoidDelegate function)//刷新下拉菜单列表框
		{
			DectoryAdreeItem();
			
			for (int i = 0; i < list.Count; i++)
			{
				// The clone of the "Item" template is activated explicitly, so the template's own
				// active state does not matter.
				Transform _litterItem = Instantiate(AddressInputPanel.Find("Item")) as Transform;

				_litterItem.parent = AddressInputPanel.Find("AddressScrollView/UITable");
				_litterItem.gameObject.SetActive(true);
				
				_litterItem.localPosition = Vector3.zero;
				_litterItem.localScale = Vector3.one;
				
				// Names are padded to two digits: index 3 becomes "03" and 12 stays "12". The
				// names therefore compare in index order only up to index 99.
				if (i.ToString().Length > 1)
				{
					_litterItem.name = i.ToString();
				}
				else
				{
					_litterItem.name = "0" + i.ToString();
				}
				
				//add event
				UIEventListener.Get(_litterItem.gameObject).onClick += function;
				
				_litterItem.Find("address").GetComponent<UILabel>().text = list[i];
				_litterItem.Find("id").GetComponent<UILabel>().text = list1[i];
				addresslist.Add(_litterItem);

			}

			// After a rebuild the scroll slider is set back to 0.
			AddressInputPanel.Find("AddressProgressBar").GetComponent<UISlider>().value = 0f;

			// repositionNow makes the UITable lay out the new children on its next update.
			AddressInputPanel.Find("AddressScrollView/UITable").GetComponent<UITable>().repositionNow = true;
		}
		
		//地址下拉列表打开关闭
		private void SetAddressInputPanel(bool bshow)
		{
			AddressInputPanel.gameObject.SetActive(bshow);
		}
		
		//清空地址下拉列表
		private void DectoryAdreeItem()
		{
			// Unity delays Destroy until the end of the frame, but Clear empties the list at once,
			// so a rebuild in the same call starts from an empty list.
			for (int i = 0; i < addresslist.Count; i++)
			{
				Destroy(addresslist[i].gameObject);
			}
			addresslist.Clear();
		}
		
		//清空物品列表
		private void DectoryOrderListItem()
		{
			for (int i = 0; i < OrderList.Count; i++)
			{
				// The elements are cast back to Transform before their GameObjects are destroyed.
				Destroy(((Transform)OrderList[i]).gameObject);
			}
			OrderList.Clear();
		}

		/// <summary>
		/// Destroying the pooled province rows makes the next CreatNaerList1 call instantiate fresh
		/// rows.
		/// </summary>
		private void DectoryNearItem()
		{
			for (int i = 0; i < nearlist1.Count; i++)
			{
				Destroy(nearlist1[i].gameObject);
			}
			nearlist1.Clear();
		}
		private void DectorLandMark1Item()
		{
			for (int i = 0; i < landmark1.Count; i++)
			{
				Destroy(landmark1[i].gameObject);
			}
			landmark1.Clear();
		}
		private void DectorLandMark2Item()
		{
			for (int i = 0; i < landmark2.Count; i++)
			{
				Destroy(landmark2[i].gameObject);
			}
			landmark2.Clear();
		}
		
		//计算转换单位
		private string TransformTextUnit(double var)
		{
			// The unit depends on the character count of the default ToString. For example, 123456
			// has six characters and shows 12.3456 followed by text 260003, while 1234567890 shows
			// 12.3456789 followed by text 260004. The sign and the decimal point count as
			// characters.
			string strvar = var.ToString();
			int _length = strvar.Length;
			
			// Up to four characters, such as 9999, the value is returned unchanged.
			if (_length<5)
			{
				return strvar;
			}
			
			if (_length >= 5 && _length < 9)
			{
				return (var / 10000).ToString() + TextManager.Instance.GetByID("260003");
			}
			
			return (var / 100000000).ToString() + TextManager.Instance.GetByID("260004");
		}
		#endregion
		
		#region 实物商品详情的点击加减
		private void EntityShopAdd(GameObject go)
		{
			// The quantity lives only in the Amount label text and is parsed back on each click;
			// text that is not a number makes int.Parse throw.
			int curramount = int.Parse(Second_EntityShop.Find("Amount/text").GetComponent<UILabel>().text);
			int money = 0;
			
			//验证 兑换后的积分与现有的积分做比较。
			if ((1 + curramount) * GetPrizeValue() > GetPlayerInfo().PangXie)
			{
				// Setting shoplimittimer to zero restarts the two-second window after which
				// SetEntityShopTime clears this tip.
				shoplimittimer = 0f;
				Second_EntityShop.Find("errortips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120213"); 
				// "钻石不足，请继续祈福！";
				return;
			}
			
			//验证是否等于物品的库存量
			if (int.Parse(MallProxy.detail.Inventory) <= curramount)
			{
				shoplimittimer = 0f;
				Second_EntityShop.Find("errortips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120214"); // "已兑换最大数目！";
				return;
			}
			
			//是否限制兑换
			if (_bLimitOfdays)
			{
				// While the day limit is set, any change to the quantity is refused.
				shoplimittimer = 0f;
				Second_EntityShop.Find("errortips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120215"); // "七日内实物商品限兑一件！";
				return;
			}

			// The checks above test (1 + curramount) as the new total: with price 100, amount 2
			// and balance 300, 3×100 is not over 300, so the step goes ahead.
			curramount = curramount + 1;
			
			// After the increment this is the cost of a further step: with the amount now 3, 4×100
			// = 400 > 300, so AddBtn is swapped for AddBtn1 at once.
			money = (1 + curramount) * GetPrizeValue();
			
			//验证当前兑换的数值，看到是否大于物品的返回。	
			if (int.Parse(MallProxy.detail.Inventory)<= curramount || money > GetPlayerInfo().PangXie)
			{
				Second_EntityShop.Find("AddBtn").gameObject.SetActive(false);
				Second_EntityShop.Find("AddBtn1").gameObject.SetActive(true);
			}

			// Any successful add makes decreasing possible again.
			Second_EntityShop.Find("ReduceBtn").gameObject.SetActive(true);
			Second_EntityShop.Find("ReduceBtn1").gameObject.SetActive(false);
			
			Second_EntityShop.Find("Amount/text").GetComponent<UILabel>().text = curramount.ToString();
			
		}
		
		//物体减
		private void EntityShopReduce(GameObject go)
		{
			// The quantity cannot go below 1.
			int curramount = int.Parse(Second_EntityShop.Find("Amount/text").GetComponent<UILabel>().text);
			if (curramount <= 1)
			{
				shoplimittimer = 0f;
				Second_EntityShop.Find("errortips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120212"); //"已兑换最小数目！";
				return;
			}

			if (_bLimitOfdays)
			{
				shoplimittimer = 0f;
				Second_EntityShop.Find("errortips").GetComponent<UILabel>().text = TextManager.Instance.GetByID("120215"); //"七日内实物商品限兑一件！";
				return;
			}
			curramount = curramount - 1;

			// Reaching 1 swaps ReduceBtn for ReduceBtn1.
			if (curramount <= 1)
			{
				Second_EntityShop.Find("ReduceBtn").gameObject.SetActive(false);//禁止减法
				Second_EntityShop.Find("ReduceBtn1").gameObject.SetActive(true);//显示
			}

			// A decrease always restores AddBtn, even when the price check would refuse the next
			// add.
			Second_EntityShop.Find("AddBtn").gameObject.SetActive(true);//启用加法
			Second_EntityShop.Find("AddBtn1").gameObject.SetActive(false);//禁止加法
			Second_EntityShop.Find("Amount/text").GetComponent<UILabel>().text = curramount.ToString();//输出参数
		}
		
		//时间控制 显示提示信息2s
		private void SetEntityShopTime()
		{
			// Once shoplimittimer passes 2 seconds, the tip is cleared on every call until an
			// error path sets the timer back to zero.
			if (shoplimittimer > 2f)
			{
				Second_EntityShop.Find("errortips").GetComponent<UILabel>().text = string.Empty;
				return;
			}
			shoplimittimer += Time.deltaTime;
		}
		
		//获取验证码倒计时60秒
		private void SetGetverCodeTimer()
		{
			// After 60 seconds the countdown button gives way to GetverCodeT; GetverCodeEvent sets
			// getvercodetime back to zero to start again.
			if (getvercodetime > 60f)
			{
				EntityShopSuccessful_GetverCodeF.gameObject.SetActive(false);
				EntityShopSuccessful_GetverCodeT.gameObject.SetActive(true);

				return;
			}
			getvercodetime += Time.deltaTime;

			EntityShopSuccessful_GetverCodeF.gameObject.SetActive(true);
			EntityShopSuccessful_GetverCodeT.gameObject.SetActive(false);

			// Remaining seconds are 60 minus the truncated elapsed time: 12.7 s elapsed shows 48.
			EntityShopSuccessful_GetverCodeF.Find("text").GetComponent<UILabel>().text = TextManager.Instance.GetByID("140013", (60 - (int)getvercodetime).ToString());
		}
		
		//实物界面获取当前的数量
		public int GetEntityShopNum()
		{
			int val = 1;
			
			// The starting value of 1 is always overwritten here, and a parse failure is thrown to
			// the caller.
			val = int.Parse(Second_EntityShop.Find("Amount/text").GetComponent<UILabel>().text);
			
			// A zero or negative quantity is reported as 1.
			if (val > 0)
			{
				return val;
			}

			return 1;
		}
		#endregion 实物商品详情的点击加减
		
		#region 其他
		/// <summary>
		/// Both fields of _currdetail are parsed on each call. A positive SalesValue replaces
		/// PrizeValue: SalesValue "80" with PrizeValue "100" gives 80, and SalesValue "0" gives
		/// 100.
		/// </summary>
		private int GetPrizeValue()
		{
			int value = 0;
			//判断是否为特价，等于就是兑换价
			if (int.Parse(_currdetail.SalesValue) > 0) //当销售价大于0 则就是参加销售活动
			{
				value = int.Parse(_currdetail.SalesValue);
			}
			else
			{
				value = int.Parse(_currdetail.PrizeValue);
			}

			return value;
		}

		/// <summary>
		/// PlayerProxy is fetched on each call and kept in the playerproxy field; the stepper
		/// compares prices with MyInfo.PangXie.
		/// </summary>
		private Player GetPlayerInfo()
		{
			playerproxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;	

			return playerproxy.MyInfo;
		}
		#endregion
		
		#region 验证码步骤
		private void GetverCodeEvent(GameObject go)
		{
			// The countdown restarts only when a getverification handler is set.
			if (getverification!=null)
			{
				getverification();
				getvercodetime = 0f;
			}
		}

		#endregion 验证码步骤
		
		#region 微信超链分享
		/// <summary>
		/// Each share method follows the same path: show the share page, build the texture, then
		/// run a coroutine on Main.instance that waits and passes the PNG bytes of the
		/// "ShareTexture" UITexture to its handler.
		/// </summary>
		public void SharePasteQQ(GameObject go)
		{
			if (sharepastqq!=null)
			{
				ShowSharePageToWeiChatPanel();//创建图片，用于传输到微信。
				CreatShareTexture();
				Main.instance.StartCoroutine(SharePasteQQXieCheng());
			}			
		}
		//协成 给时间让图片上传到图片处
		IEnumerator SharePasteQQXieCheng()
		{
			// Waits a fixed half second, while the other two share paths wait only for the end of
			// the frame.
			yield return new WaitForSeconds(0.5f);
			
			// The handler is skipped when _view is null after the wait.
			if(_view!=null)
			{
				// GameObject.Find searches the scene by name, and EncodeToPNG needs a readable
				// texture.
				Texture2D tt2d = (Texture2D)GameObject.Find ("ShareTexture").GetComponent<UITexture> ().mainTexture;
				sharepastqq(tt2d.EncodeToPNG());
			}
		}

		//将本地图片保存到相册
		public void ShareSavePhoto(GameObject go)
		{
			if (sharesavephoto!=null)
			{
				ShowSharePageToWeiChatPanel();//创建图片，用于传输到微信。
				CreatShareTexture();
				Main.instance.StartCoroutine(ShareSavePhotoXieCheng());
			}
		}
		IEnumerator ShareSavePhotoXieCheng()
		{
			// WaitForEndOfFrame resumes after the current frame has been rendered.
			yield return new WaitForEndOfFrame();//等待渲染帧结束;
			
			if(_view!=null)
			{
				Texture2D tt2d = (Texture2D)GameObject.Find ("ShareTexture").GetComponent<UITexture> ().mainTexture;
				sharesavephoto(tt2d.EncodeToPNG());
			}
		}
		
		public void ShareSavePicture(GameObject go)
		{
			if (sharesavepicture!=null)
			{
				ShowSharePageToWeiChatPanel();
				CreatShareTexture();
				Main.instance.StartCoroutine(ShareSavePictureXieCheng());
			}	
		}
		
		IEnumerator ShareSavePictureXieCheng()
		{
			yield return new WaitForEndOfFrame();//等待渲染帧结束;
			
			if(_view!=null)
			{
				Texture2D tt2d = (Texture2D)GameObject.Find ("ShareTexture").GetComponent<UITexture> ().mainTexture;
				sharesavepicture(tt2d.EncodeToPNG());
			}
		}


		/// <summary>
		/// Switches from SharePanel to the share page and starts Showsharefriends on Main.instance,
		/// with no handler check.
		/// </summary>
		private void TestShare(GameObject go)
		{
			SharePanel.gameObject.SetActive(false);
			SharePageToWeiChatPanel.gameObject.SetActive(true);
			Main.instance.StartCoroutine(Showsharefriends());
		}


		//分享页面的关闭
		public void CloseSharePageToWeiChatPanel()
		{

		}
		
		#endregion
		
		//设置界面ui显示
		private void SetEntityShop(bool b)
		{
			// The entity block and the four other detail blocks are exclusive: b shows the first
			// and hides the rest.
			Second_EntityShop.gameObject.SetActive(b);
			Second_Inventory.gameObject.SetActive(!b);
			Second_Supplier.gameObject.SetActive(!b);
			Second_Evaluation.gameObject.SetActive(!b);
			Second_Frequency.gameObject.SetActive(!b);
		}
		
		//统一设置按钮感应
		private void SetBtnNor(GameObject go, ButtonEvent.VoidDelegatePressFinish action)
		{
			// The action runs when the press tween finishes, and the press sound is turned off.
			EffectButtonEvent.Get(go).SetTarget(go);
			EffectButtonEvent.Get(go).SetPlayTweenFinishCallBackWithObj(action);
			EffectButtonEvent.Get(go).IsPressTruePlaySound = false;
		}
		
		//显示最近兑换地址列表
		public void ShowChoiceLatelyShopPage()
		{
			// The Show methods switch panels and rebuild their content; the BackOf methods only
			// switch panels and keep the existing rows.
			SetPanelShow("ChoiceLatelyShopPanel");
			InitChoiceLatelyShop();
		}

		//返回最近兑换地址列表
		private void BackOfChoiceLatelyShopPage(GameObject go)
		{
			SetPanelShow("ChoiceLatelyShopPanel");
		}
		
		//显示兑奖地址列表
		public void ShowChoiceListShopPage()
		{
			SetPanelShow("ChoiceListShopPanel");
			InitChoiceListShop();
		}
		
		//返回兑奖地址列表
		private void BackOfChoiceListShopPage(GameObject go)
		{
			SetPanelShow("ChoiceListShopPanel");
		}
		
		//显示兑奖的省列表
		public void ShowChoiceAreaList1Page(string msg)
		{
			// In award mode the back button is hidden and close returns to the lobby. Otherwise
			// nearshop 1 links back to the lately-shop page and nearshop 0 to the second panel;
			// any other value adds no back handler here.
			if (MallProxy.isAward)
			{
				ChoiceAreaList1Page_Back.gameObject.SetActive(false);
				InputMng.instance.Add(ChoiceAreaList1Page_Close.gameObject, BackOff_LobbyPanel);
			}
			else
			{
				ChoiceAreaList1Page_Back.gameObject.SetActive(true);
				if(nearshop==1)
				{
					InputMng.instance.Add(ChoiceAreaList1Page_Back.gameObject, BackOfChoiceLatelyShopPage);
				}
				if(nearshop==0)
				{
					InputMng.instance.Add(ChoiceAreaList1Page_Back.gameObject, BackOff_SecondPanel);
					EffectButtonEvent.Get(ChoiceAreaList1Page_Back.gameObject).SetTarget(ChoiceAreaList1Page_Back.gameObject);
					EffectButtonEvent.Get(ChoiceAreaList1Page_Back.gameObject).SetPlayTweenFinishCallBackWithObj(BackOff_SecondPanel);
				}
				
			}
			// The panel is shown before its rows are built.
			SetPanelShow("ChoiceAreaList1Panel");
			InitChoiceNear(msg);
		}

		//返回兑奖的省列表
		private void BackOfChoiceAreaList1Page(GameObject go)
		{
			SetPanelShow("ChoiceAreaList1Panel");
		}

		//显示兑奖的市列表
		public void ShowChoiceAreaList2Page()
		{
			
			
			SetPanelShow("ChoiceAreaList2Panel");
		}
		
		private void BackOfChoiceAreaList2Page(GameObject go)
		{
			SetPanelShow("ChoiceAreaList2Panel");
		}

		
		//显示
		public void ShowChoicelandmarkList1Page()
		{
			SetPanelShow("ChoicelandmarkList1Panel");
		}
		
		private void BackOfChoicelandmarkList1Page(GameObject go)
		{
			SetPanelShow("ChoicelandmarkList1Panel");
		}
		//显示
		public void ShowChoicelandmarkList2Page()
		{
			SetPanelShow("ChoicelandmarkList2Panel");
		}
		
		private void BackOfChoicelandmarkList2Page(GameObject go)
		{
			SetPanelShow("ChoicelandmarkList2Panel");
		}
		
		//选择其他地区兑奖
		private void ChoiceOtherShop(GameObject go)
		{
			//生成省市级地区表
			if (shopaddr_select!=null)
			{
				// Uses the same delegate that the province and city clicks call with types "1" and
				// "2".
				shopaddr_select("0", "1");
			}
		}
		//生成省表
		private void InitChoiceNear(string ss)
		{
			CreatNaerList1(ss,SelectNear);
		}
		
		//生成省表
		public void CreatNaerList1(string msg,UIEventListener.VoidDelegate function)//刷新地区列表框
		{
			// msg holds ";"-separated "id,name" entries that pass through ChangeArray; an entry
			// without a comma makes strs[1] throw. For example, "11,Alpha;12,Beta" gives two rows
			// with ids 11 and 12.
			List<string> _newnearList = ChangeArray(msg.Split(new char[]{';'}));
			// With 5 pooled rows and 8 entries, rows 0–4 are refilled and 3 new rows are made.
			// With 8 pooled rows and 5 entries, rows 5–7 stay hidden.
			if (nearlist1.Count<_newnearList.Count)
			{
				// tn keeps the pool size from before this loop adds rows.
				int tn=nearlist1.Count;
				for (int i = 0; i < _newnearList.Count; i++)//地区列表框个数和地区列表数量相等
				{
					string[] strs = _newnearList[i].Split(new char[]{','});
					if (i<tn)
					{
						Transform _litterItem = nearlist1[i];
						_litterItem.Find("near").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						_litterItem.gameObject.SetActive(true);
					}
					else
					{
						// Only new rows get the click handler passed in; reused rows keep the
						// handler they were created with.
						Transform _litterItem = Instantiate(ChoiceAreaList1Panel.Find("Information/Next")) as Transform;
						_litterItem.parent = ChoiceAreaList1Panel.Find("ItemScrollView/UITable");
						_litterItem.gameObject.SetActive(true);
						
						_litterItem.localPosition = Vector3.zero;
						_litterItem.localScale = Vector3.one;
						
						_litterItem.gameObject.SetActive(true);
						// Padding to three digits turns 7 into "007" and 42 into "042", keeping
						// name order up to index 999.
						if (i.ToString().Length == 1)
						{
							_litterItem.name = "00"+i.ToString();
						}
						else if (i.ToString().Length == 2)
						{
							_litterItem.name = "0" + i.ToString();
						}
						else
						{
							_litterItem.name = i.ToString();
						}
						
						//add event
						UIEventListener.Get(_litterItem.gameObject).onClick += function;
						
						_litterItem.Find("near").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						nearlist1.Add(_litterItem);
					}
				}
			}
			else
			{
				for (int i = 0; i <nearlist1.Count; i++)//地区列表框个数和地区列表数量相等
				{
					Transform _litterItem = nearlist1[i];
					_litterItem.gameObject.SetActive(false);
					if (i<_newnearList.Count)
					{
						string[] strs = _newnearList[i].Split(new char[]{','});
						_litterItem.Find("near").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						_litterItem.gameObject.SetActive(true);
					}
					
				}
			}
			
			ChoiceAreaList1Panel.Find("ItemScrollView/UITable").GetComponent<UITable>().repositionNow = true;
			
			// The scroll bar is reset in a coroutine after 0.03 s instead of at once.
			Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal(ChoiceAreaList1Panel.Find("UiSlider")));
		}
		//当点击省后，通过传入省来生成市表（CreatNaerList2 对应下拉菜单的市）
		public void CreatNaerList2(string msg,UIEventListener.VoidDelegate function=null)//刷新地区列表框
		{
			
			// Same entry format as CreatNaerList1, but new rows are always wired to
			// SelectShopArea.
			List<string> _newnearList = ChangeArray(msg.Split(new char[]{';'}));
			
			// The back button on the city page returns to the province page.
			InputMng.instance.Add(ChoiceAreaList2Page_Back.gameObject, BackOfChoiceAreaList1Page);
			ShowChoiceAreaList2Page();
			if (nearlist2.Count<_newnearList.Count)
			{
				int tn=nearlist2.Count;
				for (int i = 0; i < _newnearList.Count; i++)//地区列表框个数和地区列表数量相等
				{
					string[] strs = _newnearList[i].Split(new char[]{','});
					if (i<tn)
					{
						Transform _litterItem = nearlist2[i];
						_litterItem.Find("near").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						_litterItem.gameObject.SetActive(true);
					}
					else
					{
						Transform _litterItem = Instantiate(ChoiceAreaList2Panel.Find("Information/Next")) as Transform;
						_litterItem.parent = ChoiceAreaList2Panel.Find("ItemScrollView/UITable");
						_litterItem.gameObject.SetActive(true);
						
						_litterItem.localPosition = Vector3.zero;
						_litterItem.localScale = Vector3.one;
						
						_litterItem.gameObject.SetActive(true);
						if (i.ToString().Length == 1)
						{
							_litterItem.name = "00"+i.ToString();
						}
						else if (i.ToString().Length == 2)
						{
							_litterItem.name = "0" + i.ToString();
						}
						else
						{
							_litterItem.name = i.ToString();
						}
						
						//add event
						UIEventListener.Get(_litterItem.gameObject).onClick += SelectShopArea;
						
						_litterItem.Find("near").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						nearlist2.Add(_litterItem);
					}
					
				}
			}
			else
			{
				for (int i = 0; i <nearlist2.Count; i++)//地区列表框个数和地区列表数量相等
				{
					Transform _litterItem = nearlist2[i];
					_litterItem.gameObject.SetActive(false);
					if (i<_newnearList.Count)
					{
						string[] strs = _newnearList[i].Split(new char[]{','});
						_litterItem.Find("near").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						_litterItem.gameObject.SetActive(true);
					}
				}
			}
			
			ChoiceAreaList2Panel.Find("ItemScrollView/UITable").GetComponent<UITable>().repositionNow = true;
			
			Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal(ChoiceAreaList2Panel.Find("UiSlider")));
		}

		
		//命令 Network_notice_s2c_rsp  生成地标表 categorylist
		public void InitChoiceLandMark1(string msg)
		{
			
			// The back button on the landmark page returns to the city list.
			InputMng.instance.Add(ChoicelandmarkList1Panel_Back.gameObject, BackOfChoiceAreaList2Page);
			ShowChoicelandmarkList1Page();
			
			List<string> _chazhao = ChangeArray(msg.Split(new char[]{';'}));
			
			if (landmark1.Count<_chazhao.Count)
			{
				int tn=landmark1.Count;
				for (int i = 0; i < _chazhao.Count; i++)//地区列表框个数和地区列表数量相等
				{
					string[] strs = _chazhao[i].Split(new char[]{','});
					if (i<tn)
					{
						Transform _litterItem = landmark1[i];
						_litterItem.Find("name").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						_litterItem.gameObject.SetActive(true);
					}
					else
					{
						// Unlike the region lists, new landmark rows are not activated here and
						// keep the template's active state.
						Transform _litterItem = Instantiate(ChoicelandmarkList1Panel.Find("Information/Next")) as Transform;
						_litterItem.parent = ChoicelandmarkList1Panel.Find("ItemScrollView/UITable");
						_litterItem.localPosition = Vector3.zero;
						_litterItem.localScale = Vector3.one;
						
						if (i.ToString().Length == 1)
						{
							_litterItem.name = "00"+i.ToString();
						}
						else if (i.ToString().Length == 2)
						{
							_litterItem.name = "0" + i.ToString();
						}
						else
						{
							_litterItem.name = i.ToString();
						}
						
						//add event
						UIEventListener.Get(_litterItem.gameObject).onClick += SelectLandMark;
						
						_litterItem.Find("name").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						landmark1.Add(_litterItem);
					}
					ChoicelandmarkList1Panel.Find("ItemScrollView/UITable").GetComponent<UITable>().repositionNow = true;
				}
			}
			else
			{
				for (int i = 0; i <landmark1.Count; i++)//地区列表框个数和地区列表数量相等
				{
					Transform _litterItem = landmark1[i];
					_litterItem.gameObject.SetActive(false);
					if (i<_chazhao.Count)
					{
						string[] strs = _chazhao[i].Split(new char[]{','});
						
						_litterItem.Find("name").GetComponent<UILabel>().text = strs[1];
						_litterItem.Find("id").GetComponent<UILabel>().text = strs[0];
						_litterItem.gameObject.SetActive(true);
					}
				}
			}
			
			ChoicelandmarkList1Panel.Find("ItemScrollView/UITable").GetComponent<UITable>().repositionNow = true;
			Main.instance.StartCoroutine(ItemProgressBar_ProgressBarSetVal(ChoicelandmarkList1Panel.Find("UiSlider")));
		}
		
		//上拉框，目前公用，下次UI拉伸大小不一致时，用绑定图片代替
		IEnumerator ItemProgressBar_ProgressBarSetVal(Transform str)
		{
			// A fixed short delay, and nothing is done if _view is null by then.
			yield return new WaitForSeconds(0.03f);
			if(_view!=null)
			{
				str.GetComponent<UIScrollBar>().value=0f;
			}
		}
		
		
		public void InitChoiceLandMark2(List<string> list, List<string> list1, UIEventListener.VoidDelegate function)
		{

			
		}
		
	}
}
