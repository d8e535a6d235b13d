/*
 * Single shared scheduler for all downloads. Each request is keyed by URL in _assetPool, so asking
 * again for the same URL returns the existing downloader. A new downloader joins its Pipe's list
 * and starts at once when fewer than maxConcurrentDownload are running and block is off; otherwise
 * it goes into a first-in first-out waiting list. RemoveDownload, called by downloaders on
 * completion, error or Stop, frees a slot and starts waiting items. Unload drops the pool entry so
 * a later request builds a fresh downloader, and IsDone and IsAllDone report pipes whose lists are
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class DownloadManager
    {
        /// <summary>
        /// Values index _downloadingItems; the constructor makes one list for each value from P0 to
        /// Singles, so values must stay contiguous from 0.
        /// </summary>
        public enum Pipe
        {
            P0 = 0,
            P1 = 1,
            P2 = 2,
            P3 = 3,
            Singles = 4,
        }
        private static readonly DownloadManager _singleton = new DownloadManager();

        private bool _block;
        /// <summary>
        /// With the default of 1, downloads run one at a time.
        /// </summary>
        private int _maxConcurrentDownload = 1;
        /// <summary>
        /// Number started and not yet removed; it is public, so outside writes also change the
        /// gate.
        /// </summary>
        public int curConcurrentDownload;

        /// <summary>
        /// A downloader stays in its pipe's list until RemoveDownload, whether it is running or
        /// waiting.
        /// </summary>
        private List<List<IDownloader>> _downloadingItems;
        /// <summary>
        /// Ordered by request; the head is started and removed when a slot opens.
        /// </summary>
        private List<IDownloader> _waitingDownloadList;
        /// <summary>
        /// Keys are Entry.getpath plus the path for NewDownload&lt;T&gt; and NewGameObjectDownload,
        /// and the raw path for the other methods.
        /// </summary>
        private Dictionary<string, IDownloader> _assetPool;

        private DownloadManager()
        {
            _downloadingItems = new List<List<IDownloader>>();
            for (Pipe pipe = DownloadManager.Pipe.P0; pipe <= DownloadManager.Pipe.Singles; pipe++)
            {
                _downloadingItems.Add(new List<IDownloader>());
            }
            _assetPool = new Dictionary<string, IDownloader>();
            _waitingDownloadList = new List<IDownloader>();
        }

        /// <summary>
        /// Clearing block starts waiting downloads at once; setting it leaves running ones alone.
        /// </summary>
        public bool block
        {
            get
            {
                return _block;
            }
            set
            {
                _block = value;
                if (!_block)
                {
                    CheckWaitingDownloadList();
                }
            }
        }
        public int maxConcurrentDownload
        {
            get
            {
                return _maxConcurrentDownload;
            }
            set
            {
                _maxConcurrentDownload = value;
                // Also stored in PlayerPrefs under maxConcurrentDownload.
                PlayerPrefs.SetInt("maxConcurrentDownload", value);
            }
        }

        public static DownloadManager instance
        {
            get
            {
                return _singleton;
            }
        }
        
        /// <summary>
        /// Version -1 with caching disabled, so nothing is read from or written to disk.
        /// </summary>
        public Downloader<T> DownLoadAndCache<T>(Pipe pipe, string sName, string sPath, Action<string> UserPostProcess) where T : UnityEngine.Object
        {
            return DownLoadAndCache<T>(pipe, sName, sPath, -1, UserPostProcess, true);
        }

        public Downloader<T> DownLoadAndCache<T>(Pipe pipe, string sName, string sPath, int nVersion) where T : UnityEngine.Object
        {
            return DownLoadAndCache<T>(pipe, sName, sPath, nVersion, null, false);
        }

        /// <summary>
        /// The path is used unchanged as both pool key and URL. A pooled entry of another type
        /// comes back as null because of the as cast, e.g. a Downloader&lt;Texture2D&gt; asked for
        /// as Downloader&lt;GameObject&gt;.
        /// </summary>
        public Downloader<T> DownLoadAndCache<T>(Pipe pipe, string sName, string sPath, int nVersion, Action<string> UserPostProcess, bool disableCached) where T : UnityEngine.Object
        {
            if(_assetPool.ContainsKey(sPath))
            {
                return _assetPool[sPath] as Downloader<T>;
            }
            Downloader<T> download = new Downloader<T>(pipe, sName, sPath, nVersion, ThreadPriority.Normal, UserPostProcess, disableCached);
            _assetPool.Add(sPath, download);
            _downloadingItems[(int)pipe].Add(download);
            // Shared gate in every creation method: start now only if a slot is free and block is
            // off, otherwise queue.
            if (curConcurrentDownload < maxConcurrentDownload && !this.block)
            {
                curConcurrentDownload++;
                download.Start();
            }
            else
            {
                _waitingDownloadList.Add(download);
            }
            return download;
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath) where T : UnityEngine.Object
        {
            return NewDownload<T>(pipe, sName, sPath, -1, ThreadPriority.Normal, null);
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath, Action<string> UserPostProcess) where T : UnityEngine.Object
        {
            return NewDownload<T>(pipe, sName, sPath, -1, ThreadPriority.Normal, UserPostProcess);
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath, Action<string> UserPostProcess, bool isClearCache) where T : UnityEngine.Object
        {
            return NewDownload<T>(pipe, sName, sPath, -1, ThreadPriority.Normal, UserPostProcess, isClearCache);
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath, int nVersion) where T : UnityEngine.Object
        {
            return NewDownload<T>(pipe, sName, sPath, nVersion, ThreadPriority.Normal, null);
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath, bool noCache) where T : UnityEngine.Object
        {
            return NewDownload<T>(pipe, sName, sPath, -1, ThreadPriority.Normal, null, noCache);
        }

        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath, int nVersion, ThreadPriority priority, Action<string> UserPostProcess) where T : UnityEngine.Object
        {
            return NewDownload<T>(pipe, sName, sPath, nVersion, ThreadPriority.Normal, UserPostProcess, false);
        }

        /// <summary>
        /// sPath is relative: GetUrl turns "ui/a.unity3d" into Entry.getpath plus "ui/a.unity3d",
        /// used both as the URL and as the pool key.
        /// </summary>
        public Downloader<T> NewDownload<T>(Pipe pipe, string sName, string sPath, int nVersion, ThreadPriority priority, Action<string> UserPostProcess, bool noCache) where T : UnityEngine.Object
        {
            if (_assetPool.ContainsKey(GetUrl(sPath)))
            {
                return _assetPool[GetUrl(sPath)] as Downloader<T>;
            }
            Downloader<T> download = new Downloader<T>(pipe, sName, GetUrl(sPath), nVersion, priority, UserPostProcess, noCache);
            _downloadingItems[(int)pipe].Add(download);
            _assetPool.Add(GetUrl(sPath), download);
            if (curConcurrentDownload < maxConcurrentDownload && !this.block)
            {
                curConcurrentDownload++;
                download.Start();
            }
            else
            {
                _waitingDownloadList.Add(download);
            }
            return download;
        }

        public GameObjectDownloader NewGameObjectDownload(Pipe pipe, string sName, string sPath)
        {
            return NewGameObjectDownload(pipe, sName, sPath, -1, ThreadPriority.Normal, null);
        }

        public GameObjectDownloader NewGameObjectDownload(Pipe pipe, string sName, string sPath, int nVersion)
        {
            return NewGameObjectDownload(pipe, sName, sPath, nVersion, ThreadPriority.Normal, null);
        }

        public GameObjectDownloader NewGameObjectDownload(Pipe pipe, string sName, string sPath, Action<string> UserPostProcess)
        {
            return NewGameObjectDownload(pipe, sName, sPath, -1, ThreadPriority.Normal, UserPostProcess);
        }

        /// <summary>
        /// Same flow as NewDownload&lt;T&gt;, building a GameObjectDownloader with caching left on.
        /// </summary>
        public GameObjectDownloader NewGameObjectDownload(Pipe pipe, string sName, string sPath, int nVersion, ThreadPriority priority, Action<string> UserPostProcess)
        {
            if (_assetPool.ContainsKey(GetUrl(sPath)))
            {
                return _assetPool[GetUrl(sPath)] as GameObjectDownloader;
            }
            GameObjectDownloader download = new GameObjectDownloader(pipe, sName, GetUrl(sPath), nVersion, priority, UserPostProcess);
            _downloadingItems[(int)pipe].Add(download);
            _assetPool.Add(GetUrl(sPath), download);
            if (curConcurrentDownload < maxConcurrentDownload && !this.block)
            {
                curConcurrentDownload++;
                download.Start();
            }
            else
            {
                _waitingDownloadList.Add(download);
            }
            return download;
        }

        public NguiDownloader NewNguiDownload(Pipe pipe, string sName, string sPath)
        {
            return NewNguiDownload(pipe, sName, sPath, -1, ThreadPriority.Normal, null);
        }

        public NguiDownloader NewNguiDownload(Pipe pipe, string sName, string sPath, Action<string> UserPostProcess)
        {
            return NewNguiDownload(pipe, sName, sPath, -1, ThreadPriority.Normal, UserPostProcess);
        }

        /// <summary>
        /// Keys and fetches by the raw sPath, without the Entry.getpath prefix.
        /// </summary>
        public NguiDownloader NewNguiDownload(Pipe pipe, string sName, string sPath, int nVersion, ThreadPriority priority, Action<string> UserPostProcess)
        {
            if (_assetPool.ContainsKey(sPath))
            {
                return _assetPool[sPath] as NguiDownloader;
            }
            NguiDownloader download = new NguiDownloader(pipe, sName, sPath, nVersion, priority, UserPostProcess);
            _downloadingItems[(int)pipe].Add(download);
            _assetPool.Add(sPath, download);
            if (curConcurrentDownload < maxConcurrentDownload && !this.block)
            {
                curConcurrentDownload++;
                download.Start();
            }
            else
            {
                _waitingDownloadList.Add(download);
            }
            return download;
        }

        public Downloader NewDownload(Pipe pipe, string sName, string sPath, int nVersion)
        {
            return NewDownload(pipe, sName, sPath, nVersion, ThreadPriority.Normal, null);
        }

        public Downloader NewDownload(Pipe pipe, string sName, string sPath, int nVersion, Action<string> UserPostProcess)
        {
            return NewDownload(pipe, sName, sPath, nVersion, ThreadPriority.Normal, UserPostProcess);
        }

        /// <summary>
        /// Raw sPath as URL and key; caching follows nVersion because this constructor never
        /// disables it.
        /// </summary>
        public Downloader NewDownload(Pipe pipe, string sName, string sPath, int nVersion, ThreadPriority priority, Action<string> UserPostProcess)
        {
            if (_assetPool.ContainsKey(sPath))
            {
                return _assetPool[sPath] as Downloader;
            }

            Downloader download = new Downloader(pipe, sName, sPath, nVersion, priority, UserPostProcess);

            _downloadingItems[(int)pipe].Add(download);
            _assetPool.Add(sPath, download);
            if (curConcurrentDownload < maxConcurrentDownload && !this.block)
            {
                curConcurrentDownload++;
                download.Start();
            }
            else
            {
                _waitingDownloadList.Add(download);
            }
            return download;
        }

        /// <summary>
        /// Plain concatenation with no separator added, so Entry.getpath must end with one or sPath
        /// must begin with one.
        /// </summary>
        private string GetUrl(string sPath)
        {
            string url = Entry.getpath + sPath;

            return url;
        }

        /// <summary>
        /// The clamp keeps a second removal of the same downloader, e.g. Stop after completion,
        /// from driving the count below zero.
        /// </summary>
        public void RemoveDownload(Pipe pipe, IDownloader downloader)
        {
            _downloadingItems[(int)pipe].Remove(downloader);
            curConcurrentDownload--;
            if (curConcurrentDownload < 0)
            {
                curConcurrentDownload = 0;
            }
            CheckWaitingDownloadList();
        }

        /// <summary>
        /// Recursion fills every free slot. Example: max 2, current 0 and three waiting starts two,
        /// and the third stays queued.
        /// </summary>
        private void CheckWaitingDownloadList()
        {
            if (curConcurrentDownload < maxConcurrentDownload && !this.block && _waitingDownloadList.Count > 0)
            {
                curConcurrentDownload++;
                _waitingDownloadList[0].Start();
                _waitingDownloadList.RemoveAt(0);
                CheckWaitingDownloadList();
            }
        }

        public void Unload(string sUrl)
        {
            if (_assetPool.ContainsKey(sUrl))
            {
                _assetPool.Remove(sUrl);
            }
        }

        /// <summary>
        /// True only when all five pipe lists are empty.
        /// </summary>
        public bool IsAllDone()
        {
            for (Pipe pipe = DownloadManager.Pipe.P0; pipe <= DownloadManager.Pipe.Singles; pipe++)
            {
                if (!IsDone(pipe))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks pipe P0 alone.
        /// </summary>
        public bool IsDone()
        {
            return IsDone(DownloadManager.Pipe.P0);
        }

        public bool IsDone(Pipe pipe)
        {
            return _downloadingItems[(int)pipe].Count == 0;
        }

        /// <summary>
        /// Returns the live list, so callers see later changes and their edits alter the manager's
        /// state.
        /// </summary>
        public List<IDownloader> GetDownloadingItems(Pipe pipe)
        {
            return _downloadingItems[(int)pipe];
        }

        /// <summary>
        /// Counts every pooled downloader, including finished ones not yet unloaded.
        /// </summary>
        public int Count
        {
            get
            {
                return _assetPool.Count;
            }
        }

    }
}
