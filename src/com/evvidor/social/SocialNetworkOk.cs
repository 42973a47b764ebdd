/*
 * Connects the game to Odnoklassniki through its SDK. Initialize only sets the API URL and
 * finishes; the viewer id becomes known once loadSelfInfo succeeds. Friends are loaded as app
 * users, whose profile fields are fetched in a second request. Each post downloads a picture with
 * UniRx ObservableWWW into a texture and opens the publish dialog only once the download emits.
 * Invites open the SDK invite dialog, while waking a friend and asking for an item finish locally
 * without any dialog.
 */
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.network;
using com.evvidor.utils;
using EcoFarm;
using EcoFarm.Game;
using Odnoklassniki;
using UniRx;
using UnityEngine;

namespace com.evvidor.social {

  public class SocialNetworkOk : SocialNetwork {
    public const string Code = "ok";

    /// <summary>
    /// Profile fields asked for in both user lookups; CreateUser reads the matching properties.
    /// </summary>
    private readonly string[] _fields = {
      "UID",
      "FIRST_NAME",
      "LAST_NAME",
      "PIC128X128"
    };

    private string _viewerId;
    private string _askedItemId;

    public SocialNetworkOk()
      : base(Code) {
    }

    public override string viewerId {
      get {
        return _viewerId;
      }
    }

    public override string Token {
      get {
        return OK.AccessToken;
      }
    }

    /// <summary>
    /// The viewer id is still null at this point; only loadSelfInfo sets it.
    /// </summary>
    public override void Initialize() {
      BigFarmNetwork.API_URL = "https://bfok.game-server.example/bf/apiok/api.php";
      fireInitializeFinished();
    }

    public override void loadSelfInfo() {
      OK.GetCurrentUser(userInfo => {
        // A missing user or empty uid is handled as a lost session: logout, a restart panel, and
        // no fireSelfInfoLoaded.
        if (userInfo == null || string.IsNullOrEmpty(userInfo.uid)) {
          OK.Logout();
          Facade.UserInterface.ConnectionLostPanel.ShowPanel(
            LocalTexts.ConnectionLost,
            Facade.RestartApplication
          );
          return;
        }
        UserInfo viMe = CreateUser(userInfo,false);
        _friendsList.addMe(viMe);
        _viewerId = userInfo.uid;
        fireSelfInfoLoaded();
      }, _fields);
    }

    public override void loadFriends() {
      // Every path reaches fireFriendsLoaded, including an empty app user list and the error
      // callback, so loading continues without friends when needed.
      OK.GetAppUsers(friends => {
        if (friends.Length > 0) {
          // Second request, fetching names and pictures for the app user ids.
          OK.GetInfo(users => {
            foreach (var user in users) {
              var viFriend = CreateUser(user,true);
              viFriend.isAppFriend = true;
              _friendsList.addFriend(viFriend);
            }
            fireFriendsLoaded();
          }, friends, _fields);
        } else {
          fireFriendsLoaded();
        }
      }, result => {
        UnityEngine.Debug.LogError("Friends not loaded, continue loading without it");
        fireFriendsLoaded();
      });
    }

    public override void addAnyFriend() {
      OK.OpenInviteDialog(result => {}, BigFarmTexts.TXT_REQUEST_INVITE_FRIEND);
    }

    public override void addSpecificFriend(string friendId) {
      OK.OpenInviteDialog(result => { }, BigFarmTexts.TXT_REQUEST_INVITE_FRIEND, new string[]{ friendId });
    }

    public override void addFewFriends(UnityEngine.Vector<string> friendsUids) {
      OK.OpenInviteDialog(result => { }, BigFarmTexts.TXT_REQUEST_INVITE_FRIEND, friendsUids.args.ToArray());
    }



    /// <summary>
    /// Null names become empty strings; the uid and avatar URL are copied unchanged.
    /// </summary>
    private UserInfo CreateUser(OKUserInfo userInfo, bool isAppFriend) {
      var viFriend = new UserInfo {
        uid = userInfo.uid,
        firstName = userInfo.firstName == null ? string.Empty : userInfo.firstName,
        lastName = userInfo.lastName == null ? string.Empty : userInfo.lastName,
        avatarUrl = userInfo.pic128x128,
        isAppFriend = isAppFriend
      };
      return viFriend;
    }

