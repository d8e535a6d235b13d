/*
 * Settles a round's visuals. Set reads the per-seat scores, plays a win or lose sound, collects
 * the winning seats, lights their cards, and picks which effect to show and how long to wait.
 * Execute then waits that long and passes the winners to Complete. TurnTo and the effect callbacks
 * must be assigned before Set, because Set fires them directly. winSeat keeps growing across Set
 * calls until Clear empties it, so Clear must run between rounds.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JinHuaBar
{
    public class SettlementCardShape : CoroutineBase
    {
        public System.Action PlayYouWinEffect;
        public System.Action<int> PlayCardShapeEffect;
        public System.Action<int> PlayJuBaoPen;
        public System.Action<List<int>> Complete;
        public System.Action<int> TurnTo;

        /// <summary>
        /// Holds seat-to-shape entries. A seat missing from the list makes GetCardShape return -1.
        /// </summary>
        private List<CardShape> _cardShapes;
        private int[] _scores;
        private int _carbCount;
        private float _delayTime;

        private List<int> winSeat = new List<int>();
        public void Set(List<CardShape> cardShapeList, int[] scores, int juBaoPenCarbCount , Dictionary<int , PersonUI> personUiDictionary)
        {
            this._cardShapes = cardShapeList;
            this._scores = scores;
            this._carbCount = juBaoPenCarbCount;

            // Seat 0's score decides the self branch: a score above 0 is a win, and 0 or below is
            // a loss.
            bool isSelfWin = false;
            int selfScore = _scores[0];
            if (selfScore > 0)
            {
                isSelfWin = true;
                JinHuaBarSoundPlay.PlayEffectSound("08");
            }
            else
            {
                isSelfWin = false;
                JinHuaBarSoundPlay.PlayEffectSound("09");
            }

            for (int i = 0; i < _scores.Length; i++)
            {
                if (_scores[i] > 0)
                {
                    winSeat.Add(i);
                }

            }

            // TurnTo fires only when there is a single winner. With several winners, no seat is
            // turned to.
            if (winSeat.Count == 1)
            {
                if (TurnTo != null)
                {
                    TurnTo(winSeat[0]);
                }
            }

            int cardShapes = 0;
            for (int i = 0; i < winSeat.Count; i++)
            {

                int seat = winSeat[i];

                PersonUI personUi = personUiDictionary[seat];
                cardShapes = GetCardShape(seat);
                // Winners without a card shape entry get no card light.
                if (cardShapes != -1)
                {
                    personUi.person.zjhPoker.showCardLight.SetActive(true);
                }
            }


            if (isSelfWin)
            {
                cardShapes = GetCardShape(0);
                bool isBig = isBigCardShape(cardShapes);

                // For a self win, effects are chosen in priority order. A positive carb count
                // plays JuBaoPen with a 4 s wait. Otherwise a big shape plays its effect with a 2
                // s wait. Otherwise the other winners' shapes are shown, plus the you-win effect,
                // with a 1 s wait.
                if (_carbCount > 0)
                {
                    _delayTime = 4f;
                    if (PlayJuBaoPen != null)
                    {
                        PlayJuBaoPen(_carbCount);
                    }
                }
                else if (isBig)
                {
                    _delayTime = 2f;
                    if (PlayCardShapeEffect != null)
                    {
                        PlayCardShapeEffect(cardShapes);
                    }

                }
                else
                {
                    for (int i = 0; i < winSeat.Count; i++)
                    {
                        int seat = winSeat[i];
                        if (seat == 0)
                        {
                            // Seat 0 is skipped here; its win is shown by PlayYouWinEffect
                            // instead.
                            continue;
                        }
                        PersonUI personUi = personUiDictionary[seat];
                        cardShapes = GetCardShape(seat);
                        if (cardShapes != -1)
                        {
                            ShowCardShape(personUi.person.cardShapes[cardShapes]);
                        }
                    }
                    
                    if (PlayYouWinEffect != null)
                    {
                        PlayYouWinEffect();
                    }
                    _delayTime = 1f;
                }
            }
            else
            {
                // Only the first winner's shape decides the big-effect case. At least one score
                // must be positive here, or winSeat[0] throws.
                cardShapes = GetCardShape(winSeat[0]);
                bool isBig = isBigCardShape(cardShapes);

                if (isBig)
                {

                    _delayTime = 2f;
                    if (PlayCardShapeEffect != null)
                    {
                        PlayCardShapeEffect(cardShapes);
                    }
                }
                else
                {
                    for (int i = 0; i < winSeat.Count; i++)
                    {
                        int seat = winSeat[i];
                        PersonUI personUi = personUiDictionary[seat];
                        cardShapes = GetCardShape(seat);
                        if (cardShapes != -1)
                        {
                            ShowCardShape(personUi.person.cardShapes[cardShapes]);
                        }
                    }
                    _delayTime = 1f;
                }
            }
        }

        private void ShowCardShape(CardShapeEffects cardShapeEffect)
        {
            // Activates the shape object and sets each material's alpha back to its stored value,
            // undoing any earlier fade. mats, colorProperty and Aplas are read as parallel arrays.
            cardShapeEffect.target.SetActive(true);

            for (int i = 0; i < cardShapeEffect.mats.Length; i++)
            {
                Color col = cardShapeEffect.mats[i].GetColor(cardShapeEffect.colorProperty[i]);
                col.a = cardShapeEffect.Aplas[i];
                cardShapeEffect.mats[i].SetColor(cardShapeEffect.colorProperty[i], col);
            }
        }
        private int GetCardShape(int seat)
        {
            for (int i = 0; i < _cardShapes.Count; i++)
            {
                if (_cardShapes[i].seat == seat)
                {
                    return _cardShapes[i].cardShapeValues;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only shape values 3 to 5 count as big: 4 is big, while 2 and 6 are not.
        /// </summary>
        private bool isBigCardShape(int cardShapeValue)
        {
            if (cardShapeValue >= 3 && cardShapeValue <= 5)
            {
                return true;
            }
            return false;
        }

        public void Clear()
        {
            winSeat.Clear();
            _delayTime = 0f;
        }
        public override IEnumerator Execute()
        {
            // _delayTime comes from the last Set, or is 0 after Clear. The wait lets the chosen
            // effect play before Complete fires.
            yield return new WaitForSeconds(_delayTime);

            if (Complete != null)
            {
                Complete(winSeat);
            }

        }
    }
}
