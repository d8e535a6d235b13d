/*
 * Base class for downloadable NGUI windows. Show starts an asynchronous download the first time
 * and afterwards only toggles the loaded object. When the download ends, PostProcess either builds
 * the view through InitView and raises loadFinish, or destroys it if Destroy was called in the
 * meantime. Hide and Destroy can be called before the object exists; they record _enable and
 * _valid, which InitView checks after loading so that the request still takes effect.
 */
using UnityEngine;
using System;

namespace GameHall
{
    /// <summary>
    /// 视图界面基类
    /// </summary>
    public class ViewBase : AbstractDownloadableResources
    {
        
        protected GameObject _view;//显示用的NGUI对象

        protected NguiDownloader _nguiDownloader;//下载器

        protected string nm;

        private bool isDestory = false;

        protected bool _enable = true;
        protected bool _valid = true;

        private int _version = -1;
        private string _name = string.Empty;

        /// <summary>
        /// UI加载完成事件
        /// </summary>
        public event Action loadFinish;

        public ViewBase(string url ,string name,int version):
            base(0, url)
        {
            nm = url;
            _version = version;
            _name = name;
        }

        public ViewBase(UIAsset asset) :
            base(0, asset.Url)
        {
            nm = asset.Url;
            _version = asset.Version;
            _name = asset.Name;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public virtual void Show()
        {
            Show(true);
        }

        /// <summary>
        /// With no object to activate yet, _enable stores the requested visibility for InitView. On
        /// a view that is already loaded, a repeat call raises loadFinish again through ReInit.
        /// </summary>
        public virtual void Show(bool enable)
        {
            if (_view == null)
            {
                _enable  = enable;
                _valid = true;
                isDestory = false;
                _nguiDownloader = DownloadManager.instance.NewNguiDownload(DownloadManager.Pipe.P0, _name, nm, _version, ThreadPriority.Normal, null);
                _downloader = _nguiDownloader;
                StartDownload();
            }
            else
            {
                _view.SetActive(enable);
                ReInit();
            }
        }

        protected override void PostProcess()
        {
            // isDestory is set when Destroy ran while the download was still in progress. In that
            // case the flag is cleared and the finished download is torn down instead of shown.
            if (isDestory)
            {
                isDestory = false;
                Destroy();
            }
            else
            {
                InitView();
                if (loadFinish != null)
                {
                    loadFinish();
                }
            }
        }

        protected override void Init()
        {

        }

        protected override void ReInit()
        {
            if (loadFinish != null)
            {
                loadFinish();
            }
        }

        /// <summary>
        /// 界面
        /// </summary>
        protected virtual void InitView()
        {
            // Subclasses call this first. It also puts the window under Main's transform with a
            // fixed-size, DPI-adjusted UIRoot.
            _view = _nguiDownloader.Get();

            UIRoot uiRoot = _view.GetComponent<UIRoot>();
            uiRoot.scalingStyle = UIRoot.Scaling.FixedSize;
            uiRoot.shrinkPortraitUI = true;
            uiRoot.adjustByDPI = true;
            _view.name = _name;
            _view.transform.parent = Main.instance.transform;
            // Applies a Hide or Destroy that was requested before the object arrived.
            if (!_enable)
            {
                Hide();
            }

            if (!_valid)
            {
                Destroy();
            }
            else
            {
                // A view that stays alive unloads its downloader with false, while Destroy uses
                // true.
                _nguiDownloader.Unload(false);
            }
        }

        /// <summary>
        /// 重置界面
        /// </summary>
        public float ResetView(float offset)
        {
            return 0.0f;
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public virtual void Hide()
        {
            if (_view != null)
            {
                _view.SetActive(false);
            }
            else
            {
                // With nothing loaded yet, the hide is remembered so that InitView hides the
                // object when it arrives.
                _enable = false;
            }
        }

        /// <summary>
        /// 激活UI资源释放
        /// </summary>
        public virtual void Destroy()
        {
            if (_view != null)
            {
                GameObject.DestroyImmediate(_view, true);
            }
            else
            {
                // With no object yet, any running "Show" coroutine on Main is stopped and _valid
                // is cleared. If the object still arrives, InitView destroys it.
                Main.instance.StopCoroutine("Show");
                _valid = false;
            }

            _view = null;

            if (_nguiDownloader != null)
            {
                // A finished download is unloaded at once, with any exception ignored, followed by
                // Clear and Resources.UnloadUnusedAssets. An unfinished download sets isDestory
                // instead, so PostProcess destroys the object when the download completes.
                if (_nguiDownloader.IsDone())
                {
                    isDestory = false;

                    try
                    {
                        _nguiDownloader.Unload(true);
                    }
                    catch { }

                    
                    Clear();

                    Resources.UnloadUnusedAssets();
                }
                else
                {
                    isDestory = true;
                    _nguiDownloader.DestroyAssets();
                }
            }
        }

        /// <summary>
        /// 获取界面下载器
        /// </summary>
        public NguiDownloader DownLoader
        {
            get
            {
                return _nguiDownloader;
            }
        }
    }
}
