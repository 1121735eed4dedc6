/*
 * Shows the final score after the player dies, and pushing A on the stored gamepad returns to the
 * main menu through the loading screen. Initialize loads the scene, finds its three texts by name
 * and creates a layer. AddToManagers registers that layer in pixel coordinates before moving the
 * texts onto it. CustomInitialize then fills in the score, stops vibration and recenters the
 * camera. Each frame the continue prompt's alpha pulses between about 0.25 and 0.95.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics;

using Keys = Microsoft.Xna.Framework.Input.Keys;
// Generated Usings
using Color = Microsoft.Xna.Framework.Color;


using Microsoft.Xna.Framework.Graphics;

namespace AnotherZombieGame.Screens
{
	public class DeadScreen : Screen
	{
        #region Fields
        
		FlatRedBall.Scene SceneFile;
		FlatRedBall.Graphics.Text Score;
		FlatRedBall.Graphics.Layer Layer2D;
		FlatRedBall.Graphics.Text Scoretext;
		FlatRedBall.Graphics.Text Continue;
		static bool HasBeenLoadedWithGlobalContentManager = false;
		#endregion

        #region Properties
        // Generated Properties
        public string ScoreDisplayText
		{
			get
			{
				return Score.DisplayText;
			}
			set
			{
				Score.DisplayText = value;
			}
		}
        #endregion

		public DeadScreen () : base ("DeadScreen")
		{
		}
		
		public override void Initialize (bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);


			if (!FlatRedBall.FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/screens/deadscreen/scenefile.scnx", ContentManagerName))
			{

			}
			SceneFile = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/deadscreen/scenefile.scnx", ContentManagerName);


			// Class specific initialization
			Score = SceneFile.Texts.FindByName("Score");
			Score.AdjustPositionForPixelPerfectDrawing = true;
			// The layer is only created here; it is registered and switched to pixel coordinates
			// in AddToManagers.
			Layer2D = new FlatRedBall.Graphics.Layer();
			Layer2D.Name = "Layer2D";
			Scoretext = SceneFile.Texts.FindByName("score");
			Scoretext.AdjustPositionForPixelPerfectDrawing = true;
			Continue = SceneFile.Texts.FindByName("continue");
			Continue.AdjustPositionForPixelPerfectDrawing = true;
			// PostInitialize's placeholder score is replaced by CustomInitialize once the screen
			// is added to managers.
			PostInitialize();
			base.Initialize(addToManagers);
			if (addToManagers)
			{
				AddToManagers();
			}
		}

		/// <summary>
		/// The layer must be added and set to pixel coordinates before AddToManagersBottomUp places
		/// the texts on it.
		/// </summary>
		public override void AddToManagers ()
		{
			FlatRedBall.SpriteManager.AddLayer(Layer2D);
			Layer2D.UsePixelCoordinates();

			AddToManagersBottomUp();
			CustomInitialize();

		}

		public override void Activity(bool firstTimeCalled)
		{
			if (!IsPaused)
			{
				
			}
			else
			{
			}
			base.Activity(firstTimeCalled);
			if (!IsActivityFinished)
			{
				CustomActivity(firstTimeCalled);
			}



			SceneFile.ManageAll();



		}

		/// <summary>
		/// RemoveFromManagers receives true only when the screen unloads its content manager and
		/// that manager is not named "Global". The layer is removed afterwards.
		/// </summary>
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
			if (Layer2D != null)
			{
				FlatRedBall.SpriteManager.RemoveLayer(Layer2D);
			}
			base.Destroy();
			CustomDestroy();
		}
        public virtual void PostInitialize ()
        {
			// Generated PostInitialize
			ScoreDisplayText = "99999";
		}
		/// <summary>
		/// The scene goes on the screen's own layer, and the three texts are then moved onto
		/// Layer2D.
		/// </summary>
		public virtual void AddToManagersBottomUp ()
		{
			// Generated AddToManagersBottomUp
			SceneFile.AddToManagers(mLayer);
			FlatRedBall.Graphics.TextManager.AddToLayer(Score, Layer2D);
			FlatRedBall.Graphics.TextManager.AddToLayer(Scoretext, Layer2D);
			FlatRedBall.Graphics.TextManager.AddToLayer(Continue, Layer2D);
		}
		public virtual void ConvertToManuallyUpdated ()
		{
			// Generated ConvertToManuallyUpdated
			SceneFile.ConvertToManuallyUpdated();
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
			CustomLoadStaticContent(contentManagerName);
		}


		private object GetMember (string memberName)
		{
			switch(memberName)
			{
				case  "SceneFile":
					return SceneFile;
			}
			return null;
		}
        int vScore;
		FlatRedBall.Input.Xbox360GamePad mGamePad;
        private void CustomInitialize()
        {
			// The score and the gamepad both come from GlobalData, so only that stored pad can
			// continue.
			vScore = GlobalData.RetrieveScore();
			ScoreDisplayText = vScore.ToString();
			Continue.Alpha = 0;
			mGamePad = GlobalData.mGamePad;
			
			// Stops any vibration still running on that pad.
			mGamePad.SetVibration (0,0);
			// Puts the first camera back at the origin, 40 units out on Z.
			SpriteManager.Cameras[0].Z = 40;
			SpriteManager.Cameras[0].X = 0;
			SpriteManager.Cameras[0].Y = 0;
        }
		bool increasing;
        /// <summary>
        /// Example: the prompt starts at alpha 0 with increasing false, so the second check flips
        /// increasing to true. Alpha then rises by 0.009 per frame until it reaches 0.95, turns,
        /// and falls until 0.25. One full cycle takes about 156 frames. A push of A requests the
        /// screen change, but the pulse still updates on that same frame.
        /// </summary>
        private void CustomActivity(bool firstTimeCalled)
        {	
			if( mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.A))
			{
				GlobalData.SetScreenToBeLoaded("MainMenu");
				this.MoveToScreen (typeof(LoadingScreen).FullName);
			}
			
			
			if (Continue.Alpha >= .95 && increasing == true)
			{
				increasing = false;
			}
			if(Continue.Alpha <= .25 && increasing == false)
			{
				increasing = true;
			}
			if (increasing == true)
			{
				Continue.Alpha += .009f;
			}
			else
			{
				Continue.Alpha -= .009f;
			}
        }

		private void CustomDestroy()
		{


		}
        private static void CustomLoadStaticContent(string contentManagerName)
        {

        }
	}
}
