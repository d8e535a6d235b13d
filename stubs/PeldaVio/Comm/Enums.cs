// Replacement of the maker's communication library (not the original): the enums that the hall uses,
// with only the members that src/ names.
using System;
using System.Collections.Generic;

namespace PeldaVio.Comm
{
    /// <summary>
    /// Support-server request codes. SupportConnect keeps one callback per code in an array of 100,
    /// so every value stays below 100. The client side treats 29..39 as mall requests and 48 as
    /// silent on time-out.
    /// </summary>
    public enum DataCommand
    {
        AskVerificationCode = 1,
        B38_Convert_Preview,
        B57_GetPrizeHistory,
        Binding,
        CD_CLIENT_TO_YY_TIPS_REQUEST,
        CHANGE_CHALLENGE,
        CHANGE_READ_STATUS,
        CMD_FETCH_LOG_INFO,
        COMMAND_RESET_SAFEPAW,
        COMMAND_UBANK_GET_MONEY,
        COMMAND_UBANK_GET_PXIE,
        COMMAND_UBANK_MAIN,
        COMMAND_UBANK_SAVEMONEY,
        COMMAND_UBANK_SAVE_PXIE,
        COMMAND_UBANK_TOP,
        COMMAND_USET_SETBANKPSW,
        COMMUNITY_LICENSE_AGREE,
        CheckIDNo,
        GET_BACKPACK_PROPS,
        GET_GAIL_MONEY,
        GET_HALL_MESSAGE_BODY,
        GET_NOVICE_PACKS,
        GET_SERVER_ATTACK,
        GET_TASK_AWARDS,
        GET_USER_MATCHTICKETS,
        GET_USER_TASKS,
        GoodsList,
        Mall_Request_Address_Delete = 29,
        Mall_Request_Address_Get,
        Mall_Request_Address_Modify,
        Mall_Request_Exchange,
        Mall_Request_Exchange_check,
        Mall_Request_Exm_Main,
        Mall_Request_Exm_PxToDou,
        Mall_Request_Express_info,
        Mall_Request_GetItemDetail,
        Mall_Request_GoodsListt,
        Mall_Request_Order_list,
        Mall_Request_QRCODE = 40,
        Mall_Request_ResendVerification,
        Mall_Request_Scan_Exchange,
        Mall_Request_Shopping,
        MALL_SHARE_AWARD,
        LOGIN_AUTHENTICATION,
        ModifyPwd,
        NOTICE_WRITE_VOTE,
        DataCmd_ClientQuery_SilenceInfo = 48,
        NewNick,
        OfflineMessageList,
        PhoneNumCheck,
        READ_MATCH_DESC,
        RandomNick,
        RealInfo,
        RechargeMain,
        SHARE_STATE_REQUEST,
        SetAddress,
        SetHeadImage,
        SetMobile,
        TCP_CID_FLW_FB_MSG,
        TCP_CID_FLW_FB_SAVE,
        UnlockUserName,
        UserRecharge_Child_Physical_Action,
        findPawByphone,
    }

    /// <summary>
    /// Kinds of server message boxes (On_MessageBox's first argument).
    /// </summary>
    public enum MessageBoxType
    {
        Normal = 0,
        connectfail = 1,
        loginhall_fail = 2,
        loginroom_fail = 3,
        kickout = 4,
        kick_simpleroom = 5,
        SystemErr = 6,
        nomoney = 7,
        HALL_ROOM_LOGOUT = 8,
        ROOM_DUPLICATE_LOGIN = 9,
        newVersionUpdateDlg = 10,
        newVersionPromptDlg = 11,
        OPENURL = 12,
        ClientVersion,
        ActiveTime,
        AfterTask,
        CardMachinesTogetherLimit,
        ChangeMatchCandyExchange,
        ChangeName,
        Commission_State,
        DurationRebate,
        ExchangeState,
        HeadImgChangeTime,
        InterFaceOpen,
        License,
        MachinesTogetherLimit,
        Member_Activity,
        Member_Activity_Czhuan,
        MyTableHaveMachine,
        NameAuthentication,
        NeedRechange,
        NobenEnoughBinding,
        RoomSwitch,
        ShowLuckyCard,
        SignInActiveEnd,
        Special_Item,
        ToModifyCardId,
        ToModifyUserName,
        UserRecallActiveEnd,
        Vote_Invite,
    }

