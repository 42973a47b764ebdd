/*
 * Pools effect instances per source prefab. Each effect property pops an instance from that
 * prefab's stack or instantiates a new one, and every new instance gets ReturnToCache as its
 * finish callback. A finished item is pushed back onto its prefab's stack and reparented under the
 * cache transform. Each read of a property takes a separate instance off the pool, so a caller
 * reads it once per effect. BonusAddedCanvasEffect also replays a shared particle system created
 * in Awake.
 */
using System;
using System.Collections.Generic;
using EcoFarm.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EcoFarm
{
[Prefab("Singleton/EffectFactory")]
public class EffectFactory : Singleton<EffectFactory>
{
    [SerializeField]
    private Transform _transform;

    [SerializeField]
    private Transform _cacheTransform;

    [Header("Source Particle Systems")]
    [SerializeField]
    public BonusAddedParticles _bonusAddedParticlesPrefab;

    [Header("Effects")]
    [SerializeField]
    private EffectFactoryItem _fortuneWheelStarsEffect;

    [SerializeField]
    private FlyingBonusText _flyingBonusTextEffect;
    
    [SerializeField]
    private EffectFactoryItem _bonusAddedCanvasEffect;

    [SerializeField]
    private ProductionEffect _productionEffect;

    [SerializeField]
    private EffectFactoryItem _statePopupHilight;

    [SerializeField]
    private EffectFactoryItem _inHandArrows;

    [SerializeField]
    private EffectFactoryItem _like;

    [SerializeField]
    private SmallHelpArrow _smallHelpArrow;

    [SerializeField]
    private EffectFactoryItem _growEffect;

    [SerializeField]
    private DustEffect _dustEffect;
    
    [SerializeField]
    private SelectObjectPushAndWait _pushAndWait;

    [SerializeField]
    private ProgressCounter _progressCounter;

    [Header("Runtime Animator Controllers")]
    [SerializeField]
    public RuntimeAnimatorController BuildingShapeAnimatorController;
    
    [SerializeField]
    public RuntimeAnimatorController StatePopup;

    [SerializeField]
    public RuntimeAnimatorController GameFieldObjectAnimatorController;

    [SerializeField]
    public RuntimeAnimatorController BankCardAnimatorController;
    
    [SerializeField]
    public RuntimeAnimatorController ButtonBounceController;

    [Header("Animation Curves")]

    private Dictionary<GameObject, Stack<EffectFactoryItem>> _cache;

    private BonusAddedParticles _bonusAddedParticles;

    private void Awake()
    {
        _cache = new Dictionary<GameObject, Stack<EffectFactoryItem>>();
        // One shared particle instance, parented under the main singleton without keeping its
        // world position, serves every BonusAddedCanvasEffect request.
        _bonusAddedParticles = Object.Instantiate(_bonusAddedParticlesPrefab);
        _bonusAddedParticles.transform.SetParent(Singleton<main>.Instance.transform, false);
    }
    
    private EffectFactoryItem CreateItem(GameObject prefab)
    {
        GameObject effectObject = Object.Instantiate(prefab);
        // The prefab must carry an EffectFactoryItem component, otherwise effectItem is null and
        // the OnCreate call throws.
        EffectFactoryItem effectItem = effectObject.GetComponent<EffectFactoryItem>();
        effectItem.OnCreate(prefab, ReturnToCache);
        return effectItem;
    }

    private EffectFactoryItem GetItem(GameObject prefab)
    {
        EffectFactoryItem item;
        // A new instance is made when the prefab has never been pooled or its stack is empty.
        // Otherwise the last returned instance is taken.
        if (!_cache.ContainsKey(prefab) || _cache[prefab].Count == 0)
        {
            item = CreateItem(prefab);
        }else
        {
            item = _cache[prefab].Pop();
        }

        return item;
    }

    public EffectFactoryItem GetItem(EffectFactoryItem prefab)
    {
        return GetItem(prefab.gameObject);
    }

    public EffectFactoryItem FortuneWheelStarsEffect { get { return GetItem(_fortuneWheelStarsEffect); } }
    public EffectFactoryItem FlyingBonusTextEffect { get { return GetItem(_flyingBonusTextEffect); } }
    public EffectFactoryItem BonusAddedCanvasEffect { 
	    get 
	    { 
		    // Each read replays the shared particles as well as handing out a canvas item.
		    _bonusAddedParticles.Play();
		    return  GetItem(_bonusAddedCanvasEffect); 
	    } 
    } 
    
    public EffectFactoryItem InHandArrows { get { return GetItem(_inHandArrows); } }
    
    /// <summary>
    /// as yields null when the component found on the prefab is not a ProductionEffect. The same
    /// holds for the other typed properties.
    /// </summary>
    public ProductionEffect ProductionEffect { get { return GetItem(_productionEffect) as ProductionEffect; } }
    
    public EffectFactoryItem StatePopupHilight { get { return GetItem(_statePopupHilight); } }
    
    public EffectFactoryItem Like { get { return GetItem(_like); } }
    public SmallHelpArrow SmallHelpArrow { get { return GetItem(_smallHelpArrow) as SmallHelpArrow; } }

    public EffectFactoryItem GrowEffect { get { return GetItem(_growEffect); } }
    
    public EffectFactoryItem DustEffect { get { return GetItem(_dustEffect); } }
    
    public SelectObjectPushAndWait SelectObjectPushAndWait { get { return GetItem(_pushAndWait) as SelectObjectPushAndWait; } }
    public ProgressCounter ProgressCounter { get { return GetItem(_progressCounter) as ProgressCounter; } }


    public void ReturnToCache(EffectFactoryItem effectFactoryItem)
    {
        // The item's SourcePrefab, set in OnCreate, is the key. A null key would make the
        // dictionary throw.
        if (!_cache.ContainsKey(effectFactoryItem.SourcePrefab))
        {
            _cache.Add(effectFactoryItem.SourcePrefab, new Stack<EffectFactoryItem>());
        }

        _cache[effectFactoryItem.SourcePrefab].Push(effectFactoryItem);

        // The item is only reparented under the cache transform. GetItem does not change its
        // parent when it hands the item out again.
        effectFactoryItem.transform.SetParent(_cacheTransform, false);
    }
	
}
}
