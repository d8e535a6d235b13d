// Loading (written anew from its callers, not the original): base of a resource fetched through DownloadManager.
// Init sets _downloader; once it is done, PostProcess runs; a later StartDownload on a finished resource runs ReInit.
using System;
using UnityEngine;

namespace GameHall
{
    public abstract class AbstractDownloadableResources : UnityEngine.Object
    {
        protected int _id;
        protected string _name;
        protected IDownloader _downloader;
        protected Action<string> _finish;
        /// <summary>
        /// Set by StartDownload(finish, true): keep what was loaded instead of releasing it.
        /// </summary>
        protected bool _load;
        private bool _waiting;

        protected AbstractDownloadableResources(int id, string name)
        {
            _id = id;
            _name = name;
        }

        public int id
        {
            get { return _id; }
        }

        public string name
        {
            get { return _name; }
        }

        public bool isDone
        {
            get { return _downloader != null && _downloader.IsDone(); }
        }

        public virtual void StartDownload()
        {
            if (isDone)
            {
                ReInit();
                return;
            }
            Init();
            if (_downloader != null && !_waiting)
            {
                _waiting = true;
                Main.updateEvent += WaitDownload;
            }
        }

        public void StartDownload(Action<string> finish)
        {
            _finish = finish;
            StartDownload();
        }

        public void StartDownload(Action<string> finish, bool load)
        {
            _finish = finish;
            _load = load;
            StartDownload();
        }

        private void WaitDownload()
        {
            if (_downloader != null && !_downloader.IsDone())
            {
                return;
            }
            Main.updateEvent -= WaitDownload;
            _waiting = false;
            if (_downloader != null)
            {
                PostProcess();
            }
        }

        /// <summary>
        /// Forgets the downloader, so the next StartDownload fetches again.
        /// </summary>
        protected void Clear()
        {
            _downloader = null;
        }

        protected abstract void Init();

        protected abstract void ReInit();

        protected abstract void PostProcess();
    }
}
