/*
 * Holds two actions: onTurnHalf runs one, swallowing any exception including a null action, and
 * onTurnFinish runs the other once, then clears it.
 */
using UnityEngine;
using System;

public class LuckyCardOnAnimCallBack : MonoBehaviour
{

    public Action onTurnFinishCallBack;
    public Action onTurnHalfCallBack;

    public LuckyCardOnAnimCallBack()
    {
    }

    void onTurnHalf()
    {
        try
        {
            onTurnHalfCallBack();
        }
        catch { }
    }

    void onTurnFinish()
    {
        if (onTurnFinishCallBack != null)
        {
            onTurnFinishCallBack();
            onTurnFinishCallBack = null;
        }
    }
}
