/*
 * Animates dealing three cards to every seat with a nonzero amount. Set supplies the
 * dealer-machine object and one card array per round. Play resets the round counter, clears
 * TableMessageEvent.InitSceneComplete and starts the DealCard coroutine, which runs three rounds.
 * Each round replays the dealer clip, deals seat by seat 0.04 s apart and chains the next round
 * after 0.2 s. After the third round Complete is called and InitSceneComplete is set true again.
 */
using UnityEngine;
using System.Collections;
using System;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    public class JinHuaBarDealCard : MonoBehaviour
    {
        private GameObject[] _card0;
        private GameObject[] _card1;
        private GameObject[] _card2;
        private GameObject _cardMachine;
        public System.Action Complete;
        private int index = 0;
        private int[] _moneys;

        public void Set(GameObject cardMachine, GameObject[] card0, GameObject[] card1, GameObject[] card2)
        {
            _cardMachine = cardMachine;
            _card0 = card0;
            _card1 = card1;
            _card2 = card2;
        }

        public void Play(int[] moneys)
        {
            index = 0;
            _moneys = moneys;
            StartCoroutine("DealCard", 0);
            _cardMachine.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = false;
        }

        private IEnumerator DealCard(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            _cardMachine.GetComponent<Animation>()["Dealer"].time = 0f;
            _cardMachine.GetComponent<Animation>().Play();
            // Rounds 0, 1 and 2 use card0, card1 and card2, and each array needs an entry for
            // every seat index in the amounts.
            GameObject[] cards = null;
            if (index == 0)
                cards = _card0;
            if (index == 1)
                cards = _card1;
            if (index == 2)
                cards = _card2;
            for (int i = 0; i < _moneys.Length; i++)
            {
                if (_moneys[i] == 0)
                    continue;
                // Clip names join the round and the seat, so round 1 dealing seat 3 plays clip
                // "1_3".
                string aniName = index + "_" + i;
                cards[i].SetActive(true);
                cards[i].GetComponent<Animation>()[aniName].speed = 1.0f;
                cards[i].GetComponent<Animation>().Play();
                JinHuaBarSoundPlay.PlayEffectSound("11");
                if (i == _moneys.Length - 1)
                    _cardMachine.GetComponent<Animation>().Stop();
                yield return new WaitForSeconds(0.04f);
            }
            // Each round restarts this coroutine by name rather than looping, so the
            // StopCoroutine("DealCard") call in StopExecuteCoroutine halts the whole chain.
            index++;
            if (index < 3)
            {
                _cardMachine.GetComponent<Animation>().Stop();
                StartCoroutine("DealCard", 0.2f);
            }
            else
            {
                if (Complete != null)
                {
                    _cardMachine.GetComponent<Animation>().Stop();
                    Complete();
                }
                PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = true;
            }
        }

        /// <summary>
        /// Cancels dealing part-way and sets InitSceneComplete to true, restoring the flag that
        /// Play cleared.
        /// </summary>
        public void StopExecuteCoroutine()
        {
            if (_cardMachine != null)
                _cardMachine.GetComponent<Animation>().Stop();
            StopCoroutine("DealCard");
            PeldaVio.GameHall.TableMessageEvent.InitSceneComplete = true;
        }
    }
}
