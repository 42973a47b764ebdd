// Stand-in for Unity's engine (not Unity's code): scenes. There are no scene files: loading a scene
// empties the current one (but what DontDestroyOnLoad kept), and the player builds the scene the code expects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
        public bool IsValid() { return name != null; }
        public int buildIndex { get { return 0; } }
        public GameObject[] GetRootGameObjects() { return new List<GameObject>(StandIn.Engine.Roots()).ToArray(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static string _active = "main_new";
        /// <summary>Called with the scene's name once it is loaded, so that the player can build it.</summary>
        public static event Action<string> Building;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = _active, isLoaded = true }; }
        public static Scene GetSceneByName(string name) { return new Scene { name = name, isLoaded = name == _active }; }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) StandIn.Engine.UnloadScene();
            _active = name;
            if (Building != null) Building(name);
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), mode);
        }
        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            LoadScene(name, mode);
            return new AsyncOperation();
        }
        [Obsolete] public static bool UnloadScene(string name) { return true; }
        public static AsyncOperation UnloadSceneAsync(string name) { return new AsyncOperation(); }
    }
}
