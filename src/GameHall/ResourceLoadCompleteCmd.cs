/*
 * Finishes the loading phase: sets the mask alpha to 200, fills the loading view's progress to 1
 * and destroys it when the view exists, sends AlertMediator.LOAD, then sets
 * ClientMessageEvent.InitComplete.
 */
using PureMVC.Patterns;
using UnityEngine;
using LitJson;
using PeldaVio.Comm;
using PeldaVio.GameHall;



namespace GameHall
{
	public class ResourceLoadCompleteCmd : SimpleCommand
	{
		public ResourceLoadCompleteCmd ()
		{
		}
		
		public override void Execute (PureMVC.Interfaces.INotification notification)
		{
			UIMask.Instance.SetMaskAlpha (200);

			LoadingMediator mediator = Facade.RetrieveMediator (LoadingMediator.NAME) as LoadingMediator;
			if (mediator.ViewComponent != null) {
				mediator.ViewComponent.SetProgressValue (1);
				SendNotification ("LoadingMediatordestroy");
			}
			SendNotification (AlertMediator.LOAD);
			PeldaVio.GameHall.ClientMessageEvent.InitComplete = true;
			
		}
		
	}
}
