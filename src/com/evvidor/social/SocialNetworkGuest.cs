/*
 * Gives a player an identity without a social login. A uid and token are kept in PlayerPrefs; when
 * they are absent, they are requested from the game server using a device id and the platform, and
 * Initialize finishes only once they are stored. Self info and friends are reported as loaded at
 * once, with no friends added here.
 */
using System;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;
using UnityEngine;

namespace com.evvidor.social {
  public class SocialNetworkGuest : SocialNetwork {

    public const string Code = "guest";

    private const string KeyDeviceId = "device_id";
    private const string KeyAuth = "auth";
    public const string KeyUid = "uid";
    public const string KeyToken = "token";

    private string _deviceId;
    private string _viewerId;
    private string _token;

    public SocialNetworkGuest() : base(Code) { }

    public override string viewerId {
      get {
        return _viewerId;
      }
    }

    public override string Token {
      get {
        return _token;
      }
    }

    public bool HasGuestAuthData {
      get {
        // True only when all three keys are stored; a partial set makes Initialize request new
        // data from the server.
        return
          PlayerPrefs.HasKey(KeyAuth) &&
          PlayerPrefs.HasKey(KeyUid) &&
          PlayerPrefs.HasKey(KeyToken);
      }
    }

    /// <summary>
    /// Sets the in-memory values and persists them, saving at once so they survive a restart.
    /// </summary>
    public void SetGuestAuthData(string uid, string token) {
      _viewerId = uid;
      _token = token;

      PlayerPrefs.SetString(KeyAuth, "true");
      PlayerPrefs.SetString(KeyUid, uid);
      PlayerPrefs.SetString(KeyToken, token);
      PlayerPrefs.Save();
    }

    /// <summary>
    /// Clears both memory and storage, so the next Initialize asks the server again.
    /// </summary>
    public void DeleteGuestAuthData() {
      _viewerId = null;
      _token = null;

      PlayerPrefs.DeleteKey(KeyAuth);
      PlayerPrefs.DeleteKey(KeyUid);
      PlayerPrefs.DeleteKey(KeyToken);
      PlayerPrefs.Save();
    }

    public override void Initialize() {
      BigFarmNetwork.API_URL = "https://bffb.game-server.example/bf/apifb/api.php";

      if (HasGuestAuthData) {
        _viewerId = PlayerPrefs.GetString(KeyUid);
        _token = PlayerPrefs.GetString(KeyToken);
        fireInitializeFinished();
      } else {
        Debug.Log("Getting guest user id and token");
        var request = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_GUEST);
        request.addField(KeyDeviceId, DeviceId);
        request.addField("platform", EcoFarm.Core.GamePlatform.AsString());
        // The callback expects the response to contain uid and token. fireInitializeFinished runs
        // only after they are saved.
        BigFarmNetwork.instance.sendPacket(request, (networkPacket, response) => {
          Debug.LogFormat("Guest auth data received. {0}", response);
          var authData = response.ToDictionary();
          SetGuestAuthData(authData[KeyUid], authData[KeyToken]);
          fireInitializeFinished();
        });
        // The packet is queued by sendPacket above. A delay of 5 is then set and forseSend is
        // called for it.
        BigFarmNetwork.instance.setCustomDelay(5);
        BigFarmNetwork.instance.forseSend();
      }
    }

    public override void loadSelfInfo() {
      LoadSelfInfoImplGuest(_viewerId);
      fireSelfInfoLoaded();
    }

    public override void loadFriends() {
      fireFriendsLoaded();
    }

    /// <summary>
    /// Prefers the platform's device identifier. If the platform reports it as unsupported, a GUID
    /// is generated once and kept in PlayerPrefs, so the same id is sent on later launches until
    /// DeleteGeneratedDeviceId removes it.
    /// </summary>
    private string DeviceId {
      get {
        if (string.IsNullOrEmpty(_deviceId)) {
          _deviceId = SystemInfo.deviceUniqueIdentifier;
        }

        // Checked on every read; once a stored or generated GUID has replaced the unsupported
        // value, this no longer matches.
        if (_deviceId == SystemInfo.unsupportedIdentifier) {
          Debug.LogWarning("DeviceId: unsupported identifier. Using generated one.");
          _deviceId = PlayerPrefs.GetString(KeyDeviceId);
          if (string.IsNullOrEmpty(_deviceId)) {
            _deviceId = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(KeyDeviceId, _deviceId);
            PlayerPrefs.Save();
          }
        }
        Debug.LogFormat("DeviceId: {0}", _deviceId);
        return _deviceId;
      }
    }

    public void DeleteGeneratedDeviceId() {
      PlayerPrefs.DeleteKey(KeyDeviceId);
      PlayerPrefs.Save();
    }

  }

}
