namespace AnotherZombieGame.Screens
{
	/// <summary>
	/// First screen. It fades the splash in and, once it is fully shown, goes to the title screen
	/// through the loading screen.
	/// </summary>
	public class SplashScreen : Screen
	{
		#region Fields

		FlatRedBall.Scene SceneFile;
		FlatRedBall.Sprite Splash;
		static bool HasBeenLoadedWithGlobalContentManager = false;
		#endregion

		#region Properties
		// Generated Properties
		public float SplashAlpha
		{
			get
			{
				return Splash.Alpha;
			}
			set
			{
				Splash.Alpha = value;
			}
		}
		#endregion

		public SplashScreen () : base ("SplashScreen")
		{
		}

		public override void Initialize (bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);
			SceneFile = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/splashscreen/scenefile.scnx", ContentManagerName);


			// Class specific initialization
			Splash = ((FlatRedBall.Math.AttachableList<global::FlatRedBall.Sprite>)SceneFile.Sprites).FindByName("splash1");
			PostInitialize();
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
		public virtual void PostInitialize ()
		{
			// Generated PostInitialize
			// The splash starts hidden and CustomActivity fades it in.
			SplashAlpha = 0f;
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
			// The same fade as the title screen's background: .006 per frame, so the splash is
			// fully shown after about 167 frames, about 2.8 s at 60 fps. No input skips it.
			SplashAlpha += .006f;
			if (SplashAlpha >= 1)
			{
				GlobalData.SetScreenToBeLoaded("PlayerIndexScreen");
				this.MoveToScreen (typeof(LoadingScreen).FullName);
			}
		}
	}
}
