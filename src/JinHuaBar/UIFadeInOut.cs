/*
 * Window that fades all its child widgets in or out. FixedUpdate eases mCurrent toward mTarget and
 * applies its square as the alpha.
 */
using UnityEngine;

namespace JinHuaBar
{

    public class UIFadeInOut : UIWindow
    {

        public UIFadeInOut()
        {

        }

        public bool IsShow
        {
            get
            {
                // Exact equality works because the fade snaps mCurrent to the target once it is
                // within 0.001.
                if (mCurrent == 1f)
                {
                    return true;
                }
                return false;
            }
        }

        void Start()
        {
            Init();
            SetAlpah(0f);
            // Overrides any appearSpeed set in the Inspector.
            appearSpeed = 20;
        }

        void FixedUpdate()
        {
            if (mCurrent != mTarget)
            {
                mCurrent = Mathf.Lerp(mCurrent, mTarget, Time.deltaTime * appearSpeed);
                if (Mathf.Abs(mCurrent - mTarget) < 0.001f)
                {
                    mCurrent = mTarget;
                    SetAlpah(mCurrent * mCurrent);
                }
                SetAlpah(mCurrent * mCurrent);
            }
        }

        public override void show()
        {
            // Re-collects the widgets so any added since Start also fade, then restarts the fade
            // from fully transparent.
            Init();
            mCurrent = 0f;
            mTarget = 1f;
        }

        public override void hide()
        {
            mCurrent = 1f;
            mTarget = 0f;
        }

        public void HideUi()
        {
            mCurrent = 0f;
            mTarget = 0f;
            SetAlpah(0f);
        }
    }
}
