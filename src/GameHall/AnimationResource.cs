/*
 * Wraps one AnimationClip held in a downloadable asset bundle. The constructor records whether
 * that path and version are already cached, and Init creates the download. PostProcess either
 * instantiates a copy of the clip and hands it to the one-shot callback, or, for a resource
 * neither static nor marked to load, unloads the bundle and clears itself. ReInit rebuilds the
 * clip from a finished download, and Unload destroys the clip and releases the bundle.
 */
using System;
using UnityEngine;

namespace GameHall
{
	public class AnimationResource : AbstractDownloadableResources
    {
        private AnimationClip _anim = null;
        private int _id = 0;
        private string _name = null;
        private string _url = null;
        private int _version = 0;
        private bool _isCached = false;
        private bool _isStatic = false;
        private int _bone = 0;
        private int _type = 0;
        private int _group = 0;
        
        public Action<AnimationClip> callback = null;

        public AnimationResource(int id, string name, string path, int version, bool isStatic, int type)
        : base(id, name)
        {
            _id = id;
            _name = name;
            _url = path;
            _version = version;
            // The cache check uses the full path, Entry.getpath followed by the relative url,
            // together with the version.
            _isCached = CachingMng.IsVersionCached(Entry.getpath + _url, version);
            _isStatic = isStatic;
            _type = type;
        }
        
        protected override void Init()
        {
            _downloader = DownloadManager.instance.NewDownload<AnimationClip>(DownloadManager.Pipe.P2, _name, _url, _version);
        }

        protected override void ReInit()
        {
            // Does nothing until the download is done, since the clip is loaded from its bundle.
            if (!isDone) return;
            _anim = UnityEngine.Object.Instantiate(_downloader.GetAssetBundle().LoadAsset(_name, typeof(AnimationClip))) as AnimationClip;
            _anim.name = _name;
            if(_finish != null)
                _finish(_name);
        }
        public AnimationClip animation { get { return _anim; } }
        protected override void PostProcess()
        {
            if (_isStatic || _load)
            {
				_anim = UnityEngine.Object.Instantiate(_downloader.GetAssetBundle().LoadAssetAsync(_name, typeof(AnimationClip)).asset) as AnimationClip;
                _anim.name = _name;
                _isCached = true;
                
                if(callback != null)
                {
                    callback(_anim);
                    callback = null;
                }
            }
            else
            {
                _downloader.Unload(true);
                Clear();
            }
            if(_finish != null) _finish(_name);
        }

        public void Unload(bool force)
        {
            // Every exception is swallowed, so Unload never throws; with no downloader, only the
            // clip is destroyed.
            try
            {
                if (_anim != null)
                {
                    UnityEngine.Object.DestroyImmediate(_anim, true);
                }
                if(_downloader == null) return;
                _downloader.Unload(true);
                Clear();
            }
            catch { }
        }

        public int Bone { get { return _bone; } }

        public int Type { get { return _type; } }

        public int Group { get { return _group; } }

        public int ID { get { return _id; } }

        public string Name { get { return _name; } }

        public string Url { get { return _url; } }

        public int Version { get { return _version; } }

        public bool IsCached { get { return _isCached; } set { _isCached = value; } }

        public AbstractDownloader DownLoader { get { return _downloader as AbstractDownloader; } }

        public bool IsStatic { get { return _isStatic; } }
    }
}
