// Stand-in for Unity's Material and MaterialPropertyBlock: named shader values kept in dictionaries; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal IReadOnlyDictionary<string, object> values { get { return m_Values; } }

        internal Material() { }

        /// <summary>
        /// Only the engine can copy a material here, since this constructor is internal, while
        /// Unity's Material(Material) constructor is public to scripts.
        /// </summary>
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            foreach (KeyValuePair<string, object> v in source.m_Values) m_Values[v.Key] = v.Value;
        }

        public Color GetColor(string name) { return m_Values.TryGetValue(name, out object v) && v is Color c ? c : default(Color); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { m_Values[name + " offset"] = value; }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
    }
}
