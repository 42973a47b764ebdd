/*
 * Connects the game to Facebook through the Facebook Unity SDK. It points the game API at its
 * server and takes the viewer id from the current access token. It loads the player's own profile
 * and friends through Graph API requests, puts each result into the shared friends list and fires
 * the base class events when done. Friend loading is a two-step chain: the app-friends callback
 * starts the invitable-friends request, and only the second callback signals completion. Posts go
 * through feed dialogs, and item requests and wake-ups go through app request dialogs whose
 * callbacks notify the game controller.
 */
using UnityEngine;
using System;
using System.Collections;
using EcoFarm.Core;

namespace com.evvidor.social {

    /// <summary>
    /// Facebook implementation of SocialNetwork, registered under the code "fb".
    /// </summary>
    public class SocialNetworkFB : SocialNetwork {

        public const string Code = "fb";

        private string friendSelectorTitle = "Invite friends";
        private string friendSelectorMessage = com.evvidor.bigfarm.BigFarmTexts.TXT_REQUEST_INVITE_FRIEND;

        private string _gameApiUrl;

        private string _appId;
        private string _viewerId;
        private string _sessionId;

        private System.Collections.Generic.List<string> askUids;
        /// <summary>
        /// Id of the item last passed to callbackAskForItemWindow, overwritten on each request.
        /// </summary>
        private string _askedItemId;

        private System.Collections.Generic.List<object> friendSelectorFilters = new System.Collections.Generic.List<object>() {
            "all", "app_users", "app_non_users"
        };
        private string friendSelectorData = "{}";
        private string friendSelectorExcludeIds = string.Empty;
        private string friendSelectorMax = "5";

        private double _usdExchangeRate;
        private int _initatedPaymentsCheckCounter;

        public SocialNetworkFB() : base(Code) {
        }

        public override string groupUrl {
            get {
                return "https://www.facebook.com/ecofarmgame";
            }
        }

        /// <summary>
        /// Completes synchronously. The viewer id is read straight from the SDK's current access
        /// token, so a token must exist before this runs; otherwise the dereference throws before
        /// fireInitializeFinished is reached.
        /// </summary>
        public override void Initialize() {
            com.evvidor.bigfarm.network.BigFarmNetwork.API_URL = "https://bffb.game-server.example/bf/apifb/api.php";

            _viewerId = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;

            fireInitializeFinished();
        }

        public override void loadSelfInfo() {
            // Asks the Graph API for the player's id, names and a 100x100 picture; the answer is
            // handled in loadSelfInfoCallback.
            Facebook.Unity.FB.API("/me?fields=first_name,last_name,id,picture.width(100).height(100)", Facebook.Unity.HttpMethod.GET, loadSelfInfoCallback);
        }

        private void loadSelfInfoCallback(Facebook.Unity.IGraphResult result) {
            System.Collections.Generic.IDictionary<string, object> responseResult = result.ResultDictionary;
            UserInfo vi = new UserInfo();
            // A response without an id is treated as a lost session. The SDK is logged out, the
            // player is offered only a restart, and fireSelfInfoLoaded is not fired.
            if (!responseResult.ContainsKey("id")) {
                Facebook.Unity.FB.LogOut();
                EcoFarm.Game.Facade.UserInterface.ConnectionLostPanel.ShowPanel(UnityEngine.LocalTexts.ConnectionLost, EcoFarm.Game.Facade.RestartApplication);
                return;
            }
            vi.uid = responseResult["id"].ToString();
            vi.firstName = responseResult["first_name"].ToString();
            vi.lastName = responseResult["last_name"].ToString();
            // The avatar URL is two dictionaries deep, under picture and then data, so this cast
            // chain needs the picture field in exactly that shape.
            vi.avatarUrl = ((responseResult["picture"] as System.Collections.IDictionary)["data"] as System.Collections.IDictionary)["url"].ToString();

            // Registers the player as the "me" entry of the shared friends list before listeners
            // hear that self info is loaded.
            _friendsList.addMe(vi);

            fireSelfInfoLoaded();
        }

