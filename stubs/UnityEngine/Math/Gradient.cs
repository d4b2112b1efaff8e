// Stand-in for Unity's Gradient, GradientColorKey and GradientAlphaKey (UnityEngine): keyed color ramp, linear between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys;
        public GradientAlphaKey[] alphaKeys;

        public Gradient()
        {
            colorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            alphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                GradientColorKey[] keys = (GradientColorKey[])colorKeys.Clone();
                Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
                c = keys[keys.Length - 1].color;
                if (time <= keys[0].time) c = keys[0].color;
                else
                {
                    for (int i = 1; i < keys.Length; i++)
                    {
                        if (time > keys[i].time) continue;
                        float span = keys[i].time - keys[i - 1].time;
                        c = span > 0f ? Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / span) : keys[i].color;
                        break;
                    }
                }
            }
            float a = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                GradientAlphaKey[] keys = (GradientAlphaKey[])alphaKeys.Clone();
                Array.Sort(keys, (p, q) => p.time.CompareTo(q.time));
                a = keys[keys.Length - 1].alpha;
                if (time <= keys[0].time) a = keys[0].alpha;
                else
                {
                    for (int i = 1; i < keys.Length; i++)
                    {
                        if (time > keys[i].time) continue;
                        float span = keys[i].time - keys[i - 1].time;
                        a = span > 0f ? Mathf.Lerp(keys[i - 1].alpha, keys[i].alpha, (time - keys[i - 1].time) / span) : keys[i].alpha;
                        break;
                    }
                }
            }
            c.a = a;
            return c;
        }
    }
}
