/*
 * Drives a three-step province, city and district picker on an NGUI panel, backed by AddressProxy.
 * ShowUI builds the province list once and resets the view. Picking an item stores its ID in a
 * field and in the proxy, updates the location label and enables a next button; the ID is read
 * from the item's GameObject name. ClickProvince and ClickCity then rebuild the city or district
 * list, and the back button walks one step back. The finish button raises eArea with the district
 * ID after copying all three IDs into the proxy; InitView must run first, as every other method
 * uses what it looks up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class SetAddressView : ViewBase
    {
        Transform _panel;
        Transform _province;
        Transform _city;
        Transform _area;
        GameObject _item;
        GameObject _btnProvince;
        GameObject _btnCity;
        GameObject _btnArea;
        GameObject _btnBack;
        GameObject _bgProvince;
        GameObject _bgCity;
        GameObject _bgArea;
        GameObject _lablemsgBg;

        /// <summary>
        /// These hold the IDs of the current picks. Empty means nothing is chosen at that level,
        /// and it makes the matching Click handler do nothing.
        /// </summary>
        string _sProvince = string.Empty;
        string _sCity = string.Empty;
        string _sArea = string.Empty;

        /// <summary>
        /// exit is raised with true when the user leaves from the province step or through btnExit;
        /// eArea carries the final district ID.
        /// </summary>
        public event System.Action<bool> exit;
        public event System.Action<string> eArea;

        AddressProxy proxy;

        UILabel _msg;
        public SetAddressView(UIAsset asset)
            : base(asset)
        { }

        protected override void InitView()
        {
            base.InitView();
            _panel = _view.transform;
            _panel.GetComponent<UIPanel>().depth = 15;
            _province = _panel.Find("province");
            // The three lists sit at depth 16, one above the panel's 15, so they draw over it.
            _province.GetComponent<UIPanel>().depth = 16;
            _city = _panel.Find("city");
            _city.GetComponent<UIPanel>().depth = 16;
            _area = _panel.Find("area");
            _area.GetComponent<UIPanel>().depth = 16;
            _item = _panel.Find("item").gameObject;

            _btnProvince = _panel.Find("btn_province").gameObject;
            _btnCity = _panel.Find("btn_city").gameObject;
            _btnArea = _panel.Find("btn_finish").gameObject;
            _btnBack = _panel.Find("btn_back").gameObject;
            // Back is hidden at the province step; ShowCity and ShowArea turn it on again.
            _btnBack.SetActive(false);
            _msg = _panel.Find("Label_msg").GetComponent<UILabel>();
            _msg.text = string.Empty;
            _lablemsgBg = _msg.transform.Find("lablebg").gameObject;
            // The message starts empty, so this hides its background.
            UpdateIsShowLableBg();

            proxy = GameFacade.Instance.RetrieveProxy("AddressProxy") as AddressProxy;

            UIEventListener.Get(_panel.Find("btnExit").gameObject).onClick += ExitAddress;
            // btnExit is also registered with InputMng, so that route runs the same ExitAddress
            // handler.
            InputMng.instance.Add(_panel.Find("btnExit").gameObject, ExitAddress);

            UIEventListener.Get(_panel.Find("btn_back").gameObject).onClick += Exit;

            // All three step buttons start grey with their colliders off, so nothing can advance
            // until a selection enables one.
            UpdateBtnState(_btnProvince, false);
            UpdateBtnState(_btnCity, false);
            UpdateBtnState(_btnArea, false);

            UIEventListener.Get(_btnProvince).onClick += ClickProvince;
            UIEventListener.Get(_btnCity).onClick += ClickCity;
            UIEventListener.Get(_btnArea).onClick += ClickArea;

            _bgProvince = _view.transform.Find("bgProvince").gameObject;
            _bgCity = _view.transform.Find("bgCity").gameObject;
            _bgArea = _view.transform.Find("bgArea").gameObject;
            _bgProvince.SetActive(true);
            _bgCity.SetActive(false);
            _bgArea.SetActive(false);
        }

        string title = "当前所在地：";
        /// <summary>
        /// Shows the message background only while the label has text; call it after every change
        /// to _msg.text.
        /// </summary>
        void UpdateIsShowLableBg()
        {
            if (_msg.text == string.Empty)
            {
                _lablemsgBg.SetActive(false);
            }
            else
            {
                _lablemsgBg.SetActive(true);
            }
        }
        /// <summary>
        /// Switches clickability (the collider) and look (the sprite name) together. A null object
        /// is ignored.
        /// </summary>
        void UpdateBtnState(GameObject go, bool isOn)
        {
            if (go == null) { return; }
            if (isOn)
            {
                go.GetComponent<Collider>().enabled = true;
                go.GetComponent<UISprite>().spriteName = "绿色";
            }
            else
            {
                go.GetComponent<Collider>().enabled = false;
                go.GetComponent<UISprite>().spriteName = "灰色";
            }
        }

        public void SetBtnBackHide()
        {
            _panel.Find("btn_back").gameObject.SetActive(false);
        }

        /// <summary>
        /// Zero position and clip offset used to put each scroll panel back at its start before
        /// content is shown.
        /// </summary>
        Vector3 RePosition = new Vector3(0, 0, 0);
        Vector2 ReOffset = new Vector2(0, 0);
        /// <summary>
        /// Resets the picker to the province step. The province grid is filled only while it is
        /// empty, so items made on the first call are reused later. _sProvince and the step
        /// buttons' enabled state are not reset here.
        /// </summary>
        public void ShowUI()
        {
            _view.SetActive(true);
            _province.transform.localPosition = RePosition;
            _province.GetComponent<UIPanel>().clipOffset = ReOffset;
           
            if (_province.Find("Grid").childCount == 0)
            {
                // Each item is named by the province ID and labelled with SmallName;
                // SelectProvince reads the ID back from the name.
                Dictionary<string, AddressInfo> provinces = proxy.Provinces;
                foreach (var item in provinces.Values)
                {
                    GameObject go = NGUITools.AddChild(_province.Find("Grid").gameObject, _item);
                    go.SetActive(true);
                    go.name = item.ID;
                    UILabel lable = go.transform.Find("Label").GetComponent<UILabel>();
                    lable.text = item.SmallName;
                    UIEventListener.Get(go).onActivate += SelectProvince;
                }
            }
            _bgProvince.SetActive(true);
            _bgCity.SetActive(false);
            _bgArea.SetActive(false);
            _btnBack.SetActive(false);
            // Lays out the grid, snaps the scroll view back to its start and refreshes the panel,
            // whether the items are new or kept.
            _province.Find("Grid").GetComponent<UIGrid>().repositionNow = true;
            _province.GetComponent<UIScrollView>().ResetPosition();
            _province.GetComponent<UIPanel>().Refresh();
            // The proxy data is reset and the location message cleared, so a fresh open starts
            // with an empty label.
            proxy.ReSetData();
            _msg.text = string.Empty;
            UpdateIsShowLableBg();

            _province.gameObject.SetActive(true);
            _city.gameObject.SetActive(false);
            _area.gameObject.SetActive(false);
            _btnProvince.SetActive(true);
            _btnCity.SetActive(false);
            _btnArea.SetActive(false);
        }

        /// <summary>
        /// Switches to the city step and rebuilds the city grid from the given dictionary. City
        /// items are labelled with the full Name rather than SmallName.
        /// </summary>
        void ShowCity(Dictionary<string, AddressInfo> citys)
        {
            _province.gameObject.SetActive(false);
            _btnProvince.SetActive(false);
            _btnCity.SetActive(true);
            _bgProvince.SetActive(false);
            _bgCity.SetActive(true);
            _bgArea.SetActive(false);
            _btnBack.SetActive(true);
            _city.transform.localPosition = RePosition;
            _city.GetComponent<UIPanel>().clipOffset= ReOffset;
            if (_city.Find("Grid").childCount != 0)
            {
                // The count is read once and child 0 is destroyed each pass. DestroyImmediate
                // removes it at once, so the next child moves to index 0. A deferred Destroy would
                // leave old items in the grid beside the new ones.
                for (int i = 0, count = _city.Find("Grid").childCount; i < count; i++)
                {
                    Object.DestroyImmediate(_city.Find("Grid").GetChild(0).gameObject);
                }
            }

            foreach (var item in citys.Values)
            {
                GameObject go = NGUITools.AddChild(_city.Find("Grid").gameObject, _item);
                go.name = item.ID;
                UILabel lable = go.transform.Find("Label").GetComponent<UILabel>();
                lable.text = item.Name;
                UIEventListener.Get(go).onActivate += SelectCity;
                go.SetActive(true);
            }
            // A SpringPanel left from earlier scrolling would keep moving the panel after the
            // reset above; removing it keeps the list at its start.
            SpringPanel s = _city.GetComponent<SpringPanel>();
            if (s != null)
            {
                Object.Destroy(s);
            }
            _city.Find("Grid").GetComponent<UIGrid>().repositionNow = true;
            _city.GetComponent<UIScrollView>().ResetPosition();
            _city.GetComponent<UIPanel>().Refresh();
            _city.gameObject.SetActive(true);
        }

        /// <summary>
        /// Works like ShowCity for the district step, wiring each item to SelectArea.
        /// </summary>
        void ShowArea(Dictionary<string, AddressInfo> areas)
        {
            _city.gameObject.SetActive(false);
            _btnCity.SetActive(false);
            _btnArea.SetActive(true);
            _bgProvince.SetActive(false);
            _bgCity.SetActive(false);
            _bgArea.SetActive(true);
            _btnBack.SetActive(true);
            _area.transform.localPosition = RePosition;
            _area.GetComponent<UIPanel>().clipOffset = ReOffset;
            if (_area.Find("Grid").childCount != 0)
            {
                for (int i = 0, count = _area.Find("Grid").childCount; i < count; i++)
                {
                    Object.DestroyImmediate(_area.Find("Grid").GetChild(0).gameObject);
                }
            }
            foreach (var item in areas.Values)
            {
                GameObject go = NGUITools.AddChild(_area.Find("Grid").gameObject, _item);
                go.name = item.ID;
                UILabel lable = go.transform.Find("Label").GetComponent<UILabel>();
                lable.text = item.Name;
                UIEventListener.Get(go).onActivate += SelectArea;
                go.SetActive(true);
            }
            _area.Find("Grid").GetComponent<UIGrid>().repositionNow = true;
            _area.GetComponent<UIScrollView>().ResetPosition();
            _area.GetComponent<UIPanel>().Refresh();
            _area.gameObject.SetActive(true);
        }

        void ExitAddress(GameObject go)
        {
            exit(true);
        }

        /// <summary>
        /// Back button; the list that is active decides the step. From provinces the whole picker
        /// exits; from cities the province step is shown again; from districts the city list for
        /// _sProvince is rebuilt.
        /// </summary>
        void Exit(GameObject go)
        {
            if (_province.gameObject.activeSelf)
            {
                if (exit != null)
                {
                    exit(true);
                }
            }
            else if (_city.gameObject.activeSelf)
            {
                _sCity = string.Empty;
                // ShowUI clears the message, so it is saved and put back to keep the current
                // location text.
                string tex = _msg.text;
                ShowUI();
                _msg.text = tex;
                UpdateIsShowLableBg();
            }
            else
            {
                _sArea = string.Empty;
                // CurArea is cleared as well, so the proxy's address matches the cleared field.
                proxy.CurArea = string.Empty;
                _area.gameObject.SetActive(false);
                _bgArea.SetActive(false);
                _btnArea.gameObject.SetActive(false);
                ShowCity(proxy.GetCitys(_sProvince));
            }
        }

        /// <summary>
        /// onActivate handler that acts only when flag is true. If the province has cities, the
        /// province next button is enabled. If it has none, the city step is skipped and the finish
        /// button is shown and enabled at once.
        /// </summary>
        void SelectProvince(GameObject go, bool flag)
        {
            if (flag)
            {
                string name = go.name;
                _sProvince = name;
                proxy.CurProvince = _sProvince;
                _msg.text = title + proxy.Address;
                UpdateIsShowLableBg();
                if (!string.IsNullOrEmpty(_sProvince) && proxy.GetCitys(_sProvince).Count != 0)
                {
                    _sArea = string.Empty;
                    proxy.CurArea = string.Empty;
                    _btnProvince.gameObject.SetActive(true);
                    _btnCity.gameObject.SetActive(false);
                    _btnArea.gameObject.SetActive(false);
                    UpdateBtnState(_btnProvince, true);
                }
                else
                {
                    _sCity = string.Empty;
                    _sArea = string.Empty;
                    _btnProvince.gameObject.SetActive(false);
                    _btnCity.gameObject.SetActive(false);
                    _btnArea.gameObject.SetActive(true);
                    UpdateBtnState(_btnArea, true);
                }
            }
        }

        /// <summary>
        /// A city with no districts goes straight to the finish button with the district cleared;
        /// otherwise the city next button is enabled.
        /// </summary>
        void SelectCity(GameObject go, bool flag)
        {
            if (flag)
            {
                string name = go.name;
                _sCity = name;
                proxy.CurCity = _sCity;
                _msg.text = title + proxy.Address;
                UpdateIsShowLableBg();
                if (proxy.GetAreas(_sCity).Count == 0)
                {
                    _sArea = string.Empty;
                    proxy.CurArea = string.Empty;
                    _btnCity.gameObject.SetActive(false);
                    _btnArea.gameObject.SetActive(true);
                    UpdateBtnState(_btnArea, true);
                }
                else
                {
                    _btnCity.gameObject.SetActive(true);
                    _btnArea.gameObject.SetActive(false);
                    UpdateBtnState(_btnCity, true);
                }
            }
        }
        /// <summary>
        /// Stores the chosen district and enables finish. The choice is raised only when the finish
        /// button is clicked.
        /// </summary>
        void SelectArea(GameObject go, bool flag)
        {
            if (flag)
            {
                string name = go.name;
                _sArea = name;
                proxy.CurArea = _sArea;
                _msg.text = title + proxy.Address;
                UpdateIsShowLableBg();
                UpdateBtnState(_btnArea, true);
            }
        }

        /// <summary>
        /// Province next button: rebuilds the city list for the chosen province. Nothing happens
        /// while no province is picked.
        /// </summary>
        void ClickProvince(GameObject go)
        {
            if (!string.IsNullOrEmpty(_sProvince))
            {
                ShowCity(proxy.GetCitys(_sProvince));
            }
        }

        /// <summary>
        /// City next button: builds the district list for the chosen city, and only once a city is
        /// picked.
        /// </summary>
        void ClickCity(GameObject go)
        {
            if (!string.IsNullOrEmpty(_sCity))
            {
                ShowArea(proxy.GetAreas(_sCity));
            }
        }

        /// <summary>
        /// Finish button. The three IDs are written to the proxy just before eArea is raised, and
        /// only when eArea has a listener, so with none this branch changes nothing.
        /// </summary>
        void ClickArea(GameObject go)
        {
            if (!string.IsNullOrEmpty(_sArea))
            {
                if (eArea != null)
                {
                    proxy.CurArea = _sArea;
                    proxy.CurCity = _sCity;
                    proxy.CurProvince = _sProvince;
                    eArea(_sArea);
                }
            }
            else
            {
                // With no district list shown or built and no district chosen, the city ID stands in as the
                // district. If the province step was skipped, the city is empty here, so the
                // raised ID is empty.
                if (!_area.gameObject.activeSelf || _area.Find("Grid").childCount == 0)//没有区域数据
                {
                    _sArea = _sCity;
                    if (eArea != null)
                    {
                        proxy.CurArea = _sArea;
                        proxy.CurCity = _sCity;
                        proxy.CurProvince = _sProvince;
                        eArea(_sArea);
                    }
                }
            }
        }
    }
}
