/*
 * Plays the "Show" animator trigger with a requirement text and remembers the mission, so a later
 * click opens the briefing window for that mission.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class MissionProgressBadge : MonoBehaviour {

        [SerializeField]
        private Text _reqText;
        [SerializeField]
        private Animator _animator;

        private com.evvidor.bigfarm.missions.Mission _mission;

        /// <summary>
        /// Show must come first; before it, a click passes a null mission to the briefing window.
        /// </summary>
        public void Show(string text, com.evvidor.bigfarm.missions.Mission mission)
        {
            _reqText.text = text;
            _animator.SetTrigger("Show");
            _mission = mission;
        }

        public void OnClick()
        {
            Game.Facade.UserInterface.ShowMissionBriefingWindow(_mission);
        }
    }
}
