/*
 * Concrete downloaders built on AbstractDownloader and created by DownloadManager. Downloader
 * exposes the raw WWW response as audio, text, texture data or an Animation from its bundle, while
 * Downloader<T> reads typed assets from the AssetBundle loaded by TryFinishDownload.
 */
using System;
using UnityEngine;

namespace GameHall
{
    public class Downloader : AbstractDownloader
    {
        public Downloader(DownloadManager.Pipe pipe, string sName, string sUrl, int nVersion, ThreadPriority priority, Action<string> UserPostProcess)
            : base(pipe, sName, sUrl, nVersion, priority, UserPostProcess, false)
        {
        }

        /// <summary>
        /// Streamed OGG Vorbis clip created as 2D; audioClip below is the same without streaming.
        /// </summary>
        public AudioClip audioStream
        {
            get
            {
                return _downloader.GetAudioClip(false, true, AudioType.OGGVORBIS);
            }
        }

        public AudioClip audioClip
        {
            get
            {
                return _downloader.GetAudioClip(false, false, AudioType.OGGVORBIS);
            }
        }

        /// <summary>
        /// Reads from the WWW's own bundle, not from _assetBundle.
        /// </summary>
        public Animation GetAnimation(string name)
        {
             return _downloader.assetBundle.LoadAsset(name, typeof(Animation)) as Animation;
        }

        public string text
        {
            get
            {
                return _downloader.text;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            _downloader.LoadImageIntoTexture(texture);
        }

    }

    public class Downloader<T> : AbstractDownloader where T : UnityEngine.Object
    {
        public Downloader(DownloadManager.Pipe pipe, string sName, string sUrl, int nVersion, ThreadPriority priority, Action<string> UserPostProcess, bool disableCached = false):
            base(pipe, sName, sUrl, nVersion, priority, UserPostProcess, disableCached)
        {
        }

        /// <summary>
        /// Null until the bundle has loaded, and null when the main asset is not a T.
        /// </summary>
        public virtual T Get()
        {
            if (_assetBundle == null)
            {
                return null;
            }
            return _assetBundle.mainAsset as T;
        }


        /// <summary>
        /// Loads every T asset on each call. Example: with two assets, index 2 returns null.
        /// </summary>
        public virtual T Get(int nIndex) 
        {
            UnityEngine.Object[] objArray = _assetBundle.LoadAllAssets(typeof(T));
            if (objArray != null && nIndex < objArray.Length)
            {
                return objArray[nIndex] as T;
            }
            return null;
        }


        /// <summary>
        /// Null when no asset has that name or it is not a T.
        /// </summary>
        public virtual T Get(string name) 
        {
            return _assetBundle.LoadAsset(name) as T;
        }

        
        /// <summary>
        /// Builds a new array on every access.
        /// </summary>
        public UnityEngine.Object[] content
        {
            get
            {
                return _assetBundle.LoadAllAssets(typeof(T));
            }
        }

    }
}
