/*
 * Holds the help screen's UI: InitView finds the btnExit child and routes both its InputMng entry
 * and its press-tween callback to OnClick. OnClick raises function with the clicked object's name,
 * which HelpMediator matches.
 */
namespace GameHall
{
	using System;
	using UnityEngine;
	
	public class Help_View : ViewBase 
	{		
		private bool _isShow;
		private GameObject _btnExit;
		
		public Help_View(UIAsset asset)
			:base(asset)
		{ 
		}
		
		public event Action<string> function;
		
		protected override void InitView()
		{
			base.InitView();
			
			_btnExit = _view.transform.Find ("btnExit").gameObject;

			InputMng.instance.Add (_btnExit, OnClick);

			EffectButtonEvent.Get ( _btnExit).SetTarget( _btnExit);
			EffectButtonEvent.Get ( _btnExit).SetPlayTweenFinishCallBackWithObj( new ButtonEvent.VoidDelegatePressFinish( this.OnClick) ); 
		}	
		
		public void ShowUI()
		{
			// ShowUI does nothing until the view object has been created.
			if(_view == null)
			{
				return ;
			}
			
			_view.SetActive(true);
		}
		
		private void OnClick(GameObject go )
		{
			if( function != null )
			{
				function(go.name);
			}
		}
	}
}
