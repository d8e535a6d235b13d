/*
 * Runs the championship variant of a mahjong table on top of MahjongGameBase, mostly by overriding
 * its hooks and sending named notifications to mediators. Loading is chained: LoadAssets loads the
 * championship UI, that finish loads the ranking UI, and only the ranking finish calls
 * base.LoadAssets. Players are seated by mapping table dsites 0, 1, 2, 3 to MySite, Right,
 * Opposite, Left. After a round, Continue checks the match in the current match room by
 * _proxy.MatchID and may poll the user's match state on Main.lateUpdateEvent until that handler
 * removes itself. The _gproxy flags IsGameFinish, IsGameing and SettlementPlaying decide which
 * path Init, CleatTable, RecoveryGameAtEnd and ReInitPlayerInfo take.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using PeldaVio.Comm;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using UnityEngine;

namespace GameHall
{
    public class MahjongChampionshipGame : MahjongGameBase
    {
        /// <summary>
        /// Fetched once in the constructor; only its MatchID is read here, to find this
        /// championship's match object.
        /// </summary>
        private GameProxy _proxy;

        public MahjongChampionshipGame()
            : base()
        {
            // The as cast leaves _proxy null if the registered "GameProxy" is of another type.
            _proxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
        }
        /// <summary>
        /// First of three load stages; marks the game proxy as waiting and hides the hand cards
        /// before the championship UI is requested.
        /// </summary>
        public override void LoadAssets()
        {
             SendNotification("HandCardMediatorhide");
             _gproxy.IsWaiting = true;
             ChampionshipMediator _championshipMediator = Facade.RetrieveMediator("ChampionshipMediator") as ChampionshipMediator;
             // Subscribing before the load notification is sent means a finish raised while the
             // notification is handled still reaches this class.
             _championshipMediator.loadFinish += LoadChampionshipUIFinish;
            SendNotification("ChampionshipMediatorload");
        }

        /// <summary>
        /// Second stage; the handler removes itself so a later championship UI load does not
        /// restart the chain.
        /// </summary>
        void LoadChampionshipUIFinish()
        {
            ChampionshipMediator _championshipMediator = Facade.RetrieveMediator("ChampionshipMediator") as ChampionshipMediator;
            _championshipMediator.loadFinish -= LoadChampionshipUIFinish;

            ChampinShipRankingMediator _rankingMediator = Facade.RetrieveMediator("ChampinShipRankingMediator") as ChampinShipRankingMediator;
            _rankingMediator.loadFinishWithName += LoadRankingFinish;
            SendNotification("ChampinShipRankingMediatorload");
        }

        void LoadRankingFinish(string name)
        {
            ChampinShipRankingMediator _rankingMediator = Facade.RetrieveMediator("ChampinShipRankingMediator") as ChampinShipRankingMediator;
            _rankingMediator.loadFinishWithName -= LoadRankingFinish;

            SendNotification("ChampinShipRankingMediatorshow");
            // The normal table load runs only once both championship UI pieces have reported
            // finished and the ranking is shown.
            base.LoadAssets();
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated seat key, so _players must hold no seat entries when
        /// this runs after the base call.
        /// </summary>
        public override void InitPlayerInfo()
        {
            base.InitPlayerInfo();
            _curTalbe = TableMessageEvent.m_gameTable;
            _players.Add(PlayerSite.MySite, _curTalbe.GetTableSiteByDSite(0).m_player as GameMember);
            _players.Add(PlayerSite.Left, _curTalbe.GetTableSiteByDSite(3).m_player as GameMember);
            _players.Add(PlayerSite.Opposite, _curTalbe.GetTableSiteByDSite(2).m_player as GameMember);
            _players.Add(PlayerSite.Right, _curTalbe.GetTableSiteByDSite(1).m_player as GameMember);
            PlayPlayerEffect();
        }
        /// <summary>
        /// Resets round info, starts touch input and builds models before releasing the loading
        /// screens and masks held under the "gamebase loadassets" and "toppricematch" keys.
        /// </summary>
        public override void Init()
        {

            _gproxy.CurInfo.Reset();
            InputMng.instance.TouchStart();
            InitModelAndAnimation();

            UILoading.Instance.Hide("gamebase loadassets");
            UIMask.Instance.UnLock("gamebase loadassets");

            UILoading.Instance.Hide("toppricematch");
            UIMask.Instance.UnLock("toppricematch");

           SendNotification("HandCardMediatorhide");
           GameRoom room = GameClient.GetCurGameRoom();
            SendNotification("DeskMediatorsetroominfo", room);
            // When the last game finished and none is running, the door intro plays and the desk
            // and waiting start through the coroutine; otherwise both start at once and the camera
            // jumps to its post-effect position.
            if (_gproxy.IsGameFinish && !_gproxy.IsGameing)
            {
                SendNotification("GameLoadingMediatorshow");
                SendNotification("GameLoadingMediatorplay");
                GameCamera.Instance.PlayAnimation();
                Main.instance.StartCoroutine(WaitforOpenDoorEffect());
            }
            else
            {
                ShowDesk();
                WaitPeople();
                GameCamera.Instance.RefreshPositionToEffectFinish();
            }
            
            // A game already running is being recovered, so a loading screen and mask are held
            // under the "recoverygame" key for later release.
            if (_gproxy.IsGameing)
            {
                UnityEngine.Debug.LogWarning("Init_gproxy.IsGameing-----------------" +  _gproxy.IsGameing);
                UILoading.Instance.Show("recoverygame", 51);
                UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));
                UIMask.Instance.Lock("recoverygame", 50);
            }
            // Clearing this flag keeps CleatTable, RecoveryGameAtEnd and ReInitPlayerInfo from
            // treating a stale settlement as still playing.
            _gproxy.SettlementPlaying = false;
            SendNotification("GameMenuMediatorshow waiting", false);
            SendNotification("GameMenuMediatorshow");
        }

        /// <summary>
        /// Run on Main.instance; the desk appears with the door sound and the match sound and
        /// WaitPeople follow one second later.
        /// </summary>
        private IEnumerator WaitforOpenDoorEffect()
        {
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.OpenDoor);
            ShowDesk();
            yield return new WaitForSeconds(1f);
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.MatchPlayer);
            WaitPeople();
        }

        /// <summary>
        /// Marks table setup complete before the base logic, then clears IsGameFinish so a later
        /// Init without a new finish takes the direct desk path.
        /// </summary>
        public override void WaitPeople()
        {
            TableMessageEvent.InitTableComplete = true;
            ClientMessageEvent onlineData = XDataMessage.GetClientMessageEvent();
               
            SendNotification("update championship state");
            base.WaitPeople();
            if (_gproxy.IsGameFinish)
            {
                _gproxy.IsGameFinish = false;
            }
            XDataMessage.click_site_down();
        }

        /// <summary>
        /// Replaces the base score update entirely; here only the game menu info is refreshed.
        /// </summary>
        public override void UpdateScore()
        {
            SendNotification("GameMenuMediatorupdate info");
        }
        
        //游戏中恢复
        public override void Restitution(string cmd)
        {
            // Base recovery runs first so the championship info is shown over a restored table.
            base.Restitution(cmd);

            SendNotification("GameMenuMediatorshow championship info");
            SendNotification("GameMenuMediatorupdate info");
        }
        //发牌
        public override void DealCards(string msg)
        {
            base.DealCards(msg);
        }
        /// <summary>
        /// The one-second delay lets the settlement view stay up before WaitforRank hides it.
        /// </summary>
        public override void Continue()
        {
            CoroutineManager.Instance.Play(1f, WaitforRank);
        }

        /// <summary>
        /// base.Continue is reached only when both the match room and the match object for
        /// _proxy.MatchID exist; otherwise the menu is refreshed but the round does not continue.
        /// </summary>
        private void WaitforRank()
        {
            SendNotification("SettlementMediatorhide");
            SendNotification("GameMenuMediatorshow");
            SendNotification("GameMenuMediatorupdate info");
            PeldaVio.Comm.MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            if (matchRoom != null)
            {
                ChampMatchObj matchObj = matchRoom.GetMatchObj(_proxy.MatchID);
                if (matchObj != null)
                {
                    if ((int)matchObj.match_state < 6) // 比赛未完全结束
                    {
                        SendNotification("update championship state");
                        // A user still in Matching is polled every late update by CheckUserState
                        // until the state changes.
                        if (matchObj.user_mstate == UserChMatch_State.Matching)
                        {
                            Main.lateUpdateEvent += CheckUserState;
                        }
                    }
                    base.Continue();

                }
            }


        }

        /// <summary>
        /// Removes itself in every branch but one: it keeps polling while the player is out of
        /// game, a scene exists, MatchID is not -1, the match object exists and the state is not
        /// LoseTimeMaching. Example: player in PlayerState.Game, so it unsubscribes without
        /// notifying.
        /// </summary>
        private void CheckUserState()
        {
            UnityEngine.Debug.Log("CheckUserState    !!!!!!!!!!!!!");
            if (_pProxy.MyInfo.State != PlayerState.Game && Main.instance.scene != null)
            {
                MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
                if (matchRoom != null && _proxy.MatchID != -1)
                {
                    ChampMatchObj matchObj = matchRoom.GetMatchObj(_proxy.MatchID);
                    if (matchObj != null)
                    {
                        if (matchObj.user_mstate == UserChMatch_State.LoseTimeMaching)
                        {
                            SendNotification("update championship state");
                            Main.lateUpdateEvent -= CheckUserState;
                        }
                    }
                    else
                    {
                        Main.lateUpdateEvent -= CheckUserState;
                    }
                }
                else
                {
                    Main.lateUpdateEvent -= CheckUserState;
                }
            }
            else
            {
                Main.lateUpdateEvent -= CheckUserState;
            }
        }

        /// <summary>
        /// With a match room present, shows the championship alert and deals through GiveCards
        /// three seconds later; with no room nothing happens.
        /// </summary>
        public override void IsReady()
        {
            MatchRoom matchRoom = XDataMessage.m_GameClient.curMatchRoom;
            if (matchRoom != null)
            {
                ChampMatchObj matchObj = matchRoom.GetMatchObj(_proxy.MatchID);
                SendNotification("ChampionshipMediatorshow alert");
                CoroutineManager.Instance.Play(3f, GiveCards);
            }
        }
        /// <summary>
        /// The settlement view is hidden after the base end-of-game setup.
        /// </summary>
        public override void GameEndInitView()
        {
            base.GameEndInitView();
            SendNotification("SettlementMediatorhide");
        }
        //返回大厅
        public override void BackLobby()
        {
            CoroutineManager.Instance.Stop();
            XDataMessage.m_GameClient.LogoutGameRoom();
            SendNotification("destorygamereresource");
            SendNotification("update role info");
            UILoading.Instance.Hide("exitgametable");
            UIMask.Instance.UnLock("exitgametable");
        }

        /// <summary>
        /// Does nothing while a settlement is playing; otherwise clears card and round data and
        /// hides the round views.
        /// </summary>
        public override void CleatTable()
        {
            if (!_gproxy.SettlementPlaying)
            {
                _pProxy.ResetCardData();
                _gproxy.CurInfo.Reset();
                SendNotification("DeskPlayerInfoMediatorshow");
                SendNotification("GameMenuMediatorshow waiting", false);
                SendNotification("SettlementMediatorhide");
                SendNotification("GameMenuMediatorhide");
                SendNotification("DeskMediatorstop update position");
                SendNotification("DeskPlayerInfoMediatorstop update");
                SendNotification("HandCardMediatorhide");
                SendNotification("GameMenuMediatorshow waiting", false);
            }
        }

        /// <summary>
        /// msg is read after its first character as comma-separated fields, so at least 27 fields
        /// are needed. Fields 11 to 26 fill four banker entries of four fields each, in order
        /// MySite, Right, Opposite, Left; fields 15 to 18 go to Right.
        /// </summary>
        public override void InitPosition(string msg)
        {
            base.InitPosition(msg);
            _gproxy.InitPosition(msg);
            string[] gameInfo = msg.Substring(1).Split(',');

            BankerProxy _bProxy = Facade.RetrieveProxy("BankerProxy") as BankerProxy;
            // Clearing first keeps a repeated position message from adding a second set of banker
            // entries.
            _bProxy.BankerInfos.Clear();
            _bProxy.AddBankerInfo(new BankerInfo(PlayerSite.MySite, gameInfo[11], gameInfo[12], gameInfo[13], gameInfo[14]));
            _bProxy.AddBankerInfo(new BankerInfo(PlayerSite.Right, gameInfo[15], gameInfo[16], gameInfo[17], gameInfo[18]));
            _bProxy.AddBankerInfo(new BankerInfo(PlayerSite.Opposite, gameInfo[19], gameInfo[20], gameInfo[21], gameInfo[22]));
            _bProxy.AddBankerInfo(new BankerInfo(PlayerSite.Left, gameInfo[23], gameInfo[24], gameInfo[25], gameInfo[26]));
            // Any field 7 value other than "8" or "9" shows the waiting prompt; for "8", "9" it
            // stays hidden.
            if (gameInfo[7] != "8" && gameInfo[7] != "9")
            {
                SendNotification("SetBankerMediatorshow zuo la pao ti waiting");
            }
        }

        /// <summary>
        /// Ignored while a settlement plays; whether or not settlement messages are found, the
        /// table is cleared and the championship state refreshed.
        /// </summary>
        public override void RecoveryGameAtEnd(ArrayList dataMessages)
        {
            if (_gproxy.SettlementPlaying)
                return;
            List<string> msgs = GetSettlementMsg(dataMessages);
            if (msgs.Count > 0)
            {
                CleatTable();

                SendNotification("update championship state");
            }
            else
            {
                CleatTable();
                SendNotification("update championship state");
            } 
            
        }

        public override void MatchStateChange()
        {
            base.MatchStateChange();
            SendNotification("GameMenuMediatorupdate info");
        }

        /// <summary>
        /// The ranking view is closed once the base settlement has run.
        /// </summary>
        public override void Settlement(string msg)
        {
            base.Settlement(msg);
            SendNotification("ChampinShipRankingMediatorcloseranking");
        }

        /// <summary>
        /// A playing settlement is cut short first: delayed work stopped, flag cleared and card
        /// data reset, so the reseating below starts from an empty table.
        /// </summary>
        public override void ReInitPlayerInfo()
        {
            if (_gproxy.SettlementPlaying)
            {
                CoroutineManager.Instance.Stop();
                _gproxy.SettlementPlaying = false;
                SendNotification("SettlementMediatorhide");
                SendNotification("HandCardMediatorhide");
                SendNotification("DeskPlayerInfoMediatorshow");
                _pProxy.ResetCardData();
            }
            GameProxy gProxy = Facade.RetrieveProxy("GameProxy") as GameProxy;
            gProxy.waitingState = false;
            // The seat dictionary comes from the player proxy and is emptied before refilling, so
            // the four Add calls below do not hit existing keys; a new one is made only when the
            // proxy has none.
            _players = _pProxy.Players;
            if (_players == null)
                _players = new Dictionary<PlayerSite, GameMember>();
            else
                _players.Clear();
            _curTalbe = TableMessageEvent.m_gameTable;
            _players.Add(PlayerSite.MySite, _curTalbe.GetTableSiteByDSite(0).m_player as GameMember);
            _players.Add(PlayerSite.Left, _curTalbe.GetTableSiteByDSite(3).m_player as GameMember);
            _players.Add(PlayerSite.Opposite, _curTalbe.GetTableSiteByDSite(2).m_player as GameMember);
            _players.Add(PlayerSite.Right, _curTalbe.GetTableSiteByDSite(1).m_player as GameMember);
            // Sound numbers are assigned per seat only after the collection is initialized and all
            // four seats are filled.
            _pProxy.InitSoundNumberCollect();
            _pProxy.SetSoundNumber(PlayerSite.MySite);
            _pProxy.SetSoundNumber(PlayerSite.Left);
            _pProxy.SetSoundNumber(PlayerSite.Opposite);
            _pProxy.SetSoundNumber(PlayerSite.Right);
        }

        /// <summary>
        /// Both championship mediators are destroyed after the base unload.
        /// </summary>
        public override void BackLoginUnLoad()
        {
            base.BackLoginUnLoad();
            SendNotification("ChampionshipMediatordestroy");
            SendNotification("ChampinShipRankingMediatordestroy");

        }

    }
}
