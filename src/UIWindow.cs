/*
 * Base for windows that fade their UIWidget children. Subclasses call Init to collect the widgets
 * and SetAlpah to set their alpha, and they drive mCurrent and mTarget.
 */
using UnityEngine;

public abstract class UIWindow : MonoBehaviour
{
    protected Transform mTrans;

    protected float mTarget = 0f;

    protected float mCurrent = 0f;

    protected UIWidget[] mWidgets;

    protected Vector3 defaultScale;

    public float appearSpeed = 10;

    public abstract void show();

    public abstract void hide();

    protected virtual void SetAlpah(float val)
    {
        // Any exception is swallowed, such as when mWidgets is still null before Init; the
        // remaining widgets are then left unchanged.
        try
        {

            for (int i = 0; i < mWidgets.Length; i++)
            {
                Color col = mWidgets[i].color;
                col.a = val;
                mWidgets[i].color = col;
            }
        }
        catch (System.Exception)
        {

        }
    }

    protected void Init()
    {
        mWidgets = GetComponentsInChildren<UIWidget>();
    }
}
