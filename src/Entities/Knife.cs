namespace AnotherZombieGame.Entities
{
    /// <summary>
    /// The blade Human swings. Each frame it turns counter-clockwise by vSpeed degrees, its Body
    /// sweeping the arc, and once it has turned vToRotate it destroys itself back into the pool.
    /// </summary>
    public class Knife : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
    {
        #region Fields

        /// <summary>
        /// Shared by every knife. Loaded once per load cycle by LoadStaticContent and set back to
        /// null by UnloadStaticContent.
        /// </summary>
        static FlatRedBall.Math.Geometry.ShapeCollection Collision;
        static FlatRedBall.Scene SceneFile3d1;
        FlatRedBall.Math.Geometry.Polygon mBody;
        FlatRedBall.Scene SpriteObject;

        // This is made static so that static lazy-loaded content can access it.
        public static string ContentManagerName {get; set;}

        public int vDamage;
        /// <summary>
        /// Degrees turned each frame.
        /// </summary>
        public int vSpeed;
        /// <summary>
        /// The whole swing in radians. vRotated counts what has been turned so far and is reset
        /// by CustomInitialize each time the knife is added.
        /// </summary>
        public double vToRotate;
        double vRotated;

        #endregion

        #region Properties

        public FlatRedBall.Math.Geometry.Polygon Body
        {
            get
            {
                return mBody;
            }
        }

        public int Index { get; set; }
        public bool Used { get; set; }

        #endregion

        public Knife(string contentManagerName, bool addToManagers) 
        {
            ContentManagerName = contentManagerName;
            InitializeEntity(addToManagers);
        }

        protected virtual void InitializeEntity(bool addToManagers) 
        {
            LoadStaticContent(ContentManagerName);
            SpriteObject = SceneFile3d1.Clone();
            mBody = Collision.Polygons.FindByName("Polygon1").Clone();
            PostInitialize();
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
                AnotherZombieGame.Factories.KnifeFactory.MakeUnused(this, false);
            }

            if (Body != null) FlatRedBall.Math.Geometry.ShapeManager.Remove(Body);
            
            if (SpriteObject != null)
            {
                SpriteObject.RemoveFromManagers(false);
            }
        }
        public virtual void PostInitialize () 
        {
            Body.Visible = false;
        }
        /// <summary>
        /// Position and rotation are zeroed while attaching so the body keeps the offset from its
        /// file: the blade along local +Y.
        /// </summary>
        public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo) 
        {
            float oldZRotation = RotationZ;
            Microsoft.Xna.Framework.Vector3 oldPosition = Position;
            Position = Microsoft.Xna.Framework.Vector3.Zero;
            RotationZ = 0f;

            FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody, layerToAddTo);
            mBody.Visible = false;
            // Attach only once: a knife taken from the pool already has its body attached.
            if (mBody.Parent == null)
            {
                mBody.AttachTo(this, true);
            }

            SpriteObject.AddToManagers(layerToAddTo);
            SpriteObject.AttachAllDetachedTo(this, true);

            Position = oldPosition;
            RotationZ = oldZRotation;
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
                        FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("KnifeStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
                Collision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/knife/collision.shcx", ContentManagerName);
                SceneFile3d1 = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/knife/scenefile3d1.scnx", ContentManagerName);
            }
        }
        public static void UnloadStaticContent() 
        {
            IsStaticContentLoaded = false;
            mHasRegisteredUnload = false;

            if (Collision != null)
            {
                Collision.RemoveFromManagers(ContentManagerName != "Global");
                Collision = null;
            }
            if (SceneFile3d1 != null)
            {
                SceneFile3d1.RemoveFromManagers(ContentManagerName != "Global");
                SceneFile3d1 = null;
            }
        }

        private void CustomInitialize()
        {
            vRotated = 0;
        }

        /// <summary>
        /// Human starts the knife half a swing clockwise of its facing, so turning counter-clockwise
        /// through vToRotate sweeps the player's front. With the default 70 degrees at 15 a frame
        /// it is gone after the fifth frame.
        /// </summary>
        private void CustomActivity()
        {
            double step = vSpeed * (System.Math.PI / 180.0);
            RotationZ += (float)step;
            vRotated += step;
            if (vRotated >= vToRotate)
            {
                Destroy();
            }
        }
    }
}
