/*
 * Displays one player as a selectable row in a list. Assigning a player fills in the name, loads
 * the avatar when a URL is present, clears the toggle and marks the row active. Clicks are passed
 * on through the Click event with the row itself. Selection tints the background, and an inactive
 * row fades its avatar and name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.evvidor.bigfarm.data;

namespace EcoFarm
{
	public class FriendSelectorWindowItem : MonoBehaviour
	{
		[SerializeField]
		private AssetIcon _avatar;
		[SerializeField]
		private Text _textName;
		[SerializeField]
		private Toggle _toggleSelect;
		[SerializeField]
		private Image _backImage;
		[SerializeField]
		private Color[] _colors;

		private Player _player;
		private bool _isActive;

		public event Action<FriendSelectorWindowItem> Click;

		public string displayNameLowerCase { get; private set; }

		public Player player
		{
			get
			{
				return _player;
			}

			set
			{
				_player = value;
				_textName.text = _player.displayName;
				_toggleSelect.isOn = false;
				if (!string.IsNullOrEmpty(_player.avatarURL))
				{
					_avatar.Load(_player.avatarURL, false);
				}
				// Taken from the label after it is set, so it matches the displayed name.
				displayNameLowerCase = _textName.text.ToLower();
				_isActive = true;
			}
		}

		public void OnClick()
		{
			if (Click != null)
			{
				Click(this);
			}
		}

		public bool isSelected
		{
			get
			{
				return _toggleSelect.isOn;
			}
			set
			{
				_toggleSelect.isOn = value;
				// Needs at least two colors: index 0 for unselected, index 1 for selected.
				if (_colors.Length > 1)
				{
					_backImage.color = value ? _colors[1] : _colors[0];
				}
			}
		}

		public bool isActive
		{
			get
			{
				return _isActive;
			}

			set
			{
				_isActive = value;

				// Deactivating always clears the selection; reactivating leaves it as it was.
				isSelected = _isActive && isSelected;

				Color tColor = _avatar.Color;
				// Inactive rows drop to 0.2 alpha, keeping the existing RGB.
				tColor.a = _isActive ? 1f : 0.2f;
				_avatar.Color = tColor;

				tColor = _textName.color;
				tColor.a = _isActive ? 1f : 0.2f;
				_textName.color = tColor;
			}
		}
	}
}
