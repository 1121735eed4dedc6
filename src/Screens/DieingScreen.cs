namespace AnotherZombieGame.Screens
{
	/// <summary>
	/// Popup that GameScreen loads on a death. GameScreen places the block at the camera and
	/// clears it; the block then fades in while GameScreen fades its own and moves to DeadScreen.
	/// </summary>
	public class DieingScreen : Screen
	{
		#region Fields

		FlatRedBall.Scene SceneFile;
		public FlatRedBall.Sprite CameraBlockObject;
		static bool HasBeenLoadedWithGlobalContentManager = false;
		#endregion

		#region Properties
		// Generated Properties
		public float CameraBlockObjectAlpha
		{
			get
			{
				return CameraBlockObject.Alpha;
			}
			set
			{
				CameraBlockObject.Alpha = value;
			}
		}
		#endregion

		public DieingScreen () : base ("DieingScreen")
		{
		}

		public override void Initialize (bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);
			SceneFile = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/dieingscreen/scenefile.scnx", ContentManagerName);


			// Class specific initialization
			CameraBlockObject = ((FlatRedBall.Math.AttachableList<global::FlatRedBall.Sprite>)SceneFile.Sprites).FindByName("camerablock1");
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

		private void CustomActivity(bool firstTimeCalled)
		{
			// The same step as GameScreen's own block, .006 per frame, stopping once it reaches 1.
			if (CameraBlockObjectAlpha < 1f)
			{
				CameraBlockObjectAlpha += 0.006f;
			}
		}
	}
}
