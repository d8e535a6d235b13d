// Loading (written anew from its callers, not the original): turns downloaded bytes into an AssetBundle.
// The bytes go to the engine as they are: nothing is decrypted.
using System;
using UnityEngine;

namespace GameHall
{
    public class AssetBundleService : IDisposable
    {
        private AssetBundle _source;

        public AssetBundleCreateRequest LoadFromBytes(byte[] bytes)
        {
            return AssetBundle.LoadFromMemoryAsync(bytes);
        }

        /// <summary>
        /// The downloaded bundle carries the real one as a bytes asset, which is loaded as it is.
        /// </summary>
        public AssetBundleCreateRequest LoadFromBundle(AssetBundle bundle)
        {
            _source = bundle;
            UnityEngine.Object[] assets = bundle.LoadAllAssets(typeof(TextAsset));
            TextAsset data = assets.Length > 0 ? assets[0] as TextAsset : null;
            return AssetBundle.LoadFromMemoryAsync(data != null ? data.bytes : new byte[0]);
        }

        public void Dispose()
        {
            if (_source != null)
            {
                _source.Unload(false);
                _source = null;
            }
        }
    }
}
