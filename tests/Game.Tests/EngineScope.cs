using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on an empty scene with its own PlayerPrefs folder.</summary>
    public abstract class EngineScope : IDisposable
    {
        protected EngineScope()
        {
            Engine.Reset();
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("STANDIN_DATA", dir);
        }

        protected static void Frames(int count, float seconds = 0.02f)
        {
            for (int i = 0; i < count; i++) Engine.Step(seconds);
        }

        public void Dispose()
        {
            Engine.Reset();
        }
    }
}
