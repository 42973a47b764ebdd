/*
 * Drives a settings window built on WindowWithCloseButton. Awake sets localized button titles
 * once. Before each showing, beforeWindowShown reads the audio manager and login helper to decide
 * which buttons are visible, and displays the viewer id. Each click handler plays a click sound,
 * does its own work (closing the window and starting a login or logout, opening an external page,
 * or switching an audio flag), and then raises the matching public event if it has subscribers.
 * The audio handlers call UpdateButtonsState again so that the visible on/off button changes while
 * the window stays open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.network;
using com.evvidor.social;
using com.evvidor.windows;
namespace EcoFarm
{
	/// <summary>
	/// Of the WindowWithActions lifecycle callbacks, only beforeWindowShown does any work here.
	/// </summary>
	public class SettingsWindow : WindowWithCloseButton, WindowWithActions
	{
		/// <summary>
		/// Each event is raised after its handler has finished its own work, and only when it has
		/// subscribers; the two OK login and logout handlers raise no event.
		/// </summary>
		public event Action LoginClick;
		public event Action LogoutClick;
		public event Action CommunityClick;
		public event Action SupportClick;
		public event Action InviteClick;
		public event Action GameCenterClick;
		public event Action SoundOffClick;
		public event Action SoundOnClick;
		public event Action MusicOffClick;
		public event Action MusicOnClick;

		[SerializeField] private ButtonWithText _loginButton;
		[SerializeField] private ButtonWithText _logoutButton;
		[SerializeField] private ButtonWithText _communityButton;
		[SerializeField] private ButtonWithText _supportButton;
		[SerializeField] private ButtonWithText _inviteButton;

		[SerializeField] private ButtonWithText _okLoginButton;
		[SerializeField] private ButtonWithText _okLogoutButton;
		[SerializeField] private Button _gameCenterButton;

		[SerializeField] private Button _soundOffButton;
		[SerializeField] private Button _soundOnButton;
		[SerializeField] private Button _musicOffButton;
		[SerializeField] private Button _musicOnButton;

		[SerializeField] private Text _userIdText;

		/// <summary>
		/// Titles are set once when the component wakes; the two login buttons share one text and
		/// the two logout buttons share another.
		/// </summary>
		private void Awake()
		{
			Title = BigFarmTexts.TXT_SETTINGS_TITLE;

			_loginButton.Title = LocalTexts.Login;
			_logoutButton.Title = BigFarmTexts.TXT_SETTINGS_LOGOUT;
			_okLoginButton.Title = LocalTexts.Login;
			_okLogoutButton.Title = BigFarmTexts.TXT_SETTINGS_LOGOUT;
			_communityButton.Title = BigFarmTexts.TXT_SETTINGS_COMMUNITY;
			_supportButton.Title = BigFarmTexts.TXT_SETTINGS_SUPPORT;
			_inviteButton.Title = BigFarmTexts.TXT_BTN_INVITE;
		}

		/// <summary>
		/// Write-only; the value is shown with a fixed "id: " prefix, so a viewer id of 42 reads
		/// id: 42.
		/// </summary>
		public string UserId { set { _userIdText.text = "id: " + value; } }
		/// <summary>
		/// Write-only toggles: true shows the off button and hides the on button, so exactly one
		/// button of the pair is visible; MusicEnabled works the same way.
		/// </summary>
		public bool SoundsEnabled { set { _soundOffButton.gameObject.SetActive(value); _soundOnButton.gameObject.SetActive(!value); } }
		public bool MusicEnabled { set { _musicOffButton.gameObject.SetActive(value); _musicOnButton.gameObject.SetActive(!value); } }
		public bool GameCenterEnabled { set { _gameCenterButton.gameObject.SetActive(value); } }
		public bool InviteEnabled { set { _inviteButton.gameObject.SetActive(value); } }
		public bool LoginEnabled { set { _loginButton.gameObject.SetActive(value); } }
		public bool LogoutEnabled { set { _logoutButton.gameObject.SetActive(value); } }
		public bool OkLoginEnabled { set { _okLoginButton.gameObject.SetActive(value); } }
		public bool OkLogoutEnabled { set { _okLogoutButton.gameObject.SetActive(value); } }

		/// <summary>
		/// Login buttons depend on WasLoggedInNetwork: "guest" shows both login buttons, "fb" shows
		/// the logout button, and "ok" shows the OK logout button, while any other value hides all
		/// four. The invite button is always hidden by this method.
		/// </summary>
		private void UpdateButtonsState()
		{
			InviteEnabled = false;
			MusicEnabled = Game.Facade.AudioManager.MusicEnabled;
			SoundsEnabled = Game.Facade.AudioManager.SoundsEnabled;
			LoginEnabled = Game.Facade.LoginHelper.WasLoggedInNetwork == "guest";
			LogoutEnabled = Game.Facade.LoginHelper.WasLoggedInNetwork == "fb";
			OkLoginEnabled = Game.Facade.LoginHelper.WasLoggedInNetwork == "guest";
			OkLogoutEnabled = Game.Facade.LoginHelper.WasLoggedInNetwork == "ok";
		}

		/// <summary>
		/// Refreshing before display means the window shows the current audio and login state each
		/// time it opens.
		/// </summary>
		public void beforeWindowShown()
		{
			UpdateButtonsState();
			UserId = BigFarmNetwork.VIEWER_ID;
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

		public void onFaderClick()
		{

		}

		/// <summary>
		/// Closes this window before starting the login from guest, then notifies subscribers.
		/// </summary>
		public void OnLoginClick()
		{
			BigFarmSounds.instance.playClick();

			Game.Facade.WindowsManager.CloseWindow();
			Game.Facade.LoginHelper.LoginToFacebookFromGuest();

			if (LoginClick != null)
				LoginClick();
		}

		/// <summary>
		/// Replaces this window with the logout window; OnOkLogoutClick does the same but raises no
		/// event.
		/// </summary>
		public void OnLogoutClick()
		{
			BigFarmSounds.instance.playClick();

			Game.Facade.WindowsManager.CloseWindow();
			Game.Facade.UserInterface.OpenLogoutWindow();

			if (LogoutClick != null)
				LogoutClick();
		}

		public void OnOkLoginClick()
		{
			BigFarmSounds.instance.playClick();

			Game.Facade.WindowsManager.CloseWindow();
			Game.Facade.LoginHelper.LoginToOkFromGuest();
		}

		public void OnOkLogoutClick()
		{
			BigFarmSounds.instance.playClick();

			Game.Facade.WindowsManager.CloseWindow();
			Game.Facade.UserInterface.OpenLogoutWindow();
		}

		/// <summary>
		/// The click handler opens a fixed link through Application.OpenURL, while the mouse-down
		/// handler below opens the social network's group URL through OpenWindowPlugin.
		/// </summary>
		public void OnCommunityClick()
		{
			BigFarmSounds.instance.playClick();

			Application.OpenURL("https://www.facebook.com/ecofarmgame?ref=bookmarks");

			if (CommunityClick != null)
				CommunityClick();
		}
		public void OnCommunityMouseDown()
		{
			OpenWindowPlugin.openWindow(SocialManager.instance.socialNetwork.groupUrl);
		}

		public void OnSupportClick()
		{
			BigFarmSounds.instance.playClick();

			// The viewer id is added to the mail body so that the message identifies the player.
			Application.OpenURL("mailto:support@studio.example?subject=Eco%20Farm&body=Uid: " + BigFarmNetwork.VIEWER_ID);

			if (SupportClick != null)
				SupportClick();
		}
		public void OnSupportMouseDown()
		{
			// The viewer id is passed as the uid query value.
			OpenWindowPlugin.openWindow(String.Format("https://www.studio.example/help?uid={0}", BigFarmNetwork.VIEWER_ID));
		}

		/// <summary>
		/// Only raises the event; it plays no click sound and does no work of its own.
		/// </summary>
		public void OnInviteClick()
		{
			if (InviteClick != null)
				InviteClick();
		}

		public void OnGameCenterClick()
		{
			BigFarmSounds.instance.playClick();

			Application.OpenURL("https://play.google.com/store/apps/details?id=com.evvidor.ecofarm");

			if (GameCenterClick != null)
				GameCenterClick();
		}
		/// <summary>
		/// Opens the same group URL as OnCommunityMouseDown.
		/// </summary>
		public void OnGameCenterMouseDown()
		{
			OpenWindowPlugin.openWindow(SocialManager.instance.socialNetwork.groupUrl);
		}

		/// <summary>
		/// Each audio handler writes the flag to the audio manager and then runs UpdateButtonsState
		/// again, which hides the pressed button and shows its counterpart.
		/// </summary>
		public void OnSoundOffClick()
		{
			BigFarmSounds.instance.playClick();
			Game.Facade.AudioManager.SoundsEnabled = false;
			UpdateButtonsState();

			if (SoundOffClick != null)
				SoundOffClick();
		}

		public void OnSoundOnClick()
		{
			BigFarmSounds.instance.playClick();
			Game.Facade.AudioManager.SoundsEnabled = true;
			UpdateButtonsState();

			if (SoundOnClick != null)
				SoundOnClick();
		}

		public void OnMusicOffClick()
		{
			BigFarmSounds.instance.playClick();
			Game.Facade.AudioManager.MusicEnabled = false;
			UpdateButtonsState();

			if (MusicOffClick != null)
				MusicOffClick();
		}

		public void OnMusicOnClick()
		{
			BigFarmSounds.instance.playClick();
			Game.Facade.AudioManager.MusicEnabled = true;
			UpdateButtonsState();

			if (MusicOnClick != null)
				MusicOnClick();
		}
	}
}
