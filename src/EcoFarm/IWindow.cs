namespace EcoFarm
{
    /// <summary>
    /// Anything WindowsManager can stack: it only compares windows by reference and casts them to
    /// MonoBehaviour, IRefreshable or WindowWithActions.
    /// </summary>
    public interface IWindow
    {
    }
}