        /// <summary>
        /// Static flag that tells LoadFriendsCallback which of the two friend requests it is
        /// parsing. The callback reads it when the response arrives, so a request started before
        /// the previous one answers changes how the earlier response is read.
        /// </summary>
        private static bool invitable;
        public void loadFriendsFromFB(bool _invitable = false) {
            invitable = _invitable;
            // With invitable false the requested field is friends, with true it is
            // invitable_friends. Either way, at most 100 entries are asked for, each with names
            // and a 100x100 picture.
            Facebook.Unity.FB.API("/me?fields=" + (!invitable ? string.Empty : "invitable_") + "friends.limit(100).fields(first_name,last_name,picture.width(100).height(100))", Facebook.Unity.HttpMethod.GET, LoadFriendsCallback);
        }


        private void LoadFriendsCallback(Facebook.Unity.IGraphResult result) {

            System.Collections.Generic.IDictionary<string, object> responseResult = result.ResultDictionary;
            // Looks up the response key that matches the flag. If the key is missing or its value
            // is not a dictionary, friends stays null: nothing is added, but the chain still moves
            // on.
            System.Collections.IDictionary friends = !responseResult.ContainsKey(!invitable ? "friends" : "invitable_friends") ? null : responseResult[!invitable ? "friends" : "invitable_friends"] as System.Collections.IDictionary;
            if (friends != null && friends.Contains("data")) {
                System.Collections.Generic.List<object> listFriends = friends["data"] as System.Collections.Generic.List<object>;
                foreach (object responseFriend in listFriends) {
                    System.Collections.IDictionary friend = responseFriend as System.Collections.IDictionary;
                    var vi = new UserInfo();
                    vi.uid = friend["id"].ToString();
                    vi.firstName = friend["first_name"].ToString();
                    vi.lastName = friend["last_name"].ToString();
                    vi.avatarUrl = ((friend["picture"] as System.Collections.IDictionary)["data"] as System.Collections.IDictionary)["url"].ToString();
                    // Entries from friends are marked as app friends; entries from
                    // invitable_friends are not.
                    vi.isAppFriend = !invitable;

                    _friendsList.addFriend(vi);
                }
            }

            // The first pass (app friends) starts the invitable pass, and only the second pass
            // calls fireFriendsLoaded. Listeners therefore get one completion event, after both
            // lists are merged into the friends list.
            if (!invitable) {
                loadInvitableFriends();
            } else {
                fireFriendsLoaded();
            }

        }

        /// <summary>
        /// Starts the two-pass friend load handled in LoadFriendsCallback.
        /// </summary>
        public override void loadFriends() {
            loadFriendsFromFB();
        }

        private void loadInvitableFriends() {
            loadFriendsFromFB(true);
        }


        private void share(string title, string message, string refer) {
        }

        public override void shareNewVehicle(com.evvidor.bigfarm.library.LibraryItem libraryItem, string message = null) {
            // Nothing is posted without an item or its title, because the title fills the message
            // placeholder.
            if (libraryItem == null || libraryItem.title == null) return;
            System.Uri uri = new System.Uri("https://apps.facebook.com/ecofarm/");
            System.Uri uri2 = new System.Uri("https://bf.gcdn.co/bf/content/cars/stream_fb/" + libraryItem.id + ".jpg");
            // The picture is chosen by item id. A caller's message replaces the default text;
            // otherwise the default has {1} replaced by the item title.
            Facebook.Unity.FB.FeedShare("",
                uri,
                com.evvidor.bigfarm.BigFarmTexts.TXT_SHARE_TITLE_NEW_VEHICLE,
                "",
                message == null ? com.evvidor.bigfarm.BigFarmTexts.TXT_SHARE_I_DISCOVERED_NEW_VEHICLE.Replace("{1}", libraryItem.title) : message,
                uri2,
                ""
              );
        }

