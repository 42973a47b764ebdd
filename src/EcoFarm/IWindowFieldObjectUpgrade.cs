using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;

namespace EcoFarm
{
    /// <summary>
    /// A window about one building that carries that building's upgrade button.
    /// </summary>
    public interface IWindowFieldObjectUpgrade
    {
        GameFieldObject GameFieldObject { get; }

        void UpgradeClickHandler();

        void ShowHelpOnUpgradeButton(MissionRequirement requirement, bool obligatory);
    }
}
