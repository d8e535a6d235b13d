namespace GameHall
{
    /// <summary>
    /// 用于获取MiniLanguage中Text的委托
    /// </summary>
    public delegate string GetTextDelegate();
}
