/*
 * Runs one callback after a delay. Set stores the seconds and the action, and Play starts Execute,
 * which waits that long and then invokes the action if it is not null. Calling Stop before the
 * wait ends cancels the callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace JinHuaBar
{
    public class DelayCoroutine : CoroutineBase
    {
        private Action _execute;
        private float _delayTime;
        public void Set(float delayTime, Action execute)
        {
            _delayTime = delayTime;
            _execute = execute;
        }

        public override IEnumerator Execute()
        {
            yield return new WaitForSeconds(_delayTime);
            if (_execute != null)
                _execute();
        }
    }
}
