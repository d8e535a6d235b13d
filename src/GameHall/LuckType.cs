/*
 * Declares small enums for model kinds, lucky-effect steps, login types and tip directions.
 */
namespace GameHall
{ 
    public enum ModelType
    {
        Hands,
        Left,
        Right,
        Mahjong,
        Other
    }
    public  enum LuckyType
    {
        Open,
        Update,
        ToPlayEffect,
        Destory,
        Hide,
        AnmitionFinishCallBack,
    }

    public enum LoginType
    {
        NamePassWord,
        MobileID,
        /// <summary>
        /// QQ is pinned to 3 and Wechat to 4, while NamePassWord is 0 and MobileID is 1, leaving 2
        /// unused.
        /// </summary>
        QQ = 3,
        Wechat = 4
    }

    //提示界面弹出框的方向
    public enum TipDirection
    {
        LeftTop,
        LeftBottom,
        MiddleTop,
        MiddleBottom,
        RightTop,
        RightBottom,
    }
}
