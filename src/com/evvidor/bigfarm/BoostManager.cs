/*
 * Tracks timed boosters. prepareBooster parses profile values into a pending set,
 * startPreparedBoosters moves them to the running set once the game is up, and each running
 * booster sets a flag in BigFarmGlobals while its end time lies ahead. update, driven as an
 * IRuntime, drops boosters whose end time has passed and clears their flags. Only the two
 * automatic boosters have an effect here; other ids are tracked for their time left only.
 */
using System.Collections.Generic;
using flash.events;
using com.evvidor.runtime;
using com.evvidor.bigfarm.library;
using EcoFarm.Core;

namespace com.evvidor.bigfarm
{
    /// <summary>
    /// Running boosters: each booster item (the catalogue's boosters section) runs until an end
    /// time (unix seconds, the profile value under the booster's id) and while it runs switches
    /// its effect in BigFarmGlobals.
    /// </summary>
    public class BoostManager : IRuntime
    {
        public const string BOOSTER_COLLECT_AUTOMATIC = "booster_collect_automatic";
        public const string BOOSTER_GUESTS_AUTOMATIC = "booster_guests_automatic";

        /// <summary>
        /// Both map a booster id to its end time in unix seconds, so a repeated id overwrites the
        /// earlier end time.
        /// </summary>
        private readonly Dictionary<string, double> _prepared = new Dictionary<string, double>();
        private readonly Dictionary<string, double> _running = new Dictionary<string, double>();

        public BoostManager()
        {
        }

        public static bool checkItemIsBooster(string itemId)
        {
            // Until the catalogue is loaded, no id counts as a booster.
            if (Library.instance == null)
                return false;
            foreach (LibraryItem item in Library.instance.boosters.args)
            {
                if (item.id == itemId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps a booster read from the profile until the game is up.
        /// </summary>
        public void prepareBooster(string id, string data)
        {
            double endTime;
            // Invariant culture makes "123.5" parse the same in every locale; data that does not
            // parse is silently skipped.
            if (double.TryParse(data, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out endTime))
                _prepared[id] = endTime;
        }

        public void startPreparedBoosters()
        {
            foreach (KeyValuePair<string, double> booster in _prepared)
            {
                startBooster(booster.Key, booster.Value);
            }
            // Cleared so that a second call does not start the same boosters again.
            _prepared.Clear();
        }

        public void startBooster(string id, double endTime)
        {
            // An end time already past is ignored without touching the flags, so a booster that
            // ran out while the game was closed stays off.
            if (endTime <= Singleton<TimeManager>.Instance.UnixTime)
                return;
            _running[id] = endTime;
            setEffect(id, true);
        }

        /// <summary>
        /// Whole seconds the booster still runs, 0 when it does not.
        /// </summary>
        public int getBoosterTimeLeft(string id)
        {
            double endTime;
            if (!_running.TryGetValue(id, out endTime))
                return 0;
            double left = endTime - Singleton<TimeManager>.Instance.UnixTime;
            // For example, an end of 1000.0 with now at 990.4 leaves 9.6, which truncates to 9.
            return left > 0 ? (int)left : 0;
        }

        private void setEffect(string id, bool enabled)
        {
            switch (id)
            {
                case BOOSTER_COLLECT_AUTOMATIC:
                    BigFarmGlobals.BOOST_COLLECT_AUTOMATIC_ENABLED = enabled;
                    break;
                case BOOSTER_GUESTS_AUTOMATIC:
                    BigFarmGlobals.BOOST_GUESTS_AUTOMATIC_ENABLED = enabled;
                    break;
            }
        }

        public void update(FEvent e = null)
        {
            if (_running.Count == 0)
                return;
            // Ids are collected first because removing from the dictionary while enumerating it
            // throws.
            List<string> finished = new List<string>();
            foreach (KeyValuePair<string, double> booster in _running)
            {
                if (booster.Value <= Singleton<TimeManager>.Instance.UnixTime)
                    finished.Add(booster.Key);
            }
            foreach (string id in finished)
            {
                _running.Remove(id);
                setEffect(id, false);
            }
        }

        public void fixedUpdate(FEvent e = null)
        {
        }

        public void onGUI(FEvent e = null)
        {
        }
    }
}
