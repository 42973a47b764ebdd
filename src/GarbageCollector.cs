/*
 * Keeps one inactive child transform under this singleton. Anything MoveToGarbage reparents there
 * becomes inactive in the hierarchy, and Cache is built on that same parent.
 */
using EcoFarm.Core;
using UnityEngine;

public class GarbageCollector : Singleton<GarbageCollector>
{
    private Transform _inactiveGarbage;
    private Coroutine _coroutine;

    public CacheMulti Cache { get; private set; }

    private void Awake()
    {
        _inactiveGarbage = new GameObject("inactive").transform;
        _inactiveGarbage.gameObject.SetActive(false);
        _inactiveGarbage.SetParent(transform);

        Cache = new CacheMulti(_inactiveGarbage);
    }

    public void MoveToGarbage(Transform t)
    {
        t.SetParent(_inactiveGarbage);
    }
}