    /// <summary>
    /// Game kinds. Names that the hall uses for the same game share a value: the game-kind name
    /// (GameId_Type_*), the room-list name and the rule names. Game id strings (GlobalVar) map to
    /// these values: hhmj (mahjong), ermj (two-people mahjong), zjh, ddz, sh, jzd, and one id per
    /// other name, the name in lower case.
    /// </summary>
    public enum GameId_Type
    {
        None = 0,
        GameId_Type_Mahjong = 1, mahjong = 1, majiang = 1, MaJiang = 1, MAJIANG = 1, HHMJ = 1, HHMj = 1, DP8_ClientGame = 1,
        GameId_Type_TwoPeople = 2, ERFEN = 2,
        GameId_Type_JinHua = 3, zjh = 3, ZJH_ClientGame = 3, ZhaJinHua_ShangRaoErJi = 3,
        GameId_Type_Ddz = 4, DDZ_ClientGame = 4, HZ_DDZ = 4,
        GameId_Type_Showhand = 5, sh = 5, SH_ClientGame = 5,
        GameId_Type_Jzd = 6, jzd = 6, JZD_ClientGame = 6, HZ_JZD = 6,
        xzdd = 7,
        pdk = 8,
        FZ_ClientGame = 9,
        HONGZHONG = 10,
        NANHUI = 11,
        JIUJIU = 12,
        QIPAI = 13,
        DI_ZHU = 14,
        LAN_DI_ZHU = 15,
        BU_JU = 16,
        LAN_BU_JU = 17,
        CGMJ_PY = 18,
        CGMJ_CS = 19,
        PHZ = 20,
        SJSD = 21,
    }

    /// <summary>
    /// Championship states in the order a match goes through them (callers compare with &lt; and &gt;).
    /// </summary>
    public enum ChampMatch_State
    {
        Apply = 0,
        STATE_16_WAIT = 1,
        Running = 2,
        State_Battle1 = 3, ROUND1 = 3,
        State_Battle2 = 4, ROUND2 = 4,
        State_Battle3 = 5, ROUND3 = 5,
        State_BattleFinal = 6, FINAL = 6, Final = 6,
        CountRanking = 7,
        AwardRanking = 8,
        End = 9,
    }

    public enum ChampMatchState
    {
        MATCH_OVER = (int)ChampMatch_State.AwardRanking,
    }

    /// <summary>
    /// A user's state inside a championship, in the order it goes through them.
    /// </summary>
    public enum UserChMatch_State
    {
        SignUp = 0,
        Inviting,
        Waitfor,
        WaitGameStart,
        Matching,
        LoseTimeMaching,
        BetweenStage,
        Stage_Wait,
        Isrest,
        BuyInTime,
        Running,
        Ingame,
        EndGame,
        Stage_Out,
        Out,
        UpPage,
        WaitResult,
        Gameover,
        WaitSupp,
    }

    public static class ChampMatchUserMState
    {
        public const UserChMatch_State MATCHU_END = UserChMatch_State.EndGame;
    }

    /// <summary>
    /// Queue state of the client in a room (GameClient.GetCurPaiduiState).
    /// </summary>
    public enum PaiDuiState
    {
        NoPai = 0,
        Wait = 1,
        Ready = 2,
    }

    /// <summary>
    /// Room levels by room type; room type 4 is the championship room.
    /// </summary>
    public enum GameRoomLevelType
    {
        CHAMPION_ROOM = 4,
    }

    /// <summary>
    /// Server addresses by their svr_config id; the WeChat QR-code link sits among the share links
    /// (100100014..18).
    /// </summary>
    public enum SvrKind
    {
        WxQrcode = 100100017,
    }

    /// <summary>
    /// Game ids and their kinds.
    /// </summary>
    public static class GlobalVar
    {
        public static string GAME_ID = string.Empty;

        static readonly Dictionary<string, GameId_Type> ids = new Dictionary<string, GameId_Type>
        {
            { "hhmj", GameId_Type.GameId_Type_Mahjong },
            { "ermj", GameId_Type.GameId_Type_TwoPeople },
            { "zjh", GameId_Type.GameId_Type_JinHua },
            { "ddz", GameId_Type.GameId_Type_Ddz },
            { "sh", GameId_Type.GameId_Type_Showhand },
            { "jzd", GameId_Type.GameId_Type_Jzd },
        };

        /// <summary>
        /// Kind of a game id; a GameId_Type name is accepted too. Unknown ids give None.
        /// </summary>
        public static GameId_Type GetGameIdType(string gameid)
        {
            GameId_Type t;
            if (gameid == null)
                return GameId_Type.None;
            if (ids.TryGetValue(gameid, out t))
                return t;
            if (Enum.IsDefined(typeof(GameId_Type), gameid))
                return (GameId_Type)Enum.Parse(typeof(GameId_Type), gameid);
            foreach (string name in Enum.GetNames(typeof(GameId_Type)))
            {
                if (name.ToLowerInvariant() == gameid)
                    return (GameId_Type)Enum.Parse(typeof(GameId_Type), name);
            }
            return GameId_Type.None;
        }

        public static string GetGameID(GameId_Type type)
        {
            foreach (KeyValuePair<string, GameId_Type> kv in ids)
            {
                if (kv.Value == type)
                    return kv.Key;
            }
            return type.ToString().ToLowerInvariant();
        }
    }
}
