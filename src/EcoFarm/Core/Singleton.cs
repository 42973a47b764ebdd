using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EcoFarm.Core
{
    /// <summary>
    /// One instance per scene: Instance returns the one already there, else creates it, from the
    /// prefab its [Prefab] attribute names under Resources, or on a new GameObject of its own.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                _instance = FindObjectOfType<T>();
                if (_instance != null)
                    return _instance;

                PrefabAttribute prefab = (PrefabAttribute) Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
                GameObject go = null;
                if (prefab != null && !string.IsNullOrEmpty(prefab.Name))
                {
                    GameObject asset = Resources.Load<GameObject>(prefab.Name);
                    if (asset != null)
                        go = Object.Instantiate(asset);
                }
                if (go == null)
                    go = new GameObject(typeof(T).Name);
                go.name = typeof(T).Name;

                _instance = go.GetComponent<T>() ?? go.AddComponent<T>();
                return _instance;
            }
        }
    }
}
