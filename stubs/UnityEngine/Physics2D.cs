// Stand-in for Unity's engine (not Unity's code): 2D colliders as shapes in the world, and the point and
// ray queries that picking uses. No bodies move and nothing collides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The outline(s) in the object's own space.</summary>
        internal abstract IEnumerable<Vector2[]> LocalPaths();

        internal bool OverlapPoint(Vector2 point)
        {
            foreach (var path in LocalPaths())
                if (Physics2D.Inside(path.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(), point)) return true;
            return false;
        }

        /// <summary>The rectangle of the object's sprite in its own units (min corner, size), when it shows one.</summary>
        internal bool SpriteBounds(out Vector2 min, out Vector2 size)
        {
            var sr = GetComponent<SpriteRenderer>();
            var sprite = sr == null ? null : sr.sprite;
            min = size = Vector2.zero;
            if (sprite == null) return false;
            float ppu = sprite.pixelsPerUnit <= 0 ? 100f : sprite.pixelsPerUnit;
            min = new Vector2(-sprite.pivot.x / ppu, -sprite.pivot.y / ppu);
            size = new Vector2(sprite.rect.width / ppu, sprite.rect.height / ppu);
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>Added beside a sprite, the box takes the sprite's rectangle.</summary>
        internal override void Added()
        {
            Vector2 min, sz;
            if (!SpriteBounds(out min, out sz)) return;
            size = sz;
            offset = min + sz / 2f;
        }

        internal override IEnumerable<Vector2[]> LocalPaths()
        {
            float x = size.x / 2f, y = size.y / 2f;
            yield return new[] { new Vector2(-x, -y), new Vector2(-x, y), new Vector2(x, y), new Vector2(x, -y) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> _paths = new List<Vector2[]> { new Vector2[0] };

        public int pathCount
        {
            get { return _paths.Count; }
            set
            {
                while (_paths.Count < value) _paths.Add(new Vector2[0]);
                if (value >= 0 && _paths.Count > value) _paths.RemoveRange(value, _paths.Count - value);
            }
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= _paths.Count) pathCount = index + 1;
            _paths[index] = (Vector2[])points.Clone();
        }

        /// <summary>Added beside a sprite, the outline is the sprite's rectangle (its pixels are not read).</summary>
        internal override void Added()
        {
            Vector2 min, sz;
            if (!SpriteBounds(out min, out sz)) return;
            _paths = new List<Vector2[]> { new[] { min, new Vector2(min.x, min.y + sz.y), min + sz, new Vector2(min.x + sz.x, min.y) } };
        }

        internal override IEnumerable<Vector2[]> LocalPaths() { return _paths; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        /// <summary>Where the ray met the collider, in world space.</summary>
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        private static IEnumerable<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        }

        internal static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>The colliders under the origin. A 2D ray from a point along z (the code's forward)
        /// has no 2D direction: Unity answers with the colliders that hold the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            if (direction != Vector2.zero) throw new NotSupportedException("only point casts are stood in for");
            return Colliders().Where(c => c.OverlapPoint(origin)).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
        }

        /// <summary>Colliders a 3D ray passes through, each met in the plane of its own z, nearest first.</summary>
        public static int GetRayIntersectionNonAlloc(Ray ray, RaycastHit2D[] results)
        {
            var hits = new List<(RaycastHit2D hit, float t)>();
            if (Math.Abs(ray.direction.z) > 1e-6f)
                foreach (var c in Colliders())
                {
                    float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                    if (t < 0) continue;
                    var p = ray.origin + ray.direction * t;
                    if (c.OverlapPoint(p)) hits.Add((new RaycastHit2D { collider = c, point = p }, t));
                }
            var sorted = hits.OrderBy(h => h.t).Select(h => h.hit).ToArray();
            int n = Math.Min(sorted.Length, results.Length);
            System.Array.Copy(sorted, results, n);
            return n;
        }
    }
}
