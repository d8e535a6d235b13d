// Loading (written anew from its callers, not the original): start-up loading and the asset tables.
// Loading reads the config tables, fills SvrConfig and the UI asset table, points Entry at the servers,
// then hands over to the login screen ("resourceloadcoplete", "login").
using System;
using System.Collections.Generic;

namespace GameHall
{
    public class AssetsManager
    {
        /// <summary>
        /// One row of the server table: "id,url" (ports are kept in url as text).
        /// </summary>
        public class SvrConfigData
        {
            public uint id;
            public string url;
        }

        /// <summary>
        /// A game's sound list is the table at the game's id block plus this offset: the block of a
        /// game is its room config id (game_csv) rounded down to a million.
        /// </summary>
        public const uint GAME_SOUND_TABLE = 1;

        private static AssetsManager _instance;
        private readonly Dictionary<uint, SvrConfigData> _svrConfig = new Dictionary<uint, SvrConfigData>();
        private readonly Dictionary<uint, UIAsset> _uiAssets = new Dictionary<uint, UIAsset>();
        private List<UpdateAsset> _updateList = new List<UpdateAsset>();
        private Action _updateFinish;
        private Action _updateProgress;

        public int curUpdateIndex;
        public int totalUpdateCount;

        public static AssetsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AssetsManager();
                }
                return _instance;
            }
        }

        public Dictionary<uint, SvrConfigData> SvrConfig
        {
            get { return _svrConfig; }
        }

        public float curUpdateProgress
        {
            get { return totalUpdateCount == 0 ? 1f : (float)curUpdateIndex / totalUpdateCount; }
        }

        public UIAsset GetUIAsset(UILib id)
        {
            UIAsset asset;
            return _uiAssets.TryGetValue((uint)id, out asset) ? asset : null;
        }

        public void Loading()
        {
            GameFacade.Instance.SendNotification(LoadingMediator.SHOW);
            ConfigManager.instance.Load(SetLoadingProgress, LoadComplete);
        }

        private void SetLoadingProgress(float value)
        {
            LoadingMediator loading = GameFacade.Instance.RetrieveMediator(LoadingMediator.NAME) as LoadingMediator;
            if (loading != null && loading.ViewComponent != null)
            {
                loading.ViewComponent.SetProgressValue(value * 0.9f);
            }
        }

        private void LoadComplete()
        {
            ReadTables();
            Entry.instance.ConfigInit();
            AudioClipManager.Instance.Init();
            StartLoadingAudioClip();
            GameFacade.Instance.SendNotification("resourceloadcoplete");
            GameFacade.Instance.SendNotification("login");
        }

        private void ReadTables()
        {
            _svrConfig.Clear();
            foreach (string line in ConfigManager.instance.Parse(ConfigManager.ConfigLib.svr_config))
            {
                string[] f = line.Split(new char[] { ',' }, 2);
                SvrConfigData data = new SvrConfigData();
                data.id = Convert.ToUInt32(f[0].Trim());
                data.url = f.Length > 1 ? f[1].Trim() : string.Empty;
                _svrConfig[data.id] = data;
            }

            _uiAssets.Clear();
            foreach (string line in ConfigManager.instance.Parse(ConfigManager.ConfigLib.ui_lib))
            {
                string[] f = line.Split(',');
                uint id = Convert.ToUInt32(f[0].Trim());
                _uiAssets[id] = new UIAsset(id, f[1].Trim(), Entry.getpath + f[2].Trim(), Convert.ToInt32(f[3].Trim()));
            }

            TextManager.Instance.Load(ConfigManager.instance.Parse(ConfigManager.ConfigLib.text_lib));
        }

        public void StartLoadingAudioClip()
        {
            AudioClipManager.Instance.StartLoading(null);
        }

        /// <summary>
        /// Lists what the current game needs fetched: tables whose version is not cached, the
        /// models, animations and the game's sounds. The callback gets whether anything is
        /// missing and the size of it.
        /// </summary>
        public void CheckUpdateList(Action<bool, int> callBack)
        {
            _updateList = new List<UpdateAsset>();
            foreach (ConfigManager.TableInfo table in ConfigManager.instance.Tables)
            {
                if (CachingMng.nUpdateVersion(Entry.getpath + table.path, table.version))
                {
                    _updateList.Add(new UpdateAsset(EnumType.UPDATETYPE.CONFIG, table.path, table.version, table.id.ToString()));
                }
            }
            _updateList.AddRange(ModelManager.Instance.Init());
            _updateList.AddRange(AnimationManager.Instance.Init());
            uint block = CurGameBlock();
            if (block != 0)
            {
                _updateList.AddRange(AudioClipManager.Instance.InitCur(block + GAME_SOUND_TABLE));
            }
            int size = 0;
            foreach (UpdateAsset asset in _updateList)
            {
                size += asset._size;
            }
            if (callBack != null)
            {
                callBack(_updateList.Count > 0, size);
            }
        }

        private uint CurGameBlock()
        {
            GameItemData data;
            string type = PeldaVio.Comm.GlobalVar.GetGameIdType(PeldaVio.Comm.GlobalVar.GAME_ID).ToString();
            uint csv;
            if (RoomProxy.gameroomList.TryGetValue(type, out data) && uint.TryParse(data.game_csv, out csv))
            {
                return csv / 1000000 * 1000000;
            }
            return 0;
        }

        public void StartUpdate(Action finish)
        {
            StartUpdate(finish, null);
        }

        /// <summary>
        /// Fetches the listed assets one after another, then reads the tables again.
        /// </summary>
        public void StartUpdate(Action finish, Action progress)
        {
            _updateFinish = finish;
            _updateProgress = progress;
            curUpdateIndex = 0;
            totalUpdateCount = _updateList.Count;
            NextUpdate(null);
        }

        private void NextUpdate(string name)
        {
            if (name != null)
            {
                curUpdateIndex++;
                if (_updateProgress != null)
                {
                    _updateProgress();
                }
            }
            if (curUpdateIndex < totalUpdateCount)
            {
                _updateList[curUpdateIndex].StartDownload(NextUpdate);
                return;
            }
            _updateList.Clear();
            ConfigManager.instance.Load(null, delegate
            {
                ReadTables();
                if (_updateFinish != null)
                {
                    _updateFinish();
                }
            });
        }
    }
}
