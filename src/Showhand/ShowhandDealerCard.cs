/*
 * Animates dealing poker cards to the occupied seats of a table, one round (card index) at a time.
 * Set supplies the per-round card objects and sprites, the per-seat UI and the dealer machine;
 * Play then builds a seat order from the start position and starts one of three coroutines by
 * name. Each coroutine rewinds and plays the machine's "Dealer" clip. For every seat it slides
 * that seat's earlier cards into place, sets the new card's sprite and plays its deal clip. While
 * dealing, TableMessageEvent.InitSceneComplete is false; the coroutine's end or Stop sets it back
 * to true.
 */
using PeldaVio.GameHall;
using UnityEngine;
using PeldaVio.Comm;
using System.Collections;
using System.Collections.Generic;
using System;
using Showhand;

namespace Showhand
{
	/// <summary>
	/// 扑克发牌功能
	/// </summary>
	public class ShowhandDealerCard : MonoBehaviour 
	{
		/// <summary>
		/// Selects the coroutine in Play. first deals the opening rounds up to round 2 and then
		/// fires FirstComplete. gameing deals the single round at dealCardWheelCount. end deals one
		/// round per entry of morePokers.
		/// </summary>
		public enum DealCardType
		{
			first = 0,
			gameing = 1,
			end = 2
		}


		/// <summary>
		/// 发牌时间
		/// </summary>
		private const float interval = 0.7f;

		/// <summary>
		/// 牌组（GameObject其实是牌的背面变换对象）;
		/// </summary>
		private List<GameObject[]> _cards;

		/// <summary>
		/// 牌的精灵;
		/// </summary>
		private List<UISprite[]> _cardSprites;

		/// <summary>
		/// 存储界面元素相关的字典;
		/// </summary>
		private Dictionary<int, JinHuaBar.PersonUI> _personUiDictionary;

		/// <summary>
		/// 牌机动画对象;
		/// </summary>
		private GameObject _cardMachine;

		/// <summary>
		/// 第一轮发牌回调;
		/// </summary>
		public Action FirstComplete;

		/// <summary>
		/// 游戏数据;
		/// </summary>
		private ShowhandDealerCardData _data;

		/// <summary>
		/// Seat indexes in deal order for the current Play, built by GetDealSeatsByOrder; only
		/// seats whose card value is above 0 are included.
		/// </summary>
		private int[] dealSeats;
		/// <summary>
		/// 发牌预动画.
		/// </summary>
		private int dealIndex;

		/// <summary>
		/// 扑克发牌功能
		/// </summary>
		public ShowhandDealerCard()
		{
		
		}

		/// <summary>
		/// 设置数据（初始化）
		/// </summary>
		public void Set(Dictionary<int, JinHuaBar.PersonUI> personUiDictionary, GameObject cardMachine, List<GameObject[]> cards, List<UISprite[]> cardSprites)
		{
			// Must run before Play. cards and cardSprites are indexed first by round and then by
			// seat, so _cards[r][s] is the card of round r at seat s.
			_personUiDictionary = personUiDictionary;
			_cardMachine = cardMachine;
			_cards = cards;
			_cardSprites = cardSprites;
		}

		/// <summary>
		/// 开始发牌操作
		/// <param name="type">发牌类型</param>
		/// </summary>
		public void Play(ShowhandDealerCardData data, DealCardType type)
		{
			this._data = data;
			//发牌时不让发送操作消息;
            TableMessageEvent.InitSceneComplete = false;
			switch(type)
			{
				case DealCardType.first:
					// Starting at dealCardWheelCount 0 deals rounds 0 and 1, because the coroutine
					// stops once dealIndex reaches 2.
					dealIndex = data.dealCardWheelCount;
					dealSeats = GetDealSeatsByOrder(data.startPosition, data.pokers);
					// The string overload is used here and below so that Stop can end these
					// coroutines by name.
					StartCoroutine("ExecuteFirstDealCard", 0);
					break;
				case DealCardType.gameing:
					dealIndex = data.dealCardWheelCount;
					dealSeats = GetDealSeatsByOrder(data.startPosition, data.pokers);
					StartCoroutine("ExecuteDealCard");
					break;
				case DealCardType.end:
					// The seat order for every subset comes from morePokers[0], so a seat holding
					// 0 there is skipped in all later subsets too.
					dealIndex = data.dealCardWheelCount;
                    //最后一轮只有自己能看到牌点面
                    dealSeats = GetDealSeatsByOrder(data.startPosition, data.morePokers[0]);
					StartCoroutine("ExecuteEndDealCard");
					break;
			}
		}

