/*
 * Fills the rank panel from the current match info and the player proxy each time ShowUI runs.
 * Header labels show the room counts, this player's rank, award and score, and a computed
 * advancement count. One row per ranked entry is then created or reused under the grid. The award
 * type, read once from match_award_type, decides for the header and for every row which icon is
 * shown and which award array supplies the text.
 */
using UnityEngine;
using PeldaVio.Comm;
using System.Collections.Generic;


namespace GameHall
{
    /// <summary>
    /// 排行榜面板
    /// </summary>
    public class RankView : ViewBase
    {
        private MatchInfo _info;
        private PlayerProxy _pProxy;


        private GameObject _item;
        private Transform _panelRank;


        public RankView(UIAsset asset) : base(asset) { }


        protected override void InitView()
        {
            base.InitView();
        }

        public void ShowUI()
        {
            _view.SetActive(true);

            // The child named item is the row template for the grid and is kept inactive so it
            // does not appear as a row.
            _item = _view.transform.Find("item").gameObject;
            _item.gameObject.SetActive(false);

            _info = GameClient.GetCurMatchInfo();
            _pProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;

            //总决赛人数
            UILabel _totalLabel = _view.transform.Find("Label_num").GetComponent<UILabel>();
            // Example: user_count 12 and site_count 48 give "12   /   48".
            _totalLabel.text = _info.cur_game_room.user_count + "   /   " + _info.cur_game_room.site_count;

            //个人排名
            UILabel _curRankLabel = _view.transform.Find("Label_rank").GetComponent<UILabel>();
            // Index 0 of last_paiming and of the award arrays is read as this player's own entry.
            _curRankLabel.text = _info.last_paiming[0].ToString();

            //个人奖励
            UILabel _curAward = _view.transform.Find("gift/Label_gold").GetComponent<UILabel>();
            AwardType type = (AwardType)_info.cur_game_room.match_award_type;           //奖励类型
            
            if (type == AwardType.Bean)
            {
                _view.transform.Find("gift/icon_gold").gameObject.SetActive(true);
                _view.transform.Find("gift/icon_px").gameObject.SetActive(false);
                _curAward.text = _info.last_win_money[0].ToString();
            }
            else if (type == AwardType.Crab)
            {
                _view.transform.Find("gift/icon_gold").gameObject.SetActive(false);
                _view.transform.Find("gift/icon_px").gameObject.SetActive(true);
                _curAward.text = _info.last_win_pxie[0].ToString();
            }
            else
            {
                _view.transform.Find("gift/icon_gold").gameObject.SetActive(false);
                _view.transform.Find("gift/icon_px").gameObject.SetActive(false);
                _curAward.text = string.Empty;
            }

            //个人积分
            UILabel _curScore = _view.transform.Find("Label_score").GetComponent<UILabel>();
            _curScore.text = _pProxy.Players[PlayerSite.MySite].getCurMoney().ToString();

            //晋级人数
            UILabel _nextLabel = _view.transform.Find("Label_pre").GetComponent<UILabel>();
            // Example: site_count 48, match_init_score 1000 and user_count 12 give 48 * 1000 / 12
            // = 4000.
            _nextLabel.text = (_info.cur_game_room.site_count * _info.cur_game_room.match_init_score
                / _info.cur_game_room.user_count).ToString();

            //反排序
            Dictionary<int, int> dict = new Dictionary<int, int>();
            for (int i = 0; i < _info.last_paiming.Length; i++)
            {
                // Maps each rank to the index it came from, so rows can be filled in rank order;
                // Dictionary.Add throws if two entries share a rank.
                dict.Add(_info.last_paiming[i], i);
            }

            _panelRank = _view.transform.Find("Panel_rank/Grid");

            // Row i looks up rank i, so ranks are expected to run 1..Count, and a missing rank
            // makes dict[i] throw. Example: last_paiming {3, 1, 2} gives dict {3:0, 1:1, 2:2}, so
            // row 1 shows the award at index 1.
            for (int i = 1; i <= dict.Count; i++)
            {
                Transform trans = _panelRank.Find(i.ToString());
                // Rows are found by their numeric name and reused across calls. A missing row is
                // cloned from the template with NGUITools.AddChild and given that name so the next
                // call finds it.
                if (trans == null)
                {
                    GameObject gameo = NGUITools.AddChild(_panelRank.gameObject, _item);
                    gameo.name = i.ToString();
                    trans = gameo.transform;
                }

                //设置排名
                UILabel _Rank = trans.Find("Label_rank").GetComponent<UILabel>();
                _Rank.text = i.ToString();

                //设置奖励
                UILabel _Award = trans.Find("Label_gift").GetComponent<UILabel>();

                if (type == AwardType.Bean)
                {
                    trans.Find("icon_gold").gameObject.SetActive(true);
                    trans.Find("icon_px").gameObject.SetActive(false);
                    _Award.text = _info.last_win_money[dict[i]].ToString();
                }
                else if (type == AwardType.Crab)
                {
                    trans.Find("icon_gold").gameObject.SetActive(false);
                    trans.Find("icon_px").gameObject.SetActive(true);
                    _Award.text = _info.last_win_pxie[dict[i]].ToString();
                }
                else
                {
                    trans.Find("icon_gold").gameObject.SetActive(false);
                    trans.Find("icon_px").gameObject.SetActive(false);
                }
            }

        }
    }
}
