/*
 * Plays a two-stage flip animation on one show hand card, revealing a sprite and then flipping it
 * again. Set supplies the card object, the sprite name to reveal and the callbacks, and Play
 * raises isLookCard before starting. Execute plays the first clip, swaps the sprite and plays the
 * second clip. While isLookCard is true, the swap shows the given sprite; Execute then fires the
 * first-time callback once, waits two seconds and restarts itself with the flag cleared. That
 * second pass shows sprite "53" and ends by calling the complete callback.
 */
using UnityEngine;
using System.Collections;

namespace Showhand
{
    /// <summary>
    /// 梭哈看牌控制
    /// </summary>
    public class ShowhandLookCard : CoroutineBase
    {
        private const string FRONT = "look_1_sh";
        private const string AFTER = "look_2_sh";
        private GameObject _poker;
        private string _data;
        public ShowhandLookCard()
        {
        }
        /*普通时候的设置*/
        public void Set(GameObject poker,string data, System.Action complete)
        {
            // This overload leaves _firstComplete untouched, so a callback stored by the other
            // overload and not yet fired still runs on the next reveal.
            _poker = poker;
            _data = data;
            _complete = complete;
        }
        /*_firstComplete本局第一次的时候回调，提示按钮的闪烁*/
        public void Set(GameObject poker, string data, System.Action complete,System.Action firstComplete)
        {
            _poker = poker;
            _data = data;
            _complete = complete;
            _firstComplete = firstComplete;
        }
        public override void Play()
        {
            isLookCard = true;
            base.Play();
        }
        public override void Stop()
        {
            base.Stop();
            // Once the flag is cleared, any later pass of Execute shows "53" instead of the given
            // sprite.
            isLookCard = false;
            if (_poker != null)
            {
                _poker.GetComponent<Animation>().Stop();
            }
        }
        System.Action _complete;
        System.Action _firstComplete;
        bool isLookCard = false;
        public override IEnumerator Execute()
        {
            ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.LookCard);
            _poker.GetComponent<Animation>()[FRONT].wrapMode = WrapMode.Once;
            _poker.GetComponent<Animation>().Play(FRONT);
            bool flag = true;
            // Polls every 0.03 seconds until the clip stops playing; if the clip is not playing,
            // the loop ends at once.
            while (flag)
            {
                if (_poker.GetComponent<Animation>().IsPlaying(FRONT))
                {
                    yield return new WaitForSeconds(0.03f);
                }
                else
                {
                    flag = false;
                }
            }

            yield return new WaitForSeconds(0.2f);

            UISprite sprite = _poker.GetComponent<UISprite>();
            if (isLookCard)
            {
                sprite.spriteName = _data;
            }
            else
            {
                sprite.spriteName = "53";
            }

            ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.LookCard);
            _poker.GetComponent<Animation>()[AFTER].wrapMode = WrapMode.Once;
            _poker.GetComponent<Animation>().Play(AFTER);
            flag = true;
            while (flag)
            {
                if (_poker.GetComponent<Animation>().IsPlaying(AFTER))
                {
                    yield return new WaitForSeconds(0.03f);
                }
                else
                {
                    flag = false;
                }
            }

            if (isLookCard)
            {
                if (_firstComplete != null)
                {
                    _firstComplete();
                    // Set to null after the call, so the first-time callback fires only once per
                    // Set.
                    _firstComplete = null;
                }
                yield return new WaitForSeconds(2f);
                isLookCard = false;
                // Restarts by name after the flag is cleared, so the new run takes the else
                // branches and finishes with _complete.
                StartCoroutine("Execute");
            }
            else
            {
                if (_complete != null)
                {
                    _complete();
                }
            }
        }
    }
}