		/// <summary>
		/// 前注发牌协程
		/// </summary>
		private IEnumerator ExecuteFirstDealCard(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			// Rewinding the Dealer clip to time 0 makes the machine animation start from its
			// beginning on each round.
			_cardMachine.GetComponent<Animation>()["Dealer"].time = 0;
			_cardMachine.GetComponent<Animation>().Play();

			GameObject[] cards = _cards[dealIndex];
			UISprite[] sprites = _cardSprites[dealIndex];
			for(int i = 0; i < dealSeats.Length; i++){
				int seat = dealSeats[i];
				//设置玩家自己牌的位置;
				SetSelfPokerPosition(seat, dealIndex);
				yield return new WaitForSeconds(0.1f);

				// Clip names combine round and seat, e.g. round 1 at seat 3 gives "1_3_sh", so
				// each card object needs a clip with that name.
				string aniName = dealIndex + "_" + seat + "_sh";
				//拿到该座位玩家对象;
				JinHuaBar.PersonUI personUi = _personUiDictionary[seat];
				//设置自己牌的位置;
				personUi.person.shPoker.selfPokerTrans[dealIndex].position = cards[seat].transform.position;
				//设置牌的精灵名称;
				if(dealIndex != 0){
					// The round-0 card keeps its current sprite name; from round 1 on, the card
					// shows the value taken from pokers.
					string pokerName = _data.pokers[seat].ToString();
					sprites[seat].spriteName = pokerName;
					personUi.person.shPoker.selfPokerSprite[dealIndex].spriteName = pokerName;
				}
				sprites[seat].enabled = true;
				
				Main.instance.AnimationSample(cards[seat].GetComponent<Animation>(), aniName, 0);
				// Time 0 and speed 1 make the clip play forward from its start, even if an earlier
				// play left it elsewhere.
				cards[seat].GetComponent<Animation>()[aniName].time = 0;
				cards[seat].GetComponent<Animation>()[aniName].speed = 1;
				cards[seat].GetComponent<Animation>().Play(aniName);
				//播放发牌声音
				ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.DealCard);

				// The machine clip stops as soon as the last seat of the round has been dealt.
				if(i == dealSeats.Length-1)
				{
					_cardMachine.GetComponent<Animation>().Stop();
				}
				yield return new WaitForSeconds(0.06f);
			}

			// The next round starts as a new coroutine after 0.4s. E.g. dealCardWheelCount 0 deals
			// rounds 0 and 1, while 1 deals only round 1.
			dealIndex++;
			if(dealIndex < 2)
			{
				_cardMachine.GetComponent<Animation>().Stop();
				StartCoroutine("ExecuteFirstDealCard",0.4f);
			}
			else
			{
				// dealIndex is left at 1 after the opening deal. InitSceneComplete is restored
				// only on this branch, so input stays blocked between the two opening rounds.
				dealIndex = 1;
				_cardMachine.GetComponent<Animation>().Stop();

				if(FirstComplete != null)
				{
					FirstComplete();
				}

                TableMessageEvent.InitSceneComplete = true;
			}
		}

