using System;
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Instructions;

namespace AnotherZombieGame.Screens
{
    /// <summary>
    /// Base of every screen. ScreenManager runs one screen at a time, and a screen runs the popups
    /// it loads, such as the pause and dying screens over GameScreen.
    /// </summary>
    public class Screen
    {
        #region Fields
        /// <summary>
        /// Null for a screen ScreenManager starts. A popup gets its own layer or its owner's.
        /// </summary>
        protected Layer mLayer;
        bool mOwnsLayer;
        bool mActivityCalled;
        List<Screen> mPopups = new List<Screen>();
        #endregion

        #region Properties
        public string ContentManagerName { get; private set; }
        public bool IsActivityFinished { get; set; }
        public bool IsPaused { get; private set; }
        /// <summary>
        /// The type name MoveToScreen was given. ScreenManager starts it once this screen is
        /// destroyed.
        /// </summary>
        internal string NextScreen { get; private set; }
        /// <summary>
        /// Always true, so Destroy unloads the screen's content manager and the next screen loads
        /// its content afresh.
        /// </summary>
        public bool UnloadsContentManagerWhenDestroyed
        {
            get
            {
                return true;
            }
        }
        #endregion

        public Screen(string contentManagerName)
        {
            ContentManagerName = contentManagerName;
        }

        public virtual void Initialize(bool addToManagers)
        {
        }

        public virtual void AddToManagers()
        {
        }

        /// <summary>
        /// Popups run whether or not this screen is paused. One whose activity is finished is
        /// destroyed here, on the frame after it was finished.
        /// </summary>
        public virtual void Activity(bool firstTimeCalled)
        {
            for (int i = mPopups.Count - 1; i > -1; i--)
            {
                if (mPopups[i].IsActivityFinished)
                {
                    mPopups[i].Destroy();
                    mPopups.RemoveAt(i);
                }
                else
                {
                    mPopups[i].RunActivity();
                }
            }
        }

        public virtual void Destroy()
        {
            for (int i = mPopups.Count - 1; i > -1; i--)
            {
                mPopups[i].Destroy();
            }
            mPopups.Clear();
            if (mOwnsLayer)
            {
                SpriteManager.RemoveLayer(mLayer);
            }
            if (UnloadsContentManagerWhenDestroyed)
            {
                FlatRedBallServices.Unload(ContentManagerName);
            }
        }

        /// <summary>
        /// firstTimeCalled is true only on the first call.
        /// </summary>
        internal void RunActivity()
        {
            Activity(!mActivityCalled);
            mActivityCalled = true;
        }

        /// <summary>
        /// This only finishes the screen. The switch happens in ScreenManager after this frame's
        /// Activity.
        /// </summary>
        public void MoveToScreen(string fullName)
        {
            IsActivityFinished = true;
            NextScreen = fullName;
        }

        public Screen LoadPopup(string fullName, bool useNewLayer)
        {
            Screen popup = (Screen)Activator.CreateInstance(Type.GetType(fullName));
            if (useNewLayer)
            {
                popup.mLayer = new Layer();
                popup.mOwnsLayer = true;
                SpriteManager.AddLayer(popup.mLayer);
            }
            else
            {
                popup.mLayer = mLayer;
            }
            popup.Initialize(true);
            mPopups.Add(popup);
            return popup;
        }

        /// <summary>
        /// The engine stops what is managed now. A popup loaded afterwards is not paused.
        /// </summary>
        public void PauseThisScreen()
        {
            IsPaused = true;
            InstructionManager.PauseEngine();
        }

        public void UnpauseThisScreen()
        {
            IsPaused = false;
            InstructionManager.UnpauseEngine();
        }
    }
}
