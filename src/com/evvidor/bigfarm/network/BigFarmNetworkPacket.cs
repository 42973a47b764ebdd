/*
 * Builds one request as a flat string-to-string map, with the method name stored under the method
 * key from the constructor onward. Callers add fields by key, then read the map through toJSON or
 * ToDictionary; kill drops both the map and the handler. The static and const strings are the
 * method names and field keys that callers pass in. Because entries are keyed by string, two
 * constants with the same text address one entry, and the later addField wins.
 */
using System.Collections.Generic;

namespace com.evvidor.bigfarm.network
{
    public class BigFarmNetworkPacket
    {
        /// <summary>
        /// Callback slot carried with the packet; kill sets it to null.
        /// </summary>
        public BigFarmNetwork.Callback handler;
        /// <summary>
        /// Every value is kept as text, and a repeated key overwrites the existing entry instead of
        /// adding a new one.
        /// </summary>
        private Dictionary<string, string> _fobject = new Dictionary<string, string>();

        public BigFarmNetworkPacket(string method)
        {
            // Every packet starts with its method; a later addField with FIELD_METHOD replaces it.
            addField(FIELD_METHOD, method);
        }

        public void addField(string field, object value)
        {
            // Strings are stored as they are and other values through ToString, so OilRefiller's
            // uint count 2 becomes "2". A null value is not a string, so the ToString call throws
            // NullReferenceException.
            _fobject[field] = value is string ? (string)value : value.ToString();
        }

        public JSONObject toJSON()
        {
            return new JSONObject(_fobject);
        }

        /// <summary>
        /// Returns the packet's own dictionary, so changes made through it show up in later toJSON
        /// calls.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            return _fobject;
        }

        /// <summary>
        /// After kill there is no map: addField throws NullReferenceException and ToDictionary
        /// returns null.
        /// </summary>
        public void kill()
        {
            _fobject = null;
            handler = null;
        }

        /// <summary>
        /// These names are public static fields rather than const, so they can be reassigned at run
        /// time, and any reassignment changes what later packets send.
        /// </summary>
        public static string METHOD_GUEST = "get_user_id";

        public static string METHOD_MOBILE_PAYMENT = "mobile_payment";

        public static string METHOD_MOBILE_PAYMENT_NEW = "mobile_payment_new";

        public static string METHOD_HAVE_FB_PROFILE = "have_fb_profile";

        public static string METHOD_COPY_PROGRESS = "copy_to_fb";

        public static string METHOD_INIT = "init";

        public static string METHOD_SET_TAG = "set_tag";

        public static string METHOD_FB_TOKEN = "fb_token";

        public static string METHOD_LOAD_FRIENDS_DATA = "load_friends_data";

        public static string METHOD_LOAD_FRIENDS_DATA2 = "load_friends_data2";

        public static string METHOD_LOAD = "load";

        public static string METHOD_LOAD_GLOBAL_MISSIONS_PROGRESS = "load_global_missions_progress";

        public static string METHOD_LOAD_FRIEND_PROFILE = "load_friend_profile";

        public static string METHOD_GET_PAYMENTS = "get_payments";

        public static string METHOD_RELOAD_BALANCE = "reload_balance";

        public static string METHOD_MOVE = "move";

        public static string METHOD_BUY_FIELD_OBJECT = "buy_field_object";

        public static string METHOD_PLACE_FIELD_OBJECT = "place_field_object";

        public static string MethodSetObjectRecipes = "set_object_recipes";

        public static string METHOD_BUY_EXTENSION_FOR_COINS = "buy_extension_for_coins";

        public static string METHOD_BUY_EXTENSION_FOR_MONEY = "buy_extension_for_money";

        public static string METHOD_BUY_OIL_FOR_MONEY = "buy_oil_for_money";

        public static string METHOD_OIL_REFILL = "oil_refill";

        public static string METHOD_DESTROY_FIELD_OBJECT = "destroy_field_object";

        public static string METHOD_UPGRADE_FIELD_OBJECT = "upgrade_field_object";

        public static string METHOD_UPGRADE_FINISHED = "upgrade_finished";

        public static string METHOD_MISSION_STARTED = "mission_started";

