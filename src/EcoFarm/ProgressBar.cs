/*
 * Animates a bar's fill toward a target percentage. Each call to goToPercent also schedules a
 * delayed connectivity check that can open the connection-lost panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
	public class ProgressBar : MonoBehaviour
	{
		[SerializeField]
		private RectTransform _maskRectTransform;
		[SerializeField]
		private Text _progressText;

		private float _currentProgress;
		private float _targetProgress;

		public string text
		{
			set
			{
				_progressText.text = value;
			}
		}

		public void goToPercent(float percent)
		{
			// The target never drops below the current progress: at 40, goToPercent(30) keeps the
			// target at 40.
			_targetProgress = percent > _currentProgress ? percent : _currentProgress;

            // Only one check runs at a time, and a coroutine can only start while the object is
            // active.
            if (!anotherCheckOnline && gameObject.activeInHierarchy)
                StartCoroutine(checkConnection());
		}

        bool anotherCheckOnline;
        System.Collections.IEnumerator checkConnection()
        {
            anotherCheckOnline = true;
            // Waits 5 seconds, then requests a fixed web address; any error is logged and shows
            // the connection-lost panel, whose callback restarts the application.
            yield return new WaitForSeconds(5);
            string url = "https://www.facebook.com/";
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("No internet connection");
                Game.Facade.UserInterface.ConnectionLostPanel.ShowPanel(UnityEngine.LocalTexts.ConnectionLost, () => { Game.Facade.RestartApplication(); });
            }
            anotherCheckOnline = false;

        }

        public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private void OnDisable()
		{
			// Clears the flag so that a check interrupted by deactivation does not block later
			// ones.
			anotherCheckOnline = false;
		}

		public void Reset()
		{
			_currentProgress = 0;
			_targetProgress = 0;
			_maskRectTransform.anchorMax = new Vector2(0.0f, 1.0f);
			text = string.Empty;
		}

		private void Update()
		{
			if (_currentProgress >= _targetProgress) return;

			// Advances at most 1 percent per frame, so going from 0 to a target of 50 takes 50
			// frames. anchorMax.x = progress / 100 maps the range 0 to 100 onto the mask's width.
			_currentProgress += System.Math.Min(1, _targetProgress - _currentProgress);
			_maskRectTransform.anchorMax = new Vector2(_currentProgress / 100f, 1.0f);
		}
	}
}
