using System;

namespace AnotherZombieGame.Screens
{
    /// <summary>
    /// Runs one screen at a time. Game1 starts the first and calls Activity every frame.
    /// </summary>
    public static class ScreenManager
    {
        static Screen mCurrentScreen;

        public static Screen CurrentScreen
        {
            get
            {
                return mCurrentScreen;
            }
        }

        public static void Start(string fullName)
        {
            mCurrentScreen = (Screen)Activator.CreateInstance(Type.GetType(fullName));
            mCurrentScreen.Initialize(true);
        }

        /// <summary>
        /// A screen that finishes during its Activity is destroyed in the same frame, and the next
        /// one is initialized then but runs its first Activity on the following frame.
        /// </summary>
        public static void Activity()
        {
            mCurrentScreen.RunActivity();
            if (mCurrentScreen.IsActivityFinished)
            {
                mCurrentScreen.Destroy();
                Start(mCurrentScreen.NextScreen);
            }
        }
    }
}