        public static string METHOD_MISSION_ANNOUNCED = "mission_announced";

        public static string METHOD_MISSION_REPEAT = "mission_repeat";

        public static string METHOD_UPDATE_MISSION_PROGRESS = "mission_progress";

        public static string METHOD_UPDATE_GLOBAL_MISSION_PROGRESS = "global_mission_progress";

        public static string METHOD_MISSION_COMPLETED = "mission_completed";

        public static string METHOD_MISSION_TIMEOUT = "mission_timeout";

        public static string METHOD_MISSION_SKIP_REQ = "mission_skip_req";

        public static string METHOD_MISSION_SKIP = "mission_skip";

        public static string METHOD_MISSION_GENERATE_OBJECT = "mission_generate_object";

        public static string METHOD_BUILDING_SPEEDUP = "building_speedup";

        public static string METHOD_BUILDING_OPEN = "building_open";

        public static string METHOD_HARVEST_FIELD = "harvest_field";

        public static string METHOD_HARVEST_TREE = "harvest_tree";

        public static string METHOD_VEHICLE_BUY = "vehicle_buy";

        public static string METHOD_VEHICLE_SEND = "vehicle_send";

        public static string METHOD_VEHICLE_COLLECT = "vehicle_collect";

        public static string METHOD_VEHICLE_COLLECT_GUEST = "vehicle_collect_guest";

        public static string METHOD_VEHICLE_SPEEDUP_FOR_OIL = "vehicle_speedup_oil";

        public static string METHOD_VEHICLE_SPEEDUP_FOR_REAL = "vehicle_speedup_real";

        public static string METHOD_LEVEL_UP = "level_up";

        public static string METHOD_BUILDING_PRODUCE = "building_produce";

        public static string METHOD_BUILDING_PACK = "building_pack";

        public static string METHOD_UPDATE_RANDOM_INDEX = "update_random_index";

        public static string METHOD_SEND_GIFT = "send_gift";

        public static string METHOD_SEND_GIFT_PAID = "send_gift_paid";

        public static string METHOD_ASK_FOR_ITEM = "ask_for_item";

        public static string METHOD_SEND_RESPONSE = "send_response";

        public static string METHOD_LOAD_NOTIFICATIONS = "load_notifications";

        public static string METHOD_USE_OBJECT = "use_object";

        public static string METHOD_BUY_INTO_INVENTORY = "buy_into_inventory";

        public static string METHOD_BUY_INTO_INVENTORY_ALTER = "buy_into_inventory_alter";

        public static string METHOD_GROW_SPEEDUP = "grow_speedup";

        public static string METHOD_BUY_BOOSTERS_FOR_MONEY = "buy_boosters_for_money";

        public static string METHOD_PLAYERS_INVITED = "players_invited";

        public static string METHOD_PLAYERS_INVITED_NEW = "players_invited_new";

        public static string METHOD_BONUS_MISSION_STATUS_IS_SET = "bonus_mission_status_is_set";

        public static string METHOD_BONUS_MISSION_TAKE_BONUS = "bonus_mission_take_bonus";

        public static string METHOD_TAKE_DAILY_BONUS = "take_daily_bonus";

        public static string METHOD_TAKE_FRIEND_BONUS = "take_friend_bonus";

        public static string METHOD_TAKE_INVITE_FRIENDS_BONUS = "take_invite_friends_bonus";

        public static string METHOD_FORTUNE_WHEEL = "fortune_wheel";

        public static string METHOD_REPUTATION_LEVEL_UP = "reputation_level_up";

        public static string METHOD_FRIEND_ACTION = "friend_action";

        public static string METHOD_FRIEND_ACTION_RECEIVE = "friend_action_receive";

        public static string METHOD_RECYCLE_OBJECT = "recycle_object";

        public static string METHOD_COLLECT_BEAUTY_BONUS = "collect_beauty_bonus";

        public static string METHOD_USE_BONUS_CODE = "use_bonus_code";

        public static string METHOD_TAKE_PENDING_BONUS = "take_pending_bonus";

        public static string METHOD_SELL_COLLECTION = "sell_collection";

        public static string METHOD_WAKE_FRIEND = "wake_friend";

