// Stands in for the Unity engine's 2D physics, plainly: bodies move by their velocity, triggers report
// overlaps, and rays hit circles, boxes and tile cells. Rotation and scale are left out.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    // One small table standing for Unity's layer settings.
    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "", "", "", "", "", "", "", "decor", "hero" };
        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // The nearest hit among enabled colliders on the masked layers; a ray that starts inside one hits it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var c in Enabled().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var t = c is TilemapCollider2D ? (c.GetComponent<Tilemap>().tiles?.Keys ?? Enumerable.Empty<Vector3Int>())
                        .Select(p => RayBox(origin, d, c.transform.position + new Vector3(p.x + 0.5f, p.y + 0.5f, 0), new Vector2(0.5f, 0.5f)))
                        .DefaultIfEmpty(float.PositiveInfinity).Min()
                    : c is CircleCollider2D circle ? RayCircle(origin - (Vector2)c.transform.position, d, circle.radius)
                    : RayBox(origin, d, c.transform.position, ((BoxCollider2D)c).size * 0.5f);
                if (t <= distance)
                    (distance, hit.transform) = (t, c.transform);
            }
            return hit;
        }

        static IEnumerable<Collider2D> Enabled() => Engine.Components<Collider2D>().Where(c => c.enabled);

        static float RayBox(Vector2 origin, Vector2 d, Vector2 centre, Vector2 half)
        {
            float near = 0, far = float.PositiveInfinity;
            foreach (var (o, dir, h) in new[] { (origin.x - centre.x, d.x, half.x), (origin.y - centre.y, d.y, half.y) })
            {
                if (dir == 0)
                {
                    if (Math.Abs(o) > h) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (-h - o) / dir, t2 = (h - o) / dir;
                (near, far) = (Math.Max(near, Math.Min(t1, t2)), Math.Min(far, Math.Max(t1, t2)));
            }
            return near <= far ? near : float.PositiveInfinity;
        }

        static float RayCircle(Vector2 m, Vector2 d, float r)
        {
            float b = m.x * d.x + m.y * d.y, k = m.x * m.x + m.y * m.y - r * r;
            if (k <= 0) return 0;
            return b > 0 || b * b < k ? float.PositiveInfinity : -b - MathF.Sqrt(b * b - k);
        }

        // Moves the bodies, then tells both objects when an enabled collider starts or stops
        // overlapping a trigger; a collider that is disabled leaves the triggers it was in.
        internal static void Simulate()
        {
            foreach (var rb in Engine.Components<Rigidbody2D>().Where(rb => rb.bodyType != RigidbodyType2D.Static))
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            var colliders = Enabled().Where(c => !(c is TilemapCollider2D)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(touching).ToList()) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Except(now).ToList()) Tell(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var s in pair.a.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(s, message, pair.b);
            foreach (var s in pair.b.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(s, message, pair.a);
        }

        // Each shape is a box of half size h rounded by a radius r: a circle has no box, a box no radius.
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ha = Half(a), hb = Half(b), c = a.transform.position - b.transform.position;
            float dx = Math.Abs(c.x) - ha.x - hb.x, dy = Math.Abs(c.y) - ha.y - hb.y, r = Radius(a) + Radius(b);
            return dx < r && dy < r && (dx <= 0 || dy <= 0 || dx * dx + dy * dy < r * r);
        }

        static Vector2 Half(Collider2D c) => c is BoxCollider2D box ? box.size * 0.5f : Vector2.zero;
        static float Radius(Collider2D c) => c is CircleCollider2D circle ? circle.radius : 0;
    }
}
