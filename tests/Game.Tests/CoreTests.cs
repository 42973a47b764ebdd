/*
 * Checks engine helpers under EngineScope's frames. It covers the object cache and the scene
 * singleton, the time manager's clock and its midnight events, the order in which Runtime ticks
 * registered objects, and JSONObject's integer reads. Tests that touch a global (the dispatcher,
 * Runtime) set it to null at their end.
 */
using com.evvidor.bigfarm;
using EcoFarm.Core;
using flash.events;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests : EngineScope
    {
        /// <summary>
        /// Counts its OnReturnToCache calls. The part field is never set on the prefab here, yet
        /// the test expects the clone's part to be a child named "part" under the clone.
        /// </summary>
        public class Item : MonoBehaviour, IReturnToCacheHandler
        {
            public int returned;
            public Transform part;
            public void OnReturnToCache() { returned++; }
        }

        [Fact]
        public void CacheReusesReturnedItemsAndClonesThePrefab()
        {
            var prefab = new GameObject("prefab").AddComponent<Item>();
            var container = Cache<Item>.CreateCacheContainer(null);
            var cache = new Cache<Item>(prefab, container);

            var first = cache.GetFromCache();
            Assert.NotSame(prefab, first);
            Assert.Equal("part", first.part.name);
            Assert.Same(first.transform, first.part.parent);

            // Returning an item calls its handler once and deactivates it. The next GetFromCache
            // hands back that same object instead of a new clone, and it is the only active item.
            cache.ReturnToCache(first);
            Assert.Equal(1, first.returned);
            Assert.False(first.gameObject.activeInHierarchy);
            Assert.Same(first, cache.GetFromCache());
            Assert.Single(cache.ActiveItems);
        }

        [Fact]
        public void SingletonFindsTheSceneInstanceElseCreatesOne()
        {
            // With no instance in the scene, the first read creates one, and every later read
            // returns it. The created collector comes with its Cache and a child named "inactive".
            var created = Singleton<GarbageCollector>.Instance;
            Assert.Same(created, Singleton<GarbageCollector>.Instance);
            Assert.NotNull(created.Cache);
            Assert.NotNull(created.transform.Find("inactive"));
        }

        [Fact]
        public void TimeManagerCountsFromServerTimeAndFiresMidnightOnce()
        {
            var time = Singleton<TimeManager>.Instance;
            int midnights = 0, busEvents = 0;
            time.Midnight += () => midnights++;
            BigFarmDispatcher.addEventListener(BigFarmEvent.ON_TIME_MIDNIGHT, e => busEvents++);

            time.Initialize(1000);
            Frames(1, 1f);
            time.SetTimeOfNextMidnight(1000 - 10);
            // After Initialize(1000) and one 1-second frame, the clock reads 1001. A midnight set
            // at 990 is already past, so it rolls one day on: 990 + 86400 - 1001 = 86389.
            Assert.Equal(86389u, time.TimeToNextMidnight);

            Frames(9, 1f);
            Assert.Equal(1010u, time.UnixTimeRound);
            // Nine more seconds bring the clock to 1010, far from the rolled midnight, so none has
            // fired.
            Assert.Equal(0, midnights);

            time.SetTimeOfNextMidnight(1012);
            Frames(5, 1f);
            // Five frames take the clock from 1010 to 1015, past 1012 once. The C# event and the
            // dispatcher event each fire exactly once.
            Assert.Equal(1, midnights);
            Assert.Equal(1, busEvents);
            // Clearing the dispatcher drops this test's listener, so it cannot count events in
            // other tests.
            BigFarmDispatcher.instance = null;
        }

        private class Ticking : com.evvidor.runtime.IRuntime
        {
            private readonly System.Collections.Generic.List<string> _log;
            private readonly string _name;
            public Ticking(System.Collections.Generic.List<string> log, string name) { _log = log; _name = name; }
            public void update(FEvent e = null) { _log.Add(_name + " update"); }
            public void fixedUpdate(FEvent e = null) { _log.Add(_name + " fixed"); }
            public void onGUI(FEvent e = null) { _log.Add(_name + " gui"); }
        }

        [Fact]
        public void RuntimeTicksRegisteredObjectsByPriorityUntilUnregistered()
        {
            var log = new System.Collections.Generic.List<string>();
            var game = new Ticking(log, "game");
            com.evvidor.runtime.Runtime.instance.registerRuntime(game, 100, 1);
            com.evvidor.runtime.Runtime.instance.registerRuntime(new Ticking(log, "core"), 1001, 1);

            Frames(1);
            // Within each phase (fixed, then update, then gui), the object registered with 1001
            // runs before the one with 100, whatever the order of registration.
            Assert.Equal(new[] { "core fixed", "game fixed", "core update", "game update", "core gui", "game gui" }, log);

            log.Clear();
            com.evvidor.runtime.Runtime.instance.unregisterRuntime(game);
            com.evvidor.runtime.Runtime.instance = null;
            Frames(1);
            Assert.Empty(log);
        }

        [Fact]
        public void JsonIntegersAndNumbersReadAsInt()
        {
            var json = new JSONObject("{\"a\":7,\"b\":3.7,\"c\":\"12\",\"d\":-1}");
            Assert.Equal(7, json.GetInt("a"));
            // A fractional number is truncated (3.7 gives 3, not 4), and a numeric string is
            // parsed.
            Assert.Equal(3, json.GetInt("b"));
            Assert.Equal(12, json.GetInt("c"));
            Assert.Equal(5, json.GetInt("missing", 5));
            // GetUInt on a negative value throws rather than wrapping around.
            Assert.Throws<System.OverflowException>(() => json.GetUInt("d"));
        }
    }
}
