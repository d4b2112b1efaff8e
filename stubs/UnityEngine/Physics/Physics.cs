// Stand-in for Unity's Physics, RaycastHit and QueryTriggerInteraction: scene queries over the live colliders and the fixed
// step (gravity on rigidbodies, trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    /// <summary>
    /// Holds only collider, point, normal and distance here; Unity's RaycastHit also has rigidbody,
    /// triangle index and texture coordinates.
    /// </summary>
    public struct RaycastHit
    {
        Collider m_Collider;
        Vector3 m_Point, m_Normal;
        float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }

        // The rigidbody's transform when the collider has one, else the collider's.
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        const float ContactOffset = 0.01f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static Dictionary<long, Pair> triggerPairs = new Dictionary<long, Pair>();
        static Dictionary<long, Pair> collisionPairs = new Dictionary<long, Pair>();

        internal static void Register<T>(List<T> list, T item, ref int index)
        {
            if (index >= 0) return;
            index = list.Count;
            list.Add(item);
        }

        internal static void Unregister<T>(List<T> list, ref int index, Action<T, int> setIndex)
        {
            if (index < 0) return;
            int at = index;
            T last = list[list.Count - 1];
            list[at] = last;
            setIndex(last, at);
            list.RemoveAt(list.Count - 1);
            index = -1;
        }

        // The collider is in the world: not destroyed, enabled, active and not part of an asset.
        internal static bool Takes(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && !c.gameObject.isAsset;
        }

        // ... and simulated: its rigidbody, if any, detects collisions.
        static bool Simulated(Collider c, out Rigidbody rb)
        {
            rb = null;
            if (!Takes(c)) return false;
            rb = c.attachedRigidbody;
            return rb == null || rb.detectCollisions;
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out _, null);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo, null);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo, null);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(start, end - start, 0f, (end - start).magnitude, layerMask, queryTriggerInteraction, out _, null);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(start, end - start, 0f, (end - start).magnitude, layerMask, queryTriggerInteraction, out hitInfo, null);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo, null);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo, null);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> all = new List<RaycastHit>();
            Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction, out _, all);
            return all.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Shape probe = Shape.Capsule(position, position, radius);
            List<Collider> found = new List<Collider>();
            foreach (Collider c in colliders)
            {
                if (!Queried(c, layerMask, queryTriggerInteraction)) continue;
                Shape s = c.WorldShape();
                if (probe.BoundsOverlap(s, 0f) && Shape.Contact(probe, s, out _, out _) >= 0f) found.Add(c);
            }
            return found.ToArray();
        }

        static bool Queried(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!Takes(c) || ((1 << c.gameObject.layer) & layerMask) == 0) return false;
            return !c.isTrigger || q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        // A ray (radius 0) or a sphere swept along direction: the nearest hit, and every hit into all when given.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q,
            out RaycastHit nearest, List<RaycastHit> all)
        {
            nearest = default(RaycastHit);
            float length = direction.magnitude;
            if (length < 1e-6f || maxDistance < 0f) return false;
            Vector3 d = direction / length;
            Shape sweep = default(Shape);
            bool bounded = !float.IsInfinity(maxDistance);
            if (bounded) sweep = Shape.Capsule(origin, origin + d * maxDistance, radius);
            bool found = false;
            foreach (Collider c in colliders)
            {
                if (!Queried(c, layerMask, q)) continue;
                // Shapes come from the transforms as they are now, so a move made earlier in the
                // frame is seen at once; Unity, with autoSyncTransforms off by default, sees it
                // only after the next sync.
                Shape s = c.WorldShape();
                if (bounded && !sweep.BoundsOverlap(s, 0f)) continue;
                float t = s.Raycast(origin, d, radius, out Vector3 normal, out Vector3 point);
                if (t < 0f || t > maxDistance) continue;
                RaycastHit hit = new RaycastHit(c, point, normal, t);
                all?.Add(hit);
                if (!found || t < nearest.distance) nearest = hit;
                found = true;
            }
            return found;
        }

        // Solid colliders in the world whose bounds meet min..max, outside the hierarchy of self (for CharacterController.Move).
        internal static List<(Collider, Shape)> SolidsAround(Collider self, Vector3 min, Vector3 max)
        {
            List<(Collider, Shape)> found = new List<(Collider, Shape)>();
            Shape area = new Shape { min = min, max = max };
            foreach (Collider c in colliders)
            {
                if (c.isTrigger || !Simulated(c, out _) || c.transform.IsChildOf(self.transform)) continue;
                Shape s = c.WorldShape();
                if (area.BoundsOverlap(s, 0f)) found.Add((c, s));
            }
            return found;
        }

        // ---- the fixed step ----

        // Two colliders in the order of their ids, with the rigidbodies they had when they met.
        struct Pair
        {
            internal Collider a, b;
            internal Rigidbody bodyA, bodyB;
        }

        struct Proxy
        {
            internal Collider collider;
            internal Shape shape;
            internal Rigidbody body;
            internal bool trigger, dynamic, moving;
        }

        /// <summary>
        /// Internal and always steps by Time.fixedDeltaTime here; Unity's public Physics.Simulate
        /// takes the step length as an argument.
        /// </summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in bodies.ToArray()) rb.Integrate(dt);

            List<Proxy> proxies = new List<Proxy>();
            foreach (Collider c in colliders)
            {
                if (!Simulated(c, out Rigidbody rb)) continue;
                proxies.Add(new Proxy
                {
                    collider = c, shape = c.WorldShape(), body = rb, trigger = c.isTrigger,
                    dynamic = rb != null || c is CharacterController, moving = rb != null && !rb.isKinematic
                });
            }
            Depenetrate(proxies);

            // Sweep along x over bounds sorted by their low end, then test the shapes of the pairs that can send messages.
            proxies.Sort((x, y) => x.shape.min.x.CompareTo(y.shape.min.x));
            Dictionary<long, Pair> triggers = new Dictionary<long, Pair>();
            Dictionary<long, Pair> collisions = new Dictionary<long, Pair>();
            for (int i = 0; i < proxies.Count; i++)
            {
                Proxy p = proxies[i];
                for (int j = i + 1; j < proxies.Count && proxies[j].shape.min.x <= p.shape.max.x + ContactOffset; j++)
                {
                    Proxy q = proxies[j];
                    if (!p.shape.BoundsOverlap(q.shape, ContactOffset) || Together(p, q)) continue;
                    bool trigger = p.trigger || q.trigger;
                    if (trigger ? !(p.dynamic || q.dynamic) : !(p.moving || q.moving)) continue;
                    float depth = Shape.Contact(p.shape, q.shape, out _, out _);
                    if (trigger ? depth <= 0f : depth <= -ContactOffset) continue;
                    (trigger ? triggers : collisions)[Key(p, q, out Pair pair)] = pair;
                }
            }

            Dictionary<long, Pair> triggersBefore = triggerPairs, collisionsBefore = collisionPairs;
            triggerPairs = triggers;
            collisionPairs = collisions;
            Dispatch(triggersBefore, triggers, "OnTrigger", true);
            Dispatch(collisionsBefore, collisions, "OnCollision", false);
        }

        // Colliders of one rigidbody or one GameObject never meet each other.
        static bool Together(in Proxy p, in Proxy q)
        {
            return (p.body != null && p.body == q.body) || p.collider.gameObject == q.collider.gameObject;
        }

        // Moving rigidbodies are pushed out of the solid colliders they sank into.
        static void Depenetrate(List<Proxy> proxies)
        {
            bool any = false;
            for (int i = 0; i < proxies.Count; i++)
            {
                Proxy p = proxies[i];
                if (!p.moving || p.trigger) continue;
                any = true;
                for (int pass = 0; pass < 4; pass++)
                {
                    bool pushed = false;
                    Shape me = p.collider.WorldShape();
                    foreach (Proxy q in proxies)
                    {
                        if (q.trigger || Together(p, q) || !me.BoundsOverlap(q.shape, 0f)) continue;
                        float depth = Shape.Contact(me, q.shape, out Vector3 normal, out _);
                        if (depth <= 0f) continue;
                        p.body.Depenetrate(normal, depth);
                        me = p.collider.WorldShape();
                        pushed = true;
                    }
                    if (!pushed) break;
                }
            }
            if (!any) return;
            for (int i = 0; i < proxies.Count; i++)
            {
                Proxy p = proxies[i];
                if (!p.moving) continue;
                p.shape = p.collider.WorldShape();
                proxies[i] = p;
            }
        }

        static long Key(in Proxy p, in Proxy q, out Pair pair)
        {
            pair = p.collider.GetInstanceID() < q.collider.GetInstanceID()
                ? new Pair { a = p.collider, bodyA = p.body, b = q.collider, bodyB = q.body }
                : new Pair { a = q.collider, bodyA = q.body, b = p.collider, bodyB = p.body };
            return ((long)pair.a.GetInstanceID() << 32) | (uint)pair.b.GetInstanceID();
        }

        // New pairs Enter, kept pairs Stay, parted pairs Exit (none when a side left the world: destroyed, disabled, inactive).
        static void Dispatch(Dictionary<long, Pair> before, Dictionary<long, Pair> now, string prefix, bool trigger)
        {
            foreach (var entry in now)
                Deliver(entry.Value, prefix + (before.ContainsKey(entry.Key) ? "Stay" : "Enter"), trigger);
            foreach (var entry in before)
                if (!now.ContainsKey(entry.Key)) Deliver(entry.Value, prefix + "Exit", trigger);
        }

        // To the scripts on each collider's GameObject and on its rigidbody's, with the other collider (collisions: null);
        // while both are still in the world (an earlier message may have changed that).
        static void Deliver(in Pair pair, string message, bool trigger)
        {
            if (!Still(pair.a, pair.bodyA) || !Still(pair.b, pair.bodyB)) return;
            // Collision messages get null here; Unity passes a Collision describing the contacts,
            // relative velocity and impulse.
            Deliver(pair.a, pair.bodyA, trigger ? pair.b : null, message);
            if (Still(pair.a, pair.bodyA) && Still(pair.b, pair.bodyB)) Deliver(pair.b, pair.bodyB, trigger ? pair.a : null, message);
        }

        static bool Still(Collider c, Rigidbody rb) { return Takes(c) && (rb == null || (!rb.destroyed && rb.detectCollisions)); }

        static void Deliver(Collider self, Rigidbody rb, Collider arg, string message)
        {
            Messages.Send(self.gameObject, message, arg, true);
            if (rb != null && rb.gameObject != self.gameObject) Messages.Send(rb.gameObject, message, arg, true);
        }
    }
}
