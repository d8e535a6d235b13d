/*
 * Holds game-wide constants for the hall: preference keys, screen and layout sizes, font sizes,
 * length limits, UI depth values, mahjong display names, and payment channel and transaction
 * codes. Nothing here computes anything. Other code reads these values directly. Static fields
 * that are neither const nor readonly can be reassigned at run time.
 */
using UnityEngine;

namespace GameHall
{
    public static class Constant
    {
        public static readonly Color ClearColor = new Color(0, 0, 0);
        /// <summary>
        /// Each key's position is its index in this array, so reordering the five entries changes
        /// which key a given index selects.
        /// </summary>
        public static string[] PrefsCfg_Key = { 
                                                "MELVOVEX_MJ_UNAME",
                                                "MELVOVEX_MJ_UPSW",
                                                "MELVOVEX_MJ_RMPSW",
                                                "MELVOVEX_MJ_GID",
                                                "MELVOVEX_MJ_CLKPAI"
                                              };
        public const int NOTES_PER_LINE = 64;
        public const int MAX_CHAT_INPUT_BYTE_LENGTH = 60;
        public const float STANDARD_WIDTH = 1024.0f;
        public const float STANDARD_HEIGHT = 768.0f;
        /// <summary>
        /// 1280 by 720 is a 16:9 size, which is wider than the 1024 by 768 standard size above.
        /// </summary>
        public const float FULL_SCREEN_WIDTH = 1280f;
        public const float FULL_SCREEN_HEIGHT = 720f;
        public const float LINE_HEIGHT = 16f;
        public const int FONT_BIG = 17;
        public const int FONT_SMALL = 14;
        public const int MAX_ROOM_NAME_LENGTH = 66;
        public const int MAX_NAME_LENGTH = 66;
        public const int MAX_IP_LENGTH = 32;
        // 资源版本
        public const uint RESOURCE_VERSION = 0;

        /// <summary>
        /// NAME_DEP is positive, while the menu depths fall from -10 to -900, so each deeper menu
        /// level gets a lower value than the one before it.
        /// </summary>
        public const int NAME_DEP = 200;
        public const int FIRSTMENU_DEP = -10;
        public const int SECONDMENU_DEP = -200;
        public const int THIRDMENU_DEP = -700;
        public const int TOPMENU_DEP = -900;
        /// <summary>
        /// Equals STANDARD_WIDTH / STANDARD_HEIGHT, that is 1024 / 768 = 1.333.
        /// </summary>
        public const float SCREEN_STANDARD = 4.0f/3.0f;
        public const float SCREEN_RATIO = 0.26666665f;       /* iphone5屏幕和标准屏幕的比值 */
        public const float SCREEN_OFFSET = 768.0f;              /* Unity的UI坐标原点为屏幕中心，UI坐标点的屏幕位置偏移量 */
        public const bool AUTO = false;
        /// <summary>
        /// QUALITY_KEY and TARGET_FRAME_RATE are preference key names; Entry.Init reads
        /// TARGET_FRAME_RATE with a default of 60.
        /// </summary>
        public const string QUALITY_KEY = "quality";
        public const string TARGET_FRAME_RATE = "targetframerate";
        public const int MEMORY_LIMIT = 600;
        public static string[] MJGAME_NAME = { "四人麻将", "二人麻将" };
        public static string[] MJROOM_NAME = { "新手", "初级", "中级", "高级", "VIP", "比赛场" };
        public static string[] MJPOSITON = { "南", "东", "北", "西" };
        // 牌所占图片宽高
        public static int MAXCOUNT = 14;
        public static int HORIZONTAL = 9;
        public static int VERTICAL = 6;
        public static int EVERY_DOWN = 3;
        public static float THREE_DISTANCE = 2.5f;
        public static float TWO_DISTANCE = 1.8f;
        public static int SHARE_LIMIT = 40;
        #region 支付相关
        public static bool isBreakPoint = false;
        public static int baseThumbSize = 300;
        public static int baseSize = 1024;
        public static string UP_Assets = "Assets Manager Update";

        /// <summary>
        /// Channel codes are not consecutive: 3, 6 and 9 are unassigned, and CZ_UPMPPAY (7) is
        /// declared after CZ_TELECOM (8), so compare these by name, not by declaration order.
        /// </summary>
        public const int CZ_YIBAO = 0;
        public const int CZ_ALIPAY = 1;
        public const int CZ_WXPAY = 2;
        public const int CZ_MMSDK = 4;
        public const int CZ_UNIPAY = 5;
        public const int CZ_TELECOM = 8;
        public const int CZ_UPMPPAY = 7;
        public const int CZ_MELVOVEX = 10;
        public const int CZ_TIANXING = 11;
        //交易类型编号
        public const int CZ_TYPEGETORDER = 2;	//充值
        public const int CZ_TYPEGETQRCODEPAYORDER = 8;//二维码支付
        public const int CZ_TYPECZ = 0;		//支付 
        public const int CZ_TYPE_FAIL_CANCER = 4;		//取消
        #endregion
    }
}
