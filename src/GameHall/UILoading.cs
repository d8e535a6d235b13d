/*
 * Drives a shared loading overlay that stays visible while any caller's key is outstanding. Load
 * must run before anything else, because the panel, texture, label and click objects are set only
 * there. Show adds a key, sets the panel depth, shows the overlay, pauses input and starts a
 * timeout check; Hide removes a key, and the last removal calls Reset, which undoes all of that.
 * The same overlay also shows web-texture progress through Main.updateEvent, replays a click
 * effect and hosts an object being dragged.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameHall
{
    public class UILoading
    {
        private static UILoading _instance;
        private GameObject loading;
        private GameObject tex;
        /// <summary>
        /// Outstanding keys; a key is never stored twice.
        /// </summary>
        private List<string> _loadingList;
        private UILabel label;
        private GameObject click;
        private GameObject _curGo;
        private UIPanel _panel;
        private Vector3 _vec;
        private UILoading()
        {
            _loadingList = new List<string>();
        }

        public static UILoading Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UILoading();
                }
                return _instance;
            }
        }

        public bool isActive
        {
            get
            {
                // False before Load; afterwards it follows the Texture child, not the root object.
                if (loading != null)
                    return tex.activeSelf;
                else
                    return false;
            }
        }

        /// <summary>
        /// 是否激活loading界面
        /// </summary>
        /// <param name="flag">true为显示</param>
        public void SetActive(bool flag)
        {
            // Does nothing before Load. Only the Texture child is toggled, and input is stopped or
            // restarted under this class's type name.
            if (loading != null)
            {
                tex.SetActive(flag);
                if (flag)
                {
                    InputMng.instance.Stop(this.GetType().Name);
                }
                else
                {
                    InputMng.instance.Start(this.GetType().Name);
                }
            }
            else
            {
            }
        }

        public void Show(string key)
        {
            Show(key, 100);
        }
        public void Show(string key, int depth)
        {
            // A repeated key is stored once, but the depth and the timeout check are applied on
            // every call, so the latest caller's depth wins.
            if (!_loadingList.Contains(key))
            {
                _loadingList.Add(key);
            }
            else
            {
            }
            _panel.depth = depth;
            SetActive(true);

            Main.instance.StartTimeOutCheck();
        }

        public void Hide(string key)
        {
            // Trace: Show("a"), Show("b"), Hide("a") keeps the overlay up; Hide("b") empties the
            // list and runs Reset. Hiding an unknown key while the list is empty also runs Reset.
            if (_loadingList.Contains(key))
            {
                _loadingList.Remove(key);
            }
            else
            {
            }
            // The timeout check stops only with the overlay, in Reset, so a key still outstanding
            // keeps it.
            if (_loadingList.Count == 0)
            {
                Reset();
            }
        }

        /// <summary>
        /// loading中是否包含key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Have(string key)
        {
            return _loadingList.Contains(key);
        }

        public bool HaveLoading
        {
            get
            {
                if (_loadingList.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 加载loading界面预制件。
        /// </summary>
        public void Load()
        {
            // Later calls do nothing. The root stays active, and visibility is controlled through
            // the Texture child.
            if (loading == null)
            {
                loading = GameObject.Instantiate(Resources.Load<GameObject>("loading/loading")) as GameObject;
                loading.transform.parent = Main.instance.common.transform;
                UIRoot root = loading.GetComponent<UIRoot>();
                root.scalingStyle = UIRoot.Scaling.FixedSize;
                root.shrinkPortraitUI = true;
                root.adjustByDPI = true;
                loading.SetActive(true);
                _panel = loading.GetComponent<UIPanel>();

                // The prefab must contain children named Click, Texture and Label.
                click = loading.transform.FindChild("Click").gameObject;
                click.SetActive(false);

                tex = loading.transform.FindChild("Texture").gameObject;
                tex.SetActive(false);

                label = loading.transform.Find("Label").GetComponent<UILabel>();
                label.gameObject.SetActive(false);
            }
        }

        public void ClickEffect(float x, float y)
        {
            // Turning the effect off before moving it and then on again replays it at the new
            // point, even if it is already showing.
            click.SetActive(false);
            click.transform.localPosition = new Vector3(x, y, 0);
            click.SetActive(true);
        }

        /// <summary>
        /// 强制闭loading
        /// </summary>
        public void ForceHide()
        {
            // Drops every key, whoever added it.
            Reset();
        }

        public void ShowLodingLable(string msg)
        {
            label.gameObject.SetActive(true);
            label.text = msg;
        }

        private void Reset()
        {
            // Blanks the label, stops the progress updates, hides the overlay and restarts input,
            // drops all keys, and ends the timeout check.
            ShowLodingLable(string.Empty);
            Main.updateEvent -= Main_updateEvent;
            SetActive(false);
            _loadingList.Clear();
            Main.instance.SetTimeOutCheckState(false);
            Main.instance.StopTimeOutCheck();
        }

        public void ShowLoadWebTextureProgress()
        {
            Main.instance.SetTimeOutCheckState(true);
            label.gameObject.SetActive(true);
            // Removing the handler before adding it keeps a single subscription across repeated
            // calls; Reset removes it.
            Main.updateEvent -= Main_updateEvent;
            Main.updateEvent += Main_updateEvent;
        }

        void Main_updateEvent()
        {
            // Runs on every update while subscribed; a Progress of 42 shows "42%".
            label.text = LoadWebTexture.Instance.Progress.ToString() + "%";
        }

        public void Drag(GameObject go, Vector3 vec)
        {
            // Reparents the object under the Drag child, resets its rotation and scale, and keeps
            // the offset for RefreshDrag.
            _curGo = go;
            _curGo.transform.parent = loading.transform.FindChild("Drag");
            _curGo.transform.localEulerAngles = Vector3.zero;
            _curGo.transform.localScale = Vector3.one;
            _curGo.transform.localPosition = vec;
            _vec = vec;
        }

        public void RefreshDrag(float x, float y)
        {
            if (_curGo == null)
            {
                return;
            }
            // Moves the Drag container rather than the object, keeping the container's z, and then
            // reapplies the stored offset.
            _curGo.transform.parent.localPosition = new Vector3(x, y, _curGo.transform.parent.localPosition.z);
            _curGo.transform.localPosition = _vec;
        }

        public void DragOut()
        {
            GameObject.DestroyImmediate(_curGo);
            _curGo = null;
        }
    }
}
