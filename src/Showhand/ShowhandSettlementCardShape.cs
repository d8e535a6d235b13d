/*
 * Decides which end-of-round effects to show in show hand and how long to wait before reporting
 * the winners. Set treats seat 0 as the local player and collects every seat with a positive score
 * into winSeat. It lights a marker on each winner that has a card shape, plays a win or lose
 * sound, takes one effect path and stores a delay of 1, 2 or 4 seconds. Execute then waits that
 * delay and passes winSeat to Complete. The Action fields must be assigned before Set, and Clear
 * must run before the next Set, because Set only appends to winSeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Showhand;

namespace Showhand
{
    public class ShowhandSettlementCardShape : CoroutineBase
    {
        //播放赢特效
        public System.Action PlayYouWinEffect;
        //播放牌型特效
        public System.Action<int> PlayCardShapeEffect;

        /// <summary>
        /// Receives the jackpot count. Set calls it only when the local player wins and that count
        /// is above zero.
        /// </summary>
        public System.Action<int> PlayJuBaoPen;

        public System.Action<List<int>> Complete;
        /// <summary>
        /// Called with the single winning seat, and only when exactly one seat has a positive
        /// score.
        /// </summary>
        public System.Action<int> TurnTo;
        /*轮到谁谁的头像会闪光*/
        private List<int> winSeat = new List<int>();
        private List<CardShape> _cardShapes;
        private List<UISprite[]> _cardUISpriteCollects;
        private int[] _scores;
        private int _carbCount;
        private float _delayTime = 0;

        public ShowhandSettlementCardShape()
        {

        }
        public void Set(List<CardShape> cardShapes, int[] scores, List<UISprite[]> cardUISpriteCollects, int juBaoPenCarbCount, Dictionary<int, JinHuaBar.PersonUI> personUiDictionary)
        {
            _cardUISpriteCollects = cardUISpriteCollects;
            _cardShapes = cardShapes;
            _scores = scores;
            _carbCount = juBaoPenCarbCount;
       
            //check whether I have won or lost in this round
            bool isWin = false;
            // A score of zero counts as a loss; only a score above 0 plays the win sound and takes
            // the winning branch.
            int myScore = _scores[0];
            if (myScore > 0)
            {
                isWin = true;
                ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.Win);
              
            }
            else
            {
                isWin = false;
                ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.Lose);
            }
            
            //check which seats have scores and win this round
            for (int i = 0; i < _scores.Length; i++)
            {
                if (_scores[i] > 0)
                {
                    winSeat.Add(i);
                }
            }

            // For scores {-50, 120, -70}, winSeat is [1], so TurnTo(1) is called. With two
            // positive scores, no seat is passed.
            if (winSeat.Count==1)
            {
                if (TurnTo != null)
                {
                    TurnTo(winSeat[0]);
                }
            }
            
            int cardShapeValue = 0;
            for (int i = 0; i < winSeat.Count; i++)
            {
                int eachWinSeat = winSeat[i];
                var personUI = personUiDictionary[eachWinSeat];
                cardShapeValue = GetCardShape(eachWinSeat);
                if (cardShapeValue != -1)
                {
                    // Turns on entry 4 of showCardLights, so that array needs at least five
                    // entries.
                    personUI.person.shPoker.showCardLights[4].SetActive(true);
                }
            }

            if (isWin)
            {
                cardShapeValue = GetCardShape(0);
                bool isBigValue = isBigCardShape(cardShapeValue);
                
                // When the local player wins, a jackpot count above zero takes priority over a big
                // card shape, which takes priority over the plain you-win effect. Their delays are
                // 4, 2 and 1 seconds in that order.
                if (_carbCount > 0)
                {
                    _delayTime = 4;
                    if (PlayJuBaoPen != null)
                    {
                        PlayJuBaoPen(_carbCount);
                    }
                }
                else if (isBigValue)
                {
                    _delayTime = 2;
                    if (PlayCardShapeEffect != null)
                    {
                        PlayCardShapeEffect(cardShapeValue);
                    }
                }
                else
                {
                    for (int i = 0; i < winSeat.Count; i++)
                    {
                        int eachWinSeat = winSeat[i];
                        //获取别人的牌型
                        if (eachWinSeat == 0)
                        {
                            // The local seat is skipped; only other winners' shapes are shown
                            // alongside the you-win effect.
                            continue;
                        }
                        
                        var personUI = personUiDictionary[eachWinSeat];
                        cardShapeValue = GetCardShape(eachWinSeat);
                        if (cardShapeValue != -1)
                        {   
                            ShowCardShape(personUI.person.cardShapes[cardShapeValue]);
                        }
                    }
                    //playYouwin
                    if (PlayYouWinEffect != null)
                    {
                        PlayYouWinEffect();
                    }

                    _delayTime = 1;
                }
            }
            else
            {
                //获取座位号对应的牌型
                cardShapeValue = GetCardShape(winSeat[0]);
                // Only the first winner's shape decides the big effect. For example, winSeat [1,
                // 3] with seat 1 holding value 7 plays effect 7 for 2 seconds, whatever seat 3
                // holds.
                bool isBigValue = isBigCardShape(cardShapeValue);
                if (isBigValue)
                {
                    _delayTime = 2;
                    if (PlayCardShapeEffect != null)
                    {
                        PlayCardShapeEffect(cardShapeValue);
                    }                    
                }
                else
                {
                    for (int i = 0; i < winSeat.Count; i++)
                    {
                        int eachWinSeat = winSeat[i];
                        var personUI = personUiDictionary[eachWinSeat];
                        //显示牌型
                        cardShapeValue = GetCardShape(eachWinSeat);
                        if (cardShapeValue != -1)
                        {    
                            ShowCardShape(personUI.person.cardShapes[cardShapeValue]);
                        }
                    }
                    _delayTime = 1;
                }
            }
        }
       
        /// <summary>
        /// Activates the effect object, then sets each material's alpha from Aplas at the same
        /// index while keeping its RGB. colorProperty and Aplas must be at least as long as mats.
        /// </summary>
        private void ShowCardShape(JinHuaBar.CardShapeEffects cardShapeEffect)
        {
           cardShapeEffect.target.SetActive(true);
           for (int j = 0; j < cardShapeEffect.mats.Length; j++)
           {
               string colorProper = cardShapeEffect.colorProperty[j];
               Color colorP = cardShapeEffect.mats[j].GetColor(colorProper);
               colorP.a = cardShapeEffect.Aplas[j];
               cardShapeEffect.mats[j].SetColor(colorProper, colorP);   
           }
        }

        /// <summary>
        /// 获取显示牌的个数
        /// </summary>
        private int GetShowPokerCount(int seat, UISprite[] selfSprites)
        {
            // Counts the enabled sprites in selfSprites, plus the sprite at index seat in each
            // collection. For example, 2 enabled own sprites and 3 enabled at that seat give 5.
            int count = 0;
            for (int i = 0; i < selfSprites.Length; i++)
            {
                if (selfSprites[i].enabled)
                {
                    count += 1;
                }
            }

            for (int i = 0; i < _cardUISpriteCollects.Count; i++)
            {
                if (_cardUISpriteCollects[i][seat].enabled)
                {
                    count += 1;
                }
            }

            return count;
        }

        /// <summary>
        /// 获取牌型
        /// </summary>
        private int GetCardShape(int seat)
        {
            // Returns the value of the first entry for the seat, or -1 when the seat has no card
            // shape; callers treat -1 as nothing to show.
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
        /// The range is inclusive: only 6, 7 and 8 count as big, so -1 returns false.
        /// </summary>
        private bool isBigCardShape(int cardShapeValue)
        {
            //同花顺，同花，炸弹
            if (cardShapeValue >= 6 && cardShapeValue <= 8)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Without this reset, the previous round's winners stay in winSeat and are reported again.
        /// </summary>
        public void Clear()
        {
            winSeat.Clear();
            _delayTime = 0;
        }

        public override IEnumerator Execute()
        {
             // Waits the delay chosen in Set, or 0 seconds after Clear, then reports the winning
             // seats.
             yield return new WaitForSeconds(_delayTime);
            if (Complete != null)
            {
                Complete(winSeat);
            }
          
        }
    }
}