        /// <summary>
        /// When message is null, one of the TXT_SHARE_LEVEL_UP variants is picked at random and its
        /// {1} gets the level, so level 12 turns {1} into "12".
        /// </summary>
        public override void shareLevelUp(int level, string message = null) {
            System.Uri uri = new System.Uri("https://apps.facebook.com/ecofarm/");
            System.Uri uri2 = new System.Uri("https://bf.gcdn.co/bf/content/logo/promo_492x364_en_v1.jpg");
            Facebook.Unity.FB.FeedShare(string.Empty,
                uri,
                "I just get " + level.ToString() + " level! WOW!",
                "",
                message == null ? randomString(com.evvidor.bigfarm.BigFarmTexts.TXT_SHARE_LEVEL_UP).Replace("{1}", level.ToString()) : message,
                uri2,
                ""
              );
        }

        /// <summary>
        /// Random.value lies in [0, 1] inclusive, so the product can reach length and is clamped to
        /// the last index. With 3 entries, a value of 0.5 gives index 1, and a value of 1.0 gives
        /// 3, which is clamped to 2.
        /// </summary>
        private string randomString(UnityEngine.Vector<string> vector) {
            int randIndex = (int)(vector.length * UnityEngine.Random.value);
            if (randIndex > vector.length - 1) {
                randIndex = vector.length - 1;
            }
            return vector.args[randIndex <= 0 ? 0 : randIndex];
        }

        public override void shareMissionComplete(com.evvidor.bigfarm.missions.Mission mission, string message = null) {
            // Missions without a title or id are not posted; the title serves as both the post
            // title and the placeholder value.
            if (mission.title == null || mission.id == null) return;
            System.Uri uri = new System.Uri("https://apps.facebook.com/ecofarm/");
            // The NPC name returned here picks the banner image file.
            string nmeInsideUrl = com.evvidor.bigfarm.data.NPC.GetCorrectNPC(mission.npc);
            System.Uri uri2 = new System.Uri("https://bf.gcdn.co/bf/content/npc/banner_400x400_v2/" + nmeInsideUrl + ".png");
            Facebook.Unity.FB.FeedShare(string.Empty,
                uri,
                mission.title,
                "",
                message == null ? randomString(com.evvidor.bigfarm.BigFarmTexts.TXT_SHARE_MISSION).Replace("{1}", mission.title) : message,
                uri2,
                ""
              );
        }

        public override void shareBonusMissionStatus() {
            string shareText = com.evvidor.bigfarm.BigFarmTexts.TXT_SHARE_BONUS_MISSION_STATUS;
            share(null, shareText, "mission_bonus");
        }

        /// <summary>
        /// Does nothing until the SDK reports it is initialized. Otherwise it opens the SDK's
        /// mobile app invite dialog with a fixed app link and preview image, and the result is only
        /// logged.
        /// </summary>
        public override void addAnyFriend() {
            if (!Facebook.Unity.FB.IsInitialized) return;
            Facebook.Unity.FB.Mobile.AppInvite(new System.Uri("https://fb.me/1843110689249930"), new System.Uri("https://scontent.xx.fbcdn.net/hphotos-xfa1/t39.2081-0/p50x50/12057179_1769218723305794_1207633299_n.png"), inviteCallback);
        }


        /// <summary>
        /// Opens the same app invite dialog as addAnyFriend.
        /// </summary>
        public override void addFewFriends(UnityEngine.Vector<string> friendsUIDs) {
            if (!Facebook.Unity.FB.IsInitialized) return;
            Facebook.Unity.FB.Mobile.AppInvite(new System.Uri("https://fb.me/1843110689249930"), new System.Uri("https://scontent.xx.fbcdn.net/hphotos-xfa1/t39.2081-0/p50x50/12057179_1769218723305794_1207633299_n.png"), inviteCallback);
        }

        private void inviteCallback(Facebook.Unity.IAppInviteResult result) {
            UnityEngine.Debug.Log("Invite friends result: " + result);
        }

        /// <summary>
        /// Opens the same app invite dialog as addAnyFriend.
        /// </summary>
        public override void addSpecificFriend(string friendId) {
            if (!Facebook.Unity.FB.IsInitialized) return;
            Facebook.Unity.FB.Mobile.AppInvite(new System.Uri("https://fb.me/1843110689249930"), new System.Uri("https://scontent.xx.fbcdn.net/hphotos-xfa1/t39.2081-0/p50x50/12057179_1769218723305794_1207633299_n.png"), inviteCallback);
        }

