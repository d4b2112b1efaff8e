// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, TrailRenderer, LineRenderer, ParticleSystemRenderer): they keep their settings and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        ShadowCastingMode m_ShadowCastingMode = ShadowCastingMode.On;
        Material m_Material;
        [NonSerialized] bool m_OwnsMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public ShadowCastingMode shadowCastingMode { get { return m_ShadowCastingMode; } set { m_ShadowCastingMode = value; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        // Each renderer gets its own copy of the material it shares (a clone's first use copies the original's).
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial)
                {
                    m_Material = m_Material == null ? new Material() : new Material(m_Material);
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
        }

        // Seen when enabled, active and its position lies in the view of an enabled camera.
        public bool isVisible
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy) return false;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    Vector3 v = c.WorldToViewportPoint(transform.position);
                    if (c.enabled && v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) return true;
                }
                return false;
            }
        }

        internal IReadOnlyDictionary<string, object> MaterialValues
        {
            get { return m_Material != null ? m_Material.values : new Dictionary<string, object>(); }
        }

        // Property blocks only change how a renderer draws.
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        float m_Time = 5f;

        public float time { get { return m_Time; } set { m_Time = value; } }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index " + index + " out of bounds");
                return;
            }
            m_Positions[index] = position;
        }
    }
}
