/*
 * Declares hero action codes with explicit values from 0 to 15, plus a Sex enum.
 */
using UnityEngine;


namespace JzdBar
{
    public enum HeroAction
    {
        Deauflt = 0,//栓养头像ui特效
        Jiaofen = 1,//叫分1
        Chuai = 2,//1
        Baojing = 3,//2
        Zhadan = 4, //2
        Wangzha = 5,//6
        Shunzi = 6,//3
        Baopai = 7,//4
        Buyao = 8,//4
        Meishi = 9,//4
        GuanPai = 10,//报警
        DuiHong4 = 11,
        DuiHong5 = 12,
        Hong = 13,
        JianZiDing = 14,
        Fanchuai = 15,
    }

    /// <summary>
    /// Matches JinHuaBar.Sex in values but is a separate type.
    /// </summary>
    public enum Sex
    {
        Man = 0,
        Women = 1,
    }
}
