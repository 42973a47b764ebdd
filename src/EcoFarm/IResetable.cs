namespace EcoFarm
{
    /// <summary>
    /// Stops the coroutines a component runs; main resets every implementer when a session ends.
    /// </summary>
    public interface IResetable
    {
        void ResetCoroutine();
    }
}
