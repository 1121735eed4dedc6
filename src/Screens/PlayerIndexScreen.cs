/*
 * Title screen that fades in its background and pulses a prompt until any of the four gamepads
 * pushes Start or A. The pushing pad's index is stored in GlobalData.vPlayerIndex, and the main
 * menu is queued behind the loading screen. PostInitialize sets the background alpha to 1, but
 * CustomInitialize, run from AddToManagers, resets both alphas to 0, so the fade starts from
 * transparent. Destroy removes the named text and sprite directly as well as the scene.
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
	public class PlayerIndexScreen : Screen
	{
        #region Fields
        
		FlatRedBall.Scene SceneFile;
		FlatRedBall.Graphics.Text PressStartText;
		FlatRedBall.Sprite Background;
		static bool HasBeenLoadedWithGlobalContentManager = false;
		#endregion

        #region Properties
        // Generated Properties
        public float PressStartTextAlpha
		{
			get
			{
				return PressStartText.Alpha;
			}
			set
			{
				PressStartText.Alpha = value;
			}
		}
		public float BackgroundAlpha
		{
			get
			{
				return Background.Alpha;
			}
			set
			{
				Background.Alpha = value;
			}
		}
        #endregion

		public PlayerIndexScreen () : base ("PlayerIndexScreen")
		{
		}
		
		public override void Initialize (bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);


			if (!FlatRedBall.FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/screens/playerindexscreen/scenefile.scnx", ContentManagerName))
			{

			}
			SceneFile = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/playerindexscreen/scenefile.scnx", ContentManagerName);


			// Class specific initialization
			PressStartText = SceneFile.Texts.FindByName("Text");
			// Only the prompt text gets pixel-perfect positioning; the background sprite is used
			// as found.
			PressStartText.AdjustPositionForPixelPerfectDrawing = true;
			Background = SceneFile.Sprites.FindByName("titlewithbackground1");
			PostInitialize();
			base.Initialize(addToManagers);
			if (addToManagers)
			{
				AddToManagers();
			}
		}

		/// <summary>
		/// Unlike DeadScreen, no extra layer is added; everything stays on the scene's layer.
		/// </summary>
		public override void AddToManagers ()
		{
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
		/// The prompt and the background are removed explicitly after the scene, each only when it
		/// was found.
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
			if (PressStartText != null)
			{
				FlatRedBall.Graphics.TextManager.RemoveText(PressStartText);
			}
			if (Background != null)
			{
				FlatRedBall.SpriteManager.RemoveSprite(Background);
			}
			base.Destroy();
			CustomDestroy();
		}
        public virtual void PostInitialize ()
        {
			// Generated PostInitialize
			BackgroundAlpha = 1f;
		}
		public virtual void AddToManagersBottomUp ()
		{
			// Generated AddToManagersBottomUp
			SceneFile.AddToManagers(mLayer);
		}
		/// <summary>
		/// Freezes the scene, the prompt and the background so that the engine stops updating them
		/// each frame.
		/// </summary>
		public virtual void ConvertToManuallyUpdated ()
		{
			// Generated ConvertToManuallyUpdated
			SceneFile.ConvertToManuallyUpdated();
			FlatRedBall.Graphics.TextManager.ConvertToManuallyUpdated(PressStartText);
			FlatRedBall.SpriteManager.ConvertToManuallyUpdated(Background);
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
        private void CustomInitialize()
        {
			PressStartTextAlpha = 0;
			BackgroundAlpha = 0;
        }
		bool increasing;
        private void CustomActivity(bool firstTimeCalled)
        {
			// Rises by 0.006 per frame, so starting from 0 the background reaches 1 after about
			// 167 frames, roughly 2.8 seconds at 60 frames per second.
			BackgroundAlpha += .006f;

			// Checks pads 0 through 3 in order. If several pads push on the same frame, the last
			// one checked leaves its index stored, and each of them requests the screen move.
			for(int i = 0; i <= 3; i++)
			{
				if (InputManager.Xbox360GamePads[i].ButtonPushed( Xbox360GamePad.Button.Start) || InputManager.Xbox360GamePads[i].ButtonPushed( Xbox360GamePad.Button.A))
				{	
					GlobalData.vPlayerIndex = i;
					GlobalData.SetScreenToBeLoaded("MainMenu");
					this.MoveToScreen (typeof(LoadingScreen).FullName);
				}
			}

			// Same pulse as the death screen: alpha swings between about 0.25 and 0.95 in steps of
			// 0.009, giving a cycle of roughly 156 frames.
			if (PressStartTextAlpha >= .95 && increasing == true)
			{
				increasing = false;
			}
			if(PressStartTextAlpha <= .25 && increasing == false)
			{
				increasing = true;
			}
			if (increasing == true)
			{
				PressStartTextAlpha += .009f;
			}
			else
			{
				PressStartTextAlpha -= .009f;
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
