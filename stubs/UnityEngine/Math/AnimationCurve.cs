// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine): keyed float curve, linear between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// A plain field here, so edits to its array take effect at once; Unity's keys property
        /// returns and stores copies.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            Keyframe[] sorted = SortedKeys();
            if (time <= sorted[0].time) return sorted[0].value;
            Keyframe last = sorted[sorted.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < sorted.Length; i++)
            {
                Keyframe a = sorted[i - 1];
                Keyframe b = sorted[i];
                if (time > b.time) continue;
                float span = b.time - a.time;
                if (span <= 0f) return b.value;
                float t = (time - a.time) / span;
                return Mathf.LerpUnclamped(a.value, b.value, t);
            }
            return last.value;
        }

        private Keyframe[] SortedKeys()
        {
            for (int i = 1; i < keys.Length; i++)
            {
                if (keys[i].time < keys[i - 1].time)
                {
                    Keyframe[] copy = (Keyframe[])keys.Clone();
                    Array.Sort(copy, (p, q) => p.time.CompareTo(q.time));
                    return copy;
                }
            }
            return keys;
        }
    }
}
