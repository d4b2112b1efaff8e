// Stand-in for Unity's Rigidbody: a body that falls under gravity unless kinematic, and gives its colliders trigger messages.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        bool m_IsKinematic;
        bool m_UseGravity = true;
        bool m_DetectCollisions = true;
        [NonSerialized] Vector3 m_Velocity;
        [NonSerialized] internal int registryIndex = -1;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool detectCollisions { get { return m_DetectCollisions; } set { m_DetectCollisions = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }

        // A force (ForceMode.Force on a mass of 1) away from the explosion, fading to nothing at explosionRadius (0: no fading).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            if (m_IsKinematic) return;
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            if (scale <= 0f) return;
            Vector3 direction = distance > 1e-6f ? away / distance : Vector3.up;
            m_Velocity += direction * (explosionForce * scale * Time.fixedDeltaTime);
        }

        internal bool Moves { get { return !destroyed && !m_IsKinematic && gameObject.activeInHierarchy && !gameObject.isAsset; } }

        internal void Integrate(float dt)
        {
            if (!Moves) return;
            if (m_UseGravity) m_Velocity += Physics.gravity * dt;
            transform.position += m_Velocity * dt;
        }

        // Pushed out of a solid surface: the velocity into it is lost.
        internal void Depenetrate(Vector3 normal, float depth)
        {
            transform.position += normal * depth;
            float into = Vector3.Dot(m_Velocity, normal);
            if (into < 0f) m_Velocity -= normal * into;
        }

        internal override void OnAttached() { Physics.Register(Physics.bodies, this, ref registryIndex); }
        internal override void OnDetached() { Physics.Unregister(Physics.bodies, ref registryIndex, (b, i) => b.registryIndex = i); }
    }
}
