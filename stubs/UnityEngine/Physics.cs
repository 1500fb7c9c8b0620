// Stand-in for the Unity engine's physics: a plain replacement. Rigidbodies move by their
// velocity (with gravity), box colliders report OnCollisionEnter when they start to overlap,
// and SphereCast finds the nearest box along a ray. Boxes are not turned with their objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        internal virtual (Vector3 min, Vector3 max) Box() { var p = transform.position; return (p, p); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Only the object's own scale is used, with no center offset and no z extent; Unity's box
        /// also follows parent scale, a center and a depth.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Box()
        {
            var s = transform.localScale;
            var half = new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0) / 2;
            var c = transform.position;
            return (c - half, c + half);
        }
    }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static float Gravity = -9.81f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy && !o.destroyed)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => !c.destroyed).ToList();
        }
        static Rigidbody Body(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; }
            return null;
        }
        static GameObject Root(Collider c) { var t = c.transform; while (t.parent != null) t = t.parent; return t.gameObject; }

        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy && !o.destroyed).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic).ToList())
            {
                if (body.useGravity) body.velocity.y += Gravity * dt;
                body.transform.position += body.velocity * dt;
            }
            // Each collider's body, root and box, worked out once a step.
            var all = Colliders().Select(c => (collider: c, body: Body(c), root: Root(c), box: c.Box())).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var (a, aBody, aRoot, (amin, amax)) in all.Where(c => c.body != null))
                foreach (var (b, bBody, bRoot, (bmin, bmax)) in all)
                {
                    if (a == b || aRoot == bRoot || (bBody != null && now.Contains((b, a)))) continue;
                    // Overlapping boxes only get OnCollisionEnter and then pass through each
                    // other; Unity pushes solid colliders apart and changes their velocities.
                    if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    var point = new Vector3((Math.Max(amin.x, bmin.x) + Math.Min(amax.x, bmax.x)) / 2, (Math.Max(amin.y, bmin.y) + Math.Min(amax.y, bmax.y)) / 2, 0);
                    Enter(a, b, point);
                    Enter(b, a, point);
                }
            touching = now;
        }

        static void Enter(Collider self, Collider other, Vector3 point)
        {
            if (self.destroyed || other.destroyed) return;
            var collision = new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point } } };
            var body = Body(self);
            var receiver = body != null ? body.gameObject : self.gameObject;
            Engine.Guard(() => receiver.SendMessage("OnCollisionEnter", collision));
        }

        /// <summary>Sweeps a sphere along a ray and reports the nearest box it meets.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                var (min, max) = c.Box();
                // Starting at 0 gives a hit at distance 0 for a box the sphere already overlaps;
                // Unity's SphereCast skips colliders it overlaps at the start.
                double near = 0, far = maxDistance;
                bool miss = false;
                foreach (var (o, d, lo, hi) in new[] { (origin.x, dir.x, min.x - radius, max.x + radius), (origin.y, dir.y, min.y - radius, max.y + radius) })
                {
                    if (Math.Abs(d) < 1e-6) { if (o < lo || o > hi) miss = true; continue; }
                    double t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near >= best) continue;
                best = (float)near;
                var at = origin + dir * best;
                hitInfo = new RaycastHit { collider = c, point = new Vector3(Mathf.Clamp(at.x, min.x, max.x), Mathf.Clamp(at.y, min.y, max.y), 0) };
            }
            return hitInfo.collider != null;
        }
    }
}
