/*
 * Builds the record screen's two panels, my records and historical records, and wires their
 * buttons. Both close buttons lead to the exit event for the owning mediator. The history panel's
 * back button hides that panel and shows my records.
 */
using PeldaVio.Comm;
using UnityEngine;

namespace GameHall
{
	public class RecordView : ViewBase
	{
		private Transform _panelMyRecode;
		private Transform _panelHistoryRecode;

		private Transform _btnBack_his;
		private Transform _btnExit_his;
		private Transform _btnExit_mine;


		public System.Action<GameObject> exit;

		public RecordView(UIAsset asset)
			: base(asset)
		{

		}

		protected override void InitView()
		{
			base.InitView();
			// Both panels are found by child name, and the history panel starts active.
			_panelHistoryRecode = _view.transform.Find("HistoricalRecord");
			_panelMyRecode = _view.transform.Find("RecordList");

			_btnBack_his = _panelHistoryRecode.Find("BackOf");
			_btnExit_his = _panelHistoryRecode.Find("CloseBtn");

			_btnExit_mine = _panelMyRecode.transform.Find("CloseBtn");

			_panelHistoryRecode.gameObject.SetActive(true);


			// Each button is wired twice to the same handler: as an effect button that calls it
			// when its tween finishes, and through InputMng.
			ButtonEvent btn_back1 = EffectButtonEvent.Get(_btnExit_mine.gameObject);
			btn_back1.SetTarget(_btnExit_mine.gameObject);
			btn_back1.SetPlayTweenFinishCallBackWithObj(Exit);
			btn_back1.IsPressTruePlaySound = false;
			InputMng.instance.Add(_btnExit_mine.gameObject, Exit);

			ButtonEvent btn_back2 = EffectButtonEvent.Get(_btnExit_his.gameObject);
			btn_back2.SetTarget(_btnExit_his.gameObject);
			btn_back2.SetPlayTweenFinishCallBackWithObj(Exit);
			btn_back2.IsPressTruePlaySound = false;
			InputMng.instance.Add(_btnExit_his.gameObject, Exit);

			ButtonEvent btn_back3 = EffectButtonEvent.Get(_btnBack_his.gameObject);
			btn_back3.SetTarget(_btnBack_his.gameObject);
			btn_back3.SetPlayTweenFinishCallBackWithObj(Back);
			btn_back3.IsPressTruePlaySound = false;
			InputMng.instance.Add(_btnBack_his.gameObject, Back);




		}
		private void Exit(GameObject go)
		{

			// If nothing has subscribed to exit, the click does nothing.
			if (exit != null)
			{
				exit(go);
			}
		}

		private void Back(GameObject go)
		{
			_panelHistoryRecode.gameObject.SetActive(false);

			ShowMyRecode();
		}

		public void ShowHistoryRecode()
		{

			// Only activates its own panel; neither show method hides the other panel.
			_panelHistoryRecode.gameObject.SetActive(true);


		}

		public void ShowMyRecode()
		{

			_panelMyRecode.gameObject.SetActive(true);

		}
	}
}
