using AnotherZombieGame.Entities;

namespace AnotherZombieGame.Factories
{
	/// <summary>
	/// Hands out zombies from a pool that Initialize prefills with 20. Zombie.Destroy puts a
	/// used one back through MakeUnused.
	/// </summary>
	public static class ZombieFactory
	{
		public static string mContentManagerName;
		static FlatRedBall.Math.PositionedObjectList<Zombie> mScreenListReference;

		static AnotherZombieGame.Performance.PoolList<Zombie> mPool = new AnotherZombieGame.Performance.PoolList<Zombie>();

		public static Zombie CreateNew()
		{
			// CreateNew throws until Initialize has run, and again after Destroy clears the name.
			if (string.IsNullOrEmpty(mContentManagerName))
			{
				throw new System.Exception("You must first initialize the factory to use it.");
			}

			Zombie zombieReturn = mPool.GetNextAvailable();

			// If the pool is empty we need to make a new one:
			if (zombieReturn == null)
			{
				mPool.AddToPool(new Zombie(mContentManagerName, false));
				zombieReturn = mPool.GetNextAvailable();
			}

			zombieReturn.AddToManagers(null);

			if (mScreenListReference != null)
			{
				mScreenListReference.Add(zombieReturn);
			}

			return zombieReturn;
		}

		public static void Initialize(FlatRedBall.Math.PositionedObjectList<Zombie> listFromScreen, string contentManager)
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

		// Fills the pool with ready-made zombies so that spawning does not
		// need to create new instances.
		static void FactoryInitialize()
		{
			for (int i = 0; i < 20; i++)
			{
				mPool.AddToPool(new Zombie(mContentManagerName, false));
			}
		}

		public static void MakeUnused(Zombie objectToMakeUnused, bool callDestroy)
		{
			mPool.MakeUnused(objectToMakeUnused);
			if (callDestroy)
			{
				objectToMakeUnused.Destroy();
			}
		}
	}
}
