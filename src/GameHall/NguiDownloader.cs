// Loading (written anew from its callers, not the original): downloader of an NGUI view bundle.
using System;
using UnityEngine;

namespace GameHall
{
    public class NguiDownloader : AbstractDownloader
    {
        public NguiDownloader(DownloadManager.Pipe pipe, string sName, string sUrl, int nVersion, ThreadPriority priority, Action<string> UserPostProcess)
            : base(pipe, sName, sUrl, nVersion, priority, UserPostProcess)
        {
        }

        /// <summary>
        /// A new instance of the view held by the bundle, or null before the bundle has loaded.
        /// </summary>
        public GameObject Get()
        {
            if (_assetBundle == null)
            {
                return null;
            }
            return UnityEngine.Object.Instantiate(_assetBundle.LoadAsset(_sName, typeof(GameObject))) as GameObject;
        }
    }
}
