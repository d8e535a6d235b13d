// Sound resource (written anew from its callers, not the original): one sound bundle from a sound list
// ("id,file,version,size"), fetched through DownloadManager and played through UnitySound.
using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Only the first AudioClip in the bundle is used. Both start methods play nothing until
    /// PostProcess has found one.
    /// </summary>
    public class ResAudioClip : AbstractDownloadableResources
    {
        /// <summary>
        /// Null until PostProcess finds a clip in the bundle, and set back to null by Unload(true).
        /// Both start methods return without sound while it is null.
        /// </summary>
        public AudioClip _audioClip;
        private readonly string _url;
        private readonly int _version;
        /// <summary>
        /// Made on the first PlaySoundStart and reused after that, so repeated starts swap the clip
        /// on one effect source instead of adding sources. Stop and Pause reach only this source,
        /// never the background one.
        /// </summary>
        private AudioSource _source;

        public ResAudioClip(int id, string name, string url, int version)
            : base(id, name)
        {
            _url = url;
            _version = version;
        }

        protected override void Init()
        {
            _downloader = DownloadManager.instance.NewDownload(DownloadManager.Pipe.P1, _name, _url, _version);
        }

        /// <summary>
        /// Reports the name as finished without touching the downloader or _audioClip, so any clip
        /// this object already holds stays in use.
        /// </summary>
        protected override void ReInit()
        {
            if (_finish != null)
            {
                _finish(_name);
            }
        }

        protected override void PostProcess()
        {
            // A bundle with no clips leaves _audioClip unchanged (null on a first load), yet
            // _finish is still called below. The callback alone doesn't tell whether a clip was
            // found.
            AudioClip[] clips = _downloader.GetAssetBundle().LoadAllAssets<AudioClip>();
            if (clips.Length > 0)
            {
                _audioClip = clips[0];
            }
            if (_finish != null)
            {
                _finish(_name);
            }
        }

        public void PlaySoundStart(bool loop)
        {
            if (_audioClip == null)
            {
                return;
            }
            if (_source == null)
            {
                _source = UnitySound.NewEffectSource();
            }
            _source.clip = _audioClip;
            _source.loop = loop;
            _source.Play();
        }

        /// <summary>
        /// Goes through the shared background source. If that source already plays this same clip,
        /// nothing restarts and the loop argument is ignored.
        /// </summary>
        public void PlayBKSoundStart(bool loop)
        {
            if (_audioClip != null)
            {
                UnitySound.PlayBkSound(_audioClip, loop);
            }
        }

        public void PlaySoundStop()
        {
            if (_source != null)
            {
                _source.Stop();
            }
        }

        public void PlaySoundPause()
        {
            if (_source != null)
            {
                _source.Pause();
            }
        }

        /// <summary>
        /// Frees the bundle; with all, the clip goes too and the next start fetches it again.
        /// </summary>
        public void Unload(bool all)
        {
            if (_downloader != null)
            {
                _downloader.Unload(all);
                // Unload(false) leaves _audioClip set, so the start methods still find and play
                // it.
                if (all)
                {
                    _audioClip = null;
                    Clear();
                }
            }
        }
    }
}
