/*
 * Shows the championship match result panel. ShowRanking reads the current match object from the
 * game client and locks the UI mask. It then picks, by round, either the personal ranking panel or
 * the current table ranking panel. The three panel fields are set only in InitView, so the Show
 * and Close methods rely on it having run. ShowCurTableRanking fills the table rows from the
 * match's table_ranking and the live table's seats, and CloseRanking hides all three panels again.
 */
using PeldaVio.Comm;
using PeldaVio.GameHall;
using UnityEngine;
namespace GameHall
{
    /// <summary>
    /// 游戏结果页面
    /// </summary>
    public class ChampShipRankingView : ViewBase
    {
        private Transform _myRanking;
        private Transform _curTableRanking;
        /// <summary>
        /// Panel found under "CurTableRankingfinal". ShowCurTableRanking uses it in place of
        /// _curTableRanking in the FINAL state, and for DI_ZHU and LAN_DI_ZHU games.
        /// </summary>
        private Transform final;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChampShipRankingView(UIAsset asset)
            : base(asset)
        {

        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void InitView()
        {
            base.InitView();

            _myRanking = _view.transform.Find("MyRanking");
            _curTableRanking = _view.transform.Find("CurTableRanking");
            final = _view.transform.Find("CurTableRankingfinal");
            // All three panels start hidden, and each Show method turns on only the panel it
            // needs.
            _myRanking.gameObject.SetActive(false);
            _curTableRanking.gameObject.SetActive(false);

            final.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示出来
        /// </summary>
        public void ShowRanking()
        {
            ChampMatchObj matchObj = PeldaVio.GameHall.XDataMessage.m_GameClient.curMatchRoom.GetCurChampMatchObj();
            if (matchObj != null)
            {
                // The mask is locked under the same key that ShowCurTableRanking unlocks when the
                // player has left the table.
                UIMask.Instance.Lock("ChampinShipRankingMediator",10);
                ChampMatch_State state = matchObj.match_state;

                // Each round reads its own row of rule_set: ROUND1 row 0, ROUND2 row 1, ROUND3 row
                // 2 and FINAL row 3. A first value of 0 picks the personal ranking and any other
                // value picks the table ranking. Any other state shows nothing.
                if (state == ChampMatch_State.ROUND1)
                {
                    if (matchObj.rule_set[0][0] == 0)//个人排名
                    {
                        ShowMyRanking(matchObj);
                    }
                    else
                    {
                        ShowCurTableRanking(matchObj);
                    }
                }
                else if (state == ChampMatch_State.ROUND2)
                {
                    if (matchObj.rule_set[1][0] == 0)
                    {
                        ShowMyRanking(matchObj);
                    }
                    else
                    {
                        ShowCurTableRanking(matchObj);
                    }
                }
                else if (state == ChampMatch_State.ROUND3)
                {
                    if (matchObj.rule_set[2][0] == 0)
                    {
                        ShowMyRanking(matchObj);
                    }
                    else
                    {
                        ShowCurTableRanking(matchObj);
                    }
                }
                else if (state == ChampMatch_State.FINAL)
                {
                    if (matchObj.rule_set[3][0] == 0)
                    {
                        ShowMyRanking(matchObj);
                    }
                    else
                    {
                        ShowCurTableRanking(matchObj);
                    }
                }
            }
        }

        /// <summary>
        /// 个人排名
        /// </summary>
        /// <param name="matchObj"></param>
        public void ShowMyRanking(ChampMatchObj matchObj)
        {
            // The table panel is hidden so only the personal panel shows; final is left as it is.
            _view.SetActive(true);
            _curTableRanking.gameObject.SetActive(false);
            _myRanking.gameObject.SetActive(true);
            try
            {
                ChampMatch_State state = matchObj.match_state;
                ChampMatch_Ranking champMatch = matchObj.champmatch_Ranking;
                PlayerProxy myProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
                // For FINAL or any other state the round text stays empty.
                string stateStr = string.Empty;
                if (state == ChampMatch_State.ROUND1)
                    stateStr = TextManager.Instance.GetByID("250081");
                else if (state == ChampMatch_State.ROUND2)
                    stateStr = TextManager.Instance.GetByID("250082");
                else if (state == ChampMatch_State.ROUND3)
                    stateStr = TextManager.Instance.GetByID("250083");
                // The same rise_ranking value fills both the promotion text and the lifeline
                // number.
                _myRanking.transform.Find("Promotion").GetComponent<UILabel>().text =
                    TextManager.Instance.GetByID("250084", champMatch.rise_ranking.ToString(), stateStr);   //晋级名额(前{0}名按积分参加{1})
                _myRanking.Find("myScore/scoreinfo/number").GetComponent<UILabel>().text = champMatch.my_ranking.ToString();
                _myRanking.Find("myScore/scoreinfo/scorenum").GetComponent<UILabel>().text = champMatch.my_score.ToString();
                _myRanking.Find("lifeline/infoLife/number").GetComponent<UILabel>().text = champMatch.rise_ranking.ToString();
                _myRanking.Find("lifeline/infoLife/scorenumber").GetComponent<UILabel>().text = champMatch.rise_score.ToString();
                // Players inside the promotion places get myScore moved up to y 15, and others get
                // it moved down to y -170. For example, with rise_ranking 16, rank 16 goes to 15
                // and rank 17 goes to -170.
                if (champMatch.my_ranking <= champMatch.rise_ranking)
                    _myRanking.Find("myScore").transform.localPosition = new Vector3(0, 15, 0);
                else
                    _myRanking.Find("myScore").transform.localPosition = new Vector3(0, -170, 0);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 本桌排名
        /// </summary>
        /// <param name="matchObj"></param>
        public void ShowCurTableRanking(ChampMatchObj matchObj)
        {
            try
            {
                var table = PeldaVio.GameHall.TableMessageEvent.m_gameTable;
                // When there is no table the method stops here and releases the mask lock that
                // ShowRanking took under the same key.
                if (table == null)
                {
                    UIMask.Instance.UnLock("ChampinShipRankingMediator");
                    return;//若玩家离开牌桌，不给请求排名
                }
                _view.SetActive(true);
                // curTableRanking starts as the normal panel and may be swapped for final below.
                // Every panel is hidden first, so only the chosen one is shown afterwards.
                var curTableRanking = _curTableRanking;
                _curTableRanking.gameObject.SetActive(false);
                _myRanking.gameObject.SetActive(false);
                final.gameObject.SetActive(false);
                ChampMatch_State state = matchObj.match_state;
                ChampMatch_Ranking champMatch = matchObj.champmatch_Ranking;
                if (state == ChampMatch_State.FINAL)
                {
                    curTableRanking = final;
                    curTableRanking.Find("Items/ddztips").gameObject.SetActive(false);
                }
                else
                {
                    // Outside FINAL, the game type decides the panel. DI_ZHU and LAN_DI_ZHU also
                    // use final, with ddztips shown. BU_JU and LAN_BU_JU keep the normal panel
                    // with ddztips hidden. Other types keep the normal panel and leave ddztips
                    // untouched.
                    switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
                    {
                        case GameId_Type.DI_ZHU:
                        case GameId_Type.LAN_DI_ZHU:
                            curTableRanking = final;
                            curTableRanking.Find("Items/ddztips").gameObject.SetActive(true);
                            break;
                        case GameId_Type.BU_JU:
                        case GameId_Type.LAN_BU_JU:
                            curTableRanking.Find("Items/ddztips").gameObject.SetActive(false);
                            break;
                    }
                }
                curTableRanking.gameObject.SetActive(true);
                int[] m_tableRanking = champMatch.table_ranking;
                // Row k, drawn as item k+1, shows the seat found from table_ranking[k], so
                // table_ranking must hold at least site_count entries. A seat that is not found
                // leaves its row as it was.
                for (int k = 0; k < table.site_count; k++)
                {
                    TableSite m_TableSite = table.GetTableSiteByDSite(m_tableRanking[k]);
                    if (m_TableSite != null)
                    {
                        GameMember m_User = m_TableSite.m_player;
                        string name = "Items/item" + (k + 1);
                        Transform m_transform = curTableRanking.Find(name);
                        m_transform.Find("Score").GetComponent<UILabel>().text = TextManager.Instance.GetByID("250085", m_User.getCurMoney().ToString());//设置金币数
                        string head = m_User.head_img.ToString();
                        // An 8-digit head id gets a leading zero before the icon lookup; for
                        // example, 12345678 becomes 012345678.
                        if (head.Length == 8)
                            head = "0" + head;
                        m_transform.Find("info/Texture").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID(head);

                        m_transform.Find("info/Label").GetComponent<UILabel>().text = m_User.username;
                        // The direct and mybg markers show only on the row whose table_ranking
                        // value is 0.
                        m_transform.Find("direct").gameObject.SetActive(m_tableRanking[k] == 0);
                        m_transform.Find("mybg").gameObject.SetActive(m_tableRanking[k] == 0);
                    }

                }

                // The fourth row is visible only for tables with more than three seats.
                curTableRanking.Find("Items/item4").gameObject.SetActive(table.site_count > 3);


            }
            catch
            {

            }
        }

        /// <summary>
        /// 关闭本桌排名
        /// </summary>
        public void CloseRanking()
        {
            // Only the three panels are hidden; _view itself stays active.
            _curTableRanking.gameObject.SetActive(false);
            _myRanking.gameObject.SetActive(false);

            final.gameObject.SetActive(false);
        }

    }
}
