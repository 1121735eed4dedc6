/*
 * Shows the credits scene and waits for a fresh A or B press on the pad stored in GlobalData.
 * Initialize loads the scene into this screen's own content manager, adds it to the screen's layer
 * and then fetches the pad. Each Activity runs popups, reads input and keeps the scene managed. A
 * press names MainMenu as the next screen and finishes this one, which ScreenManager then replaces
 * with LoadingScreen.
 */
using FlatRedBall.Input;

namespace AnotherZombieGame.Screens
{
	/// <summary>
	/// Credits. It shows its scene until A or B on the player's stored pad returns to the main
	/// menu through the loading screen.
	/// </summary>
	public class CreditsScreen : Screen
	{
		#region Fields

		FlatRedBall.Scene SceneFile;
		/// <summary>
		/// Static, so once any instance loads with the global manager, every later non-global load
		/// throws.
		/// </summary>
		static bool HasBeenLoadedWithGlobalContentManager = false;
		#endregion

		public CreditsScreen () : base ("CreditsScreen")
		{
		}

		public override void Initialize (bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);
			SceneFile = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/creditsscreen/scenefile.scnx", ContentManagerName);
			base.Initialize(addToManagers);
			if (addToManagers)
			{
				AddToManagers();
			}
		}

		public override void AddToManagers ()
		{
			AddToManagersBottomUp();
			CustomInitialize();
		}

		public override void Activity(bool firstTimeCalled)
		{
			base.Activity(firstTimeCalled);
			if (!IsActivityFinished)
			{
				CustomActivity(firstTimeCalled);
			}

			SceneFile.ManageAll();
		}

		public override void Destroy()
		{
			if (UnloadsContentManagerWhenDestroyed)
			{
				// The name here is "CreditsScreen", so this passes true; base.Destroy then unloads
				// that manager.
				SceneFile.RemoveFromManagers(ContentManagerName != "Global");
			}
			else
			{
				SceneFile.RemoveFromManagers(false);
			}
			base.Destroy();
		}
		public virtual void AddToManagersBottomUp ()
		{
			// Generated AddToManagersBottomUp
			SceneFile.AddToManagers(mLayer);
		}
		public static void LoadStaticContent (string contentManagerName)
		{
			// Generated LoadStaticContent
			if (contentManagerName == FlatRedBall.FlatRedBallServices.GlobalContentManager)
			{
				HasBeenLoadedWithGlobalContentManager = true;
			}
			else if (HasBeenLoadedWithGlobalContentManager)
			{
				throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
			}
		}

		Xbox360GamePad mGamePad;
		private void CustomInitialize()
		{
			// As on the menu, only the pad stored in GlobalData is read.
			mGamePad = GlobalData.mGamePad;
		}
		private void CustomActivity(bool firstTimeCalled)
		{
			// ButtonPushed compares with the previous update, so a button that was already held
			// down does not trigger the return.
			if (mGamePad.ButtonPushed(Xbox360GamePad.Button.A) || mGamePad.ButtonPushed(Xbox360GamePad.Button.B))
			{
				GlobalData.SetScreenToBeLoaded("MainMenu");
				this.MoveToScreen (typeof(LoadingScreen).FullName);
			}
		}
	}
}
