using System.Collections.Generic;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.network;
using com.evvidor.utils;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Asks the server for the player's notifications (gifts, requests, wake-ups) and keeps them
	/// in BigFarmGlobals.NOTIFICATIONS for the notifications window. An error answer leaves the
	/// list empty; the start goes on either way.
	/// Answer: {data:[{type, uid, time, item, bonus:{itemId:"qty",…}}]}.
	/// </summary>
	public class ActionLoadNotifications : com.evvidor.actions.Action
	{
		override public void onActionStart()
		{
			BigFarmGlobals.NOTIFICATIONS = new UnityEngine.Vector<NotificationVO>();
			BigFarmNetworkPacket packet = new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD_NOTIFICATIONS);
			BigFarmNetwork.instance.sendPacket(packet, onResponseLoadNotifications);
			BigFarmNetwork.instance.setCustomDelay(5);
		}

		private void onResponseLoadNotifications(BigFarmNetworkPacket packet, JSONObject response)
		{
			if (response["error"] == null && response["data"] != null)
			{
				foreach (JSONObject item in JSONObject.GetJSONArrayFromArray(response["data"]))
				{
					NotificationVO notification = new NotificationVO();
					notification.notificationType = item["type"].str;
					notification.userId = item["uid"] == null ? null : item["uid"].str;
					notification.unixTime = JsonUtils.GetUInt(item, "time");
					notification.itemId = item["item"] == null ? null : item["item"].str;
					if (item["bonus"] != null)
					{
						notification.bonus = new UnityEngine.Vector<PriceVO>();
						foreach (KeyValuePair<string, string> bonus in item["bonus"].ToDictionary())
						{
							notification.bonus.push(new PriceVO(bonus.Key, uint.Parse(bonus.Value)));
						}
					}
					BigFarmGlobals.NOTIFICATIONS.push(notification);
				}
			}
			finishAction();
		}

		override public void onActionFinish()
		{
			Debug.instance.writeLog("LoadNotifications OK");
		}
	}
}
