using System.Collections.Generic;
using UnityEngine;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm
{
    /// <summary>
    /// The game's settings and tables: action queue names, feature flags, the level, reputation,
    /// bonus and price tables, and the values the load answer fills in.
    /// </summary>
    public class BigFarmGlobals
    {
        // Action queues.
        public static string USE_ACTION_QUEUE = "use_action";
        public static string BACKGROUND_TASKS_QUEUE = "background_tasks";
        public static string SNOWFALL_ANIMATION_QUEUE = "snowfall_animation";
        public static string TRANSPORT_ANIMATION_QUEUE = "transport_animation";

        // Language and versions. VERSION comes from the init answer.
        public static string LANGUAGE = "en";
        public static string versionTexts = "1";
        public static string VERSION = "";

        // Addresses.
        public static string GUI_URL = "gui/";
        public static string EULA_URL = "https://www.example/eula";
        public static string PRIVACY_POLICY_URL = "https://www.example/privacy";

        // Feature flags.
        public static bool LOADING = false;
        public static bool FLAG_LOG_LOAD_PROGRESS = false;
        public static bool NEIGHBOR_ENABLED = true;
        public static bool SEA_ENABLED = false;
        public static bool CITY_PARK_ENABLED = false;
        public static bool SHOW_TAGGED_AREAS = false;
        public static bool FORTUNE_WHEEL_ENABLED = true;
        public static bool PAID_GIFTS_ENABLED = false;
        public static bool SHOW_SPEEDUP_WINDOW_AFTER_PRODUCTION_STARTED = false;
        public static bool SETTINGS_ANIMATION_ENABLED = true;

        // Booster effects, switched by BoostManager.
        public static bool BOOST_COLLECT_ALL_ENABLED = false;
        public static bool BOOST_COLLECT_AUTOMATIC_ENABLED = false;
        public static bool BOOST_GUESTS_AUTOMATIC_ENABLED = false;
        public static double BOOST_MULTIPLIER_BONUS_COINS = 1;
        public static double BOOST_MULTIPLIER_COLLECTING_TIME = 1;
        public static double BOOST_MULTIPLIER_PRODUCTION_DURATION = 1;
        public static double BOOST_MULTIPLIER_REPUTATION = 1;
        public static double BOOST_MULTIPLIER_VEHICLES_TIME_LEFT = 1;

        // Field and view.
        public static int MAIN_ROAD_1_CELL_X = -6;
        public static int MAIN_ROAD_2_CELL_X = -4;
        public static int MAIN_ROAD_SECTORS_X = -1;
        public static double ALPHA_NORMAL = 1;
        public static double ALPHA_BLOCKED = 0.5;
        public static float SelectionPushDownTime = 0.5f;
        public static float StatePopupHeight = 40f;
        public static float FlyingValueGap = 30f;
        public static float TargetStarupScale = 1f;
        public static Vector3 ViewOffset = Vector3.zero;

        // Vehicles of the traffic on the main road and the guest ships.
        public static string[] NPC_VEHICLES = { "car_npc" };
        public static string[] NPC_SHIPS = { "boat_npc" };

        // Rewards and prices.
        public static int TAKE_FRIEND_BONUS_COINS = 10;
        public static int LEVEL_UP_BONUS_MONEY = 1;
        // The oil packs' oil and banknotes: the catalogue's canister, barrel and barrels, the price BuyOil charges.
        public static List<KeyValuePair<int, int>> BuyOilTable = new List<KeyValuePair<int, int>>
        {
            new KeyValuePair<int, int>(10, 2), new KeyValuePair<int, int>(50, 8), new KeyValuePair<int, int>(150, 20)
        };
        public static List<KeyValuePair<int, int>> BuyFertilizersTable = new List<KeyValuePair<int, int>>
        {
            new KeyValuePair<int, int>(1, 2), new KeyValuePair<int, int>(5, 8), new KeyValuePair<int, int>(10, 15)
        };
        public static List<int> ExtensionPricesCoins = new List<int> { 100, 200, 400, 800, 1600 };
        public static List<int> ExtensionPricesMoney = new List<int> { 5, 10, 20, 40, 80 };
        /// <summary>
        /// Filled from the load answer: one Vector&lt;PriceVO&gt; per day step.
        /// </summary>
        public static Array DAILY_BONUS_TABLE = new Array();
        /// <summary>
        /// Columns item, cnt (uint) and friends (int): the bonus for inviting that many friends.
        /// </summary>
        public static MultipleArray INVITE_BONUS_TABLE = new MultipleArray(new Dictionary<string, List<object>>[]
        {
            new Dictionary<string, List<object>> { { "item", new List<object> { "item_coin", "item_coin", "item_money" } } },
            new Dictionary<string, List<object>> { { "cnt", new List<object> { 100u, 300u, 5u } } },
            new Dictionary<string, List<object>> { { "friends", new List<object> { 1, 3, 5 } } }
        });
        /// <summary>
        /// Columns item, cnt (uint) and price (money per spin): one row per spin of the day.
        /// </summary>
        public static MultipleArray FORTUNE_WHEEL_PRIZES = new MultipleArray(new Dictionary<string, List<object>>[]
        {
            new Dictionary<string, List<object>> { { "item", new List<object> { "item_coin", "item_oil", "item_money" } } },
            new Dictionary<string, List<object>> { { "cnt", new List<object> { 200u, 20u, 3u } } },
            new Dictionary<string, List<object>> { { "price", new List<object> { 0u, 2u, 4u } } }
        });

        // Filled while loading.
        public static List<FriendsAction> FRIEND_ACTIONS;
        public static Vector<NotificationVO> NOTIFICATIONS;

        /// <summary>
        /// Experience needed for each level: level n starts at EXPERIENCE_TABLE[n - 1].
        /// </summary>
        public static int[] EXPERIENCE_TABLE = { 0, 150, 400, 800, 1400, 2200, 3200, 4500, 6000, 8000, 10500, 13500, 17000, 21000, 26000 };

        private static ReputationLevelVO[] REPUTATION_TABLE =
        {
            new ReputationLevelVO(50, 3), new ReputationLevelVO(150, 5), new ReputationLevelVO(300, 7),
            new ReputationLevelVO(500, 10), new ReputationLevelVO(800, 15)
        };

        public BigFarmGlobals()
        {
        }

        /// <summary>
        /// The level the experience reaches: the number of table entries it has passed.
        /// </summary>
        public static int getLevelByExperience(uint experience)
        {
            int level = 0;
            while (level < EXPERIENCE_TABLE.Length && experience >= EXPERIENCE_TABLE[level])
                level++;
            return level;
        }

        /// <summary>
        /// Reputation levels past the table keep the last row.
        /// </summary>
        public static ReputationLevelVO getReputationObj(uint reputationLevel)
        {
            return REPUTATION_TABLE[reputationLevel < REPUTATION_TABLE.Length ? reputationLevel : REPUTATION_TABLE.Length - 1];
        }

        public static int getBonusCoinsForLevelUp(int level)
        {
            return level * 50;
        }

        public static string getNPCAssetURL(string npc)
        {
            return "npc/" + npc + ".png";
        }

        /// <summary>
        /// The entry in money, else the one in coins, else the first; null for an empty list.
        /// </summary>
        public static PriceVO GetMainPrice(List<PriceVO> prices)
        {
            if (prices == null || prices.Count == 0)
                return null;
            foreach (PriceVO price in prices)
            {
                if (price.item == ObjectId.ITEM_MONEY)
                    return price;
            }
            foreach (PriceVO price in prices)
            {
                if (price.item == ObjectId.ITEM_COIN)
                    return price;
            }
            return prices[0];
        }
    }
}
