// Stand-in for Unity's Animator: it keeps the state, parameters, layer weights and speed the scripts set; with no controller nothing animates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        float m_Speed = 1f;
        [NonSerialized] string m_State;
        [NonSerialized] readonly List<string> m_ParameterNames = new List<string>();
        [NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] readonly HashSet<string> m_Triggers = new HashSet<string>();
        [NonSerialized] readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool isInitialized { get { return isActiveAndEnabled; } }

        /// <summary>
        /// Lists only names given to SetFloat or SetTrigger, in first-use order; Unity lists the
        /// controller's own parameters, set or not.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get { return m_ParameterNames.Select(n => new AnimatorControllerParameter(n)).ToArray(); }
        }

        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer) { m_State = stateName; }
        /// <summary>
        /// Switches at once, ignoring the duration Unity would blend over.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { m_State = stateName; }

        public void SetFloat(string name, float value)
        {
            Note(name);
            m_Floats[name] = value;
        }

        public void SetTrigger(string name)
        {
            Note(name);
            m_Triggers.Add(name);
        }

        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

        // Look-at IK only turns bones, and there are none.
        public void SetLookAtWeight(float weight) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }

        internal string Describe()
        {
            return (m_State ?? "no state") + (m_Speed != 1f ? " speed " + m_Speed : "") + (m_Triggers.Count > 0 ? " triggers " + string.Join(",", m_Triggers) : "");
        }

        void Note(string name)
        {
            if (!m_ParameterNames.Contains(name)) m_ParameterNames.Add(name);
        }
    }

    public class AnimatorControllerParameter
    {
        readonly string m_Name;

        internal AnimatorControllerParameter(string name) { m_Name = name; }

        public string name { get { return m_Name; } }
    }
}
