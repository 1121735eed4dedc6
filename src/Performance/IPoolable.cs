namespace AnotherZombieGame.Performance
{
    /// <summary>
    /// An entity that a PoolList can hand out again. Used is true while it is out of the pool.
    /// </summary>
    public interface IPoolable
    {
        int Index { get; set; }
        bool Used { get; set; }
    }
}
