namespace EcoFarm
{
    /// <summary>
    /// Redraws its content from the current game state; WindowsManager.RefreshAllWindows calls it
    /// on every open window.
    /// </summary>
    public interface IRefreshable
    {
        void Refresh();
    }
}
