using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The screen over the game while it starts: the progress bar of the loading steps, the version and
    /// the warning shown while there is no connection.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
    {
        [SerializeField] private ProgressBar _progressBar;
        [SerializeField] private Text _warningText;
        [SerializeField] private Text _versionText;

        public ProgressBar ProgressBar
        {
            get { return _progressBar; }
        }

        private void Awake()
        {
            _versionText.text = LocalTexts.VersionText + " " + Application.version;
            HideWarning();
        }

        public void ShowScreen()
        {
            gameObject.SetActive(true);
        }

        public void HideScreen()
        {
            gameObject.SetActive(false);
        }

        public void ShowWarning()
        {
            _warningText.text = LocalTexts.NetworkWarningText;
            _warningText.gameObject.SetActive(true);
        }

        public void HideWarning()
        {
            _warningText.gameObject.SetActive(false);
        }
    }
}
