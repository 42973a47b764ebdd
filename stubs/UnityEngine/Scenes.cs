// Stand-in for Unity's engine (not Unity's code): scenes. There are no scene files: loading a scene
// empties the current one; the player builds the scene the code expects.
using System;

namespace UnityEngine
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
        public override string ToString() { return name; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string _active = "main_new";

        public static Scene GetActiveScene() { return new Scene { name = _active, isLoaded = true }; }
        public static Scene GetSceneByName(string name) { return new Scene { name = name, isLoaded = name == _active }; }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            StandIn.Engine.UnloadScene();
            _active = name;
            return new AsyncOperation();
        }
        [Obsolete] public static bool UnloadScene(string name) { return true; }
    }
}
