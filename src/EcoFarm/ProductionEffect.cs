/*
 * Fires the gear animator's "Start" trigger and moves the dust chunks to the given center point
 * when StartAnimation is called.
 */
using UnityEngine;

using com.evvidor.bigfarm.library;


namespace EcoFarm
{
    public class ProductionEffect : EffectFactoryItem
    {
        [SerializeField]
        Animator _gear;
        [SerializeField]
        Transform _dustChunks;

        public void StartAnimation(Vector3 centerPoint)
        {
            _gear.SetTrigger("Start");
            _dustChunks.transform.position = centerPoint;
        }
    }
}
