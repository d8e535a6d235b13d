/*
 * Keeps one shared registry of animation resources keyed by integer and loads their clips. LoadAni
 * queues the resources that are uncached or static and downloads them one at a time, each
 * completion starting the next, while per-clip and all-done callbacks report progress.
 * GetAnimationByID and GetAnimationByType pick matching resources and run a coroutine that fills
 * in missing clips before calling back. Whichever downloader was started last is stored so Float
 * can report its progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GameHall
{
	public class AnimationManager
    {
        private static AnimationManager _instance;

        /// <summary>
        /// Registry of resources; Init clears it and Animations exposes it, so entries are added by
        /// callers through that property.
        /// </summary>
        private Dictionary<int, AnimationResource> _anims;
        private IDownloader _curDownloader;
        /// <summary>
        /// Download queue that LoadAni fills and walks by _animLoadIndex; entries from an earlier
        /// LoadAni stay until Init clears it.
        /// </summary>
        private List<AnimationResource> _animLoadList;
        private System.Action _animLoadFinish;
        private System.Action _animLoadAllFinish;
        private int _animLoadIndex;
        private System.Action<List<AnimationClip>> _callBack;

        public AnimationManager()
        {
            _anims = new Dictionary<int, AnimationResource>();
            _animLoadList = new List<AnimationResource>();
        }

        public static AnimationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AnimationManager();
                }
                return _instance;
            }
        }

        public List<UpdateAsset> Init()
        {
            _anims.Clear();
            _animLoadList.Clear();

            List<UpdateAsset> models = new List<UpdateAsset>();
            int files = 0;

            return models;
        }

        /// <summary>
        /// 加载动画资源
        /// </summary>
        public void LoadAni(System.Action finish, System.Action allFinish)
        {
            _animLoadFinish = finish;
            _animLoadAllFinish = allFinish;
            foreach (AnimationResource ma in _anims.Values)
            {
                if (!ma.IsCached)
                {
                    // Only uncached resources get FinishCallBack, so only their completion fires
                    // the per-clip callback.
                    ma.callback += FinishCallBack;
                }
                // Static resources are queued even when cached, so a cached static resource is
                // downloaded again without firing the per-clip callback.
                if (!ma.IsCached || ma.IsStatic)
                {
                    _animLoadList.Add(ma);
                }
            }

            // 依次加载资源
            _animLoadIndex = 0;
            // An empty queue fires the all-done callback at once; otherwise only the first
            // download starts here and LoadAniFinish chains the rest.
            if (_animLoadList.Count > 0)
            {
                _animLoadList[_animLoadIndex].StartDownload(LoadAniFinish, false);
                if (_animLoadIndex < _animLoadList.Count)
                    _curDownloader = _animLoadList[_animLoadIndex].DownLoader;
            }
            else
            {
                if (_animLoadAllFinish != null)
                {
                    _animLoadAllFinish();
                }
            }
        }

        private void FinishCallBack(AnimationClip go)
        {
            if (_animLoadFinish != null)
            {
                _animLoadFinish();
            }
        }

        private void LoadAniFinish(string name)
        {
            // Moves to the next queued resource. With three queued, the third completion sets the
            // index to 3, which fires the all-done callback instead of another download.
            _animLoadIndex++;
            if (_animLoadIndex >= _animLoadList.Count)
            {
                if (_animLoadAllFinish != null)
                {
                    _animLoadAllFinish();
                }
                return;
            }
            _animLoadList[_animLoadIndex].StartDownload(LoadAniFinish, false);
            if (_animLoadIndex < _animLoadList.Count)
                _curDownloader = _animLoadList[_animLoadIndex].DownLoader;
        }

        /// <summary>
        /// Progress of the most recently started download, or 0 before any download has begun.
        /// </summary>
        public float Float
        {
            get
            {
                if (_curDownloader == null)
                { return 0; }
                return _curDownloader.ProgressFloat();
            }
        }

		/// <summary>
		/// 根据动画ID获取动画
		/// </summary>
		public void GetAnimationByID(int id, System.Action<List<AnimationClip>> callBack)
        {
            List<AnimationResource> list = new List<AnimationResource>();
            foreach (AnimationResource a in _anims.Values)
            {
                if (a.ID == id)
                {
                    list.Add(a);
                }
            }
            // The coroutine runs on Main.instance, so the clip list arrives later through
            // callBack, even when no resource matched.
            Main.instance.StartCoroutine(LoadAnimations(list, callBack));
        }

		public void GetAnimationByType(int type, System.Action<List<AnimationClip>> callBack)
        {
            List<AnimationResource> list = new List<AnimationResource>();
            foreach (AnimationResource a in _anims.Values)
            {
                if (a.Type == type)
                {
                    list.Add(a);
                }
            }
            Main.instance.StartCoroutine(LoadAnimations(list, callBack));
        }

        /// <summary>
        /// Keeps the order of listRes: a clip already loaded is added directly, and a missing one
        /// is downloaded and awaited before the next resource is handled.
        /// </summary>
        IEnumerator LoadAnimations(List<AnimationResource> listRes, System.Action<List<AnimationClip>> callBack)
        {
            List<AnimationClip> list = new List<AnimationClip>();
            foreach(AnimationResource mr in listRes)
            {
                if(mr.animation != null)
                {
                    list.Add(mr.animation);
                    continue;
                }
                bool loaded = false;
                // Starts the download with true, unlike the sequential loader, and flips the local
                // flag when it completes.
                mr.StartDownload(n => loaded = true, true);
                // Points Float at this download while it runs.
                _curDownloader = mr.DownLoader;
                // Polls every 0.1 seconds until this clip's download reports itself as finished,
                // or until the clip is there when another request for it took over the callback.
                while (!loaded && mr.animation == null)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                list.Add(mr.animation);
            }
            if (callBack != null)
            {
                callBack(list);
            }
        }

        public Dictionary<int, AnimationResource> Animations
        {
            get { return _anims; }
        }
    }
}
