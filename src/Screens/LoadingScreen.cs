namespace AnotherZombieGame.Screens
{
	/// <summary>
	/// Every screen change passes through here. It loads nothing itself: on its first frame it
	/// moves to the screen named in GlobalData, which then loads its own content.
	/// </summary>
	public class LoadingScreen : Screen
	{
		public LoadingScreen () : base ("LoadingScreen")
		{
		}

		public override void Activity(bool firstTimeCalled)
		{
			base.Activity(firstTimeCalled);
			if (!IsActivityFinished)
			{
				CustomActivity(firstTimeCalled);
			}
		}

		private void CustomActivity(bool firstTimeCalled)
		{
			// GlobalData holds the short class name, such as "MainMenu".
			this.MoveToScreen ("AnotherZombieGame.Screens." + GlobalData.RetrieveScreenToBeLoaded());
		}
	}
}
