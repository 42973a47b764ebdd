using System.Collections.Generic;
using flash.events;
using flash.utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EventsAndTimerTests : EngineScope
    {
        [Fact]
        public void DispatchReachesListenersOfItsTypeAndSetsTheTarget()
        {
            var dispatcher = new EventDispatcher();
            var seen = new List<object>();
            dispatcher.addEventListener("a", e => seen.Add(e.target));
            dispatcher.addEventListener("b", e => seen.Add("wrong"));

            Assert.True(dispatcher.dispatchEvent(new FEvent("a")));
            // Type "c" has no listener, so dispatchEvent returns false, while "a" returned true;
            // the "b" listener never runs, so seen holds only the dispatcher as target.
            Assert.False(dispatcher.dispatchEvent(new FEvent("c")));
            Assert.Equal(new object[] { dispatcher }, seen);
        }

        [Fact]
        public void ListenerRemovedWhileHandlingStaysRemoved()
        {
            var dispatcher = new EventDispatcher();
            int calls = 0;
            // Declared as null first so that the lambda can name itself when it removes itself.
            EventDispatcher.Listen once = null;
            once = e => { calls++; dispatcher.removeEventListener("tick", once); };
            dispatcher.addEventListener("tick", once);

            dispatcher.dispatchEvent(new FEvent("tick"));
            dispatcher.dispatchEvent(new FEvent("tick"));

            Assert.Equal(1, calls);
            Assert.False(dispatcher.hasEventListener("tick"));
        }

        [Fact]
        public void EventToStringNamesItsFields()
        {
            Assert.Equal("[TimerEvent type=\"timer\" bubbles=false cancelable=false eventPhase=0]", new TimerEvent(TimerEvent.TIMER).toString());
        }

        [Fact]
        public void TimerTicksEveryPhysicsStepUntilKilled()
        {
            var timer = new Timer(20);
            int ticks = 0;
            timer.addEventListener(TimerEvent.TIMER, e => ticks++);

            // A 20 ms timer against the default 0.02 s step gives one tick per frame, so five
            // frames make five ticks.
            Frames(5);
            Assert.Equal(5, ticks);
            Assert.NotNull(GameObject.Find("Flash_timers"));

            // After Kill, five more frames leave the count at 5.
            Timer.Kill();
            Frames(5);
            Assert.Equal(5, ticks);
        }
    }
}
