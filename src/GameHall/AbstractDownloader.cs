/*
 * Fetches one URL with Unity's WWW, either straight from the network or through CachingMng, then
 * turns the response into an AssetBundle on a coroutine, loads all its assets and reports back to
 * DownloadManager. Start opens the request and runs TryFinishDownload on a throwaway DownloadHost
 * component added to Main's game object, and that component is destroyed when the coroutine ends.
 * While the request is pending, TimeOut is hooked to Main.updateEvent and checks progress every 30
 * seconds. Network errors and stalls raise an alert whose retry button restarts Start after one
 * second, while bundle load failures clear the cached file and offer only exit. Subclasses
 * override PostProcess, whose base version frees this download's slot in its pipe.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameHall
{
    public abstract class AbstractDownloader : IDownloader
    {
        /// <summary>
        /// Set on each Start, including retries.
        /// </summary>
        protected float _startTime;
        protected float _decryptTime;
        protected WWW _downloader;
        protected AssetBundle _assetBundle;
        protected DownloadManager.Pipe _pipe;
        protected string _sName;
        protected bool _isReady;
        protected bool _isCached;
        protected string _sUrl;
        protected Action<string> _userPost;
        /// <summary>
        /// A value of -1 makes CachingMng skip storing and lookup on disk.
        /// </summary>
        protected int _version;
        protected ThreadPriority _priority;
        /// <summary>
        /// Filled from LoadAllAssets after a successful load and destroyed by DestroyAssets.
        /// </summary>
        protected object[] _assets;

        private MonoBehaviour _downloadScript;
        protected bool _disableCached;

        /// <summary>
        /// Empty component used only as a coroutine host, so destroying it stops this download's
        /// coroutine without touching other coroutines on Main.
        /// </summary>
        private class DownloadHost : MonoBehaviour
        {
        }

        /// <summary>
        /// _isReady stays false until TryFinishDownload has run PostProcess and the user callback.
        /// </summary>
        private AbstractDownloader(DownloadManager.Pipe pipe, string sName)
        {
            _pipe = pipe;
            _sName = sName;
            _isReady = false;
        }

        /// <summary>
        /// When disableCached is true, the request bypasses CachingMng both for loading and for
        /// storing the bytes afterwards.
        /// </summary>
        protected AbstractDownloader(DownloadManager.Pipe pipe, string sName, string sUrl, int nVersion, ThreadPriority priority, Action<string> UserPostProcess, bool disableCached = false)
            : this(pipe, sName)
        {
            _sUrl = sUrl;
            _userPost = UserPostProcess;
            _version = nVersion;
            _priority = priority;
            _disableCached = disableCached;
        }

        /// <summary>
        /// Called by DownloadManager when a slot is free and again by WaitReTry; each call adds a
        /// new DownloadHost component.
        /// </summary>
        public void Start()
        {
            Main.instance.StopTimeOutCheck();
            _startTime = Time.time;
            if (_disableCached)
            {
                _downloader = new WWW(_sUrl);
            }
            else
            {
                _downloader = CachingMng.LoadFromCacheOrDownload(_sUrl, _version);
            }
            _downloader.threadPriority = _priority;
            _downloadScript = Main.instance.gameObject.AddComponent<DownloadHost>();
            _downloadScript.StartCoroutine(TryFinishDownload(_userPost, _version));
        }

        /// <summary>
        /// Passed as the retry callback of the alert in Error. The coroutine runs on Main because
        /// this download's host component was already destroyed.
        /// </summary>
        void ReTry()
        {
            Main.instance.StartCoroutine(WaitReTry());
        }

        IEnumerator WaitReTry()
        {
            yield return new WaitForSeconds(1.0f);
            Start();
        }

        /// <summary>
        /// Callback for the alert shown when a bundle cannot be read.
        /// </summary>
        void Exit()
        {
            GameFacade.Instance.SendNotification("exit application");
        }

        /// <summary>
        /// Removing before adding keeps one TimeOut subscription even after several retries.
        /// </summary>
        void Wait()
        {
            Main.updateEvent -= TimeOut;
            Main.updateEvent += TimeOut;
        }

        /// <summary>
        /// Destroying the host first stops the coroutine; RemoveDownload then frees the concurrency
        /// slot. The downloader stays in DownloadManager's pool, so a request for the same URL
        /// returns this object.
        /// </summary>
        void Error()
        {
            UnityEngine.Object.Destroy(_downloadScript);
            GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("130002"), TextManager.Instance.GetByID("130003"), ReTry, false));
            DownloadManager.instance.RemoveDownload(_pipe, this);
        }

        IEnumerator TryFinishDownload(Action<string> UserPostProcess, int nVersion)
        {
            // Sets the baseline before subscribing, so the first stall check comes 30 seconds
            // after the request starts.
            _timeOutStart = Time.time;
            Wait();
            yield return _downloader;
            Main.updateEvent -= TimeOut;
            // TimeOut and Unload both set _downloader to null; in that case nothing more is
            // reported here.
            if (_downloader == null)
            {
                yield break;
            }
            if (!String.IsNullOrEmpty(_downloader.error))
            {
                Error();
            }
            else
            {
                using (AssetBundleService assetbundleService = new AssetBundleService())
                {
                    AssetBundleCreateRequest request;
                    // With no bundle on the WWW, the raw bytes go to AssetBundleService; otherwise
                    // the existing bundle is passed through it.
                    if (_downloader.assetBundle == null)
                    {
                        request = assetbundleService.LoadFromBytes(_downloader.bytes);
                        yield return request;
                    }
                    else
                    {
                        request = assetbundleService.LoadFromBundle(_downloader.assetBundle);
                        yield return request;
                    }
                    // Reading the result can throw. That case is handled like a null bundle below:
                    // exit alert, cached file removed, slot freed and host destroyed.
                    try
                    {
                        _assetBundle = request.assetBundle;
                    }
                    catch (Exception)
                    {
                        GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("130049"), TextManager.Instance.GetByID("130006"), Exit, false));
                        CachingMng.CleanFileCache(_sUrl, _version);
                        DownloadManager.instance.RemoveDownload(_pipe, this);
                        UnityEngine.Object.Destroy(_downloadScript);
                        yield break;
                    }
                }

                if (_assetBundle == null)
                {
                    GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("130049"), TextManager.Instance.GetByID("130006"), Exit, false));
                    CachingMng.CleanFileCache(_sUrl, _version);
                    DownloadManager.instance.RemoveDownload(_pipe, this);
                    UnityEngine.Object.Destroy(_downloadScript);
                    yield break;
                }
                // Bytes are stored only after they loaded as a bundle; CacheFile itself skips
                // version -1.
                if (!_disableCached)
                {
                    CachingMng.CacheFile(_sUrl, _downloader.bytes, nVersion);
                }
                _assets = _assetBundle.LoadAllAssets();

                // PostProcess runs before the user callback, so the slot is freed first. _isReady
                // is set afterwards, so IsDone is still false inside UserPostProcess.
                PostProcess();
                if (UserPostProcess != null)
                {
                    UserPostProcess(_sName);
                }
                _isReady = true;
                UnityEngine.Object.Destroy(_downloadScript);
            }
        }

        /// <summary>
        /// Runs every frame from Main.updateEvent and acts once per 30 seconds. Example: progress
        /// 0.42 at one check and still 0.42 at the next gives a difference under 0.0001, so it
        /// unsubscribes, raises Error and drops the request. Because _lastProgress starts at 0, a
        /// request still at 0 after the first 30 seconds counts as stalled. Any exception just
        /// unsubscribes.
        /// </summary>
        private void TimeOut()
        {
            try
            {
                if (Time.time - _timeOutStart > 30f)
                {
                    _timeOutStart = Time.time;
                    if (Mathf.Abs(ProgressFloat() - _lastProgress) < 0.0001f)
                    {
                        Main.updateEvent -= TimeOut;
                        Error();
                        _downloader = null;
                    }
                    _lastProgress = ProgressFloat();
                }
            }
            catch (System.Exception)
            {
                Main.updateEvent -= TimeOut;
            }
        }

        private float _lastProgress;
        private float _timeOutStart;

        /// <summary>
        /// Overrides should keep this call or free the slot another way, or waiting downloads are
        /// not started.
        /// </summary>
        protected virtual void PostProcess()
        {
            DownloadManager.instance.RemoveDownload(_pipe, this);
        }

        public string name { get { return _sName; } }
        public string Identifier()
        {
            return "[" + _sName + "]";
        }

        public DownloadManager.Pipe Pipe()
        {
            return _pipe;
        }

        public string Url()
        {
            return _sUrl;
        }

        /// <summary>
        /// Returns 0 for a missing, failed or throwing request, otherwise the WWW progress from 0
        /// to 1.
        /// </summary>
        public float ProgressFloat()
        {
            if (_downloader == null)
            {
                return 0;
            }
            try
            {
                if (!string.IsNullOrEmpty(_downloader.error))
                {
                    return 0;
                }
                else
                {
                    return _downloader.progress;
                }
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// On error, gives the URL and message. Otherwise it gives a percentage with two decimals,
        /// so 0.4567 formats as 45.67 with the current culture's percent sign.
        /// </summary>
        public string Progress()
        {
            if (!String.IsNullOrEmpty(_downloader.error))
            {
                return "(" + _downloader.url + ") " + _downloader.error;
            }
            else
            {
                return string.Format("{0:P2}", _downloader.progress);
            }
        }

        /// <summary>
        /// True only when the request exists, reports no error and TryFinishDownload has completed.
        /// </summary>
        public bool IsDone()
        {
            if (_downloader != null)
            {
                try
                {
                    if (string.IsNullOrEmpty(_downloader.error))
                    {
                        return _isReady;
                    }
                }
                catch (System.Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Falls back to the WWW's bundle and keeps it in _assetBundle; GetAssetBundle does the
        /// same.
        /// </summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null)
                {
                    _assetBundle = _downloader.assetBundle;
                }
                return _assetBundle;
            }
        }

        public AssetBundle GetAssetBundle()
        {
            if (_assetBundle == null)
            {
                _assetBundle = _downloader.assetBundle;
            }
            return _assetBundle;
        }

        /// <summary>
        /// Only frees the pipe slot; it neither disposes the request nor removes the URL from the
        /// pool.
        /// </summary>
        public void Stop()
        {
            DownloadManager.instance.RemoveDownload(_pipe, this);
        }

        /// <summary>
        /// With unloadAll, loaded objects are destroyed first. Removing the URL from the pool makes
        /// the next request build a fresh downloader. Both bundle references are unloaded, the WWW
        /// is disposed, and exceptions are swallowed.
        /// </summary>
        public void Unload(bool unloadAll)
        {
            try
            {
                if (unloadAll)
                {
                    DestroyAssets();
                }
                DownloadManager.instance.Unload(_sUrl);
                if (_assetBundle != null)
                {
                    _assetBundle.Unload(unloadAll);
                }
                if (_downloader != null)
                {
                    if (_downloader.assetBundle != null)
                    {
                        _downloader.assetBundle.Unload(unloadAll);
                    }
                    _downloader.Dispose();
                    _downloader = null;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Uses DestroyImmediate with asset destruction allowed and skips null entries.
        /// </summary>
        public void DestroyAssets()
        {
            if (_assets == null)
            {
                return;
            }
            try
            {
                foreach (UnityEngine.Object item in _assets)
                {
                    if (item != null)
                    {
                        UnityEngine.Object.DestroyImmediate(item, true);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public WWW www
        {
            get { return _downloader; }
        }
    }
}
