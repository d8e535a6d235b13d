/*
 * Static helpers that drive a legacy Unity Animation component on a named clip: play it forward
 * from the start, play it backward from the end, or start it on its last frame.
 */
using UnityEngine;
namespace JinHuaBar
{
    public class AnimationPlay
    {
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="target"></param>
        /// <param name="aniName"></param>
        public static void Play(GameObject target, string aniName)
        {
            // Time 0 and speed 1 restart the clip forward, even if it was last left rewinding.
            target.GetComponent<Animation>()[aniName].time = 0f;
            target.GetComponent<Animation>()[aniName].speed = 1;
            target.GetComponent<Animation>().Play(aniName);
        }
        /// <summary>
        /// 倒播动画
        /// </summary>
        /// <param name="target"></param>
        /// <param name="aniName"></param>
        public static void Rewind(GameObject target, string aniName)
        {
            // Starting at the clip's length with speed -1 makes it run back toward time 0.
            target.GetComponent<Animation>()[aniName].time = target.GetComponent<Animation>()[aniName].length;
            target.GetComponent<Animation>()[aniName].speed = -1;
            target.GetComponent<Animation>().Play(aniName);
        }

        /// <summary>
        /// 动画播放最后一帧
        /// </summary>
        /// <param name="animation"></param>
        /// <param name="animationName"></param>
        /// <param name="wrapmode"></param>
        public static void PlayAnimationLastFrame(Animation animation, string animationName, WrapMode wrapmode)
        {
            // Time is set just under the clip's length so playback starts on its last frame, and
            // the given wrap mode decides what happens after it ends.
            animation[animationName].time = animation[animationName].length - 0.001f;
            animation[animationName].wrapMode = wrapmode;
            animation.Play(animationName);
        }
    }

}
