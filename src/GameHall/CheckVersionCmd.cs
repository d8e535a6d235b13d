/*
 * A PureMVC simple command whose Execute receives a notification and does nothing with it.
 */
using UnityEngine;
using LitJson;
using PureMVC.Patterns;
using PeldaVio.Comm;
using GameHall;

namespace GameHall
{
	public class CheckVersionCmd : SimpleCommand
	{
		public CheckVersionCmd ()
		{
		}
		
		public override void Execute(PureMVC.Interfaces.INotification notification)
		{
			
		}
		
	}
	
}
