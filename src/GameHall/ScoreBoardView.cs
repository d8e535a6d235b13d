/*
 * Wraps a score-board UI asset. InitView finds the historical and current record panels, the list
 * grid, an item template and a time label by child path, and wires the history panel's close
 * button so that a click hides both record panels. ShowUI reactivates the root object, and
 * InitItem resolves the widgets of one list row and sets its head icon texture.
 */
using UnityEngine;
using PeldaVio.Comm;
namespace GameHall
{
    public class ScoreBoardView : ViewBase
    {
        Transform _history;
        Transform _current;
        Transform _hgrid;
        Transform _cgrid;
        GameObject _item;
        UILabel _time;
        public ScoreBoardView(UIAsset asset)
            : base(asset)
        {

        }

        protected override void InitView()
        {
            base.InitView();
            // The paths are relative to the view root. Find returns null for a missing child, and
            // the next line then throws.
            _history = _view.transform.Find("HistoricalRecord");
            _current = _view.transform.Find("CurrentRecord");
            GameObject close_history = _history.Find("CloseBtn").gameObject;
            UIEventListener.Get(close_history).onClick += OnClose;
            _hgrid = _view.transform.Find("ScrollView/UiGrid");
            _cgrid = _view.transform.Find("ScrollView/UiGrid");
            _item = _view.transform.Find("ScrollView/item").gameObject;
            _time = _view.transform.Find("titelbk/timeover/text").GetComponent<UILabel>();
        }
        public void ShowUI()
        {
            _view.SetActive(true);
        }
        void OnClose(GameObject go)
        {
            _history.gameObject.SetActive(false);
            _current.gameObject.SetActive(false);
        }
        void InitItem(Transform item)
        {
            UILabel id = item.Find("id").GetComponent<UILabel>();
            UILabel rank = item.Find("watch/rank").GetComponent<UILabel>();
            string head_icon_id = string.Empty;
            // PadLeft fills the icon id to nine characters with leading zeros before
            // FindHeadIconToID looks it up.
            head_icon_id = head_icon_id.PadLeft(9, '0');
            Texture2D mainIcon = HeadPortraitView.FindHeadIconToID(head_icon_id);
            item.Find("headicon/icon").GetComponent<UITexture>().mainTexture = mainIcon;
            GameObject cup = item.Find("cup").gameObject;
            UILabel score = item.Find("score").GetComponent<UILabel>();
            GameObject green = item.Find("score/green").gameObject;
            GameObject red = item.Find("score/red").gameObject;
        }
    }
}
