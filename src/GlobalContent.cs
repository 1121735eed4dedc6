/*
 * Holds the three songs shared across screens. Initialize loads them into the content manager
 * named Global and then sets IsInitialized. GetStaticMember looks a song up by its property name
 * and returns null for unknown names or before loading.
 */
namespace AnotherZombieGame
{
	public static class GlobalContent
	{
		private static Microsoft.Xna.Framework.Media.Song mTellmewhatyourethinking;
		public static Microsoft.Xna.Framework.Media.Song Tellmewhatyourethinking
		{
			get { return mTellmewhatyourethinking; }
			set { mTellmewhatyourethinking = value; }
		}
		private static Microsoft.Xna.Framework.Media.Song mZombie_Song_Number_Two;
		public static Microsoft.Xna.Framework.Media.Song Zombie_Song_Number_Two
		{
			get { return mZombie_Song_Number_Two; }
			set { mZombie_Song_Number_Two = value; }
		}
		private static Microsoft.Xna.Framework.Media.Song mesasmusic;
		public static Microsoft.Xna.Framework.Media.Song esasmusic
		{
			get { return mesasmusic; }
			set { mesasmusic = value; }
		}
		public static object GetStaticMember(string memberName)
		{
			switch(memberName)
			{
				case  "Tellmewhatyourethinking":
					return Tellmewhatyourethinking;
				case  "Zombie_Song_Number_Two":
					return Zombie_Song_Number_Two;
				case  "esasmusic":
					return esasmusic;
			}
			return null;
		}
		static bool mIsInitialized = false;
		public static bool IsInitialized
		{
			get { return mIsInitialized; }
			private set { mIsInitialized = value;}
		}

		static bool mShouldStopLoading = false;
		/// <summary>
		/// Only stored here. Nothing in this class reads it, so any effect depends on the code that
		/// reads it elsewhere.
		/// </summary>
		public static bool ShouldStopLoading
		{
			get { return mShouldStopLoading; }
			set { mShouldStopLoading = value; }
		}
		public static void Initialize()
		{
			Tellmewhatyourethinking = FlatRedBall.FlatRedBallServices.Load<Microsoft.Xna.Framework.Media.Song>(@"content/globalcontent/music//tellmewhatyourethinking", ContentManagerName);
			Zombie_Song_Number_Two = FlatRedBall.FlatRedBallServices.Load<Microsoft.Xna.Framework.Media.Song>(@"content/globalcontent/music//zombie_song_number_two", ContentManagerName);
			esasmusic = FlatRedBall.FlatRedBallServices.Load<Microsoft.Xna.Framework.Media.Song>(@"content/globalcontent/music//esasmusic", ContentManagerName);
			IsInitialized = true;
		}
		/// <summary>
		/// Static initializers run before any static member is used, so this name is already set
		/// when Initialize reads it, even though it is declared last.
		/// </summary>
		static string ContentManagerName = "Global";
	}
}
