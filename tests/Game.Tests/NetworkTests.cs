/*
 * Tests the guest login, the opening of the API session and a load call through the network layer.
 * The constructor clears BigFarmNetwork's instance, URL, viewer id and session id, plus the
 * SocialManager and PlayerList instances, so each test builds them again. Pump drives everything:
 * it ticks BigFarmNetwork.update and one frame per turn until a condition holds, and it fails
 * after 10 seconds. Before the init action, the tests call StartGuest, which sets up the guest
 * network, and AddSelf, which adds a PlayerSelf with that uid.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using com.evvidor.actions;
using com.evvidor.bigfarm.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.network;
using com.evvidor.social;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The guest login and the game server calls, against the server stand-in on a free loopback port.</summary>
    public class NetworkTests : PlayerScope
    {
        private const string ApiUrl = "https://bffb.game-server.example/bf/apifb/api.php";

        public NetworkTests()
        {
            BigFarmNetwork.instance = null;
            BigFarmNetwork.API_URL = null;
            BigFarmNetwork.VIEWER_ID = null;
            BigFarmNetwork.SESSION_ID = null;
            SocialManager.instance = null;
            PlayerList.instance = null;
        }

        [Fact]
        public void GuestLoginKeepsUidAndTokenAndInitOpensASession()
        {
            bool initialized = false;
            // The flag is set by the SOCIAL_INITIALIZED listener that StartGuest registers.
            StartGuest(e => initialized = true);
            Pump(() => initialized);

            string uid = PlayerPrefs.GetString(SocialNetworkGuest.KeyUid);
            Assert.False(string.IsNullOrEmpty(uid));
            // The stored token must be the one that Api.TokenOf derives from the stored uid.
            Assert.Equal(Api.TokenOf(uid), PlayerPrefs.GetString(SocialNetworkGuest.KeyToken));

            AddSelf(uid);
            ActionManager.instance.startAction(new ActionInitializeBFApi());
            Pump(() => BigFarmNetwork.SESSION_ID != null);
            Assert.Equal(uid, BigFarmNetwork.VIEWER_ID);
        }

        [Fact]
        public void InitErrorLeavesTheStepUnfinishedWithoutASession()
        {
            // These prefs act as an earlier guest login as "g0" whose token is "stale" instead of
            // Api.TokenOf("g0"), so init is expected to get an error.
            PlayerPrefs.SetString("auth", "true");
            PlayerPrefs.SetString(SocialNetworkGuest.KeyUid, "g0");
            PlayerPrefs.SetString(SocialNetworkGuest.KeyToken, "stale");
            StartGuest(e => { });
            AddSelf("g0");

            var init = new ActionInitializeBFApi();
            ActionManager.instance.startAction(init);
            // This waits only until the action has started; its answer arrives later.
            Pump(() => init.isStarted);
            // Answers come in order, so once this one is back the init answer has been handled.
            bool probed = false;
            BigFarmNetwork.instance.sendPacket(new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_SET_TAG), (p, r) => probed = true);
            Pump(() => probed);
            // A few more frames let the handling of the answer run before the asserts.
            Frames(3);

            Assert.Null(BigFarmNetwork.SESSION_ID);
            // The action stays started and never finishes, and no session is set.
            Assert.True(init.isStarted);
        }

        [Fact]
        public void LoadAnswerReachesItsCallbackIntact()
        {
            // The constructor cleared the URL; only this test sets one.
            BigFarmNetwork.API_URL = ApiUrl;
            JSONObject answer = null;
            BigFarmNetwork.instance.sendPacket(new BigFarmNetworkPacket(BigFarmNetworkPacket.METHOD_LOAD), (p, r) => answer = r);
            Pump(() => answer != null);

            // DeepEquals compares structure and values regardless of formatting, and the answer
            // text is shown if the comparison fails.
            var expected = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "load.json")));
            Assert.True(JsonNode.DeepEquals(expected, JsonNode.Parse(answer.ToString())), answer.ToString());
        }

        private static void StartGuest(flash.events.EventDispatcher.Listen onInitialized)
        {
            var social = SocialManager.instance;
            social.addSupportedNetwork(new SocialNetworkGuest());
            // The listener is added before Initialize so that it is in place when the event is
            // sent.
            social.addEventListener(SocialNetworkEvent.SOCIAL_INITIALIZED, onInitialized);
            social.Initialize();
        }

        private static void AddSelf(string uid)
        {
            var self = new PlayerSelf();
            // The player's uid is the one the session test later expects as VIEWER_ID.
            self.socialUserInfo = new UserInfo { uid = uid };
            self.inGame = true;
            PlayerList.getInstance().addPlayer(self);
        }

        /// <summary>Runs frames and the network (the game's Runtime ticks it) until done.</summary>
        private static void Pump(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                // The limit is real time, not frames, so a stalled answer fails the test with
                // "timed out" instead of hanging.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                BigFarmNetwork.instance.update();
                Frames(1);
                // A short sleep between ticks keeps the loop from spinning at full speed while it
                // waits for answers.
                Thread.Sleep(5);
            }
        }
    }
}
