/*
 * Runs callbacks after a delay, on a repeating interval, or across a list of card animations, all
 * as coroutines on one component attached lazily to the scene object from Main. Each Play overload
 * packs its arguments into a struct and starts Execute by name. UpdateEvent starts ExecuteUpdate
 * and records its struct in list to avoid duplicates, and DealRestitution starts
 * RestitutionExecute. Because every coroutine is started by name, Stop and StopUpdate can end them
 * by name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace GameHall
{
/// <summary>
/// 启动动画或程序时候，需要延时执行的功能
/// </summary>
public class CoroutineManager : MonoBehaviour {
	private static CoroutineManager _instance;
	private List<MsgBody> list;

	/// <summary>
	/// go is used only by ExecuteUpdate, and msg only with callBackWithObj.
	/// </summary>
	public struct MsgBody{
		public float delayTime;
		public System.Action callBack;
		public System.Action<object> callBackWithObj;
		public GameObject go;
		public object msg;
	}

	public struct MsgBodyList{
		public float delayTime;
		public System.Action<List<string>> callBack;
		public List<string> list;
	}

	public struct AnimationMsgBody{
		public float delayTime;
		public System.Action<Animation> callBack;
		public Animation animation;
	}

	/// <summary>
	/// Returns null while Main has no scene; otherwise reuses the component on the scene object or
	/// adds one.
	/// </summary>
	public static CoroutineManager Instance{
		get{
			if(_instance != null)
				return _instance;

			if(Main.instance.scene == null)
				return null;

			GameObject go = Main.instance.scene.gameObject;         
			_instance = go.GetComponent<CoroutineManager> ();
			if(_instance == null){
				_instance = go.AddComponent<CoroutineManager>();
			}
			
			return _instance;
		}
	}

	private IEnumerator Execute(MsgBody obj){
		yield return new WaitForSeconds(obj.delayTime);
		if(obj.callBack != null)
			obj.callBack ();
		if(obj.callBackWithObj != null)
			obj.callBackWithObj(obj.msg);
	}

	private IEnumerator Execute(MsgBodyList obj){
		yield return new WaitForSeconds(obj.delayTime);
		if(obj.callBack != null)
			obj.callBack (obj.list);
	}

	private IEnumerator Execute(AnimationMsgBody obj){
		yield return new WaitForSeconds(obj.delayTime);
		if(obj.callBack != null)
			obj.callBack (obj.animation);
	}

	/// <summary>
	/// Repeats every delayTime until the root object is destroyed or null; the first call comes
	/// after one delay.
	/// </summary>
	private IEnumerator ExecuteUpdate(MsgBody obj){
		while(true){
			yield return new WaitForSeconds(obj.delayTime);
			if(obj.go == null){
				yield break;
			}
			if(obj.callBack != null)
				obj.callBack ();
		}
	}

	public void Play(float time , System.Action ac)
	{
		MsgBody mb = new MsgBody ();
		mb.delayTime = time;
		mb.callBack = ac;
		StartCoroutine ("Execute", mb);
	}

	public void Play(float time , System.Action<List<string>> ac , List<string> list)
	{
		MsgBodyList mb = new MsgBodyList();
		mb.delayTime = time;
		mb.callBack = ac;
		mb.list = list;
		StartCoroutine ("Execute", mb);
	}

	public void Play(float time , System.Action<object> ac ,object objc)
	{
		MsgBody mb = new MsgBody ();
		mb.delayTime = time;
		mb.callBackWithObj = ac;
		mb.msg = objc;
		StartCoroutine ("Execute", mb);
	}

    /// <summary>
    /// 延期播放函数回调不断发牌
    /// </summary>
	public void Play(float time , System.Action<Animation> ac , Animation ani)
	{
		AnimationMsgBody mb = new AnimationMsgBody ();
		mb.delayTime = time;
		mb.callBack = ac;
		mb.animation = ani;
		StartCoroutine ("Execute", mb);
	}

	/// <summary>
	/// 终止执行协同程序：重复发牌
	/// </summary>
	public void Stop()
	{
		// Stopping by name ends every coroutine with that name, so this cancels all pending
		// delayed calls at once.
		StopCoroutine ("Execute");
		StopCoroutine("ExecuteUpdate");
		StopCoroutine ("RestitutionExecute");
		if (list != null)
		{
		    list.Clear();
		}
	}

	public void UpdateEvent(float time , System.Action ac , GameObject root)
	{
		MsgBody mb = new MsgBody ();
		mb.delayTime = time;
		mb.callBack = ac;
		mb.go = root;

		if(list == null)
		   list = new List<MsgBody>();

		// Structs compare field by field, so a second call with the same time, action and root
		// starts nothing. Entries stay in list after their loop ends, until Stop or StopUpdate
		// clears it.
		if(!list.Contains(mb))
		{
			list.Add(mb);
			StartCoroutine ("ExecuteUpdate", mb);
		}
	}

	public void StopUpdate()
	{
		StopCoroutine("ExecuteUpdate");
		if (list != null)
		{
			list.Clear();
		}
	}

    public delegate Animation DealCard(string id);
    /// <summary>
    /// 添加重发系统
    /// </summary>
    public void DealRestitution(List<string> list, Action ac, DealCard dealList)
    {    
        RestitutionCardAimation mb = new RestitutionCardAimation ();   
        mb.callBack = ac;
        mb.dealCard = dealList;
        mb.list = list;
        StartCoroutine ("RestitutionExecute", mb);
    }

    public struct RestitutionCardAimation
    {
        public List<string> list;
        public Action callBack;
        public DealCard dealCard;
    }

    IEnumerator RestitutionExecute(RestitutionCardAimation rca)
    {
		foreach (var item in rca.list) {
			Animation anim = rca.dealCard(item);
            // Each animation gets one frame before it is stopped and the next id is dealt;
            // callBack runs after the last one.
            yield return 0;
			anim.Stop();
		}
        if (rca.callBack != null)
        {
            rca.callBack ();
        }
    }
}
}
