// Stand-in for Unity's ParticleSystem: play state and the module settings the scripts set (modules write through to the system); no particles are simulated.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        MinMaxGradient m_StartColor = Color.white;
        MeshRenderer m_ShapeMeshRenderer;
        SkinnedMeshRenderer m_ShapeSkinnedMeshRenderer;
        [NonSerialized] bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play() { foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.m_Playing = true; }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            if (!withChildren) m_Playing = false;
            else foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.m_Playing = false;
        }

        /// <summary>
        /// Does nothing here; Unity emits count particles at once.
        /// </summary>
        public void Emit(int count) { }

        // Plays on awake, as a new system does, and stops when its GameObject is deactivated.
        internal override void OnEngineEnable() { m_Playing = true; }
        internal override void OnEngineDisable() { m_Playing = false; }

        public struct MinMaxGradient
        {
            Color m_Color;

            public MinMaxGradient(Color color) { m_Color = color; }

            public Color color { get { return m_Color; } set { m_Color = value; } }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public MeshRenderer meshRenderer { get { return m_System.m_ShapeMeshRenderer; } set { m_System.m_ShapeMeshRenderer = value; } }
            public SkinnedMeshRenderer skinnedMeshRenderer { get { return m_System.m_ShapeSkinnedMeshRenderer; } set { m_System.m_ShapeSkinnedMeshRenderer = value; } }
        }
    }
}
