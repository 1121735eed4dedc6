using System.Collections.Generic;

namespace AnotherZombieGame.Performance
{
    /// <summary>
    /// Entities made ahead of time for a factory to hand out. This is a plain list, not a
    /// PositionedObjectList, so an entity removed from the screen's lists stays in its pool.
    /// </summary>
    public class PoolList<T> where T : class, IPoolable
    {
        List<T> mPoolables = new List<T>();

        public void AddToPool(T poolableToAdd)
        {
            poolableToAdd.Index = mPoolables.Count;
            poolableToAdd.Used = false;
            mPoolables.Add(poolableToAdd);
        }

        /// <summary>
        /// Returns the first unused entity, now marked used, or null when all are in use.
        /// </summary>
        public T GetNextAvailable()
        {
            for (int i = 0; i < mPoolables.Count; i++)
            {
                if (!mPoolables[i].Used)
                {
                    mPoolables[i].Used = true;
                    return mPoolables[i];
                }
            }
            return null;
        }

        /// <summary>
        /// This only clears the flag, so it is safe for an entity whose pool was cleared when
        /// its factory was destroyed.
        /// </summary>
        public void MakeUnused(T poolableToMakeUnused)
        {
            poolableToMakeUnused.Used = false;
        }

        public void Clear()
        {
            mPoolables.Clear();
        }
    }
}
