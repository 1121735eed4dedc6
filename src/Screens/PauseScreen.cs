/*
 * Loads the pause popup's scene and collision shapes through its own content manager and adds both
 * to the layer the popup was given. It keeps the scene managed every frame and takes both out of
 * the managers before the base class unloads their content.
 */
namespace AnotherZombieGame.Screens
{
	/// <summary>
	/// Popup over a paused GameScreen, on a layer of its own. GameScreen shifts SceneFile and
	/// Collision to the camera, reads A and B itself and finishes this popup.
	/// </summary>
	public class PauseScreen : Screen
	{
		#region Fields

		public FlatRedBall.Scene SceneFile;
		public FlatRedBall.Math.Geometry.ShapeCollection Collision;
		static bool HasBeenLoadedWithGlobalContentManager = false;
		#endregion

		public PauseScreen () : base ("PauseScreen")
		{
		}

		public override void Initialize (bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);
			// Both loads go through the manager named "PauseScreen", so loading the same file
			// again in that manager gives back the same object until Destroy unloads it.
			SceneFile = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/pausescreen/scenefile.scnx", ContentManagerName);
			Collision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/pausescreen/collision.shcx", ContentManagerName);
			base.Initialize(addToManagers);
			if (addToManagers)
			{
				AddToManagers();
			}
		}

		public override void AddToManagers ()
		{
			AddToManagersBottomUp();
		}

		/// <summary>
		/// There is no custom step here, so the popup changes only when GameScreen moves its
		/// content or finishes it.
		/// </summary>
		public override void Activity(bool firstTimeCalled)
		{
			base.Activity(firstTimeCalled);

			SceneFile.ManageAll();
		}

		public override void Destroy()
		{
			// UnloadsContentManagerWhenDestroyed is always true in Screen, so this branch is the
			// one that runs. Both objects leave the managers before base.Destroy unloads their
			// content manager.
			if (UnloadsContentManagerWhenDestroyed)
			{
				SceneFile.RemoveFromManagers(ContentManagerName != "Global");
				Collision.RemoveFromManagers(ContentManagerName != "Global");
			}
			else
			{
				SceneFile.RemoveFromManagers(false);
				Collision.RemoveFromManagers(false);
			}
			base.Destroy();
		}
		public virtual void AddToManagersBottomUp ()
		{
			// Generated AddToManagersBottomUp
			SceneFile.AddToManagers(mLayer);
			Collision.AddToManagers(mLayer);
		}
		/// <summary>
		/// The first load through the global manager sets the flag, and any later load through
		/// another manager then throws. This screen passes "PauseScreen", so on its own it never
		/// sets the flag.
		/// </summary>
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
	}
}