        public override void sendNotificationAboutTakeBonus(string friendId) {
            if (!Facebook.Unity.FB.IsInitialized) return;
            // Stops with a log entry when the friend is unknown to the player list or not in the
            // game.
            com.evvidor.bigfarm.data.Player p = com.evvidor.bigfarm.data.PlayerList.getInstance().getPlayerById(friendId);
            if (p == null || !p.inGame) {
                com.evvidor.utils.Debug.instance.writeLog("user has not installed game");
                return;
            }
        }

        public override void sendNotificationAboutGift(string uid, com.evvidor.bigfarm.library.LibraryItem item) {
            if (!Facebook.Unity.FB.IsInitialized) return;
        }

        /// <summary>
        /// Returns false when the item is unknown or has no fbId, because the request dialog needs
        /// that id as its object. True only means the dialog was opened, not that anyone was asked.
        /// </summary>
        public override bool askForItem(string itemId) {
            com.evvidor.bigfarm.library.LibraryItem item = com.evvidor.bigfarm.library.Library.instance.getItemById(itemId);
            if (item == null) return false;
            if (item.fbId == null) {
                UnityEngine.Debug.LogWarning("SocialNetworkFB: askForItem(" + itemId + ") no fb_id");
                return false;
            }
            callbackAskForItemWindow(itemId);
            return true;
        }

        private void callbackAskForItemWindow(string itemId, UnityEngine.Array uids = null) {
            _askedItemId = itemId;
            com.evvidor.bigfarm.library.LibraryItem itemLib = com.evvidor.bigfarm.library.Library.instance.getItemById(_askedItemId);

            string str1 = "";
            // Request text with {1} replaced by the item title.
            str1 = com.evvidor.bigfarm.BigFarmTexts.TXT_REQUEST_ASK_ITEM.Replace("{1}", itemLib.title);

            // Opens an ask-for app request dialog that carries the item's fbId as the requested
            // object.
            Facebook.Unity.FB.AppRequest(
                str1,
                Facebook.Unity.OGActionType.ASKFOR,
                itemLib.fbId,
                null,
                null,
                null,
                "",
                "Ask for help!",
                delegate(Facebook.Unity.IAppRequestResult result) {
                com.evvidor.utils.Debug.Log("Ask for help! Result: " + result.RawResult);
                string str;
                // If the result has no "to" value, no recipient is reported to the game
                // controller.
                if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "to", out str) ) {
                    // Several recipients arrive as one comma-separated string, so "11,22" leads to
                    // two onAskItem calls, one per id. A single id is passed on as it is.
                    if (str.Contains(",")) {
                        string[] receiverIds = str.Split(new char[] { ',' });
                        foreach (string uid in receiverIds) {
                            com.evvidor.bigfarm.GameController.instance.onAskItem(uid, itemId);
                        }
                    } else {
                        com.evvidor.bigfarm.GameController.instance.onAskItem(str, itemId);
                    }
                }
            }
            );

        }

        public override string viewerId {
            get {
                return _viewerId;
            }
        }

        public override string Token {
            get {
                // Read from the SDK's current access token on every access rather than cached.
                return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
            }
        }

        public override uint getSocialFixedUnixTime() {
            // Moves the rounded time from TimeManager back by a fixed 39600 before returning it.
            return TimeManager.Instance.UnixTimeRound - 39600;
        }

        public override bool canWakeFriend {
            // Tells callers that waking friends is not offered on this network.
            get { return false; }
        }

        public override void wakeFriend(string friendId) {
            if (!Facebook.Unity.FB.IsInitialized) return;
            // Sends a request to the single friend. wakeFriendCallback is called once the dialog
            // returns, whatever the result.
            Facebook.Unity.FB.AppRequest(com.evvidor.bigfarm.BigFarmTexts.TXT_WAKE_FRIEND, new string[] { friendId }, null, null, null, string.Empty, string.Empty, delegate(Facebook.Unity.IAppRequestResult result) {
                com.evvidor.bigfarm.GameController.instance.wakeFriendCallback(friendId);
            });
        }
    }


}
