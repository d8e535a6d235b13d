/*
 * Provides the single shared Entry object that sets up device, platform and server settings at
 * startup. Init must run first: it stores the device ID, platform code, screen-shape category,
 * local asset path and default server paths, and it applies the saved frame rate. ConfigInit then
 * copies server entries from AssetsManager.Instance.SvrConfig into GameSdkConfig, replaces the
 * icon path and calls GameSdkConfig.Init. The static getters return whatever the latest of these
 * calls stored, so most of them give null before Init.
 */
using UnityEngine;
using PeldaVio.GameHall;

namespace GameHall
{
    public class Entry : IEntry
    {
        private static string _filePath;
        private static string _fileServer;
        private static string _configServer;
        private static string _editorServer;
        private static string _iconPath;
        private static MobileType _mobileType;
        private static int _systemType;
        /// <summary>
        /// VERSION joins the name and ID as "Windows.1.6.1". VersionCode is appended to the update
        /// and config server paths, giving a path ending in "Windows_7".
        /// </summary>
        private string VersionName = "Windows";
        private string VersionId = "1.6.1";
        private string VersionCode = "7";
        private Entry()
        {

        }
        /// <summary>
        /// Created when the type is first used; the private constructor keeps this the only
        /// instance, reached through instance.
        /// </summary>
        private static readonly Entry _singleton = new Entry();
        private static string _systemID = string.Empty;

		public string getCzgameid
		{
            get
            {
                return "hhmj";
            }
		}  
		public static string getpath {   
			get {   
				return _filePath;   
			}   
		}
		public static string getCachePath {   
			get {   
                // The returned path is built from Application.dataPath.
                string str = Application.persistentDataPath + "/Cache";
                str = Application.dataPath + "/Cache";
                return str;
			}   
		}
        public static string getIconPath
        {
            get
            {
                return _iconPath;
            }
        }
		public static string getFileServer {
			get {   
				return _fileServer;   
			}  
		}
		public static string getConfigServer {
			get {   
				return _configServer;   
			}
		}
		public static string getEditorServer {
			get {   
				return _editorServer;   
			}
		}
      
        public static Entry instance
        {
            get
            {
                return _singleton;
            }
        }

        public void Init()
        {
            GetMobileType();
            GetDeviceID();
            _systemType = GetSystemType();
            _filePath = "file://" + Application.dataPath + "/streamingassets/WindowsEncryption";

            _iconPath = "http://pic.gameserver.example/img_res";
            _fileServer = "http://update.gameserver.example:31780/Windows_" + VersionCode;
            _configServer = "http://config.gameserver.example:31780/Windows_" + VersionCode;
            _editorServer = "http://192.168.7.23/Windows";

            // Falls back to 60 frames per second when nothing has been saved under
            // TARGET_FRAME_RATE.
            Application.targetFrameRate = PlayerPrefs.GetInt(Constant.TARGET_FRAME_RATE, 60);
        }

        /// <summary>
        /// Call after Init, once SvrConfig is loaded. It overwrites the _iconPath set by Init, so
        /// AwardResouceUrl changes afterwards.
        /// </summary>
        public void ConfigInit()
        {
            GameSdkConfig.LoginSvr_Ip = AssetsManager.Instance.SvrConfig[100100001].url;
            GameSdkConfig.BaseHome_Url = AssetsManager.Instance.SvrConfig[100100002].url;
            // int.TryParse writes 0 into the port field when the text is not a number, so a bad
            // entry yields port 0 rather than an exception.
            int.TryParse(AssetsManager.Instance.SvrConfig[100100003].url, out GameSdkConfig.LoginSvr_Port);

            GameSdkConfig.SupportSvr_Ip = AssetsManager.Instance.SvrConfig[100100004].url;
            int.TryParse(AssetsManager.Instance.SvrConfig[100100005].url, out GameSdkConfig.SupportSvr_Port);
            int.TryParse(AssetsManager.Instance.SvrConfig[100100006].url, out GameSdkConfig.SupportSvr_PortCount);

            _iconPath = AssetsManager.Instance.SvrConfig[100100007].url;
            GameSdkConfig.Init();
        }

        // 获得机型类型
        private void GetMobileType()
        {
            // Width divided by height picks the category. 1024x768 gives 1.33, which is under
            // 1.43, so iPad. 1920x1080 gives 1.78, within 0.1 of 1.77, so iPhone5_android. 960x640
            // gives 1.5, so iPhone4. A ratio such as 1.65 matches none of these and leaves
            // _mobileType unchanged.
            float screenRatio = (float)Screen.width / (float)Screen.height;
            if (screenRatio < 1.43f)
            {
                _mobileType = MobileType.iPad;
            }
            else if (Mathf.Abs(screenRatio - 1.77f) < 0.1f)
            {
                _mobileType = MobileType.iPhone5_android;
            }
            else if (Mathf.Abs(screenRatio - 1.5f) < 0.1f)
            {
                _mobileType = MobileType.iPhone4;
            }
        }
        public string VERSION
        {
            get
            {
                return VersionName + "." + VersionId;
            }

        }

        public string VERSION_NAME
        {
            get 
            {
                return VersionName;
            }
        }

        public string VERSION_ID
        {
            get
            {
               return VersionId;
            }
            set
            {
                VersionId = value;
            }
        }
        // 系统类型
        public static int SystemType
        {
            get
            {
                return _systemType;
            }
        }
        // 机型类型
        public static MobileType MobileType
        {
            get
            {
                return _mobileType;
            }
        }
        // 设备ID
        public static string DeviceID
        {
            get
            {
                return _systemID;
            }
        }
        // 获得设备ID
        private void GetDeviceID()
        {
            // Read only in Init; DeviceID returns string.Empty until then.
            _systemID = SystemInfo.deviceUniqueIdentifier;
        }
        // 获得系统类型
        private int GetSystemType()
        {
            // Android maps to 1, iPhone to 2, WP8 to 3, XBOX360 to 4 and PS3 to 5. Every other
            // platform, including desktop players, returns 0.
            if (Application.platform == RuntimePlatform.Android)
            {
                return 1;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return 2;
            }
            if (Application.platform == RuntimePlatform.WP8Player)
            {
                return 3;
            }
            if (Application.platform == RuntimePlatform.XBOX360)
            {
                return 4;
            }
            if (Application.platform == RuntimePlatform.PS3)
            {
                return 5;
            }
            return 0;
        }

        #region 奖品图片地址

        public string AwardResouceUrl
        {
            get
            {
                // Built from _iconPath, so it only reflects the configured path after ConfigInit
                // has run.
                return _iconPath + "/hall_img/award/";
            }
        }
        #endregion
    }
}
