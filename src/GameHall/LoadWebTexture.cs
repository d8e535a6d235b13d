// Picture loading (written anew from its callers, not the original): fetches a picture by URL into the
// UITexture of an object, keeping a copy in the download cache by version. The callback gets 1 on
// success and 0 on failure.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class LoadWebTexture
    {
        private static LoadWebTexture _instance;
        private readonly List<Texture2D> _textures = new List<Texture2D>();
        private WWW _current;

        public static LoadWebTexture Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LoadWebTexture();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Percent done of the picture being fetched.
        /// </summary>
        public int Progress
        {
            get { return _current == null ? 100 : (int)(_current.progress * 100); }
        }

        public void LoadTexture2D(GameObject go, string url, int version)
        {
            LoadTexture2D(go, url, version, null);
        }

        public void LoadTexture2D(GameObject go, string url, int version, Action<int> callback)
        {
            Main.instance.StartCoroutine(Load(go, url, version, callback));
        }

        private IEnumerator Load(GameObject go, string url, int version, Action<int> callback)
        {
            WWW www = CachingMng.LoadFromCacheOrDownload(url, version);
            _current = www;
            yield return www;
            if (_current == www)
            {
                _current = null;
            }
            int state = 0;
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = new Texture2D(2, 2);
                www.LoadImageIntoTexture(tex);
                _textures.Add(tex);
                CachingMng.CacheFile(url, www.bytes, version);
                if (go != null)
                {
                    UITexture ui = go.GetComponent<UITexture>();
                    if (ui != null)
                    {
                        ui.mainTexture = tex;
                    }
                }
                state = 1;
            }
            else
            {
                Debug.LogWarning("picture not loaded: " + url + " " + www.error);
            }
            www.Dispose();
            if (callback != null)
            {
                callback(state);
            }
        }

        /// <summary>
        /// Destroys every picture loaded so far.
        /// </summary>
        public void Unload()
        {
            foreach (Texture2D tex in _textures)
            {
                if (tex != null)
                {
                    UnityEngine.Object.Destroy(tex);
                }
            }
            _textures.Clear();
        }
    }
}
