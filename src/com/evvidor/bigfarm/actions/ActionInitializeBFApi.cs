/*
 * Connects to the game server: checks the viewer id and API URL, sends an init packet built for
 * the active social network, and on reply stores the session id, version and server time. It then
 * sends OneSignal tags and requests friend data in batches of up to 50 ids. In-game friends come
 * first, then the rest, and each callback sends the next batch. finishAction is called right after
 * the first request; the last batch's answer sorts the player list.
 */
using System;
using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.network;
using com.evvidor.utils;
using com.evvidor.actions;
using com.evvidor.social;
using flash.events;

namespace com.evvidor.bigfarm.actions
{
	public class ActionInitializeBFApi : com.evvidor.actions.Action
	{
		/// <summary>
		/// Queues of user ids still to request; each batch is shifted off the front.
		/// </summary>
		private UnityEngine.Vector<string> _friendsList;
		private UnityEngine.Vector<string> _friendsNotInGame;
		private PlayerList	 _playerList;
		
		public ActionInitializeBFApi()
		{
		}
		
		override public void onActionStart()
		{
			initApi();
		}
		
		private void initApi()
		{
			// Admin mode without an auth key is only logged; initialization continues.
			if (BigFarmNetwork.ADMIN_MODE && BigFarmNetwork.AUTH_KEY == null)
			{
				UnityEngine.Debug.LogError("BFApi initialization error ,  admin mode without auth key");
			}
				
			_playerList				= PlayerList.getInstance();
			BigFarmNetwork.VIEWER_ID = SocialManager.instance.socialNetwork.viewerId;
			// A missing viewer id or API URL throws before any packet is sent.
			if (string.IsNullOrEmpty(BigFarmNetwork.VIEWER_ID))
			{
				throw new Exception("BFApi initialization error, viewerId required");
			}
			
			if (string.IsNullOrEmpty(BigFarmNetwork.API_URL))
			{
				throw new Exception("BFApi url not specified");
			}
			
			_playerList.playerSelf.socialUserInfo.uid = BigFarmNetwork.VIEWER_ID;
			SendInitPacket();
		}
		
		
		
		private void SendInitPacket()
		{
			BigFarmNetworkPacket packet = CreateInitPacket();
			BigFarmNetwork.instance.sendPacket(packet, onResponseInitPacket);
			BigFarmNetwork.instance.setCustomDelay(5);
		}
		
		private void SendOneSignalTags()
		{
			// Guest players are tagged with network fb; other networks use their own code.
			string network = SocialManager.instance.socialNetwork.code == "guest" ? "fb" : SocialManager.instance.socialNetwork.code;
			Dictionary<string, string> dictionary = new Dictionary<string, string>(){
				{ "uid", SocialManager.instance.socialNetwork.viewerId },
				{ "network", network }
			};
			
			OneSignal.SendTags(dictionary);
		}
		
