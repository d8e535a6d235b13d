using UnityEngine;

namespace GameHall
{
	/// <summary>
	/// 入口脚本类。挂在导演场景里的Main Script上.需要实现Application.ExternalWindow接口，才可以调用相应的方法
	/// 调用入口脚本方法GetInstance().GetHallManagement()
	/// </summary>
	public interface IEntry
	{
		/// <summary>
		/// Called once the entry object is set up.
		/// </summary>
		void Init();	// 初始化脚本
	}
}
