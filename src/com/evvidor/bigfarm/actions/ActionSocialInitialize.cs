/*
 * Registers three network back ends with SocialManager, initializes it, and chains the loads. The
 * initialized event triggers loadSelfInfo, and self info triggers loadFriends. Each handler sets
 * its flag and unsubscribes itself, and checkComplete proceeds only once all three flags are set.
 * It then builds a Player for every friends-list entry, sorts PlayerList and finishes, raising the
 * loading progress.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.social;
using com.evvidor.utils;
using EcoFarm;
using Game = EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{
	
	public class ActionSocialInitialize : Action
    {
        SocialManager _social;
		
		private bool _friendsLoaded;
        private bool _userInfoLoaded;
		private bool _initialized;
		
		public ActionSocialInitialize()
		{

         
		}
		
		#region Overrides
		override public void onActionStart()
		{
			_social = SocialManager.instance;
			_social.addSupportedNetwork(new  SocialNetworkGuest());
			_social.addSupportedNetwork(new  SocialNetworkFB());
			_social.addSupportedNetwork(new  SocialNetworkOk());
			
            // Listeners are added before Initialize, so an event raised during that call is not
            // missed.
            _social.addEventListener(SocialNetworkEvent.SOCIAL_SELF_INFO_LOADED, handlerSelfInfoLoaded);
			_social.addEventListener(SocialNetworkEvent.SOCIAL_FRIENDS_LOADED, handlerFriendsLoaded);
			_social.addEventListener(SocialNetworkEvent.SOCIAL_INITIALIZED, handlerSocialInitialized);
			_social.Initialize();
		}
		
		private void handlerSocialInitialized(flash.events.FEvent e)
		{
			_social.removeEventListener(SocialNetworkEvent.SOCIAL_INITIALIZED, handlerSocialInitialized);
			_initialized = true;
			// Every handler calls checkComplete, so completion does not depend on the order the
			// events arrive in.
			checkComplete();
			_social.socialNetwork.loadSelfInfo();
		}

		private void handlerSelfInfoLoaded(flash.events.FEvent e)
		{
            _social.removeEventListener(SocialNetworkEvent.SOCIAL_SELF_INFO_LOADED, handlerSelfInfoLoaded);
			_userInfoLoaded = true;
			checkComplete();
			_social.socialNetwork.loadFriends();
		}
		
		private void handlerFriendsLoaded(flash.events.FEvent e)
		{
			_social.removeEventListener(SocialNetworkEvent.SOCIAL_FRIENDS_LOADED, handlerFriendsLoaded);
			_friendsLoaded = true;
			checkComplete();
		}
		
		private void checkComplete()
		{
			if (_friendsLoaded == false || _userInfoLoaded == false || _initialized == false)
				return; 
			
			UserInfo selfUserInfo = _social.socialNetwork.friendsList.me;
			
		    var allFriends = _social.socialNetwork.friendsList.friends.args;
            foreach (var f in allFriends)
			{
			    // The self entry reuses the existing playerSelf object, and every other entry gets
			    // a new Player.
			    Player player = f==selfUserInfo ? GameController.instance.playerSelf : new Player();
                player.socialUserInfo = f;
                // Only the user and friends flagged isAppFriend are marked as in game.
                player.inGame = f == selfUserInfo || f.isAppFriend;
                PlayerList.getInstance().addPlayer(player);   

			}

            PlayerList.getInstance().sortPlayers();

            // If playerSelf is missing, the error is logged and finishAction is never called, so
            // the action does not finish.
            if (PlayerList.getInstance().playerSelf == null) {
				UnityEngine.Debug.LogError("Social initialized but selfInfo not found");
           } else  
			    finishAction();
        }
		
		public override void onActionFinish()
		{
			// Dispatches a progress event of 15 out of 100 on BigFarm, then sets the loading bar
			// to 30 percent.
			BigFarm.instance.dispatchEvent(new flash.events.ProgressEvent(flash.events.ProgressEvent.PROGRESS, false, false, 15, 100));
			Debug.Log("SocialInitialize OK");
            Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(30);
        }
		#endregion
		
	}
}