    /// <summary>
    /// Same clamped random pick as the Facebook network: with 4 entries, a value of 1.0 gives 4,
    /// which is clamped to 3.
    /// </summary>
    private string randomString(UnityEngine.Vector<string> vector) {
      int randIndex = (int)(vector.length * Random.value);
      if (randIndex > vector.length - 1) {
        randIndex = vector.length - 1;
      }
      return vector.args[randIndex <= 0 ? 0 : randIndex];
    }

    IEnumerator LoadShareImage(string url, Texture2D texture, System.Action<Texture2D> callback) {
      yield return null; //let other callbacks to be called
      var www = new WWW(url);
      yield return www;
      www.LoadImageIntoTexture(texture);
      callback(texture);
    }

    public override void shareLevelUp(int level, string message = null) {
      // The texture is filled inside the subscription, so the publish dialog opens only after the
      // image has arrived.
      var texture = new Texture2D(492, 364, TextureFormat.RGB24, false);
      ObservableWWW.GetWWW("https://bf.gcdn.co/bf/content/logo/promo_492x364_en_v1.jpg")
        .Subscribe(www => {
          www.LoadImageIntoTexture(texture);
          // The publish result is ignored.
          var okCallback = new OKRequestCallback(res => { });
          // The post is a game link, the text (the caller's message, or a random level-up variant
          // with {1} set to the level) and the downloaded photo.
          var media = new List<OKMedia> {
            OKMedia.Link("https://ok.ru/game/ecofarm"),
            OKMedia.Text(message == null ? randomString(BigFarmTexts.TXT_SHARE_LEVEL_UP).Replace("{1}", level.ToString()) : message),
            OKMedia.Photo(texture)
          };
          OK.OpenPublishDialog(okCallback, media);
        });
    }

    public override void shareMissionComplete(Mission mission, string message = null) {
      // Missions without a title or id are not posted.
      if (mission.title == null || mission.id == null) return;
      // The NPC name returned here picks the banner image file.
      var nmeInsideUrl = NPC.GetCorrectNPC(mission.npc);
      var texture = new Texture2D(400, 400, TextureFormat.ARGB32, false);
      ObservableWWW.GetWWW("https://bf.gcdn.co/bf/content/npc/banner_400x400_v2/" + nmeInsideUrl + ".png")
        .Subscribe(www => {
          www.LoadImageIntoTexture(texture);
          var okCallback = new OKRequestCallback(res => { });
          var media = new List<OKMedia> {
            OKMedia.Link("https://ok.ru/game/ecofarm"),
            OKMedia.Text(message == null ? randomString(BigFarmTexts.TXT_SHARE_MISSION).Replace("{1}", mission.title) : message),
            OKMedia.Photo(texture)
          };
          OK.OpenPublishDialog(okCallback, media);
        });
    }

    public override void shareNewVehicle(LibraryItem libraryItem, string message = null) {
      if (libraryItem == null || libraryItem.title == null) return;
      var texture = new Texture2D(492, 364, TextureFormat.RGB24, false);
      // The image is chosen by item id; a null message falls back to the default text with {1} set
      // to the title.
      ObservableWWW.GetWWW("https://bf.gcdn.co/bf/content/cars/stream_ok/" + libraryItem.id + ".jpg")
        .Subscribe(www => {
          www.LoadImageIntoTexture(texture);
          var okCallback = new OKRequestCallback(res => { });
          var media = new List<OKMedia> {
            OKMedia.Link("https://ok.ru/game/ecofarm"),
            OKMedia.Text(message == null ? BigFarmTexts.TXT_SHARE_I_DISCOVERED_NEW_VEHICLE.Replace("{1}", libraryItem.title) : message),
            OKMedia.Photo(texture)
          };
          OK.OpenPublishDialog(okCallback, media);
        });
    }

    /// <summary>
    /// Calls the game controller's wake callback at once, without sending anything to the friend.
    /// </summary>
    public override void wakeFriend(string friendId) {
      GameController.instance.wakeFriendCallback(friendId);
    }

    /// <summary>
    /// Returns true for any known item, without opening a dialog.
    /// </summary>
    public override bool askForItem(string itemId) {
      LibraryItem item = Library.instance.getItemById(itemId);
      if (item == null) return false;
      return true;
    }
  }

}
