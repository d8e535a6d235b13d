/*
 * Keeps a registry of model resources built from comma-separated config entries, reports which
 * ones need updating, and loads them into memory. Init must run first: it clears all state, fills
 * the registry and returns the update list. LoadModel then downloads the queued resources one at a
 * time, each completion starting the next through LoadModelFinish, while _curDownloader tracks the
 * active download so Float can report its progress. GetModelByID and GetModelByType gather
 * matching resources and hand them to the LoadModels coroutine, which calls back once every object
 * is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace GameHall
{
    public class ModelManager
    {
        private static ModelManager _instance;
        /// <summary>
        /// Filled only by Init, keyed by the first comma field of each entry, and cleared at the
        /// start of each Init.
        /// </summary>
        private Dictionary<int, ModelResource> _models;
        /// <summary>
        /// Set by the LoadModel chain and by LoadModels; cleared only when the chain's all-finish
        /// action runs.
        /// </summary>
        private IDownloader _curDownloader;
        private System.Action _modelLoadFinish;
        private System.Action _modelLoadAllFinish;
        /// <summary>
        /// The queue for the current LoadModel pass and the position of the resource now
        /// downloading; LoadModelFinish advances the position.
        /// </summary>
        private List<ModelResource> _modelLoadList;
        private int _modelLoadIndex;
        /// <summary>
        /// Exposed through Mahjongs; Init clears whichever dictionary this holds at that moment,
        /// including one a caller assigned.
        /// </summary>
        private Dictionary<string, GameObject> _curModels;
        public ModelManager()
        {
            _models = new Dictionary<int, ModelResource>();
            _modelLoadList = new List<ModelResource>();
            _curModels = new Dictionary<string, GameObject>();
        }

        public static ModelManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ModelManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 初始化麻将牌
        /// </summary>
        /// <returns>需要更新的资源</returns>
        public List<UpdateAsset> Init()
        {
            _models.Clear();
            _modelLoadList.Clear();
            _curModels.Clear();
            List<UpdateAsset> list = new List<UpdateAsset>();
            List<string> ls = ConfigManager.instance.ParseCur(101000006);
            foreach (var v in ls)
            {
                // Each entry needs at least seven comma fields, and fields 0, 3, 5 and 6 must be
                // integers; otherwise an exception stops Init partway, with earlier entries
                // already registered.
                string[] d = v.Split(',');
                int t = System.Convert.ToInt32(d[0]);
                int i = System.Convert.ToInt32(d[3]);
                string p = d[1];
                int z = System.Convert.ToInt32(d[5].Trim());
                int level = System.Convert.ToInt32(d[6].Trim());
                // The static flag is set only when field 4 is exactly "1".
                bool isStatic = d[4].Equals("1");
                string url = d[2];
                ModelResource mr = new ModelResource(t, p, url, i, isStatic, z);
                // Dictionary.Add throws on a repeated first field, so a duplicate key aborts Init.
                _models.Add(t, mr);
                // An entry goes on the update list only when CachingMng.nUpdateVersion returns
                // true for its url under Entry.getpath and its version; field 6 is passed on as
                // the level.
                if (CachingMng.nUpdateVersion(Entry.getpath + url, i))
                {
                    list.Add(new UpdateAsset(0, url, i, p, level));
                }
            }
            return list;
        }

        public void LoadModel(System.Action finish, System.Action allFinish)
        {
            _modelLoadFinish = finish;
            _modelLoadAllFinish = allFinish;
            _modelLoadList.Clear();
            // Uncached resources get FinishCallBack. Static ones are queued even when cached, but
            // a cached static resource does not fire the per-model action, and a cached non-static
            // one is skipped entirely.
            foreach (var v in _models.Values)
            {
                if (!v.IsCached)
                {
                    v.callback += FinishCallBack;
                }
                if (!v.IsCached || v.IsStatic)
                {
                    _modelLoadList.Add(v);
                }
            }

            // Only the first download starts here; each completion reaches LoadModelFinish, which
            // starts the next one.
            _modelLoadIndex = 0;
            if (_modelLoadList.Count > 0)
            {
                _modelLoadList[_modelLoadIndex].StartDownload(LoadModelFinish, false);
                if (_modelLoadIndex < _modelLoadList.Count)
                {
                    _curDownloader = _modelLoadList[_modelLoadIndex].DownLoader;
                }
            }
            else
            {
                // With nothing queued, the all-finish action runs at once, inside this call.
                if (_modelLoadAllFinish != null)
                {
                    _modelLoadAllFinish();
                    _curDownloader = null;
                }
            }
        }

        /// <summary>
        /// Ignores the loaded object and just forwards to the per-model action given to LoadModel.
        /// </summary>
        private void FinishCallBack(GameObject go)
        {
            if (_modelLoadFinish != null)
            {
                _modelLoadFinish();
            }
        }

        private void LoadModelFinish(string name)
        {
            // Trace with three queued resources: completions move the index to 1, 2 and then 3; at
            // 3 the all-finish action runs and no new download starts.
            _modelLoadIndex++;
            if (_modelLoadIndex >= _modelLoadList.Count)
            {
                if (_modelLoadAllFinish != null)
                {
                    _modelLoadAllFinish();
                    _curDownloader = null;
                }
                return;
            }
            _modelLoadList[_modelLoadIndex].StartDownload(LoadModelFinish, false);
            if (_modelLoadIndex < _modelLoadList.Count)
            {
                _curDownloader = _modelLoadList[_modelLoadIndex].DownLoader;
            }
        }

        public float Float
        {
            get
            {
                // Reports 0 when no download is active.
                if (_curDownloader == null)
                {
                    return 0;
                }
                else
                {
                    return _curDownloader.ProgressFloat();
                }
            }
        }

        /// <summary>
        /// Collects every resource with the ID, not just the first. Results arrive later through a
        /// coroutine on Main.instance; if nothing matches, the callback still runs, with an empty
        /// list.
        /// </summary>
        public void GetModelByID(int id, System.Action<List<GameObject>> callBack)
        {
            List<ModelResource> ls = new List<ModelResource>();
            foreach (var v in _models.Values)
            {
                if (v.ID == id)
                {
                    ls.Add(v);
                }
            }

            Main.instance.StartCoroutine(LoadModels(ls, callBack));
        }

        public void GetModelByType(ModelType type, System.Action<List<GameObject>> callBack)
        {
            List<ModelResource> ls = new List<ModelResource>();
            foreach (var v in _models.Values)
            {
                if (v.Type == type)
                {
                    ls.Add(v);
                }
            }

            Main.instance.StartCoroutine(LoadModels(ls, callBack));
        }

        IEnumerator LoadModels(List<ModelResource> listRes, System.Action<List<GameObject>> callBack)
        {
            List<GameObject> list = new List<GameObject>();
            // Resources load in list order, one after another, and each result is placed at the
            // same position as its resource; a resource that already holds an Object is used
            // without downloading.
            foreach (var mr in listRes)
            {
                if (mr.Object != null)
                {
                    list.Add(mr.Object);
                }
                else
                {
                    bool loaded = false;
                    // Polls every 0.1 s until the download callback fires or Object appears; if
                    // the callback fires while Object is still null, null is added.
                    mr.StartDownload(n => loaded = true, true);
                    // Repoints _curDownloader, so Float also follows loads made through these
                    // lookups.
                    _curDownloader = mr.DownLoader;
                    while (!loaded && mr.Object == null)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    list.Add(mr.Object);
                }
            }
            if (callBack != null)
            {
                callBack(list);
            }
        }

        public Dictionary<int, ModelResource> Models
        {
            get
            {
                // Returns the registry itself, so changes made by callers affect later lookups and
                // loading.
                return _models;
            }
        }

        public Dictionary<string, GameObject> Mahjongs
        {
            get
            {
                return _curModels;
            }
            set
            {
                _curModels = value;
            }
        }
        /// <summary>
        /// 卸载模型
        /// </summary>
        public void UnLoadModels()
        {
            // Calls Unload(true) on each resource but keeps every entry in the registry.
            foreach (var m in _models.Values)
            {
                m.Unload(true);
            }
        }
    }
}
