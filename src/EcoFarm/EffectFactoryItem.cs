/*
 * Base for pooled effects. Each enable waits one frame, then calls OnShow, which calls Finish
 * after TimeToLive seconds when that value is positive. Finish passes the item to the callback
 * given in OnCreate.
 */
using System;
using System.Collections;
using UnityEngine;

namespace EcoFarm
{
public class EffectFactoryItem : MonoBehaviour
{
    [SerializeField]
    protected Transform Transform;
    
    [SerializeField]
    protected float TimeToLive = 1;

    public GameObject SourcePrefab { get; private set; }
    
    private Action<EffectFactoryItem> Callback { get; set; }

    private void OnEnable()
    {
        StartCoroutine(OnInit());
    }

    private IEnumerator OnInit()
    {
        yield return null;
        OnShow();   
    }

    public virtual void OnCreate(GameObject sourcePrefab, Action<EffectFactoryItem> callback)
    {
        SourcePrefab = sourcePrefab;
        Callback = callback;
    }

    public virtual void OnShow()
    {
        // With a TimeToLive of 0 or less nothing finishes the item on its own, so Finish must be
        // called directly.
        if (TimeToLive > 0)
        {
            StartCoroutine(WaitForTimeToLive());
        }
    }

    private IEnumerator WaitForTimeToLive()
    {
        yield return new WaitForSeconds(TimeToLive);
        Finish();
    }

    public virtual void Finish()
    {
        if (Callback != null)
        {
            Callback(this);
        }
    }
	
}
}
