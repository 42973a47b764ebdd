/*
 * A tab button for the list-style bank window, tied to one BankWindowPane and one TabEnum kind.
 * Initialize sets the caption for Coins or Money. Setting Selected swaps the background sprite and
 * text colour and activates or deactivates the pane, which starts or stops that pane's discount
 * timer. A click only raises Click with this tab; the tab does not select itself.
 */
using System;
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class BankWindowTab : MonoBehaviour
    {
        public enum TabEnum
        {
            None,
            Coins,
            Money
        }

        public event Action <BankWindowTab> Click;

        [SerializeField]
        private Sprite _backSpriteActive = null;
        [SerializeField]
        private Sprite _backSpriteInactive = null;
        [SerializeField]
        private Image _backImage = null;
        [SerializeField]
        private Text _text = null;
        [SerializeField]
        private TabEnum _tab = TabEnum.None; 
        [SerializeField]
        private BankWindowPane _pane = null;

        [SerializeField]
        private Color _textColorActive = Color.black;
        [SerializeField]
        private Color _textColorInactive = Color.white;

        private bool _selected = false;

        public void Initialize()
        {
            // TabEnum.None keeps whatever caption the Text already has.
            switch (_tab)
            {
                case TabEnum.Coins:
                    _text.text = BigFarmTexts.TXT_BANK_BUY_COINS_TITLE;
                    break;
                case TabEnum.Money:
                    _text.text = BigFarmTexts.TXT_BANK_BUY_REAL_TITLE;
                    break;
            }
        }

        public bool Selected
        {
            // Every assignment reapplies the visuals and the pane state, even when the value is
            // unchanged.
            set
            {
                _selected = value;
                _backImage.sprite = (!_selected) ? _backSpriteInactive : _backSpriteActive;
                _text.color = (!_selected) ? _textColorInactive : _textColorActive;
                _pane.gameObject.SetActive(_selected);
            }
            get
            {
                return _selected;
            }
        }

        public TabEnum Tab
        {
            get
            {
                return _tab;
            }
        }

        public BankWindowPane Pane
        {
            get
            {
                return _pane;
            }
        }

        public void HandlerClick()
        {
            if (Click != null)
            {
                Click(this);
            }
        } 
    }
}
