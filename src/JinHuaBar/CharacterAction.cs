namespace JinHuaBar
{
    /// <summary>
    /// 角色状态类型
    /// </summary>
    public enum CharacterAction
    {
        /// <summary>
        /// Members rely on implicit numbering from 0, so reordering changes stored or exchanged
        /// values.
        /// </summary>
        Idle,           //空闲
        Bet,            //下注
        LookCard,       //看牌
        OtherLookCard,  //其他人看牌
        Fold,           //弃牌
        BetPot,         //下注池
        CollectMoney,   //收钱
        Check,          //比牌(有人比牌时显示屏幕正前位置提示动画)
    }
}
