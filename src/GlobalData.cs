/*
 * Static store shared between screens. It holds tuning values for the pistol, SMG, shotgun, knife
 * and sprint, the chosen player's index and gamepad, the next screen's name, the latest score and
 * a paused flag, plus a marketplace helper. Screens read and write these through the fields and
 * the setter and getter pairs. BackgroundMusic1 is loaded in a static initializer, so the first
 * use of any member loads that song, and FlatRedBall services must already be running by then.
 */
using Microsoft.Xna.Framework.Media;
using FlatRedBall;
using FlatRedBall.Graphics;
using AnotherZombieGame;
using AnotherZombieGame.Screens;
using AnotherZombieGame.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall.Input;

namespace AnotherZombieGame
{
    public static class GlobalData
   {
		public static Xbox360GamePad mGamePad;
		
		 /// <summary>
		 /// Loads from a content manager named ContentManager, not the Global manager that
		 /// GlobalContent uses.
		 /// </summary>
		 public static Song BackgroundMusic1 = FlatRedBallServices.Load<Song>(@"Content/GlobalContent/Music/esasmusic", "ContentManager");
		public static int vPistolAccuracy = 10;
		public static int vPistolDamage = 25;
		public static int vPistolClipSize = 8;
		public static float vPistolReloadTime = 2.0f;
		public static float vPistolSpeed = 15f;
		public static int vPistolRof = 15;
		public static int vPistolMaximumSpareAmmo = 112;
		public static int vPistolAmmoPrice = 250;
		
		public static int vSMGAccuracy = 25;
		public static int vSMGDamage = 20;
		public static int vSMGClipSize = 35;
		public static float vSMGReloadTime = 3.0f;
		public static float vSMGSpeed = 20f;
		public static int vSMGRof = 5;
		public static int vSMGMaximumSpareAmmo = 210;
		public static int vSMGAmmoPrice = 1000;
		
		public static int vShotgunAccuracy = 20;
		public static int vShotgunDamage = 50;
		public static int vShotgunClipSize = 6;
		public static float vShotgunReloadTime = 5.0f;
		public static float vShotgunSpeed = 25f;
		public static int vShotgunRof = 50;
		public static int vShotgunMaximumSpareAmmo = 24;
		public static int vShotgunAmmoPrice = 1500;
		
		public static int vKnifeDamage = 50;
		public static int vKnifeWidth = 70;
		public static int vKnifeDelay = 30;
		public static int vKnifeSpeed = 15;
		
		public static int vSprintLength = 150;
		public static int vSprintRecharge = 300;
		public static int vSprintPrice = 2000;
		public static int vCurrentLevel;
		private static int vLatestScoreBoard;
		
		/// <summary>
		/// Setting an index picks that gamepad from InputManager first. An index outside the
		/// gamepad list throws before the stored index changes, leaving the old index and gamepad
		/// in place.
		/// </summary>
		public static int vPlayerIndex 
		{
            get 
            {
				return PlayerIndexActualNumber;
            }
			set 
			{
				mGamePad = InputManager.Xbox360GamePads[value];
				PlayerIndexActualNumber = value; 
			}
		}
		
		private static bool vPaused;
		
		private static bool vLevel2Unlocked;
		private static bool vLevel3Unlocked;
		
		private static string ScreenToBeLoaded;
		private static int PlayerIndexActualNumber;

        /// <summary>
        /// The screen name and the score are only stored and returned here, so a value persists
        /// until it is overwritten.
        /// </summary>
        public static void SetScreenToBeLoaded(string screenName)
        {
            ScreenToBeLoaded = screenName;
        }
        public static string RetrieveScreenToBeLoaded()
        {
            return ScreenToBeLoaded;
        }
        public static void SetScoreBoard(int score)
        {
            vLatestScoreBoard = score;
        }
        public static int RetrieveScore()
        {
            return vLatestScoreBoard;
        }
		public static void SetPaused(bool paused)
		{
			vPaused = paused;
		}
		public static bool IsPaused()
		{
			return vPaused;
		}

		/// <summary>
		/// Maps the stored index 0 to 3 onto PlayerIndex One to Four, keeping One for any other
		/// value, and opens the marketplace for that player. A GamerPrivilegeException shows the
		/// sign-in guide and returns false. Other exceptions propagate, and a true result only
		/// means the marketplace call returned.
		/// </summary>
		public static bool BuyGame()
		{
			Microsoft.Xna.Framework.PlayerIndex CurrentPlayer = Microsoft.Xna.Framework.PlayerIndex.One;
			switch (vPlayerIndex)
			{
				case 0:
					CurrentPlayer =  Microsoft.Xna.Framework.PlayerIndex.One;
					break;
				case 1:
					CurrentPlayer =  Microsoft.Xna.Framework.PlayerIndex.Two;
					break;
				case 2:
					CurrentPlayer =  Microsoft.Xna.Framework.PlayerIndex.Three;
					break;
				case 3:
					CurrentPlayer =  Microsoft.Xna.Framework.PlayerIndex.Four;
					break;
			}

			try
			{
				Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(CurrentPlayer);
			}
			catch (Microsoft.Xna.Framework.GamerServices.GamerPrivilegeException)
			{
				Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, true);
				return false;
			}
			return true;

		}
		
   }
}
