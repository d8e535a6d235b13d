/*
 * Declares the table tip kinds and a Sex enum that fixes Man at 0 and Women at 1.
 */
namespace JinHuaBar
{
    public enum GameTableEnum
    {
        InTableTip,          //（炸金花）桌子满提示界面
        MatchTableTip,       //（炸金花）匹配等待提示界面
        WaitPlayerStartTip,  //（炸金花）等待其他玩家开始提示界面
    }

    public enum Sex
    {
        Man     = 0,
        Women   = 1,
    }
}
