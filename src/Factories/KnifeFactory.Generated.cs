/*
 * Hands out pooled Knife entities. Initialize stores the content manager and screen list and
 * prefills the pool with 20 Knives. CreateNew takes the next free Knife, adding a new one when
 * none is free, then adds it to the managers and the screen list and raises EntitySpawned.
 * MakeUnused returns a Knife to the pool, and Destroy empties the pool and clears all stored
 * state.
 */
using AnotherZombieGame.Entities;
using System;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
namespace AnotherZombieGame.Factories
{
    public static class KnifeFactory
    {
        #region Fields

        public static string mContentManagerName;
        private static FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Knife> mScreenListReference;
        #endregion

        #region Event
        public static System.Action<AnotherZombieGame.Entities.Knife> EntitySpawned;
        #endregion
        #region Methods

        #region Public

        public static AnotherZombieGame.Entities.Knife CreateNew()
        {
            return CreateNew(null);
        }
        public static AnotherZombieGame.Entities.Knife CreateNew(FlatRedBall.Graphics.Layer layer)
        {
			if (string.IsNullOrEmpty(mContentManagerName))
			{
				throw new System.Exception(@"You must first initialize the factory to use it.");
			}
            
            AnotherZombieGame.Entities.Knife toReturn = null;
            
			
				toReturn = mPool.GetNextAvailable();
				// When the pool is exhausted, exactly one new Knife is added and taken. With 20
				// Knives in use, the 21st request grows the pool to 21.
				if (toReturn == null)
				{
					mPool.AddToPool(new AnotherZombieGame.Entities.Knife(mContentManagerName, false));
					toReturn = mPool.GetNextAvailable();
				}
				
            
				// Pooled Knives are built outside the managers, so every Knife handed out, new or
				// reused, is added to the managers here.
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

        public static void Initialize(FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Knife> listFromScreen, 
            string contentManager)
        {
            mContentManagerName = contentManager;
            mScreenListReference = listFromScreen;
            
            // Each call to Initialize adds another 20 Knives. The pool is emptied only by Destroy.
            FactoryInitialize();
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

        static void FactoryInitialize()
        {
            
            for (int i = 0; i < 20; i++)
            {
                AnotherZombieGame.Entities.Knife knife = new AnotherZombieGame.Entities.Knife(mContentManagerName, false);
                mPool.AddToPool(knife);
            }
        }

        public static void MakeUnused(AnotherZombieGame.Entities.Knife objectToMakeUnused)
        {
            MakeUnused(objectToMakeUnused, true);
        }

        /// <summary>
        /// Marks the Knife unused in the pool before optionally destroying it. The one-argument
        /// overload passes true.
        /// </summary>
        public static void MakeUnused(AnotherZombieGame.Entities.Knife objectToMakeUnused, bool callDestroy)
        {
            mPool.MakeUnused(objectToMakeUnused);
            if (callDestroy)
            {
				
				objectToMakeUnused.Destroy();
            }
        }
        #endregion


        #endregion
        
		              
        private static AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.Knife> mPool = new AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.Knife>();
    }
}
