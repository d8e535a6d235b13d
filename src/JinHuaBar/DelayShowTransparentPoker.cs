/*
 * After a delay, shows a seat's card group and hands its Animation to AnimationPlay with the clip
 * name poker. It then fades the card sprites' alpha from 0 up to 0.6. IsComplete is false while
 * this runs and is set back to true either on completion or by Stop, so callers can poll it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JinHuaBar
{
    public class DelayShowTransparentPoker : CoroutineBase
    {
        private PersonUI _personUi;
        private float _delayTime;

        private string poker_SelfLookCard = "poker";

        private bool isComplete = true;
        public bool IsComplete
        {
            get { return isComplete; }
            set { isComplete = value; }
        }

        public void Set(PersonUI personUi , float delayTime)
        {
            this._personUi = personUi;
            this._delayTime = delayTime;
        }
        public override IEnumerator Execute()
        {
            isComplete = false;
            yield return new WaitForSeconds(_delayTime);
            _personUi.person.zjhPoker.pokerParent.SetActive(true);
            AnimationPlay.PlayAnimationLastFrame(_personUi.person.zjhPoker.pokerParent.GetComponent<Animation>(), poker_SelfLookCard , WrapMode.Once);
            bool loop = true;
            float colorA = 0f;
            while (loop)
            {
                // Each step adds twice the current frame time, while steps are 0.05 s apart, so
                // the length of the ramp depends on the frame rate. The cap at 0.6 ends the loop
                // after that final value is written.
                colorA += Time.deltaTime * 2;
                if (colorA > 0.6f)
                {
                    colorA = 0.6f;
                    loop = false;
                }
                for (int i = 0; i < _personUi.person.zjhPoker.mingSprites.Length; i++)
                {
                    Color c = _personUi.person.zjhPoker.mingSprites[i].color;
                    c.a = colorA;
                    _personUi.person.zjhPoker.mingSprites[i].color = c;
                }
                yield return new WaitForSeconds(0.05f);
            }
            isComplete = true;
        }

        public override void Stop()
        {
            base.Stop();
            isComplete = true;
        }
    }
}
