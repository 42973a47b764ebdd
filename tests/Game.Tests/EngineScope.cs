/*
 * Gives every test a fresh engine. The constructor resets the static Engine and points
 * STANDIN_DATA at a new temp folder, and Dispose resets the engine again. Test parallelization is
 * turned off for the whole assembly because both the engine and the environment variable are
 * shared by the process.
 */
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
            // The "N" format writes the Guid as 32 hex digits without hyphens, so each test gets
            // its own folder name.
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("STANDIN_DATA", dir);
        }

        /// <summary>A file of the content the game downloads (content/xml/).</summary>
        internal static string ContentFile(string name)
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binaries' folder to the first folder that holds Game.sln; at
            // the file-system root GetDirectoryName yields null, and the next Path.Combine then
            // throws.
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "content", "xml", name);
        }

        protected static void Frames(int count, float seconds = 0.02f)
        {
            // Each pass advances the engine by one fixed step, so Frames(5) with the default runs
            // five 0.02 s steps, 0.1 s in all.
            for (int i = 0; i < count; i++) Engine.Step(seconds);
        }

        public void Dispose()
        {
            Engine.Reset();
        }
    }
}
