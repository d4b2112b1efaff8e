// Stand-in for Unity's asset types Sprite, TextAsset and AudioClip: named objects that scenes hand to the scripts.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }
    }
}
