// Stand-in for Unity's Collider, SphereCollider and BoxCollider: shapes in the transform's space that Physics tests in world space.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        bool m_Enabled = true;
        bool m_IsTrigger;
        [NonSerialized] internal int registryIndex = -1;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // World AABB; empty while the collider takes no part (disabled or inactive), as in Unity.
        public Bounds bounds { get { return Physics.Takes(this) ? WorldShape().bounds : new Bounds(); } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Component c in t.gameObject.components)
                        if (c is Rigidbody rb && !rb.destroyed) return rb;
                return null;
            }
        }

        internal abstract Shape WorldShape();

        internal override void OnAttached() { Physics.Register(Physics.colliders, this, ref registryIndex); }
        internal override void OnDetached() { Physics.Unregister(Physics.colliders, ref registryIndex, (c, i) => c.registryIndex = i); }
    }

    public class SphereCollider : Collider
    {
        Vector3 m_Center;
        float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Shape WorldShape()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_Center), s = t.lossyScale;
            return Shape.Capsule(c, c, m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))));
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center;
        Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape WorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
            return Shape.Box(t.TransformPoint(m_Center), t.rotation, half);
        }
    }
}