		private BigFarmNetworkPacket CreateInitPacket()
		{
			// Guest and OK send the token as token, Facebook as fb_token; any other network type
			// throws.
			if (SocialManager.instance.socialNetwork is SocialNetworkGuest)
			{
				BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_INIT);
				packet.addField("token", SocialManager.instance.socialNetwork.Token);
				packet.addField("platform", EcoFarm.Core.GamePlatform.AsString());
				packet.addField("app_version", UnityEngine.Application.version);
				return packet;
			}
			else if (SocialManager.instance.socialNetwork is SocialNetworkFB)
			{
				BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_INIT);
				packet.addField("fb_token", SocialManager.instance.socialNetwork.Token);
				packet.addField("platform", EcoFarm.Core.GamePlatform.AsString());
				packet.addField("app_version", UnityEngine.Application.version);
				return packet;
			}
			else if (SocialManager.instance.socialNetwork is SocialNetworkOk)
			{
				BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_INIT);
				packet.addField("token", SocialManager.instance.socialNetwork.Token);
				packet.addField("platform", EcoFarm.Core.GamePlatform.AsString());
				packet.addField("app_version", UnityEngine.Application.version);
				return packet;
			}
			
			throw new Exception("Unsupported SocialNetwork");
		}
		
		private void onResponseInitPacket(BigFarmNetworkPacket packet, JSONObject response)
		{
			UnityEngine.Debug.Log("onResponseInitPacket response " + response.ToString());
			Dictionary<string, string> data = response.ToDictionary();
			// On an error reply, this returns without storing the session, sending tags or
			// finishing the action.
			if (data.ContainsKey("error"))
			{
				return;
			}
			
			// The reply must contain session and version; the dictionary indexer throws if either
			// is missing.
			BigFarmNetwork.SESSION_ID = data["session"];
			BigFarmGlobals.VERSION = data["version"];
			EcoFarm.Core.TimeManager.Instance.Initialize(EcoFarm.Core.JsonUtils.GetUInt(response, "server_time"));
			
			SendOneSignalTags();
			loadFriendsData();
			
			// Called right after the first friend request is sent; it does not wait for the friend
			// callbacks, which keep updating players afterwards.
			finishAction();
		}
		
		private void loadFriendsData()
		{
			_friendsList = new UnityEngine.Vector<string>();
			_friendsNotInGame = new UnityEngine.Vector<string>();
			
			UnityEngine.Vector<Player>	players		= _playerList.players;
			
			// Each player goes into exactly one of the two queues, chosen by inGame.
			foreach (var player in players.args)
			{
				if (player.inGame)
				{
					_friendsList.push(player.userId);
				}
				else
				{
					_friendsNotInGame.push(player.userId);
				}
			}
			
			Debug.instance.writeLog("Loading friends " + _friendsList.length + " / " + _friendsNotInGame.length);
			
			loadFriendsDataImpl();
		}
		
		private void loadFriendsDataImpl()
		{
			if (_friendsList == null || _friendsList.length == 0)
			{
				loadFriendsNotInGameImpl();
				return;
			}
			
			// Example: 120 in-game friends go out as batches of 50, 50 and 20, and then the
			// not-in-game queue starts.
			UnityEngine.Array  ids  = new UnityEngine.Array();
			
			// api по умолчанию отдает не больше 50 друзей за одни запрос.
			while (ids.length < 50 && _friendsList.length > 0)
			{
				ids.push(_friendsList.shift());
			}
			
			// Example: 12 players in game with 1 virtual gives a qty of 10; the values are
			// unsigned.
			uint len = _playerList.numOfPlayersInGame - _playerList.numOfPlayersVirtual - 1;
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD_FRIENDS_DATA);
			packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, ids.join(","));
			packet.addField(BigFarmNetworkPacket.FIELD_QTY, len);
			BigFarmNetwork.instance.sendPacket(packet, loadFriendsDataCallback);
			BigFarmNetwork.instance.setCustomDelay(5);
		}
		
		
		private void loadFriendsDataCallback(BigFarmNetworkPacket packet, JSONObject response)
		{
			// An error reply stops the chain: there are no further batches, no not-in-game
			// requests and no sorting.
			if (response["error"] != null)
			{
				return;
			}
				
			JSONObject[]	list		= JSONObject.GetJSONArrayFromArray(response["data"]);
			Player		current;
			foreach (var player in list)
			{
				// Entries whose uid is not in the player list are ignored.
				current	= _playerList.getPlayerById(player["uid"].str);
				
				if (current != null)
				{
					current.level 				= player["level"].intValue;
					
					current.canSendGift			= player["can_gift"].IsBool && player["can_gift"].b;
					current.can_ask				= player["can_ask"].IsBool && player["can_ask"].b;
					
					current.can_take_bonus		= player["can_take_bonus"].IsBool && player["can_take_bonus"].b;
					current.sleeping			= player["sleeping"].IsBool && player["sleeping"].b;
					// sleeping also becomes true when the value is a nonzero number, not only
					// boolean true.
					if (player["sleeping"].intValue != 0)
					{
						current.sleeping = true;
					}
					current.canSendResponseForRequest = player["can_response"].IsBool && player["can_response"].b;
					current.numOfFriendActionsToday = (uint)player["actions"].intValue;
				}
			}
			
			loadFriendsDataImpl();
		}
		
		private void loadFriendsNotInGameImpl()
		{
			if (_friendsNotInGame == null || _friendsNotInGame.length == 0)
			{
				// End of the chain: players are sorted and the action finishes.
				_playerList.sortPlayers();
				finishAction();
				return;
			}
			
			UnityEngine.Array  ids  = new UnityEngine.Array();
			
			// api по умолчанию отдает не больше 50 друзей за одни запрос.
			while (ids.length < 50 && _friendsNotInGame.length > 0)
			{
				ids.push(_friendsNotInGame.shift());
			}
			
			// len - len1 reduces to players.length - numOfPlayersInGame; 30 players with 12 in
			// game and 1 virtual give 28 - 10 = 18.
			uint len = (uint)_playerList.players.length - _playerList.numOfPlayersVirtual - 1;
			uint len1 = _playerList.numOfPlayersInGame - _playerList.numOfPlayersVirtual - 1;
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD_FRIENDS_DATA2);
			packet.addField(BigFarmNetworkPacket.FIELD_ADDITIONAL_PARAMS, ids.join(","));
			packet.addField(BigFarmNetworkPacket.FIELD_QTY, len - len1);
			BigFarmNetwork.instance.sendPacket(packet, loadFriendsNotInGameCallback);
			BigFarmNetwork.instance.setCustomDelay(5);
		}
		
		
		private void loadFriendsNotInGameCallback(BigFarmNetworkPacket packet, JSONObject response)
		{
			if (response["error"] != null)
			{
				// Unlike the in-game callback, this one tracks and logs errors before the chain
				// stops.
				Debug.instance.trackEvent("load", "loadFriendsDataErrorInGame", (UnityEngine.universal.getVariable(response, "error") as string));
				Debug.instance.writeLog("Error loading friends  data " + UnityEngine.universal.getVariable(response, "error"));
				return;
			}
			
			JSONObject[]	list		= JSONObject.GetJSONArrayFromArray(response["data"]);
			Player		current;
			foreach (var player in list)
			{
				current	= _playerList.getPlayerById(player["uid"].str);
				
				// Only can_take_bonus is updated for friends who are not in the game.
				if (current != null)
					current.can_take_bonus		= player["can_take_bonus"].IsBool && player["can_take_bonus"].b;
			}
			
			loadFriendsNotInGameImpl();
		}
		
		override public void onActionFinish()
		{
			if (BigFarmGlobals.FLAG_LOG_LOAD_PROGRESS)
			{
				Debug.instance.trackEvent("load", "initBFApi", "-");
			}
			// Reports progress 25 of 100 to the client and moves the loading bar to 40.
			BigFarm.instance.dispatchEvent(new flash.events.ProgressEvent(flash.events.ProgressEvent.PROGRESS, false, false, 25, 100));
			Debug.instance.writeLog("InitializeBFApi OK");
			EcoFarm.Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent((40));
		}
		
		override public void onActionKilled()
		{

		}
	}
}
