/*
 * Drives the visuals of one seat at a mahjong table. It builds the seat's hand, hand-effect and
 * discard objects under a seat root, and shows or hides hand tiles, including a staged deal. It
 * plays the discard animation into a row of slots that wraps into new rows, turns shadow child
 * objects on or off from neighbour visibility, and runs win animations on a copy of the hand.
 * Discard methods share _count and _line, and hand indexes are offset by three slots per meld in
 * _donwCards. Timed steps are chained through CoroutineManager.Instance.Play callbacks and
 * Main.instance.StartCoroutine. Every member except the constructors relies on the parameterized
 * constructor having set the object references.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PeldaVio;
using PeldaVio.Comm;

namespace GameHall
{
	public class GamePlayer
	{
        /// <summary>
        /// Seat root. Its name is parsed as the seat number, and it must have the children "hand",
        /// "discard" and "down".
        /// </summary>
        private Transform  _root;
        private GameObject _leftHand;   //左手
        private GameObject _rightHand;  //右手
        /// <summary>
        /// Hand prefab instance. Its children become the tiles in _scards.
        /// </summary>
        private GameObject _mahjong;    //个人手牌
        private GameObject _discard;    //个人出牌
        /// <summary>
        /// Hand tiles in reverse child order. If _mahjong has N children, _scards[i] is child
        /// N-1-i, so child 0 is the draw slot at index MAXCOUNT-1 when N equals MAXCOUNT.
        /// </summary>
        private List<Transform> _scards;
        /// <summary>
        /// Used as an index into bgName and zaName and cast to PlayerSite, so it has to be 0 to 3.
        /// </summary>
        private int _site;              //座位号
        /// <summary>
        /// Card ids set through HandCards or ShowCards. The win display takes materials from them
        /// in order, and their length picks the win clip set.
        /// </summary>
        private string[] _handcards;
        /// <summary>
        /// Melds. Each one takes three hand slots, so hand code starts at index count * 3.
        /// </summary>
        private List<ShowCardInfo> _donwCards;        //亮牌
        /// <summary>
        /// Slots per discard row: Constant.HORIZONTAL for seats 0 and 2, Constant.VERTICAL for the
        /// others.
        /// </summary>
        private int MaxCount;
        /// <summary>
        /// One entry per discard row. Each entry is a position in the ordered keys of
        /// ActionScriptProxy.TypeAnis, which picks that row's animation clip name.
        /// </summary>
        private int[] _actionList;
        /// <summary>
        /// Current discard row, starting at 0. ChangeLine increments it and ResetCard sets it back
        /// to zero.
        /// </summary>
        private int _line;

        /// <summary>
        /// Maps a row number to the clones ChangeLine made of the live slots when the row before it
        /// filled.
        /// </summary>
        private Dictionary<int, List<GameObject>> _discards;
        /// <summary>
        /// Total discards placed since ResetCard. _count % MaxCount gives the slot within the
        /// current row.
        /// </summary>
        private int _count;
        /// <summary>
        /// HuPai sets this and ShowAnimtion clears it, so WaitForPlay starts the win display at
        /// most once per win.
        /// </summary>
        private bool isHu = false;      //判断是否胡牌，如果胡牌需要播放胡牌的动画，如果没有则播放copy牌的动画
        /// <summary>
        /// HuPai creates this as a clone of _mahjong and ResetCard destroys it.
        /// </summary>
        private GameObject _aniModels;  //播放copy手牌
        private List<Transform> _aniScards; //copy手牌
        /// <summary>
        /// Card id recorded by GetCard(string). Every discard path clears it.
        /// </summary>
        private string _curCareID = string.Empty;
        /// <summary>
        /// PlayACard sets these two so StopCurPlayCard can jump the running clip to _curScript.End.
        /// </summary>
        private bool _isPlaycard = false;
        private ActionScript _curScript = null;
        /// <summary>
        /// Tile count the last step of the staged deal shows.
        /// </summary>
        private int _effectCount = 0;
        /// <summary>
        /// Indexed by seat: seats 0 and 1 get the right-hand names and seats 2 and 3 the left-hand
        /// names.
        /// </summary>
        private string[] bgName = new string[] { "bg_right", "bg_right", "bg_left", "bg_left" };
        private string[] zaName = new string[] { "bg_zaright", "bg_zaright", "bg_zaleft", "bg_zaleft" };
        /// <summary>
        /// Material key for the tile backs shown on hand tiles.
        /// </summary>
        private string strBg = string.Empty;
        private string strZaBg = string.Empty;
        private bool _PlayDownCardEffect = false;   //是不是可以播放下牌的特效
        /// <summary>
        /// Clip last played on the discard object. StopCurPlayCard replays it at its end time.
        /// </summary>
        private string _curAniName = string.Empty;
        /// <summary>
        /// Invoked by HuFinish 0.3 seconds after the win clip's length has passed.
        /// </summary>
        public Action actionFinish;

        public GamePlayer()
        {
        }

		/// <summary>
		/// Convert.ToInt32 throws FormatException if the root name is not an integer, and a value
		/// outside 0 to 3 fails the array lookups below. The three hand prefabs and the discard
		/// prefab are instantiated under "hand" and "discard".
		/// </summary>
		public GamePlayer(Transform root, GameObject left, GameObject right, GameObject mj, GameObject dis, int[] alist)
		{
            _root = root;
            _site = Convert.ToInt32(root.name);
            strBg = bgName[_site];
            strZaBg = zaName[_site];
            // Seats 0 and 2 get horizontal discard rows and the other two seats vertical ones.
            if (_root.name.Equals("0")
                || _root.name.Equals("2"))
            {
                MaxCount = Constant.HORIZONTAL;
            }
            else
            {
                MaxCount = Constant.VERTICAL;
            }
            _leftHand = NGUITools.AddChild(_root.Find("hand").gameObject, left);
            _rightHand = NGUITools.AddChild(_root.Find("hand").gameObject, right);
            _mahjong = NGUITools.AddChild(_root.Find("hand").gameObject, mj);
            _scards = new List<Transform>();
            // Every hand tile starts hidden and shows a tile back.
            foreach (Transform mad in _mahjong.transform)
            {
                mad.gameObject.SetActive(false);
                mad.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(strBg);
                _scards.Add(mad);
            }
            // Reversing makes index 0 the last child, which CardPosition and the win code depend
            // on.
            _scards.Reverse();
            _discard = NGUITools.AddChild(_root.Find("discard").gameObject, dis);
            _actionList = alist;
            _discards = new Dictionary<int, List<GameObject>>();
            _donwCards = new List<ShowCardInfo>();
		}
		//左手
		public GameObject LeftHand
		{
			get { return _leftHand; }
		}
		//右手
		public GameObject RightHand
		{
			get { return _rightHand; }
		}
		//个人手牌
		public GameObject Mahjong
		{
			get { return _mahjong; }
		}
		//个人出牌
		public GameObject Discard
		{
			get { return _discard; }
		}
		//下牌
		public List<ShowCardInfo> DownCards
		{
			get { return _donwCards; }
		}

        /// <summary>
        /// Calls Destory on each meld before emptying the list, so the meld objects go away along
        /// with their entries.
        /// </summary>
        public void ClearDownCards()
        {
            foreach (ShowCardInfo info in _donwCards)
            {
                info.Destory();
            }
            _donwCards.Clear();
        }

		//牌局开始的时候
		public void InitCard(List<string> cards)
		{
			Transform hand = _mahjong.transform;
		}
		//刚开始打乱的牌局
		public void InitCard(int count)
		{
            if (!_mahjong.activeSelf)
            {
                _mahjong.SetActive(true);
            }
            int downCardCount = 0;          //下牌的数量
            if (_donwCards.Count != 0)
            {
                downCardCount = _donwCards.Count * 3;
            }
            // Tiles go in ascending order because RefreshHandCardShadow reads the visibility of
            // the slot before each one, which must already be settled.
            for (int i = 0; i < count; i++)
            {
                if (_scards.Count > 0 && (i + downCardCount) < Constant.MAXCOUNT)
                {
                    _scards[i + downCardCount].GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(strBg);
                    _scards[i + downCardCount].gameObject.SetActive(true);
                    RefreshHandCardShadow(i + downCardCount);
                }
            }
		}

        /// <summary>
        /// 播发麻将牌的动画，使用在开局后，需要播放手牌动画的时候使用
        /// </summary>
        /// <param name="count"></param>
        public void EffectCard(int count)
        {
            if (count == 0)
            {
                _mahjong.SetActive(false);
                return;
            }
            if(!_mahjong.activeSelf)
            {
                _mahjong.SetActive(true);
            }
            _effectCount = count;
            WaitForEffect();
        }

        /// <summary>
        /// First stage. Unlike the later stages it has no length check, so it needs at least four
        /// entries in _scards.
        /// </summary>
        private void WaitForEffect()
        {
            for (int i = 0; i < 4; i++)
            {
                    _scards[i].gameObject.SetActive(true);
                    RefreshHandCardShadow(i);
            }
            CoroutineManager.Instance.Play(150.0f / 1000.0f, WaitForEffectStepOne);
        }

        /// <summary>
        /// Second stage. If fewer than eight tiles exist it returns before scheduling the next
        /// stage, which ends the chain.
        /// </summary>
        private void WaitForEffectStepOne()
        {
            if(_scards == null || _scards.Count < 8)
            {
                return;
            }
            for (int i = 0; i < 8; i++)
            {
                if (_scards.Count > i && _scards[i] != null)
                {
                    _scards[i].gameObject.SetActive(true);
                    RefreshHandCardShadow(i);
                }
            }
            CoroutineManager.Instance.Play(150.0f / 1000.0f, WaitForEffectStepTwo);
        }

        /// <summary>
        /// Third stage. It shows 12 tiles, then schedules the final one 150 ms later.
        /// </summary>
        private void WaitForEffectStepTwo()
        {
            if (_scards == null || _scards.Count < 12)
            {
                return;
            }
            for (int i = 0; i < 12; i++)
            {
                if (_scards.Count > i && _scards[i] != null)
                {
                    _scards[i].gameObject.SetActive(true);
                    RefreshHandCardShadow(i);
                }
            }
            CoroutineManager.Instance.Play(150.0f / 1000.0f, WaitForEffectFinish);
        }

        /// <summary>
        /// Final stage. It shows _effectCount tiles. If count is 13 the sequence is 4, 8, 12, 13;
        /// if count is below 12 this stage only repeats work already done.
        /// </summary>
        private void WaitForEffectFinish()
        {
            if (_scards == null || _scards.Count < _effectCount)
            {
                return;
            }
            for (int i = 0; i < _effectCount; i++)
            {
                if (_scards.Count > i && _scards[i] != null)
                {
                    _scards[i].gameObject.SetActive(true);
                    RefreshHandCardShadow(i);
                }
            }
        }
        
		//摸牌
		public void GetCard()
		{
			_scards[Constant.MAXCOUNT - 1].gameObject.SetActive(true);
            RefreshHandCardShadow(Constant.MAXCOUNT - 1);
		}

		//摸牌
		public void GetCard(string msg)
		{
			_curCareID = msg;
		}

		/// <summary>
		/// Places a discard in the next slot of the current row, plays that slot's clip from
		/// script.Start, and schedules the cleanup and the sound. It returns the slot transform
		/// that now shows cardid.
		/// </summary>
		public Transform PlayACard(string cardid)
		{
            // For example, with a MaxCount of 8 the ninth discard has _count 8: curIndex is 0 and
            // 8 / 8 = 1 exceeds _line 0, so ChangeLine runs first and the tile goes into slot 1 of
            // the new row.
            int curIndex = _count % MaxCount;
            if ((_count / MaxCount) > _line)
            {
                ChangeLine();
            }
            // Hides the draw slot, since the tile being discarded leaves the hand.
            _scards[Constant.MAXCOUNT - 1].gameObject.SetActive(false);
            _curCareID = string.Empty;
            _discard.gameObject.SetActive(true);
            ActionScriptProxy aProxy = GameFacade.Instance.RetrieveProxy("ActionScriptProxy") as ActionScriptProxy;
            
            // Slot children are named by the fixed prefix plus the 1-based slot number. A missing
            // slot makes Find return null and the next line throw.
            Transform outCard = _discard.transform.Find("Mahjong_H_______0" + (curIndex + 1).ToString()).transform;
            (outCard.GetComponent<Renderer>()).material = GameManage.Instance.GetNormalMaterial(cardid);
            (outCard.GetComponent<Renderer>()).material.renderQueue = 1700;

            // The clip is picked by the position of a key in TypeAnis.Keys, so it depends on that
            // dictionary's enumeration order. _line must be below _actionList.Length, and the
            // entry must be below the key count.
            string[] strs = new string[aProxy.TypeAnis.Keys.Count];
            aProxy.TypeAnis.Keys.CopyTo(strs, 0);
            string aniName = strs[_actionList[_line]];
            _curAniName = aniName;
            // The per-slot ActionScript supplies the timings used here: Start, During, DownLength,
            // Down and End.
            ActionScript script = aProxy.TypeAnis[aniName][curIndex];
            _discard.GetComponent<Animation>()[aniName].time = script.Start;
            _discard.transform.Find("Hand_mo_R").gameObject.SetActive(true);
            _discard.GetComponent<Animation>().Play(aniName);

            _isPlaycard = true;
            _curScript = script;
            
            // After During seconds, WaitForPlay stops the clip at its end and hides the hand
            // model.
            CoroutineManager.Instance.Play(script.During, WaitForPlay, _discard.GetComponent<Animation>());
            // The landing sound starts 0.3 seconds before DownLength.
            Main.instance.StartCoroutine(PlayCardSound(script.DownLength-0.3f, aniName, curIndex));
            // _count moves on before the shadow refresh, but the slot number passed is the one
            // computed above. Passing false makes the seat coroutines wait Down - Start before
            // updating the neighbour.
            _count++;
            RefreshShadow(outCard, curIndex + 1, script,false);
            return outCard;
		}

        /// <summary>
        /// 出牌的瞬间是否播放牌排序的声音
        /// </summary>
        /// <param name="aniName"></param>
        /// <param name="index"></param>
        private bool IsPlayCardSortSound(string aniName, int index)
        {
            if (aniName == "01" && index == 8)
            {
                return true;
            }
            else if (aniName == "02" && index == 4)
            {
                return true;
            }
            else if (aniName == "03")
            {
                if (index == 4
                    || index == 8)
                {
                    return true;
                }
            }
            else if (aniName == "04" && index == 4)
            {
                return true;
            }
            else if (aniName == "05" && index == 3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// After the delay it always plays TheCardsHight. It adds CardSort for the pairs in
        /// IsPlayCardSortSound and CardSortMore for clip "01" at slot 5.
        /// </summary>
        private IEnumerator PlayCardSound(float delayTime, string aniName, int index)
        {
            yield return new WaitForSeconds(delayTime);
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.TheCardsHight);
            if (IsPlayCardSortSound(aniName, index))
            {
                MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.CardSort);
            }
            if (aniName == "01" && index == 5)
            {
                MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.CardSortMore);
            }
        }
        /// <summary>
        /// 恢复牌桌的时候用
        /// </summary>
        /// <returns></returns>
        public IEnumerator StopCurPlayCard()
		{
            if (_isPlaycard)
            {
                _isPlaycard = false;
                if (_discard == null)
                {
                    yield break;
                }
                _discard.GetComponent<UnityEngine.Animation>().Stop();
                _discard.GetComponent<Animation>()[_curAniName].time = _curScript.End;
                _discard.GetComponent<Animation>().Play(_curAniName);
                yield return null;
                if (_discard == null)
                {
                    yield break;
                }
                _discard.GetComponent<UnityEngine.Animation>().Stop();
            }
            yield return null;
		}

        /// <summary>
        /// 刷新出牌显示的影子
        /// </summary>
        /// <param name="root"></param>
        /// <param name="index"></param>
        /// <param name="script"></param>
        /// <param name="immediately"></param>
        public void RefreshShadow(Transform root, int index, ActionScript script, bool immediately)
        {
            switch ((PlayerSite)_site)
            {
                case PlayerSite.MySite:
                    {
                        Main.instance.StartCoroutine(MySiteShadow(root, index, script, immediately));
                        break;
                    }
                case PlayerSite.Right:
                    {
                        Main.instance.StartCoroutine(RightShadow(root, index, script, immediately));
                        break;
                    }
                case PlayerSite.Opposite:
                    {
                        OppositeShadow(root, index);
                        break;
                    }
                case PlayerSite.Left:
                    {
                        Main.instance.StartCoroutine(LeftShadow(root, index, script, immediately));
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Slot 1 first clears every discard shadow. The new tile shows L_1, and after the delay
        /// the previous slot swaps L_1 for L_2. Any exception from a missing child is caught and
        /// ignored.
        /// </summary>
        private IEnumerator LeftShadow(Transform root, int index, ActionScript script, bool immediately)
        {
            if (index == 1)
            {
                InitShadow();

            }
            root.FindChild("shadows/Mahjong_shadow_L_1").gameObject.SetActive(true);
            // With immediately set the wait is zero. Otherwise it lasts from the clip start to the
            // moment the tile lands.
            float time = immediately ? 0 : script.Down - script.Start;
            yield return new WaitForSeconds(time);
            try
            {
                if (_discard == null)
                {
                    yield break;
                }
                switch (index)
                {
                    case 1:
                        break;
                    default:
                        _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_L_2").gameObject.SetActive(true);
                        _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_L_1").gameObject.SetActive(false);
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Slot 1 shows R_2 with no delay. Later slots show R_4, wait, then change the previous
        /// tile: slot 1 goes from R_2 to R_1 and others go from R_4 to R_3. Each tile's shadow
        /// therefore reflects whether it opens the row and whether a tile follows it.
        /// </summary>
        private IEnumerator RightShadow(Transform root, int index, ActionScript script, bool immediately)
        {
            switch (index)
            {
                case 1:
                    InitShadow();
                    root.FindChild("shadows/Mahjong_shadow_R_2").gameObject.SetActive(true);
                    break;
                default:
                    root.FindChild("shadows/Mahjong_shadow_R_4").gameObject.SetActive(true);
                    float time = immediately ? 0 : script.Down - script.Start;
                    yield return new WaitForSeconds(time);
                    try
                    {
                        if (_discard == null)
                        {
                            yield break;
                        }
                        switch (index)
                        {
                            case 1:
                                break;
                            case 2:
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_R_1").gameObject.SetActive(true);
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_R_2").gameObject.SetActive(false);
                                break;
                            default:
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_R_3").gameObject.SetActive(true);
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_R_4").gameObject.SetActive(false);
                                break;
                        }
                    }
                    catch { }
                    break;
            }
        }

        /// <summary>
        /// Applies no neighbour update: the first slot shows T_1 and every later slot shows T_2.
        /// </summary>
        private void OppositeShadow(Transform root, int index)
        {
            if (index == 1)
            {
                InitShadow();
                root.FindChild("shadows/Mahjong_shadow_T_1").gameObject.SetActive(true);
            }
            else
            {
                root.FindChild("shadows/Mahjong_shadow_T_2").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same pattern as RightShadow with D names. Slot 1 starts on D_1 and becomes D_2 once
        /// followed, and later slots start on D_4 and become D_3.
        /// </summary>
        private IEnumerator MySiteShadow(Transform root, int index, ActionScript script, bool immediately)
        {
            switch (index)
            {
                case 1:
                    InitShadow();
                    root.FindChild("shadows/Mahjong_shadow_D_1").gameObject.SetActive(true);
                    break;
                default:
                    root.FindChild("shadows/Mahjong_shadow_D_4").gameObject.SetActive(true);
                    float time = immediately ? 0 : script.Down - script.Start;
                    yield return new WaitForSeconds(time);
                    try
                    {
                        if (_discard == null)
                        {
                            yield break;
                        }
                        switch (index)
                        {
                            case 1:
                                break;
                            case 2:
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_D_2").gameObject.SetActive(true);
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_D_1").gameObject.SetActive(false);
                                break;
                            default:
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_D_3").gameObject.SetActive(true);
                                _discard.transform.Find("Mahjong_H_______0" + (index - 1) + "/shadows/Mahjong_shadow_D_4").gameObject.SetActive(false);
                                break;
                        }
                    }
                    catch { }
                    break;
            }
        }

        /// <summary>
        /// Hides every shadow under each _discard child whose name contains "Mahjong", clearing the
        /// shadows left by the previous row. Each such child needs a "shadows" child, or the loop
        /// throws.
        /// </summary>
        private void InitShadow()
        {
            foreach (Transform t in _discard.transform)
            {
                if (t.gameObject.name.Contains("Mahjong"))
                {
                    foreach (Transform r in t.FindChild("shadows"))
                    {
                        r.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 重连动画
        /// </summary>
        /// <param name="cards"></param>
        /// <param name="done"></param>
        public void Restitution(string cards, Action done)
        {
            List<string> CardList = new List<string>(cards.Split(','));
            CoroutineManager.Instance.DealRestitution(CardList, done, new CoroutineManager.DealCard(DealCard));
        }

        /// <summary>
        /// Rebuilds discards in a loop. Each card goes through the same slot and row logic as
        /// PlayACard, but its clip is set to script.End and its shadows are set immediately. One
        /// frame later the clip is stopped and the hand model hidden. done runs after the last
        /// card.
        /// </summary>
        private IEnumerator PlayACard(string strs, Action done)
        {
            string[] cards = strs.Split(',');
            ActionScriptProxy aProxy = GameFacade.Instance.RetrieveProxy("ActionScriptProxy") as ActionScriptProxy;
            for (int i = 0; i < cards.Length; i++)
            {
                string cardid = cards[i];
                int curIndex = _count % MaxCount;
                if ((_count / MaxCount) > _line)
                {
                    ChangeLine();
                }

                _scards[Constant.MAXCOUNT - 1].gameObject.SetActive(false);
                _curCareID = string.Empty;
                _discard.gameObject.SetActive(true);

                _discard.transform.Find("Mahjong_H_______0" + (curIndex + 1).ToString()).transform.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(cardid);

                string[] strs_ = new string[aProxy.TypeAnis.Keys.Count];
                aProxy.TypeAnis.Keys.CopyTo(strs_, 0);
                string aniName = strs_[_actionList[_line]];
                _curAniName = aniName;
                ActionScript script = aProxy.TypeAnis[aniName][curIndex];
                _discard.GetComponent<Animation>()[aniName].time = script.End;//初始值值应为 End
                _discard.GetComponent<Animation>().Play(aniName);
                _count++;
                RefreshShadow(_discard.transform.Find("Mahjong_H_______0" + (curIndex + 1).ToString()), curIndex + 1, script, true);
                yield return null;
                if (_discard != null)
                {
                    _discard.GetComponent<Animation>().Stop();
                    _discard.transform.Find("Hand_mo_R").gameObject.SetActive(false);
                }
            }

            if (done != null)
            {
                done();
            }
        }

        /// <summary>
        /// 修改后的重连动画
        /// </summary>
        /// <param name="cardid"></param>
        /// <returns></returns>
        public Animation DealCard(string cardid)
        {
            int curIndex = _count % MaxCount;
            if ((_count / MaxCount) > _line)
            {
                ChangeLine();
            }

            _scards[Constant.MAXCOUNT - 1].gameObject.SetActive(false);
            _curCareID = string.Empty;
            _discard.gameObject.SetActive(true);

            ActionScriptProxy aProxy = GameFacade.Instance.RetrieveProxy("ActionScriptProxy") as ActionScriptProxy;

            _discard.transform.Find("Mahjong_H_______0" + (curIndex + 1).ToString()).transform.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(cardid);
            string[] strs_ = new string[aProxy.TypeAnis.Keys.Count];
            aProxy.TypeAnis.Keys.CopyTo(strs_, 0);
            string aniName = strs_[_actionList[_line]];
            _curAniName = aniName;
            ActionScript script = aProxy.TypeAnis[aniName][curIndex];
            Animation anima = _discard.GetComponent<Animation>();
            anima[aniName].time = script.End;//初始值值应为 End
            anima.Play(aniName);
            _count++;
            RefreshShadow(_discard.transform.Find("Mahjong_H_______0" + (curIndex + 1).ToString()), curIndex + 1, script, true);

            return anima;
        }

        //换行
        private void ChangeLine()
        {
            _line++;
            for (int i = 0; i < MaxCount; i++)
            {
                int idx = i + 1;
                GameObject tmp = _discard.transform.Find("Mahjong_H_______0" + idx.ToString()).gameObject;
                GameObject obj = GameObject.Instantiate(tmp);
                obj.transform.parent = _discard.transform.parent;
                obj.transform.position = tmp.transform.position;
                obj.transform.rotation = tmp.transform.rotation;
                obj.transform.localScale = tmp.transform.localScale;

                // The key is missing only on the first iteration, so every clone from one wrap
                // ends up in one list.
                if (_discards.ContainsKey(_line))
                {
                    _discards[_line].Add(obj);
                }
                else
                {
                    _discards.Add(_line, new List<GameObject>());
                    _discards[_line].Add(obj);
                }
            }

            // The live row is hidden until the next PlayACard or DealCard shows it again.
            _discard.gameObject.SetActive(false);
            // Vertical seats, and the first two rows on any seat, step the live row one unit along
            // local z. On horizontal seats from the third row on, the live row stays put. The
            // clones under the previous key are hidden and those under the current key take their
            // place, so only two rows show.
            if ((_line < 2) || (MaxCount == Constant.VERTICAL))
            {
                _discard.transform.localPosition += new Vector3(0.0f, 0.0f, 1.0f);
            }
            else
            {
                // For example, on a horizontal seat's third wrap _line becomes 2: the clones under
                // key 1 are hidden, and those under key 2 move to where key 1's clones stood.
                for (int i = 0; i < MaxCount; i++)
                {
                    _discards[_line - 1][i].SetActive(false);
                    _discards[_line][i].transform.localPosition = _discards[_line - 1][i].transform.localPosition;
                }
            }
        }

		public string CurCardID
		{
			get { return _curCareID; }
		}

		public string[] HandCards
		{
			get { return _handcards; }
			set { _handcards = value; }
		}

        /// <summary>
        /// Returns early if the Animation has been destroyed or no game room is current.
        /// StartCoroutine runs StopCurPlayCard up to its first yield at once, so it reads
        /// _isPlaycard before the next line clears it. With a win pending, the win display starts
        /// here.
        /// </summary>
        private void WaitForPlay(Animation ani)
        {
            if (ani == null || GameClient.GetCurGameRoom() == null)
            {
                return;
            }
            Main.instance.StartCoroutine(StopCurPlayCard());
            _isPlaycard = false;
            _discard.transform.Find("Hand_mo_R").gameObject.SetActive(false);
            if (isHu)
            {
                ShowAnimtion();
            }
        }

        /// <summary>
        /// Lays out the melds under down/&lt;i&gt;, creating any missing holder, and spaces them
        /// along z by the running sum of Distance. Distances 2 and 3 put holders at z 0 and 2. It
        /// then hides the meld slots and shows the hand tiles that follow them.
        /// </summary>
        public void UpdateCards()
        {
            int count = 0;
            if (_donwCards.Count != 0)
            {
                count = _donwCards.Count * 3;
                float dis = 0.0f;
                Transform downs = _root.Find("down");
                for (int i = 0; i < _donwCards.Count; i++)
                {
                    Transform temp = downs.Find(i.ToString());
                    if (temp == null)
                    {
                        GameObject obj = new GameObject();
                        temp = obj.transform;
                        temp.parent = downs;
                        temp.name = i.ToString();
                        temp.localScale = Vector3.one;
                        temp.localRotation = Quaternion.identity;
                    }
                    _donwCards[i].Down.parent = temp;
                    temp.localPosition = new Vector3(0.0f, 0.0f, dis);
                    _donwCards[i].Down.localScale = Vector3.one;
                    _donwCards[i].Down.localRotation = Quaternion.identity;
                    //播放别人上牌的特效
                    if (i == _donwCards.Count - 1 && _PlayDownCardEffect)
                    {
                        _donwCards[i].Down.localPosition = new Vector3(-0.5855f, 0.0f, -5.4663f);
                        _donwCards[i].Down.gameObject.SetActive(false);
                        _donwCards[_donwCards.Count - 1].PlayEffect();
                        _PlayDownCardEffect = false;
                        _donwCards[i].Down.gameObject.SetActive(true);
                    }
                    else
                    {
                        _donwCards[i].Down.localPosition = Vector3.zero;
                        _donwCards[i].Down.gameObject.SetActive(true);
                    }
                    dis += _donwCards[i].Distance;
                }
            }
            // For example, 1 meld and 10 cards hide indexes 0 to 2 and show 3 to 12. Slots past
            // that are left as they were.
            if (_handcards != null)
            {
                for (int i = 0; i < Constant.MAXCOUNT; i++)
                {
                    if (i < count)
                    {
                        _scards[i].gameObject.SetActive(false);
                        continue;
                    }
                    if ((i - count) < _handcards.Length)
                    {
                        _scards[i].gameObject.SetActive(true);
                        RefreshHandCardShadow(i);
                    }
                }
            }
        }

        /// <summary>
        /// 隐藏所有的影子
        /// </summary>
        public void HideAllShadow()
        {
            HideDiscardShadow();
            HideHandCardShadow();
            HideDownCardShadow();
        }

        /// <summary>
        /// 隐藏落下牌的影子
        /// </summary>
        public void HideDownCardShadow()
        {
            foreach (ShowCardInfo info in _donwCards)
            {
                info.HideShadow();
            }
        }

        /// <summary>
        /// 隐藏手牌的影子
        /// </summary>
        public void HideHandCardShadow()
        {
            HideHandCardShadow(_scards);
        }

        /// <summary>
        /// An exception stops the loop, and the tiles after the failing one keep their shadows.
        /// </summary>
        public void HideHandCardShadow(List<Transform> list)
        {
            try
            {
                foreach (Transform t in list)
                {
                    foreach (Transform r in t.FindChild("shadows"))
                    {
                        r.gameObject.SetActive(false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 隐藏出牌的影子
        /// </summary>
        public void HideDiscardShadow()
        {
            try
            {
                for (int i = 1; i <= 9; i++)
                {
                    Transform mj = _discard.transform.FindChild("Mahjong_H_______0" + i);
                    foreach (Transform r in mj.FindChild("shadows"))
                    {
                        r.gameObject.SetActive(false);
                    }
                    Transform root = _discard.transform.parent;
                    foreach (Transform t in root)
                    {
                        if (t.name.Contains("Mahjong"))
                        {
                            foreach (Transform r in t.FindChild("shadows"))
                            {
                                r.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 显示手牌的影子
        /// </summary>
        /// <param name="index"></param>
        private void RefreshHandCardShadow(int index)
        {
            bool isTrue = false;
            if (index == 0)
            {
                isTrue = true;
            }
            else
            {
                int temp = index - 1;
                isTrue = !_scards[temp].gameObject.activeSelf;
            }
            switch ((PlayerSite)_site)
            {
                // On this seat only one shadow is turned on and none are turned off: L_1 on the
                // draw slot and L_2 elsewhere.
                case PlayerSite.Left:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_L_1").gameObject.SetActive(true);
                        }
                        else
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_L_2").gameObject.SetActive(true);
                        }
                        break;
                    }
                case PlayerSite.MySite:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_D_1").gameObject.SetActive(true);
                        }
                        else if (index == Constant.MAXCOUNT - 2)
                        {
                            if (isTrue)
                            {
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_1").gameObject.SetActive(true);
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_2").gameObject.SetActive(false);
                            }
                            else
                            {
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_1").gameObject.SetActive(false);
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_2").gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            if (isTrue)
                            {
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_3").gameObject.SetActive(true);
                                if (_scards[index].FindChild("shadows/Mahjong_shadow_li_D_4") != null)
                                {
                                    _scards[index].FindChild("shadows/Mahjong_shadow_li_D_4").gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_3").gameObject.SetActive(false);
                                _scards[index].FindChild("shadows/Mahjong_shadow_li_D_4").gameObject.SetActive(true);
                            }
                        }
                        break;
                    }
                case PlayerSite.Opposite:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_T_1").gameObject.SetActive(true);
                        }
                        else if (isTrue)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_T_2").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_T_1").gameObject.SetActive(true);
                        }
                        else
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_T_1").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_T_2").gameObject.SetActive(true);
                        }
                        break;
                    }
                // The run-start test comes before the second-to-last test, so a second-to-last
                // tile that opens a run gets R_2 instead of R_3.
                case PlayerSite.Right:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_5").gameObject.SetActive(true);
                        }
                        else if (isTrue)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_3").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_1").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_2").gameObject.SetActive(true);
                        }
                        else if (index == Constant.MAXCOUNT - 2)
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_1").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_2").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_3").gameObject.SetActive(true);
                        }
                        else
                        {
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_2").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_3").gameObject.SetActive(false);
                            _scards[index].FindChild("shadows/Mahjong_shadow_li_R_1").gameObject.SetActive(true);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 显示胡牌手牌的影子
        /// </summary>
        /// <param name="index"></param>
        private void ChangeHandCardShadow(int index)
        {
            if (!_aniScards[index].gameObject.activeSelf)
            {
                return;
            }
            bool isTrue = false;
            if (index == 0)
            {
                isTrue = true;
            }
            else
            {
                int temp = index - 1;
                isTrue = !_aniScards[temp].gameObject.activeSelf;
            }
            foreach (Transform r in _aniScards[index].FindChild("shadows"))
            {
                r.gameObject.SetActive(false);
            }
            switch ((PlayerSite)_site)
            {
                case PlayerSite.Left:
                    {
                        // On this seat the last two slots share one variant, whatever their
                        // neighbours.
                        if (index >= Constant.MAXCOUNT - 2)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_3_1").gameObject.SetActive(true);
                        }
                        else
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_3_2").gameObject.SetActive(true);
                        }
                        break;
                    }
                case PlayerSite.MySite:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_0_2").gameObject.SetActive(true);
                        }
                        else if (index == Constant.MAXCOUNT - 2)
                        {
                            if (isTrue)
                            {
                                _aniScards[index].FindChild("shadows/Mahjong_shadow_H_0_2").gameObject.SetActive(true);
                            }
                            else
                            {
                                _aniScards[index].FindChild("shadows/Mahjong_shadow_H_0_3").gameObject.SetActive(true);
                            }
                        }
                        else if (isTrue)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_0_4").gameObject.SetActive(true);
                        }
                        else
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_0_1").gameObject.SetActive(true);
                        }
                        break;
                    }
                case PlayerSite.Opposite:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_2_1").gameObject.SetActive(true);
                        }
                        else if (isTrue)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_2_1").gameObject.SetActive(true);
                        }
                        else
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_2_2").gameObject.SetActive(true);
                        }
                        break;
                    }
                case PlayerSite.Right:
                    {
                        if (index == Constant.MAXCOUNT - 1)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_1_3").gameObject.SetActive(true);
                        }
                        else if (isTrue)
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_1_2").gameObject.SetActive(true);
                        }
                        else
                        {
                            _aniScards[index].FindChild("shadows/Mahjong_shadow_H_1_1").gameObject.SetActive(true);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 展示牌
        /// </summary>
        /// <param name="cards"></param>
        public void ShowCards(string[] cards)
        {
            _handcards = cards;
            int count = 0;
            if (_donwCards.Count != 0)
            {
                count = _donwCards.Count * 3;
                Transform downs = _root.Find("down");
                for (int i = 0; i < _donwCards.Count; i++)
                {
                        _donwCards[i].Init();
                }
            }
            _mahjong.gameObject.SetActive(true);
        }

        /// <summary>
        /// 处理胡牌
        /// </summary>
        /// <param name="site">胡的座位号码，－1表示不能放炮，4表示别人放炮</param>
        public void HuPai(int site)
        {
            isHu = true;
            _leftHand.gameObject.SetActive(true);
           _rightHand.gameObject.SetActive(true);
            _mahjong.gameObject.SetActive(true);
            // Each cloned tile is reset to a tile back below, and its real face is copied in later
            // by ChangeCardMatrial or ShowHUCard.
            _aniModels = NGUITools.AddChild(_root.Find("hand").gameObject, _mahjong);
            _aniScards = new List<Transform>();
            foreach (Transform mad in _aniModels.transform)
            {
                mad.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(strBg);
                _aniScards.Add(mad);
            }
            _aniScards.Reverse();
            _mahjong.gameObject.SetActive(false);
            
            if (site == -1)
            {
                Animation anim1 = _rightHand.GetComponent<Animation>();
                _rightHand.transform.localPosition = Vector3.zero;
                anim1.Play("03_R");
                AnimationClip clip = anim1.GetClip("03_R");
                if (_aniModels != null)
                {
                    _aniModels.GetComponent<Animation>().Play("03_MJ");
                }
                // The sound comes 0.4 seconds before the right-hand clip ends. WaitForPlay runs
                // 0.7 seconds after it ends and, with isHu still set, starts ShowAnimtion.
                // ShowHUCard runs at 0.5 seconds.
                CoroutineManager.Instance.Play(clip.length - 0.4f, PlayHuPaiSound);
                CoroutineManager.Instance.Play(clip.length + 0.7f, WaitForPlay, anim1);
                CoroutineManager.Instance.Play(0.5f, ShowHUCard);
            }
            else
            {
                // Site 4 hides the copy's first child, which is the draw slot by the reversed
                // ordering.
                if (site == 4 && _aniModels != null)
                {
                    _aniModels.transform.GetChild(0).gameObject.SetActive(false);
                }
                ShowAnimtion();
            }
        }

        /// <summary>
        /// Puts the last card id on child 0 of both the hand and the copy, so _handcards must be
        /// non-empty here. It then plays WinByOwnDrawShowCard and schedules PlayWinSound 0.5
        /// seconds later.
        /// </summary>
        private void PlayHuPaiSound()
        {
            _mahjong.transform.GetChild(0).GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(_handcards[_handcards.Length - 1]);
            _aniModels.transform.GetChild(0).GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(_handcards[_handcards.Length - 1]);
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.WinByOwnDrawShowCard);
            CoroutineManager.Instance.Play(0.5f, PlayWinSound);
        }

        /// <summary>
        /// The Win sound plays only when the current game info reports WinSite 0.
        /// </summary>
        private void PlayWinSound()
        {
            MahjongGameProxy mProxy = GameFacade.Instance.RetrieveProxy("MahjongGameProxy") as MahjongGameProxy;
            if (mProxy.CurInfo.WinSite == 0)
            {
                MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.Win);
            }
        }

        /// <summary>
        /// Copies the hand's child 0 material to the copy at that moment, then refreshes the shadow
        /// of draw slot MAXCOUNT-1, which maps to child 0.
        /// </summary>
        private void ShowHUCard()
        {
            if (_aniModels != null)
            {
                _aniModels.transform.GetChild(0).GetComponent<Renderer>().material = _mahjong.transform.GetChild(0).GetComponent<Renderer>().material;
            }
            ChangeHandCardShadow(Constant.MAXCOUNT - 1);
        }

        /// <summary>
        /// 处理胡牌的显示
        /// </summary>
        public void ShowAnimtion()
        {
            if (_handcards == null || _handcards.Length == 0 || _aniModels == null)
            {
                return;
            }
            isHu = false;
            float time = 0.0f;
            Animation anim = _aniModels.GetComponent<Animation>();

            if (_handcards.Length >= 10 && _aniModels != null)
            {
                  _rightHand.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                  _leftHand.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                _aniModels.GetComponent<Animation>().Play("01_MJ");
                _leftHand.GetComponent<Animation>().Play("01_L");
                _rightHand.GetComponent<Animation>().Play("01_R");
                time = anim.GetClip("01_MJ").length;
            }
            else if (_handcards.Length >= 4 && _aniModels != null)
            {
                   _rightHand.transform.localPosition = new Vector3(-1.0f,0.0f, 0.0f);
                if (_handcards.Length >= 7)//第五张牌胡
                {
                    _leftHand.transform.localPosition = new Vector3(-1.2f, 0.0f, 0.0f);
                }
                else if (_handcards.Length >= 4)//第五张牌后就摸着牌就胡
                {
                        _leftHand.transform.localPosition = new Vector3(-3.0f, 0.0f, 0.0f);
                }
                    _aniModels.transform.GetComponent<Animation>().Play("02_MJ");
                    _leftHand.transform.GetComponent<Animation>().Play("02_L");
                    _rightHand.transform.GetComponent<Animation>().Play("02_R");
                    time = anim.GetClip("02_MJ").length;
            }
            else {
                  _rightHand.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                  _leftHand.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                if (_aniModels != null)
                {
                    _aniModels.transform.GetComponent<Animation>().Play("04_MJ");
                }
                _rightHand.transform.GetComponent<Animation>().Play("04_R");
                time = anim.GetClip("04_MJ").length;
            }
            // The push sound plays after 350 ms, materials are swapped at 0.5 seconds, and
            // HuFinish runs 0.3 seconds after the copy's clip length.
            Main.instance.StartCoroutine(PlayPushCard());
            CoroutineManager.Instance.Play(0.5f, ChangeCardMatrial);
            CoroutineManager.Instance.Play(time + 0.3f, HuFinish);
        }

        private IEnumerator PlayPushCard()
        {
            yield return new WaitForSeconds(350.0f / 1000.0f);
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.PushCard);
        }

        /// <summary>
        /// Gives the visible hand slots the ids in _handcards, in ascending slot order, so hidden
        /// meld slots are skipped. It then copies every child's material from the hand to the copy
        /// and sets the copy's shadows. Both objects need at least MAXCOUNT children.
        /// </summary>
        private void ChangeCardMatrial()
        {
            if (_aniModels != null)
            {
                int count = 0;
                for (int i = 0; i < Constant.MAXCOUNT; i++)
                {
                    if (_scards[i].gameObject.activeSelf && _handcards.Length > count)
                    {
                        _scards[i].GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(_handcards[count++]);
                    }
                }
                for (int i = 0; i < Constant.MAXCOUNT; i++)
                {
                    _aniModels.transform.GetChild(i).GetComponent<Renderer>().material = _mahjong.transform.GetChild(i).GetComponent<Renderer>().material;
                    ChangeHandCardShadow(i);
                }
            }
        }

        /// <summary>
        /// After the delay, copies the hand's child 0 material onto the copy's child 0.
        /// </summary>
        private IEnumerator ChangeHuCardMatrial(float time)
        {
            yield return new WaitForSeconds(time);
            if (_aniModels != null)
            {
                _aniModels.transform.GetChild(0).GetComponent<Renderer>().material = _mahjong.transform.GetChild(0).GetComponent<Renderer>().material;
            }
        }

        /// <summary>
        /// Returns the seat to its empty state: hands and copy hidden, all hand tiles hidden, melds
        /// destroyed, and discard counters zeroed.
        /// </summary>
        public void ResetCard()
        {
            if (_aniModels != null)
            {
                _leftHand.SetActive(false);
                _aniModels.SetActive(false);
                 _rightHand.SetActive(false);
            }
           for (int i = 0; i < _scards.Count; i++)
            {
                if (_scards[i] != null)
                {
                    _scards[i].gameObject.SetActive(false);
                }
            }
            ClearDownCards();
            _line = 0;
            _count = 0;
            if (_discard != null)
            {
                // Destroys every sibling after the parent's first child, which removes the
                // ChangeLine clones as long as _discard is child 0.
                while (_discard.transform.parent.childCount > 1)
                {
                    GameObject.DestroyImmediate(_discard.transform.parent.GetChild(1).gameObject);
                }
                _discard.transform.localPosition = Vector3.zero;
                _discard.gameObject.SetActive(false);
            }
            _discards.Clear();

            if (_aniModels != null)
            {
                GameObject.DestroyImmediate(_aniModels);
                _aniModels = null;

                // The hand tiles return to tile backs only when a win copy existed, because only
                // the win path changes their materials.
                foreach (Transform mad in _mahjong.transform)
                {
                    mad.gameObject.SetActive(false);
                    mad.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(strBg);
                }
            }
        }

        /// <summary>
        /// 是不是要播放下牌的动画
        /// </summary>
        public bool PlayDownCardEffect
        {
            set
            {
                _PlayDownCardEffect = value;
            }
            get
            {
                return _PlayDownCardEffect;
            }
        }

        private void HuFinish()
        {
            if (actionFinish != null)
            {
                actionFinish();
            }
        }

        /// <summary>
        /// 返回牌的位置
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Vector3 CardPosition(int index)
        {
            Vector3 vet = Vector3.zero;
            if (_mahjong != null)
            {
                vet = _mahjong.transform.GetChild(Constant.MAXCOUNT - index).transform.position;
            }
            return vet;
        }

        /// <summary>
        /// 是否有钻
        /// </summary>
        /// <returns></returns>
        public bool IsHaveZuan()
        {
            bool isHave = false;
            foreach (ShowCardInfo info in _donwCards)
            { 
                if(info.Type == ShowCardType.ZUAN)
                {
                    isHave = true;
                    break;
                }
            }
            return isHave;
        }

        /// <summary>
        /// 是否有扁
        /// </summary>
        /// <returns></returns>
        public bool IsHaveBian()
        {
            bool isHave = false;
            foreach (ShowCardInfo info in _donwCards)
            {
                if (info.Type == ShowCardType.BIAN)
                {
                    isHave = true;
                    break;
                }
            }
            return isHave;
        }
	}
}
