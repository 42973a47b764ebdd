namespace EcoFarm.Core
{
    /// <summary>
    /// A pooled item that wants to know when Cache takes it back.
    /// </summary>
    public interface IReturnToCacheHandler
    {
        void OnReturnToCache();
    }
}
