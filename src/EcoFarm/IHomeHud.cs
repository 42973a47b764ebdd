/*
 * Declares what the game calls on the home farm HUD: showing and hiding it, switching between use,
 * build-select and build modes, the shop and missions badges, the oil counter, the trip timer and
 * mission events. FreeOilMode can only be set, never read.
 */
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;

namespace EcoFarm
{
    /// <summary>
    /// The home farm HUD as the game reaches it through UserInterface.HomeHud.
    /// </summary>
    public interface IHomeHud
    {
        bool FreeOilMode { set; }

        void Show();

        void Hide();

        void SetUseMode();

        void SetBuildSelectMode();

        void SetBuildMode();

        void OnCameraTranslate();

        void OnObjectInHandPositionUpdated(GameFieldObject gameFieldObject);

        void UpdateShopBadge(string value);

        void UpdateMissionsBadge(string value);

        void UpdateOil(int value, int max, int secondsLeft);

        void ShowTripTimer(object vehicle);

        void OnMissionStarted();

        void OnMissionPreComplete(Mission mission);

        void OnMissionProgress(Mission mission);
    }
}
