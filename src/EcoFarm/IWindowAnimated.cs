using System;

namespace EcoFarm
{
    /// <summary>
    /// A window whose show and hide take time; each event fires once the animation has ended.
    /// </summary>
    public interface IWindowAnimated
    {
        event Action<IWindowAnimated> ShowFinish;

        event Action<IWindowAnimated> HideFinish;
    }
}
