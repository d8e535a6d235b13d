/*
 * When enabled, shows the target label and counts a number up or down on it, then shows the finish
 * text and calls aFinish.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 用于累加数字类效果
/// </summary>
public class CountLabel : MonoBehaviour {
    public float length = 0;
    public float per = 0;
    public string start = String.Empty;
    public string end = String.Empty;
    public string finish = String.Empty;
    public bool increase;
    public UILabel target;
    public Action aFinish;
    void Start()
    {
       
    }

    void Update()
    {
    }

    void OnEnable() {
		if (target != null) {
			target.gameObject.SetActive(true);
		}
        StartCoroutine(WaitForCount());    
    }
    /// <summary>
    /// Each value shows for per seconds. With length 3 and per 1, increase shows 0, 1, 2 and
    /// decrease shows 3, 2, 1, then finish appears. A per of 0 never changes i, so the loop never
    /// ends.
    /// </summary>
    IEnumerator WaitForCount()
    {
        String str = String.Empty;
        if (increase)
        {            for (float i = 0; i < length; )
            {
                str = start + i.ToString() + end;
                target.text = str;
                yield return new WaitForSeconds(per);
                i = i + per;
            }
            target.text = finish;
        }
        else {
            for (float i = length; i > 0; )
            {
                str = start + i.ToString() + end;
                target.text = str;
                yield return new WaitForSeconds(per);
                i = i - per;
            }
            target.text = finish;
        }

        if (aFinish != null) {
            aFinish();
        }
    }
}
