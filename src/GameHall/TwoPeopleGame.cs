/*
 * Handles the server messages of a two-seat mahjong table by overriding the MahjongGameBase hooks.
 * Each hook splits a comma- or semicolon-delimited string and writes the parts into the player
 * models (_pProxy), the game state (_gproxy) or BankerProxy, then drives the UI through
 * string-named notifications to the mediators. Asset loading is a chain of callbacks: banker UI,
 * then luck box UI, then the base load. The static MahjongGameBase._last, _lastID and _lastSite
 * hold the most recent discard, which PlayCard, CardEvent and Settlement compare against.
 * CardShape stores losesite and _huHandcards, which Settlement and HuAction read later, so it must
 * run before them.
 */
using PeldaVio.Comm;
using System;
using System.Collections.Generic;
using Common;

namespace GameHall
{
	 //两人麻将
    public class TwoPeopleGame:MahjongGameBase
    {
        #region 进入游戏接口与服务端交互

		/// <summary>
		/// Starts the load chain: the banker UI loads first, LoadBankerUIFinish then loads the luck
		/// box, and LoadLuckBoxFinish finally runs base.LoadAssets, so the base load waits for both
		/// UIs.
		/// </summary>
		public override void LoadAssets ()
		{
			SetBankerMediator setBanker = Facade.RetrieveMediator("SetBankerMediator") as SetBankerMediator;
			// The handler is attached before the load is requested, so it is already in place
			// whenever loadFinish is raised.
			setBanker.loadFinish += LoadBankerUIFinish;

			this.SendNotification("SetBankerMediatorload");
		}

		/// <summary>
		/// Detaches itself first, so a later banker UI load does not restart the chain, and then
		/// hides and loads the luck box the same way.
		/// </summary>
		void LoadBankerUIFinish()
		{
			SetBankerMediator setBanker = Facade.RetrieveMediator("SetBankerMediator") as SetBankerMediator;
			setBanker.loadFinish -= LoadBankerUIFinish;
			
			this.SendNotification("LuckBoxMediatorhide");
			
			LuckBoxMediator luckBox = Facade.RetrieveMediator("LuckBoxMediator") as LuckBoxMediator;
			luckBox.loadFinish += LoadLuckBoxFinish;
			
			this.SendNotification("LuckBoxMediatorload");
		}

		/// <summary>
		/// Last link of the chain: it detaches its handler and only then hands control to the base
		/// asset load.
		/// </summary>
		void LoadLuckBoxFinish()
		{
			LuckBoxMediator luckBox = Facade.RetrieveMediator("LuckBoxMediator") as LuckBoxMediator;
			luckBox.loadFinish -= LoadLuckBoxFinish;

			base.LoadAssets ();
		}

		/// <summary>
		/// Registers desk site 0 as the local seat and desk site 1 as the opposite seat in
		/// _players, then plays the player effect.
		/// </summary>
		public override void InitPlayerInfo()
		{
			base.InitPlayerInfo();

			for(int i = 0; i < 4; i++)
			{
				TableSite player = this._curTalbe.GetTableSiteByDSite(i);
				PeldaVio.Comm.GameMember member = player.m_player;
			}

			// Dictionary.Add throws ArgumentException if either key is already present, so
			// _players must not hold these seats when this runs.
			_players.Add(PlayerSite.MySite,this._curTalbe.GetTableSiteByDSite(0).m_player);
			_players.Add(PlayerSite.Opposite,this._curTalbe.GetTableSiteByDSite(1).m_player);

			PlayPlayerEffect();
		}

		/// <summary>
		/// 等待别的玩家
		/// </summary>
		public override void WaitPeople()
		{
			base.WaitPeople();

			// The seat is taken again only after a finished game or when the pile state reads 0.
			// IsGameFinish is cleared so the next call does not sit down again for the same
			// finished game.
			if(_gproxy.IsGameFinish || PeldaVio.GameHall.XDataMessage.m_GameClient.GetCurPaiduiState() == 0)
			{
				PeldaVio.GameHall.XDataMessage.click_site_down();

				_gproxy.IsGameFinish = false;

				GameProxy gp = Facade.RetrieveProxy("GameProxy") as GameProxy;

				// While the proxy is still waiting, the waiting indicator and the back-to-lobby
				// option are shown together; NetWorkDelayNotify shows the same pair.
				if(gp.IsWaiting){
					this.SendNotification("GameMenuMediatorshow waiting",true);
					this.SendNotification("GameMenuMediatorshow back lobby");
				}
			}
		}
		
		/// <summary>  
		/// 服务器通知开始游戏，开始发牌        
		/// </summary>   
		public override void DealCards(string msg)
		{
            // Resets the wall count to 64 before the base deal. InitGame also derives the
            // remaining count from 64 when it restores a game.
            _gproxy.Count = 64;
			base.DealCards(msg);
		    this.SendNotification("GameMenuMediatorshow info");
		}
		
