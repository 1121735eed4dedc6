using AnotherZombieGame.Entities;

namespace AnotherZombieGame.Factories
{
	/// <summary>
	/// Hands out explosions from a pool that Initialize prefills with 20. Explosion.Destroy puts a
	/// used one back through MakeUnused.
	/// </summary>
	public static class ExplosionFactory
	{
		public static string mContentManagerName;
		static FlatRedBall.Math.PositionedObjectList<Explosion> mScreenListReference;

		static AnotherZombieGame.Performance.PoolList<Explosion> mPool = new AnotherZombieGame.Performance.PoolList<Explosion>();

		public static Explosion CreateNew()
		{
			// CreateNew throws until Initialize has run, and again after Destroy clears the name.
			if (string.IsNullOrEmpty(mContentManagerName))
			{
				throw new System.Exception("You must first initialize the factory to use it.");
			}

			Explosion explosionReturn = mPool.GetNextAvailable();

			// If the pool is empty we need to make a new one:
			if (explosionReturn == null)
			{
				mPool.AddToPool(new Explosion(mContentManagerName, false));
				explosionReturn = mPool.GetNextAvailable();
			}

			explosionReturn.AddToManagers(null);

			if (mScreenListReference != null)
			{
				mScreenListReference.Add(explosionReturn);
			}

			return explosionReturn;
		}

		public static void Initialize(FlatRedBall.Math.PositionedObjectList<Explosion> listFromScreen, string contentManager)
		{
			mContentManagerName = contentManager;
			mScreenListReference = listFromScreen;

			FactoryInitialize();
		}

		public static void Destroy()
		{
			mContentManagerName = null;
			mScreenListReference = null;
			mPool.Clear();
		}

		// Fills the pool with ready-made explosions so that spawning does not
		// need to create new instances.
		static void FactoryInitialize()
		{
			for (int i = 0; i < 20; i++)
			{
				mPool.AddToPool(new Explosion(mContentManagerName, false));
			}
		}

		public static void MakeUnused(Explosion objectToMakeUnused, bool callDestroy)
		{
			mPool.MakeUnused(objectToMakeUnused);
			if (callDestroy)
			{
				objectToMakeUnused.Destroy();
			}
		}
	}
}
