/*
 * After a fixed 0.7 s wait, redraws each occupied seat's bet amount from a PlayerState array, and
 * the hand chips of seat 0. Set supplies the states, indexed by seat, and the seat-to-PersonUI
 * map. Both must cover every seat the table reports as occupied.
 */
using PeldaVio.Comm;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    public class DelayRefreshBetMoney : CoroutineBase
    {
        private PlayerState[] _gps;

        private Dictionary<int , PersonUI> _personUiDictionary;

        public void Set(PlayerState[] gps , Dictionary<int , PersonUI> dict)
        {
            _gps = gps;
            _personUiDictionary = dict;
        }
        public override IEnumerator Execute()
        {
            yield return new WaitForSeconds(0.7f);

            int seatCount = TableMessageEvent.m_gameTable.site_count;
            for (int i = 0; i < seatCount; i++)
            {
                TableSite ts = TableMessageEvent.m_gameTable.GetTableSiteByDSite(i);
                if (ts != null)
                {
                    PlayerState ps = _gps[i];
                    PersonUI personUi = _personUiDictionary[i];
                    // A zero bet hides the badge. A nonzero bet is shown only when the state is
                    // not READYST; otherwise the badge keeps whatever it showed before.
                    if (ps.betChipCount == 0)
                    {
                        personUi.betMoney.parent.SetActive(false);
                    }
                    else if (ps.State != (int) XT_Protocol.JINHUA.JINHUA_PlayerState.READYST)
                    {
                        personUi.betMoney.parent.SetActive(true);
                        personUi.betMoney.label.text = ps.betChipCount.ToString();
                        // The background sprite is sized to the label width plus 8 pixels, so a
                        // 40-wide label gets a 48-wide sprite.
                        personUi.betMoney.sprite.width = personUi.betMoney.label.width + 8;
                    }
                    // Seat 0 alone also has its selfMoney label refreshed from handChipCount.
                    if (i == 0)
                    {
                        personUi.selfMoney.label.text = ps.handChipCount.ToString();
                    }
                }
            }
        }
    }
}
