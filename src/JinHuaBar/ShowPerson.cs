/*
 * After a delay, calls the show callback for each occupied seat except seat 0, one seat at a time,
 * then calls the completion callback. Set supplies the delay and both callbacks. show is required,
 * while complete is optional.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;
using System;
using System.Collections;

namespace JinHuaBar
{
    public class ShowPerson : CoroutineBase
    {
        private Action _completeCallBack;
        private Action<int> _show;

        private float _delayTime;

        public void Set(float delayTime , Action complete, Action<int> showPerson)
        {
            _delayTime = delayTime;
            _completeCallBack = complete;
            _show = showPerson;
        }
        public override IEnumerator Execute()
        {
            yield return new WaitForSeconds(_delayTime);
            GameTable gameTable = TableMessageEvent.m_gameTable;
            for (int i = 0; i < gameTable.site_count; i++)
            {
                if (i == 0)
                {
                    continue;
                }

                TableSite tableSite = gameTable.GetTableSiteByDSite(i);
                if (tableSite != null)
                {
                    _show(i);
                }
                // The 0.02 s pause comes after every seat index, occupied or not, so seats appear
                // one after another.
                yield return new WaitForSeconds(0.02f);
            }

            if (_completeCallBack != null)
            {
                _completeCallBack();
            }
        }
    }
}
