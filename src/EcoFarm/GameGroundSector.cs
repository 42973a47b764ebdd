/*
 * Represents one ground sector on screen. It remembers its isometric grid coordinate, shows the
 * sprite GameGround assigns and keeps the set of ground particles placed on it.
 */
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace EcoFarm
{
    public class GameGroundSector : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _spriteRenderer;

        private int _isoX;
        private int _isoY;

        private HashSet<GroundParticle> particles = new HashSet<GroundParticle>();

        public void Initialize(int isoX, int isoY)
        {
            _isoX = isoX;
            _isoY = isoY;
            // Names the object after its coordinate, for example "Sector (3:-1)".
            name = $"Sector ({_isoX}:{_isoY})";
        }

        public int IsoX => _isoX;

        public int IsoY => _isoY;

        public Sprite Sprite
        {
            set { _spriteRenderer.sprite = value; }
        }

        public void AddParticle(GroundParticle particle, Vector2Int cell, float offsetX, float offsetY, float offsetZ)
        {
            if (particle == null)
            {
                return;
            }

            particles.Add(particle);

            var position =
                IsoMath.ToWorld(new Vector3(cell.x + offsetX, cell.y + offsetY));
            // Depth comes only from offsetZ: offsetZ 5 gives z 0.005.
            position.z = 0.001f * offsetZ;
            particle.transform.localPosition = position;
            // Passing false keeps the position just set as the local position under this sector.
            particle.transform.SetParent(transform, false);
            particle.SetPositionOnGround(cell);
        }

        /// <summary>
        /// Returns the live set, so callers that change it change the sector's own record.
        /// </summary>
        public HashSet<GroundParticle> GetParticles()
        {
            return particles;
        }
    }
}
