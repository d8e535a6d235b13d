/*
 * Clears ClientMessageEvent.InitComplete, then loads the camera, loading UI, mask and font and
 * starts asset loading; no subcommands are added.
 */
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
	public class StartupCommand : MacroCommand
	{
		
		public StartupCommand ()
		{
		}
		
		protected override void InitializeMacroCommand ()
		{
			// ResourceLoadCompleteCmd sets this back to true when loading is done.
			PeldaVio.GameHall.ClientMessageEvent.InitComplete = false;
			//Load resource for the platform of this client.
			GameCamera.Instance.Load ();
			UILoading.Instance.Load ();
			UIMask.Instance.Load ();
			GameFont.Instance.Load ();
			AssetsManager.Instance.Loading ();
		}
	}
}