		/// <summary>
		/// 初始化庄闲信息
		/// </summary>
		/// <param name="msg"></param>
		public override void InitPosition(string msg)
		{
			base.InitPosition(msg);

			// The message starts with one prefix character, which Substring(1) drops before the
			// rest is split on commas.
			this._gproxy.InitPositionTwo (msg);

			// At least 15 fields are needed. Fields 7–10 become the local seat's banker info and
			// fields 11–14 the opponent's; a shorter message throws IndexOutOfRangeException.
			string[] tmpSplit = msg.Substring(1).Split(',');

			BankerProxy banker = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
			banker.AddBankerInfo (new BankerInfo(PlayerSite.MySite,tmpSplit[7],tmpSplit[8],tmpSplit[9],tmpSplit[10]));
			banker.AddBankerInfo (new BankerInfo(PlayerSite.Opposite,tmpSplit[11],tmpSplit[12],tmpSplit[13],tmpSplit[14]));

			// When field 5 is "8" or "9" the waiting prompt is skipped; any other value shows it.
			if(tmpSplit[5] != "8" && tmpSplit[5] != "9")
			{
				this.SendNotification("SetBankerMediatorshow zuo la pao ti waiting");
			}
		}
		
		/// <summary>
		/// 玩家的基本信息
		/// </summary>
		public override void InitBanker(string cmd)
		{
			// Runs the base banker setup, then hands the same command to the two-player banker
			// parser.
			base.InitBanker(cmd);

			BankerProxy bProxy = GameFacade.Instance.RetrieveProxy("BankerProxy") as BankerProxy;
			bProxy.InitBankerTwo(cmd);
		}
        #region NEW
        static Dictionary<string, int> lq;
        static Dictionary<string, int> lr;
        /// <summary>
        /// 更新手牌
        /// </summary>
        public override void UpdateCards(string msg)
        {
            // Fields are split on ';'. Field 0 "0" means the local seat and any other value the
            // opponent. Field 1 is the hand: a comma list of card ids for the local seat, or only
            // a count for the opponent. Fields 2 and up are one meld each, parsed by ShowCardInfo.
            // Example: "0;11,12,13,14,15;" gives five hand cards and one meld built from the empty
            // last field.
            string[] msgCon = msg.Split(';');

            if (msgCon[0].Equals("0"))
            {

                #region 我的手牌数据解析

                string[] card = msgCon[1].Split(',');

                _pProxy.PlayerModels[PlayerSite.MySite].HandCards = card;

                // During ting restitution, a hand of 3n+2 cards (for example 5 or 14) has its last
                // card passed to GetCard as the extra card.
                if (_isRestitutionTing)
                {
                    if (card.Length % 3 == 2)
                    {
                        _pProxy.PlayerModels[PlayerSite.MySite].GetCard(card[card.Length - 1]);
                    }
                }

                // The melds are cleared before they are re-added, so repeated updates replace the
                // list rather than append to it.
                _pProxy.PlayerModels[PlayerSite.MySite].ClearDownCards();
                for (int i = 2; i < msgCon.Length; i++)
                {
                    if (msgCon[i] != null)
                    {
                        ShowCardInfo sCard = new ShowCardInfo(msgCon[i], PlayerSite.MySite);
                        _pProxy.PlayerModels[PlayerSite.MySite].DownCards.Add(sCard);
                    }
                }

                // The local hand view is only refreshed once _canUpdateCards is true, which
                // CardEvent sets.
                if (_canUpdateCards)
                {
                    this.SendNotification("HandCardMediatorupdate card");
                }

                #endregion

            }
            else
            {
                #region 他人的手牌数据解析

                PlayerSite site = PlayerSite.Opposite;

                // Only the opponent's card count is known. Each slot is filled with the literal
                // "bg", so a count of 13 yields 13 identical entries.
                int count = Convert.ToInt32(msgCon[1]);

                string[] tmpStr = new string[count];
                for (int i = 0; i < count; i++)
                { tmpStr[i] = "bg"; }
                _pProxy.PlayerModels[site].HandCards = tmpStr;

                _pProxy.PlayerModels[site].ClearDownCards();
                for (int i = 2; i < msgCon.Length; i++)
                {
                    if (msgCon[i] != null)
                    {
                        ShowCardInfo sCard = new ShowCardInfo(msgCon[i], site);
                        _pProxy.PlayerModels[site].DownCards.Add(sCard);
                    }
                }

                // The opponent model redraws itself here, whereas the local seat is redrawn
                // through the HandCardMediator notification above.
                _pProxy.PlayerModels[site].UpdateCards();

                #endregion
            }
        }

        /// <summary>
        /// 打牌
        /// </summary>
        public override void PlayCard(string msg)
        {
            // Message format is "seat,action,card". Seat "0" is the local player and anything else
            // the opponent. Action "0" is a normal discard, handled below. Any other code goes to
            // the meld and event path.
            string[] playCon = msg.Split(',');
            PlayerSite site = new PlayerSite();
            if (playCon[0].Equals("0"))
                site = PlayerSite.MySite;
            else
                site = PlayerSite.Opposite;

            if (site == PlayerSite.MySite)
            {
                // Re-enables the luck box buttons that CardEvent disables when the local seat's
                // turn begins.
                this.SendNotification("LuckBoxMediatorsetbtnboxenable", true);
                this.SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);


                if (playCon[1].Equals("1") || playCon[1].Equals("2") || playCon[1].Equals("4") || playCon[1].Equals("5") || playCon[1].Equals("5") || playCon[1].Equals("6") || playCon[1].Equals("7") || playCon[1].Equals("8"))
                {
                    MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.PengCardDown);
                }
            }
            if (playCon[1].Equals("9") || playCon[1].Equals("10"))
            {
                this.SendNotification("HandCardMediatorhidecancleting");
                if (site != 0)
                {
                    _pProxy.HideHuEffect();
                }
            }
            // userSex 1 selects the male voice; every other value, including 0, selects the female
            // voice.
            int seadId = _pProxy.Players[site].userSex;
            PersonSex mSex = new PersonSex();
            if (seadId == 1)
            { mSex = PersonSex.Man; }
            else
            { mSex = PersonSex.Women; }

