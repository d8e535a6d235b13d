/*
 * Wraps a downloadable sound resource. After download, PostProcess loads an AudioClip named after
 * the resource from the asset bundle unless the resource streams, and Unload later destroys the
 * clip together with the downloaded data.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameHall
{
    /// <summary>
    /// 音效资源
    /// </summary>
    public class ResSoundEffect : AbstractDownloadableResources
    {
        private AudioClip _audioClip;
        /// <summary>
        /// When true, PostProcess never loads a clip, so PlaySound and StopSound return at once.
        /// </summary>
        private bool _isStream;

        public ResSoundEffect(int id, string name) : this(id, name, false)
        {
        }

        public ResSoundEffect(int id, string name, bool isStream) : base(id, name)
        {
            _isStream = isStream;
        }

        public override void StartDownload()
        {
            base.StartDownload();
        }

        protected override void Init()
        {
        }

        protected override void ReInit()
        {
        }

        protected override void PostProcess()
        {
            // Any failure while loading is swallowed and leaves _audioClip null.
            try
            {
                if (!_isStream)
                {
                    _audioClip = _downloader.GetAssetBundle().LoadAsset(_name) as AudioClip;
                    _downloader.Unload(false);
                }
            }
            catch (Exception)
            {

            }
        }

        public void PlaySound(bool loop)
        {
            if (this._audioClip == null)
            {
                return;
            }
            _audioClip.name = name;
        }

        public void StopSound()
        {
            if (this._audioClip == null)
            {
                return;
            }
            _audioClip.name = name;
        }

        public void Unload()
        {
            try
            {
                // Without a downloader nothing was loaded, so there is nothing to release.
                if (_downloader == null)
                {
                    return;
                }
                // Passing true lets DestroyImmediate remove the clip even though it is an asset;
                // errors here are swallowed as well.
                UnityEngine.Object.DestroyImmediate(_audioClip, true);
                _downloader.Unload(true);
            }
            catch (Exception)
            {

            }
        }
    }
}
