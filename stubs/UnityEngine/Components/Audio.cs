// Stand-in for Unity's audio (AudioBehaviour, AudioSource; UnityEngine.Audio AudioMixer, AudioMixerGroup): settings and play state are kept; no sound is made.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioBehaviour : Behaviour { }

    public sealed class AudioSource : AudioBehaviour
    {
        AudioClip m_Clip;
        AudioMixerGroup m_OutputAudioMixerGroup;
        float m_Volume = 1f, m_Pitch = 1f, m_SpatialBlend, m_MinDistance = 1f, m_MaxDistance = 500f;
        bool m_Loop;
        [NonSerialized] bool m_Playing;
        [NonSerialized] int m_PlayFrame;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_OutputAudioMixerGroup; } set { m_OutputAudioMixerGroup = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        // With no sound to measure, a one-shot clip counts as playing for the frame it started in; a looping one until Stop.
        public bool isPlaying { get { return m_Playing && (m_Loop || Time.frameCount == m_PlayFrame); } }

        public void Play()
        {
            if (!isActiveAndEnabled || m_Clip == null) return;
            m_Playing = true;
            m_PlayFrame = Time.frameCount;
        }

        public void Stop() { m_Playing = false; }

        internal override void OnEngineDisable() { m_Playing = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name and returns true; Unity returns false for a name the mixer does not
        /// expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
            return true;
        }

        /// <summary>
        /// False until the name is set here; Unity reads an exposed parameter's value, set or not.
        /// </summary>
        public bool GetFloat(string name, out float value) { return m_Parameters.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object { }
}
