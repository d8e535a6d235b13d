/*
 * Enums for bubble and arrow styles, asset library ids, award levels, button colors and award
 * types and kinds.
 */
using UnityEngine;

namespace GameHall
{
public enum BubbleType{
	Type1,
	Type2,
	Type3
}
public enum ArrowType{
	Type1,
	Type2,
	Type3
}

public enum AssetsLib:int{
	SceneLoading = 1,					//界面：SceneLoading
	Text = 2,							//文字：
	UIList = 3,							//界面：UIList
	Music = 4,							//声音：
	Animation = 5,						//动画：
	Model = 6,							//模型：
	Scene = 7,						    //场景：
	Area = 8,						    //场景：区域
	/// <summary>
	/// Implicit values follow Area = 8, so cz_net is 9 through cz_cardItem at 12. After cz_dapai8 =
	/// 14, Script is 15, cz_paycode 16 and head_portrait 17, and no member is 13.
	/// </summary>
	cz_net,						        //[捕鱼]：渔网
    cz_net_type,                        //[捕鱼]：渔网类型
    cz_card,                            //[藏宝图]：底牌
    cz_cardItem,                        //[藏宝图]：底牌子项
    cz_dapai8 = 14,                     //[藏宝图]：用到的图
    Script,                             //脚本：
    cz_paycode,                         //[捕鱼]：计费点
    head_portrait,                         //头像
}

//大小奖励类型
public enum AwardCountLevel
{
    /// <summary>
    /// Null is zero; the levels count up from 1.
    /// </summary>
    Null = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
}

//大小颜色类型
public enum BtnColor
{
    green = 0,
    blue = 1,
    red = 2,
    gray = 3,
}
//抽奖的Item的类型。蟹，比赛，铜板
public enum AwardType
{
    Bean,
    Crab,
    Score,
    PhoneFees,
    RealThing,
}

//加入红包界面时的类型
public enum AwardKinds
{
    coin,
    crab,
    bisaijuan,
}
}
