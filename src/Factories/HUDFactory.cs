/*
 * Creates HUD entities on demand and keeps them in a list that a screen supplies, using static
 * state shared by the whole game. Initialize must run first with a non-empty content manager name,
 * otherwise CreateNew throws. Destroy clears the name, the list reference, the pool and the spawn
 * handler, so CreateNew throws again until Initialize is called. Each CreateNew builds the HUD
 * without adding it, adds it to managers on the requested layer, appends it to the screen list
 * when one is set, and then raises EntitySpawned.
 */
using System;
using FlatRedBall;
using FlatRedBall.Math;
using FlatRedBall.Graphics;
using FlatRedBall.Instructions;


namespace AnotherZombieGame.Factories
{
	public static class HUDFactory
	{
		
		#region Fields
        public static string mContentManagerName;
		static FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.HUD> mScreenListReference;
		static AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.HUD> mPool = new AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.HUD>();
        #endregion
		#region Events
		public static System.Action<AnotherZombieGame.Entities.HUD> EntitySpawned;
		#endregion
        #region Factory Methods
		public static AnotherZombieGame.Entities.HUD CreateNew()
		{
			return CreateNew(null);
		}
		public static AnotherZombieGame.Entities.HUD CreateNew(FlatRedBall.Graphics.Layer layer)
		{
			if(string.IsNullOrEmpty(mContentManagerName))
			{ throw new System.Exception("You must first initialize the factory to use it."); }
			AnotherZombieGame.Entities.HUD instance = null;
			instance = new AnotherZombieGame.Entities.HUD(mContentManagerName, false);
			instance.AddToManagers(layer);
			if (mScreenListReference != null)
			{
				mScreenListReference.Add(instance);
			}
			if (EntitySpawned != null)
			{
				EntitySpawned(instance);
			}
			return instance;
		}
		public static void Initialize(FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.HUD> listFromScreen, string contentManager)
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


        /// <summary>
        /// Prebuilds 20 HUDs into the pool with the current content manager name, without adding
        /// them to managers.
        /// </summary>
        private static void FactoryInitialize()
        {
            for (int i = 0; i < 20; i++)
            {
                AnotherZombieGame.Entities.HUD instance = new AnotherZombieGame.Entities.HUD(mContentManagerName, false);
                mPool.AddToPool(instance);
			}
		}

		public static void MakeUnused(AnotherZombieGame.Entities.HUD objectToMakeUnused)
		{
		   MakeUnused(objectToMakeUnused, true);
		}
		public static void MakeUnused(AnotherZombieGame.Entities.HUD objectToMakeUnused, bool callDestroy)
		{
			objectToMakeUnused.Destroy();
		}
        #endregion
		#region Private Methods


		#endregion
	}
}