		private IEnumerator ExecuteDealCard(){
			yield return new WaitForSeconds(0.04f);
			_cardMachine.GetComponent<Animation>()["Dealer"].time = 0;
			_cardMachine.GetComponent<Animation>().Play();
			
			// Deals a single round at dealIndex and does not advance it; every seat in dealSeats
			// gets the card value pokers[seat].
			GameObject[] cards = _cards[dealIndex];
			UISprite[] sprites = _cardSprites[dealIndex];
			for(int i = 0; i < dealSeats.Length; i++){
				int seat = dealSeats[i];
				SetSelfPokerPosition(seat, dealIndex);
				yield return new WaitForSeconds(0.1f);

				//拿到该座位玩家对象;
				JinHuaBar.PersonUI personUi = _personUiDictionary[seat];
				//拿应该发的牌的大小;
				string pokerName = _data.pokers[seat].ToString();
				//设置牌的精灵名称;
				sprites[seat].spriteName = pokerName;
				sprites[seat].enabled = true;
				//拿动画名称;
				string aniName = dealIndex + "_" + seat + "_sh";
				//设置自己牌的位置;
				personUi.person.shPoker.selfPokerTrans[dealIndex].position = cards[seat].transform.position;
				//设置牌的精灵名称;
				personUi.person.shPoker.selfPokerSprite[dealIndex].spriteName = pokerName;
				//播放发牌动画;
				Main.instance.AnimationSample(cards[seat].GetComponent<Animation>(), aniName, 0);
				cards[seat].GetComponent<Animation>()[aniName].time = 0;
				cards[seat].GetComponent<Animation>()[aniName].speed = 1;
				cards[seat].GetComponent<Animation>().Play(aniName);
				//播放发牌声音
				ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.DealCard);
				//如果是最后一次timer停止计时;
				if(i == dealSeats.Length-1)
				{
					_cardMachine.GetComponent<Animation>().Stop();
				}
				yield return new WaitForSeconds(0.04f);
			}
			// Stopped again after the loop, so the machine also stops when dealSeats is empty.
			_cardMachine.GetComponent<Animation>().Stop();
            TableMessageEvent.InitSceneComplete = true;
		}

		/// <summary>
		/// 第四发牌协程
		/// </summary>
		private IEnumerator ExecuteEndDealCard()
		{
			_cardMachine.GetComponent<Animation>()["Dealer"].time = 0;
			_cardMachine.GetComponent<Animation>().Play();

            //最后一轮可能有一个玩家发多张 会发送多次发牌消息 m_gameTable.MorePokers(List<List<int>>)里面可能有四组(3 2 1)四个玩家
            //客户端用一个主机承载所有玩家发牌（每份发3次 + 3次 + 3次 + 3次）
            for (int k = 0; k < _data.morePokers.Count; k++)
            {
                // Each subset k is dealt as its own round, and dealIndex grows by one after each.
                // E.g. dealCardWheelCount 2 with three subsets deals rounds 2, 3 and 4, so _cards
                // must hold that many rounds.
                GameObject[] cards = _cards[dealIndex];
                UISprite[] sprites = _cardSprites[dealIndex];
                for (int i = 0; i < dealSeats.Length; i++)
                {
                    int seat = dealSeats[i];
                    SetSelfPokerPosition(seat, dealIndex);
                    yield return new WaitForSeconds(0.1f);

                    //拿动画名称;
                    string aniName = dealIndex + "_" + seat + "_sh";
                    //需要发的牌的大小;
                    string pokerName = _data.morePokers[k][seat].ToString();
                    //设置牌的精灵名称;
                    sprites[seat].spriteName = pokerName;
                    sprites[seat].enabled = true;
                    //拿到该座位玩家对象;
                    JinHuaBar.PersonUI personUi = _personUiDictionary[seat];
                    //设置自己牌的位置;
                    personUi.person.shPoker.selfPokerTrans[dealIndex].position = cards[seat].transform.position;
                    personUi.person.shPoker.selfPokerSprite[dealIndex].spriteName = pokerName;
                    //播放发牌动画;
                    Main.instance.AnimationSample(cards[seat].GetComponent<Animation>(), aniName, 0);
                    cards[seat].GetComponent<Animation>()[aniName].time = 0;
                    cards[seat].GetComponent<Animation>()[aniName].speed = 1;
                    cards[seat].GetComponent<Animation>().Play(aniName);
                    //播放发牌声音
                    ShowhandSoundPlay.PlayEffectSound(ShowhandSoundPlay.EffectType.DealCard);

                    yield return new WaitForSeconds(0.04f);
                }
                dealIndex++;
                // A 0.4s pause separates one subset from the next.
                yield return new WaitForSeconds(.4f);
            }

			_cardMachine.GetComponent<Animation>().Stop();
            TableMessageEvent.InitSceneComplete = true;
		}

		/// <summary>
		/// 设置玩家自己牌的位置（其实是重新为一些牌添加动画）
		/// </summary>
		private void SetSelfPokerPosition(int seat, int dealCardIndex)
		{
			// Round 0 has no earlier cards to move.
			if(dealCardIndex == 0)
				return;
			
			//拿到对应座位的玩家UI对象;
			JinHuaBar.PersonUI ui = _personUiDictionary[seat];
			//获取同花顺牌面站位对象;
			JinHuaBar.ShowhandPoker poker = ui.person.shPoker;
			//当前一轮的玩家自己牌图片对象变换;
			UnityEngine.Transform[] thisTrans = poker.pokerPositionDictionary[dealCardIndex];
			//上一轮的玩家自己牌图片对象变换;
			UnityEngine.Transform[] oldTrans = poker.pokerPositionDictionary[dealCardIndex-1];
			// Runs over the rounds before the current one. The table card of round i at this seat
			// is hidden and replaced by the seat's own sprite, with depth 3+i so that later cards
			// draw on top.
			for(int i = 0; i < thisTrans.Length-1; i++)
			{
				//让当前座置上的每轮的牌变透明;
				UISprite[] sprites = _cardSprites[i];
				sprites[seat].enabled = false;
				//设置自己牌的深度;
				poker.selfPokerSprite[i].depth = 3+i;
				//显示自己牌图片;
				poker.selfPokerSprite[i].enabled = true;
				//设置自己牌的初始位置;
				poker.selfPokerTrans[i].localPosition = poker.selfPoker.transform.InverseTransformPoint(oldTrans[i].position);
				// Both points are converted into selfPoker's local space. The card starts where
				// the previous round's layout placed it and tweens over 0.2s to this round's
				// layout.
				UnityEngine.Vector3 pos = poker.selfPoker.transform.InverseTransformPoint(thisTrans[i].position);
				//播放自己牌动画;自己牌应该移动到自己发牌动画的结束处;
				TweenPosition.Begin(poker.selfPokerTrans[i].gameObject, 0.2f, pos);
			}
		}

		/// <summary>
		/// 根据洗牌位置重新按顺序获取发牌的玩家;
		/// </summary>
		/// <returns>重新排序的玩家座置下标</returns>
		private int[] GetDealSeatsByOrder(int firstDealCard, int[] pokers)
		{
			//数组j是存储所有发牌玩家座置的下标数组，
			List<int> resultList = new List<int>();
			//存储洗牌玩家和比洗牌玩家座置后的人的座置下标到数组j中。
			for(int i = firstDealCard; i < pokers.Length; i++)
			{
				//配牌中有些玩家的牌值为0，所以应该先排除这检测这些牌;
				if(pokers[i] > 0)
				{
					resultList.Add(i);
				}
			}
			//存储洗牌玩家座置前的人的座置下标到数组j中。
			for(int i = 0; i < firstDealCard; i++)
			{
				//配牌中有些玩家的牌值为0，所以应该先排除这检测这些牌;
				if(pokers[i] > 0)
				{
					resultList.Add(i);
				}
			}
            // Seats run from firstDealCard to the end and then wrap to 0, leaving out seats with
            // value 0. Example: firstDealCard 2 and pokers {5,0,7,9} give {2,3,0}. firstDealCard
            // must lie within 0..pokers.Length.
            return resultList.ToArray();
		}

		/// <summary>
		/// 停止发牌操作(调用这个操作时，一般是玩家离开，或其他异常情况)
		/// </summary>
		public void Stop()
		{
			// Still null if Set has not run yet.
			if(_cardMachine != null)
			{
                _cardMachine.GetComponent<Animation>().Stop();
			}
			// StopCoroutine by name only ends coroutines that were started with the string
			// overload, which is how Play starts all three.
			StopCoroutine("ExecuteFirstDealCard");
			StopCoroutine("ExecuteDealCard");
			StopCoroutine("ExecuteEndDealCard");
           // Re-enables the operation messages that Play disabled, because an interrupted
           // coroutine never reaches its own reset.
           TableMessageEvent.InitSceneComplete = true;
		}
	}

    /// <summary>
    /// Input for Play. pokers and each morePokers entry are indexed by seat, and 0 means that seat
    /// gets no card.
    /// </summary>
    public class ShowhandDealerCardData
    {
        /// <summary>
        /// 发牌轮次（洗牌过后第几轮发牌（从0开始），如果是换到一副牌就重新从0开始）;
        /// </summary>
        public int dealCardWheelCount;
        /// <summary>
        /// 洗牌位置
        /// </summary>
		public int startPosition;
        /// <summary>
        /// 前注牌点数（通杀通赔时显示赢钱牌点数）
        /// </summary>
        public int[] frontNotes;
        /// <summary>
        /// 发牌:为玩家发的牌值数组
        /// </summary>
		public int[] pokers;
        /// <summary>
        /// 一轮发牌中可能有一个玩家发几张牌的集合
        /// </summary>
        public List<int[]> morePokers;
    }
}
