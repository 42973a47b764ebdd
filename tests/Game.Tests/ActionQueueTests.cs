/*
 * Checks ActionManager's named queues and ComplexAction with Step, an action that logs its start,
 * finish and cancel to a shared list and finishes itself after a set number of updates. Each test
 * starts actions, lets frames pass and compares the order of the log with what the queue should
 * do.
 */
using System.Collections.Generic;
using com.evvidor.actions;
using Xunit;

namespace Game.Tests
{
    public class ActionQueueTests : EngineScope
    {
        /// <summary>
        /// The log list is shared with the test, so entries from all Steps interleave in the order
        /// the manager calls their hooks.
        /// </summary>
        private class Step : Action
        {
            private readonly List<string> _log;
            private readonly string _name;
            private readonly int _updatesToFinish;
            private int _updates;

            public Step(List<string> log, string name, int updatesToFinish = 1)
            {
                _log = log; _name = name; _updatesToFinish = updatesToFinish;
            }

            public override void onActionStart() { _log.Add(_name + " start"); }
            /// <summary>
            /// The pre-increment counts the current update. With the default of 1, the action
            /// finishes on its first update. With 2, the first update leaves _updates at 1 and the
            /// second reaches 2 and finishes.
            /// </summary>
            public override void onActionUpdate() { if (++_updates >= _updatesToFinish) finishAction(); }
            public override void onActionFinish() { _log.Add(_name + " finish"); }
            public override void onActionCanceled() { _log.Add(_name + " canceled"); }
        }

        [Fact]
        public void SequentialQueueRunsActionsInTurnAndLazyOnesLast()
        {
            var log = new List<string>();
            var manager = ActionManager.instance;
            // The third argument marks this action lazy. Though queued first, it runs only after a
            // and b, as the expected log shows.
            manager.startAction(new Step(log, "lazy"), "q", true);
            manager.startAction(new Step(log, "a", 2), "q");
            manager.startAction(new Step(log, "b"), "q");

            Frames(10);

            Assert.Equal(new[] { "a start", "a finish", "b start", "b finish", "lazy start", "lazy finish" }, log);
            Assert.Equal(0, manager.getQueueByName("q").actionsInQueue());
        }

        [Fact]
        public void PausedQueueWaitsAndCancelAllStopsEverything()
        {
            var log = new List<string>();
            var manager = ActionManager.instance;
            // Because a needs 1000 updates, it is still running when everything is cancelled, and
            // b, waiting behind it, has not started.
            manager.startAction(new Step(log, "a", 1000), "q");
            manager.startAction(new Step(log, "b"), "q");
            manager.setPauseQueue("q", true);
            Frames(3);
            Assert.Empty(log);

            manager.setPauseQueue("q", false);
            Frames(3);
            manager.CancelAllActions();
            Frames(3);

            // The waiting b is cancelled before the running a, and neither logs a finish.
            Assert.Equal(new[] { "a start", "b canceled", "a canceled" }, log);
            Assert.Equal(0, manager.getQueueByName("q").actionsInQueue());
        }

        [Fact]
        public void ComplexActionRunsChildrenOneAfterAnotherThenFinishes()
        {
            var log = new List<string>();
            var complex = new ComplexAction();
            complex.addAction(new Step(log, "one"));
            complex.addAction(new Step(log, "two"));
            ActionManager.instance.startAction(complex);

            Frames(10);

            Assert.Equal(new[] { "one start", "one finish", "two start", "two finish" }, log);
            // The complex action is killed once its last child has finished.
            Assert.True(complex.isKilled);
        }
    }
}