            PlayEventSound(site, playCon[1]);

            List<int> list = new List<int>();
            #region 隐藏Button
            // Every play first clears the action buttons and the red highlight, so stale choices
            // from the previous CardEvent are not left on screen.
            this.SendNotification("HandCardMediatorhide button");
            _pProxy.HideRedEffect();
            #endregion
            // When a meld with code 1, 2, 6 or 7 takes the card that was last discarded (its id
            // matches _lastID), the discarded card gets the alpha material and its owner's current
            // play coroutine is stopped, so it no longer shows as a live discard.
            if (playCon[1].Equals("1") || playCon[1].Equals("2") || playCon[1].Equals("6") || playCon[1].Equals("7"))
            {

                if (MahjongGameBase._last != null)
                {
                    if (MahjongGameBase._lastID.Equals(playCon[2]))
                    {
                        var rr = MahjongGameBase._last.GetComponent<UnityEngine.Renderer>();
                        rr.material = GameManage.Instance.GetAlphaMaterial(MahjongGameBase._lastID);

                        Main.instance.StartCoroutine(_pProxy.PlayerModels[MahjongGameBase._lastSite].StopCurPlayCard());
                    }
                }
            }
            // Whether a hu prompt list exists decides which auto-play button state is set below: 2
            // when really ting, 3 when there is a prompt list without real ting, and 1 when there
            // is no prompt list.
            bool ishupromptList = PeldaVio.HhMjClient.TingPromptList.GetHuPromptList() != null;
            #region 进行牌操作牌信息
            #region 自己出牌数据
            // Discard path. PlayACard returns the discarded card's object; it is stored with its
            // id and seat in the static _last fields, so later melds, CardEvent and Settlement can
            // recognise it.
            if (playCon[1].Equals("0"))
            {
				MahjongSoundPlay.Instance.PlayCardSound(playCon[2],mSex,_pProxy.GetSoundNumber(site));

				MahjongGameBase._last = _pProxy.PlayerModels[site].PlayACard(playCon[2]);
				_pProxy.lastCard = MahjongGameBase._last;
				MahjongGameBase._lastID = playCon[2];
				MahjongGameBase._lastSite = site;

				// After the local seat discards, the ting views are reset and the hand is locked
				// until the next event allows play.
				if(site == PlayerSite.MySite)
				{
					SendNotification("HandCardMediatorshow look ting");
					SendNotification("DeskPlayerInfoMediatorshow ting");
					this.SendNotification("HandCardMediatorcancel ting");
					this.SendNotification("HandCardMediatorcan not play card",true);

					if (ishupromptList)
					{
						if (_gproxy.IsRealTing)
						{
							// With real ting, an already active TingAutoPlay only sets state 2. If
							// local auto-play is off, TingAutoPlay is switched on. If local
							// auto-play is on, the ting alert and UI auto-play are started
							// instead.
							if (_gproxy.TingAutoPlay)
							{
								this.SetAutoPlayButtonState(2);
							}
							else if (!_gproxy.LocalAutoPlay)
							{
								_gproxy.TingAutoPlay = true;
								this.SetAutoPlayButtonState(2);
							}
							else
							{
								this.PlayUpdateCard(playCon[2]);
								SendNotification("GameMenuMediatorshow sihu alert", false);
								this.SendNotification("HandCardMediatorstart play ting alert effect");

								//设置UI托管
								PeldaVio.HhMjClient.TableWin.SetUiAutoPlay(true);
							}
						}
						else
						{
							SetAutoPlayButtonState(3);
						}
					}
					else
					{
						this.SetAutoPlayButtonState(1);
					}
				}
				else if (ishupromptList)
				{
					if (_gproxy.IsRealTing)
					{
						this.SetAutoPlayButtonState(2);
					}
					else
					{
						this.SetAutoPlayButtonState(3);
					}
				}
				else
				{
					this.SetAutoPlayButtonState(1);
				}
			}

