namespace EcoFarm
{
    /// <summary>
    /// The window stack (WindowsManager).
    /// </summary>
    public interface IWindowsManager
    {
    }
}
