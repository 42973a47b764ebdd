/*
 * Asset listing the ground particle prefabs, each with a creation probability, and the overall
 * fill density that FieldGenerator reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



namespace EcoFarm
{
  [CreateAssetMenu(fileName = "fieldConfig.asset", menuName = "Field/Config")]
    public class FieldGeneratorConfig : ScriptableObject
    {
        /// <summary>
        /// An entry's position in this list becomes its particles' PrefabIndex pool key.
        /// </summary>
        public List<FieldParticleEntry> Elements;
        /// <summary>
        /// Fraction of a sector's candidate cells that receive a particle.
        /// </summary>
        [Range(0f, 1f)] public float Density = 0.5f;  

        [Serializable]
        public class FieldParticleEntry
        {
            public GroundParticle Prefab;
            [Range(0f, 1f)] public float CreationProbability = 0.5f;    
        }
    }
}
