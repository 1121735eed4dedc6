using System;
using AnotherZombieGame.Entities;
using FlatRedBall;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Instructions;
using System.Linq;
using AnotherZombieGame.Performance;

namespace AnotherZombieGame.Factories
{
	public static class BulletFactory
	{
		public static string mContentManagerName;
		static FlatRedBall.Math.PositionedObjectList<Bullet> mScreenListReference;


        /// <summary>
        /// An event which fires whenever a new entity is spawned...
        /// </summary>		
        /// <remarks>
        /// ... and the object is returned by Factory methods.  This event
        /// only fires if the Factory is accessed through its non-generic
        /// CreateNew() and CreateNew(layer) methods.
        /// </remarks>
        public static Action<Bullet> EntitySpawned;

		static AnotherZombieGame.Performance.PoolList<Bullet> mPool = new AnotherZombieGame.Performance.PoolList<Bullet>();

		// This is here to make it easier to write factories from code, so that
		// we can avoid the need for an internal ContentManager;
		public static Bullet CreateNew()
		{
			return CreateNew(null);
		}

		public static Bullet CreateNew(FlatRedBall.Graphics.Layer layer)
		{
			// CreateNew throws until Initialize has run, and again after Destroy clears the name.
			if (string.IsNullOrEmpty(mContentManagerName))
			{
			    throw new System.Exception("You must first initialize the factory to use it.");
			}
			
			Bullet bulletReturn = null;
			
			bulletReturn = mPool.GetNextAvailable();
            
			// If the pool is empty we need to make a new one:
			if (bulletReturn == null)
			{
				// The pool grows by one only when all bullets are in use, so it can exceed the
				// initial twenty and keeps that size until Destroy.
				mPool.AddToPool(new Bullet(mContentManagerName, false));
				bulletReturn = mPool.GetNextAvailable();
			}
			
			bulletReturn.AddToManagers(layer);

			// Without a screen list, spawned bullets are still added to managers and announced,
			// but not tracked in any list.
			if (mScreenListReference != null)
			{
			    mScreenListReference.Add(bulletReturn);
			}

			if (EntitySpawned != null)
			{
			    EntitySpawned(bulletReturn);
			}
			


			return bulletReturn;
		}

        public static void Initialize(FlatRedBall.Math.PositionedObjectList<Bullet> listFromScreen, string contentManager)
        {
			mContentManagerName = contentManager;
			mScreenListReference = listFromScreen;

			// The content manager name must be set before this call, because every pre-made bullet
			// is constructed with it.
			FactoryInitialize();
        }

		public static void Destroy()
		{
			mContentManagerName = null;
			mScreenListReference = null;
			// A later Initialize refills the pool with twenty new bullets.
			mPool.Clear();
            
			EntitySpawned = null;
		
		}

		// Fills the pool with ready-made bullets so that spawning does not
		// need to create new instances.
		static void FactoryInitialize()
		{
			for (int i = 0; i < 20; i++)
			{
				var entity = new Bullet(mContentManagerName, false);
				mPool.AddToPool(entity);
			}
		}

		public static void MakeUnused(AnotherZombieGame.Entities.Bullet objectToMakeUnused)
		{
			MakeUnused(objectToMakeUnused, true);
		}

		public static void MakeUnused(AnotherZombieGame.Entities.Bullet objectToMakeUnused, bool callDestroy)
		{
			mPool.MakeUnused(objectToMakeUnused);
			if (callDestroy)
			{
				objectToMakeUnused.Destroy();
			}
		}
	}
}
