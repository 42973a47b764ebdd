/*
 * Shows one animated tutorial from a serialized set, matched by TutorialID, and reveals the
 * confirm button once that tutorial's animation reports completion. The move-object tutorial also
 * gets a localized title. Confirming closes the window through the shared windows manager.
 */
using com.evvidor.windows;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class AnimatedTutorialWindow : WindowWithCloseButton, WindowWithActions
    {
        [SerializeField]
        private AnimatedTutorial[] _animatedTutorials;
        [SerializeField]
        private Button _buttonConfirm;

        public static string MoveObjectTutorial = "MoveObject";

        private bool _currentTutorialShown;

        public void ShowTutorial(string tutorialID)
        {
            // Stays hidden until the chosen tutorial calls back through OnComplete.
            _buttonConfirm.gameObject.SetActive(false);
            _currentTutorialShown = false;
            
            foreach (var tutorial in _animatedTutorials)
            {
                // Every tutorial is hidden first, so only entries with a matching ID stay active;
                // if no ID matches, none is shown and the confirm button stays hidden.
                tutorial.gameObject.SetActive(false);
                if (tutorial.TutorialID == tutorialID)
                {
                    tutorial.gameObject.SetActive(true);
                    tutorial.OnComplete = OnCurrentTutorialComplete;
                    if (tutorialID == MoveObjectTutorial)
                    {
                        Title = LocalTexts.TutorialMoveObjectTitle;
                    }
                }
            }
        }

        public void beforeWindowShown()
        {
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
        }

        private void OnCurrentTutorialComplete()
        {
            _buttonConfirm.gameObject.SetActive(true);
        }

        public void OnConfirm()
        {
            Game.Facade.WindowsManager.CloseWindow();
        }

        public void onFaderClick()
        {
            if (!_currentTutorialShown) return;
            Game.Facade.WindowsManager.CloseWindow();
        }
    }
}
