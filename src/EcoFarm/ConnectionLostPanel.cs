/*
 * A panel shown when the connection is lost. ShowPanel logs the message as an error, replaces the
 * text only when a message is given, stores the callback and activates the panel. An OK click runs
 * the stored callback first and then the OkClick subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using com.evvidor.bigfarm;

namespace EcoFarm
{
    public class ConnectionLostPanel : MonoBehaviour
    {
        [SerializeField]
        private Text _okText;

        [SerializeField]
        private Text _messageText;

        private Action _okCallback;

        public event Action OkClick;

        public void ShowPanel(string message = null, Action okCallback = null)
        {
            Debug.LogErrorFormat("Connection lost panel showed ({0})", message != null ? message : "null");

            // A null message keeps whatever text the panel last showed.
            if (message != null)
                _messageText.text = message;

            // Each call overwrites the previous callback, with null if none is passed.
            _okCallback = okCallback;

            gameObject.SetActive(true);
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
        }

        public void OnOkClick()
        {
            if (_okCallback != null)
                _okCallback();

            if (OkClick != null)
                OkClick();
        }
	}
}
