namespace AnotherZombieGame.Entities
{
    /// <summary>
    /// Left where a zombie dies. Its sprite is sized by vSize and fades out over half a second,
    /// then it destroys itself back into the pool.
    /// </summary>
    public class Explosion : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
    {
        #region Fields

        static FlatRedBall.Scene SceneFile3d1;
        FlatRedBall.Scene SpriteObject;
        FlatRedBall.Sprite mExplosionSprite;

        // This is made static so that static lazy-loaded content can access it.
        public static string ContentManagerName {get; set;}

        /// <summary>
        /// The size of the zombie that died, 1 to 3. It is set after CreateNew, so CustomActivity
        /// reads it every frame.
        /// </summary>
        public int vSize;
        /// <summary>
        /// Seconds left before the explosion destroys itself.
        /// </summary>
        float vTimeLeft;

        #endregion

        #region Properties

        public int Index { get; set; }
        public bool Used { get; set; }

        #endregion

        public Explosion(string contentManagerName, bool addToManagers) 
        {
            ContentManagerName = contentManagerName;
            InitializeEntity(addToManagers);
        }

        protected virtual void InitializeEntity(bool addToManagers) 
        {
            LoadStaticContent(ContentManagerName);
            SpriteObject = SceneFile3d1.Clone();
            mExplosionSprite = SpriteObject.Sprites.FindByName("explosion1");
            if (addToManagers)
            {
                AddToManagers(null);
            }
        }
        public virtual void AddToManagers (FlatRedBall.Graphics.Layer layerToAddTo) 
        {
            FlatRedBall.SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
            CustomInitialize();
        }
        public virtual void Activity() 
        {
            CustomActivity();
            SpriteObject.ManageAll();
        }
        public virtual void Destroy() 
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);
            if (Used)
            {
                AnotherZombieGame.Factories.ExplosionFactory.MakeUnused(this, false);
            }

            if (SpriteObject != null)
            {
                SpriteObject.RemoveFromManagers(false);
            }
        }
        /// <summary>
        /// The position is zeroed while attaching so the sprite keeps the offset from its scene.
        /// </summary>
        public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo) 
        {
            Microsoft.Xna.Framework.Vector3 oldPosition = Position;
            Position = Microsoft.Xna.Framework.Vector3.Zero;

            SpriteObject.AddToManagers(layerToAddTo);
            SpriteObject.AttachAllDetachedTo(this, true);

            Position = oldPosition;
        }
        public virtual void ConvertToManuallyUpdated () 
        {
            ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            SpriteObject.ConvertToManuallyUpdated();
        }

        static bool HasBeenLoadedWithGlobalContentManager = false;
        static object mLockObject = new object();
        static bool mHasRegisteredUnload = false;
        static bool IsStaticContentLoaded = false;

        public static void LoadStaticContent (string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            if (contentManagerName == FlatRedBall.FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            if (!IsStaticContentLoaded)
            {
                IsStaticContentLoaded = true;
                lock (mLockObject)
                {
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("ExplosionStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
                SceneFile3d1 = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/explosion/scenefile3d1.scnx", ContentManagerName);
            }
        }
        public static void UnloadStaticContent() 
        {
            IsStaticContentLoaded = false;
            mHasRegisteredUnload = false;

            if (SceneFile3d1 != null)
            {
                SceneFile3d1.RemoveFromManagers(ContentManagerName != "Global");
                SceneFile3d1 = null;
            }
        }

        private void CustomInitialize()
        {
            vTimeLeft = 0.5f;
        }

        private void CustomActivity()
        {
            // A size 3 explosion is three times as wide as a size 1, and the sprite fades from
            // fully opaque to clear as the time runs out.
            mExplosionSprite.ScaleX = vSize;
            mExplosionSprite.ScaleY = vSize;
            mExplosionSprite.Alpha = vTimeLeft * 2;

            vTimeLeft -= FlatRedBall.TimeManager.SecondDifference;
            if (vTimeLeft <= 0)
            {
                Destroy();
            }
        }
    }
}
