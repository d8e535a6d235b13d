/*
 * Names Unity layer indices, with UI at 5 and the rest filling 8 to 31, the highest index Unity
 * allows.
 */
namespace GameHall
{
	public enum Layer
	{
		/// <summary>
		/// These are indices, not bitmasks: a camera culling mask for this layer is 1 &lt;&lt; 5,
		/// which is 32.
		/// </summary>
		UI	                                =	5, // 可以用NGUI的锚，无特效无坐标要求（相机是ManCamMask）也可以用NGUI，也可以用UI Mask，有特效坐标要求（相机是UICamera）

		Sky_box                             =	8, //	天空盒
		Ground                              =	9, //	地板层
		Main_building                       =	10, //	主建筑摄像机接受层（包括所有的接受自建筑物阴影的层例如：角色遮挡层、技能遮挡层等）
		Miner_building                      =	11, //	非主建筑摄像机交互层（包括所有的次建筑层：陈设层）
		Tree                                =	12, //	主建筑摄像机接受层
		shrub                               =	13, //	主建筑摄像机接受层
		Main_box                            =	14, //	主建筑摄像机碰撞层（包括所用到的碰撞层）
		Miner_box                           =	15, //	次要碰撞层
		Translucence                        =	16, //	半透明（建筑）物体
		Transparent                         =	17, //	透明度（建筑）物体
		Nature                              =	18, //	自然场景（灯光，昆虫，动物等）
		Role_special_effects                =	19, //	角色用到的一切特效
		/// <summary>
		/// The ten free layers, 20 through 29, carry no fixed role in their names.
		/// </summary>
		Free_hierarchy_01                   =	20, //	自由层（可根据需求命名拓展）
		Free_hierarchy_02                   =	21, //	自由层
		Free_hierarchy_03                   =	22, //	自由层
		Free_hierarchy_04                   =	23, //	自由层
		Free_hierarchy_05                   =	24, //	自由层
		Free_hierarchy_06                   =	25, //	自由层
		Free_hierarchy_07                   =	26, //	自由层
		Free_hierarchy_08                   =	27, //	自由层
		Free_hierarchy_09                   =	28, //	自由层
		Free_hierarchy_10                   =	29, //	自由层
		Special_body                        =	30, //	特殊角色摄像机最终接受层（用以单独的渲染）
		/// <summary>
		/// Body takes 31, the last of Unity's 32 layers, so no member can be added above it.
		/// </summary>
		Body           = 31, //	角色摄像机最终接受层（除自由层以外的所有层都要渲染）
	}
}
