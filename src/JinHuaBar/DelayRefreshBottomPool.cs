/*
 * After a fixed 0.7 s wait, shows the pot amount on two labels. The pot is hidden when the amount
 * is zero, and both labels pulse when the shown number changes. Set supplies the target widgets
 * and the amount before Execute runs.
 */
using UnityEngine;
using System.Collections;

namespace JinHuaBar
{
    public class DelayRefreshBottomPool : CoroutineBase
    {
        private SpriteAndLable _bottomPool;

        private int _money;

        public void Set(SpriteAndLable bottomPool , int money)
        {
            _bottomPool = bottomPool;
            _money = money;
        }

        public override IEnumerator Execute()
        {
            yield return new WaitForSeconds(0.7f);
            if (_money == 0)
            {
                _bottomPool.parent.SetActive(false);
            }
            else
            {
                _bottomPool.parent.SetActive(true);
                string strMoney = _money.ToString();
                // Comparing against the current text makes the pulse play only on a change: with
                // "100" shown, setting 150 plays it, and setting 150 again does not.
                if (strMoney != _bottomPool.label.text)
                {
                    PlayBottomPoolAnimation(_bottomPool.label.gameObject);
                    PlayBottomPoolAnimation(_bottomPool.label2.gameObject);
                }
                _bottomPool.label.text = strMoney;
                _bottomPool.label2.text = strMoney;
            }
        }

        private void PlayBottomPoolAnimation(GameObject original)
        {
            TweenScale ts = original.GetComponent<TweenScale>();
            ts.enabled = true;
            // Resetting tweenFactor to 0 restarts the tween from its start even if an earlier
            // pulse was still running. Both TweenScale and TweenAlpha must exist on the label.
            ts.tweenFactor = 0f;
            ts.PlayForward();
            TweenAlpha ta = original.GetComponent<TweenAlpha>();
            ta.enabled = true;
            ta.tweenFactor = 0f;
            ta.PlayForward();
        }
    }
}
