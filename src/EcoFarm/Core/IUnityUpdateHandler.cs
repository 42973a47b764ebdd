namespace EcoFarm.Core
{
    /// <summary>
    /// A plain object that needs a per-frame call from the MonoBehaviour that owns it
    /// (InputEventManager calls it on the current input mode).
    /// </summary>
    public interface IUnityUpdateHandler
    {
        void Update();
    }
}
