/*
 * Builds Human entities for a screen. Each CreateNew constructs a fresh Human outside the managers
 * and adds it to them on the given layer, where null means the default. It then appends the Human
 * to the screen's list when one was given and raises EntitySpawned. Initialize must run first with
 * a non-empty content manager name. Destroy clears the name, list, pool and subscribers, so
 * CreateNew throws until Initialize runs again.
 */
using AnotherZombieGame.Entities;
using System;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
namespace AnotherZombieGame.Factories
{
    public static class HumanFactory
    {
        #region Fields

        public static string mContentManagerName;
        private static FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Human> mScreenListReference;
        #endregion

        #region Event
        /// <summary>
        /// Raised after the Human is in the managers and in the screen list. Destroy removes every
        /// subscriber.
        /// </summary>
        public static System.Action<AnotherZombieGame.Entities.Human> EntitySpawned;
        #endregion
        #region Methods

        #region Public

        public static AnotherZombieGame.Entities.Human CreateNew()
        {
            return CreateNew(null);
        }
        public static AnotherZombieGame.Entities.Human CreateNew(FlatRedBall.Graphics.Layer layer)
        {
			if (string.IsNullOrEmpty(mContentManagerName))
			{
				throw new System.Exception(@"You must first initialize the factory to use it.");
			}
            
            AnotherZombieGame.Entities.Human toReturn = null;
			
				toReturn = new AnotherZombieGame.Entities.Human(mContentManagerName, false);
				
				toReturn.AddToManagers(layer);
				
            if (mScreenListReference != null)
            {
                mScreenListReference.Add(toReturn);
            }
            if (EntitySpawned != null)
            {
                EntitySpawned(toReturn);
            }
            return toReturn;
        }

        public static void Initialize(FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Human> listFromScreen, 
            string contentManager)
        {
            mContentManagerName = contentManager;
            mScreenListReference = listFromScreen;
            
        }

        public static void Destroy()
        {
            mContentManagerName = null;
            mScreenListReference = null;
            
            mPool.Clear();
            EntitySpawned = null;
        }

        #endregion
        #region Internal

        /// <summary>
        /// Fills mPool with 20 Humans that are built without being added to the managers.
        /// </summary>
        static void FactoryInitialize()
        {
            
            for (int i = 0; i < 20; i++)
            {
                AnotherZombieGame.Entities.Human human = new AnotherZombieGame.Entities.Human(mContentManagerName, false);
                mPool.AddToPool(human);
            }
        }

        public static void MakeUnused(AnotherZombieGame.Entities.Human objectToMakeUnused)
        {
            MakeUnused(objectToMakeUnused, true);
        }

        /// <summary>
        /// Destroys the Human whatever callDestroy is, and leaves mPool as it is.
        /// </summary>
        public static void MakeUnused(AnotherZombieGame.Entities.Human objectToMakeUnused, bool callDestroy)
        {
				objectToMakeUnused.Destroy();
        }
        #endregion


        #endregion
        
		              
        private static AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.Human> mPool = new AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.Human>();
    }
}
