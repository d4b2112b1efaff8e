// Stand-in for Unity's CharacterController, ControllerColliderHit and CollisionFlags: an upright capsule moved by Move, which
// slides out of solid colliders and reports what it touched.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        Vector3 m_Center;
        float m_Radius = 0.5f;
        float m_Height = 2f;
        /// <summary>
        /// Fixed at 0.01 here; Unity's skin width is a settable property. This stub also has no
        /// slope limit or step offset, so Move never climbs steps.
        /// </summary>
        const float Skin = 0.01f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        internal override Shape WorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale, c = t.TransformPoint(m_Center);
            float r = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float h = Math.Max(m_Height * Math.Abs(s.y), 2f * r);
            Vector3 up = Vector3.up * (h * 0.5f - r);
            return Shape.Capsule(c - up, c + up, r);
        }

        // Moves in steps of at most half the radius; after each, pushes out of overlapping solid colliders and drops the
        // rest of the motion that goes into them. Ending within Skin of a surface while moving into it also counts as a hit.
        public CollisionFlags Move(Vector3 motion)
        {
            if (!Physics.Takes(this)) return CollisionFlags.None;
            Transform t = transform;
            Shape me = WorldShape();
            Vector3 margin = Vector3.one * (2f * Skin);
            List<(Collider collider, Shape shape)> solids = Physics.SolidsAround(this,
                me.min + Vector3.Min(motion, Vector3.zero) - margin, me.max + Vector3.Max(motion, Vector3.zero) + margin);
            int steps = Math.Clamp((int)Math.Ceiling(motion.magnitude / Math.Max(me.radius * 0.5f, 0.01f)), 1, 64);
            Vector3 step = motion / steps;
            CollisionFlags flags = CollisionFlags.None;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            for (int i = 0; i < steps; i++)
            {
                t.position += step;
                me = WorldShape();
                for (int pass = 0; pass < 4; pass++)
                {
                    bool pushed = false;
                    foreach (var solid in solids)
                    {
                        float depth = Shape.Contact(me, solid.shape, out Vector3 normal, out Vector3 point);
                        if (depth <= -Skin || (depth <= 1e-5f && Vector3.Dot(motion, normal) >= 0f)) continue;
                        if (depth > 1e-5f)
                        {
                            t.position += normal * depth;
                            me = WorldShape();
                            pushed = true;
                            float into = Vector3.Dot(step, normal);
                            if (into < 0f) step -= normal * into;
                        }
                        flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                        if (!hits.Exists(h => h.collider == solid.collider)) hits.Add(new ControllerColliderHit(solid.collider));
                    }
                    if (!pushed) break;
                }
            }
            foreach (ControllerColliderHit hit in hits)
                if (!destroyed) Messages.Send(gameObject, "OnControllerColliderHit", hit, false);
            return flags;
        }
    }

    /// <summary>
    /// Each collider gives at most one hit per Move here, carrying only the collider; Unity's hit
    /// also reports the contact point, normal and move direction.
    /// </summary>
    public class ControllerColliderHit
    {
        internal ControllerColliderHit(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }
}