        public static string METHOD_MOVE_TO_WAREHOUSE = "move_to_warehouse";

        /// <summary>
        /// Sent by OilRefiller.UpdateTime with qty, modulo and optime once at least one 120-unit
        /// period has passed.
        /// </summary>
        public static string MethodOilGeneratorTake = "oil_generator_take";

        /// <summary>
        /// Sent by OilRefiller.OnOilModified, with optime only, when the stock drops below the cap
        /// while idle.
        /// </summary>
        public static string MethodOilGeneratorStart = "oil_generator_start";

        /// <summary>
        /// Sent by OilRefiller.OnOilModified, with optime only, when the stock reaches the cap
        /// while refilling.
        /// </summary>
        public static string MethodOilGeneratorStop = "oil_generator_stop";

        /// <summary>
        /// The key under which the constructor stores the method name.
        /// </summary>
        public static string FIELD_METHOD = "method";

        public static string FIELD_UID = "uid";

        public static string FIELD_TOKEN = "token";

        public static string FIELD_SID = "sid";

        public static string FIELD_SEQ = "seq";

        public static string FIELD_ADMIN_MODE = "admin";

        public static string FIELD_FB_UID = "fb_uid";

        /// <summary>
        /// Holds the same text as FieldFbToken and METHOD_FB_TOKEN, so either key constant writes
        /// the same entry.
        /// </summary>
        public static string FILED_FB_TOKEN = "fb_token";

        public static string FIELD_OTYPE = "otype";

        public static string FIELD_OID = "oid";

        public static string FIELD_X = "x";

        public static string FIELD_Y = "y";

        public static string FIELD_ADDITIONAL_PARAMS = "params";

        public static string FIELD_MISSION_ID = "mid";

        public static string FIELD_MISSION_REQUIREMENT_ID = "reqid";

        public static string FIELD_MISSION_GENERATOR_ID = "genid";

        public static string FIELD_RANDOM = "rand";

        public static string FIELD_RANDOM_IDX = "rand_idx";

        public static string FIELD_MISSION_REQUIREMENTS = "mreq";

        /// <summary>
        /// OilRefiller stamps each generator packet with its current clock under this key.
        /// </summary>
        public static string FIELD_OPERATION_TIME = "optime";

        public static string FIELD_CARGO = "cargo";

        public static string FIELD_PRICE = "price";

        public static string FIELD_FRIEND = "friend";

        /// <summary>
        /// In take packets this carries the credited count after clamping to the room left under
        /// the cap, which can be 0.
        /// </summary>
        public static string FIELD_QTY = "qty";

        public static string FIELD_AUTH = "auth";

        public static string FIELD_PAYLOAD = "payload";

        public static string FIELD_IDX = "idx";

        /// <summary>
        /// From here on the constants are const, so unlike the static fields above they cannot be
        /// reassigned.
        /// </summary>
        public const string MethodBuildingCollect = "building_collect";

        public const string MethodBuildingRefill = "building_refill";

        public const string MethodTransportSend = "transport_send";

        public const string MethodTransportCollect = "transport_collect";

        public const string MethodTransportCancel = "transport_cancel";

        public const string MethodTransportAcquire = "transport_acquire";

        public const string FieldPlatform = "platform";

        public const string FieldDeviceId = "device_id";

        public const string FieldAppVersion = "app_version";

        public const string FieldFbToken = "fb_token";

        /// <summary>
        /// Same text as FIELD_TOKEN, so both constants write the same entry.
        /// </summary>
        public const string FieldToken = "token";

        public const string FieldAuthKey = "auth_key";

        /// <summary>
        /// Same text as FIELD_OID, so a transport id and an object id cannot both be set on one
        /// packet.
        /// </summary>
        public const string FieldTransportId = "oid";

        public const string FieldRecipes = "recipes";

        public const string FieldRecipeId = "recipe";

        public const string FieldGarageId = "garage";

        public const string FieldDynamicType = "dyntype";

        public const string FieldDynamicCount = "dyncnt";

        public const string FieldCount = "count";

        /// <summary>
        /// Carries the time units past the last whole period, computed before the count is clamped.
        /// </summary>
        public const string FieldModulo = "modulo";
    }
}