            #endregion
            else
            {

				// Non-discard events send [site as int, action code] to HandCardMediator.
				// Convert.ToInt32 throws FormatException if the action field is not numeric.
				list.Add((int)site);

				int PLAY = Convert.ToInt32(playCon[1]);

				list.Add(PLAY);

				this.SendNotification("HandCardMediatorcard event", list);

				// Codes 9, 10 and 11 stop here. They update no auto-play state and no melds.
				if (!playCon[1].Equals("9") && !playCon[1].Equals("10") && !playCon[1].Equals("11"))
				    {                    
				        if (ishupromptList)
				        {
				            if (_gproxy.IsRealTing)
				            {
				                this.SetAutoPlayButtonState(2);
				            }
				            else
				            {
				                this.SetAutoPlayButtonState(3);
				            }
				        }
				        else
				        {
				            this.SetAutoPlayButtonState(1);
				        }
                    //杠改碰
                    if (playCon[1].Equals("2") || playCon[1].Equals("3") || playCon[1].Equals("7") || playCon[1].Equals("8"))
                    {
                        for (int i = 0; i < _pProxy.PlayerModels[site].DownCards.Count; i++)
                        {
                            ShowCardInfo scard = _pProxy.PlayerModels[site].DownCards[i];
                            if (scard.Type == ShowCardType.PENG || scard.Type == ShowCardType.ZA)
                            {
                                if (scard.Cards[0].Equals(playCon[2]))
                                {
                                    scard.Destory();
                                    string tmp = string.Empty;
                                    switch (playCon[1])
                                    {
                                        case "2":
                                            tmp = playCon[1] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
                                            break;
                                        case "3":
                                            tmp = playCon[1] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
                                            break;
                                        case "7":
                                            tmp = "4" + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
                                            break;
                                        case "8":
                                            tmp = "5" + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
                                            break;
                                    }
                                    _pProxy.PlayerModels[site].DownCards[i] = new ShowCardInfo(tmp, site);
                                    // Only a model whose site value is not 0 is redrawn here; site
                                    // 0 is left to the notifications.
                                    if (site != 0)
                                    {
                                        _pProxy.PlayerModels[site].UpdateCards();
                                    }
                                    return;
                                }
                            }
                        }
                    }
				if(!_pProxy.PlayerModels.ContainsKey(site))
				{
					return;
				}
				if(_pProxy.PlayerModels[site].HandCards == null)
				{
					return;
				}
				// Either seat's hand is replaced by Length-3 "bg" placeholders, so 13 cards become
				// 10. A hand shorter than 3 gives a negative size, and new string[] throws
				// OverflowException.
				int temp = _pProxy.PlayerModels[site].HandCards.Length-3;
				string[] ss = new string[temp];
				for (int i = 0; i < temp; i++)
				{
					ss[i] = "bg";
				}
				_pProxy.PlayerModels[site].HandCards = ss;
				string tmps = string.Empty;
				// mm is the numeric value of the card id, used to build sequences. PadLeft(2,'0')
				// restores the two-digit form. With card "23", code 4 gives "6,22,23,24" and code
				// 5 gives "7,21,22,23". Code 1 gives "0,23,23,23" and code 6 gives "1,23,23,23". A
				// code not listed leaves tmps empty.
				int mm = Convert.ToInt32(playCon[2]);
				switch (playCon[1])
				{
					case "1":
						tmps = "0" + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
						break;
					case "2":
						tmps = playCon[1] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
						break;
					case "3":
						 tmps = playCon[1] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
						break;
					case "4":
						tmps = "6" + "," + (mm - 1).ToString().PadLeft(2, '0') + "," + playCon[2] + "," + (mm + 1).ToString().PadLeft(2, '0');
						break;
					case "5":
						if (playCon[2][1].Equals('2'))
						{
							tmps = "7" + "," + (mm - 2).ToString().PadLeft(2, '0') + "," + (mm - 1).ToString().PadLeft(2, '0') + "," + playCon[2];
						}
						else
						{
							tmps = "7" + "," + (mm - 2).ToString().PadLeft(2, '0') + "," + (mm - 1).ToString().PadLeft(2, '0') + "," + playCon[2];
						}
						break;
					case "6":
						tmps = "1" + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
						break;
					case "7":
						tmps = "4" + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
						break;
					case "8":
						tmps = "5" + "," + playCon[2] + "," + playCon[2] + "," + playCon[2] + "," + playCon[2];
						break;
				}
				// Only the opponent's new meld is flagged PlayDownCardEffect. The local seat gets
				// the meld without that flag.
				if (site != PlayerSite.MySite)
				{
					ShowCardInfo sCard = new ShowCardInfo(tmps, site);
					_pProxy.PlayerModels[site].DownCards.Add(sCard);
					_pProxy.PlayerModels[site].PlayDownCardEffect = true;
				}
				else
				{
					ShowCardInfo sCard = new ShowCardInfo(tmps, site);
					_pProxy.PlayerModels[site].DownCards.Add(sCard);
				}

				// After codes 4 or 5 for seat value 0, the hand is unlocked so a card can be
				// played.
				if (playCon[1].Equals("4") || playCon[1].Equals("5"))
				{
					if (site == 0)
					{
						this.SendNotification("HandCardMediatorcan not play card", false);
					}
				}
                }
			}
			#endregion
		}


        /// <summary>
        /// 摸牌
        /// </summary>
        public override void GetCard(string msg)
        {
            // Message fields are [?, seat, remaining count, card id]. Seat "0" maps to 0 and any
            // other value to 2. Only the local draw carries a card id; the opponent's model draws
            // without one.
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.DrawAcard);

            string[] getCon = msg.Split(',');
            int site = getCon[1].Equals("0") ? 0 : 2;
            #region 隐藏Button
            this.SendNotification("HandCardMediatorhide button");
            _pProxy.HideRedEffect();
            #endregion
            if (site == 0)
            {
                PlayerSite curSite = (PlayerSite)site;
                this.SendNotification("DeskMediatorupdate index", curSite);
                this.SendNotification("DeskPlayerInfoMediatorupdate index", curSite);
                this.SendNotification("HandCardMediatorshow di effect", true);
                _pProxy.GetCard(getCon[3]);
            }
            else
            {
                _pProxy.PlayerModels[(PlayerSite)site].GetCard();
                SendNotification("HandCardMediatorshow di effect", false);
				// The luck box buttons are re-enabled when the opponent draws, matching what
				// PlayCard does for local actions.
				this.SendNotification("LuckBoxMediatorsetbtnboxenable", true);
				this.SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);
            }

			// The wall count always comes from field 2, whichever seat drew, and the desk counter
			// is refreshed afterwards.
			_gproxy.Count = Convert.ToInt32(getCon[2]);
			SendNotification("DeskMediatorupdate num");
        }


        /// <summary>
        /// 牌事件
        /// </summary>
        public override void CardEvent(string msg)
        {
            // Sets _canUpdateCards, which from now on lets UpdateCards refresh the local hand
            // view. The timer reads the same raw message.
            _canUpdateCards = true;
            this.SendNotification("SetBankerMediatorhide");
            _gproxy.Timer(msg);


            // Fields: 0 seat ("0" local, otherwise 2), 2 action index, 3 a flag that moves the
            // desk turn marker, 4/5/7/8 flags read by ActionList, 13 card ids. Length 3 means only
            // the seat is sent.
            string[] cardEvent = msg.Split(',');
            int site = cardEvent[0].Equals("0") ? 0 : 2;

            this.SendNotification("HandCardMediatorshow look ting");
            this.SendNotification("DeskPlayerInfoMediatorshow ting");

            if (site == 0)
            {
                _pProxy.IsMyTurn = true;
                this.SendNotification("LuckBoxMediatorsetbtnboxenable", false);
                this.SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", false);
                this.SendNotification("InterestingMediatorBouncePage");
                // Under auto-play, if any of fields 4, 5, 7 or 8 is "1", all four are forced to
                // "0" before ActionList and DealAutoPlay read them.
                if (_gproxy.AutoPlayState)
                {
                    if (cardEvent[4].Equals("1") || cardEvent[5].Equals("1") || cardEvent[7].Equals("1") || cardEvent[8].Equals("1"))
                    {
                        cardEvent[4] = "0";
                        cardEvent[5] = "0";
                        cardEvent[7] = "0";
                        cardEvent[8] = "0";
                    }
                }
            }
            else
            {
                _pProxy.IsMyTurn = false;
            }
            _pProxy.ActionIndex = cardEvent[2];

            // The same actions list is reused between events; it is cleared rather than recreated.
            if (actions == null)
                actions = new List<SendPlayActionType>();
            else
                actions.Clear();

            // The length check comes first, so field 3 is not read when only three fields arrived.
            if (cardEvent.Length == 3 || cardEvent[3].Equals("1"))
            {
                this.SendNotification("DeskMediatorupdate index", (PlayerSite)site);
                this.SendNotification("DeskPlayerInfoMediatorupdate index", (PlayerSite)site);
            }

            if (cardEvent.Length == 13)
            {
                string abcds = _pProxy.PlayerModels[PlayerSite.MySite].CurCardID;

                actions = this.ActionList(cardEvent);
                this.SendNotification("HandCardMediatorupdate my action", actions);
                SendPlayGetCardEffect(cardEvent[3], cardEvent);
            }
            else if (cardEvent.Length > 3)
            {
                // Field 13 longer than two characters is cut into two-character card ids: "2324"
                // gives ["23","24"]. A field of two characters or fewer is stored whole. Lengths
                // 15 and others above 3 (except 13) are handled the same way.
                if (cardEvent.Length == 15)
                {
                    if (cardEvent[13].Length > 2)
                    {
                        _pProxy.OtherCurCard.Clear();

                        for (int j = 0; j < cardEvent[13].Length / 2; j++)
                        {
                            string outCardId = cardEvent[13].Substring(j * 2, 2);
                            _pProxy.OtherCurCard.Add(outCardId);
                        }

                        actions = this.ActionList(cardEvent);
                        this.SendNotification("HandCardMediatorupdate my action", actions);
                        SendPlayGetCardEffect(cardEvent[3], cardEvent);
                    }
                    else
                    {
                        _pProxy.OtherCurCard.Clear();

                        _pProxy.OtherCurCard.Add(cardEvent[13]);

                        actions = this.ActionList(cardEvent);
                        this.SendNotification("HandCardMediatorupdate my action", actions);
                        SendPlayGetCardEffect(cardEvent[3], cardEvent);
                    }
                }
                else
                {
                    if (cardEvent[13].Length > 2)
                    {
                        _pProxy.OtherCurCard.Clear();

                        for (int i = 0; i < cardEvent[13].Length / 2; i++)
                        {
                            string str = cardEvent[13].Substring(i * 2, 2);
                            _pProxy.OtherCurCard.Add(str);
                        }

                        actions = this.ActionList(cardEvent);
                        this.SendNotification("HandCardMediatorupdate my action", actions);
                        SendPlayGetCardEffect(cardEvent[3], cardEvent);
                    }
                    else
                    {
                        _pProxy.OtherCurCard.Clear();

                        _pProxy.OtherCurCard.Add(cardEvent[13]);

                        actions = this.ActionList(cardEvent);
                        this.SendNotification("HandCardMediatorupdate my action", actions);
                        SendPlayGetCardEffect(cardEvent[3], cardEvent);
                    }
                }
            }

            // When Hu is offered, the raw message is kept in JCMD. If field 3 is not "1" and the
            // first candidate card equals the last discard, the hu effect is shown.
            if (actions.Contains(SendPlayActionType.Hu))
            {
                //保存碰杠信息用于抢杠胡
                _gproxy.JCMD = msg;
                if (!cardEvent[3].Equals("1"))
                {
                    if (_pProxy.OtherCurCard[0].Equals(MahjongGameBase._lastID))
                    {
                        _pProxy.ShowHuEffect();
                    }
                }
            }

            // DealAutoPlay receives the array after the auto-play flag changes made above.
            this.DealAutoPlay(cardEvent);
        }

        /// <summary>
        /// 结算
        /// </summary>
        public override void Settlement(string msg)
        {
            // Fields are split on ';': 0 winner seat ("-1" for none), 2/3 scores, 4/5 gang scores,
            // 6 cards, 7 card compared with _lastID, 9 fan pairs, and optional 10/11 gang counts.
            // The two seats go to list slots 0 and 2, with "0" in slots 1 and 3.
            string[] set = msg.Split(';');

            _gproxy.Scores.Clear();
            _gproxy.Scores.Add(set[2]);
            _gproxy.Scores.Add("0");
            _gproxy.Scores.Add(set[3]);
            _gproxy.Scores.Add("0");

            _gproxy.GangScores.Clear();
            _gproxy.GangScores.Add(set[4]);
            _gproxy.GangScores.Add("0");
            _gproxy.GangScores.Add(set[5]);
            _gproxy.GangScores.Add("0");

            _gproxy.CurInfo.Cards = set[6];

            string[] fanTypeCount = set[9].Split(',');

            _gproxy.Fans.Clear();
            // Field 9 alternates key and value: "a,1,b,2" adds a→1 and b→2. An odd trailing
            // element is dropped by the integer division.
            for (int i = 0; i < fanTypeCount.Length / 2; i++)
            { _gproxy.Fans.Add(fanTypeCount[i * 2], fanTypeCount[i * 2 + 1]); }

            // WinSite comes from the GameInfo that CardShape stored. Gang counts are reset and
            // then set from fields 10/11 when present, otherwise from "00".
            if (_gproxy.CurInfo.WinSite != -1)
            {
                _gproxy.MingGang.Clear();
                _gproxy.AnGang.Clear();
                if (set.Length > 10)
                {
                    _gproxy.SetGangCount(set[10], "00", set[11], "00");
                }
                else
                {
                    _gproxy.SetGangCount("00", "00", "00", "00");
                }
            }

            this.SendNotification("InterestingMediatorBouncePage");
            this.SendNotification("HandCardMediatorhide button");
            this.SendNotification("HandCardMediatorshow auto cancel", false);
            this.SendNotification("GameMenuMediatorhide");
            this.SendNotification("DeskPlayerInfoMediatorhide info");
            this.SendNotification("DeskPlayerInfoMediatorcan click", false);
            this.SendNotification("GameMenuMediatorautomatic play", false);
            this.SendNotification("GameMenuMediatorshow sihu alert", false);
            this.SendNotification("HandCardMediatorset ting star effect", false);
            // A winner of "-1" takes the HuAction(4) path, which reveals every hand, and shows the
            // liu ju settlement.
            if (set[0].Equals("-1"))
            {
                HuAction(4);
                this.SendNotification("HandCardMediatorhide");
                this.SendNotification("SettlementMediatorshow liu ju");
            }
            else
            {
                // The server's seat "1" is the opposite seat; any other value is cast directly.
                winsite = set[0].Equals("1") ? PlayerSite.Opposite : (PlayerSite)(Convert.ToInt32(set[0]));

                bool hasLast = MahjongGameBase._lastID.Equals(set[7]);

                // The lightning effect plays only when CardShape recorded a loser and the winning
                // card (field 7) is the last discard. It also stops the loser's current play
                // coroutine before StartLightning is scheduled.
                if (losesite != -1 && hasLast)
                {
                    if (winsite == PlayerSite.MySite)
                    {
                        _pProxy.ShowLightningEffect(true);
                    }
                    else
                    {
                        _pProxy.ShowLightningEffect(false);
                    }
					Main.instance.StartCoroutine(_pProxy.PlayerModels[(PlayerSite)(losesite)].StopCurPlayCard());
                }
                CoroutineManager.Instance.Play(0, StartLightning);
            }

            // TingAutoPlay is cleared at every settlement, so ting auto-play never carries into
            // the next hand.
            _gproxy.TingAutoPlay = false;
        }
        
        /// <summary>
        /// Fields are split on ';': 0 winner, 1 loser ("1" → Opposite, "-1" stays -1), 2 info, 3
        /// local hand, 4 revealed hu cards. It fills CurInfo, losesite and _huHandcards, which
        /// Settlement and HuAction read afterwards.
        /// </summary>
        public override void CardShape(string msg)
        {
            string[] handCards = msg.Split(';');
            string[] cardArr = handCards[3].Split(',');

            _pProxy.PlayerModels[PlayerSite.MySite].HandCards = cardArr;

            // A 3n+2 hand (for example 14 cards) is passed to GetCard, the same test UpdateCards
            // uses during restitution.
            if (cardArr.Length % 3 == 2)
            {
                _pProxy.PlayerModels[PlayerSite.MySite].GetCard();
            }

            this.SendNotification("HandCardMediatorupdate card");

            string[] huCards = handCards[4].Split(',');
            int site;
            if (handCards[0].Equals("1"))
                site = (int)PlayerSite.Opposite;
            else
                site = Convert.ToInt32(handCards[0]);

            if (handCards[1].Equals("1"))
            losesite = (int)PlayerSite.Opposite;
            else
            losesite = Convert.ToInt32(handCards[1]);

            GameInfo tmpInfo = new GameInfo(site, losesite, handCards[2]);

            _gproxy.CurInfo = tmpInfo;

            _huHandcards = handCards;

            _gproxy.SettlementPlaying = true;

            this.SendNotification("DeskPlayerInfoMediatorhide info");
            this.SendNotification("HandCardMediatorhidecancleting");
        }

        /// <summary>
        /// Reads _huHandcards stored by CardShape, so CardShape must run first. It reveals both
        /// hands, then branches on winsite.
        /// </summary>
        public override void HuAction(int winsite)
        {
            this.SendNotification("HandCardMediatorhide");

            string[] handPai = _huHandcards[3].Split(',');
            string[] huPai = _huHandcards[4].Split(',');

            _pProxy.PlayerModels[PlayerSite.MySite].UpdateCards();
            _pProxy.PlayerModels[PlayerSite.Opposite].ShowCards(huPai);
            _pProxy.PlayerModels[PlayerSite.MySite].ShowCards(handPai);

            // The value 4 shows a hu state on every PlayerSite value, clearing each actionFinish
            // callback first, and starts WaitForTime after a delay of 3.
            if (winsite == 4)
            {
                foreach (PlayerSite enumKey in Enum.GetValues(typeof(PlayerSite)))
                {
                    _pProxy.PlayerModels[enumKey].actionFinish = null;
                    _pProxy.PlayerModels[enumKey].HuPai(4);
                }
                CoroutineManager.Instance.Play(3, WaitForTime);
            }
            else if (winsite != -1)
            {
                // With no loser recorded, the zimo effect plays and DoMyself waits 1; otherwise
                // DoMyself runs at once.
                if (losesite == -1)
                {
                    this.SendNotification("HandCardMediatorshow zimo effect");
                    CoroutineManager.Instance.Play(1, DoMyself);
                }
                else
                {
                    DoMyself();
                }
            }
        }

        public override void ShowDesk()
        {
            base.ShowDesk();
            // After the base desk is shown, the player info view is switched to its two-player
            // layout.
            this.SendNotification("DeskPlayerInfoMediatorshow two people");
        }

		public override void IsReady()
		{
			// Being ready only triggers the deal notification; unlike the other overrides, it does
			// not call the base implementation.
			SendNotification("start give cards");
		}

		public override void GameEndInitView()
		{
			base.GameEndInitView();
			this.SendNotification ("SettlementMediatorshow", false);
		}

        public override void Init()
        {
            base.Init();
            this.SendNotification("GameMenuMediatorshow next exit");
        }

        /// <summary>
        /// Restores a game in progress from a ';' snapshot. sc[6] is set aside as tmp and removed,
        /// so cs is sc shifted left from index 6: 15 fields give 14.
        /// </summary>
        public override void InitGame(string msg)
        {
            _initCardCount = 0;
            string[] sc = msg.Split(new char[] { ';' });
            string[] cs = new string[sc.Length - 1];
            string tmp = sc[6];
            for (int i = 0; i < 6; i++)
            {
                cs[i] = sc[i];
            }
            for (int i = 6; i < cs.Length; i++)
            {
                cs[i] = sc[i + 1];
            }
            // Rebuilds a position string "0" + cs[2..7], each followed by a comma, for
            // InitPositionTwo; the banker string is "1" + cs[6] + "," + cs[7] + ",".
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append("0");
            for (int i = 2; i < 8; i++)
            {
                str.Append(cs[i]);
                str.Append(",");
            }
            _gproxy.InitPositionTwo(str.ToString());
            System.Text.StringBuilder strban = new System.Text.StringBuilder();
            strban.Append("1");
            strban.Append(cs[6] + ",");
            strban.Append(cs[7] + ",");

            BankerProxy bProxy = (Facade.RetrieveProxy("BankerProxy")) as BankerProxy;
            bProxy.InitBankerTwo(strban.ToString());

            bProxy.SelectState.Clear();

            // The set-aside field holds the two seats' select states, local first.
            string[] get = tmp.Split(',');
            bProxy.AddSelectState(PlayerSite.MySite, get[0]);
            bProxy.AddSelectState(PlayerSite.Opposite, get[1]);

            System.Text.StringBuilder strmj = new System.Text.StringBuilder();

            strmj.Append(cs[8] + ";");
            strmj.Append(cs[9] + ";");
            int Chi = Convert.ToInt32(cs[10]);
            int Peng = Convert.ToInt32(cs[11]);
            PlayerSite s = _gproxy.BankerPositiion;
            // When cs[10] and cs[11] are both 0, hands and melds are not restored. Otherwise the
            // wall count is 64 minus their sum: 10 and 6 give 48.
            if (Chi == 0 && Peng == 0)
            { }
            else
            {
                _gproxy.Count = 64 - (Chi + Peng);
                this.SendNotification("DeskMediatorupdate num");
                // cs[12] is "hand_melds_restitution" split on '_'. Melds are separated by '-'. A
                // value of "0" skips a part. A character length of me[0] that is 3n+2 hands the
                // turn marker to the local seat.
                string[] me = cs[12].Split(new char[] { '_' });
                strmj.Append(me[0] + ";");
                int CardCCount = me[0].Length;
                if (CardCCount % 3 == 2)
                {
                    s = PlayerSite.MySite;
                }
                if (!me[1].Equals("0"))
                {
                    string[] sb = me[1].Split(new char[] { '-' });
                    _pProxy.PlayerModels[PlayerSite.MySite].DownCards.Clear();
                    for (int i = 0; i < sb.Length; i++)
                    {
                        ShowCardInfo sCard = new ShowCardInfo(sb[i], PlayerSite.MySite);
                        _pProxy.PlayerModels[PlayerSite.MySite].DownCards.Add(sCard);
                    }
                }
                if (!me[2].Equals("0"))
                {
                    // Each restitution started adds one to _initCardCount and passes
                    // InitCardComplete as its callback.
                    _initCardCount++;
                    _pProxy.PlayerModels[PlayerSite.MySite].Restitution(me[2], InitCardComplete);
                }
                string[] op = cs[13].Split(new char[] { '_' });
                // For the opponent, op[0] is a plain card count. A 3n+2 count moves the turn
                // marker to the opposite seat, overriding the local seat.
                CardCCount = Convert.ToInt32(op[0]);
                if (CardCCount % 3 == 2)
                {
                    s = PlayerSite.Opposite;
                }
                strmj.Append(op[0]);
                if (!op[1].Equals("0"))
                {
                    string[] od = op[1].Split(new char[] { '-' });
                    _pProxy.PlayerModels[PlayerSite.Opposite].DownCards.Clear();
                    for (int i = 0; i < od.Length; i++)
                    {
                        ShowCardInfo sCard = new ShowCardInfo(od[i], PlayerSite.Opposite);
                        _pProxy.PlayerModels[PlayerSite.Opposite].DownCards.Add(sCard);
                    }

                    _pProxy.PlayerModels[PlayerSite.Opposite].UpdateCards();
                }
                if (!op[2].Equals("0"))
                {
                    _initCardCount++;
                    _pProxy.PlayerModels[PlayerSite.Opposite].Restitution(op[2], InitCardComplete);
                }
                _pProxy.InitCardDate(strmj.ToString(), true);
            }
            this.SendNotification("DeskMediatorupdate index", s);
            this.SendNotification("DeskPlayerInfoMediatorupdate index", s);
            this.SendNotification("GameMenuMediatorshow");
            this.SendNotification("GameMenuMediatorshow info");
            // Recovery is unlocked here only when no restitution was started; otherwise the unlock
            // is not started by this method.
            if (_initCardCount == 0)
            {
				Main.instance.StartCoroutine(UnLockRecoverGame());
            }
            this.SendNotification("openluckybox", LuckyType.Open);
            this.SendNotification("LuckBoxMediatorsetduihuafeipopactive", true);
        }

        /// <summary>
        /// list[0] has the CardShape layout and list[1] the Settlement layout. Seat "1" becomes 2
        /// and -1 is kept. Gang counts are always reset to "00" here, without the optional fields
        /// 10/11 that Settlement reads.
        /// </summary>
        public override void InitGameEnd(List<string> list)
        {
            string[] set = list[0].Split(';');

            string[] sd = set[3].Split(',');
            string[] Ht = set[4].Split(',');
            int site = set[0].Equals("1") ? Convert.ToInt32("2") : Convert.ToInt32(set[0]);
            losesite = set[1].Equals("1") ? Convert.ToInt32("2") : Convert.ToInt32(set[1]);
            GameInfo tmpInfo = new GameInfo(site, losesite, set[2]);

            _gproxy.CurInfo = tmpInfo;
            string[] set1 = list[1].Split(';');
            _gproxy.Scores.Clear();
            _gproxy.Scores.Add(set1[2]);
            _gproxy.Scores.Add("0");
            _gproxy.Scores.Add(set1[3]);
            _gproxy.Scores.Add("0");

            _gproxy.GangScores.Clear();
            _gproxy.GangScores.Add(set1[4]);
            _gproxy.GangScores.Add("0");
            _gproxy.GangScores.Add(set1[5]);
            _gproxy.GangScores.Add("0");

            _gproxy.CurInfo.Cards = set1[6];

            string[] fanTypeCount = set1[9].Split(',');
            _gproxy.Fans.Clear();

            for (int i = 0; i < fanTypeCount.Length / 2; i++)
            { _gproxy.Fans.Add(fanTypeCount[i * 2], fanTypeCount[i * 2 + 1]); }

            if (_gproxy.CurInfo.WinSite != -1)
            {
                _gproxy.MingGang.Clear();
                _gproxy.AnGang.Clear();
                _gproxy.SetGangCount("00", "00", "00", "00");
            }
            this.SendNotification("SettlementMediatorshow", false);
        }

        /// <summary>
        /// The first character is the seat, with '1' rewritten to '2'. The sound id is built from
        /// the first 3 characters of the rest, a sex digit ("0" when userSex is 1, otherwise "1"),
        /// the sound number and the last 3 characters. Example: "1101205" with sex 1 and sound
        /// number 3 gives "101"+"0"+"3"+"205" = 10103205.
        /// </summary>
        public override void InterestingPlay(string msg)
        {
            string str = msg.Substring(1);
            if (msg[0] == '1')
            {
                msg = '2' + str;
            }

            int player = (int)(msg[0] - '0');

            int MsgLength = str.Length;
            string s1 = str.Substring(0, 3);
            PlayerSite type = (PlayerSite)player;

            string s2 = _pProxy.Players[type].userSex == 1 ? "0" : "1";

            string s3 = _pProxy.GetSoundNumber(type).ToString();

            string s4 = str.Substring(MsgLength - 3);

            string st = s1 + s2 + s3 + s4;
            // uint.Parse throws on non-digit characters or on values above 4294967295. The
            // remainder must also be at least three characters long for the Substring calls.
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(st), false);

            this.SendNotification("DeskPlayerInfoMediatorshow tip", msg);
        }

        public override void NetWorkDelayNotify(string state)
        {
            base.NetWorkDelayNotify(state);
			// State "2" shows the waiting indicator and the back-to-lobby option, the same pair
			// WaitPeople shows.
			if(state.Equals("2"))
            {
                this.SendNotification("GameMenuMediatorshow waiting", true);
                this.SendNotification("GameMenuMediatorshow back lobby");
            }
        }
        #endregion
        #endregion
    }
}
