/*
 * When enabled, counts down from start once per second by setting sprite names and restarting
 * their tweens, then hides the parent and calls finish.
 */
using UnityEngine;
using System.Collections;
using GameHall;
using System;
/// <summary>
/// 倒计时超过指定时间后是闪光的特效
/// </summary>
public class CountdownEffect : MonoBehaviour {
	public UISprite effectsprite;
	public UISprite baiSprite;
	public int start = 10;
	public string str = "b";
	public Action finish;
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable()
	{
		effectsprite.gameObject.SetActive (true);
		baiSprite.gameObject.SetActive (true);
		StartCoroutine (Waitfor (start));

	}
	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator Waitfor(int time)
	{	for(int i=time;i>0;)
			{
		// The tick sound plays only in the last five seconds: a start of 10 sounds from 5 down to
		// 1.
		if(i<=5)
			{	
				GameHall.MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.TimerTip);
			}
			
		base.GetComponent<UISprite>().spriteName = i.ToString();
		effectsprite.spriteName = i.ToString();
		baiSprite.spriteName = i.ToString()+str;
		TweenAlpha ta = effectsprite.GetComponent<TweenAlpha>();
		TweenAlpha tbai = baiSprite.GetComponent<TweenAlpha>();
		if(tbai != null)
		{	
			tbai.ResetToBeginning();
			tbai.enabled = true;
		}
		if(ta != null)
		{
			ta.ResetToBeginning();
			ta.enabled = true;
		}
		TweenScale ts = effectsprite.GetComponent<TweenScale>();
		if (ts != null)
		{
			ts.ResetToBeginning();
			ts.enabled = true;
		}
		yield return new WaitForSeconds(1);
			
			i--;
			
		}
		// finish still runs after the parent is hidden, because the coroutine keeps executing
		// until its next yield and there is none after this.
		transform.parent.gameObject.SetActive(false) ;
		  if (finish != null)
        {
            finish();
        } 
		
	}
}
