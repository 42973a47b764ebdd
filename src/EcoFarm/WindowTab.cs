/*
 * A selectable tab whose Selected flag swaps which of two child visuals is shown and shows or
 * hides its pane. A click only plays a sound and raises Click with the tab itself. Clicking never
 * changes selection, so whatever handles Click must set Selected.
 */
using System;
using com.evvidor.bigfarm;
using UnityEngine;

namespace EcoFarm
{
    [DisallowMultipleComponent]
    public class WindowTab : MonoBehaviour
    {
        [SerializeField] 
        private GameObject _gameObjectNormal;

        [SerializeField] 
        private GameObject _gameObjectSelected;

        [SerializeField] 
        private GameObject _pane;
        
        private bool _selected;
        
        public event Action<WindowTab> Click;

        public GameObject Pane
        {
            get
            {
                return _pane;
            }
        }
        
        public WindowTabPane PaneComponent
        {
            get
            {
                // Looked up on every read, so this is null when no pane is assigned or when the
                // pane has no WindowTabPane.
                return _pane != null ? _pane.GetComponent<WindowTabPane>() : null;
            }
        }

        /// <summary>
        /// Unity calls this when the component is added or reset in the editor. Transform.Find with
        /// a plain name searches direct children only, so deeper visuals stay unassigned.
        /// </summary>
        protected virtual void Reset()
        {
            var normalTransform = transform.Find("Normal");
            _gameObjectNormal = normalTransform != null ? normalTransform.gameObject : null;

            var selectedTransform = transform.Find("Selected");
            _gameObjectSelected = selectedTransform != null ? selectedTransform.gameObject : null;
        }
        

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                UpdateState();
                // A pane carrying WindowTabPane is told through its Selected setter, and a bare
                // pane object is toggled directly. Either way the pane's active state follows the
                // tab.
                if (_pane != null)
                {
                    var paneComponent = _pane.GetComponent<WindowTabPane>();
                    if (paneComponent != null)
                    {
                        paneComponent.Selected = _selected;
                    }
                    else
                    {
                        _pane.SetActive(_selected);
                    }
                }
            }
        }

        protected virtual void UpdateState()
        {
            if (_gameObjectNormal != null)
            {
                _gameObjectNormal.SetActive(!_selected);
            }

            if (_gameObjectSelected != null)
            {
                _gameObjectSelected.SetActive(_selected);
            }
        }

        public void OnClick()
        {
            BigFarmSounds.instance.playClick();
            var e = Click;
            if(e != null)
            {
                e(this);
            }
        }
    }
}
