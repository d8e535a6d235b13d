/*
 * Holds a single shared instance that builds and redraws the NGUI card GameObjects for the local
 * hand and tracks which cards are raised for playing. A card object's name is its numeric id, set
 * in CreatePokerById, and the lookups for raised cards, for matching played cards to the hand and
 * for positions in an id array all compare those names as strings. Ids 1 to 54 map to suit and
 * rank sprites and a rank colour, while selection is read from each card's local y position. Play
 * checks and hand updates branch on the current game type and go to the Ddz or Jzd proxy, rule
 * check or mediator notifications.
 */
using System.Collections.Generic;
using PeldaVio.Comm;
using UnityEngine;


namespace DdzBar
{
    public class PokerManager
    {
        private PokerManager()
        {
        }

        private static PokerManager _singleton = null;
        public const int POKER_UP_LENGTH = 25;//牌抬起的幅度
        public int jCount;
        public bool isSendOver;

        /// <summary>
        /// Created lazily on first access; there is no locking around the creation.
        /// </summary>
        public static PokerManager instance
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new PokerManager();
                }
                return _singleton;
            }
        }

        public List<GameObject> lpokerMySend = new List<GameObject>();//我出的牌集合(选中的牌)
        public bool isSendPoker = false;

        public List<GameObject> lpokerp1send = new List<GameObject>();//判断其他两个玩家
        public List<GameObject> lpokerp2send = new List<GameObject>();
        /// <summary>
        /// The local player's hand card objects, named by card id; the hand update removes and
        /// destroys entries here.
        /// </summary>
        public List<GameObject> lMyPoker = new List<GameObject>();

        public List<string> sDipai = new List<string>();

        public List<string> lAddPokers = new List<string>();

        /// <summary>
        /// Shows the corner icon only on the last card of the set (i == cardid.Length - 1) and only
        /// when the proxy has a landlord seat, not -1, equal to site; the icon is hidden on every
        /// other card. For game types other than the two handled, the icon is left unchanged.
        /// </summary>
        public void ShowDizhuPokerIcon(int site, string[] cardid, int i, GameObject go)
        {
            switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
            {
                case GameId_Type.HZ_DDZ:
                    DdzDeskProxy ddzdeskproxy = GameHall.GameFacade.Instance.RetrieveProxy("DdzDeskProxy") as DdzDeskProxy;
                    if (i == cardid.Length - 1 && ddzdeskproxy.NDizhuSite != -1 && ddzdeskproxy.NDizhuSite == site)
                    {
                        go.transform.Find("icon").gameObject.SetActive(true);
                    }
                    else
                    {
                        go.transform.Find("icon").gameObject.SetActive(false);
                    }
                    break;
                case GameId_Type.HZ_JZD:
                    JzdBar.JzdDeskProxy jzdeskproxy = GameHall.GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdBar.JzdDeskProxy;
                    if (i == cardid.Length - 1 && jzdeskproxy.NDizhuSite != -1 && jzdeskproxy.NDizhuSite == site)
                    {
                        go.transform.Find("icon").gameObject.SetActive(true);
                    }
                    else
                    {
                        go.transform.Find("icon").gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the rank colour from the id range: above 52 (the jokers) white, 1 to 13 and 27 to
        /// 39 black, all others red, e.g. id 20 gives (220, 15, 15). Ids of 0 or below also land in
        /// the red branch.
        /// </summary>
        public void SetPokerPointColor(GameObject go, int id)
        {
            Color32 color;
            color = new Color32();
            if (id > 52)
            {
                color.r = 255;
                color.g = 255;
                color.b = 255;
                color.a = 255;
            }
            else if ((id > 0 && id < 14) || (id > 26 && id < 40))
            {
                color.r = 0;
                color.g = 0;
                color.b = 0;
                color.a = 255;
            }
            else
            {
                color.r = 220;
                color.g = 15;
                color.b = 15;
                color.a = 255;
            }
            go.transform.Find("num").GetComponent<UISprite>().color = color;
        }

        /// <summary>
        /// Returns the suit sprite name by blocks of 13: 1 to 13, 14 to 26, 27 to 39 and 40 to 52,
        /// then 53 and 54 for the two jokers; any other id gives an empty name.
        /// </summary>
        public string GetPokerType(int id)
        {
            string str = string.Empty;
            if (id > 0 && id < 14)
            {
                str = "黑桃";
            }
            else if (id > 13 && id < 27)
            {
                str = "红桃";
            }
            else if (id > 26 && id < 40)
            {
                str = "草花";
            }
            else if (id > 39 && id < 53)
            {
                str = "方片";
            }
            else if (id == 53)
            {
                str = "大头灰";
            }
            else if (id == 54)
            {
                str = "大头红";
            }
            return str;
        }

        /// <summary>
        /// Rank comes from id % 13, where 0 means K and 1 means A, so id 27 gives 1 and A, and id
        /// 25 gives 12 and Q; 53 and 54 are the jokers and are checked before the modulo.
        /// </summary>
        public string GetPokerPoint(int id)
        {
            string str = string.Empty;
            if (id == 53)
            {
                str = "小王";
            }
            else if (id == 54)
            {
                str = "大王";
            }
            else
            {
                int tt = id % 13;
                if (tt == 0)
                {
                    str = "K";
                }
                else if (tt == 1)
                {
                    str = "A";
                }
                else if (tt > 1 && tt < 11)
                {
                    str = tt.ToString();
                }
                else if (tt == 11)
                {
                    str = "J";
                }
                else if (tt == 12)
                {
                    str = "Q";
                }
            }
            return str;
        }

        /// <summary>
        /// Linear search comparing each entry to the id's decimal text; returns the first matching
        /// index or -1, e.g. {"5", "18"} with 18 gives 1.
        /// </summary>
        public int GetCardPosi(string[] id, int cardid)
        {
            string c_id = cardid.ToString();
            for (int i = 0; i < id.Length; i++)
            {
                if (id[i].Equals(c_id))
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// 根据id来更新牌的显示
        /// </summary>
        public void UpdatePokerById(GameObject go, int id)
        {
            // Resets the base sprite and hides the icon before redrawing suit and rank, so a
            // reused card object loses any landlord marker; the press overlay is left as it was.
            go.GetComponent<UISprite>().spriteName = "牌底";
            go.transform.Find("icon").gameObject.SetActive(false);
            go.transform.Find("type").GetComponent<UISprite>().spriteName = instance.GetPokerType(id);
            go.transform.Find("num").GetComponent<UISprite>().spriteName = instance.GetPokerPoint(id);
            go.transform.Find("type").GetComponent<UISprite>().MakePixelPerfect();
            go.transform.Find("num").GetComponent<UISprite>().MakePixelPerfect();
            SetPokerPointColor(go, id);
        }

        /// <summary>
        /// Each card index gets depths starting at index * 3 + 5, with rank and suit one above the
        /// base, the icon two above and the press overlay three above, so higher indexes draw on
        /// top: index 2 gives 11, 12, 13 and 14.
        /// </summary>
        public void SetPokerDepth(GameObject go, int index)
        {
            go.GetComponent<UISprite>().depth = index * 3 + 5;
            int parentdepth = go.GetComponent<UISprite>().depth;
            go.transform.Find("num").GetComponent<UISprite>().depth = parentdepth + 1;
            go.transform.Find("type").GetComponent<UISprite>().depth = parentdepth + 1;
            go.transform.Find("icon").GetComponent<UITexture>().depth = parentdepth + 2;
            go.transform.Find("press").GetComponent<UISprite>().depth = parentdepth + 3;
        }

        /// <summary>
        /// 创建一张牌通过id
        /// </summary>
        public GameObject CreatePokerById(int id, Transform par, GameObject item)
        {
            // Clones the template and names the copy with the id; GetSendPokes, GetCardPosi and
            // the hand update later compare this name, so it must stay the plain id text. The
            // clone gets unit scale and zero position under par, and both icon and press overlays
            // start hidden.
            GameObject gopoker = GameObject.Instantiate(item);
            gopoker.transform.Find("type").GetComponent<UISprite>().spriteName = GetPokerType(id);
            gopoker.transform.Find("num").GetComponent<UISprite>().spriteName = GetPokerPoint(id);
            gopoker.transform.Find("type").GetComponent<UISprite>().MakePixelPerfect();
            gopoker.transform.Find("num").GetComponent<UISprite>().MakePixelPerfect();
            SetPokerPointColor(gopoker, id);
            gopoker.transform.Find("icon").gameObject.SetActive(false);
            gopoker.transform.Find("press").gameObject.SetActive(false);
            gopoker.transform.parent = par;
            gopoker.name = id.ToString();
            gopoker.transform.localScale = Vector3.one;
            gopoker.transform.localPosition = Vector3.zero;
            gopoker.SetActive(true);
            return gopoker;
        }

        /// <summary>
        /// Joins the raised cards into a comma list and passes it to the current game's rule check;
        /// returns false when nothing is raised or the game type is neither of the two handled.
        /// </summary>
        public bool DidPokerCanSend()
        {
            bool bret = false;
            string sHandPoker = GetSeltPokers();
            List<string> sSendPokers = GetSendPokes();
            if (!string.IsNullOrEmpty(sHandPoker.ToString()))
            {
                switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
                {
                    case GameId_Type.HZ_DDZ:
                        bret = PeldaVio.DdzClient.TableWin.CheckCanPlayOutCards(sHandPoker.ToString());
                        break;
                    case GameId_Type.HZ_JZD:
                        bret = PeldaVio.JzdClient.TableWin.CheckCanPlayOutCards(sHandPoker.ToString());
                        break;
                }
            }
            return bret;
        }

        /// <summary>
        /// 检测结果通过就由自己更新
        /// </summary>
        public void UpdateMyHandPokerByMySelf()//从全局容器里清除掉选中的牌
        {
            // Removes each hand card whose name matches a played card and destroys its object,
            // then rebuilds a comma list of the remaining names and sends it to the current game's
            // hand mediator, followed by a second notification carrying true. Nothing is sent when
            // no played cards are recorded, the hand is empty, or the hand ends up empty.
            string sService = string.Empty;
            if (lpokerMySend != null && lpokerMySend.Count > 0)
            {
                if (lMyPoker != null && lMyPoker.Count > 0)
                {
                    for (int i = 0; i < lpokerMySend.Count; i++)
                    {
                        GameObject goSendPoker = lpokerMySend[i];
                        for (int j = 0; j < lMyPoker.Count; j++)
                        {
                            GameObject goHandPoker = lMyPoker[j];
                            if (goSendPoker.name == goHandPoker.name)
                            {
                                GameObject.Destroy(goHandPoker);
                                lMyPoker.RemoveAt(j);
                            }
                        }
                    }
                    // Walks the hand from last to first, so hand names 3, 7 and 9 in list order
                    // give "9,7,3"; a comma goes before every entry except the first one written.
                    for (int i = lMyPoker.Count - 1; i >= 0; i--)
                    {
                        if (i < lMyPoker.Count - 1)
                        {
                            sService += ",";
                        }
                        sService += (lMyPoker[i]).name;
                    }
                    if (!string.IsNullOrEmpty(sService))
                    {
                        switch (GlobalVar.GetGameIdType(GlobalVar.GAME_ID))
                        {
                            case GameId_Type.HZ_DDZ:
                                GameHall.GameFacade.Instance.SendNotification("DdzHandPokerMediatorupdatecards", sService);
                                GameHall.GameFacade.Instance.SendNotification("DdzHandPokerMediatorsetmypokerbg", true);
                                break;
                            case GameId_Type.HZ_JZD:
                                GameHall.GameFacade.Instance.SendNotification("JzdHandPokerMediatorupdatecards", sService);
                                GameHall.GameFacade.Instance.SendNotification("JzdHandPokerMediatorsetmypokerbg", true);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得我出牌的Name
        /// </summary>
        public List<string> GetSendPokes()
        {
            // A card counts as selected when its local y is above 0, meaning it has been raised;
            // names are collected in hand order, and an empty list comes back for an empty hand.
            List<string> poker = new List<string>();
            if (lMyPoker != null && lMyPoker.Count > 0)
            {
                for (int i = 0; i < lMyPoker.Count; i++)
                {
                    if (lMyPoker[i].transform.localPosition.y > 0)
                    {
                        poker.Add((lMyPoker[i]).name);
                    }
                }
            }
            return poker;
        }

        /// <summary>
        /// 更新牌之间的偏移量随着牌的数量改变
        /// </summary>
        public float UpdateCellwidthByPokercount(int nCount)
        {
            // Spacing between cards by hand size: 66 below 17, 62.15 at exactly 17, otherwise 52.2
            // + (20 - nCount) * 3, e.g. 18 gives 58.2, 20 gives 52.2 and 21 gives 49.2.
            float cellwidth = 0;
            if (nCount < 17)
            {
                cellwidth = 66;
            }
            else if (nCount == 17)
            {
                cellwidth = 62.15f;
            }
            else
            {
                cellwidth = 52.2f + (20 - nCount) * 3;
            }
            return cellwidth;
        }


        //判断其他玩家为剩余1张牌
        public bool GetIsOtherSendOne()
        {
            // True when either other player's recorded play list holds exactly one card; a null
            // list counts as not one.
            bool bret = false;
            if ((lpokerp1send != null && lpokerp1send.Count == 1) || (lpokerp2send != null && lpokerp2send.Count == 1))
            {
                bret = true;
            }
            return bret;
        }

        public void SetPokerColor(GameObject go, bool ispress)
        {
            if (ispress)
            {
                go.transform.Find("press").gameObject.SetActive(true);
            }
            else
            {
                go.transform.Find("press").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reports whether the card's press overlay is active; a null transform gives false.
        /// </summary>
        public bool IsPokerPressIconShow(Transform tr)
        {
            bool ret = false;
            if (tr != null)
            {
                GameObject go = tr.Find("press").gameObject;
                if (go.activeSelf)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }


        /// <summary>
        /// Uses the same selection as GetSendPokes joined with commas, e.g. raised 5 and 18 give
        /// "5,18", and gives an empty string when nothing is raised. DidPokerCanSend passes this
        /// string to the rule check.
        /// </summary>
        public string GetSeltPokers()
        {
            string seltpokers = string.Empty;
            List<string> lpokerid = GetSendPokes();
            if (lpokerid != null && lpokerid.Count > 0)
            {
                for (int i = 0; i < lpokerid.Count; i++)
                {
                    if (i > 0)
                    {
                        seltpokers += ",";
                    }
                    seltpokers += lpokerid[i];
                }
            }
            return seltpokers;
        }

        /// <summary>
        /// True only when a current room exists and its room_Type is 4; with no current room it is
        /// false.
        /// </summary>
        public bool ChampinShipGameed
        {
            get
            {
                GameRoom gameRoom = GameClient.GetCurGameRoom();
                if (gameRoom != null && gameRoom.room_Type == 4)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
