/*
 * Starting the action sends one request for the friend's profile. The reply adds each entry of its
 * "objects" map to the given field as a friend-owned object and tells the controller about it,
 * then sorts the field once and finishes the action.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.network;
using UnityEngine;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// Loads a friend's farm from the server and puts its objects on the friend's field.
	/// </summary>
	public class ActionLoadFriendField : Action
	{
		private Player _player;
		private FriendFieldController _controller;
		private GameField _field;

		public ActionLoadFriendField(Player player, FriendFieldController controller, GameField field)
		{
			_player = player;
			_controller = controller;
			_field = field;
		}

		#region Overrides
		override public void onActionStart()
		{
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD_FRIEND_PROFILE);
			packet.addField(BigFarmNetworkPacket.FIELD_FRIEND, _player.userId);
			BigFarmNetwork.instance.sendPacket(packet, onResponse);
		}
		#endregion

		private void onResponse(BigFarmNetworkPacket packet, JSONObject response)
		{
			// A reply that arrives after the action has stopped is dropped without touching the
			// field.
			if (!isStarted)
				return;
			var jsonObjects = response["objects"];
			if (jsonObjects != null)
			{
				var objects = jsonObjects.ToDictionary();
				foreach (var objectId in objects.Keys)
				{
					addObject(objectId, objects[objectId]);
				}
			}
			_field.sort(false);
			finishAction();
		}

		/// <summary>
		/// One object as the server writes it: "item id|parameters...".
		/// </summary>
		private void addObject(string objectId, string data)
		{
			// shift takes the item id off the front and leaves only the parameters: "corn|3|5"
			// gives itemId "corn" and items ["3","5"].
			var items = UnityEngine.Array.Split(data, "|");
			var itemId = items.shift() as string;
			LibraryItem libraryItem = Library.instance.getItemById(itemId);
			// Unknown ids, or items that cannot stand on the field, are skipped while the other
			// objects still load.
			if (libraryItem == null || libraryItem.fieldData == null)
			{
				Debug.LogWarning("Wrong object on friend field " + objectId + " (" + itemId + ")");
				return;
			}
			var fieldObject = new GameFieldObject(libraryItem);
			fieldObject.isFriendOwner = true;
			// The map key is the object id and must parse as an unsigned integer.
			_field.parseAndAddObject(fieldObject, uint.Parse(objectId), items, false);
			_controller.onFieldObjectAdded(fieldObject);
		}
	}
}
